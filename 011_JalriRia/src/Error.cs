namespace JalriRia
{
    /// <summary>
    /// Numeric codes returned by the resource library; the values must match the library's
    /// numbering exactly because they are cast directly from its results.
    /// </summary>
    public enum Error
    {
        /// <summary>
        /// Zero is the only success code, and every call result is compared against it.
        /// </summary>
        LDRF_ERR_NONE = 0,
        LDRF_ERR_PARAM = 1,
        LDRF_ERR_FILE_TYPE = 2,
        LDRF_ERR_CRC = 3,
        LDRF_ERR_NOT_FOUND = 4,
        LDRF_ERR_FILE_INFO = 5,
        LDRF_ERR_SYS = 6,
        LDRF_ERR_TRUNC = 7,
        /// <summary>
        /// "stale" schema file
        /// </summary>
        LDRF_ERR_STALE = 8,
        LDRF_ERR_VERSION = 9,
        LDRF_ERR_FMT_VERSION = 10,
        /// <summary>
        /// bad write attempt
        /// </summary>
        LDRF_ERR_NEW = 11,
        LDRF_ERR_WRITE = 12,
        LDRF_ERR_NO_ACCESS = 13,
        LDRF_ERR_FULL = 14,
        LDRF_ERR_DUPLICATE = 15,
        LDRF_ERR_NOT_CATALOG = 16,
        LDRF_ERR_NOT_RESOURCE = 17,
        LDRF_ERR_NOT_TYPE = 18,
        LDRF_ERR_NOT_FPT = 19,
        LDRF_ERR_NOT_FORMAT = 20,
        LDRF_ERR_TYPE_TREE = 21,
        LDRF_ERR_INCOMPLETE = 22,

        /// <summary>
        /// seek/search from start of resource
        /// </summary>
        LDRF_ERR_SEQUENCE = 23,
        LDRF_ERR_NOT_SELECTED = 24,
        LDRF_ERR_NO_MORE_NODES = 25,
        /// <summary>
        /// file list not build first time
        /// </summary>
        LDRF_ERR_INTERNAL = 26,
        LDRF_ERR_UNIMPL = 27,
        LDRF_ERR_STRING_SERVICE = 28,
        LDRF_ERR_EMPTY_RECORD = 29
    }
}
