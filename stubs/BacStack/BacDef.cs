// Stands in for the definitions library of the native BACnet stack (bacdef) and the object
// configuration of the nwabac module (CSDATA): per object type its required and optional
// properties (ASHRAE 135), per property its data type, flags, groups and default value.
// A small table in code, built into native memory on first use, not the whole standard.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

internal static unsafe class BacDef
{
    // data types (the numbers of BACSTAC_DATA_TYPE)
    const int NUL = 0, BOOL = 1, UNS = 2, SGN = 3, REAL = 4, DBL = 5, OCT = 6, BITS = 8, ENUM = 9, DATE = 10, TIME = 11, OID = 12, STR = 13,
        PRIO = 19, ADDR = 20, DT = 21, OPR = 22, DRANGE = 24, CAL = 26, TV = 27, SPEV = 28, RCPT = 30, DEST = 32, DSCHED = 33,
        TSTAMP = 34, ABIND = 36, DOPR = 37, CCOV = 38, LOGREC = 39, COVSUB = 44, ANY = -2,
        SPREF = 31, ACTL = 40, RASPEC = 41, RARES = 42, EVPAR = 43, DOREF = 45, ACCREC = 47, PRESCL = 48, SCL = 49;

    // property flags (CBacInfoProp.E_PROPERTY_FLAGS)
    const ushort OPT = 1, ARR = 64, LST = 128, FCMD = 512, CMD = 1024, RO = 0xC000, RW = 0x4000;

    // oblerio flags (COblerioBacInfoProp.E_OBLERIO_FLAGS)
    const uint FORBIDDEN = 4;

    /// <summary>Property ids (ASHRAE 135) of the properties in this table.</summary>
    static readonly Dictionary<string, int> P = new Dictionary<string, int>
    {
        {"ACKED_TRANSITIONS",0},{"ACK_REQUIRED",1},{"ACTIVE_TEXT",4},{"ALARM_VALUE",6},{"ALARM_VALUES",7},{"APDU_SEGMENT_TIMEOUT",10},
        {"APDU_TIMEOUT",11},{"APP_SOFTWARE_VERSION",12},{"ARCHIVE",13},{"CHANGE_OF_STATE_COUNT",15},{"CHANGE_OF_STATE_TIME",16},
        {"NOTIFICATION_CLASS",17},{"COV_INCREMENT",22},{"DATELIST",23},{"DEADBAND",25},{"DESCRIPTION",28},{"DEVICE_ADDRESS_BINDING",30},
        {"DEVICE_TYPE",31},{"EFFECTIVE_PERIOD",32},{"ELAPSED_ACTIVE_TIME",33},{"EVENT_ENABLE",35},{"EVENT_STATE",36},{"EXCEPTION_SCHEDULE",38},
        {"FAULT_VALUES",39},{"FEEDBACK_VALUE",40},{"FILE_ACCESS_METHOD",41},{"FILE_SIZE",42},{"FILE_TYPE",43},{"FIRMWARE_REVISION",44},
        {"HIGH_LIMIT",45},{"INACTIVE_TEXT",46},{"LIMIT_ENABLE",52},{"OBJ_PROP_REFERENCES_LIST",54},{"LOCAL_DATE",56},{"LOCAL_TIME",57},
        {"LOCATION",58},{"LOW_LIMIT",59},{"MAX_APDU_LENGTH_ACCEPTED",62},{"MAX_INFO_FRAMES",63},{"MAX_MASTER",64},{"MAX_PRES_VALUE",65},
        {"MINIMUM_OFF_TIME",66},{"MINIMUM_ON_TIME",67},{"MIN_PRES_VALUE",69},{"MODEL_NAME",70},{"MODIFICATION_DATE",71},{"NOTIFY_TYPE",72},
        {"NUMBER_OF_APDU_RETRIES",73},{"NUMBER_OF_STATES",74},{"OBJECT_IDENTIFIER",75},{"OBJECT_LIST",76},{"OBJECT_NAME",77},
        {"OBJECT_TYPE",79},{"OUT_OF_SERVICE",81},{"POLARITY",84},{"PRESENT_VALUE",85},{"PRIORITY",86},{"PRIORITY_ARRAY",87},
        {"PROT_OBJ_TYPES_SUPPORTED",96},{"PROT_SERVICES_SUPPORTED",97},{"PROT_VERSION",98},{"READ_ONLY",99},{"RECIPIENT_LIST",102},
        {"RELIABILITY",103},{"RELINQUISH_DEFAULT",104},{"RESOLUTION",106},{"SEGMENTATION_SUPPORTED",107},{"STATE_TEXT",110},
        {"STATUS_FLAGS",111},{"SYSTEM_STATUS",112},{"TIME_DELAY",113},{"TIME_OF_ACTIVE_TIME_RESET",114},{"TIME_OF_STATE_COUNT_RESET",115},
        {"UNITS",117},{"UTC_OFFSET",119},{"VENDOR_IDENTIFIER",120},{"VENDOR_NAME",121},{"WEEKLY_SCHEDULE",123},{"BUFFER_SIZE",126},
        {"EVENT_TIME_STAMPS",130},{"LOG_BUFFER",131},{"LOG_DEVICE_OBJ_PROP",132},{"ENABLE",133},{"LOG_INTERVAL",134},
        {"PROTOCOL_REVISION",139},{"RECORDS_SINCE_NOTIFY",140},{"RECORD_COUNT",141},{"START_TIME",142},{"STOP_TIME",143},
        {"STOP_WHEN_FULL",144},{"TOTAL_RECORD_COUNT",145},{"DATABASE_REVISION",155},{"SCHEDULE_DEFAULT",174},{"LOGGING_TYPE",197},
        {"ACTION",2},{"ACTION_TEXT",3},{"ALL_WRITES_SUCCESSFUL",9},{"BIAS",14},{"CONTROLLED_VAR_REFERENCE",19},{"CONTROLLED_VAR_UNITS",20},
        {"CONTROLLED_VAR_VALUE",21},{"DERIVATIVE_CONSTANT",26},{"DERIVATIVE_CONSTANT_UNITS",27},{"DESCRIPTION_OF_HALT",29},{"ERROR_LIMIT",34},
        {"EVENT_TYPE",37},{"IN_PROCESS",47},{"INSTANCE_OF",48},{"INTEGRAL_CONSTANT",49},{"INTEGRAL_CONSTANT_UNITS",50},{"GROUP_MEMBERS_LIST",53},
        {"MANIPULATED_VAR_REFERENCE",60},{"MAXIMUM_OUTPUT",61},{"MINIMUM_OUTPUT",68},{"OBJECT_PROPERTY_REFERENCE",78},{"OUTPUT_UNITS",82},
        {"EVENT_PARAMETERS",83},{"PRIORITY_FOR_WRITING",88},{"PROGRAM_CHANGE",90},{"PROGRAM_LOCATION",91},{"PROGRAM_STATE",92},
        {"PROPORTIONAL_CONST",93},{"PROPORTIONAL_CONST_UNITS",94},{"REASON_FOR_HALT",100},{"SETPOINT",108},{"SETPOINT_REFERENCE",109},
        {"ATTEMPTED_SAMPLES",124},{"AVERAGE_VALUE",125},{"MAXIMUM_VALUE",135},{"MINIMUM_VALUE",136},{"VALID_SAMPLES",146},{"WINDOW_INTERVAL",147},
        {"WINDOW_SAMPLES",148},{"MAXIMUM_VALUE_TIMESTAMP",149},{"MINIMUM_VALUE_TIMESTAMP",150},{"VARIANCE_VALUE",151},{"DIRECT_READING",156},
        {"MAINTENANCE_REQUIRED",158},{"MEMBER_OF",159},{"MODE",160},{"OPERATION_EXPECTED",161},{"SETTING",162},{"SILENCED",163},
        {"TRACKING_VALUE",164},{"ZONE_MEMBERS",165},{"LIFE_SAFETY_ALARM_VALUES",166},{"ACCEPTED_MODES",175},{"ADJUST_VALUE",176},{"COUNT",177},
        {"COUNT_BEFORE_CHANGE",178},{"COUNT_CHANGE_TIME",179},{"COV_PERIOD",180},{"INPUT_REFERENCE",181},{"LIMIT_MONITORING_INTERVAL",182},
        {"LOGGING_OBJECT",183},{"LOGGING_RECORD",184},{"PRESCALE",185},{"PULSE_RATE",186},{"SCALE",187},{"SCALE_FACTOR",188},{"UPDATE_TIME",189},
        {"VALUE_BEFORE_CHANGE",190},{"VALUE_SET",191},{"VALUE_CHANGE_TIME",192},
    };

