/*
 * Models one notification destination as seven child values in fixed slots 0 to 6: valid days,
 * start time, end time, recipient, process identifier, the confirmed-notification flag and event
 * transitions. Init fills the slots with defaults, and all three constructors call it before
 * anything reads or writes them. Values come from another destination, from an XML element or from
 * a brace-delimited CSV string. They go out as CSV, as XML, or as a 52-byte native block that
 * PropContents builds through WriteToLocation. The static constructor sets the slot indices that
 * ToString and ExportToCSV use, and these agree with the literal slot numbers in Init and the
 * properties.
 */
using System;
using System.Xml;
using System.Diagnostics;
using log4net;


using BACSTAC_PROPERTY_CONTENTS = tagBACSTAC_PROPERTY_CONTENTS;
using BACSTAC_DESTINATION = tagBACSTAC_DESTINATION;


namespace BACnetModel
{
    /*
    Description:
    This class represents a destination for the NotificationClass object.
    
    */
    [HumanTypeName("Destination")]
    public class CDestinationBacVal : CBacVal
    {
        #region 'lokale' Variablen
        /// <summary>
        /// Slot indices of the seven children, set once by the static constructor to 0 through 6 in
        /// the order Init adds them; ToString and ExportToCSV read children through these.
        /// </summary>
        static private int iValidDays;
        static private int iFromTime;
        static private int iToTime;
        static private int iRecipient;
        static private int iProcessIdent;
        static private int iIssueNot;
        static private int iTransitions;

        /// <summary>
        /// Shared by all instances and assigned in the static constructor, so it is ready before
        /// any constructor, Init or Set call logs.
        /// </summary>
        static private log4net.ILog log;

        #endregion

        #region D-Tor ...

        /// <summary>
        /// Creates the seven children in the slot order that the byte offsets in WriteToLocation
        /// and the XML and CSV readers expect, then widens three of the defaults. The properties
        /// cast base[0] to base[6], so these slots must exist before any property is used.
        /// </summary>
        protected override void Init()
        {
			log.Warn("[CBacVal2.cpp] CDestinationBacVal::Init( ");
            base.Init();

            AddChildVal(new CDaysOfWeekBacVal(), 0);      //	BACnetDaysOfWeek
            // The default window covers the whole day, from 0:00:00.00 to 23:59:59.99.
            AddChildVal(new CTimeBacVal(0, 0, 0, 0), 1);     // start	BACnetTime
            AddChildVal(new CTimeBacVal(23, 59, 59, 99), 2);  // end	BACnetTime
            AddChildVal(new CRecipientBacVal(), 3);
            AddChildVal(new CUnsignedBacVal(), 4);       //	Unsigned32
            // Confirmed notifications are on by default.
            AddChildVal(new CBoolBacVal(true), 5);         //	BOOLEAN
            AddChildVal(new CEventTransitionsBacVal(), 6);  //	BACnetEventTransitionBits

            // Defaults: every day valid, recipient set to the device object identifier with
            // instance 0, and all event transitions enabled.
            ValidDays.Set(CDaysOfWeekBacVal.ALLDAYS);
            Recipient.Set(new CObjIdentifierBacVal(E_OBJS.DEVICE, 0));
            Transitions.Set(CEventTransitionsBacVal.ALL_EVENT_TRANS);
        }
        #endregion

