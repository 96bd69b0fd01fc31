/*
 * Models a scale as a choice, keyed by E_SCALE, between an integer (CSignedBacVal) and a real
 * (CRealBacVal), kept as the first child. PropContents, WriteToLocation and Set(XmlNode) all work
 * with the same two tags, 3 for the integer form and 4 for the real form. In the unmanaged form
 * the tag fills the first four bytes of an 8-byte block and the value sits at offset 4. The getter
 * allocates that block and fills it through WriteToLocation, and the setter reads it back. CSV
 * uses "{type number}" followed by the value's own export.
 */
using log4net;
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;

namespace BACnetModel
{
	[Editable(true), HumanTypeName("Scale")]
	public unsafe class CScaleBacVal : CChoiceBacVal
	{
		public enum E_SCALE
		{
			[ValueDataType(typeof(CSignedBacVal))]
			Integer = 1,
			[ValueDataType(typeof(CRealBacVal))]
			Real = 0
		}

		/// <summary>
		/// On success the caller receives both allocations; on failure they are freed and null is
		/// returned.
		/// </summary>
		public override tagBACSTAC_PROPERTY_CONTENTS* PropContents
		{
			get
			{
				CChoiceBacVal.log.Warn("[CBacVal2.cpp] CScaleBacVal::PropContents::get( ");
				tagBACSTAC_PROPERTY_CONTENTS* contents = (tagBACSTAC_PROPERTY_CONTENTS*)Marshal.AllocHGlobal(sizeof(tagBACSTAC_PROPERTY_CONTENTS)).ToPointer();
				tagBACSTAC_SCALE* scale = (tagBACSTAC_SCALE*)Marshal.AllocHGlobal(8).ToPointer();
				if (contents != null)
				{
					if (scale != null)
					{
						if (!this.WriteToLocation(scale))
						{
							Marshal.FreeHGlobal(new IntPtr(scale));
							Marshal.FreeHGlobal(new IntPtr(contents));
							return null;
						}
						*(int*)contents = (int)this.bacType;
						*(int*)((byte*)contents + 4) = (int)scale;
						*(int*)((byte*)contents + 8) = 8;
						*(int*)((byte*)contents + 12) = 1;
						return contents;
					}
					Marshal.FreeHGlobal(new IntPtr(contents));
				}
				else if (scale != null)
				{
					Marshal.FreeHGlobal(new IntPtr(scale));
				}
				return null;
			}
			internal set
			{
				CChoiceBacVal.log.Warn("[CBacVal2.cpp] CScaleBacVal::PropContents::set(BACSTAC_PROPERTY_CONTENTS * cont");
				base.isValid = false;
				// A null header or a null block pointer leaves the value invalid; the debug
				// assertion expects the header type to be 49, the number this class passes to its
				// base.
				if (value != null && *(int*)((byte*)value + 4) != 0)
				{
					System.Diagnostics.Debug.Assert(*(int*)value == 49);
					byte* scale = (byte*)(*(int*)((byte*)value + 4));
					int num = *(int*)scale;
					// Any tag other than 3 or 4 leaves the value invalid; the real form is read as
					// a float and widened to double.
					switch (num)
					{
					case 3:
						this.Value=(new CSignedBacVal(*(int*)(scale + 4)));
						base.isValid = true;
						break;
					case 4:
						this.Value=(new CRealBacVal((double)(*(float*)(scale + 4))));
						base.isValid = true;
						break;
					}
				}
			}
		}

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		internal override bool WriteToLocation(void* location)
		{
			CChoiceBacVal.log.Warn("[CBacVal2.cpp] CScaleBacVal::WriteToLocation(void * location");
			bool result;
			if (location == null)
			{
				result = false;
			}
			else
			{
				// These tags must stay in step with the setter's switch; if the chosen type is
				// neither real nor signed, nothing is written and false is returned.
				if (this.ChoiceValueType == typeof(CRealBacVal))
				{
					*(int*)location = 4;
					this.Value.WriteToLocation((byte*)location + 4);
				}
				else if (this.ChoiceValueType != typeof(CSignedBacVal))
				{
					result = false;
					return result;
				}
				else
				{
					*(int*)location = 3;
					this.Value.WriteToLocation((byte*)location + 4);
				}
				result = true;
			}
			return result;
		}

