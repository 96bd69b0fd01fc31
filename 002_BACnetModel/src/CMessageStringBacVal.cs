/*
 * Holds a message value made of three character-string children in slots 0, 1 and 2, exposed in
 * reverse as Text2, Text1 and Text0, so Text0 lives in slot 2. Every text form (Get, ToString, CSV
 * and XML) lists them as Text0, Text1, Text2, and the XML and CSV readers fill them in the same
 * order, so written values read back into the same slots. The native form is one buffer holding
 * the three texts in a row. The PropContents getter builds it, and the setter splits it on zero
 * bytes and decodes each piece from UTF-8 through ConvertUTF8StringToAnsi.
 */
using System;
using System.Runtime.CompilerServices;
using System.Xml;
using log4net;

namespace BACnetModel
{
	[HumanTypeName("Message Text")]
	public class CMessageStringBacVal : CBacVal, IStringValueContainer
	{
		private const uint CodePageUtf8 = 65001u;

		private static int iString0 = 0;

		private static int iString1 = 1;

		private static int iString2 = 2;

		private static ILog log = LogManager.GetLogger(typeof(CMessageStringBacVal));

		/// <summary>
		/// Decodes length bytes of UTF-8 into a managed string. The first call, with no output
		/// buffer, only counts the UTF-16 chars needed, and a zero count returns an empty string.
		/// The second call fills a native buffer, and new string(char*) reads it up to the first
		/// zero char, so a zero byte in the input ends the result there.
		/// </summary>
		private unsafe string ConvertUTF8StringToAnsi(byte* cBuffer, int length)
		{
			int num = Module1.MultiByteToWideChar(CodePageUtf8, 0u, cBuffer, length, null, 0);
			if (num == 0)
			{
				return "";
			}
			// The +1 leaves room for the terminator written below, and the shift turns chars into
			// bytes, e.g. 5 chars give (5 + 1) << 1 = 12 bytes.
			int num2 = num + 1;
			int num3;
			if ((uint)num2 <= 2147483647u)
			{
				num3 = num2 << 1;
			}
			else
			{
				num3 = -1;
			}
			char* ptr = (char*)Module1.@new((uint)num3);
			ptr[num] = '\0';
			Module1.MultiByteToWideChar(CodePageUtf8, 0u, cBuffer, length, ptr, num);
			string result = new string(ptr);
			Module1.delete(ptr);
			return result;
		}

		/// <summary>
		/// Creates the three empty children first so the PropContents setter has slots to fill; the
		/// value stays invalid until that setter completes.
		/// </summary>
		public unsafe CMessageStringBacVal(tagBACSTAC_PROPERTY_CONTENTS* contents)
			: base((BACSTAC_DATA_TYPE)13, false, false)
		{
			AddChildVal(new CCharStringBacVal(), 0u);
			AddChildVal(new CCharStringBacVal(), 1u);
			AddChildVal(new CCharStringBacVal(), 2u);
			PropContents = contents;
		}

		public CMessageStringBacVal(CMessageStringBacVal bacVal)
			: base((BACSTAC_DATA_TYPE)13, bacVal.isValid, false)
		{
			CCharStringBacVal val = (CCharStringBacVal)bacVal[0];
			AddChildVal(new CCharStringBacVal(val), 0u);
			CCharStringBacVal val2 = (CCharStringBacVal)bacVal[1];
			AddChildVal(new CCharStringBacVal(val2), 1u);
			CCharStringBacVal val3 = (CCharStringBacVal)bacVal[2];
			AddChildVal(new CCharStringBacVal(val3), 2u);
		}

		public CMessageStringBacVal()
			: base((BACSTAC_DATA_TYPE)13, true, false)
		{
			AddChildVal(new CCharStringBacVal(), 0u);
			AddChildVal(new CCharStringBacVal(), 1u);
			AddChildVal(new CCharStringBacVal(), 2u);
		}

