/*
 * Builds a property monitoring message that carries a CBacVal. The value is either the hub's
 * ValueCache or one decoded from a native notification's property contents. For VALUE
 * notifications, the native constructor reads the object type and property id from the
 * notification's property reference and passes them, together with the raw contents, to
 * CBacValFactory. Any other notification type leaves Value null. Both constructors dispose the
 * base part if their own step throws.
 */
namespace Evvebex.BACnet.BamCli
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>MonMsg = Monitoring Message</summary>
    public class CMonMsgProp : CMonMsg
    {
        private BACnetModel.CBacVal val;

        public CMonMsgProp(CMonHubProp hubProp, BACnetModel.CBacProp prop) : base(hubProp, prop)
        { 
            bool bOk = false;
            try
            {
                val = hubProp.ValueCache;
                bOk = true;
            }
            finally
            {
                if (!bOk)
                    base.Dispose(true);
            }
        }

        public unsafe CMonMsgProp(CMonHubProp hubProp, Evvebex.BACnet.Bam.CMonBase* rawMonBase,
            Evvebex.BACnet.Bam.CMonBase.ntfType_t rawNtfType) : base(hubProp, rawMonBase, rawNtfType)
        {
            bool bOk = false;
            try
            {             
                // Type is read after the base constructor has processed rawNtfType.
                if(Type == E_TYPE.VALUE)
                {
                    tagBACSTAC_PROPERTY_CONTENTS* rawVal;
                    // The property reference is fetched twice, once for the object id's type and
                    // once for the property id. Both are cast to the model enums.
                    BACnetModel.E_OBJS objType = (BACnetModel.E_OBJS) BamNative.CObjId_GetType
                        (BamNative.CPropRef_GetObjId(BamNative.CMonProp_GetPropRef((Evvebex.BACnet.Bam.CMonProp*)rawMonBase)));
                    BACnetModel.E_PROPS propId = (BACnetModel.E_PROPS)
                        BamNative.CPropRef_GetPropId(BamNative.CMonProp_GetPropRef((Evvebex.BACnet.Bam.CMonProp*)rawMonBase));

                    rawVal = BamNative.CMonProp_GetValue((Evvebex.BACnet.Bam.CMonProp*)rawMonBase);

                    // Debug.Assert checks only in debug builds. In other builds rawVal reaches the
                    // factory unchecked.
                    System.Diagnostics.Debug.Assert(rawVal != null);
            
                    val = BACnetModel.CBacValFactory.CreateBacVal(objType, propId, rawVal);
                    bOk = true;
                }
                else
                {
                    // Other notification types carry no value, so Value returns null.
                    val = null;
                    bOk = true;
                }
            }
            finally
            {
                // If a native read or the factory throws, bOk stays false and the base part is
                // disposed before the exception leaves the constructor.
                if (!bOk)
                    base.Dispose(true);
            }
        }

        /// <summary> 
        ///   Gets the value of the monitored property
        /// </summary>
        public BACnetModel.CBacVal Value { get { return val; } }

        /// <summary>
        /// frees all resources if b == true
        /// </summary>
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool b)
        {
            // No fields of this class are released, and val is left as it is. Only the base
            // Dispose runs with the same flag.
            if(b)
            {
                try
                {
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }
    }
}
