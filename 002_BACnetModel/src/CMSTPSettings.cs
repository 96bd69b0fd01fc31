using System;
using log4net;
using System.Xml;
using System.Runtime.InteropServices;

namespace BACnetModel
{
	#region * * * * * BACnetMSTPSettings * * * * *

	/// <summary>
	/// Stores BACnet MSTP properties. This class implements IOblerioXMLConfig
	/// to serialize/deserialize itself.
	/// </summary>
	public class CMSTPSettings : IEquatable<CMSTPSettings>, IOblerioXMLConfig
	{
		/// <summary>
		/// These are the defaults for an unconfigured station: address 1, one frame per token, max
		/// master 127 and 19200 baud.
		/// </summary>
		protected static int		DEFAULT_MSTPADDRESS = 1;
		protected static int		DEFAULT_INFOFRAME = 1;
		protected static int		DEFAULT_MAXMASTER = 127;
		protected static int		DEFAULT_BAUDRATE = 19200;
		private static readonly ILog log = LogManager.GetLogger(typeof(CMSTPSettings));

		#region -----> members

		///<summary>
		///The MSTP address of the station unique in this MSTP channel
		///</summary>
		private int m_MSTPAddress;

		///<summary>
		///number of information frames the node can send before it must pass the token.
		///</summary>
		private int m_InfoFrame;

		///<summary>
		/// Highest address of master node. (0..127). 
		/// All stations with a lesser address than this parameter are considered to be potential token holders.
		/// If Max_Master is incorectly set on a particul;ar station then this station may not receive the token.
		/// </summary>
		private int m_MaxMaster;

		///<summary>
		///Baud rate
		///</summary>
		private int m_BaudRate;

		///<summary>
		///true if explicitly configured
		///</summary>
		private bool m_Configured;
		#endregion -----> members

		#region -----> properties

		/// <summary>
		/// Local MSTP address.
		/// </summary>
		public int MSTPAddress
		{
			get { return this.m_MSTPAddress; }
			set { this.m_MSTPAddress = value; }
		}

		/// <summary>
		/// InfoFrame.
		/// </summary>
		public int InfoFrame
		{
			get { return this.m_InfoFrame; }
			set { this.m_InfoFrame = value; }
		}

		/// <summary>
		/// MaxMaster.
		/// </summary>
		public int MaxMaster
		{
			get { return this.m_MaxMaster; }
			set { this.m_MaxMaster = value; }
		}

		/// <summary>
		/// Baudrate of device.
		/// </summary>
		public int BaudRate
		{
			get { return this.m_BaudRate; }
			set { this.m_BaudRate = value; }
		}

		/// <summary>
		/// The property setters do not change this flag. Only Set, this setter, the copy
		/// constructor and Init do.
		/// </summary>
		public bool IsConfigured
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get { return m_Configured; }
			[param: MarshalAs(UnmanagedType.U1)]
			set { m_Configured = value; }
		}
		#endregion -----> properties

		#region -----> c'tors and d'tor

		/// <summary>
		/// Copy c'tor.
		/// </summary>
		/// <param name="cip">BACnetMSTPSettings class instance to copy from.</param>
		public CMSTPSettings(CMSTPSettings cip)
		{
			if(cip != null)
			{
				this.m_MSTPAddress = cip.m_MSTPAddress;
				this.m_InfoFrame = cip.m_InfoFrame;
				this.m_MaxMaster = cip.m_MaxMaster;
				this.m_BaudRate = cip.m_BaudRate;
				this.m_Configured = cip.m_Configured;
			}
			else
				this.Init();
		}

		/// <summary>
		/// Default c'tor
		/// </summary>
		public CMSTPSettings()
		{
			this.Init();
		}
		#endregion -----> c'tors and d'tor

		#region -----> Equals

