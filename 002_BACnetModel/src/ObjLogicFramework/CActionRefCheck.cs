/*
 * Checks a schedule action list for commands that point to objects missing from the local device.
 * CheckValue walks each list entry and treats a command as local when its device id is invalid or
 * matches the owning device's instance number. It records the entry's index when that device has
 * no such object. RequiredChanges then passes the recorded indices on in one
 * INVALID_REFERENCE_LIST change, so it must follow a CheckValue call on the same instance.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace BACnetModel.ObjLogicFramework
{
    /// <summary>
    /// This class is for the Issues relating to the ActionList Property in the Schedule Object
    /// </summary>

    class CActionRefCheck : ICheck
    {
        protected static log4net.ILog log = log4net.LogManager.GetLogger(typeof(CActionRefCheck));

        /// <summary>
        /// Zero-based indices of action-list entries with unresolved local references. Each
        /// CheckValue call clears and refills it, and RequiredChanges passes this same list
        /// instance into the change it builds.
        /// </summary>
        protected List<ushort> m_invalIndices;

        /// <summary>
        /// Constructor
        /// </summary>
        public CActionRefCheck()
        {
            log.Warn("[CObjLogicFramework.cpp] CActionRefCheck::CActionRefCheck( ");
            m_invalIndices = new List<ushort>();
        }


        /// <summary>
        /// CheckValue for CActionRefCheck class
        /// </summary>
        /// <param name="val"></param>
        /// <param name="prop"></param>
        /// <returns></returns>
        public virtual bool CheckValue(CBacVal val, CBacProp prop)
        {
            log.Warn("[CObjLogicFramework.cpp] CActionRefCheck::CheckValue(BACnetModel::CBacVal ,CBacProp ");
            Debug.Assert(val.GetType() == typeof(CCollectionBacVal) ||
                val.GetType().IsSubclassOf(typeof(CCollectionBacVal)),
                "Invalid CBacVal for this check.");

            CCollectionBacVal collVal = (CCollectionBacVal)val;

            Debug.Assert((collVal.AllowedType == typeof(CActionListBacVal)),
                "The collection supports the wrong type of elements.");

            // Two levels up from the property is the device against which local references are
            // resolved.
            CBacDev parent = prop.Parent.Parent;

            m_invalIndices.Clear();
            for (int i = 0; i < collVal.Size; i++)
            {
                // Element 0 of each action-list entry is itself a collection of action commands,
                // so an entry with several bad commands adds its index several times.
                foreach (CActionCommandBacVal objRef in
                    ((CCollectionBacVal)((CActionListBacVal)collVal[i])[0]))
                {

                    if (!objRef.DeviceID.IsValid ||
                        objRef.DeviceID.InstanceNr.Get() ==
                        parent.InstNr)
                    {
                        if (parent.GetObject(objRef.ObjectID.Get()) == null)
                        {
                            m_invalIndices.Add((ushort)i);
                        }
                    }
                }
            }

            // Returns true whatever was found; the outcome is carried only in m_invalIndices.
            return true;
        }

        /// <summary>
        /// GetBestValue for CActionRefCheck class
        /// </summary>
        /// <param name="val"></param>
        /// <param name="prop"></param>
        /// <returns></returns>
        public virtual object GetBestValue(CBacVal val, CBacProp prop)
        {
            return null;
        }

        /// <summary>
        /// RequiredChanges for CActionRefCheck class
        /// </summary>
        /// <param name="val"></param>
        /// <param name="prop"></param>
        /// <returns></returns>
        public virtual List<CChanges> RequiredChanges(CBacVal val, CBacProp prop)
        {
            Debug.Assert(val is CCollectionBacVal, "The given value is not valid for this check.");

            List<CChanges> retList = new List<CChanges>();

            CChanges change =
                new CChanges(CChanges.E_MESSAGE.INVALID_REFERENCE_LIST, prop, m_invalIndices);

            retList.Add(change);

            return retList;
        }
    }
}
