/*
 * Starts the Windows Forms application: up to three positional command-line arguments go into
 * CGlobal as lowercased language, configuration file path and project name, then frmMain runs. Any
 * exception from this is caught and ignored.
 */
using System;
using System.Windows.Forms;

namespace IEC61850Konfigurator
{
    static class Program
    {
        /// <summary>
        /// Der Haupteinstiegspunkt für die Anwendung.
        /// </summary>
        [STAThread]
        static void Main(string[] aPara)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            try
            {
                // A later argument is read only when all earlier ones are given.
                if (aPara.Length > 0)
                {
                    CGlobal.gsLanguage = aPara[0].ToLower();
                    if (aPara.Length > 1)
                    {
                        CGlobal.gsKonfigFilePath = aPara[1];
                        if (aPara.Length > 2)
                            CGlobal.gsProjectName = aPara[2];
                    }
                }

                Application.Run(new frmMain());
            }
            catch (Exception)
            {
            }       
        }
    }
}
