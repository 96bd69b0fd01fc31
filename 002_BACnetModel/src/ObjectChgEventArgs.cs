using System.Collections.Generic;

namespace BACnetModel
{
	/**
	 * Event args for BACnet object change events
	 */
	public class ObjectChgEventArgs:ChgEventArgs {
		protected CBacObj.E_MODIFICATION m_mod;
		//contains properties which are removed from original objects in first step
		protected List<CBacProp> m_removedProps = null;
		//contains new properties in first step
		protected List<CBacProp> m_addedProps = null;

		/// <summary>
		/// Wraps an inner event from another sender; the removed and added property lists stay null
		/// until a caller assigns them.
		/// </summary>
		public ObjectChgEventArgs(CBacObj.E_MODIFICATION mod, object innerSender, ChgEventArgs innerEvent)
			: base(innerSender, innerEvent)
		{
			m_mod = mod;
		}

		public ObjectChgEventArgs(CEventUpdater.E_ACTION action)
			:base(action)
		{ 
		
		}

		/// <summary>
		/// Leaves both property lists null, so readers of RemovedProperties and AddedProperties
		/// must handle null.
		/// </summary>
		public ObjectChgEventArgs(CBacObj.E_MODIFICATION mod)
		{
			m_mod = mod;
		}

		public CBacObj.E_MODIFICATION Reason
		{ get { return m_mod; } }

		/**
		 * Returns a list of all properties which were removed in first step
		 */
		public List<CBacProp> RemovedProperties
		{
			get
			{
				return m_removedProps;
			}
			set
			{
				m_removedProps = value;
			}

		}

		/**
		 * Returns a list of all new properties in first step
		 */
		public List<CBacProp> AddedProperties 
		{
			get
			{
				return m_addedProps;
			}
			set
			{
				m_addedProps = value;
			}
		
		}
	}
}
