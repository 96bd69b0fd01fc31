using System;

using System.Runtime.CompilerServices;

using System.Runtime.InteropServices;

using System.Xml;

using System.Collections;

using System.Collections.Generic;

using log4net;



namespace BACnetModel
{
	/// <summary>
	/// Class defining event arguments for modification to structured model
	/// </summary>

	public class StructNodeChgEventArgs : System.EventArgs
	{


		/// <summary>
		/// Definition of valid modification reasons
		/// </summary>

		public enum E_MODIFICATION : int { CHILDS = 1, VALUE = 0};

		/// <summary>
		/// CHILDS marks a change to the child list; VALUE marks a change to the node's own fields
		/// or its referenced object.
		/// </summary>
		private E_MODIFICATION m_mod;

		/// <summary>
		/// Constructor of event reasons
		/// </summary>
		/// <param name="reason">Reason for modification</param>
		/// <returns>New event args object</returns>

		/// <remarks>none</remarks>
		
		public StructNodeChgEventArgs(E_MODIFICATION reason):base()
		{
			m_mod = reason;
		}
		
		/// <summary>
		/// Access to modification reason
		/// </summary>
		/// <returns>Modification reason</returns>

		public E_MODIFICATION Reason
		{
			get
			{
				return m_mod;
			}
		}
	}



	
	/// <summary>
	/// Class for storing a structured view of all connected BACnet Devices
	/// </summary>

	/// <remarks>none</remarks>

	public class CStructuredModel
	{

		
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="database">Database of all devices</param>
		/// <returns>New structured model object</returns>

		/// <remarks>none</remarks>
		
		protected static ILog log = LogManager.GetLogger(typeof(CStructuredModel));
		public CStructuredModel(CBacPool database)
		{
			log.Warn("[CStructuredModel.cpp] CStructuredModel::CStructuredModel(CBacPool ");
			
			// The root must exist before Clear, which resets it and gives it the name "Root" and
			// type SYSTEM.
			m_root = new CStructuredNode(this);
			Clear();
			m_database = database;
		}

		
		/// <summary>
		/// Reference to root node of structured view
		/// </summary>
		/// <returns>Reference to root node</returns>

		/// <remarks>none</remarks>
		
		public CStructuredNode RootNode
		{
			
			get
			{
				return m_root;
			}
			
		}

		
		/// <summary>
		/// Creates a new node in this structured model
		/// </summary>
		/// <param name="obj">BACnet object to assign to new node</param>
		/// <returns>New node in this structured model</returns>

		/// <remarks>none</remarks>
		
		public CStructuredNode CreateNode(CBacObj obj)
		{
			
			CStructuredNode res = new CStructuredNode(this);
			res.Value = obj;

			return res;
		}

		
		/// <summary>
		/// Creates a new node in this structured model
		/// </summary>
		/// <param name="text">New text of node</param>
		/// <returns>New node</returns>

		/// <remarks>none</remarks>
		
		public CStructuredNode CreateNode(string text)
		{
			
			CStructuredNode res = new CStructuredNode(this);
			res.Name = text;
			return res;
		}

		
		/// <summary>
		/// Creates a new node in this structured model
		/// </summary>
		/// <returns>New node</returns>

		/// <remarks>none</remarks>
		
		public CStructuredNode CreateNode()
		{
			
			return new CStructuredNode(this);
		}



		/// <summary>
		/// Deletes all nodes below root node and resets it to its default
		/// values
		/// </summary>

		/// <remarks>none</remarks>
		
		public void Clear()
		{
			
			log.Warn("[CStructuredModel.cpp] CStructuredModel::Clear( ");

			m_root.Reset();
			m_root.Name = "Root";
			m_root.Type = CStructuredNode.E_NODE_TYPE.SYSTEM;
		}

		
		/// <summary>
		/// Creates reference to BACnet object
		/// </summary>
		/// <param name="deviceInstNr">device instance number</param>
		/// <param name="objectInstNr">object instance number</param>
		/// <returns>BACnet object referenced by given arguments or null if one
		/// of the arguments is invalid</returns>

