/*
 * Validates values in a BACnet-style object model against per-object-type rules and applies the
 * corrections those rules ask for. The constructor fills one dictionary that maps an object type
 * to its CObjRule, and every check method looks up that table. The check methods return lists of
 * CChanges: checkProperty and checkPropertyForced handle one proposed property value, checkObject
 * handles one object, and checkDevice handles a whole device. Nothing is modified while checking.
 * A caller passes the returned list to ExecuteChanges, which reports each change's message and
 * then writes the values or resizes collections.
 */
using System.Collections.Generic;
using System;
using System.Diagnostics;

namespace BACnetModel.ObjLogicFramework
{
    /// <summary>
    /// Owns the rule table and the two-step check-then-execute protocol. An instance is ready to
    /// use as soon as its constructor returns.
    /// </summary>
    public class CObjLogic
    {
        private static log4net.ILog log = log4net.LogManager.GetLogger(typeof(CObjLogic));

        /// <summary>
        /// Rules are built here, so each new instance pays the full cost of AddRules.
        /// </summary>
        public CObjLogic()
        {
            Init();
        }

        // Check if the new value in 'val' is valid for property 'prop' and
        // if all other properties within the object needs some changes to
        // match the now one.
        // The fuction deliveres a list of all needed changes
        public List<CChanges> checkProperty(CBacVal val, CBacProp prop)
        {
            // Compared against the bool result of CheckValue, so the comparison is simply a test
            // for true.
            const bool bConst = true;

            // These asserts only fire in debug builds. In release builds the if below handles a
            // null argument and makes the method return null.
            Debug.Assert(val != null, "CObjLogic::checkProperty: Given value references is invalid");
            Debug.Assert(prop != null, "CObjLogic::checkProperty: Given property references is invalid");

            // Three kinds of result come out of this method. It returns null when an argument is
            // null or the owning object's type has no rule. It returns an empty list when the
            // value may be set as is. Otherwise it returns a list of follow-up changes.
            if ((val != null) && (prop != null))
            {
                CBacObj r = prop.Parent;
                CObjRule o = null;

                // An object type with no registered rule yields null here, while checkObject
                // returns an empty list for the same case. Callers must tell null apart from
                // empty.
                if (!(rules.TryGetValue(r.Type, out o)))
                {
                    return null;
                }

                CPropRule pr = o.GetPropertyRule(prop.Id);

                // A property rule whose CheckedOnSet is false is treated the same as having no
                // rule at all: the set is allowed with no changes.
                if ((pr != null) && pr.CheckedOnSet)
                {
                    List<CChanges> cl = new List<CChanges>();

                    // Passing CheckValue means no other property needs adjusting. Only a failed
                    // check asks the rule for the list of dependent changes.
                    if (pr.CheckValue(val, prop) == bConst)
                    {
                        return cl;       // yes it is okay a simple set wihout checking the others is okay
                    }
                    else
                    {
                        cl.AddRange(pr.GetChanges(val, prop));
                    }

                    return cl;
                }
                else
                {
                    return new List<CChanges>();     // no rule for the property found
                }
            }

            return null;
        }

        // This function forces a set of a property without any dependency checks at all
        public List<CChanges> checkPropertyForced(CBacVal val, CBacProp prop)
        {
            const bool bConst = true;

            CBacObj bacObj = prop.Parent;
            CObjRule rule = null;

            // Unlike checkProperty, an unknown object type gives an empty list here, while a
            // missing property rule gives null.
            if (!(rules.TryGetValue(bacObj.Type, out rule)))
            {
                return new List<CChanges>();
            }

            CPropRule pRule = rule.GetPropertyRule(prop.Id);

            if (pRule == null)
            {
                return null;
            }

            List<CChanges> cl = new List<CChanges>();

            if (pRule.CheckValue(val, prop) == bConst)
            {
                return cl;
            }

            cl.AddRange(pRule.GetChanges(val, prop));

            return cl;
        }

