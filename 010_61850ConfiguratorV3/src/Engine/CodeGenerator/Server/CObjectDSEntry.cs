/*
 * Builds a data set entry's reference text from its logical node, FC, data object and attribute
 * parts joined with "$$", and stores its attribute index.
 */
using _61850ConfiguratorV3.IEC61850.Class;
using _61850ConfiguratorV3.IEC61850.Class.Basic;
using System;

namespace _61850ConfiguratorV3.Engine.CodeGenerator.Server
{
    internal class CObjectDSEntry : CServerObject
    {
        public CObjectDSEntry(IBaseElement iEle, IServerObject iParent, int iIndex) : base(iEle, iParent)
        {
            CDataSetEntry cDSE = iEle as CDataSetEntry;
            string sDA = string.Empty;
            string sDO = string.Empty;

            if (!string.IsNullOrEmpty(cDSE.DAName))
            {
                // Dots in nested names become "$$": attribute "a.b" yields "$$a$$b".
                sDA = "$$" + cDSE.DAName.Replace(".", "$$");
            }

            if (!string.IsNullOrEmpty(cDSE.DOName))
            {
                sDO = cDSE.DOName.Replace(".", "$$");
            }

            // DeviceName is set only for a non-empty instance and stays null otherwise.
            if (!string.IsNullOrEmpty(cDSE.LogicalDeviceInstance))
            {
                this.DeviceName = cDSE.LogicalDeviceInstance;
            }

            // Prefix "P", class "CCCC", instance "1", FC "ST", DO "Pos" and DA "stVal" give
            // "PCCCC1$$ST$$Pos$$stVal".
            this.Name = cDSE.LogicalNodePrefix + cDSE.LogicalNodeClass + cDSE.LogicalNodeInstance + "$$" + cDSE.FC + "$$" + sDO + sDA;
            this.AttributeRefIndex = iIndex;


        }

        public int AttributeCount { get; set; }

        public int AttributeRefIndex { get; set; }

        public string DeviceName { get; set; }
    }
}
