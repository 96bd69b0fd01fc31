using System;
using System.Collections.Generic;
using log4net;

namespace BACnetModel.ObjLogicFramework
{
    /// <summary>
    /// This check ensures, that no Object of the same type with the same instance number
    /// exists in the device the object with this property is assigned to.
    /// </summary>
	internal class CObjInstNrCheck : ICheck
    {

        public CObjInstNrCheck()
        {
        }

        /// <summary>
        /// Checks whether the new value of this property, which is the instance number part of the
        /// object's identifier, is already in use in scope of the device
        /// </summary>
        /// <param name="val">
        /// A value of the type of the property, in this case a object identifier.
        /// </param>
        /// <param name="prop">
        /// The property the check should be done for. 
        /// The property is allready scheduled to get the value.
        /// </param>
        /// <returns>
        /// True, if the given identifier conforms with the uniqueness of this check, otherwise false
        /// </returns>
        public virtual Boolean CheckValue(CBacVal val, CBacProp prop)
        {
            log.Warn("[CObjLogicFramework.cpp] CObjInstNrCheck::CheckValue(BACnetModel::CBacVal ,CBacProp ");

            uint instanceNr;

            //Check expects a identifier.
            System.Type type = val.GetType();
            System.Diagnostics.Debug.Assert((type == typeof(CObjIdentifierBacVal)
                || type.IsSubclassOf(typeof(CObjIdentifierBacVal))),
                "Invalid CBacVal for this check.");

            CBacDev device = prop.Parent.Parent;

            //Instancenumber part of the identifier is 22 Bits
            //so that the maximum value for the instance part is
            //calculated.
            if (((CUnsignedBacVal)(((CObjIdentifierBacVal)val)[1])).Get() > 0x3fffff)
                return false;
            // The whole identifier is packed into a single uint here and then split again into
            // type and instance.
            instanceNr = ((CObjIdentifierBacVal)val).Get();

            //If PROP_OBJECT_IDENTIFIER keeps its value, then the uniqueness is already ensured.
            if (((CObjIdentifierBacVal)(prop.Value)).CompareTo(val) == 0)
                return true;

            // Any other object in the device with the same type and instance makes the value a
            // duplicate.
            return device.GetObject(CObjIdentifierBacVal.UintToType(instanceNr),
                CObjIdentifierBacVal.UintToInst(instanceNr)) == null;
        }

        /// <summary>
        /// Returns the identifier of the parent object of the property
        /// this check is defined for.
        /// </summary>
        /// <param name="val"></param>
        /// <param name="prop"></param>
        /// <returns></returns>
        public virtual Object GetBestValue(CBacVal val, CBacProp prop)
        {
            //Check expects a identifier.
            System.Type type = val.GetType();
            System.Diagnostics.Debug.Assert((type == typeof(CObjIdentifierBacVal)
                || type.IsSubclassOf(typeof(CObjIdentifierBacVal))),
                "Invalid CBacVal for this check.");

            // The best value is the owner's current identifier, so the object keeps its existing
            // number.
            return prop.Parent.Identifier;
        }

        /// <summary>
        /// If the given value is not in compliance with the these
        /// checks, a correct default identifier is set. Otherwise the value is copied,
        /// to be able to return a still compliagnt identifier in case of a failed
        /// check due to a possible read access.
        /// </summary>
        /// <param name="val">
        /// Validating value.
        /// </param>
        /// <param name="prop">
        /// Property to be checked. The property is already set to the value.
        /// </param>
        /// <returns>
        /// The returned list includes one CChanges object, in which the previsouly mentioned value is set
        /// to the object identifier value and the current value of the checked property.
        /// </returns>
        public virtual List<CChanges> RequiredChanges(CBacVal val, CBacProp prop)
        {
            System.Type type = val.GetType();
            System.Diagnostics.Debug.Assert(val != null);

            uint newInstanceNr = uint.MinValue;
            List<CChanges> result = new List<CChanges>();
            CBacObj parObj = prop.Parent;
            CChanges change;
            CBacVal objIDVal;

            if ((type != typeof(CUnsignedBacVal)) &&
                !type.IsSubclassOf(typeof(CUnsignedBacVal)))
            {
                if ((type != typeof(CObjIdentifierBacVal)) &&
                    !type.IsSubclassOf(typeof(CObjIdentifierBacVal)))
                    System.Diagnostics.Debug.Assert(false,
                        "The given value is not valid for this check.");
                else
                    newInstanceNr = (uint)GetBestValue(val, prop);
            }
            else
            {
                // An instance number on its own is traced back to its parent identifier value
                // first.
                newInstanceNr = (uint)GetBestValue((CBacVal)((CUnsignedBacVal)val).Parent,
                    prop);
            }

            prop = parObj[E_PROPS.PROP_OBJECT_IDENTIFIER];
            System.Diagnostics.Debug.Assert(prop != null);

            objIDVal = prop.Value;
            // The change restores the identifier from the number returned by GetBestValue, paired
            // with the current value.
            change = new CChanges(new CObjIdentifierBacVal(newInstanceNr), objIDVal);
            result.Add(change);

            return result;
        }

        public static readonly ILog log = LogManager.GetLogger(typeof(CObjInstNrCheck));
    }
}
