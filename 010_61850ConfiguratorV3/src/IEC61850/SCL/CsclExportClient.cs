/*
 * Exports one selected server and everything beneath it from a configurator project as an SCL XML
 * file. Export copies the server subtree into a new project. SortProject then reshapes the copy:
 * it lifts data objects out of functional-constraint containers, splits logical node names into
 * prefix, class and instance, fills data object and attribute details from the data model, and
 * reorders children by model position. The XML is written in a fixed order: Header, Communication,
 * IED and DataTypeTemplates. The IED pass stamps each logical node's LNType, and the template pass
 * registers the CDC templates that the DOType output then reads from a shared list. Warnings go to
 * uiStatusBoxMain, which several steps call directly, so it must be assigned before Export runs.
 */
using _61850ConfiguratorV3.GUI.UserInterface;
using _61850ConfiguratorV3.IEC61850.Class;
using _61850ConfiguratorV3.IEC61850.Class.Basic;
using _61850ConfiguratorV3.Engine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Windows.Forms;
using System.Xml.Schema;

namespace _61850ConfiguratorV3.IEC61850.SCL
{
    /// <summary>
    /// Carries per-export state in _ListOfCDCTemplates and _iCustomCDC. Export resets both, so one
    /// instance can run exports one after another, but the fields are shared by every method below
    /// and are not meant for two exports at the same time.
    /// </summary>
    class CsclExportClient
    {
        // --------------------------------- Classes -----------------------------------
        #region --- Classes ---

        class CCDCTemplate
        {
            public string Name;
            public int Index;
            public IBaseElement Parent;

            public CCDCTemplate(string Name
								, int Index
								, IBaseElement Parent)
            {
                this.Name  = Name;
                this.Index = Index;
                this.Parent = Parent;
            }
        }

        /// <summary>
        /// Filled in registration order by CreateNode_31_TemplateLN and Create_InstanceList. Each
        /// new entry for a name gets the previous highest index plus one, so FindLast finds the
        /// highest index. Example: three data objects with CDC "SPS" are registered as SPS_0, SPS_1
        /// and SPS_2, and each of them becomes its own DOType.
        /// </summary>
        private List<CCDCTemplate> _ListOfCDCTemplates = new List<CCDCTemplate>();

        /// <summary>
        /// A DAType candidate that pairs a struct BasicType with the first project attribute that
        /// uses it. That attribute's children become the BDA entries.
        /// </summary>
        struct CBDATemplate
        {
            public string Name;
            public CDataAttribute Parent;
            public CBDATemplate(string Name, CDataAttribute Parent)
            {
                this.Name = Name;
                this.Parent = Parent;
            }
        }

        /// <summary>
        /// An EnumType candidate that pairs a BasicType name with the enum definition the data
        /// model returns for it.
        /// </summary>
        struct CEnumTemplate
        {
            public string Name;
            public CPropertyModel.CEnum Enum;
            public CEnumTemplate(string Name, CPropertyModel.CEnum Enum)
            {
                this.Name = Name;
                this.Enum = Enum;
            }
        }
        #endregion

        #region --- Variables ---

        /// <summary>
        /// Receives every warning raised during the export, including unknown logical nodes,
        /// unknown data objects, custom attributes and schema messages. It is called without a null
        /// check, so it has to be set before Export is called.
        /// </summary>
        public uiStatusBox uiStatusBoxMain = null;

		#endregion

		#region --- Export ---
		// -------------------------------- Export -------------------------------------
		#region ------ Export ------

        private int _iCustomCDC = 0;

