using System;
using System.Xml;
using System.Collections.Generic;
using System.Diagnostics;
using System.Resources;

namespace BACnetModel
{
	/// <summary>
	/// Configuration object: the BACnet properties plus creation, COV subscription and alarm
	/// reporting flags, round-tripped through XML.
	/// </summary>
	public class CConfigBacObj : CBacObj, IOblerioXMLConfig
	{
		#region member
		
		protected E_FLAGS m_flags;

		/// <summary>
		/// Name for symbolic names
		/// symbolic names are defined in units.
		/// Example: Unit <i>Unit1</i> defines symboles <i>Sym1</i> and <i>Sym2</i>.
		/// Own group?: Sym1: <i>Unit1.Sym1</i>, Sym2: <i>Unit1.Sym2</i> 
		/// Same group: Sym1: <i>Unit1Sym1</i>, Sym2: <i>Unit1Sym2</i> 
		/// The string representation returns the whole name.
		/// </summary>
		protected string m_symXmlName;
		/// <summary>
		/// Flag set that counts as unchanged: XML writes no c, p or r attribute for it, and
		/// UpdateAttributeModification clears the ATTRIBUTES mark when the flags equal it.
		/// </summary>
		protected static E_FLAGS DEFAULT_FLAGS = E_FLAGS.INTRINSIC_REPORTING|E_FLAGS.SUBSCRIBE_COV_PROPERTY|E_FLAGS.SUBSCRIBE_COV;

		/// <summary>
		/// Bit values 1, 2, 4 and 8 must stay single bits; the property getters shift by 0, 1, 2
		/// and 3 to read them.
		/// </summary>
		[Flags]
		public enum E_FLAGS : int {
			SUBSCRIBE_COV = 1,
			SUBSCRIBE_COV_PROPERTY = 2,
			INTRINSIC_REPORTING = 4,
			EXCLUDE_FROM_CREATION = 8,
		}

		/// <summary>
		/// Result of IsRemoveable; only YES allows Remove and DeletionCopyCats to go ahead.
		/// </summary>
		public enum E_REMOVEABLE : int {
			YES = 0,
			NO_MANDATORY = 1,
			NO_ALTERNATIVE = 2,
			NO_COMMANDABLE = 3,
		}
		#endregion member

		#region constructor
/**
 * Constructor with CGenericBacObj-object
 * @param obj the object
 */
		public CConfigBacObj(CGenericBacObj obj) : base(E_OBJS.DEVICE,0) {
			log.Warn ("[CBacObj.cpp] CConfigBacObj::CConfigBacObj(CGenericBacObj ");
			foreach(CGenericBacProp prop in obj) {
				UpdateProperty(new CConfigBacProp(prop));
			}
		}

/**
 * Constructor with defined type and name
 * @param type of the new object
 * @param name of the new object
 */
		public CConfigBacObj(E_OBJS type,string name) : base(type,4194304u) {
			log.Warn ("[CBacObj.cpp] CConfigBacObj::CConfigBacObj(E_OBJS type,String ");
			Add(new CConfigBacProp(E_PROPS.PROP_OBJECT_TYPE,new CObjTypeBacVal((int)type)));
			Add(new CConfigBacProp(E_PROPS.PROP_OBJECT_NAME,new CStringBacVal(name)));
			m_modlock=false;
			m_flags=0;
		}
		/// <summary>
		/// Unlike the type-and-name constructor, these start with DEFAULT_FLAGS, so nothing is
		/// marked as an attribute change.
		/// </summary>
		public CConfigBacObj(E_OBJS objId, uint identifier) : base(objId,identifier) {
			m_modlock = false;
			m_flags = DEFAULT_FLAGS;
		}
		public CConfigBacObj(E_OBJS objId, uint identifier, string name) : base(objId,identifier,name) {
			m_modlock = false;
			m_flags = DEFAULT_FLAGS;
		}
		public CConfigBacObj(CBacObj obj) : base(obj) {
			log.Warn ("[CBacObj.cpp] CConfigBacObj::CConfigBacObj(BACnetModel::CBacObj ");
			if( BMTools.IsType(obj,typeof(CConfigBacObj))) {
				Set(obj);
			}
		}
/**
 * XML-Serializer to serialize the object into an xml
 * @note The node will not be added into an xml-document
 * @param doc the xml-document having the needed informations
 * @return the xml-object serialisation
 */
		#endregion constructor

