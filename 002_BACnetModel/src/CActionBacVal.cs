/*
 * Holds a single action setting as an enumerated value whose states are the E_ACTION members.
 * Every constructor hands the base the INVALID data type tag and the E_ACTION type, then fills the
 * value from its argument, if there is one, through inherited members.
 */
using System;
using System.Windows.Forms;

namespace BACnetModel
{
	[HumanTypeName("Action")]
	[Editable(true)]
	public class CActionBacVal   :   CEnumeratedBacVal 
	{

        /// <summary>
        /// The members' integer values are the stored states: DIRECT is 0 and REVERSE is 1.
        /// </summary>
        public enum E_ACTION
        {
            REVERSE = 1,
            DIRECT = 0
        };
        /// <summary>
        /// Hands the native contents to the inherited PropContents setter.
        /// </summary>
        public unsafe CActionBacVal(tagBACSTAC_PROPERTY_CONTENTS* contents) 
			: base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_INVALID, typeof(E_ACTION))
		{
			PropContents = contents;
		}
		public CActionBacVal(CActionBacVal prbval) 
			: base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_INVALID, typeof(E_ACTION))
		{
			Set(prbval);
		}
		
		public CActionBacVal(string enumState) 
			: base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_INVALID, typeof(E_ACTION))
		{
			Set(enumState);
		}
		public CActionBacVal(int enumState) 
			: base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_INVALID, typeof(E_ACTION))
		{
			Set(enumState);
		}
		
		public CActionBacVal() 
			: base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_INVALID, typeof(E_ACTION))
		{                     
		}
		
		
		
		#region ICSVable Members
		/// <summary>
		/// Both CSV overrides only forward to the base, so the CSV text is exactly what the
		/// enumerated base reads and writes.
		/// </summary>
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
