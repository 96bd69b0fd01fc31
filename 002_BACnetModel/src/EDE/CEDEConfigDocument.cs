using System;
using System.Collections.Generic;
namespace BACnetModel.EDE
{
	public class CEDEConfigDocument:CEDEDocument
	{
		public CEDEConfigDocument(CEDEHeader head):base(head)
		{
			
		}

		public CEDEConfigDocument()
		{
		}
	
		/// <summary>
		/// Add multiple devices to config document.
		/// </summary>
		/// <param name="devs">Devices to add</param>
		/// <exception cref="OblerioInvalidValueException">If devs is null.</exception>
		public void AddDevices(IList<CBacDev> devs)
		{
			log.Warn("[CEdeConfigParser.cpp] CEDEConfigDocument::AddDevices(Generic::IList<CBacDev^> ");

			if (devs == null)
			{
				throw new OblerioInvalidValueException("devs cannot be null");
			}
			foreach (CBacDev dev in devs)
			{
				foreach (CBacObj obj in dev)
				{
					AddObject(obj);
				}
			}
		}
		
		/// <summary>
		/// Add one object.
		/// </summary>
		/// <param name="obj">Object to add.</param>
		/// <exception cref="OblerioAppException">If a limit property has an
		/// unsupported value type.</exception>
		protected void AddObject(CBacObj obj)
		{
			log.Warn("[CEdeConfigParser.cpp] CEDEConfigDocument::AddObject(BACnetModel::CBacObj ");

			CEDEObject row = new CEDEObject();
			CBacDev dev = obj.Parent;
			// Own key
			// This should be unique within this document
			string sDevName;
			if (dev.get_ObjectById(E_OBJS.DEVICE) != null)
				sDevName = dev.get_ObjectById(E_OBJS.DEVICE).Name;
			else
				sDevName = "<Unnamed>";
			// Rows are keyed by device instance, device object name and object name, joined by
			// underscores, e.g. 5_Boiler_Temp1; objects without a device object on the device get
			// "<Unnamed>".
			row.KeyName = dev.InstNr+"_"+sDevName+"_"+obj.Name;
			
			// Device Instance
			row.DeviceInstNr = obj.Parent.InstNr;
			// object name
			row.ObjectName = obj.Name;
			// object type
			row.ObjectType = obj.Type;
			// Object Instance
			row.ObjectInstance = ((CUnsignedBacVal) obj.Id[1]).Get();
			// Description
			CBacProp prop = obj[E_PROPS.PROP_DESCRIPTION];
			
			if (prop != null)
				row.Description = prop.Value.ToString();
			else
				row.Description = "";
			
			// Note: make sure to get values by Value instead of CurrentValue
			
			// Present Value
			// For the moment use the Relinquish default property
			prop = obj[E_PROPS.PROP_RELINQUISH_DEFAULT];
			if (prop != null)
			{	
				CBacVal val = prop.Value;
				
				// We want to be sure that we get an integer for
				// each enumerated type
				if (val.GetType().IsSubclassOf(typeof(CEnumeratedBacVal))
					|| val.GetType() == typeof(CEnumeratedBacVal) )
				{
					int iValue = ((CEnumeratedBacVal) val).Get();
					row.PresentValueDefault = iValue.ToString();
				}
				else
				{
					row.PresentValueDefault = val.ToString();
				}
			}
			prop =  obj[E_PROPS.PROP_MIN_PRES_VALUE];
			if (prop != null)
				row.MinPresentValue = prop.Value.ToString();
			
			prop = obj[E_PROPS.PROP_MAX_PRES_VALUE];
			if (prop != null)
				row.MaxPresentValue = prop.Value.ToString();
			
			// An object counts as commandable only when it has both a relinquish default and a
			// priority array; either alone gives false.
			if (obj[E_PROPS.PROP_RELINQUISH_DEFAULT] != null &&
			    obj[E_PROPS.PROP_PRIORITY_ARRAY] != null)
                row.Commandable = true;
            else
                row.Commandable = false;
			
			// Special for ConfigBacObj
			if (obj.GetType() == typeof(CConfigBacObj))
			{
				row.SupportsCOV = ((CConfigBacObj) obj).SubscribeCOV;
			}

            // HighLimit

            prop = obj[E_PROPS.PROP_HIGH_LIMIT];
            // Double, real and unsigned values, or their subclasses, are accepted as limits; any
            // other value type aborts the whole object with an exception.
            if (prop != null)
            {
                Type valueType = prop.Value.GetType();
                if (valueType == typeof(CDoubleBacVal) ||
                    valueType.IsSubclassOf(typeof(CDoubleBacVal))
                    )
                {
                    row.HighLimit = ((CDoubleBacVal)prop.Value).Get();
                }
                else if (valueType == typeof(CRealBacVal) ||
                    valueType.IsSubclassOf(typeof(CRealBacVal))
                    )
                {
                    row.HighLimit = ((CRealBacVal)prop.Value).Get();
                }
                else if (valueType == typeof(CUnsignedBacVal) ||
                    valueType.IsSubclassOf(typeof(CUnsignedBacVal))
                    )
                {
                    row.HighLimit = ((CUnsignedBacVal)prop.Value).Get();
                }
                else
                {
                    throw new OblerioAppException("Value of property HighLimit is neither " +
                                               "of type CDoubleBacVal nor CRealBacVal");
                }

            }
            prop = obj[E_PROPS.PROP_LOW_LIMIT];
            if (prop != null)
            {
                Type valueType = prop.Value.GetType();
                if (valueType == typeof(CDoubleBacVal) ||
                    valueType.IsSubclassOf(typeof(CDoubleBacVal))
                    )
                {
                    row.LowLimit = ((CDoubleBacVal)prop.Value).Get(); 
                }
                else if (valueType == typeof(CRealBacVal) ||
                    valueType.IsSubclassOf(typeof(CRealBacVal))
                    )
                {
                    row.LowLimit = ((CRealBacVal)prop.Value).Get();
                }
                else if (valueType == typeof(CUnsignedBacVal) ||
                    valueType.IsSubclassOf(typeof(CUnsignedBacVal))
                    )
                {
                    row.LowLimit = ((CUnsignedBacVal)prop.Value).Get();
                }
                else
                {
                    throw new OblerioAppException("Value of property LowLimit is neither " +
                                               "of type CDoubleBacVal nor CRealBacVal");
                }
            }
			// State text reference
			// Create text states and keep reference id if needed
			row.StateTextReference = InsertStateTexts(obj);
			
			// Unit code
			// Unit code only valid for those object types
			if (obj.Type == E_OBJS.ANALOG_INPUT ||
			    obj.Type == E_OBJS.ANALOG_OUTPUT ||
			    obj.Type == E_OBJS.ANALOG_VALUE ||
			    obj.Type == E_OBJS.LOOP )
			{
				prop = obj[E_PROPS.PROP_UNITS];
				if (prop != null)
				{
					// The units value is cast to enumerated and narrowed to ushort, so a code
					// above 65535 would wrap.
					row.UnitCode = (ushort) ((CEnumeratedBacVal)prop.Value).Get();
				}
			}

			// Vendor extension
			// Check whether there's a vendor specific address
			if (obj.GetType() == typeof(CConfigBacObj) )
			{
				var cObj = (CConfigBacObj) obj;
				// For XML-Import onlys
				if (cObj.ObjectCategory == CBacObj.E_OBJ_CATEGORY.SYMXML_OBJECT)
					row.VendorSpecificAddress = cObj.SymXmlName;
				string strVendorAdr = FindVendorAddress(dev, cObj);
				if (strVendorAdr !="")
					row.VendorSpecificAddress = strVendorAdr;
			}

			Add(row);
		}
		
