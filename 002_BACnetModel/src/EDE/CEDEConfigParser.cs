/*
 * Turns the parsed EDE document's object rows into a list of generic BACnet devices. Rows are read
 * in order, and a new device is opened whenever the device instance number changes, so rows of one
 * device must be adjacent; a later run with the same number yields a second device. Each new
 * device starts with a placeholder device object named "Unnamed EDE". Each supported row becomes a
 * config object filled from the row's name, description, value defaults, limits, command,
 * state-text and unit data; it is then wrapped in a generic object, finished and added to the
 * current device. A DEVICE row replaces the placeholder and sets the device's EDE prefix.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace BACnetModel.EDE
{
    /// <summary>
    /// Builds devices from the object and state-text rows held in the inherited m_doc.
    /// </summary>
    public class CEDEConfigParser : CEDEParser
    {
        public CEDEConfigParser()
            : base()
        {
        }

        /// <summary>
        /// Returns one device per run of adjacent rows that share a device instance number, in the
        /// order the runs appear; with no rows the list is empty.
        /// </summary>
        public List<CBacDev> CreateDevices()
        {
            List<CBacDev> ret = new List<CBacDev>();
            // The MaxValue start and the null check together make the first row always open a
            // device, even if its instance number happens to be MaxValue.
            UInt32 lastDeviceNr = UInt32.MaxValue;
            CGenericBacDev newDevice = null;

            foreach (CEDEObject obj in m_doc.Objects)
            {
                // Example: rows with device numbers 5, 5, 7, 5 give three devices, because only a
                // change from the previous row is checked. A device is opened before the type
                // check below, so a run of only unsupported rows still yields a device holding
                // just the placeholder.
                if ((lastDeviceNr != obj.DeviceInstNr) || (newDevice == null))
                {
                    // neue Server-Instanz
                    CGenericBacObj newDeviceObj = new CGenericBacObj(new CObjIdentifierBacVal(E_OBJS.DEVICE, obj.DeviceInstNr));
                    newDeviceObj.Add(new CGenericBacProp(E_PROPS.PROP_OBJECT_NAME, new CStringBacVal("Unnamed EDE", CStringBacVal.E_STRING.CharString)));
                    newDevice = new CGenericBacDev(null);
                    newDevice.Add(newDeviceObj);
                    ret.Add(newDevice);
                    lastDeviceNr = obj.DeviceInstNr;
                }

                // A DEVICE row always passes; any other type must be listed by one of the two
                // supported-object tables, otherwise the row is skipped with a warning.
                if ((obj.ObjectType != E_OBJS.DEVICE) && (!CBacStatic.OblerioInfo.SupportedObjects().Contains(obj.ObjectType)) && (!CBacStatic.BacInfo.SupportedObjects().Contains(obj.ObjectType)))
                {
                    CComm.Msg(this, "Warning: Object type " + obj.ObjectType.ToString() + " not supported.");
                    continue;
                }
                else
                {
                    // Object type and instance come straight from the row and identify the object
                    // inside its device.
                    CConfigBacObj configObj = new CConfigBacObj(obj.ObjectType, obj.ObjectInstance);

                    // für jedes gefundene Attribut einen neues Property anlegen
                    configObj.UpdateProperty(new CConfigBacProp(E_PROPS.PROP_OBJECT_NAME, new CStringBacVal(obj.ObjectName, CStringBacVal.E_STRING.CharString)));
                    configObj.ObjectCategory = CBacObj.E_OBJ_CATEGORY.EDE_OBJECT;

                    if (!String.IsNullOrEmpty(obj.Description))
                    {
                        CConfigBacProp desc = new CConfigBacProp(E_PROPS.PROP_DESCRIPTION, new CStringBacVal(obj.Description, CStringBacVal.E_STRING.CharString));
                        if (desc != null)
                            configObj.Add(desc, true);
                    }

                    if (!String.IsNullOrEmpty(obj.PresentValueDefault))
                    {
                        // The template property for this type comes from the Oblerio table; a null
                        // result means the type has no such property and the default is dropped.
                        // The raw text from the file is handed to the value's Set for conversion.
                        CConfigBacProp presVal = CConfigBacProp.BaseProp(E_PROPS.PROP_PRESENT_VALUE, obj.ObjectType, CBacStatic.OblerioInfo);
                        if (presVal != null)
                        {
                            presVal.Value.Set(obj.PresentValueDefault);
                            configObj.UpdateProperty(presVal);  // ggf. für Settings oder HiLevel Unit
                        }
                    }

                    if (!string.IsNullOrEmpty(obj.MinPresentValue))
                    {
                        // Same pattern as the present value: the text is applied only when the
                        // type has a min-present-value template.
                        CConfigBacProp minPresVal = CConfigBacProp.BaseProp(E_PROPS.PROP_MIN_PRES_VALUE, obj.ObjectType, CBacStatic.OblerioInfo);
                        if (minPresVal != null)
                        {
                            minPresVal.Value.Set(obj.MinPresentValue);
                            configObj.UpdateProperty(minPresVal);  // ggf. für Settings oder HiLevel Unit
                        }
                    }

                    if (!string.IsNullOrEmpty(obj.MaxPresentValue))
                    {
                        // Same pattern as above, for the max present value.
                        CConfigBacProp maxPresVal = CConfigBacProp.BaseProp(E_PROPS.PROP_MAX_PRES_VALUE, obj.ObjectType, CBacStatic.OblerioInfo);
                        if (maxPresVal != null)
                        {
                            maxPresVal.Value.Set(obj.MaxPresentValue);
                            configObj.UpdateProperty(maxPresVal);  // ggf. für Settings oder HiLevel Unit
                        }
                    }

                    // Relinquish-Default immer anlegen falls commandable Flag gesetzt ist (ungeachtet der
                    // Existenz eines Default-Value).
                    if (obj.Commandable)
                    {
                        // Both templates must exist, otherwise neither property is added, so a
                        // commandable object never gets a relinquish default without a priority
                        // array.
                        CConfigBacProp relDefVal = CConfigBacProp.BaseProp(E_PROPS.PROP_RELINQUISH_DEFAULT, obj.ObjectType, CBacStatic.OblerioInfo);
                        CConfigBacProp priArr = CConfigBacProp.BaseProp(E_PROPS.PROP_PRIORITY_ARRAY, obj.ObjectType, CBacStatic.OblerioInfo);
                        if ((relDefVal != null) && (priArr != null))
                        {
                            configObj.Add(relDefVal, false);
                            configObj.Add(priArr, false);
                        }
                    }

                    configObj.SubscribeCOV = obj.SupportsCOV;

                    if(obj.HasHighLimit)
                    {
                        CConfigBacProp highLimit = CConfigBacProp.BaseProp(E_PROPS.PROP_HIGH_LIMIT , obj.ObjectType , CBacStatic.OblerioInfo);
                        if(highLimit != null)
                        {
                            // The limit is passed as an object; when the template value is
                            // unsigned it is first converted to UInt32 so Set receives a matching
                            // type.
                            Object val = obj.HighLimit;
                            if(highLimit.Value.GetType() == typeof(CUnsignedBacVal))
                                val = (UInt32)obj.HighLimit;
                            highLimit.Value.Set(val);
                            configObj.UpdateProperty(highLimit);
                        }
                    }

                    if(obj.HasLowLimit)
                    {
                        // Same handling as the high limit, including the UInt32 conversion for
                        // unsigned templates.
                        CConfigBacProp lowLimit = CConfigBacProp.BaseProp(E_PROPS.PROP_LOW_LIMIT , obj.ObjectType , CBacStatic.OblerioInfo);
                        if(lowLimit != null)
                        {
                            Object val = obj.LowLimit;
                            if(lowLimit.Value.GetType() == typeof(CUnsignedBacVal))
                                val = (UInt32)obj.LowLimit;                         
                            lowLimit.Value.Set(val);
                            configObj.UpdateProperty(lowLimit);
                        }
                    }

                    if (IsStateTextType(obj.ObjectType))
                    {
                        // The row's state-text reference selects an entry in the document; when no
                        // entry is found, no text properties are set.
                        CEDEStateText st = m_doc[obj.StateTextReference];
                        if (st != null)
                        {
                            // Binary types take only the active and inactive texts; each one is
                            // set only when it is not empty.
                            if ((obj.ObjectType == E_OBJS.BINARY_INPUT) || (obj.ObjectType == E_OBJS.BINARY_OUTPUT) || obj.ObjectType == E_OBJS.BINARY_VALUE)
                            {
                                if(!String.IsNullOrEmpty(st.InactiveText))
                                {
                                    CConfigBacProp desc = new CConfigBacProp(E_PROPS.PROP_INACTIVE_TEXT, new CStringBacVal(st.InactiveText, CStringBacVal.E_STRING.CharString));
                                    configObj.UpdateProperty(desc);
                                }

                                if (!String.IsNullOrEmpty(st.ActiveText))
                                {
                                    CConfigBacProp desc = new CConfigBacProp(E_PROPS.PROP_ACTIVE_TEXT, new CStringBacVal(st.ActiveText, CStringBacVal.E_STRING.CharString));
                                    configObj.UpdateProperty(desc);
                                }
                            }

                            if ((obj.ObjectType == E_OBJS.MULTISTATE_INPUT) || (obj.ObjectType == E_OBJS.MULTISTATE_OUTPUT) || (obj.ObjectType == E_OBJS.MULTISTATE_VALUE))
                            {
                                // Example: three texts give a three-entry state-text collection
                                // and a number of states of 3, so both properties stay consistent.
                                List<string> edeStates = st.Texts;
                                int cnt = edeStates.Count;
                                CCollectionBacVal textColl = new CCollectionBacVal(typeof(CStringBacVal), cnt);
                                for (int i = 0; i < cnt; i++)
                                {
                                    string stateString = edeStates[i];
                                    textColl[i] = new CStringBacVal(stateString, CStringBacVal.E_STRING.CharString);
                                }
                                configObj.UpdateProperty(new CConfigBacProp( E_PROPS.PROP_STATE_TEXT, textColl));
                                CConfigBacProp numState = CConfigBacProp.BaseProp(E_PROPS.PROP_NUMBER_OF_STATES, obj.ObjectType, CBacStatic.OblerioInfo);
                                if (numState != null)
                                {
                                    numState.Value.Set((uint)cnt);
                                    configObj.UpdateProperty(numState);
                                }
                            }
                        }
                    }

                     // Units are set only for a valid unit code and only on the analog types and
                     // loop objects; for other types the code is ignored.
                     if(obj.IsValidUnitCode)
                     {
                         if( (obj.ObjectType == E_OBJS.ANALOG_INPUT) || (obj.ObjectType == E_OBJS.ANALOG_OUTPUT) || (obj.ObjectType == E_OBJS.ANALOG_VALUE) || (obj.ObjectType == E_OBJS.LOOP))
                         {
                             CConfigBacProp unit = new CConfigBacProp( E_PROPS.PROP_UNITS , new CEngUnitBacVal(obj.UnitCode));
                             configObj.UpdateProperty(unit);
                         }
                     }

                    // ist das ein Device-Objekt
                    if (configObj.Type == E_OBJS.DEVICE)
                    {
                        // The row's own device object is added below, so the placeholder created
                        // when the device was opened is removed first to leave a single device
                        // object.
                        CBacObj existingProp = newDevice.get_ObjectById(E_OBJS.DEVICE);
                        newDevice.Remove(existingProp);

                        newDevice.EdePrefix = obj.KeyName;
                    }
 
					// The config object is wrapped and finished before it is added, so the device
					// holds only finished generic objects.
					CGenericBacObj finObj = new CGenericBacObj(configObj);
					finObj.Finish();
                    // einzelnes Objekt in die Liste einfügen
                    newDevice.Add(finObj);
                }
            }
            return ret;
        }
    }
}
