namespace IEC60870_Konfigurator.Test
{
    /// <summary>
    /// wParam ids of the IDE's remote-control window message, as CelreviaInterface switches on them.
    /// </summary>
    public enum RemoteControlMsgID : uint
    {
        RC_CONNECT_REQ = 1,
        RC_CONNECT_RES = 2,
        RC_MSG_MESSAGEWND = 3,
        RC_APP_START_SUCCESS = 4,
        RC_APP_STOP_SUCCESS = 5,
        RC_EXECUTECOMMAND = 6
    }

    /// <summary>
    /// Answers of the IDE to RC_EXECUTECOMMAND.
    /// </summary>
    public enum RemoteControlReturnCode
    {
        RC_SEND_CMD_OK = 0,
        RC_ALL_CMD_OK = 1
    }

    public enum GlobalDataRemoteControlVersion
    {
        RC_DATA_VERSION = 23
    }

    /// <summary>
    /// Access right of the shared file map (STANDARD_RIGHTS_REQUIRED | SECTION_ALL flags, as MemoryAccess.SECTION_ALL_ACCESS).
    /// </summary>
    public enum ACCESS : uint
    {
        FILE_MAP_ALL_ACCESS = 0xF001F
    }
}