        #region Interface
        /// <summary>
        /// Builds a newly allocated native property record whose content is a 52-byte destination
        /// block filled by WriteToLocation. On success neither block is freed here, so the caller
        /// holds both. On any failure, whichever of the two blocks was obtained is released and
        /// null is returned.
        /// </summary>
        public override unsafe BACSTAC_PROPERTY_CONTENTS *PropContents
        {
            get
            {
				log.Warn("[CBacVal2.cpp] CDestinationBacVal::PropContents::get( ");
				
                BACSTAC_PROPERTY_CONTENTS * propCont = (BACSTAC_PROPERTY_CONTENTS*)CHeap.new_((uint)sizeof(tagBACSTAC_PROPERTY_CONTENTS));
	            // The 52 must equal BacStacSize and the length stored below: the last field starts
	            // at offset 41 in WriteToLocation, which leaves it 11 bytes.
	            BACSTAC_DESTINATION* dest  = (BACSTAC_DESTINATION*)CHeap.new_(52);

                if(propCont != null)
                {
					if(dest != null)
					{
						// A child that fails to write leaves the block partly filled, so both
						// blocks are released instead of being handed out.
						if(!WriteToLocation(dest)) 
						{
						    CHeap.delete(dest);
						    CHeap.delete(propCont);
						    return (null);
						}

						propCont->datatype = bacType;
						propCont->content = dest;
						// Must match BacStacSize and the second allocation; the length covers the
						// whole destination block as one element, counted in
						// bytes.
						propCont->length   = 52;
						propCont->elements  = 1;				
						
						return (propCont);
					}
                    // Reached when the content allocation failed: the record block is released and
                    // null is returned.
                    CHeap.delete(propCont);
                }
                else if(dest != null)
                    CHeap.delete(dest);

                return (null);
            }
        }
        /// <summary>
        /// Copies the seven children into a destination block at fixed byte offsets 0, 11, 15, 20,
        /// 36, 40 and 41. The gaps set each child's room; for example, the recipient at 20 has 16
        /// bytes before the process identifier at 36, and the flag at 40 has one byte. Writing
        /// stops at the first child that reports failure and returns false, with earlier fields
        /// already written. A null location returns false before anything is written. The bool
        /// result is marshalled as one byte.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        internal override unsafe bool WriteToLocation(void* location)
        {
			log.Warn("[CBacVal2.cpp] CDestinationBacVal::WriteToLocation(void * location");
			
			if (location == null) return false;

            if (!ValidDays.WriteToLocation(location))
                return (false);

            if (!FromTime.WriteToLocation((byte*)location + 11))
                return (false);

            if (!ToTime.WriteToLocation((byte *)location+15))
                return (false);

            if (!Recipient.WriteToLocation((byte *)location + 20))
                return (false);

            if (!ProcessIdentifier.WriteToLocation((byte *)location + 36))
                return (false);

            if (!IssueConfirmedNotifications.WriteToLocation((byte *)location + 40))
                return (false);

            return (Transitions.WriteToLocation((byte *)location + 41));
        }
        #endregion

        #region Eigenschaften
        /// <summary>
        /// Size in bytes of the native destination block; PropContents allocates and reports the
        /// same 52.
        /// </summary>
        public override uint BacStacSize
        {
            get
            {
                return (52);
            }
        }

		/// <summary>
		/// Each property reads its child by slot. Its setter copies the given value into the
		/// existing child with Set, so these setters never replace the child object.
		/// </summary>
		public CDaysOfWeekBacVal ValidDays
        {
            [ShowValue("ValidDays")]
            get { return (CDaysOfWeekBacVal)base[0]; }
            set { base[0].Set(value); }
        }

		public CTimeBacVal FromTime
        {
            [ShowValue("FromTime")]
            get { return (CTimeBacVal)base[1]; }
            set { base[1].Set(value); }
        }

		public CTimeBacVal ToTime
        {
            [ShowValue("ToTime")]
            get { return (CTimeBacVal)base[2]; }
            set { base[2].Set(value); }
        }

		public CRecipientBacVal Recipient
        {
            [ShowValue("Recipient")]
            get { return (CRecipientBacVal)base[3]; }
            set { base[3].Set(value); }
        }

		public CUnsignedBacVal ProcessIdentifier
        {
            [ShowValue("ProcessIdentifier")]
            get { return (CUnsignedBacVal)base[4]; }
            set { base[4].Set(value); }
        }

		public CBoolBacVal IssueConfirmedNotifications
        {
            [ShowValue("IssueConfirmedNotifications")]
            get { return (CBoolBacVal)base[5]; }
            set { base[5].Set(value); }
        }

		public CEventTransitionsBacVal Transitions
        {
            [ShowValue("Transitions")]
            get { return (CEventTransitionsBacVal)base[6]; }
            set { base[6].Set(value); }
        }
        #endregion

        #region 'Set' Methoden

