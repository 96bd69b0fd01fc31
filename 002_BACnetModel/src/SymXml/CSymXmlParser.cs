/*
 * Reads a symbol table XML document into typed objects and builds a BACnet device configuration
 * from it. The loader overloads go from file name to stream to XmlNode. They expect the root
 * ElreViaSymbolTable to hold an optional SymbolHeader, then SymbolTypeList, then SymbolVarList.
 * ParseTypes fills a dictionary of types keyed by type id, and ParseVar then builds the top-level
 * variables with this parser at hand. CreateDevice walks the sorted variables, creates one object
 * per module and object name, and records a two-way mapping between variables and properties.
 * Static name tables translate symbol names into object types, property ids and datatypes, and a
 * parser loads at most once.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml;

using log4net;

namespace BACnetModel.SymXml
{
    /// <summary>
    /// Each instance holds one symbol table: once a load succeeds, the state check makes every
    /// further load throw, so a new table needs a new parser. The three static name tables are
    /// shared by all instances and built once, before first use.
    /// </summary>
    public class CSymXmlParser
    {
        /// <summary>
        /// Two-step lifecycle: SYM_INIT until LoadSymbolFile(XmlNode) has parsed both the type list
        /// and the variable list, SYM_LOADED afterwards, with no way back.
        /// </summary>
        private enum E_STATES
        {
            SYM_INIT,
            SYM_LOADED
        }

        /// <summary>
        /// Shared by all instances; the static constructor assigns it before calling InitMaps,
        /// which logs, so that order must stay.
        /// </summary>
        private static ILog log;

        /// <summary>
        /// Filled by ParseTypes and read by GetTypeById; it is null until the first ParseTypes, and
        /// a TypeId that occurs twice makes Dictionary.Add throw and aborts the load.
        /// </summary>
        private Dictionary<uint, CSymType> m_typeList;
        /// <summary>
        /// Top-level variables from ParseVar; CreateDevice sorts this list in place, so its order
        /// after the first CreateDevice call differs from document order.
        /// </summary>
        private List<CSymVar> m_varList;
        /// <summary>
        /// ParseVar sets it to an empty list and CreateDevice clears and refills it with every
        /// mapable variable, so it is only complete after CreateDevice.
        /// </summary>
        private List<CSymVar> m_mapableVarList;
        private E_STATES m_state;
        /// <summary>
        /// Root node of the loaded table, stored only after the type and variable lists have both
        /// parsed.
        /// </summary>
        private XmlNode m_ElreVia;
        /// <summary>
        /// Set to "Database" by a successful XmlNode load or through the internal Source setter;
        /// Source turns null into an empty string.
        /// </summary>
        private string m_source;
        private bool m_RemovePrefix;
        /// <summary>
        /// Inverse of m_hardwireVars: CreateDevice adds and removes entries in both together so
        /// that each property maps to one variable and back. Null until the first CreateDevice.
        /// </summary>
        private Dictionary<CConfigBacProp, CSymVar> m_hardwireProps;
        private Dictionary<CSymVar, CConfigBacProp> m_hardwireVars;
        /// <summary>
        /// Object type lookup keyed by the Name text of a TypeUserdef element; the default comparer
        /// makes matching case-sensitive.
        /// </summary>
        private static Dictionary<string, E_OBJS> symNameMap;
        private static Dictionary<string, E_PROPS> symNameMapProp;
        /// <summary>
        /// Datatype lookup; SymNameToDatatype uppercases the name first, so every key here must be
        /// written in uppercase to be reachable.
        /// </summary>
        private static Dictionary<string, E_DATATYPES> symNameMapType;

        #region STATIC MAPPINGS

        /// <summary>
        /// Runs once, before the first instance or static member is used; an exception here, such
        /// as a duplicate key in a table, makes the whole class unusable for the process.
        /// </summary>
        static CSymXmlParser()
        {
            log = LogManager.GetLogger(typeof(CSymXmlParser));
            InitMaps();
        }

        /// <summary>
        /// Fills the three name tables through collection initializers, which call Dictionary.Add,
        /// so a repeated key throws instead of overwriting.
        /// </summary>
        private static void InitMaps()
        {
            log.Warn("[CSymXMLParser.cpp] CSymXmlParser::InitMaps(void ");

#pragma warning disable CsMaintainabilityCheck
            // Matched against the Name child of a TypeUserdef element in ParseType; for example
            // "BACNET_ANALOG_INPUT" turns that type into a CSymTypeBacObj of type ANALOG_INPUT.
            CSymXmlParser.symNameMap = new Dictionary<string, E_OBJS>
                {
                    {"BACNET_ACCUMULATOR", E_OBJS.ACCUMULATOR},
                    {"BACNET_ANALOG_INPUT", E_OBJS.ANALOG_INPUT },
                    {"BACNET_ANALOG_OUTPUT", E_OBJS.ANALOG_OUTPUT },
                    {"BACNET_ANALOG_VALUE", E_OBJS.ANALOG_VALUE },
                    {"BACNET_AVERAGING", E_OBJS.AVERAGING },
                    {"BACNET_BINARY_INPUT", E_OBJS.BINARY_INPUT },
                    {"BACNET_BINARY_OUTPUT", E_OBJS.BINARY_OUTPUT },
                    {"BACNET_BINARY_VALUE", E_OBJS.BINARY_VALUE },
                    {"BACNET_CALENDAR", E_OBJS.CALENDAR },
                    {"BACNET_COMMAND", E_OBJS.COMMAND },
                    {"BACNET_DEVICE", E_OBJS.DEVICE },
                    {"BACNET_EVENT_ENROLLMENT", E_OBJS.EVENT_ENROLLMENT },
                    {"BACNET_FILE", E_OBJS.FILE },
                    {"BACNET_GROUP", E_OBJS.GROUP },
                    {"BACNET_LIFE_SAFETY_POINT", E_OBJS.LIFE_SAFETY_POINT },
                    {"BACNET_LIFE_SAFETY_ZONE", E_OBJS.LIFE_SAFETY_ZONE },
                    {"BACNET_LOOP", E_OBJS.LOOP },
                    {"BACNET_MULTISTATE_INPUT", E_OBJS.MULTISTATE_INPUT },
                    {"BACNET_MULTISTATE_OUTPUT", E_OBJS.MULTISTATE_OUTPUT },
                    {"BACNET_MULTISTATE_VALUE", E_OBJS.MULTISTATE_VALUE },
                    {"BACNET_NOTIFICATION_CLASS", E_OBJS.NOTIFICATION_CLASS },
                    {"BACNET_PROGRAM", E_OBJS.PROGRAM },
                    {"BACNET_PULSE_CONVERTER", E_OBJS.PULSE_CONVERTER },
                    {"BACNET_SCHEDULE", E_OBJS.SCHEDULE },
                    {"BACNET_TRENDLOG", E_OBJS.TRENDLOG }
                };

            // Several spellings share one id: "Log_Enable" and "Enable" both give PROP_ENABLE, and
            // "Records_Since_Notification" and "Records_Since_Notify" both give
            // PROP_RECORDS_SINCE_NOTIFY. SymNameToProperty looks up a variable's whole
            // PropertyName here, while AddPropsFromTopLvlType looks up the last dotted segment of
            // a member name cut before any '['.
            CSymXmlParser.symNameMapProp = new Dictionary<string, E_PROPS>
                {
                    {"Accepted_Modes", E_PROPS.PROP_ACCEPTED_MODES },
                    {"Acked_Transitions", E_PROPS.PROP_ACKED_TRANSITIONS },
                    {"Ack_Required", E_PROPS.PROP_ACK_REQUIRED },
                    {"Action_", E_PROPS.PROP_ACTION },
                    {"Action_Text", E_PROPS.PROP_ACTION_TEXT },
                    {"Active_COV_Subscriptions", E_PROPS.PROP_ACTIVE_COV_SUBSCRIPTIONS },
                    {"Adjust_Value", E_PROPS.PROP_ADJUST_VALUE },
                    {"Active_Text", E_PROPS.PROP_ACTIVE_TEXT },
                    {"Active_VT_Sessions", E_PROPS.PROP_ACTIVE_VT_SESSION },
                    {"Alarm_Value", E_PROPS.PROP_ALARM_VALUE },
                    {"Alarm_Values", E_PROPS.PROP_ALARM_VALUES },
                    {"All", E_PROPS.PROP_ALL},
                    {"All_Writes_Successful", E_PROPS.PROP_ALL_WRITES_SUCCESSFUL },
                    {"APDU_Segment_Timeout", E_PROPS.PROP_APDU_SEGMENT_TIMEOUT },
                    {"APDU_Timeout", E_PROPS.PROP_APDU_TIMEOUT },
                    {"Application_Software_Version", E_PROPS.PROP_APP_SOFTWARE_VERSION },
                    {"Archive", E_PROPS.PROP_ARCHIVE },
                    {"Attempted_Samples", E_PROPS.PROP_ATTEMPTED_SAMPLES },
                    {"Auto_Slave_Discovery", E_PROPS.PROP_AUTO_SLAVE_DISCOVERY },
                    {"Average_Value", E_PROPS.PROP_AVERAGE_VALUE },
                    {"Backup_Failure_Timeout", E_PROPS.PROP_BACKUP_FAILURE_TIMEOUT },
                    {"Bias", E_PROPS.PROP_BIAS },
                    {"Buffer_Size", E_PROPS.PROP_BUFFER_SIZE },
                    {"Change_Of_State_Count", E_PROPS.PROP_CHANGE_OF_STATE_COUNT },
                    {"Change_Of_State_Time", E_PROPS.PROP_CHANGE_OF_STATE_TIME },
                    {"Client_COV_Increment", E_PROPS.PROP_CLIENT_COV_INCREMENT },
                    {"Configuration_Files", E_PROPS.PROP_CONFIGURATION_FILES },
                    {"Controlled_Variable_Reference", E_PROPS.PROP_CONTROLLED_VAR_REFERENCE },
                    {"Controlled_Variable_Units", E_PROPS.PROP_CONTROLLED_VAR_UNITS },
                    {"Controlled_Variable_Value", E_PROPS.PROP_CONTROLLED_VAR_VALUE },
                    {"Count", E_PROPS.PROP_COUNT },
                    {"Count_Before_Change", E_PROPS.PROP_COUNT_BEFORE_CHANGE },
                    {"Count_Change_Time", E_PROPS.PROP_COUNT_CHANGE_TIME },
                    {"COV_Increment", E_PROPS.PROP_COV_INCREMENT },
                    {"COV_Period", E_PROPS.PROP_COV_PERIOD },
                    {"COV_Resubscribe_Interval", E_PROPS.PROP_COV_RESUBSCRIBE_INTERVAL },
                    {"Current_Notification_Time", E_PROPS.PROP_CURRENT_NOTIFY_TIME },
                    {"Database_Revision", E_PROPS.PROP_DATABASE_REVISION },
                    {"Date_List", E_PROPS.PROP_DATELIST },
                    {"Daylight_Savings_Status", E_PROPS.PROP_DAYLIGHT_SAVINGS_STATUS },
                    {"Deadband", E_PROPS.PROP_DEADBAND },
                    {"Derivative_Constant", E_PROPS.PROP_DERIVATIVE_CONSTANT },
                    {"Derivative_Constant_Units", E_PROPS.PROP_DERIVATIVE_CONSTANT_UNITS },
                    {"Description", E_PROPS.PROP_DESCRIPTION },
                    {"Description_Of_Halt", E_PROPS.PROP_DESCRIPTION_OF_HALT },
                    {"Device_Address_Binding", E_PROPS.PROP_DEVICE_ADDRESS_BINDING },
                    {"Device_Type", E_PROPS.PROP_DEVICE_TYPE },
                    {"Direct_Reading", E_PROPS.PROP_DIRECT_READING },
                    {"Effective_Period", E_PROPS.PROP_EFFECTIVE_PERIOD },
                    {"Elapsed_Active_Time", E_PROPS.PROP_ELAPSED_ACTIVE_TIME },
                    {"Error_Limit", E_PROPS.PROP_ERROR_LIMIT },
                    {"Event_Enable", E_PROPS.PROP_EVENT_ENABLE },
                    {"Event_Parameters", E_PROPS.PROP_EVENT_PARAMETERS },
                    {"Event_State", E_PROPS.PROP_EVENT_STATE },
                    {"Event_Time_Stamps", E_PROPS.PROP_EVENT_TIME_STAMPS },
                    {"Event_Type", E_PROPS.PROP_EVENT_TYPE },
                    {"Exception_Schedule", E_PROPS.PROP_EXCEPTION_SCHEDULE },
                    {"Fault_Values", E_PROPS.PROP_FAULT_VALUES },
                    {"Feedback_Value", E_PROPS.PROP_FEEDBACK_VALUE },
                    {"File_Access_Method", E_PROPS.PROP_FILE_ACCESS_METHOD },
                    {"File_Size", E_PROPS.PROP_FILE_SIZE },
                    {"File_Type", E_PROPS.PROP_FILE_TYPE },
                    {"Firmware_Revision", E_PROPS.PROP_FIRMWARE_REVISION },
                    {"List_Of_Group_Members", E_PROPS.PROP_GROUP_MEMBERS_LIST },
                    {"High_Limit", E_PROPS.PROP_HIGH_LIMIT },
                    {"Inactive_Text", E_PROPS.PROP_INACTIVE_TEXT },
                    {"Instance_Of", E_PROPS.PROP_INSTANCE_OF },
                    {"Integral_Constant", E_PROPS.PROP_INTEGRAL_CONSTANT },
                    {"Integral_Constant_Units", E_PROPS.PROP_INTEGRAL_CONSTANT_UNITS },
                    {"In_Process", E_PROPS.PROP_IN_PROCESS },
                    {"Input_Reference", E_PROPS.PROP_INPUT_REFERENCE },
                    {"Issue_Conf_Notifications", E_PROPS.PROP_ISSUE_CONF_NOTIFICATIONS },
                    {"Last_Notify_Record", E_PROPS.PROP_LAST_NOTIFY_RECORD },
                    {"Last_Restore_Time", E_PROPS.PROP_LAST_RESTORE_TIME },
                    {"Life_Safety_Alarm_Values", E_PROPS.PROP_LIFE_SAFETY_ALARM_VALUES },
                    {"Limit_Enable", E_PROPS.PROP_LIMIT_ENABLE },
                    {"Limit_Monitoring_Interval", E_PROPS.PROP_LIMIT_MONITORING_INTERVAL },
                    {"Local_Date", E_PROPS.PROP_LOCAL_DATE},
                    {"Local_Time", E_PROPS.PROP_LOCAL_TIME},
                    {"Location", E_PROPS.PROP_LOCATION},
                    {"Log_Buffer", E_PROPS.PROP_LOG_BUFFER},
                    {"Log_DeviceObjectProperty", E_PROPS.PROP_LOG_DEVICE_OBJ_PROP },
                    {"Log_Enable", E_PROPS.PROP_ENABLE },
                    {"Enable", E_PROPS.PROP_ENABLE },
                    {"Log_Interval", E_PROPS.PROP_LOG_INTERVAL },
                    {"Logging_Object", E_PROPS.PROP_LOGGING_OBJECT },
                    {"Logging_Record", E_PROPS.PROP_LOGGING_RECORD },
                    {"Logging_Type", E_PROPS.PROP_LOGGING_TYPE },
                    {"Low_Limit", E_PROPS.PROP_LOW_LIMIT },
                    {"Maintenance_Required", E_PROPS.PROP_MAINTENANCE_REQUIRED },
                    {"Manipulated_Variable_Reference", E_PROPS.PROP_MANIPULATED_VAR_REFERENCE },
                    {"Manual_Slave_Address_Binding", E_PROPS.PROP_MANUAL_SLAVE_ADDRESS_BINDING },
                    {"Maximum_Output", E_PROPS.PROP_MAXIMUM_OUTPUT },
                    {"Maximum_Value", E_PROPS.PROP_MAXIMUM_VALUE },
                    {"Maximum_Value_Timestamp", E_PROPS.PROP_MAXIMUM_VALUE_TIMESTAMP },
                    {"Max_APDU_Length_Accepted", E_PROPS.PROP_MAX_APDU_LENGTH_ACCEPTED },
                    {"Max_Info_Frames", E_PROPS.PROP_MAX_INFO_FRAMES },
                    {"Max_Master", E_PROPS.PROP_MAX_MASTER },
                    {"Max_Pres_Value", E_PROPS.PROP_MAX_PRES_VALUE },
                    {"Max_Segments_Accepted", E_PROPS.PROP_MAX_SEGMENTS_ACCEPTED },
                    {"Member_Of", E_PROPS.PROP_MEMBER_OF },
                    {"MessageText", E_PROPS.PROP_MESSAGE_TEXT },
                    {"Minimum_Off_Time", E_PROPS.PROP_MINIMUM_OFF_TIME },
                    {"Minimum_On_Time", E_PROPS.PROP_MINIMUM_ON_TIME },
                    {"Minimum_Output", E_PROPS.PROP_MINIMUM_OUTPUT },
                    {"Minimum_Value", E_PROPS.PROP_MINIMUM_VALUE },
                    {"Minimum_Value_Timestamp", E_PROPS.PROP_MINIMUM_VALUE_TIMESTAMP },
                    {"Min_Pres_Value", E_PROPS.PROP_MIN_PRES_VALUE },
                    {"Mode", E_PROPS.PROP_MODE },
                    {"Model_Name", E_PROPS.PROP_MODEL_NAME },
                    {"Modification_Date", E_PROPS.PROP_MODIFICATION_DATE },
                    {"Notification_Class", E_PROPS.PROP_NOTIFICATION_CLASS },
                    {"Notification_Threshold", E_PROPS.PROP_NOTIFICATION_THRESHOLD },
                    {"Notify_Type", E_PROPS.PROP_NOTIFY_TYPE },
                    {"Number_Of_APDU_Retries", E_PROPS.PROP_NUMBER_OF_APDU_RETRIES },
                    {"Number_Of_States", E_PROPS.PROP_NUMBER_OF_STATES },
                    {"Object_Identifier", E_PROPS.PROP_OBJECT_IDENTIFIER },
                    {"Object_List", E_PROPS.PROP_OBJECT_LIST },
                    {"Object_Name", E_PROPS.PROP_OBJECT_NAME },
                    {"Object_Property_Reference", E_PROPS.PROP_OBJECT_PROPERTY_REFERENCE },
                    {"Object_Type", E_PROPS.PROP_OBJECT_TYPE },
                    {"List_Of_Object_Property_References", E_PROPS.PROP_OBJ_PROP_REFERENCES_LIST },
                    {"Operation_Expected", E_PROPS.PROP_OPERATION_EXPECTED },
                    {"Optional", E_PROPS.PROP_OPTIONAL },
                    {"Output_Units", E_PROPS.PROP_OUTPUT_UNITS },
                    {"Out_Of_Service", E_PROPS.PROP_OUT_OF_SERVICE },
                    {"Polarity", E_PROPS.PROP_POLARITY },
                    {"Prescale", E_PROPS.PROP_PRESCALE },
                    {"Present_Value", E_PROPS.PROP_PRESENT_VALUE },
                    {"Previous_Notify_Time", E_PROPS.PROP_PREVIOUS_NOTIFY_TIME },
                    {"Priority", E_PROPS.PROP_PRIORITY },
                    {"Priority_Array", E_PROPS.PROP_PRIORITY_ARRAY },
                    {"Priority_For_Writing", E_PROPS.PROP_PRIORITY_FOR_WRITING },
                    {"Process_Identifier", E_PROPS.PROP_PROCESS_IDENTIFIER },
                    {"Profile_Name", E_PROPS.PROP_PROFILE_NAME },
                    {"Program_Change", E_PROPS.PROP_PROGRAM_CHANGE },
                    {"Program_Location", E_PROPS.PROP_PROGRAM_LOCATION },
                    {"Program_State", E_PROPS.PROP_PROGRAM_STATE },
                    {"Proportional_Constant", E_PROPS.PROP_PROPORTIONAL_CONST },
                    {"Proportional_Constant_Units", E_PROPS.PROP_PROPORTIONAL_CONST_UNITS },
                    {"Protocol_Revision", E_PROPS.PROP_PROTOCOL_REVISION },
                    {"Protocol_Conformance_class", E_PROPS.PROP_PROT_CONFORMANCE_CLASS },
                    {"Protocol_Object_Types_Supported", E_PROPS.PROP_PROT_OBJ_TYPES_SUPPORTED },
                    {"Protocol_Services_Supported", E_PROPS.PROP_PROT_SERVICES_SUPPORTED },
                    {"Protocol_Version", E_PROPS.PROP_PROT_VERSION },
                    {"Pulse_Rate", E_PROPS.PROP_PULSE_RATE },
                    {"Read_Only_", E_PROPS.PROP_READ_ONLY },
                    {"Reason_For_Halt", E_PROPS.PROP_REASON_FOR_HALT },
                    {"Recipient", E_PROPS.PROP_RECIPIENT },
                    {"Recipient_List", E_PROPS.PROP_RECIPIENT_LIST },
                    {"Records_Since_Notification", E_PROPS.PROP_RECORDS_SINCE_NOTIFY },
                    {"Records_Since_Notify", E_PROPS.PROP_RECORDS_SINCE_NOTIFY },
                    {"Record_Count", E_PROPS.PROP_RECORD_COUNT },
                    {"Reliability", E_PROPS.PROP_RELIABILITY },
                    {"Relinquish_Default", E_PROPS.PROP_RELINQUISH_DEFAULT },
                    {"Required", E_PROPS.PROP_REQUIRED },
                    {"Reserved_18", E_PROPS.PROP_RESERVED_18 },
                    {"Resolution", E_PROPS.PROP_RESOLUTION },
                    {"Scale", E_PROPS.PROP_SCALE },
                    {"Scale_Factor", E_PROPS.PROP_SCALE_FACTOR },
                    {"Schedule_Default", E_PROPS.PROP_SCHEDULE_DEFAULT },
                    {"Segmentation_Supported", E_PROPS.PROP_SEGMENTATION_SUPPORTED },
                    {"Session_Keys_List", E_PROPS.PROP_SESSION_KEYS_LIST },
                    {"Setpoint", E_PROPS.PROP_SETPOINT },
                    {"Setpoint_Reference", E_PROPS.PROP_SETPOINT_REFERENCE },
                    {"Slave_Address_Binding", E_PROPS.PROP_SLAVE_ADDRESS_BINDING },
                    {"Slave_Proxy_Enable", E_PROPS.PROP_SLAVE_PROXY_ENABLE },
                    {"Setting", E_PROPS.PROP_SETTING },
                    {"Silenced", E_PROPS.PROP_SILENCED },
                    {"Start_Time", E_PROPS.PROP_START_TIME },
                    {"State_Text", E_PROPS.PROP_STATE_TEXT },
                    {"Status_Flags", E_PROPS.PROP_STATUS_FLAGS },
                    {"Stop_Time", E_PROPS.PROP_STOP_TIME },
                    {"Stop_When_Full", E_PROPS.PROP_STOP_WHEN_FULL },
                    {"System_Status", E_PROPS.PROP_SYSTEM_STATUS },
                    {"Time_Delay", E_PROPS.PROP_TIME_DELAY },
                    {"Time_Of_Active_Time_Reset", E_PROPS.PROP_TIME_OF_ACTIVE_TIME_RESET },
                    {"Time_Of_State_Count_Reset", E_PROPS.PROP_TIME_OF_STATE_COUNT_RESET },
                    {"Time_Sync_Recipients", E_PROPS.PROP_TIME_SYNC_RECIPIENTS },
                    {"Total_Record_Count", E_PROPS.PROP_TOTAL_RECORD_COUNT },
                    {"Tracking_Value", E_PROPS.PROP_TRACKING_VALUE },
                    {"Trigger", E_PROPS.PROP_TRIGGER },
                    {"Units", E_PROPS.PROP_UNITS},
                    {"Update_Interval", E_PROPS.PROP_UPDATE_INTERVAL },
                    {"Update_Time", E_PROPS.PROP_UPDATE_TIME },
                    {"UTC_Offset", E_PROPS.PROP_UTC_OFFSET },
                    {"Valid_Samples", E_PROPS.PROP_VALID_SAMPLES },
                    {"Value_Before_Change", E_PROPS.PROP_VALUE_BEFORE_CHANGE },
                    {"Value_Set", E_PROPS.PROP_VALUE_SET },
                    {"Value_Change_Time", E_PROPS.PROP_VALUE_CHANGE_TIME },
                    {"Variance_Value", E_PROPS.PROP_VARIANCE_VALUE },
                    {"Vendor_Identifier", E_PROPS.PROP_VENDOR_IDENTIFIER },
                    {"Vendor_Name", E_PROPS.PROP_VENDOR_NAME },
                    {"VT_Classes_Supported", E_PROPS.PROP_VT_CLASSES_SUPPORTED },
                    {"Weekly_Schedule", E_PROPS.PROP_WEEKLY_SCHEDULE },
                    {"Window_Interval", E_PROPS.PROP_WINDOW_INTERVAL },
                    {"Window_Samples", E_PROPS.PROP_WINDOW_SAMPLES },
                    {"Zone_Members", E_PROPS.PROP_ZONE_MEMBERS},
                };

            // Elementary PLC type names collapse onto few BACnet datatypes: BYTE, WORD and DWORD
            // all become DATATYPE_UNSIGNED, INT and DINT become DATATYPE_SIGNED. The
            // BACNET-prefixed keys cover the structured BACnet types.
            CSymXmlParser.symNameMapType = new Dictionary<string, E_DATATYPES>
                {
                    {"BOOL", E_DATATYPES.DATATYPE_BOOLEAN },
                    {"REAL", E_DATATYPES.DATATYPE_REAL },
                    {"BYTE", E_DATATYPES.DATATYPE_UNSIGNED },
                    {"WORD", E_DATATYPES.DATATYPE_UNSIGNED },
                    {"INT", E_DATATYPES.DATATYPE_SIGNED },
                    {"DWORD", E_DATATYPES.DATATYPE_UNSIGNED },
                    {"DINT", E_DATATYPES.DATATYPE_SIGNED },
                    {"TIME", E_DATATYPES.DATATYPE_TIME },
                    {"DATE", E_DATATYPES.DATATYPE_DATE },
                    {"BACNETANYPRIMITIVE", E_DATATYPES.DATATYPE_ANY_PRIMITIVE },
                    {"BACNETINVALID", E_DATATYPES.DATATYPE_INVALID },
                    {"BACNETNULL", E_DATATYPES.DATATYPE_NULL },
                    {"BACNETBOOLEAN", E_DATATYPES.DATATYPE_BOOLEAN },
                    {"BACNETUNSIGNED", E_DATATYPES.DATATYPE_UNSIGNED },
                    {"BACNETSIGNED", E_DATATYPES.DATATYPE_SIGNED },
                    {"BACNETREAL", E_DATATYPES.DATATYPE_REAL },
                    {"BACNETDOUBLE", E_DATATYPES.DATATYPE_DOUBLE },
                    {"BACNETOCTETSTRING", E_DATATYPES.DATATYPE_OCTET_STRING },
                    {"BACNETCHARSTRING", E_DATATYPES.DATATYPE_ANSI_X34_STRING },
                    {"BACNETBITSTRING", E_DATATYPES.DATATYPE_BIT_STRING },
                    {"BACNETENUMERATED", E_DATATYPES.DATATYPE_ENUMERATED },
                    {"BACNETDATE", E_DATATYPES.DATATYPE_DATE },
                    {"BACNETTIME", E_DATATYPES.DATATYPE_TIME },
                    {"BACNETOBJECTIDENTIFIER", E_DATATYPES.DATATYPE_OBJECT_IDENTIFIER },
                    {"BACNETPRIORITYVALUE", E_DATATYPES.DATATYPE_PRI_ARRAY_ITEM },
                    {"BACNETADDRESS", E_DATATYPES.DATATYPE_ADDRESS },
                    {"BACNETDATETIME", E_DATATYPES.DATATYPE_DATE_TIME },
                    {"BACNETOBJECTPROPERTYREFERENCE", E_DATATYPES.DATATYPE_OBJ_PROP_REFERENCE },
                    {"BACNETPROPERTYSTATES", E_DATATYPES.DATATYPE_PROPERTY_STATES },
                    {"BACNETDATERANGE", E_DATATYPES.DATATYPE_DATE_RANGE },
                    {"BACNETWEEKNDAY", E_DATATYPES.DATATYPE_WEEK_N_DAY },
                    {"BACNETCALENDARENTRY", E_DATATYPES.DATATYPE_CALENDAR_ENTRY },
                    {"BACNETTIMEVALUE", E_DATATYPES.DATATYPE_TIME_VALUE },
                    {"BACNETSPECIALEVENT", E_DATATYPES.DATATYPE_SPECIAL_EVENT },
                    {"BACNETPROPERTYVALUE", E_DATATYPES.DATATYPE_PROPERTY_VALUE },
                    {"BACNETRECIPIENT", E_DATATYPES.DATATYPE_RECIPIENT },
                    {"BACNETSETPOINTREFERENCE", E_DATATYPES.DATATYPE_SETPOINT_REFERENCE },
                    {"BACNETDESTINATION", E_DATATYPES.DATATYPE_DESTINATION },
                    {"BACNETDAILYSCHEDULE", E_DATATYPES.DATATYPE_DAILY_SCHEDULE },
                    {"BACNETTIMESTAMP", E_DATATYPES.DATATYPE_TIME_STAMP },
                    {"BACNETPROPERTYREFERENCE", E_DATATYPES.DATATYPE_PROPERTY_REFERENCE },
                    {"BACNETADDRESSBINDING", E_DATATYPES.DATATYPE_ADDRESS_BINDING },
                    {"BACNETDEVICEOBJECTPROPERTYREFERENCE", E_DATATYPES.DATATYPE_DEV_OBJ_PROP_REFERENCE },
                    {"BACNETCLIENTCOV", E_DATATYPES.DATATYPE_CLIENT_COV },
                    {"BACNETLOGRECORD", E_DATATYPES.DATATYPE_LOG_RECORD },
                    {"BACNETACTIONLIST", E_DATATYPES.DATATYPE_ACTION_LIST },
                    {"BACNETREADACCESSSPEC", E_DATATYPES.DATATYPE_READ_ACCESS_SPEC },
                    {"BACNETREADACCESSRESULT", E_DATATYPES.DATATYPE_READ_ACCESS_RESULT },
                    {"BACNETEVENTPARAMETER2", E_DATATYPES.DATATYPE_EVENT_PARAMETER2 },
                    {"BACNETCOVSUBSCRIPTION", E_DATATYPES.DATATYPE_COV_SUBSCRIPTION },
                    {"BACNETDEVICEOBJECTREFERENCE", E_DATATYPES.DATATYPE_DEV_OBJ_REFERENCE },
                    {"BACNETDEVICEOBJECTPROPERTYVALUE", E_DATATYPES.DATATYPE_DEV_OBJ_PROP_VALUE },
                    {"BACNETACCUMULATORRECORD", E_DATATYPES.DATATYPE_ACCUMULATOR_RECORD },
                    {"BACNETPRESCALE", E_DATATYPES.DATATYPE_PRESCALE },
                    {"BACNETSCALE", E_DATATYPES.DATATYPE_SCALE },
                    {"BACNETACTIONCOMMAND", E_DATATYPES.DATATYPE_ACTION_COMMAND },
                    {"BACNETNEWSTANDARD", E_DATATYPES.DATATYPE_NEW_STANDARD },
                    {"BACNETPROPRIETARY", E_DATATYPES.DATATYPE_PROPRIETARY },
                    {"BACNETEXTENDED", E_DATATYPES.DATATYPE_EXTENDED },
                };
#pragma warning restore CsMaintainabilityCheck
        }

        #endregion

        /// <summary>
        /// The MarshalAs attribute marshals the flag as a one-byte boolean for interop callers.
        /// m_typeList and m_varList stay null here and are only created by a load.
        /// </summary>
        public CSymXmlParser([MarshalAs(UnmanagedType.U1)] bool bRemovePrefix)
        {
            log.Warn("[CSymXMLParser.cpp] CSymXmlParser::CSymXmlParser( ");

            m_state = E_STATES.SYM_INIT;
            m_hardwireProps = null;
            m_RemovePrefix = bRemovePrefix;
        }

        /// <summary>
        /// This instance's own fields keep their defaults: m_state is SYM_INIT because it is the
        /// enum's first member, m_RemovePrefix is false and m_hardwireProps is null.
        /// </summary>
        public CSymXmlParser()
        {
            log.Warn("[CSymXMLParser.cpp] CSymXmlParser::CSymXmlParser( ");

            new CSymXmlParser(false);
        }

        #region PUBLIC METHODS

        /// <summary>
        /// Validates the document shape before handing the root to the XmlNode overload. The state
        /// check comes before the null check, so a loaded parser reports the double load even when
        /// given no stream.
        /// </summary>
        public void LoadSymbolFile(Stream stream)
        {
            log.Warn("[CSymXMLParser.cpp] CSymXmlParser::LoadSymbolFile(Stream ");

            var settings = new XmlReaderSettings();
            if (m_state == E_STATES.SYM_LOADED)
            {
                throw new OblerioAppException("SymXML File already loaded!");
            }

            if (stream == null)
            {
                throw new ArgumentException("No stream specified from which to load SymXML File.");
            }

            // IgnoreComments and IgnoreWhitespace keep comment and whitespace nodes out of the
            // tree, so the FirstChild and NextSibling walks here and in ParseType land on
            // elements.
            settings.CheckCharacters = true;
            settings.CloseInput = true;
            settings.ConformanceLevel = ConformanceLevel.Document;
            settings.IgnoreComments = true;
            settings.IgnoreWhitespace = true;

            XmlNode root;
            XmlDocument doc;
            var read = XmlReader.Create(stream, settings);

            doc = new XmlDocument();
            doc.Load(read);
            // Takes the node after the first child as the root, which assumes one leading node
            // such as the XML declaration. A document without that node has its root as FirstChild
            // and ends up with the missing-root error.
            root = doc.FirstChild.NextSibling;

            if (root == null)
            {
                throw new OblerioXMLDeserializeException("Missing root element.");
            }
            if (root.Name != "ElreViaSymbolTable")
            {
                throw new OblerioXMLDeserializeException("Invalid root element '" + root.Name + "'. Expecting 'ElreViaSymbolTable'");
            }

            // The overloads share one method name, and the XmlNode argument selects the overload
            // that parses the content.
            LoadSymbolFile(root);
        }

        /// <summary>
        /// Opens the file read-only and hands the stream to the Stream overload; File.Open throws
        /// if the file does not exist.
        /// </summary>
        public void LoadSymbolFile(string filename)
        {
            log.Warn("[CSymXMLParser.cpp] CSymXmlParser::LoadSymbolFile(String ");

            FileStream stream = File.Open(filename, FileMode.Open, FileAccess.Read);
            LoadSymbolFile(stream);
            stream.Close();
        }

        /// <summary>
        /// The parameter shadows the field of the same name, so the node is only stored by the
        /// explicit this. assignment at the end, after both lists have parsed.
        /// </summary>
        public void LoadSymbolFile(XmlNode m_ElreVia)
        {
            log.Warn("[CSymXMLParser.cpp] CSymXmlParser::LoadSymbolFile(XmlNode ");

            if (m_state == E_STATES.SYM_LOADED)
            {
                throw new OblerioAppException("SymXML File already loaded!");
            }

            if (m_ElreVia.Name != "ElreViaSymbolTable")
            {
                throw new OblerioXMLDeserializeException("Invalid root element '" + m_ElreVia.Name + "'. Expecting 'ElreViaSymbolTable'.");
            }

            // A root without children falls through the whole block, so the call returns with the
            // state still SYM_INIT and CreateDevice keeps returning null.
            var next = m_ElreVia.FirstChild;

            if (next != null)
            {
                // The header is optional and its content is never read; it is just stepped over.
                if (next.Name == "SymbolHeader")
                {
                    next = next.NextSibling;
                }
                if (next.Name != "SymbolTypeList")
                {
                    throw new OblerioXMLDeserializeException("Expected element 'SymbolTypeList' but got '" + next.Name + "'.");
                }

                // Parse SymbolTypeList
                ParseTypes(next);

                next = next.NextSibling;

                // On this failure the type dictionary is emptied and the state stays SYM_INIT, so
                // another load attempt is accepted; ParseTypes then starts with a new dictionary.
                if (next.Name != "SymbolVarList")
                {
                    m_typeList.Clear();
                    throw new OblerioXMLDeserializeException("Expected element 'SymbolVarList' but got '" + next.Name + "'.");
                }

                ParseVar(next);

                // The node, the state and the source are all set only at this point, so an
                // exception anywhere above leaves the parser in SYM_INIT.
                this.m_ElreVia = m_ElreVia; // Write back Node on succ
                this.m_state = E_STATES.SYM_LOADED;
                m_source = "Database";
            }
        }

        /// <summary>
        /// Builds a device by grouping the sorted variables: a run of consecutive variables with
        /// the same ModuleName.ObjectName becomes one object, and within it each new PropertyName
        /// becomes one property. For example, variables Main.Temp1 with Present_Value and Units,
        /// then Main.Temp2 with Present_Value, give two objects named "Main.Temp1" and
        /// "Main.Temp2". The grouping relies on the sort placing one object's variables next to
        /// each other; a name that comes back after another name starts a new object. Returns null
        /// until a load has succeeded.
        /// </summary>
        public CConfigBacDev CreateDevice()
        {
            CSymVar symVar;
            
            CConfigBacDev dev = new CConfigBacDev();
            CConfigBacObj obj = null;
            CConfigBacProp prop = null;
            CBacInfoProp propInfo = null;
            // bProp keeps its value between loop passes and SymNameToProperty overwrites it
            // through ref on every lookup.
            E_PROPS bProp = 0;
            // Starting at "" means the first variable always starts an object, since the module
            // and object names are joined with a dot and so are never empty.
            string curSymName = "";
            string lastProp = curSymName;
            if (m_state == E_STATES.SYM_INIT)
            {
                return null; // File not loaded
            }
            // The supported object types are sorted so that the BinarySearch below gives valid
            // results.
            var supOjb = CBacStatic.OblerioInfo.SupportedObjects();
            supOjb.Sort();

            // Sort symvars
            m_varList.Sort();

            dev.ModificationLocked = true;
            // The mapping tables and the mapable list are reset on every call so that a second
            // CreateDevice does not mix in properties of an earlier device.
            if (m_hardwireProps == null)
            {
                m_hardwireProps = new Dictionary<CConfigBacProp, CSymVar>();
            }
            else
            {
                m_hardwireProps.Clear();
            }
            if (m_hardwireVars == null)
            {
                m_hardwireVars = new Dictionary<CSymVar, CConfigBacProp>();
            }
            else
            {
                m_hardwireVars.Clear();
            }
            if (m_mapableVarList == null)
            {
                m_mapableVarList = new List<CSymVar>();
            }
            else
            {
                m_mapableVarList.Clear();
            }

            // The list must hold no null entries: Debug.Assert checks this only in Debug builds,
            // and the Parent assignment dereferences symVar in every build.
            byte nonNull;
            // Go through all Variables.
            foreach (var symVar1 in m_varList)
            {
                symVar = symVar1;
                if (symVar == null)
                {
                    nonNull = 0;
                }
                else
                {
                    nonNull = 1;
                }
                
                Debug.Assert(nonNull != 0);
                // Each variable's Parent becomes the device built by the latest CreateDevice call.
                symVar.Parent = dev;

                // Mapable variables are collected before the TopLevelType check, so they are
                // listed even when they yield no object or property.
                if (symVar.IsMapAble)
                {
                    m_mapableVarList.Add(symVar);
                }

                // 1. Check if variable name and type is not the same as in the last iteration
                var symName = symVar.ModuleName + "." + symVar.ObjectName;

                // New object found
                if (curSymName != symName)
                {
                    // A variable without a top-level type is skipped without updating curSymName
                    // or lastProp, and obj keeps whatever object the previous group created.
                    if (symVar.TopLevelType == null)
                    {
                        continue;
                    }
                    
                    var type = symVar.TopLevelType.ObjectType;
                    // Resetting obj here keeps the properties of an unsupported object from being
                    // added to the previous object.
                    obj = null;

                    // 1. Check if this variable yields a supported Object
                    if (supOjb.BinarySearch(type) >= 0)                                // Object found and supported
                    {
                        // 2. Create this object with the param from SymVar
                        if (BMTools.IsNative(type))
                        {
                            // Generation of new Native objects is not allowed
                            throw new OblerioAppException("Variable \"" + symVar + "\" defines a native object which is not allowed");
                        }

                        obj = dev.NewObjectFromType(type);

                        // The name is set while the object is unlocked, and the object is locked
                        // again before dev.Add and unlocked once its top-level properties are in,
                        // so the property mapping below works on an unlocked object.
                        obj.ModificationLocked = false;
                        obj.Name = symName;
                        dev.ModificationLocked = true;
                        obj.ModificationLocked = true;
                        dev.Add(obj);
                        obj.ObjectCategory = CBacObj.E_OBJ_CATEGORY.SYMXML_OBJECT;
                        obj.SymXmlName = symName;

                        // Get possibly needed properties from top level type
                        AddPropsFromTopLvlType(obj, symVar.TopLevelType);

                        obj.ModificationLocked = false;
                    }
                    // curSymName advances even for an unsupported type, so the rest of that run
                    // only finds obj null and adds nothing.
                    curSymName = symName;
                    // Clearing lastProp makes the first property of a new object count as new even
                    // if it has the same name as the last property of the previous object.
                    lastProp = String.Empty;
                } // End of if new object

                // Does property name change or is it a different object
                if ((obj != null) && (lastProp != symVar.PropertyName))
                {
                    if (SymNameToProperty(symVar.PropertyName, ref bProp))
                    {
                        CConfigBacProp bacnetProp;

                        try
                        {
                            // GetProperty can give null, when the property does not fit the object
                            // type and it is dropped, or throw CBacInfoException, when a bare
                            // property carrying only the id is used instead.
                            propInfo = CBacStatic.OblerioInfo.GetProperty(obj.Type, bProp);
                            if (propInfo != null)
                            {
                                bacnetProp = propInfo.ToBacProp();
                            }
                            else
                            {
                                // Propinfo == null happens when prop does not fit to obj type
                                // We allow this in order to build the device despite errors
                                bacnetProp = null;
                            }
                        }
                        catch (CBacInfoException)
                        {
                            bacnetProp = new CConfigBacProp(bProp);
                        }
                        if (bacnetProp != null)
                        {
                            // Add with false returns true only when the object had no property
                            // with this id yet. Otherwise the property came from
                            // AddPropsFromTopLvlType or from an earlier variable whose name maps
                            // to the same id.
                            if (obj.Add(bacnetProp, false))
                            {
                                // Property did not exist and could been added, map symVar and hardwired BACnet prop
                                m_hardwireProps.Add(bacnetProp, symVar);
                                m_hardwireVars.Add(symVar, bacnetProp);
                            }
                            else
                            {
                                // It does already exist, replace old hardware mapping

                                // Get previous added property
                                prop = (CConfigBacProp)obj[(bacnetProp).Id];
                                if (m_hardwireProps.ContainsKey(prop))
                                {
                                    m_hardwireVars.Remove(m_hardwireProps[prop]);
                                    m_hardwireProps.Remove(prop);
                                }
                                m_hardwireProps.Add(prop, symVar);
                                m_hardwireVars.Add(symVar, prop);
                            }
                        }
                    }
                } // end of if(last_prop != SymbolName)
                // lastProp advances for every variable that reaches this point, including those
                // whose property name was unknown, so its repeats are skipped quietly.
                lastProp = symVar.PropertyName;
            } // end of m_varlist iteration

            // Add source xml to device
            dev.SymXmlInfo = new CSymXmlInfo(this);
            // The device is unlocked only when the build finishes; on an exception the method
            // leaves before this.
            dev.ModificationLocked = false;

            return dev;
        }

        /// <summary>
        /// Returns a new list in m_varList order: every mapable variable; object-level variables
        /// only when ignoreObjects is false, where an object-level variable has a BACnet object
        /// top-level type and an empty PropertyName; and other variables with repeated names
        /// dropped. Before any load m_varList is null and the result is empty.
        /// </summary>
        public List<CSymVar> GetAllVariables([MarshalAs(UnmanagedType.U1)] bool ignoreObjects)
        {
            List<CSymVar> retSymVars = new List<CSymVar>();
            List<CSymVar> symVars;
            string lastSymName = "";
            symVars = m_varList;

            if (symVars != null)
            {
                foreach (var symVar in symVars)
                {
                    // Do not add obj element if it is called via
                    if (symVar.IsMapAble)
                    {
                        retSymVars.Add(symVar);
                    }
                    else if (ignoreObjects && (symVar.TopLevelType != null)
                      && (symVar.TopLevelType.IsBacnetObject) && (symVar.PropertyName == ""))
                    {
                        // Do nothing
                    }
                    else
                    {
                        // lastSymName only changes in this branch, so a name is dropped only when
                        // it equals the last name added here. For example, names A, A, B, A give
                        // A, B, A.
                        if (symVar.Name != lastSymName)
                        {
                            retSymVars.Add(symVar);
                            lastSymName = symVar.Name;
                        }
                    }
                }
            }
            return retSymVars;
        }
        
        public List<CSymVar> GetAllVariables()
        {
            // Object-level variables are left out by default.
            return GetAllVariables(true);
        }

        public List<CSymVar> GetAllSimpleVariables()
        {
            // Gives back the field itself: it is null before a load, an empty list after a load,
            // and filled only by CreateDevice, which clears and refills this same list on each
            // call.
            return m_mapableVarList;
        }

        /// <summary>
        /// Points every top-level variable at the given device; m_varList is null before a
        /// successful load, so the loop would throw if called before a load.
        /// </summary>
        public void SetParentOfVariables(CConfigBacDev dev)
        {
            log.Warn("[CSymXMLParser.cpp] CSymXmlParser::SetParentOfVariables(BACnetModel::CConfigBacDev ");

            foreach (var current in m_varList)
            {
                current.Parent = dev;
            }
        }

        public XmlNode ElreViaSymbolTable
        { get { return this.m_ElreVia; } }

        /// <summary>
        /// Null until the first CreateDevice and emptied at the start of each later call.
        /// </summary>
        public Dictionary<CConfigBacProp, CSymVar> HardwiredProps
        { get { return this.m_hardwireProps; } }

        public Dictionary<CSymVar, CConfigBacProp> HardwiredVars
        { get { return this.m_hardwireVars; } }

        /// <summary>
        /// Never returns null: an unset source reads as an empty string.
        /// </summary>
        public string Source
        {
            get { return (m_source != null) ? m_source : string.Empty; }
            internal set { m_source = value; }
        }

        #endregion PUBLIC METHODS

        #region PRIVATE METHODS

        /// <summary>
        /// Returns null for an unknown id; before the first ParseTypes m_typeList is null and the
        /// lookup throws.
        /// </summary>
        internal CSymType GetTypeById(uint typeId)
        {
            CSymType type = null;
            if (m_typeList.TryGetValue(typeId, out type))
            {
                return type;
            }
            return null;
        }

        /// <summary>
        /// Always starts a new dictionary, so types from an earlier failed attempt are dropped.
        /// Children that ParseType rejects are skipped, and a repeated TypeId makes Add throw and
        /// ends the load.
        /// </summary>
        protected void ParseTypes(XmlNode typeList)
        {
            log.Warn("[CSymXMLParser.cpp] CSymXmlParser::ParseTypes(XmlNode ");

            // Initialize huge hash-map of types instead of the
            // tree-style TYPELIST of the XML document
            m_typeList = new Dictionary<uint, CSymType>();
            CSymType newType;
            var en = typeList.ChildNodes.GetEnumerator();
            while (en.MoveNext())
            {
                var childItem = (XmlNode)en.Current;
                newType = ParseType(childItem, true);
                if (newType == null)
                continue;
                m_typeList.Add(newType.TypeId, newType);
            }
        }

        /// <summary>
        /// Chooses the kind of type by element name. A TypeUserdef whose first child is a Name from
        /// the object table becomes a CSymTypeBacObj with member variables. TypeEnum and TypeString
        /// become simple types with fixed datatypes, and TypeArray wraps a recursively parsed base
        /// type. Any other element becomes a simple type whose datatype is looked up by name. A
        /// TypeUserdef with an unknown Name also lands in that last branch and gets
        /// DATATYPE_INVALID. typeIdReq is false only for array base types, which then get id 0 when
        /// they lack a TypeId.
        /// </summary>
        protected CSymType ParseType(XmlNode type, [MarshalAs(UnmanagedType.U1)] bool typeIdReq)
        {
            E_DATATYPES bTypeEnum = 0, bArrayBase = 0;
            E_OBJS objType = 0;
            CSymType symType = null;
            XmlNode n;
            XmlAttribute xAttr;
            XmlNode xItem;
            uint typeId;
            CSymTypeSimple basicType;


            uint size;

            CSymType subType = null;
            XmlElement memberVar = null;
            CSymTypeBacObj tmpUserdef;
            CSymVar childVar = null;

            ////////////////////////////////////////////////////////////////
            // Get TypeId 
            xAttr = (XmlAttribute)type.Attributes.GetNamedItem("TypeId");
            if (xAttr == null)
            {
                if (typeIdReq)
                {
                    CComm.Msg(this, "CSymXmlParser::ParseTypes : Missing " +
                             "attribute <TypeId>. Ignoring type.");
                    return null;
                }
                else
                {
                    typeId = 0;
                }
            }
            else
            {
                // UInt16.Parse throws for anything that is not a number from 0 to 65535, and that
                // exception ends the whole load.
                typeId = UInt16.Parse(xAttr.Value);
            }

            ////////////////////////////////////////////////////////////////
            // Get Size 
            xAttr = (XmlAttribute)type.Attributes.GetNamedItem("Size");
            // Size is required even for nested base types; without it the type, and so any array
            // using it, is ignored.
            if (xAttr == null)
            {
                CComm.Msg(this, "CSymXmlParser::ParseTypes : Missing " +
                          "attribute <size>. Ignoring type.");
                return null;
            }
            size = UInt32.Parse(xAttr.Value);

            if (type.HasChildNodes)
            {
                n = type.FirstChild;
            }
            else
            {
                n = null;
            }

            // The conditions are checked from left to right, so the object table is only consulted
            // when a Name child comes first.
            if ((type.Name == "TypeUserdef") && (n != null)
                && (n.Name == "Name") && (SymNameToObjType(n.InnerText, ref objType)))
            {
                ////////////////////////////////////////////////////////////////
                // Usertypes gibt es nicht mehr, daher hardkodiert
                symType = new CSymTypeBacObj(typeId, size, n.InnerText);
                tmpUserdef = (CSymTypeBacObj)symType;

                tmpUserdef.ObjectType = objType;

                // Every sibling after Name is read as a member variable, and each one is marked as
                // part of a type definition.
                xItem = n.NextSibling;
                while (xItem != null)
                {
                    memberVar = (XmlElement)xItem;
                    // An InvalidCastException from the CSymVar constructor is reported through
                    // CComm.Msg, and the loop then goes on to the next sibling.
                    try
                    {
                        childVar = new CSymVar(memberVar, this);
                        childVar.IsUsedInTypeDefinition = true;
                    }
                    catch (InvalidCastException e)
                    {
                        CComm.Msg(this, "Invalid cast exception: " + e.Message);
                    }
                    tmpUserdef.InsertNewProperty(childVar);
                    xItem = xItem.NextSibling;
                }
            }
            else if (type.Name == "TypeEnum")
            {
                symType = new CSymTypeSimple(typeId, size, "Enumeration");
                ((CSymTypeSimple)symType).BACnetDatatype = E_DATATYPES.DATATYPE_ENUMERATED;
                // InnerText joins the text of all descendants; when it is non-empty it replaces
                // the "Enumeration" name, while the datatype stays enumerated.
                if (type.InnerText != "")
                {
                    ((CSymTypeSimple)symType).Name = type.InnerText;
                }
            }
            else if (type.Name == "TypeString")
            {

                symType = new CSymTypeSimple(typeId, size, "Char String");
                ((CSymTypeSimple)symType).BACnetDatatype = E_DATATYPES.DATATYPE_ANSI_X34_STRING;
                if (type.InnerText != "")
                {
                    ((CSymTypeSimple)symType).Name = type.InnerText;
                }
            }
            else if (type.Name == "TypeArray")
            {
                // Bounds default to 1..1, and only the first Dimension element's Lower and Upper
                // attributes are read. For example, Dimension Lower="0" Upper="9" followed by a
                // second Dimension gives 0..9, and the second is skipped. A bound that is not an
                // unsigned number drops the type.
                uint dimLow, dimHigh;
                dimLow = 1; dimHigh = 1;
                xItem = type.FirstChild;
                if (xItem.Name == "Dimension")
                {
                    xAttr = (XmlAttribute)xItem.Attributes.GetNamedItem("Lower");
                    if (xAttr != null)
                    {
                        if (!uint.TryParse(xAttr.Value, out dimLow))
                        {
                            CComm.Msg(this, "Lower Dimension of Array invalid: " + type.ToString());
                            return null;
                        }
                    }
                    xAttr = (XmlAttribute)xItem.Attributes.GetNamedItem("Upper");
                    if (xAttr != null)
                    {
                        if (!uint.TryParse(xAttr.Value, out dimHigh))
                        {
                            CComm.Msg(this, "Upper Dimension of Array invalid: " + type.ToString());
                            return null;
                        }
                    }
                    xItem = xItem.NextSibling;
                    if (xItem == null)
                    {
                        return null;
                    }
                }

                // Steps past any further Dimension elements; if nothing follows them there is no
                // base type and the array is dropped.
                if (xItem.Name == "Dimension")
                {
                    while ((xItem = xItem.NextSibling) != null)
                    {
                        if (xItem.Name != "Dimension")
                        {
                            break;
                        }
                    }
                    if (xItem == null)
                    {
                        return null;
                    }
                }

                // A child other than BaseType leaves symType null, so the array is dropped without
                // a message.
                if (xItem.Name == "BaseType")
                {
                    // The base type is parsed with typeIdReq false, so it may lack a TypeId but
                    // still needs a Size.
                    subType = ParseType(xItem.FirstChild, false);
                    if (subType == null)
                    {
                        CComm.Msg(this, "Invalid Basetype found: " + xItem.OuterXml);
                        return null;
                    }
                    symType = new CSymTypeArray(typeId, size, subType);


                    // The array gets a BACnet datatype only when its base is a simple type whose
                    // name is in the datatype table; array-of-array and object bases leave it
                    // unset.
                    if (BMTools.IsType(subType, typeof(CSymTypeSimple)))
                    {
                        if (SymNameToDatatype(((CSymTypeSimple)subType).Name, ref bArrayBase))
                        {
                            ((CSymTypeArray)symType).BACnetDatatype = bArrayBase;
                        }
                    }

                    // A bound is only written when it differs from 1. For example, Lower 0 and
                    // Upper 9 set both, while Lower 1 and Upper 10 set only the upper bound.
                    if (dimLow != 1)
                    {
                        ((CSymTypeArray)symType).DimensionLower = dimLow;
                    }
                    if (dimHigh != 1)
                    {
                        ((CSymTypeArray)symType).DimensionUpper = dimHigh;
                    }
                }
            }
            else
            {
                // The element name is the starting name. A leading Name child replaces it, and so
                // does a single child with text. For example, a lone text child "real" gives the
                // name "real", which the uppercased lookup turns into DATATYPE_REAL.
                symType = new CSymTypeSimple(typeId, size, type.Name);
                basicType = (CSymTypeSimple)symType;
                if (n != null && n.Name == "Name")
                {
                    basicType.Name = n.InnerText;
                }
                else if (type.ChildNodes.Count == 1 && type.InnerText != null && type.InnerText != "")
                {
                    basicType.Name = type.InnerText;
                }

                // The return value can be ignored because SymNameToDatatype sets DATATYPE_INVALID
                // for an unknown name.
                SymNameToDatatype(basicType.Name, ref bTypeEnum);
                basicType.BACnetDatatype = bTypeEnum;
            }
            return symType;
        }

        /// <summary>
        /// Top-level form: a missing TypeId makes the type ignored.
        /// </summary>
        protected CSymType ParseType(XmlNode type)
        {
            return ParseType(type, true);
        }

        /// <summary>
        /// Always builds fresh lists, sizing the variable list from the child count. A variable is
        /// kept only when it has no top-level type or its own type id equals that of its top-level
        /// type. For example, type id 12 with top-level id 12 is kept, and 5 with top-level id 12
        /// is dropped. Every child is cast to XmlElement, so a non-element child throws.
        /// </summary>
        protected void ParseVar(XmlNode varList)
        {
            log.Warn("[CSymXMLParser.cpp] CSymXmlParser::ParseVar(XmlNode ");

            m_varList = new List<CSymVar>(varList.ChildNodes.Count);
            m_mapableVarList = new List<CSymVar>();
            CSymVar newVar;
            var en = varList.ChildNodes.GetEnumerator();

            while (en.MoveNext())
            {
                newVar = new CSymVar((XmlElement)(XmlNode)en.Current, this);
                if (newVar.TopLevelType == null || newVar.TopLevelType.TypeId == newVar.Type.TypeId)
                {
                    // Only store top level elements
                    m_varList.Add(newVar);
                }
            }
        }

        /// <summary>
        /// Exact, case-sensitive match: "BACNET_ANALOG_VALUE" gives ANALOG_VALUE, while
        /// "bacnet_analog_value" gives false. On a miss TryGetValue sets objType to the enum's
        /// default value.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        protected bool SymNameToObjType(string symName, ref E_OBJS objType)
        {
            log.Warn("[CSymXMLParser.cpp] CSymXmlParser::SymNameToObjType(String ,E_OBJS ");

            if (symName == null)
            {
                return false;
            }

            return symNameMap.TryGetValue(symName, out objType);
        }

        /// <summary>
        /// Adds to the object the BACnet properties the members of its top level type (the
        /// function block of the PLC) stand for, where the object type has them.
        /// </summary>
        protected void AddPropsFromTopLvlType(CConfigBacObj obj, CSymTypeBacObj type)
        {
            // Either argument being null makes this a no-op, so the object keeps only the
            // properties it already has.
            if (obj == null || type == null)
            {
                return;
            }
            foreach (CSymVar member in type.Properties)
            {
                // Reduces a member name to the text after its last dot, then cuts it at the first
                // '['. For example, "Main.Fb1.Present_Value" becomes "Present_Value", and
                // "Fb.State_Text[3]" becomes "State_Text".
                string name = member.FullName;
                int dot = name.LastIndexOf('.');
                if (dot >= 0)
                {
                    name = name.Substring(dot + 1);
                }
                E_PROPS propId;
                // Members with no matching property are skipped silently, unlike
                // SymNameToProperty, which reports unknown names.
                if (!symNameMapProp.TryGetValue(name.Split('[')[0], out propId))
                {
                    continue;
                }
                // A CBacInfoException from GetProperty is not caught here, so it ends
                // CreateDevice. A property is added only when it fits the object type and the
                // object does not have it yet, and it is built with the object's instance number.
                CBacInfoProp propInfo = CBacStatic.OblerioInfo.GetProperty(obj.Type, propId);
                if (propInfo != null && obj[propId] == null)
                {
                    // Properties added here are not put in the mapping tables; a later variable
                    // with the same id finds them through the Add-returns-false branch in
                    // CreateDevice.
                    obj.Add(propInfo.ToBacProp(obj.InstNr), false);
                }
            }
        }

        /// <summary>
        /// Exact, case-sensitive match on the whole name: "Present_Value" gives PROP_PRESENT_VALUE,
        /// while "present_value" is reported as unknown. On a miss TryGetValue sets prop to the
        /// enum's default value.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        protected bool SymNameToProperty(string symName, ref E_PROPS prop)
        {
            log.Warn("[CSymXMLParser.cpp] CSymXmlParser::SymNameToProperty(String ,E_PROPS ");

            if (symName == null)
            {
                return false;
            }

            bool ret = symNameMapProp.TryGetValue(symName, out prop);
            if (!ret)
            {
                CComm.Msg(this, "CSymXmlParser::SymNameToProperty: Unknown "
                                + "property name " + symName);
            }
            return ret;
        }

        /// <summary>
        /// Lookup ignores the case of the input: "Real" and "BacnetUnsigned" become DATATYPE_REAL
        /// and DATATYPE_UNSIGNED after uppercasing.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        protected bool SymNameToDatatype(string symName, ref E_DATATYPES type)
        {
            log.Warn("[CSymXMLParser.cpp] CSymXmlParser::SymNameToDatatype(System::String ,BACnetModel::E_DATATYPES ");

            if (symName == null)
            {
                return false;
            }

            // Uppercasing is needed because every key in the datatype table is written in
            // uppercase.
            bool ret = symNameMapType.TryGetValue(symName.ToUpper(), out type);

            // Reset type to invalid (instead of leaving previous value)
            if (!ret)
            {
                type = E_DATATYPES.DATATYPE_INVALID;
            }

            return ret;
        }

        #endregion
    }
}
