/*
 * Models several BACnet values: a reference to an object's property, segmentation and
 * device-status enumerations, a recipient process and a COV subscription. Each composite type
 * builds typed children in fixed slots in Init, which every one of its constructors calls first,
 * and its properties and converters index those slots directly. Each composite can write itself
 * into a native buffer at fixed offsets, and the COV subscription nests the other two composites
 * by calling their WriteToLocation at its own offsets inside one 52-byte block. The reference also
 * reads and writes XML, and all three composites use a brace-delimited CSV form in which each one
 * concatenates its children's exports and splits the text back by counting parts.
 */
namespace BACnetModel
{
	using System;
	using System.Windows.Forms;
	using System.Xml;
	using System.Xml.Serialization;
	using Microsoft.Win32;
	using log4net;

	/// <summary>
	/// A reference to one property of one object, held as three children in fixed slots: the object
	/// identifier at 0, the property identifier at 1 and an optional array index at 2.
	/// </summary>
	[HumanTypeName("ObjProp Reference")]
	public class CObjPropRefBacVal : CBacVal
	{
		private static int iObjIdent;
		private static int iPropIdent;
		private static int iPropIndex;
		private static ILog log;

		/// <summary>
		/// Builds the three child slots that every other member indexes. The array index starts
		/// optional and invalid, so a reference has no index until something sets one.
		/// </summary>
		protected override void Init()
		{
			CObjPropRefBacVal.log.Warn("[CBacVal2.cpp] CObjPropRefBacVal::Init( ");
			base.Init();
			base.AddChildVal(new CObjIdentifierBacVal(), 0);
			base.AddChildVal(new CPropIdentifierBacVal(), 1);
			base.AddChildVal(new CUnsignedBacVal(0), 2);
			((CUnsignedBacVal) this[2]).IsOptional = true;
			((CUnsignedBacVal) this[2]).MarkInvalid();
		}

        /// <summary>
        /// The getter produces a native 16-byte contents block that points at a separate 16-byte
        /// reference buffer filled by WriteToLocation. The setter reads the same layout back.
        /// </summary>
        public override unsafe tagBACSTAC_PROPERTY_CONTENTS* PropContents
        {
            get
            {
                CObjPropRefBacVal.log.Warn("[CBacVal2.cpp] CObjPropRefBacVal::PropContents::get(void ");
                tagBACSTAC_PROPERTY_CONTENTS* ptr = (tagBACSTAC_PROPERTY_CONTENTS*)Module1.@new(0x10);
                tagBACSTAC_OBJ_PROP_REF* a = (tagBACSTAC_OBJ_PROP_REF*)Module1.@new(0x10);
                // If either allocation failed, whichever one succeeded is freed before null is
                // returned.
                if (ptr != null)
                {
                    if (a != null)
                    {
                        // A failed child write frees both buffers. On success the header's four
                        // ints get the type code, the reference buffer's address, its size 16 and
                        // the value 1, and neither buffer is freed here.
                        if (!this.WriteToLocation(a))
                        {
                            Module1.delete(a);
                            Module1.delete(ptr);
                            return null;
                        }
                        *((int*)ptr) = (int)base.bacType;
                        *((int*)(((byte*)ptr) + 4)) = (int)a;
                        *((int*)(((byte*)ptr) + 8)) = 0x10;
                        *((int*)(((byte*)ptr) + 12)) = 1;
                        return ptr;
                    }
                    Module1.delete(ptr);
                    return null;
                }
                if (a != null)
                {
                    Module1.delete(a);
                }
                return null;
			}
			// The value starts invalid and becomes valid only when the block is non-null, its data
			// pointer is non-zero and its type code is 22, the code the constructors give this
			// class. Anything else leaves the children untouched.
			internal set
			{
				CObjPropRefBacVal.log.Warn("[CBacVal2.cpp] CObjPropRefBacVal::PropContents::set(BACSTAC_PROPERTY_CONTENTS * cont");
				this.isValid = false;
				if (value != null)
				{
					tagBACSTAC_OBJ_PROP_REF* ptr;
					int num;
					uint num2 = (uint) *((int*) (((byte*) value) + 4));
					if ((num2 != 0) && (*((int*) value) == 0x16))
					{
						ptr = (tagBACSTAC_OBJ_PROP_REF*) num2;
						// Joins the first two ints into one value: the first is shifted above the
						// low 22 bits and the second is ORed into them, so 2 and 5 give 2 << 22 |
						// 5 = 8388613.
						uint num3 = (uint) ((*((int*) ptr) << 0x16) | *((int*) (((byte*) ptr) + 4)));
						this.ObjectIdentifier.Set(num3);
						this.PropertyIdentifier.Set(*((int*) (((byte*) ptr) + 8)));
						// A negative index, such as the -1 that WriteToLocation stores for a
						// missing one, reads back as an absent (invalid) array index.
						num = *((int*) (((byte*) ptr) + 12));
						if (num < 0)
						{
							this.PropertyArrayIndex.MarkInvalid();
						}
						else
						{
							this.PropertyArrayIndex.Set((uint) num);
						}
						this.isValid = true;
					}
				}
			}
		}

