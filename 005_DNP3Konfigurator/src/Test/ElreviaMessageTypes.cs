namespace DNP3Konfigurator.Test
{
    // Stands in for the IDE's remote-control message ids (wParam of RemoteMessage) and the Windows
    // section-access rights that CelreviaInterface uses; the ids only need to be distinct here.
    public enum ReceiveMessageType : uint
    {
        ELREVIA_OPEN = 1,
        CONNECTTOMIF = 2,
        SETGUID = 3,
        CONNECT_MIF_SHAREDMEMORY = 4,
        EXECUTE_COMMAND = 5,
        ELREVIA_CLOSED = 6
    }

    public enum SendMessageType
    {
        CONNECTTOMIF_AS_NETVAREDITOR = 1
    }

    public enum ReceiveFunctionRetValType
    {
        EXECUTE_OK = 1,
        EXECUTE_FAILED = 2
    }

    public enum Rights : uint
    {
        SECTION_QUERY = 0x1,
        SECTION_MAP_WRITE = 0x2,
        SECTION_MAP_READ = 0x4,
        SECTION_MAP_EXECUTE = 0x8,
        SECTION_EXTEND_SIZE = 0x10,
        STANDARD_RIGHTS_REQUIRED = 0xF0000
    }
}
