using System;
using System.Xml;
using System.Windows.Forms;
using _61850ConfiguratorV3.IEC61850.Class.Basic;

namespace _61850ConfiguratorV3.IEC61850.Class
{
    /// <summary>
    /// Fixed tree entry named "IEDName", with no saved settings of its own.
    /// </summary>
    class CIEDNameGoose : CBaseClass, ICloneable
    {
        public CIEDNameGoose()
        {
            // set the image list index, needed for the treeview
            ImageIndex = CGlobal.ilMainImageList.Images.IndexOfKey("Section_IEDName.png");
            // Text mirrors Name, so the tree label always shows "IEDName".
            Name = "IEDName";
            Text = Name;
        }

        public override void SaveMyProperties(XmlWriter xmlWriter)
        {
        }

        public override void ReadMyProperties(XmlNode tnNode, CGlobal.ENUM_61850_TARGET eTarget)
        {
        }

        // interface to allow cloning
        public object Clone()
        {
            // A new instance brings back the fixed name and image before the base Clone copies the
            // shared fields.
            CIEDNameGoose myClone = new CIEDNameGoose();
            // copy base class information
            Clone(myClone);

            return myClone;
        }
    }
}
