/*
 * Builds BACnet objects whose properties are all generic. They can come from a bare object
 * identifier, from another object whose properties are converted one by one, or from an "obj" XML
 * node. In that node, a hex "id" attribute gives the identifier and the child nodes are read as
 * properties. Each constructor clears the inherited property list before adding its own.
 */
using System;
using System.Xml;

namespace BACnetModel {
    // generic BACnet object

    public class CGenericBacObj : CBacObj, IOblerioXMLConfig{
        
        /// <summary>
        /// Private, so only this class can create the analog-input placeholder with instance 0 and
        /// no properties.
        /// </summary>
        private CGenericBacObj()
            : base (E_OBJS.ANALOG_INPUT, 0){
            log.Warn("[CBacObj.cpp] CGenericBacObj::CGenericBacObj( " );
            m_bacprops.Clear();
        }

        /// <summary>
        /// An object with only its identifier; the other properties are added by the caller.
        /// </summary>
        public CGenericBacObj(CObjIdentifierBacVal id)
            : base (CObjIdentifierBacVal.UintToType(id.Get()), CObjIdentifierBacVal.UintToInst(id.Get())){
            m_bacprops.Clear();
            Add(new CGenericBacProp(E_PROPS.PROP_OBJECT_IDENTIFIER, id));
        }

        public CGenericBacObj(CBacObj bobj)
            : base (bobj.Type, 0){
            log.Warn("[CBacObj.cpp] CGenericBacObj::CGenericBacObj(BACnetModel::CBacObj " );
            if (bobj == null) {
                throw new NullReferenceException("No valid BacObject");
            }

            // copy bacprop list and convert to generic props
            this.m_bacprops.Clear();
            foreach (CBacProp bprop in bobj.BacProps) {
                CGenericBacProp gprop = new CGenericBacProp(bprop);
                Add(gprop);
            }

            // Only native sources have their raw hardware identifier copied; for other sources the
            // new object's own value is kept.
            if (bobj.IsNative) {
                // convert raw object identifier for all native objects
                uint objidraw = bobj.HardwareIdentifierRaw.Get();
                this.HardwareIdentifierRaw.Set(objidraw);
            }


        }

        #region IOblerioXMLConfig members

        public static new CBacObj XMLDeserialize(System.Xml.XmlNode node) {
            if (node.Name != "obj") {
                throw new OblerioXMLDeserializeException("CGenericBacObj::XMLDeserialize: Invalid object node:\n" + node.OuterXml);
            }

            XmlAttribute idAttr = (XmlAttribute)node.Attributes.GetNamedItem("id");
            // A missing id is reported and gives null instead of an exception, so callers must
            // check the result.
            if (idAttr == null) {
                CComm.Msg(null, "CGenericBacObj::XMLDeserialize: Missing object id:\n" + node.OuterXml);
                return null;
            }

            // The id is parsed as hex without a 0x prefix, so "1F" gives 31. Invalid hex throws
            // FormatException, which is not caught here.
            CGenericBacObj obj = new CGenericBacObj(
                new CObjIdentifierBacVal(uint.Parse(idAttr.Value, System.Globalization.NumberStyles.AllowHexSpecifier))
                );

            // parse all properties

            foreach (XmlNode child in node.ChildNodes) {
                try {
                    // A null result is skipped. A deserialize exception loses only that child, and
                    // the loop goes on with the rest.
                    CBacProp prop = CGenericBacProp.XMLDeserialize(child);
                    if (prop != null) {
                        obj.Add(prop);
                    }
                } catch (OblerioXMLDeserializeException exc) {
                    // error during deserialize
                    CComm.Msg(null, "CGenericBacObj::XMLDeserialize: " + exc.Message + "\n" + exc.StackTrace);
                }

            }

            return obj;
        }

        #endregion IOblerioXMLConfig members

    }
}
