#region

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using IEC60870_Konfigurator.Configuration;
using IEC60870_Konfigurator.IEC60870;

#endregion

namespace IEC60870_Konfigurator.Test
{
	public class FormTest : Form
	{
		/// <summary>
		/// Idle before a run and Busy while running. Error and Done are final and tick the "Fertig"
		/// column.
		/// </summary>
		private enum ENUM_STATUS { Idle, Busy, Error, Done }

		private class CTestCase
		{
			public int Index { get; set; }
			public string Name { get; set; }
			public string Path { get; set; }
			public string Description { get; set; }
			public Guid Guid { get; set; }
			public string TargetFolder { get; set; }
			public int TargetID { get; set; }
			public string TargetName { get; set; }
			public CGlobal.ENUM_TARGET_SYSTEM Target { get; set; }
			public bool Selected { get; set; }
			public ENUM_STATUS Result { get; set; }
			public bool AutoVar { get; set; }

			/// <summary>
			/// Target is set only for "IPC", "880" and "PFC200". Any other name leaves the enum
			/// default.
			/// </summary>
			public CTestCase(
				int iIndex,
				string sName,
				string sPath,
				string sTargetFolder,
				string sTargetName,
				int iTargetID,
				bool xAutoVar)
			{
				Index = iIndex;
				Name = sName;
				Path = sPath;
				Guid = Guid.NewGuid();
				TargetFolder = sTargetFolder;
				TargetName = sTargetName;
				TargetID = iTargetID;
				AutoVar = xAutoVar;

				if (sTargetName == "IPC")
				{
					Target = CGlobal.ENUM_TARGET_SYSTEM.ENUM_TARGET_IPC;
				}
				else if (sTargetName == "880")
				{
					Target = CGlobal.ENUM_TARGET_SYSTEM.ENUM_TARGET_8xx;
				}
				else if (sTargetName == "PFC200")
				{
					Target = CGlobal.ENUM_TARGET_SYSTEM.ENUM_TARGET_PFC200;
				}
			}
		}

		/// <summary>
		/// StatusValue goes straight to the progress bar Value, so it must lie between 0 and
		/// Maximum, or the setter throws ArgumentOutOfRangeException.
		/// </summary>
		private class CGUIUpdate
		{
			public string Status { get; set; }
			public int StatusValue { get; set; }

			public string Projekt { get; set; }

			public CGUIUpdate(string sStatus, string sProjekt, int iStatusVal)
			{
				Status = sStatus;
				StatusValue = iStatusVal;
				Projekt = sProjekt;
			}
		}

		private Process _pElrevia;
		private readonly CelreviaInterface _cElreviaInterface = new CelreviaInterface();
		private List<CTestCase> _lListOfTestCases = new List<CTestCase>();
		private Thread _trdTestThread;

		private string _sTargetPath = "";
		private string _sElreViaFolder = "";

		private int _LogInType;

		#region Variablendeklaration

		private DataGridView dgvProject;
		private readonly Font ftCellFont = new Font("Arial", 8F, FontStyle.Regular);
		private System.ComponentModel.IContainer components;
		private Panel plFill;
		private MenuStrip msMainMenu;
		private ToolStripMenuItem miMenuItem1_File;
		private ToolStripMenuItem miMenuItem1_Open;
		private ToolStrip tsStatusBottom;
		private ToolStripProgressBar tsProgress;
		private ToolStripButton tsbStart;
		private Panel plBottom;
		private ToolStripTextBox tsProject;
		private ToolStripTextBox tsStatus;
		private ToolStripComboBox tscbxLogin;

		#endregion

		public FormTest()
		{
			InitializeComponent();

			Init();
		}

		private void Init()
		{
			// This command file is passed with /cmd, so the started process runs "query off ok"
			// and "file new" on start.
			string tempPath = Path.GetTempPath();
			string sFileName = tempPath + "CMD.cmd";

			StreamWriter swElreViaInit = new StreamWriter(sFileName);
			swElreViaInit.WriteLine("query off ok");
			swElreViaInit.WriteLine("file new");
			swElreViaInit.Flush();
			swElreViaInit.Close();

			// Version 6 and above uses ProgramFilesX86; older systems use ProgramFiles.
			if (Environment.OSVersion.Version.Major >= 6)
			{
				_sElreViaFolder = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);
			}
			else
			{
				_sElreViaFolder = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
			}