		/// <summary>
		/// Exports the server.
        /// Create a new project with the selected node and its child nodes.
        /// For the Project sort the structure and add accurate information.
        /// Create the Header, Communication, IED and Template section.
		/// </summary>
		/// <param name="cProjectToSave">The c project to save.</param>
		/// <param name="iSelectedNode">The selected server node.</param>
		/// <param name="sPath">The s path.</param>
		public void Export(C61850Project cProjectToSave, IBaseElement iSelectedNode, string sPath)
        {
            // Restarts the custom CDC numbering so that each export names its unknown data objects
            // Custom_0, Custom_1 and so on from zero.
            _iCustomCDC = 0;

            // --------------------------------------------------------------
            // Create SCL Project from selected Server
            // Add Server
            C61850Project cProject = new C61850Project();
            // The export works on a separate project. It gets a clone of the selected server, and
            // CopyNode adds its descendants under the clone's ID, so the restructuring below is
            // applied to cProject and its elements.
            IBaseElement iServer = iSelectedNode.Clone() as IBaseElement;
            cProject.Add(iServer);
            // --------------------------------------------------------------
            // Copy all other Child nodes
            CopyNode(iSelectedNode.ID, iServer.ID, cProjectToSave, cProject);
            // --------------------------------------------------------------
            // Sort and Complete the structure of the SCL Project
            SortProject(cProject);
            // --------------------------------------------------------------
            // Create the CDCTemplates
            _ListOfCDCTemplates = new List<CCDCTemplate>();
            // --------------------------------------------------------------
            // Get the Server from the SCL Project
            IBaseElement iServerSCL = cProject.Find(x => x.GetType() == typeof(CServer));
            // --------------------------------------------------------------
            // Create the XML Elements
            XmlDocument xmlScript = new XmlDocument();
            // Keeps the whitespace in the indented text when it is loaded into the document, so
            // the saved file keeps the XmlWriter layout.
            xmlScript.PreserveWhitespace = true;
            // Any exception raised while writing, reloading or saving is caught and shown in a
            // message box, so the caller gets no exception back. This includes format errors from
            // the hex conversions and failed casts in the helpers.
            try
            {
                // Writes into a StringBuilder rather than straight to the file, because the text
                // is reparsed into an XmlDocument afterwards to adjust the root namespaces and the
                // declared encoding.
                var settings = new XmlWriterSettings();
                settings.Indent = true;
                StringBuilder output = new StringBuilder();
                XmlWriter xmlWriter = XmlWriter.Create(output, settings);

                // ---- Start XML Document ----
                xmlWriter.WriteStartDocument();
                #region ======= Create SCL =========

                // ---- SCL ----
                xmlWriter.WriteStartElement("SCL", "http://www.iec.ch/61850/2003/SCL");

                #region ---- Header ----

                // Throughout this class an open attribute is not always closed explicitly. The
                // next WriteStartAttribute, WriteStartElement or WriteEndElement call on the
                // XmlWriter closes it, which is why most attribute pairs have no
                // WriteEndAttribute.
                xmlWriter.WriteStartElement("Header");
                xmlWriter.WriteStartAttribute("id");
                // Header id is the server name, the same value that later appears as iedName in
                // ConnectedAP and as name on IED.
                xmlWriter.WriteValue(iServerSCL.Name);

                xmlWriter.WriteStartAttribute("nameStructure");
                xmlWriter.WriteValue("IEDName");

                // Header has no child content, so it is written as an empty element carrying only
                // the two attributes.
                xmlWriter.WriteEndElement();

                // Adds an XML comment stamped with DateTime.Now in the current culture's format,
                // so two exports of the same data still differ in this line.
                xmlWriter.WriteComment("Create on OBLERIO Kontakttechnik GmbH Co KG with Configurator Version 1.0.1 at " + DateTime.Now.ToString());
                #endregion

                // The order of these three calls matters. CreateNode_2_IED assigns LNType to every
                // logical node, and CreateNode_3_TemplateLN then uses those values as LNodeType
                // ids and builds the CDC template list from them.
                CreateNode_1_Communication(xmlWriter, cProject, iServerSCL);

                CreateNode_2_IED(xmlWriter, cProject, iServerSCL);

                CreateNode_3_TemplateLN(xmlWriter, cProject, iServerSCL);

                // ---- SCL ----
                xmlWriter.WriteEndElement();
                #endregion
                // Flush pushes any buffered output into the StringBuilder. Without it the text
                // read next could be incomplete and LoadXml would fail.
                xmlWriter.Flush();

                // ------------ Insert XML Node ------------
                xmlScript.LoadXml(output.ToString());

                // The writer puts the root in the SCL namespace and every child element inherits
                // it as the default. Setting xmlns on the root after loading keeps that default
                // declaration for the whole file.
                xmlScript.DocumentElement.SetAttribute("xmlns", "http://www.iec.ch/61850/2003/SCL");
                // Declares the XML Schema instance prefix on the root element.
                xmlScript.DocumentElement.SetAttribute("xmlns:xsi", "http://www.w3.org/2001/XMLSchema-instance");

                // Set encoding
                XmlDeclaration xmldecl = xmlScript.FirstChild as XmlDeclaration;
                // The declaration written by XmlWriter.Create into a StringBuilder names UTF-16.
                // Replacing it with Encoding.Default's web name makes XmlDocument.Save write the
                // file in that encoding and declare the same name.
                xmldecl.Encoding = Encoding.Default.WebName;

                // Saves to sPath and replaces any existing file there.
                xmlScript.Save(sPath);
            }
            catch (Exception ex)
            {
                // Shows the message and stack trace, then returns normally.
                MessageBox.Show(ex.Message + "\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Copies the node.
        /// Copies are all nodes from the selected Server.
        /// </summary>
        /// <param name="SourceID">The source ID.</param>
        /// <param name="NewID">The new ID.</param>
        /// <param name="cSourceProject">The C source project.</param>
        /// <param name="cTargetProject">The C target project.</param>
        private void CopyNode(Guid SourceID, Guid NewID, C61850Project cSourceProject, C61850Project cTargetProject)
        {
            // Depth-first copy. It finds every direct child of SourceID in the source project,
            // appends a clone to the target and reparents it to NewID. It then recurses with the
            // original's ID, to find the next children, and the clone's ID, as their new parent,
            // so the target keeps the source's tree shape.
            foreach (IBaseElement iEle in cSourceProject.FindAll(x => x.IDParent == SourceID))
            {
                IBaseElement iCopy = iEle.Clone() as IBaseElement;
                iCopy.IDParent = NewID;

                cTargetProject.Add(iCopy);

                CopyNode(iEle.ID, iCopy.ID, cSourceProject, cTargetProject);
            }
        }
        /// <summary>
        /// Sorts the project.
        /// Sort and complete the structure of the C61850 Project.
        /// </summary>
        /// <param name="cProject">The c project.</param>
        private void SortProject(C61850Project cProject)
        {
            // Captured once and reused after the FC pass, so both loops see the same logical nodes
            // even while DOs move between parents.
            List<CLogicalNode> ElementsLN = cProject.GetElementsByType(typeof(CLogicalNode)).Cast<CLogicalNode>().ToList();
            foreach (CLogicalNode cLogicalNode in ElementsLN)
            {
                // Rewrites Name, Prefix and Instance on each logical node before any data model
                // lookup, because the lookups in AddAdditionalInfo_DO use the bare class name.
                AddAdditionalInfo_LN(cLogicalNode);
            }

            // Get FCs per LN
            List<CFunctionConstraint> FCClasses = cProject.GetElementsByType(typeof(CFunctionConstraint)).Cast<CFunctionConstraint>().ToList();
            // Each functional-constraint element sits between a logical node and its data objects.
            // This pass lifts the data objects up to the logical node, merges data objects with
            // the same name, and then removes the FC element.
            foreach (CFunctionConstraint cFC in FCClasses)
            {
                // Get LN
                CLogicalNode cLN = cProject.GetElementById(cFC.IDParent) as CLogicalNode;
                // Get DOs
                List<CDataObject> DOs = cProject.FindAll(x => x.GetType() == typeof(CDataObject) && x.IDParent == cFC.ID).Cast<CDataObject>().ToList();
                foreach (CDataObject cDO in DOs)
                {
                    // IDParentFC is where this DO's children will end up. It starts as the DO
                    // itself; if a DO of the same name is already under the logical node, it
                    // becomes that one instead. Example: FCs ST and CO each hold a "Pos" DO. The
                    // first Pos moves to the LN, and the second Pos hands its children over to the
                    // first.
                    Guid IDParentFC = cDO.ID;

                    // Check if the DO exists
                    List<IBaseElement> ListOfDOs = cProject.GetChildNodes(cLN.ID);
                    if (!ListOfDOs.Exists(x => x.Name == cDO.Name))
                    {
                        // No same-named DO exists yet, so the whole DO is reparented to the
                        // logical node and keeps its children.
                        cDO.IDParent = cLN.ID;
                    }
                    else
                    {
                        // A same-named DO already exists, and this DO's children are merged into
                        // it.
                        IDParentFC = ListOfDOs.Find(x => x.Name == cDO.Name).ID;
                    }
                    // Move the SDOs and DAs
                    foreach (IBaseElement iEle in cProject.GetChildNodes(cDO.ID))
                    {
                        // Check if the DA exists
                        List<IBaseElement> ListOfDAs = cProject.GetChildNodes(IDParentFC);
                        // When the DO itself was moved, IDParentFC is its own ID. Each child then
                        // finds itself by name, and its grandchildren are reassigned to that same
                        // child, which leaves the structure unchanged. Only in the merge case does
                        // a missing name cause a move.
                        if (!ListOfDAs.Exists(x => x.Name == iEle.Name))
                        {
                            iEle.IDParent = IDParentFC;
                        }
                        else
                        {
                            // The target already has an attribute of this name, so this one's
                            // children are moved under the existing one. The merge goes one level
                            // deep; same-named grandchildren are not merged further.
                            foreach (IBaseElement iChildEle in cProject.GetChildNodes(iEle.ID))
                            {
                                iChildEle.IDParent = ListOfDAs.Find(x => x.Name == iEle.Name).ID;
                            }
                        }
                    }
                }

                // Remove the FC
                cProject.Remove(cFC);
            }

            // Check and sort the Childs of all LN
            foreach (CLogicalNode cLN in ElementsLN)
            {
                // Warn if the data model has no DOs for the LN
                if (C61850Model.GetAllDataObjectsOfLN(cLN).Count == 0)
                {
                    // The data model has no data objects for this logical node class, which
                    // usually means the class itself is unknown. Every DO under it then becomes a
                    // Custom_ CDC in AddAdditionalInfo_DO.
                    uiStatusBoxMain.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_WARNING, CLanguageModel.GetText("sBrowse_SCLExportLN"), cLN.Name, "", "");
                }

                // Reads the DOs after the FC merge, so each name appears once per logical node
                // unless it was duplicated directly under the LN.
                List<CDataObject> ListOfDOs = cProject.FindAll(x => x.GetType() == typeof(CDataObject) && x.IDParent == cLN.ID).Cast<CDataObject>().ToList();
                // Compare with data model
                foreach (CDataObject cDO in ListOfDOs)
                {
                    // Fills CDC, position and attribute details from the model. This has to happen
                    // before SortElements, which orders by the Position values set here.
                    AddAdditionalInfo_DO(cLN, cDO, cProject);
                }
                // Only the direct children of the logical node are sorted; attributes inside a DO
                // are placed by AddAdditionalInfo_DA when they are inserted.
                SortElements(cProject, cLN);
            }
        }

        /// <summary>
        /// Sorts the elements.
        /// Sort the structure after position information.
        /// </summary>
        /// <param name="cProject">The c project.</param>
        /// <param name="iParent">The i parent.</param>
        private void SortElements(C61850Project cProject, IBaseElement iParent)
        {
            // Only CDataAttribute and CDataObject children are collected and repositioned;
            // children of other types keep their place in the project list.
            List<IBaseElement> ListOfChilds = cProject.FindAll(x => x.IDParent == iParent.ID);

            List<Tuple<int, IBaseElement>> ListOfElements = new List<Tuple<int, IBaseElement>>();
            foreach (IBaseElement iEle in ListOfChilds)
            {
                if (iEle.GetType() == typeof(CDataAttribute))
                {
                    ListOfElements.Add(new Tuple<int, IBaseElement>(((CDataAttribute)iEle).Position, iEle));
                }
                else if (iEle.GetType() == typeof(CDataObject))
                {
                    ListOfElements.Add(new Tuple<int, IBaseElement>(((CDataObject)iEle).Position, iEle));
                }
            }
            // Sort the list
            ListOfElements = ListOfElements.OrderBy(q => q.Item1).ToList();
            // Sort the structure
            foreach (Tuple<int, IBaseElement> iActElement in ListOfElements)
            {
                // Each element is removed and appended as the last child of the parent in
                // ascending position order. Example: positions 3, 1, 2 are appended in the order
                // 1, 2, 3, so they end up sorted after any other children.
                cProject.Remove(iActElement.Item2);
                cProject.AddElementLast(iParent.ID, iActElement.Item2);
            }
        }

        /// <summary>
        /// Adds the additional information LN.
        /// If the name of the model is contained add the prefix.
        /// If not separate the Prefix from the name.
        /// </summary>
        /// <param name="cLogicalNode">The c logical node.</param>
        private void AddAdditionalInfo_LN(CLogicalNode cLogicalNode)
        {
            // Records whether any model class name was found inside the project name.
            bool Match = false;

            // Set the instance number
            cLogicalNode.Instance = GetInstanceNo(cLogicalNode.Name);
            // Set LN Prefix
            foreach (CLogicalNode cLN in C61850Model.GetLogicalNodes())
            {
                // Substring test against every model logical node class. Every match overwrites
                // Prefix and Name, and later iterations test the already shortened Name. Example:
                // "MyXCBR1" matches "XCBR", so Prefix becomes "My" and Name becomes "XCBR".
                if (cLogicalNode.Name.Contains(cLN.Name))
                {
                    // The prefix is everything before the first occurrence of the class name in
                    // the current Name, and it is empty when the name starts with the class.
                    cLogicalNode.Prefix = cLogicalNode.Name.Substring(0, cLogicalNode.Name.IndexOf(cLN.Name));
                    cLogicalNode.Name = cLN.Name;
                    Match = true;
                }
            }
            // If not use 4 chars for the LN name
            if (!Match)
            {
                // Fallback when no model class matched. It drops the trailing digits and splits
                // the rest into a prefix and a four-character class.
                string NewLNName = string.Empty;
                // Scans from the end for the last non-digit at index 2 or higher and keeps the
                // name up to and including it. Example: "ABCDEF12" stops at 'F', giving "ABCDEF".
                for (int i = cLogicalNode.Name.Length - 1; i > 1; i--)
                {
                    if (!Char.IsDigit(cLogicalNode.Name[i]))
                    {
                        NewLNName += string.Concat(cLogicalNode.Name.Substring(0, i), cLogicalNode.Name[i]);
                        break;
                    }
                }
                // Everything but the last four characters becomes the prefix, and the last four
                // become the class name. Example: "ABCDEF" gives Prefix "AB" and Name "CDEF". If
                // fewer than four characters remain, Substring throws ArgumentOutOfRangeException,
                // which ends the export through Export's handler.
                cLogicalNode.Prefix = NewLNName.Substring(0, NewLNName.Length - 4);
                cLogicalNode.Name = NewLNName.Substring((NewLNName.Length - 4), 4);
            }
        }

        /// <summary>
        /// Gets the instance. 
        /// </summary>
        /// <param name="sName">The name.</param>
        /// <returns>Returns the number of the instance.</returns>
        private string GetInstanceNo(string sName)
        {
            // Builds the trailing digit run. A non-digit clears what has been collected, so only
            // digits after the last letter survive. Example: "A1B22" gives "22", and "LLN0" gives
            // "0".
            string No = "";
            for (int i = 0; i < sName.Length; i++)
            {
                if (Char.IsDigit(sName[i]))
                {
                    No += sName[i];
                }
                else
                {
                    No = string.Empty;
                }
            }
            return No;
        }

        /// <summary>
        /// Removes the instance.
        /// Search after the last instance tag.
        /// </summary>
        /// <param name="sName">Name of the s.</param>
        /// <returns>Returns the name without id.</returns>
        private string RemoveInstanceNo(string sName)
        {
            // Keeps every non-digit character and drops digits wherever they occur, not just at
            // the end. Example: "Ind1" gives "Ind", and "A1B2" gives "AB".
            string No = "";
            for (int i = 0; i < sName.Length; i++)
            {
                if (!Char.IsDigit(sName[i]))
                {
                    No += sName[i];
                }
            }
            return No;
        }
        /// <summary>
        /// Adds the additional information DO. 
        /// Search a DO in the model without instance tags.
        /// Move the DAs
        /// </summary>
        /// <param name="cLogicalNode">The c logical node.</param>
        /// <param name="cDO">The c DO.</param>
        /// <param name="cProject">The c project.</param>
        private void AddAdditionalInfo_DO(CLogicalNode cLogicalNode, CDataObject cDO, C61850Project cProject)
        {
            // Use the data model
            List<CDataObject> ListDOs = C61850Model.GetAllDataObjectsOfLN(cLogicalNode);
            // Instance digits are stripped so that numbered DOs such as "Ind1" and "Ind2" both
            // match the model entry "Ind".
            string sClearName = RemoveInstanceNo(cDO.Name);
            // Check for standards obj
            if (ListDOs.Exists(x => x.Name == sClearName))
            {
                // Copies the model's CDC, CDC reference, enum name and position onto the project
                // DO. CDCRef must be set before AddAdditionalInfo_DA, which reads its
                // DataAttributes.
                CDataObject cDataModel = ListDOs.Find(x => x.Name == sClearName);

                // Get additional information
                cDO.CDC = cDataModel.CDC;
                cDO.CDCRef = cDataModel.CDCRef;
                cDO.EnumName = cDataModel.EnumName;
                cDO.Position = cDataModel.Position;

                // Move and complete the attributes   
                AddAdditionalInfo_DA(cDO, cProject);

                // Runs after the attribute pass, so the children here are already model clones.
                // Attributes flagged as ConditionalType take the DO's enum name as their
                // BasicType, which lets the enum template pass pick them up.
                foreach (IBaseElement iEle in cProject.GetChildNodes(cDO.ID))
                {
                    // Set the data type for the conditional attributes
                    if (!string.IsNullOrEmpty(cDO.EnumName) &&
                        iEle.GetType() == typeof(CDataAttribute) &&
                        ((CDataAttribute)iEle).ConditionalType)
                    {
                        ((CDataAttribute)iEle).BasicType = cDO.EnumName;
                    }
                }
            }
            // Create custom cdc
            else
            {
                // The "DO not in LN" warning is only raised when the model knows the logical node
                // at all. For unknown logical nodes SortProject has already issued its own
                // warning.
                if (ListDOs.Count != 0)
                {
                    uiStatusBoxMain.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_WARNING, CLanguageModel.GetText("sBrowse_SCLExportDOLN"), cDO.Name, cLogicalNode.Name, "");
                }

                // Assigns a unique custom CDC name using the post-increment counter, so the first
                // unknown DO of an export gets Custom_0 and the next one Custom_1.
                cDO.CDC = "Custom_" + _iCustomCDC++;
            }
        }

        /// <summary>
        /// Adds the additional information DA.
        /// Search the values in the data model. Move the values and create missed DAs.
        /// </summary>
        /// <param name="iParent">The parent DO or DA.</param>
        /// <param name="cProject">The c project.</param>
        private void AddAdditionalInfo_DA(IBaseElement iParent, C61850Project cProject)
        {
            // The model attributes to match against. A DA parent uses its SubAttributesRef, and a
            // DO parent uses the attributes of its CDC reference, so the DO case needs CDCRef to
            // have been set by AddAdditionalInfo_DO.
            List<CDataAttribute> ListOfDAs = iParent.GetType() == typeof(CDataAttribute) ?
                                             ((CDataAttribute)iParent).SubAttributesRef : ((CDataObject)iParent).CDCRef.DataAttributes;
            // The loop walks this list while inserts and removals are made on cProject, so
            // attributes inserted during the loop are not visited here but are handled by the
            // recursive call.
            List<IBaseElement> ListOfAvailDAs = cProject.GetChildNodes(iParent.ID);
            foreach (IBaseElement iEle in ListOfAvailDAs)
            {
                // Check if the array and the metadata have an array element
                if(iEle.GetType() == typeof(CDataAttribute) &&
                   ((CDataAttribute)iEle).AttributeType == CGlobal.ENUM_ATTRIBUTE_TYPE.ArrayIx)
                {
                    if(ListOfAvailDAs.Count >= 1)
                    {
                        // The array elements are taken from the children of the first listed
                        // child. Each one whose name exists in the model gets the model's
                        // BasicType, and each one is reparented directly under iParent.
                        List<IBaseElement> ListOfArrayEL = cProject.GetChildNodes(ListOfAvailDAs[0].ID);
                        if(ListOfArrayEL.Count > 0)
                        {
                            foreach (IBaseElement iArrayEle in ListOfArrayEL)
                            {
                                if (ListOfDAs.Exists(x => x.Name == iArrayEle.Name))
                                {
                                    CDataAttribute cArrayIx = ListOfDAs.Find(x => x.Name == iArrayEle.Name).Clone() as CDataAttribute;
                                    ((CDataAttribute)iArrayEle).BasicType = cArrayIx.BasicType;
                                }
                                iArrayEle.IDParent = iParent.ID;
                            }
                        }
                    }
                    // Delete the placeholder
                    foreach (IBaseElement iArr in ListOfAvailDAs)
                    {
                        cProject.Remove(iArr);
                    }
                    continue;
                }

                // Check if the name of the attribute exists in the model
                if (ListOfDAs.Exists(x => x.Name == iEle.Name))
                {
                    // Clone
                    CDataAttribute cDataModel = ListOfDAs.Find(x => x.Name == iEle.Name).Clone() as CDataAttribute;
                    // The clone is attached to the same parent as the element it replaces.
                    cDataModel.IDParent = iParent.ID;

                    // Open Struct
                    if (iEle.GetType() == typeof(CDataAttribute))
                    {
                        // The array count is kept from the project element because the model clone
                        // only carries the default.
                        cDataModel.ArrayCount = ((CDataAttribute)iEle).ArrayCount;
                    }

                    // Move the attribute at position
                    int IndexOfPos = cProject.IndexOf(iParent) + 1;

                    List<IBaseElement> ListOfChilds = cProject.GetChildNodes(iParent.ID);
                    // Moves the insertion point past every positioned sibling whose Position is
                    // not greater than the model's Position. Example: siblings at positions 0, 2
                    // and 5 with a model position of 3 give an insertion point right after the
                    // position-2 sibling. Siblings with Position -1 are ignored.
                    foreach (IBaseElement iChildEle in ListOfChilds)
                    {
                        if (iChildEle.GetType() == typeof(CDataAttribute) &&
                            ((CDataAttribute)iChildEle).Position != -1)
                        {
                            if (((CDataAttribute)iChildEle).Position <= cDataModel.Position)
                            {
                                IndexOfPos = cProject.IndexOf(iChildEle) + 1;
                            }
                            // For Arrays are multiple DAs for one Position necessary
                            else if (iChildEle.Name == cDataModel.Name)
                            {
                                // Array entries share one position and name, so a same-named
                                // sibling with a higher position also moves the insertion point
                                // past it.
                                IndexOfPos = cProject.IndexOf(iChildEle) + 1;
                            }
                        }
                    }

                    // Move the children and remove the old one
                    List<IBaseElement> ListOfChildNodes = cProject.GetChildNodes(iEle.ID);
                    // The old element's children are handed to the clone before the old element is
                    // removed, so nothing is orphaned.
                    foreach (IBaseElement iChildNode in ListOfChildNodes)
                    {
                        iChildNode.IDParent = cDataModel.ID;
                    }

                    // The insert happens before the remove, so IndexOfPos is still valid for the
                    // current list when it is used.
                    cProject.Insert(IndexOfPos, cDataModel);
                    cProject.Remove(iEle);

                    // Check if the object has a children struct
                    AddAdditionalInfo_DA(cDataModel, cProject);
                }
                else
                {
                    // If the attribute doesnt exists then its a custom attribute
                    uiStatusBoxMain.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_WARNING, CLanguageModel.GetText("sBrowse_SCLExportDADO"), iEle.Name, iParent.Name, "");
                }
            }
        }

