/*
 * Holds a date whose year, month, day of month and day of week may each be a wildcard, and
 * converts it between native property contents, .NET DateTime, text, XML attributes and CSV. Each
 * part sits in a raw field where a sentinel value means unspecified. The nullable properties
 * translate between those sentinels and null and enforce the ranges, while PropContents and
 * WriteToLocation copy the raw fields to and from native memory. The Set overloads write through
 * the properties, mark the value valid and may fire a change event.
 */
using log4net;
using System;
using System.Globalization;
using System.Xml;

namespace BACnetModel
{
	[HumanTypeName("Date")]
	[Editable(true)]
	public class CDateBacVal : CBacVal
	{
		/// <summary>
		/// Raw parts as stored; the sentinels are 65535 for year, 0 for month, 255 for day of month
		/// and 0 for day of week (set in the static constructor).
		/// </summary>
		private uint year;

		private byte month;

		private byte dayOfMonth;

		private byte dayOfWeek;

		private static log4net.ILog log;

		public static uint YEAR_WILDCARD;

		public static uint YEAR_MAX;

		public static uint YEAR_MIN;

		public static uint MONTH_WILDCARD;

		public static uint MONTH_ODD;

		public static uint MONTH_EVEN;

		public static uint DAY_OF_MONTH_WILDCARD;

		public static uint LASTDAY_OF_MONTH;

		public static uint DAY_OF_WEEK_WILDCARD;

		public static uint LASTDAY_OF_WEEK;

		/// <summary>
		/// The getter hands out a newly allocated native contents block holding a newly allocated
		/// date block. The setter loads the raw fields from such a block without range checks.
		/// </summary>
		public unsafe override tagBACSTAC_PROPERTY_CONTENTS* PropContents
		{
			get
			{
				log.Warn("[CBacVal1.cpp] CDateBacVal::PropContents::get(void ");
				// If either allocation returns null, the getter returns null instead of a partly
				// filled block.
				tagBACSTAC_PROPERTY_CONTENTS* ptr = (tagBACSTAC_PROPERTY_CONTENTS*)Module1.@new((uint)sizeof(tagBACSTAC_PROPERTY_CONTENTS));
				tagBACSTAC_DATE* ptr2 = (tagBACSTAC_DATE*)Module1.@new((uint)sizeof(tagBACSTAC_DATE));
				if (ptr != null && ptr2 != null)
				{
					WriteToLocation(ptr2);
					ptr->datatype = bacType;
					ptr->content = ptr2;
					// Eight bytes matches what WriteToLocation writes: a 2-byte year, a 1-byte
					// month, a 1-byte day and a 4-byte day of week.
					ptr->length = 8u;
					ptr->elements = 1u;
					return ptr;
				}
				return null;
			}
			internal set
			{
				log.Warn("[CBacVal1.cpp] CDateBacVal::PropContents::set(BACSTAC_PROPERTY_CONTENTS * cont");
				// Validity is cleared first, so a null pointer, null content or another data type
				// leaves the value marked invalid with the old fields kept.
				isValid = false;
				if (value != null)
				{
					void* num = value->content;
					if (num != null && value->datatype == bacType)
					{
						tagBACSTAC_DATE* ptr = (tagBACSTAC_DATE*)num;
						year = ptr->year;
						month = ptr->month;
						dayOfMonth = ptr->dayOfMonth;
						dayOfWeek = ptr->dayOfWeek;
						isValid = true;
					}
				}
			}
		}

		/// <summary>
		/// Writes the fields in native date layout and returns false only for a null location; the
		/// wildcard year 65535 becomes -1 in the short slot.
		/// </summary>
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		internal unsafe override bool WriteToLocation(void* location)
		{
			log.Warn("[CBacVal1.cpp] CDateBacVal::WriteToLocation(void * location");
			if (location == null)
			{
				return false;
			}
			*(short*)location = (short)year;
			*(sbyte*)((byte*)location + 2) = (sbyte)month;
			*(sbyte*)((byte*)location + 3) = (sbyte)dayOfMonth;
			*(int*)((byte*)location + 4) = dayOfWeek;
			return true;
		}

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public static bool IsValidYear(uint _year)
		{
			// Unsigned subtraction makes one comparison cover both bounds: 1900 gives 0 and
			// passes, 2154 gives 254 and passes, while 1899 wraps to a huge value and fails, as
			// does the wildcard 65535.
			return _year - 1900u <= 254u;
		}