		public override void Set(System.Xml.XmlNode node)
		{
			CChoiceBacVal.log.Warn("[CBacVal2.cpp] CScaleBacVal::Set(System::Xml::XmlNode ");
			base.isValid = false;
			// The outer "t" attribute must equal this type's number, and the first child node's
			// "t" must be one of the two tags; int.Parse throws on a non-numeric attribute.
			System.Xml.XmlAttribute xmlAttribute = (System.Xml.XmlAttribute)node.Attributes.GetNamedItem("t");
			if (xmlAttribute == null)
			{
				throw new OblerioXMLDeserializeException("Missing type\n" + node.OuterXml);
			}
			if (int.Parse(xmlAttribute.Value) != (int)this.BacStacType)
			{
				throw new OblerioXMLDeserializeException("Invalid type for BACnetScale\n" + node.OuterXml);
			}
			System.Xml.XmlNode xmlNode = node.ChildNodes[0];
			xmlAttribute = (System.Xml.XmlAttribute)xmlNode.Attributes.GetNamedItem("t");
			if (xmlAttribute == null)
			{
				throw new OblerioXMLDeserializeException("Missing type\n" + node.OuterXml);
			}
			int num = int.Parse(xmlAttribute.Value);
			int num2 = num;
			// The factory builds the value from the child node itself, so the tag only decides
			// which nodes are accepted.
			if (num2 == 3 || num2 == 4)
			{
				this.Value=(CBacValFactory.CreateBacVal(xmlNode));
				base.isValid = true;
				return;
			}
			throw new SetValueException("Invalid type for LogDatumBacVal:\n" + node.OuterXml);
		}

		public override string ToString()
		{
			CBacVal firstChild = (CountChilds > 0) ? this[0] : null;
			string result;
			if (firstChild != null)
			{
			    result = ((CountChilds > 0) ? this[0] : null).ToString();
			}
			else
			{
			    result = "";
			}
			return result;
		}


		public CScaleBacVal(tagBACSTAC_PROPERTY_CONTENTS* contents) : base((BACSTAC_DATA_TYPE)49, typeof(CScaleBacVal.E_SCALE))
		{
			this.PropContents=(contents);
		}

		public CScaleBacVal(CScaleBacVal prbval) : base((BACSTAC_DATA_TYPE)49, typeof(CScaleBacVal.E_SCALE))
		{
			CBacVal brb=(prbval.CountChilds > 0) ? prbval[0] : null;
			base.Set(brb);
		}

		public CScaleBacVal(CBacVal bval) : base((BACSTAC_DATA_TYPE)49, typeof(CScaleBacVal.E_SCALE))
		{
			base.Set(bval);
		}

		public CScaleBacVal() : base((BACSTAC_DATA_TYPE)49, typeof(CScaleBacVal.E_SCALE))
		{
		}

		/// <summary>
		/// A chosen value is required, since both reads take the first child; e.g. a child whose
		/// type number is 4 yields "{4}" followed by that child's own export.
		/// </summary>
		public override string ExportToCSV()
		{
			string prefix = "{";
			CBacVal typeChild = (CountChilds > 0) ? this[0] : null;
			int num = (int)typeChild.BacStacType;
			string text = prefix + num.ToString();
			text += "}";
			CBacVal valueChild = (CountChilds > 0) ? this[0] : null;
			return text + valueChild.ExportToCSV();
		}

		public override void ImportFromCSV(string str)
		{
			CChoiceBacVal.log.Warn("[CBacVal2.cpp] CScaleBacVal::ImportFromCSV(String ");
			str = str.Replace("}", "");
			// An input such as "{4}{1.5}" becomes "{4{1.5", which splits into "", "4", "1.5"; part
			// 1 picks the type through the factory and part 2 is re-wrapped in braces for the
			// child.
			string[] array = str.Split(new char[] { '{' });
			if (array.Length >= 2)
			{
				Type type = CBacValFactory.TypeOfBacVal((BACSTAC_DATA_TYPE)int.Parse(array[1]));
				// The choice type is set before the child is read, so the child that receives the
				// text is the one for the parsed type.
				this.ChoiceValueType=(type);
				CBacVal valueChild = (CountChilds > 0) ? this[0] : null;
				valueChild.ImportFromCSV(string.Concat(string.Concat("{", array[2]), "}"));
			}
		}
	}
}
