/*
 * Holds one test case: its name, source path, target folder, target system, selection flag, test
 * kind and run status with description text. The constructor fills the identity and target fields
 * and derives the target-system enum from the target name text.
 */
using System;
using System.Windows.Forms;
using _61850ConfiguratorV3.Engine;

namespace _61850ConfiguratorV3.Test.Client
{
	/// <summary>
	/// Testcase
	/// </summary>
	class CTestCase
	{
		#region Statusauflistung
		public enum ENUM_STATUS
		{
			Idle,
			Busy,
			Error,
			Done
		}
		#endregion // Statusauflistung

		#region Eigenschaften

		public Int32 Index { get; set; }
		public String Name { get; set; }
		public String Path { get; set; }
		public String Description { get; set; }
		public Guid Guid { get; set; }
		public String TargetFolder { get; set; }
		public Int32 TargetID { get; set; }
		public String TargetName { get; set; }
		public CGlobal.ENUM_TARGET_SYSTEM Target { get; set; }
		public Boolean Selected { get; set; }
		public Int32 TestIndex { get; set; }
		/// <summary>
		/// Never assigned by the constructor, so a new case starts at Idle, the enum's zero value.
		/// </summary>
		public ENUM_STATUS Result { get; set; }

		#endregion Eigenschaften

		#region Kostruktor
		/// <summary>
		/// Erzeugt einen Testfall
		/// </summary>
		/// <param name="iIndex">Index</param>
		/// <param name="sName">Name</param>
		/// <param name="sPath">Dateipfad der exp Datei</param>
		/// <param name="sTargetFolder">Dateiordner der exp Datei</param>
		/// <param name="sTargetName">Zielsystem in Textform</param>
		/// <param name="iTargetID">ZielId des Zielsystemtypes</param>
		/// <param name="iTestIndex">Art des Testfalles</param>
		public CTestCase(Int32 iIndex, String sName, String sPath, String sTargetFolder, String sTargetName, Int32 iTargetID, Int32 iTestIndex)
		{
			this.Index = iIndex;
			this.Name = sName;
			this.Path = sPath;
			// Each instance gets a fresh Guid, so two cases with the same name still differ.
			this.Guid = Guid.NewGuid();

			this.TargetFolder = sTargetFolder;
			this.TargetName = sTargetName;
			this.TargetID = iTargetID;
			this.TestIndex = iTestIndex;

			// Matching is exact and case-sensitive: "880" and "872" share one target, and any
			// other text, such as "ipc", leaves Target at its default enum value.
			if (sTargetName == "IPC")
				this.Target = CGlobal.ENUM_TARGET_SYSTEM.ENUM_TARGET_IPC;
			else if (sTargetName == "880" || sTargetName == "872")
				this.Target = CGlobal.ENUM_TARGET_SYSTEM.ENUM_TARGET_880;
			else if (sTargetName == "PFC200")
				this.Target = CGlobal.ENUM_TARGET_SYSTEM.ENUM_TARGET_PFC200;

		}
		#endregion Kostruktor
	}
}