        /// <summary>
        /// Validations the handler.
        /// Get the message from the XSD SCL validation.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="System.Xml.Schema.ValidationEventArgs"/> instance containing the event data.</param>
        private void ValidationHandler(object sender, ValidationEventArgs args)
        {
            // Forwards an XML schema validation message to the status box as a warning, prefixed
            // so it can be told apart from export warnings.
            uiStatusBoxMain.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_WARNING, "SCL Validation: " + args.Message, "", "", "");
        }
        #endregion

        #region ------ XML ------
        /// <summary>
        /// Creates the node_1_ communication.
        /// Create SubNetwork and ConnectedAP Node with its address.
        /// </summary>
        /// <param name="xmlWriter">The XML writer.</param>
        /// <param name="cProject">The c project.</param>
        /// <param name="iServer">The i server.</param>
        private void CreateNode_1_Communication(XmlWriter xmlWriter, C61850Project cProject, IBaseElement iServer)
        {
            #region <Communication>
            // Communication holds exactly one SubNetwork. The SubNetwork is closed in
            // CreateNode_11_CreateCommunicationAP, so the WriteEndElement in this method closes
            // Communication.
            xmlWriter.WriteStartElement("Communication");
            #endregion
                #region <SubNetwork>
                // The SubNetwork name is a fixed value.
                xmlWriter.WriteStartElement("SubNetwork");
                            xmlWriter.WriteStartAttribute("name");
                            xmlWriter.WriteValue("node");
                            xmlWriter.WriteEndAttribute();
                #endregion
                    // Besides writing ConnectedAP, this call closes the SubNetwork opened above,
                    // so the end tags pair up across both methods.
                    CreateNode_11_CreateCommunicationAP(xmlWriter, cProject, iServer);


                #region </Communication>
                xmlWriter.WriteEndElement(); 
                #endregion

        }
        /// <summary>
        /// Creates the node_11_ communication AP.
        /// Create the ConnectedAP node with its address and close the SubNetwork.
        /// </summary>
        /// <param name="xmlWriter">The XML writer.</param>
        /// <param name="cProject">The c project.</param>
        /// <param name="iServer">The i server.</param>
        private void CreateNode_11_CreateCommunicationAP(XmlWriter xmlWriter, C61850Project cProject, IBaseElement iServer)
        {
            #region <ConnectedAP>
            // apName "W1" must match the AccessPoint name written in CreateNode_22_AccesPoint for
            // the communication section to refer to that access point.
            xmlWriter.WriteStartElement("ConnectedAP");
            xmlWriter.WriteStartAttribute("iedName");
            xmlWriter.WriteValue(iServer.Name);
            xmlWriter.WriteStartAttribute("apName");
            xmlWriter.WriteValue("W1");
            #endregion
                #region <Address>
                // The Address content is written by CreateNode_12_CreateCommunicationAPAdress and
                // closed right after it.
                xmlWriter.WriteStartElement("Address");

                            CreateNode_12_CreateCommunicationAPAdress(xmlWriter, iServer);
                #endregion
                xmlWriter.WriteEndElement(); // Address


                // GSE entries are grouped by logical device. For each device, every GOOSE in the
                // project is checked and written if its nearest logical device ancestor is that
                // device, so GSE order follows device order first and project order second.
                List<CLogicalDevice> ListOfLD = cProject.GetElementsByType(typeof(CLogicalDevice)).Cast<CLogicalDevice>().ToList();
                foreach (CLogicalDevice cLD in ListOfLD)
                {
                    List<CGoose> ListOfGoose = cProject.GetElementsByType(typeof(CGoose)).Cast<CGoose>().ToList();
                    foreach (CGoose cGoose in ListOfGoose)
                    {
                        if (cProject.GetParentByType(cGoose.ID, typeof(CLogicalDevice)) == cLD)
                        {
                            CreateNode_13_CreateCommunicationGSE(xmlWriter, cGoose, cLD);
                        }
                    }
                }

            #region </ConnectedAP>
            // Closes ConnectedAP and then the SubNetwork opened by the caller.
            xmlWriter.WriteEndElement(); 
            #endregion
            #region </SubNetwork>
            xmlWriter.WriteEndElement();
            #endregion

        }
        /// <summary>
        /// Creates the node_12_ communication AP adress.
        /// </summary>
        /// <param name="xmlWriter">The XML writer.</param>
        /// <param name="iServer">The i server.</param>
        private void CreateNode_12_CreateCommunicationAPAdress(XmlWriter xmlWriter, IBaseElement iServer)
        {

            #region <P> IP
            xmlWriter.WriteStartElement("P");
            xmlWriter.WriteStartAttribute("type");
            xmlWriter.WriteValue("IP");
            xmlWriter.WriteEndAttribute();

            // The IP address is written exactly as stored in the property.
            xmlWriter.WriteString(iServer.GetPropertyValueByName("ServerIP"));
            xmlWriter.WriteEndElement();
            #endregion
            #region <P> TSEL
            xmlWriter.WriteStartElement("P");
            xmlWriter.WriteStartAttribute("type");
            xmlWriter.WriteValue("OSI-TSEL");
            xmlWriter.WriteEndAttribute();

            // The property is parsed as a decimal integer and written as uppercase hex padded to
            // at least four digits. Example: "1" becomes "0001" and "1024" becomes "0400".
            // Non-numeric text throws FormatException, which ends the export.
            xmlWriter.WriteString(Convert.ToInt32(iServer.GetPropertyValueByName("ISOPara_TSEL")).ToString("X4"));
            xmlWriter.WriteEndElement();
            #endregion
            #region <P> SSEL 
            xmlWriter.WriteStartElement("P");
            xmlWriter.WriteStartAttribute("type");
            xmlWriter.WriteValue("OSI-SSEL");
            xmlWriter.WriteEndAttribute();

            // Same conversion as TSEL: a decimal property written as four-digit uppercase hex.
            xmlWriter.WriteString(Convert.ToInt32(iServer.GetPropertyValueByName("ISOPara_SSEL")).ToString("X4"));
            xmlWriter.WriteEndElement();
            #endregion
            #region <P> PSEL
            xmlWriter.WriteStartElement("P");
            xmlWriter.WriteStartAttribute("type");
            xmlWriter.WriteValue("OSI-PSEL");
            xmlWriter.WriteEndAttribute();

            // Same conversion, but padded to eight digits. Example: "1" becomes "00000001".
            xmlWriter.WriteString(Convert.ToInt32(iServer.GetPropertyValueByName("ISOPara_PSEL")).ToString("X8"));
            xmlWriter.WriteEndElement();
            #endregion
            #region <P> AP-Title
            xmlWriter.WriteStartElement("P");
            xmlWriter.WriteStartAttribute("type");
            xmlWriter.WriteValue("OSI-AP-Title");
            xmlWriter.WriteEndAttribute();

            // The AP title and the remaining OSI values below are written verbatim without
            // conversion.
            xmlWriter.WriteString(iServer.GetPropertyValueByName("ISOPara_APTitle"));
            xmlWriter.WriteEndElement();
            #endregion
            #region <P> AP-Invoke
            xmlWriter.WriteStartElement("P");
            xmlWriter.WriteStartAttribute("type");
            xmlWriter.WriteValue("OSI-AP-Invoke");
            xmlWriter.WriteEndAttribute();

            xmlWriter.WriteString(iServer.GetPropertyValueByName("ISOPara_APInvokeID"));
            xmlWriter.WriteEndElement();
            #endregion
            #region <P> AE-Qualifier
            xmlWriter.WriteStartElement("P");
            xmlWriter.WriteStartAttribute("type");
            xmlWriter.WriteValue("OSI-AE-Qualifier");
            xmlWriter.WriteEndAttribute();
            xmlWriter.WriteString(iServer.GetPropertyValueByName("ISOPara_AEQualifier"));
            xmlWriter.WriteEndElement();
            #endregion
            #region <P> AE-Invoke
            xmlWriter.WriteStartElement("P");
            xmlWriter.WriteStartAttribute("type");
            xmlWriter.WriteValue("OSI-AE-Invoke");
            xmlWriter.WriteEndAttribute();
            xmlWriter.WriteString(iServer.GetPropertyValueByName("ISOPara_AEInvokeID"));
            xmlWriter.WriteEndElement();
            #endregion
        }
        /// <summary>
        /// Creates the node_13_ communication GSE.
        /// </summary>
        /// <param name="xmlWriter">The XML writer.</param>
        /// <param name="cGoose">The c goose.</param>
        /// <param name="cDevice">The c logical device.</param>
        private void CreateNode_13_CreateCommunicationGSE(XmlWriter xmlWriter, CGoose cGoose, CLogicalDevice cDevice)
        {
            #region <GSE>
            // ldInst is the logical device name and cbName is the GOOSE name. Together they tie
            // this address block to a GSEControl of the same name.
            xmlWriter.WriteStartElement("GSE");
            xmlWriter.WriteStartAttribute("ldInst");
            xmlWriter.WriteValue(cDevice.Name);
            xmlWriter.WriteStartAttribute("cbName");
            xmlWriter.WriteValue(cGoose.Name);
            xmlWriter.WriteEndAttribute(); 
            #endregion

                xmlWriter.WriteStartElement("Address");

                // The VLAN parameters are only written when the VLAN property is exactly "1"; any
                // other value, including "True", omits them.
                if (cGoose.GetPropertyValueByName("GooseClientVLAN") == "1")
                {
                    #region <VLAN-ID> 
                    xmlWriter.WriteStartElement("P");
                    xmlWriter.WriteStartAttribute("type");
                    xmlWriter.WriteValue("VLAN-ID");
                    xmlWriter.WriteEndAttribute();
                    // The decimal VLAN ID is written as three-digit uppercase hex. Example: "100"
                    // becomes "064".
                    xmlWriter.WriteString(Convert.ToInt32(cGoose.GetPropertyValueByName("GooseClientVLANID")).ToString("X3"));
                    xmlWriter.WriteEndElement(); 
                    #endregion
                    #region <VLAN-Prio
                    xmlWriter.WriteStartElement("P");
                    xmlWriter.WriteStartAttribute("type");
                    xmlWriter.WriteValue("VLAN-PRIORITY");
                    xmlWriter.WriteEndAttribute();
                    // The priority is written exactly as stored.
                    xmlWriter.WriteString(cGoose.GetPropertyValueByName("GooseClientVLANPrio")); 
                    xmlWriter.WriteEndElement();
                    #endregion
                }
                #region <MAC Address> 
                xmlWriter.WriteStartElement("P");
                xmlWriter.WriteStartAttribute("type");
                xmlWriter.WriteValue("MAC-Address");
                xmlWriter.WriteEndAttribute();
                // The destination MAC is written exactly as stored.
                xmlWriter.WriteString(cGoose.GetPropertyValueByName("GooseClientDestMAC"));
                xmlWriter.WriteEndElement(); 
                #endregion
                #region <APPID> 
                xmlWriter.WriteStartElement("P");
                xmlWriter.WriteStartAttribute("type");
                xmlWriter.WriteValue("APPID");
                xmlWriter.WriteEndAttribute();

                // The decimal APPID is written as four-digit uppercase hex. Example: "4096"
                // becomes "1000".
                xmlWriter.WriteString(Convert.ToInt32(cGoose.GetPropertyValueByName("GooseClientAppID")).ToString("X4"));
                xmlWriter.WriteEndElement(); 
                #endregion

                // The first call closes Address and the second closes GSE.
                xmlWriter.WriteEndElement();

                xmlWriter.WriteEndElement();
        }