		public uint? Year
		{
			get
			{
				// The range test already rejects the wildcard, so out-of-range raw values loaded
				// from native memory also read as null.
				if (year - 1900u <= 254u)
				{
					uint num = year;
					if (num != YEAR_WILDCARD)
					{
						return num;
					}
				}
				return null;
			}
			set
			{
				// Null and the wildcard store the sentinel; any other year outside 1900..2154
				// throws and leaves the field unchanged.
				if (value.HasValue && value != YEAR_WILDCARD)
				{
					if (value.Value - 1900u > 254u)
					{
						throw new OblerioInvalidValueException("Year has to be unspecified or between " + 1900u + " - " + 2154u);
					}
					year = value.Value;
				}
				else
				{
					year = YEAR_WILDCARD;
				}
			}
		}

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public static bool IsValidMonth(uint _month)
		{
			// Months 1..14 pass, which admits the odd-month (13) and even-month (14) codes; 0
			// wraps and fails.
			return _month - 1u <= 13u;
		}

		public byte? Month
		{
			get
			{
				byte b = month;
				if (b - 1u <= 13u && b != MONTH_WILDCARD)
				{
					return month;
				}
				return null;
			}
			set
			{
				if (value.HasValue && value != MONTH_WILDCARD)
				{
					// A value of 0 never gets here because it equals the month wildcard, so only
					// 15..255 throw.
					if (value.Value - 1 > 13)
					{
						throw new OblerioInvalidValueException("Month has to be unspecified or between 1 and 14.");
					}
					month = value.Value;
				}
				else
				{
					month = (byte)MONTH_WILDCARD;
				}
			}
		}

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public static bool IsValidDayOfMonth(uint _dom)
		{
			// Days 1..32 pass, 32 being the last-day-of-month code.
			return _dom - 1u <= 31u;
		}

		public byte? DayOfMonth
		{
			get
			{
				byte b = dayOfMonth;
				if (b - 1u <= 31u && b != DAY_OF_MONTH_WILDCARD)
				{
					return dayOfMonth;
				}
				return null;
			}
			set
			{
				if (value.HasValue && value != DAY_OF_MONTH_WILDCARD)
				{
					// The wildcard here is 255, so 0 reaches this check, wraps to a huge unsigned
					// value and throws.
					if ((uint)(value.Value - 1) > 31u)
					{
						throw new OblerioInvalidValueException("DayOfMonth has to be unspecified or between 1 and " + 32u + ".");
					}
					dayOfMonth = value.Value;
				}
				else
				{
					dayOfMonth = (byte)DAY_OF_MONTH_WILDCARD;
				}
			}
		}

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public static bool IsValidDayOfWeek(uint _dow)
		{
			// Day of week runs 1 = Monday to 7 = Sunday, not the .NET numbering.
			return _dow - 1u <= 6u;
		}

		public byte? DayOfWeek
		{
			get
			{
				byte b = dayOfWeek;
				if (b - 1u <= 6u && b != DAY_OF_WEEK_WILDCARD)
				{
					return dayOfWeek;
				}
				return null;
			}
			set
			{
				if (value.HasValue && value != DAY_OF_WEEK_WILDCARD)
				{
					if (value.Value - 1 > 6)
					{
						throw new OblerioInvalidValueException("DayOfWeek has to be unspecified or between 1 and 7.");
					}
					dayOfWeek = value.Value;
				}
				else
				{
					dayOfWeek = (byte)DAY_OF_WEEK_WILDCARD;
				}
			}
		}

