/*
 * Exports a selected part of a 61850 project tree as an SCL XML file. Export clones the selected
 * node and all its descendants into a new project, then SortProject reshapes that copy. It splits
 * logical node names into prefix, class and instance, lifts data objects out of
 * function-constraint nodes, fills them in from the data model and orders them by position. The
 * writer then emits the Communication, IED and DataTypeTemplates sections into a string, and that
 * order matters: the IED pass gives each logical node the LNType that the template pass reuses.
 * The text is reloaded into an XmlDocument, given namespace attributes and a UTF-8 declaration,
 * and saved.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Text;
using _61850ConfiguratorV3.IEC61850.Class;
using _61850ConfiguratorV3.IEC61850.Class.Basic;
using _61850ConfiguratorV3.GUI.UserInterface;
using _61850ConfiguratorV3.Engine;
using _61850ConfiguratorV3.IEC61850.SCL.Server;

namespace _61850ConfiguratorV3.IEC61850.SCL.Client
{
    /// <summary>
    /// Keeps per-export state: the CDC template list and the custom-CDC counter are reset when
    /// Export starts and changed throughout it, so they describe only the export in progress.
    /// </summary>
    internal class CsclExport
    {
        /// <summary>
        /// Receives every warning raised during the export, such as an unknown LN class, DO or DA,
        /// and schema messages from the validation handler. It must be assigned before Export runs,
        /// because those paths call it directly.
        /// </summary>
        public uiStatusBox uiStatusBoxMain;

        /// <summary>
        /// Registry of DOType definitions to write. Each entry pairs a CDC or struct name with a
        /// running index and the element whose children define the type. CreateNode_31_TemplateLN
        /// and Create_InstanceList fill it, and CreateNode_32_TemplateCDC reads it.
        /// </summary>
        List<CCDCTemplate> _ListOfCDCTemplates = new List<CCDCTemplate>();
        /// <summary>
        /// Next number for data objects that have no match in the model data.
        /// </summary>
        int _iCustomCDC = 0;

        /// <summary>
        /// Entry point: builds the export copy, reshapes it, writes the three SCL sections into a
        /// string and saves the result to sPath. Any exception from model lookups, number
        /// conversion, XML writing or saving is caught here and shown in a message box, so it never
        /// reaches the caller.
        /// </summary>
        public void Export(C61850Project cProjectToSave, IBaseElement iSelectedNode, string sPath)
        {
            // Reset so custom CDC names start again at Custom_0 in every exported file.
            _iCustomCDC = 0;

            // All later steps work on this new project, which holds only the clone of the selected
            // node and the clones of its descendants. SortProject moves, replaces and removes
            // elements in it freely.
            C61850Project cProject = new C61850Project();
            IBaseElement cClone = ((ICloneable)iSelectedNode).Clone() as IBaseElement;
            cProject.Add(cClone);

            // Passes the source ID for the lookup and the clone's ID as the new parent, so the
            // copied subtree hangs under the clone.
            CopyNode(iSelectedNode.ID, cClone.ID, cProjectToSave, cProject);

            // Must run before any writing, because it sets the Prefix, Instance, CDC, Position and
            // final parent links that the writer methods read.
            SortProject(cProject);

            // Emptied again just before the writer passes that fill it.
            _ListOfCDCTemplates = new List<CCDCTemplate>();
            // The first CServer in the copy supplies the IED name, the address parameters and the
            // server description. If the selection holds no server, cServer is null, and its first
            // use below throws inside the try block, which ends in the error message box.
            IBaseElement cServer = cProject.Find(x => x.GetType() == typeof(CServer));

            XmlDocument xmlDoc = new XmlDocument();
            // Keeps the indentation produced by the writer when the text is parsed back in below.
            xmlDoc.PreserveWhitespace = true;

            try
            {
                XmlWriterSettings xmlWriterSetting = new XmlWriterSettings();
                xmlWriterSetting.Indent = true;
                StringBuilder xmlSB = new StringBuilder();
                // The writer targets a StringBuilder, so the declaration it writes names UTF-16.
                XmlWriter xmlWriter = XmlWriter.Create(xmlSB, xmlWriterSetting);
                xmlWriter.WriteStartDocument();
                // Root element in the SCL namespace. Attributes in this class are opened with
                // WriteStartAttribute and are mostly not closed explicitly: the writer closes an
                // open attribute when the next attribute, element or end tag is written.
                xmlWriter.WriteStartElement("SCL", "http://www.iec.ch/61850/2003/SCL");
                // Only the E2 edition writes version and revision on the root.
                if (CGlobal.eServerEdition == CGlobal.ENUM_61850_STANDARD.E2)
                {
                    xmlWriter.WriteStartAttribute("version");
                    xmlWriter.WriteValue("2007");
                    xmlWriter.WriteStartAttribute("revision");
                    xmlWriter.WriteValue("A");
                }
                xmlWriter.WriteStartElement("Header");
                xmlWriter.WriteStartAttribute("id");
                // The Header id is the server name, the same value used for iedName and the IED
                // name.
                xmlWriter.WriteValue(cServer.Name);
                xmlWriter.WriteStartAttribute("nameStructure");
                xmlWriter.WriteValue("IEDName");
                xmlWriter.WriteEndElement();
                // Adds a comment carrying the export time; DateTime.Now.ToString formats it with
                // the current culture.
                xmlWriter.WriteComment("Create on OBLERIO Quarimex GmbH Co KG with Configurator Version 3.2.9 at " + DateTime.Now.ToString());

                // CreateNode_2_IED assigns the LNType values that CreateNode_3_TemplateLN reads
                // back as LNodeType ids, so swapping these two calls would leave those ids unset.
                CreateNode_1_Communication(xmlWriter, cProject, cServer);
                CreateNode_2_IED(xmlWriter, cProject, cServer);
                CreateNode_3_TemplateLN(xmlWriter, cProject, cServer);

                // Closes the SCL root. Flush pushes any buffered output into the StringBuilder
                // before its text is read.
                xmlWriter.WriteEndElement();
                xmlWriter.Flush();

                // The text is reloaded into a DOM so the namespace attributes can be added to the
                // root afterwards. The writer put the root in the SCL namespace, and every child
                // element inherits it.
                xmlDoc.LoadXml(xmlSB.ToString());

                // Adds the default and xsi namespace declarations as plain attributes on the root.
                xmlDoc.DocumentElement.SetAttribute("xmlns", "http://www.iec.ch/61850/2003/SCL");
                xmlDoc.DocumentElement.SetAttribute("xmlns:xsi", "http://www.w3.org/2001/XMLSchema-instance");


                // WriteStartDocument made the declaration the first node. Setting its Encoding
                // makes Save write the file as UTF-8 instead of the UTF-16 the StringBuilder
                // writer declared.
                XmlDeclaration xmlDeclaration = xmlDoc.FirstChild as XmlDeclaration;
                xmlDeclaration.Encoding = Encoding.UTF8.WebName;
                xmlDoc.Save(sPath);
            }
            catch (Exception ex)
            {
                // Shows the message and stack trace. The file is written only if execution reached
                // Save.
                MessageBox.Show(ex.Message + "\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Depth-first copy of every descendant of SourceID. Each direct child found in the source
        /// is cloned, attached to NewID and added to the target. Its own children are then copied
        /// beneath the clone, and a node without children ends that branch.
        /// </summary>
        void CopyNode(Guid SourceID, Guid NewID, C61850Project cSourceProject, C61850Project cTargetProject)
        {
            // Each call scans the whole source project for direct children of SourceID.
            List<IBaseElement> ListOfChildSourceIDs = cSourceProject.FindAll(x => x.IDParent == SourceID);

            foreach (IBaseElement iEle in ListOfChildSourceIDs)
            {
                IBaseElement cClone = ((ICloneable)iEle).Clone() as IBaseElement;
                // The clone carries its source parent until this line; assigning NewID attaches it
                // to the copied parent instead.
                cClone.IDParent = NewID;

                Guid guidSourceChild = iEle.ID;
                Guid guidTargetChild = cClone.ID;

                cTargetProject.Add(cClone);
                CopyNode(guidSourceChild, guidTargetChild, cSourceProject, cTargetProject);
            }
        }

        /// <summary>
        /// Normalises the copied tree in three passes: logical node names first, then removal of
        /// the function-constraint level, then enrichment and ordering of data objects per LN. The
        /// second pass must come before the third, because the third only looks at DOs that are
        /// direct children of an LN.
        /// </summary>
        void SortProject(C61850Project cProject)
        {
            // A snapshot of the LNs, taken once and reused in the last pass.
            List<CLogicalNode> ListOfLogicalNodes = cProject.GetElementsByType(typeof(CLogicalNode)).Cast<CLogicalNode>().ToList();

            foreach (CLogicalNode cLN in ListOfLogicalNodes)
            {
                // Splits each LN name into prefix, class and instance before any model lookup by
                // class name.
                AddAdditionalInfo_LN(cLN);
            }

            // In the project, data objects sit under function-constraint nodes. This pass lifts
            // them to the LN that owns the FC and then drops the FC node.
            List<CFunctionConstraint> ListOfFCs = cProject.GetElementsByType(typeof(CFunctionConstraint)).Cast<CFunctionConstraint>().ToList();
            foreach (CFunctionConstraint cFC in ListOfFCs)
            {
                // The FC's parent is expected to be a logical node; the as-cast gives null for any
                // other type.
                CLogicalNode cLNTarget = cProject.GetElementById(cFC.IDParent) as CLogicalNode;
                List<CDataObject> ListOfDOs = cProject.FindAll(x => x.GetType() == typeof(CDataObject) && x.IDParent == cFC.ID).Cast<CDataObject>().ToList();
                foreach (CDataObject cDO in ListOfDOs)
                {
                    Guid guidTargetDO = cDO.ID;
                    List<IBaseElement> ListOfExistingTargetDO = cProject.GetChildNodes(cLNTarget.ID);
                    // A DO name seen for the first time under the LN is moved there as is. A
                    // repeated name, meaning the same DO under a second FC, is merged into the DO
                    // already present, which becomes the target for its children. Example: Pos
                    // under an ST node holding stVal and Pos under a CO node holding Oper end up
                    // as one Pos holding both.
                    if (!ListOfExistingTargetDO.Exists(x => x.Name == cDO.Name))
                    {
                        cDO.IDParent = cLNTarget.ID;
                    }
                    else
                    {
                        guidTargetDO = ListOfExistingTargetDO.Find(x => x.Name == cDO.Name).ID;
                    }

                    // The DO's children are merged by name, one level deep. A child the target
                    // lacks is re-parented, while a child the target already has hands its own
                    // children over to the existing one.
                    foreach (IBaseElement iEle in cProject.GetChildNodes(cDO.ID))
                    {
                        // Re-read on each iteration, because earlier iterations can add children
                        // to the target.
                        List<IBaseElement> ListOfChildEntries = cProject.GetChildNodes(guidTargetDO);

                        if (ListOfChildEntries.Exists(x => x.Name == iEle.Name))
                        {
                            foreach (IBaseElement iEle2 in cProject.GetChildNodes(iEle.ID))
                            {
                                // Only the grandchildren move; the duplicate child stays where it
                                // was.
                                iEle2.IDParent = ListOfChildEntries.Find(x => x.Name == iEle.Name).ID;
                            }
                        }
                        else
                        {
                            iEle.IDParent = guidTargetDO;
                        }
                    }
                }
                // After its data objects have been moved or merged, the FC node itself is removed
                // from the copy.
                cProject.Remove(cFC);
            }

            foreach (CLogicalNode cLN in ListOfLogicalNodes)
            {
                // Warns when the model knows no data objects for this LN class. Such LNs are still
                // exported, and all their DOs get custom CDC names.
                if (C61850Model.GetAllDataObjectsOfLN(cLN).Count == 0)
                {
                    uiStatusBoxMain.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_WARNING, CLanguageModel.GetText("sBrowse_SCLExportLN"), cLN.Name);
                }
                List<CDataObject> ListOfDOs = cProject.FindAll(x => x.GetType() == typeof(CDataObject) && x.IDParent == cLN.ID).Cast<CDataObject>().ToList();

                foreach (CDataObject cDO in ListOfDOs)
                {
                    AddAdditionalInfo_DO(cLN, cDO, cProject);
                }
                // Ordering comes after enrichment, because the Position values are copied from the
                // model templates in AddAdditionalInfo_DO.
                SortElements(cProject, cLN);
            }
        }

        /// <summary>
        /// Reorders the direct DO and DA children of iParent by Position. Each one is removed and
        /// appended again as the parent's last child in ascending Position, so the project order
        /// becomes the write order. OrderBy is stable, so equal positions keep their relative
        /// order, and children of other types are not moved.
        /// </summary>
        void SortElements(C61850Project cProject, IBaseElement iParent)
        {
            List<IBaseElement> ListOfElements = cProject.FindAll(x => x.IDParent == iParent.ID);
            List<Tuple<int, IBaseElement>> ListOfElements_NO = new List<Tuple<int, IBaseElement>>();
            foreach (IBaseElement iEle in ListOfElements)
            {
                if (iEle.GetType() == typeof(CDataAttribute))
                {
                    ListOfElements_NO.Add(new Tuple<int, IBaseElement>(((CDataAttribute)iEle).Position, iEle));
                }
                else if (iEle.GetType() == typeof(CDataObject))
                {
                    ListOfElements_NO.Add(new Tuple<int, IBaseElement>(((CDataObject)iEle).Position, iEle));
                }
            }
            ListOfElements_NO = ListOfElements_NO.OrderBy(q => q.Item1).ToList();
            foreach (Tuple<int, IBaseElement> iEle in ListOfElements_NO)
            {
                // Removing before re-adding keeps each element in the project only once.
                cProject.Remove(iEle.Item2);
                cProject.AddElementLast(iParent.ID, iEle.Item2);
            }
        }

        /// <summary>
        /// Derives Instance, Prefix and class Name from the full LN name, taking the instance
        /// first, from the unmodified name. If a model class name occurs in the name, the text
        /// before it becomes the prefix and the class name replaces the name. Example: 'MyXCBR1'
        /// with class XCBR gives prefix 'My', name 'XCBR' and instance '1'.
        /// </summary>
        void AddAdditionalInfo_LN(CLogicalNode cLogicalNode)
        {
            bool bFound = false;

            cLogicalNode.Instance = GetInstanceNo(cLogicalNode.Name);

            // The loop does not stop at a match, so any class tested afterwards is compared
            // against the already shortened name.
            foreach (CLogicalNode cLN in C61850Model.GetLogicalNodes())
            {
                if (cLogicalNode.Name.Contains(cLN.Name))
                {
                    cLogicalNode.Prefix = cLogicalNode.Name.Substring(0, cLogicalNode.Name.IndexOf(cLN.Name));
                    cLogicalNode.Name = cLN.Name;
                    bFound = true;
                }
            }


            // Fallback when no model class matches: trailing digits are dropped, the last four
            // characters become the class and everything before them the prefix. Example:
            // 'ABZZZZ12' gives prefix 'AB' and name 'ZZZZ'.
            if (!bFound)
            {
                string sTemp = string.Empty;
                // Scans from the end, and at the first non-digit sTemp becomes the name up to and
                // including that character. Indices 0 and 1 are never tested.
                for (int i = cLogicalNode.Name.Length - 1; i > 1; i--)
                {
                    if (!char.IsDigit(cLogicalNode.Name[i]))
                    {
                        sTemp = cLogicalNode.Name.Substring(0, i) + sTemp + cLogicalNode.Name[i];
                        break;
                    }
                }


                // sTemp needs at least four characters here; its last four are taken as the LN
                // class.
                cLogicalNode.Prefix = sTemp.Substring(0, sTemp.Length - 4);
                cLogicalNode.Name = sTemp.Substring(sTemp.Length - 4, 4);
            }

        }

        /// <summary>
        /// Returns the run of digits at the end of sName, because any non-digit clears what was
        /// collected so far. 'PTOC12' gives '12', while 'A1B' and a name without digits both give
        /// an empty string.
        /// </summary>
        string GetInstanceNo(string sName)
        {
            string sReturn = "";
            for (int i = 0; i < sName.Length; i++)
            {
                if (char.IsDigit(sName[i]))
                {
                    sReturn += sName[i];
                }
                else
                {
                    sReturn = string.Empty;
                }

            }
            return sReturn;
        }

        /// <summary>
        /// Removes every digit wherever it occurs, not only a trailing instance: 'Ind12' gives
        /// 'Ind' and 'A1B2' gives 'AB'.
        /// </summary>
        string RemoveInstanceNo(string sName)
        {
            string sReturn = "";
            for (int i = 0; i < sName.Length; i++)
            {
                if (!char.IsDigit(sName[i]))
                {
                    sReturn += sName[i];
                }
            }
            return sReturn;
        }

        /// <summary>
        /// Completes a DO from the model template of its LN class, matched by the DO name with
        /// digits removed, so 'Ind3' uses template 'Ind'. On a match the DO takes the template's
        /// CDC, CDC reference, enum name and position, and its attributes are rebuilt from the
        /// CDC's attribute list. Without a match it gets the next custom CDC name.
        /// </summary>
        void AddAdditionalInfo_DO(CLogicalNode cLogicalNode, CDataObject cDO, C61850Project cProject)
        {
            List<CDataObject> ListOfDO = C61850Model.GetAllDataObjectsOfLN(cLogicalNode);
            string sName = RemoveInstanceNo(cDO.Name);
            if (ListOfDO.Exists(x => x.Name == sName))
            {
                CDataObject cTemplateDO = ListOfDO.Find(x => x.Name == sName) as CDataObject;

                cDO.CDC = cTemplateDO.CDC;
                cDO.CDCRef = cTemplateDO.CDCRef;
                cDO.EnumName = cTemplateDO.EnumName;
                cDO.Position = cTemplateDO.Position;

                // Depends on CDCRef being set just above, because AddAdditionalInfo_DA reads the
                // template attribute list from it.
                AddAdditionalInfo_DA(cDO, cProject);

                // Runs after the DA pass, when the children are template clones. Attributes
                // flagged ConditionalType take the DO's enum name as their basic type, so the enum
                // lookups in CreateNode_AttributeEntry and CreateNode_34_TemplateEnum use that
                // name.
                foreach (IBaseElement cTemp in cProject.GetChildNodes(cDO.ID))
                {
                    if (!string.IsNullOrEmpty(cDO.EnumName) && cTemp.GetType() == typeof(CDataAttribute) && ((CDataAttribute)cTemp).ConditionalType)
                    {
                        ((CDataAttribute)cTemp).BasicType = cDO.EnumName;
                    }
                }
            }
            else
            {
                // No warning when the LN class has no model DOs at all, because SortProject has
                // already warned about that LN.
                if (ListOfDO.Count != 0)
                {
                    uiStatusBoxMain.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_WARNING, CLanguageModel.GetText("sBrowse_SCLExportDOLN"), cDO.Name, cLogicalNode.Name);
                }
                // Post-increment: the first unmatched DO in an export gets Custom_0, the next
                // Custom_1, and so on.
                cDO.CDC = "Custom_" + _iCustomCDC++;
            }
        }

        /// <summary>
        /// Replaces each child of a DO or DA with a clone of the matching template attribute, keeps
        /// the child's subtree, and recurses into the clone with its sub-attribute list. iParent
        /// must be a CDataAttribute, or a CDataObject with CDCRef set; any other type fails the
        /// cast.
        /// </summary>
        void AddAdditionalInfo_DA(IBaseElement iParent, C61850Project cProject)
        {
            List<CDataAttribute> ListOfTemplateDA = iParent.GetType() == typeof(CDataAttribute) ? ((CDataAttribute)iParent).SubAttributesRef : ((CDataObject)iParent).CDCRef.DataAttributes;
            // A snapshot: the loop below inserts and removes elements but iterates over the
            // children present at the start.
            List<IBaseElement> ListOfDA = cProject.GetChildNodes(iParent.ID);

            foreach (IBaseElement iEle in ListOfDA)
            {
                // An ArrayIx child marks an array level. The entries under the first child are
                // lifted to iParent, each taking the basic type of the template attribute with its
                // name, and then every child in the snapshot is removed from the project.
                if (iEle.GetType() == typeof(CDataAttribute) && ((CDataAttribute)iEle).AttributeType == CGlobal.ENUM_ATTRIBUTE_TYPE.ArrayIx)
                {
                    if (ListOfDA.Count >= 1)
                    {
                        List<IBaseElement> ListOfArrayEntries = cProject.GetChildNodes(ListOfDA[0].ID);
                        if (ListOfArrayEntries.Count > 0)
                        {
                            foreach (IBaseElement iArrayEle in ListOfArrayEntries)
                            {
                                if (ListOfTemplateDA.Exists(x => x.Name == iArrayEle.Name))
                                {
                                    CDataAttribute cTemplateDA = ListOfTemplateDA.Find(x => x.Name == iArrayEle.Name).Clone() as CDataAttribute;
                                    ((CDataAttribute)iArrayEle).BasicType = cTemplateDA.BasicType;
                                }
                                // Re-parented whether or not a template matched.
                                iArrayEle.IDParent = iParent.ID;
                            }
                        }
                    }
                    foreach (IBaseElement iArrayEle in ListOfDA)
                    {
                        cProject.Remove(iArrayEle);
                    }
                }
                else if (ListOfTemplateDA.Exists(x => x.Name == iEle.Name))
                {
                    // Known attribute: a clone of the template replaces the project element, so
                    // Position and the sub-attribute references come from the model.
                    CDataAttribute cTemplateDA = ListOfTemplateDA.Find(x => x.Name == iEle.Name).Clone() as CDataAttribute;
                    cTemplateDA.IDParent = iParent.ID;

                    if (iEle.GetType() == typeof(CDataAttribute))
                    {
                        // The clone keeps the array size configured on the element it replaces.
                        cTemplateDA.ArrayCount = ((CDataAttribute)iEle).ArrayCount;
                    }

                    // The default insert point is right after the parent in the flat project list.
                    // It moves past each positioned DA sibling whose Position is not above the
                    // template's, or that has the template's name, and the last qualifying sibling
                    // in list order decides. Example: siblings at positions 1 and 3 and a template
                    // at 2 give the slot after the sibling at 1, if neither has the template's
                    // name.
                    int iInsertPosition = cProject.IndexOf(iParent) + 1;

                    List<IBaseElement> ListOfChilds = cProject.GetChildNodes(iParent.ID);

                    foreach (IBaseElement iEle2 in ListOfChilds)
                    {
                        if (iEle2.GetType() == typeof(CDataAttribute) && ((CDataAttribute)iEle2).Position != -1)
                        {
                            if (((CDataAttribute)iEle2).Position <= cTemplateDA.Position)
                            {
                                iInsertPosition = cProject.IndexOf(iEle2) + 1;
                            }
                            else if (iEle2.Name == cTemplateDA.Name)
                            {
                                iInsertPosition = cProject.IndexOf(iEle2) + 1;
                            }
                        }
                    }

                    // The original element's children move to the clone before the original is
                    // removed, so its subtree stays in the project.
                    List<IBaseElement> ListChilds = cProject.GetChildNodes(iEle.ID);
                    foreach (IBaseElement iChild in ListChilds)
                    {
                        iChild.IDParent = cTemplateDA.ID;
                    }
                    // Inserting before removing keeps the index computed above valid at the moment
                    // of insertion.
                    cProject.Insert(iInsertPosition, cTemplateDA);
                    cProject.Remove(iEle);
                    // The recursion matches the moved children against the clone's
                    // SubAttributesRef.
                    AddAdditionalInfo_DA(cTemplateDA, cProject);
                }
                else
                {
                    // Unknown attribute names stay in place unchanged and only raise a warning.
                    uiStatusBoxMain.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_WARNING, CLanguageModel.GetText("sBrowse_SCLExportDADO"), iEle.Name, iParent.Name);
                }
            }
        }

        /// <summary>
        /// Has the signature of an XML schema ValidationEventHandler and forwards each schema
        /// message to the status box as a warning.
        /// </summary>
        void ValidationHandler(object sender, System.Xml.Schema.ValidationEventArgs args)
        {
            uiStatusBoxMain.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_WARNING, "SCL Validation: " + args.Message);
        }

        /// <summary>
        /// Writes Communication with one SubNetwork named 'node'. The called method closes both
        /// ConnectedAP and SubNetwork, so only Communication is closed here.
        /// </summary>
        void CreateNode_1_Communication(XmlWriter xmlWriter, C61850Project cProject, IBaseElement iServer)
        {
            xmlWriter.WriteStartElement("Communication");

            xmlWriter.WriteStartElement("SubNetwork");
            xmlWriter.WriteStartAttribute("name");
            xmlWriter.WriteValue("node");

            xmlWriter.WriteEndAttribute();
            CreateNode_11_CreateCommunicationAP(xmlWriter, cProject, iServer);

            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Writes the server's ConnectedAP with apName 'W1', matching the AccessPoint name written
        /// in CreateNode_22_AccesPoint, followed by its Address and one GSE element per GOOSE
        /// control. It ends two elements: ConnectedAP and the SubNetwork opened by the caller.
        /// </summary>
        void CreateNode_11_CreateCommunicationAP(XmlWriter xmlWriter, C61850Project cProject, IBaseElement iServer)
        {
            xmlWriter.WriteStartElement("ConnectedAP");
            xmlWriter.WriteStartAttribute("iedName");
            xmlWriter.WriteValue(iServer.Name);
            xmlWriter.WriteStartAttribute("apName");
            xmlWriter.WriteValue("W1");

            xmlWriter.WriteStartElement("Address");
            CreateNode_12_CreateCommunicationAPAdress(xmlWriter, iServer);
            xmlWriter.WriteEndElement();

            List<CLogicalDevice> ListOfLogicalDevices = cProject.GetElementsByType(typeof(CLogicalDevice)).Cast<CLogicalDevice>().ToList();

            // Groups GSE elements by logical device. For each device all GOOSE controls are
            // scanned, and those whose CLogicalDevice ancestor from GetParentByType is this device
            // are written.
            foreach (CLogicalDevice cLogicalDevice in ListOfLogicalDevices)
            {
                // The GOOSE list is rebuilt for every device.
                List<CGoose> ListOfGooses = cProject.GetElementsByType(typeof(CGoose)).Cast<CGoose>().ToList();

                foreach (CGoose cGoose in ListOfGooses)
                {
                    CLogicalDevice LpeerLD = cProject.GetParentByType(cGoose.ID, typeof(CLogicalDevice)) as CLogicalDevice;
                    // Reference comparison, since both sides are objects from the same copied
                    // project.
                    if (LpeerLD == cLogicalDevice)
                    {
                        CreateNode_13_CreateCommunicationGSE(xmlWriter, cGoose, cLogicalDevice);
                    }

                }
            }

            xmlWriter.WriteEndElement();
            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Writes the address parameters from server properties. The selectors are parsed as Int32
        /// and written as uppercase hex of fixed width: TSEL or SSEL 1 gives '0001' and PSEL 1
        /// gives '00000001'. Non-numeric text makes Convert.ToInt32 throw, which Export catches.
        /// The other values are copied as stored.
        /// </summary>
        void CreateNode_12_CreateCommunicationAPAdress(XmlWriter xmlWriter, IBaseElement iServer)
        {
            xmlWriter.WriteStartElement("P");
            xmlWriter.WriteStartAttribute("type");
            xmlWriter.WriteValue("IP");
            xmlWriter.WriteEndAttribute();
            xmlWriter.WriteString(iServer.GetPropertyValueByName("ServerIP"));
            xmlWriter.WriteEndElement();

            xmlWriter.WriteStartElement("P");
            xmlWriter.WriteStartAttribute("type");
            xmlWriter.WriteValue("OSI-TSEL");
            xmlWriter.WriteEndAttribute();
            xmlWriter.WriteString(Convert.ToInt32(iServer.GetPropertyValueByName("ISOPara_TSEL")).ToString("X4"));
            xmlWriter.WriteEndElement();

            xmlWriter.WriteStartElement("P");
            xmlWriter.WriteStartAttribute("type");
            xmlWriter.WriteValue("OSI-SSEL");
            xmlWriter.WriteEndAttribute();
            xmlWriter.WriteString(Convert.ToInt32(iServer.GetPropertyValueByName("ISOPara_SSEL")).ToString("X4"));
            xmlWriter.WriteEndElement();

            xmlWriter.WriteStartElement("P");
            xmlWriter.WriteStartAttribute("type");
            xmlWriter.WriteValue("OSI-PSEL");
            xmlWriter.WriteEndAttribute();
            xmlWriter.WriteString(Convert.ToInt32(iServer.GetPropertyValueByName("ISOPara_PSEL")).ToString("X8"));
            xmlWriter.WriteEndElement();

            xmlWriter.WriteStartElement("P");
            xmlWriter.WriteStartAttribute("type");
            xmlWriter.WriteValue("OSI-AP-Title");
            xmlWriter.WriteEndAttribute();
            xmlWriter.WriteString(iServer.GetPropertyValueByName("ISOPara_APTitle"));
            xmlWriter.WriteEndElement();

            xmlWriter.WriteStartElement("P");
            xmlWriter.WriteStartAttribute("type");
            xmlWriter.WriteValue("OSI-AP-Invoke");
            xmlWriter.WriteEndAttribute();
            xmlWriter.WriteString(iServer.GetPropertyValueByName("ISOPara_APInvokeID"));
            xmlWriter.WriteEndElement();

            xmlWriter.WriteStartElement("P");
            xmlWriter.WriteStartAttribute("type");
            xmlWriter.WriteValue("OSI-AE-Qualifier");
            xmlWriter.WriteEndAttribute();
            xmlWriter.WriteString(iServer.GetPropertyValueByName("ISOPara_AEQualifier"));
            xmlWriter.WriteEndElement();

            xmlWriter.WriteStartElement("P");
            xmlWriter.WriteStartAttribute("type");
            xmlWriter.WriteValue("OSI-AE-Invoke");
            xmlWriter.WriteEndAttribute();

            xmlWriter.WriteString(iServer.GetPropertyValueByName("ISOPara_AEInvokeID"));
            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Writes one GSE address for a GOOSE control: ldInst is the device name and cbName the
        /// control name.
        /// </summary>
        void CreateNode_13_CreateCommunicationGSE(XmlWriter xmlWriter, CGoose cGoose, CLogicalDevice cDevice)
        {
            xmlWriter.WriteStartElement("GSE");
            xmlWriter.WriteStartAttribute("ldInst");
            xmlWriter.WriteValue(cDevice.Name);
            xmlWriter.WriteStartAttribute("cbName");
            xmlWriter.WriteValue(cGoose.Name);
            xmlWriter.WriteEndAttribute();

            xmlWriter.WriteStartElement("Address");

            // VLAN parameters are written only when the VLAN flag property is exactly '1'. The ID
            // is written as three-digit hex, so 100 becomes '064'; the priority is copied as
            // stored.
            if (cGoose.GetPropertyValueByName("GooseClientVLAN") == "1")
            {
                xmlWriter.WriteStartElement("P");
                xmlWriter.WriteStartAttribute("type");
                xmlWriter.WriteValue("VLAN-ID");
                xmlWriter.WriteEndAttribute();
                xmlWriter.WriteString(Convert.ToInt32(cGoose.GetPropertyValueByName("GooseClientVLANID")).ToString("X3"));
                xmlWriter.WriteEndElement();

                xmlWriter.WriteStartElement("P");
                xmlWriter.WriteStartAttribute("type");
                xmlWriter.WriteValue("VLAN-PRIORITY");
                xmlWriter.WriteEndAttribute();
                xmlWriter.WriteString(cGoose.GetPropertyValueByName("GooseClientVLANPrio"));
                xmlWriter.WriteEndElement();
            }


            xmlWriter.WriteStartElement("P");
            xmlWriter.WriteStartAttribute("type");
            xmlWriter.WriteValue("MAC-Address");
            xmlWriter.WriteEndAttribute();
            xmlWriter.WriteString(cGoose.GetPropertyValueByName("GooseClientDestMAC"));
            xmlWriter.WriteEndElement();

            xmlWriter.WriteStartElement("P");
            xmlWriter.WriteStartAttribute("type");
            xmlWriter.WriteValue("APPID");
            xmlWriter.WriteEndAttribute();
            // APPID is written as four-digit uppercase hex, so 4096 becomes '1000'.
            xmlWriter.WriteString(Convert.ToInt32(cGoose.GetPropertyValueByName("GooseClientAppID")).ToString("X4"));
            xmlWriter.WriteEndElement();

            xmlWriter.WriteEndElement();
            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Writes the IED element named after the server, with a fixed type and empty manufacturer
        /// and configVersion; E2 adds engRight and owner. Services and AccessPoint follow as
        /// children.
        /// </summary>
        void CreateNode_2_IED(XmlWriter xmlWriter, C61850Project cProject, IBaseElement iServer)
        {
            xmlWriter.WriteStartElement("IED");
            xmlWriter.WriteStartAttribute("name");
            xmlWriter.WriteValue(iServer.Name);


            xmlWriter.WriteStartAttribute("type");
            xmlWriter.WriteValue("Telecontrol application");
            xmlWriter.WriteStartAttribute("manufacturer");
            xmlWriter.WriteValue(string.Empty);
            xmlWriter.WriteStartAttribute("configVersion");
            xmlWriter.WriteValue(string.Empty);
            if (CGlobal.eServerEdition == CGlobal.ENUM_61850_STANDARD.E2)
            {
                xmlWriter.WriteStartAttribute("engRight");
                xmlWriter.WriteValue("full");
                xmlWriter.WriteStartAttribute("owner");
                xmlWriter.WriteValue("");
            }
            // Closes the last open attribute, whichever edition branch ran.
            xmlWriter.WriteEndAttribute();


            CreateNode_21_IEDServices(xmlWriter, cProject, iServer);
            CreateNode_22_AccesPoint(xmlWriter, cProject, iServer);

            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Writes the Services capabilities. The counts of GOOSE controls, data sets and reports
        /// are taken over the whole exported copy, not per device.
        /// </summary>
        void CreateNode_21_IEDServices(XmlWriter xmlWriter, C61850Project cProject, IBaseElement iServer)
        {
            xmlWriter.WriteStartElement("Services");

            List<CGoose> ListOfGooses = cProject.GetElementsByType(typeof(CGoose)).Cast<CGoose>().ToList();

            // Get max Dataset Entries
            List<CDataSet> ListOfDataSets = cProject.GetElementsByType(typeof(CDataSet)).Cast<CDataSet>().ToList();
            List<CReport> ListOfReports = cProject.GetElementsByType(typeof(CReport)).Cast<CReport>().ToList();
            // maxAttributes is the largest number of direct children of any data set, with a floor
            // of 1: sets with 3 and 7 entries give 7, and no data sets give 1.
            int maxAttibutes = 1;

            foreach (CDataSet cDataSet in ListOfDataSets)
            {
                maxAttibutes = Math.Max(maxAttibutes, cProject.GetChildNodes(cDataSet.ID).Count);
            }

            if (CGlobal.eServerEdition == CGlobal.ENUM_61850_STANDARD.E2)
            {
                // E2 only
                xmlWriter.WriteStartElement("ClientServices");
                xmlWriter.WriteStartAttribute("goose");
                xmlWriter.WriteValue((ListOfGooses.Count >= 0).ToString().ToLower());
                xmlWriter.WriteEndAttribute();
                xmlWriter.WriteEndElement();
            }

            xmlWriter.WriteStartElement("DynAssociation");
            xmlWriter.WriteEndElement();
            xmlWriter.WriteStartElement("SettingGroups");
            xmlWriter.WriteEndElement();
            xmlWriter.WriteStartElement("GetDirectory");
            xmlWriter.WriteEndElement();
            xmlWriter.WriteStartElement("GetDataObjectDefinition");
            xmlWriter.WriteEndElement();
            xmlWriter.WriteStartElement("GetDataSetValue");
            xmlWriter.WriteEndElement();

            xmlWriter.WriteStartElement("SetDataSetValue");
            xmlWriter.WriteEndElement();

            xmlWriter.WriteStartElement("DataSetDirectory");
            xmlWriter.WriteEndElement();
            xmlWriter.WriteStartElement("ConfDataSet");
            xmlWriter.WriteStartAttribute("max");
            // max is the number of data sets, but at least 1, so two data sets give 2 and none
            // gives 1.
            xmlWriter.WriteValue(Math.Max(1, ListOfDataSets.Count));
            xmlWriter.WriteStartAttribute("maxAttributes");
            xmlWriter.WriteValue(maxAttibutes.ToString());

            xmlWriter.WriteEndElement();
            xmlWriter.WriteStartElement("ReadWrite");
            xmlWriter.WriteEndElement();
            xmlWriter.WriteStartElement("TimerActivatedControl");
            xmlWriter.WriteEndElement();
            xmlWriter.WriteStartElement("ConfReportControl");

            xmlWriter.WriteStartAttribute("max");
            // Unlike ConfDataSet this has no floor, so an export without reports writes max as 0.
            xmlWriter.WriteValue(ListOfReports.Count.ToString());
            xmlWriter.WriteEndElement();
            xmlWriter.WriteStartElement("GetCBValues");
            xmlWriter.WriteEndElement();


            // Fixed report settings: cbName and datSet are written as Fix, and the other listed
            // report parameters as Dyn.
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
            xmlWriter.WriteString("");
            xmlWriter.WriteEndElement();


            xmlWriter.WriteStartElement("ConfLNs");
            xmlWriter.WriteStartAttribute("fixPrefix");
            xmlWriter.WriteValue("true");
            xmlWriter.WriteStartAttribute("fixLnInst");
            xmlWriter.WriteValue("true");
            xmlWriter.WriteString("");
            xmlWriter.WriteEndElement();

            // GOOSE max is the plain control count, 0 when there are none.
            xmlWriter.WriteStartElement("GOOSE");
            xmlWriter.WriteStartAttribute("max");
            xmlWriter.WriteValue(ListOfGooses.Count.ToString());
            xmlWriter.WriteString("");
            xmlWriter.WriteEndElement();

            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Writes AccessPoint 'W1' containing a Server whose desc is the server description, then
        /// hands over to CreateNode_221_IEDNode for the logical devices.
        /// </summary>
        void CreateNode_22_AccesPoint(XmlWriter xmlWriter, C61850Project cProject, IBaseElement iServer)
        {
            xmlWriter.WriteStartElement("AccessPoint");
            xmlWriter.WriteStartAttribute("name");
            xmlWriter.WriteValue("W1");
            xmlWriter.WriteStartAttribute("desc");

            xmlWriter.WriteStartElement("Server");

            xmlWriter.WriteStartAttribute("desc");
            xmlWriter.WriteValue(iServer.Description);

            CreateNode_221_IEDNode(xmlWriter, cProject, iServer);

            xmlWriter.WriteEndElement();
            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Writes Authentication and one LDevice per logical device under the server, each with its
        /// logical nodes. LNType is the class name plus a per-class counter that runs across all
        /// devices: the first XCBR gets XCBR_0, and the second XCBR anywhere in the server gets
        /// XCBR_1.
        /// </summary>
        void CreateNode_221_IEDNode(XmlWriter xmlWriter, C61850Project cProject, IBaseElement iServer)
        {
            xmlWriter.WriteStartElement("Authentication");
            xmlWriter.WriteStartAttribute("none");
            xmlWriter.WriteValue("true");
            xmlWriter.WriteEndElement();


            int iCounter = 0;
            // Holds at most one tuple per LN class, carrying the last number handed out; the old
            // tuple is replaced each time the class recurs.
            List<Tuple<string, int>> ListOfLNTypeApperance = new List<Tuple<string, int>>();

            List<CLogicalDevice> ListOfLogicalDevices = cProject.GetElementsByTypeOfObject(typeof(CLogicalDevice), iServer).Cast<CLogicalDevice>().ToList();

            foreach (CLogicalDevice cLogicalDevice in ListOfLogicalDevices)
            {
                xmlWriter.WriteStartElement("LDevice");
                xmlWriter.WriteStartAttribute("inst");
                xmlWriter.WriteValue(cLogicalDevice.Name);
                xmlWriter.WriteStartAttribute("desc");
                xmlWriter.WriteValue(cLogicalDevice.Description);

                // Every child of a logical device must be a CLogicalNode; any other child type
                // makes Cast throw.
                List<CLogicalNode> ListOfLogicalNodes = cProject.GetChildNodes(cLogicalDevice.ID).Cast<CLogicalNode>().ToList();

                foreach (CLogicalNode cLN in ListOfLogicalNodes)
                {
                    if (!ListOfLNTypeApperance.Exists(x => x.Item1 == cLN.Name))
                    {
                        // A class seen for the first time starts at 0.
                        iCounter = 0;
                    }
                    else
                    {
                        iCounter = ListOfLNTypeApperance.Find(x => x.Item1 == cLN.Name).Item2 + 1;
                        ListOfLNTypeApperance.Remove(ListOfLNTypeApperance.Find(x => x.Item1 == cLN.Name));
                    }

                    ListOfLNTypeApperance.Add(new Tuple<string, int>(cLN.Name, iCounter));
                    // This LNType is also the LNodeType id written later by
                    // CreateNode_31_TemplateLN, which gives every LN a type of its own.
                    cLN.LNType = cLN.Name + "_" + iCounter;
                    CreateNode_222_LogicalNode(xmlWriter, cProject, cLN, iServer);
                }

                xmlWriter.WriteEndElement();
            }
        }

        /// <summary>
        /// Writes an LN0 or LN element. LLN0 gets an empty inst and no prefix, and it alone carries
        /// DataSet, ReportControl and GSEControl children, in that order. A DOI follows for each DO
        /// whose subtree holds an initial value or array count.
        /// </summary>
        void CreateNode_222_LogicalNode(XmlWriter xmlWriter, C61850Project cProject, CLogicalNode cLogicalNode, IBaseElement iServer)
        {

            if (cLogicalNode.IsLLN0)
            {
                xmlWriter.WriteStartElement("LN0");
            }
            else
            {
                xmlWriter.WriteStartElement("LN");
            }


            xmlWriter.WriteStartAttribute("desc");
            xmlWriter.WriteValue(string.Empty);
            xmlWriter.WriteStartAttribute("lnType");
            xmlWriter.WriteValue(cLogicalNode.LNType);
            xmlWriter.WriteStartAttribute("lnClass");
            xmlWriter.WriteValue(cLogicalNode.Name);
            xmlWriter.WriteStartAttribute("inst");

            if (!cLogicalNode.IsLLN0)
            {
                xmlWriter.WriteValue(cLogicalNode.Instance);
            }
            else
            {
                xmlWriter.WriteValue(string.Empty);
            }



            if (!cLogicalNode.IsLLN0)
            {
                xmlWriter.WriteStartAttribute("prefix");
                xmlWriter.WriteValue(cLogicalNode.Prefix);
            }



            if (cLogicalNode.IsLLN0)
            {
                List<CGoose> ListOfGooses = cProject.GetElementsByTypeOfObject(typeof(CGoose), cLogicalNode).Cast<CGoose>().ToList();

                List<CDataSet> ListOfDataSets = cProject.GetElementsByTypeOfObject(typeof(CDataSet), cLogicalNode).Cast<CDataSet>().ToList();
                List<CReport> ListOfReports = cProject.GetElementsByTypeOfObject(typeof(CReport), cLogicalNode).Cast<CReport>().ToList();


                foreach (CDataSet cDataSet in ListOfDataSets)
                {
                    xmlWriter.WriteStartElement("DataSet");
                    xmlWriter.WriteStartAttribute("name");
                    xmlWriter.WriteValue(cDataSet.Name);
                    CreateEntry_DataSetEntry(xmlWriter, cProject, cDataSet);
                    xmlWriter.WriteEndElement();
                }

                foreach (CReport cReport in ListOfReports)
                {
                    CreateEntry_Report(xmlWriter, cReport, iServer as CServer);
                }

                foreach (CGoose cGoose in ListOfGooses)
                {
                    CreateEntry_Goose(xmlWriter, cGoose);
                }
            }



            List<CDataObject> ListOfDOs = cProject.FindAll(x => x.GetType() == typeof(CDataObject) && x.IDParent == cLogicalNode.ID).Cast<CDataObject>().ToList();
            foreach (CDataObject cDO in ListOfDOs)
            {
                // DOs with no configured value anywhere in their subtree produce no DOI.
                if (CheckAttributeToWrite(cProject, cDO))
                {
                    xmlWriter.WriteStartElement("DOI");
                    xmlWriter.WriteStartAttribute("name");
                    xmlWriter.WriteValue(cDO.Name);
                    // ix is written only for a positive instance number.
                    if (cDO.Instance > 0)
                    {
                        xmlWriter.WriteStartAttribute("ix");
                        xmlWriter.WriteValue(cDO.Instance);
                    }

                    List<IBaseElement> ListOfDAEntries = cProject.GetChildNodes(cDO.ID);

                    foreach (IBaseElement iDA in ListOfDAEntries)
                    {
                        List<IBaseElement> ListOfEntries = cProject.GetChildNodes(iDA.ID);
                        // A child with children of its own becomes an SDI and a leaf becomes a
                        // DAI; both repeat the value check for their own subtree.
                        if (ListOfEntries.Count > 0)
                        {
                            CreateEntry_SDI(xmlWriter, cProject, iDA);
                        }
                        else
                        {
                            CreateEntry_DAI(xmlWriter, cProject, iDA);
                        }
                    }
                    xmlWriter.WriteEndElement();
                }
            }
            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Writes DataTypeTemplates in the order LNodeType, DOType, DAType, EnumType. The DOType
        /// pass reads the list built by the LNodeType pass, so those two calls must stay in this
        /// order.
        /// </summary>
        void CreateNode_3_TemplateLN(XmlWriter xmlWriter, C61850Project cProject, IBaseElement iServer)
        {
            xmlWriter.WriteStartElement("DataTypeTemplates");


            CreateNode_31_TemplateLN(xmlWriter, cProject, iServer);
            CreateNode_32_TemplateCDC(xmlWriter, cProject, iServer);
            CreateNode_33_TemplateDA(xmlWriter, cProject, iServer);
            CreateNode_34_TemplateEnum(xmlWriter, cProject, iServer);

            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Writes one LNodeType per logical node under the server, with the LNType id from the IED
        /// pass and the class name as lnClass. Every DO listed gets a fresh type id and a new entry
        /// in the CDC template list, so two DOs with the same CDC never share a DOType.
        /// </summary>
        void CreateNode_31_TemplateLN(XmlWriter xmlWriter, C61850Project cProject, IBaseElement iServer)
        {
            List<CLogicalNode> ListOfLogicalNodes = cProject.GetElementsByTypeOfObject(typeof(CLogicalNode), iServer).Cast<CLogicalNode>().ToList();

            foreach (CLogicalNode cLogicalNode in ListOfLogicalNodes)
            {
                xmlWriter.WriteStartElement("LNodeType");
                xmlWriter.WriteStartAttribute("id");
                xmlWriter.WriteValue(cLogicalNode.LNType);
                xmlWriter.WriteStartAttribute("lnClass");
                xmlWriter.WriteValue(cLogicalNode.Name);

                List<CDataObject> ListOfDOs = cProject.FindAll(x => x.GetType() == typeof(CDataObject) && x.IDParent == cLogicalNode.ID).Cast<CDataObject>().ToList();

                foreach (CDataObject cDataObject in ListOfDOs)
                {
                    // FindLast returns the highest index so far, because entries for one name are
                    // appended with rising index: the first SPS gets SPS_0 and the next SPS_1.
                    CCDCTemplate cCDCTemplateFind = _ListOfCDCTemplates.FindLast(x => x.Name == cDataObject.CDC);

                    if (cCDCTemplateFind == null)
                    {
                        cDataObject.Type = cDataObject.CDC + "_0";
                        _ListOfCDCTemplates.Add(new CCDCTemplate(cDataObject.CDC, 0, cDataObject));
                    }
                    else
                    {
                        cDataObject.Type = cDataObject.CDC + "_" + (cCDCTemplateFind.Index + 1);
                        _ListOfCDCTemplates.Add(new CCDCTemplate(cDataObject.CDC, cCDCTemplateFind.Index + 1, cDataObject));
                    }

                    xmlWriter.WriteStartElement("DO");
                    xmlWriter.WriteStartAttribute("name");
                    // The DO name in the template includes a positive instance, so 'Ind' with
                    // instance 2 is written as 'Ind2'.
                    xmlWriter.WriteValue(cDataObject.Name + (cDataObject.Instance > 0 ? cDataObject.Instance.ToString() : string.Empty));
                    xmlWriter.WriteStartAttribute("type");
                    xmlWriter.WriteValue(cDataObject.Type);
                    xmlWriter.WriteEndElement();


                    // Registers nested CDCs below this DO, meaning sub-DOs and CDC-typed
                    // attributes, so they too get DOType entries and type names before the DOType
                    // pass runs.
                    Create_InstanceList(cProject, cDataObject);
                }
                xmlWriter.WriteEndElement();
            }
        }

        /// <summary>
        /// Writes one DOType per registered entry, sorted by name. OrderBy is stable, so the
        /// indices of one name stay ascending.
        /// </summary>
        void CreateNode_32_TemplateCDC(XmlWriter xmlWriter, C61850Project cProject, IBaseElement iServer)
        {
            _ListOfCDCTemplates = _ListOfCDCTemplates.OrderBy(o => o.Name).ToList();

            foreach (CCDCTemplate cCDC in _ListOfCDCTemplates)
            {
                xmlWriter.WriteStartElement("DOType");
                xmlWriter.WriteStartAttribute("id");
                xmlWriter.WriteValue(cCDC.Name + "_" + cCDC.Index);
                xmlWriter.WriteStartAttribute("cdc");
                // For an attribute entry, cdc comes from its BasicType, with the last two
                // characters dropped when the name contains an underscore, so 'ABC_1' gives 'ABC'.
                // For a DO entry it is the DO's CDC.
                if (cCDC.Parent.GetType() == typeof(CDataAttribute))
                {
                    if (((CDataAttribute)cCDC.Parent).BasicType.Contains("_"))
                        xmlWriter.WriteValue(((CDataAttribute)cCDC.Parent).BasicType.Remove(((CDataAttribute)cCDC.Parent).BasicType.Length - 2));
                    else
                        xmlWriter.WriteValue(((CDataAttribute)cCDC.Parent).BasicType);
                }
                else
                {
                    xmlWriter.WriteValue(((CDataObject)cCDC.Parent).CDC);
                }

                // The direct children become the DOType content: plain attributes as DA, and
                // CDC-typed attributes and sub-DOs as SDO carrying the type names assigned at
                // registration.
                List<IBaseElement> ListOfAttributes = cProject.GetChildNodes(cCDC.Parent.ID);

                foreach (IBaseElement iEle in ListOfAttributes)
                {
                    if (iEle.GetType() == typeof(CDataAttribute))
                    {
                        CDataAttribute cTemp = iEle as CDataAttribute;

                        if (!cTemp.IsCDC)
                        {
                            xmlWriter.WriteStartElement("DA");
                            xmlWriter.WriteStartAttribute("name");
                            xmlWriter.WriteValue(cTemp.Name);
                            xmlWriter.WriteStartAttribute("fc");
                            xmlWriter.WriteValue(cTemp.FC);

                            // A trigger option of '1' writes dchg, '2' writes qchg and '3' writes
                            // dupd, each as true; a missing property or '0' writes none.
                            CProperty cTrgOption = cTemp.GetPropertyByName("Server_Attribute_TriggerOption");
                            if (cTrgOption != null && cTrgOption.Value.Value != "0")
                            {
                                if (cTrgOption.Value.Value == "1") xmlWriter.WriteStartAttribute("dchg");
                                else if (cTrgOption.Value.Value == "2") xmlWriter.WriteStartAttribute("qchg");
                                else if (cTrgOption.Value.Value == "3") xmlWriter.WriteStartAttribute("dupd");
                                xmlWriter.WriteValue("true");
                            }
                            // Adds count, bType and type. The sibling list is passed so an array
                            // count can be found on a sibling.
                            CreateNode_AttributeEntry(xmlWriter, cTemp, ListOfAttributes);
                            xmlWriter.WriteEndElement();
                        }
                        else
                        {
                            xmlWriter.WriteStartElement("SDO");
                            xmlWriter.WriteStartAttribute("name");
                            xmlWriter.WriteValue(cTemp.Name);
                            xmlWriter.WriteStartAttribute("type");
                            xmlWriter.WriteValue(cTemp.StructType);
                            xmlWriter.WriteEndElement();
                        }

                    }
                    else if (iEle.GetType() == typeof(CDataObject))
                    {
                        CDataObject cTemp = iEle as CDataObject;

                        xmlWriter.WriteStartElement("SDO");
                        xmlWriter.WriteStartAttribute("name");
                        xmlWriter.WriteValue(cTemp.Name);
                        xmlWriter.WriteStartAttribute("type");
                        xmlWriter.WriteValue(cTemp.Type);
                        xmlWriter.WriteEndElement();

                    }


                }
                xmlWriter.WriteEndElement();
            }
        }

        /// <summary>
        /// Writes one DAType per distinct BasicType that the model knows as a struct, taken from
        /// attributes that are not CDC-typed. The first attribute found with that BasicType is the
        /// sample whose children become the BDA list, so later attributes of the same type are not
        /// consulted.
        /// </summary>
        void CreateNode_33_TemplateDA(XmlWriter xmlWriter, C61850Project cProject, IBaseElement iServer)
        {

            List<CBDATemplate> ListOfDATemplates = new List<CBDATemplate>();
            List<CDataAttribute> ListOfDataAttributes = cProject.GetElementsByType(typeof(CDataAttribute)).Cast<CDataAttribute>().ToList();

            foreach (CDataAttribute cDA in ListOfDataAttributes)
            {
                if (C61850Model.Exists(cDA.BasicType) && !cDA.IsCDC)
                {
                    if (!ListOfDATemplates.Exists(x => x.Name == cDA.BasicType))
                    {
                        ListOfDATemplates.Add(new CBDATemplate(cDA.BasicType, 0, cDA));
                    }
                }
            }

            foreach (CBDATemplate cBDATemp in ListOfDATemplates)
            {
                xmlWriter.WriteStartElement("DAType");
                xmlWriter.WriteStartAttribute("id");
                xmlWriter.WriteValue(cBDATemp.Name);

                List<IBaseElement> ListOfDaNodesFound = C61850Model.GetDataAttributes(cBDATemp.Parent.BasicType).Cast<IBaseElement>().ToList();
                List<IBaseElement> ListOfDA = cProject.GetChildNodes(cBDATemp.Parent.ID);

                // Each child of the sample must be a CDataAttribute, or the foreach cast throws.
                foreach (CDataAttribute cDA in ListOfDA)
                {
                    xmlWriter.WriteStartElement("BDA");
                    xmlWriter.WriteStartAttribute("name");
                    xmlWriter.WriteValue(cDA.Name);

                    CreateNode_AttributeEntry(xmlWriter, cDA, ListOfDA);

                    xmlWriter.WriteEndElement();
                }


                xmlWriter.WriteEndElement();
            }
        }

        /// <summary>
        /// Writes one EnumType per distinct BasicType that the model resolves to an enum, with one
        /// EnumVal per entry: ord is the entry ID and the text is its description.
        /// </summary>
        void CreateNode_34_TemplateEnum(XmlWriter xmlWriter, C61850Project cProject, IBaseElement iServer)
        {
            List<CEnumTemplate> ListOfEnumTemplate = new List<CEnumTemplate>();
            List<CDataAttribute> ListOfDataAttributes = cProject.GetElementsByType(typeof(CDataAttribute)).Cast<CDataAttribute>().ToList();

            foreach (CDataAttribute cDA in ListOfDataAttributes)
            {
                CPropertyModel.CEnum cEnum = C61850Model.GetEnum(cDA.BasicType);
                if (cEnum != null)
                {
                    if (!ListOfEnumTemplate.Exists(x => x.Name == cDA.BasicType))
                    {
                        ListOfEnumTemplate.Add(new CEnumTemplate(cDA.BasicType, cEnum));
                    }
                }
            }

            foreach (CEnumTemplate cEnumTemplate in ListOfEnumTemplate)
            {
                xmlWriter.WriteStartElement("EnumType");
                xmlWriter.WriteStartAttribute("id");
                // The id goes through GetEnumName, the same mapping used for the type attribute of
                // enum DAs, so references and definitions agree.
                xmlWriter.WriteValue(GetEnumName(cEnumTemplate.Name));

                foreach (CPropertyModel.CEnumItem cEnumItem in cEnumTemplate.Enum.Entries)
                {
                    xmlWriter.WriteStartElement("EnumVal");
                    xmlWriter.WriteStartAttribute("ord");
                    xmlWriter.WriteValue(cEnumItem.ID.ToString());
                    xmlWriter.WriteEndAttribute();
                    xmlWriter.WriteString(cEnumItem.Description);
                    xmlWriter.WriteEndElement();
                }
                xmlWriter.WriteEndElement();
            }
        }

        /// <summary>
        /// Adds the attributes that describe a DA's type. For an array, count comes from the first
        /// sibling carrying an array-count property, or else from the DA's own ArrayCount. An enum
        /// BasicType then gives bType Enum with the mapped enum name, a model struct gives bType
        /// Struct with the type name, and anything else is written directly as bType.
        /// </summary>
        void CreateNode_AttributeEntry(XmlWriter xmlWriter, CDataAttribute cDA, List<IBaseElement> ListOfAttributes)
        {
            if (cDA.AttributeType == CGlobal.ENUM_ATTRIBUTE_TYPE.Array)
            {
                CDataAttribute cArrayEntry = ListOfAttributes.Find(x => x.GetPropertyByName("Server_Attribute_ArrayCount") != null) as CDataAttribute;

                if (cArrayEntry != null)
                {
                    CProperty cProp = cArrayEntry.GetPropertyByName("Server_Attribute_ArrayCount");
                    xmlWriter.WriteStartAttribute("count");
                    xmlWriter.WriteValue(cProp.Value.Value);
                }
                else
                {
                    xmlWriter.WriteStartAttribute("count");
                    xmlWriter.WriteValue(cDA.ArrayCount);
                }
            }



            // The enum check comes first, so a name the model knows both as enum and as struct is
            // written as an enum.
            if (C61850Model.GetEnum(cDA.BasicType) != null)
            {
                xmlWriter.WriteStartAttribute("bType");
                xmlWriter.WriteValue("Enum");
                xmlWriter.WriteStartAttribute("type");
                xmlWriter.WriteValue(GetEnumName(cDA.BasicType));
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
        /// Returns true if iParent or any descendant has a non-empty initial value or array count.
        /// Once a true result is found, the || skips the remaining recursive calls.
        /// </summary>
        bool CheckAttributeToWrite(C61850Project cProject, IBaseElement iParent)
        {
            bool bSubEntryExists = false;
            CProperty cInitValue = iParent.GetPropertyByName("Server_Attribute_Initvalue");
            CProperty cArrayCount = iParent.GetPropertyByName("Server_Attribute_ArrayCount");
            if (cInitValue != null) bSubEntryExists = !string.IsNullOrEmpty(cInitValue.Value.Value);
            if (cArrayCount != null) bSubEntryExists = bSubEntryExists || !string.IsNullOrEmpty(cArrayCount.Value.Value);

            List<IBaseElement> ListOfChilds = cProject.GetChildNodes(iParent.ID);

            foreach (IBaseElement iEle in ListOfChilds)
            {
                bSubEntryExists = bSubEntryExists || CheckAttributeToWrite(cProject, iEle);
            }

            return bSubEntryExists;
        }

        /// <summary>
        /// Writes one FCDA per data set entry; every child of the data set must be a CDataSetEntry.
        /// lnInst is left out for LLN0, and daName is left out when empty.
        /// </summary>
        void CreateEntry_DataSetEntry(XmlWriter xmlWriter, C61850Project cProject, CDataSet cDataSet)
        {

            List<CDataSetEntry> ListOfEntries = cProject.GetChildNodes(cDataSet.ID).Cast<CDataSetEntry>().ToList();

            foreach (CDataSetEntry cEntry in ListOfEntries)
            {
                xmlWriter.WriteStartElement("FCDA");

                xmlWriter.WriteStartAttribute("ldInst");
                xmlWriter.WriteValue(cEntry.LogicalDeviceInstance);
                xmlWriter.WriteStartAttribute("prefix");
                xmlWriter.WriteValue(cEntry.LogicalNodePrefix);

                xmlWriter.WriteStartAttribute("lnClass");
                xmlWriter.WriteValue(cEntry.LogicalNodeClass);
                if (cEntry.LogicalNodeClass != "LLN0")
                {
                    xmlWriter.WriteStartAttribute("lnInst");
                    xmlWriter.WriteValue(cEntry.LogicalNodeInstance);
                }

                xmlWriter.WriteStartAttribute("doName");
                xmlWriter.WriteValue(cEntry.DOName);

                if (!string.IsNullOrEmpty(cEntry.DAName))
                {
                    xmlWriter.WriteStartAttribute("daName");
                    xmlWriter.WriteValue(cEntry.DAName);
                }
                xmlWriter.WriteStartAttribute("fc");
                xmlWriter.WriteValue(cEntry.FC);
                xmlWriter.WriteEndElement();
            }

        }

        /// <summary>
        /// Writes a ReportControl with its TrgOps, OptFields and RptEnabled children.
        /// </summary>
        void CreateEntry_Report(XmlWriter xmlWriter, CReport cReport, CServer cServer)
        {
            xmlWriter.WriteStartElement("ReportControl");
            xmlWriter.WriteStartAttribute("name");
            xmlWriter.WriteValue(cReport.Name);
            xmlWriter.WriteStartAttribute("rptID");
            // An empty or missing client ID is written as rptID 'NONE'.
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
            // buffered compares the raw value with '1' and the upper-cased value with 'TRUE', so
            // 'true' and 'True' both count. The trigger and option flags below accept only '1' or
            // exactly 'True'.
            xmlWriter.WriteValue(((cReport.GetPropertyValueByName("ReportClientBuffered") == "1") || (cReport.GetPropertyValueByName("ReportClientBuffered").ToUpper() == "TRUE")).ToString().ToLower());
            xmlWriter.WriteStartAttribute("bufTime");
            xmlWriter.WriteValue(cReport.GetPropertyValueByName("ReportClientBufferTime"));
            // E2 marks every report as indexed and also adds gi to TrgOps.
            if (CGlobal.eServerEdition == CGlobal.ENUM_61850_STANDARD.E2)
            {
                xmlWriter.WriteStartAttribute("indexed");
                xmlWriter.WriteValue("true");
            }

            xmlWriter.WriteStartElement("TrgOps");
            {
                if ((cReport.GetPropertyValueByName("ReportClientTrgOptions_Dchg") == "1") || (cReport.GetPropertyValueByName("ReportClientTrgOptions_Dchg") == "True"))
                {
                    xmlWriter.WriteStartAttribute("dchg");
                    xmlWriter.WriteValue(true);
                }

                if ((cReport.GetPropertyValueByName("ReportClientTrgOptions_Qchg") == "1") || (cReport.GetPropertyValueByName("ReportClientTrgOptions_Qchg") == "True"))
                {
                    xmlWriter.WriteStartAttribute("qchg");
                    xmlWriter.WriteValue(true);
                }

                if ((cReport.GetPropertyValueByName("ReportClientTrgOptions_Dupd") == "1") || (cReport.GetPropertyValueByName("ReportClientTrgOptions_Dupd") == "True"))
                {
                    xmlWriter.WriteStartAttribute("dupd");
                    xmlWriter.WriteValue(true);
                }

                if ((cReport.GetPropertyValueByName("ReportClientTrgOptions_IntPrd") == "1") || (cReport.GetPropertyValueByName("ReportClientTrgOptions_IntPrd") == "True"))
                {
                    xmlWriter.WriteStartAttribute("period");
                    xmlWriter.WriteValue(true);
                }
                if (CGlobal.eServerEdition == CGlobal.ENUM_61850_STANDARD.E2)
                {
                    xmlWriter.WriteStartAttribute("gi");
                    xmlWriter.WriteValue(true);
                }
            }
            xmlWriter.WriteEndElement();


            xmlWriter.WriteStartElement("OptFields");
            {
                if ((cReport.GetPropertyValueByName("ReportClientSendOptions_SeqNum") == "1") || (cReport.GetPropertyValueByName("ReportClientSendOptions_SeqNum") == "True"))
                {
                    xmlWriter.WriteStartAttribute("seqNum");
                    xmlWriter.WriteValue(true);
                }

                if ((cReport.GetPropertyValueByName("ReportClientSendOptions_TimeStamp") == "1") || (cReport.GetPropertyValueByName("ReportClientSendOptions_TimeStamp") == "True"))
                {
                    xmlWriter.WriteStartAttribute("timeStamp");
                    xmlWriter.WriteValue(true);
                }

                if ((cReport.GetPropertyValueByName("ReportClientSendOptions_ReasonForIncl") == "1") || (cReport.GetPropertyValueByName("ReportClientSendOptions_ReasonForIncl") == "True"))
                {
                    xmlWriter.WriteStartAttribute("reasonCode");
                    xmlWriter.WriteValue(true);
                }

                if ((cReport.GetPropertyValueByName("ReportClientSendOptions_DataSetName") == "1") || (cReport.GetPropertyValueByName("ReportClientSendOptions_DataSetName") == "True"))
                {
                    xmlWriter.WriteStartAttribute("dataSet");
                    xmlWriter.WriteValue(true);
                }

                if ((cReport.GetPropertyValueByName("ReportClientSendOptions_DataReference") == "1") || (cReport.GetPropertyValueByName("ReportClientSendOptions_DataReference") == "True"))
                {
                    xmlWriter.WriteStartAttribute("dataRef");
                    xmlWriter.WriteValue(true);
                }

                if ((cReport.GetPropertyValueByName("ReportClientSendOptions_EntryID") == "1") || (cReport.GetPropertyValueByName("ReportClientSendOptions_EntryID") == "True"))
                {
                    xmlWriter.WriteStartAttribute("entryID");
                    xmlWriter.WriteValue(true);
                }

                if ((cReport.GetPropertyValueByName("ReportClientSendOptions_ConfigRev") == "1") || (cReport.GetPropertyValueByName("ReportClientSendOptions_ConfigRev") == "True"))
                {
                    xmlWriter.WriteStartAttribute("configRef");
                    xmlWriter.WriteValue(true);
                }
            }
            xmlWriter.WriteEndElement();

            xmlWriter.WriteStartElement("RptEnabled");
            // max is written only for more than one instance; otherwise RptEnabled stays empty.
            if (cReport.InstanceCount > 1)
            {
                xmlWriter.WriteStartAttribute("max");
                xmlWriter.WriteValue(cReport.InstanceCount.ToString());
            }
            xmlWriter.WriteEndElement();

            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Writes a GSEControl with the fixed type GOOSE and an empty desc; datSet, confRev and
        /// appID come from the GOOSE properties as stored.
        /// </summary>
        void CreateEntry_Goose(XmlWriter xmlWriter, CGoose cGoose)
        {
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
            xmlWriter.WriteValue(cGoose.GetPropertyValueByName("GooseClientID"));
            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Writes a DAI with one Val for a leaf attribute that has a configured value. Only
        /// CDataAttribute leaves are written; a DO leaf produces nothing.
        /// </summary>
        void CreateEntry_DAI(XmlWriter xmlWriter, C61850Project cProject, IBaseElement iParent)
        {
            if (CheckAttributeToWrite(cProject, iParent))
            {
                if (iParent.GetType() == typeof(CDataAttribute))
                {
                    xmlWriter.WriteStartElement("DAI");
                    xmlWriter.WriteStartAttribute("name");
                    xmlWriter.WriteValue(iParent.Name);
                    // ix is written for any array index other than -1.
                    if (((CDataAttribute)iParent).ArrayIx != -1)
                    {
                        xmlWriter.WriteStartAttribute("ix");
                        xmlWriter.WriteValue(((CDataAttribute)iParent).ArrayIx);
                    }

                    xmlWriter.WriteStartElement("Val");

                    CProperty cArrayCount = iParent.GetPropertyByName("Server_Attribute_ArrayCount");
                    CProperty cInitvalue = iParent.GetPropertyByName("Server_Attribute_Initvalue");

                    // The array count takes precedence over the initial value. This method is
                    // reached only for elements without children, so a passing check means one of
                    // the two properties is set here, and cInitvalue exists whenever cArrayCount
                    // does not.
                    if (cArrayCount != null)
                    {
                        xmlWriter.WriteString(cArrayCount.Value.Value);
                    }
                    else
                    {
                        xmlWriter.WriteString(cInitvalue.Value.Value);
                    }

                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteEndElement();
                }
            }
        }

        /// <summary>
        /// Writes an SDI for an element whose subtree holds a configured value, then recurses:
        /// children with their own children become nested SDIs, and leaves become DAIs.
        /// </summary>
        void CreateEntry_SDI(XmlWriter xmlWriter, C61850Project cProject, IBaseElement iParent)
        {
            if (CheckAttributeToWrite(cProject, iParent))
            {
                xmlWriter.WriteStartElement("SDI");
                xmlWriter.WriteStartAttribute("name");
                xmlWriter.WriteValue(iParent.Name);

                List<IBaseElement> ListOfAttribute = cProject.GetChildNodes(iParent.ID);
                foreach (IBaseElement iEle in ListOfAttribute)
                {
                    List<IBaseElement> ListOfEntries = cProject.GetChildNodes(iEle.ID);
                    if (ListOfEntries.Count > 0)
                    {
                        CreateEntry_SDI(xmlWriter, cProject, iEle);
                    }
                    else
                    {
                        CreateEntry_DAI(xmlWriter, cProject, iEle);
                    }
                }


                xmlWriter.WriteEndElement();
            }
        }

        /// <summary>
        /// Walks all descendants depth-first and registers each CDC-typed attribute under its
        /// BasicType and each data object under its CDC. Each gets the next free index for that
        /// name, and the resulting type name is stored in StructType or Type. The recursion enters
        /// every child, whatever its type.
        /// </summary>
        void Create_InstanceList(C61850Project cProject, IBaseElement iElement)
        {
            List<IBaseElement> ListOfChilds = cProject.GetChildNodes(iElement.ID).Cast<IBaseElement>().ToList();

            foreach (IBaseElement iEle2 in ListOfChilds)
            {

                if (iEle2.GetType() == typeof(CDataAttribute))
                {
                    CDataAttribute cDA = iEle2 as CDataAttribute;
                    if (cDA.IsCDC)
                    {
                        CCDCTemplate cCDCTemplateFind = _ListOfCDCTemplates.FindLast(x => x.Name == cDA.BasicType);

                        if (cCDCTemplateFind == null)
                        {
                            cDA.StructType = cDA.BasicType + "_0";
                            _ListOfCDCTemplates.Add(new CCDCTemplate(cDA.BasicType, 0, cDA));
                        }
                        else
                        {
                            cDA.StructType = cDA.BasicType + "_" + (cCDCTemplateFind.Index + 1);
                            _ListOfCDCTemplates.Add(new CCDCTemplate(cDA.BasicType, cCDCTemplateFind.Index + 1, cDA));
                        }
                    }
                }
                else if (iEle2.GetType() == typeof(CDataObject))
                {
                    CDataObject cDO = iEle2 as CDataObject;
                    CCDCTemplate cCDCTemplateFind = _ListOfCDCTemplates.FindLast(x => x.Name == cDO.CDC);

                    if (cCDCTemplateFind == null)
                    {
                        cDO.Type = cDO.CDC + "_0";
                        _ListOfCDCTemplates.Add(new CCDCTemplate(cDO.CDC, 0, cDO));
                    }
                    else
                    {
                        cDO.Type = cDO.CDC + "_" + (cCDCTemplateFind.Index + 1);
                        _ListOfCDCTemplates.Add(new CCDCTemplate(cDO.CDC, cCDCTemplateFind.Index + 1, cDO));
                    }

                }
                Create_InstanceList(cProject, iEle2);
            }

        }

        /// <summary>
        /// Maps an enum name to its template id. For E2 the suffix 'Kind' is added unless the name
        /// already ends with it: 'Beh' gives 'BehKind' and 'BehKind' stays as is. 'Kind' itself
        /// becomes 'KindKind', because only names longer than the suffix are checked. Other
        /// editions return the name unchanged.
        /// </summary>
        string GetEnumName(string sEnumName)
        {
            if (CGlobal.eServerEdition == CGlobal.ENUM_61850_STANDARD.E2)
            {
                string sPosition = "Kind";
                if (sEnumName.Length > sPosition.Length)
                {
                    if (sEnumName.Substring(sEnumName.Length - sPosition.Length) == sPosition)
                    {
                        return sEnumName;
                    }
                    return sEnumName + sPosition;
                }
                return sEnumName + sPosition;
            }
            return sEnumName;
        }
    }
}
