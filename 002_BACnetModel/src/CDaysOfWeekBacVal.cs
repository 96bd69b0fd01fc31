/*
 * Holds a selection of weekdays as a seven-bit string whose bits are laid out by the E_DAYOWEEK
 * flags. Each constructor fixes the BIT_STRING data type and the flag enum in the base, then loads
 * its argument, if any, through inherited Set overloads or the PropContents setter. The CSV
 * methods pass straight through to the bit-string base.
 */
using System;
using System.Windows.Forms;

namespace BACnetModel
{
	[HumanTypeName("Days Of Week")]
	[Editable(true)]
	public class CDaysOfWeekBacVal : CBitStringBacVal 
	{

		/// <summary>
		/// This is the OR of all seven flags: 0x40+0x20+0x10+0x08+0x04+0x02+0x01 = 0x7F = 127.
		/// </summary>
		public static ulong ALLDAYS = 127;

		/// <summary>
		/// MONDAY is the lowest bit and SUNDAY the highest, so MONDAY | FRIDAY is 0x01 | 0x10 =
		/// 0x11, or 17.
		/// </summary>
		[System.Flags]
		public enum E_DAYOWEEK
		{
			SUNDAY	= 0x40,
			SATURDAY	= 0x20,
			FRIDAY		= 0x10,
			THURSDAY	= 0x08,
			WEDNESDAY	= 0x04,
			TUESDAY		= 0x02,
			MONDAY		= 0x01,
		};

		/// <summary>
		/// Fixed at seven, one bit for each flag above.
		/// </summary>
		public override int BitCount
		{
			get{return 7;}
		}
		

		public unsafe CDaysOfWeekBacVal(tagBACSTAC_PROPERTY_CONTENTS* contents) 
			: base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_BIT_STRING, typeof(E_DAYOWEEK))
		{
			PropContents = contents;
		}
		public CDaysOfWeekBacVal(CDaysOfWeekBacVal prbval) 
			: base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_BIT_STRING, typeof(E_DAYOWEEK))
		{
			Set(prbval);
		}
		
		public CDaysOfWeekBacVal(string str) 
			: base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_BIT_STRING, typeof(E_DAYOWEEK))
		{
			Set(str);
		}
		
		public CDaysOfWeekBacVal(E_DAYOWEEK flags) 
			: base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_BIT_STRING, typeof(E_DAYOWEEK))
		{
			Set(flags);
		}

		public CDaysOfWeekBacVal() 
			: base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_BIT_STRING, typeof(E_DAYOWEEK))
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
