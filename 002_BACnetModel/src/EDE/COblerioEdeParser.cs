/*
 * Turns the rows of a parsed EDE document into a list of configured BACnet devices. CreateDevices
 * walks the rows in order and starts a new device whenever the device instance number changes.
 * Each row becomes an override object, a SymXml-linked object or a native terminal I/O entry,
 * depending on its vendor-specific address and object type. Per-device state (the override device,
 * the SymXml device, the native object map and the terminal I/O set) is built up while rows are
 * read. FinishCurrentDevice merges that state into one CConfigBacDev and resets it before the next
 * group. Terminal definitions come from a CSV file next to the executing assembly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml.Schema;
using System.Diagnostics;
using log4net;
using BACnetModel;
using BACnetModel.SymXml;
using BACnetModel.Terminal;

namespace BACnetModel.EDE
{
    /// <summary>
    /// Builds CConfigBacDev instances from the rows in m_doc. CreateDevices is the entry point and
    /// must run before any per-device field is used.
    /// </summary>
    public class COblerioEdeParser : CEDEParser
    {
        /// <summary>
        /// Every private step writes a warning-level entry here on entry.
        /// </summary>
        static private ILog log = LogManager.GetLogger(typeof(COblerioEdeParser));
        /// <summary>
        /// The leading backslash lets the name be appended directly to a directory path without a
        /// trailing separator.
        /// </summary>
        static string TERMINAL_FILE_NAME = "\\terminal.csv";

        /// <summary>
        /// Collects override objects for the current device; it is created lazily by
        /// CreateOverrideObject and set back to null by FinishCurrentDevice.
        /// </summary>
        private CConfigBacDev     m_ovrDevice;
        /// <summary>
        /// Is loaded from the SymXml file on the first SymXml row of a device, and is cleared when
        /// the device is finished.
        /// </summary>
        private CConfigBacDev     m_symXmlDevice;
        /// <summary>
        /// If this is null or empty, any row that needs a SymXml symbol throws.
        /// </summary>
        private string            m_symXmlFilePath;
        private List<CConfigBacDev> m_deviceList;
        /// <summary>
        /// Is loaded once per CreateDevices call; while it is null, no terminal I/O set is created
        /// and native rows are ignored.
        /// </summary>
        private CTermDefDB          m_termDefDB;
        /// <summary>
        /// Holds the terminal I/O channels of the current device; it is recreated from m_termDefDB
        /// after each device is finished.
        /// </summary>
        private CTermIOSet          m_termIOSet;
        /// <summary>
        /// Maps a vendor-specific address to its native EDE row for the current device, so
        /// CreateNativeDevice can match terminal I/O entries to rows.
        /// </summary>
        private Dictionary<string, CEDEObject>  m_nativeObjects;
        /// <summary>
        /// Is set to 0 in CreateDevices and passed to every string value created here.
        /// </summary>
        private int m_encoding;

        /// <summary>
        /// Keeps the SymXml path so rows with a non-native vendor-specific address can be resolved
        /// against that symbol file.
        /// </summary>
        public COblerioEdeParser(string symXmlFilePath)
        {
            m_termDefDB = null;
            m_termIOSet = null;
            m_symXmlFilePath = symXmlFilePath;
        }

        /// <summary>
        /// Without a SymXml path, only override and native rows can be processed; a SymXml row
        /// throws OblerioAppException.
        /// </summary>
        public COblerioEdeParser()
        {
            m_termDefDB = null;
            m_termIOSet = null;
            m_symXmlFilePath = null;
        }

        /// <summary>
        /// Groups rows by DeviceInstNr and returns one merged device per group. The rows of one
        /// device must be contiguous: a device number that shows up again later starts a separate
        /// device entry. On an empty document the list comes back empty.
        /// </summary>
        public List<CConfigBacDev> CreateDevices()
        {
            // Using MaxValue as a sentinel makes the first row differ from it. That first row
            // calls FinishCurrentDevice while m_ovrDevice is still null, which allocates
            // m_nativeObjects and the terminal I/O set.
            UInt32 currentDevice = System.UInt32.MaxValue;
            string current_device_name = "";
            m_encoding = 0;

            // CodeBase is a URI; its local path gives the application directory on every system.
            string xmlpath = Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath);

            // The terminal definitions are read from terminal.csv in the directory of the
            // executing assembly.
            m_termDefDB = CTermDefParser.Parse(xmlpath + TERMINAL_FILE_NAME);
            
            m_deviceList = new List<CConfigBacDev>();

            foreach (CEDEObject obj in m_doc.Objects) 
            {
                // For a device change from 5 to 6, for example, device 5 is finished with its name
                // before device 6's rows are processed.
                if (currentDevice != obj.DeviceInstNr) 
                {
                    // The name passed is the KeyName of the last DEVICE row seen so far.
                    FinishCurrentDevice(current_device_name);
                    currentDevice = obj.DeviceInstNr;
                    
                }
                if (obj.ObjectType == E_OBJS.DEVICE)
                {
                    current_device_name = obj.KeyName;
                }

                // Every row of the group is handled here, the DEVICE row included.
                CreateObject(obj);
            }
            // Flushes the last group, because no further device change triggers it.
            FinishCurrentDevice(current_device_name);
            return m_deviceList;
        }

        /// <summary>
        /// Returns the file name with its leading backslash, the same string that is appended to
        /// the assembly directory.
        /// </summary>
        public String TerminalFile
        {
            get
            {
                return TERMINAL_FILE_NAME;
            }
        }


        /// <summary>
        /// Chooses how a row is built. Rows with an empty vendor-specific address become plain
        /// override objects. Native types are kept for terminal linking when the device is
        /// finished. All other rows must name a SymXml symbol.
        /// </summary>
        protected void CreateObject(CEDEObject obj)
        {
            log.Warn("[COblerioEdeParser.cpp] COblerioEdeParser::CreateObject(CEDEObject ");
            if (String.IsNullOrEmpty(obj.VendorSpecificAddress))
            { // Create an override object
                CreateOverrideObject(obj);
            }
            else if (BMTools.IsNative(obj.ObjectType))
            { // Create a native object
                CreateNativeObject(obj);
            }
            else
            { // Create a SymXml object
                CreateSymXmlObject(obj, false);
            }
        }

        /// <summary>
        /// Builds one override object from an EDE row and adds it to m_ovrDevice. An unsupported
        /// object type is reported and skipped, so the row's CreatedObject is not set. A missing
        /// instance number or a duplicate type and instance throws OblerioAppException, which
        /// carries the row's line number.
        /// </summary>
        private void CreateOverrideObject(CEDEObject obj)
        {
            log.Warn("[COblerioEdeParser.cpp] COblerioEdeParser::CreateOverrideObject(CEDEObject ");
            if (m_ovrDevice == null)
            { // Create the device object
                m_ovrDevice = new CConfigBacDev();
            }

            CConfigBacObj bacObj;

            // The instance number must be present, because the object identifier is built from it.
            if (!obj.HasObjectInst)
            { // No instance number
                throw new OblerioAppException("Object in line " + obj.LineNumber + " misses an instance number.");
            }
            // A DEVICE object is accepted even when it is not listed as a supported type.
            if (obj.ObjectType != E_OBJS.DEVICE)
            { // Not a device object
                // A type is accepted if either the vendor list or the standard BACnet list
                // contains it.
                if (!CBacStatic.OblerioInfo.SupportedObjects().Contains(obj.ObjectType) &&
                    !CBacStatic.BacInfo.SupportedObjects().Contains(obj.ObjectType))
                { // This type of object is not supported
                    CComm.Msg(this, "Warning: Object type " + obj.ObjectType + " in Line " + obj.LineNumber + " not supported.");
                    return;
                }
            }

            bacObj = new CConfigBacObj(obj.ObjectType, obj.ObjectInstance);
            bacObj.UpdateProperty(new CConfigBacProp(E_PROPS.PROP_OBJECT_NAME, new CStringBacVal(obj.ObjectName, m_encoding)));
            // Marks the object as an override, so CConfigBacDev.CreateDevice can tell it apart
            // from SymXml objects.
            bacObj.ObjectCategory = CBacObj.E_OBJ_CATEGORY.OVERRIDE_OBJECT;

            if (!String.IsNullOrEmpty(obj.Description))
            { // Set the description
                CConfigBacProp prop = new CConfigBacProp(E_PROPS.PROP_DESCRIPTION, new CStringBacVal(obj.Description, m_encoding));
                if (prop != null)
                {
                    bacObj.Add(prop, true);
                }
            }
            if (!String.IsNullOrEmpty(obj.PresentValueDefault))
            { // Set the default of the present value
                // BaseProp returns a property with a value of the right type for this object type,
                // or null when the type has no such property. The string from the EDE row is then
                // parsed into it by Set.
                CConfigBacProp defaultPresentValue = CConfigBacProp.BaseProp(E_PROPS.PROP_PRESENT_VALUE, obj.ObjectType, CBacStatic.OblerioInfo);
                if (defaultPresentValue != null)
                {
                    defaultPresentValue.Value.Set(obj.PresentValueDefault);
                    bacObj.UpdateProperty(defaultPresentValue);
                }
            }
            if (!String.IsNullOrEmpty(obj.MinPresentValue))
            { // Set the minimum present value for an analog value
                CConfigBacProp minPresentValue = CConfigBacProp.BaseProp(E_PROPS.PROP_MIN_PRES_VALUE, obj.ObjectType, CBacStatic.OblerioInfo);
                if (minPresentValue != null)
                {
                    minPresentValue.Value.Set(obj.MinPresentValue);
                    bacObj.UpdateProperty(minPresentValue);
                }
            }
            if (!String.IsNullOrEmpty(obj.MaxPresentValue))
            { // Set the maximum present value for an analog value
                CConfigBacProp maxPresentValue = CConfigBacProp.BaseProp(E_PROPS.PROP_MAX_PRES_VALUE, obj.ObjectType, CBacStatic.OblerioInfo);
                if (maxPresentValue != null)
                {
                    maxPresentValue.Value.Set(obj.MaxPresentValue);
                    bacObj.UpdateProperty(maxPresentValue);
                }
            }
            // Both properties are added only when BaseProp returns non-null for both; if either is
            // null, neither is added.
            if (obj.Commandable)
            { // Create "Priority Array" and "Relinquish Default"
                CConfigBacProp priArr = CConfigBacProp.BaseProp(E_PROPS.PROP_RELINQUISH_DEFAULT, obj.ObjectType, CBacStatic.OblerioInfo);
                CConfigBacProp relDef = CConfigBacProp.BaseProp(E_PROPS.PROP_PRIORITY_ARRAY, obj.ObjectType, CBacStatic.OblerioInfo);
                if (priArr != null && relDef != null)
                {
                    bacObj.Add(priArr, false);
                    bacObj.Add(relDef, false);
                }
            }
            // Copies the COV support flag of the row onto the object.
            bacObj.SubscribeCOV = obj.SupportsCOV;
            if (obj.HasHighLimit)
            { // Set the high limit of the object
                CConfigBacProp highLimit = CConfigBacProp.BaseProp(E_PROPS.PROP_HIGH_LIMIT, obj.ObjectType, CBacStatic.OblerioInfo);
                if (highLimit != null)
                {
                    // A limit property with an unsigned value gets the limit cast to UInt32, so
                    // the type handed to Set matches that value type; any other value type gets
                    // the limit unchanged.
                    object value = obj.HighLimit;
                    if (highLimit.Value.GetType() == typeof(CUnsignedBacVal))
                    {
                        value = (UInt32)obj.HighLimit;
                    }
                    highLimit.Value.Set(value);
                    bacObj.UpdateProperty(highLimit);
                }
            }
            if (obj.HasLowLimit)
            { // Set the low limit of the object
                CConfigBacProp lowLimit = CConfigBacProp.BaseProp(E_PROPS.PROP_LOW_LIMIT, obj.ObjectType, CBacStatic.OblerioInfo);
                if (lowLimit != null)
                {
                    object value = obj.LowLimit;
                    if (lowLimit.Value.GetType() == typeof(CUnsignedBacVal))
                    {
                        value = (UInt32)obj.LowLimit;
                    }
                    lowLimit.Value.Set(value);
                    bacObj.UpdateProperty(lowLimit);
                }
            }
            // The state text entry is looked up by the row's reference; if it is missing, no text
            // properties are set.
            if (IsStateTextType(obj.ObjectType))
            { // Create "State Text" and "Number Of States"
                CEDEStateText stateText = m_doc[obj.StateTextReference];
                if (stateText != null)
                {
                    // Binary types use the active and inactive texts, and an empty text leaves its
                    // property unset.
                    if (obj.ObjectType == E_OBJS.BINARY_INPUT ||
                        obj.ObjectType == E_OBJS.BINARY_OUTPUT ||
                        obj.ObjectType == E_OBJS.BINARY_VALUE)
                    { // Set the active and inactive texts
                        if (!String.IsNullOrEmpty(stateText.InactiveText))
                        {
                            CConfigBacProp inactiveText = new CConfigBacProp(E_PROPS.PROP_INACTIVE_TEXT, new CStringBacVal(stateText.InactiveText, m_encoding));
                            bacObj.UpdateProperty(inactiveText);
                        }
                        if (!String.IsNullOrEmpty(stateText.ActiveText))
                        {
                            CConfigBacProp activeText = new CConfigBacProp(E_PROPS.PROP_ACTIVE_TEXT, new CStringBacVal(stateText.ActiveText, m_encoding));
                            bacObj.UpdateProperty(activeText);
                        }
                    }
                    else if (obj.ObjectType == E_OBJS.MULTISTATE_INPUT ||
                             obj.ObjectType == E_OBJS.MULTISTATE_OUTPUT ||
                             obj.ObjectType == E_OBJS.MULTISTATE_VALUE)
                    { // Set the MultiState texts
                        // With three texts, for example, State_Text is a three-element collection
                        // and Number_Of_States is set to 3.
                        List<String> strList = stateText.Texts;
                        int listMax = strList.Count;
                        CCollectionBacVal col = new CCollectionBacVal(typeof(CStringBacVal), listMax);
                        for (int i = 0; i < listMax; i++)
                        {
                            String txt = strList[i];
                            col[i] = new CStringBacVal(txt, m_encoding);
                        }
                        bacObj.UpdateProperty(new CConfigBacProp(E_PROPS.PROP_STATE_TEXT, col));

                        CConfigBacProp numberOfStates = CConfigBacProp.BaseProp(E_PROPS.PROP_NUMBER_OF_STATES, obj.ObjectType, CBacStatic.OblerioInfo);
                        if (numberOfStates != null)
                        {
                            numberOfStates.Value.Set((UInt32)listMax);
                            bacObj.UpdateProperty(numberOfStates);
                        }
                    }
                }
            }
            // The unit code is applied only to the analog and loop types listed below; for all
            // other types a valid code is ignored.
            if (obj.IsValidUnitCode)
            { // Set the Unit Code
                if (obj.ObjectType == E_OBJS.ANALOG_INPUT || 
                    obj.ObjectType == E_OBJS.ANALOG_OUTPUT ||
                    obj.ObjectType == E_OBJS.ANALOG_VALUE ||
                    obj.ObjectType == E_OBJS.LOOP)
                {
                    CConfigBacProp unit = new CConfigBacProp(E_PROPS.PROP_UNITS, new CEngUnitBacVal(obj.UnitCode));
                    bacObj.UpdateProperty(unit);
                }
            }
            
            // If this is the device object, remove a Standard device object first
            if (bacObj.Type == E_OBJS.DEVICE)
            {
                // A DEVICE object already in the container is removed so that the object from the
                // EDE row takes its place rather than being rejected as a duplicate.
                CBacObj tmpObj = m_ovrDevice.get_ObjectById(E_OBJS.DEVICE);
                if (tmpObj != null)
                {
                    m_ovrDevice.Remove(tmpObj);
                }
            }
            
            // Create the new object
            if (!m_ovrDevice.Add(bacObj))
            {
                // Add returned false, which means the type and instance pair is already taken.
                throw new OblerioAppException("An object with the same instance number and type " +
                                    "already exists (line " + obj.LineNumber + "):\r\n" +
                                    obj.ObjectName + ", " + obj.ObjectType.ToString() + " " + obj.ObjectInstance);
            }
            // CreatedObject must be set before SetValidPropertiesModified runs, because that
            // method reads it and throws if it is null.
            obj.SetCreatedObject(bacObj);
            // Flags the name, the identifier and every property that came from the row as
            // modified.
            SetValidPropertiesModified(obj);
        }

        /// <summary>
        /// Only records the row here; the object is built in CreateNativeDevice once the whole
        /// device group is known.
        /// </summary>
        private void CreateNativeObject(CEDEObject obj)
        {
            log.Warn("[COblerioEdeParser.cpp] COblerioEdeParser::CreateNativeObject(CEDEObject ");
            // Is null while no terminal definitions are loaded, and then native rows are dropped.
            if (m_termIOSet != null)
            {
                // Dictionary.Add throws ArgumentException when two native rows of one device share
                // a vendor-specific address.
                m_nativeObjects.Add(obj.VendorSpecificAddress, obj);
                Nullable<E_OBJS> objType = obj.ObjectType;
                // Registers the address with the terminal I/O set, which decides the hardware
                // channel and type.
                m_termIOSet.Add(objType, obj.VendorSpecificAddress, obj.LineNumber);
            }
        }

        /// <summary>
        /// Checks that the row's vendor-specific address names a variable in the SymXml file. It
        /// then builds the override object and links it to that variable. bRemovePrefix is only
        /// used when the symbol file is loaded for the first time in a device.
        /// </summary>
        private void CreateSymXmlObject(CEDEObject obj, Boolean bRemovePrefix)
        {
            log.Warn("[COblerioEdeParser.cpp] COblerioEdeParser::CreateSymXmlObject(CEDEObject ");
            // The symbol file is parsed once per device and then reused for that device's other
            // SymXml rows.
            if (m_symXmlDevice == null)
            {
                if (!String.IsNullOrEmpty(m_symXmlFilePath))
                {
                    CSymXmlParser symParser = new CSymXmlParser(bRemovePrefix);
                    
                    symParser.LoadSymbolFile(m_symXmlFilePath);
                    m_symXmlDevice = symParser.CreateDevice();
                }
                else
                {
                    throw new OblerioAppException("No SymXml file given! Needed for creating " +
                                             "the objects");
                }
            }
            // An address that is not in the symbol file stops parsing with an exception that names
            // the file and the line.
            if (m_symXmlDevice.GetObjectByName(obj.VendorSpecificAddress) == null)
            { // Symbol not in the XML file
                throw new OblerioAppException("The selected symXml file (" + m_symXmlFilePath + ") does not hold a variable named " +
                                          obj.VendorSpecificAddress + " (line " + obj.LineNumber + ").");
            }
            // The object is built the same way as a plain override object.
            CreateOverrideObject(obj);
            if (obj.CreatedObject == null)
            { // Unsupported object type, the row is skipped
                return;
            }
            ((CConfigBacProp)((CConfigBacObj)obj.CreatedObject)[E_PROPS.PROP_OBJECT_NAME]).SetValueModified();
            // Ties the BACnet object to the named SymXml variable.
            m_ovrDevice.LinkSymXmlObject((CConfigBacObj)obj.CreatedObject, obj.VendorSpecificAddress);
        }
    
        /// <summary>
        /// Turns the terminal I/O set of the current device into objects in m_ovrDevice. Entries
        /// with a matching native EDE row use that row's data. Entries without one get a default
        /// object of the mapped type. It runs only from FinishCurrentDevice, and only when
        /// m_ovrDevice exists, so it needs at least one override or SymXml object in the group.
        /// </summary>
        private void CreateNativeDevice()
        {
            log.Warn("[COblerioEdeParser.cpp] COblerioEdeParser::CreateNativeDevice(void ");
            CEDEObject curObj = null;
            if (m_termIOSet != null)
            {
                // Unlinked entries are collected first and added only after every linked row has
                // been created.
                List<CTermIOInfo> unlinked = new List<CTermIOInfo>();
                
                foreach(CTermIOInfo termInfo in m_termIOSet)
                {

                    // A non-null address means this I/O entry was registered from a native EDE
                    // row.
                    if(termInfo.VendorSpecificAddress != null)
                    { // Link with an EDE symbol
                        E_OBJS objType = TermIOToObjType(termInfo.IOType);

                        if(m_nativeObjects.TryGetValue(termInfo.VendorSpecificAddress, out curObj))
                        {
                            // A row without an instance number takes the hardware instance number
                            // of its terminal I/O, so CreateOverrideObject does not reject it.
                            if (!curObj.HasObjectInst)
                            {
                                curObj.ObjectInstance = termInfo.HWInstNum;
                            }
                            // These objects are based on the BACnet standard objects AI, AO, BI, BO
                            CreateOverrideObject(curObj);
                            
                            // Is null when CreateOverrideObject skipped the row as an unsupported
                            // type.
                            CConfigBacObj nativeObj = (CConfigBacObj)curObj.CreatedObject;
                            if(nativeObj != null)
                            {
                                // Records the hardware channel in the object's hardware
                                // identifier.
                                nativeObj.HardwareIdentifierRaw.InstanceNr.Set(termInfo.HWInstNum);
                            }
                        }
                        else
                        { // This branch should never be reached
                            Debug.Assert(false, "This branch should never be reached");
                        }
                    }
                    else
                    { // No EDE symbol defined for this I/O
                        // An I/O channel that no EDE row mentions still gets an object, with
                        // default values.
                        unlinked.Add(termInfo);
                    }
                }
                
                foreach(CTermIOInfo unlinkedInfo in unlinked) 
                {
                    E_OBJS objType = TermIOToObjType(unlinkedInfo.IOType);

                    // Is null when the container cannot create an object of this type, and then
                    // the channel is skipped.
                    CConfigBacObj obj = m_ovrDevice.NewObjectFromType(objType);

                    if (obj != null)
                    { // Set the channel number in the hardware identifier
                        ((CUnsignedBacVal)obj.HardwareIdentifierRaw[1]).Set(unlinkedInfo.HWInstNum);
                        // Is categorized as an override, like the objects built from EDE rows.
                        obj.ObjectCategory = CBacObj.E_OBJ_CATEGORY.OVERRIDE_OBJECT;
                        m_ovrDevice.Add(obj);
                        
                        // Set valid properties modified
                        obj.ModificationLocked = false;
                        // Only the name and the identifier are marked as modified, because no EDE
                        // data exists for these objects.
                        CConfigBacProp property = (CConfigBacProp)obj[E_PROPS.PROP_OBJECT_NAME];
                        if (property != null)
                        {
                            property.SetValueModified();
                        }
                        property = (CConfigBacProp)obj[E_PROPS.PROP_OBJECT_IDENTIFIER];
                        if (property != null)
                        {
                            property.SetValueModified();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Merges the collected per-device state into one device, appends it with edePrefix as its
        /// EDE prefix, and resets the state for the next group. When no override device was
        /// started, it only initializes that state, which is how the first call from CreateDevices
        /// prepares m_nativeObjects.
        /// </summary>
        private void FinishCurrentDevice(String edePrefix)
        {
            log.Warn("[COblerioEdeParser.cpp] COblerioEdeParser::FinishCurrentDevice(String ");
            if(m_ovrDevice != null)
            {
                // Must run before CreateDevice, because it adds the terminal objects to
                // m_ovrDevice.
                CreateNativeDevice();
                // The merged device is built from the SymXml device and the override device.
                CConfigBacDev device = CConfigBacDev.CreateDevice(null, m_symXmlDevice, m_ovrDevice);
                // The fields are reset so the next group starts with an empty container and loads
                // its own SymXml device.
                m_ovrDevice = null;
                m_symXmlDevice = null;
                m_nativeObjects.Clear();
                if (m_termDefDB != null)
                {
                    // Each device gets a fresh terminal I/O set built from the same definitions
                    // and the EDE file name.
                    m_termIOSet = new CTermIOSet(m_termDefDB, EDEFileName);
                }
                device.EdePrefix = edePrefix;
                m_deviceList.Add(device);
            }
            else
            {
                m_ovrDevice = null;
                m_symXmlDevice = null;
                // The dictionary is created on the first call and only emptied on later ones.
                if (m_nativeObjects == null)
                {
                    m_nativeObjects = new Dictionary<string, CEDEObject>();
                }
                else
                {
                    m_nativeObjects.Clear();
                }
                if (m_termDefDB != null)
                {
                    m_termIOSet = new CTermIOSet(m_termDefDB, EDEFileName);
                }
            }
        }

        /// <summary>
        /// Maps the four terminal I/O kinds to the binary and analog input and output object types.
        /// </summary>
        private static E_OBJS TermIOToObjType(CTermDef.E_TERM_IO_TYPE type)
        {
            log.Warn("[COblerioEdeParser.cpp] COblerioEdeParser::TermIOToObjType(Terminal::CTermDef::E_TERM_IO_TYPE type");
            switch(type)
            {
                case CTermDef.E_TERM_IO_TYPE.BI:
                    return E_OBJS.BINARY_INPUT;
                case CTermDef.E_TERM_IO_TYPE.BO:
                    return E_OBJS.BINARY_OUTPUT;
                case CTermDef.E_TERM_IO_TYPE.AI:
                    return E_OBJS.ANALOG_INPUT;
                case CTermDef.E_TERM_IO_TYPE.AO:
                    return E_OBJS.ANALOG_OUTPUT;
                // Any other I/O kind is treated as an error and stops parsing.
                default:
                    throw new Exception("Invalid Terminal IO Type");
            }
        }

        /// <summary>
        /// Unlocks the created object and flags as modified the name, the identifier and each
        /// property the EDE row supplied. It uses the same conditions that CreateOverrideObject
        /// used when it set those properties. It throws ArgumentException when the row or its
        /// created object is null.
        /// </summary>
        private void SetValidPropertiesModified(CEDEObject obj)
        {
            log.Warn("[COblerioEdeParser.cpp] COblerioEdeParser::SetValidPropertiesModified(CEDEObject ");
            if(obj != null && obj.CreatedObject != null)
            {
                CConfigBacObj objConfig = (CConfigBacObj)obj.CreatedObject;
                // Modification flags can only be set once the object is unlocked.
                objConfig.ModificationLocked = false;

                // Get the name and identifier properties
                CConfigBacProp property = (CConfigBacProp)objConfig[E_PROPS.PROP_OBJECT_NAME];
                // No null check is made, because CreateOverrideObject always sets the object name.
                property.SetValueModified();
                property = (CConfigBacProp)objConfig[E_PROPS.PROP_OBJECT_IDENTIFIER];
                if (property != null)
                {
                    property.SetValueModified();
                }

                // Get the description property
                if (!String.IsNullOrEmpty(obj.Description) &&
                    (CConfigBacProp)objConfig[E_PROPS.PROP_DESCRIPTION] != null)
                {
                    objConfig[E_PROPS.PROP_DESCRIPTION].SetValueModified();
                }

                // Get the present value property
                if (!String.IsNullOrEmpty(obj.PresentValueDefault))
                {
                    // Each optional property is flagged only when the row had a value and the
                    // property was actually created.
                    property = (CConfigBacProp)objConfig[E_PROPS.PROP_PRESENT_VALUE];
                    if (property != null)
                    {
                        property.SetValueModified();
                    }
                }

                // Get the max present value
                if (!String.IsNullOrEmpty(obj.MaxPresentValue))
                {
                    property = (CConfigBacProp)objConfig[E_PROPS.PROP_MAX_PRES_VALUE];
                    if (property != null)
                    {
                        property.SetValueModified();
                    }
                }

                // Get the min present value
                if (!String.IsNullOrEmpty(obj.MinPresentValue))
                {
                    property = (CConfigBacProp)objConfig[E_PROPS.PROP_MIN_PRES_VALUE];
                    if (property != null)
                    {
                        property.SetValueModified();
                    }
                }

                // Get the state text properties
                if (!String.IsNullOrEmpty(obj.StateTextReference))
                {
                    // Only the properties that match the object type were created, so only those
                    // are flagged.
                    switch (objConfig.Type)
                    {
                        case E_OBJS.BINARY_INPUT:
                        case E_OBJS.BINARY_OUTPUT:
                        case E_OBJS.BINARY_VALUE:
                            if (((CConfigBacProp)objConfig[E_PROPS.PROP_ACTIVE_TEXT]) != null)
                            {
                                objConfig[E_PROPS.PROP_ACTIVE_TEXT].SetValueModified();
                            }
                            if (((CConfigBacProp)objConfig[E_PROPS.PROP_INACTIVE_TEXT]) != null)
                            {
                                objConfig[E_PROPS.PROP_INACTIVE_TEXT].SetValueModified();
                            }
                            break;
                        case E_OBJS.MULTISTATE_INPUT:
                        case E_OBJS.MULTISTATE_OUTPUT:
                        case E_OBJS.MULTISTATE_VALUE:
                            if (((CConfigBacProp)objConfig[E_PROPS.PROP_NUMBER_OF_STATES]) != null)
                            {
                                objConfig[E_PROPS.PROP_NUMBER_OF_STATES].SetValueModified();
                            }
                            if (((CConfigBacProp)objConfig[E_PROPS.PROP_STATE_TEXT]) != null)
                            {
                                objConfig[E_PROPS.PROP_STATE_TEXT].SetValueModified();
                            }
                            break;
                    }
                }

                // Get the unit code
                if (obj.IsValidUnitCode)
                {
                    // The units property exists only for the analog and loop types, so other types
                    // skip this even when the unit code is valid.
                    if (((CConfigBacProp)objConfig[E_PROPS.PROP_UNITS]) != null)
                    {
                        objConfig[E_PROPS.PROP_UNITS].SetValueModified();
                    }
                }
            }
            else
            {
                // Reached when the row is null or no object was created for it.
                throw new System.ArgumentException("The given edeObject is not valid");
            }
        }
    }
}