		#region methods
		#region IOblerioXMLConfig implementation
		public virtual XmlNode XMLSerialize(XmlDocument doc) {
			string sNs = "http://foobar";
			XmlNode node = doc.CreateNode(XmlNodeType.Element, "obj", sNs);
			{
				XmlAttribute attr = doc.CreateAttribute("id");
				// Eight upper-case hex digits of the raw identifier; XMLDeserialize reads it back
				// with AllowHexSpecifier, so the two formats must match.
				attr.Value = String.Format("{0:X8}",HardwareIdentifierRaw.Get());
				node.Attributes.Append(attr);
			}
			// Attributes are written only when they differ from the default set: x only when set,
			// c, p and r only when cleared, as "0".
			if((m_flags & E_FLAGS.EXCLUDE_FROM_CREATION) != 0) {
				XmlAttribute attr = doc.CreateAttribute("x");
				attr.Value = "1";
				node.Attributes.Append(attr);
			}
			if((m_flags & E_FLAGS.SUBSCRIBE_COV) == 0) {
				XmlAttribute attr = doc.CreateAttribute("c");
				attr.Value = "0";
				node.Attributes.Append(attr);
			}
			if((m_flags & E_FLAGS.SUBSCRIBE_COV_PROPERTY) == 0) {
				XmlAttribute attr = doc.CreateAttribute("p");
				attr.Value = "0";
				node.Attributes.Append(attr);
			}
			if((m_flags & E_FLAGS.INTRINSIC_REPORTING) == 0) {
				XmlAttribute attr = doc.CreateAttribute("r");
				attr.Value = "0";
				node.Attributes.Append(attr);
			}
			foreach(CConfigBacProp prop in BacProps) {
				
				// not serialize "wrong" object identifier for symbolic objects 
				// The sym objects have an iditentifier at 0x3FFFFF for a better view in the GUI.
				if( m_category==E_OBJ_CATEGORY.SYMXML_OBJECT
					&& prop.Id==E_PROPS.PROP_OBJECT_IDENTIFIER ) {
					continue;
				}
				// object name: don't serialize the name if: 
				//		- changed name is the same as the default name
				if(prop.Id==E_PROPS.PROP_OBJECT_NAME) {
					// Id[1] is read as the instance number; a name equal to the generated default
					// is left out and rebuilt on load.
					uint instNr = ((CUnsignedBacVal)Id[1]).Get();
					string defaultName = CreateDefaultName(Type,instNr);
					if( ((CStringBacVal)prop.Value).XMLValue == defaultName) {
						continue;
					}
				}
				// Remove the prefix from symbolic names
				// Needed if object was added and name was changed
				if( prop.Id==E_PROPS.PROP_OBJECT_NAME 
					&& m_category == E_OBJ_CATEGORY.SYMXML_OBJECT &&
					m_RemovePrefix) {
					string name	= SymXmlName;
					if( name.Length>0 && name[0] == '.' ) {
						// Events are held off while the leading dot is stripped, then the VALUE
						// mark is set by hand so the property still counts as modified.
						bool isEventEnabled = prop.EnableModifiedEvent;
						prop.EnableModifiedEvent = false;
						name = name.Substring(1);
						prop.Value.Set(name);					// Note: Might trigger PropertyChanged event
						prop.EnableModifiedEvent = isEventEnabled;
						prop.Modification = PropertyChgEventArgs.E_MODIFICATION.VALUE; // make sure that modified flag is set
						// This appends the name here, and the switch below may append the same
						// property again.
						node.AppendChild(prop.XMLSerialize(doc));
					}
				}

				// For SCHEDULE the two schedule lists are always written; any other property falls
				// through the TRENDLOG check into default, so BUFFER_SIZE and LOG_INTERVAL are
				// always written even for a schedule.
				switch(Type) {
					case E_OBJS.SCHEDULE:
						if( prop.Id!=E_PROPS.PROP_EXCEPTION_SCHEDULE 
							&& prop.Id!=E_PROPS.PROP_WEEKLY_SCHEDULE ) {
							goto case E_OBJS.TRENDLOG;
						}
						node.AppendChild(prop.XMLSerialize(doc));
						break;
					case E_OBJS.TRENDLOG:
						if( prop.Id!=E_PROPS.PROP_BUFFER_SIZE
							&& prop.Id!=E_PROPS.PROP_LOG_INTERVAL ) {
							goto default;
						}
						node.AppendChild(prop.XMLSerialize(doc));
						break;
					default:
						// Mandatory properties with no change are not written; optional ones
						// always are.
						if ( !prop.IsModifiedAll && !prop.IsOptional) {
							continue;
						}
						node.AppendChild(prop.XMLSerialize(doc));
						break;
				}
			}
			return node;
		}
		
