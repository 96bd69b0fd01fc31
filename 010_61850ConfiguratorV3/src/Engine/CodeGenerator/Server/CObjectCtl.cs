/*
 * Describes one controllable data object for server code generation. The constructor records the
 * data attribute passed as parent as the operate object. It builds a "$$"-separated path from that
 * attribute's parent chain and picks out its ctlVal or setMag attribute. The other attribute
 * properties are not set by the constructor.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using _61850ConfiguratorV3.IEC61850.Class.Basic;
using _61850ConfiguratorV3.IEC61850.Class;

namespace _61850ConfiguratorV3.Engine.CodeGenerator.Server
{
    class CObjectCtl : CServerObject
    {
        public int OperateItemCnt
        {
            get;
            set;
        }

        public string Path
        {
            get;
            set;
        }

        public CObjectDA CtlVal
        {
            get; set;
        }

        public CObjectDA OperateObject
        {
            get; set;
        }

        public CObjectDA StVal
        {
            get; set;
        }

        public CObjectDA CtlModel
        {
            get; set;
        }

        public CObjectDA StSeld
        {
            get; set;
        }

        public CObjectDA OpOk
        {
            get; set;
        }

        public CObjectDA OpRcvd
        {
            get; set;
        }

        public CObjectDA tOpOk
        {
            get; set;
        }

        public CObjectDA operTimeout
        {
            get; set;
        }

        public CObjectDA SBOTimeout
        {
            get; set;
        }

        public CObjectDA SBO
        {
            get; set;
        }

        public CObjectDA CancelCtlVal
        {
            get; set;
        }

        public CObjectDA SBOwCtlVal
        {
            get; set;
        }

        public CObjectCtl(IBaseElement iEle, IServerObject iParent, int iOperateItemCnt, CObjectList cObjectList)
            : base(iEle, iParent)
        {
            // The cast throws if the given parent is not a CObjectDA. Parent is then cleared, so
            // this object is not linked under it, while Path below still walks from iParent
            // itself.
            this.OperateObject = (CObjectDA)iParent;
            this.Parent = null;

            // The stored count is two more than the one passed in, e.g. 3 becomes 5.
            this.OperateItemCnt = iOperateItemCnt + 2;

            IBaseElement iCTL = CGlobal.cServerProject.GetParent(iEle.IDParent);
            this.Path = GetPath(cObjectList, iParent);

            List<CObjectDA> lstEle = cObjectList.GetDataAttributes(iParent);
            // Names are compared in lower case, so "ctlVal" and "setMag" both match. Find leaves
            // CtlVal null when neither exists.
            this.CtlVal = lstEle.Find(x => x.Name.ToLower() == "ctlval" || x.Name.ToLower() == "setmag");
        }

        #region Function

        /// <summary>
        /// Recurses up the Parent chain and builds from the root down: each level's name follows
        /// its parent's path with "$$" between, and a logical node's name gets "$$CO" appended, so
        /// A, then logical node B, then C gives "A$$B$$CO$$C". A null element returns an empty
        /// string, and the separator is dropped when either side is empty, so no leading "$$"
        /// appears.
        /// </summary>
        private string GetPath(CObjectList cObjectList, IServerObject iEle)
        {
            if (iEle != null)
            {
                string sPath = string.Empty;

                if (iEle.Element is CLogicalNode)
                    sPath = iEle.Name + "$$CO";
                else
                    sPath = iEle.Name;

                string sParent = GetPath(cObjectList, iEle.Parent);
                sPath = sParent + ((string.IsNullOrEmpty(sParent) || string.IsNullOrEmpty(sPath)) ? "" : "$$") + sPath;
                return sPath;
            }

            return string.Empty;
        }

        #endregion
    }
}
