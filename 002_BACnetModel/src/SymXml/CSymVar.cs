using System;
using System.Xml;

//----------------------------------------------------------------------------
namespace BACnetModel.SymXml
{
  /// <summary>
  /// Represents a flat symbol variable. Should only be handled by the parser.
  /// </summary>
  public class CSymVar : CBacElement<CSymVar, CConfigBacDev>, IComparable
  {
    /// <summary>
    /// Access type of the variable. If type is object, access is not evaluated.
    /// </summary>
    public enum E_ACCESS_TYPE
    {
      /// <summary>
      /// The numeric values are character codes, so 'b' is 98, 'w' is 119 and 'r' is 114; an Access
      /// attribute must carry one of these numbers, not the letter.
      /// </summary>
      READ_WRITE = 'b',
      WRITE = 'w',
      READ = 'r'
    };

    /// <summary>
    /// Same value that Tag and GetTagSize return for a type whose size is zero or negative; 33 is
    /// the other case.
    /// </summary>
    public static int TAG_IEC_SIZEZERO = 10;   //10 means tag package and refid is not included
    private static log4net.ILog log
        = log4net.LogManager.GetLogger(typeof(CSymTypeBacObj));

    private CSymType m_type;
    private CSymTypeBacObj m_topLevelType;
    private UInt32 m_flags;
    private String m_name;
    private E_ACCESS_TYPE m_access;
    private UInt32 m_refId;
    private UInt32 m_offset;
    private String[] m_namespaces;
    private Boolean m_usedInDef;
    private UInt32 m_tag;
    private CSymXmlParser m_parser;    


    /// <summary>
    /// Initializes the symbol variable with values from a XML element.
    /// </summary>
    /// <param name="varXml">Xml element that should contain all necessary information</param>
    /// <param name="parser"></param>
    public CSymVar(XmlElement varXml, CSymXmlParser parser)
    {
      // Logs at Warn level on every construction, so parsing a large symbol file writes one
      // warning per variable.
      log.Warn("[CSymXMLParser.cpp] CSymVar::CSymVar(XmlElement ,CSymXmlParser ");
      if ((varXml != null) && (parser != null))
      {
        // check name
        m_parser = parser;
        // The element name check runs before any attribute is read, so a wrong element never
        // reaches the type lookup.
        if (varXml.Name != "Var")
        {
          throw new OblerioXMLDeserializeException("Invalid name <" + varXml.Name + "> for " +
                  "variable. <Var> " + "expected.");
        }

        XmlAttribute Type = (XmlAttribute)varXml.Attributes.GetNamedItem("Type");
        if (Type == null)
        {
          throw new OblerioXMLDeserializeException("Missing Type for " + varXml.OuterXml);
        }
        // UInt16.Parse throws FormatException or OverflowException for text that is not a number
        // from 0 to 65535; that exception is not wrapped.
        UInt16 typeId = UInt16.Parse(Type.Value);
        CSymType type4 = parser.GetTypeById(typeId);
        m_type = type4;
        // m_type is assigned before this check, but the throw leaves the object unusable anyway.
        if (type4 == null)
        {
          throw new OblerioXMLDeserializeException("Unknown Type " + typeId.ToString() + " for " + varXml.OuterXml);
        }

        XmlAttribute Flags = (XmlAttribute)varXml.Attributes.GetNamedItem("Flags");
        // Flags, Access, RefId and Offset are optional; when missing they keep the default of
        // zero.
        if (Flags != null)
        {
          m_flags = UInt32.Parse(Flags.Value);
        }

        XmlAttribute Access = (XmlAttribute)varXml.Attributes.GetNamedItem("Access");
        if (Access != null)
        {
          // An Access number outside the enum is stored without error; a missing attribute leaves
          // the value 0, which matches no member.
          m_access = (E_ACCESS_TYPE)UInt16.Parse(Access.Value);
        }

        XmlAttribute RefID = (XmlAttribute)varXml.Attributes.GetNamedItem("RefId");
        if (RefID != null)
        {
          m_refId = UInt32.Parse(RefID.Value);
        }

        XmlAttribute Offset = (XmlAttribute)varXml.Attributes.GetNamedItem("Offset");
        if (Offset != null)
        {
          m_offset = UInt32.Parse(Offset.Value);
        }
        m_topLevelType = null;

        XmlAttribute itemNode = (XmlAttribute)varXml.Attributes.GetNamedItem("TopLevelType");
        if (itemNode != null)
        {
          UInt16 typeId2 = UInt16.Parse(itemNode.Value);
          CSymType type = parser.GetTypeById(typeId2);
          // An unknown TopLevelType is only reported, not thrown, and m_topLevelType stays null.
          if (type == null)
          {
            CComm.Msg(this, "CSymXmlParser::ParseVar : Unknown " + "TopLevelType " + typeId2.ToString() + " for " + varXml.OuterXml);
          }
          else
          {
            // A known type that is not a BACnet object is ignored, so m_topLevelType is either
            // null or a BACnet object type.
            if (type.IsBacnetObject)
            {
              m_topLevelType = (CSymTypeBacObj)type;
            }
          }
        }
        String name = varXml.InnerText;
        m_name = name;
        // The inner text is split on '.', so "Mod.Obj.Prop" gives the module, object and property
        // parts used by Name, ObjectName and PropertyName.
        ExtractNamespaces(name);
        // Zero means no explicit tag, so Tag falls back to the size-based value.
        m_tag = 0;
      }
      else
      {
        throw new OblerioInvalidValueException();
      }

    }
    //=========================================================================
    /// <summary>
    /// Copy constructor. _parent maintains the same.
    /// </summary>
    /// <param name="_var">CSymVar to copy.</param>
    public CSymVar(CSymVar _var)
    {
      log.Warn("[CSymXMLParser.cpp] CSymVar::CSymVar(BACnetModel::SymXml::CSymVar ");
      m_type = _var.m_type;
      m_topLevelType = _var.m_topLevelType;
      m_flags = _var.m_flags;
      m_name = _var.m_name;
      m_access = _var.m_access;
      m_refId = _var.m_refId;
      m_offset = _var.m_offset;
      // The namespace array is shared with the source, not copied.
      m_namespaces = _var.m_namespaces;
      m_parent = _var.m_parent;
      m_parser = _var.m_parser;

      // The usage flag and explicit tag are reset rather than copied, so the copy starts unused
      // and with a derived tag.
      m_usedInDef = false;
      m_tag = 0;
    }
    /// <summary>
    /// Used for lookups only: type, name and namespaces stay null, so Name, IsMapAble and
    /// ExtractNamespaces-dependent members must not be called on it.
    /// </summary>
    public CSymVar(UInt32 tag, UInt32 refID, UInt32 offset)
    {
      m_refId = refID;
      m_offset = offset;
      m_tag = tag;                    
    }
    /// <summary>
    /// Convenience constructor
    /// </summary>
    /// <param name="type"></param>
    /// <param name="flags"></param>
    /// <param name="access"></param>
    /// <param name="name"></param>
    public CSymVar(CSymType type, UInt32 flags, E_ACCESS_TYPE access, String name)
    {
      log.Warn("[CSymXMLParser.cpp] CSymVar::CSymVar(BACnetModel::SymXml::CSymType ,unsigned int flags,E_ACCESS_TYPE access,System::String ");

      m_type = type;
      m_flags = flags;
      m_name = name;
      m_access = access;
      m_tag = 0;

      ExtractNamespaces(name);
    }