		/// <summary>
		/// Writes into a caller-supplied buffer with the object identifier at offset 0, the
		/// property identifier at 8 and the array index at 12. It returns false at the first child
		/// that fails.
		/// </summary>
		unsafe internal override bool WriteToLocation(void* location)
		{
			CObjPropRefBacVal.log.Warn("[CBacVal2.cpp] CObjPropRefBacVal::WriteToLocation(void * location");
			if (location == null)
			{
				return false;
			}
			if (!this.ObjectIdentifier.WriteToLocation(location))
			{
				return false;
			}
			if (!this.PropertyIdentifier.WriteToLocation(((byte*) location) + 8))
			{
				return false;
			}
			// An invalid index is stored as -1, so the PropContents setter, which treats any
			// negative value as absent, restores it as missing.
			if (this[2].IsValid)
			{
				if (!this.PropertyArrayIndex.WriteToLocation(((byte*) location) + 12))
				{
					return false;
				}
			}
			else
			{
				*((int*) (((byte*) location) + 12)) = -1;
			}
			return true;
		}

		/// <summary>
		/// Each setter below passes the value to the existing child's Set instead of replacing the
		/// child, so the slot order built by Init is kept.
		/// </summary>
		public CObjIdentifierBacVal ObjectIdentifier
		{
			[ShowValue("ObjectIdentifier")]
			get
			{
				return (CObjIdentifierBacVal) this[0];
			}
			set
			{
				this[0].Set(value);
			}
		}

		public CPropIdentifierBacVal PropertyIdentifier
		{
			[ShowValue("PropertyIdentifier")]
			get
			{
				return (CPropIdentifierBacVal) this[1];
			}
			set
			{
				this[1].Set(value);
			}
		}

		public CUnsignedBacVal PropertyArrayIndex
		{
			[ShowValue("PropertyArrayIndex"), IsOptional(true)]
			get
			{
				return (CUnsignedBacVal) this[2];
			}
			set
			{
				this[2].Set(value);
			}
		}

		/// <summary>
		/// Gives the object identifier's XML value, a comma and the property identifier's number in
		/// upper-case hex, so 85 becomes 55. The array index is left out.
		/// </summary>
		public string CSV
		{
			get
			{
				uint bACnetEnum = (uint)this.PropertyIdentifier.Get();
				return (this.ObjectIdentifier.XMLValue + "," + bACnetEnum.ToString("X"));
			}
		}

		/// <summary>
		/// Reads an element whose children are the object identifier (t attribute 12), the property
		/// identifier (t 9) and optionally an array index (t 2), the shape XMLSerialize writes.
		/// Validity is cleared first, so a throw leaves the value invalid.
		/// </summary>
		public void Set(XmlNode node)
		{
			CObjPropRefBacVal.log.Warn("[CBacVal2.cpp] CObjPropRefBacVal::Set(System::Xml::XmlNode ");
			this.isValid = false;
			if ((node.ChildNodes.Count < 1) || (node.ChildNodes.Count > 5))
			{
				throw new OblerioXMLDeserializeException("Invalid number of childnodes");
			}
			XmlNode node2 = node.ChildNodes[0];
			XmlAttribute attribute = (XmlAttribute) node2.Attributes.GetNamedItem("t");
			BACSTAC_DATA_TYPE type = (BACSTAC_DATA_TYPE) int.Parse(attribute.Value);
			if (type != (BACSTAC_DATA_TYPE) 12)
			{
				throw new OblerioXMLDeserializeException("invalid type for objectId: \n" + node.OuterXml);
			}
			this.ObjectIdentifier.Set(node2);
			node2 = node2.NextSibling;
			attribute = (XmlAttribute) node2.Attributes.GetNamedItem("t");
			type = (BACSTAC_DATA_TYPE) int.Parse(attribute.Value);
			if (type != (BACSTAC_DATA_TYPE) 9)
			{
				throw new OblerioXMLDeserializeException("invalid type for propertyIdentifier:\n" + node.OuterXml);
			}
			this.PropertyIdentifier.Set(node2);
			node2 = node2.NextSibling;
			// No third child means no index, which matches XMLSerialize leaving out an invalid
			// index.
			if (node2 == null)
			{
				this.isValid = true;
				this.PropertyArrayIndex.IsValid = false;
			}
			else
			{
				attribute = (XmlAttribute) node2.Attributes.GetNamedItem("t");
				// A third child of any other type is not rejected; it is ignored and the index is
				// marked absent.
				if (int.Parse(attribute.Value) == 2)
				{
					this.PropertyArrayIndex.Set(node2);
				}
				else
				{
					this.PropertyArrayIndex.IsValid = false;
				}
				this.isValid = true;
			}
		}

