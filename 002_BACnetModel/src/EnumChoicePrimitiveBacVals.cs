/*
 * Two choice wrappers, each holding one child value and forwarding native marshalling, size and
 * XML output to it. CEnumChoiceBacVal chooses between CBinaryPVBacVal and a plain
 * CEnumeratedBacVal. CPrimitiveBacVal chooses among ten primitive classes, one of which is
 * CEnumChoiceBacVal, so an enumeration is held as a primitive that wraps an enum choice that wraps
 * the value. Both write CSV as the child's type code in braces followed by the child's CSV, and
 * both read it back the same way.
 */
using System;
using System.Xml;
using System.Runtime.InteropServices;

namespace BACnetModel
{
	[HumanTypeName("Enumerations")]
	[Editable(true)]
	public class CEnumChoiceBacVal : CChoiceBacVal
	{
		public override unsafe tagBACSTAC_PROPERTY_CONTENTS* PropContents
		{
			get
			{
				// The getter forwards to child 0, so the header returned is the one the child
				// builds.
				return ((this.CountChilds > 0) ? this[0] : null).PropContents;
			}
			internal set
			{
                log.Warn("[CBacVal1.cpp] CEnumChoiceBacVal::PropContents::set(BACSTAC_PROPERTY_CONTENTS * cont");
                // An existing child whose exact type is CEnumeratedBacVal is kept and refilled
                // from the new contents. A CBinaryPVBacVal child, any other child, or no child is
                // replaced by the value the factory builds from the contents.
                if (((this.CountChilds > 0) ? this[0] : null) != null && ((this.CountChilds > 0) ? this[0] : null).GetType() == typeof(CEnumeratedBacVal))
                {
                    base.Value.PropContents = value;
                }
                else
                {
                    base.Value = CBacValFactory.CreateBacVal(value);
                }
			}
		}

        [return: MarshalAs(UnmanagedType.U1)]
        internal override unsafe bool WriteToLocation(void* location)
		{
			log.Warn("[CBacVal1.cpp] CEnumChoiceBacVal::WriteToLocation(void * location");
            if (location == null)
            {
                return false;
            }
            // The wrapper adds no bytes of its own: the child writes its layout directly at
            // location, and BacStacSize below reports the child's size to match.
            return ((this.CountChilds > 0) ? this[0] : null).WriteToLocation(location);
		}

        public override uint BacStacSize
        {
            get
            {
                return ((this.CountChilds > 0) ? this[0] : null).BacStacSize;
            }
        }

		public override XmlNodeList XMLSerialize(XmlDocument doc)
		{
            // With no child there is nothing to forward to, so the method emits a single n element
            // with t set to 0 instead.
            if (((this.CountChilds > 0) ? this[0] : null) == null)
            {
                XmlNode listnode = doc.CreateElement("list");
                XmlNode node = doc.CreateElement("n");
                XmlAttribute att = doc.CreateAttribute("t");
                att.Value = ((uint)0).ToString();
                node.Attributes.Append(att);
                listnode.AppendChild(node);
                return listnode.ChildNodes;
            }
            return ((this.CountChilds > 0) ? this[0] : null).XMLSerialize(doc);
		}

		public unsafe CEnumChoiceBacVal(tagBACSTAC_PROPERTY_CONTENTS* contents)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_INVALID, typeof(CEnumChoiceBacVal.E_ENUMERATIONS))
        {
            PropContents = contents;
        }

