/*
 * Converts a BACnet property to and from an XML "p" element. Its "id" attribute holds the numeric
 * property id and its children hold the serialized value. Value types are changed from new to old
 * form on write and from old to new form on read.
 */
using System;
using System.Xml;

namespace BACnetModel
{
    public class CGenericBacProp : CBacProp, IOblerioXMLConfig
    {
        public CGenericBacProp(E_PROPS propId, CBacVal val) : base( propId, val )
        {
        }

        public CGenericBacProp(CBacProp prop) : base( prop )
        {
        }
        

        #region IOblerioXMLConfig Members

        /// <summary>
        /// Returns null, not an empty element, when the value throws or yields no nodes, so callers
        /// must check for null.
        /// </summary>
        public virtual XmlNode XMLSerialize(XmlDocument doc)
        {
            XmlNode p = doc.CreateElement("p");

            XmlAttribute attr = doc.CreateAttribute("id");
            // The enum is written as a decimal integer, which XMLDeserialize reads back with
            // Int32.Parse.
            attr.Value = ((int) m_id).ToString();
            p.Attributes.Append(attr);

            XmlNodeList valNodes = null;
            
            try
            {
                valNodes = m_value.XMLSerialize(doc);
            }
            catch( Exception e )
            {
                CComm.Msg( this, "CGenericBacProp::XMLSerialize: Property " + ToString() + " without value.                                \n" + e.StackTrace );
                
                return null;
            }

            if (valNodes == null) return null;

            int cVals = valNodes.Count;
            if (cVals == 0) return null;
            
            for (int i = 0; i < cVals; ++i) 
            {
                p.AppendChild( valNodes[0] );
            }
                        
            XmlNodeList tmp = p.ChildNodes;
            for (int i = 0; i < tmp.Count; ++i)
            {
                // Type conversion runs only after the children are attached to the element.
                CConfigBacProp.ChangeNewTypesToOld(tmp[i]);
            }
            
            return p;
        }

        /// <summary>
        /// The node's parent must carry a hex "id" attribute for the owning object; without it the
        /// call fails on a null reference.
        /// </summary>
        public static CBacProp XMLDeserialize(XmlNode node)
        {
            if (node.Name != "p") throw new OblerioXMLDeserializeException("Invalid name for property: " + node.Name);
        
            XmlAttribute idAttr = (XmlAttribute) node.Attributes.GetNamedItem("id");
            if (idAttr == null) throw new OblerioXMLDeserializeException("Property misses attribute 'id'.\n" + node.OuterXml);
            
            E_PROPS id = (E_PROPS)Int32.Parse(idAttr.Value);

            XmlNode sVal = node.FirstChild;
            
            XmlAttribute objIdAttr = ( XmlAttribute )node.ParentNode.Attributes.GetNamedItem("id");
            // The id is parsed as hex without a 0x prefix, so "C00001" gives 12582913 before
            // UintToType takes the object type from it.
            E_OBJS etype = CObjIdentifierBacVal.UintToType( UInt32.Parse(objIdAttr.Value, System.Globalization.NumberStyles.AllowHexSpecifier) );
            // Only the first child is converted and passed to the factory.
            CConfigBacProp.ChangeOldTypesToNew(sVal);
            
            return new CGenericBacProp(id, CBacValFactory.CreateBacVal(sVal, etype, id, true));
        }

        #endregion

    }
}