		/// <remarks>none</remarks>
		
		public CBacObj RefToBacObj(uint deviceInstNr, uint objectInstNr)
		
		
		
		{
			// An unknown device gives null, either from a null lookup or from the caught exception
			// after it is reported through CComm.
			try
			{
				CBacDev dev = m_database[deviceInstNr];
				if (dev == null)
					return null;
				return dev.GetObject(objectInstNr);
				
			}
			catch (DeviceNotFoundExcepton e)
			{
				CComm.Msg(this, e.Message);
				return null;
			} 
		}

		/// <summary>
		/// Loads the whole structured view document
		/// </summary>
		/// <param name="el">Element of whole doc</param>
		/// <returns>True if ok, false else</returns>

		/// <remarks>none</remarks>
		
		[return : MarshalAs(UnmanagedType.U1)]
		public bool LoadXml(XmlElement el)
		{
			
			log.Warn("[CStructuredModel.cpp] CStructuredModel::LoadXml(System::Xml::XmlElement ");
			
			if (el == null)
				return false;
			
			if (el.Name != "structuredView")
			{
				
				throw new OblerioXMLDeserializeException("Invalid node for structuredView:\n" + el.OuterXml);
			}
			// Only the first child of the element is loaded as the root; further children are
			// ignored.
			m_root.LoadXml(el.FirstChild);
			
			return true;
		}

		/// <summary>
		/// Loads the whole structured view document
		/// </summary>
		/// <param name="doc">Xml document containing the structured view
		/// </param>
		/// <returns>True if ok, false else</returns>

		/// <remarks>none</remarks>
		
		[return : MarshalAs(UnmanagedType.U1)]
		public bool LoadXml(XmlDocument doc)
		{
			
			log.Warn("[CStructuredModel.cpp] CStructuredModel::LoadXml(System::Xml::XmlDocument ");
			// Index 1 assumes the document's first child is the XML declaration and the second is
			// the structuredView element.
			return LoadXml((XmlElement) doc.ChildNodes[1]);
		}

		/// <summary>
		/// Create xml document fitting to structured model
		/// </summary>
		/// <returns>New xml document</returns>

		/// <remarks>none</remarks>
		
		public XmlDocument CreateXmlDocument()
		{
			
			XmlDocument doc = new XmlDocument();
			
			// Xml header is added in wrapper
			
			XmlNode root = doc.CreateElement("structuredView");
			doc.AppendChild(root);
			// The root node and its subtree become the single child of structuredView, which
			// matches what LoadXml(XmlElement) reads back.
			root.AppendChild(m_root.XMLSerialize(doc));
			return doc;
		}
		// patterns
		
		protected CStructuredNode m_root;
		
		// refrences
		
		protected CBacPool m_database;
	}

	/// <summary>
	/// Class defining a node in the structured view
	/// </summary>

	/// <remarks>none</remarks>
	
	public class CStructuredNode:CBacElement<CStructuredNode, CStructuredNode>, IOblerioXMLConfig, IEnumerable
	{
		private static ILog log = LogManager.GetLogger(typeof(CStructuredNode));
		
		/// <summary>
		/// Definition of valid node types
		/// </summary>

		public enum E_NODE_TYPE : int
		{
			SYSTEM = 1,
			NETWORK = 2,
			DEVICE = 3,
			ORGANIZATIONAL = 4,
			AREA = 5,
			EQUIPMENT = 6,
			POINT = 7,
			COLLECTION = 8,
			PROPERTY = 9,
			FUNCTIONAL = 10,
			OTHER = 11,
			UNKNOWN = 0
		}
		
		
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="owner">Reference to model where this node shall belong to
		/// </param>
		/// <returns>New CStructuredNode object</returns>

		/// <remarks>none</remarks>
		
