/*
 * Holds one property definition of a BACnet object type, read from a native property description.
 * It keeps the identifier, data type, size, element count, flags and group indices, plus native
 * default-value contents. The flag accessors decode bits of E_PROPERTY_FLAGS. ToBacProp turns the
 * definition into a CConfigBacProp. When given an instance number, it rebuilds instance-dependent
 * defaults (object name, notification class) from the native definitions. The instance owns
 * m_contents, and Dispose frees it on either path.
 */
using System;
using System.Runtime.InteropServices;
using log4net;

namespace BACnetModel
{
    public partial class CBacInfoProp : IComparable, IDisposable
    {
        public static ILog log = LogManager.GetLogger(typeof(CBacInfoProp));

        protected E_PROPS m_propertyID;
        protected BACSTAC_DATA_TYPE m_type;
        /// <summary>
        /// Size, element count, info and the three indices are each read from a single byte of the
        /// native definition, so they stay within 0 to 255.
        /// </summary>
        protected uint m_value_size;
        protected uint m_num_elements;
        protected E_PROPERTY_FLAGS m_flags;
        protected uint m_info;
        protected uint m_group_idx;
        protected uint m_subgroup_idx;
        protected uint m_alts_idx;

        /// <summary>
        /// Native default-value contents owned by this instance. FreeContents releases them on
        /// Dispose, and SetValue replaces the pointer held here.
        /// </summary>
        protected unsafe tagBACSTAC_PROPERTY_CONTENTS* m_contents;
        /// <summary>
        /// Same value as the uint.MaxValue sentinel that ToBacProp and GetDefaultValue treat as no
        /// instance number.
        /// </summary>
        protected static uint INVALID_INST_NR = uint.MaxValue;
        protected CBacInfoObj m_objReference;

        protected CBacInfoProp()
        {
        }

        /// <summary>
        /// Some bits overlap: PROP_READ_ONLY equals PROP_ACCESS_MASK, PROP_DFLT_READ_WRITE equals
        /// PROP_ACCESS_MOD_MASK, and PROP_DFLT_READ_ONLY and PROP_ACCESS_DEF_MASK set both access
        /// bits.
        /// </summary>
        [Flags]
        public enum E_PROPERTY_FLAGS : uint
        {
            PROP_ACCESS_MOD_MASK = 16384u,
            PROP_ACCESS_MASK = 32768u,
            PROP_ACCESS_DEF_MASK = 49152u,
            PROP_DFLT_READ_ONLY = 49152u,
            PROP_DFLT_READ_WRITE = 16384u,
            PROP_STORE_ON_CREATE = 16u,
            PROP_IS_PERSISTENT = 8u,
            PROP_COMMANDABLE = 1024u,
            PROP_FORCE_COMMANDABLE = 512u,
            PROP_IS_LIST = 128u,
            PROP_IS_ARRAY = 64u,
            PROP_VARIABLE_SIZED = 32u,
            PROP_DECOUPLE_APP_ON_OOS = 4u,
            PROP_NO_COV = 2u,
            PROP_READ_ONLY = 32768u,
            PROP_OPTIONAL = 1u
        }

        public CBacInfoProp(E_PROPS id)
        {
            log.Warn("[CBacInfo.cpp] CBacInfoProp::CBacInfoProp(E_PROPS id");
            this.m_propertyID = id;
        }

        public unsafe CBacInfoProp(bacdescr_prop_s* propdes, CBacInfoObj obj)
        {
            log.Warn("[CBacInfo.cpp] CBacInfoProp::CBacInfoProp(bacdescr_prop_t * prop_des,CBacInfoObj ");

            // A null description throws OblerioAppException before any pointer is read.
            if (propdes == null)
            {
                throw new OblerioAppException("Invalid property description");
            }

            // The definition sits at a fixed byte offset inside the description, and each field
            // below is read at a fixed offset from it, so these offsets must match the native
            // structure layout.
            bacdef_prop_s* bacdefProp = (bacdef_prop_s*)((byte*)propdes + 0x1C);

            this.m_propertyID = (E_PROPS) (*(int*) bacdefProp);
            this.m_type = (BACSTAC_DATA_TYPE) (*(int*)((byte*)bacdefProp + 0x4));
            this.m_value_size = *((byte*)bacdefProp + 0xC);
            this.m_num_elements = *((byte*)bacdefProp + 0xD);
            // Flags are read as a 16-bit value; every defined flag fits below 65536.
            this.m_flags = (E_PROPERTY_FLAGS)(*(ushort*)((byte*)bacdefProp + 0xE));
            this.m_info = *((byte*)bacdefProp + 0x10);
            this.m_group_idx = *((byte*)bacdefProp + 0x11);
            this.m_subgroup_idx = *((byte*)bacdefProp + 0x12);
            this.m_alts_idx = *((byte*)bacdefProp + 0x13);
            this.m_objReference = obj;

            // Passing uint.MaxValue keeps the plain default with no instance-specific
            // substitution, and the result becomes owned by this instance.
            this.m_contents = CBacInfoProp.GetDefaultValue(bacdefProp, obj, uint.MaxValue);
        }