		/// <summary>
		/// Copies child by child, marking the index invalid when the source has none, and then
		/// takes over the source's own validity flag.
		/// </summary>
		public void Set(CObjPropRefBacVal @ref)
		{
			CObjPropRefBacVal.log.Warn("[CBacVal2.cpp] CObjPropRefBacVal::Set(CObjPropRefBacVal ");
			this.isValid = false;
			CObjIdentifierBacVal val = (CObjIdentifierBacVal) @ref[0];
			((CObjIdentifierBacVal) this[0]).Set(val);
			CPropIdentifierBacVal val2 = (CPropIdentifierBacVal) @ref[1];
			((CPropIdentifierBacVal) this[1]).Set(val2);
			if (@ref[2].IsValid)
			{
				CUnsignedBacVal val3 = (CUnsignedBacVal) @ref[2];
				((CUnsignedBacVal) this[2]).Set(val3);
			}
			else
			{
				this[2].MarkInvalid();
			}
			this.isValid = @ref.isValid;
		}

		/// <summary>
		/// Dispatches on the exact runtime type, so subclasses of the listed types fall through to
		/// the exception. A null value is ignored. A single part type updates only that child and
		/// leaves the reference's own validity as it was.
		/// </summary>
		internal override void Set(object val)
		{
			CObjPropRefBacVal.log.Warn("[CBacVal2.cpp] CObjPropRefBacVal::Set(Object ");
			if (val != null)
			{
				Type type = val.GetType();
				if (type == typeof(CObjPropRefBacVal))
				{
					this.Set((CObjPropRefBacVal)val);
				}
				else if (type == typeof(CObjIdentifierBacVal))
				{
					((CObjIdentifierBacVal)this[0]).Set(val);
				}
				else if (type == typeof(CPropIdentifierBacVal))
				{
					this.PropertyIdentifier.Set((CPropIdentifierBacVal)val);
				}
				else if (type == typeof(CUnsignedBacVal))
				{
					this.PropertyArrayIndex.Set((CUnsignedBacVal)val);
				}
				else if (type == typeof(XmlElement))
				{
					// Parsed XML elements have the runtime type XmlElement, so they are routed to
					// the XML reader here.
					this.Set((XmlNode)val);
				}
				else
				{
					throw new ArgumentException("Object is not     CObjPropRefBacVal, CObjIdentifierBacVal, CUnsignedBacVal");
				}
			}
		}

		/// <summary>
		/// Orders by object identifier, then by property identifier, then by array index, each step
		/// deciding only when the ones before it tie. Only an exact CObjPropRefBacVal is accepted.
		/// </summary>
		public override int CompareTo(object obj)
		{
			CObjPropRefBacVal.log.Warn("[CBacVal2.cpp] CObjPropRefBacVal::CompareTo(Object ");
			if (obj.GetType() != typeof(CObjPropRefBacVal))
			{
				throw new ArgumentException("Object is not of type CObjPropReference");
			}
			CObjPropRefBacVal val = (CObjPropRefBacVal) obj;
			CObjIdentifierBacVal val2 = (CObjIdentifierBacVal) val[0];
			int num = ((CObjIdentifierBacVal) this[0]).CompareTo(val2);
			if (num != 0)
			{
				return num;
			}
			CPropIdentifierBacVal val3 = (CPropIdentifierBacVal) val[1];
			num = ((CPropIdentifierBacVal) this[1]).CompareTo(val3);
			if (num != 0)
			{
				return num;
			}
			CUnsignedBacVal val4 = (CUnsignedBacVal) val[2];
			return ((CUnsignedBacVal) this[2]).CompareTo(val4);
		}

		/// <summary>
		/// Gives "object / property", adding " / index" only when an array index is set.
		/// </summary>
		public override string ToString()
		{
			CPropIdentifierBacVal val = (CPropIdentifierBacVal) this[1];
			string str = ((CObjIdentifierBacVal) this[0]).ToString() + " / " + val.ToString();
			if (this[2].IsValid)
			{
				CUnsignedBacVal val2 = (CUnsignedBacVal) this[2];
				str = str + " / " + val2.ToString();
			}
			return str;
		}

		/// <summary>
		/// Joins the three children's exports with nothing between them. The index is exported
		/// whether or not it is valid.
		/// </summary>
		public override string ExportToCSV()
		{
			string str = "";
			CObjIdentifierBacVal val = (CObjIdentifierBacVal) this[0];
			string str2 = str + val.ExportToCSV();
			CPropIdentifierBacVal val2 = (CPropIdentifierBacVal) this[1];
			str2 = str2 + val2.ExportToCSV();
			CUnsignedBacVal val3 = (CUnsignedBacVal) this[2];
			return (str2 + val3.ExportToCSV());
		}

		public override void ImportFromCSV(string str)
		{
			CObjPropRefBacVal.log.Warn("[CBacVal2.cpp] CObjPropRefBacVal::ImportFromCSV(String ");
			char[] separator = new char[1];
			separator[0] = '{';
			// Dropping every '}' and splitting on '{' turns "{a}{b}{c}" into "", "a", "b", "c".
			// Exactly four parts are required, and any other count leaves all three children
			// unchanged.
			string[] strArray = str.Replace("}", "").Split(separator);
			if (strArray.Length == 4)
			{
				((CObjIdentifierBacVal) this[0]).ImportFromCSV("{" + strArray[1] + "}");
				((CPropIdentifierBacVal) this[1]).ImportFromCSV("{" + strArray[2] + "}");
				((CUnsignedBacVal) this[2]).ImportFromCSV("{" + strArray[3] + "}");
			}
		}

