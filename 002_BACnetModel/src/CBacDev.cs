using System.Collections.Generic;
using System;
using System.Diagnostics;



namespace BACnetModel
{
	/// <summary>
/// Represents a BACnet Device according to the BACnet standard.
/// </summary>
/// <remarks>
/// This class is the central entry point for the BELBERIX XML Library. 
/// XmlInterface does the parsing and serialization of XML files for the
/// CBacDev. The GSDConverter uses classes derived classes of CBacDev to
/// offer the desired behavior to the user.
/// 
/// Besides BACnet Properties and Objects the class also holds additional
/// information (i.e. the Comment) required by the BELBERIX Library.
/// 
/// BACnetModel includes also CObjBacVal which handles special identifiers of BACnet objects. 
/// </remarks>
	/// <seealso cref="CBacObj"/>
	/// <seealso cref="CBacProp"/>
	/// <seealso cref="CObjIdentifierBacVal"/>
	public class CBacDev: CBacElement<CBacDev, CBacPool>, System.Collections.IEnumerable, IReqSaver, System.IEquatable<CBacDev>
	{
        private DeviceChangedHandler m_deviceChanged;
        internal List<CIO_Clamp> m_IOClamps;
        protected List<CBacObj> m_bacobjs;
        protected CInstNrManager m_instManager;
        protected bool m_modlock;
        protected CBacDev.E_MODIFICATION m_modified;
        protected uint m_objmodcount;
        protected internal CDevInfo m_devInfo;
        protected internal CDevSpace m_devSpace;
        protected int m_activescans;
        protected uint m_DeviceOverrrideID;
        protected uint m_BBMDID;
        protected uint m_RemoteControlerMappingID;
        protected bool m_DeviceOverrrideIDValid;
        protected bool m_BBMDIDValid;
        protected bool m_RemoteControlerMappingIDValid;
        protected bool m_DeviceMonitorDisabled;
        protected string m_EdePrefix;
        private CReqSaver m_reqSaver;
        private object m_scanReq;
        private bool m_needResort;
        private Type m_lastSortComparer;
        private List<CBacObj> m_sortedEnumCache;
        private bool m_needClampResort;
        private Type m_lastClampSortComparer;
        private List<CIO_Clamp> m_sortedEnumClampCache;

		/// <summary>
		/// This is the constructor for an ordinary device without BELBERIX specific info.
		/// </summary>
		public CBacDev(uint id, string name, CUnsignedBacVal vendorId, CDevInfo devInfo)
		{
			log.Warn("[CBacDev.cpp] CBacDev::CBacDev(unsigned int id,String ,CUnsignedBacVal ,CDevInfo ");

			// Init must run before anything else, because it creates the lists and the instance
			// manager used by Add.
			Init();
			CreateMandatoryDeviceObject(id, name);
			VendorId = vendorId;
			m_devInfo = devInfo;
			
log.Warn("[CBacDev.cpp] CBacDev::FireChangeEvent(E_MODIFICATION reason");

			FireChangeEvent(new DeviceChgEventArgs(E_MODIFICATION.ONLINESTAT));

			// This reads devInfo directly, so a null devInfo throws here, after the event has
			// already fired.
			bool onlineStat = devInfo.IsOnline;
			CComm.Msg(this, "Device " + name + " Online Status =" + onlineStat);
		}

		/// <summary>
		/// This constructor is intended to create a CBacDev using data from an belberix library config (which might not be present).
		/// </summary>
		/// <param name="name">The name of the device.</param>
		/// <param name="identifier">The BACnet identifier of the device (without BELBERIX extension values)</param>
		/// <param name="useInfo">Set if the config data should be initialized.</param>
		public CBacDev(uint identifier, string name, bool useInfo)
		{
			log.Warn("[CBacDev.cpp] CBacDev::CBacDev(unsigned int identifier,System::String ,bool useInfo");

			Init();
			CConfigBacObj devObj = new CConfigBacObj(E_OBJS.DEVICE, CObjIdentifierBacVal.UintToInst(identifier), name);
			// The device object is added directly as a CConfigBacObj, without
			// CreateMandatoryDeviceObject.
			Add(devObj);
		}

		/// <summary>
		/// Constructs a device with the given name and insatnce number.
		/// </summary>
		/// <param name="identifier">The BACnet identifier of the device (without BELBERIX extension values)</param>
		/// <param name="name"> The name of the device.</param>
		/// <seealso cref="Name"/>
		/// <seealso cref="InstNr"/>
		public CBacDev(uint identifier, string name)
		{
			log.Warn("[CBacDev.cpp] CBacDev::CBacDev(unsigned int identifier,String ");

			Init();
			CreateMandatoryDeviceObject(identifier, name);
		}

		/// <summary>
		/// Constructs a device with no information. Only for Debugging purpose!
		/// </summary>
		public CBacDev()
		{
			log.Warn("[CBacDev.cpp] CBacDev::CBacDev( ");

			Init();
		}

		/// <summary>
		/// The name of the device.
		/// </summary>
		/// <remarks>The device name is the name attached to the object of type DEVICE.</remarks>
		/// <seealso cref="InstNr"/>
		/// <seealso cref="E_OBJS.DEVICE"/>
		/// <seealso cref="CBacObj.Name"/>
		/// <seealso cref="CBacObj.Type"/>
		public string Name
		{
			get {
				string name;
				if (this.get_ObjectById(E_OBJS.DEVICE) != null)
				{
					name = this.get_ObjectById(E_OBJS.DEVICE).Name;
				}
				else
				{
					name = "<Unnamed>";
				}

				return name;
			}
			set {
				log.Warn("[CBacDev.cpp] CBacDev::Name::set(String ");

				// Setting the name throws NullReferenceException when there is no device object.
				this.get_ObjectById(E_OBJS.DEVICE).Name = value;
			}
		}

		/// <summary>
		/// The instance number of the device.
		/// </summary>
		/// <remarks>The instance number of the device is the second dword of the BACnetIdentifier
		/// attached to the object of type DEVICE.</remarks>
		/// <seealso cref="Name"/>
        /// <seealso cref="E_OBJS.DEVICE"/>
		/// <seealso cref="CObjIdentifierBacVal"/>
		/// <seealso cref="CBacObj.Type"/>
		/// <seealso cref="CObjTypeBacVal"/>
		public uint InstNr
        {
            get
            {
    			log.Warn("[CBacDev.cpp] CBacDev::InstNr::get( ");

	    		uint nr;
		    	if (this.get_ObjectById(E_OBJS.DEVICE) != null)
			    {
				    // Element 1 of the device identifier holds the instance number. With no device
				    // object the value is 0.
				    nr = ((BACnetModel.CUnsignedBacVal)this.get_ObjectById(E_OBJS.DEVICE).Id[1]).Get();
			    }
			    else
			    {
				    nr = 0;
			    }
			    return nr;
            }
            set
            {
    			log.Warn("[CBacDev.cpp] CBacDev::InstNr::set(unsigned int instNr");

	    		((BACnetModel.CUnsignedBacVal)(this.get_ObjectById(E_OBJS.DEVICE).Id[1])).Set(value);
            }
		}

        /// <summary>
        /// Device Overwrite ID.
        /// </summary>
        public uint DeviceOverrrideID
        {
            get { return m_DeviceOverrrideID; }
            set { m_DeviceOverrrideID = value; }
        }
        /// <summary>
        /// Device Overwrite Flag.
        /// </summary>
        public bool DeviceOverrrideIDValid
        {
            get { return m_DeviceOverrrideIDValid; }
            set { m_DeviceOverrrideIDValid = value; }
        }
        /// <summary>
        /// Device Monitor Flag
        /// </summary>
        public bool DeviceMonitorDisabled
        {
            get { return m_DeviceMonitorDisabled; }
            set { m_DeviceMonitorDisabled = value; }

        }
        /// <summary>
        /// BBMD ID if device is a router.
        /// </summary>
        public uint BBMDID
        {
            get { return m_BBMDID; }
            set { m_BBMDID = value; }
        }
        /// <summary>
        /// BBMD Flag if device is a router.
        /// </summary>
        public bool BBMDIDValid
        {
            get { return m_BBMDIDValid; }
            set { m_BBMDIDValid = value; }
        }
        /// <summary>
        /// Remote controller mapping ID if device is a router.
        /// </summary>
        public uint RemoteMappingID
        {
            get { return m_RemoteControlerMappingID; }
            set { m_RemoteControlerMappingID = value; }
        }
        /// <summary>
        /// Remote controller mapping flag if device is a router.
        /// </summary>
        public bool RemoteMappingIDValid
        {
            get { return m_RemoteControlerMappingIDValid; }
            set { m_RemoteControlerMappingIDValid = value; }
        }
        /// <summary>
        /// EDE Prefix if device is a EDE device.
        /// </summary>
        public string EdePrefix
        {
            get { return m_EdePrefix; }
            set { m_EdePrefix = value; }
        }

		/// <summary>
		/// The identifier of the device.
		/// </summary>
        /// <seealso cref="E_OBJS.DEVICE"/>
        public uint Identifier
        {
            get
            {
	    		log.Warn("[CBacDev.cpp] CBacDev::Identifier::get( ");

		    	if (get_ObjectById(E_OBJS.DEVICE) == null)
		    	{
			    	// uint.MaxValue marks a device without a device object.
			    	return uint.MaxValue;
			    }
			    else
			    {
			        return get_ObjectById(E_OBJS.DEVICE).Identifier;
			    }
            }
            internal set
            {
	    		log.Warn("[CBacDev.cpp] CBacDev::Identifier::set(unsigned int identifier");

		    	get_ObjectById(E_OBJS.DEVICE).Identifier = value;
            }
		}

		/// <summary>
		/// The VendorId of the device.
		/// </summary>
		/// <remarks>The VendorId is the unsigned value of the property VENDOR_IDENTIFIER.
		/// If the device object or the property is missing the function returns null.</remarks>
		/// <seealso cref="E_PROPS.PROP_VENDOR_IDENTIFIER"/>
		public CUnsignedBacVal VendorId
        {
            get
            {
            	if (this.get_ObjectById(E_OBJS.DEVICE) == null)
				{
					Debug.Print("Missing device object");
					return null;
				}

				CBacProp prop = this.get_ObjectById(E_OBJS.DEVICE)[E_PROPS.PROP_VENDOR_IDENTIFIER];

				// A missing vendor property gives null, not 0.
				return prop == null ? null : (CUnsignedBacVal)prop.Value;
            }
            internal set
            {
	       		log.Warn("[CBacDev.cpp] CBacDev::VendorId::set(CUnsignedBacVal ");

				CBacProp prop;
				CBacObj bacDevObj = this.get_ObjectById(E_OBJS.DEVICE);

				if (bacDevObj == null)
				{
					Debug.Print("Missing device object");
					return;
				}

				prop = bacDevObj[E_PROPS.PROP_VENDOR_IDENTIFIER];
				// A missing vendor property is created, so the setter works on a device object
				// without one.
				if (prop == null)
				{
					prop = new CBacProp(E_PROPS.PROP_VENDOR_IDENTIFIER);
					bacDevObj.Add(prop);
				}
				prop.Value = value;
			}
		}

		/// <summary>
		/// Checks if the VendorID of the device is 222 meaning the device is a OBLERIO
		/// device.
		/// </summary>
		/// <seealso cref="VendorId"/>
		/// <seealso cref="OblerioVendorId"/>
		public bool IsOblerio
		{
			get {
				return this.VendorId != null && this.VendorId.Get() == 222u;
			}
			internal set {
				// The vendor id must already exist, because this setter changes its value and
				// never creates it.
				if (this.VendorId == null)
				{
					throw new OblerioMissingValueException("VendorID missing. Cannot modify VendorId.");
				}
				if (value)
				{
					this.VendorId.Set(222u);
				}
				else
				{
					// Clearing the flag sets the vendor id to 0.
					this.VendorId.Set(0);
				}
				log.Warn("[CBacDev.cpp] CBacDev::FireChangeEvent(E_MODIFICATION reason");
				FireChangeEvent(new DeviceChgEventArgs(E_MODIFICATION.OBJECTS | E_MODIFICATION.ATTRIBUTES));
			}
		}

		/// <summary>
		///Checks if the device supports life savety.
		/// </summary>
		/// <remarks>The values checks if an object of type LIFE_SAFETY_POINT or LIFE_SAFETY_ZONE
		/// is present in the device. </remarks>
        /// <seealso cref="E_OBJS.DEVICE"/>
		/// <seealso cref="CBacObj"/>
		/// <seealso cref="CBacObj.Type"/>
		/// <seealso cref="E_OBJS.LIFE_SAFETY_POINT"/>
		/// <seealso cref="E_OBJS.LIFE_SAFETY_ZONE"/>
		public bool IsSupportingLifeSavety
        {
            get
            {
	    		log.Warn("[CBacDev.cpp] CBacDev::IsSupportingLifeSavety::get( ");

				CBacObj point = this.get_ObjectById(E_OBJS.LIFE_SAFETY_POINT);
				CBacObj zone = this.get_ObjectById(E_OBJS.LIFE_SAFETY_ZONE);
			    int ret = (point == null && zone == null)?0:1;
			    return ret != 0;
            }
		}

		/// <summary>
		/// The amount of BACnet objects in the device.
		/// </summary>
		/// <seealso cref="BACnetModel.CBacObj"/>
		public int Count {
			get {
				return m_bacobjs.Count;
			}
		}

		/// <summary>
		/// The amount of cached BACnet objects in the device.
		/// </summary>
		/// <remarks>This may be different than count if the cache isn't cleared when BACnet objects are deleted</remarks>
		/// <seealso cref="BACnetModel.CBacObj"/>
		/// <seealso cref="Count"/>
		public int ObjCacheCount {
			get {
				return m_sortedEnumCache == null ? 0 : m_sortedEnumCache.Count;
			}
		}

