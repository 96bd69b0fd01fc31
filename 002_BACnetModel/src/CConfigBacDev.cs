/*
 * Models a configurable BACnet device: it holds the device's objects, client mappings,
 * symbol-table (SymXml) links, network settings and I/O terminals, and raises device change events
 * when they change. A device is built by mirroring an online device's native objects, by
 * deep-copying another configuration device through Set, by wrapping a generic device, or from
 * XML. XMLStoreDevice and XMLRetrieveDevice use a fixed child order under an "oblerioDevConfig"
 * element: an optional nativeDevice list, the device XML, the symbol table, then DeviceTerminals.
 * Client mappings are checked through the CanAddMapping overloads before AddClientMapping stores
 * them. For a given local property or symbol variable, only one reading mapping is allowed.
 */
using System;
using System.Xml;
using System.Data;
using System.Collections.Generic;
using System.Globalization;
using log4net;

namespace BACnetModel
{
	#region CConfigBacDev
    public partial class CConfigBacDev : CBacDev
    {

        /// <summary>
        /// Shared logger for the class; most operations write a Warn entry naming themselves on
        /// entry, so Warn-level logs show the order of calls.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(CConfigBacDev));

        /// <summary>
        /// Records how the device's objects were produced. The online-device constructor sets
        /// DEVICE, the copy constructor sets CONFIGDEV, the other constructors set NATIVE, and Set
        /// takes the source's value.
        /// </summary>
        public enum E_OBJ_GENERATION
        {
            NATIVE = 0,
            SYM_XML = 1,
            OBLERIO_XML = 2,
            DEVICE = 3,
            CONFIGDEV = 4
        }

        private string m_Copyright;
        private string m_OverrideRevision;
        private string m_DeviceType;
        private string m_CreationTool;
        private ValueType m_CreationDateTime;
        private ValueType m_CreationUtcDateTime;
        
        private E_OBJ_GENERATION m_objgeneration;
        private string m_overrideSource;

        /// <summary>
        /// Client mappings owned by this device. AddClientMapping and Set store maps whose Parent
        /// is this device, while ReplaceClientMappings stores the source's own map instances.
        /// </summary>
        private List<CClientMap> m_ClientMappings;
        private bool m_IsConfigured;
        private SymXml.CSymXmlInfo m_symXmlInfo;
        private CConfigBacDev m_overrideDev;
        /// <summary>
        /// Maps SymXml names to object identifiers. It stays null until the first LinkSymXmlObject
        /// call, so ObjNameMap can return null.
        /// </summary>
        private Dictionary<string, CObjIdentifierBacVal> m_objNameMap;
        #region Properties
        internal override bool CheckForUniqueObjectNames
        {
            get
            {
                return true;
            }
        }
        public bool IsConfigured
        {
            get { return m_IsConfigured; }
            // Each assignment raises a CONFIGFLAG device change, even when the value is the same.
            internal set
            {
                m_IsConfigured = value;
                raise_DeviceChanged(this,new DeviceChgEventArgs(CBacDev.E_MODIFICATION.CONFIGFLAG));
            }
        }

        public E_OBJ_GENERATION ObjectGeneration
        {
            get { return m_objgeneration; }
        }

        public string OverrideSource
        {
            // A null source is returned as an empty string so callers can use string operations
            // directly. The field itself keeps null, and Set copies the raw field.
            get
            {
                string rv = m_overrideSource;
                return (rv == null) ? "" : rv;
            }
            set { m_overrideSource = value; }
        }

        public CConfigBacDev OverrideDevice
        {
            get { return m_overrideDev; }
            set { m_overrideDev = value; }
        }

        public string Copyright
        {
            get { return m_Copyright; }
            set { m_Copyright = value; }
        }

        public string OverrideRevision
        {
            get { return m_OverrideRevision; }
            set { m_OverrideRevision = value; }
        }

        public string DeviceType
        {
            get { return m_DeviceType; }
            set { m_DeviceType = value; }
        }

        public string CreationTool
        {
            get { return m_CreationTool; }
            set { m_CreationTool = value; }
        }

        public ValueType CreationDateTime
        {
            get { return m_CreationDateTime; }
            set { m_CreationDateTime = value; }
        }

        public ValueType CreationUtcDateTime
        {
            get { return m_CreationUtcDateTime; }
            set { m_CreationUtcDateTime = value; }
        }

        private string m_userVersion;
        public string UserVersion
        {
            get { return m_userVersion; }
            // Each assignment fires a change event with modification NONE. Set assigns through
            // this property and the next two, so a Set fires these three events.
            set
            {
                m_userVersion = value;
                FireChangeEvent(CBacDev.E_MODIFICATION.NONE);
            }
        }

        private string m_userID;
        public string UserId
        {
            get { return m_userID; }
            set
            {
                m_userID = value;
                FireChangeEvent(CBacDev.E_MODIFICATION.NONE);
            }
        }

        private string m_userComment;
        public string UserComment
        {
            get { return m_userComment; }
            set
            {
                m_userComment = value;
                FireChangeEvent(CBacDev.E_MODIFICATION.NONE);
            }
        }

        private bool m_XmlWithModelname;
        public bool XmlWithModelname
        {
            get { return m_XmlWithModelname; }
            // Set to true only for the duration of the XMLSerialize call in XMLStoreDevice, and
            // reset to false right after.
            internal set
            {
                m_XmlWithModelname = value;

            }
        }

		#region BACNET-Properties
		private CBroadcastTable m_broadcastTable;
		public CBroadcastTable BroadcastTable
		{
			get { return m_broadcastTable; }
			internal set { m_broadcastTable = value; }
		}

		private CPTPSettings m_ptpSettings;
		public CPTPSettings PortSettings
		{
			get { return m_ptpSettings; }
			internal set { m_ptpSettings = value; }
		}

        private CIPSettings m_ipSettings;
        public CIPSettings IPSettings
        {
            get { return m_ipSettings; }
            set { m_ipSettings = value ; }
        }

        private CMSTPSettings m_mstpSettings;
        public CMSTPSettings MSTPSettings
        {
            get { return m_mstpSettings; }
            set { m_mstpSettings = value ; }
        }
        #endregion

