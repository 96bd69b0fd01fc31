using System;
using System.Collections.Generic;
using System.Xml;
using log4net;
using E_MODIFICATION = BACnetModel.PropertyChgEventArgs.E_MODIFICATION;

namespace BACnetModel
{
	/// <summary>
	/// A property of a BACnet object: its id, its value, its modification state and change events,
	/// and the copies the monitoring and life configuration work on.
	/// </summary>
	public class CBacProp : CBacElement<CBacProp, CBacObj>
	{
		protected static new ILog log = LogManager.GetLogger(typeof(CBacProp));

		/// <summary>The BACnet write priorities (ASHRAE 135, 19.2.2).</summary>
		public enum E_PRIORITY
		{
			MANUAL_LIFE_SAFETY = 1,
			AUTOMATIC_LIFE_SAFETY = 2,
			PRIORITY_3 = 3,
			PRIORITY_4 = 4,
			CRITICAL_EQUIPMENT_CONTROL = 5,
			MINIMUM_ON_OFF = 6,
			PRIORITY_7 = 7,
			MANUAL_OPERATOR = 8,
			PRIORITY_9 = 9,
			PRIORITY_10 = 10,
			PRIORITY_11 = 11,
			PRIORITY_12 = 12,
			PRIORITY_13 = 13,
			PRIORITY_14 = 14,
			PRIORITY_15 = 15,
			PRIORITY_16 = 16
		}

		protected E_PROPS m_id;
		protected CBacVal m_value;
		protected E_MODIFICATION m_modified;
		protected bool m_modlock;
		private bool m_enableModifiedEvent = true;
		private bool m_isOptional;
		private bool m_isRequired;
		private bool m_isConfigureable = true;
		private CBacVal m_redoValue;
		private CBacVal m_monitoredValue;
		private CBacVal m_persistenceValue;
		private CBacProp m_lifeConfigureCopy;
		private bool m_isLifeConfigCopy;
		private object m_sendStatus;

		public event EventHandler<PropertyChgEventArgs> PropertyChanged;

		public CBacProp(E_PROPS id, CBacVal val)
		{
			m_id = id;
			SetValue(val);
		}

		public CBacProp(E_PROPS id)
		{
			m_id = id;
		}

		/// <summary>Copies id, value (as a copy), flags and modification state of the other property.</summary>
		public CBacProp(CBacProp prop)
		{
			m_id = prop.m_id;
			CopyFrom(prop);
		}

		private void CopyFrom(CBacProp prop)
		{
			SetValue(prop.m_value == null ? null : prop.m_value.Copy());
			m_modified = prop.m_modified;
			m_isOptional = prop.m_isOptional;
			m_isRequired = prop.m_isRequired;
			m_isConfigureable = prop.m_isConfigureable;
			m_enableModifiedEvent = prop.m_enableModifiedEvent;
		}

		private void SetValue(CBacVal val)
		{
			if (m_value != null && m_value.Parent == this)
			{
				m_value.Parent = null;
			}
			m_value = val;
			if (val != null)
			{
				val.Parent = this;
			}
		}

		public E_PROPS Id
		{
			get { return m_id; }
		}

		/// <summary>The value; setting it takes the value as child of this property and tells the listeners.</summary>
		public virtual CBacVal Value
		{
			get { return m_value; }
			set
			{
				object old = m_value;
				SetValue(value);
				if (!m_modlock && m_enableModifiedEvent && !IsUpdateDisabled)
				{
					raise_PropertyChanged(this, new PropertyChgEventArgs(E_MODIFICATION.VALUE | E_MODIFICATION.NEWVALUE, value,
						new ValueChgEventArgs(ValueChgEventArgs.E_REASON.VALUE, old)));
				}
			}
		}

		/// <summary>Takes over value and settings of the other property.</summary>
		public virtual void Set(CBacProp prop)
		{
			if (prop == null)
			{
				throw new ArgumentNullException("prop");
			}
			m_id = prop.m_id;
			CopyFrom(prop);
		}

		#region modification

		public E_MODIFICATION Modification
		{
			get { return m_modified; }
			set
			{
				// A property not yet in an object (a definition's default) is not modified.
				if (m_modlock || Parent == null)
				{
					return;
				}
				m_modified = value;
				if (Parent != null)
				{
					if (value != E_MODIFICATION.NONE)
						Parent.AddPropertyModification();
					else
						Parent.RemovePropertyModification();
				}
			}
		}

		/// <summary>True when the value, the attributes, the mapping or anything else was changed.</summary>
		public bool IsModifiedAll
		{
			get { return m_modified != E_MODIFICATION.NONE; }
		}

