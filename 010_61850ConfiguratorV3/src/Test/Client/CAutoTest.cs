using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using _61850ConfiguratorV3.IEC61850.Class.Basic;
using System.Windows.Forms;
using _61850ConfiguratorV3.GUI.UserInterface;
using _61850ConfiguratorV3.Test;
using _61850ConfiguratorV3.Engine;
using _61850ConfiguratorV3.Engine.CodeGenerator;
using _61850ConfiguratorV3.IEC61850.Class;
using _61850ConfiguratorV3.IEC61850.SCL.Client;

namespace _61850ConfiguratorV3.Test.Client
{
	/// <summary>
	/// Automatischer Test des Configurators, durch Steuerung von Elrevia über RemotingMessages 
	/// </summary>
	class CAutoTest
	{
		#region Membervariablen
		private CelreviaInterface _cElreviaInterface = new CelreviaInterface();
		private String _sElreViaFolder = ""; // Ordner des ElreVia 2.3
		private uiStatusBox _uiStatusBox = new uiStatusBox();
		private Process _pElrevia;
		#endregion // Membervariablen

		#region Startet ElreVia 2.3 und übermittelt alle Events die mit dem MessageInterface verbunden sind

		/// <summary>
		/// Startet Elrevia minimiert mit Fenster Handle ohne Splash Screen für IEC61850 Client
		/// </summary>
		public void StartELREVIA()
		{
			// The startup script goes to the temp folder and is handed to Elrevia via /cmd; it
			// suppresses queries and opens an empty project so the instance is ready for remote
			// commands.
			String sLogFile = System.IO.Path.GetTempPath() + "CMD.cmd";
			StreamWriter sw = new System.IO.StreamWriter(sLogFile);
			sw.WriteLine("query off ok");
			sw.WriteLine("file new");
			sw.Flush();
			sw.Close();

			// On Vista and later the 32-bit Elrevia 2.3 is looked up under the x86 program folder;
			// earlier systems have only one program folder.
			if (Environment.OSVersion.Version.Major >= 6) // Größer gleich Vista 
				_sElreViaFolder = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);
			else
				_sElreViaFolder = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
			_sElreViaFolder = _sElreViaFolder + @"\3S Software\ElreVia V2.3\Elrevia.exe";
			ProcessStartInfo elreviaProcess = new System.Diagnostics.ProcessStartInfo();
			elreviaProcess.FileName = _sElreViaFolder;
			// -remote makes Elrevia announce itself through the registered window message, which
			// ParentWndProc then receives.
			elreviaProcess.Arguments = "-remote /show icon /query off ok /cmd \"" + sLogFile + "\"";
			elreviaProcess.WindowStyle = ProcessWindowStyle.Hidden;
			this._pElrevia = Process.Start(elreviaProcess);
		}

		/// <summary>
		/// Kapselung, so dass  RemotingMessages vom RemotingMessagesInterface im erzeugenden Fenster empfangen und bearbeitet 
		/// werden können.
		/// Wird vom MessageFilter aufgerufen 
		/// </summary>
		/// <param name="msg">vom Feld Message</param>
		public void ParentWndProc(ref Message msg)
		{
			// Only the registered remote message is forwarded; every other window message is
			// ignored here.
			if (_cElreviaInterface.RemoteMessage == msg.Msg)
			{
				ElreViaV23OpenedEventArgs args = new ElreViaV23OpenedEventArgs(
					_cElreviaInterface.ObjGuid, msg);

				_cElreviaInterface.OnElreViaV23Opened(this, args);
			}
		}
		#endregion Startet ElreVia 2.3 und übermittelt alle Events die mit dem MessageInterface verbunden sind

		#region Öffnet im Elrevia das selektierte Projekt
		/// <summary>
		/// Öffnet das selektierte Projekt in Elrevia
		/// </summary>
		/// <param name="rRows">Selektierte Row des DGM</param>
		public void OpenSelectedProject(DataGridViewSelectedRowCollection rRows)
		{
			if (rRows != null && rRows.Count > 0)
			{
				// Only the first selected row is used; the project is expected as <Name>.pro in
				// the test case's target folder, as written by the save step in MainTest.
				String sImportPath = ((CTestCase)rRows[0].Tag).TargetFolder + @"\" + ((CTestCase)rRows[0].Tag).Name + ".pro";
				if (File.Exists(sImportPath))
					Process.Start(new ProcessStartInfo() { FileName = _sElreViaFolder, Arguments = "-remote /show icon /query off ok /file open \"" + sImportPath + "\"", WindowStyle = ProcessWindowStyle.Maximized });
			}
		}
		#endregion Öffnet im Elrevia das selektierte Projekt

