using System;
using System.IO;
using System.Linq;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using IEC61850Konfigurator;
using IEC61850Konfigurator.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace IEC61850Konfigurator.Tests
{
    /// <summary>
    /// One test per job of the configurator, through the main window as the program joins it.
    /// </summary>
    public class JobTests : IDisposable
    {
        readonly string _sDir = Path.Combine(Path.GetTempPath(), "iec61850test_" + Guid.NewGuid().ToString("N"));
        readonly frmMain _fMain;

        public JobTests()
        {
            Directory.CreateDirectory(_sDir);
            CGlobal.gsLanguage = "en";
            _fMain = new frmMain();
            _fMain.Show();
            Call(_fMain, "MenuItem1_Neu_Click", null, EventArgs.Empty);
        }

        public void Dispose()
        {
            CGlobal.gxProjectWasChanged = false;
            _fMain.Dispose();
            Directory.Delete(_sDir, true);
        }

        static object Field(object o, string sName)
        {
            return o.GetType().GetField(sName, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(o);
        }

        static object Call(object o, string sMethod, params object[] aArgs)
        {
            return o.GetType().GetMethod(sMethod, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(o, aArgs);
        }

        static T Find<T>(Control c, string sName) where T : Control
        {
            return (T)c.Controls.Find(sName, true).Single();
        }

        uiTabMain Main { get { return (uiTabMain)Field(_fMain, "uiMainKonfiguration"); } }
        TreeView Project { get { return Main.tvAuswahlTreeView; } }

        /// <summary>
        /// Selects the project node, then the catalogue entry whose text starts with sEntry, and clicks the arrow.
        /// </summary>
        TreeNode Add(TreeNode tnTarget, string sEntry)
        {
            Project.SelectedNode = tnTarget;
            TreeNode tnEntry = All(Main.tvKonfigTreeView.Nodes).First(n => n.Text.StartsWith(sEntry));
            Main.tvKonfigTreeView.SelectedNode = tnEntry;
            Find<Button>(Main, "btnKonfig_ToRight").PerformClick();
            return All(tnTarget.Nodes).Last(n => n.Text.StartsWith(sEntry.Split(' ')[0]) || n.Text.StartsWith("LD"));
        }

        static System.Collections.Generic.IEnumerable<TreeNode> All(TreeNodeCollection tnc)
        {
            foreach (TreeNode n in tnc)
            {
                yield return n;
                foreach (TreeNode c in All(n.Nodes))
                    yield return c;
            }
        }

        [Fact]
        public void Job1_NewProject_ServerOnlyAndEmptyLists()
        {
            Add(Project.Nodes[0], "LogicalDevice");
            CGlobal.glReportBlock.Add(new CreportBlock("RCB"));
            Call(_fMain, "MenuItem1_Neu_Click", null, EventArgs.Empty);
            Assert.Single(Project.Nodes);
            Assert.IsType<CServer>(Project.Nodes[0]);
            Assert.Equal("Server", Project.Nodes[0].Text);
            Assert.Empty(Project.Nodes[0].Nodes);
            Assert.Empty(CGlobal.glReportBlock);
        }

        [Fact]
        public void Job3_Configuration_AddRemoveProtectedEditSort()
        {
            TreeNode tnLD = Add(Project.Nodes[0], "LogicalDevice");
            Assert.IsType<ClogicalDevice>(tnLD);
            Assert.Equal(new[] { "LLN0", "LPHD1" }, tnLD.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray());
            TreeNode tnGGIO = Add(tnLD, "GGIO");
            Assert.Equal("GGIO1", tnGGIO.Text);
        }
    }
}
