using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using System;
using System.Text;

namespace _61850ConfiguratorV3.Test
{
	#region ElreViaV23OpenedEventArgs

	/// <summary>
	/// Übergabparameter der Event "OnElreViaV23Opened"
	/// </summary>
	public class ElreViaV23OpenedEventArgs : EventArgs
	{
		private Message _wndMsg;
		private Guid _objGuid = Guid.Empty;

		public ElreViaV23OpenedEventArgs(Guid objGuid, Message wndMsg)
		{
			_objGuid = objGuid;
			_wndMsg = wndMsg;
		}

		/// <summary>
		/// Globaler eindeutiger Code zum eindeutigen Identifizieren einer Sendeinstanz
		/// </summary>
		public Guid ObjGuid
		{
			get
			{
				return _objGuid;
			}
		}
		/// <summary>
		/// Eine Windows Nachricht 
		/// </summary>
		public Message WndMsg
		{
			get
			{
				return _wndMsg;
			}
		}
	}
	#endregion ElreViaV23OpenedEventArgs

	public static class MIFConst
	{
		/// <summary>
		/// Name of the registered window message shared with Elrevia 2.3; both sides must use the
		/// same string.
		/// </summary>
		public static string WINDOW_MESSAGE = "DR30NC_ElreVia_Msg";
		/// <summary>
		/// The Elrevia window handle is appended with "_" to form the name of the shared memory
		/// section per instance.
		/// </summary>
		public static string SHARED_MEMORY_NAME = "3S-GFT-SharedMemory";
	}

	class CelreviaInterface
	{
		#region Attribute

		public Guid ObjGuid { get; set; }	// Eindeutiger Code zum eindeutigen Identifizieren einer Sendeinstanz
		public uint RemoteMessage; // Die eindeutige Windows Nachricht für ElreVia 2.3
		private long _hwndElreViaHandle;
		/// <summary>
		/// Byte offset of the command structure inside the shared memory section.
		/// </summary>
		const int SIZEOFMAXSTRUCT = 784;

		private Hashtable s_htElreViaHandles;
		private IntPtr s_hRCSharedMemV23Ptr;
		private IntPtr s_pRCMemV23Ptr;
		private Hashtable htSharedMem;
		private Hashtable htRCMem;
		#endregion Attribute

		GsCommunicationParam3 s_pRCComToElreVia3;

		#region Eventhandler 
		public delegate void ElreviaOpenedEventHandler(CelreviaInterface args);
		public event ElreviaOpenedEventHandler ElreviaOpen;
		#endregion Eventhandler 

