/*
 * Holds a BACnet address as two child values: a network number (child 0, unsigned) and a MAC
 * address (child 1, an octet string of at most 6 bytes). It converts that address to and from
 * text, XML, CSV and the native BACSTAC property-contents struct. Text goes through Set(string),
 * which cuts it at ':', '.', '-' and ','. Each segment then goes to ParseMACNum, which chooses
 * decimal or hex and appends big-endian bytes through MACNumToBytes. Init must run before any
 * accessor or Set call, because they all index the two children it adds.
 */
using System;
using System.Xml;
using System.Globalization;
using BACnetModel;
using log4net;
using log4net.Config;

namespace BACnetModel
{
    [Editable(true), HumanTypeName("Address")]
	public class CAddressBacVal : CBacVal
	{
		/// <summary>
		/// Child indices used by the accessors; they must match the order in which Init adds the
		/// children.
		/// </summary>
		private static int iNetNumber = 0;
		private static int iMac = 1; 
		private static log4net.ILog log;

		/// <summary>
		/// Appends the low macNumOctets bytes of macNum to macAddr, most significant first,
		/// starting at macAddrLen and advancing it. For example, 0x1234 with 2 octets at length 0
		/// writes 0x12 then 0x34 and leaves the length at 2. A byte still pending once 6 are
		/// written throws FormatException, so all segments together never exceed 6 bytes.
		/// </summary>
		private void MACNumToBytes(byte[] macAddr, ref uint macAddrLen, ulong macNum, uint macNumOctets)
		{
			log.Warn("[CBacVal1.cpp] CAddressBacVal::MACNumToBytes(array<Byte> ,UInt32 ,UInt64 macNum,UInt32 macNumOctets");
			if (macNumOctets > 0)
			{
			    // Shift for the most significant requested byte, 8 bits per lower octet: 3 octets
			    // give 16.
			    UInt32 oct_shift =  Convert.ToUInt32(8 * (macNumOctets - 1)); 
				UInt64 tmp = macNum;
				while (macNumOctets > 0)
				{

					if (macAddrLen < 6)
					{

						macAddr[macAddrLen] = Convert.ToByte(((0xFFUL << (int)oct_shift) & macNum) >> (int)oct_shift);
						macAddrLen++;
						macNumOctets--;
						oct_shift -= 8;

					}
					else
					{
                        if (macNumOctets > 0)
						{
							throw new FormatException("BACnet MAC address too long; must not consist of more than 6 octets");
						}
						break;
					}
				}

			}
	
		}
		/// <summary>
		/// Accepts digits only, since NumberStyles.None rejects signs and spaces. It sizes the
		/// value to the fewest bytes that hold it, never fewer than one: 0 and 255 take 1 byte,
		/// while 300 (0x12C) takes 2 and is written as 0x01 0x2C.
		/// </summary>
		private void ParseDecMACNum(byte[] macAddr, ref uint macAddrLen, string macNumStr)
		{
			log.Warn("[CBacVal1.cpp] CAddressBacVal::ParseDecMACNum(array<Byte> ,UInt32 ,String ");
            UInt64 macNum;

			UInt32 octets = 0;
			UInt32 oct_shift = 0;
			if ( !UInt64.TryParse(macNumStr, System.Globalization.NumberStyles.None, null, out macNum) )
			{
				throw new System.FormatException(String.Format("Invalid decimal number '{0}'", macNumStr));
			}
			octets = 1;
			oct_shift = 8;
			// Only values above 255 enter the loop, which adds a byte while non-zero bits remain
			// above the shift. It stops at a shift of 64, because C# masks a 64-bit shift to 0.
			if ((macNum & 0xFFFFFFFFFFFFFF00L) != 0)
			{
				do
				{
					octets++;
					oct_shift += 8;
				}
				while ((oct_shift < 64) && ((macNum >> (int)oct_shift) != 0));
			}
			this.MACNumToBytes(macAddr, ref macAddrLen, macNum, octets);
		}
		/// <summary>
		/// Takes the byte count from the digit count, not the value, so leading zeros survive:
		/// "0012" gives 0x00 0x12, and "abc" gives 0x0A 0xBC. More than 16 digits throws even when
		/// the value fits.
		/// </summary>
		private  void ParseHexMACNum(byte[] macAddr, ref uint macAddrLen, string macNumStr)
		{
			log.Warn("[CBacVal1.cpp] CAddressBacVal::ParseHexMACNum(array<Byte> ,UInt32 ,String ");
			UInt64 macNum;
			UInt32 octets;
			if (!ulong.TryParse(macNumStr, System.Globalization.NumberStyles.AllowHexSpecifier,null,out macNum) )
			{
				throw new System.FormatException(String.Format("Invalid hex number '{0}'", macNumStr));
			}
			octets = (UInt32)((macNumStr.Length + 1) / 2);
			if (octets > 8)
			{
				throw new System.FormatException(String.Format("Hex number '{0}' too long", macNumStr));
			}
			this.MACNumToBytes(macAddr, ref macAddrLen, macNum, octets);
		}
		/// <summary>
		/// A 0x prefix always means hex; otherwise a segment after '-' or ',' is hex, and one after
		/// ':', '.' or nothing is decimal. The first MAC segment borrows the following separator,
		/// so in "01-02-0a" the leading "01" is read as hex.
		/// </summary>
		private void ParseMACNum(byte[] macAddr, ref uint macAddrLen,  char prevSepChar, char nextSepChar, string macNumStr)
		{
			log.Warn("[CBacVal1.cpp] CAddressBacVal::ParseMACNum(array<Byte> ,UInt32 ,Char prevSepChar,Char nextSepChar,String ");
            macNumStr = macNumStr.Trim();
			if (macAddrLen == 0)
			{
				if ((nextSepChar == '-') || (nextSepChar == ','))
				{
					prevSepChar = nextSepChar;
				}
			}
			if ((macNumStr.Length >= 2) && ((macNumStr[0] == '0') && (macNumStr[1] == 'x')))
			{
				macNumStr = macNumStr.Substring(2);
				this.ParseHexMACNum(macAddr, ref macAddrLen, macNumStr);
			}
			else
			{

                switch (prevSepChar)
                {
                    case '-':
					case ',':
			            
						this.ParseHexMACNum(macAddr, ref macAddrLen, macNumStr);
						break;
					default:
						
						this.ParseDecMACNum(macAddr, ref macAddrLen, macNumStr);
						break;
                }
			}
		}
		/// <summary>
		/// Trims the text, then reads decimal, or hex after a 0x prefix; anything that is not a
		/// valid UInt16 throws FormatException.
		/// </summary>
		private void ParseNetNum(string netNumStr, ref UInt16 netNum)
		{
			log.Warn("[CBacVal1.cpp] CAddressBacVal::ParseNetNum(String ,UInt16 ");
			NumberStyles baseNum = System.Globalization.NumberStyles.None;
			netNumStr = netNumStr.Trim();
			if ((netNumStr.Length >= 2) && ((netNumStr[0] == '0') && (netNumStr[1] == 'x')))
			{
				baseNum = System.Globalization.NumberStyles.AllowHexSpecifier;
				netNumStr = netNumStr.Substring(2);
			}
			if ( ! UInt16.TryParse(netNumStr, baseNum,null,out netNum) )
			{
				throw new System.FormatException(String.Format("Invalid network number '{0}'; must be integer in range 0 - {1}", netNumStr, 65534));
			}
		}

