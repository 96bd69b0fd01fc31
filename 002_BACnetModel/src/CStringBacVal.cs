/*
 * Wraps a single string child, a CCharStringBacVal by default, in a choice value and passes native
 * contents, type, size, writing, text and XML through to that child. The ChoiceValueType setter
 * switches the child's class and carries its text over. The native, XML and CSV readers each pick
 * the class first and then let the new child load the data. Null or unusable input makes the value
 * invalid.
 */
using System;
using System.Runtime.InteropServices;
using System.Xml;
using log4net;

namespace BACnetModel
{
	[HumanTypeName("String")]
	[Editable(true)]
	public class CStringBacVal : CChoiceBacVal
	{
		public new enum E_STRING
		{
			[ValueDataType(typeof(CCharStringBacVal))]
			CharString
		}

		/// <summary>
		/// Null when no child exists; BacStacSize, ToString, ExportToCSV and XMLSerialize check for
		/// that.
		/// </summary>
		private CBacVal FirstChild => (CountChilds > 0) ? this[0] : null;

		public override unsafe tagBACSTAC_PROPERTY_CONTENTS* PropContents
		{
			get
			{
				log.Warn("[CBacValStrings.cpp] CStringBacVal::PropContents::get( ");
				CBacVal item = FirstChild;
				return item.PropContents;
			}
			// Contents that are null, or that have a zero buffer address at offset 4, leave the
			// value invalid. Both branches below end with a CCharStringBacVal child, whatever the
			// native type code, and that child then decodes the contents.
			internal set
			{
				log.Warn("[CBacValStrings.cpp] CStringBacVal::PropContents::set(BACSTAC_PROPERTY_CONTENTS * cont");
				isValid = false;
				if (value != null && *(int*)((byte*)value + 4) != 0)
				{
					Type type = CBacValFactory.TypeOfBacVal((BACSTAC_DATA_TYPE)(*(int*)value));
					Value = null;
					if (type != typeof(CCharStringBacVal))
					{
						base.ChoiceValueType = typeof(CCharStringBacVal);
					}
					else
					{
						base.ChoiceValueType = type;
					}
					Value.PropContents = value;
					isValid = true;
				}
			}
		}

		public override BACSTAC_DATA_TYPE BacStacType => FirstChild.BacStacType;

		public override uint BacStacSize
		{
			get
			{
				CBacVal item = FirstChild;
				return (item != null) ? FirstChild.BacStacSize : 0;
			}
		}

		public override object ChoiceValueType
		{
			// Keeps the text across a change of child class. The current text is read through
			// IStringValueContainer, the class is switched in the base, and a non-empty text is
			// set into the new child, so "abc" survives the switch. A child that is not a string
			// container raises OblerioAppException.
			set
			{
				log.Warn("[CBacValStrings.cpp] CStringBacVal::ChoiceValueType::set(System::Object ");
				string text = string.Empty;
				if (FirstChild != null)
				{
					try
					{
						text = ((IStringValueContainer)Value).GetString();
					}
					catch (InvalidCastException ex)
					{
						throw new OblerioAppException("Invalid cast in CStringBacVal::ChoiceValueType::set.", ex);
					}
				}
				base.ChoiceValueType = value;
				if (text.Length > 0)
				{
					if (FirstChild != null)
					{
						Value.Set(text);
					}
				}
			}
		}

		public unsafe CStringBacVal(IntPtr cont)
			: base((BACSTAC_DATA_TYPE)(-1), typeof(E_STRING))
		{
			tagBACSTAC_PROPERTY_CONTENTS* cont2 = (tagBACSTAC_PROPERTY_CONTENTS*)cont.ToPointer();
			PropContents = cont2;
		}

		public unsafe CStringBacVal(tagBACSTAC_PROPERTY_CONTENTS* contents)
			: base((BACSTAC_DATA_TYPE)(-1), typeof(E_STRING))
		{
			PropContents = contents;
		}

		public CStringBacVal(CStringBacVal prbval)
			: base((BACSTAC_DATA_TYPE)(-1), typeof(E_STRING))
		{
			Set(prbval);
		}

		public CStringBacVal(CBacVal bval)
			: base((BACSTAC_DATA_TYPE)(-1), typeof(E_STRING))
		{
			Set(bval);
		}

		public CStringBacVal(string val, E_STRING enc)
			: base((BACSTAC_DATA_TYPE)(-1), typeof(E_STRING))
		{
			ChoiceValueType = enc;
			Set(val);
		}

		public CStringBacVal(string val, int enc)
			: base((BACSTAC_DATA_TYPE)(-1), typeof(E_STRING))
		{
			ChoiceValueType = enc;
			Set(val);
		}

		public CStringBacVal(string val)
			: base((BACSTAC_DATA_TYPE)(-1), typeof(E_STRING))
		{
			ChoiceValueType = E_STRING.CharString;
			Set(val);
		}

		public CStringBacVal(Type t)
			: base((BACSTAC_DATA_TYPE)(-1), typeof(E_STRING))
		{
			ChoiceValueType = t;
		}

		public CStringBacVal()
			: base((BACSTAC_DATA_TYPE)(-1), typeof(E_STRING))
		{
		}

		/// <summary>
		/// Installs a CCharStringBacVal as the child after the base initialisation.
		/// </summary>
		protected override void Init()
		{
			log.Warn("[CBacValStrings.cpp] CStringBacVal::Init( ");
			base.Init();
			Value = new CCharStringBacVal();
		}