        /// <summary>
        ///  Create a <IED>-configuration an append the execution environment-configuration
        /// </summary>
        /// <param name="xmlWriter">The XML writer.</param>
        /// <param name="cProject">The c project.</param>
        /// <param name="iServer">The i server.</param>
        private void CreateNode_2_IED(XmlWriter xmlWriter, C61850Project cProject, IBaseElement iServer)
        {
            #region <IED>
            // The IED name matches the Header id and the ConnectedAP iedName. type is a fixed
            // text, and manufacturer and configVersion are written empty.
            xmlWriter.WriteStartElement("IED");
            xmlWriter.WriteStartAttribute("name");
            xmlWriter.WriteValue(iServer.Name);
            xmlWriter.WriteStartAttribute("type");
            xmlWriter.WriteValue("Telecontrol application");
            xmlWriter.WriteStartAttribute("manufacturer");
            xmlWriter.WriteValue(string.Empty);
            xmlWriter.WriteStartAttribute("configVersion");
            xmlWriter.WriteValue(string.Empty);
            // engRight and owner are only written when the global standard setting is exactly
            // "IEC61850-7-4 E2".
            if (CGlobal.sServerStandard == "IEC61850-7-4 E2")
            {
                xmlWriter.WriteStartAttribute("engRight");
                xmlWriter.WriteValue("full");

                xmlWriter.WriteStartAttribute("owner");
                xmlWriter.WriteValue("");
            }

            // Closes the last open attribute before the Services element starts.
            xmlWriter.WriteEndAttribute();
            #endregion
                #region <Services>
                // Services has to come before AccessPoint inside IED, which is the order of these
                // two calls.
                CreateNode_21_IEDServices(xmlWriter, cProject, iServer);
                #endregion
                CreateNode_22_AccesPoint(xmlWriter, cProject, iServer);

            #region </IED>
            xmlWriter.WriteEndElement(); 
            #endregion

        }