		/**
		 * XML-Serializer to serialize all the object into an xml
		 * @note The node will not be added into an xml-document
		 * @param doc the xml-document having the needed informations
		 * @return the xml-object serialisation
		 */
		public virtual XmlNode XMLSerializeAll(XmlDocument doc) {
			string sNs = "http://foobar";
			XmlNode node = doc.CreateNode(XmlNodeType.Element, "obj", sNs);
			{
				XmlAttribute attr = doc.CreateAttribute("id");
				attr.Value = String.Format("{0:X8}",HardwareIdentifierRaw.Get());
				node.Attributes.Append(attr);
			}
			if((m_flags & E_FLAGS.EXCLUDE_FROM_CREATION) != 0) {
				XmlAttribute attr = doc.CreateAttribute("x");
				attr.Value = "1";
				node.Attributes.Append(attr);
			}
			if((m_flags & E_FLAGS.SUBSCRIBE_COV) == 0) {
				XmlAttribute attr = doc.CreateAttribute("c");
				attr.Value = "0";
				node.Attributes.Append(attr);
			}
			if((m_flags & E_FLAGS.SUBSCRIBE_COV_PROPERTY) == 0) {
				XmlAttribute attr = doc.CreateAttribute("p");
				attr.Value = "0";
				node.Attributes.Append(attr);
			}
			if((m_flags & E_FLAGS.INTRINSIC_REPORTING) == 0) {
				XmlAttribute attr = doc.CreateAttribute("r");
				attr.Value = "0";
				node.Attributes.Append(attr);
			}
			foreach(CConfigBacProp prop in BacProps) {
				
				// not serialize "wrong" object identifier for symbolic objects 
				// The sym objects have an iditentifier at 0x3FFFFF for a better view in GUI.
				if( m_category==E_OBJ_CATEGORY.SYMXML_OBJECT
					&& prop.Id==E_PROPS.PROP_OBJECT_IDENTIFIER ) {
					continue;
				}
				// object name: don't serialize the name if: 
				//		- changed name is the same as the default name
				if(prop.Id==E_PROPS.PROP_OBJECT_NAME) {
					uint instNr = ((CUnsignedBacVal)Id[1]).Get();
					string defaultName = CreateDefaultName(Type,instNr);
					if( ((CStringBacVal)prop.Value).XMLValue == defaultName) {
						continue;
					}
				}

				// Saved here and put back at the end of the loop, so writing leaves the object's
				// modification state as it was.
				int modification = (int)prop.Modification;
				// OBJECT_TYPE keeps its real state, so it is written only if it is modified or
				// optional.
				if (prop.Id != E_PROPS.PROP_OBJECT_TYPE) {
					prop.Modification = PropertyChgEventArgs.E_MODIFICATION.VALUE;
				}
				if( Type==E_OBJS.SCHEDULE
					&& (prop.Id==E_PROPS.PROP_EXCEPTION_SCHEDULE
					|| prop.Id==E_PROPS.PROP_WEEKLY_SCHEDULE) ) {
					node.AppendChild(prop.XMLSerialize(doc));
				}
				else {
					if (prop.IsModifiedAll || prop.IsOptional) {
						node.AppendChild(prop.XMLSerialize(doc));
					}
				}
				prop.Modification = (PropertyChgEventArgs.E_MODIFICATION) modification;
			}
			return node;
		}
		
/**
 * XML-Deserializer to deserialize a xml-node into an CConfigBacObj.
 * @note Returns null if the node has no id attribute
 * @param xml the xml-node
 */
		public static CBacObj XMLDeserialize(XmlNode xml) {
			CConfigBacObj obj;
			XmlAttribute attr;
			XmlAttributeCollection attrs = xml.Attributes;
			attr = (XmlAttribute) attrs.GetNamedItem("id");
			if(attr==null) {
				return null;
			}
			
			// The 32-bit id holds type and instance; UintToType and UintToInst split it.
			uint hwr = UInt32.Parse(attr.Value,System.Globalization.NumberStyles.AllowHexSpecifier);
			
			obj = new CConfigBacObj(CObjIdentifierBacVal.UintToType(hwr), CObjIdentifierBacVal.UintToInst(hwr), null);
			obj.m_category = E_OBJ_CATEGORY.OVERRIDE_OBJECT ;
			// Start from the default flags so that only attributes present in the XML change them;
			// any value other than "1" clears the flag.
			obj.m_flags = E_FLAGS.INTRINSIC_REPORTING | E_FLAGS.SUBSCRIBE_COV_PROPERTY | E_FLAGS.SUBSCRIBE_COV;
			attr = (XmlAttribute) attrs.GetNamedItem("x");
			if(attr != null) {
				obj.ExcludeFromCreation = attr.Value=="1";
			}
			attr = (XmlAttribute) attrs.GetNamedItem("c");
			if(attr != null) {
				obj.SubscribeCOV = attr.Value=="1";
			}
			attr = (XmlAttribute) attrs.GetNamedItem("p");
			if(attr != null) {
				obj.SubscribeCOVProperty = attr.Value=="1";
			}
			attr = (XmlAttribute) attrs.GetNamedItem("r");
			if(attr != null) {
				obj.IntrinsicReporting = attr.Value=="1";
			}
			CConfigBacProp name = (CConfigBacProp) obj[E_PROPS.PROP_OBJECT_NAME];
			// Name before the child nodes are read; if they leave it unchanged, the generated
			// default name is used instead.
			string objectName = ((CStringBacVal)name.Value).ToString();

			COblerioBacInfo info = CBacStatic.OblerioInfo;
			XmlNodeList list = xml.ChildNodes;
			if(list.Count>0) {
				foreach(XmlNode prop in list) {
					try {
						CConfigBacProp p = CConfigBacProp.XMLDeserialize(prop,info.GetObjInfo(obj.Type));
						obj.UpdateProperty(p);
					}
					catch(OblerioXMLDeserializeException e) {
						CComm.Msg(null,e.Message);
					}
				}
			}
			
			name = (CConfigBacProp) obj[E_PROPS.PROP_OBJECT_NAME];
			if( ((CStringBacVal)name.Value).ToString() == objectName ) {
				((CStringBacVal)name.Value).Set(obj.DefaultName);
			}
			
			return obj;
		}
		#endregion IOblerioXMLConfig implementation

