using System;
using System.Linq;
using System.Windows.Forms;
using _61850ConfiguratorV3.Engine;
using _61850ConfiguratorV3.GUI;
using _61850ConfiguratorV3.IEC61850.Class;
using _61850ConfiguratorV3.IEC61850.Class.Basic;
using Xunit;

namespace _61850ConfiguratorV3.Tests
{
    /// <summary>Server tab jobs (issue 7 job 4) and New (job 1).</summary>
    [Collection("CGlobal")]
    public class JobsServer
    {
        static uiServer Ui => App.Field<uiServer>(App.Form, "uiServer");
        static TreeView Project => App.Field<TreeView>(Ui, "tvProject");

        /// <summary>Answers the next modal window of the given type name (a MessageBox: Mono's MessageBoxForm) with rAnswer.</summary>
        static Func<bool> Answer(string sTypeName, Action<Form> aAnswer)
        {
            bool xSeen = false;
            Timer t = new Timer { Interval = 50 };
            t.Tick += (s, e) =>
            {
                Form f = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.GetType().Name == sTypeName && x.Visible);
                if (f != null) { t.Stop(); xSeen = true; aAnswer(f); }
            };
            t.Start();
            return () => { t.Stop(); return xSeen; };
        }
        static Func<bool> AnswerBox(DialogResult r) => Answer("MessageBoxForm", f => f.DialogResult = r);

        static void Select(IBaseElement iEle)
        {
            Project.SelectedNode = App.Find(Project.Nodes, n => n.Tag == iEle);
            Assert.NotNull(Project.SelectedNode);
            App.Call(Ui, "tvProject_AfterSelect", Project, null);
        }
        /// <summary>Adds the catalogue node chosen under iParent; returns the new child of iParent.</summary>
        static T Add<T>(IBaseElement iParent, string sName) where T : IBaseElement
        {
            IBaseElement[] aBefore = CGlobal.cServerProject.ToArray();
            Ui.ExpandNode(iParent.ID);
            App.AddOnServerTab(iParent, tn => tn.Tag is T && ((T)tn.Tag).Name == sName);
            return CGlobal.cServerProject.Except(aBefore).OfType<T>().Single(x => x.IDParent == iParent.ID);
        }
        /// <summary>Picks in the catalogue the first node that f accepts, expanding the levels on the way.</summary>
        static TreeNode FindInCatalogue(TreeNodeCollection nodes, Func<TreeNode, bool> f)
        {
            foreach (TreeNode tn in nodes.Cast<TreeNode>().ToArray())
            {
                if (f(tn)) return tn;
                if (tn.Tag == null || tn.Tag is CDataAttribute) continue;
                tn.Expand();    // as a click on [+]: its BeforeExpand loads the level
                TreeNode r = FindInCatalogue(tn.Nodes, f);
                if (r != null) return r;
            }
            return null;
        }
        static void Click(string sButton) => App.Call(Ui, "Button_Click", App.Field<Button>(Ui, sButton), EventArgs.Empty);

