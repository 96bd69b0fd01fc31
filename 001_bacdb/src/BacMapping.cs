/*
 * Static helpers that create, check and delete client mappings between a local element and a
 * remote BACnet property on a configured device, and that look for properties bound in a device's
 * SymXml information. Overloads taking IBacElement test the runtime type and forward to the
 * CBacProp or CSymVar overload. Creation goes through CClientMap, which gets the device as Parent
 * before it is added. Deletion later reads that Parent to find the owning device. Type
 * compatibility is decided by CanCreateClientMap, which AddClientMapping and
 * CanCreateClientMapHere both use.
 */
using System;
using System.Collections.Generic;
using BACnetModel;
using BACnetModel.SymXml;
using System.Windows.Forms;
using bacdb.GuiElements;


namespace bacdb
{
    public static class BacMapping
    {
        /// <summary>
        /// One logger for the class; every public method logs its own signature at Info level on
        /// entry.
        /// </summary>
        private static log4net.ILog log = log4net.LogManager.GetLogger(typeof(BacMapping));

        // AddClientMapping variations
        public static void AddClientMapping(CConfigBacDev dev, IBacElement local, CBacProp remote, CClientMap.E_TYPE type)
        {
            log.Info("public static void AddClientMapping(CConfigBacDev dev, IBacElement local, CBacProp remote, CClientMap.E_TYPE type)");

            // A null local matches neither type test, so it ends in the exception branch just like
            // an unsupported element type.
            if (local is CBacProp)
            {
                AddClientMapping(dev, local as CBacProp, remote, type);
            }
            else if (local is CSymVar)
            {
                AddClientMapping(dev, local as CSymVar, remote, type);
            }
            else
            {
                throw new OblerioInvalidValueException("Cannot create mapping: local has wrong type!");
            }
        }
        public static void AddClientMapping(CConfigBacDev dev, CBacProp local, CBacProp remote, CClientMap.E_TYPE type)
        {
            log.Info("public static void AddClientMapping(CConfigBacDev dev, CBacProp local, CBacProp remote, CClientMap.E_TYPE type)");

            // The null check runs before the compatibility test, so missing arguments raise a
            // missing-value error rather than an incompatibility error.
            if ((dev == null) || (local == null) || (remote == null))
            {
                throw new OblerioMissingValueException("device, local or remote are null");
            }

            // CanCreateClientMap returns false for properties without a Value as well as for
            // incompatible values, so both cases throw here.
            if (!CanCreateClientMap(local, remote))
            {
                throw new OblerioInvalidValueException("Properties are incompatible.");
            }

            CClientMap cm = new CClientMap(local, remote);

            // Parent must name the device because DeleteClientMapping finds the device again
            // through this property.
            cm.Parent = dev;
            cm.MappingType = type;

            dev.AddClientMapping(cm);
        }
        public static void AddClientMapping(CConfigBacDev dev, CSymVar local, CBacProp remote, CClientMap.E_TYPE type)
        {
            log.Info("public static void AddClientMapping(CConfigBacDev dev, CSymVar local, CBacProp remote, CClientMap.E_TYPE type)");
            
            CClientMap cm = new CClientMap(local, remote);
            
            // Same setup as the CBacProp overload: the device becomes parent, and the mapping type
            // is stored before the map is handed to the device.
            cm.Parent = dev;
            cm.MappingType = type;

            dev.AddClientMapping(cm);
        }


