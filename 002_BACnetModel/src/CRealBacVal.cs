/*
 * Holds a real number as a double and hands it to native code as a 4-byte float through
 * PropContents and WriteToLocation. Set(object) routes each accepted input to Set(double), which
 * stores the value and raises the change event. XML text uses en-US formatting, while CSV text
 * uses the current culture.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Xml;
using log4net;

namespace BACnetModel
{
	[Editable(true)]
	[HumanTypeName("Real")]
	public class CRealBacVal : CBacVal
	{
		private double value;

		private static ILog log = LogManager.GetLogger(typeof(CRealBacVal));

		public static BACSTAC_DATA_TYPE BacStacType => (BACSTAC_DATA_TYPE)4;

		public override unsafe tagBACSTAC_PROPERTY_CONTENTS* PropContents
		{
			// Each read allocates a new header and a 4-byte buffer holding one float element. If
			// either allocation returns null, the getter returns null.
			get
			{
				log.Warn("[CBacVal1.cpp] CRealBacVal::PropContents::get(void ");
				tagBACSTAC_PROPERTY_CONTENTS* ptr = (tagBACSTAC_PROPERTY_CONTENTS*)Module1.@new((uint)sizeof(tagBACSTAC_PROPERTY_CONTENTS));
				float* ptr2 = (float*)Module1.@new(4u);
				if (ptr != null && ptr2 != null)
				{
					WriteToLocation(ptr2);
					ptr->datatype = bacType;
					ptr->content = ptr2;
					ptr->length = 4;
					ptr->elements = 1;
					return ptr;
				}
				return null;
			}
		}

		public unsafe CRealBacVal(tagBACSTAC_PROPERTY_CONTENTS* contents)
			: base((BACSTAC_DATA_TYPE)4, false, true)
		{
			PropContents = contents;
		}

		public CRealBacVal(double val)
			: base((BACSTAC_DATA_TYPE)4, true, true)
		{
			value = val;
		}

		public CRealBacVal(CRealBacVal val)
			: base((BACSTAC_DATA_TYPE)4, val.isValid, true)
		{
			value = val.value;
		}

		public CRealBacVal()
			: base((BACSTAC_DATA_TYPE)4, true, true)
		{
			value = 0.0;
		}

		/// <summary>
		/// Plain strings are parsed with the current culture, unlike XML input, which uses en-US.
		/// </summary>
		internal override void Set(object val)
		{
			log.Warn("[CBacVal1.cpp] CRealBacVal::Set(Object ");
			if (val == null)
			{
				throw new NullReferenceException();
			}
			Type type = val.GetType();
			if (type == typeof(CRealBacVal))
			{
				CRealBacVal cRealBacVal = (CRealBacVal)val;
				Set(cRealBacVal.value);
			}
			else if (type == typeof(double))
			{
				Set((double)val);
			}
			else if (type == typeof(XmlElement))
			{
				Set((XmlNode)val);
			}
			else
			{
				if (type != typeof(string))
				{
					throw new SetValueException("cannot set value in generic double");
				}
				Set(double.Parse((string)val));
			}
		}

		[return: MarshalAs(UnmanagedType.U1)]
		internal override unsafe bool WriteToLocation(void* location)
		{
			log.Warn("[CBacVal1.cpp] CRealBacVal::WriteToLocation(void * location");
			if (location == null)
			{
				return false;
			}
			// Narrowing to float loses precision, and magnitudes beyond float range become
			// infinity, e.g. 1e40 is written as positive infinity.
			float* ptr = (float*)location;
			*ptr = (float)value;
			return true;
		}

		public void Set(XmlNode node)
		{
			log.Warn("[CBacVal1.cpp] CRealBacVal::Set(XmlNode ");
			XmlAttribute xmlAttribute = (XmlAttribute)node.Attributes.GetNamedItem("v");
			if (xmlAttribute == null)
			{
				throw new SetValueException("value attribute missing for <Real> node");
			}
			// A fixed en-US culture makes "1.5" parse the same way on any machine.
			System.Globalization.CultureInfo provider = new System.Globalization.CultureInfo("en-us", useUserOverride: false);
			Set(double.Parse(xmlAttribute.Value, provider));
		}

		/// <summary>
		/// Only an exact CRealBacVal can be compared, and double.CompareTo orders NaN below every
		/// number.
		/// </summary>
		public override int CompareTo(object obj)
		{
			log.Warn("[CBacVal1.cpp] CRealBacVal::CompareTo(Object ");
			if (obj.GetType() == typeof(CRealBacVal))
			{
				CRealBacVal cRealBacVal = obj as CRealBacVal;
				return value.CompareTo(cRealBacVal.value);
			}
			throw new ArgumentException("object is not a CBacVal");
		}

		public void Set(CRealBacVal val)
		{
			Set(val.value);
		}

		/// <summary>
		/// IsValid is false only while the field changes. The event is raised even when the value
		/// is unchanged, and it carries the previous value.
		/// </summary>
		public void Set(double val)
		{
			this.IsValid = false;
			double num = value;
			value = val;
			this.IsValid = true;
			object newValue = num;
			if (IsMofdifyEventAllowed())
			{
				FireChangeEvent(new ValueChgEventArgs(ValueChgEventArgs.E_REASON.VALUE, newValue));
			}
		}

		public double Get()
		{
			return value;
		}

		[SpecialName]
		public CRealBacVal op_Assign(double val)
		{
			Set(val);
			return this;
		}

		public override string ToString()
		{
			return value.ToString();
		}

		public override string ExportToCSV()
		{
			string text = "{";
			double num = value;
			text += num.ToString();
			return text + "}";
		}

		/// <summary>
		/// "{2.5}" splits into "" and "2.5". The text then goes through Set(object), so it is
		/// parsed with the current culture, like ExportToCSV writes it.
		/// </summary>
		public override void ImportFromCSV(string str)
		{
			log.Warn("[CBacVal1.cpp] CRealBacVal::ImportFromCSV(String ");
			string[] array = str.Replace("}", "").Split('{');
			if (array.Length == 2)
			{
				Set(array[1]);
			}
		}

		public override string XMLValue
		{
			get
			{
				System.Globalization.CultureInfo cultureInfo = System.Globalization.CultureInfo.GetCultureInfo("en-us");
				double num = value;
				return num.ToString(cultureInfo);
			}
		}
	}
}