			_sElreViaFolder += @"\3S Software\ElreVia V2.3\Elrevia.exe";

			ProcessStartInfo psiPsi = new ProcessStartInfo
			{
				FileName = _sElreViaFolder,
				Arguments = "-remote /show icon /query off ok /cmd \"" + sFileName + "\"",
				WindowStyle = ProcessWindowStyle.Hidden
			};

			_pElrevia = Process.Start(psiPsi);

			CreateDataGridView();
			// Setting index 0 raises SelectedIndexChanged, so _LogInType starts at 0 (offline).
			tscbxLogin.SelectedIndex = 0;
		}

		/// <summary>
		/// Runs on a worker thread; every UI update goes through Invoke. Each case reports 9 steps
		/// offline and 13 online, matching tsProgress.Maximum set in tsbStart_Click.
		/// </summary>
		private void MainTest()
		{
			int iCnt = 1;

			foreach (CTestCase cCase in _lListOfTestCases)
			{
				if (cCase.Selected)
				{
					cCase.Result = ENUM_STATUS.Busy;
					UpdateListOfClientDGV(cCase);

					TreeNode tnProject = new TreeNode();
					// The global target is set per case before loading, so code generation uses
					// this case's target.
					CGlobal.eCurrentTarget = cCase.Target;

					UpdateGUIAsync(new CGUIUpdate("Konfigurator: Projektdatei einlesen",cCase.Name, iCnt++));

					string sExportFile = cCase.TargetFolder + "\\" + cCase.Name + ".exp";

					CXMLManager cManager = new CXMLManager();
					cManager.LoadProjectFile(cCase.Path, tnProject.Nodes, false, false);

					// Auto variables must be filled in before the plausibility check and code
					// generation read the tree.
					EditTestCase(cCase, tnProject);

					CPlausibilityCheck cCheck = new CPlausibilityCheck();
					// Expects the loaded project to have at least one root node.
					if (cCheck.CheckTree(tnProject.Nodes[0]) != 0)
					{
						cCase.Description = "Fehler beim Plausibility Check";
						cCase.Result = ENUM_STATUS.Error;
						// Counts the steps that are skipped (7 offline, 11 online), so the final
						// update still lands on 9 or 13 for this case.
						iCnt += _LogInType == 1 ? 11 : 7; 
						UpdateListOfClientDGV(cCase);
						UpdateGUIAsync(new CGUIUpdate("Result: Test abgeschlossen", cCase.Name, iCnt++));
						continue;
					}

					UpdateGUIAsync(new CGUIUpdate("Konfigurator: Exportdatei erstellen", cCase.Name, iCnt++));
					CCodeGenerator gen = new CCodeGenerator();
					gen.GenerateCode(tnProject.Nodes, new List<string>(), sExportFile);

					string sLogFile = cCase.TargetFolder + "\\" + cCase.Name + ".log";

					UpdateGUIAsync(new CGUIUpdate("ELREVIA: Neues Projekt erzeugen",cCase.Name, iCnt++));
					_cElreviaInterface.ExecuteCommand(sLogFile, new[] { "query off ok", "file new" });

					UpdateGUIAsync(new CGUIUpdate("ELREVIA: TargetID ändern", cCase.Name, iCnt++));
					_cElreviaInterface.ExecuteCommand(sLogFile, new[] { "query off ok", "target " + cCase.TargetID.ToString() });

					UpdateGUIAsync(new CGUIUpdate("ELREVIA: Projekt importieren", cCase.Name, iCnt++));
					_cElreviaInterface.ExecuteCommand(sLogFile, new[] { "query off ok", "project import \"" + sExportFile + "\"" });

					UpdateGUIAsync(new CGUIUpdate("ELREVIA: Compile", cCase.Name, iCnt++));
					_cElreviaInterface.ExecuteCommand(sLogFile, new[] { "query off ok", "project compile" });

					if (File.Exists(sLogFile))
					{
						StreamReader srLogReader = new StreamReader(sLogFile);
						List<string> lListLog = new List<string>();

						while (!srLogReader.EndOfStream)
						{
							lListLog.Add(srLogReader.ReadLine());
						}

						srLogReader.Close();

						// Description becomes the first log line containing "Warnung(en)", or null
						// if there is none.
						cCase.Description = lListLog.Find(x => x.IndexOf("Warnung(en)") != -1);
					}

					if (_LogInType == 1)
					{
						// \b makes "10 Fehler" fail where "0 Fehler" matches, so the online steps
						// run only after an error-free compile.
						if (cCase.Description != null && Regex.IsMatch(cCase.Description, @"\b0 Fehler"))
						{
							UpdateGUIAsync(new CGUIUpdate("ELREVIA: Kommunikationsparameter einstellen", cCase.Name, iCnt++));
							_cElreviaInterface.ExecuteCommand(sLogFile, new[] { "query off ok", "device instance Test_" + cCase.TargetName});

							UpdateGUIAsync(new CGUIUpdate("ELREVIA: Login", cCase.Name, iCnt++));
							_cElreviaInterface.ExecuteCommand(sLogFile, new[] { "query off ok", "online login", "waitevent ONL_PROGRAMLOADED" });

							UpdateGUIAsync(new CGUIUpdate("ELREVIA: Login Start", cCase.Name, iCnt++));
							_cElreviaInterface.ExecuteCommand(sLogFile, new[] { "query off ok", "online run" });

							UpdateGUIAsync(new CGUIUpdate("ELREVIA: Logout", cCase.Name, iCnt++));
							_cElreviaInterface.ExecuteCommand(sLogFile, new[] { "query off ok", "online logout" });
						}
						else
						{
							cCase.Description = "Login nicht möglich: " + cCase.Description;
							UpdateListOfClientDGV(cCase);
							// The four skipped online steps are still counted toward the progress.
							iCnt += 4;
						}
					}

					UpdateGUIAsync(new CGUIUpdate("ELREVIA: Projekt speichern", cCase.Name, iCnt++));
					_cElreviaInterface.ExecuteCommand2(sLogFile, new[] { "query off ok", "file saveas \"" + Path.ChangeExtension(sLogFile, ".pro") + "\"" });

					UpdateGUIAsync(new CGUIUpdate("ELREVIA: Projekt schließen", cCase.Name, iCnt++));
					_cElreviaInterface.ExecuteCommand2("Command.log", new[] { "query off ok", "file close" });

					if (File.Exists(sLogFile))
					{
						StreamReader srLogReader = new StreamReader(sLogFile);
						List<string> lListLog = new List<string>();

						while (!srLogReader.EndOfStream)
						{
							lListLog.Add(srLogReader.ReadLine());
						}

						// Read again after saving; Find takes the first matching line in the file.
						cCase.Description = lListLog.Find(x => x.IndexOf("Warnung(en)") != -1);
						srLogReader.Close();
					}
					else
					{
						cCase.Description = "Fehler, konnte Logging der Datei '" + sLogFile + "' nicht laden.";
					}

					// Error when there is no summary line or it lacks "0 Fehler"; Done otherwise.
					cCase.Result = cCase.Description == null || !Regex.IsMatch(cCase.Description, @"\b0 Fehler") ? ENUM_STATUS.Error : ENUM_STATUS.Done;

					UpdateListOfClientDGV(cCase);
					UpdateGUIAsync(new CGUIUpdate("Result: Test abgeschlossen", cCase.Name, iCnt++));
				}
			}
		}

