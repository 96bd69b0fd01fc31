/*
 * Models one I/O terminal module: its position, its article number, the count of analog and
 * digital input and output channels, the first hardware instance number of each channel kind, and
 * the BACnet objects attached to it. Copying shares the object references in a new list.
 * Enumeration walks the objects either in stored order or through a freshly sorted copy.
 * XMLSerialize and XMLDeserialize write and read the scalar settings as attributes of a Terminal
 * element, without the object list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

namespace BACnetModel
{
  /// <summary>
  /// Enumerating a clamp with foreach yields its CBacObj entries in stored order as untyped
  /// objects.
  /// </summary>
  public class CIO_Clamp : CBacElement<CIO_Clamp, CIO_Clamp>, IEnumerable 
  {
    
    /// <summary>
    /// Both constructors create this list, so it is non-null after construction unless replaced
    /// from outside, since the field is public.
    /// </summary>
    public List<CBacObj> m_bacobjs;

    public uint m_ClampPosition;

    public string m_ArticleNumber;

    /// <summary>
    /// Channel counts per kind; ToString prints them in DI, DO, AI, AO order, which differs from
    /// the field order here.
    /// </summary>
    public uint m_nNumberAIChannel;

    public uint m_nNumberAOChannel;

    public uint m_nNumberDIChannel;

    public uint m_nNumberDOChannel;

    /// <summary>
    /// First hardware instance of each channel kind, stored in XML as AI_StartInst through
    /// DO_StartInst; the default constructor leaves them at their zero default.
    /// </summary>
    public uint m_AIStartHWID;

    public uint m_AOStartHWID;

    public uint m_DIStartHWID;

    public uint m_DOStartHWID;




    public string ArticleNumber
    {
      get
      {
        return m_ArticleNumber;
      }
      set
      {
        log.Warn("[IO_Clamp.cpp] CIO_Clamp::ArticleNumber::set(String ");
        m_ArticleNumber = value;
      }
    }

    public uint NumberAIChannel
    {
      get
      {
        return m_nNumberAIChannel;
      }
      set
      {
        m_nNumberAIChannel = value;
      }
    }

    public uint NumberAOChannel
    {
      get
      {
        return m_nNumberAOChannel;
      }
      set
      {
        m_nNumberAOChannel = value;
      }
    }

    public uint NumberDIChannel
    {
      get
      {
        return m_nNumberDIChannel;
      }
      set
      {
        m_nNumberDIChannel = value;
      }
    }

    public uint NumberDOChannel
    {
      get
      {
        return m_nNumberDOChannel;
      }
      set
      {
        m_nNumberDOChannel = value;
      }
    }

    public uint ClampPosition
    {
      get
      {
        return m_ClampPosition;
      }
      set
      {
        m_ClampPosition = value;
      }
    }

    public uint AIStartHW_ID
    {
      get
      {
        return m_AIStartHWID;
      }
      set
      {
        m_AIStartHWID = value;
      }
    }

    public uint AOStartHW_ID
    {
      get
      {
        return m_AOStartHWID;
      }
      set
      {
        m_AOStartHWID = value;
      }
    }

    public uint DIStartHW_ID
    {
      get
      {
        return m_DIStartHWID;
      }
      set
      {
        m_DIStartHWID = value;
      }
    }

    public uint DOStartHW_ID
    {
      get
      {
        return m_DOStartHWID;
      }
      set
      {
        m_DOStartHWID = value;
      }
    }

    /// <summary>
    /// Sort bookkeeping set by GetSortedEnumerator: the sorted copy, the comparer's runtime type
    /// and a cleared resort flag.
    /// </summary>
    private bool m_needResort;
    private Type m_lastSortComparer;
    private List<CBacObj> m_sortedEnumCache;


    /// <summary>
    /// Copies every scalar field and builds a new list holding the same CBacObj references. Adding
    /// or removing objects on either clamp does not affect the other, while the objects themselves
    /// stay shared. A null argument throws NullReferenceException on the first field read.
    /// </summary>
    public CIO_Clamp(CIO_Clamp Clamp)
    {
      log.Warn("[IO_Clamp.cpp] CIO_Clamp::CIO_Clamp(CIO_Clamp ");
      m_ClampPosition = Clamp.m_ClampPosition;
      m_ArticleNumber = Clamp.m_ArticleNumber;
      m_nNumberAIChannel = Clamp.m_nNumberAIChannel;
      m_nNumberAOChannel = Clamp.m_nNumberAOChannel;
      m_nNumberDIChannel = Clamp.m_nNumberDIChannel;
      m_nNumberDOChannel = Clamp.m_nNumberDOChannel;
      m_AIStartHWID = Clamp.m_AIStartHWID;
      m_AOStartHWID = Clamp.m_AOStartHWID;
      m_DIStartHWID = Clamp.m_DIStartHWID;
      m_DOStartHWID = Clamp.m_DOStartHWID;
      m_bacobjs = new List<CBacObj>();
      int index = 0;
      // The guard skips the do-while for an empty source list, since the loop body runs once
      // before its condition is tested.
      if (0 < Clamp.m_bacobjs.Count)
      {
        do
        {
          m_bacobjs.Add(Clamp.m_bacobjs[index]);
          index = index + 1;
        }
        while (index < Clamp.m_bacobjs.Count);
      }
    }

    /// <summary>
    /// Starts with an empty article number rather than null, so ToString and XMLSerialize get an
    /// empty name for a new clamp.
    /// </summary>
    public CIO_Clamp()
    {
      log.Warn("[IO_Clamp.cpp] CIO_Clamp::CIO_Clamp(void " );
      m_ClampPosition = 0;
      m_ArticleNumber = "";
      m_nNumberAIChannel = 0;
      m_nNumberAOChannel = 0;
      m_nNumberDIChannel = 0;
      m_nNumberDOChannel = 0;
      m_bacobjs = new List<CBacObj>();
    }


    /// <summary>
    /// For article number A1 with 4 DI, 0 DO, 2 AI and 0 AO channels, this yields "A1 DI:4 DO:0
    /// AI:2 AO:0".
    /// </summary>
    public override string ToString()
    {
      return string.Concat(new object[] { m_ArticleNumber + " DI:", m_nNumberDIChannel, " DO:", m_nNumberDOChannel, " AI:", m_nNumberAIChannel, " AO:", m_nNumberAOChannel });
    }



    /// <summary>
    /// With a null comparer, the enumerator walks the live list in stored order. Otherwise it sorts
    /// a fresh copy with the comparer and walks that copy, so later changes to the clamp's objects
    /// do not reach an enumerator already returned.
    /// </summary>
    public TypedEnumerator<CBacObj> GetSortedEnumerator(IComparer<CBacObj> objc)
    {
      if (objc == null)
      {
        return new TypedEnumerator<CBacObj>(m_bacobjs.GetEnumerator());
      }
      List<CBacObj> sorted = new List<CBacObj>();
      m_sortedEnumCache = sorted;
      sorted.AddRange(m_bacobjs);
      // List.Sort is unstable, so objects the comparer treats as equal may come out in any
      // relative order.
      m_sortedEnumCache.Sort(objc);
      m_needResort = false;
      m_lastSortComparer = objc.GetType();
      return new TypedEnumerator<CBacObj>(m_sortedEnumCache.GetEnumerator());
    }

    /// <summary>
    /// Returns the live list's enumerator; changing m_bacobjs while it is in use makes the next
    /// MoveNext throw InvalidOperationException.
    /// </summary>
    public virtual IEnumerator GetEnumerator()
    {
      return m_bacobjs.GetEnumerator();
    }

    
    /// <summary>
    /// Writes one Terminal element with ten attributes, numbers in decimal. For example, a clamp at
    /// position 3 with 2 AI channels gets Pos="3" and AI_Count="2". The element is created by doc
    /// but not appended to it, so the caller must insert it.
    /// </summary>
    public XmlNode XMLSerialize(XmlDocument doc)
    {
      XmlNode node = doc.CreateElement("Terminal");
      XmlAttribute posAttr = doc.CreateAttribute("Pos");
      uint position = m_ClampPosition;
      posAttr.Value = position.ToString();
      node.Attributes.Append(posAttr);
      XmlAttribute nameAttr = doc.CreateAttribute("Name");
      nameAttr.Value = m_ArticleNumber;
      node.Attributes.Append(nameAttr);
      XmlAttribute aiCountAttr = doc.CreateAttribute("AI_Count");
      uint aiCount = m_nNumberAIChannel;
      aiCountAttr.Value = aiCount.ToString();
      node.Attributes.Append(aiCountAttr);
      XmlAttribute aoCountAttr = doc.CreateAttribute("AO_Count");
      uint aoCount = m_nNumberAOChannel;
      aoCountAttr.Value = aoCount.ToString();
      node.Attributes.Append(aoCountAttr);
      XmlAttribute diCountAttr = doc.CreateAttribute("DI_Count");
      uint diCount = m_nNumberDIChannel;
      diCountAttr.Value = diCount.ToString();
      node.Attributes.Append(diCountAttr);
      XmlAttribute doCountAttr = doc.CreateAttribute("DO_Count");
      uint doCount = m_nNumberDOChannel;
      doCountAttr.Value = doCount.ToString();
      node.Attributes.Append(doCountAttr);
      XmlAttribute aiStartAttr = doc.CreateAttribute("AI_StartInst");
      uint aiStart = m_AIStartHWID;
      aiStartAttr.Value = aiStart.ToString();
      node.Attributes.Append(aiStartAttr);
      XmlAttribute aoStartAttr = doc.CreateAttribute("AO_StartInst");
      uint aoStart = m_AOStartHWID;
      aoStartAttr.Value = aoStart.ToString();
      node.Attributes.Append(aoStartAttr);
      XmlAttribute diStartAttr = doc.CreateAttribute("DI_StartInst");
      uint diStart = m_DIStartHWID;
      diStartAttr.Value = diStart.ToString();
      node.Attributes.Append(diStartAttr);
      XmlAttribute doStartAttr = doc.CreateAttribute("DO_StartInst");
      uint doStart = m_DOStartHWID;
      doStartAttr.Value = doStart.ToString();
      node.Attributes.Append(doStartAttr);
      return node;
    }

    /// <summary>
    /// Reads the same attributes in the order XMLSerialize writes them. A node with a name other
    /// than Terminal throws. A missing attribute is reported through CComm.Msg and stops reading,
    /// so fields read before it keep their new values and the rest keep their old ones; for
    /// example, a node lacking AI_Count updates only position and name. A value that is not a
    /// decimal number within uint range makes uint.Parse throw.
    /// </summary>
    public void XMLDeserialize(XmlNode node)
    {
      log.Warn("[IO_Clamp.cpp] CIO_Clamp::XMLDeserialize(System::Xml::XmlNode ");
      if (node.Name != "Terminal")
      {
        throw new OblerioXMLDeserializeException("CIO_Clamp::XMLDeserialize: Invalid object node:\n" + node.OuterXml);
      }
      XmlAttribute attr = (XmlAttribute) node.Attributes.GetNamedItem("Pos");
      if (attr == null)
      {
        CComm.Msg(null, "CIO_Clamp::XMLDeserialize: Missing object id:\n" + node.OuterXml);
        return;
      }
      m_ClampPosition = uint.Parse(attr.Value);
      attr = (XmlAttribute) node.Attributes.GetNamedItem("Name");
      if (attr == null)
      {
        CComm.Msg(null, "CIO_Clamp::XMLDeserialize: Missing object id:\n" + node.OuterXml);
        return;
      }
      m_ArticleNumber = attr.Value;
      attr = (XmlAttribute) node.Attributes.GetNamedItem("AI_Count");
      if (attr == null)
      {
        CComm.Msg(null, "CIO_Clamp::XMLDeserialize: Missing object id:\n" + node.OuterXml);
        return;
      }
      m_nNumberAIChannel = uint.Parse(attr.Value);
      attr = (XmlAttribute) node.Attributes.GetNamedItem("AO_Count");
      if (attr == null)
      {
        CComm.Msg(null, "CIO_Clamp::XMLDeserialize: Missing object id:\n" + node.OuterXml);
        return;
      }
      m_nNumberAOChannel = uint.Parse(attr.Value);
      attr = (XmlAttribute) node.Attributes.GetNamedItem("DI_Count");
      if (attr == null)
      {
        CComm.Msg(null, "CIO_Clamp::XMLDeserialize: Missing object id:\n" + node.OuterXml);
        return;
      }
      m_nNumberDIChannel = uint.Parse(attr.Value);
      attr = (XmlAttribute) node.Attributes.GetNamedItem("DO_Count");
      if (attr == null)
      {
        CComm.Msg(null, "CIO_Clamp::XMLDeserialize: Missing object id:\n" + node.OuterXml);
        return;
      }
      m_nNumberDOChannel = uint.Parse(attr.Value);
      attr = (XmlAttribute) node.Attributes.GetNamedItem("AI_StartInst");
      if (attr == null)
      {
        CComm.Msg(null, "CIO_Clamp::XMLDeserialize: Missing object id:\n" + node.OuterXml);
        return;
      }
      m_AIStartHWID = uint.Parse(attr.Value);
      attr = (XmlAttribute) node.Attributes.GetNamedItem("AO_StartInst");
      if (attr == null)
      {
        CComm.Msg(null, "CIO_Clamp::XMLDeserialize: Missing object id:\n" + node.OuterXml);
        return;
      }
      m_AOStartHWID = uint.Parse(attr.Value);
      attr = (XmlAttribute) node.Attributes.GetNamedItem("DI_StartInst");
      if (attr == null)
      {
        CComm.Msg(null, "CIO_Clamp::XMLDeserialize: Missing object id:\n" + node.OuterXml);
        return;
      }
      m_DIStartHWID = uint.Parse(attr.Value);
      attr = (XmlAttribute) node.Attributes.GetNamedItem("DO_StartInst");
      if (attr == null)
      {
        CComm.Msg(null, "CIO_Clamp::XMLDeserialize: Missing object id:\n" + node.OuterXml);
        return;
      }
      m_DOStartHWID = uint.Parse(attr.Value);
    }

    
    /// <summary>
    /// The logger is obtained for CBacDev's type, so this class's warnings appear under that
    /// logger's name.
    /// </summary>
    private static log4net.ILog log = log4net.LogManager.GetLogger(typeof(CBacDev));
  }
}
