using System;
using System.Collections.Generic;
using log4net;

namespace BACnetModel.ObjLogicFramework
{
    /// <summary>
    /// Ensures the validity (Simple reference, no linked list traversation or something) 
    /// of a value in a property in which a reference to another object is saved. 
    /// The defice the value is referencing to has to have at least the 
    /// instance number of the given value. The definition of the given type is managed by construction if this
    /// check.
    /// </summary>
	internal class CReferenceCheck : ICheck
    {
        protected E_OBJS m_refObjType;

        /// <summary>
        /// Constructor for the check.
        /// </summary>
        /// <param name="objType">
        /// The object type that is to be referenced to.
        /// The instance number is given in the validation value of the check.
        /// </param>
        public CReferenceCheck(E_OBJS objType)
        {
            log.Warn("[CObjLogicFramework.cpp] CReferenceCheck::CReferenceCheck(BACnetModel::E_OBJS objType");

            m_refObjType = objType;
        }

        /// <summary>
        /// Checks a given <code>val</code> attribute of
        /// type CBacVal for validity in respect to this check.
        /// </summary>
        /// <param name="val">
        /// A value of the type of the property of type
        /// CUnsignedBacVal.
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
            log.Warn("[CObjLogicFramework.cpp] CReferenceCheck::CheckValue(BACnetModel::CBacVal ,CBacProp ");

            System.Diagnostics.Debug.Assert((val.GetType() == typeof(CUnsignedBacVal) || val.GetType().IsSubclassOf(typeof(CUnsignedBacVal))),
                "This value is invalid for the check");

            CObjIdentifierBacVal objID;
            CUnsignedBacVal refPropUint = ((CUnsignedBacVal)val);
            CBacDev device = prop.Parent.Parent;

            // The identifier combines the object type fixed at construction with the instance
            // number from val.
            objID = new CObjIdentifierBacVal(m_refObjType, refPropUint.Get());
            // The reference is valid only when the device holds an object with that identifier.
            return device[objID.Get()] != null;
        }

        /// <summary>
        /// There are no best values to be computed.
        /// This function does nothing.
        /// </summary>
        /// <param name="val"></param>
        /// <param name="prop"></param>
        /// <returns></returns>
        public virtual Object GetBestValue(CBacVal val, CBacProp prop)
        {
            return null;
        }

        /// <summary>
        /// If the value val is CUnsignedBacVal: 
        /// The instance number val will be simply added to the invalid_reference message.
        /// </summary>
        /// <param name="val">
        /// Validating value.
        /// </param>
        /// <param name="prop">
        /// Property to be checked. The property is already set to the value.
        /// </param>
        /// <returns>
        /// The returned list includes one CChanges object, 
        /// which leads to a highlighted view of the ___invalid_reference___ unsigned value.
        /// </returns>
        public virtual List<CChanges> RequiredChanges(CBacVal val, CBacProp prop)
        {
            System.Diagnostics.Debug.Assert(val != null && (val.GetType() == typeof(CUnsignedBacVal) ||
                val.GetType().IsSubclassOf(typeof(CUnsignedBacVal))),
                "The given value is not valid for this check.");

            List<CChanges> result = new List<CChanges>();
            List<ushort> invalidRef = new List<ushort>(1);
            // The instance number is cast to ushort, so values above 65535 are truncated in the
            // message.
            invalidRef.Add((ushort)(((CUnsignedBacVal)val).Get()));
            CChanges change = new CChanges(CChanges.E_MESSAGE.INVALID_REFERENCE, prop, invalidRef);
            result.Add(change);
            return result;
        }

