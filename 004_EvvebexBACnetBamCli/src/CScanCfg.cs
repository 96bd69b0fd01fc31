/*
 * Wraps a native scan configuration object that the class holds by pointer. Both constructors
 * create the native object from a preset, set its options to zero and turn the managed
 * incremental-scan flag on. The network number and the Who-Is timeout are read and written through
 * native calls. If the native setter refuses a value, the old value stays and only a debug message
 * is printed. Dispose deletes the native object and clears the pointer.
 */
using System.Diagnostics;
using System;
using System.Runtime.InteropServices;

namespace Evvebex.BACnet.BamCli
{
	public class CScanCfg : IDisposable
	{
		public enum E_PRESET
		{
			DEFAULT,
			SLOW,
			FAST,
			ONE_SHOT
		}
		//-----------------------------------------------------------------------
		//						properties
		//-----------------------------------------------------------------------

		public unsafe VNetworkNum NetworkNum
		{
			get
			{
				VNetworkNum vn = default(VNetworkNum);
				// The native getter's result is cast to 16 bits before it is stored in the
				// VNetworkNum.
				vn.Value = (UInt16) BamNative.CScanCfg_GetGlobalNetworkNum(rawScanCfg);
				return vn;
			}
			set
			{
				// A false return means the native side rejected the number. The setter does not
				// throw, so a caller learns of the failure only from debug output.
				if (false == BamNative.CScanCfg_SetGlobalNetworkNum(rawScanCfg, value.Value))
				{
					Debug.Print("Ignoring invalid network number.");
				}
			}
		}

		public unsafe UInt32 WhoIsTimeoutMsec
		{
			get
			{
				return BamNative.CScanCfg_GetWhoIsTimeoutMsec(rawScanCfg);
			}
			set
			{
				if (false == BamNative.CScanCfg_SetWhoIsTimeoutMsec(rawScanCfg, value))
				{
					Debug.Print("Ignoring invalid Who-Is timeout.");
				}

			}
		}

		public bool IncrementialScan
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get 
			{
				// This flag lives only in managed state, and nothing here passes it to the native
				// configuration.
				return m_incrementalScan;
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set 
			{
				m_incrementalScan = value;
			}
		}



		//-----------------------------------------------------------------------
		//						methods
		//-----------------------------------------------------------------------

		public unsafe void SetToPreset(E_PRESET preset)
		{
			// The cast converts by numeric value, so FAST (2) becomes native preset value 2.
			BamNative.CScanCfg_SetPreset(rawScanCfg, (BamNative.CScanCfg_preset_e)preset);
		}

		public unsafe CScanCfg(E_PRESET preset)
		{
			rawScanCfg = BamNative.CScanCfg_New((BamNative.CScanCfg_preset_e)preset);
			BamNative.CScanCfg_SetOptions(rawScanCfg, 0u);
			m_incrementalScan = true;
		}

		public unsafe CScanCfg()
		{
			// This does the same as the preset constructor called with DEFAULT.
			rawScanCfg = BamNative.CScanCfg_New((BamNative.CScanCfg_preset_e)E_PRESET.DEFAULT);
			BamNative.CScanCfg_SetOptions(rawScanCfg, 0u);
			m_incrementalScan = true;
		}

		private void Destroy()
		{
			ReleaseNative();
		} 

		private unsafe void ReleaseNative()
		{
			try
			{
				// The null check and the reset to null below let a second Dispose skip the native
				// delete.
				if (rawScanCfg != null)
				{
					BamNative.CScanCfg_Delete(rawScanCfg);
					rawScanCfg = null;
				}
			}
			catch (Exception)
			{
			}
		}
		//-----------------------------------------------------------------------
		//	IDisposable interface 
		//-----------------------------------------------------------------------

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool b) 
		{
			// Both branches release the native object, so the flag does not change what happens.
			if (b)
			{
				ReleaseNative();
			}
			else
			{
				ReleaseNative();
			}
		}


		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}


		//-----------------------------------------------------------------------
		//		attributes
		//-----------------------------------------------------------------------
        internal unsafe Evvebex.BACnet.Bam.Scan.CScanCfg* rawScanCfg;

		[MarshalAs(UnmanagedType.U1)]
		internal bool m_incrementalScan;

	} // end of class CScanCfg

} // end of namespace Evvebex.BACnet.BamCli
