using System;
using System.Xml;
using System.Collections.Generic;
using log4net;
using System.Runtime.CompilerServices;

namespace BACnetModel.SymXml
{
	public delegate void MappingChangedHandler(object sender, MappingChgEventArgs args);
	

	/// <summary>
	/// Holds basic information of ElreVia symbol file
	/// </summary>
	public class CSymXmlInfo
	{
		// debug logger
		static protected ILog log = LogManager.GetLogger(typeof(CSymXmlInfo));
		
		public event MappingChangedHandler MappingChanged;

		protected CSymXmlParser m_parser;
		protected Dictionary<CBacProp, CSymVar> m_propVarHash;

        protected List<CSymVar> m_refOffIndex; // array for SymVar with ordered reference and offset

		protected Dictionary<CConfigBacProp, CSymVar> m_hardwireProps = null;
		protected Dictionary<CSymVar, CConfigBacProp> m_hardwireVars = null;

        protected Dictionary<CSymRef, string > m_IntMapRefNameMap = null;

		public CSymXmlInfo(CSymXmlParser parser)
		{
log.Warn("[CSymXMLParser.cpp] CSymXmlInfo::CSymXmlInfo(BACnetModel::SymXml::CSymXmlParser " );
			this.m_parser = parser;
            m_propVarHash = new Dictionary<CBacProp, CSymVar>();
			// avoid to try to create the same set of symbols again
			m_refOffIndex = parser.GetAllVariables(true);
			// The list is sorted here because GetVariableByRefOffset and GetVariableByReference
			// find entries with BinarySearch, which only works on a list ordered by the same
			// CSymVar comparison; without this sort those lookups can miss variables that exist.
			m_refOffIndex.Sort();

            m_hardwireProps = m_parser.HardwiredProps;
            m_hardwireVars = m_parser.HardwiredVars;
		}

		/// <summary>
		/// Copies the symbol information for another device: same symbol file, and the mappings
		/// and hardwired properties moved to the properties of dev with the same object
		/// identifier and property id.
		/// </summary>
		public CSymXmlInfo(CSymXmlInfo info, CConfigBacDev dev, bool bRemovePrefix)
		{
			m_parser = info.m_parser;
			m_propVarHash = new Dictionary<CBacProp, CSymVar>();
			m_refOffIndex = info.m_refOffIndex;
			m_hardwireProps = new Dictionary<CConfigBacProp, CSymVar>();
			m_hardwireVars = new Dictionary<CSymVar, CConfigBacProp>();
			m_IntMapRefNameMap = info.m_IntMapRefNameMap;
			foreach (KeyValuePair<CBacProp, CSymVar> mapping in info.m_propVarHash)
			{
				CBacObj srcObj = mapping.Key.Parent;
				CBacObj obj = srcObj == null ? null : dev[srcObj.Identifier];
				CBacProp prop = obj == null ? null : obj[mapping.Key.Id];
				if (prop != null)
				{
					m_propVarHash[prop] = mapping.Value;
				}
			}
			foreach (KeyValuePair<CConfigBacProp, CSymVar> hardwire in info.m_hardwireProps)
			{
				CBacObj srcObj = hardwire.Key.Parent;
				CBacObj obj = srcObj == null ? null : dev[srcObj.Identifier];
				CConfigBacProp prop = obj == null ? null : obj[hardwire.Key.Id] as CConfigBacProp;
				if (prop != null)
				{
					m_hardwireProps[prop] = hardwire.Value;
					m_hardwireVars[hardwire.Value] = prop;
				}
			}
		}

		public string Source
		{
			get{ return m_parser.Source; }
		}

		public CConfigBacDev ConfigDev
		{
			get
			{
				// Without a parser no device can be built, so this fails with an exception and
				// never returns null.
				if( null == m_parser ){
					throw new OblerioAppException("No SymXml parser attached to information");
				}
				CConfigBacDev dev = m_parser.CreateDevice();
                // The new device's info gets this instance's name map, so names collected here
                // stay available there.
                dev.SymXmlInfo.m_IntMapRefNameMap = this.m_IntMapRefNameMap;
				return dev;
			}
		}

		/// <summary>
		/// Retrieves all variables that are defined on the controller
		/// </summary>
		/// <param name="ignoreObjects">TRUE means that only the members of the FB_BACnet are returned</param>
		/// <returns>List containing all symbolic variables</returns>
		public List<CSymVar> GetAllVariables( bool ignoreObjects )
		{
			return m_parser.GetAllVariables(ignoreObjects);
		}

		public List<CSymVar> GetAllVariables()
		{
			return m_parser.GetAllVariables(true);
		}

