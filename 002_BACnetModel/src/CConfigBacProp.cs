#define DEBUG

using System;
using System.Diagnostics;
using BACnetModel.SymXml;
using E_MODIFICATION = BACnetModel.PropertyChgEventArgs.E_MODIFICATION;
using log4net;

namespace BACnetModel
{
#region class CConfigBacProp
public class CConfigBacProp : CBacProp, IOblerioXMLConfig
{
	#region members
	private bool m_defaultExcludeFromCreation;
	private bool m_excludeFromCreation;
	private CBacVal m_defval;
	private bool m_accessMode;
	private bool m_isRedoable;
	private CSymRef m_intMapping;
	private bool m_isResetable = true;
	#endregion

	#region constructors/destructor	
	public CConfigBacProp(E_PROPS propID, CBacVal bval) : base(propID, bval){}
	public CConfigBacProp(E_PROPS prop) : base(prop){}
	// Constructor for building a CConfigBacProp from a CGenericBacProp:
	public CConfigBacProp(CGenericBacProp genProp) : base(genProp) 
	{
	  CEventUpdater.log.Warn("[CBacProp.cpp] CConfigBacProp::CConfigBacProp(BACnetModel::CGenericBacProp ");
	  // Empty...
  }
	// Constructor for building a CConfigBacProp from another CConfigBacProp.
	// (Copy constructor)
	public CConfigBacProp(CConfigBacProp configProp) : base(configProp)
	{
		CEventUpdater.log.Warn("[CBacProp.cpp] CConfigBacProp::CConfigBacProp(CConfigBacProp ");
		Set(configProp);
	}	
	#endregion

	#region IDataWindow methods overwritten
	///Sets the property value to the given argument,
	///only if the parameter is not NULL.
	///Overwrites CBacProp::Value::set \n
	///Notification events are raised, if the property value is modified. 
	override public CBacVal Value 
	{
		set 
		{
			CEventUpdater.log.Warn("[CBacProp.cpp] CConfigBacProp::Value::set(CBacVal ");
			if (value != null ) {
				base.Value = value;
				Modification = m_modified | E_MODIFICATION.VALUE;
			}
		}
	}
  
	#endregion

	#region public methods
	public void SetModified()
	{
		CEventUpdater.log.Warn("[CBacProp.cpp] CConfigBacProp::SetModified( ");
		SetAttributeModified();	
	}
	#endregion

	#region Properties
	[Obsolete("Use the CBacInfo classes to find the default value               for the corresponding property")]
	public CBacVal DefaultValue 
	{
		get {return m_defval;}
		set 
		{
			CEventUpdater.log.Warn("[CBacProp.cpp] CConfigBacProp::DefaultValue::set(CBacVal ");
			// A null value throws a NullReferenceException before the type check.
			if(value.GetType() != GetDefaultValueType())
			{
				throw new WrongBacValTypeException(
					"Cannot add " + value + " to " + this
					+ 	"\n                   only the Type " 
					+ GetDefaultValueType()
					+ " is allowed."
					);
			}
			m_defval = value;
			value.Parent = this;
		}
	}
  
	///ReadOnly Flag is true if this properties value can no longer be modified.
	public bool AccessReadOnly 
	{
		get { return m_accessMode;}
		set
		{
			CEventUpdater.log.Warn("[CBacProp.cpp] CConfigBacProp::AccessReadOnly::set(bool accessmode");
			m_accessMode = value;
			SetAttributeModified();		
		}
	}
  
	///Contains true if the access mode of the property can be changed,
	///false otherwise. 
	public bool IsAllowedAccessMode
	{
		get
		{ 
			CEventUpdater.log.Warn("[CBacProp.cpp] CConfigBacProp::IsAllowedAccessMode::get( ");  
			if(Parent == null)      
				return false;
				
			CBacInfoProp propInfo =
				CBacStatic.OblerioInfo.GetProperty(Parent.Type, Id);
		
			return propInfo != null && propInfo.IsAccessModeChangeable;
		} 
	}
  
	///DefaultExcludeFromCreation Flag contains the default value of the
	///attribute exclude from configuration.
	public bool DefaultExcludeFromCreation 
	{
		get { return m_defaultExcludeFromCreation;}
		set { m_defaultExcludeFromCreation = value;}
	}

