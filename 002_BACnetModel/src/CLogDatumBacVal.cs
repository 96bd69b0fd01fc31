/*
 * Represents a log datum as a choice value whose single child, at index 0, holds one of the kinds
 * listed in E_LOGDATUM. The child is filled from a native property record, an XML element, another
 * value, or a CSV string whose first brace group is the data type code. ExportToCSV writes that
 * code before the child's own CSV, so ImportFromCSV can select the child type again before reading
 * the rest.
 */
using System;
using System.Xml;
using log4net;


using BACnetModel;

using BACSTAC_PROPERTY_CONTENTS = tagBACSTAC_PROPERTY_CONTENTS;


#region Porting
/*
0 BOOL_E,  
1 Real,
2 Enumerated,
3 Unsigned,
4 Signed,
5 BitString,
6 NullValue,
*/
#endregion

namespace BACnetModel
{
    [HumanTypeName("LogDatum")]
    public class CLogDatumBacVal : CChoiceBacVal
    {
        #region C-Tor

        /// <summary>
        /// Reading the record happens in the PropContents setter below.
        /// </summary>
        public unsafe CLogDatumBacVal(BACSTAC_PROPERTY_CONTENTS *contents)
            : base((BACSTAC_DATA_TYPE)(-1)/* = dataTypeEnd*/, typeof(E_LOGDATUM))
        {
            PropContents = contents;
        }

        /// <summary>
        /// Copies the other datum's current child, or passes null when it has none.
        /// </summary>
        public CLogDatumBacVal(CLogDatumBacVal prbval)
            : base((BACSTAC_DATA_TYPE)(-1), typeof(E_LOGDATUM))
        {
            this.Set(prbval.CountChilds > 0 ? prbval[0] : null);
        }

        public CLogDatumBacVal(CBacVal bval)
            : base((BACSTAC_DATA_TYPE)(-1), typeof(E_LOGDATUM))
        {
            this.Set(bval);
        }

        public CLogDatumBacVal()
            :  base((BACSTAC_DATA_TYPE)(-1), typeof(E_LOGDATUM))
        {
        }
        #endregion

        #region IO Member
        /// <summary>
        /// Writes the child's data type code in braces, followed by the child's own CSV. For
        /// example, a child with type code 2 that exports {42} gives {2}{42}. The child at index 0
        /// must exist.
        /// </summary>
        public override string ExportToCSV()
        {
            string ret = "{";

            CBacVal bv;

            if (base.CountChilds > 0)
            {
                bv = base[0];
            }
            else
            {
                bv = null;
            }

            ret += (int)bv.BacStacType;


            ret += "}";

            if (base.CountChilds > 0)
            {
                bv = base[0];
            }
            else
            {
                bv = null;
            }

            return ret + bv.ExportToCSV();
        }

        /// <summary>
        /// Reverses ExportToCSV: closing braces are dropped and the text is split on opening
        /// braces, so {2}{42} gives "", "2" and "42". The second part picks the child type through
        /// CBacValFactory and sets ChoiceValueType. The remaining parts are re-wrapped, here as
        /// {42}, and imported into the child at index 0. With only the type group, the child
        /// receives an empty string; input with fewer than two parts is ignored.
        /// </summary>
        public override void ImportFromCSV(string str)
        {
            log.Warn("[CBacVal2.cpp] CLogDatumBacVal::ImportFromCSV(String ");

            string s = str.Replace("}", "");
            string[] split;
            char[] charSplit = new char[1];
            charSplit[0] = '{';

            split = s.Split(charSplit);
            if (split.Length >= 2)
            {
                Type t = CBacValFactory.TypeOfBacVal((BACSTAC_DATA_TYPE)int.Parse(split[1]));

                this.ChoiceValueType = t;

                s = "";
                int i = 2;

                // The guard stops the do loop from running when only the type group is present.
                if (2 < split.Length)
                {
                    do
                    {
                        s += "{";
                        s += split[i];
                        s += "}";
                        ++i;
                    }
                    while (i < split.Length);
                }

                CBacVal bv;

                if (base.CountChilds > 0)
                {
                    bv = base[0];
                }
                else
                {
                    bv = null;
                }

                bv.ImportFromCSV(s);
            }
        }
        #endregion

        #region Eigenschaften
        /// <summary>
        /// The choice kinds; ValueDataType names the child class for each one.
        /// </summary>
        public enum E_LOGDATUM
        {
            [ValueDataType(typeof(CBoolBacVal))]
            BOOL_E = 0,
            [ValueDataType(typeof(CRealBacVal))]
            Real = 1,
            [ValueDataType(typeof(CEnumeratedBacVal))]
            Enumerated = 2,
            [ValueDataType(typeof(CUnsignedBacVal))]
            Unsigned = 3,
            [ValueDataType(typeof(CSignedBacVal))]
            Signed = 4,
            [ValueDataType(typeof(CBitStringBacVal))]
            BitString = 5,
            [ValueDataType(typeof(CNullBacVal))]
            NullValue = 6,
        };
        #endregion

        /// <summary>
        /// The getter returns null. The setter builds the child from a native record according to
        /// its data type. Double, octet string and character string records, and any type not
        /// listed, leave the current value in place but still end with isValid true.
        /// </summary>
        public unsafe override BACSTAC_PROPERTY_CONTENTS *PropContents
        {
            get
            {
                log.Warn("[CBacVal2.cpp] CLogDatumBacVal::PropContents::get( ");
                
                return (null);
            }
            internal set
            {
                log.Warn("[CBacVal2.cpp] CLogDatumBacVal::PropContents::set(BACSTAC_PROPERTY_CONTENTS * cont");
                isValid = false;

                switch (value->datatype)
                {
                    case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_NULL: // 0:
                    case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_BIT_STRING: // 8:
                        Value = new CNullBacVal(value);
                        break;

                    case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_BOOLEAN: // 1:
                        Value = new CBoolBacVal(value);
                        break;

                    case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_UNSIGNED: // 2:
                        Value = new CUnsignedBacVal(value);
                        break;

                    case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_SIGNED: // 3:
                        Value = new CSignedBacVal(value);
                        break;

                    case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_REAL: // 4:
                        Value = new CRealBacVal(value);
                        break;

                    case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_DOUBLE: // 5:
                        break;

                    case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_OCTET_STRING: // 6:
                        break;

                    case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_CHAR_STRING: // 7:
                        break;

                    // The enumerated child is created from its type code and then loaded through
                    // its own PropContents, not through a record constructor.
                    case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED: // 9:
                        Value = new CEnumeratedBacVal(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED);
                        ((CEnumeratedBacVal)Value).PropContents = value;
                        break;
                }

                isValid = true;
            }
        }

        /// <summary>
        /// Accepts the element when its t code, read as unsigned, is at most the REAL code, and
        /// lets CBacValFactory build the child from it. The uint cast also rejects negative codes:
        /// -1 becomes 4294967295 and throws SetValueException.
        /// </summary>
        public override void Set(XmlNode node)
        {
            log.Warn("[CBacVal2.cpp] CLogDatumBacVal::Set(System::Xml::XmlNode ");
            isValid = false;

            XmlAttribute att = (XmlAttribute)node.Attributes.GetNamedItem("t");
            if (att == null)
            {
                throw new OblerioXMLDeserializeException("Missing type\n" + node.OuterXml);
            }
            if ((uint)int.Parse(att.Value) <= (uint)BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_REAL)
            {
                Value = CBacValFactory.CreateBacVal(node);
                isValid = true;
            }
            else
            {
                throw new SetValueException("Invalid type for LogDatumBacVal:\n" + node.OuterXml);
            }
        }

    }
}