		public DateTime? DateTimeVal
		{
			get
			{
				// A DateTime needs all three calendar parts. Codes such as month 13 or day 32, or
				// an impossible day like 31 in a 30-day month, make the constructor throw, and the
				// catch turns that into null.
				if (!Year.HasValue || !Month.HasValue || !DayOfMonth.HasValue)
				{
					return null;
				}
				try
				{
					byte? b = DayOfWeek;
					if (b.HasValue)
					{
						byte? dayOfMonth = this.DayOfMonth;
						byte? month = this.Month;
						uint? year = this.Year;
						DateTime value = new DateTime((int)year.Value, month.Value, dayOfMonth.Value);
						// .NET numbers Monday..Saturday as 1..6 like the stored field but Sunday
						// as 0, so Sunday must be matched against 7. A stored weekday that
						// disagrees with the calendar yields null.
						if (value.DayOfWeek == System.DayOfWeek.Sunday)
						{
							if (DayOfWeek != 7)
							{
								return null;
							}
						}
						else if ((uint)value.DayOfWeek != DayOfWeek)
						{
							return null;
						}
					}
					byte? dayOfMonth2 = this.DayOfMonth;
					byte? month2 = this.Month;
					uint? year2 = this.Year;
					return new DateTime((int)year2.Value, month2.Value, dayOfMonth2.Value);
				}
				catch (Exception)
				{
					return null;
				}
			}
			set
			{
				// A null value leaves the stored date unchanged. Years outside 1900..2154 make the
				// Year setter throw.
				if (value.HasValue)
				{
					Year = (uint)value.Value.Year;
					Month = (byte)value.Value.Month;
					DayOfMonth = (byte)value.Value.Day;
					// Cleared first, then remapped from the .NET weekday to the 1..7 numbering.
					DayOfWeek = null;
					if (value.Value.DayOfWeek == System.DayOfWeek.Monday)
					{
						DayOfWeek = 1;
					}
					else if (value.Value.DayOfWeek == System.DayOfWeek.Tuesday)
					{
						DayOfWeek = 2;
					}
					else if (value.Value.DayOfWeek == System.DayOfWeek.Wednesday)
					{
						DayOfWeek = 3;
					}
					else if (value.Value.DayOfWeek == System.DayOfWeek.Thursday)
					{
						DayOfWeek = 4;
					}
					else if (value.Value.DayOfWeek == System.DayOfWeek.Friday)
					{
						DayOfWeek = 5;
					}
					else if (value.Value.DayOfWeek == System.DayOfWeek.Saturday)
					{
						DayOfWeek = 6;
					}
					else if (value.Value.DayOfWeek == System.DayOfWeek.Sunday)
					{
						DayOfWeek = 7;
					}
				}
			}
		}

		public override string XMLValue
		{
			get
			{
				// A wildcard part prints as '*', so year 2020, month 3, day 5 with a wildcard
				// weekday gives "2020-03-05-*".
				string text = ((dayOfMonth == DAY_OF_MONTH_WILDCARD) ? "*" : string.Format("{0:D2}", dayOfMonth));
				string text2 = ((month == MONTH_WILDCARD) ? "*" : string.Format("{0:D2}", month));
				string text3 = ((year == YEAR_WILDCARD) ? "*" : string.Format("{0:D4}", year));
				string text4 = ((dayOfWeek == DAY_OF_WEEK_WILDCARD) ? "*" : string.Format("{0:D1}", dayOfWeek));
				return string.Format("{0}-{1}-{2}-{3}", text3, text2, text, text4);
			}
		}

		/// <summary>
		/// Copying through the properties normalises the source: a raw month of 200 reads as null
		/// there and is stored here as the month wildcard.
		/// </summary>
		public void Set(CDateBacVal date)
		{
			log.Warn("[CBacVal1.cpp] CDateBacVal::Set(BACnetModel::CDateBacVal ");
			isValid = false;
			Year = date.Year;
			Month = date.Month;
			DayOfMonth = date.DayOfMonth;
			DayOfWeek = date.DayOfWeek;
			isValid = true;
			if (IsMofdifyEventAllowed())
			{
				FireChangeEvent(new ValueChgEventArgs(ValueChgEventArgs.E_REASON.VALUE, null));
			}
		}

