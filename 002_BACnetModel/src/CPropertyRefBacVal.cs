/*
 * Models a property reference: a property identifier in slot 0 plus an optional unsigned array
 * index in slot 1. It converts to and from the native tagBACSTAC_PROPERTY_REF buffer, XML 'n'
 * elements and a brace-delimited CSV string. The native form has no presence flag; an absent index
 * is written as uint.MaxValue, and the PropContents setter turns that value back into an invalid
 * index, so the absence round-trips. Init must run before any accessor, because they cast
 * this[slot] to the child types it adds. CReadAccessSpecBacVal keeps these as its collection items
 * and writes them 8 bytes apart through WriteToLocation.
 */
using System;
using System.Xml;
using log4net;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;
using TSPS;

namespace BACnetModel
{
    /// <summary>	
    /// Represents a PropertyReference
    /// </summary>	
    /// <seealso cref="BACnet.ServiceLevel.Model.CEnumeratedBacVal">	
    /// </seealso>	
    /// <remarks>
    ///     This is not completely unicode clean, and only supports
    ///     32bit platforms. You should only use these for native calls and not
    ///     xplatform.
    /// </remarks>
    [HumanTypeName("PropertyRefBacVal")]
    public unsafe class CPropertyRefBacVal : CBacVal
    {
        /// <summary>
        /// These are child slot indices, registered in Init and read back by every accessor.
        /// </summary>
        static int iPropId = 0;
        static int iIndex = 1;
        static ILog log = LogManager.GetLogger(typeof(CPropertyRefBacVal));

        //---------------------------------------------------------------------------
        protected override void Init()
        {
            log.Warn("[CBacVal2.cpp] CPropertyRefBacVal::Init( ");
            base.Init();
            // The index child starts at uint.MaxValue, the same value the native form uses for 'no
            // index'. It is also flagged optional and invalid, so a new reference carries only a
            // property identifier.
            AddChildVal(new CPropIdentifierBacVal(85), (uint)iPropId);
            AddChildVal(new CUnsignedBacVal(uint.MaxValue), (uint)iIndex);
            ((CUnsignedBacVal)this[iIndex]).IsOptional = true;
            ((CUnsignedBacVal)this[iIndex]).MarkInvalid();
            
        }//----------------------------------------------------------------------------

        /// <summary>
        /// Allocates both blocks first and then checks them. Whichever allocation succeeded is
        /// freed if the other one failed or WriteToLocation fails, so null comes back without a
        /// leak. On success the caller owns the contents record and the tagBACSTAC_PROPERTY_REF it
        /// points to.
        /// </summary>
        public override tagBACSTAC_PROPERTY_CONTENTS* PropContents
        {
            get
            {
                log.Warn("[CBacVal2.cpp] CPropertyRefBacVal::PropContents::get( ");
                tagBACSTAC_PROPERTY_CONTENTS* Contents =
                    (tagBACSTAC_PROPERTY_CONTENTS*)TSPS.Memory.@new
                    (sizeof(tagBACSTAC_PROPERTY_CONTENTS));

                tagBACSTAC_PROPERTY_REF* devobjref =
                    (tagBACSTAC_PROPERTY_REF*)TSPS.Memory.@new(sizeof(tagBACSTAC_PROPERTY_REF));

                if (Contents != null)
                {
                    if (devobjref != null)
                    {
                        if (!WriteToLocation(devobjref))
                        {
                            TSPS.Memory.delete(devobjref);
                            TSPS.Memory.delete(Contents);
                            return null;
                        }

                        Contents->datatype = bacType;
                        Contents->content = devobjref;
                        Contents->length = (uint)sizeof(tagBACSTAC_PROPERTY_REF);
                        Contents->elements = 1;

                        return Contents;
                    }
                    // Execution reaches this point only when the reference block could not be
                    // allocated.
                    TSPS.Memory.delete(Contents);
                }
                else
                {
                    // Contents failed to allocate, so only the reference block may need to be
                    // released.
                    if (devobjref != null)
                    {
                        TSPS.Memory.delete(devobjref);
                    }
                }

                return (null);
            }//-------------------------------------------------------------
            // Accepts only a non-null record tagged PROP_REF whose content is not null. Anything
            // else leaves isValid false and the children as they were.
            internal set
            {
                log.Warn("[CBacVal2.cpp] CPropertyRefBacVal::PropContents::set(BACSTAC_PROPERTY_CONTENTS * cont");
                isValid = false;

                if ((null != value) &&
                    ((int)BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_PROP_REF == (int)value->datatype) &&
                    (null != value->content))
                {
                    tagBACSTAC_PROPERTY_REF* pref;
                    pref = (tagBACSTAC_PROPERTY_REF*)value->content;
                    ((CPropIdentifierBacVal)this[iPropId]).Set((int)pref->propId);

                    // Example: an index of 3 is stored as 3 and becomes valid, while uint.MaxValue
                    // marks the index invalid, the reverse of what WriteToLocation writes.
                    if (pref->index != uint.MaxValue)
                    {
                        Index.Set(pref->index);
                    }
                    else
                    {
                        Index.MarkInvalid();
                    }
                    isValid = true;
                }
                return;
            }//-------(end of set)----------------------------------------------
        }//---------------------------(end of BACSTAC_PROPERTYCONTENTS)----------------