        /// <summary>
        /// Copies all seven children from another destination, slot by slot. isValid is cleared
        /// first and set again only after the last copy, so an exception from any child leaves this
        /// value marked invalid. dest must be non-null and hold the same child types in slots 0 to
        /// 6, or the indexer or the casts throw.
        /// </summary>
        public void Set(CDestinationBacVal dest)
        {
			log.Warn("[CBacVal2.cpp] CDestinationBacVal::Set(CDestinationBacVal ");
			isValid = false;
            CDaysOfWeekBacVal days = (CDaysOfWeekBacVal)dest[0];
            ValidDays.Set(days);

            CTimeBacVal start = (CTimeBacVal)dest[1];
			this.FromTime.Set(start);

            CTimeBacVal end = (CTimeBacVal)dest[2];
            ToTime.Set(end);

            CRecipientBacVal recipient = (CRecipientBacVal)dest[3];
            Recipient.Set(recipient);

            CUnsignedBacVal ident = (CUnsignedBacVal)dest[4];
            ProcessIdentifier.Set(ident);

            CBoolBacVal confirmed = (CBoolBacVal)dest[5];
            IssueConfirmedNotifications.Set(confirmed);

            CEventTransitionsBacVal transitions = (CEventTransitionsBacVal)dest[6];
            Transitions.Set(transitions);

            isValid = true;
        }

        /// <summary>
        /// Reads seven child elements in slot order. Each needs a t attribute with the expected
        /// data type code: bit string, time, time, recipient, unsigned, boolean, bit string. Taking
        /// ChildNodes[0] before the count check is harmless, because with no children it is null
        /// and the count check throws first. A missing or mismatched t throws before that child is
        /// set, but children already read keep their new values while isValid stays false. A
        /// non-numeric t makes int.Parse throw.
        /// </summary>
        public virtual void Set(XmlNode node)
        {
			log.Warn("[CBacVal2.cpp] CDestinationBacVal::Set(System::Xml::XmlNode ");
			isValid = false;

            XmlNode subNode = node.ChildNodes[0];
            if (node.ChildNodes.Count != 7)
            {
                throw new OblerioXMLDeserializeException("Invalid number of nodes for Destination\n" + node.OuterXml);
            }

            // Children are matched by position, not by element name; only the t attribute is
            // checked.
            XmlAttribute att = (XmlAttribute)subNode.Attributes.GetNamedItem("t");
            if (att == null)
            {
                throw new OblerioXMLDeserializeException("Missing type\n" + node.OuterXml);
            }
            if (int.Parse(att.Value) != (int)BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_BIT_STRING)
            {
                throw new OblerioXMLDeserializeException("Invalid Type for validDays:\n" + node.OuterXml);
            }

            ValidDays.Set(subNode);

            subNode = subNode.NextSibling;
            att = (XmlAttribute)subNode.Attributes.GetNamedItem("t");
            if (att == null)
            {
                throw new OblerioXMLDeserializeException("Missing type for toTime:\n" + node.OuterXml);
            }

            if (int.Parse(att.Value) != (int)BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_TIME)
            {
                throw new OblerioXMLDeserializeException("Invalid Type for fromTime:\n" + node.OuterXml);
            }

            FromTime.Set(subNode);

            subNode = subNode.NextSibling;
            att = (XmlAttribute)subNode.Attributes.GetNamedItem("t");
            if (att == null)
            {
                throw new OblerioXMLDeserializeException("Missing type for toTime:\n" + node.OuterXml);
            }
            if (int.Parse(att.Value) != (int)BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_TIME)
            {
                throw new OblerioXMLDeserializeException("Invalid Type for toTime:\n" + node.OuterXml);
            }

            ToTime.Set(subNode);

            subNode = subNode.NextSibling;
            att = (XmlAttribute)subNode.Attributes.GetNamedItem("t");
            if (att == null)
            {
                throw new OblerioXMLDeserializeException("Missing type for toTime:\n" + node.OuterXml);
            }

            if (int.Parse(att.Value) != (int)BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_RECIPIENT)
            {
                throw new OblerioXMLDeserializeException("Invalid Type for recipeint:\n" + node.OuterXml);
            }

            Recipient.Set(subNode);

            subNode = subNode.NextSibling;
            att = (XmlAttribute)subNode.Attributes.GetNamedItem("t");
            if (att == null)
            {
                throw new OblerioXMLDeserializeException("Missing type for toTime:\n" + node.OuterXml);
            }

            if (int.Parse(att.Value) != (int)BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_UNSIGNED)
            {
                throw new OblerioXMLDeserializeException("Invalid Type for processId:\n" + node.OuterXml);
            }

            ProcessIdentifier.Set(subNode);

            subNode = subNode.NextSibling;
            att = (XmlAttribute)subNode.Attributes.GetNamedItem("t");
            if (att == null)
            {
                throw new OblerioXMLDeserializeException("Missing type for toTime:\n" + node.OuterXml);
            }
            if (int.Parse(att.Value) != (int)BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_BOOLEAN)
            {
                throw new OblerioXMLDeserializeException("Invalid Type for issueConfNotification:\n" + node.OuterXml);
            }

            IssueConfirmedNotifications.Set(subNode);

            subNode = subNode.NextSibling;
            att = (XmlAttribute)subNode.Attributes.GetNamedItem("t");
            if (att == null)
            {
                throw new OblerioXMLDeserializeException("Missing type for toTime:\n" + node.OuterXml);
            }
            if (int.Parse(att.Value) != (int)BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_BIT_STRING)
            {
                throw new OblerioXMLDeserializeException("Invalid Type for transitions:\n" + node.OuterXml);
            }

            Transitions.Set(subNode);

            isValid = true;
        }

