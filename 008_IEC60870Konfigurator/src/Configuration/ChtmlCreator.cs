/*
 * Writes an HTML report of the configured IEC 60870-5-104 and -101 servers to a file, then opens
 * that file in the default browser. CraeteHTML walks the direct children of the first tree node.
 * For each server node it writes a parameter table, then two object tables: monitoring objects
 * with node ID below 45, and control objects with node ID 45 or above. The helper methods find
 * properties by their saved XML name, turn enum indexes into descriptions through
 * CGlobal.cPropertyModel, and pass labels through GetHMTLabel to convert umlauts. Every writer
 * method shares the one StreamWriter it is given, so each row helper must be called between the
 * table tags its caller writes. In the object tables, the helpers must also write their cells in
 * the same order as the header columns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics;
using Microsoft.Win32;
using IEC60870_Konfigurator;
using IEC60870_Konfigurator.IEC60870;

namespace IEC60870_Konfigurator.Configuration
{
    /// <summary>
    /// Has no fields: each method works only on the writer and node passed to it and on the static
    /// data in CGlobal.
    /// </summary>
    class ChtmlCreator
    {
        /// <summary>
        /// Overwrites the file at sPath, fills it with the report and opens it in the default
        /// browser. tcNodes must have at least one node, and only the direct children of tcNodes[0]
        /// are examined. Each child must be a CTreeBase, because foreach casts every element.
        /// Children that are neither CServer104 nor CServer101 produce no output.
        /// </summary>
        public void CraeteHTML( string sPath, TreeNodeCollection tcNodes )
        {
            // The append flag is false, so an existing file at sPath is truncated, not extended.
            StreamWriter swStreamWriter = new StreamWriter( sPath, false );

            swStreamWriter.Flush();

            // Drops the last four characters of the project name and adds three spaces. For
            // example, "Alpha.abc" becomes "Alpha   ". A name shorter than four characters leaves
            // the prefix empty, so Remove never gets a negative start.
            string sTitle = (CGlobal.sCurrentProjectName.Length >= 4) ?
                                          CGlobal.sCurrentProjectName.Remove( CGlobal.sCurrentProjectName.Length - 4, 4 ) + "   " :
                                          "";

            // Uses dots instead of colons in the time part, giving a title of the form "Alpha
            // yyyy-MM-dd HH.mm.ss.html".
            sTitle += DateTime.Now.ToString( "yyyy-MM-dd HH.mm.ss" ) + ".html";

            swStreamWriter.WriteLine( "<!DOCTYPE html>" );

            swStreamWriter.WriteLine( "<html>" );
            swStreamWriter.WriteLine( "<head>" );

            swStreamWriter.WriteLine("  <title>" + sTitle + "</title>");
            // Shows the full project name, including the four characters stripped from the title.
            // It is not passed through GetHMTLabel.
            swStreamWriter.WriteLine("  <h4>" + CGlobal.cLanguageModel.GetElementText("sMsg_Project") + ": " + CGlobal.sCurrentProjectName + "</h4>");
            // The creation time here uses the current culture's default date format, unlike the
            // fixed format in the title.
            swStreamWriter.WriteLine("  <h1>" + GetHMTLabel(CGlobal.cLanguageModel.GetElementText("sMsg_HTHLExp_Created")) + DateTime.Now.ToString() + "</h1>");

            // The style blocks have to be written inside the head, before any table that uses the
            // Server or Objects class.
            CreateTableStyle( swStreamWriter );

            swStreamWriter.WriteLine( "</head>" );

            //
            // Beginm body
            //
            swStreamWriter.WriteLine( "<body>" );

            // Nodes are handled in tree order, so the servers appear in the report in the same
            // order as in the tree.
            foreach ( CTreeBase cNode in tcNodes[0].Nodes )
            {
                // Compares exact runtime types, so a class derived from CServer104 would not match
                // this branch.
                if ( cNode.GetType() == typeof( CServer104 ) )
                {
                    //
                    // Server
                    //
                    swStreamWriter.WriteLine( "  <hr>" );
                    swStreamWriter.WriteLine( "  <h4>" + GetHMTLabel( cNode.Text ) + "</h4>" );
                    swStreamWriter.WriteLine( "  <table class=\"Server\">" );
                    // The protocol row is written with fixed text, not with a property, so it
                    // appears even when the node has no properties.
                    CreateTableEntry_Server(swStreamWriter, CGlobal.cLanguageModel.GetElementText("sMsg_Protocol"), "IEC 60870-5-104 Server");
                    // Each property row is left out silently when the server node has no property
                    // with that saved name.
                    CreateTableEntry_Server(swStreamWriter, cNode, "Port104");

                    //Common Adr
                    CreateTableAdressEntry_Server(swStreamWriter, GetHMTLabel(CGlobal.cLanguageModel.GetElementText("sMsg_HTMLExp_ASDU")), 
                                                                                                     cNode, new string[] { "ASDUAdr2", "ASDUAdr1" });

                    // Source Adr South
                    CreateTableAdressEntry_Server(swStreamWriter, GetHMTLabel(CGlobal.cLanguageModel.GetElementText("sMsg_HTMLExp_HerkAdr")), 
                                                                                                        cNode, new string[] { "HrkAdr" });

                    // The execution times are read from the root node tcNodes[0], not from cNode.
                    // Every server therefore shows the same values, joined with " / ".
                    CreateTableEntry_Server(swStreamWriter, tcNodes[0] as ITreeNode, CGlobal.cLanguageModel.GetElementText("sMsg_HTMLExp_ExecutionTimes"), new string[] { "AfzDefault", "AfzKurz", "AfzLang" });

                    CreateTableEntry_Server(swStreamWriter, cNode, "MaxMsgLen");
                    CreateTableEntry_Server(swStreamWriter, cNode, "ParameterT1");
                    CreateTableEntry_Server(swStreamWriter, cNode, "ParameterT2");
                    CreateTableEntry_Server(swStreamWriter, cNode, "ParameterT3");
                    CreateTableEntry_Server(swStreamWriter, cNode, "ParameterK");
                    CreateTableEntry_Server(swStreamWriter, cNode, "ParameterW");

                    swStreamWriter.WriteLine( "  </table>" );
                }

                // Separate from the 104 branch; a node matches at most one of the two, because the
                // check uses the exact type.
                if ( cNode.GetType() == typeof( CServer101 ) )
                {
                    //
                    // Server
                    //
                    swStreamWriter.WriteLine( "  <hr>" );
                    swStreamWriter.WriteLine( "  <h4>" + GetHMTLabel( cNode.Text ) + "</h4>" );
                    swStreamWriter.WriteLine( "  <table class=\"Server\">" );
                    CreateTableEntry_Server(swStreamWriter, CGlobal.cLanguageModel.GetElementText("sMsg_Protocol"), "IEC 60870-5-101 Server");
                    // Serial line settings. Each row appears only if the 101 node has a property
                    // of that name.
                    CreateTableEntry_Server(swStreamWriter, cNode, "Baudrate");
                    CreateTableEntry_Server(swStreamWriter, cNode, "FlowControl");
                    CreateTableEntry_Server(swStreamWriter, cNode, "Symetry");

                    //Source Adr
                    CreateTableAdressEntry_Server(swStreamWriter, GetHMTLabel(CGlobal.cLanguageModel.GetElementText("sMsg_HTMLExp_LinkAdr")),
                                                                                                  cNode, new string[] { "LinkAdr2", "LinkAdr1" });

                    //Common Adr
                    CreateTableAdressEntry_Server(swStreamWriter, GetHMTLabel(CGlobal.cLanguageModel.GetElementText("sMsg_HTMLExp_ASDU")),
                                                                                                cNode, new string[] { "ASDUAdr2", "ASDUAdr1" });

                    // Source Adr South
                    CreateTableAdressEntry_Server(swStreamWriter, GetHMTLabel(CGlobal.cLanguageModel.GetElementText("sMsg_HTMLExp_HerkAdr")),
                                                                                                    cNode, new string[] { "HrkAdr" });

                    // As in the 104 branch, these values come from the root node and are the same
                    // for all servers.
                    CreateTableEntry_Server(swStreamWriter, tcNodes[0] as ITreeNode, CGlobal.cLanguageModel.GetElementText("sMsg_HTMLExp_ExecutionTimes"), new string[] { "AfzDefault", "AfzKurz", "AfzLang" });

                    CreateTableEntry_Server(swStreamWriter, cNode, "CountInfoObj");
                    CreateTableEntry_Server(swStreamWriter, cNode, "MaxMsgLen");
                    CreateTableEntry_Server(swStreamWriter, cNode, "CharE5");
                    CreateTableEntry_Server(swStreamWriter, cNode, "Class1Data");
                    CreateTableEntry_Server(swStreamWriter, cNode, "101ResponseTime");
                    CreateTableEntry_Server(swStreamWriter, cNode, "Link101TestTime");

                    swStreamWriter.WriteLine( "  </table>" );
                }

                // The object tables are written only for servers that have child objects, and
                // always after that server's parameter table.
                if ((cNode.GetType() == typeof(CServer104) || cNode.GetType() == typeof(CServer101)) && cNode.Nodes.Count > 0)
                {
                    // Monitoring comes before control. Each method filters the same children by
                    // node ID, so every object appears in exactly one of the two tables.
                    CreateObjectList_Monitoring( swStreamWriter, cNode );

                    CreateObjectList_Control(swStreamWriter, cNode);
                }
            }

            swStreamWriter.WriteLine( "</body>" );
            swStreamWriter.WriteLine( "</html>" );

            // The writer must be closed before the browser starts, so that the whole file is on
            // disk when it is opened.
            swStreamWriter.Close();

            //
            // Öffnet die HTML mit dem default Browser.
            //
            StartBrowser( DefaultWebBrowser, sPath );
        }


        #region CreateObjectList

        /// <summary>
        /// Builds the monitoring table from the children of cMainNode. Every child must be a
        /// CObjectServer, because foreach casts each one. The children are sorted by their Text,
        /// and every node whose ID converts to 45 or more is removed. GetNodeID must return
        /// something Convert.ToInt32 can read, or a FormatException ends the report. Each row has
        /// five cells: type, two address forms, comment, and one signal-preprocessing or hysteresis
        /// cell.
        /// </summary>
        private void CreateObjectList_Monitoring( StreamWriter swStreamWriter, CTreeBase cMainNode )
        {
            List<CObjectServer> cObjList = new List<CObjectServer>();

            foreach ( CObjectServer cNode in cMainNode.Nodes )
                cObjList.Add( cNode );

            //
            // Alphabetisch sortieren
            //
            cObjList = cObjList.OrderBy( o => o.Text ).ToList();

            //
            // Wenn vorhanden, dann ControlObjekte ausblenden
            //
            cObjList.RemoveAll( x => Convert.ToInt32(x.GetNodeID()) >= 45 );

            // If no monitoring objects are left, both the heading and the table are left out, not
            // written as an empty table.
            if (cObjList.Count > 0)
            {
                swStreamWriter.WriteLine("  <h4>" + GetHMTLabel(CGlobal.cLanguageModel.GetElementText("sMsg_HTMLExp_ObjectsMon")) + "</h4>");
                swStreamWriter.WriteLine("  <table class=\"Objects\">");
                swStreamWriter.WriteLine("  <tr>");
                swStreamWriter.WriteLine("      <th>" + GetHMTLabel(CGlobal.cLanguageModel.GetElementText("sMsg_HTMLExp_ObjType")) + "</th>");
                swStreamWriter.WriteLine("      <th>" + GetHMTLabel(CGlobal.cLanguageModel.GetElementText("sMsg_HTMLExp_Adr1")) + "</th>");
                swStreamWriter.WriteLine("      <th>" + GetHMTLabel(CGlobal.cLanguageModel.GetElementText("sMsg_HTMLExp_Adr2")) + "</th>");
                swStreamWriter.WriteLine("      <th>" + GetHMTLabel(CGlobal.cLanguageModel.GetElementText("sMsg_HTMLExp_Comment")) + "</th>");
                swStreamWriter.WriteLine("      <th>" + GetHMTLabel(CGlobal.cLanguageModel.GetElementText("sMsg_HTMLExp_SignalPre")) + "</th>");
                swStreamWriter.WriteLine("  </tr>");

                foreach (CObjectServer cNode in cObjList)
                {
                    swStreamWriter.WriteLine("  <tr>");
                    // Drops the first four characters of the node name to get the type shown. A
                    // name shorter than four characters makes Remove throw
                    // ArgumentOutOfRangeException.
                    swStreamWriter.WriteLine("      <td>" + cNode.sNodeName.Remove(0, 4) + "</td>");
                    // Shows the address in two forms: three-digit parts joined with dashes,
                    // highest part first, and the same parts combined into one decimal number.
                    swStreamWriter.WriteLine("      <td>" + GetShortAddress(cNode) + "</td>");
                    swStreamWriter.WriteLine("      <td>" + GetDezAddress(cNode) + "</td>");
                    // The comment is written as stored, without the umlaut conversion used for
                    // labels.
                    swStreamWriter.WriteLine("      <td>" + cNode.GetPropertyValueByName("Comment") + "</td>");

                    // Fills the fifth column with exactly one cell. The preprocessing helper
                    // returns true only if it wrote a cell, and the || stops the hysteresis helper
                    // from running after that. When neither helper writes anything, an empty cell
                    // keeps the row aligned with the header.
                    Boolean bEntryDone = CraeteProprocessEntry(swStreamWriter, cNode);

                    //
                    // Füge Hytsterese ein
                    //
                    bEntryDone = bEntryDone || CraeteHysteresisEntry(swStreamWriter, cNode);

                    //Leeres TD einfügen
                    if (!bEntryDone)
                        swStreamWriter.WriteLine("      <td></td>");

                    swStreamWriter.WriteLine("  </tr>");
                }

                swStreamWriter.WriteLine("  </table>");
            }
        }


        /// <summary>
        /// Builds the control table from the children with node ID 45 or above, sorted by Text, so
        /// it is the mirror of the monitoring list. The header has eight columns. After the four
        /// shared cells, each row gets a feedback cell and three feedback time cells.
        /// </summary>
        private void CreateObjectList_Control( StreamWriter swStreamWriter, CTreeBase cMainNode )
        {
            List<CObjectServer> cObjList = new List<CObjectServer>();

            foreach (CObjectServer cNode in cMainNode.Nodes)
                cObjList.Add(cNode);

            //
            // Alphabetisch sortieren
            //
            cObjList = cObjList.OrderBy( o => o.Text ).ToList();

            //
            // Wenn vorhanden, dann Überwachungsobjekte ausblenden
            //
            cObjList.RemoveAll( x => Convert.ToInt32( x.GetNodeID() ) < 45 );

            if (cObjList.Count > 0)
            {
                swStreamWriter.WriteLine("  <h4>" + GetHMTLabel(CGlobal.cLanguageModel.GetElementText("sMsg_HTMLExp_ObjectsCtl")) + "</h4>");
                swStreamWriter.WriteLine("  <table class=\"Objects\">");
                swStreamWriter.WriteLine("  <tr>");
                swStreamWriter.WriteLine("      <th>" + GetHMTLabel(CGlobal.cLanguageModel.GetElementText("sMsg_HTMLExp_ObjType")) + "</th>");
                swStreamWriter.WriteLine("      <th>" + GetHMTLabel(CGlobal.cLanguageModel.GetElementText("sMsg_HTMLExp_Adr1")) + "</th>");
                swStreamWriter.WriteLine("      <th>" + GetHMTLabel(CGlobal.cLanguageModel.GetElementText("sMsg_HTMLExp_Adr2")) + "</th>");
                swStreamWriter.WriteLine("      <th>" + GetHMTLabel(CGlobal.cLanguageModel.GetElementText("sMsg_HTMLExp_Comment")) + "</th>");
                swStreamWriter.WriteLine("      <th>" + GetHMTLabel(CGlobal.cLanguageModel.GetElementText("sMsg_HTMLExp_Feedback")) + "</th>");
                swStreamWriter.WriteLine("      <th>" + GetHMTLabel(CGlobal.cLanguageModel.GetElementText("sMsg_HTMLExp_ExecutionTime")) + "</th>");
                swStreamWriter.WriteLine("      <th>" + GetHMTLabel(CGlobal.cLanguageModel.GetElementText("sMsg_HTMLExp_ExtensionTime")) + "</th>");
                swStreamWriter.WriteLine("      <th>" + GetHMTLabel(CGlobal.cLanguageModel.GetElementText("sMsg_HTMLExp_MonitoringTime")) + "</th>");
                swStreamWriter.WriteLine("  </tr>");

                foreach (CObjectServer cNode in cObjList)
                {
                    swStreamWriter.WriteLine("  <tr>");
                    swStreamWriter.WriteLine("      <td>" + cNode.sNodeName.Remove(0, 4) + "</td>");
                    swStreamWriter.WriteLine("      <td>" + GetShortAddress(cNode) + "</td>");
                    swStreamWriter.WriteLine("      <td>" + GetDezAddress(cNode) + "</td>");
                    swStreamWriter.WriteLine("      <td>" + cNode.GetPropertyValueByName("Comment") + "</td>");

                    CreateFeedbackEntry(swStreamWriter, cNode);

                    // Uses the same lookup as CreateFeedbackEntry, with either choice property
                    // name, to decide whether the three time columns hold values.
                    CProperty tyProp = cNode.Properties.Find(x => x.gtyXMLSave.sName == "Feedback_Choice" || x.gtyXMLSave.sName == "FeedbackSPI_Choice"); 

                    if( tyProp != null )
                    {
                        // A choice of "0" means no feedback is selected, so the three time cells
                        // stay empty. The comparison is between strings, not numbers.
                        if( tyProp.gtyValue.sValue != "0" )
                        {
                            // CreateTableEntry always writes one cell, even when the property is
                            // missing, so these three calls always add exactly three columns.
                            CreateTableEntry(swStreamWriter, cNode, "FeedbackTime_Execution");
                            CreateTableEntry(swStreamWriter, cNode, "FeedbackTime_Extension");
                            CreateTableEntry(swStreamWriter, cNode, "FeedbackTime_Monitoring");
                        }
                        else
                        {
                            swStreamWriter.WriteLine("      <td>" + string.Empty + "</td>");
                            swStreamWriter.WriteLine("      <td>" + string.Empty + "</td>");
                            swStreamWriter.WriteLine("      <td>" + string.Empty + "</td>");
                        }
                    }
                    else
                    {
                        swStreamWriter.WriteLine("      <td>" + string.Empty + "</td>");
                        swStreamWriter.WriteLine("      <td>" + string.Empty + "</td>");
                        swStreamWriter.WriteLine("      <td>" + string.Empty + "</td>");
                    }

                    swStreamWriter.WriteLine("  </tr>");
                }

                swStreamWriter.WriteLine("  </table>");
            }
        }

        #endregion


        #region Create Style

        /// <summary>
        /// Writes three style blocks: page headings and rule, the Objects tables, and the Server
        /// tables. The class names must match the class attributes written for each table.
        /// </summary>
        private void CreateTableStyle( StreamWriter swStreamWriter )
        {
            swStreamWriter.WriteLine( "<style>" );
            swStreamWriter.WriteLine( "h1 {font-family: verdana, arial, sans-serif; font-size: 14px; color: #000000; margin-top:20px; }" );
            swStreamWriter.WriteLine( "h4 {font-family: verdana, arial, sans-serif; font-size: 20px; color: #000000; margin-top:50px; }" );
            swStreamWriter.WriteLine( "hr {display: block; margin-top: 20px; margin-bottom: 10px; margin-left: 5px; margin-right: 5px; border-style: inset; border-width: 1px;}" );
            swStreamWriter.WriteLine( "</style>" );
            
            swStreamWriter.WriteLine( "<style type=\"text/css\">" );
            swStreamWriter.WriteLine( "table.Objects {" );
            swStreamWriter.WriteLine( "\twidth: 800px;" );
            swStreamWriter.WriteLine( "\tfont-family: verdana,arial,sans-serif;" );
            swStreamWriter.WriteLine( "\tfont-size:11px;" );
            swStreamWriter.WriteLine( "\tcolor:#333333;" );
            swStreamWriter.WriteLine( "\tborder-width: 1px;" );
            swStreamWriter.WriteLine( "\tborder-color: #666666;" );
            swStreamWriter.WriteLine( "\tborder-collapse: collapse;" );
            swStreamWriter.WriteLine( "}" );

            swStreamWriter.WriteLine( "table.Objects th {" );
            swStreamWriter.WriteLine( "\twidth: 200px;" );
            swStreamWriter.WriteLine( "\tborder-width: 1px;" );
            swStreamWriter.WriteLine( "\tpadding: 8px;" );
            swStreamWriter.WriteLine( "\tborder-style: solid;" );
            swStreamWriter.WriteLine( "\tborder-color: #666666;" );
            swStreamWriter.WriteLine( "\tbackground-color: #dedede;" );
            swStreamWriter.WriteLine( "}" );

            swStreamWriter.WriteLine( "table.Objects td {" );
            swStreamWriter.WriteLine( "\twidth: 100px;" );
            swStreamWriter.WriteLine( "\tborder-width: 1px;" );
            swStreamWriter.WriteLine( "\tpadding: 8px;" );
            swStreamWriter.WriteLine( "\tborder-style: solid;" );
            swStreamWriter.WriteLine( "\tborder-color: #666666;" );
            swStreamWriter.WriteLine( "\tbackground-color: #ffffff;" );
            swStreamWriter.WriteLine( "}" );
            swStreamWriter.WriteLine( "</style>" );
            
            swStreamWriter.WriteLine( "<style type=\"text/css\">" );
            swStreamWriter.WriteLine( "table.Server {" );
            swStreamWriter.WriteLine( "\twidth: 500px;" );
            swStreamWriter.WriteLine( "\tfont-family: verdana,arial,sans-serif;" );
            swStreamWriter.WriteLine( "\tfont-size:11px;" );
            swStreamWriter.WriteLine( "\tcolor:#333333;" );
            swStreamWriter.WriteLine( "\tborder-width: 1px;" );
            swStreamWriter.WriteLine( "\tborder-color: #666666;" );
            swStreamWriter.WriteLine( "\tborder-collapse: collapse;" );
            swStreamWriter.WriteLine( "}" );

            swStreamWriter.WriteLine( "table.Server th {" );
            swStreamWriter.WriteLine( "\twidth: 100px;" );
            swStreamWriter.WriteLine( "\ttext-align: left;" );
            swStreamWriter.WriteLine( "\tborder-width: 1px;" );
            swStreamWriter.WriteLine( "\tpadding: 8px;" );
            swStreamWriter.WriteLine( "\tborder-style: solid;" );
            swStreamWriter.WriteLine( "\tborder-color: #666666;" );
            swStreamWriter.WriteLine( "\tbackground-color: #dedede;" );
            swStreamWriter.WriteLine( "}" );

            swStreamWriter.WriteLine( "table.Server td {" );
            swStreamWriter.WriteLine( "\twidth: 100px;" );
            swStreamWriter.WriteLine( "\tborder-width: 1px;" );
            swStreamWriter.WriteLine( "\tpadding: 8px;" );
            swStreamWriter.WriteLine( "\tborder-style: solid;" );
            swStreamWriter.WriteLine( "\tborder-color: #666666;" );
            swStreamWriter.WriteLine( "\tbackground-color: #ffffff;" );
            swStreamWriter.WriteLine( "}" );
            swStreamWriter.WriteLine( "</style>" );
        }

        #endregion


        #region Create Entrys

        /// <summary>
        /// Writes one header cell with the property's label in the current language. Nothing is
        /// written when iObject has no property of that name.
        /// </summary>
        private void CreateTableHeader( StreamWriter swStreamWriter, ITreeNode iObject, string sPropertyName )
        {
            CProperty tyProp = iObject.Properties.Find( x => x.gtyXMLSave.sName == sPropertyName );

            if ( tyProp != null )
            {
                swStreamWriter.WriteLine( "      <th>" + GetHMTLabel( tyProp.gslDescription[CGlobal.sCurrentLanguage].sLabel ) + "</th>" );
            }
        }


        /// <summary>
        /// Always writes exactly one table cell. It looks for sPropertyName first and falls back to
        /// sSecPropertyName. If GetEnumByIx maps the value, the enum description is shown;
        /// otherwise the raw value; and if neither property exists, an empty cell.
        /// </summary>
        private void CreateTableEntry( StreamWriter swStreamWriter, ITreeNode iObject, string sPropertyName, string sSecPropertyName = "" )
        {
            CProperty tyProp = iObject.Properties.Find( x => x.gtyXMLSave.sName == sPropertyName );

            if ( tyProp == null )
                tyProp = iObject.Properties.Find( x => x.gtyXMLSave.sName == sSecPropertyName );
           
            if ( tyProp != null )
            {
                CPropertyModel.CEnumItem tyEnum = CGlobal.cPropertyModel.GetEnumByIx( tyProp.gtyValue.sType, tyProp.gtyValue.sValue );

                if ( tyEnum != null )
                    swStreamWriter.WriteLine( "      <td>" + GetHMTLabel( tyEnum.Description ) + "</td>" );
                else
                    swStreamWriter.WriteLine( "      <td>" + GetHMTLabel( tyProp.gtyValue.sValue ) + "</td>" );
            }
            else
                swStreamWriter.WriteLine( "      <td>" + string.Empty + "</td>" );
        }


        /// <summary>
        /// Writes the signal-preprocessing cell and reports whether it wrote one. With no choice
        /// property, it writes nothing and returns false, so the hysteresis cell is tried next.
        /// With a choice of "0", it writes an empty cell and returns true, which still skips
        /// hysteresis. For any other choice, it shows the description followed by each visible
        /// timing property. For example, description "Filter" and a visible delay labelled "Delay"
        /// with value 10 give "Filter - Delay: 10".
        /// </summary>
        private Boolean CraeteProprocessEntry( StreamWriter swStreamWriter, ITreeNode iObject )
        {
            string sText = string.Empty;
            
            CProperty tyProp = iObject.Properties.Find( x => x.gtyXMLSave.sName == "SignalPreprocess_Choice" );

            // The single-point choice name is preferred; the double-point name is only a fallback.
            if ( tyProp == null )
                tyProp = iObject.Properties.Find( x => x.gtyXMLSave.sName == "SignalPreprocessDPI_Choice" );

            if ( tyProp != null )
            {
                if ( tyProp.gtyValue.sValue != "0" )
                {
                    CPropertyModel.CEnumItem tyEnum = CGlobal.cPropertyModel.GetEnumByIx( tyProp.gtyValue.sType, tyProp.gtyValue.sValue );

                    if ( tyEnum != null )
                        sText += GetHMTLabel( tyEnum.Description );
                    else
                        sText += GetHMTLabel( tyProp.gtyValue.sValue );

                    // GetProperties returns only the properties that exist and are visible, in the
                    // order listed, so the timing values appear in that order.
                    List<CProperty> ltyProp = GetProperties( new string[] { "SignalPreprocessDI_Delay", "SignalPreprocessDI_OnTime", "SignalPreprocessDI_OffTime", "SignalPreprocessDPI_Delay" }, iObject );

                    foreach( CProperty cProp in ltyProp )
                         sText += " - " + GetHMTLabel( cProp.gslDescription[CGlobal.sCurrentLanguage].sLabel + ": " + GetHMTLabel( cProp.gtyValue.sValue ) );                    
                }
                else
                {
                    swStreamWriter.WriteLine( "      <td></td>" );
                    return true;
                }
            }

            // The written flag and the return value both come from sText, so the method never
            // returns false after writing a cell.
            if ( !string.IsNullOrEmpty( sText ) )
                swStreamWriter.WriteLine( "      <td>" + sText + "</td>" );

            return !string.IsNullOrEmpty( sText );
        }

        /// <summary>
        /// Writes the hysteresis cell and reports whether it wrote one, using the same rules as the
        /// preprocessing cell. The integer value property is preferred over the real one. A value
        /// of "0" gives an empty cell and returns true. Any other value gives the label, the type
        /// text and the value. For example, a type description "Absolute" with value 5 gives
        /// "&lt;label&gt;:Absolute 5". HystereseType must exist whenever a non-zero value does,
        /// because its value is read without a null check.
        /// </summary>
        private Boolean CraeteHysteresisEntry( StreamWriter swStreamWriter, ITreeNode iObject )
        {
            string sText = string.Empty;

            CProperty tyTypeProp = iObject.Properties.Find( x => x.gtyXMLSave.sName == "HystereseType" );
          
            // Alle Objekte die Int 
            CProperty tyValueProp = iObject.Properties.Find( x => x.gtyXMLSave.sName == "Hysterese" );

            // Alle Objekte die REAL 
            if( tyValueProp == null )
                tyValueProp = iObject.Properties.Find( x => x.gtyXMLSave.sName == "HystereseReal" );

            if ( tyValueProp != null )
            {
                if ( tyValueProp.gtyValue.sValue != "0" )
                {
                    // The type enum comes from the HystereseType property, while the number shown
                    // comes from the value property found above.
                    CPropertyModel.CEnumItem theEnum = CGlobal.cPropertyModel.GetEnumByIx( tyTypeProp.gtyValue.sType, tyTypeProp.gtyValue.sValue );

                    sText = GetHMTLabel( CGlobal.cLanguageModel.GetElementText( "sMsg_HTMLExp_Hyst" ) ) + ":";

                    if ( theEnum != null )
                        sText += GetHMTLabel( theEnum.Description );
                    else
                        sText += GetHMTLabel( tyTypeProp.gtyValue.sValue );

                    sText = sText + " " + tyValueProp.gtyValue.sValue;

                }
                else
                {
                    swStreamWriter.WriteLine( "      <td></td>" );
                    return true;
                }
            }

            if( !string.IsNullOrEmpty( sText ) )
                swStreamWriter.WriteLine( "      <td>" + sText + "</td>" );  

            return !string.IsNullOrEmpty( sText );
        }
        #endregion


        #region Create Entry_Server

        /// <summary>
        /// Writes one label/value row for a multi-part address. GetAddress supplies the value, or
        /// the localized "not available" text when no part is visible.
        /// </summary>
        private void CreateTableAdressEntry_Server( StreamWriter swStreamWriter, string sLabel, CTreeBase cObject, string[] aProp )
        {
            swStreamWriter.WriteLine( "      <tr>" );
            swStreamWriter.WriteLine( "             <th>" + GetHMTLabel( sLabel ) + "</th>" );
            swStreamWriter.WriteLine( "             <td>" + GetAddress( cObject, aProp ) + "</td>" );
            swStreamWriter.WriteLine( "      </tr>" );
        }


        /// <summary>
        /// Writes a row exactly as given, with no property lookup and no umlaut conversion, so the
        /// caller must pass text that is ready for HTML.
        /// </summary>
        private void CreateTableEntry_Server( StreamWriter swStreamWriter, string sName, string sText )
        {
            swStreamWriter.WriteLine( "      <tr>" );
            swStreamWriter.WriteLine( "             <th>" + sName + "</th>" );
            swStreamWriter.WriteLine( "             <td>" + sText + "</td>" );
            swStreamWriter.WriteLine( "      </tr>" );
        }

        /// <summary>
        /// Writes one row for a property: its label in the current language, then its enum
        /// description or raw value. No row is written when the property is missing.
        /// </summary>
        private void CreateTableEntry_Server( StreamWriter swStreamWriter, ITreeNode iObject, string sPropertyName )
        {
            CProperty tyProp = iObject.Properties.Find( x => x.gtyXMLSave.sName == sPropertyName );

            if ( tyProp != null )
            {
                CPropertyModel.CEnumItem theEnum = CGlobal.cPropertyModel.GetEnumByIx( tyProp.gtyValue.sType, tyProp.gtyValue.sValue );

                swStreamWriter.WriteLine( "      <tr>" );
                swStreamWriter.WriteLine( "             <th>" + GetHMTLabel( tyProp.gslDescription[CGlobal.sCurrentLanguage].sLabel ) + "</th>" );

                if ( theEnum != null )
                    swStreamWriter.WriteLine( "             <td>" + GetHMTLabel( theEnum.Description ) + "</td>" );
                else
                    swStreamWriter.WriteLine( "             <td>" + GetHMTLabel( tyProp.gtyValue.sValue ) + "</td>" );

                swStreamWriter.WriteLine( "      </tr>" );
            }
        }

        /// <summary>
        /// Always writes a row, even when none of the properties exist; in that case the value cell
        /// is empty. The found values are joined with " / " in the order of aProp. For example,
        /// three plain values 10, 5 and 60 give "10 / 5 / 60".
        /// </summary>
        private void CreateTableEntry_Server( StreamWriter swStreamWriter, ITreeNode iObject, string sLabel, string[] aProp )
        {
            string sValue = string.Empty;

            List<CProperty> ltyProp = new List<CProperty>();

            foreach ( string sProp in aProp )
            {
                CProperty tyProp = iObject.Properties.Find( x => x.gtyXMLSave.sName == sProp );

                if ( tyProp != null )
                    ltyProp.Add( tyProp );
            }

            swStreamWriter.WriteLine( "      <tr>" );
            swStreamWriter.WriteLine( "             <th>" + GetHMTLabel( sLabel ) + "</th>" );

            foreach ( CProperty prop in ltyProp )
            {
                CPropertyModel.CEnumItem theEnum = CGlobal.cPropertyModel.GetEnumByIx( prop.gtyValue.sType, prop.gtyValue.sValue );

                if ( theEnum != null )
                    sValue += (string.IsNullOrEmpty( sValue ) ? string.Empty : " / ") + GetHMTLabel( theEnum.Description );
                else
                    sValue += (string.IsNullOrEmpty( sValue ) ? string.Empty : " / ") + GetHMTLabel( prop.gtyValue.sValue );
            }

            swStreamWriter.WriteLine( "             <td>" + sValue + "</td>" );
            swStreamWriter.WriteLine( "      </tr>" );
        }
        #endregion


        #region Create FeedbackEntry

        /// <summary>
        /// Writes the feedback cell of a control object. A non-zero choice value is used as an ID
        /// to find the object info entry with that ID and the class name CObjectServer. The cell
        /// then shows that entry's name without its first four characters, the feedback address in
        /// dash form and the feedback address as one decimal number, each on its own line.
        /// </summary>
        private void CreateFeedbackEntry( StreamWriter swStreamWriter, ITreeNode iObject )
        {
            CProperty cProp = iObject.Properties.Find( x => x.gtyXMLSave.sName == "Feedback_Choice" || x.gtyXMLSave.sName == "FeedbackSPI_Choice" );

            if ( cProp != null )
            {
                if ( cProp.gtyValue.sValue != "0" )
                {
                    CGlobal.stcObjectInfo objectInfo = CGlobal.lInfoObjectInfo.Find( x => x.sID == cProp.gtyValue.sValue && x.sClass == typeof( CObjectServer ).Name );

                    // The name must be longer than four characters, so that something is left
                    // after Remove(0, 4).
                    if ( objectInfo.sName.Length > 4 )
                    {
                        swStreamWriter.WriteLine( "      <td>" + objectInfo.sName.Remove( 0, 4 ) + "<br/>" + GetFeedbackShortAddress( iObject ) + "<br/>" + GetFeedbackDezAddress( iObject ) + "</td>" );
                    }
                }
                else
                    swStreamWriter.WriteLine( "      <td>" + string.Empty + "</td>" );
            }
        }


        #endregion


        #region Get

        /// <summary>
        /// Replaces the six German umlauts with their HTML entity names, for example "Größe"
        /// becomes "Gr&amp;oumlße". The names are written without a closing semicolon, which
        /// browsers accept for these legacy entities. Every other character, including ß, &amp; and
        /// &lt;, passes through unchanged. Running the method twice gives the same result, because
        /// the entity text contains no umlauts. A null label makes foreach throw.
        /// </summary>
        private string GetHMTLabel( string sLabel )
        {
            string sNewLabel = string.Empty;

            foreach ( char theChar in sLabel )
            {
                switch ( theChar )
                {
                    case 'Ä':
                        sNewLabel += "&Auml";
                        break;
                    case 'Ö':
                        sNewLabel += "&Ouml";
                        break;
                    case 'Ü':
                        sNewLabel += "&Uuml";
                        break;
                    case 'ä':
                        sNewLabel += "&auml";
                        break;
                    case 'ü':
                        sNewLabel += "&uuml";
                        break;
                    case 'ö':
                        sNewLabel += "&ouml";
                        break;

                    default:
                        sNewLabel += theChar;
                        break;
                }
            }

            return sNewLabel;
        }


        /// <summary>
        /// Formats the object address with the highest part first and each part padded to three
        /// digits. With parts 1 = 5, 2 = 0 and 3 = 1, the result is "001-000-005". If part 3 is
        /// missing, the result is "000-005". The parts are chosen by whether they exist, not by
        /// whether they are visible. InfoObjAdr1 must always exist, because the last return reads
        /// it without a null check.
        /// </summary>
        private string GetShortAddress( CObjectServer cObject )
        {
            CProperty tyProp1 = cObject.Properties.Find( x => x.gtyXMLSave.sName == "InfoObjAdr1" );
            CProperty tyProp2 = cObject.Properties.Find( x => x.gtyXMLSave.sName == "InfoObjAdr2" );
            CProperty tyProp3 = cObject.Properties.Find( x => x.gtyXMLSave.sName == "InfoObjAdr3" );

            if ( tyProp1 != null && tyProp2 != null && tyProp3 != null )
                return GetAdrValue( tyProp3.gtyValue.sValue ).ToString( "D3" ) + "-" + GetAdrValue( tyProp2.gtyValue.sValue ).ToString( "D3" ) + "-" + GetAdrValue( tyProp1.gtyValue.sValue ).ToString( "D3" );
            else if ( tyProp1 != null && tyProp2 != null )
                return GetAdrValue( tyProp2.gtyValue.sValue ).ToString( "D3" ) + "-" + GetAdrValue( tyProp1.gtyValue.sValue ).ToString( "D3" );

            return GetAdrValue( tyProp1.gtyValue.sValue ).ToString( "D3" );
        }

        /// <summary>
        /// Same layout as GetShortAddress, for the feedback address. Each part accepts either of
        /// the two feedback naming schemes.
        /// </summary>
        private string GetFeedbackShortAddress( ITreeNode iObject )
        {
            CProperty tyProp1 = iObject.Properties.Find( x => x.gtyXMLSave.sName == "InfoObjFeedbackAdr1" || x.gtyXMLSave.sName == "FeedbackSPI_InfoObjAdr1" );
            CProperty tyProp2 = iObject.Properties.Find( x => x.gtyXMLSave.sName == "InfoObjFeedbackAdr2" || x.gtyXMLSave.sName == "FeedbackSPI_InfoObjAdr2" );
            CProperty tyProp3 = iObject.Properties.Find( x => x.gtyXMLSave.sName == "InfoObjFeedbackAdr3" || x.gtyXMLSave.sName == "FeedbackSPI_InfoObjAdr3" );

            if ( tyProp1 != null && tyProp2 != null && tyProp3 != null )
                return GetAdrValue( tyProp3.gtyValue.sValue ).ToString( "D3" ) + "-" + GetAdrValue( tyProp2.gtyValue.sValue ).ToString( "D3" ) + "-" + GetAdrValue( tyProp1.gtyValue.sValue ).ToString( "D3" );
            else if ( tyProp1 != null && tyProp2 != null )
                return GetAdrValue( tyProp2.gtyValue.sValue ).ToString( "D3" ) + "-" + GetAdrValue( tyProp1.gtyValue.sValue ).ToString( "D3" );

            return GetAdrValue( tyProp1.gtyValue.sValue ).ToString( "D3" ) ;
        }

        /// <summary>
        /// Writes the address as "0x" followed by two hex digits per part, highest part first;
        /// parts 1, 0 and 5 give "0x010005". The values are parsed directly with Convert.ToInt32,
        /// not through GetAdrValue.
        /// </summary>
        private string GetHexAddress(CObjectServer cObject)
        {
            CProperty tyProp1 = cObject.Properties.Find( x => x.gtyXMLSave.sName == "InfoObjAdr1" );
            CProperty tyProp2 = cObject.Properties.Find( x => x.gtyXMLSave.sName == "InfoObjAdr2" );
            CProperty tyProp3 = cObject.Properties.Find( x => x.gtyXMLSave.sName == "InfoObjAdr3" );

            if ( tyProp1 != null && tyProp2 != null && tyProp3 != null )
                return "0x" + Convert.ToInt32( tyProp3.gtyValue.sValue ).ToString( "X2" ) + Convert.ToInt32( tyProp2.gtyValue.sValue ).ToString( "X2" ) + Convert.ToInt32(tyProp1.gtyValue.sValue).ToString( "X2" );
            else if ( tyProp1 != null && tyProp2 != null )
                return "0x" + Convert.ToInt32( tyProp2.gtyValue.sValue ).ToString( "X2" ) + Convert.ToInt32( tyProp1.gtyValue.sValue ).ToString( "X2" );

            return "0x" + Convert.ToInt32( tyProp1.gtyValue.sValue ).ToString( "X2" );
        }

        /// <summary>
        /// Combines the address parts into one number, with part 1 as the lowest byte. BitConverter
        /// reads the bytes in the machine's byte order, which is little-endian on Windows x86 and
        /// x64. So parts 1 = 5, 2 = 0 and 3 = 1 give 1·65536 + 0·256 + 5 = 65541. Hidden parts
        /// count as 0. All three properties must exist, and each value must be between 0 and 255,
        /// or Convert.ToByte throws OverflowException. The fourth byte always stays 0.
        /// </summary>
        private String GetDezAddress(CObjectServer cObject)
        {
            byte[] b = new byte[4];

            uint nAdr = 0;

            CProperty tyProp = cObject.Properties.Find( x => x.gtyXMLSave.sName == "InfoObjAdr1" );
            CProperty tyProp2 = cObject.Properties.Find( x => x.gtyXMLSave.sName == "InfoObjAdr2" );
            CProperty tyProp3 = cObject.Properties.Find( x => x.gtyXMLSave.sName == "InfoObjAdr3" );

            b[0] = Convert.ToByte( GetAdrValue( tyProp.gtyValue.sValue ) );
            b[1] = tyProp2.gxVisible ? Convert.ToByte( GetAdrValue( tyProp2.gtyValue.sValue ) ) : Convert.ToByte( 0 );
            b[2] = tyProp3.gxVisible ? Convert.ToByte( GetAdrValue( tyProp3.gtyValue.sValue ) ) : Convert.ToByte( 0 );

            nAdr = System.BitConverter.ToUInt32( b, 0 );

            return nAdr.ToString();
        }

        /// <summary>
        /// Same calculation as GetDezAddress, for the feedback address under either naming scheme.
        /// </summary>
        private String GetFeedbackDezAddress( ITreeNode iObject )
        {
            byte[] b = new byte[4];

            uint nAdr = 0;

            CProperty tyProp = iObject.Properties.Find( x => x.gtyXMLSave.sName == "InfoObjFeedbackAdr1" || x.gtyXMLSave.sName == "FeedbackSPI_InfoObjAdr1" );
            CProperty tyProp2 = iObject.Properties.Find( x => x.gtyXMLSave.sName == "InfoObjFeedbackAdr2" || x.gtyXMLSave.sName == "FeedbackSPI_InfoObjAdr2" );
            CProperty tyProp3 = iObject.Properties.Find( x => x.gtyXMLSave.sName == "InfoObjFeedbackAdr3" || x.gtyXMLSave.sName == "FeedbackSPI_InfoObjAdr3" );

            b[0] = Convert.ToByte( GetAdrValue( tyProp.gtyValue.sValue ) );
            b[1] = tyProp2.gxVisible ? Convert.ToByte( GetAdrValue( tyProp2.gtyValue.sValue ) ) : Convert.ToByte( 0 );
            b[2] = tyProp3.gxVisible ? Convert.ToByte( GetAdrValue( tyProp3.gtyValue.sValue ) ) : Convert.ToByte( 0 );

            nAdr = System.BitConverter.ToUInt32( b, 0 );

            return nAdr.ToString();
        }

        /// <summary>
        /// Joins the visible parts named in aProp with "-", in the given order, each padded to
        /// three digits. Callers list the high part first, so ASDUAdr2 = 1 and ASDUAdr1 = 5 give
        /// "001-005". If ASDUAdr2 is hidden, the result is just "005". When no part is found or
        /// visible, the localized "not available" text is returned.
        /// </summary>
        private string GetAddress(CTreeBase cObject, string[] aProp)
        {
            string sAdr = string.Empty;

            List<CProperty> ltyProp = new List<CProperty>();

            foreach ( string sProp in aProp )
            {
                CProperty tyProp = cObject.Properties.Find( x => x.gtyXMLSave.sName == sProp );

                if ( tyProp != null )
                    ltyProp.Add( tyProp );
            }

            foreach( CProperty prop in ltyProp )
            {
                if ( prop.gxVisible == true )
                    sAdr += (string.IsNullOrEmpty( sAdr ) ? string.Empty : "-" ) + GetAdrValue( prop.gtyValue.sValue ).ToString( "D3" );
            }

            if ( string.IsNullOrEmpty( sAdr ) )
                sAdr = CGlobal.cLanguageModel.GetElementText( "sMsg_HTMLExp_NotAvailable" );

            return sAdr;
        }

        /// <summary>
        /// Value of an address part; the "16#" hex form, which the property box accepts and keeps,
        /// is read as hex.
        /// </summary>
        private int GetAdrValue( string sValue )
        {
            // GetShortAddress, GetDezAddress, GetAddress and their feedback versions all read
            // address parts through this method, so both accepted input forms print the same way.
            return Convert.ToInt32( CObjectServer.CheckHexValue( sValue ) );
        }


        /// <summary>
        /// Reads the default value of HKEY_CLASSES_ROOT\http\shell\open\command, which is a command
        /// line, and returns only the program path. A quoted command such as "\"C:\Apps\web.exe\"
        /// -- \"%1\"" gives C:\Apps\web.exe. An unquoted command is cut at its first space. If the
        /// key or its value is missing or empty, null is returned.
        /// </summary>
        private string DefaultWebBrowser
        {
            get
            {
                string appRegistryPath = @"http\shell\open\command";
                using( var key = Registry.ClassesRoot.OpenSubKey( appRegistryPath ) )
                {
                    if( key != null )
                    {
                        var defaultWebBrowserPath = key.GetValue( String.Empty ) as string;
                        if( !String.IsNullOrEmpty( defaultWebBrowserPath ) ) 
                        {
                            if ( defaultWebBrowserPath.First() == '"' )
                                return defaultWebBrowserPath.Split( '"' )[ 1 ];
                            else
                                return defaultWebBrowserPath.Split(' ') [ 0 ];
                        }
                    }
                    return null;
                }
            }
        }


        /// <summary>
        /// Returns the properties that exist under each name in aProps and are visible, in the
        /// order of aProps. Names that are missing or hidden are skipped, so the list can be
        /// shorter than aProps or empty.
        /// </summary>
        private List<CProperty> GetProperties(string[] aProps, ITreeNode iObject)
        {
            List<CProperty> cProps = new List<CProperty>();

            foreach ( string sEntry in aProps )
            {
                if ( iObject.Properties.Exists( x => x.gtyXMLSave.sName == sEntry && x.gxVisible == true ) )
                    cProps.Add( iObject.Properties.Find( x => x.gtyXMLSave.sName == sEntry ) ) ;
            }

            return cProps;
        }
        #endregion


        #region Open Browser

        /// <summary>
        /// Starts FileName with the report path as its only argument, wrapped in quotes so that a
        /// path with spaces stays one argument. Any exception, including one from a null browser
        /// path, is caught and reported as false. CraeteHTML ignores this result, so a browser that
        /// fails to start only means the report is not opened.
        /// </summary>
        private bool StartBrowser(string FileName, string Args)
        {
            try
            {
                Process.Start(FileName, "\"" + Args + "\"" );
                return true;
            }
            catch (Exception)
            {
            }
            return false;
        }
        #endregion
    }
}
