/*
 * Holds a BACnet time-value pair as two child values: a CTimeBacVal at index 0 and a
 * CPrimitiveBacVal at index 1. Init creates both children, and every accessor reaches them by
 * casting this[0] and this[1]. The pair converts to and from several forms. Unmanaged property
 * contents go through PropContents, XML goes through Set(XmlNode) and XMLSerialize, and
 * brace-delimited CSV goes through ExportToCSV and ImportFromCSV. Other objects are copied in
 * through the Set overloads. Contents loads and object copies clear isValid at the start and set
 * it again only once both children have been filled.
 */
using System;
using System.Runtime.InteropServices;
using System.Xml;

namespace BACnetModel
{
    // ===========================================================================
    //
    // CBacTimeValueBacVal
    //
    // ===========================================================================
    // A time value pair.
    //
    // ---------------------------------------------------------------------------

    [HumanTypeName("Time Value")]
    public class CBacTimeValueBacVal : CBacVal
    {
        // Child values' component indices.
        private static int iTime = 0;
        private static int iValue = 1;

        /// <summary>
        /// Every member traces its entry at Warn level through this per-class logger.
        /// </summary>
        private static log4net.ILog log = log4net.LogManager.GetLogger(typeof(CBacTimeValueBacVal));

        /// <summary>
        /// Creates the two children in the fixed order the rest of the class assumes: time at index
        /// 0, value at index 1.
        /// </summary>
        protected override void Init() {
            log.Warn("[CBacVal1.cpp] CBacTimeValueBacVal::Init( ");
            base.Init();
            AddChildVal(new CTimeBacVal(), 0);
            AddChildVal(new CPrimitiveBacVal(), 1);
        }

        unsafe public override tagBACSTAC_PROPERTY_CONTENTS* PropContents {
            get {
                log.Warn("[CBacVal1.cpp] CBacTimeValueBacVal::PropContents::get(void ");
                tagBACSTAC_PROPERTY_CONTENTS* pContents;
                tagBACSTAC_TIME_VALUE* time_value;

                // Allocates the contents header and a 20-byte block for the pair on the unmanaged
                // heap with AllocHGlobal. Nothing here frees them, so whoever receives the pointer
                // owns both blocks and must release them with FreeHGlobal.
                pContents = (tagBACSTAC_PROPERTY_CONTENTS*)Marshal.AllocHGlobal(sizeof(tagBACSTAC_PROPERTY_CONTENTS)).ToPointer();
                time_value = (tagBACSTAC_TIME_VALUE*)Marshal.AllocHGlobal(20).ToPointer();
                if(pContents != null && time_value != null) {
                    // WriteToLocation, which this class does not override, fills the 20-byte block
                    // from the children. The length field records the same fixed 20 bytes, and
                    // elements records one pair.
                    WriteToLocation(time_value);
                    pContents->datatype = this.bacType;
                    pContents->content = time_value;
                    pContents->length = 20;
                    pContents->elements = 1;
                    return (pContents);
                }
                return (null);
            }

            internal set {
                tagBACSTAC_TIME_VALUE* time_value;
                CBacVal bval;
                CBacObj parObj = null;
                CBacProp parProp = null;

                log.Warn("[CBacVal1.cpp] CBacTimeValueBacVal::PropContents::set(BACSTAC_PROPERTY_CONTENTS * cont");
                // Validity is cleared first, so contents of another datatype leave the children
                // untouched and the value marked invalid.
                this.isValid = false;
                if(value->datatype == bacType) {
                    time_value = (tagBACSTAC_TIME_VALUE*)value->content;
                    ((CTimeBacVal)this[0]).Hour = time_value->time.hour;
                    ((CTimeBacVal)this[0]).Minute = time_value->time.minute;
                    ((CTimeBacVal)this[0]).Second = time_value->time.second;
                    ((CTimeBacVal)this[0]).Hundredths = time_value->time.hundredths;

                    // When FetchParents finds the owning object and property, the factory picks
                    // the value class from that object type and property id. Otherwise it must
                    // infer the class from the embedded contents alone.
                    if(!FetchParents(ref parObj, ref parProp))
                        bval = CBacValFactory.CreateBacVal(&time_value->value);
                    else
                        bval = CBacValFactory.CreateBacVal(parObj.Type, parProp.Id, &time_value->value);
                    ((CPrimitiveBacVal)this[1]).Set(bval);
                    // Reached only after both the time and the value children have been filled.
                    this.isValid = true;
                }
            }
        }

