/*
 * Models a calendar entry as a choice that holds one child value: a date, a date range or a
 * CWeekNDayBacVal, matching the three E_CALENDAR_ENTRY members. XML and CSV input read a numeric
 * BACSTAC type code to pick the child class, then pass the remaining data to that child. Export
 * writes the code first and the child's text after it. For the native side, PropContents allocates
 * a header and a 20-byte buffer, and WriteToLocation fills that buffer with a tag followed by the
 * child's own layout.
 */
using System;
using System.Xml;
using System.Runtime.InteropServices;

namespace BACnetModel
{
	[HumanTypeName("Calendar Entry")]
	[Editable(true)]
	public class CCalendarEntryBacVal : CChoiceBacVal
	{
		protected override void Init()
		{
            log.Warn("[CBacVal1.cpp] CCalendarEntryBacVal::Init( ");
            base.Init();
            // The default child type is a date, which matches the first enum member, E_DATE.
            base.ChoiceValueType = typeof(CDateBacVal);
		}

        public override unsafe tagBACSTAC_PROPERTY_CONTENTS* PropContents
        {
            get
            {
                log.Warn("[CBacVal1.cpp] CCalendarEntryBacVal::PropContents::get( ");
                // Each read allocates a new header and a new 20-byte entry buffer, and on success
                // both go to the caller. If WriteToLocation fails, both are deleted and null is
                // returned.
                tagBACSTAC_PROPERTY_CONTENTS* contents = (tagBACSTAC_PROPERTY_CONTENTS*)Module1.@new((uint)sizeof(tagBACSTAC_PROPERTY_CONTENTS));
                tagBACSTAC_CALENDAR_ENTRY* calendarEntryPtr = (tagBACSTAC_CALENDAR_ENTRY*)Module1.@new(20);
                if (contents != null && calendarEntryPtr != null)
                {
                    // After a successful write, the header gets the bac type at offset 0, the
                    // buffer pointer at 4, the buffer size 20 at 8 and the value 1 at 12.
                    if (!this.WriteToLocation(calendarEntryPtr))
                    {
                        Module1.delete(calendarEntryPtr);
                        Module1.delete(contents);
                        return null;
                    }
                    *(int*)contents = (int)this.bacType;
                    *(int*)((byte*)contents + 4) = (int)calendarEntryPtr;
                    *(int*)((byte*)contents + 8) = 20;
                    *(int*)((byte*)contents + 12) = 1;
                    return contents;
                }
                return null;
            }
        }

		public override void Set(XmlNode node)
		{
            log.Warn("[CBacVal1.cpp] CCalendarEntryBacVal::Set(System::Xml::XmlNode ");
            XmlNode child = node.ChildNodes[0];
            // The t attribute of the first child element holds the type code that selects the
            // child class. isValid stays false if parsing throws or if the code matches none of
            // the three cases.
            BACSTAC_DATA_TYPE bacType = (BACSTAC_DATA_TYPE)int.Parse(child.Attributes.GetNamedItem("t").Value);
            this.isValid = false;
            switch (bacType)
            {
				case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_DATE:
					base.Value = new CDateBacVal();
					((this.CountChilds > 0) ? this[0] : null).Set(child);
					break;
				case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_DATE_RANGE:
					base.Value = new CDateRangeBacVal();
					base.Value.Set(child);
					break;
				case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_WEEK_N_DAY:
					base.Value = new CWeekNDayBacVal();
					base.Value.Set(child);
					break;
				default:
					throw new OblerioXMLDeserializeException("Invalid datatype for CalendarEntry element");
            }
            this.isValid = true;
		}