    /// <summary>Data type and flags of each property; "type:prop" entries override for one object type.</summary>
    static readonly Dictionary<string, int[]> PropType = new Dictionary<string, int[]>
    {
        {"ACKED_TRANSITIONS",new[]{BITS,RO}},{"ACK_REQUIRED",new[]{BITS,0}},{"ACTIVE_TEXT",new[]{STR,0}},{"ALARM_VALUE",new[]{ENUM,0}},
        {"ALARM_VALUES",new[]{UNS,LST}},{"APDU_SEGMENT_TIMEOUT",new[]{UNS,0}},{"APDU_TIMEOUT",new[]{UNS,0}},{"APP_SOFTWARE_VERSION",new[]{STR,RO}},
        {"ARCHIVE",new[]{BOOL,0}},{"CHANGE_OF_STATE_COUNT",new[]{UNS,0}},{"CHANGE_OF_STATE_TIME",new[]{DT,RO}},{"NOTIFICATION_CLASS",new[]{UNS,0}},
        {"COV_INCREMENT",new[]{REAL,0}},{"DATELIST",new[]{CAL,LST}},{"DEADBAND",new[]{REAL,0}},{"DESCRIPTION",new[]{STR,0}},
        {"DEVICE_ADDRESS_BINDING",new[]{ABIND,LST|RO}},{"DEVICE_TYPE",new[]{STR,0}},{"EFFECTIVE_PERIOD",new[]{DRANGE,0}},
        {"ELAPSED_ACTIVE_TIME",new[]{UNS,0}},{"EVENT_ENABLE",new[]{BITS,0}},{"EVENT_STATE",new[]{ENUM,RO}},{"EXCEPTION_SCHEDULE",new[]{SPEV,ARR}},
        {"FAULT_VALUES",new[]{UNS,LST}},{"FEEDBACK_VALUE",new[]{ENUM,0}},{"FILE_ACCESS_METHOD",new[]{ENUM,RO}},{"FILE_SIZE",new[]{UNS,0}},
        {"FILE_TYPE",new[]{STR,0}},{"FIRMWARE_REVISION",new[]{STR,RO}},{"HIGH_LIMIT",new[]{REAL,0}},{"INACTIVE_TEXT",new[]{STR,0}},
        {"LIMIT_ENABLE",new[]{BITS,0}},{"OBJ_PROP_REFERENCES_LIST",new[]{DOPR,LST}},{"LOCAL_DATE",new[]{DATE,RO}},{"LOCAL_TIME",new[]{TIME,RO}},
        {"LOCATION",new[]{STR,0}},{"LOW_LIMIT",new[]{REAL,0}},{"MAX_APDU_LENGTH_ACCEPTED",new[]{UNS,RO}},{"MAX_INFO_FRAMES",new[]{UNS,0}},
        {"MAX_MASTER",new[]{UNS,0}},{"MAX_PRES_VALUE",new[]{REAL,0}},{"MINIMUM_OFF_TIME",new[]{UNS,0}},{"MINIMUM_ON_TIME",new[]{UNS,0}},
        {"MIN_PRES_VALUE",new[]{REAL,0}},{"MODEL_NAME",new[]{STR,RO}},{"MODIFICATION_DATE",new[]{DT,RO}},{"NOTIFY_TYPE",new[]{ENUM,0}},
        {"NUMBER_OF_APDU_RETRIES",new[]{UNS,0}},{"NUMBER_OF_STATES",new[]{UNS,0}},{"OBJECT_IDENTIFIER",new[]{OID,RO}},{"OBJECT_LIST",new[]{OID,ARR|RO}},
        {"OBJECT_NAME",new[]{STR,RW}},{"OBJECT_TYPE",new[]{ENUM,RO}},{"OUT_OF_SERVICE",new[]{BOOL,0}},{"POLARITY",new[]{ENUM,0}},
        {"PRESENT_VALUE",new[]{REAL,0}},{"PRIORITY",new[]{UNS,ARR}},{"PRIORITY_ARRAY",new[]{PRIO,ARR|RO}},{"PROT_OBJ_TYPES_SUPPORTED",new[]{BITS,RO}},
        {"PROT_SERVICES_SUPPORTED",new[]{BITS,RO}},{"PROT_VERSION",new[]{UNS,RO}},{"READ_ONLY",new[]{BOOL,RO}},{"RECIPIENT_LIST",new[]{DEST,LST}},
        {"RELIABILITY",new[]{ENUM,0}},{"RELINQUISH_DEFAULT",new[]{REAL,0}},{"RESOLUTION",new[]{REAL,RO}},{"SEGMENTATION_SUPPORTED",new[]{ENUM,RO}},
        {"STATE_TEXT",new[]{STR,ARR}},{"STATUS_FLAGS",new[]{BITS,RO}},{"SYSTEM_STATUS",new[]{ENUM,RO}},{"TIME_DELAY",new[]{UNS,0}},
        {"TIME_OF_ACTIVE_TIME_RESET",new[]{DT,RO}},{"TIME_OF_STATE_COUNT_RESET",new[]{DT,RO}},{"UNITS",new[]{ENUM,0}},{"UTC_OFFSET",new[]{SGN,0}},
        {"VENDOR_IDENTIFIER",new[]{UNS,RO}},{"VENDOR_NAME",new[]{STR,RO}},{"WEEKLY_SCHEDULE",new[]{DSCHED,ARR}},{"BUFFER_SIZE",new[]{UNS,0}},
        {"EVENT_TIME_STAMPS",new[]{TSTAMP,ARR|RO}},{"LOG_BUFFER",new[]{LOGREC,LST|RO}},{"LOG_DEVICE_OBJ_PROP",new[]{DOPR,0}},{"ENABLE",new[]{BOOL,0}},
        {"LOG_INTERVAL",new[]{UNS,0}},{"PROTOCOL_REVISION",new[]{UNS,RO}},{"RECORDS_SINCE_NOTIFY",new[]{UNS,RO}},{"RECORD_COUNT",new[]{UNS,0}},
        {"START_TIME",new[]{DT,0}},{"STOP_TIME",new[]{DT,0}},{"STOP_WHEN_FULL",new[]{BOOL,0}},{"TOTAL_RECORD_COUNT",new[]{UNS,RO}},
        {"DATABASE_REVISION",new[]{UNS,RO}},{"SCHEDULE_DEFAULT",new[]{ANY,0}},{"LOGGING_TYPE",new[]{ENUM,0}},
        {"BI:PRESENT_VALUE",new[]{ENUM,0}},{"BO:PRESENT_VALUE",new[]{ENUM,CMD}},{"BV:PRESENT_VALUE",new[]{ENUM,CMD}},
        {"MSI:PRESENT_VALUE",new[]{UNS,0}},{"MSO:PRESENT_VALUE",new[]{UNS,CMD}},{"MSV:PRESENT_VALUE",new[]{UNS,CMD}},
        {"AO:PRESENT_VALUE",new[]{REAL,CMD}},{"AV:PRESENT_VALUE",new[]{REAL,CMD}},{"SCHEDULE:PRESENT_VALUE",new[]{ANY,RO}},
        {"BO:RELINQUISH_DEFAULT",new[]{ENUM,0}},{"BV:RELINQUISH_DEFAULT",new[]{ENUM,0}},{"MSO:RELINQUISH_DEFAULT",new[]{UNS,0}},
        {"MSV:RELINQUISH_DEFAULT",new[]{UNS,0}},{"BV:ALARM_VALUE",new[]{ENUM,0}},{"CALENDAR:PRESENT_VALUE",new[]{BOOL,RO}},
        {"ACTION",new[]{ACTL,ARR}},{"ACTION_TEXT",new[]{STR,ARR}},{"ALL_WRITES_SUCCESSFUL",new[]{BOOL,RO}},{"BIAS",new[]{REAL,0}},
        {"CONTROLLED_VAR_REFERENCE",new[]{OPR,0}},{"CONTROLLED_VAR_UNITS",new[]{ENUM,0}},{"CONTROLLED_VAR_VALUE",new[]{REAL,RO}},
        {"DERIVATIVE_CONSTANT",new[]{REAL,0}},{"DERIVATIVE_CONSTANT_UNITS",new[]{ENUM,0}},{"DESCRIPTION_OF_HALT",new[]{STR,RO}},{"ERROR_LIMIT",new[]{REAL,0}},
        {"EVENT_TYPE",new[]{ENUM,RO}},{"IN_PROCESS",new[]{BOOL,RO}},{"INSTANCE_OF",new[]{STR,RO}},{"INTEGRAL_CONSTANT",new[]{REAL,0}},
        {"INTEGRAL_CONSTANT_UNITS",new[]{ENUM,0}},{"GROUP_MEMBERS_LIST",new[]{RASPEC,LST}},{"MANIPULATED_VAR_REFERENCE",new[]{OPR,0}},
        {"MAXIMUM_OUTPUT",new[]{REAL,0}},{"MINIMUM_OUTPUT",new[]{REAL,0}},{"OBJECT_PROPERTY_REFERENCE",new[]{DOPR,0}},{"OUTPUT_UNITS",new[]{ENUM,0}},
        {"EVENT_PARAMETERS",new[]{EVPAR,0}},{"PRIORITY_FOR_WRITING",new[]{UNS,0}},{"PROGRAM_CHANGE",new[]{ENUM,0}},{"PROGRAM_LOCATION",new[]{STR,RO}},
        {"PROGRAM_STATE",new[]{ENUM,RO}},{"PROPORTIONAL_CONST",new[]{REAL,0}},{"PROPORTIONAL_CONST_UNITS",new[]{ENUM,0}},{"REASON_FOR_HALT",new[]{ENUM,RO}},
        {"SETPOINT",new[]{REAL,0}},{"SETPOINT_REFERENCE",new[]{SPREF,0}},{"ATTEMPTED_SAMPLES",new[]{UNS,0}},{"AVERAGE_VALUE",new[]{REAL,RO}},
        {"MAXIMUM_VALUE",new[]{REAL,RO}},{"MINIMUM_VALUE",new[]{REAL,RO}},{"VALID_SAMPLES",new[]{UNS,RO}},{"WINDOW_INTERVAL",new[]{UNS,0}},
        {"WINDOW_SAMPLES",new[]{UNS,0}},{"MAXIMUM_VALUE_TIMESTAMP",new[]{DT,RO}},{"MINIMUM_VALUE_TIMESTAMP",new[]{DT,RO}},{"VARIANCE_VALUE",new[]{REAL,RO}},
        {"DIRECT_READING",new[]{REAL,RO}},{"MAINTENANCE_REQUIRED",new[]{ENUM,0}},{"MEMBER_OF",new[]{DOREF,LST}},{"MODE",new[]{ENUM,0}},
        {"OPERATION_EXPECTED",new[]{ENUM,RO}},{"SETTING",new[]{UNS,0}},{"SILENCED",new[]{ENUM,RO}},{"TRACKING_VALUE",new[]{ENUM,RO}},
        {"ZONE_MEMBERS",new[]{DOREF,LST}},{"LIFE_SAFETY_ALARM_VALUES",new[]{ENUM,LST}},{"ACCEPTED_MODES",new[]{ENUM,LST|RO}},{"ADJUST_VALUE",new[]{REAL,0}},
        {"COUNT",new[]{UNS,RO}},{"COUNT_BEFORE_CHANGE",new[]{UNS,RO}},{"COUNT_CHANGE_TIME",new[]{DT,RO}},{"COV_PERIOD",new[]{UNS,0}},
        {"INPUT_REFERENCE",new[]{OPR,0}},{"LIMIT_MONITORING_INTERVAL",new[]{UNS,0}},{"LOGGING_OBJECT",new[]{OID,0}},{"LOGGING_RECORD",new[]{ACCREC,RO}},
        {"PRESCALE",new[]{PRESCL,0}},{"PULSE_RATE",new[]{UNS,0}},{"SCALE",new[]{SCL,0}},{"SCALE_FACTOR",new[]{REAL,0}},{"UPDATE_TIME",new[]{DT,RO}},
        {"VALUE_BEFORE_CHANGE",new[]{UNS,RO}},{"VALUE_SET",new[]{UNS,0}},{"VALUE_CHANGE_TIME",new[]{DT,RO}},
        {"LOOP:ACTION",new[]{ENUM,0}},{"COMMAND:PRESENT_VALUE",new[]{UNS,0}},{"GROUP:PRESENT_VALUE",new[]{RARES,LST|RO}},
        {"ACCUMULATOR:PRESENT_VALUE",new[]{UNS,0}},{"ACCUMULATOR:MAX_PRES_VALUE",new[]{UNS,0}},{"ACCUMULATOR:HIGH_LIMIT",new[]{UNS,0}},
        {"ACCUMULATOR:LOW_LIMIT",new[]{UNS,0}},{"LSP:PRESENT_VALUE",new[]{ENUM,0}},{"LSZ:PRESENT_VALUE",new[]{ENUM,0}},{"LSP:ALARM_VALUES",new[]{ENUM,LST}},
        {"LSZ:ALARM_VALUES",new[]{ENUM,LST}},{"LSP:FAULT_VALUES",new[]{ENUM,LST}},{"LSZ:FAULT_VALUES",new[]{ENUM,LST}},
    };

