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
using _61850ConfiguratorV3.Browsing;
using _61850ConfiguratorV3.Engine;
using _61850ConfiguratorV3.GUI.UserInterface;
using _61850ConfiguratorV3.IEC61850;
using _61850ConfiguratorV3.IEC61850.Class;
using Xunit;

namespace _61850ConfiguratorV3.Tests
{
    /// <summary>
    /// Browse and update against the stand-in IED (stubs/Ied61850) on 127.0.0.1:102, the port the browser connects to.
    /// One class, so its tests never run at the same time.
    /// </summary>
    public class BrowseTests
    {
        static string Here { get { return AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar); } }

        static Process StartIed(string icd)
        {
            string config = new DirectoryInfo(Here).Parent.Name;
            string exe = Path.GetFullPath(Path.Combine(Here, "..", "..", "..", "..", "..", "stubs", "Ied61850", "bin", config, "net48", "Ied61850.exe"));
            var p = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" \"" + Path.Combine(Here, "Browse", icd) + "\" 102")
            { UseShellExecute = false, RedirectStandardOutput = true });
            string line = p.StandardOutput.ReadLine();
            Assert.StartsWith("Ied61850:", line);
            return p;
        }

        static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        /// <summary>Types the address into FormBrowse, clicks Browse and pumps messages until the browse ends.</summary>
        static FormBrowse Browse(List<string> messages)
        {
            CGlobal.ilMainImageList = CGlobal.ilMainImageList ?? new ImageList();
            var form = new FormBrowse();
            form.Show();
            Field<uiStatusBox>(form, "uiStatusBox").EventNewStatusMessage += m => messages.Add(m.eType + " " + m.sMessage);
            Field<ComboBox>(form, "cobxBrowse_ServerIP").Text = "127.0.0.1";
            var browse = Field<Button>(form, "btnBrowse_Browse");
            browse.PerformClick();
            Assert.False(browse.Enabled);
            var until = DateTime.Now.AddSeconds(40);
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
                Field<Button>(form, "btnOk").PerformClick();
                var project = form.BrowsedProject;

                Assert.Equal("IED1", project.GetServer().Name);
                Assert.Equal(new[] { "LD0", "PROT" }, project.OfType<CLogicalDevice>().Select(x => x.Name).OrderBy(x => x));
                var report = project.OfType<CReport>().Single(x => x.Buffered);
                Assert.Equal("brcb", report.Name);
                Assert.Equal(2, report.InstanceCount);
                Assert.Equal("DS1", report.DataSet);
                Assert.Equal("IED1LD0/LLN0$BR$brcb", report.ReportID);
                var goose = project.OfType<CGoose>().Single();
                Assert.Equal("IED1_GOOSE1", goose.AppID);
                Assert.Equal(2, project.OfType<CDataSetEntry>().Count());
                Assert.Equal("IED1", tree.Nodes[0].Text);
            }
            finally
            {
                ied.Kill();
            }
        }
    
        [Fact]
        public void Browse_NothingAnswers_EndsInTimeoutMessage()
        {
            var messages = new List<string>();
            var form = Browse(messages);
            Assert.Contains("ENUM_MSG_ERROR " + CLanguageModel.GetText("sBrowse_ServerTimeout"), messages);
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
    }
}
