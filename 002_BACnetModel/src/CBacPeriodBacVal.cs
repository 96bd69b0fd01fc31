/*
 * Wraps a choice whose single child, read back as this[0], is either an object identifier or a
 * calendar entry, picked by a data-type tag. The tag comes from the first int of native contents,
 * the "t" attribute of an XML node, or the "{tag}" prefix of CSV text. Native writing and XML
 * output delegate straight to that child, while CSV output puts the tag before it. Choosing the
 * object-identifier form through ChoiceValueType also sets the identifier's object type to
 * CALENDAR.
 */
using System;
using System.Runtime.InteropServices;
using System.Xml;

using log4net;

namespace BACnetModel
{
    [HumanTypeName("Bac Period")]
    public class CBacPeriodBacVal : CChoiceBacVal
    {
        /// <summary>
        /// The getter returns null on every call, so native output goes through WriteToLocation
        /// instead. The setter clears isValid first and sets it again only after an accepted tag
        /// has built a child. A null pointer or any other tag leaves it false, and any other tag
        /// also passes "Invalid datatype" to CComm.Msg.
        /// </summary>
        public override unsafe tagBACSTAC_PROPERTY_CONTENTS* PropContents
        {
            get
            {
                log.Warn("[CBacVal1.cpp] CBacPeriodBacVal::PropContents::get(void ");
                return null;
            }
            internal set
            {
                log.Warn("[CBacVal1.cpp] CBacPeriodBacVal::PropContents::set(BACSTAC_PROPERTY_CONTENTS * cont");
                isValid = false;
                if (value != null)
                {
                    // Reads the tag as the first four bytes of the structure, which relies on the
                    // datatype field sitting at offset 0.
                    switch (*((int*)(value)))
                    {
                        case (int)BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_OBJECT_ID:
                        case (int)BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_CALENDAR_ENTRY:
                            {
                                switch (*((int*)(value)))
                                {
                                    case (int)BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_OBJECT_ID:
                                        {
                                            Value = new CObjIdentifierBacVal();
                                            break;
                                        }
                                    case (int)BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_CALENDAR_ENTRY:
                                        {
                                            Value = new CCalendarEntryBacVal();
                                            break;
                                        }
                                }
                                (((CountChilds > 0) ? this[0] : null)).PropContents = value;
                                isValid = true;
                                break;
                            }
                        default:
                            {
                                CComm.Msg(this, "Invalid datatype");
                                break;
                            }
                    }
                }

            }
        }
        /// <summary>
        /// After the base installs the chosen child, an object-identifier child has its first
        /// element, the object type, set to CALENDAR, so a calendar reference starts out pointing
        /// at a calendar object.
        /// </summary>
        public override object ChoiceValueType
        {
            set
            {
                log.Warn("[CBacVal1.cpp] CBacPeriodBacVal::ChoiceValueType::set(Object ");
                base.ChoiceValueType = value;
                if (BMTools.IsType((new Func<CBacVal>(delegate { if (CountChilds > 0) { return this[0]; } else { return null; } }))(), typeof(CObjIdentifierBacVal)))
                {
                    ((CObjTypeBacVal)(((CountChilds > 0) ? this[0] : null) as CObjIdentifierBacVal)[0]).Set(E_OBJS.CALENDAR);
                }
            }
        }
        /// <summary>
        /// Writes nothing of its own; the caller places the choice tag first, as the special event
        /// writer does at offset 0 with this data from offset 4.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal override unsafe bool WriteToLocation(void* location)
        {
            return ((CountChilds > 0) ? this[0] : null).WriteToLocation(location);
        }
        /// <summary>
        /// The "t" attribute is parsed as an int and cast to the data type. Only OBJECT_ID and
        /// CALENDAR_ENTRY build a child, which then reads the same node; any other value throws
        /// SetValueException naming the number.
        /// </summary>
        public override void Set(XmlNode node)
        {
            log.Warn("[CBacVal1.cpp] CBacPeriodBacVal::Set(System::Xml::XmlNode ");
            switch (((BACSTAC_DATA_TYPE)(int.Parse((((XmlAttribute)((node.Attributes.GetNamedItem("t"))))).Value))))
            {
                case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_OBJECT_ID:
                    {
                        Value = new CObjIdentifierBacVal();
                        (((CountChilds > 0) ? this[0] : null) as CObjIdentifierBacVal).Set(node);
                        break;
                    }
                case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_CALENDAR_ENTRY:
                    {
                        Value = new CCalendarEntryBacVal();
                        ((Value as CCalendarEntryBacVal)).Set(node);
                        break;
                    }
                default:
                    {
                        throw new SetValueException("Invalid Datatype" + ((int)(((BACSTAC_DATA_TYPE)(int.Parse((((XmlAttribute)((node.Attributes.GetNamedItem("t"))))).Value))))).ToString());
                    }
            }
        }
        public override XmlNodeList XMLSerialize(XmlDocument doc)
        {
            return ((CountChilds > 0) ? this[0] : null).XMLSerialize(doc);
        }
        public unsafe CBacPeriodBacVal(tagBACSTAC_PROPERTY_CONTENTS* contents)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_INVALID, typeof(E_PERIOD_VAL))
        {
            PropContents = contents;
        }
        /// <summary>
        /// Copies by handing the other period's child, or null when it has none, to Set rather than
        /// the period itself.
        /// </summary>
        public CBacPeriodBacVal(CBacPeriodBacVal prbval)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_INVALID, typeof(E_PERIOD_VAL))
        {

            Set(((prbval.CountChilds > 0) ? prbval[0] : null));
        }
        public CBacPeriodBacVal(CBacVal bval)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_INVALID, typeof(E_PERIOD_VAL))
        {

            Set(bval);
        }
        public CBacPeriodBacVal()
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_INVALID, typeof(E_PERIOD_VAL))
        {

        }
        /// <summary>
        /// With a child of type T the output is "{T}" followed directly by the child's own CSV
        /// text; ImportFromCSV uses T to rebuild the child.
        /// </summary>
        public override string ExportToCSV()
        {
            String sOut = "{";
            sOut += ((int)(((CountChilds > 0) ? this[0] : null).BacStacType)).ToString();
            sOut += "}";
            return sOut + ((CountChilds > 0) ? this[0] : null).ExportToCSV();
        }
        /// <summary>
        /// All "}" are removed and the rest is split on "{". So "{T}{a}{b}" becomes "{T{a{b",
        /// giving pieces "", "T", "a", "b"; T picks the child type and "{a}{b}" is rebuilt for the
        /// child. Input with fewer than two pieces changes nothing.
        /// </summary>
        public override void ImportFromCSV(String str)
        {
            log.Warn("[CBacVal1.cpp] CBacPeriodBacVal::ImportFromCSV(String ");
            String s = str.Replace("}", "");
            String[] sSplit = s.Split(new Char[] { '{' });
            if (sSplit.Length >= 2)
            {
                Type tType = CBacValFactory.TypeOfBacVal((BACSTAC_DATA_TYPE)(System.Int32.Parse(sSplit[1])));
                ChoiceValueType = tType;
                s = "";
                int n = 2;
                if (2 < sSplit.Length)
                {
                    do
                    {
                        s += "{";
                        s += sSplit[n];
                        s += "}";
                        n++;
                    }
                    while (n < sSplit.Length);
                }
                ((CountChilds > 0) ? this[0] : null).ImportFromCSV(s);
            }
        }
        /// <summary>
        /// The ValueDataTypeAttribute on each member names the child class for that choice. The
        /// numbers 0 and 1 are also the tags CBacSpecialEventBacVal.WriteToLocation writes before
        /// the period.
        /// </summary>
        public enum E_PERIOD_VAL : int
        {
            [ValueDataTypeAttribute(typeof(CObjIdentifierBacVal))]    CalendarReference = 1,
            [ValueDataTypeAttribute(typeof(CCalendarEntryBacVal))]    CalendarEntry = 0
        }

    }


}
