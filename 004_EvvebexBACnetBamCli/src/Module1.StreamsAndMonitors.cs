internal partial class Module1 {
/// <summary>
/// Returns what amq gives for the address 12 bytes into the exception object; RuntimeErrorWhat
/// below uses the same offset, so both exception types are read the same way.
/// </summary>
internal static unsafe byte* LogicErrorWhat(std.logic_error* b) {
return amq((std.ab*)((nint)b + 12));
}
internal static unsafe byte* RuntimeErrorWhat(std.runtime_error* b) {
return amq((std.ab*)((nint)b + 12));
}
internal static int __dummy() {
return _charmax;
}
/// <summary>
/// Moves the input stream to an absolute position. A request for the position already held succeeds
/// without touching the stream, even when the stream cannot seek. Otherwise the byte at offset 17
/// must be nonzero, or BACRC_NOT_SUPPORTED is returned. The int at offset 24 is the position
/// counter that Read advances and Rewind clears; it changes only after Stream.Seek returns.
/// </summary>
internal static unsafe bacrc_e RawIArchiveSeek(Evvebex.BACnet.BamCli.CRawIArchive* b, uint a_newPos) {
// This shortcut is what lets a caller seek to the current spot on a non-seekable stream, for
// example Seek(0) right after a rewind.
if ((int)a_newPos == *(int*)((nint)b + 24)) {
return bacrc_e.BACRC_SUCCESS;
}
if (*(byte*)((nint)b + 17) == 0) {
return bacrc_e.BACRC_NOT_SUPPORTED;
}
// Only IOException is mapped to BACRC_IO_ERROR. Any other exception from Seek propagates to the
// caller. In both cases the stored position stays unchanged.
try {
GcRootStreamGet((msclr.be*)((nint)b + 4)).Seek((long)a_newPos, System.IO.SeekOrigin.Begin);
}
catch (System.IO.IOException) {
return bacrc_e.BACRC_IO_ERROR;
}
*(int*)((nint)b + 24) = (int)a_newPos;
return bacrc_e.BACRC_SUCCESS;
}
/// <summary>
/// Reads at most one chunk per call into the caller's buffer. The data passes through a managed
/// byte array, reached through the GC handle at offset 8, whose length is kept at offset 12.
/// *a_actSize gets the bytes actually read, which can be fewer than a_bufSize, and 0 at end of
/// stream, so a caller that wants more must call again. The counter at offset 24 grows by that
/// count.
/// </summary>
internal static unsafe bacrc_e RawIArchiveRead(Evvebex.BACnet.BamCli.CRawIArchive* b, void* a_buf, uint a_bufSize, uint* a_actSize) {
// A null buffer or a zero size falls through to the final BACRC_SUCCESS without writing *a_actSize
// or moving the position.
if (a_buf != null && a_bufSize != 0u) {
int chunkSize;
// The staging array only grows, and only when the request exceeds its current length, with a cap
// of 131072 bytes. Asking for 10000 with a 4096-byte array replaces it with a 10000-byte one;
// asking for 300000 gives a 131072-byte one; asking for 100 keeps the 4096-byte array.
if (a_bufSize > (uint)*(int*)((nint)b + 12)) {
if ((int)a_bufSize < 131072) {
chunkSize = (int)a_bufSize;
}
else {
chunkSize = 131072;
}
// The array is reallocated only when the capped size differs, so an array already at 131072 is
// kept when another oversized request arrives.
if (chunkSize != *(int*)((nint)b + 12)) {
*(int*)((nint)b + 12) = chunkSize;
GcRootBufferGet((msclr.bf*)((nint)b + 8)).hndl = new byte[chunkSize];
}
}
int readSize;
msclr.bf* buffer;
try {
buffer = (msclr.bf*)((nint)b + 8);
// Reads min(array length, a_bufSize), so a small request never writes past the caller's buffer.
// With an array of 131072 bytes and a_bufSize 100, only 100 bytes are requested.
int wanted = *(int*)((nint)b + 12);
if ((uint)wanted > a_bufSize) {
wanted = (int)a_bufSize;
}
// Stream.Read may return fewer bytes than requested before the end; the shortfall shows only in
// *a_actSize.
readSize = GcRootStreamGet((msclr.be*)((nint)b + 4)).Read(GcRootBufferGet(buffer).hndl, 0, wanted);
// Stream.Read returns 0 at end of stream. The copy is then skipped, *a_actSize becomes 0 and the
// position does not move. A negative count is likewise reported as 0.
if (readSize >= 0) {
if (readSize > 0) {
System.IntPtr target = new System.IntPtr(a_buf);
// Copies exactly readSize bytes from the start of the staging array to a_buf.
System.Runtime.InteropServices.Marshal.Copy(GcRootBufferGet(buffer).hndl, 0, target, readSize);
}
*a_actSize = (uint)readSize;
}
else {
*a_actSize = 0u;
}
}
catch (System.IO.IOException) {
return bacrc_e.BACRC_IO_ERROR;
}
*(int*)((nint)b + 24) = *(int*)((nint)b + 24) + (int)*a_actSize;
return bacrc_e.BACRC_SUCCESS;
}
return bacrc_e.BACRC_SUCCESS;
}
/// <summary>
/// Reports the total size stored at offset 20 only when the byte at offset 16 is nonzero. Otherwise
/// it returns BACRC_NOT_AVAILABLE and leaves *a_totalSize unwritten.
/// </summary>
internal static unsafe bacrc_e RawIArchiveGetSize(Evvebex.BACnet.BamCli.CRawIArchive* b, uint* a_totalSize) {
if (*(byte*)((nint)b + 16) == 0) {
return bacrc_e.BACRC_NOT_AVAILABLE;
}
*a_totalSize = (uint)*(int*)((nint)b + 20);
return bacrc_e.BACRC_SUCCESS;
}
/// <summary>
/// Seeks the stream to 0 only when the byte at offset 17 is set, but clears the counter at offset
/// 24 in every case. It reads the stream through the GC handle directly, as GcRootStreamGet does,
/// and has no IOException mapping, so a failed Seek propagates.
/// </summary>
internal static unsafe void RawIArchiveRewind(Evvebex.BACnet.BamCli.CRawIArchive* b) {
if (*(byte*)((nint)b + 17) != 0) {
System.Runtime.InteropServices.GCHandle handle = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(int*)((nint)b + 4)));
((System.IO.Stream)handle.Target).Seek(0L, System.IO.SeekOrigin.Begin);
}
*(int*)((nint)b + 24) = 0;
}
/// <summary>
/// Marshaled to native callers as a one-byte bool. It reads the same flag byte at offset 16 that
/// RawIArchiveGetSize checks.
/// </summary>
[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] internal static unsafe bool RawIArchiveIsSizeKnown(Evvebex.BACnet.BamCli.CRawIArchive* b) {
return *(byte*)((nint)b + 16) != 0;
}
/// <summary>
/// Output counterpart of RawIArchiveSeek. Here the seekable byte is at offset 16 and the position
/// counter at offset 20, with the same shortcut for an unchanged position and the same IOException
/// mapping.
/// </summary>
internal static unsafe bacrc_e RawOArchiveSeek(Evvebex.BACnet.BamCli.CRawOArchive* b, uint a_newPos) {
if ((int)a_newPos == *(int*)((nint)b + 20)) {
return bacrc_e.BACRC_SUCCESS;
}
if (*(byte*)((nint)b + 16) == 0) {
return bacrc_e.BACRC_NOT_SUPPORTED;
}
try {
GcRootStreamGet((msclr.be*)((nint)b + 4)).Seek((long)a_newPos, System.IO.SeekOrigin.Begin);
}
catch (System.IO.IOException) {
return bacrc_e.BACRC_IO_ERROR;
}
*(int*)((nint)b + 20) = (int)a_newPos;
return bacrc_e.BACRC_SUCCESS;
}
/// <summary>
/// Writes at most one chunk per call. The caller's bytes are copied into the managed staging array
/// (handle at offset 8, length at offset 12) and then written to the stream. *a_actSize reports how
/// many bytes went out: a 300000-byte request writes 131072 and leaves the rest for later calls.
/// </summary>
internal static unsafe bacrc_e RawOArchiveWrite(Evvebex.BACnet.BamCli.CRawOArchive* b, void* a_buf, uint a_bufSize, uint* a_actSize) {
if (a_buf != null && a_bufSize != 0u) {
int writeSize, chunkSize;
// Uses the same grow-only sizing as RawIArchiveRead: the array is replaced only when the request
// exceeds its length, with a cap of 131072 bytes.
if (a_bufSize > (uint)*(int*)((nint)b + 12)) {
if ((int)a_bufSize < 131072) {
chunkSize = (int)a_bufSize;
}
else {
chunkSize = 131072;
}
if (chunkSize != *(int*)((nint)b + 12)) {
*(int*)((nint)b + 12) = chunkSize;
GcRootBufferGet((msclr.bf*)((nint)b + 8)).hndl = new byte[chunkSize];
}
}
// writeSize is min(a_bufSize, 131072, array length). With a 4096-byte array and a_bufSize 100 it
// is 100. After growth for a 10000-byte request it is 10000.
uint limited;
if ((int)a_bufSize < 131072) {
limited = a_bufSize;
}
else {
limited = 131072u;
}
uint bufferSize = (uint)*(int*)((nint)b + 12);
if ((int)limited < (int)bufferSize) {
writeSize = (int)limited;
}
else {
writeSize = (int)bufferSize;
}
// The copy from the caller's buffer happens before the try block, so only Stream.Write is covered
// by the IOException mapping. The array is fetched through its GC handle directly, as
// GcRootBufferGet does.
System.IntPtr source = new System.IntPtr(a_buf);
System.Runtime.InteropServices.GCHandle bufferHandle = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(int*)((nint)b + 8)));
Evvebex.BACnet.BamCli.CWrapBuffer buffer = (Evvebex.BACnet.BamCli.CWrapBuffer)bufferHandle.Target;
System.Runtime.InteropServices.Marshal.Copy(source, buffer.hndl, 0, writeSize);
try {
GcRootStreamGet((msclr.be*)((nint)b + 4)).Write(GcRootBufferGet((msclr.bf*)((nint)b + 8)).hndl, 0, writeSize);
}
catch (System.IO.IOException) {
return bacrc_e.BACRC_IO_ERROR;
}
*a_actSize = (uint)writeSize;
*(int*)((nint)b + 20) = *(int*)((nint)b + 20) + writeSize;
return bacrc_e.BACRC_SUCCESS;
}
return bacrc_e.BACRC_SUCCESS;
}
/// <summary>
/// Same pattern as RawIArchiveRewind with the output offsets: it seeks to 0 only if the byte at
/// offset 16 is set, then always clears the counter at offset 20.
/// </summary>
internal static unsafe void RawOArchiveRewind(Evvebex.BACnet.BamCli.CRawOArchive* b) {
if (*(byte*)((nint)b + 16) != 0) {
System.Runtime.InteropServices.GCHandle handle = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(int*)((nint)b + 4)));
((System.IO.Stream)handle.Target).Seek(0L, System.IO.SeekOrigin.Begin);
}
*(int*)((nint)b + 20) = 0;
}
/// <summary>
/// Allocates a normal, non-pinned GCHandle that keeps the stream alive until the handle is freed.
/// The handle value is stored as a 32-bit int in the first four bytes of *b, and b is returned so
/// construction can be chained. Every GcRoot*Create and Handle*Create below follows this same
/// scheme for its own object type.
/// </summary>
internal static unsafe msclr.be* GcRootStreamCreate(msclr.be* b, System.IO.Stream _ptr) {
System.IntPtr handle = System.Runtime.InteropServices.GCHandle.ToIntPtr(System.Runtime.InteropServices.GCHandle.Alloc((object)_ptr));
*(int*)b = handle.ToInt32();
return b;
}
/// <summary>
/// Turns the stored int back into the GCHandle and casts its target. The slot must hold a handle
/// from a Create call, because a zero value makes GCHandle.FromIntPtr throw.
/// </summary>
internal static unsafe System.IO.Stream GcRootStreamGet(msclr.be* b) {
System.Runtime.InteropServices.GCHandle handle = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(int*)b));
return (System.IO.Stream)handle.Target;
}
/// <summary>
/// Clears the handle's target and returns the previous object without freeing the handle itself.
/// Afterwards GcRootStreamIsValid reports false and GcRootStreamGet returns null for this slot.
/// GcRootProcRelease, GcRootFObjStreamRelease and both GcRootMonHub*Release methods behave the same
/// way.
/// </summary>
internal static unsafe System.IO.Stream GcRootStreamRelease(msclr.be* b) {
System.Runtime.InteropServices.GCHandle handle = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(int*)b));
object target = handle.Target;
handle.Target = null;
return (System.IO.Stream)target;
}
internal static unsafe msclr.bf* GcRootBufferCreate(msclr.bf* b, Evvebex.BACnet.BamCli.CWrapBuffer _ptr) {
System.IntPtr handle = System.Runtime.InteropServices.GCHandle.ToIntPtr(System.Runtime.InteropServices.GCHandle.Alloc((object)_ptr));
*(int*)b = handle.ToInt32();
return b;
}
internal static unsafe Evvebex.BACnet.BamCli.CWrapBuffer GcRootBufferGet(msclr.bf* b) {
System.Runtime.InteropServices.GCHandle handle = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(int*)b));
return (Evvebex.BACnet.BamCli.CWrapBuffer)handle.Target;
}
/// <summary>
/// Tests only whether the handle currently has a target, so it turns false after a Release. The
/// slot itself must still hold an allocated handle.
/// </summary>
[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] internal static unsafe bool GcRootStreamIsValid(msclr.be* b) {
System.Runtime.InteropServices.GCHandle handle = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(int*)b));
return handle.Target != null;
}
internal static unsafe bl* HandleStreamCreate(bl* b, System.IO.Stream t) {
System.IntPtr handle = System.Runtime.InteropServices.GCHandle.ToIntPtr(System.Runtime.InteropServices.GCHandle.Alloc((object)t));
*(int*)b = handle.ToInt32();
return b;
}
/// <summary>
/// Frees the handle and zeroes the slot. After this, any Get, Assign or Free on the same slot
/// passes 0 to FromIntPtr, which throws, so each slot is freed once.
/// </summary>
[System.Diagnostics.DebuggerStepThrough] internal static unsafe void HandleStreamFree(bl* b) {
System.Runtime.InteropServices.GCHandle handle = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(int*)b));
handle.Free();
*(int*)b = 0;
}
/// <summary>
/// Replaces the handle's target in place. The int in the slot stays the same, so every holder of
/// that value now sees the new stream; passing null empties the handle.
/// </summary>
[System.Diagnostics.DebuggerStepThrough] internal static unsafe bl* HandleStreamAssign(bl* b, System.IO.Stream t) {
System.Runtime.InteropServices.GCHandle handle = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(int*)b));
handle.Target = t;
return b;
}
internal static unsafe System.IO.Stream HandleStreamGet(bl* b) {
System.Runtime.InteropServices.GCHandle handle = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(int*)b));
return (System.IO.Stream)handle.Target;
}
[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] internal static unsafe bool GcRootBufferIsValid(msclr.bf* b) {
System.Runtime.InteropServices.GCHandle handle = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(int*)b));
return handle.Target != null;
}
internal static unsafe bm* HandleBufferCreate(bm* b, Evvebex.BACnet.BamCli.CWrapBuffer t) {
System.IntPtr handle = System.Runtime.InteropServices.GCHandle.ToIntPtr(System.Runtime.InteropServices.GCHandle.Alloc((object)t));
*(int*)b = handle.ToInt32();
return b;
}
[System.Diagnostics.DebuggerStepThrough] internal static unsafe void HandleBufferFree(bm* b) {
System.Runtime.InteropServices.GCHandle handle = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(int*)b));
handle.Free();
*(int*)b = 0;
}
internal static unsafe Evvebex.BACnet.BamCli.CWrapBuffer HandleBufferGet(bm* b) {
System.Runtime.InteropServices.GCHandle handle = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(int*)b));
return (Evvebex.BACnet.BamCli.CWrapBuffer)handle.Target;
}
/// <summary>
/// Bridges a native progress callback to managed code. The GC handle at offset 4 holds the CBRProc
/// and the one at offset 8 holds the CBRProgressDg delegate. For a restore command reporting
/// SUCCESS or FAILURE, DetachRawArchive is called on the procedure before the delegate runs, so the
/// handler is invoked after the detach.
/// </summary>
internal static unsafe void RawAccOnProgress(Evvebex.BACnet.BamCli.CRawAcc* b, Evvebex.BACnet.Bam.BRCli.CProc* rawReq, Evvebex.BACnet.Bam.BRCli.CProc.cmd_t rawCmd, Evvebex.BACnet.Bam.CProgress* rawProgress) {
Evvebex.BACnet.BamCli.CProgress progress = new Evvebex.BACnet.BamCli.CProgress(rawProgress);
if (rawCmd == Evvebex.BACnet.Bam.BRCli.CProc.cmd_t.CMD_RESTORE) {
if (progress.Type == Evvebex.BACnet.BamCli.CProgress.E_TYPE.SUCCESS || progress.Type == Evvebex.BACnet.BamCli.CProgress.E_TYPE.FAILURE) {
System.Runtime.InteropServices.GCHandle detachHandle = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(int*)((nint)b + 4)));
((Evvebex.BACnet.BamCli.CBRProc)detachHandle.Target).DetachRawArchive();
}
}
System.Runtime.InteropServices.GCHandle procHandle = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(int*)((nint)b + 4)));
Evvebex.BACnet.BamCli.CBRProc proc = (Evvebex.BACnet.BamCli.CBRProc)procHandle.Target;
System.Runtime.InteropServices.GCHandle progressHandle = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(int*)((nint)b + 8)));
((Evvebex.BACnet.BamCli.CBRProgressDg)progressHandle.Target).Invoke(proc, (Evvebex.BACnet.BamCli.CBRProc.E_CMD)rawCmd, progress);
}
/// <summary>
/// Element count is (end - begin) / 80, using the ints at offsets 16 and 12. For example, addresses
/// 1000 and 1400 give 5 elements.
/// </summary>
internal static unsafe uint CfgObjVectorSize(std.ec* b) {
return (uint)((*(int*)((nint)b + 16) - *(int*)((nint)b + 12)) / 80);
}
internal static unsafe Evvebex.BACnet.Bam.CCfgObj* CfgObjVectorAt(std.ec* b, uint _Pos) {
// The index is checked against the same count that CfgObjVectorSize returns. An index equal to the
// count, such as 5 for five elements, is sent to _invalid_parameter_noinfo.
if (_Pos >= (uint)((*(int*)((nint)b + 16) - *(int*)((nint)b + 12)) / 80)) {
_invalid_parameter_noinfo();
}
// The element address is begin + index * 80, so index 2 with begin 1000 gives 1160.
return (Evvebex.BACnet.Bam.CCfgObj*)((int)(_Pos * 80u) + *(int*)((nint)b + 12));
}
internal static unsafe msclr.ed* GcRootProcCreate(msclr.ed* b, Evvebex.BACnet.BamCli.CBRProc _ptr) {
System.IntPtr handle = System.Runtime.InteropServices.GCHandle.ToIntPtr(System.Runtime.InteropServices.GCHandle.Alloc((object)_ptr));
*(int*)b = handle.ToInt32();
return b;
}
internal static unsafe Evvebex.BACnet.BamCli.CBRProc GcRootProcRelease(msclr.ed* b) {
System.Runtime.InteropServices.GCHandle handle = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(int*)b));
object target = handle.Target;
handle.Target = null;
return (Evvebex.BACnet.BamCli.CBRProc)target;
}
/// <summary>
/// No Release counterpart exists here for the progress delegate, unlike GcRootProcRelease.
/// HandleProgressDg* offer Create, Free and Get but no Assign.
/// </summary>
internal static unsafe msclr.ee* GcRootProgressDgCreate(msclr.ee* b, Evvebex.BACnet.BamCli.CBRProgressDg _ptr) {
System.IntPtr handle = System.Runtime.InteropServices.GCHandle.ToIntPtr(System.Runtime.InteropServices.GCHandle.Alloc((object)_ptr));
*(int*)b = handle.ToInt32();
return b;
}
[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] internal static unsafe bool GcRootProcIsValid(msclr.ed* b) {
System.Runtime.InteropServices.GCHandle handle = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(int*)b));
return handle.Target != null;
}
/// <summary>
/// HandleProc* mirror the HandleStream* methods for a CBRProc: Create allocates the handle, Assign
/// retargets it, Free releases it and zeroes the slot, and Get casts the target.
/// </summary>
internal static unsafe el* HandleProcCreate(el* b, Evvebex.BACnet.BamCli.CBRProc t) {
System.IntPtr handle = System.Runtime.InteropServices.GCHandle.ToIntPtr(System.Runtime.InteropServices.GCHandle.Alloc((object)t));
*(int*)b = handle.ToInt32();
return b;
}
[System.Diagnostics.DebuggerStepThrough] internal static unsafe void HandleProcFree(el* b) {
System.Runtime.InteropServices.GCHandle handle = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(int*)b));
handle.Free();
*(int*)b = 0;
}
[System.Diagnostics.DebuggerStepThrough] internal static unsafe el* HandleProcAssign(el* b, Evvebex.BACnet.BamCli.CBRProc t) {
System.Runtime.InteropServices.GCHandle handle = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(int*)b));
handle.Target = t;
return b;
}
internal static unsafe Evvebex.BACnet.BamCli.CBRProc HandleProcGet(el* b) {
System.Runtime.InteropServices.GCHandle handle = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(int*)b));
return (Evvebex.BACnet.BamCli.CBRProc)handle.Target;
}
[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] internal static unsafe bool GcRootProgressDgIsValid(msclr.ee* b) {
System.Runtime.InteropServices.GCHandle handle = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(int*)b));
return handle.Target != null;
}
internal static unsafe em* HandleProgressDgCreate(em* b, Evvebex.BACnet.BamCli.CBRProgressDg t) {
System.IntPtr handle = System.Runtime.InteropServices.GCHandle.ToIntPtr(System.Runtime.InteropServices.GCHandle.Alloc((object)t));
*(int*)b = handle.ToInt32();
return b;
}
[System.Diagnostics.DebuggerStepThrough] internal static unsafe void HandleProgressDgFree(em* b) {
System.Runtime.InteropServices.GCHandle handle = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(int*)b));
handle.Free();
*(int*)b = 0;
}
internal static unsafe Evvebex.BACnet.BamCli.CBRProgressDg HandleProgressDgGet(em* b) {
System.Runtime.InteropServices.GCHandle handle = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(int*)b));
return (Evvebex.BACnet.BamCli.CBRProgressDg)handle.Target;
}
/// <summary>
/// GcRootFObjStream*, HandleFObjStream* and the FioProgressDg variants repeat the same handle
/// scheme for CBasicFObjStream and CFIOProgressDg. Of these, only the FObjStream handles have an
/// Assign.
/// </summary>
internal static unsafe msclr.gy* GcRootFObjStreamCreate(msclr.gy* b, Evvebex.BACnet.BamCli.CBasicFObjStream _ptr) {
System.IntPtr handle = System.Runtime.InteropServices.GCHandle.ToIntPtr(System.Runtime.InteropServices.GCHandle.Alloc((object)_ptr));
*(int*)b = handle.ToInt32();
return b;
}
internal static unsafe Evvebex.BACnet.BamCli.CBasicFObjStream GcRootFObjStreamRelease(msclr.gy* b) {
System.Runtime.InteropServices.GCHandle handle = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(int*)b));
object target = handle.Target;
handle.Target = null;
return (Evvebex.BACnet.BamCli.CBasicFObjStream)target;
}
internal static unsafe msclr.gz* GcRootFioProgressDgCreate(msclr.gz* b, Evvebex.BACnet.BamCli.CFIOProgressDg _ptr) {
System.IntPtr handle = System.Runtime.InteropServices.GCHandle.ToIntPtr(System.Runtime.InteropServices.GCHandle.Alloc((object)_ptr));
*(int*)b = handle.ToInt32();
return b;
}
[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] internal static unsafe bool GcRootFObjStreamIsValid(msclr.gy* b) {
System.Runtime.InteropServices.GCHandle handle = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(int*)b));
return handle.Target != null;
}
internal static unsafe ha* HandleFObjStreamCreate(ha* b, Evvebex.BACnet.BamCli.CBasicFObjStream t) {
System.IntPtr handle = System.Runtime.InteropServices.GCHandle.ToIntPtr(System.Runtime.InteropServices.GCHandle.Alloc((object)t));
*(int*)b = handle.ToInt32();
return b;
}
[System.Diagnostics.DebuggerStepThrough] internal static unsafe void HandleFObjStreamFree(ha* b) {
System.Runtime.InteropServices.GCHandle handle = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(int*)b));
handle.Free();
*(int*)b = 0;
}
[System.Diagnostics.DebuggerStepThrough] internal static unsafe ha* HandleFObjStreamAssign(ha* b, Evvebex.BACnet.BamCli.CBasicFObjStream t) {
System.Runtime.InteropServices.GCHandle handle = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(int*)b));
handle.Target = t;
return b;
}
internal static unsafe Evvebex.BACnet.BamCli.CBasicFObjStream HandleFObjStreamGet(ha* b) {
System.Runtime.InteropServices.GCHandle handle = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(int*)b));
return (Evvebex.BACnet.BamCli.CBasicFObjStream)handle.Target;
}
[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] internal static unsafe bool GcRootFioProgressDgIsValid(msclr.gz* b) {
System.Runtime.InteropServices.GCHandle handle = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(int*)b));
return handle.Target != null;
}
internal static unsafe hb* HandleFioProgressDgCreate(hb* b, Evvebex.BACnet.BamCli.CFIOProgressDg t) {
System.IntPtr handle = System.Runtime.InteropServices.GCHandle.ToIntPtr(System.Runtime.InteropServices.GCHandle.Alloc((object)t));
*(int*)b = handle.ToInt32();
return b;
}
[System.Diagnostics.DebuggerStepThrough] internal static unsafe void HandleFioProgressDgFree(hb* b) {
System.Runtime.InteropServices.GCHandle handle = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(int*)b));
handle.Free();
*(int*)b = 0;
}
internal static unsafe Evvebex.BACnet.BamCli.CFIOProgressDg HandleFioProgressDgGet(hb* b) {
System.Runtime.InteropServices.GCHandle handle = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(int*)b));
return (Evvebex.BACnet.BamCli.CFIOProgressDg)handle.Target;
}
/// <summary>
/// Placement form: it allocates nothing and returns _Where, so the object is built in memory the
/// caller already holds. The size argument is ignored.
/// </summary>
internal static unsafe void* @new(uint size, void* _Where) {
return _Where;
}
internal static unsafe void DestroyChar(byte* b) {
}
/// <summary>
/// These byte allocator methods keep no state of their own. The address methods return their
/// argument, Init returns b unchanged, and Destroy does nothing.
/// </summary>
internal static unsafe byte* AllocatorAddress(std.bg* b, byte* _Val) {
return _Val;
}
internal static unsafe byte* AllocatorConstAddress(std.bg* b, byte* _Val) {
return _Val;
}
internal static unsafe std.bg* AllocatorInit(std.bg* b) {
return b;
}
/// <summary>
/// Passes the pointer to delete; the count argument is not used.
/// </summary>
internal static unsafe void AllocatorDeallocate(std.bg* b, byte* _Ptr, uint count) {
delete((void*)_Ptr);
}
/// <summary>
/// Copies one byte from _Val to _Ptr and skips the copy when _Ptr is null; ConstructChar below does
/// the same.
/// </summary>
internal static unsafe void AllocatorConstruct(std.bg* b, byte* _Ptr, byte* _Val) {
if (_Ptr != null) {
*_Ptr = *_Val;
}
}
internal static unsafe void AllocatorDestroy(std.bg* b, byte* _Ptr) {
}
/// <summary>
/// Reports uint.MaxValue as the largest element count the allocator allows.
/// </summary>
internal static unsafe uint AllocatorMaxSize(std.bg* b) {
return uint.MaxValue;
}
internal static unsafe void ConstructChar(byte* _Ptr, byte* _Val) {
if (_Ptr != null) {
*_Ptr = *_Val;
}
}
/// <summary>
/// Wraps a native property-monitor notification in a CMonMsgProp built with the hub taken from the
/// GC handle at offset 76. The message is then passed to ForwardMsg on that same hub's Monitor. The
/// one handle target is cast both to CMonHubProp and to CMonHub, so the object stored there must be
/// both.
/// </summary>
internal static unsafe void RawMonPropOnNotify(Evvebex.BACnet.BamCli.CRawMonProp* b, Evvebex.BACnet.Bam.CMonBase* rawMonBase, Evvebex.BACnet.Bam.CMonBase.ntfType_t rawNtfType) {
System.Runtime.InteropServices.GCHandle hubHandle = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(int*)((nint)b + 76)));
Evvebex.BACnet.BamCli.CMonMsgProp msg = new Evvebex.BACnet.BamCli.CMonMsgProp((Evvebex.BACnet.BamCli.CMonHubProp)hubHandle.Target, rawMonBase, rawNtfType);
System.Runtime.InteropServices.GCHandle monitorHandle = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(int*)((nint)b + 76)));
((Evvebex.BACnet.BamCli.CMonHub)monitorHandle.Target).Monitor.ForwardMsg(msg);
}
/// <summary>
/// Device counterpart of RawMonPropOnNotify: the hub handle sits at offset 84, and the message is a
/// CMonMsgDev built with the CMonHubDev.
/// </summary>
internal static unsafe void RawMonDevOnNotify(Evvebex.BACnet.BamCli.CRawMonDev* b, Evvebex.BACnet.Bam.CMonBase* rawMonBase, Evvebex.BACnet.Bam.CMonBase.ntfType_t rawNtfType) {
System.Runtime.InteropServices.GCHandle hubHandle = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(int*)((nint)b + 84)));
Evvebex.BACnet.BamCli.CMonMsgDev msg = new Evvebex.BACnet.BamCli.CMonMsgDev((Evvebex.BACnet.BamCli.CMonHubDev)hubHandle.Target, rawMonBase, rawNtfType);
System.Runtime.InteropServices.GCHandle monitorHandle = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(int*)((nint)b + 84)));
((Evvebex.BACnet.BamCli.CMonHub)monitorHandle.Target).Monitor.ForwardMsg(msg);
}
/// <summary>
/// The GcRootMonHub* and HandleMonHub* methods repeat the stream handle scheme for the property and
/// device hubs. Release empties a GcRoot handle without freeing it, and Free releases a Handle slot
/// and zeroes it.
/// </summary>
internal static unsafe msclr.hn* GcRootMonHubPropCreate(msclr.hn* b, Evvebex.BACnet.BamCli.CMonHubProp _ptr) {
System.IntPtr handle = System.Runtime.InteropServices.GCHandle.ToIntPtr(System.Runtime.InteropServices.GCHandle.Alloc((object)_ptr));
*(int*)b = handle.ToInt32();
return b;
}
internal static unsafe Evvebex.BACnet.BamCli.CMonHubProp GcRootMonHubPropRelease(msclr.hn* b) {
System.Runtime.InteropServices.GCHandle handle = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(int*)b));
object target = handle.Target;
handle.Target = null;
return (Evvebex.BACnet.BamCli.CMonHubProp)target;
}
internal static unsafe msclr.ho* GcRootMonHubDevCreate(msclr.ho* b, Evvebex.BACnet.BamCli.CMonHubDev _ptr) {
System.IntPtr handle = System.Runtime.InteropServices.GCHandle.ToIntPtr(System.Runtime.InteropServices.GCHandle.Alloc((object)_ptr));
*(int*)b = handle.ToInt32();
return b;
}
internal static unsafe Evvebex.BACnet.BamCli.CMonHubDev GcRootMonHubDevRelease(msclr.ho* b) {
System.Runtime.InteropServices.GCHandle handle = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(int*)b));
object target = handle.Target;
handle.Target = null;
return (Evvebex.BACnet.BamCli.CMonHubDev)target;
}
[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] internal static unsafe bool GcRootMonHubPropIsValid(msclr.hn* b) {
System.Runtime.InteropServices.GCHandle handle = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(int*)b));
return handle.Target != null;
}
internal static unsafe hp* HandleMonHubPropCreate(hp* b, Evvebex.BACnet.BamCli.CMonHubProp t) {
System.IntPtr handle = System.Runtime.InteropServices.GCHandle.ToIntPtr(System.Runtime.InteropServices.GCHandle.Alloc((object)t));
*(int*)b = handle.ToInt32();
return b;
}
[System.Diagnostics.DebuggerStepThrough] internal static unsafe void HandleMonHubPropFree(hp* b) {
System.Runtime.InteropServices.GCHandle handle = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(int*)b));
handle.Free();
*(int*)b = 0;
}
[System.Diagnostics.DebuggerStepThrough] internal static unsafe hp* HandleMonHubPropAssign(hp* b, Evvebex.BACnet.BamCli.CMonHubProp t) {
System.Runtime.InteropServices.GCHandle handle = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(int*)b));
handle.Target = t;
return b;
}
internal static unsafe Evvebex.BACnet.BamCli.CMonHubProp HandleMonHubPropGet(hp* b) {
System.Runtime.InteropServices.GCHandle handle = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(int*)b));
return (Evvebex.BACnet.BamCli.CMonHubProp)handle.Target;
}
[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] internal static unsafe bool GcRootMonHubDevIsValid(msclr.ho* b) {
System.Runtime.InteropServices.GCHandle handle = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(int*)b));
return handle.Target != null;
}
internal static unsafe hq* HandleMonHubDevCreate(hq* b, Evvebex.BACnet.BamCli.CMonHubDev t) {
System.IntPtr handle = System.Runtime.InteropServices.GCHandle.ToIntPtr(System.Runtime.InteropServices.GCHandle.Alloc((object)t));
*(int*)b = handle.ToInt32();
return b;
}
[System.Diagnostics.DebuggerStepThrough] internal static unsafe void HandleMonHubDevFree(hq* b) {
System.Runtime.InteropServices.GCHandle handle = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(int*)b));
handle.Free();
*(int*)b = 0;
}
[System.Diagnostics.DebuggerStepThrough] internal static unsafe hq* HandleMonHubDevAssign(hq* b, Evvebex.BACnet.BamCli.CMonHubDev t) {
System.Runtime.InteropServices.GCHandle handle = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(int*)b));
handle.Target = t;
return b;
}
internal static unsafe Evvebex.BACnet.BamCli.CMonHubDev HandleMonHubDevGet(hq* b) {
System.Runtime.InteropServices.GCHandle handle = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(int*)b));
return (Evvebex.BACnet.BamCli.CMonHubDev)handle.Target;
}
}
