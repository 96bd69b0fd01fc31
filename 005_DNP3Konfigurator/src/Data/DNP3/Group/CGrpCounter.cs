/*
 * Represents the counter group node in the tree and writes its default variations into generated
 * code. The constructor loads the property set, sets node text and icon, and hooks each property's
 * change event and visibility check, with no link to a root setting. Generate_Declaration writes
 * nothing. Generate_ProgrammCode writes six assignments into gtyDNP3_AppPara, a 32-bit and a
 * 16-bit variation each for static counters in group 20, frozen counters in group 21 and counter
 * events in group 22.
 */
using System.Windows.Forms;
using DNP3Konfigurator.Data.DNP3.Basic;

namespace DNP3Konfigurator.Data.DNP3.Group
    {
    internal class CGrpCounter : CTreeBase, ICodeInterface
        {
        public CGrpCounter()
            {
            //Für die DNP3 Parametrierung benötigte Methodenklasse
            CpropertyModel.CobjectDescription cObjectDescription = CpropertyModel.GetMyProperties(GetType());
            Properties = cObjectDescription.Properties;

            //Fig.0_Baum, Definieren der Anzeige der Child im Baum
            NodeName = cObjectDescription.Description;
            NodeDescription = cObjectDescription.Description;

            // IndexOfKey returns -1 when the image list holds no GrpCnt.png entry.
            ImageIndex = Cglobal.ilMainImageList.Images.IndexOfKey("GrpCnt.png");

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
            // Each pair writes the 32-bit choice to the d field and the 16-bit choice to the i
            // field, with the values copied unchanged after :=.
            swCodeWriter.WriteLine("gtyDNP3_AppPara.byDfltVrn_Gr20d\t:= " + GetPropertyValueByName("CntGrpVariationStatic_32Bit") + ";");
            swCodeWriter.WriteLine("gtyDNP3_AppPara.byDfltVrn_Gr20i\t:= " + GetPropertyValueByName("CntGrpVariationStatic_16Bit") + ";");

            swCodeWriter.WriteLine("gtyDNP3_AppPara.byDfltVrn_Gr21d\t:= " + GetPropertyValueByName("CntGrpVariationFrozen_32Bit") + ";");
            swCodeWriter.WriteLine("gtyDNP3_AppPara.byDfltVrn_Gr21i\t:= " + GetPropertyValueByName("CntGrpVariationFrozen_16Bit") + ";");

            swCodeWriter.WriteLine("gtyDNP3_AppPara.byDfltVrn_Gr22d\t:= " + GetPropertyValueByName("CntGrpVariationEvent_32Bit") + ";");
            swCodeWriter.WriteLine("gtyDNP3_AppPara.byDfltVrn_Gr22i\t:= " + GetPropertyValueByName("CntGrpVariationEvent_16Bit") + ";");
            }
        }
    }