		public void Set(string str)
		{
			log.Warn("[CBacVal1.cpp] CDateBacVal::Set(String ");
			// A string the current culture can parse as a date is taken whole, and its weekday is
			// computed. Anything else falls back to the part-by-part form below.
			if (DateTime.TryParse(str, out var result))
			{
				DateTimeVal = result;
			}
			else
			{
				try
				{
					// Splitting on ',' and '-' means no part can carry a minus sign.
					string[] array = str.Split(',', '-');
					System.Collections.IEnumerator enumerator = array.GetEnumerator();
					// Every part starts as a wildcard. A '*' or an omitted weekday leaves that
					// part unspecified.
					year = 65535u;
					month = 0;
					dayOfMonth = 255;
					dayOfWeek = 0;
					enumerator.MoveNext();
					if (enumerator.Current == null)
					{
						return;
					}
					string text = (string)enumerator.Current;
					if (text != "*")
					{
						Year = uint.Parse(text);
					}
					enumerator.MoveNext();
					if (enumerator.Current == null)
					{
						return;
					}
					text = (string)enumerator.Current;
					if (text != "*")
					{
						Month = (byte)uint.Parse(text);
					}
					enumerator.MoveNext();
					if (enumerator.Current == null)
					{
						return;
					}
					text = (string)enumerator.Current;
					if (text != "*")
					{
						DayOfMonth = (byte)uint.Parse(text);
					}
					// The weekday is optional, unlike year, month and day, which are read in that
					// fixed order.
					if (enumerator.MoveNext() && enumerator.Current != null)
					{
						text = (string)enumerator.Current;
						if (text != "*")
						{
							DayOfWeek = (byte)uint.Parse(text);
						}
						else
						{
							DayOfWeek = null;
						}
					}
				}
				catch (Exception ex)
				{
					// Parse and range errors from any part surface as this one exception type.
					// Parts set before the failure stay set.
					throw new OblerioAppException("Date in wrong format. " + Environment.NewLine + ex.Message);
				}
			}
			// Both parsing paths end as valid, and the change event fires only when
			// IsMofdifyEventAllowed permits.
			isValid = true;
			if (IsMofdifyEventAllowed())
			{
				FireChangeEvent(new ValueChgEventArgs(ValueChgEventArgs.E_REASON.VALUE, null));
			}
		}

		public void Set(XmlNode node)
		{
			log.Warn("[CBacVal1.cpp] CDateBacVal::Set(XmlNode ");
			// The date text is read from the "v" attribute and parsed by Set(string).
			XmlAttribute namedItem = (XmlAttribute)node.Attributes.GetNamedItem("v");
			if (namedItem == null)
			{
				throw new SetValueException("value attribute missing for <Real> node");
			}
			Set(namedItem.Value);
		}

