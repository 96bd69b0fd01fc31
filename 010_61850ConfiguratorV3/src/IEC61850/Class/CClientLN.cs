/*
 * Tree node for a client logical node with a fixed name, text and icon. Clone copies only the
 * base-class state, and the empty save and read overrides mean it stores no properties of its own.
 */
using System;
using System.Xml;
using _61850ConfiguratorV3.Engine;
using _61850ConfiguratorV3.IEC61850.SCL;
using _61850ConfiguratorV3.IEC61850.Class.Basic;

namespace _61850ConfiguratorV3.IEC61850.Class
{
    class CClientLN : CBaseClass, ICloneable
    {
        #region Constructor
        public CClientLN()
        {
            ImageIndex = CGlobal.ilMainImageList.Images.IndexOfKey("Section_ClientLN.gif");
            Name = "ClientLN";
            Text = Name;
        } 
        #endregion

        #region ICloneable Members
        public object Clone()
        {
            CClientLN clnClone = new CClientLN();

            Clone(clnClone);

            return clnClone;
        } 
        #endregion

        public override void SaveMyProperties(XmlWriter xmlWriter)
        {
        }

        public override void ReadMyProperties(XmlNode tnNode, CGlobal.ENUM_61850_TARGET eTarget)
        {
        }
    }
}