        private string m_passwd;
        public string Password
        {
            get { return m_passwd; }
            // A null assignment is ignored, so the previous password stays. Set therefore keeps
            // the old password when the source has none.
            set
            {
                if (value != null)
                    m_passwd = value;
            }
        }

        public bool HasSymXmlInfo
        {
            get { return (m_symXmlInfo != null); }
        }

        public SymXml.CSymXmlInfo SymXmlInfo
        {
            get { return m_symXmlInfo; }
            set { m_symXmlInfo = value; }
        }

        public Dictionary<string, CObjIdentifierBacVal> ObjNameMap
        {
            get { return m_objNameMap; }
        }

        protected List<CClientMap> ClientMappings
        {
            get { return m_ClientMappings; }
        }
        #endregion

        #region constructors
        /// <summary>
        /// Mirrors an online device. The native objects get fresh configuration objects. A device
        /// object is rebuilt from selected device properties, and device info, device space and I/O
        /// clamps are carried over. Init runs before the null check on onDev.
        /// </summary>
        public CConfigBacDev(CBacDev onDev, bool finishObjects)
        {
            log.Warn("[CBacDev.cpp] CConfigBacDev::CConfigBacDev(CBacDev ,bool finishObjects");
            Init();

            if (onDev == null)
                throw new NullReferenceException($"CConfigBacDev::CConfigBacDev: {"onDev is invalid"}");

            m_objgeneration = E_OBJ_GENERATION.DEVICE;
            // The device stays locked while objects are added and is unlocked again after the
            // device object is added below.
            ModificationLocked = true;

            foreach (CBacObj onObj in onDev)
            {
                // Takes every native type except DEVICE, plus FILE, SCHEDULE, CALENDAR and
                // TRENDLOG even when they are not native. The device object is built separately
                // below.
                if ((onObj.Type != E_OBJS.DEVICE && BMTools.IsNative(onObj.Type)) || onObj.Type == E_OBJS.FILE || onObj.Type == E_OBJS.SCHEDULE || onObj.Type == E_OBJS.CALENDAR || onObj.Type == E_OBJS.TRENDLOG)
                {
                    // NewObjectFromType gives the object this device's next free instance number
                    // and a unique name. For other native types the generated instance number is
                    // kept even when finishObjects is true.
                    var cfo = NewObjectFromType(onObj.Type);
                    cfo.ObjectCategory = CBacObj.E_OBJ_CATEGORY.NATIVE_OBJECT;
                    cfo.ModificationLocked = true;

                    // Only when objects are finished do FILE, SCHEDULE, CALENDAR and TRENDLOG
                    // objects take the online object's instance number and its existing optional
                    // properties.
                    if(finishObjects)
                    {
                        cfo.Finish();
                        if (onObj.Type == E_OBJS.FILE || onObj.Type == E_OBJS.SCHEDULE || onObj.Type == E_OBJS.CALENDAR || onObj.Type == E_OBJS.TRENDLOG)
                        {
                            cfo.InstNr = onObj.InstNr;
                            cfo.AddExistingOptionalProps(onObj);
                        }
                    }

                    Add(cfo);
                }
            }

            // The device object takes onDev's instance number, and its object name is copied
            // unconditionally. Model name, firmware revision, max master and max info frames are
            // copied only when the online device object has them.
            var configObj = new CConfigBacObj(E_OBJS.DEVICE, onDev.InstNr);
            var deviceObj = onDev.get_ObjectById(E_OBJS.DEVICE);
            configObj.UpdateProperty(new CConfigBacProp(E_PROPS.PROP_OBJECT_NAME, deviceObj[E_PROPS.PROP_OBJECT_NAME].Value));

            // Holds the online model name so DeviceType can be set from it further down; it stays
            // empty when the device has no model name.
            string modelname = "";
            // Infos aus Device übernehmen
            if (onDev.get_ObjectById(E_OBJS.DEVICE)[E_PROPS.PROP_MODEL_NAME] != null)
            {
                var devObj = onDev.get_ObjectById(E_OBJS.DEVICE);
                configObj.UpdateProperty(new CConfigBacProp(E_PROPS.PROP_MODEL_NAME, devObj[E_PROPS.PROP_MODEL_NAME].Value));
                modelname = onDev.get_ObjectById(E_OBJS.DEVICE)[E_PROPS.PROP_MODEL_NAME].Value.ToString();
            }

            if (onDev.get_ObjectById(E_OBJS.DEVICE)[E_PROPS.PROP_FIRMWARE_REVISION] != null)
            {
                var devObj = onDev.get_ObjectById(E_OBJS.DEVICE);
                configObj.UpdateProperty(new CConfigBacProp(E_PROPS.PROP_FIRMWARE_REVISION, devObj[E_PROPS.PROP_FIRMWARE_REVISION].Value));
            }

            if (onDev.get_ObjectById(E_OBJS.DEVICE)[E_PROPS.PROP_MAX_MASTER] != null)
            {
                var devObj = onDev.get_ObjectById(E_OBJS.DEVICE);
                configObj.UpdateProperty(new CConfigBacProp(E_PROPS.PROP_MAX_MASTER, devObj[E_PROPS.PROP_MAX_MASTER].Value));
            }

            if (onDev.get_ObjectById(E_OBJS.DEVICE)[E_PROPS.PROP_MAX_INFO_FRAMES] != null)
            {
                var devObj = onDev.get_ObjectById(E_OBJS.DEVICE);
                configObj.UpdateProperty(new CConfigBacProp(E_PROPS.PROP_MAX_INFO_FRAMES, devObj[E_PROPS.PROP_MAX_INFO_FRAMES].Value));
            }

            configObj.ObjectCategory = CBacObj.E_OBJ_CATEGORY.NATIVE_OBJECT;
            configObj.ModificationLocked = true;

            if(finishObjects)
                configObj.Finish();

            Add(configObj);
            ModificationLocked = false;


            // alten DevInfo holen und set it
            CDevInfo odevInfo = onDev.m_devInfo;
            // The online device info is copied through the CDevInfo copy constructor, and
            // ONLINESTAT is raised only when there is info to copy.
            if (odevInfo != null)
            {
                CDevInfo odev = odevInfo;
                m_devInfo = new CDevInfo(odev);
                FireChangeEvent(CBacDev.E_MODIFICATION.ONLINESTAT);
            }

            // DeviceType is replaced only when a non-empty model name differs from the current
            // value.
            if (modelname.Length > 0 && !m_DeviceType.Equals(modelname))
            {
                m_DeviceType = modelname;
            }

            DevSpace = onDev.m_devSpace;

            // Each of the online device's I/O clamps is passed to Add after all objects are in
            // place.
            foreach (var io in onDev.m_IOClamps)
            {
                Add(io);
            }
        }