	///ExcludeFromCreation Flag denotes wether the property is created when
	///the object is configured.
	public bool ExcludeFromCreation 
	{
		get { return m_excludeFromCreation;}
		set { m_excludeFromCreation = value;}
	}

	///IntMapReference is the reference to the CDataPoint that is mapped 
	///internally with this property.
	public CSymRef IntMapReference 
	{
		get 
		{ 
			return m_intMapping;
		}
		set 
		{
			CEventUpdater.log.Warn("[CBacProp.cpp] CConfigBacProp::IntMapReference::set(CSymRef ");
			// A non-null value is copied into the existing reference rather than replacing it, so
			// anyone holding the old CSymRef sees the new target.
			if (value == null)
				m_intMapping = null;
			else if (m_intMapping == null)
				m_intMapping = value;
			else
				m_intMapping.Set(value);
		}
	}

	///IsResetable is true if its possible to reset this property
	///to it's default value.
	public bool IsResetable
	{
		get 
		{
				 // Not possible to reset object type:
				if(Id == E_PROPS.PROP_OBJECT_TYPE) 
					return false;
				else return m_isResetable;
		}
		internal set { m_isResetable = value; }
	}

	///IsRedoable is true, if a reset was done and thus a redo is possible.
	public bool IsRedoable 
	{
		get 
		{
				 // Not possible to reset object type:
				if(Id == E_PROPS.PROP_OBJECT_TYPE) 
					return false;
				else return m_isRedoable;
		}
		set { m_isRedoable = value; }
	}

	///IsHardwired is true if this property is fixed in the device, 
	///==> it cannot be changed.
	public bool IsHardwired
	{
		get
		{
			CEventUpdater.log.Warn("[CBacProp.cpp] CConfigBacProp::IsHardwired::get( ");
			// This assumes Parent and, for non-native objects, Parent.Parent (a CConfigBacDev) are
			// set. Otherwise it throws.
			if (Id == E_PROPS.PROP_PRESENT_VALUE && Parent.IsNative)
				return true;
			else
				return ((CConfigBacDev)Parent.Parent).SymXmlInfo.IsPropertyHardwired(this);
		}
	}
	#endregion

	#region internal/private methods
	///Remove the internal mapping reference.
	public void RemoveIntMapping()
	{
		CEventUpdater.log.Warn("[CBacProp.cpp] CConfigBacProp::RemoveIntMapping( ");
		m_intMapping = null;
		// Only the INTMAP flag is cleared; the other flags stay as they are.
		m_modified &= ~E_MODIFICATION.INTMAP;
		Parent.RemovePropertyModification();
	}

