/*
 * Models a read access specification: an object identifier in slot 0 and a collection of
 * CPropertyRefBacVal items in slot 1. It converts to and from the native
 * tagBACSTAC_READ_ACCESS_SPEC layout, XML and a brace-delimited CSV string. The PropContents
 * getter allocates a contents record and the spec, and WriteToLocation allocates an items array of
 * 8-byte property references inside the spec. FreePropContents releases these blocks innermost
 * first. Each item writes itself through CPropertyRefBacVal.WriteToLocation, so the 8-byte stride
 * depends on that layout. Init must run before the accessors, which cast this[slot] to the types
 * it adds.
 */
using System;
using System.Xml;
using log4net;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;
using BACnetModel;
using TSPS;

namespace BACnetModel
{
    /// <summary>	
    /// Represents a ReadAccessSpecification
    /// 
    /// PROPRIETARY NOTE: This class does NOT yet support proprietary property
    /// references in the PropertyReferences collection
    /// </summary>	
    /// <seealso cref="BACnet.ServiceLevel.Model.CEnumeratedBacVal">	
    /// </seealso>	
    /// <remarks>
    ///     This is not completely unicode clean, and only supports
    ///     32bit platforms. You should only use these for native calls and not
    ///     xplatform.
    /// </remarks>
    [HumanTypeName("ReadAccessSpec")]
    public unsafe class CReadAccessSpecBacVal : CBacVal
    {
        /// <summary>
        /// These are child slot indices, registered in Init and read back by every accessor.
        /// </summary>
        static int iObjectID = 0;
        static int iItems = 1;
        static ILog log = LogManager.GetLogger(typeof(CReadAccessSpecBacVal));

        #region PROPERTIES

        /// <summary>
        /// Allocates the contents record and the spec, then lets WriteToLocation fill the spec and
        /// allocate its items array. If the write fails, the spec and the record are freed and null
        /// is returned; WriteToLocation has already freed the items array when one of the items
        /// failed. FreePropContents releases all three blocks of a successful result.
        /// </summary>
        public override tagBACSTAC_PROPERTY_CONTENTS* PropContents
        {
            get
            {
                log.Warn("[CBacVal2.cpp] CReadAccessSpecBacVal::PropContents::get( ");
                tagBACSTAC_PROPERTY_CONTENTS* Contents = null;
                tagBACSTAC_READ_ACCESS_SPEC* accessSpec = null;

                Contents = (tagBACSTAC_PROPERTY_CONTENTS*)TSPS.Memory.@new
                    (sizeof(tagBACSTAC_PROPERTY_CONTENTS));

                if (Contents == null)
                {
                    return null;
                }

                accessSpec = (tagBACSTAC_READ_ACCESS_SPEC*)TSPS.Memory.@new(sizeof(tagBACSTAC_READ_ACCESS_SPEC));

                if (accessSpec == null)
                {
                    TSPS.Memory.delete(Contents);
                    return null;
                }

                if (!WriteToLocation(accessSpec))
                {
                    TSPS.Memory.delete(accessSpec);
                    TSPS.Memory.delete(Contents);
                    return null;
                }

                Contents->datatype = bacType;
                Contents->content = accessSpec;
                Contents->length = (uint)sizeof(tagBACSTAC_READ_ACCESS_SPEC);
                Contents->elements = 1;

                return Contents;
            }//-------------------------------------------------------------
        }//---------------------------(end of BACSTAC_PROPERTYCONTENTS)----------------

        /// <summary>
        /// Returns false and frees nothing for a null pointer or a record not tagged
        /// READ_ACCESS_SPEC. Otherwise it frees the items array when numItems is non-zero, then the
        /// spec when elements is non-zero, and finally the record itself.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool FreePropContents(tagBACSTAC_PROPERTY_CONTENTS* cont)
        {
            log.Warn("[CBacVal2.cpp] CReadAccessSpecBacVal::FreePropContents(BACSTAC_PROPERTY_CONTENTS * cont");
            //Guards, can't free a nulls
            if (cont == null)
            {
                return false;
            }

            //Who knows what this attempted to free if it wasn't this type
            if ((int)cont->datatype != (int)BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_READ_ACCESS_SPEC)
            {
                return false;
            }

            //Now do the deallocations that we needed for this guy
            if (cont->elements != 0)
            {
                tagBACSTAC_READ_ACCESS_SPEC* accessSpec =
                    (tagBACSTAC_READ_ACCESS_SPEC*)(cont->content);
                if (accessSpec->numItems != 0)
                {
                    // Deallocate the reference array
                    TSPS.Memory.delete(accessSpec->items);
                }

                TSPS.Memory.delete(accessSpec);
            }

            TSPS.Memory.delete(cont);
            return true;
        }//--------------------------(end of FreePropContents)---------------------------

