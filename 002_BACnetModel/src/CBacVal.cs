using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Xml;
using log4net;

namespace BACnetModel
{
    /// <summary>
    /// this is the class that holds the actual data of a BACnet-object/property.
    /// it has sub classes for the concrete data type (like CUnsigndBacVal).
    /// this class itself has the implementation for complex data types, which consist of simple
    /// data types (like BACnetPropertyIdentifier) (it doesn't have subclasses for each complex
    /// type,  because most of them just differs in terms of validity checking when setting values).
    /// a detailed discription of a bacnet-value-hierarchy and members can be found under
    /// "hierarchie_Allgemein.txt" inside the Documentation folder.
    /// </summary>
    [HumanTypeNameAttribute("Generic Value")]
    public class CBacVal : CBacElement<CBacVal, IBacElement>, IComparable, IEnumerable<CBacVal>, IOblerioXMLList
    {
        public static E_DATATYPES DataType = E_DATATYPES.DATATYPE_INVALID;
        private static ILog log = LogManager.GetLogger(typeof(CBacVal));

        protected BACSTAC_DATA_TYPE bacType;
        protected bool isValid;
        protected bool isNotExpandable;
        protected bool isOptional;
        protected bool isConfigurable;
        protected List<CBacVal> m_childs;
        private bool m_monitorUpdate;
        private bool m_PersistenceReadDone;

        public event EventHandler<ValueChgEventArgs> ValueChanged;

        public CBacVal op_Subscript(int i)
        {
            return this[i];       // Get
        }

        #region traverse a value hierarchie (get tree below, check for complex child, get count of childs, search child by type ..
        [System.Runtime.CompilerServices.IndexerName("ChildVal")]
        public virtual CBacVal this[int pos]
        {
            get
            {
                return (m_childs[pos]);
            }
            set
            {
                // Setting a child through the indexer re-parents it to this value; the previous
                // child at that position keeps its old parent link.
                value.Parent = this;
                m_childs[pos] = value;
            }
        }

        public virtual int CountChilds
        {
            get { return m_childs.Count; }
        }

        public bool HasChilds()
        {
            return (CountChilds > 0);
        }

        /// <summary>
        /// gets the posititon relative to any siblings
        /// </summary>
        /// <returns>-1 if not found</returns>
        public virtual int GetChildPos()
        {
            CBacVal pVal = this;

            // Only a value parent has siblings to count; when the parent is a property or another
            // element the result is -1. Parent must not be null here.
            if (pVal.Parent.GetType() == typeof(CBacVal) || pVal.Parent.GetType().IsSubclassOf(typeof(CBacVal)))
            {
                int rtn;

                rtn = 0;
                foreach (CBacVal sibling in (CBacVal)pVal.Parent)
                {
                    // Position is found by Equals, so with overriding Equals the first equal
                    // sibling wins, not necessarily this instance.
                    if (sibling.Equals(this))
                        return rtn;
                    rtn++;
                }
            }
            return -1;
        }

        /// <summary>
        /// are both types (this and val) temporaly equal 
        /// check DataTypes
        /// </summary>
        public bool IsEqualDataType(CBacVal val)
        {
            log.Warn("[CBacVal.cpp] CBacVal::IsEqualDataType(CBacVal ");

            if (val.bacType != this.bacType)
                return (false);  // different base DataTypes

            // Element types are compared only when both sides are collections; for other types the
            // base data type match is enough.
            if (BMTools.IsType(val, typeof(CCollectionBacVal)) && BMTools.IsType(this, typeof(CCollectionBacVal)))
            {
                if (((CCollectionBacVal)val).AllowedType != ((CCollectionBacVal)this).AllowedType)
                    return (false);   // different val-Types (value objects)
            }
            return (true); // both types are compatible (ok, val not checked)
        }

        /// <summary>
        /// sends modified event
        /// </summary>
        /// <param name="prevValue">value before change</param>
        public void SetModified(Object prevValue)
        {
            // No event is sent when an ancestor property has disabled modified events.
            if (IsMofdifyEventAllowed())
                FireChangeEvent(new ValueChgEventArgs(ValueChgEventArgs.E_REASON.VALUE, prevValue));
        }

        public bool IsMofdifyEventAllowed()
        {
            CBacProp parent = null;
            CBacObj obj = null;

            log.Warn("[CBacVal.cpp] CBacVal::IsMofdifyEventAllowed( ");

            // The modify event is suppressed only when a parent property is found and has
            // EnableModifiedEvent off; a detached value always fires.
            if (FetchParents(ref obj, ref parent) == true) // test if parent has EnableModifiedEvent
            {
                if (parent != null)
                {
                    if (parent.EnableModifiedEvent == false)
                    {
                        return (false);
                    }
                }
            }
            return (true);   // no parent or modify event allowed
        }

        /// <summary>
        /// just relays an event, making its parent become the new sender.
        /// </summary>
        public void RelayChangeEvent(Object obj, ValueChgEventArgs args)
        {
            // The incoming args are wrapped with obj as previous value, so listeners see this
            // value as the new sender.
            FireChangeEvent(new ValueChgEventArgs(ValueChgEventArgs.E_REASON.VALUE, obj, args));
        }

