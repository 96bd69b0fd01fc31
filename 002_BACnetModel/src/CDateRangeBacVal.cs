/*
 * Represents a date range as a value with two CDateBacVal children, created in Init: the start at
 * index 0 and the end at index 1. Every reader and writer goes through those children. Text uses
 * the form "start / end", XML uses two date elements, and CSV uses "{start}{end}". Comparison
 * orders by start and then by end. The native layout is 16 bytes, with the start at offset 0 and
 * the end at offset 8, and PropContents wraps it in a newly allocated header.
 */
using System;
using System.Runtime.InteropServices;
using System.Xml;
using System.Windows;
using System.Windows.Forms;

namespace BACnetModel
{
	[HumanTypeName("Date Range")]
	public class CDateRangeBacVal : CBacVal
	{
        public override unsafe tagBACSTAC_PROPERTY_CONTENTS* PropContents
        {
            get
            {
                log.Warn("[CBacVal1.cpp] CDateRangeBacVal::PropContents::get(void ");
                // Each read allocates a new header and a new 16-byte range buffer and hands both
                // to the caller. If WriteToLocation fails, both are deleted and null is returned.
                tagBACSTAC_PROPERTY_CONTENTS* contents = (tagBACSTAC_PROPERTY_CONTENTS*)Module1.@new((uint)sizeof(tagBACSTAC_PROPERTY_CONTENTS));
                tagBACSTAC_DATE_RANGE* ptr2 = (tagBACSTAC_DATE_RANGE*)Module1.@new(16);
                if (contents != null && ptr2 != null)
                {
                    // After a successful write, the header gets the bac type at offset 0, the
                    // buffer pointer at 4, the size 16 at 8 and the value 1 at 12.
                    if (!this.WriteToLocation(ptr2))
                    {
                        Module1.delete(ptr2);
                        Module1.delete(contents);
                        return null;
                    }
                    *(int*)contents = (int)this.bacType;
                    *(int*)((byte*)contents + 4) = (int)ptr2;
                    *(int*)((byte*)contents + 8) = 16;
                    *(int*)((byte*)contents + 12) = 1;
                    return contents;
                }
                return null;
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal override unsafe bool WriteToLocation(void* location)
        {
            log.Warn("[CBacVal1.cpp] CDateRangeBacVal::WriteToLocation(void * location");
            if (location == null)
            {
                return false;
            }
            // The start date is written at offset 0 and the end date at offset 8 of the 16-byte
            // buffer. If the start write fails, the end is never written.
            if (!((CDateBacVal)this[0]).WriteToLocation(location))
            {
                return false;
            }
            if (((CDateBacVal)this[1]).WriteToLocation((byte*)location + 8))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Date2 is the end date, child index 1. The setter calls Set on the existing child instead
        /// of replacing it.
        /// </summary>
        public CDateBacVal Date2
        {
            [ShowValue("endDate")]
            get
            {
                return (CDateBacVal)this[iEndDate];
            }
            set
            {
                this[iEndDate].Set(value);
            }
        }

        /// <summary>
        /// Date1 is the start date, child index 0, and it has the same in-place setter as Date2.
        /// </summary>
        public CDateBacVal Date1
        {
            [ShowValue("startDate")]
            get
            {
                return (CDateBacVal)this[iStartDate];
            }
            set
            {
                this[iStartDate].Set(value);
            }
        }

        /// <summary>
        /// Expects "start / end" as ToString produces, for example "1/2/2020 / 3/4/2020", or
        /// "start/end" when the date text itself has no '/'; the split takes part 0 and part 1
        /// and ignores any further parts.
        /// </summary>
        public void Set(string str)
        {
            string[] strparts = null;
            log.Warn("[CBacVal1.cpp] CDateRangeBacVal::Set(System::String ");
            try
            {
                strparts = str.Contains(" / ")
                    ? str.Split(new string[] { " / " }, StringSplitOptions.None)
                    : str.Split(new char[] { '/' });
                Date1.Set(strparts[0].Trim());
                Date2.Set(strparts[1].Trim());
            }
            catch (Exception ex)
            {
                Exception ee = ex;
                // Any failure is rethrown as OblerioAppException with the original message
                // appended. That includes a missing second part, which makes strparts[1] throw,
                // and a date text that a child rejects.
                throw new OblerioAppException("DateRange in wrong format.\n\n(" + ee.Message + ")");
            }
        }

        public void Set(XmlNode node)
        {
            log.Warn("[CBacVal1.cpp] CDateRangeBacVal::Set(System::Xml::XmlNode ");
            // Expects the two dates as the first child element and its next sibling, each with t
            // equal to the date type code. Any other code throws, and if only the second one
            // fails, the start date has already been set.
            XmlNode child = node.ChildNodes[0];
            BACSTAC_DATA_TYPE bacType = (BACSTAC_DATA_TYPE)int.Parse(child.Attributes.GetNamedItem("t").Value);
            if (bacType != BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_DATE)
            {
                throw new OblerioXMLDeserializeException("Wrong type for DateRange child");
            }
            ((CDateBacVal)this[iStartDate]).Set(child);
            child = child.NextSibling;
            bacType = (BACSTAC_DATA_TYPE)int.Parse(child.Attributes.GetNamedItem("t").Value);
            if (bacType != BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_DATE)
            {
                throw new OblerioXMLDeserializeException("Wrong type for DateRange child");
            }
            ((CDateBacVal)this[iEndDate]).Set(child);
        }

        internal override void Set(object val)
        {
            log.Warn("[CBacVal1.cpp] CDateRangeBacVal::Set(Object ");
            if (val == null)
            {
                throw new NullReferenceException();
            }
            // Dispatch uses the exact runtime type. A subclass of CDateRangeBacVal, or any XmlNode
            // type other than XmlElement, falls through to ArgumentException.
            Type type = val.GetType();
            if (type == typeof(CDateRangeBacVal))
            {
                // Copies the other range's two dates into this instance's existing children.
                CDateRangeBacVal dateRangeBacVal = (CDateRangeBacVal)val;
                CDateBacVal date1 = (CDateBacVal)dateRangeBacVal[iStartDate];
                ((CDateBacVal)this[iStartDate]).Set(date1);
                CDateBacVal date2 = (CDateBacVal)dateRangeBacVal[iEndDate];
                ((CDateBacVal)this[iEndDate]).Set(date2);
                return;
            }
            if (type == typeof(string))
            {
                Set((string)val);
                return;
            }
            if (type == typeof(XmlElement))
            {
                Set((XmlNode)val);
                return;
            }
            throw new ArgumentException("Object is not string or CDateRangeBacVal");
        }

        public override int CompareTo(object obj)
        {
            log.Warn("[CBacVal1.cpp] CDateRangeBacVal::CompareTo(Object ");
            // Compares start dates first, and compares end dates only when the starts are equal,
            // so two ranges with the same start are ordered by their ends. A null obj throws at
            // GetType, and any type other than CDateRangeBacVal throws ArgumentException.
            if (obj.GetType() == typeof(CDateRangeBacVal))
            {
                int begin = 0;
                CDateRangeBacVal rangeVal = obj as CDateRangeBacVal;
                CDateBacVal date1 = (CDateBacVal)rangeVal[iStartDate];
                begin = ((CDateBacVal)this[iStartDate]).CompareTo(date1);
                if (begin == 0)
                {
                    CDateBacVal date2 = (CDateBacVal)rangeVal[iEndDate];
                    return ((CDateBacVal)this[iEndDate]).CompareTo(date2);
                }
                return begin;
            }
            throw new ArgumentException("Object is not CDateRangeBacVal");
        }

        public override string ToString()
        {
            CDateBacVal date2 = (CDateBacVal)this[iEndDate];
            // The " / " separator here is the one Set(string) looks for first, so ToString output
            // can be parsed back.
            return ((CDateBacVal)this[iStartDate]).ToString() + " / " + date2.ToString();
        }

        public override string ExportToCSV()
        {
            // Produces "{start}{end}" from each date's ToString, which is the shape ImportFromCSV
            // takes apart.
            string ret = "{";
            CDateBacVal date1 = (CDateBacVal)this[iStartDate];
            ret += date1.ToString();
            ret += "}{";
            CDateBacVal date2 = (CDateBacVal)this[iEndDate];
            ret += date2.ToString();
            ret += "}";
            return ret;
        }

        public override void ImportFromCSV(string str)
        {
            log.Warn("[CBacVal1.cpp] CDateRangeBacVal::ImportFromCSV(String ");
            // Removing '}' from "{a}{b}" gives "{a{b", which splits on '{' into ["", "a", "b"].
            // Only this three-part shape is applied, and any other input leaves both dates
            // unchanged.
            string data = str.Replace("}", "");
            string[] vals;
            vals = data.Split(new char[] { '{' });
            if (vals.Length == 3)
            {
                ((CDateBacVal)this[iStartDate]).Set(vals[1]);
                ((CDateBacVal)this[iEndDate]).Set(vals[2]);
            }
        }

        public override XmlNodeList XMLSerialize(XmlDocument doc)
        {
            // The "list" element only serves as a parent so that the method can return an
            // XmlNodeList. It holds one n element, whose t attribute is the range's type code and
            // whose children are the first node each date serializes to.
            XmlNode listnode = doc.CreateElement("list");
            XmlNode node = doc.CreateElement("n");
            XmlAttribute attribute = doc.CreateAttribute("t");
            attribute.Value = ((int)BacStacType).ToString();
            node.Attributes.Append(attribute);
            CDateBacVal dateVal1 = (CDateBacVal)this[iStartDate];
            node.AppendChild(dateVal1.XMLSerialize(doc)[0]);
            CDateBacVal dateVal2 = (CDateBacVal)this[iEndDate];
            node.AppendChild(dateVal2.XMLSerialize(doc)[0]);
            listnode.AppendChild(node);
            return listnode.ChildNodes;
        }

        public unsafe CDateRangeBacVal(tagBACSTAC_PROPERTY_CONTENTS* contents)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_DATE_RANGE, false, false)
        {
            PropContents = contents;
        }

        public CDateRangeBacVal(CDateRangeBacVal bacVal)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_DATE_RANGE, bacVal.isValid, false)
        {
            log.Warn("[CBacVal1.cpp] CDateRangeBacVal::CDateRangeBacVal(CDateRangeBacVal ");
            // Set(object) takes its CDateRangeBacVal branch here and copies both dates.
            Set(bacVal);
        }

        public CDateRangeBacVal(byte _year1, byte _month1, byte _dayOfMonth1, byte _dayOfWeek1, byte _year2, byte _month2, byte _dayOfMonth2, byte _dayOfWeek2)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_DATE_RANGE, true, false)
        {
            log.Warn("[CBacVal1.cpp] CDateRangeBacVal::CDateRangeBacVal(unsigned char _year1,unsigned char _month1,unsigned char _dayOfMonth1,unsigned char _dayOfWeek1,unsigned char _year2,unsigned char _month2,unsigned char _dayOfMonth2,unsigned char _dayOfWeek2");
            // Each endpoint is built as a temporary CDateBacVal from its four byte fields and then
            // copied into the matching child.
            CDateBacVal date1 = new CDateBacVal(_year1, _month1, _dayOfMonth1, _dayOfWeek1);
            ((CDateBacVal)this[iStartDate]).Set(date1);
            CDateBacVal date2 = new CDateBacVal(_year2, _month2, _dayOfMonth2, _dayOfWeek2);
            ((CDateBacVal)this[iEndDate]).Set(date2);
        }

