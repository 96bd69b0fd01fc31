/*
 * Holds one client mapping that links a local value, either a local BACnet property reference or a
 * SymXml variable reference, to a property on a remote device. It also carries the read/write
 * direction, subscription, notification, polling, writing and priority settings. Every constructor
 * starts from Reset, and the public setters refuse to add one local kind when the other is already
 * set. The reference getters resolve stored identifiers lazily against the parent device, its
 * SymXml info or the network pools. Maps are stored in XML either singly as a "c" element or
 * grouped as an "m" element with "f" children, and CompareTo orders maps so that maps with equal
 * settings sort together.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.XPath;

namespace BACnetModel
{
    /// <summary>
    /// Base model for configuration client mapping
    /// </summary>
    public class CClientMap : CBacElement<CClientMap, CConfigBacDev>, IOblerioXMLConfig, IComparable
    {
        /// <summary>
        /// Read or write direction. CompareTo sorts reading maps before writing maps, and both XML
        /// forms store it as its integer in attribute "t".
        /// </summary>
        private E_TYPE m_type;

        /// <summary>
        /// Whether the data flow is solicited. XML stores it inverted, and a single-form map that
        /// is not solicited is read back without needing a remote reference.
        /// </summary>
        private bool m_solicited;

        /// <summary>
        /// Change-of-value subscription preference. It is written to "s" only when it differs from
        /// DefaultSubscriptionPreference, and it is clamped to 0..2 when read.
        /// </summary>
        private E_SUBSCRIPT_PREF m_subscriptionPref;

        /// <summary>
        /// Confirmed notification flag. It is written as "f"="1" only when true, so a missing "f"
        /// reads back as false.
        /// </summary>
        private bool m_confirmedNotification;

        /// <summary>
        /// Expiry time, 120 after Reset. It is written to "x" only when it differs from 120, and it
        /// is read back through UInt16.Parse, which accepts 0..65535.
        /// </summary>
        private uint m_expiryTime;

        /// <summary>
        /// Polling cycle, 3 after Reset. A group node keeps only the smallest cycle of its maps, so
        /// each grouped map reads back with that minimum.
        /// </summary>
        private uint m_cycleForPolling;

        /// <summary>
        /// Writing cycle, 0 after Reset; it is written to "w" only when nonzero.
        /// </summary>
        private uint m_cycleForWriting;

        /// <summary>
        /// Change-of-value increment. It is written to "i" with en-US formatting and read back with
        /// the invariant culture, and both use a dot as decimal separator.
        /// </summary>
        private float m_incrementOfValue;

        /// <summary>
        /// Write priority, 16 after Reset. XML stores priority minus one in hex, so 8 is written as
        /// "7"; reading caps the parsed value at 15 and adds one, which gives 1..16.
        /// </summary>
        private byte m_priority;

        /// <summary>
        /// Static defaults, assigned in the static constructor. Reset reads only DefaultType,
        /// DefaultSubscriptionPreference and DefaultIncrementOfValue from these fields and uses
        /// equal literals for the rest. XMLSerialize compares expiry, polling cycle, priority and
        /// writing cycle with literals. Changing one of those fields alone therefore changes
        /// neither Reset nor which attributes are written.
        /// </summary>
        public static E_TYPE DefaultType;

        public static bool DefaultSolicited;

        public static E_SUBSCRIPT_PREF DefaultSubscriptionPreference;

        public static bool DefaultConfirmedNotification;

        /// <summary>
        /// In this class, read only by XMLDeserializeGroup; XMLDeserialize falls back to the
        /// literal 120.
        /// </summary>
        public static uint DefaultExpiryTime;

        public static uint DefaultCycleForPolling;

        public static float DefaultIncrementOfValue;

        /// <summary>
        /// Read by both deserializers when no priority is stored; Reset uses the literal 16.
        /// </summary>
        public static byte DefaultPriority;

        public static uint DefaultCycleForWriting;

        public static bool DefaultReadPropertyMultiple;

        /// <summary>
        /// Shared logger. Many members, including Reset and most constructors, write a Warn entry
        /// on every call.
        /// </summary>
        public static log4net.ILog log;

        /// <summary>
        /// A flag that indicates not editable
        /// </summary>
        protected bool m_bReadOnly;

        /// <summary>
        /// The object's representing datapoint
        /// </summary>
        protected CBacProp m_localProp;

        /// <summary>
        /// The type of the mapping (local property or point)
        /// </summary>
        protected E_LOCAL_MAPPING m_localMappingType;

        /// <summary>
        /// The datapoint reference from this mapping
        /// </summary>
        protected BACnetModel.SymXml.CSymRef m_localVar;

        /// <summary>
        /// An IDBMS reference (datapoint id)
        /// </summary>
        protected CDevObjPropRefBacVal m_RemotePropRef;

        /// <summary>
        /// The reference to the local Bacnet property
        /// </summary>
        protected CObjPropRefBacVal m_LocalPropRef;

        /// <summary>
        /// Could Property Multiple be used(supported by remote device)
        /// </summary>
        protected bool m_ReadPropMultiple;

        /// <summary>
        /// Value could be wrote/read in one Bacnet-call
        /// </summary>
        protected bool m_propMultiple;

        /// <summary>
        /// GroupString of values that could be wrote/read in one call
        /// </summary>
        protected string m_groupString;

        /// <summary>
        /// Initializes the default values and the logger
        /// </summary>
        static CClientMap()
        {
            // Runs once before the type is first used, so the defaults and the logger are ready
            // before any constructor calls Reset, which logs and reads some of these fields.
            DefaultReadPropertyMultiple = false;
            DefaultCycleForWriting = 0;
            DefaultPriority = 16;
            DefaultCycleForPolling = 3;
            DefaultExpiryTime = 120;
            DefaultConfirmedNotification = false;
            DefaultSolicited = true;
            DefaultType = E_TYPE.TYPE_WRITING;
            DefaultSubscriptionPreference = E_SUBSCRIPT_PREF.TRY_USE_COV;
            DefaultIncrementOfValue = 0f;
            log = log4net.LogManager.GetLogger(typeof(CClientMap));
        }

        /// <summary>
        /// Constructor with copying
        /// </summary>
        /// <param name="map">The original CClientMap object</param>
        public CClientMap(CClientMap map)
        {
            // Starts from Reset so that the mapping type is EMPTY, which the SymRef setter below
            // requires.
            log.Warn("[ClientMap.cpp] CClientMap::CClientMap(BACnetModel::CClientMap ");
            this.Reset();
            this.m_type = map.m_type;
            this.m_solicited = map.m_solicited;
            // A local property reference takes precedence. The SymXml reference is used only when
            // the source has no local property reference, and a source with neither is rejected.
            if (map.m_LocalPropRef != null)
            {
                this.m_LocalPropRef = new CObjPropRefBacVal(map.m_LocalPropRef);
            }
            else
            {
                if (map.m_localVar == null)
                {
                    throw new OblerioAppException("Invalid clientmapping");
                }
                BACnetModel.SymXml.CSymRef variable = map.m_localVar;
                string symRef;
                if (variable != null)
                {
                    symRef = variable.ToString();
                }
                else
                {
                    symRef = "";
                }
                // The SymRef setter parses a new CSymRef from the string and marks the map
                // SYM_VAR; the next step then copies the source's mapping type over it.
                this.SymRef = symRef;
            }
            this.m_localMappingType = map.m_localMappingType;
            this.m_RemotePropRef = new CDevObjPropRefBacVal(map.m_RemotePropRef);
            this.m_subscriptionPref = map.m_subscriptionPref;
            this.m_confirmedNotification = map.m_confirmedNotification;
            this.m_expiryTime = map.m_expiryTime;
            this.m_cycleForPolling = map.m_cycleForPolling;
            float increment = map.m_incrementOfValue;
            this.m_incrementOfValue = increment;
            this.m_priority = map.m_priority;
            this.m_cycleForWriting = map.m_cycleForWriting;
            // m_localProp, PropertyMultiple and GroupString are not copied and keep their Reset
            // values, so the copy looks its local property up again on first use and has no group.
            this.m_ReadPropMultiple = map.m_ReadPropMultiple;
        }

        /// <summary>
        /// Constructor without copying
        /// </summary>
        public CClientMap()
        {
            // Leaves the map EMPTY with no references; both deserializers start from this and then
            // fill in the fields.
            log.Warn("[ClientMap.cpp] CClientMap::CClientMap( ");
            this.Reset();
        }

        /// <summary>
        /// Constructor with SymVar and Remote Bacnet property
        /// </summary>
        /// <param name="dcom">The SymVar mapping</param>
        /// <param name="rProp">The remote Bacnet property</param>
        public CClientMap(BACnetModel.SymXml.CSymVar dcom, CBacProp rProp)
        {
            // Reset clears both local references first, so the SymVar setter cannot hit its
            // local-property check. The remote side is then taken from rProp.
            this.Reset();
            this.SymVar = dcom;
            this.RemoteReference = rProp;
            this.m_localMappingType = E_LOCAL_MAPPING.SYM_VAR;
        }

        /// <summary>
        /// Constructor with local Bacnet property and remote Bacnet property
        /// </summary>
        /// <param name="lProp">The local Bacnet property</param>
        /// <param name="rProp">The remote Bacnet property</param>
        public CClientMap(CBacProp lProp, CBacProp rProp)
        {
            // The LocalReference setter builds a new reference from lProp's object id and property
            // id, because Reset left none.
            this.Reset();
            this.LocalReference = lProp;
            this.RemoteReference = rProp;
            this.m_localMappingType = E_LOCAL_MAPPING.LOCAL_PROP;
        }

        /// <summary>
        /// Constructor with SymVar mapping
        /// </summary>
        /// <param name="dcom">SymVar mapping</param>
        public CClientMap(BACnetModel.SymXml.CSymVar dcom)
        {
            // Only the local side is set, so the RemoteReference getter throws until a remote
            // property is assigned.
            this.Reset();
            this.SymVar = dcom;
        }

        /// <summary>
        /// Consturctor with local Bacnet property
        /// </summary>
        /// <param name="lProp">The local Bacnet property</param>
        public CClientMap(CBacProp lProp)
        {
            // As with the SymVar-only constructor, the remote reference stays null until
            // RemoteReference is set.
            this.Reset();
            this.LocalReference = lProp;
            this.m_localMappingType = E_LOCAL_MAPPING.LOCAL_PROP;
        }

        /// <summary>
        /// Resets a mapping to its default values
        /// </summary>
        public void Reset()
        {
            // Every constructor calls this first. It nulls the local property, SymXml and remote
            // references and sets the mapping type to EMPTY, the only state the SymRef setter
            // accepts. PropertyMultiple ends false and GroupString null.
            log.Warn("[ClientMap.cpp] CClientMap::Reset( ");
            this.m_type = DefaultType;
            this.m_solicited = true;
            this.m_subscriptionPref = DefaultSubscriptionPreference;
            this.m_confirmedNotification = false;
            this.m_expiryTime = 120;
            this.m_cycleForPolling = 3;
            this.m_incrementOfValue = DefaultIncrementOfValue;
            this.m_priority = 16;
            this.m_cycleForWriting = 0;
            this.m_ReadPropMultiple = false;
            this.m_localMappingType = E_LOCAL_MAPPING.EMPTY;
            this.m_localProp = null;
            this.m_LocalPropRef = null;
            this.m_localVar = null;
            this.m_RemotePropRef = null;
            this.m_propMultiple = false;
            this.m_groupString = null;
        }

        /// <summary>
        /// Mapping type
        /// </summary>
        public E_TYPE MappingType
        {
            get
            {
                return this.m_type;
            }
            set
            {
                this.m_type = value;
            }
        }

        /// <summary>
        /// Type of mapped local variable
        /// </summary>
        public E_LOCAL_MAPPING LocalMappingType
        {
            get
            {
                return this.m_localMappingType;
            }
        }

        /// <summary>
        /// Mapping is a read mapping
        /// </summary>
        public bool IsReadMap
        {
            // MarshalAs U1 marshals the bool as a single byte when it crosses into native code; it
            // does not change managed behaviour.
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                // A type parsed from XML is cast from its integer without a range check, so a
                // value other than 0 or 1 makes both IsReadMap and IsWriteMap false.
                return this.MappingType == E_TYPE.TYPE_READING;
            }
        }

        /// <summary>
        /// Mapping is a write mapping
        /// </summary>
        public bool IsWriteMap
        {
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                return this.MappingType == E_TYPE.TYPE_WRITING;
            }
        }

        /// <summary>
        /// Dataflow flag (solicited or not)
        /// </summary>
        public bool Solicited
        {
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                return this.m_solicited;
            }
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            set
            {
                this.m_solicited = value;
            }
        }

        /// <summary>
        /// Local Bacnet property of the mapping
        /// </summary>
        public CBacProp LocalReference
        {
            get
            {
                // Only LOCAL_PROP maps have a local property; SymXml and EMPTY maps return null.
                if (this.m_localMappingType != E_LOCAL_MAPPING.LOCAL_PROP)
                {
                    return null;
                }
                CBacDev parent = this.Parent;
                CBacProp localProp;
                localProp = this.m_localProp;
                // The cached property is reused only while its object's device equals this map's
                // Parent. After the map is attached to another device, the property is looked up
                // again.
                if (localProp != null && localProp.Parent.Parent == this.Parent)
                {
                    return this.m_localProp;
                }
                // The lookup needs the owning device, so an unattached map throws here instead of
                // returning null.
                if (parent == null)
                {
                    throw new OblerioAppException("ClientMapping is not attached to a device");
                }
                CObjPropRefBacVal localPropRef = this.m_LocalPropRef;
                // With no local reference at all, a map that also lacks a SymXml reference is
                // uninitialised and throws. A map that still holds a SymXml reference just has no
                // local property.
                if (localPropRef == null)
                {
                    if (this.m_localVar == null)
                    {
                        throw new OblerioAppException("The ClientMapping is not yet initialized");
                    }
                    return null;
                }
                else
                {
                    // Element 0 of the reference is the object identifier. A missing object gives
                    // null; otherwise the property selected by PropertyIdentifier is cached in
                    // m_localProp and returned.
                    CObjIdentifierBacVal objIdentifierBacVal = (CObjIdentifierBacVal)this.m_LocalPropRef[0];
                    CBacObj obj2 = parent.GetObject(objIdentifierBacVal.Get());
                    if (obj2 == null)
                    {
                        return null;
                    }
                    CBacProp lProp = obj2[(E_PROPS)this.m_LocalPropRef.PropertyIdentifier.Get()];
                    this.m_localProp = lProp;
                    return lProp;
                }
            }
            set
            {
                log.Warn("[ClientMap.cpp] CClientMap::LocalReference::set(CBacProp ");
                // The two local kinds are exclusive, so a map that already holds a SymXml
                // reference refuses a local property.
                if (this.m_localVar != null)
                {
                    throw new OblerioAppException("A mapping with a DataCom Data Point " + "is already set");
                }
                // Debug.Assert is compiled only into debug builds; in other builds a null value
                // fails at the first dereference below.
                System.Diagnostics.Debug.Assert(value != null, "The given CBacProp^ is invalid");
                if (this.m_LocalPropRef != null)
                {
                    // An existing reference is updated in place with the object's id and the
                    // property id. The cache is set to the new property so the getter can return
                    // it at once.
                    this.m_localProp = value;
                    this.m_LocalPropRef.Set(value.Parent.Id);
                    this.m_LocalPropRef.Set(new CPropIdentifierBacVal((int)value.Id));
                }
                else
                {
                    // Without a reference, a new one is built from the object's id and the
                    // property id, and the getter resolves the property on its next call.
                    this.m_LocalPropRef = new CObjPropRefBacVal(new CObjIdentifierBacVal(value.Parent.Id), new CPropIdentifierBacVal((int)value.Id));
                }
                this.m_localMappingType = E_LOCAL_MAPPING.LOCAL_PROP;
            }
        }

        /// <summary>
        /// Local Bacnet property reference of the mapping
        /// </summary>
        public CObjPropRefBacVal LocalPropRef
        {
            get
            {
                return this.m_LocalPropRef;
            }
            // This protected setter sets neither the mapping type nor the cached property; the
            // deserializers set m_localMappingType themselves right after calling it.
            protected set
            {
                this.m_LocalPropRef = value;
            }
        }

        /// <summary>
        /// Remote Bacnet property of the mapping
        /// </summary>
        public CBacProp RemoteReference
        {
            get
            {
                // An unset remote reference is an error, but an unresolvable one is not: a missing
                // network, device or object gives null.
                if (this.m_RemotePropRef == null)
                {
                    throw new OblerioAppException("The ClientMapping is not yet initialized");
                }
                // The network is found from the parent device through BMTools; without a parent's
                // network there is nothing to search.
                CBacNet net = BMTools.GetNet(this.Parent);
                if (net == null)
                {
                    return null;
                }
                // Element 3 is the remote device identifier, and its element 1 is the device
                // instance number. The database pool is searched first, and the scan pool only
                // when the database has no such device.
                CBacPool localPool = (CDatabaseBacPool)net[CBacPool.E_POOL.POOL_DATABASE];
                uint devId = ((CUnsignedBacVal)((CObjIdentifierBacVal)this.m_RemotePropRef[3])[1]).Get();
                CBacDev remDev = localPool[devId];
                if (remDev == null)
                {
                    localPool = net.ScanPool;
                    remDev = localPool[devId];
                    if (remDev == null)
                    {
                        return null;
                    }
                }
                // Elements 0 and 1 carry the object identifier and the property identifier of the
                // remote property.
                CObjIdentifierBacVal objIDVal = (CObjIdentifierBacVal)this.m_RemotePropRef[0];
                CBacObj remObj = remDev.GetObject(objIDVal.Get());
                if (remObj == null)
                {
                    return null;
                }
                CPropIdentifierBacVal propIdVal = (CPropIdentifierBacVal)this.m_RemotePropRef[1];
                return remObj[(E_PROPS)propIdVal.Get()];
            }
            set
            {
                log.Warn("[ClientMap.cpp] CClientMap::RemoteReference::set(CBacProp ");
                // As in LocalReference, the assert runs only in debug builds. parentdev is the
                // device that owns the property's object.
                System.Diagnostics.Debug.Assert(value != null, "The given CBacProp^ is invalid");
                CBacDev parentdev = value.Parent.Parent;
                // An existing reference is updated in place: the object id at element 0, the
                // property id, and the device identifier at element 3. Its array index element is
                // not set here.
                if (this.m_RemotePropRef != null)
                {
                    ((CObjIdentifierBacVal)this.m_RemotePropRef[0]).Set(value.Parent.Id);
                    this.m_RemotePropRef.Set(new CPropIdentifierBacVal((int)value.Id));
                    ((CObjIdentifierBacVal)this.m_RemotePropRef[3]).Set(parentdev.Identifier);
                }
                else
                {
                    // A new reference takes the id of the device's DEVICE object as its device
                    // identifier and passes null for the array index.
                    CBacObj parentObj = parentdev.get_ObjectById(E_OBJS.DEVICE);
                    this.m_RemotePropRef = new CDevObjPropRefBacVal(value.Parent.Id, new CPropIdentifierBacVal((int)value.Id), null, parentObj.Id);
                }
            }
        }

        /// <summary>
        /// Remote Bacnet property reference of the mapping
        /// </summary>
        public CDevObjPropRefBacVal RemotePropRef
        {
            get
            {
                return this.m_RemotePropRef;
            }
            protected set
            {
                this.m_RemotePropRef = value;
            }
        }

        /// <summary>
        /// Local SymVar of the mapping
        /// </summary>
        public BACnetModel.SymXml.CSymVar SymVar
        {
            get
            {
                // Only SYM_VAR maps have a SymXml variable; others return null. The lookup goes
                // through the parent's SymXmlInfo, and a missing parent or SymXmlInfo throws.
                if (this.m_localMappingType != E_LOCAL_MAPPING.SYM_VAR)
                {
                    return null;
                }
                CConfigBacDev configBacDev = this.Parent;
                if (configBacDev != null && configBacDev.SymXmlInfo != null)
                {

                    BACnetModel.SymXml.CSymXmlInfo symXmlInfo = configBacDev.SymXmlInfo;
                    BACnetModel.SymXml.CSymRef variable = this.m_localVar;
                    if (variable != null)
                    {
                        // A stored reference is resolved directly. When none is stored, the
                        // variable is searched by the Tag, RefID and Offset of a CSymRef parsed
                        // from SymRef.
                        return symXmlInfo.GetVariableByReference(variable);
                    }
                    else
                    {
                        BACnetModel.SymXml.CSymRef symRefObj = new BACnetModel.SymXml.CSymRef(this.SymRef);
                        return symXmlInfo.GetVariableByRefOffset(symRefObj.Tag, symRefObj.RefID, symRefObj.Offset);
                    }
                }
                else
                {
                    throw new OblerioAppException("Unable to get symXml information from " + "parent");
                }
            }
            set
            {
                log.Warn("[ClientMap.cpp] CClientMap::SymVar::set(CSymVar ");
                // Refused when a local property reference exists. Otherwise the stored CSymRef is
                // created from the variable, or an existing one is re-pointed to it with
                // SetReference.
                if (this.m_LocalPropRef != null)
                {
                    throw new OblerioAppException("A reference to a local property is already " + "set ");
                }
                else
                {
                    if (this.m_localVar == null)
                    {
                        this.m_localVar = new BACnetModel.SymXml.CSymRef(value);
                    }
                    else
                    {
                        this.m_localVar.SetReference(value);
                    }
                    this.m_localMappingType = E_LOCAL_MAPPING.SYM_VAR;
                }
            }
        }

        /// <summary>
        /// Local SymVar StringReference of the mapping
        /// </summary>
        public string SymRef
        {
            get
            {
                // Returns the string form of the stored reference, which is what XMLSerialize
                // writes to "m" and what the deserializers pass back into this setter. Without a
                // stored reference it returns an empty string.
                BACnetModel.SymXml.CSymRef variable = this.m_localVar;
                if (variable != null)
                {
                    return variable.ToString();
                }
                else
                {
                    return "";
                }
            }
            set
            {
                log.Warn("[ClientMap.cpp] CClientMap::SymRef::set(String ");
                // Only an EMPTY map accepts a string reference, so in practice it is set once,
                // right after Reset. A map already bound to a local property or a SymXml variable
                // throws.
                if (this.m_localMappingType != E_LOCAL_MAPPING.EMPTY)
                {
                    throw new OblerioAppException("Reference already initialized");
                }
                else
                {
                    if (this.m_localVar == null)
                    {
                        // A new CSymRef is parsed from the string and the map becomes SYM_VAR;
                        // otherwise the existing reference takes the string as its HexTriple.
                        this.m_localVar = new BACnetModel.SymXml.CSymRef(value);
                        this.m_localMappingType = E_LOCAL_MAPPING.SYM_VAR;
                    }
                    else
                    {
                        this.m_localVar.HexTriple = value;
                    }
                }
            }
        }

        /// <summary>
        /// Mapping subscription preference
        /// </summary>
        public E_SUBSCRIPT_PREF SubscriptionPreference
        {
            get
            {
                return this.m_subscriptionPref;
            }
            set
            {
                this.m_subscriptionPref = value;
            }
        }

        /// <summary>
        /// Confirmed notification service flag
        /// </summary>
        public bool ConfirmedNotification
        {
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                return this.m_confirmedNotification;
            }
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            set
            {
                this.m_confirmedNotification = value;
            }
        }

        /// <summary>
        /// Polling expiry time
        /// </summary>
        public uint ExpiryTime
        {
            get
            {
                return this.m_expiryTime;
            }
            set
            {
                this.m_expiryTime = value;
            }
        }

        /// <summary>
        /// Polling cycle
        /// </summary>
        public uint CycleForPolling
        {
            get
            {
                return this.m_cycleForPolling;
            }
            set
            {
                this.m_cycleForPolling = value;
            }
        }

        /// <summary>
        /// Writing cycle
        /// </summary>
        public uint CycleForWriting
        {
            get
            {
                return this.m_cycleForWriting;
            }
            set
            {
                this.m_cycleForWriting = value;
            }
        }

        /// <summary>
        /// COV increment of floating point value
        /// </summary>
        public float IncrementOfValue
        {
            get
            {
                return this.m_incrementOfValue;
            }
            set
            {
                this.m_incrementOfValue = value;
            }
        }

        /// <summary>
        /// Write priority
        /// </summary>
        public byte Priority
        {
            get
            {
                return this.m_priority;
            }
            // There is no range check here. Values outside 1..16 are written to "p" as priority
            // minus one and come back inside 1..16 when read.
            set
            {
                this.m_priority = value;
            }
        }

        /// <summary>
        /// Property Multiple read service flag
        /// </summary>
        public bool ReadPropertyMultiple
        {
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                // Not stored in XML. XMLDeserialize always sets it false, and XMLDeserializeGroup
                // sets it to the solicited flag, which is true there.
                return this.m_ReadPropMultiple;
            }
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            set
            {
                this.m_ReadPropMultiple = value;
            }
        }

        /// <summary>
        /// Value could be writen or readen in one Bacnet communication
        /// </summary>
        public bool PropertyMultiple
        {
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                // Set directly here or implied by the GroupString setter; XMLSerialize writes "g"
                // only when this is true and the group string is not empty.
                return this.m_propMultiple;
            }
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            set
            {
                log.Warn("[ClientMap.cpp] CClientMap::PropertyMultiple::set(bool mult");
                this.m_propMultiple = value;
            }
        }

        /// <summary>
        /// Contains the name of the group of values that could be written/read in one call
        /// </summary>
        public string GroupString
        {
            get
            {
                return this.m_groupString;
            }
            set
            {
                log.Warn("[ClientMap.cpp] CClientMap::GroupString::set(String ");
                // A null value changes nothing, so the previous group and PropertyMultiple stay.
                // The deserializers assign null to mean no group, which keeps Reset's null and
                // false.
                if (value != null)
                {
                    this.m_groupString = value;
                    // Any non-null value is stored. An empty string switches PropertyMultiple off
                    // and any other text switches it on, so "A" gives true and "" gives false.
                    if (string.IsNullOrEmpty(value))
                    {
                        log.Warn("[ClientMap.cpp] CClientMap::PropertyMultiple::set(bool mult");
                        this.m_propMultiple = false;
                    }
                    else
                    {
                        log.Warn("[ClientMap.cpp] CClientMap::PropertyMultiple::set(bool mult");
                        this.m_propMultiple = true;
                    }
                }
            }
        }

        /// <summary>
        /// Creates a new XmlNode for a list of CClientMaps
        /// Max 255 maps are allowed in one node (1 byte is the cntNumber)
        /// </summary>
        /// <param name="doc">Containing doc</param>
        /// <param name="maps">A List of CClientmaps, e.g. sorted by a group</param>
        public System.Xml.XmlNode XMLSerialize(XmlDocument doc, List<CClientMap> maps)
        {
            System.Xml.XmlAttribute attr;
            // Builds one "m" element for a list of maps that share a type and a remote device.
            // These values and the polling cycle go on the group node, while each map adds an "f"
            // child holding only its local and remote references.
            System.Xml.XmlNode groupNode = doc.CreateElement("m");
            // An empty list yields a bare "m" node with no attributes, which XMLDeserializeGroup
            // rejects because "t" is missing.
            if (maps.Count > 0)
            {
                //add mapping type (same for all in list)
                var map = maps[0];
                // Type and remote device come from the first map only; the other maps' own values
                // for them are neither checked nor written.
                attr = doc.CreateAttribute("t");
                attr.Value = ((int)map.m_type).ToString();
                groupNode.Attributes.Append(attr);
                // The checks here and below test the remote reference of the map being written,
                // so a map without one gets no "r".
                if (map.m_RemotePropRef != null)
                {
                    attr = doc.CreateAttribute("r");
                    var rDev = (CUnsignedBacVal)((CObjIdentifierBacVal)map.m_RemotePropRef[3])[1];
                    // The device instance is written in hex without padding, so 255 becomes "FF";
                    // XMLDeserializeGroup parses it back with AllowHexSpecifier.
                    attr.Value = string.Format("{0:X}", (rDev).Get());
                    groupNode.Attributes.Append(attr);
                }

                // maxCnt starts at the first map's cycle and is lowered in the loop, so it ends as
                // the smallest polling cycle: cycles 5, 3 and 10 give 3.
                uint maxCnt = map.m_cycleForPolling;
                //search the minimum polling cycle
                foreach (var item in maps)
                {
                    uint currCnt = item.m_cycleForPolling;
                    if (maxCnt > currCnt)
                    {
                        maxCnt = currCnt;
                    }
                    // Only the references are written per map. Subscription, notification, expiry,
                    // increment, priority, writing cycle and group name are not stored in this
                    // form, and XMLDeserializeGroup gives every map the defaults for them.
                    var currNode = doc.CreateElement("f");

                    // Each child records either "l" with the local reference's CSV or "m" with
                    // SymRef. An EMPTY map throws and aborts the whole group.
                    switch (item.m_localMappingType)
                    {
                        case E_LOCAL_MAPPING.LOCAL_PROP:
                            attr = doc.CreateAttribute("l");
                            attr.Value = item.m_LocalPropRef.CSV;
                            currNode.Attributes.Append(attr);
                            break;
                        case E_LOCAL_MAPPING.SYM_VAR:
                            attr = doc.CreateAttribute("m");
                            attr.Value = item.SymRef;
                            currNode.Attributes.Append(attr);
                            break;
                        default:
                            throw new OblerioAppException("The ClientMapping is not initialized");
                    }
                    if (item.m_RemotePropRef != null)
                    {
                        attr = doc.CreateAttribute("r");
                        var rProp = (CPropIdentifierBacVal)item.m_RemotePropRef[1];
                        var rObj = (CObjIdentifierBacVal)item.m_RemotePropRef[0];
                        // The child "r" holds the object identifier as eight hex digits and the
                        // property id as at least two, so property 85 gives "55". The device is
                        // left to the group node.
                        string rPropBind = string.Format("{0:X8},{1:X2}", rObj.XMLValue, rProp.Get());
                        attr.Value = rPropBind;
                        currNode.Attributes.Append(attr);
                    }

                    groupNode.AppendChild(currNode);
                }
                //save cnt value with minimum programming cycle, this defines the cycle-time in its group
                attr = doc.CreateAttribute("y");
                // On reading, every map in the group gets this value, so a map with cycle 10
                // grouped with one of cycle 3 comes back with 3.
                uint minCnt = maxCnt;
                attr.Value = minCnt.ToString();
                groupNode.Attributes.Append(attr);
            }

            return groupNode;
        }

        /// <summary>
        /// Creates a new XmlNode for this CClientMap. XML-Serialization calls this function
        /// </summary>
        /// <param name="doc">current document</param>
        /// <returns> XmlNode representation of this </returns>
        public virtual System.Xml.XmlNode XMLSerialize(XmlDocument doc)
        {
            XmlAttribute attr;
            // Writes one "c" element. Type, solicited flag and local reference are always present,
            // while the other settings appear only when they differ from their defaults.
            // XMLDeserialize therefore restores those defaults for any missing attribute.
            var xmlmap = doc.CreateElement("c");
            attr = doc.CreateAttribute("t");
            attr.Value = ((int)this.m_type).ToString();
            xmlmap.Attributes.Append(attr);

            attr = doc.CreateAttribute("u");
            // Solicited is stored inverted: true becomes "0" and false becomes "1". XMLDeserialize
            // treats only "0" as solicited.
            attr.Value = (this.m_solicited != false ? "0" : "1");
            xmlmap.Attributes.Append(attr);

            // The local mapping type decides between "l", the local property reference as CSV, and
            // "m", the SymXml string. An EMPTY map cannot be serialized.
            switch (m_localMappingType)
            {
                case E_LOCAL_MAPPING.LOCAL_PROP:
                    attr = doc.CreateAttribute("l");
                    attr.Value = this.m_LocalPropRef.CSV;
                    xmlmap.Attributes.Append(attr);
                    break;
                case E_LOCAL_MAPPING.SYM_VAR:
                    attr = doc.CreateAttribute("m");
                    attr.Value = this.SymRef;
                    xmlmap.Attributes.Append(attr);
                    break;
                default:
                    throw new OblerioAppException("The ClientMapping is not initialized");
            }
            if (this.m_RemotePropRef != null)
            {
                attr = doc.CreateAttribute("r");
                var rPropVal = this.m_RemotePropRef;
                attr.Value = rPropVal.CSV;
                xmlmap.Attributes.Append(attr);
            }

            E_SUBSCRIPT_PREF subPref = this.m_subscriptionPref;
            // The comparison is with the static field, so a changed DefaultSubscriptionPreference
            // changes which maps get "s".
            if (subPref != CClientMap.DefaultSubscriptionPreference)
            {
                attr = doc.CreateAttribute("s");
                attr.Value = ((int)this.m_subscriptionPref).ToString();
                xmlmap.Attributes.Append(attr);
            }
            // Only true is written, so the value is always "1" and a missing "f" means false.
            if (this.m_confirmedNotification)
            {
                attr = doc.CreateAttribute("f");
                attr.Value = (this.m_confirmedNotification ? "1" : "0");
                xmlmap.Attributes.Append(attr);
            }
            // The comparison is with the literal 120, not with DefaultExpiryTime.
            if (this.m_expiryTime != 120)
            {
                attr = doc.CreateAttribute("x");
                attr.Value = this.m_expiryTime.ToString();
                xmlmap.Attributes.Append(attr);
            }
            if (this.m_cycleForPolling != 3)
            {
                attr = doc.CreateAttribute("y");
                attr.Value = this.m_cycleForPolling.ToString();
                xmlmap.Attributes.Append(attr);
            }
            float iov = this.m_incrementOfValue;
            // The float is compared exactly with the default, so any other increment is written.
            // en-US formatting gives a dot decimal separator, so 0.5 becomes "0.5", which the
            // invariant-culture parse reads back.
            if ((double)iov != CClientMap.DefaultIncrementOfValue)
            {
                attr = doc.CreateAttribute("i");
                attr.Value = this.m_incrementOfValue.ToString(System.Globalization.CultureInfo.CreateSpecificCulture("en-US"));
                xmlmap.Attributes.Append(attr);
            }
            if (this.m_priority != 16)
            {
                attr = doc.CreateAttribute("p");
                // Priority is stored minus one in hex, so 12 is written as "B". A priority of 16
                // is omitted and read back from DefaultPriority.
                attr.Value = (this.m_priority - 1).ToString("X");
                xmlmap.Attributes.Append(attr);
            }
            // The group name is written only while PropertyMultiple is on and the name is not
            // empty.
            if (this.m_propMultiple && !string.IsNullOrEmpty(this.m_groupString))
            {
                attr = doc.CreateAttribute("g");
                attr.Value = this.m_groupString;
                xmlmap.Attributes.Append(attr);
            }
            if (this.m_cycleForWriting != 0)
            {
                attr = doc.CreateAttribute("w");
                attr.Value = this.m_cycleForWriting.ToString();
                xmlmap.Attributes.Append(attr);
            }
            return xmlmap;
        }

        /// <summary>
        /// Creates a new sinlge CClientMap from XMLNode! Not to be used with the group functions!
        /// </summary>
        /// <param name="xml">The XML node describing this map</param>
        /// <returns>A new CClientMap, equal to the initial model</returns>
        public static CClientMap XMLDeserialize(System.Xml.XmlNode xml)
        {
            // Values start at their defaults and are overwritten by the attributes present. The
            // map itself is built only after every attribute has parsed, so a parse error throws
            // before any map exists.
            bool solicited = CClientMap.DefaultSolicited;
            E_TYPE type = CClientMap.DefaultType;
            // Only a single-form "c" node is accepted; group nodes go through XMLDeserializeGroup.
            if (xml.Name != "c")
            {
                throw new OblerioXMLDeserializeException("Node is no valid ClientMapping");
            }
            var attrib = xml.Attributes;
            XmlAttribute attr;
            attr = (XmlAttribute)attrib.GetNamedItem("t");
            if (attr == null)
            {
                throw new OblerioXMLDeserializeException("Attribute type missing");
            }
            else
            {
                // The integer is cast to E_TYPE without a range check, and a non-numeric value
                // makes int.Parse throw FormatException.
                type = (E_TYPE)int.Parse(attr.Value);
            }
            attr = (XmlAttribute)attrib.GetNamedItem("u");
            if (attr != null)
            {
                // Only "0" means solicited; any other value, such as "1", means unsolicited. A
                // missing "u" keeps DefaultSolicited.
                solicited = attr.Value == "0" ? true : false;
            }
            CObjPropRefBacVal localProp = null;
            attr = (XmlAttribute)attrib.GetNamedItem("l");
            string localSymTriple = null;
            if (attr != null) //local property
            {
                // "l" must hold exactly two comma-separated hex numbers: the raw object identifier
                // and the property id. For example, "0,55" gives property 85.
                string[] parts = attr.Value.Split(new char[] { ',' });
                if (parts.Length != 2)
                {
                    throw new OblerioXMLDeserializeException("Invalid number of hexBinaries for local reference:\n" +
                        xml.OuterXml);
                }
                System.ValueType[] values = new System.ValueType[] { 
                uint.Parse(
                (parts[0]), System.Globalization.NumberStyles.AllowHexSpecifier)//localPropRef
                , uint.Parse(
				(parts[1]), System.Globalization.NumberStyles.AllowHexSpecifier)};
                // The uint values are boxed into the ValueType array and unboxed with matching
                // casts, and the property id is then narrowed to int.
                localProp = new CObjPropRefBacVal(new CObjIdentifierBacVal((uint)values[0]), new CPropIdentifierBacVal((int)(uint)values[1]));
            }
            else
            {
                // Without "l", the map must name a SymXml reference in "m". The string is kept as
                // it is and parsed later by the SymRef setter.
                attr = (XmlAttribute)attrib.GetNamedItem("m");
                if (attr == null)
                {
                    throw new OblerioXMLDeserializeException("Attribute 'map to DP' or 'local reference' missing");
                }
                else
                {
                    localSymTriple = attr.Value;
                }
            }
            //extract remote ref
            CDevObjPropRefBacVal remoteProp = null;
            // The remote reference is read only for solicited maps; for an unsolicited map any "r"
            // attribute is ignored.
            if (solicited == true)
            {
                attr = (XmlAttribute)attrib.GetNamedItem("r");
                if (attr == null)
                {
                    throw new OblerioXMLDeserializeException("Attribute 'remote reference' missing");
                }
                else
                { //matches hex,hex,hex
                    string tmp = attr.Value;
                    // "r" must have three hex parts in the order device instance, object
                    // identifier, property id, so "1F,0,55" yields device 31 and property 85. The
                    // array index is fixed at 0.
                    string[] parts = tmp.Split(new char[] { ',' });
                    if (parts.Length != 3)
                    {
                        throw new OblerioXMLDeserializeException("Invalid number of hexBinaries for remote Reference:\n" +
                        xml.OuterXml);
                    }
                    System.ValueType[] values = new System.ValueType[] { 
                    uint.Parse((parts[0]), System.Globalization.NumberStyles.AllowHexSpecifier),//remoteDevId
                    uint.Parse(
				    (parts[1]), System.Globalization.NumberStyles.AllowHexSpecifier),//remoteObjRef
                    uint.Parse(
				    (parts[2]), System.Globalization.NumberStyles.AllowHexSpecifier)};

                    remoteProp = new CDevObjPropRefBacVal(new CObjIdentifierBacVal((uint)values[1]),//objRef
                    new CPropIdentifierBacVal((int)(uint)values[2]),//propRef
                    new CUnsignedBacVal(0),//indexRef (array!)
                    new CObjIdentifierBacVal(E_OBJS.DEVICE, (uint)values[0]));//remoteDevice
                }
            }//else on Local solicited no remote prop necessary
            E_SUBSCRIPT_PREF subPref = DefaultSubscriptionPreference;
            attr = (XmlAttribute)attrib.GetNamedItem("s");
            if (attr != null)
            {
                // Values outside 0..2 fall back to 0, TRY_USE_COV, so "5" gives 0. A non-numeric
                // value throws.
                int spref = int.Parse(attr.Value);
                if (spref > 2 || spref < 0)
                {
                    spref = 0;
                }
                subPref = (E_SUBSCRIPT_PREF)spref;
            }

            bool confNot = false;
            attr = (XmlAttribute)attrib.GetNamedItem("f");
            if (attr != null)
            {
                // Only "1" turns confirmed notification on.
                confNot = attr.Value == "1" ? true : false;
            }

            uint expT = 120;
            attr = (XmlAttribute)attrib.GetNamedItem("x");
            if (attr != null)
            {
                // UInt16.Parse limits "x", "y" and "w" to 0..65535; larger values throw
                // OverflowException.
                expT = UInt16.Parse(attr.Value);
            }
            uint cntFP = 3;
            attr = (XmlAttribute)attrib.GetNamedItem("y");
            if (attr != null)
            {
                cntFP = UInt16.Parse(attr.Value);
            }
            float incV = CClientMap.DefaultIncrementOfValue;
            attr = (XmlAttribute)attrib.GetNamedItem("i");
            if (attr != null)
            {
                // NumberStyles.Any with the invariant culture accepts forms such as "0.5" or
                // "1e-3".
                incV = float.Parse(attr.Value, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture);
            }
            byte wPrio = CClientMap.DefaultPriority;
            attr = (XmlAttribute)attrib.GetNamedItem("p");
            if (attr != null)
            {
                // The hex value is cast to byte, capped at 15 and raised by one, so "0" gives 1,
                // "F" gives 16 and "1F" also gives 16.
                wPrio = (byte)(int.Parse(attr.Value, System.Globalization.NumberStyles.AllowHexSpecifier));
                if (wPrio > 15)
                {
                    wPrio = 15;
                }
                wPrio = (byte)(wPrio + 1);
            }

            uint cntFW = 0;
            attr = (XmlAttribute)attrib.GetNamedItem("w");
            if (attr != null)
            {
                cntFW = UInt16.Parse(attr.Value);
            }

            string gName = null;
            attr = (XmlAttribute)attrib.GetNamedItem("g");
            if (attr != null)
            {
                gName = attr.Value;
            }
            //type, sol, local, remote, spref, confnot, expt, cycfp, incval, wprio, grpname, cntfw
            CClientMap map = new CClientMap();
            // A fresh empty remote reference is installed first so that Set below has an object to
            // fill; for an unsolicited map it stays empty.
            map.RemotePropRef = new CDevObjPropRefBacVal();
            if (localProp != null)
            {
                // The protected LocalPropRef setter does not change the mapping type, so
                // LOCAL_PROP is set explicitly.
                map.LocalPropRef = new CObjPropRefBacVal(localProp);
                map.m_localMappingType = E_LOCAL_MAPPING.LOCAL_PROP;
            }
            else if (localSymTriple != null)
            {
                // The SymRef setter succeeds only because the new map is still EMPTY, and it
                // already marks the map SYM_VAR.
                map.SymRef = localSymTriple;
                map.m_localMappingType = E_LOCAL_MAPPING.SYM_VAR;
            }
            else
            {
                throw new OblerioXMLDeserializeException("Neither local property nor DataCom" +
                " mapping available");
            }
            if (remoteProp != null)
            {
                // Copies the parsed remote reference into the empty one created above.
                map.RemotePropRef.Set(remoteProp);
            }
            else
            {
                // Reached only for unsolicited maps without "r". A "m" (SymVar) map has no local
                // property reference to mark.
                if (map.LocalPropRef != null) map.LocalPropRef.MarkInvalid();
            }
            // The settings are applied through the public setters after the references. Of these
            // setters, only GroupString also changes another field.
            map.MappingType = type;
            map.Solicited = solicited;
            map.SubscriptionPreference = subPref;
            map.ConfirmedNotification = confNot;
            map.ExpiryTime = expT;
            map.CycleForPolling = cntFP;
            map.IncrementOfValue = incV;
            map.Priority = wPrio;
            // Assigning null leaves Reset's null group with PropertyMultiple false. A "g" value
            // switches PropertyMultiple on unless it is empty.
            map.GroupString = gName;
            map.CycleForWriting = cntFW;
            // ReadPropertyMultiple is not stored in the single form and always comes back false.
            map.ReadPropertyMultiple = false;                
            return map;
        }

        /// <summary>
        /// Class-method: Convert a single Xml-Node into a List of CClientMaps.
        /// Not useable for ungrouped fileformat!
        /// </summary>
        /// <param name="xml">The xmlNode with includes maps</param>
        /// <returns>A list of deserialized Clientmaps with the same type as the mother node</returns>
        public static List<CClientMap> XMLDeserializeGroup(System.Xml.XmlNode xml)
        {
            // Reads an "m" node written by the list overload of XMLSerialize. The group supplies
            // type, remote device and polling cycle, each child supplies its local and remote
            // references, and every other setting takes the static defaults.
            E_TYPE grpType = CClientMap.DefaultType;
            List<CClientMap> maps = new List<CClientMap>();
            maps.Clear();
            if (xml.Name != "m")
            {
                // Unlike XMLDeserialize, a node with another name yields an empty list instead of
                // an exception.
                return maps;
            }
            // Solicited is fixed to true for every grouped map; to match, every child must carry
            // "r".
            bool solicited = true;

            //get Data for mother node: grp attributes
            var attrib = xml.Attributes;
            XmlAttribute attr;
            attr = (XmlAttribute)attrib.GetNamedItem("t");
            if (attr == null)
            {
                throw new OblerioXMLDeserializeException("Attribute type missing");
            }
            else
            {
                grpType = (E_TYPE)int.Parse(attr.Value);
            }
            attr = (XmlAttribute)attrib.GetNamedItem("r");
            if (attr == null)
            {
                throw new OblerioXMLDeserializeException("Attribute 'remote reference' missing");
            }
            // The group "r" is the device instance in hex, so "FF" gives 255, and it is shared by
            // every child.
            uint remoteDev = uint.Parse(attr.Value, System.Globalization.NumberStyles.AllowHexSpecifier);
            
            // No writing cycle is read from the group node, so every map gets
            // DefaultCycleForWriting.
            uint cntFW = CClientMap.DefaultCycleForWriting;
            // extract child information:  type,local,remote,prio,proppri,incval,cntfp,expt,confnot,spref
            uint cntFP = CClientMap.DefaultCycleForPolling;
            attr = (XmlAttribute)attrib.GetNamedItem("y"); //Minimum of all maps is saved as group property
            if (attr != null)
            {
                cntFP = UInt16.Parse(attr.Value);
            }
            // Child element names are not checked. Each child node is read as one map, in document
            // order.
            foreach (System.Xml.XmlNode currNode in xml.ChildNodes)
            {
                var map_attrib = currNode.Attributes;
                CObjPropRefBacVal localProp = null;

                attr = (XmlAttribute)map_attrib.GetNamedItem("l");
                string localSymTriple = null;
                if (attr != null) //local property
                {
                    string[] localParts = attr.Value.Split(new char[] { ',' });
                    // Errors raised for a child quote the whole group's XML, not just the child.
                    if (localParts.Length != 2)
                    {
                        throw new OblerioXMLDeserializeException("Invalid number of hexBinaries for local reference:\n" +
                            xml.OuterXml);
                    }
                    System.ValueType[] values = new System.ValueType[] { 
                    uint.Parse(
                        (localParts[0]), System.Globalization.NumberStyles.AllowHexSpecifier)//localPropRef
                        , uint.Parse(
				            (localParts[1]), System.Globalization.NumberStyles.AllowHexSpecifier)};

                    localProp = new CObjPropRefBacVal(new CObjIdentifierBacVal((uint)values[0]), new CPropIdentifierBacVal((int)(uint)values[1]));
                }
                else
                {
                    attr = (XmlAttribute)map_attrib.GetNamedItem("m");
                    if (attr == null)
                    {
                        throw new OblerioXMLDeserializeException("Attribute 'map to DP' or 'local reference' missing");
                    }
                    else
                    {
                        localSymTriple = attr.Value;
                    }
                }
                attr = (XmlAttribute)map_attrib.GetNamedItem("r");
                if (attr == null)
                {
                    throw new OblerioXMLDeserializeException("Attribute 'remote reference' missing");
                }
                // A child "r" has two hex parts, the object identifier and the property id, and
                // the device comes from the group. For example, group "r"="FF" with child
                // "r"="00000000,55" gives device 255 and property 85.
                string[] parts = attr.Value.Split(new char[] { ',' });
                if (parts.Length != 2)
                {
                    throw new OblerioXMLDeserializeException("Invalid number of hexBinaries for remote Reference:\n" +
                    xml.OuterXml);
                }
                System.ValueType[] remote = new System.ValueType[] { 
                    remoteDev, // device identifier merged in grpnode
                    uint.Parse(
				    (parts[0]), System.Globalization.NumberStyles.AllowHexSpecifier),//remoteObjRef
                    uint.Parse(
				    (parts[1]), System.Globalization.NumberStyles.AllowHexSpecifier)};
                // As in XMLDeserialize, the array index is fixed at 0.
                CDevObjPropRefBacVal remoteProp = new CDevObjPropRefBacVal(new CObjIdentifierBacVal((uint)remote[1]),//objRef
                    new CPropIdentifierBacVal((int)(uint)remote[2]),//propRef
                    new CUnsignedBacVal(0),//indexRef (array!)
                    new CObjIdentifierBacVal(E_OBJS.DEVICE, (uint)remote[0]));//remoteDevice

                //create new Object and save into list
                CClientMap map = new CClientMap();
                // Same construction as XMLDeserialize: an empty remote reference first, then the
                // local side together with its mapping type.
                map.RemotePropRef = new CDevObjPropRefBacVal();
                if (localProp != null)
                {
                    map.LocalPropRef = new CObjPropRefBacVal(localProp);
                    map.m_localMappingType = E_LOCAL_MAPPING.LOCAL_PROP;
                }
                else if (localSymTriple != null)
                {
                    map.SymRef = localSymTriple;
                    map.m_localMappingType = E_LOCAL_MAPPING.SYM_VAR;
                }
                else
                {
                    throw new OblerioXMLDeserializeException("Neither local property nor DataCom" +
                    " mapping available");
                }
                if (remoteProp != null)
                {
                    map.RemotePropRef.Set(remoteProp);
                }
                else
                {
                    map.LocalPropRef.MarkInvalid();
                }
                map.MappingType = grpType;
                map.Solicited = solicited;
                // Settings that the group form does not store come from the static defaults.
                map.SubscriptionPreference = CClientMap.DefaultSubscriptionPreference;
                map.ConfirmedNotification = CClientMap.DefaultConfirmedNotification;
                map.ExpiryTime = CClientMap.DefaultExpiryTime;
                // Each map gets the group's minimum cycle, not the cycle it had when it was
                // written.
                map.CycleForPolling = cntFP;
                map.IncrementOfValue = CClientMap.DefaultIncrementOfValue;
                map.Priority = CClientMap.DefaultPriority;
                map.GroupString = null;
                map.CycleForWriting = cntFW;
                // Because solicited is fixed to true, every grouped map has ReadPropertyMultiple
                // on.
                map.ReadPropertyMultiple = solicited;

                maps.Add(map);
            }            
            return maps;
        }

        /// <summary>
        /// Prefers a readable remote description: object name, device and property when the remote
        /// property resolves, or the raw reference with " (not in database)" when it does not.
        /// Without a remote reference it returns "DataPoint" followed by the SymXml reference, and
        /// otherwise an empty string.
        /// </summary>
        public override string ToString()
        {
            if (m_RemotePropRef != null)
            {
                // RemoteReference returns null when the network, device or object cannot be found,
                // which selects the "not in database" text.
                var prop = RemoteReference;
                if (prop != null)
                {
                    return prop.Parent.Name + ", " + 
                        prop.Parent.Parent.ToString() + ", " + 
                        prop.ToString();
                }
                else
                {
                    return m_RemotePropRef + " (not in database)";
                }
            }
            else if (SymVar != null)
            {
                // The condition above calls the SymVar getter, which throws for a SYM_VAR map
                // whose parent has no SymXml info. "DataPoint" and the reference string are joined
                // with no separator.
                var dp = m_localVar;
                string localValue = dp != null ? dp.ToString() : "";
                return "DataPoint" + localValue;
            }
            return string.Empty;
        }

        /// <summary>
        /// Compares the current instance with another object of the same type.
        /// </summary>
        /// <param name="obj">An CClientmap to compare with this instance.</param>
        public virtual int CompareTo(object obj)
        {
            // Only exact CClientMap instances are accepted, so a subclass instance fails the
            // GetType check. A null obj throws NullReferenceException at GetType.
            log.Warn("[ClientMap.cpp] CClientMap::CompareTo(System::Object ");
            if (obj.GetType() != typeof(CClientMap))
            {
                throw new ArgumentException("Object is not of type CClientMap");
            }
            CClientMap cMap = (CClientMap)obj;
            E_TYPE type = cMap.m_type;
            E_TYPE type2 = this.m_type;
            // Type compares by enum value, so reading maps (0) sort before writing maps (1).
            if (type2 < type)
            {
                return -1;
            }
            if (type2 > type)
            {
                return 1;
            }
            // Ordering is by type, local reference, remote reference, then the remaining settings
            // in a fixed sequence. Maps with the same type and references therefore sort next to
            // each other. Maps without a local reference (SymVar maps) sort first, by SymRef.
            int retOrder;
            if (this.m_LocalPropRef == null || cMap.m_LocalPropRef == null)
            {
                // A map with a local property reference counts 1 and one without counts 0. For
                // example, this map with a reference against one without gives 1 - 0 = 1 and sorts
                // after it, and two maps without one compare their SymRef strings ordinally.
                retOrder = (this.m_LocalPropRef == null ? 0 : 1) - (cMap.m_LocalPropRef == null ? 0 : 1);
                if (retOrder == 0)
                {
                    retOrder = string.CompareOrdinal(this.SymRef, cMap.SymRef);
                }
            }
            else
            {
                retOrder = this.m_LocalPropRef.CompareTo(cMap.m_LocalPropRef);
            }
            if (retOrder != 0)
            {
                return retOrder;
            }
            // The remote references decide next. This map's remote reference must be set, because
            // CompareTo is called on it.
            retOrder = this.m_RemotePropRef.CompareTo(cMap.m_RemotePropRef);

            if (retOrder != 0)
            {
                return retOrder;
            }
            E_SUBSCRIPT_PREF subpref = cMap.m_subscriptionPref;
            E_SUBSCRIPT_PREF subpref2 = this.m_subscriptionPref;
            if (subpref2 < subpref)
            {
                return -1;
            }
            if (subpref2 > subpref)
            {
                return 1;
            }
            bool confNot = cMap.m_confirmedNotification;
            bool confNot2 = this.m_confirmedNotification;
            // Convert.ToUInt32 maps false to 0 and true to 1, so maps without confirmed
            // notification sort first.
            if (Convert.ToUInt32(confNot2) < Convert.ToUInt32(confNot))
            {
                return -1;
            }
            if (Convert.ToUInt32(confNot2) > Convert.ToUInt32(confNot))
            {
                return 1;
            }
            uint expT = cMap.m_expiryTime;
            uint expT2 = this.m_expiryTime;
            if (expT2 < expT)
            {
                return -1;
            }
            if (expT2 > expT)
            {
                return 1;
            }
            uint cycFP = cMap.m_cycleForPolling;
            uint cycFP2 = this.m_cycleForPolling;
            if (cycFP2 < cycFP)
            {
                return -1;
            }
            if (cycFP2 > cycFP)
            {
                return 1;
            }
            float incV = cMap.m_incrementOfValue;
            float incV2 = this.m_incrementOfValue;
            // Increments compare as doubles. A NaN is neither less nor greater and falls through
            // to the priority check.
            if ((double)incV2 < (double)incV)
            {
                return -1;
            }
            if ((double)incV2 > (double)incV)
            {
                return 1;
            }
            byte wPrio = cMap.m_priority;
            byte wPrio2 = this.m_priority;
            // Lower priority numbers sort first, then shorter writing cycles, and maps equal in
            // every compared field give 0.
            if (wPrio2 < wPrio)
            {
                return -1;
            }
            if (wPrio2 > wPrio)
            {
                return 1;
            }
            uint cycFW = cMap.m_cycleForWriting;
            uint cycFW2 = this.m_cycleForWriting;
            if (cycFW2 < cycFW)
            {
                return -1;
            }
            if (cycFW2 > cycFW)
            {
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// The type of the mapping
        /// </summary>
        public enum E_LOCAL_MAPPING
        {
            /// <summary>
            /// Values stored in m_localMappingType. EMPTY is the state after Reset and the only one
            /// in which the SymRef setter accepts a string.
            /// </summary>
            SYM_VAR = 2,
            LOCAL_PROP = 1,
            EMPTY = 0
        }

        /// <summary>
        /// Subscription preference of the mapping
        /// </summary>
        public enum E_SUBSCRIPT_PREF
        {
            /// <summary>
            /// The integer values 0..2 match the clamp in XMLDeserialize, where any other "s" value
            /// becomes TRY_USE_COV.
            /// </summary>
            ALWAYS_USE_COV = 2,
            NEVER_USE_COV = 1,
            TRY_USE_COV = 0
        }

        /// <summary>
        /// Type of the mapping
        /// </summary>
        public enum E_TYPE
        {
            /// <summary>
            /// Written as its integer in "t" of both XML forms, and the value order also drives
            /// CompareTo.
            /// </summary>
            TYPE_WRITING = 1,
            TYPE_READING = 0
        }
    }
}
