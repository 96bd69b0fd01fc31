/*
 * Holds a dynamic data set being built or edited, with a working list of its entries kept apart
 * from the target project. One constructor creates a fresh data set and seeds the list with it.
 * The other wraps an existing data set and fills the list with the project's nodes under its ID.
 * AddItem first runs the recursive DSEntry_ArrayCheck over the chosen element. It then checks the
 * global and per-server entry limits and skips duplicates before creating an entry under the data
 * set. Problems are reported to the user through message boxes.
 */
using _61850ConfiguratorV3.IEC61850;
using _61850ConfiguratorV3.IEC61850.Class;
using _61850ConfiguratorV3.IEC61850.Class.Basic;
using System;
using System.Linq;
using System.Windows.Forms;

namespace _61850ConfiguratorV3.Engine
{
    internal class CDynDataSet_ViewModel
    {
        /// <summary>
        /// Used for child lookups in the array check and handed to each new entry's SetNew.
        /// </summary>
        private C61850Project _cTargetProject;

        /// <summary>
        /// A flat working list: entries belong to the data set through IDParent == DataSet.ID.
        /// </summary>
        public C61850Project ListOfDataSetEntries { get; set; }
        public CDynDataSet DataSet { get; set; }

        public CDynDataSet_ViewModel(C61850Project CTargetProject)
        {
            _cTargetProject = CTargetProject;
            DataSet = new CDynDataSet();
            DataSet.Name = "NewDataSet";
            DataSet.Text = DataSet.Name;
            DataSet.GetMyProperties(CGlobal.ENUM_61850_TARGET.Client, "Unselected");
            ListOfDataSetEntries = new C61850Project();            
            // The data set sits in the list so new entries can be added under its ID.
            ListOfDataSetEntries.Add(DataSet);
        }

        public CDynDataSet_ViewModel(C61850Project CTargetProject, CDynDataSet cExistingDS)
        {
            _cTargetProject = CTargetProject;
            DataSet = cExistingDS; 
            ListOfDataSetEntries = new C61850Project();
            // Existing entries are loaded so the limit and duplicate checks in AddItem see them.
            ListOfDataSetEntries.AddRange(CTargetProject.GetAllChildNodes(cExistingDS.ID));
        }

        public IBaseElement AddItem(IBaseElement iTarget, CServer cServer)
        {
            IBaseElement result = null;

            if (iTarget is CDataObject || iTarget is CDataAttribute)
            {
                if (!DSEntry_ArrayCheck(iTarget))
                {
                    // Counts only elements whose exact type is CDataSetEntry under this data set.
                    var DSEntriesInDataset = ListOfDataSetEntries.FindAll(x => x.IDParent == DataSet.ID && x.GetType() == typeof(CDataSetEntry)).Cast<CDataSetEntry>().ToList();
                    if (DSEntriesInDataset.Count >= CGlobal.C_CLIENT_MAX_DynDS_ENTRIES)
                    {
                        MessageBox.Show(CLanguageModel.GetText("sMsg_Check_Client_MaxDSEntries").Replace("###1", CGlobal.C_CLIENT_MAX_DynDS_ENTRIES.ToString()), CLanguageModel.GetText("sMsg_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else if (DSEntriesInDataset.Count>=cServer.DynDSMaxDSEntry && cServer.DynDSMaxDSEntry>0)
                    {
                        MessageBox.Show(CLanguageModel.GetText("sMsg_Check_Client_MaxDSEntries").Replace("###1", cServer.DynDSMaxDSEntry.ToString()), CLanguageModel.GetText("sMsg_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else if (!DSEntriesInDataset.Exists(x => x.ReferenceElement == iTarget))
                    {

                        CDataSetEntry ds = new CDataSetEntry();
                        ds.SetNew(iTarget, _cTargetProject);
                        ListOfDataSetEntries.AddElement(DataSet.ID, ds);
                        result = ds;
                    }
                }
            }            
            // Null when the target is not a data object or attribute, fails the array check, hits
            // a limit or is already present.
            return result;
        }
        public bool RemoveItem(IBaseElement iTarget)
        {
            // Only data set entries are removed; anything else, including the data set itself, is
            // left and false is returned.
            if (iTarget as CDataSetEntry != null)
            {
                ListOfDataSetEntries.Remove(iTarget);
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Returns true on error. Exact CDataAttribute elements that are non-Standard, or have an
        /// ArrayIx other than -1, are rejected. A data object passes its own check and depends on
        /// its children.
        /// </summary>
        private bool DSEntry_ArrayCheck(Object oTarget)
        {
            bool error = false;

            if (oTarget.GetType() == typeof(CDataAttribute))
            {
                CDataAttribute ca = oTarget as CDataAttribute;
                if (ca.AttributeType != CGlobal.ENUM_ATTRIBUTE_TYPE.Standard || ca.ArrayIx != -1)
                {
                    MessageBox.Show(CLanguageModel.GetText("sMsg_Check_Server_ArrayToDataSet"), CLanguageModel.GetText("sMsg_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    error = true;
                }
            }

            var lstChild = _cTargetProject.GetChildNodes(((IBaseElement)oTarget).ID);

            // Children are checked only while no error exists, and the short-circuit stops at the
            // first failure, so at most one message box appears.
            if (!error)
                foreach (var item in lstChild)
                    error = error || DSEntry_ArrayCheck(item);

            return error;
        }
    }
}