	///Resets all settings of this property.
	public bool ResetProperty()
	{
		CEventUpdater.log.Warn("[CBacProp.cpp] CConfigBacProp::ResetProperty( ");
		// Get the default value from the OBLERIO Info class:
		COblerioBacInfo oblerioInfo = CBacStatic.OblerioInfo;
		CConfigBacObj owner = (CConfigBacObj)this.Parent;
		CBacInfoProp propInfo =
			oblerioInfo.GetProperty(owner.Type, this.Id);

		// The default value's length must be positive and its data starts with the object type.
		// This block only runs for the object identifier of SymXml objects whose default carries
		// data.
		unsafe {
			tagBACSTAC_PROPERTY_CONTENTS* defaultValue = propInfo.Value;
			if (defaultValue != null
				&& Id == E_PROPS.PROP_OBJECT_IDENTIFIER
				&& owner.ObjectCategory == CBacObj.E_OBJ_CATEGORY.SYMXML_OBJECT
				&& defaultValue->length > 0)
			{
				// The object type inside the shared default is overwritten in place, so every
				// later user of this property info sees the owner's type, not the type it started
				// with.
				int* objType = (int*)defaultValue->content;
				if (objType != null && *objType != (int)owner.Type)
				{
					// Set the correct object type in the
					// default value:
					*objType = (int)owner.Type;
				}
			}
		}
		// Special treatment for object name, uses the symxml
		// or default object name: 
		if(Id == E_PROPS.PROP_OBJECT_NAME)
		{
			// The current name is kept before being overwritten, so RedoProperty can restore it.
			// Unlike the other branch, m_isRedoable is not cleared here; the comparison below sets
			// it.
			RedoValue = Value.Copy();
			if(owner.ObjectCategory == CBacObj.E_OBJ_CATEGORY.SYMXML_OBJECT)
				Value.Set(owner.SymXmlName);
			else
				Value.Set(owner.DefaultName);
		}
		else
		{
			m_isRedoable = false;
			RedoValue = Value.Copy();
			Value.Set(propInfo.ToBacProp().Value);
		}

		// Reset clears every modification flag, including INTMAP and ATTRIBUTES, not just VALUE.
		m_modified = E_MODIFICATION.NONE;
		// Make sure reset is redoable undo:
		if(RedoValue != null && Value != null)
		{
				// Undo is offered only when the reset actually changed the serialized value;
				// resetting an already-default value leaves nothing to restore.
				if(!RedoValue.XMLValue.Equals(Value.XMLValue))
					{m_isRedoable = true;}
				else
					{m_isRedoable = false;}
		}
		// If the name could not be brought back to the default (for example, a SymXml name differs
		// from DefaultName), the value is marked modified again so that it is still written to
		// XML.
		if(Id == E_PROPS.PROP_OBJECT_NAME &&
			(((CStringBacVal)this.Value).ToString()
			 != owner.DefaultName))
		{
			CComm.Msg(this, 
				"The property ObjectName could not"
				+ " be reset to the default value");
			SetValueModified();
		}
		PropertyChgEventArgs me = new PropertyChgEventArgs(
			E_MODIFICATION.ATTRIBUTES | E_MODIFICATION.VALUE);
		raise_PropertyChanged(this, me);
		return true;
	}

		
	///Redoes the last reset
	public bool RedoProperty()
	{
		CEventUpdater.log.Warn("[CBacProp.cpp] CConfigBacProp::RedoProperty( ");
		if(RedoValue != null)
		{
			// RedoValue is not cleared, so a second redo sets the same value again. The change
			// event below is raised even when nothing was restored.
			Value.Set(RedoValue);
			m_isRedoable = false;
		}

		PropertyChgEventArgs me = new PropertyChgEventArgs(
			E_MODIFICATION.ATTRIBUTES | E_MODIFICATION.VALUE);
		raise_PropertyChanged(
			this, me
			);
		return true;
	}

		
	///SetIntMappingModified has been introduced, because it was necessary
	///to track the internal mapping modifications.
	public void SetIntMappingModified()
	{
		CEventUpdater.log.Warn("[CBacProp.cpp] CConfigBacProp::SetIntMappingModified( ");
		m_modified = m_modified | E_MODIFICATION.INTMAP;
		Parent.AddPropertyModification();
	}
	#endregion

	#region Functions for workig with the XML Document      
	/// XMLSerialize creates the XML node of this property for the
	/// configuration of the device.