        private unsafe void FreeContents()
        {
            Module1.free(m_contents);
            // Resetting to null means a repeated Dispose passes null to free rather than the
            // already-freed pointer.
            m_contents = null;
        }

        private void TraceDestruction()
        {
            log.Warn("[CBacInfo.cpp] CBacInfoProp::~CBacInfoProp( ");
        }

        public unsafe void* GetContentAsVoidPtr()
        {
            return m_contents;
        }

        public virtual unsafe CConfigBacProp ToBacProp(uint instNr)
        {
            bool copiedValue = false;
            tagBACSTAC_PROPERTY_CONTENTS* configValue;

            // A fresh default is needed only when an explicit instance number is given and the
            // property is instance-dependent (see ValueDependsOnInstNr). Otherwise the stored
            // contents are used as they are.
            if (instNr != uint.MaxValue && CBacInfoProp.ValueDependsOnInstNr(this))
            {
                // The instance keeps only copied fields, so the native definition is looked up
                // again to rebuild the default.
                bacdef_prop_s* pBacDefProp = this.RevertToBacdef();

                configValue = GetDefaultValue(pBacDefProp, this.m_objReference, instNr);

                // Marks that configValue was allocated here and must be freed before returning.
                copiedValue = true;
            }
            else
            {
                configValue = this.m_contents;
            }

            CBacVal val = CBacValFactory.CreateBacVal(m_objReference.ObjType, m_propertyID, configValue);
            CConfigBacProp bacProp = new CConfigBacProp(m_propertyID);

            if ((m_flags & E_PROPERTY_FLAGS.PROP_OPTIONAL) != 0)
            {
                bacProp.IsOptional = true;
            }
            bacProp.AccessReadOnly = IsReadOnly;

            // For the object name, the value is overwritten with the name
            // CBacObj.CreateDefaultName builds from the object type and instance number. Both
            // branches then store val.
            if (instNr != uint.MaxValue && m_propertyID == E_PROPS.PROP_OBJECT_NAME)
            {
                var objectName = CBacObj.CreateDefaultName(m_objReference.ObjType, instNr);
                val.Set(objectName);
                bacProp.Value = val;
            }
            else
            {
                bacProp.Value = val;
            }
            if (copiedValue)
            {
                // Freed only when it is a fresh copy. m_contents stays owned by this instance and
                // is not released here.
                Module1.free(configValue);
            }
            return bacProp;
        }

        public virtual CConfigBacProp ToBacProp()
        {
            return this.ToBacProp(uint.MaxValue);
        }

        public override string ToString()
        {
            var id = m_propertyID;
            string result = id.ToString() + ":" + " Datatype " + ((int)m_type).ToString() + "; Size: ";
            uint valSize = m_value_size;
            return result + valSize.ToString();
        }

        public unsafe void SetValue(CBacVal uVal)
        {
            // Dispose later frees whatever pointer this field holds, so the pointer taken from
            // uVal passes into this instance's ownership.
            m_contents = uVal.PropContents;
        }

        public E_PROPS PropertyID
        {
            get
            {
                return m_propertyID;
            }
        }

        public BACSTAC_DATA_TYPE Type
        {
            get
            {
                return m_type;
            }
        }

        public uint ValueSize
        {
            get
            {
                return m_value_size;
            }
        }

        public uint NumElements
        {
            get
            {
                return m_num_elements;
            }
        }

        public E_PROPERTY_FLAGS Flags
        {
            get
            {
                return m_flags;
            }
        }

        public uint Info
        {
            get
            {
                return m_info;
            }
        }

        public uint GroupIdx
        {
            get
            {
                return m_group_idx;
            }
        }

        public uint SubgroupIdx
        {
            get
            {
                return m_subgroup_idx;
            }
        }

        public uint AltsIdx
        {
            get
            {
                return m_alts_idx;
            }
        }

        public unsafe tagBACSTAC_PROPERTY_CONTENTS* Value
        {
            get
            {
                return m_contents;
            }
        }