        /// <summary>
        /// Writes the property identifier through the enumerated child's WriteToLocation at offset
        /// 0, and the index as the second uint of the record at offset 4. Returns false on a null
        /// location or a failed child write.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal override bool WriteToLocation(void* location)
        {
            log.Warn("[CBacVal2.cpp] CPropertyRefBacVal::WriteToLocation(void * location");
            if (location == null)
            {
                return (false);
            }

            //Now set the values of the propertyIdentifier
            if (!((CEnumeratedBacVal)this[iPropId]).WriteToLocation(location))
            {
                return (false);
            }

            // An invalid index is still written, as uint.MaxValue, so both fields of the record
            // are always set.
            if (((CUnsignedBacVal)this[iIndex]).IsValid)
            {
                if (!((CUnsignedBacVal)this[iIndex]).WriteToLocation(((uint*)(location)) + 1))
                {
                    return (false);
                }
            }
            else
            {
                ((uint*)location)[1] = uint.MaxValue;
            }

            return (true);
        }//--------------------------(end of WriteToLocation)-----------------

        public CPropIdentifierBacVal PropId
        {
            [ShowValue("PropertyIdentifier")]
            get
            {
                return (CPropIdentifierBacVal)this[iPropId];
            }
            set
            {
                this[iPropId].Set(value);
            }
        }

        /// <summary>
        /// The index is optional. An invalid index is left out of XML and ToString and becomes
        /// uint.MaxValue in the native form, but CSV export still writes its text.
        /// </summary>
        public CUnsignedBacVal Index
        {
            [ShowValue("Index"), IsOptional (true)]
            get
            {
                return (CUnsignedBacVal)this[iIndex];
            }
            set
            {
                this[iIndex].Set(value);
            }
        }

        //--------------------------------------------------------------------
        public void Set(CPropertyRefBacVal @ref)
        {
            // bOptional is always true, so the test below only checks whether the source index is
            // valid.
            bool bOptional = true;

            log.Warn("[CBacVal2.cpp] CPropertyRefBacVal::Set(CPropertyRefBacVal ");
            isValid = false;

            CUnsignedBacVal srcIndexVal;
            CPropIdentifierBacVal srcPropVal;

            // First set PROP ID
            srcPropVal = (CPropIdentifierBacVal)@ref[iPropId];
            ((CPropIdentifierBacVal)this[iPropId]).Set(srcPropVal);

            // Now set the index (if the source PropRef has it)
            if (((CUnsignedBacVal)@ref[iIndex]).IsValid == bOptional)
            {
                srcIndexVal = (CUnsignedBacVal)@ref[iIndex];
                ((CUnsignedBacVal)this[iIndex]).Set(srcIndexVal);
            }
            else
            {
                ((CUnsignedBacVal)this[iIndex]).MarkInvalid();
            }

            // Validity is taken from the source after both children are copied, so an invalid
            // source produces an invalid copy.
            IsValid = @ref.IsValid;
        }//----------------(end of Set from CPropertyRefBacVal)-----------------