	public virtual System.Xml.XmlNode XMLSerialize(System.Xml.XmlDocument doc)
	{
		CConfigBacDev dev = (CConfigBacDev)this.Parent.Parent;
		CConfigBacObj obj = (CConfigBacObj)this.Parent;

		string nstring = "";
		System.Xml.XmlNode xmlProp =
			doc.CreateNode(System.Xml.XmlNodeType.Element,"p",nstring);

		System.Diagnostics.Debug.Assert(Parent != null,
						"This property is not attached to a parent");
		COblerioBacInfoProp propInfo =
			(COblerioBacInfoProp)CBacStatic.OblerioInfo.GetProperty(
				Parent.Type, Id);
			
		// Need the Id attribute to be able to
		// fill in the property information:
		System.Xml.XmlAttribute xmlPropId =
			doc.CreateAttribute("id");
		xmlPropId.Value = ((int)Id).ToString();
		xmlProp.Attributes.Append(xmlPropId);

		// Save the property attributes, if it is a configurable
		// property:
		if(propInfo != null && propInfo.IsConfigurable)
		{
			// Avoids attribute r when it may not be changed
			if(propInfo.IsAccessModeChangeable == true)
			{
				// "r" is written only when the access mode differs from the default in the
				// property info. On reading, a missing "r" therefore means the default applies.
				if(propInfo.IsReadOnly != m_accessMode)
				{
					xmlPropId =	doc.CreateAttribute("r");
					xmlPropId.Value = m_accessMode ? "1" : "0";
					xmlProp.Attributes.Append(xmlPropId);
				}
			}
			if(m_excludeFromCreation)
			{
				xmlPropId =
					doc.CreateAttribute("x");
				xmlPropId.Value = "1";
				xmlProp.Attributes.Append(xmlPropId);
			}
		}

		// Save internal mapping only if a SymXml file of this
		// device is available and the pointer to the mapping
		// is set: 
		if(dev.SymXmlInfo != null 
		   && dev.SymXmlInfo.IsBound(this))
		{
			CSymVar symvar = dev.SymXmlInfo.GetMappedVariable(this);
			// A missing reference is created from the bound SymXml variable, so serializing can
			// change this object's state.
			if(m_intMapping == null)
				m_intMapping = new CSymRef(symvar);

			xmlPropId =
				doc.CreateAttribute("m");
			if(m_intMapping != null)
			{
				xmlPropId.Value =
					m_intMapping.HexTriple;
				xmlProp.Attributes.Append(xmlPropId);
			}
			else
			{
				throw new OblerioAppException(
					"internal mapping missing");
			}
		}

		if(propInfo != null && (
				propInfo.IsConfigurable || 
				((propInfo.PropertyID == E_PROPS.PROP_MODEL_NAME || propInfo.PropertyID == E_PROPS.PROP_FIRMWARE_REVISION)&& dev.XmlWithModelname )
			)
		  )
		{
			// The value is written only when it was modified and is not empty. The buffer size and
			// log interval of a trend log are always written, whatever their state.
			if(
					(m_modified & E_MODIFICATION.VALUE) != 0
					&& Value != null && Value.ToString() != ""
					|| obj.Type == E_OBJS.TRENDLOG
					 && (Id == E_PROPS.PROP_BUFFER_SIZE
					     || Id == E_PROPS.PROP_LOG_INTERVAL)
					)
			{
				try
				{
					System.Xml.XmlNodeList children;
					children =
						Value.XMLSerialize(doc);

					int count = children.Count;
					for(int i=0; i<count; i++) 
					{
						// The index 0 is needed in addition to the i,
						// because if a node is removed from XmlNode,
						// the index start from 0 again.
						xmlProp.AppendChild(children[0]);
					}
				}
				catch(OblerioAppException e)
				{
						CComm.Msg(this, e.Message);
				}
			}
		}

		// Values are held in the new datatype codes in memory and converted back to the old XML
		// codes only as the last step. This must run after the children are appended.
		System.Xml.XmlNodeList xmlNodeList = xmlProp.ChildNodes;
		foreach(System.Xml.XmlNode node in xmlNodeList)
		{
			// Changing only the types of the current level is sufficient,
			// because the recursion in ChangeNewTypesToOld() does
			// the rest of the work:
			ChangeNewTypesToOld(node);
		}

		return xmlProp;
	}

