/*
 * Wraps a 32-bit signed integer for the BACnet model. Strings, XML elements, boxed Int32 or UInt16
 * and other CSignedBacVal objects all funnel into Set(Int32), which stores the number, marks it
 * valid and may fire a change event. PropContents copies the value into a newly allocated native
 * block with a 4-byte payload for native code, and CSV text holds the value in one pair of braces.
 */
using System;
using System.Runtime.InteropServices;
using log4net;
using System.Xml;

namespace BACnetModel
{
    [HumanTypeName("Signed")]
    [Editable(true)]
    public unsafe class CSignedBacVal : CBacVal
    {
        public unsafe CSignedBacVal(tagBACSTAC_PROPERTY_CONTENTS* contents)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_SIGNED, false, true)
        {
            this.PropContents = contents;
        }

        public CSignedBacVal(Int32 val)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_SIGNED, true, true)
        {
            value = val;
        }

        /// <summary>
        /// The copy takes the source's validity through the base constructor, whereas
        /// Set(CSignedBacVal) makes the value valid regardless.
        /// </summary>
        public CSignedBacVal(CSignedBacVal val)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_SIGNED, val.isValid, true)
        {
            value = val.value;
        }

        public CSignedBacVal()
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_SIGNED, true, true)
        {
            value = 0;
        }


        public override tagBACSTAC_PROPERTY_CONTENTS* PropContents
        {
            get
            {
                log.Warn("[CBacVal1.cpp] CSignedBacVal::PropContents::get(void ");
                tagBACSTAC_PROPERTY_CONTENTS* pRetVal, pBacVal;
                Int32* pVal;
                pBacVal = (tagBACSTAC_PROPERTY_CONTENTS*)Marshal.AllocHGlobal(sizeof(tagBACSTAC_PROPERTY_CONTENTS)).ToPointer();
                // Both blocks are allocated before the single null test, and on success both
                // belong to the caller of the getter.
                pVal = (Int32*)Marshal.AllocHGlobal(4).ToPointer();
                if ((pBacVal != null) && (pVal != null))
                {
                    WriteToLocation(pVal);
                    (*pBacVal).datatype = this.bacType;
                    (*pBacVal).content = pVal;
                    (*pBacVal).length = 4;
                    (*pBacVal).elements = 1;
                    pRetVal = pBacVal;
                }
                else
                {
                    return null;
                }
                return pRetVal;
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal override bool WriteToLocation(void* location)
        {
            log.Warn("[CBacVal1.cpp] CSignedBacVal::WriteToLocation(void * location");
            Int32* tmp = (Int32*)location;
            // A null location returns false; validity is not consulted, so an invalid value is
            // written as it stands.
            if (tmp == null)
            {
                return false;
            }
            *tmp = value;
            return true;
        }

        public override Int32 CompareTo(Object obj)
        {
            log.Warn("[CBacVal1.cpp] CSignedBacVal::CompareTo(Object ");
            // Exact type test: a null argument throws NullReferenceException from GetType and any
            // other type throws ArgumentException.
            if (obj.GetType() == typeof(CSignedBacVal))
            {
                CSignedBacVal val = obj as CSignedBacVal;
                return value.CompareTo(val.value);
            }
            else
            {
                throw new System.ArgumentException("object is not a CSignedBacVal");
            }
        }

        public void Set(CSignedBacVal val)
        {
            // Only the number is copied; the source's validity is not.
            Set(val.value);
        }

        public void Set(Int32 val)
        {
            IsValid = false;
            this.value = val;
            this.IsValid = true;

            if (IsMofdifyEventAllowed())
            {
                // The event carries the new value, while the unsigned and double Set overloads
                // pass the previous one.
                FireChangeEvent(new ValueChgEventArgs(ValueChgEventArgs.E_REASON.VALUE, val));
            }
        }

        public void Set(String str)
        {
            log.Warn("[CBacVal1.cpp] CSignedBacVal::Set(String ");
            // Int32.Parse throws on text that is not a whole number or lies outside
            // -2147483648..2147483647.
            Int32 val = Int32.Parse(str);
            Set(val);
        }

        public void Set(XmlNode node)
        {
            log.Warn("[CBacVal1.cpp] CSignedBacVal::Set(XmlNode ");
            // The value must be in attribute "v"; a missing attribute throws SetValueException.
            XmlAttribute val_att = node.Attributes.GetNamedItem("v") as XmlAttribute;

            if (val_att == null)
            {
                throw new SetValueException("value attribute missing for <Real> node");
            }

            Set(Int32.Parse(val_att.Value));
        }

        internal override void Set(Object val)
        {
            log.Warn("[CBacVal1.cpp] CSignedBacVal::Set(Object ");
            if (val == null)
            {
                throw new NullReferenceException();
            }
            Type type = val.GetType();

            if (type == typeof(CSignedBacVal))
            {
                CSignedBacVal val1 = (CSignedBacVal)val;
                Set(val1.value);
            }
            else if (type == typeof(String))
            {
                log.Warn("[CBacVal1.cpp] CSignedBacVal::Set(String ");
                String str = (String)val;
                Int32 val1 = Int32.Parse(str);
                Set(val1);
            }
            else if ((type == typeof(Int32)) || (type == typeof(UInt16)))
            {
                // UInt16 widens to Int32 without loss; other integer types such as Int64 or Byte
                // fail the exact type tests and throw.
                Set(Convert.ToInt32(val));
            }
            else if (type == typeof(XmlElement))
            {
                Set((XmlNode)val);
            }
            else
            {
                throw new SetValueException("cannot set value other than int");
            }
        }

        public Int32 Get()
        {
            return value;
        }

        public CSignedBacVal op_Assign(Int32 val)
        {
            Set(val);
            return this;
        }

        public override String ToString()
        {
            return value.ToString();
        }

        public override String ExportToCSV()
        {
            String res = "{";
            res += value.ToString();

            return res + "}";
        }

        public override void ImportFromCSV(String str)
        {
            log.Warn("[CBacVal1.cpp] CSignedBacVal::ImportFromCSV(String ");
            String[] strs = (str.Replace("}", "")).Split('{');

            // "{-7}" splits into ["", "-7"] and sets -7; text of any other shape is ignored.
            if (strs.Length == 2)
            {
                Set(Int32.Parse(strs[1]));
            }
        }

        /// <summary>
        /// Private, so derived code reaches the value only through Get and the Set overloads.
        /// </summary>
        private int value;
        private static ILog log = LogManager.GetLogger(typeof(CSignedBacVal));
    }
}
