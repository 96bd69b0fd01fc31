using System.Runtime.InteropServices;
using System.Xml;
using log4net;

namespace BACnetModel {
    /// <summary>
    /// <b>Implemented</b> <br />
    /// Represents BACnetPrescale
    /// <pre> Prescale  ::= SEQUENCE { 
    ///  multiplier [0] Unsigned , 
    ///  moduloDivide [1] Unsigned 
    ///} </pre> <br /><br />
    /// CPrescaleBacVal contains two children <br />
    /// [0] CUnsignedBacVal multiplier <br />
    /// [1] CUnsignedBacVal moduloDivide
    /// </summary>
    [HumanTypeName("Prescale")]
    public class CPrescaleBacVal : CBacVal {

        /// <summary>
        /// The native contents are read, not kept: the setter copies both fields into the children,
        /// so the caller keeps ownership of the pointer.
        /// </summary>
        public unsafe CPrescaleBacVal(tagBACSTAC_PROPERTY_CONTENTS * contents) 
            : base((BACSTAC_DATA_TYPE)48, true, false) {
            // Init must run before PropContents is assigned, because the setter indexes the two
            // children that Init adds.
            Init();
            PropContents = contents;
        }

        public CPrescaleBacVal(CPrescaleBacVal bacVal)
            : base((BACSTAC_DATA_TYPE)48, true, false) {
            Init();
            // Set reads the other instance's children by index, so the children of this instance
            // must already exist.
            Set(bacVal);
        }

        public CPrescaleBacVal() : base((BACSTAC_DATA_TYPE)48, true, false) {
            Init();
        }

        /// <summary>
        /// Calls initialization functions for this and all child BAC values.  
        /// Initializes Multiplier to 0 and ModuloDivide to 1 at default.
        /// </summary>
        protected override void Init() {
            // Runs on every construction; base.Init is called first and the children are added in
            // index order 0 then 1, matching iMultiplier and iModuloDivide.
            log.Warn("[CBacVal2.cpp] CPrescaleBacVal::Init( " );
            base.Init();
            AddChildVal(new CUnsignedBacVal(), (uint)iMultiplier);
            // ModuloDivide starts at 1 rather than 0, so a default Prescale never holds a zero
            // divisor, which the ModuloDivide setter also rejects.
            AddChildVal(new CUnsignedBacVal(), (uint)iModuloDivide);
            ((CUnsignedBacVal)this[iModuloDivide]).Set(1u);

        }

        /// <summary>
        /// <b>Implemented</b><br />
        /// </summary>
        public override unsafe tagBACSTAC_PROPERTY_CONTENTS* PropContents {
            get {
                log.Warn("[CBacVal2.cpp] CPrescaleBacVal::PropContents::get( " );
                // Both blocks come from Module1.@new and the caller takes ownership of them. On
                // any failure, whatever was already allocated is released and a null pointer is
                // returned.
                tagBACSTAC_PROPERTY_CONTENTS
                * ret = (tagBACSTAC_PROPERTY_CONTENTS*)Module1.@new((uint)sizeof(tagBACSTAC_PROPERTY_CONTENTS));
                tagBACSTAC_PRESCALE * val
                = (tagBACSTAC_PRESCALE*)Module1.@new(8);
                if (ret != null) {
                    if (val != null) {
                        if (!WriteToLocation(val)) {
                            Module1.delete(val);
                            Module1.delete(ret);
                            return (tagBACSTAC_PROPERTY_CONTENTS*)0;
                        }
                        ret->datatype = bacType;
                        ret->content = val;
                        // The length of 8 is the size of the two-field prescale block allocated
                        // above.
                        ret->length = 8U;
                        ret->elements = 1;
                        return ret;
                    }
                    Module1.delete(ret);
                } else if (val != null) {
                    Module1.delete(val);
                }
                return (tagBACSTAC_PROPERTY_CONTENTS*)0;
            }
            internal set {
                log.Warn("[CBacVal2.cpp] CPrescaleBacVal::PropContents::set(BACSTAC_PROPERTY_CONTENTS * cont" );
                // Invalid until a non-null pointer carrying tag 0x30 (48, this type's tag) has
                // been read; any other input leaves the children unchanged and the value invalid.
                isValid = false;
                if (value != null) {
                    tagBACSTAC_PRESCALE * prt;
                    void* num4 = value->content;
                    if ((num4 != null) && ((int)value->datatype == 0x30)) {
                        prt = (tagBACSTAC_PRESCALE*)num4;
                        ((CUnsignedBacVal)this[iMultiplier]).Set(prt->multiplier);
                        ((CUnsignedBacVal)this[iModuloDivide]).Set(prt->moduloDivide);
                        isValid = true;
                    }
                }
            }
        }


