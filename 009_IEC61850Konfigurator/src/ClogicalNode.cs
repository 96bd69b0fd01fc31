using System;
using System.Xml;//save&laod
using System.Windows.Forms;//tree view
using System.Collections.Generic;

namespace IEC61850Konfigurator
{
    ///<summary>
    ///  Make sure, that add to tree is not using from different threads
    ///</summary>
    public class ClogicalNode : TreeNode
    {
        //Name of logical node
        public string sName;
        public int nInstanz; //for more logical nodes of the same type in one logical device
        public string sPraefix;
        //just for informative purposes
        public string sType = "";
        public string sDescription = "";
        public string sGroup = "";
        public string sEdition = "";
        public string sNorm = "";
        public string sSCLInstanz="";
        //All Class parameters
        public List<CiecClassProperty> lProperties = new List<CiecClassProperty>();
        /// <summary>
        ///  Constructor
        /// </summary>
        public ClogicalNode()
        {
            // The same icon is used whether the node is selected or not. The property list is
            // looked up by the runtime type name, so a derived class gets the list registered
            // under its own name.
            ImageIndex = 2; SelectedImageIndex = 2;
            //Description properties, description as is in the IEC61850 standard
            lProperties = CGlobal.GetMyProperties(this.GetType().Name);
        }
        /// <summary>
        /// Use xCheckNextSubnodes only for basic structure
        /// false for other logical nodes than LLN0
        /// Set new standard logical node
        /// </summary>
        /// <param name="sName">Logical Node Name</param>
        public void SetNewLogicalNode(string sName, bool xCheckNextSubnodes)
        {
            // sName must be set before the lookup below, which reads this.sName. Text is the label
            // shown in the tree.
            this.sName = sName;
            Text = sName;

            CXML61850Description.CdesLogicalNode cLPD = CXML61850Description.GetLogicalNode(this.sName);

            // If the name is not in the standard's description, these fields keep their current
            // values and no data objects are added.
            if (cLPD != null) {
                sDescription = cLPD.FullName;
                sGroup = cLPD.Group;
                sEdition = cLPD.Edition;
                sNorm = cLPD.Norm;
            }

            //Add standard Data Objects

            if (xCheckNextSubnodes && cLPD != null) { // Only for LLN0 , add basic structure
                // Every data object that passes CheckConditionDO becomes a child node, including
                // dotted names, unlike the parameterless overload.
                foreach (CXML61850Description.CdesDataObject cDO in cLPD.DataObjects)
                {
                    if (CheckConditionDO(cDO.Option))
                    {
                        CdataObject clsNewDataObject = new CdataObject();
                        clsNewDataObject.SetNewDataObject(this.sName, cDO, true, false);
                        Nodes.Add(clsNewDataObject);
                    }
                }
            }
            //Do not Save properties for QB1 node in LLN0 logical node or add to list properties
            if (this.sName == "LLN0") lProperties = null;
        }
        /// <summary>
        /// Uses the sName already set, for example by loading. Returns without adding children when
        /// the standard does not know the name, and Text is left unchanged.
        /// </summary>
        public void SetNewLogicalNode()
        {
            CXML61850Description.CdesLogicalNode cLPD = CXML61850Description.GetLogicalNode(sName);
            if (cLPD != null){
                sDescription = cLPD.FullName;
                sGroup = cLPD.Group;
                sEdition = cLPD.Edition;
                sNorm = cLPD.Norm;
            }else{
                return;
            }

            // do only 1st recursion - at any data object
            foreach (CXML61850Description.CdesDataObject cDO in cLPD.DataObjects)
            {
                // Both operands are always evaluated because & does not short-circuit. Names
                // containing '.' are nested entries and are left out.
                if (CheckConditionDO(cDO.Option) & cDO.Name.IndexOf('.') == -1)
                {
                    CdataObject cDAO = new CdataObject();
                    cDAO.SetNewDataObject(sName, cDO, true, false);
                    Nodes.Add(cDAO);
                }
            }
            //Do not Save properties for QB1 node in LLN0 logical node or add to list properties
            if (sName == "LLN0") lProperties = null;
        }

