/*
 * Runs browse and update end to end against a separate IED process, started from an ICD file and
 * listening on loopback port 102, and checks the project objects, tree nodes and exported SCL they
 * produce. StartIed launches that process and waits for its first output line. Browse fills
 * FormBrowse's private controls by reflection, clicks Browse and pumps messages until the button
 * is enabled again. The update tests drive the modal dialogs with Windows Forms timers. The tests
 * share static CGlobal state, including cClientProject, which they clear and refill themselves.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using _61850ConfiguratorV3.Browsing;
using _61850ConfiguratorV3.Engine;
using _61850ConfiguratorV3.GUI;
using _61850ConfiguratorV3.GUI.UserInterface;
using _61850ConfiguratorV3.IEC61850;
using _61850ConfiguratorV3.IEC61850.Class;
using _61850ConfiguratorV3.IEC61850.Class.Basic;
using Xunit;

namespace _61850ConfiguratorV3.Tests
{
    /// <summary>
    /// Browse and update against the stand-in IED (stubs/Ied61850) on 127.0.0.1:102, the port the browser connects to.
    /// One class, so its tests never run at the same time.
    /// </summary>
    [Collection("CGlobal")]
    public class BrowseTests
    {
        /// <summary>
        /// Trimmed of its trailing separator so that DirectoryInfo.Parent in StartIed names the
        /// folder one level above the output directory.
        /// </summary>
        static string Here { get { return AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar); } }

        static Process StartIed(string icd)
        {
            icd = Path.Combine(Here, "Browse", icd);
            // For an output directory such as bin/Debug/net48, this gives "Debug", so the IED
            // executable is taken from the same build configuration.
            string config = new DirectoryInfo(Here).Parent.Name;
            // Five levels up from the output directory (net48, Debug, bin, the test project,
            // tests) reaches the folder that holds both tests and stubs.
            string exe = Path.GetFullPath(Path.Combine(Here, "..", "..", "..", "..", "..", "stubs", "Ied61850", "bin", config, "net48", "Ied61850.exe"));
            // Standard output is redirected so that the first line the IED prints can be read
            // below. The ICD path and port 102 are passed as arguments, together with this test
            // process's ID.
            var p = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" \"" + icd + "\" 102 " + Process.GetCurrentProcess().Id)
            { UseShellExecute = false, RedirectStandardOutput = true });
            // ReadLine blocks until the IED writes its first line, so no test connects before the
            // server has reported itself. If the process exits first, the line is null and the
            // assertion fails.
            string line = p.StandardOutput.ReadLine();
            Assert.StartsWith("Ied61850:", line);
            return p;
        }

        static void Stop(Process ied)
        {
            // Waiting for exit after Kill frees port 102 before the next test starts a server or
            // opens its own listener.
            ied.Kill();
            ied.WaitForExit();
        }

        static T Field<T>(object o, string name)
        {
            // Reads a private instance field by name. A wrong name makes GetField return null and
            // the call throw, and a wrong T throws on the cast.
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        /// <summary>Types the address into FormBrowse, clicks Browse and pumps messages until the browse ends.</summary>
        static FormBrowse Browse(List<string> messages)
        {
            // Created only when none exists, so a list set by an earlier test stays in use.
            CGlobal.ilMainImageList = CGlobal.ilMainImageList ?? new ImageList();
            // The models are read once per test process; an empty language list is taken to mean
            // they are not loaded yet.
            if (CPropertyModel._lSupportedLanguages.Count == 0)
            {
                CPropertyModel.ReadPropertyModel();
                C61850Model.Read61850Model();
            }
            var form = new FormBrowse();
            form.Show();
            // Subscribed before the click so every message of the browse is captured as "<type>
            // <text>", the form the tests match, for example with "ENUM_MSG_ERROR ".
            Field<uiStatusBox>(form, "uiStatusBox").EventNewStatusMessage += m => messages.Add(m.eType + " " + m.sMessage);
            Field<ComboBox>(form, "cobxBrowse_ServerIP").Text = "127.0.0.1";
            var browse = Field<Button>(form, "btnBrowse_Browse");
            browse.PerformClick();
            // The button is disabled while a browse runs, so its re-enabling is taken as the
            // browse's end.
            Assert.False(browse.Enabled);
            var until = DateTime.Now.AddSeconds(40);
            // Application.DoEvents lets the form process its messages while the test waits,
            // checking every 20 ms for at most 40 s.
            while (!browse.Enabled && DateTime.Now < until)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            Assert.True(browse.Enabled, "browse did not end");
            return form;
        }

        [Fact]
        public void Browse_BuildsClientProjectFromServer()
        {
            var ied = StartIed("ied1.icd");
            try
            {
                var messages = new List<string>();
                var form = Browse(messages);
                var tree = Field<TreeView>(form, "tvProject");
                // The project is read only after OK, the same step a user takes to accept the
                // browse.
                Field<Button>(form, "btnOk").PerformClick();
                var project = form.BrowsedProject;

                Assert.Equal("IED1", project.GetServer().Name);
                // Sorted so the check does not depend on the order of the project's elements.
                Assert.Equal(new[] { "LD0", "PROT" }, project.OfType<CLogicalDevice>().Select(x => x.Name).OrderBy(x => x));
                // Single throws unless exactly one buffered report control block was browsed.
                var report = project.OfType<CReport>().Single(x => x.Buffered);
                Assert.Equal("brcb", report.Name);
                Assert.Equal(2, report.InstanceCount);
                Assert.Equal("DS1", report.DataSet);
                Assert.Equal("IED1LD0/LLN0$BR$brcb", report.ReportID);
                var goose = project.OfType<CGoose>().Single();
                Assert.Equal("IED1_GOOSE1", goose.AppID);
                Assert.Equal(2, project.OfType<CDataSetEntry>().Count());
                Assert.Equal("IED1", tree.Nodes[0].Text);
                // Save as SCL, as the form's Save button does after its file dialog
                string file = Path.Combine(Path.GetTempPath(), "browse_" + Guid.NewGuid().ToString("N") + ".icd");
                // The export is given the form's status box so its messages go where the browse's
                // messages went.
                new _61850ConfiguratorV3.IEC61850.SCL.Client.CsclExport { uiStatusBoxMain = Field<uiStatusBox>(form, "uiStatusBox") }.Export(project, project[0], file);
                var scl = XDocument.Load(file);
                // Deleted right after loading, so a failing assertion below leaves no temporary
                // file behind.
                File.Delete(file);
                // Compared without sorting, so the exported LDevice elements must come in the
                // order LD0, PROT.
                Assert.Equal(new[] { "LD0", "PROT" }, scl.Descendants().Where(x => x.Name.LocalName == "LDevice").Select(x => (string)x.Attribute("inst")));
                Assert.Contains(scl.Descendants().Where(x => x.Name.LocalName == "ReportControl"), x => (string)x.Attribute("name") == "brcb");
            }
            finally
            {
                Stop(ied);
            }
        }
    
        [Fact]
        public void TypeDescription_PackedStructureAndArrayOfAnObject()
        {
            var messages = new List<string>();
            // The same model setup as Browse. The form is never shown, and no connection is made.
            CGlobal.ilMainImageList = CGlobal.ilMainImageList ?? new ImageList();
            if (CPropertyModel._lSupportedLanguages.Count == 0)
            {
                CPropertyModel.ReadPropertyModel();
                C61850Model.Read61850Model();
            }
            using (var form = new FormBrowse())
            {
                var status = Field<uiStatusBox>(form, "uiStatusBox");
                status.EventNewStatusMessage += m => messages.Add(m.eType + " " + m.sMessage);
                // A hand-built tree: server IED1, device LD0, data object Ind with attribute
                // stVal, and data object Arr with no children.
                var project = new C61850Project();
                var server = new CServer { Name = "IED1" };
                // Properties for the client target are created before SetProperty sets one of
                // them.
                server.GetMyProperties(CGlobal.ENUM_61850_TARGET.Client);
                server.SetProperty("ServerELREVIAName", "IED1");
                // Guid.Empty as the parent makes the server a root element.
                project.AddElement(Guid.Empty, server);
                var device = new CLogicalDevice { Name = "LD0" };
                project.AddElement(server, device);
                var ind = new CDataObject { Name = "Ind" };
                project.AddElement(device, ind);
                var stVal = new CDataAttribute { Name = "stVal" };
                project.AddElement(ind, stVal);
                var arr = new CDataObject { Name = "Arr" };
                project.AddElement(device, arr);
                // Ind: a structure with packed FALSE before its components { stVal boolean }
                var job = new _61850ConfiguratorV3.Browsing.Engine.Service.CGetVariableAccessAttributes { DeviceName = "LD0", ItemToGet = ind, Project = project, uiStatusBox = status };
                // Response is fed raw reply bytes directly, with no connection. The test checks
                // only that stVal's basic type is taken from them.
                job.Response(new List<byte> { 0x80, 1, 0, 0xA2, 0x14, 0xA2, 0x12, 0x80, 1, 0, 0xA1, 0x0D, 0x30, 0x0B, 0x80, 5, (byte)'s', (byte)'t', (byte)'V', (byte)'a', (byte)'l', 0xA1, 2, 0x83, 0 });
                Assert.Equal("BOOLEAN", stVal.BasicType);
                // Arr, a data object, described as an array of booleans: an error, the browse goes on
                job = new _61850ConfiguratorV3.Browsing.Engine.Service.CGetVariableAccessAttributes { DeviceName = "LD0", ItemToGet = arr, Project = project, uiStatusBox = status };
                job.Response(new List<byte> { 0x80, 1, 0, 0xA2, 0x09, 0xA1, 0x07, 0x81, 1, 2, 0xA2, 2, 0x83, 0 });
                // The job still ends RECEIVED while an error message is posted, so one unusable
                // description does not stop the browse.
                Assert.Equal(_61850ConfiguratorV3.Browsing.Engine.Service.CServiceBase.ENUM_STATUS.RECEIVED, job.Status);
                Assert.Contains(messages, m => m.StartsWith("ENUM_MSG_ERROR"));
            }
        }

        [Fact]
        public void ObjectIdentifier_DecodesToDottedArcs()
        {
            // The MMS abstract syntax 1.0.9506.2.1, and 2.999.3 whose first byte pair holds 80 + 999
            var oid = _61850ConfiguratorV3.Browsing.Engine.CASN1.Decode(new List<byte> { 0x06, 0x05, 0x28, 0xCA, 0x22, 0x02, 0x01 });
            Assert.Equal("1.0.9506.2.1", oid.Value);
            // The second case goes through DecodeISO rather than Decode.
            oid = _61850ConfiguratorV3.Browsing.Engine.CASN1.DecodeISO(new List<byte> { 0x06, 0x03, 0x88, 0x37, 0x03 });
            Assert.Equal("2.999.3", oid.Value);
        }

        [Fact]
        public void Browse_NothingAnswers_EndsInTimeoutMessage()
        {
            var messages = new List<string>();
            var started = DateTime.Now;
            var form = Browse(messages);
            // the ping of 127.0.0.1 answers, the connect waits the browser's 10 s
            Assert.True(DateTime.Now - started >= TimeSpan.FromSeconds(9));
            // The expected text is the language entry with its three placeholders emptied, and it
            // must equal a posted message exactly. NotEqual makes sure the key resolves to some
            // text.
            string timeout = CLanguageModel.GetText("sBrowse_ServerTimeout").Replace("###1", "").Replace("###2", "").Replace("###3", "");
            Assert.NotEqual("", timeout);
            Assert.Contains("ENUM_MSG_ERROR " + timeout, messages);
            Assert.Null(form.BrowsedProject);
            Assert.Empty(Field<TreeView>(form, "tvProject").Nodes);

            // after its timeout the browser stops trying to connect
            var listener = new TcpListener(IPAddress.Loopback, 102);
            listener.Start();
            try
            {
                Thread.Sleep(1000);
                Assert.False(listener.Pending());
            }
            finally
            {
                listener.Stop();
            }
        }
    
        [Fact]
        public void Update_ComparesNewBrowseWithProjectAndMerges()
        {
            // the client project as first browsed
            C61850Project first;
            var ied = StartIed("ied1.icd");
            try
            {
                var form = Browse(new List<string>());
                Field<Button>(form, "btnOk").PerformClick();
                first = form.BrowsedProject;
            }
            finally
            {
                Stop(ied);
            }
            // The client project is rebuilt from the browsed one, starting at its first element,
            // so only that element and its descendants are copied.
            CGlobal.cClientProject.Clear();
            AddTree(first, first[0]);
            // The client tab shows it, its server selected
            var client = new uiClient();
            client.Init(new uiStatusBox());
            // Creates the control's handle without showing it, so ShowConfiguration can fill its
            // tree.
            client.CreateControl();
            client.ShowConfiguration();

            // the device now: one report control block less, a new configuration revision, one data object more
            XNamespace ns = "http://www.iec.ch/61850/2003/SCL";
            var doc = XDocument.Load(Path.Combine(Here, "Browse", "ied1.icd"));
            // The ICD is changed in memory and saved to a temporary file, so the shared ied1.icd
            // stays as it is for the other tests.
            doc.Descendants(ns + "ReportControl").Single(x => (string)x.Attribute("name") == "urcbA").Remove();
            doc.Descendants(ns + "ReportControl").Single(x => (string)x.Attribute("name") == "brcb").SetAttributeValue("confRev", "3");
            doc.Descendants(ns + "LNodeType").Single(x => (string)x.Attribute("id") == "GGIO_T")
                .Add(new XElement(ns + "DO", new XAttribute("name", "Ind2"), new XAttribute("type", "SPS_T")));
            string changed = Path.Combine(Path.GetTempPath(), "ied1_" + Guid.NewGuid().ToString("N") + ".icd");
            doc.Save(changed);

            ied = StartIed(changed);
            try
            {
                // Update opens FormUpdate as a dialog: a timer plays the user there (Browse, then OK)
                var timerUpdate = new System.Windows.Forms.Timer { Interval = 100 };
                int iRemoved = 0, iAdded = 0;
                List<TreeNode> lChanged = null;
                timerUpdate.Tick += (s, e) =>
                {
                    // Only a visible FormUpdate counts, since the form may exist before its dialog
                    // is shown.
                    var update = Application.OpenForms.OfType<FormUpdate>().FirstOrDefault(x => x.Visible);
                    if (update == null)
                        return;
                    // Stopped before the click because the click opens FormBrowse modally and
                    // blocks inside this tick until the other timer closes that dialog. The
                    // counters are read only after that.
                    timerUpdate.Stop();
                    Field<Button>(update, "btnUpdate_Browse").PerformClick();
                    iRemoved = Field<int>(update, "_iCntObjectsRemoved");
                    iAdded = Field<int>(update, "_iCntObjectsAdd");
                    lChanged = Field<List<TreeNode>>(update, "_ListOfChangedNodes");
                    Field<Button>(update, "btnOk").PerformClick();
                };
                timerUpdate.Start();
                // Browse opens FormBrowse as a dialog: another timer plays the user there
                var timer = new System.Windows.Forms.Timer { Interval = 100 };
                bool clicked = false;
                var until = DateTime.Now.AddSeconds(40);
                timer.Tick += (s, e) =>
                {
                    var dialog = Application.OpenForms.OfType<FormBrowse>().FirstOrDefault();
                    if (dialog == null)
                        return;
                    var browse = Field<Button>(dialog, "btnBrowse_Browse");
                    // The first tick types the address and clicks Browse. Later ticks wait until
                    // the button is enabled again or the 40 s deadline passes, then click OK
                    // either way so the dialog closes and the test cannot hang.
                    if (!clicked)
                    {
                        Field<ComboBox>(dialog, "cobxBrowse_ServerIP").Text = "127.0.0.1";
                        browse.PerformClick();
                        clicked = true;
                    }
                    else if (browse.Enabled || DateTime.Now > until)
                    {
                        timer.Stop();
                        Field<Button>(dialog, "btnOk").PerformClick();
                    }
                };
                timer.Start();
                // Returns only after both dialogs have closed, so the values captured by the
                // timers are set by the time of the assertions.
                client.MenuItem_Click(null, EventArgs.Empty, uiClient.ENUM_MENU_COMMAND.Update);

                // urcbA is the only object removed. At least one object is added, since Ind2 may
                // bring more objects with it.
                Assert.Equal(1, iRemoved);
                Assert.True(iAdded >= 1);
                Assert.Contains(lChanged, n => n.Text == "brcb");
                var merged = CGlobal.cClientProject;
                Assert.DoesNotContain(merged.OfType<CReport>(), x => x.Name == "urcbA");
                // After the merge, brcb is the only report left, and it carries the changed
                // revision 3.
                Assert.Equal("3", merged.OfType<CReport>().Single().ConfigRevision);
                Assert.Contains(merged.OfType<CDataObject>(), x => x.Name == "Ind2");
                Assert.Single(merged.OfType<CServer>());
                // the client tab shows the merged server again
                Assert.Same(merged.OfType<CServer>().Single(), Field<TreeView>(client, "tvProject").Nodes.Cast<TreeNode>().Single().Tag);
            }
            finally
            {
                Stop(ied);
                File.Delete(changed);
            }
        }

        [Fact]
        public void Update_OneOfTwentyServers_IsReplacedNotLost()
        {
            CGlobal.ilMainImageList = CGlobal.ilMainImageList ?? new ImageList();
            // The client project at its limit of 20 servers; the update of the last one found a change.
            CGlobal.cClientProject.Clear();
            // Fills the client project with 20 servers, IED0 to IED19.
            for (int i = 0; i < 20; i++)
                CGlobal.cClientProject.Add(new CServer { Name = "IED" + i });
            var imported = new C61850Project { new CServer { Name = "IED19" } };
            // The private fields are set by reflection to give the state of a compared update with
            // one object added, without any browse.
            using (var update = new FormUpdate { SelectedServer = CGlobal.cClientProject[19] })
            {
                typeof(FormUpdate).GetField("_cImportedProject", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(update, imported);
                typeof(FormUpdate).GetField("_iCntObjectsAdd", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(update, 1);
                // The answer is set up before CopyAllNewNodes runs, and the returned check must
                // read false afterwards.
                Func<bool> fRefused = JobsServer.AnswerBox(DialogResult.OK);
                App.Call(update, "CopyAllNewNodes");
                Assert.False(fRefused());
            }
            // The count stays at 20 and slot 19 holds the imported server itself, so the changed
            // server is replaced in place rather than dropped.
            Assert.Equal(20, CGlobal.cClientProject.OfType<CServer>().Count());
            Assert.Same(imported[0], CGlobal.cClientProject[19]);
            // Cleared so later tests do not start with 20 servers.
            CGlobal.cClientProject.Clear();
        }

        /// <summary>
        /// Depth first: each element is added before its children, which are found by searching the
        /// whole source project for IDParent equal to the element's ID.
        /// </summary>
        static void AddTree(C61850Project from, IBaseElement element)
        {
            CGlobal.cClientProject.Add(element);
            foreach (var child in from.FindAll(x => x.IDParent == element.ID))
                AddTree(from, child);
        }
    }
}
