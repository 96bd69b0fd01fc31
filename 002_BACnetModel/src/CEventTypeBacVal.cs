/*
 * Holds an event type as an enumerated value whose states are the E_EVENT_TYPE members. Each
 * constructor sets the base to the ENUMERATED data type with that enum, then loads its argument,
 * if any, through an inherited Set overload or the PropContents setter. The CSV overrides add
 * nothing to the enumerated base.
 */
using System;
using System.Windows.Forms;

namespace BACnetModel
{
	[HumanTypeName("Event Type")]
	[Editable(true)]
	public class CEventTypeBacVal : CEnumeratedBacVal 
	{

        /// <summary>
        /// The values run from 0 to 5 and from 8 to 11; no member has the value 6 or 7.
        /// </summary>
        public enum E_EVENT_TYPE
        {
            UNSIGNED_RANGE = 11,
            BUFFER_READY = 10,
            EXTENDED = 9,
            CHANGE_OF_LIFE_SAFETY = 8,
            OUT_OF_RANGE = 5,
            FLOATING_LIMIT = 4,
            COMMAND_FAILURE = 3,
            CHANGE_OF_VALUE = 2,
            CHANGE_OF_STATE = 1,
            CHANGE_OF_BITSTRING = 0
        };
        /// <summary>
        /// Hands the native contents to the inherited PropContents setter.
        /// </summary>
        public unsafe CEventTypeBacVal(tagBACSTAC_PROPERTY_CONTENTS* contents) 
			: base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED, typeof(E_EVENT_TYPE))
		{
			PropContents = contents;
		}
		public CEventTypeBacVal(CEventTypeBacVal prbval) 
			: base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED, typeof(E_EVENT_TYPE))
		{
			Set(prbval);
		}
		
		public CEventTypeBacVal(string enumState) 
			: base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED, typeof(E_EVENT_TYPE))
		{
			Set(enumState);
		}
		public CEventTypeBacVal(int enumState) 
			: base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED, typeof(E_EVENT_TYPE))
		{
			Set(enumState);
		}
		
		public CEventTypeBacVal() 
			: base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED, typeof(E_EVENT_TYPE))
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