    static readonly string Intrinsic = " TIME_DELAY NOTIFICATION_CLASS HIGH_LIMIT LOW_LIMIT DEADBAND LIMIT_ENABLE ALARM_VALUE ALARM_VALUES FAULT_VALUES EVENT_ENABLE ACKED_TRANSITIONS NOTIFY_TYPE EVENT_TIME_STAMPS";

    /// <summary>Per object type: short name, type number, mandatory | optional properties.</summary>
    static readonly string[] Objects =
    {
        "AI 0 OBJECT_IDENTIFIER OBJECT_NAME OBJECT_TYPE PRESENT_VALUE STATUS_FLAGS EVENT_STATE OUT_OF_SERVICE UNITS | DESCRIPTION DEVICE_TYPE RELIABILITY UPDATE_INTERVAL MIN_PRES_VALUE MAX_PRES_VALUE RESOLUTION COV_INCREMENT" + Intrinsic,
        "AO 1 OBJECT_IDENTIFIER OBJECT_NAME OBJECT_TYPE PRESENT_VALUE STATUS_FLAGS EVENT_STATE OUT_OF_SERVICE UNITS PRIORITY_ARRAY RELINQUISH_DEFAULT | DESCRIPTION DEVICE_TYPE RELIABILITY MIN_PRES_VALUE MAX_PRES_VALUE RESOLUTION COV_INCREMENT" + Intrinsic,
        "AV 2 OBJECT_IDENTIFIER OBJECT_NAME OBJECT_TYPE PRESENT_VALUE STATUS_FLAGS EVENT_STATE OUT_OF_SERVICE UNITS | DESCRIPTION RELIABILITY PRIORITY_ARRAY RELINQUISH_DEFAULT COV_INCREMENT" + Intrinsic,
        "BI 3 OBJECT_IDENTIFIER OBJECT_NAME OBJECT_TYPE PRESENT_VALUE STATUS_FLAGS EVENT_STATE OUT_OF_SERVICE POLARITY | DESCRIPTION DEVICE_TYPE RELIABILITY INACTIVE_TEXT ACTIVE_TEXT CHANGE_OF_STATE_TIME CHANGE_OF_STATE_COUNT TIME_OF_STATE_COUNT_RESET ELAPSED_ACTIVE_TIME TIME_OF_ACTIVE_TIME_RESET" + Intrinsic,
        "BO 4 OBJECT_IDENTIFIER OBJECT_NAME OBJECT_TYPE PRESENT_VALUE STATUS_FLAGS EVENT_STATE OUT_OF_SERVICE POLARITY PRIORITY_ARRAY RELINQUISH_DEFAULT | DESCRIPTION DEVICE_TYPE RELIABILITY INACTIVE_TEXT ACTIVE_TEXT CHANGE_OF_STATE_TIME CHANGE_OF_STATE_COUNT TIME_OF_STATE_COUNT_RESET ELAPSED_ACTIVE_TIME TIME_OF_ACTIVE_TIME_RESET MINIMUM_OFF_TIME MINIMUM_ON_TIME FEEDBACK_VALUE" + Intrinsic,
        "BV 5 OBJECT_IDENTIFIER OBJECT_NAME OBJECT_TYPE PRESENT_VALUE STATUS_FLAGS EVENT_STATE OUT_OF_SERVICE | DESCRIPTION RELIABILITY INACTIVE_TEXT ACTIVE_TEXT CHANGE_OF_STATE_TIME CHANGE_OF_STATE_COUNT TIME_OF_STATE_COUNT_RESET ELAPSED_ACTIVE_TIME TIME_OF_ACTIVE_TIME_RESET MINIMUM_OFF_TIME MINIMUM_ON_TIME PRIORITY_ARRAY RELINQUISH_DEFAULT" + Intrinsic,
        "CALENDAR 6 OBJECT_IDENTIFIER OBJECT_NAME OBJECT_TYPE PRESENT_VALUE DATELIST | DESCRIPTION",
        "COMMAND 7 OBJECT_IDENTIFIER OBJECT_NAME OBJECT_TYPE PRESENT_VALUE IN_PROCESS ALL_WRITES_SUCCESSFUL ACTION | DESCRIPTION ACTION_TEXT",
        "DEVICE 8 OBJECT_IDENTIFIER OBJECT_NAME OBJECT_TYPE SYSTEM_STATUS VENDOR_NAME VENDOR_IDENTIFIER MODEL_NAME FIRMWARE_REVISION APP_SOFTWARE_VERSION PROT_VERSION PROTOCOL_REVISION PROT_SERVICES_SUPPORTED PROT_OBJ_TYPES_SUPPORTED OBJECT_LIST MAX_APDU_LENGTH_ACCEPTED SEGMENTATION_SUPPORTED APDU_TIMEOUT NUMBER_OF_APDU_RETRIES DEVICE_ADDRESS_BINDING DATABASE_REVISION | LOCATION DESCRIPTION LOCAL_TIME LOCAL_DATE UTC_OFFSET APDU_SEGMENT_TIMEOUT MAX_MASTER MAX_INFO_FRAMES",
        "EVENT_ENROLLMENT 9 OBJECT_IDENTIFIER OBJECT_NAME OBJECT_TYPE EVENT_TYPE NOTIFY_TYPE EVENT_PARAMETERS OBJECT_PROPERTY_REFERENCE EVENT_STATE EVENT_ENABLE ACKED_TRANSITIONS NOTIFICATION_CLASS EVENT_TIME_STAMPS | DESCRIPTION",
        "FILE 10 OBJECT_IDENTIFIER OBJECT_NAME OBJECT_TYPE FILE_TYPE FILE_SIZE MODIFICATION_DATE ARCHIVE READ_ONLY FILE_ACCESS_METHOD | DESCRIPTION",
        "GROUP 11 OBJECT_IDENTIFIER OBJECT_NAME OBJECT_TYPE GROUP_MEMBERS_LIST PRESENT_VALUE | DESCRIPTION",
        "LOOP 12 OBJECT_IDENTIFIER OBJECT_NAME OBJECT_TYPE PRESENT_VALUE STATUS_FLAGS EVENT_STATE OUT_OF_SERVICE OUTPUT_UNITS MANIPULATED_VAR_REFERENCE CONTROLLED_VAR_REFERENCE CONTROLLED_VAR_VALUE CONTROLLED_VAR_UNITS SETPOINT_REFERENCE SETPOINT ACTION PRIORITY_FOR_WRITING | DESCRIPTION RELIABILITY PROPORTIONAL_CONST PROPORTIONAL_CONST_UNITS INTEGRAL_CONSTANT INTEGRAL_CONSTANT_UNITS DERIVATIVE_CONSTANT DERIVATIVE_CONSTANT_UNITS BIAS MAXIMUM_OUTPUT MINIMUM_OUTPUT COV_INCREMENT TIME_DELAY NOTIFICATION_CLASS ERROR_LIMIT EVENT_ENABLE ACKED_TRANSITIONS NOTIFY_TYPE EVENT_TIME_STAMPS",
        "MSI 13 OBJECT_IDENTIFIER OBJECT_NAME OBJECT_TYPE PRESENT_VALUE STATUS_FLAGS EVENT_STATE OUT_OF_SERVICE NUMBER_OF_STATES | DESCRIPTION DEVICE_TYPE RELIABILITY STATE_TEXT" + Intrinsic,
        "MSO 14 OBJECT_IDENTIFIER OBJECT_NAME OBJECT_TYPE PRESENT_VALUE STATUS_FLAGS EVENT_STATE OUT_OF_SERVICE NUMBER_OF_STATES PRIORITY_ARRAY RELINQUISH_DEFAULT | DESCRIPTION DEVICE_TYPE RELIABILITY STATE_TEXT FEEDBACK_VALUE" + Intrinsic,
        "NOTIFICATION_CLASS 15 OBJECT_IDENTIFIER OBJECT_NAME OBJECT_TYPE NOTIFICATION_CLASS PRIORITY ACK_REQUIRED RECIPIENT_LIST | DESCRIPTION",
        "PROGRAM 16 OBJECT_IDENTIFIER OBJECT_NAME OBJECT_TYPE PROGRAM_STATE PROGRAM_CHANGE STATUS_FLAGS OUT_OF_SERVICE | REASON_FOR_HALT DESCRIPTION_OF_HALT PROGRAM_LOCATION DESCRIPTION INSTANCE_OF RELIABILITY",
        "SCHEDULE 17 OBJECT_IDENTIFIER OBJECT_NAME OBJECT_TYPE PRESENT_VALUE EFFECTIVE_PERIOD SCHEDULE_DEFAULT OBJ_PROP_REFERENCES_LIST STATUS_FLAGS RELIABILITY OUT_OF_SERVICE | DESCRIPTION WEEKLY_SCHEDULE EXCEPTION_SCHEDULE",
        "AVERAGING 18 OBJECT_IDENTIFIER OBJECT_NAME OBJECT_TYPE MINIMUM_VALUE AVERAGE_VALUE MAXIMUM_VALUE ATTEMPTED_SAMPLES VALID_SAMPLES OBJECT_PROPERTY_REFERENCE WINDOW_INTERVAL WINDOW_SAMPLES | MINIMUM_VALUE_TIMESTAMP VARIANCE_VALUE MAXIMUM_VALUE_TIMESTAMP DESCRIPTION",
        "MSV 19 OBJECT_IDENTIFIER OBJECT_NAME OBJECT_TYPE PRESENT_VALUE STATUS_FLAGS EVENT_STATE OUT_OF_SERVICE NUMBER_OF_STATES | DESCRIPTION RELIABILITY STATE_TEXT PRIORITY_ARRAY RELINQUISH_DEFAULT" + Intrinsic,
        "TRENDLOG 20 OBJECT_IDENTIFIER OBJECT_NAME OBJECT_TYPE ENABLE STOP_WHEN_FULL BUFFER_SIZE LOG_BUFFER RECORD_COUNT TOTAL_RECORD_COUNT EVENT_STATE | DESCRIPTION START_TIME STOP_TIME LOG_DEVICE_OBJ_PROP LOG_INTERVAL LOGGING_TYPE STATUS_FLAGS RELIABILITY NOTIFICATION_CLASS EVENT_ENABLE ACKED_TRANSITIONS NOTIFY_TYPE EVENT_TIME_STAMPS",
        "LSP 21 OBJECT_IDENTIFIER OBJECT_NAME OBJECT_TYPE PRESENT_VALUE TRACKING_VALUE STATUS_FLAGS EVENT_STATE OUT_OF_SERVICE RELIABILITY MODE ACCEPTED_MODES SILENCED OPERATION_EXPECTED | DESCRIPTION DEVICE_TYPE TIME_DELAY NOTIFICATION_CLASS LIFE_SAFETY_ALARM_VALUES ALARM_VALUES FAULT_VALUES EVENT_ENABLE ACKED_TRANSITIONS NOTIFY_TYPE EVENT_TIME_STAMPS MAINTENANCE_REQUIRED SETTING DIRECT_READING UNITS MEMBER_OF",
        "LSZ 22 OBJECT_IDENTIFIER OBJECT_NAME OBJECT_TYPE PRESENT_VALUE TRACKING_VALUE STATUS_FLAGS EVENT_STATE OUT_OF_SERVICE RELIABILITY MODE ACCEPTED_MODES SILENCED OPERATION_EXPECTED ZONE_MEMBERS | DESCRIPTION DEVICE_TYPE TIME_DELAY NOTIFICATION_CLASS LIFE_SAFETY_ALARM_VALUES ALARM_VALUES FAULT_VALUES EVENT_ENABLE ACKED_TRANSITIONS NOTIFY_TYPE EVENT_TIME_STAMPS MAINTENANCE_REQUIRED MEMBER_OF",
        "ACCUMULATOR 23 OBJECT_IDENTIFIER OBJECT_NAME OBJECT_TYPE PRESENT_VALUE STATUS_FLAGS EVENT_STATE OUT_OF_SERVICE SCALE UNITS MAX_PRES_VALUE | DESCRIPTION DEVICE_TYPE RELIABILITY PRESCALE VALUE_CHANGE_TIME VALUE_BEFORE_CHANGE VALUE_SET LOGGING_RECORD LOGGING_OBJECT PULSE_RATE HIGH_LIMIT LOW_LIMIT LIMIT_MONITORING_INTERVAL NOTIFICATION_CLASS TIME_DELAY LIMIT_ENABLE EVENT_ENABLE ACKED_TRANSITIONS NOTIFY_TYPE EVENT_TIME_STAMPS",
        "PULSE_CONVERTER 24 OBJECT_IDENTIFIER OBJECT_NAME OBJECT_TYPE PRESENT_VALUE STATUS_FLAGS EVENT_STATE OUT_OF_SERVICE UNITS SCALE_FACTOR ADJUST_VALUE COUNT UPDATE_TIME COUNT_CHANGE_TIME COUNT_BEFORE_CHANGE | DESCRIPTION INPUT_REFERENCE RELIABILITY COV_INCREMENT COV_PERIOD NOTIFICATION_CLASS TIME_DELAY HIGH_LIMIT LOW_LIMIT DEADBAND LIMIT_ENABLE EVENT_ENABLE ACKED_TRANSITIONS NOTIFY_TYPE EVENT_TIME_STAMPS",
    };

