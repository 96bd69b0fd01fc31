// Stands in for the native BACnet stack (BACSTAC, its memory helpers TSPS and the bacdef definitions library)
// that BACnetModel was written against: its types, with the fields the model reads and writes, and its allocators.
using System;
using System.Runtime.InteropServices;

/// <summary>BACSTAC data types; the numbers are BACnetModel's E_DATATYPES_NEW.</summary>
public enum BACSTAC_DATA_TYPE
{
    BACSTAC_DATA_TYPE_NEW_STANDARD = -5,
    BACSTAC_DATA_TYPE_PROPRIETARY = -4,
    BACSTAC_DATA_TYPE_EXTENDED = -3,
    BACSTAC_DATA_TYPE_ANY_PRIMITIVE = -2,
    BACSTAC_DATA_TYPE_INVALID = -1,
    BACSTAC_DATA_TYPE_NULL = 0,
    BACSTAC_DATA_TYPE_BOOLEAN = 1,
    BACSTAC_DATA_TYPE_UNSIGNED = 2,
    BACSTAC_DATA_TYPE_SIGNED = 3,
    BACSTAC_DATA_TYPE_REAL = 4,
    BACSTAC_DATA_TYPE_DOUBLE = 5,
    BACSTAC_DATA_TYPE_OCTET_STRING = 6,
    BACSTAC_DATA_TYPE_ANY_CHAR_STRING = 7,
    BACSTAC_DATA_TYPE_BIT_STRING = 8,
    BACSTAC_DATA_TYPE_ENUMERATED = 9,
    BACSTAC_DATA_TYPE_DATE = 10,
    BACSTAC_DATA_TYPE_TIME = 11,
    BACSTAC_DATA_TYPE_OBJECT_ID = 12,
    BACSTAC_DATA_TYPE_CHAR_STRING = 13,
    BACSTAC_DATA_TYPE_DBCS_STRING = 14,
    BACSTAC_DATA_TYPE_JIS_C_6226_STRING = 15,
    BACSTAC_DATA_TYPE_UCS_4_STRING = 16,
    BACSTAC_DATA_TYPE_UCS_2_STRING = 17,
    BACSTAC_DATA_TYPE_ISO_8859_1_STRING = 18,
    BACSTAC_DATA_TYPE_PRI_ARRAY_ITEM = 19,
    BACSTAC_DATA_TYPE_ADDRESS = 20,
    BACSTAC_DATA_TYPE_DATE_TIME = 21,
    BACSTAC_DATA_TYPE_OBJ_PROP_REF = 22,
    BACSTAC_DATA_TYPE_PROPERTY_STATES = 23,
    BACSTAC_DATA_TYPE_DATE_RANGE = 24,
    BACSTAC_DATA_TYPE_WEEK_N_DAY = 25,
    BACSTAC_DATA_TYPE_CALENDAR_ENTRY = 26,
    BACSTAC_DATA_TYPE_TIME_VALUE = 27,
    BACSTAC_DATA_TYPE_SPECIAL_EVENT = 28,
    BACSTAC_DATA_TYPE_PROPERTY_VALUE = 29,
    BACSTAC_DATA_TYPE_RECIPIENT = 30,
    BACSTAC_DATA_TYPE_SETPOINT_REF = 31,
    BACSTAC_DATA_TYPE_DESTINATION = 32,
    BACSTAC_DATA_TYPE_DAILY_SCHEDULE = 33,
    BACSTAC_DATA_TYPE_TIME_STAMP = 34,
    BACSTAC_DATA_TYPE_PROP_REF = 35,
    BACSTAC_DATA_TYPE_ADDRESS_BINDING = 36,
    BACSTAC_DATA_TYPE_DEV_OBJ_PROP_REF = 37,
    BACSTAC_DATA_TYPE_CLIENT_COV = 38,
    BACSTAC_DATA_TYPE_LOG_RECORD = 39,
    BACSTAC_DATA_TYPE_ACTION_LIST = 40,
    BACSTAC_DATA_TYPE_READ_ACCESS_SPEC = 41,
    BACSTAC_DATA_TYPE_READ_ACCESS_RESULT = 42,
    BACSTAC_DATA_TYPE_EVENT_PARAMETER2 = 43,
    BACSTAC_DATA_TYPE_COV_SUBSCRIPTION = 44,
    BACSTAC_DATA_TYPE_DEV_OBJ_REF = 45,
    BACSTAC_DATA_TYPE_DEV_OBJ_PROP_VALUE = 46,
    BACSTAC_DATA_TYPE_ACCUMULATOR_RECORD = 47,
    BACSTAC_DATA_TYPE_PRESCALE = 48,
    BACSTAC_DATA_TYPE_SCALE = 49,
    BACSTAC_DATA_TYPE_ACTION_COMMAND = 50,
    BACSTAC_DATA_TYPE_SHED_LEVEL = 51,
    BACSTAC_DATA_TYPE_VT_SESSION = 52,
    BACSTAC_DATA_TYPE_SESSION_KEY = 53,
    BACSTAC_DATA_TYPE_EVENT_LOG_RECORD = 54,
    BACSTAC_DATA_TYPE_LOG_MULTI_RECORD = 55,
    BACSTAC_DATA_TYPE_AUTHN_POLICY = 56,
    BACSTAC_DATA_TYPE_AUTHN_FACTOR = 57,
    BACSTAC_DATA_TYPE_ACCESS_RULE = 58,
    BACSTAC_DATA_TYPE_ACCESS_RIGHTS = 59,
    BACSTAC_DATA_TYPE_AUTHN_FACTOR_FORMAT = 60,
    BACSTAC_DATA_TYPE_CRED_AUTHN_FACTOR = 61,
    BACSTAC_DATA_TYPE_OPT_CHAR_STRING = 62,
    BACSTAC_DATA_TYPE_MAX = 63,
}

