/*
 * Runs project load, save, code export and SCL import and export on a worker thread while a modal
 * FormLoad dialog blocks the caller. Each public method creates the dialog, starts a named thread
 * that reports progress through the dialog's SetStatus, then calls ShowDialog. When the worker
 * ends it calls frm_Done, which marshals Close onto the dialog's thread so ShowDialog returns.
 * Results are left in the public properties, so a caller reads LoadValid, SaveXMLFile, ProjectXML
 * or the importers once the public method has returned. Each call replaces the shared _frmLoad
 * field.
 */
using _61850ConfiguratorV3.GUI;
using _61850ConfiguratorV3.GUI.UserInterface;
using _61850ConfiguratorV3.IEC61850.Class;
using _61850ConfiguratorV3.IEC61850.SCL.Client;
using _61850ConfiguratorV3.IEC61850.SCL.Server;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace _61850ConfiguratorV3.Engine
{
    internal class CAsyncLoadSave
    {
        #region Public Properties
        /// <summary>
        /// Written by each load, export and import worker: true on success, false when the work
        /// threw or the importer reported failure.
        /// </summary>
        public bool LoadValid { get; set; }
        /// <summary>
        /// Filled by SaveXML with the document built from the current project; this class does not
        /// write it to a file.
        /// </summary>
        public XmlDocument SaveXMLFile { get; set; }
        /// <summary>
        /// Set by SaveEXP from the code generator after GenerateCode has returned.
        /// </summary>
        public string ProjectXML { get; set; }
        /// <summary>
        /// Importer from the latest server-side SCL load, kept so the caller can read what was
        /// imported after the dialog closes.
        /// </summary>
        public IEC61850.SCL.Server.CsclImport SCLImportServer { get; set; }
        /// <summary>
        /// Importer from the latest client-side SCL load, kept for the caller in the same way.
        /// </summary>
        public IEC61850.SCL.Client.CsclImport SCLImportClient { get; set; }
        #endregion

        //================================================================================================================
        #region Private Parameters
        //================================================================================================================
        FormLoad _frmLoad;
        #endregion

        //================================================================================================================
        #region Public Functions
        //================================================================================================================
        public void LoadXML (uiStatusBox uiStatusBox, string sFileName, System.Windows.Forms.Form frmParent)
        {
            System.Threading.Thread startThread;
            _frmLoad = new FormLoad ();
            // The thread starts before ShowDialog, so the worker may finish before the dialog has
            // a window handle; frm_Done waits for that handle.
            startThread = new System.Threading.Thread (() => this.Thread_LoadXML (uiStatusBox, sFileName, _frmLoad.SetStatus));
            startThread.Name = "XML Project Load";
            startThread.Start ();
            // TextLoad is true for the load methods and false for the save and export methods.
            _frmLoad.TextLoad = true;
            // ShowDialog blocks this caller until FormLoadClose closes the form, so the result
            // properties are set by the time this method returns.
            _frmLoad.ShowDialog (frmParent);
            _frmLoad.Dispose ();
        }

        public void SaveXML (uiStatusBox uiStatusBox, System.Windows.Forms.Form frmParent)
        {
            System.Threading.Thread startThread;
            _frmLoad = new FormLoad ();
            startThread = new System.Threading.Thread (() => this.Thread_SaveXML (uiStatusBox, _frmLoad.SetStatus));
            startThread.Name = "XML Project Save";
            startThread.Start ();
            _frmLoad.TextLoad = false;
            _frmLoad.ShowDialog (frmParent);
            _frmLoad.Dispose ();
        }

        public void SaveEXP (uiStatusBox uiStatusBox, string sFileName, System.Windows.Forms.Form frmParent)
        {
            System.Threading.Thread startThread;
            _frmLoad = new FormLoad ();
            startThread = new System.Threading.Thread (() => this.Thread_SaveEXP (uiStatusBox, sFileName, _frmLoad.SetStatus));
            startThread.Name = "Project Save";
            startThread.Start ();
            _frmLoad.TextLoad = false;
            _frmLoad.ShowDialog (frmParent);
            _frmLoad.Dispose ();
        }

        public void LoadSCL_ServerOverview (uiStatusBox uiStatusBox, string sFileName, System.Windows.Forms.Form frmParent)
        {
            System.Threading.Thread startThread;
            _frmLoad = new FormLoad ();
            startThread = new System.Threading.Thread (() => this.Thread_LoadSCL_ServerOverview (uiStatusBox, sFileName, _frmLoad.SetStatus));
            startThread.Name = "XML Project Load";
            startThread.Start ();
            _frmLoad.TextLoad = true;
            _frmLoad.ShowDialog (frmParent);
            _frmLoad.Dispose ();
        }

        /// <summary>
        /// cServer is passed through to ImportServer on the worker thread.
        /// </summary>
        public void LoadSCL_Server (uiStatusBox uiStatusBox, string sFileName, System.Windows.Forms.Form frmParent, CServer cServer)
        {
            System.Threading.Thread startThread;
            _frmLoad = new FormLoad ();
            startThread = new System.Threading.Thread (() => this.Thread_LoadSCL_Server (uiStatusBox, sFileName, _frmLoad.SetStatus, cServer));
            startThread.Name = "SCL Project Load";
            startThread.Start ();
            _frmLoad.TextLoad = true;
            _frmLoad.ShowDialog (frmParent);
            _frmLoad.Dispose ();
        }

        public void LoadSCL_ClientOverview (uiStatusBox uiStatusBox, string sFileName, System.Windows.Forms.Form frmParent)
        {
            System.Threading.Thread startThread;
            _frmLoad = new FormLoad ();
            startThread = new System.Threading.Thread (() => Thread_LoadSCL_ClientOverview (uiStatusBox, sFileName, _frmLoad.SetStatus));
            startThread.Name = "XML Project Load";
            startThread.Start ();
            _frmLoad.TextLoad = true;
            _frmLoad.ShowDialog (frmParent);
            _frmLoad.Dispose ();
        }

        /// <summary>
        /// ListOfServer is passed through to the client importer's ImportServer on the worker
        /// thread.
        /// </summary>
        public void LoadSCL_Client (uiStatusBox uiStatusBox, string sFileName, System.Windows.Forms.Form frmParent, List<CServer> ListOfServer)
        {
            System.Threading.Thread startThread;
            _frmLoad = new FormLoad ();
            startThread = new System.Threading.Thread (() => Thread_LoadSCL_Client (uiStatusBox, sFileName, _frmLoad.SetStatus, ListOfServer));
            startThread.Name = "XML Project Load";
            startThread.Start ();
            _frmLoad.TextLoad = true;
            _frmLoad.ShowDialog (frmParent);
            _frmLoad.Dispose ();
        }

        /// <summary>
        /// Exports CGlobal.cServerProject through the server-side CsclExport in Thread_SaveSCL.
        /// </summary>
        public void SaveSCL_Client (uiStatusBox uiStatusBox, string sFileName, System.Windows.Forms.Form frmParent)
        {
            System.Threading.Thread startThread;
            _frmLoad = new FormLoad ();

            startThread = new System.Threading.Thread (() => this.Thread_SaveSCL (uiStatusBox, sFileName, _frmLoad.SetStatus));
            startThread.Name = "SCL Project Save";
            startThread.Start ();
            _frmLoad.TextLoad = false;
            _frmLoad.ShowDialog (frmParent);
            _frmLoad.Dispose ();
        }
        #endregion

        #region Private Functions
        //================================================================================================================
        private void Thread_LoadXML (uiStatusBox uiStatusBoxMain, string sFileName, System.Action<string> SetStatus)
        {
            try
            {
                // The four global projects are cleared before parsing, so the previous project is
                // gone even when the new file fails to load.
                CGlobal.cServerProjectFCSort.Clear();
                CGlobal.cServerProject.Clear();
                CGlobal.cClientProject.Clear();
                CGlobal.cSubscriberProject.Clear();

                XmlDocument xmlDocument = new XmlDocument();
                System.IO.FileInfo fileInfo = new System.IO.FileInfo (sFileName);
                // Load the XML file
                xmlDocument.Load (sFileName);
                CXmlManager cCXmlManager = new CXmlManager ();
                cCXmlManager.uiStatusBoxMain = uiStatusBoxMain;
                // ReadProject's result becomes LoadValid. Any exception from Load or ReadProject,
                // such as a missing file or malformed XML, sets it to false instead.
                LoadValid = cCXmlManager.ReadProject (xmlDocument, SetStatus);
            }
            catch (System.Exception)
            {
                LoadValid = false;
            }
            // Called outside the try, so the dialog closes whether the load succeeded or not.
            this.frm_Done (this, null);
        }

        private void Thread_SaveXML (uiStatusBox uiStatusBoxMain, System.Action<string> SetStatus)
        {
            CXmlManager cCXmlManager = new CXmlManager ();
            cCXmlManager.uiStatusBoxMain = uiStatusBoxMain;
            // The generated XmlDocument is only stored here, and SaveXMLFile keeps it after the
            // dialog closes.
            SaveXMLFile = cCXmlManager.SaveProject(SetStatus);
            this.frm_Done (this, null);
        }

        private void Thread_SaveEXP (uiStatusBox uiStatusBoxMain, string sFileName, System.Action<string> SetStatus)
        {
            try
            {
                // The status text is looked up by key in the language model before generation
                // starts.
                SetStatus.Invoke (CLanguageModel.GetText ("sMsg_GenerateCode"));
                Engine.CodeGenerator.CCodeGenerator CCodeGenerator = new Engine.CodeGenerator.CCodeGenerator();
                CCodeGenerator.GenerateCode(sFileName);
                // ProjectXML and LoadValid are set only after GenerateCode returns; on an
                // exception ProjectXML keeps its earlier value.
                this.ProjectXML = CCodeGenerator.ProjectXML;
                this.LoadValid = true;
            }
            catch (System.Exception)
            {
                this.LoadValid = false;
            }
            this.frm_Done(this, null);
        }

        private void Thread_LoadSCL_ServerOverview (uiStatusBox uiStatusBoxMain, string sFileName, System.Action<string> SetStatus)
        {
            SCLImportServer = new IEC61850.SCL.Server.CsclImport ();
            // The importer's return is negated, so a false return counts as success and a true
            // return sets LoadValid to false.
            LoadValid = !SCLImportServer.ImportServerOverview (sFileName, CGlobal.ENUM_61850_TARGET.Server, SetStatus);
            this.frm_Done (this, null);
        }
        private void Thread_LoadSCL_Server (uiStatusBox uiStatusBoxMain, string sFileName, System.Action<string> SetStatus, CServer cServer)
        {
            // A fresh importer is made on each call, so SCLImportServer holds only the latest
            // import.
            SCLImportServer = new IEC61850.SCL.Server.CsclImport ();
            LoadValid = !SCLImportServer.ImportServer (sFileName, CGlobal.ENUM_61850_TARGET.Server, SetStatus, cServer);
            this.frm_Done (this, null);
        }
        private void Thread_LoadSCL_ClientOverview (uiStatusBox uiStatusBoxMain, string sFileName, System.Action<string> SetStatus)
        {
            SCLImportClient = new IEC61850.SCL.Client.CsclImport ();
            LoadValid = !SCLImportClient.ImportServerOverview (sFileName, CGlobal.ENUM_61850_TARGET.Client, SetStatus);
            this.frm_Done (this, null);
        }
        private void Thread_LoadSCL_Client (uiStatusBox uiStatusBoxMain, string sFileName, System.Action<string> SetStatus, List<CServer> ListOfServer)
        {
            SCLImportClient = new IEC61850.SCL.Client.CsclImport ();
            // The return is negated as in the server import: a false return means the client
            // import succeeded.
            LoadValid = !SCLImportClient.ImportServer (sFileName, CGlobal.ENUM_61850_TARGET.Client, SetStatus, ListOfServer);
            this.frm_Done (this, null);
        }
        private void Thread_SaveSCL (uiStatusBox uiStatusBoxMain, string sFileName, System.Action<string> SetStatus)
        {
            IEC61850.SCL.Server.CsclExport CsclExport = new IEC61850.SCL.Server.CsclExport();
            CsclExport.uiStatusBoxMain = uiStatusBoxMain;
            SetStatus.Invoke (CLanguageModel.GetText ("lblFormLoadSave_Save"));
            // The whole global server project is exported to sFileName, with progress reported
            // through SetStatus.
            CsclExport.Export(CGlobal.cServerProject, sFileName, SetStatus);
            this.frm_Done (this, null);
        }
        //================================================================================================================
        private void frm_Done (object sender, System.EventArgs e)
        {
            // Runs on the worker thread. Control.Invoke needs the form's handle, which ShowDialog
            // creates on the UI thread, so polling every 10 ms covers a worker that finishes
            // first. Invoke then runs FormLoadClose on the UI thread and waits for it.
            if (this._frmLoad != null)
            {
                while (!this._frmLoad.IsHandleCreated)
                {
                    System.Threading.Thread.Sleep (10);
                }
                StartFormEventHandler Call = new StartFormEventHandler (FormLoadClose);
                this._frmLoad.Invoke (Call);
            }
        }

        /// <summary>
        /// Parameterless delegate through which Control.Invoke calls FormLoadClose.
        /// </summary>
        delegate void StartFormEventHandler ();
        private void FormLoadClose ()
        {
            // Any exception from Close is swallowed, so the worker's Invoke call does not rethrow
            // it.
            try
            {
                if (this._frmLoad != null)
                {
                    this._frmLoad.Close ();
                }
            }
            catch (System.Exception)
            {

            }
        }
        #endregion
    }
}
