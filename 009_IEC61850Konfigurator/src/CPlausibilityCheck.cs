/*
 * Checks the whole project for consistency in one pass. CheckProject clears the collected text,
 * then runs four checks over CGlobal's report, data-set and GOOSE lists and over the tree view
 * given to the constructor. Each check appends a "- " line per problem and sets the shared flag,
 * passed by reference, to false. All checks run even after one fails, and every problem found is
 * listed in a single error box. The tree's first root node must be a CServer, because the GOOSE
 * check casts it.
 */
using System;
using System.Windows.Forms;

namespace IEC61850Konfigurator
{
    /******************************************************************************
    ;    Datei :   Plausibilitaetspart
    ;******************************************************************************
    ;    Kurzbeschreibung :  Plausibilitaetspruefung des Projekts
    ;******************************************************************************/
    public class CplausibilityCheck
    {
        /// <summary>
        /// Tree whose first root node is the server; the data-set, GOOSE and data-object checks all
        /// read it.
        /// </summary>
        private TreeView _tvAuswahlTreeView;
        /// <summary>
        /// Collects the error lines of one CheckProject call; it is cleared at the start so lines
        /// from an earlier run are not shown again.
        /// </summary>
        private String _sMsgboxText = "";

        public CplausibilityCheck(TreeView tvAuswahlTreeView)
        {
            _tvAuswahlTreeView = tvAuswahlTreeView;
        }