        // CanCreateClientMap variations
        public static bool CanCreateClientMapHere(CConfigBacDev dev, IBacElement local, CBacProp remote, CClientMap.E_TYPE type)
        {
            log.Info("public static bool CanCreateClientMapHere(CConfigBacDev dev, IBacElement local, CBacProp remote, CClientMap.E_TYPE type)");

            // Unlike AddClientMapping and CanCreateClientMap, an unsupported or null local gives
            // false here instead of an exception.
            if (local is CBacProp)
            {
                return CanCreateClientMapHere(dev, local as CBacProp, remote, type);
            }
            else if (local is CSymVar)
            {
                return CanCreateClientMapHere(dev, local as CSymVar, remote, type);
            }
            else
            {
                return false;
            }
        }
        public static bool CanCreateClientMapHere(CConfigBacDev dev, CBacProp local, CBacProp remote, CClientMap.E_TYPE type)
        {
            log.Info("public static bool CanCreateClientMapHere(CConfigBacDev dev, CBacProp local, CBacProp remote, CClientMap.E_TYPE type)");

            // Because && short-circuits, dev.CanAddMapping is only consulted when the two values
            // are compatible.
            return (CanCreateClientMap(local, remote) && 
                    dev.CanAddMapping(local, type));
        }
        public static bool CanCreateClientMapHere(CConfigBacDev dev, CSymVar local, CBacProp remote, CClientMap.E_TYPE type)
        {
            log.Info("public static bool CanCreateClientMapHere(CConfigBacDev dev, CSymVar local, CBacProp remote, CClientMap.E_TYPE type)");

            // A null device is rejected explicitly before any compatibility work is done.
            if (dev == null)
            {
                throw new NullReferenceException("dev is not valid");
            }
            return (CanCreateClientMap(local, remote) &&
                    dev.CanAddMapping(local, type));
        }


