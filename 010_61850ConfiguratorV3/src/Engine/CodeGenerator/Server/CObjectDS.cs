/*
 * Server object for a data set; it also records the data set's reference joined with its owning
 * logical node.
 */
using _61850ConfiguratorV3.IEC61850.Class;
using _61850ConfiguratorV3.IEC61850.Class.Basic;
using System;

namespace _61850ConfiguratorV3.Engine.CodeGenerator.Server
{
    internal class CObjectDS : CServerObject
    {
        public CObjectDS(IBaseElement iEle, IServerObject iParent) : base(iEle, iParent)
        {
            CDataSet cDS = iEle as CDataSet;
            IBaseElement cLN = CGlobal.cServerProject.GetParentByType(cDS.ID, typeof(CLogicalNode));

            this.InstanceName = CGlobal.CheckELREVIAKeyWords(cDS.Name);
            this.Name = cDS.Name;
            // Joins the logical node name and the data set name with "$$": "LN1" and "DS1" give
            // "LN1$$DS1".
            this.DSName = cLN.Name + "$$" + cDS.Name;
        }

        public string DSName { get; set; }

        public string Index { get; set; }

        public string EntryStartIx { get; set; }
    }
}