		/// <summary>
		/// Only AutoVar cases are changed. One counter runs through the whole tree, so names are
		/// unique within a project.
		/// </summary>
		private void EditTestCase(CTestCase cTestCase, TreeNode tnProject)
		{
			int iVarCnt = 0;

			if (cTestCase.AutoVar)
			{
				foreach (TreeNode node in tnProject.Nodes)
				{
					SetVariable(node, ref iVarCnt);
				}
			}
		}

		private void SetVariable(TreeNode tnNode, ref int iVarCnt)
		{
			// Every node must implement ITreeNode; otherwise the cast gives null and the
			// Properties access throws.
			ITreeNode tnIECTreeNode = tnNode as ITreeNode;

			var lListOfVarameters = tnIECTreeNode.Properties.FindAll(x => x.gtyValue.xVarname == true);

			foreach (var property in lListOfVarameters)
			{
				// Four hex digits: the 10th name is _AutoVar_0009 and the 11th is _AutoVar_000A.
				property.gtyValue.sValue = "_AutoVar_" + (iVarCnt++).ToString("X4");
			}

			var lListOfFlags = tnIECTreeNode.Properties.FindAll(x => x.gtyXMLSave.sName == "VarAutoCreate" || x.gxAutoDeclareProp == true);

			foreach (var property in lListOfFlags)
			{
				// Auto-declare properties get their flag set; VarAutoCreate gets the value "True".
				if (property.gxAutoDeclareProp)
				{
					property.gxAutoDeclareValue = true;
				}
				else
				{
					property.gtyValue.sValue = "True";
				}
			}

			foreach (var node in tnNode.Nodes)
			{
				SetVariable(node as TreeNode, ref iVarCnt);
			}
		}