		[return: MarshalAs(UnmanagedType.U1)]
		internal override unsafe bool WriteToLocation(void* location)
		{
			return FirstChild.WriteToLocation(location);
		}

		/// <summary>
		/// Takes a copy of the other value's child and also its validity. If the other value has no
		/// child, the current child is kept.
		/// </summary>
		protected void Set(CStringBacVal str)
		{
			log.Warn("[CBacValStrings.cpp] CStringBacVal::Set(CStringBacVal ");
			if (str.FirstChild != null)
			{
				Value = str.FirstChild.Copy();
			}
			this.IsValid = str.IsValid;
		}

		/// <summary>
		/// Without a "t" attribute the value stays invalid. Codes 7, 17, 18, 281 and 282 are read
		/// as 13 and so share one child class. A code the factory cannot map produces a message and
		/// leaves the value invalid.
		/// </summary>
		public override void Set(XmlNode node)
		{
			log.Warn("[CBacValStrings.cpp] CStringBacVal::Set(System::Xml::XmlNode ");
			XmlAttribute xmlAttribute = (XmlAttribute)node.Attributes.GetNamedItem("t");
			isValid = false;
			if (xmlAttribute != null)
			{
				BACSTAC_DATA_TYPE t = (BACSTAC_DATA_TYPE)int.Parse(xmlAttribute.Value);
				switch ((int)t)
				{
				case 7:
				case 17:
				case 18:
				case 281:
				case 282:
					t = (BACSTAC_DATA_TYPE)13;
					break;
				}
				Type type = CBacValFactory.TypeOfBacVal(t);
				if (type == null)
				{
					CComm.Msg(this, "Type " + ((E_DATATYPES)t).ToString() + " is not implemented in the Factory. Cannot set value.");
					isValid = false;
				}
				else
				{
					ChoiceValueType = type;
					Value.Set(node);
					isValid = true;
				}
			}
		}

		/// <summary>
		/// Null makes the value invalid without throwing. Any type other than CStringBacVal or
		/// XmlElement goes to the child to convert, and with no child the value becomes invalid.
		/// </summary>
		internal override void Set(object obj)
		{
			log.Warn("[CBacValStrings.cpp] CStringBacVal::Set(Object ");
			if (obj == null)
			{
				isValid = false;
				return;
			}
			Type type = obj.GetType();
			if (type == typeof(CStringBacVal))
			{
				Set((CStringBacVal)obj);
			}
			else if (type == typeof(XmlElement))
			{
				Set((XmlNode)obj);
			}
			else if (Value != null)
			{
				Value.Set(obj);
			}
			else
			{
				isValid = false;
			}
		}

		public override string ToString()
		{
			CBacVal item = FirstChild;
			if (item != null)
			{
				CBacVal item2 = FirstChild;
				return item2.ToString();
			}
			return string.Empty;
		}

		/// <summary>
		/// Writes the child's type code, text and validity as three braced fields, e.g.
		/// "{13}{abc}{true}" for a valid child with code 13. With no child the result is empty.
		/// </summary>
		public override string ExportToCSV()
		{
			CBacVal item = FirstChild;
			if (item == null)
			{
				return "";
			}
			string text = "{";
			CBacVal item2 = FirstChild;
			text += (int)item2.BacStacType;
			text += "}{";
			CBacVal item3 = FirstChild;
			text += item3.ToString();
			text += "}{";
			CBacVal item4 = FirstChild;
			text = text + (item4.IsValid ? "true" : "false") + "}";
			return text;
		}

		/// <summary>
		/// The code field picks the child class and the text is set into the new child. Only the
		/// exact word "true" marks the child valid, and any field count other than three is
		/// ignored.
		/// </summary>
		public override void ImportFromCSV(string str)
		{
			log.Warn("[CBacValStrings.cpp] CStringBacVal::ImportFromCSV(String ");
			string[] array = str.Replace("}", "").Split('{');
			if (array.Length == 4)
			{
				Type type = CBacValFactory.TypeOfBacVal((BACSTAC_DATA_TYPE)int.Parse(array[1]));
				ChoiceValueType = type;
				CBacVal item = FirstChild;
				item.Set(array[2]);
				if (array[3].Equals("true"))
				{
					Value.IsValid = true;
				}
				else
				{
					Value.IsValid = false;
				}
			}
		}

		/// <summary>
		/// With no child, returns the empty child list of a new list element rather than null.
		/// </summary>
		public override XmlNodeList XMLSerialize(XmlDocument doc)
		{
			XmlNode xmlNode = doc.CreateElement("list");
			CBacVal item = FirstChild;
			if (item == null)
			{
				return xmlNode.ChildNodes;
			}
			CBacVal item2 = FirstChild;
			return item2.XMLSerialize(doc);
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public static bool IsSupportedType(BACSTAC_DATA_TYPE t)
		{
			log.Warn("[CBacValStrings.cpp] CStringBacVal::IsSupportedType(BACSTAC_DATA_TYPE t");
			switch ((int)t)
			{
			case 7:
			case 13:
			case 17:
			case 18:
				return true;
			default:
				return false;
			}
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public static bool IsSupportedType(Type t)
		{
			log.Warn("[CBacValStrings.cpp] CStringBacVal::IsSupportedType(System::Type ");
			return t != null && (t == typeof(CCharStringBacVal) || t == typeof(CISO8859StringBacVal) || t == typeof(CUCS2StringBacVal));
		}
	}
}