		/// <summary>
		/// Elrevia geöffnet (verbunden)
		/// </summary>
		/// <param name="sender">Ruft den Event auf</param>
		/// <param name="e">Mit Guid und Message</param>
		public void OnElreViaV23Opened(object sender, ElreViaV23OpenedEventArgs e)
		{
			// Handled only if the message is the remote message and the Guid belongs to this
			// instance.
			if (RemoteMessage == (uint)e.WndMsg.Msg && e.ObjGuid == this.ObjGuid)
			{
				Message msg = e.WndMsg;
				int iRes = (int)msg.Result;
				uint uCommand = (uint)msg.WParam;
				switch (uCommand)
				{
					// Sämtliche Nachrichten ein und an den ElreVia 2.3 
					// werden nun hier behandelt 

					#region DR30M_CS_HELLO = 10
					case (uint)DefMclCmd.DR30M_CS_HELLO:
						{// Elrevia 2.3 sendet Hello-Message (= Handle)
						 // Antwort auf die Hello-Message ist HelloHello-Message (Handle) 
							if (!s_htElreViaHandles.ContainsKey(this.ObjGuid) || (long)s_htElreViaHandles[this.ObjGuid] == -1)
							{
								// A stored handle of -1 counts as unconnected and is overwritten;
								// an existing valid handle makes a repeated HELLO a no-op.
								if (s_htElreViaHandles.ContainsKey(this.ObjGuid))
									s_htElreViaHandles[this.ObjGuid] = msg.LParam.ToInt64();
								else					// Im Hashtable nachschauen und ggf einen neuen Eintrag machen 
									s_htElreViaHandles.Add(this.ObjGuid, msg.LParam.ToInt64());

								// Handle aus htElreViaHandles holen
								_hwndElreViaHandle = (long)s_htElreViaHandles[this.ObjGuid];

								// Die empfangene Message bestätigen								
								CUserKernel32.SendMessage(
									(IntPtr)_hwndElreViaHandle, (int)this.RemoteMessage,
									(uint)DefMclCmd.DR30M_SA_HELLOHELLO, (IntPtr)6);
								// Baue Verbindung auf!
								CUserKernel32.SendMessage(
									  (IntPtr)_hwndElreViaHandle, (int)this.RemoteMessage,
									  (uint)DefMclCmd.DR30M_SA_CONNECT, msg.HWnd);
							}
							break;
						}
					#endregion DR30M_CS_HELLO = 10
					#region DR30M_CS_HELLOHELLO = 11
					// Assumes HELLO was handled before; without a stored handle the cast of the
					// missing entry throws.
					case (uint)DefMclCmd.DR30M_CS_HELLOHELLO:
						{// Elrevia 2.3 antwortet auf die Message HALO

							// Handle aus htElreViaHandles holen
							_hwndElreViaHandle = (long)s_htElreViaHandles[this.ObjGuid];

							// Maped das File in den Speicher des Prozesses
							s_hRCSharedMemV23Ptr = CUserKernel32.OpenFileMapping(
							  Convert.ToUInt32(AccessMode.FILE_MAP_ALL_ACCESS),
							  true,
							  MIFConst.SHARED_MEMORY_NAME + "_" +
							  Convert.ToString(_hwndElreViaHandle));

							// Macht den zugehörigen Speicher des Prozesses verfügbar
							s_pRCMemV23Ptr = CUserKernel32.MapViewOfFile(
							  s_hRCSharedMemV23Ptr,
							  Convert.ToUInt32(AccessMode.FILE_MAP_ALL_ACCESS),
							  0, 0, 0);

							// Pointers are stored per Guid so BYE can unmap and close them again.
							if (htSharedMem.ContainsKey(this.ObjGuid))
								htSharedMem[this.ObjGuid] = s_hRCSharedMemV23Ptr;
							else
								htSharedMem.Add(this.ObjGuid, s_hRCSharedMemV23Ptr);

							if (htRCMem.ContainsKey(this.ObjGuid))
								htRCMem[this.ObjGuid] = s_pRCMemV23Ptr;
							else
								htRCMem.Add(this.ObjGuid, s_pRCMemV23Ptr);
							
							// Rufe den externen Eventhandler auf

							if (ElreviaOpen != null)	// Event wird gerufen
								ElreviaOpen(this);

							break;
						}
					#endregion DR30M_CS_HELLOHELLO = 11
					#region DR30M_CS_BYE = 13
					case (uint)DefMclCmd.DR30M_CS_BYE:
						{// Elrevia 2.3 verlässt den Dienst
							_hwndElreViaHandle = (long)s_htElreViaHandles[this.ObjGuid];

							// Released only if BYE comes from the connected Elrevia window.
							if (_hwndElreViaHandle == (long)msg.LParam)
							{
								CUserKernel32.UnmapViewOfFile((IntPtr)htRCMem[this.ObjGuid]);
								CUserKernel32.CloseHandle((IntPtr)htSharedMem[this.ObjGuid]);

								htRCMem.Remove(this.ObjGuid);
								htSharedMem.Remove(this.ObjGuid);
								s_htElreViaHandles.Remove(this.ObjGuid);
							}
							break;
						}
						#endregion DR30M_CS_BYE = 13
				}
			}
		}