		/// <summary>
		/// The BACnet object containing the device specific properties.
		/// </summary>
        /// <seealso cref="E_OBJS"/>
        /// <seealso cref="E_OBJS.DEVICE"/>
		/// <seealso cref="BACnetModel.CBacObj"/>
		public CBacObj DeviceObj {
			get {
				return this.get_ObjectById(E_OBJS.DEVICE);
			}
		}

        /// <summary>
		/// The BELBERIX extension for the device.
		/// </summary>
		/// <seealso cref="BACnetModel.CDevSpace"/>
        public CDevSpace DevSpace
        {
            get {
                return m_devSpace;
            }
            internal set {
	    		log.Warn("[CBacDev.cpp] CBacDev::DevSpace::set(CDevSpace ");
	    		m_devSpace = value;
                log.Warn("[CBacDev.cpp] CBacDev::FireChangeEvent(E_MODIFICATION reason");
	    		FireChangeEvent(new DeviceChgEventArgs(E_MODIFICATION.DEVLINKS));
	    	}
		}

		/// <summary>
		/// The BELBERIX extension for the Gui information.
		/// </summary>
		public CDevGuiInfo DevGuiInfo
		{
			get {
				return (CDevGuiInfo)GuiInfo;
			}
		}

        /// <summary>
		/// Read access to the objects of a device.
		/// </summary>
		/// <param name="id">the object type of the requested object.</param>
		/// <remarks>This function will return the first object with the requested type
		/// contained in the list of objects. As for some physical devices
		/// more than one instance of an object can exist this may not be the desired one.
		/// In to get a specific instance use <see cref="GetObject(CObjIdentifierBacVal)"/> instead.</remarks>
		/// <seealso cref="E_OBJS"/>
		/// <seealso cref="BACnetModel.CBacObj"/>
		public CBacObj get_ObjectById(E_OBJS id)
		{
			List<CBacObj> list = m_bacobjs;
			if (list == null)
			{
				return null;
			}

			foreach (CBacObj obj in list)
			{
				if (obj.Type == id)
				{
					return obj;
				}
			}
			return null;
		}

		/// <summary>
		/// Returns a BACnet objects according to the given id and instance number.
		/// </summary>
		/// <param name="objIdent">The identifier of the object, containing type and instance number of the object.</param>
		/// <seealso cref="CObjIdentifierBacVal"/>
		/// <seealso cref="CObjTypeBacVal.Get"/>
		/// <seealso cref="CUnsignedBacVal.Get"/>
		public CBacObj GetObject(CObjIdentifierBacVal objIdent)
		{
			uint instNr;
            uint objId;
            CBacObj obj = null;

			// Extract info of ObjIdentifier
			if (objIdent == null)
			{
				return null;
			}
			CUnsignedBacVal unsig = (CUnsignedBacVal)(objIdent)[1];
			CObjTypeBacVal type = (CObjTypeBacVal)(objIdent)[0];
			instNr = unsig.Get();
			// The lookup key puts the object type in the bits above 22 and the instance number in
			// the low 22 bits. Example: type 3, instance 5 gives 3 << 22 = 12582912, OR 5 =
			// 12582917. An instance number of 4194304 or more spills into the type bits.
			objId = (((uint)type.Get()) << 22) | instNr;

		  obj = null;
			m_instManager.TryGetObject(objId, ref obj);

			return obj;
		}

		/// <summary>
		/// Returns a BACnet objects according to the given id and instance number.
		/// </summary>
		/// <param name="type">The type of the BACnet object.</param>
		/// <param name="instNr">The instance number of the object.</param>
		/// <seealso cref="E_OBJS"/>
		public CBacObj GetObject(E_OBJS type, uint instNr)
		{
			CBacObj obj = null;

			m_instManager.TryGetObject((uint) type  << 22 | instNr, ref obj);

			return obj;
		}

		/// <summary>
		/// Returns a BACnet objects according to the given identifier.
		/// </summary>
		/// <param name="objInstNr">The 4 byte BACnet identifier containing type and instance number</param>
		public CBacObj GetObject(uint objInstNr)
		{
			CBacObj obj;
            uint instNr;
            uint objId;
			// Extract info of ObjIdentifier
			 instNr = CObjIdentifierBacVal.UintToInst(objInstNr);
			 objId = (((uint)CObjIdentifierBacVal.UintToType(objInstNr)) << 22) | instNr;
			 obj = null;
			m_instManager.TryGetObject(objId, ref obj);

			return obj;
		}