        /// <summary>
        /// Writes the contents of this object to the specified location.
        /// Returns false if the location is null.
        /// </summary>
        /// <param name="location">The location.</param>
        /// <returns></returns>
        [return: MarshalAs(UnmanagedType.U1)]
        internal override unsafe bool WriteToLocation(void * location) {
            log.Warn("[CBacVal2.cpp] CPrescaleBacVal::WriteToLocation(void * location" );
            // A null location writes nothing and returns false, which the PropContents getter
            // turns into a freed allocation and a null result.
            if ((location != null)) {
                CUnsignedBacVal val;
                val = (CUnsignedBacVal)this[iMultiplier];
                ((tagBACSTAC_PRESCALE*)location)->multiplier = val.Get();
                val = (CUnsignedBacVal)this[iModuloDivide];
                ((tagBACSTAC_PRESCALE*)location)->moduloDivide = val.Get();
                return true;

            }
            return false;
        }


        public CUnsignedBacVal Multiplier {
            [ShowValue("Multiplier")]
            get { return (CUnsignedBacVal)this[iMultiplier]; }
            set { this[iMultiplier].Set(value); }
        }

        public CUnsignedBacVal ModuloDivide {
            [ShowValue("ModuloDivide")]
            get { return (CUnsignedBacVal)this[iModuloDivide]; }
            set {
                // Any divisor below 1, that is 0, is rejected so the pair never holds a zero
                // divisor.
                if (value.Get() < 1) {
                    throw new OblerioAppException("ModuloDivide must be greater than 0");
                }
                this[iModuloDivide].Set(value);
            }
        }

        /// <summary>
        /// Sets the specified Prescale values.
        /// </summary>
        /// <param name="val">The val.</param>
        public void Set(CPrescaleBacVal val) {
            log.Warn("[CBacVal2.cpp] CPrescaleBacVal::Set(CPrescaleBacVal " );
            isValid = false;
            CUnsignedBacVal reference = (CUnsignedBacVal)val[iMultiplier];
            ((CUnsignedBacVal)this[iMultiplier]).Set(reference);
            CUnsignedBacVal val3 = (CUnsignedBacVal)val[iModuloDivide];
            ((CUnsignedBacVal)this[iModuloDivide]).Set(val3);
            // Validity is copied from the source only after both children are set, so a throw
            // partway through leaves this value marked invalid.
            isValid = val.IsValid;

        }

        /// <summary>
        /// Sets the value(s) for this object using the XmlNode provided.
        /// Match a prescale xml file with the following structure:
        /// IN XML EXAMPLE
        /// <pre>
        /// &lt;n
        ///    t="48"&gt;<br/>
        ///   &lt;n
        ///   t="2"&gt;
        /// 0 &lt;/n&gt; <br/>
        ///   &lt;n
        ///   t="2"&gt;
        /// 10 &lt;/n&gt;<br/>
        /// &lt;/n&gt; 
        /// </pre> <br /><br />
        /// t must be "48" for BACnet Prescale  <br /><br />
        /// t must "2" for BACnet Unsigned  <br /><br />
        /// </summary>
        /// <param name="node">The node.</param>
        /// <exception cref="OblerioXMLDeserializeException">
        /// </exception>
        public virtual void Set(XmlNode node) {
            log.Warn("[CBacVal2.cpp] CPrescaleBacVal::Set(System::Xml::XmlNode " );


            // The value stays invalid if any check below throws; only a complete parse sets it
            // back to true.
            isValid = false;
            XmlNode childNode = node.FirstChild;
            // Exactly two children are required, multiplier first and then moduloDivide; their
            // order in the XML gives their meaning.
            if (node.ChildNodes.Count != 2)
            {
                throw new OblerioXMLDeserializeException("Invalid number of nodes for " + "CPrescaleBacVal\n" + node.OuterXml);
            }

            XmlAttribute XMLAttr = (XmlAttribute)node.Attributes.GetNamedItem("t");
            if (XMLAttr == null) {
                throw new OblerioXMLDeserializeException("Missing type attribute\n" + node.OuterXml);
            }
            // 0x30 is 48, the same tag the constructors pass to the base class.
            if (int.Parse(XMLAttr.Value) != 0x30) {
                throw new OblerioXMLDeserializeException("Invalid Type for propID:\n" + node.OuterXml);
            }

            //Multiplier
            ((CUnsignedBacVal)this[iMultiplier]).Set(childNode);
            childNode = childNode.NextSibling;
            //Modulo Divide
            ((CUnsignedBacVal)this[iModuloDivide]).Set(childNode);
            isValid = true;
            return;

        }