		#region extended methods
/**
 * Overload function uses the protected member
 * function CBacInfo&objInfo to find out wheter optional
 * properties like group or altsGroup members need to be add, too.
 * if it's optional an alternative group i.e. prop->flags = E_PROPERTY_FLAGS.PROP_ALTS_MEMBER
 * then it will create all members of the altsGroup
 * in case of optional property there are some special cases as well
 * this is prop.m_group != 0 in this case it creates all proppertys sharing the same
 * m_group index by calling the functions  CBacInfo::GetGroupMembers and AddBacProp.
 * The same is done for m_subgroup != 0 but then the function uses GetSubGroupMembers by
 * 
 * @return <i>true</i> if property was sucessfully added
 * @param prop the CBacProp that should be updated
 * @param info should the optional properties be included into the addition also?
 * @return <i>true</i> if object property was updated sucessfully
 */
		public bool Add(CBacProp prop,bool useInfo) {
			log.Warn ("[CBacObj.cpp] CConfigBacObj::Add(CBacProp ,bool useInfo");
			if(!useInfo) {
				return Add(prop);
			}

			// Each early false return below resumes updates first and skips the ADDED event.
			SuspendUpdate();
			COblerioBacInfo info = CBacStatic.OblerioInfo;
			CBacInfoObj objInfo = info.GetObjInfo(this.Type);
			if(objInfo==null) {
				ResumeUpdate();
				return false;
			}
			CBacInfoProp bip = objInfo[prop.Id];
			if(bip == null) {
				ResumeUpdate();
				return false;
			}
			CBacProp toAdd = bip.ToBacProp(InstNr);
			if( prop.Value!=null ) {
				// A given value replaces the info default; a null value keeps the default.
				toAdd.Value = prop.Value;
			}
			if(!Add(toAdd)) {
				ResumeUpdate();
				return false;
			}
			if(bip.IsOptional) {
				if(bip.GroupIdx != 0) {
					List<CBacInfoProp> grInfo = objInfo.GetGroupMembers(prop.Id);
					foreach(CBacInfoProp grProp in grInfo) {
						Add(grProp.ToBacProp());
					}
				}
				if(bip.SubgroupIdx != 0) {
					List<CBacInfoProp> sbgrInfo = objInfo.GetSubGroupMembers(prop.Id);
					foreach(CBacInfoProp sbgrProp in sbgrInfo) {
						Add(sbgrProp.ToBacProp());
					}
				}
			}
			ResumeUpdate();
			FireChangeEvent(new ObjectChgEventArgs(E_MODIFICATION.ADDED));
			return true;
		}
/**
 * Deletes an prop from an BacObj-object. Since not all properties can be delete
 * there needs to be chek before remove through IsRemoveable()
 * since some properties are part of an alting or optional group they may not be
 * deleted. With DeletionCopyCats perhaps a vecter of properties will be return,
 * the are "copy cats"	of the given property.
 * @pre call IsRemoveable on the prop
 * @param prop the CBacProp that should be deleted
 * @return <i>true</i> if object property was deleted sucessfully
 */
		public bool Remove(CConfigBacProp prop) {
			log.Warn ("[CBacObj.cpp] CConfigBacObj::Remove(BACnetModel::CConfigBacProp ");
			if(IsRemoveable(prop)!=E_REMOVEABLE.YES) {
				return false;
			}
			List<E_PROPS> tmp = DeletionCopyCats(prop);
			foreach(E_PROPS rInfo in tmp) {
				m_bacprops.Remove(rInfo);
			}
			ObjectChgEventArgs args = new ObjectChgEventArgs(E_MODIFICATION.PROPERTIES);
			raise_ObjectChanged(this, args);
			return true;
		}

/**
 * Adds all properties of the given object to the actual, offlineconfiguration object.
 * @param obj the other object
 */
		public void AddExistingOptionalProps(CBacObj obj) {
			log.Warn ("[CBacObj.cpp] CConfigBacObj::AddExistingOptionalProps(CBacObj ");
			COblerioBacInfo info = CBacStatic.OblerioInfo;
			CBacInfoObj oi = info.GetObjInfo(this.Type);
			if(oi==null) {
				CComm.Msg(this,"CConfigBacObj::Finish : Objecttype "+Type+" unknown. Cannot finish this one.");
				return;
			}
			List<CBacInfoProp> objInfos = oi.GetSupportedProps();
			// add all existing properties of the given object
			foreach(CBacInfoProp bip in objInfos ) {
				// check if we have the same property in obj
				foreach(CBacProp prop in obj.BacProps) {
					// A property listed more than once in obj is added once per match.
					if(prop.Id == bip.ToBacProp().Id) {
						uint instNr = ((CUnsignedBacVal)obj.Id[1]).Get();
						CBacProp toAdd = bip.ToBacProp(instNr);
						Add(toAdd);
					}
				}
			}
			UpdateConfigureabillity(info.GetObjInfo(this.Type));
			return;
		}


/**
 * Sets the object using another CBacObj object
 * @param obj the other object
 */
		public override void Set(CBacObj obj) {
			log.Warn ("[CBacObj.cpp] CConfigBacObj::Set(CBacObj ");
			if(obj!=null && !BMTools.IsNType(obj,typeof(CConfigBacObj))) {
				base.Set(obj);
				m_symXmlName = ((CConfigBacObj)obj).m_symXmlName;
				// Only an exact CConfigBacObj gives its flags; a derived type gets the default
				// set.
				if(obj.GetType() == typeof(CConfigBacObj)) {				
					m_flags = ((CConfigBacObj)obj).m_flags;
				}
				else {
					m_flags = E_FLAGS.INTRINSIC_REPORTING | E_FLAGS.SUBSCRIBE_COV_PROPERTY | E_FLAGS.SUBSCRIBE_COV;
				}
			}
			else {
				throw new ArgumentException("Expected a valid CConfigBacObj");
			}
			
		}
/**
 * Merge two objects, update properties of name and copy changed flags from other object.
 * Does not include hardware identifier from other object.
 * The other object stays untouched.
 * This can be used to update symbolic objects from devices.
 * @param obj the other object.
 */
		public bool MergeObjects(CConfigBacObj obj) {
			log.Warn ("[CBacObj.cpp] CConfigBacObj::MergeObjects(BACnetModel::CConfigBacObj ");
			CBacObjOrigComp origComp = new CBacObjOrigComp();
			if(obj.Type != E_OBJS.DEVICE &&	origComp.Compare(this,obj)!=0) {
				CComm.Msg(this,"Objects from different type or instanceNumber cannot be"+"merged");
				return false;
			}
			bool lockstate = this.m_modlock;
			// Locked while copying so the property changes do not count as edits; the lock state
			// is put back afterwards.
			this.ModificationLocked = true;
			foreach(CConfigBacProp prop in obj.BacProps) {
				// A name without a VALUE change is taken only if it differs and this is not a
				// SymXml object; every other property replaces the current one, even if unchanged.
				if(prop.Id == E_PROPS.PROP_OBJECT_NAME
				   && ((prop.Modification&PropertyChgEventArgs.E_MODIFICATION.VALUE)==0)) {
					if ( Name != obj.Name
						// SymXml objects should'nt be renamed
					    && m_category != E_OBJ_CATEGORY.SYMXML_OBJECT )
					{
						UpdateProperty(prop);
					}
				}
				else {
				log.Warn ("[CBacObj.cpp] CConfigBacObj::UpdateProperty(CConfigBacProp ");
					m_bacprops.Remove(prop.Id);
					Add(prop);
				}
			}
			m_flags = obj.m_flags;
			this.ModificationLocked = lockstate;
			// Modification marks are combined, so neither side's changes are lost.
			this.m_modified = obj.m_modified|this.m_modified;


			// A null symbolic name on obj keeps the current one.
			if(obj.m_symXmlName!=null) {
				m_symXmlName = obj.m_symXmlName;
			}

			ObjectChgEventArgs args = new ObjectChgEventArgs(E_MODIFICATION.PROPERTIES);
			raise_ObjectChanged(this, args);				

			return true;
		}

/**
 * Updates an prop of an CConfigBacObj-object.<br>
 * Because it is not known which optional properties needed
 * to be created for the object, all properties are created
 * use by the parameter. e.g. it is found that extendedToFollow
 * is needed with this prop, extendedFollower is also created.
 * @pre prop is valid, is of type CConfigBacProp and has a valid id.
 * @param prop the CBacProp that should be updated
 * @return <i>true</i> if object property was updated sucessfully
 */
		public bool UpdateProperty(CConfigBacProp prop) {
			log.Warn ("[CBacObj.cpp] CConfigBacObj::UpdateProperty(CConfigBacProp ");
			// Replace, not merge: the old property with this id is dropped before the new one is
			// added.
			m_bacprops.Remove(prop.Id);
			Add(prop);
			return true;
		}
		#endregion extended methods
		#region properties
/**
 * Check whether a prop is needed by the system as a optional or mandatory group
 * Because we use commandable proptys there pretty always is an optional
 * property which holds the relinquish default value.
 * @return YES if can be deleted, NO if not. In case of YES COMMANDABLE, ALTERNATIVE it's esay because these
 * props are group members we don't even need to look into the object. ALTERNATIVE is like COMMANDABLE
 * with regard that such a prop are indirectly revoked by another ALTERNATVE member. Since COMMANDABLE are very
 * dynamically we don't need to cache them. That's different with ALTERNTIV because only the deletion of one prop
 * is forbidden so every assertion of an alternativ must be done dynamically.
 * All other props are free or mandatory hence not deletable
 * @pre prop is of CConfigBacProp. prop's id delivers the identifier of the CBacInfoProp for the object of this class.
 * @param prop CConfigBacProp which should be 
 */

		
	public E_REMOVEABLE IsRemoveable(CBacProp prop) {
		log.Warn ("[CBacObj.cpp] CConfigBacObj::IsRemoveable(BACnetModel::CBacProp ");
		
		// A property not in this object throws instead of returning a result.
		if(this[prop.Id]==null) {
			// this property was not available 
			throw new OblerioAppException("Property doesn't exist in current object");
		}

		CBacInfoObj objInfo = CBacStatic.OblerioInfo.GetObjInfo(this.Type);
		if (objInfo == null) {
			// some user objects are not known to info, so we don't know whether the
			// property is commandable!!!
			Debug.Print("CConfigBacObj::IsRemoveable: Warning: No Object Info found for "+this.Type+"!");
			// With no type info nothing is known of groups, so the property is treated as
			// mandatory.
			return E_REMOVEABLE.NO_MANDATORY;
		}
		CBacInfoProp info = objInfo[prop.Id];
		// propery is always optional or mandatory
		if(info.IsOptional) {
			// now we need to test if this optional property
			// has additional siblings or not
			if(info.SubgroupIdx==0 ) {
				// not members of a subgroup..realy optional 
				// pretty much an exeption PROP_PRESENT_VALUE comes to my mind
				return E_REMOVEABLE.YES;
			}
			else {
				// fetch the members of the subgroup
				// if this is an force commandable 
				// subgroup then the first member is the one,
				// which's the priority array and thus
				// has to be treatet as a mandantory prop then 
				List<CBacInfoProp> bips = objInfo.GetSubGroupMembers(prop.Id);
				// The first subgroup member heads the group; removing it removes the whole
				// subgroup, so it is allowed.
				if(bips[0].PropertyID == prop.Id) {
					// it is the main property of the fc DEFSUBG we can savely delete 
					// this, the whole subgroup will be delete when we remove the
					// priority_array
					return E_REMOVEABLE.YES; 
				}

				// In a force-commandable subgroup the other members can be removed only when the
				// head is itself optional.
				if((bips[0].Flags
					& CBacInfoProp.E_PROPERTY_FLAGS.PROP_FORCE_COMMANDABLE) != 0)
				{
					if((bips[0].Flags
						& CBacInfoProp.E_PROPERTY_FLAGS.PROP_OPTIONAL) == 0)
					{
						return E_REMOVEABLE.NO_COMMANDABLE;
					}
					else {
						return E_REMOVEABLE.YES;
					}
				}
				else {
					// not a force commandable subgroup thus the element is "only" optional
					// and can be removed savely
					return E_REMOVEABLE.YES;
				}
			}
		}
		else { // mandatory
			// still some props may be removed safley. They need to be part of an altsgroup
			if(info.AltsIdx==0) {
				// not member of any altsgroup hence really mandatory
				return E_REMOVEABLE.NO_MANDATORY;
			}
			else {
				// altsgroups hava a "oring"-semantic i.e. as long as only one altsgroup member
				// is left this one cannot be removed.
				// Hence fetch all members of the group and check if any one is unequal to prop
				List<CBacInfoProp> bips = objInfo.GetAltsGroupMembers(prop.Id);
				// An alternative group member may go only while another member is still in this
				// object.
				foreach(CBacInfoProp bip in bips) {
					if(bip.PropertyID != prop.Id
						&& this[bip.PropertyID] != null) {
						// this other prop exists so we can remove prop...
						return E_REMOVEABLE.YES;
					}
				}
				// no other propety found, the last altsgroup member, may not be deleted...
				return E_REMOVEABLE.NO_ALTERNATIVE;
			}
		}
	}
	

/**
 * Search all copy cats of a given object. Adviced to use after
 *  CConfigBacObj::Remove(BacProp) was called
 * successfully.
 * @param prop the prop you search for copy cats
 * @return a list with the copy cat props found, empty list if prop doesn't have copy cats
 * @pre this should be checked with IsRemoveable before it gets called
 */
		