		#region Delegates
		public delegate void DelegateUpdateDGV(CTestCase cTestCase);
		public delegate void DelegateUpdateGUIAsync(CGUIUpdate cParameter);
		#endregion Delegates

		#region Test

		/// <summary>
		/// Starten des Testalgortihmus 
		/// </summary>
		/// <param name="lListOfTestCases">Liste der Testcases</param>
		/// <param name="dlgUpdateDGV">Callback um den DGV upzudaten</param>
		/// <param name="dlgUpdateGUI">Callback um die graphische Oberfläche upzudaten</param>
		public void MainTest(List<CTestCase> lListOfTestCases, DelegateUpdateDGV dlgUpdateDGV, DelegateUpdateGUIAsync dlgUpdateGUI)
		{

			// Progress counter per test case; it is reset to 1 for each selected case and
			// increased once per step.
			Int32 iRefreshProcessBar = 1;
			bool bError = false;

			foreach (CTestCase cTestCase in lListOfTestCases)
			{
				if (cTestCase.Selected)
				{
					iRefreshProcessBar = 1;

					String sImportPath = cTestCase.TargetFolder + @"\" + cTestCase.Name + ".exp";
					// The global client project is cleared before every import so elements of the
					// previous test case do not leak into this one.
					CGlobal.cClientProject.Clear();

					cTestCase.Result = CTestCase.ENUM_STATUS.Busy;
					dlgUpdateDGV(cTestCase);

					dlgUpdateGUI(new CGUIUpdate("Konfigurator: Projektdatei einlesen", cTestCase.Name, iRefreshProcessBar++));
					CsclImport cimp = new CsclImport();
					// Import returns true on error; the first message of MessageList is then used
					// as the description.
					bError = cimp.Import(cTestCase.Path, CGlobal.ENUM_61850_TARGET.Client, null);
					if (bError)
					{
						cTestCase.Description = "Fehler beim Import der SCL Datei: " + cimp.MessageList[0].sMessage;
						cTestCase.Result = CTestCase.ENUM_STATUS.Error;
						dlgUpdateDGV(cTestCase);
						// The final progress update is still sent on failure so the GUI reaches
						// the end state for this case.
						dlgUpdateGUI(new CGUIUpdate("Result: Test abgeschlossen", cTestCase.Name, iRefreshProcessBar++)); //Dummy
						continue;
					}

					// Projekt aufbauen
					foreach (IBaseElement Ele in cimp.ImportedProject)
						CGlobal.cClientProject.Add(Ele);
					Thread.Sleep(10);
					
					dlgUpdateGUI(new CGUIUpdate("Konfigurator: Data Object selektieren", cTestCase.Name, iRefreshProcessBar++));
					EditTestCase(cTestCase);
					Thread.Sleep(10);
					
					Engine.CPlausibilityCheck cPlaus = new Engine.CPlausibilityCheck();
					dlgUpdateGUI(new CGUIUpdate("Konfigurator: Plausibility Check", cTestCase.Name, iRefreshProcessBar++));
					if (!cPlaus.Check(_uiStatusBox))
					{
						cTestCase.Description = "Fehler beim Plausibility Check";
						cTestCase.Result = CTestCase.ENUM_STATUS.Error;
						// Skips the seven steps not run after a failed plausibility check (export
						// plus the Elrevia steps), so the progress bar ends at the same value as
						// for a successful case.
						iRefreshProcessBar += 7;
						dlgUpdateDGV(cTestCase);
						dlgUpdateGUI(new CGUIUpdate("Result: Test abgeschlossen", cTestCase.Name, iRefreshProcessBar++)); //Dummy
						continue;
					}

					dlgUpdateGUI(new CGUIUpdate("Konfigurator: Exportdatei erstellen", cTestCase.Name, iRefreshProcessBar++));
					CCodeGenerator cCodeGenerator = new CCodeGenerator();
					cCodeGenerator.uiStatusBoxMain = _uiStatusBox;
					cCodeGenerator.GenerateCode(sImportPath);
					Thread.Sleep(10);

					String sLogFile = cTestCase.TargetFolder + @"\" + cTestCase.Name + ".log";
					dlgUpdateGUI(new CGUIUpdate("ELREVIA: Neues Projekt erzeugen", cTestCase.Name, iRefreshProcessBar++));
					// Each step is a separate Elrevia command; all write into the same .log file,
					// which ExecuteCommand watches to detect completion.
					_cElreviaInterface.ExecuteCommand(sLogFile, "query off ok", "file new");
					dlgUpdateGUI(new CGUIUpdate("ELREVIA: TargetID ändern", cTestCase.Name, iRefreshProcessBar++));
					_cElreviaInterface.ExecuteCommand(sLogFile, "query off ok", "target " + cTestCase.TargetID);
					dlgUpdateGUI(new CGUIUpdate("ELREVIA: Projekt importieren", cTestCase.Name, iRefreshProcessBar++));
					_cElreviaInterface.ExecuteCommand(sLogFile, "query off ok", "project import \"" + sImportPath + "\"");
					dlgUpdateGUI(new CGUIUpdate("ELREVIA: Compile", cTestCase.Name, iRefreshProcessBar++));
					_cElreviaInterface.ExecuteCommand(sLogFile, "query off ok", "project compile");

					Thread.Sleep(10);
					// First log read after compiling; the description is the first line containing
					// "Warnung(en)", or null if none exists.
					if (File.Exists(sLogFile))
					{
						StreamReader sr = new StreamReader(sLogFile);
						List<String> ls = new List<string>();
						while (!sr.EndOfStream)
						{
							String s = sr.ReadLine();
							ls.Add(s);
						}
						sr.Close();

						cTestCase.Description = ls.Find(x => x.IndexOf("Warnung(en)") != -1);
					}

					dlgUpdateGUI(new CGUIUpdate("ELREVIA: Projekt speichern", cTestCase.Name, iRefreshProcessBar++));
					// ExecuteCommand2 does not wait for the log file; only the extension of the
					// log path is changed to ".pro".
					_cElreviaInterface.ExecuteCommand2(sLogFile, "query off ok", "file saveas \"" + Path.ChangeExtension(sLogFile, ".pro") + "\"");
					dlgUpdateGUI(new CGUIUpdate("ELREVIA: Projekt schließen", cTestCase.Name, iRefreshProcessBar++));
					_cElreviaInterface.ExecuteCommand2("Command.log", "query off ok", "file close");

					Thread.Sleep(10);
					// The log is read again after saving, so this later description replaces the
					// one taken after compiling.
					if (File.Exists(sLogFile))
					{
						StreamReader sr = new StreamReader(sLogFile);
						List<String> ls = new List<string>();
						while (!sr.EndOfStream)
						{
							String s = sr.ReadLine();
							ls.Add(s);
						}
						cTestCase.Description = ls.Find(x => x.IndexOf("Warnung(en)") != -1);
						sr.Close();
					}
					else
						cTestCase.Description = "Fehler, konnte Logging der Datei '" + sLogFile + "' nicht laden.";

					// A case counts as Done only if the summary line exists and contains "0
					// Fehler"; a missing log or a missing summary line yields Error.
					cTestCase.Result = cTestCase.Description != null && cTestCase.Description.IndexOf("0 Fehler") != -1 ? CTestCase.ENUM_STATUS.Done : CTestCase.ENUM_STATUS.Error;
					dlgUpdateDGV(cTestCase);
					dlgUpdateGUI(new CGUIUpdate("Result: Test abgeschlossen", cTestCase.Name, iRefreshProcessBar++));
					Thread.Sleep(10);
				}
			}
			// null signals the end of the run to the GUI callback.
			dlgUpdateGUI(null);  // Setzt den Testbutton wieder auf start
		}
		#endregion // Test