        public CDateRangeBacVal(CDateBacVal _date1, CDateBacVal _date2)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_DATE_RANGE, true, false)
        {
            log.Warn("[CBacVal1.cpp] CDateRangeBacVal::CDateRangeBacVal(CDateBacVal ,CDateBacVal ");
            // Null endpoints are rejected with ArgumentException before either child is changed.
            if (null == _date1)
            {
                throw new ArgumentException("_date1 cannot be nullptr");
            }
            if (null == _date2)
            {
                throw new ArgumentException("_date2 cannot be nullptr");
            }
            ((CDateBacVal)this[iStartDate]).Set(_date1);
            ((CDateBacVal)this[iEndDate]).Set(_date2);
        }

        public CDateRangeBacVal(string str)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_DATE_RANGE, false, false)
        {
            // A malformed string throws OblerioAppException from Set(string).
            Set(str);
        }

        public CDateRangeBacVal()
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_DATE_RANGE, true, false)
        {
        }

        protected override void Init()
        {
            base.Init();
            // Every indexer access in this class depends on these two children existing at their
            // fixed indices.
            AddChildVal(new CDateBacVal(), (uint)iStartDate);
            AddChildVal(new CDateBacVal(), (uint)iEndDate);
        }

        /// <summary>
        /// Child index of the end date, used both by Init to place the child and by every accessor
        /// to read it.
        /// </summary>
        private static int iEndDate = 1;

        /// <summary>
        /// Child index of the start date, shared by Init and the accessors in the same way.
        /// </summary>
        private static int iStartDate = 0;

        private static log4net.ILog log = log4net.LogManager.GetLogger(typeof(CDateRangeBacVal));
    }
}