		/// <summary>
		/// Create necessary state text entries.
		/// </summary>
		/// <param name="obj">The bacnet object for which to create state
		/// texts.</param>
		/// <returns>The reference id to use for this object.</returns>
		protected string InsertStateTexts(CBacObj obj)
		{
			// Note (again): Get values BY VALUE not by CurrentValues (instead
			// if possible)
			string[] sTexts;
			
			// Only multistate and binary objects produce state texts; every other type gets an
			// empty reference.
			switch (obj.Type)
			{
				// Multistates
				case E_OBJS.MULTISTATE_INPUT:
				case E_OBJS.MULTISTATE_OUTPUT:
				case E_OBJS.MULTISTATE_VALUE: 
				{
					CBacProp prop = obj[E_PROPS.PROP_STATE_TEXT];
					if (prop == null)
						return "";
					CCollectionBacVal statesText = (CCollectionBacVal)prop.Value;
					
					System.Diagnostics.Debug.Assert(statesText != null,
					                                "Missing collection for state texts ");
					
					int iSize = statesText.Size;
					// An empty state text list gives no reference rather than a table row holding
					// only the placeholder.
					if (iSize == 0)
						return "";
					
					// refid + state text values count
					sTexts = new string[iSize+1];
					                    
					// first entry name reference
					sTexts[0] = CEDEStateText.DummyReference;

					// Other entries
					for(int i = 0; i<iSize;++i)
					{
						CBacVal val = statesText[i];
						// Only exact string values are copied; other entries stay null in the
						// array.
						if (val.GetType() == typeof(CStringBacVal))
						{
							sTexts[i+1] = ((CStringBacVal) val).ToString();
						}
					}
				}
				break;
				
				// Binaries
				case E_OBJS.BINARY_INPUT:
				case E_OBJS.BINARY_OUTPUT:
				case E_OBJS.BINARY_VALUE:
				{
										
					sTexts = new string[3];
					
					// first entry is name reference
					sTexts[0] = CEDEStateText.DummyReference;
					
					CBacProp prop = obj[E_PROPS.PROP_INACTIVE_TEXT];
					
					// Without an inactive text, no reference is returned and the active text is
					// not looked at.
					if (prop ==  null) return "";

					sTexts[1] = ((CStringBacVal) prop.Value).ToString();
					
					prop = obj[E_PROPS.PROP_ACTIVE_TEXT];
					
					System.Diagnostics.Debug.Assert(prop != null,
					                                "Active text missing");
					sTexts[2] = ((CStringBacVal) prop.Value).ToString();
					
				}
				break;
				
				default:
				{
					// nothing to do here
					return "";
				}
			}
			
			// 
			// Check if object has identical state texts
			//
			CEDEStateText sTextRow = new CEDEStateText(sTexts);
			// Objects with identical texts share one row, so the table holds each distinct text
			// set only once.
			foreach (CEDEStateText row in m_stateTexts.Values)
			{
				if (row.IsEqual(sTextRow))
				{
					// there's an object having all the same state texts
					return row.RefId;
				}
			}
			
			
			// Ref ids are attached internally as an auto count
			int id = m_stateTexts.Values.Count + 1;
			sTextRow.SetRefId(id.ToString());
			
			m_stateTexts.Add(sTextRow.RefId, sTextRow);
			
			return sTextRow.RefId;
		}
		