        /// <summary>
        /// Creates the node_21_ services.
        /// </summary>
        /// <param name="xmlWriter">The XML writer.</param>
        /// <param name="cProject">The c project.</param>
        /// <param name="iServer">The i server.</param>
        private void CreateNode_21_IEDServices(XmlWriter xmlWriter, C61850Project cProject, IBaseElement iServer)
        {
            #region <Services>
            xmlWriter.WriteStartElement("Services");
            #endregion

                // Counts are taken over the whole project. For this export that is the copied
                // server subtree.
                List<CGoose> ListOfGooses = cProject.GetElementsByType(typeof(CGoose)).Cast<CGoose>().ToList();
                List<CDataSet> ListOfDataSets = cProject.GetElementsByType(typeof(CDataSet)).Cast<CDataSet>().ToList();
                List<CReport> ListOfReports = cProject.GetElementsByType(typeof(CReport)).Cast<CReport>().ToList();
                // iMaxAttribute becomes the largest number of entries in any dataset, with a
                // minimum of 1. Example: datasets with 3 and 7 entries give 7, and no datasets
                // gives 1.
                int iMaxAttribute = 1;
                foreach (CDataSet cDataSet in ListOfDataSets)
                {
                    iMaxAttribute = Math.Max(iMaxAttribute, cProject.GetChildNodes(cDataSet.ID).Count);
                }

                #region <ClientServices> Begin
                // ClientServices is only written for the edition-2 standard setting.
                if (CGlobal.sServerStandard == "IEC61850-7-4 E2")
                {
                    xmlWriter.WriteStartElement("ClientServices");
                    xmlWriter.WriteStartAttribute("goose");
                    xmlWriter.WriteValue((ListOfGooses.Count >= 0).ToString().ToLower());

                    xmlWriter.WriteStartAttribute("owner");
                    xmlWriter.WriteValue("");
                    xmlWriter.WriteEndAttribute();
                    xmlWriter.WriteEndElement();
                }
                #endregion

                #region <DynAssociation>
                // The following empty elements declare services by their mere presence and carry
                // no attributes.
                xmlWriter.WriteStartElement("DynAssociation");
                xmlWriter.WriteEndElement(); 
                #endregion
                #region <SettingGroups>
                xmlWriter.WriteStartElement("SettingGroups");
                xmlWriter.WriteEndElement(); 
                #endregion
                #region <GetDirectory>
                xmlWriter.WriteStartElement("GetDirectory");
                xmlWriter.WriteEndElement(); 
                #endregion
                #region <GetDataObjectDefinition>
                xmlWriter.WriteStartElement("GetDataObjectDefinition");
                xmlWriter.WriteEndElement(); 
                #endregion
                #region <GetDataSetValue>
                xmlWriter.WriteStartElement("GetDataSetValue");
                xmlWriter.WriteEndElement(); 
                #endregion
                #region <SetDataSetValue>
                xmlWriter.WriteStartElement("SetDataSetValue");
                xmlWriter.WriteEndElement(); 
                #endregion
                #region <DataSetDirectory>
                xmlWriter.WriteStartElement("DataSetDirectory");
                xmlWriter.WriteEndElement(); 
                #endregion
                #region <ConfDataSet>
                xmlWriter.WriteStartElement("ConfDataSet");
                xmlWriter.WriteStartAttribute("max");
                // max is the number of datasets, but at least 1, so a project without datasets
                // still declares one.
                xmlWriter.WriteValue(Math.Max(1, ListOfDataSets.Count));
                xmlWriter.WriteStartAttribute("maxAttributes");
                xmlWriter.WriteValue(iMaxAttribute.ToString());
                xmlWriter.WriteEndElement(); 
                #endregion
                #region <ReadWrite>
                xmlWriter.WriteStartElement("ReadWrite");
                xmlWriter.WriteEndElement();
                #endregion
                #region <TimerActivatedControl>
                xmlWriter.WriteStartElement("TimerActivatedControl");
                xmlWriter.WriteEndElement();
                #endregion
                #region <ConfReportControl>
                xmlWriter.WriteStartElement("ConfReportControl");
                xmlWriter.WriteStartAttribute("max");
                // max is the number of reports in the project and can be 0.
                xmlWriter.WriteValue((ListOfReports.Count).ToString());
                xmlWriter.WriteEndElement(); 
                #endregion
                #region <GetCBValues>
                xmlWriter.WriteStartElement("GetCBValues");
                xmlWriter.WriteEndElement(); 
                #endregion

                #region <ReportSettings>
                // Fixed report settings. Control block name and dataset are declared fixed, and
                // the other report parameters are declared dynamic.
                xmlWriter.WriteStartElement("ReportSettings");
                xmlWriter.WriteStartAttribute("cbName");
                xmlWriter.WriteValue("Fix");
                xmlWriter.WriteStartAttribute("datSet");
                xmlWriter.WriteValue("Fix");
                xmlWriter.WriteStartAttribute("rptID");
                xmlWriter.WriteValue("Dyn");
                xmlWriter.WriteStartAttribute("optFields");
                xmlWriter.WriteValue("Dyn");
                xmlWriter.WriteStartAttribute("bufTime");
                xmlWriter.WriteValue("Dyn");
                xmlWriter.WriteStartAttribute("trgOps");
                xmlWriter.WriteValue("Dyn");
                xmlWriter.WriteStartAttribute("intgPd");
                xmlWriter.WriteValue("Dyn");
                xmlWriter.WriteString(string.Empty);
                xmlWriter.WriteEndElement(); 
                #endregion
                #region <ConfLNs>
                // Declares that logical node prefixes and instances are fixed.
                xmlWriter.WriteStartElement("ConfLNs");
                xmlWriter.WriteStartAttribute("fixPrefix");
                xmlWriter.WriteValue("true");
                xmlWriter.WriteStartAttribute("fixLnInst");
                xmlWriter.WriteValue("true");
                xmlWriter.WriteString(string.Empty);
                xmlWriter.WriteEndElement(); 
                #endregion
                #region <GOOSE>
                // max is the total number of GOOSEs in the project.
                xmlWriter.WriteStartElement("GOOSE");
                xmlWriter.WriteStartAttribute("max");
                xmlWriter.WriteValue(ListOfGooses.Count.ToString());
                xmlWriter.WriteString(string.Empty);
                xmlWriter.WriteEndElement();
                #endregion

            #region </Services>
            xmlWriter.WriteEndElement(); 
            #endregion
            
        }
        /// <summary>
        /// Creates the node_22_ access point.
        /// </summary>
        /// <param name="xmlWriter">The XML writer.</param>
        /// <param name="cProject">The c project.</param>
        /// <param name="iServer">The i server.</param>
        private void CreateNode_22_AccesPoint(XmlWriter xmlWriter, C61850Project cProject, IBaseElement iServer)
        {
            #region <AccessPoint>
            // The name "W1" is the same apName that ConnectedAP refers to.
            xmlWriter.WriteStartElement("AccessPoint");
            xmlWriter.WriteStartAttribute("name");
            xmlWriter.WriteValue("W1");
            // desc is opened but gets no value before the Server element starts, so it is written
            // as an empty attribute.
            xmlWriter.WriteStartAttribute("desc");
            #endregion
                #region <Server>
                xmlWriter.WriteStartElement("Server");
                xmlWriter.WriteStartAttribute("desc");
                // The Server desc carries the server element's description.
                xmlWriter.WriteValue(iServer.Description);
                #endregion

                    CreateNode_221_IEDNode(xmlWriter, cProject, iServer);

                #region </Server>
                xmlWriter.WriteEndElement(); 
                #endregion

            #region </AccessPoint>
            xmlWriter.WriteEndElement(); 
            #endregion
        }
        /// <summary>
        /// Creates the node_221_ IED node.
        /// </summary>
        /// <param name="xmlWriter">The XML writer.</param>
        /// <param name="cProject">The c project.</param>
        /// <param name="iServer">The i server.</param>
        private void CreateNode_221_IEDNode(XmlWriter xmlWriter, C61850Project cProject, IBaseElement iServer)
        {
            #region <Authentication>
            // Declares no authentication.
            xmlWriter.WriteStartElement("Authentication");
            xmlWriter.WriteStartAttribute("none");
            xmlWriter.WriteValue("true");
            xmlWriter.WriteEndElement(); 
            #endregion

                // iListLNID keeps, for each logical node class name, the last number used. It is
                // shared across all logical devices of the server, so numbering does not restart
                // per device.
                int iID = 0;
                List<Tuple<string, int>> iListLNID = new List<Tuple<string, int>>();
                // Only logical devices under this server are exported. Their children are cast to
                // CLogicalNode, so any other child type throws InvalidCastException.
                List<CLogicalDevice> ListOfLD = cProject.GetElementsByTypeOfObject(typeof(CLogicalDevice), iServer).Cast<CLogicalDevice>().ToList();

                foreach (CLogicalDevice cLD in ListOfLD)
                {
                    #region <LDevice>
                    xmlWriter.WriteStartElement("LDevice");
                    xmlWriter.WriteStartAttribute("inst");
                    xmlWriter.WriteValue(cLD.Name);
                    xmlWriter.WriteStartAttribute("desc");
                    xmlWriter.WriteValue(cLD.Description); 
                    #endregion

                        List<CLogicalNode> ListOfLNs = cProject.GetChildNodes(cLD.ID).Cast<CLogicalNode>().ToList();
                        foreach (CLogicalNode cLN in ListOfLNs)
                        {
                            // A class seen for the first time starts at 0. Otherwise the stored
                            // number plus one is used, and the old entry is replaced. Example: two
                            // XCBR nodes in one device and one in another get XCBR_0, XCBR_1 and
                            // XCBR_2.
                            if (!iListLNID.Exists(x => x.Item1 == cLN.Name))
                            {
                                iID = 0;
                            }
                            else
                            {
                                iID = iListLNID.Find(x => x.Item1 == cLN.Name).Item2 + 1;
                                // Delete the older node with the same name
                                iListLNID.Remove(iListLNID.Find(x => x.Item1 == cLN.Name));
                            }

                            iListLNID.Add(new Tuple<string, int>(cLN.Name, iID));
                            // This LNType is the link between the LN instance and its LNodeType
                            // template, because CreateNode_31_TemplateLN writes the same string as
                            // the template id.
                            cLN.LNType = cLN.Name + "_" + iID.ToString();

                            // Must run after LNType is set, because the LN element writes it as
                            // lnType.
                            CreateNode_222_LogicalNode(xmlWriter, cProject, cLN, iServer);
                        }
                    #region </LDevice>
                    xmlWriter.WriteEndElement(); 
                    #endregion
                }
        }

        /// <summary>
        /// Creates the node_222_ logical node.
        /// </summary>
        /// <param name="xmlWriter">The XML writer.</param>
        /// <param name="cProject">The c project.</param>
        /// <param name="cLogicalNode">The c logical node.</param>
        /// <param name="iServer">The i server.</param>
        private void CreateNode_222_LogicalNode(XmlWriter xmlWriter, C61850Project cProject, CLogicalNode cLogicalNode, IBaseElement iServer)
        {
            #region <LN> || <LN0> <[DataSet] <ReportControl <GooseControl
            // LLN0 nodes are written as LN0 and all others as LN. The choice also decides the
            // inst, prefix and control-block handling below.
            if (cLogicalNode.IsLLN0)
            {
                xmlWriter.WriteStartElement("LN0");
            }
            else
            {
                xmlWriter.WriteStartElement("LN");
            }

            // desc is written empty for every logical node.
            xmlWriter.WriteStartAttribute("desc");
            xmlWriter.WriteValue(string.Empty);
            xmlWriter.WriteStartAttribute("lnType");
            xmlWriter.WriteValue(cLogicalNode.LNType);
            xmlWriter.WriteStartAttribute("lnClass");
            // lnClass is the class name left in Name by AddAdditionalInfo_LN.
            xmlWriter.WriteValue(cLogicalNode.Name);
            xmlWriter.WriteStartAttribute("inst");
            // inst is the trailing digit run found by GetInstanceNo; for LLN0 it is written empty.
            if (!cLogicalNode.IsLLN0)
            {
                xmlWriter.WriteValue(cLogicalNode.Instance);
            }
            else
            {
                // If the LN class LLN0 there is no instance
                xmlWriter.WriteValue(string.Empty);
            }
            // The prefix is only written for non-LLN0 nodes.
            if (!cLogicalNode.IsLLN0)
            {
                xmlWriter.WriteStartAttribute("prefix");
                xmlWriter.WriteValue(cLogicalNode.Prefix);
            } 
            #endregion
            
                #region <DataSet> || <ReportControl> || <GooseControl>
                // Merge Datasets
                if (cLogicalNode.IsLLN0)
                {
                    // Control blocks and datasets are collected from the LLN0's subtree and
                    // written in the order DataSet, ReportControl, GSEControl.
                    List<CGoose> ListOfGoose = cProject.GetElementsByTypeOfObject(typeof(CGoose), cLogicalNode).Cast<CGoose>().ToList();
                    List<CDataSet> ListOfDS = cProject.GetElementsByTypeOfObject(typeof(CDataSet), cLogicalNode).Cast<CDataSet>().ToList();
                    List<CReport> ListOfReport = cProject.GetElementsByTypeOfObject(typeof(CReport), cLogicalNode).Cast<CReport>().ToList();

                    // Create the FCDA Container
                    foreach (CDataSet cDataSet in ListOfDS)
                    {
                        xmlWriter.WriteStartElement("DataSet");
                        xmlWriter.WriteStartAttribute("name");
                        xmlWriter.WriteValue(cDataSet.Name);

                        CreateEntry_DataSetEntry(xmlWriter, cProject, cDataSet);

                        xmlWriter.WriteEndElement();
                    }

                    foreach (CReport cReport in ListOfReport)
                    {
                        // The server is passed through an as-cast, so a server element of another
                        // type arrives as null.
                        CreateEntry_Report(xmlWriter, cReport, iServer as CServer);
                    }

                    foreach (CGoose cGoose in ListOfGoose)
                    {
                        CreateEntry_Goose(xmlWriter, cGoose);
                    }

                    #endregion
                }
                    // Create the DOI Attributs
                    List<CDataObject> DOs = cProject.FindAll(x => x.GetType() == typeof(CDataObject) && x.IDParent == cLogicalNode.ID).Cast<CDataObject>().ToList();
                    // Every DO directly under the logical node is considered, but only those whose
                    // subtree holds a value become DOI elements.
                    foreach (CDataObject cDO in DOs)
                    {
                        // Write only elements there are not empty
                        if (CheckAttributeToWrite(cProject, cDO))
                        {
                            #region  Begin DOI
                            // The DOI is written only because CheckAttributeToWrite found an
                            // initial value or array count somewhere in this DO's subtree.
                            xmlWriter.WriteStartElement("DOI");
                            xmlWriter.WriteStartAttribute("name");
                            xmlWriter.WriteValue(cDO.Name);

                            // ix is only written for a positive instance number.
                            if (cDO.Instance > 0)
                            {
                                xmlWriter.WriteStartAttribute("ix");
                                xmlWriter.WriteValue(cDO.Instance);
                            }
                            #endregion
                                // Create the DAI Attributs
                                List<IBaseElement> ListOfChilds = cProject.GetChildNodes(cDO.ID);
                                // A child with its own children becomes an SDI, and a leaf becomes
                                // a DAI. Both helpers check for values again, so empty branches
                                // inside a written DOI are skipped.
                                foreach (IBaseElement iChild in ListOfChilds)
                                {
                                    List<IBaseElement> ListOfSDIs = cProject.GetChildNodes(iChild.ID);
                                    if (ListOfSDIs.Count > 0)
                                    {
                                        CreateEntry_SDI(xmlWriter, cProject, iChild);
                                    }
                                    else
                                    {
                                        CreateEntry_DAI(xmlWriter, cProject, iChild);
                                    }
                                }
                            #region End DOI
                            xmlWriter.WriteEndElement(); 
                            #endregion
                        }
                    }

            #region </LN> || </LN0>
            xmlWriter.WriteEndElement(); 
            #endregion
        }