        /// <summary>
        /// Dispatches on the exact runtime type: an XmlElement goes to the XML reader and a
        /// CDestinationBacVal goes to the copy. Other XmlNode kinds and subclasses of
        /// CDestinationBacVal fall through to the exception, and a null val throws on GetType.
        /// </summary>
        internal override void Set(Object val)
        {
			log.Warn("[CBacVal2.cpp] CDestinationBacVal::Set(System::Object ");
            Type type = val.GetType();
            if (type == typeof(XmlElement))
            {
                Set((XmlNode)val);
            }
            else if (type == typeof(CDestinationBacVal))
            {
                Set((CDestinationBacVal)(val));
            }
            else
            {
                throw new OblerioInvalidValueException("Cannot set with this type " + val);
            }
        }
        #endregion

        #region IO
        /// <summary>
        /// Gives the recipient text, an arrow, then the process identifier.
        /// </summary>
        public override string ToString()
        {
            CUnsignedBacVal val = (CUnsignedBacVal)this[iProcessIdent];
            return (Recipient.ToString() + " -> " + val.ToString());
        }
        /// <summary>
        /// Concatenates each child's CSV in slot order with no separator of its own. ImportFromCSV
        /// splits the result back apart on braces, so the round trip works only when each child
        /// exports exactly one {...} group.
        /// </summary>
        public override string ExportToCSV()
        {
            string ret = "";

            CDaysOfWeekBacVal dow = (CDaysOfWeekBacVal)this[iValidDays];
            ret += dow.ExportToCSV();

            CTimeBacVal time = (CTimeBacVal)this[iFromTime];
            ret += time.ExportToCSV();

            time = (CTimeBacVal)this[iToTime];
            ret += time.ExportToCSV();

            CRecipientBacVal recipient = (CRecipientBacVal)this[iRecipient];
            ret += recipient.ExportToCSV();
			
            CUnsignedBacVal uns = (CUnsignedBacVal)this[iProcessIdent];
            ret += uns.ExportToCSV();

            CBoolBacVal ident = (CBoolBacVal)this[iIssueNot];
            ret += ident.ExportToCSV();

            CEventTransitionsBacVal trans = (CEventTransitionsBacVal)this[iTransitions];
            return ret + trans.ExportToCSV();
        }
        