        /// <summary>
        /// Builds an empty native device with instance 0; name and useInfo go to the base
        /// constructor.
        /// </summary>
        public CConfigBacDev(string name, bool useInfo)
            : base(0, name, useInfo)
        {
            m_objgeneration = E_OBJ_GENERATION.NATIVE;
        }

        public CConfigBacDev(uint identifier, string name)
            : base(identifier, name)
        {
            // Modification is left unlocked so the new device can be edited at once.
            m_modlock = false;		// Modification allowed
            m_objgeneration = E_OBJ_GENERATION.NATIVE;

        }

        /// <summary>
        /// Deep copy of another configuration device via Set. The generation is then forced to
        /// CONFIGDEV, overriding the value Set copied.
        /// </summary>
        public CConfigBacDev(CConfigBacDev configDev, bool bRemovePrefix)
        {
            Set(configDev, bRemovePrefix);
            DevSpace = configDev.m_devSpace;
            m_objgeneration = E_OBJ_GENERATION.CONFIGDEV;
        }

        public CConfigBacDev()
        {
            m_objgeneration = E_OBJ_GENERATION.NATIVE;
        }
        #endregion

        #region operations
        /// <summary>
        /// Creates the device object as a configuration object in the native category and adds it.
        /// </summary>
        protected override void CreateMandatoryDeviceObject(uint identifier, string name)
        {
            log.Warn("[CBacDev.cpp] CConfigBacDev::CreateMandatoryDeviceObject(unsigned int identifier,String ");
            CConfigBacObj configObj = new CConfigBacObj(E_OBJS.DEVICE, identifier, name);
            configObj.ObjectCategory = CBacObj.E_OBJ_CATEGORY.NATIVE_OBJECT;
            Add(configObj);
        }

        /// <summary>
        /// Writes the device in the order XMLRetrieveDevice reads it: nativeDevice, the device's
        /// own XML, the symbol table, then DeviceTerminals. The reader finds the device XML by
        /// position, so this order must be kept.
        /// </summary>
        public XmlNode XMLStoreDevice(XmlDocument doc, bool bRemovePrefix)
        {
            XmlNode devConfigNode = doc.CreateElement("oblerioDevConfig");
            XmlNode nativeDeviceNode = doc.CreateElement("nativeDevice");

            // Each object is treated as a CConfigBacObj. Only native-category objects go into
            // nativeDevice, each written as a generic object holding just a copy of its hardware
            // identifier.
            foreach (CConfigBacObj configObj in m_bacobjs)
            {
                if (configObj.ObjectCategory == CBacObj.E_OBJ_CATEGORY.NATIVE_OBJECT)
                {
                    XmlNode objNode = new CGenericBacObj((CObjIdentifierBacVal)configObj.HardwareIdentifierRaw.Copy()).XMLSerialize(doc);
                    if (objNode != null)
                        nativeDeviceNode.AppendChild(objNode);
                }
            }
            devConfigNode.AppendChild(nativeDeviceNode);

            m_XmlWithModelname = true;
            // The device XML is produced in a separate document with the model-name flag on. Its
            // first child is imported because .NET cannot append a node created by another
            // XmlDocument.
            XmlDocument devDoc = XMLSerialize(bRemovePrefix, false);
            m_XmlWithModelname = false;

            XmlNode importedNode = doc.ImportNode(devDoc.FirstChild, true);
            // If appending fails, the message and stack trace are reported through CComm.Msg. The
            // device XML is then missing, which shifts the positions the reader expects.
            try
            {
                devConfigNode.AppendChild(importedNode);
            }
            catch (Exception ex)
            {
                CComm.Msg(this, ex.Message + ":\n" + ex.StackTrace);
            }

            SymXml.CSymXmlInfo symInfo = m_symXmlInfo;
            // An empty ElreViaSymbolTable element is written even when there is no symbol info,
            // because the loader expects the symbol table in the third position.
            if (symInfo != null)
                devConfigNode.AppendChild(symInfo.GetElreViaNode(doc));
            else
                devConfigNode.AppendChild(doc.CreateElement("ElreViaSymbolTable"));

            // DeviceTerminals is always written, empty when there are no clamps, and clamps whose
            // XMLSerialize returns null are skipped.
            XmlNode terminalsNode = doc.CreateElement("DeviceTerminals");
            foreach (CIO_Clamp clamp in m_IOClamps)
            {
                XmlNode clampNode = clamp.XMLSerialize(doc);
                if (clampNode != null)
                    terminalsNode.AppendChild(clampNode);
            }
            devConfigNode.AppendChild(terminalsNode);

            return devConfigNode;
        }

