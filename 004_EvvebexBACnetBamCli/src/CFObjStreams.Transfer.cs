using System.IO;
using Evvebex.BACnet.Bam;

namespace Evvebex.BACnet.BamCli
{
    public partial class CFObjIStream
    {
        private CFIOProgressDg progressDg;

        /// <summary>
        /// Reads the whole file object into the stream. Does not block: the progress handler gets
        /// each chunk and, last, the completion with its result. False if the read could not start.
        /// </summary>
        public unsafe bool ReadObj(Stream writableStream, DProgress progress)
        {
            if (rawIStream == null || rawOArchive != null) { return false; }
            progressDg = new CFIOProgressDg(progress);
            rawOArchive = COArchive.New(writableStream);
            bool ok = rawIStream->Read(BamNative.Addr(DevAddrBinding.Address), DevAddrBinding.InstNum.num, FileInstNum.num, rawOArchive, OnRawProgress);
            if (!ok) { DeleteRawArchive(); }
            return ok;
        }

        private unsafe void OnRawProgress(Evvebex.BACnet.Bam.CProgress* rawProgress)
        {
            CProgress progress = new CProgress(rawProgress);
            if (progress.IsCompletion) { DeleteRawArchive(); }
            if (progressDg != null && progressDg.Invoke != null) { progressDg.Invoke(this, progress); }
        }

        /// <summary>
        /// aborts the read process of the input stream
        /// </summary>
        public unsafe void Abort()
        {
            BamNative.CStream_Abort((Evvebex.BACnet.Bam.FCli.CStream*)RawStream);
        }

        internal override unsafe void DeleteRawArchive()
        {
            COArchive* a = rawOArchive;
            rawOArchive = null;
            COArchive.Delete(a);
        }

        private void DisposeManaged()
        {
            DisposeUnmanaged();
        }

        private unsafe void DisposeUnmanaged()
        {
            DeleteRawArchive();
            if (rawIStream != null)
            {
                BamNative.CStream_Destruct((Evvebex.BACnet.Bam.FCli.CStream*)rawIStream);
                BamNative.delete(rawIStream);
                rawIStream = null;
            }
        }
    }

    public partial class CFObjOStream
    {
        private CFIOProgressDg progressDg;

        /// <summary>
        /// Writes the rest of the stream into the file object. Does not block: the progress handler
        /// gets each chunk and, last, the completion with its result. False if the write could not start.
        /// </summary>
        public unsafe bool WriteObj(Stream readableStream, DProgress progress)
        {
            if (rawOStream == null || rawIArchive != null) { return false; }
            progressDg = new CFIOProgressDg(progress);
            rawIArchive = CIArchive.New(readableStream);
            bool ok = rawOStream->Write(BamNative.Addr(DevAddrBinding.Address), DevAddrBinding.InstNum.num, FileInstNum.num, rawIArchive, OnRawProgress);
            if (!ok) { DeleteRawArchive(); }
            return ok;
        }

        private unsafe void OnRawProgress(Evvebex.BACnet.Bam.CProgress* rawProgress)
        {
            CProgress progress = new CProgress(rawProgress);
            if (progress.IsCompletion) { DeleteRawArchive(); }
            if (progressDg != null && progressDg.Invoke != null) { progressDg.Invoke(this, progress); }
        }

        internal override unsafe void DeleteRawArchive()
        {
            CIArchive* a = rawIArchive;
            rawIArchive = null;
            CIArchive.Delete(a);
        }

        private void DisposeManaged()
        {
            DisposeUnmanaged();
        }

        private unsafe void DisposeUnmanaged()
        {
            DeleteRawArchive();
            if (rawOStream != null)
            {
                BamNative.CStream_Destruct((Evvebex.BACnet.Bam.FCli.CStream*)rawOStream);
                BamNative.delete(rawOStream);
                rawOStream = null;
            }
        }
    }
}