        /// <summary>
        /// in this case specifies wether it is neccessery to have a value for creating an object
        /// </summary>
        public bool IsOptional
        {
            get
            {
                return (isOptional);
            }
            internal set
            {
                isOptional = value;
            }
        }


        /// <summary>
        /// determines wether the value can be changed or not
        /// </summary>
        public bool IsConfigurable
        {
            get
            {
                return (isConfigurable);
            }
            internal set
            {
                isConfigurable = value;
            }
        }

        /// <summary>
        /// does adding childs to this class make sence ?
        /// </summary>
        public virtual Boolean IsExpandable
        {
            get { return (!isNotExpandable); }
        }

        /// <summary>
        /// is this a choice type ?
        /// </summary>
        public virtual Boolean IsChoice
        {
            get { return (false); }
        }

        public virtual Boolean IsCollection
        {
            get { return (false); }
        }

        public virtual Boolean IsEnumeration
        {
            get { return (false); }
        }

        public virtual Boolean IsBitString
        {
            get { return (false); }
        }

        /// <summary>
        /// get the type name of the value (e.g. 'Character String' or 'Unsigned order')
        /// </summary>
        public virtual string TypeName
        {
            get
            {
                return (CBacVal.GetTypeNameStatic(this.GetType()));
            }
        }

        public static string GetTypeNameStatic(Type type)
        {
            if (type != null)
            {
                HumanTypeNameAttribute hatt = null;

                try
                {
                    // Any reflection failure is treated like a missing attribute and yields
                    // "<Unknown>".
                    hatt =  (HumanTypeNameAttribute)Attribute.GetCustomAttribute(type, typeof(HumanTypeNameAttribute));
                }
                catch (Exception)
                {
                }

                if (hatt != null)
                    return (hatt.HumanName);
            }

            return ("<Unknown>");
        }

        #endregion

        #region BACSTAC embedd functions

        /// <summary>
        /// this is ment for BACSTAC-conform datetypes. BACSTAC_PROPERTY_CONTENTS struct (BACSTAC.h)
        /// can be mapped in order to get the desired type and pointer to data.
        /// the returned pointer may be passed on to e.g. BACSTAC_SetProp()
        /// as well as any old methods, wich are dealing with bacstac-conforms data type pointers 
        /// (mandentory for reverse engineering).
        /// </summary>
        public virtual unsafe tagBACSTAC_PROPERTY_CONTENTS* PropContents
        {
            get
            {
                log.Warn("[CBacVal.cpp] CBacVal::PropContents::get(void ");

                return null;
            }
            internal set
            {
                log.Warn("[CBacVal.cpp] CBacVal::PropContents::set(BACSTAC_PROPERTY_CONTENTS * contents");
            }
        }

        public unsafe IntPtr WrappedPropContents
        {
            get
            {
                // Null from the base PropContents gives IntPtr.Zero.
                return new IntPtr(PropContents);
            }
        }

        /// <summary>
        /// just frees the memory for the BACSTAC prop-contents-structure, but not its data.
        /// the memory, a pointer holds points to, wich is too be freed here, was allocated in e.g.
        /// "InitWithUnsigned" function, which had to have it's own mem-managemant.
        /// thus properly any memory allocated too store let's say integers should be freed via
        /// "FreeUnsignedProp". the created pointer is local, meaning it's valid just as long as the
        /// memwhich the pointer is pointing to exists.
        /// </summary>
        static public unsafe bool FreePropContents(IntPtr contPtr)
        {
            return (FreePropContents((tagBACSTAC_PROPERTY_CONTENTS*)contPtr.ToPointer()));
        }

        /// <summary>
        /// just frees the memory for the BACSTAC prop-contents-structure, but not its data.
        /// the memory, a pointer holds points to, wich is too be freed here, was allocated in e.g.
        /// "InitWithUnsigned" function, which had to have it's own mem-managemant.
        /// thus properly any memory allocated to store let's e.g. integers should be freed via
        /// "FreeUnsignedProp". the created pointer is local, meaning it's valid just as long as the
        /// memory which the pointer is pointing to exists.
        /// </summary>
        static public unsafe bool FreePropContents(tagBACSTAC_PROPERTY_CONTENTS* cont)
        {
            log.Warn("[CBacVal.cpp] CBacVal::FreePropContents(BACSTAC_PROPERTY_CONTENTS * cont");

            BACSTAC_DATA_TYPE bacType;

            // A null struct frees nothing and reports false; every other path reports what the
            // chosen free routine returns, and the generic path always true.
            if (cont == null)  
                return (false);
            // The first 4 bytes of the contents struct are read as the BACSTAC_DATA_TYPE tag, so
            // the type field must stay at offset 0 of tagBACSTAC_PROPERTY_CONTENTS for this
            // dispatch to pick the right free routine.
            bacType = (BACSTAC_DATA_TYPE)(*(int*)cont);

            switch (bacType)
            {
                case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_OCTET_STRING:
                    return (COctetStringBacVal.FreePropContents(cont));

                case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_CHAR_STRING: // Character Strings
                // The monitoring marker type is released the same way as a character string, so
                // both cases share one free routine.
                case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_MAX:  // just used for monitoring
                    return (CCharStringBacVal.FreePropContents(cont));

                case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_SPECIAL_EVENT: // Special Event
                    return (CBacSpecialEventBacVal.FreePropContents(cont));

                case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ACTION_LIST: // Action List
                    return (CActionListBacVal.FreePropContents(cont));

                case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_READ_ACCESS_SPEC:  // Read Access Specification
                    return (CReadAccessSpecBacVal.FreePropContents(cont));

                case BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ACTION_COMMAND: // Action
                    return (CActionCommandBacVal.FreePropContents(cont));


                default:
                    // Generic case: the 4 bytes at offset 4 are treated as a data pointer; when
                    // non-zero that block is deleted first, then the struct itself, so a type
                    // whose data has nested allocations needs its own case above or it is only
                    // freed one level deep.
                    if (cont->content != null) // if deriv. pointer is set, try to free mem
                        NativeHeap.delete(cont->content);
                    NativeHeap.delete(cont);
                    return (true);
            }
        }