	public List<E_PROPS> DeletionCopyCats(CConfigBacProp prop) {
		E_REMOVEABLE removable;
		if( (removable = IsRemoveable(prop)) != E_REMOVEABLE.YES ) {
			return new List<E_PROPS>(1);
		}
		
		CBacInfoObj bio = CBacStatic.OblerioInfo.GetObjInfo(this.Type);
		List<E_PROPS> vpResult = new List<E_PROPS>(10);


		int i;
		List<CBacInfoProp> vInfo;
		CBacInfoProp info = bio[prop.Id];
		if(info.GroupIdx != 0) {
			vInfo = bio.GetGroupMembers(prop.Id);
			foreach (CBacInfoProp itrInfo in vInfo) {
				vpResult.Add(itrInfo.PropertyID);
			}
		}
		else if(info.SubgroupIdx != 0) {
			// For a subgroup, if prop is not its head and the group is not force-commandable, all
			// members after the head are listed, without the head and possibly without prop;
			// otherwise the whole subgroup is listed.
			if( ( vInfo = bio.GetSubGroupMembers(info.PropertyID))[0].PropertyID != prop.Id &&
				( vInfo[0].Flags & CBacInfoProp.E_PROPERTY_FLAGS.PROP_FORCE_COMMANDABLE)==0) {
				int sInfoInt = vInfo.Count;
				if(1 < sInfoInt) {
					for (i = 1; i < sInfoInt; i++) {
						vpResult.Add(vInfo[i].PropertyID);
					}
				}
			}
			else {
				foreach (CBacInfoProp itrInfo in vInfo) {
					vpResult.Add(itrInfo.PropertyID);
				}
			}
		}
		else {
			// A property with no group goes alone.
			vpResult.Add(prop.Id);
		}
		return vpResult;
	}