		protected override void Init()
		{
			log.Warn("[CBacVal1.cpp] CAddressBacVal::Init( ");
			base.Init();
			this.AddChildVal(new CUnsignedBacVal(), 0);
			this.AddChildVal(new COctetStringBacVal(), 1);
		}

		public override unsafe tagBACSTAC_PROPERTY_CONTENTS* PropContents
		{
            
			get
			{
				log.Warn("[CBacVal1.cpp] CAddressBacVal::PropContents::get(void ");
				// Each read allocates a new contents struct and a 12-byte address buffer and
				// returns both without releasing them. If an allocation or WriteToLocation fails,
				// whatever was allocated is deleted and null is returned.
				tagBACSTAC_PROPERTY_CONTENTS* pPropCont = (tagBACSTAC_PROPERTY_CONTENTS*)BACstac.@new((uint)sizeof(tagBACSTAC_PROPERTY_CONTENTS));
				tagBACSTAC_ADDRESS * bacAddr = (tagBACSTAC_ADDRESS *)BACstac.@new(12U);
				if (pPropCont != null)
				{
					if (bacAddr != null)
					{
						if ( WriteToLocation( bacAddr ) == false )
						{
							BACstac.delete(bacAddr);
							BACstac.delete(pPropCont);
							return null;
						}
						pPropCont->datatype = this.bacType;
						pPropCont->length = 12;
						pPropCont->content = bacAddr;
						pPropCont->appTag = 1;
						return pPropCont;
					}
					BACstac.delete(pPropCont);
				}
				else if (bacAddr != null)
				{
					BACstac.delete( bacAddr );
				}
				return null;
			}
			internal set
			{
				log.Warn("[CBacVal1.cpp] CAddressBacVal::PropContents::set(BACSTAC_PROPERTY_CONTENTS * cont");
				// Cleared first, so a null pointer, null content or non-address datatype leaves
				// the value invalid and the children unchanged.
				isValid = false;
				if (value != null)
				{
					uint num;
					tagBACSTAC_ADDRESS * bacNetAddr;
					byte[] macAddr;
					byte enumLen;
                    if (((uint)value->content != 0U) && (value->datatype == BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ADDRESS))
					{
						bacNetAddr = (tagBACSTAC_ADDRESS*)value->content;
                        if (bacNetAddr->netNumInd == 1)
						{
							this.NetNumber.Set(bacNetAddr->netNum);
						}
						else
						{
							this.NetNumber.Set(0U);
						}
						enumLen = bacNetAddr->macLength;
						macAddr = new byte[enumLen];
						num = 0U;
						if (0U < enumLen)
						{
							// Copies macLength bytes starting 4 bytes into the native address
							// struct; a zero length stores an empty MAC.
							tagBACSTAC_ADDRESS * addrPtr = (tagBACSTAC_ADDRESS*)((byte*)bacNetAddr + 4);

                            do
                            {
                                macAddr[num] = *((byte*)addrPtr + (int)num);
                                num++;

                            } while (num < bacNetAddr->macLength);
						}
						((COctetStringBacVal)this[1]).Set(macAddr);
						this.isValid = true;
					}
				}
			}
		}