        #endregion

        #region BACSTAC hybrid embed functions

        /// <summary>
        /// returns the BACSTAC_DATA_TYPE this CBacVal would be if it was mapped into
        /// BACSTAC_PROPERTY_CONTENTS-struct. this is exclusively used for faster mapping
        /// and memory managemant. so concentrate on faster data access
        /// this should be called from any inherited classes.
        /// //
        /// when overriding this (derived class), do not forget to change the parent-data-type
        /// e.g. CBacVal::CBacVal(BACSTAC_DATA_TYPE type,bool valid,bool _isExpandable)
        /// </summary>
        virtual public BACSTAC_DATA_TYPE BacStacType
        {
            get
            {
                log.Warn("[CBacVal.cpp] CBacVal::BacStacType::get(void ");

                return (bacType);
            }
        }

        /// <summary>
        /// overridden by derived class because of har-wired memory (useages)
        /// </summary>
        virtual public uint BacStacSize
        {
            get { log.Warn("[CBacVal.cpp] CBacVal::BacStacSize::get( "); return ((uint)CBacValFactory.SizeOfBacstacVal(this.bacType)); }
        }

        /// <summary>
        /// is this value valid (or set unneccessarily)
        /// this is used to check if a "string" and an "integer" share the same
        /// mem area but are not used together (in hand-crafted BACSTAC messages)
        /// by default (byline) every value is valid.
        /// when marking as invalid, the size in "mem-ptr" (BACSTAC_PROPERTY_CONTENTS) should be
        /// set to 0. (for the lock of clean code.)
        /// when marked invalid, the curImpl will not be destroyed.
        /// the BACSTAC_PROPERTY_CONTENTS structure will still point to the destroyed memory section !
        /// thus it has to be recreated when changing validity from off to on.
        /// note: for classes and primitives of which childs are distingushed by tags (BACSTAC_CHOICE)
        /// this affects the choice value. this means the kind of value a complex structure like
        /// an adress represents (hardware adress or network adress).
        /// a value is invalid if a child is invalid (home-made recursive AND)
        /// CAUTION: currently not used with bacnet-complex types (they are always set to valid, but
        /// some members my be marked be marked be invalid;
        /// 
        /// will not call OnChanged within differnet type is set or validity changed to false (markInvalid)
        /// !!!
        ///  now marks as valid again is the values are valid, thus if OnChagned had to be called
        /// you have to check IsValid being true, since setting the value is in this case valid (and
        /// will mark as valid as well)
        /// </summary>
        virtual public bool IsValid
        {
            get
            {
                log.Warn("[CBacVal.cpp] CBacVal::IsValid::get( ");

                // Validity is a recursive AND over the non-optional children only; an optional
                // child never makes its parent invalid, and a value with children ignores its own
                // isValid flag.
                bool allChildsValid = true;
                if (m_childs.Count > 0) // has childs!
                {
                    foreach (CBacVal item in m_childs)
                    {
                        // Stops scanning as soon as one mandatory child is found invalid.
                        if (allChildsValid == false)
                            break;

                        if (item.isOptional == false)
                        {
                            allChildsValid = (item.IsValid);
                        }
                    }
                    return (allChildsValid);
                }
                else
                    return (isValid);
            }
            internal set
            {
                log.Warn("[CBacVal.cpp] CBacVal::IsValid::set(bool validity");
                // Setting validity stores the flag here and pushes it down to every non-optional
                // child recursively, leaving optional children unchanged.
                isValid = value;

                foreach (CBacVal item in m_childs)
                {
                    if (item.isOptional != true)
                    {
                        item.IsValid = value;
                    }
                }
            }
        }

        /// <summary>
        /// to recursive call functions to get the base-data-type 
        /// of a value (thus it is generic and it beeing an inherited class doesn't matter)
        /// but beeing aware of strelight collection values ..
        /// </summary>
        virtual public bool CanSetValue(CBacVal val)
        {
            log.Warn("[CBacVal.cpp] CBacVal::CanSetValue(CBacVal ");

            // A null source can never be set.
            if (val == null)
                return (false);

            // Collections must additionally allow the same element type; apart from that, only
            // identical runtime types may be set.
            if ((val.GetType() == typeof(CCollectionBacVal)) && ((this.GetType() == typeof(CCollectionBacVal))))
            {
                if (((CCollectionBacVal)val).AllowedType != ((CCollectionBacVal)this).AllowedType)
                    return (false);
            }

            if (this.GetType() == val.GetType())
                return (true);
            else
                return (false);
        }

