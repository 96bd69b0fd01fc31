/*
 * Writes and reads the configurator's project XML and its options ini file. SaveProjectFile writes
 * the server tree from a TreeView, then the global DataSet, report block and GOOSE lists, into one
 * XmlDocument that it can also save to disk. LoadProjectFile reads those sections back in document
 * order: it rebuilds the tree, turns old enum data objects into their newer form, and refills the
 * global lists through ReadDataSets, ReadReportBlocks and ReadGooseBlocks. Both project methods do
 * nothing unless the GUID passed to the constructor matched. ReadIniFile and SaveIniFile store
 * option checkbox states and defaults in a fixed file under the exchange path, with no GUID check.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using System.Text;

namespace IEC61850Konfigurator
{
    //Diese Klasse enthält alle Einstellungen/Funktionalitäten bzgl. der Verarbeitung einer XML-Datei

    public class CXMLManager
    {
        //Deklaration für den Event bzgl. des Updatens vom DS-EditorForm vom Hauptfenster aus
        public delegate void DSTreeViewUpdateEventHandler();
        /// <summary>
        /// Raised by LoadProjectFile once for each Server element, after that server's subtree has
        /// been built, so an open DataSet editor can refresh.
        /// </summary>
        public event DSTreeViewUpdateEventHandler DSTreeViewUpdate;

        /// <summary>
        /// Set once in the constructor; when false, SaveProjectFile returns null and
        /// LoadProjectFile returns at once.
        /// </summary>
        private bool _xGuidValid;

        /// <summary>
        /// The GUID is only compared here; the result is kept in _xGuidValid for the two project
        /// methods.
        /// </summary>
        public CXMLManager(Guid gAppGuid)
        {
            //wenn Guid des *.exe file nicht = *.dll dann stop aktion -> Anwendung abschalten!
            _xGuidValid = (gAppGuid == CGlobal.C_APP_GUID);
        }

        #region "Anpassungen notwendig"

        //technische Bezeichnungen (Namen) werden in Sprache gewandelt
        public struct stcLanguageText
        {
            public string sText;  //eigentlicher Text des Namens
            public string sTooltip;  //Beschreibungstext als Tooltip
        }

        /// <summary>
        /// SortedList keeps its entries ordered by key, and Add throws on a duplicate key.
        /// </summary>
        private SortedList<string, stcLanguageText> gslLanguageTexte = new SortedList<string, stcLanguageText>();

        #endregion

        #region "Project-Datei behandeln (XML)"

        //hierüber wird ein Projekt-XML File erzeugt
        public XmlDocument SaveProjectFile(string sPath, TreeView TreeView)
        {
            // With a GUID mismatch the caller gets null, unlike a failed save, which throws the
            // error to the caller.
            if (!_xGuidValid)
                return null; //Abbruch

            // PreserveWhitespace keeps the indentation text nodes when the string is parsed back,
            // so the saved file keeps the writer's layout.
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.PreserveWhitespace = true;

            try
            {
                //erstelle ein xml file
                XmlWriterSettings settings = new XmlWriterSettings();
                // The writer targets a StringBuilder, so the declaration it emits says utf-16
                // whatever Encoding is set here; the patch after Close corrects that.
                settings.Encoding = Encoding.ASCII;
                settings.Indent = true;

                StringBuilder sb = new StringBuilder();
                // Everything is first written as text into sb, then parsed into xmlDoc, so the
                // caller always gets a parsed document.
                XmlWriter xw = XmlWriter.Create(sb, settings);
                //Beginn des Speicherns in File

                xw.WriteStartDocument();
                xw.WriteStartElement("IEC61850ProjectDescription");

                // The version text is a fixed literal; on load, Version and Generated are only
                // shown as info status messages.
                xw.WriteElementString("Version", "2.0.33(2015-08-25)");
                // Formatted in the current culture; the loader displays it and never parses it.
                xw.WriteElementString("Generated", DateTime.Now.ToString());
                // Read back on load, where it also triggers CGlobal.SetNormEdition.
                xw.WriteElementString("CurrentNormEd", CGlobal.gnCurrentNormEdition.ToString());

                //die ganze TreeView inkl. DataSet und ReportControlBlock

                //die Baumstruktur an sich
                foreach (CServer aNode in TreeView.Nodes)
                {
                    // Each top-level tree node is cast to CServer, so any other node type there
                    // throws InvalidCastException, which reaches the caller.
                    aNode.SaveDataToXML(xw);
                }


                //DataSet´s speichern
                xw.WriteStartElement("DataSets");
                // The string is written as it stands and restored into CGlobal.gsDynamicDSSize by
                // ReadDataSets.
                xw.WriteElementString("DynamicDataSets", CGlobal.gsDynamicDSSize); //maximale Anzahl an dynamischen DataSets
                foreach (CdataSet clsDataSet in CGlobal.glDataSet)
                {
                    // Sections are written Server, DataSets, Reporting, GOOSE; the loader handles
                    // them in file order, so the tree exists before the DataSets are read.
                    clsDataSet.SaveDataToXML(xw);
                }
                xw.WriteEndElement(); //DataSets

                //die ReportControlBlock´s speichern
                xw.WriteStartElement("Reporting");
                // Restored into CGlobal.gsReportBufferSize by ReadReportBlocks, which treats every
                // other child as a report block.
                xw.WriteElementString("Buffersize", CGlobal.gsReportBufferSize); //Buffergröße für die RCB
                foreach (CreportBlock clsReportBlock in CGlobal.glReportBlock)
                {
                    clsReportBlock.SaveDataToXML(xw);
                }
                xw.WriteEndElement();



                //die GOOSE message´s speichern

                xw.WriteStartElement("GOOSE");
                foreach (CgooseBlock clsGooseBlock in CGlobal.glGooseBlock)
                {
                    // ReadGooseBlocks turns every child of GOOSE into a block, so nothing else may
                    // be written inside this element.
                    clsGooseBlock.SaveDataToXML(xw);
                }
                xw.WriteEndElement();


                // Close also ends the still-open root element and flushes into sb; sb must not be
                // read before this.
                xw.Close();

                //die Kodierungsangabe im XML-Kopf von "utf-16" auf "utf-8" ändern
                sb = sb.Remove(34, 2);
                // The declaration reads <?xml version="1.0" encoding="utf-16"?>, and indexes 34
                // and 35 hold the "16", so removing two characters and inserting "8" gives
                // encoding="utf-8". LoadProjectFile later searches for exactly that declaration
                // text.
                sb = sb.Insert(34, "8");

                //den Inhalt von sb bereinigen
                string sString = sb.ToString();

                // Indenting writes CRLF line breaks; these become LF before parsing, so the
                // preserved whitespace nodes and the saved file use LF.
                sString = sString.Replace("\r\n", "\n");

                // Parsing the text again throws if the written XML is malformed, so no file is
                // saved in that case.
                xmlDoc.LoadXml(sString.ToString());


                // An empty path only builds and returns the document, without writing a file.
                if (sPath != "")
                {
                    xmlDoc.Save(sPath); //Datei-XML speichern
                }
            }
            catch (Exception)
            {
                // Rethrowing with a bare throw keeps the original stack trace; the caller sees the
                // same exception.
                throw;
            }

            return xmlDoc;
        }


        //hierüber wird ein Projekt-XML File geladen
        public void LoadProjectFile(string sParameter, ref TreeView TreeView, TreeView tvDSTreeView)
        {
            // Fields and globals stay untouched when the GUID check failed.
            if (!_xGuidValid)
                return; //Abbruch

            string sString;
            int i;

            TreeNode oNodeS = null;
            TreeNode oNodeD = null;
            TreeNode oNodeN = null;
            TreeNode oNodeO = null;
            TreeNode oNodeA = null;

            CServer newNodeS = new CServer();
            ClogicalDevice newNodeD = new ClogicalDevice();
            ClogicalNode newNodeN = new ClogicalNode();
            CdataObject newNodeO = new CdataObject();
            CdataAttribute newNodeA = new CdataAttribute();

            try
            {
                //erst bestimmen, ob sParameter wirklich ein String (Path) oder eine Datei-XML ist

                XmlDocument xmlDoc = new XmlDocument();
                // With no resolver, external DTDs and entities referenced by the input are not
                // fetched.
                xmlDoc.XmlResolver = null;
                if (System.IO.File.Exists(sParameter))
                {   //ist ein Path
                    // An existing file path takes priority; only when no file exists is the text
                    // treated as XML content.
                    StreamReader stmrdr = new StreamReader(sParameter);
                    sString = stmrdr.ReadToEnd();
                    stmrdr.Close();

                    //es kann auch im Path eine "gemergte" Datei sein, hierdurch entstehen ungültige Anteile

                    i = sString.IndexOf("<IEC61850ProjectDescription>");
                    // A root tag past index 50 means something was put before the project.
                    // Example: the root at index 120 makes the search for the declaration start at
                    // 70; the text before it is removed, then everything from the first "*)" on is
                    // cut off.
                    if (i > 50)
                    {
                        // Only the exact utf-8 declaration is found, which matches what
                        // SaveProjectFile writes after its patch.
                        i = sString.IndexOf("<?xml version=\"1.0\" encoding=\"utf-8\"?>", i - 50);
                        sString = sString.Remove(0, i);
                        i = sString.IndexOf("*)");
                        sString = sString.Remove(i, sString.Length - i);
                    }

                    // Reached with -1 only when the root tag does not occur at all; then nothing
                    // is loaded and the tree is left as it was.
                    if (i == -1)
                    {
                        return; //keine gültige Datei zum Laden, vorzeitiges Ende
                    }

                    xmlDoc.LoadXml(sString);
                }
                else if (sParameter.Length >= 28)
                {
                    // 28 is the length of "<IEC61850ProjectDescription>"; the text must start with
                    // it and have no declaration. Otherwise xmlDoc stays empty, the loop below
                    // finds nothing, and the tree is not cleared.
                    if (sParameter.Substring(0, 28) == "<IEC61850ProjectDescription>")
                    {   //ist eine Datei-XML
                        xmlDoc.LoadXml(sParameter);
                    }
                }




                // The document's children include the XML declaration, so only the element named
                // IEC61850ProjectDescription is handled.
                foreach (XmlNode xNode in xmlDoc.ChildNodes)
                {
                    //die <IEC61850ProjectDescription>-Node bestimmen
                    if (xNode.Name == "IEC61850ProjectDescription")
                    {
                        // The tree is cleared only once the root element is found. Drawing stays
                        // off until EndUpdate, which also runs when loading fails.
                        TreeView.Nodes.Clear();
                        // Drawing stays off while nodes are added one by one, avoiding a redraw
                        // for each node.
                        TreeView.BeginUpdate();

                        foreach (XmlNode xNode1 in xNode.ChildNodes)
                        {
                            switch (xNode1.Name)
                            {
                                case "CurrentNormEd":
                                    // Convert.ToInt32 throws on non-numeric text; the catch ends
                                    // the update and rethrows.
                                    CGlobal.gnCurrentNormEdition = Convert.ToInt32(xNode1.InnerText);
                                    CGlobal.SetNormEdition();
                                    break;

                                case "Version":
                                    CGlobal.SetNewStatusMsg(CGlobal.ENUM_MSG_TYPE.ENUM_MSG_INFO, (CXMLPrgDescription.GetElementText("sMsg_XML_ImportInfoVersion")), xNode1.InnerText, "");
                                    break;
                                case "Generated":
                                    CGlobal.SetNewStatusMsg(CGlobal.ENUM_MSG_TYPE.ENUM_MSG_INFO, (CXMLPrgDescription.GetElementText("sMsg_XML_ImportInfoDate")), xNode1.InnerText, "");
                                    break;

                                case "Server":
                                    //die Baumstruktur an sich (hierarchisch)
                                    newNodeS = new CServer();
                                    newNodeS.LoadDataFromXML(xNode1);
                                    TreeView.Nodes.Add(newNodeS);
                                    // The children below attach to the first top-level node, which
                                    // is the one just added when the project has a single Server
                                    // element.
                                    oNodeS = TreeView.Nodes[0];

                                    foreach (XmlNode xNode2 in xNode1.ChildNodes)
                                    {
                                        if (xNode2.Name == "LogicalDevice")
                                        {
                                            newNodeD = new ClogicalDevice();
                                            newNodeD.LoadDataFromXML(xNode2);
                                            oNodeS.Nodes.Add(newNodeD);
                                            // LastNode is the node just added, so the following
                                            // children go under the right device.
                                            oNodeD = oNodeS.LastNode;

                                            foreach (XmlNode xNode3 in xNode2.ChildNodes)
                                            {
                                                if (xNode3.Name == "LogicalNode")
                                                {
                                                    newNodeN = new ClogicalNode();
                                                    newNodeN.LoadDataFromXML(xNode3);
                                                    oNodeD.Nodes.Add(newNodeN);
                                                    oNodeN = oNodeD.LastNode;

                                                    foreach (XmlNode xNode4 in xNode3.ChildNodes)
                                                    {
                                                        if (xNode4.Name == "DataObject")
                                                        {
                                                            newNodeO = new CdataObject();
                                                            newNodeO.LoadDataFromXML(xNode4);
                                                            //Edition Check: die alten Enum-Datenobjekte werden umgewandelt
                                                            if (((newNodeO.sCDC == "ENS" | newNodeO.sCDC == "ENG") | newNodeO.sCDC == "ENC"))
                                                            {
                                                                // The replacement object from Edition2_Convert is
                                                                // added instead of newNodeO, and the old XML
                                                                // children are not added as nodes here.
                                                                oNodeN.Nodes.Add(Edition2_Convert(newNodeO, xNode4));
                                                                oNodeO = oNodeN.LastNode;
                                                            }
                                                            else
                                                            {
                                                                oNodeN.Nodes.Add(newNodeO);
                                                                oNodeO = oNodeN.LastNode;

                                                                // Only one level of nested DataObject is read; the
                                                                // DataAttributes of that nested object are the
                                                                // deepest elements loaded.
                                                                foreach (XmlNode xNode5 in xNode4.ChildNodes)
                                                                {
                                                                    if (xNode5.Name == "DataAttributes")
                                                                    {
                                                                        newNodeA = new CdataAttribute();
                                                                        newNodeA.LoadDataFromXML(xNode5);
                                                                        oNodeO.Nodes.Add(newNodeA);
                                                                    }
                                                                    else if (xNode5.Name == "DataObject")
                                                                    {
                                                                        newNodeO = new CdataObject();
                                                                        newNodeO.LoadDataFromXML(xNode5);
                                                                        oNodeO.Nodes.Add(newNodeO);
                                                                        // oNodeA refers to the nested data object just
                                                                        // added, which receives the attributes read below.
                                                                        oNodeA = oNodeO.LastNode;

                                                                        foreach (XmlNode xNode6 in xNode5.ChildNodes)
                                                                        {
                                                                            if (xNode6.Name == "DataAttributes")
                                                                            {
                                                                                newNodeA = new CdataAttribute();
                                                                                newNodeA.LoadDataFromXML(xNode6);
                                                                                oNodeA.Nodes.Add(newNodeA);
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    // The event has no handler when no one subscribed, hence the
                                    // null check before raising it.
                                    if (null != DSTreeViewUpdate)
                                    {
                                        //DSTreeView-Update zwingend notwendig
                                        DSTreeViewUpdate(); //das DataSet-Editor-Form, falls geöffnet wird über diesen Aufruf geupdated
                                    }
                                    break;

                                case "DataSets":
                                    // The DataSet tree view is passed on so each loaded DataSet
                                    // can be built against it.
                                    ReadDataSets(tvDSTreeView, xNode1);
                                    break;

                                case "Reporting":
                                    ReadReportBlocks(xNode1);
                                    break;

                                case "GOOSE":
                                    ReadGooseBlocks(xNode1);
                                    break;
                            }
                        }
                    }
                }


            }
            catch (Exception)
            {
                // EndUpdate runs before the exception is passed on, so the tree view draws again
                // after a failed load.
                TreeView.EndUpdate();
                throw;
            }

            TreeView.EndUpdate();
        }


        //den Edition 2-Block umwandeln
        private CdataObject Edition2_Convert(CdataObject clsReadDO, XmlNode tnMainNodeAttr)
        {
            // Copies the fields needed to build a fresh data object rather than reusing the loaded
            // one.
            CGlobal.stcDataObject tyDataObject = new CGlobal.stcDataObject();

            // The sort index is kept so the converted object appears at the same place among its
            // siblings.
            tyDataObject.nSortIx = clsReadDO.nSortIx;    //notwendig für Sortierung
            tyDataObject.sName = clsReadDO.sName;
            // Every E in the class name becomes I: "ENS" gives "INS", "ENG" gives "ING" and "ENC"
            // gives "INC".
            tyDataObject.sAttribute = clsReadDO.sCDC.Replace("E", "I");
            tyDataObject.sOption = clsReadDO.sOption;
            tyDataObject.xAltTypeEnable = true;  //bei Alternativen
            tyDataObject.xIsInstantiatable = clsReadDO.xIsInstantiatable;

            //Erzeugen eines Edition 2 Datenobjektknoten
            CdataObject clsDataObject = new CdataObject();
            // The new object builds its own attribute nodes; CompareDataAttribute then matches the
            // old values against those nodes by name.
            clsDataObject.SetNewDataObject(tyDataObject, true, false);
            //die Werte für die Attrribute aus dem alten Knoten in den neuen schreiben

            foreach (XmlNode xNode in tnMainNodeAttr.ChildNodes)
            {
                if (xNode.Name == "DataAttributes")
                {
                    CdataAttribute clsReadAttribute = new CdataAttribute();
                    clsReadAttribute.LoadDataFromXML(xNode);
                    CompareDataAttribute(clsDataObject, clsReadAttribute);
                }
            }

            // The loaded clsReadDO is used only as a source of fields and is not itself returned.
            return clsDataObject;
        }

        /// <summary>
        /// Copies property values from one old attribute onto the new object's attribute of the
        /// same name. An old attribute with no namesake in the new object leaves the object
        /// unchanged.
        /// </summary>
        private void CompareDataAttribute(CdataObject clsDataObject, CdataAttribute clsOldAttribute)
        {

            //jeder Attributknoten des geladenen DA
            foreach (CdataAttribute clsDATN in clsDataObject.Nodes)
            {
                //Name des DA im File gefunden, wodurch einzelne Property gefüllt werden können
                if (clsDATN.sName == clsOldAttribute.sName)
                {
                    //das obere lProperty ist eine Liste mit UserPropertiys
                    if (((clsDATN.lProperties != null)))
                    {
                        //hier vergleichen ob die Werte des alten Attribute im neuen Attribut übernommen werden können
                        foreach (CiecClassProperty clsReadProp in clsOldAttribute.lProperties)
                        {
                            // Empty old values are skipped, so the new attribute keeps whatever
                            // value it already has.
                            if (clsReadProp.gtyValue.sValue != "")
                            {
                                foreach (CiecClassProperty clsInheritance in clsDATN.lProperties)
                                {
                                    // Properties are matched by their XML save name, and only the
                                    // first match gets the value because of the break.
                                    if (clsReadProp.gtyXMLSave.sName == clsInheritance.gtyXMLSave.sName)
                                    {
                                        clsInheritance.gtyValue.sValue = clsReadProp.gtyValue.sValue;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }


        //die DataSet´s aus der *.xml laden
        private void ReadDataSets(TreeView tvTreeView, XmlNode MainNode)
        {
            //die DataSets löschen
            CGlobal.glDataSet.Clear();
            // The global list is cleared only when a DataSets element is present; a project
            // without one keeps the previous DataSets.
            CdataSet clsDataSet;

            foreach (XmlNode xSubNode in MainNode.ChildNodes)
            {
                if (xSubNode.Name == "DynamicDataSets")
                {   //die Anzahl der dynamisch zur Verfügung steheden DataSets aus der xml lesen

                    // Overwrites the global value set from the ini default with the project's own
                    // count.
                    CGlobal.gsDynamicDSSize = xSubNode.InnerText;
                }
                else if (xSubNode.Name.Substring(0, 7) == "DataSet")
                {   //ein DataSet wird aus der *.xml gelesen

                    // Each DataSet is first named by its position in the list, e.g. the first read
                    // gets "DataSet_0" and the third "DataSet_2".
                    clsDataSet = new CdataSet("DataSet_" + CGlobal.glDataSet.Count.ToString());
                    clsDataSet.LoadDataFromXML(tvTreeView, xSubNode);
                    CGlobal.glDataSet.Add(clsDataSet);
                }
            }
        }


        /// <summary>
        /// Like ReadDataSets, it clears CGlobal.glReportBlock only when a Reporting element is
        /// present.
        /// </summary>
        private void ReadReportBlocks(XmlNode MainNode)
        {
            //alle ReportBlöcke aus der xml laden
            CGlobal.glReportBlock.Clear();
            CreportBlock clsReportBlock;

            foreach (XmlNode xSubNode in MainNode.ChildNodes)
            {
                if (xSubNode.Name == "Buffersize")
                {   //die Buffersize für die Report Control Blöcke
                    // Stored as the raw text and written back unchanged by SaveProjectFile.
                    CGlobal.gsReportBufferSize = xSubNode.InnerText;
                }
                else
                {   //der eigentliche ReportBlock
                    // Every child other than Buffersize is read as a report block, so any other
                    // element here becomes one.
                    clsReportBlock = new CreportBlock("RCB");
                    clsReportBlock.LoadDataFromXML(xSubNode);
                    CGlobal.glReportBlock.Add(clsReportBlock);
                }
            }
        }


        /// <summary>
        /// Clears CGlobal.glGooseBlock only when a GOOSE element is present, then reads every child
        /// as a block.
        /// </summary>
        private void ReadGooseBlocks(XmlNode MainNode)
        {
            //alle GooseBlöcke aus der xml laden
            CGlobal.glGooseBlock.Clear();
            CgooseBlock clsGooseBlock;

            foreach (XmlNode xSubNode in MainNode.ChildNodes)
            {
                clsGooseBlock = new CgooseBlock();
                clsGooseBlock.LoadDataFromXML(xSubNode);
                CGlobal.glGooseBlock.Add(clsGooseBlock);
            }
        }


        #endregion

        #region "Ini-Datei behandeln (XML)"

        /// <summary>
        /// Restores option checkboxes and defaults from the ini file in the exchange path; a
        /// missing file leaves all current values as they are.
        /// </summary>
        public void ReadIniFile()
        {
            //lade die *.ini Datei

            //Überprüfung, ob überhaupt eine zu ladende Datei vorhanden ist, ansonsten abbrechen
            if (!File.Exists(CGlobal.tyPipeDataExchange.sReadFilePath + "\\IEC61850Konfigurator.ini"))
            {
                return;
            }

            // The reader is opened outside the try, so an error while opening goes straight to the
            // caller.
            XmlReader reader = XmlReader.Create(CGlobal.tyPipeDataExchange.sReadFilePath + "\\IEC61850Konfigurator.ini");
            XmlDocument xmlDoc = new XmlDocument();

            //laden der *.xml in das Doc
            try
            {
                xmlDoc.Load(reader);
            }
            finally
            {
                // The finally closes the file even when parsing fails; the parse exception still
                // reaches the caller.
                reader.Close();
            }

            //Auslesen der Daten aus der XMl-Datei
            foreach (XmlNode root in xmlDoc.ChildNodes)
            {
                //<IEC61850IniData>
                {
                    foreach (XmlNode xNode in root.ChildNodes)
                    {
                        // Unknown element names are ignored, and the order of elements does not
                        // matter.
                        switch (xNode.Name)
                        {
                            case "chbxLShowFC":
                                // Convert.ToBoolean accepts "True" and "False" in any case, which
                                // matches the bool.ToString output SaveIniFile writes.
                                CGlobal.gframeOptions.chbxfrmOptions_LShowFC.Checked = Convert.ToBoolean(xNode.InnerText);
                                break;
                            case "chbxShowTypeAttribute":
                                CGlobal.gframeOptions.chbxfrmOptions_ShowTypeAttribute.Checked = Convert.ToBoolean(xNode.InnerText);
                                break;
                            case "chbxShowTrgOptAttribute":
                                CGlobal.gframeOptions.chbxfrmOptions_ShowTrgOptAttribute.Checked = Convert.ToBoolean(xNode.InnerText);
                                break;
                            case "chbxShowDescriptionDO":
                                CGlobal.gframeOptions.chbxfrmOptions_ShowDescriptionDO.Checked = Convert.ToBoolean(xNode.InnerText);
                                break;
                            case "chbxPermanentEnableReports":
                                CGlobal.gframeOptions.chbxfrmOptions_PermanentEnableReports.Checked = Convert.ToBoolean(xNode.InnerText);
                                break;
                            case "chbxDebugSelectAllDO":
                                CGlobal.gframeOptions.chbxfrmOptions_DebugSelectAllDO.Checked = Convert.ToBoolean(xNode.InnerText);
                                break;
                            case "chbxDebugSelectAllDA":
                                CGlobal.gframeOptions.chbxfrmOptions_DebugSelectAllDA.Checked = Convert.ToBoolean(xNode.InnerText);
                                break;
                            case "chbxfrmOptions_SCLPrivate":
                                CGlobal.gframeOptions.chbxfrmOptions_SCLPrivate.Checked = Convert.ToBoolean(xNode.InnerText);
                                break;
                            case "DefaultDynamicDataSet":
                                //Festlegung der Anzahl an dynamischen DataSets
                                CGlobal.gsDynamicDSSizeDefault = xNode.InnerText;
                                break;
                            case "CurrentNormEd":
                                // Unlike a project load, SetNormEdition is not called here; only
                                // the stored value changes.
                                CGlobal.gnCurrentNormEdition = Convert.ToInt32(xNode.InnerText);
                                break;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Writes the same element names ReadIniFile reads, to the same path, replacing any
        /// existing file.
        /// </summary>
        public void SaveIniFile()
        {
            //hier wird die Weiterverarbeitung der Daten mittels *.xml-file geregelt

            try
            {
                //erstelle ein xml file
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Encoding = Encoding.ASCII;
                settings.Indent = true;
                // The path is the exchange read path plus the fixed ini file name, as in
                // ReadIniFile.
                XmlWriter textWriter = XmlWriter.Create(CGlobal.tyPipeDataExchange.sReadFilePath + "\\IEC61850Konfigurator.ini", settings);

                //Beginn des Speicherns in File
                textWriter.WriteStartDocument();
                textWriter.WriteStartElement("IEC61850IniData");

                textWriter.WriteElementString("chbxLShowFC", CGlobal.gframeOptions.chbxfrmOptions_LShowFC.Checked.ToString());
                textWriter.WriteElementString("chbxShowTypeAttribute", CGlobal.gframeOptions.chbxfrmOptions_ShowTypeAttribute.Checked.ToString());
                textWriter.WriteElementString("chbxShowDescriptionDO", CGlobal.gframeOptions.chbxfrmOptions_ShowDescriptionDO.Checked.ToString());
                textWriter.WriteElementString("chbxShowTrgOptAttribute", CGlobal.gframeOptions.chbxfrmOptions_ShowTrgOptAttribute.Checked.ToString());
                textWriter.WriteElementString("chbxPermanentEnableReports", CGlobal.gframeOptions.chbxfrmOptions_PermanentEnableReports.Checked.ToString());
                textWriter.WriteElementString("chbxDebugSelectAllDO", CGlobal.gframeOptions.chbxfrmOptions_DebugSelectAllDO.Checked.ToString());
                textWriter.WriteElementString("chbxDebugSelectAllDA", CGlobal.gframeOptions.chbxfrmOptions_DebugSelectAllDA.Checked.ToString());
                textWriter.WriteElementString("chbxfrmOptions_SCLPrivate", CGlobal.gframeOptions.chbxfrmOptions_SCLPrivate.Checked.ToString());

                textWriter.WriteElementString("DefaultDynamicDataSet", CGlobal.gsDynamicDSSizeDefault);
                textWriter.WriteElementString("CurrentNormEd", CGlobal.gnCurrentNormEdition.ToString());


                // Closes the IEC61850IniData root; Close then flushes and releases the file.
                textWriter.WriteEndElement();

                //Ende des Speicherns in File
                textWriter.Close();
            }
            catch
            {
            }
        }

        #endregion
    }
}