        /// <summary>
        /// Reads the layout written by XMLStoreDevice by sibling position. It throws
        /// OblerioXMLDeserializeException when the root is not oblerioDevConfig.
        /// </summary>
        public static CConfigBacDev XMLRetrieveDevice(XmlNode xml, bool bRemovePrefix)
        {
            CConfigBacDev nativeDev = null;
            if (xml.Name != "oblerioDevConfig")
                throw new OblerioXMLDeserializeException("Element is not a oblerioDevConfig");

            // nativeDevice is optional; without it the first child is taken as the device XML.
            XmlNode node = xml.FirstChild;
            if (node.Name == "nativeDevice")
            {
                nativeDev = new CConfigBacDev();
                for (XmlNode objNode = node.FirstChild; objNode != null; objNode = objNode.NextSibling)
                {
                    // Each child is deserialized and cast to CConfigBacObj, then marked native.
                    CConfigBacObj obj = (CConfigBacObj)CConfigBacObj.XMLDeserialize(objNode);
                    obj.ObjectCategory = CBacObj.E_OBJ_CATEGORY.NATIVE_OBJECT;
                    nativeDev.Add(obj);
                }
                node = node.NextSibling;
            }

            // The node after nativeDevice, or the first child, is deserialized as the device
            // itself.
            CConfigBacDev configDev = (CConfigBacDev)XMLDeserialize(node);
            node = node.NextSibling;

            // The next sibling is always handed to the symbol parser, including the empty
            // ElreViaSymbolTable element written when no symbol info exists.
            SymXml.CSymXmlParser parser = new SymXml.CSymXmlParser(bRemovePrefix);
            parser.LoadSymbolFile(node);
            CConfigBacDev symDev = parser.CreateDevice();
            node = node.NextSibling;

            // When terminals are present but nativeDevice was not, an empty native device is
            // created to hold them. Otherwise nativeDev can reach CreateDevice as null.
            if (node != null && node.Name == "DeviceTerminals")
            {
                if (nativeDev == null)
                    nativeDev = new CConfigBacDev();
                for (XmlNode clampNode = node.FirstChild; clampNode != null; clampNode = clampNode.NextSibling)
                {
                    CIO_Clamp clamp = new CIO_Clamp();
                    clamp.XMLDeserialize(clampNode);
                    // When no nativeDevice element came first, an empty native device holds the
                    // terminals.
                    nativeDev.Add(clamp);
                }
            }

            // The native list, the symbol-derived device and the deserialized device are combined
            // by CreateDevice.
            return CreateDevice(nativeDev, symDev, configDev);
        }

        /// <summary>
        /// Builds an object but does not add it. The instance number comes from GetNextFreeInstNr.
        /// Native types also get a hardware identifier from the separate hardware counter, so the
        /// two numbers can differ. The name is made unique against this device.
        /// </summary>
        public CConfigBacObj NewObjectFromType(E_OBJS objType)
        {
            CConfigBacObj newObj = new CConfigBacObj(objType, GetNextFreeInstNr(objType));
            if (BMTools.IsNative(objType))
            {
                uint hardwareId = CObjIdentifierBacVal.CreateIdentifier(objType, GetNextFreeHardwareInstNr(objType));
                newObj.HardwareIdentifierRaw.Set(hardwareId);
            }
            newObj.Name = newObj.GetUniqueObjectName(newObj.Name, this);
            return newObj;
        }

        /// <summary>
        /// Add a new CConfigBacObject to this CConfigBacDev
        /// </summary>
        /// <param name="obj">The object to be added</param>
        public void AddSymObjToDevice(CConfigBacObj obj)
        {
            log.Warn("[CBacDev.cpp] CConfigBacDev::AddSymObjToDevice(BACnetModel::CConfigBacObj ");
            // Unlike NewObjectFromType, the object identifier property is overwritten here. A
            // native object's hardware identifier is set to the same identifier value, not taken
            // from the hardware counter.
            uint objectInstance = GetNextFreeInstNr(obj.Type);
            CObjIdentifierBacVal objIdentifier = new CObjIdentifierBacVal(obj.Type, objectInstance);
            obj.UpdateProperty(new CConfigBacProp(E_PROPS.PROP_OBJECT_IDENTIFIER, objIdentifier));
            if (obj.IsNative)
            {
                uint hardwareId = objIdentifier.Get();
                obj.HardwareIdentifierRaw.Set(hardwareId);
            }
            Add(obj);
        }

        /// <summary>
        /// Replaces all CBacObjects of the device by the ones of the source device
        /// The SymXmlInfo and ClientMappings are stay unaffected
        /// </summary>
        public void ReplaceBacObjects(CConfigBacDev SourceDevice, string org_DevName, uint org_instNr)
        {
            log.Warn("[CBacDev.cpp] CConfigBacDev::ReplaceBacObjects(CConfigBacDev ,String ,unsigned int org_instNr");
            // Copies of the source objects are reparented and put straight into m_bacobjs rather
            // than passed through Add. The caller's name and instance number are then restored
            // over whatever the device held.
            m_bacobjs.Clear();
            foreach (CBacObj sourceObj in SourceDevice)
            {
                CBacObj objCopy = sourceObj.Copy();
                objCopy.Parent = this;
                m_bacobjs.Add(objCopy);
            }
            Name = org_DevName;
            InstNr = org_instNr;
            FireChangeEvent(CBacDev.E_MODIFICATION.OBJECTS);
        }

        /// <summary>
        /// Replaces all client mappings of the device by the ones of the source device
        /// </summary>
        public void ReplaceClientMappings(CConfigBacDev SourceDevice)
        {
            log.Warn("[CBacDev.cpp] CConfigBacDev::ReplaceClientMappings(CConfigBacDev ");
            // The source's map instances are added as they are, not copied or reparented, so both
            // devices hold the same objects. If the source is this device, the list is cleared
            // before it is enumerated and ends empty.
            m_ClientMappings.Clear();
            foreach (CClientMap map in SourceDevice.ClientMappingsEnumerator)
            {
                m_ClientMappings.Add(map);
            }
            FireChangeEvent(CBacDev.E_MODIFICATION.CLIENT_MAP);
        }

        /// <summary>
        /// Replaces Broadcast Table of the device by the ones of the source device
        /// The SymXmlInfo and ClientMappings are stay unaffected
        /// </summary>
        public void ReplaceBroadcastTable(CConfigBacDev SourceDevice)
        {
            log.Warn("[CBacDev.cpp] CConfigBacDev::ReplaceBroadcastTable(CConfigBacDev ");
            // The table reference is shared with the source device rather than copied, and the
            // event raised is CLIENT_MAP.
            BroadcastTable = SourceDevice.BroadcastTable;
            FireChangeEvent(CBacDev.E_MODIFICATION.CLIENT_MAP);
        }

