/*
 * Wraps a client COV value, either a real increment or a null, as a choice whose single child at
 * index 0 carries the chosen value. It converts that value between a native tagBACSTAC_CLIENT_COV
 * block (PropContents and WriteToLocation), an XML fragment (Set and XMLSerialize) and
 * brace-delimited CSV text (ExportToCSV and ImportFromCSV). The native getter allocates a contents
 * record and an 8-byte COV block and fills the block through WriteToLocation. The native setter
 * reads the click_here selector to rebuild the child. Each reader clears isValid first and sets it
 * only after a value is accepted.
 */
using System.Xml;
using System;
using System.Runtime.InteropServices;


namespace BACnetModel
{
    /// <summary>
    /// BACnet client COV class.
    /// </summary>
    [HumanTypeName("Client COV")]
    [Editable(true)]
    public class CClientCovBacVal : CChoiceBacVal
    {
        /// <summary>
        /// Enumeration values indicating the choice of the client COV.
        /// </summary>
        public enum E_CLIENT_COV
        {
            /// <summary>
            /// Each member names the value class used for that choice through this attribute, and
            /// the enum is passed to the base constructor as the choice type.
            /// </summary>
            [ValueDataTypeAttribute(typeof(CRealBacVal))]
            Real = 1,
            [ValueDataTypeAttribute(typeof(CNullBacVal))]
            NULL_E = 0
        }

        /// <summary>
        /// Property value
        /// </summary>
        /// <value>Property value</value>
        /// <remarks>Property value</remarks>
        public override unsafe tagBACSTAC_PROPERTY_CONTENTS* PropContents
        {
            get
            {
                log.Warn("[CBacVal2.cpp] CClientCovBacVal::PropContents::get( ");
                // Both blocks are allocated before either is checked, so each failure branch below
                // frees whichever one succeeded and then returns null.
                tagBACSTAC_PROPERTY_CONTENTS* tmp = (tagBACSTAC_PROPERTY_CONTENTS*)Module1.@new((uint)sizeof(tagBACSTAC_PROPERTY_CONTENTS));

                tagBACSTAC_CLIENT_COV* cov = (tagBACSTAC_CLIENT_COV*)Module1.@new(8);

                if (tmp != null)
                {
                    if (cov != null)
                    {
                        // If the child is missing or is neither real nor null, WriteToLocation
                        // returns false and both blocks are freed.
                        if (!WriteToLocation(cov))
                        {
                            Module1.delete(cov);
                            Module1.delete(tmp);
                            return (null);
                        }
                        tmp->datatype = bacType;
                        tmp->content = cov;
                        // The length matches the 8 bytes allocated for the COV block, with one
                        // element; the returned record and its content are not freed here.
                        tmp->length = 8;
                        tmp->elements = 1;
                        return tmp;
                    }
                    Module1.delete(tmp);
                }
                else if (cov != null)
                    Module1.delete(cov);
                return null;
            }
            internal set
            {
                log.Warn("[CBacVal2.cpp] CClientCovBacVal::PropContents::set(BACSTAC_PROPERTY_CONTENTS * cont");
                // Cleared first, so every early exit below leaves the object invalid: a null
                // pointer, null content, a datatype other than CLIENT_COV, or an unknown selector.
                isValid = false;

                if (value != null)
                {
                    int data_type;
                    IntPtr value_extract;

                    value_extract = (IntPtr)value->content;

                    if (value_extract != IntPtr.Zero && value->datatype == BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_CLIENT_COV)
                    {
                        tagBACSTAC_CLIENT_COV* cov = (tagBACSTAC_CLIENT_COV*)value_extract;
                        // click_here selects the variant. The NULL code builds a CNullBacVal, the
                        // REAL code builds a CRealBacVal from increment, and any other code
                        // returns without changing Value.
                        data_type = cov->click_here;
                        if (data_type == (int)BACSTAC_CLIENT_COV.BACSTAC_CLIENT_COV_NULL)
                            this.Value = new CNullBacVal();
                        else if (data_type == (int)BACSTAC_CLIENT_COV.BACSTAC_CLIENT_COV_REAL)
                            this.Value = new CRealBacVal(cov->increment);
                        else
                            return;
                        isValid = true;
                    }
                }
            }
        }