	///Creates a property out of the given XmlNode.
	public static CConfigBacProp XMLDeserialize(System.Xml.XmlNode xml, CBacInfoObj objInfo)
	{
		System.Xml.XmlAttributeCollection attrs = xml.Attributes;
		CBacInfoProp propInfo;
		CConfigBacProp prop;

		// Get the property id:
		System.Xml.XmlAttribute attr = (System.Xml.XmlAttribute) attrs.GetNamedItem("id");
		if(attr == null)
			throw new OblerioXMLDeserializeException(
				"Missing property attribute 'id'");
		// UInt16.Parse throws on an id that is not numeric or does not fit in 16 bits, so a
		// malformed id does not give OblerioXMLDeserializeException.
		propInfo = objInfo[
												(E_PROPS)UInt16.Parse(attr.Value)
												];
		if(propInfo == null)
			throw new OblerioXMLDeserializeException(
					"propInfo not found for Property " + ((E_PROPS)UInt16.Parse(attr.Value)).ToString()
					+ " in object " + objInfo.ToString()
					);
		prop = propInfo.ToBacProp();

		// Check if this is an object in the OblerioConfig, because the
		// uneditable values of the default configuration must remain the
		// same.
		if (objInfo.GetType() == typeof(COblerioBacInfoObj)
			&&
			((COblerioBacInfoProp)propInfo).IsConfigurable == true)
		{		  

		  // Check if the access mode is available in the xml format
		  // note that the editable property must be changed here:
		  attr = (System.Xml.XmlAttribute) attrs.GetNamedItem("r");
		  if(attr != null)
		  {
			// Any value other than "1" counts as false.
			bool readOnly =  (attr.Value == "1") ? true : false;
			prop.AccessReadOnly = readOnly;
			// The flags are set directly on m_modified, so no change events are raised while
			// reading.
			prop.m_modified |= E_MODIFICATION.ATTRIBUTES;
		  }
		  // Check if the exclude from creation flag is set
		  // in the attributes:
		  attr = (System.Xml.XmlAttribute) attrs.GetNamedItem("x");
		  if(attr != null)
		  {
			prop.m_modified |= E_MODIFICATION.ATTRIBUTES;
			 bool x =  (attr.Value == "1") ? true : false;
					prop.m_excludeFromCreation = x;
		  }
		}
		else if(xml.HasChildNodes == true)
		{
			CComm.Msg("CConfigBacProp::XMLDeserialize: Property "
							+ propInfo.PropertyID.ToString() 
				      + " in object "
							+ objInfo.ObjType.ToString()
							+ " is not configurable; Using default values");
		}

		// Read the internal mapping reference
		// if provided:
		attr = (System.Xml.XmlAttribute) attrs.GetNamedItem("m");
		if(attr != null)
		{
			// The mapping is always set from the XML, even for properties that are not
			// configurable.
			prop.m_intMapping
						= new CSymRef(attr.Value);
		}
		else
		{
			prop.m_intMapping = null;
		}

		// Get the property value only if the user has allowed the
		// change of this property. That is if the property is configurable
		// or it is the model name or the firmware revision:
		if((objInfo.GetType() == typeof(COblerioBacInfoObj)
			 &&
			 ((COblerioBacInfoProp)propInfo).IsConfigurable == true)
			 ||
			( propInfo.PropertyID == E_PROPS.PROP_MODEL_NAME 
			||
			 propInfo.PropertyID == E_PROPS.PROP_FIRMWARE_REVISION)
			 )
		{
			// Deserialize the value only if provided:  
			if (xml.HasChildNodes == true)
			{
				System.Xml.XmlNodeList propXml = xml.ChildNodes;
				foreach(System.Xml.XmlNode node in propXml)
				{
					// Changing only the types of the current level is sufficient,
					// because the recursion in ChangeOldTypesToNew() does
					// the rest of the work:
					ChangeOldTypesToNew(node);
				}
				// Only the first child's "t" attribute decides the type check. Its code has
				// already been converted to the new numbering by the loop above.
				attr = (System.Xml.XmlAttribute)propXml[0].Attributes.GetNamedItem("t");
				BACSTAC_DATA_TYPE tXML = (BACSTAC_DATA_TYPE)(Int32.Parse(attr.Value));

				// A property type of -2 accepts any datatype. Types 13 and 7 skip the check as
				// well. Any other mismatch is allowed only when CStringBacVal supports the XML
				// type.
				if(tXML != propInfo.Type
				   && propInfo.Type != (BACSTAC_DATA_TYPE)(-2)
					 )
				{
					// Test, if the deserialized value has a supported datatype:
					if(propInfo.Type != (BACSTAC_DATA_TYPE)13
					   && propInfo.Type != (BACSTAC_DATA_TYPE)7)
					{
						if(CStringBacVal.IsSupportedType(tXML) == false)
						{
							throw new OblerioXMLDeserializeException(
										"CConfigBacProp::XMLDeserialize: "
								    + "Datatype "
										+ ((E_DATATYPES)tXML).ToString()
										+ " unexpected for property "
										+ prop.Id.ToString()
										+ ". Expected "
										+ ((E_DATATYPES)propInfo.Type).ToString()
								    + "."
										);
						}
					}
				}

				// Deserializing a layer down in the hierarchy:
				prop.Value = CBacValFactory.CreateBacVal(
						propXml[0],
						objInfo.ObjType,
						propInfo.PropertyID
						);

				// The value setter has already marked VALUE; this sets it again in case the setter
				// skipped a null value.
				prop.m_modified |= E_MODIFICATION.VALUE;
			}
		} 
		return prop;
	}

