using System;
using System.Net;
using System.Globalization;
using log4net;

namespace BACnetModel
{
	/*!
	 *  \brief This class used by xml serialization to save the Broadcast Table
	 *
	 */
	public class CBBMDSettings 
	{
		static ILog log = LogManager.GetLogger(typeof(CBBMDSettings));
		private IPAddress m_address;
		private IPAddress m_mask;
		private UInt32 m_udpPort;

		/*!
		 *  \brief Constructor
		 * Creates a new Instance of BBMDSettings from the given parameters.
		 *  \param addr - The ip address of the device
		 *  \param udpPort - The Port
		 *  \param mask - The Subnet mask. If it is null 255.255.255.255 will be assumed
		 */
		public CBBMDSettings(IPAddress addr, uint udpPort, IPAddress mask)
		{
			m_address = addr;
			m_udpPort = udpPort;
			if (mask != null)
				m_mask = mask;
			else
				m_mask = new IPAddress(0xFFFFFFFF);
		}

		/*!
		 *  \brief Copy Constructor
		 */
		public CBBMDSettings(CBBMDSettings cbbmd)
		{
            // Copies through the numeric Address so the new entry does not share IPAddress
            // instances with the source; editing one entry's mask in place cannot change the
            // other.
            m_address = new IPAddress(cbbmd.m_address.Address);
            m_mask = new IPAddress(cbbmd.m_mask.Address);
			m_udpPort = cbbmd.m_udpPort;
		}

		/*!
		 *  \brief empty Constructor
		 */
		public CBBMDSettings()
		{
			m_address = new IPAddress(0);
			m_mask = new IPAddress(0xFFFFFFFF);
			// 47808 is 0xBAC0, the same default port Set uses for short address strings.
			m_udpPort = 47808;
		}

		/*!
		 *  \brief Address in "%ip%:%portnumber in hex%" format
		 */
		public string Address
		{
			get
			{
				uint port=m_udpPort;
				return m_address.ToString()+":"+port.ToString("X");
			}
			set
			{
				log.Warn("[CSettings.cpp] CBBMDSettings::Address::set(String ");
				string[] arraypart = value.Split(':');
				m_address = System.Net.IPAddress.Parse(arraypart[0]);
				// Without a ":port" part the port falls back to 47808; more than one colon also
				// keeps that default.
				m_udpPort = 47808;
				if (arraypart.Length == 2)
					m_udpPort = UInt32.Parse(arraypart[1], NumberStyles.AllowHexSpecifier);
			}
		}

        	/*!
		 *  \brief string representation of subnet mask ip.
		 */
		public string Mask
		{
			get
			{
				return m_mask.ToString();
			}
			set
			{
				if (value == "")
					m_mask.Address = 0xFFFFFFFF;
				else
					m_mask = IPAddress.Parse(value);
			}
		}


		internal IPAddress GetAddress()
		{
			return m_address;
		}
		internal void SetAddress(IPAddress addr)
		{
			m_address = addr;
		}
		internal IPAddress GetMask()
		{
			return m_mask;
		}
		internal void SetMask(IPAddress mask)
		{
			m_mask = mask;
		}
		internal string GetUdpPort()
		{
			UInt32 port=m_udpPort;
			return port.ToString("X");
		}
		/// <summary>
		/// The string is read as hex, so "BAC0" is 47808 and "47808" is parsed as 0x47808.
		/// </summary>
		internal void SetUdpPort(string port)
		{
			m_udpPort = UInt32.Parse(port, NumberStyles.AllowHexSpecifier);
		}
	}

	/*!
	 *  \brief This class is used by Xmlserialization to create the BBMD Settings.
	 *  
	 *  It represents the broadcast table of BACnet Settings
	 */
	public class CBroadcastTable : CBacElement<CBroadcastTable, CConfigBacDev> 
	{
		static ILog log = LogManager.GetLogger(typeof(CBroadcastTable));
		public CBroadcastTable(CBroadcastTable table)
		{
			m_bServeAsBacnetIpBroadcast = table.m_bServeAsBacnetIpBroadcast;
			m_bAllowForeignDevices = table.m_bAllowForeignDevices;
			m_iMaxNumOfFDs = table.m_iMaxNumOfFDs;
			// Reads table before the null check below, so a null table throws here; the check
			// further down never sees null.
			this.Parent = table.Parent;
			m_BroadcastTable =new System.Collections.Generic.List<CBBMDSettings> ();
			if (table != null && table.m_BroadcastTable != null)
			{
				foreach (CBBMDSettings bbmdsetting in table.m_BroadcastTable)
				{
					this.m_BroadcastTable.Add(new CBBMDSettings(bbmdsetting));
				}
			}
		}

		public CBroadcastTable(CConfigBacDev parent)
			: base(parent)
        {
			m_BroadcastTable =new System.Collections.Generic.List<CBBMDSettings> ();
        }