    /// <summary>
    /// m_namespaces stays null here, so Name and IsMapAble would throw; ModuleName, ObjectName and
    /// PropertyName return empty text instead.
    /// </summary>
    public CSymVar()
    {
      m_name = "Unnamed";
      m_access = CSymVar.E_ACCESS_TYPE.READ_WRITE;
    }
    //=========================================================================
    /// <summary>
    /// If the type is an BacObject, the type of the specified property is
    /// returned else the simple type(Leaftype).
    /// </summary>
    public CSymType Type
    {
      get {
        // Only a property-specific type is returned when the top-level type is found; an unknown
        // property name falls back to the base type.
        if ((m_topLevelType != null) && (!BMTools.IsNType(m_topLevelType, typeof(CSymTypeBacObj))))
        {
          CSymType elementType = m_topLevelType.GetTypeIdOfProperty(PropertyName);
          if (elementType == null)
          {
            return m_type;
          }
          else
          {
            return elementType;
          }
        }
        else
        {
          return m_type;
        }
      }
    }

    public CSymType BaseType
    {
      get { return m_type; }
      set { m_type = value; }
    }
    public CSymTypeBacObj TopLevelType
    {
      get { return m_topLevelType; }
      set { m_topLevelType = value; }
    }
    public UInt32 Flags
    {
      get { return m_flags; }
    }
    /// <summary>
    /// Returns the full name of the variable including namsapace declarations.
    /// </summary>
    public String FullName
    {
      get { return m_name; }
    }
    //=========================================================================
    /// <summary>
    /// If full qualified name ok, name else namespace[1] + namespaces[2]...
    /// Example in symVar: moduleName.objectName.propertyName
    /// without symVar: moduleName.propertyName
    /// </summary>
    public String Name
    {
      get {
        // Needs at least two namespace parts; a name without a '.' makes index 1 throw
        // IndexOutOfRangeException.
        String result = m_namespaces[0] + "." + m_namespaces[1];
        if (m_namespaces.Length > 2)
        {
          // Index suffixes are dropped, so "M.O.P[3]" yields "M.O.P".
          result = result + "." + PropertyName;
        }
        return result;
      }
    }
    //=========================================================================
    /// <summary>
    /// Access type e.g: read/write or read only
    /// </summary>
    public E_ACCESS_TYPE Access
    {
      get { return m_access; }
    }
    //=========================================================================
    public UInt32 GetTagSize()
    {
      log.Warn("[CSymXMLParser.cpp] CSymVar::GetTagSize( ");
      if (m_type != null)
      {
        // A type of size zero or less gives 10, otherwise, including a null type, 33.
        if (m_type.Size <= 0)
        {
          return 10;
        }
      }
      return 33;
    }

