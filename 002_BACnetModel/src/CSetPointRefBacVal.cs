using System.Runtime.InteropServices;
using System.Xml;
using log4net;

namespace BACnetModel {
    /// <summary>
    /// <b>Implemented</b> <br />
    /// Represents BACnetSetPointReference 
    /// <pre> ObjectPropertyReference ::= SEQUENCE {
    ///objectIdentifier [0] BACnetObjectIdentifier ,
    ///propertyIdentifier [1] BACnetPropertyIdentifier ,
    ///propertyArrayIndex [2] Unsigned OPTIONAL --used only with array datatype
    /// if omitted with an array the entire array is referenced
    ///} -- OBject Property Reference
    /// </pre> <br /><br />
    /// 
    /// 
    /// CSetPointRefBacVal contains one child: <br />
    /// [0] CObjectPropertyRefBacVal isValid = undefinedAddress
    /// </summary>
    /// <remarks>Chnages 7/27/2006
    /// BACnetSetPointReference refactored, contains one child:
    /// [0] CObjPropRefBacVal isOptional = true;
    /// 
    /// 
    /// 6/8/06 changes
    /// BACnetSetPointReference ::= <br />
    /// SEQUENCE {<br />
    /// --Referenced Setpoint written by other control logic to determin Feedback<br />
    /// setpointReference [0] BACnetObjectPropertyReference OPTIONAL isValid = undefinedAddress<br />
    /// }
    /// </remarks>
    [HumanTypeName("SetPointRefBacVal")]
    public class CSetPointRefBacVal : CBacVal {
        /// <summary>
        /// Index of the only child, a CObjPropRefBacVal marked optional by Init.
        /// </summary>
        private static int iObjPropIdent = 0;

        /// <summary>
        /// Sequence Contents
        /// </summary>
        /// 
        public unsafe CSetPointRefBacVal(tagBACSTAC_PROPERTY_CONTENTS * contents)
            : base((BACSTAC_DATA_TYPE)31, false, false) {
            // Init must come first because the PropContents setter writes through
            // ObjectPropertyIdentifier, which is child 0.
            Init();
            PropContents = contents;
        }

        public CSetPointRefBacVal(CSetPointRefBacVal bacVal)
            : base((BACSTAC_DATA_TYPE)31, bacVal.isValid, false) {
            log.Warn("[CBacVal2.cpp] CSetPointRefBacVal::CSetPointRefBacVal(CSetPointRefBacVal " );
            Init();
            Set(bacVal);
        }

        public CSetPointRefBacVal(CObjPropRefBacVal ObjectPropertyIdentifier)
            : base((BACSTAC_DATA_TYPE)31, false, false) {
            log.Warn("[CBacVal2.cpp] CSetPointRefBacVal::CSetPointRefBacVal(CObjPropRefBacVal " );
            Init();
            ((CObjPropRefBacVal)this[iObjPropIdent]).Set(ObjectPropertyIdentifier);
        }

        public CSetPointRefBacVal()
            : base((BACSTAC_DATA_TYPE)31, false, false) {
            log.Warn("[CBacVal2.cpp] CSetPointRefBacVal::CSetPointRefBacVal( " );
            Init();
        }

        protected override void Init() {
            log.Warn("[CBacVal2.cpp] CSetPointRefBacVal::Init( " );
            base.Init();
            AddChildVal(new CObjPropRefBacVal(), (uint)iObjPropIdent);
            /*Adding attributes to the child BacVal by reference 
             * as required by the Sequence rules for the Ref*/
            CObjPropRefBacVal child = (CObjPropRefBacVal)this[iObjPropIdent];

            // Because the child is optional, it may be invalid while the set-point reference as a
            // whole stays valid. WriteToLocation and XMLSerialize both skip an invalid child.
            child.IsOptional = true;
        }