        [Fact]
        public void ServerTab_AddAndRemove_LN_DO_DA_FromTheCatalogue()
        {
            CLogicalNode ggio = App.ServerWithGGIO();
            IBaseElement device = CGlobal.cServerProject.GetParentByType(ggio.ID, typeof(CLogicalDevice));
            CLogicalNode ln = Add<CLogicalNode>(device, "GGIO");
            // DO: the optional EEHealth comes with its attributes
            CDataObject cDO = Add<CDataObject>(ln, "EEHealth");
            Assert.Contains(CGlobal.cServerProject, x => x.IDParent == cDO.ID && x.Name == "stVal");
            // DA: the optional deadband of AnIn1
            CDataObject anIn = (CDataObject)CGlobal.cServerProject.First(x => x.IDParent == ln.ID && x.Name == "AnIn1");
            CDataAttribute db = Add<CDataAttribute>(anIn, "db");
            Assert.Equal("CF", db.FC);

            Select(db);
            Click("btnServer_Remove");     // a leaf: no question
            Assert.DoesNotContain(db, CGlobal.cServerProject);
            Assert.Null(App.Find(Project.Nodes, n => n.Tag == db));

            Select(cDO);                   // has children: "delete object?" answered No, then Yes
            Func<bool> fAsked = AnswerBox(DialogResult.No);
            Click("btnServer_Remove");
            Assert.True(fAsked());
            Assert.Contains(cDO, CGlobal.cServerProject);
            fAsked = AnswerBox(DialogResult.Yes);
            Click("btnServer_Remove");
            Assert.True(fAsked());
            Assert.DoesNotContain(cDO, CGlobal.cServerProject);
            Assert.DoesNotContain(CGlobal.cServerProject, x => x.IDParent == cDO.ID);

            Select(ln);
            fAsked = AnswerBox(DialogResult.Yes);
            Click("btnServer_Remove");
            Assert.True(fAsked());
            Assert.DoesNotContain(ln, CGlobal.cServerProject);
            Assert.Contains(ggio, CGlobal.cServerProject);
        }
    
        [Fact]
        public void ServerTab_DataSetEntries_MoveUpAndDown()
        {
            CLogicalNode ggio = App.ServerWithGGIO();
            IBaseElement device = CGlobal.cServerProject.GetParentByType(ggio.ID, typeof(CLogicalDevice));
            // LLN0 (optional in the catalogue) brings the DataSets folder
            IBaseElement lln0 = CGlobal.cServerProject.FirstOrDefault(x => x.IDParent == device.ID && x is CLogicalNode && ((CLogicalNode)x).IsLLN0)
                ?? Add<CLogicalNode>(device, "LLN0");
            IBaseElement folder = CGlobal.cServerProject.First(x => x.IDParent == lln0.ID && x is CFolderDataSet);
            CDataSet ds = Add<CDataSet>(folder, "DataSet");

            TreeView tvChoosing = App.Field<TreeView>(Ui, "tvChoosing");
            foreach (string sDO in new[] { "Ind1", "AnIn1", "IntIn1" })
            {
                Select(ds);
                tvChoosing.SelectedNode = FindInCatalogue(tvChoosing.Nodes, tn => tn.Tag is CDataObject && ((CDataObject)tn.Tag).Name == sDO
                    && CGlobal.cServerProjectFCSort.GetParentByType(((IBaseElement)tn.Tag).ID, typeof(CLogicalNode)).Name == "GGIO");
                Assert.NotNull(tvChoosing.SelectedNode);
                Click("btnServer_Add");
            }
            Func<string[]> fModel = () => CGlobal.cServerProject.Where(x => x.IDParent == ds.ID).Cast<CDataSetEntry>().Select(x => x.DOName).ToArray();
            TreeNode tnDS = App.Find(Project.Nodes, n => n.Tag == ds);
            Func<string[]> fTree = () => tnDS.Nodes.Cast<TreeNode>().Select(n => ((CDataSetEntry)n.Tag).DOName).ToArray();
            string[] aStart = fModel();
            Assert.Equal(3, aStart.Length);
            Assert.Equal(aStart, fTree());

            Select(tnDS.Nodes[1].Tag as IBaseElement);
            Click("btnServer_DSEntryUp");
            Assert.Equal(new[] { aStart[1], aStart[0], aStart[2] }, fModel());
            Assert.Equal(fModel(), fTree());
            Assert.Same(tnDS.Nodes[0], Project.SelectedNode);

            Click("btnServer_DSEntryDown");
            Click("btnServer_DSEntryDown");
            Assert.Equal(new[] { aStart[0], aStart[2], aStart[1] }, fModel());
            Assert.Equal(fModel(), fTree());
            Click("btnServer_DSEntryDown");     // the last one stays
            Assert.Equal(new[] { aStart[0], aStart[2], aStart[1] }, fModel());
        }
    }
}