    /// <summary>
    /// get Tag
    /// </summary>
    /// <returns>0x0a = 10 (Tag only), 0x21 = 33 (Tag and refId)</returns>
    public UInt32 Tag
    {
      get {
        // An explicit nonzero tag, set only by the (tag, refID, offset) constructor, takes
        // precedence over the derived value.
        if (m_tag != 0)
        {
          return m_tag;
        }
        else
        {
          log.Warn("[CSymXMLParser.cpp] CSymVar::GetTagSize( ");
          if (m_type != null)
          {
            if (m_type.Size <= 0)
            {
              return 10;
            }
          }
          return 33;
        }
      }
    }

    public UInt32 RefID
    {
      get { return m_refId; }
      set { m_refId = value; }
    }
    public UInt32 Offset
    {
      get { return m_offset; }
      set { m_offset = value; }
    }
    public Boolean IsUsedInTypeDefinition
    {
      get { return m_usedInDef; }
      set { m_usedInDef = value; }
    }
    /// <summary>
    /// True if endpoint within Namespace service is. That means it is not a list.
    /// </summary>
    public Boolean IsMapAble
    {
      get {
        log.Warn("[CSymXMLParser.cpp] CSymVar::IsMapAble::get( ");
        // More than three parts, for example "M.O.P.X", are not mappable regardless of the
        // top-level type.
        if (m_namespaces.Length > 3)
        {
          return false;
        }
        return m_topLevelType == null || !m_topLevelType.IsBacnetObject;
      }
    }
    //=========================================================================
    /// <summary>
    /// Returns full namespace; if you want adress in bac_os for this SymVar use this function!!!
    /// </summary>
    /// <returns></returns>
    public override String ToString()
    {
      return m_name;
    }

    public String ModuleName
    {
      get {
        return m_namespaces != null ? m_namespaces[0] : String.Empty;
      }
    }

    /// <summary>
    /// The bacnet object name
    /// </summary>
    public String ObjectName
    {
      get {
        return m_namespaces != null && m_namespaces.Length >= 2 ? m_namespaces[1] : "";
      }
    }

    /// <summary>
    /// the bacnet property name
    /// </summary>
    public String PropertyName
    {
      get {
        if (m_namespaces != null && m_namespaces.Length >= 3)
        {
          // Cuts off an array index, so "Value[2]" gives "Value"; a part without '[' is returned
          // whole.
          return m_namespaces[2].Split(new Char[] { '[' })[0];
        }
        return "";
      }
    }
    //=========================================================================
    /// <summary>
    /// Compares this CSymvar to the specified one. This works only if the
    /// SymVar was created by the SymFile-Parser.
    /// </summary>
    /// <param name="obj">Object to comppare to.</param>
    /// <returns>result of refID,offset and namespace compare.</returns>
    public virtual Int32 CompareTo(Object obj) /*IComparable*/
    {
      log.Warn("[CSymXMLParser.cpp] CSymVar::CompareTo(Object ");
      if (obj == null)
      {
        throw new NullReferenceException("Not a valid object to compare with");
      }
      // An exact type match is required, so subclasses of CSymVar are rejected.
      if (obj.GetType() != typeof(CSymVar))
      {
        throw new ArgumentException("Cannot compare with object of type " + obj.GetType().Name);
      }
      CSymVar var = (CSymVar)obj;
      // Ordering is by refId, then offset, then Tag, then name; for example (refId 5, offset 2)
      // sorts before (5, 7).
      UInt32 other = var.m_refId;
      if (m_refId < other)
      {
        return -1;
      }
      if (m_refId > other)
      {
        return 1;
      }
      UInt32 other2 = var.m_offset;
      if (m_offset < other2)
      {
        return -1;
      }
      if (m_offset > other2)
      {
        return 1;
      }
      if (Tag < var.Tag)
      {
        return -1;
      }
      if (Tag > var.Tag)
      {
        return 1;
      }
      // A null name on the other side counts as equal; a null name on this side with a non-null
      // other throws NullReferenceException.
      if (var.m_name == null)
      {
        return 0;
      }
      return m_name.CompareTo(var.m_name);
    }

    public CConfigBacDev Parent
    {
      get { return (CConfigBacDev)GenericParent; }
      internal set { m_parent = value; }
    }
    private void ExtractNamespaces(String name)
    {
      log.Warn("[CSymXMLParser.cpp] CSymVar::ExtractNamespaces(System::String ");
      // Splits on every '.'; "A.B.C" gives three parts and consecutive dots give empty parts.
      m_namespaces = name.Split(new Char[] { Convert.ToChar(".") });

    }
  };
}//namespace
