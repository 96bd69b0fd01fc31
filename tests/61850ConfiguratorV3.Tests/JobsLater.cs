using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace _61850ConfiguratorV3.Tests
{
    /// <summary>Jobs 9 back to 5 of the program (issue 7).</summary>
    [Collection("CGlobal")]
    public class JobsLater
    {
        static string Run(string sFile, string sArgs, int iTimeout = 30000)
        {
            var psi = new ProcessStartInfo(sFile, sArgs) { UseShellExecute = false, RedirectStandardOutput = true };
            using (var p = Process.Start(psi))
            {
                string sOut = p.StandardOutput.ReadToEnd();
                Assert.True(p.WaitForExit(iTimeout));
                return sOut.Trim();
            }
        }

        [Fact]
        public void Start_WithoutLicence_ShowsTheMessageAndCloses()
        {
            // As the README starts it: language only, no mode argument, so no licence.
            var psi = new ProcessStartInfo("mono", "61850ConfiguratorV3.exe en")
            { UseShellExecute = false, WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory };
            // Its IDE pipe in a folder of its own, so it does not take over the pipe of this test process.
            psi.EnvironmentVariables["TMPDIR"] = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "t010_" + Guid.NewGuid().ToString("N"))).FullName;
            using (var p = Process.Start(psi))
            {
                try
                {
                    // The licence message box (title "Error") comes up; the program waits on it.
                    string sWindow = Run("timeout", "30 xdotool search --sync --name ^Error$").Split('\n').First();
                    Assert.NotEqual("", sWindow);
                    Assert.False(p.HasExited);
                    Run("xdotool", "windowfocus --sync " + sWindow);
                    Run("xdotool", "key Return");
                    // OK closes the program.
                    Assert.True(p.WaitForExit(20000));
                    Assert.Equal(0, p.ExitCode);
                }
                finally
                {
                    if (!p.HasExited) p.Kill();
                }
            }
        }
    }
}