        internal override void Set(object val) {
            log.Warn("[CBacVal2.cpp] CPrescaleBacVal::Set(System::Object " );
            // Only the exact types CPrescaleBacVal and XmlElement are accepted, and a subclass
            // does not match. Any other type silently leaves the value invalid, and a null val
            // throws.
            System.Type objType = val.GetType();
            isValid = false;

            if (objType == typeof(CPrescaleBacVal)) {
                Set((CPrescaleBacVal)val);
            } else if (objType == typeof(XmlElement)) {
                Set((XmlNode)val);
            }
        }



        public override XmlNodeList XMLSerialize(XmlDocument doc) {
            XmlNode outerNode = doc.CreateElement("list");
            XmlNode prescaleNode = doc.CreateElement("n");
            XmlAttribute XMLAttr = doc.CreateAttribute("t");
            XMLAttr.Value = ((int)BacStacType).ToString();
            prescaleNode.Attributes.Append(XMLAttr);

            try {
                // Each child serializes to a list, and only its first node is nested under the
                // prescale element.
                prescaleNode.AppendChild(Multiplier.XMLSerialize(doc)[0]);
                prescaleNode.AppendChild(ModuloDivide.XMLSerialize(doc)[0]);
                outerNode.AppendChild(prescaleNode);
            } catch (System.NullReferenceException e) {
                //if wrong setup and some part is not set (null pointer) 
                string message = "NullReferenceException in " + "CPrescaleBacVal->XMLSerialize:\n";
                message = message + e.StackTrace;
                CComm.Msg(this, message);
            }
            // The result is a list holding the single prescale element. If serialization threw,
            // the list is empty.
            return outerNode.ChildNodes;
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString() {

            // For example, multiplier 3 and divide 10 give "3 / 10".
            return ((CUnsignedBacVal)this[iMultiplier]).ToString() + " / " + ((CUnsignedBacVal)this[iModuloDivide]).ToString();
        }

        /// <summary>
        /// Exports to CSV.
        /// CSV MUST MATCH PATTERN: '{' _subProp '}'
        /// where _subProp is the CSV of sub-BAC VALUE
        /// </summary>
        /// <returns></returns>
        public override string ExportToCSV() {
            string s = "{";
            CUnsignedBacVal multiplier = (CUnsignedBacVal)this[iMultiplier];
            s += multiplier.ToString();
            // For example, multiplier 3 and divide 10 give "{3}{10}", the form that ImportFromCSV
            // reads back.
            s += "}{";
            CUnsignedBacVal moduloDivide = (CUnsignedBacVal)this[iModuloDivide];
            s += moduloDivide.ToString();
            s += "}";

            return s;
        }

        /// <summary>
        /// CSV MUST MATCH PATTERN: '{' _subProp '}' where _subProp is the CSV of a sub - BAC VALUE
        /// </summary>
        /// <param name="str">The Comma Seperated Value(s)</param>
        public override void ImportFromCSV(string str) {
            log.Warn("[CBacVal2.cpp] CPrescaleBacVal::ImportFromCSV(String " );

            // Dropping the closing braces and splitting on '{' turns "{3}{10}" into ["", "3",
            // "10"], so a well-formed string yields three parts.
            string test = str.Replace("}", "");
            string[] parts = test.Split('{');

            // Input that does not split into exactly three parts is ignored silently and leaves
            // both values unchanged.
            if (parts.Length == 3) {
                ((CUnsignedBacVal)this[iMultiplier]).ImportFromCSV("{" + parts[1] + "}");
                ((CUnsignedBacVal)this[iModuloDivide]).ImportFromCSV("{" + parts[2] + "}");
            }
        }

        private static int iMultiplier = 0;
        private static int iModuloDivide = 1;
        private static ILog log = LogManager.GetLogger(typeof(CPrescaleBacVal));
    }
}