        /// <summary>
        /// Expects one or two children. The first must have t equal to the ENUMERATED data type and
        /// becomes the property id; an optional second child becomes the index. With one child the
        /// index is marked invalid, so an old index is not kept. A bad count or a missing or wrong
        /// t throws OblerioXMLDeserializeException while isValid is still false.
        /// </summary>
        public virtual void Set(XmlNode node)
        {
            log.Warn("[CBacVal2.cpp] CPropertyRefBacVal::Set(System::Xml::XmlNode ");
            isValid = false;

            XmlNode currNode;
            XmlAttribute typeAttr;

            //Should be either one or two children, the first one
            //is the property ID, the optional second one the index
            currNode = node.FirstChild;

            if ((node.ChildNodes.Count >= 1) && (node.ChildNodes.Count <= 2))
            {
                typeAttr = (XmlAttribute)currNode.Attributes.GetNamedItem("t");

                if (typeAttr == null)
                {
                    throw (new OblerioXMLDeserializeException
                        ("Missing type attribute\n" + node.OuterXml));
                }

                if (Int32.Parse(typeAttr.Value) != ((int)BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED))
                {
                    throw (new OblerioXMLDeserializeException
                        ("Invalid Type for propID:\n" + node.OuterXml));
                }

                this.PropId.Set(currNode);
                currNode = currNode.NextSibling;

                if (currNode != null)
                {
                    this.Index.Set(currNode);
                }
                else
                {
                    this.Index.MarkInvalid();
                }

                isValid = true;
            }
            else
            {
                throw (new OblerioXMLDeserializeException
                    ("Invalid number of nodes for " +
                    "PropertyRefBacVal\n" + node.OuterXml));
            }
        }//----------------------(end of set from XmlNode)---------------------

        /// <summary>
        /// Dispatches on the exact runtime type. Other types, including subclasses, leave isValid
        /// false, and a null val throws NullReferenceException at GetType.
        /// </summary>
        internal override void Set(Object val)
        {
            log.Warn("[CBacVal2.cpp] CPropertyRefBacVal::Set(System::Object ");
            Type objType = val.GetType();

            // Unlike the sibling classes, this forces the value valid after the XmlElement
            // branch, whatever the inner Set left behind.
            isValid = false;
            if (objType == typeof(CPropertyRefBacVal))
            {
                Set((CPropertyRefBacVal)val);
                isValid = ((CPropertyRefBacVal)val).IsValid;
            }
            else if (objType == typeof(XmlElement))
            {
                Set((XmlNode)val);
                isValid = true;
            }
        }//----------------(end of Set(System::Object--------------------------

        #region XML Serializing Methods