        /// <summary>
        /// Attention: Unknown CBacObj is not removed
        /// </summary>
        /// <param name="bacobj"></param>
        /// <returns></returns>
        internal bool Remove(CConfigBacObj bacobj)
        {
            log.Warn("[CBacDev.cpp] CConfigBacDev::Remove(BACnetModel::CConfigBacObj ");
            // Symbol mappings of the object are removed whether or not the base removal found the
            // object; the base result is returned.
            bool removed = base.Remove(bacobj);
            SymXml.CSymXmlInfo symInfo = m_symXmlInfo;
            if (symInfo != null)
                symInfo.RemoveMappingsOfObject(bacobj);
            return removed;
        }

        /// <summary>
        /// Creates a CConfigBacDev from a CGenericBacDev.
        /// </summary>
        /// <param name="genDev"></param>
        /// <returns></returns>
        internal static CConfigBacDev FromGenericDevice(CGenericBacDev genDev)
        {
            // A null device gives null. Each object is wrapped in a new CConfigBacObj, and
            // FinishObjects then adds a device object if none came across.
            if (genDev == null) return null;
            CConfigBacDev configDev = new CConfigBacDev();
            foreach (CBacObj bacObj in genDev)
            {
                CConfigBacObj confObj = new CConfigBacObj(bacObj);
                configDev.Add(confObj);
            }
            configDev.FinishObjects();
            return configDev;
        }

        /// <summary>
        /// Add missing objects after all objects are set
        /// </summary>
        internal void FinishObjects()
        {
            log.Warn("[CBacDev.cpp] CConfigBacDev::FinishObjects( ");
            CConfigBacObj devObj;
            // A missing device object is created with instance 0 and no name. Every object is then
            // finished, and IEC mappings are resolved only when symbol info exists.
            if (get_ObjectById(E_OBJS.DEVICE) == null)
            {
                devObj = new CConfigBacObj(E_OBJS.DEVICE, 0, null);
                this.Add(devObj);
            }
            foreach (CConfigBacObj obj in m_bacobjs)
            {
                obj.Finish();
            }
            if (m_symXmlInfo != null)
            {
                UpdateIntVarMappings();
            }
        }
        #endregion

        #region internal functions

        /// <summary>
        /// Replaces the configuration device data with the data
        /// of the given configuration device.
        /// </summary>
        internal void Set(CConfigBacDev configDev, bool bRemovePrefix)
        {
            log.Warn("[CBacDev.cpp] CConfigBacDev::Set(CConfigBacDev ");
            try
            {
                // Both devices suspend updates so the bulk replacement does not raise intermediate
                // refreshes. The finally block resumes both even if copying fails.
                SuspendUpdate();        // Suspend the actualization while this assignement
                configDev.SuspendUpdate();
                // temporary CBacObjs are not referenced by configDev, these objects have to be refetched after 'configDev.m_bacobjs.Clear()'
                List<CBacObj> removedObjs = new List<CBacObj>(m_bacobjs);
                m_bacobjs.Clear();
                m_modlock = true;
                // The old instance manager is kept for lookup while a fresh one is installed for
                // the objects being re-added.
                var instManager = m_instManager;
                m_instManager = new CInstNrManager();

                foreach (CBacObj configBacObj in configDev.m_bacobjs)
                {
                    CBacObj currentBacObject = null;
                    CConfigBacObj co = null;
                    // Objects for which BMTools.IsNType reports true are skipped with a warning.
                    if (BMTools.IsNType(configBacObj, typeof(CConfigBacObj)))
                    {
                        log.Warn($"Ignoring object {configBacObj} that is not from type CConfigBacObj.");
                        continue;
                    }

                    // An existing configuration object with the same identifier is updated in
                    // place and kept. Removing it from the old manager prevents a second source
                    // object with that identifier from matching it again.
                    if (instManager.TryGetObject(configBacObj.Identifier, ref currentBacObject) && BMTools.IsType(currentBacObject, typeof(CConfigBacObj)))
                    {
                        // if object already exists
                        co = (CConfigBacObj)currentBacObject;
                        co.Set(configBacObj);
                        removedObjs.Remove(currentBacObject);
                        //we don't want to find the same object twice
                        instManager.RemoveObject(currentBacObject);
                    }
                    else
                    {
                        // if object doesn't already exist
                        co = new CConfigBacObj(configBacObj);
                    }

                    // Each object is added while locked, then its lock is restored to the source
                    // object's value. The object keeps the source's lock state, not the locked
                    // state Add saw.
                    bool objModLock = configBacObj.ModificationLocked;
                    co.ModificationLocked = true;
                    Add(co);                    // Add calls also ClearDeviceCache()
                    co.ModificationLocked = objModLock;
                }

                E_OBJ_GENERATION objgeneration = configDev.m_objgeneration;
                m_objgeneration = objgeneration;

                string Copyright = configDev.m_Copyright;
                m_Copyright = Copyright;

                string OverrideRevision = configDev.m_OverrideRevision;
                m_OverrideRevision = OverrideRevision;

                string DeviceType = configDev.m_DeviceType;
                m_DeviceType = DeviceType;

                string CreationTool = configDev.m_CreationTool;
                m_CreationTool = CreationTool;

                ValueType CreationDateTime = configDev.m_CreationDateTime;
                m_CreationDateTime = CreationDateTime;

                ValueType CreationUtcDateTime = configDev.m_CreationUtcDateTime;
                m_CreationUtcDateTime = CreationUtcDateTime;

                string UserVersion = configDev.m_userVersion;
                this.UserVersion = UserVersion;

                string UserComment = configDev.m_userComment;
                this.UserComment = UserComment;

                string UserId = configDev.m_userID;
                this.UserId = UserId;

                // Broadcast table, port, IP and MS/TP settings are copied through copy
                // constructors, so later edits to the source do not affect this device.
                CBroadcastTable BroadcastTable = new CBroadcastTable(configDev.m_broadcastTable);
                this.m_broadcastTable = BroadcastTable;

                PortSettings = new CPTPSettings(configDev.PortSettings);
                IPSettings = new CIPSettings(configDev.IPSettings);
                MSTPSettings = new CMSTPSettings(configDev.MSTPSettings);
                Password = configDev.Password;

                // Client maps are deep-copied and reparented here, unlike ReplaceClientMappings.
                m_ClientMappings = new List<CClientMap>(configDev.m_ClientMappings.Count);
                foreach (CClientMap map in configDev.m_ClientMappings)
                {
                    CClientMap mapCopy = new CClientMap(map);
                    mapCopy.Parent = this;
                    m_ClientMappings.Add(mapCopy);
                }

                // The symbol info is rebuilt against this device, applying bRemovePrefix; a source
                // without symbol info clears it here.
                if (configDev.SymXmlInfo != null)
                    SymXmlInfo = new SymXml.CSymXmlInfo(configDev.SymXmlInfo, this, bRemovePrefix);
                else
                    SymXmlInfo = null;

                if (configDev.m_overrideSource != null)
                    m_overrideSource = configDev.m_overrideSource;
                else
                    m_overrideSource = null;

                // The device lock takes the source's value only after all objects were added with
                // m_modlock forced true.
                m_modlock = configDev.ModificationLocked;

                CBacDev.E_MODIFICATION Modified = configDev.m_modified;
                this.m_modified = Modified;

                this.m_objmodcount = configDev.m_objmodcount;

                GuiInfo = configDev.GuiInfo.Copy();

                var overrideDev = configDev.m_overrideDev;
                // The override device is shared by reference, not copied.
                m_overrideDev = overrideDev;

                DevAddress = configDev.DevAddress;

                // Online flags are copied only when both devices already have device info; none is
                // created here.
                if (DeviceInfo != null && configDev.DeviceInfo != null)
                {
                    DeviceInfo.IsOnline = configDev.DeviceInfo.IsOnline;
                    DeviceInfo.IsUnknownState = configDev.DeviceInfo.IsUnknownState;
                }

                DeviceOverrrideID = configDev.DeviceOverrrideID;
                DeviceOverrrideIDValid = configDev.DeviceOverrrideIDValid;
                BBMDID = configDev.BBMDID;
                BBMDIDValid = configDev.BBMDIDValid;
                RemoteMappingID = configDev.RemoteMappingID;
                RemoteMappingIDValid = configDev.RemoteMappingIDValid;
                EdePrefix = configDev.EdePrefix;
                m_DeviceMonitorDisabled = configDev.m_DeviceMonitorDisabled;

                // Clamps are replaced by copies, and objects are assigned to terminals only when
                // at least one clamp exists.
                m_IOClamps.Clear();
                foreach (CIO_Clamp io in configDev.m_IOClamps)
                    Add(new CIO_Clamp(io));

                if (m_IOClamps.Count > 0)
                    AssignObjectsToTerminals(false);

                // update removed objects:
                // fire delete event only for temporary objs and not for config objs
                foreach (CBacObj obj in removedObjs)
                    obj.FireChangeEvent(new ObjectChgEventArgs(CEventUpdater.E_ACTION.DELETED));
            }
            finally
            {
                // After updates resume, a combined NAME_MAP, CLIENT_MAP, OBJECTS and ATTRIBUTES
                // change is raised, but only when no exception escaped.
                ResumeUpdate();
                configDev.ResumeUpdate();
            }

            // Is the necessary to do every time
            FireChangeEvent(new DeviceChgEventArgs(
                CBacDev.E_MODIFICATION.NAME_MAP |
                CBacDev.E_MODIFICATION.CLIENT_MAP |
                CBacDev.E_MODIFICATION.OBJECTS |
                CBacDev.E_MODIFICATION.ATTRIBUTES
            ));
        }

