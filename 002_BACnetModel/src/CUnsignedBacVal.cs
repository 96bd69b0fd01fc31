/*
 * Wraps a 32-bit unsigned integer for the BACnet model and is the base that
 * CConstraintUnsignedBacVal extends with bounds. The string, XML and UInt32 setters are virtual,
 * and the string and XML paths end in Set(UInt32), so a subclass override of Set(UInt32) governs
 * every parsed value. Validity gates output: WriteToLocation writes nothing for an invalid value,
 * PropContents then hands out a zero payload, and XMLValue reports "-1". The value field is
 * protected so the subclass can read and write it directly.
 */
using System;
using System.Runtime.InteropServices;
using log4net;
using System.Xml;

namespace BACnetModel
{
    [HumanTypeName("Unsigned")]
    [Editable(true)]
    public unsafe class CUnsignedBacVal : CBacVal
    {
        protected UInt32 value;

        public unsafe CUnsignedBacVal(tagBACSTAC_PROPERTY_CONTENTS* contents)
            : base(BacStacType, false, true)
        {
            PropContents = contents;
        }

        public CUnsignedBacVal(CUnsignedBacVal bacVal)
            : base(bacVal)
        {
            this.value = bacVal.value;
        }

        public CUnsignedBacVal(String str)
            : base(BacStacType, true, true)
        {
            value = 0;
            // Set(String) is virtual, so a subclass override would run here before the subclass
            // constructor body.
            Set(str);
        }

        public CUnsignedBacVal(UInt32 val)
            : base(BacStacType, true, true)
        {
            value = val;
        }

        public CUnsignedBacVal()
            : base(BacStacType, true, true)
        {
            value = 0;
        }

        public static BACSTAC_DATA_TYPE BacStacType { get { return BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_UNSIGNED; } }

        public override tagBACSTAC_PROPERTY_CONTENTS* PropContents
        {
            get
            {
                log.Warn("[CBacVal1.cpp] CUnsignedBacVal::PropContents::get(void ");
                tagBACSTAC_PROPERTY_CONTENTS* pRetVal, pBacVal;
                UInt32* pVal;
                pBacVal = (tagBACSTAC_PROPERTY_CONTENTS*)Marshal.AllocHGlobal(sizeof(tagBACSTAC_PROPERTY_CONTENTS)).ToPointer();
                // The block and the 4-byte payload are separate unmanaged allocations, both owned
                // by the caller once returned.
                pVal = (UInt32*)Marshal.AllocHGlobal(4).ToPointer();

                if ((pBacVal != null) && (pVal != null))
                {
                    // The return value is ignored. When the value is invalid, the payload is left
                    // at zero but still handed out.
                    *pVal = 0;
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
            log.Warn("[CBacVal1.cpp] CUnsignedBacVal::WriteToLocation(void * location");
            UInt32* tmp = (UInt32*)location;
            if (tmp == null)
            {
                return false;
            }
            // An invalid value leaves the target untouched and returns false.
            if (this.IsValid)
            {
                *tmp = this.value;

                return true;
            }

            return false;
        }

        public override Int32 CompareTo(Object obj)
        {
            log.Warn("[CBacVal1.cpp] CUnsignedBacVal::CompareTo(Object ");
            // The test is on exact type, so passing a CConstraintUnsignedBacVal throws
            // ArgumentException, and a null argument throws NullReferenceException.
            if (obj.GetType() == typeof(CUnsignedBacVal))
            {
                var v = obj as CUnsignedBacVal;
                return value.CompareTo(v.value);
            }
            else
            {
                throw new System.ArgumentException("object is not a CUnsignedBacVal");
            }
        }

        public UInt32 Get()
        {
            return value;
        }

        public CUnsignedBacVal op_Assign(UInt32 val)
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
            log.Warn("[CBacVal1.cpp] CUnsignedBacVal::ImportFromCSV(String ");
            String[] strs = (str.Replace("}", "")).Split('{');

            if (strs.Length == 2)
            {
                // "{42}" splits into ["", "42"] and goes through the virtual Set(UInt32).
                Set(UInt32.Parse(strs[1]));
            }
        }

        public override String XMLValue
        {
            get
            {
                if (this.isValid)
                {
                    return ToString();
                }
                // An invalid value is reported as "-1", a text no valid unsigned value can
                // produce.
                return "-1";
            }
        }

        public virtual void Set(String str)
        {
            // UInt32.Parse throws on negative, non-numeric or too large text; the result goes
            // through the virtual Set(UInt32).
            Set(UInt32.Parse(str));
        }

        public void Set(CUnsignedBacVal val)
        {
            UInt32 oldVal = value;
            value = val.value;
            // This overload is not virtual and does no range test, so on a
            // CConstraintUnsignedBacVal it takes the source's validity as it is.
            isValid = val.isValid;
            if (IsMofdifyEventAllowed())
            {
                FireChangeEvent(new ValueChgEventArgs(ValueChgEventArgs.E_REASON.VALUE, oldVal));
            }
        }

        public virtual void Set(UInt32 val)
        {
            UInt32 oldval = this.value;
            value = val;
            // Any number is accepted and marked valid; the event carries the previous value.
            IsValid = true;
            if (IsMofdifyEventAllowed())
            {
                FireChangeEvent(new ValueChgEventArgs(ValueChgEventArgs.E_REASON.VALUE, oldval));
            }
        }

        public virtual void Set(XmlNode node)
        {
            log.Warn("[CBacVal1.cpp] CUnsignedBacVal::Set(XmlNode ");
            XmlAttribute val_att = node.Attributes.GetNamedItem("v") as XmlAttribute;
            // Cleared first, so a missing attribute or text that fails to parse leaves the object
            // invalid.
            isValid = false;

            if (val_att == null)
            {
                throw new SetValueException("value attribute missing for <Unsigned> node");
            }

            // This local shadows the field, which is why the field is written as this.value below.
            long value;

            // Int64.Parse is used first only to spot a leading minus sign. Values above
            // Int64.MaxValue overflow and become -1; values above UInt32.MaxValue are invalid.
            try
            {
                value = Int64.Parse(val_att.Value);
            }
            catch (OverflowException)
            {
                value = -1;
            }

            // "-3" and "4294967296" both land here: the field becomes 0 and stays invalid. "42"
            // passes and is parsed again as UInt32.
            if (value < 0 || value > UInt32.MaxValue)
            {
                this.value = 0;
                isValid = false;
            }
            else
            {
                // Going through the virtual Set(UInt32) lets a subclass apply its own checks, such
                // as a range.
                Set(UInt32.Parse(val_att.Value));
            }
        }

        internal override void Set(Object val)
        {
            log.Warn("[CBacVal1.cpp] CUnsignedBacVal::Set(Object ");
            if (val == null)
            {
                throw new NullReferenceException();
            }
            Type type = val.GetType();

            // UInt16 widens to UInt32 without loss; other numeric types and
            // CConstraintUnsignedBacVal instances fail the exact type tests and throw.
            if ((type == typeof(UInt32)) || (type == typeof(UInt16)))
            {
                Set(Convert.ToUInt32(val));
            }
            else if (type == typeof(String))
            {
                Set((String)val);
            }
            else if (type == typeof(XmlElement))
            {
                Set((XmlNode)val);
            }
            else if (type == typeof(CUnsignedBacVal))
            {
                Set((CUnsignedBacVal)val);
            }
            else
            {
                throw new SetValueException("cannot set value other than unsigned int");
            }
        }

        private static ILog log = LogManager.GetLogger(typeof(CUnsignedBacVal));
    }
}