        virtual public int CompareTo(Object obj)
        {
            log.Warn("[CBacVal.cpp] CBacVal::CompareTo(Object ");

            // Any CBacVal (including subclasses) is accepted; other types and null throw.
            if (!(obj is CBacVal))
                throw new System.ArgumentException("object is not a CBacVal");

            // Orders by the BACSTAC type code of both values, so the ordering is consistent.
            return (((int)this.bacType).CompareTo((int)(obj as CBacVal).bacType));
        }
        #endregion

        #region string value access

        public override String ToString()
        {
            return ("<generic value>");
        }

        /// <summary>
        /// this function will add brackets arround strings when using collections!
        /// default value is ToString()
        /// </summary>
        virtual public string XMLValue
        {
            get
            {
                return (ToString());
            }
        }

        #endregion

        #region filter/export

        /// <summary>
        /// it is mostly used to separate data fields by commata (if the value is a string and if array of strings).
        /// for CSV
        /// </summary>
        virtual public string ExportToCSV()
        {
            return ("");
        }

        /// <summary>
        /// interpret the value from a csv string ..
        /// </summary>
        virtual public void ImportFromCSV(string str)
        {
            ;// empty virtual ..
        }

        /// <summary>
        /// export to xml..
        /// via xml_special_node_def "list"
        /// </summary>
        virtual public XmlNodeList XMLSerialize(XmlDocument doc)
        {
            XmlElement xnVal;  // new listnode
            XmlAttribute xnA;
            XmlAttribute xaT;
            XmlNode xnRoot;

            string rootName = "";
            // The namespace URI "list" marks this as the special list node; only its children are
            // returned, each an "n" element with type code "t" and value "v".
            xnRoot = doc.CreateNode(XmlNodeType.Element, rootName, "list", rootName);

            xnVal = doc.CreateElement("n");
            xaT = doc.CreateAttribute("t");
            // The type is written as the numeric BACSTAC type code, so renumbering that
            // enumeration breaks existing XML.
            xaT.Value = ((int)BacStacType).ToString();
            xnVal.Attributes.Append(xaT);

            xnA = doc.CreateAttribute("v");
            xnA.Value = this.XMLValue;
            xnVal.Attributes.Append(xnA);

            xnRoot.AppendChild(xnVal);
            return (xnRoot.ChildNodes);
        }
        #endregion

        #region  generic value masks (for work-states, pushed - display updates and sorting lists

        /// <summary>
        /// if this is true this values are monitored, and should be color-hilighted.
        /// if false, they are standard
        /// </summary>
        public bool MonitorUpdated
        {
            get
            {
                return (m_monitorUpdate);
            }
            set
            {
                // The monitor event fires only on an actual change, so repeated sets with the same
                // value do not cause redraws.
                if (m_monitorUpdate != value)
                {
                    m_monitorUpdate = value;
                    // Monitor changes are fired directly, not through IsMofdifyEventAllowed, so
                    // they are sent even when the property disables modified events.
                    FireChangeEvent(new ValueChgEventArgs(ValueChgEventArgs.E_REASON.MONITOR));
                }
            }
        }
        /// <summary>
        /// set to true when parsed
        /// </summary>
        public bool PersistenceReadDone
        {
            get
            {
                return (m_PersistenceReadDone);
            }
            set
            {
                m_PersistenceReadDone = value;
            }
        }

        #endregion

        /// <summary>
        /// fetchs the parent-object and -property of this value.
        /// </summary>
        /// <param name="obj">parent object</param>
        /// <param name="prop">parent property</param>
        public bool FetchParents(ref CBacObj obj, ref CBacProp prop)
        {
            log.Warn("[CBacVal.cpp] CBacVal::FetchParents(CBacObj ,BACnetModel::CBacProp ");

            CBacProp propParent;
            IBacElement basicParent;
            basicParent = this.Parent;
            if (basicParent == null)
            {
                return (false);
            }

            // Climbs past nested values to the first non-value ancestor, which is expected to be a
            // property; a null ancestor on the way yields false.
            while (basicParent.GetType().IsSubclassOf(typeof(CBacVal)) == true)
            {
                basicParent = ((CBacVal)basicParent).Parent;
                if (basicParent == null)
                {
                    return (false);
                }
            }

            // The assert fires only in debug builds; in release a non-property ancestor makes the
            // cast below throw.
            if ((basicParent.GetType() != typeof(CBacProp)) && (basicParent.GetType().IsSubclassOf(typeof(CBacProp)) == false))
                Debug.Assert(basicParent.GetType() == typeof(CBacProp));

            propParent = (CBacProp)basicParent;

            // prop is assigned before the object check, so on a false return prop may still be set
            // while obj is left unchanged.
            prop = propParent;

            if (propParent.Parent == null)
            {
                return (false);
            }
            // The property's parent is cast to CBacObj without a check.
            obj = prop.Parent;

            return (true);
        }

        /// <summary>
        /// get the enumerator for each child in m_childs ..
        /// </summary>
        /// <returns>IEnumerator of CBacVal</returns>
        virtual public IEnumerator<CBacVal> GetEnumerator()
        {
            return (m_childs.GetEnumerator());
        }

