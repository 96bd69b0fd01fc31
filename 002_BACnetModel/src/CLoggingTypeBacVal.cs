/*
 * Holds a logging type as an enumerated value whose states are the E_LOG_TYPE members. Each
 * constructor gives the base the ENUMERATED data type and that enum, then loads its argument, if
 * any, through an inherited Set overload or the PropContents setter. CSV text is produced and
 * parsed entirely by the enumerated base.
 */
using System;
using System.Windows.Forms;

namespace BACnetModel
{
	[Editable(true)]
	[HumanTypeName("Logging Type")]
	public class CLoggingTypeBacVal : CEnumeratedBacVal 
	{

        /// <summary>
        /// There are three states: POLLED is 0, COV is 1 and TRIGGERED is 2.
        /// </summary>
        public enum E_LOG_TYPE
        {
            LOG_TYPE_TRIGGERED = 2,
            LOG_TYPE_COV = 1,
            LOG_TYPE_POLLED = 0
        };
        /// <summary>
        /// Hands the native contents to the inherited PropContents setter.
        /// </summary>
        public unsafe CLoggingTypeBacVal(tagBACSTAC_PROPERTY_CONTENTS* contents)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED, typeof(E_LOG_TYPE))
        {
			PropContents = contents;
		}
		public CLoggingTypeBacVal(CLoggingTypeBacVal prbval) 
			: base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED, typeof(E_LOG_TYPE))
		{
			Set(prbval);
		}
		
		public CLoggingTypeBacVal(string enumState) 
			: base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED, typeof(E_LOG_TYPE))
		{
			Set(enumState);
		}
		public CLoggingTypeBacVal(int enumState) 
			: base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED, typeof(E_LOG_TYPE))
		{
			Set(enumState);
		}
		
		public CLoggingTypeBacVal() 
			: base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED, typeof(E_LOG_TYPE))
		{                     
		}
		
		
		#region ICSVable Members
		public override string ExportToCSV()
		{
			return base.ExportToCSV ();
		}

		public override void ImportFromCSV(string str)
		{
			base.ImportFromCSV(str);
		}
		
		#endregion
	}
	
}