		internal override void Set(object val)
		{
			log.Warn("[CBacVal1.cpp] CDateBacVal::Set(Object ");
			if (val == null)
			{
				throw new NullReferenceException();
			}
			// Dispatch compares the exact runtime type, so subclasses and XmlNode kinds other than
			// XmlElement fall through to the ArgumentException.
			Type type = val.GetType();
			if (type == typeof(CDateBacVal))
			{
				Set((CDateBacVal)val);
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
			throw new ArgumentException("Object is not string or CDateBacVal");
		}

		public override int CompareTo(object obj)
		{
			log.Warn("[CBacVal1.cpp] CDateBacVal::CompareTo(Object ");
			// Only an object of exactly this type is accepted; any other type throws.
			if (obj.GetType() == typeof(CDateBacVal))
			{
				CDateBacVal cDateBacVal = obj as CDateBacVal;
				// Compares raw fields in the order year, month, day, weekday, so wildcards order
				// by their sentinels. A wildcard year (65535) sorts after every real year, while a
				// wildcard month (0) sorts before January.
				uint num = year;
				uint num2 = cDateBacVal.year;
				if (num < num2)
				{
					return -1;
				}
				if (num > num2)
				{
					return 1;
				}
				byte b = month;
				byte b2 = cDateBacVal.month;
				if (b < b2)
				{
					return -1;
				}
				if (b > b2)
				{
					return 1;
				}
				byte b3 = dayOfMonth;
				byte b4 = cDateBacVal.dayOfMonth;
				if (b3 < b4)
				{
					return -1;
				}
				if (b3 > b4)
				{
					return 1;
				}
				byte b5 = dayOfWeek;
				byte b6 = cDateBacVal.dayOfWeek;
				if (b5 < b6)
				{
					return -1;
				}
				if (b5 > b6)
				{
					return 1;
				}
				return 0;
			}
			throw new ArgumentException("Object is not CDateBacVal");
		}

		public override string ToString()
		{
			if (DateTimeVal.HasValue)
			{
				// With a concrete weekday the culture's long date pattern is used; otherwise it
				// falls back to the same '*' form as XMLValue.
				if (dayOfWeek != 0)
				{
					return string.Format("{0:D}", DateTimeVal.Value);
				}
				string text = ((dayOfMonth == DAY_OF_MONTH_WILDCARD) ? "*" : string.Format("{0:D2}", dayOfMonth));
				string text2 = ((month == MONTH_WILDCARD) ? "*" : string.Format("{0:D2}", month));
				string text3 = ((year == YEAR_WILDCARD) ? "*" : string.Format("{0:D4}", year));
				string text4 = ((dayOfWeek == DAY_OF_WEEK_WILDCARD) ? "*" : string.Format("{0:D1}", dayOfWeek));
				return string.Format("{0}-{1}-{2}-{3}", text3, text2, text, text4);
			}
			string text5 = ((dayOfMonth == DAY_OF_MONTH_WILDCARD) ? "*" : string.Format("{0:D2}", dayOfMonth));
			string text6 = ((month == MONTH_WILDCARD) ? "*" : string.Format("{0:D2}", month));
			string text7 = ((year == YEAR_WILDCARD) ? "*" : string.Format("{0:D4}", year));
			string text8 = ((dayOfWeek == DAY_OF_WEEK_WILDCARD) ? "*" : string.Format("{0:D1}", dayOfWeek));
			return string.Format("{0}-{1}-{2}-{3}", text7, text6, text5, text8);
		}

		public override string ExportToCSV()
		{
			// Wraps the text in braces, e.g. "{2020-03-05-*}".
			string text = "{";
			text = text + ToString() + "}";
			return text;
		}

		public override void ImportFromCSV(string str)
		{
			log.Warn("[CBacVal1.cpp] CDateBacVal::ImportFromCSV(String ");
			// Input needs exactly one '{'; the text after it is parsed, and other shapes are
			// ignored without error.
			string[] array = str.Replace("}", "").Split('{');
			if (array.Length == 2)
			{
				Set(array[1]);
			}
		}

		/// <summary>
		/// Created as not valid, so validity comes only from whether the native contents are
		/// accepted.
		/// </summary>
		public unsafe CDateBacVal(tagBACSTAC_PROPERTY_CONTENTS* contents)
			: base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_DATE, false, true)
		{
			PropContents = contents;
		}

		public CDateBacVal(CDateBacVal bacVal)
			: base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_DATE, bacVal.isValid, true)
		{
			Set(bacVal);
		}