        /// <summary>
        /// 4int XML
        /// </summary>
        virtual public IEnumerator GetEnumeratorClone()
        {
            return (GetEnumerator());
        }

        #region IEnumerable Members

        /// <summary>
        /// gets an enumerator which iterates through all childVals
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            // Non-generic enumeration goes through GetEnumeratorClone so overrides of that method
            // also change foreach over IEnumerable.
            return (this.GetEnumeratorClone());
        }

        #endregion
        #region copy, clone, operator=

        /// <summary>
        /// will copy the value object, and every item contained in this value (recursive
        /// for collection and choice types, but just a reference to the property will be
        /// born for the new copy, thus the copy can be used anywhere but returns the same "real"
        /// content when reading. the pointer object BACSTAC_PROPERTY_CONTENTS init function
        /// may require allocate mem (for string, address or object-identifier value types)
        /// it will me allocated here.
        /// IMPORTANT: the item created will not point to any property in the tree.
        /// it will return bacnet-model of the default type (e.g. copying a CUnsignedBacVal will
        /// result in a CBacVal-object-ptr targeting to a Unsigned-Type)
        /// </summary>
        /// <returns>new copy</returns>
        public CBacVal Copy()
        {
            CBacVal copyVal;
            object[] args;
            args = new object[1];
            args[0] = this;

            copyVal = null;

            try
            {
                Type copyType;

                copyType = this.GetType();

                // Exact type matches only; a subclass of a listed type falls through to the
                // reflection branch.
                if (copyType == typeof(CStringBacVal))
                    copyVal = new CStringBacVal((CStringBacVal)this);
                else if (copyType == typeof(CBoolBacVal))
                    copyVal = new CBoolBacVal((CBoolBacVal)this);
                else if (copyType == typeof(CUnsignedBacVal))
                    copyVal = new CUnsignedBacVal((CUnsignedBacVal)this);
                else if ((copyType == typeof(CSignedBacVal)))
                    copyVal = new CSignedBacVal((CSignedBacVal)this);
                else if ((copyType == typeof(CEnumeratedBacVal)))
                    copyVal = new CEnumeratedBacVal((CEnumeratedBacVal)this);
                else if ((copyType == typeof(CCollectionBacVal)))
                    copyVal = new CCollectionBacVal((CCollectionBacVal)this);
                else if ((copyType == typeof(CAddressBacVal)))
                    copyVal = new CAddressBacVal((CAddressBacVal)this);
                else if ((copyType == typeof(CAddressBindingBacVal)))
                    copyVal = new CAddressBindingBacVal((CAddressBindingBacVal)this);
                else if ((copyType == typeof(CBacPeriodBacVal)))
                    copyVal = new CBacPeriodBacVal((CBacPeriodBacVal)this);
                else if ((copyType == typeof(CBacSpecialEventBacVal)))
                    copyVal = new CBacSpecialEventBacVal((CBacSpecialEventBacVal)this);
                else if ((copyType == typeof(CPropIdentifierBacVal)))
                    copyVal = new CPropIdentifierBacVal((CPropIdentifierBacVal)this);
                else if ((copyType == typeof(CDevObjPropRefBacVal)))
                    copyVal = new CDevObjPropRefBacVal((CDevObjPropRefBacVal)this);
                else if ((copyType == typeof(CStatusFlagsBacVal)))
                    copyVal = new CStatusFlagsBacVal((CStatusFlagsBacVal)this);
                else if ((copyType == typeof(CLimitEnableBacVal)))
                    copyVal = new CLimitEnableBacVal((CLimitEnableBacVal)this);
                else if ((copyType == typeof(CEventTransitionsBacVal)))
                    copyVal = new CEventTransitionsBacVal((CEventTransitionsBacVal)this);
                else if ((copyType == typeof(CReliabilityBacVal)))
                    copyVal = new CReliabilityBacVal((CReliabilityBacVal)this);
                else if ((copyType == typeof(CTypesSupportedBacVal)))
                    copyVal = new CTypesSupportedBacVal((CTypesSupportedBacVal)this);
                else if ((copyType == typeof(CServicesSupportedBacVal)))
                    copyVal = new CServicesSupportedBacVal((CServicesSupportedBacVal)this);
                else if ((copyType == typeof(CFileAccessMethBacVal)))
                    copyVal = new CFileAccessMethBacVal((CFileAccessMethBacVal)this);
                else if ((copyType == typeof(CRawBacVal)))
                    copyVal = new CRawBacVal((CRawBacVal)this);
                else if ((copyType == typeof(CClientCovBacVal)))
                    copyVal = new CClientCovBacVal((CClientCovBacVal)this);
                else if ((copyType == typeof(CPriorityBacVal)))
                    copyVal = new CPriorityBacVal((CPriorityBacVal)this);
                else if ((copyType == typeof(CEventStateBacVal)))
                    copyVal = new CEventStateBacVal((CEventStateBacVal)this);
                else if ((copyType == typeof(CLoggingTypeBacVal)))
                    copyVal = new CLoggingTypeBacVal((CLoggingTypeBacVal)this);
                else if ((copyType == typeof(CEngUnitBacVal)))
                    copyVal = new CEngUnitBacVal((CEngUnitBacVal)this);
                else if ((copyType == typeof(CNotifyTypeBacVal)))
                    copyVal = new CNotifyTypeBacVal((CNotifyTypeBacVal)this);
                else if ((copyType == typeof(CPolarityBacVal)))
                    copyVal = new CPolarityBacVal((CPolarityBacVal)this);
                else if ((copyType == typeof(CActionBacVal)))
                    copyVal = new CActionBacVal((CActionBacVal)this);
                else if ((copyType == typeof(CDaysOfWeekBacVal)))
                    copyVal = new CDaysOfWeekBacVal((CDaysOfWeekBacVal)this);
                else if ((copyType == typeof(CRecipientBacVal)))
                    copyVal = new CRecipientBacVal((CRecipientBacVal)this);
                else if ((copyType == typeof(CDestinationBacVal)))
                    copyVal = new CDestinationBacVal((CDestinationBacVal)this);
                else if ((copyType == typeof(CLogDatumBacVal)))
                    copyVal = new CLogDatumBacVal((CLogDatumBacVal)this);
                else if ((copyType == typeof(CLogRecordBacVal)))
                    copyVal = new CLogRecordBacVal((CLogRecordBacVal)this);
                else if ((copyType == typeof(CObjPropRefBacVal)))
                    copyVal = new CObjPropRefBacVal((CObjPropRefBacVal)this);
                else if ((copyType == typeof(CSegmentationBacVal)))
                    copyVal = new CSegmentationBacVal((CSegmentationBacVal)this);
                else if ((copyType == typeof(CDeviceStatusBacVal)))
                    copyVal = new CDeviceStatusBacVal((CDeviceStatusBacVal)this);
                else if ((copyType == typeof(CRecipientProcessBacVal)))
                    copyVal = new CRecipientProcessBacVal((CRecipientProcessBacVal)this);
                else if ((copyType == typeof(CCovSubscriptionBacVal)))
                    copyVal = new CCovSubscriptionBacVal((CCovSubscriptionBacVal)this);
                else if ((copyType == typeof(CActionCommandBacVal)))
                    copyVal = new CActionCommandBacVal((CActionCommandBacVal)this);
                else if ((copyType == typeof(CActionListBacVal)))
                    copyVal = new CActionListBacVal((CActionListBacVal)this);
                else if ((copyType == typeof(CDevObjRefBacVal)))
                    copyVal = new CDevObjRefBacVal((CDevObjRefBacVal)this);
                else if ((copyType == typeof(CPropertyRefBacVal)))
                    copyVal = new CPropertyRefBacVal((CPropertyRefBacVal)this);
                else if ((copyType == typeof(CReadAccessSpecBacVal)))
                    copyVal = new CReadAccessSpecBacVal((CReadAccessSpecBacVal)this);
                else if ((copyType == typeof(CErrorCodeBacVal)))
                    copyVal = new CErrorCodeBacVal((CErrorCodeBacVal)this);
                else if ((copyType == typeof(CErrorTypeBacVal)))
                    copyVal = new CErrorTypeBacVal((CErrorTypeBacVal)this);
                else if ((copyType == typeof(CReadResultBacVal)))
                    copyVal = new CReadResultBacVal((CReadResultBacVal)this);
                else if ((copyType == typeof(CReadResultItemBacVal)))
                    copyVal = new CReadResultItemBacVal((CReadResultItemBacVal)this);
                else if ((copyType == typeof(CReadAccessResultBacVal)))
                    copyVal = new CReadAccessResultBacVal((CReadAccessResultBacVal)this);
                else if ((copyType == typeof(CScaleBacVal)))
                    copyVal = new CScaleBacVal((CScaleBacVal)this);
                else if ((copyType == typeof(CPrescaleBacVal)))
                    copyVal = new CPrescaleBacVal((CPrescaleBacVal)this);
                else if ((copyType == typeof(CLifeSafetyModeBacVal)))
                    copyVal = new CLifeSafetyModeBacVal((CLifeSafetyModeBacVal)this);
                else if ((copyType == typeof(CLifeSafetyStateBacVal)))
                    copyVal = new CLifeSafetyStateBacVal((CLifeSafetyStateBacVal)this);
                else if ((copyType == typeof(CLifeSafetyOperationBacVal)))
                    copyVal = new CLifeSafetyOperationBacVal((CLifeSafetyOperationBacVal)this);
                else if ((copyType == typeof(CSilencedStateBacVal)))
                    copyVal = new CSilencedStateBacVal((CSilencedStateBacVal)this);
                else if ((copyType == typeof(CMaintainanceBacVal)))
                    copyVal = new CMaintainanceBacVal((CMaintainanceBacVal)this);
                else if ((copyType == typeof(CEventTypeBacVal)))
                    copyVal = new CEventTypeBacVal((CEventTypeBacVal)this);
                else if ((copyType == typeof(CEventParameterBacVal)))
                    copyVal = new CEventParameterBacVal((CEventParameterBacVal)this);
                else if ((copyType == typeof(COutOfRangeParamBacVal)))
                    copyVal = new COutOfRangeParamBacVal((COutOfRangeParamBacVal)this);
                else if ((copyType == typeof(CChangeOfStateParamBacVal)))
                    copyVal = new CChangeOfStateParamBacVal((CChangeOfStateParamBacVal)this);
                else if ((copyType == typeof(CBufReadyParamBacVal)))
                    copyVal = new CBufReadyParamBacVal((CBufReadyParamBacVal)this);
                else if ((copyType == typeof(CUrangeParamBacVal)))
                    copyVal = new CUrangeParamBacVal((CUrangeParamBacVal)this);
                else if ((copyType == typeof(CFloatingLimitParamBacVal)))
                    copyVal = new CFloatingLimitParamBacVal((CFloatingLimitParamBacVal)this);
                else if ((copyType == typeof(CCommandFailureParamBacVal)))
                    copyVal = new CCommandFailureParamBacVal((CCommandFailureParamBacVal)this);
                else if ((copyType == typeof(CReasonForHaltBacVal)))
                    copyVal = new CReasonForHaltBacVal((CReasonForHaltBacVal)this);
                else if ((copyType == typeof(CProgramChangedBacVal)))
                    copyVal = new CProgramChangedBacVal((CProgramChangedBacVal)this);
                else if ((copyType == typeof(CProgramStateBacVal)))
                    copyVal = new CProgramStateBacVal((CProgramStateBacVal)this);
                else if ((copyType == typeof(CPropertyStatesBacVal)))
                    copyVal = new CPropertyStatesBacVal((CPropertyStatesBacVal)this);
                else if ((copyType == typeof(CMessageStringBacVal)))
                    copyVal = new CMessageStringBacVal((CMessageStringBacVal)this);
                else if ((copyType == typeof(CLastRestartReasonBacVal)))
                    copyVal = new CLastRestartReasonBacVal((CLastRestartReasonBacVal)this);
                else
                    copyVal = (CBacVal)Activator.CreateInstance(copyType, args);

                 // GUI state is copied after construction because the copy constructors build the
                 // child list that CopyGuiState walks by position.
                 CopyGuiState(this, copyVal);
            }
            catch (Exception e)
            {
                // Any failure while copying is reported and swallowed; the caller then receives
                // null (or an incomplete copy if CopyGuiState threw).
                CComm.Msg(this, "CBacVal::Copy: Error while copying " + this.ToString() + ": " + e.Message);
            }
            return (copyVal);
        }



