using System;
using System.Collections.Generic;
using log4net;
namespace BACnetModel
{
	/*!
	 * This class contains all Information that is necessary to representing the state and list count in the gui.
	 */
	public class CGuiInfo
	{
		private Boolean isExpanded;
		private List<CBacProp> boundProps;

		public static ILog log = LogManager.GetLogger(typeof(CGuiInfo));

        /*!
		 *  \brief Copy Constructor
		 */
		public CGuiInfo(CGuiInfo ginfo)
		{
			log.Warn("[GuiInfo.cpp] CGuiInfo::CGuiInfo(CGuiInfo ");
			// A null ginfo throws here.
			isExpanded = ginfo.isExpanded;
		}

		/*!
		 *  \brief Empty Constructor
		 */
		public CGuiInfo()
		{
			log.Warn("[GuiInfo.cpp] CGuiInfo::CGuiInfo( ");
			isExpanded = false;
			boundProps = null;
		}

		/*!
		 *  \brief Copy this object
		 *
		 *  Creates a copy of this object
		 *  \return
		 */
		public virtual CGuiInfo Copy()
		{
			// The copy starts with BoundProps null, so bound list items must be bound again.
			return new CGuiInfo(this);
		}

		/*!
		 *  \brief Gets or sets a flag indicating wheter or not this object is expaned
		 */
		public Boolean IsExpanded
		{
			[return: System.Runtime.InteropServices.MarshalAs(
				System.Runtime.InteropServices.UnmanagedType.U1)]
			get
			{
				return isExpanded;
			}

			[param: System.Runtime.InteropServices.MarshalAs(
				System.Runtime.InteropServices.UnmanagedType.U1)]
			set
			{
				isExpanded = value;
			}
		}

		/*!
		 *  \brief Gets of sets the boundProps list - List of properties bound to GUI listitems for fast access
		 *
		 */
		public List<CBacProp> BoundProps
		{
			get
			{
				return boundProps;
			}
			set
			{
				boundProps = value;
			}
		}
	}
}
