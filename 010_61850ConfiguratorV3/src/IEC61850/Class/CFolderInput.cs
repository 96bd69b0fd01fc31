using System;
using System.Xml;
using System.Windows.Forms;
using _61850ConfiguratorV3.IEC61850.Class.Basic;

namespace _61850ConfiguratorV3.IEC61850.Class
{
    /// <summary>
    /// Has no settings of its own, so saving and loading do nothing beyond the base class.
    /// </summary>
    class CFolderInput : CBaseClass, ICloneable
    {
        // folder is only used to structure the input folders

        public CFolderInput()
        {
            // set the image list index, needed for the treeview
            ImageIndex = CGlobal.ilMainImageList.Images.IndexOfKey("Icon_Folder.gif");
        }

        // interface to allow cloning
        public object Clone()
        {
            // Builds a fresh instance so the constructor sets the folder image, then the base
            // Clone copies the shared fields.
            CFolderInput myClone = new CFolderInput();
            // copy base class information
            Clone(myClone);
            return myClone;
        }

        public override void SaveMyProperties(XmlWriter xmlWriter)
        {
        }

        public override void ReadMyProperties(XmlNode tnNode, CGlobal.ENUM_61850_TARGET eTarget)
        {
        }
    }
}