        [return: MarshalAs(UnmanagedType.U1)]
        internal override unsafe bool WriteToLocation(void* location)
        {
            log.Warn("[CBacVal1.cpp] CCalendarEntryBacVal::WriteToLocation(void * location");
            if (location == null)
            {
                return false;
            }
            // Child 0 is the current choice, and its BacStac type picks the leading int tag: 0 for
            // date, 1 for date range, 2 for CWeekNDayBacVal, the same order as E_CALENDAR_ENTRY.
            // The child's bytes follow at offset 4, so a 16-byte date range fills bytes 4 to 19 of
            // the 20-byte buffer.
            CBacVal entry = (this.CountChilds > 0) ? this[0] : null;
            BACSTAC_DATA_TYPE bACSTAC_DATA_TYPE = entry.BacStacType;
            switch (bACSTAC_DATA_TYPE)
            {
				case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_DATE:
					*(int*)location = 0;
					base.Value.WriteToLocation((byte*)location + 4);
					break;
				case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_DATE_RANGE:
					*(int*)location = 1;
					base.Value.WriteToLocation((byte*)location + 4);
					break;
				case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_WEEK_N_DAY:
					*(int*)location = 2;
					base.Value.WriteToLocation((byte*)location + 4);
					break;
				default:
					// A child of any other type makes the write fail, and PropContents turns that
					// failure into a null result.
					return false;
            }
            return true;
		}

        public unsafe CCalendarEntryBacVal(tagBACSTAC_PROPERTY_CONTENTS* contents)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_CALENDAR_ENTRY, typeof(CCalendarEntryBacVal.E_CALENDAR_ENTRY))
        {
            PropContents = contents;
        }

        public CCalendarEntryBacVal(CCalendarEntryBacVal calval)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_CALENDAR_ENTRY, typeof(CCalendarEntryBacVal.E_CALENDAR_ENTRY))
        {
            // Copies only the other entry's current child value, or passes null when that entry
            // has none.
            base.Set(calval.CountChilds > 0 ? calval[0] : null);
        }

        public CCalendarEntryBacVal(CBacVal bval)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_CALENDAR_ENTRY, typeof(CCalendarEntryBacVal.E_CALENDAR_ENTRY))
        {
            base.Set(bval);
        }

        public CCalendarEntryBacVal()
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_CALENDAR_ENTRY, typeof(CCalendarEntryBacVal.E_CALENDAR_ENTRY))
        {
        }

        public override string ExportToCSV()
        {
            // The output is the child's type code in braces followed by the child's own CSV, so a
            // date range child gives "{code}{start}{end}".
            string res = "{";
            CBacVal bval = (this.CountChilds > 0) ? this[0] : null;
            res = res + ((int)bval.BacStacType).ToString();
            res += "}";
            CBacVal bval2 = (this.CountChilds > 0) ? this[0] : null;
            return res + bval2.ExportToCSV();
        }

        public override void ImportFromCSV(string str)
        {
            log.Warn("[CBacVal1.cpp] CCalendarEntryBacVal::ImportFromCSV(String ");
            // Given "{c}{a}{b}", removing '}' gives "{c{a{b", and splitting on '{' gives ["", "c",
            // "a", "b"]. vals[1] is the type code, and the loop rebuilds "{a}{b}" for the child.
            // Input with fewer than two parts is ignored.
            string data = str.Replace("}", "");
            string[] vals;
            vals = data.Split(new char[] { '{' });
            if (vals.Length >= 2)
            {
                BACSTAC_DATA_TYPE bType = (BACSTAC_DATA_TYPE)int.Parse(vals[1]);
                Type t = CBacValFactory.TypeOfBacVal(bType);
                // ChoiceValueType is set to the class the factory maps the code to, before child 0
                // is fetched and given the rebuilt text.
                base.ChoiceValueType = t;
                data = "";
                for (int i = 2; i < vals.Length; i++)
                {
                    data += "{";
                    data += vals[i];
                    data += "}";
                }
                CBacVal bval = (this.CountChilds > 0) ? this[0] : null;
                bval.ImportFromCSV(data);
            }
        }

		/// <summary>
		/// Member order matches the tags WriteToLocation writes (0, 1, 2), and each ValueDataType
		/// names the child class for that choice.
		/// </summary>
		public enum E_CALENDAR_ENTRY
		{
			[ValueDataType(typeof(CDateBacVal))]
			E_DATE,
			[ValueDataType(typeof(CDateRangeBacVal))]
			DATERANGE,
			[ValueDataType(typeof(CWeekNDayBacVal))]
			WEEKNDAY
		}
	}
}