		public CUnsignedBacVal NetNumber
		{
            [ShowValue("Network Number")]
			get { return (CUnsignedBacVal)this[0]; }
			set	{ this[iNetNumber].Set(value); }
		}

		public COctetStringBacVal Mac
		{
            [ShowValue("MacAddress")]
			get	{ return (COctetStringBacVal)this[1]; }
			set { this[iMac].Set(value); }
		}

		public string IPAddress
		{
			get
			{
				byte[] macAddr = ((COctetStringBacVal)this[iMac]).Get();
				if (macAddr.Length != 6)
				{
					return string.Empty;
				}
				return string.Format("{0}.{1}.{2}.{3}", macAddr[0], macAddr[1], macAddr[2], macAddr[3]);
			}
            
		}

		public string BacPort
		{
			get
			{
				byte[] macAddr = ((COctetStringBacVal)this[1]).Get();
				if (macAddr.Length != 6)
				{
					return string.Empty;
				}
				// The last two bytes as one big-endian number in 4 lowercase hex digits: BA C0
				// gives "bac0".
				return string.Format("{0:x4}", macAddr[4] * 256 + macAddr[5]);
			}
		}
		/// <summary>
		/// Reads the two-child shape that XMLSerialize writes, checking each child's t attribute
		/// against the expected type. The network number is stored before the MAC type is checked,
		/// so a bad second child leaves the new network number in place with the value invalid. A
		/// non-numeric t throws from Int32.Parse.
		/// </summary>
		public void Set(XmlNode node)
		{
			log.Warn("[CBacVal1.cpp] CAddressBacVal::Set(System::Xml::XmlNode ");
			this.isValid = false; 
			if (node.ChildNodes.Count != 2)
			{
				throw new OblerioXMLDeserializeException("Count of childnodes doesn't match\n" + node.OuterXml);
			}
			XmlNode childNode = node.ChildNodes[0];
			XmlAttribute typeAttrib = (XmlAttribute)childNode.Attributes.GetNamedItem("t");
			if (typeAttrib != null && Int32.Parse(typeAttrib.Value) == (Int32)BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_UNSIGNED)
			{
				((CUnsignedBacVal)this[0]).Set(childNode);
				childNode = childNode.NextSibling;
				typeAttrib = (XmlAttribute)childNode.Attributes.GetNamedItem("t");
				if (typeAttrib != null && Int32.Parse(typeAttrib.Value) == (Int32)BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_OCTET_STRING)
				{
					this.Mac.Set(childNode);
					this.isValid = true;
				}
				else
				{
					throw new OblerioXMLDeserializeException("Missing or invalid type for macAddress\n" + node.OuterXml);
				}
			}
			else
			{
				throw new OblerioXMLDeserializeException("Missing or invalid type for netNumber\n" + node.OuterXml);
			}
	
		}
        /// <summary>
        /// Dispatches on the exact runtime type, so subclasses of the listed types get
        /// SetValueException.
        /// </summary>
        internal override void Set(Object val)
		{
			log.Warn("[CBacVal1.cpp] CAddressBacVal::Set(Object ");
			if (val == null)
			{
				throw new NullReferenceException();
			}
			Type valType = val.GetType();

            if (valType == typeof(string))
            {
                Set((string)val);
            }
			else if (valType == typeof(CAddressBacVal))
			{
				Set((CAddressBacVal)val);
			}
			else if (valType == typeof(COctetStringBacVal))
			{
				Set((COctetStringBacVal)val);
			}
			else if (valType == typeof(CUnsignedBacVal))
			{
				Set((CUnsignedBacVal)val);
			}
			else if (valType == typeof(System.Xml.XmlElement))
			{
				Set((XmlNode)val);
			}
			else
			{
				throw new SetValueException("Cannot set CAddressBacVal with type " + valType);
			}
		
		}
		/// <summary>
		/// Replaces only the network number; the MAC and the validity flag stay as they are.
		/// </summary>
		public void Set(CUnsignedBacVal val)
		{
			log.Warn("[CBacVal1.cpp] CAddressBacVal::Set(CUnsignedBacVal ");

			((CUnsignedBacVal)this[0]).Set(val);
		}
		public void Set(COctetStringBacVal val)
		{
			log.Warn("[CBacVal1.cpp] CAddressBacVal::Set(COctetStringBacVal ");
			((COctetStringBacVal)this[1]).Set(val);
		}
		/// <summary>
		/// Copies both parts, then takes over the source's validity flag.
		/// </summary>
		public void Set(CAddressBacVal val)
		{
			log.Warn("[CBacVal1.cpp] CAddressBacVal::Set(CAddressBacVal ");
			CUnsignedBacVal nNum = (CUnsignedBacVal)val[0];
			((CUnsignedBacVal)this[0]).Set(nNum);

			COctetStringBacVal macNum = (COctetStringBacVal)val[1];
			((COctetStringBacVal)this[1]).Set(macNum);
			this.isValid = val.IsValid;
		}
		public void Set(string val)
		{
			log.Warn("[CBacVal1.cpp] CAddressBacVal::Set(String ");
			byte[] macAddr = null;
            macAddr = new byte[6];

			string macNumStr;  
			UInt32 macAddrLen = 0;
			UInt16 netNum = 0;
			int firstMacIdx = 0;

            int nextSepIdx;
            char[] sepChars = new Char[4] { ':', '.', '-', ',' };
			
			char prevSepChar = '?';
			nextSepIdx = val.IndexOfAny(sepChars);
			if (nextSepIdx >= 0)
			{
				if (val[nextSepIdx] == ':' || val[nextSepIdx] == ',')
				{
					string netNumStr = val.Substring(0, nextSepIdx);
					ParseNetNum(netNumStr, ref netNum);
					prevSepChar = val[nextSepIdx];
					firstMacIdx = nextSepIdx + 1;
				}
			}
			// Empty text, or text ending right after the network separator such as "5:", stores an
			// empty MAC.
			if (firstMacIdx < val.Length)
			{
				do
				{
					char nextSepChar;
					int nextMacIdx;

					nextSepIdx= val.IndexOfAny(sepChars, firstMacIdx);
					if (nextSepIdx < 0)
					{
						nextMacIdx = val.Length - firstMacIdx;
						nextSepChar = '?';
					}
					else
					{
						nextMacIdx = nextSepIdx - firstMacIdx;
						nextSepChar = val[nextSepIdx];
					}
					macNumStr = val.Substring(firstMacIdx, nextMacIdx);
					ParseMACNum(macAddr, ref macAddrLen, prevSepChar, nextSepChar, macNumStr);
					// Steps past the segment and its separator. A trailing separator just ends the
					// loop, but two separators in a row give an empty segment, which fails to
					// parse.
					firstMacIdx = nextMacIdx + firstMacIdx + 1;
					prevSepChar = nextSepChar;
				}
				while (firstMacIdx < val.Length);
			}

            // Trims the 6-byte scratch buffer to the bytes actually written.
            Array.Resize<byte>(ref macAddr, (int)macAddrLen);

            this.Mac.Set(macAddr);
			this.NetNumber.Set(netNum);
			this.isValid = true;
		}
		/// <summary>
		/// Sets network 0 with six 0xFF bytes; none of the broadcast setters change the validity
		/// flag.
		/// </summary>
		public void SetToLocalIPBroadcast()
		{
			log.Warn("[CBacVal1.cpp] CAddressBacVal::SetToLocalIPBroadcast( ");
			this[iNetNumber].Set(new CUnsignedBacVal(0));
            byte[] macAddr = new byte[]{0xFF,0xFF,0xFF,0xFF,0xFF,0xFF};
			this[iMac].Set(macAddr);
		}
		/// <summary>
		/// Sets the given network with a zero-length MAC, BACnet's form for a broadcast on that
		/// network.
		/// </summary>
		public void SetToRemoteBroadcast(uint networkNum)
		{
			log.Warn("[CBacVal1.cpp] CAddressBacVal::SetToRemoteBroadcast(unsigned int networkNum");
			this[iNetNumber].Set(new CUnsignedBacVal(networkNum));
            byte[] macAddr= new byte[]{};
	        this[iMac].Set(macAddr);

		}
		public void SetToGlobalBroadcast()
		{
			log.Warn("[CBacVal1.cpp] CAddressBacVal::SetToGlobalBroadcast( ");
			// 0xFFFF (65535) is BACnet's global-broadcast network number.
			this[iNetNumber].Set(new CUnsignedBacVal(0xFFFF));
            byte[] macAddr = new byte[] { };
			this[iMac].Set(macAddr);
		}
		/// <summary>
		/// Orders by MAC, then by network number when the MACs are equal. Objects not exactly of
		/// this type compare as 0, and a null obj throws from GetType.
		/// </summary>
		public override int CompareTo(Object obj)
		{
			log.Warn("[CBacVal1.cpp] CAddressBacVal::CompareTo(Object ");
			if (obj.GetType() == typeof(CAddressBacVal))
			{
				CAddressBacVal addr = obj as CAddressBacVal;
				COctetStringBacVal macAddrOther = (COctetStringBacVal)addr[iMac];
				int cmp = ((COctetStringBacVal)this[iMac]).CompareTo(macAddrOther);
				if (cmp == 0)
				{
					CUnsignedBacVal netNumOther = (CUnsignedBacVal)addr[iNetNumber];
					return ((CUnsignedBacVal)this[iNetNumber]).CompareTo(netNumOther);
				}
				return cmp;
			}
			return 0;
		}
		public override string ToString()
		{
            byte[] b =  ((COctetStringBacVal)this[iMac]).Get();
			uint macAddrLen = (uint)b.Length;
			if (macAddrLen == 0)
			{
				return string.Empty;
			}
			string addrStr = ((CUnsignedBacVal)this[iNetNumber]).ToString() + ":";
			if (macAddrLen == 6)
			{
                addrStr += String.Format("{0}.{1}.{2}.{3}-{4:x4}", b[0], b[1], b[2], b[3], b[4] * 256 + b[5]);
			}
			else if (macAddrLen == 1)
			{
				addrStr += string.Format("{0}", b[0]);
			}
			else
			{
				addrStr = addrStr + string.Format("{0:x2}", b[0]);
				uint i = 1;
                if (1U < macAddrLen)
                {
                    do
                    {
                        addrStr = addrStr + string.Format("-{0:x2}", b[i]);
                        i++;

                    } while (i < macAddrLen);
                }
                
			}

			return addrStr;
		}
		public override string ExportToCSV()
		{
			string s = "{";
            CUnsignedBacVal c = (CUnsignedBacVal)this[0];
			s += c.ToString();
			s += "}{";
            COctetStringBacVal i = (COctetStringBacVal)this[1];
			s += i.ToString();
			s += "}";
			return s;
		}
		/// <summary>
		/// Removes every '}' and splits on '{', so "{5}{x}" becomes "", "5", "x". Any count other
		/// than three pieces is ignored silently.
		/// </summary>
		public override void ImportFromCSV(string str)
		{
			log.Warn("[CBacVal1.cpp] CAddressBacVal::ImportFromCSV(String ");
            string a = str.Replace("}","");
            string[] b = a.Split(new Char[] { '{' });
            switch (b.Length)
            {
                case 3:
                    ((CUnsignedBacVal)this[0]).Set(b[1]);
                    ((COctetStringBacVal)this[1]).Set(b[2]);
                    break;
            }



		}
		/// <summary>
		/// Wraps one "n" element holding the value's type number in t and each child's first
		/// serialized node; Set(XmlNode) reads this two-child shape back.
		/// </summary>
		public override XmlNodeList XMLSerialize(XmlDocument doc)
		{
			XmlNode n = doc.CreateElement("list");
			XmlNode elem = doc.CreateElement("n");
			XmlAttribute attr = doc.CreateAttribute("t");
            attr.Value = ((Int32)this.BacStacType).ToString();
			elem.Attributes.Append(attr);
            CUnsignedBacVal nu = (CUnsignedBacVal)this[0];
            elem.AppendChild(nu.XMLSerialize(doc)[0]);
            COctetStringBacVal so = (COctetStringBacVal)this[1];
            elem.AppendChild(so.XMLSerialize(doc)[0]);
			
			n.AppendChild(elem);
			return n.ChildNodes;
		}

