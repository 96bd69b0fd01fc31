using System;
using System.Collections.Generic;
using System.Text;

using BACnetModel;
using log4net;
using bacdb.Properties;
using System.Windows.Forms;
using System.Reflection;
using System.Collections.ObjectModel;


using Evvebex.BACnet.BamCli;

namespace bacdb
{
    /// <summary>
    /// Static class which provides helpful functions for working with BACnet elements (bacEl) represented by their interface
    /// </summary>
    public static partial class BacTools
    {
        private static readonly ILog _log_auto = LogManager.GetLogger(typeof(bacdb.BacTools));

        /// <summary>
        /// Check wether the Property or Value can be edited by the user
        /// </summary>
        /// <param name="bacVal">The element which should be checked for editing. Can be null.</param>
        public static bool IsEditable(CBacVal bacVal)
        {
            _log_auto.Info(@"public static bool IsEditable(CBacVal bacVal)");
            if (bacVal == null)
                return false;
            // The attribute is looked up on the runtime type without inheritance, so a subclass
            // must carry its own EditableAttribute; types without one are treated as not editable.
            Type type = bacVal.GetType();
            EditableAttribute[] attr = (EditableAttribute[])type.GetCustomAttributes(typeof(EditableAttribute),
                 false);
            // Only the first attribute is used if several are present.
            if (attr.Length > 0)
                return attr[0].Editable;

            return false;
        }

        public static List<CBacObj> GenSingleObjList(CBacObj obj)
        {
            _log_auto.Info(@"public static List<CBacObj> GenSingleObjList(CBacObj obj)");
            return new List<CBacObj>(new CBacObj[] { obj });
        }

        /// <summary>
        /// CBacObj implements IDisposable and copies of BacObjs cause dispose of obids but sometimes we do not want to have dispose elements
        /// </summary>
        public static List<CBacObj> CopyObjectList(List<CBacObj> _objs)
        {
            _log_auto.Info(@"public static List<CBacObj> CopyObjectList(List<CBacObj> _objs)");
            // Null is rejected rather than returning an empty list, so callers notice a missing
            // list.
            if (_objs == null)
                throw new OblerioMissingValueException("_objs cannot be null!");
            List<CBacObj> copiedObjs = new List<CBacObj>();
            foreach (CBacObj obj in _objs)
            {
                // Each element is wrapped in a new CConfigBacObj rather than shared, so disposing
                // the copy list leaves the originals usable.
                copiedObjs.Add(new CConfigBacObj(obj));
            }
            return copiedObjs;
        }

        public static List<CBacDev> GetSingleDevList(CBacDev dev)
        {
            _log_auto.Info(@"public static List<CBacDev> GetSingleDevList(CBacDev dev)");
            return new List<CBacDev>(new CBacDev[] { dev });
        }

        /// <summary>
        /// generate a new list of IBacElements containing only one element.
        /// </summary>
        public static List<IBacElement> GenList(IBacElement iel)
        {
            _log_auto.Info(@"public static List<IBacElement> GenList(IBacElement iel)");
            return GenTList<IBacElement>(iel);
        }

        /// <summary>
        /// just generate a List of T; if null is passed the list will be empty
        /// </summary>
        /// <param name="iel">instance of T or null</param>
        public static List<T> GenTList<T>(T iel) where T : class
        {
            _log_auto.Info(@"public static List<T> GenTList<T>(T iel) where T : class");
            List<T> tel = new List<T>();
            if (iel != null)
            {
                tel.Add(iel);
            }
            return tel;
        }

        /// <summary>
        /// visualize a CBacObj Name if iel is of that type
        /// </summary>
        public static string GetIelName(IBacElement iel)
        {
            _log_auto.Info(@"public static string GetIelName(IBacElement iel)");
            // Only CBacObj has a display name here; any other element falls back to ToString, and
            // a null element throws.
            if (iel is CBacObj)
            {
                return (iel as CBacObj).Name;
            }
            return iel.ToString();
        }

        /// <summary>
        /// tranlsate the name of a CBacValue to make it nicer to display
        /// </summary>
        public static string BacTranslator(IBacElement iel)
        {
            _log_auto.Info(@"public static string BacTranslator(IBacElement iel)");
            return BacTranslator(GetIelName(iel));
        }