		/// <summary>
		/// Goes through the range-checked setters, so out-of-range parts throw. A month or weekday
		/// of 0 and a day of 255 become wildcards.
		/// </summary>
		public CDateBacVal(uint year, byte month, byte dayOfMonth, byte dayOfWeek)
			: base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_DATE, true, true)
		{
			log.Warn("[CBacVal1.cpp] CDateBacVal::CDateBacVal(unsigned int _year,unsigned char _month,unsigned char _dayOfMonth,unsigned char _dayOfWeek");
			Year = year;
			Month = month;
			DayOfMonth = dayOfMonth;
			DayOfWeek = dayOfWeek;
		}

		public CDateBacVal(string str)
			: base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_DATE, true, true)
		{
			Set(str);
		}

		public CDateBacVal()
			: base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_DATE, true, true)
		{
		}

		/// <summary>
		/// Maps the .NET weekday to a three-letter name, with "XXX" for any undefined enum value.
		/// </summary>
		public static string ConvertDayOfWeekToStr(System.DayOfWeek dow)
		{
			return dow switch
			{
				System.DayOfWeek.Sunday => "Sun", 
				System.DayOfWeek.Monday => "Mon", 
				System.DayOfWeek.Tuesday => "Tue", 
				System.DayOfWeek.Wednesday => "Wed", 
				System.DayOfWeek.Thursday => "Thu", 
				System.DayOfWeek.Friday => "Fri", 
				System.DayOfWeek.Saturday => "Sat", 
				_ => "XXX", 
			};
		}

		/// <summary>
		/// Matching is exact and case-sensitive; any other text throws.
		/// </summary>
		public static System.DayOfWeek ConvertStrToDayOfWeek(string dowstr)
		{
			log.Warn("[CBacVal1.cpp] CDateBacVal::ConvertStrToDayOfWeek(String ");
			if (dowstr.Equals("Mon"))
			{
				return System.DayOfWeek.Monday;
			}
			if (dowstr.Equals("Tue"))
			{
				return System.DayOfWeek.Tuesday;
			}
			if (dowstr.Equals("Wed"))
			{
				return System.DayOfWeek.Wednesday;
			}
			if (dowstr.Equals("Thu"))
			{
				return System.DayOfWeek.Thursday;
			}
			if (dowstr.Equals("Fri"))
			{
				return System.DayOfWeek.Friday;
			}
			if (dowstr.Equals("Sat"))
			{
				return System.DayOfWeek.Saturday;
			}
			if (dowstr.Equals("Sun"))
			{
				return System.DayOfWeek.Sunday;
			}
			throw new ArgumentException("Cannot convert String to DayOfWeek");
		}

		/// <summary>
		/// Uses the same 1 = Mon .. 7 = Sun numbering as the stored weekday.
		/// </summary>
		public static int ConvertStrToDOWInt(string dowstr)
		{
			log.Warn("[CBacVal1.cpp] CDateBacVal::ConvertStrToDOWInt(String ");
			if (dowstr.Equals("Mon"))
			{
				return 1;
			}
			if (dowstr.Equals("Tue"))
			{
				return 2;
			}
			if (dowstr.Equals("Wed"))
			{
				return 3;
			}
			if (dowstr.Equals("Thu"))
			{
				return 4;
			}
			if (dowstr.Equals("Fri"))
			{
				return 5;
			}
			if (dowstr.Equals("Sat"))
			{
				return 6;
			}
			if (dowstr.Equals("Sun"))
			{
				return 7;
			}
			throw new ArgumentException("Cannot convert DOW-String to int");
		}

		/// <summary>
		/// Any value outside 1..7, including the weekday wildcard 0, gives "---".
		/// </summary>
		public static string ConvertIntToDOWStr(int dow)
		{
			return dow switch
			{
				1 => "Mon", 
				2 => "Tue", 
				3 => "Wed", 
				4 => "Thu", 
				5 => "Fri", 
				6 => "Sat", 
				7 => "Sun", 
				_ => "---", 
			};
		}

		/// <summary>
		/// Resets all four parts to their wildcard sentinels after the base reset.
		/// </summary>
		protected override void Init()
		{
			log.Warn("[CBacVal1.cpp] CDateBacVal::Init( ");
			base.Init();
			year = 65535u;
			month = 0;
			dayOfMonth = 255;
			dayOfWeek = 0;
		}

		/// <summary>
		/// The range checks use literal bounds, so YEAR_MIN and YEAR_MAX only mirror them; changing
		/// these fields does not move the checks.
		/// </summary>
		static CDateBacVal()
		{
			LASTDAY_OF_WEEK = 7u;
			LASTDAY_OF_MONTH = 32u;
			MONTH_EVEN = 14u;
			MONTH_ODD = 13u;
			YEAR_MIN = 1900u;
			YEAR_MAX = 2154u;
			log = LogManager.GetLogger(typeof(CDateBacVal));
			YEAR_WILDCARD = 65535u;
			MONTH_WILDCARD = 0u;
			DAY_OF_MONTH_WILDCARD = 255u;
			DAY_OF_WEEK_WILDCARD = 0u;
		}
	}
}