        /// <summary>
        /// Writes the object identifier at the start of location, then numItems and a newly
        /// allocated items array. That array belongs to the written spec and is released through
        /// FreePropContents.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal override bool WriteToLocation(void* location)
        {
            log.Warn("[CBacVal2.cpp] CReadAccessSpecBacVal::WriteToLocation(void * location");
            if (location == null)
            {
                return (false);
            }

            //set objectID first
            ((CObjIdentifierBacVal)this[iObjectID]).WriteToLocation(location);

            uint i;
            void* buffer;
          
            // First set the number of items
            int numItems = ((CCollectionBacVal)this[iItems]).Size;
            ((tagBACSTAC_READ_ACCESS_SPEC*)location)->numItems = numItems;

            // Now allocate an array to hold the property references
            // 8 = sizeof (tagBACSTAC_PROPERTY_REF)
            uint size = uint.MaxValue;
            // Keeps the multiplication from overflowing. For example, 3 items give 24 bytes. A
            // count above uint.MaxValue / 8, or a negative Size that becomes huge once cast to
            // uint, leaves size at uint.MaxValue.
            if ((uint)numItems <= (uint.MaxValue / 8))
            {
                size = ((uint)numItems) * 8;
            }

            // items is stored before the null check, so after a failed allocation the spec holds a
            // null items pointer.
            buffer = TSPS.Memory.@new(size);
            ((tagBACSTAC_READ_ACCESS_SPEC*)location)->items = buffer;
            if (buffer == null)
            {
                return (false);
            }

            // Now for each item in the collection create the location for it
            for (i = 0; i < ((tagBACSTAC_READ_ACCESS_SPEC*)location)->numItems; i++)
            {
                // Item i is written at byte offset i * 8 of the array; for example, item 2 goes at
                // offset 16. The first item that fails frees the whole array and returns false.
                if (!((CCollectionBacVal)this[iItems])[(int)i].WriteToLocation(
                    (byte*)((tagBACSTAC_READ_ACCESS_SPEC*)location)->items + (i * 8)))
                {
                    TSPS.Memory.delete(((tagBACSTAC_READ_ACCESS_SPEC*)location)->items);
                    return (false);
                }
            }

            return (true);
        }//--------------------------(end of WriteToLocation)-----------------

        #endregion PROPERTIES

        public CObjIdentifierBacVal ObjectId
        {
            [ShowValue("ObjectIdentifier")]
            get
            {
                return (CObjIdentifierBacVal)this[iObjectID];
            }
            set
            {
                this[iObjectID].Set(value);
            }
        }

        /// <summary>
        /// The getter returns the live collection, so adding to it changes this spec directly,
        /// which is how Set(XmlNode) fills it.
        /// </summary>
        public CCollectionBacVal ReadItems
        {
            [ShowValue("readItems")]
            get
            {
                return (CCollectionBacVal)this[iItems];
            }
            set
            {
                this[iItems].Set(value);
            }
        }


        //--------------------------------------------------------------------
        protected override void Init()
        {
            log.Warn("[CBacVal2.cpp] CReadAccessSpecBacVal::Init( ");
            base.Init();
            AddChildVal(new CObjIdentifierBacVal(), (uint)iObjectID);
            // The collection is created for CPropertyRefBacVal elements, the type that
            // WriteToLocation and Set(XmlNode) rely on.
            AddChildVal(new CCollectionBacVal(typeof(CPropertyRefBacVal), false), (uint)iItems);
        }//----------------------------------------------------------------------------

