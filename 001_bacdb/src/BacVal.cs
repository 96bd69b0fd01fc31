using System;
using System.Collections.Generic;

using BACnetModel;
using BACnetModel.ObjLogicFramework;
using Evvebex.BACnet.BamCli;

namespace bacdb
{
    /// <summary>
    /// Raw value helper class.
    /// </summary>
    public static class BacVal
    {


        private static readonly log4net.ILog _log_auto = log4net.LogManager.GetLogger(typeof(bacdb.BacVal));
        #region private definitions

        /// <summary>
        /// Returns true if this value is a member of a multi select property
        /// </summary>
        /// <param name="val">value to check</param>
        /// <returns></returns>
        public static bool IsMultiSelectValue(CBacVal val)
        {
            _log_auto.Info("public static bool IsMultiSelectValue(CBacVal val)");
            // A value counts as multi select when its topmost value has bound properties.
            return GetMasterValue(val).GuiInfo.BoundProps != null;
        }

        #endregion

        #region public enums

        #endregion

        #region public functions

        /// <summary>
        /// Sets the value to invalid.
        /// </summary>
        /// <param name="val">value to set to invalid</param>
        public static void SetInvalid(CBacVal val)
        {
            _log_auto.Info("public static void SetInvalid(CBacVal val)");
            val.IsValid = false;
        }

        /// <summary>
        /// Sets the value to valid or invalid.
        /// </summary>
        /// <param name="val">value to set to invalid</param>
        public static void SetValid(CBacVal val, bool validity)
        {
            _log_auto.Info("public static void SetValid(CBacVal val, bool validity)");
            // Unlike SetInvalid, this always raises a VALUE change event, even if validity did not
            // change.
            val.IsValid = validity;
            // validity changed. fire event.
            val.FireChangeEvent(new ValueChgEventArgs(ValueChgEventArgs.E_REASON.VALUE));
        }

        /// <summary>
        /// Returns the master value (topmost value of multi select value).
        /// </summary>
        /// <param name="val">value to retrieve master value</param>
        /// <returns>master value</returns>
        public static CBacVal GetMasterValue(CBacVal val)
        {
            _log_auto.Info("public static CBacVal GetMasterValue(CBacVal val)");
            CBacVal mval = val;
            // Walks up while the parent is a value; stops at the first parent that is a property
            // or other element.
            while (mval.Parent is CBacVal)
            {
                mval = mval.Parent as CBacVal;
            }
            return mval;

        }

        /// <summary>
		/// Initializes a new change object given a BACnet value. Initializes the master value copy.
		/// Set the given value to the master value (under consideration of its parent values). 
		/// Prepares all side effects of this property change.
		/// </summary>
        /// <param name="val">value to change</param>
        /// <param name="obj">new object value. can be string, a list of links or a list of value tupels.</param>
		/// <returns>Change Request</returns>
		public static List<CChanges> PrepareSetValue(CBacVal val, object obj)
		{
            _log_auto.Info("public static List<CChanges> PrepareSetValue(CBacVal val, object obj)");
            // Create a copy
			CBacVal mval = GetMasterValue(val).Copy();

            // Find and replace value in copy
            CBacVal val2 = BacTools.GetNewReference(val, mval);

			// set value in copy
			val2.Set(obj);

            // Prepare the changes
			return CBacStatic.ObjLogic.checkProperty(mval, BacTools.GetBacProp(val));
		}

