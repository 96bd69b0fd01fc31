/*
 * Models a reference to an object that may also carry a device identifier. It holds the two as
 * child values in fixed slots and converts them to and from three forms: a native
 * tagBACSTAC_DEV_OBJ_REF buffer, XML 'n' elements and a brace-delimited CSV string. Init must run
 * before anything else, because every accessor casts this[slot] to the child type that Init adds.
 * Whether the device slot is valid decides the native presence byte, whether XML gets one child or
 * two, and whether ToString adds a 'device / ' prefix. Each Set overload clears isValid first and
 * sets it again only when its copy or parse succeeds.
 */
using System;
using System.Xml;
using log4net;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics;
using BACnetModel;
using TSPS;

namespace BACnetModel
{
    /// <summary>	
    /// Represents a DeviceObjectReference
    /// May or may not contain a DeviceObjectIdentifier!
    /// </summary>	
    /// <remarks>
    ///     This is not completely unicode clean, and only supports
    ///     32bit platforms. You should only use these for native calls and not
    ///     xplatform.
    /// </remarks>
    [HumanTypeName("DeviceObjReference")]
    public unsafe class CDevObjRefBacVal : CBacVal
    {
        /// <summary>
        /// These are child slot indices. Init registers each child under these numbers and every
        /// accessor reads this[iDeviceID] or this[iObjectID] back, so the two must stay distinct
        /// and match the AddChildVal calls.
        /// </summary>
        static int iDeviceID = 0;
        static int iObjectID = 1;
        static ILog log = LogManager.GetLogger(typeof(CDevObjRefBacVal));

        //---------------------------------------------------------------------------
        protected override void Init()
        {
            log.Warn("[CBacVal2.cpp] CDevObjRefBacVal::Init( ");
            base.Init();
            // Both slots hold object identifiers. The device slot is then forced to the DEVICE
            // object type, flagged optional and marked invalid, so a fresh value means 'object
            // only' until a device id is set.
            AddChildVal(new CObjIdentifierBacVal(), (uint)iDeviceID);
            AddChildVal(new CObjIdentifierBacVal(), (uint)iObjectID);
            ((CObjTypeBacVal)((CObjIdentifierBacVal)this[iDeviceID])[0]).Set(E_OBJS.DEVICE);
            ((CObjIdentifierBacVal)this[iDeviceID]).IsOptional = true;
            ((CObjIdentifierBacVal)this[iDeviceID]).MarkInvalid();	// preset to invalid
        }//----------------------------------------------------------------------------

        /// <summary>
        /// Builds a new contents record whose content points to a separately allocated
        /// tagBACSTAC_DEV_OBJ_REF that WriteToLocation fills. On success the caller owns both
        /// blocks. A failed allocation or write frees whatever was already allocated and returns
        /// null.
        /// </summary>
        public override tagBACSTAC_PROPERTY_CONTENTS* PropContents
        {
            get
            {
                log.Warn("[CBacVal2.cpp] CDevObjRefBacVal::PropContents::get( ");
                tagBACSTAC_PROPERTY_CONTENTS* Contents = null;
                tagBACSTAC_DEV_OBJ_REF* devobjref = null;

                Contents = (tagBACSTAC_PROPERTY_CONTENTS*)TSPS.Memory.@new
                    (sizeof(tagBACSTAC_PROPERTY_CONTENTS));
                if (Contents == null)
                {
                    return (null);
                }

                devobjref = (tagBACSTAC_DEV_OBJ_REF*)TSPS.Memory.@new(sizeof(tagBACSTAC_DEV_OBJ_REF));
                if (devobjref == null)
                {
                    TSPS.Memory.delete(Contents);
                    Contents = null;
                    return (null);
                }

                // The reference block is written before Contents is filled in, so a failed write
                // can release both blocks without leaving a half-built record behind.
                if (!WriteToLocation(devobjref))
                {
                    TSPS.Memory.delete(devobjref);
                    TSPS.Memory.delete(Contents);
                    Contents = null;
                    return (null);
                }

                // The record describes one element of sizeof(tagBACSTAC_DEV_OBJ_REF) bytes, tagged
                // with this value's bacType.
                Contents->datatype = bacType;
                Contents->content = devobjref;
                Contents->length = (uint)sizeof(tagBACSTAC_DEV_OBJ_REF);
                Contents->elements = 1;

                return (Contents);
            }//-------------------------------------------------------------
        }//---------------------------(end of PropContents)----------------