	///This function returns a property with the default
	///values for the given property out of the given info object. \n
	///@param propID is the identifier of the property that should be generated.
	///@param objType the type of the object therefor the property is generated.
	public static CConfigBacProp BaseProp(
			E_PROPS propID,
			E_OBJS objType,
			CBacInfo info)
	{
		CBacInfoProp propInfo =
			info.GetProperty(objType, propID);
		if(propInfo == null)
			return null;
		else
			return propInfo.ToBacProp();
	}

	///Changes the XML view of the OBLERIO Datatypes to the one of
	///the BACnet Datatypes.
	public static BACSTAC_DATA_TYPE XMLTypeToNewDatatype(
		BACSTAC_DATA_TYPE tOld
	)
	{
		CEventUpdater.log.Warn("[CBacProp.cpp] CConfigBacProp::XMLTypeToNewDatatype(BACSTAC_DATA_TYPE tOld");
		// Old codes are either basic types in steps of 16 (16 → 1, 32 → 2) or extended types from
		// 256 up. Code 261 has no entry, and both 112 and 282 map to 13, so this conversion is not
		// the exact inverse of NewDatatypeToXMLType.
		switch((int)tOld)
		{
			// Basic datatypes:
			case 0: {return (BACSTAC_DATA_TYPE)0;}
			case 16: {return (BACSTAC_DATA_TYPE)1;}
			case 32: {return (BACSTAC_DATA_TYPE)2;}
			case 48: {return (BACSTAC_DATA_TYPE)3;}
			case 64: {return (BACSTAC_DATA_TYPE)4;}
			case 80: {return (BACSTAC_DATA_TYPE)5;}
			case 96: {return (BACSTAC_DATA_TYPE)6;}
			case 112: {return (BACSTAC_DATA_TYPE)13;}
			case 128: {return (BACSTAC_DATA_TYPE)8;}
			case 144: {return (BACSTAC_DATA_TYPE)9;}
			case 160: {return (BACSTAC_DATA_TYPE)10;}
			case 176: {return (BACSTAC_DATA_TYPE)11;}
			case 192: {return (BACSTAC_DATA_TYPE)12;}

			// Extended datatypes:
			case 256: {return (BACSTAC_DATA_TYPE)19;}
			case 257: {return (BACSTAC_DATA_TYPE)20;}
			case 258: {return (BACSTAC_DATA_TYPE)21;}
			case 259: {return (BACSTAC_DATA_TYPE)22;}
			case 260: {return (BACSTAC_DATA_TYPE)23;}
			case 262: {return (BACSTAC_DATA_TYPE)24;}
			case 263: {return (BACSTAC_DATA_TYPE)25;}
			case 264: {return (BACSTAC_DATA_TYPE)26;}
			case 265: {return (BACSTAC_DATA_TYPE)27;}
			case 266: {return (BACSTAC_DATA_TYPE)28;}
			case 267: {return (BACSTAC_DATA_TYPE)29;}
			case 268: {return (BACSTAC_DATA_TYPE)30;}
			case 269: {return (BACSTAC_DATA_TYPE)31;}
			case 270: {return (BACSTAC_DATA_TYPE)32;}
			case 271: {return (BACSTAC_DATA_TYPE)33;}
			case 272: {return (BACSTAC_DATA_TYPE)34;}
			case 273: {return (BACSTAC_DATA_TYPE)35;}
			case 274: {return (BACSTAC_DATA_TYPE)36;}
			case 275: {return (BACSTAC_DATA_TYPE)37;}
			case 276: {return (BACSTAC_DATA_TYPE)38;}
			case 277: {return (BACSTAC_DATA_TYPE)39;}
			case 278: {return (BACSTAC_DATA_TYPE)14;}
			case 279: {return (BACSTAC_DATA_TYPE)15;}
			case 280: {return (BACSTAC_DATA_TYPE)16;}
			case 281: {return (BACSTAC_DATA_TYPE)17;}
			case 282: {return (BACSTAC_DATA_TYPE)13;}
			case 283: {return (BACSTAC_DATA_TYPE)40;}
			case 284: {return (BACSTAC_DATA_TYPE)41;}
			case 285: {return (BACSTAC_DATA_TYPE)42;}
			case 286: {return (BACSTAC_DATA_TYPE)43;}
			case 287: {return (BACSTAC_DATA_TYPE)44;}
			case 288: {return (BACSTAC_DATA_TYPE)45;}
			case 289: {return (BACSTAC_DATA_TYPE)46;}
			case 290: {return (BACSTAC_DATA_TYPE)47;}
			case 291: {return (BACSTAC_DATA_TYPE)48;}
			case 292: {return (BACSTAC_DATA_TYPE)49;}
			case 293: {return (BACSTAC_DATA_TYPE)50;}

			// Read Access property values:
			case 512: {return (BACSTAC_DATA_TYPE)(-5);}
			case 513: {return (BACSTAC_DATA_TYPE)(-4);}
			case 514: {return (BACSTAC_DATA_TYPE)(-3);}
		} // switch

		// All other datatypes remain unchanged:
		return tOld;

	} // CConfigBacProp::XMLTypeToNewDatatype()

