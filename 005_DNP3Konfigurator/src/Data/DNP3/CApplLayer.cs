/*
 * Builds the application-layer tree node from the property description of its own type, sets its
 * name and icon, and subscribes to each property's change event.
 */
using System.Windows.Forms;
using DNP3Konfigurator.Data.DNP3.Basic;

namespace DNP3Konfigurator.Data.DNP3
{
	class CApplLayer :	CTreeBase
	{
		public CApplLayer()
			: base()
		{
			CpropertyModel.CobjectDescription cObjectDescription = CpropertyModel.GetMyProperties(this.GetType());

			Properties = cObjectDescription.Properties;

			NodeName = cObjectDescription.Description;
			NodeDescription = cObjectDescription.Description;

			ImageIndex = (int)eImageIndex.ApplLayer;

			// Runs once per property taken from that description, so an empty list leaves the node
			// with no change handlers.
			foreach(CProperty cProp in this.Properties)
			{ 
				cProp.PropertyChangedEvent += new CProperty.SenderHandler(Event_PropertyChanged);

				CheckPropertyForInvisible(cProp);
			}
		}
	}
}