        /// <summary>
        /// copies none recursive members from the origin bval to it. (the subclass constructors
        /// shall copy the members and call this constructor afterwards.)
        /// set childs after constructor .. 
        /// </summary>
        /// <param name="bval"></param>
        internal CBacVal(CBacVal bval)
        {
            bacType = bval.bacType;
            isValid = bval.isValid;
            isNotExpandable = bval.isNotExpandable;
            isOptional = bval.isOptional;
            // A copy is always configurable and never monitored or persistence-read, whatever the
            // source held.
            isConfigurable = true;
            m_monitorUpdate = false;           // masked by any derived classes
            m_PersistenceReadDone = false;     // masked by derived classes

            log.Warn("[CBacVal.cpp] CBacVal::CBacVal(BACnetModel::CBacVal ");

            // Init must run in every constructor because it creates the child list; properties
            // like IsValid and CountChilds throw on a null list.
            Init();
            // The copy constructor copies GUI info of this level only; children and their GUI
            // state are set by the derived constructor and Copy.
            GuiInfo = bval.GuiInfo.Copy();
        }

        /// <summary>
        /// base constructor. all other constructors should at some point call this one to
        /// complete the constructing process.
        /// </summary>
        /// <param name="type">the description of the type of the data inside this class</param>
        /// <param name="valid">is the value up-to-date and valid</param>
        /// <param name="_isExpandable">should this value be expendable with more values (like lists or collections)</param>
        internal CBacVal(BACSTAC_DATA_TYPE type, bool valid, bool _isExpandable)
        {
            bacType = type;
            isValid = valid;
            // Despite the parameter name, the value is stored as isNotExpandable, so passing true
            // makes IsExpandable return false.
            isNotExpandable = _isExpandable;
            isOptional = false;      // masked by any derived classes
            isConfigurable = true;

            m_monitorUpdate = false;           // masked by any derived classes
            m_PersistenceReadDone = false;     // masked by derived classes

            log.Warn("[CBacVal.cpp] CBacVal::CBacVal(BACSTAC_DATA_TYPE type,bool valid,bool _isExpandable");

            Init();
        }