        /// <summary>
        /// Creates the node_3_ data type templates.
        /// </summary>
        /// <param name="xmlWriter">The XML writer.</param>
        /// <param name="cProject">The c project.</param>
        /// <param name="iServer">The i server.</param>
        private void CreateNode_3_TemplateLN(XmlWriter xmlWriter, C61850Project cProject, IBaseElement iServer)
        {
            #region <DataTypeTemplates>
            // Sections are written in the order LNodeType, DOType, DAType, EnumType. The LNodeType
            // pass fills the CDC template list that the DOType pass reads, so the first two calls
            // must stay in this order.
            xmlWriter.WriteStartElement("DataTypeTemplates");
            #endregion

                CreateNode_31_TemplateLN(xmlWriter, cProject, iServer);
                CreateNode_32_TemplateCDC(xmlWriter, cProject, iServer);
                CreateNode_33_TemplateDA(xmlWriter, cProject, iServer);
                CreateNode_34_TemplateEnum(xmlWriter, cProject, iServer);

            #region </DataTypeTemplates>
            xmlWriter.WriteEndElement(); 
            #endregion

        }
        /// <summary>
        /// Creates the node_31_ template LN.
        /// </summary>
        /// <param name="xmlWriter">The XML writer.</param>
        /// <param name="cProject">The c project.</param>
        /// <param name="iServer">The i server.</param>
        private void CreateNode_31_TemplateLN(XmlWriter xmlWriter, C61850Project cProject, IBaseElement iServer)
        {
            // Create Template for LN
            List<CLogicalNode> cListOfLNs = cProject.GetElementsByTypeOfObject(typeof(CLogicalNode), iServer).Cast<CLogicalNode>().ToList();
            // One LNodeType per logical node under the server. No deduplication is done, so
            // identical logical nodes still get separate templates with distinct LNType ids.
            foreach (CLogicalNode cLogicalNode in cListOfLNs)
            {
                #region <LNodeType>
                xmlWriter.WriteStartElement("LNodeType");
                xmlWriter.WriteStartAttribute("id");
                // The id is the LNType assigned during the IED pass, so the logical node written
                // there points at this template.
                xmlWriter.WriteValue(cLogicalNode.LNType);
                xmlWriter.WriteStartAttribute("lnClass");
                xmlWriter.WriteValue(cLogicalNode.Name);
                #endregion

                    List<CDataObject> DataObjs = cProject.FindAll(x => x.GetType() == typeof(CDataObject) && x.IDParent == cLogicalNode.ID).Cast<CDataObject>().ToList();
                    foreach (CDataObject cDataObject in DataObjs)
                    {
                        // Each DO registers its own DOType, numbered after the highest index
                        // already registered for its CDC. Example: if SPS_0 exists, this DO gets
                        // type SPS_1. Data objects with a Custom_ CDC are registered the same way.
                        CCDCTemplate cCDCTemplate = _ListOfCDCTemplates.FindLast(x => x.Name == cDataObject.CDC);
                        if (cCDCTemplate == null)
                        {
                            cDataObject.Type = cDataObject.CDC + "_0";
                            _ListOfCDCTemplates.Add(new CCDCTemplate(cDataObject.CDC, 0, cDataObject));
                        }
                        else
                        {
                            cDataObject.Type = cDataObject.CDC + "_" + (cCDCTemplate.Index + 1);
                            _ListOfCDCTemplates.Add(new CCDCTemplate(cDataObject.CDC, cCDCTemplate.Index + 1, cDataObject));
                        }

                        #region <DO>
                        // After this DO element is written, Create_InstanceList registers the DO's
                        // nested templates. Those get higher indexes than the DO's own template
                        // and are written as DOTypes in the next pass.
                        xmlWriter.WriteStartElement("DO");
                        xmlWriter.WriteStartAttribute("name");
                        // The DO name is suffixed with its instance number when it is positive.
                        xmlWriter.WriteValue(cDataObject.Name + (cDataObject.Instance > 0 ? cDataObject.Instance.ToString() : string.Empty));
                        xmlWriter.WriteStartAttribute("type");
                        xmlWriter.WriteValue(cDataObject.Type);
                        xmlWriter.WriteEndElement(); 
                        #endregion

                        // If the element is struct check the depth of the values
                        Create_InstanceList(cProject, cDataObject);
                    }

                #region </LNodeType>
                xmlWriter.WriteEndElement(); 
                #endregion
            }
        }
        /// <summary>
        /// Creates the node_32_ template cdc.
        /// </summary>
        /// <param name="xmlWriter">The XML writer.</param>
        /// <param name="cProject">The c project.</param>
        /// <param name="iServer">The i server.</param>
        private void CreateNode_32_TemplateCDC(XmlWriter xmlWriter, C61850Project cProject, IBaseElement iServer)
        {
            // Create the CDC Templates
            _ListOfCDCTemplates = _ListOfCDCTemplates.OrderBy(o => o.Name).ToList();
            // The list is sorted by name. OrderBy is stable, so templates of one name keep their
            // index order in the output.
            foreach (CCDCTemplate cCDCTemplate in _ListOfCDCTemplates)
            {
                #region <DOType>
                xmlWriter.WriteStartElement("DOType");
                xmlWriter.WriteStartAttribute("id");
                xmlWriter.WriteValue(cCDCTemplate.Name + "_" + cCDCTemplate.Index);
                xmlWriter.WriteStartAttribute("cdc");
                // For a CDC-typed attribute the cdc value comes from its BasicType. If that
                // contains an underscore, the last two characters are dropped. Example: "ABC_1"
                // becomes "ABC".
                if (cCDCTemplate.Parent.GetType() == typeof(CDataAttribute))
                {
                    if (((CDataAttribute)cCDCTemplate.Parent).BasicType.Contains("_"))
                    {
                        xmlWriter.WriteValue(((CDataAttribute)cCDCTemplate.Parent).BasicType.Remove(((CDataAttribute)cCDCTemplate.Parent).BasicType.Length - 2));
                    }
                    else
                    {
                        xmlWriter.WriteValue(((CDataAttribute)cCDCTemplate.Parent).BasicType);
                    }
                }
                else
                {
                    // For a data object the cdc is its CDC, which is the model CDC or a Custom_
                    // name.
                    xmlWriter.WriteValue(((CDataObject)cCDCTemplate.Parent).CDC);
                }
                #endregion

                // The direct children of the template's parent element become the entries of this
                // DOType.
                List<IBaseElement> ListOfAttributes = cProject.GetChildNodes(cCDCTemplate.Parent.ID);

                foreach (IBaseElement iAttribute in ListOfAttributes)
                {
                    if (iAttribute.GetType() == typeof(CDataAttribute))
                    {
                        CDataAttribute cDA = iAttribute as CDataAttribute;
                        // Plain attributes become DA entries. CDC-typed attributes become SDO
                        // entries that point at the StructType assigned by Create_InstanceList.
                        if (!cDA.IsCDC)
                        {
                            #region <DA>
                            xmlWriter.WriteStartElement("DA");
                            xmlWriter.WriteStartAttribute("name");
                            xmlWriter.WriteValue(cDA.Name);
                            xmlWriter.WriteStartAttribute("fc");
                            xmlWriter.WriteValue(cDA.FC);
                            // The trigger option property maps "1" to dchg, "2" to qchg and "3" to
                            // dupd, each written as "true"; "0" or a missing property adds no
                            // trigger attribute.
                            CProperty cOptions = cDA.GetPropertyByName("Attribute_TriggerOption");
                            // Write logging 
                            if (cOptions != null && cOptions.Value.Value != "0")
                            {
                                if (cOptions.Value.Value == "1")
                                {
                                    xmlWriter.WriteStartAttribute("dchg");
                                }
                                else if (cOptions.Value.Value == "2")
                                {
                                    xmlWriter.WriteStartAttribute("qchg");
                                }
                                else if (cOptions.Value.Value == "3")
                                {
                                    xmlWriter.WriteStartAttribute("dupd");
                                }

                                xmlWriter.WriteValue("true");
                            }

                            // Adds count, bType and type. The siblings are passed in so that an
                            // array count can be taken from a sibling that holds it.
                            CreateNode_AttributeEntry(xmlWriter, cDA, ListOfAttributes);

                            xmlWriter.WriteEndElement();
                        }
                        else
                        {
                            #region <SDO>
                            xmlWriter.WriteStartElement("SDO");
                            xmlWriter.WriteStartAttribute("name");
                            xmlWriter.WriteValue(cDA.Name);
                            xmlWriter.WriteStartAttribute("type");
                            xmlWriter.WriteValue(cDA.StructType);

                            xmlWriter.WriteEndElement(); 
                            #endregion
                        }
                        #endregion

                    }
                    else if (iAttribute.GetType() == typeof(CDataObject))
                    {
                        // A nested data object is written as an SDO that points at the Type it
                        // received in Create_InstanceList.
                        CDataObject cDA = iAttribute as CDataObject;
                        
                        #region <SDO>
                        xmlWriter.WriteStartElement("SDO");
                        xmlWriter.WriteStartAttribute("name");
                        xmlWriter.WriteValue(cDA.Name);
                        xmlWriter.WriteStartAttribute("type");
                        xmlWriter.WriteValue(cDA.Type);
                        xmlWriter.WriteEndElement(); 
                        #endregion
                    }
                }

                #region </DOType>
                xmlWriter.WriteEndElement(); 
                #endregion
            }
        }
        /// <summary>
        /// Creates the node_33_ template DA.
        /// </summary>
        /// <param name="xmlWriter">The XML writer.</param>
        /// <param name="cProject">The c project.</param>
        /// <param name="iServer">The i server.</param>
        private void CreateNode_33_TemplateDA(XmlWriter xmlWriter, C61850Project cProject, IBaseElement iServer)
        {
            // Create BDA List
            List<CBDATemplate> ListOfBDA = new List<CBDATemplate>();
            // Collects one DAType per struct BasicType across the whole project. Only types the
            // data model knows and that are not CDC-typed qualify.
            List<CDataAttribute> ListOfDAs = cProject.GetElementsByType(typeof(CDataAttribute)).Cast<CDataAttribute>().ToList();
            foreach (CDataAttribute cDA in ListOfDAs)
            {
                if (C61850Model.Exists(cDA.BasicType) && !cDA.IsCDC)
                {
                    // The first attribute with a given BasicType wins, and its children alone
                    // define the BDA list, so later attributes of the same type add nothing.
                    if (!ListOfBDA.Exists(x => x.Name == cDA.BasicType))
                    {
                        ListOfBDA.Add(new CBDATemplate(cDA.BasicType, cDA));
                    }
                }
            }
            // Create DA Templates
            foreach (CBDATemplate cBDA in ListOfBDA)
            {
                #region <DAType>
                xmlWriter.WriteStartElement("DAType");
                xmlWriter.WriteStartAttribute("id");
                xmlWriter.WriteValue(cBDA.Name);
                #endregion

				#region <BDA>

				List<IBaseElement> ListOfBDAAttributes = cProject.GetChildNodes(cBDA.Parent.ID);
				
                // Every child of the chosen attribute is cast to CDataAttribute, so a child of
                // another type throws InvalidCastException.
                foreach (CDataAttribute cAttribute in ListOfBDAAttributes)
                {
                    xmlWriter.WriteStartElement("BDA");
                    xmlWriter.WriteStartAttribute("name");
                    xmlWriter.WriteValue(cAttribute.Name);

                    // bType, type and array count are resolved the same way as for DA entries.
                    CreateNode_AttributeEntry(xmlWriter, cAttribute, ListOfBDAAttributes);

                    xmlWriter.WriteEndElement();
                } 
                #endregion

                #region </DAType>
                xmlWriter.WriteEndElement(); 
                #endregion
            }
        }
        /// <summary>
        /// Creates the node_34_ template enum.
        /// </summary>
        /// <param name="xmlWriter">The XML writer.</param>
        /// <param name="cProject">The c project.</param>
        /// <param name="iServer">The i server.</param>
        private void CreateNode_34_TemplateEnum(XmlWriter xmlWriter, C61850Project cProject, IBaseElement iServer)
        {
            // GEt the enums
            List<CEnumTemplate> ListOfEnums = new List<CEnumTemplate>();
            // Collects one EnumType per distinct BasicType that the data model resolves to an
            // enum, including the ones set from the DO's enum name in AddAdditionalInfo_DO.
            List<CDataAttribute> ListOfDAs = cProject.GetElementsByType(typeof(CDataAttribute)).Cast<CDataAttribute>().ToList();
            foreach (CDataAttribute cDA in ListOfDAs)
            {
                CPropertyModel.CEnum cEnum = C61850Model.GetEnum(cDA.BasicType);
                if (cEnum != null)
                {
                    if (!ListOfEnums.Exists(x => x.Name == cDA.BasicType))
                    {
                        ListOfEnums.Add(new CEnumTemplate(cDA.BasicType, cEnum));
                    }
                }
            }
            // Create Enum Templates
            foreach (CEnumTemplate cEnumTemplate in ListOfEnums)
            {
                #region <EnumType>
                xmlWriter.WriteStartElement("EnumType");
                xmlWriter.WriteStartAttribute("id");
                xmlWriter.WriteValue(cEnumTemplate.Name);
                #endregion

					#region Add Enums
					// Each enum entry becomes an EnumVal whose ord is the entry ID and whose text
					// is the entry description.
					foreach (CPropertyModel.CEnumItem cEnumEntry in cEnumTemplate.Enum.Entries)

				{
					#region <EnumVal>
					xmlWriter.WriteStartElement("EnumVal");
					xmlWriter.WriteStartAttribute("ord");
					xmlWriter.WriteValue(cEnumEntry.ID.ToString());
					// The attribute is closed explicitly before the text content is written.
					xmlWriter.WriteEndAttribute();
					xmlWriter.WriteString(cEnumEntry.Description);
					xmlWriter.WriteEndElement(); 
					#endregion
				}
				#endregion

                #region </EnumType>
                xmlWriter.WriteEndElement(); 
                #endregion
            }
        }

