using System;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace BACnetModel
{
	/// <summary>
	/// Owns one pool per CBacPool.E_POOL type and raises NetworkChanged for name changes, scan
	/// requests and forwarded events. Enumerating it yields the pools, not devices.
	/// </summary>
	public class CBacNet : CBacElement<CBacNet, CBacNet>, IEnumerable, IOblerioXMLConfig
	{
		private object m_project;
		
		private Dictionary<CBacPool.E_POOL, CBacPool> m_bacpools;
		
		private string m_Name;
		
		private object m_scanReq;
		
		private bool m_RemovePrefix;
		
		private int m_lProgressCount;

		public CBacNet(string name)
		{
			CEventUpdater.log.Warn("[CBacNet.cpp] CBacNet::CBacNet(String ");
			
			// Init must run before anything else touches m_bacpools, since every pool accessor
			// indexes into it.
			Init();
			m_Name = name;
		}

		/// <summary>
		/// The Constructor.
		/// </summary>
		public CBacNet()
		{
			CEventUpdater.log.Warn("[CBacNet.cpp] CBacNet::CBacNet(void ");
			
			Init();
			m_Name = String.Empty;
		}
		

		public event NetworkChangedHandler NetworkChanged;
		
		protected void raise_NetworkChanged(Object value0, NetworkChgEventArgs value1)
		{
			// Copying the delegate first keeps a handler unsubscribed on another thread from
			// nulling it between the check and the call.
			NetworkChangedHandler tmpNetworkChanged = NetworkChanged;
			if (tmpNetworkChanged != null)
				tmpNetworkChanged(value0, value1);
		}
		
		public string Name
		{
			get
			{
				return m_Name;
			}
			set
			{
				CEventUpdater.log.Warn("[CBacNet.cpp] CBacNet::Name::set(String ");
				
				// Null or empty names are silently ignored, and setting the current name again
				// raises no event.
				if (value != null && value.Length > 0)
				{
					if (m_Name.CompareTo(value) != 0)
					{
						this.m_Name = value;
						raise_NetworkChanged(this, new NetworkChgEventArgs(NetworkChgEventArgs.E_REASON.REASON_NAME));
					}
				}
			}
		}
		
		public bool RemovePrefix
		{
			get
			{
				return m_RemovePrefix;
			}
			set
			{
				this.m_RemovePrefix = value;
			}
		}
		
		/// <summary>
		/// Date für den Projektbezug.
		/// </summary>
		public Object Project
		{
			get
			{
				return this.m_project;
			}
			set
			{
				this.m_project = value;
			}
		}
		
		[IndexerName("PoolByType")]
		public CBacPool this[CBacPool.E_POOL pooltype]
		{
			get
			{
				// Throws KeyNotFoundException for a pool type that Init did not add or that was
				// removed.
				return m_bacpools[pooltype];
			}
		}
		
		public void FireChangeEvent(NetworkChgEventArgs args)
		{
			raise_NetworkChanged(this, args);
		}
		
		public CScanBacPool ScanPool
		{
			get
			{
				return (CScanBacPool)m_bacpools[CBacPool.E_POOL.POOL_SCAN];
			}
		}
		
		public CConfigBacPool ConfigPool
		{
			get
			{
				return (CConfigBacPool)m_bacpools[CBacPool.E_POOL.POOL_CONFIG];
			}
		}
		
		public CImportBacPool ImportPool
		{
			get
			{
				return (CImportBacPool)m_bacpools[CBacPool.E_POOL.POOL_IMPORT];
			}
		}
		
		public CDatabaseBacPool DatabasePool
		{
			get
			{
				return (CDatabaseBacPool)m_bacpools[CBacPool.E_POOL.POOL_DATABASE];
			}
		}
		
		public CTemplateBacPool TemplatePool
		{
			get
			{
				return (CTemplateBacPool)m_bacpools[CBacPool.E_POOL.POOL_TEMPLATE];
			}
		}
		
		public CStructuredBacPool StructuredPool
		{
			get
			{
				return (CStructuredBacPool)m_bacpools[CBacPool.E_POOL.POOL_STRUCTURED];
			}
		}

		public override string ToString() { return m_Name; }



		/// <summary>
		/// Returns an enumerator over the Bacnet Device Pools
		/// </summary>
		public virtual IEnumerator GetEnumerator()
		{
			return m_bacpools.Values.GetEnumerator();
		}
		
		/// <summary>
		/// Serializes the devices of the database pool into a new root node.
		/// </summary>
		/// <param name="doc">The XmlDocument, which hosts the node to be serialized.</param>
		/// <returns>The root node holding the serialized devices.</returns>
		public virtual XmlNode XMLSerialize(XmlDocument doc)
		{
			XmlNode root = doc.CreateElement("oblerioBacnetDevDb");

			CBacPool pool = m_bacpools[CBacPool.E_POOL.POOL_DATABASE];
			
			// An empty or missing database pool still yields an empty root element rather than
			// null.
			if (pool != null && pool.Count != 0) {
				foreach (CBacDev elem in pool) {
					XmlNode elemNode;
					// The exact type is compared, so a subclass of CConfigBacDev or CGenericBacDev
					// falls into the exception branch.
					if (elem.GetType().Equals(typeof(CConfigBacDev))) {
						bool removePrefix = this.RemovePrefix;
						elemNode = ((CConfigBacDev)elem).XMLStoreDevice(doc, removePrefix);
					}
					else if (elem.GetType().Equals(typeof(CGenericBacDev))) {
						elemNode = ((CGenericBacDev)elem).XMLSerialize(doc);
					}
					else {
						// One unsupported device aborts the whole serialization; nothing partial
						// is returned.
						throw new InvalidCastException("Can only serialize BacDevices of type CConfigBacDev or CGenericBacDev.");
					}
					
					root.AppendChild(elemNode);
				}
				return root;
			}
			return root;
		}
		
		/// <summary>
		/// Reads the given XmlNode in, which is of device configuration format.
		/// The XmlNode "oblerioBacnetDevDb" needs to be the root node, which holds
		/// the "oblerioDevConfig" nodes and the "genericDevice" nodes as children, to
		/// be read in correctly.
		/// </summary>
		/// <param name="db">The XmlNode, the list of devices and templates is stored at.</param>
		/// <returns>Whether the XmlNode was read in successfully or not.</returns>
		public bool ImportXml(XmlNode db)
		{
			List<CBacDev> reslist = null;
			CBacDev tmp = null;
			XmlNode currNode = null;
			CBacPool pool = null;
			
			CEventUpdater.log.Warn("[CBacNet.cpp] CBacNet::ImportXml(System::Xml::XmlNode ");
			
			pool = m_bacpools[CBacPool.E_POOL.POOL_DATABASE];
			if (pool == null) {
				throw new NullReferenceException("Pool database missing");
			}
			
			// The pool is cleared before the root name is checked, so a wrong root still leaves
			// the database pool empty.
			pool.Clear();
			if (!db.Name.Equals("oblerioBacnetDevDb")) {
				throw new OblerioXMLDeserializeException("Invalid root node for db: <" + db.Name + ">");
			}
			
			XmlNodeList candidates = db.ChildNodes;
			
			try
			{
				reslist = new List<CBacDev>();
				
				// Children with any other name are skipped but still counted in m_lProgressCount.
				foreach (XmlNode candidate in candidates) {
					currNode = candidate;
					if (currNode.Name.Equals("oblerioDevConfig")) {
						bool removePrefix = this.RemovePrefix;
						tmp = CConfigBacDev.XMLRetrieveDevice(currNode, removePrefix);
						reslist.Add(tmp);
					}
					else if (currNode.Name.Equals("genericDevice")) {
						tmp = CGenericBacDev.XMLDeserialize(currNode);
						reslist.Add(tmp);
					}
					// The counter is never reset at the start, so it keeps growing from its
					// previous value during the loop and only drops back to 1 when the import
					// ends.
					m_lProgressCount++;
				}
				
				// Devices are collected first and added in one call, so a failure in any node
				// leaves the pool empty instead of half filled.
				pool.Add(reslist);
			} catch (Exception ex) {
				// On failure the error goes to CComm.Msg and false is returned; the exception is
				// not rethrown.
				m_lProgressCount = 1;
				CComm.Msg(this, ex.Message + "\n" + ex.StackTrace);
				return false;
			}
			
			m_lProgressCount = 1;
			return true;
		}
		
		/// <summary>
		/// Convinience method to directly import an XmlDocument. Calls ImportXml(db:XmlNode)
		/// with the second child node of the document.
		/// </summary>
		/// <param name="doc">The XmlDocument, the list of devices and templates is stored in.</param>
		/// <returns>Whether the XmlNode was read in successfully or not.</returns>
		public bool ImportXml(XmlDocument doc)
		{
			// Index 1 assumes the document starts with an XML declaration followed by the root
			// element; a document without the declaration or with a leading comment passes the
			// wrong node.
			return this.ImportXml(doc.ChildNodes[1]);
		}
		
		/// <summary>
		/// Returns the number of elements to be processed for
		/// serialization.
		/// </summary>
		public int GetProgressCount()
		{
			return m_lProgressCount;
		}
		
		internal virtual void FireEvent(CEventUpdater.E_ACTION action)
		{
			CEventUpdater.log.Warn("[CBacNet.cpp] CBacNet::FireEvent(CEventUpdater::E_ACTION action");
			
			raise_NetworkChanged(this, new NetworkChgEventArgs(action));
		}
		
		internal void Clear()
		{
			CEventUpdater.log.Warn("[CBacNet.cpp] CBacNet::Clear( ");
			
			IEnumerator enum1 = m_bacpools.Values.GetEnumerator();
			while (enum1.MoveNext()) {
				((CBacPool)enum1.Current).Clear();
			}
		}
		
		/// <value>
		/// Set the next requested devtype to scan.
		/// </value>
		internal object ScanRequest
		{
			get
			{
				return m_scanReq;
			}
			set
			{
				CEventUpdater.log.Warn("[CBacNet.cpp] CBacNet::ScanRequest::set(Object ");
				
				m_scanReq = value;
				// Every assignment raises SCANREQUPDATE, even when the value is unchanged.
				FireEvent(CEventUpdater.E_ACTION.SCANREQUPDATE);
			}
		}
		
		protected void Init()
		{
			CEventUpdater.log.Warn("[CBacNet.cpp] CBacNet::Init( ");
			
			m_bacpools = new Dictionary<CBacPool.E_POOL, CBacPool>();
			
			Add(new CDatabaseBacPool());
			Add(new CImportBacPool());
			Add(new CScanBacPool());
			Add(new CConfigBacPool());
			Add(new CTemplateBacPool());
			Add(new CStructuredBacPool());
			
			// Progress starts at 1, the same value ImportXml restores when it finishes.
			m_lProgressCount = 1;
		}
		
		protected bool Add(CBacPool bacpool)
		{
			CEventUpdater.log.Warn("[CBacNet.cpp] CBacNet::Add(CBacPool ");
			
			// A second pool of the same type is rejected, keeping exactly one pool per E_POOL key.
			if (m_bacpools.ContainsKey(bacpool.PoolType)) {
				return false;
			}
			
			// Parent is set only once the pool is accepted, so a rejected pool keeps its old
			// parent.
			bacpool.Parent = this;
			m_bacpools.Add(bacpool.PoolType, bacpool);
			return true;
		}
		
		protected bool Remove(CBacPool bacpool)
		{
			CEventUpdater.log.Warn("[CBacNet.cpp] CBacNet::Remove(CBacPool ");
			
			if (m_bacpools.Remove(bacpool.PoolType)) {
				bacpool.Parent = null;
				return true;
			}
			
			return false;
		}
		
	}
}
