/*
 * Wraps a double for the BACnet model and hands it to native code as a
 * tagBACSTAC_PROPERTY_CONTENTS block. The PropContents getter allocates the block and an 8-byte
 * payload on the unmanaged heap, fills the payload through WriteToLocation and returns the block,
 * leaving both allocations to the caller. Values arrive as doubles, strings, XML elements with a
 * "v" attribute or other CDoubleBacVal objects. The Object overload dispatches on exact type, and
 * each path ends in a Set overload that may fire a change event. CSV text holds the value in one
 * pair of braces.
 */
using System;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using System.Xml;
using log4net;

namespace BACnetModel
{
    [HumanTypeName("Double")]
    [Editable(true)]
    public unsafe class CDoubleBacVal : CBacVal
    {
        public unsafe CDoubleBacVal(tagBACSTAC_PROPERTY_CONTENTS* contents)
            : base(BacStacType, false, true)
        {
            PropContents = contents;
        }

        public CDoubleBacVal(double val)
            : base(BacStacType, true, true)
        {
            value = val;
        }

        public CDoubleBacVal()
            : base(BacStacType, true, true)
        {
            value = 0;
        }

        public static BACSTAC_DATA_TYPE BacStacType { get { return BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_DOUBLE; } }


        public override tagBACSTAC_PROPERTY_CONTENTS* PropContents
        {
            get
            {
                log.Warn("[CBacVal1.cpp] CDoubleBacVal::PropContents::get(void ");
                tagBACSTAC_PROPERTY_CONTENTS* pRetVal, pBacVal;
                double* pVal;
                // Two separate unmanaged allocations are made; nothing in this getter frees them
                // once they are returned, so the consumer of the pointer owns both.
                pBacVal = (tagBACSTAC_PROPERTY_CONTENTS*)Marshal.AllocHGlobal(sizeof(tagBACSTAC_PROPERTY_CONTENTS)).ToPointer();
                if (!(pBacVal != null))
                {
                    return null;
                }
                pVal = (double*)Marshal.AllocHGlobal(8).ToPointer();
                if (!(pVal != null))
                {
                    // If the payload allocation fails, the already allocated block is released
                    // before returning null.
                    Marshal.FreeHGlobal(new IntPtr(pBacVal));
                    return null;
                }
                WriteToLocation(pVal);
                (*pBacVal).datatype = this.bacType;
                (*pBacVal).content = pVal;
                (*pBacVal).length = 8;
                (*pBacVal).elements = 1;
                pRetVal = pBacVal;

                return pRetVal;
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal override bool WriteToLocation(void* location)
        {
            log.Warn("[CBacVal1.cpp] CDoubleBacVal::WriteToLocation(void * location");
            double* tmp = (double*)location;
            // A null location returns false; validity is not checked, so whatever double is held
            // is written.
            if (tmp == null)
            {
                return false;
            }
            *tmp = value;
            return true;
        }

        public override Int32 CompareTo(Object obj)
        {
            log.Warn("[CBacVal1.cpp] CDoubleBacVal::CompareTo(Object ");

            // The type test is exact and calls GetType on obj, so a null argument throws
            // NullReferenceException and any other type throws ArgumentException. Double.CompareTo
            // orders NaN below every other value.
            if ((obj.GetType() == typeof(CDoubleBacVal)))
            {
                var v = obj as CDoubleBacVal;
                return value.CompareTo(v.value);
            }
            else
            {
                throw new System.ArgumentException("object is not a CDOubleBacVal");
            }
        }

        public void Set(String val)
        {
            log.Warn("[CBacVal1.cpp] CDoubleBacVal::Set(String ");
            if (val == null)
            {
                throw new OblerioInvalidValueException("val is null");
            }

            // Double.Parse follows the current culture's number format, and so does ToString, so
            // CSV text round-trips only under the same culture.
            Set(Double.Parse(val));
        }

        public void Set(CDoubleBacVal val)
        {
            value = val.value;
            // Unlike Set(Double), the source's validity is copied as it is, and the event below
            // carries the newly copied value rather than the old one.
            isValid = val.isValid;

            if (IsMofdifyEventAllowed())
            {
                FireChangeEvent(new ValueChgEventArgs(ValueChgEventArgs.E_REASON.VALUE, value));
            }
        }

        public void Set(Double val)
        {
            log.Warn("[CBacVal1.cpp] CDoubleBacVal::Set(double ");
            IsValid = false;
            double oldval = value;
            value = val;
            // The field is written directly after the property was set false, so any double, NaN
            // included, ends up valid.
            isValid = true;

            if (IsMofdifyEventAllowed())
            {
                FireChangeEvent(new ValueChgEventArgs(ValueChgEventArgs.E_REASON.VALUE, oldval));
            }
        }

        public void Set(XmlNode node)
        {
            log.Warn("[CBacVal1.cpp] CDoubleBacVal::Set(XmlNode ");
            // The value must sit in an attribute named "v"; without it a SetValueException is
            // thrown and nothing changes.
            XmlAttribute val_att = node.Attributes.GetNamedItem("v") as XmlAttribute;

            if (val_att == null)
            {
                throw new SetValueException("value attribute missing for <Real> node");
            }

            Set(Double.Parse(val_att.Value));
        }

        internal override void Set(Object val)
        {
            log.Warn("[CBacVal1.cpp] CDoubleBacVal::Set(Object ");
            if (val == null)
            {
                throw new NullReferenceException();
            }
            Type type = val.GetType();

            // Only an exact Double, String, XmlElement or CDoubleBacVal is accepted; a float or
            // int boxed into the Object throws SetValueException.
            if (type == typeof(Double))
            {
                Set((Double)val);
            }
            else if (type == typeof(String))
            {
                Set((String)val);
            }
            else if (type == typeof(XmlElement))
            {
                Set((XmlNode)val);
            }
            else if (type == typeof(CDoubleBacVal))
            {
                Set((CDoubleBacVal)val);
            }
            else
            {
                throw new SetValueException("cannot set value other than double");
            }
        }

        public Double Get()
        {
            return value;
        }

        public CDoubleBacVal op_Assign(Double val)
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
            log.Warn("[CBacVal1.cpp] CDoubleBacVal::ImportFromCSV(String ");

            String[] strs = (str.Replace("}", "")).Split('{');

            // "{2.5}" splits into ["", "2.5"]; text of any other shape is ignored without an
            // error.
            if (strs.Length == 2)
            {
                Set(Double.Parse(strs[1]));
            }
        }

        private double value;

        private static ILog log = LogManager.GetLogger(typeof(CDoubleBacVal));
    }
}
