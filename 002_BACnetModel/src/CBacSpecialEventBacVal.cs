/*
 * Models a special event as three children in fixed slots: a period at 0, a collection of time
 * values at 1 and an unsigned priority at 2. Every constructor runs Init to create them before
 * anything indexes this[0..2]. Values come in through native contents, XML, CSV or another event;
 * the XML and copy paths clear isValid and set it again only at their end. Values go out through a
 * native structure built by PropContents and WriteToLocation, an XML element whose layout
 * Set(XmlNode) reads back, or CSV text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml;

using log4net;

namespace BACnetModel
{
    [HumanTypeName("Special Event")]
    public class CBacSpecialEventBacVal : CBacVal
    {
        /// <summary>
        /// Slot indexes, fixed by the static constructor. Most methods index this[0], [1] and [2]
        /// directly, so these numbers must match them.
        /// </summary>
        static int iPeriod;
        static int iListOfTimeValues;
        static int iEventPriority;
        static ILog log;

        /// <summary>
        /// Children must be added in slot order. The period's choice is set to CalendarEntry first
        /// so that its Get() result can be cast to the calendar entry and given the date form. The
        /// priority then starts at 1.
        /// </summary>
        protected override void Init()
        {
            log.Warn("[CBacVal1.cpp] CBacSpecialEventBacVal::Init( ");
            base.Init();
            AddChildVal(new CBacPeriodBacVal(), (uint)iPeriod);
            AddChildVal(new CCollectionBacVal(typeof(CBacTimeValueBacVal), false), (uint)iListOfTimeValues);
            AddChildVal(new CUnsignedBacVal(), (uint)iEventPriority);
            (m_childs[0] as CBacPeriodBacVal).ChoiceValueType = CBacPeriodBacVal.E_PERIOD_VAL.CalendarEntry;
            ((m_childs[0] as CBacPeriodBacVal).Get() as CCalendarEntryBacVal).ChoiceValueType = CCalendarEntryBacVal.E_CALENDAR_ENTRY.E_DATE;
            (m_childs[2] as CUnsignedBacVal).Set(1);
        }
        /// <summary>
        /// Allocates a header and a special-event structure with Module1.@new, then fills the
        /// header with this value's type, the content pointer, the length of one structure and one
        /// element. WriteToLocation fills the structure. On success both blocks go to the caller. A
        /// failed write releases them through FreePropContents, and if only one allocation
        /// succeeded that one is deleted; both failure paths return null.
        /// </summary>
        public override unsafe tagBACSTAC_PROPERTY_CONTENTS* PropContents
        {
            get
            {
                log.Warn("[CBacVal1.cpp] CBacSpecialEventBacVal::PropContents::get(void ");
                tagBACSTAC_PROPERTY_CONTENTS* contents = (tagBACSTAC_PROPERTY_CONTENTS*)Module1.@new((uint)(sizeof(tagBACSTAC_PROPERTY_CONTENTS)));
                tagBACSTAC_SPECIAL_EVENT* value = (tagBACSTAC_SPECIAL_EVENT*)Module1.@new((uint)(sizeof(tagBACSTAC_SPECIAL_EVENT)));
                if (contents != null)
                {
                    if (value != null)
                    {
                        contents->datatype = bacType;
                        contents->content = value;
                        contents->length = (uint)sizeof(tagBACSTAC_SPECIAL_EVENT);
                        contents->elements = 1;
                        if (!WriteToLocation(value))
                        {
                            FreePropContents(contents);
                            return null;
                        }
                        return contents;
                    }
                    Module1.delete(contents);
                }
                else
                {
                    if (value != null)
                    {
                        Module1.delete(value);
                    }
                }
                return null;
            }
        }
        /// <summary>
        /// Lays out the structure as an int choice tag at offset 0 (0 for CalendarEntry, 1 for
        /// CalendarReference), the period's child data from offset 4, then the list pointer, list
        /// size and priority fields. A null location or a write failure returns false.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal override unsafe bool WriteToLocation(void* location)
        {
            log.Warn("[CBacVal1.cpp] CBacSpecialEventBacVal::WriteToLocation(void * location");
            if (location == null)
            {
                return false;
            }
            // A choice value outside the two enum members falls to the default branch and returns
            // false.
            switch ((CBacPeriodBacVal.E_PERIOD_VAL)(this[0] as CBacPeriodBacVal).ChoiceValueType)
            {
                case CBacPeriodBacVal.E_PERIOD_VAL.CalendarEntry:
                    {

                        *((int*)(location)) = 0;
                        if (!(this[0] as CBacPeriodBacVal).WriteToLocation((byte*)location + 4))
                        {

                            CComm.Msg(this, "Error writing calendarEntry to Location");
                            return false;
                        }
                        break;
                    }
                case CBacPeriodBacVal.E_PERIOD_VAL.CalendarReference:
                    {

                        *((int*)(location)) = 1;
                        if (!(this[0] as CBacPeriodBacVal).WriteToLocation((byte*)location + 4))
                        {

                            CComm.Msg(this, "Error writing calendarReference to Location");
                            return false;
                        }
                        break;
                    }
                default:
                    {
                        CComm.Msg(this, "CBacSpecialEventBacVal::PropContents::get: " + "Invalid Datatype in CBacPeriodBacVal");
                        return false;
                    }
            }
            UInt32 uListSize = (UInt32)(this[1] as CCollectionBacVal).Size;
            tagBACSTAC_SPECIAL_EVENT* specialEvent = (tagBACSTAC_SPECIAL_EVENT*)location;
            // An empty list stores a null pointer with size 0, so readers must check the size
            // before touching the array.
            if (uListSize == 0)
            {
                specialEvent->listOfTimeValues = null;
            }
            else
            {
                UInt32 uSize;
                // Each time value takes 20 bytes. 214748364 is the largest count whose product
                // still fits in UInt32 (214748364 × 20 = 4294967280), and larger counts saturate
                // at UInt32.MaxValue instead of wrapping. Three entries, for example, get 60
                // bytes.
                if (uListSize <= 214748364)
                {
                    uSize = uListSize * 20;
                }
                else
                {
                    uSize = 4294967295;
                }
                specialEvent->listOfTimeValues = (tagBACSTAC_TIME_VALUE*)Module1.@new(uSize);
            }
            specialEvent->listOfTimeValuesSize = (int)uListSize;
            CUnsignedBacVal _priority = (CUnsignedBacVal)(this[2]);
            // The priority is narrowed to a byte to fit the structure's field.
            specialEvent->eventPriority = (byte)(_priority).Get();

            // Entry i is written at byte offset i × 20 of the array allocated above, in collection
            // order; the first failed entry stops the loop and returns false.
            for (UInt32 i = 0; i < uListSize; i++)
            {
                CBacTimeValueBacVal timeValue = (CBacTimeValueBacVal)(this[1] as CCollectionBacVal)[(int)i];
                if (!timeValue.WriteToLocation((byte*)specialEvent->listOfTimeValues + i * 20))
                {
                    CComm.Msg(this, "Error writing timeValue to Location");
                    return false;
                }
            }

            return true;
        }
        /// <summary>
        /// The setters of these three properties copy into the existing child with its Set instead
        /// of replacing it, so a child obtained earlier through a getter stays attached.
        /// </summary>
        public CBacPeriodBacVal Period
        {
            [ShowValue("Period")]
            get
            {
                return (CBacPeriodBacVal)(this[0]);
            }
            set
            {
                (this[0]).Set(value);
            }
        }
        public CCollectionBacVal ListOfTimeValues
        {
            [ShowValue("ListOfTimeValues")]
            get
            {
                return (CCollectionBacVal)(this[1]);
            }
            set
            {
                (this[1]).Set(value);
            }
        }
        public CUnsignedBacVal EventPriority
        {
            [ShowValue("EventPriority")]
            get
            {
                return (CUnsignedBacVal)(this[2]);
            }
            set
            {
                (this[2]).Set(value);
            }
        }
        /// <summary>
        /// The node's "t" must equal this value's type, or SetValueException is thrown. Its first
        /// child is the period. Following siblings whose "t" is 27 become time values, and the
        /// first sibling with another value is the priority. For children period, 27, 27, priority,
        /// the list ends with two entries.
        /// </summary>
        public void Set(XmlNode node)
        {
            log.Warn("[CBacVal1.cpp] CBacSpecialEventBacVal::Set(System::Xml::XmlNode ");
            XmlNode n = node.ChildNodes[0];
            XmlAttribute a = (XmlAttribute)node.Attributes.GetNamedItem("t");
            if (int.Parse(a.Value) != (int)bacType)
            {
                throw new SetValueException("Invalid datatype " + a.Value);
            }
            // isValid stays false if any child read throws, leaving the list filled only as far as
            // it got.
            isValid = false;
            (this[0] as CBacPeriodBacVal).Set(n);
            (this[1] as CCollectionBacVal).ClearList();
            n = n.NextSibling;
            a = (XmlAttribute)n.Attributes.GetNamedItem("t");
            if (int.Parse(a.Value) == 27)
            {
                do
                {
                    CBacTimeValueBacVal listOfTimeValues = new CBacTimeValueBacVal();
                    listOfTimeValues.Set(n);
                    (this[1] as CCollectionBacVal).Add(listOfTimeValues);
                    n = n.NextSibling;
                    a = (XmlAttribute)n.Attributes.GetNamedItem("t");
                }
                while (int.Parse(a.Value) == 27);
            }
            (this[2] as CUnsignedBacVal).Set(n);

            isValid = true;
        }
        /// <summary>
        /// Makes a deep copy: the period and priority are copied into this instance's children
        /// through Set, and each time value is rebuilt with its copy constructor after the list is
        /// cleared.
        /// </summary>
        public void Set(CBacSpecialEventBacVal sebv)
        {
            log.Warn("[CBacVal1.cpp] CBacSpecialEventBacVal::Set(BACnetModel::CBacSpecialEventBacVal ");
            isValid = false;
            CBacPeriodBacVal copyPeriod = (CBacPeriodBacVal)(sebv[0]);
            (this[0] as CBacPeriodBacVal).Set(copyPeriod);
            (this[1] as CCollectionBacVal).ClearList();
            // The enumerator is walked by hand and disposed in finally, so it is released even if
            // a copy throws.
            IEnumerator<CBacVal> enum1 = (sebv[1] as CCollectionBacVal).GetEnumerator();
            try
            {
                for (; enum1.MoveNext();)
                {
                    ListOfTimeValues.Add(new CBacTimeValueBacVal((CBacTimeValueBacVal)enum1.Current));
                }
            }
            finally
            {
                if (enum1 != null)
                {
                    enum1.Dispose();
                }
            }
            CUnsignedBacVal copyPriority = (CUnsignedBacVal)(sebv[2]);
            (this[2] as CUnsignedBacVal).Set(copyPriority);

            isValid = true;
        }
        /// <summary>
        /// Dispatches on the exact runtime type, so a subclass of any listed type is not matched
        /// and falls to ArgumentException. A null argument raises NullReferenceException, and an
        /// XmlElement is parsed as XML.
        /// </summary>
        internal override void Set(Object val)
        {
            log.Warn("[CBacVal1.cpp] CBacSpecialEventBacVal::Set(Object ");
            if (val == null)
            {
                throw new NullReferenceException();
            }
            Type valType = val.GetType();
            if (valType == typeof(CBacSpecialEventBacVal))
            {
                Set((CBacSpecialEventBacVal)val);
            }
            else
            {
                if (valType == typeof(CBacPeriodBacVal))
                {
                    (this[0] as CBacPeriodBacVal).Set((CBacPeriodBacVal)(val));
                }
                else
                {
                    if (valType == typeof(CCollectionBacVal))
                    {
                        ListOfTimeValues.Set((CCollectionBacVal)(val));
                    }
                    else
                    {
                        if (valType == typeof(CUnsignedBacVal))
                        {
                            EventPriority.Set((CUnsignedBacVal)(val));
                        }
                        else
                        {
                            if (valType == typeof(XmlElement))
                            {
                                Set((XmlNode)(val));
                            }
                            else
                            {
                                throw new ArgumentException("Object is not     CBacSpecialEventBacVal, CBacPeriodBacVal or CUnsignedBacVal");
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Returns 0 for any argument, so every special event compares equal to everything.
        /// </summary>
        public override int CompareTo(Object obj)
        {
            log.Warn("[CBacVal1.cpp] CBacSpecialEventBacVal::CompareTo(Object ");
            return 0;
        }
        public override string ToString()
        {
            CUnsignedBacVal prio = (CUnsignedBacVal)(this[2]);
            CCollectionBacVal ltv = (CCollectionBacVal)(this[1]);
            return ((this[0] as CBacPeriodBacVal).ToString() + " / " + ltv.ToString()) + " / " + prio.ToString();
        }
        /// <summary>
        /// Writes "{period}{priority}{count}" followed by each time value's CSV; the period is
        /// written with its ToString, not its ExportToCSV. An event with priority 1 and no time
        /// values gives "{P}{1}{0}", P being the period's text.
        /// </summary>
        public override string ExportToCSV()
        {
            String sOut = "{";
            CBacPeriodBacVal thisPeriod = (CBacPeriodBacVal)(this[0]);
            sOut += thisPeriod.ToString();
            sOut += "}{";
            CUnsignedBacVal thisPriority = (CUnsignedBacVal)(this[2]);
            sOut += thisPriority.ToString();
            sOut += "}{";
            int n = (this[1] as CCollectionBacVal).Size;
            sOut += n.ToString();
            sOut += "}";
            n = 0;
            CCollectionBacVal thisTimeList = (CCollectionBacVal)(this[1]);
            if (0 < thisTimeList.Size)
            {
                do
                {
                    CCollectionBacVal tVal = (CCollectionBacVal)(this[1]);
                    sOut += tVal[n].ExportToCSV();
                    n++;
                    thisTimeList = (CCollectionBacVal)(this[1]);
                }
                while (n < thisTimeList.Size);
            }
            return sOut;
        }
        /// <summary>
        /// All "}" are dropped and the text is split on "{". The pieces are the part before the
        /// first brace, then period, priority, count and one piece per time value, each rewrapped
        /// in braces. "{P}{1}{2}{a}{b}" gives "", "P", "1", "2", "a", "b": period "{P}", priority
        /// "{1}", time values "{a}" and "{b}". Fewer than four pieces change nothing.
        /// </summary>
        public override void ImportFromCSV(String str)
        {
            log.Warn("[CBacVal1.cpp] CBacSpecialEventBacVal::ImportFromCSV(String ");
            String s = str.Replace("}", "");
            String[] sSplit = s.Split(new Char[] { '{' });
            if (sSplit.Length >= 4)
            {
                String p = "{";
                p += sSplit[1];
                p += "}";
                (this[0] as CBacPeriodBacVal).ImportFromCSV(p);
                String pr = "{";
                pr += sSplit[2];
                pr += "}";
                (this[2] as CUnsignedBacVal).ImportFromCSV(pr);
                // Count comes from the text; the list is cleared and n new time values are
                // imported and added in order.
                int n = (System.Int32.Parse(sSplit[3]));
                (this[1] as CCollectionBacVal).ClearList();
                s = "";
                int i = 0;
                if (0 < n)
                {
                    do
                    {
                        s = "{";
                        s += sSplit[i + 4];
                        s += "}";
                        CBacTimeValueBacVal timeValue = new CBacTimeValueBacVal();
                        timeValue.ImportFromCSV(s);
                        (this[1] as CCollectionBacVal).Add(timeValue);
                        i++;
                    }
                    while (i < n);
                }
            }
        }
        /// <summary>
        /// Builds one "n" element with a "t" attribute of this type, holding the period's first
        /// node, every node of the list's serialization and the priority's first node, in the order
        /// Set(XmlNode) expects. It is built under a "list" element and returned as that element's
        /// child list, which holds that single entry.
        /// </summary>
        public override XmlNodeList XMLSerialize(XmlDocument doc)
        {
            XmlNode n = doc.CreateElement("list");
            int i;
            XmlNode n1;

            n1 = doc.CreateElement("n");
            XmlAttribute a = doc.CreateAttribute("t");
            a.Value = ((int)BacStacType).ToString();
            n1.Attributes.Append(a);
            CBacPeriodBacVal period = (CBacPeriodBacVal)(this[0]);
            n1.AppendChild(period.XMLSerialize(doc)[0]);
            XmlNodeList lf = (this[1] as CCollectionBacVal).XMLSerialize(doc);
            // The count is taken before the loop because AppendChild moves a node out of its
            // former parent. When lf is a live child list it shrinks by one each pass, and lf[0]
            // is then the next node.
            i = (lf).Count;
            if (0 < i)
            {
                for (int ii = i; ii > 0; ii--)
                {
                    n1.AppendChild(lf[0]);
                }
            }
            CUnsignedBacVal priority = (CUnsignedBacVal)(this[2]);
            n1.AppendChild(priority.XMLSerialize(doc)[0]);
            n.AppendChild(n1);
            return n.ChildNodes;
        }
        /// <summary>
        /// This class overrides only the PropContents getter, so the assignment runs the inherited
        /// setter after Init has created the children.
        /// </summary>
        public unsafe CBacSpecialEventBacVal(tagBACSTAC_PROPERTY_CONTENTS* contents)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_SPECIAL_EVENT, false, false)
        {
            Init();
            PropContents = contents;
        }
        /// <summary>
        /// The base gets the source's isValid, and Set then ends by setting isValid to true.
        /// </summary>
        public CBacSpecialEventBacVal(CBacSpecialEventBacVal bacVal)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_SPECIAL_EVENT, bacVal.isValid, false)
        {
            log.Warn("[CBacVal1.cpp] CBacSpecialEventBacVal::CBacSpecialEventBacVal(CBacSpecialEventBacVal ");
            Init();
            Set(bacVal);
        }
        /// <summary>
        /// Null arguments throw ArgumentException; on success the list is left as Init made it.
        /// </summary>
        public CBacSpecialEventBacVal(CBacPeriodBacVal period, CUnsignedBacVal eventPriority)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_SPECIAL_EVENT, true, false)
        {
            log.Warn("[CBacVal1.cpp] CBacSpecialEventBacVal::CBacSpecialEventBacVal(CBacPeriodBacVal ,CUnsignedBacVal ");
            if (null == period)
            {
                throw new ArgumentException("period cannot be nullptr");
            }
            if (null == eventPriority)
            {
                throw new ArgumentException("eventPriority cannot be nullptr");
            }
            Init();
            (this[0] as CBacPeriodBacVal).Set(period);
            (this[2] as CUnsignedBacVal).Set(eventPriority);
        }
        public CBacSpecialEventBacVal()
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_SPECIAL_EVENT, true, false)
        {
            log.Warn("[CBacVal1.cpp] CBacSpecialEventBacVal::CBacSpecialEventBacVal( ");
            Init();

        }
        static CBacSpecialEventBacVal()
        {
            iEventPriority = 2;
            iListOfTimeValues = 1;
            iPeriod = 0;
            log = LogManager.GetLogger(typeof(CBacSpecialEventBacVal));
        }


    }

}