        /// <summary>
        /// Values are compatible for mapping exactly when IsEqualDataType says they share a data
        /// type.
        /// </summary>
        internal static bool CheckCompatibleMappingValues(CBacVal val1, CBacVal val2)
        {
            log.Warn("[CBacDev.cpp] CConfigBacDev::CheckCompatibleMappingValues(CBacVal ,CBacVal ");
            return val1.IsEqualDataType(val2);
        }

        /// <summary>
        /// Returns the Generated ObjNameMap
        /// </summary>
        /// <returns></returns>
        internal Dictionary<string, CObjIdentifierBacVal> GenerateObjNameMap()
        {
            // Only SYMXML_OBJECT objects are entered, keyed by SymXmlName. Dictionary.Add throws
            // ArgumentException when two objects share a name. The result is returned, not stored
            // in m_objNameMap.
            Dictionary<string, CObjIdentifierBacVal> objectNameMap = new Dictionary<string, CObjIdentifierBacVal>();

            foreach (CConfigBacObj configBacObject in m_bacobjs)
            {
                if (configBacObject.ObjectCategory == CBacObj.E_OBJ_CATEGORY.SYMXML_OBJECT)
                {
                    objectNameMap.Add(configBacObject.SymXmlName, configBacObject.Id);
                }
            }

            return objectNameMap;
        }

