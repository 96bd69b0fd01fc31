/*
 * Serialises test bodies onto one background STA thread that drains a blocking work queue, and
 * adds helpers that answer windows opening during a test. Run creates and shows the main window
 * only on its first call. On every call it resets the window to a new project, clears the status
 * table and runs the body, then rethrows any failure on the calling thread. OnNext polls the open
 * forms from a WinForms timer, and CloseNext and AnswerFileDialog are built on it.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;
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
        /// <summary>
        /// The static constructor's thread is the only consumer, so queued items run one at a time
        /// in the order they were added.
        /// </summary>
        static readonly BlockingCollection<Action> _qWork = new BlockingCollection<Action>();
        static FormMain _fMain;
        /// <summary>
        /// Filled from the status box event, which is subscribed once when the main window is first
        /// created. Nothing here clears it, so messages pile up across tests.
        /// </summary>
        public static System.Collections.Generic.List<string> Log = new System.Collections.Generic.List<string>();

        static UiThread()
        {
            Thread t = new Thread(() => { foreach (Action a in _qWork.GetConsumingEnumerable()) a(); });
            t.SetApartmentState(ApartmentState.STA);
            // Marked background so the endless consumer loop does not keep the test process alive.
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
                        // Language, temp directory and the status subscription must be set before
                        // the main window is constructed, and they are set only once.
                        Cglobal.sCurrentLanguage = "en";
                        Cglobal.sTempDirectory = TestDir.Create();
                        UserInterface.uiStatusBox.EventNewStatusMessage += m => Log.Add(m.sMessage);
                        _fMain = new FormMain();
                        _fMain.Show();
                        // DoEvents lets the newly shown window handle its pending messages before
                        // any test touches it.
                        Application.DoEvents();
                    }
                    // The target system and a new project are reset on every run so each body
                    // starts from the same state.
                    Cglobal.eCurrentTarget = Cglobal.ENUM_TARGET_SYSTEM.ENUM_TARGET_PFC200;
                    _fMain.NewProject();
                    _fMain.uiStatusBoxMain.ClearTable();
                    aTest(_fMain);
                }
                catch (Exception ex) { exTest = ex; }
                finally { mreDone.Set(); }
            });
            // Waits at most 60 seconds. A hung body still occupies the single consumer thread, so
            // any later Run would queue behind it.
            if (!mreDone.Wait(60000))
                throw new TimeoutException("UI test did not finish");
            // Rethrowing through ExceptionDispatchInfo keeps the body's original stack trace on
            // the test thread.
            if (exTest != null)
                ExceptionDispatchInfo.Capture(exTest).Throw();
        }

        /// <summary>
        /// Hands the next window of type T to aAnswer as soon as it is shown (a modal one is open
        /// then) and returns a getter for it.
        /// </summary>
        public static Func<T> OnNext<T>(Action<T> aAnswer, Func<T, bool> fMatch = null) where T : Form
        {
            T fFound = null;
            // A WinForms timer ticks through the message loop of the thread that runs it,
            // including the nested loop of a modal dialog. That lets it find the dialog while the
            // test body is blocked inside ShowDialog.
            System.Windows.Forms.Timer t = new System.Windows.Forms.Timer { Interval = 50 };
            t.Tick += (s, e) =>
            {
                fFound = Application.OpenForms.OfType<T>().FirstOrDefault(fMatch ?? (x => true));
                // The timer is stopped before answering, so the callback runs only once even if
                // the form stays open.
                if (fFound != null) { t.Stop(); aAnswer(fFound); }
            };
            t.Start();
            // The getter also stops the timer, so calling it ends the polling and returns null if
            // no form has appeared yet.
            return () => { t.Stop(); return fFound; };
        }

        public static Func<T> CloseNext<T>() where T : Form
        {
            return OnNext<T>(x => x.Close());
        }

        /// <summary>
        /// Answers the next Open/Save file dialog (Mono's managed one) with sPath.
        /// </summary>
        public static void AnswerFileDialog(string sPath)
        {
            const BindingFlags bf = BindingFlags.NonPublic | BindingFlags.Instance;
            OnNext<Form>(fDlg =>
            {
                // Reflection reads the dialog form's private owner field to reach the FileDialog.
                // It writes the path into that dialog's file-name combo box and then invokes its
                // open/save click handler as if the button were pressed.
                object oDialog = fDlg.GetType().GetField("owner", bf).GetValue(fDlg);
                ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", bf).GetValue(oDialog)).Text = sPath;
                typeof(FileDialog).GetMethod("OnClickOpenSaveButton", bf).Invoke(oDialog, new object[] { null, EventArgs.Empty });
            }, x => x.GetType().Name == "DialogForm");
        }
    }

    static class TestDir
    {
        public static string Create()
        {
            // The GUID in N format (32 hex digits, no dashes) keeps each directory name unique.
            string sDir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "dnp3test_" + Guid.NewGuid().ToString("N"));
            System.IO.Directory.CreateDirectory(sDir);
            return sDir;
        }
    }
}
