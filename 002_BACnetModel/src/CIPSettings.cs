/*
 * Holds one device's IPv4 settings: a mode plus five addresses, which are the IP, subnet mask,
 * gateway and two DNS servers. These are stored as an XML "ip" element and read back from it.
 * XMLSerialize writes each address through IPToXml as eight hex digits, and Set reads them back
 * through XmlToIP. A new or null-copied instance starts from Init's defaults, with mode UNKNOWN.
 * The instance reports itself configured once Set or the IPMode setter gives it any other mode.
 */
using System;
using System.Net;
using System.Globalization;
using log4net;
using System.Xml;
using System.Runtime.InteropServices;

namespace BACnetModel
{
	#region * * * * * CIPSettings * * * * *

	/// <summary>
	/// Stores IP settings. This class implements IOblerioXMLConfig
	/// to serialize/deserialize itself.
	/// </summary>
	public class CIPSettings : IEquatable<CIPSettings>,	IOblerioXMLConfig
	{
		protected static Int64	DEFAULT_IP = 0;
		protected static Int64	DEFAULT_GATEWAY = 0;
		/// <summary>
		/// IPAddress(Int64) takes the first octet from the lowest byte, so this value becomes the
		/// mask 255.255.255.0.
		/// </summary>
		protected static Int64	DEFAULT_SUBNET = 0x00FFFFFF;
		protected static Int64	DEFAULT_DNS_PRIM = 0;
		protected static Int64	DEFAULT_DNS_SEC = 0;
		/// <summary>
		/// IsConfigured compares the mode against this value, so an instance left at UNKNOWN counts
		/// as unconfigured.
		/// </summary>
		protected static E_IP_MODE DEFAULT_MODE = E_IP_MODE.UNKNOWN;
		private static readonly ILog log = LogManager.GetLogger(typeof(CIPSettings));


		#region -----> members

		private E_IP_MODE internalMode;
		private IPAddress internalIP;
		private IPAddress internalSubnetMask;
		private IPAddress internalGateway;
		private IPAddress internalPrimaryDNS;
		private IPAddress internalSecondaryDNS;

		#endregion -----> members

		#region -----> properties

		/// <summary>
		/// Holds IP mode.
		/// </summary>
		public E_IP_MODE IPMode
		{
			get { return this.internalMode; }
			set { this.internalMode = value; }
		}
		/// <summary>
		/// Holds gateway address.
		/// </summary>
		public IPAddress GatewayAddress
		{
			get { return this.internalGateway; }
			set { this.internalGateway = value; }
		}

		/// <summary>
		/// Holds IP address of device.
		/// </summary>
		public IPAddress IPAddress
		{
			get { return this.internalIP; }
			set { this.internalIP = value; }
		}

		/// <summary>
		/// Holds subnet mask of device.
		/// </summary>
		public IPAddress SubnetMask
		{
			get { return this.internalSubnetMask; }
			set { this.internalSubnetMask = value; }
		}

		/// <summary>
		/// Holds primary DNS server IP address.
		/// </summary>
		public IPAddress PrimaryDNS
		{
			get { return this.internalPrimaryDNS; }
			set { this.internalPrimaryDNS = value; }
		}

		/// <summary>
		/// Holds secondary DNS server IP address.
		/// </summary>
		public IPAddress SecondaryDNS
		{
			get { return this.internalSecondaryDNS; }
			set { this.internalSecondaryDNS = value; }
		}
		#endregion -----> properties

		#region -----> c'tors and d'tor

		/// <summary>
		/// Copy c'tor.
		/// </summary>
		/// <param name="cip">CIPSettings class instance to copy from.</param>
		public CIPSettings(CIPSettings cip)
		{
			// A null source falls back to the same defaults as the default constructor instead of
			// throwing.
			if(cip != null)
			{
				this.internalMode = cip.internalMode;
				// Only the IPAddress references are copied, so the copy and the source share the
				// same address objects.
				this.internalIP = cip.internalIP;
				this.internalSubnetMask = cip.internalSubnetMask;
				this.internalGateway = cip.internalGateway;
				this.internalPrimaryDNS = cip.internalPrimaryDNS;
				this.internalSecondaryDNS = cip.internalSecondaryDNS;
			}
			else
				this.Init();
		}

