/*
 * Wraps a native BAM instance pointer in a disposable managed object. Each constructor allocates
 * and initializes the instance and wraps any failure in CBamCliException. Both the explicit
 * Dispose and the finalizer reach FreeManaged, which deletes the instance and nulls the pointer,
 * so repeated disposal does nothing.
 */
using System;
using System.Diagnostics;
using System.Security.Permissions;
using System.Runtime.InteropServices;

using Evvebex.BACnet.Bam;

namespace Evvebex.BACnet.BamCli
{
    public class BamClient : IDisposable
    {
        /// <summary>
        /// Set to null after deletion, and FreeManaged checks for null before calling Delete.
        /// </summary>
        unsafe private BamInstance* bam;

        public unsafe BamClient()
        {
            try
            {
                bam = BamInstance.New();
                bam->Init();
            }
            catch (Exception e)
            {
                throw new CBamCliException("Initialization of BAM failed.", e);
            }
        }

        /// <summary>
        /// Does the same as the parameterless constructor but passes nWhoIsTimeout to Init.
        /// </summary>
        public unsafe BamClient(uint nWhoIsTimeout)
        {
            try
            {
                bam = BamInstance.New();
                bam->Init(nWhoIsTimeout);
            }
            catch (Exception e)
            {
                throw new CBamCliException("Initialization of BAM failed.", e);
            }
        }

        ~BamClient()
        {
            this.Dispose(false);
        }

        /// <summary>
        /// Returns null once the client has been disposed.
        /// </summary>
        unsafe internal BamInstance* UnmanagedBam
        {
            get
            {
                return bam;
            }
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool b)
        {
            if (b == true)
            {
                FreeUnmanaged();
            }
            else
            {
                FreeManaged();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            // The finalizer is skipped because the native instance is already freed.
            GC.SuppressFinalize(this);
        }

        void FreeUnmanaged()
        {
            FreeManaged();
        }

        unsafe void FreeManaged()
        {
            try
            {
                if (bam != null)
                {
                    bam->Delete();
                    bam = null;
                }
            }
            catch (System.Exception e)
            {
                // Exceptions from Delete are only written to debug output and are not rethrown.
                Debug.WriteLine(e.ToString());
            }
        }
    }
}
