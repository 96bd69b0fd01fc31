/*
 * Collects the settings of one GOOSE control block from a CGoose element for server code
 * generation. The constructor finds the block's server, logical device and logical node ancestors
 * and reads each setting from a named element property. It then resolves the data set name by
 * index among the logical node's data sets.
 */
using System;
using System.Collections.Generic;
using _61850ConfiguratorV3.IEC61850.Class;
using _61850ConfiguratorV3.IEC61850.Class.Basic;
using System.Windows.Forms;

namespace _61850ConfiguratorV3.Engine.CodeGenerator.Server
{
    class CObjectGoose : CServerObject
    {
        public string ParentLN { get; set; }// Parent Logical Node;

        public string GoID { get; set; }//* GOOSE Identifier;

        public string DeviceName { get; set; }//* GOOSE Device Name;

        public string ConfigRev { get; set; }//* Configuration Revision Number;

        public bool NdsCom { get; set; }//* Needs Commissioning;


        public string DstAddress { get; set; }//* Destination Address;

        public string PRIORITY { get; set; }//* GOOSE Message Priority;
        public string VID { get; set; }//* L2 Virtual Network (VLAN) ID ;
        public string APPID { get; set; }//* L2 Application Identifier;
        public bool VLAN { get; set; }

        // Additional tag for Mx;
        public int DevicePort { get; set; }//* L2 Network Port;
        public string MaxTime { get; set; }//* Maximum Time;
        public string MinTime { get; set; }//* Minimum Time

        public string DataSet { get; set; }//* Goose DataSet;

        public int DatapointIx { get; set; }

        public CObjectGoose(IBaseElement iEle, IServerObject iParent)
            :base(iEle, iParent)
        {
            // iEle must be a CGoose with server, logical device and logical node ancestors, since
            // their names are read directly.
            CGoose cGoose = iEle as CGoose;
            IBaseElement eleSERVER = CGlobal.cServerProject.GetParentByType(cGoose.ID, typeof(CServer));
            IBaseElement eleLD = CGlobal.cServerProject.GetParentByType(cGoose.ID, typeof(CLogicalDevice));
            IBaseElement eleLN = CGlobal.cServerProject.GetParentByType(cGoose.ID, typeof(CLogicalNode));

            this.InstanceName = CGlobal.CheckELREVIAKeyWords(cGoose.Name);
            this.Name = cGoose.Name;

            this.ParentLN = eleLN.Name;

            // Server and logical device names are joined with no separator, e.g. "SRV" and "LD0"
            // give "SRVLD0".
            this.DeviceName = eleSERVER.Name + eleLD.Name;

            this.ConfigRev = cGoose.GetPropertyValueByName("GooseConfigRevision");
            this.GoID = cGoose.GetPropertyValueByName("GooseID");
            // Convert.ToInt32 throws a FormatException on non-numeric port text.
            this.DevicePort = System.Convert.ToInt32(cGoose.GetPropertyValueByName("GooseSourcePort"));
            this.DstAddress = cGoose.GetPropertyValueByName("GooseDestMAC");
            this.MaxTime = cGoose.GetPropertyValueByName("GooseMaxTime");
            this.MinTime = cGoose.GetPropertyValueByName("GooseMinTime");
            // Flags are true only when the property text is exactly "1".
            this.NdsCom = cGoose.GetPropertyValueByName("GooseNdsCom") == "1";
            this.PRIORITY = cGoose.GetPropertyValueByName("GooseVLANPrio");
            this.VID = cGoose.GetPropertyValueByName("GooseVLANID");
            this.VLAN = cGoose.GetPropertyValueByName("GooseVLAN") == "1";
            this.APPID = CGlobal.CheckHexValue(cGoose.GetPropertyValueByName("GooseAppID"));
            this.DstAddress = cGoose.GetPropertyValueByName("GooseDestMAC");

            // DataSet;
            IBaseElement eleDataSet = CGlobal.cServerProject.Find(x => x.IDParent == eleLN.ID && x.Name == "DataSets");
            if (eleDataSet != null)
            {
                List<IBaseElement> lstDS = CGlobal.cServerProject.GetChildNodes(eleDataSet.ID);
                int DSIx = Convert.ToInt32(cGoose.GetPropertyValueByName("GooseDataSet"));

                if (lstDS.Count > DSIx)
                    this.DataSet = lstDS[DSIx].Name;
            }
        }
    }
}
