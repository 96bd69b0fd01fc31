using System;
using System.Collections.Generic;

namespace BACnetModel
{
    /// <summary>
    /// Tracks used instance numbers per object type (user and hardware lists) and indexes objects
    /// by identifier and by name. Keeps both indexes in step with object changes through
    /// ObjectChanged.
    /// </summary>
    public class CInstNrManager
    {
        /// <summary>
        /// One entry per non-proprietary object type, addressed by the index from m_typeMapping,
        /// not by the enum value.
        /// </summary>
        protected CInstNrInfo[] m_info;
        /// <summary>
        /// Keyed by CBacObj.Identifier; the first object added with a given identifier owns the
        /// entry.
        /// </summary>
        protected Dictionary<UInt32, CBacObj> m_instNrRef;
        /// <summary>
        /// Keyed by object name; the first object added with a given name owns the entry, and later
        /// duplicates are not indexed.
        /// </summary>
        protected Dictionary<string, CBacObj> m_nameRef;

        /// <summary>
        /// Maps the object type from enum to index, for user instances
        /// </summary>
        private static readonly Dictionary<E_OBJS, UInt32> m_typeMapping;

        /// <summary>
        /// Maps the object type from enum to index, for hardware instances
        /// </summary>
        private static readonly Dictionary<E_OBJS, UInt32> m_hwTypeMapping;

        /// <summary>
        /// Used to assign an index for the m_typeMapping
        /// </summary>
        private static UInt32 m_numTypes;

        /// <summary>
        /// Used to assign an index for the m_hwTypeMapping
        /// </summary>
        private static UInt32 m_numHwTypes;

        /// <summary>
        /// Starting offset for FILE instance numbers; every other type uses the CInstNrInfo
        /// default.
        /// </summary>
        private static UInt32 NR_OFFSET_FILE = 1000;

        private static log4net.ILog log = log4net.LogManager.GetLogger(typeof(CInstNrManager));

