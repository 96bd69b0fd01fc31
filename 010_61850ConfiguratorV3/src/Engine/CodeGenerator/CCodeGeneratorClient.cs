/*
 * Generates PLC source text for the IEC 61850 client side: global constants and variables, library
 * and task sections, and one program per root element of the client project. Each program comes
 * with its Init action and a report-received program, and the class also writes one function block
 * per checked data object, the custom struct types those blocks need, and visualisation sections.
 * Root elements are treated as servers, and reports, GOOSE blocks and data objects are tied to a
 * server through GetParentByType. The declaration, program body and Init action refer to each
 * other by name and ADR(), so the names built in each must agree. The _cCustomTypeList field is
 * reached while function blocks are declared and is written out by Generate_DUTs, so that output
 * depends on which declarations ran before it on the same instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using _61850ConfiguratorV3.Engine.CodeGenerator.Client;
using _61850ConfiguratorV3.GUI.UserInterface;
using _61850ConfiguratorV3.IEC61850;
using _61850ConfiguratorV3.IEC61850.Class;
using _61850ConfiguratorV3.IEC61850.Class.Basic;
using _61850ConfiguratorV3.IEC61850.SCL;
using System.Linq;
using System.Text.RegularExpressions;


namespace _61850ConfiguratorV3.Engine.CodeGenerator
{
    internal class CCodeGeneratorClient
    {
        private const string C_GVL_NAME = "IEC61850C_Generated_GVL";
        private const string C_TAB = "\t";

        /// <summary>
        /// Status box that receives the internal error posted by GetDeclarationOfElement. It is
        /// public and not set in this class, so it must be assigned before generation reaches an
        /// element that method cannot declare, or that call throws NullReferenceException.
        /// </summary>
        public uiStatusBox uiStatusBoxMain;

        /// <summary>
        /// Custom struct types requested while function blocks are declared. It lives as long as
        /// this instance, so types gathered for every server collect here until Generate_DUTs
        /// writes them out.
        /// </summary>
        private CCustomTypeList _cCustomTypeList = new CCustomTypeList();
        /// <summary>
        /// Helper for the subscriber side. Generate_GVL_Vars asks it to add subscriber variables to
        /// the same lists that the client properties go into.
        /// </summary>
        private CCodeGeneratorSubs _cCodeGeneratorSubs = new CCodeGeneratorSubs();

        /// <summary>
        /// For every root element of the client project, writes a program with its declarations,
        /// body, Init action and report-received program. Then it writes one function block for
        /// each checked element that is neither a report nor a GOOSE block. Reports and GOOSE
        /// blocks are selected once over the whole project and then split per server.
        /// </summary>
        public void Generate_ServerCode(StreamWriter swCodeWriter)
        {
            // Root elements have no parent. Each one is treated as a server and gets its own
            // program.
            List<IBaseElement> baseList = CGlobal.cClientProject.FindAll(delegate(IBaseElement x)
                                                                             {
                                                                                 return x.IDParent == Guid.Empty;
                                                                             });
            // Only checked reports and GOOSE control blocks take part, so unchecked ones are left
            // out of the declarations, the body and the Init action alike.
            List<IBaseElement> ListOfReports = CGlobal.cClientProject.FindAll(delegate(IBaseElement x)
                                                                             {
                                                                                 return x.Checked && x.GetType() == typeof(CReport);
                                                                             });
            List<IBaseElement> ListOfGoose = CGlobal.cClientProject.FindAll(delegate(IBaseElement x)
                                                                            {
                                                                                return x.Checked && x.GetType() == typeof(CGoose);
                                                                            });
            List<IBaseElement> ListOfLocalReports;
            List<IBaseElement> ListOfLocalGoose;

            foreach (IBaseElement iServer in baseList)
            {
                ListOfLocalReports = new List<IBaseElement>();
                ListOfLocalGoose = new List<IBaseElement>();
                foreach (IBaseElement item in ListOfReports)
                {
                    // This is a reference comparison: the report belongs to this server when the
                    // CServer ancestor found for it is the same object as the root element being
                    // processed.
                    if (CGlobal.cClientProject.GetParentByType(item.ID, typeof(CServer)) == iServer)
                        ListOfLocalReports.Add(item);
                }
                foreach (IBaseElement item in ListOfGoose)
                {
                    if (CGlobal.cClientProject.GetParentByType(item.ID, typeof(CServer)) == iServer)
                        ListOfLocalGoose.Add(item);
                }
                // The request list is built from the server element. Its MaxReqListMember sizes
                // the aDataPoints array in the declaration, and the same list drives the Init
                // action, so both see identical requests.
                CRequestList cReqList = new CRequestList(iServer);
                // The output follows the order of these four calls: the program declaration, its
                // body ending with END_PROGRAM, the Init action that the body calls on its first
                // cycle, then the report-received program.
                Generate_Server_Declaration(iServer, swCodeWriter, cReqList.MaxReqListMember, ListOfLocalReports, ListOfLocalGoose);
                Generate_Server_ProgrammCode(iServer, swCodeWriter, ListOfLocalReports, ListOfLocalGoose);
                Generate_ProgrammCode_Init(cReqList, swCodeWriter, ListOfLocalReports, ListOfLocalGoose);
                Generate_Program_ReportReceived(iServer, swCodeWriter);
            }
            {
                // Every checked element except reports and GOOSE blocks, across all servers, gets
                // a function block type. The program declaration declares an instance of that same
                // type for each of these under its server.
                List<IBaseElement> ListOfAllObjects = CGlobal.cClientProject.FindAll(delegate(IBaseElement x)
                                                                                 {
                                                                                     return x.Checked &&
                                                                                            x.GetType() !=
                                                                                            typeof (CReport) &&
                                                                                            x.GetType() !=
                                                                                            typeof (CGoose);
                                                                                 });
                foreach (IBaseElement item in ListOfAllObjects)
                {
                    // Declaration and body must be written back to back. The declaration ends
                    // after VAR_OUTPUT, and the body supplies the empty statement and the
                    // END_FUNCTION_BLOCK that close it.
                    Generate_FunctionBlock_Declaration(item, swCodeWriter);
                    Generate_FunctionBlock_ProgrammCode(item, swCodeWriter);
                }
            }
        }

        /// <summary>
        /// Writes a LIBRARY section for each client library whose UsingDevice list contains the tag
        /// of the current target. Libraries without a UsingDevice list are skipped. Apart from the
        /// library name, the lines inside each section are fixed text.
        /// </summary>
        public void Generate_Libraries(StreamWriter swCodeWriter)
        {
            foreach (CPropertyModel.CLibrary item in CPropertyModel.GetLibraries(CGlobal.ENUM_61850_TARGET.Client))
            {
                // The current target's settings are looked up again for each library. The result
                // is the same on every pass because the target does not change inside the loop.
                CGlobal.stcTargetSetting tyTarget = CGlobal.ListOfTargetSettings.Find(x => x.eTarget == CGlobal.eCurrentTarget);
                // List.Find returns null when no entry equals the target tag, and that is what
                // excludes the library here.
                if (item.UsingDevice != null &&
                    item.UsingDevice.Find(x => x == tyTarget.sTag) != null)
                {
                    swCodeWriter.WriteLine("LIBRARY");
                    swCodeWriter.WriteLine(item.Name);
                    swCodeWriter.WriteLine("(* @LIBRARYSYMFILEINFO := '0' *)");
                    swCodeWriter.WriteLine("NumOfPOUs: 1");
                    swCodeWriter.WriteLine("IEC61850C_Template: 2048");
                    swCodeWriter.WriteLine("NumOfGVLs: 1");
                    swCodeWriter.WriteLine("Globale_Variablen: 2048");
                    swCodeWriter.WriteLine("END_LIBRARY");
                    swCodeWriter.WriteLine("");
                }
            }
        }

        /// <summary>
        /// Writes the RESOURCE section with up to two tasks. The client task calls the clock
        /// program and then the program of every root element, using the names the declarations
        /// use. The subscriber task is written only when the subscriber project has root elements.
        /// It calls the clock program only if no client task was written, so at most one task calls
        /// it.
        /// </summary>
        public void Generate_Tasks(StreamWriter swCodeWriter)
        {
            swCodeWriter.WriteLine("");
            swCodeWriter.WriteLine("RESOURCE");
            bool xClockTaskGenerated = false;
            List<IBaseElement> ListOfClientServer = CGlobal.cClientProject.FindAll(delegate(IBaseElement x)
                                                                                 {
                                                                                     return x.IDParent == Guid.Empty;
                                                                                 });
            if (ListOfClientServer.Count > 0)
            {
                // Priority and interval come from the task entry named Client and are written into
                // the TASK line as stored.
                CGlobal.CTaskProp cClientTask = CGlobal.ListOfTasks.Find(x => x.Name == "Client");
                swCodeWriter.WriteLine("TASK IEC61850ClientTask (PRIORITY := " + cClientTask.Priority + ", INTERVAL := " + cClientTask.Interval + ");");
                swCodeWriter.WriteLine("prgIEC61850C_Clock()");
                foreach (IBaseElement item in ListOfClientServer)
                {
                    // This must produce the same name as the PROGRAM line in
                    // Generate_Server_Declaration, because the task calls the program by this
                    // name.
                    swCodeWriter.WriteLine("prgIEC61850C_" + item.GetPropertyValueByName("ServerELREVIAName") + "()");
                }
                swCodeWriter.WriteLine("END_TASK");
                xClockTaskGenerated = true;
            }
            List<IBaseElement> ListOfGoose = CGlobal.cSubscriberProject.FindAll(delegate(IBaseElement x)
                                                                                 {
                                                                                     return x.IDParent == Guid.Empty;
                                                                                 });
            if (ListOfGoose.Count > 0)
            {
                CGlobal.CTaskProp cSubscriberTask = CGlobal.ListOfTasks.Find(x => x.Name == "Subscriber");
                swCodeWriter.WriteLine("TASK IEC61850SubscTask (PRIORITY := " + cSubscriberTask.Priority + ", INTERVAL := " + cSubscriberTask.Interval + ");");
                if (!xClockTaskGenerated)
                    swCodeWriter.WriteLine("prgIEC61850C_Clock()");
                swCodeWriter.WriteLine("prgIEC61850Subscriber()");
                swCodeWriter.WriteLine("END_TASK");
                xClockTaskGenerated = true;
            }
            swCodeWriter.WriteLine("END_RESOURCE");
            swCodeWriter.WriteLine("");
        }

        /// <summary>
        /// Writes the global constants that size the runtime arrays. The counts come from the
        /// current project: the largest number of checked reports under one server, the largest
        /// number of direct children of any checked dataset, and the descendants summed over every
        /// checked element.
        /// </summary>
        public void Generate_GVL_Constants(StreamWriter swCodeWriter)
        {
            CGlobal.stcTargetSetting cTarget = CGlobal.ListOfTargetSettings.Find(x => x.eTarget == CGlobal.eCurrentTarget);
            List<IBaseElement> ListOfClientServer = CGlobal.cClientProject.FindAll(delegate(IBaseElement x)
                                                                                 {
                                                                                     return x.IDParent == Guid.Empty;
                                                                                 });
            List<IBaseElement> ListOfReports = CGlobal.cClientProject.FindAll(delegate(IBaseElement x)
                                                                              {
                                                                                  return x.Checked && x.GetType() == typeof(CReport);
                                                                              });
            List<IBaseElement> ListOfDataSets = CGlobal.cClientProject.FindAll(delegate(IBaseElement x)
                                                                              {
                                                                                  return x.Checked && x.GetType() == typeof(CDataSet);
                                                                              });
            List<IBaseElement> ListOfRequests = CGlobal.cClientProject.FindAll(delegate(IBaseElement x)
                                                                              {
                                                                                  return x.Checked;
                                                                              });
            List<IBaseElement> ListOfGooseSubscriber = CGlobal.cSubscriberProject.GetElementsByType(typeof(CGoose));
            // The report maximum starts at 0 and is raised to at least 1 when written. The dataset
            // maximum starts at 1, so an empty project still yields sizes of 1.
            int nMaxReportInOneServer = 0;
            int nMaxSizeOneDataSet = 1;
            int nMaxDatapoints = 1;
            int nReports = 0;
            foreach (IBaseElement item in ListOfClientServer)
            {
                nReports = 0;
                foreach (IBaseElement repItem in ListOfReports)
                {
                    if (CGlobal.cClientProject.GetParentByType(repItem.ID, typeof(CServer)) == item)
                    {
                        nReports++;
                    }
                }
                // Worked case: server A with 2 checked reports and server B with 5 give 5. That is
                // the size of the per-server report table that the program body loops over.
                nMaxReportInOneServer = Math.Max(nMaxReportInOneServer, nReports);
            }
            foreach (IBaseElement iDataset in ListOfDataSets)
            {
                // Counts only the direct children of the dataset, meaning elements whose IDParent
                // is its ID, not deeper descendants.
                nMaxSizeOneDataSet = Math.Max(nMaxSizeOneDataSet, (from x in CGlobal.cClientProject where x.IDParent == iDataset.ID select x).ToList().Count);
            }
            foreach (IBaseElement item in ListOfRequests)
            {
                // Each checked element adds all of its descendants to the sum. Example: two
                // checked elements with 3 and 5 descendants give 1 + 3 + 5 = 9.
                nMaxDatapoints += CGlobal.cClientProject.GetAllChildNodes(item.ID).Count;
            }


            swCodeWriter.WriteLine("VAR_GLOBAL CONSTANT");
            // The request list maximum is a fixed 31 and does not depend on the project.
            swCodeWriter.WriteLine("\tC_IEC61850C_MAX_REQESTLIST\t\t\t\t: WORD := 31;\t(* Maximum of datapoints in a request list*)");
            // 1000 is added on top of the counted datapoints. With the sum of 9 from above, this
            // writes 1009.
            swCodeWriter.WriteLine("\tC_IEC61850C_MAX_DATAPOINT_REQUEST\t\t: WORD := " + (nMaxDatapoints + 1000).ToString() + ";\t(* Maximum of datapoints in one request *)");
            swCodeWriter.WriteLine("\tC_IEC61850C_MAX_REPORTS\t\t\t\t\t: WORD := " + Math.Max(1, nMaxReportInOneServer).ToString() + ";\t(* Maximum of reports in one server *)");
            // Counts every GOOSE element in the subscriber project, checked or not, and can be 0.
            swCodeWriter.WriteLine("\tC_IEC61850C_MAX_SUBSCRIBER\t\t\t    : WORD := " + ListOfGooseSubscriber.Count.ToString() + ";\t(* Maximum of all subscriber *)");
            swCodeWriter.WriteLine("\tC_IEC61850C_MAX_DATASETENTRIES\t\t\t: WORD := " + Math.Max(1, nMaxSizeOneDataSet).ToString() + ";\t(* Maximum entries in one dataset *)");
            // CGlobal supplies the enum constant name for the current client target.
            swCodeWriter.WriteLine("\tC_IEC61850C_CURRENT_TARGET\t\t\t\t: ENUM61850C_OBLERIO_TARGET := " + CGlobal.GetCurrentTagetEnumName(CGlobal.ENUM_61850_TARGET.Client) + ";");
            // Both receive limits are copied from the current target's settings as stored.
            swCodeWriter.WriteLine("\tC_IEC61850C_MAX_RX_MSG\t\t\t        : WORD := " + cTarget.Max_RxMessage + ";\t(* Maximum of receive messages in one cycle *)");
            swCodeWriter.WriteLine("\tC_IEC61850C_MAX_TCP_DATA_SIZE\t        : WORD := " + cTarget.Max_Size_OneRxMsg + ";\t(* Buffer size for one TCP/IP package or frame *)");
            swCodeWriter.WriteLine("END_VAR");
        }

        /// <summary>
        /// Writes the VAR_GLOBAL block. Properties of client elements that ask for automatic
        /// declaration are gathered first, and the subscriber generator adds its own. Each property
        /// that is not retained then becomes one global with its type and optional initial value.
        /// </summary>
        public void Generate_GVL_Vars(StreamWriter swCodeWriter)
        {
            swCodeWriter.WriteLine("VAR_GLOBAL");
            swCodeWriter.WriteLine("\t(* Client automatic generated variables *)");
            List<CProperty> _ListOfProperties = new List<CProperty>();
            List<CProperty> _ListOfVarProperties = new List<CProperty>();
            // CheckPropForGenVar also writes the resolved type and the initial-value link back
            // into the properties it accepts, so this pass changes the project model as well as
            // the output.
            foreach (IBaseElement item in CGlobal.cClientProject)
            {
                foreach (CProperty cprop in item.Properties)
                {
                    CheckPropForGenVar(cprop, _ListOfProperties, item);
                }
            }
            // Subscriber variables are collected only when the subscriber project has elements.
            // The second list receives the variables that are declared as BOOL further down.
            if (CGlobal.cSubscriberProject.Count > 0)
            {
                _cCodeGeneratorSubs.CheckPropForGenVar(_ListOfProperties, _ListOfVarProperties);
            }
            foreach (CProperty item in _ListOfProperties)
            {
                // Retained properties are skipped here, and this method writes no retained block
                // for them.
                if (!item.Value.Retain)
                {
                    if (item.Value.InitValueProp != null)
                    {
                        // GetValue formats the initial value. It quotes strings and IP addresses
                        // and turns two-entry enums into TRUE or FALSE for BOOL variables.
                        swCodeWriter.WriteLine("\t" + item.Value.Value + "\t\t\t: " + item.Value.Type + " := " + GetValue(item) + ";");
                    }
                    else
                    {
                        swCodeWriter.WriteLine("\t" + item.Value.Value + "\t\t\t: " + item.Value.Type + ";");
                    }
                }
            }
            foreach (CProperty item in _ListOfVarProperties)
            {
                string sValue = string.Empty;
                // CGlobal formats the name for no binary IO channel, and the name is padded to
                // column 40 before the BOOL type.
                CGlobal.GetVariableString_ProcessBinIO(CGlobal.ENUM_BINARY_IO.None, out sValue, item.Value.Value);
                swCodeWriter.WriteLine("\t"+sValue + CGlobal.GetBlank(sValue,40)+": BOOL;");
            }
            foreach (CDynDataSet dataset in CGlobal.cClientProject.GetElementsByTypeT<CDynDataSet>(typeof(CDynDataSet)))
            {
                // A dynamic dataset gets a state variable only when it names one and VariableAD is
                // set. The Init action passes ADR of that same variable name.
                if (!string.IsNullOrEmpty(dataset.Variable) && dataset.VariableAD)
                {
                    swCodeWriter.WriteLine("\t" + dataset.Variable + "\t\t\t: ENUM61850C_DYN_DATASET_STATE;");
                }
            }
            swCodeWriter.WriteLine("END_VAR");
        }

        /// <summary>
        /// Formats an initial value for a declaration. Example: an init type of string with value
        /// abc gives 'abc'. For a BOOL variable whose init type is an enum with exactly two
        /// entries, "1" gives TRUE and anything else gives FALSE. All other values pass through
        /// unchanged.
        /// </summary>
        private string GetValue(CProperty cProp)
        {
            string sValue;
            sValue = cProp.Value.InitValueProp.Value.Value;
            // The quoting test looks at the type of the init-value property, while the BOOL test
            // below looks at the type of the variable itself.
            if (cProp.Value.InitValueProp.Value.Type.ToLower() == "ip" ||
                cProp.Value.InitValueProp.Value.Type.ToLower() == "string")
            {
                sValue = "'" + sValue + "'";
            }
            else if (cProp.Value.Type.ToLower() == "bool")
            {
                CPropertyModel.CEnum cEnum = CPropertyModel.GetEnum(cProp.Value.InitValueProp.Value.Type);
                if (cEnum != null &&
                    cEnum.Entries.Count == 2)
                {
                    // bool.ToString() gives True or False, and ToUpper turns that into the TRUE or
                    // FALSE literal.
                    sValue = (cProp.Value.InitValueProp.Value.Value == "1").ToString().ToUpper();
                }
            }
            return sValue;
        }

        /// <summary>
        /// Decides whether a property becomes a global variable and adds it to ListOfProperty. Two
        /// shapes are accepted. In the first, the property is itself an auto-declared variable
        /// name. In the second, an auto-declare flag holding "1" points to a variable name in
        /// another property of the same column (same Position.Horizontal). In both cases the name
        /// must be non-empty, visible and free of % and [, and the first property with a given name
        /// wins.
        /// </summary>
        private void CheckPropForGenVar(CProperty cProp, List<CProperty> ListOfProperty, IBaseElement iElem)
        {
            CProperty cPropInit;
            if (cProp.Value.AutoDeclare &&
                cProp.Value.AutoDeclareValue)
            {
                // Names containing % or [ are not declared, so direct addresses and indexed
                // elements stay outside the generated list.
                if (cProp.Value.Varname &&
                    cProp.Value.Value != "" &&
                    cProp.IsVisible &&
                    cProp.Value.Value.IndexOf("%") == -1 &&
                    cProp.Value.Value.IndexOf("[") == -1)
                {
                    // A data attribute without an explicit type gets the PLC type mapped from its
                    // basic type. The assignment is written into the property itself.
                    if (iElem.GetType() == typeof(CDataAttribute) &&
                        string.IsNullOrEmpty(cProp.Value.Type))
                    {
                        cProp.Value.Type = CGlobal.Get61850Type(((CDataAttribute)iElem).BasicType);
                    }
                    else if (iElem.GetType() == typeof(CDataSetEntry))
                    {
                        // For a dataset entry, the type comes from the ObjectVariableType property
                        // of the same column and replaces any type already set on the property.
                        cProp.Value.Type = CGlobal.Get61850Type(iElem.Properties.Find(x => x.Name == "ObjectVariableType" &&
                                                                                           x.Position.Horizontal == cProp.Position.Horizontal).Value.Value);
                    }
                    // The initial value is the property in the same column that is flagged
                    // IsInitValue. When there is none, any link set on an earlier run stays in
                    // place.
                    cPropInit = iElem.Properties.Find(x => x.Position.Horizontal == cProp.Position.Horizontal &&
                                                           x.Value.IsInitValue);
                    if (cPropInit != null)
                    {
                        cProp.Value.InitValueProp = cPropInit;
                    }
                    {
                        // Properties are deduplicated by variable name. A second property with the
                        // same name is not added, so its type and initial value are never written
                        // out.
                        CProperty cPropX = ListOfProperty.Find(x => x.Value.Value == cProp.Value.Value);
                        if (cPropX == null)
                        {
                            ListOfProperty.Add(cProp);
                        }
                    }
                }
            }
            else if (cProp.Value.AutoDeclare &&
                cProp.Value.Value == "1")
            {
                // Flag form: the auto-declare property carries "1", and the variable name is
                // looked up in the same column.
                CProperty cPropVar = iElem.Properties.Find(x => x.Position.Horizontal == cProp.Position.Horizontal &&
                                                                x.Value.Varname);
                if (cPropVar != null)
                {
                    // Applies the same name checks as the first branch, this time to the found
                    // name property. Unlike that branch, a dataset entry gets no type from
                    // ObjectVariableType here.
                    if (cPropVar.Value.Varname &&
                        cPropVar.Value.Value != "" &&
                        cPropVar.IsVisible &&
                        cPropVar.Value.Value.IndexOf("%") == -1 &&
                        cPropVar.Value.Value.IndexOf("[") == -1)
                    {
                        if (iElem.GetType() == typeof(CDataAttribute) &&
                            string.IsNullOrEmpty(cPropVar.Value.Type))
                        {
                            cPropVar.Value.Type = CGlobal.Get61850Type(((CDataAttribute)iElem).BasicType);
                        }
                        // The initial value is looked up in the column of the flag property, which
                        // is also the column of the name property.
                        cPropInit = iElem.Properties.Find(x => x.Position.Horizontal == cProp.Position.Horizontal &&
                                                               x.Value.IsInitValue);
                        if (cPropInit != null)
                        {
                            cPropVar.Value.InitValueProp = cPropInit;
                        }
                        if (ListOfProperty.Find(x => x.Value.Value == cPropVar.Value.Value) == null)
                        {
                            ListOfProperty.Add(cPropVar);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes the PROGRAM header and declarations for one server. They cover constants that
        /// size its arrays, and a VAR_INPUT with one function block instance per checked data
        /// object, one report instance per checked report and one GOOSE instance per checked GOOSE
        /// block. Private variables follow: the connection manager, the request and datapoint
        /// arrays, and the optional dynamic dataset arrays.
        /// </summary>
        private void Generate_Server_Declaration(IBaseElement iServer, StreamWriter swCodeWriter, int iMaxDataPoints, List<IBaseElement> ListOfReports, List<IBaseElement> ListOfGoose)
        {
            List<IBaseElement> ListOfAllObjects = CGlobal.cClientProject.FindAll(delegate(IBaseElement x)
                                                                                 {
                                                                                     return x.Checked;
                                                                                 });
            int nNumOfReq = 0;
            // The AP title property is a comma-separated object identifier, and
            // OidStringToByteArray encodes it into the bytes of its BER form. Example: 1,3,9999
            // gives 0x2B, 0xCE, 0x0F.
            byte[] APTitleArray = OidStringToByteArray(iServer.GetPropertyValueByName("ISOPara_APTitle"));
            // This is a five-slot template. Slot i is set to the hex of byte i, so byte 0 = 0x2B
            // makes "16#00" into "16#2B". Slots beyond the array length keep their placeholder
            // text, and bytes beyond index 4 are never written.
            string sAPTitle = "16#00, 16#01, 16#02, 16#03, 16#04";
            string[] aAPTitleSlots = sAPTitle.Split(new string[] { ", " }, StringSplitOptions.None);
            // Example: with the three bytes above, the template becomes 16#2B, 16#CE, 16#0F,
            // 16#03, 16#04, and byAPTitleLen below is written as 3.
            for (int i = 0; i < APTitleArray.Length && i < aAPTitleSlots.Length; i++)
            {
                // Each slot is set on its own, so the hex text of one byte is never matched
                // again by a later byte.
                aAPTitleSlots[i] = "16#" + APTitleArray[i].ToString("X2");
            }
            sAPTitle = string.Join(", ", aAPTitleSlots);

            // Counts every checked element under this server, reports and GOOSE blocks included,
            // since the Init action gives each of them an aRequestList slot as well.
            foreach (IBaseElement item in ListOfAllObjects)
            {
                if (CGlobal.cClientProject.GetParentByType(item.ID, typeof(CServer)) == iServer)
                {
                    nNumOfReq++;
                }
            }
            swCodeWriter.WriteLine("");
            swCodeWriter.WriteLine("(* @NESTEDCOMMENTS := 'Yes' *)");
            swCodeWriter.WriteLine("(* @PATH := '\\/Generated POUs\\/' *)");
            swCodeWriter.WriteLine("(* @OBJECTFLAGS := '0, 8' *)");
            swCodeWriter.WriteLine("(* @SYMFILEFLAGS := '2048' *)");
            // The program name must match the call in Generate_Tasks and the visualisation
            // references. It is also recorded in the list of generated POUs.
            swCodeWriter.WriteLine("PROGRAM prgIEC61850C_" + iServer.GetPropertyValueByName("ServerELREVIAName"));
            CGlobal.ElreviaGeneratedObject.ListOfPOUs.Add("prgIEC61850C_" + iServer.GetPropertyValueByName("ServerELREVIAName"));
            GetPrivatePragma(swCodeWriter);
            swCodeWriter.WriteLine("VAR CONSTANT");
            // aRequestList is declared as 0..C_MAX_REQUESTLIST, so subtracting 1 gives exactly
            // nNumOfReq slots. Example: 5 checked elements give a bound of 4 and indices 0 to 4.
            // With none, Math.Max keeps the bound at 0.
            swCodeWriter.WriteLine("\tC_MAX_REQUESTLIST                           : INT := "+ Math.Max(0,nNumOfReq-1).ToString() + ";");
            swCodeWriter.WriteLine("\tC_MAX_DATAPOINTS                            : DWORD := "+ iMaxDataPoints.ToString() + ";");
            // The dynamic dataset constants and arrays depend on dynamic datasets anywhere in the
            // client project, not only under this server.
            if (CGlobal.cClientProject.Count(x=>x.GetType()==typeof(CDynDataSet))!=0)
            {
                int nMaxDataSetEntries = 0;
                List<IBaseElement> ListOfDataSets = CGlobal.cClientProject.FindAll(x => x.GetType() == typeof(CDynDataSet));
                foreach (IBaseElement item in ListOfDataSets)
                {
                    // Sums the direct children of every dynamic dataset. The Init action fills
                    // aDynDataSetEntries with one entry per such child, numbered continuously
                    // across datasets.
                    nMaxDataSetEntries += CGlobal.cClientProject.GetChildNodes(item.ID).Count;
                }
                swCodeWriter.WriteLine("\tC_MAX_DATASET_ENTRIES                       : DWORD := " + nMaxDataSetEntries.ToString() + ";");
                swCodeWriter.WriteLine("\tC_MAX_DYN_DATASET                           : DWORD := " + CGlobal.cClientProject.Count(x => x.GetType() == typeof(CDynDataSet)) + ";");
            }
            swCodeWriter.WriteLine("END_VAR");
            swCodeWriter.WriteLine("VAR_INPUT");
            swCodeWriter.WriteLine("\t{library public}");
            // Only the string "1" enables authentication. Any other value, including "true", gives
            // FALSE.
            swCodeWriter.WriteLine("\txAuthentication                             : BOOL := " + ((iServer.GetPropertyValueByName("Authentication") == "1") ? "TRUE" : "FALSE") + ";");
            foreach (IBaseElement item in ListOfAllObjects)
            {
                if (CGlobal.cClientProject.GetParentByType(item.ID, typeof(CServer)) == iServer &&
                    item.GetType() != typeof(CReport) &&
                    item.GetType() != typeof(CGoose))
                {
                    // The instance type is "fb" followed by this name, which is the same text
                    // Generate_FunctionBlock_Declaration puts on the FUNCTION_BLOCK line. The
                    // instance itself is named without the server prefix, as the program body and
                    // the Init action expect.
                    string sVarname = iServer.GetPropertyValueByName("ServerELREVIAName")
                                 + "_" + CGlobal.cClientProject.GetPath(item.ID, "_", true, typeof(CServer));
                    // Padding to column 44 only aligns the colon in the output.
                    swCodeWriter.WriteLine("\t" + sVarname.Replace(iServer.GetPropertyValueByName("ServerELREVIAName") + "_", "")
                                           + CGlobal.GetBlank(sVarname.Replace(iServer.GetPropertyValueByName("ServerELREVIAName") + "_", ""), 44) + ": fb" + sVarname + ";");
                }
            }
            if (ListOfReports.Count > 0)
            {
                int nWriteFlags = 0;
                int nOptFieldFlags = 0;
                int nTrgOps = 0;
                foreach (var item in ListOfReports)
                {
                    nWriteFlags = 0;
                    nOptFieldFlags = 0;
                    nTrgOps = 0;
                    string sFullUserName;
                    byte bReportInstanceID;
                    var cReport = (CReport)item;
                    sFullUserName = cReport.Name;
                    // Convert.ToByte throws if the ReportInstance property is not a number from 0
                    // to 255.
                    bReportInstanceID = Convert.ToByte(cReport.GetPropertyValueByName("ReportInstance"));
                    // Builds the control block name that the report is addressed by. Example: a
                    // report named brcbA with InstanceCount 3 and instance 0 gives brcbA01, and
                    // instance 2 gives brcbA02. With one instance and InstancesAlways unset, the
                    // name stays brcbA.
                    if (cReport.InstanceCount > 1 &&
                        bReportInstanceID == 0)
                    {
                        sFullUserName += "01";
                    }
                    else if (cReport.InstancesAlways &&
                        bReportInstanceID > 0)
                    {
                        sFullUserName += bReportInstanceID.ToString("D2");
                    }
                    else if (cReport.InstanceCount > 1 &&
                        bReportInstanceID > 0)
                    {
                        sFullUserName += bReportInstanceID.ToString("D2");
                    }
                    // Bits 0 to 4 of byWriteFlag come from the server's dynamic report settings,
                    // in the order RptID, OptFlds, BufTm, TrgOps, IntgPd.
                    SetBit(ref nWriteFlags, 0, ((CServer)iServer).ReportSettingRptIDDyn);
                    SetBit(ref nWriteFlags, 1, ((CServer)iServer).ReportSettingOptFieldsDyn);
                    SetBit(ref nWriteFlags, 2, ((CServer)iServer).ReportSettingBufTimeDyn);
                    SetBit(ref nWriteFlags, 3, ((CServer)iServer).ReportSettingTrgOpsDyn);
                    SetBit(ref nWriteFlags, 4, ((CServer)iServer).ReportSettingIntgPdDyn);
                    // Each trigger option counts as set for "1" or for any casing of "true".
                    // Example: only Dchg and GI set gives bits 1 and 5, so 2 + 32 = 34, written as
                    // 16#22.
                    SetBit(ref nTrgOps, 1, cReport.GetPropertyValueByName("ReportClientTrgOptions_Dchg") == "1" || cReport.GetPropertyValueByName("ReportClientTrgOptions_Dchg").ToLower() == "true");
                    SetBit(ref nTrgOps, 2, cReport.GetPropertyValueByName("ReportClientTrgOptions_Qchg") == "1" || cReport.GetPropertyValueByName("ReportClientTrgOptions_Qchg").ToLower() == "true");
                    SetBit(ref nTrgOps, 3, cReport.GetPropertyValueByName("ReportClientTrgOptions_Dupd") == "1" || cReport.GetPropertyValueByName("ReportClientTrgOptions_Dupd").ToLower() == "true");
                    SetBit(ref nTrgOps, 4, cReport.GetPropertyValueByName("ReportClientTrgOptions_IntPrd") == "1" || cReport.GetPropertyValueByName("ReportClientTrgOptions_IntPrd").ToLower() == "true");
                    SetBit(ref nTrgOps, 5, cReport.GetPropertyValueByName("ReportClientTrgOptions_GI") == "1" || cReport.GetPropertyValueByName("ReportClientTrgOptions_GI").ToLower() == "true");
                    // Option field bits run from 1 to 9. Bit 9 is always set, so the value is at
                    // least 16#200 and prints with three hex digits even though the format asks
                    // for two. Example: SeqNum and TimeStamp on an unbuffered report give 2 + 4 +
                    // 512 = 518, written as 16#206.
                    SetBit(ref nOptFieldFlags, 1, cReport.GetPropertyValueByName("ReportClientSendOptions_SeqNum") == "1" || cReport.GetPropertyValueByName("ReportClientSendOptions_SeqNum").ToLower() == "true");
                    SetBit(ref nOptFieldFlags, 2, cReport.GetPropertyValueByName("ReportClientSendOptions_TimeStamp") == "1" || cReport.GetPropertyValueByName("ReportClientSendOptions_TimeStamp").ToLower() == "true");
                    SetBit(ref nOptFieldFlags, 3, cReport.GetPropertyValueByName("ReportClientSendOptions_ReasonForIncl") == "1" || cReport.GetPropertyValueByName("ReportClientSendOptions_ReasonForIncl").ToLower() == "true");
                    SetBit(ref nOptFieldFlags, 4, cReport.GetPropertyValueByName("ReportClientSendOptions_DataSetName") == "1" || cReport.GetPropertyValueByName("ReportClientSendOptions_DataSetName").ToLower() == "true");
                    SetBit(ref nOptFieldFlags, 5, cReport.GetPropertyValueByName("ReportClientSendOptions_DataReference") == "1" || cReport.GetPropertyValueByName("ReportClientSendOptions_DataReference").ToLower() == "true");
                    // BufOvfl and EntryID are considered only for buffered reports. For unbuffered
                    // ones these bits stay 0 whatever the properties say.
                    if (cReport.GetPropertyValueByName("ReportClientBuffered") == "1" || cReport.GetPropertyValueByName("ReportClientBuffered").ToLower() == "true")
                    {
                        SetBit(ref nOptFieldFlags, 6, cReport.GetPropertyValueByName("ReportClientSendOptions_BufOvfl") == "1" || cReport.GetPropertyValueByName("ReportClientSendOptions_BufOvfl").ToLower() == "true");
                        SetBit(ref nOptFieldFlags, 7, cReport.GetPropertyValueByName("ReportClientSendOptions_EntryID") == "1" || cReport.GetPropertyValueByName("ReportClientSendOptions_EntryID").ToLower() == "true");
                    }
                    SetBit(ref nOptFieldFlags, 8, cReport.GetPropertyValueByName("ReportClientSendOptions_ConfigRev") == "1" || cReport.GetPropertyValueByName("ReportClientSendOptions_ConfigRev").ToLower() == "true");
                    SetBit(ref nOptFieldFlags, 9, true);

                    IBaseElement iLogDevice = CGlobal.cClientProject.GetParentByType(cReport.ID, typeof(CLogicalDevice));
                    IBaseElement iLogNode = CGlobal.cClientProject.GetParentByType(cReport.ID, typeof(CLogicalNode));
                    // Dynamic datasets are searched under the report's logical device. A match by
                    // name adds the sDatSetPath field further down.
                    List<CDynDataSet> ListOfDynDataSets = CGlobal.cClientProject.GetElementsByTypeT<CDynDataSet>(typeof(CDynDataSet), iLogDevice);
                    // This name must stay the same as the one built in Generate_ProgrammCode_Init,
                    // because the Init action takes ADR() of this variable. Unlike
                    // Generate_Server_ProgrammCode, it does not pass the device name through
                    // CheckELREVIAKeyWords, so a device name that is a keyword gives different
                    // names in different places.
                    string sReportName = iLogDevice.Name + "_" + iLogNode.Name + "_" + cReport.Name.Replace(" ", "_");
                    // Each $ is doubled because $ is the escape character in PLC string literals,
                    // where $$ stands for a single $.
                    string sDataSet = string.IsNullOrEmpty(cReport.DataSet) ? string.Empty : cReport.DataSet.Replace("$", "$$");
                    // Example: server S1, device LD0, node LLN0 and a buffered report named
                    // brcbA01 give sDeviceName 'S1LD0' and sRCBRef 'LLN0$$BR$$brcbA01', which the
                    // PLC reads as LLN0$BR$brcbA01. The BR or RP part follows cReport.Buffered,
                    // while xBuffered follows the ReportClientBuffered property.
                    sFullUserName = "sDeviceName := '" + iServer.Name + iLogDevice.Name + "', sRCBRef := '" + iLogNode.Name + "$$" + ((cReport.Buffered) ? "BR" : "RP") + "$$" + sFullUserName +
                                    "', xBuffered := " + ((cReport.GetPropertyValueByName("ReportClientBuffered") == "1" || cReport.GetPropertyValueByName("ReportClientBuffered").ToLower() == "true") ? "TRUE" : "FALSE").ToUpper() + ", " +
                                    "xReadAfterWrite := " + ((cReport.GetPropertyValueByName("ReportReadAfterWrite") == "1") ? "TRUE" : "FALSE").ToUpper() + "," + Environment.NewLine;
                    // The continuation line is indented 73 blanks to line up under the
                    // initializer, and the report ID passes through CGlobal.CheckString.
                    sFullUserName += CGlobal.GetBlank(string.Empty, 73) + "RptID := '" + CGlobal.CheckString(cReport.GetPropertyValueByName("ReportClientID")) +
                                     "', DatSet := '" + sDataSet + "', ConfRev := " + cReport.ConfigRevision;
                    if (ListOfDynDataSets.Exists(x => x.Name == cReport.DataSet))
                    {
                        sFullUserName += ", sDatSetPath := '" + iServer.Name + iLogDevice.Name + "/" + iLogNode.Name + "$$" + cReport.DataSet + "'";
                    }
                    // BufTm and IntgPd are inserted as stored in the properties, so they must
                    // already be valid PLC literals.
                    sFullUserName += ", OptFlds := 16#" + nOptFieldFlags.ToString("X2") +
                                     ", BufTm := " + cReport.GetPropertyValueByName("ReportClientBufferTime") +
                                     ", TrgOps := 16#" + nTrgOps.ToString("X2");
                    // xAutoInstance is TRUE exactly when the instance number is 0. sRptName uses
                    // the plain report name without the instance suffix added above.
                    sFullUserName += ", IntgPd := " + cReport.GetPropertyValueByName("ReportClientIntegrityPeriod") +
                                     ", iMaxInstanceCnt := " + cReport.InstanceCount +
                                     ", xAutoInstance := " + ((bReportInstanceID == 0).ToString().ToUpper()) +
                                     ", sRptName := '" + iLogNode.Name + "$$" + ((cReport.Buffered) ? "BR" : "RP") + "$$" + cReport.Name + "'" +
                                     ", byWriteFlag := 16#" + nWriteFlags.ToString("X2") + ");";
                    // The report instance has type fbIEC61850C_Report and is initialised with the
                    // named parameters built above.
                    swCodeWriter.WriteLine("\t" + sReportName + CGlobal.GetBlank(sReportName, 44) + ": fbIEC61850C_Report := (" + sFullUserName);
                }
            }
            if (ListOfGoose.Count > 0)
            {
                foreach (IBaseElement item in ListOfGoose)
                {
                    // Address entries are looked up by type. A missing entry leaves its field
                    // empty or, for the MAC address, all zero.
                    CPType cProp = ((CGoose)item).ComParameter.AddressList.Find(x => x.Type == Enum_PType.APPID);
                    CPType cPropMAC = ((CGoose)item).ComParameter.AddressList.Find(x => x.Type == Enum_PType.MAC_Address);
                    CPType cPropVLanID = ((CGoose)item).ComParameter.AddressList.Find(x => x.Type == Enum_PType.VLAN_ID);
                    CPType cPropVLanPrio = ((CGoose)item).ComParameter.AddressList.Find(x => x.Type == Enum_PType.VLAN_PRIORITY);
                    string sAPPID = (cProp == null ? string.Empty : cProp.Value.ToString());
                    // Example: the MAC 01-0C-CD-01-00-01 becomes
                    // 16#01,16#0C,16#CD,16#01,16#00,16#01, one hex literal per byte.
                    string sMAC = (cPropMAC == null ? "0,0,0,0,0,0" : "16#" + cPropMAC.Value.ToString().Replace("-", ",16#"));
                    string sVLANPrio = cPropVLanPrio == null ? string.Empty : cPropVLanPrio.Value.ToString();
                    string sVLANID = cPropVLanID == null ? string.Empty : cPropVLanID.Value.ToString();
                    IBaseElement ilog = CGlobal.cClientProject.GetParentByType(item.ID, typeof(CLogicalDevice));
                    IBaseElement inod = CGlobal.cClientProject.GetParentByType(item.ID, typeof(CLogicalNode));
                    // Uses the same name rule as the program body and the Init action, where this
                    // instance is called and its address is taken.
                    string sGooseName = CGlobal.CheckELREVIAKeyWords(ilog.Name) + "_" + inod.Name + "_" + (item as CGoose).Name.Replace(" ", "_");
                    // GoID is the GOOSE element's AppID, while the APPID inside DstAddress comes
                    // from the communication address list.
                    string sFullName = "sDeviceName := '" + iServer.Name + ilog.Name + "', GoCBName := '" + (item as CGoose).Name + "', sGCBRef := '" + inod.Name + "$$GO$$" + (item as CGoose).Name + "'" +
                                       ", xReadAfterWrite := " + ((item.GetPropertyValueByName("GooseReadAfterWrite") == "1") ? "TRUE" : "FALSE").ToUpper() + "," + Environment.NewLine +
                                       CGlobal.GetBlank(string.Empty, 73) + "GoID := '" + (item as CGoose).AppID + "', DatSet := '" + ((item as CGoose).DataSet ?? string.Empty).Replace("$", "$$") + "', ConfRev := " + (item as CGoose).ConfigRevision + "," + Environment.NewLine +
                                       CGlobal.GetBlank(string.Empty, 73) + "DstAddress := (Addr := " + sMAC + ", APPID := " + sAPPID;
                    // VID and PRIORITY are written only when both VLAN entries exist. If only one
                    // exists, it is dropped and the address closes after APPID.
                    if (cPropVLanID != null && cPropVLanPrio != null)
                    {
                        sFullName += ("," + Environment.NewLine + CGlobal.GetBlank(string.Empty, 88) + "VID := " + sVLANID);
                        sFullName += (", PRIORITY := " + sVLANPrio + "));");
                    }
                    else
                    {
                        sFullName += "));";
                    }
                    swCodeWriter.WriteLine("\t" + sGooseName + CGlobal.GetBlank(sGooseName, 44) + ": fbIEC61850C_GOOSE := (" + sFullName);
                }
            }
            swCodeWriter.WriteLine("END_VAR");
            swCodeWriter.WriteLine("VAR");
            swCodeWriter.WriteLine("\t(* Private variables *)");
            // The connection manager is initialised with the server's ISO parameters. The property
            // values are inserted unquoted, so they must already be PLC literals.
            swCodeWriter.WriteLine("\tfbConnectionManager                         : fbIEC61850C_ConnectManager := (" +
                                    "\ttyISOParameter := (" +

                                   "\taAPTitle := " + sAPTitle + ", " +
                                   "byAPTitleLen := " + APTitleArray.Length + "," + Environment.NewLine +

                                   "\t                                                                                " +
                                   "byAEQualifier := " + iServer.GetPropertyValueByName("ISOPara_AEQualifier") + ", " +
                                   "dwPSEL := " + iServer.GetPropertyValueByName("ISOPara_PSEL") + "," + Environment.NewLine +

                                   "\t                                                                                " +
                                   "iAEInvokeID := " + iServer.GetPropertyValueByName("ISOPara_AEInvokeID") + ", " +
                                   "iAPInvokeID := " + iServer.GetPropertyValueByName("ISOPara_APInvokeID") + "," + Environment.NewLine +

                                   "\t                                                                                " +
                                   "wSSEL := " + iServer.GetPropertyValueByName("ISOPara_SSEL") + ", " +
                                   "wTSEL := " + iServer.GetPropertyValueByName("ISOPara_TSEL") + "" +
                                   "),");
            // When an enable variable exists, the program body sets xEnabled every cycle instead,
            // and the ServerEnable property is not written as an initial value.
            if (string.IsNullOrEmpty(iServer.GetPropertyValueByName("ServerEnableVariable")))
            {
                swCodeWriter.WriteLine("\t                                                                                " + "xEnabled := " + iServer.GetPropertyValueByName("ServerEnable") + ",");
            }
            // A keep-alive value containing t# is taken as a time literal, and any other value is
            // read as seconds. Example: 30 gives t#30s.
            if (iServer.GetPropertyValueByName("KeepAliveTime").Contains("t#"))
            {
                swCodeWriter.WriteLine("\t                                                                                " +
                                       "fbISOLayer := (tKeepAlive := " + iServer.GetPropertyValueByName("KeepAliveTime") + "));");
            }
            else
            {
                swCodeWriter.WriteLine("\t                                                                                " +
                                        "fbISOLayer := (tKeepAlive := t#" + iServer.GetPropertyValueByName("KeepAliveTime") + "s));");
            }
            // xInit starts TRUE, so the body runs the Init action on the first cycle only.
            swCodeWriter.WriteLine("\txInit\t\t\t\t\t\t\t\t\t    : BOOL := TRUE;");
            // Reference name buffer that the Init action fills for each request before passing it
            // to funIEC61850C_InitRequest.
            swCodeWriter.WriteLine("\tasRefNames\t\t\t\t\t\t\t\t    : ARRAY [1..C_IEC61850C_MAX_MULTIREAD] OF STRING;");
            swCodeWriter.WriteLine("\twIx\t\t\t\t\t\t\t\t\t\t    : WORD;");
            swCodeWriter.WriteLine("\twDSIx\t\t\t\t\t\t\t\t\t\t: WORD;");
            // The Init action hands out slot indices from 0 upward in this order: reports, then
            // GOOSE blocks, then requests.
            swCodeWriter.WriteLine("\taRequestList\t\t\t\t\t\t\t    : ARRAY [0..C_MAX_REQUESTLIST] OF fbIEC61850C_Request;");
            // Datapoints are indexed from 1, matching the counter that the Init action starts at
            // 1.
            swCodeWriter.WriteLine("\taDataPoints\t\t\t\t\t\t\t\t    : ARRAY [1..C_MAX_DATAPOINTS] OF tyIEC61850C_DataPoint;\t(* Datapoint Array *)");
            if (CGlobal.cClientProject.Count(x => x.GetType() == typeof(CDynDataSet)) != 0)
            {
                // Both arrays are sized by the constants written above, under the same condition.
                swCodeWriter.WriteLine("\taDynDataSetEntries\t\t\t\t\t\t    : ARRAY [1..C_MAX_DATASET_ENTRIES] OF tyIEC61850C_DSEntry;\t(* List of DataSet entry names *)");
                swCodeWriter.WriteLine("\taDynDataSets \t\t\t\t\t\t\t\t: ARRAY [1..C_MAX_DYN_DATASET] OF fbIEC61850C_DynDataSet;");
            }
            swCodeWriter.WriteLine("END_VAR");
            swCodeWriter.WriteLine("(* @END_DECLARATION := '0' *)");
            swCodeWriter.WriteLine("");
        }

        /// <summary>
        /// Writes the statement part of a server's program. It runs the first-cycle Init call and
        /// the cyclic calls of all request blocks and the connection manager, calls the reports and
        /// GOOSE blocks, and maps the read and write trigger variables. It also copies values
        /// between function block instances and user variables, and closes with END_PROGRAM.
        /// </summary>
        private void Generate_Server_ProgrammCode(IBaseElement iServer, StreamWriter swCodeWriter, List<IBaseElement> ListOfReports, List<IBaseElement> ListOfGoose)
        {
            List<IBaseElement> ListOfAllObjects = CGlobal.cClientProject.FindAll(delegate(IBaseElement x)
                                                                                 {
                                                                                     return x.Checked;
                                                                                 });
            // Collects every checked element whose server ancestor is this root, reports and GOOSE
            // blocks included. The loops below pick out the kinds they need.
            List<IBaseElement> ListOfObjectsOfServer = new List<IBaseElement>();

            foreach (IBaseElement item in ListOfAllObjects)
            {
                if (CGlobal.cClientProject.GetParentByType(item.ID, typeof(CServer)) == iServer)
                {
                    ListOfObjectsOfServer.Add(item);
                }
            }


            // The server IP comes from a variable when one is named. Otherwise it is the literal
            // ServerIP property in quotes.
            string sIPAddress = (string.IsNullOrEmpty(iServer.GetPropertyValueByName("ServerIPVariable")) ? "'" + iServer.GetPropertyValueByName("ServerIP") + "'" : iServer.GetPropertyValueByName("ServerIPVariable"));
            if (string.IsNullOrEmpty(iServer.GetPropertyValueByName("ServerIPVariable")))
                sIPAddress = Regex.Replace(sIPAddress, @"0*([0-9]+)", "${1}");
            string sEnable = (string.IsNullOrEmpty(iServer.GetPropertyValueByName("ServerEnableVariable")) ? string.Empty : iServer.GetPropertyValueByName("ServerEnableVariable"));
            // A password variable takes precedence over the literal AuthenticationString, which is
            // quoted as a string constant.
            string sPassword = (string.IsNullOrEmpty(iServer.GetPropertyValueByName("AuthenticationStringVariable")) ? "'" + iServer.GetPropertyValueByName("AuthenticationString") + "'" : iServer.GetPropertyValueByName("AuthenticationStringVariable"));
            string sStatusConnection = (string.IsNullOrEmpty(iServer.GetPropertyValueByName("ClientConnectionStatus")) ? string.Empty : iServer.GetPropertyValueByName("ClientConnectionStatus"));
            swCodeWriter.WriteLine("(* ####################### Initialize ####################### *)");
            swCodeWriter.WriteLine("IF (xInit) THEN");
            swCodeWriter.WriteLine("\txInit := FALSE;");
            swCodeWriter.WriteLine("\tInit();");
            swCodeWriter.WriteLine("END_IF");
            swCodeWriter.WriteLine("");
            // Every request block is called each cycle, from index 0 up to the upper bound
            // declared with the array.
            swCodeWriter.WriteLine("FOR wIx := 0 TO C_MAX_REQUESTLIST DO");
            swCodeWriter.WriteLine("\taRequestList[wIx]();");
            swCodeWriter.WriteLine("END_FOR");
            // Without an enable variable xEnabled keeps its initial value, and without a status
            // variable xConnected is not bound: both are left out of the call.
            swCodeWriter.WriteLine("fbConnectionManager(" +
                                                 "sIPAddress := " + sIPAddress + (string.IsNullOrEmpty(sEnable) ? string.Empty : ", xEnabled := " + sEnable) + ", " +
                                                 "paRequestList := ADR(aRequestList)" + (string.IsNullOrEmpty(sStatusConnection) ? string.Empty : ", xConnected => " + sStatusConnection) + ", wRequestListCnt := C_MAX_REQUESTLIST);");
            // The password and the authentication switch are written into the manager every cycle,
            // after its call.
            swCodeWriter.WriteLine("fbConnectionManager.tyISOAuthentication.sPassword := " + sPassword + ";");
            swCodeWriter.WriteLine("fbConnectionManager.tyISOAuthentication.xAuthentication := xAuthentication;");
            swCodeWriter.WriteLine("fbConnectionManager.xConnected;\t(* Connected to a IEC61850 server \t*)");
            swCodeWriter.WriteLine("fbConnectionManager.eState;\t\t(* Status of the connection manager *)");
            swCodeWriter.WriteLine("");
            if (ListOfReports.Count > 0)
            {
                swCodeWriter.WriteLine("(* Call reports *)");
                // The Init action fills paReportList from index 1. Slots still 0 are skipped, so a
                // server with fewer reports than the global maximum leaves the remaining entries
                // unused.
                swCodeWriter.WriteLine("FOR wIx := 1 TO C_IEC61850C_MAX_REPORTS DO");
                swCodeWriter.WriteLine("\tIF (fbConnectionManager.paReportList[wIx] <> 0) THEN");
                swCodeWriter.WriteLine("\t\tfbConnectionManager.paReportList[wIx]^(tyDataExchange := fbConnectionManager.tyDataExchange);");
                swCodeWriter.WriteLine("\tEND_IF");
                swCodeWriter.WriteLine("END_FOR");
                string sReportName = string.Empty;
                foreach (CReport cReport in ListOfReports)
                {
                    IBaseElement iLogDevice = CGlobal.cClientProject.GetParentByType(cReport.ID, typeof(CLogicalDevice));
                    IBaseElement iLogNode = CGlobal.cClientProject.GetParentByType(cReport.ID, typeof(CLogicalNode));
                    sReportName = CGlobal.CheckELREVIAKeyWords(iLogDevice.Name) + "_" + iLogNode.Name + "_" + cReport.Name.Replace(" ", "_");
                    // xAutoEnable is assigned only when the ReportRptAutoEna property holds text,
                    // and that text is inserted as written.
                    if (!string.IsNullOrEmpty(cReport.GetPropertyValueByName("ReportRptAutoEna")))
                    {
                        swCodeWriter.WriteLine(sReportName+".xAutoEnable := " + cReport.GetPropertyValueByName("ReportRptAutoEna")+";");
                    }
                }
            }
            if (ListOfGoose.Count > 0)
            {
                swCodeWriter.WriteLine("(* Call goose blocks *)");
                foreach (CGoose cGoose in ListOfGoose)
                {
                    IBaseElement iLogDevice = CGlobal.cClientProject.GetParentByType(cGoose.ID, typeof(CLogicalDevice));
                    IBaseElement iLogNode = CGlobal.cClientProject.GetParentByType(cGoose.ID, typeof(CLogicalNode));
                    string sGooseName = CGlobal.CheckELREVIAKeyWords(iLogDevice.Name) + "_" + iLogNode.Name + "_" + cGoose.Name.Replace(" ", "_");                    
                        // Each GOOSE instance is called once per cycle without parameters.
                        swCodeWriter.WriteLine(sGooseName + "();");
                    
                }
            }
            swCodeWriter.WriteLine(string.Empty);
            // Binds the read and write trigger variables of reports and GOOSE blocks to their
            // instances. An empty property writes no assignment, so the instance input keeps its
            // own value.
            foreach (IBaseElement item in ListOfObjectsOfServer.FindAll(x=>x.GetType()==typeof(CReport)||x.GetType()==typeof(CGoose)))
            {
                if (item.GetType() == typeof(CReport))
                {
                    CReport cReport = item as CReport;
                    IBaseElement iLogDevice = CGlobal.cClientProject.GetParentByType(cReport.ID, typeof(CLogicalDevice));
                    IBaseElement iLogNode = CGlobal.cClientProject.GetParentByType(cReport.ID, typeof(CLogicalNode));
                    // Spaces in the report name are replaced with "_", as in the declaration. The
                    // same goes for the GOOSE name below.
                    string sReportName = CGlobal.CheckELREVIAKeyWords(iLogDevice.Name) + "_" + iLogNode.Name + "_" + cReport.Name.Replace(" ", "_");
                    if (!string.IsNullOrEmpty(item.GetPropertyValueByName("ReportWriteVariable")))
                    {
                        swCodeWriter.WriteLine(sReportName + ".xWriteExecute := " + item.GetPropertyValueByName("ReportWriteVariable") + ";");
                    }
                    if (!string.IsNullOrEmpty(item.GetPropertyValueByName("ReportReadVariable")))
                    {
                        swCodeWriter.WriteLine(sReportName + ".xReadExecute := " + item.GetPropertyValueByName("ReportReadVariable") + ";");
                    }
                }
                if (item.GetType() == typeof(CGoose))
                {
                    CGoose cGoose = item as CGoose;
                    IBaseElement iLogDevice = CGlobal.cClientProject.GetParentByType(cGoose.ID, typeof(CLogicalDevice));
                    IBaseElement iLogNode = CGlobal.cClientProject.GetParentByType(cGoose.ID, typeof(CLogicalNode));
                    string sReportName = CGlobal.CheckELREVIAKeyWords(iLogDevice.Name) + "_" + iLogNode.Name + "_" + cGoose.Name.Replace(" ", "_");
                    if (!string.IsNullOrEmpty(item.GetPropertyValueByName("GooseWriteVariable")))
                    {
                        swCodeWriter.WriteLine(sReportName + ".xWriteExecute := " + item.GetPropertyValueByName("GooseWriteVariable") + ";");
                    }
                    if (!string.IsNullOrEmpty(item.GetPropertyValueByName("GooseReadVariable")))
                    {
                        swCodeWriter.WriteLine(sReportName + ".xReadExecute := " + item.GetPropertyValueByName("GooseReadVariable") + ";");
                    }
                }
            }
            foreach (IBaseElement item in ListOfObjectsOfServer)
            {
                if (item.GetType() != typeof(CReport) &&
                    item.GetType() != typeof(CGoose))
                {
                    // Rebuilds the instance name the same way as the declaration: the path below
                    // the server with the server-name prefix removed.
                    string sVarname = CGlobal.cClientProject.GetPath(item.ID, "_", true, typeof(CServer));
                    sVarname = sVarname.Replace(iServer.GetPropertyValueByName("ServerELREVIAName") + "_", "");
                    if (!string.IsNullOrEmpty(item.GetPropertyValueByName("ReadVariable")))
                    {
                        swCodeWriter.WriteLine(sVarname + ".xReadExecute := " + item.GetPropertyValueByName("ReadVariable") + ";");
                    }
                    // WriteVariable is checked for existence first because not every element
                    // carries that property.
                    if (item.GetPropertyByName("WriteVariable") != null &&
                        !string.IsNullOrEmpty(item.GetPropertyValueByName("WriteVariable")))
                    {
                        swCodeWriter.WriteLine(sVarname + ".xWriteExecute := " + item.GetPropertyValueByName("WriteVariable") + ";");
                    }
                    // Datasets copy values from their entries' referenced elements, and other
                    // elements copy from their own members.
                    if (item is CDataSet)
                    {
                        CheckObjectVar_DataSet(sVarname, (CDataSet)item, swCodeWriter);
                    }
                    else
                    {
                        CheckObjectVar(sVarname, item, swCodeWriter);
                    }
                }
            }
            swCodeWriter.WriteLine("END_PROGRAM");
            swCodeWriter.WriteLine("");
        }

        /// <summary>
        /// Writes one IF block that copies each entry's value into the variable named in its
        /// ObjectVariable property when the dataset instance reports new data. An entry can carry
        /// several ObjectVariable properties, one per column, each with its own path inside the
        /// referenced element.
        /// </summary>
        private void CheckObjectVar_DataSet(string sName, CDataSet cDataSet, StreamWriter swCodeWriter)
        {
            List<CDoubleString> ListOfValues = new List<CDoubleString>();
            List<CDataSetEntry> ListOfDataSetEntries = CGlobal.cClientProject.GetElementsByTypeT<CDataSetEntry>(typeof(CDataSetEntry), cDataSet);
            string sSource, sDestination;
            foreach (CDataSetEntry item in ListOfDataSetEntries)
            {
                foreach (CProperty cProp in item.Properties.FindAll(x => x.Name == "ObjectVariable"))
                {
                    if (!string.IsNullOrEmpty(cProp.Value.Value))
                    {
                        // The source is the instance followed by the referenced element's path
                        // below the server, which matches the name under which the dataset
                        // function block declares that member.
                        sSource = sName + "." + CGlobal.cClientProject.GetPath(item.ReferenceElement.ID, "_", false, typeof(CServer));
                        // For a structured referenced element, the ObjectVariablePath from the
                        // same column selects the member. A leaf is copied whole.
                        if (CGlobal.cClientProject.HaveSubElements(item.ReferenceElement.ID))
                        {
                            sSource = sSource + "." + item.Properties.Find(x => x.Name == "ObjectVariablePath" && x.Position.Horizontal == cProp.Position.Horizontal).Value.Value;
                        }
                        // All lines share the xNewRxData key, so they collect into one group and
                        // produce a single IF block.
                        if (ListOfValues.Exists(x => x.Key == sName + ".tyStatus.xNewRxData"))
                        {
                            ListOfValues.Find(x => x.Key == sName + ".tyStatus.xNewRxData").ListOfValues.Add("\t" + cProp.Value.Value + " := " + sSource + ";");
                        }
                        else
                        {
                            ListOfValues.Add(new CDoubleString(sName + ".tyStatus.xNewRxData", "\t" + cProp.Value.Value + " := " + sSource + ";"));
                        }
                    }
                }
            }
            {
                // The first group opens with IF and later groups follow with ELSIF, so at most one
                // group runs per cycle. END_IF is written only when at least one group exists.
                int i = 0;
                foreach (CDoubleString item in ListOfValues)
                {
                    if (i == 0)
                    {
                        swCodeWriter.WriteLine("IF (" + item.Key + ") THEN");
                    }
                    else
                    {
                        swCodeWriter.WriteLine("ELSIF (" + item.Key + ") THEN");
                    }
                    foreach (string item2 in item.ListOfValues)
                    {
                        swCodeWriter.WriteLine(item2);
                    }
                    i++;
                }
                if (ListOfValues.Count > 0)
                {
                    swCodeWriter.WriteLine("END_IF");
                }
            }
        }

        /// <summary>
        /// Writes the value copying for an element that is not a dataset. Read lines copy instance
        /// members into user variables under tyStatus.xNewRxData. Write lines copy user variables
        /// into instance members under tyStatus.xCanWrite. The element's own ObjectVariable and
        /// ObjectVariableWrite come first, then those of all its descendants, each addressed
        /// through GetFBPath relative to the element.
        /// </summary>
        private void CheckObjectVar(string sName, IBaseElement iElem, StreamWriter swCodeWriter)
        {
            List<CDoubleString> ListOfValues = new List<CDoubleString>();
            string sObjectVariable = string.Empty;
            string sObjectWriteVariable = string.Empty;
            if (iElem.GetPropertyByName("ObjectVariable") != null)
            {
                sObjectVariable = iElem.GetPropertyValueByName("ObjectVariable");
            }
            if (iElem.GetPropertyByName("ObjectVariableWrite") != null)
            {
                sObjectWriteVariable = iElem.GetPropertyValueByName("ObjectVariableWrite");
            }
            if (!string.IsNullOrEmpty(sObjectVariable))
            {
                string iObjName = iElem.Name;
                {
                    CDataAttribute dAttr = iElem as CDataAttribute;
                    // A leaf data attribute of kind ArrayIx is addressed with a leading
                    // underscore, so an element named X is read as the instance's member _X.
                    if (dAttr != null &&
                        !CGlobal.cClientProject.HaveSubElements(iElem.ID) &&
                        dAttr.AttributeType == CGlobal.ENUM_ATTRIBUTE_TYPE.ArrayIx)
                        iObjName = "_" + iElem.Name;
                }
                // The element's own read line opens the xNewRxData group, so when it exists, that
                // group comes first.
                ListOfValues.Add(new CDoubleString(sName + ".tyStatus.xNewRxData", "\t" + sObjectVariable + " := " + sName + "." + iObjName + ";"));
            }
            if (!string.IsNullOrEmpty(sObjectWriteVariable))
            {
                string iObjName = iElem.Name;               
                {
                    CDataAttribute dAttr = iElem as CDataAttribute;
                    if (dAttr != null &&
                        !CGlobal.cClientProject.HaveSubElements(iElem.ID) &&
                        dAttr.AttributeType == CGlobal.ENUM_ATTRIBUTE_TYPE.ArrayIx)
                        iObjName = "_" + iElem.Name;
                }
                // Added as a new group without checking for an existing one. At this point only
                // the read group can exist, so the two keys stay distinct.
                ListOfValues.Add(new CDoubleString(sName + ".tyStatus.xCanWrite", "\t" + sName + "." + iObjName + " := " + sObjectWriteVariable + ";"));
            }
            // Scans all descendants for variables, not only the direct children.
            List<IBaseElement> ListOfSubElements = CGlobal.cClientProject.GetAllChildNodes(iElem.ID);
            foreach (IBaseElement item in ListOfSubElements)
            {
                sObjectVariable = string.Empty;
                sObjectWriteVariable = string.Empty;
                if (item.GetPropertyByName("ObjectVariable") != null)
                {
                    sObjectVariable = item.GetPropertyValueByName("ObjectVariable");
                }
                if (item.GetPropertyByName("ObjectVariableWrite") != null)
                {
                    sObjectWriteVariable = item.GetPropertyValueByName("ObjectVariableWrite");
                }
                if (!string.IsNullOrEmpty(sObjectVariable))
                {
                    string sObjectName = sName + "." + CGlobal.cClientProject.GetFBPath(item.ID, iElem.ID);
                    // Lines for the same key are appended to the existing group, so each key
                    // yields one branch.
                    if (ListOfValues.Exists(x => x.Key == sName + ".tyStatus.xNewRxData"))
                    {
                        ListOfValues.Find(x => x.Key == sName + ".tyStatus.xNewRxData").ListOfValues.Add("\t" + sObjectVariable + " := " + sObjectName + ";");
                    }
                    else
                    {
                        ListOfValues.Add(new CDoubleString(sName + ".tyStatus.xNewRxData", "\t" + sObjectVariable + " := " + sObjectName + ";"));
                    }
                }
                if (!string.IsNullOrEmpty(sObjectWriteVariable))
                {
                    string sObjectName = sName + "." + CGlobal.cClientProject.GetFBPath(item.ID, iElem.ID);
                    if (ListOfValues.Exists(x => x.Key == sName + ".tyStatus.xCanWrite"))
                    {
                        ListOfValues.Find(x => x.Key == sName + ".tyStatus.xCanWrite").ListOfValues.Add("\t" + sObjectName + " := " + sObjectWriteVariable + ";");
                    }
                    else
                    {
                        ListOfValues.Add(new CDoubleString(sName + ".tyStatus.xCanWrite", "\t" + sObjectName + " := " + sObjectWriteVariable + ";"));
                    }
                }
            }
            {
                // Because the groups are joined by ELSIF, a cycle where both xNewRxData and
                // xCanWrite are TRUE runs only the group added first. When the element's own read
                // variable is set, that is the read group.
                int i = 0;
                foreach (CDoubleString item in ListOfValues)
                {
                    if (i == 0)
                    {
                        swCodeWriter.WriteLine("IF (" + item.Key + ") THEN");
                    }
                    else
                    {
                        swCodeWriter.WriteLine("ELSIF (" + item.Key + ") THEN");
                    }
                    foreach (string item2 in item.ListOfValues)
                    {
                        swCodeWriter.WriteLine(item2);
                    }
                    i++;
                }
                if (ListOfValues.Count > 0)
                {
                    swCodeWriter.WriteLine("END_IF");
                }
            }
        }

        /// <summary>
        /// Writes the Init action that the program body runs once. It wires every report, GOOSE
        /// instance and request to a slot of aRequestList and fills aDataPoints with each member's
        /// address, size and type. Dynamic datasets are set up last. Slots run continuously:
        /// reports take 0..R-1, GOOSE blocks R..R+G-1, and requests follow. Each request's
        /// datapoints begin where the previous request's ended.
        /// </summary>
        private void Generate_ProgrammCode_Init(CRequestList cReqList, StreamWriter swCodeWriter, List<IBaseElement> ListOfReports, List<IBaseElement> ListOfGoose)
        {
            // Remembers each report instance together with the LN$$dataset path of its dataset, so
            // dataset entry members of a request with the same path can be attached to that
            // report.
            List<CReportIndex> cRepInd = new List<CReportIndex>();
            swCodeWriter.WriteLine("ACTION\tInit:");
            swCodeWriter.WriteLine("(* Initialize of all datapoints *)");
            swCodeWriter.WriteLine("wDSIx := 1;");
            int nCurrentDatapoint = 1;
            int nActReq = 0;
            // The report table index starts at 1 because the program body loops over paReportList
            // from 1.
            int nIndexReport = 1;
            int nFlags;
            foreach (CReport cReport in ListOfReports)
            {
                IBaseElement iLogDevice = CGlobal.cClientProject.GetParentByType(cReport.ID, typeof(CLogicalDevice));
                IBaseElement iLogNode = CGlobal.cClientProject.GetParentByType(cReport.ID, typeof(CLogicalNode));
                string sReportName = iLogDevice.Name + "_" + iLogNode.Name + "_" + cReport.Name.Replace(" ", "_");
                // This assumes the report's dataset was also generated as a function block under
                // the same LD/LN naming. Its tyStatus address is handed to the report. Only the
                // last "$" segment of the dataset reference names it, and with no DataSet 0 is
                // handed over instead.
                string sDataSetName = string.IsNullOrEmpty(cReport.DataSet) ? string.Empty : cReport.DataSet.Remove(0, 1 + cReport.DataSet.LastIndexOf("$"));
                // Example: DataSet LD0/LLN0$DS1 on a report under LD0 and LLN0 yields DS1 and the
                // status variable LD0_LLN0_DS1.tyStatus.
                string sDataSetVar = iLogDevice.Name + "_" + iLogNode.Name + "_" + sDataSetName.Replace(" ", "_") + ".tyStatus";
                swCodeWriter.WriteLine("(*###################################################################################################################################################*)");
                swCodeWriter.WriteLine("funIEC61850C_InitReport(wReqIx := " + nActReq.ToString() + ", " +
                                                            "pReport := ADR(" + sReportName + "), " +
                                                            "pRequest := ADR(aRequestList["+nActReq.ToString()+"]), " +
                                                            "pConManager := ADR(fbConnectionManager), " +
                                                            (string.IsNullOrEmpty(sDataSetName) ? "0" : "ADR(" + sDataSetVar + ")") + ");");
                // Registers the instance in the manager's report table, whose non-zero slots the
                // body calls every cycle.
                swCodeWriter.WriteLine("fbConnectionManager.paReportList[" + nIndexReport.ToString() + "] := ADR(" + sReportName + ");");
                IBaseElement iLogNodReport = CGlobal.cClientProject.GetParentByType(cReport.ID, typeof(CLogicalNode));
                // With a $ in the reference, only the part after the last $ is kept. Without one,
                // Remove(0, 0) keeps it whole. Example: LD0/LLN0$DS1 under node LLN0 gives the
                // path LLN0$$DS1.
                if (!string.IsNullOrEmpty(cReport.DataSet) && cReport.DataSet.Contains("$")==true)
                {
                    cRepInd.Add(new CReportIndex(sReportName,
                                                 iLogNodReport.Name + "$$" +
                                                 cReport.DataSet.Remove(0, 1 + cReport.DataSet.LastIndexOf("$"))));
                }
                else
                {
                    cRepInd.Add(new CReportIndex(sReportName,
                                                 iLogNodReport.Name + "$$" +
                                                 cReport.DataSet));
                }
                nIndexReport++;
                nActReq++;
                swCodeWriter.WriteLine(string.Empty);
            }

            foreach (CGoose cGoose in ListOfGoose)
            {
                IBaseElement iLogDevice = CGlobal.cClientProject.GetParentByType(cGoose.ID, typeof(CLogicalDevice));
                IBaseElement iLogNode = CGlobal.cClientProject.GetParentByType(cGoose.ID, typeof(CLogicalNode));
                string sGooseName = CGlobal.CheckELREVIAKeyWords(iLogDevice.Name) + "_" + iLogNode.Name + "_" + cGoose.Name.Replace(" ", "_");
                swCodeWriter.WriteLine("(*###################################################################################################################################################*)");
                // GOOSE blocks continue the slot numbering after the reports.
                swCodeWriter.WriteLine("funIEC61850C_InitGoose(wReqIx := " + nActReq.ToString() + ", " +
                                                            "pGoose := ADR(" + sGooseName + "), " +
                                                            "pRequest := ADR(aRequestList[" + nActReq.ToString() + "]), " +
                                                            "pConManager := ADR(fbConnectionManager));");
                nActReq++;
                swCodeWriter.WriteLine(string.Empty);
            }

            foreach (CRequest cReq in cReqList)
            {
                IBaseElement iServer = CGlobal.cClientProject.GetParentByType(cReq.Element.ID, typeof(CServer));
                // Request flags start with bit 2 set. Example: a plain request gives 4 + 2 = 6, a
                // dataset with IsDataset set gives 4 + 8 = 12, and an array adds 16.
                nFlags = 4;
                SetBit(ref nFlags, 5, cReq.IsDatasetNonPersistent);
                SetBit(ref nFlags, 4, cReq.IsArray);
                SetBit(ref nFlags, 3, cReq.IsDataset);
                SetBit(ref nFlags, 1, !cReq.IsDataset && !cReq.IsDatasetNonPersistent);
                swCodeWriter.WriteLine("(*###################################################################################################################################################*)");
                // The dataset entry counter restarts at 1 for every request.
                swCodeWriter.WriteLine("wDSIx := 1;");
                swCodeWriter.WriteLine("(* Init " + cReq.Path + "*)");
                // The request has a single reference name in slot 1, and slot 2 is cleared.
                swCodeWriter.WriteLine("asRefNames[1] := '" + cReq.Path + "';");
                swCodeWriter.WriteLine("asRefNames[2] := '';");
                // The member count passed here excludes dataset entry members. Those are attached
                // to reports through funIEC61850C_InitDataSetEntry further down instead of taking
                // a datapoint.
                swCodeWriter.WriteLine("aRequestList[" + nActReq.ToString() + "] := funIEC61850C_InitRequest('" + cReq.Device + "', asRefNames, ADR(aDataPoints[" + nCurrentDatapoint.ToString() + "]), " + (from x in cReq.RequestList where x.IsDSEntry == false select x).Count() + ", " + nFlags + ", ADR(fbConnectionManager.dwReadFlag), ADR(fbConnectionManager.dwWriteFlag), ADR(" + cReq.FunctionBlock + ".xReadExecute), ADR(" + cReq.FunctionBlock + ".xWriteExecute), ADR(" + cReq.FunctionBlock + ".tyStatus));");
                swCodeWriter.WriteLine("aRequestList[" + nActReq.ToString() + "].wIx := " + nActReq.ToString() + ";");
                swCodeWriter.WriteLine("aRequestList[" + nActReq.ToString() + "].tPollingTime := " + cReq.FunctionBlock + ".tPollingTime;");
                if (cReq.IsArray)
                {
                    swCodeWriter.WriteLine("aRequestList[" + nActReq.ToString() + "].wArrayIx := " + cReq.ArrayIx + ";");
                    if (!string.IsNullOrEmpty(cReq.ArrayStructEntry))
                    {
                        swCodeWriter.WriteLine("aRequestList[" + nActReq.ToString() + "].sArrayEntry := '" + cReq.ArrayStructEntry + "';");
                    }
                }
                // Gives the function block instance the address of its request slot, which its
                // Read and Write actions use. The instance name is built as in the declaration.
                swCodeWriter.WriteLine(CGlobal.cClientProject.GetPath(cReq.Element.ID, "_", true, typeof(CServer)).Replace(iServer.GetPropertyValueByName("ServerELREVIAName") + "_", "") + ".pfbIEC61850C_Request := ADR(aRequestList[" + nActReq.ToString() + "]);");
                // A single member is addressed as Varname.ElementName, and GetRequestSize builds
                // its SIZEOF from the same expression.
                if (cReq.RequestList.Count == 1)
                {
                    // The post-increment writes the current index and then moves the counter on,
                    // so the next request starts one slot later.
                    swCodeWriter.WriteLine("aDataPoints[" + (nCurrentDatapoint++) + "] := funIEC61850C_InitDatapoint(" + cReq.RequestList[0].StructType + ", ADR(" + cReq.RequestList[0].Varname +
                                           "." + CGlobal.CheckELREVIAKeyWords(cReq.Element.Name) + "), " + GetRequestSize(cReq) + ", " +
                                           cReq.RequestList[0].DataType + ");    (* " + cReq.RequestList[0].Description + " *)");
                }
                else
                {
                    foreach (CRequestMember item in cReq.RequestList)
                    {
                        if (item.IsDSEntry)
                        {
                            // Dataset entries are attached only when the server has reports. Every
                            // report whose stored path equals this request's path receives the
                            // entry at index wDSIx. The index then advances once per entry, even
                            // when no report matched.
                            if (ListOfReports.Count > 0)
                            {
                                List<CReportIndex> fCRepInd = cRepInd.FindAll(x => x.Path == cReq.Path);
                                foreach (var c in fCRepInd)
                                {
                                    swCodeWriter.WriteLine("funIEC61850C_InitDataSetEntry(ADR(" + c.Name + "), ADR(aDataPoints[" + nCurrentDatapoint + "]), " + item.DSEntries + ", wDSIx);\t(* Data points are referenced in a report *)");
                                }
                                swCodeWriter.WriteLine("wDSIx := wDSIx + 1;");
                            }
                        }
                        else
                        {
                            // A member without a variable still gets a datapoint, with address 0
                            // and size 0, so it takes its slot in the numbering.
                            if (!string.IsNullOrEmpty(item.Varname))
                            {
                                swCodeWriter.WriteLine("aDataPoints[" + (nCurrentDatapoint++) + "] := funIEC61850C_InitDatapoint(" + item.StructType +
                                                       ", ADR(" + item.Varname + "), " + GetRequestSize(item) +
                                                       ", " + item.DataType + ");    (* " + item.Description + " *)");
                            }
                            else
                            {
                                swCodeWriter.WriteLine("aDataPoints[" + (nCurrentDatapoint++) + "] := funIEC61850C_InitDatapoint(" + item.StructType +
                                                       ", 0, 0, " + item.DataType + ");    (* " + item.Description + " *)");
                            }
                        }
                    }
                }
                // The slot index is stored on the request so that the dynamic dataset set-up below
                // can pass ADR of the matching slot.
                cReq.ReqIx = nActReq;
                nActReq++;
                swCodeWriter.WriteLine(string.Empty);
            }
            // The datapoint counter is reused as the index into aDynDataSets, starting again at 1.
            // nCurrentStructure indexes aDynDataSetEntries across all dynamic datasets.
            nCurrentDatapoint = 1;
            int nCurrentStructure = 1;
            if (cReqList.Count(x => x.Element.GetType() == typeof(CDynDataSet)) != 0)
            {
                swCodeWriter.WriteLine("(*###################################################################################################################################################*)");
                swCodeWriter.WriteLine("fbConnectionManager.paDynDataSet := ADR(aDynDataSets);");
                swCodeWriter.WriteLine("fbConnectionManager.wDynDataSetCnt := "+cReqList.Count(x => x.Element.GetType() == typeof(CDynDataSet))+";");
            }
            foreach (var item in cReqList.FindAll(x=>x.Element.GetType()==typeof(CDynDataSet)))
            {
                IBaseElement iServer = CGlobal.cClientProject.GetParentByType(item.Element.ID, typeof(CServer));

                // Arguments, in order: the persistence kind, the request path and device, the
                // first entry slot and the entry count, the state variable address or 0 when none
                // is named, the Behavior value as stored, and the request slot recorded above.
                swCodeWriter.WriteLine("aDynDataSets[" + (nCurrentDatapoint++) + "] := funIEC61850C_InitDynDataSet(" + (((CDynDataSet)item.Element).NonPersistent ? "ENUM61850C_DYN_DATASET_NON_PERSISTENT" : "ENUM61850C_DYN_DATASET_PERSISTENT") +
                                       ", '" + item.Path + "', '"+item.Device+"', ADR(aDynDataSetEntries[" + nCurrentStructure + "]), " + CGlobal.cClientProject.GetChildNodes(item.Element.ID).Count +
                                       ", " + (string.IsNullOrEmpty(((CDynDataSet)item.Element).Variable) ? "0" : "ADR(" + ((CDynDataSet)item.Element).Variable + ")")+
                                       ", " + ((CDynDataSet)item.Element).Behavior +
                                       ", ADR(aRequestList["+item.ReqIx+"]));");
                // The foreach casts every child to CDataSetEntry, so a child of another type
                // throws InvalidCastException.
                foreach (CDataSetEntry cDataSetEntry in CGlobal.cClientProject.GetChildNodes(item.Element.ID))
                {
                    // Example: an empty prefix, class MMXU, instance 1, FC MX, DO TotW and DA
                    // mag.f give MMXU1$$MX$$TotW$$mag$$f, which the PLC reads as
                    // MMXU1$MX$TotW$mag$f. Without a DA name, the DO part ends the string.
                    string suffix = cDataSetEntry.LogicalNodePrefix +cDataSetEntry.LogicalNodeClass +cDataSetEntry.LogicalNodeInstance+ "$$" + cDataSetEntry.FC + "$$" + cDataSetEntry.DOName.Replace(".", "$$") + (string.IsNullOrEmpty(cDataSetEntry.DAName) ? string.Empty : "$$" + cDataSetEntry.DAName.Replace(".", "$$"));
                    // The device part is the server name followed directly by the entry's logical
                    // device instance.
                    swCodeWriter.WriteLine("aDynDataSetEntries["+(nCurrentStructure++)+"] := funIEC61850C_InitDataSetItem('"+iServer.Name+""+cDataSetEntry.LogicalDeviceInstance+"', '"+suffix+"');");
                }
                swCodeWriter.WriteLine(string.Empty);
            }
            swCodeWriter.WriteLine("END_ACTION");
            swCodeWriter.WriteLine(string.Empty);
        }

        /// <summary>
        /// Writes the header and declarations of the function block for one data object. Its data
        /// members come first as inputs, followed by the polling time, the read and write triggers
        /// and the private request pointer, with tyStatus as the output. The block is left open for
        /// Generate_FunctionBlock_ProgrammCode to close.
        /// </summary>
        private void Generate_FunctionBlock_Declaration(IBaseElement iElement, StreamWriter swCodeWriter)
        {
            IBaseElement iServer = CGlobal.cClientProject.GetParentByType(iElement.ID, typeof(CServer));
            // The type name is fb, the server name, an underscore and the element's path below the
            // server. The program declaration builds the instance type from the same parts.
            string sName = "fb" + iServer.GetPropertyValueByName("ServerELREVIAName") + "_" + CGlobal.cClientProject.GetPath(iElement.ID, "_", true, typeof(CServer));
            swCodeWriter.WriteLine("(* @NESTEDCOMMENTS := 'Yes' *)");
            swCodeWriter.WriteLine("(* @PATH := '\\/Generated POUs\\/" + iServer.GetPropertyValueByName("ServerELREVIAName") + "\\/' *)");
            swCodeWriter.WriteLine("(* @OBJECTFLAGS := '0, 8' *)");
            swCodeWriter.WriteLine("(* @SYMFILEFLAGS := '2048' *)");
            swCodeWriter.WriteLine("FUNCTION_BLOCK " + sName);
            CGlobal.ElreviaGeneratedObject.ListOfPOUs.Add(sName);
            swCodeWriter.WriteLine("VAR_INPUT");
            List<IBaseElement> ListOfSubElements = CGlobal.cClientProject.GetChildNodes(iElement.ID);
            if (ListOfSubElements.Count > 0)
            {
                bool xIsArray = false;
                // Only a data attribute of kind Array is declared as an array. An ArrayIx
                // attribute with children is declared child by child.
                if (iElement.GetType() == typeof(CDataAttribute))
                    xIsArray = ((CDataAttribute)iElement).AttributeType == CGlobal.ENUM_ATTRIBUTE_TYPE.Array;
                if (xIsArray)
                {
                    // The upper bound is ArrayCount - 1, never below 0. Example: ArrayCount 4
                    // gives ARRAY[0..3], and ArrayCount 0 gives ARRAY[0..0].
                    int nArrayCount = Math.Max(0, (iElement as CDataAttribute).ArrayCount - 1);
                    // The element type is taken from the first child alone. A structured first
                    // child gives a custom struct, and a leaf gives the mapped basic type.
                    CDataAttribute firstElement = ListOfSubElements[0] as CDataAttribute;
                    if (CGlobal.cClientProject.GetChildNodes(firstElement.ID).Count != 0)
                    {
                        swCodeWriter.WriteLine("\t" + CGlobal.CheckELREVIAKeyWords(iElement.Name) + CGlobal.GetBlank(iElement.Name, 40) + ": ARRAY[0.." + nArrayCount + "] OF " + _cCustomTypeList.GetCustomType(CGlobal.cClientProject.GetChildNodes(firstElement.ID), firstElement).Type + ";");
                    }
                    else
                    {
                        swCodeWriter.WriteLine("\t" + CGlobal.CheckELREVIAKeyWords(iElement.Name) + CGlobal.GetBlank(iElement.Name, 40) + ": ARRAY[0.." + nArrayCount + "] OF " + CGlobal.Get61850Type(firstElement.BasicType) + ";");
                    }
                }
                else
                {
                    foreach (IBaseElement item in ListOfSubElements)
                    {
                        if (item.GetType() == typeof(CDataSetEntry))
                        {
                            if (((CDataSetEntry)item).ReferenceElement != null)
                            {
                                // A dataset entry is declared as its referenced element, under
                                // that element's path below the server. Entries without a
                                // reference are left out.
                                GetDeclarationOfElement(swCodeWriter, ((CDataSetEntry)item).ReferenceElement, CGlobal.cClientProject.GetPath(((CDataSetEntry)item).ReferenceElement.ID, "_", false, typeof(CServer)));
                            }
                        }
                        else
                        {
                            // Other children are declared under their own name, following the same
                            // rules as a single element.
                            GetDeclarationOfElement(swCodeWriter, item, item.Name);
                        }
                    }
                }
            }
            else
            {
                // An element without children is declared as a single member named after itself.
                GetDeclarationOfElement(swCodeWriter, iElement, iElement.Name);
            }
            swCodeWriter.WriteLine("END_VAR");
            swCodeWriter.WriteLine("VAR_INPUT");
            // PollingTime is inserted as stored, so it must already be a valid TIME literal.
            swCodeWriter.WriteLine("\ttPollingTime\t\t\t: TIME := " + iElement.GetPropertyValueByName("PollingTime") + ";");
            swCodeWriter.WriteLine("\txReadExecute\t        : BOOL;");
            swCodeWriter.WriteLine("\txWriteExecute\t        : BOOL;");
            GetPrivatePragma(swCodeWriter);
            swCodeWriter.WriteLine("\tpfbIEC61850C_Request\t: POINTER TO fbIEC61850C_Request;");
            swCodeWriter.WriteLine("\t{library public}");
            swCodeWriter.WriteLine("END_VAR");
            swCodeWriter.WriteLine("VAR_OUTPUT");
            swCodeWriter.WriteLine("\ttyStatus\t\t\t\t: tyIEC61850C_RequestStatus;");
            swCodeWriter.WriteLine("END_VAR");

        }

        /// <summary>
        /// Writes the empty statement part of the function block and its Read and Write actions.
        /// Both actions forward to the request slot assigned in the server's Init action, and they
        /// do nothing while that pointer is still 0.
        /// </summary>
        private void Generate_FunctionBlock_ProgrammCode(IBaseElement iElement, StreamWriter swCodeWriter)
        {
            // The function block is closed with END_FUNCTION_BLOCK, which matches the
            // FUNCTION_BLOCK keyword it was opened with.
            swCodeWriter.WriteLine(";");
            swCodeWriter.WriteLine("END_FUNCTION_BLOCK");
            swCodeWriter.WriteLine("");
            swCodeWriter.WriteLine("ACTION\tRead:");
            swCodeWriter.WriteLine("IF (pfbIEC61850C_Request <> 0) THEN");
            swCodeWriter.WriteLine("\tpfbIEC61850C_Request^.Read();");
            swCodeWriter.WriteLine("END_IF");
            swCodeWriter.WriteLine("END_ACTION");
            swCodeWriter.WriteLine("");
            swCodeWriter.WriteLine("ACTION\tWrite:");
            swCodeWriter.WriteLine("IF (pfbIEC61850C_Request <> 0) THEN");
            swCodeWriter.WriteLine("\tpfbIEC61850C_Request^.Write();");
            swCodeWriter.WriteLine("END_IF");
            swCodeWriter.WriteLine("END_ACTION");
            swCodeWriter.WriteLine("");
        }

        /// <summary>
        /// Writes the report-received program for a server. Its body is the server's ReportReceived
        /// property copied verbatim, or a lone empty statement when that property is empty. Every
        /// server gets the same fixed program name.
        /// </summary>
        private void Generate_Program_ReportReceived(IBaseElement iServer, StreamWriter swCodeWriter)
        {
            swCodeWriter.WriteLine("(* @NESTEDCOMMENTS := 'Yes' *)");
            swCodeWriter.WriteLine("(* @PATH := '\\/Generated POUs\\/" + iServer.GetPropertyValueByName("ServerELREVIAName") + "\\/' *)");
            swCodeWriter.WriteLine("(* @OBJECTFLAGS := '0, 8' *)");
            swCodeWriter.WriteLine("(* @SYMFILEFLAGS := '2048' *)");
            swCodeWriter.WriteLine("PROGRAM prgIEC61850C_RCBReceived");
            swCodeWriter.WriteLine("VAR_INPUT");
            swCodeWriter.WriteLine("    fbReport: fbIEC61850C_Report;");
            swCodeWriter.WriteLine("END_VAR");
            if (string.IsNullOrEmpty(iServer.GetPropertyValueByName("ReportReceived")))
            {
                // An empty statement keeps the program body valid when no user code is set.
                swCodeWriter.WriteLine(";");
            }
            else
            {
                swCodeWriter.WriteLine(iServer.GetPropertyValueByName("ReportReceived"));
            }
            swCodeWriter.WriteLine("END_PROGRAM");
            swCodeWriter.WriteLine("");
        }

        /// <summary>
        /// Writes one member declaration for an element, choosing in this order. A structured
        /// element that is not an array becomes a custom struct. An Array attribute with children
        /// becomes an array of its first child's type. A leaf data attribute becomes its mapped
        /// basic type. Anything else writes nothing and posts internal error 101 to the status box.
        /// </summary>
        private void GetDeclarationOfElement(StreamWriter swCodeWriter, IBaseElement iElement, string sElementName)
        {
            bool xIsArray = false;
            if (iElement.GetType() == typeof(CDataAttribute))
                xIsArray = (((CDataAttribute)iElement).AttributeType == CGlobal.ENUM_ATTRIBUTE_TYPE.Array);
            List<IBaseElement> ListOfSubElements = CGlobal.cClientProject.GetChildNodes(iElement.ID);
            if (ListOfSubElements.Count > 0 &&
                !xIsArray)
            {
                // GetCustomType is given the children and the element. The Type it returns is the
                // struct name written here, which Generate_DUTs emits from the same list.
                CCustomType cCustomType = _cCustomTypeList.GetCustomType(ListOfSubElements, iElement);
                swCodeWriter.WriteLine("\t" + CGlobal.CheckELREVIAKeyWords(sElementName) + CGlobal.GetBlank(sElementName, 40) + ": " + cCustomType.Type + ";");
                return;
            }
            // Only arrays reach this check with children. An Array attribute without children
            // falls through and is declared as a plain basic type.
            if (ListOfSubElements.Count > 0)
            {
                if (xIsArray)
                {
                    int nArrayCount = Math.Max(0, (iElement as CDataAttribute).ArrayCount - 1);
                    CDataAttribute firstElement = ListOfSubElements[0] as CDataAttribute;
                    if (CGlobal.cClientProject.GetChildNodes(firstElement.ID).Count != 0)
                    {
                        swCodeWriter.WriteLine("\t" + CGlobal.CheckELREVIAKeyWords(sElementName) + CGlobal.GetBlank(sElementName, 40) + ": ARRAY[0.." + nArrayCount + "] OF " + _cCustomTypeList.GetCustomType(CGlobal.cClientProject.GetChildNodes(firstElement.ID), firstElement).Type + ";");
                        return;
                    }
                    swCodeWriter.WriteLine("\t" + CGlobal.CheckELREVIAKeyWords(sElementName) + CGlobal.GetBlank(sElementName, 40) + ": ARRAY[0.." + nArrayCount + "] OF " + CGlobal.Get61850Type(firstElement.BasicType) + ";");
                    return;
                }
            }
            if (iElement.GetType() == typeof(CDataAttribute))
            {
                swCodeWriter.WriteLine("\t" + CGlobal.CheckELREVIAKeyWords(sElementName) + CGlobal.GetBlank(sElementName, 40) + ": " + CGlobal.Get61850Type(((CDataAttribute)iElement).BasicType) + ";");
                return;
            }
            uiStatusBoxMain.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, "Intern Error 101: Type not valid", "", "", "");
        }

        /// <summary>
        /// Writes one STRUCT type for every custom type in the list. Members are padded to column
        /// 40 and carry their description as a trailing comment when one is set.
        /// </summary>
        public void Generate_DUTs(StreamWriter swCodeWriter)
        {
            foreach (CCustomType item in _cCustomTypeList)
            {
                // Type names are recorded so the list of generated objects covers these types as
                // well as the POUs.
                CGlobal.ElreviaGeneratedObject.ListOfDUTs.Add(item.Type);
                swCodeWriter.WriteLine("(* @NESTEDCOMMENTS := 'Yes' *)");
                swCodeWriter.WriteLine("(* @PATH := '\\/IEC60850Client DUTs' *)");
                swCodeWriter.WriteLine("(* @OBJECTFLAGS := '0, 8' *)");
                swCodeWriter.WriteLine("TYPE " + item.Type + " :");
                swCodeWriter.WriteLine("STRUCT");
                foreach (CCustomTypeMember member in item.ListOfEntries)
                {
                    swCodeWriter.WriteLine("\t" + member.Name + CGlobal.GetBlank(member.Name, 40) + ": " + member.Type + ";" + (string.IsNullOrEmpty(member.Description) ? "" : "   (* " + member.Description + "*)"));
                }
                swCodeWriter.WriteLine("END_STRUCT");
                swCodeWriter.WriteLine("END_TYPE");
                swCodeWriter.WriteLine("(* @END_DECLARATION := '0' *)");
            }
        }

        #region VISU
        /// <summary>
        /// Writes visualisation sections per root element: the server view first, then one view per
        /// checked GOOSE block, then one per checked report that belongs to that server.
        /// </summary>
        public void Generate_Visu(StreamWriter swCodeWriter)
        {
            List<IBaseElement> ListOfClientServer = CGlobal.cClientProject.FindAll(delegate(IBaseElement x)
                                                                             {
                                                                                 return x.IDParent == Guid.Empty;
                                                                             });
            List<IBaseElement> ListOfLocalReports;
            List<IBaseElement> ListOfLocalGoose;
            foreach (IBaseElement iServer in ListOfClientServer)
            {
                Generate_Visu(swCodeWriter, iServer);
                // The report and GOOSE lists cover the whole project and are filtered per server
                // below by comparing the server ancestor.
                ListOfLocalReports = CGlobal.cClientProject.FindAll(delegate(IBaseElement x)
                                                                              {
                                                                                  return x.Checked && x.GetType() == typeof(CReport);
                                                                              });
                ListOfLocalGoose = CGlobal.cClientProject.FindAll(delegate(IBaseElement x)
                                                                             {
                                                                                 return x.Checked && x.GetType() == typeof(CGoose);
                                                                             });
                foreach (CGoose cGoose in ListOfLocalGoose)
                {
                    if (CGlobal.cClientProject.GetParentByType(cGoose.ID, typeof(CServer)) == iServer)
                    {
                        Generate_VisuGoose(swCodeWriter, iServer, cGoose);
                    }
                }
                foreach (CReport cReport in ListOfLocalReports)
                {
                    if (CGlobal.cClientProject.GetParentByType(cReport.ID, typeof(CServer)) == iServer)
                    {
                        Generate_VisuReport(swCodeWriter, iServer, cReport);
                    }
                }
            }
        }

        /// <summary>
        /// Writes the server visualisation. It references a template by name and passes the program
        /// name and the server name as its two strings. All other lines are fixed element settings
        /// written verbatim, and the visualisation name is recorded in the list of generated
        /// visualisations.
        /// </summary>
        private void Generate_Visu(StreamWriter swCodeWriter, IBaseElement iServer)
        {
            CGlobal.ElreviaGeneratedObject.ListOfVISUs.Add("VISU_" + iServer.GetPropertyValueByName("ServerELREVIAName"));
            swCodeWriter.WriteLine("(* @PATH := '\\/Generated VISU' *)");
            swCodeWriter.WriteLine("");
            swCodeWriter.WriteLine("VISUALISATION VISU_" + iServer.GetPropertyValueByName("ServerELREVIAName") + " _VISU_TYPES : 1,1");
            swCodeWriter.WriteLine("_BG_BMP : ''");
            swCodeWriter.WriteLine("_TEXT : 2");
            swCodeWriter.WriteLine("_PAINTZOOM : 100");
            swCodeWriter.WriteLine("");
            swCodeWriter.WriteLine("_REF : 'VTMP_SERVER'");
            swCodeWriter.WriteLine("NUM_STRINGS_IN_LIST: 2");            
            swCodeWriter.WriteLine("PRG"); 
            swCodeWriter.WriteLine("Name"); 
            swCodeWriter.WriteLine("NUM_STRINGS_IN_LIST: 2");
            swCodeWriter.WriteLine("prgIEC61850C_" + iServer.GetPropertyValueByName("ServerELREVIAName"));
            swCodeWriter.WriteLine(iServer.GetPropertyValueByName("ServerELREVIAName"));
            swCodeWriter.WriteLine("_LINEWIDTH : 0");
            swCodeWriter.WriteLine("_NOCOLORS : 0,1");
            swCodeWriter.WriteLine("_POS : 10,10,641,516,325,263");
            swCodeWriter.WriteLine("_COLORS : 0,16777215,0");
            swCodeWriter.WriteLine("_VARIABLES : '','','','','','','',''");
            swCodeWriter.WriteLine("_FRAME : 0,0,2");
            swCodeWriter.WriteLine("_THRESH : '','','',''");
            swCodeWriter.WriteLine("_DSP : '','',''");
            swCodeWriter.WriteLine("_ZOOM : ''");
            swCodeWriter.WriteLine("_INPUT : 0");
            swCodeWriter.WriteLine("_TEXT : 5,4294967284,400,0,0,0,0,0");
            swCodeWriter.WriteLine("_FONT : ''");
            swCodeWriter.WriteLine("_EXEC : ''");
            swCodeWriter.WriteLine("_TEXTVARIABLES : '','','','',''");
            swCodeWriter.WriteLine("_COLORVARIABLES : '','','','','',''");
            swCodeWriter.WriteLine("_ACCESSLEVELS : 2,2,2,2,2,2,2,2");
            swCodeWriter.WriteLine("_OBJECT : 0,0");
            swCodeWriter.WriteLine("_THRESH2 : '','','',''");
            swCodeWriter.WriteLine("_INPUTTYPE : '','',''");
            swCodeWriter.WriteLine("_HIDDENINPUT : 0");
            swCodeWriter.WriteLine("_END_ELEM");
            swCodeWriter.WriteLine("(* @TEXTSCALINGVARS := '_TEXTSCALINGVARS: $'$',$'$'' *)");
            swCodeWriter.WriteLine("(* @INPUTTAPFALSE := '_INPUTTAPFALSE: 0' *)");
            swCodeWriter.WriteLine("_KEYINFOLIST : 0");
            swCodeWriter.WriteLine("END_VISUALISATION");
        }

        /// <summary>
        /// Writes a report visualisation that references its template together with the report
        /// instance path inside the server program.
        /// </summary>
        private void Generate_VisuReport(StreamWriter swCodeWriter, IBaseElement iServer, CReport cReport)
        {
            IBaseElement iLogDevice = CGlobal.cClientProject.GetParentByType(cReport.ID, typeof(CLogicalDevice));
            IBaseElement iLogNode = CGlobal.cClientProject.GetParentByType(cReport.ID, typeof(CLogicalNode));
            // Unlike the program code, this name keeps spaces and does not run through
            // CheckELREVIAKeyWords. The visualisation reference only matches the declared instance
            // when those steps change nothing.
            string sReportName = iLogDevice.Name + "_" + iLogNode.Name + "_" + cReport.Name;
            CGlobal.ElreviaGeneratedObject.ListOfVISUs.Add("VISU_" + iServer.GetPropertyValueByName("ServerELREVIAName") + "_" + sReportName);
            swCodeWriter.WriteLine("(* @PATH := '\\/Generated VISU' *)");
            swCodeWriter.WriteLine("");
            swCodeWriter.WriteLine("VISUALISATION VISU_" + iServer.GetPropertyValueByName("ServerELREVIAName") + "_" + sReportName + " _VISU_TYPES : 1,1");
            swCodeWriter.WriteLine("_BG_BMP : ''");
            swCodeWriter.WriteLine("_TEXT : 1");
            swCodeWriter.WriteLine("_PAINTZOOM : 100");
            swCodeWriter.WriteLine("");
            swCodeWriter.WriteLine("_REF : 'VTMP_REPORT'");
            swCodeWriter.WriteLine("NUM_STRINGS_IN_LIST: 1");
            swCodeWriter.WriteLine("FB");
            swCodeWriter.WriteLine("NUM_STRINGS_IN_LIST: 1");
            // The reference is the program name, a dot and the instance name. It must resolve to
            // the instance declared in Generate_Server_Declaration.
            swCodeWriter.WriteLine("prgIEC61850C_" + iServer.GetPropertyValueByName("ServerELREVIAName") + "."+sReportName);
            swCodeWriter.WriteLine("_LINEWIDTH : 0");
            swCodeWriter.WriteLine("_NOCOLORS : 0,1");
            swCodeWriter.WriteLine("_POS : 0,0,391,296,195,148");
            swCodeWriter.WriteLine("_COLORS : 0,16777215,0");
            swCodeWriter.WriteLine("_VARIABLES : '','','','','','','',''");
            swCodeWriter.WriteLine("_FRAME : 0,0,2");
            swCodeWriter.WriteLine(" _THRESH : '','','',''");
            swCodeWriter.WriteLine("_DSP : '','',''");
            swCodeWriter.WriteLine("_ZOOM : ''");
            swCodeWriter.WriteLine("_INPUT : 0");
            swCodeWriter.WriteLine("_TEXT : 5,4294967284,400,0,0,0,0,0");
            swCodeWriter.WriteLine("_FONT : ''");
            swCodeWriter.WriteLine("_EXEC : ''");
            swCodeWriter.WriteLine("_TEXTVARIABLES : '','','','',''");
            swCodeWriter.WriteLine("_COLORVARIABLES : '','','','','',''");
            swCodeWriter.WriteLine("_ACCESSLEVELS : 2,2,2,2,2,2,2,2");
            swCodeWriter.WriteLine("_OBJECT : 0,0");
            swCodeWriter.WriteLine("_THRESH2 : '','','',''");
            swCodeWriter.WriteLine("_INPUTTYPE : '','',''");
            swCodeWriter.WriteLine("_HIDDENINPUT : 0");
            swCodeWriter.WriteLine("_END_ELEM");
            swCodeWriter.WriteLine("(* @TEXTSCALINGVARS := '_TEXTSCALINGVARS: $'$',$'$'' *)");
            swCodeWriter.WriteLine("(* @INPUTTAPFALSE := '_INPUTTAPFALSE: 0' *)");
            swCodeWriter.WriteLine("_KEYINFOLIST : 0");
            swCodeWriter.WriteLine("END_VISUALISATION");
        }

        /// <summary>
        /// Writes a GOOSE visualisation in the same form as the report one, with its own template
        /// and the GOOSE instance path.
        /// </summary>
        private void Generate_VisuGoose(StreamWriter swCodeWriter, IBaseElement iServer, CGoose cGoose)
        {
            IBaseElement iLogDevice = CGlobal.cClientProject.GetParentByType(cGoose.ID, typeof(CLogicalDevice));
            IBaseElement iLogNode = CGlobal.cClientProject.GetParentByType(cGoose.ID, typeof(CLogicalNode));
            // Built like the report visualisation name, so spaces are kept and no keyword check is
            // applied.
            string sReportName = iLogDevice.Name + "_" + iLogNode.Name + "_" + cGoose.Name;
            CGlobal.ElreviaGeneratedObject.ListOfVISUs.Add("VISU_" + iServer.GetPropertyValueByName("ServerELREVIAName") + "_" + sReportName);
            swCodeWriter.WriteLine("(* @PATH := '\\/Generated VISU' *)");
            swCodeWriter.WriteLine("");
            swCodeWriter.WriteLine("VISUALISATION VISU_" + iServer.GetPropertyValueByName("ServerELREVIAName") + "_" + sReportName + " _VISU_TYPES : 1,1");
            swCodeWriter.WriteLine("_BG_BMP : ''");
            swCodeWriter.WriteLine("_TEXT : 1");
            swCodeWriter.WriteLine("_PAINTZOOM : 100");
            swCodeWriter.WriteLine("");
            swCodeWriter.WriteLine("_REF : 'VTMP_GOOSE'");
            swCodeWriter.WriteLine("NUM_STRINGS_IN_LIST: 1");
            swCodeWriter.WriteLine("FB");
            swCodeWriter.WriteLine("NUM_STRINGS_IN_LIST: 1");
            swCodeWriter.WriteLine("prgIEC61850C_" + iServer.GetPropertyValueByName("ServerELREVIAName") + "." + sReportName);
            swCodeWriter.WriteLine("_LINEWIDTH : 0");
            swCodeWriter.WriteLine("_NOCOLORS : 0,1");
            swCodeWriter.WriteLine("_POS : 0,0,391,296,195,148");
            swCodeWriter.WriteLine("_COLORS : 0,16777215,0");
            swCodeWriter.WriteLine("_VARIABLES : '','','','','','','',''");
            swCodeWriter.WriteLine("_FRAME : 0,0,2");
            swCodeWriter.WriteLine(" _THRESH : '','','',''");
            swCodeWriter.WriteLine("_DSP : '','',''");
            swCodeWriter.WriteLine("_ZOOM : ''");
            swCodeWriter.WriteLine("_INPUT : 0");
            swCodeWriter.WriteLine("_TEXT : 5,4294967284,400,0,0,0,0,0");
            swCodeWriter.WriteLine("_FONT : ''");
            swCodeWriter.WriteLine("_EXEC : ''");
            swCodeWriter.WriteLine("_TEXTVARIABLES : '','','','',''");
            swCodeWriter.WriteLine("_COLORVARIABLES : '','','','','',''");
            swCodeWriter.WriteLine("_ACCESSLEVELS : 2,2,2,2,2,2,2,2");
            swCodeWriter.WriteLine("_OBJECT : 0,0");
            swCodeWriter.WriteLine("_THRESH2 : '','','',''");
            swCodeWriter.WriteLine("_INPUTTYPE : '','',''");
            swCodeWriter.WriteLine("_HIDDENINPUT : 0");
            swCodeWriter.WriteLine("_END_ELEM");
            swCodeWriter.WriteLine("(* @TEXTSCALINGVARS := '_TEXTSCALINGVARS: $'$',$'$'' *)");
            swCodeWriter.WriteLine("(* @INPUTTAPFALSE := '_INPUTTAPFALSE: 0' *)");
            swCodeWriter.WriteLine("_KEYINFOLIST : 0");
            swCodeWriter.WriteLine("END_VISUALISATION");
        }
        #endregion

        /// <summary>
        /// Encodes a comma-separated object identifier in BER form. The first two arcs are combined
        /// into one byte as first * 40 + second. Every later arc is split into 7-bit groups, most
        /// significant first, with the high bit set on every group but the last. Example: 1,3,9999
        /// gives 43 = 0x2B, then 9999 = 78 * 128 + 15 as 0xCE, 0x0F.
        /// </summary>
        private byte[] OidStringToByteArray(string oid)
        {
            // Convert.ToInt32 and Convert.ToByte throw on parts that are not numbers, so every
            // comma-separated part must be numeric.
            string[] subIdentifiers = oid.Split(',');
            List<byte> oidBytes = new List<byte>();
            if (subIdentifiers.Length > 0)
            {
                oidBytes.Add((byte)(Convert.ToInt32(subIdentifiers[0])*40));
            }
            if (subIdentifiers.Length > 1)
            {
                oidBytes[0] += Convert.ToByte(subIdentifiers[1]);
            }
            for (int i = 2; i < subIdentifiers.Length; i++)
            {
                int sid = Convert.ToInt32(subIdentifiers[i]);
                // A stack collects the groups from least significant upward. Enumerating it yields
                // them in reverse push order, so the most significant comes first.
                Stack<byte> octets = new Stack<byte>();
                while (sid != 0)
                {
                    // The first group pushed holds the lowest seven bits. It is the last byte
                    // written, so it carries no continuation bit.
                    byte octet = (byte)((sid & 0x7f) | (octets.Count == 0 ? 0 : 0x80));
                    sid >>= 7;
                    octets.Push(octet);
                }
                oidBytes.AddRange(octets);
            }
            return oidBytes.ToArray();
        }

        /// <summary>
        /// Decodes such bytes back to dotted text. The first byte splits into byte / 40 and byte %
        /// 40. Later bytes are accumulated seven bits at a time until a byte without the high bit
        /// ends an arc. Example: 0x2B, 0xCE, 0x0F gives 1.3.9999, with dots instead of the commas
        /// the encoder reads.
        /// </summary>
        private string OidByteArrayToString(byte[] oid)
        {
            StringBuilder Result = new StringBuilder();
            if (oid.Length > 0)
            {
                Result.Append(string.Format("{0}.{1}", oid[0] / 40, oid[0] % 40));
            }
            int extendedValue = 0;
            for (int i = 1; i < oid.Length; i++)
            {
                extendedValue <<= 7;
                extendedValue |= (oid[i] & 0x7f);
                if ((oid[i] & 0x80) == 0)
                {
                    Result.Append('.');
                    Result.Append(Convert.ToString(extendedValue));
                    extendedValue = 0;
                }
            }
            return Result.ToString();
        }

        private void GetPrivatePragma(StreamWriter swCodeWriter)
        {
            swCodeWriter.WriteLine("{library private}");
        }

        /// <summary>
        /// Only ORs the bit in, so a false value leaves the field unchanged and never clears a bit
        /// already set. Example: SetBit(ref n, 3, true) on 0 gives 8.
        /// </summary>
        private void SetBit(ref int nField, int nBit, bool xVal)
        {
            int nVal = Convert.ToInt32(xVal);
            nVal <<= nBit;
            nField |= nVal;
        }

        /// <summary>
        /// Builds the size argument for a single-member request. By default it is SIZEOF of
        /// Varname.ElementName, the same expression whose address the datapoint gets. For a data
        /// attribute sent as an MMS bit string, the size is a fixed value picked by its basic type,
        /// with 13 for basic types not listed.
        /// </summary>
        private string GetRequestSize(CRequest cRequest)
        {
            string sRequestSize = "SIZEOF(" + cRequest.RequestList[0].Varname + "." +CGlobal.CheckELREVIAKeyWords(cRequest.Element.Name) + ")";
            CRequestMember cReqMem = cRequest.RequestList[0];
            // The fixed sizes apply only when the member's element is a data attribute with one of
            // the two bit string data types. Everything else keeps SIZEOF.
            if (cReqMem.iElement is CDataAttribute)
            {
                if (cReqMem.DataType == "IEC61850C_MMS_TYPE_BITSTRING" || cReqMem.DataType == "IEC61850C_MMS_TYPE_BITSTRING_CE")
                {
                    switch ((((CDataAttribute)cReqMem.iElement).BasicType.ToUpper()))
                    {
                        case "CHECK":
                            sRequestSize = "2";
                            break;
                        case "DBPOS":
                        case "TCMD":
                        case "SPACSSPVENUM":
                        case "CHAPERRSSPVENUM":
                        case "STVALASSENUM":
                        case "SPTACS":
                        case "CHRPERRS":
                        case "PERRS":
                            sRequestSize = "2";
                            break;
                        case "RSPERCTEENUM":
                        case "RSPERTMSENUM":
                            sRequestSize = "3";
                            break;
                        case "QUALITY":
                            sRequestSize = "13";
                            break;
                        case "OPTFLDS":
                            sRequestSize = "10";
                            break;
                        case "TRGOPS":
                            sRequestSize = "6";
                            break;
                        default:
                            sRequestSize = "13";
                            break;
                    }
                }
            }
            return sRequestSize;
        }

        /// <summary>
        /// Works like the request overload, but for one member of a multi-member request. It
        /// defaults to SIZEOF(Varname), matching ADR(Varname) in the Init action.
        /// </summary>
        private string GetRequestSize(CRequestMember cReqMem)
        {
            string sRequestSize = "SIZEOF(" + cReqMem.Varname + ")";
            if (cReqMem.iElement is CDataAttribute)
            {
                if (cReqMem.DataType == "IEC61850C_MMS_TYPE_BITSTRING" || cReqMem.DataType == "IEC61850C_MMS_TYPE_BITSTRING_CE")
                {
                    switch ((((CDataAttribute)cReqMem.iElement).BasicType.ToUpper()))
                    {
                        case "CHECK":
                            sRequestSize = "2";
                            break;
                        case "DBPOS":
                        case "TCMD":
                        case "SPACSSPVENUM":
                        case "CHAPERRSSPVENUM":
                        case "STVALASSENUM":
                        case "SPTACS":
                        case "CHRPERRS":
                        case "PERRS":
                            sRequestSize = "2";
                            break;
                        case "RSPERCTEENUM":
                        case "RSPERTMSENUM":
                            sRequestSize = "3";
                            break;
                        case "QUALITY":
                            sRequestSize = "13";
                            break;
                        case "OPTFLDS":
                            sRequestSize = "10";
                            break;
                        case "TRGOPS":
                            sRequestSize = "6";
                            break;
                        default:
                            sRequestSize = "13";
                            break;
                    }
                }
            }
            return sRequestSize;
        }

        /// <summary>
        /// One IF or ELSIF group, holding the condition text and the lines run under it. The
        /// constructor stores the first line, so a group is never empty.
        /// </summary>
        private class CDoubleString
        {
            public string Key { get; set; }
            public List<string> ListOfValues { get; set; }

            public CDoubleString(string sKey, string sValues)
            {
                Key = sKey;
                ListOfValues = new List<string>();
                ListOfValues.Add(sValues);
            }
        }

        /// <summary>
        /// Links a report instance name to the LN$$dataset path of its dataset. The Init action
        /// matches these paths against request paths to attach dataset entries.
        /// </summary>
        private class CReportIndex
        {
            public string Name { get; set; }
            public string Path { get; set; }

            public CReportIndex(string sName, string sPath)
            {
                Name = sName;
                Path = sPath;
            }
        }
    }
}
