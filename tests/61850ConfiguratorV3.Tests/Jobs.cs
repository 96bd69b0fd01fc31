/*
 * These tests drive the configurator's main window and dialogs without showing them, reaching
 * their private controls and event handlers through reflection. Each test builds a server project
 * with a logical device and a GGIO through the server tab, then exercises project XML, SCL export
 * and import, the HTML report, help and options dialogs and an external pipe program. The window
 * and the CGlobal projects are static, so tests see what earlier tests left behind. ServerWithGGIO
 * reuses an existing GGIO rather than adding a second one.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using _61850ConfiguratorV3.Engine;
using _61850ConfiguratorV3.GUI;
using _61850ConfiguratorV3.GUI.UserInterface;
using _61850ConfiguratorV3.IEC61850.Class;
using _61850ConfiguratorV3.IEC61850.Class.Basic;
using Xunit;

namespace _61850ConfiguratorV3.Tests
{
    /// <summary>
    /// The main window as the program builds it (not shown: its Load ends the run without a licence).
    /// </summary>
    internal static class App
    {
        /// <summary>
        /// Created on first access and then shared by every test in the process until Forget clears
        /// it.
        /// </summary>
        static MainForm _form;
        internal static MainForm Form
        {
            get
            {
                if (_form == null)
                {
                    // The language is set first, so it is already fixed while the window is
                    // constructed.
                    CGlobal.sCurrentLanguage = "en";
                    _form = new MainForm();
                    // Forces the window's handles to be created without calling Show.
                    _form.CreateControl();
                }
                return _form;
            }
        }
        /// <summary>After the window closed: the next test gets a new one, with empty projects as at a new start.</summary>
        internal static void Forget()
        {
            // Only the reference is dropped; the old window is not disposed here.
            _form = null;
            CGlobal.cServerProject.Clear();
            CGlobal.cClientProject.Clear();
            CGlobal.cSubscriberProject.Clear();
        }
        /// <summary>
        /// GetField returns null for an unknown name, so a misspelled name ends in a
        /// NullReferenceException. Private fields declared on a base class are not found with these
        /// flags.
        /// </summary>
        public static T Field<T>(object o, string sName) =>
            (T)o.GetType().GetField(sName, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).GetValue(o);
        /// <summary>
        /// Exceptions thrown by the invoked method arrive wrapped in a TargetInvocationException.
        /// An overloaded name makes GetMethod throw AmbiguousMatchException.
        /// </summary>
        public static void Call(object o, string sName, params object[] args) =>
            o.GetType().GetMethod(sName, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).Invoke(o, args);
        /// <summary>
        /// The main window's status box, passed to every load and save call.
        /// </summary>
        internal static uiStatusBox Status => Field<uiStatusBox>(Form, "uiStatusBoxMain");
        /// <summary>
        /// The GUID in "N" form (32 hex digits) makes each path unique, so repeated runs never
        /// collide; the files are not deleted.
        /// </summary>
        public static string Temp(string sName) => Path.Combine(Path.GetTempPath(), "t010_" + Guid.NewGuid().ToString("N") + "_" + sName);

        /// <summary>Server tab: picks sChoose in the catalogue tree under the selected project node and clicks Add.</summary>
        internal static IBaseElement AddOnServerTab(IBaseElement iParent, Func<TreeNode, bool> choose)
        {
            // Imitates the user: select the parent in the project tree, pick an entry in the
            // catalogue tree, press Add.
            uiServer ui = Field<uiServer>(Form, "uiServer");
            TreeView tvProject = Field<TreeView>(ui, "tvProject");
            TreeView tvChoosing = Field<TreeView>(ui, "tvChoosing");
            // Nodes are matched by reference to the element stored in Tag.
            tvProject.SelectedNode = Find(tvProject.Nodes, n => n.Tag == iParent);
            Assert.NotNull(tvProject.SelectedNode);
            // The handler receives null event args, so it has to work from SelectedNode rather
            // than from its TreeViewEventArgs.
            Call(ui, "tvProject_AfterSelect", tvProject, null);
            // The catalogue is searched only after the handler has run for the new selection.
            TreeNode tnChoice = Find(tvChoosing.Nodes, choose);
            Assert.NotNull(tnChoice);
            tvChoosing.SelectedNode = tnChoice;
            // Add is expected to append at the end: with 10 elements before and 3 appended,
            // Skip(10) yields the new element at index 10. Null if nothing was added.
            int iBefore = CGlobal.cServerProject.Count;
            Call(ui, "Button_Click", Field<Button>(ui, "btnServer_Add"), EventArgs.Empty);
            return CGlobal.cServerProject.Skip(iBefore).FirstOrDefault();
        }
        /// <summary>A server with one device and a GGIO, added through the server tab once.</summary>
        internal static CLogicalNode ServerWithGGIO()
        {
            MainForm form = Form;
            // Matched by description, newest last, so a GGIO from an earlier test is returned
            // without adding anything.
            CLogicalNode ggio = CGlobal.cServerProject.OfType<CLogicalNode>().LastOrDefault(x => x.Description == "Generic process I/O");
            if (ggio != null) return ggio;
            // The server is the element with no parent; First throws if there is none.
            IBaseElement server = CGlobal.cServerProject.First(x => x.IDParent == Guid.Empty);
            IBaseElement device = AddOnServerTab(server, tn => tn.Tag is CLogicalDevice);
            Assert.IsType<CLogicalDevice>(device);
            AddOnServerTab(device, tn => tn.Tag is CLogicalNode && ((CLogicalNode)tn.Tag).Name == "GGIO");
            return CGlobal.cServerProject.OfType<CLogicalNode>().Last(x => x.Description == "Generic process I/O");
        }
        /// <summary>
        /// Depth-first, pre-order: a node is tested before its children and the first match wins;
        /// null if nothing matches.
        /// </summary>
        public static TreeNode Find(TreeNodeCollection nodes, Func<TreeNode, bool> f)
        {
            foreach (TreeNode tn in nodes)
            {
                if (f(tn)) return tn;
                TreeNode r = Find(tn.Nodes, f);
                if (r != null) return r;
            }
            return null;
        }
    }

    /// <summary>
    /// xUnit runs tests of one collection one after another, which the shared static window and
    /// projects require.
    /// </summary>
    [Collection("CGlobal")]
    public class Jobs
    {
        [Fact]
        public void ServerTab_AddDeviceAndNode_ThenSaveAndReadProjectXml()
        {
            MainForm form = App.Form;
            CLogicalNode ggio = App.ServerWithGGIO();
            // Adding the GGIO also brought its data objects as children.
            Assert.Contains(CGlobal.cServerProject, x => x.IDParent == ggio.ID && x is CDataObject);

            // SaveXML builds the document in memory; it reaches disk only through
            // SaveXMLFile.Save.
            CAsyncLoadSave cSave = new CAsyncLoadSave();
            cSave.SaveXML(App.Status, form);
            string sFile = App.Temp("project.xml");
            cSave.SaveXMLFile.Save(sFile);
            Assert.Contains("GGIO", File.ReadAllText(sFile));

            int iCount = CGlobal.cServerProject.Count;
            CAsyncLoadSave cLoad = new CAsyncLoadSave();
            cLoad.LoadXML(App.Status, sFile, form);
            Assert.True(cLoad.LoadValid);
            // A task this version does not know is skipped, not an aborted import.
            var doc = new System.Xml.XmlDocument(); doc.Load(sFile);
            ((System.Xml.XmlElement)doc.SelectSingleNode("//Task")).SetAttribute("Name", "OldTask"); doc.Save(sFile);
            // Loads into the same loader a second time. doc still holds the renamed task, so the
            // report file written next contains "OldTask" as well.
            cLoad.LoadXML(App.Status, sFile, form);
            Assert.True(cLoad.LoadValid);
            // A report whose trigger options hold three flags still loads.
            XmlElement report = (XmlElement)doc.SelectSingleNode("//Server//CLogicalNode").AppendChild(doc.CreateElement("CReport"));
            // Goes under the first CLogicalNode below Server in document order, which need not be
            // the GGIO; Val holds three pipe-separated flags.
            report.SetAttribute("Name", "rcb");
            XmlElement trgOps = (XmlElement)report.AppendChild(doc.CreateElement("PropertyInternal"));
            trgOps.SetAttribute("Name", "TriggerOption");
            trgOps.SetAttribute("Val", "True|True|True");
            // A separate file, so sFile keeps the project without the report.
            string sReportFile = App.Temp("report.xml");
            doc.Save(sReportFile);
            cLoad.LoadXML(App.Status, sReportFile, form);
            Assert.True(cLoad.LoadValid);
            Assert.Contains(CGlobal.cServerProject, x => x is CReport && x.Name == "rcb");
            // sFile, which has no CReport, is loaded again before the tabs are refreshed.
            cLoad.LoadXML(App.Status, sFile, form);
            // The tabs show the loaded project, as Open does after the load.
            App.Field<uiServer>(form, "uiServer").ShowConfiguration();
            App.Field<uiClient>(form, "uiClient").ShowConfiguration();
            App.Field<uiSubscriber>(form, "uiSubscriber").ShowConfiguration();
        }
    
        [Fact]
        public void SaveServerAsIcd_ThenImportItOnTheServerTab()
        {
            MainForm form = App.Form;
            App.ServerWithGGIO();
            string sIcd = App.Temp("server.icd");
            // Writes the server project as SCL; the checks need an IED element and a GGIO logical
            // node in the text.
            new CAsyncLoadSave().SaveSCL_Client(App.Status, sIcd, form);
            string sText = File.ReadAllText(sIcd);
            Assert.Contains("<IED", sText);
            Assert.Contains("lnClass=\"GGIO\"", sText);

            CAsyncLoadSave cLoad = new CAsyncLoadSave();
            cLoad.LoadSCL_ServerOverview(App.Status, sIcd, form);
            Assert.True(cLoad.LoadValid);
            Assert.Contains(cLoad.SCLImportServer.ImportedProject, x => x is CServer);

            // The import dialog's OK replaces the server project with the checked server.
            string sEdition = CGlobal.sServerEdition;
            // The current server edition is compared with the dialog's ImportedEdition after OK.
            FormImport formImport = new FormImport(CGlobal.ENUM_61850_TARGET.Server, cLoad.SCLImportServer, sIcd);
            formImport.ShowConfiguration(!cLoad.LoadValid);
            // Checking the first root node selects the server to take over.
            App.Field<TreeView>(formImport, "tvProject").Nodes[0].Checked = true;
            App.Call(formImport, "Button_Click", App.Field<Button>(formImport, "btnOk"), EventArgs.Empty);
            Assert.Equal(DialogResult.OK, formImport.DialogResult);
            Assert.Equal(sEdition, formImport.ImportedEdition);
            // Single fails if a second GGIO exists, so the project was replaced, not extended.
            CLogicalNode ggio = Assert.Single(CGlobal.cServerProject.OfType<CLogicalNode>(), x => x.Name == "GGIO");
            Assert.Contains(CGlobal.cServerProject, x => x.IDParent == ggio.ID && x.Name == "Ind1");
            App.Field<uiServer>(form, "uiServer").ShowConfiguration();

            // LLN0 with a GOOSE block that has no data set yet: the SCL file is still written, datSet left empty.
            IBaseElement[] aBefore = CGlobal.cServerProject.ToArray();
            // The device is found by walking up from the GGIO.
            IBaseElement device = CGlobal.cServerProject.GetParentByType(ggio.ID, typeof(CLogicalDevice));
            App.AddOnServerTab(device, tn => tn.Tag is CLogicalNode && ((CLogicalNode)tn.Tag).Name == "LLN0");
            // Single throws unless exactly one LLN0 sits under this device.
            IBaseElement lln0 = CGlobal.cServerProject.OfType<CLogicalNode>().Single(x => x.IDParent == device.ID && x.IsLLN0);
            IBaseElement gooseFolder = CGlobal.cServerProject.First(x => x.IDParent == lln0.ID && x is CFolderGoose);
            // The folder is expanded on the tab before AddOnServerTab searches the project tree
            // for it.
            App.Field<uiServer>(form, "uiServer").ExpandNode(gooseFolder.ID);
            App.AddOnServerTab(gooseFolder, tn => tn.Tag is CGoose);
            string sIcd2 = App.Temp("goose.icd");
            Func<bool> fBox = JobsServer.AnswerBox(DialogResult.OK);
            // Exported directly with a progress callback that does nothing.
            new IEC61850.SCL.Server.CsclExport { uiStatusBoxMain = App.Status }.Export(CGlobal.cServerProject, sIcd2, s => { });
            Assert.False(fBox());
            XNamespace ns = "http://www.iec.ch/61850/2003/SCL";
            XDocument scl = XDocument.Load(sIcd2);
            // Casting a missing attribute gives null, so this demands a datSet attribute present
            // and empty, and exactly one GSEControl.
            Assert.Equal("", (string)scl.Descendants(ns + "GSEControl").Single().Attribute("datSet"));

            // A data set entry without doName (the schema allows it) is left out; the import goes on.
            scl.Descendants(ns + "LN0").Single().AddFirst(new XElement(ns + "DataSet", new XAttribute("name", "DS1"), new XElement(ns + "FCDA",
                new XAttribute("ldInst", device.Name), new XAttribute("lnClass", "GGIO"), new XAttribute("lnInst", "1"), new XAttribute("fc", "ST"))));
            scl.Save(sIcd2);
            // Imported directly, bypassing the loader and the dialog.
            var cImport = new IEC61850.SCL.Server.CsclImport();
            cImport.ImportServer(sIcd2, CGlobal.ENUM_61850_TARGET.Server, null, CGlobal.cServerProject.GetServer());
            Assert.Contains(cImport.ImportedProject, x => x is CGoose);
            // DS1 has only the entry without doName, so no CDataSetEntry may appear at all.
            Assert.DoesNotContain(cImport.ImportedProject, x => x is CDataSetEntry);
            // Removes by reference every element added since aBefore (LLN0, GOOSE and their
            // children), so later tests see the project as it was after the import.
            CGlobal.cServerProject.RemoveAll(x => !aBefore.Contains(x));
            App.Field<uiServer>(form, "uiServer").ShowConfiguration();
        }

        [Fact]
        public void HtmlReport_IsWrittenForTheServerProject()
        {
            App.ServerWithGGIO();
            string sFile = App.Temp("IEC61850Report.html");
            new CHTMLGenerator().Generate(CGlobal.cServerProject, sFile);
            string sText = File.ReadAllText(sFile);
            // Lower-cased so "<HTML" also passes.
            Assert.Contains("<html", sText.ToLower());
            Assert.Contains("GGIO", sText);
        }
    
        static string Pipe(params string[] args)
        {
            // Runs ElreViaPipe from the test output folder with IEC61850V3Pipe as first argument;
            // args are joined by spaces without quoting, so an argument containing a space is
            // split.
            var psi = new System.Diagnostics.ProcessStartInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ElreViaPipe"), "IEC61850V3Pipe " + string.Join(" ", args))
            { UseShellExecute = false, RedirectStandardOutput = true };
            using (var p = System.Diagnostics.Process.Start(psi))
            {
                // Output is read to the end before waiting, so the child cannot block on a full
                // output pipe; it has 20 seconds to exit with code 0.
                string sOut = p.StandardOutput.ReadToEnd();
                Assert.True(p.WaitForExit(20000));
                Assert.Equal(0, p.ExitCode);
                return sOut.Trim();
            }
        }

        [Fact]
        public void IdePipe_AnswersImportOkAndStatus()
        {
            // The window exists before the pipe calls; importok is answered with "ack", a
            // following status with "busy".
            MainForm form = App.Form;
            Assert.Equal("ack", Pipe("importok"));
            Assert.Equal("busy", Pipe("status"));
        }
    
        [Fact]
        public void ClientTab_OpenScl_ShowsTheServerInTheImportDialog()
        {
            MainForm form = App.Form;
            App.ServerWithGGIO();
            string sIcd = App.Temp("client.icd");
            // The same SCL export as the server test, read back here as a client overview.
            new CAsyncLoadSave().SaveSCL_Client(App.Status, sIcd, form);

            CAsyncLoadSave cLoad = new CAsyncLoadSave();
            cLoad.LoadSCL_ClientOverview(App.Status, sIcd, form);
            Assert.True(cLoad.LoadValid);
            FormImport formImport = new FormImport(CGlobal.ENUM_61850_TARGET.Client, cLoad.SCLImportClient, sIcd);
            formImport.ShowConfiguration(!cLoad.LoadValid);
            TreeView tv = App.Field<TreeView>(formImport, "tvProject");
            Assert.NotEmpty(tv.Nodes);
        }

        [Fact]
        public void HelpDialogs_ShowTheirTextsFromThePropertyFile()
        {
            MainForm form = App.Form;
            var help = new _61850ConfiguratorV3.GUI.Help.FormHelp_DISignal();
            // Each label shows the language text stored under its own name as key.
            Assert.Equal(CLanguageModel.GetText("lblHelpDISignal_Desc"), App.Field<Label>(help, "lblHelpDISignal_Desc").Text);
            Assert.NotEqual("", help.Text);
            var hyst = new _61850ConfiguratorV3.GUI.Help.FormHelp_Hysterese();
            Assert.Equal(CLanguageModel.GetText("lblHelpHysterese_Desc"), App.Field<Label>(hyst, "lblHelpHysterese_Desc").Text);
        }
    
        [Fact]
        public void Options_Ok_StoresTaskPrioritiesAndIntervals()
        {
            MainForm form = App.Form;
            FormOptions dlg = new FormOptions();
            NumericUpDown numClient = App.Field<NumericUpDown>(dlg, "numFormParameter_ClientPrio");
            NumericUpDown numServer = App.Field<NumericUpDown>(dlg, "numFormParameter_ServerPrio");
            NumericUpDown numSubs = App.Field<NumericUpDown>(dlg, "numFormParameter_SubscriberPrio");
            // The first whole number between Minimum and Maximum that no priority uses yet, e.g.
            // range 1..10 with client 1, subscriber 2, server 3 gives 4. First throws if no free
            // value remains.
            decimal dNew = Enumerable.Range((int)numServer.Minimum, (int)(numServer.Maximum - numServer.Minimum) + 1)
                .Select(i => (decimal)i).First(d => d != numClient.Value && d != numSubs.Value && d != numServer.Value);
            numServer.Value = dNew;
            // The interval is written as a T# duration literal.
            App.Field<TextBox>(dlg, "tbxFormParameter_ServerInterval").Text = "T#20ms";
            App.Call(dlg, "btnOk_Click", App.Field<Button>(dlg, "btnOk"), EventArgs.Empty);
            // List.Find returns null when no task is named Server, which turns into a
            // NullReferenceException here.
            Assert.Equal((int)dNew, CGlobal.ListOfTasks.Find(x => x.Name == "Server").Priority);
            Assert.Equal("T#20ms", CGlobal.ListOfTasks.Find(x => x.Name == "Server").Interval);
        }
    }
}
