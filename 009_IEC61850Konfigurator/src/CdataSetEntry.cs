/*
 * Represents one IEC 61850 data set entry as a tree node and holds the names of the data object or
 * attribute it points to. These names take two forms: a slash-and-dot reference shown as the
 * node's Text, and a "$$"-separated MMS text. NewEntry fills the names by walking from a source
 * node up through its ancestors with GetName, which passes its results through the instance fields
 * rather than its return value. The names can be saved to and loaded from a flat XML form or an
 * SCL FCDA element. After an XML load, ActuateRefNodes walks down the tree view along the
 * reference to find the source node again, which SaveDataToSCL needs in tnSourceNodeRef.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace IEC61850Konfigurator
{
    public class CdataSetEntry : TreeNode
    {
        /// <summary>
        /// Tree node this entry was built from or re-linked to; SaveDataToSCL walks up from it
        /// again.
        /// </summary>
        public TreeNode tnSourceNodeRef;
        public string sReferenceName = "";
        public string sLogicalDeviceName = "";
        public string sLogicalNodeName = "";
        public string sDataObjectName = "";
        public string sFunctionalConstraint = "";
        public string sDataAttrName = "";
        public string sLNInstanz = "";
        public string sLNClassName = "";
        public string sLNPrefix = "";
        public string sMMSText = "";
        public string sType = "";
        string sFloat = "";  // Markierung für den MMS-Text für die AnalogueValues zur Umrechnung von Float in Integer
        /// <summary>
        /// Dotted doName and daName paths for SCL, built leaf-first by GetName prepending each
        /// name, so they must be emptied before every new walk.
        /// </summary>
        string _sSclDOName = "";
        string _sSclDAName = "";

        int gnSearchLevel = 0;

        public CdataSetEntry()
        {
        }
        
        /// <summary>
        /// Expects a fresh entry, because GetName prepends to sDataAttrName and fills sType only
        /// while it is empty. Example with no AnalogueValue type: attribute f under attribute mag,
        /// object TotW, plain node MX, node MMXU1 and device LD0. GetName leaves "$$mag$$f" and
        /// cutting the first "$$" gives "mag$$f", which yields reference "LD0/MMXU1.MX.TotW.mag.f"
        /// and MMS text "MMXU1$$MX$$TotW$$mag$$f".
        /// </summary>
        public void NewEntry(TreeNode tnSourceNode)
        {
            tnSourceNodeRef = tnSourceNode;
            sDataAttrName = GetName(tnSourceNode);
            // The type is matched by exact runtime class name, so a subclass of CdataAttribute
            // would take the data-object branch.
            if (tnSourceNode.GetType().Name == "CdataAttribute")
            {
                // Die nachfolgenden beiden Zeichen $$ entfernen
                sDataAttrName = sDataAttrName.Remove(0, 2);

                sReferenceName = sLogicalDeviceName + "/" + sLogicalNodeName + "." + sFunctionalConstraint + "." + sDataObjectName + "." + sDataAttrName.Replace("$$",".");

                // On a fresh entry sType comes from the source attribute itself; AnalogueValue
                // adds the "$$f" suffix to the MMS text only, not to the reference.
                if (sType == "AnalogueValue")
                    sFloat = "$$f";

                sMMSText = sLogicalNodeName + "$$" + sFunctionalConstraint + "$$" + sDataObjectName + "$$" + sDataAttrName + sFloat;
            }
            else
            {
                // A non-attribute source stops at the data object, so the attribute name is part
                // of neither text.
                sReferenceName = sLogicalDeviceName + "/" + sLogicalNodeName + "." + sFunctionalConstraint + "." + sDataObjectName;
                sMMSText = sLogicalNodeName + "$$" + sFunctionalConstraint + "$$" + sDataObjectName;
            }
            Text = sReferenceName;
        }
        /// <summary>
        /// Recursive walk from a node to the root: each level writes its own fields and recurses to
        /// its Parent. The walk ends at null, which returns "", or at a node of any other type. The
        /// recursive results are discarded; the caller gets the sDataAttrName field as it stands
        /// after the whole walk.
        /// </summary>
        private string GetName(TreeNode tnSourceNode)
        {
            if (tnSourceNode == null)
                return "";

            if (tnSourceNode.GetType().Name == "ClogicalDevice")
            {
                ClogicalDevice tnLogicalDevice = (ClogicalDevice)tnSourceNode;
                sLogicalDeviceName = tnLogicalDevice.Text;
                GetName(tnLogicalDevice.Parent);
            }
            else if (tnSourceNode.GetType().Name == "ClogicalNode")
            {
                ClogicalNode tnLogicalNode = (ClogicalNode)tnSourceNode;
                sLogicalNodeName = tnLogicalNode.Text;
                // The class, prefix and instance are kept apart for the SCL lnClass, prefix and
                // lnInst attributes.
                sLNClassName = tnLogicalNode.sName;
                sLNPrefix = tnLogicalNode.sPraefix;
                sLNInstanz = tnLogicalNode.nInstanz.ToString();
                GetName(tnLogicalNode.Parent);
            }
            else if (tnSourceNode.GetType().Name == "CdataObject")
            {
                CdataObject tnObject = (CdataObject)tnSourceNode;
                sDataObjectName = tnObject.sFullName;
                // Prepended because the walk climbs from leaf to root, e.g. "TotW" then a parent
                // object "Outer" gives "Outer.TotW", while sDataObjectName keeps only the
                // outermost object met.
                _sSclDOName = tnObject.sFullName + (string.IsNullOrEmpty(_sSclDOName) ? "" : ".") + _sSclDOName;
                GetName(tnObject.Parent);
            }
            else if (tnSourceNode.GetType().Name == "CdataAttribute")
            {
                CdataAttribute tnAttribute = (CdataAttribute)tnSourceNode;
                // Only the lowest attribute sets sType and FC; attributes above it keep those
                // values, though a plain TreeNode higher up still overwrites the FC.
                sType = sType.Length == 0 ? tnAttribute.sType : sType;
                sFunctionalConstraint = sFunctionalConstraint.Length == 0 ? tnAttribute.sFC : sFunctionalConstraint;
                // Each attribute level adds "$$" plus its name in front, so the string starts with
                // "$$" once an attribute was met.
                sDataAttrName = "$$" + tnAttribute.sName + sDataAttrName;
                if (sType == "AnalogueValue")
                {
                    sFloat = "$$f";

                    // Die führenden beiden Zeichen $$ für den MMS-Text entfernen
                    string sMMSAttrName = sDataAttrName.StartsWith("$$") ? sDataAttrName.Remove(0, 2) : sDataAttrName;

                    sMMSText = sLogicalNodeName + "$$" + sFunctionalConstraint + "$$" + sDataObjectName + "$$" + sMMSAttrName + sFloat;
                }

                // Der Name muss nun von hinten aufgebaut werden
                if (CXML61850Description.GetCDC(tnAttribute.sType) != null)
                {
                    // Es handelt sich um ein Datenobjekt, da der Attributtyp in CDC enthalten ist
                    _sSclDOName = tnAttribute.sName + (string.IsNullOrEmpty(_sSclDOName) ? "" : ".") + _sSclDOName;
                }
                else
                {
                    // Es handelt sich um ein Attribut
                    _sSclDAName = tnAttribute.sName + (string.IsNullOrEmpty(_sSclDAName) ? "" : ".") + _sSclDAName;
                }

                GetName(tnAttribute.Parent);
            }
            else if (tnSourceNode.GetType().Name == "TreeNode")
            {
                // A plain TreeNode (exact class) is taken as the functional-constraint node, and
                // its Text sets the FC unconditionally.
                sFunctionalConstraint = tnSourceNode.Text;
                GetName(tnSourceNode.Parent);
            }
            return sDataAttrName;
        }

        /// <summary>
        /// Writes the name fields as flat child elements that LoadDataFromXML reads back by the
        /// same element names.
        /// </summary>
        public void SaveDataToXML(XmlWriter DeviceDataWriter)
        {
            DeviceDataWriter.WriteElementString("ReferenceName", sReferenceName);
            DeviceDataWriter.WriteElementString("LogicalDeviceName", sLogicalDeviceName);
            DeviceDataWriter.WriteElementString("LogicalNodeName", sLogicalNodeName);
            DeviceDataWriter.WriteElementString("DataObjectName", sDataObjectName);
            DeviceDataWriter.WriteElementString("FunctionalConstraint", sFunctionalConstraint);
            DeviceDataWriter.WriteElementString("DataAttrName", sDataAttrName);
            DeviceDataWriter.WriteElementString("LNClassName", sLNClassName);
            DeviceDataWriter.WriteElementString("LNInstanz", sLNInstanz);
            DeviceDataWriter.WriteElementString("LNPrefix", sLNPrefix);
            DeviceDataWriter.WriteElementString("MMSText", sMMSText);
        }

        /// <summary>
        /// Rebuilds the names from tnSourceNodeRef and writes one FCDA element; ldInst comes from
        /// the caller, the rest from the walk.
        /// </summary>
        public void SaveDataToSCL(XmlWriter DeviceDataWriter, string sDeviceName)
        {
            // GetName prepends to these three, so without this reset a second save would repeat
            // the path names.
            _sSclDAName = "";
            _sSclDOName = "";
            sDataAttrName = "";
            sDataAttrName = GetName(tnSourceNodeRef);
            // Data object sources leave the name empty, so there is no leading "$$" to cut.
            if (sDataAttrName.Length >= 2)
                sDataAttrName = sDataAttrName.Remove(0, 2);     // Die ersten zwei Zeichen entfernen

            DeviceDataWriter.WriteStartElement("FCDA");
            // Each WriteStartAttribute closes the previously open attribute, and WriteEndElement
            // closes the last one.
            DeviceDataWriter.WriteStartAttribute("ldInst");
            DeviceDataWriter.WriteValue(sDeviceName);
            DeviceDataWriter.WriteStartAttribute("prefix");
            DeviceDataWriter.WriteValue(sLNPrefix);
            DeviceDataWriter.WriteStartAttribute("lnClass");
            DeviceDataWriter.WriteValue(this.sLNClassName);
            // LLN0 gets no lnInst attribute.
            if (sLNClassName != "LLN0")
            {
                DeviceDataWriter.WriteStartAttribute("lnInst");
                DeviceDataWriter.WriteValue(this.sLNInstanz);
            }
            DeviceDataWriter.WriteStartAttribute("doName");
            DeviceDataWriter.WriteValue(_sSclDOName);
            // daName is written only if an attribute part exists; sFloat "$$f" becomes ".f", e.g.
            // "mag" gives "mag.f", which LoadDataFromSCL strips again.
            if (!string.IsNullOrEmpty(_sSclDAName))
            {
                DeviceDataWriter.WriteStartAttribute("daName");
                DeviceDataWriter.WriteValue(_sSclDAName + sFloat.Replace("$$", "."));
            }
            DeviceDataWriter.WriteStartAttribute("fc");
            DeviceDataWriter.WriteValue(sFunctionalConstraint);

            DeviceDataWriter.WriteEndElement();
        }

        /// <summary>
        /// Unknown child elements are ignored and missing ones keep their current values.
        /// </summary>
        public void LoadDataFromXML(TreeView tvTreeView, XmlNode MainNode)
        {
            foreach (XmlNode DataNode in MainNode.ChildNodes)
            {
                switch (DataNode.Name)
                {
                    case "ReferenceName":
                        sReferenceName = DataNode.InnerText;
                        break;
                    case "LogicalDeviceName":
                        sLogicalDeviceName = DataNode.InnerText;
                        break;
                    case "LogicalNodeName":
                        sLogicalNodeName = DataNode.InnerText;
                        break;
                    case "DataObjectName":
                        sDataObjectName = DataNode.InnerText;
                        break;
                    case "FunctionalConstraint":
                        sFunctionalConstraint = DataNode.InnerText;
                        break;
                    case "DataAttrName":
                        sDataAttrName = DataNode.InnerText;
                        break;
                    case "LNClassName":
                        sLNClassName = DataNode.InnerText;
                        break;
                    case "LNInstanz":
                        sLNInstanz = DataNode.InnerText;
                        break;
                    case "LNPrefix":
                        sLNPrefix = DataNode.InnerText;
                        break;
                    case "MMSText":
                        sMMSText = DataNode.InnerText;
                        break;
                }
            }
            Text = sReferenceName;
            gnSearchLevel = 0;
            // tnSourceNodeRef is not stored in the XML form, so it is found again by searching the
            // tree along sReferenceName.
            ActuateRefNodes(tvTreeView);
        }

        /// <summary>
        /// Builds the names from an FCDA element's attributes; ldInst is ignored and the device
        /// name comes from sLDName.
        /// </summary>
        public void LoadDataFromSCL(XmlNode MainNode, string sLDName)
        {
            foreach (XmlAttribute DataNode in MainNode.Attributes)
            {
                switch (DataNode.Name)
                {
                    case "ldInst":
                        break;
                    case "prefix":
                        sLNPrefix = DataNode.InnerText;
                        break;
                    case "lnClass":
                        // Wenn das PREFIX dem lnClass vorangestellt wird, dann wird die SCL-Library beim parsen des CID-Files
                        // nicht flüssig laufen. Deswegen verbinde ich die beiden Teile der Klasse erst in dieser Software...
                        sLogicalNodeName = sLNPrefix + DataNode.InnerText;
                        break;
                    case "lnInst":
                        sLogicalNodeName = sLogicalNodeName + DataNode.InnerText;
                        break;
                    case "doName":
                        sDataObjectName = DataNode.InnerText;
                        break;
                    case "daName":
                        sFloat = "";
                        sDataAttrName = DataNode.InnerText;
                        // A trailing ".f" moves from the attribute name into sFloat, e.g. "mag.f"
                        // becomes "mag" with "$$f".
                        if (sDataAttrName.Length >= 2 && sDataAttrName.Substring(sDataAttrName.Length - 2, 2) == ".f")
                        {
                            sDataAttrName = sDataAttrName.Remove(sDataAttrName.Length - 2, 2);
                            sFloat = "$$f";
                        }
                        break;
                    case "fc":
                        sFunctionalConstraint = DataNode.InnerText;
                        break;
                }
            }
            // Example: daName "mag.f", doName "TotW", fc "MX" and sLDName "LD0" give reference
            // "LD0/MMXU1.MX.TotW.mag" and MMS text "MMXU1$$MX$$TotW$$mag$$f".
            sLogicalDeviceName = sLDName;
            if (sDataAttrName != "")
            {
                sReferenceName = sLogicalDeviceName + "/" + sLogicalNodeName + "." + sFunctionalConstraint + "." + sDataObjectName + "." + sDataAttrName.Replace("$$",".");
                // Dots in the SCL names become "$$" separators in the MMS text.
                sMMSText = sLogicalNodeName + "$$" + sFunctionalConstraint + "$$" + sDataObjectName + "$$" + sDataAttrName.Replace(".", "$$") + sFloat;
            }
            else
            {
                sReferenceName = sLogicalDeviceName + "/" + sLogicalNodeName + "." + sFunctionalConstraint + "." + sDataObjectName;
                sMMSText = sLogicalNodeName + "$$" + sFunctionalConstraint + "$$" + sDataObjectName.Replace(".", "$$");
            }
            Text = sReferenceName;
        }

        /// <summary>
        /// Needs a "/" in sReferenceName; without one IndexOf returns -1 and Substring throws. Only
        /// children of the tree's first root node are searched for the device, and nothing changes
        /// if none matches. Example: "LD0/MMXU1.MX.TotW.mag" gives device "LD0" and names MMXU1,
        /// MX, TotW and mag.
        /// </summary>
        public void ActuateRefNodes(TreeView tvTreeView)
        {
            string sLD = sReferenceName.Substring(0, sReferenceName.IndexOf("/"));
            string tmpStr = sReferenceName.Substring(sReferenceName.IndexOf("/") + 1, sReferenceName.Length - sReferenceName.IndexOf("/") - 1);
            List<string> slDONames = tmpStr.Split(new char[] { '.' }).ToList();

            // Die weitere Analyse erfolgt rekursiv, da beim letzten Gevo bzw. beim ST die DataAttr auch noch kommen kann...

            foreach (TreeNode tnLogicalNode in tvTreeView.Nodes[0].Nodes)
            {
                if (tnLogicalNode.Text == sLD)
                {
                    GetNode(tnLogicalNode, slDONames);
                    break;
                }
            }
        }

        /// <summary>
        /// Consumes lEntry from the front, one name per tree level, so the list must not be empty
        /// on entry. Logical nodes match on Text, data objects on sFullName, attributes on sName
        /// and other nodes on Text, each by exact type. tnSourceNodeRef ends at the deepest matched
        /// object or attribute; a level without a match stops the walk and keeps earlier matches.
        /// </summary>
        private void GetNode(TreeNode tnFatherNode, List<string> lEntry)
        {
            // Rekursiv werden nun die zugeordneten Referenzen berechnet
            string sCompareEntry = lEntry[0];
            foreach (TreeNode tnNode in tnFatherNode.Nodes)
            {
                if (tnNode.GetType() == typeof(ClogicalNode))
                {
                    if (((ClogicalNode)tnNode).Text == sCompareEntry)
                    {
                        // Remove deletes the first equal string, which is lEntry[0] here; the list
                        // is shared across the recursion.
                        lEntry.Remove(sCompareEntry);
                        GetNode(tnNode, lEntry);
                        break;
                    }
                }
                else if (tnNode.GetType() == typeof(CdataObject))
                {
                    if (((CdataObject)tnNode).sFullName == sCompareEntry)
                    {
                        lEntry.Remove(sCompareEntry);
                        tnSourceNodeRef = tnNode;
                        // Recurses only while names remain, e.g. "mag" left after "TotW" moves on
                        // to the attribute level.
                        if (lEntry.Count > 0)
                        {
                            GetNode(tnNode, lEntry);
                            break;
                        }
                        else
                            break;
                    }
                }
                else if (tnNode.GetType() == typeof(CdataAttribute))
                {
                    if (((CdataAttribute)tnNode).sName == sCompareEntry)
                    {
                        lEntry.Remove(sCompareEntry);
                        tnSourceNodeRef = tnNode;
                        if (lEntry.Count > 0)
                        {
                            GetNode(tnNode, lEntry);
                            break;
                        }
                        else
                            break;
                    }
                }
                else if (tnNode.Text == sCompareEntry)
                {
                    lEntry.Remove(sCompareEntry);
                    GetNode(tnNode, lEntry);
                    break;
                }
            }
        }
    }
}