        protected static readonly ILog log = LogManager.GetLogger(typeof(CReferenceCheck));
    }

    /// <summary>
    /// Ensures the identity between the object identifier and the dependent instance number.
    /// In case of the object identifier the instance number has to be correspondt.
    /// In case of the instance number the identifier instance has to be modified.
    /// </summary>
	internal class CNotIdentifierCheck : ICheck
    {
        public CNotIdentifierCheck()
        {
        }

        /// <summary>
        /// Checks for identity between the object identifier and the dependent instance number.
        /// The distinction between the two cases is performed by the given value's type.
        /// </summary>
        /// <param name="val">
        /// A value of the type of the property.
        /// </param>
        /// <param name="prop">
        /// The property the check should be done for. 
        /// </param>
        /// <returns>
        /// True, if the given value is correspondend to the object identifier's instance number.
        /// </returns>
        public virtual Boolean CheckValue(CBacVal val, CBacProp prop)
        {
            log.Warn("[CObjLogicFramework.cpp] CNotIdentifierCheck::CheckValue(BACnetModel::CBacVal ,CBacProp ");

            System.Type valType;
            CBacObj obj = prop.Parent;
            CUnsignedBacVal instanceVal;
            CObjIdentifierBacVal objIDVal;

            /**
             * Get the two values, depending on the value's type.
             */
            valType = val.GetType();
            System.Diagnostics.Debug.Assert((valType == typeof(CObjIdentifierBacVal) ||
                valType.IsSubclassOf(typeof(CObjIdentifierBacVal)) ||
                valType == typeof(CUnsignedBacVal) ||
                valType.IsSubclassOf(typeof(CUnsignedBacVal))),
                "Invalid CBacVal for this check.");

            // Any value that is not an object identifier is taken to be the instance number.
            if ((valType != typeof(CObjIdentifierBacVal)) &&
                !valType.IsSubclassOf(typeof(CObjIdentifierBacVal)))
            {
                instanceVal = (CUnsignedBacVal)val;
                prop = obj[E_PROPS.PROP_OBJECT_IDENTIFIER];

                System.Diagnostics.Debug.Assert(prop != null);
                objIDVal = (CObjIdentifierBacVal)prop.Value;
            }
            else
            {
                objIDVal = (CObjIdentifierBacVal)val;
                // The instance number is paired with PROP_NOTIFICATION_CLASS, so this check is
                // meant for notification class objects.
                prop = obj[E_PROPS.PROP_NOTIFICATION_CLASS];

                System.Diagnostics.Debug.Assert(prop != null);
                instanceVal = (CUnsignedBacVal)prop.Value;
            }

            // Element 1 of the identifier is its instance number, which must equal the stored
            // number.
            return ((((CUnsignedBacVal)objIDVal[1]).Get())
                == (instanceVal.Get()));
        }

        /// <summary>
        /// Returns the appropriate value.
        /// If the given value is the Object Identifier the isntance number is returned.
        /// Otherwise the instance number value is returned.
        /// </summary>
        /// <param name="val"></param>
        /// <param name="prop"></param>
        /// <returns></returns>
        public virtual Object GetBestValue(CBacVal val, CBacProp prop)
        {
            System.Type valType = val.GetType();
            System.Diagnostics.Debug.Assert((valType == typeof(CObjIdentifierBacVal) ||
                valType.IsSubclassOf(typeof(CObjIdentifierBacVal)) ||
                valType == typeof(CUnsignedBacVal) ||
                valType.IsSubclassOf(typeof(CUnsignedBacVal))),
                "Invalid CBacVal for this check.");

            if ((valType != typeof(CObjIdentifierBacVal)) &&
                !valType.IsSubclassOf(typeof(CObjIdentifierBacVal)))
                return ((CUnsignedBacVal)val).Get();
            else
                return ((CUnsignedBacVal)(((CObjIdentifierBacVal)val)[1])).Get();
        }

        /// <summary>
        /// Depending on the type of the checked value this function will modify eithe
        /// the object identifier instance value, or the instance number value.
        /// </summary>
        /// <param name="val">
        /// Validating value.
        /// </param>
        /// <param name="prop">
        /// Property to be checked. The property is already set to the value.
        /// </param>
        /// <returns>
        /// The returned list includes one CChanges object, in which either the object identifer or
        /// the instance number is included. The other value is the current value of the checked property.
        /// </returns>
        public virtual List<CChanges> RequiredChanges(CBacVal val, CBacProp prop)
        {
            System.Type valType = val.GetType();
            System.Diagnostics.Debug.Assert(val != null &&
                (valType == typeof(CUnsignedBacVal) ||
                    valType.IsSubclassOf(typeof(CUnsignedBacVal)) ||
                    valType == typeof(CObjIdentifierBacVal) ||
                    valType.IsSubclassOf(typeof(CObjIdentifierBacVal))),
                "The given value is not valid for this check.");

            CBacObj obj = prop.Parent;
            List<CChanges> result = new List<CChanges>();
            CChanges change;
            CBacVal newValue;
            CBacVal objValue;

            if ((valType != typeof(CObjIdentifierBacVal)) &&
                !valType.IsSubclassOf(typeof(CObjIdentifierBacVal)))
            {
                //The instance number is given, so the object identifier has to follow.
                newValue = new CObjIdentifierBacVal(E_OBJS.NOTIFICATION_CLASS, (uint)this.GetBestValue(val, prop));
                prop = obj[E_PROPS.PROP_OBJECT_IDENTIFIER];
            }
            else
            {
                //The object identifier is given, so the instance number has to follow.
                newValue = new CUnsignedBacVal((uint)this.GetBestValue(val, prop));
                prop = obj[E_PROPS.PROP_NOTIFICATION_CLASS];
            }

            System.Diagnostics.Debug.Assert(prop != null);

            objValue = prop.Value;
            change = new CChanges(newValue, objValue);
            result.Add(change);

            return result;
        }

        public static readonly ILog log = LogManager.GetLogger(typeof(CNotIdentifierCheck));
    }
}