		#endregion properties
		#region flag properties
/**
 * If set, this object should be excluded from project creation.
 * Needed for implicit created objects like trend logs, that can't be configured.
 **/
	public bool ExcludeFromCreation {
		// Bit 3, value 8, shifted down to test it.
		get{ return ((byte)(m_flags & E_FLAGS.EXCLUDE_FROM_CREATION) >> 3 & 1) != 0; }
		set {
			log.Warn ("[CBacObj.cpp] CConfigBacObj::ExcludeFromCreation::set(bool ex");
			if( value ) {
				m_flags = m_flags | E_FLAGS.EXCLUDE_FROM_CREATION;
			}
			else {
				m_flags = m_flags & ~E_FLAGS.EXCLUDE_FROM_CREATION;
			}
			// Each setter marks or clears the ATTRIBUTES change by comparing all flags with
			// DEFAULT_FLAGS.
			UpdateAttributeModification();
		}
	}
/**
 * Marks the object as subscribed from cov.
 **/
	public bool SubscribeCOV {
		get{ return (byte)(m_flags & E_FLAGS.SUBSCRIBE_COV) != 0; }
		set {
			log.Warn ("[CBacObj.cpp] CConfigBacObj::SubscribeCOV::set(bool cov");
			if( value ) {
				m_flags = m_flags | E_FLAGS.SUBSCRIBE_COV;
			}
			else {
				m_flags = m_flags & ~E_FLAGS.SUBSCRIBE_COV;
			}
			UpdateAttributeModification();
		}
	}
	/**
	 * Marks the object as subscribed from cov property.
	 **/
	public bool SubscribeCOVProperty {
		get{ return ((byte)(m_flags & E_FLAGS.SUBSCRIBE_COV_PROPERTY) >> 1 & 1) != 0; }
		set {
			log.Warn ("[CBacObj.cpp] CConfigBacObj::SubscribeCOVProperty::set(bool prop");
			if( value ) {
				m_flags = m_flags | E_FLAGS.SUBSCRIBE_COV_PROPERTY;
			}
			else {
				m_flags = m_flags & ~E_FLAGS.SUBSCRIBE_COV_PROPERTY;
			}
			UpdateAttributeModification();
		}
	}
	/**
	 * The object has intrinsic reporting enabled.
	 **/
	public bool IntrinsicReporting {
		get{ return ((byte)(m_flags & E_FLAGS.INTRINSIC_REPORTING) >> 2 & 1) != 0; }
		set {
			log.Warn ("[CBacObj.cpp] CConfigBacObj::IntrinsicReporting::set(bool rep");
			if( value ) {
				m_flags = m_flags | E_FLAGS.INTRINSIC_REPORTING;
			}
			else {
				m_flags = m_flags & ~E_FLAGS.INTRINSIC_REPORTING;
			}
			UpdateAttributeModification();
		}
	}
		#endregion flag properties
		#region symbolic names
		/// <summary>
		/// Symbolic object name; empty if the object is not a symbolic object.
		/// </summary>
		public string SymXmlName {
			// Empty unless this is a symbolic object; setting a value on any other object does
			// nothing.
			get { return ( m_category==E_OBJ_CATEGORY.SYMXML_OBJECT &&
				m_symXmlName!=null) ?
				m_symXmlName :
				""; }
			set { if( m_category==E_OBJ_CATEGORY.SYMXML_OBJECT ){
					  m_symXmlName = value;
				  }
			}
		}
		#endregion symbolic names
		#region overridden methods
		/// <summary>
		/// Copy operator
		/// </summary>
		/// <returns>CBacObj: Copied object</returns>
		public override CBacObj Copy() {
			return new CConfigBacObj(this);
		}

