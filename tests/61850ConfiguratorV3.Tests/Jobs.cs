using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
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
        static MainForm _form;
        internal static MainForm Form
        {
            get
            {
                if (_form == null)
                {
                    CGlobal.sCurrentLanguage = "en";
                    _form = new MainForm();
                    _form.CreateControl();
                }
                return _form;
            }
        }
        public static T Field<T>(object o, string sName) =>
            (T)o.GetType().GetField(sName, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).GetValue(o);
        public static void Call(object o, string sName, params object[] args) =>
            o.GetType().GetMethod(sName, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).Invoke(o, args);
        internal static uiStatusBox Status => Field<uiStatusBox>(Form, "uiStatusBoxMain");
        public static string Temp(string sName) => Path.Combine(Path.GetTempPath(), "t010_" + Guid.NewGuid().ToString("N") + "_" + sName);

        /// <summary>Server tab: picks sChoose in the catalogue tree under the selected project node and clicks Add.</summary>
        internal static IBaseElement AddOnServerTab(IBaseElement iParent, Func<TreeNode, bool> choose)
        {
            uiServer ui = Field<uiServer>(Form, "uiServer");
            TreeView tvProject = Field<TreeView>(ui, "tvProject");
            TreeView tvChoosing = Field<TreeView>(ui, "tvChoosing");
            tvProject.SelectedNode = Find(tvProject.Nodes, n => n.Tag == iParent);
            Assert.NotNull(tvProject.SelectedNode);
            Call(ui, "tvProject_AfterSelect", tvProject, null);
            TreeNode tnChoice = Find(tvChoosing.Nodes, choose);
            Assert.NotNull(tnChoice);
            tvChoosing.SelectedNode = tnChoice;
            int iBefore = CGlobal.cServerProject.Count;
            Call(ui, "Button_Click", Field<Button>(ui, "btnServer_Add"), EventArgs.Empty);
            return CGlobal.cServerProject.Skip(iBefore).FirstOrDefault();
        }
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

    public class Jobs
    {
        [Fact]
        public void ServerTab_AddDeviceAndNode_ThenSaveAndReadProjectXml()
        {
            MainForm form = App.Form;
            IBaseElement server = CGlobal.cServerProject.First(x => x.IDParent == Guid.Empty);
            IBaseElement device = App.AddOnServerTab(server, tn => tn.Tag is CLogicalDevice);
            Assert.IsType<CLogicalDevice>(device);
            IBaseElement node = App.AddOnServerTab(device, tn => tn.Tag is CLogicalNode && ((CLogicalNode)tn.Tag).Name == "GGIO");
            CLogicalNode ggio = CGlobal.cServerProject.OfType<CLogicalNode>().Last(x => x.Description == "Generic process I/O");
            Assert.Contains(CGlobal.cServerProject, x => x.IDParent == ggio.ID && x is CDataObject);

            CAsyncLoadSave cSave = new CAsyncLoadSave();
            cSave.SaveXML(App.Status, form);
            string sFile = App.Temp("project.xml");
            cSave.SaveXMLFile.Save(sFile);
            Assert.Contains("GGIO", File.ReadAllText(sFile));

            int iCount = CGlobal.cServerProject.Count;
            CAsyncLoadSave cLoad = new CAsyncLoadSave();
            cLoad.LoadXML(App.Status, sFile, form);
            Assert.True(cLoad.LoadValid);
        }
    }
}