        /// <summary>
        /// Lays the reference out at location. The object identifier goes at the start and a
        /// presence byte at offset 8. The device identifier is written at offset 12 only when it is
        /// valid; otherwise the bytes from offset 12 are left as they were, so readers must check
        /// offset 8 first. Returns false for a null location or a failed child write.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal override bool WriteToLocation(void* location)
        {
            log.Warn("[CBacVal2.cpp] CDevObjRefBacVal::WriteToLocation(void * location");
            if (location == null)
            {
                return (false);
            }

            if (!((CObjIdentifierBacVal)this[iObjectID]).WriteToLocation(location))
            {
                return (false);
            }

            if (((CObjIdentifierBacVal)this[iDeviceID]).IsValid)
            {
                ((sbyte*)location)[8] = 1;
                if (!((CObjIdentifierBacVal)this[iDeviceID]).WriteToLocation
                    (((sbyte*)(location)) + 12))
                {
                    return (false);
                }
            }
            else
            {
                ((sbyte*)location)[8] = 0;
            }

            return (true);
        }//--------------------------(end of WriteToLocation)-----------------

        /// <summary>
        /// The getter returns the live child, so changes made through it alter this reference. The
        /// setter passes value to the existing child's Set rather than storing value itself.
        /// </summary>
        public CObjIdentifierBacVal DeviceId
        {
            [IsOptional(true), ShowValue("DeviceIdentifier")]
            get
            {

                return (CObjIdentifierBacVal)this[iDeviceID];
            }
            set
            {
                this[iDeviceID].Set(value);
            }
        }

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

        //--------------------------------------------------------------------
        public virtual void Set(XmlNode node)
        {
            // Accepts an element with one child (the object id) or two (the device id, then the
            // object id), the shapes XMLSerialize writes. A missing t attribute or a wrong child
            // count throws OblerioXMLDeserializeException, and a non-numeric t makes Int32.Parse
            // throw. In each case isValid stays false because it is only set at the end.
            log.Warn("[CBacVal2.cpp] CDevObjRefBacVal::Set(System::Xml::XmlNode ");
            isValid = false;

            XmlNode currNode;
            XmlAttribute typeAttr;

            //Should be either one or two children, if two the 
            //first should be the device ID
            currNode = node.FirstChild;

            if ((node.ChildNodes.Count >= 1) && (node.ChildNodes.Count <= 2))
            {
                typeAttr = (XmlAttribute)currNode.Attributes.GetNamedItem("t");

                if (typeAttr == null)
                {
                    throw (new OblerioXMLDeserializeException
                        ("Missing type attribute\n" + node.OuterXml));
                }

                // A second child means the first one is the device id. With a single child the
                // device slot is marked invalid, so a device id from an earlier value does not
                // survive.
                if (currNode.NextSibling != null)
                {
                    if (Int32.Parse(typeAttr.Value) != ((int)BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_OBJECT_ID))
                    {
                        throw (new OblerioXMLDeserializeException
                            ("Invalid Type for deviceID:\n" + node.OuterXml));
                    }

                    this.DeviceId.Set(currNode);
                    currNode = currNode.NextSibling;
                }
                else
                {
                    this.DeviceId.MarkInvalid();
                }

                if (Int32.Parse(typeAttr.Value) != ((int)BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_OBJECT_ID))
                {
                    throw (new OblerioXMLDeserializeException
                        ("Invalid Type for objectID:\n" + node.OuterXml));
                }

                this.ObjectId.Set(currNode);

                isValid = true;
            }
            else
            {
                throw (new OblerioXMLDeserializeException
                    ("Invalid number of nodes for " +
                    "DeveObjReference\n" + node.OuterXml));
            }
        }//----------------------(end of set from XmlNode)---------------------

        //--------------------------------------------------------------------
        public virtual void Set(CDevObjRefBacVal devObj)
        {
            // Copies both slots child by child, then takes the overall validity from the source.
            // Copying an invalid reference therefore yields an invalid one, even though its
            // children were copied.
            log.Warn("[CBacVal2.cpp] CDevObjRefBacVal::Set(BACnetModel::CDevObjRefBacVal ");
            isValid = false;

            CObjIdentifierBacVal srcObjVal;
            CObjIdentifierBacVal destObjVal;

            // First set Device ID
            destObjVal = (CObjIdentifierBacVal)this[iDeviceID];
            srcObjVal = (CObjIdentifierBacVal)devObj[iDeviceID];
            destObjVal.Set(srcObjVal);

            // Now set Object ID
            destObjVal = (CObjIdentifierBacVal)this[iObjectID];
            srcObjVal = (CObjIdentifierBacVal)devObj[iObjectID];
            destObjVal.Set(srcObjVal);

            isValid = devObj.IsValid;
        }//----------------(end of Set from CDevObjRefBacVal)-----------------