		/// <summary>
		/// Starts invalid; the PropContents setter then marks it valid only for non-null address
		/// content.
		/// </summary>
		public unsafe CAddressBacVal(IntPtr cont) : base( BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ADDRESS, false, false)
		{
			this.Init();
			this.PropContents = (tagBACSTAC_PROPERTY_CONTENTS*)(void*)cont;
		}

        public unsafe CAddressBacVal(tagBACSTAC_PROPERTY_CONTENTS* contents)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ADDRESS, false, false)
        {
            Init();
            PropContents = contents;
        }
        public CAddressBacVal(string str) : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ADDRESS, false, false)
		{
			log.Warn("[CBacVal1.cpp] CAddressBacVal::CAddressBacVal(String ");
			this.Init();
			this.Set(str);
		}

		/// <summary>
		/// The base takes the source's validity, and Set copies it again with both parts.
		/// </summary>
		public CAddressBacVal(CAddressBacVal bacVal) : base( BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ADDRESS, bacVal.isValid, false)
		{
			log.Warn("[CBacVal1.cpp] CAddressBacVal::CAddressBacVal(CAddressBacVal ");
			this.Init();
			this.Set(bacVal);
		}
		public CAddressBacVal() : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ADDRESS, true, false)
		{
			log.Warn("[CBacVal1.cpp] CAddressBacVal::CAddressBacVal( ");
			 this.Init();
		}
        static CAddressBacVal()
        {
            log = LogManager.GetLogger(typeof(CAddressBacVal));
        }
    }
}