		/// <summary>
		/// Writes one "n" element tagged with the type code and holding each child's first
		/// serialized node, skipping an invalid index. The "list" wrapper exists only so that an
		/// XmlNodeList can be returned.
		/// </summary>
		public override XmlNodeList XMLSerialize(XmlDocument doc)
		{
			XmlNode newChild = doc.CreateElement("list");
			XmlNode node = doc.CreateElement("n");
			XmlAttribute attribute = doc.CreateAttribute("t");
			attribute.Value = ((int)this.BacStacType).ToString();
			node.Attributes.Append(attribute);
			CObjIdentifierBacVal val = (CObjIdentifierBacVal) this[0];
			node.AppendChild(val.XMLSerialize(doc)[0]);
			CPropIdentifierBacVal val2 = (CPropIdentifierBacVal) this[1];
			node.AppendChild(val2.XMLSerialize(doc)[0]);
			if (this[2].IsValid)
			{
				CUnsignedBacVal val3 = (CUnsignedBacVal) this[2];
				node.AppendChild(val3.XMLSerialize(doc)[0]);
			}
			newChild.AppendChild(node);
			return newChild.ChildNodes;
		}

        /// <summary>
        /// Init must run before the contents are applied, because the setter writes through the
        /// child slots Init creates.
        /// </summary>
        public unsafe CObjPropRefBacVal(tagBACSTAC_PROPERTY_CONTENTS* contents)
            : base((BACSTAC_DATA_TYPE)22, false, false)
        {
            this.Init();
            this.PropContents = contents;
        }

        public CObjPropRefBacVal(CObjPropRefBacVal bacVal)
            : base((BACSTAC_DATA_TYPE)22, bacVal.isValid, false)
        {
            CObjPropRefBacVal.log.Warn("[CBacVal2.cpp] CObjPropRefBacVal::CObjPropRefBacVal(CObjPropRefBacVal ");
            this.Init();
            this.Set(bacVal);
        }

        /// <summary>
        /// Init runs before the null checks, so the index stays invalid when propertyArrayIndex is
        /// null. Only the two identifiers are required.
        /// </summary>
        public CObjPropRefBacVal(CObjIdentifierBacVal objectIdentifier, CPropIdentifierBacVal propertyIdentifier, CUnsignedBacVal propertyArrayIndex)
            : base((BACSTAC_DATA_TYPE)22, false, false)
        {
            CObjPropRefBacVal.log.Warn("[CBacVal2.cpp] CObjPropRefBacVal::CObjPropRefBacVal(CObjIdentifierBacVal ,CPropIdentifierBacVal ,CUnsignedBacVal ");
            this.Init();
            if (null == objectIdentifier)
            {
                throw new ArgumentException("objectIdentifier cannot be null");
            }
            if (null == propertyIdentifier)
            {
                throw new ArgumentException("propertyIdentifier cannot be null");
            }
            ((CObjIdentifierBacVal) this[0]).Set(objectIdentifier);
            ((CPropIdentifierBacVal) this[1]).Set(propertyIdentifier);
            if (propertyArrayIndex != null)
            {
                ((CUnsignedBacVal) this[2]).Set(propertyArrayIndex);
            }
        }

        /// <summary>
        /// Sets only the two identifiers and leaves the index invalid, as Init made it.
        /// </summary>
        public CObjPropRefBacVal(CObjIdentifierBacVal objectIdentifier, CPropIdentifierBacVal propertyIdentifier)
            : base((BACSTAC_DATA_TYPE)22, false, false)
        {
            CObjPropRefBacVal.log.Warn("[CBacVal2.cpp] CObjPropRefBacVal::CObjPropRefBacVal(CObjIdentifierBacVal ,CPropIdentifierBacVal ");
            this.Init();
            ((CObjIdentifierBacVal) this[0]).Set(objectIdentifier);
            ((CPropIdentifierBacVal) this[1]).Set(propertyIdentifier);
        }

        public CObjPropRefBacVal()
            : base((BACSTAC_DATA_TYPE)22, false, false)
        {
            CObjPropRefBacVal.log.Warn("[CBacVal2.cpp] CObjPropRefBacVal::CObjPropRefBacVal( ");
            this.Init();
        }
		/// <summary>
		/// Sets the logger that the members write their trace lines to.
		/// </summary>
		static CObjPropRefBacVal()
		{
			iPropIndex = 2;
			iPropIdent = 1;
			iObjIdent = 0;
			log = LogManager.GetLogger(typeof(CObjPropRefBacVal));
		}
	}

	/// <summary>
	/// An enumerated value with type code 9 whose states come from E_SEGMENTATION. Every
	/// constructor hands the enum type to CEnumeratedBacVal, and the CSV overrides only forward to
	/// it.
	/// </summary>
	[HumanTypeName("Segmentation Supported"), Editable(true)]
	public class CSegmentationBacVal : CEnumeratedBacVal
	{
        public unsafe CSegmentationBacVal(tagBACSTAC_PROPERTY_CONTENTS* contents)
            : base((BACSTAC_DATA_TYPE)9, typeof(E_SEGMENTATION))
        {
            base.PropContents = contents;
        }

