/*
 * Defines the value types and small classes that carry BACnet identifiers, priorities, progress
 * reports and file-object settings between managed callers and the native backup/restore library.
 * The wrapper structs keep their values inside fixed ranges by clamping or by storing a sentinel.
 * CProgress and CCfgObj are built from native structures through the NativeMethods accessors.
 * CBackup and CRestore each build their native process object in the constructor, take the address
 * binding, password and timeout just before a transfer, and release managed and native state in
 * Dispose.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using BACnetModel;
using Evvebex.BACnet.Bam;
using Evvebex.BACnet.Bam.BRCli;
using NativeMethods = Evvebex.BACnet.BamCli.BamNative;
using CRawOArchive = Evvebex.BACnet.Bam.COArchive;
using CRawIArchive = Evvebex.BACnet.Bam.CIArchive;

namespace Evvebex.BACnet.BamCli
{
	/// <summary>
	/// Wraps a BACnet instance number, whose valid range is 0 to 4194303 (2^22 − 1). Any value
	/// above that is stored as uint.MaxValue, which serves as the invalid marker.
	/// </summary>
	public struct VInstNum : IComparable, IMinMax<uint>
	{
		/// <summary>
		/// Public field, so direct assignment skips the clamping done by the constructors and the
		/// UInt setter.
		/// </summary>
		public uint num;

   public unsafe VInstNum(CInstNum* a_num)
		{
			num = NativeMethods.InstNumGetValue(a_num);
			// An out-of-range native value becomes the invalid sentinel rather than being
			// truncated; for example, 4194304 is stored as uint.MaxValue.
			if (num > 4194303)
			{
				num = uint.MaxValue;
			}
		}

		public VInstNum(uint a_num)
		{
			num = a_num;
			if (a_num > 4194303)
			{
				num = uint.MaxValue;
			}
		}

		public static implicit operator uint(VInstNum a_num)
		{
			return a_num.num;
		}

		public uint UInt
		{
			get
			{
				return num;
			}
			set
			{
				num = value;
				if (value > 4194303)
				{
					num = uint.MaxValue;
				}
			}
		}

		/// <summary>
		/// Writes the current number into the caller-supplied native object b and returns that same
		/// pointer. The invalid sentinel is written unchanged.
		/// </summary>
		public unsafe CInstNum* get_Raw(CInstNum* b)
		{
			NativeMethods.InstNumSetValue(b, num);
			return b;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool IsValid()
		{
			return num <= 4194303;
		}

		public void SetInvalid()
		{
			num = uint.MaxValue;
		}

		public uint Min => 0u;

		public uint Max => 4194303u;

		public static VInstNum Invalid => new VInstNum
		{
			num = uint.MaxValue
		};

		/// <summary>
		/// Orders by the raw number, so invalid instances (uint.MaxValue) sort after all valid
		/// ones. Throws when obj is not a boxed VInstNum.
		/// </summary>
		public int CompareTo(object obj)
		{
			uint num = this.num;
			uint other = ((VInstNum)obj).num;
			if (num != other)
			{
				int order = -1;
				// Equality has already been excluded, so this branch means num > other and flips
				// the result to +1.
				if (num >= other)
				{
					order = -order;
				}
				return order;
			}
			return 0;
		}
	}

	public partial struct VObjectId : IComparable
	{
		public E_OBJS type;

		public VInstNum instNum;

   public VObjectId(E_OBJS a_type, VInstNum a_instNum)
		{
			type = a_type;
			instNum = a_instNum;
		}

		public E_OBJS Type
		{
			get
			{
				return type;
			}
			set
			{
				type = value;
			}
		}

		public VInstNum InstanceNum
		{
			get
			{
				return instNum;
			}
			set
			{
				instNum = value;
			}
		}

		public static VObjectId Invalid => new VObjectId(default(E_OBJS), VInstNum.Invalid);

		public bool IsValid
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				// Validity depends only on the instance number; the object type is not checked.
				return instNum.num <= 4194303;
			}
		}

		public void SetInvalid()
		{
			instNum.num = uint.MaxValue;
		}
	}

	/// <summary>
	/// Array index with special values: -1 means all elements, 0 means the element count, positive
	/// values are element positions, and -2 (set by SetToInvalid) marks invalid.
	/// </summary>
	public struct VIndex : IComparable
	{
		private int idx;

		public VIndex(int idx)
		{
			this.idx = idx;
		}

		public static implicit operator int(VIndex a_idx)
		{
			return a_idx.idx;
		}

		public int Raw
		{
			get
			{
				// Any negative index is reported as -1, so the invalid value -2 reads back as -1.
				return (idx >= 0) ? idx : (-1);
			}
			set
			{
				idx = (value != -1) ? value : (-1);
			}
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool IsValid()
		{
			// Accepts -1 and above, so only values of -2 or below count as invalid.
			return idx >= -1;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool IsAllElements()
		{
			// True for every negative value, the invalid -2 included.
			return idx < 0;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool IsElementCnt()
		{
			return idx == 0;
		}

		public void SetToInvalid()
		{
			idx = -2;
		}

		public void SetToAllElements()
		{
			idx = -1;
		}

		public void SetToElementCnt()
		{
			idx = 0;
		}

		public static VIndex AllElements => new VIndex(-1);

		public static VIndex ElementCnt => new VIndex(0);

		/// <summary>
		/// Plain numeric order, so all-elements (-1) sorts before element count (0), which sorts
		/// before real indices.
		/// </summary>
		public int CompareTo(object obj)
		{
			int num = idx;
			int other = ((VIndex)obj).idx;
			if (num != other)
			{
				int order = -1;
				if (num >= other)
				{
					order = -order;
				}
				return order;
			}
			return 0;
		}
	}

	public partial struct VDevObjPropRef : IComparable
	{
		public VInstNum instNum;

		public VObjectId objId;

		public E_PROPS propId;

		public VIndex idx;

		public VDevObjPropRef(VInstNum a_instNum, VObjectId a_objId, E_PROPS a_propId, VIndex a_idx)
		{
			instNum = a_instNum;
			objId = a_objId;
			propId = a_propId;
			this.idx = a_idx;
		}

		public VInstNum InstNum
		{
			get
			{
				return instNum;
			}
			set
			{
				instNum = value;
			}
		}

		public VObjectId ObjectId
		{
			get
			{
				return objId;
			}
			set
			{
				objId = value;
			}
		}

		public E_PROPS PropertyId
		{
			get
			{
				return propId;
			}
			set
			{
				propId = value;
			}
		}

		public VIndex Index
		{
			get
			{
				return idx;
			}
			set
			{
				idx = value;
			}
		}

		public BACSTAC_PROPERTY_ID RawPropertyId
		{
			get
			{
				return (BACSTAC_PROPERTY_ID)propId;
			}
			set
			{
				propId = (E_PROPS)value;
			}
		}
	}

	/// <summary>
	/// BACnet command priority, stored as 1 to 16 with 0 meaning void, i.e. no priority. Min is 16
	/// and Max is 1 because a smaller number means a higher priority.
	/// </summary>
	public struct VPriority : IComparable, IMinMax<int>
	{
		private int prio;

		public VPriority(int prio)
		{
			// The cast to uint turns a negative input into a large number, so a single test
			// accepts only 0 to 16; for example, -3 and 17 both become 0 (void).
			if ((uint)prio <= 16u)
			{
				this.prio = prio;
			}
			else
			{
				this.prio = 0;
			}
		}

		public static implicit operator int(VPriority a_prio)
		{
			return a_prio.prio;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool IsVoid()
		{
			return prio == 0;
		}

		public void SetToVoid()
		{
			prio = 0;
		}

		public static VPriority Void => new VPriority
		{
			prio = 0
		};

		public int Raw
		{
			get
			{
				// A void priority is reported as -1 rather than 0.
				return (prio != 0) ? prio : (-1);
			}
			set
			{
				// Shifting by one and casting accepts only 1 to 16; for example, 0 gives
				// uint.MaxValue and 17 gives 16, both above 15, so either becomes void.
				if ((uint)(value - 1) <= 15u)
				{
					prio = value;
				}
				else
				{
					prio = 0;
				}
			}
		}

		public int Min => 16;

		public int Max => 1;

		/// <summary>
		/// The comparison is reversed, so a lower number ranks as greater; for example, 3 against 8
		/// returns 1 because priority 3 outranks 8.
		/// </summary>
		public int CompareTo(object obj)
		{
			int num = prio;
			int other = ((VPriority)obj).prio;
			if (num != other)
			{
				int order = 1;
				if (num >= other)
				{
					order = -order;
				}
				return order;
			}
			return 0;
		}
	}

	/// <summary>
	/// Granularity clamped to 1 to 4194303; for example, 0 becomes 1 and 5000000 becomes 4194303.
	/// The default struct value still holds 0 until a setter or constructor runs.
	/// </summary>
	public struct VGranularity : IComparable, IMinMax<uint>
	{
		private uint num;

		public VGranularity(uint num)
		{
			if (num > 4194303)
			{
				this.num = 4194303u;
			}
			else if (num < 1)
			{
				this.num = 1u;
			}
			else
			{
				this.num = num;
			}
        }

        public static implicit operator uint(VGranularity a_num)
		{
			return a_num.num;
		}

		public uint Value
		{
			get
			{
				return num;
			}
			set
			{
				if (value > 4194303)
				{
					num = 4194303u;
				}
				else if (value < 1)
				{
					num = 1u;
				}
				else
				{
					num = value;
				}
			}
		}

		public int CompareTo(object obj)
		{
			return num.CompareTo(((VGranularity)obj).num);
		}

		public uint Min => 1u;

		public uint Max => 4194303u;
	}

	/// <summary>
	/// BACnet network number clamped to 0 to 65535, where 0 is read as the local network and 65535
	/// as global broadcast.
	/// </summary>
	public struct VNetworkNum : IComparable, IMinMax<uint>
	{
		
		public enum E_NETWORK
		{
			GLOBAL = 2,
			REMOTE = 1,
			LOCAL = 0
		}

		private uint num;

		public VNetworkNum(E_NETWORK scope)
		{
			// Sets num first because the Scope setter leaves it unchanged for an undefined enum
			// value, so such a value ends up as 1 (remote).
			num = 1u;
			Scope = scope;
		}

		public VNetworkNum(uint num)
		{
			// Clamps the parameter before storing it; for example, 70000 becomes 65535.
			num = ((num <= 65535) ? num : 65535u);
			this.num = num;
		}

		public uint Value
		{
			get
			{
				return num;
			}
			set
			{
				if (value > 65535)
				{
					value = 65535u;
				}
				num = value;
			}
		}

		public E_NETWORK Scope
		{
			get
			{
				switch (num)
				{
				case 0u:
					return E_NETWORK.LOCAL;
				case 65535u:
					return E_NETWORK.GLOBAL;
				default:
					// Every number from 1 to 65534 counts as remote.
					return E_NETWORK.REMOTE;
				}
			}
			set
			{
				switch (value)
				{
				case E_NETWORK.LOCAL:
					num = 0u;
					break;
				case E_NETWORK.GLOBAL:
					num = 65535u;
					break;
				case E_NETWORK.REMOTE:
					// Remote scope alone does not name a network, so 1 is written as a placeholder
					// number.
					num = 1u;
					break;
				default:
					Debug.Print("Ignoring invalid scope.");
					break;
				}
			}
		}

		public int CompareTo(object obj)
		{
			return num.CompareTo(((VNetworkNum)obj).num);
		}

		public uint Min => 0u;

		public uint Max => 65535u;
	}

	public class CPair<T>
	{
		protected T first;

		protected T second;

		public virtual T First
		{
			get
			{
				return first;
			}
			set
			{
				first = value;
			}
		}

		public virtual T Second
		{
			get
			{
				return second;
			}
			set
			{
				second = value;
			}
		}

		public CPair(T first, T second)
		{
			this.first = first;
			this.second = second;
		}
	}

	/// <summary>
	/// Summary of a file object for display. The constructor sets every string to empty, whereas
	/// default(VObjInfo) leaves them null.
	/// </summary>
	public struct VObjInfo
	{
		public VObjectId ObjId;

		public string ObjName;

		public string FileType;

		public string Description;

		public uint Size;

		public VObjInfo(VObjectId vid)
		{
			ObjId = vid;
			ObjName = string.Empty;
			FileType = string.Empty;
			Description = string.Empty;
			Size = 0u;
		}
	}

	public class CDevAddrBinding
	{
		private VInstNum instNum;

		private CAddressBacVal addr;

		public VInstNum InstNum
		{
			get
			{
				return instNum;
			}
			set
			{
				instNum = value;
			}
		}

		public CAddressBacVal Address
		{
			get
			{
				return addr;
			}
			set
			{
				addr = value;
			}
		}

		public CDevAddrBinding(VInstNum instNum, CAddressBacVal addr)
		{
			this.instNum = instNum;
			this.addr = addr;
		}

		public CDevAddrBinding()
		{
			// The default binding points at instance 0 with a newly created empty address.
			instNum = new VInstNum
			{
				num = 0u
			};
			addr = new CAddressBacVal();
		}
	}

	/// <summary>
	/// One progress event from a backup or restore operation. Reference and both sizes have
	/// separate flags, which become true only when their setters run, so callers must check the
	/// Is...Valid properties before reading those values.
	/// </summary>
	public class CProgress
	{
		public enum E_TYPE : uint
		{
			COMPLETION,
			FAILURE,
			RESULT,
			RETRYING,
			KEEP_ALIVE,
			N_OF_M_ELEMENTS,
			SENDING_READING_PROPERTY,
			SENDING_WRITING_PROPERTY,
			SENDING_START_BACKUP,
			SENDING_END_BACKUP,
			SENDING_START_RESTORE,
			SENDING_END_RESTORE,
			SENDING_ABORT_RESTORE,
			SENDING_COLDSTART,
			SENDING_WARMSTART,
			SENDING_TIME_SYNCHRONIZATION,
			SENDING_UTC_TIME_SYNCHRONIZATION,
			SENDING_LIFE_SAFETY_OPERATION
		}

		private bool refValid;

		private bool currSizeValid;

		private bool totalSizeValid;

		private E_TYPE type;

		private IFailure result;

		private VDevObjPropRef @ref;

		private uint currSize;

		private uint totalSize;

		public E_TYPE Type => type;

		public IFailure Result
		{
			get
			{
				return result;
			}
			set
			{
				result = value;
			}
		}

		public VDevObjPropRef Reference
		{
			get
			{
				return @ref;
			}
			set
			{
				@ref = value;
				refValid = true;
			}
		}

		public uint CurrSize
		{
			get
			{
				return currSize;
			}
			set
			{
				currSize = value;
				currSizeValid = true;
			}
		}

		public uint TotalSize
		{
			get
			{
				return totalSize;
			}
			set
			{
				totalSize = value;
				totalSizeValid = true;
			}
		}

		public bool IsResultValid
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return result != null;
			}
		}

		public bool IsReferenceValid
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return refValid;
			}
		}

		public bool IsCurrSizeValid
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return currSizeValid;
			}
		}

		public bool IsTotalSizeValid
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return totalSizeValid;
			}
		}

		public bool IsPercentageValid
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return currSizeValid && totalSizeValid;
			}
		}

		public uint Percentage
		{
			get
			{
				if (currSizeValid && totalSizeValid)
				{
					// For example, currSize 50 and totalSize 200 give 0.25 × 100 = 25. The
					// fraction is truncated when cast to uint.
					return (uint)((double)(float)currSize / (float)totalSize * 100.0);
				}
				return 0u;
			}
		}

		public bool IsCompletion
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return type == E_TYPE.COMPLETION;
			}
		}

		/// <summary>
		/// The type field keeps its default value of 0, so an event built this way reports
		/// IsCompletion as true.
		/// </summary>
		public CProgress(IFailure a_failure)
		{
			result = a_failure;
		}

		public unsafe CProgress(Evvebex.BACnet.Bam.CProgress* raw)
			: this()
		{
			type = (E_TYPE)raw->type;
			// Each optional native field is copied only when its native flag is nonzero, and
			// copying it sets the matching managed flag through the property setter.
			if (raw->refValid != 0)
			{
				Reference = new VDevObjPropRef(new VInstNum(raw->propRef.devInst), new VObjectId(&raw->propRef.objId), (E_PROPS)raw->propRef.propId, new VIndex(raw->propRef.index));
			}
			if (raw->currValid != 0)
			{
				CurrSize = raw->curr;
			}
			if (raw->totalValid != 0)
			{
				TotalSize = raw->total;
			}
			// The failure result is converted only for completion events; for any other type,
			// Result stays null.
			if (type == E_TYPE.COMPLETION)
			{
				result = NativeMethods.ToFailure(&raw->result);
			}
		}

		public CProgress()
		{
			refValid = false;
			currSizeValid = false;
			totalSizeValid = false;
			result = null;
		}
	}

	public class CCfgObj
	{
		private VObjectId m_objId;

		private CFileAccessMethBacVal.E_FILE_ACCESS_METHOD m_accessMethod;

		private uint m_fileSize;

		private uint m_recordCount;

		private CStringBacVal m_objName;

		private CStringBacVal m_fileType;

		private CStringBacVal m_description;

        public VObjectId ObjectId
        {
            get
            {
                return m_objId;
            }
            set
            {
                m_objId = value;
            }
        }

        public CFileAccessMethBacVal.E_FILE_ACCESS_METHOD AccessMethod
		{
			get
			{
				return m_accessMethod;
			}
			set
			{
				m_accessMethod = value;
			}
		}

		public uint FileSize
		{
			get
			{
				return m_fileSize;
			}
			set
			{
				m_fileSize = value;
			}
		}

		public uint RecordCount
		{
			get
			{
				return m_recordCount;
			}
			set
			{
				m_recordCount = value;
			}
		}

		public CStringBacVal ObjectName
		{
			get
			{
				return m_objName;
			}
			set
			{
				m_objName = value;
			}
		}

		public CStringBacVal FileType
		{
			get
			{
				return m_fileType;
			}
			set
			{
				m_fileType = value;
			}
		}

		public CStringBacVal Description
		{
			get
			{
				return m_description;
			}
			set
			{
				m_description = value;
			}
		}

		/// <summary>
		/// Reads each setting through native accessors. A string setting whose native pointer is
		/// null stays null, so callers must handle null for the name, file type and description.
		/// </summary>
		public unsafe CCfgObj(Evvebex.BACnet.Bam.CCfgObj* rawCfgObj)
		{
			m_objName = null;
			m_fileType = null;
			m_description = null;
			m_objId = new VObjectId(NativeMethods.CfgObjGetObjectId(rawCfgObj));
			m_accessMethod = NativeMethods.CfgObjGetAccessMethod(rawCfgObj);
			m_fileSize = NativeMethods.CfgObjGetFileSize(rawCfgObj);
			m_recordCount = NativeMethods.CfgObjGetRecordCount(rawCfgObj);
			if (NativeMethods.CfgObjGetObjectName(rawCfgObj) != null)
			{
				m_objName = new CStringBacVal(new IntPtr(NativeMethods.CfgObjGetObjectName(rawCfgObj)));
			}
			if (NativeMethods.CfgObjGetFileType(rawCfgObj) != null)
			{
				m_fileType = new CStringBacVal(new IntPtr(NativeMethods.CfgObjGetFileType(rawCfgObj)));
			}
			if (NativeMethods.CfgObjGetDescription(rawCfgObj) != null)
			{
				m_description = new CStringBacVal(new IntPtr(NativeMethods.CfgObjGetDescription(rawCfgObj)));
			}
		}

		public CCfgObj()
		{
			// By default this is a stream-access FILE object with instance 0, zero size and zero
			// records, and no strings.
			m_objId = new VObjectId
			{
				type = E_OBJS.FILE,
				instNum = new VInstNum
				{
					num = 0u
				}
			};
			m_accessMethod = CFileAccessMethBacVal.E_FILE_ACCESS_METHOD.FILE_ACCESS_STREAM;
			m_fileSize = 0u;
			m_recordCount = 0u;
			m_objName = null;
			m_fileType = null;
			m_description = null;
		}
	}

	public partial class CBackup : CBRProc
	{
		private unsafe CRawOArchive* m_rawOArchive;

		/// <summary>
		/// Allocates a fixed-size native block and constructs the native backup object in place. If
		/// construction throws, the flag stays false and the block is deleted. If the allocation
		/// returns null, m_rawProc ends up null. Any exception reaches the outer finally, which
		/// disposes the base.
		/// </summary>
		public unsafe CBackup(CBRClient client)
			: base(client)
		{
			m_rawOArchive = null;
			bool bOk = false;
			try
			{
				Evvebex.BACnet.Bam.BRCli.CBackup* ptr = (Evvebex.BACnet.Bam.BRCli.CBackup*)NativeMethods.@new(1156u);
				bool constructed = false;
				Evvebex.BACnet.Bam.BRCli.CBackup* result;
				try
				{
					if (ptr != null)
					{
						result = NativeMethods.BackupConstruct(ptr, m_client.m_rawClient);
						constructed = true;
					}
					else
					{
						result = null;
						constructed = true;
					}
				}
				finally
				{
					if (!constructed)
					{
						NativeMethods.delete(ptr);
                    }
				}
				m_rawProc = (CProc*)result;
				bOk = true;
			}
			finally
			{
				if (!bOk)
				{
					base.Dispose(true);
				}
			}
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool ReadWithAdressbindíng(CDevAddrBinding binding, CStringBacVal pwd, uint timeoutSec, VObjectId objId, Stream writableStream)
		{
			m_binding = binding;
			m_pwd = pwd;
			m_timeoutSec = timeoutSec;
			return Read(objId, writableStream);
		}

		/// <summary>
		/// The true branch releases managed resources, the false branch native ones. In both
		/// branches the try/finally runs the base Dispose even if the release throws.
		/// </summary>
		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool b)
		{
			if (b)
			{
				try
				{
					ReleaseManaged();
				}
				finally
				{
					base.Dispose(true);
				}
			}
			else
			{
				try
				{
					ReleaseNative();
				}
				finally
				{
					base.Dispose(false);
				}
			}
		}
	}

	public partial class CRestore : CBRProc
	{
		private unsafe CRawIArchive* m_rawIArchive;

		/// <summary>
		/// Same construction pattern as CBackup: a fixed-size native block is constructed as a
		/// restore object, the block is deleted if construction throws, and the base is disposed on
		/// any failure.
		/// </summary>
		public unsafe CRestore(CBRClient client)
			: base(client)
		{
			m_rawIArchive = null;
			bool bOk = false;
			try
			{
				Evvebex.BACnet.Bam.BRCli.CRestore* ptr = (Evvebex.BACnet.Bam.BRCli.CRestore*)NativeMethods.@new(1156u);
				bool constructed = false;
				Evvebex.BACnet.Bam.BRCli.CRestore* result;
				try
				{
					if (ptr != null)
					{
						result = NativeMethods.RestoreConstruct(ptr, m_client.m_rawClient);
						constructed = true;
					}
					else
					{
						result = null;
						constructed = true;
					}
				}
				finally
				{
					if (!constructed)
					{
						NativeMethods.delete(ptr);
                    }
				}
				m_rawProc = (CProc*)result;
				bOk = true;
			}
			finally
			{
				if (!bOk)
				{
					base.Dispose(true);
				}
			}
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool WriteWithAdressbindíng(CDevAddrBinding binding, CStringBacVal pwd, uint timeoutSec, VObjectId objId, Stream readableStream)
		{
			m_binding = binding;
			m_pwd = pwd;
			m_timeoutSec = timeoutSec;
			return Write(objId, readableStream);
		}

		/// <summary>
		/// Mirrors CBackup.Dispose: managed or native release first, with the base Dispose always
		/// run afterwards.
		/// </summary>
		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool b)
		{
			if (b)
			{
				try
				{
					ReleaseManaged();
				}
				finally
				{
					base.Dispose(true);
				}
			}
			else
			{
				try
				{
					ReleaseNative();
				}
				finally
				{
					base.Dispose(false);
				}
			}
		}
	}

	/// <summary>
	/// Holds a progress delegate as an object in a public field that can be invoked later.
	/// </summary>
	internal class CBRProgressDg
	{
		public CBRProc.DProgress Invoke;

		public CBRProgressDg(CBRProc.DProgress a_dg)
		{
			Invoke = a_dg;
		}
	}
}