        /// <summary>
        /// extract typename of a IBacElement if this element hast a typeName
        /// </summary>
        public static string BacTranslatorGetTypeName(IBacElement iel)
        {
            _log_auto.Info(@"public static String BacTranslatorGetTypeName(IBacElement iel)");
            if (iel is CBacVal)
            {
                return BacTranslator((iel as CBacVal).TypeName);
            }
            else if (iel is CBacProp)
            {
                return BacTranslator(((iel as CBacProp).Id).ToString());
            }
            // This null check comes after the type tests, which are false for null, so null still
            // yields an empty string.
            if (iel == null)
                return string.Empty;
            return iel.ToString();
        }

        public static string BacTranslator(string str)
        {
            _log_auto.Info(@"public static String BacTranslator(String str)");
            // A missing resource key gives an empty string, and the untranslated name is returned
            // instead, so display never shows a blank.
            string tstr = BacTranslatorLookup(str);
            if (tstr.Length > 0)
                return tstr;
            return str;
        }

        public static string BacTranslatorLookup(string str)
        {
            _log_auto.Info(@"public static String BacTranslatorLookup(String str)");
            string tstr = BACnetModelResources.ResourceManager.GetString(str);
            if (tstr == null)
                return string.Empty;
            return tstr;
        }

        public static string BacTranslatorShort(string str)
        {
            _log_auto.Info(@"public static String BacTranslatorShort(String str)");
            string tstr = BacTranslatorLookupShort(str);
            if (tstr.Length > 0)
                return tstr;
            return str;
        }

        public static string BacTranslatorLookupShort(string str)
        {
            _log_auto.Info(@"public static String BacTranslatorLookupShort(String str)");
            // Short names live under keys prefixed "SHORT_"; for "FOO" the key "SHORT_FOO" is
            // tried first, then "FOO" itself.
            string tstr = BACnetModelResources.ResourceManager.GetString("SHORT_" + str);
            if (tstr == null)
                return BacTranslatorLookup(str);
            return tstr;
        }

        public static string[] GetStringEncodings()
        {
            _log_auto.Info(@"public static string[] GetStringEncodings()");
            return Enum.GetNames(typeof(CStringBacVal.E_STRING));
        }

        public static string[] GetPriorityStrings()
        {
            _log_auto.Info(@"public static String[] GetPriorityStrings()");
            // Names are translated in enum order, so the array index matches the E_PRIORITY order
            // for callers that index by position.
            string[] priostr = Enum.GetNames(typeof(CBacProp.E_PRIORITY));
            for (int i = 0; i < priostr.Length; i++)
            {
                priostr[i] = BacTranslator(priostr[i]);
            }
            return priostr;
        }