/// <summary>Property identifier as stored in the native -1 terminated lists.</summary>
public enum BACSTAC_PROPERTY_ID : int
{
}

public enum BACSTAC_OBJECT_TYPE : int
{
}

public enum bacdef_grp_id_e : int { }
public enum bacdef_subgrp_id_e : int { }
public enum bacdef_alts_id_e : int { }

public enum BACSTAC_STATUS : uint
{
    // the statuses 004 names (numbers as CTSMStatus.E_CODE where it has them)
    BACSTAC_STATUS_SUCCESS = 0,
    BACSTAC_STATUS_ACK = 1,
    BACSTAC_STATUS_CANCEL = 8,
    BACSTAC_STATUS_OPERATIONAL_PROBLEM = 9,
    BACSTAC_STATUS_BUSY = 17,
    BACSTAC_STATUS_NO_RESOURCES = 33,
    BACSTAC_STATUS_TIMEOUT = 48,
    BACSTAC_STATUS_ABORTED = 56
}

// Error, reject and abort codes and the DBCS string of the stack (named by 004; numbers as BACnet's)
public enum BACSTAC_ERROR_CLASS : uint { }
public enum BACSTAC_ERROR_CODE : uint { }
public enum BACSTAC_REJECT_REASON : uint { }
public enum BACSTAC_ABORT_REASON : uint { }

public unsafe struct tagBACSTAC_DBCS_STRING
{
    public uint charset;
    public sbyte* str;
}

public enum BACSTAC_CLIENT_COV : int
{
    BACSTAC_CLIENT_COV_REAL = 0,
    BACSTAC_CLIENT_COV_NULL = 1
}

/// <summary>Data types of the property values, as the EBacStac property type table names them.</summary>
public enum EBacStac : int
{
    BAC_PROP_BOOLEAN = 1,
    BAC_PROP_UNSIGNED = 2,
    BAC_PROP_ENUM = 9,
    BAC_PROP_OID = 12,
    BAC_PROP_ACTION_LIST = 40,
    BAC_PROP_ACTION_COMMAND = 50
}

/// <summary>BACnet object type numbers of the stack.</summary>
public static class BACNETOBJENUM
{
    public const int OT_LIFE_SAFETY_POINT = 21;
    public const int OT_LIFE_SAFETY_ZONE = 22;
}

/// <summary>
/// The contents of a property value: data type, pointer to the data, its length and the number of
/// elements.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 24)]
public unsafe struct tagBACSTAC_PROPERTY_CONTENTS
{
    [FieldOffset(0)] public BACSTAC_DATA_TYPE datatype;
    [FieldOffset(4)] public int appTag;
    [FieldOffset(8)] public void* content;
    [FieldOffset(16)] public uint length;
    [FieldOffset(20)] public uint elements;
}

public struct tagBACSTAC_OBJECT_ID
{
    public uint type;
    public uint instance;
}

public struct tagBACSTAC_DATE
{
    public ushort year;
    public byte month;
    public byte dayOfMonth;
    public byte dayOfWeek;
}

public struct tagBACSTAC_TIME
{
    public byte hour;
    public byte minute;
    public byte second;
    public byte hundredths;
}

public struct tagBACSTAC_TIME_VALUE
{
    public tagBACSTAC_TIME time;
    public tagBACSTAC_PROPERTY_CONTENTS value;
}

public unsafe struct tagBACSTAC_TIME_STAMP
{
    public int eTag;
    public tagBACSTAC_PROPERTY_CONTENTS value;
}

public unsafe struct tagBACSTAC_DAILY_SCHEDULE
{
    public int Size;
    public void* Data;
}

