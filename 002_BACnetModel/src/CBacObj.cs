using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using log4net;

namespace BACnetModel
{
	/// <summary>
	/// A BACnet object: its properties keyed by property id, its identifier (type and instance
	/// number), its hardware identifier (the channel for native objects) and its change events.
	/// </summary>
	public class CBacObj : CBacElement<CBacObj, CBacDev>, IEnumerable, IComparable
	{
		protected static ILog log = LogManager.GetLogger(typeof(CBacObj));

		/// <summary>
		/// What changed in the object; flags, kept in m_modified and sent with ObjectChanged.
		/// </summary>
		[Flags]
		public enum E_MODIFICATION
		{
			NONE = 0,
			VALUE = 1,
			ADDED = 2,
			PROPERTIES = 4,
			ATTRIBUTES = 8,
			PROPVALUES = 16
		}

		/// <summary>Where an object comes from.</summary>
		public enum E_OBJ_CATEGORY
		{
			NATIVE_OBJECT = 0,
			SYMXML_OBJECT = 1,
			OVERRIDE_OBJECT = 2,
			EDE_OBJECT = 3
		}

		protected SortedList<E_PROPS, CBacProp> m_bacprops = new SortedList<E_PROPS, CBacProp>();
		protected E_MODIFICATION m_modified;
		protected bool m_modlock;
		protected E_OBJ_CATEGORY m_category = E_OBJ_CATEGORY.OVERRIDE_OBJECT;
		protected bool m_RemovePrefix;
		private CObjIdentifierBacVal m_hwIdRaw;
		private bool m_terminalAssigned;
		private bool m_isBeingScanned;
		private bool m_isScanned;

		public event EventHandler<ObjectChgEventArgs> ObjectChanged;

		public CBacObj(E_OBJS type, uint instNr) : this(type, instNr, null)
		{
		}

		/// <summary>
		/// Creates the object with its mandatory properties; a null name gives the default name.
		/// </summary>
		public CBacObj(E_OBJS type, uint instNr, string name)
		{
			m_hwIdRaw = new CObjIdentifierBacVal(type, instNr);
			bool oldLock = m_modlock;
			m_modlock = true;
			CreateMandatoryProperties();
			InitValue(E_PROPS.PROP_OBJECT_IDENTIFIER, new CObjIdentifierBacVal(type, instNr));
			InitValue(E_PROPS.PROP_OBJECT_TYPE, new CObjTypeBacVal((int)type));
			InitValue(E_PROPS.PROP_OBJECT_NAME, new CStringBacVal(name ?? CreateDefaultName(type, instNr)));
			m_modlock = oldLock;
			// The identifier and a given name are configured values, written with the configuration.
			this[E_PROPS.PROP_OBJECT_IDENTIFIER].SetValueModified();
			if (name != null && name != CreateDefaultName(type, instNr))
			{
				this[E_PROPS.PROP_OBJECT_NAME].SetValueModified();
			}
		}

		/// <summary>
		/// Copies the other object: identifiers, category, flags and copies of its properties.
		/// </summary>
		public CBacObj(CBacObj obj)
		{
			m_hwIdRaw = new CObjIdentifierBacVal(obj.HardwareIdentifierRaw);
			CopyFrom(obj);
		}

		private void InitValue(E_PROPS id, CBacVal val)
		{
			CBacProp prop = this[id];
			if (prop == null)
			{
				prop = new CBacProp(id);
				Add(prop);
			}
			if (prop.Value == null)
			{
				bool oldLock = prop.ModificationLocked;
				prop.ModificationLocked = true;
				prop.Value = val;
				prop.ModificationLocked = oldLock;
			}
		}

		private void CopyFrom(CBacObj obj)
		{
			m_hwIdRaw.Set(obj.HardwareIdentifierRaw.Get());
			m_category = obj.m_category;
			m_modified = obj.m_modified;
			m_RemovePrefix = obj.m_RemovePrefix;
			m_terminalAssigned = obj.m_terminalAssigned;
			bool toConfig = this is CConfigBacObj;
			m_bacprops.Clear();
			foreach (CBacProp prop in obj.BacProps)
			{
				CBacProp copy;
				if (toConfig)
				{
					copy = prop is CConfigBacProp ? new CConfigBacProp((CConfigBacProp)prop) : new CConfigBacProp(new CGenericBacProp(prop));
				}
				else if (prop is CConfigBacProp)
				{
					copy = new CConfigBacProp((CConfigBacProp)prop);
				}
				else if (prop is CGenericBacProp)
				{
					copy = new CGenericBacProp(prop);
				}
				else
				{
					copy = new CBacProp(prop);
				}
				Add(copy);
			}
		}

		#region identification

		/// <summary>The value of the object identifier property.</summary>
		public CObjIdentifierBacVal Id
		{
			get
			{
				CBacProp prop = this[E_PROPS.PROP_OBJECT_IDENTIFIER];
				if (prop != null && prop.Value is CObjIdentifierBacVal)
				{
					return (CObjIdentifierBacVal)prop.Value;
				}
				return m_hwIdRaw;
			}
		}