        /// <summary>
        /// constructurs for a value that is being expandable due to is value range (like strings
        /// or enums) and the value is not read from a BACnet-Device and ready to use, thus it is
        /// not valid.
        /// </summary>
        /// <param name="_isExpandable">should this value be expendable with more values (like lists or collections)</param>
        internal CBacVal(bool _isExpandable)
        {
            // -1 is the "no BACSTAC type" marker; CompareTo tests against the same marker.
            bacType = ((BACSTAC_DATA_TYPE)(-1));
            isValid = false;
            // Same inversion as above: true here means not expandable.
            isNotExpandable = _isExpandable;
            isOptional = false;   // masked by any derived classes
            isConfigurable = true;
            m_monitorUpdate = false;           // masked by any derived classes
            m_PersistenceReadDone = false;     // masked by derived classes

            log.Warn("[CBacVal.cpp] CBacVal::CBacVal(bool _isExpandable");

            Init();
        }
        #endregion

        #region low level non-BACnet behavior

        internal virtual void Set(Object obj)
        {
            Debug.Print("cannot set value in generic CBacVal");
            // The generic value holds no data, so setting is always an error here; derived types
            // must override.
            throw new SetValueException("cannot set value in generic CBacVal");
        }

        /// <summary>
        /// writes the value into  memory, Parameter has to be cast in case of using memcpy() !
        /// usually the memory is pointed to by PropContents->mem
        /// it is not used wihtin the project ..user supplied writing
        /// </summary>
        internal virtual unsafe bool WriteToLocation(void* location)
        {
            return (false);  // unknow value type or other data
        }

