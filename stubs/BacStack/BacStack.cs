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

public unsafe struct tagBACSTAC_ACTION_COMMAND
{
}

public unsafe struct tagBACSTAC_ACTION_LIST
{
}

public unsafe struct tagBACSTAC_ADDRESS
{
}

public unsafe struct tagBACSTAC_ADDRESS_BINDING
{
}

public unsafe struct tagBACSTAC_BIT_STRING
{
}

public unsafe struct tagBACSTAC_CALENDAR_ENTRY
{
}

public unsafe struct tagBACSTAC_CLIENT_COV
{
}

public unsafe struct tagBACSTAC_COV_SUBSCRIPTION
{
}

public unsafe struct tagBACSTAC_DAILY_SCHEDULE
{
}

public unsafe struct tagBACSTAC_DATE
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

public unsafe struct tagBACSTAC_ERROR
{
}

public unsafe struct tagBACSTAC_EVENT_PARAMETER2
{
}

public unsafe struct tagBACSTAC_OBJECT_ID
{
}

public unsafe struct tagBACSTAC_OBJ_PROP_REF
{
}

public unsafe struct tagBACSTAC_OCTET_STRING
{
}

public unsafe struct tagBACSTAC_PRESCALE
{
}

public unsafe struct tagBACSTAC_PRI_ARRAY_ITEM
{
}

public unsafe struct tagBACSTAC_PROPERTY_CONTENTS
{
}

public unsafe struct tagBACSTAC_PROPERTY_REF
{
}

public unsafe struct tagBACSTAC_PROPERTY_STATES
{
}

public unsafe struct tagBACSTAC_READ_ACCESS_RESULT
{
}

public unsafe struct tagBACSTAC_READ_ACCESS_SPEC
{
}

public unsafe struct tagBACSTAC_READ_RESULT_ITEM
{
}

public unsafe struct tagBACSTAC_RECIPIENT
{
}

public unsafe struct tagBACSTAC_SCALE
{
}

public unsafe struct tagBACSTAC_SETPOINT_REF
{
}

public unsafe struct tagBACSTAC_SPECIAL_EVENT
{
}

public unsafe struct tagBACSTAC_TIME_STAMP
{
}

public unsafe struct tagBACSTAC_TIME_VALUE
{
}
public enum BACSTAC_STATUS { BACSTAC_STATUS_OK = 0 }
public unsafe struct bacdescr_prop_s { }
public unsafe struct bacdef_obj_s { }
public unsafe struct CSDATA_stObjCfg { }
public unsafe struct CSDATA_stPropCfg { }
namespace TSPS
{
    public static unsafe class Memory
    {
        public static void* @new(int size) { return Module1.@new((uint)size); }
        public static void delete(void* p) { Module1.delete(p); }
    }
}
public static unsafe class Module1
{
    public static void* @new(uint size) { return (void*)System.Runtime.InteropServices.Marshal.AllocHGlobal((int)size); }
    public static void delete(void* p) { if (p != null) System.Runtime.InteropServices.Marshal.FreeHGlobal((IntPtr)p); }
}
