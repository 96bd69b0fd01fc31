using System;
using System.Collections.Generic;
using log4net;

namespace BACnetModel.ObjLogicFramework
{
    /// <summary>
    /// This check ensures that no object in the device has the same object name.
    /// However no exception is necessary, if the name is co-used.
    /// </summary>
	internal class CObjNameCheck : ICheck
    {
        public CObjNameCheck()
        {
        }

        /// <summary>
        /// This check compares value of this check's property with all
        /// sibling objects in scope of the TOP object.
        /// </summary>
        /// <param name="val">
        /// A value of the type of the property, in this case a string.
        /// </param>
        /// <param name="prop">
        /// The property the check should be done for. 
        /// The property is allready scheduled to get the value.
        /// </param>
        /// <returns>
        /// True, if the given name conforms with the uniqueness of this check, otherwise false
        /// </returns>
        public virtual Boolean CheckValue(CBacVal val, CBacProp prop)
        {
            log.Warn("[CObjLogicFramework.cpp] CObjNameCheck::CheckValue(BACnetModel::CBacVal ,CBacProp ");

            //Check expects a string.
            System.Type type = val.GetType();
            System.Diagnostics.Debug.Assert((type == typeof(CStringBacVal)
                || type.IsSubclassOf(typeof(CStringBacVal))),
                "Invalid CBacVal for this check.");

            CStringBacVal newName = (CStringBacVal)val;
            CBacObj parObj;

            //Refers to the parent object; its parent is the device.
            parObj = prop.Parent;

            // Every object in the device is compared, and the owning object is skipped so that it
            // does not clash with itself.
            foreach (CBacObj sib in parObj.Parent)
            {
                // Names are compared as ordinary case-sensitive strings.
                if ((sib != parObj) && (sib.Name == newName.ToString()))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// The value of the property is simply returned, as suggested in the standard.
        /// </summary>
        /// <param name="val"></param>
        /// <param name="prop"></param>
        /// <returns></returns>
        public virtual Object GetBestValue(CBacVal val, CBacProp prop)
        {
            System.Diagnostics.Debug.Assert(val != null);
            System.Diagnostics.Debug.Assert(val.GetType() == typeof(CStringBacVal));

            // The property's current name is proposed, so a rejected name goes back to the
            // existing one.
            return ((CStringBacVal)prop.Value);
        }

        /// <summary>
        /// Back up the old name to be able to display the object correctly
        /// with the current value in having a highlight element locating the string value.
        /// The message should be the new value then.
        /// </summary>
        /// <param name="val">
        /// Validating value.
        /// </param>
        /// <param name="prop">
        /// Property to be checked. The property is already set to the value.
        /// </param>
        /// <returns>
        /// List with one CChanges object holding the best name and the current value of the property.
        /// </returns>
        public virtual List<CChanges> RequiredChanges(CBacVal val, CBacProp prop)
        {
            System.Type type = val.GetType();
            System.Diagnostics.Debug.Assert(val != null && (type == typeof(CStringBacVal) ||
                type.IsSubclassOf(typeof(CStringBacVal))),
                "The given value is not valid for this check.");

            CBacObj parObj = prop.Parent;
            List<CChanges> result = new List<CChanges>();
            CChanges change;
            CBacVal objName;

            System.Diagnostics.Debug.Assert(parObj[E_PROPS.PROP_OBJECT_NAME] != null);

            /**
             * Value remains - Value "changes"#
             */
            objName = prop.Value;
            // The change pairs a copy of the current name with the property's current value, so
            // the name stays the same.
            change = new CChanges(new CStringBacVal((CBacVal)GetBestValue(val, prop)), objName);
            result.Add(change);

            return result;
        }

        public static readonly ILog log = LogManager.GetLogger(typeof(CObjNameCheck));
    }
}