		/// <summary>
		/// Returns a BACnet object according to the identifier of the object.
		/// </summary>
		/// <param name="uid">Identifier of the object.</param>
		/// <seealso cref="CBacObj.Identifier"/>
		[System.Runtime.CompilerServices.IndexerName("ObjectByUId")]
		public CBacObj this [uint uid]
		{
			get {
				foreach (CBacObj obj in m_bacobjs)
				{
					if (obj.Identifier == uid)
					{
						return obj;
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Returns a BACnet objects according to the given name.
		/// </summary>
		/// <param name="name">Name of the object.</param>
		/// <seealso cref="CBacObj.Name"/>
		public CBacObj GetObjectByName(string name)
		{
			return m_instManager.GetObjectByName(name);
		}

		/// <summary>
		/// Checks if the device has at least one object of the given type.
		/// </summary>
		public bool HasObj(E_OBJS objid)
		{
			int ret = (get_ObjectById(objid) == null)?0:1;
			return ret != 0;
		}

		/// <summary>
		/// Returns a string representation of the device.
		/// </summary>
		/// <remarks>The represenatation consists of the object name of the device and the
		/// instance number of the device object.</remarks>
		public override string ToString()
		{
			string name;
			if (this.get_ObjectById(E_OBJS.DEVICE) != null)
			{
				name = this.get_ObjectById(E_OBJS.DEVICE).Name;
			}
			else
			{
				name = "<Unnamed>";
			}
			return name + " [" + this.InstNr + "]";
		}

		/// <summary>
		/// Checks if the device has the information that can be used to communicate with it.
		/// </summary>
		/// <seealso cref="DeviceInfo"/>
		/// <seealso cref="CDevInfo"/>
		public bool HasDeviceInfo
		{
			get {
				int hasInfo = 0;

				if (m_devInfo == null)
				{
					hasInfo = 0;
				}
				else
				{
					hasInfo = 1;
				}
				return hasInfo != 0;
			}
		}

		/// <summary>
		/// Device info object.
		/// </summary>
		public CDevInfo DeviceInfo
		{
			get {
				return m_devInfo;
			}
			internal set {
				m_devInfo = value;
				log.Warn("[CBacDev.cpp] CBacDev::FireChangeEvent(E_MODIFICATION reason");
				FireChangeEvent(new DeviceChgEventArgs(E_MODIFICATION.ONLINESTAT));
			}
		}

		/// <summary>
		/// Checks if the device is online.
		/// </summary>
		/// <remarks>The online status is taken from the device information. The device is only
		/// online if an address is known.</remarks>
		/// <seealso cref="DeviceInfo"/>
		public bool IsOnline
        {
            get {
				bool isOnline;
				CDevInfo devInfo = m_devInfo;
				if (devInfo != null)
				{
					// A device counts as online only if it both reports online and has a known
					// address.
					if (devInfo.Address != null && devInfo.IsOnline)
					{
						isOnline = true;
					}
					else
					{
						isOnline = false;
					}
				}
				else
				{
					isOnline = false;
				}
				return isOnline;
            }
		}

		/// <summary>
		/// Checks if the device current state is unkown.
		/// </summary>
		/// <seealso cref="DeviceInfo"/>
		/// <seealso cref="CDevInfo.IsUnknownState"/>
		public bool IsUnknownState
        {
            get {
				bool res;
				CDevInfo devInfo = m_devInfo;
				if (devInfo != null)
				{
					// An unknown state counts only when an address is known. Without info the
					// setter does nothing.
					if (devInfo.Address != null && devInfo.IsUnknownState)
					{
						res = true;
					}
					else
					{
						res = false;
					}
				}
				else
				{
					res = false;
				}
				return res;
            }
			set {
				CDevInfo devInfo = m_devInfo;
				if (devInfo != null)
				{
					devInfo.IsUnknownState = value;
				}
			}
		}

		/// <summary>
		/// The bacnet address of the device from the <see cref="DeviceInfo"/> object.
		/// </summary>
		/// <seealso cref="DeviceInfo"/>
		/// <seealso cref="CDevInfo"/>
		public CAddressBacVal DevAddress
		{
			get {
				CDevInfo devInfo = m_devInfo;
				if (devInfo != null)
				{
					return devInfo.Address;
				}
				else
				{
					return null;
				}
			}
			set {
				log.Warn("[CBacDev.cpp] CBacDev::DevAddress::set(const CAddressBacVal ");
	
		    	CDevInfo devInfo = m_devInfo;
	    		// With no info and a null address, nothing is created, but the event still fires.
	    		if (devInfo == null)
		    	{
			    	if (value != null)
			    	{
						m_devInfo = new CDevInfo(new CAddressBacVal(value));
				    }
			    }
			    else
			    {
					// The device info is replaced by a new object rather than changed in place.
					// Only the address differs.
					m_devInfo = new CDevInfo(devInfo.IsOnline, value, devInfo.MaxApduLenAcc, devInfo.Segmentation, devInfo.VendorId, devInfo.SrvcsSupported, devInfo.IsUnknownState);
                }
				FireChangeEvent(new DeviceChgEventArgs(E_MODIFICATION.ONLINESTAT));
		   	}
		}

		/// <summary>
		/// Get an enumerator containing a list of all BACnet Objects in a sorted manner.
		/// </summary>
		/// <param name="objc">The sorter for the BACnet objects.</param>
		/// <seealso cref="CBacObj"/>
		/// <seealso cref="CBacObjSimpleComp"/>
		public TypedEnumerator<CBacObj> GetSortedEnumerator(IComparer<CBacObj> objc)
		{
			if (objc == null)
			{
				// Without a comparer the live object list is enumerated unsorted, and the sort
				// cache is left untouched.
				return new TypedEnumerator<CBacObj>(m_bacobjs.GetEnumerator());
			}
			// The cached sorted list is reused only if no change event has fired since the last
			// sort, the same comparer type is used, and the object count still matches. Any of
			// these failing forces a full re-sort.
			if (!(this.m_needResort) && !(this.m_lastSortComparer == null) && objc.GetType() == this.m_lastSortComparer && this.m_bacobjs.Count == this.m_sortedEnumCache.Count)
			{
				return new TypedEnumerator<CBacObj>(m_sortedEnumCache.GetEnumerator());
			}

			// A fresh list is built rather than sorting the old one in place, so enumerators
			// already handed out keep walking the list they started on.
			m_sortedEnumCache = new List<CBacObj>();
			m_sortedEnumCache.AddRange(m_bacobjs);
            m_sortedEnumCache.Sort(objc);
            m_needResort = false;
			m_lastSortComparer = objc.GetType();
			return new TypedEnumerator<CBacObj>(m_sortedEnumCache.GetEnumerator());
		}

        public virtual System.Collections.IEnumerator GetEnumerator()
		{
			return m_bacobjs.GetEnumerator();
		}

		/// <summary>
		/// Get an enumerator containing a list of all Oblerio IO-CLAMPS in a sorted manner
		/// according to their terminal position.
		/// </summary>
		/// <param name="clamp">The sorter for the IO-Clamps.</param>
		/// <seealso cref="CIO_Clamp"/>
		public TypedEnumerator<CIO_Clamp> GetSortedClampEnumerator(IComparer<CIO_Clamp> clamp)
		{
			if (clamp == null)
			{
				// Without a comparer the live clamp list is enumerated unsorted, and the clamp
				// sort cache is left untouched.
				return new TypedEnumerator<CIO_Clamp>(m_IOClamps.GetEnumerator());
			}
			// This uses the same reuse rule as the object cache: no pending resort, the same
			// comparer type, and an equal count.
			if (!(this.m_needClampResort) && !(this.m_lastClampSortComparer == null) && clamp.GetType() == this.m_lastClampSortComparer && this.m_IOClamps.Count == this.m_sortedEnumClampCache.Count)
			{
				return new TypedEnumerator<CIO_Clamp>(m_sortedEnumClampCache.GetEnumerator());
			}

			m_sortedEnumClampCache = new List<CIO_Clamp>();
			m_sortedEnumClampCache.AddRange(m_IOClamps);
			m_sortedEnumClampCache.Sort(clamp);
			m_needClampResort = false;
			m_lastClampSortComparer = clamp.GetType();
			return new TypedEnumerator<CIO_Clamp>(m_sortedEnumClampCache.GetEnumerator());
		}

		/// <summary>
		/// This function prints all device information to the log file.
		/// Used for debugging.
		/// </summary>
		public void DumpInfo()
		{
			log.Warn("[CBacDev.cpp] CBacDev::DumpInfo( ");

			string name;

			CBacObj devObj = this.get_ObjectById(E_OBJS.DEVICE);
			if (devObj == null)
			{
				name = "Unnamend Device:";
			}
			else
			{
				name = devObj.Name + ":";
			}
			CComm.Msg(this, name);

			foreach (CBacObj obj in m_bacobjs)
			{
				obj.DumpInfo();
			}
		}

		/// <summary>
		/// Checks if the device has been modified in the library.
		/// </summary>
		public bool IsModified
        {
            get {
				bool ret;
				if (m_modified != 0)
				{
					ret = true;
				}
				else
				{
					ret = false;
				}
				return ret;
            }
		}

		/// <summary>
		/// Checks if teh device has been modified in a way that may affect the presentation or communication of the device.
		/// </summary>
		public bool ModifiedObjects
        {
            get {
				return (m_modified & E_MODIFICATION.OBJECTS) != 0;
            }
            internal set {
	    		log.Warn("[CBacDev.cpp] CBacDev::ModifiedObjects::set(bool mod");

		    	// While locked, neither the counter nor the OBJECTS flag changes.
		    	if (m_modlock)
		    	{
				    return;
				}
				uint objcount;
				if (value)
				{
					objcount = m_objmodcount;
					// Modifications nest. Each true adds one and each false removes one, and the
					// OBJECTS flag clears only when the count returns to zero. A false at zero is
					// ignored.
					m_objmodcount = objcount + 1U; //increases the internal counter
					m_modified |= E_MODIFICATION.OBJECTS;
				}
				else if (m_objmodcount > 0U)
				{
					//decreases the internal counter
					objcount = m_objmodcount - 1U;
					m_objmodcount = objcount;
					if (objcount == 0U)
					{
						m_modified &= ~E_MODIFICATION.OBJECTS;
					}
				}
			}
		}

		/// <summary>
		/// Checks if the modification of the device should be locked.
		/// </summary>
		public bool ModificationLocked
        {
            get {
				return m_modlock;
            }
            internal set {
	    		log.Warn("[CBacDev.cpp] CBacDev::ModificationLocked::set(bool lock");

				// The lock is passed down to every object currently in the device. Objects added
				// later do not receive it here.
				foreach (CBacObj obj in this.m_bacobjs)
				{
					obj.ModificationLocked = value;
				}
				m_modlock = value;
			}
		}

		/// <summary>
		/// The event, that is fired when the device is modified.
		/// </summary>
		/// <seealso cref="DeviceChgEventArgs"/>
		/// <seealso cref="DeviceChangedHandler"/>
		public event DeviceChangedHandler DeviceChanged
		{
			// Synchronized add and remove lock on the instance, so concurrent subscriptions do not
			// lose handlers.
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add {
				m_deviceChanged = (DeviceChangedHandler)Delegate.Combine(m_deviceChanged, value);
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove {
				m_deviceChanged = (DeviceChangedHandler)Delegate.Remove(m_deviceChanged, value);
			}
		}

		/// <summary>
		/// This event may be fired when the a device is added or deleted or another event occoured.
		/// </summary>
		/// <param name="action">The action that occoured.</param>
		/// <seealso cref="CEventUpdater.E_ACTION"/>
		/// <seealso cref="CEventUpdater"/>
		public virtual void FireEvent(CEventUpdater.E_ACTION action)
		{
			log.Warn("[CBacDev.cpp] CBacDev::FireEvent(CEventUpdater::E_ACTION action");

			//This event must be fired with corresponding action when devices are added/deleted
			//or an object and also some properties according to event rules
			FireChangeEvent(new DeviceChgEventArgs(action));
			
			// Object events are passed on to every object only when the action contains OBJEVENT.
			if (((action & CEventUpdater.E_ACTION.OBJEVENT) > 0))
			{
				System.Collections.IEnumerator objenum = GetEnumerator();
try {
				while (objenum.MoveNext())
				{
					((CBacObj)objenum.Current).FireEvent(action);
				}
} finally {
	System.IDisposable disp = objenum as System.IDisposable;
	if (disp != null) disp.Dispose();
}
			}
		}

		/// <summary>
		/// Fires the event of the device and resorts the cache list of all bacnet objects.
		/// </summary>
		/// <param name="args">Object change Event args defining the reason and other parameters.</param>
		public void FireChangeEvent(DeviceChgEventArgs args)
		{
			log.Warn("[CBacDev.cpp] CBacDev::FireChangeEvent(DeviceChgEventArgs ");

			// Every change event marks both sort caches stale.
			m_needResort = true;
			m_needClampResort = true;
        	// The handler is copied to a local so that an unsubscribe between the null check and
        	// the call cannot make it null.
        	var tmpDeviceChanged = this.m_deviceChanged;
	    	if (tmpDeviceChanged != null)
		    {
		    	tmpDeviceChanged(this, args);
		    }
		}

		/// <summary>
		/// Fires the change event of the device and resorts the sorted object and clamp list.
		/// </summary>
		/// <param name="reason">The reason of the modification of the device, which occoured in an object.</param>
		/// <seealso cref="E_MODIFICATION"/>
		public void FireChangeEvent(E_MODIFICATION reason)
		{
			log.Warn("[CBacDev.cpp] CBacDev::FireChangeEvent(E_MODIFICATION reason");

			FireChangeEvent(new DeviceChgEventArgs(reason));
		}

		/// <summary>
		/// Returns the request saver active for the device.
		/// </summary>
		/// <remarks>The device is the one that creates the resource saver on demand and keeps it internal.</remarks>
		/// <see cref="CReqSaver"/>
		/// <see cref="IReqSaver"/>
		public virtual CReqSaver ReqSaver
		{
			get {
				if (m_reqSaver == null)
				{
					// The request saver is created on first access and then reused.
					m_reqSaver = new CReqSaver(this);
				}
				return m_reqSaver;
			}
		}

		/// <summary>
		/// Returns the next free instance number of the given object type.
		/// </summary>
		/// <param name="objType">The object type of which a free instance is requested.</param>
		/// <seealso cref="E_OBJS"/>
		/// <seealso cref="CInstNrManager"/>
        public uint GetNextFreeInstNr(E_OBJS objType)
        {
			log.Warn("[CBacDev.cpp] CBacDev::GetNextFreeInstNr(E_OBJS objType");

			return m_instManager.GetNextFreeInstNr(objType);
		}

		/// <summary>
		/// Returns the next free hardware addresses according to the object type.
		/// </summary>
		/// <param name="objType">The object type of which a free instance is requested.</param>
		public uint GetNextFreeHardwareInstNr(E_OBJS objType)
		{
			log.Warn("[CBacDev.cpp] CBacDev::GetNextFreeHardwareInstNr(E_OBJS objType");

			return m_instManager.GetNextFreeHardwareInstNr(objType);
		}

		/// <summary>
		/// Overrides Equals from base class Object to compare with another device.
		/// </summary>
		/// <param name="other">The object to compare with.</param>
		/// <remarks>The function checks if the device and the other object are the same type and
		/// that the identifier of the device is the same.</remarks>
		/// <seealso cref="Identifier"/>
		/// <seealso cref="Equals(CBacDev)"/>
		public override bool Equals(object other)
		{
	    	log.Warn("[CBacDev.cpp] CBacDev::Equals(Object ");

		    if (other == null)
		    {
		    	return false;
		    }
		    // The type must be exactly CBacDev, so an instance of a derived type never equals
		    // through this overload.
		    if (other.GetType() == typeof(CBacDev))
			{
				return this.Equals((CBacDev)other);
			}
			return false;
		}

		/// <summary>
		/// Compares to BACnet devices according to their identifiers.
		/// </summary>
		/// <param name="other">The object to compare with.</param>
		/// <remarks>This function is used for implementing <see cref="IEquatable{CBacDev}"/> in <see cref="CBacDev"/>.</remarks>
		/// <seealso cref="Identifier"/>
		/// <seealso cref="Equals(Object)"/>
		public virtual bool Equals(CBacDev other)
		{
			log.Warn("[CBacDev.cpp] CBacDev::Equals(CBacDev ");

			if (other == null)
			{
				return false;
			}
			int equal;
			// Only the very same instance counts as equal. Another device with the same identifier
			// does not.
			if (Identifier.CompareTo(other.Identifier) == 0 && GlobalDevCount == GlobalDevCount && this == other)
			{
				equal = 1;
			}
			else
			{
				equal = 0;
			}
			return equal != 0;
		}

		/// <summary>
		/// Overrides GetHashCode() from base class Object.
		/// </summary>
		/// <remarks>This function returns the hash code for the BACnet device.</remarks>
		/// <seealso cref="CBacDev"/>
		/// <seealso cref="IEquatable{CBacDev}"/>
		/// <seealso cref="Equals(Object)"/>
		/// <seealso cref="Equals(CBacDev)"/>
		public override int GetHashCode()
		{
			log.Warn("[CBacDev.cpp] CBacDev::GetHashCode( ");

			int hcode;
			hcode = this.Identifier.GetHashCode() + 391;
			if (this.Parent != null)
			{
				// The pool type of the parent goes into the hash code only when the device has a
				// parent.
				hcode = ((int)(short)this.Parent.PoolType).GetHashCode() + hcode * 23;
			}
			hcode = base.GetHashCode() + hcode * 23;
			return hcode;
		}

		/// <summary>
		/// Recreates the list of objects that are used by the ins.
		/// </summary>
		/// <remarks>This function is used to make sure that the instance numbers of the objects are present in a list that is available for quick lookup.</remarks>
		/// <see cref="CInstNrManager"/>
		public void UpdateInstNrList()
		{
			log.Warn("[CBacDev.cpp] CBacDev::UpdateInstNrList( ");

			m_instManager.ClearLists();
			CBacObj objit;
			foreach (CBacObj objit_loopVariable in this.m_bacobjs)
			{
				objit = objit_loopVariable;
				m_instManager.AddObject(objit);
			}
		}

		/// <summary>
		/// Provides access to the scan request specific to the device.
		/// </summary>
		/// <remarks>Setting the value fires the scan request update event of the device and its objects.</remarks>
		public object ScanRequest
		{
			get {
				return m_scanReq;
			}
			set {
				log.Warn("[CBacDev.cpp] CBacDev::ScanRequest::set(Object ");

				m_scanReq = value;
				FireEvent(CEventUpdater.E_ACTION.SCANREQUPDATE);
			}
		}

		internal void Add(List<CBacObj> bacobjs, bool clear, bool preserveDevObj)
		{
	    	log.Warn("[CBacDev.cpp] CBacDev::Add(List<CBacObj^> ,bool clear,bool preserveDevObj");
		    if (bacobjs != null)
			{
				List<CBacObj> oldBacobjs = null;
				try
				{
					// Updates are suspended for the batch and resumed in finally, so an exception
					// thrown by Add does not leave them suspended.
					SuspendUpdate();
					if (clear)
					{
						oldBacobjs = Clear(preserveDevObj);
					}

					if (oldBacobjs != null)
					{
						foreach (CBacObj oldBacobj in oldBacobjs)
						{
							// An old object with a user-given name passes that name to the new
							// object with the same identifier, as long as the new one still has
							// its default name.
							if (oldBacobj.DefaultName != oldBacobj.Name)
							{
								foreach (CBacObj newBacobj in bacobjs)
								{
									if (oldBacobj.Identifier == newBacobj.Identifier && newBacobj.DefaultName == newBacobj.Name)
									{
										newBacobj.Name = oldBacobj.Name;
										break;
									}
								}
							}
						}
					}

					foreach (CBacObj bacobj in bacobjs)
					{
						Add(bacobj);
					}
				}
				finally
				{
					ResumeUpdate();
				}
				// A single event reports both the added list and the removed list, which is null
				// when nothing was cleared.
				DeviceChgEventArgs args = new DeviceChgEventArgs(E_MODIFICATION.OBJECTS, bacobjs, oldBacobjs);
				log.Warn("[CBacDev.cpp] CBacDev::FireChangeEvent(DeviceChgEventArgs ");
				m_needResort = true;
				m_needClampResort = true;
				var tmpDeviceChanged = this.m_deviceChanged;
				if (tmpDeviceChanged != null)
				{
					tmpDeviceChanged.Invoke(this, args);
				}
			}
		}

		/// <summary>
		/// Adds a clamp to the device.
		/// </summary>
		/// <param name="clamp">The terminal that should be added to the device.</param>
		/// <seealso cref="CIO_Clamp"/>
		public bool Add(CIO_Clamp clamp)
		{
			log.Warn("[CBacDev.cpp] CBacDev::Add(CIO_Clamp ");

			if (clamp == null)
			{
				return false;
			}
			m_IOClamps.Add(clamp);
			FireChangeEvent(new DeviceChgEventArgs(E_MODIFICATION.OBJECTS));

			return true;
		}

		/// <summary>
		/// Adds an BACnet object to the device.
		/// </summary>
		/// <remarks>A second object of type E_OBJS.DEVICE and objects whose identifier is already
		/// used in the device are not added.</remarks>
		/// <seealso cref="CBacObj"/>
        public virtual bool Add(CBacObj bacobj)
		{
	    	log.Warn("[CBacDev.cpp] CBacDev::Add(CBacObj ");

		if (bacobj == null)
		{
			return false;
		}

			//This check prevents adding a second device object to the device
		if (bacobj.Type == E_OBJS.DEVICE && this.get_ObjectById(E_OBJS.DEVICE) != null)
		{
			return false;
		}

		// An identifier already known to the instance manager is rejected, so identifiers stay
		// unique within the device.
		if (m_instManager.ContainsObject(bacobj.Identifier))
		{
			return false;
		}

		m_bacobjs.Add(bacobj);
		bacobj.Parent = this;
		bacobj.MarkAdded();

		if (CheckForUniqueObjectNames)
		{
			// Running the name setter again applies the unique-name rule of derived devices, where
			// CheckForUniqueObjectNames is true.
			bacobj.Name = bacobj.Name; //Although looking strange, this will enforce to create unique names only if duplicates
		}
		m_instManager.AddObject(bacobj);

        ModifiedObjects = true; //Rename changes must modify the device

		if (bacobj.Type == E_OBJS.DEVICE)
		{
			// Removing the handler before adding it keeps one subscription even if the same object
			// is added twice.
			bacobj.ObjectChanged -= OnObjectChanged;
			bacobj.ObjectChanged += OnObjectChanged;
		}
		FireChangeEvent(new DeviceChgEventArgs(E_MODIFICATION.OBJECTS));

		return true;
		}

		/// <summary>
		/// Inserts a terminal to the device at the position defined by the terminal.
		/// </summary>
		/// <param name="clamp">The terminal to insert.</param>
		/// <param name="bAddFreeObjects">Should free objects in the device be created.</param>
		/// <seealso cref="CIO_Clamp"/>
		public bool Insert(CIO_Clamp clamp, bool bAddFreeObjects)
		{
			log.Warn("[CBacDev.cpp] CBacDev::Insert(CIO_Clamp ,bool bAddFreeObjects");

		int i;
		uint pos = clamp.m_ClampPosition;

			i = 0;
			if (0 < m_IOClamps.Count)
			{
				// Every clamp at or after the insert position moves up one, so the new clamp can
				// take that position without a clash.
				do {
					if (m_IOClamps[i].m_ClampPosition >= pos)
					{
						m_IOClamps[i].m_ClampPosition++;
					}
					i++;
				}
				while (i < m_IOClamps.Count);
			}
			m_IOClamps.Add(clamp);

			// This must run after the new clamp is in the list and the others are shifted, because
			// it sums channel counts of clamps at lower positions.
			NewClampAddObjects(clamp, bAddFreeObjects);
			// The neighbours were already shifted to pos + 1 and beyond, so starting at pos + 1
			// excludes the new clamp from the hardware id increase. Its own ids were set just
			// above.
			IncreaseHWIds(pos + 1, clamp.m_nNumberAIChannel, clamp.m_nNumberAOChannel, clamp.m_nNumberDIChannel, clamp.m_nNumberDOChannel);
			DeviceChgEventArgs args = new DeviceChgEventArgs(E_MODIFICATION.OBJECTS);
			log.Warn("[CBacDev.cpp] CBacDev::FireChangeEvent(DeviceChgEventArgs ");
			m_needResort = true;
			m_needClampResort = true;
			var tmpDeviceChanged = m_deviceChanged;
			if (tmpDeviceChanged != null)
			{
				tmpDeviceChanged(this, args);
			}

			return true;
		}

		/// <summary>
		/// Returns the highest position a terminal has in the terminal bar.
		/// </summary>
		public uint MaxTerminalPosition()
		{
	    	log.Warn("[CBacDev.cpp] CBacDev::MaxTerminalPosition( ");

		int i;
		uint max = 0;
		i = 0;
		if (0 < m_IOClamps.Count)
		{
			do {
				if (m_IOClamps[i].m_ClampPosition >= max)
				{
					max = m_IOClamps[i].m_ClampPosition;
				}
				i++;
			}
			while (i < m_IOClamps.Count);
		}
		return max;
		}

		/// <summary>
		/// Removes a BACnet object from the device.
		/// </summary>
		/// <remarks>Objects of the category SYMXML_OBJECT are only removed if ignoreSymObjs is set.</remarks>
		protected bool Remove(CBacObj bacobj, bool ignoreSymObjs)
		{
	    	log.Warn("[CBacDev.cpp] CBacDev::Remove(CBacObj ,bool ignoreSymObjs");

		// SYMXML objects are removed only when ignoreSymObjs is set.
		if (!ignoreSymObjs && bacobj.ObjectCategory == CBacObj.E_OBJ_CATEGORY.SYMXML_OBJECT)
		{//never removed
			return false;
		}
			    
		// Parent is cleared and DELETED is fired even when the object was not in the list. The
		// return value shows whether it was.
		bool res = m_bacobjs.Remove(bacobj);
		bacobj.Parent = null;

		//report the deletion of the object
		bacobj.FireEvent(CEventUpdater.E_ACTION.DELETED);

		m_instManager.RemoveObject(bacobj);
		FireChangeEvent(new DeviceChgEventArgs(E_MODIFICATION.OBJECTS));

		return res;
		}

		internal bool Remove(E_OBJS type, uint instance)
		{
	    	log.Warn("[CBacDev.cpp] CBacDev::Remove(BACnetModel::E_OBJS type,unsigned int instance");

		// A temporary object with the wanted type and instance serves as the search key.
		CBacObj bacobj = new CBacObj(type, instance);
		CBacObjSimpleComp objc = new CBacObjSimpleComp();
		m_bacobjs.Sort();
		int idx = m_bacobjs.BinarySearch(bacobj, objc);
		if (idx >= 0)
		{
			return Remove(m_bacobjs[idx]);
		}
		return false;
		}

		internal bool Remove(List<CBacObj> bacobjs)
		{
	    	log.Warn("[CBacDev.cpp] CBacDev::Remove(List<CBacObj^> ");

		bool res = true;
			try
			{
				SuspendUpdate();
				foreach (CBacObj bacobj in bacobjs)
				{
					if (!Remove(bacobj))
					{
						res = false;
					}
				}
			}
			finally
			{
				ResumeUpdate();
			}
			FireChangeEvent(new DeviceChgEventArgs(E_MODIFICATION.OBJECTS));

		return res;
		}

		internal virtual bool Remove(CBacObj bacobj)
		{
	    	log.Warn("[CBacDev.cpp] CBacDev::Remove(CBacObj ");
			log.Warn("[CBacDev.cpp] CBacDev::Remove(CBacObj ,bool ignoreSymObjs");

		bool res;
		// SYMXML objects are never removed by this overload.
		if (bacobj.ObjectCategory == CBacObj.E_OBJ_CATEGORY.SYMXML_OBJECT)
		{
			res = false;
		}
		else
		{
		    res = m_bacobjs.Remove(bacobj);
			bacobj.Parent = null;

			//report the deletion of the object
			bacobj.FireEvent(CEventUpdater.E_ACTION.DELETED);

			m_instManager.RemoveObject(bacobj);
			FireChangeEvent(new DeviceChgEventArgs(E_MODIFICATION.OBJECTS));
		}
		return res;
		}

		/// <summary>
		/// Removes a clamp from the device.
		/// </summary>
		/// <param name="clamp">The clamp that should be deleted.</param>
		/// <param name="bWithObjects">Should objects of the clamp also be deleted?</param>
		/// <seealso cref="CIO_Clamp"/>
		public bool Remove(CIO_Clamp clamp, bool bWithObjects)
		{
			bool retval = true;
	    	log.Warn("[CBacDev.cpp] CBacDev::Remove(CIO_Clamp ,bool bWithObjects");

		int i;
		uint pos = clamp.m_ClampPosition;

		uint aicount = clamp.m_nNumberAIChannel;
		uint aocount = clamp.m_nNumberAOChannel;
		uint dicount = clamp.m_nNumberDIChannel;
		uint docount = clamp.m_nNumberDOChannel;

		// Either way the clamp leaves the list and the following hardware ids close the gap.
		// Without objects, the objects stay in the device unassigned and are moved behind the
		// highest used id.
		if (bWithObjects == retval)
		{
			foreach (CBacObj bacobj in clamp.m_bacobjs)
			{
				Remove(bacobj);
			}
			m_IOClamps.Remove(clamp);
			// Clamp positions are not yet decremented here, so clamps at or beyond pos are exactly
			// the ones that followed the removed clamp.
			DecreaseHWIds(pos, aicount, aocount, dicount, docount);
		}
		else
		{
			foreach (CBacObj bacobj in clamp.m_bacobjs)
			{
				bacobj.TerminalAssigned = false;
			}

			m_IOClamps.Remove(clamp);
			DecreaseHWIds(pos, aicount, aocount, dicount, docount);
			SetFreeObjectsHWIDToMax();
		}
		for (i = 0; i < m_IOClamps.Count; i++)
		{
			if (m_IOClamps[i].m_ClampPosition >= pos)
			{
				m_IOClamps[i].m_ClampPosition--;
				m_needClampResort = true;
			}
		}
		DeviceChgEventArgs args = new DeviceChgEventArgs(E_MODIFICATION.OBJECTS);
		log.Warn("[CBacDev.cpp] CBacDev::FireChangeEvent(DeviceChgEventArgs ");
		m_needResort = true;
		m_needClampResort = true;
		var tmpDeviceChanged = this.m_deviceChanged;
		if (tmpDeviceChanged != null)
		{
			tmpDeviceChanged(this, args);
		}

		return true;
		}

		/// <summary>
		/// Removes ALL terminals from the device.
		/// </summary>
		/// <seealso cref="CIO_Clamp"/>
		public bool RemoveAllTerminals()
		{
			log.Warn("[CBacDev.cpp] CBacDev::RemoveAllTerminals( ");

			// Only the clamp list is emptied. The objects stay in the device and keep their
			// TerminalAssigned marks.
			m_IOClamps.Clear();

			FireChangeEvent(new DeviceChgEventArgs(E_MODIFICATION.OBJECTS));

			return true;
		}

		/// <summary>
		/// Moves a terminal of the device one position lower (down) and changes the position value of the terminals and the hardware id of objects in the terminals.
		/// </summary>
		/// <param name="nPos">The position of the terminal to be moved.</param>
		/// <remarks>The hardware id of the terminals are re-calculated according to the new position in the device.</remarks>
		public bool MoveTerminalDown(uint nPos)
		{
			log.Warn("[CBacDev.cpp] CBacDev::MoveTerminalDown(unsigned int nPos");

			// The clamp at the highest position cannot move further down. A missing neighbour
			// leaves positions unchanged but still fires the change event.
			if (nPos == this.MaxTerminalPosition())
			{
				return false;
			}
			int i;
			CIO_Clamp pClamp1, pClamp2;
			pClamp2 = null;
			pClamp1 = null;
			for (i = 0; i < m_IOClamps.Count; i++)
			{
				if (m_IOClamps[i].m_ClampPosition == nPos)
				{
					pClamp1 = m_IOClamps[i];
				}
				if (m_IOClamps[i].m_ClampPosition == nPos + 1)
				{
					pClamp2 = m_IOClamps[i];
				}
				if (pClamp1 != null && pClamp2 != null)
				{
					break;
				}
			}
			if (pClamp1 != null && pClamp2 != null)
			{
				pClamp1.m_ClampPosition = nPos + 1;
				pClamp2.m_ClampPosition = nPos;
				// The clamp now at the lower position goes first, because ReCalculateHW_IDs gives
				// its first argument the old start id of the second.
				ReCalculateHW_IDs(pClamp2, pClamp1);
				m_needClampResort = true;
			}
			DeviceChgEventArgs args = new DeviceChgEventArgs(E_MODIFICATION.OBJECTS);
			log.Warn("[CBacDev.cpp] CBacDev::FireChangeEvent(DeviceChgEventArgs ");
			m_needResort = true;
			m_needClampResort = true;
			var tmpDeviceChanged = m_deviceChanged;
			if (tmpDeviceChanged != null)
			{
				tmpDeviceChanged(this, args);
			}
			return true;
		}

		/// <summary>
		/// Moves a terminal of the device one position higher (up) and changes the position value of the terminals and the hardware id of objects in the terminals.
		/// </summary>
		/// <param name="nPos">The position of the terminal to be moved.</param>
		/// <remarks>The hardware id of the terminals are re-calculated according to the new position in the device.</remarks>
		public bool MoveTerminalUp(uint nPos)
		{
			log.Warn("[CBacDev.cpp] CBacDev::MoveTerminalUp(unsigned int nPos");

			// Position 0 cannot move up. This also keeps nPos - 1 from wrapping around for the
			// unsigned value.
			if (nPos == 0)
			{
				return false;
			}
			int i;
			CIO_Clamp pClamp1, pClamp2;
			pClamp2 = null;
			pClamp1 = null;
			for (i = 0; i < m_IOClamps.Count; i++)
			{
				if (m_IOClamps[i].m_ClampPosition == nPos)
				{
					pClamp1 = m_IOClamps[i];
				}
				if (m_IOClamps[i].m_ClampPosition == nPos - 1)
				{
					pClamp2 = m_IOClamps[i];
				}
				if (pClamp1 != null && pClamp2 != null)
				{
					break;
				}
			}
			if (pClamp1 != null && pClamp2 != null)
			{
				pClamp1.m_ClampPosition = nPos - 1;
				pClamp2.m_ClampPosition = nPos;
				// Here pClamp1 has moved to the lower position, so it is passed first.
				ReCalculateHW_IDs(pClamp1, pClamp2);
				m_needClampResort = true;
			}
			DeviceChgEventArgs args = new DeviceChgEventArgs(E_MODIFICATION.OBJECTS);
			log.Warn("[CBacDev.cpp] CBacDev::FireChangeEvent(DeviceChgEventArgs ");
			m_needResort = true;
			m_needClampResort = true;
			var tmpDeviceChanged = m_deviceChanged;
			if (tmpDeviceChanged != null)
			{
				tmpDeviceChanged(this, args);
			}
			return true;
		}

		/// <summary>
		/// According to its type (ai, ao, bi, bo) assigns BACnet objects to each terminal.
		/// </summary>
		/// <param name="bInitial">TRUE assigns the hardware start ids of all terminals anew and creates missing objects,
		/// FALSE assigns the objects according to the existing hardware start ids.</param>
		/// <remarks>The connection to the physical terminal (i/o) is marked by the hardware id stored in the BACnet objects.</remarks>
		public void AssignObjectsToTerminals(bool bInitial)
		{
			log.Warn("[CBacDev.cpp] CBacDev::AssignObjectsToTerminals(bool bAfterScan");

		int i, j;
		uint position;
		CIO_Clamp pClamp;
		uint xCount, xCount2, xCount3, xCount4;
		xCount = 0;
		xCount2 = 0;
		xCount3 = 0;
		xCount4 = 0;

		// Check Terminals for Objects
		uint nStart = this.MaxTerminalPosition();
		if (bInitial)
		{
			position = 0;
			// Positions are walked from 0 up to the highest position, so clamps are handled in
			// terminal order whatever their order in the list.
			do {
				for (i = 0; i < m_IOClamps.Count; i++)
				{
					if (m_IOClamps[i].m_ClampPosition == position)
					{
						// Clamp object lists are rebuilt from scratch, and objects already in them
						// are matched again by hardware id.
						m_IOClamps[i].m_bacobjs.Clear();
						if (m_IOClamps[i].m_nNumberAIChannel > 0)
						{
							// Each counter carries the running hardware id of one channel type
							// across clamps in position order, so start ids follow on without
							// gaps.
							xCount = Add_Objects(m_IOClamps[i], xCount, E_OBJS.ANALOG_INPUT);
						}
						if (m_IOClamps[i].m_nNumberAOChannel > 0)
						{
							xCount2 = Add_Objects(m_IOClamps[i], xCount2, E_OBJS.ANALOG_OUTPUT);
						}
						if (m_IOClamps[i].m_nNumberDIChannel > 0)
						{
							xCount3 = Add_Objects(m_IOClamps[i], xCount3, E_OBJS.BINARY_INPUT);
						}
						if (m_IOClamps[i].m_nNumberDOChannel > 0)
						{
							xCount4 = Add_Objects(m_IOClamps[i], xCount4, E_OBJS.BINARY_OUTPUT);
						}
					}
				}
				position++;
			}
			while (position <= nStart);
		}
		else
		{
			position = 0;
			do {
				for (j = 0; j < m_IOClamps.Count; j++)
				{
					if (m_IOClamps[j].m_ClampPosition == position)
					{
						pClamp = m_IOClamps[j];
						pClamp.m_bacobjs.Clear();
						if (pClamp.m_nNumberAIChannel > 0)
						{
							Add_Objects(pClamp, E_OBJS.ANALOG_INPUT);
						}
						if (pClamp.m_nNumberAOChannel > 0)
						{
							Add_Objects(pClamp, E_OBJS.ANALOG_OUTPUT);
						}
						if (pClamp.m_nNumberDIChannel > 0)
						{
							Add_Objects(pClamp, E_OBJS.BINARY_INPUT);
						}
						if (pClamp.m_nNumberDOChannel > 0)
						{
							Add_Objects(pClamp, E_OBJS.BINARY_OUTPUT);
						}
						// In this mode only the first clamp found at a position is processed.
						break;
					}
				}
				position++;
			}
			while (position <= nStart);
		}
		FireChangeEvent(new DeviceChgEventArgs(E_MODIFICATION.OBJECTS));
		}

		/// <summary>
		/// Adds objects of the requested type to the clamp.
		/// </summary>
		/// <param name="Clamp">The clamp for which the objects are needed.</param>
		/// <param name="nType">The type of the object that are requested.</param>
		public bool Add_Objects(CIO_Clamp Clamp, E_OBJS nType)
		{
			log.Warn("[CBacDev.cpp] CBacDev::Add_Objects(CIO_Clamp ,E_OBJS nType");

		uint nCount = 0;
		uint nStart = 0;
		switch (nType)
		{
			case E_OBJS.ANALOG_INPUT:
				nStart = Clamp.m_AIStartHWID;
				nCount = Clamp.m_nNumberAIChannel;
				break;
			case E_OBJS.ANALOG_OUTPUT:
				nStart = Clamp.m_AOStartHWID;
				nCount = Clamp.m_nNumberAOChannel;
				break;
			case E_OBJS.ANALOG_VALUE:
				break;
			case E_OBJS.BINARY_INPUT:
				nStart = Clamp.m_DIStartHWID;
				nCount = Clamp.m_nNumberDIChannel;
				break;
			case E_OBJS.BINARY_OUTPUT:
				nStart = Clamp.m_DOStartHWID;
				nCount = Clamp.m_nNumberDOChannel;
				break;
		}
		uint u2;
		foreach (CBacObj bobit in m_bacobjs)
		{
			if (bobit.Type == nType)
			{
				u2 = CObjIdentifierBacVal.UintToInst((bobit.HardwareIdentifierRaw).Get());
				// The same half-open range rule applies: instance from nStart up to but not
				// including nStart + nCount. Start ids are taken from the clamp as stored, not
				// recalculated.
				if (u2 >= nStart && u2 < nCount + nStart)
				{
					Clamp.m_bacobjs.Add(bobit);
					bobit.TerminalAssigned = true;
				}
			}
		}
		return true;
		}

		/// <summary>
		/// Adds objects of the requested type to the clamp.
		/// </summary>
		/// <param name="Clamp">The clamp for which the objects are needed.</param>
		/// <param name="nAIStart">The start position of the port in the clamp.</param>
		/// <param name="nType">The type of the object that are requested.</param>
		public uint Add_Objects(CIO_Clamp Clamp, uint nAIStart, E_OBJS nType)
		{
			log.Warn("[CBacDev.cpp] CBacDev::Add_Objects(CIO_Clamp ,unsigned int nStart,E_OBJS nType");

		uint u2;
		// nCount starts as the range end. Types without a case, such as ANALOG_VALUE, leave it
		// equal to the start, so the first check returns at once with no objects.
		uint nCount = nAIStart;
		switch (nType)
		{
			case E_OBJS.ANALOG_INPUT:
				Clamp.m_AIStartHWID = nAIStart;
				nCount = Clamp.m_nNumberAIChannel + nAIStart;
				break;
			case E_OBJS.ANALOG_OUTPUT:
				Clamp.m_AOStartHWID = nAIStart;
				nCount = Clamp.m_nNumberAOChannel + nAIStart;
				break;
			case E_OBJS.ANALOG_VALUE:
				break;
			case E_OBJS.BINARY_INPUT:
				Clamp.m_DIStartHWID = nAIStart;
				nCount = Clamp.m_nNumberDIChannel + nAIStart;
				break;
			case E_OBJS.BINARY_OUTPUT:
				Clamp.m_DOStartHWID = nAIStart;
				nCount = Clamp.m_nNumberDOChannel + nAIStart;
				break;
		}
		uint uStart = nAIStart;
		foreach (CBacObj bobit in m_bacobjs)
		{
			if (bobit.Type == nType)
			{
				u2 = CObjIdentifierBacVal.UintToInst(bobit.HardwareIdentifierRaw.Get());
				// Objects whose hardware instance lies in [start, start + channels) belong to this
				// clamp.
				if (u2 >= uStart && u2 < nCount)
				{
					Clamp.m_bacobjs.Add(bobit);
					bobit.TerminalAssigned = true;
					// nAIStart now counts the next free channel, so reaching nCount means every
					// channel is filled.
					nAIStart++;
				}
			}
			if (nAIStart == nCount)
			{
				return nCount;
			}
		}
		if (nAIStart < nCount)
		{
			// The missing channels are created. The sum equals the range end, which the caller
			// passes on as the next clamp's start. Example: start 6, 4 channels, 3 found: nAIStart
			// becomes 9, 1 object is created, and 10 is returned.
			return this.AddMissing_Objects(Clamp, nCount - nAIStart, nType) + nAIStart;
		}
		return nAIStart;
		}

		/// <summary>
		/// Checks for free objects in an IO-Clamp.
		/// </summary>
		/// <param name="clamp">The clamp in which it should be checked for free objects.</param>
		/// <seealso cref="CIO_Clamp"/>
		public bool CheckForFreeObjects(CIO_Clamp clamp)
		{
			log.Warn("[CBacDev.cpp] CBacDev::CheckForFreeObjects(CIO_Clamp ");


			// This returns true if the device has any free object of a type the clamp has channels
			// for.
			if (clamp.m_nNumberAIChannel > 0)
			{
				CBacObj boit;
				foreach (CBacObj boitLoopVariable in m_bacobjs)
				{
					boit = boitLoopVariable;
					if (boit.Type == E_OBJS.ANALOG_INPUT && !boit.TerminalAssigned)
					{
						return true;
					}
				}
			}
			if (clamp.m_nNumberAOChannel > 0)
			{
				CBacObj boiao;
				foreach (CBacObj boiaoLoopVariable in m_bacobjs)
				{
					boiao = boiaoLoopVariable;
					if (boiao.Type == E_OBJS.ANALOG_OUTPUT && !boiao.TerminalAssigned)
					{
						return true;
					}
				}
			}
			if (clamp.m_nNumberDIChannel > 0)
			{
				CBacObj boidi;
				foreach (CBacObj boidiLoopVariable in m_bacobjs)
				{
					boidi = boidiLoopVariable;
					if (boidi.Type == E_OBJS.BINARY_INPUT && !boidi.TerminalAssigned)
					{
						return true;
					}
				}
			}
			if (clamp.m_nNumberDOChannel > 0)
			{
				CBacObj boido;
				foreach (CBacObj boidoLoopVariable in m_bacobjs)
				{
					boido = boidoLoopVariable;
					if (boido.Type == E_OBJS.BINARY_OUTPUT && !boido.TerminalAssigned)
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Calculates the hardware start ids of a new clamp and assigns objects to it. Depending on bAddFreeObjects
		/// existing unassigned objects are used first, the remaining objects are created.
		/// </summary>
		/// <param name="clamp">The clamp to add</param>
		/// <param name="bAddFreeObjects">Depending on this add objects to the clamp</param>
		/// <seealso cref="CIO_Clamp"/>
		public bool NewClampAddObjects(CIO_Clamp clamp, bool bAddFreeObjects)
		{
			log.Warn("[CBacDev.cpp] CBacDev::NewClampAddObjects(CIO_Clamp ,bool bAddFreeObjects");

			CBacObj obj;
			int i;
			int n;
			uint aiStart = 0;
			uint aoStart = 0;
			uint diStart = 0;
			uint doStart = 0;

			// A new clamp's hardware start id per channel type is the sum of that type's channels
			// on all clamps at lower positions. Example: clamps at positions 0 and 1 with 4 and 2
			// AI channels give a new clamp at position 2 an AI start id of 6.
			foreach (CIO_Clamp c1 in this.m_IOClamps)
			{
				if (c1.m_ClampPosition < clamp.m_ClampPosition)
				{
					uint aiChannels;
					aiChannels = c1.m_nNumberAIChannel;
					uint aoChannels;
					aoChannels = c1.m_nNumberAOChannel;
					uint diChannels;
					diChannels = c1.m_nNumberDIChannel;
					uint doChannels;
					doChannels = c1.m_nNumberDOChannel;
					if (aiChannels != 0)
					{
						aiStart = aiChannels + aiStart;
					}
					if (aoChannels != 0)
					{
						aoStart = aoChannels + aoStart;
					}
					if (diChannels != 0)
					{
						diStart = diChannels + diStart;
					}
					if (doChannels != 0)
					{
						doStart = doChannels + doStart;
					}
				}
			}

			uint aiCount = clamp.m_nNumberAIChannel;
			if (aiCount > 0)
			{
				uint existing = 0;
				clamp.m_AIStartHWID = aiStart;
				if (bAddFreeObjects)
				{
					existing = this.AddExisting_Objects(clamp, aiCount, E_OBJS.ANALOG_INPUT);
				}
				// The existing count never exceeds the requested count, so this subtraction cannot
				// wrap. With bAddFreeObjects false, all channels get newly created objects.
				this.AddMissing_Objects(clamp, aiCount - existing, E_OBJS.ANALOG_INPUT);
				n = 0;
				// Objects of this type in the clamp are numbered consecutively from the start id,
				// in list order. Reused objects come first and created ones after.
				for (i = 0; i < clamp.m_bacobjs.Count; i++)
				{
					obj = clamp.m_bacobjs[i];
					if (obj.Type == E_OBJS.ANALOG_INPUT)
					{
						obj.HardwareIdentifier = CObjIdentifierBacVal.CreateIdentifier(obj.Type, clamp.m_AIStartHWID + (uint)n);
						obj.InstNr = obj.InstNr;
						n++;
					}
				}
			}

			uint aoCount = clamp.m_nNumberAOChannel;
			if (aoCount > 0)
			{
				uint existing = 0;
				clamp.AOStartHW_ID = aoStart;
				if (bAddFreeObjects)
				{
					existing = this.AddExisting_Objects(clamp, aoCount, E_OBJS.ANALOG_OUTPUT);
				}
				this.AddMissing_Objects(clamp, aoCount - existing, E_OBJS.ANALOG_OUTPUT);
				n = 0;
				for (i = 0; i < clamp.m_bacobjs.Count; i++)
				{
					obj = clamp.m_bacobjs[i];
					if (obj.Type == E_OBJS.ANALOG_OUTPUT)
					{
						obj.HardwareIdentifier = CObjIdentifierBacVal.CreateIdentifier(obj.Type, clamp.AOStartHW_ID + (uint)n);
						obj.InstNr = obj.InstNr;
						n++;
					}
				}
			}

			if (clamp.m_nNumberDIChannel > 0)
			{
				uint diCount = clamp.NumberDIChannel;
				uint existing = 0;
				clamp.m_DIStartHWID = diStart;
				if (bAddFreeObjects)
				{
					existing = this.AddExisting_Objects(clamp, diCount, E_OBJS.BINARY_INPUT);
				}
				this.AddMissing_Objects(clamp, diCount - existing, E_OBJS.BINARY_INPUT);
				n = 0;
				for (i = 0; i < clamp.m_bacobjs.Count; i++)
				{
					obj = clamp.m_bacobjs[i];
					if (obj.Type == E_OBJS.BINARY_INPUT)
					{
						obj.HardwareIdentifier = CObjIdentifierBacVal.CreateIdentifier(obj.Type, clamp.m_DIStartHWID + (uint)n);
						obj.InstNr = obj.InstNr;
						n++;
					}
				}
			}

			uint doCount = clamp.m_nNumberDOChannel;
			if (doCount > 0)
			{
				uint existing = 0;
				clamp.m_DOStartHWID = doStart;
				if (bAddFreeObjects)
				{
					existing = this.AddExisting_Objects(clamp, doCount, E_OBJS.BINARY_OUTPUT);
				}
				this.AddMissing_Objects(clamp, doCount - existing, E_OBJS.BINARY_OUTPUT);
				n = 0;
				for (i = 0; i < clamp.m_bacobjs.Count; i++)
				{
					obj = clamp.m_bacobjs[i];
					if (obj.Type == E_OBJS.BINARY_OUTPUT)
					{
						// The DO branch writes through the raw identifier value instead of the
						// HardwareIdentifier property used by the other types.
						uint hwId = CObjIdentifierBacVal.CreateIdentifier(obj.Type, clamp.m_DOStartHWID + (uint)n);
						obj.HardwareIdentifierRaw.Set(hwId);
						obj.InstNr = obj.InstNr;
						n++;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Adds missing objects to the BACnet Device and assigns the given type of them to the given terminal.
		/// </summary>
		/// <param name="Clamp">The terminal to which the objects should be assigned.</param>
		/// <param name="nStop">The amount of objects requested to be added.</param>
		/// <param name="nType">The type of the objects requested to be added.</param>
		public uint AddMissing_Objects(CIO_Clamp Clamp, uint nStop, E_OBJS nType)
		{
			log.Warn("[CBacDev.cpp] CBacDev::AddMissing_Objects(CIO_Clamp ,unsigned int nCount,E_OBJS nType");

		CConfigBacObj tmp;
		uint i1;
		// This cast throws InvalidCastException unless the device is a CConfigBacDev, so only such
		// devices can create missing objects.
		CConfigBacDev BD = (CConfigBacDev)this;
		// Casting to int makes counts above int.MaxValue negative, and no objects are created for
		// them. A zero count also creates nothing.
		if (0 < (int)nStop)
		{
			i1 = nStop;
			do {
				tmp = BD.NewObjectFromType(nType);
				tmp.Finish();
				tmp.ObjectCategory = CBacObj.E_OBJ_CATEGORY.NATIVE_OBJECT;
				tmp.TerminalAssigned = true;
				// Each object is added to the device first and only then to the clamp. Add rejects
				// duplicate identifiers and a second device object, but the clamp still receives
				// the object.
				Add(tmp);
				Clamp.m_bacobjs.Add(tmp);
				i1--;
			}
			while (i1 > 0);
		}
		return nStop;
		}

		/// <summary>
		/// Adds existing objects to an IO-Clamp according to the requested type.
		/// </summary>
		/// <param name="Clamp">The clamp to add the objects to.</param>
		/// <param name="nCount">The amount of objects that should be added.</param>
		/// <param name="nType">The type of objects that should be added.</param>
		/// <seealso cref="CIO_Clamp"/>
		/// <seealso cref="BACnetModel.CBacObj"/>
		public uint AddExisting_Objects(CIO_Clamp Clamp, uint nCount, E_OBJS nType)
		{
			log.Warn("[CBacDev.cpp] CBacDev::AddExisting_Objects(CIO_Clamp ,unsigned int nCount,E_OBJS nType");

			uint x;
			x = 0;

			foreach (CBacObj boit in this.m_bacobjs)
			{
				// Only free objects of the requested type are taken, at most nCount of them, in
				// list order.
				if (boit.Type == nType && !boit.TerminalAssigned && x < nCount)
				{
					boit.TerminalAssigned = true;
					Clamp.m_bacobjs.Add(boit);
					x++;
				}
				if (x == nCount)
				{
					return x;
				}
			}
			return x;
		}

		/// <summary>
		/// Re-calculates the Hardware Ids of terminals and connected objects.
		/// </summary>
		/// <param name="Clamp1">The first terminal (position is unchanged).</param>
		/// <param name="Clamp2">The second terminal (position changes).</param>
		/// <remarks>This function re-calculates the Hardware Id of the two terminals and their connected objects.
		/// It is e.g. used when (up/down) a clamp is moved in the device.</remarks>
		/// <seealso cref="CIO_Clamp"/>
		public void ReCalculateHW_IDs(CIO_Clamp Clamp1, CIO_Clamp Clamp2)
		{
			log.Warn("[CBacDev.cpp] CBacDev::ReCalculateHW_IDs(CIO_Clamp ,CIO_Clamp ");

		uint i2;
		// Ranges are swapped only for channel types both clamps have. If one clamp lacks a type,
		// that type's start ids stay unchanged.
		if (Clamp1.m_nNumberAIChannel > 0 && Clamp2.m_nNumberAIChannel > 0)
		{//AI-Bereich
			// The two clamps swap their ranges. The lower one takes over the old start, and the
			// other follows right after it. Example: Clamp2 starts at 4 with 2 AI and Clamp1 has 3
			// AI: Clamp1 gets 4 and Clamp2 gets 7.
			i2 = Clamp2.m_AIStartHWID;
			Clamp2.m_AIStartHWID = Clamp1.m_nNumberAIChannel + i2;
			Clamp1.m_AIStartHWID = i2;
			foreach (CBacObj bit1 in Clamp1.m_bacobjs)
			{
				if (bit1.Type == E_OBJS.ANALOG_INPUT)
				{
					uint aiA0 = CObjIdentifierBacVal.UintToInst(bit1.HardwareIdentifierRaw.Get());
					// Clamp1 moved down by the width of Clamp2, so its objects shift down by that
					// many channels. Clamp2's objects shift up by Clamp1's width.
					aiA0 -= Clamp2.m_nNumberAIChannel;
					bit1.HardwareIdentifierRaw.Set(CObjIdentifierBacVal.CreateIdentifier(bit1.Type, aiA0));
					CUnsignedBacVal unsigA = (CUnsignedBacVal)(bit1.Id)[1];
					bit1.InstNr = unsigA.Get();
				}
			}
			foreach (CBacObj bit2 in Clamp2.m_bacobjs)
			{
				if (bit2.Type == E_OBJS.ANALOG_INPUT)
				{
					uint aiA0 = CObjIdentifierBacVal.UintToInst(bit2.HardwareIdentifierRaw.Get());
					aiA0 = Clamp1.m_nNumberAIChannel + aiA0;
					bit2.HardwareIdentifierRaw.Set(CObjIdentifierBacVal.CreateIdentifier(bit2.Type, aiA0));
					bit2.InstNr = bit2.InstNr;
				}
			}
		}
		// now we operate on ao
		if (Clamp1.m_nNumberAOChannel > 0 && Clamp2.m_nNumberAOChannel > 0)
		{//AO-Bereich
			i2 = Clamp2.AOStartHW_ID;
			Clamp2.AOStartHW_ID = Clamp1.NumberAOChannel + i2;
			Clamp1.AOStartHW_ID = i2;
			foreach (CBacObj bit3 in Clamp1.m_bacobjs)
			{
				if (bit3.Type == E_OBJS.ANALOG_OUTPUT)
				{
					uint aoA0 = CObjIdentifierBacVal.UintToInst(bit3.HardwareIdentifier);
					aoA0 -= Clamp2.NumberAOChannel;
					bit3.HardwareIdentifier = CObjIdentifierBacVal.CreateIdentifier(bit3.Type, aoA0);
					bit3.InstNr = bit3.InstNr;
				}
			}

			foreach (CBacObj bit4 in Clamp2.m_bacobjs)
			{
				if (bit4.Type == E_OBJS.ANALOG_OUTPUT)
				{
					uint aoA0 = CObjIdentifierBacVal.UintToInst(bit4.HardwareIdentifier);
					aoA0 = Clamp1.NumberAOChannel + aoA0;
					bit4.HardwareIdentifier = CObjIdentifierBacVal.CreateIdentifier(bit4.Type, aoA0);
					bit4.InstNr = bit4.InstNr;
				}
			}
		}
		// now we operate on di
		if (Clamp1.NumberDIChannel > 0 && Clamp2.NumberDIChannel > 0)
		{//DI-Bereich
			i2 = Clamp2.DIStartHW_ID;
			Clamp2.DIStartHW_ID = Clamp1.NumberDIChannel + i2;
			Clamp1.DIStartHW_ID = i2;
			foreach (CBacObj bit5 in Clamp1.m_bacobjs)
			{
				if (bit5.Type == E_OBJS.BINARY_INPUT)
				{
					uint diA0 = CObjIdentifierBacVal.UintToInst(bit5.HardwareIdentifier);
					diA0 -= Clamp2.NumberDIChannel;
					bit5.HardwareIdentifier = CObjIdentifierBacVal.CreateIdentifier(bit5.Type, diA0);
					bit5.InstNr = bit5.InstNr;
				}
			}
			foreach (CBacObj bit6 in Clamp2.m_bacobjs)
			{
				if (bit6.Type == E_OBJS.BINARY_INPUT)
				{
					uint diA0 = CObjIdentifierBacVal.UintToInst(bit6.HardwareIdentifier);
					diA0 = Clamp1.NumberDIChannel + diA0;
					bit6.HardwareIdentifier = CObjIdentifierBacVal.CreateIdentifier(bit6.Type, diA0);
					bit6.InstNr = bit6.InstNr;
				}
			}
		}
		// now we operate on do
		if (Clamp1.NumberDOChannel > 0 && Clamp2.NumberDOChannel > 0)
		{//DO-Bereich
			i2 = Clamp2.DOStartHW_ID;
			Clamp2.DOStartHW_ID = Clamp1.NumberDOChannel + i2;
			Clamp1.DOStartHW_ID = i2;
			foreach (CBacObj bit7 in Clamp1.m_bacobjs)
			{
				if (bit7.Type == E_OBJS.BINARY_OUTPUT)
				{
					uint doA0 = CObjIdentifierBacVal.UintToInst(bit7.HardwareIdentifier);
					doA0 -= Clamp2.NumberDOChannel;
					bit7.HardwareIdentifier = CObjIdentifierBacVal.CreateIdentifier(bit7.Type, doA0);
					bit7.InstNr = bit7.InstNr;
				}
			}
			foreach (CBacObj bit8 in Clamp2.m_bacobjs)
			{
				if (bit8.Type == E_OBJS.BINARY_OUTPUT)
				{
					uint doA0 = CObjIdentifierBacVal.UintToInst(bit8.HardwareIdentifier);
					doA0 = Clamp1.NumberDOChannel + doA0;
					bit8.HardwareIdentifier = CObjIdentifierBacVal.CreateIdentifier(bit8.Type, doA0);
					bit8.InstNr = bit8.InstNr;
				}
			}
		}
		}

		/// <summary>
		/// Recalculates the Hardware Ids of terminals and connected objects when a defined amount of slots is removed at a given position.
		/// </summary>
		/// <param name="nPos">The position at which the slots are removed.</param>
		/// <param name="nAICount">The amount of slots for AI Channels to remove.</param>
		/// <param name="nAOCount">The amount of slots for AO Channels to remove.</param>
		/// <param name="nDICount">The amount of slots for DI Channels to remove.</param>
		/// <param name="nDOCount">The amount of slots for DO Channels to remove.</param>
		public void DecreaseHWIds(uint nPos, uint nAICount, uint nAOCount, uint nDICount, uint nDOCount)
		{
			log.Warn("[CBacDev.cpp] CBacDev::DecreaseHWIds(unsigned int nPos,unsigned int nAICount,unsigned int nAOCount,unsigned int nDICount,unsigned int nDOCount");

			CIO_Clamp pClamp;
			CObjIdentifierBacVal pObjId1;
			uint nInst1;
			CObjIdentifierBacVal pObjId2;
			uint nInst2;
			CObjIdentifierBacVal pObjId3;
			uint nInst3;
			CObjIdentifierBacVal pObjId4;
			uint nInst4;

			foreach (CIO_Clamp clitLoopVariable in this.m_IOClamps)
			{
				pClamp = clitLoopVariable;
				// Only clamps at or after nPos shift, and each start id drops by the removed
				// channel count. A zero count leaves that type unchanged.
				if (pClamp.m_ClampPosition >= nPos)
				{
					if (pClamp.m_nNumberAIChannel > 0)
					{
						pClamp.m_AIStartHWID = pClamp.m_AIStartHWID - nAICount;
					}
					if (pClamp.m_nNumberAOChannel > 0)
					{
						pClamp.m_AOStartHWID = pClamp.m_AOStartHWID - nAOCount;
					}
					if (pClamp.m_nNumberDIChannel > 0)
					{
						pClamp.m_DIStartHWID = pClamp.m_DIStartHWID - nDICount;
					}
					if (pClamp.m_nNumberDOChannel > 0)
					{
						pClamp.m_DOStartHWID = pClamp.m_DOStartHWID - nDOCount;
					}

					foreach (CBacObj bit in pClamp.m_bacobjs)
					{
						if (bit.Type == E_OBJS.ANALOG_INPUT && nAICount > 0)
						{
							pObjId1 = bit.HardwareIdentifierRaw;
							CUnsignedBacVal unsigA1 = (CUnsignedBacVal)(pObjId1)[1];
							nInst1 = CObjIdentifierBacVal.UintToInst(CObjIdentifierBacVal.CreateIdentifier((E_OBJS)((CObjTypeBacVal)(pObjId1)[0]).Get(), unsigA1.Get()));
							// The hardware id is rebuilt with the object's own type and the
							// reduced instance. Example: instance 7 with 2 removed AI channels
							// becomes 5.
							uint id1 = CObjIdentifierBacVal.CreateIdentifier(bit.Type, nInst1 - nAICount);
							bit.HardwareIdentifierRaw.Set(id1);
							uint hold1 = ((CUnsignedBacVal)(bit.Id)[1]).Get();
							((CUnsignedBacVal)(bit.Id)[1]).Set(hold1);
						}

						if (bit.Type == E_OBJS.ANALOG_OUTPUT && nAOCount > 0)
						{
							pObjId2 = bit.HardwareIdentifierRaw;
							CUnsignedBacVal unsigA2 = (CUnsignedBacVal)(pObjId2)[1];
							nInst2 = CObjIdentifierBacVal.UintToInst(CObjIdentifierBacVal.CreateIdentifier((E_OBJS)((CObjTypeBacVal)(pObjId2)[0]).Get(), unsigA2.Get()));
							uint id2 = CObjIdentifierBacVal.CreateIdentifier(bit.Type, nInst2 - nAOCount);
							bit.HardwareIdentifierRaw.Set(id2);
							uint hold2 = ((CUnsignedBacVal)(bit.Id)[1]).Get();
							bit.InstNr = hold2; //Instance = Identifier.InstanceNr
						}

						if (bit.Type == E_OBJS.BINARY_INPUT && nDICount > 0)
						{
							pObjId3 = bit.HardwareIdentifierRaw;
							CUnsignedBacVal unsigA3 = (CUnsignedBacVal)(pObjId3)[1];
							nInst3 = CObjIdentifierBacVal.UintToInst(CObjIdentifierBacVal.CreateIdentifier((E_OBJS)((CObjTypeBacVal)(pObjId3)[0]).Get(), unsigA3.Get()));
							uint id3 = CObjIdentifierBacVal.CreateIdentifier(bit.Type, nInst3 - nDICount);
							bit.HardwareIdentifierRaw.Set(id3);
							bit.InstNr = bit.InstNr;
						}

						if (bit.Type == E_OBJS.BINARY_OUTPUT && nDOCount > 0)
						{
							pObjId4 = bit.HardwareIdentifierRaw;
							CUnsignedBacVal unsigA4 = (CUnsignedBacVal)(pObjId4)[1];
							nInst4 = CObjIdentifierBacVal.UintToInst(CObjIdentifierBacVal.CreateIdentifier((E_OBJS)((CObjTypeBacVal)(pObjId4)[0]).Get(), unsigA4.Get()));
							uint id4 = CObjIdentifierBacVal.CreateIdentifier(bit.Type, nInst4 - nDOCount);
							bit.HardwareIdentifierRaw.Set(id4);
							bit.InstNr = bit.InstNr;
						}
					}
				}
			}
		}

		/// <summary>
		/// Recalculates the Hardware Ids of terminals and connected objects when a defined amount of slots is inserted at a given position in the device.
		/// </summary>
		/// <param name="nPos">The position at which the empty slots are inserted.</param>
		/// <param name="nAICount">The amount of empty slots for AI Channels to insert.</param>
		/// <param name="nAOCount">The amount of empty slots for AO Channels to insert.</param>
		/// <param name="nDICount">The amount of empty slots for DI Channels to insert.</param>
		/// <param name="nDOCount">The amount of empty slots for DO Channels to insert.</param>
		public void IncreaseHWIds(uint nPos, uint nAICount, uint nAOCount, uint nDICount, uint nDOCount)
		{
			log.Warn("[CBacDev.cpp] CBacDev::IncreaseHWIds(unsigned int nPos,unsigned int nAICount,unsigned int nAOCount,unsigned int nDICount,unsigned int nDOCount");

			CBacObj Bo;
			CIO_Clamp pClamp;
			CObjIdentifierBacVal pObjId1, pObjId2, pObjId3, pObjId4;
			uint nInst1, nInst2, nInst3, nInst4, nInst5;
			bool freeShifted = false;

			foreach (CIO_Clamp clitLoopVariable in this.m_IOClamps)
			{
				pClamp = clitLoopVariable;
				// Clamps at or after nPos move their start ids up by the inserted channel counts,
				// together with the hardware ids of their objects.
				if (pClamp.m_ClampPosition >= nPos)
				{
					if (pClamp.m_nNumberAIChannel > 0)
					{
						pClamp.m_AIStartHWID = pClamp.m_AIStartHWID + nAICount;
					}
					if (pClamp.m_nNumberAOChannel > 0)
					{
						pClamp.m_AOStartHWID = pClamp.m_AOStartHWID + nAOCount;
					}
					if (pClamp.m_nNumberDIChannel > 0)
					{
						pClamp.m_DIStartHWID = pClamp.m_DIStartHWID + nDICount;
					}
					if (pClamp.m_nNumberDOChannel > 0)
					{
						pClamp.m_DOStartHWID = pClamp.m_DOStartHWID + nDOCount;
					}

					foreach (CBacObj bit in pClamp.m_bacobjs)
					{
						if (bit.Type == E_OBJS.ANALOG_INPUT && nAICount > 0)
						{
							pObjId1 = bit.HardwareIdentifierRaw;
							CUnsignedBacVal unsigA1 = (CUnsignedBacVal)(pObjId1)[1];
							nInst1 = CObjIdentifierBacVal.UintToInst(CObjIdentifierBacVal.CreateIdentifier((E_OBJS)((CObjTypeBacVal)(pObjId1)[0]).Get(), unsigA1.Get()));
							uint id1 = CObjIdentifierBacVal.CreateIdentifier(bit.Type, nInst1 + nAICount);
							bit.HardwareIdentifierRaw.Set(id1);
							bit.InstNr = bit.InstNr;
						}

						if (bit.Type == E_OBJS.ANALOG_OUTPUT && nAOCount > 0)
						{
							pObjId2 = bit.HardwareIdentifierRaw;
							CUnsignedBacVal unsigA2 = (CUnsignedBacVal)(pObjId2)[1];
							nInst2 = CObjIdentifierBacVal.UintToInst(CObjIdentifierBacVal.CreateIdentifier((E_OBJS)((CObjTypeBacVal)(pObjId2)[0]).Get(), unsigA2.Get()));
							uint id2 = CObjIdentifierBacVal.CreateIdentifier(bit.Type, nInst2 + nAOCount);
							bit.HardwareIdentifierRaw.Set(id2);
							bit.InstNr = bit.InstNr;
						}

						if (bit.Type == E_OBJS.BINARY_INPUT && nDICount > 0)
						{
							pObjId3 = bit.HardwareIdentifierRaw;
							CUnsignedBacVal unsigA3 = (CUnsignedBacVal)(pObjId3)[1];
							nInst3 = CObjIdentifierBacVal.UintToInst(CObjIdentifierBacVal.CreateIdentifier((E_OBJS)((CObjTypeBacVal)(pObjId3)[0]).Get(), unsigA3.Get()));
							uint id3 = CObjIdentifierBacVal.CreateIdentifier(bit.Type, nInst3 + nDICount);
							bit.HardwareIdentifier = id3;
							bit.InstNr = bit.InstNr;
						}

						if (bit.Type == E_OBJS.BINARY_OUTPUT && nDOCount > 0)
						{
							pObjId4 = bit.HardwareIdentifierRaw;
							CUnsignedBacVal unsigA4 = (CUnsignedBacVal)(pObjId4)[1];
							nInst4 = CObjIdentifierBacVal.UintToInst(CObjIdentifierBacVal.CreateIdentifier((E_OBJS)((CObjTypeBacVal)(pObjId4)[0]).Get(), unsigA4.Get()));
							uint id4 = CObjIdentifierBacVal.CreateIdentifier(bit.Type, nInst4 + nDOCount);
							bit.HardwareIdentifier = id4;
							bit.InstNr = bit.InstNr;
						}
					}
					// Unassigned objects of the device are shifted by the same counts, so they
					// stay behind the clamp ranges.
					bool shiftFree = !freeShifted;
					freeShifted = true;
					foreach (CBacObj bit2Loopvariable in this.m_bacobjs)
					{
						Bo = bit2Loopvariable;
						if (shiftFree && !Bo.TerminalAssigned)
						{
							if (Bo.Type == E_OBJS.ANALOG_INPUT && nAICount > 0)
							{
								pObjId1 = Bo.HardwareIdentifierRaw;
								CUnsignedBacVal unsigA5 = (CUnsignedBacVal)(pObjId1)[1];
								nInst5 = CObjIdentifierBacVal.UintToInst(CObjIdentifierBacVal.CreateIdentifier((E_OBJS)((CObjTypeBacVal)(pObjId1)[0]).Get(), unsigA5.Get()));
								Bo.HardwareIdentifier = CObjIdentifierBacVal.CreateIdentifier(Bo.Type, nInst5 + nAICount);
								Bo.InstNr = Bo.InstNr;
							}

							if (Bo.Type == E_OBJS.ANALOG_OUTPUT && nAOCount > 0)
							{
								pObjId2 = Bo.HardwareIdentifierRaw;
								CUnsignedBacVal unsigA6 = (CUnsignedBacVal)(pObjId2)[1];
								nInst2 = CObjIdentifierBacVal.UintToInst(CObjIdentifierBacVal.CreateIdentifier((E_OBJS)((CObjTypeBacVal)(pObjId2)[0]).Get(), unsigA6.Get()));
								Bo.HardwareIdentifier = CObjIdentifierBacVal.CreateIdentifier(Bo.Type, nInst2 + nAOCount);
								Bo.InstNr = Bo.InstNr;
							}

							if (Bo.Type == E_OBJS.BINARY_INPUT && nDICount > 0)
							{
								nInst3 = CObjIdentifierBacVal.UintToInst(Bo.HardwareIdentifier);
								Bo.HardwareIdentifier = CObjIdentifierBacVal.CreateIdentifier(Bo.Type, nInst3 + nDICount);
								Bo.InstNr = Bo.InstNr;
							}

							if (Bo.Type == E_OBJS.BINARY_OUTPUT && nDOCount > 0)
							{
								nInst4 = CObjIdentifierBacVal.UintToInst(Bo.HardwareIdentifier);
								Bo.HardwareIdentifier = CObjIdentifierBacVal.CreateIdentifier(Bo.Type, nInst4 + nDOCount);
								Bo.InstNr = Bo.InstNr;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Sets the Hardware Ids of terminals and connected objects to the maximal values possible for slots without terminals.
		/// </summary>
		/// <remarks>The hardware ids must be increasing without any empty slots in between. This function ensures faultless increasing
		/// even after a terminal has been deleted.</remarks>
		public void SetFreeObjectsHWIDToMax()
		{
			log.Warn("[CBacDev.cpp] CBacDev::SetFreeObjectsHWIDToMax( ");

			CBacObj Bo;
			CIO_Clamp pClamp;
			uint c1 = 0;
			uint c2 = 0;
			uint c3 = 0;
		uint c4 = 0;
		uint xC1 = 0;
		uint c5 = 0;
		uint c6 = 0;
		uint c7 = 0;
		uint i1, i2, i3, i4;
		CObjIdentifierBacVal pId1;
		CObjIdentifierBacVal pId2;
		CObjIdentifierBacVal pId3;
		CObjIdentifierBacVal pId4;

		//Schleife für Aufsuchen des höchsten IP-Indizes 
		foreach (CIO_Clamp clitLoopVariable in this.m_IOClamps)
		{
			pClamp = clitLoopVariable;
			// The highest used hardware id per type is start + channels - 1. Example: start 6 with
			// 4 channels gives 9.
			i1 = pClamp.m_AIStartHWID + pClamp.m_nNumberAIChannel;
			if (i1 > c1)
			{
				c1 = i1 - 1;
			}
			i2 = pClamp.m_AOStartHWID + pClamp.m_nNumberAOChannel;
			if (i2 > c2)
			{
				c2 = i2 - 1;
			}
			i3 = pClamp.m_DIStartHWID + pClamp.m_nNumberDIChannel;
			if (i3 > c3)
			{
				c3 = i3 - 1;
			}
			i4 = pClamp.m_DOStartHWID + pClamp.m_nNumberDOChannel;
			if (i4 > c4)
			{
				c4 = i4 - 1;
			}
		}
		
		// Schleife für Objekte ohne Zuordnung (= ohne Terminal oder Device-Objekte)
		foreach (CBacObj Boit in this.m_bacobjs)
			{
				bool obTerminalAssigned = Boit.TerminalAssigned;
				if (!obTerminalAssigned && Boit.Type == E_OBJS.ANALOG_INPUT)
				{
					pId1 = Boit.HardwareIdentifierRaw;
					CUnsignedBacVal unsigP1 = (CUnsignedBacVal)(pId1)[1];
					i1 = CObjIdentifierBacVal.UintToInst(CObjIdentifierBacVal.CreateIdentifier((E_OBJS)((CObjTypeBacVal) (pId1) [0]).Get(), unsigP1.Get())); //Wert auslesen aus dem Identifier
					if (i1 > xC1)
					{
						xC1 = i1;
					}
				}
				if (!obTerminalAssigned && Boit.Type == E_OBJS.ANALOG_OUTPUT)
				{
					pId2 = Boit.HardwareIdentifierRaw;
					CUnsignedBacVal unsigP2 = (CUnsignedBacVal)(pId2)[1];
					i2 = CObjIdentifierBacVal.UintToInst(CObjIdentifierBacVal.CreateIdentifier((E_OBJS)((CObjTypeBacVal) (pId2) [0]).Get(), unsigP2.Get())); //Wert auslesen aus dem Identifier
					if (i2 > c5)
					{
						c5 = i2;
					}
				}
				if (!obTerminalAssigned && Boit.Type == E_OBJS.BINARY_INPUT)
				{
					pId3 = Boit.HardwareIdentifierRaw;
					CUnsignedBacVal unsigP3 = (CUnsignedBacVal)(pId3)[1];
					i3 = CObjIdentifierBacVal.UintToInst(CObjIdentifierBacVal.CreateIdentifier((E_OBJS)((CObjTypeBacVal) (pId3) [0]).Get(), unsigP3.Get())); //Wert auslesen aus dem Identifier
					if (i3 > c6)
					{
						c6 = i3;
					}
				}
				if (!obTerminalAssigned && Boit.Type == E_OBJS.BINARY_OUTPUT)
				{
					pId4 = Boit.HardwareIdentifierRaw;
					CUnsignedBacVal unsigP4 = (CUnsignedBacVal)(pId4)[1];
					i4 = CObjIdentifierBacVal.UintToInst(CObjIdentifierBacVal.CreateIdentifier((E_OBJS)((CObjTypeBacVal) (pId4) [0]).Get(), unsigP4.Get())); //Wert auslesen aus dem Identifier
					if (i4 > c7)
					{
						c7 = i4;
					}
				}
			}
		// New ids for moved free objects start above both the clamp range and the highest free id,
		// so no two objects share one.
		if (xC1 < c1)
		{
			xC1 = c1; //vom höchsten terminal-index wird die höchste hwid holen
		}
		if (c5 < c2)
		{
			c5 = c2; //vom höchsten terminal-index wird die höchste hwid holen
		}
		if (c6 < c3)
		{
			c6 = c3; //vom höchsten terminal-index wird die höchste hwid holen
		}
		if (c7 < c4)
		{
			c7 = c4; //vom höchsten terminal-index wird die höchste hwid holen
		}
		foreach (CBacObj itLoopVariable in this.m_bacobjs)
		{
			Bo = itLoopVariable;
			bool boTerminalAssigned = Bo.TerminalAssigned;
			if (boTerminalAssigned == false)
			{
				// Only free objects whose id falls inside the clamp range are moved, each to the
				// next id above the current highest. If the highest clamp id is 0 nothing is
				// moved.
				if (Bo.Type == E_OBJS.ANALOG_INPUT && c1 > 0 && CObjIdentifierBacVal.UintToInst(Bo.HardwareIdentifier) <= c1)
				{
					xC1++; //erhöhen; neuen höchsten Wert
					Bo.HardwareIdentifier = CObjIdentifierBacVal.CreateIdentifier(Bo.Type, xC1);
					Bo.InstNr = Bo.InstNr;
				}
				if (Bo.Type == E_OBJS.ANALOG_OUTPUT && c2 > 0 && CObjIdentifierBacVal.UintToInst(Bo.HardwareIdentifier) <= c2)
				{
					c5++; //erhöhen; neuen höchsten Wert
					Bo.HardwareIdentifier = CObjIdentifierBacVal.CreateIdentifier(Bo.Type, c5);
					Bo.InstNr = Bo.InstNr;
				}
				if (Bo.Type == E_OBJS.BINARY_INPUT && c3 > 0 && CObjIdentifierBacVal.UintToInst(Bo.HardwareIdentifier) <= c3)
				{
					c6++; //erhöhen; neuen höchsten Wert
					Bo.HardwareIdentifier = CObjIdentifierBacVal.CreateIdentifier(Bo.Type, c6);
					Bo.InstNr = Bo.InstNr;
				}
				if (Bo.Type == E_OBJS.BINARY_OUTPUT && c4 > 0 && CObjIdentifierBacVal.UintToInst(Bo.HardwareIdentifier) <= c4)
				{
					c7++; //erhöhen; neuen höchsten Wert
					Bo.HardwareIdentifier = CObjIdentifierBacVal.CreateIdentifier(Bo.Type, c7);
					Bo.InstNr = Bo.InstNr;
				}
			}
		}
		}

		/// <summary>
		/// Changes the position of two objects within the terminal bar of the device.
		/// </summary>
		/// <param name="StartObj">The object changed moved by the operator.</param>
		/// <param name="DestObj">The object of the destination position.</param>
		/// <remarks>The function moves two oblerio obejcts in such a way, that DestObj gets the Hardware Id of StartObj and StartObj the Hardware Id of DestObj.</remarks>
		/// <seealso cref="CIO_Clamp"/>
		/// <seealso cref="CBacObj"/>
		/// <seealso cref="CObjIdentifierBacVal.UintToInst"/>
		public void ChangeClampObjects(CBacObj StartObj, CBacObj DestObj)
		{
			log.Warn("[CBacDev.cpp] CBacDev::ChangeClampObjects(CBacObj ,CBacObj ");

			CBacObj Bo;
			CIO_Clamp pClamp;
			CIO_Clamp pCDo, pCDe;
			int c, o;
			E_OBJS sType;
			uint end, inst;

			if (StartObj != null && DestObj != null)
			{
				// The two objects trade hardware instance numbers. If they already have the same
				// one, nothing changes.
				end = CObjIdentifierBacVal.UintToInst(StartObj.HardwareIdentifierRaw.Get());
				inst = CObjIdentifierBacVal.UintToInst(DestObj.HardwareIdentifierRaw.Get());

				if (inst == end)
				{
					return;
				}

				sType = StartObj.Type;
				pCDe = null;
				pCDo = null;

				for (c = 0; c < m_IOClamps.Count && pCDo == null; c++)
				{
					pClamp = m_IOClamps[c];
					for (o = 0; o < pClamp.m_bacobjs.Count; o++)
					{
						Bo = pClamp.m_bacobjs[o];
						if (Bo.Type == sType && inst == CObjIdentifierBacVal.UintToInst(Bo.HardwareIdentifier))
						{
							pCDo = pClamp;
							break;
						}
					}
				}

				for (c = 0; c < m_IOClamps.Count && pCDe == null; c++)
				{
					pClamp = m_IOClamps[c];
					for (o = 0; o < pClamp.m_bacobjs.Count; o++)
					{
						Bo = pClamp.m_bacobjs[o];
						if (Bo.Type == sType && end == CObjIdentifierBacVal.UintToInst(Bo.HardwareIdentifier))
						{
							pCDe = pClamp;
							break;
						}
					}
				}

				// The swap happens only when both instances were found in clamps. Otherwise only
				// the change event fires.
				if (pCDe != null && pCDo != null)
				{
					// Each object is removed from its old clamp and added to the other, so clamp
					// membership follows the new hardware ids.
					pCDe.m_bacobjs.Remove(StartObj);
					pCDo.m_bacobjs.Remove(DestObj);

					uint hold;
					StartObj.HardwareIdentifierRaw.Set(CObjIdentifierBacVal.CreateIdentifier(sType, inst));
					hold = ((CUnsignedBacVal)(StartObj.Id)[1]).Get();
					StartObj.InstNr = hold;
					DestObj.HardwareIdentifierRaw.Set(CObjIdentifierBacVal.CreateIdentifier(sType, end));
					hold = ((CUnsignedBacVal)(DestObj.Id)[1]).Get();
					((CUnsignedBacVal)(DestObj.Id)[1]).Set(hold);

					pCDe.m_bacobjs.Add(DestObj);
					pCDo.m_bacobjs.Add(StartObj);
				}
			}
			DeviceChgEventArgs args;
			args = new DeviceChgEventArgs(E_MODIFICATION.OBJECTS);
			log.Warn("[CBacDev.cpp] CBacDev::FireChangeEvent(DeviceChgEventArgs ");
			m_needResort = true;
			m_needClampResort = true;
			var tmpDeviceChanged = m_deviceChanged;
			if (tmpDeviceChanged != null)
			{
				tmpDeviceChanged(this, args);
			}
		}

		/// <summary>
		/// Returns TRUE if the name of the Object to add needs to be ensured unique.
		/// </summary>
		internal virtual bool CheckForUniqueObjectNames
		{
			get {
				return false;
			}
		}

		/// <summary>
		/// This function is called when the device object changed. This function 
		/// re-throws the event what is used to notify the BACnetApplication namespace.
		/// </summary>
		/// <param name="sender">The sender which may actualy be any object.</param>
		/// <param name="args">The value changed event argument on object level.</param>
		internal void OnObjectChanged(Object sender, ObjectChgEventArgs args)
		{
	    	log.Warn("[CBacDev.cpp] CBacDev::OnObjectChanged(Object ,ObjectChgEventArgs ");

			//the sort order is outdated as the value of an object was changed which might influence the sort order
			FireChangeEvent(E_MODIFICATION.OBJVALUES);
			m_needResort = true;
		}

		internal List<CBacObj> Clear(bool preserveDevObj)
		{
			List<CBacObj> oldBacobjs = new List<CBacObj>();
			CBacObj bacobjit;
			foreach (CBacObj bacobjitLoopVariable in m_bacobjs)
			{
				bacobjit = bacobjitLoopVariable;
				oldBacobjs.Add(bacobjit);
			}
			// The list is walked backwards, so removing an item does not shift the items still to
			// visit.
			int idx = m_bacobjs.Count - 1;
			if (idx >= 0)
			{
				CBacObj bacobj;
				do {
					bacobj = m_bacobjs[idx];

					if (preserveDevObj && bacobj.Type == E_OBJS.DEVICE)
					{
						// A kept device object is also taken out of the returned list, so it is
						// not reported as removed.
						oldBacobjs.Remove(bacobj);
					}
					else
					{
						m_bacobjs.Remove(bacobj);
						bacobj.Parent = null;

						//report the deletion of the object
						bacobj.FireEvent(CEventUpdater.E_ACTION.DELETED);
					}

					idx--;
				}
				while (idx >= 0);
			}

			// The instance lookup is rebuilt to hold only the kept device object, or nothing.
			m_instManager.ClearLists();
			if (preserveDevObj)
			{
				CBacObj devObj = this.get_ObjectById(E_OBJS.DEVICE);
				m_instManager.AddObject(devObj);
			}

			FireChangeEvent(new DeviceChgEventArgs(E_MODIFICATION.OBJECTS, null, oldBacobjs));

			return oldBacobjs;
		}
		/// <summary>
		/// Writes a log entry for debugging purposes.
		/// </summary>
		internal void Debug_PrintObjInfo()
		{
			log.Warn("[CBacDev.cpp] CBacDev::Debug_PrintObjInfo(void ");


		}

		/// <summary>
		/// allocates the GUI 
		/// </summary>
		/// <returns></returns>
		protected override CGuiInfo AllocateGuiInfo()
		{
			return new CDevGuiInfo();
		}

		/// <summary>
		/// Initializes the fields with values that have constant meaningful default value.
		/// </summary>
		protected virtual void Init()
		{
			log.Warn("[CBacDev.cpp] CBacDev::Init(void ");

			// Every constructed device raises this shared count, and the count is part of the hash
			// code.
			GlobalDevCount = GlobalDevCount + 1u;
			m_bacobjs = new System.Collections.Generic.List<CBacObj>();
			m_IOClamps = new System.Collections.Generic.List<CIO_Clamp>();
			m_modified = E_MODIFICATION.NONE;
			m_objmodcount = 0;
			// Devices start locked, so ModifiedObjects ignores changes until ModificationLocked is
			// cleared.
			m_modlock = true;
			m_devSpace = new CDevSpace();
			m_activescans = 0;
			m_DeviceOverrrideID = 0u;
			m_BBMDID = 0u;
			m_RemoteControlerMappingID = 0u;
			m_DeviceOverrrideIDValid = false;
			m_BBMDIDValid = false;
			m_RemoteControlerMappingIDValid = false;
			m_EdePrefix = "";
			m_DeviceMonitorDisabled = false;
			m_instManager = new BACnetModel.CInstNrManager();
		}

		/// <summary>
		/// This function creates the mandatory device object represengint the BACnet device itself.
		/// </summary>
		/// <param name="identifier">The BACnet identifier of the device containing the official BACnet identifier e.g. TYPE = DEVICE (without BELBERIX extension values).</param>
		/// <param name="name">The name of the device represented by the device object.</param>
		/// <remarks>
		/// The method is marked as virtual to allow derived devices to decide whether an existing object is renamed
		/// or a new device object is created.
		/// </remarks>
		protected virtual void CreateMandatoryDeviceObject(uint identifier, string name)
		{
			log.Warn("[CBacDev.cpp] CBacDev::CreateMandatoryDeviceObject(unsigned int identifier,String ");

			CBacObj dobj = new CBacObj(E_OBJS.DEVICE, identifier, name);
			dobj.ObjectCategory = CBacObj.E_OBJ_CATEGORY.NATIVE_OBJECT;
			this.Add(dobj);
		}

		/// <summary>
		/// The OBLERIO vendor-ID.
		/// </summary>
		public static uint OblerioVendorId = 222;

		/// <summary>
		/// Counts the devices that have been initialized.
		/// </summary>
		public static uint GlobalDevCount = 0;

		protected static log4net.ILog log = log4net.LogManager.GetLogger(typeof(CBacDev));

        /// <summary>
        /// Flags related to the existence and/or modification of objects
        /// </summary>
		[Flags]
		public enum E_MODIFICATION {
			NONE = 0,

			/// <summary>
			/// An object has been modified
			/// </summary>
			OBJECTS = 1,

			/// <summary>
			/// An attribute has been modified
			/// </summary>
			ATTRIBUTES = 2,

			/// <summary>
			/// name map has been modified
			/// </summary>
			NAME_MAP = 8,

			/// <summary>
			/// client map has been modified
			/// </summary>
			CLIENT_MAP = 4,

			/// <summary>
			/// The configuration flags
			/// </summary>
			CONFIGFLAG = 16,

			/// <summary>
			/// The info flags of a device
			/// </summary>
			DEVLINKS = 32,

			/// <summary>
			/// The last import occured
			/// </summary>
			IMPORT = 64,

			/// <summary>
			/// The state of the online value of the device
			/// </summary>
			ONLINESTAT = 128,

			/// <summary>
			/// The settings of the scan
			/// </summary>
			SCANSTATUS = 256,

			/// <summary>
			/// The value of an object changed
			/// </summary>
			OBJVALUES = 512,

			/// <summary>
			/// The IP address or port changed
			/// </summary>
			IPSETTINGS = 1024,

			/// <summary>
			/// The MSTP setting changed
			/// </summary>
			MSTPSETTINGS = 2048
		}




	}
}
