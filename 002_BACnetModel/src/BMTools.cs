/*
 * Static helpers for the element model. They give a type test that also accepts a Type object,
 * decide which object kinds count as native, walk the parent chain up to the nearest network
 * element, and dump a collection as text. GetNet uses IsType and IsNType to test each ancestor it
 * visits. The two IsNative overloads hold the same case list, so a change to one must also be made
 * in the other.
 */
using System;
using System.Collections.Generic;
using log4net;

namespace BACnetModel
{
    public class BMTools
    {
        public static ILog log = LogManager.GetLogger(typeof(BMTools));

        /// <summary>
        /// The private constructor stops instances being created, so every member is used
        /// statically.
        /// </summary>
        private BMTools()
        {
        }

       /// <summary>
       /// When obj is itself a Type object, that Type is tested instead of obj's runtime type, so
       /// IsType(typeof(CBacNet), typeof(CBacNet)) is true. A null obj or null type gives false.
       /// Otherwise it matches the exact type or any subclass of it.
       /// </summary>
       public static bool IsType(object obj, Type type)
    {
        if (obj != null && type != null)
        {
            Type objType = obj.GetType();

            if (objType.IsSubclassOf(typeof(System.Type)))
            {
                objType = (Type)obj;
            }

            return objType == type || objType.IsSubclassOf(type);
        }

        return false;
    }

        /// <summary>
        /// This returns true for a null obj or null type, because IsType returns false in both
        /// cases.
        /// </summary>
        public static bool IsNType(object obj, Type type)
        {
            return !IsType(obj, type);
        }

        /// <summary>
        /// obj must not be null. Only the input, output and device kinds return true. The listed
        /// value, calendar and command cases end in false, the same as the default case.
        /// </summary>
        public static bool IsNative(CBacObj obj)
        {
            log.Warn("[BACnetModel.cpp] BMTools::IsNative(BACnetModel::CBacObj ");
             E_OBJS type= obj.Type;
            log.Warn("[BACnetModel.cpp] BMTools::IsNative(BACnetModel::E_OBJS type");
            switch (type)
            {
                case E_OBJS.ANALOG_INPUT:
                case E_OBJS.ANALOG_OUTPUT:
                case E_OBJS.BINARY_INPUT:
                case E_OBJS.BINARY_OUTPUT:
                case E_OBJS.DEVICE:
                    return true;
                case E_OBJS.ANALOG_VALUE:
                case E_OBJS.BINARY_VALUE:
                case E_OBJS.CALENDAR:
                case E_OBJS.COMMAND:
                    break;
                default:
                    break;
            }
            return false;
        }

        public static bool IsNative(E_OBJS type)
        {
             log.Warn("[BACnetModel.cpp] BMTools::IsNative(BACnetModel::E_OBJS type");
            switch (type)
            {
                case E_OBJS.ANALOG_INPUT:
                case E_OBJS.ANALOG_OUTPUT:
                case E_OBJS.BINARY_INPUT:
                case E_OBJS.BINARY_OUTPUT:
                case E_OBJS.DEVICE:
                    return true;
                case E_OBJS.ANALOG_VALUE:
                case E_OBJS.BINARY_VALUE:
                case E_OBJS.CALENDAR:
                case E_OBJS.COMMAND:
                    break;
                default:
                    break;
            }
            return false;
        }
        /// <summary>
        /// The cast throws if obj does not implement IBacElement. The loop climbs Parent links
        /// until it meets a CBacNet or runs out of parents. For example, a point under a device
        /// under a network returns the network, while an element with no network ancestor returns
        /// null.
        /// </summary>
        public static CBacNet GetNet(object obj)
        {
            IBacElement elem;
            for (elem = (IBacElement)obj; elem != null; elem = elem.Parent)
            {
                if (IsNType(elem, typeof(CBacNet)))
                {
                    continue;
                }
                break;
            }
            if (IsType(elem, typeof(CBacNet)))
            {
                return (CBacNet)elem;
            }
            return null;
        }
        /// <summary>
        /// Each entry is preceded by a newline, so two elements give a line break, then "Element 0:
        /// ..." and "Element 1: ...". A null or empty collection gives an empty string, and every
        /// element must be non-null because Dump is called on it.
        /// </summary>
        public static string ListDump(ICollection<IBacElement> coll)
        {
            string txt = string.Empty;

            if (coll != null)
            {
                int i = 0;
                foreach (IBacElement elem in coll)
                {
                    txt = txt + Environment.NewLine + string.Format("Element {0}: {1}", i++, elem.Dump());
                }
            }
            return txt;
        }
    }
}
