/*
 * Writes the configuration tree to an XML project file and rebuilds the tree from such a file.
 * SaveProject lets each top-level tree node write itself under one root element stamped with a
 * version, a fixed identifier and the creation time. It then parses that text back into an
 * XmlDocument, saves it and returns it. LoadProjectFile reads the file, cuts out the XML part,
 * checks the root's identifier, clears the tree and hands each configuration element to SetNodes,
 * which recursively creates the node type that each element names. Afterwards it adjusts older
 * files: out-of-range task priorities are reset, a counter setting is derived from an older flag,
 * and parameters stored on the configuration element are pushed down to server and client nodes
 * through SetNodeValue, GetValuesFromImportXML and SetCounterModeClient.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;

using IEC60870_Konfigurator.IEC60870;

namespace IEC60870_Konfigurator.Configuration
{
    // Verwaltung, welche die XML-Datei einliest und an das Controlle weiterreicht
    class CXMLManager
    {

        #region Methoden ....
        /// <summary>Exportiert das Projekt in eine bstimmte XML-Datei.
        /// </summary>
        /// <param name="sPath">Pfad, unter welchen die XML-Datei gespeichert werden soll.</param>
        /// <param name="tcNodes">Ganzer Knotenbaum.</param>
        /// <returns></returns>
        public XmlDocument SaveProject(string sPath, TreeNodeCollection tcNodes)
        {

            // Created outside the try block so that it is returned even when writing fails; in
            // that case it may still be empty.
            XmlDocument xmlDoc = new XmlDocument();  //Alles als xmlDoc, damit ich im post Processing sehen kann, wie alles stockt, nur muss ich noch den WhiteSpace behalten, sonst ist alles ein String
            // Must be set before the later LoadXml call, because the flag only affects parsing
            // done after it is set.
            xmlDoc.PreserveWhitespace = true;

            try
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                // The writer targets a StringBuilder, so its output is a .NET string and the
                // declaration it writes names utf-16; that declaration text is exactly what
                // LoadProjectFile searches for.
                settings.Encoding = System.Text.Encoding.ASCII;
                settings.Indent = true;

                StringBuilder sb = new StringBuilder();
                // All output goes into sb first; nothing touches the disk until the text has been
                // parsed successfully.
                XmlWriter xmlWriter = XmlWriter.Create(sb, settings);


                // Writes the XML declaration, which becomes the "xml" node that the loader skips.
                xmlWriter.WriteStartDocument();
                // The loader accepts this root name or "root", compared case-insensitively.
                xmlWriter.WriteStartElement("IEC60870ProjectDescription");
                // Read back on import by removing the dots, so "2.5.6" becomes 256; that number
                // decides whether SetCounterModeClient remaps client values.
                xmlWriter.WriteAttributeString("Version", "2.5.6");
                // The loader compares this value exactly and refuses any file whose Guid differs.
                xmlWriter.WriteAttributeString("Guid", "BCAB5D0D-5CE5-406E-8736-146506C81871");
                // Uses the current culture's date format; on import the value is only shown as an
                // info message and never parsed.
                xmlWriter.WriteAttributeString("Generated", DateTime.Now.ToString());  //Jedes Mal, wenn ich ein XML erzeuge, wird das Datum mit reingeschrieben, da kann ich bei Problemen mal rauf schauen
                
                // Each top-level node writes its own element together with its whole subtree; on
                // import the root's children are expected to be configuration elements.
                foreach (ITreeNode tnNode in tcNodes)
                {
                    tnNode.SaveMeToXml(xmlWriter);
                }

                xmlWriter.WriteEndElement();
                // Close ends the open document and flushes everything into sb; reading sb before
                // this could give incomplete text.
                xmlWriter.Close();

                // If a node's SaveMeToXml produced malformed XML, the exception is raised here and
                // no file is written.
                xmlDoc.LoadXml(sb.ToString());

                // With an empty path the document is only built and returned, which lets callers
                // get the XML without writing a file.
                if (sPath != "")
                {
                    xmlDoc.Save(sPath);
                }

                // Takes the text after the last backslash, e.g. "C:\proj\a.xml" has its last
                // backslash at index 7, giving Substring(8, 13 - 7 - 1) = "a.xml"; a path without
                // a backslash is used whole.
                string sFileName = sPath.Substring(sPath.LastIndexOf("\\") + 1, (sPath.Length - sPath.LastIndexOf("\\") - 1));
                CGlobal.SetNewStatusMsg(CGlobal.ENUM_MSG_TYPE.ENUM_MSG_INFO, CGlobal.cLanguageModel.GetElementText("sMsg_XML_ExportOk"), sFileName, "");
            }
            catch (Exception e)
            {
                // Any failure in writing, parsing or saving ends here; the caller still receives
                // xmlDoc, which may be empty or parsed but unsaved.
                CGlobal.SetNewStatusMsg(CGlobal.ENUM_MSG_TYPE.ENUM_MSG_INFO, CGlobal.cLanguageModel.GetElementText("sMsg_XML_ExportNotOk"), e.Message, "");
            }


            // Returned in both the success and the error case.
            return xmlDoc;
        }

        /// <summary>Importiert eine bestimmte XML-Datei.
        /// </summary>
        /// <param name="sPath">Pfad, unter welchen die XML-Datei abgelgt werden soll.</param>
        /// <param name="tcNodes">Ganzer Knotenbaum.</param>
        /// <param name="xStreamIn">An den Funktionsaufruf wird direkt ein Streaming-Tree gestreamt.</param>
        public void LoadProjectFile(string sPath, TreeNodeCollection tcNodes, bool xCreateInfoMsg, bool xStreamIn = false)
        {
            // Holds the file text, later trimmed down to the XML part only.
            string sXMLstrem = "";
            string sGUID = "";
            int iPosToRemove = 0;
            XmlDocument xmlDoc = new XmlDocument();
            // Stays 0 when the Version attribute is missing or not numeric, so
            // SetCounterModeClient then treats the file as older than 243.
            Int32 iVersion = 0;

            try
            {

                // Two modes: normally sPath is a file path; with xStreamIn set, sPath itself holds
                // the XML text and is parsed directly.
                if (xStreamIn == false)
                {
                    // The whole file is read into memory at once; StreamReader picks the text
                    // encoding from a byte order mark if there is one.
                    StreamReader objReader = new StreamReader(sPath);
                    sXMLstrem = objReader.ReadToEnd();

                    objReader.Close();

                    // The search is case-insensitive only through ToLower; the declaration must
                    // otherwise match the utf-16 declaration that SaveProject writes, including
                    // spacing and quotes.
                    iPosToRemove = sXMLstrem.ToLower().IndexOf("<?xml version=\"1.0\" encoding=\"utf-16\"?>");

                    // Three cases: -1 leaves the method silently with the tree untouched; 0 to 50
                    // keeps the text as it is; above 50 drops everything before the declaration
                    // and cuts the tail.
                    if (iPosToRemove > 50)  //Alles was weiter hinten steht, ist nur eine Text-Kommentar
                    {
                        sXMLstrem = sXMLstrem.Remove(0, iPosToRemove);

                        // After the leading text is dropped, the first "*)" marks the start of the
                        // trailing text; if it is missing, Remove throws and the catch reports an
                        // import error.
                        iPosToRemove = sXMLstrem.IndexOf("*)");

                        sXMLstrem = sXMLstrem.Remove(iPosToRemove, sXMLstrem.Length - iPosToRemove);
                    }
                    else if (iPosToRemove == -1)
                    {
                        return;
                    }

                    // Malformed XML throws here and is reported through the catch before the tree
                    // has been changed.
                    xmlDoc.LoadXml(sXMLstrem);
                }
                else
                {
                    // In streaming mode there is no declaration search, so leading or trailing
                    // text makes LoadXml fail.
                    xmlDoc.LoadXml(sPath);
                }

                // Whitespace is not kept for this document, so the top level normally holds only
                // the declaration and the root element; anything else, such as a comment, stops
                // the import.
                foreach (XmlNode tnSourceNode in xmlDoc.ChildNodes)
                {
                    // Accepts either root name regardless of case, so files with a "root" element
                    // are read the same way.
                    if (tnSourceNode.Name.ToLower() == "root" || tnSourceNode.Name.ToLower() == "IEC60870ProjectDescription".ToLower())
                    {
                        // Attribute names are compared case-insensitively; attributes other than
                        // these three are ignored.
                        foreach (XmlAttribute xAttribut in tnSourceNode.Attributes)
                        {
                            if (xAttribut.Name.ToLower() == "version".ToLower())
                            {
                                // The version is reported even when it is not numeric.
                                CGlobal.SetNewStatusMsg(CGlobal.ENUM_MSG_TYPE.ENUM_MSG_INFO, CGlobal.cLanguageModel.GetElementText("sMsg_XML_ImportInfoVersion"), xAttribut.InnerText, "");

                                // Dots are removed before the numeric check, e.g. "2.4.2" becomes
                                // 242; a value such as "2.5b" fails the check and leaves iVersion
                                // at 0.
                                if (CGlobal.IsNumeric(xAttribut.InnerText.Replace(".", "")))
                                {
                                    iVersion = Convert.ToInt32(xAttribut.InnerText.Replace(".", ""));
                                }

                            }
                            else if (xAttribut.Name.ToLower() == "guid".ToLower())
                            {
                                // Only stored here; the check follows after all attributes have
                                // been read, so attribute order does not matter.
                                sGUID = xAttribut.InnerText;
                            }
                            else if (xAttribut.Name.ToLower() == "generated".ToLower())
                            {
                                CGlobal.SetNewStatusMsg(CGlobal.ENUM_MSG_TYPE.ENUM_MSG_INFO, CGlobal.cLanguageModel.GetElementText("sMsg_XML_ImportInfoDate"), xAttribut.InnerText, "");
                            }
                        }

                        // The comparison is exact and case-sensitive; a missing Guid attribute
                        // leaves sGUID empty, so such a file is refused too.
                        if ("BCAB5D0D-5CE5-406E-8736-146506C81871" != sGUID)
                        {
                            CGlobal.SetNewStatusMsg(CGlobal.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CGlobal.cLanguageModel.GetElementText("sMsg_XML_ImportError_GUID"), "", "");
                            return;
                        }
                        else
                        {
                            // The existing tree is cleared only once the identifier is accepted,
                            // so a refused file leaves the open project as it was.
                            tcNodes.Clear();

                            // Child elements are handled in document order; elements that match
                            // neither branch are ignored.
                            foreach (XmlNode nSubNode in tnSourceNode.ChildNodes)
                            {
                                //Setzen der Hauptknoten, zuerst ein CConfiguration-Node, da oft besondere Werte drinnen sind.
                                if (nSubNode.Name == "CConfiguration")
                                {
                                    // The string is the node's display label; ReadMeFromXml then
                                    // loads the stored properties into the new node.
                                    CConfiguration cNewNode = new CConfiguration("IEC60870 Konfiguration");
                                    cNewNode.ReadMeFromXml(nSubNode);

                                    // -1 means the ZwSpontanSenden flag was not found and nothing
                                    // is changed later; otherwise it becomes 0 when the flag is
                                    // TRUE and 2 for any other value.
                                    int iInvalidDataCounter = -1;  //Neue Properties ab Rev 486: CounterMode <=> Service Indication

                                    // Scans the property elements for the first one whose Name is
                                    // ZwSpontanSenden; the null check skips elements without a
                                    // Name attribute.
                                    foreach (XmlNode nProps in nSubNode)
                                    {
                                        if (nProps.Attributes["Name"] != null && nProps.Attributes["Name"].InnerText == "ZwSpontanSenden")
                                        {
                                            foreach (XmlAttribute xAttribut in nProps.Attributes)
                                            {
                                                if (xAttribut.Name == "Val")
                                                {
                                                    // ToUpper makes "true", "True" and "TRUE" all count;
                                                    // a missing Val attribute leaves the value at -1.
                                                    iInvalidDataCounter = (xAttribut.InnerText.ToUpper() == "TRUE") ? 0 : 2;
                                                }
                                            }
                                            // Only the first matching element is used.
                                            break;
                                        }
                                    }

                                    //Start ParameterVerbesserung
                                    List<string> lTasks = new List<string>() { "Task1Prio",
                                                                               "Task2Prio",
                                                                               "Task3Prio",
                                                                               "Task4Prio" };
                                    // Counts only the task properties that were actually found, so
                                    // the offset follows how many were found, not the position in
                                    // the list.
                                    int iAdd = 0;
                                    foreach (string sPropName in lTasks)
                                    {
                                        // Matched by the name the property is saved under in XML.
                                        CProperty cTaskProp = cNewNode.Properties.Find(x => x.gtyXMLSave.sName == sPropName);
                                        if (cTaskProp != null)
                                        {
                                            // A value above Max is replaced in both sValue and
                                            // sDefault by the default priority plus the offset; a
                                            // non-numeric value makes Convert throw, which ends
                                            // the import in the catch.
                                            if (Convert.ToInt32(cTaskProp.gtyValue.sValue) > CGlobal.GetDefaultTaskPrio().Max)
                                            {
                                                // E.g. with default priority P, if only Task1Prio
                                                // and Task3Prio exist and both are out of range,
                                                // Task1Prio becomes P and Task3Prio becomes P + 1.
                                                cTaskProp.gtyValue.sDefault = (CGlobal.GetDefaultTaskPrio().Priority + iAdd).ToString();
                                                cTaskProp.gtyValue.sValue = (CGlobal.GetDefaultTaskPrio().Priority + iAdd).ToString();
                                            }

                                            // A separate check, run on the possibly reset value,
                                            // so the default plus offset is itself tested against
                                            // Min.
                                            if (Convert.ToInt32(cTaskProp.gtyValue.sValue) < CGlobal.GetDefaultTaskPrio().Min)
                                            {
                                                cTaskProp.gtyValue.sDefault = (CGlobal.GetDefaultTaskPrio().Priority + iAdd).ToString();
                                                cTaskProp.gtyValue.sValue = (CGlobal.GetDefaultTaskPrio().Priority + iAdd).ToString();
                                            }
                                            // Incremented for every task property found, whether
                                            // or not it was reset.
                                            iAdd++;
                                        }
                                    }
                                    //Ende ParameterVerbesserung

                                    tcNodes.Add(cNewNode);
                                    // Builds the subtree after the configuration node has been
                                    // added; the counter and parameter steps below need these
                                    // children to exist.
                                    if (nSubNode.HasChildNodes)
                                    {
                                        SetNodes(cNewNode, nSubNode, cNewNode);
                                    }

                                    
                                    // The derived counter value goes to the configuration's own
                                    // CounterMode if it has one; otherwise it goes to that
                                    // property on every Server101 or Server104 child.
                                    CProperty cPropCounter = cNewNode.Properties.Find(x => x.gtyXMLSave.sName == "CounterMode");
                                    // When the flag was absent (-1), neither branch runs and all
                                    // CounterMode values stay as read.
                                    if (cPropCounter != null && iInvalidDataCounter != -1)
                                    {
                                        cPropCounter.gtyValue.sValue = iInvalidDataCounter.ToString();
                                    }
                                    else if (cPropCounter == null && iInvalidDataCounter != -1)
                                    {
                                        foreach (ITreeNode cNode in cNewNode.Nodes)
                                        {
                                            // Client nodes are skipped here; only the two server
                                            // types can receive the derived value.
                                            if (cNode is CServer101 || cNode is CServer104)  //Wenn das vorkommt, dann nur unter ein 101er oder 104er, aber auch nur noch ein Mal.
                                            {
                                                cPropCounter = cNode.Properties.Find(x => x.gtyXMLSave.sName == "CounterMode");
                                                if (cPropCounter != null)
                                                {
                                                    cPropCounter.gtyValue.sValue = iInvalidDataCounter.ToString();
                                                }
                                            }
                                        }
                                    }

                                    // Copies Parameter elements stored directly under the
                                    // configuration element into the matching child nodes; only
                                    // non-empty values overwrite what the child read itself.
                                    foreach (ITreeNode cNode in cNewNode.Nodes)
                                    {
                                        if (cNode.GetType() == typeof(CServer104))
                                        {
                                            // Names must match the stored Parameter names exactly,
                                            // including their spelling.
                                            SetNodeValue("ParameterT0", nSubNode, cNode);
                                            SetNodeValue("ParameterT1", nSubNode, cNode);
                                            SetNodeValue("ParameterT2", nSubNode, cNode);
                                            SetNodeValue("ParameterT3", nSubNode, cNode);
                                            SetNodeValue("ParameterK", nSubNode, cNode);
                                            SetNodeValue("ParameterW", nSubNode, cNode);
                                            SetNodeValue("TestframesServer104", nSubNode, cNode);
                                            // Runs after the step above, so a non-empty
                                            // CounterMode Parameter on the configuration element
                                            // overrides the value derived from ZwSpontanSenden.
                                            SetNodeValue("CounterMode", nSubNode, cNode);                                            
                                            SetNodeValue("SelectBeforeExecute", nSubNode, cNode);
                                            SetNodeValue("ExeuteTimeout", nSubNode, cNode);                                            
                                        }
                                        else if (cNode.GetType() == typeof(CServer101))
                                        {
                                            // Server101 nodes take only the counter and
                                            // select-before-execute related values, not the timing
                                            // parameters.
                                            SetNodeValue("CounterMode", nSubNode, cNode);
                                            SetNodeValue("SelectBeforeExecute", nSubNode, cNode);
                                            SetNodeValue("ExeuteTimeout", nSubNode, cNode);
                                        }
                                        else if (cNode.GetType() == typeof(CClient104))
                                        {
                                            // For Client104 the values go to each child of the
                                            // client, not to the client node itself.
                                            foreach (ITreeNode tnSubNode in ((CClient104)cNode).Nodes)
                                            {
                                                SetNodeValue("ParameterT0", nSubNode, tnSubNode);
                                                SetNodeValue("ParameterT1", nSubNode, tnSubNode);
                                                SetNodeValue("ParameterT2", nSubNode, tnSubNode);
                                                SetNodeValue("ParameterT3", nSubNode, tnSubNode);
                                                SetNodeValue("ParameterK", nSubNode, tnSubNode);
                                                SetNodeValue("ParameterW", nSubNode, tnSubNode);
                                                SetNodeValue("TestframesServer104", nSubNode, tnSubNode);

                                                // Umbenennung und zusammenführung von Flags in int
                                                // INT_NONE                versteckt, nur zur Parameterübergabe benötigt
                                                // INT_ENABLED_LOOP        
                                                // INT_ENABLED_SINGLE
                                                // INT_DISABLED            nicht zyklisch und manuell nicht aktiviert
                                                SetCounterModeClient("CounterQueryMode", tnSubNode, iVersion);
                                            }
                                        }
                                        else if (cNode.GetType() == typeof(CClient101))
                                        {
                                            foreach (ITreeNode tnSubNode in ((CClient101)cNode).Nodes)
                                            {
                                                // Client101 children get only the counter remap,
                                                // with no values copied from the configuration
                                                // element.
                                                SetCounterModeClient("CounterQueryMode", tnSubNode, iVersion);
                                            }
                                        }

                                        // After the parameters are in place, every child of a
                                        // server is cast to CObjectServer and re-evaluates its
                                        // feedback choice.
                                        if (cNode.GetType() == typeof(CServer104) || cNode.GetType() == typeof(CServer101))
                                        {
                                            CTreeBase cTb = cNode as CTreeBase;
                                            foreach (CObjectServer cNew in cTb.Nodes)
                                            {
                                                // Looked up by gsName rather than by the XML save
                                                // name; the first property named either way is used.
                                                CProperty cProp = cNew.Properties.Find(x => x.gsName == "FeedbackSPI_Choice" || x.gsName == "Feedback_Choice");
                                                if (cProp != null)
                                                {
                                                    // Sender and event arguments are passed as null;
                                                    // only the property is given to the handler.
                                                    cNew.Event_CtlFeedback(null, null, cProp);
                                                }
                                            }
                                        }
                                    }

                                }
                                else if (nSubNode.Attributes.Count != 0 && nSubNode.Attributes[0].InnerText == "CConfiguration")
                                {
                                    // This second form is an element of another name whose first
                                    // attribute's text is CConfiguration; it builds the node and
                                    // its subtree but skips all the adjustments of the first
                                    // branch.
                                    CConfiguration cNewNode = new CConfiguration("IEC60870 Konfiguration");
                                    cNewNode.ReadMeFromXml(nSubNode);
                                    
                                    tcNodes.Add(cNewNode);
                                    if (nSubNode.HasChildNodes)
                                    {
                                        SetNodes(cNewNode, nSubNode, cNewNode);
                                    }
                                }
                            }
                        }
                    }
                    else if (tnSourceNode.Name.ToLower() == "xml")
                    {
                        //Nur der XML Header, der letztlich ignoriert wird.
                    }
                    else
                    {
                        // Stops the import; configuration nodes added from an earlier root element
                        // stay in the tree.
                        CGlobal.SetNewStatusMsg(CGlobal.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CGlobal.cLanguageModel.GetElementText("sMsg_XML_ImportNotOk"), "XML format not valid", "");
                        return;
                    }
                }

                // The success message is optional so callers can load without adding a status
                // line; the file name is taken from sPath as in SaveProject.
                if (xCreateInfoMsg)
                {
                    string sFileName = sPath.Substring(sPath.LastIndexOf("\\") + 1, (sPath.Length - sPath.LastIndexOf("\\") - 1));
                    CGlobal.SetNewStatusMsg(CGlobal.ENUM_MSG_TYPE.ENUM_MSG_INFO, CGlobal.cLanguageModel.GetElementText("sMsg_XML_ImportOk"), sFileName, "");
                }
            }
            catch (Exception e)
            {
                // Errors from reading, parsing or building nodes are reported here; nodes added
                // before the failure remain in the tree.
                CGlobal.SetNewStatusMsg(CGlobal.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CGlobal.cLanguageModel.GetElementText("sMsg_XML_ImportNotOk"), e.Message, "");
            }
        }
        
        /// <summary>Setzt die Unternodes.
        /// </summary>
        /// <param name="tnParentNode">Parentnode</param>
        /// <param name="tnSourceNode">Quellnode</param>
        /// <returns>Zwischennode, welcher an den Parentnode referenziert wird.</returns>
        private TreeNode SetNodes(TreeNode tnParentNode, XmlNode tnSourceNode, CConfiguration Configuration)
        {
            // Each child element is matched against the known node types and, if recognised,
            // created, filled, appended to tnParentNode and then handled recursively.
            foreach (XmlNode tnSubNode in tnSourceNode.ChildNodes)
            {
                string sTempName = "";

                // The type can also come from the first attribute if it is named "class" in any
                // case; later attributes are not checked for it.
                if (tnSubNode.Attributes.Count != 0)
                {
                    if (tnSubNode.Attributes[0].Name.ToLower() == "class")
                    {
                        sTempName = tnSubNode.Attributes[0].InnerText;
                    }
                }

                // Matches either the element name or the class attribute against the C# type name,
                // so renaming one of these classes changes which elements are recognised.
                if (tnSubNode.Name == typeof(CClient101).Name || sTempName == typeof(CClient101).Name)
                {
                    // The node reads its own values before it is appended, and its children are
                    // built only after that.
                    CClient101 cNew = new CClient101("Client101");
                    cNew.ReadMeFromXml(tnSubNode);
                    tnParentNode.Nodes.Add(cNew);
                    if (tnSubNode.HasChildNodes)
                    {
                        SetNodes(cNew, tnSubNode, Configuration);
                    }
                }
                else if (tnSubNode.Name == typeof(CClient104).Name || sTempName == typeof(CClient104).Name)
                {
                    CClient104 cNew = new CClient104("Client104");
                    cNew.ReadMeFromXml(tnSubNode);
                    tnParentNode.Nodes.Add(cNew);
                    if (tnSubNode.HasChildNodes)
                    {
                        SetNodes(cNew, tnSubNode, Configuration);
                    }
                }
                else if (tnSubNode.Name == typeof(CClient103).Name || sTempName == typeof(CClient103).Name)
                {
                    CClient103 cNew = new CClient103("Client103");
                    cNew.ReadMeFromXml(tnSubNode);
                    tnParentNode.Nodes.Add(cNew);
                    if (tnSubNode.HasChildNodes)
                    {
                        SetNodes(cNew, tnSubNode, Configuration);
                    }
                }
                else if (tnSubNode.Name == typeof(CServer101).Name || sTempName == typeof(CServer101).Name)
                {
                    CServer101 cNew = new CServer101("Server101");
                    cNew.ReadMeFromXml(tnSubNode);
                    tnParentNode.Nodes.Add(cNew);
                    if (tnSubNode.HasChildNodes)
                    {
                        SetNodes(cNew, tnSubNode, Configuration);
                    }
                }
                else if (tnSubNode.Name == typeof(CServer104).Name || sTempName == typeof(CServer104).Name)
                {
                    CServer104 cNew = new CServer104("Server104");
                    cNew.ReadMeFromXml(tnSubNode);
                    tnParentNode.Nodes.Add(cNew);
                    if (tnSubNode.HasChildNodes)
                    {
                        SetNodes(cNew, tnSubNode, Configuration);
                    }
                }
                else if (tnSubNode.Name == typeof(CClientConnection101).Name || sTempName == typeof(CClientConnection101).Name)
                {
                    // Connection nodes also receive their parent in the constructor, unlike the
                    // client and server nodes above.
                    CClientConnection101 cNew = new CClientConnection101("ClientConnection101", tnParentNode);
                    cNew.ReadMeFromXml(tnSubNode);
                    tnParentNode.Nodes.Add(cNew);
                    if (tnSubNode.HasChildNodes)
                    {
                        SetNodes(cNew, tnSubNode, Configuration);
                    }
                }
                else if (tnSubNode.Name == typeof(CClientConnection103).Name || sTempName == typeof(CClientConnection103).Name)
                {
                    CClientConnection103 cNew = new CClientConnection103("ClientConnection103", tnParentNode);
                    cNew.ReadMeFromXml(tnSubNode);
                    tnParentNode.Nodes.Add(cNew);
                    if (tnSubNode.HasChildNodes)
                    {
                        SetNodes(cNew, tnSubNode, Configuration);
                    }
                }
                else if (tnSubNode.Name == typeof(CClientConnection104).Name || sTempName == typeof(CClientConnection104).Name)
                {
                    CClientConnection104 cNew = new CClientConnection104("ClientConnection104", tnParentNode);
                    cNew.ReadMeFromXml(tnSubNode);
                    tnParentNode.Nodes.Add(cNew);
                    if (tnSubNode.HasChildNodes)
                    {
                        SetNodes(cNew, tnSubNode, Configuration);
                    }
                }
                else if (tnSubNode.Name == typeof(CObjectClient).Name || sTempName == typeof(CObjectClient).Name)
                {
                    // The Name attribute is matched case-sensitively here; without it, the element
                    // and its whole subtree are skipped.
                    string sNodeName = "";
                    foreach (XmlAttribute xAttribut in tnSubNode.Attributes)
                    {
                        if (xAttribut.Name == "Name")
                        {
                            sNodeName = xAttribut.InnerText;
                        }
                    }
                    if (sNodeName != "")
                    {
                        // Configuration is passed unchanged through every level of recursion, so
                        // object nodes anywhere in the tree get the root configuration.
                        CObjectClient cNew = new CObjectClient(sNodeName, tnParentNode, Configuration, "");
                        cNew.ReadMeFromXml(tnSubNode);
                        tnParentNode.Nodes.Add(cNew);
                        if (tnSubNode.HasChildNodes)
                        {
                            SetNodes(cNew, tnSubNode, Configuration);
                        }
                    }
                }
                else if (tnSubNode.Name == typeof(CObjectClient103).Name || sTempName == typeof(CObjectClient103).Name)
                {
                    string sNodeName = "";
                    foreach (XmlAttribute xAttribut in tnSubNode.Attributes)
                    {
                        if (xAttribut.Name == "Name")
                        {
                            sNodeName = xAttribut.InnerText;
                        }
                    }
                    if (sNodeName != "")
                    {
                        CObjectClient103 cNew = new CObjectClient103(sNodeName, tnParentNode, Configuration, "");
                        cNew.ReadMeFromXml(tnSubNode);
                        tnParentNode.Nodes.Add(cNew);
                        if (tnSubNode.HasChildNodes)
                        {
                            SetNodes(cNew, tnSubNode, Configuration);
                        }
                    }
                }
                else if (tnSubNode.Name == typeof(CObjectServerFeedback).Name)
                {
                    // Recognised by element name only; no recursion follows, so any child elements
                    // are left to the node's own ReadMeFromXml.
                    CObjectServerFeedback cNew = new CObjectServerFeedback();
                    cNew.ReadMeFromXml(tnSubNode);
                    tnParentNode.Nodes.Add(cNew);
                }
                else if (tnSubNode.Name == typeof(CObjectServer).Name || sTempName == typeof(CObjectServer).Name)
                {
                    string sNodeName = "";
                    string sNodeType = "";
                    // Unlike the client objects, name and type attributes are matched here
                    // case-insensitively.
                    foreach (XmlAttribute xAttribut in tnSubNode.Attributes)
                    {
                        if (xAttribut.Name.ToLower() == "name")
                        {
                            sNodeName = xAttribut.InnerText;
                        }
                        else if (xAttribut.Name.ToLower() == "type")
                        {
                            // InnerXml returns the attribute value in escaped form, so characters
                            // such as & stay as entity references.
                            sNodeType = xAttribut.InnerXml;
                        }
                    }
                    // An object with exactly this name is dropped together with its subtree.
                    if (sNodeName != "IObj105C_RP_NA")
                    {
                        // A node is created when at least one of name or type is present.
                        if (sNodeName != "" || sNodeType != "")
                        {
                            CObjectServer cNew = new CObjectServer(sNodeName, tnParentNode, Configuration, sNodeType);
                            cNew.ReadMeFromXml(tnSubNode);
                            tnParentNode.Nodes.Add(cNew);
                            if (tnSubNode.HasChildNodes)
                            {
                                SetNodes(cNew, tnSubNode, Configuration);
                            }
                        }
                    }
                }
            }

            // Returns a new detached node; the callers in this class ignore the result.
            return new TreeNode();
        }

        
        /// <summary>Methode, um einen Property zu setzen.
        /// </summary>
        /// <param name="sXMLName">Name, nach welchem im Konfigfiles gesucht werden soll.</param>
        /// <param name="tnMainNode">Node, in welchem gesucht werden soll (Parent)</param>
        /// <param name="iTargetNode">Node, welchem das Property appliziert werden soll.</param>
        private void SetNodeValue(string sXMLName, XmlNode tnMainNode, ITreeNode iTargetNode)
        {
            // Finds the value stored under sXMLName among the Parameter elements of tnMainNode.
            string sValue = null;
            sValue = GetValuesFromImportXML(sXMLName, tnMainNode, iTargetNode);

            // A null or empty result changes nothing, so a missing Parameter keeps the value the
            // target node read itself.
            if (!string.IsNullOrEmpty(sValue))
            {
                // The target property is found by its XML save name; if the node has no such
                // property the value is dropped.
                CProperty cProp = iTargetNode.Properties.Find(x => x.gtyXMLSave.sName == sXMLName);

                if (cProp != null)
                {
                    cProp.gtyValue.sValue = sValue;
                    // Called after every change so the node can update property visibility that
                    // depends on this value.
                    iTargetNode.CheckPropertyForInvisible(cProp);
                }
            }
        }

        /// <summary>Umwandeln der Properties, da diese zu Flags wurden.
        /// </summary>
        /// <param name="sXMLName">Parametername, welcher diese Änderung unterliegt.</param>
        /// <param name="iSubNode">Node, in welchem gesucht werden soll (Parent)</param>
        /// <param name="iVersion">Version des Konfigfiles.</param>
        private void SetCounterModeClient(string sXMLName, ITreeNode iSubNode, int iVersion)
        {
            // Applies only to files below version 243, e.g. a file with Version "2.4.0" gives 240
            // and is remapped, while "2.5.6" gives 256 and is left alone.
            if (iVersion < 243)
            {
                // Looked up through GetPropertyByName, unlike the XML-name lookups in the other
                // methods.
                CProperty cPropByName = iSubNode.GetPropertyByName(sXMLName);
                if (cPropByName != null)
                {
                    // Mapping: "0" becomes "1", "1" becomes "2", "2" and "3" both become "3", and
                    // any other value becomes "0".
                    if (cPropByName.gtyValue.sValue == "0")
                    {
                        cPropByName.gtyValue.sValue = "1";
                    }
                    else if (cPropByName.gtyValue.sValue == "1")
                    {
                        cPropByName.gtyValue.sValue = "2";
                    }
                    else if (cPropByName.gtyValue.sValue == "2" || cPropByName.gtyValue.sValue == "3")
                    {
                        cPropByName.gtyValue.sValue = "3";
                    }
                    else
                    {
                        cPropByName.gtyValue.sValue = "0";
                    }

                    // Lets the node update dependent visibility after the remap.
                    iSubNode.CheckPropertyForInvisible(cPropByName);
                }
            }
        }

        /// <summary>Methode, um die Properties aus dem Konfigfile auszulesen.
        /// </summary>
        /// <param name="sXMLName"></param>
        /// <param name="tnMainNode"></param>
        /// <param name="iTargetNode"></param>
        /// <returns></returns>
        private string GetValuesFromImportXML(string sXMLName, XmlNode tnMainNode, ITreeNode iTargetNode)
        {
            string sVal = null;
            string sName, sType;

            // Only direct children of tnMainNode are searched; Parameter elements nested deeper
            // are not found.
            foreach (XmlNode tnSubNode in tnMainNode.ChildNodes)
            {
                // The element name is compared case-insensitively.
                if (tnSubNode.Name.ToUpper() == ("Parameter".ToUpper()))
                {
                    sName = "";
                    sType = "";
                    // Reset for each element, so a matching element without a val attribute
                    // returns "", which SetNodeValue ignores.
                    sVal = "";
                    foreach (XmlAttribute xAttribut in tnSubNode.Attributes)
                    {
                        if (xAttribut.Name.ToLower() == ("name".ToLower()))
                        {
                            sName = xAttribut.InnerText;
                        }
                        else if (xAttribut.Name.ToLower() == ("type".ToLower()))
                        {
                            sType = xAttribut.InnerText;
                        }
                        else if (xAttribut.Name.ToLower() == ("val".ToLower()))
                        {
                            sVal = xAttribut.InnerText;
                        }
                    }

                    // The name comparison is case-sensitive, and the first matching Parameter
                    // element wins.
                    if (sName == sXMLName)
                    {
                        return sVal;
                    }
                }
            }

            // null tells SetNodeValue that no such parameter exists.
            return null;
        }
        #endregion Methoden ....
    }
}
