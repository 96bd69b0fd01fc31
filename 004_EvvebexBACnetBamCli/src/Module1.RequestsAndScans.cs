/*
 * Connects managed request objects to native scan data. GCHandle slots link CBACnetReq,
 * CReadPropReq and CAbortAllReq objects to native structs, and the completion and event handlers
 * read those slots to call back into the managed request, usually before clearing the slot and
 * passing the accessor to aru. Index-based iterators walk the lists held inside CDevice and CNet,
 * each list read as a start and end address over 48-byte elements. AssignObjects and AssignDevices
 * bring one such list to another's contents, choosing a path by comparing the source count with
 * the target's count and capacity. Small helpers give counts, emptiness, bounds-checked element
 * addresses and capacity.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

internal partial class Module1
{
    /// <summary>
    /// Runs apv on self, then releases self's memory only when bit 0 of flags is set: flags 1 or 3
    /// release it, flags 0 or 2 do not. The same pointer is returned whether or not it was
    /// released.
    /// </summary>
    internal static unsafe void* DeletePortStatistics(Evvebex.BACnet.Bam.CPortStatistics* self, uint flags)
    {
        apv(self);
        bool flag = (flags & 1u) != 0u;
        if (flag)
        {
            global::Module1.delete((void*)self);
        }
        return (void*)self;
    }
    /// <summary>
    /// Each of the five Destroy*Err methods only reinterprets its pointer as a CError and passes it
    /// to aqq, so all five take one path.
    /// </summary>
    internal static unsafe void DestroyStackErr(Evvebex.BACnet.Bam.CStackErr* self)
    {
        aqq((Evvebex.BACnet.Bam.CError*)self);
    }
    internal static unsafe void DestroyUtilErr(Evvebex.BACnet.Bam.CUtilErr* self)
    {
        aqq((Evvebex.BACnet.Bam.CError*)self);
    }
    internal static unsafe void DestroyAbortErr(Evvebex.BACnet.Bam.CAbortErr* self)
    {
        aqq((Evvebex.BACnet.Bam.CError*)self);
    }
    internal static unsafe void DestroyRejectErr(Evvebex.BACnet.Bam.CRejectErr* self)
    {
        aqq((Evvebex.BACnet.Bam.CError*)self);
    }
    internal static unsafe void DestroyResultErr(Evvebex.BACnet.Bam.CResultErr* self)
    {
        aqq((Evvebex.BACnet.Bam.CError*)self);
    }
    /// <summary>
    /// ach runs first; only then does bit 0 of flags decide whether the memory is released, so a
    /// release never skips ach.
    /// </summary>
    internal static unsafe void* DeleteRawSimpleAcc(Evvebex.BACnet.BamCli.CRawSimpleAcc* self, uint flags)
    {
        ach(self);
        bool flag = (flags & 1u) != 0u;
        if (flag)
        {
            global::Module1.delete((void*)self);
        }
        return (void*)self;
    }
    /// <summary>
    /// acm runs before the optional release; flags 1 releases the memory, flags 0 keeps it and only
    /// acm's work is done.
    /// </summary>
    internal static unsafe void* DeleteRawRPAcc(Evvebex.BACnet.BamCli.CRawRPAcc* self, uint flags)
    {
        acm(self);
        bool flag = (flags & 1u) != 0u;
        if (flag)
        {
            global::Module1.delete((void*)self);
        }
        return (void*)self;
    }
    /// <summary>
    /// Allocates a normal GCHandle for request and stores its value as a 32-bit int in the first
    /// word of self. ReleaseBACnetReqRoot and HasBACnetReqRoot read the same word back.
    /// </summary>
    internal static unsafe msclr.iq* InitBACnetReqRoot(msclr.iq* self, Evvebex.BACnet.BamCli.CBACnetReq request)
    {
        IntPtr intPtr = (IntPtr)GCHandle.Alloc(request);
        *(int*)self = (int)intPtr.ToPointer();
        return self;
    }
    /// <summary>
    /// Returns the object the handle currently targets and then sets the target to null, so a
    /// second call returns null and HasBACnetReqRoot reports false afterwards. The handle value
    /// stays in the slot.
    /// </summary>
    internal static unsafe Evvebex.BACnet.BamCli.CBACnetReq ReleaseBACnetReqRoot(msclr.iq* self)
    {
        IntPtr value = new IntPtr(*(int*)self);
        GCHandle gchandle = (GCHandle)value;
        object target = gchandle.Target;
        IntPtr value2 = new IntPtr(*(int*)self);
        GCHandle gchandle2 = (GCHandle)value2;
        // The target was read above before this clear; doing these steps the other way round would
        // make the method always return null.
        gchandle2.Target = null;
        return (Evvebex.BACnet.BamCli.CBACnetReq)target;
    }
    /// <summary>
    /// Same slot layout as InitBACnetReqRoot, holding a CReadPropReq instead.
    /// </summary>
    internal static unsafe msclr.ir* InitReadPropReqRoot(msclr.ir* self, Evvebex.BACnet.BamCli.CReadPropReq request)
    {
        IntPtr intPtr = (IntPtr)GCHandle.Alloc(request);
        *(int*)self = (int)intPtr.ToPointer();
        return self;
    }
    /// <summary>
    /// Hands back the stored CReadPropReq and leaves the handle with a null target, so
    /// HasReadPropReqRoot turns false after this call.
    /// </summary>
    internal static unsafe Evvebex.BACnet.BamCli.CReadPropReq ReleaseReadPropReqRoot(msclr.ir* self)
    {
        IntPtr value = new IntPtr(*(int*)self);
        GCHandle gchandle = (GCHandle)value;
        object target = gchandle.Target;
        IntPtr value2 = new IntPtr(*(int*)self);
        GCHandle gchandle2 = (GCHandle)value2;
        gchandle2.Target = null;
        return (Evvebex.BACnet.BamCli.CReadPropReq)target;
    }
    /// <summary>
    /// True while the handle in the first word still targets an object, false once
    /// ReleaseBACnetReqRoot has run. The U1 return marshals the bool as one byte.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HasBACnetReqRoot(msclr.iq* self)
    {
        IntPtr value = new IntPtr(*(int*)self);
        GCHandle gchandle = (GCHandle)value;
        return gchandle.Target != null;
    }
    /// <summary>
    /// Allocates a handle for request into the first word of self, like the root helpers; unlike
    /// them, this slot is later released by FreeBACnetReqHandle.
    /// </summary>
    internal static unsafe it* InitBACnetReqHandle(it* self, Evvebex.BACnet.BamCli.CBACnetReq request)
    {
        IntPtr intPtr = (IntPtr)GCHandle.Alloc(request);
        *(int*)self = (int)intPtr.ToPointer();
        return self;
    }
    /// <summary>
    /// Frees the handle and zeroes the word, so the slot holds 0 until InitBACnetReqHandle runs
    /// again.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe void FreeBACnetReqHandle(it* self)
    {
        IntPtr value = new IntPtr(*(int*)self);
        GCHandle gchandle = (GCHandle)value;
        gchandle.Free();
        *(int*)self = 0;
    }
    /// <summary>
    /// Points the existing handle at request without allocating a new one; self must already hold a
    /// handle from InitBACnetReqHandle.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe it* SetBACnetReqHandle(it* self, Evvebex.BACnet.BamCli.CBACnetReq request)
    {
        IntPtr value = new IntPtr(*(int*)self);
        GCHandle gchandle = (GCHandle)value;
        gchandle.Target = request;
        return self;
    }
    /// <summary>
    /// Reads the current target; a null target casts to a null CBACnetReq.
    /// </summary>
    internal static unsafe Evvebex.BACnet.BamCli.CBACnetReq GetBACnetReqHandle(it* self)
    {
        IntPtr value = new IntPtr(*(int*)self);
        GCHandle gchandle = (GCHandle)value;
        return (Evvebex.BACnet.BamCli.CBACnetReq)gchandle.Target;
    }
    /// <summary>
    /// Same check as HasBACnetReqRoot, for the CReadPropReq slot.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HasReadPropReqRoot(msclr.ir* self)
    {
        IntPtr value = new IntPtr(*(int*)self);
        GCHandle gchandle = (GCHandle)value;
        return gchandle.Target != null;
    }
    /// <summary>
    /// The CReadPropReq handle helpers mirror the CBACnetReq ones: Init allocates, Set retargets,
    /// Get reads, and Free releases and zeroes the word.
    /// </summary>
    internal static unsafe iu* InitReadPropReqHandle(iu* self, Evvebex.BACnet.BamCli.CReadPropReq request)
    {
        IntPtr intPtr = (IntPtr)GCHandle.Alloc(request);
        *(int*)self = (int)intPtr.ToPointer();
        return self;
    }
    [DebuggerStepThrough]
    internal static unsafe void FreeReadPropReqHandle(iu* self)
    {
        IntPtr value = new IntPtr(*(int*)self);
        GCHandle gchandle = (GCHandle)value;
        gchandle.Free();
        *(int*)self = 0;
    }
    [DebuggerStepThrough]
    internal static unsafe iu* SetReadPropReqHandle(iu* self, Evvebex.BACnet.BamCli.CReadPropReq request)
    {
        IntPtr value = new IntPtr(*(int*)self);
        GCHandle gchandle = (GCHandle)value;
        gchandle.Target = request;
        return self;
    }
    internal static unsafe Evvebex.BACnet.BamCli.CReadPropReq GetReadPropReqHandle(iu* self)
    {
        IntPtr value = new IntPtr(*(int*)self);
        GCHandle gchandle = (GCHandle)value;
        return (Evvebex.BACnet.BamCli.CReadPropReq)gchandle.Target;
    }
    /// <summary>
    /// A zero first word stands for no container; IteratorBaseHasContainer tests exactly that word.
    /// </summary>
    internal static unsafe std._Iterator_base_aux* InitIteratorBase(std._Iterator_base_aux* self)
    {
        *(int*)self = 0;
        return self;
    }
    /// <summary>
    /// Copies the container's first word into the iterator, so two iterators adopted from the same
    /// container then compare equal in IteratorBaseEquals.
    /// </summary>
    internal static unsafe void AdoptIteratorContainer(std._Iterator_base_aux* self, std._Container_base_aux* container)
    {
        *(int*)self = *(int*)container;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IteratorBaseEquals(std._Iterator_base_aux* self, std._Iterator_base_aux* other)
    {
        return *(int*)self == *(int*)other;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IteratorBaseHasContainer(std._Iterator_base_aux* self)
    {
        return *(int*)self != 0;
    }
    /// <summary>
    /// The body is empty, so calling this releases nothing at either address.
    /// </summary>
    internal static unsafe void delete(void* memory, void* place)
    {
    }
    /// <summary>
    /// The iterator is two words: the list address at offset 0 and the element index at offset 4.
    /// The index is not checked here; the read methods check it.
    /// </summary>
    internal static unsafe Evvebex.BACnet.Bam.Scan.CDevice.objIdIter* InitObjIdIter(Evvebex.BACnet.Bam.Scan.CDevice.objIdIter* self, std.ea* list, uint index)
    {
        *(int*)self = (int)list;
        *(int*)((byte*)self + 4) = (int)index;
        return self;
    }
    /// <summary>
    /// Checks index against the count (end minus start, read at offsets 16 and 12, divided by 48),
    /// then passes the element at start plus index times 48 to asx with result. Example: start
    /// 0x2000 and end 0x20F0 give 240 / 48 = 5 elements; index 2 addresses 0x2060, and index 5 goes
    /// to _invalid_parameter_noinfo.
    /// </summary>
    internal static unsafe Evvebex.BACnet.Bam.CObjectId* GetObjIdIterObjectId(Evvebex.BACnet.Bam.Scan.CDevice.objIdIter* self, Evvebex.BACnet.Bam.CObjectId* result)
    {
        uint index = (uint)(*(int*)((byte*)self + 4));
        std.ea* list = (std.ea*)(*(int*)self);
        bool flag = index >= (uint)((*(int*)((byte*)list + 16) - *(int*)((byte*)list + 12)) / 48);
        if (flag)
        {
            _invalid_parameter_noinfo();
        }
        asx((Evvebex.BACnet.Bam.Scan.CObject*)((int)(index * 48u) + *(int*)((byte*)list + 12)), result);
        return result;
    }
    /// <summary>
    /// Only the index moves; nothing is checked until the iterator is read.
    /// </summary>
    internal static unsafe Evvebex.BACnet.Bam.Scan.CDevice.objIdIter* IncrementObjIdIter(Evvebex.BACnet.Bam.Scan.CDevice.objIdIter* self)
    {
        *(int*)((byte*)self + 4) = *(int*)((byte*)self + 4) + 1;
        return self;
    }
    /// <summary>
    /// Both the index and the list address must match, so equal indexes into different lists
    /// compare unequal.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ObjIdIterEquals(Evvebex.BACnet.Bam.Scan.CDevice.objIdIter* self, Evvebex.BACnet.Bam.Scan.CDevice.objIdIter* other)
    {
        return *(int*)((byte*)self + 4) == *(int*)((byte*)other + 4) && *(int*)self == *(int*)other;
    }
    /// <summary>
    /// Exact negation of ObjIdIterEquals.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ObjIdIterNotEquals(Evvebex.BACnet.Bam.Scan.CDevice.objIdIter* self, Evvebex.BACnet.Bam.Scan.CDevice.objIdIter* other)
    {
        return !(*(int*)((byte*)self + 4) == *(int*)((byte*)other + 4) && *(int*)self == *(int*)other);
    }
    /// <summary>
    /// Copies other's index, then runs AssignObjects from other's list into self's list. Self's
    /// list address stays the same, so self afterwards reads the copied elements at that index in
    /// its own list.
    /// </summary>
    internal static unsafe Evvebex.BACnet.Bam.Scan.CDevice.objIdIter* AssignObjIdIter(Evvebex.BACnet.Bam.Scan.CDevice.objIdIter* self, Evvebex.BACnet.Bam.Scan.CDevice.objIdIter* other)
    {
        *(int*)((byte*)self + 4) = *(int*)((byte*)other + 4);
        AssignObjects((std.ea*)(*(int*)self), (std.ea*)(*(int*)other));
        return self;
    }
    /// <summary>
    /// Returns null for an empty list before the index is looked at, so an iterator on an empty
    /// list yields null rather than reaching the range check. Otherwise it checks the index like
    /// GetObjIdIterObjectId and returns the element address itself.
    /// </summary>
    internal static unsafe Evvebex.BACnet.Bam.Scan.CObject* GetObjIdIterObject(Evvebex.BACnet.Bam.Scan.CDevice.objIdIter* self)
    {
        int num = *(int*)self;
        std.ea* ptr = (std.ea*)num;
        bool flag = (*(int*)((byte*)ptr + 16) - *(int*)((byte*)ptr + 12)) / 48 == 0;
        if (flag)
        {
            return null;
        }
        uint index = (uint)(*(int*)((byte*)self + 4));
        std.ea* ptr2 = (std.ea*)num;
        bool flag2 = index >= (uint)((*(int*)((byte*)ptr2 + 16) - *(int*)((byte*)ptr2 + 12)) / 48);
        if (flag2)
        {
            _invalid_parameter_noinfo();
        }
        return (Evvebex.BACnet.Bam.Scan.CObject*)((int)(index * 48u) + *(int*)((byte*)ptr2 + 12));
    }
    /// <summary>
    /// The object list lives 24 bytes into CDevice; the begin iterator points there with index 0.
    /// </summary>
    internal static unsafe Evvebex.BACnet.Bam.Scan.CDevice.objIdIter* BeginObjIds(Evvebex.BACnet.Bam.Scan.CDevice* self, Evvebex.BACnet.Bam.Scan.CDevice.objIdIter* result)
    {
        *(int*)result = (int)((byte*)self + 24);
        *(int*)((byte*)result + 4) = 0;
        return result;
    }
    /// <summary>
    /// The end index equals the element count, so a list of 3 gives index 3, which three increments
    /// from BeginObjIds reach; an empty list makes begin equal end.
    /// </summary>
    internal static unsafe Evvebex.BACnet.Bam.Scan.CDevice.objIdIter* EndObjIds(Evvebex.BACnet.Bam.Scan.CDevice* self, Evvebex.BACnet.Bam.Scan.CDevice.objIdIter* result)
    {
        Evvebex.BACnet.Bam.Scan.CDevice* ptr = (Evvebex.BACnet.Bam.Scan.CDevice*)((byte*)self + 24);
        std.ea* ptr2 = (std.ea*)ptr;
        *(int*)result = (int)ptr;
        *(int*)((byte*)result + 4) = (*(int*)((byte*)ptr2 + 16) - *(int*)((byte*)ptr2 + 12)) / 48;
        return result;
    }
    /// <summary>
    /// Same two-word layout as the object iterator, over the list found inside CNet.
    /// </summary>
    internal static unsafe Evvebex.BACnet.Bam.Scan.CNet.instNumIter* InitInstNumIter(Evvebex.BACnet.Bam.Scan.CNet.instNumIter* self, std.eb* list, uint index)
    {
        *(int*)self = (int)list;
        *(int*)((byte*)self + 4) = (int)index;
        return self;
    }
    /// <summary>
    /// Checks the index against the count, then hands the 48-byte element at that index to ate with
    /// result.
    /// </summary>
    internal static unsafe Evvebex.BACnet.Bam.CInstNum* GetInstNumIterInstNum(Evvebex.BACnet.Bam.Scan.CNet.instNumIter* self, Evvebex.BACnet.Bam.CInstNum* result)
    {
        uint index = (uint)(*(int*)((byte*)self + 4));
        std.eb* list = (std.eb*)(*(int*)self);
        bool flag = index >= (uint)((*(int*)((byte*)list + 16) - *(int*)((byte*)list + 12)) / 48);
        if (flag)
        {
            _invalid_parameter_noinfo();
        }
        ate((Evvebex.BACnet.Bam.Scan.CDevice*)((int)(index * 48u) + *(int*)((byte*)list + 12)), result);
        return result;
    }
    /// <summary>
    /// Adds one to the index word only.
    /// </summary>
    internal static unsafe Evvebex.BACnet.Bam.Scan.CNet.instNumIter* IncrementInstNumIter(Evvebex.BACnet.Bam.Scan.CNet.instNumIter* self)
    {
        *(int*)((byte*)self + 4) = *(int*)((byte*)self + 4) + 1;
        return self;
    }
    /// <summary>
    /// True only when both index and list address match.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool InstNumIterEquals(Evvebex.BACnet.Bam.Scan.CNet.instNumIter* self, Evvebex.BACnet.Bam.Scan.CNet.instNumIter* other)
    {
        return *(int*)((byte*)self + 4) == *(int*)((byte*)other + 4) && *(int*)self == *(int*)other;
    }
    /// <summary>
    /// Negates InstNumIterEquals.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool InstNumIterNotEquals(Evvebex.BACnet.Bam.Scan.CNet.instNumIter* self, Evvebex.BACnet.Bam.Scan.CNet.instNumIter* other)
    {
        return !(*(int*)((byte*)self + 4) == *(int*)((byte*)other + 4) && *(int*)self == *(int*)other);
    }
    /// <summary>
    /// Copies the index, then runs AssignDevices from other's list into self's; self keeps its own
    /// list address.
    /// </summary>
    internal static unsafe Evvebex.BACnet.Bam.Scan.CNet.instNumIter* AssignInstNumIter(Evvebex.BACnet.Bam.Scan.CNet.instNumIter* self, Evvebex.BACnet.Bam.Scan.CNet.instNumIter* other)
    {
        *(int*)((byte*)self + 4) = *(int*)((byte*)other + 4);
        AssignDevices((std.eb*)(*(int*)self), (std.eb*)(*(int*)other));
        return self;
    }
    /// <summary>
    /// An empty list yields null; otherwise the index is checked and the CDevice address at start
    /// plus index times 48 is returned.
    /// </summary>
    internal static unsafe Evvebex.BACnet.Bam.Scan.CDevice* GetInstNumIterDevice(Evvebex.BACnet.Bam.Scan.CNet.instNumIter* self)
    {
        int num = *(int*)self;
        std.eb* ptr = (std.eb*)num;
        bool flag = (*(int*)((byte*)ptr + 16) - *(int*)((byte*)ptr + 12)) / 48 == 0;
        if (flag)
        {
            return null;
        }
        uint index = (uint)(*(int*)((byte*)self + 4));
        std.eb* ptr2 = (std.eb*)num;
        bool flag2 = index >= (uint)((*(int*)((byte*)ptr2 + 16) - *(int*)((byte*)ptr2 + 12)) / 48);
        if (flag2)
        {
            _invalid_parameter_noinfo();
        }
        return (Evvebex.BACnet.Bam.Scan.CDevice*)((int)(index * 48u) + *(int*)((byte*)ptr2 + 12));
    }
    /// <summary>
    /// The device list lives 20 bytes into CNet; begin points there at index 0.
    /// </summary>
    internal static unsafe Evvebex.BACnet.Bam.Scan.CNet.instNumIter* BeginInstNums(Evvebex.BACnet.Bam.Scan.CNet* self, Evvebex.BACnet.Bam.Scan.CNet.instNumIter* result)
    {
        *(int*)result = (int)((byte*)self + 20);
        *(int*)((byte*)result + 4) = 0;
        return result;
    }
    /// <summary>
    /// The end index is the device count; with 0 devices begin and end compare equal, so a loop
    /// over them runs no times.
    /// </summary>
    internal static unsafe Evvebex.BACnet.Bam.Scan.CNet.instNumIter* EndInstNums(Evvebex.BACnet.Bam.Scan.CNet* self, Evvebex.BACnet.Bam.Scan.CNet.instNumIter* result)
    {
        Evvebex.BACnet.Bam.Scan.CNet* ptr = (Evvebex.BACnet.Bam.Scan.CNet*)((byte*)self + 20);
        std.eb* ptr2 = (std.eb*)ptr;
        *(int*)result = (int)ptr;
        *(int*)((byte*)result + 4) = (*(int*)((byte*)ptr2 + 16) - *(int*)((byte*)ptr2 + 12)) / 48;
        return result;
    }
    /// <summary>
    /// The word 8 bytes into self holds the GCHandle of the managed request. The request learns of
    /// status first, while its handle still has a target; only then is rawAbortReq passed to arz,
    /// the target cleared through ReleaseAbortAllReqRoot and self passed to aru. Clearing first
    /// would make the callback read a null target.
    /// </summary>
    internal static unsafe void OnAbortAllCompletion(Evvebex.BACnet.BamCli.CAbortAllAcc* self, Evvebex.BACnet.Bam.Scan.CRequest* rawAbortReq, BACSTAC_STATUS status)
    {
        Evvebex.BACnet.BamCli.CAbortAllAcc* ptr = (Evvebex.BACnet.BamCli.CAbortAllAcc*)((byte*)self + 8);
        IntPtr value = new IntPtr(*(int*)ptr);
        GCHandle gchandle = (GCHandle)value;
        ((Evvebex.BACnet.BamCli.CRequest)gchandle.Target).OnAbortCompletion(status);
        arz(rawAbortReq);
        ReleaseAbortAllReqRoot((msclr.jk*)ptr);
        aru((Evvebex.BACnet.Bam.Scan.CAcc*)self);
    }
    /// <summary>
    /// The GCHandle sits one word before self. Its target is read once as the CScanNetReq passed
    /// along with the event, and again as a CRequest to reach Scanner, which receives the progress
    /// event.
    /// </summary>
    internal static unsafe void OnScanNetProgress(Evvebex.BACnet.BamCli.CScanNetAcc* self, Evvebex.BACnet.Bam.Scan.CEventProgress* ev)
    {
        IntPtr value = new IntPtr(*(int*)((byte*)self - 4));
        GCHandle gchandle = (GCHandle)value;
        Evvebex.BACnet.BamCli.CScanNetReq cscanNetReq = (Evvebex.BACnet.BamCli.CScanNetReq)gchandle.Target;
        IntPtr value2 = new IntPtr(*(int*)((byte*)self - 4));
        gchandle = (GCHandle)value2;
        ((Evvebex.BACnet.BamCli.CRequest)gchandle.Target).Scanner.OnProgressEvent(cscanNetReq, ev);
    }
    /// <summary>
    /// Same handle lookup as OnScanNetProgress, forwarding a validation event to
    /// Scanner.OnValidationEvent.
    /// </summary>
    internal static unsafe void OnScanNetValidation(Evvebex.BACnet.BamCli.CScanNetAcc* self, Evvebex.BACnet.Bam.Scan.CEventValidation* ev)
    {
        IntPtr value = new IntPtr(*(int*)((byte*)self - 4));
        GCHandle gchandle = (GCHandle)value;
        Evvebex.BACnet.BamCli.CScanNetReq cscanNetReq = (Evvebex.BACnet.BamCli.CScanNetReq)gchandle.Target;
        IntPtr value2 = new IntPtr(*(int*)((byte*)self - 4));
        gchandle = (GCHandle)value2;
        ((Evvebex.BACnet.BamCli.CRequest)gchandle.Target).Scanner.OnValidationEvent(cscanNetReq, ev);
    }
    /// <summary>
    /// The count is end minus start shifted right by 3, so elements are 8 bytes; a 40-byte span
    /// gives 5.
    /// </summary>
    internal static unsafe uint PropertyCount(std.jj* self)
    {
        return (uint)(*(int*)((byte*)self + 16) - *(int*)((byte*)self + 12) >> 3);
    }
    /// <summary>
    /// In a 5-element span, position 5 goes to _invalid_parameter_noinfo; valid positions address
    /// start plus position times 8.
    /// </summary>
    internal static unsafe Evvebex.BACnet.Bam.Scan.CProperty* PropertyAt(std.jj* self, uint position)
    {
        bool flag = position >= (uint)(*(int*)((byte*)self + 16) - *(int*)((byte*)self + 12) >> 3);
        if (flag)
        {
            _invalid_parameter_noinfo();
        }
        return (Evvebex.BACnet.Bam.Scan.CProperty*)((int)(position * 8u) + *(int*)((byte*)self + 12));
    }
    /// <summary>
    /// Brings self to right's element count through one of four paths chosen by comparing sizes,
    /// each count being (end minus start) / 48. Self is compared with right by address, so
    /// assigning a list to itself returns at once.
    /// </summary>
    internal static unsafe std.ea* AssignObjects(std.ea* self, std.ea* right)
    {
        bool flag = self != right;
        if (flag)
        {
            int num = *(int*)((byte*)right + 16);
            int num2 = *(int*)((byte*)right + 12);
            int num3 = (num - num2) / 48;
            // Right empty: only age(self) runs, and self's words are not touched here.
            bool flag2 = num3 == 0;
            if (flag2)
            {
                age(self);
            }
            else
            {
                int num4 = *(int*)((byte*)self + 16);
                int num5 = *(int*)((byte*)self + 12);
                int num6 = (num4 - num5) / 48;
                // Example: right holds 2 and self holds 3, so this path runs. aiu takes right's
                // whole range and self's start, agg takes the span from aiu's return to self's old
                // end, and the end word becomes self's start plus 2 times 48.
                bool flag3 = (uint)num3 <= (uint)num6;
                if (flag3)
                {
                    Evvebex.BACnet.Bam.Scan.CObject* ptr = aiu((Evvebex.BACnet.Bam.Scan.CObject*)num2, (Evvebex.BACnet.Bam.Scan.CObject*)num, (Evvebex.BACnet.Bam.Scan.CObject*)num5);
                    agg(self, ptr, (Evvebex.BACnet.Bam.Scan.CObject*)(*(int*)((byte*)self + 16)));
                    *(int*)((byte*)self + 16) = (*(int*)((byte*)right + 16) - *(int*)((byte*)right + 12)) / 48 * 48 + *(int*)((byte*)self + 12);
                }
                else
                {
                    // Self's capacity: zero when its start word is 0, else the word at offset 20
                    // minus start, divided by 48.
                    int num7;
                    if (num5 == 0)
                    {
                        num7 = 0;
                    }
                    else
                    {
                        num7 = (*(int*)((byte*)self + 20) - num5) / 48;
                    }
                    // Example: right holds 3 and self holds 2 with capacity 4, so this path runs.
                    // aiu takes right's first 2 elements (as many as self holds) with self's
                    // start, and aiv takes right's remaining 1 with self's old end; aiv's return
                    // becomes the new end word.
                    bool flag4 = (uint)num3 <= (uint)num7;
                    if (flag4)
                    {
                        int num8 = *(int*)((byte*)right + 12);
                        Evvebex.BACnet.Bam.Scan.CObject* ptr2 = (Evvebex.BACnet.Bam.Scan.CObject*)(num6 * 48 + num8);
                        aiu((Evvebex.BACnet.Bam.Scan.CObject*)num8, ptr2, (Evvebex.BACnet.Bam.Scan.CObject*)num5);
                        *(int*)((byte*)self + 16) = (int)aiv(self, ptr2, (Evvebex.BACnet.Bam.Scan.CObject*)(*(int*)((byte*)right + 16)), (Evvebex.BACnet.Bam.Scan.CObject*)(*(int*)((byte*)self + 16)));
                    }
                    else
                    {
                        // Example: right holds 5 and self holds 2 with capacity 4, so this path
                        // runs. A nonzero old start is passed to agg over self's old range and its
                        // memory deleted before agf is asked for 5.
                        if (num5 != 0)
                        {
                            agg(self, (Evvebex.BACnet.Bam.Scan.CObject*)num5, (Evvebex.BACnet.Bam.Scan.CObject*)num4);
                            global::Module1.delete((void*)(*(int*)((byte*)self + 12)));
                        }
                        uint num9 = (uint)((*(int*)((byte*)right + 16) - *(int*)((byte*)right + 12)) / 48);
                        // The end word is written from aiv only when agf returns true; otherwise
                        // this method writes no new end.
                        bool flag5 = agf(self, num9);
                        if (flag5)
                        {
                            *(int*)((byte*)self + 16) = (int)aiv(self, (Evvebex.BACnet.Bam.Scan.CObject*)(*(int*)((byte*)right + 12)), (Evvebex.BACnet.Bam.Scan.CObject*)(*(int*)((byte*)right + 16)), (Evvebex.BACnet.Bam.Scan.CObject*)(*(int*)((byte*)self + 12)));
                        }
                    }
                }
            }
        }
        return self;
    }
    /// <summary>
    /// Same count formula the iterators use: (end minus start) / 48.
    /// </summary>
    internal static unsafe uint ObjectCount(std.ea* self)
    {
        return (uint)((*(int*)((byte*)self + 16) - *(int*)((byte*)self + 12)) / 48);
    }
    /// <summary>
    /// True when start and end are equal, or differ by under 48 bytes, since the division
    /// truncates.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ObjectsEmpty(std.ea* self)
    {
        return (*(int*)((byte*)self + 16) - *(int*)((byte*)self + 12)) / 48 == 0;
    }
    /// <summary>
    /// Bounds-checked element address at start plus position times 48; the element is not copied.
    /// </summary>
    internal static unsafe Evvebex.BACnet.Bam.Scan.CObject* ObjectAt(std.ea* self, uint position)
    {
        bool flag = position >= (uint)((*(int*)((byte*)self + 16) - *(int*)((byte*)self + 12)) / 48);
        if (flag)
        {
            _invalid_parameter_noinfo();
        }
        return (Evvebex.BACnet.Bam.Scan.CObject*)((int)(position * 48u) + *(int*)((byte*)self + 12));
    }
    /// <summary>
    /// Mirrors AssignObjects over CDevice elements, with agj for an empty right, aiw and agl where
    /// AssignObjects uses aiu and agg, aix for aiv, and agk for agf.
    /// </summary>
    internal static unsafe std.eb* AssignDevices(std.eb* self, std.eb* right)
    {
        bool flag = self != right;
        if (flag)
        {
            int num = *(int*)((byte*)right + 16);
            int num2 = *(int*)((byte*)right + 12);
            int num3 = (num - num2) / 48;
            bool flag2 = num3 == 0;
            if (flag2)
            {
                agj(self);
            }
            else
            {
                int num4 = *(int*)((byte*)self + 16);
                int num5 = *(int*)((byte*)self + 12);
                int num6 = (num4 - num5) / 48;
                // Right's count within self's count: aiw takes right's range and self's start, and
                // agl takes the span from its return to self's old end.
                bool flag3 = (uint)num3 <= (uint)num6;
                if (flag3)
                {
                    Evvebex.BACnet.Bam.Scan.CDevice* ptr = aiw((Evvebex.BACnet.Bam.Scan.CDevice*)num2, (Evvebex.BACnet.Bam.Scan.CDevice*)num, (Evvebex.BACnet.Bam.Scan.CDevice*)num5);
                    agl(self, ptr, (Evvebex.BACnet.Bam.Scan.CDevice*)(*(int*)((byte*)self + 16)));
                    *(int*)((byte*)self + 16) = (*(int*)((byte*)right + 16) - *(int*)((byte*)right + 12)) / 48 * 48 + *(int*)((byte*)self + 12);
                }
                else
                {
                    // Capacity is 0 for a zero start, else the word at offset 20 minus start,
                    // divided by 48.
                    int num7;
                    if (num5 == 0)
                    {
                        num7 = 0;
                    }
                    else
                    {
                        num7 = (*(int*)((byte*)self + 20) - num5) / 48;
                    }
                    // Right fits self's capacity but exceeds its count: a first part as long as
                    // self goes through aiw, and the rest goes through aix at self's end.
                    bool flag4 = (uint)num3 <= (uint)num7;
                    if (flag4)
                    {
                        int num8 = *(int*)((byte*)right + 12);
                        Evvebex.BACnet.Bam.Scan.CDevice* ptr2 = (Evvebex.BACnet.Bam.Scan.CDevice*)(num6 * 48 + num8);
                        aiw((Evvebex.BACnet.Bam.Scan.CDevice*)num8, ptr2, (Evvebex.BACnet.Bam.Scan.CDevice*)num5);
                        *(int*)((byte*)self + 16) = (int)aix(self, ptr2, (Evvebex.BACnet.Bam.Scan.CDevice*)(*(int*)((byte*)right + 16)), (Evvebex.BACnet.Bam.Scan.CDevice*)(*(int*)((byte*)self + 16)));
                    }
                    else
                    {
                        // Otherwise any old buffer goes through agl and delete, and the new end is
                        // written only when agk returns true.
                        if (num5 != 0)
                        {
                            agl(self, (Evvebex.BACnet.Bam.Scan.CDevice*)num5, (Evvebex.BACnet.Bam.Scan.CDevice*)num4);
                            global::Module1.delete((void*)(*(int*)((byte*)self + 12)));
                        }
                        uint num9 = (uint)((*(int*)((byte*)right + 16) - *(int*)((byte*)right + 12)) / 48);
                        bool flag5 = agk(self, num9);
                        if (flag5)
                        {
                            *(int*)((byte*)self + 16) = (int)aix(self, (Evvebex.BACnet.Bam.Scan.CDevice*)(*(int*)((byte*)right + 12)), (Evvebex.BACnet.Bam.Scan.CDevice*)(*(int*)((byte*)right + 16)), (Evvebex.BACnet.Bam.Scan.CDevice*)(*(int*)((byte*)self + 12)));
                        }
                    }
                }
            }
        }
        return self;
    }
    /// <summary>
    /// Element count from the span between start and end, 48 bytes each.
    /// </summary>
    internal static unsafe uint DeviceCount(std.eb* self)
    {
        return (uint)((*(int*)((byte*)self + 16) - *(int*)((byte*)self + 12)) / 48);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool DevicesEmpty(std.eb* self)
    {
        return (*(int*)((byte*)self + 16) - *(int*)((byte*)self + 12)) / 48 == 0;
    }
    /// <summary>
    /// Bounds-checked address of the device at position.
    /// </summary>
    internal static unsafe Evvebex.BACnet.Bam.Scan.CDevice* DeviceAt(std.eb* self, uint position)
    {
        bool flag = position >= (uint)((*(int*)((byte*)self + 16) - *(int*)((byte*)self + 12)) / 48);
        if (flag)
        {
            _invalid_parameter_noinfo();
        }
        return (Evvebex.BACnet.Bam.Scan.CDevice*)((int)(position * 48u) + *(int*)((byte*)self + 12));
    }
    /// <summary>
    /// Stores a new GCHandle for request in the first word. A slot of this type is what
    /// OnAbortAllCompletion finds 8 bytes into its accessor and clears through
    /// ReleaseAbortAllReqRoot.
    /// </summary>
    internal static unsafe msclr.jk* InitAbortAllReqRoot(msclr.jk* self, Evvebex.BACnet.BamCli.CAbortAllReq request)
    {
        IntPtr intPtr = (IntPtr)GCHandle.Alloc(request);
        *(int*)self = (int)intPtr.ToPointer();
        return self;
    }
    /// <summary>
    /// Returns the current target and nulls it; the handle value stays in the slot.
    /// </summary>
    internal static unsafe Evvebex.BACnet.BamCli.CAbortAllReq ReleaseAbortAllReqRoot(msclr.jk* self)
    {
        IntPtr value = new IntPtr(*(int*)self);
        GCHandle gchandle = (GCHandle)value;
        object target = gchandle.Target;
        IntPtr value2 = new IntPtr(*(int*)self);
        GCHandle gchandle2 = (GCHandle)value2;
        gchandle2.Target = null;
        return (Evvebex.BACnet.BamCli.CAbortAllReq)target;
    }
    /// <summary>
    /// The handle 8 bytes into self names the CScanNetReq, which receives scanAble as a CNet
    /// together with status. The target is then read and nulled in place, the same steps as a
    /// Release*Root helper, before self goes to aru.
    /// </summary>
    internal static unsafe void OnScanNetCompletion(Evvebex.BACnet.BamCli.ji* self, Evvebex.BACnet.Bam.Scan.CScanAble* scanAble, BACSTAC_STATUS status)
    {
        Evvebex.BACnet.BamCli.ji* ptr = (Evvebex.BACnet.BamCli.ji*)((byte*)self + 8);
        IntPtr value = new IntPtr(*(int*)ptr);
        GCHandle gchandle = (GCHandle)value;
        ((Evvebex.BACnet.BamCli.CScanNetReq)gchandle.Target).OnScanCompletion((Evvebex.BACnet.Bam.Scan.CNet*)scanAble, status);
        msclr.jl* requestRoot = (msclr.jl*)ptr;
        IntPtr value2 = new IntPtr(*(int*)requestRoot);
        GCHandle gchandle2 = (GCHandle)value2;
        object target = gchandle2.Target;
        IntPtr value3 = new IntPtr(*(int*)requestRoot);
        GCHandle gchandle3 = (GCHandle)value3;
        gchandle3.Target = null;
        aru((Evvebex.BACnet.Bam.Scan.CAcc*)self);
    }
    /// <summary>
    /// Tells the request of the abort status, then passes the slot to agt and self to aru, in that
    /// order.
    /// </summary>
    internal static unsafe void OnAbortNetCompletion(Evvebex.BACnet.BamCli.jm* self, Evvebex.BACnet.Bam.Scan.CScanAble* scanAble, BACSTAC_STATUS status)
    {
        Evvebex.BACnet.BamCli.jm* ptr = (Evvebex.BACnet.BamCli.jm*)((byte*)self + 8);
        IntPtr value = new IntPtr(*(int*)ptr);
        GCHandle gchandle = (GCHandle)value;
        ((Evvebex.BACnet.BamCli.CRequest)gchandle.Target).OnAbortCompletion(status);
        agt((msclr.jl*)ptr);
        aru((Evvebex.BACnet.Bam.Scan.CAcc*)self);
    }
    /// <summary>
    /// The request receives scanAble as a CDevice before agy gets the slot and aru gets self.
    /// </summary>
    internal static unsafe void OnScanDevCompletion(Evvebex.BACnet.BamCli.jn* self, Evvebex.BACnet.Bam.Scan.CScanAble* scanAble, BACSTAC_STATUS status)
    {
        Evvebex.BACnet.BamCli.jn* ptr = (Evvebex.BACnet.BamCli.jn*)((byte*)self + 8);
        IntPtr value = new IntPtr(*(int*)ptr);
        GCHandle gchandle = (GCHandle)value;
        ((Evvebex.BACnet.BamCli.CScanDevReq)gchandle.Target).OnScanCompletion((Evvebex.BACnet.Bam.Scan.CDevice*)scanAble, status);
        agy((msclr.jt*)ptr);
        aru((Evvebex.BACnet.Bam.Scan.CAcc*)self);
    }
    /// <summary>
    /// The abort status reaches the request first, then the slot's target is read and nulled, then
    /// aru runs.
    /// </summary>
    internal static unsafe void OnAbortDevCompletion(Evvebex.BACnet.BamCli.jo* self, Evvebex.BACnet.Bam.Scan.CScanAble* scanAble, BACSTAC_STATUS status)
    {
        Evvebex.BACnet.BamCli.jo* ptr = (Evvebex.BACnet.BamCli.jo*)((byte*)self + 8);
        IntPtr value = new IntPtr(*(int*)ptr);
        GCHandle gchandle = (GCHandle)value;
        ((Evvebex.BACnet.BamCli.CRequest)gchandle.Target).OnAbortCompletion(status);
        msclr.jt* requestRoot = (msclr.jt*)ptr;
        IntPtr value2 = new IntPtr(*(int*)requestRoot);
        GCHandle gchandle2 = (GCHandle)value2;
        object target = gchandle2.Target;
        IntPtr value3 = new IntPtr(*(int*)requestRoot);
        GCHandle gchandle3 = (GCHandle)value3;
        gchandle3.Target = null;
        aru((Evvebex.BACnet.Bam.Scan.CAcc*)self);
    }
    /// <summary>
    /// scanAble reaches the CScanObjReq as a CObject, then ahb gets the slot and aru gets self.
    /// </summary>
    internal static unsafe void OnScanObjCompletion(Evvebex.BACnet.BamCli.jp* self, Evvebex.BACnet.Bam.Scan.CScanAble* scanAble, BACSTAC_STATUS status)
    {
        Evvebex.BACnet.BamCli.jp* ptr = (Evvebex.BACnet.BamCli.jp*)((byte*)self + 8);
        IntPtr value = new IntPtr(*(int*)ptr);
        GCHandle gchandle = (GCHandle)value;
        ((Evvebex.BACnet.BamCli.CScanObjReq)gchandle.Target).OnScanCompletion((Evvebex.BACnet.Bam.Scan.CObject*)scanAble, status);
        ahb((msclr.ju*)ptr);
        aru((Evvebex.BACnet.Bam.Scan.CAcc*)self);
    }
    /// <summary>
    /// Same steps as OnAbortDevCompletion for the object abort: notify, clear the target, pass self
    /// to aru.
    /// </summary>
    internal static unsafe void OnAbortObjCompletion(Evvebex.BACnet.BamCli.jq* self, Evvebex.BACnet.Bam.Scan.CScanAble* scanAble, BACSTAC_STATUS status)
    {
        Evvebex.BACnet.BamCli.jq* ptr = (Evvebex.BACnet.BamCli.jq*)((byte*)self + 8);
        IntPtr value = new IntPtr(*(int*)ptr);
        GCHandle gchandle = (GCHandle)value;
        ((Evvebex.BACnet.BamCli.CRequest)gchandle.Target).OnAbortCompletion(status);
        msclr.ju* requestRoot = (msclr.ju*)ptr;
        IntPtr value2 = new IntPtr(*(int*)requestRoot);
        GCHandle gchandle2 = (GCHandle)value2;
        object target = gchandle2.Target;
        IntPtr value3 = new IntPtr(*(int*)requestRoot);
        GCHandle gchandle3 = (GCHandle)value3;
        gchandle3.Target = null;
        aru((Evvebex.BACnet.Bam.Scan.CAcc*)self);
    }
    /// <summary>
    /// Capacity in elements from the start word and the word at offset 20; a start of 0 gives 0
    /// without reading offset 20. Example: start 0x3000 and offset 20 holding 0x30C0 give 192 / 48
    /// = 4.
    /// </summary>
    internal static unsafe uint ObjectCapacity(std.ea* self)
    {
        uint num = (uint)(*(int*)((byte*)self + 12));
        bool flag = num == 0U;
        int result;
        if (flag)
        {
            result = 0;
        }
        else
        {
            result = (*(int*)((byte*)self + 20) - (int)num) / 48;
        }
        return (uint)result;
    }
}