        /// <summary>
        /// Handles identifier and name changes on a subscribed object. Only value changes that
        /// carry nested inner events reach the update logic; any other change is ignored.
        /// </summary>
        internal void ObjectChanged(Object manager, ObjectChgEventArgs e)
        {
            log.Warn("[CInstNrManager.cpp] CInstNrManager::ObjectChanged(Object ,ObjectChgEventArgs ");
            CBacObj obj = (CBacObj)manager;

            #region Check for identifier or name modification

            if (e.Reason == CBacObj.E_MODIFICATION.PROPVALUES)
            {
                if ((null != e.InnerEvent))
                {
                    CBacProp prop = (CBacProp)e.InnerSender;
                    PropertyChgEventArgs chgEvent = (PropertyChgEventArgs)e.InnerEvent;

                    if (chgEvent.Reason == PropertyChgEventArgs.E_MODIFICATION.VALUE)
                    {
                        if (null != chgEvent.InnerEvent)
                        {
                            switch (prop.Id)
                            {
                                case E_PROPS.PROP_OBJECT_IDENTIFIER:
                                    {
                                        CObjIdentifierBacVal ti = (CObjIdentifierBacVal)chgEvent.InnerSender;
                                        ValueChgEventArgs v = (ValueChgEventArgs)chgEvent.InnerEvent;

                                        if (v.InnerEvent != null)
                                        {
                                            if (v.InnerSender != null)
                                            {
                                                // Changes whose inner sender is an unsigned value
                                                // are skipped here.
                                                if (!BMTools.IsNType(v.InnerSender, typeof(CUnsignedBacVal)))
                                                {
                                                    UInt32 oldValue = (UInt32)((ValueChgEventArgs)(v.InnerEvent)).OldValue;
                                                    UInt32 newValue = ti.InstanceNr.Get();

                                                    if (oldValue != newValue)
                                                    {
                                                        CInstNrInfo iNfo = this[(E_OBJS)ti.Type.Get()];
                                                        if (iNfo != null)
                                                        {
                                                            // When the new number is already marked used, the
                                                            // old number is released, the object's InstNr is set
                                                            // back to the old value, and the new number is added
                                                            // again. AddInstNr's result is not checked here.
                                                            if (iNfo.HasInstNr(ti.InstanceNr.Get(), CInstNrInfo.E_LIST.USER_INST))
                                                            {
                                                                iNfo.RemoveInstNr(oldValue, CInstNrInfo.E_LIST.USER_INST);
                                                                obj.InstNr = oldValue;
                                                                iNfo.AddInstNr(newValue, CInstNrInfo.E_LIST.USER_INST);
                                                            }
                                                            else
                                                            {
                                                                if (iNfo.HasInstNr(oldValue, CInstNrInfo.E_LIST.USER_INST))
                                                                {
                                                                    iNfo.RemoveInstNr(oldValue, CInstNrInfo.E_LIST.USER_INST);
                                                                }
                                                                iNfo.AddInstNr(ti.InstanceNr.Get(), CInstNrInfo.E_LIST.USER_INST);
                                                            }

                                                            // Unsigned arithmetic: this is zero when obj.InstNr
                                                            // equals oldValue, as after the rollback above, and
                                                            // otherwise wraps modulo 2^32.
                                                            UInt32 originalInstNr = oldValue - obj.InstNr;

                                                            // Rebuilds the identifier the object had before the
                                                            // change, so the stale index entry can be dropped.
                                                            UInt32 oldIdentifier = obj.Identifier + originalInstNr;
                                                            // Only removes the entry if this object owns it, so
                                                            // another object that shares the key is left in
                                                            // place.
                                                            if ((true == m_instNrRef.ContainsKey(oldIdentifier)) && (m_instNrRef[oldIdentifier] == obj))
                                                            {
                                                                m_instNrRef.Remove(oldIdentifier);
                                                            }
                                                            // If another object already holds the new
                                                            // identifier, this object stays unindexed by
                                                            // identifier rather than overwriting that entry.
                                                            if (false == m_instNrRef.ContainsKey(obj.Identifier))
                                                            {
                                                                m_instNrRef.Add(obj.Identifier, obj);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }

                                        break;
                                    }
                                case E_PROPS.PROP_OBJECT_NAME:
                                    {
                                        // get the current name
                                        string newName = ((CStringBacVal)chgEvent.InnerSender).ToString();
                                        ValueChgEventArgs v = (ValueChgEventArgs)chgEvent.InnerEvent;
                                        if ((v.InnerEvent != null) && (v.InnerSender != null))
                                        {
                                            if (CStringBacVal.IsSupportedType(v.InnerSender.GetType()))
                                            {
                                                string oldName = (string)((ValueChgEventArgs)(v.InnerEvent)).OldValue;
                                                if (oldName != newName)
                                                {
                                                    // A name already held by any object, including a
                                                    // duplicate of this one, is refused by writing the
                                                    // old value back to the property. That write may
                                                    // raise another change event.
                                                    if (true == m_nameRef.ContainsKey(newName))
                                                    {
                                                        // undo the changes
                                                        prop.Value = new CStringBacVal(oldName);
                                                    }
                                                    else
                                                    {
                                                        // name is valid and does not exist in the list
                                                        // in case it exists and the old name is the same as the object we remove it
                                                        if ((true == m_nameRef.ContainsKey(oldName)) && (m_nameRef[oldName] == obj))
                                                        {
                                                            // The entry is removed only if this object owns the
                                                            // old name, so a duplicate owner keeps its entry.
                                                            m_nameRef.Remove(oldName);
                                                        }
                                                        // add and enable it
                                                        m_nameRef.Add(obj.Name, obj);
                                                    }
                                                }
                                            }
                                        }

                                        break;
                                    }
                                default:
                                    break;
                            }
                        }
                    }
                }
            }

            #endregion
        }
        #region Constructors
        /// <summary>
        /// Static startup
        /// </summary>
        static CInstNrManager()
        {
            log.Warn("[CInstNrManager.cpp] CInstNrManager::CInstNrManager( ");
            // dictionary is just instantiated once, because size is known at compile time
            m_typeMapping = new Dictionary<E_OBJS, UInt32>();

            m_hwTypeMapping = new Dictionary<E_OBJS, uint>();

            // count types to get a counter
            m_numTypes = 0;
            m_numHwTypes = 0;

            // Assigns consecutive indexes in enum order. Every non-proprietary type gets a user
            // index; native types also get a separate hardware index.
            foreach (E_OBJS e in Enum.GetValues(typeof(E_OBJS)))
            {
                switch (e)
                {
                    // Marker values rather than real types, so they get no mapping.
                    case E_OBJS.FIRST_PROPRIETARY:
                    case E_OBJS.MAX_ID:
                        break;
                    default:
                        // no proprietary objects, add to mapping for user instances
                        m_typeMapping.Add(e, m_numTypes);
                        // Increases until all possible object types are initialized
                        m_numTypes++;

                        // check for native objects
                        if (BMTools.IsNative(e))
                        {
                            m_hwTypeMapping.Add(e, m_numHwTypes);
                            m_numHwTypes++;
                        }

                        break;
                }
            }
        }

        /// <summary>
        /// Dynamically creates CInstNrManager, member array is
        /// initlalized depending on number of supported standard
        /// object types.
        /// </summary>
        public CInstNrManager()
        {
            // Builds m_info in the same order and with the same skips as the static constructor,
            // so m_info[index] lines up with m_typeMapping.
            log.Warn("[CInstNrManager.cpp] CInstNrManager::CInstNrManager( ");

            Array enums = Enum.GetValues(typeof(E_OBJS));

            // Sized for all enum values first; the two marker entries are skipped, which leaves
            // unused slots at the end.
            m_info = new CInstNrInfo[enums.Length];

            m_instNrRef = new Dictionary<UInt32, CBacObj>();
            m_nameRef = new Dictionary<string, CBacObj>();

            {
                int i = 0;

                foreach (E_OBJS e in enums)
                {
                    switch (e)
                    {
                        case E_OBJS.FIRST_PROPRIETARY:
                        case E_OBJS.MAX_ID:
                            // Does not advance i, so the array stays dense and the indexes match
                            // m_numTypes.
                            continue;
                        case E_OBJS.FILE:
                            // file objects is an exception (own instance offset)
                            m_info[i] = new CInstNrInfo(E_OBJS.FILE, NR_OFFSET_FILE);
                            break;
                        default:
                            m_info[i] = new CInstNrInfo(e);
                            break;
                    }

                    i++;
                }
            }

            // resove size if an array element was not used
            if (m_numTypes != enums.Length)
            {
                // Trims the unused tail. This must happen because ClearLists walks every element
                // and would hit null slots.
                Array.Resize<CInstNrInfo>(ref m_info, (int)m_numTypes);
            }

        }
        #endregion

        /// <summary>
        /// Gives you the instance number info for the type
        /// </summary>
        [System.Runtime.CompilerServices.IndexerName("InstNrInfo")]
        public CInstNrInfo this[E_OBJS type]
        {
            get
            {
                UInt32 index;
                // Types without a mapping (the two markers) throw here; this indexer never returns
                // null for them.
                if (false == m_typeMapping.TryGetValue(type, out index))
                {
                    throw new OblerioAppException
                        ("The given object type is not a valid for " +
                        "this combination");
                }

                return m_info[index];
            }
        }

        /// <summary>
        /// Gives you the next free instance number for the type.
        /// Returns 0 if there is no instance number free currently.
        /// This method cares about Proprietary object types
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        protected UInt32 GetNextFreeInstNr(E_OBJS type, CInstNrInfo.E_LIST combination)
        {
            log.Warn("[CInstNrManager.cpp] CInstNrManager::GetNextFreeInstNr(E_OBJS type,CInstNrInfo::E_LIST combination");
            // Known types are checked first, so proprietary types get a specific error instead of
            // the generic mapping error from the indexer.
            if (false == CBacObj.CheckIsKnownType(type))
            {
                throw new OblerioAppException("The object's type is a proprietary one. " +
                    "Proprietary objects are not supported.");
            }

            return this[type].GetNextFreeInstNr(combination);
        }

        /// <summary>
        /// Gives you the next free user instance number for the type.
        /// Returns 0 if there is no instance number free currently.
        /// This method cares about Proprietary object types
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public UInt32 GetNextFreeInstNr(E_OBJS type)
        {
            return GetNextFreeInstNr(type, CInstNrInfo.E_LIST.USER_INST);
        }

        /// <summary>
        /// Gives you the next free hardware instance number for the type.
        /// Returns 0 if there is no instance number free currently.
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public UInt32 GetNextFreeHardwareInstNr(E_OBJS type)
        {
            return GetNextFreeInstNr(type, CInstNrInfo.E_LIST.HW_INST);
        }

        /// <summary>
        /// Gives you information wether the given type and 
        /// instance number combination is used or not.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="inst"></param>
        /// <returns></returns>
        public bool UserInstNrUsed(E_OBJS type, UInt32 inst)
        {
            log.Warn("[CInstNrManager.cpp] CInstNrManager::UserInstNrUsed(BACnetModel::E_OBJS type,unsigned int inst");
            return this[type].UserInstNrUsed(inst);
        }

        /// <summary>
        /// Adds an object to the lists.
        /// </summary>
        /// <param name="obj"></param>
        public void AddObject(CBacObj obj)
        {
            System.Exception e = null;
            log.Warn("[CInstNrManager.cpp] CInstNrManager::AddObject(CBacObj ");

            // Objects of unknown type skip instance number tracking but are still indexed by
            // identifier and name below.
            if (true == CBacObj.CheckIsKnownType(obj.Type))
            {
                // Get the instance numbers reflist
                CInstNrInfo iNfo = this[obj.Type];
                if (null != iNfo)
                {
                    // Get the instance number from the object
                    UInt32 instNr = ((CUnsignedBacVal)obj.Id[1]).Get();

                    // try to mark the instance as used
                    if (false == iNfo.AddInstNr(instNr, CInstNrInfo.E_LIST.USER_INST))
                    {
                        log.Warn("Cannot add object, already in list: " + obj);
                    }

                    // can the object be natively on the EDGE?
                    if (obj.IsNative && obj.Type != E_OBJS.DEVICE)
                    {
                        // get the original instNr to check if it is within valid range
                        UInt32 hardWareIdValue = obj.HardwareIdentifierRaw.Get();
                        iNfo.AddInstNr(CObjIdentifierBacVal.UintToInst(hardWareIdValue), CInstNrInfo.E_LIST.HW_INST);
                    }
                }
                else
                {
                    return;
                }
            }

            // A duplicate identifier makes Add throw. The exception is only logged, and because
            // the subscription comes later in the block, the object then receives no change
            // events.
            try
            {
                m_instNrRef.Add(obj.Identifier, obj);

                // A duplicate name is silently not indexed; the first object keeps it.
                if (false == m_nameRef.ContainsKey(obj.Name))
                {
                    m_nameRef.Add(obj.Name, obj);
                }

                // Subscribe object for changes
                obj.ObjectChanged += this.ObjectChanged;
            }
            catch (Exception exc)
            {
                e = exc;
                log.Warn(String.Format("Instance Number Manager captured an exception while adding object: {0}: {1}{2}{3}",
                    obj,
                    e.Message,
                    System.Environment.NewLine,
                    "There are types with equal name/identifier in project."
                    ));
            }
        }

        /// <summary>
        /// Removes an object from the lists.
        /// </summary>
        /// <param name="obj"></param>
        public void RemoveObject(CBacObj obj)
        {
            System.Exception e = null;
            log.Warn("[CInstNrManager.cpp] CInstNrManager::RemoveObject(CBacObj ");

            // Mirrors AddObject: frees the same user and hardware numbers for the same types.
            if (true == CBacObj.CheckIsKnownType(obj.Type))
            {
                // Get the instance numbers reflist
                CInstNrInfo iNfo = this[obj.Type];
                if (null != iNfo)
                {
                    // Get the instance number from the object
                    CUnsignedBacVal id = (CUnsignedBacVal)obj.Id[1];

                    // free the instance number
                    iNfo.RemoveInstNr(id.Get(), CInstNrInfo.E_LIST.USER_INST);

                    // can the object be natively on the EDGE?
                    if (obj.IsNative && obj.Type != E_OBJS.DEVICE)
                    {
                        // get the original instNr to check if it is within valid range
                        UInt32 hardWareIdValue = obj.HardwareIdentifierRaw.Get();
                        iNfo.RemoveInstNr(CObjIdentifierBacVal.UintToInst(hardWareIdValue), CInstNrInfo.E_LIST.HW_INST);
                    }
                }
                else
                {
                    return;
                }
            }

            // remove it from our map
            try
            {
                // Removes by key alone, so if another object owns this identifier, that object's
                // entry is removed.
                m_instNrRef.Remove(obj.Identifier);

                if (true == m_nameRef.ContainsKey(obj.Name))
                {
                    // Remove only in case the object to be remove is in the name list (entry might have been changed)
                    if (m_nameRef[obj.Name] == obj)
                    {
                        m_nameRef.Remove(obj.Name);
                    }
                }
                // UN-Subscribe object changes
                obj.ObjectChanged -= this.ObjectChanged;
            }
            catch (Exception exc)
            {
                e = exc;
                log.Warn(String.Format("Instance Number Manager captured an exception while removing object : {0}: {1}{2}{3}",
                                       obj,
                                       e.Message,
                                       System.Environment.NewLine,
                                       "There are types with equal name/identifier in project."
                                       ));
            }
        }

        /// <summary>
        /// Return true if there is an object with the given
        /// identifier known
        /// </summary>
        /// <param name="instNr"></param>
        /// <returns></returns>
        public bool ContainsObject(UInt32 instNr)
        {
            return m_instNrRef.ContainsKey(instNr);
        }

        /// <summary>
        /// Gives you the obj for an identifier (combined object ID out of type and instance number).
        /// Returns false if the obj does not exist
        /// </summary>
        /// <param name="identifier">CBacObj.Identifier</param>
        /// <param name="obj">reference to the object</param>
        /// <returns>true if found one</returns>
        public bool TryGetObject(UInt32 identifier, ref CBacObj obj)
        {
            // obj is overwritten with null when the identifier is not found.
            return m_instNrRef.TryGetValue(identifier, out obj);
        }

        /// <summary>
        /// Gives you an object if found by name
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public CBacObj GetObjectByName(string name)
        {
            CBacObj result = null;

            // Null is returned both for an unknown name and for a name whose object was not
            // indexed because of a duplicate.
            if (false == this.m_nameRef.TryGetValue(name, out result))
            {
                return null;
            }

            return result;
        }

        /// <summary>
        /// Cleans up the lists (do nothing with type lists)
        /// </summary>
        public void ClearLists()
        {
            log.Warn("[CInstNrManager.cpp] CInstNrManager::ClearLists( ");
            foreach (CInstNrInfo nr in m_info)
            {
                nr.Clear();
            }
            this.m_instNrRef.Clear();
            this.m_nameRef.Clear();
        }

        /// <summary>
        /// Prints debug messages
        /// </summary>
        private void Dump()
        {
            log.Warn("[CInstNrManager.cpp] CInstNrManager::Dump( ");
        }

        private void Silence_LNK2022_BUG(string s)
        {
        }
    }
}
