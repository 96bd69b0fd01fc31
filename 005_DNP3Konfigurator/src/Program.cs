/*
 * Reads the command-line arguments into Cglobal settings, then starts the main window.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DNP3Konfigurator
{
    static class Program
    {
        /// <summary>
        /// Der Haupteinstiegspunkt für die Anwendung.
        /// </summary>
        [STAThread]
        static void Main(string[] aPara)
        {
            if (aPara.Length > 0)
            {
                foreach(string s in aPara)
                {
                    // An argument containing "CMD" loses its first four characters; for example
                    // "CMD=run" sets automation mode to "run".
                    if (s.IndexOf("CMD", 0) != -1)
                    {
                        Cglobal.sAutomationMode = s.Remove(0, 4);
                    }
                    else
                    {
                        // Any other argument that names an existing file becomes the startup
                        // project path; when several do, the last one wins.
                        if (System.IO.File.Exists(s))
                            Cglobal.sStartUp_ProjectPath = s;
                    }
                }
                // The first argument is always taken as the language, lowercased, even if it was
                // also handled above.
                Cglobal.sCurrentLanguage = aPara[0].ToLower();
                // A third argument, when present, is stored as the project name.
                if (aPara.Length > 2)
                {
                    Cglobal.sCurrentProjectName = aPara[2];
                }
            }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new FormMain());
        }
    }
}