        /// <summary>
        /// Check Data Object property
        /// </summary>
        /// <param name="sOption">Data object code</param>
        /// <returns>True if Data Object should be inserted into tree</returns>
        private bool CheckConditionDO(string sOption)
        {
            // gframeOptions must exist whenever this runs, because | evaluates every operand. With
            // the debug checkbox ticked, every data object is accepted. C1_STANDARD counts only in
            // LLN0.
            if (sOption == "M" | CGlobal.gframeOptions.chbxfrmOptions_DebugSelectAllDO.Checked |
                sOption == "PICS_SUBST" | (sOption == "C1_STANDARD" && sName == "LLN0")) return true;
            return false;
        }
        /// <summary>
        /// Create XML Node within XML document
        /// </summary>
        /// <param name="DeviceDataWriter"></param>
        public void SaveDataToXML(XmlWriter DeviceDataWriter)
        {
            // LoadDataFromXML matches these element names exactly. Every child in Nodes must be a
            // CdataObject, because the loop below casts each one.
            DeviceDataWriter.WriteStartElement("LogicalNode");

            //Save node properties
            DeviceDataWriter.WriteElementString("NodeName", sName);
            DeviceDataWriter.WriteElementString("NodeText", Text);
            DeviceDataWriter.WriteElementString("NodeInstanz", Convert.ToString(nInstanz));
            DeviceDataWriter.WriteElementString("NodePraefix", Convert.ToString(sPraefix));

            //Save local properties
            //By default all LN except LLN0 nodes
            if (lProperties != null)
                foreach (CiecClassProperty gtyLNProperty in lProperties)
                    if (gtyLNProperty.gtyXMLSave.sName != null && gtyLNProperty.gtyXMLSave.sName != "")
                        DeviceDataWriter.WriteElementString(gtyLNProperty.gtyXMLSave.sName, gtyLNProperty.gtyValue.sValue);

            //Save local Data Object properties
            //By default is saved Data Object Node "QB1" is saved
            foreach (CdataObject cDataObject in this.Nodes)
                cDataObject.SaveDataToXML(DeviceDataWriter);

            DeviceDataWriter.WriteEndElement();
        }
        /// <summary>
        /// Load XML node from XML document
        /// </summary>
        /// <param name="MainNode"></param>
        public void LoadDataFromXML(XmlNode MainNode)
        {
            //Load node properties
            foreach (XmlNode ChildNode in MainNode.ChildNodes)
            {
                // The LLN0 check relies on NodeName coming before the property elements, which is
                // the order SaveDataToXML writes.
                switch (ChildNode.Name)
                {
                    case "NodeName":
                        sName = ChildNode.InnerText;
                        //Do not Save properties for QB1 node in LLN0 logical node or add to list properties
                        if(sName == "LLN0") lProperties = null;
                        break;
                    case "NodeText":
                        Text = ChildNode.InnerText;
                        break;
                    case "NodeInstanz":
                        // Non-numeric or empty text throws a FormatException.
                        nInstanz = Convert.ToInt32(ChildNode.InnerText);
                        break;
                    case "NodePraefix":
                        sPraefix = ChildNode.InnerText;
                        break;
                    default:
                        //Load local properties
                        //By default all LN except LLN0 nodes
                        if (lProperties != null)
                            foreach (CiecClassProperty gtyLNProperty in lProperties)
                                if (ChildNode.Name == gtyLNProperty.gtyXMLSave.sName)
                                {
                                    // Only the first property with a matching name takes the
                                    // value. Elements matching no property, including saved data
                                    // object elements, are skipped.
                                    gtyLNProperty.gtyValue.sValue = ChildNode.InnerText;
                                    //Don't read anymore
                                    break;
                                }
                        break;
                }
            }
            //Загрузить информацию по стандарту
            //Если у LN есть sLNPraefix, то он заместит значение, взятый из стандарта
            CiecClassProperty sLNPraefix;

            CXML61850Description.CdesLogicalNode cLPD = CXML61850Description.GetLogicalNode(sName);
            if (cLPD != null)
            {
                sDescription = cLPD.FullName;
                sGroup = cLPD.Group;
                sEdition = cLPD.Edition;
                sNorm = cLPD.Norm;
            }

            if (lProperties != null)
            {
                // Runs after the loop, so the sLNPraefix property overrides NodePraefix whatever
                // the element order. For LLN0 (null list) NodePraefix stays.
                sLNPraefix = lProperties.Find(x => x.gtyXMLSave.sName == "sLNPraefix");
                if (sLNPraefix != null) sPraefix = sLNPraefix.gtyValue.sValue;
            }
        }

    }// end class
}