		public CStructuredNode(CStructuredModel owner)
		{
			
			Init();
			m_ownerModel = owner;
		}
		
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="value">BACnet object to assign with new created node
		/// </param>
		/// <returns>New CStructuredNode object</returns>

		/// <remarks>none</remarks>
		
		public CStructuredNode(CBacObj value):base()
		{
			log.Warn("[CStructuredModel.cpp] CStructuredNode::CStructuredNode(BACnetModel::CBacObj ");
			
			Init();
			Value = value;
		}


		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="text">Text of new object</param>
		/// <param name="descr">Description of new object</param>
		/// <returns>New CStructuredNode object</returns>

		/// <remarks>none</remarks>
		
		public CStructuredNode(string text, string descr):base()
		{
			
			Init();
			m_text = text;
			m_description = descr;
		}
		
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="text">Text of new object</param>
		/// <returns>New CStructuredNode object</returns>

		/// <remarks>none</remarks>
		
		public CStructuredNode(string text):base()
		{
			
			Init();
			m_text = text;
		}
		
		
		/// <summary>
		/// Constructor
		/// </summary>
		/// <returns>New CStructuredNode object</returns>

		/// <remarks>none</remarks>
		
		public CStructuredNode()
		{
			
			Init();
		}
		
		/// <summary>
		/// Event signaling that structured model has been changed slightly
		/// </summary>

		/// <remarks>none</remarks>
		
		public event EventHandler<StructNodeChgEventArgs> StructNodeChanged;
		
		/// <summary>
		/// Raises the StructNodeChanged event
		/// </summary>
		/// <param name="sender">Sender</param>
		/// <param name="args">Event args</param>
		
		protected void RaiseStructNodeChanged(object sender, StructNodeChgEventArgs args)
		{
			EventHandler<StructNodeChgEventArgs> handler = StructNodeChanged;
			if (handler != null)
				handler(sender, args);
		}
		
		
		/// <summary>
		/// Default indexer giving access to one specific child node
		/// </summary>
		/// <param name="index">Child node index</param>
		/// <returns>Child node with given index, null if index is out of
		/// bounds</returns>

		/// <remarks>none</remarks>
		
		[IndexerName("Child")]
		public CStructuredNode this[int index] {
			
			get {
				CStructuredNode child = null;
				
				

				try {
					
					child = m_children[index];
				}
				catch (System.ArgumentOutOfRangeException) {
				}
				
				
				return child;
			}
		}


		/// <summary>
		/// Access to node name
		/// </summary>
		/// <returns>Node name</returns>
		/// <param name="value">New value for node name</param>

		/// <remarks>none</remarks>
		
		public string Name {

			get {
				return m_text;
			}
			
			set {
				m_text = value;
				
				RaiseStructNodeChanged(this, new StructNodeChgEventArgs(StructNodeChgEventArgs.E_MODIFICATION.VALUE));
			}
		}


		/// <summary>
		/// Access to node description
		/// </summary>
		/// <returns>Node description</returns>
		/// <param name="value">New value for node description</param>

		/// <remarks>none</remarks>
		
		public string Description {

			get {
				return m_description;
			}
			
			set {
				m_description = value;
				
				RaiseStructNodeChanged(this, new StructNodeChgEventArgs(StructNodeChgEventArgs.E_MODIFICATION.VALUE));
			}
		}


		/// <summary>
		/// Access to node type
		/// </summary>
		/// <returns>Node type</returns>
		/// <param name="value">New value for node type</param>

		/// <remarks>none</remarks>
		
		public E_NODE_TYPE Type {

			get {
				return m_type;
			}
			
			set {
				m_type = value;
				
				RaiseStructNodeChanged(this, new StructNodeChgEventArgs(StructNodeChgEventArgs.E_MODIFICATION.VALUE));
			}
		}


		/// <summary>
		/// Access to private tag
		/// </summary>
		/// <returns>Private tag</returns>
		/// <param name="value">New value for private tag</param>

		/// <remarks>none</remarks>
		
		public object Tag {

			get {
				return m_tag;
			}
			
