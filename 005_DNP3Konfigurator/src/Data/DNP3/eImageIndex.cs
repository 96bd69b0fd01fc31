namespace DNP3Konfigurator.Data.DNP3
{
    /// <summary>
    /// Fixed indices of Cglobal.ilMainImageList (filled by FormMain); the group images follow by key.
    /// </summary>
    enum eImageIndex
    {
        Configuration = 0,
        ServerEthernet = 1,
        ServerSerial = 2,
        LinkLayer = 3,
        ApplLayer = 4
    }
}
