/*
 * Converts the application's global IEC 61850 project state to and from an XML project document.
 * SaveProject walks the client, server and subscriber element lists and the task and
 * generated-name lists held in CGlobal, writes them under one root element, then parses the text
 * into an XmlDocument. ReadProject picks a reader from the root element name. The current format
 * is rebuilt section by section through each element's ReadMeFromXml. An older root name is handed
 * to the ReadObsolete_ methods, which build server elements by hand and count import errors.
 * Imported data goes into shared static lists in CGlobal, and messages go to uiStatusBoxMain.
 */
#region using
using System;
using System.Linq;
using System.Windows.Forms;
using System.Collections.Generic;
using _61850ConfiguratorV3.IEC61850;
using _61850ConfiguratorV3.IEC61850.Class;
using _61850ConfiguratorV3.IEC61850.Class.Basic;

using System.Xml;
using System.IO;

using System.Runtime.InteropServices;

using _61850ConfiguratorV3;
using _61850ConfiguratorV3.GUI;
using _61850ConfiguratorV3.Engine;
using _61850ConfiguratorV3.GUI.UserInterface;
using _61850ConfiguratorV3.IEC61850.SCL;
#endregion using

namespace _61850ConfiguratorV3.Engine
{
    internal class CXmlManager : IDisposable
    {
        #region Konstanten
        #region StartElement
        /// <summary>
        /// Name of the root element written by SaveProject. ReadProject treats a top-level node
        /// with this name as the current format. It treats a node with any other name, apart from
        /// the older root name, as a failure.
        /// </summary>
        private const string C_XML_START_ELEMENT = "IEC61850CProjectDescription";
        /// <summary>
        /// Section element names under the root. C_XML_START_GENERATED also names the root
        /// attribute that carries the save time. C_XML_START_SUBSCRIBER is also a GooseBlock child
        /// name in the older format. C_XML_START_SERVER is also the name of the task whose priority
        /// and interval the older format sets.
        /// </summary>
        private const string C_XML_START_CLIENT = "Client";
        private const string C_XML_START_SERVER = "Server";
        private const string C_XML_START_SUBSCRIBER = "Subscriber";
        private const string C_XML_START_PARAMETER = "Parameter";
        private const string C_XML_START_GENERATED = "Generated";
        #endregion StartElement
        #endregion Konstanten
        
        #region property
        /// <summary>
        /// Error count from the last older-format import, as returned by ReadObsoleteProject.
        /// ReadProject sets it only on that branch, so after a current-format import it keeps
        /// whatever value it had before.
        /// </summary>
        public int BugCnt { get; set; }
        #endregion property
        
        #region Variablen
        /// <summary>
        /// Status output for every import and export message in this class. It starts as null, so
        /// it must be assigned before ReadProject runs or before SaveProject reaches its error
        /// path; otherwise the message call itself throws.
        /// </summary>
        public uiStatusBox uiStatusBoxMain = null;
        #endregion Variablen

        #region IDisposable的实现
        private bool _xDisposed = false;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~CXmlManager()
        {
            Dispose(false);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_xDisposed)
            {

            }
            _xDisposed = true;
        }
        #endregion IDisposable的实现

        #region SaveProject
        /// <summary>
        /// Save actual IEC61850 - project.
        /// </summary>
        /// <param name="SetStatus">Status delegate for marquee visualization.</param>
        /// <returns>XML-document with the project data.</returns>
        public XmlDocument SaveProject(Action<string> SetStatus)
        {
            // PreserveWhitespace keeps the indentation produced by the writer when the text is
            // parsed below, so the returned document keeps the indented layout.
            XmlDocument docProject = new XmlDocument();
            docProject.PreserveWhitespace = true;

            try
            {
                #region first: create xml-file from model
                XmlWriterSettings oSettings = new XmlWriterSettings();
                oSettings.Encoding = System.Text.Encoding.Default;
                oSettings.Indent = true;

                System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
                // The writer targets an in-memory StringBuilder. The document is built only after
                // the writer is closed, because Close flushes any pending output into the builder.
                XmlWriter oWriter = XmlWriter.Create(stringBuilder, oSettings);

                oWriter.WriteStartDocument();
                oWriter.WriteStartElement(C_XML_START_ELEMENT);
                // The Version and Guid attributes are fixed literals. ReadProject reads Version
                // back only for its status message and compares Guid with the same literal.
                oWriter.WriteAttributeString("Version", "3.2.9");
                oWriter.WriteAttributeString("Guid", "BB5EAD39-B1D7-4B3D-9838-320C07A90BC9");
                // DateTime.Now.ToString() uses the current culture's format, so the stored save
                // time is display text. ReadProject shows it again without parsing it.
                oWriter.WriteAttributeString(C_XML_START_GENERATED, DateTime.Now.ToString());
                #region Client Node
                oWriter.WriteStartElement(C_XML_START_CLIENT);
                    oWriter.WriteAttributeString("DefaultPollingTime", CGlobal.sClientDefaultPollingTime);

                    // Every root element of the client project (IDParent empty) is passed to
                    // SaveMeToXml together with the whole client project, so a client project can
                    // hold several root elements.
                    List<IBaseElement> lstChilds = CGlobal.cClientProject.FindAll(x => x.IDParent == Guid.Empty);
                    foreach (IBaseElement iElem in lstChilds)
                    {
                        iElem.SaveMeToXml(CGlobal.cClientProject, oWriter, true, SetStatus);
                    }
                oWriter.WriteEndElement();
                #endregion Client Node

                #region Server Node
                oWriter.WriteStartElement(C_XML_START_SERVER);
                    oWriter.WriteAttributeString("Edition", CGlobal.sServerEdition);

                    // Unlike the client and subscriber sections, only the first root element of
                    // the server project is saved. With no root, an empty Server element with only
                    // the Edition attribute is written.
                    IBaseElement iElemServer = CGlobal.cServerProject.Find(x => x.IDParent == Guid.Empty);
                    if (iElemServer != null)
                    {
                        iElemServer.SaveMeToXml(CGlobal.cServerProject, oWriter, true, SetStatus);
                    }
                oWriter.WriteEndElement();
                #endregion Server Node

                #region Subscriber Node
                oWriter.WriteStartElement(C_XML_START_SUBSCRIBER);
                    // Subscriber roots are saved the same way as client roots. ReadProject later
                    // reads back only the children named like CGoose.
                    lstChilds = CGlobal.cSubscriberProject.FindAll(x => x.IDParent == Guid.Empty);
                    foreach (IBaseElement iElem in lstChilds)
                    {
                        iElem.SaveMeToXml(CGlobal.cSubscriberProject, oWriter, true, SetStatus);
                    }
                oWriter.WriteEndElement();
                #endregion Subscriber Node

                #region Parameter Node
                oWriter.WriteStartElement(C_XML_START_PARAMETER);
                    // Writes one Task element for each entry of CGlobal.ListOfTasks. Name is
                    // written first because ReadProject looks up the task by Name before it
                    // accepts the Interval or Priority attributes.
                    foreach (CGlobal.CTaskProp item in CGlobal.ListOfTasks)
                    {
                        oWriter.WriteStartElement("Task");
                        oWriter.WriteAttributeString("Name", item.Name);
                        oWriter.WriteAttributeString("Interval", item.Interval);
                        oWriter.WriteAttributeString("Priority", item.Priority.ToString());
                        oWriter.WriteEndElement();
                    }
                oWriter.WriteEndElement();
                #endregion Parameter Node

                #region Generated Node
                oWriter.WriteStartElement(C_XML_START_GENERATED);
                    // The three name lists are written as flat POU, DUT and VISU elements that
                    // carry only a Name attribute. ReadProject appends them back into both the
                    // current and the Last generated-object lists.
                    foreach (string strItem in CGlobal.ElreviaGeneratedObject.ListOfPOUs)
                    {
                        oWriter.WriteStartElement("POU");
                        oWriter.WriteAttributeString("Name", strItem);
                        oWriter.WriteEndElement();
                    }
                    foreach (string strItem in CGlobal.ElreviaGeneratedObject.ListOfDUTs)
                    {
                        oWriter.WriteStartElement("DUT");
                        oWriter.WriteAttributeString("Name", strItem);
                        oWriter.WriteEndElement();
                    }
                    foreach (string strItem in CGlobal.ElreviaGeneratedObject.ListOfVISUs)
                    {
                        oWriter.WriteStartElement("VISU");
                        oWriter.WriteAttributeString("Name", strItem);
                        oWriter.WriteEndElement();
                    }
                oWriter.WriteEndElement();
                #endregion Generated Node

                // Closes the root element. Close then ends the document and flushes the writer, so
                // stringBuilder holds the complete text.
                oWriter.WriteEndElement();
                oWriter.Close();
                #endregion first: create xml-file from model
                
                #region second: make acutal xml-document
                // Parsing the written text produces the returned XmlDocument. An exception from
                // either the writing step or the parsing step goes to the catch below.
                docProject.LoadXml(stringBuilder.ToString());
                #endregion second: make acutal xml-document
            }
            catch (Exception ex)
            {
                // On failure the caller gets null instead of a partly built document, and the
                // reason is posted as an info-type status message with the exception text.
                docProject = null;
                uiStatusBoxMain.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_INFO, CLanguageModel.GetText("sMsg_XML_ExportNotOk"), ex.Message);
            }