        //
        // Properties
        //
        // Time.

        public CTimeBacVal Time {
            [ShowValue("Time")]
            get { return (CTimeBacVal)this[0]; }
            set { this[0].Set(value); }
        }
        // Value.
        public CPrimitiveBacVal Value {
            [ShowValue("Value")]
            get { return ((CPrimitiveBacVal)this[1]); }
            set { this[1].Set(value); }
        }

        /// <summary>
        /// The reported size is the value's own BacStac size plus the fixed 20-byte pair block. For
        /// example, a value reporting 8 bytes gives 28.
        /// </summary>
        public override uint BacStacSize {
            get { 
                return (((CPrimitiveBacVal)this[1]).BacStacSize + 20u); 
            }
        }

        //
        // SETTING FUNCTIONS
        //
        public virtual void Set(XmlNode node) {
            log.Warn("[CBacVal1.cpp] CBacTimeValueBacVal::Set(System::Xml::XmlNode ");
            CBacVal bval;
            // Expects the time as the first child element, carrying its datatype number in
            // attribute "t", and the value as its next sibling. A first child without "t" fails in
            // the attribute lookup with a NullReferenceException before the datatype check is
            // reached.
            XmlNode cNode = node.ChildNodes[0];
            //first child is time
            int iTag = int.Parse(((System.Xml.XmlAttribute)(cNode.Attributes.GetNamedItem("t"))).Value);
            if((BACSTAC_DATA_TYPE)iTag != BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_TIME)
                throw new OblerioXMLDeserializeException("Invalid subnode for timevalue");

            ((CTimeBacVal)this[0]).Set(cNode);
            //second child is value
            cNode = cNode.NextSibling;
            // The factory decides the value's class from the sibling node, and the result is
            // copied into the existing value child.
            bval = CBacValFactory.CreateBacVal(cNode);
            ((CPrimitiveBacVal)this[1]).Set(bval);
        }

        public virtual void Set(CBacTimeValueBacVal bval) {
            log.Warn("[CBacVal1.cpp] CBacTimeValueBacVal::Set(BACnetModel::CBacTimeValueBacVal ");
            // If either child copy throws, the pair stays marked invalid.
            this.isValid = false;
            CPrimitiveBacVal val;
            CTimeBacVal T = (CTimeBacVal)bval[0];
            ((CTimeBacVal)this[0]).Set(T);
            val = (CPrimitiveBacVal)bval[1];
            ((CPrimitiveBacVal)this[1]).Set(val);
            this.isValid = true;
        }

        internal override void Set(System.Object val) {
            log.Warn("[CBacVal1.cpp] CBacTimeValueBacVal::Set(Object ");
            // Dispatch compares exact runtime types, so an instance of a class derived from one of
            // these falls through to the ArgumentException. An XmlElement goes to the XML parser,
            // and a null argument throws NullReferenceException at GetType.
            Type objType = val.GetType();
            if(objType == typeof(CBacTimeValueBacVal))
                Set((CBacTimeValueBacVal)val);
            else if(objType == typeof(CTimeBacVal))
                ((CTimeBacVal)this[0]).Set(val);
            else if(objType == typeof(CPrimitiveBacVal))
                ((CPrimitiveBacVal)this[1]).Set(val);
            else if(objType == typeof(XmlElement))
                Set((XmlNode)val);
            else
                throw new System.ArgumentException("Object is not CBacTimeValueBacVal, CTimeBacVal, CPrimitiveBacVal");
        }

        public override int CompareTo(System.Object obj) {
            log.Warn("[CBacVal1.cpp] CBacTimeValueBacVal::CompareTo(Object ");
            // Returns 0 for any argument, so every pair compares equal to everything.
            return (0);
        }