        /// <summary>
        /// if low-level memory mappin failed, do not use a value
        /// </summary>
        internal virtual void MarkInvalid()
        {
            // Goes through the IsValid setter, so all mandatory descendants are marked invalid
            // too.
            IsValid = false;
        }

        protected void AddChildVal(CBacVal val)
        {
            val.Parent = this;
            m_childs.Add(val);
        }

        protected void AddChildVal(CBacVal val, uint i)
        {
            // Parent is set before the null check, so a null val throws here rather than being
            // skipped.
            val.Parent = this;
            // An index at or past the end appends rather than placing at that slot, so a sparse
            // index ends up at Count, not at i.
            if (m_childs.Count <= (int)i)
            {
                if (val != null)
                    m_childs.Add(val); // dynamic resize -array
            }
            else
                m_childs[(int)i] = val;
        }

        protected void RemoveChildVal(CBacVal val)
        {
            // Detaches the parent link before removing; a val not in the list is still detached.
            val.Parent = null;
            m_childs.Remove(val);
        }

        protected void ClearChildVals()
        {
            // Cleared children keep their Parent link to this value.
            m_childs.Clear();
        }

        /// <summary>
        /// must be overridden to initialize a value, since a constructor can not call a
        /// overridden base constructor.
        /// </summary>
        protected virtual void Init()
        {
            log.Warn("[CBacVal.cpp] CBacVal::Init( ");
            // Overrides must call the base or otherwise create m_childs, since the constructor
            // only calls Init and the base fields depend on it.
            m_childs = new List<CBacVal>();
        }

        /// <summary>
        /// copies all GUI definitions (defaults, overwrites)  to another element 
        /// recursively, expecting that they share the same implementation
        /// </summary>
        /// <param name="orig"></param>
        /// <param name="copy"></param>
        private void CopyGuiState(CBacVal orig, CBacVal copy)
        {
            log.Warn("[CBacVal.cpp] CBacVal::CopyGuiState(CBacVal ,CBacVal ");

            copy.GuiInfo = orig.GuiInfo.Copy();
            foreach (CBacVal valChild in orig)
            {
                // Each child's GUI state goes to the child at the same position in the copy, so
                // the copy must already hold children in the same order as the original or the
                // index lookup fails.
                CopyGuiState(valChild, copy[valChild.GetChildPos()]);
            }
        }

        #endregion
        #region BACnet protocol things
        #endregion

        #region change events and types

        protected void raise_ValueChanged(object sender, ValueChgEventArgs args)
        {
            EventHandler<ValueChgEventArgs> handler = ValueChanged;
            if (handler != null)
            {
                handler(sender, args);
            }
        }

        /// <summary>
        /// Tells the listeners of this value and hands the change up: to the value this one is a
        /// part of, or to the property holding it.
        /// </summary>
        public void FireChangeEvent(ValueChgEventArgs args)
        {
            if (IsUpdateDisabled)
            {
                return;
            }
            raise_ValueChanged(this, args);
            IBacElement parent = Parent;
            if (parent is CBacVal)
            {
                ((CBacVal)parent).RelayChangeEvent(this, args);
            }
            else if (parent is CBacProp)
            {
                ((CBacProp)parent).OnValueChanged(this, args);
            }
        }

        /// <summary>The data type of the values of a kind of BACnet property.</summary>
        public static BACSTAC_DATA_TYPE GetBacType(EBacStac type)
        {
            return (BACSTAC_DATA_TYPE)(int)type;
        }

        /// <summary>
        /// Sets the value from native contents, typed by the object and property it belongs to:
        /// a collection takes one element per entry of the contents array.
        /// </summary>
        internal virtual unsafe void SetPropContWithType(tagBACSTAC_PROPERTY_CONTENTS* cont, E_OBJS objType, E_PROPS propId)
        {
            if (cont == null)
            {
                return;
            }
            if (this is CCollectionBacVal)
            {
                CCollectionBacVal coll = (CCollectionBacVal)this;
                tagBACSTAC_PROPERTY_CONTENTS* items = (tagBACSTAC_PROPERTY_CONTENTS*)cont->content;
                for (uint i = 0; items != null && i < cont->elements; i++)
                {
                    CBacVal item = CBacValFactory.CreateBacVal(&items[i]);
                    if (item != null)
                    {
                        coll.Add(item);
                    }
                }
            }
            else
            {
                PropContents = cont;
            }
        }

        #endregion
    }
}
