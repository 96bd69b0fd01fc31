/*
 * Exposes one shared static TraceSwitch, read-only; configuration sets its level by switch name.
 */
using System.Diagnostics;

namespace BACnetModel
{
	public class BACModel
	{
		private static TraceSwitch m_traceOut = new TraceSwitch("OblerioBACnetCfgTrace","Control debug output");
		
		public static TraceSwitch TraceOut
		{
			get
			{
				return m_traceOut;
			}
		}
	}
}
