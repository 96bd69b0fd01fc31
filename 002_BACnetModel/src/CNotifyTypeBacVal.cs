/*
 * Holds a notify type as an enumerated value whose states are the E_NOTIFY_TYPE members. Each
 * constructor gives the base the ENUMERATED data type and that enum, then loads its argument, if
 * any, through an inherited Set overload or the PropContents setter. The CSV methods simply
 * forward to the base.
 */
using System;
using System.Windows.Forms;

namespace BACnetModel
{
	[HumanTypeName("Notify Type")]
	[Editable(true)]
	public class CNotifyTypeBacVal : CEnumeratedBacVal 
	{

        /// <summary>
        /// There are three states: ALARM is 0, EVENT is 1 and ACK_NOTIFICATION is 2.
        /// </summary>
        public enum E_NOTIFY_TYPE
        {
            ACK_NOTIFICATION = 2,
            EVENT = 1,
            ALARM = 0
        };
        /// <summary>
        /// Hands the native contents to the inherited PropContents setter.
        /// </summary>
        public unsafe CNotifyTypeBacVal(tagBACSTAC_PROPERTY_CONTENTS* contents) 
			: base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED, typeof(E_NOTIFY_TYPE))
		{
			PropContents = contents;
		}
		public CNotifyTypeBacVal(CNotifyTypeBacVal prbval) 
			: base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED, typeof(E_NOTIFY_TYPE))
		{
			Set(prbval);
		}
		
		public CNotifyTypeBacVal(string enumState) 
			: base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED, typeof(E_NOTIFY_TYPE))
		{
			Set(enumState);
		}
		public CNotifyTypeBacVal(int enumState) 
			: base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED, typeof(E_NOTIFY_TYPE))
		{
			Set(enumState);
		}
		
		public CNotifyTypeBacVal() 
			: base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED, typeof(E_NOTIFY_TYPE))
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