		#region DefaultEinstellungen des Testfalles 
		/// <summary>
		/// Setzt Lese- und Writevarname setztLESE und SCHREIB-ENABLING
		/// Lese- und Writevarname für Goose und ReadVariable, WriteVariable beim erzeugen von CodeCopy
		/// </summary>
		/// <param name="cTestCase">ausgewählter Testfall</param>
		private void EditTestCase(CTestCase cTestCase)
		{
			// Read/write variables get unique names from a shared counter, e.g. counter 10 gives
			// "_EventVar_000A"; each element uses two numbers.
			String sEventName = "_EventVar_";
			int iCounterEventName = 0;
			int iRefreshProgressBar = 0;

			// Everything is deselected first so that only the elements chosen for this test index
			// end up selected.
			foreach (IBaseElement iEle in CGlobal.cClientProject)
				iEle.Checked = false;		// Deselektiert alle Eingabefelder, Ausgabefelder !

			switch (cTestCase.TestIndex)
			{
				#region FixedSet
				// Test index 0: all GOOSE, report and functional-constraint elements, each loop
				// stopped by the target limit.
				case 0:
					//CGoose
					foreach (IBaseElement iEle in CGlobal.cClientProject.FindAll(x => x is CGoose))
					{
						iEle.Checked = true;
						iEle.Event_NodeChecked(true, false);

						iEle.SetProperty("GooseReadVariable", sEventName + (iCounterEventName++).ToString("X4"));
						iEle.SetProperty("GooseWriteVariable", sEventName + (iCounterEventName++).ToString("X4"));

						// break only leaves the current foreach; the next element type still
						// starts, with the progress counter carried on.
						if (CheckSelectCount(cTestCase, iRefreshProgressBar++)) break;
					}

					//CReport
					foreach (IBaseElement iEle in CGlobal.cClientProject.FindAll(x => x is CReport))
					{
						iEle.Checked = true;
						iEle.Event_NodeChecked(true, false);

						iEle.SetProperty("ReportReadVariable", sEventName + (iCounterEventName++).ToString("X4"));
						iEle.SetProperty("ReportWriteVariable", sEventName + (iCounterEventName++).ToString("X4"));

						if (CheckSelectCount(cTestCase, iRefreshProgressBar++)) break;
					}							

					//CFunctionalConstraint
					foreach (IBaseElement iEle in CGlobal.cClientProject.GetElementsByType(typeof(CFunctionConstraint)))
					{
						iEle.Checked = true;
						iEle.Event_NodeChecked(true, false);

						iEle.SetProperty("ReadVariable", sEventName + (iCounterEventName++).ToString("X4"));
						iEle.SetProperty("WriteVariable", sEventName + (iCounterEventName++).ToString("X4"));

						if (CheckSelectCount(cTestCase, iRefreshProgressBar++)) break;
					}

					break;
				#endregion FixedSet

				#region DataObjects
				case 1:

					//CDataObjects
					foreach (IBaseElement iEle in CGlobal.cClientProject.GetElementsByType(typeof(CDataObject)))
					{
						iEle.Checked = true;
						iEle.Event_NodeChecked(true, false);

						iEle.SetProperty("ReadVariable", sEventName + (iCounterEventName++).ToString("X4"));
						iEle.SetProperty("WriteVariable", sEventName + (iCounterEventName++).ToString("X4"));

						if (CheckSelectCount(cTestCase, iRefreshProgressBar++)) break;
					}
					break;
				#endregion DataObjects

				#region DataAttributes
				case 2:
					//CDataAttributes
					foreach (IBaseElement iEle in CGlobal.cClientProject.GetElementsByType(typeof(CDataAttribute)))
					{
						iEle.Checked = true;
						iEle.Event_NodeChecked(true, false);

						iEle.SetProperty("ReadVariable", sEventName + (iCounterEventName++).ToString("X4"));
						iEle.SetProperty("WriteVariable", sEventName + (iCounterEventName++).ToString("X4"));

						// Array/Struct Items berücksichtigung
						DeselectArrayStructItems(iEle);

						if (CheckSelectCount(cTestCase, iRefreshProgressBar++)) break;
					}
					break;
				#endregion DataAttributes

				#region Twist
				case 3:
					Random r = new Random();
					List<IBaseElement> iBes = CGlobal.cClientProject.FindAll(x => 
						((x.GetType() == typeof(CFunctionConstraint)) ||
						(x.GetType() == typeof(CDataObject)) ||
						(x.GetType() == typeof(CDataAttribute))));
					// Picks a tenth of the candidates at random; duplicates are possible, and with
					// fewer than 10 candidates nothing is selected.
					for (int i = 0; i < iBes.Count / 10; i++)
					{
						// Next(Count - 1) excludes the upper bound, so the last candidate is never
						// chosen.
						IBaseElement iEle = iBes[r.Next(iBes.Count - 1)];
						iEle.Checked = true;
						iEle.Event_NodeChecked(true, false);

						iEle.SetProperty("ReadVariable", sEventName + (iCounterEventName++).ToString("X4"));
						iEle.SetProperty("WriteVariable", sEventName + (iCounterEventName++).ToString("X4"));

						// Array/Struct Items berücksichtigung
						DeselectArrayStructItems(iEle);

						if (CheckSelectCount(cTestCase, iRefreshProgressBar++)) break;
					}
					break;
				#endregion Twist
			}

			// ObjectVariable des ausgewählten Testcases setzen
			foreach (IBaseElement iEle in CGlobal.cClientProject.GetElementsByType(typeof(CDataAttribute)))
			{
				// Only leaf data attributes receive object variable names, built from the path
				// below the server, e.g. "..._Read" and "..._Write".
				if (!(CGlobal.cClientProject.HaveSubElements(iEle.ID)))
				{
					iEle.SetProperty("ObjectVariable", CGlobal.cClientProject.GetPathOfVarnames(iEle.ID, "_", typeof(CServer)) + "_Read");
					iEle.SetProperty("ObjectVariableWrite", CGlobal.cClientProject.GetPathOfVarnames(iEle.ID, "_", typeof(CServer)) + "_Write");
				}
			}
		}


