/*
 * Plain data containers that hold values read from or written to an SCL configuration, with no
 * logic beyond constructors. Several constructors create their child lists and nested objects up
 * front, so callers can add items without null checks. CService, however, leaves its list unset.
 * CDOData and CDAData each get an identifier that is created lazily on first read, and they point
 * back to a parent through IDParent. This lets data objects and data attributes be linked into a
 * tree by identifier instead of by reference.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using _61850ConfiguratorV3.IEC61850.Class;
using _61850ConfiguratorV3.IEC61850.Class.Basic;

namespace _61850ConfiguratorV3.IEC61850.SCL
{
    /// <summary>
    /// Struktura pro dočasné zajištění odkazu na XmlNode a na IDevice, 
    /// jelikož pro ně v tento okamžik není zřejmý odkaz na sebe.
    /// </summary>
    internal class CDeviceDataNode
    {
        #region public properties
        public XmlNode RefNode { get; set; }
        public IBaseElement Device { get; set; }
        #endregion

        #region constructors
        /// <summary>
        /// The parameter order is device first, XML node second, the reverse of the property order
        /// above, so positional calls must follow this signature.
        /// </summary>
        public CDeviceDataNode(IBaseElement iDevice, XmlNode xmlRefNode)
        {
            this.RefNode = xmlRefNode;
            this.Device = iDevice;
        }
        #endregion
    }

    /// <summary>
    /// Slouží k filtrování atributů do kategorií FC pro DataSet.
    /// </summary>
    internal class CSortFC
    {
        #region public properties
        public List<CDataAttribute> ListOfAttributes { get; set; }
        public string FC { get; set; }
        #endregion

        #region constructors
        /// <summary>
        /// Only the list is created here; FC stays null until assigned.
        /// </summary>
        public CSortFC()
        {
            this.ListOfAttributes = new List<CDataAttribute>();
        }

        /// <summary>
        /// Starts a group with its first attribute already added, so further attributes with the
        /// same FC string can be appended to ListOfAttributes.
        /// </summary>
        public CSortFC(string sFC, CDataAttribute cDA)
        {
            this.ListOfAttributes = new List<CDataAttribute>();
            this.ListOfAttributes.Add(cDA);
            this.FC = sFC;
        }
        #endregion
    }

    public class CService
    {
        #region public properties
        public Enum_Service Type { get; set; }

        public List<CServiceAttribute> Attributes { get; set; }
        #endregion

        #region constructors
        /// <summary>
        /// Attributes is not created here and stays null until a caller assigns a list.
        /// </summary>
        public CService() { }
        #endregion
    }

    public class CServiceAttribute
    {
        #region public properties
        public string Name { get; set; }

        public string Value { get; set; }
        #endregion

        #region constructors
        public CServiceAttribute() { }
        #endregion
    }

    public class CHeader
    {
        #region public properties
        public string ID { get; set; }

        public string Version { get; set; }

        public string Revision { get; set; }

        public string ToolID { get; set; }

        public Enum_NameStrcture NameStrcture { get; set; }
        #endregion

        #region constructors
        public CHeader() { }
        #endregion
    }

    public class CConnectedAP
    {
        #region public properties
        public List<CPType> AddressList { get; set; }

        public List<CGSE> GSEList { get; set; }

        public CPhysConn PhysConn { get; set; }

        public string IedName { get; set; }

        public string ApName { get; set; }
        #endregion

        #region constructors
        /// <summary>
        /// Both lists and PhysConn are created here, so code can add addresses or GSE entries and
        /// reach PhysConn.AddressList without null checks.
        /// </summary>
        public CConnectedAP()
        {
            this.AddressList = new List<CPType>();
            this.GSEList = new List<CGSE>();
            this.PhysConn = new CPhysConn();
        }
        #endregion
    }

    public class CPhysConn
    {
        #region public properties
        public List<CPType> AddressList { get; set; }
        #endregion

        #region constructors
        public CPhysConn()
        {
            this.AddressList = new List<CPType>();
        }
        #endregion
    }

    public class CPType
    {
        #region public properties
        public Enum_PType Type { get; set; }

        public string Value { get; set; }
        #endregion

        #region constructors
        public CPType(Enum_PType eType, string sValue)
        {
            this.Type = eType;
            this.Value = sValue;
        }

        /// <summary>
        /// Leaves Type at the enum's default value and Value null; the two-argument constructor
        /// sets both at once.
        /// </summary>
        public CPType() { }
        #endregion
    }

    public class CGSE
    {
        #region public properties
        public string DeviceName { get; set; }

        public string RCBName { get; set; }

        public List<CPType> AddressList { get; set; }

        /// <summary>
        /// MinTime and MaxTime are kept as raw strings; nothing here parses them or checks that
        /// MinTime is not above MaxTime.
        /// </summary>
        public string MinTime { get; set; }

        public string MaxTime { get; set; }
        #endregion

        #region constructors
        public CGSE()
        {
            this.AddressList = new List<CPType>();
        }
        #endregion
    }

    public class CBitrate
    {
        #region public properties
        public string Unit { get; set; }

        public string Multiplier { get; set; }

        public string Value { get; set; }
        #endregion

        #region public methods
        /// <summary>
        /// All three fields stay null until set; they are kept as strings and not converted to a
        /// number.
        /// </summary>
        public CBitrate() { }
        #endregion
    }

    public class CSubnetwork
    {
        #region public properties
        public CBitrate Bitrate { get; set; }

        public string Name { get; set; }

        public string Text { get; set; }

        public string Type { get; set; }

        public List<CConnectedAP> ListOfConnectedAP { get; set; }
        #endregion

        #region constructors
        /// <summary>
        /// Bitrate and the access point list start out empty rather than null, so a subnetwork with
        /// no connected access points has a list with count zero.
        /// </summary>
        public CSubnetwork()
        {
            this.Bitrate = new CBitrate();
            this.ListOfConnectedAP = new List<CConnectedAP>();
        }
        #endregion
    }

    public class CDOData:IObjectData
    {
        #region public properties
        public string Name { get; set; }

        private System.Guid _ID;
        /// <summary>
        /// Provede inicializaci GUID pri jeho prvnim volani.
        /// </summary>
        public System.Guid ID
        {
            // Guid.Empty marks "not yet assigned": a new object's first read of ID creates a GUID
            // and stores it, and every later read returns that same value. There is no setter, so
            // the value cannot be assigned from outside.
            get { if (_ID == System.Guid.Empty) { _ID = System.Guid.NewGuid(); } return _ID; }
        }


        public System.Guid IDParent { get; set; }
       
        public string AccessControl { get; set; }
        public string ArrayIx { get; set; }
        #endregion

        /// <summary>
        /// The parent GUID is taken at construction, which ties each data object to the ID of the
        /// element that owns it.
        /// </summary>
        public CDOData(System.Guid guidParent)
        {
            IDParent = guidParent;
        }
    }

    public class CDAData : IObjectData
    {
        private System.Guid _ID;
        /// <summary>
        /// Provede inicializaci GUID pri jeho prvnim volani.
        /// </summary>
        public System.Guid ID
        {
         // Same lazy scheme as CDOData.ID: the first read replaces Guid.Empty with a new GUID, and
         // later reads reuse it.
         get { if (_ID == System.Guid.Empty) { _ID = System.Guid.NewGuid(); } return _ID; }
        }
        
        public System.Guid IDParent { get; set; }
        
        public string Value { get; set; }
        public string Name { get; set; }
        public string Valkind { get; set; }
        public string ArrayIx { get; set; }
        public string Address { get; set; }
        
        /// <summary>
        /// The parent GUID is passed in at construction so that each attribute can be found under
        /// its owning data object by comparing IDParent with that object's ID.
        /// </summary>
        public CDAData(System.Guid guidParent)
        {
            IDParent = guidParent;
        }
    }

    public class CEnumType
    {
        #region public properties
        public string Name { get; set; }

        public List<CEnumEntry> Enums { get; set; }
        #endregion

        #region constructors
        public CEnumType() { Enums = new List<CEnumEntry>(); }
        #endregion
    }

    public class CEnumEntry
    {
        #region public properties
        public string Name { get; set; }
        /// <summary>
        /// Unlike most values in this file, Value is a number, so text read from the configuration
        /// must be converted to an int before it is stored here.
        /// </summary>
        public int Value { get; set; }
        #endregion

        #region constructors
        public CEnumEntry() { }
        #endregion
    }
}