        /// <summary>
        /// Delegates the whole-object check to the rule for the object's type. Types without a rule
        /// produce no changes.
        /// </summary>
        public List<CChanges> checkObject(CBacObj obj)
        {
            Debug.Assert(obj != null, "Invalid object");

            CObjRule rule = null;
            if (!rules.TryGetValue(obj.Type, out rule))
            {
                return new List<CChanges>();
            }

            return rule.CheckObject(obj);
        }

        /// <summary>
        /// Collects the changes for every object in the device, then appends each entry of the
        /// compatibility list whose text does not already appear as a change message. For example,
        /// messages ["B"] and a list ["A","B"] append one change built from "A".
        /// </summary>
        public List<CChanges> checkDevice(CBacDev dev, List<string> KompatibiityList)
        {
            List<CChanges> cl = new List<CChanges>();

            // Iterating the device is assumed to yield its objects, so the device itself is passed
            // straight to foreach.
            foreach (CBacObj r in dev)
            {
                cl.AddRange(checkObject(r));
            }

            for (int i = 0; i < KompatibiityList.Count; i++)
            {
                bool b = false;
                string msg1 = KompatibiityList[i];

                // A linear scan over the changes gathered so far, so the cost grows with the
                // number of changes times the number of list entries.
                for (int j = 0; j < cl.Count; j++)
                {
                    string s = cl[j].Message;
                    // string.Compare with no options is a culture-sensitive, case-sensitive
                    // comparison. Messages that differ only in case count as different.
                    if (string.Compare(s, msg1) == 0)
                    {
                        b = true;
                        break;
                    }
                }

                if (!b)
                {
                    string s = KompatibiityList[i];
                    CChanges c = new CChanges(s);

                    cl.Add(c);
                }
            }

            return cl;
        }

