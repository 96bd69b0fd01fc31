/*
 * Holds one data set: an ordered list of CdataSetEntry items, plus a short name and a full name
 * prefixed with LLN0. Entries are added by passing a model tree node to DropNewTreeNode, removed
 * through the tree view that shows them, or loaded from project XML or SCL. After each add, remove
 * or reference check, the list of GOOSE receive names is rebuilt by walking every entry's source
 * node. The class also emits IEC61850_Init_DataSet code lines for each entry and writes the set to
 * project XML and to SCL.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using static IEC61850Konfigurator.CgooseBlock;


namespace IEC61850Konfigurator
{
    public class CdataSet
    {
        /// <summary>
        /// Untyped list whose items are all cast to CdataSetEntry in this class. An entry's display
        /// Text serves as its identity for duplicate checks and removal.
        /// </summary>
        public System.Collections.ArrayList gaDataSetEntries = new System.Collections.ArrayList();
        public string sName = "";
        /// <summary>
        /// Set to LLN0, a dot and sName by the constructor and Rename, while LoadDataFromXML takes
        /// it directly from the file.
        /// </summary>
        public string sFullName = "";
        /// <summary>
        /// Derived from the entries and rebuilt from scratch by SetNewDataSetEntry, RemoveNode and
        /// CheckDataSetEntriesForRefNodes.
        /// </summary>
        public System.Collections.Generic.List<CGooseSubscriberNameList> glGooseRxNameList = new System.Collections.Generic.List<CGooseSubscriberNameList>();
        private string sLogicalNodeName = "LLN0";
        public CdataSet(string sNewName)
        {
            this.sName = sNewName;
            this.sFullName = this.sLogicalNodeName + "." + this.sName;
        }



        /// <summary>
        /// The type tests compare class names, so only nodes whose runtime type is exactly
        /// CdataObject or CdataAttribute become entries. Both branches make the same call, so the
        /// CDC lookup does not change the outcome, and other nodes only cause the view to be
        /// rebuilt.
        /// </summary>
        public void DropNewTreeNode(TreeView tvTreeView, TreeNode tnSourceNode)
        {
            CXML61850Description.CdesCommonDataClass libCDC = null;
            if (tnSourceNode.GetType().Name == "CdataAttribute")
            {
                CdataAttribute ldAttribute = (CdataAttribute)tnSourceNode;
                libCDC = CXML61850Description.GetCDC(ldAttribute.sType);
            }

            if (tnSourceNode.GetType().Name == "CdataObject" || (libCDC != null))
            {
                this.SetNewDataSetEntry(tnSourceNode);
            }
            else if (tnSourceNode.GetType().Name == "CdataAttribute")
            {
                this.SetNewDataSetEntry(tnSourceNode);
            }            

            ShowAllNodes(tvTreeView);
        }


        


        /// <summary>
        /// An entry whose Text matches an existing one is discarded, but the GOOSE name list is
        /// rebuilt either way.
        /// </summary>
        private void SetNewDataSetEntry(TreeNode tnSourceNode)
        {
            CdataSetEntry clsNewDataSet = new CdataSetEntry();

            clsNewDataSet.NewEntry(tnSourceNode);

            if (CheckNewNode(clsNewDataSet))
            {
                gaDataSetEntries.Add(clsNewDataSet);
            }

            this.glGooseRxNameList.Clear();
            foreach (CdataSetEntry clsDataSetEntry in this.gaDataSetEntries)
            {
                if (clsDataSetEntry.tnSourceNodeRef != null)
                {
                    // The MMS text, with each $$ turned into an underscore, forms the variable
                    // path; for example, A$$B becomes A_B.
                    CreateGooseNameList(clsDataSetEntry.tnSourceNodeRef, clsDataSetEntry.sMMSText.Replace("$$", "_"), clsDataSetEntry.sReferenceName, ref this.glGooseRxNameList);
                }
            }
        }



        /// <summary>
        /// Linear scan that returns false on the first entry with equal Text, and true for an empty
        /// list.
        /// </summary>
        private bool CheckNewNode(CdataSetEntry clsDataSetEntry)
        {
            for (int i = 0; i < gaDataSetEntries.Count; i++)
            {
                CdataSetEntry clsActualNode = (CdataSetEntry)gaDataSetEntries[i];
                if (clsActualNode.Text == clsDataSetEntry.Text)
                {
                    return false;
                }
            }
            return true;
        }



        /// <summary>
        /// Clearing first detaches the entry nodes, which WinForms requires before a TreeNode can
        /// be added to a tree again.
        /// </summary>
        public void ShowAllNodes(TreeView tvTreeView)
        {
            tvTreeView.Nodes.Clear();
            foreach (CdataSetEntry clsDataSetEntry in gaDataSetEntries)
            {
                tvTreeView.Nodes.Add(clsDataSetEntry);
            }
        }





        /// <summary>
        /// Matches by display text, so the first entry with the selected node's text is removed.
        /// The selected node leaves the view even if no entry matched.
        /// </summary>
        public void RemoveNode(TreeView tvDSTreeView)
        {
            if (tvDSTreeView.SelectedNode != null)
            {
                for (int i = 0; i < gaDataSetEntries.Count; i++)
                {
                    CdataSetEntry clsActNode = ((CdataSetEntry)gaDataSetEntries[i]);
                    if (clsActNode.Text == tvDSTreeView.SelectedNode.Text)
                    {
                        gaDataSetEntries.RemoveAt(i);
                        this.glGooseRxNameList.Clear();
                        foreach (CdataSetEntry clsDataSetEntry in this.gaDataSetEntries)
                        {
                            if (clsDataSetEntry.tnSourceNodeRef != null)
                            {
                                CreateGooseNameList(clsDataSetEntry.tnSourceNodeRef, clsDataSetEntry.sMMSText.Replace("$$", "_"), clsDataSetEntry.sReferenceName, ref this.glGooseRxNameList);
                            }
                        }
                        // At most one entry is removed per call, and the GOOSE list has already
                        // been rebuilt for the shortened list.
                        break;
                    }
                }            
                tvDSTreeView.SelectedNode.Remove();
            }
        }



        /// <summary>
        /// Writes one IEC61850_Init_DataSet call per entry. Dots in the full name become $$, so
        /// LLN0.DS1 is written as LLN0$$DS1 next to the entry's MMS text.
        /// </summary>
        public void Create_CodeForElreVia(StreamWriter FileWriter)
        {

            for (int i = 0; i < gaDataSetEntries.Count; i++)
            {
                CdataSetEntry clsDataSetEntry = (CdataSetEntry)gaDataSetEntries[i];

                FileWriter.WriteLine("\tIEC61850_Init_DataSet('" + sFullName.Replace(".", "$$") + "', '" + clsDataSetEntry.sMMSText + "', tyMMS_DataExchange);");

            }
        }


        /// <summary>
        /// Builds the same lines as the StreamWriter overload, each ending in a newline, into one
        /// string; an empty set returns an empty string.
        /// </summary>
        public string Create_CodeForElreVia()
        {
            string sTempCode = "";

            for (int i = 0; i < gaDataSetEntries.Count; i++)
            {
                CdataSetEntry clsDataSetEntry = (CdataSetEntry)gaDataSetEntries[i];

                sTempCode += ("\tIEC61850_Init_DataSet('" + sFullName.Replace(".", "$$") + "', '" + clsDataSetEntry.sMMSText + "', tyMMS_DataExchange);\n");

            }
            return sTempCode;
        }

        /// <summary>
        /// Uses the V3 argument order: the exchange structure and the address of fbDataSet come
        /// first, then the data set name and the entry text.
        /// </summary>
        public string Create_CodeForElreViaV3()
        {
            string sTempCode = "";

            for (int i = 0; i < gaDataSetEntries.Count; i++)
            {
                CdataSetEntry clsDataSetEntry = (CdataSetEntry)gaDataSetEntries[i];

                sTempCode += ("\tIEC61850_Init_DataSet(tyMMS_DataExchange, ADR(fbDataSet), '" + sFullName.Replace(".", "$$") + "', '" + clsDataSetEntry.sMMSText + "');\n");

            }
            return sTempCode;
        }

        /// <summary>
        /// Only the two names change; existing entries and the GOOSE name list keep their contents.
        /// </summary>
        public void Rename(string sNewName)
        {
            sName = sNewName;
            sFullName = sLogicalNodeName + "." + sName;
        }






        /// <summary>
        /// Each entry first refreshes its source node reference against the model tree, and entries
        /// left without a reference are dropped from the set.
        /// </summary>
        public void CheckDataSetEntriesForRefNodes(TreeView tvTreeView, TreeView tvDsTreeview)
        {
            foreach (CdataSetEntry clsDataSetEntry in gaDataSetEntries)
            {
               clsDataSetEntry.ActuateRefNodes(tvTreeView);
            }


            this.glGooseRxNameList.Clear();
            System.Collections.Generic.List<CdataSetEntry> lRemove = new System.Collections.Generic.List<CdataSetEntry>();
            foreach (CdataSetEntry clsDataSetEntry in this.gaDataSetEntries)
            {
                if (clsDataSetEntry.tnSourceNodeRef != null)
                {
                    CreateGooseNameList(clsDataSetEntry.tnSourceNodeRef, clsDataSetEntry.sMMSText.Replace("$$", "_"), clsDataSetEntry.sReferenceName, ref this.glGooseRxNameList);
                }
                else
                {
                    lRemove.Add(clsDataSetEntry);
                }
            }

            // Removal waits until after the foreach, because changing an ArrayList while
            // enumerating it makes the enumerator throw.
            foreach(CdataSetEntry entry in lRemove)
            {
                gaDataSetEntries.Remove(entry);
            }


        }



        /// <summary>
        /// Walks the source node down to leaf attributes and adds one name record per leaf. A data
        /// object adds _ty to the path without changing the reference, a structured attribute adds
        /// an underscore and its name to the path and a dot and its name to the reference, and
        /// other node types add nothing.
        /// </summary>
        private void CreateGooseNameList(TreeNode tnSrcNode, string sPath, string sReferenceName, ref System.Collections.Generic.List<CGooseSubscriberNameList> lGooseRxNameList)
        {
            if (tnSrcNode.GetType().Name == "CdataAttribute")
            {
                CdataAttribute ldAttribute = (CdataAttribute)tnSrcNode;
                CGooseSubscriberNameList gooseRxNameList;
                if (tnSrcNode.Nodes.Count != 0)
                {
                    foreach (TreeNode actNode in tnSrcNode.Nodes)
                    {
                        this.CreateGooseNameList(actNode, sPath + "_" + ldAttribute.sName, sReferenceName + "." + ldAttribute.sName, ref lGooseRxNameList);
                    }
                }
                else
                {
                    gooseRxNameList = new CGooseSubscriberNameList();
                    // Tests whether the reference already ends with the attribute name, which
                    // holds when the entry itself points at this attribute, so the name is not
                    // appended twice. The reference must be at least as long as the attribute name
                    // for Substring to succeed.
                    if ((sReferenceName.Substring((sReferenceName.Length - ldAttribute.sName.Length), ldAttribute.sName.Length) != ldAttribute.sName))
                    {
                        // For example, an entry with path X and reference R on a data object whose
                        // leaf is stVal yields _GOOSE_RX_X_ty_stVal and R.stVal.
                        gooseRxNameList.sName = "_GOOSE_RX_" + sPath + "_" + ldAttribute.sName;
                        gooseRxNameList.sReferenceName = sReferenceName + "." + ldAttribute.sName;
                    }
                    else
                    {
                        gooseRxNameList.sName = "_GOOSE_RX_" + sPath;
                        gooseRxNameList.sReferenceName = sReferenceName;
                    }

                    // Attributes whose type names an enumeration get the generic enumerated type.
                    // All others put their own type name after the tyIEC61850_AT_ prefix.
                    if (CXML61850Description.GetEnum(ldAttribute.sType) != null)
                    {
                        gooseRxNameList.sVarType = "tyIEC61850_AT_ENUMERATED";
                    }
                    else
                    {
                        gooseRxNameList.sVarType = "tyIEC61850_AT_" + ldAttribute.sType;
                    }

                    lGooseRxNameList.Add(gooseRxNameList);
                }
            }
            else if (tnSrcNode.GetType().Name == "CdataObject")
            {
                foreach (TreeNode actNode in tnSrcNode.Nodes)
                {
                    this.CreateGooseNameList(actNode, sPath + "_ty", sReferenceName, ref lGooseRxNameList);
                }
            }
        }





        /// <summary>
        /// The Name element is written inside DataSetEntries, after the entries, which is where
        /// LoadDataFromXML looks for it.
        /// </summary>
        public void SaveDataToXML(XmlWriter DeviceDataWriter)
        {
            DeviceDataWriter.WriteStartElement("DataSet");
            DeviceDataWriter.WriteStartElement("DataSetEntries");
         
            //Save the DataSetEntry Nodes
            foreach (CdataSetEntry clsDataSetEntry in gaDataSetEntries)
            {
                DeviceDataWriter.WriteStartElement("Entry");
                clsDataSetEntry.SaveDataToXML(DeviceDataWriter);
                DeviceDataWriter.WriteEndElement();
            }


            //Save the Name
            DeviceDataWriter.WriteElementString("Name", sFullName);


            DeviceDataWriter.WriteEndElement();
            DeviceDataWriter.WriteEndElement();

        }



        /// <summary>
        /// An empty set writes nothing. Otherwise the short name, without the LLN0 prefix, becomes
        /// the name attribute, and each entry writes its own SCL content.
        /// </summary>
        public void SaveDataToSCL(XmlWriter DeviceDataWriter, string sDeviceName)
        {

            
            if (gaDataSetEntries.Count > 0)
            {
                DeviceDataWriter.WriteStartElement("DataSet");
                //Save the Name
                DeviceDataWriter.WriteStartAttribute("name");
                DeviceDataWriter.WriteValue(sName);
                //Save the DataSetEntry Nodes

                foreach (CdataSetEntry clsDataSetEntry in gaDataSetEntries)
                {
                    clsDataSetEntry.SaveDataToSCL(DeviceDataWriter,sDeviceName);

                }

                DeviceDataWriter.WriteEndElement();
            }
        }



        /// <summary>
        /// Only the DataSetEntries child is read, and loaded entries are appended without the
        /// duplicate text check.
        /// </summary>
        public void LoadDataFromXML(TreeView tvTreeView, XmlNode MainNode)
        {
            foreach (XmlNode ActNode in MainNode.ChildNodes)
            {              
                switch(ActNode.Name)
                {
                    case "DataSetEntries":
                        foreach (XmlNode ActEntryNode in ActNode.ChildNodes)
                        {
                            switch (ActEntryNode.Name)
                            {
                                case "Entry":
                                    CdataSetEntry clsNewDataSetEntry = new CdataSetEntry();
                                    clsNewDataSetEntry.LoadDataFromXML(tvTreeView, ActEntryNode);                      
                                    this.gaDataSetEntries.Add(clsNewDataSetEntry);
                                    break;

                                case "Name":
                                    this.sFullName = ActEntryNode.InnerText;
                                    // Dropping five characters strips the LLN0. prefix, so
                                    // LLN0.DS1 gives DS1; a name shorter than five characters
                                    // makes Remove throw.
                                    this.sName = this.sFullName.Remove(0, 5);
                                    break;

                            }                  
                        }
                        break;
                }                     
            }
        }


        /// <summary>
        /// Every child node is turned into an entry, whatever its element name, and each entry
        /// receives the logical device name.
        /// </summary>
        public void LoadDataFromSCL(XmlNode MainNode,string sLDName)
        {
            foreach (XmlNode ActNode in MainNode.ChildNodes)
            {
               CdataSetEntry  clsNewDataSetEntry = new CdataSetEntry();
                clsNewDataSetEntry.LoadDataFromSCL(ActNode,sLDName);
                  this.gaDataSetEntries.Add(clsNewDataSetEntry);

            }
        }
    }
}
