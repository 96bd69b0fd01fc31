/*
 * Represents the binary input group node in the tree and writes its two default variations into
 * generated code. The constructor loads the property set, sets node text and icon, and hooks each
 * property's change event and visibility check; unlike the analog groups, it registers for no root
 * setting. Generate_Declaration writes nothing, and Generate_ProgrammCode assigns the static
 * variation to group 1 and the event variation to group 2 in gtyDNP3_AppPara.
 */
using System.Windows.Forms;
using DNP3Konfigurator.Data.DNP3.Basic;

namespace DNP3Konfigurator.Data.DNP3.Group
    {
    internal class CGrpBinaryInput : CTreeBase, ICodeInterface
        {
        public CGrpBinaryInput()
            {
            //Für die DNP3 Parametrierung benötigte Methodenklasse
            CpropertyModel.CobjectDescription cObjectDescription = CpropertyModel.GetMyProperties(GetType());
            Properties = cObjectDescription.Properties;

            //Fig.0_Baum, Definieren der Anzeige der Child im Baum
            NodeName = cObjectDescription.Description;
            NodeDescription = cObjectDescription.Description;

            // IndexOfKey returns -1 when the image list holds no GrpBI.png entry.
            ImageIndex = Cglobal.ilMainImageList.Images.IndexOfKey("GrpBI.png");

            foreach (CProperty P in Properties)
                {
                //Registieren um PropertyChange event erreichen
                P.PropertyChangedEvent += Event_PropertyChanged;

                //Abfrage der Sichtbarkeit in Infofeldern
                CheckPropertyForInvisible(P);
                }


            }

        public void Generate_Declaration(System.IO.StreamWriter swCodeWriter)
            {
            }

        public void Generate_ProgrammCode(System.IO.StreamWriter swCodeWriter)
            {
            // Values are written as stored, so an empty property gives an assignment with nothing
            // after :=.
            swCodeWriter.WriteLine("gtyDNP3_AppPara.byDfltVrn_Gr01\t:= " + GetPropertyValueByName("BIGrpVariationStatic") + ";");
            swCodeWriter.WriteLine("gtyDNP3_AppPara.byDfltVrn_Gr02\t:= " + GetPropertyValueByName("BIGrpVariationEvent") + ";");
            }
        }
    }