		[return: MarshalAs(UnmanagedType.U1)]
		public virtual bool Equals(CMSTPSettings obj)
		{
			log.Warn("[CSettings.cpp] CIPSettings::Equals(CIPSettings ");
			if(this.m_MSTPAddress != obj.m_MSTPAddress)
				return false;

			if(this.m_InfoFrame != obj.m_InfoFrame)
				return false;

			if ( this.m_MaxMaster != obj.m_MaxMaster )
				return false;

			return (this.m_BaudRate == obj.m_BaudRate);
		}
		#endregion -----> Equals

		#region -----> XMLSerialize

		public virtual XmlNode XMLSerialize(XmlDocument doc)
		{
			log.Warn("[CSettings.cpp]  CMSTPSettings::XMLSerialize(System::Xml::XmlDocument ^doc) ");
			// An unconfigured object produces no node, so callers must handle a null result.
			if(!m_Configured)
				return null;

			XmlNode eleNode = doc.CreateElement("mstp");

			// The attribute letters a, b, m and i must match the ones Set reads.
			XmlAttribute attMSTPAddress = doc.CreateAttribute("a");
			attMSTPAddress.Value	= this.m_MSTPAddress.ToString();
			eleNode.Attributes.Append(attMSTPAddress);

			XmlAttribute attBaudRate = doc.CreateAttribute("b");
			attBaudRate.Value	= this.m_BaudRate.ToString();
			eleNode.Attributes.Append(attBaudRate);

			XmlAttribute attMaxMaster = doc.CreateAttribute("m");
			attMaxMaster.Value	= this.m_MaxMaster.ToString();
			eleNode.Attributes.Append(attMaxMaster);

			XmlAttribute attInfoFrame = doc.CreateAttribute("i");
			attInfoFrame.Value	= this.m_InfoFrame.ToString();
			eleNode.Attributes.Append(attInfoFrame);

			return eleNode;
		}
		#endregion -----> XMLSerialize

		#region -----> Set

		public void Set(XmlNode node)
		{
			log.Warn("[CSettings.cpp] CMSTPSettings::Set(System::Xml::XmlNode ");
			if (node.Name != "mstp")
				throw new OblerioXMLDeserializeException("Invalid node for mstp: " + node.OuterXml);

			XmlAttribute attMSTPAddress = (XmlAttribute)node.Attributes.GetNamedItem("a");
			XmlAttribute attBaudRate	= (XmlAttribute)node.Attributes.GetNamedItem("b");
			XmlAttribute attMaxMaster	= (XmlAttribute)node.Attributes.GetNamedItem("m");
			XmlAttribute attInfoFrame	= (XmlAttribute)node.Attributes.GetNamedItem("i");

			// A missing attribute keeps the current value. UInt32.Parse rejects negatives and
			// non-digits, and values above Int32.MaxValue wrap in the unchecked cast, so
			// "4294967295" becomes -1.
			if (attMSTPAddress != null)
				this.m_MSTPAddress = (int)UInt32.Parse(attMSTPAddress.Value);

			if (attBaudRate != null)
				this.m_BaudRate = (int)UInt32.Parse(attBaudRate.Value);

			if (attMaxMaster != null)
				this.m_MaxMaster = (int)UInt32.Parse(attMaxMaster.Value);

			if (attInfoFrame != null)
				this.m_InfoFrame = (int)UInt32.Parse(attInfoFrame.Value);

			// The object is marked configured even when the node has none of the attributes.
			m_Configured = true;
		}
		#endregion -----> Set

		#region -----> Init

		private void Init()
		{
			log.Warn("[CSettings.cpp] CMSTPSettings::Init( ");
			// While this is false, XMLSerialize writes nothing and returns null.
			m_Configured = false;
			m_MSTPAddress = DEFAULT_MSTPADDRESS;
			m_InfoFrame = DEFAULT_INFOFRAME;
			m_MaxMaster = DEFAULT_MAXMASTER;
			m_BaudRate = DEFAULT_BAUDRATE;
		}
		#endregion -----> Init
	}
	#endregion * * * * * BACnetMSTPSettings * * * * *
}