        //=============================================================
        // Method: XMLSerialize
        // 
        // Description: each class will generate XmlNodes which need to be
        //              added to the doc TEquipment.dll 
        //=============================================================
        public override XmlNodeList XMLSerialize(XmlDocument doc)
        {
            XmlNode returnNode;
            XmlNode valNode;
            XmlAttribute typeAttr;

            // Produces <n t=type> holding the property id node and, when valid, the index node,
            // which is the shape Set(XmlNode) reads back. The list wrapper exists only so
            // ChildNodes can be returned, and the list is empty if a NullReferenceException was
            // caught.
            returnNode = doc.CreateElement("list");

            //Create the node that will contain the propertyIdentifier and the
            //type
            valNode = doc.CreateElement("n");
            typeAttr = doc.CreateAttribute("t");
            typeAttr.Value = ((int)this.BacStacType).ToString();
            valNode.Attributes.Append(typeAttr);

            try
            {
                valNode.AppendChild(this.PropId.XMLSerialize(doc)[0]);

                //Only serialize index if it is valid
                if (this.Index.IsValid)
                {
                    valNode.AppendChild(this.Index.XMLSerialize(doc)[0]);
                }

                returnNode.AppendChild(valNode);
            }
            catch (NullReferenceException e)
            {
                CComm.Msg(this, "NullReferenceException in "+
                    "CPropertyRefBacVal->XMLSerialize:\n"+e.StackTrace);
            }

            return (returnNode.ChildNodes);
        }//-------------------------(end of XMLSerialize----------------------

        //---------------------------------------------------------------------
        public override String ToString()
        {
            // Example: with index 2 the text is 'property text / 2'. Without a valid index only
            // the property identifier's text is returned.
            if (((CUnsignedBacVal)this[iIndex]).IsValid)
            {
                CUnsignedBacVal index = (CUnsignedBacVal)this[iIndex];
                return (((CPropIdentifierBacVal)this[iPropId]).ToString() + " / " + index.ToString());
            }
            return (((CPropIdentifierBacVal)this[iPropId]).ToString());
        }//-------------------------------------------------------------------

        #endregion

        #region EXPORT/IMPORT STUFF
        public override string ExportToCSV()
        {
            CPropIdentifierBacVal propId;
            CUnsignedBacVal index;

            // The output is always '{property}{index}', and an invalid index is still written
            // using its ToString text.
            string returnString = "{";
            propId = (CPropIdentifierBacVal)this[iPropId];
            returnString += propId.ToString();
            returnString += "}{";

            index = (CUnsignedBacVal)this[iIndex];
            returnString += index.ToString();
            returnString += "}";
            
            return returnString;
        }//ExportToCSV()
        
        public override void ImportFromCSV(string str)
        {
            log.Warn("[CBacVal2.cpp] CPropertyRefBacVal::ImportFromCSV(String ");
            // Example: '{P}{I}' becomes '{P{I' and splits into '', 'P', 'I'. Both pieces are
            // wrapped in braces again and passed to the children. Other piece counts are ignored,
            // and isValid is not changed here.
            string[] parts = str.Replace("}", "").Split('{');

            if (parts.Length == 3)
            {
                ((CPropIdentifierBacVal)this[iPropId]).ImportFromCSV("{" + parts[1] + "}");
                ((CUnsignedBacVal)this[iIndex]).ImportFromCSV("{" + parts[2] + "}");
            }
        }//ImportFromCSV()
        
        #endregion EXPORT/IMPORT STUFF

        #region CONSTRUCTORS
        //--------------------------------------------------------------------
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
        public CPropertyRefBacVal(tagBACSTAC_PROPERTY_CONTENTS* contents)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_PROP_REF, true, false)
        {
            // Init creates the slots that the PropContents setter then fills. If contents is null
            // or not a PROP_REF record, the value stays invalid and keeps the Init defaults.
            Init();
            PropContents = contents;
        }//-------------------------------(end of-ctor)----------------------

        //--------------------------------------------------------------------
        public CPropertyRefBacVal(CPropertyRefBacVal bacVal) : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_PROP_REF, true, false)
        {
            // Init gives this value its own children, and Set then copies the property id, the
            // index and the validity from bacVal.
            Init();
            Set(bacVal);
        }//-------------------------------(end of copy-ctor)------------------

        //--------------------------------------------------------------------
        public CPropertyRefBacVal()
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_PROP_REF, true, false)
        {
            Init();
        }//-------------------------------(end of ctor)-----------------------
        #endregion
    }//---------------------------(end of CPropertyRefBacVal)-----------------------
}//---------------------------(end of Namespace BACnetModel)--------------
