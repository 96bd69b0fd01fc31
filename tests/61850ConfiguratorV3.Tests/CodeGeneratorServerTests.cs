/*
 * Tests that the server part of the generated export text comes out as expected. Each test builds
 * a small server project through CServer_ViewModel on top of the global CGlobal projects and the
 * static catalogue lists. It then runs CCodeGenerator into a temporary file and checks exact lines
 * of the text. Field initializers save the global lists, projects and edition before the
 * constructor empties them, and Dispose puts them back after each test. The helpers must run in
 * order: the constructor's device and LLN0 first, then AddSwitch before AddDataSet's lookup, and
 * the data set before reports or GOOSE blocks that name data set "0".
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using _61850ConfiguratorV3.Engine;
using _61850ConfiguratorV3.Engine.CodeGenerator;
using _61850ConfiguratorV3.IEC61850;
using _61850ConfiguratorV3.IEC61850.Class;
using _61850ConfiguratorV3.IEC61850.Class.Basic;
using Xunit;

namespace _61850ConfiguratorV3.Tests
{
    /// <summary>
    /// Server part of the export file: a server project built through CServer_ViewModel (the model
    /// behind the server tab), generated with CCodeGenerator.GenerateCode, as OK / gencode do.
    /// The catalogue entries (LN, DO, DA templates) and the property values are made here, small,
    /// in the form C61850Model and the property model hand them to the view model.
    /// </summary>
    [Collection("CGlobal")]
    public class CodeGeneratorServerTests : IDisposable
    {
        /// <summary>
        /// One view model per test instance; NodeAdd on it inserts elements into
        /// CGlobal.cServerProject under the given parent and returns the element that was added.
        /// </summary>
        CServer_ViewModel _cViewModel = new CServer_ViewModel();
        /// <summary>
        /// Root element of the server project, kept so tests can change its properties or remove
        /// everything else.
        /// </summary>
        CServer _cServer;
        /// <summary>
        /// Logical device LD1 that NodeAdd returned; it is the parent of every logical node added
        /// here.
        /// </summary>
        IBaseElement _cDevice;

        // The catalogue and property model loaded by other tests are put aside, so the entries made
        // here are the only ones.
        static readonly System.Reflection.FieldInfo[] _aModelLists =
        {
            typeof(CPropertyModel).GetField("_lObjectDescriptions", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static),
            typeof(C61850Model).GetField("_ListOfLogicalNodes", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static),
            typeof(C61850Model).GetField("_ListOfCDCs", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static),
            typeof(C61850Model).GetField("_ListOfEnums", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static),
        };
        /// <summary>
        /// Field initializers run before the constructor body, so this captures the static lists
        /// other tests loaded before the constructor replaces them.
        /// </summary>
        readonly object[] _aKeptLists = _aModelLists.Select(x => x.GetValue(null)).ToArray();
        // The projects and edition of the other tests (their main window shows them) come back after each test.
        static C61850Project[] Projects => new[] { CGlobal.cServerProject, CGlobal.cServerProjectFCSort, CGlobal.cClientProject, CGlobal.cSubscriberProject };
        /// <summary>
        /// Copies each project's elements into an array now, because the constructor clears the
        /// same list objects.
        /// </summary>
        readonly IBaseElement[][] _aKeptProjects = Projects.Select(x => x.ToArray()).ToArray();
        /// <summary>
        /// Saved because the constructor forces E1 and some tests switch to E2.
        /// </summary>
        readonly string _sKeptEdition = CGlobal.sServerEdition;

        /// <summary>
        /// xUnit calls this after each test; the Collection attribute keeps tests that share
        /// CGlobal from running at the same time.
        /// </summary>
        public void Dispose()
        {
            // Puts the saved list objects back into the static fields, dropping the empty ones the
            // constructor made.
            for (int i = 0; i < _aModelLists.Length; i++)
                _aModelLists[i].SetValue(null, _aKeptLists[i]);
            for (int i = 0; i < _aKeptProjects.Length; i++)
            {
                // The existing list objects are cleared and refilled, not replaced, so anything
                // else holding them sees the restored elements.
                Projects[i].Clear();
                Projects[i].AddRange(_aKeptProjects[i]);
            }
            // Restores the edition even if a test changed it to E2.
            CGlobal.sServerEdition = _sKeptEdition;
        }

        /// <summary>
        /// Runs before each test, so every test starts from the same IED1/LD1/LLN0 project with
        /// empty catalogues.
        /// </summary>
        public CodeGeneratorServerTests()
        {
            // Replaces each static list with a new empty instance of the field's own type, built
            // with its parameterless constructor.
            foreach (var fList in _aModelLists)
                fList.SetValue(null, Activator.CreateInstance(fList.FieldType));
            // Creates an ImageList only when none exists, leaving one set by another test in
            // place.
            CGlobal.ilMainImageList = CGlobal.ilMainImageList ?? new ImageList();
            // Edition 1 is the default here; the edition-2 tests override it after construction.
            CGlobal.sServerEdition = "E1";
            CGlobal.cServerProject.Clear();
            CGlobal.cServerProjectFCSort.Clear();
            CGlobal.cClientProject.Clear();
            CGlobal.cSubscriberProject.Clear();

            _cServer = new CServer();
            _cServer.GetMyProperties(CGlobal.ENUM_61850_TARGET.Server);
            _cServer.Name = "IED1";
            // A count of 0 comes out as C_IEC61850_MAX_CLIENTS := 1 in the first test, and 1 comes
            // out as 2 in the report test.
            _cServer.SetProperty("ServerClientConnCount", "0");
            _cServer.SetProperty("ServerIPAdress", "127.0.0.1");
            CGlobal.cServerProject.Add(_cServer);

            // The logical device goes straight under the server root; the returned element becomes
            // the parent for every node added later.
            _cDevice = _cViewModel.NodeAdd(new CLogicalDevice() { Name = "LD1" }, _cServer);
            // LLN0 with a Beh object is always present. After it is added, its DataSets, Reports
            // and GOOSE children can be found by name, and the helpers below rely on them.
            _cViewModel.NodeAdd(Node("LLN0", true, Object("Beh", Attribute("stVal", "INT32", "ST"), Attribute("q", "Quality", "ST"))), _cDevice);
        }

        #region catalogue entries

        /// <summary>
        /// Builds a mandatory data attribute template with optional sub-attributes; nested calls
        /// give structured types such as Oper or mag.
        /// </summary>
        static CDataAttribute Attribute(string sName, string sType, string sFC, params CDataAttribute[] aSub)
        {
            CDataAttribute cDA = new CDataAttribute() { Name = sName, BasicType = sType, FC = sFC, Option = "M" };
            cDA.SubAttributesRef.AddRange(aSub);
            return cDA;
        }

        /// <summary>
        /// Wraps the attributes in a data object whose CDC template, named "CDC", carries them as
        /// its data attributes.
        /// </summary>
        static CDataObject Object(string sName, params CDataAttribute[] aDA)
        {
            CDataObject cDO = new CDataObject() { Name = sName, Option = "M", CDCRef = new C61850Model.C61850Model_CDC() { Name = "CDC" } };
            cDO.CDCRef.DataAttributes.AddRange(aDA);
            return cDO;
        }

        /// <summary>
        /// Builds a logical node template; xLLN0 marks the one node that holds data sets, reports
        /// and GOOSE blocks.
        /// </summary>
        static CLogicalNode Node(string sName, bool xLLN0, params CDataObject[] aDO)
        {
            CLogicalNode cLN = new CLogicalNode() { Name = sName, IsLLN0 = xLLN0, Option = "M" };
            cLN.DataObjects.AddRange(aDO);
            return cLN;
        }

        /// <summary>
        /// Searches the flat project list for an element with the given parent ID and name, so the
        /// result depends on IDs set by NodeAdd.
        /// </summary>
        IBaseElement Child(IBaseElement iParent, string sName)
        {
            return CGlobal.cServerProject.Find(x => x.IDParent == iParent.ID && x.Name == sName);
        }

        /// <summary>
        /// Looked up again on each access rather than stored, so it always reflects the current
        /// project list.
        /// </summary>
        IBaseElement LLN0 { get { return Child(_cDevice, "LLN0"); } }

        /// <summary>Switch with a control (Oper) and its status.</summary>
        IBaseElement AddSwitch()
        {
            // Members of Oper take its access.
            CDataAttribute cOper = Attribute("Oper", "Oper", "CO", Attribute("ctlVal", "BOOLEAN", "CO"), Attribute("ctlNum", "INT8U", "CO"), Attribute("Test", "BOOLEAN", "CO"));
            // Access is set only on Oper; in the output ctlVal gets TRUE where stVal gets FALSE in
            // the same argument position.
            cOper.Access = CGlobal.ENUM_61850_ATTR_ACCESS.ReadWrite;
            // The control ends up in the text as CSWI1.Pos: Oper, stVal and ctlModel are the three
            // addresses passed to funIEC61850_InitControl.
            return _cViewModel.NodeAdd(Node("CSWI", false, Object("Pos",
                Attribute("stVal", "Dbpos", "ST"),
                Attribute("ctlModel", "INT8", "CF"),
                cOper)), _cDevice);
        }

        /// <summary>Measured values with deadbands: a plain one and a phase of type CMV (a CDC attribute).</summary>
        IBaseElement AddMeter()
        {
            // The phase has no FC of its own; in the output its struct start carries
            // IEC61850_MMS_FC_NONE.
            CDataAttribute cPhsA = Attribute("phsA", "CMV", "",
                Attribute("cVal", "Vector", "MX", Attribute("mag", "AnalogueValue", "MX", Attribute("f", "FLOAT32", "MX"))),
                Attribute("db", "INT32U", "CF"));
            // Marking the attribute as a CDC makes the generator give the phase its own function
            // block, fbLD1_MMXU1_A_phsA.
            cPhsA.IsCDC = true;
            // Each data object pairs a db deadband with a FLOAT32 value, which the measure test
            // expects to find linked in funIEC61850_InitMeasure.
            return _cViewModel.NodeAdd(Node("MMXU", false,
                Object("TotW", Attribute("mag", "AnalogueValue", "MX", Attribute("f", "FLOAT32", "MX")), Attribute("db", "INT32U", "CF")),
                Object("A", cPhsA)), _cDevice);
        }

        /// <summary>Data set of LLN0 with the switch's position, picked from the FC-sorted tree as the tab does.</summary>
        IBaseElement AddDataSet()
        {
            // The switch must exist first, since the lookup below searches for the stVal of Pos.
            AddSwitch();
            // The data set goes under LLN0's DataSets container; it comes out as LLN0$$DS01 in the
            // text.
            IBaseElement cDS = _cViewModel.NodeAdd(new CDataSet() { Name = "DS" }, Child(LLN0, "DataSets"));
            // Rebuilds the FC-sorted copy from the current server project; without it the search
            // below would not see the switch just added.
            new CModelSort().SortConfigurationByFC(CGlobal.cServerProjectFCSort, CGlobal.cServerProject);
            // Finds stVal only where its data object is Pos, since other objects, such as Beh,
            // also have an stVal.
            IBaseElement cStVal = CGlobal.cServerProjectFCSort.Find(x => x is CDataAttribute && x.Name == "stVal" &&
                                                                         CGlobal.cServerProjectFCSort.GetParentByType(x.ID, typeof(CDataObject)).Name == "Pos");
            // NodeAdd returns null when it refuses the entry, so this check catches a member that
            // was not added.
            Assert.NotNull(_cViewModel.NodeAdd(cStVal, cDS));
            return cDS;
        }

        IBaseElement AddReport(bool xBuffered)
        {
            // The report goes under LLN0's Reports container; its name shows whether it is
            // buffered in the generated instance names.
            IBaseElement cRCB = _cViewModel.NodeAdd(new CReport() { Name = xBuffered ? "brcb" : "urcb" }, Child(LLN0, "Reports"));
            cRCB.SetProperty("ReportBuffered", xBuffered ? "1" : "0");
            // Data set "0" comes out as data set 1 in the funIEC61850_InitReport arguments that
            // the tests check.
            cRCB.SetProperty("ReportDataSet", "0");
            cRCB.SetProperty("ReportConfigRevision", "1");
            // Sequence number and entry ID options and the data-change trigger set here give the
            // OptFlds and TrgOps values checked in the report test.
            cRCB.SetProperty("ReportBufferTime", "100");
            cRCB.SetProperty("ReportIntegrityPeriod", "5000");
            cRCB.SetProperty("ReportSendOptions_SeqNum", "1");
            cRCB.SetProperty("ReportSendOptions_EntryID", "1");
            cRCB.SetProperty("ReportTrgOptions_Dchg", "1");
            // This client address is the one the edition-2 test expects to see reserved in the
            // init call.
            cRCB.SetProperty("ReportClientIP1", "127.0.0.1");
            return cRCB;
        }

        IBaseElement AddGoose()
        {
            // The GOOSE control block goes under LLN0's GOOSE container.
            IBaseElement cGCB = _cViewModel.NodeAdd(new CGoose() { Name = "gcb" }, Child(LLN0, "GOOSE"));
            cGCB.SetProperty("GooseDataSet", "0");
            cGCB.SetProperty("GooseConfigRevision", "3");
            cGCB.SetProperty("GooseSourcePort", "1");
            cGCB.SetProperty("GooseDestMAC", "01-0C-CD-01-00-01");
            // Given in hex; the output writes it in decimal, 0x3001 = 3 × 4096 + 1 = 12289.
            cGCB.SetProperty("GooseAppID", "0x3001");
            cGCB.SetProperty("GooseVLAN", "1");
            cGCB.SetProperty("GooseVLANID", "5");
            cGCB.SetProperty("GooseVLANPrio", "4");
            // Minimum and maximum times end the funIEC61850_InitGoose line as 10, 2000; MaxTime is
            // also assigned in edition 2 only.
            cGCB.SetProperty("GooseMinTime", "10");
            cGCB.SetProperty("GooseMaxTime", "2000");
            return cGCB;
        }

        #endregion

        /// <summary>Generates the export file as OK does and returns its text.</summary>
        static string Generate()
        {
            // A fresh temp file per call, so two Generate calls in one test do not read each
            // other's output.
            string sPath = Path.GetTempFileName();
            try
            {
                // The generator reads only the global CGlobal state, so every project change must
                // come before this call.
                new CCodeGenerator().GenerateCode(sPath);
                return File.ReadAllText(sPath);
            }
            finally
            {
                // Runs even if generation or reading throws, so no temp file is left behind.
                File.Delete(sPath);
            }
        }

        static string Line(string sExp, string sStart)
        {
            // "\r\n" is listed before "\n" so lines split from CRLF text do not keep a trailing
            // carriage return, which keeps the EndsWith checks working.
            string sLine = sExp.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None).FirstOrDefault(x => x.StartsWith(sStart));
            // Fails with the missing prefix in the message instead of returning null to the
            // caller.
            Assert.True(sLine != null, "no line starting with " + sStart);
            return sLine;
        }

        [Fact]
        public void ServerProject_GeneratesProgramsTaskAndGVL()
        {
            // A data set with the switch's stVal and an unbuffered report on it; the switch itself
            // comes from AddDataSet.
            AddDataSet();
            AddReport(false);

            string sExp = Generate();

            // Blocks of the device, its nodes and data objects, named as the datapoint paths use them.
            Assert.Contains("PROGRAM prgIEC61850_DeviceManager", sExp);
            // CGlobal.GetBlank pads the name to a fixed column, so each declaration check rebuilds
            // the exact spacing the generator writes.
            Assert.Contains("\tfbLD1" + CGlobal.GetBlank("fbLD1", 40) + ": fbIEC61850Device_LD1;", sExp);
            Assert.Contains("FUNCTION_BLOCK fbIEC61850Device_LD1", sExp);
            Assert.Contains("\tCSWI1" + CGlobal.GetBlank("CSWI1", 40) + ": fbLD1_CSWI1;", sExp);
            Assert.Contains("FUNCTION_BLOCK fbLD1_CSWI1_Pos", sExp);
            // Each function block ends with END_FUNCTION_BLOCK.
            Assert.Equal(sExp.Split(new[] { "\nFUNCTION_BLOCK " }, StringSplitOptions.None).Length, sExp.Split(new[] { "\nEND_FUNCTION_BLOCK" }, StringSplitOptions.None).Length);
            Assert.Contains("\tstVal" + CGlobal.GetBlank("stVal", 40) + ": tyIEC61850_AT_Dbpos;", sExp);
            // Oper has sub-attributes, so it gets a generated custom type rather than a basic AT
            // type.
            Assert.Contains("\tOper" + CGlobal.GetBlank("Oper", 40) + ": tyIEC61850_AT_CustomType1;", sExp);
            Assert.Contains("TYPE tyIEC61850_AT_CustomType1 :", sExp);
            Assert.Contains("\tfbLD1.Init();", sExp);

            // Datapoints in model order; the attribute points at its variable in the device block.
            Assert.Contains("aDataPoints[1] := funIEC61850_InitDatapoint(e61850_DATAPOINT_LOGICALNODE, 'LLN0',", sExp);
            // Dbpos is written as a two-byte bitstring, with a literal size 2 instead of SIZEOF.
            Assert.Contains("funIEC61850_InitDatapoint(e61850_DATAPOINT_ATTRIBUTE, 'stVal', IEC61850_MMS_TYPE_BITSTRING_CE, IEC61850_MMS_FC_ST, IEC61850_TRGOPT_NONE, FALSE, 0, ADR(CSWI1.Pos.stVal), 2, 0);", sExp);
            Assert.Contains("funIEC61850_InitDatapoint(e61850_DATAPOINT_ATTRIBUTE, 'ctlVal', IEC61850_MMS_TYPE_BOOLEAN, IEC61850_MMS_FC_CO, IEC61850_TRGOPT_NONE, TRUE, 1, ADR(CSWI1.Pos.Oper.ctlVal), SIZEOF(CSWI1.Pos.Oper.ctlVal), 0);", sExp);

            // Data set, its entry and member, the report that sends it.
            Assert.Contains("aDataSetMembers[1] := funIEC61850_InitDatapoint(e61850_DATAPOINT_ATTRIBUTE, 'stVal', IEC61850_MMS_TYPE_BITSTRING_CE, IEC61850_MMS_FC_ST, IEC61850_TRGOPT_NONE, FALSE, 0, ADR(CSWI1.Pos.stVal), 2, 0);", sExp);
            // The entry path joins IED and device names (IED1LD1), then node, FC, object and
            // attribute separated by $$.
            Assert.Contains("aDataSetEntries[1] := funIEC61850_InitDataSetEntry('IED1LD1/CSWI1$$ST$$Pos$$stVal', 1, 1);", sExp);
            Assert.Contains("aDataSets[1] := funIEC61850_InitDataSet('LLN0$$DS01', 1, 1);", sExp);
            Assert.Contains("aURCBList[1].DatSet := 'IED1LD1/LLN0$$DS01';", sExp);

            // Task, constants and the global variables of the server.
            Assert.Matches(@"TASK IEC61850ServerTask \(PRIORITY := 11, INTERVAL := T#20ms\);\r?\nprgIEC61850_DeviceManager\(\)\r?\nEND_TASK", sExp);
            // Tab runs are part of the expected text, so the padding of these constants must match
            // exactly.
            Assert.Contains("C_IEC61850_CURRENT_TARGET\t\t\t\t: ENUM61850_OBLERIO_TARGET := ENUM61850_OBLERIO_TARGET_880;", sExp);
            Assert.Contains(": ENUM61850_EDITION := ENUM61850_EDITION_E1;", sExp);
            // ServerClientConnCount is 0 here, and the constant is 1.
            Assert.Contains("C_IEC61850_MAX_CLIENTS\t\t\t\t\t: WORD := 1;", sExp);
            Assert.Contains("(* Server automatic generated variables *)", sExp);
            Assert.Contains("fbServer(xEnable := TRUE, sIEDName := 'IED1', sIPAddress := '127.0.0.1'", sExp);

            // After generation the POU names are also recorded in CGlobal.ElreviaGeneratedObject,
            // checked here for the manager program and a data object block.
            Assert.Contains("prgIEC61850_DeviceManager", CGlobal.ElreviaGeneratedObject.ListOfPOUs);
            Assert.Contains("fbLD1_CSWI1_Pos", CGlobal.ElreviaGeneratedObject.ListOfPOUs);
        }

        [Fact]
        public void OnlyTheServerRoot_NoServerParts()
        {
            // Removes LD1, LLN0 and everything under them, leaving the server element alone.
            CGlobal.cServerProject.RemoveAll(x => x != _cServer);

            string sExp = Generate();

            // A server with no devices produces neither the device manager program nor the server
            // task.
            Assert.DoesNotContain("prgIEC61850_DeviceManager", sExp);
            Assert.DoesNotContain("IEC61850ServerTask", sExp);
        }

        [Fact]
        public void Reports_OneInstancePerClient_BufferedWithBuffer()
        {
            AddDataSet();
            // A count of 1 gives two client connections, so each report is generated twice.
            _cServer.SetProperty("ServerClientConnCount", "1");
            AddReport(false);
            AddReport(true);

            string sExp = Generate();

            // Two client connections, so each report has two instances with their own names.
            Assert.Contains("C_IEC61850_MAX_CLIENTS\t\t\t\t\t: WORD := 2;", sExp);
            Assert.Contains("\taURCBList" + CGlobal.GetBlank("aURCBList", 40) + ": ARRAY[1..2] OF tyIEC61850_URCB;", sExp);
            Assert.Contains("\taBRCBList" + CGlobal.GetBlank("aBRCBList", 40) + ": ARRAY[1..2] OF tyIEC61850_BRCB;", sExp);
            // Instance names end in the client number, 01 and 02, after the report name and its
            // first two-digit suffix.
            Assert.Contains("(* Report LLN0$$RP$$urcb0101 *)", sExp);
            Assert.Contains("(* Report LLN0$$RP$$urcb0102 *)", sExp);
            Assert.Contains("(* Report LLN0$$BR$$brcb0102 *)", sExp);

            // Sequence number bit 1, segmentation bit 9; the entry ID (bit 7) only for buffered ones.
            Assert.Contains("aURCBList[1].OptFlds := 16#202;", sExp);
            // Worked values: 16#202 is 2 + 512, bits 1 and 9; the buffered block adds 128 for bit
            // 7, giving 16#282.
            Assert.Contains("aBRCBList[1].OptFlds := 16#282;", sExp);
            // Data change bit 1 and, in edition 1, GI bit 5.
            Assert.Contains("aURCBList[2].TrgOps := 16#22;", sExp);
            Assert.Contains("aBRCBList[2].RptID := 'RCB02';", sExp);

            // The report's datapoint index is the entry of its control block in the datapoint table.
            string sInit = Line(sExp, "funIEC61850_InitReport(ADR(aURCBList[2])");
            // The fourth comma-separated field of the init line is the datapoint index of the
            // report's control block.
            string sIx = sInit.Split(',')[3].Trim();
            Assert.Contains("aDataPoints[" + sIx + "] := funIEC61850_InitDatapoint(e61850_DATAPOINT_DATAOBJECT, 'urcb0102',", sExp);
            // RptID is the datapoint right after the control block, so its index is one more.
            Assert.Contains("aDataPoints[" + (int.Parse(sIx) + 1) + "] := funIEC61850_InitDatapoint(e61850_DATAPOINT_ATTRIBUTE, 'RptID', IEC61850_MMS_TYPE_VISSTRING, IEC61850_MMS_FC_RP, IEC61850_TRGOPT_NONE, TRUE, 0, ADR(aURCBList[2].RptID),", sExp);
            // Data set 1, client 2, no reservation in edition 1, no buffer.
            Assert.EndsWith(", 1, 2, 16#00000000, FALSE, 0);", sInit);

            // Buffered reports get their buffer in the GVL, one per instance.
            string sBuffer = Line(sExp, "funIEC61850_InitReport(ADR(aBRCBList[1])");
            // The buffer is the last ADR argument, so the text after the last "ADR(" with ')' and
            // ';' trimmed is its variable name.
            string sBufferName = sBuffer.Substring(sBuffer.LastIndexOf("ADR(") + 4).TrimEnd(')', ';');
            Assert.StartsWith("gfbIEC61850Buffer_", sBufferName);
            Assert.Contains("\t" + sBufferName + CGlobal.GetBlank(sBufferName, 40) + ": fbIEC61850_ReportBuffer;", sExp);
        }

        [Fact]
        public void Reports_Edition2_ReserveTheClientAddress()
        {
            // Set after the constructor, which always sets E1.
            CGlobal.sServerEdition = "E2";
            AddDataSet();
            AddReport(false);

            string sExp = Generate();

            // In edition 2 the reserved client address is passed as a hex word with reservation
            // TRUE, where edition 1 passes 16#00000000 and FALSE.
            Assert.EndsWith(", 1, 1, 16#7F000001, TRUE, 0);", Line(sExp, "funIEC61850_InitReport(ADR(aURCBList[1])"));
            Assert.Contains("'RptID', IEC61850_MMS_TYPE_VISSTRING, IEC61850_MMS_FC_RP", sExp);
            // Edition 2 adds the Owner attribute, an octet string, to the report's datapoints.
            Assert.Contains("'Owner', IEC61850_MMS_TYPE_OCTSTRING, IEC61850_MMS_FC_RP", sExp);
            Assert.Contains(": ENUM61850_EDITION := ENUM61850_EDITION_E2;", sExp);
        }

        [Fact]
        public void Goose_ControlBlockAndAddress()
        {
            AddDataSet();
            AddGoose();

            string sExp = Generate();

            Assert.Contains("\taGOCBList" + CGlobal.GetBlank("aGOCBList", 40) + ": ARRAY[1..1] OF tyIEC61850_GoCB;", sExp);
            // GoID is built from device, node and block name; the block's lower-case name "gcb"
            // appears upper case here.
            Assert.Contains("aGOCBList[1].GoID := 'LD1/LLN0.GCB';", sExp);
            Assert.Contains("aGOCBList[1].DatSet := 'IED1LD1/LLN0$$DS01';", sExp);
            Assert.Contains("aGOCBList[1].ConfRev := 3;", sExp);
            Assert.Contains("aGOCBList[1].DstAddress.Addr := '01-0C-CD-01-00-01';", sExp);
            // The hex application ID is written as its value.
            Assert.Contains("aGOCBList[1].DstAddress.APPID := 12289;", sExp);
            // In edition 1 the times are not assigned to the control block; the re-run below shows
            // MaxTime appearing in edition 2.
            Assert.DoesNotContain("aGOCBList[1].MinTime", sExp);

            // The GOOSE block's datapoints: its control block, then GoEna, ... and the address struct.
            string sInit = Line(sExp, "funIEC61850_InitGoose(ADR(aGOCBList[1]), 'LLN0$$GO$$gcb01', ");
            // For GOOSE the datapoint index is the third comma-separated field, after the block
            // address and its name.
            string sIx = sInit.Split(',')[2].Trim();
            Assert.Contains("aDataPoints[" + sIx + "] := funIEC61850_InitDatapoint(e61850_DATAPOINT_DATAOBJECT, 'gcb01',", sExp);
            Assert.Contains("aDataPoints[" + (int.Parse(sIx) + 1) + "] := funIEC61850_InitDatapoint(e61850_DATAPOINT_ATTRIBUTE, 'GoEna', IEC61850_MMS_TYPE_BOOLEAN, IEC61850_MMS_FC_GO, IEC61850_TRGOPT_DCHG, TRUE, 0, ADR(aGOCBList[1].GoEna),", sExp);
            // The destination address is a struct start datapoint with no address or size of its
            // own; its members follow it.
            Assert.Contains("funIEC61850_InitDatapoint(e61850_DATAPOINT_STRUCT_START, 'DstAddress', IEC61850_MMS_TYPE_STRUCTURE, IEC61850_MMS_FC_GO, IEC61850_TRGOPT_NONE, FALSE, 0, 0, 0, 0);", sExp);
            Assert.Contains("funIEC61850_InitDatapoint(e61850_DATAPOINT_ATTRIBUTE, 'APPID', IEC61850_MMS_TYPE_UINT, IEC61850_MMS_FC_GO, IEC61850_TRGOPT_NONE, TRUE, 1, ADR(aGOCBList[1].DstAddress.APPID),", sExp);
            // Data set 1, VLAN on, port 1, times.
            Assert.EndsWith(", 1, TRUE, 1, 10, 2000);", sInit);

            // Same project generated again, only the edition changed.
            CGlobal.sServerEdition = "E2";
            sExp = Generate();
            Assert.Contains("aGOCBList[1].MaxTime := 2000;", sExp);
        }

        [Fact]
        public void Controls_OperLinkedToItsStatus()
        {
            AddSwitch();

            string sExp = Generate();

            // Oper holds ctlVal, ctlNum and Test; the control counts them plus two.
            Assert.Contains("aControls[1] := funIEC61850_InitControl('CSWI1$$CO$$Pos$$Oper', 5, ADR(CSWI1.Pos.Oper.ctlVal), ADR(CSWI1.Pos.stVal), ADR(CSWI1.Pos.ctlModel), 0, 0, 0, 0, 0, 0, 0, 0, 0);", sExp);
            Assert.Contains("\taControls" + CGlobal.GetBlank("aControls", 40) + ": ARRAY[1..1] OF tyIEC61850_Control;", sExp);
            // A project with controls but no deadbands gets no measure table.
            Assert.DoesNotContain("aMeasures", sExp);
        }

        [Fact]
        public void MeasuredValues_DeadbandWithItsValue()
        {
            AddMeter();

            string sExp = Generate();

            // The measure pairs the deadband with the value it watches; the trailing comment gives
            // the path with the node's template name.
            Assert.Contains("aMeasures[1] := funIEC61850_InitMeasure(ADR(MMXU1.TotW.db), ADR(MMXU1.TotW.mag.f), 0, 0, 0);    (* LD1.MMXU.TotW.db *)", sExp);
            // The phase is a block of its own inside the data object; its deadband watches cVal.
            Assert.Contains("aMeasures[2] := funIEC61850_InitMeasure(ADR(MMXU1.A.phsA.db), ADR(MMXU1.A.phsA.cVal.mag.f), 0, 0, 0);", sExp);
            Assert.Contains("\tphsA" + CGlobal.GetBlank("phsA", 40) + ": fbLD1_MMXU1_A_phsA;", sExp);
            Assert.Contains("FUNCTION_BLOCK fbLD1_MMXU1_A_phsA", sExp);
            Assert.Contains("funIEC61850_InitDatapoint(e61850_DATAPOINT_STRUCT_START, 'phsA', IEC61850_MMS_TYPE_STRUCTURE, IEC61850_MMS_FC_NONE, IEC61850_TRGOPT_NONE, FALSE, 0, 0, 0, 0);", sExp);
            // A value nested in phsA is addressed through the phase's block:
            // MMXU1.A.phsA.cVal.mag.f.
            Assert.Contains("funIEC61850_InitDatapoint(e61850_DATAPOINT_ATTRIBUTE, 'f', IEC61850_MMS_TYPE_FLOAT, IEC61850_MMS_FC_MX, IEC61850_TRGOPT_NONE, FALSE, 3, ADR(MMXU1.A.phsA.cVal.mag.f), SIZEOF(MMXU1.A.phsA.cVal.mag.f), 0);", sExp);
            // mag {f} is one type, used by TotW.mag and by the vector's mag.
            Assert.Contains("TYPE tyIEC61850_AT_CustomType1 :", sExp);
            Assert.Contains("\tmag" + CGlobal.GetBlank("mag", 40) + ": tyIEC61850_AT_CustomType1;", sExp);
            // mag {f} is one custom type whichever attribute uses it, so the generated type count
            // stays low and CustomType3 must not appear.
            Assert.DoesNotContain("tyIEC61850_AT_CustomType3", sExp);
            Assert.DoesNotContain("aControls", sExp);
        }

        [Fact]
        public void Libraries_OfTheTargetAndOfTheObjectsUsed()
        {
            // The libraries as the property model lists them (Libraries of IEC61850ConfV3Properties.xml).
            var fLibraries = typeof(CPropertyModel).GetField("_lLibraries", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
            // Saved here because Dispose does not restore this list; the finally block below puts
            // it back.
            object oKept = fLibraries.GetValue(null);
            // Two server libraries for 8xx devices, one of them only when a CGoose exists, one
            // IPC-only library and one client library.
            fLibraries.SetValue(null, new System.Collections.Generic.List<CPropertyModel.CLibrary>()
            {
                new CPropertyModel.CLibrary() { Name = "IEC61850Server.lib", Target = "Server", Condition = new System.Collections.Generic.List<string>(), UsingDevice = new System.Collections.Generic.List<string>() { "8xx", "PFC200" } },
                new CPropertyModel.CLibrary() { Name = "IEC61850Goose.lib", Target = "Server", Condition = new System.Collections.Generic.List<string>() { "CGoose" }, UsingDevice = new System.Collections.Generic.List<string>() { "8xx" } },
                new CPropertyModel.CLibrary() { Name = "IEC61850ServerIPC.lib", Target = "Server", Condition = new System.Collections.Generic.List<string>(), UsingDevice = new System.Collections.Generic.List<string>() { "IPC" } },
                new CPropertyModel.CLibrary() { Name = "IEC61850Client.lib", Target = "Client", Condition = new System.Collections.Generic.List<string>(), UsingDevice = new System.Collections.Generic.List<string>() { "8xx" } },
            });
            try
            {
                string sExp = Generate();
                // The server library's device list contains 8xx, and the current target in the
                // output is 880, so it is listed.
                Assert.Matches(@"LIBRARY\r?\nIEC61850Server.lib\r?\n", sExp);
                Assert.DoesNotContain("IEC61850Goose.lib", sExp);
                Assert.DoesNotContain("IEC61850ServerIPC.lib", sExp);
                Assert.DoesNotContain("IEC61850Client.lib", sExp);

                // With a GOOSE block added, the library conditioned on CGoose must also appear
                // after its own LIBRARY line.
                AddGoose();
                Assert.Matches(@"LIBRARY\r?\nIEC61850Goose.lib\r?\n", Generate());
            }
            finally
            {
                fLibraries.SetValue(null, oKept);
            }
        }

        [Fact]
        public void Arrays_OfValuesAndOfStructures()
        {
            CDataAttribute cValues = Attribute("hstVal", "INT32", "ST");
            // The array length comes from InitValue; ArrayMin is the lower bound.
            cValues.AttributeType = CGlobal.ENUM_ATTRIBUTE_TYPE.Array;
            cValues.InitValue = "3";
            CDataAttribute cPoints = Attribute("pts", "Point", "SP", Attribute("xVal", "FLOAT32", "SP"), Attribute("yVal", "FLOAT32", "SP"));
            cPoints.AttributeType = CGlobal.ENUM_ATTRIBUTE_TYPE.Array;
            // With ArrayMin 1 and length 2 the declaration is ARRAY[1..2]; hstVal keeps the
            // default lower bound, so length 3 gives ARRAY[0..3].
            cPoints.InitValue = "2";
            cPoints.ArrayMin = 1;
            _cViewModel.NodeAdd(Node("GGIO", false, Object("Hst", cValues), Object("Crv", cPoints)), _cDevice);

            string sExp = Generate();

            Assert.Contains("\thstVal" + CGlobal.GetBlank("hstVal", 40) + ": ARRAY[0..3] OF tyIEC61850_AT_INT32;", sExp);
            // Each array also gets a counter variable, named after it with Cnt, set to the length.
            Assert.Contains("\thstValCnt" + CGlobal.GetBlank("hstValCnt", 40) + ": tyIEC61850_AT_INT32U := 3;", sExp);
            // The array start datapoint points at the counter rather than at the array.
            Assert.Contains("funIEC61850_InitDatapoint(e61850_DATAPOINT_ARRAY_START, 'hstVal', IEC61850_MMS_TYPE_STRUCTURE, IEC61850_MMS_FC_ST, IEC61850_TRGOPT_NONE, FALSE, 0, ADR(GGIO1.Hst.hstValCnt), SIZEOF(GGIO1.Hst.hstValCnt), 0);", sExp);
            Assert.Contains("ADR(GGIO1.Hst.hstVal[2]), SIZEOF(GGIO1.Hst.hstVal[2]), 0);", sExp);
            // Elements of a structure type: an array of the custom type of the first element's members.
            Assert.Contains("\tpts" + CGlobal.GetBlank("pts", 40) + ": ARRAY[1..2] OF tyIEC61850_AT_CustomType1;", sExp);
            Assert.Contains("\tyVal" + CGlobal.GetBlank("yVal", 40) + ": tyIEC61850_AT_FLOAT32;", sExp);
            Assert.Contains("ADR(GGIO1.Crv.pts[2].yVal), SIZEOF(GGIO1.Crv.pts[2].yVal), 0);", sExp);

            // The 61850 path (an input's intAddr) names the array once, with the element's index.
            IBaseElement cHst2 = CGlobal.cServerProject.Single(x => x is CDataAttribute && x.Name == "hstVal" && ((CDataAttribute)x).ArrayIx == 2);
            Assert.EndsWith(".Hst.hstVal[2]", CGlobal.cServerProject.Get61850Path(cHst2.ID, "."));
            IBaseElement cPts1 = CGlobal.cServerProject.Single(x => x is CDataAttribute && x.Name == "pts" && ((CDataAttribute)x).ArrayIx == 1);
            // The yVal to test is the one under element 1 of pts, found through its parent ID.
            IBaseElement cYVal = CGlobal.cServerProject.Single(x => x.IDParent == cPts1.ID && x.Name == "yVal");
            Assert.EndsWith(".Crv.pts[1].yVal", CGlobal.cServerProject.Get61850Path(cYVal.ID, "."));
        }

        [Fact]
        public void Declarations_InitialValues()
        {
            _cViewModel.NodeAdd(Node("LPHD", false, Object("PhyNam", Attribute("vendor", "VisString255", "DC"), Attribute("hwRev", "INT32", "DC"))), _cDevice);
            IBaseElement cPhyNam = Child(Child(_cDevice, "LPHD"), "PhyNam");
            // String initial values are written in quotes, numbers as they stand.
            Child(cPhyNam, "vendor").SetProperty("Server_Attribute_Initvalue", "ACME");
            Child(cPhyNam, "hwRev").SetProperty("Server_Attribute_Initvalue", "7");

            string sExp = Generate();

            Assert.Contains("\tvendor" + CGlobal.GetBlank("vendor", 40) + ": tyIEC61850_AT_VisString255 := 'ACME';", sExp);
            Assert.Contains("\thwRev" + CGlobal.GetBlank("hwRev", 40) + ": tyIEC61850_AT_INT32 := 7;", sExp);
        }

        [Fact]
        public void UserVariables_DeclaredOrCopiedThroughTheProcessImage()
        {
            AddSwitch();
            IBaseElement cPos = Child(Child(_cDevice, "CSWI"), "Pos");
            IBaseElement cCtlVal = Child(Child(cPos, "Oper"), "ctlVal");
            // An output address is not used directly; the generator declares a process image
            // variable named after it, %QX1.2 giving gxIEC61850_QX_001_02.
            cCtlVal.SetProperty("Server_ObjectVariable", "%QX1.2");
            cCtlVal.GetPropertyByName("Server_ObjectVariable").IsVisible = true;
            Child(cPos, "ctlModel").SetProperty("Server_ObjectVariable", "nCtlModel");
            CProperty cVar = Child(cPos, "ctlModel").GetPropertyByName("Server_ObjectVariable");
            // A chained assignment: all four flags, visibility, variable name, auto-declare and
            // declare with value, become true.
            cVar.IsVisible = cVar.Value.Varname = cVar.Value.AutoDeclare = cVar.Value.AutoDeclareValue = true;
            // The initial value goes with the auto-declared variable, giving nCtlModel := 1 in the
            // GVL.
            Child(cPos, "ctlModel").SetProperty("Server_Attribute_Initvalue", "1");

            string sExp = Generate();

            // The output address goes through a process image variable, copied after the server ran.
            Assert.Contains("\tgxIEC61850_QX_001_02" + CGlobal.GetBlank("gxIEC61850_QX_001_02", 40) + ": BOOL;", sExp);
            // One copy reads the address into the image variable, the next writes it back.
            Assert.Contains("gxIEC61850_QX_001_02 := %QX1.2;", sExp);
            Assert.Contains("%QX1.2 := gxIEC61850_QX_001_02;", sExp);
            Assert.Contains("ADR(gxIEC61850_QX_001_02), SIZEOF(gxIEC61850_QX_001_02)", sExp);
            // The auto-declared variable is declared in the GVL and not in the data object.
            Assert.Contains("\tnCtlModel" + CGlobal.GetBlank("nCtlModel", 40) + ": tyIEC61850_AT_INT8 := 1;", sExp);
            Assert.Contains("ADR(nCtlModel), SIZEOF(nCtlModel)", sExp);
            // Once the variable is auto-declared, the data object block no longer declares
            // ctlModel itself.
            Assert.DoesNotContain("\tctlModel" + CGlobal.GetBlank("ctlModel", 40) + ":", sExp);
        }
    }
}