		private bool m_bServeAsBacnetIpBroadcast;
		private bool m_bAllowForeignDevices;
		private int m_iMaxNumOfFDs;
		private System.Collections.Generic.List<CBBMDSettings> m_BroadcastTable;
		/*!
		 *  \brief accesses  Broadcast Table
		 *
		 *  This  m_BroadcastTable is read from  Broadcast Table structure
		 *  
		 *  getter: Gets ALL entries
		 */
		public System.Collections.Generic.List<CBBMDSettings> BroadcastList
		{
			get
			{
				return m_BroadcastTable;
			}
		}
		/*!
		 *  \brief Wheter or not to server as an BACnet IP Broadcast Manager
		 *
		 *  getter: serveAsBacnetIpBroadcast
		 *
		 *  setter: ServeAsBacnetIpBroadcast
		 */
		public bool ServeAsBacnetIpBroadcast
		{
			[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
			get
			{
				return m_bServeAsBacnetIpBroadcast;
			}
			[param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
			set
			{
				m_bServeAsBacnetIpBroadcast = value;
			}
		}

		/*!
		 *  \brief whether or not to allow foreign devices
		 *
		 *  getter: allowForeignDevices
		 *
		 *  setter: AllowForeignDevices
		 */
		public bool AllowForeignDevices
		{
			[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
			get
			{
				return m_bAllowForeignDevices;
			}
			[param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
			set
			{
				m_bAllowForeignDevices = value;
			}
		}

		/*!
		 *  \brief Gets the maximum number of foreign devices
		 *
		 *  getter: maxNumOfFDs
		 *  
		 *  setter: MaxNumOfFDs
		 */
		public int MaxNumOfFDs
		{
			get
			{
				return m_iMaxNumOfFDs;
			}
			set
			{
				m_iMaxNumOfFDs = value;
			}
		}

		/*!
		 *  \brief Serialize Broadcast Table into an XMLElement
		 *
		 * Serializes the Broadcast Table into this XMLElement:
		 *  <ownElement">\n
		 *		(<bbmd a="(0|1)" f="10">\n
		 *       (<bdt>\n)?
		 *              (<e a="%IP%:%Port%" m="(%IP%)?"/>\n)*
		 *       (</bdt>\n)?
		 *      </bbmd>)?
		 *	</ownElement>";
		 *	Nothing will be saved if all Values are Standard ie. <ownElement></ownElement>
		 *
		 * \param doc document to process
		 *  \return
		 */
		public System.Xml.XmlNode XmlSerialize(System.Xml.XmlDocument doc)
		{
			// With an empty table and both flags off no element is written, and callers get null
			// instead of a node.
			if (m_BroadcastTable.Count == 0
				&& m_bAllowForeignDevices==false
				&& m_bServeAsBacnetIpBroadcast ==false)
		    return null;
			System.Xml.XmlNode resultNode = doc.CreateElement("bbmd");
			System.Xml.XmlAttribute attr = doc.CreateAttribute("a");
			attr.Value = m_bServeAsBacnetIpBroadcast?("1"):("0");
			resultNode.Attributes.Append(attr);
			attr = doc.CreateAttribute("f");
			// Foreign-device support is stored as "10" or "0"; MaxNumOfFDs is not written, and Set
			// turns any non-zero value back into 10.
			attr.Value = m_bAllowForeignDevices?("10"):("0");
			resultNode.Attributes.Append(attr);
            
			if (m_BroadcastTable.Count == 0)
			    return resultNode;
			System.Xml.XmlNode bdt = doc.CreateElement("bdt");

			foreach (CBBMDSettings bbmdSettingsEntry in m_BroadcastTable)
			{
				System.Xml.XmlNode entry = doc.CreateElement("e");
				attr = doc.CreateAttribute("a");
				// The port hex is appended straight after the IPToXml text without a separator;
				// Set reads the port from character 8 onward, so the address part is assumed to be
				// 8 characters long.
				attr.Value = CIPSettings.IPToXml(bbmdSettingsEntry.GetAddress()) +
						bbmdSettingsEntry.GetUdpPort().PadLeft(4, '0');
				entry.Attributes.Append(attr);
				System.Net.IPAddress mask = bbmdSettingsEntry.GetMask();
				if (mask.Address != 0xFFFFFFFF)
				{
					attr = doc.CreateAttribute("m");
					attr.Value = CIPSettings.IPToXml(mask);
					entry.Attributes.Append(attr);
				}
				bdt.AppendChild(entry);
			}
			resultNode.AppendChild(bdt);
			return resultNode;
		}
		/*!
		 *  \brief Sets the Broadcast Table
		 *
		 * Parses this Node for a "bbmd" member and processes it into the
		 * m_bServeAsBacnetIpBroadcast, m_bAllowForeignDevices, m_iMaxNumOfFDs and
		 * m_BroadcastTable members.
		 * If the node has another name an exception is thrown.
		 *  Zeroconf "(((169.)254.)|(0.0.0.)|(127.))" IP-Addresses in the config are ignored
		 * \param bdt node to parse
		 * \see CIPSettings::XmlToIP()
		 */

		public void Set(System.Xml.XmlNode bdt)
		{
			log.Warn("[CSettings.cpp] CBroadcastTable::Set(System::Xml::XmlNode ");
			// The node must be the "bbmd" element itself, not its parent.
			if (bdt.Name != "bbmd")
				throw new OblerioXMLDeserializeException("Invalid element " +
					bdt.Name);
			System.Xml.XmlAttribute attr =(System.Xml.XmlAttribute)bdt.Attributes.GetNamedItem("a");
			if (attr == null)
			{
				CComm.Msg("Attribute <a> missing for element bbmd. Assuming 0");
				m_bServeAsBacnetIpBroadcast = false;
			}
			else if (attr.Value == "1" || attr.Value == "t" || attr.Value =="T")
				m_bServeAsBacnetIpBroadcast = true;
			else
				m_bServeAsBacnetIpBroadcast = false;

			attr =(System.Xml.XmlAttribute) bdt.Attributes.GetNamedItem("f");
			if (attr == null)
			{
				CComm.Msg("Attribute <f> missing for element bbmd. Assuming 0");
				m_bAllowForeignDevices = false;
				m_iMaxNumOfFDs = 0;
			}
			else if (attr.Value == "0")
			{
				m_bAllowForeignDevices = false;
				m_iMaxNumOfFDs = 0;
			}
			else
			{
				m_bAllowForeignDevices = true;
				m_iMaxNumOfFDs = 10;
			}

			// Only the first child is read as the table, so it must be the "bdt" element; entries
			// without an "a" attribute are skipped.
			System.Xml.XmlNode node = bdt.FirstChild;
			if (node != null)
				foreach(System.Xml.XmlNode entry in node)
				{
					System.Net.IPAddress entryIp = null;
					System.Net.IPAddress mask = null;
					UInt32 port = 0;
					attr =(System.Xml.XmlAttribute)entry.Attributes.GetNamedItem("a");
					if (attr == null)
						continue;
					entryIp = CIPSettings.XmlToIP(attr.Value);
					// A value shorter than 12 characters gets port 0xBAC0; otherwise everything
					// after the first 8 characters is parsed as hex, e.g. 8 address characters
					// plus "BAC0" gives 47808.
					if ( attr.Value.Length < 12)
						port = 0xBAC0;
					else
						port = UInt32.Parse(attr.Value.Substring(8), NumberStyles.AllowHexSpecifier);

					attr =(System.Xml.XmlAttribute) entry.Attributes.GetNamedItem("m");

					mask = null;
					if (attr != null)
						mask = CIPSettings.XmlToIP(attr.Value);
					// Entries are appended, so calling Set twice on one table duplicates them.
					m_BroadcastTable.Add(new CBBMDSettings(entryIp, port, mask));
				}
		}
	}

	/*!
	 *  \brief This Class represents the PTP Settings.
	 */ 
	public class CPTPSettings : IComparable, IEquatable<CPTPSettings>, IOblerioXMLConfig 
	{
		static public  log4net.ILog log = log4net.LogManager.GetLogger(typeof(CPTPSettings));
		private E_PORT_BPS m_eBitsPerSecond;
		private E_PORT_DBITS m_eDataBits;
		private E_PARITY m_ePartity;
		private E_FLOWCONTROL m_eFlowControl;
		private string m_sModemInitString;
		private string m_sModemCallString;
		private string m_sModemHangupString;
		private string m_sModemNumber;
		/*!
		 *  \brief Copy Constructor
		 */
		public CPTPSettings(CPTPSettings cptp)
		{
			// A null source leaves every field at its default, including null modem strings,
			// unlike the empty constructor, which sets them to empty strings.
			if (cptp != null)
			{
				m_eBitsPerSecond = cptp.m_eBitsPerSecond;
				m_eDataBits		 = cptp.m_eDataBits;
				m_ePartity		 = cptp.m_ePartity;
				m_eFlowControl	 = cptp.m_eFlowControl;
				m_sModemInitString = cptp.m_sModemInitString;
				m_sModemCallString = cptp.m_sModemCallString;
				m_sModemHangupString = cptp.m_sModemHangupString;
				m_sModemNumber = cptp.m_sModemNumber;
			}
		}

		/*!
		 *  \brief empty Constructor
		 */
		public CPTPSettings()
		{
			string s = "";
			
			m_sModemInitString = s;
			m_sModemCallString = s;
			m_sModemHangupString = s;
			m_sModemNumber = s;
		}

		/*!
		 *  \brief Gets or sets the Baud-rate.
		 */
		public E_PORT_BPS BitsPerSecond
		{
			get
			{
				return m_eBitsPerSecond;
			}
			set
			{
				m_eBitsPerSecond = value;
			}
		}

		/*!
		 *  \brief Gets or sets the Number of data bits 
		 *
		 *  Can be 7 or 8
		 */
		public E_PORT_DBITS DataBits
		{
			get
			{
				return m_eDataBits;
			}
			set
			{
				m_eDataBits = value;
			}
		}

		/*!
		 *  \brief Gets or sets the parity
		 *
		 *  Can be (Even|Mark|None|Odd|Space)
		 */
		public E_PARITY  Partity
		{
			get
			{
				return m_ePartity;
			}
			set
			{
				m_ePartity = value;
			}
		}

		/*!
		 *  \brief Gets or sets flow-control.
		 *
		 *  Can be (None|HardwareControl|SoftwareControl)
		 */
		public E_FLOWCONTROL FlowControl
		{
			get
			{
				return m_eFlowControl;
			}
			set
			{
				m_eFlowControl = value;
			}
		}

		/*!
		 *  \brief Gets or sets the content of the dial-init-string
		 */
		public string ModemInitString
		{
			get
			{
				return m_sModemInitString;
			}
			set
			{
				m_sModemInitString = value;
			}
		}

		/*!
		 *  \brief Gets or sets the content of the dial-call-string
		 */
		public string ModemCallString
		{
			get
			{
				return m_sModemCallString;
			}
			set
			{
				m_sModemCallString = value;
			}
		}

		/*!
		 *  \brief Gets or sets the content of the dial-hangup-string
		 */
		public string ModemHangupString
		{
			get
			{
				return m_sModemHangupString;
			}
			set
			{
				m_sModemHangupString = value;
			}
		}

		/*!
		 *  \brief Gets or sets the phone number to dial.
		 */
		public string ModemNumber
		{
			get
			{
				return m_sModemNumber;
			}
			set
			{
				m_sModemNumber = value;
			}
		}

		/*!
		 *  \brief Compare this object with obj.
		 */
		public virtual int CompareTo(object obj)
		{
			log.Warn("[CSettings.cpp] CPTPSettings::CompareTo(System::Object ");
			// Throws on a null obj or on a subclass; only an exact CPTPSettings can be compared.
			if (obj.GetType() != typeof(CPTPSettings))
				throw new System.ArgumentException(
                    "CPTPSettings::CompareTo: "
                    +"Given                                           Object is not of type CPTPSettings");
			CPTPSettings otherSettings = (CPTPSettings)obj;
			// Order is baud rate, data bits, parity, flow control, then number, init, call and
			// hangup strings; the first difference decides.
			if (m_eBitsPerSecond < otherSettings.m_eBitsPerSecond)
				return -1;
			else if (m_eBitsPerSecond > otherSettings.m_eBitsPerSecond)
				return 1;
			if (m_eDataBits < otherSettings.m_eDataBits)
				return -1;
			else if (m_eDataBits > otherSettings.m_eDataBits)
				return 1;
			if (m_ePartity < otherSettings.m_ePartity)
				return -1;
			else if (m_ePartity > otherSettings.m_ePartity)
				return 1;
			if (m_eFlowControl < otherSettings.m_eFlowControl)
				return -1;
			else if (m_eFlowControl > otherSettings.m_eFlowControl)
				return 1;
			// Throws if this object's modem number is null, as after copying from a null source.
			int val = m_sModemNumber.CompareTo(otherSettings.m_sModemNumber);
			if (val != 0)
				return val;
			val = m_sModemInitString.CompareTo(otherSettings.m_sModemInitString);
			if (val != 0)
				return val;
			val = m_sModemCallString.CompareTo(otherSettings.m_sModemCallString);
			if (val != 0)
				return val;
			val = m_sModemHangupString.CompareTo(otherSettings.m_sModemHangupString);
			return val;
		}
		
		/*!
		 *  \brief Returns wheter or not another CPTPSettings is equal to this object or not.
		 */
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public virtual bool Equals(CPTPSettings obj)
		{
			log.Warn("[CSettings.cpp] CPTPSettings::Equals(BACnetModel::CPTPSettings ");
			// Equal means CompareTo returns 0, so a null argument throws rather than returning
			// false.
			return CompareTo(obj) == 0;
		}

		/*!
		 *  \brief Serialize this object returning an empty XMLElement.
		 */
		public virtual System.Xml.XmlNode XMLSerialize(System.Xml.XmlDocument doc)
		{
			// Only an empty "ptp" element is written; none of the serial or modem settings are
			// saved.
			return doc.CreateElement("ptp");
		}
	}
}
