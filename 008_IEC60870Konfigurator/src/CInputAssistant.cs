/*
 * Declares an input assistant whose Show method takes an owner control, a property list and a
 * sender, and has an empty body.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using IEC60870_Konfigurator.Test;


namespace IEC60870_Konfigurator
{
	class CInputAssistant
	{
		public void Show(UserControl Owner, List<IEC60870.CProperty> lPropertyList, object sender)
		{

		}
	}
}
