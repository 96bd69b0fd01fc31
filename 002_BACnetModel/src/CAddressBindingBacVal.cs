/*
 * Holds a BACnet address binding as two child values: an object identifier (child 0) and a
 * CAddressBacVal (child 1). It moves the binding between the native property-contents struct, XML,
 * CSV and text. The native form is written by WriteToLocation: the object identifier at the start
 * of a 20-byte buffer and the address 8 bytes in. The XML, CSV and text forms each handle the two
 * children in index order. Init must add the children before any accessor or Set call indexes
 * them.
 */
using log4net;
using log4net.Config;
using System;
using System.Xml;
namespace BACnetModel
{
    [HumanTypeName("Address Binding")]
	public class CAddressBindingBacVal : CBacVal
	{
        private static int iObjId = 0;
        private static int iAddress = 1;
        private static log4net.ILog log;

        protected override void Init()
        {
            base.Init();


            base.AddChildVal(new CObjIdentifierBacVal(), 0);
            base.AddChildVal(new CAddressBacVal(), 1);
        }

        public override unsafe tagBACSTAC_PROPERTY_CONTENTS* PropContents
        {
            get
            {
                log.Warn("[CBacVal1.cpp] CAddressBindingBacVal::PropContents::get(void ");
                // Allocates the contents struct and a 20-byte buffer, 8 bytes for the object
                // identifier plus the 12 that CAddressBacVal uses. Both are returned unreleased on
                // success; on any failure whatever was allocated is deleted and null is returned.
                tagBACSTAC_PROPERTY_CONTENTS* pPropCont = (tagBACSTAC_PROPERTY_CONTENTS*)BACstac.@new((uint)sizeof(tagBACSTAC_PROPERTY_CONTENTS));
                tagBACSTAC_ADDRESS_BINDING * bacAddrBinding = (tagBACSTAC_ADDRESS_BINDING *)BACstac.@new(20);

                if (pPropCont != null)
                {

                    if (bacAddrBinding != null)
                    {

                        if (WriteToLocation( bacAddrBinding ) == false)
                        {
                            BACstac.delete(bacAddrBinding);

                            BACstac.delete(pPropCont);
                            return null;
                        }

                        pPropCont->datatype = this.bacType;
                        pPropCont->length = 20;
                        pPropCont->content = bacAddrBinding;
                        pPropCont->appTag = 1;
                        return pPropCont;
                    }
                    BACstac.delete(pPropCont);
                }
                else if (bacAddrBinding != null)
                {
                    BACstac.delete( bacAddrBinding);

                }
                return null;
            }
        }
        /// <summary>
        /// Returns false for a null location or when the object identifier cannot be written;
        /// otherwise the result is whether the address, written 8 bytes further on, succeeds.
        /// </summary>
        internal override unsafe bool WriteToLocation(void* location)
        {
            log.Warn("[CBacVal1.cpp] CAddressBindingBacVal::WriteToLocation(void * location");
            bool result;
            if (location == null)
            {

                result = false;
            }
            else if (((CObjIdentifierBacVal)this[0]).WriteToLocation(location) == false)
            {
 
                result = false;
            }
            else
            {
                int num;
                if (((CAddressBacVal)this[1]).WriteToLocation((byte*)location + 8))
                {
                    num = 1;
                }
                else
                {
                    num = 0;
                }
                result = num != 0;
            }
            return result;
        }

        public CObjIdentifierBacVal ObjectId
        {
            [ShowValue("ObjectID")]
            get
            {
                return (CObjIdentifierBacVal)this[0];
            }
            set
            {
                this[0].Set(value);
            }
        }
        public CAddressBacVal Address
        {
            [ShowValue("Address")]
            get
            {
                return (CAddressBacVal)this[1];
            }
            set
            {
                this[1].Set(value);
            }
        }

