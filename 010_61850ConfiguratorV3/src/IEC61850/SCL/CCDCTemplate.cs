/*
 * Bundles a name, an integer index and an IBaseElement parent into one mutable record. The
 * constructor fills all three, and each can be changed afterwards through its setter.
 */
using System;
using _61850ConfiguratorV3.Engine.CPropertyGrid;
using _61850ConfiguratorV3.IEC61850.Class;
using _61850ConfiguratorV3.IEC61850.Class.Basic;
using _61850ConfiguratorV3.Engine.CPropertyModel;
using _61850ConfiguratorV3.Language;
using _61850ConfiguratorV3.Tools;
using _61850ConfiguratorV3.XML.SCL_hyper;

namespace _61850ConfiguratorV3.IEC61850.SCL
{
    class CCDCTemplate
    {
        public string Name{ get; set; }
        /// <summary>
        /// Kept exactly as given. No range or uniqueness check is applied, so negative or repeated
        /// values are accepted.
        /// </summary>
        public int Index{ get; set; }
        public IBaseElement Parent{ get; set; }

        public CCDCTemplate(string sName, int nIndex, IBaseElement cParent)
        {
            Name = sName;
            Parent = cParent;
            Index= nIndex;
        }
    }
}