        public virtual bool IsOptional
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                // Tests bit 1, PROP_OPTIONAL: flags 0x41 give true, 0x40 give false.
                return (byte)((ulong)((uint)m_flags & 1u)) != 0;
            }
        }

        public bool IsCollection
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                var flags = this.m_flags;

                bool isCollection = (flags & (E_PROPERTY_FLAGS.PROP_IS_LIST | E_PROPERTY_FLAGS.PROP_IS_ARRAY)) != 0;

                return isCollection;
            }
        }

        public bool IsArray
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                // Shifting right by 6 isolates bit 64, PROP_IS_ARRAY. A list-only property (bit
                // 128) gives false here even though IsCollection is true.
                return ((uint)m_flags >> 6 & 1u) != 0;
            }
        }

        public bool IsVariableSized
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return ((uint)m_flags >> 5 & 1u) != 0;
            }
        }

        public virtual bool IsReadOnly
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                log.Warn("[CBacInfo.cpp] CBacInfoProp::IsReadOnly::get( ");

                // Only the 32768 bit is tested: PROP_DFLT_READ_ONLY (49152) gives true,
                // PROP_DFLT_READ_WRITE (16384) gives false.
                return (m_flags & E_PROPERTY_FLAGS.PROP_ACCESS_MASK) == E_PROPERTY_FLAGS.PROP_ACCESS_MASK;
            }
        }

        public virtual bool IsAccessModeChangeable
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                log.Warn("[CBacInfo.cpp] CBacInfoProp::IsAccessModeChangeable::get( ");

                // Tests the 16384 bit, which both PROP_DFLT_READ_WRITE and PROP_DFLT_READ_ONLY
                // contain, so both give true.
                return (m_flags & E_PROPERTY_FLAGS.PROP_ACCESS_MOD_MASK) == E_PROPERTY_FLAGS.PROP_ACCESS_MOD_MASK;
            }
        }

        public CBacInfoObj ObjReference
        {
            get
            {
                return m_objReference;
            }
            internal set
            {
                m_objReference = value;
            }
        }

        public virtual int CompareTo(object obj)
        {
            // Orders ascending by property identifier. A null argument throws
            // NullReferenceException, and a non-CBacInfoProp argument throws InvalidCastException.
            E_PROPS propID1 = ((CBacInfoProp)obj).m_propertyID;
            E_PROPS propID2 = this.m_propertyID;

            if (propID2 < propID1)
            {
                return -1;
            }

            return propID2 > propID1 ? 1 : 0;
        }

        /// <summary>
        /// A new copy of the default value the definitions give the property, or null. For an
        /// instance number other than uint.MaxValue, the notification class of a notification
        /// class object is that number.
        /// </summary>
        protected static unsafe tagBACSTAC_PROPERTY_CONTENTS* GetDefaultValue(bacdef_prop_s* prop, CBacInfoObj obj, uint instNr)
        {
            tagBACSTAC_PROPERTY_CONTENTS* contents = Module1.bacdef_get_dflt(prop);
            // The null checks come before the write. The write happens only for the
            // notification-class property of a notification-class object with a real instance
            // number; for example, instNr 5 stores 5 as a uint in the contents.
            if (contents != null && contents->content != null && instNr != uint.MaxValue && obj != null
                && obj.ObjType == E_OBJS.NOTIFICATION_CLASS && (E_PROPS)prop->id == E_PROPS.PROP_NOTIFICATION_CLASS)
            {
                *(uint*)contents->content = instNr;
            }
            return contents;
        }

        /// <summary>
        /// The definition of this property in the BACnet definitions.
        /// </summary>
        protected unsafe bacdef_prop_s* RevertToBacdef()
        {
            // Searches the type's property table linearly by identifier. An unknown type or an
            // unlisted property yields null, and a match returns a pointer into the table rather
            // than a new allocation.
            bacdef_obj_s* obj = NwabacModule.bacdef_get_obj((BACSTAC_OBJECT_TYPE)m_objReference.ObjType);
            if (obj != null)
            {
                for (uint i = 0; i < obj->propCnt; i++)
                {
                    if ((E_PROPS)obj->props[i].propId == m_propertyID)
                    {
                        return &obj->props[i].def;
                    }
                }
            }
            return null;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        protected static bool ValueDependsOnInstNr(CBacInfoProp prop)
        {
            log.Warn("[CBacInfo.cpp] CBacInfoProp::ValueDependsOnInstNr(BACnetModel::CBacInfoProp ");

            bool dependsOnInstNr = false;
            E_PROPS id = prop.m_propertyID;

            // True for the object name of any type, and for the notification-class property only
            // on notification-class objects; anything else is false. The object reference is
            // dereferenced only when the id is not the object name.
            if(id != E_PROPS.PROP_OBJECT_NAME)
            {
                if (prop.m_objReference.ObjType != E_OBJS.NOTIFICATION_CLASS || id != E_PROPS.PROP_NOTIFICATION_CLASS)
                {
                    return dependsOnInstNr;
                }
                dependsOnInstNr = true;
            }
            else
            {
                dependsOnInstNr = true;
            }

            return dependsOnInstNr;
        }

        /// <summary>
        /// Contents are freed on both paths. The true path also traces.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool b)
        {
            if (b)
            {
                log.Warn("[CBacInfo.cpp] CBacInfoProp::~CBacInfoProp( ");
                FreeContents();
            }
            else
            {
                FreeContents();
            }
        }

        public void Dispose()
        {
            // Dispose(true) frees the contents, and SuppressFinalize then tells the runtime not to
            // finalize this instance.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

    }
}