        /// <summary>
        /// Expects the object identifier node first and the address node second, each with a
        /// numeric t attribute of the matching type. Each node is built through
        /// CBacValFactory.CreateBacVal and then copied in. There is no child-count check, and the
        /// object identifier is stored before the address is checked, so a bad second node leaves
        /// it in place with the value invalid.
        /// </summary>
        public void Set(XmlNode node)
        {
            log.Warn("[CBacVal1.cpp] CAddressBindingBacVal::Set(System::Xml::XmlNode ");
            this.isValid = false;
            XmlNode xmlNode = node.ChildNodes[0];
            XmlAttribute xmlAttribute = (XmlAttribute)xmlNode.Attributes.GetNamedItem("t");
            if (xmlAttribute == null)
            {


                throw new OblerioXMLDeserializeException("Missing attribute t\n" + node.OuterXml);
            }
            BACSTAC_DATA_TYPE iTmp = (BACSTAC_DATA_TYPE)Int32.Parse(xmlAttribute.Value);
            if (iTmp != BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_OBJECT_ID)
            {


                throw new OblerioXMLDeserializeException("Invalid type for object ID(1)\n" + node.OuterXml);
            }
            ((CObjIdentifierBacVal)this[0]).Set(CBacValFactory.CreateBacVal(xmlNode));
            xmlNode = xmlNode.NextSibling;
            xmlAttribute = (XmlAttribute)xmlNode.Attributes.GetNamedItem("t");
            if (xmlAttribute == null)
            {


                throw new OblerioXMLDeserializeException("Missing attribute t\n" + node.OuterXml);
            }
            iTmp = (BACSTAC_DATA_TYPE)Int32.Parse(xmlAttribute.Value);
            if (iTmp != BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ADDRESS)
            {


                throw new OblerioXMLDeserializeException("Invalid type for address(2)\n" + node.OuterXml);
            }

            this.Address.Set(CBacValFactory.CreateBacVal(xmlNode));
            this.isValid = true;
           
        }
        /// <summary>
        /// Copies both parts, then takes over the source's validity flag.
        /// </summary>
        public void Set(CAddressBindingBacVal bind)
        {
            log.Warn("[CBacVal1.cpp] CAddressBindingBacVal::Set(BACnetModel::CAddressBindingBacVal ");
            this.isValid = false;
            CObjIdentifierBacVal pB0 = (CObjIdentifierBacVal)bind[0];
            ((CObjIdentifierBacVal)this[0]).Set(pB0);
            CAddressBacVal pB1 = (CAddressBacVal)bind[1];
            ((CAddressBacVal)this[1]).Set(pB1);
            this.isValid = bind.isValid;
        }
		/// <summary>
		/// Uses exact runtime types; an object identifier or address alone replaces only that
		/// child, and a null val throws from GetType.
		/// </summary>
		internal override void Set(Object val)

