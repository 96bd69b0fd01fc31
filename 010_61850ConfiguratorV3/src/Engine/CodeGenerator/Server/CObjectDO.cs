/*
 * Builds the server object for a data object, a report control block or a GOOSE control block.
 * Instance, function block and display names come from the element and from the parent's function
 * block name. NoReportObject is true only for data objects; any other element type leaves every
 * name unset.
 */
using _61850ConfiguratorV3.IEC61850.Class;
using _61850ConfiguratorV3.IEC61850.Class.Basic;

namespace _61850ConfiguratorV3.Engine.CodeGenerator.Server
{
    /// <summary>
    /// Datapoint Funktionsblocknamen DO-Instanzen
    /// </summary>
    internal class CObjectDO : CServerObject
    {
        /// <summary>
        /// Datapoint Funktionsblockname DO-Instanzen
        /// </summary>
        public CObjectDO(IBaseElement iEle, IServerObject iParent)
            : base(iEle, iParent)
        {
            if (iEle is CDataObject)
            {
                CDataObject cDO = iEle as CDataObject;

                this.InstanceName = CGlobal.CheckELREVIAKeyWords(cDO.Name);
                this.FunctionBlockName = iParent.FunctionBlockName + "_" + cDO.Name;
                this.Name = cDO.Name;

                // A positive instance number is appended to all three names: "Abc" with instance 3
                // becomes "Abc3".
                if (cDO.Instance > 0)
                {
                    this.InstanceName += cDO.Instance.ToString();
                    this.FunctionBlockName += cDO.Instance.ToString();
                    this.Name += cDO.Instance.ToString();
                }

                this.NoReportObject = true;
            }
            else if (iEle is CReport)
            {
                CReport cRCB = iEle as CReport;
                // The ReportBuffered property value "1" selects instance "RCB"; any other value,
                // including a missing one, selects "URCB".
                this.InstanceName = cRCB.GetPropertyValueByName("ReportBuffered") == "1" ? "RCB" : "URCB";
                this.FunctionBlockName = iParent.FunctionBlockName + "_" + cRCB.GetPropertyValueByName("ReportID");
                this.Name = cRCB.Name;
                this.NoReportObject = false;
            }
            else if(iEle is CGoose)
            {
                CGoose cGoose = iEle as CGoose;
                this.InstanceName = "GCB";
                // The block name is the parent's block name plus "_" plus the GooseID property
                // value.
                this.FunctionBlockName = iParent.FunctionBlockName + "_" + cGoose.GetPropertyValueByName("GooseID");
                this.Name = cGoose.Name;
                this.NoReportObject = false;
            }
        }

        public bool NoReportObject { get; set; }
    }
}