	    // Find a vendor specifc address and return it as string
		protected string FindVendorAddress(CBacDev parentDevice,CConfigBacObj obj)
		{
			CIO_Clamp clamp;
			// The raw hardware identifier is converted to an instance number before it is compared
			// with the clamp ranges.
			uint hardwareId = CObjIdentifierBacVal.UintToInst(obj.HardwareIdentifierRaw.Get());

			// The first clamp whose range holds the id decides the result; its article number must
			// have a dash at index 3 or 4, or an empty string is returned at once.
			foreach( var mclamp in parentDevice.m_IOClamps)
			{
				clamp = mclamp;

				// for all objects with no hardware identifier - return 0
				switch(obj.Type)
				{
				case E_OBJS.ANALOG_INPUT:
					// The range is half-open, start up to start plus the channel count, and
					// channels are numbered from 1: with start 10 and id 12 the result is
					// ARTNR_004_03 for clamp position 4.
					if ( clamp.m_AIStartHWID <= hardwareId && hardwareId < (clamp.m_nNumberAIChannel + clamp.m_AIStartHWID))
					{
						// convert start from SConfigBacObject
						uint iClampPosition = clamp.m_ClampPosition;
						string sClampPosition = string.Format("{0:D3}",iClampPosition);
						
						// now calculate channel number of object
						// first calculate channel number, starting position m_AIStartHWID begins with 1 
						uint iChannelNumber = clamp.m_AIStartHWID;
						string sChannelNumber=string.Format("{0:D2}", (hardwareId - iChannelNumber + 1));
						
						// check, if we have a vlid coupler
						if ((clamp.m_ArticleNumber[3] != '-') && (clamp.m_ArticleNumber[4] != '-'))
						{
							return "";
						}

						return clamp.m_ArticleNumber + "_" + sClampPosition + "_" + sChannelNumber; 
					}
					break;
				case E_OBJS.ANALOG_OUTPUT:
					 if ( clamp.m_AOStartHWID <= hardwareId && hardwareId < (clamp.m_nNumberAOChannel + clamp.m_AOStartHWID))
					{
						// convert start from SConfigBacObject
						uint iClampPosition = clamp.m_ClampPosition;
						string sClampPosition = string.Format("{0:D3}",iClampPosition);
						
						// now calculate channel number of object
						// first calculate channel number, starting position m_AOStartHWID begins with 1 
						uint iChannelNumber = clamp.m_AOStartHWID;
						string sChannelNumber=string.Format("{0:D2}", (hardwareId - iChannelNumber + 1));
						
						// check, if we have a vlid coupler
						if ((clamp.m_ArticleNumber[3] != '-') && (clamp.m_ArticleNumber[4] != '-'))
						{
							return "";
						}
						return clamp.m_ArticleNumber + "_" + sClampPosition + "_" + sChannelNumber; 
					}
					break;

					case E_OBJS.BINARY_INPUT:
					if ( clamp.m_DIStartHWID <= hardwareId && hardwareId < (clamp.m_nNumberDIChannel + clamp.m_DIStartHWID))
					{
						// convert start from SConfigBacObject
						uint iClampPosition = clamp.m_ClampPosition;
						string sClampPosition = string.Format("{0:D3}",iClampPosition);
						
						// now calculate channel number of object
						// first calculate channel number, starting position m_DIStartHWID begins with 1 
						uint iChannelNumber = clamp.m_DIStartHWID;
						string sChannelNumber = string.Format("{0:D2}", (hardwareId - iChannelNumber + 1));
						
						// check, if we have a vlid coupler
						if ((clamp.m_ArticleNumber[3] != '-') && (clamp.m_ArticleNumber[4] != '-'))
						{
							return "";
						}
						return clamp.m_ArticleNumber + "_" + sClampPosition + "_" + sChannelNumber; 
				}
					break;

					case E_OBJS.BINARY_OUTPUT:
					if ( clamp.m_DOStartHWID <= hardwareId && hardwareId < (clamp.m_nNumberDOChannel + clamp.m_DOStartHWID))
					{
						// convert start from SConfigBacObject
						uint iClampPosition = clamp.m_ClampPosition;
						string sClampPosition = string.Format("{0:D3}",iClampPosition);
						
						// now calculate channel number of object
						// first calculate channel number, starting position m_iStartHardwareNr begins with 1 
						uint iChannelNumber = clamp.m_DOStartHWID;
						string sChannelNumber = string.Format("{0:D2}", (hardwareId - iChannelNumber + 1));									
						
						// check, if we have a vlid coupler
						if ((clamp.m_ArticleNumber[3] != '-') && (clamp.ArticleNumber[4] != '-'))
						{
							return "";
						} 
						return clamp.ArticleNumber + "_" + sClampPosition + "_" + sChannelNumber;
					}
					break;

				// Any other object type has no clamp address.
				default:
					return "";
				}
			}	
			// No clamp covering the id gives an empty string, which AddObject takes as no address.
			return "";
		}
		
	}
}
