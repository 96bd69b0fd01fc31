/*
 * Validates a life safety member list, whose entries must reference life safety point or zone
 * objects, and those objects must exist on the owning device when the reference is local.
 * CheckValue stops at the first offending entry and returns false, and returns true for an empty
 * list. RequiredChanges rescans every entry and sorts problems into two one-based index lists, one
 * for wrong object types and one for local references that do not resolve. It emits a warning
 * change for each list that is not empty.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using BACnetModel;

namespace BACnetModel.ObjLogicFramework
{
    /// <summary>
    /// This class is for the issues relating to the Life Safety Member class
    /// </summary>

    class CLifeSafetyMemberCheck : ICheck
    {
        public static log4net.ILog log = log4net.LogManager.GetLogger(typeof(CLifeSafetyMemberCheck));

        /// <summary>
        /// CheckValue for CLifeSafetyMemberCheck class
        /// </summary>
        /// <param name="val"></param>
        /// <param name="prop"></param>
        /// <returns></returns>
        public virtual bool CheckValue(CBacVal val, CBacProp prop)
        {
            log.Warn("[CObjLogicFramework.cpp] CLifeSafetyMemberCheck::CheckValue(BACnetModel::CBacVal ,CBacProp ");
            Debug.Assert(BMTools.IsType(val, typeof(CCollectionBacVal)));
            CCollectionBacVal collVal = (CCollectionBacVal)val;
            // Local references are resolved against the device two levels above the property.
            CBacDev parent = prop.Parent.Parent;

            foreach (CBacVal objRef in collVal)
            {
                if (BMTools.IsNType(objRef, typeof(CDevObjRefBacVal)))
                    return false;

                CDevObjRefBacVal member = (CDevObjRefBacVal)objRef;
                // Any object type other than life safety point or zone fails the whole list at
                // once.
                if (member.ObjectId.Type.Get() != BACNETOBJENUM.OT_LIFE_SAFETY_POINT &&
                   member.ObjectId.Type.Get() != BACNETOBJENUM.OT_LIFE_SAFETY_ZONE) return false;

                // Here a member counts as local when the device id is not valid or its instance
                // number matches the parent device.
                if ((!member.DeviceId.IsValid || member.DeviceId.InstanceNr.Get() == parent.InstNr) &&
                    parent[member.ObjectId.Get()] == null) return false;
            }

            return true;
        }

        /// <summary>
        /// GetBestValue for CLifeSafetyMemberCheck class
        /// </summary>
        /// <param name="val"></param>
        /// <param name="prop"></param>
        /// <returns></returns>
        public virtual object GetBestValue(CBacVal val, CBacProp prop)
        {
            return null;
        }

        /// <summary>
        /// RequiredChanges for CLifeSafetyMemberCheck class
        /// </summary>
        /// <param name="val"></param>
        /// <param name="prop"></param>
        /// <returns></returns>
        public virtual List<CChanges> RequiredChanges(CBacVal val, CBacProp prop)
        {
            Debug.Assert(BMTools.IsType(val, typeof(CCollectionBacVal)),
                "The given value is not valid for this check.");
            CCollectionBacVal collVal = (CCollectionBacVal)val;
            List<CChanges> retList = new List<CChanges>();
            List<ushort> invalidReference = new List<ushort>();
            List<ushort> invalidObjCombination = new List<ushort>();

            CBacDev parent = prop.Parent.Parent;
            // Indices are collected as position plus one, so the third entry, i = 2, is reported
            // as 3.
            for (ushort i = 0; i < collVal.Size; i++)
            {
                CBacVal objRef = collVal[i];
                // Only entries that pass this test are cast and inspected; the others land in
                // neither list.
                if (!BMTools.IsNType(objRef, typeof(CDevObjRefBacVal)))
                {
                    CDevObjRefBacVal member = (CDevObjRefBacVal)objRef;
                    if (member.ObjectId.Type.Get() != BACNETOBJENUM.OT_LIFE_SAFETY_POINT &&
                     member.ObjectId.Type.Get() != BACNETOBJENUM.OT_LIFE_SAFETY_ZONE)
                        invalidObjCombination.Add((ushort)(i + 1));
                    else if (!(member.DeviceId.IsValid &&
                        ((CUnsignedBacVal)((CObjIdentifierBacVal)member[0])[1]).Get() !=
                        parent.InstNr))
                    {
                        CObjIdentifierBacVal memberObj =
                            member.ObjectId;
                        if (parent[memberObj.Get()] == null)
                        {
                            invalidReference.Add((ushort)(i + 1));
                        }
                    }
                }
            }

            // Each change is added only when its list has entries, so a clean list yields an empty
            // result. The WARNING set here is overwritten by CPropRule.GetChanges with the rule's
            // own level.
            if (invalidObjCombination.Count > 0)
            {
                CChanges tmpChange =
                    new CChanges(CChanges.E_MESSAGE.INVALID_LIFE_SAFETY_MEMBER_LIST, prop, invalidObjCombination);
                tmpChange.ErrorLevel = CChanges.E_ERROR_LEVEL.WARNING;
                retList.Add(tmpChange);
            }
            if (invalidReference.Count > 0)
            {
                CChanges tmpChange =
                    new CChanges(CChanges.E_MESSAGE.INVALID_REFERENCE_LIST, prop, invalidReference);
                tmpChange.ErrorLevel = CChanges.E_ERROR_LEVEL.WARNING;
                retList.Add(tmpChange);
            }

            return retList;
        }
    }
}