        internal override void Set(Object val)
        {
            // Dispatches on the exact runtime type. Only CDevObjRefBacVal and XmlElement are
            // handled; a subclass or any other type leaves isValid false and the children
            // unchanged. A null val throws NullReferenceException at GetType.
            log.Warn("[CBacVal2.cpp] CDevObjRefBacVal::Set(System::Object ");
            Type objType = val.GetType();

            isValid = false;
            if (objType == typeof(CDevObjRefBacVal))
            {
                Set((CDevObjRefBacVal)val);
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
            XmlNode returnNode;
            XmlNode valNode;
            XmlAttribute typeAttr;

            // The n element is wrapped in a list element only so that ChildNodes can be returned.
            // The caller gets one node, or an empty list if a NullReferenceException is caught
            // before valNode is attached.
            returnNode = doc.CreateElement("list");

            //Create the node that will contain the objectIdentifier and the
            //type
            valNode = doc.CreateElement("n");
            typeAttr = doc.CreateAttribute("t");
            typeAttr.Value = ((int)this.BacStacType).ToString();
            valNode.Attributes.Append(typeAttr);

            try
            {
                //Only serialize DeviceId if it's valid!
                if (this.DeviceId.IsValid)
                {
                    // Leaving out an invalid device id produces a single child, which Set(XmlNode)
                    // reads back as 'no device id'.
                    valNode.AppendChild(this.DeviceId.XMLSerialize(doc)[0]);
                }

                valNode.AppendChild(this.ObjectId.XMLSerialize(doc)[0]);

                returnNode.AppendChild(valNode);
            }
            catch (NullReferenceException e)
            {
                CComm.Msg(this, "NullReferenceException in "+
                    "CDevObjRefBacVal->XMLSerialize:\n"+e.StackTrace);
            }

            return (returnNode.ChildNodes);
        }//-------------------------(end of XMLSerialize----------------------

        //---------------------------------------------------------------------
        public override String ToString()
        {
            string returnString = "";

            // For example, a valid device id gives 'device text / object text'; otherwise the
            // result is the object identifier's text alone.
            if (((CObjIdentifierBacVal)this[iDeviceID]).IsValid)
            {
                returnString = ((CObjIdentifierBacVal)this[iDeviceID]).ToString() + " / ";
            }
                 
            CObjIdentifierBacVal ObjId = (CObjIdentifierBacVal)this[iObjectID];
            returnString += ObjId.ToString();

            return returnString;
        }//-------------------------------------------------------------------

        #endregion

        #region EXPORT/IMPORT STUFF
        public override string ExportToCSV()
        {
            CObjIdentifierBacVal DevID;
            CObjIdentifierBacVal ObjID;

            // The output is always '{device}{object}', and the device identifier is written
            // whether or not it is valid.
            string returnString = "{";
            DevID = (CObjIdentifierBacVal)this[iDeviceID];
            returnString += DevID.ToString();
            returnString += "}{";

            ObjID = (CObjIdentifierBacVal)this[iObjectID];
            returnString += ObjID.ToString();
            returnString += "}";
            
            return returnString;
        }
        
        public override void ImportFromCSV(string str)
        {
            log.Warn("[CBacVal2.cpp] CDevObjRefBacVal::ImportFromCSV(String ");
            // Example: '{D}{O}' loses its closing braces and becomes '{D{O', which splits on '{'
            // into '', 'D', 'O'. Each piece is wrapped in braces again for the child import. Any
            // other piece count, such as from a brace inside a value, is ignored silently, and
            // isValid is not touched here.
            string[] parts = str.Replace("}", "").Split('{');

            if (parts.Length == 3)
            {
                ((CObjIdentifierBacVal)this[iDeviceID]).ImportFromCSV("{" + parts[1] + "}");
                ((CObjIdentifierBacVal)this[iObjectID]).ImportFromCSV("{" + parts[2] + "}");
            }
        }//ImportFromCSV()
        
        #endregion EXPORT/IMPORT STUFF

        #region Constructors
        //--------------------------------------------------------------------
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
        public CDevObjRefBacVal(tagBACSTAC_PROPERTY_CONTENTS* contents)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_DEV_OBJ_REF, false, false)
        {
            // Init must come first so that the child slots exist before contents is assigned to
            // PropContents.
            Init();
            PropContents = contents;
        }//-------------------------------(end of-ctor)----------------------

        //--------------------------------------------------------------------
        public CDevObjRefBacVal(CDevObjRefBacVal bacVal)
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_DEV_OBJ_REF, true, false)
        {
            Init();
            // Init creates this value's own children and Set then copies values into them, so the
            // copy holds different child objects from bacVal.
            Set(bacVal);
        }//-------------------------------(end of copy-ctor)------------------

        //--------------------------------------------------------------------
        public CDevObjRefBacVal()
            : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_DEV_OBJ_REF, true, false)
        {
            log.Warn("[CBacVal2.cpp] CDevObjRefBacVal::CDevObjRefBacVal( ");
            Init();
        }//-------------------------------(end of ctor)-----------------------
        #endregion
    }//---------------------------(end of CDevObjRefBacVal)-----------------------
}//---------------------------(end of Namespace BACnetModel)--------------