        public CEnumChoiceBacVal(CEnumChoiceBacVal prbval)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_INVALID, typeof(CEnumChoiceBacVal.E_ENUMERATIONS))
        {
            // Copies only the other choice's child value, or passes null when that choice has
            // none.
            base.Set((prbval.CountChilds > 0) ? prbval[0] : null);
        }

        public CEnumChoiceBacVal(CBacVal bval)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_INVALID, typeof(CEnumChoiceBacVal.E_ENUMERATIONS))
        {
            base.Set(bval);
        }

        public CEnumChoiceBacVal()
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_INVALID, typeof(CEnumChoiceBacVal.E_ENUMERATIONS))
        {
        }

        public override string ExportToCSV()
        {
            // The leading type code is what ImportFromCSV reads back to choose the child class.
            string res = "{";
            CBacVal bVal = (this.CountChilds > 0) ? this[0] : null;
            res += ((int)bVal.BacStacType).ToString();
            res += "}";
            CBacVal bval = (this.CountChilds > 0) ? this[0] : null;
            return res + bval.ExportToCSV();
        }

		public override void ImportFromCSV(string str)
		{
			log.Warn("[CBacVal1.cpp] CEnumChoiceBacVal::ImportFromCSV(String ");
            // From "{t}{x}", removing '}' and splitting on '{' gives ["", "t", "x"]. vals[1] picks
            // the child class, and the loop rebuilds "{x}" for the child. Input with fewer than
            // two parts is ignored.
            string data = str.Replace("}", "");
            string[] vals;
            vals = data.Split(new char[] { '{' });
            if (vals.Length >= 2)
            {
                Type t = CBacValFactory.TypeOfBacVal((BACSTAC_DATA_TYPE)int.Parse(vals[1]));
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
		/// Each ValueDataType attribute names the child class that selecting the member installs.
		/// </summary>
		public enum E_ENUMERATIONS
		{
			[ValueDataType(typeof(CBinaryPVBacVal))]
			BINARY,
			[ValueDataType(typeof(CEnumeratedBacVal))]
			GENERIC_ENUM
		}
	}

	[HumanTypeName("Primitives")]
	[Editable(true)]
	public class CPrimitiveBacVal : CChoiceBacVal
	{
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsSupportedDatatype(Type type)
        {
            // Accepts exactly the ten classes listed in E_PRIMITIVE_VAL. The comparison is by
            // exact type, so a subclass of a listed class returns false.
            if (type != typeof(CNullBacVal) &&
                type != typeof(CRealBacVal) &&
                type != typeof(CBoolBacVal) &&
                type != typeof(CDoubleBacVal) &&
                type != typeof(CUnsignedBacVal) &&
                type != typeof(CSignedBacVal) &&
                type != typeof(COctetStringBacVal) &&
                type != typeof(CStringBacVal) &&
                type != typeof(CObjIdentifierBacVal) &&
                type != typeof(CEnumChoiceBacVal))
            {

                return false;
            }
            return true;
        }

        public override unsafe tagBACSTAC_PROPERTY_CONTENTS* PropContents
		{
			get
			{
                return ((this.CountChilds > 0) ? this[0] : null).PropContents;
			}
			internal set
			{
				log.Warn("[CBacVal1.cpp] CPrimitiveBacVal::PropContents::set(BACSTAC_PROPERTY_CONTENTS * cont");
                // Unlike CEnumChoiceBacVal, every assignment here discards the current child and
                // installs the value the factory builds from the contents.
                base.Value = CBacValFactory.CreateBacVal(value);
			}
		}

        [return: MarshalAs(UnmanagedType.U1)]
        internal override unsafe bool WriteToLocation(void* location)
		{
            log.Warn("[CBacVal1.cpp] CPrimitiveBacVal::WriteToLocation(void * location");
            if (location == null)
            {
                return false;
            }
            // Writes the child's layout directly at location, since the wrapper adds no bytes.
            return ((this.CountChilds > 0) ? this[0] : null).WriteToLocation(location);
		}

        public override uint BacStacSize
        {
            get
            {
                return ((this.CountChilds > 0) ? this[0] : null).BacStacSize;
            }
        }

		public override XmlNodeList XMLSerialize(XmlDocument doc)
		{
            // Uses the same empty-choice fallback as CEnumChoiceBacVal: a lone n element with t
            // set to 0.
            if (((this.CountChilds > 0) ? this[0] : null) == null)
            {
                XmlNode listnode = doc.CreateElement("list");
                XmlNode node = doc.CreateElement("n");
                XmlAttribute att = doc.CreateAttribute("t");
                att.Value = ((uint)0).ToString();
                node.Attributes.Append(att);
                listnode.AppendChild(node);
                return listnode.ChildNodes;
            }
            return ((this.CountChilds > 0) ? this[0] : null).XMLSerialize(doc);
		}

		public unsafe CPrimitiveBacVal(tagBACSTAC_PROPERTY_CONTENTS* contents)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_NULL, typeof(CPrimitiveBacVal.E_PRIMITIVE_VAL))
        {
            PropContents = contents;
        }

        public CPrimitiveBacVal(CPrimitiveBacVal prbval)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_NULL, typeof(CPrimitiveBacVal.E_PRIMITIVE_VAL))
        {
            // Copies only the other primitive's child value, or passes null when it has none.
            base.Set((prbval.CountChilds > 0) ? prbval[0] : null);
        }

        public CPrimitiveBacVal(CBacVal bval)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_NULL, typeof(CPrimitiveBacVal.E_PRIMITIVE_VAL))
        {
            base.Set(bval);
        }

        public CPrimitiveBacVal()
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_NULL, typeof(CPrimitiveBacVal.E_PRIMITIVE_VAL))
        {
        }

        public override string ExportToCSV()
        {
            string res = "{";
            CBacVal bval = (this.CountChilds > 0) ? this[0] : null;
            res = res + ((int)bval.BacStacType).ToString();
            res += "}";
            CBacVal bval2 = (this.CountChilds > 0) ? this[0] : null;
            return res + bval2.ExportToCSV();
        }

		public override void ImportFromCSV(string str)
		{
			log.Warn("[CBacVal1.cpp] CPrimitiveBacVal::ImportFromCSV(String ");
			// Nested choices are rebuilt level by level. "{e}{g}{v}" splits into ["", "e", "g",
			// "v"], vals[1] picks the child class, and "{g}{v}" goes to that child, so a nested
			// enumeration choice repeats the same step.
			string data = str.Replace("}", "");
            string[] vals;
            vals = data.Split(new char[] { '{' });
            if (vals.Length >= 2)
            {
                Type t = CBacValFactory.TypeOfBacVal((BACSTAC_DATA_TYPE)int.Parse(vals[1]));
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
		/// These ten members are the same set IsSupportedDatatype accepts. ENUMERATION nests a
		/// CEnumChoiceBacVal.
		/// </summary>
		public enum E_PRIMITIVE_VAL
		{
			[ValueDataType(typeof(CNullBacVal))]
			NULLVAL,
			[ValueDataType(typeof(CRealBacVal))]
			REAL,
			[ValueDataType(typeof(CBoolBacVal))]
			BOOL_E,
			[ValueDataType(typeof(CDoubleBacVal))]
			DOUBLE_E,
			[ValueDataType(typeof(CUnsignedBacVal))]
			UNSIGNED,
			[ValueDataType(typeof(CSignedBacVal))]
			SIGNED,
			[ValueDataType(typeof(COctetStringBacVal))]
			OCTETSTRING,
			[ValueDataType(typeof(CStringBacVal))]
			CHARSTRING,
			[ValueDataType(typeof(CObjIdentifierBacVal))]
			OBJECT_ID,
			[ValueDataType(typeof(CEnumChoiceBacVal))]
			ENUMERATION
		}
	}
}