		/// <summary>
		/// Joins the string forms of slots 2, 1 and 0 with single spaces, e.g. texts "a", "b", "c"
		/// give "a b c".
		/// </summary>
		public string Get()
		{
			CCharStringBacVal cCharStringBacVal = (CCharStringBacVal)this[0];
			CCharStringBacVal cCharStringBacVal2 = (CCharStringBacVal)this[1];
			CCharStringBacVal cCharStringBacVal3 = (CCharStringBacVal)this[2];
			return cCharStringBacVal3 + " " + cCharStringBacVal2 + " " + cCharStringBacVal;
		}

		public virtual string GetString()
		{
			return Get();
		}

		[SpecialName]
		public CMessageStringBacVal op_Assign(string val)
		{
			return this;
		}

		public void Set(string val)
		{
		}

		/// <summary>
		/// The given node fills Text0 (slot 2), its next sibling fills Text1 and the sibling after
		/// that fills Text2, matching XMLSerialize's order. A missing sibling leaves the remaining
		/// texts unchanged.
		/// </summary>
		public void Set(XmlNode node)
		{
			log.Warn("[CBacValStrings.cpp] CMessageStringBacVal::Set(XmlNode ");
			if (((XmlAttribute)node.Attributes.GetNamedItem("v")) == null)
			{
				throw new SetValueException("value attribute missing for <Real> node");
			}
			if (node != null)
			{
				((CCharStringBacVal)this[2]).Set(node);
				node = node.NextSibling;
				if (node != null)
				{
					((CCharStringBacVal)this[1]).Set(node);
					node = node.NextSibling;
					if (node != null)
					{
						Text2.Set(node);
					}
				}
			}
		}

		/// <summary>
		/// An XmlElement is read as the first of three sibling nodes, and another
		/// CMessageStringBacVal is copied text by text. Null raises NullReferenceException, and any
		/// other type raises SetValueException.
		/// </summary>
		internal override void Set(object val)
		{
			log.Warn("[CBacValStrings.cpp] CMessageStringBacVal::Set(Object ");
			if (val == null)
			{
				throw new NullReferenceException();
			}
			Type type = val.GetType();
			// One string does not say which of the three texts it is for, so it is refused like
			// any other type; the texts are set one by one through Text0, Text1 and Text2.
			if (type != typeof(string))
			{
				if (type == typeof(XmlElement))
				{
					Set((XmlNode)val);
				}
				else
				{
					if (type != typeof(CMessageStringBacVal))
					{
						throw new SetValueException("cannot set value");
					}
					CMessageStringBacVal cMessageStringBacVal = (CMessageStringBacVal)val;
					Text0.Set(cMessageStringBacVal.Text0);
					Text1.Set(cMessageStringBacVal.Text1);
					Text2.Set(cMessageStringBacVal.Text2);
				}
			}
			else
			{
				throw new SetValueException("cannot set value");
			}
		}

		public CCharStringBacVal Text2
		{
			[ShowValue("To-Normal")]
			get
			{
				return (CCharStringBacVal)this[0];
			}
			set
			{
				this[0].Set(value);
			}
		}

		public CCharStringBacVal Text1
		{
			[ShowValue("To-Fault")]
			get
			{
				return (CCharStringBacVal)this[1];
			}
			set
			{
				this[1].Set(value);
			}
		}

		public CCharStringBacVal Text0
		{
			[ShowValue("To-OffNormal")]
			get
			{
				return (CCharStringBacVal)this[2];
			}
			set
			{
				this[2].Set(value);
			}
		}

