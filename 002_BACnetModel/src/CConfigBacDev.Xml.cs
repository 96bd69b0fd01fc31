/*
 * Converts a configuration device to and from its XML form and assembles one from a scanned
 * device, a symbol file device and an override device. XMLSerialize writes one configDevice
 * element holding the device attributes, an objects list, the network setting nodes and the client
 * mappings, and XMLDeserialize reads that layout back. Both XMLDeserialize and CreateDevice set
 * m_modlock while they fill the device and clear it just before returning. CreateDevice starts
 * from the scanned device, adds the symbol objects, then merges the override objects and settings,
 * runs FinishObjects, and only after that adds the override's client mappings. SetAttr and GetAttr
 * treat a null value and a missing attribute as the same thing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace BACnetModel
{
    /// <summary>
    /// The configuration XML of a configuration device and the merge of a scanned device, a
    /// symbol file device and an override device into one configuration device.
    /// </summary>
    public partial class CConfigBacDev
    {
        /// <summary>
        /// Gives a new device its lists and settings, which the other constructors only copy.
        /// </summary>
        protected override void Init()
        {
            // The base part is set up first; the fields below then get fresh empty lists and
            // default settings.
            base.Init();
            m_ClientMappings = new List<CClientMap>();
            m_ipSettings = new CIPSettings();
            m_mstpSettings = new CMSTPSettings();
            m_ptpSettings = new CPTPSettings();
            // The broadcast table is given this device as its owner.
            m_broadcastTable = new CBroadcastTable(this);
            // An empty string rather than null, so SetAttr still writes a deviceType attribute and
            // the merge in CreateDevice sees an empty type.
            m_DeviceType = "";
        }

        /// <summary>
        /// Forwards args to FireChangeEvent; sender is not used.
        /// </summary>
        protected void raise_DeviceChanged(object sender, DeviceChgEventArgs args)
        {
            FireChangeEvent(args);
        }

        #region XML

        /// <summary>
        /// Writes the device configuration: the device attributes, the objects (all properties when
        /// all is set, else the modified and optional ones), the network settings and the client
        /// mappings. The device node is the first child of the returned document.
        /// </summary>
        public XmlDocument XMLSerialize(bool bRemovePrefix, bool all)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement dev = doc.CreateElement("configDevice");
            doc.AppendChild(dev);
            // SetAttr skips null values, so a null field leaves no attribute, and GetAttr later
            // reads it back as null.
            SetAttr(dev, "name", Name);
            SetAttr(dev, "id", InstNr.ToString(CultureInfo.InvariantCulture));
            SetAttr(dev, "copyright", m_Copyright);
            SetAttr(dev, "overrideRevision", m_OverrideRevision);
            SetAttr(dev, "deviceType", m_DeviceType);
            SetAttr(dev, "creationTool", m_CreationTool);
            SetAttr(dev, "userVersion", m_userVersion);
            SetAttr(dev, "userId", m_userID);
            SetAttr(dev, "userComment", m_userComment);
            SetAttr(dev, "password", m_passwd);
            SetAttr(dev, "edePrefix", EdePrefix);
            // The generation is written as its enum name, which XMLDeserialize turns back into the
            // value with Enum.Parse.
            SetAttr(dev, "generation", m_objgeneration.ToString());
            // The created attribute is written only when the field holds a DateTime. The "o"
            // round-trip format keeps the DateTimeKind for the RoundtripKind parse on reading.
            if (m_CreationDateTime is DateTime)
                SetAttr(dev, "created", ((DateTime)m_CreationDateTime).ToString("o", CultureInfo.InvariantCulture));
            // Each optional id is written only while its Valid flag is set; on reading, the
            // presence of the attribute alone sets the flag again.
            if (DeviceOverrrideIDValid)
                SetAttr(dev, "overrideId", DeviceOverrrideID.ToString(CultureInfo.InvariantCulture));
            if (BBMDIDValid)
                SetAttr(dev, "bbmdId", BBMDID.ToString(CultureInfo.InvariantCulture));
            if (RemoteMappingIDValid)
                SetAttr(dev, "remoteMappingId", RemoteMappingID.ToString(CultureInfo.InvariantCulture));

            XmlElement objs = doc.CreateElement("objects");
            foreach (CBacObj bacObj in m_bacobjs)
            {
                // Objects that are not CConfigBacObj are left out of the XML.
                CConfigBacObj obj = bacObj as CConfigBacObj;
                if (obj == null)
                    continue;
                XmlNode node = all ? obj.XMLSerializeAll(doc) : obj.XMLSerialize(doc);
                // Only symbol file objects with a non-empty symbol name get a sym attribute;
                // XMLDeserialize uses it to link the object to that symbol.
                if (obj.ObjectCategory == CBacObj.E_OBJ_CATEGORY.SYMXML_OBJECT && obj.SymXmlName.Length > 0)
                    SetAttr((XmlElement)node, "sym", obj.SymXmlName);
                // Override objects get no cat attribute, so on reading they keep the category that
                // CConfigBacObj.XMLDeserialize gives them.
                if (obj.ObjectCategory != CBacObj.E_OBJ_CATEGORY.OVERRIDE_OBJECT)
                    SetAttr((XmlElement)node, "cat", obj.ObjectCategory.ToString());
                objs.AppendChild(node);
            }
            dev.AppendChild(objs);

            // A settings node is appended only when the settings exist and their serializer
            // returns a node.
            AppendIf(dev, m_ipSettings == null ? null : m_ipSettings.XMLSerialize(doc));
            AppendIf(dev, m_mstpSettings == null ? null : m_mstpSettings.XMLSerialize(doc));
            AppendIf(dev, m_broadcastTable == null ? null : m_broadcastTable.XmlSerialize(doc));
            AppendIf(dev, m_ptpSettings == null ? null : m_ptpSettings.XMLSerialize(doc));

            // The clientMappings element is written even when there are no mappings.
            XmlElement maps = doc.CreateElement("clientMappings");
            foreach (CClientMap map in m_ClientMappings)
                maps.AppendChild(map.XMLSerialize(doc));
            dev.AppendChild(maps);
            return doc;
        }

        /// <summary>
        /// Reads a device configuration written by XMLSerialize (the "configDevice" node).
        /// </summary>
        public static CBacDev XMLDeserialize(XmlNode node)
        {
            // Only a node named configDevice is accepted; null or any other name throws.
            if (node == null || node.Name != "configDevice")
                throw new OblerioXMLDeserializeException("Element is not a configDevice: " + (node == null ? "null" : node.Name));

            CConfigBacDev dev = new CConfigBacDev();
            dev.m_modlock = true;
            dev.m_Copyright = GetAttr(node, "copyright");
            dev.m_OverrideRevision = GetAttr(node, "overrideRevision");
            // A missing deviceType or edePrefix becomes "", as Init would leave it; the other text
            // fields stay null.
            dev.m_DeviceType = GetAttr(node, "deviceType") ?? "";
            dev.m_CreationTool = GetAttr(node, "creationTool");
            dev.m_userVersion = GetAttr(node, "userVersion");
            dev.m_userID = GetAttr(node, "userId");
            dev.m_userComment = GetAttr(node, "userComment");
            dev.Password = GetAttr(node, "password");
            dev.EdePrefix = GetAttr(node, "edePrefix") ?? "";
            string s = GetAttr(node, "generation");
            if (s != null)
                dev.m_objgeneration = (E_OBJ_GENERATION)Enum.Parse(typeof(E_OBJ_GENERATION), s);
            s = GetAttr(node, "created");
            if (s != null)
                dev.m_CreationDateTime = DateTime.Parse(s, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            s = GetAttr(node, "overrideId");
            if (s != null)
            {
                // uint.Parse throws on a non-numeric value, and in that case the Valid flag stays
                // unset.
                dev.DeviceOverrrideID = uint.Parse(s, CultureInfo.InvariantCulture);
                dev.DeviceOverrrideIDValid = true;
            }
            s = GetAttr(node, "bbmdId");
            if (s != null)
            {
                dev.BBMDID = uint.Parse(s, CultureInfo.InvariantCulture);
                dev.BBMDIDValid = true;
            }
            s = GetAttr(node, "remoteMappingId");
            if (s != null)
            {
                dev.RemoteMappingID = uint.Parse(s, CultureInfo.InvariantCulture);
                dev.RemoteMappingIDValid = true;
            }

            // Children are picked by element name; names not listed below are skipped.
            foreach (XmlNode child in node.ChildNodes)
            {
                switch (child.Name)
                {
                    case "objects":
                        foreach (XmlNode objNode in child.ChildNodes)
                        {
                            // The cast throws if the result is another CBacObj type; a null result
                            // is skipped.
                            CConfigBacObj obj = (CConfigBacObj)CConfigBacObj.XMLDeserialize(objNode);
                            if (obj == null)
                                continue;
                            string cat = GetAttr(objNode, "cat");
                            string sym = GetAttr(objNode, "sym");
                            // The category is applied only to objects without a symbol. For
                            // example, cat="SYMXML_OBJECT" together with sym="X" leaves the
                            // category alone and links the object to "X" instead.
                            if (cat != null && sym == null)
                                obj.ObjectCategory = (CBacObj.E_OBJ_CATEGORY)Enum.Parse(typeof(CBacObj.E_OBJ_CATEGORY), cat);
                            // A second DEVICE object replaces the first, so the device keeps a
                            // single device object.
                            if (dev.get_ObjectById(obj.Type) != null && obj.Type == E_OBJS.DEVICE)
                                dev.Remove(dev.get_ObjectById(E_OBJS.DEVICE));
                            dev.Add(obj);
                            // An object of a symbol is an override object linked to that symbol.
                            if (sym != null)
                                dev.LinkSymXmlObject(obj, sym);
                        }
                        break;
                    case "ip":
                        dev.m_ipSettings.Set(child);
                        break;
                    case "mstp":
                        dev.m_mstpSettings.Set(child);
                        break;
                    case "bbmd":
                        dev.m_broadcastTable.Set(child);
                        break;
                    case "clientMappings":
                        foreach (XmlNode mapNode in child.ChildNodes)
                        {
                            CClientMap map = CClientMap.XMLDeserialize(mapNode);
                            // The parent is set before the mapping is added to the list.
                            map.Parent = dev;
                            dev.m_ClientMappings.Add(map);
                        }
                        break;
                }
            }
            dev.m_modlock = false;
            return dev;
        }

        private static void AppendIf(XmlNode parent, XmlNode child)
        {
            if (child != null)
                parent.AppendChild(child);
        }

        private static void SetAttr(XmlElement node, string name, string value)
        {
            if (value != null)
                node.SetAttribute(name, value);
        }

        private static string GetAttr(XmlNode node, string name)
        {
            XmlAttribute attr = (XmlAttribute)node.Attributes.GetNamedItem(name);
            return attr == null ? null : attr.Value;
        }

        #endregion XML

        /// <summary>
        /// Builds the configuration device from up to three sources: the native objects of a
        /// scanned (or native) device, the objects of a symbol file device and the settings and
        /// objects of an override device. Override objects take the place of the objects with
        /// the same identifier; the others are added. All objects are finished at the end.
        /// </summary>
        public static CConfigBacDev CreateDevice(CBacDev scanned, CConfigBacDev sym, CConfigBacDev ovr)
        {
            CConfigBacDev dev;
            // A scanned device that has a device object is taken over through the copying
            // constructor. Otherwise a new device gets a CConfigBacObj of each scanned object,
            // marked NATIVE_OBJECT, plus the scanned IO clamps.
            if (scanned != null && scanned.get_ObjectById(E_OBJS.DEVICE) != null)
                dev = new CConfigBacDev(scanned, true);
            else
            {
                dev = new CConfigBacDev();
                if (scanned != null)
                {
                    foreach (CBacObj obj in scanned)
                    {
                        CConfigBacObj copy = new CConfigBacObj(obj);
                        copy.ObjectCategory = CBacObj.E_OBJ_CATEGORY.NATIVE_OBJECT;
                        dev.Add(copy);
                    }
                    // These clamps are added as the same instances. Override clamps further down
                    // go through new CIO_Clamp instead.
                    foreach (CIO_Clamp clamp in scanned.m_IOClamps)
                        dev.Add(clamp);
                }
            }
            // The lock is set only now, so the native objects above were added while it was clear.
            dev.m_modlock = true;

            if (sym != null)
            {
                foreach (CBacObj obj in sym)
                {
                    // The symbol file's device object is skipped here; it is used further down
                    // only when the device still has none.
                    if (obj.Type == E_OBJS.DEVICE)
                        continue;
                    CConfigBacObj copy = new CConfigBacObj(obj);
                    copy.ObjectCategory = CBacObj.E_OBJ_CATEGORY.SYMXML_OBJECT;
                    copy.SymXmlName = ((CConfigBacObj)obj).SymXmlName;
                    // A symbol object whose identifier the device already holds goes through
                    // AddSymObjToDevice instead of a plain Add.
                    if (dev.m_instManager.ContainsObject(copy.Identifier))
                        dev.AddSymObjToDevice(copy);
                    else
                        dev.Add(copy);
                }
                // The symbol info is rebuilt with the new device as its owner.
                dev.m_symXmlInfo = sym.SymXmlInfo == null ? null : new SymXml.CSymXmlInfo(sym.SymXmlInfo, dev, false);
                if (dev.get_ObjectById(E_OBJS.DEVICE) == null && sym.get_ObjectById(E_OBJS.DEVICE) != null)
                    dev.Add(new CConfigBacObj(sym.get_ObjectById(E_OBJS.DEVICE)));
            }

            if (ovr != null)
            {
                // Override objects linked to a symbol (LinkSymXmlObject) update that symbol's object.
                Dictionary<uint, string> linked = new Dictionary<uint, string>();
                if (ovr.m_objNameMap != null)
                    foreach (KeyValuePair<string, CObjIdentifierBacVal> link in ovr.m_objNameMap)
                        linked[link.Value.Get()] = link.Key;
                foreach (CBacObj obj in ovr)
                {
                    CConfigBacObj ovrObj = (CConfigBacObj)obj;
                    CBacObj existing = null;
                    string symName;
                    // Finds the object to merge into, in this order: the device object by type, a
                    // symbol object by the override's own symbol name, or a symbol object linked
                    // through the name map (which then takes the override's identifier). If none
                    // of these matches, it falls back to the identifier lookup below.
                    if (obj.Type == E_OBJS.DEVICE)
                        existing = dev.get_ObjectById(E_OBJS.DEVICE);
                    else if (ovrObj.ObjectCategory == CBacObj.E_OBJ_CATEGORY.SYMXML_OBJECT && ovrObj.SymXmlName.Length > 0)
                        existing = dev.GetObjectBySymName(ovrObj.SymXmlName);
                    else if (linked.TryGetValue(obj.Identifier, out symName))
                    {
                        existing = dev.GetObjectBySymName(symName);
                        if (existing != null)
                            existing.Identifier = obj.Identifier;
                    }
                    if (existing == null)
                        dev.m_instManager.TryGetObject(obj.Identifier, ref existing);
                    if (existing is CConfigBacObj)
                    {
                        // Renaming through the name first keeps the device's name index current;
                        // like MergeObjects, an unchanged name does not rename a symbol object.
                        CBacProp ovrName = ovrObj[E_PROPS.PROP_OBJECT_NAME];
                        // nameSet is true only when the override's name property carries the VALUE
                        // modification bit. For example, a symbol object "Pump1" facing an
                        // unmodified override name "P1" keeps "Pump1", while a native object is
                        // renamed to "P1".
                        bool nameSet = ovrName != null && (ovrName.Modification & PropertyChgEventArgs.E_MODIFICATION.VALUE) != 0;
                        if (existing.Name != ovrObj.Name && (nameSet || existing.ObjectCategory != CBacObj.E_OBJ_CATEGORY.SYMXML_OBJECT))
                            existing.Name = ovrObj.Name;
                        ((CConfigBacObj)existing).MergeObjects(ovrObj);
                    }
                    else
                    {
                        // An override object with no matching CConfigBacObj is added as a new
                        // copy.
                        CConfigBacObj copy = new CConfigBacObj(obj);
                        dev.Add(copy);
                    }
                }
                // The override's attributes replace the merged ones even when null; only
                // DeviceType and EdePrefix are kept when the override's value is empty.
                dev.m_Copyright = ovr.m_Copyright;
                dev.m_OverrideRevision = ovr.m_OverrideRevision;
                if (!string.IsNullOrEmpty(ovr.m_DeviceType))
                    dev.m_DeviceType = ovr.m_DeviceType;
                dev.m_CreationTool = ovr.m_CreationTool;
                dev.m_CreationDateTime = ovr.m_CreationDateTime;
                dev.m_userVersion = ovr.m_userVersion;
                dev.m_userID = ovr.m_userID;
                dev.m_userComment = ovr.m_userComment;
                dev.Password = ovr.Password;
                if (!string.IsNullOrEmpty(ovr.EdePrefix))
                    dev.EdePrefix = ovr.EdePrefix;
                // Each settings object is built anew from the override's settings.
                dev.m_ipSettings = new CIPSettings(ovr.m_ipSettings);
                dev.m_mstpSettings = new CMSTPSettings(ovr.m_mstpSettings);
                dev.m_ptpSettings = new CPTPSettings(ovr.m_ptpSettings);
                dev.m_broadcastTable = new CBroadcastTable(ovr.m_broadcastTable);
                dev.DeviceOverrrideID = ovr.DeviceOverrrideID;
                dev.DeviceOverrrideIDValid = ovr.DeviceOverrrideIDValid;
                dev.BBMDID = ovr.BBMDID;
                dev.BBMDIDValid = ovr.BBMDIDValid;
                dev.RemoteMappingID = ovr.RemoteMappingID;
                dev.RemoteMappingIDValid = ovr.RemoteMappingIDValid;
                dev.m_overrideDev = ovr;
                foreach (CIO_Clamp clamp in ovr.m_IOClamps)
                    dev.Add(new CIO_Clamp(clamp));
            }

            // Client mappings are added only after FinishObjects has run over all objects.
            dev.FinishObjects();
            if (ovr != null)
            {
                foreach (CClientMap map in ovr.m_ClientMappings)
                    dev.AddClientMapping(map);
            }
            dev.m_modlock = false;
            return dev;
        }

        /// <summary>The symbol file object of the given symbol name, or null.</summary>
        private CBacObj GetObjectBySymName(string symName)
        {
            // A linear search that returns the first symbol object whose name matches exactly, or
            // null.
            foreach (CBacObj obj in m_bacobjs)
            {
                CConfigBacObj cobj = obj as CConfigBacObj;
                if (cobj != null && cobj.ObjectCategory == CBacObj.E_OBJ_CATEGORY.SYMXML_OBJECT && cobj.SymXmlName == symName)
                    return obj;
            }
            return null;
        }
    }
}
