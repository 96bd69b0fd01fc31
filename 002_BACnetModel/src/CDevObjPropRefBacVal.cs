/*
 * Models a BACnet device-object-property reference as a sequence of four child values kept at
 * fixed positions: object identifier, property identifier, optional array index and optional
 * device identifier. Every constructor calls Init to create those children before anything is set.
 * After that, each input path (native contents, copying, XML, CSV) writes into the existing
 * children rather than replacing them. Native data crosses in a 28-byte block: the PropContents
 * setter and SetFromLocation read it, while WriteToLocation fills it and the getter wraps it in a
 * newly allocated contents header. XMLSerialize emits the children in the order that Set(XmlNode)
 * reads them back.
 */
using System;
using System.Runtime.InteropServices;
using System.Xml;

namespace BACnetModel
{
	/// <summary>
	/// BacVal type: SEQUENCE	CDevObjPropRefBacVal
	/// </summary>
	[HumanTypeName("DevObjProp Reference")]
	public class CDevObjPropRefBacVal : CBacVal
	{
		/// <summary>
		/// Child positions, assigned 0 to 3 by the static constructor. Init, ToString and the
		/// copying Set use the literals 0 to 3 directly, so these values must keep that order.
		/// </summary>
		private static int iObjIdent;
		private static int iPropertyIdent;
		private static int iPropertyArray;
		private static int iDeviceIdent;
		private static log4net.ILog log = log4net.LogManager.GetLogger(typeof(CDevObjPropRefBacVal));
		//construction and initialization ------------------------------------------
		public unsafe CDevObjPropRefBacVal(tagBACSTAC_PROPERTY_CONTENTS* contents) : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_DEV_OBJ_PROP_REF, false, false)
		{
			// Init must run before the setter, because the setter writes into the four children
			// that Init creates.
			Init();
			this.PropContents = contents;
		}
		/// <summary>
		/// The base receives the source's validity flag, and Set then copies each child by
		/// position.
		/// </summary>
		public CDevObjPropRefBacVal(CDevObjPropRefBacVal bacVal) : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_DEV_OBJ_PROP_REF, bacVal.isValid, false)
		{
            log.Warn("[CBacVal1.cpp] CDevObjPropRefBacVal::CDevObjPropRefBacVal(CDevObjPropRefBacVal ");
			Init();
			Set(bacVal);
		}
		public CDevObjPropRefBacVal(CObjIdentifierBacVal objectIdentifier, CPropIdentifierBacVal propertyIdentifier, CUnsignedBacVal propertyArrayIndex, CObjIdentifierBacVal deviceIdentifier) : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_DEV_OBJ_PROP_REF, true, false)
        {
            log.Warn("[CBacVal1.cpp] CDevObjPropRefBacVal::CDevObjPropRefBacVal(CObjIdentifierBacVal ,CPropIdentifierBacVal ,CUnsignedBacVal ,CObjIdentifierBacVal ");
			// Object and property identifiers are required here. A null optional argument instead
			// leaves its child marked invalid, so the reference is later written without it.
			if (null == objectIdentifier)
			{
				throw new ArgumentException("objectIdentifier cannot be null");
			}
			if (null == propertyIdentifier)
			{
				throw new ArgumentException("propertyIdentifier cannot be null");
			}
			this.Init();
			this[iObjIdent].Set(objectIdentifier);
			this[iPropertyIdent].Set(propertyIdentifier);
			if (propertyArrayIndex == null)
			{
				((CUnsignedBacVal)this[iPropertyArray]).MarkInvalid();
			}
			else
			{
				this[iPropertyArray].Set(propertyArrayIndex);
			}
			if (deviceIdentifier == null)
			{
				((CObjIdentifierBacVal)this[iDeviceIdent]).MarkInvalid();
			}
			else
			{
				this[iDeviceIdent].Set(deviceIdentifier);
			}
		}
		/// <summary>
		/// Unlike the four-argument constructor, this one does no null checks, and both optional
		/// children keep the invalid state that Init gives them.
		/// </summary>
		public CDevObjPropRefBacVal(CObjIdentifierBacVal _objectIdentifier, CPropIdentifierBacVal _propertyIdentifier) : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_DEV_OBJ_PROP_REF, true, false)
        {
            log.Warn("[CBacVal1.cpp] CDevObjPropRefBacVal::CDevObjPropRefBacVal(CObjIdentifierBacVal ,CPropIdentifierBacVal ");
            this.Init();
			this[iObjIdent].Set(_objectIdentifier);
			this[iPropertyIdent].Set(_propertyIdentifier);
		}
		//empty constructor needed for XMLSerialize
		public CDevObjPropRefBacVal() : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_DEV_OBJ_PROP_REF, true, false)
        {
            log.Warn("[CBacVal1.cpp] CDevObjPropRefBacVal::CDevObjPropRefBacVal( ");
			Init();
		}
        /// <summary>
        /// Builds the four children in position order. The property identifier starts as
        /// present-value, and the array index starts optional and invalid. The device identifier
        /// also starts optional and invalid, with its object type preset to DEVICE, so a new
        /// reference names only an object and a property until something fills it.
        /// </summary>
        protected override void Init()
        {
            log.Warn("[CBacVal1.cpp] CDevObjPropRefBacVal::Init( ");
            base.Init();
            // Initialize first child to an Object Identifier
            AddChildVal(new CObjIdentifierBacVal(), (uint)iObjIdent);
            AddChildVal(new CPropIdentifierBacVal(), (uint)iPropertyIdent);
            ((CPropIdentifierBacVal)this[1]).Set(E_PROPS.PROP_PRESENT_VALUE);
            AddChildVal(new CUnsignedBacVal(), (uint)iPropertyArray);
            ((CUnsignedBacVal)this[2]).IsOptional = true;
            ((CUnsignedBacVal)this[2]).MarkInvalid();
            AddChildVal(new CObjIdentifierBacVal(), (uint)iDeviceIdent);
            ((CObjTypeBacVal)(((CObjIdentifierBacVal)this[3]))[0]).Set(E_OBJS.DEVICE);
            ((CObjIdentifierBacVal)this[3]).IsOptional = true;
            ((CObjIdentifierBacVal)this[3]).IsValid = false;

		} 
        /// <summary>
        /// Allocates a contents header and a 28-byte reference block, then fills the block with
        /// WriteToLocation. It returns the header carrying the data type, a pointer to the block,
        /// length 28 and one element, the same fields SetFromLocation fills by name. If either
        /// allocation or the write fails, whatever was allocated is freed and null is returned; on
        /// success neither block is freed here.
        /// </summary>
        public override unsafe tagBACSTAC_PROPERTY_CONTENTS* PropContents { get { log.Warn("[CBacVal1.cpp] CDevObjPropRefBacVal::PropContents::get(void "); tagBACSTAC_PROPERTY_CONTENTS* propertyContents = (tagBACSTAC_PROPERTY_CONTENTS*)Module1.@new((uint)sizeof(tagBACSTAC_PROPERTY_CONTENTS)); tagBACSTAC_DEV_OBJ_PROP_REF* pPropVal = (tagBACSTAC_DEV_OBJ_PROP_REF*)Module1.@new(28u); //0x1C
                if (propertyContents != null)
                {
                    if (pPropVal != null)
                    {
                        if (!WriteToLocation(pPropVal))
                        {
                            Module1.delete(pPropVal);
                            Module1.delete(propertyContents);
                            return null;
                        }

                        *(int*)propertyContents = (int)this.BacStacType;

                        *(int*)((int)propertyContents + 12) = 1;
                        *(int*)((int)propertyContents + 4) = (int)pPropVal;
                        *(int*)((int)propertyContents + 8) = 28; //0x1C
                        return propertyContents;
                    }
                    else
                    {
                        Module1.delete(propertyContents);
                    }
                }
                else if (pPropVal != null)
                {
                    Module1.delete(pPropVal);
                }
                return null;} internal set { log.Warn("[CBacVal1.cpp] CDevObjPropRefBacVal::PropContents::set(BACSTAC_PROPERTY_CONTENTS * cont");
                // The setter first clears this value's validity. It reads the block only when the
                // contents pointer is non-null, the block pointer at offset 4 is non-zero and the
                // data type word at offset 0 equals 37; any other input leaves the children as
                // they were.
                this.IsValid = false;
                if (value != null)
                {
                    uint VALLUE = (uint)(*(int*)((int)value + 4));
                    if ((VALLUE != 0) && ((*(int*)value) == 37))
                    {
                        tagBACSTAC_DEV_OBJ_PROP_REF* item = (tagBACSTAC_DEV_OBJ_PROP_REF*)VALLUE;
                        ((CObjIdentifierBacVal)this[3]).IsValid = false;
                        ((CUnsignedBacVal)this[2]).IsValid = false;

                        // Rebuilds the object identifier from the block by placing the type word
                        // at offset 0 in the bits above the 22-bit instance at offset 4. For
                        // example, type 8 and instance 5 give 8 << 22 | 5 = 33554437.
                        uint TEST = (uint)(*(int*)item << 22 | *(int*)((int)item + 4));
                        ((CObjIdentifierBacVal)this[0]).Set(TEST);

                        ((CPropIdentifierBacVal)this[1]).Set(*(int*)((int)item + 8));
                        // Offset 12 holds the array index, where uint.MaxValue (-1 in the block)
                        // means absent and leaves the index invalid from the earlier clear. A zero
                        // is still stored but then marked invalid, so only indices from 1 upward
                        // end up valid.
                        uint num2 = (uint)(*(int*)((int)item + 12));
                        if (num2 != uint.MaxValue)
                        {
                            this.PropertyArrayIndex.Set(num2);
                        }
                        if (*(int*)((int)item + 12) == 0)
                        {
                            this.PropertyArrayIndex.IsValid = false;
                        }
                        // The byte at offset 16 flags a device identifier. Only the value 1 causes
                        // the device identifier at offsets 20 and 24 to be read, packed the same
                        // way as the object identifier.
                        if (*(byte*)((int)item + 0x10) == 1)
                        {
                            uint TEST2 = (uint)(*(int*)((int)item + 20) << 22 | *(int*)((int)item + 24));
                            this.DeviceIdentifier.Set(new CObjIdentifierBacVal(TEST2));
                        }
                    } 
                }
            } }
        /// <summary>
        /// Reads the 28-byte reference struct at location, as embedded in a larger native block,
        /// through the contents setter.
        /// </summary>
        internal unsafe void SetFromLocation(void* location)
        {
            // The header lives on the stack and points at the caller's memory, so the setter reads
            // the reference in place and nothing here is allocated or freed.
            tagBACSTAC_PROPERTY_CONTENTS contents = new tagBACSTAC_PROPERTY_CONTENTS();
            contents.datatype = BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_DEV_OBJ_PROP_REF;
            contents.content = location;
            contents.length = 28;
            contents.elements = 1;
            PropContents = &contents;
        }
        [return: MarshalAs(UnmanagedType.U1)]
        internal override unsafe bool WriteToLocation(void* location)
        {
            // Lays the reference out in the 28-byte block: object identifier at offset 0, property
            // identifier at 8, array index at 12, device flag byte at 16 and device identifier at
            // 20. It returns false only for a null location and true otherwise.
            log.Warn("[CBacVal1.cpp] CDevObjPropRefBacVal::WriteToLocation(void * location");
            if (location == null)
            {
                return false;
            }
            this[iObjIdent].WriteToLocation(location);
            ((CEnumeratedBacVal)this[iPropertyIdent]).WriteToLocation((void*) (((int)location) + 8));
            // A valid array index is clamped before it is stored: uint.MaxValue stays -1, anything
            // above 16 becomes 16, and 0 becomes 1. So 40 is written as 16 and 5 as 5. An invalid
            // index is written as -1, which the setter reads back as absent.
            if ((this[iPropertyArray] != null) && this[iPropertyArray].IsValid)
            {
                uint ARRAY = ((CUnsignedBacVal)this[iPropertyArray]).Get();
                *(int*)((int)location + 12) = (int)ARRAY;
                if (ARRAY == uint.MaxValue)
                {
                    *(int*)((int)location + 12) = -1;
                }
                else if (ARRAY > 16)
                {
                    *(int*)((int)location + 12) = 16;
                }
                else if (ARRAY == 0)
                {
                    *(int*)((int)location + 12) = 1;
                }
            }
            else
            {
                *(int*)((int)location + 12) = -1;
            }
            *(sbyte*)((int)location + 16) = 0;
            // The flag byte is cleared first so that a leftover 1 never remains when there is no
            // valid device identifier. It is set to 1 only after the device identifier has been
            // written at offset 20.
            if ((this[iDeviceIdent] != null) && this[iDeviceIdent].IsValid)
            {
                this[iDeviceIdent].WriteToLocation((void*) (((int)location) + 20));
                *(sbyte*)((int)location + 16) = 1; 
            }
            return true;
        }
		//properties ----------------------------------------------------------------
		public CObjIdentifierBacVal ObjectIdentifier
		{
			// Each property getter returns the live child at its fixed position. Each setter
			// passes the value to that child's Set instead of replacing the child, so references
			// obtained earlier see the change.
			[ShowValue("ObjectIdentifier", 0)]
			get
			{
                return (CObjIdentifierBacVal)this[iObjIdent];
			}
			set
			{
				this[iObjIdent].Set(value);
			}
		}
		public CPropIdentifierBacVal PropertyIdentifier
		{
			[ShowValue("PropertyIdentifier", 1)]
			get
			{
                return (CPropIdentifierBacVal)this[iPropertyIdent];
			}
			set
			{
				this[iPropertyIdent].Set(value);
			}
		}
		public CUnsignedBacVal PropertyArrayIndex
		{
			[IsOptional(true), ShowValue("PropertyArrayIndex", 2)]
			get
			{
                return (CUnsignedBacVal)this[iPropertyArray];
			}
			set
			{
				this[iPropertyArray].Set(value);
			}
		}
		public CObjIdentifierBacVal DeviceIdentifier
		{
			[ShowValue("DeviceIdentifier", 3), IsOptional(true)]
			get
			{
				return (CObjIdentifierBacVal) this[iDeviceIdent]; 
			}
			set
			{
				this[iDeviceIdent].Set(value);
			}
		}
        /// <summary>
        /// Builds "device,object,property", taking the device part from the second element of the
        /// device identifier child and printing it in hex, and printing the property in hex too.
        /// For example, device part 0x1A, object text O and property 85 give "1A,O,55".
        /// </summary>
        public string CSV
        {
            get
            {
                string str = "";
                if (this[iDeviceIdent] != null)
                {
                    uint DevIDB = ((CUnsignedBacVal)((CObjIdentifierBacVal)this[iDeviceIdent])[1]).Get();
                    str = str + DevIDB.ToString("X") + ",";
                }
                int tmp = ((CPropIdentifierBacVal)this[iPropertyIdent]).Get();
                CObjIdentifierBacVal obj = (CObjIdentifierBacVal)this[iObjIdent];
                return (str + obj.XMLValue + "," + tmp.ToString("X"));
            }
        }
		//methods -------------------------------------------------------------
		public void Set(XmlNode node)
		{
			// Fills the reference from XML children in the order XMLSerialize writes them, parsing
			// each child's "t" attribute as a data type. Fewer than 1 or more than 5 children
			// throws OblerioXMLDeserializeException. The first child must be an object id and the
			// second an enumerated property id, or the same exception is thrown.
			log.Warn("[CBacVal1.cpp] CDevObjPropRefBacVal::Set(System::Xml::XmlNode ");
            // Both optional children are cleared first, so any that the XML leaves out end up
            // absent instead of keeping earlier values.
            this.isValid = false;
			((CObjIdentifierBacVal)this[iDeviceIdent]).IsValid = false;
			((CUnsignedBacVal)this[iPropertyArray]).IsValid = false; 
			if (node.ChildNodes.Count < 1 || node.ChildNodes.Count > 5)
			{
				throw new OblerioXMLDeserializeException("Invalid number of childnodes");
			}
			XmlNode _curNode = node.ChildNodes[0];   // read obj id
			XmlAttribute typeAtt = (XmlAttribute)_curNode.Attributes.GetNamedItem("t");
			BACSTAC_DATA_TYPE type = ( BACSTAC_DATA_TYPE)int.Parse(typeAtt.Value);

			if (type != BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_OBJECT_ID)
			{
				throw new OblerioXMLDeserializeException(String.Concat("invalid type for objectId: \n", node.OuterXml));
			}
            this[iObjIdent].Set(_curNode);
            _curNode = _curNode.NextSibling;  // read prop id
            typeAtt = (XmlAttribute)_curNode.Attributes.GetNamedItem("t");
            type = (BACSTAC_DATA_TYPE)int.Parse(typeAtt.Value);
            if (type != BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED)
            {
                throw new OblerioXMLDeserializeException(String.Concat("invalid type for propertyIdentifier:\n", node.OuterXml));
            }
            ((CEnumeratedBacVal)this[iPropertyIdent]).Set(_curNode);
            _curNode = _curNode.NextSibling;
            // The third child is optional. An unsigned node becomes the array index, and reading
            // moves on to the next node. Any node that then remains must be an object id, which
            // becomes the device identifier; otherwise the exception is thrown. Nodes after the
            // device identifier are not read.
            if (_curNode != null)
            {
                //read array idx
                typeAtt = (XmlAttribute)_curNode.Attributes.GetNamedItem("t");
                type = (BACSTAC_DATA_TYPE)int.Parse(typeAtt.Value);
                if (type == BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_UNSIGNED)
                {
                    this.PropertyArrayIndex.Set(_curNode);
                    _curNode = _curNode.NextSibling;
                    if (_curNode == null)
                    {
                        return;
                    }
                    typeAtt = (XmlAttribute)_curNode.Attributes.GetNamedItem("t");
                    type = (BACSTAC_DATA_TYPE)int.Parse(typeAtt.Value);
                }
                //read device ID
                if (type == BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_OBJECT_ID)
                {
                    this.DeviceIdentifier.Set(_curNode);
                }
                else
                {
                    throw new OblerioXMLDeserializeException(String.Concat("invalid type for deviceIdentifier: \n", node.OuterXml));
                }
            }
        }
        /// <summary>
        /// Copies the four children by position from another reference. Validity is cleared during
        /// the copy and then set to the source's validity at the end.
        /// </summary>
        public void Set(CDevObjPropRefBacVal sebv)
        {
            log.Warn("[CBacVal1.cpp] CDevObjPropRefBacVal::Set(BACnetModel::CDevObjPropRefBacVal ");
            this.isValid = false;
            CObjIdentifierBacVal val = (CObjIdentifierBacVal)sebv[0];
            this[0].Set(val);
            CPropIdentifierBacVal val3 = (CPropIdentifierBacVal)sebv[1];
            this[1].Set(val3);
            CUnsignedBacVal val2 = (CUnsignedBacVal)sebv[2];
            this[2].Set(val2);
            CObjIdentifierBacVal val4 = (CObjIdentifierBacVal)sebv[3];
            this[3].Set(val4);

            this.isValid = sebv.IsValid;
        }
        /// <summary>
        /// Dispatches on the exact runtime type, so a subclass of a listed type takes the exception
        /// branch, and a null argument is ignored. An object identifier always goes to position 0,
        /// never to the device identifier. An XmlElement is handed to Set(XmlNode).
        /// </summary>
        internal override void Set(object val)
        {
            log.Warn("[CBacVal1.cpp] CDevObjPropRefBacVal::Set(Object ");
            if (val != null)
            {
                Type sourceType = val.GetType();
                if (sourceType == typeof(CDevObjPropRefBacVal))
                {
                    this.Set((CDevObjPropRefBacVal)val);
                }
                else
                {
                    if (sourceType == typeof(CObjIdentifierBacVal))
                    {
                        this[iObjIdent].Set(val);
                        return;
                    }
                    if (sourceType == typeof(CPropIdentifierBacVal))
                    {
                        this.PropertyIdentifier.Set((CPropIdentifierBacVal)val);
                        return;
                    }
                    if (sourceType == typeof(CUnsignedBacVal))
                    {
                        this.PropertyArrayIndex.Set((CUnsignedBacVal)val);
                        return;
                    }
                    if (sourceType == typeof(XmlElement))
                    {
                        this.Set((XmlNode)val);
                    }
                    else
                    {
                        throw new ArgumentException("Object is not     CDevObjPropRefBacVal, CObjIdentifierBacVal, CUnsignedBacVal");
                    }
                }
            }
        }
		public override int CompareTo(object obj)
		{
            log.Warn("[CBacVal1.cpp] CDevObjPropRefBacVal::CompareTo(Object ");
            // Returns 0 for any argument, so every pair of these values compares as equal.
            return 0;
		}
		public override string ToString()
		{
			// Produces "P[i], O, D", where P, O and D are the children's own text. It drops "[i]"
			// when the array index is invalid, giving "P, O, D", and drops ", D" when the device
			// identifier is invalid.
			string s1, s2;
			CObjIdentifierBacVal devID;
			string s;
			if (((CObjIdentifierBacVal)this[3]).IsValid)
			{
			    devID = (CObjIdentifierBacVal)this[iDeviceIdent];
				s2 = ", " + devID.ToString() ;
			}
			else
			{
			    s2 = "";
			}

			if (((CUnsignedBacVal)this[2]).IsValid)
			{
                CUnsignedBacVal arrIdx = (CUnsignedBacVal)this[iPropertyArray]; 
				s1 = "["+arrIdx.ToString() + "], ";
			}
			else
			{
				s1 = ", ";
			}
            CObjIdentifierBacVal objId = (CObjIdentifierBacVal)this[iObjIdent];
			s = ((CEnumeratedBacVal)this[iPropertyIdent]).ToString() + s1 + objId.ToString() + s2;
		    return s;
		}
        public override string ExportToCSV()
        {
            // Writes four brace-wrapped fields: the property identifier text, the object
            // identifier as an unsigned number, then the array index and device identifier only
            // when valid. A reference without either gives "{P}{33554437}{}{}", the layout
            // ImportFromCSV reads.
            String str = "{";
            str = str + ((CEnumeratedBacVal)this[iPropertyIdent]).ToString();
            str = str + "}{";
            uint TMP = ((CObjIdentifierBacVal)this[iObjIdent]).Get();
            str = str + TMP.ToString();
            str = str + "}{";
            if (((CUnsignedBacVal)this[iPropertyArray]).IsValid)
            {
                CUnsignedBacVal arrIdx = (CUnsignedBacVal)this[iPropertyArray];
                str = str + arrIdx.ToString();
            }
            str = str + "}{";
            if (((CObjIdentifierBacVal)this[iDeviceIdent]).IsValid)
            {
                uint TMP2 = ((CObjIdentifierBacVal)this[iDeviceIdent]).Get();
                str = str + TMP2.ToString();
            }
            str = str + "}";
            return str;
        }
        public override void ImportFromCSV(String str)
        {
            log.Warn("[CBacVal1.cpp] CDevObjPropRefBacVal::ImportFromCSV(String ");
            //{ BACSTAC_PROP_PRESENT_VALUE }{ 00D80101 }{ }{ }
            string str2 = str.Replace("}", "");
            // Removing every "}" and splitting on "{" turns "{P}{O}{}{}" into "", "P", "O", "",
            // "", so words[0] is the empty text before the first brace. Input with fewer than five
            // pieces changes nothing. Each piece is rewrapped in braces and passed to its child,
            // and an empty optional piece leaves its child unchanged.
            string[] words = str2.Split(new char[] { '{'});
            if (words.Length >= 5) 
            {
                String str3 = "{";
                str3 = str3 + words[1]; //propertyIdentifier
                str3 = str3 + "}";
                ((CPropIdentifierBacVal)this[iPropertyIdent]).ImportFromCSV(str3);

                str2 = "{";
                str2 = str2 + words[2];   //OBJECT_ID  
                str2 = str2 + "}";
                ((CObjIdentifierBacVal)this[iObjIdent]).ImportFromCSV(str2);

                if (words[3].Length > 0)
                {
                    str2 = "{";
                    str2 = str2 + words[3];   //PropertyArrayIndex
                    str2 = str2 + "}";
                    ((CUnsignedBacVal)this[iPropertyArray]).ImportFromCSV(str2);
                }

                if (words[4].Length > 0)
                {
                    str2 = "{";
                    str2 = str2 + words[4];   //DeviceIDentifier
                    str2 = str2 + "}";
                    ((CObjIdentifierBacVal)this[iDeviceIdent]).ImportFromCSV(str2);
                }
            }
        }
		/// <summary>
		/// creates a XML node list for serialization
		/// 
		/// </summary>
		/// <param name="doc">Document used to create suitable nodes</param>
		/// <returns>ChildNodeList containing one n node as children</returns>
		public override XmlNodeList XMLSerialize(XmlDocument doc)
		{
			// b is simply true; optional children are appended only when their validity equals it.
			bool b = true;
			// Builds <list><n t="type">…</n></list>, holding the object identifier, the property
			// identifier, then the valid optional children in that order. Only the list's child
			// node list is returned, so callers get a list containing the single n element.
			XmlNode node = doc.CreateElement("list");
			XmlNode childnode = doc.CreateElement("n");
			XmlAttribute childnodeType = doc.CreateAttribute("t");
			childnodeType.Value = ((int)this.BacStacType).ToString();
			childnode.Attributes.Append(childnodeType);

			
			childnode.AppendChild(((CObjIdentifierBacVal)this[iObjIdent]).XMLSerialize(doc).Item(0));
			childnode.AppendChild(((CPropIdentifierBacVal)this[iPropertyIdent]).XMLSerialize(doc).Item(0));
			if (((CUnsignedBacVal)this[iPropertyArray]).IsValid == b)
			{
				childnode.AppendChild(((CUnsignedBacVal)this[iPropertyArray]).XMLSerialize(doc).Item(0));
			}
			if (((CObjIdentifierBacVal)this[iDeviceIdent]).IsValid == b)
			{
				childnode.AppendChild(((CObjIdentifierBacVal)this[iDeviceIdent]).XMLSerialize(doc).Item(0));
			}

			node.AppendChild(childnode);
			return node.ChildNodes;
		}
        /// <summary>
        /// Assigns the fixed child positions that Init and every accessor rely on. Static
        /// construction finishes before any instance exists, so Init always sees these values.
        /// </summary>
        static CDevObjPropRefBacVal()
        {
            iDeviceIdent = 3;
            iPropertyArray = 2;
            iPropertyIdent = 1;
            iObjIdent = 0;
        }
	}
}