		public E_OBJS Type
		{
			get { return (E_OBJS)Id.Type.Get(); }
		}

		public uint InstNr
		{
			get { return Id.InstanceNr.Get(); }
			set { Id.InstanceNr.Set(value); }
		}

		/// <summary>The 32-bit BACnet object identifier (type and instance number).</summary>
		public uint Identifier
		{
			get { return Id.Get(); }
			set { Id.Set(value); }
		}

		/// <summary>The identifier of the hardware channel (for native objects), written to the configuration XML.</summary>
		public CObjIdentifierBacVal HardwareIdentifierRaw
		{
			get { return m_hwIdRaw; }
		}

		public uint HardwareIdentifier
		{
			get { return m_hwIdRaw.Get(); }
			set { m_hwIdRaw.Set(value); }
		}

		public bool IsNative
		{
			get { return BMTools.IsNative(this); }
		}

		public string Name
		{
			get
			{
				CBacProp prop = this[E_PROPS.PROP_OBJECT_NAME];
				return (prop == null || prop.Value == null) ? "" : prop.Value.ToString();
			}
			set
			{
				CBacProp prop = this[E_PROPS.PROP_OBJECT_NAME];
				if (prop == null)
				{
					return;
				}
				string name = value;
				if (Parent != null && Parent.CheckForUniqueObjectNames)
				{
					name = GetUniqueObjectName(name, Parent);
				}
				if (prop.Value == null)
				{
					prop.Value = new CStringBacVal(name);
				}
				else if (prop.Value.ToString() != name)
				{
					prop.Value.Set(name);
				}
			}
		}

		public string DefaultName
		{
			get { return CreateDefaultName(Type, InstNr); }
		}

		/// <summary>The name an object gets when none is given: the type name and the instance number.</summary>
		public static string CreateDefaultName(E_OBJS type, uint instNr)
		{
			return type.ToString() + "_" + instNr.ToString();
		}

		/// <summary>
		/// Returns the name, or the name with "_1", "_2", ... appended, so that no other object of
		/// the device has it.
		/// </summary>
		public string GetUniqueObjectName(string name, CBacDev dev)
		{
			string unique = name;
			int n = 0;
			while (IsNameUsed(unique, dev))
			{
				n++;
				unique = name + "_" + n.ToString();
			}
			return unique;
		}