        public CSegmentationBacVal(CSegmentationBacVal prbval)
            : base((BACSTAC_DATA_TYPE)9, typeof(E_SEGMENTATION))
        {
            base.Set(prbval);
        }

        public CSegmentationBacVal(string enumState)
            : base((BACSTAC_DATA_TYPE)9, typeof(E_SEGMENTATION))
        {
            this.Set(enumState);
        }

        public CSegmentationBacVal(int enumState)
            : base((BACSTAC_DATA_TYPE)9, typeof(E_SEGMENTATION))
        {
            this.Set(enumState);
        }

        public CSegmentationBacVal()
            : base((BACSTAC_DATA_TYPE)9, typeof(E_SEGMENTATION))
        {
        }

		public override string ExportToCSV()
		{
			return base.ExportToCSV();
		}

		public override void ImportFromCSV(string str)
		{
			base.ImportFromCSV(str);
		}

		public enum E_SEGMENTATION
		{
			NO_SEGMENTATION = 3,
			SEGMENTED_RECEIVE = 2,
			SEGMENTED_TRANSMIT = 1,
			SEGMENTED_BOTH = 0
		}
	}

	/// <summary>
	/// Follows the same pattern as CSegmentationBacVal, with type code 9 and states from
	/// E_DEVICE_STATUS, numbered from OPERATIONAL at 0 to BACKUP_IN_PROGRESS at 5.
	/// </summary>
	[HumanTypeName("Device Status"), Editable(true)]
	public class CDeviceStatusBacVal : CEnumeratedBacVal
	{
        public unsafe CDeviceStatusBacVal(tagBACSTAC_PROPERTY_CONTENTS* contents)
            : base((BACSTAC_DATA_TYPE)9, typeof(E_DEVICE_STATUS))
        {
            base.PropContents = contents;
        }

        public CDeviceStatusBacVal(CDeviceStatusBacVal prbval)
            : base((BACSTAC_DATA_TYPE)9, typeof(E_DEVICE_STATUS))
        {
            base.Set(prbval);
        }

        public CDeviceStatusBacVal(string enumState)
            : base((BACSTAC_DATA_TYPE)9, typeof(E_DEVICE_STATUS))
        {
            this.Set(enumState);
        }

        public CDeviceStatusBacVal(int enumState)
            : base((BACSTAC_DATA_TYPE)9, typeof(E_DEVICE_STATUS))
        {
            this.Set(enumState);
        }

        public CDeviceStatusBacVal()
            : base((BACSTAC_DATA_TYPE)9, typeof(E_DEVICE_STATUS))
		{
		}

		public override string ExportToCSV()
		{
			return base.ExportToCSV();
		}

		public override void ImportFromCSV(string str)
		{
			base.ImportFromCSV(str);
		}

		public enum E_DEVICE_STATUS
		{
			BACKUP_IN_PROGRESS = 5,
			NON_OPERATIONAL = 4,
			DOWNLOAD_IN_PROGRESS = 3,
			DOWNLOAD_REQUIRED = 2,
			OPERATIONAL_READ_ONLY = 1,
			OPERATIONAL = 0
		}
	}

	/// <summary>
	/// Pairs a recipient in slot 0 with an unsigned process ID in slot 1. CCovSubscriptionBacVal
	/// embeds it as its first child.
	/// </summary>
	[HumanTypeName("Recipient Process")]
	public class CRecipientProcessBacVal : CBacVal
	{
		private static int iRecip;
		private static int iProcess;
		private static ILog log;

		protected override void Init()
		{
			CRecipientProcessBacVal.log.Warn("[CBacVal2.cpp] CRecipientProcessBacVal::Init( ");
			base.Init();
			base.AddChildVal(new CRecipientBacVal(), 0);
			base.AddChildVal(new CUnsignedBacVal(), 1);
		}

        /// <summary>
        /// No native contents block is built for this type; the getter always returns null. It is
        /// written natively through WriteToLocation when the enclosing COV subscription writes its
        /// own buffer.
        /// </summary>
        public override unsafe tagBACSTAC_PROPERTY_CONTENTS* PropContents
        {
            get
            {
                CRecipientProcessBacVal.log.Warn("[CBacVal2.cpp] CRecipientProcessBacVal::PropContents::get( ");
                return null;
            }
        }

        /// <summary>
        /// The recipient fills the first 16 bytes and the process ID goes at offset 16. Inside a
        /// COV subscription, where this value starts at offset 4, the process ID lands at 20, just
        /// before the monitored property at 24.
        /// </summary>
        unsafe internal override bool WriteToLocation(void* location)
        {
            bool flag;
            CRecipientProcessBacVal.log.Warn("[CBacVal2.cpp] CRecipientProcessBacVal::WriteToLocation(void * location");
            if (location == null)
            {
                return false;
            }
            if (!this.Recipient.WriteToLocation(location))
            {
                return false;
            }
            if (this.ProcessID.WriteToLocation(((byte*)location) + 0x10))
            {
                flag = true;
            }
            else
            {
                flag = false;
            }
            return flag;
        }

