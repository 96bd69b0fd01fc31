using System;
using System.IO;
using System.Windows.Forms;

namespace IEC60870_Konfigurator
{
    static class Program
    {
        /// <summary>
        /// Der Haupteinstiegspunkt für die Anwendung.
        /// Arguments as ElreVia starts the tool: language, [CMD:mode], [temp folder], project name (third).
        /// </summary>
        [STAThread]
        static void Main(string[] aPara)
        {
            CGlobal.sDLLTempPath = Path.GetTempPath().TrimEnd('\\', '/');
            if (aPara.Length > 0)
            {
                foreach (string s in aPara)
                {
                    // "CMD:Export" gives "Export"
                    if (s.IndexOf("CMD", 0) != -1)
                        CGlobal.gsAutomationMode = s.Remove(0, 4);
                    else if (Directory.Exists(s))
                        CGlobal.sDLLTempPath = s.TrimEnd('\\', '/');
                }
                CGlobal.sCurrentLanguage = aPara[0].ToLower();
                if (aPara.Length > 2)
                    CGlobal.sCurrentProjectName = aPara[2];
            }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new FormMain());
        }
    }
}
