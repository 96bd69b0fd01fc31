/*
 * Static helpers that add properties to BACnet objects and read display strings from them. Each
 * add method wraps a property id in a new CBacProp and adds it to the object. The list forms loop
 * over the single-object form and reject a null list with OblerioInvalidValueException. The read
 * methods look a property up by id and return a fallback string when the object or property is
 * missing.
 */
using System;
using System.Collections.Generic;
using BACnetModel;

namespace bacdb
{
    public static class BacObj
    {
        private static log4net.ILog _log_auto = log4net.LogManager.GetLogger(typeof(BacObj));

        /// <summary>
        /// Adds PROP_RELINQUISH_DEFAULT to each object in the list and calls Finish on that object
        /// right after the add.
        /// </summary>
        public static void AddRemoveCommandProps(List<BACnetModel.CConfigBacObj> objs, bool add)
        {
            _log_auto.Info("public static void AddRemoveCommandProps(List<CConfigBacObj> objs, bool add)");
            if (objs == null) throw new OblerioInvalidValueException("object list is null");
            foreach (CConfigBacObj o in objs)
            {
                AddProperty(o, E_PROPS.PROP_RELINQUISH_DEFAULT);
                o.Finish();
            }
        }

        public static void AddProperty(List<CBacObj> objs, BACnetModel.E_PROPS prop)
        {
            _log_auto.Info("public static void AddProperty(List<CBacObj> objs, E_PROPS prop)");
            if (objs == null) throw new OblerioInvalidValueException("object list is null");
            foreach (CBacObj o in objs)
            {
                AddProperty(o, prop);
            }
        }

        /// <summary>
        /// A fresh CBacProp is created on every call, so calling this twice with the same id hands
        /// Add two separate property instances; how duplicates are handled is up to CBacObj.Add.
        /// </summary>
        public static void AddProperty(CBacObj obj, BACnetModel.E_PROPS prop)
        {
            _log_auto.Info("public static void AddProperty(CBacObj obj, E_PROPS prop)");
            if (obj == null) throw new OblerioInvalidValueException("object is null");
            CBacProp p = new CBacProp(prop);
            obj.Add(p);
        }

        /// <summary>
        /// Returns the present value as text, or "-" when the object is null or has no
        /// PROP_PRESENT_VALUE.
        /// </summary>
        public static String GetPresentValueStr(CBacObj obj)
        {
            _log_auto.Info("public static String GetPresentValueStr(CBacObj obj)");
            if (obj != null)
            {
                CBacProp p = obj.PropertyById(E_PROPS.PROP_PRESENT_VALUE);
                if (p != null)
                {
                    return p.Value.ToString();
                }
            }
            return "-";
        }

        /// <summary>
        /// Returns the units value passed through BacTools.BacTranslator, or an empty string when
        /// the object or units property is missing; this fallback is empty, unlike the "-" returned
        /// by GetPresentValueStr.
        /// </summary>
        public static String GetUnitStr(CBacObj obj)
        {
            _log_auto.Info("public static String GetUnitStr(CBacObj obj)");
            if (obj != null)
            {
                BACnetModel.CBacProp p = obj.PropertyById(E_PROPS.PROP_UNITS);
                if (p != null)
                {
                    return BacTools.BacTranslator(p.Value.ToString());
                }
            }
            return "";
        }
    }
}