        // return string representation for GCN
        public override string ToString() {
            CPrimitiveBacVal bval;

            bval = (CPrimitiveBacVal)this[1];
            // Renders as the time, a slash, then the value, each using its own ToString.
            return this[0].ToString() + " / " + (bval.ToString());
    		
        }
        // Return the string representing contents of the Active Value
        public override string ExportToCSV() {
            // Produces "{time}{value}", for example "{T}{V}". ImportFromCSV reverses exactly this
            // form.
            string sRet = "{";
            CBacVal val;
            CPrimitiveBacVal bval;

            val = (CTimeBacVal)this[0];
            sRet = sRet + val.ToString();
            sRet = sRet + "}{";
            bval = (CPrimitiveBacVal)this[1];
            sRet = sRet + (bval.ToString());
            return (sRet + "}");
        }
        public override void ImportFromCSV(string str) {
            log.Warn("[CBacVal1.cpp] CBacTimeValueBacVal::ImportFromCSV(String ");
            String sTrim;
            CTimeBacVal timeBacVal;
            CBacVal bval;

            // remove the ending "}", split with "{": first one is empty,
            // second one is the time and third is the value
            sTrim = str.Replace("}", "");
            string [] sSplit;
            // Because every "}" is removed first, "{T}{V}" becomes "{T{V" and splits into "", "T"
            // and "V". Pieces that themselves contain braces change the count.
            sSplit = sTrim.Split("{".ToCharArray());

            // Any count other than three leaves both children unchanged and raises no error.
            if(sSplit.Length == 3) {
                timeBacVal = (CTimeBacVal)this[0];
                timeBacVal.Set(sSplit[1]);
                bval = (CPrimitiveBacVal)this[1];
                bval.Set(sSplit[2]);
            }
        }

        // serialize a value to XML
        public override XmlNodeList XMLSerialize(XmlDocument doc) {
            CBacVal bval;

            // Builds <list><n t="type">time node, value node</n></list> and returns the list's
            // children, a one-element list holding the <n> node.
            XmlNode retNode=doc.CreateElement("list");
            XmlNode node = doc.CreateElement("n");
        	
            XmlAttribute type=doc.CreateAttribute("t");
            type.Value = ((int)BacStacType).ToString();
            node.Attributes.Append(type);

            bval=(CTimeBacVal)this[0];
            XmlNodeList nl=bval.XMLSerialize(doc);
            // Item(0) is the child's own <n> element. AppendChild moves it out of the child's
            // temporary <list> into this node.
            XmlNode cNode = nl.Item(0);         // skip <list> node
            node.AppendChild(cNode);

            bval=(CPrimitiveBacVal)this[1];
            nl=bval.XMLSerialize(doc);
            cNode = nl.Item(0);      // skip <list> node
            node.AppendChild(cNode);
            // parent append Child!
            retNode.AppendChild(node);

            return retNode.ChildNodes;
        }

        // Constructor from a contents structure returned from a property read.
        unsafe public CBacTimeValueBacVal(tagBACSTAC_PROPERTY_CONTENTS* contents)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_TIME_VALUE, false, false) {
            // All state, including validity, comes from the PropContents setter.
            this.PropContents = contents;
        }

        public CBacTimeValueBacVal(CBacTimeValueBacVal bacVal)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_TIME_VALUE, bacVal.isValid, false) {
            log.Warn("[CBacVal1.cpp] CBacTimeValueBacVal::CBacTimeValueBacVal(CBacTimeValueBacVal ");
            // Init builds fresh children before Set copies the source's time and value into them.
            // The base receives the source's validity flag.
            this.Init();
            this.Set(bacVal);
        }

        // Constructor.
        public CBacTimeValueBacVal(CTimeBacVal time, CPrimitiveBacVal prval)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_TIME_VALUE, true, false) {
            log.Warn("[CBacVal1.cpp] CBacTimeValueBacVal::CBacTimeValueBacVal(CTimeBacVal ,CPrimitiveBacVal ");
            // Null arguments are rejected with ArgumentException before Init runs, and both
            // children are then copied from the arguments.
            if(null == time)
                throw new System.ArgumentException("time cannot be nullptr");
            if(null == prval)
                throw new System.ArgumentException("prval cannot be nullptr");
            this.Init();
            ((CTimeBacVal)this[0]).Set(time);
            ((CPrimitiveBacVal)this[1]).Set(prval);
        }

        // Default constructor with
        // valid set to true
        public CBacTimeValueBacVal()
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_TIME_VALUE, true, false) {
            log.Warn("[CBacVal1.cpp] CBacTimeValueBacVal::CBacTimeValueBacVal( ");
            // Both children start as freshly constructed defaults.
            this.Init();
        }

    } // end of class CBacTimeValueBacVal
} // end of namespace BACnetModel