        //--------------------------------------------------------------------
        public void Set(CReadAccessSpecBacVal spec)
        {
            // Copies the object id and the collection into the existing children, then takes
            // validity from the source spec.
            log.Warn("[CBacVal2.cpp] CReadAccessSpecBacVal::Set(CReadAccessSpecBacVal ");
            isValid = false;

            CObjIdentifierBacVal srcObjIdVal, destObjIdVal;
            CCollectionBacVal srcCollVal, destCollVal;

            // First set object ID
            destObjIdVal = (CObjIdentifierBacVal)this[iObjectID];
            srcObjIdVal = (CObjIdentifierBacVal)spec[iObjectID];
            destObjIdVal.Set(srcObjIdVal);

            // Now set the property references set
            destCollVal = (CCollectionBacVal)this[iItems];
            srcCollVal = (CCollectionBacVal)spec[iItems];
            destCollVal.Set(srcCollVal);

            isValid = spec.IsValid;
        }//----------------(end of Set from CReadAccessSpecBacVal)-----------------

        /// <summary>
        /// Reads the first child as the object identifier, requiring t equal to the OBJECT_ID data
        /// type, and adds every later sibling to ReadItems as a parsed CPropertyRefBacVal. The
        /// collection is not cleared first, so parsing into a non-empty spec appends to its items.
        /// A missing or wrong t throws OblerioXMLDeserializeException, and an item's own parse
        /// error propagates. isValid is set only after every item has been added.
        /// </summary>
        public virtual void Set(XmlNode node)
        {
            log.Warn("[CBacVal2.cpp] CReadAccessSpecBacVal::Set(System::Xml::XmlNode ");
            isValid = false;

            //Should be at least one child that is the ObjID, then some number of 
            //property references
            XmlNode currNode = node.FirstChild;
            XmlAttribute typeAttr;
            CPropertyRefBacVal pr;

            //First should be the object ID
            typeAttr = (XmlAttribute)currNode.Attributes.GetNamedItem("t");

            if (typeAttr == null)
            {
                throw (new OblerioXMLDeserializeException
                    ("Missing type attribute\n" + node.OuterXml));
            }

            if (Int32.Parse(typeAttr.Value) != ((int)BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_OBJECT_ID))
            {
                throw (new OblerioXMLDeserializeException
                    ("Invalid Type for deviceID:\n" + node.OuterXml));
            }

            //Now that we know it's an objectID, set it
            this.ObjectId.Set(currNode);
            currNode = currNode.NextSibling;

            if (currNode != null)
            {
                // Each item is fully parsed before Add, so an item that throws is never added, but
                // items added before it stay in the collection.
                do
                {
                    pr = new CPropertyRefBacVal();
                    pr.Set(currNode);
                    this.ReadItems.Add(pr);
                    currNode = currNode.NextSibling;

                } while (currNode != null);
            }

            isValid = true;
        }//----------------------(end of set from XmlNode)---------------------

