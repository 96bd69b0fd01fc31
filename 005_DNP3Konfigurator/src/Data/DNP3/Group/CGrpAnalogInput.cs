/*
 * Represents the analog input group node in the configuration tree and writes its default object
 * variations into generated code. The constructor loads the group's property set, sets node text
 * and icon, hooks each property's change event and visibility check, and registers for the root
 * element's Level2Conform setting. Generate_Declaration writes nothing. Generate_ProgrammCode
 * writes six assignments into gtyDNP3_AppPara: static variations for DNP3 group 30 and event
 * variations for group 32.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DNP3Konfigurator.Data.DNP3.Basic;

namespace DNP3Konfigurator.Data.DNP3.Group
    {
    internal class CGrpAnalogInput : CTreeBase, ICodeInterface
        {
        public CGrpAnalogInput()
            {
            //Für die DNP3 Parametrierung benötigte Methodenklasse
            CpropertyModel.CobjectDescription cObjectDescription = CpropertyModel.GetMyProperties(GetType());
            Properties = cObjectDescription.Properties;

            //Fig.0_Baum, Definieren der Anzeige der Child im Baum
            NodeName = cObjectDescription.Description;
            NodeDescription = cObjectDescription.Description;

            // IndexOfKey returns -1 when the image list holds no GrpAI.png entry.
            ImageIndex = Cglobal.ilMainImageList.Images.IndexOfKey("GrpAI.png");

            foreach (CProperty P in Properties)
                {
                //Registieren um PropertyChange event erreichen
                P.PropertyChangedEvent += Event_PropertyChanged;

                //Abfrage der Sichtbarkeit in Infofeldern
                CheckPropertyForInvisible(P);
                }
            IBaseConfElement CMaster =
                Cglobal.DNP3Project.Where(x => x.IDParent == Guid.Empty).FirstOrDefault();
            // The root is the project element whose IDParent is Guid.Empty; if there is none, no
            // Level2Conform link is made.
            if (CMaster != null)
                RegisterEvent_FromParent(CMaster, "Level2Conform"); // register to Level2conform
            }

        public void Generate_Declaration(System.IO.StreamWriter swCodeWriter)
            {
            }

        public void Generate_ProgrammCode(System.IO.StreamWriter swCodeWriter)
            {
            // Each chosen variation is written unchanged after :=. The d, i and r suffixes pair
            // with the 32-bit, 16-bit and float properties.
            swCodeWriter.WriteLine("gtyDNP3_AppPara.byDfltVrn_Gr30d\t:= " + GetPropertyValueByName("AIGrpVariationStatic_32Bit") + ";");
            swCodeWriter.WriteLine("gtyDNP3_AppPara.byDfltVrn_Gr30i\t:= " + GetPropertyValueByName("AIGrpVariationStatic_16Bit") + ";");
            swCodeWriter.WriteLine("gtyDNP3_AppPara.byDfltVrn_Gr30r\t:= " + GetPropertyValueByName("AIGrpVariationStatic_Float") + ";");

            swCodeWriter.WriteLine("gtyDNP3_AppPara.byDfltVrn_Gr32d\t:= " + GetPropertyValueByName("AIGrpVariationEvent_32Bit") + ";");
            swCodeWriter.WriteLine("gtyDNP3_AppPara.byDfltVrn_Gr32i\t:= " + GetPropertyValueByName("AIGrpVariationEvent_16Bit") + ";");
            swCodeWriter.WriteLine("gtyDNP3_AppPara.byDfltVrn_Gr32r\t:= " + GetPropertyValueByName("AIGrpVariationEvent_Float") + ";");
            }
        }
    }
