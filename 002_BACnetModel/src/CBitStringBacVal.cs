/*
 * Holds a BACnet bit string as a 64-bit mask in enumState, and each bit is named by a member of
 * the enum type in enumClass. Values come in through the Set overloads: a ulong, an enum, a name
 * string, another bit string, or an XML element whose v attribute is a string of '0' and '1'
 * characters. Values go out as XML text, CSV text, a list of enum names or a native buffer.
 * BitCount comes from subclasses; its base value of -1 makes PropContents throw and makes
 * Set(XmlNode) reject every input. Most changes keep the previous mask and fire a VALUE change
 * event when the base class allows it.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Xml;
using log4net;

namespace BACnetModel
{
    [HumanTypeName("Bit String")]
    public class CBitStringBacVal : CBacVal
    {
        /// <summary>
        /// Bit i of the mask is bit i of the BACnet bit string, as XMLValue and WriteToLocation lay
        /// it out; bits at or above BitCount are not written out.
        /// </summary>
        protected ulong enumState;
        /// <summary>
        /// Enum type used to turn names into masks and back; its underlying type decides whether
        /// parse results are unboxed as ulong or int.
        /// </summary>
        protected Type enumClass;

        private static readonly ILog log = LogManager.GetLogger(typeof(CBitStringBacVal));

        /// <summary>
        /// The base is always given the bit string data type and two true flags, whatever bdt
        /// holds.
        /// </summary>
        protected CBitStringBacVal(BACSTAC_DATA_TYPE bdt, Type _enumClass) : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_BIT_STRING, true, true)
        {
            enumClass = _enumClass;
        }

        public override bool IsBitString
        {
            get
            {
                return true;
            }
        }

        public virtual ulong Get()
        {
            return enumState;
        }

        /// <summary>
        /// Turns a ulong, an enum or another integer into a mask. A ulong or a ulong-backed enum is
        /// unboxed directly, so values above long.MaxValue keep their top bit; other types go
        /// through Convert.ToInt64, so an int enum value of 4 becomes 4.
        /// </summary>
        private static ulong ToBits(Object val)
        {
            Type t = val.GetType();
            if (t == typeof(ulong) || (t.IsEnum && Enum.GetUnderlyingType(t) == typeof(ulong)))
                return (ulong)val;
            return (ulong)Convert.ToInt64(val);
        }

        /// <summary>
        /// Sets or clears the bits of one value, given as an enum name or a ulong. Setting adds the
        /// value only when none of its bits are already on, and clearing subtracts it only when at
        /// least one is on, as IsSet judges it. For a single-bit value this acts like OR and
        /// AND-NOT. Example: with state 5 (bits 0 and 2), setting 2 gives 7, and clearing 4 from 7
        /// gives 3.
        /// </summary>
        public void Set(Object val, bool set)
        {
            log.Warn("[CBacVal.cpp] CBitStringBacVal::Set(Object ,bool set");
            ulong setVal;
            ulong oldState = enumState;
            if (val.GetType() == typeof(string))
            {
                // Enum.Parse returns a boxed enum, which must be unboxed to its underlying type
                // before widening, hence the two branches.
                if (Enum.GetUnderlyingType(enumClass) == typeof(ulong))
                {
                    setVal = (ulong)Enum.Parse(enumClass, (string)val);
                }
                else
                {
                    setVal = (ulong)(int)Enum.Parse(enumClass, (string)val);
                }
            }            
            else if (val.GetType() == typeof(ulong))
            {
                setVal = (ulong)val;
            }
            else
            {
                throw new OblerioAppException("Only String or int allowed.");
            }
            if (set)
            {
                if (!IsSet(val))
                {
                    enumState += setVal;
                }
            }
            else
            {
                if (IsSet(val))
                {
                    enumState -= setVal;
                }
            }
            // The event carries the old mask boxed as a ulong and fires even when the mask did not
            // change.
            Object oldVal = oldState;
            if (IsMofdifyEventAllowed())
                FireChangeEvent(new ValueChgEventArgs(ValueChgEventArgs.E_REASON.VALUE, oldVal));
        }

        /// <summary>
        /// Reads the v attribute as a string of characters where character i gives bit i; any
        /// character other than '1' leaves the bit clear. Example: "0110" sets bits 1 and 2, a mask
        /// of 6. The t attribute must equal the bit string type number, and the string may be no
        /// longer than BitCount, so the base BitCount of -1 rejects even an empty string.
        /// </summary>
        public void Set(XmlNode val)
        {
            log.Warn("[CBacVal.cpp] CBitStringBacVal::Set(XmlNode ");
            // isValid stays false if any check below throws, because it is set true only after the
            // mask is rebuilt.
            isValid = false;

            if (Int32.Parse(val.Attributes.GetNamedItem("t").Value) != (int)BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_BIT_STRING)
            {
                throw new SetValueException("Invalid Datatype");
            }

            int i;
            XmlAttribute attr = (XmlAttribute)val.Attributes.GetNamedItem("v");
            if (attr == null)
            {
                throw new OblerioXMLDeserializeException("Missing attribute <v>");
            }

            ulong oldState = enumState;
            int len = attr.Value.Length;
            if (len > this.BitCount)
            {
                throw new OblerioXMLDeserializeException("Bitstring is longer than the allowed BitCount");
            }
            char[] ba = attr.Value.ToCharArray();
            // The mask is rebuilt from scratch, so bits beyond the string's length end up clear.
            enumState = 0;
            i = 0;
            if (0 < len)
            {
                do
                {
                    if (ba[i] == '1')
                    {
                        enumState |= 1ul << i;
                    }
                    i++;
                }
                while (i < len);
            }

            isValid = true;
            Object oldVal = oldState;
            if (IsMofdifyEventAllowed())
                FireChangeEvent(new ValueChgEventArgs(ValueChgEventArgs.E_REASON.VALUE, oldVal));
        }

        /// <summary>
        /// Replaces the whole mask. Ulong and enum values are taken as masks. Another bit string
        /// also hands over its enum type. A string is parsed by enum name with case ignored, and a
        /// comma-separated list of names combines their values. An XmlElement goes to Set(XmlNode).
        /// Null and any other type throw and leave isValid false.
        /// </summary>
        internal override void Set(Object val)
        {
            log.Warn("[CBacVal.cpp] CBitStringBacVal::Set(Object ");
            if (val == null)
                throw new OblerioMissingValueException("val is null");
            isValid = false;

            Type type;
            ulong oldState = enumState;
            type = val.GetType();
            if (type == typeof(ulong) || type.IsEnum)
            {
                // Enum values are converted according to their underlying type.
                ulong intVal = ToBits(val);
                enumState = intVal;
                isValid = true;
                Object oldVal = oldState;
                if (IsMofdifyEventAllowed())
                    FireChangeEvent(new ValueChgEventArgs(ValueChgEventArgs.E_REASON.VALUE, oldVal));
            }
            else if (BMTools.IsType(val, typeof(CBitStringBacVal)))
            {
                CBitStringBacVal bstring = (CBitStringBacVal)val;
                enumState = bstring.enumState;
                enumClass = bstring.enumClass;
                isValid = true;
                // This branch and the string branch report through SetModified with the old mask
                // instead of firing the event directly.
                SetModified(oldState);
            }
            else if (type == typeof(string))
            {
                enumState = ToBits(Enum.Parse(enumClass, val.ToString(), true));
                isValid = true;
                SetModified(oldState);
            }
            else if (type == typeof(System.Xml.XmlElement))
            {
                Set((System.Xml.XmlNode)val);
            }
            else
            {
                throw new SetValueException("Cannot set value of Bitstring with " + type.Name);
            }
        }

        /// <summary>
        /// Returns true when the value shares at least one bit with the mask, not only when all of
        /// its bits are on. Example: mask 4 with value 6 gives true, and mask 4 with value 3 gives
        /// false. Names are parsed only for int- or ulong-backed enums; a value may also be a
        /// ulong, an int or an instance of enumClass.
        /// </summary>
        public bool IsSet(Object val)
        {
            log.Warn("[CBacVal.cpp] CBitStringBacVal::IsSet(Object ");
            ulong intVal;
            Type type = val.GetType();
            if (type == typeof(string))
            {
                Type enumType = Enum.GetUnderlyingType(enumClass);
                if (enumType == typeof(Int32))
                {
                    intVal = (ulong)(int)Enum.Parse(enumClass, (string)val);
                }
                else if (enumType == typeof(ulong))
                {
                    intVal = (ulong)Enum.Parse(enumClass, (string)val);
                }
                else
                {
                    throw new OblerioAppException("unknown enum type!");
                }
            }
            else if (type == typeof(ulong) || type == typeof(int))
            {
                intVal = ToBits(val);
            }
            else if (type == enumClass)
            {
                intVal = ToBits(val);
            }
            else
            {
                throw new OblerioAppException("Only String, int or specified " +
                    "enum is allowed.");
            }

            return ((enumState & intVal) > 0) ? true : false;

        }

        /// <summary>
        /// Clears every bit and fires a VALUE event with the old mask; isValid is left as it was.
        /// </summary>
        public void Clear()
        {
            log.Warn("[CBacVal.cpp] CBitStringBacVal::Clear( ");
            ulong oldState = enumState;
            enumState = 0;

            Object oldVal = oldState;
            if (IsMofdifyEventAllowed())
                FireChangeEvent(new ValueChgEventArgs(ValueChgEventArgs.E_REASON.VALUE, oldVal));
        }

        public Type GetEnumClass
        {
            get
            {
                return enumClass;
            }
        }

        /// <summary>
        /// Length of the bit string in bits; -1 here means not set, and subclasses override it.
        /// </summary>
        public virtual int BitCount
        {
            get
            {
                return -1;
            }
        }

        public override String TypeName
        {
            get
            {
                return "Bit String: "+GetTypeNameStatic(GetType());
            }
        }

        /// <summary>
        /// Builds a native property contents block in memory from Marshal.AllocHGlobal and returns
        /// it as a pointer. WriteToLocation fills the bit string buffer. The type, the buffer's
        /// address and the constants 11 and 1 are written as four consecutive ints at the start of
        /// the block.
        /// </summary>
        public override unsafe tagBACSTAC_PROPERTY_CONTENTS *PropContents
        {
            get {
                log.Warn("[CBacVal.cpp] CBitStringBacVal::PropContents::get(void ");
                if (BitCount == -1)
                    throw new OblerioAppException("BitCount of this type was not set");

                tagBACSTAC_PROPERTY_CONTENTS* propCont;
                tagBACSTAC_BIT_STRING* bitstring;
                propCont = (tagBACSTAC_PROPERTY_CONTENTS*)Marshal.AllocHGlobal(sizeof(tagBACSTAC_PROPERTY_CONTENTS)).ToPointer();
                bitstring = (tagBACSTAC_BIT_STRING*)Marshal.AllocHGlobal(11).ToPointer();
                if (propCont != null && bitstring != null)
                {
                    WriteToLocation(bitstring);
                    ((int*)propCont)[0] = (int)bacType;
                    ((int*)propCont)[1] = (int)bitstring;
                    ((int*)propCont)[2] = 11;
                    ((int*)propCont)[3] = 1;
                    return propCont;
                    }
                else
                {
                    isValid = false;
                    return null;
                }
                    }
        }

        /// <summary>
        /// Writes BitCount as a signed byte, then ceil(BitCount/8) bytes, each filled from its most
        /// significant bit down. Example: BitCount 10 with mask 0x201 writes 10, then 0x80 for bit
        /// 0, then 0x40 because bit 9 is the second bit of the last byte. Returns false only for a
        /// null location.
        /// </summary>
        internal override unsafe bool WriteToLocation(void* location)
        {
            log.Warn("[CBacVal.cpp] CBitStringBacVal::WriteToLocation(void * location");
            byte* ptr;
            uint i, n;
            uint numByte;

            if (location == null)
                return false;

            numByte = (uint)((BitCount + 7) / 8);
            *(sbyte*)location = (sbyte)BitCount;
            if (0 < numByte)
            {
                uint numBit;
                uint lastByte = numByte - 1;
                i = 0;
                ptr = (byte*)location + 1;
                do
                {
                    *ptr = 0;
                    // Every byte but the last takes eight bits; the last takes only what remains
                    // of BitCount.
                    if ((uint)(ptr - (byte*)location - 1) != lastByte)
                    {
                        numBit = 8u;
                    }
                    else
                    {
                        numBit = (uint)BitCount - i;
                    }
                    n = 0u;
                    if (0 < numBit)
                    {
                        uint j = i;
                        do
                        {
                            if ((enumState & (1ul << (int)j)) != 0)
                            {
                                *ptr |= (byte)(128 >> (int)n);
                            }
                            n++;
                            j++;
                        }
                        while (n < numBit);
                    }
                    i += 8;
                    ptr = ptr + 1;
                }
                while ((uint)(ptr - (byte*)location - 1) < numByte);
            }
            return true;
        }

        /// <summary>
        /// Compares the mask with obj through ulong.CompareTo; if that throws, as for a non-ulong
        /// argument, the two are reported as equal.
        /// </summary>
        public override int CompareTo(Object obj)
        {
            try
            {
                return this.enumState.CompareTo(obj);
            }
            catch (Exception)
            {
                return 0;
            }
        }
        
        /// <summary>
        /// Lists, in Enum.GetNames order, every name whose value shares a bit with the mask,
        /// separated by ", ". Example: with A = 1, B = 2, C = 4 and mask 5 the result is "A, C". A
        /// name with value 0 never appears, and an empty mask gives an empty string.
        /// </summary>
        public override String ToString()
        {
            String s = "";

            String[] enumValues = Enum.GetNames(enumClass);
            bool first = true;
            if (0 < enumValues.Length)
                {
                int i = 0;
                do
                {
                    String enumName = enumValues[i];
                    if (Enum.GetUnderlyingType(enumClass) == typeof(ulong))
                    {
                        if ((enumState & (ulong)Enum.Parse(enumClass, enumName)) > 0)
                        {
                            if (first)
                            {
                                first = false;
                            }
                            else
                            {
                                s += ", ";
                            }
                            s += enumName;
                        }
                    }
                    else
                    {
                        // For non-ulong enums the parsed value is unboxed as an int, so only
                        // int-backed enums fit this branch.
                        if ((ulong)((long)enumState & (Int32)Enum.Parse(enumClass, enumName)) > 0)
                        {
                            if (first)
                            {
                                first = false;
                            }
                            else
                            {
                                s += ", ";
                            }
                            s += enumName;
                        }
                    }
                    i++;
                }
                while (i < enumValues.Length);
                }
            return s;
            }

        /// <summary>
        /// Wraps the name list in braces, for example "{A, C}", which is the form ImportFromCSV
        /// reads back.
        /// </summary>
        public override String ExportToCSV()
        {
            String str = "{";
            str += ToString();
            return str + "}";
        }

        /// <summary>
        /// Drops every closing brace and splits at the opening brace. Only text shaped like
        /// "{names}" gives exactly two parts with a non-empty second part, and those names are
        /// passed to Set(names, true) without first clearing bits already set. Other text is
        /// ignored.
        /// </summary>
        public override void ImportFromCSV(String str)
        {
            log.Warn("[CBacVal.cpp] CBitStringBacVal::ImportFromCSV(String ");
            String cleanStr = str.Replace("}", "");
            String[] split = cleanStr.Split('{');
            if (split.Length == 2 && split[1].Length > 0)
            {
                Set(split[1], true);
            }
            return;
        }

        /// <summary>
        /// Writes bit i as character i, '1' or '0', over BitCount characters; a BitCount below 1
        /// gives an empty string. Example: BitCount 4 with mask 6 gives "0110", the same form
        /// Set(XmlNode) reads.
        /// </summary>
        public override String XMLValue
        {
            get
            {
                int i;
                int cnt = BitCount;
                if (cnt < 1)
                {
                    return "";
                }
                char[] chr = new char[cnt];
                i = 0;
                if (0 < cnt)
                {
                    do
                    {
                        if ((enumState & (1ul << i)) != 0)
                        {
                            chr[i] = '1';
                        }
                        else
                        {
                            chr[i] = '0';
                        }
                        i++;
                    }
                    while (i < cnt);
                }
                return new String(chr);
            }
        }
    }
}
