using System;
using Evvebex.BACnet;
using Evvebex.BACnet.BamCli;
using BACnetModel;
namespace bacdb
{
	public class BacProp
	{
		/// <summary>
		/// log4net logger object.
		/// </summary>
		private static log4net.ILog _log_auto = log4net.LogManager.GetLogger(typeof(BacProp));

		// Delegate-Typ
		public delegate void ValueUpdatedDelegate(CBacVal val); // Verwaltung der Callbacks
		// Event vom Delegate-Typ
		public static event ValueUpdatedDelegate ValueUpdatedEvent;

		/// <summary>
		/// Callback function that monitors a property per BAM and update central monitoring value
		/// </summary>
		/// <param name="prop">CBacProp object</param>
		/// <param name="msg">CMonMsgProp object</param>
		/// <returns>Updates monitoring property table</returns>
		public static void PropMsgHandler(CBacProp prop, CMonMsgProp msg)
		{
			_log_auto.Info("public static void PropMsgHandler(CBacProp prop, CMonMsgProp msg)");
			if (msg.Type == CMonMsg.E_TYPE.VALUE)
			{
				try
				{
					CBacPool pool = BacTools.GetBacPool(prop);
					// db_on is false when no pool is found for prop.
					bool db_on = (pool != null && (pool.IsDatabasePool || pool.IsScanPool));
					// Config-pool values go to persistence; all others become the monitored value,
					// stored to the database only for database or scan pools.
					if (pool != null && pool.IsConfigPool)
						BacDev.SetPersistenceValueMonitored(prop,msg.Value);
					else
						BacDev.SetValueMonitored(prop,msg.Value,db_on);

					// Listeners receive prop.Value after it has been stored.
					if (ValueUpdatedEvent != null)
						ValueUpdatedEvent(prop.Value);
				}
				catch (Exception e)
				{
					CComm.Msg(e.ToString());
				}
				return;
			}

			if (msg.Type == CMonMsg.E_TYPE.STATUS)
			{
				try
				{
					if ((msg.CurrState == CMonMsg.E_STATE.MON_ERROR) && (prop != null))
					{
						CBacDev dev = BacTools.GetBacDev(prop);
						if (dev != null)
						{
							// Only an online device is set offline, so Who-Is can detect it again;
							// other states and missing devices are left alone.
							if (dev.IsOnline)
							{
								// erneut Who-Is aktivieren fuer Online-Heartbeat-Erkennung
								dev.DeviceInfo.IsOnline = false;
							}
						}
					}
					return;
				}
				catch (Exception) { }
			}
		}

		/// <summary>
		/// Retrieve Life-Config-If
		/// </summary>
		/// <param name="get">object to set or get</param>
		/// <param name="prop">property to use Life-Config-If on</param>
		/// <returns></returns>
		public static CBacProp GetLifeConfigIf(bool get, CBacProp prop)
		{
			_log_auto.Info("public static CBacProp GetLifeConfigIf(bool get, CBacProp prop)");
			if (get)
			{
				// When SendStatus holds a bool, MonitoredValue is refreshed from the copy first.
				if (prop.SendStatus is bool == true)
				{	// make sure we monitor latest behaviour values
					if (prop.LifeConfigureCopy != null)
						prop.MonitoredValue = prop.LifeConfigureCopy.Value.Copy();
				}
				// use direct access to LifeConfigCopy fields, cause of reentrant issues in the GUI
				if (prop.IsLifeConfigCopy == true || prop.LifeConfigureCopy == null)
				{	// dive down the chain if BadLife is used as To-Value
					// Returns prop itself when it has no copy, or when its copy has a further
					// copy; only a copy that ends the chain is handed back for reading.
					if (prop.LifeConfigureCopy == null || prop.LifeConfigureCopy.LifeConfigureCopy != null)
						return (prop);
				}
				return (prop.LifeConfigureCopy);
			}
			// do not dive down the chain for a SetValue!
			if (prop.IsLifeConfigCopy == true)
				return (prop.LifeConfigureCopy);
			return (prop);
		}
	}
}