		public CRecipientBacVal Recipient
		{
			[ShowValue("Recipient")]
			get
			{
				return (CRecipientBacVal) this[0];
			}
			set
			{
				this[0].Set(value);
			}
		}

		public CUnsignedBacVal ProcessID
		{
			[ShowValue("ProcessID")]
			get
			{
				return (CUnsignedBacVal) this[1];
			}
			set
			{
				this[1].Set(value);
			}
		}

		/// <summary>
		/// Copies both children and then marks this value valid, whatever the source's own
		/// validity.
		/// </summary>
		public void Set(CRecipientProcessBacVal recp)
		{
			CRecipientProcessBacVal.log.Warn("[CBacVal2.cpp] CRecipientProcessBacVal::Set(CRecipientProcessBacVal ");
			this.isValid = false;
			CRecipientBacVal recipient = (CRecipientBacVal) recp[0];
			((CRecipientBacVal) this[0]).Set(recipient);
			CUnsignedBacVal processID = (CUnsignedBacVal) recp[1];
			((CUnsignedBacVal) this[1]).Set(processID);
			this.isValid = true;
		}

		/// <summary>
		/// Validity is cleared first, so any type other than CRecipientProcessBacVal leaves the
		/// value invalid instead of throwing.
		/// </summary>
		internal override void Set(object val)
		{
			CRecipientProcessBacVal.log.Warn("[CBacVal2.cpp] CRecipientProcessBacVal::Set(System::Object ");
			Type type = val.GetType();
			this.isValid = false;
			if (type == typeof(CRecipientProcessBacVal))
			{
				this.Set((CRecipientProcessBacVal)val);
				this.isValid = true;
			}
		}

		/// <summary>
		/// Gives the recipient's text, then "; Process: " and the ID.
		/// </summary>
		public override string ToString()
		{
			CUnsignedBacVal val = (CUnsignedBacVal) this[1];
			return (((CRecipientBacVal) this[0]).ToString() + "; Process: " + val.ToString());
		}

		/// <summary>
		/// The recipient's export is followed directly by the process ID's export. ImportFromCSV
		/// separates them by taking the last part as the ID.
		/// </summary>
		public override string ExportToCSV()
		{
			string str = "";
			CRecipientBacVal val = (CRecipientBacVal) this[0];
			string str2 = str + val.ExportToCSV();
			CUnsignedBacVal val2 = (CUnsignedBacVal) this[1];
			return (str2 + val2.ExportToCSV());
		}

		public override void ImportFromCSV(string str)
		{
			CRecipientProcessBacVal.log.Warn("[CBacVal2.cpp] CRecipientProcessBacVal::ImportFromCSV(String ");
			char[] separator = new char[1];
			separator[0] = '{';
			string[] strArray = str.Replace("}", "").Split(separator);
			// After the empty first part the recipient takes every part but the last (its type and
			// two or three value parts), and the process ID takes the last one.
			if (strArray.Length >= 4)
			{
				((CRecipientBacVal) this[0]).ImportFromCSV("{" + string.Join("}{", strArray, 1, strArray.Length - 2) + "}");
				((CUnsignedBacVal) this[1]).ImportFromCSV("{" + strArray[strArray.Length - 1] + "}");
			}
		}

        /// <summary>
        /// Init runs first so that both child slots exist before the contents are applied.
        /// </summary>
        public unsafe CRecipientProcessBacVal(tagBACSTAC_PROPERTY_CONTENTS* contents)
            : base((BACSTAC_DATA_TYPE)(-1), false, false)
        {
            this.Init();
            this.PropContents = contents;
        }

        public CRecipientProcessBacVal(CRecipientProcessBacVal bacVal)
            : base((BACSTAC_DATA_TYPE)(-1), true, false)
        {
            this.Init();
            this.Set(bacVal);
        }

        public CRecipientProcessBacVal()
            : base((BACSTAC_DATA_TYPE)(-1), true, false)
        {
            CRecipientProcessBacVal.log.Warn("[CBacVal2.cpp] CRecipientProcessBacVal::CRecipientProcessBacVal( ");
            this.Init();
        }
		static CRecipientProcessBacVal()
		{
			CRecipientProcessBacVal.iProcess = 1;
			CRecipientProcessBacVal.iRecip = 0;
			CRecipientProcessBacVal.log = LogManager.GetLogger(typeof(CRecipientProcessBacVal));
		}
	}

	/// <summary>
	/// A COV subscription with five children in slots 0 to 4: the recipient process, the monitored
	/// object-property reference, the confirmed-notification flag, the time remaining and an
	/// optional COV increment.
	/// </summary>
	[HumanTypeName("COV Subscription")]
	public class CCovSubscriptionBacVal : CBacVal
	{
		private static int iRecip;
		private static int iMonProp;
		private static int iIssueNot;
		private static int iTimeRem;
		private static int iCovInc;
		private static ILog log;

