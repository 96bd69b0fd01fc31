using BACnetModel;

namespace BACnetModel
{
    /// <summary>	
    /// Represents an error class which is a property identifier
    /// Used because 1.2.9 only has error things that are property identifiers, 1.4 has
    /// error class, error code, probably the merge of these four classes.
    /// </summary>	
    /// <seealso cref="BACnet.ServiceLevel.Model.CEnumeratedBacVal">	
    /// </seealso>	
    /// <remarks>
    /// In theory, this should be the same as the CPropIdentifierBacVal, but
    /// </remarks>
    [Editable(true), HumanTypeName("ErrorClass")]
    public class CErrorClassBacVal : CEnumeratedBacVal
    {
        #region CONSTRUCTORS
        /// <summary>
        /// Error class is modelled as an enumeration over E_ERROR_CLASS, tagged with the
        /// BAC_PROP_ID stack type like error code, so on the native side it travels as a property
        /// identifier.
        /// </summary>
        public CErrorClassBacVal(CErrorClassBacVal prbval)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED, typeof(CErrorType.E_ERROR_CLASS))
        {
            Set(prbval);
        }//-------------------------------------------------------------------

        public CErrorClassBacVal(int enumState)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED, typeof(CErrorType.E_ERROR_CLASS))
        {
            Set(enumState);
        }//-------------------------------------------------------------------

        public CErrorClassBacVal() :
            base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED, typeof(CErrorType.E_ERROR_CLASS))
        {
        }//-------------------------------------------------------------------
        #endregion

        #region EXPORT/IMPORT STUFF
        /// <summary>
        /// These overrides only delegate to the enumerated base, so the CSV format is the base
        /// enumeration's.
        /// </summary>
        public override string ExportToCSV()
        {
            return base.ExportToCSV();
        }
        
        public override void ImportFromCSV(string str)
        {
            base.ImportFromCSV(str);
        }//ImportFromCSV()
        
        #endregion//EXPORT/IMPORT STUFF

    }//---------------------------(end of CErrorClassBacVal)-----------------------

}//---------------------------(end of Namespace BACnetModel)--------------
