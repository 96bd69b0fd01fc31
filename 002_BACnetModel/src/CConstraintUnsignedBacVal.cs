/*
 * Keeps an unsigned value together with an inclusive lower and upper bound, and marks the value
 * invalid rather than refusing it when it falls outside them. The setter paths for UInt32, string,
 * XML element and other value objects all end in the overridden Set(UInt32), which stores the
 * number, recomputes validity against the current bounds and may fire a change event. Init zeroes
 * the bounds, so until SetConstraints or the two-bound constructor widens them only 0 counts as
 * valid. CSV export and import carry the value and both bounds.
 */
using System;
using System.Runtime.InteropServices;
using log4net;
using System.Xml;
using System.Xml.Serialization;

namespace BACnetModel
{
    [HumanTypeName("Unsigned Constraint")]
    [Editable(true)]
    public unsafe class CConstraintUnsignedBacVal : CUnsignedBacVal
    {
        private UInt32 m_minimum;
        private UInt32 m_maximum;

        public unsafe CConstraintUnsignedBacVal(tagBACSTAC_PROPERTY_CONTENTS* contents)
        {
            Init();
            this.PropContents = contents;
        }

        public CConstraintUnsignedBacVal(CConstraintUnsignedBacVal bacVal)
            : base(bacVal)
        {
            // Init resets the bounds to 0..0, then the source's range is copied, so the copy keeps
            // the source's value, validity and range.
            Init();
            m_minimum = bacVal.m_minimum;
            m_maximum = bacVal.m_maximum;
        }

        public CConstraintUnsignedBacVal(String str)
        {
            Init();
            // The string reaches the inherited Set(String), which parses it and calls the
            // overriding Set(UInt32); with the bounds still 0..0, "5" is stored but marked
            // invalid.
            Set((Object)str);
        }

        public CConstraintUnsignedBacVal(UInt32 min, UInt32 max)
        {
            Init();
            log.Warn("[CBacVal1.cpp] CConstraintUnsignedBacVal::SetConstraints(unsigned int min,unsigned int max");
            // A reversed pair such as (10, 5) is ignored and the bounds stay 0..0.
            if (min <= max)
            {
                m_minimum = min;
                m_maximum = max;
            }
        }

        public CConstraintUnsignedBacVal(UInt32 val)
        {
            Init();
            Set(val);
        }

        public CConstraintUnsignedBacVal()
        {
            Init();
        }

        public override void Set(UInt32 val)
        {
            log.Warn("[CBacVal1.cpp] CConstraintUnsignedBacVal::Set(UInt32 val");
            IsValid = false;
            UInt32 oldval = this.value;
            value = val;

            log.Warn("[CBacVal1.cpp] CConstraintUnsignedBacVal::CheckValue(unsigned int val");
            // Out-of-range numbers are still stored; only the flag changes. With bounds 10..20,
            // Set(21) keeps 21 and makes IsValid false, while 10 and 20 are both valid.
            this.IsValid = (val >= m_minimum) && (val <= m_maximum);

            if (IsMofdifyEventAllowed())
            {
                FireChangeEvent(new ValueChgEventArgs(ValueChgEventArgs.E_REASON.VALUE, oldval));
            }
        }

        internal override void Set(Object val)
        {
            log.Warn("[CBacVal1.cpp] CConstraintUnsignedBacVal::Set(Object ");
            if (val == null)
            {
                throw new NullReferenceException();
            }
            Type type = val.GetType();

            // Types are matched exactly, so a UInt16 or an instance of some other subclass falls
            // through to the exception.
            if (type == typeof(UInt32))
            {
                Set((UInt32)val);
            }
            else if (type == typeof(String))
            {
                Set((String)val);
            }
            else if (type == typeof(XmlElement))
            {
                Set((XmlNode)val);
            }
            else if (type == typeof(CConstraintUnsignedBacVal))
            {
                CConstraintUnsignedBacVal ref_val = (CConstraintUnsignedBacVal)val;
                // Only the number is taken; the source's bounds and validity are ignored and the
                // value is judged against this object's own range.
                this.Set(ref_val.value);
            }
            else if (type == typeof(CUnsignedBacVal))
            {
                CUnsignedBacVal ref_val = (CUnsignedBacVal)val;
                this.Set(ref_val.Get());
            }
            else
            {
                throw new SetValueException("cannot set value other than unsigned int");
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool CheckValue(UInt32 val)
        {
            log.Warn("[CBacVal1.cpp] CConstraintUnsignedBacVal::CheckValue(unsigned int val");
            if ((val >= m_minimum) && (val <= m_maximum))
            {
                return true;
            }
            return false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool SetConstraints(UInt32 min, UInt32 max)
        {
            log.Warn("[CBacVal1.cpp] CConstraintUnsignedBacVal::SetConstraints(unsigned int min,unsigned int max");
            if (min <= max)
            {
                // The stored value's validity is not recomputed here; it changes only at the next
                // Set.
                m_minimum = min;
                m_maximum = max;
                return true;
            }
            return false;
        }

        public override String ExportToCSV()
        {
            String res = "{";
            res += value.ToString();
            // With value 5 and bounds 0..10 the result is "{5}{0}{10}".
            res += "}{" + m_minimum.ToString() + "}{" + m_maximum.ToString();

            return res + "}";
        }

        public override void ImportFromCSV(String str)
        {
            log.Warn("[CBacVal1.cpp] CConstraintUnsignedBacVal::ImportFromCSV(String ");
            String[] strs = (str.Replace("}", "")).Split('{');

            // Four parts are needed, as ExportToCSV writes them: "{5}{0}{10}" splits into ["", "5",
            // "0", "10"]. The value and the bounds are read, and no event fires.
            if (strs.Length == 4)
            {
                value = uint.Parse(strs[1]);
                // Reversed bounds in the text make SetConstraints return false, leaving the
                // previous bounds in place.
                SetConstraints(uint.Parse(strs[2]), uint.Parse(strs[3]));
            }
        }

        protected override void Init()
        {
            log.Warn("[CBacVal1.cpp] CConstraintUnsignedBacVal::Init( ");
            base.Init();
            this.m_minimum = 0;
            this.m_maximum = 0;
        }

        private static ILog log = LogManager.GetLogger(typeof(CConstraintUnsignedBacVal));
    }
}