		/// <summary>
		/// Adds only the mandatory properties in alternative groups; it always returns true.
		/// </summary>
		protected bool CreateMandatoryProperties(CBacInfoObj info) {
			log.Warn ("[CBacObj.cpp] CConfigBacObj::CreateMandatoryProperties(CBacInfoObj ");
			foreach(CBacInfoProp prop in info.GetMandatoryProps()) {
				if( prop.AltsIdx!=0 ) {
					// got an alternative group
					Add(prop.ToBacProp());
				}
			}
			return true;
		}

		/**
		 * Creates the mandatory properties of the CBacObj-object.
		 */
		protected override void CreateMandatoryProperties() {
			log.Warn ("[CBacObj.cpp] CConfigBacObj::CreateMandatoryProperties( ");
			CConfigBacProp obj_id = new CConfigBacProp(E_PROPS.PROP_OBJECT_IDENTIFIER);
			obj_id.AccessReadOnly=true;
			obj_id.IsResetable=false;
			Add(obj_id);
			CConfigBacProp obj_name = new CConfigBacProp(E_PROPS.PROP_OBJECT_NAME);
			obj_name.AccessReadOnly=true;
			obj_name.IsResetable=true;
			Add(obj_name);
			CConfigBacProp obj_type = new CConfigBacProp(E_PROPS.PROP_OBJECT_TYPE);
			obj_type.AccessReadOnly=true;
			obj_type.IsResetable=true;
			Add(obj_type);
		}

		#endregion overridden methods
		#endregion methods

		#region private methods
		/// <summary>
		/// ATTRIBUTES change mark follows the flags: set while they differ from DEFAULT_FLAGS,
		/// cleared when they match again.
		/// </summary>
		protected void UpdateAttributeModification() {
			log.Warn ("[CBacObj.cpp] CConfigBacObj::UpdateAttributeModification( ");
			if( m_flags == DEFAULT_FLAGS ) {
				m_modified &= ~E_MODIFICATION.ATTRIBUTES;
			}
			else {
				m_modified |= E_MODIFICATION.ATTRIBUTES;
			}
		}
		#endregion private methods
	}
}