		/// <summary>
		/// Retrieves list of all variable that are available on controller
		/// but not mapped to a BACnet property yet.
		/// Should be used to display candidates for mapping.
		/// </summary>
		/// <returns></returns>
		public List<CSymVar> GetUnboundVariables()
		{
			List<CSymVar> list = m_parser.GetAllSimpleVariables();
			List<CSymVar> retVal = new List<CSymVar>( list.Count );
			foreach( CSymVar var in list )
			{
				if( !IsBound(var) )
				{
					retVal.Add(var);
				}
			} // EOF foreach
			return retVal;
		}

		public List<CSymVar> GetAllMapableVariables()
		{
			return m_parser.GetAllSimpleVariables();
		}

		/// <summary>
		/// Retrieves all variables that are mapable to the given property
		/// </summary>
		/// <param name="prop"></param>
		/// <returns></returns>
		public List<CSymVar> GetMapableSymVars( CBacProp prop )
		{
			List<CSymVar> list = m_parser.GetAllSimpleVariables();
			List<CSymVar> retVal = new List<CSymVar>();
			foreach( CSymVar var in list )
			{
				if( IsMapable( var, prop ) )
				{
					retVal.Add(var);
				}
			} // EOF foreach
			return retVal;
		}

		/// <summary>
		/// Checks if the given variable can be mapped to the given
		/// BACnetProperty
		/// </summary>
		/// <param name="var"></param>
		/// <param name="prop"></param>
		/// <returns></returns>
		public bool IsMapable( CSymVar var, CBacProp prop )
		{
log.Warn("[CSymXMLParser.cpp] CSymXmlInfo::IsMapable(BACnetModel::SymXml::CSymVar ,BACnetModel::CBacProp " );
			if( !var.IsMapAble )
				return false;

			// only check hardwired if it's a config property
			if( BMTools.IsType(prop, typeof(CConfigBacProp)) )
			{
				CConfigBacProp cfgProp = (CConfigBacProp)prop;
				if( cfgProp.IsHardwired )
				{
					return false;
				}
			}

			// The property's declared type from the static BACnet info is turned into the
			// symbol-file type. A match with any type the variable supports makes it mapable. The
			// cast needs the variable's type to be a CSymTypeSimple, or it throws
			// InvalidCastException.
			E_DATATYPES cfgDataType = (E_DATATYPES)CConfigBacProp.NewDatatypeToXMLType(CBacStatic.OblerioInfo.GetProperty( prop.Parent.Type, prop.Id ).Type);
            foreach (E_DATATYPES type in ((CSymTypeSimple)var.Type).GetSupportedDataTypes())
            {
                if (cfgDataType == type)
                {
                    return true;
                }
            }
            return false;
		}

		/// <summary>
		/// Checks if a certain object's property is mapped
		/// </summary>
		/// <param name="prop"></param>
		/// <returns></returns>
		/// <summary>
		/// Checks if a variable is mapped to a property
		/// </summary>
		public bool IsBound( CSymVar var )
		{
			return var != null && m_propVarHash.ContainsValue( var );
		}

		public bool IsBound( CBacProp prop )
		{
log.Warn("[CSymXMLParser.cpp] CSymXmlInfo::IsBound(CBacProp " );
			if( null == prop ){
				return false;
			}
			return m_propVarHash.ContainsKey( prop );
		}

		public CSymVar GetMappedVariable( CBacProp prop )
		{
			CSymVar retVal = null;
			// Dictionary lookups throw ArgumentNullException on a null key, so callers must pass a
			// property; IsBound is the variant that returns false for null.
			if( m_propVarHash.TryGetValue( prop, out retVal ) ){
				return retVal;
			}
			return null;
		}

		public void RemoveMappingsOfObject( CBacObj obj )
		{
log.Warn("[CSymXMLParser.cpp] CSymXmlInfo::RemoveMappingsOfObject(BACnetModel::CBacObj " );
			if( null != obj )
			{
				foreach( CBacProp prop in obj )
				{
                    CSymVar var = GetMappedVariable(prop);

					// Removing a property that was never mapped leaves the table unchanged.
					m_propVarHash.Remove(prop);

                    // only fire when var was bound before
                    if (null != var)
                    {
                        // Events go out only for properties that really lost a variable, so
                        // listeners never get a change for an unmapped property.
                        FireMappingChanged(var, new MappingChgEventArgs());
                        prop.FireChangeEvent(new PropertyChgEventArgs(PropertyChgEventArgs.E_MODIFICATION.INTMAP));
                    }
                    
				}// EOF foreach
			} // endif != null
		}

