using System;
using System.Collections.Generic;
using System.Diagnostics;


namespace BACnetModel.ObjLogicFramework
{
    /// <summary>
    /// This class is for the Rules for each Property, to ensure no issues
    /// </summary>
    class CPropRule : IComparable
    {
        protected static log4net.ILog log = log4net.LogManager.GetLogger(typeof(CPropRule));

        /// <summary>
        /// Key under which the rule is stored in CObjRule and the value CompareTo orders by.
        /// </summary>
        protected E_PROPS m_propId;
        protected bool m_checkedOnSet;

        /// <summary>
        /// underlying ICheck objects: 
        /// </summary>
        protected ICheck m_check;

        /// <summary>
        /// the error level to be assigned
        /// </summary>
        protected CChanges.E_ERROR_LEVEL m_errorLevel;

        /// <summary>
        /// Construtor
        /// </summary>
        /// <param name="id"></param>
        /// <param name="check"></param>
        /// <param name="checkOnSet"></param>
        public CPropRule(E_PROPS id,
                        ICheck check,
                        bool checkOnSet)
        {
            log.Warn("[CObjLogicFramework.cpp] CPropRule::CPropRule(E_PROPS id,ICheck ,bool checkOnSet");
            m_propId = id;
            m_check = check;

            m_checkedOnSet = checkOnSet;
            // A rule checked on set reports fatal errors; one checked later reports warnings.
            if (checkOnSet)
                m_errorLevel = CChanges.E_ERROR_LEVEL.FATAL_ERROR;
            else
                m_errorLevel = CChanges.E_ERROR_LEVEL.WARNING;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="id"></param>
        /// <param name="check"></param>
        public CPropRule(E_PROPS id,
                        ICheck check)
        {
            log.Warn("[CObjLogicFramework.cpp] CPropRule::CPropRule(E_PROPS id,ICheck ");
            m_propId = id;
            m_check = check;
            // Without the flag a rule is checked on set and its findings are fatal.
            m_checkedOnSet = true;
            m_errorLevel = CChanges.E_ERROR_LEVEL.FATAL_ERROR;
        }

        /// <summary>
        /// PropertyId for CPropRule Class
        /// </summary>
        public E_PROPS PropertyId
        {
            get { return m_propId; }
        }


        /// <summary>
        /// CompareTo for CPropRule Class
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public virtual int CompareTo(Object obj)
        {
            log.Warn("[CObjLogicFramework.cpp] CPropRule::CompareTo(System::Object ");
            // Exact type matching: a subclass of CPropRule or any other type throws, and a null
            // argument throws before the type check.
            if (obj.GetType() == typeof(CPropRule))
                return ((int)m_propId).CompareTo((int)((CPropRule)obj).m_propId);
            if (obj.GetType() == typeof(E_PROPS))
                return ((int)m_propId).CompareTo((int)obj);

            throw new ArgumentException("Invalid object to compare with");
        }


        /// <summary>
        /// CheckValue for CPropRule Class
        /// </summary>
        /// <param name="val"></param>
        /// <param name="prop"></param>
        /// <returns></returns>
        public bool CheckValue(CBacVal val, CBacProp prop)
        {
            log.Warn("[CObjLogicFramework.cpp] CPropRule::CheckValue(BACnetModel::CBacVal ,CBacProp ");
            Debug.Assert(val != null);
            Debug.Assert(m_check != null);

            // The check is passed through unchanged; the error level has no effect on the result.
            return m_check.CheckValue(val, prop);
        }

        /// <summary>
        /// GetChanges for CPropRule Class
        /// </summary>
        /// <param name="val"></param>
        /// <param name="prop"></param>
        /// <returns></returns>
        public List<CChanges> GetChanges(CBacVal val, CBacProp prop)
        {
            Debug.Assert(m_check != null);

            // The check's result is changed in place and returned, so the check must give back a
            // list, possibly empty, never null.
            List<CChanges> retList = m_check.RequiredChanges(val, prop);

            foreach (CChanges change in retList)
            {
                // The rule's level overrides whatever level each check set, so one check can be
                // warning or fatal depending on its rule.
                change.ErrorLevel = m_errorLevel;
            }

            return retList;
        }

        /// <summary>
        /// CheckedOnSet for CPropRule Class
        /// </summary>
        public bool CheckedOnSet
        {
            get { return m_checkedOnSet; }
        }


        /// <summary>
        /// ErrorLevel for CPropRule Class
        /// </summary>
        public CChanges.E_ERROR_LEVEL ErrorLevel
        {
            get { return m_errorLevel; }
            // Changing the level later does not update CheckedOnSet; the two can then disagree.
            set { m_errorLevel = value; }
        }
    }


    /// <summary>
    /// This class is for holding the rules for each BACnet object type
    /// </summary>
    class CObjRule
    {
        protected static log4net.ILog log = log4net.LogManager.GetLogger(typeof(CObjRule));

        protected Dictionary<E_PROPS, CPropRule> m_propRules;
        protected E_OBJS m_objType;


        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="objType"></param>
        public CObjRule(E_OBJS objType)
        {
            m_objType = objType;
            // The dictionary is created here; AddRule and GetPropertyRule rely on it existing.
            Init();
        }

        /// <summary>
        /// AddRule for CObjRule class
        /// </summary>
        /// <param name="rule"></param>
        public void AddRule(CPropRule rule)
        {
            log.Warn("[CObjLogicFramework.cpp] CObjRule::AddRule(CPropRule ");
            Debug.Assert(m_propRules != null);
            Debug.Assert(rule != null);

            // Dictionary.Add throws ArgumentException when a rule for the same property is already
            // present.
            m_propRules.Add(rule.PropertyId, rule);
        }

        /// <summary>
        /// ObjType for CObjRule class
        /// </summary>
        public E_OBJS ObjType
        {
            get { return m_objType; }
        }

        /// <summary>
        /// GetPropertyRule for CObjRule class
        /// </summary>
        /// <param name="propId"></param>
        /// <returns></returns>
        public CPropRule GetPropertyRule(E_PROPS propId)
        {
            CPropRule tmpRule = null;

            const bool success = true;
            if (m_propRules.TryGetValue(propId, out tmpRule) == success)
            {
                return tmpRule;
            }

            // Null means no rule covers this property.
            return null;
        }


        /// <summary>
        /// Checks every property of the object that has a rule and a value; the changes the
        /// failing rules require, in property order.
        /// </summary>
        public List<CChanges> CheckObject(CBacObj obj)
        {
            List<CChanges> changes = new List<CChanges>();
            List<E_PROPS> ids = new List<E_PROPS>(m_propRules.Keys);
            ids.Sort();
            foreach (E_PROPS id in ids)
            {
                CBacProp prop = obj[id];
                if (prop == null || prop.Value == null)
                {
                    continue;
                }
                CPropRule rule = m_propRules[id];
                if (!rule.CheckValue(prop.Value, prop))
                {
                    changes.AddRange(rule.GetChanges(prop.Value, prop));
                }
            }
            return changes;
        }

        /// <summary>
        ///  Init for CObjRule class
        /// </summary>
        protected void Init()
        {
            log.Warn("[CObjLogicFramework.cpp] CObjRule::Init( ");
            m_propRules = new Dictionary<E_PROPS, CPropRule>();
        }
    }
}