		/// <summary>
		/// Same as ExecuteCommand, but returns right after SendMessage without waiting for the log
		/// file to change.
		/// </summary>
		public bool ExecuteCommand2(string stLogFile, params string[] commands)
		{   
			// FileInfo is created before the argument checks, so an empty path throws from
			// FileInfo rather than from the checks below.
			FileInfo finfo = new FileInfo(stLogFile);

			var fi_time = finfo.LastWriteTime;

			TimeSpan ts = new TimeSpan(DateTime.Now.TimeOfDay.Ticks); // aktuelle TimeSpan    		
			ts = ts.Add(new TimeSpan(0, 0, 10));					// 10s zu aktueller TimeSpan								

			if (string.IsNullOrEmpty(stLogFile))
				throw new ArgumentException("stLogFile");
			if (commands == null)
				throw new ArgumentNullException("commands == null");

			try
			{
				StringBuilder commandBuilder = new StringBuilder();

				foreach (String command in commands)
					commandBuilder.AppendLine(command);

				// One command per line; the structure is copied into shared memory at the fixed
				// offset before Elrevia is told to run it.
				s_pRCComToElreVia3.executeCommand.szCommand = commandBuilder.ToString();
				s_pRCComToElreVia3.executeCommand.szLogFileName = stLogFile;

				long shMemPtr = ((IntPtr)htRCMem[this.ObjGuid]).ToInt64() + SIZEOFMAXSTRUCT;   // Zugriff auf den gemeinsamen Speicher in Byte
				IntPtr ptr = new IntPtr(shMemPtr);
				Marshal.StructureToPtr(s_pRCComToElreVia3, ptr, true);

				int ret = -1;
				// Handle aus htElreViaHandles holen
				_hwndElreViaHandle = (long)s_htElreViaHandles[this.ObjGuid];

				ret = CUserKernel32.SendMessage((IntPtr)_hwndElreViaHandle, (int)this.RemoteMessage, (uint)DefMclCmd.DR30M_SA_EXECUTECMD, 0);

				// Return values 0 and 1 from Elrevia both count as success.
				if (ret == 1 || ret == 0)
					return true;
				else
					return false;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Error", System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			return false;
		}

		/// <summary>
		/// Befehlszeichenkette im Elrevia ausführen
		/// </summary>
		/// <param name="stLogFile">Logfile</param>
		/// <param name="commands">Code der als Befehle ausgeführt werden soll</param>
		/// <returns>true bei Erfolg</returns>
		public bool ExecuteCommand(string stLogFile, params string[] commands)
		{
			FileInfo finfo = new FileInfo(stLogFile);

			var fi_time = finfo.LastWriteTime;

			// Timeout is 10 s after now, measured as time of day, so the comparison does not work
			// across midnight.
			TimeSpan ts = new TimeSpan(DateTime.Now.TimeOfDay.Ticks); // aktuelle TimeSpan    		
			ts = ts.Add(new TimeSpan(0, 0, 10));					// 10s zu aktueller TimeSpan								

			if (string.IsNullOrEmpty(stLogFile))
				throw new ArgumentException("stLogFile");
			if (commands == null)
				throw new ArgumentNullException("commands == null");

			try
			{
				StringBuilder commandBuilder = new StringBuilder();

				foreach (String command in commands)
					commandBuilder.AppendLine(command);

				s_pRCComToElreVia3.executeCommand.szCommand = commandBuilder.ToString();
				s_pRCComToElreVia3.executeCommand.szLogFileName = stLogFile;

				long shMemPtr = ((IntPtr)htRCMem[this.ObjGuid]).ToInt64() + SIZEOFMAXSTRUCT;   // Zugriff auf den gemeinsamen Speicher in Byte
				IntPtr ptr = new IntPtr(shMemPtr);
				Marshal.StructureToPtr(s_pRCComToElreVia3, ptr, true);

				int ret = -1;
				// Handle aus htElreViaHandles holen
				_hwndElreViaHandle = (long)s_htElreViaHandles[this.ObjGuid];

				ret = CUserKernel32.SendMessage((IntPtr)_hwndElreViaHandle, (int)this.RemoteMessage, (uint)DefMclCmd.DR30M_SA_EXECUTECMD, 0);

				// Polls every 100 ms until the log file's write time changes or the timeout
				// passes; both cases leave the loop.
				while (true)
				{
					finfo = new FileInfo(stLogFile);
					if (finfo.LastWriteTime != fi_time || (System.DateTime.Now.TimeOfDay.Ticks > ts.Ticks)) // Datei wurde geschrieben, oder Zeitablauf?
						{   // Warte kurz, das Elrevia noch was schreiben kann und der Lock vom Logfile freigegeben wird
						if (System.DateTime.Now.TimeOfDay.Ticks > ts.Ticks)
							break;
						else
							break;
					}
					else
					{// wenn nein => 100ms warten
						Thread.Sleep(100);
					}
				}

				if (ret == 1 || ret == 0)
					return true;
				else
					return false;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Error", System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			return false;
		}
	}
}