	/// Changes the BACnet Datatypes to the XML view of
	/// the OBLERIO Datatypes.
	public static int NewDatatypeToXMLType(BACSTAC_DATA_TYPE tNew)
	{

	CEventUpdater.log.Warn("[CBacProp.cpp] CConfigBacProp::NewDatatypeToXMLType(BACSTAC_DATA_TYPE tNew");
		switch((int)tNew)
		{
			// Read Access property values:
			case -5: {return 512;}
			case -4: {return 513;}
			case -3: {return 514;}

			// Basic datatypes:
			case 0: {return 0;}
			case 1: {return 16;}
			case 2: {return 32;}
			case 3: {return 48;}
			case 4: {return 64;}
			case 5: {return 80;}
			case 6: {return 96;}
			case 8: {return 128;}
			case 9: {return 144;}
			case 10: {return 160;}
			case 11: {return 176;}
			case 12: {return 192;}
			// 13 goes back to 112, never to 282. New type 18 becomes 282, which reads back as 13,
			// so 18 does not survive a round trip.
			case 13: {return 112;}

			// Extended datatypes:
			case 14: {return 278;}
			case 15: {return 279;}
			case 16: {return 280;}
			case 17: {return 281;}
			case 18: {return 282;}
			case 19: {return 256;}
			case 20: {return 257;}
			case 21: {return 258;}
			case 22: {return 259;}
			case 23: {return 260;}
			case 24: {return 262;}
			case 25: {return 263;}
			case 26: {return 264;}
			case 27: {return 265;}
			case 28: {return 266;}
			case 29: {return 267;}
			case 30: {return 268;}
			case 31: {return 269;}
			case 32: {return 270;}
			case 33: {return 271;}
			case 34: {return 272;}
			case 35: {return 273;}
			case 36: {return 274;}
			case 37: {return 275;}
			case 38: {return 276;}
			case 39: {return 277;}
			case 40: {return 283;}
			case 41: {return 284;}
			case 42: {return 285;}
			case 43: {return 286;}
			case 44: {return 287;}
			case 45: {return 288;}
			case 46: {return 289;}
			case 47: {return 290;}
			case 48: {return 291;}
			case 49: {return 292;}
			case 50: {return 293;}
		} // switch

		// Unlisted values, including 7, -1 and -2, are written unchanged.
		return (int)tNew;
	}//end NewDatatypeToXMLType()