    /// <summary>Main group 1: intrinsic reporting; sub group 1: commandability (the priority array heads it).</summary>
    static readonly string[][] Groups =
    {
        new[] { Intrinsic.Trim() },
        new[] { "PRIORITY_ARRAY RELINQUISH_DEFAULT" },
        new string[0],
    };

    /// <summary>Default values: property (or "type:property") and its value as data type and text.</summary>
    static readonly Dictionary<string, object[]> Defaults = new Dictionary<string, object[]>
    {
        {"OBJECT_NAME", new object[]{STR, ""}}, {"OUT_OF_SERVICE", new object[]{BOOL, "0"}}, {"STATUS_FLAGS", new object[]{BITS, "0000"}},
        {"EVENT_STATE", new object[]{ENUM, "0"}}, {"RELIABILITY", new object[]{ENUM, "0"}}, {"UNITS", new object[]{ENUM, "95"}},
        {"POLARITY", new object[]{ENUM, "0"}}, {"PRESENT_VALUE", new object[]{REAL, "0"}}, {"RELINQUISH_DEFAULT", new object[]{REAL, "0"}},
        {"BI:PRESENT_VALUE", new object[]{ENUM, "0"}}, {"BO:PRESENT_VALUE", new object[]{ENUM, "0"}}, {"BV:PRESENT_VALUE", new object[]{ENUM, "0"}},
        {"BO:RELINQUISH_DEFAULT", new object[]{ENUM, "0"}}, {"BV:RELINQUISH_DEFAULT", new object[]{ENUM, "0"}},
        {"MSI:PRESENT_VALUE", new object[]{UNS, "1"}}, {"MSO:PRESENT_VALUE", new object[]{UNS, "1"}}, {"MSV:PRESENT_VALUE", new object[]{UNS, "1"}},
        {"MSO:RELINQUISH_DEFAULT", new object[]{UNS, "1"}}, {"MSV:RELINQUISH_DEFAULT", new object[]{UNS, "1"}},
        {"NUMBER_OF_STATES", new object[]{UNS, "2"}}, {"COV_INCREMENT", new object[]{REAL, "0"}}, {"SYSTEM_STATUS", new object[]{ENUM, "0"}},
        {"VENDOR_NAME", new object[]{STR, ""}}, {"VENDOR_IDENTIFIER", new object[]{UNS, "0"}}, {"MODEL_NAME", new object[]{STR, ""}},
        {"FIRMWARE_REVISION", new object[]{STR, ""}}, {"APP_SOFTWARE_VERSION", new object[]{STR, ""}}, {"PROT_VERSION", new object[]{UNS, "1"}},
        {"PROTOCOL_REVISION", new object[]{UNS, "14"}}, {"MAX_APDU_LENGTH_ACCEPTED", new object[]{UNS, "1476"}},
        {"SEGMENTATION_SUPPORTED", new object[]{ENUM, "3"}}, {"APDU_TIMEOUT", new object[]{UNS, "3000"}}, {"NUMBER_OF_APDU_RETRIES", new object[]{UNS, "3"}},
        {"DATABASE_REVISION", new object[]{UNS, "0"}}, {"FILE_TYPE", new object[]{STR, ""}}, {"FILE_SIZE", new object[]{UNS, "0"}},
        {"ARCHIVE", new object[]{BOOL, "0"}}, {"READ_ONLY", new object[]{BOOL, "0"}}, {"FILE_ACCESS_METHOD", new object[]{ENUM, "0"}},
        {"NOTIFICATION_CLASS:NOTIFICATION_CLASS", new object[]{UNS, "0"}}, {"ENABLE", new object[]{BOOL, "0"}}, {"STOP_WHEN_FULL", new object[]{BOOL, "0"}},
        {"BUFFER_SIZE", new object[]{UNS, "100"}}, {"RECORD_COUNT", new object[]{UNS, "0"}}, {"TOTAL_RECORD_COUNT", new object[]{UNS, "0"}},
        {"LOG_INTERVAL", new object[]{UNS, "6000"}}, {"DESCRIPTION", new object[]{STR, ""}},
    };