		#endregion

        // --------------------------------- Support --------------------------------------
        #region ======= Support =========
        #region DataAttributte Output helper functions

        /// <summary>
        /// Creates the node_ attribute entry.
        /// </summary>
        /// <param name="xmlWriter">The XML writer.</param>
        /// <param name="cDA">The c da.</param>
        /// <param name="ListOfAttributes">The sibling attributes.</param>
        private void CreateNode_AttributeEntry(XmlWriter xmlWriter, CDataAttribute cDA, List<IBaseElement> ListOfAttributes)
        {
            // The attribute kind only affects the count attribute: Array entries get one, while
            // ArrayIx and other kinds get none.
            switch (cDA.AttributeType)
            {
                case CGlobal.ENUM_ATTRIBUTE_TYPE.Array:
                    // Look for "count" in the plugattribute list of the parent...
                    CDataAttribute cArrayCount = ListOfAttributes.Find(x => x.GetPropertyByName("Attribute_ArrayCount") != null) as CDataAttribute;
                    if (cArrayCount != null)
                    {
                        CProperty cCountProperty = cArrayCount.GetPropertyByName("Attribute_ArrayCount");
                        xmlWriter.WriteStartAttribute("count");
                        xmlWriter.WriteValue(cCountProperty.Value.Value);
                    }
                    else
                    {
                        xmlWriter.WriteStartAttribute("count");
                        xmlWriter.WriteValue(cDA.ArrayCount);
                    }
                    break;
                case CGlobal.ENUM_ATTRIBUTE_TYPE.ArrayIx:
                    break;
                default:
                    break;
            }

            // The enum check runs first, so a BasicType the model knows as an enum is written as
            // bType Enum. Other model-known types are written as Struct, and unknown names are
            // written as the bType itself, for example a basic type name.
            CPropertyModel.CEnum cEnum = C61850Model.GetEnum(cDA.BasicType);
            if (cEnum != null)
            {
                xmlWriter.WriteStartAttribute("bType");
                xmlWriter.WriteValue("Enum");
                xmlWriter.WriteStartAttribute("type");
                xmlWriter.WriteValue(cDA.BasicType);
            }
            else if (C61850Model.Exists(cDA.BasicType))
            {
                xmlWriter.WriteStartAttribute("bType");
                xmlWriter.WriteValue("Struct");
                xmlWriter.WriteStartAttribute("type");
                xmlWriter.WriteValue(cDA.BasicType);
            }
            else
            {
                xmlWriter.WriteStartAttribute("bType");
                xmlWriter.WriteValue(cDA.BasicType);
            }
        }

        /// <summary>
        /// Checks the element empty values.
        /// </summary>
        /// <param name="cProject">The c project.</param>
        /// <param name="iParent">The i parent.</param>
        /// <returns>Returns true if a element must be written.</returns>
        private bool CheckAttributeToWrite(C61850Project cProject, IBaseElement iParent)
        {
            // Returns true if this element has a non-empty initial value or array count, or if any
            // descendant does. Once the flag is true, the || short-circuit skips the remaining
            // recursive calls. Example: a DO whose only value sits in a grandchild DA still
            // returns true.
            bool bWriteClient = false;
            CProperty cInitValue = iParent.GetPropertyByName("Attribute_Initvalue");
            CProperty cArrayCount = iParent.GetPropertyByName("Attribute_ArrayCount");
            if (cInitValue != null)
            {
                bWriteClient = !string.IsNullOrEmpty(cInitValue.Value.Value);
            }
            if (cArrayCount != null)
            {
                bWriteClient = bWriteClient || !string.IsNullOrEmpty(cArrayCount.Value.Value);
            }

            // Recursion goes through the whole subtree, so this runs for every DOI and again for
            // every nested SDI and DAI.
            List<IBaseElement> ListOfChilds = cProject.GetChildNodes(iParent.ID);
            foreach (IBaseElement iChild in ListOfChilds)
            {
                bWriteClient = bWriteClient || CheckAttributeToWrite(cProject, iChild);
            }
            return bWriteClient;
        }
        #endregion

        #region DataSet Output helper functions
        /// <summary>
        /// Creates the dataset entries.
        /// </summary>
        /// <param name="xmlWriter">The XML writer.</param>
        /// <param name="cProject">The c project.</param>
        /// <param name="cDataSet">The c data set.</param>
        private void CreateEntry_DataSetEntry(XmlWriter xmlWriter, C61850Project cProject, CDataSet cDataSet)
        {
            // Every child of the dataset is cast to CDataSetEntry, so a child of another type
            // throws InvalidCastException.
            List<CDataSetEntry> ListOfDS = cProject.GetChildNodes(cDataSet.ID).Cast<CDataSetEntry>().ToList();
            foreach (CDataSetEntry cDSEntry in ListOfDS)
            {
                #region <FCDA>
                xmlWriter.WriteStartElement("FCDA");
                xmlWriter.WriteStartAttribute("ldInst");
                xmlWriter.WriteValue(cDSEntry.LogicalDeviceInstance);
                xmlWriter.WriteStartAttribute("prefix");
                xmlWriter.WriteValue(cDSEntry.LogicalNodePrefix);
                xmlWriter.WriteStartAttribute("lnClass");
                xmlWriter.WriteValue(cDSEntry.LogicalNodeClass);

                // lnInst is omitted for LLN0 entries, since LLN0 has no instance.
                if (cDSEntry.LogicalNodeClass != "LLN0")
                {
                    xmlWriter.WriteStartAttribute("lnInst");
                    xmlWriter.WriteValue(cDSEntry.LogicalNodeInstance);
                }

                xmlWriter.WriteStartAttribute("doName");
                xmlWriter.WriteValue(cDSEntry.DOName);                
                
                // daName is only written when the entry targets an attribute, not a whole data
                // object.
                if (!String.IsNullOrEmpty(cDSEntry.DAName))
                {
                    xmlWriter.WriteStartAttribute("daName");
					xmlWriter.WriteValue(cDSEntry.DAName);
                }
                xmlWriter.WriteStartAttribute("fc");
                xmlWriter.WriteValue(cDSEntry.FC);

                #endregion

                #region </FCDA>
                xmlWriter.WriteEndElement(); 
                #endregion
            }
        }
        #endregion