		/// <summary>
		/// Deselektiert Elemente innerhalb von Arrays, da diese nicht in Elrevia abgebildet werden können
		/// </summary>
		/// <param name="iEle">zu prüfendes Element</param>
		private void DeselectArrayStructItems(IBaseElement iEle)
		{
			// Check ArrayStruct Items
			List<CDataAttribute> ls = new List<CDataAttribute>();
			// Walks up the parents while they are data attributes and collects the chain of
			// enclosing attributes.
			Guid gParentID = iEle.IDParent;
			while (true)
			{
				IBaseElement iEle1 = CGlobal.cClientProject.GetParent(gParentID);
				if (iEle1.GetType() == typeof(CDataAttribute))
				{
					ls.Add(iEle1 as CDataAttribute);
					gParentID = iEle1.IDParent;
				}
				else
					break;
			}

			// An element lying anywhere inside an array attribute is deselected again, though its
			// variable names stay set.
			if (ls.Exists(x => x.AttributeType == CGlobal.ENUM_ATTRIBUTE_TYPE.ArrayIx))
				iEle.Checked = false;
		}

		/// <summary>
		/// Prüft, ob die maximale Anzahl selektierter Elemente für das Zielsystem überschritten ist
		/// </summary>
		/// <param name="cTestCase">ausgewählter Testfall</param>
		/// <param name="iCnt">Anzahl bisher selektierter Elemente</param>
		/// <returns>True wenn die Grenze überschritten ist</returns>
		private bool CheckSelectCount(CTestCase cTestCase, int iCnt)
		{
			// Limits: more than 400 elements for IPC, more than 800 for all other targets
			// including unknown ones.
			switch (cTestCase.Target)
			{
				case CGlobal.ENUM_TARGET_SYSTEM.ENUM_TARGET_IPC:
					if (iCnt > 400)
						return true;
					break;
				case CGlobal.ENUM_TARGET_SYSTEM.ENUM_TARGET_PFC200:
				case CGlobal.ENUM_TARGET_SYSTEM.ENUM_TARGET_880:
				default:
					if (iCnt > 800)
						return true;
					break;
			}
			return false;
		}
		#endregion // DefaultEinstellungen des Testfalles 

		#region Close
		/// <summary>
		/// Schließt den Elrevia
		/// </summary>
		public void Close()
		{
			// Exceptions are swallowed so closing also works when Elrevia was never started or is
			// already gone.
			try
			{
				_pElrevia.CloseMainWindow();
				_cElreviaInterface.ExecuteCommand2("Command.log", "query off ok", "file close");
			}
			catch (Exception)
			{
			}
		}
		#endregion Close
	}
}
