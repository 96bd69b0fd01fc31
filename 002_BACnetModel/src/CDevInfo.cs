using System;

namespace BACnetModel
{
	/*!
	 *  \brief Class with caracteristics of the BACnetDevice-Management
	 *
	 * This class containts Informations about the store state of a device object.
	 * Beside the address of a device there are some optional information available.
	 * These are e.g. Max-ApduLenAcc, Segmentation, VendorID and SrvcsSupported.
	 * This class also containts the IsOnline flag and the IsUnknownFlag to detect the current
	 * communitation state of a device.
	 */
	public class CDevInfo
	{
		private Boolean isOnline;
		private Boolean isUnknownState;
		private CAddressBacVal addr;
		private CUnsignedBacVal maxApduLenAcc;
        private CSegmentationBacVal segmentation;
		private CUnsignedBacVal vendorId;
        private CServicesSupportedBacVal srvcsSupported;

		/*!
		 *  \brief Copy Constructor
		 */
		public CDevInfo(CDevInfo info)
		{
			// A null source gives the same state as the empty constructor; the value objects are
			// shared with the source, not copied.
			isOnline      = ((info != null) ? info.isOnline : false);
			addr          = (info != null) ? info.addr : null;
			maxApduLenAcc = (info != null) ? info.maxApduLenAcc : null;
			segmentation  = (info != null) ? info.segmentation : null;
			vendorId      = (info != null) ? info.vendorId : null;
			srvcsSupported= (info != null) ? info.srvcsSupported : null;
			isUnknownState= ((info != null) ? info.isUnknownState : false);
		}

		/*!
		 *  \brief Address Constructor
		 */
		public CDevInfo(CAddressBacVal addr)
		{
			this.isOnline      = false;
			this.isUnknownState= false;
			this.addr          = addr;
			this.maxApduLenAcc = null;
			this.segmentation  = null;
			this.vendorId      = null;
			this.srvcsSupported= null;
		}

		/*!
		 *  \brief Main Constructor
		 */
		public CDevInfo(
				[System.Runtime.InteropServices.MarshalAs(
					System.Runtime.InteropServices.UnmanagedType.U1)] bool isOnline,
			CAddressBacVal addr,
			CUnsignedBacVal maxApduLenAcc,
			CSegmentationBacVal segmentation,
			CUnsignedBacVal vendorId,
			CServicesSupportedBacVal srvcsSupported,
				[System.Runtime.InteropServices.MarshalAs(
					System.Runtime.InteropServices.UnmanagedType.U1)] bool isUnknownState
			)
		{
			this.isOnline = isOnline;
			this.isUnknownState = isUnknownState;
			this.addr = addr;
			this.maxApduLenAcc = maxApduLenAcc;
			this.segmentation = segmentation;
			this.vendorId = vendorId;
			this.srvcsSupported = srvcsSupported;
		}

		/*!
		 *  \brief Empty Constructor
		 */
		public CDevInfo()
		{
			this.isOnline      = false;
			this.isUnknownState= false;
			this.addr          = null;
			this.maxApduLenAcc = null;
			this.segmentation  = null;
			this.vendorId      = null;
			this.srvcsSupported= null;
		}

		/*!
		 *  \brief Representation of the device state
		 *
		 *  getter: Returns isOnline flag
		 *
		 *  setter: If isOnline is setted the isUnknownState flag will be unsetted.
		 *
		 *  This parameter shows you if the device is online in the network
		 */
		public Boolean IsOnline
		{
		
			[return: System.Runtime.InteropServices.MarshalAs(
				System.Runtime.InteropServices.UnmanagedType.U1)]
			get
			{
				return isOnline;
			}

			[param: System.Runtime.InteropServices.MarshalAs(
				System.Runtime.InteropServices.UnmanagedType.U1)]
			set
			{
				isOnline = value;
				// Setting the online state in either direction clears the unknown flag, so set
				// IsUnknownState after IsOnline if both are needed.
				isUnknownState = false;
			}
		}

		/*!
		 *  \brief Representation of the state of a device being unknown
		 *
		 *  getter: Returns isUnknownState
		 *
		 *  setter: There are no default setting.
		 *
		 *  If the device state dosent maintained the state can be set in unknown
		 */
		public Boolean IsUnknownState
		{
			[return: System.Runtime.InteropServices.MarshalAs(
				System.Runtime.InteropServices.UnmanagedType.U1)]
			get
			{
				return isUnknownState;
			}

			[param: System.Runtime.InteropServices.MarshalAs(
				System.Runtime.InteropServices.UnmanagedType.U1)]
			set
			{
				isUnknownState = value;
			}
		}

		/*!
		 *  \brief Gets the CAddressBacVal of this device
		 *
		 *  getter: Returns CAddressBacVal
		 *
		 *  There is no setter method setted because the address will be persistent in the case of a device.
		 */
		public CAddressBacVal Address
		{
			get
			{
				return addr;
			}
		}

		/*!
		 *  \brief Returns the Max-ApduLenAcc value
		 *
		 *  getter: Returns max-ApduLenAcc
		 *
		 *  This Getter-Methode returns the activ value
		 *  of the Max-ApduLenAcc-Value in bytes.
		 *  After intial setting this parameter will be persistent
		 */
		public CUnsignedBacVal MaxApduLenAcc
		{
			get
			{
				return maxApduLenAcc;
			}
		}

		/*!
		 *  \brief Returns the SegmentationType of this device
		 *
		 *  getter: Returns Segmentation
		 *
		 *  This Getter-Methode returns the value of the Segmentation-Value-Type
		 *  declared in the namespace of BACnetTypes. BACnetSegmentation stands for the capabilities
		 *  to support Segmentation. The receiving of segmented messages and the sending of
		 *  segmented messages are values of this type.
		 */
		public CSegmentationBacVal Segmentation
		{
			get
			{
				return segmentation;
			}
		}

		/*!
		 *  \brief Returns the Vendor-ID of the device
		 *
		 *  getter: Returns vendorId
		 */
		public CUnsignedBacVal VendorId
		{
			get
			{
				return vendorId;
			}
		}

		/*!
		 *  \brief Returns the SrvcsSupported
		 *
		 *  getter: Returns srvcsSupported
		 */
		public CServicesSupportedBacVal SrvcsSupported
		{
			get
			{
				return srvcsSupported;
			}
		
		}
	}
}