        /// <summary>
        /// Sets the raw value object to obj.
        /// </summary>
        /// <param name="val">value to set</param>
        /// <param name="obj">new object value.</param>
        /// <example>string name = *objType;
        /// CBacVal val = new CStringBacVal(name);
        /// SetValue(val, name + "2222");</example>
        public static void SetValue(CBacVal val, object obj)
        {
            _log_auto.Info("public static void SetValue(CBacVal val, object obj)");
            if (val == null || obj == null)
            {
                throw new OblerioMissingValueException("Value is missing");
            }

            // Object names over 100 characters are refused; exactly 100 is accepted.
            if (val is CStringBacVal &&
                BacTools.GetBacProp(val) != null && 
                BacTools.GetBacProp(val).Id == E_PROPS.PROP_OBJECT_NAME &&
                obj.ToString().Length > 100)
            {
                throw new OblerioValueNotAllowedException("Value exceeds maximum length of 100 characters.");
            }

            // Do not allow COV, if Log Interval = 0 and no COV resubscribe is present
            if (val is CUnsignedBacVal &&
                BacTools.GetBacProp(val) != null &&
                BacTools.GetBacProp(val).Id == E_PROPS.PROP_LOG_INTERVAL)
            {
                CBacObj obj2 = BacTools.GetBacObj(val);
                bool bFoundRes = false;

                // A log interval of 0 is accepted only if the same object has a COV resubscription
                // interval property.
                foreach (CBacProp prop in obj2)
                {
                    if (prop.Id == E_PROPS.PROP_COV_RESUBSCRIBE_INTERVAL)
                    {
                        bFoundRes = true;
                        break;
                    }
                }

                // Compares text, so only the exact string "0" is caught; "00" passes this check
                // but is still 0 to the range check below.
                if (!bFoundRes &&
                    obj.ToString() == "0")
                {
                    throw new OblerioValueNotAllowedException("COV is not allowed (Log interval = 0) if property COV Resubscribe Interval is missing.");
                }
            }

            if (val is CUnsignedBacVal &&
                BacTools.GetBacProp(val) != null &&
                BacTools.GetBacProp(val).Id == E_PROPS.PROP_LOG_INTERVAL)
            {
                // LOG_INTERVAL of the PLC is integer, therefore do not allow values between 1 and 99
                // because they do not make sense
                uint logInterval = 6000;
                // Example: 0 and 100 pass, 50 is rejected.
                if (UInt32.TryParse(obj.ToString(), out logInterval) && logInterval >= 1 && logInterval <= 99)
                {
                    throw new OblerioValueNotAllowedException("Log interval between 1 and 99 is not allowed.");
                }

            }

            // set real value
            val.Set(obj);
        }

        /// <summary>
        /// Sets the raw value object to the given value. When object has side effects, they are executed.
        /// </summary>
        /// <param name="val">value to set</param>
        /// <param name="obj">object value</param>
        /// <param name="changes">list of property changes</param>
        public static void SetValue(CBacVal val, object obj, List<CChanges> changes)
        {
            _log_auto.Info("public static void SetValue(CBacVal val, object obj, List<CChanges> changes)");
			// The value is validated and set before side effects run, so a rejected value executes
			// no changes.
			SetValue(val, obj);

			if (changes != null)
			{	// if value is of type BTN, this part will not be executed
				// because no changes were passed and therefore nothing needs to be saved in the backup-files
				CBacStatic.ObjLogic.ExecuteChanges(changes);
			}
        }

        /// <summary>
        /// Returns a copy of the given raw value.
        /// </summary>
        /// <param name="val">raw value to copy</param>
        /// <returns>copied value</returns>
        public static CBacVal CopyValue(CBacVal val)
        {
            _log_auto.Info("public static CBacVal CopyValue(CBacVal val)");
            return val.Copy();
        }

        /// <summary>
        /// Adds new collection elements.
        /// </summary>
        /// <param name="iel">element to add to. The element has to have an CCollectionBacVal in its hierarchy.</param>
        /// <param name="anz">number of elements to add</param>
        public static void AddCollectionElements(IBacElement iel, int anz)
        {
            _log_auto.Info("public static void AddCollectionElements(IBacElement iel, int anz)");
            if (iel == null)
            {
                throw new OblerioAppException("cannot add element to null.");
            }

            CCollectionBacVal val = BacTools.GetCollectionValue(iel);
            // A count of zero or less is reported with the same exception as a missing collection.
            if (val != null && anz > 0)
            {
                // Expands the collection in the user interface so new elements are visible.
                val.GuiInfo.IsExpanded = true;
                val.InsertNew(anz);
            }
            else
            {
                throw new OblerioAppException("Collection Value not found in "+iel);
            }
        }