        /// <summary>
        /// method for project plausibility check
        /// </summary>
        public Boolean CheckProject()
        {
            _sMsgboxText = "";
            Boolean xReturn = true;
            
            // The order only sets the order of the lines in the message, since no check ever sets
            // the flag back to true.
            CheckReports(ref xReturn);
            CheckDataSets(ref xReturn);
            CheckDataObjects(ref xReturn);
            CheckGoose(ref xReturn);

            if (xReturn == false)
            {
                // Each collected line ends in "\r", so every problem appears on its own line in
                // the box.
                MessageBox.Show(_sMsgboxText, CXMLPrgDescription.GetElementText("sMsg_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return xReturn;
        }

        private void CheckReports(ref Boolean xReturn)
        {
            foreach (CreportBlock aclsReportBlock in CGlobal.glReportBlock)
            {
                // Report blocks that have no data set are listed by name.
                if (aclsReportBlock.sDataSet == "")
                {
                    _sMsgboxText += "- " + CXMLPrgDescription.GetElementText("sMsg_PlausibilityCheck_RCB").Replace("###", aclsReportBlock.sName) + "\r";
                    xReturn = false;
                }
            }
        }

        private void CheckDataSets(ref Boolean xReturn)
        {
            int nCount = 0;

            foreach (CdataSet aclsDataSet in CGlobal.glDataSet)
            {
                // A data set with no entries is an error.
                if (aclsDataSet.gaDataSetEntries.Count == 0)
                {
                    _sMsgboxText += "- " + CXMLPrgDescription.GetElementText("sMsg_PlausibilityCheck_DataSet").Replace("###", aclsDataSet.sName) + "\r";
                    xReturn = false;
                }

                foreach (CdataSetEntry aclsDataSetEntry in aclsDataSet.gaDataSetEntries)
                {
                    // Entries are compared with the text of the first logical device under the
                    // first root node. When the server has no device, this check is skipped.
                    if (_tvAuswahlTreeView.Nodes[0].Nodes.Count >= 1 && aclsDataSetEntry.sLogicalDeviceName != _tvAuswahlTreeView.Nodes[0].Nodes[0].Text)
                    {
                        _sMsgboxText += "- " + CXMLPrgDescription.GetElementText("sMsg_PlausibilityCheck_DataSet1").Replace("###", aclsDataSetEntry.sReferenceName) + "\r";
                        xReturn = false;
                    }
                }

                // Counts the report and GOOSE blocks that use this data set by full name. One
                // report block plus one GOOSE block gives 2 and is flagged, while an unused set
                // passes this test.
                nCount = 0;
                foreach (CreportBlock aclsReportBlock in CGlobal.glReportBlock)
                {
                    if (aclsReportBlock.sDataSet == aclsDataSet.sFullName)
                    {
                        nCount++;
                    }
                }

                foreach (CgooseBlock aclsGooseBlock in CGlobal.glGooseBlock)
                {
                    if (aclsGooseBlock.sDataSet == aclsDataSet.sFullName)
                    {
                        nCount++;
                    }
                }

                if (nCount > 1)
                {
                    _sMsgboxText += "- " + CXMLPrgDescription.GetElementText("sMsg_PlausibilityCheck_DataSet2").Replace("###", aclsDataSet.sName) + "\r";
                    xReturn = false;
                }
            }

        }
        private void CheckGoose(ref Boolean xReturn)
        {
            String sTemp;

            foreach(CgooseBlock aclsBaseGooseBlock in CGlobal.glGooseBlock)
            {
                // GOOSE blocks that have no data set are listed by name.
                if(aclsBaseGooseBlock.sDataSet == "")
                {
                  _sMsgboxText += "- " + CXMLPrgDescription.GetElementText("sMsg_PlausibilityCheck_Goose").Replace("###",aclsBaseGooseBlock.sName) + "\r";
                    xReturn = false;
                }
 
            }

            bool xExit = false;

            // Name is not allowed twice
            {
                // Compares every pair and reports only the first duplicate name found, then leaves
                // both loops through xExit. For example, names A, B, A produce a single line for
                // A.
                for (int i = 0; i < CGlobal.glGooseBlock.Count; i++)
                {
                    for (int j = 0; j < CGlobal.glGooseBlock.Count; j++)
                    {
                        if (CGlobal.glGooseBlock[i].sName == CGlobal.glGooseBlock[j].sName && i != j)
                        {
                            _sMsgboxText += "- " + CXMLPrgDescription.GetElementText("sMsg_PlausibilityCheck_Goose1").Replace("###", CGlobal.glGooseBlock[i].sName) + "\r";
                            xReturn = false;
                            xExit = true;
                            break;
                        }
                    }
                    if (xExit)
                    {
                        break;
                    }
                }
            }

            // GOOSE ID's of subscribers are not allowed twice!
            {
                foreach (CgooseBlock aclsBaseGooseBlock in CGlobal.glGooseBlock)
                {
                    foreach (CgooseBlock aclsBaseGooseBlock2 in CGlobal.glGooseBlock)
                    {
                        // Two different blocks clash only when both are subscribers and both
                        // sAppl_ID and sApplicationID are equal; only the first block of the pair
                        // is named.
                        if (aclsBaseGooseBlock != aclsBaseGooseBlock2 &&
                                (aclsBaseGooseBlock.xSubscriber & aclsBaseGooseBlock2.xSubscriber) == true &&
                                (aclsBaseGooseBlock.sAppl_ID == aclsBaseGooseBlock2.sAppl_ID) &&
                                (aclsBaseGooseBlock.sApplicationID == aclsBaseGooseBlock2.sApplicationID))
                        {
                            xReturn = false;
                            sTemp = CXMLPrgDescription.GetElementText("sMsg_PlausibilityCheck_Goose2").Replace("###1", aclsBaseGooseBlock.sName);
                            _sMsgboxText += "- " + sTemp + "\r";
                            xExit = true;
                            break;
                        }
                    }
                    if (xExit)
                    {
                        break;
                    }
                }
            }

            // check GOOSE publisher path
            {
                // With no logical device under the server, the path length check is skipped.
                CServer clsServer = (CServer)_tvAuswahlTreeView.Nodes[0];

                // Device
                if (clsServer.Nodes.Count > 0)
                {
                    ClogicalDevice clsDevice = (ClogicalDevice)clsServer.Nodes[0];

                    // The server text and device text are joined with no separator, then
                    // "/LLN0.GO." and the block name follow. Server "S", device "LD1" and block
                    // "gcb" give "SLD1/LLN0.GO.gcb", 16 characters. An edition other than E1 or E2
                    // is never flagged.
                    String xPath = (clsServer.Text + clsDevice.Text);

                    foreach (CgooseBlock aclsGoose in CGlobal.glGooseBlock)
                    {
                        // create LLN0 goose block path and check length
                        String gsGooseFullName = xPath + "/LLN0.GO." + aclsGoose.sName;

                        // compare length with max ...
                        if ((gsGooseFullName.Length > 64 && CGlobal.gsCurrentEdition == CGlobal.C_EDITION_V1) ||
                            (gsGooseFullName.Length > 128 && CGlobal.gsCurrentEdition == CGlobal.C_EDITION_V2))
                        {
                            sTemp = CXMLPrgDescription.GetElementText("sMsg_PlausibilityCheck_Goose3").Replace("###1", gsGooseFullName);
                            sTemp = sTemp.Replace("###2", aclsGoose.sName);

                            _sMsgboxText += "- " + sTemp + "\r";

                            xReturn = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Recursion starts at every root node of the tree.
        /// </summary>
        private void CheckDataObjects(ref Boolean xReturn)
        {
            //
            // rekusive check of all dataobjects
            //
            foreach (TreeNode tnNode in _tvAuswahlTreeView.Nodes)
            {
                CheckNode(ref xReturn, tnNode);
            }
        }

        /// <summary>
        /// Depth-first walk over every descendant of the given node.
        /// </summary>
        private void CheckNode(ref Boolean xReturn, TreeNode tnNode)
        {
            // A data object with no child nodes is an error. It is matched by runtime type name,
            // so only nodes whose class is named exactly CdataObject are checked.
            if(tnNode.GetType().Name == "CdataObject" && tnNode.Nodes.Count == 0 )
            {
                CdataObject aclsDoNode = (CdataObject)tnNode;
                _sMsgboxText += "- " + CXMLPrgDescription.GetElementText("sMsg_PlausibilityCheck_DOError").Replace("###", aclsDoNode.sFullName) + "\r";
                xReturn = false;
            }

            if (tnNode.Nodes.Count != 0)
            {
                foreach (TreeNode tnChild in tnNode.Nodes)
                {
                    CheckNode(ref xReturn, tnChild);
                }
            }
        }

    }
}