		{
			log.Warn("[CBacVal1.cpp] CAddressBindingBacVal::Set(Object ");
			Type valType = val.GetType();

			if (valType == typeof(CAddressBindingBacVal))
			{
                Set((CAddressBindingBacVal)val);
			}
			else if (valType == typeof(CObjIdentifierBacVal))
			{
                ((CObjIdentifierBacVal)this[0]).Set((CObjIdentifierBacVal)val);

			}
			else if (valType == typeof(CAddressBacVal))
			{
				((CAddressBacVal)this[1]).Set((CAddressBacVal)val);
			}
            else if (valType == typeof(XmlElement))
            {
                Set((XmlNode)val); 
            }
            else
            {
                throw new ArgumentException("Object is neither                                      CObjIdentifierBacVal nor CAddressBacVal");
            }
			
		}
		public override int CompareTo(Object obj)
		{
			log.Warn("[CBacVal1.cpp] CAddressBindingBacVal::CompareTo(Object ");
			 // Every argument compares as 0, so no two bindings are ever ordered against each
			 // other.
			 return 0;
		}
		public override string ToString()
		{
			CAddressBacVal macAdd = (CAddressBacVal)this[1];
			string s = ((CObjIdentifierBacVal)this[0]).ToString();
			s += " / ";
			s +=  macAdd.ToString(); 
			return s;
		}
		/// <summary>
		/// Writes "{object id}{address}". An address with an empty MAC contributes empty text.
		/// </summary>
		public override string ExportToCSV()
		{
			string s = "{";
			CObjIdentifierBacVal c = (CObjIdentifierBacVal)this[0];
			s += c.ToString();
			s += "}{";
            CAddressBacVal i = (CAddressBacVal)this[1];
			s += i.ToString();
			s += "}";
			return s;
		}
		/// <summary>
		/// Removes '}' and splits on '{'; only exactly three pieces are applied. The third piece
		/// goes to CAddressBacVal.Set(string), which parses the text that ExportToCSV wrote through
		/// the address's ToString.
		/// </summary>
		public override void  ImportFromCSV(string str)
		{
			log.Warn("[CBacVal1.cpp] CAddressBindingBacVal::ImportFromCSV(String ");
            string a = str.Replace("}", "");
            string[] c = a.Split(new Char[] { '{' });
            switch (c.Length)
            {
                case 3:
                    ((CObjIdentifierBacVal)this[0]).Set(c[1]);
                    ((CAddressBacVal)this[1]).Set(c[2]);
                    break;
            }
		}
		/// <summary>
		/// Produces one "n" element with this type number in t and the two children's first
		/// serialized nodes, the shape Set(XmlNode) reads.
		/// </summary>
		public override XmlNodeList XMLSerialize(XmlDocument doc)
		{
			XmlNode n = doc.CreateElement("list");
			XmlNode elem = doc.CreateElement("n");
			XmlAttribute attr = doc.CreateAttribute("t");
            attr.Value = ((Int32)this.BacStacType).ToString();
			elem.Attributes.Append(attr);
            CObjIdentifierBacVal pVal0 = (CObjIdentifierBacVal)this[0];
            elem.AppendChild(pVal0.XMLSerialize(doc)[0]);
            CAddressBacVal pVal1 = (CAddressBacVal)this[1];
            elem.AppendChild(pVal1.XMLSerialize(doc)[0]);
			
			n.AppendChild(elem);
			return n.ChildNodes;

		}

        public unsafe CAddressBindingBacVal(tagBACSTAC_PROPERTY_CONTENTS* contents)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ADDRESS_BINDING, false, false)
        {
            Init();
            PropContents = contents;
        }

        /// <summary>
        /// The base takes the source's validity; both children are then copied, address first.
        /// </summary>
        public CAddressBindingBacVal(CAddressBindingBacVal bacVal) : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ADDRESS_BINDING, bacVal.isValid, false)
        {
            log.Warn("[CBacVal1.cpp] CAddressBindingBacVal::CAddressBindingBacVal(CAddressBindingBacVal ");
            Init();
            CAddressBacVal pAdr = (CAddressBacVal)bacVal[1];
            ((CAddressBacVal)this[1]).Set(pAdr);
            CObjIdentifierBacVal pOid = (CObjIdentifierBacVal)bacVal[0];
            ((CObjIdentifierBacVal)this[0]).Set(pOid);
        }

        /// <summary>
        /// A null argument leaves that child as Init created it.
        /// </summary>
        public CAddressBindingBacVal(CObjIdentifierBacVal _objectId, CAddressBacVal _address)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ADDRESS_BINDING, true, false)
        {
            Init();
            if (_objectId != null)
            {
                ((CObjIdentifierBacVal)this[0]).Set(_objectId);
            }
            if (_address != null)
            {
                ((CAddressBacVal)this[1]).Set(_address);
            }
        }

        public CAddressBindingBacVal() : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ADDRESS_BINDING, true, false)
        {
            log.Warn("[CBacVal1.cpp] CAddressBindingBacVal::CAddressBindingBacVal( ");
            Init();
        }
        static CAddressBindingBacVal()
        {
            log = LogManager.GetLogger(typeof(CAddressBindingBacVal));
        }
    }
}
