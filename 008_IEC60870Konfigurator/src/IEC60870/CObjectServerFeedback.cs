/*
 * A CTreeBase tree node that starts with image index 4 and gray text.
 */
using System.Windows.Forms;
using IEC60870_Konfigurator.IEC60870;
using IEC60870_Konfigurator.Configuration;
using System.Drawing;

namespace IEC60870_Konfigurator.IEC60870
{
	class CObjectServerFeedback : CTreeBase
	{
		public CObjectServerFeedback()
		{
			this.ImageIndex = 4;
			this.ForeColor = Color.Gray;
		}
	}


}