        /// <summary>
        /// Sets all mappings which are defined as 'IntMap' references. Also sets all objects with no
        /// ID.
        /// </summary>
        internal void UpdateIntVarMappings()
        {
            log.Warn("[CBacDev.cpp] CConfigBacDev::UpdateIntVarMappings( ");
            // For each property with an IntMap reference, the matching IEC variable is resolved
            // and a mapping added. If the variable is missing, a message is shown and the
            // reference removed. Afterwards the reference-to-name map is cleared.
            SymXml.CSymXmlInfo currentSymXmlInfo = m_symXmlInfo;
            if (currentSymXmlInfo != null)
            {
                CConfigBacProp configProp;
                foreach (CConfigBacObj configObject in m_bacobjs)
                {
                    // gebe alle mappings im symxml anhand der obj/prop mapping sections zurück
                    foreach (CBacProp bacProp in configObject.BacProps)
                    {
                        // Every property is cast to CConfigBacProp, so the device is expected to
                        // hold configuration properties only.
                        configProp = (CConfigBacProp)bacProp;
                        if (configProp.IntMapReference != null)
                        {
                            string symVarName = null;
                            if (currentSymXmlInfo.IntMapRefNameMap != null)
                            {
                                // When a name map exists but lacks this reference, nothing
                                // happens: no mapping, no message, and the reference stays on the
                                // property.
                                if (currentSymXmlInfo.IntMapRefNameMap.TryGetValue(configProp.IntMapReference, out symVarName))
                                {
                                    SymXml.CSymVar symVar = currentSymXmlInfo.GetVariableByName(symVarName);
                                    if (symVar != null)
                                        currentSymXmlInfo.AddMapping(configProp, symVar);
                                    else
                                    {
                                        CComm.Msg(this, string.Concat("Couldn't create mapping between Property ", configProp.ToString(), " in Object ", configObject.ToString(), " and IEC variable ", symVarName, ": IEC Variable not found."));
                                        configProp.RemoveIntMapping();
                                    }
                                }
                            }
                            else
                            {
                                // Without a name map the variable is looked up by the reference
                                // itself.
                                SymXml.CSymVar symVar = currentSymXmlInfo.GetVariableByReference(configProp.IntMapReference);
                                if (symVar == null)
                                {
                                    CComm.Msg(this, string.Concat("Couldn't create mapping between Property ", configProp.ToString(), " in Object ", configObject.ToString(), " and IEC variable ", configProp.IntMapReference.ToString(), ": IEC Variable not found."));
                                    configProp.RemoveIntMapping();
                                }
                                else
                                    currentSymXmlInfo.AddMapping(configProp, symVar);
                            }
                        }
                    }
                }
                currentSymXmlInfo.ClearIntMapRefNameMap();
            }
        }

        internal void LinkSymXmlObject(CConfigBacObj localObj, string symXmlName)
        {
            log.Warn("[CBacDev.cpp] CConfigBacDev::LinkSymXmlObject(CConfigBacObj ,String ");
            // The object must already belong to this device and the name must be non-empty. A name
            // linked twice makes Dictionary.Add throw.
            if (localObj.Parent != this)
                throw new ArgumentException("The given object is not part of the device", nameof(localObj));
            if (string.IsNullOrEmpty(symXmlName))
                throw new ArgumentException("The given SymXmlName is not valid.", nameof(symXmlName));
            // Initialize ObjNameMap if
            if (m_objNameMap == null)
                m_objNameMap = new Dictionary<string, CObjIdentifierBacVal>();

            m_objNameMap.Add(symXmlName, localObj.Id);
        }
        #endregion

        #region Enumerators
        public TypedEnumerator<CClientMap> ClientMappingsEnumerator
        {
            // Wraps the live list enumerator, so adding or removing mappings while enumerating
            // makes List<T> throw InvalidOperationException.
            get { return new TypedEnumerator<CClientMap>(m_ClientMappings.GetEnumerator()); }
        }
        #endregion
        /// <summary>
        /// Mussobjekt?
        /// </summary>
        public static bool IsMandatoryObject(CBacObj obj)
        {
            // Null throws. Only the DEVICE object counts as mandatory; every other type returns
            // false.
            log.Warn("[CBacDev.cpp] CConfigBacDev::IsMandatoryObject(CBacObj ");
            if(obj == null)
                throw new ArgumentNullException("obj must have a value");

            E_OBJS objType = obj.Type;
            CObjIdentifierBacVal objId = obj.Id;
            CUnsignedBacVal objInstNr = (CUnsignedBacVal)objId[1];
            if(objType == E_OBJS.DEVICE)
                return true;
            else
                return false;
        }
        public bool IsMSTP()
        {
            log.Info("[CBacDev.cpp] CConfigBacDev::IsMSTP(  ) ");
            // True when the device object carries PROP_MAX_MASTER. For example, a device built
            // from an online device reporting max master gets the property copied and reports
            // MS/TP.
            foreach (var prop in this.get_ObjectById(E_OBJS.DEVICE).BacProps)
            {
                 if (prop.Id == E_PROPS.PROP_MAX_MASTER)
                 {
                    return true;
                 }
            }
            return false;
        }


        /// <summary>
        /// Adds the given client map to this device.
        /// Raises a DeviceChangedEvent.
        /// </summary>
        /// <param name="map">client map to be added</param>
        public void AddClientMapping(CClientMap map)
        {
            log.Warn("[CBacDev.cpp] CConfigBacDev::AddClientMapping(CClientMap ");
            // A null map throws OblerioAppException.
            if (map == null)
                throw new OblerioAppException("map is null");

            CClientMap map2 = map;
            // A map owned by another device is copied and reparented, so the caller's map is left
            // unchanged.
            if (map.Parent != this)
            {
                map2 = new CClientMap(map);
                map2.Parent = this;
            }

            // A symbol-variable mapping cannot be resolved without symbol info, so it is dropped
            // with only a log entry.
            if (map2.LocalMappingType == CClientMap.E_LOCAL_MAPPING.SYM_VAR && m_symXmlInfo == null)
            {
                // there is no symxml or our symxml info is not valid
                log.Warn("Either SymXML Info does not exist or mapping type is not local mapping");
                return;
            }

            // A rejected mapping is reported with its local object/property and its remote
            // reference. Element 3 of RemotePropRef is printed first, then the remote object and
            // property.
            if (!CanAddMapping(map2))
            {
                CPropIdentifierBacVal localProp = (CPropIdentifierBacVal)map2.LocalPropRef[1];
                string strMap = ((CObjIdentifierBacVal)map2.LocalPropRef[0]).ToString() + "/" + localProp.ToString();

                CPropIdentifierBacVal remoteProp = (CPropIdentifierBacVal)map2.RemotePropRef[1];
                CObjIdentifierBacVal remoteObj = (CObjIdentifierBacVal)map2.RemotePropRef[0];
                string strMap2 = ((CObjIdentifierBacVal)map2.RemotePropRef[3]).ToString() + "/" + remoteObj.ToString() + "/" + remoteProp.ToString();

                CComm.Msg(this, "Error: Local property " + strMap + " is not available. Ignoring clientmapping to " + strMap2 + ".");
                return;
            }

            m_ClientMappings.Add(map2);
            // A local-property mapping also notifies that property, when it resolves and has
            // modified events enabled, before the device-level CLIENT_MAP event.
            if (map.LocalMappingType == CClientMap.E_LOCAL_MAPPING.LOCAL_PROP)
            {
                CBacProp localProp = map2.LocalReference;
                if (localProp != null && localProp.EnableModifiedEvent == true)
                {
                    localProp.FireChangeEvent(new PropertyChgEventArgs(PropertyChgEventArgs.E_MODIFICATION.CLIENTMAP));
                }
            }
            FireChangeEvent(E_MODIFICATION.CLIENT_MAP);
        }

