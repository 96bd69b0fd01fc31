using System;
using System.Collections.Generic;
using log4net;

namespace BACnetModel.ObjLogicFramework
{
    /// <summary>
	/// Ensures the dependency between this Check's property and PROP_STATUS_FLAGS.
	/// It has to be set or cleared accordingly.
	/// </summary>
	internal class COutOfServiceCheck : ICheck
    {
        public COutOfServiceCheck()
        {
        }

        /// <summary>
        /// Checks, whether the given value corresponds with OOS-bit in PROP_STATUS_FLAGS.
        /// 
        /// If the given value is part of PROP_STATUS_FLAGS, than the other flags are checked against the
        /// intern-flag. If the given value is CBoolVal than the OOS-flag is checked against the given
        /// intern-flag.
        /// </summary>
        /// <param name="val">
        /// A value of the type of the property, either the object's status flags,
        /// or the given internal OOS variable.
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
            log.Warn("[CObjLogicFramework.cpp] COutOfServiceCheck::CheckValue(BACnetModel::CBacVal ,CBacProp ");

            System.Type type;
            bool intVar;
            CBacObj parObj = prop.Parent;
            CStatusFlagsBacVal statFlg;
            CBoolBacVal outService;

            type = val.GetType();
            // The value's type decides which side is given; the other side is read from the owning
            // object.
            if ((type == typeof(CStatusFlagsBacVal)) || (type.IsSubclassOf(typeof(CStatusFlagsBacVal))))
            {
                statFlg = ((CStatusFlagsBacVal)val);
                // The out-of-service property must exist whenever status flags are checked.
                prop = parObj[E_PROPS.PROP_OUT_OF_SERVICE];

                System.Diagnostics.Debug.Assert(prop != null);
                outService = (CBoolBacVal)(prop.Value);
            }
            else if ((type == typeof(CBoolBacVal)) || (type.IsSubclassOf(typeof(CBoolBacVal))))
            {
                outService = ((CBoolBacVal)val);
                prop = parObj[E_PROPS.PROP_STATUS_FLAGS];

                System.Diagnostics.Debug.Assert(prop != null);
                statFlg = (CStatusFlagsBacVal)(prop.Value);
            }
            else
            {
                System.Diagnostics.Debug.Assert(false, "Value is of invalid type to be checked with this ICheck");
                return true;
            }

            intVar = outService.Get();
            // The check passes when the boolean matches the OUT_OF_SERVICE bit in the status
            // flags.
            return intVar == statFlg.IsSet(CStatusFlagsBacVal.E_STATUS_FLAGS.OUT_OF_SERVICE);
        }

        /// <summary>
        /// Simply returns the value corresponding to the given value.
        /// </summary>
        /// <param name="val"></param>
        /// <param name="prop"></param>
        /// <returns></returns>
        public virtual Object GetBestValue(CBacVal val, CBacProp prop)
        {
            System.Type type;
            type = val.GetType();
            if ((type == typeof(CStatusFlagsBacVal)) || (type.IsSubclassOf(typeof(CStatusFlagsBacVal))))
            {
                // From status flags, the best value is the state of their out-of-service bit.
                return ((CStatusFlagsBacVal)val).IsSet(CStatusFlagsBacVal.E_STATUS_FLAGS.OUT_OF_SERVICE);
            }
            else if ((type == typeof(CBoolBacVal)) || (type.IsSubclassOf(typeof(CBoolBacVal))))
            {
                return ((CBoolBacVal)val).Get();
            }
            else
            {
                System.Diagnostics.Debug.Assert(false, "Value is of invalid type to be checked with this ICheck");
                // For an unsupported type null is returned; the caller casts this result to bool.
                return null;
            }
        }

        /// <summary>
        /// In Case of Status Flags:
        /// A correspondent change is created (Out-Of-Service is set/cleared according to new Status Flags).
        /// 
        /// In Case of OOS Boolean:
        /// Out-Of-Service is set/cleared in the masked status flags according to the value of Out-Of-service.
        /// A correspondent change will be created.
        /// </summary>
        /// <param name="val">
        /// Validating value. May me either PROP_STATUS_FLAGS value or PROP_OUT_OF_SERVICE value.
        /// </param>
        /// <param name="prop">
        /// Property to be checked. The property is already set to the value.
        /// </param>
        /// <returns>
        /// In every case, the returned list includes one CChanges object, 
        /// appropriate to the required changes.
        /// </returns>
        public virtual List<CChanges> RequiredChanges(CBacVal val, CBacProp prop)
        {
            System.Type type;
            CChanges change;
            ulong statFlgs;
            List<CChanges> result;
            CStatusFlagsBacVal newStatFlgsVal, statFlg;
            CBoolBacVal newOutServiceVal;
            bool isOoS;
            CBacObj parObj;

            System.Diagnostics.Debug.Assert(val != null);
            parObj = prop.Parent;
            result = new List<CChanges>();
            // isOoS is the out-of-service state implied by the given value, whichever of the two
            // types it is.
            isOoS = (bool)GetBestValue(val, prop);

            type = val.GetType();
            if ((type == typeof(CStatusFlagsBacVal)) || (type.IsSubclassOf(typeof(CStatusFlagsBacVal))))
            {
                newOutServiceVal = new CBoolBacVal(isOoS);

                // New status flags force a matching PROP_OUT_OF_SERVICE value.
                prop = parObj[E_PROPS.PROP_OUT_OF_SERVICE];

                System.Diagnostics.Debug.Assert(prop != null);
                change = new CChanges(newOutServiceVal, prop.Value);

                result.Add(change);
            }
            else if ((type == typeof(CBoolBacVal)) || (type.IsSubclassOf(typeof(CBoolBacVal))))
            {
                prop = parObj[E_PROPS.PROP_STATUS_FLAGS];
                // Unlike the other branch, a missing status flags property is not asserted here.
                statFlg = (CStatusFlagsBacVal)(prop.Value);

                // Only bit 0x08 is cleared and then set again from isOoS, so every other status
                // flag keeps its value.
                statFlgs = statFlg.Get() & (~((ulong)0x08));
                if (isOoS)
                    statFlgs |= 0x08;

                newStatFlgsVal = new CStatusFlagsBacVal();
                newStatFlgsVal.Set(statFlgs);

                // The change holds the new flags together with the old flags object.
                change = new CChanges(newStatFlgsVal, statFlg);

                result.Add(change);
            }
            else
            {
                System.Diagnostics.Debug.Assert(false, "Value is of invalid type to be checked with this ICheck");
                return null;
            }
            return result;
        }

        public static readonly ILog log = LogManager.GetLogger(typeof(COutOfServiceCheck));
    }
}