        /// <summary>
        /// Method converting data into specified location 
        /// </summary>
        /// <param name="location">pointer on data source</param>
        /// <returns></returns>
        [return: MarshalAs(UnmanagedType.U1)]
        internal override unsafe bool WriteToLocation(void* location)
        {
            log.Warn("[CBacVal2.cpp] CClientCovBacVal::WriteToLocation(void * location");
            if (location == null)
                return false;

            CBacVal val;

            // The chosen value lives in the first child; with no children there is nothing to
            // write, so the method returns false.
            if (CountChilds > 0)
                val = this[0];
            else
                val = null;

            if (val == null)
                return false;

            // Uses an exact type comparison, so a subclass of either value type yields false. The
            // real case stores the value as a float, so its double precision is narrowed.
            Type type = val.GetType();
            if (type.Equals(typeof(CRealBacVal)))
            {
                ((tagBACSTAC_CLIENT_COV*)location)->click_here = (int)BACSTAC_CLIENT_COV.BACSTAC_CLIENT_COV_REAL;
                ((tagBACSTAC_CLIENT_COV*)location)->increment = (float)((CRealBacVal)Value).Get();
                return true;
            }
            else if (type.Equals(typeof(CNullBacVal)))
            {
                ((tagBACSTAC_CLIENT_COV*)location)->click_here = (int)BACSTAC_CLIENT_COV.BACSTAC_CLIENT_COV_NULL;
                ((tagBACSTAC_CLIENT_COV*)location)->increment = 0;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Method called for parsing value from XML element 
        /// </summary>
        /// <param name="node">XML Element</param>
        public override void Set(XmlNode node)
        {
            log.Warn("[CBacVal2.cpp] CClientCovBacVal::Set(System::Xml::XmlNode ");

            // Cleared before parsing so that a thrown exception leaves the object invalid; only
            // the last line sets it true.
            isValid = false;

            XmlAttribute att;
            BACSTAC_DATA_TYPE type;
            // selecting node
            XmlNode child_node = node.ChildNodes[0];
            // parsing node type
            att = (XmlAttribute)child_node.Attributes.GetNamedItem("t");
            // The t attribute of the first child node picks the variant, and int.Parse throws on
            // non-numeric text.
            if (att == null)
                throw new OblerioXMLDeserializeException("Missing type\n" + node.OuterXml);
            // parsing node value
            type = (BACSTAC_DATA_TYPE)int.Parse(att.Value);
            switch (type)
            {
                // null value
                case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_NULL:
                    {
                        Value = new CNullBacVal();
                        break;
                    }
                // real value
                case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_REAL:
                    {
                        // A real needs a v attribute parsed with double.Parse; for example,
                        // v="0.5" gives a CRealBacVal of 0.5.
                        att = (XmlAttribute)child_node.Attributes.GetNamedItem("v");
                        if (att == null)
                            throw new OblerioXMLDeserializeException("Missing value\n" + node.OuterXml);
                        else
                            // converting value
                            Value = new CRealBacVal(double.Parse(att.Value));

                        break;
                    }
                // Any data type other than NULL or REAL is rejected with an exception, which
                // leaves isValid false.
                default:
                    // throw exception if it is another type
                    throw new OblerioXMLDeserializeException("invalid type for Client cov\n" + node.OuterXml);
            }

            isValid = true;
        }


        /// <summary>
        /// Returns XML element for value. 
        /// </summary>
        /// <param name="doc">XML document</param>
        /// <returns>Element with value formated for xml</returns>
        public override XmlNodeList XMLSerialize(XmlDocument doc)
        {
            // Builds <list><n t=...>child XML</n></list> and returns the list's child nodes, a
            // one-element list holding the n element. Here t carries this object's own data type,
            // and the appended node carries the inner value.
            XmlNode node = doc.CreateElement("list");

            XmlNode child = doc.CreateElement("n");
            XmlAttribute att = doc.CreateAttribute("t");
            att.Value = ((int)BacStacType).ToString();
            child.Attributes.Append(att);

            CBacVal cbv;
            if (CountChilds > 0)
                cbv = this[0];
            else
                cbv = null;



            child.AppendChild(cbv.XMLSerialize(doc)[0]);

            node.AppendChild(child);

            return node.ChildNodes;

        }

        /// <summary>
        /// Constructor from pointer.
        /// </summary>
        /// <param name="contents">Pointer on data</param>
        public unsafe CClientCovBacVal(tagBACSTAC_PROPERTY_CONTENTS* contents)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_CLIENT_COV, typeof(E_CLIENT_COV))
        {
            PropContents = contents;
        }

        /// <summary>
        /// Constructor from other object
        /// </summary>
        /// <param name="prbval">Object to copy</param>
        public CClientCovBacVal(CClientCovBacVal prbval)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_CLIENT_COV, typeof(E_CLIENT_COV))
        {
            // Copies by passing the source's first child to Set.
            CBacVal val;
            if (prbval.CountChilds > 0)
                val = prbval[0];
            else
                val = null;

            Set(val);
        }