		/// <summary>
		/// Any exception is swallowed, so closing the form is never blocked.
		/// </summary>
		private void FormTest_FormClosing(object sender, FormClosingEventArgs e)
		{
			try
			{
				_pElrevia.CloseMainWindow();
				_cElreviaInterface.ExecuteCommand2("Command.log", new[] { "query off ok", "file close" });
			}
			catch (Exception)
			{
			}
		}

		public void ParentWndProc(ref Message msg)
		{
			// The base handles every message first. Only RemoteMessage is passed on as an opened
			// event.
			base.WndProc(ref msg);
			if (_cElreviaInterface.RemoteMessage == (uint)msg.Msg)
			{
				ElreViaV23OpenedEventArgs e = new ElreViaV23OpenedEventArgs(_cElreviaInterface.ObjGuid, msg);
				_cElreviaInterface.OnElreViaV23Opened(this, e);
			}
		}

		#region MenuItem_Click

		private void MenuItem_Click(object sender, EventArgs e)
		{
			if (sender == miMenuItem1_Open)
			{
				FolderBrowserDialog dlgFolder = new FolderBrowserDialog();

				if (dlgFolder.ShowDialog() == DialogResult.OK)
				{
					// Each *.xml file becomes six cases: three targets, each with and without
					// AutoVar. Indexes continue from the current list count.
					List<string> sLLFiles = Directory.GetFiles(dlgFolder.SelectedPath, "*.xml").ToList();

					_sTargetPath = dlgFolder.SelectedPath + "\\60870 TestResults";
					_lListOfTestCases = new List<CTestCase>(_lListOfTestCases);

					foreach (var sFile in sLLFiles)
					{
						FileInfo fiInfo = new FileInfo(sFile);
						// Remove strips the ".xml" extension from the file name.
						_lListOfTestCases.Add(new CTestCase(_lListOfTestCases.Count + 1, fiInfo.Name.Remove(fiInfo.Name.Length - 4) + "_IPC", fiInfo.FullName, _sTargetPath, "IPC", 11937, false));
						_lListOfTestCases.Add(new CTestCase(_lListOfTestCases.Count + 1, fiInfo.Name.Remove(fiInfo.Name.Length - 4) + "_880", fiInfo.FullName, _sTargetPath, "880", 11981, false));
						_lListOfTestCases.Add(new CTestCase(_lListOfTestCases.Count + 1, fiInfo.Name.Remove(fiInfo.Name.Length - 4) + "_PFC200", fiInfo.FullName, _sTargetPath, "PFC200",11960, false));

						_lListOfTestCases.Add(new CTestCase(_lListOfTestCases.Count + 1, fiInfo.Name.Remove(fiInfo.Name.Length - 4) + "_IPC_AV", fiInfo.FullName, _sTargetPath, "IPC", 11937, true));
						_lListOfTestCases.Add(new CTestCase(_lListOfTestCases.Count + 1, fiInfo.Name.Remove(fiInfo.Name.Length - 4) + "_880_AV", fiInfo.FullName, _sTargetPath, "880", 11981, true));
						_lListOfTestCases.Add(new CTestCase(_lListOfTestCases.Count + 1, fiInfo.Name.Remove(fiInfo.Name.Length - 4) + "_PFC200_AV", fiInfo.FullName, _sTargetPath, "PFC200", 11960, true));
					}

					UpdateDGV();
				}

				UpdateGUIAsync(new CGUIUpdate("Selektieren Sie die zu testenden Projekte", "", 0));
				tsbStart.BackColor = Color.LightGreen;
			}
		}

