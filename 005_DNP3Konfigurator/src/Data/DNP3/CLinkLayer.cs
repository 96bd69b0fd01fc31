using DNP3Konfigurator.Data.DNP3.Basic;

namespace DNP3Konfigurator.Data.DNP3
    {
    /// <summary>
    /// Link-layer settings node; it only edits properties and writes no code itself.
    /// </summary>
    class CLinkLayer : CTreeBase
        {
        public CLinkLayer()
            {
            //Für die DNP3 Parametrierung benötigte Methodenklasse
            CpropertyModel.CobjectDescription cObjectDescription = CpropertyModel.GetMyProperties(GetType());
            Properties = cObjectDescription.Properties;

            //Fig.0_Baum, Definieren der Anzeige der Child im Baum
            NodeName = cObjectDescription.Description;
            NodeDescription = cObjectDescription.Description;

            // Fixed image slot, not looked up by key like the group nodes.
            ImageIndex = (int)eImageIndex.LinkLayer;

            foreach (CProperty P in Properties)
                {
                //Registieren um PropertyChange event erreichen
                P.PropertyChangedEvent += Event_PropertyChanged;

                //Abfrage der Sichtbarkeit in Infofeldern
                CheckPropertyForInvisible(P);
                }
            }
        }
    }
