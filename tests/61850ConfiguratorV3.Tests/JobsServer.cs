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
            App.AddOnServerTab(iParent, tn => tn.Tag is T && ((T)tn.Tag).Name == sName);
            return CGlobal.cServerProject.Except(aBefore).OfType<T>().Single(x => x.IDParent == iParent.ID);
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
    }
}
