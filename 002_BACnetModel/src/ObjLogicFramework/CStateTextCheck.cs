using System;
using System.Collections.Generic;
using System.Linq;
using log4net;

namespace BACnetModel.ObjLogicFramework
{
    /// <summary>
	/// This check guarantees, that the correspondence between State Text and Number of States is maintained.
	/// </summary>
	internal class CStateTextCheck : ICheck
    {
        public CStateTextCheck()
        {
        }


        /// <summary>
        /// Checks for complience with the values of PROP_STATE_TEXT and PROP_NUMBER_OF_STATES.
        /// 
        /// In case of a state texts collection the collection size has to be equal to the value of PROP_NUMBER_OF_STATES.
        /// In case of the PROP_NUMBER_OF_STATES value the number state texts in the PROP_STATE_TEXT property
        /// have to be equal to that value or the collection has to be empty/inexistend. (==> Check is successfull)
        /// </summary>
        /// <param name="val">
        /// A value of the type of the property.
        /// </param>
        /// <param name="prop">
        /// The property the check should be done for. 
        /// The property is allready scheduled to get the value.
        /// </param>
        /// <returns>
        /// True, if the given value is in compliance with this check, otherwise false
        /// </returns>
        public virtual bool CheckValue(CBacVal val, CBacProp prop)
        {
            log.Warn("[CObjLogicFramework.cpp] CStateTextCheck::CheckValue(BACnetModel::CBacVal ,CBacProp ");

            // The owning object is used to look up sibling properties whose values must agree with
            // the one being checked.
            CBacObj parObj = prop.Parent;
            if (prop.Id == E_PROPS.PROP_STATE_TEXT)
            {
                System.Type type = val.GetType();
                // Values that are not state-text collections carry no count to compare, so they
                // pass the check.
                if (type != typeof(CCollectionBacVal) && !type.IsSubclassOf(typeof(CCollectionBacVal)))
                    return true;

                CCollectionBacVal statTexts = (CCollectionBacVal)val;
                CBacProp numStatesProp = parObj[E_PROPS.PROP_NUMBER_OF_STATES];

                System.Diagnostics.Debug.Assert(numStatesProp != null, "The object is not complete! " +
                    "Number of StateTexts is missing");

                // The collection size has to equal the current number of states, for example three
                // texts against a count of three.
                return (statTexts.Size == (int)((CUnsignedBacVal)numStatesProp.Value).Get());
            }
            else if (prop.Id == E_PROPS.PROP_NUMBER_OF_STATES)
            {
                // Here val is the proposed new count; the state texts already stored on the object
                // are compared against it.
                uint numStates = ((CUnsignedBacVal)val).Get();
                CBacProp statTextsProp;
                CCollectionBacVal statTexts;

                //Check for a valid value.
                if ((numStates) == 0)
                    return false;

                //Possible correspondenz?
                statTextsProp = parObj[E_PROPS.PROP_STATE_TEXT];
                // An object without a state text property places no limit on the count, so any
                // non-zero count is accepted.
                if (statTextsProp == null)
                    return true;

                statTexts = (CCollectionBacVal)(statTextsProp.Value);

                // The stored state text value is cast to a collection without a type check, unlike
                // the branch above.
                return (((int)numStates) == statTexts.Size);
            }

            // Any other property reaching this check fails it; in release builds the assert is
            // gone and false is returned.
            System.Diagnostics.Debug.Assert(false, "Value is neither attached to PROP_STATE_TEXTS or " +
                "PROP_NUMER_OF_STATES.");

            return false;
        }

