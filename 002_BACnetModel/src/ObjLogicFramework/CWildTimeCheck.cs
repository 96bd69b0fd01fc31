using System;
using System.Collections.Generic;
using log4net;

namespace BACnetModel.ObjLogicFramework
{
    class CWildTimeCheck : ICheck
    {
        public CWildTimeCheck()
        {
        }

        /// <summary>
        /// This function checks, if all elements of the given datetime
        /// are set to unspecified or if all elements are stetted
        /// specified.
        /// </summary>
        /// <param name="val">
        /// A value of the type of the property. In this case a datetime value.
        /// </param>
        /// <param name="prop">
        /// The property the check should be done for. 
        /// The property is allready scheduled to get the value.
        /// </param>
        /// <returns>
        /// True, if the given value is in compliance with this check, otherwise false
        /// </returns>
        public virtual Boolean CheckValue(CBacVal val, CBacProp prop)
        {
            log.Warn("[CObjLogicFramework.cpp] CWildTimeCheck::CheckValue(BACnetModel::CBacVal ,CBacProp ");

            CDateTimeBacVal dateTime;
            System.Diagnostics.Debug.Assert(val.GetType() == typeof(CDateTimeBacVal), "The given value is no collection");
            dateTime = (CDateTimeBacVal)val;

            // The value passes when every date part is non-null and no time part has the value
            // 255.
            if ((dateTime[0] as CDateBacVal).Year != null &&
                (dateTime[0] as CDateBacVal).Month != null &&
                (dateTime[0] as CDateBacVal).DayOfMonth != null &&
                (dateTime[1] as CTimeBacVal).Hour != 255 &&
                dateTime.Time.Minute != 255 &&
                dateTime.Time.Second != 255 &&
                dateTime.Time.Hundredths != 255
                )
            {
                return true;
            }
            else
            {
                // Otherwise it passes only when both date and time are fully wildcarded in their
                // XML form.
                if ((dateTime[1] as CTimeBacVal).XMLValue == "*:*:*.*" &&
                    (dateTime[0] as CDateBacVal).XMLValue == "*-*-*-*"
                    )
                {
                    return true;
                }
            }
            return false;
        }

        public virtual Object GetBestValue(CBacVal val, CBacProp prop)
        {
            // The proposed replacement is built from fixed constructor arguments, and its time
            // parts are all 255.
            CTimeBacVal time = new CTimeBacVal(255, 255, 255, 255);
            CDateBacVal date = new CDateBacVal(65535, 0, 255, 0);
            return new CDateTimeBacVal(date, time);
        }

        public virtual List<CChanges> RequiredChanges(CBacVal val, CBacProp prop)
        {
            List<CChanges> result = new List<CChanges>();

            System.Diagnostics.Debug.Assert(val != null && val.GetType() == typeof(CDateTimeBacVal),
                "The given value is not valid for this check.");

            // The replacement does not depend on val; it is paired with the property's current
            // value.
            CChanges change = new CChanges((CDateTimeBacVal)GetBestValue(val, prop),
                prop.Value);
            result.Add(change);

            return result;
        }

        public static readonly ILog log = LogManager.GetLogger(typeof(CWildTimeCheck));
    }
}