        public static bool CanCreateClientMap(IBacElement local, CBacProp remote)
        {
            log.Info("public static bool CanCreateClientMap(IBacElement local, CBacProp remote)");

            // An unsupported local type throws here, so callers that need a plain yes or no should
            // use CanCreateClientMapHere.
            if (local is CBacProp)
            {
                return CanCreateClientMap(local as CBacProp, remote);
            }
            else if (local is CSymVar)
            {
                return CanCreateClientMap(local as CSymVar, remote);
            }
            else
            {
                throw new OblerioInvalidValueException("Invalid local.");
            }
        }
        public static bool CanCreateClientMap(CBacProp local, CBacProp remote)
        {
            log.Info("public static bool CanCreateClientMap(CBacProp local, CBacProp remote)");
            // Null arguments return false silently; only a property without a Value produces a
            // user message.
            if (local == null || remote == null)
            {
                return false;
            }
            if (local.Value == null || remote.Value == null)
            {
                CComm.Msg(null, "Error: Property found without value!");
                return false;
            }
            // The final decision rests on the device's value-compatibility rules for the two
            // property values.
            return CConfigBacDev.CheckCompatibleMappingValues(local.Value, remote.Value);
        }
        public static bool CanCreateClientMap(CSymVar local, CBacProp remote)
        {
            log.Info("public static bool CanCreateClientMap(CSymVar local, CBacProp remote)");

            if (local == null || remote == null)
            {
                return false;
            }
            // A variable not flagged as mappable, or a remote property with no value, never maps.
            if (!local.IsMapAble || remote.Value == null)
            {
                CComm.Msg("symVar not mapable or remote misses Value");
                return false;
            }

            // Array variables must meet a collection value, while simple variables are compared
            // directly with the remote value's type.
            if (local.Type is CSymTypeArray)
            {
                CSymTypeArray symTyp = local.Type as CSymTypeArray;

                if (remote.Value is CCollectionBacVal)
                {
                    // A non-fixed collection is accepted at any size. A fixed one must have Size
                    // equal to DimensionUpper: a fixed collection of size 10 passes against
                    // DimensionUpper 10 but not 9. An element instance is then created from
                    // AllowedType only to read its BacStacType.
                    CCollectionBacVal remVal = remote.Value as CCollectionBacVal;

                    // Check CCollectionBacVal for fixed array and dimension size
                    if (!remVal.IsFixed || remVal.Size == symTyp.DimensionUpper)
                    {
                        // Check IExtractionValue BACnet types for compatible types in symTyp.GetSupportedDataTypes
                        CBacVal val = (CBacVal)Activator.CreateInstance(remVal.AllowedType);
                        // Returns true at the first supported data type that equals the element's
                        // stack type after conversion by NewDatatypeToXMLType.
                        foreach (E_DATATYPES typ in symTyp.GetSupportedDataTypes())
                        {
                            if (typ == (E_DATATYPES)CConfigBacProp.NewDatatypeToXMLType(val.BacStacType))
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            else if (local.Type is CSymTypeSimple)
            {
                // Check IExtractionValue BACnet types for compatible types in symTyp.GetSupportedDataTypes
                CSymTypeSimple symTyp = local.Type as CSymTypeSimple;

                // Same matching as for arrays, but against the remote value's own stack type.
                foreach (E_DATATYPES typ in symTyp.GetSupportedDataTypes())
                {
                    if (typ == (E_DATATYPES)CConfigBacProp.NewDatatypeToXMLType(remote.Value.BacStacType))
                    {
                        return true;
                    }
                }
            }
            // Reached for other symbol types, for a non-collection remote on an array variable,
            // for a size mismatch, or when no data type matches.
            return false;
        }


        public static void DeleteClientMapping(CClientMap map)
        {
            log.Info("public static void DeleteClientMapping(CClientMap map)");
            // A parent that is not a CConfigBacDev also yields null here and is treated as
            // missing.
            CConfigBacDev dev = map.Parent as CConfigBacDev;

            if (dev == null)
            {
                throw new OblerioMissingValueException("Client mapping has no parent.");
            }
            dev.RemoveClientMapping(map);
        }
        public static void DeleteClientMapping(IList<CClientMap> clmaps)
        {
            log.Info("public static void DeleteClientMapping(IList<CClientMap> clmaps)");
            if (clmaps == null)
            {
                throw new OblerioMissingValueException("clmaps is null!");
            }

            // Only the first map's parent is used to suspend updates, so that device's changes are
            // grouped during the loop. An empty list leaves dev null and deletes nothing.
            CBacDev dev = (clmaps.Count > 0) ? clmaps[0].Parent as CBacDev : null;

            if (dev != null) 
                dev.SuspendUpdate();

            // Each map is still removed from its own parent device, found by the single-map
            // overload.
            foreach (CClientMap map in clmaps)
            {
                DeleteClientMapping(map);
            }
            if (dev != null) 
                dev.ResumeUpdate();
        }


        public static bool CheckForSymXmlMappings(List<CBacObj> objs, bool askUser)
        {
            log.Info("public static bool CheckForSymXmlMappings(List<CBacObj> objs, bool askUser)");

            if (objs == null)
            {
                throw new OblerioMissingValueException("object list cannot be null");
            }

            bool ret = false;
            string txt = string.Empty;

            foreach (CBacObj obj in objs)
            {
                CConfigBacDev dev = obj.Parent as CConfigBacDev;
                // Objects whose parent is not a CConfigBacDev, or whose device has no SymXml
                // information, are skipped.
                if (dev != null && dev.SymXmlInfo != null)
                {
                    foreach (CBacProp prop in obj)
                    {
                        if (dev.SymXmlInfo.IsBound(prop))
                        {
                            ret = true;
                            if (askUser)
                            {
                                // The report text is only built when the user will be asked; each
                                // bound property appends "object\property -> variable".
                                txt += obj + @"\" + prop + " -> " + dev.SymXmlInfo.GetMappedVariable(prop);
                            }
                        }
                    }
                }
            }

            // The dialog is only shown when bindings exist and askUser is set. The result is true
            // only if the user then picks the first button, index 0, which is Preserve. With
            // askUser false this returns false even when bindings exist.
            return ret && 
                   (
                        askUser && 
                        MsgBox.Show(
                            Properties.Messages.SymXmlMappingsFound, 
                            txt,
                            new MsgBox.ButtonSet(
                                Properties.Messages.SymXmlMappings_Preserve, 
                                Properties.Messages.SymXmlMappings_Delete
                            ), 
                            MsgBox.IconSet.Warning
                        ) == 
                        0
                   );
        }
        public static bool CheckForSymXmlMappings(CBacObj obj, bool askUser)
        {
            log.Info("public static bool CheckForSymXmlMappings(CBacObj obj, bool askUser)");
            // Wraps the single object in a list and reuses the list version.
            return 
                CheckForSymXmlMappings(BacTools.GenSingleObjList(obj), askUser);
        }
    }
}