	///This function iterates through all
	///nodes and converts old data types of the OBLERIO datatypes to new one.
	public static void ChangeOldTypesToNew(System.Xml.XmlNode node)
	{
		CEventUpdater.log.Warn("[CBacProp.cpp] CConfigBacProp::ChangeOldTypesToNew(System::Xml::XmlNode ");
		// Changing the topmost node types:
		System.Xml.XmlAttribute xmlAttr =
			(System.Xml.XmlAttribute) node.Attributes.GetNamedItem("t");

		// Every node in the tree must have a numeric "t" attribute. A missing one causes a null
		// reference, and a non-numeric one throws a FormatException.
		BACSTAC_DATA_TYPE nodeD = (BACSTAC_DATA_TYPE)Int32.Parse(xmlAttr.Value);
		xmlAttr.Value = ((int)CConfigBacProp.XMLTypeToNewDatatype(nodeD)).ToString();
		
		System.Xml.XmlNodeList xNodeList = node.ChildNodes;
		int count = xNodeList.Count;
		for(int i=0; i<count; i++)
		{
			// Getting the node type:
			xmlAttr = (System.Xml.XmlAttribute)
					  xNodeList[i].Attributes.GetNamedItem("t");
			// A child that has children of its own is converted by the recursion, which converts
			// the node it is given first; only leaf children are converted here, so every node
			// is converted exactly once.
			BACSTAC_DATA_TYPE childNode = (BACSTAC_DATA_TYPE) Int32.Parse(xmlAttr.Value);
			// Replacing the types:
			int newType = (int)CConfigBacProp.XMLTypeToNewDatatype(childNode);
			if(xNodeList[i].ChildNodes.Count > 0)
				ChangeOldTypesToNew(xNodeList[i]); // Recursion
			else
				xmlAttr.Value = newType.ToString();
		}
	} // CConfigBacProp.ChangeOldTypesToNew()...


	///This function iterates through all
	///nodes and converts the new OBLERIO datatypes
	///to the old style data types.
	public static void ChangeNewTypesToOld(System.Xml.XmlNode node)
	{
		CEventUpdater.log.Warn("[CBacProp.cpp] CConfigBacProp::ChangeNewTypesToOld(System::Xml::XmlNode ");
		// Changing the topmost node types:
		System.Xml.XmlAttribute xmlAttr =
			(System.Xml.XmlAttribute) node.Attributes.GetNamedItem("t");

		BACSTAC_DATA_TYPE nodeD = (BACSTAC_DATA_TYPE)Int32.Parse(xmlAttr.Value);
		xmlAttr.Value = CConfigBacProp.NewDatatypeToXMLType(nodeD).ToString();
		System.Xml.XmlNodeList xNodeList = node.ChildNodes;
		int count = xNodeList.Count;
		for(int i=0; i<count; i++)
		{
			// Getting the node type:
			xmlAttr = (System.Xml.XmlAttribute)
				xNodeList[i].Attributes.GetNamedItem("t");
			// Replacing the types:
	int newType = CConfigBacProp.NewDatatypeToXMLType( (BACSTAC_DATA_TYPE) Int32.Parse(xmlAttr.Value) );
			xmlAttr.Value = newType.ToString();
			if(xNodeList[i].ChildNodes.Count > 0)
				ChangeNewTypesToOld(xNodeList[i]); // Recursion
		}
	} //CConfigBacProp.ChangeNewTypesToOld()..

	///This function assigns the given properties
	///to the current instance.
	internal void Set(CConfigBacProp configProp)
	{
		CEventUpdater.log.Warn("[CBacProp.cpp] CConfigBacProp::Set(BACnetModel::CConfigBacProp ");
		// base.Set runs before the lock is taken, so anything it raises is still sent.
		base.Set(configProp);
		// Preventing the event sender of trigerring
		// of events that are not wanted:
		bool oldLock = m_modlock;
		// The lock is held while the fields are copied, so the setters below do not raise change
		// events. The caller's lock state is restored afterwards.
		m_modlock = true;

		// We have to set the attributes:
		AccessReadOnly = configProp.m_accessMode;

		// Exclude flags:
		m_defaultExcludeFromCreation = configProp.m_defaultExcludeFromCreation;
		m_excludeFromCreation = configProp.m_excludeFromCreation;

		// Setting the internal mapping:
		CSymRef genIntMap = configProp.m_intMapping;
		if(genIntMap != null)
			m_intMapping = new CSymRef(genIntMap);
		else
			m_intMapping = null;

		// All other properties:
		IsResetable = configProp.Id == E_PROPS.PROP_OBJECT_TYPE ?
									false : configProp.m_isResetable;
		IsRedoable = configProp.Id == E_PROPS.PROP_OBJECT_TYPE ?
									false : configProp.m_isRedoable;
		// The source's modification flags are copied as they are, so a copy counts as modified
		// exactly when the original does.
		Modification = configProp.m_modified;

		// Restore the old lock:
		m_modlock = oldLock;
	} // CConfigBacProp.Set()...

	#endregion internal/private methods
} // CConfigBacProp
#endregion
} // namespace BACnetModel
