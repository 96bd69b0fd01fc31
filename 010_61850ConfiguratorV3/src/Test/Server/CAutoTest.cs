/*
 * Runs automated server test cases. For each selected case it loads the project XML, runs the
 * plausibility check and writes an export file. It then drives an external ELREVIA process through
 * a remote command interface to create a project, change its target, import, compile, save and
 * close it, and reads the log to set the result. StartELREVIA must run before OpenSelectedProject
 * because it sets the executable path. MainTask runs MainTest on a background task and reports
 * progress through two delegates; a null GUI update marks the end of a run. Stop and Close cancel
 * through one shared CancellationTokenSource.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Threading.Tasks;
using System.Threading;
using System.Diagnostics;
using _61850ConfiguratorV3.IEC61850.Class;
using _61850ConfiguratorV3.Engine;
using _61850ConfiguratorV3.Engine.CodeGenerator;
using _61850ConfiguratorV3.GUI.UserInterface;
using _61850ConfiguratorV3.IEC61850.Class.Basic;

namespace _61850ConfiguratorV3.Test.Server {
	internal class CAutoTest {
		#region internal delegate

		/// <summary>
		/// Receives a test case after its Result and Description have been set, once for each
		/// selected case that finishes.
		/// </summary>
		public delegate void DelegateUpdateDGV(CTestCase cTestCase);

		/// <summary>
		/// Receives progress updates that carry a running step count. MainTest and MainTask pass
		/// null to signal that the run has ended.
		/// </summary>
		public delegate void DelegateUpdateGUIAsync(CGUIUpdate cParameter);

		#endregion internal delegate

		#region PublicMethods

		public void StartELREVIA() {
			//Temporäre CMD Datei an Elrevia übergeben
			string cmdpath = Path.GetTempPath() + "CMD.cmd";
			// The command script is written and closed before the process starts, so the /cmd
			// argument below points to a complete file.
			StreamWriter sw = new StreamWriter(cmdpath);
			sw.WriteLine("query off ok");
			sw.WriteLine("file new");
			sw.Flush();
			sw.Close();

			//EXE Path auslesen
			if (Environment.OSVersion.Version.Major >= 6) _sElreViaFolder = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);
			else _sElreViaFolder = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
			// The tool path is fixed below Program Files (x86 on Windows Vista and later);
			// OpenSelectedProject uses this path, so StartELREVIA must run first.
			_sElreViaFolder = _sElreViaFolder + "\\3S Software\\ElreVia V2.3\\Elrevia.exe";

			//Elrevia starten
			ProcessStartInfo startInfoElrevia = new ProcessStartInfo();
			startInfoElrevia.FileName = _sElreViaFolder;
			startInfoElrevia.Arguments = "-remote /show icon /query off ok /cmd \"" + cmdpath + "\"";
			startInfoElrevia.WindowStyle = ProcessWindowStyle.Hidden;
			// The process handle is kept so Close can close its main window later.
			_pElrevia = Process.Start(startInfoElrevia);
		}

		public void ParentWndProc(ref Message msg) {
			// Only messages whose id matches the interface's RemoteMessage are forwarded, as an
			// opened event carrying the interface's GUID and the raw message.
			if ((long)_cElreviaInterface.RemoteMessage == msg.Msg) {
				var e = new ElreViaV23OpenedEventArgs(_cElreviaInterface.ObjGuid, msg);
				_cElreviaInterface.OnElreViaV23Opened(this, e);
			}
		}

		public void OpenSelectedProject(DataGridViewSelectedRowCollection rRows) {
			if (rRows != null && rRows.Count > 0) {
				// Only the first selected row is used, and its Tag must hold a CTestCase.
				// TargetFolder\Name.pro is the same path MainTest saves to. If the file does not
				// exist, nothing happens.
				string sFilename = ((CTestCase) rRows[0].Tag).TargetFolder + "\\" + ((CTestCase) rRows[0].Tag).Name + ".pro";
				if (File.Exists(sFilename)) Process.Start(new ProcessStartInfo { FileName = _sElreViaFolder, Arguments = "-remote /show icon /query off ok /file open \"" + sFilename + "\"", WindowStyle = ProcessWindowStyle.Maximized });
			}
		}

		public void MainTask(List<CTestCase> lListOfTestCases, DelegateUpdateDGV dlgUpdateDGV, DelegateUpdateGUIAsync dlgUpdateGUI) {
			// Each run gets its own cancel source: one stopped before stays cancelled.
			_taskCancel = new CancellationTokenSource();
			// Exceptions from MainTest are caught so the GUI still receives the null end signal,
			// but the failing case's row is not updated.
			var tMainTask = new Task(() => {
				try { MainTest(lListOfTestCases, dlgUpdateDGV, dlgUpdateGUI); }
				catch (Exception) { dlgUpdateGUI(null); }
			});
			tMainTask.Start();
		}

		public void MainTest(List<CTestCase> lListOfTestCases, DelegateUpdateDGV dlgUpdateDGV, DelegateUpdateGUIAsync dlgUpdateGUI) {
			foreach (CTestCase cTestCase in lListOfTestCases) {
				if (cTestCase.Selected) {
					// The step count restarts at 1 for each case. On the full path, the seven step
					// updates use 1 to 7 and the final update reports 8.
					int iStatusInt = 1;
					string sOutputFile = cTestCase.TargetFolder + "\\" + cTestCase.Name + ".exp";

					//Einlesen und Plausibility Check des Projektes
					cTestCase.Result = CTestCase.ENUM_STATUS.Done;
					var xDoc = new System.Xml.XmlDocument();
					xDoc.Load(cTestCase.Path);

					var cXMLManager = new CXmlManager();
					cXMLManager.uiStatusBoxMain = _uiStatusBox;
					// The later checks and SetTestValues_WithVar take no project argument and work
					// on global state such as CGlobal.cServerProject.
					bool bExec = cXMLManager.ReadProject(xDoc, null);
					if (!bExec) {
						cTestCase.Description = "Fehler beim Einlesen des Projekts. Fehler: " + cXMLManager.BugCnt;
						cTestCase.Result = CTestCase.ENUM_STATUS.Error;
						// Jumping the step counter by 7 skips the seven progress steps of the
						// export and ELREVIA path, so the final "abgeschlossen" update reports the
						// same count as a full run (1 + 7 = 8).
						iStatusInt += 7;
						dlgUpdateDGV(cTestCase);
						dlgUpdateGUI(new CGUIUpdate("Result: Test abgeschlossen", cTestCase.Name, iStatusInt++));
					}
					else {
						if (cTestCase.TestType == CTestCase.ENUM_CASETYP.VarInit) SetTestValues_WithVar();
						// Sets fixed priorities for the first three entries of
						// CGlobal.ListOfTasks, so at least three entries are required.
						CGlobal.ListOfTasks[0].Priority = 7;
						CGlobal.ListOfTasks[1].Priority = 8;
						CGlobal.ListOfTasks[2].Priority = 9;
						CPlausibilityCheck cPlauCheck = new CPlausibilityCheck();
						bExec = cPlauCheck.Check(_uiStatusBox);
						if (!bExec) {
							cTestCase.Description = "Fehler beim Plausibility Check";
							cTestCase.Result = CTestCase.ENUM_STATUS.Error;
							iStatusInt += 7;
							dlgUpdateDGV(cTestCase);
							dlgUpdateGUI(new CGUIUpdate("Result: Test abgeschlossen", cTestCase.Name, iStatusInt++));
						}
						else {
							dlgUpdateGUI(new CGUIUpdate("Konfigurator: Exportdatei erstellen", cTestCase.Name, iStatusInt++));
							//Generieren der Exportdatei aus dem Konfigurator
							var cCGen = new CCodeGenerator();
							cCGen.uiStatusBoxMain = _uiStatusBox;
							// The export goes to TargetFolder\Name.exp, the same path the import
							// command below reads.
							cCGen.GenerateCode(sOutputFile);
							Thread.Sleep(10);
							string sLogFile = cTestCase.TargetFolder + "\\" + cTestCase.Name + ".log";
							dlgUpdateGUI(new CGUIUpdate("ELREVIA: Neues Projekt erzeugen", cTestCase.Name, iStatusInt++));
							// Each command batch starts with "query off ok", and these four
							// commands log to the case's own .log file.
							_cElreviaInterface.ExecuteCommand(sLogFile, new[] {
								"query off ok",
								"file new"});
							dlgUpdateGUI(new CGUIUpdate("ELREVIA: TargetID ändern", cTestCase.Name, iStatusInt++));
							_cElreviaInterface.ExecuteCommand(sLogFile, new[] {
								"query off ok",
								"target " + cTestCase.TargetID});
							dlgUpdateGUI(new CGUIUpdate("ELREVIA: Projekt importieren", cTestCase.Name, iStatusInt++));
							_cElreviaInterface.ExecuteCommand(sLogFile, new[] {
								"query off ok",
								"project import \"" + sOutputFile + "\""});
							dlgUpdateGUI(new CGUIUpdate("ELREVIA: Compile", cTestCase.Name, iStatusInt++));
							_cElreviaInterface.ExecuteCommand(sLogFile, new[] {
								"query off ok",
								"project compile"});
							Thread.Sleep(10);
							// After the compile, Description becomes the first log line containing
							// "Warnung(en)", or null if there is no such line.
							if (File.Exists(sLogFile)) {
								var sr = new StreamReader(sLogFile);
								var lFiles = new List<string>();
								while (!sr.EndOfStream) lFiles.Add(sr.ReadLine());
								sr.Close();
								cTestCase.Description = lFiles.Find(x => (x.IndexOf("Warnung(en)") != -1));
							}
							dlgUpdateGUI(new CGUIUpdate("ELREVIA: Projekt speichern", cTestCase.Name, iStatusInt++));
							// Save and close use ExecuteCommand2. The close command logs to
							// Command.log, so the case log still reflects the compile and save
							// steps.
							_cElreviaInterface.ExecuteCommand2(sLogFile, new[] {
								"query off ok",
								"file saveas \"" + Path.ChangeExtension(sLogFile, ".pro") + "\""});
							dlgUpdateGUI(new CGUIUpdate("ELREVIA: Projekt schließen", cTestCase.Name, iStatusInt++));
							_cElreviaInterface.ExecuteCommand2("Command.log", new[] {
								"query off ok",
								"file close"});
							Thread.Sleep(10);
							// This second read replaces the description from the first. If the log
							// is missing, a German error text is stored instead.
							if (File.Exists(sLogFile)) {
								var sr = new StreamReader(sLogFile);
								var lFiles = new List<string>();
								while (!sr.EndOfStream) lFiles.Add(sr.ReadLine());
								cTestCase.Description = lFiles.Find(x => (x.IndexOf("Warnung(en)") != -1));
								sr.Close();
							}
							else cTestCase.Description = "Fehler, konnte Logging der Datei '" + sLogFile + "' nicht laden.";
							// A case succeeds only when the description starts with "0 Fehler".
							// For example, "0 Fehler, 2 Warnung(en)" gives Success, while null or
							// "3 Fehler, ..." gives Error.
							cTestCase.Result = cTestCase.Description != null && cTestCase.Description.StartsWith("0 Fehler") ? CTestCase.ENUM_STATUS.Success : CTestCase.ENUM_STATUS.Error;
							dlgUpdateDGV(cTestCase);
							dlgUpdateGUI(new CGUIUpdate("Result: Test abgeschlossen", cTestCase.Name, iStatusInt++));
							// Cancellation is checked only after a case has gone through the
							// ELREVIA steps. Cases that fail on reading or on the plausibility
							// check do not stop the loop.
							if (_taskCancel.IsCancellationRequested) break;
							Thread.Sleep(10);
						}
					}
				}
			}
			// Reached after the loop ends or breaks; the null update tells the GUI the run is
			// over.
			dlgUpdateGUI(null);
		}

		/// <summary>
		/// Stops the run after the case in progress; the run then reports its end.
		/// </summary>
		public void Stop() {
			// Cancels the source created by the latest MainTask; MainTest checks it after the case
			// in progress.
			_taskCancel.Cancel();
		}

		public void Close() {
			try {
				// Cancels any run, closes the ELREVIA window, then sends a file close. Any
				// exception is swallowed, including the one thrown when StartELREVIA never ran and
				// _pElrevia is null.
				if (_taskCancel != null) _taskCancel.Cancel();
				_pElrevia.CloseMainWindow();
				_cElreviaInterface.ExecuteCommand2("Command.log", new[] {
					"query off ok",
					"file close"});
			}
			catch (Exception) {
				//Kein Fehler
			}
		}

		/// <summary>
		/// Gives every leaf data attribute of the global server project a fixed test value,
		/// depending on its basic type.
		/// </summary>
		public static void SetTestValues_WithVar() {
			int iCount = 0;
			List<CDataAttribute> listServerVar = CGlobal.cServerProject.GetElementsByTypeT<CDataAttribute>(typeof(CDataAttribute));
			foreach (CDataAttribute cTempDataAttribute in listServerVar) {
				// Only attributes without sub-elements are changed.
				if (!CGlobal.cServerProject.HaveSubElements(cTempDataAttribute.ID)) {
					if (cTempDataAttribute.Properties.Exists(x => x.Name == "Server_ObjectVariable")) {
						// The object variable becomes the attribute's path of variable names
						// joined with "_", resolved against CServer.
						cTempDataAttribute.SetProperty("Server_ObjectVariable", CGlobal.cServerProject.GetPathOfVarnames(cTempDataAttribute.ID, "_", typeof(CServer)));
					}
					if (cTempDataAttribute.Properties.Exists(x => x.Name == "Server_Attribute_TriggerOption")) {
						// A trigger option of "1" is set on each leaf attribute that has this
						// property.
						cTempDataAttribute.SetProperty("Server_Attribute_TriggerOption", "1");
					}
					CProperty cPro = cTempDataAttribute.Properties.Find(x => x.Name == "Server_Attribute_Initvalue");
					if (cPro != null) {
						// Enum-referenced init values take the ID of the first enum entry, so the
						// enum must have at least one entry.
						if (cPro.Value.ReferencedEnum != null) cPro.Value.Value = cPro.Value.ReferencedEnum.Entries[0].ID.ToString();
						else {
							// The basic type is upper-cased, so matching ignores case. Time types
							// keep their current value, and unlisted types get "Fehler".
							switch (cTempDataAttribute.BasicType.ToUpper()) {
								case "ENTRYTIME":
								case "TIMESTAMP":
									break;
								case "BOOLEAN":
									cPro.Value.Value = "TRUE";
									break;
								case "INT8":
								case "INT16":
								case "INT24":
								case "INT32":
								case "INT64":
								case "INT128":
									cPro.Value.Value = "111";
									break;
								case "INT8U":
								case "INT16U":
								case "INT24U":
								case "INT32U":
									cPro.Value.Value = "55";
									break;
								case "FLOAT32":
								case "FLOAT64":
									cPro.Value.Value = "111.111";
									break;
								case "CHECK":
								case "DBPOS":
								case "QUALITY":
								case "OPTFLDS":
								case "TRGOPS":
									cPro.Value.Value = "20";
									break;
								case "OBJREF":
								case "VISSTRING32":
								case "VISSTRING64":
								case "VISSTRING65":
								case "VISSTRING129":
								case "VISSTRING255":
									cPro.Value.Value = "VissString successfully wrote";
									break;
								case "VISSTRING3":
									cPro.Value.Value = "ABC";
									break;
								case "OCTED64":
								case "OCTED255":
								case "OCTET64":
								case "OCTET255":
									cPro.Value.Value = "Octed successfully wrote";
									break;
								case "UNICODE255":
									cPro.Value.Value = "Unicode successfully wrote";
									break;
								case "ENUM":
								case "TCMD":
								case "STRUCT":
								case "CURRENCY":
								case "PHYCOMADDR":
								case "SVOPTFLDS":
									cPro.Value.Value = "2";
									break;
								default:
									cPro.Value.Value = "Fehler";
									break;
							}
						}
					}
					iCount++;
				}
			}
		}

		#endregion PublicMethods

		#region privateField

		//Task zum cancelln
		private CancellationTokenSource _taskCancel = new CancellationTokenSource();

		//Codsys
		private CelreviaInterface _cElreviaInterface = new CelreviaInterface();

		/// <summary>
		/// Stays empty until StartELREVIA fills in the full executable path.
		/// </summary>
		private string _sElreViaFolder = "";
		/// <summary>
		/// Set only by StartELREVIA; Close uses it to close the main window.
		/// </summary>
		private Process _pElrevia;

		//Statusbox
		private uiStatusBox _uiStatusBox = new uiStatusBox();

		#endregion privateField
	}
}