		/// <summary>
		/// The increment is the only child marked optional. WriteToLocation checks its validity to
		/// decide whether to write it and whether to set the header flag bit.
		/// </summary>
		protected override void Init()
		{
			CCovSubscriptionBacVal.log.Warn("[CBacVal2.cpp] CCovSubscriptionBacVal::Init( ");
			base.Init();
			base.AddChildVal(new CRecipientProcessBacVal(), 0);
			base.AddChildVal(new CObjPropRefBacVal(), 1);
			base.AddChildVal(new CBoolBacVal(), 2);
			base.AddChildVal(new CUnsignedBacVal(), 3);
			base.AddChildVal(new CRealBacVal(), 4);
			((CRealBacVal) this[4]).IsOptional = true;
		}

        public override unsafe tagBACSTAC_PROPERTY_CONTENTS* PropContents
        {
            get
            {
                CCovSubscriptionBacVal.log.Warn("[CBacVal2.cpp] CCovSubscriptionBacVal::PropContents::get( ");
                tagBACSTAC_PROPERTY_CONTENTS* ptr = (tagBACSTAC_PROPERTY_CONTENTS*)Module1.@new(0x10);
                // The 52-byte (0x34) buffer covers the layout WriteToLocation fills, ending with
                // the 4 bytes after offset 48 that hold the increment. The rest follows the same
                // allocate, fill or free pattern as CObjPropRefBacVal.
                tagBACSTAC_COV_SUBSCRIPTION* a = (tagBACSTAC_COV_SUBSCRIPTION*)Module1.@new(0x34);
                if (ptr != null)
                {
                    if (a != null)
                    {
                        if (!this.WriteToLocation(a))
                        {
                            Module1.delete(a);
                            Module1.delete(ptr);
                            return null;
                        }
                        *((int*)ptr) = (int)base.bacType;
                        *((int*)(((byte*)ptr) + 4)) = (int)a;
                        *((int*)(((byte*)ptr) + 8)) = 0x34;
                        *((int*)(((byte*)ptr) + 12)) = 1;
                        return ptr;
                    }
                    Module1.delete(ptr);
                    return null;
                }
                if (a != null)
                {
                    Module1.delete(a);
                }
                return null;
            }
        }

        unsafe internal override bool WriteToLocation(void* location)
        {
            CCovSubscriptionBacVal.log.Warn("[CBacVal2.cpp] CCovSubscriptionBacVal::WriteToLocation(void * location");
            if (location == null)
            {
                return false;
            }
            // The recipient process goes at offset 4, the monitored property at offset 24, the
            // confirmed flag at 40, the time remaining at 44 and the increment at 48.
            if (!this.Recipient.WriteToLocation(((byte*)location) + 4))
            {
                return false;
            }
            if (!this.MonitoredProperty.WriteToLocation(((byte*)location) + 0x18))
            {
                return false;
            }
            if (!this.IssueConfirmedNotification.WriteToLocation(((byte*)location) + 40))
            {
                return false;
            }
            if (!this.TimeRemaining.WriteToLocation(((byte*)location) + 0x2c))
            {
                return false;
            }
            // The bit with value 4 in the first int records whether an increment is present. It is
            // set after the increment is written and cleared with the mask -5 (every bit but that
            // one) when the increment is invalid; the other bits of that int are kept.
            if (this.COVIncrement.IsValid)
            {
                if (!this.COVIncrement.WriteToLocation(((byte*)location) + 0x30))
                {
                    return false;
                }
                *((int*)location) |= 4;
                return true;
            }
            *((int*)location) &= -5;
            return true;
        }

		public CRecipientProcessBacVal Recipient
		{
			[ShowValue("Recipient")]
			get
			{
				return (CRecipientProcessBacVal) this[0];
			}
			set
			{
				this[0].Set(value);
			}
		}

		public CObjPropRefBacVal MonitoredProperty
		{
			[ShowValue("MonitoredProperty")]
			get
			{
				return (CObjPropRefBacVal) this[1];
			}
			set
			{
				this[1].Set(value);
			}
		}

		public CBoolBacVal IssueConfirmedNotification
		{
			[ShowValue("IssueConfirmedNotification")]
			get
			{
				return (CBoolBacVal) this[2];
			}
			set
			{
				this[2].Set(value);
			}
		}

		public CUnsignedBacVal TimeRemaining
		{
			[ShowValue("TimeRemaining")]
			get
			{
				return (CUnsignedBacVal) this[3];
			}
			set
			{
				this[3].Set(value);
			}
		}

		public CRealBacVal COVIncrement
		{
			[ShowValue("COVIncrement"), IsOptional(true)]
			get
			{
				return (CRealBacVal) this[4];
			}
			set
			{
				this[4].Set(value);
			}
		}