            return docProject;
        }
        #endregion SaveProject

        #region ReadProject
        /// <summary>
        /// Imports an IEC61850-project from an XML-document.
        /// </summary>
        /// <returns>TRUE if import was confluent.</returns>
        public bool ReadProject(XmlDocument docXmlProject, Action<string> SetStatus)
        {
            // Only the Last list is cleared here. Names read from the Generated section are
            // appended to whatever ElreviaGeneratedObject already holds, and duplicates are not
            // filtered.
            CGlobal.LastElreviaGeneratedObject.Clear();
            // Reset here and set to true only by ReadObsoleteProject, so after the call this
            // static flag tells which format was read last.
            xObsoleteProjectLoad = false;
            // bRes is reassigned for each top-level node, so the value returned is the one set by
            // the last node visited. An XML declaration before the root takes the else branch and
            // sets false, and the root element then overwrites that value.
            bool bRes = false;

            try
            {
                foreach (XmlNode xNode in docXmlProject.ChildNodes)
                {
                    if (xNode.Name == C_XML_START_ELEMENT)
                    {
                        string sXMLVersion = string.Empty;
                        string sGenerated = string.Empty;

                        // Root attribute names are compared case-insensitively here. The section
                        // and child names below must match exactly.
                        foreach (XmlAttribute xAttr in xNode.Attributes)
                        {
                            if (xAttr.Name.ToLower() == "Version".ToLower())
                            {
                                sXMLVersion = xAttr.InnerText;
                            }
                            else if (xAttr.Name.ToLower() == "Guid".ToLower())
                            {
                                if (xAttr.InnerText != "BB5EAD39-B1D7-4B3D-9838-320C07A90BC9")
                                {
                                    // only project files with the known Guid allowed
                                    bRes = false;
                                }
                            }
                            else if (xAttr.Name.ToLower() == C_XML_START_GENERATED.ToLower())
                            {
                                sGenerated = xAttr.InnerText;
                            }
                        }

                        // Reports the save time and version as read. Either one stays empty when
                        // its attribute is missing.
                        uiStatusBoxMain.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_INFO,
                            CLanguageModel.GetText("sMsg_XML_ImportInfoDateVersion"), sGenerated, sXMLVersion);

                        // Sections are handled in document order, and unknown element names are
                        // ignored. Client and Subscriber elements are appended to their projects
                        // without clearing them first, while the Server section clears the server
                        // project and its FC-sorted copy.
                        foreach (XmlNode xmlNode in xNode.ChildNodes)
                        {
                            if (xmlNode.Name == C_XML_START_CLIENT)
                            {
                                #region Read Client

                                // On the ENUM_TARGET_872 target the whole Client section is
                                // skipped, including DefaultPollingTime.
                                if (CGlobal.eCurrentTarget != CGlobal.ENUM_TARGET_SYSTEM.ENUM_TARGET_872)
                                {
                                    foreach (XmlAttribute xmlAttr in xmlNode.Attributes)
                                    {
                                        if (xmlAttr.Name == "DefaultPollingTime")
                                        {
                                            CGlobal.sClientDefaultPollingTime = xmlAttr.InnerText;
                                        }
                                    }
                                    foreach (XmlNode xmlNodeLevel1 in xmlNode.ChildNodes)
                                    {
                                        if (xmlNodeLevel1.Name == typeof(CServer).Name)
                                        {
                                            // Each element is created with client properties and
                                            // added to the project before ReadMeFromXml runs. Its
                                            // own ID is passed as the parent for the children read
                                            // from the node.
                                            CServer cServer = new CServer();
                                            cServer.GetMyProperties(CGlobal.ENUM_61850_TARGET.Client);
                                            CGlobal.cClientProject.Add(cServer);
                                            cServer.ReadMeFromXml(CGlobal.cClientProject, xmlNodeLevel1, cServer.ID, CGlobal.ENUM_61850_TARGET.Client, SetStatus);
                                        }
                                    }

                                    // References are resolved only after the whole client tree has
                                    // been read, so each data set entry can find its target in the
                                    // client project wherever that target appears in the file.
                                    List<CDataSetEntry> allDataSetEntries = CGlobal.cClientProject.GetElementsByType(typeof(CDataSetEntry)).Cast<CDataSetEntry>().ToList();
                                    foreach (CDataSetEntry cDSEntry in allDataSetEntries)
                                    {
                                        cDSEntry.ReferenceElement = cDSEntry.GetDSObject(CGlobal.cClientProject);
                                    }

                                    // Once the data set references exist, each report refreshes
                                    // its data set choice and the disabled state of its properties
                                    // against the client project.
                                    foreach (CReport cReport in CGlobal.cClientProject.GetElementsByTypeT<CReport>(typeof(CReport)))
                                    {
                                        cReport.UpdateDataSetChoice(CGlobal.cClientProject);
                                        cReport.CheckReportPropertiesForDisable(CGlobal.cClientProject);
                                    }

                                    // Checked data attributes, data objects and function
                                    // constraints get their client display text rebuilt.
                                    // Afterwards the tree node bound to each of them through
                                    // ReferenceNode, if any, takes over that text.
                                    List<IBaseElement> cLstCheckedItems = CGlobal.cClientProject.FindAll(x => x.Checked == true);
                                    foreach (IBaseElement iElem in cLstCheckedItems)
                                    {
                                        if (iElem is CDataAttribute || iElem is CDataObject || iElem is CFunctionConstraint)
                                        {
                                            if (iElem is CDataAttribute)
                                            {
                                                ((CDataAttribute)iElem).SetText_Client(CGlobal.cClientProject);
                                            }
                                            else if (iElem is CDataObject)
                                            {
                                                ((CDataObject)iElem).SetText_Client(CGlobal.cClientProject);
                                            }
                                            if (iElem.ReferenceNode != null)
                                                iElem.ReferenceNode.Text = iElem.Text;

                                            // The list joins the nodes from the checked element up
                                            // to its enclosing function constraint with all
                                            // children of the checked element. Each of them gets
                                            // the same text refresh and tree-node update as the
                                            // element itself.
                                            IBaseElement iParentElemFC = CGlobal.cClientProject.GetParentByType(iElem.ID, typeof(CFunctionConstraint));
                                            List<IBaseElement> lParentsToFC = CGlobal.cClientProject.GetParentNodes(iElem.ID, iParentElemFC.ID);
                                            lParentsToFC.AddRange(CGlobal.cClientProject.GetAllChildNodes(iElem.ID));

                                            foreach (IBaseElement iElem2 in lParentsToFC)
                                            {
                                                if (iElem2 is CDataAttribute)
                                                {
                                                    ((CDataAttribute)iElem2).SetText_Client(CGlobal.cClientProject);
                                                }
                                                else if (iElem2 is CDataObject)
                                                {
                                                    ((CDataObject)iElem2).SetText_Client(CGlobal.cClientProject);
                                                }
                                                if (iElem2.ReferenceNode != null)
                                                    iElem2.ReferenceNode.Text = iElem2.Text;
                                            }
                                        }
                                    }
                                }
                                #endregion Read Client
                            }
                            else if (xmlNode.Name == C_XML_START_SERVER)
                            {
                                #region Read Server
                                // Server data is replaced rather than merged: the server project
                                // and its FC-sorted copy are both emptied before reading.
                                // ReadObsolete_GOOSE rebuilds the sorted copy when it finds it
                                // empty.
                                CGlobal.cServerProjectFCSort.Clear();
                                CGlobal.cServerProject.Clear();

                                foreach (XmlAttribute xmlAttr in xmlNode.Attributes)
                                {
                                    if (xmlAttr.Name == "Edition")
                                    {
                                        CGlobal.sServerEdition = xmlAttr.InnerText;
                                    }
                                }

                                foreach (XmlNode xmlNodeLevel1 in xmlNode.ChildNodes)
                                {
                                    if (xmlNodeLevel1.Name == typeof(CServer).Name)
                                    {
                                        CServer cServer = new CServer();
                                        cServer.GetMyProperties(CGlobal.ENUM_61850_TARGET.Server);
                                        CGlobal.cServerProject.Add(cServer);
                                        cServer.ReadMeFromXml(CGlobal.cServerProject, xmlNodeLevel1, cServer.ID, CGlobal.ENUM_61850_TARGET.Server, SetStatus);
                                    }
                                }
                                // Logical nodes named LLN0 are flagged as IsLLN0. Each of them
                                // keeps only the properties whose name contains
                                // LogicalNodeDescription.
                                List<IBaseElement> lsrvLLN0 = CGlobal.cServerProject.FindAll(x => x.Name == "LLN0" && x.GetType() == typeof(CLogicalNode));
                                foreach (IBaseElement iElem in lsrvLLN0)
                                {
                                    ((CLogicalNode)iElem).IsLLN0 = true;
                                    iElem.Properties.RemoveAll(x => x.Name.Contains("LogicalNodeDescription") == false);
                                }

                                // Each report then sets up its client connection against the fully
                                // read server project.
                                List<CReport> cReports = CGlobal.cServerProject.GetElementsByTypeT<CReport>(typeof(CReport));
                                foreach (CReport cReport in cReports)
                                {
                                    cReport.SetClientConnection(CGlobal.cServerProject);
                                }

                                // Inputs folders are added only when the server has more than its
                                // root element and the numbers of logical nodes and input folders
                                // differ. Each logical node without a CFolderInput child gets one
                                // inserted directly after it. For example, a node at index 5 gets
                                // its folder at index 6, and later elements shift by one, which
                                // IndexOf accounts for on each pass.
                                if (CGlobal.cServerProject.Count > 1)
                                {
                                    if (CGlobal.cServerProject.Count(x => x is CLogicalNode) != CGlobal.cServerProject.Count(x => x is CFolderInput))
                                    {
                                        foreach (CLogicalNode cLN in CGlobal.cServerProject.GetElementsByTypeT<CLogicalNode>(typeof(CLogicalNode)))
                                        {
                                            if (!CGlobal.cServerProject.Exists(x => (x is CFolderInput) && (x.IDParent == cLN.ID)))
                                            {
                                                CFolderInput c_In = new CFolderInput();
                                                c_In.GetMyProperties(CGlobal.ENUM_61850_TARGET.Server);
                                                c_In.Name = "Inputs";
                                                c_In.Text = c_In.Name;
                                                c_In.IDParent = cLN.ID;
                                                CGlobal.cServerProject.Insert(1 + CGlobal.cServerProject.IndexOf(cLN), c_In);
                                            }
                                        }
                                    }
                                }

                                // The 872 target accepts no GOOSE elements. Any GOOSE read from
                                // the file is removed, and one error message is posted however
                                // many there were.
                                if (CGlobal.eCurrentTarget == CGlobal.ENUM_TARGET_SYSTEM.ENUM_TARGET_872)
                                {
                                    if (CGlobal.cServerProject.Exists(x => x is CGoose))
                                    {
                                        CGlobal.cServerProject.RemoveAll(x => x is CGoose);

                                        uiStatusBoxMain.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR,
                                              CLanguageModel.GetText("sMsg_Check_872GOOSE_SCL"));
                                    }
                                }
                                #endregion Read Server
                            }
                            else if (xmlNode.Name == C_XML_START_SUBSCRIBER)
                            {
                                #region Read Subscriber
                                // The Subscriber section is also skipped on the 872 target. Only
                                // child elements named CGoose are read; each is set up with
                                // subscriber properties and added before its subtree is read.
                                if (CGlobal.eCurrentTarget != CGlobal.ENUM_TARGET_SYSTEM.ENUM_TARGET_872)
                                {
                                    foreach (XmlNode xmlNodeLevel1 in xmlNode.ChildNodes)
                                    {
                                        if (xmlNodeLevel1.Name == typeof(CGoose).Name)
                                        {
                                            CGoose cGoose = new CGoose();
                                            cGoose.GetMyProperties(CGlobal.ENUM_61850_TARGET.Subscriber);
                                            CGlobal.cSubscriberProject.Add(cGoose);
                                            cGoose.ReadMeFromXml(CGlobal.cSubscriberProject, xmlNodeLevel1, cGoose.ID, CGlobal.ENUM_61850_TARGET.Subscriber, SetStatus);
                                        }
                                    }
                                }
                                #endregion Read Subscriber
                            }
                            else if (xmlNode.Name == C_XML_START_PARAMETER)
                            {
                                #region Read Parameter
                                // Tasks are matched by name against the existing
                                // CGlobal.ListOfTasks. A Task whose Name matches no entry is
                                // ignored, and no new task is created.
                                foreach (XmlNode xmlNodeLevel1 in xmlNode.ChildNodes)
                                {
                                    if (xmlNodeLevel1.Name == "Task")
                                    {
                                        #region Task
                                        CGlobal.CTaskProp taskProp = null;
                                        foreach (XmlAttribute xmlAttr in xmlNodeLevel1.Attributes)
                                        {
                                            // Interval and Priority are accepted only after a Name
                                            // attribute has found the task, so attribute order
                                            // matters. A non-numeric Priority makes
                                            // Convert.ToInt32 throw, which ends the whole import
                                            // through the outer catch with a false result.
                                            if (xmlAttr.Name == "Name")
                                            {
                                                taskProp = CGlobal.ListOfTasks.Find(x => x.Name == xmlAttr.InnerText);
                                            }
                                            else if (xmlAttr.Name == "Interval" && taskProp != null)
                                            {
                                                taskProp.Interval = xmlAttr.InnerText;
                                            }
                                            else if (xmlAttr.Name == "Priority" && taskProp != null)
                                            {
                                                taskProp.Priority = Convert.ToInt32(xmlAttr.InnerText);
                                            }
                                        }

                                        // The upper bound comes from the task's default settings.
                                        // For example, with a default Max of 10, a stored priority
                                        // of 15 is replaced by the default Priority, while 10 or
                                        // any lower value is kept.
                                        if (taskProp != null && taskProp.Priority > CGlobal.GetDefaultTaskPrio(taskProp.Name).Max)
                                        {
                                            // priority above the maximum is invalid
                                            taskProp.Priority = CGlobal.GetDefaultTaskPrio(taskProp.Name).Priority;
                                        }
                                        #endregion Task
                                    }
                                }
                                #endregion Read Parameter
                            }
                            else if (xmlNode.Name == C_XML_START_GENERATED)
                            {
                                #region Read Generated
                                // Child elements other than POU, DUT and VISU are ignored, and so
                                // are attributes other than Name on those elements.
                                foreach (XmlNode xmlNodeLevel1 in xmlNode.ChildNodes)
                                {
                                    if (xmlNodeLevel1.Name == "POU")
                                    {
                                        foreach (XmlAttribute xmlAttr in xmlNodeLevel1.Attributes)
                                        {
                                            if (xmlAttr.Name == "Name")
                                            {
                                                CGlobal.ElreviaGeneratedObject.ListOfPOUs.Add(xmlAttr.InnerText);
                                                CGlobal.LastElreviaGeneratedObject.ListOfPOUs.Add(xmlAttr.InnerText);
                                            }
                                        }
                                    }
                                    if (xmlNodeLevel1.Name == "DUT")
                                    {
                                        foreach (XmlAttribute xmlAttr in xmlNodeLevel1.Attributes)
                                        {
                                            if (xmlAttr.Name == "Name")
                                            {
                                                CGlobal.ElreviaGeneratedObject.ListOfDUTs.Add(xmlAttr.InnerText);
                                                CGlobal.LastElreviaGeneratedObject.ListOfDUTs.Add(xmlAttr.InnerText);
                                            }
                                        }
                                    }
                                    if (xmlNodeLevel1.Name == "VISU")
                                    {
                                        foreach (XmlAttribute xmlAttr in xmlNodeLevel1.Attributes)
                                        {
                                            if (xmlAttr.Name == "Name")
                                            {
                                                CGlobal.ElreviaGeneratedObject.ListOfVISUs.Add(xmlAttr.InnerText);
                                                CGlobal.LastElreviaGeneratedObject.ListOfVISUs.Add(xmlAttr.InnerText);
                                            }
                                        }
                                    }
                                }
                                #endregion Read Generated
                            }
                        }

                        // Reached only when every section of the root was processed without an
                        // exception.
                        bRes = true;
                    }
                    else if (xNode.Name == "IEC61850ProjectDescription")    //Obsolete Project
                    {
                        // Root name of the older format. The server edition is forced to E1 before
                        // reading. Success means the older reader counted no errors, and the count
                        // also stays available in BugCnt.
                        CGlobal.eServerEdition = CGlobal.ENUM_61850_STANDARD.E1;
                        this.BugCnt = ReadObsoleteProject(xNode);
                        bRes = this.BugCnt == 0;
                    }
                    else
                    {
                        bRes = false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception anywhere in the import, including one from an element reader, is
                // reported as an error and makes the result false. Elements added to the global
                // projects before the failure stay in place.
                uiStatusBoxMain.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR,
                    CLanguageModel.GetText("sMsg_XML_ImportNotOk"), ex.Message);
                bRes = false;
            }

            return bRes;
        }

        /// <summary>
        /// Search the referenced (IEC61850) item in the client project.
        /// </summary>
        /// <param name="cDSEntry">Active DataSetEntry.</param>
        /// <param name="cProject">Active 61850 project (normally client project).</param>
        private void GetDSObject_(CDataSetEntry cDSEntry, C61850Project cProject)
        {
            // Resolves a data set entry one level at a time: the server above the entry, the
            // logical device named LogicalDeviceInstance, the logical node named from prefix,
            // class and instance, the function constraint named FC, then the data object and an
            // optional attribute path. If any step fails, the same error message is posted and
            // ReferenceElement is left unchanged.
            IBaseElement iServer = cProject.GetParentByType(cDSEntry.ID, typeof(CServer));
            IBaseElement iDevice = cProject.Find(x => x.IDParent == iServer.ID && x.Name == cDSEntry.LogicalDeviceInstance);
            if (iDevice != null)
            {
                // The logical node name is built by concatenation. For example, prefix "Q0", class
                // "XCBR" and instance "1" give "Q0XCBR1". An LLN0 entry from the older format has
                // an empty instance, giving "LLN0".
                IBaseElement iLogicalNode = cProject.Find(x => x.IDParent == iDevice.ID && x.Name == (cDSEntry.LogicalNodePrefix + cDSEntry.LogicalNodeClass + cDSEntry.LogicalNodeInstance));
                if (iLogicalNode != null)
                {
                    IBaseElement iFC = cProject.Find(x => x.IDParent == iLogicalNode.ID && x.Name == cDSEntry.FC);
                    if (iFC != null)
                    {
                        IBaseElement iDO = this.GetDSElement(iFC.ID, cDSEntry.DOName, cProject);
                        if (iDO != null)
                        {
                            // With no DAName the entry refers to the data object itself. Otherwise
                            // the attribute path is resolved below the data object.
                            if (string.IsNullOrEmpty(cDSEntry.DAName))
                            {
                                cDSEntry.ReferenceElement = iDO;
                            }
                            else
                            {
                                IBaseElement iDA = this.GetDSElement(iDO.ID, cDSEntry.DAName, cProject);
                                if (iDA != null)
                                {
                                    cDSEntry.ReferenceElement = iDA;
                                }
                                else
                                {
                                    uiStatusBoxMain.SetNewStatusMsg(cDSEntry.ID, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sMsg_SCLImportError4"), cDSEntry.Text);
                                }
                            }
                        }
                        else
                        {
                            uiStatusBoxMain.SetNewStatusMsg(cDSEntry.ID, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sMsg_SCLImportError4"), cDSEntry.Text);
                        }
                    }
                    else
                    {
                        uiStatusBoxMain.SetNewStatusMsg(cDSEntry.ID, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sMsg_SCLImportError4"), cDSEntry.Text);
                    }
                }
                else
                {
                    uiStatusBoxMain.SetNewStatusMsg(cDSEntry.ID, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sMsg_SCLImportError4"), cDSEntry.Text);
                }
            }
            else
            {
                uiStatusBoxMain.SetNewStatusMsg(cDSEntry.ID, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sMsg_SCLImportError4"), cDSEntry.Text);
            }
        }

        /// <summary>
        /// Get element from path in ElreVia notation.
        /// </summary>
        /// <param name="guidParent">ID of parent element.</param>
        /// <param name="sPath">ElreVia Path.</param>
        /// <param name="cProject">Active 61850 project.</param>
        /// <returns>Item at the ElreVia path or NULL.</returns>
        private IBaseElement GetDSElement(Guid guidParent, string sPath, C61850Project cProject)
        {
            IBaseElement iRetValue = null;
            // Paths are split at dots and resolved one level at a time, with each name searched
            // among the children of the element found before it. For example, "Pos.stVal" under
            // parent P first finds Pos among P's children, then stVal among Pos's children. A
            // missing level returns null at once.
            string[] aNames = sPath.Split('.');

            if (aNames.Length == 1)
            {
                // A single name is looked up directly under the given parent. An empty path splits
                // into one empty name, so it matches only a child whose Name is empty.
                iRetValue = cProject.Find(x => x.IDParent == guidParent && x.Name == sPath);
            }
            else
            {
                foreach (string sItem in aNames)
                {
                    iRetValue = cProject.Find(x => x.IDParent == guidParent && x.Name == sItem);
                    if (iRetValue != null)
                    {
                        guidParent = iRetValue.ID;
                    }
                    else
                    {
                        return null;
                    }
                }
            }

            return iRetValue;
        }

        /// <summary>
        /// Imports a project from an obsolete XML-document.
        /// </summary>
        /// <returns>Number of errors during the import.</returns>
        private int ReadObsoleteProject(XmlNode tnMainNode)
        {
            // Error count passed by reference through the server, device, node, object and
            // attribute readers. The DataSets, Reporting and GOOSE readers do not add to it.
            int iBugCnt = 0;
            xObsoleteProjectLoad = true;
            string sXMLVersion = string.Empty;
            string sGenerated = string.Empty;

            // Unlike the current format, Version and Generated are child elements here, not
            // attributes. Sections are read in file order. The DataSets, Reporting and GOOSE
            // readers look up folders that are created while the Server section is read, so Server
            // must come before them.
            foreach (XmlNode tnNodeLevel1 in tnMainNode.ChildNodes)
            {
                #region define XmlDocument

                if (tnNodeLevel1.Name.ToLower() == "Version".ToLower())
                {
                    sXMLVersion = tnNodeLevel1.InnerText;
                }
                else if (tnNodeLevel1.Name.ToLower() == C_XML_START_GENERATED.ToLower())
                {
                    sGenerated = tnNodeLevel1.InnerText;
                }

                else if (tnNodeLevel1.Name.ToLower() == C_XML_START_SERVER.ToLower())
                {
                    ReadObsolete_Server(tnNodeLevel1, ref iBugCnt);
                }
                else if (tnNodeLevel1.Name.ToLower() == "DataSets".ToLower())
                {
                    ReadObsolete_DataSet(tnNodeLevel1);
                }
                else if (tnNodeLevel1.Name.ToLower() == "Reporting".ToLower())
                {
                    ReadObsolete_Report(tnNodeLevel1);
                }
                else if (tnNodeLevel1.Name.ToLower() == "GOOSE".ToLower())
                {
                    ReadObsolete_GOOSE(tnNodeLevel1);
                }
                #endregion define XmlDocument
            }

            uiStatusBoxMain.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_INFO,
                CLanguageModel.GetText("sMsg_XML_ImportInfoDateVersion"), sGenerated, sXMLVersion);

            // Four fixed POU names are added to both generated-object lists after every
            // older-format import, on top of the names added while nodes and data sets were read.
            // Duplicates are not filtered.
            CGlobal.ElreviaGeneratedObject.ListOfPOUs.Add("IEC61850_SelectSubscriber");
            CGlobal.ElreviaGeneratedObject.ListOfPOUs.Add("IEC61850_Init_DataSet");
            CGlobal.ElreviaGeneratedObject.ListOfPOUs.Add("IEC61850_LogicalDeviceFB");
            CGlobal.ElreviaGeneratedObject.ListOfPOUs.Add("IEC61850_Server");

            CGlobal.LastElreviaGeneratedObject.ListOfPOUs.Add("IEC61850_SelectSubscriber");
            CGlobal.LastElreviaGeneratedObject.ListOfPOUs.Add("IEC61850_Init_DataSet");
            CGlobal.LastElreviaGeneratedObject.ListOfPOUs.Add("IEC61850_LogicalDeviceFB");
            CGlobal.LastElreviaGeneratedObject.ListOfPOUs.Add("IEC61850_Server");

            return iBugCnt;
        }

        /// <summary>
        /// Imports the Server node from an obsolete XML-document.
        /// </summary>
        private void ReadObsolete_Server(XmlNode tnMainNode, ref int iBugCnt)
        {
            // The server is added as a root element (parent Guid.Empty) before its properties are
            // loaded. Each child element then sets one property, and unknown element names are
            // ignored.
            CServer cServer = new CServer();
            CGlobal.cServerProject.AddElement(Guid.Empty, cServer);
            cServer.GetMyProperties(CGlobal.ENUM_61850_TARGET.Server);

            foreach (XmlNode tnNodeLevel1 in tnMainNode.ChildNodes)
            {
                switch (tnNodeLevel1.Name)
                {
                    #region Server - ServerName
                    case "sServerName":
                        // The name passes through CGlobal.CheckELREVIAKeyWords, and the checked
                        // result is used for Name, the ServerName property and the display text
                        // alike.
                        cServer.Name = CGlobal.CheckELREVIAKeyWords(tnNodeLevel1.InnerText);
                        cServer.SetProperty("ServerName", cServer.Name);
                        cServer.Text = cServer.Name;
                        break;
                    #endregion

                    #region Server - IP
                    case "sIP":
                        cServer.SetProperty("ServerIPAdress", tnNodeLevel1.InnerText);
                        break;
                    #endregion

                    #region Server - Subnetmask
                    case "sSubnetmask":
                        cServer.SetProperty("ServerSubnetmask", tnNodeLevel1.InnerText);
                        break;
                    #endregion

                    #region Server - Gateway
                    case "sGateyway":
                        cServer.SetProperty("ServerGateway", tnNodeLevel1.InnerText);
                        break;
                    #endregion

                    #region Server - MaxClients
                    case "sMaxClients":
                        if (CGlobal.IsNumeric(tnNodeLevel1.InnerText))
                        {
                            // The stored connection count is one less than the file value, capped
                            // at 4. For example, "3" becomes 2 and "10" becomes 4. Non-numeric
                            // text is skipped.
                            int iCnt = Math.Min(4, Convert.ToInt32(tnNodeLevel1.InnerText) - 1);
                            cServer.SetProperty("ServerClientConnCount", iCnt.ToString());
                        }
                        break;
                    #endregion

                    #region Server - ClockSync
                    case "sClockSync":
                        // The file stores the time sync mode as its description text, and the enum
                        // entry with that description supplies the ID stored in ServerTimeSync. An
                        // unknown description, or a missing ENUM_TimeSync enum, leaves the
                        // property unchanged.
                        CPropertyModel.CEnum cEnum = CPropertyModel.GetEnum("ENUM_TimeSync");
                        if (cEnum != null)
                        {
                            CPropertyModel.CEnumItem eItem = cEnum.Entries.Find(x => x.Description == tnNodeLevel1.InnerText);
                            if (eItem != null)
                            {
                                cServer.SetProperty("ServerTimeSync", eItem.ID.ToString());
                            }
                        }
                        break;
                    #endregion

                    #region Server - KeepAlive
                    case "KeepAlive":
                        cServer.SetProperty("KeepAliveTime", tnNodeLevel1.InnerText);
                        break;
                    #endregion

                    #region Server - AllowedIPX
                    case "sAllowedIP_01":
                        cServer.SetProperty("ClientIP1", tnNodeLevel1.InnerText);
                        break;
                    case "sAllowedIP_02":
                        cServer.SetProperty("ClientIP2", tnNodeLevel1.InnerText);
                        break;
                    case "sAllowedIP_03":
                        cServer.SetProperty("ClientIP3", tnNodeLevel1.InnerText);
                        break;
                    case "sAllowedIP_04":
                        cServer.SetProperty("ClientIP4", tnNodeLevel1.InnerText);
                        break;
                    case "sAllowedIP_05":
                        cServer.SetProperty("ClientIP5", tnNodeLevel1.InnerText);
                        break;
                    #endregion

                    #region Server - Tasks
                    case "sTask1_Prio":
                        // The task named like C_XML_START_SERVER receives the first task's
                        // priority and interval. A non-numeric priority makes Convert.ToInt32
                        // throw, which ReadProject's catch turns into a failed import.
                        if (CGlobal.ListOfTasks.Exists(x => x.Name == C_XML_START_SERVER))
                        {
                            CGlobal.ListOfTasks.Find(x => x.Name == C_XML_START_SERVER).Priority = Convert.ToInt32(tnNodeLevel1.InnerText);
                        }
                        break;
                    case "sTask2_Prio":
                        // The second task's priority is only kept as raw text in the static
                        // sObsoletePrio.
                        sObsoletePrio = tnNodeLevel1.InnerText;
                        break;
                    case "sTask1_Interval":
                        if (CGlobal.ListOfTasks.Exists(x => x.Name == C_XML_START_SERVER))
                        {
                            // The millisecond value is wrapped in a time literal; for example,
                            // "20" becomes "T#20ms".
                            CGlobal.ListOfTasks.Find(x => x.Name == C_XML_START_SERVER).Interval = "T#" + tnNodeLevel1.InnerText + "ms";
                        }
                        break;
                    #endregion

                    #region Server - TimeSNTP-Parameter
                    case "sClockSync_Property_01":
                        // The meaning of the first two clock sync values depends on
                        // ServerTimeSync. With "0" or "1" they are time zone and daylight saving
                        // values, written to both the IPC and the 8xx property. Otherwise they are
                        // IO addresses. The property is read at this point, so sClockSync must
                        // appear earlier in the file for this choice to take effect.
                        if (cServer.GetPropertyValueByName("ServerTimeSync") == "0" ||
                            cServer.GetPropertyValueByName("ServerTimeSync") == "1")
                        {
                            cServer.SetProperty("ServerTimezoneIPC", tnNodeLevel1.InnerText);
                            cServer.SetProperty("ServerTimezone8xx", tnNodeLevel1.InnerText);
                        }
                        else
                        {
                            cServer.SetProperty("ServerTimeIOAdr_In", tnNodeLevel1.InnerText);
                        }
                        break;
                    case "sClockSync_Property_02":
                        if (cServer.GetPropertyValueByName("ServerTimeSync") == "0" ||
                            cServer.GetPropertyValueByName("ServerTimeSync") == "1")
                        {
                            cServer.SetProperty("ServerDLSModeIPC", tnNodeLevel1.InnerText);
                            cServer.SetProperty("ServerDLSMode8xx", tnNodeLevel1.InnerText);
                        }
                        else
                        {
                            cServer.SetProperty("ServerTimeIOAdr_Out", tnNodeLevel1.InnerText);
                        }
                        break;
                    case "sClockSync_Property_03":
                        cServer.SetProperty("ServerNTPSrvAdr", tnNodeLevel1.InnerText);
                        break;
                    case "sClockSync_Property_04":
                        // Update time and timeout are stored as time literals in minutes and
                        // milliseconds. For example, "5" gives "t#5m" and "500" gives "t#500ms".
                        cServer.SetProperty("ServerNTPUpdateTime", "t#" + tnNodeLevel1.InnerText + "m");
                        break;
                    case "sClockSync_Property_05":
                        cServer.SetProperty("ServerNTPTimeout", "t#" + tnNodeLevel1.InnerText + "ms");
                        break;
                    #endregion

                    #region Logical Device
                    case "LogicalDevice":
                        ReadObsolete_Device(cServer, tnNodeLevel1, ref iBugCnt);
                        break;
                    #endregion
                }
            }
        }

        /// <summary>
        /// Imports Logical Device node from an obsolete XML-document.
        /// </summary>
        /// <param name="iParent">Parent ElreVia element.</param>
        /// <param name="tnMainNode">XmlNode for ElreVia element.</param>
        /// <param name="iBugCnt">Reference to sum up errors during importing an opbsolete project.</param>
        private void ReadObsolete_Device(IBaseElement iParent, XmlNode tnMainNode, ref int iBugCnt)
        {
            // Each LogicalDevice element becomes a CLogicalDevice under the given server, and its
            // LogicalNode children are read into it in file order.
            CLogicalDevice cLDevice = new CLogicalDevice();
            CGlobal.cServerProject.AddElement(iParent.ID, cLDevice);
            cLDevice.GetMyProperties(CGlobal.ENUM_61850_TARGET.Server);

            foreach (XmlNode tnNodeLevel1 in tnMainNode.ChildNodes)
            {
                switch (tnNodeLevel1.Name)
                {
                    case "sDeviceName":
                        cLDevice.Name = CGlobal.CheckELREVIAKeyWords(tnNodeLevel1.InnerText);
                        cLDevice.Text = cLDevice.Name;
                        cLDevice.SetProperty("LogicalDeviceName", cLDevice.Name);
                        break;
                    case "LogicalNode":
                        ReadObsolete_LNode(cLDevice, tnNodeLevel1, ref iBugCnt);
                        break;
                }
            }
        }

        private void ReadObsolete_LNode(IBaseElement iParent, XmlNode tnMainNode, ref int iBugCnt)
        {
            // Each LogicalNode element becomes a CLogicalNode under the device. Name, instance and
            // prefix are taken only when non-empty, and both spellings of the instance and prefix
            // element names are accepted.
            CLogicalNode cLN = new CLogicalNode();
            CGlobal.cServerProject.AddElement(iParent.ID, cLN);
            cLN.GetMyProperties(CGlobal.ENUM_61850_TARGET.Server);

            foreach (XmlNode tnNodeLevel1 in tnMainNode.ChildNodes)
            {
                switch (tnNodeLevel1.Name)
                {
                    case "NodeText":
                        // NodeText only adds a POU name, "IEC61850_" plus the text, to both
                        // generated-object lists; it does not set the node's own text.
                        CGlobal.ElreviaGeneratedObject.ListOfPOUs.Add("IEC61850_" + tnNodeLevel1.InnerText);
                        CGlobal.LastElreviaGeneratedObject.ListOfPOUs.Add("IEC61850_" + tnNodeLevel1.InnerText);
                        break;

                    case "NodeName":
                        if (!string.IsNullOrEmpty(tnNodeLevel1.InnerText))
                        {
                            cLN.Name = tnNodeLevel1.InnerText;
                            cLN.SetProperty("LogicalDeviceName", tnNodeLevel1.InnerText);

                            // An LLN0 node loses the properties it just loaded and gets DataSets,
                            // Reports and GOOSE folders. ReadObsolete_DataSet, ReadObsolete_Report
                            // and ReadObsolete_GOOSE later find these folders by type, each taking
                            // the first match in the server project.
                            if (cLN.Name == "LLN0")
                            {
                                cLN.IsLLN0 = true;
                                cLN.Properties.Clear();
                                CFolderDataSet cFdDS = new CFolderDataSet();
                                cFdDS.Name = "DataSets";
                                cFdDS.Text = cFdDS.Name;
                                CGlobal.cServerProject.AddElement(cLN.ID, cFdDS);

                                CFolderReport cFdRp = new CFolderReport();
                                cFdRp.Name = "Reports";
                                cFdRp.Text = cFdRp.Name;
                                CGlobal.cServerProject.AddElement(cLN.ID, cFdRp);

                                CFolderGoose cFdgse = new CFolderGoose();
                                cFdgse.Name = "GOOSE";
                                cFdgse.Text = cFdgse.Name;
                                CGlobal.cServerProject.AddElement(cLN.ID, cFdgse);
                            }

                            // Option, description and group are copied from the model's logical
                            // node class of the same name. An unknown class name leaves them as
                            // the constructor set them.
                            List<CLogicalNode> aCLogicalNodeClasses = C61850Model.GetLogicalNodes();
                            CLogicalNode cLN1 = aCLogicalNodeClasses.Find(x => x.Name == cLN.Name);
                            if (cLN1 != null)
                            {
                                cLN.Option = cLN1.Option;
                                cLN.Description = cLN1.Description;
                                cLN.Group = cLN1.Group;
                            }
                        }
                        break;

                    case "sLNIndex":
                    case "NodeInstanz":
                        if (!string.IsNullOrEmpty(tnNodeLevel1.InnerText))
                        {
                            cLN.Instance = tnNodeLevel1.InnerText;
                            cLN.SetProperty("LogicalNodeInstance", tnNodeLevel1.InnerText);
                        }
                        break;

                    case "sLNPraefix":
                    case "NodePraefix":
                        if (!string.IsNullOrEmpty(tnNodeLevel1.InnerText))
                        {
                            cLN.Prefix = tnNodeLevel1.InnerText;
                            cLN.SetProperty("LogicalNodePrefix", tnNodeLevel1.InnerText);
                        }
                        break;

                    case "DataObject":
                        ReadObsolete_DataObject(cLN, tnNodeLevel1, ref iBugCnt);
                        break;
                }
            }
            // The display text is prefix + name + instance, leaving out the instance for LLN0. For
            // example, prefix "Q1", name "XCBR" and instance "2" give "Q1XCBR2", while LLN0 with
            // no prefix gives "LLN0".
            cLN.Text = cLN.Prefix + cLN.Name + ((cLN.Name == "LLN0") ? string.Empty : cLN.Instance.ToString());
        }

        /// <summary>
        /// Imports the Data Object from an obsolete XML-document.
        /// </summary>
        private void ReadObsolete_DataObject(IBaseElement iParent, XmlNode tnMainNode, ref int iBugCnt)
        {
            // The candidate data objects come from the model for the parent logical node and the
            // current server edition. When there are none, the object cannot be matched, so one
            // error is counted and the element is skipped.
            List<CDataObject> cIncompleteDO = C61850Model.GetAllDataObjects((CLogicalNode)iParent, CGlobal.sServerEdition);
            if (cIncompleteDO.Count == 0)
            {
                uiStatusBoxMain.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR,
                    "Import error: Logical Node '" + (CLogicalNode)iParent + "' not found.");
                iBugCnt++;
                return;
            }

            // Until an ObjectName child is read, DO is a fresh object that is not in the project,
            // so an InstanzNr or CDC value that comes before it does not reach the tree.
            CDataObject DO = new CDataObject();

            foreach (XmlNode tnNodeLevel1 in tnMainNode.ChildNodes)
            {
                switch (tnNodeLevel1.Name)
                {
                    case "ObjectName":
                        // The matching model object is cloned, and the clone gets server
                        // properties and is added under the logical node. An unknown name counts
                        // one error and stops reading this element.
                        DO = cIncompleteDO.Find(x => x.Name == tnNodeLevel1.InnerText);

                        // For these names the method returns before anything is added, so neither
                        // the object nor its attribute children are imported, and no error is
                        // counted.
                        if (tnNodeLevel1.InnerText == "CalcExp" || tnNodeLevel1.InnerText == "CalcStr" ||
                            tnNodeLevel1.InnerText == "CalcMthd" || tnNodeLevel1.InnerText == "CalcPer" ||
                            tnNodeLevel1.InnerText == "CalcSrc")
                        {
                            // für Calc-Validierung wurden die Datenattribute laufender Nummern angehängt
                            return;
                        }

                        if (DO != null)
                        {
                            DO = DO.Clone() as CDataObject;
                            DO.GetMyProperties(CGlobal.ENUM_61850_TARGET.Server);
                            CGlobal.cServerProject.AddElement(iParent.ID, DO);
                        }
                        else
                        {
                            uiStatusBoxMain.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR,
                                "Import error: Object '" + tnNodeLevel1.InnerText + "' not found.");
                            iBugCnt++;
                            return;
                        }
                        break;

                    case "InstanzNr":
                        // InstanzNr must be numeric, since Convert.ToInt32 otherwise throws and
                        // ends the whole import through ReadProject's catch.
                        DO.Instance = Convert.ToInt32(tnNodeLevel1.InnerText);
                        break;

                    case "CDC":
                        DO.CDC = tnNodeLevel1.InnerText;
                        break;

                    case "DataAttributes":
                        // The data object's CDC selects the attribute templates for its
                        // DataAttributes child, so CDC must come before DataAttributes in the
                        // file.
                        ReadObsolete_DataAttribute(DO, tnNodeLevel1, DO.CDC, ref iBugCnt);
                        break;
                }
            }
            DO.Text = DO.GetName();
        }

        private void ReadObsolete_DataAttribute(IBaseElement iParent, XmlNode tnMainNode, string sCDC, ref int iBugCnt)
        {
            // Reads one DataAttributes element into a data attribute under iParent, recursing for
            // nested DataAttributes. sCDC selects the candidate templates: it is the data object's
            // CDC at the top level and the parent attribute's BasicType below that. The function
            // constraint is inherited from a parent attribute.
            bool bAutoDeclare = false;
            int iArrCnt = 0;
            string sFC = String.Empty;
            if (iParent.GetType() == typeof(CDataAttribute))
            {
                sFC = ((CDataAttribute)iParent).FC;
            }

            List<CDataAttribute> cIncompleteDA = C61850Model.GetDataAttributes(sCDC);
            // An empty template list is accepted when sCDC is a basic 61850 type, so leaf types
            // pass. Otherwise one error is counted and the element is skipped.
            if (cIncompleteDA.Count == 0 && !CGlobal.Check61850Type(sCDC))
            {
                uiStatusBoxMain.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR,
                    "Import error: CDC '" + sCDC + "' not found.");
                iBugCnt++;
                return;
            }

            CDataAttribute DA = new CDataAttribute();
            bAutoDeclare = false;

            foreach (XmlNode tnNodeLevel1 in tnMainNode.ChildNodes)
            {
                switch (tnNodeLevel1.Name)
                {
                    case "AttributeName":
                        // An attribute name with no matching template ends this element silently,
                        // without counting an error.
                        DA = cIncompleteDA.Find(x => x.Name == tnNodeLevel1.InnerText);
                        if (DA == null)
                        {
                            return;
                        }

                        #region Setze GetMyPropertysTemplateName für die nachfolgenden SubAttribute
                        // The template name is written onto the model template itself before it is
                        // cloned. A template without one takes the name of the nearest ancestor
                        // attribute that has one, through GetPropertyTemplateName, so nested
                        // sub-attributes share that property template.
                        if (string.IsNullOrEmpty(DA.PropertyTemplateName))
                        {
                            DA.PropertyTemplateName = GetPropertyTemplateName(iParent);
                        }
                        #endregion Setze GetMyPropertysTemplateName für die nachfolgenden SubAttribute

                        DA = DA.Clone() as CDataAttribute;
                        // With a data object parent that has an EnumName, a conditionally typed
                        // attribute takes that enum as its basic type. With an attribute parent,
                        // an attribute with no access setting inherits the parent's access.
                        if (iParent.GetType() == typeof(CDataObject))
                        {
                            if (DA.ConditionalType && !string.IsNullOrEmpty(((CDataObject)iParent).EnumName))
                            {
                                //Check IED preferences for ENUM Data Attribute
                                DA.BasicType = ((CDataObject)iParent).EnumName;
                            }
                        }
                        else if (iParent.GetType() == typeof(CDataAttribute))
                        {
                            if (DA.Access == CGlobal.ENUM_61850_ATTR_ACCESS.None)
                            {
                                DA.Access = ((CDataAttribute)iParent).Access; //Obsolete, when Array of Array
                            }
                        }
                        DA.GetMyProperties(CGlobal.ENUM_61850_TARGET.Server);
                        // An attribute without its own FC takes the parent attribute's FC; at the
                        // top level sFC is empty.
                        DA.FC = string.IsNullOrEmpty(DA.FC) ? sFC : DA.FC;  //Obsolete, when Array of Array
                        CGlobal.cServerProject.AddElement(iParent.ID, DA);

                        // For an AnalogueValue, only its first sub-attribute is imported. The loop
                        // clones that one, adds it below the value, clears the value's properties
                        // and points DA at the clone. Later init value, variable and trigger
                        // settings therefore land on the sub-attribute. With no sub-attributes, DA
                        // stays the value itself.
                        if (DA.BasicType == "AnalogueValue")
                        {
                            #region Analog Wert muss zusätzlich als SubAttribut mit 'mag' vorhanden sein
                            // egal ob Report, Monitoring oder GOOSE
                            DA.SetText_Server(CGlobal.cServerProject);
                            foreach (CDataAttribute saDA in DA.SubAttributesRef)
                            {
                                CDataAttribute DA2 = (CDataAttribute)saDA.Clone();
                                DA2.PropertyTemplateName = DA.PropertyTemplateName;
                                DA2.FC = DA.FC;
                                DA2.GetMyProperties(CGlobal.ENUM_61850_TARGET.Server);
                                CGlobal.cServerProject.AddElement(DA.ID, DA2);
                                DA2.SetText_Server(CGlobal.cServerProject);
                                DA.Properties.Clear();
                                DA = DA2;
                                break;
                            }
                            #endregion Analog Wert muss zusätzlich mit 'mag' vorhanden sein
                        }
                        break;

                    case "sMonitoringInitValue":
                        #region Initwert
                        // egal ob Report, Monitoring oder GOOSE
                        CProperty pInit = DA.GetPropertyByName("Server_Attribute_Initvalue");
                        if (pInit == null)	//Obsolete path
                        {
                            pInit = DA.GetPropertyByName("Server_Attribute_ArrayCount");
                        }
                        if (pInit == null)
                        {
                            break;
                        }

                        // The file value is normalised by type. For BOOLEAN, "true" in any case or
                        // "1" becomes "1", and anything else becomes "0". For an enum, the text is
                        // taken only if an entry has that ID; for example, "2" needs an entry with
                        // ID 2. Any other type takes the text unchanged.
                        if (pInit.Value.Type == "BOOLEAN")
                        {
                            pInit.Value.Value = (tnNodeLevel1.InnerText.ToUpper() == "TRUE" || tnNodeLevel1.InnerText == "1") ? "1" : "0";
                        }
                        else if (pInit.Value.ReferencedEnum != null)
                        {
                            List<CPropertyModel.CEnumItem> cEItem = pInit.Value.ReferencedEnum.Entries;
                            if (cEItem.Exists(x => x.ID.ToString() == tnNodeLevel1.InnerText))
                            {
                                pInit.Value.Value = tnNodeLevel1.InnerText;
                            }
                        }
                        else
                        {
                            pInit.Value.Value = tnNodeLevel1.InnerText;
                        }
                        #endregion Initwert
                        break;

                    case "sMonitoringVar":
                        #region ObjectVariable
                        // nur für Monitoring
                        if (DA.Properties.Exists(x => x.Name == "Server_ObjectVariable"))
                        {
                            // The variable is set only if the attribute has a
                            // Server_ObjectVariable property, so an attribute whose template lacks
                            // it ignores the value.
                            DA.SetProperty("Server_ObjectVariable", CGlobal.CheckELREVIAKeyWords(tnNodeLevel1.InnerText));
                        }
                        #endregion

                        break;
                    case "sMonitoringAutoDeclare":
                        #region ObjectVariable-AutoDeclare
                        // nur für Monitoring
                        CProperty pOVAutoDeclare = DA.GetPropertyByName("Server_ObjectVariable");
                        if (pOVAutoDeclare == null)
                        {
                            break;
                        }
                        // When the variable property has no AutoDeclare flag of its own, a
                        // separate AutoDeclare property at the same horizontal position must
                        // exist, or the value is ignored. The stored flag is true only for the
                        // text TRUE, in any case.
                        if (!pOVAutoDeclare.Value.AutoDeclare)
                        {
                            CProperty pOVAutoDeclareValue = DA.Properties.Find(x => x.Name == "AutoDeclare" && x.Position.Horizontal == pOVAutoDeclare.Position.Horizontal);
                            if (pOVAutoDeclareValue == null)
                            {
                                break;
                            }
                        }
                        pOVAutoDeclare.Value.AutoDeclareValue = tnNodeLevel1.InnerText.ToUpper() == "TRUE";
                        #endregion ObjectVariable-AutoDeclare
                        break;

                    case "sControlVar":	 //只有report用的到control var。
                        #region ControlVar
                        // nur für Reporting von Attributen
                        if (DA.Properties.Exists(x => x.Name == "Server_ObjectVariable") &&
                            !string.IsNullOrEmpty(tnNodeLevel1.InnerText))
                        {
                            // A control variable is taken only when the object variable is still
                            // empty, so an earlier sMonitoringVar wins. Only when it is taken does
                            // bAutoDeclare let a later sControlAutoDeclare apply.
                            if (string.IsNullOrEmpty(DA.Properties.Find(x => x.Name == "Server_ObjectVariable").Value.Value))
                            {
                                DA.SetProperty("Server_ObjectVariable", CGlobal.CheckELREVIAKeyWords(tnNodeLevel1.InnerText));
                                bAutoDeclare = true;
                            }
                        }
                        #endregion ControlVar
                        break;
                    case "sControlAutoDeclare":	//只有report用的到control var。
                        #region ControlVar-AutoDeclare
                        // nur für Reporting von Attributen
                        if (bAutoDeclare)
                        {
                            CProperty pCtlVar = DA.GetPropertyByName("Server_ObjectVariable");
                            if (pCtlVar == null)
                            {
                                break;
                            }
                            if (!pCtlVar.Value.AutoDeclare)
                            {
                                CProperty pCtlVarAutoDeclare = DA.Properties.Find(x => x.Name == "AutoDeclare" && x.Position.Horizontal == pCtlVar.Position.Horizontal);
                                if (pCtlVarAutoDeclare == null)
                                {
                                    break;
                                }
                            }
                            pCtlVar.Value.AutoDeclareValue = tnNodeLevel1.InnerText.ToUpper() == "TRUE";
                        }
                        #endregion ControlVar-AutoDeclare
                        break;

                    case "AttributeTrgOpt":
                        #region TrgOpt
                        // The trigger option text is matched case-insensitively against three
                        // values and stored as the index of the matching ENUM_TriggerOption entry.
                        // Any other text leaves the property unchanged.
                        if (tnNodeLevel1.InnerText.ToLower() == "dchg")
                        { 
                            #region Dchg
                            // egal ob Report, Monitoring oder GOOSE
                            DA.SetProperty("Server_Attribute_TriggerOption", CPropertyModel.GetEnumIndex("Dchg", "ENUM_TriggerOption").ToString());
                            #endregion Dchg
                        }
                        else if (tnNodeLevel1.InnerText.ToLower() == "qchg")
                        {
                            #region Qchg
                            // egal ob Report, Monitoring oder GOOSE
                            DA.SetProperty("Server_Attribute_TriggerOption", CPropertyModel.GetEnumIndex("Qchg", "ENUM_TriggerOption").ToString());
                            #endregion Dchg
                        }
                        else if (tnNodeLevel1.InnerText.ToLower() == "dupd")
                        {
                            #region Dupd
                            // egal ob Report, Monitoring oder GOOSE
                            DA.SetProperty("Server_Attribute_TriggerOption", CPropertyModel.GetEnumIndex("Dupd", "ENUM_TriggerOption").ToString());
                            #endregion Dchg
                        }

                        break;
                        #endregion TrgOpt

                    case "DataAttributes":
                        // Nested DataAttributes of an array attribute become indexed elements,
                        // with iArrCnt counting the array's DataAttributes children; for example,
                        // three such children get ArrayIx 0, 1 and 2. Other attributes recurse
                        // with their BasicType as the template key. Afterwards the attribute's own
                        // properties are cleared, leaving the values on its children.
                        if (DA.AttributeType == CGlobal.ENUM_ATTRIBUTE_TYPE.Array)
                        {
                            AddArrayAttribute(DA, tnNodeLevel1, iArrCnt++, ref iBugCnt);
                        }
                        else
                        {
                            ReadObsolete_DataAttribute(DA, tnNodeLevel1, DA.BasicType, ref iBugCnt);
                        }
                        DA.Properties.Clear();
                        break;
                }
            }

            // Text and function block name are set on DA as it stands at the end, which after an
            // AnalogueValue is the sub-attribute. If no AttributeName was read, DA is the fresh
            // object that was never added.
            DA.SetText_Server(CGlobal.cServerProject);
            DA.SetFBName(CGlobal.cServerProject, CGlobal.ENUM_61850_TARGET.Server);
        }

        /// <summary>
        /// Imports the Dataset node from an obsolete XML-document.
        /// </summary>
        private void ReadObsolete_DataSet(XmlNode tnMainNode)
        {
            #region DataSets
            // Data sets go into the first CFolderDataSet of the server project, which exists only
            // after an LLN0 node has been read. Without one, cFDS is null and the import fails
            // through ReadProject's catch.
            CFolderDataSet cFDS = CGlobal.cServerProject.Find(x => x.GetType() == typeof(CFolderDataSet)) as CFolderDataSet;
            cFDS.GetMyProperties(CGlobal.ENUM_61850_TARGET.Server);

            bool bMaxDS = false;
            foreach (XmlNode tnNodeLevel1 in tnMainNode.ChildNodes)
            {
                if (tnNodeLevel1.Name == "DynamicDataSets")
                {
                    //obsolete
                }
                else if (tnNodeLevel1.Name == "DataSet")
                {
                    // Data set elements beyond C_SERVER_MAX_DATASETS are skipped, and one warning
                    // is shown at the end, whatever the number skipped.
                    if (CGlobal.cServerProject.GetChildNodes(cFDS.ID).Count >= CGlobal.C_SERVER_MAX_DATASETS)
                    {
                        //max 20 DS
                        bMaxDS = true;
                        continue;
                    }

                    // The limit is checked once per DataSet element, but each child of that
                    // element creates its own CDataSet, so one element with several children can
                    // add more than one data set.
                    foreach (XmlNode tnNodeLevel2 in tnNodeLevel1.ChildNodes)
                    {
                        CDataSet cDS = new CDataSet();
                        cDS.GetMyProperties(CGlobal.ENUM_61850_TARGET.Server);
                        CGlobal.cServerProject.AddElement(cFDS.ID, cDS);
                        foreach (XmlNode tnNodeLevel3 in tnNodeLevel2.ChildNodes)
                        {
                            switch (tnNodeLevel3.Name)
                            {
                                case "Name":
                                    // Only the part after the first dot is used. For example,
                                    // "LD0.DS1" gives data set DS1 and POU IEC61850_DS1. A name
                                    // without a dot leaves the data set unnamed and adds no POU.
                                    string[] aNames = tnNodeLevel3.InnerText.Split('.');
                                    if (aNames.Length > 1)
                                    {
                                        cDS.Name = CGlobal.CheckELREVIAKeyWords(aNames[1]);
                                        cDS.Text = cDS.Name;
                                        cDS.SetProperty("DataSetName", cDS.Name);
                                        CGlobal.ElreviaGeneratedObject.ListOfPOUs.Add("IEC61850_" + aNames[1]);
                                        CGlobal.LastElreviaGeneratedObject.ListOfPOUs.Add("IEC61850_" + aNames[1]);
                                    }
                                    break;
                                case "Entry":
                                    // Each Entry becomes a CDataSetEntry under the data set. Its
                                    // fields later let CreateSubscriberList resolve the referenced
                                    // element through GetDSObject.
                                    CDataSetEntry cDSEntry = new CDataSetEntry();
                                    CGlobal.cServerProject.AddElement(cDS.ID, cDSEntry);
                                    foreach (XmlNode tnNodeLevel4 in tnNodeLevel3.ChildNodes)
                                    {
                                        switch (tnNodeLevel4.Name)
                                        {
                                            case "ReferenceName":
                                                cDSEntry.Name = tnNodeLevel4.InnerText;
                                                cDSEntry.Text = cDSEntry.Name;
                                                break;
                                            case "LogicalDeviceName":
                                                cDSEntry.LogicalDeviceInstance = tnNodeLevel4.InnerText;
                                                break;
                                            case "LogicalNodeName":
                                                break;
                                            case "DataObjectName":
                                                cDSEntry.DOName = tnNodeLevel4.InnerText;
                                                break;
                                            case "FunctionalConstraint":
                                                cDSEntry.FC = tnNodeLevel4.InnerText;
                                                break;
                                            case "DataAttrName":
                                                // "$$" separators are turned into dots, so "mag$$f"
                                                // becomes "mag.f", matching the dot paths that
                                                // GetDSElement splits.
                                                cDSEntry.DAName = tnNodeLevel4.InnerText.Replace("$$", ".");
                                                break;
                                            case "LNClassName":
                                                cDSEntry.LogicalNodeClass = tnNodeLevel4.InnerText;
                                                break;
                                            case "LNInstanz":
                                                // The instance is dropped for LLN0. This works only
                                                // when LNClassName comes before LNInstanz in the
                                                // entry, because the class is checked at this point.
                                                cDSEntry.LogicalNodeInstance = (cDSEntry.LogicalNodeClass == "LLN0") ? string.Empty : tnNodeLevel4.InnerText;
                                                break;
                                            case "LNPrefix":
                                                cDSEntry.LogicalNodePrefix = tnNodeLevel4.InnerText;
                                                break;
                                            case "MMSText":
                                                // An MMS text ending in "$$f" adds a trailing ".f"
                                                // to the attribute name, the entry name and the
                                                // text. For example, DAName "mag" becomes "mag.f".
                                                if (tnNodeLevel4.InnerText.EndsWith("$$f"))
                                                {
                                                    cDSEntry.DAName += ".f";
                                                    cDSEntry.Name += ".f";
                                                    cDSEntry.Text += ".f";
                                                }
                                                break;
                                        }
                                    }
                                    break;
                            }
                        }
                    }
                }
            }
            if (bMaxDS)
            {
                uiStatusBoxMain.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_WARNING, CLanguageModel.GetText("sMsg_XML_Import_MaxDS"), CGlobal.C_SERVER_MAX_DATASETS.ToString());
            }
            #endregion
        }

        /// <summary>
        /// Imports the Report node from an obsolete XML-document.
        /// </summary>
        private void ReadObsolete_Report(XmlNode tnMainNode)
        {
            #region Report
            // Reports go into the first CFolderReport, created together with LLN0, under the same
            // precondition as data sets. Buffersize is a server-wide property, while each
            // ReportBlock becomes a CReport that is added before its fields are read.
            CFolderReport cFRpt = CGlobal.cServerProject.Find(x => x.GetType() == typeof(CFolderReport)) as CFolderReport;
            cFRpt.GetMyProperties(CGlobal.ENUM_61850_TARGET.Server);

            foreach (XmlNode tnNodeLevel1 in tnMainNode.ChildNodes)
            {
                if (tnNodeLevel1.Name == "Buffersize")
                {
                    CGlobal.cServerProject.GetServer().SetProperty("ReportBuffersize", tnNodeLevel1.InnerText);
                }
                else if (tnNodeLevel1.Name == "ReportBlock")
                {
                    #region ReportBlock
                    // ReportBlock
                    CReport cRpt = new CReport();
                    cRpt.GetMyProperties(CGlobal.ENUM_61850_TARGET.Server);
                    CGlobal.cServerProject.AddElement(cFRpt.ID, cRpt);
                    foreach (XmlNode tnNodeLevel2 in tnNodeLevel1.ChildNodes)
                    {
                        switch (tnNodeLevel2.Name)
                        {
                            case "Name":
                                // The checked name is used as both ReportName and ReportID.
                                cRpt.Name = CGlobal.CheckELREVIAKeyWords(tnNodeLevel2.InnerText);
                                cRpt.Text = cRpt.Name;
                                cRpt.SetProperty("ReportName", cRpt.Name);
                                cRpt.SetProperty("ReportID", cRpt.Name);
                                break;

                            case "Description":
                                cRpt.Description = tnNodeLevel2.InnerText;
                                cRpt.SetProperty("ReportDescription", tnNodeLevel2.InnerText);
                                break;

                            case "IntgPd":
                                cRpt.SetProperty("ReportIntegrityPeriod", tnNodeLevel2.InnerText);
                                break;

                            case "Buffered":
                                cRpt.SetProperty("ReportBuffered", (tnNodeLevel2.InnerText.ToUpper() == "TRUE") ? "1" : "0");
                                break;

                            case "BufferTime":
                                cRpt.SetProperty("ReportBufferTime", tnNodeLevel2.InnerText);
                                break;

                            case "ConfigRev":
                                cRpt.SetProperty("ReportConfigRevision", tnNodeLevel2.InnerText);
                                break;

                            case "DataSet":
                                // The report's data set is stored as an index into the list of all
                                // CDataSets in the server project, found by the name after the
                                // dot. For example, "LD0.DS2" with DS2 second in that list stores
                                // "1". No match leaves the property unset. A value without a dot
                                // ends the whole Reporting section, skipping the remaining fields
                                // and report blocks.
                                string[] aNames = tnNodeLevel2.InnerText.Split('.');
                                if (aNames.Length > 1)
                                {
                                    List<CDataSet> cDSL = CGlobal.cServerProject.GetElementsByType(typeof(CDataSet)).Cast<CDataSet>().ToList();
                                    int iIndex = cDSL.FindIndex(x => x.Name == aNames[1]);
                                    if (iIndex != -1)
                                    {
                                        cRpt.SetProperty("ReportDataSet", iIndex.ToString());
                                    }
                                }
                                else
                                {
                                    return;
                                }
                                break;

                            case "OptFields":
                                // A numeric OptFields value is unpacked into eight send-option
                                // flags, one for each bit position 1 to 8 as passed to
                                // CGlobal.GetBit. Non-numeric text leaves them unchanged. TrgOpt
                                // below is unpacked the same way into four trigger flags.
                                if (CGlobal.IsNumeric(tnNodeLevel2.InnerText))
                                {
                                    int iValue = Convert.ToInt32(tnNodeLevel2.InnerText);
                                    cRpt.SetProperty("ReportSendOptions_SeqNum", CGlobal.GetBit(iValue, 1) ? "1" : "0");
                                    cRpt.SetProperty("ReportSendOptions_TimeStamp", CGlobal.GetBit(iValue, 2) ? "1" : "0");
                                    cRpt.SetProperty("ReportSendOptions_ReasonForIncl", CGlobal.GetBit(iValue, 3) ? "1" : "0");
                                    cRpt.SetProperty("ReportSendOptions_DataSetName", CGlobal.GetBit(iValue, 4) ? "1" : "0");
                                    cRpt.SetProperty("ReportSendOptions_DataReference", CGlobal.GetBit(iValue, 5) ? "1" : "0");
                                    cRpt.SetProperty("ReportSendOptions_BufOvfl", CGlobal.GetBit(iValue, 6) ? "1" : "0");
                                    cRpt.SetProperty("ReportSendOptions_EntryID", CGlobal.GetBit(iValue, 7) ? "1" : "0");
                                    cRpt.SetProperty("ReportSendOptions_ConfigRev", CGlobal.GetBit(iValue, 8) ? "1" : "0");
                                }
                                break;

                            case "TrgOpt":
                                if (CGlobal.IsNumeric(tnNodeLevel2.InnerText))
                                {
                                    int iValue = Convert.ToInt32(tnNodeLevel2.InnerText);
                                    cRpt.SetProperty("ReportTrgOptions_Dchg", CGlobal.GetBit(iValue, 1) ? "1" : "0");
                                    cRpt.SetProperty("ReportTrgOptions_Qchg", CGlobal.GetBit(iValue, 2) ? "1" : "0");
                                    cRpt.SetProperty("ReportTrgOptions_Dupd", CGlobal.GetBit(iValue, 3) ? "1" : "0");
                                    cRpt.SetProperty("ReportTrgOptions_IntPrd", CGlobal.GetBit(iValue, 4) ? "1" : "0");
                                }
                                break;
                        }
                    }
                    #endregion ReportBlock
                }
            }
            #endregion Report
        }

        /// <summary>
        /// Imports the GOOSE node from an obsolete XML-document.
        /// </summary>
        private void ReadObsolete_GOOSE(XmlNode tnMainNode)
        {
            // bSubscribe is set only by a Subscriber child and is not reset between GooseBlock
            // elements, so a block without one inherits the previous block's value. bGoose is
            // reset for each block.
            bool bSubscribe = false;
            bool bGoose = false;
            #region GOOSE
            CFolderGoose cFGse = CGlobal.cServerProject.Find(x => x.GetType() == typeof(CFolderGoose)) as CFolderGoose;
            cFGse.GetMyProperties(CGlobal.ENUM_61850_TARGET.Server);

            foreach (XmlNode tnNodeLevel1 in tnMainNode.ChildNodes)
            {
                if (tnNodeLevel1.Name == "GooseBlock")
                {
                    #region Goose
                    bGoose = false;
                    #region Goose - new Item
                    // Each block builds a CGoose with a fresh CGSE communication parameter.
                    // Besides setting properties, the MAC and APPL_ID children add entries to its
                    // address list.
                    CGoose cGoose = new CGoose();
                    cGoose.ComParameter = new CGSE();
                    cGoose.GetMyProperties(CGlobal.ENUM_61850_TARGET.Server);
                    #endregion

                    foreach (XmlNode tnNodeLevel2 in tnNodeLevel1.ChildNodes)
                    {
                        switch (tnNodeLevel2.Name)
                        {
                            #region Goose - Name
                            case "Name":
                                cGoose.Name = CGlobal.CheckELREVIAKeyWords(tnNodeLevel2.InnerText);
                                cGoose.Text = cGoose.Name;
                                cGoose.SetProperty("GooseName", cGoose.Name);
                                break;
                            #endregion

                            #region Goose - Description
                            case "Description":
                                cGoose.Description = tnNodeLevel2.InnerText;
                                cGoose.SetProperty("GooseDescription", tnNodeLevel2.InnerText);
                                break;
                            #endregion

                            #region Goose - Goose-NdsCom
                            case "NdsCom":
                                cGoose.SetProperty("GooseNdsCom", tnNodeLevel2.InnerText);
                                break;
                            #endregion

                            #region Goose - GoID
                            case "ApplicationID":
                                cGoose.AppID = tnNodeLevel2.InnerText;
                                cGoose.SetProperty("GooseID", tnNodeLevel2.InnerText);
                                break;
                            #endregion

                            #region Goose - MaxTime
                            case "MaxTime":
                                cGoose.SetProperty("GooseMaxTime", tnNodeLevel2.InnerText);
                                break;
                            #endregion

                            #region Goose - MinTime
                            case "MinTime":
                                cGoose.SetProperty("GooseMinTime", tnNodeLevel2.InnerText);
                                break;
                            #endregion

                            #region Goose - ConfigRev
                            case "ConfigRev":
                                cGoose.ConfigRevision = tnNodeLevel2.InnerText;
                                cGoose.SetProperty("GooseConfigRevision", tnNodeLevel2.InnerText);
                                break;
                            #endregion

                            #region Goose Enable
                            case "Enable":
                                bGoose = (tnNodeLevel2.InnerText.ToUpper() == "TRUE");
                                break;
                            #endregion

                            #region Goose Subscribe
                            case C_XML_START_SUBSCRIBER:
                                bSubscribe = (tnNodeLevel2.InnerText.ToUpper() == "TRUE");
                                break;
                            #endregion

                            #region Goose - DataSet
                            // Subscriber must come before DataSet within the block for the
                            // subscription branch here to run. The data set index is found the
                            // same way as for reports.
                            case "DataSet":
                                cGoose.DataSet = tnNodeLevel2.InnerText;
                                string[] aNames = tnNodeLevel2.InnerText.Split('.');
                                if (aNames.Length > 1)
                                {
                                    List<CDataSet> cDSL = CGlobal.cServerProject.GetElementsByType(typeof(CDataSet)).Cast<CDataSet>().ToList();
                                    int iIndex = cDSL.FindIndex(x => x.Name == aNames[1]);
                                    if (iIndex != -1)
                                    {
                                        cGoose.SetProperty("GooseDataSet", iIndex.ToString());
                                    }

                                    // For a subscribed GOOSE, the entries are generated while the
                                    // GOOSE sits for a while in the server GOOSE folder. The
                                    // FC-sorted copy of the server project is built if it is
                                    // empty, and the subscriber list is created under the GOOSE's
                                    // ID. The GOOSE is then removed and detached (IDParent empty)
                                    // before it is placed at the end of the block.
                                    if (bSubscribe)
                                    {
                                        CGlobal.cServerProject.AddElement(cFGse.ID, cGoose);

                                        // sort up FC
                                        if (CGlobal.cServerProjectFCSort.Count == 0)
                                        {
                                            _cSortModel.SortConfigurationByFC(CGlobal.cServerProjectFCSort, CGlobal.cServerProject);
                                        }

                                        if (iIndex != -1)
                                        {
                                            CreateSubscriberList(cGoose, cDSL[iIndex]);
                                        }
                                        CGlobal.cServerProject.Remove(cGoose);
                                        cGoose.IDParent = Guid.Empty;
                                    }
                                }
                                else
                                {
                                    // A DataSet value without a dot ends the whole GOOSE section,
                                    // so neither this block nor any later block is added.
                                    return;
                                }
                                break;
                            #endregion

                            #region Goose - MAC
                            case "MAC":
                                cGoose.SetProperty("GooseDestMAC", tnNodeLevel2.InnerText);
                                cGoose.ComParameter.AddressList.Add(new CPType(Enum_PType.MAC_Address, tnNodeLevel2.InnerText));
                                break;
                            #endregion

                            #region Goose - VLAN
                            case "VLANActive":
                                cGoose.SetProperty("GooseVLAN", tnNodeLevel2.InnerText);
                                break;
                            #endregion

                            #region Goose - VLANID
                            case "VLAN_ID":
                                cGoose.SetProperty("GooseVLANID", tnNodeLevel2.InnerText);
                                break;
                            #endregion

                            #region Goose - VLANPrio
                            case "VLAN_PRIO":
                                cGoose.SetProperty("GooseVLANPrio", tnNodeLevel2.InnerText);
                                break;
                            #endregion

                            #region Goose - SourcePort
                            case "IPCPortX9":
                                // The source port is "1" only for the exact text "True"; unlike
                                // the other flags here, this comparison is case-sensitive.
                                cGoose.SetProperty("GooseSourcePort", (tnNodeLevel2.InnerText == "True") ? "1" : "0");
                                break;
                            #endregion

                            #region Goose - APPL_ID
                            case "APPL_ID":
                                cGoose.SetProperty("GooseAppID", tnNodeLevel2.InnerText);
                                cGoose.ComParameter.AddressList.Add(new CPType(Enum_PType.APPID, tnNodeLevel2.InnerText));
                                break;
                            #endregion

                            #region Goose - SubscriberList
                            case "GooseSubscriberRxListEntry":
                                if (bSubscribe)
                                {
                                    // Subscriber entries are created by the DataSet step, so they
                                    // can match only if DataSet came earlier in the block. An
                                    // entry is found by ReferenceName, built as the root server's
                                    // name followed by the file's reference, and then gets its
                                    // variable name and auto-declare flag.
                                    IBaseElement iServer = CGlobal.cServerProject.Find(x => x.IDParent == Guid.Empty);

                                    string sVarname = string.Empty;
                                    bool bAutoDeclare = false;
                                    string sRefName = string.Empty;
                                    foreach (XmlNode tnNodeLevel3 in tnNodeLevel2.ChildNodes)
                                    {
                                        if (tnNodeLevel3.Name == "ReferenceName")
                                        {
                                            sRefName = iServer.Name + tnNodeLevel3.InnerText;
                                        }
                                        else if (tnNodeLevel3.Name == "VarName")
                                        {
                                            sVarname = tnNodeLevel3.InnerText;
                                        }
                                        else if (tnNodeLevel3.Name == "AutoDeclare")
                                        {
                                            bAutoDeclare = (tnNodeLevel3.InnerText.ToUpper() == "TRUE");
                                        }
                                    }

                                    List<CSubscriberEntry> cLstSE = CGlobal.cSubscriberProject.GetElementsByTypeT<CSubscriberEntry>(typeof(CSubscriberEntry));
                                    CSubscriberEntry cSE = cLstSE.Find(x => x.ReferenceName == sRefName);
                                    if (cSE != null)
                                    {
                                        cSE.Varname = sVarname;
                                        cSE.AutoDeclare = bAutoDeclare;
                                    }
                                }
                                break;
                            #endregion
                        }
                    }

                    // A subscribed GOOSE goes into the subscriber project and, when enabled, a
                    // clone also goes into the server GOOSE folder. An unsubscribed GOOSE goes to
                    // the server only when enabled, and a disabled one is dropped.
                    if (bSubscribe)
                    {
                        CGlobal.cSubscriberProject.Add(cGoose);
                        if (bGoose)
                        {
                            CGlobal.cServerProject.AddElement(cFGse.ID, (CGoose)cGoose.Clone());
                        }
                    }
                    else
                    {
                        if (bGoose)
                        {
                            CGlobal.cServerProject.AddElement(cFGse.ID, cGoose);
                        }
                    }
                    #endregion
                }
            }
            #endregion
        }

        /// <summary>
        /// Imports the array attribute from an obsolete XML-document.
        /// </summary>
        /// <param name="cParent">Parent ElreVia element.</param>
        /// <param name="tnMainNode">XmlNode for ElreVia element.</param>
        /// <param name="iBugCnt">Reference to sum up errors during importing an opbsolete project.</param>
        private void AddArrayAttribute(CDataAttribute cParent, XmlNode tnMainNode, int iCnt, ref int iBugCnt)
        {
            // Builds one indexed element of an array attribute below cParent, recursing for nested
            // DataAttributes with the same index. The parent's properties are cleared before and
            // after, so the values stay on the indexed elements.
            cParent.Properties.Clear();
            CDataAttribute DA = null;
            List<CDataAttribute> cIncompleteDA = C61850Model.GetDataAttributes(cParent.BasicType);
            // The element type is accepted if the model has attribute templates for it, if it is a
            // basic 61850 type, or if it names a model enum. Otherwise one error is counted.
            if (cIncompleteDA.Count == 0 && !CGlobal.Check61850Type(cParent.BasicType) && !C61850Model.ExitsEnum(cParent.BasicType))
            {
                uiStatusBoxMain.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR,
                    "Import error: CDC '" + cParent.BasicType + "' not found.");
                iBugCnt++;
                return;
            }

            foreach (XmlNode tnNodeLevel1 in tnMainNode.ChildNodes)
            {
                #region New Protocol
                if (tnNodeLevel1.Name == "AttributeName")
                {
                    // If the parent is itself an array, the new element is a clone of the parent.
                    // Otherwise it is the template named by AttributeName, cloned and given the
                    // parent's FC. Either way it is marked ArrayIx with index iCnt and added under
                    // cParent; for example, the third DataAttributes child of an array arrives
                    // here with iCnt 2.
                    if (cParent.AttributeType == CGlobal.ENUM_ATTRIBUTE_TYPE.Array)
                    {
                        DA = cParent.Clone() as CDataAttribute;
                    }
                    else
                    {
                        DA = cIncompleteDA.Find(x => x.Name == tnNodeLevel1.InnerText);
                        if (DA == null)
                        {
                            return;
                        }

                        #region Setze GetMyPropertysTemplateName für die nachfolgenden SubAttribute
                        if (string.IsNullOrEmpty(DA.PropertyTemplateName))
                        {
                            DA.PropertyTemplateName = GetPropertyTemplateName(cParent);
                        }
                        #endregion Setze GetMyPropertysTemplateName für die nachfolgenden SubAttribute

                        DA = DA.Clone() as CDataAttribute;
                        DA.FC = cParent.FC;
                    }

                    DA.ArrayIx = iCnt;
                    DA.AttributeType = CGlobal.ENUM_ATTRIBUTE_TYPE.ArrayIx;
                    DA.GetMyProperties(CGlobal.ENUM_61850_TARGET.Server);
                    DA.SetText_Server(CGlobal.cServerProject);
                    CGlobal.cServerProject.AddElement(cParent.ID, DA);
                }
                else if (tnNodeLevel1.Name == "DataAttributes")
                {
                    // Nested DataAttributes apply to the element created by the last AttributeName
                    // child and keep the same array index.
                    DA.Properties.Clear();
                    AddArrayAttribute(DA, tnNodeLevel1, iCnt, ref iBugCnt);
                }
                #endregion New Protocol

                #region Old Protocol
                else if (tnNodeLevel1.Name == "sMonitoringVar")
                {
                    // ObjectVariable
                    DA.SetProperty("Server_ObjectVariable", CGlobal.CheckELREVIAKeyWords(tnNodeLevel1.InnerText));
                }
                else if (tnNodeLevel1.Name == "sControlAutoDeclare")
                {
                    // Old-protocol values also apply to the element created by the latest
                    // AttributeName child. The control auto-declare value is written to the
                    // AutoDeclare property at the same horizontal position as
                    // Attribute_ControlVar, if such a property exists.
                    CProperty pCtlVar = DA.GetPropertyByName("Attribute_ControlVar");
                    CProperty pCtlVarAutoDeclare = DA.Properties.Find(x => x.Name == "AutoDeclare" && x.Position.Horizontal == pCtlVar.Position.Horizontal);
                    if (pCtlVarAutoDeclare != null)
                    {
                        pCtlVarAutoDeclare.Value.Value = tnNodeLevel1.InnerText;
                    }
                }
                else if (tnNodeLevel1.Name == "AttributeTrgOpt")
                {
                    if (tnNodeLevel1.InnerText.ToLower() == "dchg")
                    {
                        #region Dchg
                        DA.SetProperty("Server_Attribute_TriggerOption", CPropertyModel.GetEnumIndex("Dchg", "ENUM_TriggerOption").ToString());
                        #endregion Dchg
                    }
                    else if (tnNodeLevel1.InnerText.ToLower() == "qchg")
                    {
                        #region Qchg
                        DA.SetProperty("Server_Attribute_TriggerOption", CPropertyModel.GetEnumIndex("Qchg", "ENUM_TriggerOption").ToString());
                        #endregion Dchg
                    }
                    else if (tnNodeLevel1.InnerText.ToLower() == "dupd")
                    {
                        #region Dupd
                        DA.SetProperty("Server_Attribute_TriggerOption", CPropertyModel.GetEnumIndex("Dupd", "ENUM_TriggerOption").ToString());
                        #endregion Dchg
                    }
                }
                else if (tnNodeLevel1.Name == "sMonitoringInitValue")
                {
                    #region Initwert
                    // Init values are stored as given, without the type-based normalisation that
                    // ReadObsolete_DataAttribute applies.
                    DA.SetProperty("Server_Attribute_Initvalue", tnNodeLevel1.InnerText);
                    #endregion Initwert
                }
                #endregion Old Protocol
            }
            cParent.Properties.Clear();
        }

        /// <summary>
        /// Find template name on parent elements.
        /// </summary>
        /// <param name="iParent">Parent element.</param>
        /// <returns>Template name or an empty string.</returns>
        private string GetPropertyTemplateName(IBaseElement iParent)
        {
            // Walks up while the current element is a data attribute without a template name, and
            // returns the first non-empty name found. Reaching a data object or any other element
            // type ends the search with an empty string.
            if (iParent is CDataAttribute)
            {
                if (!string.IsNullOrEmpty(((CDataAttribute)iParent).PropertyTemplateName))
                {
                    return ((CDataAttribute)iParent).PropertyTemplateName;
                }
                else
                {
                    return GetPropertyTemplateName(CGlobal.cServerProject.GetParent(iParent.IDParent));
                }
            }
            return "";
        }

        /// <summary>
        /// Generates all SubscriberEntries of a DataSet.
        /// </summary>
        /// <param name="cGoose">GOOSE with referenced DataSet.</param>
        /// <param name="cDataSet">DataSet of GOOSE.</param>
        private void CreateSubscriberList(CGoose cGoose, CDataSet cDataSet)
        {
            // Every direct child of the data set is treated as a CDataSetEntry, and its reference
            // is resolved in the FC-sorted copy of the server project. An entry whose reference or
            // device cannot be found produces no subscriber entries.
            List<IBaseElement> cLstDSEntry = CGlobal.cServerProject.FindAll(x => x.IDParent == cDataSet.ID);
            int iPos = 0;

            foreach (CDataSetEntry cDSEntry in cLstDSEntry)
            {
                // Positions restart at 0 for each data set entry, so each entry's subscriber
                // entries are numbered from 0.
                iPos = 0;
                cDSEntry.ReferenceElement = cDSEntry.GetDSObject(CGlobal.cServerProjectFCSort);

                IBaseElement server = CGlobal.cServerProject.Find(x => x.IDParent == Guid.Empty);

                if (cDSEntry.ReferenceElement != null)
                {
                    IBaseElement device = CGlobal.cServerProjectFCSort.GetParentByType(cDSEntry.ReferenceElement.ID, typeof(CLogicalDevice));
                    CLogicalNode cLN = (CLogicalNode)CGlobal.cServerProjectFCSort.GetParentByType(cDSEntry.ReferenceElement.ID, typeof(CLogicalNode));
                    if (server != null && device != null)
                    {
                        // The path is built from the logical device down, and then every
                        // occurrence of the logical node's name, including one inside another
                        // name, is replaced by the node's display text. For example, if GetPath
                        // gives "XCBR.ST.Pos" and the node text is "Q1XCBR2", the result is
                        // "Q1XCBR2.ST.Pos". Prefixing server SRV and device LD0 then gives
                        // "SRVLD0/Q1XCBR2.ST.Pos".
                        string sPath = CGlobal.cServerProjectFCSort.GetPath(cDSEntry.ReferenceElement.ID, ".", false, typeof(CLogicalDevice));
                        sPath = sPath.Replace(cLN.Name, cLN.Text);
                        GetMember(cGoose.ID, ref iPos, cDSEntry.ReferenceElement, cDSEntry, server.Name + device.Name + "/" + sPath, (CServer)server, string.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Generates the SubscriberEntry of a DataSetEntry and all his child items.
        /// </summary>
        /// <param name="guidParent">ID of parent item.</param>
        /// <param name="iPos">Reference to position into subscriber list.</param>
        /// <param name="iElem">Parent item.</param>
        /// <param name="cDSEntry">Active DataSetEntry.</param>
        /// <param name="sPath">ElreVia path.</param>
        /// <param name="cServer">Active server.</param>
        /// <param name="sDAPath">Subordinated DataAttribute-ElreVia path.</param>
        private void GetMember(Guid guidParent, ref int iPos, IBaseElement iElem, CDataSetEntry cDSEntry, string sPath, CServer cServer, string sDAPath)
        {
            // Builds the DA path from the names below the data object: an element's name is
            // appended unless it equals the entry's DOName. For example, with DOName "Pos",
            // visiting Pos adds nothing, and its child stVal then gives "stVal".
            if (cDSEntry.DOName != iElem.Name)
            {
                sDAPath += ((string.IsNullOrEmpty(sDAPath)) ? "" : ".") + iElem.Name;
            }

            List<IBaseElement> cLstChilds = CGlobal.cServerProjectFCSort.FindAll(x => x.IDParent == iElem.ID);
            // A leaf becomes an attribute entry typed from its BasicType through
            // CGlobal.GetMMSType, so a leaf must be a CDataAttribute. An inner element becomes a
            // struct start entry, then its children in tree order, then a struct stop entry, and
            // the start and stop entries carry no DA path. For example, a data object with two
            // leaf attributes yields position 0 for the start, 1 and 2 for the attributes, and 3
            // for the stop, since iPos is shared by reference.
            if (cLstChilds.Count == 0)
            {
                CGlobal.cSubscriberProject.AddElement(guidParent, new CSubscriberEntry(iPos++,
                                                                        "e61850C_DATAPOINT_ATTRIBUTE",
                                                                        CGlobal.GetMMSType(((CDataAttribute)iElem).BasicType),
                                                                        ((CDataAttribute)iElem).BasicType,
                                                                        sPath,
                                                                        iElem.Name,
                                                                        cDSEntry,
                                                                        cServer.Name,
                                                                        sDAPath,
                                                                        ((CDataAttribute)iElem).StructType
                                                                       ));
            }
            else
            {
                CGlobal.cSubscriberProject.AddElement(guidParent, new CSubscriberEntry(iPos++,
                                                               "e61850C_DATAPOINT_STRUCT_START",
                                                               "IEC61850C_MMS_TYPE_STRUCTURE",
                                                               string.Empty,
                                                               sPath,
                                                               iElem.Name,
                                                               cDSEntry,
                                                               cServer.Name,
                                                               string.Empty,
                                                               string.Empty
                                                              ));
                foreach (IBaseElement cChildItem in cLstChilds)
                {
                    // Child names pass through CheckELREVIAKeyWords before they are added to the
                    // path.
                    GetMember(guidParent, ref iPos, cChildItem,
                        cDSEntry,
                        sPath + ((string.IsNullOrEmpty(sPath)) ? "" : ".") + CGlobal.CheckELREVIAKeyWords(cChildItem.Name),
                        cServer,
                        sDAPath);
                }

                CGlobal.cSubscriberProject.AddElement(guidParent, new CSubscriberEntry(iPos++,
                                                                                        "e61850C_DATAPOINT_STRUCT_STOP",
                                                                                        "IEC61850C_MMS_TYPE_STRUCTURE",
                                                                                        string.Empty,
                                                                                        sPath,
                                                                                        iElem.Name,
                                                                                        cDSEntry,
                                                                                        cServer.Name,
                                                                                        string.Empty,
                                                                                        string.Empty
                                                                                       ));
            }
        }
        #endregion ReadProject

        #region private - Functions

        /// <summary>
        /// Sorter that ReadObsolete_GOOSE uses to fill CGlobal.cServerProjectFCSort when that list
        /// is empty.
        /// </summary>
        private CModelSort _cSortModel = new CModelSort();
        /// <summary>
        /// Static, so shared by all instances. It is false after a current-format import and true
        /// once the older reader has run.
        /// </summary>
        public static bool xObsoleteProjectLoad = false;
        /// <summary>
        /// Raw sTask2_Prio text from the last older-format server read. It is static, and
        /// ReadProject does not clear it.
        /// </summary>
        public static string sObsoletePrio = string.Empty;
        #endregion
    }
}
