/*
 * Writes the server half of a structured-text PLC export to a StreamWriter. The output covers the
 * libraries, global constants and variables, one function block per logical node and data object,
 * a device block with an Init action, the device manager program, the custom structure types and
 * the task. Generate_ServerCode builds one CObjectList per logical device and walks it in model
 * order. The other public methods rebuild what they need from CGlobal.cServerProject and the
 * target settings. The only shared field, _cCustomTypeList, is filled while function blocks are
 * written and is emptied into TYPE declarations at the end of Generate_ServerCode. Indexes that
 * the Init action assigns to reports, GOOSE blocks and data sets are stored on those objects and
 * read back by later steps of the same action.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using _61850ConfiguratorV3.IEC61850.Class;
using _61850ConfiguratorV3.IEC61850.Class.Basic;

namespace _61850ConfiguratorV3.Engine.CodeGenerator.Server
{
    /// <summary>
    /// Server part of the PLC export file. Each logical device is walked through its CObjectList:
    /// the device, its logical nodes and data objects become function blocks whose variables the
    /// datapoints point at (the path "prgIEC61850_DeviceManager.fb&lt;LD&gt;.&lt;LN&gt;.&lt;DO&gt;.&lt;DA&gt;" that
    /// CDataAttribute.SetFBName shows), the device's Init action fills the datapoint, data set,
    /// report, GOOSE, control and measured value tables, and prgIEC61850_DeviceManager holds the
    /// devices and runs the server.
    /// </summary>
    class CCodeGeneratorServer
    {
        /// <summary>
        /// The same name is used both for the declared program and for the call inside the task, so
        /// both places stay in step.
        /// </summary>
        private const string C_PRG_NAME = "prgIEC61850_DeviceManager";

        /// <summary>
        /// Filled through GetCustomType by Generate_FunctionBlock and GetArrayElementType.
        /// Generate_DUTs writes each entry as a STRUCT.
        /// </summary>
        private CCustomTypeList _cCustomTypeList = new CCustomTypeList();

        #region public Members

        public void Generate_ServerCode(StreamWriter swCodeWriter)
        {
            // Custom types are collected while the declarations are written and written after
            // them, so each run starts with an empty list.
            _cCustomTypeList = new CCustomTypeList();
            // The server object supplies both the logical devices and, later, the device manager's
            // settings.
            CServer cServer = CGlobal.cServerProject.GetServer();
            List<CLogicalDevice> ListOfDevices = GetLogicalDevices(cServer);
            List<CObjectList> ListOfObjectLists = new List<CObjectList>();

            // Within each device, the logical node blocks, and recursively their data object
            // blocks, are written before the device block that declares instances of them.
            foreach (CLogicalDevice cDevice in ListOfDevices)
            {
                CObjectList cList = new CObjectList(cDevice);
                ListOfObjectLists.Add(cList);

                foreach (CObjectLN cLN in cList.GetAllLogicalNodes())
                {
                    Generate_FunctionBlock(cList, cLN, cDevice, swCodeWriter);
                }
                Generate_Device(cList, cServer, cDevice, swCodeWriter);
            }

            // Binary I/O variables are gathered over all devices in one dictionary, so the manager
            // copies each process image variable once even if several devices name it.
            Generate_DeviceManager(cServer, ListOfDevices, GetBinIOVariables(ListOfObjectLists), swCodeWriter);
            // This must come last, because the custom type list is complete only after every
            // function block has been generated.
            Generate_DUTs(swCodeWriter);
        }

        public void Generate_Task(StreamWriter swCodeWriter)
        {
            // Priority and interval are taken from the task entry named "Server". The task calls
            // the device manager program on every cycle.
            CGlobal.CTaskProp cServerTask = CGlobal.ListOfTasks.Find(x => x.Name == "Server");
            swCodeWriter.WriteLine("");
            swCodeWriter.WriteLine("RESOURCE");
            swCodeWriter.WriteLine("TASK IEC61850ServerTask (PRIORITY := " + cServerTask.Priority + ", INTERVAL := " + cServerTask.Interval + ");");
            swCodeWriter.WriteLine(C_PRG_NAME + "()");
            swCodeWriter.WriteLine("END_TASK");
            swCodeWriter.WriteLine("END_RESOURCE");
            swCodeWriter.WriteLine("");
        }

        public void Generate_Libraries(StreamWriter swCodeWriter)
        {
            CGlobal.stcTargetSetting tyTarget = CGlobal.ListOfTargetSettings.Find(x => x.eTarget == CGlobal.eCurrentTarget);
            foreach (CPropertyModel.CLibrary item in CPropertyModel.GetLibraries(CGlobal.ENUM_61850_TARGET.Server))
            {
                // A library is written for the current target only, and, when it names condition
                // classes, only if the server project holds an object of one of them (e.g. the
                // GOOSE library only with a GOOSE block).
                if (item.UsingDevice != null &&
                    item.UsingDevice.Find(x => x == tyTarget.sTag) != null &&
                    (item.Condition.Count == 0 || CGlobal.cServerProject.Exists(x => item.Condition.Contains(x.GetType().Name))))
                {
                    // Every library that passes the filter gets the same fixed block of counts;
                    // only the name line varies.
                    swCodeWriter.WriteLine("LIBRARY");
                    swCodeWriter.WriteLine(item.Name);
                    swCodeWriter.WriteLine("(* @LIBRARYSYMFILEINFO := '0' *)");
                    swCodeWriter.WriteLine("NumOfPOUs: 1");
                    swCodeWriter.WriteLine("IEC61850_Template: 2048");
                    swCodeWriter.WriteLine("NumOfGVLs: 1");
                    swCodeWriter.WriteLine("Globale_Variablen: 2048");
                    swCodeWriter.WriteLine("END_LIBRARY");
                    swCodeWriter.WriteLine("");
                }
            }
        }

        public void Generate_GVL_Constants(StreamWriter swCodeWriter)
        {
            CGlobal.stcTargetSetting cTarget = CGlobal.ListOfTargetSettings.Find(x => x.eTarget == CGlobal.eCurrentTarget);
            CServer cServer = CGlobal.cServerProject.GetServer();
            // An empty value here leaves the report buffer size constant out entirely.
            string sBufferSize = cServer.GetPropertyValueByName("ReportBuffersize");

            swCodeWriter.WriteLine("VAR_GLOBAL CONSTANT");
            swCodeWriter.WriteLine("\tC_IEC61850_CURRENT_TARGET\t\t\t\t: ENUM61850_OBLERIO_TARGET := " + CGlobal.GetCurrentTagetEnumName(CGlobal.ENUM_61850_TARGET.Server) + ";");
            swCodeWriter.WriteLine("\tC_IEC61850_EDITION\t\t\t\t\t\t: ENUM61850_EDITION := " + CGlobal.ElreVia_GetEditionEnum() + ";");
            // Math.Max keeps the device count at least 1, so 0 devices gives 1 and 3 gives 3. The
            // clients line below parses ServerClientConnCount with ToInt, so an empty or
            // non-numeric value gives 1 + 0 = 1, and "4" gives 5.
            swCodeWriter.WriteLine("\tC_IEC61850_MAX_DEVICES\t\t\t\t\t: WORD := " + Math.Max(1, GetLogicalDevices(cServer).Count).ToString() + ";\t(* Logical devices of the server *)");
            // Every client connection has its own instance of each report, plus one, as CObjectList
            // builds them.
            swCodeWriter.WriteLine("\tC_IEC61850_MAX_CLIENTS\t\t\t\t\t: WORD := " + (1 + ToInt(cServer.GetPropertyValueByName("ServerClientConnCount"))).ToString() + ";\t(* Maximum of client connections *)");
            // The buffer size is copied as text without parsing, so it reaches the output exactly
            // as it is stored.
            if (!string.IsNullOrEmpty(sBufferSize))
            {
                swCodeWriter.WriteLine("\tC_IEC61850_REPORT_BUFFERSIZE\t\t\t: DWORD := " + sBufferSize + ";\t(* Buffer of one buffered report *)");
            }
            // The receive limits come from the settings of the current target, not from the server
            // object.
            swCodeWriter.WriteLine("\tC_IEC61850_MAX_RX_MSG\t\t\t\t\t: WORD := " + cTarget.Max_RxMessage + ";\t(* Maximum of receive messages in one cycle *)");
            swCodeWriter.WriteLine("\tC_IEC61850_MAX_TCP_DATA_SIZE\t\t\t: WORD := " + cTarget.Max_Size_OneRxMsg + ";\t(* Buffer size for one TCP/IP package or frame *)");
            swCodeWriter.WriteLine("END_VAR");
        }

        public void Generate_GVL_Vars(StreamWriter swCodeWriter)
        {
            // The object lists are rebuilt here rather than taken from Generate_ServerCode. They
            // provide the binary I/O names and the buffer names of buffered reports, which must
            // match what the device blocks reference.
            List<CObjectList> ListOfObjectLists = new List<CObjectList>();
            foreach (CLogicalDevice cDevice in GetLogicalDevices(CGlobal.cServerProject.GetServer()))
            {
                ListOfObjectLists.Add(new CObjectList(cDevice));
            }

            swCodeWriter.WriteLine("VAR_GLOBAL");
            swCodeWriter.WriteLine("\t(* Server automatic generated variables *)");

            // User variables that are marked for automatic declaration, each name once, typed like
            // the attribute they stand for.
            List<string> ListOfNames = new List<string>();
            foreach (CDataAttribute cDA in CGlobal.cServerProject.GetElementsByTypeT<CDataAttribute>(typeof(CDataAttribute)))
            {
                CProperty cProp = cDA.GetPropertyByName("Server_ObjectVariable");
                // The variable must be visible, and the Varname, AutoDeclare and AutoDeclareValue
                // flags must all be set. A name containing '%' or '[' is skipped. For example,
                // 'xBreaker' named by three attributes is declared once, while '%IX0.0' or
                // 'aVal[2]' is never declared.
                if (cProp != null && cProp.IsVisible && cProp.Value.Varname && cProp.Value.AutoDeclare && cProp.Value.AutoDeclareValue &&
                    !string.IsNullOrEmpty(cProp.Value.Value) && cProp.Value.Value.IndexOf("%") == -1 && cProp.Value.Value.IndexOf("[") == -1 &&
                    !ListOfNames.Contains(cProp.Value.Value))
                {
                    ListOfNames.Add(cProp.Value.Value);
                    // The name is padded to column 40. The type comes from the attribute's basic
                    // type, and the initial value is quoted by GetInitValue when the MMS type is a
                    // string type.
                    swCodeWriter.WriteLine("\t" + cProp.Value.Value + CGlobal.GetBlank(cProp.Value.Value, 40) + ": " + CGlobal.GetDatapointTypeWithEnum(cDA.BasicType) +
                                           GetInitValue(cDA.GetPropertyValueByName("Server_Attribute_Initvalue"), CGlobal.GetMMSTypeServer(cDA.BasicType)) + ";");
                }
            }

            // Binary I/O and plain BOOLEAN variables reach the server through a process image
            // variable that prgIEC61850_DeviceManager copies.
            foreach (KeyValuePair<string, CObjectDA> item in GetBinIOVariables(ListOfObjectLists))
            {
                // Every process image variable is declared as BOOL. The dictionary keys are
                // unique, so no name appears twice.
                swCodeWriter.WriteLine("\t" + item.Key + CGlobal.GetBlank(item.Key, 40) + ": BOOL;");
            }

            foreach (CObjectList cList in ListOfObjectLists)
            {
                // Only buffered reports get a report buffer. Its name is the one the device's Init
                // action passes by ADR to funIEC61850_InitReport.
                foreach (CObjectReport cReport in cList.GetAllReports().FindAll(x => x.Buffered))
                {
                    swCodeWriter.WriteLine("\t" + cReport.BufferedPointer + CGlobal.GetBlank(cReport.BufferedPointer, 40) + ": fbIEC61850_ReportBuffer;");
                }
            }
            swCodeWriter.WriteLine("END_VAR");
        }

        #endregion public Members

        #region Program and function blocks

        /// <summary>
        /// Function block of a logical node, a data object or a data object of CDC type (a structure
        /// start marker): one variable per child, then the blocks of the children that are blocks
        /// themselves.
        /// </summary>
        private void Generate_FunctionBlock(CObjectList cList, IServerObject iObject, CLogicalDevice cDevice, StreamWriter swCodeWriter)
        {
            // The members of a structure hang under its stop marker.
            IServerObject iParent = iObject;
            // For a structure start, the children are looked up under the Struct_Stop entry with
            // the same parent and element. For a logical node or data object, the object itself is
            // the parent.
            if (iObject is CObjectDA)
            {
                iParent = cList.Find(x => x.Parent == iObject.Parent && x.Element == iObject.Element && x is CObjectDA && ((CObjectDA)x).Type == CObjectDA.ENUM_Type.Struct_Stop);
            }
            // The iParent != null test covers a structure start that has no stop marker: no child
            // matches, so the block is written with an empty VAR_INPUT.
            List<IServerObject> ListOfChildren = cList.FindAll(x => x.Parent == iParent && iParent != null);
            List<IServerObject> ListOfBlocks = new List<IServerObject>();

            // Generate_Header also records the block name in the list of generated POUs.
            Generate_Header(swCodeWriter, cDevice.Name, "FUNCTION_BLOCK " + iObject.FunctionBlockName);
            swCodeWriter.WriteLine("VAR_INPUT");
            foreach (IServerObject iChild in ListOfChildren)
            {
                string sType = null;
                string sInit = string.Empty;

                if (iChild is CObjectDO)
                {
                    // Report and GOOSE blocks live in the device's control block lists.
                    if (((CObjectDO)iChild).NoReportObject)
                    {
                        // Such a data object is declared as an instance of its own block. It is
                        // queued so that block is written after this one is closed.
                        sType = iChild.FunctionBlockName;
                        ListOfBlocks.Add(iChild);
                    }
                }
                else if (iChild.GetType() == typeof(CObjectDA))
                {
                    CObjectDA cDA = iChild as CObjectDA;
                    CDataAttribute cElement = cDA.Element as CDataAttribute;

                    if (cDA.Type == CObjectDA.ENUM_Type.Attribute)
                    {
                        // A user variable is declared by the user (or in the GVL), not here.
                        if (!cDA.UserVariable && !string.IsNullOrEmpty(cDA.FunctionBlockName))
                        {
                            // For a plain attribute, FunctionBlockName serves as the declared
                            // type. InitValue is formatted by the attribute's MMS type, for
                            // example " := 'abc'" for a string type or " := 5" otherwise.
                            sType = cDA.FunctionBlockName;
                            sInit = GetInitValue(cDA.InitValue, cDA.MMSType);
                        }
                    }
                    else if (cDA.Type == CObjectDA.ENUM_Type.Struct_Start && cElement != null)
                    {
                        if (cDA.DataPointType == "e61850_DATAPOINT_ARRAY_START")
                        {
                            // The element type comes from GetArrayElementType, which may register
                            // a custom structure type in _cCustomTypeList along the way.
                            sType = cDA.PrefixFunctionBlockName + GetArrayElementType(cElement);
                            // An array that no other attribute counts has its own count variable,
                            // which its datapoint points at.
                            if (!string.IsNullOrEmpty(cDA.ArrayCountName))
                            {
                                // The count is initialised to the number of child nodes of the
                                // array attribute, so 4 elements give 4. It is written just before
                                // the array's own declaration.
                                swCodeWriter.WriteLine("\t" + cDA.ArrayCountName + CGlobal.GetBlank(cDA.ArrayCountName, 40) + ": tyIEC61850_AT_INT32U := " + CGlobal.cServerProject.GetChildNodes(cElement.ID).Count + ";");
                            }
                        }
                        else if (cElement.IsCDC)
                        {
                            // A nested CDC structure gets its own block and is queued, in the same
                            // way as a data object.
                            sType = cDA.FunctionBlockName;
                            ListOfBlocks.Add(cDA);
                        }
                        else
                        {
                            // Any other structure becomes a custom STRUCT built from the element's
                            // children. Only the type name is used here; Generate_DUTs writes the
                            // type later.
                            sType = _cCustomTypeList.GetCustomType(CGlobal.cServerProject.GetChildNodes(cElement.ID), cElement).Type;
                        }
                    }
                }

                if (sType != null)
                {
                    // Children left with no type produce no line. These are report or GOOSE data
                    // objects, user variables, and attributes with an empty FunctionBlockName.
                    swCodeWriter.WriteLine("\t" + iChild.InstanceName + CGlobal.GetBlank(iChild.InstanceName, 40) + ": " + sType + sInit + ";");
                }
            }
            swCodeWriter.WriteLine("END_VAR");
            // The lone ';' is the empty body of the block.
            swCodeWriter.WriteLine(";");
            swCodeWriter.WriteLine("END_FUNCTION_BLOCK");
            swCodeWriter.WriteLine("");

            // Child blocks are generated depth first, after this block's END_FUNCTION_BLOCK, so no
            // block is written inside another.
            foreach (IServerObject iBlock in ListOfBlocks)
            {
                Generate_FunctionBlock(cList, iBlock, cDevice, swCodeWriter);
            }
        }

        /// <summary>
        /// Function block of a logical device: its logical nodes, the tables the server reads and
        /// the Init action that fills them in the order of the CObjectList.
        /// </summary>
        private void Generate_Device(CObjectList cList, CServer cServer, CLogicalDevice cDevice, StreamWriter swCodeWriter)
        {
            // The device name is the server name followed by the device name: server 'IED1' with
            // device 'LD1' gives 'IED1LD1'.
            string sDeviceName = cServer.Name + cDevice.Name;
            List<CObjectLN> ListOfLN = cList.GetAllLogicalNodes();
            // Datapoint attributes are selected with the same IsDataPoint test the Init loop uses,
            // so the count and the written entries agree.
            List<CObjectDA> ListOfDataPoints = cList.FindAll(x => IsDataPoint(x)).Cast<CObjectDA>().ToList();
            List<CObjectDSEntry_DA> ListOfMembers = cList.GetAllDataAttributes_DS();
            List<CObjectDS> ListOfDataSets = cList.GetAllDataSets();
            List<CObjectDSEntry> ListOfEntries = cList.GetAllDataSetEntries();
            List<CObjectReport> ListOfURCB = cList.GetAllReports().FindAll(x => !x.Buffered);
            List<CObjectReport> ListOfBRCB = cList.GetAllReports().FindAll(x => x.Buffered);
            List<CObjectGoose> ListOfGoose = cList.GetAllGooseBlocks();
            List<CObjectCtl> ListOfControls = cList.GetAllControlObjects();
            List<CObjectMeasure> ListOfMeasures = cList.GetAllMeasureObjects();
            // LN and DO entries of the datapoint table come on top of the attributes.
            int nDataPoints = cList.Count(x => x is CObjectLN || (x is CObjectDO && x.Parent != null)) + ListOfDataPoints.Count;

            Generate_Header(swCodeWriter, cDevice.Name, "FUNCTION_BLOCK " + GetDeviceBlockName(cDevice));
            swCodeWriter.WriteLine("VAR_INPUT");
            foreach (CObjectLN cLN in ListOfLN)
            {
                swCodeWriter.WriteLine("\t" + cLN.InstanceName + CGlobal.GetBlank(cLN.InstanceName, 40) + ": " + cLN.FunctionBlockName + ";");
            }
            swCodeWriter.WriteLine("END_VAR");
            swCodeWriter.WriteLine("VAR");
            swCodeWriter.WriteLine("\t{library private}");
            // Generate_Array writes nothing for a count of 0, and GetTable then passes 0 instead
            // of that table's address.
            Generate_Array(swCodeWriter, "aDataPoints", nDataPoints, "tyIEC61850_DataPoint");
            Generate_Array(swCodeWriter, "aDataSets", ListOfDataSets.Count, "tyIEC61850_DataSet");
            Generate_Array(swCodeWriter, "aDataSetEntries", ListOfEntries.Count, "tyIEC61850_DataSetEntry");
            Generate_Array(swCodeWriter, "aDataSetMembers", ListOfMembers.Count, "tyIEC61850_DataPoint");
            Generate_Array(swCodeWriter, "aURCBList", ListOfURCB.Count, "tyIEC61850_URCB");
            Generate_Array(swCodeWriter, "aBRCBList", ListOfBRCB.Count, "tyIEC61850_BRCB");
            Generate_Array(swCodeWriter, "aGOCBList", ListOfGoose.Count, "tyIEC61850_GoCB");
            Generate_Array(swCodeWriter, "aControls", ListOfControls.Count, "tyIEC61850_Control");
            Generate_Array(swCodeWriter, "aMeasures", ListOfMeasures.Count, "tyIEC61850_Measure");
            swCodeWriter.WriteLine("END_VAR");
            swCodeWriter.WriteLine(";");
            swCodeWriter.WriteLine("END_FUNCTION_BLOCK");
            swCodeWriter.WriteLine("");

            swCodeWriter.WriteLine("ACTION\tInit:");
            swCodeWriter.WriteLine("(* Datapoints of " + sDeviceName + " *)");
            int nIx = 0;
            int nURCB = 0;
            int nBRCB = 0;
            // The list is in model order: a node is followed by its members, a structure start by
            // its members and its stop marker. A report or GOOSE block is followed by the entry of
            // its control block, whose index the block keeps.
            foreach (IServerObject iObject in cList)
            {
                if (iObject is CObjectReport)
                {
                    CObjectReport cReport = iObject as CObjectReport;
                    // Buffered and unbuffered reports are numbered separately from 1, in list
                    // order. These numbers become the indexes into aBRCBList and aURCBList further
                    // down.
                    cReport.Index = cReport.Buffered ? ++nBRCB : ++nURCB;
                    // nIx + 1 is the index the next datapoint will receive. For example, with 7
                    // entries written so far the report records 8.
                    cReport.DatapointIx = nIx + 1;
                }
                else if (iObject is CObjectGoose)
                {
                    ((CObjectGoose)iObject).DatapointIx = nIx + 1;
                }
                else if (iObject is CObjectLN)
                {
                    swCodeWriter.WriteLine("aDataPoints[" + (++nIx) + "] := funIEC61850_InitDatapoint(e61850_DATAPOINT_LOGICALNODE, '" + iObject.InstanceName + "', IEC61850_MMS_TYPE_STRUCTURE, IEC61850_MMS_FC_NONE, IEC61850_TRGOPT_NONE, FALSE, 0, 0, 0, 0);");
                }
                else if (iObject is CObjectDO && iObject.Parent != null)
                {
                    swCodeWriter.WriteLine("aDataPoints[" + (++nIx) + "] := funIEC61850_InitDatapoint(e61850_DATAPOINT_DATAOBJECT, '" + iObject.Name + "', IEC61850_MMS_TYPE_STRUCTURE, IEC61850_MMS_FC_NONE, IEC61850_TRGOPT_NONE, FALSE, 0, 0, 0, 0);");
                }
                else if (IsDataPoint(iObject))
                {
                    // An attribute's entry carries its type, MMS name and type, FC, trigger
                    // option, write access, structure level, value address and size, and time
                    // stamp address, all built by GetDatapointInit.
                    swCodeWriter.WriteLine("aDataPoints[" + (++nIx) + "] := " + GetDatapointInit((CObjectDA)iObject));
                }
            }

            if (ListOfDataSets.Count > 0)
            {
                swCodeWriter.WriteLine("");
                swCodeWriter.WriteLine("(* Data sets *)");
                // The members have their own index sequence, starting at 1 in aDataSetMembers.
                nIx = 0;
                foreach (CObjectDSEntry_DA cMember in ListOfMembers)
                {
                    swCodeWriter.WriteLine("aDataSetMembers[" + (++nIx) + "] := " + GetDatapointInit(cMember));
                }
                int nEntryIx = 0;
                nIx = 0;
                foreach (CObjectDS cDS in ListOfDataSets)
                {
                    // Index and EntryStartIx are stored on the data set as strings. For example, a
                    // first set with 3 entries gets Index 1 and start 1, and the next set starts
                    // at 4. GetDataSetIndex later reads Index for the reports and GOOSE blocks.
                    cDS.Index = (++nIx).ToString();
                    cDS.EntryStartIx = (nEntryIx + 1).ToString();
                    // Entries belong to a data set through their Parent, and they are written in
                    // list order.
                    List<CObjectDSEntry> ListOfDSEntries = ListOfEntries.FindAll(x => x.Parent == cDS);
                    foreach (CObjectDSEntry cEntry in ListOfDSEntries)
                    {
                        // An entry without a logical device names one of this device.
                        string sEntryDevice = string.IsNullOrEmpty(cEntry.DeviceName) ? sDeviceName : cServer.Name + cEntry.DeviceName;
                        swCodeWriter.WriteLine("aDataSetEntries[" + (++nEntryIx) + "] := funIEC61850_InitDataSetEntry('" + sEntryDevice + "/" + cEntry.Name + "', " + cEntry.AttributeRefIndex + ", " + cEntry.AttributeCount + ");");
                    }
                    // The data set is written after its entries, so its start index and entry
                    // count describe one contiguous range of aDataSetEntries.
                    swCodeWriter.WriteLine("aDataSets[" + cDS.Index + "] := funIEC61850_InitDataSet('" + cDS.DSName + "', " + cDS.EntryStartIx + ", " + ListOfDSEntries.Count + ");");
                }
            }

            // Unbuffered reports come first, then buffered ones. Each uses the Index set in the
            // datapoint loop, so that loop must run before this one.
            foreach (CObjectReport cReport in ListOfURCB.Concat(ListOfBRCB))
            {
                string sRCB = (cReport.Buffered ? "aBRCBList[" : "aURCBList[") + cReport.Index + "]";
                swCodeWriter.WriteLine("");
                // In IEC 61131-3 strings '$$' stands for a single '$', so the name in the output
                // reads like LLN0$BR$name.
                swCodeWriter.WriteLine("(* Report " + cReport.ParentLN + "$$" + (cReport.Buffered ? "BR" : "RP") + "$$" + cReport.URCBName + " *)");
                swCodeWriter.WriteLine(sRCB + ".RptID := '" + cReport.ReportID + "';");
                swCodeWriter.WriteLine(sRCB + ".DatSet := '" + GetDataSetRef(cReport.DeviceName, cReport.ParentLN, cReport.DataSet) + "';");
                swCodeWriter.WriteLine(sRCB + ".ConfRev := " + cReport.ConfigRev + ";");
                swCodeWriter.WriteLine(sRCB + ".OptFlds := " + cReport.OptFlds + ";");
                swCodeWriter.WriteLine(sRCB + ".BufTm := " + cReport.BufTm + ";");
                swCodeWriter.WriteLine(sRCB + ".TrgOps := " + cReport.TrgOpts + ";");
                swCodeWriter.WriteLine(sRCB + ".IntgPd := " + cReport.IntegrityPeriod + ";");
                // ClientIP is prefixed with 16# so it is read as a hexadecimal literal. A buffered
                // report passes the address of its report buffer, and an unbuffered one passes 0.
                swCodeWriter.WriteLine("funIEC61850_InitReport(ADR(" + sRCB + "), '" + cReport.ParentLN + "$$" + (cReport.Buffered ? "BR" : "RP") + "$$" + cReport.URCBName + "', " +
                                       cReport.Buffered.ToString().ToUpper() + ", " + cReport.DatapointIx + ", " + GetDataSetIndex(ListOfDataSets, cReport.ParentLN, cReport.DataSet) + ", " +
                                       cReport.ClientIx + ", 16#" + cReport.ClientIP + ", " + cReport.Reservation.ToString().ToUpper() + ", " +
                                       (cReport.Buffered ? "ADR(" + cReport.BufferedPointer + ")" : "0") + ");");
            }

            nIx = 0;
            // GOOSE blocks are numbered from 1 in list order. Each one uses the DatapointIx
            // recorded for it in the datapoint loop.
            foreach (CObjectGoose cGoose in ListOfGoose)
            {
                string sGoCB = "aGOCBList[" + (++nIx) + "]";
                swCodeWriter.WriteLine("");
                swCodeWriter.WriteLine("(* GOOSE " + cGoose.ParentLN + "$$GO$$" + cGoose.Name + " *)");
                swCodeWriter.WriteLine(sGoCB + ".GoID := '" + cGoose.GoID + "';");
                swCodeWriter.WriteLine(sGoCB + ".DatSet := '" + GetDataSetRef(cGoose.DeviceName, cGoose.ParentLN, cGoose.DataSet) + "';");
                swCodeWriter.WriteLine(sGoCB + ".ConfRev := " + cGoose.ConfigRev + ";");
                swCodeWriter.WriteLine(sGoCB + ".NdsCom := " + cGoose.NdsCom.ToString().ToUpper() + ";");
                swCodeWriter.WriteLine(sGoCB + ".DstAddress.Addr := '" + cGoose.DstAddress + "';");
                swCodeWriter.WriteLine(sGoCB + ".DstAddress.PRIORITY := " + cGoose.PRIORITY + ";");
                swCodeWriter.WriteLine(sGoCB + ".DstAddress.VID := " + cGoose.VID + ";");
                swCodeWriter.WriteLine(sGoCB + ".DstAddress.APPID := " + cGoose.APPID + ";");
                // MinTime and MaxTime are set on the control block only for Edition 2, but they
                // are passed to funIEC61850_InitGoose in every edition.
                if (CGlobal.eServerEdition == CGlobal.ENUM_61850_STANDARD.E2)
                {
                    swCodeWriter.WriteLine(sGoCB + ".MinTime := " + cGoose.MinTime + ";");
                    swCodeWriter.WriteLine(sGoCB + ".MaxTime := " + cGoose.MaxTime + ";");
                }
                swCodeWriter.WriteLine("funIEC61850_InitGoose(ADR(" + sGoCB + "), '" + cGoose.ParentLN + "$$GO$$" + cGoose.Name + "', " + cGoose.DatapointIx + ", " +
                                       GetDataSetIndex(ListOfDataSets, cGoose.ParentLN, cGoose.DataSet) + ", " + cGoose.VLAN.ToString().ToUpper() + ", " + cGoose.DevicePort + ", " +
                                       cGoose.MinTime + ", " + cGoose.MaxTime + ");");
            }

            // The section heading is written only when the device has at least one control.
            if (ListOfControls.Count > 0)
            {
                swCodeWriter.WriteLine("");
                swCodeWriter.WriteLine("(* Controls *)");
            }
            nIx = 0;
            foreach (CObjectCtl cCtl in ListOfControls)
            {
                // The control's attributes are found from its data object, the parent of "Oper".
                IServerObject iDO = cCtl.OperateObject.Parent;
                // A lookup returns null when the data object lacks that attribute, and GetAddress
                // then writes 0 in its place.
                cCtl.StVal = GetAttribute(cList, iDO, "stVal");
                cCtl.CtlModel = GetAttribute(cList, iDO, "ctlModel");
                cCtl.StSeld = GetAttribute(cList, iDO, "stSeld");
                cCtl.OpOk = GetAttribute(cList, iDO, "opOk");
                cCtl.OpRcvd = GetAttribute(cList, iDO, "opRcvd");
                cCtl.tOpOk = GetAttribute(cList, iDO, "tOpOk");
                cCtl.operTimeout = GetAttribute(cList, iDO, "operTimeout");
                cCtl.SBOTimeout = GetAttribute(cList, iDO, "sboTimeout");
                cCtl.SBO = GetAttribute(cList, iDO, "SBO");
                cCtl.CancelCtlVal = GetAttribute(cList, iDO, "Cancel.ctlVal");
                cCtl.SBOwCtlVal = GetAttribute(cList, iDO, "SBOw.ctlVal");
                // OperateItemCnt and the CtlVal address come from the control object itself. The
                // other addresses come from the lookups above, each either ADR(...) or 0.
                swCodeWriter.WriteLine("aControls[" + (++nIx) + "] := funIEC61850_InitControl('" + cCtl.Path + "', " + cCtl.OperateItemCnt + ", " +
                                       GetAddress(cCtl.CtlVal) + ", " + GetAddress(cCtl.StVal) + ", " + GetAddress(cCtl.CtlModel) + ", " + GetAddress(cCtl.StSeld) + ", " +
                                       GetAddress(cCtl.OpOk) + ", " + GetAddress(cCtl.OpRcvd) + ", " + GetAddress(cCtl.tOpOk) + ", " + GetAddress(cCtl.operTimeout) + ", " +
                                       GetAddress(cCtl.SBOTimeout) + ", " + GetAddress(cCtl.SBO) + ", " + GetAddress(cCtl.CancelCtlVal) + ", " + GetAddress(cCtl.SBOwCtlVal) + ");");
            }

            if (ListOfMeasures.Count > 0)
            {
                swCodeWriter.WriteLine("");
                swCodeWriter.WriteLine("(* Measured values *)");
            }
            nIx = 0;
            foreach (CObjectMeasure cMeasure in ListOfMeasures)
            {
                // "db" watches the magnitude, "dbAng" the angle of a complex value.
                IServerObject iDO = cMeasure.DeadBand.Parent;
                string sPart = cMeasure.DeadBand.Name == "dbAng" ? "ang" : "mag";
                // The paths cover the float and integer forms of a simple value and of the
                // magnitude or angle of a complex one. For 'dbAng' they are ang.f, ang.i,
                // cVal.ang.f and cVal.ang.i.
                cMeasure.Val = GetAttribute(cList, iDO, sPart + ".f", sPart + ".i", "cVal." + sPart + ".f", "cVal." + sPart + ".i");
                cMeasure.InstVal = GetAttribute(cList, iDO, "instMag.f", "instMag.i", "instCVal." + sPart + ".f", "instCVal." + sPart + ".i");
                // The range limits are looked up only under rangeC, in the float or the integer
                // form.
                cMeasure.Min = GetAttribute(cList, iDO, "rangeC.min.f", "rangeC.min.i");
                cMeasure.Max = GetAttribute(cList, iDO, "rangeC.max.f", "rangeC.max.i");
                // The path is appended as a trailing comment so the entry can be identified in the
                // generated code.
                swCodeWriter.WriteLine("aMeasures[" + (++nIx) + "] := funIEC61850_InitMeasure(" + GetAddress(cMeasure.DeadBand) + ", " + GetAddress(cMeasure.Val) + ", " +
                                       GetAddress(cMeasure.InstVal) + ", " + GetAddress(cMeasure.Min) + ", " + GetAddress(cMeasure.Max) + ");    (* " + cMeasure.Path + " *)");
            }

            swCodeWriter.WriteLine("");
            // Each table is passed as an address and a count. With 3 data sets this gives
            // "ADR(aDataSets), 3"; with none it gives "0, 0".
            swCodeWriter.WriteLine("funIEC61850_InitDevice('" + sDeviceName + "', " +
                                   GetTable("aDataPoints", nDataPoints) + ", " + GetTable("aDataSets", ListOfDataSets.Count) + ", " +
                                   GetTable("aDataSetEntries", ListOfEntries.Count) + ", " + GetTable("aDataSetMembers", ListOfMembers.Count) + ", " +
                                   GetTable("aURCBList", ListOfURCB.Count) + ", " + GetTable("aBRCBList", ListOfBRCB.Count) + ", " +
                                   GetTable("aGOCBList", ListOfGoose.Count) + ", " + GetTable("aControls", ListOfControls.Count) + ", " +
                                   GetTable("aMeasures", ListOfMeasures.Count) + ");");
            swCodeWriter.WriteLine("END_ACTION");
            swCodeWriter.WriteLine("");
        }

        /// <summary>
        /// The server program: one block per logical device, initialised once, then the server
        /// block with the settings of the server object, between the copies of the process image
        /// variables.
        /// </summary>
        private void Generate_DeviceManager(CServer cServer, List<CLogicalDevice> ListOfDevices, Dictionary<string, CObjectDA> ListOfBinIO, StreamWriter swCodeWriter)
        {
            // Each of these properties, when set, names a PLC variable that is passed in place of
            // the fixed value stored on the server object.
            string sIP = cServer.GetPropertyValueByName("ServerIPVariable");
            string sEnable = cServer.GetPropertyValueByName("ServerEnableVariable");
            string sPassword = cServer.GetPropertyValueByName("AuthenticationStringVariable");

            Generate_Header(swCodeWriter, string.Empty, "PROGRAM " + C_PRG_NAME);
            swCodeWriter.WriteLine("VAR");
            swCodeWriter.WriteLine("\tfbServer" + CGlobal.GetBlank("fbServer", 40) + ": fbIEC61850_Server;");
            foreach (CLogicalDevice cDevice in ListOfDevices)
            {
                // The instance names are 'fb' plus the device name, which the Init calls below
                // repeat.
                swCodeWriter.WriteLine("\tfb" + cDevice.Name + CGlobal.GetBlank("fb" + cDevice.Name, 40) + ": " + GetDeviceBlockName(cDevice) + ";");
            }
            swCodeWriter.WriteLine("\t{library private}");
            swCodeWriter.WriteLine("\txInit" + CGlobal.GetBlank("xInit", 40) + ": BOOL;");
            swCodeWriter.WriteLine("END_VAR");
            // xInit makes the Init actions run only in the first cycle.
            swCodeWriter.WriteLine("IF NOT xInit THEN");
            foreach (CLogicalDevice cDevice in ListOfDevices)
            {
                swCodeWriter.WriteLine("\tfb" + cDevice.Name + ".Init();");
            }
            swCodeWriter.WriteLine("\txInit := TRUE;");
            swCodeWriter.WriteLine("END_IF");

            // Before the server call, each process image variable is loaded from the user variable
            // named by the first attribute that uses it.
            foreach (KeyValuePair<string, CObjectDA> item in ListOfBinIO)
            {
                swCodeWriter.WriteLine(item.Key + " := " + item.Value.Element.GetPropertyValueByName("Server_ObjectVariable") + ";");
            }

            // Empty variable properties fall back to fixed values: enable becomes TRUE, and the IP
            // address and password become quoted literals taken from ServerIPAdress and
            // AuthenticationString. Authentication is on only when the property is exactly "1".
            swCodeWriter.WriteLine("fbServer(xEnable := " + (string.IsNullOrEmpty(sEnable) ? "TRUE" : sEnable) +
                                   ", sIEDName := '" + cServer.Name + "'" +
                                   ", sIPAddress := " + (string.IsNullOrEmpty(sIP) ? "'" + cServer.GetPropertyValueByName("ServerIPAdress") + "'" : sIP) +
                                   ", wMaxClients := C_IEC61850_MAX_CLIENTS" +
                                   ", xAuthentication := " + (cServer.GetPropertyValueByName("Authentication") == "1" ? "TRUE" : "FALSE") +
                                   ", sPassword := " + (string.IsNullOrEmpty(sPassword) ? "'" + cServer.GetPropertyValueByName("AuthenticationString") + "'" : sPassword) + ");");

            // Values a client wrote go back to the user's variables; inputs are never written.
            foreach (KeyValuePair<string, CObjectDA> item in ListOfBinIO)
            {
                string sVar = item.Value.Element.GetPropertyValueByName("Server_ObjectVariable");
                // The %IX test is case-insensitive. For example, '%ix0.1' is skipped, while
                // 'xLamp' or '%QX0.1' gets the value written back, provided the attribute is
                // writeable.
                if (item.Value.Writeable && !sVar.ToUpper().Contains("%IX"))
                {
                    swCodeWriter.WriteLine(sVar + " := " + item.Key + ";");
                }
            }
            swCodeWriter.WriteLine("END_PROGRAM");
            swCodeWriter.WriteLine("");
        }

        private void Generate_DUTs(StreamWriter swCodeWriter)
        {
            // Each type is also added to ListOfDUTs, and its members are written in the order the
            // custom type list holds them.
            foreach (CCustomType item in _cCustomTypeList)
            {
                CGlobal.ElreviaGeneratedObject.ListOfDUTs.Add(item.Type);
                swCodeWriter.WriteLine("(* @NESTEDCOMMENTS := 'Yes' *)");
                swCodeWriter.WriteLine("(* @PATH := '\\/IEC61850Server DUTs' *)");
                swCodeWriter.WriteLine("(* @OBJECTFLAGS := '0, 8' *)");
                swCodeWriter.WriteLine("TYPE " + item.Type + " :");
                swCodeWriter.WriteLine("STRUCT");
                foreach (CCustomTypeMember member in item.ListOfEntries)
                {
                    swCodeWriter.WriteLine("\t" + member.Name + CGlobal.GetBlank(member.Name, 40) + ": " + member.Type + ";");
                }
                swCodeWriter.WriteLine("END_STRUCT");
                swCodeWriter.WriteLine("END_TYPE");
                swCodeWriter.WriteLine("(* @END_DECLARATION := '0' *)");
            }
        }

        #endregion Program and function blocks

        #region Helpers

        private void Generate_Header(StreamWriter swCodeWriter, string sFolder, string sPOU)
        {
            swCodeWriter.WriteLine("");
            swCodeWriter.WriteLine("(* @NESTEDCOMMENTS := 'Yes' *)");
            // An empty folder places the POU directly under IEC61850Server; otherwise it goes into
            // a subfolder named after the device.
            swCodeWriter.WriteLine("(* @PATH := '\\/Generated POUs\\/IEC61850Server\\/" + (string.IsNullOrEmpty(sFolder) ? string.Empty : sFolder + "\\/") + "' *)");
            swCodeWriter.WriteLine("(* @OBJECTFLAGS := '0, 8' *)");
            swCodeWriter.WriteLine("(* @SYMFILEFLAGS := '2048' *)");
            swCodeWriter.WriteLine(sPOU);
            // The POU name is the text after the first blank, so "FUNCTION_BLOCK fbX" records
            // "fbX".
            CGlobal.ElreviaGeneratedObject.ListOfPOUs.Add(sPOU.Substring(sPOU.IndexOf(' ') + 1));
        }

        private void Generate_Array(StreamWriter swCodeWriter, string sName, int nCount, string sType)
        {
            // A count of 0 writes no declaration. GetTable passes 0 for such a table instead of
            // its address.
            if (nCount > 0)
            {
                swCodeWriter.WriteLine("\t" + sName + CGlobal.GetBlank(sName, 40) + ": ARRAY[1.." + nCount + "] OF " + sType + ";");
            }
        }

        private string GetTable(string sName, int nCount)
        {
            // For example, ("aControls", 3) gives "ADR(aControls), 3" and ("aControls", 0) gives
            // "0, 0".
            return (nCount > 0 ? "ADR(" + sName + ")" : "0") + ", " + nCount;
        }

        private static List<CLogicalDevice> GetLogicalDevices(CServer cServer)
        {
            // Only direct children of the server that are logical devices are taken, in child
            // order. That order sets the instance and Init order in the manager program.
            return CGlobal.cServerProject.GetChildNodes(cServer.ID).OfType<CLogicalDevice>().ToList();
        }

        private static string GetDeviceBlockName(CLogicalDevice cDevice)
        {
            return "fbIEC61850Device_" + cDevice.Name;
        }

        /// <summary>
        /// Attributes of the device's own tree that the server serves (data set members are in
        /// their own table); CDC attributes without children have no datapoint type and are left
        /// out.
        /// </summary>
        private static bool IsDataPoint(IServerObject iObject)
        {
            return iObject.GetType() == typeof(CObjectDA) && !string.IsNullOrEmpty(((CObjectDA)iObject).DataPointType);
        }

        /// <summary>
        /// Type, MMS name, MMS type, FC, trigger option, write access, structure level, address and
        /// size of the value and address of the time stamp that changes with it.
        /// </summary>
        private string GetDatapointInit(CObjectDA cDA)
        {
            // The value's address and size are passed only when the size is not "0" and a name is
            // set. Otherwise "0, 0" is written, for example for a structure start.
            bool xValue = cDA.DataPointSize != "0" && !string.IsNullOrEmpty(cDA.DataPointName);
            // A null FC is written as IEC61850_MMS_FC_NONE. A missing time stamp name gives 0.
            return "funIEC61850_InitDatapoint(" + cDA.DataPointType + ", '" + cDA.Name + "', " + cDA.MMSType + ", " + (cDA.FC ?? "IEC61850_MMS_FC_NONE") + ", " + cDA.TrgOpt + ", " +
                   cDA.Writeable.ToString().ToUpper() + ", " + cDA.StructureLevel + ", " +
                   (xValue ? "ADR(" + cDA.DataPointName + "), " + cDA.DataPointSize : "0, 0") + ", " +
                   (string.IsNullOrEmpty(cDA.DataPointNameTimeStamp) ? "0" : "ADR(" + cDA.DataPointNameTimeStamp + ")") + ");";
        }

        private static string GetAddress(CObjectDA cDA)
        {
            // A missing attribute or an empty datapoint name both give the address 0.
            return (cDA == null || string.IsNullOrEmpty(cDA.DataPointName)) ? "0" : "ADR(" + cDA.DataPointName + ")";
        }

        private static CObjectDA GetAttribute(CObjectList cList, IServerObject iParent, params string[] ListOfPath)
        {
            // The result is null when there is no parent or when the object found is not a
            // CObjectDA.
            return iParent == null ? null : cList.GetObjectByPath(iParent, ListOfPath.ToList()) as CObjectDA;
        }

        /// <summary>
        /// MMS reference of a data set, e.g. "IED1LD1/LLN0$DS01"; empty when the block names none.
        /// </summary>
        private static string GetDataSetRef(string sDevice, string sLN, string sDataSet)
        {
            return string.IsNullOrEmpty(sDataSet) ? string.Empty : sDevice + "/" + sLN + "$$" + sDataSet;
        }

        private static string GetDataSetIndex(List<CObjectDS> ListOfDataSets, string sLN, string sDataSet)
        {
            // Data sets are matched by a DSName of the form "LN$$name". No match gives "0", which
            // covers a block that names no data set.
            CObjectDS cDS = ListOfDataSets.Find(x => x.DSName == sLN + "$$" + sDataSet);
            return cDS == null ? "0" : cDS.Index;
        }

        /// <summary>
        /// Array of an attribute: of the custom type of its first element's members, or of the
        /// first element's own type.
        /// </summary>
        private string GetArrayElementType(CDataAttribute cArray)
        {
            List<IBaseElement> ListOfElements = CGlobal.cServerProject.GetChildNodes(cArray.ID);
            CDataAttribute cFirst = ListOfElements.Count > 0 ? ListOfElements[0] as CDataAttribute : null;
            // With no first element, or one that is not a data attribute, the array's own basic
            // type is used. Only the first element is inspected.
            if (cFirst == null)
                return CGlobal.GetDatapointTypeWithEnum(cArray.BasicType);
            if (CGlobal.cServerProject.HaveSubElements(cFirst.ID))
                return _cCustomTypeList.GetCustomType(CGlobal.cServerProject.GetChildNodes(cFirst.ID), cFirst).Type;
            return CGlobal.GetDatapointTypeWithEnum(cFirst.BasicType);
        }

        /// <summary>
        /// Initial value of a declaration; strings are quoted.
        /// </summary>
        private static string GetInitValue(string sValue, string sMMSType)
        {
            if (string.IsNullOrEmpty(sValue))
                return string.Empty;
            // For example, "abc" with a string MMS type gives " := 'abc'", while 5 with any other
            // type gives " := 5". An empty value adds nothing.
            if (sMMSType == "IEC61850_MMS_TYPE_VISSTRING" || sMMSType == "IEC61850_MMS_TYPE_OCTSTRING" || sMMSType == "IEC61850_MMS_TYPE_MMSSTRING")
                return " := '" + sValue + "'";
            return " := " + sValue;
        }

        /// <summary>
        /// Process image variables (gxIEC61850_...) that attributes use instead of the user's
        /// variable, each with the first attribute that names it.
        /// </summary>
        private static Dictionary<string, CObjectDA> GetBinIOVariables(List<CObjectList> ListOfObjectLists)
        {
            Dictionary<string, CObjectDA> ListOfBinIO = new Dictionary<string, CObjectDA>();
            foreach (CObjectList cList in ListOfObjectLists)
            {
                foreach (CObjectDA cDA in cList.OfType<CObjectDA>())
                {
                    // Only user variables whose datapoint name starts with gxIEC61850_ are
                    // collected. The first attribute that names a variable is kept, and later ones
                    // are ignored.
                    if (cDA.UserVariable && cDA.DataPointName.StartsWith("gxIEC61850_") && !ListOfBinIO.ContainsKey(cDA.DataPointName))
                    {
                        ListOfBinIO.Add(cDA.DataPointName, cDA);
                    }
                }
            }
            return ListOfBinIO;
        }

        private static int ToInt(string sValue)
        {
            int nValue;
            // Null, empty or non-numeric text gives 0.
            return int.TryParse(sValue, out nValue) ? nValue : 0;
        }

        #endregion Helpers
    }
}