		public override unsafe tagBACSTAC_PROPERTY_CONTENTS* PropContents
		{
			// Each read allocates a new header and buffer. The byte lengths of the three
			// children's native forms are summed to size the buffer, and WriteToLocation fills it.
			// The header then gets the type at offset 0, the buffer address at 4, the total length
			// at 8 and an element count of 3.
			get
			{
				log.Warn("[CBacValStrings.cpp] CMessageStringBacVal::PropContents::get(void ");
				tagBACSTAC_PROPERTY_CONTENTS* ptr = (tagBACSTAC_PROPERTY_CONTENTS*)Module1.@new((uint)sizeof(tagBACSTAC_PROPERTY_CONTENTS));
				int num = 0;
				CCharStringBacVal cCharStringBacVal = (CCharStringBacVal)this[2];
				num += *(int*)((byte*)cCharStringBacVal.PropContents + 8);
				CCharStringBacVal cCharStringBacVal2 = (CCharStringBacVal)this[1];
				num += *(int*)((byte*)cCharStringBacVal2.PropContents + 8);
				CCharStringBacVal cCharStringBacVal3 = (CCharStringBacVal)this[0];
				num += *(int*)((byte*)cCharStringBacVal3.PropContents + 8);
				byte* ptr2 = (byte*)Module1.@new((uint)num);
				WriteToLocation(ptr2);
				*(int*)ptr = (int)bacType;
				*(int*)((byte*)ptr + 4) = (int)ptr2;
				*(int*)((byte*)ptr + 8) = num;
				*(int*)((byte*)ptr + 12) = 3;
				return ptr;
			}
			// Only contents of this value's own type are read; anything else leaves the texts
			// untouched. The old texts are saved first so that each change event can carry its
			// previous text.
			internal set
			{
				log.Warn("[CBacValStrings.cpp] CMessageStringBacVal::PropContents::set(BACSTAC_PROPERTY_CONTENTS * cont");
				if (*(int*)value == (int)bacType)
				{
					isValid = false;
					string oldText0 = ((CCharStringBacVal)this[2]).Get();
					string oldText1 = ((CCharStringBacVal)this[1]).Get();
					string oldText2 = ((CCharStringBacVal)this[0]).Get();
					int part = 1;
					// The first zero byte ends Text0 and the second ends Text1, and later zeros
					// are skipped. A zero in the very last byte is never a split point.
					if (*(uint*)((byte*)value + 12) >= 1u)
					{
						byte* buffer = (byte*)(*(int*)((byte*)value + 4));
						int start = 0;
						for (uint pos = 0u; pos < *(uint*)((byte*)value + 8); pos++)
						{
							if (buffer[pos] == 0 && pos < *(uint*)((byte*)value + 8) - 1u)
							{
								if (part == 2)
								{
									string text = this.ConvertUTF8StringToAnsi(buffer + start, (int)pos - start);
									Text1.Set(text);
									part = 3;
									start = (int)pos + 1;
								}
								else if (part == 1)
								{
									string text2 = this.ConvertUTF8StringToAnsi(buffer + start, (int)pos - start);
									Text0.Set(text2);
									part = 2;
									start = (int)pos + 1;
								}
							}
						}
						// Text2 is read only when the element count is 3, from everything after
						// the second split. E.g. "ab\0cd\0ef\0" of length 9 splits at 2 and 5, and
						// decoding bytes 6 to 8 stops at the zero, giving "ef".
						if (*(int*)((byte*)value + 12) == 3)
						{
							int num3 = *(int*)((byte*)value + 8) - start;
							string text3 = this.ConvertUTF8StringToAnsi(buffer + start, num3);
							((CCharStringBacVal)this[0]).Set(text3);
						}
					}
					// Validity is restored before the events, which go out in the order Text0,
					// Text1, Text2.
					isValid = true;
					if (IsMofdifyEventAllowed())
					{
						FireChangeEvent(new ValueChgEventArgs(ValueChgEventArgs.E_REASON.VALUE, oldText0));
					}
					if (IsMofdifyEventAllowed())
					{
						FireChangeEvent(new ValueChgEventArgs(ValueChgEventArgs.E_REASON.VALUE, oldText1));
					}
					if (IsMofdifyEventAllowed())
					{
						FireChangeEvent(new ValueChgEventArgs(ValueChgEventArgs.E_REASON.VALUE, oldText2));
					}
				}
			}
		}