			set {
				m_tag = value;
			}
		}


		/// <summary>
		/// Access to node value
		/// </summary>
		/// <returns>Node value</returns>
		/// <param name="value">New value for node value</param>

		/// <remarks>none</remarks>
		
		public CBacObj Value {

			get {
				return m_value;
			}
			
			set {
				
				log.Warn("[CStructuredModel.cpp] CStructuredNode::Value::set(CBacObj ");
				
				// Handlers on the old object and its device are removed first, so a replaced
				// object no longer raises changes on this node.
				if (m_value != null) {
					m_value.ObjectChanged -= OnObjectChanged;
					
					if (m_value.Parent != null)
						m_value.Parent.DeviceChanged -= OnDeviceChanged;
				}
				
				m_value = value;
				
				if (value != null) {
					// Removing before adding keeps at most one subscription when the same object
					// is assigned again.
					m_value.ObjectChanged -= OnObjectChanged;
					m_value.ObjectChanged += OnObjectChanged;
					
					if (m_value.Parent != null) {
						m_value.Parent.DeviceChanged -= OnDeviceChanged;
						m_value.Parent.DeviceChanged += OnDeviceChanged;
					}
				}
				
				RaiseStructNodeChanged(this, new StructNodeChgEventArgs(StructNodeChgEventArgs.E_MODIFICATION.VALUE));
			}
		}


		/// <summary>
		/// Is called if contained BACnetObject changes
		/// </summary>
		/// <param name="sender">Sender object</param>
		/// <param name="args">Event hand args</param>

		/// <remarks>none</remarks>
		
		public void OnObjectChanged(object sender, ObjectChgEventArgs args)
		{
			
			
			log.Warn("[CStructuredModel.cpp] CStructuredNode::OnObjectChanged(Object ,ObjectChgEventArgs ");
			
			// A deleted object clears the binding and marks the node text; setting Value already
			// raises one event, so listeners get two in total.
			if (args.IsDeleted) {
				Value = null;
				m_text = "<lost reference>";
				
				RaiseStructNodeChanged(this, new StructNodeChgEventArgs(StructNodeChgEventArgs.E_MODIFICATION.VALUE));
			} else {
				RaiseStructNodeChanged(this, new StructNodeChgEventArgs(StructNodeChgEventArgs.E_MODIFICATION.VALUE));
			}
			
		}

		/// <summary>
		/// Is called if containted BACnet device is changed
		/// </summary>
		/// <param name="sender">Sender</param>
		/// <param name="args">Event hand args</param>

		/// <remarks>none</remarks>
		
		public void OnDeviceChanged(object sender, DeviceChgEventArgs args)
		{
			
			log.Warn("[CStructuredModel.cpp] CStructuredNode::OnDeviceChanged(Object ,DeviceChgEventArgs ");
			
			RaiseStructNodeChanged(this, new StructNodeChgEventArgs(StructNodeChgEventArgs.E_MODIFICATION.VALUE));
		}


		/// <summary>
		/// Returns number of child nodes
		/// </summary>
		/// <returns>Number of child nodes</returns>

		/// <remarks>none</remarks>
		
		public int Count {
			
			get {
				
				return m_children.Count;
			}
		}


		/// <summary>
		/// Create string representation of node based on given value
		/// </summary>
		/// <returns>String representation of node</returns>


		/// <remarks>none</remarks>
		
		public override string ToString()
		{
			
			// return node text if node has no value
			if (m_value == null) {
				if (string.IsNullOrEmpty(m_text))
					return "<empty>";
				return m_text;
			}
			
			return m_value.ToString();
		}


		/// <summary>
		/// Add given node to childs
		/// </summary>
		/// <param name="child">Node to add to childs</param>

		/// <remarks>none</remarks>
		