        /// <summary>
        /// Check wether the type of all given objects is the same type as the expected one
        /// </summary>
        public static bool CheckForType(IList<IBacElement> iels, Type type)
        {
            _log_auto.Info(@"public static bool CheckForType(IList<IBacElement> iels, Type type)");
            foreach (IBacElement iel in iels)
            {
                // Exact type or any subclass passes; an empty list returns true.
                if (iel.GetType() != type
                   && false == iel.GetType().IsSubclassOf(type))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Set the value of the property change source also to all other connected properties eg. CBacObj[]
        /// </summary>
        static void multiSelectPropertyChangedHandler(object sender, PropertyChgEventArgs e)
        {
            _log_auto.Info(@"static void multiSelectPropertyChangedHandler(object sender, PropertyChgEventArgs e)");
            CBacProp prop = sender as CBacProp;
            if (prop != null
                && prop.Value != null
                && prop.Value.GuiInfo != null
                && prop.Value.GuiInfo.BoundProps != null)
            {
                foreach (CBacProp pl in prop.Value.GuiInfo.BoundProps)
                {
                    try
                    {
                        // Each bound property gets its own copy so the bound values do not share
                        // one instance.
                        pl.Value.Set(prop.Value.Copy());
                    }
                    catch (Exception ex)
                    {
                        CComm.Msg("Error setting value: " + ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Check wether all elements of the enumeration are of the type Tcheck.
        /// </summary>
        public static bool CheckList<Tcheck, Tin>(IEnumerable<Tin> ltocheck) where Tin : IBacElement
        {
            _log_auto.Info(@"public static bool CheckList<Tcheck, Tin>(IEnumerable<Tin> ltocheck)");
            foreach (Tin iel in ltocheck)
            {
                // An empty enumeration returns true.
                if ((iel is Tcheck) == false)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// convert an ienumerable list to a typed list by casting of the contained elements
        /// </summary>
        /// <returns>true if casting was possible for all elements else false</returns>
        public static bool ListConvert<Tout, Tin>(out List<Tout> lnew, IEnumerable<Tin> lin) where Tout : Tin where Tin : IBacElement
        {
            _log_auto.Info(@"public static bool ListConvert<Tout, Tin>(out List<Tout> lnew, IEnumerable<Tin> lin)");
            bool result = true;
            lnew = new List<Tout>();

            foreach (Tin iel in lin)
            {
                // Elements that cannot be cast are left out but still make the result false, so
                // the list may be shorter than the input.
                if (iel is Tout)
                    lnew.Add((Tout)iel);
                else
                    result = false;
            }
            return result;
        }

        /// <returns>List of given elements where all elements were converted to Tout; not castable elements will not be in the result!</returns>
        public static List<Tout> ListConvert<Tout, Tin>(IEnumerable<Tin> lin) where Tout : Tin where Tin : IBacElement
        {
            _log_auto.Info(@"public static List<Tout> ListConvert<Tout, Tin>(IEnumerable<Tin> lin)");
            List<Tout> lout;
            // The success flag is discarded; callers that need to know about dropped elements must
            // use the out overload.
            ListConvert(out lout, lin);
            return lout;
        }

        /// <summary>
        /// Convert an IEnumerable to a List of IBacElement
        /// </summary>
        public static List<IBacElement> ListConvertIel<Tin>(IEnumerable<Tin> lin) where Tin : IBacElement
        {
            _log_auto.Info(@"public static List<IBacElement> ListConvertIel<Tin>(IEnumerable<Tin> lin)");
            List<IBacElement> lnew = new List<IBacElement>();
            foreach (Tin elem in lin)
            {
                lnew.Add(elem);
            }
            return lnew;
        }

        /// <summary>
        /// Convert a list of TreeViewNodes to a given typed list
        /// </summary>
        public static bool TreeConvert<T>(out List<T> lnew, List<TreeNode> tns) where T : IBacElement
        {
            _log_auto.Info(@"public static bool TreeConvert<T>(out List<T> lnew, List<TreeNode> tns)");
            bool result = true;
            lnew = new List<T>();
            // A null node list yields an empty list and false, as does any node whose Tag is not a
            // T.
            if (tns != null)
            {
                foreach (TreeNode tn in tns)
                {
                    if (tn.Tag is T)
                        lnew.Add((T)tn.Tag);
                    else
                        result = false;
                }
            }
            else
                result = false;
            return result;
        }

        /// <summary>
        /// Convert a list of TreeViewNodes to a given typed list
        /// </summary>
        public static List<T> TreeConvert<T>(List<TreeNode> tns) where T : IBacElement
        {
            _log_auto.Info(@"public static List<T> TreeConvert<T>(List<TreeNode> tns)");
            List<T> lnew;
            TreeConvert(out lnew, tns);
            return lnew;
        }

        /// <summary>
        /// Get a C# reference for a nested collection value part from the BACnetModel.otherwise
        /// you may lose updates in teh device
        /// BACnetModel.CBacClassMemberVal v_struct = myCCollectionVal.get_ChildVal(0) as BACnetModel.CBacClassMemberVal; // lose updates
        /// BACnetModel.CBacClassMemberVal v_struct = BacTools.GetNewReference(myCCollectionVal.get_ChildVal(0) as BACnetModel.CBacClassMemberVal, myCCollectionVal) as BACnetModel.CBacClassMemberVal // change for subparts works back to model and is driven to device
        /// </summary>
        public static CBacVal GetNewReference(CBacVal origdeep, CBacVal copyhigh)
        {
            _log_auto.Info(@"public static CBacVal GetNewReference(CBacVal origdeep, CBacVal copyhigh)");
            if (origdeep == null || copyhigh == null)
            {
                throw new OblerioMissingValueException("The values origdeeep and copyhigh cannot be null");
            }
            CBacVal tr = origdeep;
            // Positions are collected from the deep value upward, so index 0 is the innermost
            // child position.
            List<int> arrrtyPos = new List<int>(); // keep positions in reverse order
            // Navigation starts at the top value of the copy, so copyhigh may be any value within
            // it.
            copyhigh = BacVal.GetMasterValue(copyhigh);
            // Climbing stops at the first parent that is not a CBacVal, typically the owning
            // property.
            while (origdeep.Parent is CBacVal)
            {
                // assume unidirectional connections to CBacVals and CBacProp
                arrrtyPos.Add(origdeep.GetChildPos());
                // go up one level and store pos
                origdeep = origdeep.Parent as CBacVal;
            }

            // take the reverse of the list to go down from the masterCollection
            for (int lcnt = arrrtyPos.Count - 1; lcnt >= 0; --lcnt)
            {
                // If the copy has fewer children than the recorded position, the original deep
                // value is returned unchanged rather than throwing.
                if (copyhigh.CountChilds <= arrrtyPos[lcnt])
                    return tr;// cannot follow nested references in higher val. old deep value is returned then
                copyhigh = copyhigh[arrrtyPos[lcnt]];
            }

            return copyhigh;
        }

        /// <summary>
        /// Get a CBacVal instance from an IBacElem. This can be contained directly, or in a CBacProp.
        /// </summary>
        public static CBacVal GetBacVal(IBacElement iel)
        {
            _log_auto.Info(@"public static CBacVal GetBacVal(IBacElement iel)");
            if (iel == null)
                return null;
            if (iel is CBacVal)
            {
                return iel as CBacVal;
            }
            if (iel == null)
                return null;
            if (iel is CBacProp)
            {
                return (iel as CBacProp).Value;
            }
            // Elements that are neither value nor property go through GetBacProp, which returns
            // null for them, so the result is null.
            return GetBacVal(GetBacProp(iel));
        }

        /// <summary>
        /// Get a CBacVal instance from an IBacElem. This can be contained directly, or in a CBacProp.
        /// </summary>
        public static CBacVal GetBacPersistenceVal(IBacElement iel)
        {
            _log_auto.Info(@"public static CBacVal GetBacPersistenceVal(IBacElement iel)");
            if (iel == null)
                return null;
            if (iel is CBacVal)
            {
                return iel as CBacVal;
            }
            if (iel == null)
                return null;
            if (iel is CBacProp)
            {
                // Properties yield their persistence value instead of the current value; the
                // fallback path still uses GetBacVal.
                return (iel as CBacProp).PersistenceValue;
            }
            return GetBacVal(GetBacProp(iel));
        }

        /// <summary>
        /// Get the the top node of a given IBacElement bacVal (e.g. a MyStruct_Collection instead of a MyStruct_Variable
        /// </summary>
        public static CBacVal GetMasterBacVal(IBacElement iel)
        {
            _log_auto.Info(@"public static CBacVal GetMasterBacVal(IBacElement iel)");
            if (iel == null)
                return null;
            if (false == (iel is CBacVal))
            {
                return GetMasterBacVal(GetBacVal(iel));
            }

            CBacVal tr = iel as CBacVal;
            // Recursion climbs through parent values until the parent is no longer a CBacVal.
            if (tr.Parent is CBacVal)
            {
                return GetMasterBacVal(tr.Parent as CBacVal);
            }
            return tr;
        }

        /// <summary>
        /// Check wether there is an assign CBacPool for iel and return the pool if one exists
        /// </summary>
        public static CBacPool GetBacPool(IBacElement iel)
        {
            _log_auto.Info(@"public static CBacPool GetBacPool(IBacElement iel)");
            if (iel is CBacPool)
            {
                return iel as CBacPool;
            }
            if (iel == null)
                return null;
            if (iel is CBacDev)
            {
                return (iel as CBacDev).Parent;
            }
            // Any other element is resolved through its device; this relies on GetBacDev returning
            // null when there is none, ending the recursion.
            return BacTools.GetBacPool(BacTools.GetBacDev(iel));
        }

        /// <summary>
        /// Get a CConfigBacDev instance from an IBacElem. This can be contained directly, or in a CBacProp.
        /// Useful to access @"flag *modify".
        /// </summary>
        public static CConfigBacDev GetConfigBacDev(IBacElement iel)
        {
            _log_auto.Info(@"public static CConfigBacDev GetConfigBacDev(IBacElement iel)");
            return GetBacDev(iel) as CConfigBacDev;
        }

        /// <summary>
        /// Check wether a CBacProp is in some manner directly related to the IBacElement
        /// </summary>
        public static CBacProp GetBacProp(IBacElement iel)
        {
            _log_auto.Info(@"public static CBacProp GetBacProp(IBacElement iel)");
            if (iel is CBacProp)
            {
                return iel as CBacProp;
            }
            else if (iel is CBacVal)
            {
                // A value climbs its parent chain until a property is found; an element with no
                // property ancestor gives null.
                return GetBacProp((iel as CBacVal).Parent);
            }
            return null;
        }

        /// <summary>
        /// Get the CBacDev an IBacElement belongs to, walking up through its parents; null if there is none.
        /// </summary>
        public static CBacDev GetBacDev(IBacElement iel)
        {
            _log_auto.Info(@"public static CBacDev GetBacDev(IBacElement iel)");
            while (iel != null && !(iel is CBacDev))
                iel = iel.Parent;
            return iel as CBacDev;
        }

        /// <summary>
        /// Get the CBacObj an IBacElement belongs to, walking up through its parents; null if there is none.
        /// </summary>
        public static CBacObj GetBacObj(IBacElement iel)
        {
            _log_auto.Info(@"public static CBacObj GetBacObj(IBacElement iel)");
            while (iel != null && !(iel is CBacObj))
                iel = iel.Parent;
            return iel as CBacObj;
        }

        /// <summary>
        /// Get a CConfigBacProp instance from an IBacElem. This can be contained directly, or in a CBacProp.
        /// Useful to find out @"CBacPropDesc * PropDesc"
        /// </summary>
        public static CConfigBacProp GetConfigBacProp(IBacElement iel)
        {
            _log_auto.Info(@"public static CConfigBacProp GetConfigBacProp(IBacElement iel)");
            return GetBacProp(iel) as CConfigBacProp;
        }

        /// <summary>
        /// return the recent public Collection Value from the given BacElement
        /// </summary>
        public static CCollectionBacVal GetCollectionValue(IBacElement iel)
        {
            _log_auto.Info(@"public static CCollectionBacVal GetCollectionValue(IBacElement iel)");
            // Tests run in order: a property's collection value, the value itself, a followed
            // collection, then the value's parent collection.
            if (iel is CBacProp && (iel as CBacProp).Value is CCollectionBacVal)
            {
                return (iel as CBacProp).Value as CCollectionBacVal;
            }
            else if (iel is CCollectionBacVal)
            {
                return iel as CCollectionBacVal;
            }
            else if (iel is CBacVal && BacTools.GetDirectPublicCollectionVal(iel as CBacVal) != null)
            {
                return BacTools.GetDirectPublicCollectionVal(iel as CBacVal);
            }
            else if (iel is CBacVal && (iel as CBacVal).Parent is CCollectionBacVal)
            {
                return (iel as CBacVal).Parent as CCollectionBacVal;
            }
            return null;
        }

        /// <summary>
        /// return the first follow point CCollection Value of the given CBacVal
        /// if the given value is not a CCollectionBacVal return null
        /// </summary>
        public static CCollectionBacVal GetDirectPublicCollectionVal(CBacVal val)
        {
            _log_auto.Info(@"public static CCollectionBacVal GetDirectPublicCollectionVal(CBacVal val)");
            Type valType = val.GetType();
            // Only the first public method marked with ShowValueAttribute and Follow set is
            // invoked; if it returns something other than a collection, null is returned without
            // trying further methods.
            foreach (MethodInfo info in valType.GetMethods())
            {
                ShowValueAttribute attr = (ShowValueAttribute)Attribute.GetCustomAttribute(info, typeof(ShowValueAttribute));
                if (attr != null && attr.Follow == true)
                {
                    // The method is invoked with no arguments, so a marked method must be
                    // parameterless or this throws.
                    Object o = valType.InvokeMember(info.Name, BindingFlags.InvokeMethod | BindingFlags.Public | BindingFlags.Instance, null, val, null);
                    return (o is CCollectionBacVal) ? o as CCollectionBacVal : null;//return cbacval
                }
            }
            return null;
        }

        /// <summary>
        /// Check wether a given IBacElement depends on a bigger CBacVal 
        /// </summary>
        public static bool IsCollectionChild(IBacElement selIel)
        {
            _log_auto.Info(@"public static bool IsCollectionChild(IBacElement selIel)");
            return selIel is CBacVal && (selIel as CBacVal).Parent is CCollectionBacVal;
        }

        public static IBacElement GetSingle(IList<IBacElement> iels)
        {
            _log_auto.Info(@"public static IBacElement GetSingle(IList<IBacElement> iels)");
            // Any count other than one, including zero, gives null.
            if (iels.Count == 1)
                return iels[0];
            return null;
        }

        public static T GetSingleT<T>(IList<T> iels) where T : class, IBacElement
        {
            _log_auto.Info(@"public static T GetSingleT<T>(IList<T> iels)");
            if (iels.Count == 1)
                return iels[0];
            return null;
        }

        public static T GetSingleT<T>(IEnumerable<T> iels) where T : class, IBacElement
        {
            _log_auto.Info(@"public static T GetSingleT<T>(IEnumerable<T> iels)");
            IEnumerator<T> en = iels.GetEnumerator();
            // Unlike the IList overload, this returns the first element even when there are
            // several, and null when empty.
            if (en.MoveNext())
            {
                return en.Current;
            }
            return null;
        }

        public static IList<CBacDev> CollectDevices(IList<IBacElement> value)
        {
            _log_auto.Info(@"public static IList<CBacDev> CollectDevices(IList<IBacElement> value)");
            List<CBacDev> ldevs = new List<CBacDev>();
            foreach (IBacElement val in value)
            {
                CBacDev dev = BacTools.GetBacDev(val);
                // Contains keeps each device once, in the order first met; elements with no device
                // are skipped.
                if (dev != null && false == (ldevs.Contains(dev)))
                {
                    ldevs.Add(dev);
                }
            }
            return ldevs;
        }

        /// <summary>
        /// Gets the failure string, but checks if the failure is Ok and returns an empty string in this case
        /// </summary>
        public static string GetFailureString(IFailure iFailure)
        {
            _log_auto.Info(@"public static string GetFailureString(IFailure iFailure)");
            // Null and Ok failures both count as no failure.
            if (iFailure == null || iFailure.IsOk)
                return string.Empty;
            return iFailure.ToString();
        } // GetFailureString


        /// <summary>
        /// since CBacObj is IDisposable we have to jump through hoops
        /// </summary>
        public static IList<IBacElement> CreateCopies(IList<IBacElement> value)
        {
            _log_auto.Info(@"public static IList<IBacElement> CreateCopies(IList<IBacElement> value)");
            List<IBacElement> newvalues = new List<IBacElement>();
            foreach (IBacElement iel in value)
            {
                if (iel is CBacObj)
                {
                    // Objects and values are copied; other elements are added as the same
                    // instance, so the result can share them with the input.
                    newvalues.Add((iel as CBacObj).Copy());
                }
                else if (iel is CBacVal)
                {
                    newvalues.Add((iel as CBacVal).Copy());
                }
                else
                {
                    newvalues.Add(iel);
                }
            }
            return newvalues;
        }

        public static CBacVal CreateBacVal(UInt32 Type, E_OBJS objType, E_PROPS propType)
        {

            _log_auto.Info(@"public static CBacVal CreateBacVal(UInt32 Type, E_OBJS objType, E_PROPS propType)");
            // The numeric type is cast straight to BACSTAC_DATA_TYPE without range checking.
            return CBacValFactory.CreateBacVal((BACSTAC_DATA_TYPE)Type, objType, propType);
        }

        public static unsafe CBacVal CreateBacVal(E_OBJS objType, E_PROPS propType, UInt32 DataType, UInt32 nElements, UInt32 nBuffersize, Byte[] buffer)
        {
            _log_auto.Info(@"public static CBacVal CreateBacVal(E_OBJS objType, E_PROPS propType, UInt32 DataType, UInt32 nElements, UInt32 nBuffersize, Byte [] buffer)");
            CBacVal newVal;
            fixed (byte* pbuf = buffer)
                newVal = CBacValFactory.CreateBacVal(objType, propType, (BACSTAC_DATA_TYPE)DataType, nElements, nBuffersize, pbuf);
            return newVal;
        }

        public static bool IsConsideredSame(double a, double b, double Precision)
        {
            _log_auto.Info(@"public static bool IsConsideredSame(double a, double b, double Precision)");
            // The tolerance is relative to the larger magnitude: with Precision 0.01, 100 and
            // 100.9 match (0.9 <= 1.0001) but 1 and 1.02 do not.
            double diff = Math.Abs(a - b);
            double max = Math.Max(Math.Abs(a), Math.Abs(b));
            // When both numbers are 0 the limit is 0, so only exact equality matches; a negative
            // Precision never matches.
            return (diff <= Precision * max);
        }
    } // class

} // namespace
