using System;
using log4net;

namespace BACnetModel
{
	/// <summary>
	/// The message channel of the model: parsers, rules and tasks report what the user should see.
	/// Each message is logged and handed to the listeners of MessageSent.
	/// </summary>
	public static class CComm
	{
		private static ILog log = LogManager.GetLogger(typeof(CComm));

		public static event EventHandler<CCommEventArgs> MessageSent;

		public static void Msg(object sender, string message)
		{
			log.Info((sender == null ? "" : sender.GetType().Name + ": ") + message);
			EventHandler<CCommEventArgs> handler = MessageSent;
			if (handler != null)
			{
				handler(sender, new CCommEventArgs(message));
			}
		}

		public static void Msg(string message)
		{
			Msg(null, message);
		}
	}

	public class CCommEventArgs : EventArgs
	{
		public CCommEventArgs(string message) { Message = message; }
		public string Message { get; private set; }
	}

	/// <summary>
	/// The model's shared instances: the BACnet definitions (standard and Oblerio configuration)
	/// and the object rules, created on first use.
	/// </summary>
	public static class CBacStatic
	{
		private static CBacInfo s_bacInfo;
		private static COblerioBacInfo s_oblerioInfo;
		private static ObjLogicFramework.CObjLogic s_objLogic;
		private static readonly object s_lock = new object();

		public static CBacInfo BacInfo
		{
			get { lock (s_lock) { return s_bacInfo ?? (s_bacInfo = new CBacInfo()); } }
		}

		public static COblerioBacInfo OblerioInfo
		{
			get { lock (s_lock) { return s_oblerioInfo ?? (s_oblerioInfo = new COblerioBacInfo()); } }
		}

		public static ObjLogicFramework.CObjLogic ObjLogic
		{
			get { lock (s_lock) { return s_objLogic ?? (s_objLogic = new ObjLogicFramework.CObjLogic()); } }
		}
	}
}