    /// <summary>Oblerio flags: properties the configuration may not set.</summary>
    static readonly string Forbidden = " OBJECT_TYPE STATUS_FLAGS EVENT_STATE PRIORITY_ARRAY LOG_BUFFER OBJECT_LIST DEVICE_ADDRESS_BINDING LOCAL_TIME LOCAL_DATE RECORDS_SINCE_NOTIFY TOTAL_RECORD_COUNT EVENT_TIME_STAMPS ";

    static Dictionary<int, IntPtr> s_objs;
    static Dictionary<int, IntPtr> s_cfgs;
    static List<IntPtr>[] s_groups;
    static List<IntPtr> s_defaults;
    static readonly object s_lock = new object();

    static void Build()
    {
        lock (s_lock)
        {
            if (s_objs != null) return;
            Dictionary<int, IntPtr> objs = new Dictionary<int, IntPtr>();
            Dictionary<int, IntPtr> cfgs = new Dictionary<int, IntPtr>();
            s_defaults = new List<IntPtr>();
            s_groups = new List<IntPtr>[3];
            for (int g = 0; g < 3; g++)
            {
                s_groups[g] = new List<IntPtr>();
                foreach (string members in Groups[g]) s_groups[g].Add(IdList(members.Split(' ')));
            }
            foreach (string line in Objects)
            {
                string[] halves = line.Split('|');
                string[] head = halves[0].Trim().Split(' ');
                string shortName = head[0];
                int objType = int.Parse(head[1]);
                List<string> man = new List<string>(head); man.RemoveRange(0, 2);
                List<string> opt = new List<string>(halves[1].Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
                // Optional properties with no PropType entry are dropped here. So an optional
                // property that ASHRAE 135 gives a type but this table lacks, such as
                // UPDATE_INTERVAL of the analog input, never reaches the object's optional list,
                // its property count or its configuration.
                opt.RemoveAll(n => !PropType.ContainsKey(n) || man.Contains(n));
                if (shortName == "AI" || shortName == "AO" || shortName == "AV") opt.RemoveAll(n => n == "ALARM_VALUE" || n == "ALARM_VALUES" || n == "FAULT_VALUES");
                if (shortName == "BI" || shortName == "BO" || shortName == "BV") opt.RemoveAll(n => n == "HIGH_LIMIT" || n == "LOW_LIMIT" || n == "DEADBAND" || n == "LIMIT_ENABLE" || n == "ALARM_VALUES" || n == "FAULT_VALUES");
                if (shortName == "MSI" || shortName == "MSO" || shortName == "MSV") opt.RemoveAll(n => n == "HIGH_LIMIT" || n == "LOW_LIMIT" || n == "DEADBAND" || n == "LIMIT_ENABLE" || n == "ALARM_VALUE");
                if (shortName == "MSO") opt.RemoveAll(n => n == "ALARM_VALUES");

                List<string> all = new List<string>(man); all.AddRange(opt);
                bacdef_obj_s* obj = (bacdef_obj_s*)Alloc(sizeof(bacdef_obj_s));
                obj->objType = objType;
                obj->man = (BACSTAC_PROPERTY_ID*)IdList(man.ToArray());
                obj->opt = (BACSTAC_PROPERTY_ID*)IdList(opt.ToArray());
                obj->propCnt = (uint)all.Count;
                obj->props = (bacdescr_prop_s*)Alloc(sizeof(bacdescr_prop_s) * all.Count);
                CSDATA_stObjCfg* cfg = (CSDATA_stObjCfg*)Alloc(sizeof(CSDATA_stObjCfg));
                cfg->type = objType;
                cfg->propCfg = Alloc(sizeof(CSDATA_stPropCfg) * all.Count);
                for (int i = 0; i < all.Count; i++)
                {
                    string name = all[i];
                    int[] tf;
                    if (!PropType.TryGetValue(shortName + ":" + name, out tf)) tf = PropType[name];
                    ushort flags = (ushort)tf[1];
                    if (opt.Contains(name)) flags |= OPT;
                    bacdescr_prop_s* d = obj->props + i;
                    d->propId = P[name];
                    d->objType = objType;
                    d->def.id = P[name];
                    d->def.type = tf[0];
                    d->def.flags = flags;
                    d->def.elements = (byte)((flags & (ARR | LST)) != 0 ? 0 : 1);
                    d->def.group = (byte)(Intrinsic.Contains(" " + name) ? 1 : 0);
                    d->def.subgroup = (byte)((name == "PRIORITY_ARRAY" || name == "RELINQUISH_DEFAULT") ? 1 : 0);
                    if (name == "PRIORITY_ARRAY" && !opt.Contains(name)) d->def.flags |= FCMD;
                    object[] dflt;
                    if (Defaults.TryGetValue(shortName + ":" + name, out dflt) || Defaults.TryGetValue(name, out dflt))
                    {
                        d->def.dflt = s_defaults.Count;
                        s_defaults.Add((IntPtr)MakeContents((int)dflt[0], (string)dflt[1]));
                    }
                    else
                    {
                        d->def.dflt = -1;
                    }
                    CSDATA_stPropCfg* pc = (CSDATA_stPropCfg*)cfg->propCfg + i;
                    pc->id = P[name];
                    pc->flags = Forbidden.Contains(" " + name + " ") ? FORBIDDEN : 0;
                }
                objs[objType] = (IntPtr)obj;
                cfgs[objType] = (IntPtr)cfg;
            }
            s_cfgs = cfgs;
            s_objs = objs;
        }
    }

    static void* Alloc(int size)
    {
        byte* p = (byte*)Marshal.AllocHGlobal(size);
        for (int i = 0; i < size; i++) p[i] = 0;
        return p;
    }

    static IntPtr IdList(string[] names)
    {
        List<int> ids = new List<int>();
        foreach (string n in names) if (n.Length > 0 && P.ContainsKey(n)) ids.Add(P[n]);
        int* list = (int*)Alloc(4 * (ids.Count + 1));
        for (int i = 0; i < ids.Count; i++) list[i] = ids[i];
        list[ids.Count] = -1;
        return (IntPtr)list;
    }

    /// <summary>Contents of a primitive value: data type, pointer to the data, data length, one element.</summary>
    internal static tagBACSTAC_PROPERTY_CONTENTS* MakeContents(int type, string text)
    {
        tagBACSTAC_PROPERTY_CONTENTS* c = (tagBACSTAC_PROPERTY_CONTENTS*)Alloc(sizeof(tagBACSTAC_PROPERTY_CONTENTS));
        c->datatype = (BACSTAC_DATA_TYPE)type;
        c->elements = 1;
        byte[] data;
        switch (type)
        {
            case STR: data = System.Text.Encoding.UTF8.GetBytes(text); break;
            case BITS:
                data = new byte[text.Length];
                for (int i = 0; i < text.Length; i++) data[i] = (byte)(text[i] == '1' ? 1 : 0);
                break;
            case REAL: data = BitConverter.GetBytes(float.Parse(text, System.Globalization.CultureInfo.InvariantCulture)); break;
            case SGN: data = BitConverter.GetBytes(int.Parse(text)); break;
            default: data = BitConverter.GetBytes(uint.Parse(text)); break;
        }
        byte* buf = (byte*)Alloc(data.Length + 1);
        Marshal.Copy(data, 0, (IntPtr)buf, data.Length);
        c->content = buf;
        c->length = (uint)data.Length;
        return c;
    }

    internal static bacdef_obj_s* GetObj(int type)
    {
        Build();
        IntPtr p;
        return s_objs.TryGetValue(type, out p) ? (bacdef_obj_s*)p : null;
    }

    internal static CSDATA_stObjCfg* GetObjCfg(int type)
    {
        Build();
        IntPtr p;
        return s_cfgs.TryGetValue(type, out p) ? (CSDATA_stObjCfg*)p : null;
    }

    /// <summary>
    /// Only the 25 object types 0 to 24 from Objects are known here. A higher standard type of
    /// ASHRAE 135, such as Event Log (25) or Trend Log Multiple (27), is missing from this array,
    /// and GetObj and GetObjCfg give null for it.
    /// </summary>
    internal static int[] ObjectTypes()
    {
        Build();
        return new List<int>(s_objs.Keys).ToArray();
    }

    internal static BACSTAC_PROPERTY_ID* GetGroup(int kind, int id)
    {
        Build();
        if (id < 1 || id > s_groups[kind].Count) return null;
        return (BACSTAC_PROPERTY_ID*)s_groups[kind][id - 1];
    }

    /// <summary>A new copy of default number idx (contents and data), or null.</summary>
    internal static tagBACSTAC_PROPERTY_CONTENTS* GetDefault(int idx)
    {
        Build();
        if (idx < 0 || idx >= s_defaults.Count) return null;
        tagBACSTAC_PROPERTY_CONTENTS* src = (tagBACSTAC_PROPERTY_CONTENTS*)s_defaults[idx];
        tagBACSTAC_PROPERTY_CONTENTS* c = (tagBACSTAC_PROPERTY_CONTENTS*)Alloc(sizeof(tagBACSTAC_PROPERTY_CONTENTS));
        *c = *src;
        byte* buf = (byte*)Alloc((int)src->length + 1);
        for (uint i = 0; i < src->length; i++) buf[i] = ((byte*)src->content)[i];
        c->content = buf;
        return c;
    }
}
