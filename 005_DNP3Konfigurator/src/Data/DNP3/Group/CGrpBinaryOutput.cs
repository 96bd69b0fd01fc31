/*
 * Represents the binary output group node in the tree and writes its two default variations into
 * generated code. The constructor loads the property set, sets node text and icon, and hooks each
 * property's change event and visibility check, with no link to a root setting.
 * Generate_Declaration writes nothing. Generate_ProgrammCode assigns the continuous variation to
 * group 10 and the pulsed variation to group 12 in gtyDNP3_AppPara.
 */
using System.Windows.Forms;
using DNP3Konfigurator.Data.DNP3.Basic;

namespace DNP3Konfigurator.Data.DNP3.Group
    {
    internal class CGrpBinaryOutput : CTreeBase, ICodeInterface
        {
        public CGrpBinaryOutput()
            {
            //Für die DNP3 Parametrierung benötigte Methodenklasse
            CpropertyModel.CobjectDescription cObjectDescription = CpropertyModel.GetMyProperties(GetType());
            Properties = cObjectDescription.Properties;

            //Fig.0_Baum, Definieren der Anzeige der Child im Baum
            NodeName = cObjectDescription.Description;
            NodeDescription = cObjectDescription.Description;

            // IndexOfKey returns -1 when the image list holds no GrpBO.png entry.
            ImageIndex = Cglobal.ilMainImageList.Images.IndexOfKey("GrpBO.png");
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
            swCodeWriter.WriteLine("gtyDNP3_AppPara.byDfltVrn_Gr10\t:= " + GetPropertyValueByName("BOGrpVariationContinuous") + ";");
            swCodeWriter.WriteLine("gtyDNP3_AppPara.byDfltVrn_Gr12\t:= " + GetPropertyValueByName("BOGrpVariationPulsed") + ";");

            }
        }
    }
