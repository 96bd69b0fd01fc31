/*
 * Holds a BACnet week-and-day value, made of month, week of month and day of week, as three signed
 * bytes in WeekNDayData. The native payload widens each to a 32-bit int in a 12-byte buffer behind
 * a 16-byte header. The XML form packs the same three values as bytes into an octet-string child.
 * ToString shows a month of 0, a week of -1 and a day of 0 as "*". ImportFromCSV and the string
 * constructor pass text on to Set(string).
 */
using System;
using System.Runtime.InteropServices;
using System.Xml;

namespace BACnetModel
{
    [Editable(true)]
    [HumanTypeName("Week and Day")]
    public partial class CWeekNDayBacVal : CBacVal
    {
        /// <summary>
        /// Init creates this zeroed. The month and day then display as "*", but the week of 0 is
        /// printed as a number, because only -1 marks the week as unspecified.
        /// </summary>
        private WeekNDayData data;

        public struct WeekNDayData
        {
            public sbyte month;
            public sbyte weekOfMonth;
            public sbyte dayOfWeek;
        }

        public override unsafe tagBACSTAC_PROPERTY_CONTENTS* PropContents
        {
            get
            {
                log.Warn("[CBacVal1.cpp] CWeekNDayBacVal::PropContents::get(void ");

                // Same header as in the other values, with payload size 12 at offset 8. The caller
                // is left holding both allocations.
                IntPtr pPropCont = Marshal.AllocHGlobal(16);
                IntPtr pWeekNustomVal = Marshal.AllocHGlobal(12);

                if (pPropCont != IntPtr.Zero && pWeekNustomVal != IntPtr.Zero)
                {
                    WriteToLocation((void*)pWeekNustomVal);

                    Marshal.WriteInt32(pPropCont, (int)(bacType));
                    Marshal.WriteIntPtr(pPropCont, 4, pWeekNustomVal);
                    Marshal.WriteInt32(pPropCont, 8, 12);
                    Marshal.WriteInt32(pPropCont, 12, 1);

                    return (tagBACSTAC_PROPERTY_CONTENTS*)pPropCont;
                }

                return null;
            }
        }

