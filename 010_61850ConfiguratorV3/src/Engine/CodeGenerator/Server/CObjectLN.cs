/*
 * Builds the server object for a logical node, with its instance name from prefix, class name and
 * instance, and a function block name that includes the owning device.
 */
using _61850ConfiguratorV3.IEC61850.Class;
using _61850ConfiguratorV3.IEC61850.Class.Basic;

namespace _61850ConfiguratorV3.Engine.CodeGenerator.Server
{
    /// <summary>
    /// Server Definition Objekt für LogicalNode und Gruppen (z.B. DataObject)
    /// </summary>
    internal class CObjectLN : CServerObject
    {
        public CObjectLN(IBaseElement iEle, IServerObject iParent)
            : base(iEle, iParent)
        {
            IBaseElement cDevice = CGlobal.cServerProject.GetParent(iEle.IDParent);
            CLogicalNode cLN = iEle as CLogicalNode;

            // LLN0 skips prefix and instance; InstanceName is then null before the += below, and
            // C# string concatenation treats null as empty.
            if (!cLN.IsLLN0)
            {
                this.InstanceName = cLN.GetPropertyValueByName("LogicalNodePrefix");
            }

            this.InstanceName += cLN.Name;

            if (!cLN.IsLLN0)
            {
                this.InstanceName += cLN.GetPropertyValueByName("LogicalNodeInstance");
            }

            // "fb" + device name + "_" + instance name: device "Dev" and "P1LN2" give
            // "fbDev_P1LN2".
            this.FunctionBlockName = "fb" + cDevice.Name + "_" + this.InstanceName;
            this.Name = this.InstanceName;
        }
    }
}
