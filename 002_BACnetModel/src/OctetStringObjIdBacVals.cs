/*
 * Wraps two BACnet property values, an octet string and an object identifier, for moving between
 * managed code, unmanaged BACSTAC property-contents blocks, XML attributes and brace-wrapped CSV
 * text. The octet string keeps one byte array, shown as uppercase hex, and raises a change event
 * whenever it is replaced. The object identifier keeps two child values, an object type and an
 * instance number, and packs them into one 32-bit word with the type in the top 10 bits and the
 * instance in the low 22. Contents blocks built by the getters are allocated with
 * Marshal.AllocHGlobal and must be released by the caller; the setters copy the data out, so the
 * caller keeps ownership of blocks passed in.
 */
using System;
using System.Xml;
using System.Xml.XPath;
using System.Globalization;
using System.Runtime.InteropServices;
using log4net;

namespace BACnetModel
{
    #region CustomTypes
    #region Octet
    [Editable(true)]
    [HumanTypeName("Octet String")]
    public class COctetStringBacVal : CBacVal
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(COctetStringBacVal));
        /// <summary>
        /// Holds the octets by reference. Set(byte[]), the byte[] constructor and Get share the
        /// caller's array, so changes to that array show up here without any change event.
        /// </summary>
        private byte[] value;
        public System.UInt32 Length
        {
            get { return (null != value) ? (uint)value.Length : 0; }
        }

        public override unsafe tagBACSTAC_PROPERTY_CONTENTS* PropContents
        {
            get
            {
                log.Warn("[CBacVal1.cpp] COctetStringBacVal::PropContents::get(void ");
                // The contents block and an 8-byte octet-string struct are allocated separately.
                // The struct is filled by WriteToLocation before the block is written. If either
                // allocation or the write fails, nothing leaks and null is returned.
                tagBACSTAC_PROPERTY_CONTENTS* contents = (tagBACSTAC_PROPERTY_CONTENTS*)Marshal.AllocHGlobal(sizeof(tagBACSTAC_PROPERTY_CONTENTS)).ToPointer();
                tagBACSTAC_OCTET_STRING* octetString = (tagBACSTAC_OCTET_STRING*)Marshal.AllocHGlobal(8).ToPointer();
                if (contents != null && octetString != null)
                {
                    if (!WriteToLocation(octetString))
                    {
                        Marshal.FreeHGlobal(new IntPtr(contents));
                        Marshal.FreeHGlobal(new IntPtr(octetString));
                        return null;
                    }
                    *(int*)contents = (int)bacType;
                    *(int*)((byte*)contents + 4) = (int)octetString;
                    *(int*)((byte*)contents + 8) = 8;
                    *(int*)((byte*)contents + 12) = 1;
                    return contents;
                }
                return null;
            }
            internal set
            {
                log.Warn("[CBacVal1.cpp] COctetStringBacVal::PropContents::set(BACSTAC_PROPERTY_CONTENTS * cont");
                // The first int of the block is its data type. A block of another type only marks
                // this value invalid and leaves the stored bytes as they are.
                if (*(int*)value != (int)bacType)
                {
                    isValid = false;
                }
                else
                {
                    tagBACSTAC_OCTET_STRING* octetString = (tagBACSTAC_OCTET_STRING*)*(int*)((byte*)value + 4);
                    // The data pointer and the byte count are read from the octet-string struct,
                    // at offsets 0 and 4; offset 8 of the contents block holds only the struct's
                    // size. The bytes are copied into a managed array, so the unmanaged buffer
                    // can be freed afterwards.
                    byte[] octets = new byte[*(int*)((byte*)octetString + 4)];
                    byte* data = (byte*)*(int*)octetString;
                    for (int i = 0; i < octets.Length; i++)
                    {
                        octets[i] = data[i];
                    }
                    Set(octets);
                }
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static unsafe bool FreePropContents(tagBACSTAC_PROPERTY_CONTENTS* cont)
        {
            log.Warn("[CBacVal1.cpp] COctetStringBacVal::FreePropContents(BACSTAC_PROPERTY_CONTENTS * cont");
            // Frees in reverse of allocation: the data buffer at offset 0 of the octet-string
            // struct, then the struct, then the block. A null block or a non-octet-string block is
            // left alone and reported with false.
            if (cont != null && *(int*)cont == (int)BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_OCTET_STRING)
            {
                tagBACSTAC_OCTET_STRING* octetString = (tagBACSTAC_OCTET_STRING*)*(int*)((byte*)cont + 4);
                if (octetString != null)
                {
                    Marshal.FreeHGlobal(new IntPtr(*(int*)octetString));
                    Marshal.FreeHGlobal(new IntPtr(octetString));
                }
                Marshal.FreeHGlobal(new IntPtr(cont));
                return true;
            }
            return false;
        }

        public override int CompareTo(object obj)
        {
            log.Warn("[CBacVal1.cpp] COctetStringBacVal::CompareTo(Object ");
            // Only the exact type matches, so a subclass instance is rejected with
            // ArgumentException, like any other type.
            if ((object)obj.GetType() == typeof(COctetStringBacVal))
            {
                COctetStringBacVal obj2 = obj as COctetStringBacVal;
                byte[] array = value;
                int length = (array != null) ? array.Length : -1;
                byte[] array2 = obj2.value;
                int length2 = (array2 != null) ? array2.Length : -1;
                // Equal non-empty lengths are compared byte by byte, so {01,05} against {01,03}
                // returns 2. Otherwise the result is the length difference, with a null array
                // counted as -1. Two empty arrays give 0.
                if (length == length2 && length > 0)
                {
                    for (int num = 0; num < array.Length; num++)
                    {
                        if (array[num] != array2[num])
                        {
                            return array[num] - array2[num];
                        }
                    }
                    return 0;
                }
                return length - length2;
            }
            throw new ArgumentException("object is not a COctetStringBacVal");
        }

        public void Set(char[] octet)
        {
            log.Warn("[CBacVal1.cpp] COctetStringBacVal::Set(array<Char> ");
            // IsValid stays false while the array is swapped. The old bytes are cloned first so
            // the change event carries the previous value even though the field is replaced.
            IsValid = false;
            byte[] result = (value != null) ? (byte[])value.Clone() : null;
            value = new byte[octet.Length];
            for (int num = 0; num < octet.Length; num++)
            {
                // Each char is cut to its low byte: 'A' (0x41) becomes 0x41, and a char above 0xFF
                // loses its high byte.
                value[num] = (byte)octet[num];
            }
            IsValid = true;
            if (IsMofdifyEventAllowed())
            {
                FireChangeEvent(new ValueChgEventArgs(ValueChgEventArgs.E_REASON.VALUE, result));
            }
        }

        public void Set(byte[] octet)
        {
            log.Warn("[CBacVal1.cpp] COctetStringBacVal::Set(array<Byte> ");
            IsValid = false;
            byte[] result = (value != null) ? (byte[])value.Clone() : null;
            // The array is stored, not copied, unlike the char[] overload, which builds a new
            // array.
            value = octet;
            IsValid = true;
            if (IsMofdifyEventAllowed())
            {
                FireChangeEvent(new ValueChgEventArgs(ValueChgEventArgs.E_REASON.VALUE, result));
            }
        }

        public void Set(COctetStringBacVal oct)
        {
            log.Warn("[CBacVal1.cpp] COctetStringBacVal::Set(BACnetModel::COctetStringBacVal ");
            Set(oct.value);
        }

        public void Set(XmlNode node)
        {
            log.Warn("[CBacVal1.cpp] COctetStringBacVal::Set(XmlNode ");
            XmlAttribute xmlAttribute = (XmlAttribute)node.Attributes.GetNamedItem("v");
            if (xmlAttribute == null)
            {
                throw new SetValueException("value attribute missing for <Real> node");
            }
            // The v attribute holds the octets as hex digit pairs, the same text that XMLValue
            // produces.
            Set(ConvertStrToHexChar(xmlAttribute.Value));
        }

        internal override void Set(object val)
        {
            log.Warn("[CBacVal1.cpp] COctetStringBacVal::Set(Object ");
            if (val == null)
            {
                throw new NullReferenceException();
            }
            // Dispatch is on the exact runtime type. A string is read as hex digit pairs and an
            // XmlElement goes through the XmlNode overload. Any other type throws.
            Type type = val.GetType();
            if ((object)type == typeof(COctetStringBacVal))
            {
                COctetStringBacVal oct = (COctetStringBacVal)val;
                log.Warn("[CBacVal1.cpp] COctetStringBacVal::Set(BACnetModel::COctetStringBacVal ");
                Set(oct.value);
                return;
            }
            if ((object)type == typeof(char[]))
            {
                Set((char[])val);
                return;
            }
            if ((object)type == typeof(byte[]))
            {
                Set((byte[])val);
                return;
            }

            if ((object)type == typeof(string))
            {
                Set(ConvertStrToHexChar((string)val));
                return;
            }
            if ((object)type == typeof(XmlElement))
            {
                Set((XmlNode)val);
                return;
            }
            throw new OblerioInvalidValueException("Cannot set with this type");
        }

        public override string XMLValue
        {
            get
            {
                return ToString();
            }
        }

        public byte[] Get()
        {
            return value;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public COctetStringBacVal op_Assign(byte[] val)
        {
            Set(val);
            return this;
        }

        public override string ToString()
        {
            return ConvertHexArrayToStr(value);
        }

        public override string ExportToCSV()
        {
            // Wraps the hex text in braces, so bytes {0x0A,0xFF} export as "{0AFF}", which
            // ImportFromCSV reads back.
            string text = "{";
            text += ToString();
            return text + "}";
        }

        public override void ImportFromCSV(string str)
        {
            log.Warn("[CBacVal1.cpp] COctetStringBacVal::ImportFromCSV(String ");
            // After the closing brace is removed, "{0AFF}" splits on '{' into "" and "0AFF". Text
            // without exactly one opening brace gives a different count and is ignored without
            // error.
            string text = str.Replace("}", "");
            string[] array = text.Split(new char[]
            {
                '{'
            });
            if (array.Length == 2)
            {
                Set(ConvertStrToHexChar(array[1]));
            }
        }

        public unsafe COctetStringBacVal(tagBACSTAC_PROPERTY_CONTENTS* contents) : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_OCTET_STRING, false, true)
        {
            // Reads the octets from the unmanaged block through the PropContents setter, which
            // copies them into a new managed array.
            PropContents = contents;
        }

        public COctetStringBacVal(byte[] val) : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_OCTET_STRING, true, true)
        {
            value = val;
        }

        public COctetStringBacVal() : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_OCTET_STRING, true, true)
        {
            // Starts with an empty array, so Length is 0 and ToString gives "" instead of failing
            // on null.
            value = new byte[0];
        }

        public static byte[] ConvertStrToHexChar(string str)
        {
            // Each pair of characters becomes one byte, so "0aFF" gives {0x0A,0xFF}; HexNumber
            // accepts either case. With an odd number of characters, the last Substring call
            // throws ArgumentOutOfRangeException.
            byte[] array = new byte[str.Length / 2];
            Array.Clear(array, 0, array.Length);
            for (int i = 0; i < str.Length; i += 2)
            {
                string s = str.Substring(i, 2);
                array[i / 2] = (byte)ushort.Parse(s, NumberStyles.HexNumber);
            }
            return array;
        }

        public static string ConvertHexArrayToStr(byte[] value)
        {
            int num = value.Length;
            if (num == 0)
            {
                return "";
            }
            // Each byte gives two characters, high nibble first. A nibble below 10 adds 48 to get
            // '0' to '9'; a larger one adds 55 to get 'A' to 'F'. For example, 0x3C gives '3' and
            // then 'C'.
            char[] array = new char[num << 1];
            int num2 = 0;
            if (num2 < num)
            {
                int num3 = 0;
                do
                {
                    byte b = (byte)(value[num2] >> 4);
                    if (b < 10)
                    {
                        array[num3] = (char)((byte)(b + 48));
                    }
                    else
                    {
                        array[num3] = (char)((byte)(b + 55));
                    }
                    b = (byte)(value[num2] & 15);
                    if (b < 10)
                    {
                        array[num3 + 1] = (char)((byte)(b + 48));
                    }
                    else
                    {
                        array[num3 + 1] = (char)((byte)(b + 55));
                    }
                    num2++;
                    num3 += 2;
                }
                while (num2 < num);
            }
            return new string(array);
        }
    }
    #endregion

    #region CustomTypes ObjectType
    [HumanTypeName("Object Type")]
    [Editable(true)]
    public class CObjTypeBacVal : CEnumeratedBacVal
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(CObjTypeBacVal));
        /// <summary>
        /// Each constructor fixes the enumeration to E_OBJS in the base, then fills the value
        /// through the base PropContents or Set overloads.
        /// </summary>
        public unsafe CObjTypeBacVal(tagBACSTAC_PROPERTY_CONTENTS* contents) : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED, typeof(E_OBJS))
        {
            PropContents = contents;
        }

        public CObjTypeBacVal(CObjTypeBacVal prbval) : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED, typeof(E_OBJS))
        {
            Set(prbval);
        }

        public CObjTypeBacVal(string enumState) : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED, typeof(E_OBJS))
        {
            Set(enumState);
        }

        public CObjTypeBacVal(int enumState) : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED, typeof(E_OBJS))
        {
            Set(enumState);
        }

        public CObjTypeBacVal() : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED, typeof(E_OBJS))
        {
        }
    }
    #endregion

    #region CustomTypes IdentifierType
    [HumanTypeName("Object Identifier")]
    public class CObjIdentifierBacVal : CBacVal
    {
        private static int iObType = 0;
        private static int iInstNr = 1;
        private static readonly ILog log = LogManager.GetLogger(typeof(CObjIdentifierBacVal));
        public CObjTypeBacVal Type
        {
            // Index 0 holds the object type child and index 1 holds the instance number. The
            // setters copy into the existing children rather than replacing them.
            [ShowValue("Type")]
            get { return ((CObjTypeBacVal)this[0]); }
            set { this[0].Set(value); }
        }

        public CUnsignedBacVal InstanceNr
        {
            [ShowValue("InstanceNumber")]
            get { return ((CUnsignedBacVal)this[1]); }
            set { this[1].Set(value); }
        }

        public override unsafe tagBACSTAC_PROPERTY_CONTENTS* PropContents
        {
            get
            {
                log.Warn("[CBacVal1.cpp] CObjIdentifierBacVal::PropContents::get(void ");
                // Builds an 8-byte object-id struct, with the type at offset 0 and the instance at
                // offset 4, and points the block's content at it. The block reports a length of 8
                // and one element, and the caller owns both allocations.
                tagBACSTAC_PROPERTY_CONTENTS* contents = (tagBACSTAC_PROPERTY_CONTENTS*)Marshal.AllocHGlobal(sizeof(tagBACSTAC_PROPERTY_CONTENTS)).ToPointer();
                tagBACSTAC_OBJECT_ID* ptr = (tagBACSTAC_OBJECT_ID*)Marshal.AllocHGlobal(8).ToPointer();
                if (contents != null && ptr != null)
                {
                    WriteToLocation(ptr);
                    contents->datatype = bacType;
                    contents->content = ptr;
                    contents->length = 8;
                    contents->elements = 1;
                    return contents;
                }
                return null;
            }
            internal set
            {
                log.Warn("[CBacVal1.cpp] CObjIdentifierBacVal::PropContents::set(BACSTAC_PROPERTY_CONTENTS * cont");
                if (value != null)
                {
                    // The content pointer is read from offset 4 of the block. A null block, a null
                    // content pointer or a different data type leaves the children and isValid
                    // unchanged.
                    tagBACSTAC_OBJECT_ID* ptr = (tagBACSTAC_OBJECT_ID*)*(int*)((byte*)value + 4);
                    if (ptr != null && *(int*)value == (int)bacType)
                    {
                        isValid = false;
                        ((CObjTypeBacVal)this[0]).Set(*(int*)ptr);
                        ((CUnsignedBacVal)this[1]).Set((uint)(*(int*)((byte*)ptr + 4)));
                        isValid = true;
                    }
                }
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal override unsafe bool WriteToLocation(void* location)
        {
            log.Warn("[CBacVal1.cpp] CObjIdentifierBacVal::WriteToLocation(void * location");
            if (location == null)
            {
                return false;
            }
            *(int*)((byte*)location + 4) = (int)((CUnsignedBacVal)this[1]).Get();
            *(int*)location = ((CObjTypeBacVal)this[0]).Get();
            return true;
        }

        public override string XMLValue
        {
            get
            {
                // Shows the packed word as 8 uppercase hex digits, for example type 8 with
                // instance 1234 gives "020004D2". Set(XmlNode) parses that text back.
                return string.Format("{0:X8}", Get());
            }
        }

        public override int CompareTo(object obj)
        {
            log.Warn("[CBacVal1.cpp] CObjIdentifierBacVal::CompareTo(Object ");
            if ((object)obj.GetType() == typeof(CObjIdentifierBacVal))
            {
                CObjIdentifierBacVal obj2 = obj as CObjIdentifierBacVal;
                uint num2 = default(int);
                // Comparing the packed words orders first by type and then by instance, because
                // the type sits in the higher bits. The result is always -1, 0 or 1.
                uint num = Get();
                num2 = obj2.Get();
                if(num < num2)
                {
                    return -1;
                }
                return (num > num2) ? 1 : 0;
            }
            throw new ArgumentException("object is not a CObjIdentifierBacVal");
        }

        public void Set(uint val)
        {
            log.Warn("[CBacVal1.cpp] CObjIdentifierBacVal::Set(UInt32 val");
            // The top 10 bits become the type and the low 22 bits, masked with 4194303 (0x3FFFFF),
            // become the instance. For example, 0x020004D2 gives type 8 and instance 1234.
            isValid = false;
            ((CObjTypeBacVal)this[0]).Set((int)(val >> 22));
            ((CUnsignedBacVal)this[1]).Set(val & 4194303u);
            isValid = true;
        }

        public void Set(XmlNode node)
        {
            log.Warn("[CBacVal1.cpp] CObjIdentifierBacVal::Set(XmlNode ");
            XmlAttribute xmlAttribute = (XmlAttribute)node.Attributes.GetNamedItem("v");
            if (xmlAttribute == null)
            {
                throw new SetValueException("value attribute missing for <Real> node");
            }
            // AllowHexSpecifier takes bare hex digits such as "020004D2"; a "0x" prefix is not
            // accepted.
            Set(uint.Parse(xmlAttribute.Value, NumberStyles.AllowHexSpecifier));
        }

        internal override void Set(object val)
        {
            log.Warn("[CBacVal1.cpp] CObjIdentifierBacVal::Set(Object ");
            if (val == null)
            {
                throw new NullReferenceException();
            }
            Type type = val.GetType();
            // The check is on the exact type, so a boxed int or long is not treated as a uint and
            // ends in SetValueException. Another identifier is copied field by field into this
            // value's existing children.
            if ((object)type == typeof(uint))
            {
                Set((uint)val);
                return;
            }
            if ((object)type == typeof(XmlElement))
            {
                Set((XmlNode)val);
                return;
            }
            if ((object)type == typeof(CObjIdentifierBacVal))
            {
                CObjIdentifierBacVal bacVal = (CObjIdentifierBacVal)val;
                Type.Set(bacVal.Type);
                InstanceNr.Set(bacVal.InstanceNr);
                return;
            }
            throw new SetValueException("cannot set value other than UInt32");
        }

        public uint Get()
        {
            uint num;
            uint num2 = ((CUnsignedBacVal)this[1]).Get();
            num = (uint)((CObjTypeBacVal)this[0]).Get();
            // Rebuilds the word that Set(uint) splits: type 8 and instance 1234 give (8 << 22) |
            // 1234 = 33555666.
            return num << 22 | num2;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public CObjIdentifierBacVal op_Assign(E_OBJS val)
        {
            Set(val);
            return this;
        }

        public override string ToString()
        {
            CObjTypeBacVal cobjTypeBacVal = (CObjTypeBacVal)this[0];
            CUnsignedBacVal cunsignedBacVal = (CUnsignedBacVal)this[1];
            // Gives the readable form built from the children's own text, unlike ExportToCSV and
            // XMLValue, which use the packed number.
            return "{" + cobjTypeBacVal + "," + cunsignedBacVal + "}";
        }

        public override string ExportToCSV()
        {
            string text = "{";
            // Exports the packed word in decimal, so type 8 with instance 1234 becomes
            // "{33555666}".
            text = text + Get().ToString();
            return text + "}";
        }

        public override void ImportFromCSV(string str)
        {
            log.Warn("[CBacVal1.cpp] CObjIdentifierBacVal::ImportFromCSV(String ");
            string text = str.Replace("}", "");
            string[] array = text.Split(new char[]
            {
                '{'
            });
            uint num;
            // Only a single braced decimal number is applied. Hex, negative or non-numeric text is
            // ignored without error.
            if (array.Length == 2 && uint.TryParse(array[1], out num))
            {
                Set(uint.Parse(array[1]));
            }
        }

        public unsafe CObjIdentifierBacVal(tagBACSTAC_PROPERTY_CONTENTS* contents) : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_OBJECT_ID, false, false)
        {
            // The children must exist before PropContents is assigned, because the setter writes
            // through this[0] and this[1].
            AddChildVal(new CObjTypeBacVal(), 0u);
            AddChildVal(new CUnsignedBacVal(), 1u);
            PropContents = contents;
        }

        public CObjIdentifierBacVal(CObjIdentifierBacVal bacVal) : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_OBJECT_ID, bacVal.isValid, false)
        {
            CObjTypeBacVal prbval = (CObjTypeBacVal)bacVal[0];
            // New children are built from the source's children, so the two identifiers never
            // share child objects.
            AddChildVal(new CObjTypeBacVal(prbval), 0u);
            CUnsignedBacVal unsignedVal = (CUnsignedBacVal)bacVal[1];
            AddChildVal(new CUnsignedBacVal(unsignedVal), 1u);
        }

        public CObjIdentifierBacVal(E_OBJS _type, uint _instNr) : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_OBJECT_ID, true, false)
        {
            AddChildVal(new CObjTypeBacVal((int)_type), 0u);
            AddChildVal(new CUnsignedBacVal(_instNr), 1u);
        }

        public CObjIdentifierBacVal(uint ObjInstNr) : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_OBJECT_ID, true, false)
        {
            log.Warn("[CBacVal1.cpp] CObjIdentifierBacVal::CObjIdentifierBacVal(unsigned int ObjInstNr");
            // Splits the packed word the same way as Set(uint).
            AddChildVal(new CObjTypeBacVal((int)(ObjInstNr >> 22)), 0u);
            AddChildVal(new CUnsignedBacVal(ObjInstNr & 4194303u), 1u);
        }

        public CObjIdentifierBacVal() : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_OBJECT_ID, true, false)
        {
            log.Warn("[CBacVal1.cpp] CObjIdentifierBacVal::CObjIdentifierBacVal( ");
            AddChildVal(new CObjTypeBacVal(), 0u);
            AddChildVal(new CUnsignedBacVal(), 1u);
        }

        public static uint CreateIdentifier(E_OBJS type, uint instNr)
        {
            // Packs in the same way as Get: the type is shifted into the top 10 bits and ORed with
            // the instance. UintToType and UintToInst reverse this.
            return (uint)((int)type << 22 | (int)instNr);
        }

        public static E_OBJS UintToType(uint objInstNr)
        {
            return (E_OBJS)(objInstNr >> 22);
        }

        public static uint UintToInst(uint objInstNr)
        {
            return objInstNr & 4194303u;
        }
    }
    #endregion
    #endregion // CustomTypes
}
