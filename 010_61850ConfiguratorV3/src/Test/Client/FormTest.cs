/*
 * Turns the SCL project files of a chosen folder into a grid of test cases and runs the selected
 * ones on a background thread, colouring each row by its result. Opening a folder builds eight
 * cases per file and adds one grid row per case, with the case stored in the row's Tag. Start
 * marks the cases of the selected rows, clears or creates the result folder, then hands the whole
 * list and two callbacks to _cAutoTest.MainTest on a new thread. Both callbacks use Invoke to move
 * their updates onto the UI thread, and a null CGUIUpdate marks the end of a run.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using System.Linq;
using System.Drawing;

namespace _61850ConfiguratorV3.Test.Client
{
    public partial class FormTest : Form
    {
        /// <summary>
        /// Height that UpdateDGV gives every row it adds.
        /// </summary>
        private const int C_ROW_HEIGHT = 25;
        /// <summary>
        /// The same list object is passed to MainTest, so the Selected, Result and Description
        /// values set on the UI thread are the ones the test thread sees.
        /// </summary>
        private List<CTestCase> _lListOfTestCases = new List<CTestCase>();
        private CAutoTest _cAutoTest = new CAutoTest();
        /// <summary>
        /// Assigned only when a run starts; the Stop branch is reachable only after that, because
        /// the button text changes at the same moment.
        /// </summary>
        private Thread _trdTestThread;
        /// <summary>
        /// Stays empty until a folder has been chosen, and the IsNullOrEmpty check on Start keeps a
        /// directory from being created for it.
        /// </summary>
        private string _sTargetPath = "";

        public FormTest()
        {
            InitializeComponent();
			      _cAutoTest.StartELREVIA();
            CreateDataGridView();
        }

        /// <summary>
        /// Each message passed in goes first to this form's base WndProc and then to _cAutoTest.
        /// </summary>
        public void ParentWndProc(ref Message msg)
        {
	        base.WndProc(ref msg);
            _cAutoTest.ParentWndProc(ref msg);
        }

        /// <summary>
        /// The grid is rebuilt with four columns, and index 2 (checkbox) and index 3 (text) are the
        /// cells UpdateDGV(CTestCase) writes.
        /// </summary>
        private void CreateDataGridView()
        {
            dgvProject.Rows.Clear();
            dgvProject.Columns.Clear();
            
            CGlobal.CreateTextColumn(dgvProject, "Column1", "No", true, 35, typeof(string), null);
            CGlobal.CreateTextColumn(dgvProject, "Column2", "Projekt", true, 200, typeof(string), null);
            CGlobal.CreateCheckboxColumn(dgvProject, "Column3", "Fertig", true, 40, null);
            CGlobal.CreateTextColumn(dgvProject, "Column4", "Ergebnis", true, 120, typeof(string), null);

            // The result column takes whatever width the fixed columns leave.
            dgvProject.Columns[3].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        }

        private void MenuItem_Click(object sender, EventArgs e)
        {
            if (sender == tsSCLOpen)
            {
                // Both are emptied before the dialog opens, so cancelling it leaves an empty grid
                // and list.
                dgvProject.Rows.Clear();
                _lListOfTestCases.Clear();
                FolderBrowserDialog cFolder = new FolderBrowserDialog();
                if (Directory.Exists(@"D:\Lorronia\Projekte\IEC 61850\Test\Test Case\ClientTest"))
                {
                    cFolder.SelectedPath = @"D:\Lorronia\Projekte\IEC 61850\Test\Test Case\ClientTest";
                }
                if (cFolder.ShowDialog() == DialogResult.OK)
                {
                    // The position of each suffix equals the mode number x that is passed as the
                    // last CTestCase argument.
                    string[] sSuffix = new string[] {"_FC_", "_DO_", "_DA_", "_Random_"};
                    _sTargetPath = cFolder.SelectedPath + @"\Clients TestResults";
                    // The four searches cover only the top level of the folder, and files are
                    // grouped by extension, not sorted by name.
                    List<string> lFilePaths = Directory.GetFiles(cFolder.SelectedPath, "*.icd").ToList();
                    lFilePaths.AddRange(Directory.GetFiles(cFolder.SelectedPath, "*.scd").ToList());
                    lFilePaths.AddRange(Directory.GetFiles(cFolder.SelectedPath, "*.cid").ToList());
                    lFilePaths.AddRange(Directory.GetFiles(cFolder.SelectedPath, "*.ssd").ToList());
                    foreach (string sFilePath in lFilePaths)
                    {
                        FileInfo cFile = new FileInfo(sFilePath);
                        // Each case is numbered Count + 1 before it is added, so two files give 2
                        // × 4 × 2 = 16 cases numbered 1 to 16, named like "a.icd_FC_880", then
                        // "a.icd_FC_PFC200".
                        for (int x = 0; x < 4; x++)
                        {
                            _lListOfTestCases.Add(new CTestCase(_lListOfTestCases.Count + 1, cFile.Name + sSuffix[x] + "880", cFile.FullName, _sTargetPath, "880", 11981, x));
                            _lListOfTestCases.Add(new CTestCase(_lListOfTestCases.Count + 1, cFile.Name + sSuffix[x] + "PFC200", cFile.FullName, _sTargetPath, "PFC200", 11968, x));
                        }
                    }
                    UpdateDGV();
                }
                // This runs even when the dialog was cancelled.
                UpdateGUIAsync(new CGUIUpdate("Selektieren Sie die zu testenden Projekte", "", 0));
                tsStart.BackColor = Color.LightGreen;
            }
            else if (sender == tsStart)
            {
                // The button text is the only run state: "  Start  " means idle, anything else
                // means a run is in progress.
                if (tsStart.Text == "  Start  ")
                {
                    // Select is used for its side effect, and the trailing ToList forces it to
                    // run, so every case loses its Selected flag before the current selection is
                    // applied.
                    _lListOfTestCases.ToList().Select(c => { c.Selected = false; return c; }).ToList();
                    foreach (DataGridViewRow cRow in dgvProject.SelectedRows)
                    {
                        if (cRow.Tag != null)
                        {
                            ((CTestCase)cRow.Tag).Selected = true;
                            ((CTestCase)cRow.Tag).Result = CTestCase.ENUM_STATUS.Idle;
                            ((CTestCase)cRow.Tag).Description = "";
                            UpdateListOfClientDGV((CTestCase)cRow.Tag);
                            foreach (DataGridViewCell cCell in cRow.Cells)
                            {
                                cCell.Style.BackColor = Color.White;
                            }
                        }
                    }

                    // Only top-level files are deleted, and the first failure silently ends the
                    // loop while the run still starts.
                    if (Directory.Exists(_sTargetPath))
                    {
                        DirectoryInfo dirInfo = new DirectoryInfo(_sTargetPath);
                        try
                        {
                            foreach (FileInfo file in dirInfo.GetFiles())
                            {
                                file.Delete();
                            }
                        }
                        catch (Exception) { }
                    }
                    else if (!string.IsNullOrEmpty(_sTargetPath))
                    {
                        Directory.CreateDirectory(_sTargetPath);
                    }
                    

                    // With nothing selected, the flags are still reset above, but no thread is
                    // started.
                    if (dgvProject.SelectedRows.Count > 0)
                    {
                        // Every StatusValue sent through UpdateGUI must fall between 0 and 11, or
                        // setting the progress bar throws ArgumentOutOfRangeException.
                        tsProgress.Maximum = 11;
                        tsStart.Text = " Stop ";
                        tsStart.BackColor = Color.Red;
                        // The lambda reads the list field when the thread runs, and both callbacks
                        // are then called from that thread.
                        _trdTestThread = (new Thread(() => _cAutoTest.MainTest(_lListOfTestCases, UpdateListOfClientDGV, UpdateGUIAsync)));
                        _trdTestThread.Start();
                        dgvProject.ClearSelection();

                    }
                    else
                    {
                        tsStatus.Text = "Bitte selektieren Sie ein Projekt zum Test";
                    }
                }
                else
                {
                    // Resets the button and progress without waiting for an end notice from the
                    // thread.
                    _trdTestThread.Abort();
                    tsStart.Text = "  Start  ";
                    tsStart.BackColor = Color.LightGreen;
                    tsProgress.Value = 0;
                }
                
            }
        }

        /// <summary>
        /// Invoke blocks the test thread until the UI thread has applied the update.
        /// </summary>
        private void UpdateGUIAsync(CGUIUpdate cParameter)
        {
            UpdateGUIDelegate UpdateGUIDelegate = new UpdateGUIDelegate(UpdateGUI);
            this.Invoke(UpdateGUIDelegate, cParameter);
        }

        private void UpdateGUI(CGUIUpdate cParameter)
        {
            // A null parameter means the run has ended and puts the Start button back into its
            // idle state.
            if (cParameter != null)
            {
                tsProject.Text = cParameter.Projekt;
                tsStatus.Text = cParameter.Status;
                tsProgress.Value = cParameter.StatusValue;
            }
            else
            {
                tsStart.Text = "  Start  ";
                tsStart.BackColor = Color.LightGreen;
                tsProgress.Value = 0;
            }
        }


        /// <summary>
        /// Appends rows without clearing, so the caller must empty the grid first, as the open
        /// branch does.
        /// </summary>
        private void UpdateDGV()
        {
            foreach (CTestCase cTestCase in _lListOfTestCases)
            {
                int rowIndex = dgvProject.Rows.Add(new DataGridViewRow());
                DataGridViewCell[] cRow = new DataGridViewCell[4];
                cRow[0] = CGlobal.NewTextBoxCell(Color.White, null, cTestCase.Index, "");
                cRow[1] = CGlobal.NewTextBoxCell(Color.White, null, cTestCase.Name, "");
                cRow[2] = CGlobal.NewCheckboxCell(Color.White, null, false);
                cRow[3] = CGlobal.NewTextBoxCell(Color.White, null, "", "");
                
                int index = 0;
                foreach (DataGridViewCell cCell in cRow)
                {
                    this.dgvProject.Rows[rowIndex].Cells[index++] = cCell;
                    // This Tag is how Start and UpdateDGV(CTestCase) find the case that belongs to
                    // a row.
                    dgvProject.Rows[rowIndex].Tag = cTestCase;
                    dgvProject.Rows[rowIndex].Height = C_ROW_HEIGHT;
                }
            }
        }

        /// <summary>
        /// Finds the row by comparing references with its Tag, so it needs the same CTestCase
        /// instance that UpdateDGV stored.
        /// </summary>
        private void UpdateDGV(CTestCase cTestCase)
        {
            foreach (DataGridViewRow cRow in dgvProject.Rows)
            {
                if (cRow.Tag != null)
                {
                    if (cRow.Tag == cTestCase)
                    {
                        // The tick means finished, whether the case succeeded or failed.
                        cRow.Cells[2].Value = (cTestCase.Result == CTestCase.ENUM_STATUS.Done || cTestCase.Result == CTestCase.ENUM_STATUS.Error) ? true : false;
                        cRow.Cells[3].Value = cTestCase.Description;
                        foreach (DataGridViewCell cCell in cRow.Cells)
                        {
                            // Idle leaves the colours as they are; Start has already painted
                            // selected rows white.
                            if (cTestCase.Result == CTestCase.ENUM_STATUS.Busy)
                            {
                                cCell.Style.BackColor = Color.Yellow;
                            }
                            else if (cTestCase.Result == CTestCase.ENUM_STATUS.Done)
                            {
                                cCell.Style.BackColor = Color.LightGreen;
                            }
                            else if (cTestCase.Result == CTestCase.ENUM_STATUS.Error)
                            {
                                cCell.Style.BackColor = Color.Red;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Passed to MainTest as the per-case callback, and it blocks the caller until the row has
        /// been redrawn.
        /// </summary>
        private void UpdateListOfClientDGV(CTestCase cTestCase)
        {
            UpdateDGVDelegate UpdateDGVDelegate = new UpdateDGVDelegate(UpdateDGV);
            this.Invoke(UpdateDGVDelegate, cTestCase);
        }

        private delegate void UpdateDGVDelegate(CTestCase cTestCase);
        private delegate void UpdateGUIDelegate(CGUIUpdate cParameter);

        private void FormTest_FormClosing(object sender, FormClosingEventArgs e)
        {
            _cAutoTest.Close();
        }

        /// <summary>
        /// Passes every selected row, not just the cell that was double-clicked.
        /// </summary>
        private void dgvProject_CellContentDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            _cAutoTest.OpenSelectedProject(dgvProject.SelectedRows);
        }

    }
}