		#endregion

		private delegate void UpdateGUIDelegate(CGUIUpdate cParameter);

		private void UpdateGUIAsync(CGUIUpdate cParameter)
		{
			UpdateGUIDelegate myDelegate = new UpdateGUIDelegate(UpdateGUI);

			// Invoke blocks the worker until the UI thread has applied the update.
			Invoke(myDelegate, new object[] { cParameter });
		}

		private void UpdateGUI(CGUIUpdate cParameter)
		{
			tsProject.Text = cParameter.Projekt;
			tsStatus.Text = cParameter.Status;

			tsProgress.Value = cParameter.StatusValue;
			// Start is enabled again once the last step of the last case reaches Maximum.
			if (tsProgress.Value >= tsProgress.Maximum)
			{
				tsbStart.Enabled = true;
			}
		}

		private void CreateDataGridView()
		{
			dgvProject.Rows.Clear();
			dgvProject.Columns.Clear();

			CreateTextColumn("Column1", "No", true, 30, typeof(string));
			CreateTextColumn("Column2", "Projekt", true, 300, typeof(string));
			CreateCheckboxColumn("Column3", "Fertig", 40);
			CreateTextColumn("Column4", "Ergebnis", true, 120, typeof(string));

			dgvProject.Columns[3].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
		}

		private void UpdateDGV()
		{
			foreach (var testCase in _lListOfTestCases)
			{
				// The Tag links the row to its case. UpdateDGV(CTestCase) finds the row by that
				// reference.
				int iPos = dgvProject.Rows.Add(new DataGridViewRow());
				DataGridViewCell[] cells = new DataGridViewCell[4];

				cells[0] = NewTextBoxCell(Color.White, null, testCase.Index);
				cells[1] = NewTextBoxCell(Color.White, null, testCase.Name);
				cells[2] = NewCheckboxCell(Color.White, null, false);

				cells[3] = NewTextBoxCell(Color.White, null, "");
				int iCounter = 0;
				foreach (var cell in cells)
				{
					dgvProject.Rows[iPos].Cells[iCounter++] = cell;
					dgvProject.Rows[iPos].Tag = testCase;
				}
			}
		}

		/// <summary>
		/// Idle leaves the colours unchanged; tsbStart_Click resets them to white.
		/// </summary>
		private void UpdateDGV(CTestCase cTestCase)
		{
			foreach (DataGridViewRow row in dgvProject.Rows)
			{
				if (row.Tag != null && row.Tag == cTestCase)
				{
					row.Cells[2].Value = cTestCase.Result == ENUM_STATUS.Done || cTestCase.Result == ENUM_STATUS.Error;
					row.Cells[3].Value = cTestCase.Description;

					foreach (DataGridViewCell dgvCell in row.Cells)
					{
						if (cTestCase.Result == ENUM_STATUS.Busy)
						{
							dgvCell.Style.BackColor = Color.Yellow;
						}
						else if (cTestCase.Result == ENUM_STATUS.Done)
						{
							dgvCell.Style.BackColor = Color.LightGreen;
						}
						else if (cTestCase.Result == ENUM_STATUS.Error)
						{
							dgvCell.Style.BackColor = Color.Red;
						}
					}
				}
			}
		}

		private delegate void UpdateDGVDelegate(CTestCase cTestCase);

