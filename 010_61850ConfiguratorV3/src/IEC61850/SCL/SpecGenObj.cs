/*
 * Holds enums shared by the SCL code: service names, server kinds, value kinds and kinds of
 * address parameters.
 */
namespace _61850ConfiguratorV3.IEC61850.SCL
{
    /// <summary>
    /// None is member 0, so an Enum_Service field that has not been set reads as None.
    /// </summary>
    public enum Enum_Service
    {
        None,
        DynAssociation,
        SettingGroups,
        GetDirectory,
        GetDataObjectDefinition,
        DataObjectDirectory,
        GetDataSetValue,
        SetDataSetValue,
        DataSetDirectory,
        ConfDataSet,
        DynDataSet,
        ReadWrite,
        TimerActivatedControl,
        ConfReportControl,
        GetCBValues,
        ConfLogControl,
        ReportSettings,
        LogSettings,
        GSESettings,
        SMVSettings,
        GSEDir,
        GOOSE,
        GSSE,
        FileHandling,
        ConfLNs,
    }

    public enum ENUM_SERVER_TYPE
    {
        Default,        // normal physical device
        Clock,          // we have a clock only
        Router,         // we have a router only
    }

    public enum ENUM_VALKIND
    {
        Spec,
        Conf,
        RO,
        Set
    }
    
    /// <summary>
    /// Lists kinds of network address parameters: IP settings, OSI selectors and titles, MAC
    /// address, APPID and VLAN fields; None (0) is the default when no kind is set.
    /// </summary>
    public enum Enum_PType
    {
        None,
        IP,
        IP_SUBNET,
        IP_GATEWAY,
        OSI_NSAP,
        OSI_TSEL,
        OSI_SSEL,
        OSI_PSEL,
        OSI_AP_Title,
        OSI_AP_Invoke,
        OSI_AE_Qualifier,
        OSI_AE_Invoke,
        MAC_Address,
        APPID,
        VLAN_PRIORITY,
        VLAN_ID,
        
    }
}