        public static int ConvertStrToDOWInt(string dowstr)
        {
            log.Warn("[CBacVal1.cpp] CWeekNDayBacVal::ConvertStrToDOWInt(String ");

            // "---" maps to 0, the value ToString shows as "*". Any other text is handed to
            // CDateBacVal.ConvertStrToDOWInt.
            if (dowstr.Equals("---"))
            {
                return 0;
            }
            return CDateBacVal.ConvertStrToDOWInt(dowstr);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal override unsafe bool WriteToLocation(void* location)
        {
            log.Warn("[CBacVal1.cpp] CWeekNDayBacVal::WriteToLocation(void * location");

            if (location == null)
            {
                return (false);
            }

            // Each signed byte is widened to an int with its sign, so a week of -1 is written as
            // the int -1. The three ints fill offsets 0, 4 and 8 of a buffer that must hold at
            // least 12 bytes.
            Marshal.WriteInt32((IntPtr)location, data.month);
            Marshal.WriteInt32((IntPtr)location, 4, data.weekOfMonth);
            Marshal.WriteInt32((IntPtr)location, 8, data.dayOfWeek);

            return (true);
        }

        //----------------------------------------------------------------------
        //----------------------------------------------------------------------
        //	public
        //----------------------------------------------------------------------
        //----------------------------------------------------------------------
        public sbyte Month
        {
            get
            {
                return data.month;
            }
        }

        public sbyte WeekOfMonth
        {
            get
            {
                return data.weekOfMonth;
            }
        }

        public sbyte DayOfWeek
        {
            get
            {
                return data.dayOfWeek;
            }
        }


        public override int CompareTo(Object obj)
        {
            log.Warn("[CBacVal1.cpp] CWeekNDayBacVal::CompareTo(Object ");

            // Orders by month, then week of month, then day of week, all as signed values, so a
            // week of -1 sorts before week 0. A null obj throws NullReferenceException, and any
            // other type throws ArgumentException.
            if (obj.GetType() == typeof(CWeekNDayBacVal))
            {
                int compMonth, compWeekOfMonth, compDayOfWeek;

                CWeekNDayBacVal other = obj as CWeekNDayBacVal;

                compMonth = data.month.CompareTo(other.data.month);

                if (compMonth == 0)
                {
                    compWeekOfMonth = data.weekOfMonth.CompareTo(other.data.weekOfMonth);

                    if (compWeekOfMonth == 0)
                    {
                        compDayOfWeek = data.dayOfWeek.CompareTo(other.data.dayOfWeek);

                        return compDayOfWeek;
                    }
                    else
                    {
                        return compWeekOfMonth;
                    }
                }
                else
                {
                    return compMonth;
                }
            }
            else
            {
                throw new ArgumentException("Object is not CWeekNDayBacVal");
            }
        }

        public override string ToString()
        {
            string month, weekOfMonth, dayOfWeek;

            // The output is day name, week and month. A day and month of 0 with a week of -1 give
            // "*, *,*". The day name comes from CDateBacVal.ConvertIntToDOWStr.
            if (data.month != 0)
            {
                month = String.Format("{0:D4}", data.month.ToString());
            }
            else
            {
                month = "*";
            }

            if (data.weekOfMonth != -1)
            {
                weekOfMonth = String.Format("{0:D4}", data.weekOfMonth.ToString());
            }
            else
            {
                weekOfMonth = "*";
            }

            if (data.dayOfWeek != 0)
            {
                dayOfWeek = CDateBacVal.ConvertIntToDOWStr(data.dayOfWeek);
            }
            else
            {
                dayOfWeek = "*";
            }

            return String.Format("{0}, {1},{2}", dayOfWeek, weekOfMonth, month);
        }

        public override string ExportToCSV()
        {
            string export = "{";
            export = String.Concat(export, this.ToString());
            return String.Concat(export, "}");
        }

        public override void ImportFromCSV(string str)
        {
            log.Warn("[CBacVal1.cpp] CWeekNDayBacVal::ImportFromCSV(String ");

            // Removing '}' and splitting on '{' turns "{text}" into "" and "text". Only that
            // two-part result reaches Set(string); anything else leaves the value unchanged.
            string[] splitter = str.Replace("}", "").Split(new char[] { '{' });

            if (splitter.Length == 2)
            {
                Set(splitter[1]);
            }
        }

        public override XmlNodeList XMLSerialize(XmlDocument doc)
        {
            XmlNode lNode = doc.CreateElement("list");
            XmlNode node = doc.CreateElement("n");
            byte[] buffer = new byte[3];

            XmlAttribute blocalAttribute = doc.CreateAttribute("t");
            blocalAttribute.Value = ((int)BacStacType).ToString();
            node.Attributes.Append(blocalAttribute);

            sbyte value;

            value = data.month;
            // The byte casts keep the bit pattern, so a week of -1 is stored as byte 255. The
            // buffer holds month, week and day in that order.
            buffer[0] = (byte)value;

            value = data.weekOfMonth;
            buffer[1] = (byte)value;

            value = data.dayOfWeek;
            buffer[2] = (byte)value;

            // Only the first node of the octet string's serialization is used, and it is appended
            // only when it is not null.
            XmlNode blocalNode = new COctetStringBacVal(buffer).XMLSerialize(doc)[0];
            if (blocalNode != null)
            {
                node.AppendChild(blocalNode);
            }
            lNode.AppendChild(node);

            return lNode.ChildNodes;
        }

        //----------------------------------------------------------------------
        //----------------------------------------------------------------------
        //	Ctor's + Init
        //----------------------------------------------------------------------
        //----------------------------------------------------------------------
        public unsafe CWeekNDayBacVal(tagBACSTAC_PROPERTY_CONTENTS* contents)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_WEEK_N_DAY, false, true)
        {
            // The base call marks the value invalid before the native contents are assigned
            // through PropContents.
            PropContents = contents;
        }

        public CWeekNDayBacVal(string str)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_WEEK_N_DAY, true, true)
        {
            // The base call marks the value valid, then str is parsed by Set(string).
            Set(str);
        }

        public CWeekNDayBacVal()
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_WEEK_N_DAY, true, true)
        {
        }

        protected override void Init()
        {
            log.Warn("[CBacVal1.cpp] CWeekNDayBacVal::Init( ");

            base.Init();

            data = new WeekNDayData();
        }

        //----------------------------------------------------------------------
        //----------------------------------------------------------------------
        //	static
        //----------------------------------------------------------------------
        //----------------------------------------------------------------------
        private static log4net.ILog log = log4net.LogManager.GetLogger(typeof(CWeekNDayBacVal));

        static char[] m_spitchars = new char[4] { ',', ';', '-', ' ' };
    }
}