		private bool IsNameUsed(string name, CBacDev dev)
		{
			foreach (CBacObj obj in dev)
			{
				if (obj != this && obj.Name == name)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>True for the types the model knows (standard object types).</summary>
		public static bool CheckIsKnownType(E_OBJS type)
		{
			return Enum.IsDefined(typeof(E_OBJS), type) && type != E_OBJS.FIRST_PROPRIETARY && type != E_OBJS.MAX_ID;
		}

		public E_OBJ_CATEGORY ObjectCategory
		{
			get { return m_category; }
			set { m_category = value; }
		}

		#endregion identification

		#region properties

		public IList<CBacProp> BacProps
		{
			get { return m_bacprops.Values; }
		}

		public CBacProp this[E_PROPS id]
		{
			get
			{
				CBacProp prop;
				return m_bacprops.TryGetValue(id, out prop) ? prop : null;
			}
		}

		public CBacProp PropertyById(E_PROPS id)
		{
			return this[id];
		}

		/// <summary>Adds a property; false when the object already has one with this id.</summary>
		public bool Add(CBacProp prop)
		{
			if (prop == null || m_bacprops.ContainsKey(prop.Id))
			{
				return false;
			}
			m_bacprops.Add(prop.Id, prop);
			prop.Parent = this;
			if (!m_modlock && !IsUpdateDisabled)
			{
				raise_ObjectChanged(this, new ObjectChgEventArgs(E_MODIFICATION.PROPERTIES));
			}
			return true;
		}

		/// <summary>Takes over the properties and settings of the other object.</summary>
		public virtual void Set(CBacObj obj)
		{
			if (obj == null)
			{
				throw new ArgumentNullException("obj");
			}
			CopyFrom(obj);
			raise_ObjectChanged(this, new ObjectChgEventArgs(E_MODIFICATION.PROPERTIES));
		}

		public virtual CBacObj Copy()
		{
			return new CBacObj(this);
		}

		/// <summary>Adds the properties every object has: identifier, name and type.</summary>
		protected virtual void CreateMandatoryProperties()
		{
			Add(new CBacProp(E_PROPS.PROP_OBJECT_IDENTIFIER));
			Add(new CBacProp(E_PROPS.PROP_OBJECT_NAME));
			Add(new CBacProp(E_PROPS.PROP_OBJECT_TYPE));
		}

		/// <summary>
		/// Completes the object from the BACnet definitions: adds the mandatory properties it
		/// lacks, with their default values, and marks which ones can be configured.
		/// </summary>
		public virtual void Finish()
		{
			CBacInfoObj info = CBacStatic.OblerioInfo.GetObjInfo(Type);
			if (info == null)
			{
				CComm.Msg(this, "CBacObj::Finish : Objecttype " + Type + " unknown. Cannot finish this one.");
				return;
			}
			bool oldLock = m_modlock;
			m_modlock = true;
			foreach (CBacInfoProp bip in info.GetMandatoryProps())
			{
				if (bip != null && this[bip.PropertyID] == null)
				{
					CBacProp prop = bip.ToBacProp(InstNr);
					if (this is CGenericBacObj)
					{
						prop = new CGenericBacProp(prop);
					}
					Add(prop);
				}
			}
			m_modlock = oldLock;
			UpdateConfigureabillity(info);
		}

		/// <summary>Marks each property configurable and required as the definitions say.</summary>
		public void UpdateConfigureabillity(CBacInfoObj info)
		{
			if (info == null)
			{
				return;
			}
			foreach (CBacProp prop in BacProps)
			{
				COblerioBacInfoProp bip = info[prop.Id] as COblerioBacInfoProp;
				if (bip != null)
				{
					prop.IsConfigureable = bip.IsConfigurable;
					prop.IsRequired = bip.IsRequired;
				}
			}
		}

		#endregion properties

		#region modification and events

		public bool ModificationLocked
		{
			get { return m_modlock; }
			set { m_modlock = value; }
		}

		internal void AddPropertyModification()
		{
			if (!m_modlock)
			{
				m_modified |= E_MODIFICATION.PROPVALUES;
			}
		}

		internal void RemovePropertyModification()
		{
			foreach (CBacProp prop in BacProps)
			{
				if (prop.Modification != PropertyChgEventArgs.E_MODIFICATION.NONE)
				{
					return;
				}
			}
			m_modified &= ~E_MODIFICATION.PROPVALUES;
		}

		/// <summary>Marks the object as newly added to a device.</summary>
		public void MarkAdded()
		{
			if (!m_modlock)
			{
				m_modified |= E_MODIFICATION.ADDED;
			}
		}

		public bool TerminalAssigned
		{
			get { return m_terminalAssigned; }
			set { m_terminalAssigned = value; }
		}

		public bool IsBeingScanned
		{
			get { return m_isBeingScanned; }
			set { m_isBeingScanned = value; }
		}

		public bool IsScanned
		{
			get { return m_isScanned; }
			set { m_isScanned = value; }
		}

		protected void raise_ObjectChanged(object sender, ObjectChgEventArgs args)
		{
			EventHandler<ObjectChgEventArgs> handler = ObjectChanged;
			if (handler != null)
			{
				handler(sender, args);
			}
		}

		public void FireChangeEvent(ObjectChgEventArgs args)
		{
			if (!IsUpdateDisabled)
			{
				raise_ObjectChanged(this, args);
			}
		}

		public void FireEvent(CEventUpdater.E_ACTION action)
		{
			raise_ObjectChanged(this, new ObjectChgEventArgs(action));
		}

		/// <summary>A property of this object changed: the object is modified and tells its listeners.</summary>
		internal void OnPropertyChanged(CBacProp prop, PropertyChgEventArgs args)
		{
			if (!m_modlock && (args.Reason & PropertyChgEventArgs.E_MODIFICATION.VALUE) != 0)
			{
				m_modified |= E_MODIFICATION.PROPVALUES;
			}
			if (!IsUpdateDisabled)
			{
				raise_ObjectChanged(this, new ObjectChgEventArgs(E_MODIFICATION.PROPVALUES, prop, args));
			}
		}

		#endregion modification and events

		/// <summary>
		/// Writes the object as an "obj" node: the hardware identifier in hex and the properties
		/// that can write themselves.
		/// </summary>
		public virtual XmlNode XMLSerialize(XmlDocument doc)
		{
			XmlNode node = doc.CreateElement("obj");
			XmlAttribute attr = doc.CreateAttribute("id");
			attr.Value = String.Format("{0:X8}", HardwareIdentifierRaw.Get());
			node.Attributes.Append(attr);
			foreach (CBacProp prop in BacProps)
			{
				IOblerioXMLConfig xprop = prop as IOblerioXMLConfig;
				if (xprop != null && prop.Value != null)
				{
					XmlNode pnode = xprop.XMLSerialize(doc);
					if (pnode != null)
					{
						node.AppendChild(pnode);
					}
				}
			}
			return node;
		}

		public IEnumerator GetEnumerator()
		{
			return m_bacprops.Values.GetEnumerator();
		}

		public int CompareTo(object other)
		{
			CBacObj obj = other as CBacObj;
			if (obj == null)
			{
				return 1;
			}
			return Identifier.CompareTo(obj.Identifier);
		}

		public void DumpInfo()
		{
			log.Info(Dump());
			foreach (CBacProp prop in BacProps)
			{
				log.Info("  " + prop.Dump());
			}
		}

		public override string ToString()
		{
			return Name;
		}
	}
}
