/*
 * Holds an event state as an enumerated value whose states are the E_EVENT_STATE members. Each
 * constructor fixes the ENUMERATED data type and that enum in the base, then loads its argument,
 * if any, through an inherited Set overload or the PropContents setter. The CSV methods forward
 * unchanged to the enumerated base.
 */
using System.Windows.Forms;

namespace BACnetModel
{
	[HumanTypeName("EventState")]
	[Editable(true)]
	public class CEventStateBacVal : CEnumeratedBacVal 
	{

        /// <summary>
        /// There are six states numbered 0 to 5, from NORMAL at 0 up to LIFE_SAFETY_ALARM at 5.
        /// </summary>
        public enum E_EVENT_STATE
        {
            STATE_LIFE_SAFETY_ALARM = 5,
            STATE_LOW_LIMIT = 4,
            STATE_HIGH_LIMIT = 3,
            STATE_OFFNORMAL = 2,
            STATE_FAULT = 1,
            STATE_NORMAL = 0
        };

		/// <summary>
		/// Hands the native contents to the inherited PropContents setter.
		/// </summary>
		public unsafe CEventStateBacVal(tagBACSTAC_PROPERTY_CONTENTS* contents) 
			: base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED, typeof(E_EVENT_STATE))
		{
			PropContents = contents;
		}
		public CEventStateBacVal(CEventStateBacVal prbval) 
			: base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED, typeof(E_EVENT_STATE))
		{
			Set(prbval);
		}
		
		public CEventStateBacVal(string enumState) 
			: base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED, typeof(E_EVENT_STATE))
		{
			Set(enumState);
		}
		public CEventStateBacVal(int enumState) 
			: base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED, typeof(E_EVENT_STATE))
		{
			Set(enumState);
		}
		
		public CEventStateBacVal() 
			: base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED, typeof(E_EVENT_STATE))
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
