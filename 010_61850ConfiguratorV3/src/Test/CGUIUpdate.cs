using System;

namespace _61850ConfiguratorV3.Test
{
	/// <summary>
	/// Status line of the test forms: step, project and progress value.
	/// </summary>
	public class CGUIUpdate
	{
		public String Status { get; set; }
		public Int32 StatusValue { get; set; }
		public String Projekt { get; set; }

		public CGUIUpdate(String sStatus, String sProjekt, Int32 iStatusVal)
		{
			this.Status = sStatus;
			this.Projekt = sProjekt;
			this.StatusValue = iStatusVal;
		}
	}
}