		public XmlNode GetElreViaNode( XmlDocument doc )
		{
			if( null != doc ){
				// ImportNode makes a deep copy owned by the given document; without a document the
				// parser's own node is handed out, and changes to it affect the parser.
				return doc.ImportNode( m_parser.ElreViaSymbolTable, true );
			}else{
				return m_parser.ElreViaSymbolTable;
			}	
		}

		/// <summary>
		/// Assigns a variable to a property
		/// </summary>
		/// <param name="prop">Item of BACnet object</param>
		/// <param name="var">Reference to the existing variable</param>
		/// <returns>True if no conflict occurs</returns>
		public bool AddMapping( CConfigBacProp prop, CSymVar var )
		{
log.Warn("[CSymXMLParser.cpp] CSymXmlInfo::AddMapping(BACnetModel::CConfigBacProp ,BACnetModel::SymXml::CSymVar " );
			// Keeps the mapping one-to-one: a property holds at most one variable and a variable
			// serves at most one property. ContainsValue scans every mapping, so each add costs
			// time linear in the number of mappings.
			if( 	null != prop
				&& 	!m_propVarHash.ContainsKey(prop)
				&& 	!m_propVarHash.ContainsValue(var) )
			{
				m_propVarHash.Add(prop, var); 
                // The property keeps its own reference to the variable, so the link still reads
                // back from the property alone.
                prop.IntMapReference = new CSymRef(var);
				prop.SetIntMappingModified();

				// Listeners hear of the mapping only after the table and the property are both
				// updated, so handlers see a consistent state.
				FireMappingChanged( var, new MappingChgEventArgs() );
                prop.FireChangeEvent(new PropertyChgEventArgs(PropertyChgEventArgs.E_MODIFICATION.INTMAP));
				return true;
			} // EOF if
			return false;
		}