        #region ReportControl Output helper functions
        /// <summary>
        /// Creates the report control.
        /// </summary>
        /// <param name="xmlWriter">The XML writer.</param>
        /// <param name="cReport">The c report.</param>        
        /// <param name="cServer">The c server.</param>
        private void CreateEntry_Report(XmlWriter xmlWriter, CReport cReport, CServer cServer)
        {

            #region <ReportControl>
            xmlWriter.WriteStartElement("ReportControl");
            xmlWriter.WriteStartAttribute("name");
            xmlWriter.WriteValue(cReport.Name);

            xmlWriter.WriteStartAttribute("rptID");
            // An empty or missing client ID is written as rptID "NONE".
            xmlWriter.WriteValue(string.IsNullOrEmpty(cReport.GetPropertyValueByName("ReportClientID")) ? "NONE" : cReport.GetPropertyValueByName("ReportClientID"));
            xmlWriter.WriteStartAttribute("desc");
            xmlWriter.WriteValue(cReport.Description);
            xmlWriter.WriteStartAttribute("datSet");
            xmlWriter.WriteValue(cReport.GetPropertyValueByName("ReportClientDataSet"));
            xmlWriter.WriteStartAttribute("intgPd");
            xmlWriter.WriteValue(cReport.GetPropertyValueByName("ReportClientIntegrityPeriod"));
            xmlWriter.WriteStartAttribute("confRev");
            xmlWriter.WriteValue(cReport.GetPropertyValueByName("ReportClientConfigRevision"));
            xmlWriter.WriteStartAttribute("buffered");

            // Buffered is true for "1" or any casing of "TRUE", and it is written as lowercase
            // "true" or "false".
            string strBuffered = (cReport.GetPropertyValueByName("ReportClientBuffered") == "1" || cReport.GetPropertyValueByName("ReportClientBuffered").ToUpper() == "TRUE").ToString().ToLower();
            xmlWriter.WriteValue(strBuffered);
            xmlWriter.WriteStartAttribute("bufTime");
            xmlWriter.WriteValue(cReport.GetPropertyValueByName("ReportClientBufferTime"));

            // indexed is only written for the edition-2 standard setting and is then set to true.
            if (CGlobal.sServerStandard == "IEC61850-7-4 E2")
            {
                xmlWriter.WriteStartAttribute("indexed");
                xmlWriter.WriteValue("true");
            }
            #endregion

			#region <TrgOps>

			xmlWriter.WriteStartElement("TrgOps");

			// Each trigger flag is written only when its property is "1" or exactly "True". Other
			// casings, such as "true", leave the flag out.
			if (cReport.GetPropertyValueByName("ReportClientTrgOptions_Dchg") == "1" || cReport.GetPropertyValueByName("ReportClientTrgOptions_Dchg") == "True")
			{
				xmlWriter.WriteStartAttribute("dchg");
				xmlWriter.WriteValue(true);
			}
			if (cReport.GetPropertyValueByName("ReportClientTrgOptions_Qchg") == "1" || cReport.GetPropertyValueByName("ReportClientTrgOptions_Qchg") == "True")
			{
				xmlWriter.WriteStartAttribute("qchg");
				xmlWriter.WriteValue(true);
			}
			if (cReport.GetPropertyValueByName("ReportClientTrgOptions_Dupd") == "1" || cReport.GetPropertyValueByName("ReportClientTrgOptions_Dupd") == "True")
			{
				xmlWriter.WriteStartAttribute("dupd");
				xmlWriter.WriteValue(true);
			}
			if (cReport.GetPropertyValueByName("ReportClientTrgOptions_IntPrd") == "1" || cReport.GetPropertyValueByName("ReportClientTrgOptions_IntPrd") == "True")
			{
				// The integrity period option is written as the period trigger.
				xmlWriter.WriteStartAttribute("period");
				xmlWriter.WriteValue(true);
			}
			if (CGlobal.sServerStandard == "IEC61850-7-4 E2")
			{
				// General interrogation is enabled for the edition-2 standard setting regardless
				// of the report's own properties.
				xmlWriter.WriteStartAttribute("gi");
				xmlWriter.WriteValue(true);
			}
			xmlWriter.WriteEndElement(); 
			#endregion

			#region <OptFields>

			xmlWriter.WriteStartElement("OptFields");

			// The option fields follow the same "1" or "True" rule as the trigger options.
			if (cReport.GetPropertyValueByName("ReportClientSendOptions_SeqNum") == "1" || cReport.GetPropertyValueByName("ReportClientSendOptions_SeqNum") == "True")
			{
				xmlWriter.WriteStartAttribute("seqNum");
				xmlWriter.WriteValue(true);
			}
			if (cReport.GetPropertyValueByName("ReportClientSendOptions_TimeStamp") == "1" || cReport.GetPropertyValueByName("ReportClientSendOptions_TimeStamp") == "True")
			{
				xmlWriter.WriteStartAttribute("timeStamp");
				xmlWriter.WriteValue(true);
			}
			if (cReport.GetPropertyValueByName("ReportClientSendOptions_ReasonForIncl") == "1" || cReport.GetPropertyValueByName("ReportClientSendOptions_ReasonForIncl") == "True")
			{
				xmlWriter.WriteStartAttribute("reasonCode");
				xmlWriter.WriteValue(true);
			}
			if (cReport.GetPropertyValueByName("ReportClientSendOptions_DataSetName") == "1" || cReport.GetPropertyValueByName("ReportClientSendOptions_DataSetName") == "True")
			{
				xmlWriter.WriteStartAttribute("dataSet");
				xmlWriter.WriteValue(true);
			}
			if (cReport.GetPropertyValueByName("ReportClientSendOptions_DataReference") == "1" || cReport.GetPropertyValueByName("ReportClientSendOptions_DataReference") == "True")
			{
				xmlWriter.WriteStartAttribute("dataRef");
				xmlWriter.WriteValue(true);
			}
			if (CGlobal.sServerStandard == "IEC61850-7-4 E2")
			{
				xmlWriter.WriteStartAttribute("bufOvfl");
				// bufOvfl is only written for the edition-2 standard setting, as "true" only when
				// the property is "1", otherwise as "false".
				xmlWriter.WriteValue((cReport.GetPropertyValueByName("ReportClientSendOptions_BufOvfl") == "1").ToString().ToLower());
			}
			if (cReport.GetPropertyValueByName("ReportClientSendOptions_EntryID") == "1" || cReport.GetPropertyValueByName("ReportClientSendOptions_EntryID") == "True")
			{
				xmlWriter.WriteStartAttribute("entryID");
				xmlWriter.WriteValue(true);
			}
			if (cReport.GetPropertyValueByName("ReportClientSendOptions_ConfigRev") == "1" || cReport.GetPropertyValueByName("ReportClientSendOptions_ConfigRev") == "True")
			{
				xmlWriter.WriteStartAttribute("configRef");
				xmlWriter.WriteValue(true);
			}
			xmlWriter.WriteEndElement();
			#endregion

			#region <RptEnabled>
			xmlWriter.WriteStartElement("RptEnabled");
			// max is only written when more than one report instance is configured, so a single
			// instance uses the default.
			if (cReport.InstanceCount > 1)
			{
				xmlWriter.WriteStartAttribute("max");
				xmlWriter.WriteValue(cReport.InstanceCount.ToString());
			}
			#endregion
			// Closes RptEnabled, and the next call closes ReportControl.
			xmlWriter.WriteEndElement();

			#region </ReportControl>
			xmlWriter.WriteEndElement(); 
			#endregion

		}

        #endregion

        #region GooseControl Output helper functions
        /// <summary>
        /// Creates the goose control.
        /// </summary>
        /// <param name="xmlWriter">The XML writer.</param>
        /// <param name="cGoose">The c goose.</param>
        private void CreateEntry_Goose(XmlWriter xmlWriter, CGoose cGoose)
        {
            #region <GSEControl>
            // A GSEControl carries the name, dataset, configuration revision and type GOOSE. The
            // name matches the cbName of the GSE entry in the communication section.
            xmlWriter.WriteStartElement("GSEControl");
            xmlWriter.WriteStartAttribute("name");
            xmlWriter.WriteValue(cGoose.Name);
            xmlWriter.WriteStartAttribute("desc");
            xmlWriter.WriteValue(string.Empty);
            xmlWriter.WriteStartAttribute("datSet");
            xmlWriter.WriteValue(cGoose.GetPropertyValueByName("GooseClientDataSet")); 

            xmlWriter.WriteStartAttribute("confRev");
            xmlWriter.WriteValue(cGoose.GetPropertyValueByName("GooseClientConfigRevision"));
            xmlWriter.WriteStartAttribute("type");
            xmlWriter.WriteValue("GOOSE");            
            xmlWriter.WriteStartAttribute("appID");
            // appID comes from GooseClientID, which is a different property from the
            // GooseClientAppID used for the hex APPID in the GSE address.
            xmlWriter.WriteValue(cGoose.GetPropertyValueByName("GooseClientID"));

            xmlWriter.WriteEndElement(); 
            #endregion

        }
        #endregion


        #region LogicalNode Output helper functions

        /// <summary>
        /// Creates the DAI.
        /// </summary>
        /// <param name="xmlWriter">The XML writer.</param>
        /// <param name="cProject">The c project.</param>
        /// <param name="iParent">The i parent.</param>
        private void CreateEntry_DAI(XmlWriter xmlWriter, C61850Project cProject, IBaseElement iParent)
        {
            // Write only elements there are not empty
            if (CheckAttributeToWrite(cProject, iParent) && iParent.GetType() == typeof(CDataAttribute))
            {

                #region  Begin DAI
                // A DAI is only written for CDataAttribute elements that carry a value. Callers
                // only pass leaves, so the value comes from the element itself.
                xmlWriter.WriteStartElement("DAI");
                xmlWriter.WriteStartAttribute("name");
                xmlWriter.WriteValue(iParent.Name);

                // ix is written for array entries, while ArrayIx -1 marks a non-array attribute.
                if (((CDataAttribute)iParent).ArrayIx != -1)
                {
                    xmlWriter.WriteStartAttribute("ix");
                    xmlWriter.WriteValue(((CDataAttribute)iParent).ArrayIx);
                }
                #endregion

				    #region <Val>
					xmlWriter.WriteStartElement("Val");

					CProperty cArrayCount = iParent.GetPropertyByName("Attribute_ArrayCount");
					CProperty cInitValue = iParent.GetPropertyByName("Attribute_Initvalue");
					string sString = "";
					// The array count takes priority over the initial value. The guard above has
					// passed for a leaf, so at least one of the two properties is present.
					if (cArrayCount != null)
					{
						sString = cArrayCount.Value.Value;
					}
					else
					{
						sString = cInitValue.Value.Value;
					}
					xmlWriter.WriteString(sString);

					xmlWriter.WriteEndElement(); 
				    #endregion

                #region End DAI
				xmlWriter.WriteEndElement(); 
                #endregion
            }
        }


        /// <summary>
        /// Creates the SDI.
        /// </summary>
        /// <param name="xmlWriter">The XML writer.</param>
        /// <param name="cProject">The c project.</param>
        /// <param name="iParent">The i parent.</param>
        private void CreateEntry_SDI(XmlWriter xmlWriter, C61850Project cProject, IBaseElement iParent)
        {
            // Write only elements there are not empty
            if (CheckAttributeToWrite(cProject, iParent))
            {

                #region SDI Begin
                // The SDI nesting follows the project tree. Branches recurse into further SDIs and
                // leaves become DAIs, each skipped when its subtree holds no value.
                xmlWriter.WriteStartElement("SDI");
                xmlWriter.WriteStartAttribute("name");
                xmlWriter.WriteValue(iParent.Name);                
                #endregion
                    List<IBaseElement> ListOfChilds = cProject.GetChildNodes(iParent.ID);
                    foreach (IBaseElement cChild in ListOfChilds)
                    {
                        List<IBaseElement> ListOfSDIs = cProject.GetChildNodes(cChild.ID);
                        if (ListOfSDIs.Count > 0)
                        {
                            CreateEntry_SDI(xmlWriter, cProject, cChild);
                        }
                        else
                        {
                            CreateEntry_DAI(xmlWriter, cProject, cChild);
                        }
                    }

                #region SDI End
                xmlWriter.WriteEndElement();                
                #endregion
            }
        } 

        #endregion

        /// <summary>
        /// Creates the instance list for CDC.
        /// A child node must be create a own template.
        /// </summary>
        /// <param name="cProject">The c project.</param>
        /// <param name="iElement">The i element.</param>
        private void Create_InstanceList(C61850Project cProject, IBaseElement iElement)
        {
            // Walks the whole subtree below a data object depth-first and registers a DOType for
            // every nested CDC-typed attribute and nested data object. Nested elements therefore
            // get template indexes after their parent's.
            List<IBaseElement> ListOfChilds = cProject.GetChildNodes(iElement.ID).Cast<IBaseElement>().ToList();
            foreach (IBaseElement iChild in ListOfChilds)
            {
                if (iChild.GetType() == typeof(CDataAttribute))
                {
                    CDataAttribute cDA = iChild as CDataAttribute;
                    if (cDA.IsCDC)
                    {
                        // CDC-typed attributes are registered under their BasicType. StructType
                        // receives the resulting id, which the DOType pass writes as the SDO type.
                        CCDCTemplate cCDCTemplate = _ListOfCDCTemplates.FindLast(x => x.Name == cDA.BasicType);
                        if (cCDCTemplate == null)
                        {
                            cDA.StructType = cDA.BasicType + "_0";
                            _ListOfCDCTemplates.Add(new CCDCTemplate(cDA.BasicType, 0, cDA));
                        }
                        else
                        {
                            cDA.StructType = cDA.BasicType + "_" + (cCDCTemplate.Index + 1);
                            _ListOfCDCTemplates.Add(new CCDCTemplate(cDA.BasicType, cCDCTemplate.Index + 1, cDA));
                        }
                    }
                }
                else if (iChild.GetType() == typeof(CDataObject))
                {
                    CDataObject cDO = iChild as CDataObject;
                    // Nested data objects are registered under their CDC, and Type receives the
                    // resulting id. This uses the same next-index rule as
                    // CreateNode_31_TemplateLN.
                    CCDCTemplate cCDCTemplate = _ListOfCDCTemplates.FindLast(x => x.Name == cDO.CDC);
                    if (cCDCTemplate == null)
                    {
                        cDO.Type = cDO.CDC + "_0";
                        _ListOfCDCTemplates.Add(new CCDCTemplate(cDO.CDC, 0, cDO));
                    }
                    else
                    {
                        cDO.Type = cDO.CDC + "_" + (cCDCTemplate.Index + 1);
                        _ListOfCDCTemplates.Add(new CCDCTemplate(cDO.CDC, cCDCTemplate.Index + 1, cDO));
                    }
                }
                // Check if the DO or DA is struct
                Create_InstanceList(cProject, iChild);
            }
        }
        #endregion 
    }

    #endregion
}