public unsafe struct tagBACSTAC_SPECIAL_EVENT
{
    public tagBACSTAC_PROPERTY_CONTENTS period;
    public tagBACSTAC_TIME_VALUE* listOfTimeValues;
    public int listOfTimeValuesSize;
    public byte eventPriority;
}

public struct tagBACSTAC_CLIENT_COV
{
    public int click_here;
    public float increment;
}

public struct tagBACSTAC_PRESCALE
{
    public uint multiplier;
    public uint moduloDivide;
}

public struct tagBACSTAC_SCALE
{
    public int tag;
    public float value;
}

public struct tagBACSTAC_PROPERTY_REF
{
    public uint propId;
    public uint index;
}

public struct tagBACSTAC_SETPOINT_REF
{
    public int isValid;
    public tagBACSTAC_OBJECT_ID objectId;
    public uint propId;
    public uint arrayIndex;
}

public unsafe struct tagBACSTAC_READ_ACCESS_SPEC
{
    public tagBACSTAC_OBJECT_ID objectId;
    public int numItems;
    public void* items;
}

public struct tagBACSTAC_ERROR
{
    public uint errorClass;
    public uint errorCode;
}

public unsafe struct tagBACSTAC_ADDRESS
{
    public ushort netNum;
    public byte netNumInd;
    public byte macLength;
    public fixed byte mac[8];
}

public struct tagBACSTAC_ADDRESS_BINDING
{
    public tagBACSTAC_OBJECT_ID objectId;
    public tagBACSTAC_ADDRESS address;
}

public unsafe struct tagBACSTAC_ACTION_COMMAND
{
}

public unsafe struct tagBACSTAC_ACTION_LIST
{
}

public unsafe struct tagBACSTAC_BIT_STRING
{
}

public unsafe struct tagBACSTAC_CALENDAR_ENTRY
{
}

public unsafe struct tagBACSTAC_COV_SUBSCRIPTION
{
}

public unsafe struct tagBACSTAC_DATE_RANGE
{
}

public unsafe struct tagBACSTAC_DESTINATION
{
}

public unsafe struct tagBACSTAC_DEV_OBJ_PROP_REF
{
}

public unsafe struct tagBACSTAC_DEV_OBJ_REF
{
}

public unsafe struct tagBACSTAC_EP_BUFR_PARAM
{
}

public unsafe struct tagBACSTAC_EP_FLIMIT_PARAM2
{
}

public unsafe struct tagBACSTAC_EP_URANGE_PARAM
{
}

public unsafe struct tagBACSTAC_EVENT_PARAMETER2
{
}

public unsafe struct tagBACSTAC_OBJ_PROP_REF
{
}

public unsafe struct tagBACSTAC_OCTET_STRING
{
}

public unsafe struct tagBACSTAC_PRI_ARRAY_ITEM
{
}

public unsafe struct tagBACSTAC_PROPERTY_STATES
{
}

public unsafe struct tagBACSTAC_READ_ACCESS_RESULT
{
}

public unsafe struct tagBACSTAC_READ_RESULT_ITEM
{
}

public unsafe struct tagBACSTAC_RECIPIENT
{
}

/// <summary>The definition of a property (bacdef): id, data type, default, sizes, flags and groups.</summary>
[StructLayout(LayoutKind.Explicit, Size = 0x14)]
public struct bacdef_prop_s
{
    [FieldOffset(0x0)] public int id;
    [FieldOffset(0x4)] public int type;
    /// <summary>Index of the default value in the definitions table; -1 for none.</summary>
    [FieldOffset(0x8)] public int dflt;
    [FieldOffset(0xC)] public byte size;
    [FieldOffset(0xD)] public byte elements;
    [FieldOffset(0xE)] public ushort flags;
    [FieldOffset(0x10)] public byte info;
    [FieldOffset(0x11)] public byte group;
    [FieldOffset(0x12)] public byte subgroup;
    [FieldOffset(0x13)] public byte alts;
}

/// <summary>The description of a property of an object type: its id and its definition at 0x1C.</summary>
[StructLayout(LayoutKind.Explicit, Size = 0x30)]
public struct bacdescr_prop_s
{
    [FieldOffset(0x0)] public int propId;
    [FieldOffset(0x4)] public int objType;
    [FieldOffset(0x1C)] public bacdef_prop_s def;
}

/// <summary>The definition of an object type: -1 terminated lists of its mandatory and optional properties, and their descriptions.</summary>
public unsafe struct bacdef_obj_s
{
    public int objType;
    public BACSTAC_PROPERTY_ID* man;
    public BACSTAC_PROPERTY_ID* opt;
    public bacdescr_prop_s* props;
    public uint propCnt;
}

/// <summary>The configuration of a property (configurable, required, default access).</summary>
public struct CSDATA_stPropCfg
{
    public int id;
    public uint flags;
}

