/*
 * Wraps a native input stream for one device file. The constructor allocates a raw native block,
 * constructs the native stream in it bound to the client's RawClient, and exposes the pointer
 * through RawStream. If construction throws, the partly built object is released through
 * base.Dispose(true). Dispose calls DisposeManaged or DisposeUnmanaged and then the base Dispose
 * with the same flag.
 */
namespace Evvebex.BACnet.BamCli
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// provides an opened input stream for a device file
    /// </summary>
    public partial class CFObjIStream : CBasicFObjStream
    {
        private unsafe Evvebex.BACnet.Bam.FCli.CIStream* rawIStream;
        private unsafe Evvebex.BACnet.Bam.COArchive*  rawOArchive;
        private unsafe Evvebex.BACnet.Bam.FCli.CAcc* rawAcc;

        /// <summary>
        /// opens an input stream for the file
        /// </summary>
        public unsafe CFObjIStream(CFIOClient fioclient, CDevAddrBinding binding, VInstNum fileInst) : base(fioclient, binding, fileInst)
        {
            rawOArchive     = null;
            rawAcc  = null;    
            bool bOk = false;

            try
            {
                // The memory is allocated first and the native constructor then runs in place on
                // it, so a failed construction leaves a block that has to be freed separately.
                Evvebex.BACnet.Bam.FCli.CIStream* pRawIStream =
                    (Evvebex.BACnet.Bam.FCli.CIStream*) BamNative.@new(132);
                try
                {
                    if(pRawIStream != null)
                        rawIStream = BamNative.CIStream_Construct(pRawIStream, fioclient.RawClient);
                    else
                        rawIStream = null;
                }
                finally
                {
                    // This covers a null block, a construct call that returned null, and one that
                    // threw, because the field is still null in each case. The raw block is then
                    // handed back to the native allocator, while a constructed stream is kept.
                    if (rawIStream == null) // new or assignment failed
                        BamNative.delete(pRawIStream);
                }
                // This line is reached only if nothing was thrown. Otherwise the outer finally
                // disposes the base part of an object the caller never receives.
                bOk = true;
            }
            finally
            {
                if (!bOk)
                    base.Dispose(true);
            }
        }

        /// <summary>
        /// returns the native C/C++ input stream object.
        /// </summary>
        protected virtual unsafe Evvebex.BACnet.Bam.FCli.CIStream* RawStream { get { return rawIStream; } }

        #region  pseudo-friend methods

            /// <summary>
            /// clears the member variable rawAcc.
            /// </summary>
            internal override unsafe void ClearRawAcc()
            {
                rawAcc = null;    
            }
        #endregion

        /// <summary>
        /// frees all resources if b == true
        /// </summary>
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool b)
        {
            // With true, the managed cleanup runs first, and the finally makes sure
            // base.Dispose(true) still runs if that cleanup throws.
            if(b)
            {
                try
                {
                    DisposeManaged();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                // With false, only DisposeUnmanaged runs, followed by the base call with false. It
                // is guarded the same way so the base step is never skipped.
                try
                {
                    DisposeUnmanaged();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
    };
}