		public override string ToString()
		{
			CCharStringBacVal cCharStringBacVal = (CCharStringBacVal)this[0];
			CCharStringBacVal cCharStringBacVal2 = (CCharStringBacVal)this[1];
			CCharStringBacVal cCharStringBacVal3 = (CCharStringBacVal)this[2];
			string text = " ";
			return cCharStringBacVal3 + text + cCharStringBacVal2 + text + cCharStringBacVal;
		}

		public override string ExportToCSV()
		{
			string text = "{";
			CCharStringBacVal cCharStringBacVal = (CCharStringBacVal)this[2];
			text += cCharStringBacVal;
			text += "}{";
			CCharStringBacVal cCharStringBacVal2 = (CCharStringBacVal)this[1];
			text += cCharStringBacVal2;
			text += "}{";
			CCharStringBacVal cCharStringBacVal3 = (CCharStringBacVal)this[0];
			text += cCharStringBacVal3;
			return text + "}";
		}

		/// <summary>
		/// Removing "}" and splitting on "{" turns "{a}{b}{c}" into "", "a", "b" and "c". Only four
		/// parts are accepted, so a brace inside a text means nothing is set.
		/// </summary>
		public override void ImportFromCSV(string str)
		{
			log.Warn("[CBacValStrings.cpp] CMessageStringBacVal::ImportFromCSV(String ");
			string[] array = str.Replace("}", "").Split('{');
			if (array.Length == 4)
			{
				((CCharStringBacVal)this[2]).Set(array[1]);
				((CCharStringBacVal)this[1]).Set(array[2]);
				((CCharStringBacVal)this[0]).Set(array[3]);
			}
		}

		/// <summary>
		/// Returns null when the value is invalid. Otherwise it builds three n elements with t="13"
		/// and the text in v under a temporary list element, in Text0, Text1, Text2 order, and
		/// returns that element's children.
		/// </summary>
		public override XmlNodeList XMLSerialize(XmlDocument doc)
		{
			if (!IsValid)
			{
				return null;
			}
			XmlNode node = doc.CreateElement("list");
			XmlNode xmlNode = doc.CreateElement("n");
			XmlAttribute xmlAttribute = doc.CreateAttribute("t");
			xmlAttribute.Value = 13.ToString();
			xmlNode.Attributes.Append(xmlAttribute);
			xmlAttribute = doc.CreateAttribute("v");
			CCharStringBacVal cCharStringBacVal = (CCharStringBacVal)this[2];
			xmlAttribute.Value = cCharStringBacVal.Get();
			xmlNode.Attributes.Append(xmlAttribute);
			node.AppendChild(xmlNode);
			XmlNode xmlNode2 = doc.CreateElement("n");
			XmlAttribute xmlAttribute2 = doc.CreateAttribute("t");
			xmlAttribute2.Value = 13.ToString();
			xmlNode2.Attributes.Append(xmlAttribute2);
			xmlAttribute2 = doc.CreateAttribute("v");
			CCharStringBacVal cCharStringBacVal2 = (CCharStringBacVal)this[1];
			xmlAttribute2.Value = cCharStringBacVal2.Get();
			xmlNode2.Attributes.Append(xmlAttribute2);
			node.AppendChild(xmlNode2);
			XmlNode xmlNode3 = doc.CreateElement("n");
			XmlAttribute xmlAttribute3 = doc.CreateAttribute("t");
			xmlAttribute3.Value = 13.ToString();
			xmlNode3.Attributes.Append(xmlAttribute3);
			xmlAttribute3 = doc.CreateAttribute("v");
			CCharStringBacVal cCharStringBacVal3 = (CCharStringBacVal)this[0];
			xmlAttribute3.Value = cCharStringBacVal3.Get();
			xmlNode3.Attributes.Append(xmlAttribute3);
			node.AppendChild(xmlNode3);
			return node.ChildNodes;
		}
	}
}