        /// <summary>
        /// Removes every closing brace and splits on opening braces, so seven groups give eight
        /// parts with an empty first one. For example, {a}{b}{c}{d}{e}{f}{g} becomes {a{b{c{d{e{f{g
        /// and splits into "", a, b, ..., g. Each part is re-wrapped in braces and handed to its
        /// child in slot order. Any other part count, such as one from a child value with its own
        /// braces, is ignored and leaves every child unchanged.
        /// </summary>
        public override void ImportFromCSV(string str)
        {
			log.Warn("[CBacVal2.cpp] CDestinationBacVal::ImportFromCSV(String ");
            string[] subStr;
            string sstr = str.Replace("}", "");
            subStr = sstr.Split('{');
            
            if (subStr.Length == 8)
            {
                string str2 = "{" + subStr[1] + "}";
                this.ValidDays.ImportFromCSV(str2);

                str2 = "{" + subStr[2] + "}";
                this.FromTime.ImportFromCSV(str2);

                str2 = "{" + subStr[3] + "}";
                this.ToTime.ImportFromCSV(str2);

                str2 = "{" + subStr[4] + "}";
                this.Recipient.ImportFromCSV(str2);

                str2 = "{" + subStr[5] + "}";
                this.ProcessIdentifier.ImportFromCSV(str2);

                str2 = "{" + subStr[6] + "}";
                this.IssueConfirmedNotifications.ImportFromCSV(str2);

                str2 = "{" + subStr[7] + "}";
                this.Transitions.ImportFromCSV(str2);
            }

        }

        /// <summary>
        /// Produces an n element whose t attribute is this value's type code and whose seven
        /// children are the first node of each child's own XML in slot order, which is the layout
        /// Set(XmlNode) reads. The n element sits in a list element so that a node list can be
        /// returned. If a child serialization throws NullReferenceException, the message goes to
        /// CComm.Msg, the n element is never attached, and the returned list is empty.
        /// </summary>
        public override XmlNodeList XMLSerialize(XmlDocument doc)
        {
            XmlNode ret = doc.CreateElement("list");

            XmlNode node = doc.CreateElement("n");
            XmlAttribute typeAtt = doc.CreateAttribute("t");

            typeAtt.Value = ((int)this.BacStacType).ToString();
            node.Attributes.Append(typeAtt);

            try
            {
                node.AppendChild(ValidDays.XMLSerialize(doc)[0]);
                node.AppendChild(FromTime.XMLSerialize(doc)[0]);
                node.AppendChild(ToTime.XMLSerialize(doc)[0]);
                node.AppendChild(Recipient.XMLSerialize(doc)[0]);
                node.AppendChild(ProcessIdentifier.XMLSerialize(doc)[0]);
                node.AppendChild(IssueConfirmedNotifications.XMLSerialize(doc)[0]);
                node.AppendChild(Transitions.XMLSerialize(doc)[0]);
                ret.AppendChild(node);
            }
            catch (NullReferenceException ex)
            {
                CComm.Msg(this, "NullReferenceException in CDestination->XMLSerialize:\n" + ex.StackTrace);
            }

            return ret.ChildNodes;
        }

        #endregion

        #region C-Tor

        /// <summary>
        /// Init creates the children first, and then assigning PropContents, through the base
        /// class's setter, reads the native record into them.
        /// </summary>
        public unsafe CDestinationBacVal(BACSTAC_PROPERTY_CONTENTS *contents)
            :
            base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_DESTINATION, false, false)
        {
            Init();

            PropContents = contents;
        }

        /// <summary>
        /// Copy constructor; bacVal must be non-null because Set reads its slots.
        /// </summary>
        public CDestinationBacVal(CDestinationBacVal bacVal)
            :
            base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_DESTINATION, true, false)
        {
            Init();
            Set(bacVal);
        }

        public CDestinationBacVal()
            :
            base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_DESTINATION, true, false)
        {
			// Init must run before anything reads the slots.
			log.Warn("[CBacVal2.cpp] CDestinationBacVal::CDestinationBacVal( ");
            Init();
        }

        #endregion

        // static Konstructor
        static CDestinationBacVal()
        {
            // These indices must match the slot numbers passed to AddChildVal in Init and used by
            // the properties.
            iTransitions = 6; // BitString
            iIssueNot = 5; // Boolean
            iProcessIdent = 4; // Unsigned
            iRecipient = 3; // Object
            iToTime = 2; // Time
            iFromTime = 1; // Time
            iValidDays = 0; // BitString


            log = LogManager.GetLogger(typeof(BACnetModel.CDestinationBacVal));
        }
    }
}