		public void RemoveMapping( CBacProp prop )
		{			
log.Warn("[CSymXMLParser.cpp] CSymXmlInfo::RemoveMapping(BACnetModel::CBacProp " );
			CSymVar var = null;
			if( m_propVarHash.TryGetValue( prop, out var ) ){
				;
			}else{
				var = null;
			}
			if( null == var )
			{
				// Removing a property that has no mapping is treated as an error, not ignored.
				throw new OblerioAppException("Don't have a mapping for the given property");
			}

			m_propVarHash.Remove(prop);
			
			// Only the INTMAP bit is cleared; other modification flags on the property stay set.
			prop.Modification = prop.Modification & ~(PropertyChgEventArgs.E_MODIFICATION.INTMAP);

			MappingChgEventArgs args = new MappingChgEventArgs();
log.Warn("[CSymXMLParser.cpp] CSymXmlInfo::FireMappingChanged(Object ,MappingChgEventArgs " );
            // The handler is copied to a local first, so a listener unsubscribing between the
            // check and the call cannot turn the call into a null invocation.
            MappingChangedHandler eMappingChanged = this.MappingChanged;
            if (eMappingChanged != null) { eMappingChanged(var, args); }
			prop.FireChangeEvent( new PropertyChgEventArgs(PropertyChgEventArgs.E_MODIFICATION.INTMAP) );
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="offset"></param>
		/// <returns></returns>
		public CSymVar GetVariableByRefOffset( uint tag, uint refId, uint offset )
		{
			CSymVar dummy = new CSymVar( tag, refId, offset ); 
			

			// The probe variable only carries tag, reference and offset for the comparison; a
			// negative result means no variable has that triple, and null is returned.
			int id = m_refOffIndex.BinarySearch( dummy );
			if( id < 0 ){
				return null;
			}
			return m_refOffIndex[id];
		}

		/// <summary>
		/// Retrieves the variable that is available under the given
		/// reference
		/// </summary>
		/// <param name="reference">Tag-Reference-Offset referring the variable</param>
		/// <returns>CSymVar if variable exists otherwise null</returns>
		public CSymVar GetVariableByReference( CSymRef reference )
		{

			uint offset = reference.Offset;
			uint refId  = reference.RefID;
			CSymVar dummy = new CSymVar( reference.Tag, refId, offset );
			// Same ordered lookup as GetVariableByRefOffset, with the triple taken from the
			// reference.
			int i = m_refOffIndex.BinarySearch( dummy );
			return (i<0) ? null : m_refOffIndex[i];
		}

		/// <summary>
		/// Finds the symbolic variable with the given name
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		public CSymVar GetVariableByName( string name )
		{
			foreach( CSymVar var in m_refOffIndex )
			{
				// Linear scan over all variables; the first name that compares equal wins.
				// CompareTo uses the current culture, so equality follows culture rules, not
				// ordinal bytes.
				if( 0 == var.Name.CompareTo(name ))
				{
					return var;
				}
			} // EOF foreach
			return null;
		}

        /// <summary>
        /// Sets the variables's parent node
        /// </summary>
        /// <param name="cfgDev"></param>
        public void SetParentOfVariables(CConfigBacDev cfgDev)
        {
            m_parser.SetParentOfVariables(cfgDev);
        }

        public bool IsPropertyHardwired(CConfigBacProp prop)
        {
log.Warn("[CSymXMLParser.cpp] CSymXmlInfo::IsPropertyHardwired(CConfigBacProp " );
            // The parser may supply no hardwire tables; that is treated as nothing being
            // hardwired.
            if (null == m_hardwireProps)
            {
                return false;
            }
            return m_hardwireProps.ContainsKey(prop);
        }

        public bool IsSymVarHardwired(CSymVar var)
        {
log.Warn("[CSymXMLParser.cpp] CSymXmlInfo::IsSymVarHardwired(CSymVar " );
            if (null == m_hardwireVars)
            {
                return false;
            }
            return m_hardwireVars.ContainsKey(var);
         }

        public CSymVar GetHardwiredVariable(CConfigBacProp prop)
        {
            CSymVar retVal = null;
            // A missing table and a missing entry both yield null.
            if (null != m_hardwireProps && m_hardwireProps.TryGetValue(prop, out retVal))
            {
                return retVal;
            }
            return null;
        }

         public CConfigBacProp GetHardwiredProperty(CSymVar var)
         {
             CConfigBacProp retVal = null;
             if (null != m_hardwireVars && m_hardwireVars.TryGetValue(var, out retVal))
             {
                 return retVal;
             }
             return null;
         }

        public int CreateIntMapRefNameMap(CConfigBacDev dev)
        {
            CSymVar var = null;
log.Warn("[CSymXMLParser.cpp] CSymXmlInfo::CreateIntMapRefNameMap(CConfigBacDev " );
log.Warn("[CSymXMLParser.cpp] CSymXmlInfo::ClearIntMapRefNameMap( " );
            // The map is reset first, so a null device or a device without symbol info leaves it
            // null and returns -1; otherwise the count of entries added is returned, which may be
            // 0.
            this.m_IntMapRefNameMap = null;
            if (dev != null && dev.SymXmlInfo != null)
            {
                CSymXmlInfo devSymInfo = dev.SymXmlInfo;
                this.m_IntMapRefNameMap = new Dictionary<CSymRef, string>();
                foreach (CConfigBacObj obj in dev)
                {
                    foreach (CConfigBacProp devProp in obj.BacProps)
                    {
                        if (devProp.IntMapReference != null)
                        {
                            var = null;
                            try
                            {
                                var = devSymInfo.GetMappedVariable(devProp);
                                // if we get a valid var we add it to the map
                                if (var != null)
                                {
                                    // Dictionary.Add throws when two properties carry an equal
                                    // reference; that case falls into the catch, is reported, and
                                    // the loop goes on with the next property.
                                    m_IntMapRefNameMap.Add(devProp.IntMapReference, var.Name);
                                }
                            }
                            catch (Exception ex)
                            {
                                CComm.Msg(this, "Warning: building Internal Mapping Name Reference Map failed at: " + var.Name + " -> " + devProp.IntMapReference + ". Reason: " + ex.Message);
                            }
                        }// endif if there is an IntmapRef
                    }// End foreach prop
                } // End foreach obj
                return m_IntMapRefNameMap.Count;
            }
            return -1;
        }

        public void ClearIntMapRefNameMap()
        {
log.Warn("[CSymXMLParser.cpp] CSymXmlInfo::ClearIntMapRefNameMap( " );
            m_IntMapRefNameMap = null;
        }

        public Dictionary<CSymRef, string> IntMapRefNameMap { get { return this.m_IntMapRefNameMap; } set { this.m_IntMapRefNameMap = value; } }

		//--- private -------------------------------------------------
		protected void FireMappingChanged( object sender, MappingChgEventArgs args )
		{
log.Warn("[CSymXMLParser.cpp] CSymXmlInfo::FireMappingChanged(Object ,MappingChgEventArgs " );
            MappingChangedHandler eMappingChanged = this.MappingChanged;
            if (eMappingChanged != null) { eMappingChanged(sender, args); }
		}
	} // ENDCLASS

	public class MappingChgEventArgs : EventArgs
	{
	} // ENDCLASS

	
} // NameSpace