        /// <summary>
        /// Constructor from other object
        /// </summary>
        /// <param name="bval">Object to copy</param>
        public CClientCovBacVal(CBacVal bval)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_CLIENT_COV, typeof(E_CLIENT_COV))
        {
            Set(bval);
        }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public CClientCovBacVal()
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_CLIENT_COV, typeof(E_CLIENT_COV))
        {
        }

        /// <summary>
        /// Exports string presentation of value (CSV).
        /// </summary>
        /// <returns>String containing csv formatted value.</returns>
        public override string ExportToCSV()
        {
            // The output is the child's data type as an integer in braces, followed by the child's
            // own CSV text, for example {N} and then that text; ImportFromCSV reads this format
            // back.
            string str = "{";
            CBacVal val;
            int type;
            if (CountChilds > 0)
                val = this[0];
            else
                val = null;

            type = (int)(val.BacStacType);
            str += type.ToString();
            str += "}";
            if (CountChilds > 0)
                val = this[0];
            else
                val = null;

            str += val.ExportToCSV();

            return str;
        }

        /// <summary>
        /// Imports from CSV.
        /// </summary>
        /// <param name="str">CSV string containing data.</param>
        public override void ImportFromCSV(string str)
        {
            log.Warn("[CBacVal2.cpp] CClientCovBacVal::ImportFromCSV(String ");
            // Removing every closing brace and splitting on the opening brace turns {4}{1.5} into
            // the segments empty, 4 and 1.5. The second segment is the child's data type, and the
            // rest belong to the child.
            string s = str.Replace("}", "");

            string[] tmp = s.Split('{');
            if (tmp.Length >= 2)
            {
                // The choice type is assigned before the child is fetched below.
                this.ChoiceValueType = CBacValFactory.TypeOfBacVal((BACSTAC_DATA_TYPE)int.Parse(tmp[1]));
                s = "";

                int i;
                // Each remaining segment is wrapped in braces again, so {4}{1.5} hands {1.5} to
                // the child; input with fewer than two segments is ignored.
                for (i = 2; i < tmp.Length; ++i)
                {
                    s += "{";
                    s += tmp[i];
                    s += "}";
                }

                CBacVal val;
                if (CountChilds > 0)
                    val = this[0];
                else
                    val = null;

                val.ImportFromCSV(s);
            }
        }
    }
}
