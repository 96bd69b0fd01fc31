/*
 * Checks that a device-object-property reference names an object present on the owning device
 * whenever the reference is local. CheckValue decides locality from the device identifier and
 * looks the object up by type and instance. RequiredChanges reports a single INVALID_REFERENCE
 * change without index data.
 */
using System.Collections.Generic;
using System.Diagnostics;


namespace BACnetModel.ObjLogicFramework
{
    /**
     * This class contains the issues relating to CDevObjPropRefBacVal used in DeviceObject.
     * 
     */

    class CObjPropRefCheck : ICheck
    {
        public static log4net.ILog log = log4net.LogManager.GetLogger(typeof(CObjPropRefCheck));

        /// <summary>
        /// Constructor
        /// </summary>
        public CObjPropRefCheck()
        {
        }


        /// <summary>
        /// CheckValue for CObjPropRefCheck class
        /// </summary>
        /// <param name="val"></param>
        /// <param name="prop"></param>
        /// <returns></returns>
        public virtual bool CheckValue(CBacVal val, CBacProp prop)
        {
            log.Warn("[CObjLogicFramework.cpp] CObjPropRefCheck::CheckValue(BACnetModel::CBacVal ,CBacProp ");
            Debug.Assert(val.GetType() == typeof(CDevObjPropRefBacVal) ||
                            val.GetType().IsSubclassOf(typeof(CDevObjPropRefBacVal)),
                            "Invalid CBacVal for this check.");

            uint objRef;
            CDevObjPropRefBacVal refval = (CDevObjPropRefBacVal)val;
            CBacDev parent = prop.Parent.Parent;

            // Local means the device identifier is invalid or its instance number equals the
            // parent device's. A valid identifier for another device skips the lookup, and the
            // check passes.
            if (!(refval.DeviceIdentifier.IsValid &&
                refval.DeviceIdentifier.InstanceNr.Get() !=
                        parent.InstNr))
            {
                objRef = refval.ObjectIdentifier.Get();


                // The packed object identifier is split into object type and instance before the
                // lookup; a null result means no such object exists locally.
                if (parent.GetObject(
                    CObjIdentifierBacVal.UintToType(objRef),
                    CObjIdentifierBacVal.UintToInst(objRef)) == null)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// GetBestValue for CObjPropRefCheck class
        /// </summary>
        /// <param name="val"></param>
        /// <param name="prop"></param>
        /// <returns></returns>
        public virtual object GetBestValue(CBacVal val, CBacProp prop)
        {
            // No replacement value is offered.
            return null;
        }

        /// <summary>
        /// RequiredChanges for CObjPropRefCheck class
        /// </summary>
        /// <param name="val"></param>
        /// <param name="prop"></param>
        /// <returns></returns>
        public virtual List<CChanges> RequiredChanges(CBacVal val, CBacProp prop)
        {
            Debug.Assert((val is CDevObjPropRefBacVal), "The given value is not valid for this check.");

            List<CChanges> retList = new List<CChanges>();

            // The change carries null instead of an index list because the value holds a single
            // reference. Its error level is set later by the owning CPropRule.
            CChanges tmpChange =
                new CChanges(CChanges.E_MESSAGE.INVALID_REFERENCE, prop, null);

            retList.Add(tmpChange);

            return retList;
        }
    }
}
