using System;
using System.Globalization;

//----------------------------------------------------------------------------
namespace BACnetModel.SymXml
{
  /// <summary>
  /// Convenience class for lookups and states
  /// </summary>
  public class CSymRef : IEquatable<CSymRef>
  {
    private static log4net.ILog log
        = log4net.LogManager.GetLogger(typeof(CSymRef));


    /// <summary>
    /// Array with three dimensions containing tag, refID and offset.
    /// </summary>
    protected UInt32[] m_handleRef;
    /// <summary>
    /// Copy Constructor
    /// </summary>
    /// <param name="_ref"></param>
    public CSymRef(CSymRef _ref)
    {
      // copy constructor
      m_handleRef = (_ref.m_handleRef == null) ? null : (UInt32[])_ref.m_handleRef.Clone();
    }
    //=========================================================================
    /// <summary>
    /// Constructor. Takes tag, refID and offset from a <see cref="CSymVar"/>.
    /// </summary>
    /// <param name="var">the symbol variable</param>
    public CSymRef(CSymVar var)
    {
      log.Warn("[CSymXMLParser.cpp] CSymRef::CSymRef(BACnetModel::SymXml::CSymVar ");
      // create array
      m_handleRef = new UInt32[3];

      // Captures the values at this moment; later changes to the variable are not reflected.
      SetReference(var);
    }
    //=========================================================================
    /// <summary>
    /// Constructor. Splits a code <b>"4a,6b,34f"</b> in three parts: tag, refID and offset.
    /// </summary>
    /// <param name="str">string in code</param>
    public CSymRef(String str)
    {
      log.Warn("[CSymXMLParser.cpp] CSymRef::CSymRef(System::String ");
      // create array
      m_handleRef = new UInt32[3];

      HexTriple = str;
    }                
    //=========================================================================
    /// <summary>
    /// Splits a code <b>"4a,6b,34f"</b> in three parts: tag, refID and offset.
    /// </summary>
    /// <exception cref="OblerioAppException">If the code has not the correct format.</exception>
    public String HexTriple
    {
      get
      {
        return ToString();
      }
      set
      {
        log.Warn("[CSymXMLParser.cpp] CSymRef::HexTriple::set(String ");
        if (value == null)
        {
          throw new ArgumentNullException("Str must have a value!");
        }

        // Each part is parsed as hexadecimal without a "0x" prefix, so "4a,6b,34f" gives tag 74,
        // refID 107 and offset 847.
        String[] strArray = value.Split(new Char[] { ',' });
        try
        {
          if (strArray.Length != 3)
          {
            // Wrong part counts go through the same catch path, so every format error surfaces as
            // OblerioAppException.
            throw new FormatException();
          }
          if (m_handleRef == null)
          {
            m_handleRef = new UInt32[3];
          }
          for (UInt32 num = 0; num < 3; num++)
          {
            // A part above FFFFFFFF raises OverflowException, which this catch does not convert.
            m_handleRef[num] = UInt32.Parse(strArray[num], NumberStyles.AllowHexSpecifier);
          }
        }
        catch (FormatException)
        {
          // After a failed parse the array is null, so Tag, RefID, Offset, ToString and hashing
          // throw until a valid string is set.
          m_handleRef = null;
          throw new OblerioAppException("The given string has not the correct format. " + "It has to be a hex tripple separated by <,>.");
        }
      }
    }
    //=========================================================================
    /// <summary>
    /// Returns the tag of the <see cref="CSymVar"/>.
    /// </summary>
    public UInt32 Tag
    {
      get
      {
        log.Warn("[CSymXMLParser.cpp] CSymRef::Tag::get( ");
        return m_handleRef[0];
      }
    }
    //=========================================================================
    /// <summary>
    /// Returns the refID of the <see cref="CSymVar"/>.
    /// </summary>
    public UInt32 RefID
    {
      get
      {
        log.Warn("[CSymXMLParser.cpp] CSymRef::RefID::get( ");
        return m_handleRef[1];
      }
    }
    //=========================================================================
    /// <summary>
    /// Returns the offset of the <see cref="CSymVar"/>.
    /// </summary>
    public UInt32 Offset
    {
      get
      {
        log.Warn("[CSymXMLParser.cpp] CSymRef::Offset::get( ");
        return m_handleRef[2];
      }
    }
    //=========================================================================
    /// <summary>
    /// Extracts tag, refID and offset and sets it in the array.
    /// </summary>
    /// <param name="var"></param>
    public void SetReference(CSymVar var)
    {
      log.Warn("[CSymXMLParser.cpp] CSymRef::SetReference(BACnetModel::SymXml::CSymVar ");
      System.Diagnostics.Debug.Assert(var != null, "Invalid CSymVar");
      System.Diagnostics.Debug.Assert(m_handleRef != null, "String array not initialized");

      m_handleRef[0] = var.Tag;
      m_handleRef[1] = var.RefID;
      m_handleRef[2] = var.Offset;
    }
    //=========================================================================
    /// <summary>
    /// Sets all values (tag, refID and offset) from a given <see cref="CSymRef"/>.
    /// </summary>
    /// <param name="_ref">The other <see cref="CSymRef"/> as argument</param>
    public void Set(CSymRef _ref)
    {
      log.Warn("[CSymXMLParser.cpp] CSymRef::Set(BACnetModel::SymXml::CSymRef ");
      if (_ref == null)
      {
        throw new NullReferenceException();
      }

      // Copies the values into this array, so like the copy constructor the two objects stay
      // independent; a null array on either side throws.
      Array.Copy(_ref.m_handleRef, m_handleRef, 3);
    }
    //=========================================================================
    /// <summary>
    /// Converts to string with hex as base
    /// </summary>
    /// <returns>[3 hex numbers]</returns>
    public override String ToString()
    {
      System.Diagnostics.Debug.Assert(m_handleRef != null, "String array not initialized");

      // Hex digits are upper case and unpadded, so parsing "4a,6b,34f" and printing gives
      // "4A,6B,34F".
      return String.Format("{0:X},{1:X},{2:X}", m_handleRef[0], m_handleRef[1], m_handleRef[2]);
    }
    //=========================================================================
    /// <summary>
    /// Wrapper for the <see cref="String.GetHashCode()"/> method
    /// </summary>
    /// <returns>My hash code</returns>
    public override Int32 GetHashCode()
    {
      // Hash and equality both use the same formatted string, so equal triples always hash alike.
      return this.ToString().GetHashCode();
    }
    //=========================================================================
    /// <summary>
    /// Convenience method that checks if the object passed is the type of me and
    /// then call the strongly typed Equals method
    /// </summary>
    /// <param name="obj">The object to check</param>
    /// <returns>True if we are equal</returns>
    public override Boolean Equals(Object obj)
    {
      // An exact type match is required, so a subclass instance never equals a CSymRef through
      // this overload.
      return ((obj != null) && (obj.GetType() == typeof(CSymRef)) && this.Equals((CSymRef)obj));
    }
    //=========================================================================
    /// <summary>
    /// Strongly typed method of the IEquatable interface
    /// </summary>
    /// <param name="other">The other object to compare to</param>
    /// <returns>True if the same</returns>
    public virtual Boolean Equals(CSymRef other)
    {
      if (other == null)
      {
        return false;
      }
      String text1 = other.ToString();
      // Comparing the formatted text is equivalent to comparing the three numbers, since the hex
      // form is unique per value.
      return this.ToString().CompareTo(text1) == 0;
    }

    private void Init()
    {
      m_handleRef = new UInt32[3];
    }
  };
}
