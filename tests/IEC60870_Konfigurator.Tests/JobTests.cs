/*
 * Drives the IEC 60870 configurator's main window, one test per job, through its public methods
 * and, by reflection, through private handlers and fields. The jobs are building the station tree,
 * editing properties, saving and opening, module import, CSV exchange, plausibility checks, code
 * and report generation, display options and the pipe link to a separately started configurator
 * process. xUnit builds a new instance for each test, so each test gets a fresh FormMain and its
 * own temporary folder, and the constructor first resets the static CGlobal state that the tests
 * share. Modal dialogs are answered by Windows Forms timers started before the call that opens
 * them; their ticks run inside the dialog's modal loop. ServerWithObjects builds most fixtures.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Reflection;
using System.Windows.Forms;
using Timer = System.Windows.Forms.Timer;
using IEC60870_Konfigurator;
using IEC60870_Konfigurator.IEC60870;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace IEC60870_Konfigurator.Tests
{
    /// <summary>
    /// One test per job of the configurator, through the main window as the program joins it.
    /// </summary>
    public class JobTests : IDisposable
    {
        /// <summary>
        /// One folder per test instance. The Guid keeps parallel or repeated runs from meeting in
        /// the same folder, and Dispose deletes it together with everything the test wrote into it.
        /// </summary>
        readonly string _sDir = Path.Combine(Path.GetTempPath(), "iec870test_" + Guid.NewGuid().ToString("N"));
        readonly FormMain _fMain;

        /// <summary>
        /// Runs before every test because xUnit creates a new instance per test. CGlobal is static,
        /// so the temp path, language, project name and message queue are reset before FormMain is
        /// built. Otherwise names or messages left by an earlier test would leak into assertions
        /// that read the last or the single message.
        /// </summary>
        public JobTests()
        {
            Directory.CreateDirectory(_sDir);
            // Points the program's temporary path at the test folder, so anything the program
            // places under it is removed with the folder in Dispose.
            CGlobal.sDLLTempPath = _sDir;
            CGlobal.sCurrentLanguage = "en";
            CGlobal.sCurrentProjectName = "";
            CGlobal.qlMessageList.Clear();
            _fMain = new FormMain();
        }

        public void Dispose()
        {
            // The window is disposed before its folder goes. Directory.Delete with true removes
            // the folder recursively, including generated .exp, .xml, .csv and .html files.
            _fMain.Dispose();
            Directory.Delete(_sDir, true);
        }

        /// <summary>
        /// Reads a private instance field by name. GetField returns null for a name that does not
        /// exist, so a renamed field shows up here as a NullReferenceException and not as a failed
        /// assertion.
        /// </summary>
        static object Field(object o, string sName)
        {
            return o.GetType().GetField(sName, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        /// <summary>
        /// Invokes a private click handler with the named button field as sender and empty event
        /// args. This stands in for a user click without the form being shown.
        /// </summary>
        static void Click(Form f, string sHandler, string sButton)
        {
            f.GetType().GetMethod(sHandler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f, new object[] { Field(f, sButton), EventArgs.Empty });
        }

        /// <summary>
        /// Answers the next modal FormMessageBox (add/replace/cancel) with the button given.
        /// </summary>
        static void AnswerMessageBox(DialogResult dr)
        {
            // Must be called before the call that shows the box. The timer ticks on the UI thread,
            // and ShowDialog's modal loop keeps processing those ticks, so the box is found while
            // it is open. The timer polls every 50 ms until a FormMessageBox exists. Setting
            // DialogResult on a modal form closes it with that result, which returns control to
            // the code that showed it.
            Timer t = new Timer { Interval = 50 };
            t.Tick += (s, e) =>
            {
                Form f = Application.OpenForms.OfType<FormMessageBox>().FirstOrDefault();
                // The timer stops before answering, so only the next box is answered. A later box
                // needs another AnswerMessageBox call.
                if (f != null) { t.Stop(); f.DialogResult = dr; }
            };
            t.Start();
        }

        /// <summary>
        /// Adds a 104 server and one object per name given. InfoObjAdr1 counts up from 1 so that no
        /// two objects share an address: two names give the addresses 1 and 2. With no names it
        /// returns the bare server.
        /// </summary>
        CServer104 ServerWithObjects(params string[] aObjects)
        {
            CServer104 cServer = (CServer104)_fMain.AddStation(CGlobal.C_NODENAME_Server104);
            byte nAdr = 1;
            foreach (string sObj in aObjects)
                _fMain.AddObject(cServer, sObj).GetPropertyByName("InfoObjAdr1").gtyValue.sValue = (nAdr++).ToString();
            return cServer;
        }

        [Fact]
        public void Job1_StationsConnectionsObjects_AddOneAndManyAndDelete()
        {
            // Adds one station of each of the five kinds. The configuration root then holds them
            // in this order, and the index-based selections below rely on that order.
            foreach (string s in new[] { CGlobal.C_NODENAME_Server101, CGlobal.C_NODENAME_Server104, CGlobal.C_NODENAME_Client101, CGlobal.C_NODENAME_Client103, CGlobal.C_NODENAME_Client104 })
                Assert.NotNull(_fMain.AddStation(s));
            TreeNode tnConfig = _fMain.tvKonfig.Nodes[0];
            Assert.Equal(5, tnConfig.Nodes.Count);

            // AddConnection works on the selected node. Index 4 is the 104 client and index 3 the
            // 103 client, so the two connections are a 104 and a 103 connection.
            _fMain.tvKonfig.SelectedNode = tnConfig.Nodes[4];
            CTreeBase cConn104 = _fMain.AddConnection();
            Assert.IsType<CClientConnection104>(cConn104);
            _fMain.tvKonfig.SelectedNode = tnConfig.Nodes[3];
            Assert.IsType<CClientConnection103>(_fMain.AddConnection());

            // A server takes objects directly, while a client takes them through a connection. The
            // 103 object goes under the first connection of the 103 client.
            CTreeBase cObj = _fMain.AddObject(tnConfig.Nodes[0], "IObj01M_SP_NA");
            Assert.IsType<CObjectServer>(cObj);
            Assert.IsType<CObjectClient>(_fMain.AddObject(cConn104, "IObj45C_SC_NA"));
            CTreeBase c103 = _fMain.AddObject(tnConfig.Nodes[3].Nodes[0], "ASDU01_TimeTagged");
            Assert.IsType<CObjectClient103>(c103);

            // many at once: FormMultiObject copies the selected object with the next addresses
            _fMain.tvKonfig.SelectedNode = cObj;
            // With the server's first object selected and a count of 3, three copies are added
            // after it, so the server holds 4 objects. The original has address 1 and the copies
            // take the following addresses, so the fourth object has 4.
            FormMultiObject fMulti = new FormMultiObject(_fMain.tvKonfig);
            ((NumericUpDown)Field(fMulti, "tbxCount")).Value = 3;
            Click(fMulti, "Button_Click", "btnMain_Ok");
            Assert.Equal(4, tnConfig.Nodes[0].Nodes.Count);
            Assert.Equal("4", ((ITreeNode)tnConfig.Nodes[0].Nodes[3]).GetPropertyValueByName("InfoObjAdr1"));

            // FormMultiObject103 copies the 103 object with the next info numbers
            _fMain.tvKonfig.SelectedNode = c103;
            // The 103 copies take their info numbers from tbxTotal upward. With 7 and a count of
            // 2, the two nodes after c103 get 7 and 8.
            FormMultiObject103 fMulti103 = new FormMultiObject103(_fMain.tvKonfig);
            ((NumericUpDown)Field(fMulti103, "tbxTotal")).Value = 7;
            ((NumericUpDown)Field(fMulti103, "tbxCount")).Value = 2;
            Click(fMulti103, "Button_Click", "btnMain_Ok");
            Assert.Equal(new[] { "7", "8" }, c103.Parent.Nodes.Cast<ITreeNode>().Skip(1).Select(x => x.GetPropertyValueByName("InfoNumber")));

            // Deletes the second of the four server objects through the selected node, leaving 3.
            _fMain.tvKonfig.SelectedNode = tnConfig.Nodes[0].Nodes[1];
            _fMain.DeleteNode();
            Assert.Equal(3, tnConfig.Nodes[0].Nodes.Count);
        }
        [Fact]
        public void Job2_PropertyBox_TypeCheckRejectsOutOfRange_HelpButtonOpensHelp()
        {
            // ShowProperties builds the edit controls and links each property's gWindowsFormRef to
            // its control. The test types into those controls.
            CServer104 cServer = ServerWithObjects();
            _fMain.pbProperties.ShowProperties(cServer.Properties);
            CProperty cPort = cServer.GetPropertyByName("Port104");
            TextBox tbx = (TextBox)cPort.gWindowsFormRef;
            // The private leave handler checks and stores the typed value. It is invoked directly,
            // in place of moving focus out of a text box that is not on screen.
            MethodInfo miLeave = typeof(PropertyBox).GetMethod("Event_TextboxLeave", BindingFlags.NonPublic | BindingFlags.Instance);

            // 70000 is above the port limit of 65535, so the type check rejects it and the port
            // keeps its earlier value 2404. 2500 lies in range and is stored.
            tbx.Text = "70000";
            miLeave.Invoke(_fMain.pbProperties, new object[] { tbx, EventArgs.Empty });
            Assert.Equal("2404", cPort.gtyValue.sValue);
            tbx.Text = "2500";
            miLeave.Invoke(_fMain.pbProperties, new object[] { tbx, EventArgs.Empty });
            Assert.Equal("2500", cPort.gtyValue.sValue);

            // an address typed as "#1000" is split over both ASDU bytes and reaches the generated code
            tbx = (TextBox)cServer.GetPropertyByName("ASDUAdr1").gWindowsFormRef;
            // The typed "#1000" is spread over the two ASDU address bytes. Since 1000 = 3·256 +
            // 232, the high byte ASDUAdr2 becomes 3, and the generated code again holds the whole
            // address 1000.
            tbx.Text = "#1000";
            miLeave.Invoke(_fMain.pbProperties, new object[] { tbx, EventArgs.Empty });
            Assert.Equal("3", cServer.GetPropertyValueByName("ASDUAdr2"));
            Assert.True(_fMain.GenerateCode(Path.Combine(_sDir, "IEC60870.exp")));
            Assert.Contains("wAsduAdr := 1000", File.ReadAllText(Path.Combine(_sDir, "IEC60870.exp")));

            // so is an information object address, over its three bytes
            CTreeBase cObj = _fMain.AddObject(cServer, "IObj09M_ME_NA");
            _fMain.pbProperties.ShowProperties(cObj.Properties);
            tbx = (TextBox)cObj.GetPropertyByName("InfoObjAdr1").gWindowsFormRef;
            // The three address bytes are written low byte first. 70000 = 1·65536 + 17·256 + 112,
            // so they become 112, 17 and 1.
            tbx.Text = "#70000";
            miLeave.Invoke(_fMain.pbProperties, new object[] { tbx, EventArgs.Empty });
            Assert.Equal(new[] { "112", "17", "1" }, new[] { "InfoObjAdr1", "InfoObjAdr2", "InfoObjAdr3" }.Select(x => cObj.GetPropertyValueByName(x)));

            // the help buttons of a measured value open the hysteresis help with its texts and the archive help
            Form fHelp = ClickHelp(cObj, "HelpButtonHysterese");
            Assert.Equal(CGlobal.cLanguageModel.GetElementText("lblHelpHysterese_Desc"), fHelp.Controls["lblHelpHysterese_Desc"].Text);
            Assert.NotEqual("", fHelp.Controls["lblHelpHysterese_Desc"].Text);
            Assert.IsType<Help.FormHelp_Archive>(ClickHelp(cObj, "SignalPreprocessArchive_Help"));

            // those of 103 objects open the command feedback and the measured value help
            _fMain.tvKonfig.SelectedNode = _fMain.AddStation(CGlobal.C_NODENAME_Client103);
            // The connection is added under the selected 103 client. Its objects are therefore 103
            // objects, and their help buttons open the 103 help windows.
            CTreeBase cConn103 = _fMain.AddConnection();
            Assert.IsType<Help.FormHelp_103Feedback>(ClickHelp(_fMain.AddObject(cConn103, "ASDU20_Command"), "CtlState_Label"));
            Assert.IsType<Help.FormHelp_103MeasureValue>(ClickHelp(_fMain.AddObject(cConn103, "ASDU09_Measurands"), "HelpButtonDataProcess"));
        }

        /// <summary>
        /// Clicks the help button of a node's property as the user gives it and returns the help window it opened (closed again).
        /// </summary>
        Form ClickHelp(CTreeBase cNode, string sHelp)
        {
            // The help button control exists only after ShowProperties has built the controls for
            // this node. Find returns null for a missing property name, and the assertion stops
            // the test there.
            _fMain.pbProperties.ShowProperties(cNode.Properties);
            CProperty cHelp = cNode.Properties.Find(x => x.gsName == sHelp);
            Assert.NotNull(cHelp);
            Form fHelp = null;
            // The help window is modal, so it is looked up from a timer that ticks inside its
            // modal loop. Any open form from the help windows' namespace counts. It is closed at
            // once, which ends the modal loop and lets OnClick return.
            Timer t = new Timer { Interval = 50 };
            t.Tick += (s, e) =>
            {
                fHelp = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Namespace == typeof(Help.FormHelp_Archive).Namespace);
                if (fHelp != null) { t.Stop(); fHelp.Close(); }
            };
            t.Start();
            // PerformClick needs the window on screen
            typeof(Button).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(cHelp.gWindowsFormRef, new object[] { EventArgs.Empty });
            // Stops the timer in case no help window appeared. fHelp is then null, and the
            // caller's assertions fail.
            t.Stop();
            return fHelp;
        }

        [Fact]
        public void Job3_SaveAndOpenProject_XmlAndExp()
        {
            // Two objects and a changed port give values that can only come back from the saved
            // file.
            CServer104 cServer = ServerWithObjects("IObj01M_SP_NA", "IObj45C_SC_NA");
            cServer.GetPropertyByName("Port104").gtyValue.sValue = "2500";
            string sXml = Path.Combine(_sDir, "project.xml");
            _fMain.SaveProject(sXml);

            // NewProject empties the tree, so the nodes that follow can only come from the XML
            // file.
            _fMain.NewProject();
            _fMain.OpenProject(sXml);
            ITreeNode cLoaded = (ITreeNode)_fMain.tvKonfig.Nodes[0].Nodes[0];
            Assert.IsType<CServer104>(cLoaded);
            Assert.Equal("2500", cLoaded.GetPropertyValueByName("Port104"));
            Assert.Equal(2, ((TreeNode)cLoaded).Nodes.Count);

            // a file of another identifier is refused and the open project stays
            string sOther = Path.Combine(_sDir, "other.xml");
            // Writes a copy of the project whose identifier is replaced by a different one.
            // OpenProject must refuse it, log an error as the last message and leave the same
            // loaded node instance in the tree.
            File.WriteAllText(sOther, File.ReadAllText(sXml).Replace("BCAB5D0D-5CE5-406E-8736-146506C81871", "00000000-0000-0000-0000-000000000000"));
            _fMain.OpenProject(sOther);
            Assert.Same(cLoaded, _fMain.tvKonfig.Nodes[0].Nodes[0]);
            Assert.Equal(CGlobal.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CGlobal.qlMessageList.Last().eType);

            // The generated .exp can be opened as a project as well. The server's second object,
            // IObj45C_SC_NA, comes back in second place under it.
            string sExp = Path.Combine(_sDir, "project.exp");
            Assert.True(_fMain.GenerateCode(sExp));
            _fMain.NewProject();
            _fMain.OpenProject(sExp);
            Assert.Equal("IObj45C_SC_NA", ((ITreeNode)_fMain.tvKonfig.Nodes[0].Nodes[0].Nodes[1]).sNodeName);
        }

        [Fact]
        public void Job4_ImportModuleXml()
        {
            // A module list as an external tool writes it: a 104 server whose parameter at index 4
            // carries 7, with one object whose parameter at index 1 carries 12 and whose channel
            // names xAlarm, followed by a 101 server with the parameters 19 to 21.
            string sPath = Path.Combine(_sDir, "modules.xml");
            File.WriteAllText(sPath,
                "<CFGDLL_ProcessCommand><module type-name=\"IEC60870_Konfig\"><module-list>" +
                "<module type-name=\"IEC60870_Server104\"><common-properties><parameter-list>" +
                "<parameter index-in-parent=\"4\"><value>7</value></parameter></parameter-list></common-properties>" +
                "<module-list><module type-name=\"IEC60870ServerInfObj_01\"><common-properties><parameter-list>" +
                "<parameter index-in-parent=\"1\"><value>12</value></parameter></parameter-list></common-properties>" +
                "<module-list><channel index-in-parent=\"1\"><parameter-list><parameter a=\"x\" id=\"1\"><value>xAlarm</value></parameter>" +
                "</parameter-list></channel></module-list></module></module-list></module>" +
                "<module type-name=\"IEC60870_Server101\"><common-properties><parameter-list><parameter index-in-parent=\"19\"><value>11</value></parameter>" +
                "<parameter index-in-parent=\"20\"><value>22</value></parameter><parameter index-in-parent=\"21\"><value>33</value></parameter></parameter-list></common-properties></module>" +
                "</module-list></module></CFGDLL_ProcessCommand>");
            // The import maps parameters by their index in the parent. Index 4 of the 104 server
            // goes to ASDUAdr1, index 1 of the object to InfoObjAdr1, the channel value to SPI,
            // and indices 19, 20 and 21 of the 101 server to its three modem call number
            // properties.
            _fMain.ImportElreVia(sPath);
            ITreeNode cServer = (ITreeNode)_fMain.tvKonfig.Nodes[0].Nodes[0];
            Assert.IsType<CServer104>(cServer);
            Assert.Equal("7", cServer.GetPropertyValueByName("ASDUAdr1"));
            ITreeNode cObj = (ITreeNode)((TreeNode)cServer).Nodes[0];
            Assert.Equal("12", cObj.GetPropertyValueByName("InfoObjAdr1"));
            Assert.Equal("xAlarm", cObj.GetPropertyValueByName("SPI"));
            Assert.Equal(new[] { "11", "22", "33" }, new[] { "ModemCallNum1", "ModemCallNum2", "ModemCallNum3" }.Select(x => ((ITreeNode)_fMain.tvKonfig.Nodes[0].Nodes[1]).GetPropertyValueByName(x)));
        }

        [Fact]
        public void Job5_CsvExportImport_V2AndV1()
        {
            CServer104 cServer = ServerWithObjects("IObj01M_SP_NA", "IObj13M_ME_NC");
            cServer.Nodes[0].Text = cServer.Nodes[0].Text;
            ((ITreeNode)cServer.Nodes[0]).GetPropertyByName("SPI").gtyValue.sValue = "xIn1";
            ((ITreeNode)cServer.Nodes[1]).GetPropertyByName("RealFaktor").gtyValue.sValue = "2.5";
            // CSVExport writes the objects of the selected server, and the first line of the file
            // must start with the version tag V2.
            string sCsv = Path.Combine(_sDir, "objects.csv");
            _fMain.tvKonfig.SelectedNode = cServer;
            _fMain.CSVExport(sCsv);
            Assert.StartsWith("Version;V2", File.ReadAllLines(sCsv)[0]);

            // The export is imported into a second, empty server. Both answers to the question
            // give the same two objects there, with their SPI and RealFaktor values.
            CServer104 cServer2 = (CServer104)_fMain.AddStation(CGlobal.C_NODENAME_Server104);
            AnswerMessageBox(DialogResult.Yes);
            _fMain.CSVImport(sCsv);
            Assert.Equal(2, cServer2.Nodes.Count);
            Assert.Equal("xIn1", ((ITreeNode)cServer2.Nodes[0]).GetPropertyValueByName("SPI"));
            Assert.Equal("2.5", ((ITreeNode)cServer2.Nodes[1]).GetPropertyValueByName("RealFaktor"));

            // a V1 file: columns by position
            string sCsv1 = Path.Combine(_sDir, "objects_v1.csv");
            // A V1 file has a header line with version, class and culture, then a column line,
            // then values by position: type 1, address bytes 9, 0 and 0, a repeat time, and the
            // signal variable in the seventh column.
            File.WriteAllLines(sCsv1, new[] { "Version;V1.0.3;CServer104;en-US", "Type;Adr1;Adr2;Adr3;RepeatTime;Hysterese;Val1;Val2;OV;BL;SB;NT;IV",
                                              "1;9;0;0;t#0ms;;xV1In;;;;;;" });
            // Answered No, the import leaves just the one imported object, so the two objects from
            // the V2 import are replaced.
            AnswerMessageBox(DialogResult.No);
            _fMain.CSVImport(sCsv1);
            Assert.Single(cServer2.Nodes.Cast<TreeNode>());
            Assert.Equal("9", ((ITreeNode)cServer2.Nodes[0]).GetPropertyValueByName("InfoObjAdr1"));
            Assert.Equal("xV1In", ((ITreeNode)cServer2.Nodes[0]).GetPropertyValueByName("SPI"));
        }

        [Fact]
        public void Job6_PlausibilityCheck_MessageSelectsItsNode()
        {
            // The two objects start at addresses 1 and 2. Setting the second to 1 gives two
            // objects on the same address, which CheckProject must report.
            CServer104 cServer = ServerWithObjects("IObj01M_SP_NA", "IObj01M_SP_NA");
            ((ITreeNode)cServer.Nodes[1]).GetPropertyByName("InfoObjAdr1").gtyValue.sValue = "1";
            Assert.True(_fMain.CheckProject() > 0);

            // The check records the offending node with its message. The first message that
            // carries a node must point at one of the server's objects.
            CGlobal.stcMsgListEntry msg = CGlobal.qlMessageList.First(x => x.tnNode != null);
            Assert.Contains(msg.tnNode, cServer.Nodes.Cast<TreeNode>());

            // double click on the message in the status line selects the node
            Type t = typeof(uiStatusLine);
            // Init and UpdateDataGridview fill the status grid from the message queue. The row is
            // found by its message text in column 2 and made current, and the double click handler
            // must then select that message's node in the tree.
            t.GetMethod("Init", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(_fMain.uiStatus, null);
            t.GetMethod("UpdateDataGridview", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(_fMain.uiStatus, null);
            DataGridView dgv = (DataGridView)Field(_fMain.uiStatus, "dgvStatus");
            DataGridViewRow row = dgv.Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells[2].Value == msg.sMessage);
            dgv.CurrentCell = row.Cells[2];
            t.GetMethod("dgvStatus_DoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(_fMain.uiStatus, new object[] { dgv, EventArgs.Empty });
            Assert.Same(msg.tnNode, _fMain.tvKonfig.SelectedNode);
        }

        [Fact]
        public void Job7_GenerateCode_ExpWithServerComTaskAndTasks()
        {
            // TaskComm 2 is expected to give the server a com task program, a call of its exit
            // action and a task named IEC60870Task2 in the generated code.
            CServer104 cServer = ServerWithObjects("IObj01M_SP_NA");
            cServer.GetPropertyByName("TaskComm").gtyValue.sValue = "2";
            // clients without connections declare their arrays without an initialiser
            _fMain.AddStation(CGlobal.C_NODENAME_Client101);
            _fMain.AddStation(CGlobal.C_NODENAME_Client103);
            _fMain.AddStation(CGlobal.C_NODENAME_Client104);
            string sExp = Path.Combine(_sDir, "IEC60870.exp");
            Assert.True(_fMain.GenerateCode(sExp));
            string sCode = File.ReadAllText(sExp);
            Assert.Contains("PROGRAM IEC60870_ServerPRG_1_104", sCode);
            Assert.Contains("PROGRAM IEC60870_ComTaskPRG_1_104", sCode);
            Assert.Contains("IEC60870_ComTaskPRG_1_104.ExitAction();", sCode);
            Assert.Contains("TASK IEC60870Task2", sCode);
            Assert.Contains("Beginn of CFG export", sCode);
            Assert.Contains("OF IEC870_101SlaveConnectionFB;", sCode);
            Assert.Contains("OF IEC870_fbFUS103;", sCode);
            Assert.Contains("OF IEC870_104SlaveConnectionFB;", sCode);

            // a client's address byte in the hex form that the property box accepts
            _fMain.tvKonfig.SelectedNode = _fMain.AddStation(CGlobal.C_NODENAME_Client104);
            // The client object's first address byte is given as 16#0A, the hex form of 10, and
            // generation must still succeed.
            _fMain.AddObject(_fMain.AddConnection(), "IObj01M_SP_NA").GetPropertyByName("InfoObjAdr1").gtyValue.sValue = "16#0A";
            Assert.True(_fMain.GenerateCode(sExp));

            // an archive taken back leaves no pointer to its block in the program
            CTreeBase cMe = _fMain.AddObject(cServer, "IObj09M_ME_NA");
            cMe.GetPropertyByName("InfoObjAdr1").gtyValue.sValue = "2";
            // Choice 1 adds an archive block whose address is assigned to pFbArchivME. Going back
            // to 0 must remove every mention of the archive block from the regenerated code.
            cMe.GetPropertyByName("SignalPreprocessArchive_Choice").gtyValue.sValue = "1";
            Assert.True(_fMain.GenerateCode(sExp));
            Assert.Contains("pFbArchivME := ADR(fbArchivMe_", File.ReadAllText(sExp));
            cMe.GetPropertyByName("SignalPreprocessArchive_Choice").gtyValue.sValue = "0";
            Assert.True(_fMain.GenerateCode(sExp));
            Assert.DoesNotContain("fbArchivMe_", File.ReadAllText(sExp));
        }

        [Fact]
        public void Job8_HtmlReport()
        {
            CServer104 cServer = ServerWithObjects("IObj09M_ME_NA");
            ((ITreeNode)cServer.Nodes[0]).GetPropertyByName("InfoObjAdr1").gtyValue.sValue = "16#0A";
            string sHtml = Path.Combine(_sDir, "report.html");
            _fMain.CreateHTML(sHtml);
            string sReport = File.ReadAllText(sHtml);
            Assert.Contains("IEC 60870-5-104 Server", sReport);
            Assert.Contains("<td>09M_ME_NA</td>", sReport);
            Assert.Contains("<td>000-000-010</td>", sReport);
        }

        [Fact]
        public void Job9_DisplayOptionsKeptInIni_AndInfo()
        {
            // The form is not shown, so its Load handler is invoked directly. That handler fills
            // the check box from CIniFile.
            FormAnzeigeOptionen fOpt = new FormAnzeigeOptionen();
            typeof(FormAnzeigeOptionen).GetMethod("FormAnzeigeOptionen_Load", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(fOpt, new object[] { fOpt, EventArgs.Empty });
            ((CheckBox)Field(fOpt, "chkBoxAnzeigeOptionenKommentar")).Checked = !CIniFile.TreeViewComment;
            // The expected value is the flipped setting. The OK handler must copy it into
            // CIniFile.TreeViewComment.
            bool xExpected = !CIniFile.TreeViewComment;
            Click(fOpt, "btnFormAnzeigeOptionen_Ok_Click", "btnFormAnzeigeOptionen_Ok");
            CIniFile.WriteIni();
            // Overwrites the value in memory, so that only ReadIni can bring back the written
            // value.
            CIniFile.TreeViewComment = !xExpected;
            CIniFile.ReadIni();
            Assert.Equal(xExpected, CIniFile.TreeViewComment);

            FormInfo fInfo = new FormInfo();
            // Load fills the program name label from the language model, which the assertion
            // compares against.
            typeof(FormInfo).GetMethod("FormInfo_Load", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(fInfo, new object[] { fInfo, EventArgs.Empty });
            Assert.Equal(CGlobal.cLanguageModel.GetElementText("lblMain_Head"), ((Label)Field(fInfo, "lblFormInfo_PRGName")).Text);
        }
        /// <summary>
        /// Runs the IDE's end of the pipe (stubs/ElreViaPipe) with TMPDIR as the program's.
        /// </summary>
        string Pipe(string sCommand)
        {
            // Starts the stub beside the test binaries with the pipe name and the command. Its
            // standard output is the answer, trimmed of NUL, line ends and spaces, for example
            // "ok", "ack", "busy" or "code".
            ProcessStartInfo psi = new ProcessStartInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ElreViaPipe"), "IEC60870Pipe " + sCommand)
            { UseShellExecute = false, RedirectStandardOutput = true };
            // TMPDIR is set to the test folder, as it is for the configurator process, so both
            // ends use the same temporary location.
            psi.EnvironmentVariables["TMPDIR"] = _sDir;
            using (Process p = Process.Start(psi))
            {
                // All output is read before waiting for exit, so the stub cannot block on a full
                // output pipe.
                string sOut = p.StandardOutput.ReadToEnd().Trim('\0', '\n', '\r', ' ');
                p.WaitForExit();
                return sOut;
            }
        }

        [Fact]
        public void Job10_IdeLinkThroughPipe_OpenGencodeClose()
        {
            string sPrj = Path.Combine(_sDir, "prj");
            Directory.CreateDirectory(sPrj);
            ServerWithObjects("IObj01M_SP_NA");
            Assert.True(_fMain.GenerateCode(Path.Combine(sPrj, "IEC60870.exp")));
            // The server program line in the generated file is overwritten. When it reappears
            // later, that shows the file was written again.
            File.WriteAllText(Path.Combine(sPrj, "IEC60870.exp"), File.ReadAllText(Path.Combine(sPrj, "IEC60870.exp")).Replace("PROGRAM IEC60870_ServerPRG_1_104", "old"));
            // TargetSettings.xml carries a configuration id that picks the target. The
            // configurator must use it for generation and then delete the file.
            File.WriteAllText(Path.Combine(sPrj, "TargetSettings.xml"), "<target-settings><configuration-id>11960</configuration-id></target-settings>");

            // Starts the configurator under Mono with language, project folder and project name,
            // from the output folder where the executable lies. MONO_IOMAP=all makes Mono resolve
            // paths regardless of case and separator.
            ProcessStartInfo psi = new ProcessStartInfo("mono", "IEC60870_Konfigurator.exe en " + sPrj + " Project1")
            { UseShellExecute = false, WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory };
            psi.EnvironmentVariables["TMPDIR"] = _sDir;
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (Process pConfigurator = Process.Start(psi))
            {
                try
                {
                    // gencode, then the status as soon as it is code, or after that many polls
                    Func<int, string> fGencode = iPolls =>
                    {
                        // Each gencode must be acknowledged with ack. Status is then polled every
                        // 200 ms until it reads code or iPolls polls are spent, so 50 polls wait
                        // about 10 s and 10 polls about 2 s.
                        Assert.Equal("ack", Pipe("gencode"));
                        string sStatus = "";
                        for (int i = 0; i < iPolls && sStatus != "code"; i++)
                        {
                            Thread.Sleep(200);
                            sStatus = Pipe("status");
                        }
                        return sStatus;
                    };
                    // open points the running configurator at the project folder, and it reads the
                    // project from the .exp there.
                    Assert.Equal("ok", Pipe("open " + sPrj));
                    Assert.Equal("code", fGencode(50));
                    // the project read from the .exp was generated again, for the target of TargetSettings.xml
                    string sCode = File.ReadAllText(Path.Combine(sPrj, "IEC60870.exp"));
                    Assert.Contains("PROGRAM IEC60870_ServerPRG_1_104", sCode);
                    // The code must name the target enum value selected by TargetSettings.xml.
                    Assert.Contains("ENUM870_TARGET_PFC200", sCode);
                    Assert.False(File.Exists(Path.Combine(sPrj, "TargetSettings.xml")));

                    // gencode into a folder that doesn't exist writes nothing and never answers code
                    string sMissing = Path.Combine(_sDir, "missing");
                    // After open on a folder that does not exist, status must still read busy
                    // after ten polls, and the folder must not be created.
                    Assert.Equal("ok", Pipe("open " + sMissing));
                    Assert.Equal("busy", fGencode(10));
                    Assert.False(Directory.Exists(sMissing));
                    // close must end the configurator within 20 s. The finally kills it if it is
                    // still running, so no process outlives the test.
                    Assert.Equal("ok", Pipe("close"));
                    Assert.True(pConfigurator.WaitForExit(20000));
                }
                finally
                {
                    if (!pConfigurator.HasExited)
                        pConfigurator.Kill();
                }
            }
        }
        [Fact]
        public void CsvImport_FileOfOtherObjectClass_IsRefused()
        {
            // A file exported from a server holds server objects. Importing it into a 104 client
            // connection must add nothing and log exactly one error, so the queue is cleared just
            // before the import.
            CServer104 cServer = ServerWithObjects("IObj01M_SP_NA");
            string sCsv = Path.Combine(_sDir, "server.csv");
            _fMain.tvKonfig.SelectedNode = cServer;
            _fMain.CSVExport(sCsv);

            _fMain.tvKonfig.SelectedNode = _fMain.AddStation(CGlobal.C_NODENAME_Client104);
            CTreeBase cConn = _fMain.AddConnection();
            CGlobal.qlMessageList.Clear();
            _fMain.CSVImport(sCsv);
            Assert.Empty(cConn.Nodes);
            Assert.Equal(CGlobal.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CGlobal.qlMessageList.Single().eType);

            // a V1 file of another class leaves the points in place that it was to replace
            File.WriteAllLines(sCsv, new[] { "Version;V1.0.3;CClientConnection104;en-US", "Type;Adr1", "1;9" });
            // A V1 file naming the connection class is imported into the server and the question
            // answered No. The server's one object must stay in place.
            _fMain.tvKonfig.SelectedNode = cServer;
            AnswerMessageBox(DialogResult.No);
            _fMain.CSVImport(sCsv);
            Assert.Single(cServer.Nodes.Cast<TreeNode>());
        }

        [Fact]
        public void Server104_TwoServersOnOnePort_IsAFault_OtherPortIsNot()
        {
            // Two servers with default settings share a port, which the check must report. Moving
            // the second to 2405 clears it.
            CServer104 cFirst = ServerWithObjects();
            CServer104 cSecond = ServerWithObjects();
            Assert.True(_fMain.CheckProject() > 0);
            cSecond.GetPropertyByName("Port104").gtyValue.sValue = "2405";
            Assert.Equal(0, _fMain.CheckProject());
            // on one port other bind addresses are no fault, whatever a server on another port binds
            CServer104 cThird = ServerWithObjects();
            // All three servers bind to a chosen address, and the first binds 127.0.0.2. The first
            // and third still share a port, but on different bind addresses, and the second is on
            // its own port, so the check must find nothing.
            foreach (CServer104 c in new[] { cFirst, cSecond, cThird })
                c.GetPropertyByName("BindIP").gtyValue.sValue = "1";
            cFirst.GetPropertyByName("BindIP_Addr").gtyValue.sValue = "127.0.0.2";
            Assert.Equal(0, _fMain.CheckProject());
        }
    }
}
