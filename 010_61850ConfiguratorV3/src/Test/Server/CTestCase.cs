using System;

namespace _61850ConfiguratorV3.Test.Server
{
	/// <summary>
	/// Testcase of the server autotest: one project file, one target, one kind of test
	/// </summary>
	class CTestCase
	{
		public enum ENUM_STATUS
		{
			Idle,
			Busy,
			Error,
			Done,
			Success
		}

		/// <summary>
		/// Standard: export as configured; VarInit: with test values set on the variables first
		/// </summary>
		public enum ENUM_CASETYP
		{
			Standard,
			VarInit
		}

		public Int32 Index { get; set; }
		public String Name { get; set; }
		public String Path { get; set; }
		public String Description { get; set; }
		public Guid Guid { get; set; }
		public String TargetFolder { get; set; }
		public Int32 TargetID { get; set; }
		public String TargetName { get; set; }
		public Boolean Selected { get; set; }
		public ENUM_CASETYP TestType { get; set; }
		public ENUM_STATUS Result { get; set; }

		public CTestCase(Int32 iIndex, String sName, String sPath, String sTargetFolder, String sTargetName, Int32 iTargetID, ENUM_CASETYP eTestType)
		{
			this.Index = iIndex;
			this.Name = sName;
			this.Path = sPath;
			this.Guid = Guid.NewGuid();
			this.TargetFolder = sTargetFolder;
			this.TargetName = sTargetName;
			this.TargetID = iTargetID;
			this.TestType = eTestType;
		}
	}
}
