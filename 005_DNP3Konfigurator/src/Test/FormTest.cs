/*
 * Runs batch tests of DNP3 project XML files against a hidden ELREVIA instance and shows each
 * test's progress in a grid. Opening a folder turns each XML file into three test cases, one per
 * target (IPC, 880, PFC200), and each case becomes a grid row whose Tag points back to it. Start
 * marks the selected rows, empties the results folder and runs MainTest on a worker thread. For
 * each selected case the worker reads, checks and exports the project, then drives ELREVIA through
 * new, target, import and compile commands, an optional online login, and save and close. The
 * worker reaches the UI only through Invoke, and the Start button comes back when the progress bar
 * reaches the step total set at Start.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.IO;
using System.Xml;
using System.Diagnostics;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Threading;
using System.ComponentModel;

namespace DNP3Konfigurator.Test
{
    /// <summary>
    /// Keeps the ELREVIA process started in Init for the form's whole life and asks it to close in
    /// FormClosing.
    /// </summary>
    public class FormTest : Form
    {
        /// <summary>
        /// Idle is set at Start, Busy while MainTest works on a case, and Done or Error when it
        /// ends; the row colour follows these values.
        /// </summary>
        enum ENUM_STATUS { Idle, Busy, Error, Done };
        /// <summary>
        /// One project file tested against one target; the three cases built from the same XML file
        /// share Path and differ in target name, ID and Name suffix.
        /// </summary>
        class CTestCase
        {
            public int Index { get; set; }
            public string Name { get; set; }
            public string Path { get; set; }
            /// <summary>
            /// Holds the first log line containing "Warnung(en)" or an error text; it is null when
            /// the log has no such line, which HasNoErrors treats as failed.
            /// </summary>
            public String Description { get; set; }
            public Guid Guid { get; set; }
            public string TargetFolder { get; set; }
            public int TargetID { get; set; }
            public string TargetName { get; set; }
            /// <summary>
            /// Derived from TargetName in the constructor; a name not matched there leaves the
            /// property at its default value.
            /// </summary>
            public Cglobal.ENUM_TARGET_SYSTEM Target { get; set; }
            /// <summary>
            /// Cleared for all cases and set for the selected rows in tsbStart_Click; MainTest runs
            /// only cases with this flag.
            /// </summary>
            public bool Selected { get; set; }
            public ENUM_STATUS Result { get; set; }

            public CTestCase(int iIndex, string sName, string sPath, string sTargetFolder, string sTargetName, int iTargetID)
            {
                Index = iIndex;
                Name = sName;
                Path = sPath;
                Guid = Guid.NewGuid();
                TargetFolder = sTargetFolder;
                TargetName = sTargetName;
                TargetID = iTargetID;

                // "872" maps to the same target as "880", although MenuItem_Click only creates
                // "880" cases.
                if (sTargetName == "IPC")
                    Target = Cglobal.ENUM_TARGET_SYSTEM.ENUM_TARGET_IPC;
                else if (sTargetName == "880" || sTargetName == "872")
                    Target = Cglobal.ENUM_TARGET_SYSTEM.ENUM_TARGET_88x;
                else if (sTargetName == "PFC200")
                    Target = Cglobal.ENUM_TARGET_SYSTEM.ENUM_TARGET_PFC200;
            }
        }
        /// <summary>
        /// Shared by the worker thread, the window procedure hook and FormClosing.
        /// </summary>
        CelreviaInterface _cElreviaInterface = new CelreviaInterface();

        /// <summary>
        /// Grows with every folder opened and is never cleared, so the case indices keep counting
        /// up across opens.
        /// </summary>
        List<CTestCase> _lListOfTestCases = new List<CTestCase>();

        /// <summary>
        /// Set on each Open; tsbStart_Click empties or creates this folder before a run.
        /// </summary>
        string _sTargetPath = "";
        string _sElreViaFolder = "";

        /// <summary>
        /// Kept so FormClosing can close the hidden instance started in Init.
        /// </summary>
        Process _pElrevia;

        Font ftCellFont = new Font("Arial", 8, FontStyle.Regular);

        /// <summary>
        /// Carries one status bar update from the worker thread to UpdateGUI.
        /// </summary>
        class CGUIUpdate
        {
            public string Status { get; set; }
            /// <summary>
            /// Written straight into tsProgress.Value, so it has to lie between 0 and the Maximum
            /// set at Start.
            /// </summary>
            public int StatusValue { get; set; }
            public String Projekt { get; set; }
            public CGUIUpdate(string sStatus, string sProjekt, int iStatusVal)
            {
                Status = sStatus;
                StatusValue = iStatusVal;
                Projekt = sProjekt;
            }
        };

        Thread _trdTestThread;
        /// <summary>
        /// 0 means offline and 1 means online; the combo box handler copies it and the worker
        /// thread reads it.
        /// </summary>
        int _LogInType = 0;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.DataGridView dgvProject;
        private System.Windows.Forms.Panel plFill;
        private System.Windows.Forms.MenuStrip msMainMenu;
        private System.Windows.Forms.ToolStripMenuItem miMenuItem1_File;
        private System.Windows.Forms.ToolStripMenuItem miMenuItem1_Open;
        private System.Windows.Forms.ToolStrip tsStatusBottom;
        private System.Windows.Forms.ToolStripProgressBar tsProgress;
        private System.Windows.Forms.ToolStripButton tsbStart;
        private System.Windows.Forms.Panel plBottom;
        private System.Windows.Forms.ToolStripTextBox tsProject;
        private System.Windows.Forms.ToolStripTextBox tsStatus;
        private System.Windows.Forms.ToolStripComboBox tscbxLogin;
       
        public FormTest()
        {
            InitializeComponent();
            
            Init();
        }

        private void Init()
        {
            // Command file handed to ELREVIA at startup with /cmd. It creates an empty project.
            string sCmdFileName = Path.GetTempPath() + "CMD.cmd";
            // The file is written and closed before ELREVIA starts, so the process can read the
            // whole command file.
            StreamWriter swCmdFile = new StreamWriter(sCmdFileName);
            swCmdFile.WriteLine("query off ok");
            swCmdFile.WriteLine("file new");
            swCmdFile.Flush();
            swCmdFile.Close();

            // ELREVIA V2.3 is looked up under the 32-bit program folder on Windows Vista and
            // later.
            if (Environment.OSVersion.Version.Major >= 6)
                _sElreViaFolder = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);
            else _sElreViaFolder = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);

            // The executable path is kept in this field and used again when a saved project is
            // opened by double-click.
            _sElreViaFolder += "\\3S Software\\ElreVia V2.3\\Elrevia.exe";

            ProcessStartInfo processInfo = new ProcessStartInfo();
            processInfo.FileName = _sElreViaFolder;

            // ELREVIA is started as a hidden remote instance that answers queries with OK and runs
            // the command file written above.
            processInfo.Arguments = "-remote /show icon /query off ok /cmd \"" + sCmdFileName + "\"";
            processInfo.WindowStyle = ProcessWindowStyle.Hidden;
            _pElrevia = Process.Start(processInfo);

            // The columns have to exist before UpdateDGV adds cells; setting index 0 fires the
            // combo box handler, which sets _LogInType to offline.
            CreateDataGridView();
            tscbxLogin.SelectedIndex = 0;
        }

        /// <summary>
        /// Exceptions are swallowed so that a ELREVIA instance that has already ended cannot stop
        /// the form from closing.
        /// </summary>
        private void FormTest_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // The close command below is still sent after this call, through the interface and
                // not through the process handle.
                _pElrevia.CloseMainWindow();

                _cElreviaInterface.ExecuteCommand2("Command.log", new string[] { "query off ok", "file close" } );
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Lets the default window procedure run first, then passes any message whose ID equals the
        /// interface's RemoteMessage, along with the interface's ObjGuid, to OnElreViaV23Opened.
        /// </summary>
        public void ParentWndProc(ref System.Windows.Forms.Message msg)
        {
            base.WndProc(ref msg);
            if (_cElreviaInterface.RemoteMessage == msg.Msg)
            {
                ElreViaV23OpenedEventArgs oEventArgs = new ElreViaV23OpenedEventArgs(_cElreviaInterface.ObjGuid, msg);

                _cElreviaInterface.OnElreViaV23Opened(this, oEventArgs);
            }
        }

        private void MenuItem_Click(object sender, EventArgs e)
        {
            // Only the Open menu item is handled here.
            if (sender == miMenuItem1_Open)
            {
                FolderBrowserDialog dlg = new FolderBrowserDialog();
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // Results go into a "DNP3 TestResults" subfolder of the chosen folder.
                    _sTargetPath = dlg.SelectedPath + "\\DNP3 TestResults";

                    // Only .xml files directly in the chosen folder are taken; subfolders are not
                    // searched.
                    List<String> lTestFiles = Directory.GetFiles(dlg.SelectedPath, "*.xml").ToList();

                    FileInfo info;
                    foreach (string sFile in lTestFiles)
                    {
                        info = new FileInfo(sFile);
                        // Remove drops the last four characters (".xml"), so "Test.xml" gives
                        // "Test_IPC", "Test_880" and "Test_PFC200"; with three cases already in
                        // the list they get indices 4, 5 and 6.
                        CTestCase testCase = new CTestCase(_lListOfTestCases.Count + 1, info.Name.Remove(info.Name.Length - 4)
                            + "_IPC", info.FullName, _sTargetPath, "IPC", 11937);
                        _lListOfTestCases.Add(testCase);

                        testCase = new CTestCase(_lListOfTestCases.Count + 1, info.Name.Remove(info.Name.Length - 4)
                            + "_880", info.FullName, _sTargetPath, "880", 11981);
                        _lListOfTestCases.Add(testCase);
                        testCase = new CTestCase(_lListOfTestCases.Count + 1, info.Name.Remove(info.Name.Length - 4)
                            + "_PFC200", info.FullName, _sTargetPath, "PFC200", 11960);
                        _lListOfTestCases.Add(testCase);
                    }

                    // Rebuilds every row, so cases from folders opened earlier stay in the grid.
                    UpdateDGV();
                }
                // Runs even when the dialog is cancelled, and resets the progress bar to 0.
                UpdateGUIAsync(new CGUIUpdate("Selektieren Sie die zu testenden Projekte", "", 0));
                
                tsbStart.BackColor = Color.LightGreen;
            }
        }


        delegate void UpdateGUIDelegate(CGUIUpdate cParameter);
        /// <summary>
        /// Invoke blocks the calling thread until UpdateGUI has run on the UI thread, so the worker
        /// waits for each status update.
        /// </summary>
        void UpdateGUIAsync(CGUIUpdate cParameter)
        {
            UpdateGUIDelegate del = new UpdateGUIDelegate(UpdateGUI);
            Invoke(del, cParameter);
        }

        private void UpdateGUI(CGUIUpdate cParameter)
        {
            tsProject.Text = cParameter.Projekt;

            tsStatus.Text = cParameter.Status;
            tsProgress.Value = cParameter.StatusValue;

            // This is the only place the Start button is enabled again after a run: once the last
            // step value reaches the Maximum set at Start.
            if (tsProgress.Value >= tsProgress.Maximum)
                tsbStart.Enabled = true;
        }
        /// <summary>
        /// Builds four columns whose order matches the four cells UpdateDGV puts in each row:
        /// number, name, done flag and result.
        /// </summary>
        private void CreateDataGridView()
        {
            dgvProject.Rows.Clear();
            dgvProject.Columns.Clear();

            CreateTextColumn("Column1", "No", true, 30, typeof(string));
            CreateTextColumn("Column2", "Projekt", true, 100, typeof(string));
            CreateCheckboxColumn("Column3", "Fertig", 40);
            CreateTextColumn("Column4", "Ergebnis", true, 120, typeof(string));
           
            // Column 3, the result, takes the width the other columns leave free.
            dgvProject.Columns[3].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        }

        /// <summary>
        /// Replaces all rows and tags each row with its case, which the selection, Start and
        /// double-click handlers rely on.
        /// </summary>
        private void UpdateDGV()
        {
            dgvProject.Rows.Clear();
            foreach (CTestCase cTestCase in _lListOfTestCases)
            {
                // An empty row is added first and its cells are then replaced one by one by index.
                int iIndex = dgvProject.Rows.Add(new DataGridViewRow());
                DataGridViewCell[] cells = new DataGridViewCell[4];
                cells[0] = NewTextBoxCell(Color.White, null ,cTestCase.Index);
                cells[1] = NewTextBoxCell(Color.White, null, cTestCase.Name);
                cells[2] = NewCheckboxCell(Color.White, null, false);
                cells[3] = NewTextBoxCell(Color.White, null, "");

                int i = 0;
                foreach (DataGridViewCell cell in cells)
                {
                    dgvProject.Rows[iIndex].Cells[i++] = cell;
                    dgvProject.Rows[iIndex].Tag = cTestCase;
                }
            }
        }
        /// <summary>
        /// Finds the case's row by reference on Tag and updates its done flag, result text and
        /// colour; rows with another or no Tag are left alone.
        /// </summary>
        private void UpdateDGV(CTestCase cTestCase)
        {
            foreach (DataGridViewRow row in dgvProject.Rows)
            {
                if ((row.Tag != null) && row.Tag == cTestCase)
                {
                    // The done box is ticked for Error as well as Done, so it marks finished
                    // rather than passed.
                    row.Cells[2].Value = (cTestCase.Result == ENUM_STATUS.Done || cTestCase.Result == ENUM_STATUS.Error);
                    row.Cells[3].Value = cTestCase.Description;

                    foreach (DataGridViewCell cell in row.Cells)
                    {
                        // Idle leaves the colours unchanged, which is why tsbStart_Click resets
                        // the selected rows to white itself.
                        if (cTestCase.Result == ENUM_STATUS.Busy)
                            cell.Style.BackColor = Color.Yellow;
                        else
                        if (cTestCase.Result == ENUM_STATUS.Done)
                            cell.Style.BackColor = Color.LightGreen;
                        else
                        if (cTestCase.Result == ENUM_STATUS.Error)
                            cell.Style.BackColor = Color.Red;
                    }
                }
            }
        }

        delegate void UpdateDGVDelegate(CTestCase cTestCase);
        /// <summary>
        /// Marshals a row update to the UI thread; when called on the UI thread, as in
        /// tsbStart_Click, Invoke runs it directly.
        /// </summary>
        private void UpdateListOfClientDGV(CTestCase cTestCase)
        {
            UpdateDGVDelegate del = new UpdateDGVDelegate(UpdateDGV);
            Invoke(del, cTestCase);

        }

        /// <summary>
        /// The object initializer sets the tag, value and background of the cell's own style.
        /// </summary>
        DataGridViewTextBoxCell NewTextBoxCell(Color colorBackColor, object Tag, object Value)
        {
            return new DataGridViewTextBoxCell() { Tag = Tag, Value = Value, Style = { BackColor = colorBackColor } };
        }
        DataGridViewCheckBoxCell NewCheckboxCell(Color colorBackColor, object Tag, object Value)
        {
            return new DataGridViewCheckBoxCell() { Tag = Tag, Value = Value, Style = { Alignment = DataGridViewContentAlignment.MiddleCenter, 
                BackColor = colorBackColor } };
        }
        DataGridViewButtonCell NewButtonCell(Color colorBackColor, object Tag, object Value)
        {
            return new DataGridViewButtonCell() { Tag = Tag, Value = Value, Style = { Alignment = DataGridViewContentAlignment.MiddleCenter, 
                BackColor = colorBackColor, Padding = new Padding(0) } };
        }
        void CreateButtonColumn(string sColumnName, string sColumnText, int Width)
        {
            DataGridViewButtonColumn Column = new DataGridViewButtonColumn();
            Column.DataPropertyName = sColumnName;
            Column.HeaderText = sColumnText;
            Column.UseColumnTextForButtonValue = false;
            Column.ValueType = typeof(string);
            Column.Name = sColumnName;
            Column.DefaultCellStyle.Font = ftCellFont;
            Column.SortMode = DataGridViewColumnSortMode.Automatic;
            Column.Width = Width;
            dgvProject.Columns.Add(Column);
        }
        /// <summary>
        /// xReadonly is only stored in the column Tag; editing is blocked by the grid's ReadOnly
        /// setting in InitializeComponent.
        /// </summary>
        void CreateTextColumn(string sColumnName, string sColumnText, bool xReadonly, int Width, Type ColumnType)
        {
            DataGridViewTextBoxColumn Column = new DataGridViewTextBoxColumn();
            Column.HeaderText = sColumnText;
            Column.HeaderCell.Style.Font = ftCellFont;
            Column.DataPropertyName = sColumnName;
            Column.DefaultCellStyle.Font = ftCellFont;
            Column.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            Column.Width = Width;
            Column.ValueType = ColumnType;
            Column.Tag = xReadonly;
            dgvProject.Columns.Add(Column);
        }
        /// <summary>
        /// Used for the done column; UpdateDGV fills its cells with bool values.
        /// </summary>
        void CreateCheckboxColumn(string sColumnName, string sColumnText, int Width)
        {
            DataGridViewCheckBoxColumn Column = new DataGridViewCheckBoxColumn();
            Column.DataPropertyName = sColumnName;
            Column.HeaderText = sColumnText;
            Column.ValueType = typeof(string);
            Column.Name = sColumnName;
            Column.DefaultCellStyle.Font = ftCellFont;
            Column.SortMode = DataGridViewColumnSortMode.Automatic;
            Column.Width = Width;
            dgvProject.Columns.Add(Column);
        }
        void CreateComboboxColumn(string sColumnName, string sColumnText, int Width)
        {
            DataGridViewComboBoxColumn Column = new DataGridViewComboBoxColumn();
            Column.DataPropertyName = sColumnName;
            Column.HeaderText = sColumnText;
            Column.ValueType = typeof(string);
            Column.Name = sColumnName;
            Column.DefaultCellStyle.Font = ftCellFont;
            Column.SortMode = DataGridViewColumnSortMode.Automatic;
            Column.DisplayStyle = DataGridViewComboBoxDisplayStyle.ComboBox;
            Column.Width = Width;
            dgvProject.Columns.Add(Column);
        }

        /// <summary>
        /// Prepares the selected cases and starts the worker; with nothing selected it only shows a
        /// hint in the status box.
        /// </summary>
        private void tsbStart_Click(object sender, EventArgs e)
        {
            if (sender == tsbStart)
            {
                // ToList forces the lazy Select to run, so its side effect clears Selected on
                // every case.
                _lListOfTestCases.Select(c => { c.Selected = false; return c; }).ToList();

                // Only selected rows become part of the run; each one is reset to Idle with an
                // empty result.
                foreach (DataGridViewRow row in dgvProject.SelectedRows)
                {
                    if (row.Tag != null)
                    {
                        (row.Tag as CTestCase).Selected = true;
                        (row.Tag as CTestCase).Result = ENUM_STATUS.Idle;
                        (row.Tag as CTestCase).Description = "";
                        UpdateListOfClientDGV(row.Tag as CTestCase);

                        foreach (DataGridViewCell cell in row.Cells)
                            cell.Style.BackColor = Color.White;
                    }
                }

                // Earlier result files are deleted; a file that cannot be deleted ends the loop
                // without an error message.
                if (Directory.Exists(_sTargetPath))
                {
                    DirectoryInfo taskDirectory = new DirectoryInfo(_sTargetPath);
                    try
                    {
                        foreach (System.IO.FileInfo taskFile in taskDirectory.GetFiles()) taskFile.Delete();
                    }
                    catch (Exception) { }
                }
                else if (_sTargetPath.Length > 0) Directory.CreateDirectory(_sTargetPath);

                // The grid is checked before the thread starts, so at least one case is selected
                // whenever MainTest runs.
                if (dgvProject.SelectedRows.Count > 0)
                {
                    // Each case advances the progress by 9 steps offline or 13 online; three
                    // selected rows online give a Maximum of 39.
                    tsProgress.Maximum = ((tscbxLogin.SelectedIndex == 1) ? 13 : 9) * dgvProject.SelectedRows.Count;
                    tsbStart.Enabled = false;

                    // The worker thread only reads the selection flags set above, so a new
                    // selection cannot change a running test.
                    _trdTestThread = new Thread(new ThreadStart(MainTest));
                    _trdTestThread.Start();

                    // Start is already disabled, so the SelectionChanged handler does not
                    // overwrite the status text.
                    dgvProject.ClearSelection();
                }
                else tsStatus.Text = "Bitte selektieren Sie ein Projekt zum Test"; ;
            }
        }

        /// <summary>
        /// Runs on the worker thread; every case advances iStep by exactly 9 offline or 13 online
        /// steps, whichever path it takes, so the last value equals the progress Maximum.
        /// </summary>
        void MainTest()
        {
            int iStep = 1;

            foreach (CTestCase cTestCase in _lListOfTestCases)
            {
                if (cTestCase.Selected)
                {
                    cTestCase.Result = ENUM_STATUS.Busy;
                    UpdateListOfClientDGV(cTestCase);

                    // Set before the project is read, checked and exported, so those steps see
                    // this case's target.
                    Cglobal.eCurrentTarget = cTestCase.Target;

                    UpdateGUIAsync(new CGUIUpdate("Konfigurator: Projektdatei einlesen", cTestCase.Name, iStep++));

                    // Export file for this case, e.g. "<results folder>\Test_IPC.exp". It is
                    // imported into ELREVIA below.
                    string targetFileName = cTestCase.TargetFolder + "\\" + cTestCase.Name + ".exp";

                    //Read project
                    XmlDocument xmlProject = new XmlDocument();
                    try
                    {
                        // Load throws on a missing file or bad XML, and the catch turns that into
                        // a failed case.
                        xmlProject.Load(cTestCase.Path);
                        CxmlManager cxmlManager = new CxmlManager();
                        cxmlManager.ReadProject(xmlProject);
                    }
                    catch (Exception ex)
                    {
                        // Offline, the read step has already counted 1, 7 steps are skipped and
                        // the result counts 1, giving 9; online the skip is 11, giving 13.
                        FailTestCase(cTestCase, "Fehler beim Einlesen: " + ex.Message, _LogInType == 1 ? 11 : 7, ref iStep);
                        continue;
                    }

                    //Plausibility Check
                    DNP3Konfigurator.Data.DNP3.CPlausibilityCheck cPlausibilityCheck = new DNP3Konfigurator.Data.DNP3.CPlausibilityCheck();

                    // The checker and the generator below take no project argument; this call and
                    // GenerateCode run only after ReadProject has succeeded.
                    if (!cPlausibilityCheck.Check())
                    {
                        FailTestCase(cTestCase, "Fehler beim Plausibility Check", _LogInType == 1 ? 11 : 7, ref iStep);
                        continue;
                    }

                    UpdateGUIAsync(new CGUIUpdate("Konfigurator: Exportdatei erstellen", cTestCase.Name, iStep++));

                    DNP3Konfigurator.Data.DNP3.CCodeGenerator cCodeGenerator = new DNP3Konfigurator.Data.DNP3.CCodeGenerator();
                    try
                    {
                        // Writes the .exp file that the import command below loads into ELREVIA.
                        cCodeGenerator.GenerateCode(targetFileName);
                    }
                    catch (Exception ex)
                    {
                        // Two steps have counted here, so the skip is one less than after a read
                        // or check failure: 2+6+1=9 offline, 2+10+1=13 online.
                        FailTestCase(cTestCase, "Fehler beim Erstellen der Exportdatei: " + ex.Message, _LogInType == 1 ? 10 : 6, ref iStep);
                        continue;
                    }



                    //CDS Code
                    string sCDSParmeterFile = cTestCase.TargetFolder + "\\" + cTestCase.Name + ".log";

                    UpdateGUIAsync(new CGUIUpdate("ELREVIA: Neues Projekt erzeugen", cTestCase.Name, iStep++));
                    // Every command is passed the case's .log path, which is read back afterwards
                    // to judge the result.
                    _cElreviaInterface.ExecuteCommand(sCDSParmeterFile, new string[] { "query off ok", "file new" });

                    UpdateGUIAsync(new CGUIUpdate("ELREVIA: TargetID ändern", cTestCase.Name, iStep++));
                    // The target ID is taken from the case, as set in MenuItem_Click.
                    _cElreviaInterface.ExecuteCommand(sCDSParmeterFile, new string[] { "query off ok", "target " + 
                        cTestCase.TargetID.ToString()});

                    UpdateGUIAsync(new CGUIUpdate("ELREVIA: Projekt importieren", cTestCase.Name, iStep++));
                    _cElreviaInterface.ExecuteCommand(sCDSParmeterFile, new string[] {"query off ok", "project import \"" + 
                        targetFileName + "\"" } );

                    UpdateGUIAsync(new CGUIUpdate("ELREVIA: Compile", cTestCase.Name, iStep++));
                    // The compile result is taken from the log that is read right after this
                    // command.
                    _cElreviaInterface.ExecuteCommand(sCDSParmeterFile, new string[] { "query off ok", "project compile" });

                    // Find returns null when no line contains "Warnung(en)", and HasNoErrors then
                    // reports a failure.
                    if (File.Exists(sCDSParmeterFile))
                    {
                        StreamReader sr = new StreamReader(sCDSParmeterFile);
                        List<String> lLinesOfFile = new List<string>();
                        while (!sr.EndOfStream)
                            lLinesOfFile.Add(sr.ReadLine());

                        sr.Close();
                        cTestCase.Description = lLinesOfFile.Find(x => x.IndexOf("Warnung(en)") != -1);
                    }

                    // The online steps run only when the compile log reports "0 Fehler".
                    if (_LogInType == 1)
                    {
                        if (HasNoErrors(cTestCase.Description))
                        {
                            UpdateGUIAsync(new CGUIUpdate("ELREVIA: Kommunikationsparameter einstellen", cTestCase.Name, 
                                iStep++));
                            // The instance name "Test_" plus the target name must match one of the
                            // instances listed in the combo box message.
                            _cElreviaInterface.ExecuteCommand(sCDSParmeterFile, new string[] { "query off ok", "device instance Test_" 
                            + cTestCase.TargetName});

                            UpdateGUIAsync(new CGUIUpdate("ELREVIA: Login", cTestCase.Name, iStep++));
                            // The login command waits for the ONL_PROGRAMLOADED event before it
                            // returns.
                            _cElreviaInterface.ExecuteCommand(sCDSParmeterFile, new string[] { "query off ok", "online login",
                                "waitevent ONL_PROGRAMLOADED"});

                            UpdateGUIAsync(new CGUIUpdate("ELREVIA: Login Start", cTestCase.Name, iStep++));
                            _cElreviaInterface.ExecuteCommand(sCDSParmeterFile, new string[] { "query off ok", "online run" });

                            UpdateGUIAsync(new CGUIUpdate("ELREVIA: Logout", cTestCase.Name, iStep++));
                            _cElreviaInterface.ExecuteCommand(sCDSParmeterFile, new string[] { "query off ok", "online logout" });
                        }
                        else
                        {
                            cTestCase.Description = "Login nicht möglich: " + cTestCase.Description;
                            UpdateListOfClientDGV(cTestCase);
                            // Skips the four online steps so the step total still comes to 13.
                            iStep += 4;
                        }
                    }

                    UpdateGUIAsync(new CGUIUpdate("ELREVIA: Projekt speichern", cTestCase.Name, iStep++));
                    // ChangeExtension keeps the folder and case name, e.g. "Test_IPC.log" becomes
                    // "Test_IPC.pro", which is the file the double-click handler opens.
                    _cElreviaInterface.ExecuteCommand2(sCDSParmeterFile, new string[] { "query off ok", "file saveas \"" + 
                        Path.ChangeExtension(sCDSParmeterFile, "pro") + "\"" });

                    UpdateGUIAsync(new CGUIUpdate("ELREVIA: Projekt schließen", cTestCase.Name, iStep++));
                    // The close command logs to "Command.log", not to the case log.
                    _cElreviaInterface.ExecuteCommand2("Command.log", new string[] { "query off ok", "file close" });

                    // The log is read again after save and close, and the final result comes from
                    // this second reading.
                    if (File.Exists(sCDSParmeterFile))
                    {
                        StreamReader sr = new StreamReader(sCDSParmeterFile);
                        List<String> lLinesOfFile = new List<string>();
                        while (!sr.EndOfStream)
                            lLinesOfFile.Add(sr.ReadLine());

                        cTestCase.Description = lLinesOfFile.Find(x => x.IndexOf("Warnung(en)") != -1);

                        sr.Close();
                    }
                    else cTestCase.Description = "Fehler, konnte Logging der Datei '" + sCDSParmeterFile +
                    "' nicht laden.";

                    // Done only when the selected log line contains a stand-alone "0 Fehler"; a
                    // missing line or missing log gives Error.
                    cTestCase.Result = HasNoErrors(cTestCase.Description) ? ENUM_STATUS.Done : 
                        ENUM_STATUS.Error;
                    UpdateListOfClientDGV(cTestCase);
                    UpdateGUIAsync(new CGUIUpdate("Result: Test abgeschlossen", cTestCase.Name, iStep++));
                }
            }
        }

        /// <summary>
        /// Marks a case failed, skips the iSkipped steps it will not run and counts its result
        /// step.
        /// </summary>
        private void FailTestCase(CTestCase cTestCase, string sDescription, int iSkipped, ref int iStep)
        {
            // The description set here becomes the row's result text.
            cTestCase.Description = sDescription;
            cTestCase.Result = ENUM_STATUS.Error;
            iStep += iSkipped;
            UpdateListOfClientDGV(cTestCase);
            UpdateGUIAsync(new CGUIUpdate("Result: Test abgeschlossen", cTestCase.Name, iStep++));
        }

        /// <summary>
        /// Returns true only when "0 Fehler" occurs with no digit right before it; a null line
        /// returns false.
        /// </summary>
        private static bool HasNoErrors(string sLine)
        {
            if (sLine == null)
                return false;
            int i = sLine.IndexOf("0 Fehler");
            // For "0 Fehler, 2 Warnung(en)" the match is at 0 and is kept; for "10 Fehler" the
            // match at 1 follows '1', the next search finds nothing and the result is false.
            while (i > 0 && char.IsDigit(sLine[i - 1]))
                i = sLine.IndexOf("0 Fehler", i + 1);
            return i != -1;
        }

        /// <summary>
        /// Shows the selection count only while no run is active, because Start is disabled during
        /// a run.
        /// </summary>
        private void dgvProject_SelectionChanged(object sender, EventArgs e)
        {
            if ((dgvProject.SelectedRows != null) && tsbStart.Enabled == true)
                UpdateGUIAsync(new CGUIUpdate("Ausgewählte Projekte: " + dgvProject.SelectedRows.Count , "", 0));
        }

        private void tscbxLogin_SelectedIndexChanged(object sender, EventArgs e)
        {
            _LogInType = tscbxLogin.SelectedIndex;
            // Index 1 is "Online Test"; the message names the three device instances that MainTest
            // uses when logging in.
            if (tscbxLogin.SelectedIndex == 1)
            {
                MessageBox.Show("Folgende Instanzen müssen für den Online Modus im ELREVIA Kommunikationsparameter-Dialog eingerichtet werden:\r\nTest_IPC\r\nTest_880\r\nTest_PFC200",
                    "Info", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

        }

        /// <summary>
        /// Opens the saved .pro file of the first selected row, if one exists.
        /// </summary>
        private void dgvProject_CellContentDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (dgvProject.SelectedRows != null && dgvProject.SelectedRows.Count > 0)
            {
                // The path is rebuilt the same way MainTest saves it: the case's target folder
                // plus its name with ".pro".
                string sFileName = (dgvProject.SelectedRows[0].Tag as CTestCase).TargetFolder + "\\" +
                    (dgvProject.SelectedRows[0].Tag as CTestCase).Name + ".pro";

                if (File.Exists(sFileName))
                {
                    ProcessStartInfo processInfo = new ProcessStartInfo();
                    processInfo.FileName = _sElreViaFolder;

                    // The saved project opens in its own visible, maximized ELREVIA instance,
                    // separate from the hidden remote one.
                    processInfo.Arguments = "-remote /show icon /query off ok /file open \"" + sFileName + "\"";
                    processInfo.WindowStyle = ProcessWindowStyle.Maximized;
                    Process.Start(processInfo);
                }
            }
        }

        /// <summary>
        /// Disposes the designer components container; the ELREVIA process is handled in
        /// FormClosing, not here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls, docks the grid above the bottom status strip, and wires the menu,
        /// grid, Start, combo box and closing events to the handlers above.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormTest));
            this.dgvProject = new System.Windows.Forms.DataGridView();
            this.plFill = new System.Windows.Forms.Panel();
            this.msMainMenu = new System.Windows.Forms.MenuStrip();
            this.miMenuItem1_File = new System.Windows.Forms.ToolStripMenuItem();
            this.miMenuItem1_Open = new System.Windows.Forms.ToolStripMenuItem();
            this.tsStatusBottom = new System.Windows.Forms.ToolStrip();
            this.tsbStart = new System.Windows.Forms.ToolStripButton();
            this.tsProgress = new System.Windows.Forms.ToolStripProgressBar();
            this.tsProject = new System.Windows.Forms.ToolStripTextBox();
            this.tsStatus = new System.Windows.Forms.ToolStripTextBox();
            this.tscbxLogin = new System.Windows.Forms.ToolStripComboBox();
            this.plBottom = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.dgvProject)).BeginInit();
            this.plFill.SuspendLayout();
            this.msMainMenu.SuspendLayout();
            this.tsStatusBottom.SuspendLayout();
            this.plBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // dgvProject
            // 
            this.dgvProject.AllowUserToAddRows = false;
            this.dgvProject.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvProject.DefaultCellStyle = dataGridViewCellStyle1;
            this.dgvProject.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvProject.Location = new System.Drawing.Point(0, 0);
            this.dgvProject.Name = "dgvProject";
            this.dgvProject.ReadOnly = true;
            this.dgvProject.RowHeadersVisible = false;
            this.dgvProject.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvProject.Size = new System.Drawing.Size(940, 289);
            this.dgvProject.TabIndex = 0;
            this.dgvProject.CellContentDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvProject_CellContentDoubleClick);
            this.dgvProject.SelectionChanged += new System.EventHandler(this.dgvProject_SelectionChanged);
            // 
            // plFill
            // 
            this.plFill.Controls.Add(this.dgvProject);
            this.plFill.Dock = System.Windows.Forms.DockStyle.Fill;
            this.plFill.Location = new System.Drawing.Point(0, 24);
            this.plFill.Name = "plFill";
            this.plFill.Size = new System.Drawing.Size(940, 289);
            this.plFill.TabIndex = 1;
            // 
            // msMainMenu
            // 
            this.msMainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miMenuItem1_File});
            this.msMainMenu.Location = new System.Drawing.Point(0, 0);
            this.msMainMenu.Name = "msMainMenu";
            this.msMainMenu.Size = new System.Drawing.Size(940, 24);
            this.msMainMenu.TabIndex = 3;
            this.msMainMenu.Text = "menuStrip1";
            // 
            // miMenuItem1_File
            // 
            this.miMenuItem1_File.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miMenuItem1_Open});
            this.miMenuItem1_File.Name = "miMenuItem1_File";
            this.miMenuItem1_File.Size = new System.Drawing.Size(46, 20);
            this.miMenuItem1_File.Text = "Datei";
            // 
            // miMenuItem1_Open
            // 
            this.miMenuItem1_Open.Name = "miMenuItem1_Open";
            this.miMenuItem1_Open.Size = new System.Drawing.Size(111, 22);
            this.miMenuItem1_Open.Text = "Öffnen";
            this.miMenuItem1_Open.Click += new System.EventHandler(this.MenuItem_Click);
            // 
            // tsStatusBottom
            // 
            this.tsStatusBottom.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tsStatusBottom.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsStatusBottom.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbStart,
            this.tsProgress,
            this.tsProject,
            this.tsStatus,
            this.tscbxLogin});
            this.tsStatusBottom.Location = new System.Drawing.Point(0, 0);
            this.tsStatusBottom.Name = "tsStatusBottom";
            this.tsStatusBottom.Size = new System.Drawing.Size(940, 29);
            this.tsStatusBottom.TabIndex = 4;
            // 
            // tsbStart
            // 
            this.tsbStart.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tsbStart.AutoSize = false;
            this.tsbStart.BackColor = System.Drawing.Color.Silver;
            this.tsbStart.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsbStart.Image = ((System.Drawing.Image)(resources.GetObject("tsbStart.Image")));
            this.tsbStart.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbStart.Name = "tsbStart";
            this.tsbStart.Padding = new System.Windows.Forms.Padding(10);
            this.tsbStart.Size = new System.Drawing.Size(60, 22);
            this.tsbStart.Text = "Start";
            this.tsbStart.Click += new System.EventHandler(this.tsbStart_Click);
            // 
            // tsProgress
            // 
            this.tsProgress.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tsProgress.AutoSize = false;
            this.tsProgress.Name = "tsProgress";
            this.tsProgress.Size = new System.Drawing.Size(100, 22);
            // 
            // tsProject
            // 
            this.tsProject.AutoSize = false;
            this.tsProject.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tsProject.Name = "tsProject";
            this.tsProject.ReadOnly = true;
            this.tsProject.Size = new System.Drawing.Size(100, 23);
            // 
            // tsStatus
            // 
            this.tsStatus.AutoSize = false;
            this.tsStatus.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tsStatus.Name = "tsStatus";
            this.tsStatus.ReadOnly = true;
            this.tsStatus.Size = new System.Drawing.Size(400, 23);
            this.tsStatus.Text = "Öffnen Sie einen Projekt Ordner";
            // 
            // tscbxLogin
            // 
            this.tscbxLogin.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.tscbxLogin.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.tscbxLogin.Items.AddRange(new object[] {
            "Offline Test",
            "Online Test"});
            this.tscbxLogin.Name = "tscbxLogin";
            this.tscbxLogin.Size = new System.Drawing.Size(121, 29);
            this.tscbxLogin.SelectedIndexChanged += new System.EventHandler(this.tscbxLogin_SelectedIndexChanged);
            // 
            // plBottom
            // 
            this.plBottom.Controls.Add(this.tsStatusBottom);
            this.plBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.plBottom.Location = new System.Drawing.Point(0, 313);
            this.plBottom.Name = "plBottom";
            this.plBottom.Size = new System.Drawing.Size(940, 29);
            this.plBottom.TabIndex = 5;
            // 
            // FormTest
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(940, 342);
            this.Controls.Add(this.plFill);
            this.Controls.Add(this.plBottom);
            this.Controls.Add(this.msMainMenu);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormTest";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "DNP3 Tester";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormTest_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.dgvProject)).EndInit();
            this.plFill.ResumeLayout(false);
            this.msMainMenu.ResumeLayout(false);
            this.msMainMenu.PerformLayout();
            this.tsStatusBottom.ResumeLayout(false);
            this.tsStatusBottom.PerformLayout();
            this.plBottom.ResumeLayout(false);
            this.plBottom.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