/// <summary>The configuration of an object type: its properties' configurations, in the order of the descriptions.</summary>
public unsafe struct CSDATA_stObjCfg
{
    public int type;
    public void* propCfg;
    public void* metaPropDescr;
    public int numMetaProps;
}

namespace TSPS
{
    /// <summary>The TSPS memory helpers.</summary>
    public static unsafe class Memory
    {
        public static void* @new(int size) { return Module1.@new((uint)size); }
        public static void* @new(uint size) { return Module1.@new(size); }
        public static void delete(void* p) { Module1.delete(p); }
    }
}

/// <summary>The native heap of the stack: allocations over Marshal.AllocHGlobal.</summary>
public static unsafe class Module1
{
    public static void* @new(uint size) { return (void*)Marshal.AllocHGlobal((int)size); }
    public static void* calloc(uint count, uint size)
    {
        byte* p = (byte*)Marshal.AllocHGlobal((int)(count * size));
        for (uint i = 0; i < count * size; i++) p[i] = 0;
        return p;
    }
    public static void delete(void* p) { if (p != null) Marshal.FreeHGlobal((IntPtr)p); }
    public static void free(void* p) { delete(p); }

    public static BACSTAC_PROPERTY_ID* bacdef_get_grp_by_id(bacdef_grp_id_e id) { return BacDef.GetGroup(0, (int)id); }
    public static BACSTAC_PROPERTY_ID* bacdef_get_subgrp_by_id(bacdef_subgrp_id_e id) { return BacDef.GetGroup(1, (int)id); }
    public static BACSTAC_PROPERTY_ID* bacdef_get_alts_by_id(bacdef_alts_id_e id) { return BacDef.GetGroup(2, (int)id); }
    public static bacdef_obj_s* bacdef_get_obj(BACSTAC_OBJECT_TYPE type) { return BacDef.GetObj((int)type); }
    /// <summary>A new copy of the default value of a definition (the caller frees it), or null.</summary>
    public static tagBACSTAC_PROPERTY_CONTENTS* bacdef_get_dflt(bacdef_prop_s* prop) { return BacDef.GetDefault(prop->dflt); }

    /// <summary>Converts bytes of a code page (UTF-8 or Latin-1) to UTF-16; with no output buffer it counts.</summary>
    public static int MultiByteToWideChar(uint codePage, uint flags, byte* mb, int mbCount, char* wc, int wcCount)
    {
        System.Text.Encoding enc = System.Text.Encoding.GetEncoding(codePage == 65001 ? 65001 : 28591);
        if (mbCount < 0)
        {
            mbCount = 0;
            while (mb[mbCount] != 0) mbCount++;
            mbCount++;
        }
        int n = enc.GetCharCount(mb, mbCount);
        if (wc == null || wcCount == 0) return n;
        return enc.GetChars(mb, mbCount, wc, wcCount);
    }

    /// <summary>Converts UTF-16 to bytes of a code page (UTF-8 or Latin-1); with no output buffer it counts.</summary>
    public static int WideCharToMultiByte(uint codePage, uint flags, char* wc, int wcCount, byte* mb, int mbCount, byte* defChar, int* usedDef)
    {
        System.Text.Encoding enc = System.Text.Encoding.GetEncoding(codePage == 65001 ? 65001 : 28591);
        if (wcCount < 0)
        {
            wcCount = 0;
            while (wc[wcCount] != 0) wcCount++;
            wcCount++;
        }
        int n = enc.GetByteCount(wc, wcCount);
        if (mb == null || mbCount == 0) return n;
        return enc.GetBytes(wc, wcCount, mb, mbCount);
    }
}

/// <summary>The allocators of the BACSTAC part of the stack.</summary>
public static unsafe class BACstac
{
    public static void* @new(uint size) { return Module1.@new(size); }
    public static void delete(void* p) { Module1.delete(p); }
}

public static unsafe class CHeap
{
    public static void* new_(uint size) { return Module1.@new(size); }
    public static void delete(void* p) { Module1.delete(p); }
}

public static unsafe class NativeHeap
{
    public static void delete(void* p) { Module1.delete(p); }
}

/// <summary>The bacdef and configuration entry points of the nwabac module.</summary>
public static unsafe class NwabacModule
{
    public static bacdef_obj_s* bacdef_get_obj(BACSTAC_OBJECT_TYPE type) { return BacDef.GetObj((int)type); }
    /// <summary>The configuration of an object type, or null for a type without definitions.</summary>
    public static CSDATA_stObjCfg* csdata_get_obj_cfg(int type) { return BacDef.GetObjCfg(type); }
    /// <summary>The object types that have definitions.</summary>
    public static int[] bacdef_get_obj_types() { return BacDef.ObjectTypes(); }
    public static void delete(void* p) { Module1.delete(p); }
}
