/*
 * Exports a project as one HTML report and then opens it in the default web browser. Generate
 * writes the page in a fixed order. First come the style rules and a two-column server table.
 * Then, for each child of the server, it writes an object table built by a recursive walk,
 * followed by that child's data sets, reports and GOOSE blocks. Last comes a table for each
 * enumeration type met along the way. The enumerations are shared state: GetAttribute_Type adds
 * them to _ListOfEnums while object rows are written, and Generate_Enums prints that list
 * afterwards. Only text sent through GetHMTLabel has umlauts and the sharp s replaced by entity
 * names.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using _61850ConfiguratorV3;
using _61850ConfiguratorV3.IEC61850;
using Class = _61850ConfiguratorV3.IEC61850.Class;

namespace _61850ConfiguratorV3.Engine
{
    /// <summary>
    /// Builds the whole HTML document in one pass through a StreamWriter. The only state kept
    /// between its helper calls is the list of enumerations collected for the closing section.
    /// </summary>
    class CHTMLGenerator
    {
        /// <summary>
        /// Enumerations referenced by the basic types of data attributes, in the order they are
        /// first met. GetAttribute_Type fills the list and Generate_Enums reads it. Each
        /// enumeration name appears at most once, because the add is guarded by a name check.
        /// </summary>
        private List<CPropertyModel.CEnum> _ListOfEnums = new List<CPropertyModel.CEnum>();

        /// <summary>
        /// Writes the report to sPath and then tries to open it in the browser. The browser's
        /// success or failure is not reported back to the caller. The server, object and
        /// enumeration sections must be written in the order shown, because the enumeration section
        /// prints whatever the object section collected.
        /// </summary>
        public void Generate(C61850Project cProject, string sPath)
        {
            // The list is reset on every call, so a second export with the same instance lists
            // only the enumerations of the current project rather than ones left over from the
            // previous run.
            _ListOfEnums = new List<CPropertyModel.CEnum>();  ////clean list for enums used for DAs

            // The second argument false creates the file or truncates an existing one. Nothing is
            // appended to an earlier report at the same path.
            StreamWriter swStreamWriter = new StreamWriter(sPath, false); ////overwrite existing file
            swStreamWriter.Flush();

            ////generate project name      
            string sProjectName = CGlobal.sCurrentProjectName.Length >= 4 ? CGlobal.sCurrentProjectName.Remove(CGlobal.sCurrentProjectName.Length - 4, 4) + "   " : "";
            // The page title is the project name with its last four characters dropped, three
            // spaces, a timestamp and ".html". For example, a 10-character project name keeps its
            // first 6 characters. A name shorter than four characters contributes nothing, and the
            // title is just the timestamp plus ".html".
            string sName = sProjectName + DateTime.Now.ToString("yyyy-MM-dd HH.mm.ss") + ".html";

            swStreamWriter.WriteLine("<!DOCTYPE html>");
            swStreamWriter.WriteLine("<html>");
            swStreamWriter.WriteLine("<head>");
            swStreamWriter.WriteLine("  <title>" + sName + "</title>");
            swStreamWriter.WriteLine("  <h4>" + CLanguageModel.GetText("sMsg_Project") + ": " + CGlobal.sCurrentProjectName + "</h4>");
            // The "created" heading shows the current time in the culture's default format, unlike
            // the fixed pattern used for the title.
            swStreamWriter.WriteLine("  <h1>" + GetHMTLabel(CLanguageModel.GetText("sMsg_HTHLExport_Created")) + DateTime.Now.ToString() + "</h1>");

            // The style block has to be written before the tables, because the classes Server,
            // Objects and Enum that the tables use are defined here.
            CreateTableStyle(swStreamWriter);

            Generate_CServer(swStreamWriter, cProject.GetServer());
                        
            // This pass fills _ListOfEnums as a side effect of writing the object rows, so it has
            // to run before Generate_Enums.
            Generate_Objects(swStreamWriter, cProject.GetServer(), cProject);
          
            Generate_Enums(swStreamWriter, cProject.GetServer(), cProject);

            swStreamWriter.WriteLine("</head>");
            swStreamWriter.WriteLine("<body>");
            swStreamWriter.WriteLine("</body>");

            swStreamWriter.WriteLine("</html>");

            // Closing flushes the buffered text to disk, which must happen before the browser is
            // pointed at the file. Otherwise it could open a partial page.
            swStreamWriter.Close();
            // DefaultWebBrowser may return null when no browser command is registered.
            // StartBrowser catches any exception from starting the process and returns false,
            // which is ignored here.
            StartBrowser(DefaultWebBrowser, sPath);
        }

        /// <summary>
        /// Writes the server settings as label/value rows. The set of rows depends on the
        /// authentication flag, the client connection count and the time synchronisation mode.
        /// Labels come from GetPropertyText and values from GetPropertyValueByName on the server
        /// element.
        /// </summary>
        private void Generate_CServer(StreamWriter swStreamWriter, Class.CServer cServer)
        {
            swStreamWriter.WriteLine("  <table class=\"Server\">");
            CreateTableEntry_Columns2(swStreamWriter, "ServerName", cServer);
            CreateTableEntry_Columns2(swStreamWriter, "Description", cServer);
            CreateTableEntry_Columns2(swStreamWriter, "ServerIPAdress", cServer);
            CreateTableEntry_Columns2(swStreamWriter, "ServerGateway", cServer);
            CreateTableEntry_Columns2(swStreamWriter, "ServerSubnetmask", cServer);

            CreateTableEntry_Columns2(swStreamWriter, "KeepAliveTime", cServer);

            // Authentication rows appear only when the stored value is exactly "1". Any other
            // value, including an empty one, leaves both rows out.
            if (cServer.GetPropertyValueByName("Authentication") == "1")   ////Authenication: 1=yes 
            {
                CreateTableEntry_Columns2(swStreamWriter, "AuthenticationString", cServer);
                CreateTableEntry_Columns2(swStreamWriter, "AuthenticationStringVariable", cServer);
            }

            // The stored connection count is zero-based, so one is added before display. For
            // example, a stored "2" shows 3 and emits ClientIP1 to ClientIP3. Convert.ToInt32
            // turns null into 0, which gives one connection, and throws on text that is not a
            // number.
            int nnoOfClientConnections = 1 + Convert.ToInt32(cServer.GetPropertyValueByName("ServerClientConnCount"));
            CreateTableEntry_Columns2(swStreamWriter, cServer.GetPropertyText("ServerClientConnCount"), nnoOfClientConnections.ToString());

            // ClientIP1 is always listed. Further addresses follow the computed count, up to
            // ClientIP5, and counts above five still show only five addresses.
            CreateTableEntry_Columns2(swStreamWriter, "ClientIP1", cServer);
            if (nnoOfClientConnections > 1) CreateTableEntry_Columns2(swStreamWriter, "ClientIP2", cServer);
            if (nnoOfClientConnections > 2) CreateTableEntry_Columns2(swStreamWriter, "ClientIP3", cServer);
            if (nnoOfClientConnections > 3) CreateTableEntry_Columns2(swStreamWriter, "ClientIP4", cServer);
            if (nnoOfClientConnections > 4) CreateTableEntry_Columns2(swStreamWriter, "ClientIP5", cServer);

            // This sets ReferencedEnum on the server's own property from its type name, so the
            // lookup stays on the project object after the export. The display text then defaults
            // to the raw stored value.
            cServer.GetPropertyByName("ServerTimeSync").Value.ReferencedEnum = CPropertyModel.GetEnum(cServer.GetPropertyByName("ServerTimeSync").Value.Type);
            string sServerTimeSync = cServer.GetPropertyByName("ServerTimeSync").Value.Value;

            // If the enumeration exists and has an entry whose ID, written as text, equals the
            // stored value, that entry's description replaces the raw value. If no entry matches,
            // the number is shown as it is.
            if (cServer.GetPropertyByName("ServerTimeSync").Value.ReferencedEnum != null)
                if (cServer.GetPropertyByName("ServerTimeSync").Value.ReferencedEnum.Entries.Exists(x => x.ID.ToString() == cServer.GetPropertyValueByName("ServerTimeSync")))
                    sServerTimeSync = cServer.GetPropertyByName("ServerTimeSync").Value.ReferencedEnum.Entries.Find(x => x.ID.ToString() == cServer.GetPropertyValueByName("ServerTimeSync")).Description;


            CreateTableEntry_Columns2(swStreamWriter, cServer.GetPropertyText("ServerTimeSync"), sServerTimeSync);

            // Modes "0" and "1" show the time zone and daylight-saving rows whose properties are
            // marked visible. Mode "1" also adds the three NTP rows. Modes "2" and "3" show only
            // the input and output addresses, and any other value adds nothing after the mode row.
            if (cServer.GetPropertyValueByName("ServerTimeSync") == "0" || cServer.GetPropertyValueByName("ServerTimeSync") == "1")
                {
                    if (cServer.GetPropertyByName("ServerTimezone8xx").IsVisible)
                        CreateTableEntry_Columns2(swStreamWriter, cServer.GetPropertyText("ServerTimezone8xx"), cServer.GetPropertyValueByName("ServerTimezone8xx"));

                    if (cServer.GetPropertyByName("ServerDLSMode8xx").IsVisible)
                        CreateTableEntry_Columns2(swStreamWriter, cServer.GetPropertyText("ServerDLSMode8xx"), cServer.GetPropertyValueByName("ServerDLSMode8xx"));

                    if (cServer.GetPropertyByName("ServerTimezoneIPC").IsVisible)
                        CreateTableEntry_Columns2(swStreamWriter, cServer.GetPropertyText("ServerTimezoneIPC"), cServer.GetPropertyValueByName("ServerTimezoneIPC"));

                    if (cServer.GetPropertyByName("ServerDLSModeIPC").IsVisible)
                        CreateTableEntry_Columns2(swStreamWriter, cServer.GetPropertyText("ServerDLSModeIPC"), cServer.GetPropertyValueByName("ServerDLSModeIPC"));

                    if (cServer.GetPropertyValueByName("ServerTimeSync") == "1")
                    {
                        CreateTableEntry_Columns2(swStreamWriter, cServer.GetPropertyText("ServerNTPSrvAdr"), cServer.GetPropertyValueByName("ServerNTPSrvAdr"));
                        CreateTableEntry_Columns2(swStreamWriter, cServer.GetPropertyText("ServerNTPUpdateTime"), cServer.GetPropertyValueByName("ServerNTPUpdateTime"));
                        CreateTableEntry_Columns2(swStreamWriter, cServer.GetPropertyText("ServerNTPTimeout"), cServer.GetPropertyValueByName("ServerNTPTimeout"));
                    }
                }
            else if (cServer.GetPropertyValueByName("ServerTimeSync") == "2" || cServer.GetPropertyValueByName("ServerTimeSync") == "3")
            {
                CreateTableEntry_Columns2(swStreamWriter, cServer.GetPropertyText("ServerTimeIOAdr_In"), cServer.GetPropertyValueByName("ServerTimeIOAdr_In"));
                CreateTableEntry_Columns2(swStreamWriter, cServer.GetPropertyText("ServerTimeIOAdr_Out"), cServer.GetPropertyValueByName("ServerTimeIOAdr_Out"));
            }

            swStreamWriter.WriteLine("  </table>");
        }

        /// <summary>
        /// Writes one section per child of the server node. Each section has a heading with the
        /// child's name and an object table covering the child's whole subtree. It is followed by
        /// that child's data sets, reports and GOOSE blocks, and ends with a horizontal rule.
        /// </summary>
        private void Generate_Objects(StreamWriter swStreamWriter, Class.CServer cServer, C61850Project cProject)
        {
            foreach (Class.Basic.IBaseElement iLD in cProject.GetChildNodes(cServer.ID))
            {
                swStreamWriter.WriteLine("  <h4>" + GetHMTLabel(CLanguageModel.GetText("sMsg_HTHLExport_Objects")) + " " + iLD.Name + "</h4>");

                // The seven col widths set the first seven columns. The header row that follows
                // has eight cells, matching the eight cells CreateTableEntry_Object writes per
                // row.
                swStreamWriter.WriteLine("  <table class=\"Objects\">");
                swStreamWriter.WriteLine("  <col width=\"100px\"/>"); ////NodeName
                swStreamWriter.WriteLine("  <col width=\"100px\" />"); ////NodeType
                swStreamWriter.WriteLine("  <col width=\"50px\" />"); ////Description
                swStreamWriter.WriteLine("  <col width=\"50px\" />"); ////FC
                swStreamWriter.WriteLine("  <col width=\"80px\" />"); ////trgOps
                swStreamWriter.WriteLine("  <col width=\"100px\" />"); ////Access
                swStreamWriter.WriteLine("  <col width=\"200px\" />"); ////ObjectVariable
                swStreamWriter.WriteLine("  <tr>");
                swStreamWriter.WriteLine("      <th>" + GetHMTLabel(CLanguageModel.GetText("sMsg_HTHLExport_ObjectColumn1")) + "</th>");
                swStreamWriter.WriteLine("      <th>" + GetHMTLabel(CLanguageModel.GetText("sMsg_HTHLExport_ObjectColumn2")) + "</th>");               
                swStreamWriter.WriteLine("      <th>" + GetHMTLabel(CLanguageModel.GetText("sMsg_HTHLExport_ObjectColumn3")) + "</th>");
                swStreamWriter.WriteLine("      <th>" + GetHMTLabel(CLanguageModel.GetText("sMsg_HTHLExport_ObjectColumn4")) + "</th>");
                swStreamWriter.WriteLine("      <th>" + GetHMTLabel(CLanguageModel.GetText("sMsg_HTHLExport_ObjectColumn5")) + "</th>");
                swStreamWriter.WriteLine("      <th>" + GetHMTLabel(CLanguageModel.GetText("sMsg_HTHLExport_ObjectColumn6")) + "</th>");
                swStreamWriter.WriteLine("      <th>" + GetHMTLabel(CLanguageModel.GetText("sMsg_HTHLExport_ObjectColumn7")) + "</th>");
                swStreamWriter.WriteLine("      <th>" + GetHMTLabel(CLanguageModel.GetText("sMsg_HTHLExport_ObjectColumn8")) + "</th>");
                swStreamWriter.WriteLine("  </tr>");

                // The recursion starts at the section's root element itself, so the root gets the
                // first row of the table when its type qualifies.
                CreateTableEntry_Object(swStreamWriter, iLD, cProject);
                                               
                swStreamWriter.WriteLine("  </table>");

                // Data sets, reports and GOOSE blocks are fetched with iLD as the scope, so each
                // section lists only the elements that GetElementsByTypeT finds under that child.
                Generate_DataSets(swStreamWriter, cProject.GetElementsByTypeT<Class.CDataSet>(typeof(Class.CDataSet), iLD), cProject);

                Generate_Reports(swStreamWriter, cProject.GetElementsByTypeT<Class.CReport>(typeof(Class.CReport), iLD), cProject);

                Generate_GOOSE(swStreamWriter, cProject.GetElementsByTypeT<Class.CGoose>(typeof(Class.CGoose), iLD), cProject);

                swStreamWriter.WriteLine("  <hr/>");
            }    
        }

        /// <summary>
        /// Writes the closing enumeration section from _ListOfEnums. The heading is written even
        /// when the list is empty. Each enumeration gets a named anchor and a two-column table of
        /// its entry IDs and descriptions.
        /// </summary>
        private void Generate_Enums(StreamWriter swStreamWriter, Class.CServer cServer, C61850Project cProject)
        {
            swStreamWriter.WriteLine("  <hr/>");
            swStreamWriter.WriteLine("  <h4>" + GetHMTLabel(CLanguageModel.GetText("sMsg_HTHLExport_Enums")) + "</h4>");

            foreach (CPropertyModel.CEnum iEnum in _ListOfEnums)
            {
                // The anchor name is the enumeration name, which is the same text
                // GetAttribute_Type puts after "#" in the type links, so clicking a type in an
                // object row jumps here.
                swStreamWriter.WriteLine("  <A NAME=\"" + iEnum.Name + "\"/>");
                swStreamWriter.WriteLine("  <h1>" + iEnum.Name + "</h1>");
                swStreamWriter.WriteLine("  <table class=\"Enum\">");
                swStreamWriter.WriteLine("  <col width=\"50px\" />"); ////no
                swStreamWriter.WriteLine("  <col width=\"300px\" />"); ////description
                swStreamWriter.WriteLine("  <tr>");
                swStreamWriter.WriteLine("      <th>" + GetHMTLabel(CLanguageModel.GetText("sMsg_HTHLExport_EnumColumn1")) + "</th>");
                swStreamWriter.WriteLine("      <th>" + GetHMTLabel(CLanguageModel.GetText("sMsg_HTHLExport_EnumColumn2")) + "</th>");
                swStreamWriter.WriteLine("  </tr>");

                foreach (CPropertyModel.CEnumItem cItem in iEnum.Entries)
                {
                    swStreamWriter.WriteLine("  <tr>");
                    swStreamWriter.WriteLine("      <td>" + cItem.ID + "</td>");
                    swStreamWriter.WriteLine("      <td>" + cItem.Description + "</td>");
                    swStreamWriter.WriteLine("  </tr>");
                }
                swStreamWriter.WriteLine("  </table>");
            }
        }

        /// <summary>
        /// Writes one table of report settings for the given reports, or nothing at all when the
        /// list is empty. Above the table it shows the server's report buffer size as a heading.
        /// </summary>
        private void Generate_Reports(StreamWriter swStreamWriter, List<Class.CReport> ListOfReports, C61850Project cProject)
        {
            if (ListOfReports.Count > 0)
            {
                swStreamWriter.WriteLine("  <h4>" + GetHMTLabel(CLanguageModel.GetText("sMsg_HTHLExport_Reports")) + "</h4>");
                swStreamWriter.WriteLine("  <h1>" + GetHMTLabel(cProject.GetServer().GetPropertyText("ReportBuffersize")) + ": " + cProject.GetServer().GetPropertyValueByName("ReportBuffersize") + " [DWORD]</h1>");
                swStreamWriter.WriteLine("  <table class=\"Objects\">");
                swStreamWriter.WriteLine("  <col width=\"100px\"/>"); ////1
                swStreamWriter.WriteLine("  <col width=\"100px\" />");
                swStreamWriter.WriteLine("  <col width=\"100px\" />");
                swStreamWriter.WriteLine("  <col width=\"80px\" />"); ////4
                swStreamWriter.WriteLine("  <col width=\"80px\" />");
                swStreamWriter.WriteLine("  <col width=\"80px\" />");
                swStreamWriter.WriteLine("  <col width=\"80px\" />");
                swStreamWriter.WriteLine("  <col width=\"100px\" />");
                swStreamWriter.WriteLine("  <col width=\"200px\" />");
                swStreamWriter.WriteLine("  <col width=\"300px\" />");
                swStreamWriter.WriteLine("  <tr>");                
                // Column headers take their text from the first report's property labels, so every
                // report in the list is assumed to carry the same labels. The last two headers are
                // fixed English words.
                swStreamWriter.WriteLine("      <th>" + GetHMTLabel(ListOfReports[0].GetPropertyText("ReportName")) + "</th>");
                swStreamWriter.WriteLine("      <th>" + GetHMTLabel(ListOfReports[0].GetPropertyText("ReportDescription")) + "</th>");
                swStreamWriter.WriteLine("      <th>" + GetHMTLabel(ListOfReports[0].GetPropertyText("ReportID")) + "</th>");
                swStreamWriter.WriteLine("      <th>" + GetHMTLabel(ListOfReports[0].GetPropertyText("ReportBuffered")) + "</th>");
                swStreamWriter.WriteLine("      <th>" + GetHMTLabel(ListOfReports[0].GetPropertyText("ReportRetain")) + "</th>");
                swStreamWriter.WriteLine("      <th>" + GetHMTLabel(ListOfReports[0].GetPropertyText("ReportBufferTime")) + "</th>");
                swStreamWriter.WriteLine("      <th>" + GetHMTLabel(ListOfReports[0].GetPropertyText("ReportIntegrityPeriod")) + "</th>");
                swStreamWriter.WriteLine("      <th>" + GetHMTLabel(ListOfReports[0].GetPropertyText("ReportConfigRevision")) + "</th>");
                swStreamWriter.WriteLine("      <th>" + GetHMTLabel(ListOfReports[0].GetPropertyText("ReportDataSet")) + "</th>");
                swStreamWriter.WriteLine("      <th>" + "TrgOps" + "</th>");
                swStreamWriter.WriteLine("      <th>" + "OptFields" + "</th>");
                swStreamWriter.WriteLine("  </tr>");

                // Each report adds one row of eleven cells, in the same order as the eleven
                // headers above.
                foreach (Class.CReport cRpt in ListOfReports)
                {
                    CreateTableEntry_Report(swStreamWriter, cRpt, cProject);
                }

                swStreamWriter.WriteLine("  </table>");
            }
        }

        /// <summary>
        /// Writes one table for the given GOOSE control blocks, or nothing when the list is empty.
        /// It is laid out like the report table, with fourteen headers taken from the first block's
        /// property labels.
        /// </summary>
        private void Generate_GOOSE(StreamWriter swStreamWriter, List<Class.CGoose> ListOfGoose, C61850Project cProject)
        {
            if (ListOfGoose.Count > 0)
            {
                swStreamWriter.WriteLine("  <h4>" + GetHMTLabel(CLanguageModel.GetText("sMsg_HTHLExport_GOOSE")) + "</h4>");
                swStreamWriter.WriteLine("  <table class=\"Objects\">");
                swStreamWriter.WriteLine("  <col width=\"100px\"/>"); ////1
                swStreamWriter.WriteLine("  <col width=\"120px\" />");
                swStreamWriter.WriteLine("  <col width=\"120px\" />");
                swStreamWriter.WriteLine("  <col width=\"80px\" />"); ////4
                swStreamWriter.WriteLine("  <col width=\"100px\" />");
                swStreamWriter.WriteLine("  <col width=\"80px\" />");
                swStreamWriter.WriteLine("  <col width=\"80px\" />");
                swStreamWriter.WriteLine("  <col width=\"80px\" />");
                swStreamWriter.WriteLine("  <col width=\"80px\" />");
                swStreamWriter.WriteLine("  <col width=\"120px\" />");
                swStreamWriter.WriteLine("  <col width=\"80px\" />");
                swStreamWriter.WriteLine("  <col width=\"80px\" />");
                swStreamWriter.WriteLine("  <col width=\"80px\" />");
                swStreamWriter.WriteLine("  <tr>");
                swStreamWriter.WriteLine("      <th>" + GetHMTLabel(ListOfGoose[0].GetPropertyText("GooseName")) + "</th>");
                swStreamWriter.WriteLine("      <th>" + GetHMTLabel(ListOfGoose[0].GetPropertyText("GooseDescription")) + "</th>");
                swStreamWriter.WriteLine("      <th>" + GetHMTLabel(ListOfGoose[0].GetPropertyText("GooseID")) + "</th>");
                swStreamWriter.WriteLine("      <th>" + GetHMTLabel(ListOfGoose[0].GetPropertyText("GooseConfigRevision")) + "</th>");
                swStreamWriter.WriteLine("      <th>" + GetHMTLabel(ListOfGoose[0].GetPropertyText("GooseDataSet")) + "</th>");
                swStreamWriter.WriteLine("      <th>" + GetHMTLabel(ListOfGoose[0].GetPropertyText("GooseNdsCom")) + "</th>");
                swStreamWriter.WriteLine("      <th>" + GetHMTLabel(ListOfGoose[0].GetPropertyText("GooseMinTime")) + "</th>");
                swStreamWriter.WriteLine("      <th>" + GetHMTLabel(ListOfGoose[0].GetPropertyText("GooseMaxTime")) + "</th>");
                swStreamWriter.WriteLine("      <th>" + GetHMTLabel(ListOfGoose[0].GetPropertyText("GooseSourcePort")) + "</th>");
                swStreamWriter.WriteLine("      <th>" + GetHMTLabel(ListOfGoose[0].GetPropertyText("GooseDestMAC")) + "</th>");
                swStreamWriter.WriteLine("      <th>" + GetHMTLabel(ListOfGoose[0].GetPropertyText("GooseAppID")) + "</th>");
                swStreamWriter.WriteLine("      <th>" + GetHMTLabel(ListOfGoose[0].GetPropertyText("GooseVLAN")) + "</th>");
                swStreamWriter.WriteLine("      <th>" + GetHMTLabel(ListOfGoose[0].GetPropertyText("GooseVLANID")) + "</th>");
                swStreamWriter.WriteLine("      <th>" + GetHMTLabel(ListOfGoose[0].GetPropertyText("GooseVLANPrio")) + "</th>");
                swStreamWriter.WriteLine("  </tr>");

                // CreateTableEntry_GOOSE writes exactly fourteen cells per block, with empty VLAN
                // cells when VLAN is off, so the rows stay aligned with the headers.
                foreach (Class.CGoose cGcb in ListOfGoose)
                {
                    CreateTableEntry_GOOSE(swStreamWriter, cGcb, cProject);
                }

                swStreamWriter.WriteLine("  </table>");
            }
        }

        /// <summary>
        /// Writes, for each data set, its name and description as small headings, followed by a
        /// one-column table. The table has the data set name as its header and one row per data set
        /// entry found under it. Nothing is written when there are no data sets.
        /// </summary>
        private void Generate_DataSets(StreamWriter swStreamWriter, List<Class.CDataSet> ListOfDataSets, C61850Project cProject)
        {
            if (ListOfDataSets.Count > 0)
            {
                swStreamWriter.WriteLine("  <h4>" + GetHMTLabel(CLanguageModel.GetText("sMsg_HTHLExport_DataSets")) + "</h4>");
                
                foreach (Class.CDataSet cDS in ListOfDataSets)
                {
                    swStreamWriter.WriteLine("  <h2>" + GetHMTLabel(CLanguageModel.GetText("sMsg_HTHLExport_Name") + ": " + cDS.Name) + "</h2>");
                    // The description is read from the DataSetDescription property and passed
                    // through GetHMTLabel together with the localized label text.
                    swStreamWriter.WriteLine("  <h2>" + GetHMTLabel(CLanguageModel.GetText("sMsg_HTHLExport_Description") + ": " + cDS.GetPropertyValueByName("DataSetDescription")) + "</h2>");
                    swStreamWriter.WriteLine("  <table class=\"Objects\">");
                    swStreamWriter.WriteLine("  <col width=\"500px\" />");
                    swStreamWriter.WriteLine("  <tr>");
                    swStreamWriter.WriteLine("     <th>" + cDS.Name + "</th>");
                    swStreamWriter.WriteLine("  </tr>");

                    foreach (Class.CDataSetEntry cDSE in cProject.GetElementsByTypeT<Class.CDataSetEntry>(typeof(Class.CDataSetEntry), cDS))
                    {
                        swStreamWriter.WriteLine("  <tr>");
                        swStreamWriter.WriteLine("     <td>" + cDSE.Name + "</td>");
                        swStreamWriter.WriteLine("  </tr>");
                    }

                    swStreamWriter.WriteLine("  </table>");
                    // The empty h1 adds only the heading's top margin, as vertical space between
                    // successive data set tables.
                    swStreamWriter.WriteLine("  <h1> </h1>");
                }
            }
        }
        
        /// <summary>
        /// Writes one row of eleven cells for a report control block. The data set column shows a
        /// name rather than the stored index. The trigger options and optional fields are each
        /// joined into one cell with " | ".
        /// </summary>
        private void CreateTableEntry_Report(StreamWriter swStreamWriter, Class.CReport cRpt, C61850Project cProject)
        {
            // The report's data set link counts as empty when its property has no referenced
            // enumeration, or one with no entries. In that case a list is rebuilt from the project
            // tree.
            bool isEmpty = false;

            if (cRpt.GetPropertyByName("ReportDataSet").Value.ReferencedEnum == null)
            {
                isEmpty = true;
            }
            else if (cRpt.GetPropertyByName("ReportDataSet").Value.ReferencedEnum.Entries.Count == 0)
            {
                isEmpty = true;
            }

            CPropertyModel.CEnum cDataSetEnum = cRpt.GetPropertyByName("ReportDataSet").Value.ReferencedEnum;

            if (isEmpty)
            {
                ////When no data sets are linked, a list of the data sets is created.
                Class.Basic.IBaseElement iDSs = cProject.GetParentByType(cRpt.ID, typeof(Class.CLogicalNode));
                iDSs = cProject.Find(x => (x.IDParent == iDSs.ID && x.Name == "DataSets"));

                if (iDSs != null)
                {
                    List<Class.Basic.IBaseElement> ListOfDataSets = cProject.GetChildNodes(iDSs.ID);

                    // A copy of the shared "ENUM_DataSetEntries" list is cleared and filled with
                    // this node's data sets; the shared list itself stays untouched.
                    CPropertyModel.CEnum iEnum = (CPropertyModel.CEnum)CPropertyModel.GetEnum("ENUM_DataSetEntries").Clone();
                    iEnum.Entries.Clear();
                    // Entries are numbered from 0 in the order GetChildNodes returns the data
                    // sets. With data sets A and B, a stored value "1" later resolves to B.
                    int nIndex = 0;
                    foreach (Class.Basic.IBaseElement iChild in ListOfDataSets)
                        iEnum.Entries.Add(new CPropertyModel.CEnumItem(nIndex++, iChild.Name));

                    cDataSetEnum = iEnum;
                }
            }
            
            swStreamWriter.WriteLine("  <tr>");
            swStreamWriter.WriteLine("      <td>" + cRpt.GetPropertyValueByName("ReportName") + "</td>");
            swStreamWriter.WriteLine("      <td>" + cRpt.GetPropertyValueByName("ReportDescription") + "</td>");
            swStreamWriter.WriteLine("      <td>" + cRpt.GetPropertyValueByName("ReportID") + "</td>");
            swStreamWriter.WriteLine("      <td>" + (cRpt.GetPropertyValueByName("ReportBuffered") == "1" ? GetHMTLabel(CLanguageModel.GetText("sMsg_Yes")) : GetHMTLabel(CLanguageModel.GetText("sMsg_No"))) + "</td>");
            swStreamWriter.WriteLine("      <td>" + (cRpt.GetPropertyValueByName("ReportRetain") == "1" ? GetHMTLabel(CLanguageModel.GetText("sMsg_Yes")) : GetHMTLabel(CLanguageModel.GetText("sMsg_No"))) + "</td>");
            swStreamWriter.WriteLine("      <td>" + cRpt.GetPropertyValueByName("ReportBufferTime") + "</td>");
            swStreamWriter.WriteLine("      <td>" + cRpt.GetPropertyValueByName("ReportIntegrityPeriod") + "</td>");
            swStreamWriter.WriteLine("      <td>" + cRpt.GetPropertyValueByName("ReportConfigRevision") + "</td>");

            // The stored ReportDataSet value is compared with each entry ID as text. A match shows
            // that entry's description, while no match or no enumeration gives an empty cell, so
            // the column count stays at eleven.
            if (cDataSetEnum != null)
                if (cDataSetEnum.Entries.Exists(x => x.ID.ToString() == cRpt.GetPropertyValueByName("ReportDataSet")))
                    swStreamWriter.WriteLine("      <td>" + cDataSetEnum.Entries.Find(x => x.ID.ToString() == cRpt.GetPropertyValueByName("ReportDataSet")).Description + "</td>");
                else
                    swStreamWriter.WriteLine("      <td></td>");
            else
                swStreamWriter.WriteLine("      <td></td>");

            ////TrgOps
            string sTrgOps = string.Empty;
            // Each enabled flag adds its keyword, separated by " | " after the first one. For
            // example, Dchg and IntPrd set to "1" with GI set to "0" give "dchg | period".
            if (cRpt.GetPropertyValueByName("ReportTrgOptions_Dchg") == "1")
                sTrgOps += "dchg";

            if (cRpt.GetPropertyValueByName("ReportTrgOptions_Qchg") == "1")
                sTrgOps += (string.IsNullOrEmpty(sTrgOps) ? "" : " | ") + "qchg";

            if (cRpt.GetPropertyValueByName("ReportTrgOptions_Dupd") == "1")
                sTrgOps += (string.IsNullOrEmpty(sTrgOps) ? "" : " | ") + "dupd";

            if (cRpt.GetPropertyValueByName("ReportTrgOptions_IntPrd") == "1")
                sTrgOps += (string.IsNullOrEmpty(sTrgOps) ? "" : " | ") + "period";

            // GI is listed only when its flag is "1" if the report has a ReportTrgOptions_GI
            // property. If the property is absent altogether, GI is always listed.
            if (cRpt.Properties.Exists(x => x.Name == "ReportTrgOptions_GI"))
            {
                if (cRpt.GetPropertyValueByName("ReportTrgOptions_GI") == "1")
                    sTrgOps += (string.IsNullOrEmpty(sTrgOps) ? "" : " | ") + "GI";
            }
            else
                sTrgOps += (string.IsNullOrEmpty(sTrgOps) ? "" : " | ") + "GI";

            swStreamWriter.WriteLine("      <td>" + sTrgOps + "</td>");

            ////OptFields		
            string sOptFields = string.Empty;
            // Optional fields use the same joining rule. For example, ConfigRev and SeqNum give
            // "configRef | seqNum".
            if (cRpt.GetPropertyValueByName("ReportSendOptions_ConfigRev") == "1")
                sOptFields += "configRef";

            if (cRpt.GetPropertyValueByName("ReportSendOptions_DataReference") == "1")
                sOptFields += (string.IsNullOrEmpty(sOptFields) ? "" : " | ") + "dataRef";

            if (cRpt.GetPropertyValueByName("ReportSendOptions_DataSetName") == "1")
                sOptFields += (string.IsNullOrEmpty(sOptFields) ? "" : " | ") + "dataSet";

            if (cRpt.GetPropertyValueByName("ReportSendOptions_ReasonForIncl") == "1")
                sOptFields += (string.IsNullOrEmpty(sOptFields) ? "" : " | ") + "reasonCode";

            if (cRpt.GetPropertyValueByName("ReportSendOptions_SeqNum") == "1")
                sOptFields += (string.IsNullOrEmpty(sOptFields) ? "" : " | ") + "seqNum";

            if (cRpt.GetPropertyValueByName("ReportSendOptions_TimeStamp") == "1")
                sOptFields += (string.IsNullOrEmpty(sOptFields) ? "" : " | ") + "timeStamp";

            // The entryID and bufOvfl flags are read only for buffered reports. For an unbuffered
            // report they are left out even if stored as "1".
            if (cRpt.GetPropertyValueByName("ReportBuffered") == "1")
            {
                if (cRpt.GetPropertyValueByName("ReportSendOptions_EntryID") == "1")
                    sOptFields += (string.IsNullOrEmpty(sOptFields) ? "" : " | ") + "entryID";

                if (cRpt.GetPropertyValueByName("ReportSendOptions_BufOvfl") == "1")
                    sOptFields += (string.IsNullOrEmpty(sOptFields) ? "" : " | ") + "bufOvfl";
            }

            swStreamWriter.WriteLine("      <td>" + sOptFields + "</td>");
            swStreamWriter.WriteLine("  </tr>");
        }

        /// <summary>
        /// Writes one row of fourteen cells for a GOOSE control block. The data set is resolved as
        /// in the report row, and the source port is shown by its enumeration description where one
        /// matches.
        /// </summary>
        private void CreateTableEntry_GOOSE(StreamWriter swStreamWriter, Class.CGoose cGcb, C61850Project cProject)
        {
            // This follows the same rule and rebuild as in CreateTableEntry_Report, on a copy of
            // the shared "ENUM_DataSetEntries" list too.
            bool isEmpty = false;

            if (cGcb.GetPropertyByName("GooseDataSet").Value.ReferencedEnum == null)
            {
                isEmpty = true;
            }
            else if (cGcb.GetPropertyByName("GooseDataSet").Value.ReferencedEnum.Entries.Count == 0)
            {
                isEmpty = true;
            }

            CPropertyModel.CEnum cDataSetEnum = cGcb.GetPropertyByName("GooseDataSet").Value.ReferencedEnum;

            if (isEmpty)
            {
                ////When no data sets are linked, a list of the data sets is created.
                Class.Basic.IBaseElement iDSs = cProject.GetParentByType(cGcb.ID, typeof(Class.CLogicalNode));
                iDSs = cProject.Find(x => (x.IDParent == iDSs.ID && x.Name == "DataSets"));

                if (iDSs != null)
                {
                    List<Class.Basic.IBaseElement> ListOfDataSets = cProject.GetChildNodes(iDSs.ID);

                    CPropertyModel.CEnum iEnum = (CPropertyModel.CEnum)CPropertyModel.GetEnum("ENUM_DataSetEntries").Clone();
                    iEnum.Entries.Clear();
                    int nIndex = 0;
                    foreach (Class.Basic.IBaseElement iChild in ListOfDataSets)
                        iEnum.Entries.Add(new CPropertyModel.CEnumItem(nIndex++, iChild.Name));

                    cDataSetEnum = iEnum;
                }
            }
            swStreamWriter.WriteLine("  <tr>");
            swStreamWriter.WriteLine("      <td>" + cGcb.GetPropertyValueByName("GooseName") + "</td>");
            swStreamWriter.WriteLine("      <td>" + cGcb.GetPropertyValueByName("GooseDescription") + "</td>");
            swStreamWriter.WriteLine("      <td>" + cGcb.GetPropertyValueByName("GooseID") + "</td>");
            swStreamWriter.WriteLine("      <td>" + cGcb.GetPropertyValueByName("GooseConfigRevision") + "</td>");            
            
            // An unmatched data set index, or no enumeration at all, gives an empty cell.
            if (cDataSetEnum != null)
                if (cDataSetEnum.Entries.Exists(x => x.ID.ToString() == cGcb.GetPropertyValueByName("GooseDataSet")))
                    swStreamWriter.WriteLine("      <td>" + cDataSetEnum.Entries.Find(x => x.ID.ToString() == cGcb.GetPropertyValueByName("GooseDataSet")).Description + "</td>");
                else
                    swStreamWriter.WriteLine("      <td></td>");
            else
                swStreamWriter.WriteLine("      <td></td>");

            swStreamWriter.WriteLine("      <td>" + (cGcb.GetPropertyValueByName("GooseNdsCom") == "1" ? GetHMTLabel(CLanguageModel.GetText("sMsg_Yes")) : GetHMTLabel(CLanguageModel.GetText("sMsg_No"))) + "</td>");
            swStreamWriter.WriteLine("      <td>" + cGcb.GetPropertyValueByName("GooseMinTime") + "</td>");
            swStreamWriter.WriteLine("      <td>" + cGcb.GetPropertyValueByName("GooseMaxTime") + "</td>");

            // This sets ReferencedEnum on the block's own GooseSourcePort property from its type
            // name, a change that stays on the project object.
            cGcb.GetPropertyByName("GooseSourcePort").Value.ReferencedEnum = CPropertyModel.GetEnum(cGcb.GetPropertyByName("GooseSourcePort").Value.Type);

            // Unlike the data set column, an unmatched source port falls back to the raw stored
            // value instead of an empty cell.
            if (cGcb.GetPropertyByName("GooseSourcePort").Value.ReferencedEnum != null)
                if (cGcb.GetPropertyByName("GooseSourcePort").Value.ReferencedEnum.Entries.Exists(x => x.ID.ToString() == cGcb.GetPropertyValueByName("GooseSourcePort")))
                    swStreamWriter.WriteLine("      <td>" + cGcb.GetPropertyByName("GooseSourcePort").Value.ReferencedEnum.Entries.Find(x => x.ID.ToString() == cGcb.GetPropertyValueByName("GooseSourcePort")).Description + "</td>");
                else
                    swStreamWriter.WriteLine("      <td>" + cGcb.GetPropertyValueByName("GooseSourcePort") + "</td>");
            else
                swStreamWriter.WriteLine("      <td>" + cGcb.GetPropertyValueByName("GooseSourcePort") + "</td>");

            swStreamWriter.WriteLine("      <td>" + cGcb.GetPropertyValueByName("GooseDestMAC") + "</td>");
            swStreamWriter.WriteLine("      <td>" + cGcb.GetPropertyValueByName("GooseAppID") + "</td>");
            swStreamWriter.WriteLine("      <td>" + (cGcb.GetPropertyValueByName("GooseVLAN") == "1" ? GetHMTLabel(CLanguageModel.GetText("sMsg_Yes")) : GetHMTLabel(CLanguageModel.GetText("sMsg_No")))  + "</td>");

            // The VLAN ID and priority are shown only when VLAN is "1". Otherwise two empty cells
            // keep the row at fourteen cells.
            if (cGcb.GetPropertyValueByName("GooseVLAN") == "1")
            {
                swStreamWriter.WriteLine("      <td>" + cGcb.GetPropertyValueByName("GooseVLANID") + "</td>");
                swStreamWriter.WriteLine("      <td>" + cGcb.GetPropertyValueByName("GooseVLANPrio") + "</td>");
            }
            else
            {
                swStreamWriter.WriteLine("      <td></td>");
                swStreamWriter.WriteLine("      <td></td>");
            }

            swStreamWriter.WriteLine("  </tr>");
        }

        /// <summary>
        /// Walks an element's subtree depth-first, parent before children, writing one eight-cell
        /// row for each logical device, logical node, data object and data attribute. Elements of
        /// any other type get no row, but the walk still descends into their children, so matching
        /// elements below them are still listed.
        /// </summary>
        private void CreateTableEntry_Object(StreamWriter swStreamWriter, Class.Basic.IBaseElement iEle, C61850Project cProject)
        {
            if (iEle is Class.CLogicalDevice || iEle is Class.CLogicalNode || iEle is Class.CDataObject || iEle is Class.CDataAttribute)
            {
                swStreamWriter.WriteLine("  <tr>");
                // The first cell is the element's path built by Get61850Path with "." as the
                // separator. The remaining cells come from the Get… helpers, which return empty
                // text for elements they do not apply to.
                swStreamWriter.WriteLine("      <td>" + cProject.Get61850Path(iEle.ID, ".") + "</td>");
                // Writing the type cell can add an enumeration to _ListOfEnums, which is how the
                // closing enumeration section is filled.
                swStreamWriter.WriteLine("      <td>" + GetAttribute_Type(cProject, iEle) + "</td>");
                swStreamWriter.WriteLine("      <td>" + Get_Description(cProject, iEle) + "</td>");
                swStreamWriter.WriteLine("      <td>" + GetAttribute_FC(cProject, iEle) + "</td>");
                swStreamWriter.WriteLine("      <td>" + GetProperty_TriggerOption(cProject, iEle) + "</td>");
                swStreamWriter.WriteLine("      <td>" + GetAttribute_Access(cProject, iEle) + "</td>");
                swStreamWriter.WriteLine("      <td>" + GetProperty_ObjectVar(cProject, iEle) + "</td>");
                swStreamWriter.WriteLine("      <td>" + GetProperty_InitValue(cProject, iEle) + "</td>");
                swStreamWriter.WriteLine("  </tr>");
            }

            foreach (Class.Basic.IBaseElement iChild in cProject.GetChildNodes(iEle.ID))
            {
                CreateTableEntry_Object(swStreamWriter, iChild, cProject);
            }
        }

        /// <summary>
        /// Writes a label/value row for a property of an element, looked up by property name.
        /// Neither text is passed through GetHMTLabel.
        /// </summary>
        private void CreateTableEntry_Columns2(StreamWriter swStreamWriter, string sPropName, Class.Basic.IBaseElement iElement)
        {            
            swStreamWriter.WriteLine("      <tr>");
            swStreamWriter.WriteLine("             <th>" + iElement.GetPropertyText(sPropName) + "</th>");
            swStreamWriter.WriteLine("             <td>" + iElement.GetPropertyValueByName(sPropName) + "</td>");
            swStreamWriter.WriteLine("      </tr>");
        }

        /// <summary>
        /// Writes a label/value row from text the caller has already resolved, for server rows
        /// whose value is computed or translated first.
        /// </summary>
        private void CreateTableEntry_Columns2(StreamWriter swStreamWriter, string sDescription, string sValue)
        {
            swStreamWriter.WriteLine("      <tr>");
            swStreamWriter.WriteLine("             <th>" + sDescription + "</th>");
            swStreamWriter.WriteLine("             <td>" + sValue + "</td>");
            swStreamWriter.WriteLine("      </tr>");
        }

        /// <summary>
        /// Returns the label with seven characters replaced by HTML entity names: Ä, Ö, Ü, ä, ü, ö
        /// and ß. Every other character is copied unchanged. For example, "Größe" becomes
        /// "Gr&amp;ouml&amp;szlige". A null label throws on the Length access.
        /// </summary>
        private string GetHMTLabel(string sLabel)
        {
            string result = string.Empty;
            char ch;
         
            for (int i = 0; i < sLabel.Length; i++)
            {
                ch = sLabel[i];
                switch (ch)
                {
                    case '\u00C4':
                        result = result + "&Auml";
                        break;

                    case '\u00D6':
                        result = result + "&Ouml";
                        break;

                    case '\u00DC':
                        result = result + "&Uuml";
                        break;

                    case '\u00E4':
                        result = result + "&auml";
                        break;

                    case '\u00FC':
                        result = result + "&uuml";
                        break;

                    case '\u00F6':
                        result = result + "&ouml";
                        break;

                    case '\u00DF':
                        result = result + "&szlig";
                        break;

                    default:
                        result = result + ch;
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Writes the style rules for the headings and the horizontal rule, and for the three table
        /// classes the generators use: Objects for object, data set, report and GOOSE tables,
        /// Server for the server table, and Enum for the enumeration tables.
        /// </summary>
        private void CreateTableStyle(StreamWriter swStreamWriter)
        {
            swStreamWriter.WriteLine("<style>");
            swStreamWriter.WriteLine("h1 {font-family: verdana, arial, sans-serif; font-size: 14px; color: #000000; margin-top:20px; }");
            swStreamWriter.WriteLine("h2 {font-family: verdana, arial, sans-serif; font-size: 10px; color: #000000; line-height:7px; }");
            swStreamWriter.WriteLine("h4 {font-family: verdana, arial, sans-serif; font-size: 20px; color: #000000; margin-top:50px; }");
            swStreamWriter.WriteLine("hr {display: block; margin-top: 100px; margin-bottom: 100px; margin-left: 10px; margin-right: 10px; border-style: inset; border-width: 1px;}");
            swStreamWriter.WriteLine("</style>");
            
            ////Styles for objects
            swStreamWriter.WriteLine("<style type=\"text/css\">");
            swStreamWriter.WriteLine("table.Objects {");
            swStreamWriter.WriteLine("\tfont-family: verdana,arial,sans-serif;");
            swStreamWriter.WriteLine("\tfont-size:11px;");
            swStreamWriter.WriteLine("\tcolor:#333333;");
            swStreamWriter.WriteLine("\tborder-width: 1px;");
            swStreamWriter.WriteLine("\tborder-color: #666666;");
            swStreamWriter.WriteLine("\tborder-collapse: collapse;");
            swStreamWriter.WriteLine("}");
            swStreamWriter.WriteLine("table.Objects th {");
            // Each th and td in Objects tables is given a width of 50px, while the col elements
            // written by each table give the per-column widths.
            swStreamWriter.WriteLine("\twidth: 50px;");
            swStreamWriter.WriteLine("\tborder-width: 1px;");
            swStreamWriter.WriteLine("\tpadding: 1px;");
            swStreamWriter.WriteLine("\tborder-style: solid;");
            swStreamWriter.WriteLine("\tborder-color: #666666;");
            swStreamWriter.WriteLine("\tbackground-color: #dedede;");
            swStreamWriter.WriteLine("}");
            swStreamWriter.WriteLine("table.Objects td {");
            swStreamWriter.WriteLine("\twidth: 50px;");
            swStreamWriter.WriteLine("\tborder-width: 1px;");
            swStreamWriter.WriteLine("\tpadding: 1px;");
            swStreamWriter.WriteLine("\tpadding-left: 4px;");
            swStreamWriter.WriteLine("\tborder-style: solid;");
            swStreamWriter.WriteLine("\tborder-color: #666666;");
            swStreamWriter.WriteLine("\tbackground-color: #ffffff;");
            swStreamWriter.WriteLine("}");
            swStreamWriter.WriteLine("</style>");


            ////Style for Server:
            swStreamWriter.WriteLine("<style type=\"text/css\">");
            swStreamWriter.WriteLine("table.Server {");
            swStreamWriter.WriteLine("\twidth: 500px;");
            swStreamWriter.WriteLine("\tfont-family: verdana,arial,sans-serif;");
            swStreamWriter.WriteLine("\tfont-size:11px;");
            swStreamWriter.WriteLine("\tcolor:#333333;");
            swStreamWriter.WriteLine("\tborder-width: 1px;");
            swStreamWriter.WriteLine("\tborder-color: #666666;");
            swStreamWriter.WriteLine("\tborder-collapse: collapse;");
            swStreamWriter.WriteLine("}");
            swStreamWriter.WriteLine("table.Server th {");
            swStreamWriter.WriteLine("\twidth: 100px;");
            swStreamWriter.WriteLine("\ttext-align: left;");
            swStreamWriter.WriteLine("\tborder-width: 1px;");
            swStreamWriter.WriteLine("\tpadding: 4px;");
            swStreamWriter.WriteLine("\tborder-style: solid;");
            swStreamWriter.WriteLine("\tborder-color: #666666;");
            swStreamWriter.WriteLine("\tbackground-color: #dedede;");
            swStreamWriter.WriteLine("}");
            swStreamWriter.WriteLine("table.Server td {");
            swStreamWriter.WriteLine("\twidth: 100px;");
            swStreamWriter.WriteLine("\tborder-width: 1px;");
            swStreamWriter.WriteLine("\tpadding: 4px;");
            swStreamWriter.WriteLine("\tborder-style: solid;");
            swStreamWriter.WriteLine("\tborder-color: #666666;");
            swStreamWriter.WriteLine("\tbackground-color: #ffffff;");
            swStreamWriter.WriteLine("}");
            swStreamWriter.WriteLine("</style>");


            ////Style for Enums:
            swStreamWriter.WriteLine("<style type=\"text/css\">");
            swStreamWriter.WriteLine("table.Enum {");
            swStreamWriter.WriteLine("\tfont-family: verdana,arial,sans-serif;");
            swStreamWriter.WriteLine("\tfont-size:11px;");
            swStreamWriter.WriteLine("\tcolor:#333333;");
            swStreamWriter.WriteLine("\tborder-width: 1px;");
            swStreamWriter.WriteLine("\tborder-color: #666666;");
            swStreamWriter.WriteLine("\tborder-collapse: collapse;");
            swStreamWriter.WriteLine("}");
            swStreamWriter.WriteLine("table.Enum th {");
            swStreamWriter.WriteLine("\tborder-width: 1px;");
            swStreamWriter.WriteLine("\tpadding: 1px;");
            swStreamWriter.WriteLine("\tborder-style: solid;");
            swStreamWriter.WriteLine("\tborder-color: #666666;");
            swStreamWriter.WriteLine("\tbackground-color: #dedede;");
            swStreamWriter.WriteLine("}");
            swStreamWriter.WriteLine("table.Enum td {");
            swStreamWriter.WriteLine("\tborder-width: 1px;");
            swStreamWriter.WriteLine("\tpadding: 1px;");
            swStreamWriter.WriteLine("\tpadding-left: 4px;");
            swStreamWriter.WriteLine("\tborder-style: solid;");
            swStreamWriter.WriteLine("\tborder-color: #666666;");
            swStreamWriter.WriteLine("\tbackground-color: #ffffff;");
            swStreamWriter.WriteLine("}");
            swStreamWriter.WriteLine("</style>");
        }

        /// <summary>
        /// Starts a URL in the users browser
        /// </summary>
        /// <param name="FileName">The file name to start, must be a registered file type or application</param>
        /// <param name="Args">List of arguments to pass to the application</param>
        /// <returns>If the browser starts successfully then true is returned</returns>
        private bool StartBrowser(string FileName, string Args)
        {
            try
            {
                System.Diagnostics.Process.Start(FileName, "\"" + Args + "\"");
                return true;
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Reads the command registered for opening http links under HKEY_CLASSES_ROOT and returns
        /// only the program part. It returns null when the key or its default value is missing or
        /// empty.
        /// </summary>
        private string DefaultWebBrowser
        {
            get
            {
                string pth = "http\\shell\\open\\command";
                using (Microsoft.Win32.RegistryKey regkey =
                    Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(pth))
                {
                    if (regkey != null)
                    {
                        string value = regkey.GetValue(string.Empty) as string;

                        if (!String.IsNullOrEmpty(value))
                        {
                            // A value starting with a quote yields the text between the first two
                            // quotes. For example, "C:\My App\app.exe" -x "%1" gives C:\My
                            // App\app.exe.
                            if (value.First() == '"')
                                // get path from: "path" -foo -bar
                                return value.Split('\"')[1];

                            // get path from: path -foo -bar
                            return value.Split(' ')[0];
                        }
                    }

                    return null;
                }
            }
        }

        /// <summary>
        /// Returns the object variable of a data attribute that has no sub-elements, read from its
        /// Server_ObjectVariable property. It returns empty text for other elements, for attributes
        /// with children and when the property is absent.
        /// </summary>
        private string GetProperty_ObjectVar(C61850Project cProject, Class.Basic.IBaseElement iEle)
        {
            string sResult = string.Empty;
                        
            if (iEle is Class.CDataAttribute)               
                if (!cProject.HaveSubElements(iEle.ID))
                    if (iEle.Properties.Exists(x => x.Name == "Server_ObjectVariable"))
                        sResult = iEle.Properties.Find(x => x.Name == "Server_ObjectVariable").Value.Value;

            return sResult;
        }

        /// <summary>
        /// Returns the initial value shown for a leaf data attribute, and empty text for anything
        /// else. The Server_Attribute_Initvalue property is used when present, with
        /// Server_Attribute_ArrayCount as the fallback.
        /// </summary>
        private string GetProperty_InitValue(C61850Project cProject, Class.Basic.IBaseElement iEle)
        {
            string sResult = string.Empty;

            if (iEle is Class.CDataAttribute)
                if (!cProject.HaveSubElements(iEle.ID))
                {
                    Class.Basic.CProperty cProp = iEle.Properties.Find(x => x.Name == "Server_Attribute_Initvalue");

                    if (iEle.Properties.Exists(x => x.Name == "Server_Attribute_Initvalue"))
                        sResult = iEle.Properties.Find(x => x.Name == "Server_Attribute_Initvalue").Value.Value;
                    else
                        if (iEle.Properties.Exists(x => x.Name == "Server_Attribute_ArrayCount"))
                            sResult = iEle.Properties.Find(x => x.Name == "Server_Attribute_ArrayCount").Value.Value;
                    
                    // When the init-value property has a referenced enumeration and a non-empty
                    // value that matches an entry ID, the entry's description replaces the raw
                    // value. For example, a value "2" becomes the description of the entry with ID
                    // 2.
                    if (cProp != null)
                        if (cProp.Value.ReferencedEnum != null && !string.IsNullOrEmpty(cProp.Value.Value))
                            if (cProp.Value.ReferencedEnum.Entries.Exists(x => x.ID.ToString() == cProp.Value.Value))
                                sResult = cProp.Value.ReferencedEnum.Entries.Find(x => x.ID.ToString() == cProp.Value.Value).Description;
                }

            return sResult;
        }

        /// <summary>
        /// Returns the trigger option of a leaf data attribute as its enumeration description. The
        /// enumeration is looked up from the property's type name, not from ReferencedEnum.
        /// </summary>
        private string GetProperty_TriggerOption(C61850Project cProject, Class.Basic.IBaseElement iEle)
        {
            string sResult = string.Empty;

            if (iEle is Class.CDataAttribute)
                if (!cProject.HaveSubElements(iEle.ID))
                {
                    Class.Basic.CProperty cProp = iEle.Properties.Find(x => x.Name == "Server_Attribute_TriggerOption");

                    if (cProp != null)
                        if (!string.IsNullOrEmpty(cProp.Value.Value))
                            sResult = CPropertyModel.GetEnum(cProp.Value.Type).Entries.Find(x => x.ID.ToString() == cProp.Value.Value).Description;
                }

            return sResult;
        }

        /// <summary>
        /// Returns the functional constraint of a data attribute, and empty text for every other
        /// element type.
        /// </summary>
        private string GetAttribute_FC(C61850Project cProject, Class.Basic.IBaseElement iEle)
        {
            string sResult = string.Empty;

            if (iEle is Class.CDataAttribute)
                sResult = ((Class.CDataAttribute)iEle).FC;

            return sResult;
        }
           
        /// <summary>
        /// Returns the element's description from the first property, in the element's own property
        /// order, whose name is one of the five description names. The text is passed through
        /// GetHMTLabel, and empty text is returned when none of these properties exists.
        /// </summary>
        private string Get_Description(C61850Project cProject, Class.Basic.IBaseElement iEle)
        {
            string sResult = string.Empty;

            Class.Basic.CProperty cProp = iEle.Properties.Find(x => x.Name == "Description" || x.Name == "LogicalDeviceDescription" || x.Name == "LogicalNodeDescription"
                                                                 || x.Name == "Server_DataObject_Description" || x.Name == "Server_Attribute_Description");
            
            if (cProp != null)
                sResult = this.GetHMTLabel(cProp.Value.Value);

            return sResult;
        }

        /// <summary>
        /// Returns the string form of a data attribute's Access value, and empty text for other
        /// element types.
        /// </summary>
        private string GetAttribute_Access(C61850Project cProject, Class.Basic.IBaseElement iEle)
        {
            string sResult = string.Empty;

            if (iEle is Class.CDataAttribute)
                sResult = ((Class.CDataAttribute)iEle).Access.ToString();

            return sResult;
        }

        /// <summary>
        /// Returns the type cell for an object row. A data attribute whose basic type is a known
        /// enumeration becomes a link to that enumeration's anchor. Any other data attribute shows
        /// its basic type as plain text, and non-attributes get empty text.
        /// </summary>
        private string GetAttribute_Type(C61850Project cProject, Class.Basic.IBaseElement iEle)
        {
            string sResult = string.Empty;

            if (iEle is Class.CDataAttribute)
            {
                Class.CDataAttribute cDA = iEle as Class.CDataAttribute;
                if (C61850Model.ExitsEnum(cDA.BasicType))
                {
                    sResult = "<A HREF=\"#" + cDA.BasicType + "\">" + cDA.BasicType + "</A>";
                    // The enumeration is registered on first use only, checked by name, so
                    // Generate_Enums prints each one once however many attributes refer to it.
                    if (!_ListOfEnums.Exists(x => x.Name == cDA.BasicType))
                    {
                        _ListOfEnums.Add(C61850Model.GetEnum(cDA.BasicType));
                    }
                }
                else
                    sResult = cDA.BasicType;
            }
                            
            return sResult;
        }
    }
}