		public void Add(CStructuredNode child)
		{
			log.Warn("[CStructuredModel.cpp] CStructuredNode::Add(BACnetModel::CStructuredNode ");
			
			// A node with no owner is adopted by this node's model; a node from another model is
			// rejected.
			if (child.m_ownerModel == null)
				child.m_ownerModel = m_ownerModel;
			else if (child.m_ownerModel != m_ownerModel)
				throw new OblerioAppException("Given node doesn't belong to this model");
			
			m_children.Add(child);
			
			child.Parent = this;

			RaiseStructNodeChanged(this, new StructNodeChgEventArgs(StructNodeChgEventArgs.E_MODIFICATION.CHILDS));
		}

		/// <summary>
		/// Remove given node from child nodes
		/// </summary>
		/// <param name="child">Node to remove</param>
		/// <returns>True on success, false if node is not a child</returns>

		/// <remarks>none</remarks>
		
		[return : MarshalAs(UnmanagedType.U1)]
		public bool Remove(CStructuredNode child)
		{
			
			log.Warn("[CStructuredModel.cpp] CStructuredNode::Remove(BACnetModel::CStructuredNode ");
			
			// Parent is cleared even when the node is not a child of this node, and the CHILDS
			// event is raised either way.
			child.Parent = null;
			
			// first remove parent
			bool ret = m_children.Remove(child);
			
			RaiseStructNodeChanged(this, new StructNodeChgEventArgs(StructNodeChgEventArgs.E_MODIFICATION.CHILDS));
			return ret;
		}

		/// <summary>
		/// Check for sub child nodes
		/// </summary>
		/// <param name="sNode">Node to check whether this node has a sub child
		/// node</param>
		/// <returns>True on success, false if node is not a sub child</returns>

		/// <remarks>none</remarks>
		
		[return : MarshalAs(UnmanagedType.U1)]
		public bool HasSubChildNode(CStructuredNode sNode)
		{
			
			log.Warn("[CStructuredModel.cpp] CStructuredNode::HasSubChildNode(CStructuredNode ");
			
			// This is a depth-first search of the whole subtree; the node itself does not count as
			// its own sub child.
			foreach(CStructuredNode node in m_children) {
				
				if (node == sNode)
					return true;
				
				if ((node.m_children.Count > 0) && (node.HasSubChildNode(sNode) == true))
					return true;
			}
			return false;
		}

		/// <summary>
		/// Serialize root node as xml node
		/// </summary>
		/// <returns>Serialized root node with all children</returns>

		/// <remarks>none</remarks>
		
		public virtual XmlNode XMLSerialize(XmlDocument doc)
		{
			
			XmlNode node = doc.CreateElement("node");
			
			XmlAttribute att;
			
			// add text and description attributes
			att = doc.CreateAttribute("text");
			att.Value = m_text;
			node.Attributes.Append(att);
			
			att = doc.CreateAttribute("descr");
			att.Value = m_description;
			node.Attributes.Append(att);
			
			att = doc.CreateAttribute("type");
			att.Value = m_type.ToString();
			node.Attributes.Append(att);
			
			XmlNode refNode;
			
			// add reference node if we have it
			if (m_value != null) {
				
				refNode = doc.CreateElement("ref");
				// add dev
				att = doc.CreateAttribute("dev");
				// Objects are saved as a device instance and identifier pair, which LoadXml
				// resolves again through the model's device database.
				att.Value = m_value.Parent.InstNr.ToString();
				refNode.Attributes.Append(att);
				
				// add obj
				att = doc.CreateAttribute("obj");
				att.Value = m_value.Identifier.ToString();
				refNode.Attributes.Append(att);
				
				node.AppendChild(refNode);
			}
			
			// - add all child nodes
			
			foreach(CStructuredNode child in m_children) {
				node.AppendChild(child.XMLSerialize(doc));
			}
			return node;
		}

		/// <summary>
		/// Load xml stream to node
		/// </summary>
		/// <param name="xml">Xml node to load</param>

		/// <remarks>none</remarks>
		
