/*
 * Numeric codes for the file kinds, with WildCard as zero.
 */
namespace JalriRia
{
    public enum FileType
    {
        WildCard = 0,

        Catalog = 1,

        LanguageResource = 2,

        Type = 3,

        Fpt = 4,

        Format = 5
    }
}
