/*
 * Holds an ordered list of child values that must all be of one exact type, allowedType, and
 * serves as either a growable list or a fixed-length array. The size field sets the mode: -1 lets
 * the list grow and shrink, while 0 or more fixes the length, blocks Add and Remove, and makes
 * Size report that number. Children are created, copied or reconciled through the base class's
 * m_childs, AddChildVal and RemoveChildVal, and Add checks mode and type first. Values round-trip
 * through CSV as child exports joined by '|', and XMLSerialize gathers the first node of each
 * valid child.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using log4net;

namespace BACnetModel
{
    [HumanTypeName("Collection")]
    public class CCollectionBacVal : CBacVal
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(CCollectionBacVal));
        

        /// <summary>
        /// Negative for a growable list; otherwise the fixed element count that Size reports.
        /// </summary>
        private int size;
        /// <summary>
        /// Marks a growable list as an array for IsArray and TypeName; a fixed size counts as an
        /// array in any case.
        /// </summary>
        private bool isArray;
        /// <summary>
        /// Exact type every child must have; Add compares types for equality, so subclasses of this
        /// type are refused.
        /// </summary>
        private Type allowedType = typeof(CBacVal);

        /// <summary>
        /// Deep copy: each child of val is duplicated with Copy and added through Add, then the
        /// mode fields are taken over, so a fixed source yields a fixed copy.
        /// </summary>
        public CCollectionBacVal(CCollectionBacVal val) : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_INVALID,true,false)
        {
            log.Warn("[CBacVal.cpp] CCollectionBacVal::CCollectionBacVal(BACnetModel::CCollectionBacVal ");
            this.allowedType = val.allowedType;
            foreach (CBacVal cval in val)
            {
                Add(cval.Copy());
            }

            this.isArray = val.isArray;
            this.size = val.size;
        }

        public CCollectionBacVal(Type _allowedType,
            bool _isArray) : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_INVALID, true, false)
        {
            allowedType = _allowedType;
            isArray = _isArray;
            log.Warn("[CBacVal.cpp] CCollectionBacVal::CCollectionBacVal(Type ,bool _isArray");
        }

        /// <summary>
        /// Builds a fixed array of size default instances of _allowedType, each made through
        /// Activator with its parameterless constructor. The field is set first, which makes
        /// IsFixed true, so the children go through AddChildVal instead of Add, which would refuse
        /// them. Example: size 3 gives three new children and Size 3; size 0 or less gives an empty
        /// growable list.
        /// </summary>
        public CCollectionBacVal(Type _allowedType,
            int size) : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_INVALID, true, false)
        {
            allowedType = _allowedType;
            log.Warn("[CBacVal.cpp] CCollectionBacVal::CCollectionBacVal(Type ,(int) size");
            if (size > 0)
            {
                this.size = size;
                // From here on the parameter, not the field, serves as the countdown.
                --size;
                if (size >= 0)
                {
                    do
                    {
                        AddChildVal(((CBacVal)Activator.CreateInstance(allowedType)));
                        --size;
                    }
                    while (size >= 0);
                }
            }
            else
            {
                this.size = -1;
            }
        }

        public CCollectionBacVal(Type _allowedType) : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_INVALID, true, false)
        {
            allowedType = _allowedType;
            log.Warn("[CBacVal.cpp] CCollectionBacVal::CCollectionBacVal(Type ");
            this.size = -1;
        }

        public CCollectionBacVal() : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_INVALID, true, false)
        {
            log.Warn("[CBacVal.cpp] CCollectionBacVal::CCollectionBacVal( ");
            this.size = -1;
        }

        public override bool IsCollection
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// A fixed collection reports its stored length; a growable one reports the current child
        /// count.
        /// </summary>
        public virtual int Size
        {
            get
            {
                return this.IsFixed ? this.size : this.m_childs.Count;
            }
        }

        public Type AllowedType
        {
            get
            {
                return allowedType;
            }
            set
            {
                log.Warn("[CBacVal.cpp] CCollectionBacVal::AllowedType::set(Type ");
                allowedType = value;
            }
        }

        /// <summary>
        /// Setting true freezes the length at the current child count; setting false makes the
        /// collection growable again.
        /// </summary>
        public virtual Boolean IsFixed { 
            get
            {
                return ((this.size < 0) ? false : true);
            }
            set {
                if (value)
                {
                    this.size = this.m_childs.Count;
                }
                else
                {
                    this.size = -1;
                }
            }
        }

        public override Boolean IsExpandable
        {
            get
            {
                return ((this.m_childs.Count > 0) ? 1 : 0) != 0;
            }
        }

        /// <summary>
        /// True for any fixed collection, and otherwise only when the array flag was given.
        /// </summary>
        public bool IsArray
        {
            get
            {
                if (size >= 0)
                    return true;
                return isArray;
            }
        }

        /// <summary>
        /// Makes this collection match cval. Mode and type are taken over, existing children are
        /// updated pairwise through their own Set, extra source children are appended as copies,
        /// and extra local children are dropped from the end. Example: 3 local and 5 source
        /// children give 3 updates and 2 copies; 5 local and 2 source give 2 updates and 3
        /// removals. This works on a fixed collection too, because AddChildVal and RemoveChildVal
        /// skip the checks in Add and Remove.
        /// </summary>
        public virtual void Set(CCollectionBacVal cval)
        {
            log.Warn("[CBacVal.cpp] CCollectionBacVal::Set(CCollectionBacVal ");
            // Updates stay suspended for the whole reconciliation, and a single VALUE event with
            // no old value follows ResumeUpdate.
            SuspendUpdate();
            size = cval.size;
            isArray = cval.isArray;
            allowedType = cval.allowedType;
            
            int i = 0;
            if (0 < m_childs.Count)
            {
                while (i < cval.m_childs.Count)
                {
                    m_childs[i].Set(cval.m_childs[i]);
                    i++;
                    if (i >= m_childs.Count)
                    {
                        break;
                    }
                }
            }
            if (i < cval.m_childs.Count)
            {
                do
                {
                    AddChildVal(cval.m_childs[i].Copy());
                    i++;
                }
                while (i < cval.m_childs.Count);
            }
            if (m_childs.Count > cval.m_childs.Count)
            {
                do
                {
                    RemoveChildVal(m_childs[(m_childs.Count - 1)]);
                }
                while (m_childs.Count > cval.m_childs.Count);
            }
            ResumeUpdate();
            if (IsMofdifyEventAllowed())
                FireChangeEvent(new ValueChgEventArgs(ValueChgEventArgs.E_REASON.VALUE, null));
        }

        /// <summary>
        /// Accepts a CCollectionBacVal or a direct subclass, which is copied through
        /// Set(CCollectionBacVal). It also accepts one element of exactly allowedType, which
        /// replaces the contents of a growable list; in a fixed collection Add refuses that
        /// element. Any other type is ignored without error.
        /// </summary>
        internal override void Set(Object obj)
        {
            log.Warn("[CBacVal.cpp] CCollectionBacVal::Set(Object ");
            Type type = obj.GetType();
            if (typeof(CCollectionBacVal) == type || typeof(CCollectionBacVal) == type.BaseType)
            {
                Set((CCollectionBacVal)obj);
            }
            else if (allowedType == type)
            {
                if (!IsFixed)
                {
                    m_childs.Clear();
                }
                Add((CBacVal)obj);
            }
        }

        /// <summary>
        /// Appends one child, after refusing a fixed collection and any value whose runtime type
        /// differs from allowedType; a null allowedType admits any type. Each call fires its own
        /// ADDCHILD event.
        /// </summary>
        public void Add(CBacVal bval)
        {
            log.Warn("[CBacVal.cpp] CCollectionBacVal::Add(CBacVal ");
            if (IsFixed)
            {
                throw new OblerioAppException("Cannot add to fixed collection");
            }
            if (allowedType != null && bval.GetType() != allowedType)
            {
                throw new OblerioInvalidValueException("Cannot add Type " + bval.GetType() + "\nOnly " + allowedType + " can be added.");
            }
            AddChildVal(bval);
            FireChangeEvent(new ValueChgEventArgs(ValueChgEventArgs.E_REASON.ADDCHILD));
        }

        /// <summary>
        /// Adds each value through Add inside a suspended update. The finally block resumes updates
        /// and fires one more ADDCHILD even when an Add throws partway, and the values added before
        /// it stay in place.
        /// </summary>
        public void AddRange(System.Collections.Generic.IEnumerable<CBacVal> bvals)
        {
            log.Warn("[CBacVal.cpp] CCollectionBacVal::AddRange(Collections::Generic::IEnumerable<CBacVal^> ");
            SuspendUpdate();
            try
            {
                using (System.Collections.Generic.IEnumerator<CBacVal> enumerator = bvals.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        CBacVal bval = enumerator.Current;
                        Add(bval);
                    }
                }
            }
            finally
            {
                ResumeUpdate();
                FireChangeEvent(new ValueChgEventArgs(ValueChgEventArgs.E_REASON.ADDCHILD));
            }
        }

        /// <summary>
        /// Works like the other overload, but elements that are not CBacVal are skipped instead of
        /// refused.
        /// </summary>
        public void AddRange(System.Collections.Generic.IEnumerable<IBacElement> iels)
        {
            log.Warn("[CBacVal.cpp] CCollectionBacVal::AddRange(Collections::Generic::IEnumerable<IBacElement^> ");
            SuspendUpdate();
            try
            {
                using (System.Collections.Generic.IEnumerator<IBacElement> enumerator = iels.GetEnumerator())
                {

                    while (enumerator.MoveNext())
                    {
                        IBacElement item = enumerator.Current;
                        if (BMTools.IsType(item, typeof(CBacVal)))
                        {
                            CBacVal valToAdd = (CBacVal)item;
                            Add(valToAdd);
                        }
                    }
                }
            }
            finally
            {
                ResumeUpdate();
                FireChangeEvent(new ValueChgEventArgs(ValueChgEventArgs.E_REASON.ADDCHILD));
            }
        }

        /// <summary>
        /// Clears the parent link of bval before removing it, whether or not it was a child. It
        /// fires REMCHILD even when nothing was removed; the result tells whether bval was found.
        /// </summary>
        public bool Remove(CBacVal bval)
        {
            log.Warn("[CBacVal.cpp] CCollectionBacVal::Remove(CBacVal ");
            if (IsFixed)
            {
                throw new OblerioAppException("Cannot remove from fixed collection");
            }
            bval.Parent = null;
            bool ret = m_childs.Remove(bval);
            FireChangeEvent(new ValueChgEventArgs(ValueChgEventArgs.E_REASON.REMCHILD));
            return ret;
        }

        /// <summary>
        /// The setter requires the exact allowedType and a position from 0 to the child count
        /// inclusive before handing off to the base indexer.
        /// </summary>
        public CBacVal this[int pos] { 
            get { return base[pos]; }
            set {
                log.Warn("[CBacVal.cpp] CCollectionBacVal::Item::set((int)%d,CBacVal ,pos");
                if (value.GetType() != allowedType)
                    throw new SetValueException("Type " + value.TypeName + " not allowed");
                if (pos < 0 || pos > this.m_childs.Count)
                    throw new SetValueException("Position out of range.");
                base[pos] = value;
            }
        }

        /// <summary>
        /// With a type name T, five children give "T {1...5}", one gives "T {1}" and none gives "T
        /// {}"; a fixed collection uses its stored size instead of the child count.
        /// </summary>
        public override String ToString()
        {
            if (Size > 1)
                return GetTypeNameStatic(allowedType) + " {1..." + Size + "}";
            else if (Size == 1)
                return GetTypeNameStatic(allowedType) + " {1}";
            else
                return GetTypeNameStatic(allowedType) + " {}";
        }

        public override String ExportToCSV()
        {
            String s = "";
            int i = 0;
            if (0 < m_childs.Count)
            {
                do
                {
                    String str2 = m_childs[i].ExportToCSV();
                    // Every child after the first is preceded by a separator, even an empty
                    // export, so ImportFromCSV finds each child's field at its index.
                    if (i > 0)
                    {
                        s += "|";
                    }
                    if (str2.Length > 0)
                    {
                        s += str2;
                    }
                    i++;
                }
                while (i < m_childs.Count);
            }
            return s;
        }

        /// <summary>
        /// Splits at '|' and gives field i to child i after collapsing "{{" to "{", so the split
        /// must yield at least as many fields as there are children. Extra fields are ignored, and
        /// no children are added or removed. Example: "a||c" over three children gives them "a", ""
        /// and "c".
        /// </summary>
        public override void ImportFromCSV(string str)
        {
            log.Warn("[CBacVal.cpp] CCollectionBacVal::ImportFromCSV(String ");
            int i;
            string[] strArray;
            char[] separator = new char[] { '|' };
            strArray = str.Split(separator);
            i = 0;
            if (0 < m_childs.Count)
            {
                do
                {
                    CBacVal bacval = m_childs[i];
                    if (bacval != null)
                    {
                        strArray[i] = strArray[i].Replace("{{", "{");
                        bacval.ImportFromCSV(strArray[i]);
                    }
                    i++;
                }
                while (i < m_childs.Count);
            }
        }

        /// <summary>
        /// Shows "List" only for a growable collection without the array flag, otherwise "Array".
        /// </summary>
        public override String TypeName
        {
            get
            {
                return ((size < 0 && !isArray)?"List": "Array") + ": " + GetTypeNameStatic(allowedType);
            }
        }

        /// <summary>
        /// Has no effect on a fixed collection and fires no change event.
        /// </summary>
        public void ClearList()
        {
            if (!IsFixed)
                m_childs.Clear();
        }

		/// <summary>
		/// A null value is refused; a value of exactly allowedType is accepted only while the
		/// collection can grow; other types fall through to the base rule.
		/// </summary>
		public override bool CanSetValue(CBacVal val) {
			log.Warn("[CBacVal.cpp] CCollectionBacVal::CanSetValue(CBacVal ");
			if (val == null)
				return false;
			if (val.GetType() == allowedType)
				return !IsFixed;
			return base.CanSetValue(val);
		}

        /// <summary>
        /// Builds the child nodes under a temporary list element owned by doc and returns that
        /// element's ChildNodes. Invalid children and children whose serialization is empty are
        /// left out, and only the first node of each child's result is kept.
        /// </summary>
        public override XmlNodeList XMLSerialize(XmlDocument doc)
        {
            XmlNode returnNode = doc.CreateNode(XmlNodeType.Element, "", "list", "");
            
            foreach (CBacVal bval in m_childs)
            {
                if (bval.IsValid)
                {
                    XmlNodeList nlist = bval.XMLSerialize(doc);
                    if (nlist != null && nlist.Count>0)
                        returnNode.AppendChild(nlist[0]);
                }
            }
            return returnNode.ChildNodes;
        }

        /// <summary>
        /// Only a setter is defined; it passes the contents on with E_OBJS.MAX_ID and
        /// E_PROPS.MAX_ID as the object and property arguments.
        /// </summary>
        public override unsafe tagBACSTAC_PROPERTY_CONTENTS* PropContents
        {
            internal set
            {
                log.Warn("[CBacVal.cpp] CCollectionBacVal::PropContents::set(BACSTAC_PROPERTY_CONTENTS * cont");
                SetPropContWithType(value, E_OBJS.MAX_ID, E_PROPS.MAX_ID);
            }
        }

        /// <summary>
        /// Appends anz new default children of allowedType through Add and returns true, or returns
        /// false at once when the collection is fixed. An anz of 0 or less adds nothing and returns
        /// true. When anything was inserted, one ADDCHILD event follows ResumeUpdate, in addition
        /// to those that Add fires.
        /// </summary>
        internal bool InsertNew(int anz)
        {
            log.Warn("[CBacVal.cpp] CCollectionBacVal::InsertNew((int),anz");
            SuspendUpdate();
            bool ret = true;
            int insertCnt = 0;
            if (anz > 0)
            {
            
                CBacVal cVal;
                int i = 0;
                do
                {
                    
                    if (IsFixed)
                    {
                        cVal = null;
                    }
                    else
                    {
                        CBacVal childVal = (CBacVal)(Activator.CreateInstance(this.allowedType));
                        if (childVal != null)
                        {
                            this.Add(childVal);
                        }
                        cVal = childVal;
                    }
                    if (cVal == null)
                    {
                        ret = false;
                        break;
                    }
                    ++insertCnt;
                    
                i += 1;
                }
                while (i < anz);
            }
            ResumeUpdate();
            if (insertCnt > 0)
                FireChangeEvent(new ValueChgEventArgs(ValueChgEventArgs.E_REASON.ADDCHILD));
		    return ret;
        }

        /// <summary>
        /// Appends and returns one new default child, or returns null for a fixed collection.
        /// </summary>
        internal CBacVal InsertNew()
        {
            if ( IsFixed ) {
                return null;
            } else {
                CBacVal childVal = (CBacVal)(Activator.CreateInstance(this.allowedType));
                if ( childVal != null ) {
                    this.Add(childVal);
                }
                return childVal;
            }
        }

        /// <summary>
        /// Calls the base Init and then resets size to -1, so the collection becomes growable.
        /// </summary>
        protected override void Init()
        {
            log.Warn("[CBacVal.cpp] CCollectionBacVal::Init( ");
            base.Init();
            size = -1;
        }
    }
}