		/// <summary>
		/// Copies all five children and then marks this value valid. The increment is copied as the
		/// raw value from its Get, not as a CRealBacVal.
		/// </summary>
		public void Set(CCovSubscriptionBacVal cov)
		{
			CCovSubscriptionBacVal.log.Warn("[CBacVal2.cpp] CCovSubscriptionBacVal::Set(CCovSubscriptionBacVal ");
			this.isValid = false;
			CRecipientProcessBacVal val = (CRecipientProcessBacVal) cov[0];
			((CRecipientProcessBacVal) this[0]).Set(val);
			CObjPropRefBacVal opref = (CObjPropRefBacVal) cov[1];
			((CObjPropRefBacVal) this[1]).Set(opref);
			CBoolBacVal confirmed = (CBoolBacVal) cov[2];
			((CBoolBacVal) this[2]).Set(confirmed);
			CUnsignedBacVal remaining = (CUnsignedBacVal) cov[3];
			((CUnsignedBacVal) this[3]).Set(remaining);
			CRealBacVal increment = (CRealBacVal) cov[4];
			((CRealBacVal) this[4]).Set(increment.Get());
			this.isValid = true;
		}

		/// <summary>
		/// Only an exact CCovSubscriptionBacVal is copied; any other type is ignored and changes
		/// nothing.
		/// </summary>
		internal override void Set(object val)
		{
			CCovSubscriptionBacVal.log.Warn("[CBacVal2.cpp] CCovSubscriptionBacVal::Set(System::Object ");
			Type type = val.GetType();
			if (type == typeof(CCovSubscriptionBacVal))
			{
				this.Set((CCovSubscriptionBacVal)val);
			}
		}

		/// <summary>
		/// Shows only the monitored property, in its "object / property" form.
		/// </summary>
		public override string ToString()
		{
			return ((CObjPropRefBacVal) this[1]).ToString();
		}

		/// <summary>
		/// Concatenates all five children's exports in slot order, the order in which ImportFromCSV
		/// splits them back.
		/// </summary>
		public override string ExportToCSV()
		{
			string str = "";
			CRecipientProcessBacVal val = (CRecipientProcessBacVal) this[0];
			string str2 = str + val.ExportToCSV();
			CObjPropRefBacVal val2 = (CObjPropRefBacVal) this[1];
			str2 = str2 + val2.ExportToCSV();
			CBoolBacVal val3 = (CBoolBacVal) this[2];
			str2 = str2 + val3.ExportToCSV();
			CUnsignedBacVal val4 = (CUnsignedBacVal) this[3];
			str2 = str2 + val4.ExportToCSV();
			CRealBacVal val5 = (CRealBacVal) this[4];
			return (str2 + val5.ExportToCSV());
		}

		public override void ImportFromCSV(string str)
		{
			CCovSubscriptionBacVal.log.Warn("[CBacVal2.cpp] CCovSubscriptionBacVal::ImportFromCSV(String ");
			char[] separator = new char[1];
			separator[0] = '{';
			string[] strArray = str.Replace("}", "").Split(separator);
			// The last six parts are the monitored property (three), the flag, the time and the
			// increment; the recipient process takes the n parts before them (three or four).
			// Each child gets its parts re-wrapped in braces, the form its importer expects.
			int n = strArray.Length - 7;
			// With a three-part recipient the split has 10 parts, so n is 3: the property takes
			// parts 4 to 6, the flag part 7, the time part 8 and the increment part 9. With fewer
			// than 10 parts nothing is imported.
			if (n >= 3)
			{
				((CRecipientProcessBacVal) this[0]).ImportFromCSV("{" + string.Join("}{", strArray, 1, n) + "}");
				((CObjPropRefBacVal) this[1]).ImportFromCSV("{" + string.Join("}{", strArray, n + 1, 3) + "}");
				((CBoolBacVal) this[2]).ImportFromCSV("{" + strArray[n + 4] + "}");
				((CUnsignedBacVal) this[3]).ImportFromCSV("{" + strArray[n + 5] + "}");
				((CRealBacVal) this[4]).ImportFromCSV("{" + strArray[n + 6] + "}");
			}
		}

        /// <summary>
        /// Init runs first so that the five children exist before the contents are applied.
        /// </summary>
        public unsafe CCovSubscriptionBacVal(tagBACSTAC_PROPERTY_CONTENTS* contents)
            : base((BACSTAC_DATA_TYPE)0x2c, false, false)
        {
            this.Init();
            this.PropContents = contents;
        }

        public CCovSubscriptionBacVal(CCovSubscriptionBacVal bacVal)
            : base((BACSTAC_DATA_TYPE)0x2c, true, false)
        {
            this.Init();
            this.Set(bacVal);
        }

        public CCovSubscriptionBacVal()
            : base((BACSTAC_DATA_TYPE)0x2c, true, false)
        {
            CCovSubscriptionBacVal.log.Warn("[CBacVal2.cpp] CCovSubscriptionBacVal::CCovSubscriptionBacVal( ");
            this.Init();
        }
		/// <summary>
		/// Sets the logger that the members write their trace lines to.
		/// </summary>
		static CCovSubscriptionBacVal()
		{
			CCovSubscriptionBacVal.iCovInc = 4;
			CCovSubscriptionBacVal.iTimeRem = 3;
			CCovSubscriptionBacVal.iIssueNot = 2;
			CCovSubscriptionBacVal.iMonProp = 1;
			CCovSubscriptionBacVal.iRecip = 0;
			CCovSubscriptionBacVal.log = LogManager.GetLogger(typeof(CCovSubscriptionBacVal));
		}
	}
}
