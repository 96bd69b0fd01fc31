using BACnetModel;

namespace BACnetModel
{
    /// <summary>	
    /// Represents an error code which is a property identifier
    /// Used because 1.2.9 only has error things that are property identifiers, 1.4 has
    /// error class, error code, probably the merge of these four classes..  CErrorClassBacVal,
    /// CErrorCodeBacVal and two others.
    /// </summary>	
    /// <seealso cref="BACnet.ServiceLevel.Model.CEnumeratedBacVal">	
    /// 
    /// </seealso>	
    /// <remarks>
    /// In theory, this should be the same as the CPropIdentifierBacVal, but
    /// </remarks>
    [Editable(true), HumanTypeName("ErrorCode")]
    public class CErrorCodeBacVal : CEnumeratedBacVal
    {
        #region CONSTRUCTORS
        /// <summary>
        /// Error code is modelled as an enumeration over E_ERROR_CODE but tagged with the
        /// BAC_PROP_ID stack type, so on the native side it travels as a property identifier.
        /// </summary>
        public CErrorCodeBacVal(CErrorCodeBacVal prbval)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED, typeof(CErrorType.E_ERROR_CODE))
        {
            Set(prbval);
        }//-------------------------------------------------------------------

        public CErrorCodeBacVal(int enumState)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED, typeof(CErrorType.E_ERROR_CODE))
        {
            Set(enumState);
        }//-------------------------------------------------------------------

        public CErrorCodeBacVal() :
            base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED, typeof(CErrorType.E_ERROR_CODE))
        {
        }//-------------------------------------------------------------------
        #endregion
    }//---------------------------(end of CErrorCodeBacVal)-----------------------

}//---------------------------(end of Namespace BACnetModel)--------------
