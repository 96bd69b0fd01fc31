/*
 * Report folder node in the project tree, shown with the folder icon; it has no state or XML
 * content of its own, and Clone copies only the base-class state into a new folder.
 */
using System.Xml;
using _61850ConfiguratorV3.IEC61850.Class.Basic;

namespace _61850ConfiguratorV3.IEC61850.Class
{
    class CFolderReport : CBaseClass, System.ICloneable
    {
        #region CONSTRUCTOR

        public CFolderReport()
        {
            ImageIndex = CGlobal.ilMainImageList.Images.IndexOfKey("Icon_Folder.gif");
        }
        #endregion CONSTRUCTOR
        #region CLONE

        public object Clone()
        {
            var cDataTypeTemplates = new CFolderReport();
            Clone(cDataTypeTemplates);
            return cDataTypeTemplates;
        }
        #endregion CLONE
        #region I/O

        public override void SaveMyProperties(XmlWriter xmlWriter)
        {
        }

        public override void ReadMyProperties(XmlNode tnNode, CGlobal.ENUM_61850_TARGET eTarget)
        {
        }
        #endregion I/O
    }
}
