/*
 * A configuration tree node for the double-bit binary input group. The constructor loads its
 * properties, subscribes each one to Event_PropertyChanged and runs the visibility check on it.
 * The declaration output is empty. The program code sets the default static and event variations
 * for groups 3 and 4 in gtyDNP3_AppPara.
 */
using DNP3Konfigurator.Data.DNP3.Basic;
using System.IO;

namespace DNP3Konfigurator.Data.DNP3.Group
{
    class CGrpDoubleBinInput : CTreeBase, ICodeInterface
    {
        #region Properties

        #endregion Properties

        public CGrpDoubleBinInput()
        {
            CpropertyModel.CobjectDescription cObjectDescription = CpropertyModel.GetMyProperties(GetType());
            Properties = cObjectDescription.Properties;

            NodeName = cObjectDescription.Description;
            NodeDescription = cObjectDescription.Description;
            // IndexOfKey returns -1 when the shared image list has no "GrpDI.png" key.
            ImageIndex = Cglobal.ilMainImageList.Images.IndexOfKey("GrpDI.png");

            foreach (CProperty cProp in Properties)
            {
                cProp.PropertyChangedEvent += Event_PropertyChanged;
                CheckPropertyForInvisible((cProp));
            }

        }
        /// <summary>
        /// Writes nothing, as this group needs no declaration.
        /// </summary>
        public void Generate_Declaration(System.IO.StreamWriter swCodeWriter)
        {
        }

        public void Generate_ProgrammCode(StreamWriter swCodeWriter)
        {
            // The values are written raw, so each must already be valid variation text.
            swCodeWriter.WriteLine("gtyDNP3_AppPara.byDfltVrn_Gr03\t:= " + GetPropertyValueByName("DBIGrpVariationStatic") + ";");
            swCodeWriter.WriteLine("gtyDNP3_AppPara.byDfltVrn_Gr04\t:= " + GetPropertyValueByName("DBIGrpVariationEvent") + ";");
        }
    }
}