        /// <summary>
        /// checks whereever the given object is in database mode.
        /// </summary>
        /// <param name="val">value to check</param>
        /// <param name="monitoredVal">control look support</param>
        /// <returns>monotored value if in database mode, otherwise same value.</returns>
        public static CBacVal CheckForDatabaseMode(CBacVal val, bool monitoredVal)
        {
            _log_auto.Info("public static CBacVal CheckForDatabaseMode(CBacVal val, bool monitoredVal)");
            // A value with no parent returns null, not the value itself.
            if (val == null || val.Parent == null)
            {
                return null;
            }
            CBacProp prop = BacTools.GetBacProp(val);

            // Returns the matching element in the monitored value only when one exists; otherwise
            // the database value itself.
            if (monitoredVal && prop != null && prop.MonitoredValue != null)
            {
                return BacTools.GetNewReference(val, prop.MonitoredValue);
            }
            else
            {
                return val;
            }
        }

        /// <summary>
        /// Removes the collection elements
        /// </summary>
        /// <param name="iels">elements to remove</param>
        public static void RemoveCollectionElements(IList<IBacElement> iels)
        {
            _log_auto.Info("public static void RemoveCollectionElements(IList<IBacElement> iels)");
		    CBacVal pval = null;

            // extract master val
            if (iels.Count > 0)
            {
                // The master value is taken from the first element only; all elements are assumed
                // to share it.
                pval = BacTools.GetMasterBacVal(iels[0]);
            }

            if (pval != null)
            {
                // Updates are suspended so removing many elements raises one change event instead
                // of one per element.
                pval.SuspendUpdate();
            }

            try
            {
                // now remove all
                foreach (IBacElement iel in iels)
                {
                    CBacVal val = iel as CBacVal;
                    if (val != null && val.Parent is CCollectionBacVal)
                    {
                        CCollectionBacVal col = val.Parent as CCollectionBacVal;
                        // Stops at the first element that cannot be removed; earlier removals stay
                        // done.
                        if (col == null || !col.Remove(val))
                        throw new OblerioAppException("remove collection element failed.");
                    }
                    else
                    {
                        throw new OblerioAppException("cannot remove collection element.");
                    }
                }
            }
            finally
            {
                // Runs even when a removal throws, so updates are always resumed and listeners see
                // partial removals.
                if (pval != null)
                {
                    pval.ResumeUpdate();
                    pval.FireChangeEvent(new ValueChgEventArgs(ValueChgEventArgs.E_REASON.REMCHILD));
                }
            }
        }

        /// <summary>
        /// Moves a collection value up and down (shifts its position in the current position list).
        /// </summary>
        /// <param name="val">value to move.</param>
        /// <param name="up">if true value is moved to the top.</param>
        /// <param name="simulate">if set, no modification will be done. only the ability to move is returned.</param>
        /// <returns>true if move successful</returns>
        public static bool MoveUpDownCollectionValue(CCollectionBacVal col, CBacVal val, bool up, bool simulate)
        {
            _log_auto.Info("public static bool MoveUpDownCollectionValue(CCollectionBacVal col, CBacVal val, bool up, bool simulate)");
            bool bFound = false;
            // Membership is checked by reference; a value not in col cannot be moved.
            foreach (CBacVal val2 in col)
            {
                if (val2 == val)
                {
                    bFound = true;
                    break;
                }
            }

            if (!bFound)
            {
                return false;
            }

            // Position comes from the value itself, so it must be the index within col.
            int nPos = val.GetChildPos();
            if (up)
            {
                // The first element cannot move up and the last cannot move down; both return
                // false.
                if (nPos > 0)
                {
                    // With simulate set, only the ability to move is reported and no event fires.
                    if (!simulate)
                    {
                        CBacVal val2 = col[nPos - 1];
                        col[nPos - 1] = val;
                        col[nPos] = val2;
                        col.FireChangeEvent(new ValueChgEventArgs(ValueChgEventArgs.E_REASON.VALUE));
                    }
                    return true;
                }
            }
            else
            {
                if (nPos < col.CountChilds - 1)
                {
                    if (!simulate)
                    {
                        CBacVal val2 = col[nPos + 1];
                        col[nPos + 1] = val;
                        col[nPos] = val2;
                        col.FireChangeEvent(new ValueChgEventArgs(ValueChgEventArgs.E_REASON.VALUE));
                    }
                    return true;
                }
            }
            return false;
        }



        #endregion
    }
}
