/*
 * Wraps one unmanaged file-IO client that is built on the native machine of a BamClient and
 * released on Dispose. The constructor allocates raw native memory, constructs the client into it,
 * and frees that memory itself if construction throws. Other code reaches the client through
 * RawClient.
 */
using System;
using System.Runtime.InteropServices;
using log4net;
using unmanaged_declarations = Evvebex.BACnet.BamCli.BamNative;
using BACnetModel;
using Evvebex.BACnet.Bam;

namespace Evvebex.BACnet.BamCli
{
    /// <summary>
    /// FIO client to access an external files object. The
    /// FIO client instance wraps an unmanaged client instance.
    /// </summary>
    public class CFIOClient : IDisposable
    {
        private BamClient bamCli;
        private unsafe Evvebex.BACnet.Bam.FCli.CClient* rawFCli;

        /// <summary>
        /// constructor to create a file io client
        /// </summary>
        /// <param name="b">BACnet abstract machine interface</param>
        public unsafe CFIOClient(BamClient b)
        {
            this.bamCli = b;
            // 44 bytes of native memory are allocated for the client; a null result leaves the
            // client pointer null instead of throwing.
            Evvebex.BACnet.Bam.FCli.CClient* mem = (Evvebex.BACnet.Bam.FCli.CClient*)unmanaged_declarations.@new(44);
            Evvebex.BACnet.Bam.FCli.CClient* client = null;
            bool constructed = false;
            try
            {
                if (null != mem)
                {
                    client = unmanaged_declarations.Construct_CClient(mem, bamCli.UnmanagedBam);
                }
                // Reached only when Construct_CClient returned, so the finally block frees mem
                // just when construction threw.
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    unmanaged_declarations.delete(mem);
                }
            }
            this.rawFCli = client;
        }

        /// <summary>
        /// Clears and deletes the client but leaves rawFCli unchanged, so it is used only on the
        /// Dispose(false) path.
        /// </summary>
        private unsafe void ReleaseRawClient()
        {
            Evvebex.BACnet.Bam.FCli.CClient* client = this.rawFCli;
            if (null != client)
            {
                unmanaged_declarations.Clear_CClient(client);
                unmanaged_declarations.delete(client);
            }
        }

        #region Properties
        /// <summary>
        /// Null if allocation failed or after Dispose(true).
        /// </summary>
        public unsafe Evvebex.BACnet.Bam.FCli.CClient* RawClient
        {
            get { return rawFCli; }
        }
        #endregion Properties

        #region IDisposable

        // Implement IDisposable.
        protected unsafe virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool b)
        {
            if (b)
            {
                Evvebex.BACnet.Bam.FCli.CClient* client = this.rawFCli;
                if (null != client)
                {
                    unmanaged_declarations.Clear_CClient(client);
                    unmanaged_declarations.delete(client);
                    // Nulling the field makes a second Dispose() a no-op instead of deleting the
                    // client twice.
                    this.rawFCli = null;
                }
            }
            else
            {
                ReleaseRawClient();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion IDisposable
    }
}