        /// <summary>
        /// Dispatches on the exact runtime type. Other types leave isValid false, and a null val
        /// throws NullReferenceException at GetType.
        /// </summary>
        internal override void Set(Object val)
        {
            log.Warn("[CBacVal2.cpp] CReadAccessSpecBacVal::Set(System::Object ");
            Type objType = val.GetType();

            isValid = false;

            if (objType == typeof(CReadAccessSpecBacVal))
            {
                Set((CReadAccessSpecBacVal)val);
            }
            else if (objType == typeof(XmlElement))
            {
                Set((XmlNode)val);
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
            XmlNodeList returnNodes;
            XmlNode returnNode;
            XmlNode valNode;
            XmlAttribute typeAttr;

            // Produces <n t=type> containing the object id node followed by one node per item,
            // matching what Set(XmlNode) reads.
            returnNode = doc.CreateElement("list");

            //Create the node that will contain the objectIdentifier and the
            //type
            valNode = doc.CreateElement("n");
            typeAttr = doc.CreateAttribute("t");
            typeAttr.Value = ((int)this.BacStacType).ToString();
            valNode.Attributes.Append(typeAttr);

            try
            {
                valNode.AppendChild(this.ObjectId.XMLSerialize(doc)[0]);

                returnNodes = this.ReadItems.XMLSerialize(doc);

                int count = returnNodes.Count;
                for (int i = 0; i < count; i++)
                {
                    // The loop reads index 0 each time with count fixed beforehand. When the list
                    // is a live child list, as the XMLSerialize methods here return, each
                    // AppendChild moves that node out of the list, so the next node moves to index
                    // 0.
                    XmlNode tmpNode = returnNodes[0];

                    if (tmpNode != null)
                    {
                        valNode.AppendChild(tmpNode);
                    }
                }

                returnNode.AppendChild(valNode);
            }
            catch (NullReferenceException e)
            {
                CComm.Msg(this, "NullReferenceException in "+
                    "CReadAccessSpecBacVal->XMLSerialize:\n"+e.StackTrace);
            }

            return (returnNode.ChildNodes);
        }//-------------------------(end of XMLSerialize----------------------

        //---------------------------------------------------------------------
        public override String ToString()
        {
            CCollectionBacVal items = (CCollectionBacVal)this[iItems];
            // Example: an object id with three items gives 'object id text / 3'; the items'
            // contents are not shown.
            return (((CObjIdentifierBacVal)this[iObjectID]).ToString() + " / " + items.Size);
        }//-------------------------------------------------------------------

        #endregion

        #region EXPORT/IMPORT STUFF
        public override string ExportToCSV()
        {
            CObjIdentifierBacVal objId;
            CCollectionBacVal children;

            // The output is '{objectid}' followed by whatever the collection's own ExportToCSV
            // produces. The object id is written with Get() here, not ToString.
            string returnString = "{";
            objId = (CObjIdentifierBacVal)this[iObjectID];
            returnString += objId.Get();
            returnString += "}";

            children = (CCollectionBacVal)this[iItems];
            returnString += children.ExportToCSV();
                        
            return returnString;
        }
        
        public override void ImportFromCSV(string str)
        {
            log.Warn("[CBacVal2.cpp] CReadAccessSpecBacVal::ImportFromCSV(String ");
            // Example: '{O}{P1}{I1}' becomes '{O{P1{I1' and splits into '', 'O', 'P1', 'I1'. Piece
            // 1 goes to the object id, and pieces 2 onward are wrapped in braces again as
            // '{P1}{I1}' for the collection. A string with no '{' gives one piece and changes
            // nothing.
            string[] parts = str.Replace("}", "").Split('{');

            if (parts.Length >= 2)
            {
                ((CObjIdentifierBacVal)this[iObjectID]).ImportFromCSV("{" + parts[1] + "}");

                // The remaining parts are the property references
                string items = "";
                for (int i = 2; i < parts.Length; i++)
                {
                    items += "{";
                    items += parts[i];
                    items += "}";
                }

                ((CCollectionBacVal)this[iItems]).ImportFromCSV(items);
            }
        }//ImportFromCSV()
        
        #endregion//EXPORT/IMPORT STUFF

        #region CONSTRUCTORS
        //--------------------------------------------------------------------
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
        public unsafe CReadAccessSpecBacVal(tagBACSTAC_PROPERTY_CONTENTS* contents)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_READ_ACCESS_SPEC, true, false)
        {
            Init();
            PropContents = contents;
        }//-------------------------------(end of-ctor)----------------------

        //--------------------------------------------------------------------
        public CReadAccessSpecBacVal(CReadAccessSpecBacVal bacVal)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_READ_ACCESS_SPEC, true, false)
        {
            Init();
            // Init gives the new spec its own collection object, and Set then copies bacVal's
            // object id, items and validity into it.
            Set(bacVal);
        }//-------------------------------(end of copy-ctor)------------------

        //--------------------------------------------------------------------
        public CReadAccessSpecBacVal()
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_READ_ACCESS_SPEC, true, false)
        {
            log.Warn("[CBacVal2.cpp] CReadAccessSpecBacVal::CReadAccessSpecBacVal( ");
            Init();
        }//-------------------------------(end of ctor)-----------------------
        #endregion
    }//---------------------------(end of CReadAccessSpecBacVal)-----------------------
}//---------------------------(end of Namespace BACnetModel)--------------
