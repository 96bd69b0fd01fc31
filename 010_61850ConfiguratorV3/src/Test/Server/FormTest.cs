/*
 * Builds server test cases from XML files in a chosen folder, lists them in a grid and hands the
 * selected ones to a CAutoTest runner, which reports back through two callbacks. The constructor
 * calls StartELREVIA on the runner and ties its Close to the form's disposal.
 * UpdateListOfServerDGV and UpdateGUIAsync use Invoke, so runner callbacks change the grid and
 * status strip only on the UI thread. A null CGUIUpdate marks the end of a run and re-enables
 * Start. A third button writes one XML project per logical node and per standard edition.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.IO;

namespace _61850ConfiguratorV3.Test.Server
{
    public partial class FormTest : Form
    {
        /// <summary>
        /// The grid rows share these instances through their Tag, so changing a case here is what
        /// later row refreshes show.
        /// </summary>
        List<CTestCase> _lListOfTestCases = new List<CTestCase>();
        /// <summary>
        /// Created with the form and used by the constructor, the message hook, Start/Stop and the
        /// double-click.
        /// </summary>
        CAutoTest _cAutoTest = new CAutoTest();
        /// <summary>
        /// Row height in pixels; the designer code also uses it for both tool strip heights and the
        /// grid's top offset.
        /// </summary>
        private const int C_ROW_HEIGHT = 25;

        /// <summary>
        /// Stays empty until a folder is opened, and the Start branch creates no directory while it
        /// is empty.
        /// </summary>
        string _sTargetPath = "";

        public FormTest()
        {
            InitializeComponent();

            _cAutoTest.StartELREVIA();
            // The runner is closed when the form is disposed, so it lives as long as the form.
            this.Disposed += (s, e) => _cAutoTest.Close();

            CreateDataGridView();
        }

        
        /// <summary>
        /// UpdateDGV relies on this column order: index 2 is the check box and index 3 the result
        /// text.
        /// </summary>
        private void CreateDataGridView()
        {
            //Name, Header, ReadOnly, Width, Type
            dgvProject.Rows.Clear();
            dgvProject.Columns.Clear();

            CGlobal.CreateTextColumn(dgvProject, "Column1", "No", true, 35, typeof(string), null);
            CGlobal.CreateTextColumn(dgvProject, "Column2", "Projekt", true, 200, typeof(string), null);
            CGlobal.CreateCheckboxColumn(dgvProject, "Column3", "Fertig", true, 40, null);
            CGlobal.CreateTextColumn(dgvProject, "Column4", "Ergebnis", true, 120, typeof(string), null);
            // The result column takes whatever width the other three leave.
            dgvProject.Columns[3].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;

        }

        public void ParentWndProc(ref Message msg)
        {
            // The form handles the message first; only then does the runner see it.
            base.WndProc(ref msg);
            _cAutoTest.ParentWndProc(ref msg);
        }

        /// <summary>
        /// Button- und TextBox-Event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Icon_Click(object sender, EventArgs e)
        {
            // All three toolbar buttons share this handler, and the sender picks the action.
            if (sender == tsbOpen)
            {
                // The list is cleared before the dialog, so cancelling leaves an empty list and an
                // empty grid.
                _lListOfTestCases.Clear();

                FolderBrowserDialog f = new FolderBrowserDialog();
                if (Directory.Exists(@"D:\Anna\Projekte\IEC 61850\Test\Test Case"))
                {
                    f.SelectedPath = @"D:\Anna\Projekte\IEC 61850\Test\Test Case";
                }
                if (f.ShowDialog() == DialogResult.OK)
                {
                    _sTargetPath = f.SelectedPath + @"\Server TestResults";
                    List<string> dFiles = (Directory.GetFiles(f.SelectedPath, "*.xml")).ToList();
                    foreach (string dFile in dFiles)
                    {
                        FileInfo fileInfo = new FileInfo(dFile);
                        // Each XML file gives two cases, Standard then VarInit; for a.xml and
                        // b.xml this yields indices 1 to 4 named a.xml_PFC200,
                        // a.xml_PFC200_VarInit, b.xml_PFC200, b.xml_PFC200_VarInit.
                        _lListOfTestCases.Add(new CTestCase(_lListOfTestCases.Count + 1, fileInfo.Name + "_PFC200", fileInfo.FullName, _sTargetPath, "PFC200", 11968, CTestCase.ENUM_CASETYP.Standard));
                        _lListOfTestCases.Add(new CTestCase(_lListOfTestCases.Count + 1, fileInfo.Name + "_PFC200_VarInit", fileInfo.FullName, _sTargetPath, "PFC200", 11968, CTestCase.ENUM_CASETYP.VarInit));
                    }
                }

                UpdateDGV();
                UpdateGUIAsync(new CGUIUpdate("Selektieren Sie die zu testenden Projekte", "", 0));

                tsbStart.BackColor = Color.LightGreen;
            }
            else if (sender == tsbStart)
            {
                // The button text holds the run state: this exact text means idle, anything else
                // means a run is active.
                if (tsbStart.Text == "  Start  ")
                {
                    //Alle Zurücksetzen
                    _lListOfTestCases.Select(c => { c.Selected = false; return c; }).ToList();

                    // Only selected rows with a Tag are marked Selected and reset; every other
                    // case keeps the Selected false set just above.
                    foreach (DataGridViewRow dgvRow in dgvProject.SelectedRows)
                    {
                        if (dgvRow.Tag != null)
                        {
                            ((CTestCase)dgvRow.Tag).Selected = true;
                            ((CTestCase)dgvRow.Tag).Result = CTestCase.ENUM_STATUS.Idle;
                            ((CTestCase)dgvRow.Tag).Description = "";

                            // UpdateDGV sets no colour for Idle, so the loop below paints the row
                            // white itself.
                            UpdateListOfServerDGV((CTestCase)dgvRow.Tag);

                            foreach (DataGridViewCell cell in dgvRow.Cells)
                            {
                                cell.Style.BackColor = Color.White;
                            }
                        }
                    }

                    //Lösche alle Dateien im Testfall-Ordner
                    if (Directory.Exists(_sTargetPath))
                    {
                        DirectoryInfo di = new DirectoryInfo(_sTargetPath);
                        try
                        {
                            // The first file that can't be deleted ends the loop quietly, and the
                            // run still starts.
                            foreach (FileInfo file in di.GetFiles())
                            {
                                file.Delete();
                            }
                        }
                        catch (Exception)
                        {
                            //Wenn noch Files vom Umlaufvorher noch im Res.-Ordner liegen macht nix
                        }
                    }
                    else if (_sTargetPath != "")
                    {
                        Directory.CreateDirectory(_sTargetPath);
                    }
                    
                    //Test-Starten
                    if (dgvProject.SelectedRows.Count > 0)
                    {
                        // Values the runner sends in StatusValue must stay within 0 to 10, since
                        // ProgressBar.Value throws outside its range.
                        tsProgress.Maximum = 10;
                        tsbStart.Text = " Stop ";
                        tsbStart.BackColor = Color.Red;

                        //Apee-Thread starten
                        _cAutoTest.MainTask(_lListOfTestCases, UpdateListOfServerDGV, UpdateGUIAsync);

                        // The selection has already been copied into the Selected flags before
                        // MainTask was called.
                        dgvProject.ClearSelection();
                    }
                    else
                    {
                        tsStatus.Text = "Bitte selektieren Sie ein Projekt zum Test";
                    }
                }
                else
                {
                    // The run ends after its current case; Start waits for that end.
                    _cAutoTest.Stop();
                    // Start stays disabled until the runner sends a null CGUIUpdate, which
                    // UpdateGUI takes as the end of the run.
                    tsbStart.Enabled = false;
                    tsbStart.Text = "  Start  ";
                    tsbStart.BackColor = Color.LightGreen;
                    tsProgress.Value = 0;
                }
            }
            else if(sender == tsbCreateXML)
            {
                FolderBrowserDialog f = new FolderBrowserDialog();
                f.Description = "Ziel-Ordner der XML Dateien";
                if (Directory.Exists(@"C:\Anna\Projekte\IEC 61850\Test\Test Case"))
                {
                    f.SelectedPath = @"C:\Anna\Projekte\IEC 61850\Test\Test Case";
                }
                if (f.ShowDialog() == DialogResult.OK)
                    CreateXMLTestFiles(f.SelectedPath);
            }
        }

        /// <summary>
        /// For each ENUM_61850_STANDARD value the global edition is set and a subfolder named after
        /// it is created; then every logical node except LLN0 and LPHD gets a fresh project and is
        /// saved as sPath\&lt;standard&gt;\&lt;node name&gt;_&lt;node edition&gt;.xml.
        /// </summary>
        private void CreateXMLTestFiles(string sPath)
        {
            Engine.CServer_ViewModel cViewModel = new Engine.CServer_ViewModel();

            foreach (CGlobal.ENUM_61850_STANDARD eEnum in Enum.GetValues(typeof(CGlobal.ENUM_61850_STANDARD)))
            {
                CGlobal.eServerEdition = eEnum;
                Directory.CreateDirectory(sPath + @"\" + eEnum.ToString() + @"\");
                foreach (IEC61850.Class.CLogicalNode cLN in Engine.C61850Model.GetLogicalNodes())
                {
                    if (cLN.Name == "LLN0" || cLN.Name == "LPHD")
                        continue;

                    //Projekt neu anelgen
                    CGlobal.xServerAddAllObjects = false;
                    // Clearing the global project for each node keeps one node per file.
                    CGlobal.cServerProject.Clear();
                    IEC61850.Class.CServer lServer = new IEC61850.Class.CServer();
                    lServer.GetMyProperties(CGlobal.ENUM_61850_TARGET.Server);
                    CGlobal.cServerProject.Add(lServer);
                    IEC61850.Class.CLogicalDevice lLD = new IEC61850.Class.CLogicalDevice();
                    var lLDNewNode = cViewModel.NodeAdd(lLD, lServer);
                    // The flag is false while the server and device are added and true when the
                    // node is added under the new device.
                    CGlobal.xServerAddAllObjects = true;

                    cViewModel.NodeAdd(cLN, lLDNewNode); //LN

                    CAutoTest.SetTestValues_WithVar();

                    Engine.CAsyncLoadSave lAsyncLoadSave = new Engine.CAsyncLoadSave();
                    // SaveXML fills SaveXMLFile; when it stays null, nothing is written for this
                    // node and the loop goes on.
                    lAsyncLoadSave.SaveXML(null, this);
                    //Änderungen speichern
                    if (lAsyncLoadSave.SaveXMLFile != null)
                        lAsyncLoadSave.SaveXMLFile.Save(sPath + @"\" + eEnum.ToString() + @"\" + cLN.Name + "_" + cLN.Edition + ".xml");
                }

            }
            // Shown once all standards are processed, even if some files were skipped.
            MessageBox.Show("XML Dateien erfolgreich erzeugt!", "Info", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Initialisierung des DGV mit Texte in den Zellen.
        /// </summary>
        private void UpdateDGV()
        {

            //Tabelle vorbereiten
            dgvProject.Rows.Clear();
            // Rows are rebuilt from scratch, and each gets its case as Tag for the reference match
            // in the other overload.
            foreach (CTestCase cTestCase in _lListOfTestCases)
            {
                int iIndex = dgvProject.Rows.Add(new DataGridViewRow());
                DataGridViewCell[] cCells = new DataGridViewCell[4]
                                        {CGlobal.NewTextBoxCell(Color.White, null, cTestCase.Index, ""),
                                         CGlobal.NewTextBoxCell(Color.White, null, cTestCase.Name, ""),
                                         CGlobal.NewCheckboxCell(Color.White, null, false),
                                         CGlobal.NewTextBoxCell(Color.White, null, "", "")};
                // ii walks columns 0 to 3; Tag and Height get the same values on every pass.
                int ii = 0;
                foreach (DataGridViewCell cCell in cCells)
                {
                    dgvProject.Rows[iIndex].Cells[ii++] = cCell;
                    dgvProject.Rows[iIndex].Tag = cTestCase;
                    dgvProject.Rows[iIndex].Height = C_ROW_HEIGHT;
                }
            }
        }

        /// <summary>
        /// Finds the row whose Tag is this very instance; the check box is ticked for Done or
        /// Error, and other statuses leave the row colour unchanged.
        /// </summary>
        private void UpdateDGV(CTestCase cTestCase)
        {
            foreach (DataGridViewRow dgvrow in dgvProject.Rows)
            {
                if (dgvrow.Tag != null && dgvrow.Tag == cTestCase)
                {
                    dgvrow.Cells[2].Value = (cTestCase.Result == CTestCase.ENUM_STATUS.Done) || (cTestCase.Result == CTestCase.ENUM_STATUS.Error);
                    dgvrow.Cells[3].Value = cTestCase.Description;

                    foreach (DataGridViewCell dgvCell in dgvrow.Cells)
                    {
                        if (cTestCase.Result == CTestCase.ENUM_STATUS.Busy)
                        {
                            dgvCell.Style.BackColor = Color.Yellow;
                        }
                        else if (cTestCase.Result == CTestCase.ENUM_STATUS.Done)
                        {
                            dgvCell.Style.BackColor = Color.LightGreen;
                        }
                        else if (cTestCase.Result == CTestCase.ENUM_STATUS.Error)
                        {
                            dgvCell.Style.BackColor = Color.Red;
                        }
                    }
                }
            }
        }

        private delegate void UpdateDGVDelegate(CTestCase cTestCase);

        private delegate void UpdateGUIDelegate(CGUIUpdate cParameter);

        private void UpdateGUIAsync(CGUIUpdate cParameter)
        {
            UpdateGUIDelegate lUpdateGUIDelegate = new UpdateGUIDelegate(UpdateGUI);
            // Invoke blocks the calling thread until UpdateGUI has run on the UI thread.
            this.Invoke(lUpdateGUIDelegate, cParameter);
        }

        private void UpdateGUI(CGUIUpdate cParameter)
        {
            // A null parameter means the run has ended, so the Start button goes back to its idle
            // state.
            if (!(cParameter == null))
            {
                tsProject.Text = cParameter.Projekt;
                tsStatus.Text = cParameter.Status;
                // Must lie between 0 and the Maximum of 10 set at start.
                tsProgress.Value = cParameter.StatusValue;
            }
            else
            {
                tsbStart.Enabled = true;
                tsbStart.Text = "  Start  ";
                tsbStart.BackColor = Color.LightGreen;
                tsProgress.Value = 0;
            }
        }

        private void UpdateListOfServerDGV(CTestCase cTestCase)
        {
            UpdateDGVDelegate lUpdateDGVDelegate = new UpdateDGVDelegate(UpdateDGV);
            // Synchronous like UpdateGUIAsync, so the caller waits until the row is refreshed.
            this.Invoke(lUpdateDGVDelegate, cTestCase);
        }


        private void dgvProject_CellContentDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // The runner gets the grid's current selection, not the clicked cell.
            _cAutoTest.OpenSelectedProject(dgvProject.SelectedRows);
        }


    }
}