		public void SetValueModified()
		{
			Modification = m_modified | E_MODIFICATION.VALUE;
		}

		public void SetAttributeModified()
		{
			Modification = m_modified | E_MODIFICATION.ATTRIBUTES;
		}

		public bool ModificationLocked
		{
			get { return m_modlock; }
			set { m_modlock = value; }
		}

		/// <summary>When false, changes of the value neither mark the property modified nor raise events.</summary>
		public bool EnableModifiedEvent
		{
			get { return m_enableModifiedEvent; }
			set { m_enableModifiedEvent = value; }
		}

		public CBacVal RedoValue
		{
			get { return m_redoValue; }
			set { m_redoValue = value; }
		}

		#endregion modification

		#region attributes

		public bool IsOptional
		{
			get { return m_isOptional; }
			set { m_isOptional = value; }
		}

		/// <summary>A mandatory property without a default value: the user has to give one.</summary>
		public bool IsRequired
		{
			get { return m_isRequired; }
			set { m_isRequired = value; }
		}

		public bool IsConfigureable
		{
			get { return m_isConfigureable; }
			set { m_isConfigureable = value; }
		}

		/// <summary>The type of value the BACnet definitions give this property.</summary>
		public Type GetDefaultValueType()
		{
			E_OBJS objType = Parent != null ? Parent.Type : E_OBJS.DEVICE;
			return CBacValFactory.TypeOfBacVal(objType, m_id);
		}

		#endregion attributes

		#region monitoring and life configuration

		public CBacVal MonitoredValue
		{
			get { return m_monitoredValue; }
			set
			{
				m_monitoredValue = value;
				if (value != null)
				{
					value.Parent = this;
				}
				raise_PropertyChanged(this, new PropertyChgEventArgs(E_MODIFICATION.NEWVALUE));
			}
		}

		public CBacVal PersistenceValue
		{
			get { return m_persistenceValue; }
			set
			{
				m_persistenceValue = value;
				if (value != null)
				{
					value.Parent = this;
				}
			}
		}

		/// <summary>The copy of this property the life configuration works on; null when there is none.</summary>
		public CBacProp LifeConfigureCopy
		{
			get { return m_lifeConfigureCopy; }
			set
			{
				m_lifeConfigureCopy = value;
				raise_PropertyChanged(this, new PropertyChgEventArgs(E_MODIFICATION.LIFECONFIG));
			}
		}

		public bool IsLifeConfigCopy
		{
			get { return m_isLifeConfigCopy; }
			set { m_isLifeConfigCopy = value; }
		}

		/// <summary>The state of the last write of this property to the device (a bool, or a failure).</summary>
		public object SendStatus
		{
			get { return m_sendStatus; }
			set
			{
				m_sendStatus = value;
				raise_PropertyChanged(this, new PropertyChgEventArgs(E_MODIFICATION.SENDSTATUS));
			}
		}

		#endregion monitoring and life configuration

		#region events

		protected void raise_PropertyChanged(object sender, PropertyChgEventArgs args)
		{
			EventHandler<PropertyChgEventArgs> handler = PropertyChanged;
			if (handler != null)
			{
				handler(sender, args);
			}
			if (Parent != null)
			{
				Parent.OnPropertyChanged(this, args);
			}
		}

		public void FireChangeEvent(PropertyChgEventArgs args)
		{
			if (!IsUpdateDisabled)
			{
				raise_PropertyChanged(this, args);
			}
		}

		/// <summary>The value (or a part of it) changed: the property is modified and tells its listeners.</summary>
		internal void OnValueChanged(CBacVal val, ValueChgEventArgs args)
		{
			if (!m_enableModifiedEvent || IsUpdateDisabled)
			{
				return;
			}
			if (val != m_value)
			{
				if (val == m_monitoredValue)
				{
					raise_PropertyChanged(this, new PropertyChgEventArgs(E_MODIFICATION.NEWVALUE, val, args));
				}
				return;
			}
			if (!m_modlock && args.Reason != ValueChgEventArgs.E_REASON.MONITOR)
			{
				m_modified |= E_MODIFICATION.VALUE;
			}
			raise_PropertyChanged(this, new PropertyChgEventArgs(E_MODIFICATION.VALUE, val, args));
		}

		#endregion events

		public override string ToString()
		{
			return m_id.ToString();
		}

		public override string Dump()
		{
			return m_id.ToString() + " = " + (m_value == null ? "<null>" : m_value.ToString());
		}
	}
}
