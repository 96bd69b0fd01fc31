using System;
using System.Collections.Generic;
using System.Diagnostics;


namespace BACnetModel.ObjLogicFramework
{
    /// <summary>
    /// This class is for the issues relating to the COV Increment Property in Analog Objects
    /// </summary>
    class CCOVInrementCheck : ICheck
    {
        public static log4net.ILog log = log4net.LogManager.GetLogger(typeof(CCOVInrementCheck));

        /// <summary>
        /// Constructor
        /// </summary>
        public CCOVInrementCheck()
        {
        }


        /// <summary>
        /// CheckValue for CCOVInrementCheck class
        /// </summary>
        /// <param name="val"></param>
        /// <param name="prop"></param>
        /// <returns></returns>
        public virtual bool CheckValue(CBacVal val, CBacProp prop)
        {
            log.Warn("[CObjLogicFramework.cpp] CCOVInrementCheck::CheckValue(BACnetModel::CBacVal ,CBacProp ");
            Debug.Assert(val.GetType() == typeof(CRealBacVal),
                 "Invalid CBacVal for this check.");


            // The text form is compared with "0"; any value whose string form is not exactly "0"
            // passes.
            if (val.ToString().Equals("0"))
                return false;
            else
                return true;
        }

        /// <summary>
        /// GetBestValue for CCOVInrementCheck class
        /// </summary>
        /// <param name="val"></param>
        /// <param name="prop"></param>
        /// <returns></returns>
        public virtual object GetBestValue(CBacVal val, CBacProp prop)
        {
            return null;
        }

        /// <summary>
        /// RequiredChanges for CCOVInrementCheck class
        /// </summary>
        /// <param name="val"></param>
        /// <param name="prop"></param>
        /// <returns></returns>
        public virtual List<CChanges> RequiredChanges(CBacVal val, CBacProp prop)
        {
            Debug.Assert(val != null && val.GetType() == typeof(CRealBacVal),
                 "The given value is not valid for this check.");

            List<CChanges> retList = new List<CChanges>();

            CChanges tmpChange =
                new CChanges(CChanges.E_MESSAGE.COV_INCREMENT, prop, null);

            // Replaced by the rule's level when obtained through CPropRule.GetChanges.
            tmpChange.ErrorLevel = CChanges.E_ERROR_LEVEL.WARNING;

            retList.Add(tmpChange);

            return retList;
        }
    }
}
