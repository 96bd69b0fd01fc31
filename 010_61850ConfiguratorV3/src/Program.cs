/*
 * Reads optional positional arguments into shared global settings, then runs the main form's
 * message loop.
 */
using System;
using System.Windows.Forms;

namespace _61850ConfiguratorV3
{
    static class Program
    {
        [STAThread]
        static void Main(string[] aPara)
        {
            // Arguments are positional (language, licence flag, project name), so later ones are
            // read only when earlier ones exist.
            if(aPara.Length > 0)
            {
                CGlobal.sCurrentLanguage = aPara[0].ToLower();

                if(aPara.Length > 1)
                {
                    // Case-insensitive: "ms" also sets the flag, and any other value clears it.
                    CGlobal.xLicensed = (aPara[1].ToUpper() == "MS");
                }
                if(aPara.Length > 2)
                {
                    CGlobal.sCurrentProjectName = aPara[2];
                }
            }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
        }
    }
}
