/*
 * Drives the server tab of the main window through xUnit tests. Elements are added from the
 * catalogue, selected in the project tree, removed, moved and bound, and each result is checked
 * both in CGlobal.cServerProject and in the tree. Private controls and handlers are reached
 * through App.Field and App.Call, so the tests run the same handlers a click would. Modal windows
 * are answered by Answer, which must be armed before the click that opens the window and read
 * after that click returns. Add, Select, DataSetWith and ClickProperty build on one another, and
 * every test starts from the empty state the constructor leaves.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using _61850ConfiguratorV3.Engine;
using _61850ConfiguratorV3.GUI;
using _61850ConfiguratorV3.IEC61850.Class;
using _61850ConfiguratorV3.IEC61850.Class.Basic;
using _61850ConfiguratorV3.IEC61850.SCL;
using Xunit;

namespace _61850ConfiguratorV3.Tests
{
    /// <summary>Server tab jobs and New.</summary>
    [Collection("CGlobal")]
    public class JobsServer
    {
        // Other tests load or swap the projects: each test starts on a new server, as after New.
        public JobsServer()
        {
            // xUnit creates a new instance of the class for each test, so this reset runs before
            // every test. The shared collection keeps these tests from running at the same time as
            // other tests that use CGlobal.
            CGlobal.cServerProject.Clear();
            Ui.Clear();
        }

        /// <summary>
        /// Both properties read private fields by reflection on each access, so they always follow
        /// the form and tree that App.Form holds at that moment.
        /// </summary>
        static uiServer Ui => App.Field<uiServer>(App.Form, "uiServer");
        static TreeView Project => App.Field<TreeView>(Ui, "tvProject");

        /// <summary>Answers the modal window of the given type name (a MessageBox: Mono's MessageBoxForm) with aAnswer
        /// while it is shown: Mono's timers can tick while the window is being shown, and an answer given before its modal loop starts is lost.</summary>
        static Func<bool> Answer(string sTypeName, Action<Form> aAnswer)
        {
            // xSeen is set by the timer tick on the UI thread and read by the returned function
            // after the click has returned.
            bool xSeen = false;
            // A Windows Forms timer ticks through the message loop, which the modal window keeps
            // running, so the window is polled while it is up, every 50 ms.
            Timer t = new Timer { Interval = 50 };
            t.Tick += (s, e) =>
            {
                // Windows are matched by their runtime type name, so an internal type such as the
                // one behind MessageBox can be found. Only a visible window counts.
                Form f = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.GetType().Name == sTypeName && x.Visible);
                // The answer is given on every tick that finds the window, so aAnswer has to close
                // the window or be harmless when it is repeated.
                if (f != null) { xSeen = true; aAnswer(f); }
            };
            t.Start();
            // Calling the returned function stops the polling. False means the window never showed
            // up, and the tests assert against that.
            return () => { t.Stop(); return xSeen; };
        }
        /// <summary>
        /// Setting DialogResult on a modal form closes it and makes ShowDialog return that value.
        /// </summary>
        internal static Func<bool> AnswerBox(DialogResult r) => Answer("MessageBoxForm", f => f.DialogResult = r);

        /// <summary>
        /// Selects iEle as a user would. It opens the path to the element, makes its node the tree
        /// selection, and runs the AfterSelect handler by reflection with null event args so the
        /// tab reacts to the new selection. The test fails when the element has no node.
        /// </summary>
        static void Select(IBaseElement iEle)
        {
            Ui.ExpandNode(iEle.ID);     // opens the way to the node as the status box's jump does
            // The node is matched by its Tag holding the very same element instance.
            Project.SelectedNode = App.Find(Project.Nodes, n => n.Tag == iEle);
            Assert.NotNull(Project.SelectedNode);
            App.Call(Ui, "tvProject_AfterSelect", Project, null);
        }
        /// <summary>Adds the catalogue node chosen under iParent; returns the new child of iParent.</summary>
        static T Add<T>(IBaseElement iParent, string sName) where T : IBaseElement
        {
            // The project is copied first, so the new element can be told apart from those already
            // present. For example, adding EEHealth under a GGIO also adds stVal and its other
            // attributes. Only the data object has the GGIO as its parent, so the filter below
            // finds exactly one element.
            IBaseElement[] aBefore = CGlobal.cServerProject.ToArray();
            Ui.ExpandNode(iParent.ID);
            App.AddOnServerTab(iParent, tn => tn.Tag is T && ((T)tn.Tag).Name == sName);
            // Single throws when no new T, or more than one, lands directly under iParent, and
            // that fails the test.
            return CGlobal.cServerProject.Except(aBefore).OfType<T>().Single(x => x.IDParent == iParent.ID);
        }
        /// <summary>Picks in the catalogue the first node that f accepts, expanding the levels on the way.</summary>
        static TreeNode FindInCatalogue(TreeNodeCollection nodes, Func<TreeNode, bool> f)
        {
            // ToArray takes a copy of the level, because Expand loads children into the tree while
            // the loop runs.
            foreach (TreeNode tn in nodes.Cast<TreeNode>().ToArray())
            {
                if (f(tn)) return tn;
                // Nodes without a Tag and data attribute nodes are still tested by f, but they are
                // never expanded, so the search does not go below attributes.
                if (tn.Tag == null || tn.Tag is CDataAttribute) continue;
                tn.Expand();    // as a click on [+]: its BeforeExpand loads the level
                // The search is depth first: the whole subtree of a node is searched before its
                // next sibling.
                TreeNode r = FindInCatalogue(tn.Nodes, f);
                if (r != null) return r;
            }
            return null;
        }
        /// <summary>A new data set in LLN0 of the GGIO's device with the GGIO's data objects sDOs as entries, picked on the server tab.</summary>
        static CDataSet DataSetWith(params string[] sDOs)
        {
            CLogicalNode ggio = App.ServerWithGGIO();
            // The data set goes into the logical device that holds the GGIO.
            IBaseElement device = CGlobal.cServerProject.GetParentByType(ggio.ID, typeof(CLogicalDevice));
            // LLN0 (optional in the catalogue) brings the DataSets folder
            IBaseElement lln0 = CGlobal.cServerProject.FirstOrDefault(x => x.IDParent == device.ID && x is CLogicalNode && ((CLogicalNode)x).IsLLN0)
                ?? Add<CLogicalNode>(device, "LLN0");
            // First throws if the LLN0 has no data set folder.
            IBaseElement folder = CGlobal.cServerProject.First(x => x.IDParent == lln0.ID && x is CFolderDataSet);
            CDataSet ds = Add<CDataSet>(folder, "DataSet");

            TreeView tvChoosing = App.Field<TreeView>(Ui, "tvChoosing");
            foreach (string sDO in sDOs)
            {
                // The data set is selected again before each entry, so every add starts from the
                // same selection.
                Select(ds);
                // The catalogue node must be a data object whose name starts with sDO and whose
                // logical node in the FC-sorted project is named GGIO. This keeps data objects
                // with the same name in other logical nodes from being picked.
                tvChoosing.SelectedNode = FindInCatalogue(tvChoosing.Nodes, tn => tn.Tag is CDataObject && ((CDataObject)tn.Tag).GetName().StartsWith(sDO)
                    && CGlobal.cServerProjectFCSort.GetParentByType(((IBaseElement)tn.Tag).ID, typeof(CLogicalNode)).Name == "GGIO");
                Assert.NotNull(tvChoosing.SelectedNode);
                // Adds the chosen data object to the selected data set, as the tab's add button
                // does.
                Click("btnServer_Add");
            }
            return ds;
        }
        /// <summary>
        /// One handler serves all buttons of the tab. The button looked up by its field name is
        /// passed to it as the sender.
        /// </summary>
        static void Click(string sButton) => App.Call(Ui, "Button_Click", App.Field<Button>(Ui, sButton), EventArgs.Empty);

        [Fact]
        public void ServerTab_AddAndRemove_LN_DO_DA_FromTheCatalogue()
        {
            // The window shown as the user sees it (the test sets the licence flag itself): it paints while the questions are up.
            CGlobal.xLicensed = true;
            // Exceptions thrown by event handlers while the form is shown are routed to
            // Application.ThreadException. They are collected here, and the list must be empty at
            // the end, so a failing paint or handler fails the test.
            var lThrown = new System.Collections.Generic.List<Exception>();
            System.Threading.ThreadExceptionEventHandler h = (s, e) => lThrown.Add(e.Exception);
            Application.ThreadException += h;
            App.Form.Show();
            // The server tab is made the active page before any job, as the user would open it.
            App.Field<TabControl>(App.Form, "tcTabControl").SelectedTab = App.Field<TabPage>(App.Form, "tpServer");
            CLogicalNode ggio = App.ServerWithGGIO();
            IBaseElement device = CGlobal.cServerProject.GetParentByType(ggio.ID, typeof(CLogicalDevice));
            // A second GGIO is added beside ggio, so the removal at the end can show that ggio
            // stays.
            CLogicalNode ln = Add<CLogicalNode>(device, "GGIO");
            // DO: the optional EEHealth comes with its attributes
            CDataObject cDO = Add<CDataObject>(ln, "EEHealth");
            // Adding the data object also creates its attributes; stVal under the new data object
            // proves this.
            Assert.Contains(CGlobal.cServerProject, x => x.IDParent == cDO.ID && x.Name == "stVal");
            // DA: the optional deadband of AnIn1
            CDataObject anIn = (CDataObject)CGlobal.cServerProject.First(x => x.IDParent == ln.ID && x.Name == "AnIn1");
            CDataAttribute db = Add<CDataAttribute>(anIn, "db");
            // The added deadband comes with the functional constraint CF.
            Assert.Equal("CF", db.FC);

            Select(db);
            Click("btnServer_Remove");     // a leaf: no question
            // Removal is checked first in the model and then in the tree.
            Assert.DoesNotContain(db, CGlobal.cServerProject);
            Assert.Null(App.Find(Project.Nodes, n => n.Tag == db));

            Select(cDO);                   // has children: "delete object?" answered No, then Yes
            // The answer is armed before the click, because the click does not return until the
            // box is closed.
            Func<bool> fAsked = AnswerBox(DialogResult.No);
            Click("btnServer_Remove");
            // fAsked both stops the timer and proves that the question was shown. The answer No
            // leaves the data object in place.
            Assert.True(fAsked());
            Assert.Contains(cDO, CGlobal.cServerProject);
            fAsked = AnswerBox(DialogResult.Yes);
            Click("btnServer_Remove");
            Assert.True(fAsked());
            Assert.DoesNotContain(cDO, CGlobal.cServerProject);
            // The data object's attributes are removed along with it.
            Assert.DoesNotContain(CGlobal.cServerProject, x => x.IDParent == cDO.ID);

            Select(ln);
            // The logical node has children, so it asks the question too.
            fAsked = AnswerBox(DialogResult.Yes);
            Click("btnServer_Remove");
            Assert.True(fAsked());
            Assert.DoesNotContain(ln, CGlobal.cServerProject);
            // Only the added node goes; ggio, which was already in the device, stays.
            Assert.Contains(ggio, CGlobal.cServerProject);
            // Pending messages such as painting run while the handler is still attached, so
            // exceptions they throw are caught as well.
            Application.DoEvents();
            Application.ThreadException -= h;
            App.Form.Hide();
            Assert.Empty(lThrown);
        }
    
        [Fact]
        public void ServerTab_AddAttributeWithoutOption()
        {
            // A custom catalogue may leave out an attribute's option.
            CLogicalNode ggio = App.ServerWithGGIO();
            CDataObject anIn = (CDataObject)CGlobal.cServerProject.First(x => x.IDParent == ggio.ID && x.Name == "AnIn1");
            // The attribute comes from the shared MV catalogue, so changing its Option changes it
            // for every test, and it must be put back.
            CDataAttribute db = C61850Model.GetDataAttributes("MV").First(x => x.Name == "db");
            string sOption = db.Option;
            // A null Option stands for a catalogue that leaves the option out.
            db.Option = null;
            try
            {
                // NodeAdd of the tab's view model is called directly with the catalogue attribute
                // and the target data object, and the element it returns must end up in the
                // project.
                IBaseElement added = App.Field<CServer_ViewModel>(Ui, "_cViewModel").NodeAdd(db, anIn);
                Assert.Contains(added, CGlobal.cServerProject);
            }
            finally
            {
                // The Option is restored even if the add throws, so later tests see the catalogue
                // unchanged.
                db.Option = sOption;
            }
        }

        [Fact]
        public void ServerTab_DataSetEntries_MoveUpAndDown()
        {
            CDataSet ds = DataSetWith("Ind1", "AnIn1", "IntIn1");
            // fModel reads the entry order from the order of children in the project, and fTree
            // reads it from the node order under the data set. After every move the two must
            // agree.
            Func<string[]> fModel = () => CGlobal.cServerProject.Where(x => x.IDParent == ds.ID).Cast<CDataSetEntry>().Select(x => x.DOName).ToArray();
            Func<string[]> fTree = () => App.Find(Project.Nodes, n => n.Tag == ds).Nodes.Cast<TreeNode>().Select(n => ((CDataSetEntry)n.Tag).DOName).ToArray();
            string[] aStart = fModel();
            Assert.Equal(3, aStart.Length);
            Assert.Equal(aStart, fTree());

            // The middle entry is selected.
            Select(CGlobal.cServerProject.Where(x => x.IDParent == ds.ID).ElementAt(1));
            Click("btnServer_DSEntryUp");
            // Up swaps the middle entry with the first: a start order A, B, C becomes B, A, C.
            Assert.Equal(new[] { aStart[1], aStart[0], aStart[2] }, fModel());
            Assert.Equal(fModel(), fTree());
            // The selection follows the moved entry to its new first place.
            Assert.Same(App.Find(Project.Nodes, n => n.Tag == ds).Nodes[0], Project.SelectedNode);

            // The selected entry B goes down twice: first back to A, B, C, then to A, C, B.
            Click("btnServer_DSEntryDown");
            Click("btnServer_DSEntryDown");
            Assert.Equal(new[] { aStart[0], aStart[2], aStart[1] }, fModel());
            Assert.Equal(fModel(), fTree());
            Click("btnServer_DSEntryDown");     // the last one stays
            Assert.Equal(new[] { aStart[0], aStart[2], aStart[1] }, fModel());
        }
    
        /// <summary>Clicks the button the property box shows for sProperty of the selected element.</summary>
        static void ClickProperty(IBaseElement iEle, string sProperty)
        {
            uiPropertyBox box = App.Field<uiPropertyBox>(Ui, "uiPropertyBox");
            // The property's control is the button the box shows; the cast throws if it is another
            // kind of control.
            Button btn = (Button)iEle.GetPropertyByName(sProperty).Control;
            Assert.NotNull(btn);
            // The box's click handler is called with that button as the sender, as a real click
            // would call it.
            App.Call(box, "Event_ButtonClick", btn, EventArgs.Empty);
        }

        [Fact]
        public void ServerTab_DataSetEntryHelpButtons_OpenTheHelpDialogs()
        {
            CDataSet ds = DataSetWith("Ind1", "AnIn1");
            // Each triple names a data object prefix, the help property of its entry, and the type
            // name of the help window that property must open: Ind1 gets the DI signal help and
            // AnIn1 the hysteresis help.
            foreach (var help in new[] { Tuple.Create("Ind1", "Server_SignalPreprocessBool_Help", "FormHelp_DISignal"),
                                         Tuple.Create("AnIn1", "Server_SignalPreprocessHysteresis_Help", "FormHelp_Hysterese") })
            {
                // Single requires exactly one entry per prefix.
                CDataSetEntry entry = CGlobal.cServerProject.Where(x => x.IDParent == ds.ID).Cast<CDataSetEntry>().Single(x => x.DOName.StartsWith(help.Item1));
                Select(entry);
                string sTitle = null;
                // The window's title is captured and the window closed from the timer tick, so the
                // click can return.
                Func<bool> fShown = Answer(help.Item3, f => { sTitle = f.Text; f.Close(); });
                ClickProperty(entry, help.Item2);
                Assert.True(fShown());
                // The title must be the language text keyed by the window's type name.
                Assert.Equal(CLanguageModel.GetText(help.Item3), sTitle);
            }
        }

        [Fact]
        public void ServerTab_ExternalReference_BindsASubscribedGooseEntry()
        {
            CLogicalNode ggio = App.ServerWithGGIO();
            // The subscriber project is shared between tests, so it is copied here and put back in
            // the finally block.
            IBaseElement[] aSubscriber = CGlobal.cSubscriberProject.ToArray();
            try
            {
                // A subscribed GOOSE with one BOOLEAN and one FLOAT32 entry
                CGoose goose = new CGoose { Name = "GCB_Ext", ComParameter = new CGSE() };
                CGlobal.cSubscriberProject.Add(goose);
                // FLOAT32 is added first and BOOLEAN second. Both entries name stVal of X in GGIO1
                // of IED9, so only the data type tells them apart.
                foreach (string sType in new[] { "FLOAT32", "BOOLEAN" })
                    CGlobal.cSubscriberProject.AddElement(goose.ID, new CSubscriberEntry { Name = sType, DataType = sType, ReferenceName = "IED9LD0/GGIO1.X." + sType, IEDName = "IED9", LDInst = "LD0", LNClass = "GGIO", LNInst = "1", DOName = "X", DAName = "stVal" });

                CDataObject ind = (CDataObject)CGlobal.cServerProject.First(x => x.IDParent == ggio.ID && x.Name == "Ind1");
                CDataAttribute stVal = (CDataAttribute)CGlobal.cServerProject.First(x => x.IDParent == ind.ID && x.Name == "stVal");
                Select(stVal);
                // iRows stays -1 if the window is never found.
                int iRows = -1;
                Func<bool> fShown = Answer("FormAddExtRef", f =>
                {
                    // The rows are counted when the window is found, before the OK button closes
                    // it.
                    iRows = App.Field<DataGridView>(f, "dgvSubscriberDataList").Rows.Count;
                    App.Call(f, "Button_Click", App.Field<Button>(f, "btnOk"), EventArgs.Empty);
                });
                ClickProperty(stVal, "AddRef");
                Assert.True(fShown());
                Assert.Equal(1, iRows);     // only the BOOLEAN entry fits stVal

                IBaseElement inputs = CGlobal.cServerProject.First(x => x.IDParent == ggio.ID && x is CFolderInput);
                // The binding creates exactly one external reference, in the input folder of the
                // GGIO.
                CExtRef extRef = CGlobal.cServerProject.OfType<CExtRef>().Single(x => x.IDParent == inputs.ID);
                // The 61850 path of stVal, joined with dots, must appear both as intAddr of the
                // reference and as the bound name of the BOOLEAN entry.
                string sPath = CGlobal.cServerProject.Get61850Path(stVal.ID, ".");
                Assert.Equal(sPath, extRef.GetPropertyValueByName("intAddr"));
                CSubscriberEntry bound = CGlobal.cSubscriberProject.OfType<CSubscriberEntry>().Single(x => x.DataType == "BOOLEAN" && x.IDParent == goose.ID);
                Assert.Equal(sPath, bound.BoundReferenceName);
                // The attribute also gets a server object variable.
                Assert.False(string.IsNullOrEmpty(stVal.GetPropertyValueByName("Server_ObjectVariable")));

                // removing the input unbinds the entry; the other names bound to it stay whole
                bound.BoundReferenceName = sPath.Replace("Ind1", "Ind2") + "|" + sPath + "|" + sPath.Replace("Ind1", "Ind3");
                Select(extRef);
                Click("btnServer_Remove");
                Assert.DoesNotContain(extRef, CGlobal.cServerProject);
                // After the removal only the middle name and one separator are gone, which leaves
                // P-with-Ind2 | P-with-Ind3.
                Assert.Equal(sPath.Replace("Ind1", "Ind2") + "|" + sPath.Replace("Ind1", "Ind3"), bound.BoundReferenceName);
            }
            finally
            {
                // Clear and then AddRange restore the entries the test started with, in their
                // order.
                CGlobal.cSubscriberProject.Clear();
                CGlobal.cSubscriberProject.AddRange(aSubscriber);
            }
        }

        [Fact]
        public void New_OnTheServerTab_ResetsTheServerProject()
        {
            MainForm form = App.Form;
            App.ServerWithGGIO();
            App.Field<TabControl>(form, "tcTabControl").SelectedTab = App.Field<TabPage>(form, "tpServer");
            // New asks a question first, so Yes is armed before the click.
            Func<bool> fAsked = AnswerBox(DialogResult.Yes);
            // The toolbar button goes through the form's shared menu handler, with the button as
            // the sender.
            App.Call(form, "MenuItem_Click", App.Field<ToolStripButton>(form, "tsNew"), EventArgs.Empty);
            Assert.True(fAsked());
            // After New only a bare server element is left in the project.
            IBaseElement server = Assert.Single(CGlobal.cServerProject);
            Assert.IsType<CServer>(server);
            Assert.Single(Project.Nodes);
            Assert.Same(server, Project.Nodes[0].Tag);
            // The tree holds that server as its one root, with no children.
            Assert.Empty(Project.Nodes[0].Nodes);
        }
    }
}