        /// <summary>
        /// Writing mappings are always allowed. A reading mapping is refused when another reading
        /// mapping already targets the same variable instance. For example, one writer plus one
        /// reader is accepted, but a second reader is not.
        /// </summary>
        internal bool CanAddMapping(SymXml.CSymVar dp, CClientMap.E_TYPE type)
        {
            log.Warn("[CBacDev.cpp] CConfigBacDev::CanAddMapping(SymXml::CSymVar ,CClientMap::E_TYPE type");
            System.Diagnostics.Debug.Assert(dp != null, "Invalid symVar");

            if (type == CClientMap.E_TYPE.TYPE_WRITING)
                return true;

            foreach (CClientMap map in m_ClientMappings)
            {
                if (map.SymVar == dp && map.MappingType == CClientMap.E_TYPE.TYPE_READING)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// A map owned by this device resolves its local property and applies the single-reader
        /// rule. A foreign map only checks that the referenced object exists and has the property.
        /// Symbol-variable maps are resolved through a temporary reparented copy, and any other
        /// mapping type is refused.
        /// </summary>
        internal bool CanAddMapping(CClientMap map)
        {
            log.Warn("[CBacDev.cpp] CConfigBacDev::CanAddMapping(CClientMap ");
            if (map.LocalMappingType == CClientMap.E_LOCAL_MAPPING.LOCAL_PROP)
            {
                if (map.Parent == this)
                {
                    CBacProp lp = map.LocalReference;
                    return lp == null ? false : CanAddMapping(lp, map.MappingType);
                }
                else
                {
                    CObjIdentifierBacVal localObj = (CObjIdentifierBacVal)map.LocalPropRef[0];
                    CBacObj bacObj = GetObject(localObj);

                    if (bacObj == null)
                        return false;

                    CPropIdentifierBacVal localProp = (CPropIdentifierBacVal)map.LocalPropRef[1];
                    return bacObj[(E_PROPS)localProp.Get()] != null;
                }
            }

            if (map.LocalMappingType == CClientMap.E_LOCAL_MAPPING.SYM_VAR)
            {
                if (m_symXmlInfo != null)
                {
                    CClientMap cmTmp = new CClientMap(map);
                    cmTmp.Parent = this;
                    return CanAddMapping(cmTmp.SymVar, map.MappingType);
                }

                return false;
            }

            return false;
        }

        /// <summary>
        /// Same single-reader rule for local properties, comparing property instances by reference.
        /// </summary>
        public bool CanAddMapping(CBacProp prop, CClientMap.E_TYPE type)
        {
            log.Warn("[CBacDev.cpp] CConfigBacDev::CanAddMapping(CBacProp ,CClientMap::E_TYPE type");
            System.Diagnostics.Debug.Assert(prop != null, "Invalid property");

            if (type == CClientMap.E_TYPE.TYPE_WRITING)
                return true;

            foreach (CClientMap map in m_ClientMappings)
            {
                if (map.LocalReference == prop && map.MappingType == CClientMap.E_TYPE.TYPE_READING)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Removes the given client map from this device.
        /// Raises a DeviceChangedEvent.
        /// </summary>
        /// <param name="map"></param>
        public void RemoveClientMapping(CClientMap map)
        {
            log.Warn("[CBacDev.cpp] CConfigBacDev::RemoveClientMapping(CClientMap ");
            if (map == null)
                throw new OblerioAppException("map is null");

            // A map that is not in the list is ignored by List.Remove, but the events still fire
            // and its Parent is still cleared.
            m_ClientMappings.Remove(map);

            if (map.LocalMappingType == CClientMap.E_LOCAL_MAPPING.LOCAL_PROP)
            {
                CBacProp localProp = map.LocalReference;
                if (localProp != null && localProp.EnableModifiedEvent == true)
                {
                    localProp.FireChangeEvent(new PropertyChgEventArgs(PropertyChgEventArgs.E_MODIFICATION.CLIENTMAP));
                }
            }

            FireChangeEvent(E_MODIFICATION.CLIENT_MAP);
            // Parent is cleared last, after the events have been raised.
            map.Parent = null;
        }

        /// <summary>
        /// Callers invoke this after changing the IP settings object, since editing it directly
        /// raises no event.
        /// </summary>
        public void IPSettingsChanged()
        {
            log.Warn("[CBacDev.cpp] CConfigBacDev::IPSettingsChanged( ");
            FireChangeEvent(E_MODIFICATION.IPSETTINGS);

        }

        public void MSTPSettingsChanged()
        {
            log.Warn("[CBacDev.cpp] CConfigBacDev::MSTPSettingsChanged( )");
            FireChangeEvent(E_MODIFICATION.MSTPSETTINGS);
        }

        /// <summary>
        /// Parses creation timestamps in the form year-month-day, 'T', then hour:minute:second. The
        /// UTC variant also requires a trailing zzz offset. The current culture is passed, and
        /// ParseExact throws FormatException on any mismatch. The DateTime is returned boxed as
        /// ValueType.
        /// </summary>
        public static ValueType XMLToCreationDateTime(string value, bool utc)
        {
            CultureInfo culture = CultureInfo.CurrentCulture;

            if (utc)
                return DateTime.ParseExact(value, "yyyy'-'MM'-'dd'T'HH':'mm':'sszzz", culture);
            else
                return DateTime.ParseExact(value, "yyyy'-'MM'-'dd'T'HH':'mm':'ss", culture);
        }

    }
	#endregion
}