        /// <summary>
        /// The value is ignored (val == null), and the maximum of the two collection sizes is returned.
        /// </summary>
        /// <param name="val"></param>
        /// <param name="prop"></param>
        /// <returns></returns>
        public virtual Object GetBestValue(CBacVal val, CBacProp prop)
        {
            CCollectionBacVal states = null;
            uint numStates;
            CBacObj parObj = prop.Parent;

            // For a number-of-states value the best value is the count itself, with zero raised to
            // one.
            if (prop.Id == E_PROPS.PROP_NUMBER_OF_STATES)
            {
                //Get states from value argument or from existing property value ('prop').
                numStates = ((CUnsignedBacVal)val).Get();
                // The same value has already been read as an unsigned value just above and is now
                // also cast as a collection.
                states = val as CCollectionBacVal;
                if (states == null)
                {
                    // Zero is not a usable count, so one is proposed instead.
                    if ((numStates) == 0)
                        numStates = 1;
                }
                else
                    numStates = (uint)(states.Size);
                return numStates;
            }
            else if (prop.Id == E_PROPS.PROP_STATE_TEXT)
            {
                //Get number of states.
                CBacProp numStatesProp = parObj[E_PROPS.PROP_STATE_TEXT];
                if (numStatesProp != null)
                    states = (CCollectionBacVal)numStatesProp.Value;

                // When the object has no state text property, states stays null here.
                return states.Size;
            }
            else
            {
                System.Diagnostics.Debug.Assert(false, "invalid property vor this check");
            }
            return null;
        }

        /// <summary>
        /// There are two possible cases:
        /// 1. A collection of states is given. The now existing states have to be truncated, or additional
        /// states have to be added to the object.
        /// 2. The number of states is given. The current state count is lesser, thus the missing state texts
        /// have to be added, or greater, thus the surplus states have to be removed.
        /// </summary>
        /// <param name="val">
        /// Validating value.
        /// </param>
        /// <param name="prop">
        /// Property to be checked. The property already has the new value.
        /// </param>
        /// <returns>
        /// List with one element. Positive count: count of elements to be added.
        /// Negative count: count of elements to be removed.
        /// 
        /// List will be empty (Count 0) if this check was not able to configure the required changes.
        /// </returns>
        public virtual List<CChanges> RequiredChanges(CBacVal val, CBacProp prop)
        {
            CCollectionBacVal states = null;
            uint numStates;
            CChanges change = null;
            CBacVal numStatesVal;
            CBacVal oldNumStatesVal;
            CBacProp numStatesProp;
            List<CChanges> result = new List<CChanges>();
            CBacObj parObj = prop.Parent;

            // Existing state texts are read once up front and used by both branches below.
            numStatesProp = parObj[E_PROPS.PROP_STATE_TEXT];
            if (numStatesProp != null)
                states = (CCollectionBacVal)numStatesProp.Value;

            /**
             * The value val is the new number of states. 
             * Either a new collection has to be configured and
             * added as change or the existing collection has to be
             * modified.
             */
            if (prop.Id == E_PROPS.PROP_NUMBER_OF_STATES)
            {
                numStates = (((CUnsignedBacVal)val).Get());
                if (numStates == 0)
                {
                    // A zero count is replaced by one; this change is kept only if the stored
                    // texts already number one.
                    change = new CChanges(new CUnsignedBacVal(1), val);
                    numStates = 1;
                }

                //There are currently states.
                if (states != null)
                {
                    uint delta;
                    // For example, with 5 states requested and 3 texts stored, 2 texts are to be
                    // added.
                    if (numStates > states.Size)
                    {
                        delta = (numStates - (uint)states.Size);
                        change = new CChanges(states, true, delta);
                    }
                    else if (numStates < states.Size)
                    {
                        // For example, with 2 states requested and 5 texts stored, 3 texts are to
                        // be removed.
                        delta = (uint)states.Size - numStates;
                        change = new CChanges(states, false, delta);
                    }
                }
            }
            /**
             * The collection of states is given as value val.
             * The number of states has to be read out now and
             * to be modified if necessary.
             */
            else if (prop.Id == E_PROPS.PROP_STATE_TEXT)
            {
                numStatesVal = new CUnsignedBacVal();
                numStatesProp = parObj[E_PROPS.PROP_NUMBER_OF_STATES];

                System.Diagnostics.Debug.Assert(numStatesProp != null, "Object is not complete. Number of " +
                    "states are missing");

                oldNumStatesVal = numStatesProp.Value;

                // An empty text collection still yields a count of one, because zero states are
                // not allowed.
                if (states.Size < 1)
                    numStatesVal.Set((uint)1);
                else
                    numStatesVal.Set((uint)states.Size);

                // The change pairs the new count with the old one so that the count follows the
                // texts.
                change = new CChanges(numStatesVal, oldNumStatesVal);
            }

            //Add to list of changes.
            if (change != null)
                result.Add(change);

            return result;
        }

        public static readonly ILog log = LogManager.GetLogger(typeof(CStateTextCheck));
    }
}
