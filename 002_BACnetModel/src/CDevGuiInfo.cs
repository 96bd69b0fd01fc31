/*
 * Holds per-device GUI state: two deep-scan flags, an optional configuration form object, and a
 * lazily created table that maps each display category to a virtual folder. A virtual folder
 * groups a device's objects under one category, reports the device as its parent, and carries its
 * own GUI info. The static GetObjectVType decides which category an object belongs to. Copying a
 * CDevGuiInfo gives the copy its own category table, whose entries still refer to the same folder
 * instances.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace BACnetModel
{
  public class CDevGuiInfo : CGuiInfo
  {
    public enum E_VTYPE : int { E_OTHER = 9, ALARMS = 6, FILES = 7, INPUTS = 0, LIFE_SAVETY = 8, OUTPUTS = 1, PROGRAMS = 3, SCHEDULING = 5, TRENDLOGS = 4, VALUES = 2, DEVICE = 0x0a, IECVARS = 0x0b, NODE_CONFIG = 0x0c }

    public bool IsDeepScanned
    {
      // The U1 attributes marshal the flag as a one-byte boolean when the accessors cross an
      // interop boundary.
      [return: MarshalAs(UnmanagedType.U1)]
      get { return m_isDeepScanned; }
      [param: MarshalAs(UnmanagedType.U1)]
      set { m_isDeepScanned = value; }
    }

    public bool IsDeepScanActive
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get { return m_isDeepScanActive; }
      [param: MarshalAs(UnmanagedType.U1)]
      set { m_isDeepScanActive = value; }
    }

    public IDictionary<E_VTYPE, CVirtualFolder> CategoryData
    {
      // Creates and stores an empty table on first access, so callers never get null and may add
      // categories directly.
      get { return m_catSaver = m_catSaver ?? new Dictionary<E_VTYPE, CVirtualFolder>(); }
    }



    public object ConfigForm
    {
      get { return m_configForm; }
      set { m_configForm = value; }
    }

    private bool m_isDeepScanned;
    private bool m_isDeepScanActive;

    protected Dictionary<E_VTYPE, CVirtualFolder> m_catSaver;

    private object m_configForm;



    public CDevGuiInfo(CDevGuiInfo info)
      : base(info)
    {
      log.Warn("[GuiInfo.cpp] CDevGuiInfo::CDevGuiInfo(CDevGuiInfo " );
      // The new table copies the source's key/folder pairs, so adding or removing categories on
      // the copy leaves the source alone, while each folder object stays shared. A source without
      // a table gets an empty one created on it as a side effect.
      m_catSaver = new Dictionary<E_VTYPE, CVirtualFolder>(info.m_catSaver = info.m_catSaver ?? new Dictionary<E_VTYPE, CVirtualFolder>());
    }
 
    public CDevGuiInfo()
    {
    }


    /// <summary>
    /// Produces a CDevGuiInfo through the copy constructor, so the category table is copied as
    /// described there.
    /// </summary>
    public override CGuiInfo Copy()
    {
      return new CDevGuiInfo(this);
    }

    /// <summary>
    /// One category node under a device: the type is fixed at construction, and the object list
    /// starts empty and is returned as is through Objects, so callers fill it directly.
    /// </summary>
    public class CVirtualFolder : IBacElement
    {
      
      private E_VTYPE m_type;

      
      private CBacDev m_dev;

      
      private CGuiInfo m_info;

      
      private readonly List<CBacObj> m_objs;




      public CVirtualFolder(CBacDev dev, E_VTYPE type)
      {
        m_type = type;
        m_dev = dev;
        m_info = new CGuiInfo();
        m_objs = new List<CBacObj>();
      }


      /// <summary>
      /// Maps an object's BACnet type to a category: analog, binary and multistate inputs plus
      /// ACCUMULATOR go to INPUTS, outputs go to OUTPUTS, and values plus GROUP, AVERAGING and
      /// PULSE_CONVERTER go to VALUES. Unlisted types go to E_OTHER. For example, BINARY_VALUE
      /// yields VALUES and COMMAND yields PROGRAMS. No case yields IECVARS or NODE_CONFIG.
      /// </summary>
      public static CDevGuiInfo.E_VTYPE GetObjectVType(CBacObj obj)
      {
        log.Warn("[GuiInfo.cpp] CDevGuiInfo::CVirtualFolder::GetObjectVType(CBacObj " );
        switch (obj.Type)
        {
          case E_OBJS.ANALOG_INPUT: 
            return CDevGuiInfo.E_VTYPE.INPUTS;
          
          case E_OBJS.ANALOG_OUTPUT: 
            return CDevGuiInfo.E_VTYPE.OUTPUTS;
          
          case E_OBJS.ANALOG_VALUE: 
            return CDevGuiInfo.E_VTYPE.VALUES;
          
          case E_OBJS.BINARY_INPUT: 
            return CDevGuiInfo.E_VTYPE.INPUTS;
          
          case E_OBJS.BINARY_OUTPUT: 
            return CDevGuiInfo.E_VTYPE.OUTPUTS;
          
          case E_OBJS.BINARY_VALUE: 
            return CDevGuiInfo.E_VTYPE.VALUES;
          
          case E_OBJS.CALENDAR: 
            return CDevGuiInfo.E_VTYPE.SCHEDULING;
          
          case E_OBJS.COMMAND: 
            return CDevGuiInfo.E_VTYPE.PROGRAMS;
          
          case E_OBJS.DEVICE: 
            return CDevGuiInfo.E_VTYPE.DEVICE;
          
          case E_OBJS.EVENT_ENROLLMENT: 
            return CDevGuiInfo.E_VTYPE.ALARMS;
          
          case E_OBJS.FILE: 
            return CDevGuiInfo.E_VTYPE.FILES;
          
          case E_OBJS.GROUP: 
            return CDevGuiInfo.E_VTYPE.VALUES;
          
          case E_OBJS.LOOP: 
            return CDevGuiInfo.E_VTYPE.PROGRAMS;
          
          case E_OBJS.MULTISTATE_INPUT: 
            return CDevGuiInfo.E_VTYPE.INPUTS;
          
          case E_OBJS.MULTISTATE_OUTPUT: 
            return CDevGuiInfo.E_VTYPE.OUTPUTS;
          
          case E_OBJS.NOTIFICATION_CLASS: 
            return CDevGuiInfo.E_VTYPE.ALARMS;
          
          case E_OBJS.PROGRAM: 
            return CDevGuiInfo.E_VTYPE.PROGRAMS;
          
          case E_OBJS.SCHEDULE: 
            return CDevGuiInfo.E_VTYPE.SCHEDULING;
          
          case E_OBJS.AVERAGING: 
            return CDevGuiInfo.E_VTYPE.VALUES;
          
          case E_OBJS.MULTISTATE_VALUE: 
            return CDevGuiInfo.E_VTYPE.VALUES;
          
          case E_OBJS.TRENDLOG: 
            return CDevGuiInfo.E_VTYPE.TRENDLOGS;
          
          case E_OBJS.LIFE_SAFETY_POINT: 
            return CDevGuiInfo.E_VTYPE.LIFE_SAVETY;
          
          case E_OBJS.LIFE_SAFETY_ZONE: 
            return CDevGuiInfo.E_VTYPE.LIFE_SAVETY;
          
          case E_OBJS.ACCUMULATOR: 
            return CDevGuiInfo.E_VTYPE.INPUTS;
          
          case E_OBJS.PULSE_CONVERTER: 
            return CDevGuiInfo.E_VTYPE.VALUES;
          
          default: 
            return CDevGuiInfo.E_VTYPE.E_OTHER;
        }
      }

      public E_VTYPE Type
      {
        get
        {
          return m_type;
        }
      }

      public IList<CBacObj> Objects
      {
        get
        {
          return m_objs;
        }
      }

      public virtual IBacElement Parent
      {
        get
        {
          return m_dev;
        }
      }

      public virtual CGuiInfo GuiInfo
      {
        get
        {
          return m_info;
        }
      }




      /// <summary>
      /// String concatenation calls ToString on this, so the result is the ToString text twice,
      /// joined by a colon and a space.
      /// </summary>
      public virtual string Dump()
      {
        return this + ": " + ToString();
      }
    }
  }
}