		private void UpdateListOfClientDGV(CTestCase cTestCase)
		{
			UpdateDGVDelegate myDelegate = new UpdateDGVDelegate(UpdateDGV);

			Invoke(myDelegate, new object[] { cTestCase });
		}

		private DataGridViewTextBoxCell NewTextBoxCell(Color colorBackColor, object Tag, object Value)
		{
			return new DataGridViewTextBoxCell
			{
				Tag = Tag,
				Value = Value,
				Style =
				{
					BackColor = colorBackColor,
				}
            };
		}

		private DataGridViewCheckBoxCell NewCheckboxCell(Color colorBackColor, object Tag, object Value)
		{
			return new DataGridViewCheckBoxCell
			{
				Tag = Tag,
				Value = Value,
				Style =
				{
					Alignment = DataGridViewContentAlignment.MiddleCenter,
					BackColor = colorBackColor,
				}
			};
		}

		private DataGridViewButtonCell NewButtonCell(Color colorBackColor, object Tag, object Value)
		{
			return new DataGridViewButtonCell
			{
				Tag = Tag,
				Value = Value,
				Style =
				{
					Alignment = DataGridViewContentAlignment.MiddleCenter,
					BackColor = colorBackColor,
					Padding = new Padding(0),
				}
			};
		}

		private void CreateButtonColumn(string sColumnName, string sColumnText, int Width)
		{
			DataGridViewButtonColumn column = new DataGridViewButtonColumn();
			column.DataPropertyName = sColumnName;
			column.HeaderText = sColumnText;
			column.UseColumnTextForButtonValue = false;
			column.ValueType = typeof(string);
			column.Name = sColumnName;
			column.DefaultCellStyle.Font = ftCellFont;
			column.SortMode = DataGridViewColumnSortMode.Automatic;
			column.Width = Width;
			dgvProject.Columns.Add(column);
		}

		private void CreateTextColumn(string sColumnName, string sColumnText, bool xReadonly, int Width, Type ColumnType)
		{
			DataGridViewTextBoxColumn myColumn = new DataGridViewTextBoxColumn();
			myColumn.HeaderText = sColumnText;
			myColumn.HeaderCell.Style.Font = ftCellFont;
			myColumn.DataPropertyName = sColumnName;
			myColumn.DefaultCellStyle.Font = ftCellFont;
			myColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
			myColumn.Width = Width;
			myColumn.ValueType = ColumnType;
			myColumn.Tag = xReadonly;
			dgvProject.Columns.Add(myColumn);
		}

		private void CreateCheckboxColumn(string sColumnName, string sColumnText, int Width)
		{
			DataGridViewCheckBoxColumn myColumn = new DataGridViewCheckBoxColumn();
			myColumn.DataPropertyName = sColumnName;
			myColumn.HeaderText = sColumnText;
			myColumn.ValueType = typeof(string);
			myColumn.Name = sColumnName;
			myColumn.DefaultCellStyle.Font = ftCellFont;
			myColumn.SortMode = DataGridViewColumnSortMode.Automatic;
			myColumn.Width = Width;
			dgvProject.Columns.Add(myColumn);
		}

		private void CreateComboboxColumn(string sColumnName, string sColumnText, int Width)
		{
			DataGridViewComboBoxColumn myColumn = new DataGridViewComboBoxColumn();
			myColumn.DataPropertyName = sColumnName;
			myColumn.HeaderText = sColumnText;
			myColumn.ValueType = typeof(string);
			myColumn.Name = sColumnName;
			myColumn.DefaultCellStyle.Font = ftCellFont;
			myColumn.SortMode = DataGridViewColumnSortMode.Automatic;
			myColumn.DisplayStyle = DataGridViewComboBoxDisplayStyle.ComboBox;
			myColumn.Width = Width;
			dgvProject.Columns.Add(myColumn);
		}

