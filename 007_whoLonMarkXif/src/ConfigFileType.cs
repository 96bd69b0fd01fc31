/*
 * Numbers three file kinds 0 to 2, so default(ConfigFileType) is TemplateFile.
 */
namespace who.LonMark.Xif
{
    public enum ConfigFileType
    {
        TemplateFile = 0,
        ValueFile1 = 1,
        ValueFile2 = 2,
    }
}
