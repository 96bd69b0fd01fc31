/*
 * Holds what code generation needs for one measured value: the element's "."-separated path, built
 * by the project's GetPath up to the server type, and the dead band attribute passed in. Parent is
 * cleared, and Val, InstVal, Min and Max are not set by the constructor.
 */
using System.Windows.Forms;
using _61850ConfiguratorV3.IEC61850.Class.Basic;
using _61850ConfiguratorV3.IEC61850.Class;

namespace _61850ConfiguratorV3.Engine.CodeGenerator.Server
{
    class CObjectMeasure : CServerObject
    {
        public string Path
        {
            get;
            set;
        }

        public CObjectDA DeadBand
        {
            get; set;
        }

        public CObjectDA Val
        {
            get; set;
        }

        public CObjectDA InstVal
        {
            get; set;
        }

        public CObjectDA Min
        {
            get; set;
        }

        public CObjectDA Max
        {
            get; set;
        }

        public CObjectMeasure(IBaseElement iEle, IServerObject iParent, IServerObject cDA)
            : base(iEle, iParent)
        {
            this.Path = CGlobal.cServerProject.GetPath(iEle.ID, ".", false, typeof(CServer));
            this.DeadBand = (CObjectDA)cDA;
            this.Parent = null;
        }
    }
}
