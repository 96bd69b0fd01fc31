using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;

namespace DNP3Konfigurator.Tests
{
    /// <summary>
    /// Runs test bodies on one STA thread that owns the single main window, so the status box's
    /// Invoke calls stay on the thread that created it.
    /// </summary>
    static class UiThread
    {
        static readonly BlockingCollection<Action> _qWork = new BlockingCollection<Action>();
        static FormMain _fMain;
        public static System.Collections.Generic.List<string> Log = new System.Collections.Generic.List<string>();

        static UiThread()
        {
            Thread t = new Thread(() => { foreach (Action a in _qWork.GetConsumingEnumerable()) a(); });
            t.SetApartmentState(ApartmentState.STA);
            t.IsBackground = true;
            t.Start();
        }

        public static void Run(Action<FormMain> aTest)
        {
            Exception exTest = null;
            ManualResetEventSlim mreDone = new ManualResetEventSlim();
            _qWork.Add(() =>
            {
                try
                {
                    if (_fMain == null)
                    {
                        Cglobal.sCurrentLanguage = "en";
                        Cglobal.sTempDirectory = TestDir.Create();
                        UserInterface.uiStatusBox.EventNewStatusMessage += m => Log.Add(m.sMessage);
                        _fMain = new FormMain();
                        _fMain.Show();
                        Application.DoEvents();
                    }
                    Cglobal.eCurrentTarget = Cglobal.ENUM_TARGET_SYSTEM.ENUM_TARGET_PFC200;
                    _fMain.NewProject();
                    _fMain.uiStatusBoxMain.ClearTable();
                    aTest(_fMain);
                }
                catch (Exception ex) { exTest = ex; }
                finally { mreDone.Set(); }
            });
            if (!mreDone.Wait(60000))
                throw new TimeoutException("UI test did not finish");
            if (exTest != null)
                ExceptionDispatchInfo.Capture(exTest).Throw();
        }

        /// <summary>
        /// Closes the next modal window of type T as soon as it is shown and hands it back.
        /// </summary>
        public static Func<T> CloseNext<T>() where T : Form
        {
            T fFound = null;
            System.Windows.Forms.Timer t = new System.Windows.Forms.Timer { Interval = 50 };
            t.Tick += (s, e) =>
            {
                fFound = Application.OpenForms.OfType<T>().FirstOrDefault();
                if (fFound != null) { t.Stop(); fFound.Close(); }
            };
            t.Start();
            return () => { t.Stop(); return fFound; };
        }
    }

    static class TestDir
    {
        public static string Create()
        {
            string sDir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "dnp3test_" + Guid.NewGuid().ToString("N"));
            System.IO.Directory.CreateDirectory(sDir);
            return sDir;
        }
    }
}