        /// <summary>
        /// <b>Implemented</b> <br />
        /// 
        /// </summary>
        public override unsafe tagBACSTAC_PROPERTY_CONTENTS* PropContents {
            get {

                log.Warn("[CBacVal2.cpp] CSetPointRefBacVal::PropContents::get(void " );

                // Same ownership rule as the prescale getter: the caller owns both blocks, and a
                // partial allocation is freed before null is returned.
                tagBACSTAC_PROPERTY_CONTENTS
                * ret = (tagBACSTAC_PROPERTY_CONTENTS*)Module1.@new((uint)sizeof(tagBACSTAC_PROPERTY_CONTENTS));
                tagBACSTAC_SETPOINT_REF * val
                = (tagBACSTAC_SETPOINT_REF*)Module1.@new(20);
                if (ret != null) {
                    if (val != null) {
                        if (!WriteToLocation(val)) {
                            Module1.delete(val);
                            Module1.delete(ret);
                            return (tagBACSTAC_PROPERTY_CONTENTS*)0;
                        }
                        ret->datatype = bacType;
                        ret->content = val;
                        // 20 bytes, the size allocated for the set-point block. WriteToLocation
                        // fills the child starting at offset 4.
                        ret->length = 20;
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
                log.Warn("[CBacVal2.cpp] CSetPointRefBacVal::PropContents::set(BACSTAC_PROPERTY_CONTENTS * cont" );
                // The value becomes valid once the tag matches, even if the native isValid flag is
                // 0; in that case only the child is marked invalid.
                isValid = false;
                if (value != null) {
                    tagBACSTAC_SETPOINT_REF * prt;
                    int num5;
                    void* num4 = value->content;
                    if ((num4 != null) && (value->datatype == BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_SETPOINT_REF)) {
                        prt = (tagBACSTAC_SETPOINT_REF*)num4;
                        if (prt->isValid == 1) {
                            // The object type goes in the high 10 bits and the instance in the low
                            // 22 bits. For example, type 2 with instance 5 packs to (2 << 22) | 5
                            // = 8388613.
                            uint ObjId = (prt->objectId.type << 22) | prt->objectId.instance;
                            ObjectPropertyIdentifier.ObjectIdentifier.Set(ObjId);
                            ObjectPropertyIdentifier.PropertyIdentifier.Set((int)prt->propId);
                            num5 = (int)prt->arrayIndex;
                            // A negative array index means none was given, so the optional index
                            // is marked invalid rather than set.
                            if (num5 < 0) {
                                ObjectPropertyIdentifier.PropertyArrayIndex.MarkInvalid();
                            } else {
                                ObjectPropertyIdentifier.PropertyArrayIndex.Set((uint)num5);
                            }
                        } else {
                            ObjectPropertyIdentifier.MarkInvalid();
                        }
                        isValid = true;
                    }
                }
            }
        }


        /// <summary>
        /// Writes the contents of this object to the specified location.
        /// </summary>
        /// <param name="location">The location.</param>
        /// <returns></returns>
        [return: MarshalAs(UnmanagedType.U1)]
        internal override unsafe bool WriteToLocation(void * location) {
            log.Warn("[CBacVal2.cpp] CSetPointRefBacVal::WriteToLocation(void * location" );
            if (location == null) {
                return false;
            }
            // An invalid optional child writes nothing and still returns true. Only a failed write
            // of a valid child returns false. Offset 4 assumes the child block follows a 4-byte
            // header.
            if (((CObjPropRefBacVal)this[iObjPropIdent]).IsValid && !((CObjPropRefBacVal)this[iObjPropIdent]).WriteToLocation((void*)(((int)location + 4)))) {
                return false;
            }
            return true;
        }

        public CObjPropRefBacVal ObjectPropertyIdentifier {
            [IsOptional(true)]
            [ShowValue("ObjectPropertyIdentifier")]
            get { return (CObjPropRefBacVal)this[iObjPropIdent]; }
            set { this[iObjPropIdent].Set(value); }
        }

        public string CSV {
            get {
                return ((CObjPropRefBacVal)this[iObjPropIdent]).XMLValue;
            }
        }





        /// <summary>
        /// Sets the value(s) for this object using the XmlNode provided.
        /// Match a binary xml file with only one element:<br />
        /// IN XML EXAMPLE<br />
        /// <pre>
        /// &lt;n t="31"&gt;<br />
        ///    &lt;n t="22"&gt;<br />
        ///       &lt;n t="12"&gt;<br />
        ///          &lt;OBJIDENTIFER /&gt; <br />
        ///       &lt;/n&gt;<br />
        ///       &lt;n t="9"&gt;<br />
        ///          enumvalue<br />/ 1 should be present value<br />
        ///       &lt;/n&gt;<br />
        ///       &lt;n t="2"&gt;<br />
        ///          200<br />
        ///       &lt;/n&gt;<br />
        ///    &lt;/n&gt;<br />
        /// &lt;/n&gt;<br />
        /// </pre> <br /><br />
        /// 
        /// t must be "31" for BACnet SetPointReferenece
        /// </summary>
        /// <param name="node">The node.</param>
        /// <exception cref="OblerioXMLDeserializeException">
        /// Invalid child node amount
        /// </exception>
        public void Set(XmlNode node) {
            log.Warn("[CBacVal2.cpp] CSetPointRefBacVal::Set(System::Xml::XmlNode " );

            isValid = false;
            // This condition can never be true, because a count cannot be both below 1 and above
            // 5. So the child count is not checked here.
            if ((node.ChildNodes.Count < 1) && (node.ChildNodes.Count > 5)) {
                throw new OblerioXMLDeserializeException("Invalid number of childnodes");
            }

            /*SetPoint Reference*/
            XmlNode splItem = node.ChildNodes[0];
            // With no child node the reference is treated as absent: the child is marked invalid
            // while the set-point value itself counts as valid.
            if (splItem == null)
            {
                ((CObjPropRefBacVal)this[iObjPropIdent]).MarkInvalid();
                isValid = true;
                return;
            }

            XmlAttribute XMLAttr = (XmlAttribute)splItem.Attributes.GetNamedItem("t");
            // A missing t attribute throws NullReferenceException here rather than the deserialize
            // exception.
            BACSTAC_DATA_TYPE bacDataType = (BACSTAC_DATA_TYPE)int.Parse(XMLAttr.Value);
            if (bacDataType != BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_OBJ_PROP_REF) {
                throw new OblerioXMLDeserializeException("invalid type for setpointReference: \n" + node.OuterXml);
            }

            /*Object Identifier*/
            splItem = splItem.ChildNodes[0];
            XMLAttr = (XmlAttribute)splItem.Attributes.GetNamedItem("t");
            bacDataType = (BACSTAC_DATA_TYPE)int.Parse(XMLAttr.Value);
            if (bacDataType != (BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_OBJECT_ID)) {
                throw new OblerioXMLDeserializeException("invalid type for objectId: \n" + node.OuterXml);
            }

            ((CObjIdentifierBacVal)((CObjPropRefBacVal)this[iObjPropIdent])[0]).Set(splItem);


            //*PropertyIdentifier*//
            splItem = splItem.NextSibling;
            XMLAttr = (XmlAttribute)splItem.Attributes.GetNamedItem("t");
            bacDataType = (BACSTAC_DATA_TYPE)int.Parse(XMLAttr.Value);
            if (bacDataType != (BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED)) {
                throw new OblerioXMLDeserializeException("invalid type for propertyIdentifier:\n" + node.OuterXml);
            }

            this.ObjectPropertyIdentifier.PropertyIdentifier.Set(splItem);

            //one element is always there
            splItem = splItem.NextSibling;
            //set it to valid
            ObjectPropertyIdentifier.IsValid = true;
            //if NO NEXT SIBLING => arrayIndex is not present
            if (splItem == null) {
                isValid = true;
                ObjectPropertyIdentifier.PropertyArrayIndex.IsValid = false;
                return;
            } else {
                XMLAttr = (XmlAttribute)splItem.Attributes.GetNamedItem("t");
                //as we have our optional child - check it
                if (int.Parse(XMLAttr.Value) == 2) {
                    ObjectPropertyIdentifier.PropertyArrayIndex.Set(splItem);
                } else {
                    ObjectPropertyIdentifier.PropertyArrayIndex.IsValid = false;
                }

                // Both branches set the value valid, and any further siblings are ignored.
                if (splItem.NextSibling != null) {
                    isValid = true;
                } else {
                    isValid = true;
                }

            }

        }



        public void Set(CSetPointRefBacVal @ref) {
            log.Warn("[CBacVal2.cpp] CSetPointRefBacVal::Set(CSetPointRefBacVal " );
            isValid = false;
            CObjPropRefBacVal reference = (CObjPropRefBacVal)@ref[iObjPropIdent];
            ((CObjPropRefBacVal)this[iObjPropIdent]).Set(reference);
            // Validity is copied only after the child is set, so a throw during copying leaves
            // this value invalid.
            isValid = @ref.isValid;



        }

        internal override void Set(object val) {
            log.Warn("[CBacVal2.cpp] CSetPointRefBacVal::Set(Object " );
            // A null val is ignored and leaves the value unchanged. Unlike the prescale version,
            // an unsupported type throws.
            if (val != null) {
                System.Type objType = val.GetType();
                if (objType == typeof(CSetPointRefBacVal)) {
                    Set((CSetPointRefBacVal)val);
                } else if (objType == typeof(CObjPropRefBacVal)) {
                    ((CObjPropRefBacVal)this[iObjPropIdent]).Set((CObjPropRefBacVal)val);
                } else if (objType == typeof(XmlElement)) {
                    Set((XmlNode)val);
                } else {
                    throw new System.ArgumentException("Object is not     CObjPropRefBacVal, CObjIdentifierBacVal, CUnsignedBacVal");
                }
            }
        }



        /// <summary>
        /// Compares the specified object.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <returns></returns>
        public override int CompareTo(object obj) {
            log.Warn("[CBacVal2.cpp] CSetPointRefBacVal::CompareTo(Object " );
            // Only an exact CSetPointRefBacVal compares. A null obj throws NullReferenceException
            // rather than ArgumentException.
            if (obj.GetType() != typeof(CSetPointRefBacVal)) {
                throw new System.ArgumentException("Object is not of type CObjPropReference");
            }
            CObjPropRefBacVal val = (CObjPropRefBacVal)((CSetPointRefBacVal)obj)[iObjPropIdent];
            return ((CObjPropRefBacVal)this[iObjPropIdent]).CompareTo(val);
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString() {

            return ((CObjPropRefBacVal)this[iObjPropIdent]).ToString();
        }

        /// <summary>
        /// CSV MUST MATCH PATTERN: '{' _subProp '}'
        /// where _subProp is the CSV of sub-BAC VALUE
        /// </summary>
        /// <returns></returns>
        public override string ExportToCSV() {
            string s = "";
            CObjPropRefBacVal val = (CObjPropRefBacVal)this[iObjPropIdent];
            // No braces are added here: the output is exactly the child's CSV, which matches
            // ImportFromCSV passing its input straight to the child.
            s += val.ExportToCSV();

            return s;
        }






        /// <summary>
        /// CSV MUST MATCH PATTERN: '{' _subProp '}'
        /// where _subProp is the CSV of a sub-BAC VALUE
        /// </summary>
        /// <param name="str">The Comma Seperated Value(s)</param>
        public override void ImportFromCSV(string str) {
            log.Warn("[CBacVal2.cpp] CSetPointRefBacVal::ImportFromCSV(String " );
            ((CObjPropRefBacVal)this[iObjPropIdent]).ImportFromCSV(str);


        }

        public override XmlNodeList XMLSerialize(XmlDocument doc) {
            XmlNode outerNode = doc.CreateElement("list");
            XmlNode setPointNode = doc.CreateElement("n");
            XmlAttribute XMLAttr = doc.CreateAttribute("t");
            XMLAttr.Value = ((int)BacStacType).ToString();
            setPointNode.Attributes.Append(XMLAttr);
            // An invalid optional child is left out, which produces an empty t="31" element.
            // Set(XmlNode) reads that back as an absent reference.
            if (((CObjPropRefBacVal)this[iObjPropIdent]).IsValid) {
                CObjPropRefBacVal objPropRef = (CObjPropRefBacVal)this[iObjPropIdent];
                setPointNode.AppendChild(objPropRef.XMLSerialize(doc)[0]);
            }
            outerNode.AppendChild(setPointNode);
            return outerNode.ChildNodes;
        }

        private static ILog log = LogManager.GetLogger(typeof(CSetPointRefBacVal));
    }
}