		public void LoadXml(XmlNode xml)
		{
			
			log.Warn("[CStructuredModel.cpp] CStructuredNode::LoadXml(System::Xml::XmlNode ");
			
			if (xml.Name != "node")
				throw new OblerioXMLDeserializeException("Invalid element: " + xml.OuterXml);
			
			XmlAttribute att = (XmlAttribute) xml.Attributes.GetNamedItem("text");
			if (att == null)
				throw new OblerioXMLDeserializeException("missing attribute text:\n" + xml.OuterXml);
			m_text = att.Value;
			
			att = (XmlAttribute) xml.Attributes.GetNamedItem("descr");
			if (att == null)
				throw new OblerioXMLDeserializeException("missing attribute description:\n" + xml.OuterXml);
			m_description = att.Value;
			
			att = (XmlAttribute) xml.Attributes.GetNamedItem("type");
			if (att == null)
				throw new OblerioXMLDeserializeException("missing attribute type:\n" + xml.OuterXml);
			// Enum.Parse throws on an unknown type name, just as the missing-attribute checks
			// above throw.
			m_type = (CStructuredNode.E_NODE_TYPE) Enum.Parse(typeof(CStructuredNode.E_NODE_TYPE), att.Value);
			
			foreach(XmlNode child in xml.ChildNodes) {
				if (child.Name == "ref") {
					
					att = (XmlAttribute) child.Attributes.GetNamedItem("dev");
					if (att == null)
						throw new OblerioXMLDeserializeException("missing attribute dev:\n" + child.OuterXml);
					
					uint dev = uint.Parse(att.Value);
					
					
					
					
					att = (XmlAttribute) child.Attributes.GetNamedItem("obj");
					if (att == null)
						throw new OblerioXMLDeserializeException("missing attribute obj:\n" + child.OuterXml);
					uint obj = uint.Parse(att.Value);
					
					// A reference that can no longer be resolved leaves the node with a null value
					// instead of failing the load.
					Value = m_ownerModel.RefToBacObj(dev, obj);
				}
				else if (child.Name == "node") {
					// Child nodes are created through the owner model so that Add accepts them;
					// this needs m_ownerModel to be set.
					CStructuredNode node = m_ownerModel.CreateNode();
					node.LoadXml(child);
					Add(node);
				}
			}
		}


		/// <summary>
		/// Resets this node to default values
		/// </summary>

		/// <remarks>none</remarks>
		
		public void Reset()
		{
			
			log.Warn("[CStructuredModel.cpp] CStructuredNode::Reset( ");
			
			foreach(CStructuredNode child in m_children)
				child.Reset();
			m_children.Clear();
			m_text = string.Empty;
			m_description = string.Empty;
			m_type = CStructuredNode.E_NODE_TYPE.UNKNOWN;
			Value = null;
			
			RaiseStructNodeChanged(this, new StructNodeChgEventArgs(StructNodeChgEventArgs.E_MODIFICATION.CHILDS));
		}


		/// <summary>
		/// Access to child node enumerator
		/// </summary>
		/// <returns>Enumerator of type IEnumerator</returns>

		/// <remarks>none</remarks>
		
		public virtual IEnumerator GetEnumerator()
		{
			
			return m_children.GetEnumerator();
		}
		
		protected List<CStructuredNode> m_children;
		
		protected string m_text;
		
		protected string m_description;
		
		protected CStructuredNode.E_NODE_TYPE m_type;
		
		protected CBacObj m_value;
		
		// for private use
		
		private object m_tag;
		
		protected CStructuredModel m_ownerModel;

		/// <summary>
		/// Going through the Value setter with null raises no handler changes but does raise a
		/// change event; the owner is cleared afterwards, so constructors must set it after calling
		/// Init.
		/// </summary>
		private void Init()
		{
			
			log.Warn("[CStructuredModel.cpp] CStructuredNode::Init( ");
			
			m_children = new List<CStructuredNode>();
			m_text = string.Empty;
			m_description = string.Empty;
			m_type = CStructuredNode.E_NODE_TYPE.UNKNOWN;
			Value = null;
			m_ownerModel = null;
		}
	}
}
