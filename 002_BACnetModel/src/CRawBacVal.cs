/*
 * Holds a property value of any BACnet data type as raw bytes. The type is kept in BacStacType and
 * the bytes in an octet string child at index 0, which Init adds. Every accessor, the native
 * conversion, copying and the CSV format use that child, so Init must run before any of them, and
 * each constructor calls it. The native getter allocates a contents record and a buffer sized to
 * the bytes, then fills the buffer through WriteToLocation.
 */
using System;
using log4net;

namespace BACnetModel
{
    [HumanTypeName("Raw Value")]
    public class CRawBacVal : CBacVal
    {
        protected override void Init()
        {
            base.Init();
            AddChildVal(new COctetStringBacVal(), 0);
        }

        private static int iRawData = 0;

        public CCharStringBacVal DataType
        {
            [ShowValue("Data Type")]
            get
            {
                string tmp = null;
                CCharStringBacVal val;
                try
                {
                    // The name is looked up in E_DATATYPES_NEW by the numeric data type; if the
                    // lookup throws ArgumentException, the text becomes Unknown: followed by the
                    // number, such as Unknown: 200.
                    tmp = Enum.GetName(typeof(E_DATATYPES_NEW), (int)BacStacType);
                }
                catch (ArgumentException e)
                {
                    tmp = "Unknown: " + (int)BacStacType;
                }
                val = new CCharStringBacVal(tmp);
                // The returned string value gets this object as its parent.
                val.Parent = this;
                return val;
            }
        }

        public COctetStringBacVal RawData
        {
            [ShowValue("Raw Data")]
            get
            {
                return (COctetStringBacVal)this[0];
            }
            set
            {
                this[0].Set(value);
            }
        }

        /// <summary>
        /// Init must run before PropContents is assigned so that the child exists. The assignment
        /// uses the base setter, because this class overrides only the getter.
        /// </summary>
        public unsafe CRawBacVal(tagBACSTAC_PROPERTY_CONTENTS* contents)
            : base((BACSTAC_DATA_TYPE)(int)contents->datatype, false, false)
        {
            Init();
            PropContents = contents;
        }

        public CRawBacVal(CRawBacVal bacVal)
            : base(bacVal.BacStacType, bacVal.isValid, false)
        {
            log.Warn("[CBacVal1.cpp] CRawBacVal::CRawBacVal(CRawBacVal ");
            Init();
            Set(bacVal);
        }

        public CRawBacVal(BACSTAC_DATA_TYPE datatype)
            : base(datatype, true, false)
        {
            log.Warn("[CBacVal1.cpp] CRawBacVal::CRawBacVal(BACSTAC_DATA_TYPE datatype");
            Init();
        }

        private static log4net.ILog log = log4net.LogManager.GetLogger(typeof(CRawBacVal));
        public override unsafe tagBACSTAC_PROPERTY_CONTENTS* PropContents
        {
            get
            {
                log.Warn("[CBacVal1.cpp] CRawBacVal::PropContents::get(void ");
                tagBACSTAC_PROPERTY_CONTENTS* tmp;
                byte* d;
                // The buffer size equals the byte count, so three bytes give length 3 with one
                // element; neither allocation is freed here.
                uint length = (uint)((COctetStringBacVal)this[0]).Get().Length;
                tmp = (tagBACSTAC_PROPERTY_CONTENTS*)Module1.@new((uint)sizeof(tagBACSTAC_PROPERTY_CONTENTS));
                d = (byte*)Module1.@new(length);
                WriteToLocation(d);
                tmp->datatype = BacStacType;
                tmp->elements = 1;
                tmp->length = length;
                tmp->content = d;

                return tmp;
            }
        }

        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        internal override unsafe bool WriteToLocation(void* location)
        {
            log.Warn("[CBacVal1.cpp] CRawBacVal::WriteToLocation(void * location");
            if (location == null)
                return false;
            uint i, len;
            byte[] tmp = ((COctetStringBacVal)this[0]).Get();
            len = (uint)tmp.Length;


            // Copies the child's bytes one at a time, so the destination must hold at least that
            // many bytes.
            for (i = 0; i < len; ++i)
            {
                ((byte*)location)[i] = tmp[i];
            }
            return true;
        }

        public void Set(CRawBacVal raw)
        {
            log.Warn("[CBacVal1.cpp] CRawBacVal::Set(BACnetModel::CRawBacVal ");
            // Only the bytes and the validity flag are copied; this object's data type stays as
            // its constructor set it.
            isValid = false;

            COctetStringBacVal oct = (COctetStringBacVal)raw[0];
            ((COctetStringBacVal)this[0]).Set(oct);

            isValid = raw.isValid;
        }

        internal override void Set(Object val)
        {
            log.Warn("[CBacVal1.cpp] CRawBacVal::Set(Object ");
            if (val == null)
                throw new NullReferenceException();
            // Uses an exact type match, so subclasses of CRawBacVal are refused with
            // SetValueException.
            if (val.GetType() == typeof(CRawBacVal))
                Set((CRawBacVal)val);
            else
                throw new SetValueException("Cannot set value from type other than CRawBacVal");
        }

        public override string ToString()
        {
            COctetStringBacVal oct = (COctetStringBacVal)this[0];
            return (DataType.Get() + ": " + oct.ToString());
        }

        public override string ExportToCSV()
        {
            // The format is the data type number and the byte text, each in braces, such as
            // {N}{text}.
            string res = "{";
            res += ((int)BacStacType);
            res += "}{";
            COctetStringBacVal oct = (COctetStringBacVal)this[0];
            res += oct.ToString();
            res += "}";

            return res;
        }

        public override void ImportFromCSV(string str)
        {
            log.Warn("[CBacVal1.cpp] CRawBacVal::ImportFromCSV(String ");
            // Dropping closing braces and splitting on opening ones turns {6}{ab} into empty, 6
            // and ab. The bytes are set from the third segment only when there are exactly three
            // segments, and the type number is ignored.
            string tmp = str.Replace("}", "");
            string[] cols = tmp.Split('{');
            if (cols.Length == 3)
            {
                ((COctetStringBacVal)this[0]).Set(cols[2]);
            }
        }
    }
}