		/// <summary>
		/// Default c'tor
		/// </summary>
		public CIPSettings()
		{
			this.Init();
		}
		#endregion -----> c'tors and d'tor

		#region -----> IsConfigured

		/// <summary>
		/// Check is object is configured.
		/// </summary>
		/// <returns>TRUE if device is configured, otherwise FALSE.</returns>
		public bool IsConfigured
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				log.Warn("[CSettings.cpp] CIPSettings::IsConfigured::get( ");
				E_IP_MODE mode = this.internalMode;
				// Set always leaves the mode at STATIC_IP or DHCP_IP, so any instance that has
				// been deserialized reports true here.
				if ( mode == DEFAULT_MODE )
				{
					return false;
				}
				return true;
			}
		}
		#endregion -----> IsConfigured

		#region -----> Equals

		[return: MarshalAs(UnmanagedType.U1)]
		public virtual bool Equals(CIPSettings obj)
		{
			log.Warn("[CSettings.cpp] CIPSettings::Equals(CIPSettings ");
			// Fields are compared in order and the first mismatch returns false. Each address is
			// compared by value through IPAddress.Equals, not by reference.
			if(this.internalMode != obj.internalMode)
				return false;

			if ( !(this.internalIP.Equals(obj.internalIP)) )
				return false;

			if ( !(this.internalGateway.Equals(obj.internalGateway)) )
				return false;

			if ( !(this.internalSubnetMask.Equals(obj.internalSubnetMask)) )
				return false;

			if ( !(this.internalPrimaryDNS.Equals(obj.internalPrimaryDNS)) )
				return false;

			IPAddress ip1 = this.internalSecondaryDNS;
			IPAddress ip2 = obj.internalSecondaryDNS;

			return ip1.Equals(ip2);
		}
		#endregion -----> Equals

		#region -----> XMLSerialize

		public virtual XmlNode XMLSerialize(XmlDocument doc)
		{
			// All five address attributes are always written, even when they still hold Init's
			// defaults.
			XmlNode eleNode = doc.CreateElement("ip");

			XmlAttribute attAdd = doc.CreateAttribute("a");
			attAdd.Value	= CIPSettings.IPToXml(this.internalIP);
			eleNode.Attributes.Append(attAdd);

			XmlAttribute attMask = doc.CreateAttribute("m");
			attMask.Value	= CIPSettings.IPToXml(this.internalSubnetMask);
			eleNode.Attributes.Append(attMask);

			XmlAttribute attGateway = doc.CreateAttribute("g");
			attGateway.Value	= CIPSettings.IPToXml(this.internalGateway);
			eleNode.Attributes.Append(attGateway);

			XmlAttribute attPrimaryHost = doc.CreateAttribute("p");
			attPrimaryHost.Value	= CIPSettings.IPToXml(this.internalPrimaryDNS);
			eleNode.Attributes.Append(attPrimaryHost);

			XmlAttribute attSecondaryHost = doc.CreateAttribute("q");
			attSecondaryHost.Value	= CIPSettings.IPToXml(this.internalSecondaryDNS);
			eleNode.Attributes.Append(attSecondaryHost);

			// Only DHCP writes the "d" flag. Both STATIC_IP and UNKNOWN omit it, so either one
			// reads back as STATIC_IP in Set.
			if ( this.internalMode == E_IP_MODE.DHCP_IP )
			{
				XmlAttribute attDHCP = doc.CreateAttribute("d");
				attDHCP.Value	= "1";
				eleNode.Attributes.Append(attDHCP);
			}


			return eleNode;
		}
		#endregion -----> XMLSerialize

		#region -----> Set

		public void Set(XmlNode node)
		{
			log.Warn("[CSettings.cpp] CIPSettings::Set(System::Xml::XmlNode ");
			// A wrong element name throws before any field is changed.
			if (node.Name != "ip")
				throw new OblerioXMLDeserializeException("Invalid node for ip: " + node.OuterXml);

			XmlAttribute attAdd = (XmlAttribute)node.Attributes.GetNamedItem("a");
			XmlAttribute attMask = (XmlAttribute)node.Attributes.GetNamedItem("m");
			XmlAttribute attGateway = (XmlAttribute)node.Attributes.GetNamedItem("g");
			XmlAttribute attPrimaryHost = (XmlAttribute)node.Attributes.GetNamedItem("p");
			XmlAttribute attSecondaryHost = (XmlAttribute)node.Attributes.GetNamedItem("q");
			XmlAttribute attDHCP = (XmlAttribute)node.Attributes.GetNamedItem("d");

			// A missing attribute leaves the current value untouched, so Set merges the node into
			// the existing settings rather than resetting them.
			if (attAdd != null)
				this.internalIP = CIPSettings.XmlToIP(attAdd.Value);

			if (attMask != null)
				this.internalSubnetMask = CIPSettings.XmlToIP(attMask.Value);

			if (attGateway != null)
				this.internalGateway = CIPSettings.XmlToIP(attGateway.Value);

			if (attPrimaryHost != null)
				this.internalPrimaryDNS = CIPSettings.XmlToIP(attPrimaryHost.Value);

			if (attSecondaryHost != null)
				this.internalSecondaryDNS = CIPSettings.XmlToIP(attSecondaryHost.Value);

			// The mode is always overwritten here. It becomes DHCP only when "d" is exactly "1",
			// and any other value or no attribute gives STATIC_IP.
			this.internalMode = E_IP_MODE.STATIC_IP;

			if ((attDHCP != null) && (attDHCP.Value == "1"))
			{
				this.internalMode = E_IP_MODE.DHCP_IP;
			}
		}
		#endregion -----> Set

		#region -----> IPToXml

		public static String IPToXml(IPAddress ip)
		{
			// Only the first four bytes are formatted, which covers a whole IPv4 address.
			byte[] byteIP = ip.GetAddressBytes();
			String strRet = "";

			for (int i = 0; i < 4; i++)
				strRet += String.Format("{0:X2}", byteIP[i]);

			return strRet;
		}
		#endregion -----> IPToXml

		#region -----> XmlToIP

		public static IPAddress XmlToIP(string xml)
		{
			// Exactly the first eight characters are read and anything after them is ignored. A
			// string shorter than eight characters makes ToCharArray throw
			// ArgumentOutOfRangeException.
			char[] chars = xml.ToCharArray(0, 8);
			byte []arrByte = new byte[4];
			
			for (int i = 0; i < 4; i++)
			{
				// Character pair i supplies byte i. For example, "C0A8010A" yields C0, A8, 01 and
				// 0A, which is 192.168.1.10.
				string hexStr = new string(chars, i*2, 2);
				// AllowHexSpecifier lets Byte.Parse read the pair as hex. A character that is not
				// a hex digit throws FormatException.
				arrByte[i] = Byte.Parse(hexStr, NumberStyles.AllowHexSpecifier);
			}

			return new IPAddress(arrByte);
		}
		#endregion -----> XmlToIP

		#region -----> Init

		/// <summary>
		/// Init settings with default values.
		/// </summary>
		private void Init()
		{
			log.Warn("[CSettings.cpp] CIPSettings::Init( ");
			// Every address except the mask starts as 0.0.0.0.
			this.internalIP = new IPAddress(DEFAULT_IP);
			this.internalGateway = new IPAddress(DEFAULT_GATEWAY);
			this.internalSubnetMask = new IPAddress(DEFAULT_SUBNET);
			this.internalPrimaryDNS = new IPAddress(DEFAULT_DNS_PRIM);
			this.internalSecondaryDNS = new IPAddress(DEFAULT_DNS_SEC);
			this.internalMode = DEFAULT_MODE;
		}
		#endregion -----> Init
	}
	#endregion * * * * * CIPSettings * * * * *
}
