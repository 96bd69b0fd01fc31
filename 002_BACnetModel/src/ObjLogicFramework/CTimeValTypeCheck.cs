using System;
using System.Collections.Generic;
using log4net;

namespace BACnetModel.ObjLogicFramework
{
    /// <summary>
	/// This check ensures, that all values of the time values in the date time values of the
	/// time value collections of a schedule are of homogeneous value.
	/// </summary>
    internal class CTimeValTypeCheck : ICheck
    {
        /// <summary>
        /// These are the outer collection indices found invalid by the last CheckValue call, and
        /// RequiredChanges reports them.
        /// </summary>
        protected List<ushort> m_invalIndices;

        public CTimeValTypeCheck()
        {
            log.Warn("[CObjLogicFramework.cpp] CTimeValTypeCheck::CTimeValTypeCheck( ");

            m_invalIndices = new List<ushort>();
        }

        /// <summary>
        /// Checks for hetrogenous time value types.
        /// 
        /// The value should be a weekly schedule/daily c set collection.
        /// For exery daily set this funtion goes through the time values. If a time value
        /// is valid, it will be checked for type homogeneity.
        /// </summary>
        /// <param name="val">
        /// A value of the type of the property. In this case a schedule. (This)
        /// </param>
        /// <param name="prop">
        /// The property the check should be done for. 
        /// The property is allready scheduled to get the value.
        /// </param>
        /// <returns>
        /// True, if the given value is in compliance with this check, otherwise false
        /// </returns>
        /**
         * Is virtual for possible extension...
         */
        public virtual Boolean CheckValue(CBacVal val, CBacProp prop)
        {
            log.Warn("[CObjLogicFramework.cpp] CTimeValTypeCheck::CheckValue(BACnetModel::CBacVal ,CBacProp ");

            CCollectionBacVal collThree;
            System.Type type = null, timeValType;
            CBacVal timeValue;
            CBacTimeValueBacVal timeVal;
            bool result = true;

            // Only the exact CCollectionBacVal type is accepted here, not subclasses.
            System.Diagnostics.Debug.Assert(val.GetType() == typeof(CCollectionBacVal), "The given value is no collection");

            CCollectionBacVal collOne = (CCollectionBacVal)val;

            // The list is cleared on every check so that indices from earlier calls are never
            // reported.
            m_invalIndices.Clear();
            for (int i = 0; i < collOne.Size; ++i)
            {
                System.Diagnostics.Debug.Assert(collOne[i].GetType() == typeof(CDailyScheduleBacVal),
                    "The values in the collection have to be of type " +
                    "CDailyScheduleBacVal.");

                // Element 0 of each daily schedule is read as its collection of time values.
                collThree = (CCollectionBacVal)(((CDailyScheduleBacVal)(collOne[i]))[0]);
                foreach (CBacVal timeValElem in collThree)
                {
                    timeVal = (CBacTimeValueBacVal)(timeValElem);

                    /**
                     * Only valid time values are to be checked.
                     */
                    if (!timeVal.IsValid)
                        continue;

                    timeValue = timeVal.Value.Get();

                    if (timeValue == null)
                        continue;

                    timeValType = (timeValue).GetType();
                    // Null-typed values are skipped so that unset entries do not count as a type
                    // mismatch.
                    if (timeValType == typeof(CNullBacVal))
                        continue;

                    // The first concrete type found anywhere in the schedule becomes the reference
                    // for all later days.
                    if (type == null)
                        type = timeValType;
                    else if (type != timeValType)
                    {
                        result = false;
                        // The index of the day is recorded, not that of the time value, so a day
                        // may be added more than once.
                        m_invalIndices.Add((ushort)i);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Theres no best value calculateable for this check.
        /// So this function does nothing.
        /// </summary>
        /// <param name="val"></param>
        /// <param name="prop"></param>
        /// <returns></returns>
        public virtual Object GetBestValue(CBacVal val, CBacProp prop)
        {
            return null;
        }

        /// <summary>
        /// There are no values to be computed.
        /// The indices found invalid by the last check are reported.
        /// </summary>
        /// <param name="val">
        /// Validating value.
        /// </param>
        /// <param name="prop">
        /// Property to be checked. The property is already set to the value.
        /// </param>
        /// <returns>
        /// The returned list includes one CChanges object, 
        /// which leads to a highlighted view of the ___heterogenous time value types__.
        /// </returns>
        public virtual List<CChanges> RequiredChanges(CBacVal val, CBacProp prop)
        {
            List<CChanges> result = new List<CChanges>();

            System.Diagnostics.Debug.Assert(val != null && val.GetType() == typeof(CCollectionBacVal),
                "The given value is not valid for this check.");

            // This uses the indices from the last CheckValue, so CheckValue must run first on the
            // same value.
            CChanges change = new CChanges(CChanges.E_MESSAGE.INVALID_TYPE, prop, m_invalIndices);
            result.Add(change);
            return result;
        }

        protected static readonly ILog log = LogManager.GetLogger(typeof(CTimeValTypeCheck));
    }
}