		private void tsbStart_Click(object sender, EventArgs e)
		{
			if (sender == tsbStart)
			{
				// ToList forces the Select, so every case is deselected before the selected rows
				// mark theirs.
				_lListOfTestCases.Select(c => { c.Selected = false; return c; }).ToList();

				foreach (DataGridViewRow row in dgvProject.SelectedRows)
				{
					if (row.Tag != null)
					{
						((CTestCase)row.Tag).Selected = true;
						((CTestCase)row.Tag).Result = ENUM_STATUS.Idle;
						((CTestCase)row.Tag).Description = "";
						UpdateListOfClientDGV((CTestCase)row.Tag);

						foreach (DataGridViewCell dgvCell in row.Cells)
						{
							dgvCell.Style.BackColor = Color.White;
						}
					}
				}

				// The result folder is emptied (files only, errors ignored) or created if missing.
				// The path is empty until a folder has been opened.
				if (Directory.Exists(_sTargetPath))
				{
					DirectoryInfo di = new DirectoryInfo(_sTargetPath);
					try
					{
						foreach (FileInfo file in di.GetFiles())
						{
							file.Delete();
						}
					}
					catch (Exception)
					{
						// ignored
					}
				}
				else if (_sTargetPath != "")
				{
					Directory.CreateDirectory(_sTargetPath);
				}

				if (dgvProject.SelectedRows.Count > 0)
				{
					// Steps per case (13 online, 9 offline) times the number of selected rows.
					// Index 1 is "Online Test", the same source as _LogInType.
					tsProgress.Maximum = (tscbxLogin.SelectedIndex == 1 ? 13 : 9) * dgvProject.SelectedRows.Count;
					tsbStart.Enabled = false;

					_trdTestThread = new Thread(MainTest);
					_trdTestThread.Start();

					// Start is already disabled here, so the SelectionChanged handler does not
					// overwrite the progress status.
					dgvProject.ClearSelection();
				}
				else
				{
					tsStatus.Text = "Bitte selektieren Sie ein Projekt zum Test";
				}
			}
		}

		private void dgvProject_SelectionChanged(object sender, EventArgs e)
		{
			if (dgvProject.SelectedRows != null)
			{
				// The status is written only while no run is active, so a running test keeps its
				// progress text.
				if (tsbStart.Enabled)
				{
					UpdateGUIAsync(new CGUIUpdate("Ausgewählte Projekte: " + dgvProject.SelectedRows.Count, "", 0));
				}
			}
		}

		private void tscbxLogin_SelectedIndexChanged(object sender, EventArgs e)
		{
			_LogInType = ((ToolStripComboBox)sender).SelectedIndex;

			if (((ToolStripComboBox) sender).SelectedIndex == 1)
			{
				MessageBox.Show("Folgende Instanzen müssen für den Online Modus im ELREVIA Kommunikationsparameter-Dialog eingerichtet werden:\r\nTest_IPC\r\nTest_880\r\nTest_PFC200", "Info", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
		}

		private void dgvProject_CellContentDoubleClick(object sender, DataGridViewCellEventArgs e)
		{
			if (dgvProject.SelectedRows != null && dgvProject.SelectedRows.Count > 0)
			{
				// Opens the .pro file that MainTest saved under the case's TargetFolder and Name.
				string sFile = ((CTestCase)dgvProject.SelectedRows[0].Tag).TargetFolder + "\\" + ((CTestCase)dgvProject.SelectedRows[0].Tag).Name + ".pro";

				if (File.Exists(sFile))
				{
					Process.Start(new ProcessStartInfo
					{
						FileName = _sElreViaFolder,
						Arguments = "-remote /show icon /query off ok /file open \"" + sFile + "\"",
						WindowStyle = ProcessWindowStyle.Maximized
					});
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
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
			this.dgvProject.Size = new System.Drawing.Size(940, 573);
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
			this.plFill.Size = new System.Drawing.Size(940, 573);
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
			this.plBottom.Location = new System.Drawing.Point(0, 597);
			this.plBottom.Name = "plBottom";
			this.plBottom.Size = new System.Drawing.Size(940, 29);
			this.plBottom.TabIndex = 5;
			// 
			// FormTest
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(940, 626);
			this.Controls.Add(this.plFill);
			this.Controls.Add(this.plBottom);
			this.Controls.Add(this.msMainMenu);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "FormTest";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "IEC60870 Tester";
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
