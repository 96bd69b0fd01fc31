/*
 * Holds a BACnet boolean as a managed bool and converts it to and from native contents (a 4-byte
 * int, nonzero meaning true), the XML "v" attribute ("1"/"0") and the CSV form "{True}". Every set
 * path ends in Set(bool), which raises the change event when allowed.
 */
using System;
using System.Runtime.InteropServices;
using System.Xml;
using log4net;

namespace BACnetModel
{
	[Editable(true)]
	[HumanTypeName("Boolean")]
	public class CBoolBacVal : CBacVal
	{
		private bool value;

		private static ILog log = LogManager.GetLogger(typeof(CBoolBacVal));

		public override unsafe tagBACSTAC_PROPERTY_CONTENTS* PropContents
		{
			get
			{
				// A contents struct and a 4-byte buffer are allocated and linked together; if
				// either allocation returns null, the result is null.
				tagBACSTAC_PROPERTY_CONTENTS* ptr = (tagBACSTAC_PROPERTY_CONTENTS*)Module1.@new((uint)sizeof(tagBACSTAC_PROPERTY_CONTENTS));
				int* ptr2 = (int*)Module1.@new(4u);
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

		public unsafe CBoolBacVal(tagBACSTAC_PROPERTY_CONTENTS* contents)
			: base((BACSTAC_DATA_TYPE)1, false, true)
		{
			// Null contents or null content give false; otherwise the first 4 bytes are read as an
			// int, and any nonzero value means true.
			value = contents != null && contents->content != null && *(int*)contents->content != 0;
		}

		public CBoolBacVal(bool val)
			: base((BACSTAC_DATA_TYPE)1, true, true)
		{
			value = val;
		}

		public CBoolBacVal(CBoolBacVal val) : this(val.value) { }

		public CBoolBacVal() : this(false) { }

		internal override void Set(object val)
		{
			if (val == null)
			{
				throw new NullReferenceException();
			}
			Type type = val.GetType();
			// The type is matched exactly, so a subclass of CBoolBacVal or any unlisted type ends
			// in SetValueException.
			if (type == typeof(CBoolBacVal))
				Set(((CBoolBacVal)val).value);
			else if (type == typeof(bool))
				Set((bool)val);
			else if (type == typeof(XmlElement))
				Set((XmlNode)val);
			else if (type == typeof(string))
				Set(ParseBool((string)val));
			else
				throw new SetValueException("cannot set value in generic bool");
		}

		private static bool ParseBool(string s)
		{
			s = s.Trim();
			if (s == "1") return true;
			if (s == "0") return false;
			// After trimming, "1" and "0" are tried first; anything else goes to bool.Parse, which
			// takes "True"/"false" in any case and throws FormatException otherwise.
			return bool.Parse(s);
		}

		[return: MarshalAs(UnmanagedType.U1)]
		internal override unsafe bool WriteToLocation(void* location)
		{
			if (location == null)
			{
				return false;
			}
			*(int*)location = value ? 1 : 0;
			return true;
		}

		public void Set(XmlNode node)
		{
			XmlAttribute xmlAttribute = (XmlAttribute)node.Attributes.GetNamedItem("v");
			if (xmlAttribute == null)
			{
				throw new SetValueException("value attribute missing for <Boolean> node");
			}
			Set(ParseBool(xmlAttribute.Value));
		}

		public override int CompareTo(object obj)
		{
			if (obj.GetType() == typeof(CBoolBacVal))
			{
				return value.CompareTo(((CBoolBacVal)obj).value);
			}
			throw new ArgumentException("object is not a CBacVal");
		}

		public void Set(CBoolBacVal val)
		{
			Set(val.value);
		}

		public void Set(bool val)
		{
			// The value is marked invalid while it is replaced, so every call leaves it valid. The
			// event carries the old value.
			this.IsValid = false;
			bool old = value;
			value = val;
			this.IsValid = true;
			if (IsMofdifyEventAllowed())
			{
				FireChangeEvent(new ValueChgEventArgs(ValueChgEventArgs.E_REASON.VALUE, old));
			}
		}

		public bool Get()
		{
			return value;
		}

		public override string ToString()
		{
			return value.ToString();
		}

		public override string ExportToCSV()
		{
			return "{" + value.ToString() + "}";
		}

		public override void ImportFromCSV(string str)
		{
			// "{True}" becomes "{True", splits into "" and "True", and goes through Set(object) to
			// ParseBool. Text that does not split into exactly two parts is ignored.
			string[] array = str.Replace("}", "").Split('{');
			if (array.Length == 2)
			{
				Set(array[1]);
			}
		}

		public override string XMLValue
		{
			get { return value ? "1" : "0"; }
		}
	}
}