        /// <summary>
        /// Returns true when some other device under the same parent already uses the proposed
        /// instance number, so true means a clash and false means the number is free.
        /// </summary>
        public bool checkDevInstNr(CBacDev dev, CUnsignedBacVal instNr)
        {
            log.Warn("[CObjLogicFramework.cpp] CObjLogic::checkDevInstNr(CBacDev ,CUnsignedBacVal ");
            Debug.Assert(dev != null);
            Debug.Assert(instNr != null);

            foreach (CBacDev r in dev.Parent)
            {
                // Skipping dev itself lets a device keep its current number without that counting
                // as a clash.
                if ((r != dev) && (r.InstNr == instNr.Get()))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Applies the changes in list order and stops at the first unknown change type. Changes
        /// applied before that point are not rolled back. A null list returns false and an empty
        /// list returns true.
        /// </summary>
        public bool ExecuteChanges(List<CChanges> list)
        {
            log.Warn("[CObjLogicFramework.cpp] CObjLogic::ExecuteChanges(System::Collections::Generic::List<CChanges^> ");
            if (list == null)
            {
                return false;
            }

            foreach (CChanges c in list)
            {
                // The message is posted before the change is applied, so it is reported even for
                // MESSAGE_ONLY entries and for the entry that fails.
                CComm.Msg(this, c.Message);

                switch (c.ChangeType)
                {
                    case CChanges.E_CHANGE_TYPES.VALUE_CHANGE:
                        {
                            // Copies the source value into the destination value through the
                            // value's own Set method.
                            c.DestinationValue.Set(c.SourceValue);
                            break;
                        }

                    case CChanges.E_CHANGE_TYPES.REMOVE_ELEMENT:
                        {
                            // This cast requires the destination of a REMOVE_ELEMENT change to be
                            // a collection value. Any other type throws InvalidCastException.
                            CCollectionBacVal vec = (CCollectionBacVal)c.DestinationValue;

                            // Trims from the end: with Size 5 and NumberOfElements 2, the loop
                            // reads index 4 and removes it, then reads index 3 and removes it.
                            for (uint i = 0; i < c.NumberOfElements; i++)
                            {
                                // Size is read again on every pass because each Remove shrinks the
                                // collection.
                                int j = vec.Size - 1;
                                CBacVal v = vec[j];

                                vec.Remove(v);
                            }
                            break;
                        }

                    case CChanges.E_CHANGE_TYPES.ADD_ELEMENT:
                        {
                            ((CCollectionBacVal)(c.DestinationValue)).InsertNew((int)c.NumberOfElements);
                            break;
                        }

                    case CChanges.E_CHANGE_TYPES.MESSAGE_ONLY:
                        {
                            break;
                        }

                    default:
                        // An unknown type ends the whole batch with false. Later entries are
                        // neither reported nor applied.
                        CComm.Msg(this, "Invalid change type " + c.ChangeType.ToString());
                        return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Registers an object rule under its ObjType. Dictionary.Add throws ArgumentException if
        /// that type is already registered.
        /// </summary>
        private void AddRule(CObjRule rule)
        {
            log.Warn("[CObjLogicFramework.cpp] CObjLogic::AddRule(CObjRule ");
            rules.Add(rule.ObjType, rule);
        }

        // Set next rule here
        private void AddRules()
        {
            log.Warn("[CObjLogicFramework.cpp] CObjLogic::AddRules( ");
            CPropRule prule;
            CObjRule rule;
            // Each range check names a numeric type and two E_PROPS values as its ends. ck2, ck3
            // and ck4 use uint; ck5 through ck9 use double.
            ICheck ck2 = new CRangeCheck(typeof(uint), E_PROPS.PROP_MIN_PRES_VALUE, E_PROPS.PROP_MAX_PRES_VALUE);

            ICheck ck3 = new CRangeCheck(typeof(uint), E_PROPS.PROP_LOW_LIMIT, E_PROPS.MAX_ID);
            ICheck ck4 = new CRangeCheck(typeof(uint), E_PROPS.MAX_ID, E_PROPS.PROP_HIGH_LIMIT);

            ICheck ck5 = new CRangeCheck(typeof(double), E_PROPS.PROP_LOW_LIMIT, E_PROPS.MAX_ID);
            ICheck ck6 = new CRangeCheck(typeof(double), E_PROPS.MAX_ID, E_PROPS.PROP_HIGH_LIMIT);
            ICheck ck7 = new CRangeCheck(typeof(double), E_PROPS.MAX_ID, E_PROPS.PROP_MAX_PRES_VALUE);
            ICheck ck8 = new CRangeCheck(typeof(double), E_PROPS.PROP_MIN_PRES_VALUE, E_PROPS.PROP_MAX_PRES_VALUE);
            ICheck ck9 = new CRangeCheck(typeof(double), E_PROPS.PROP_MIN_PRES_VALUE, E_PROPS.MAX_ID);
            // The only range check with literal bounds: a uint between 1 and 16, used below for
            // the schedule's priority for writing.
            ICheck ck10 = new CRangeCheck(typeof(uint), (uint)1, (uint)16);
            ICheck ck11 = new CStateTextCheck();
            ICheck ck12 = new CTimeValTypeCheck();
            ICheck ck13 = new CWildTimeCheck();
            ICheck ck14 = new CRecipientCheck();
            // This reference check is bound to the NOTIFICATION_CLASS object type and is reused
            // for every object type's notification-class property.
            ICheck ck15 = new CReferenceCheck(E_OBJS.NOTIFICATION_CLASS);
            ICheck ck16 = new CNotIdentifierCheck();
            ICheck ck17 = new CObjPropRefCheck();
            ICheck ck18 = new CActionRefCheck();
            ICheck ck19 = new CObjInstNrCheck();
            ICheck ck20 = new CObjNameCheck();
            ICheck ck21 = new CLifeSafetyMemberCheck();
            ICheck ck22 = new CCOVInrementCheck();

            // Each block builds one CObjRule, adds its property rules, and registers it. Object
            // types with no block here get no rule, so the check methods return null or an empty
            // list for them.
            rule = new CObjRule(E_OBJS.ACCUMULATOR);
            prule = new CPropRule(E_PROPS.PROP_PRESENT_VALUE, ck2);
            rule.AddRule(prule);
            prule = new CPropRule(E_PROPS.PROP_HIGH_LIMIT, ck3);
            rule.AddRule(prule);
            prule = new CPropRule(E_PROPS.PROP_LOW_LIMIT, ck4);
            rule.AddRule(prule);
            // Several property rules are built with false as a third argument. Which flag that
            // sets is decided by CPropRule.
            prule = new CPropRule(E_PROPS.PROP_NOTIFICATION_CLASS, ck15, false);
            rule.AddRule(prule);
            prule = new CPropRule(E_PROPS.PROP_OBJECT_IDENTIFIER, ck19);
            rule.AddRule(prule);
            AddRule(rule);

            rule = new CObjRule(E_OBJS.AVERAGING);
            prule = new CPropRule(E_PROPS.PROP_OBJECT_PROPERTY_REFERENCE, ck17, false);
            rule.AddRule(prule);
            prule = new CPropRule(E_PROPS.PROP_OBJECT_IDENTIFIER, ck19);
            rule.AddRule(prule);
            AddRule(rule);

            rule = new CObjRule(E_OBJS.ANALOG_INPUT);
            // The three analog types use the same set of property rules: ck7, ck8 and ck9 for the
            // present-value bounds, ck5 and ck6 for the limits, and ck22 for the COV increment.
            prule = new CPropRule(E_PROPS.PROP_MIN_PRES_VALUE, ck7);
            rule.AddRule(prule);
            prule = new CPropRule(E_PROPS.PROP_PRESENT_VALUE, ck8);
            rule.AddRule(prule);
            prule = new CPropRule(E_PROPS.PROP_MAX_PRES_VALUE, ck9);
            rule.AddRule(prule);
            prule = new CPropRule(E_PROPS.PROP_HIGH_LIMIT, ck5);
            rule.AddRule(prule);
            prule = new CPropRule(E_PROPS.PROP_LOW_LIMIT, ck6);
            rule.AddRule(prule);
            prule = new CPropRule(E_PROPS.PROP_NOTIFICATION_CLASS, ck15, false);
            rule.AddRule(prule);
            prule = new CPropRule(E_PROPS.PROP_OBJECT_IDENTIFIER, ck19);
            rule.AddRule(prule);
            prule = new CPropRule(E_PROPS.PROP_COV_INCREMENT, ck22);
            rule.AddRule(prule);
            AddRule(rule);

            rule = new CObjRule(E_OBJS.ANALOG_OUTPUT);
            prule = new CPropRule(E_PROPS.PROP_MIN_PRES_VALUE, ck7);
            rule.AddRule(prule);
            prule = new CPropRule(E_PROPS.PROP_PRESENT_VALUE, ck8);
            rule.AddRule(prule);
            prule = new CPropRule(E_PROPS.PROP_MAX_PRES_VALUE, ck9);
            rule.AddRule(prule);
            prule = new CPropRule(E_PROPS.PROP_HIGH_LIMIT, ck5);
            rule.AddRule(prule);
            prule = new CPropRule(E_PROPS.PROP_LOW_LIMIT, ck6);
            rule.AddRule(prule);
            prule = new CPropRule(E_PROPS.PROP_NOTIFICATION_CLASS, ck15, false);
            rule.AddRule(prule);
            prule = new CPropRule(E_PROPS.PROP_OBJECT_IDENTIFIER, ck19);
            rule.AddRule(prule);
            prule = new CPropRule(E_PROPS.PROP_COV_INCREMENT, ck22);
            rule.AddRule(prule);
            AddRule(rule);

            rule = new CObjRule(E_OBJS.ANALOG_VALUE);
            prule = new CPropRule(E_PROPS.PROP_MIN_PRES_VALUE, ck7);
            rule.AddRule(prule);
            prule = new CPropRule(E_PROPS.PROP_PRESENT_VALUE, ck8);
            rule.AddRule(prule);
            prule = new CPropRule(E_PROPS.PROP_MAX_PRES_VALUE, ck9);
            rule.AddRule(prule);
            prule = new CPropRule(E_PROPS.PROP_HIGH_LIMIT, ck5);
            rule.AddRule(prule);
            prule = new CPropRule(E_PROPS.PROP_LOW_LIMIT, ck6);
            rule.AddRule(prule);
            prule = new CPropRule(E_PROPS.PROP_NOTIFICATION_CLASS, ck15, false);
            rule.AddRule(prule);
            prule = new CPropRule(E_PROPS.PROP_OBJECT_IDENTIFIER, ck19);
            rule.AddRule(prule);
            prule = new CPropRule(E_PROPS.PROP_COV_INCREMENT, ck22);
            rule.AddRule(prule);
            AddRule(rule);

            rule = new CObjRule(E_OBJS.BINARY_INPUT);
            prule = new CPropRule(E_PROPS.PROP_NOTIFICATION_CLASS, ck15, false);
            rule.AddRule(prule);
            prule = new CPropRule(E_PROPS.PROP_OBJECT_IDENTIFIER, ck19);
            rule.AddRule(prule);
            AddRule(rule);

            rule = new CObjRule(E_OBJS.BINARY_OUTPUT);
            prule = new CPropRule(E_PROPS.PROP_NOTIFICATION_CLASS, ck15, false);
            rule.AddRule(prule);
            prule = new CPropRule(E_PROPS.PROP_OBJECT_IDENTIFIER, ck19);
            rule.AddRule(prule);
            AddRule(rule);

            rule = new CObjRule(E_OBJS.BINARY_VALUE);
            prule = new CPropRule(E_PROPS.PROP_NOTIFICATION_CLASS, ck15, false);
            rule.AddRule(prule);
            prule = new CPropRule(E_PROPS.PROP_OBJECT_IDENTIFIER, ck19);
            rule.AddRule(prule);
            AddRule(rule);

            rule = new CObjRule(E_OBJS.COMMAND);
            prule = new CPropRule(E_PROPS.PROP_ACTION, ck18, false);
            rule.AddRule(prule);
            prule = new CPropRule(E_PROPS.PROP_OBJECT_IDENTIFIER, ck19);
            rule.AddRule(prule);
            AddRule(rule);

            rule = new CObjRule(E_OBJS.LIFE_SAFETY_POINT);
            prule = new CPropRule(E_PROPS.PROP_NOTIFICATION_CLASS, ck15, false);
            rule.AddRule(prule);
            prule = new CPropRule(E_PROPS.PROP_OBJECT_IDENTIFIER, ck19);
            rule.AddRule(prule);
            AddRule(rule);

            rule = new CObjRule(E_OBJS.LIFE_SAFETY_ZONE);
            prule = new CPropRule(E_PROPS.PROP_NOTIFICATION_CLASS, ck15, false);
            rule.AddRule(prule);
            prule = new CPropRule(E_PROPS.PROP_OBJECT_IDENTIFIER, ck19);
            rule.AddRule(prule);
            prule = new CPropRule(E_PROPS.PROP_ZONE_MEMBERS, ck21);
            rule.AddRule(prule);
            AddRule(rule);

            rule = new CObjRule(E_OBJS.MULTISTATE_VALUE);
            prule = new CPropRule(E_PROPS.PROP_NUMBER_OF_STATES, ck11);
            rule.AddRule(prule);
            prule = new CPropRule(E_PROPS.PROP_NOTIFICATION_CLASS, ck15, false);
            rule.AddRule(prule);
            prule = new CPropRule(E_PROPS.PROP_OBJECT_IDENTIFIER, ck19);
            rule.AddRule(prule);
            AddRule(rule);

            rule = new CObjRule(E_OBJS.NOTIFICATION_CLASS);
            prule = new CPropRule(E_PROPS.PROP_RECIPIENT_LIST, ck14, false);
            rule.AddRule(prule);
            // Notification class objects check their own notification class and object identifier
            // with ck16. Other types use ck15 and ck19.
            prule = new CPropRule(E_PROPS.PROP_NOTIFICATION_CLASS, ck16);
            rule.AddRule(prule);
            prule = new CPropRule(E_PROPS.PROP_OBJECT_IDENTIFIER, ck16);
            rule.AddRule(prule);
            AddRule(rule);

            rule = new CObjRule(E_OBJS.PULSE_CONVERTER);
            prule = new CPropRule(E_PROPS.PROP_HIGH_LIMIT, ck5);
            rule.AddRule(prule);
            prule = new CPropRule(E_PROPS.PROP_NOTIFICATION_CLASS, ck15, false);
            rule.AddRule(prule);
            prule = new CPropRule(E_PROPS.PROP_OBJECT_IDENTIFIER, ck19);
            rule.AddRule(prule);
            // The log call and dictionary insert here do the same work as AddRule's body. A
            // duplicate type would throw in the same way.
            log.Warn("[CObjLogicFramework.cpp] CObjLogic::AddRule(CObjRule ");
            rules.Add(rule.ObjType, rule);

            rule = new CObjRule(E_OBJS.SCHEDULE);
            prule = new CPropRule(E_PROPS.PROP_PRIORITY_FOR_WRITING, ck10);
            rule.AddRule(prule);
            prule = new CPropRule(E_PROPS.PROP_WEEKLY_SCHEDULE, ck12);
            rule.AddRule(prule);
            prule = new CPropRule(E_PROPS.PROP_NOTIFICATION_CLASS, ck15, false);
            rule.AddRule(prule);
            prule = new CPropRule(E_PROPS.PROP_OBJECT_IDENTIFIER, ck19);
            rule.AddRule(prule);
            log.Warn("[CObjLogicFramework.cpp] CObjLogic::AddRule(CObjRule ");
            rules.Add(rule.ObjType, rule);

            rule = new CObjRule(E_OBJS.TRENDLOG);
            // Start time and stop time share the same wildcard-time check instance.
            prule = new CPropRule(E_PROPS.PROP_START_TIME, ck13, false);
            rule.AddRule(prule);
            prule = new CPropRule(E_PROPS.PROP_STOP_TIME, ck13, false);
            rule.AddRule(prule);
            prule = new CPropRule(E_PROPS.PROP_NOTIFICATION_CLASS, ck15, false);
            rule.AddRule(prule);
            prule = new CPropRule(E_PROPS.PROP_OBJECT_IDENTIFIER, ck19);
            rule.AddRule(prule);
            log.Warn("[CObjLogicFramework.cpp] CObjLogic::AddRule(CObjRule ");
            rules.Add(rule.ObjType, rule);
        }

        /// <summary>
        /// The dictionary is created before AddRules because AddRule and the direct inserts write
        /// into it.
        /// </summary>
        private void Init()
        {
            Exception ex = null;

            log.Warn("[CObjLogicFramework.cpp] CObjLogic::Init( ");
            rules = new Dictionary<E_OBJS, CObjRule>();
            // Any exception from AddRules, including a duplicate-type ArgumentException, is caught
            // and only reported through CComm.Msg. The rules added before the failure stay in the
            // table, and construction still succeeds.
            try
            {
                AddRules();
            }
            catch (Exception e)
            {
                ex = e;
                CComm.Msg(this, ex.Message);
            }
        }

        // Here are all rules 
        private Dictionary<E_OBJS, CObjRule> rules;
    }
}
