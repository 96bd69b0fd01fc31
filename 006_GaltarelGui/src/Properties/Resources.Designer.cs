// Strongly typed access to Properties/Resources.resx (the form a resource designer writes).
namespace Galtarel.Gui.Properties
{
    using System.Drawing;
    using System.Globalization;
    using System.Resources;

    internal class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("Galtarel.Gui.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static CultureInfo Culture { get; set; }
        internal static string CodeGenerator_Mbox_MergeFailText { get { return ResourceManager.GetString("CodeGenerator_Mbox_MergeFailText", Culture); } }
        internal static string CodeGenerator_Mbox_MergeFailCaption { get { return ResourceManager.GetString("CodeGenerator_Mbox_MergeFailCaption", Culture); } }
        internal static string MainControl_MsgBoxLoadResourceError { get { return ResourceManager.GetString("MainControl_MsgBoxLoadResourceError", Culture); } }
        internal static string MainControl_MsgBoxNvForCpNotFound { get { return ResourceManager.GetString("MainControl_MsgBoxNvForCpNotFound", Culture); } }
        internal static string CpForNvSizeToLong { get { return ResourceManager.GetString("CpForNvSizeToLong", Culture); } }
        internal static string NvNameTooLong_Text { get { return ResourceManager.GetString("NvNameTooLong_Text", Culture); } }
        internal static string MainControl_MsgBoxRegKeyNotFound { get { return ResourceManager.GetString("MainControl_MsgBoxRegKeyNotFound", Culture); } }
        internal static string MainControl_MsgBoxFileNotFound { get { return ResourceManager.GetString("MainControl_MsgBoxFileNotFound", Culture); } }
        internal static string ErrorStartingLnsPlugin_Text { get { return ResourceManager.GetString("ErrorStartingLnsPlugin_Text", Culture); } }
        internal static string MainControl_GenerateCode_ErrorBasicRules { get { return ResourceManager.GetString("MainControl_GenerateCode_ErrorBasicRules", Culture); } }
        internal static string MainControl_GenerateCode_ErrorXif { get { return ResourceManager.GetString("MainControl_GenerateCode_ErrorXif", Culture); } }
        internal static string MainControl_GenerateCode_ErrorBinary { get { return ResourceManager.GetString("MainControl_GenerateCode_ErrorBinary", Culture); } }
        internal static string MainControl_GenerateCode_ErrorCode { get { return ResourceManager.GetString("MainControl_GenerateCode_ErrorCode", Culture); } }
        internal static string MainControl_GenerateCode_Error { get { return ResourceManager.GetString("MainControl_GenerateCode_Error", Culture); } }
        internal static string MainControl_MsgBoxNoRemoteConnection { get { return ResourceManager.GetString("MainControl_MsgBoxNoRemoteConnection", Culture); } }
        internal static string MainControl_MsgBoxInvalidModuleNumber { get { return ResourceManager.GetString("MainControl_MsgBoxInvalidModuleNumber", Culture); } }
        internal static string MainControl_MsgBoxInvalidSavePath { get { return ResourceManager.GetString("MainControl_MsgBoxInvalidSavePath", Culture); } }
        internal static string TooManyWarning_NetworkVariables { get { return ResourceManager.GetString("TooManyWarning_NetworkVariables", Culture); } }
        internal static string TooManyWarning_ConfigurationProperties { get { return ResourceManager.GetString("TooManyWarning_ConfigurationProperties", Culture); } }
        internal static string Warning_Interface { get { return ResourceManager.GetString("Warning_Interface", Culture); } }
        internal static string TooLargeWarning_Text { get { return ResourceManager.GetString("TooLargeWarning_Text", Culture); } }
        internal static string NameTooLongWarning_Text { get { return ResourceManager.GetString("NameTooLongWarning_Text", Culture); } }
        internal static string TooManyWarning_Text { get { return ResourceManager.GetString("TooManyWarning_Text", Culture); } }
        internal static string NoTypeAssignedWarning_Text { get { return ResourceManager.GetString("NoTypeAssignedWarning_Text", Culture); } }
        internal static string SdStringTooLongWarning_Text { get { return ResourceManager.GetString("SdStringTooLongWarning_Text", Culture); } }
        internal static string SdStringTooLongWarning_Solution { get { return ResourceManager.GetString("SdStringTooLongWarning_Solution", Culture); } }
        internal static string SdStringTooLongWarning_Node { get { return ResourceManager.GetString("SdStringTooLongWarning_Node", Culture); } }
        internal static string MainControl_ImportConfigTitle { get { return ResourceManager.GetString("MainControl_ImportConfigTitle", Culture); } }
        internal static string MainControl_ExportImportConfigFilter { get { return ResourceManager.GetString("MainControl_ExportImportConfigFilter", Culture); } }
        internal static string MainControl_MsgBox_ErrorOpening { get { return ResourceManager.GetString("MainControl_MsgBox_ErrorOpening", Culture); } }
        internal static string MainControl_MsgBox_ErrorEmpty { get { return ResourceManager.GetString("MainControl_MsgBox_ErrorEmpty", Culture); } }
        internal static string MainControl_MsgBox_ErrorParsing { get { return ResourceManager.GetString("MainControl_MsgBox_ErrorParsing", Culture); } }
        internal static string MainControl_ExportConfigTitle { get { return ResourceManager.GetString("MainControl_ExportConfigTitle", Culture); } }
        internal static string MainControl_MsgBox_ErrorExport { get { return ResourceManager.GetString("MainControl_MsgBox_ErrorExport", Culture); } }
        internal static string ShortStackInitData_MsgBoxInvalidProgId { get { return ResourceManager.GetString("ShortStackInitData_MsgBoxInvalidProgId", Culture); } }
        internal static string xifFileNameDialog_Title { get { return ResourceManager.GetString("xifFileNameDialog_Title", Culture); } }
        internal static string lmrfNotFound_Title { get { return ResourceManager.GetString("lmrfNotFound_Title", Culture); } }
        internal static string lmrfNotFound_Text { get { return ResourceManager.GetString("lmrfNotFound_Text", Culture); } }
        internal static Bitmap Library { get { return (Bitmap)ResourceManager.GetObject("Library", Culture); } }
        internal static Bitmap Object { get { return (Bitmap)ResourceManager.GetObject("Object", Culture); } }
        internal static Bitmap ObjectLocked { get { return (Bitmap)ResourceManager.GetObject("ObjectLocked", Culture); } }
        internal static Bitmap NetworkVariable { get { return (Bitmap)ResourceManager.GetObject("NetworkVariable", Culture); } }
        internal static Bitmap NetworkVariableLocked { get { return (Bitmap)ResourceManager.GetObject("NetworkVariableLocked", Culture); } }
        internal static Bitmap NetworkVariableOptional { get { return (Bitmap)ResourceManager.GetObject("NetworkVariableOptional", Culture); } }
        internal static Bitmap OverlayInput { get { return (Bitmap)ResourceManager.GetObject("OverlayInput", Culture); } }
        internal static Bitmap OverlayOutput { get { return (Bitmap)ResourceManager.GetObject("OverlayOutput", Culture); } }
        internal static Bitmap ConfigurationProperty { get { return (Bitmap)ResourceManager.GetObject("ConfigurationProperty", Culture); } }
        internal static Bitmap ConfigurationPropertyLocked { get { return (Bitmap)ResourceManager.GetObject("ConfigurationPropertyLocked", Culture); } }
        internal static Bitmap ConfigurationPropertyOptional { get { return (Bitmap)ResourceManager.GetObject("ConfigurationPropertyOptional", Culture); } }
        internal static Bitmap ConfigurationPropertyAsNv { get { return (Bitmap)ResourceManager.GetObject("ConfigurationPropertyAsNv", Culture); } }
        internal static Bitmap ConfigurationPropertyAsNvLocked { get { return (Bitmap)ResourceManager.GetObject("ConfigurationPropertyAsNvLocked", Culture); } }
        internal static Bitmap ConfigurationPropertyAsNvOptional { get { return (Bitmap)ResourceManager.GetObject("ConfigurationPropertyAsNvOptional", Culture); } }
        internal static Bitmap Close { get { return (Bitmap)ResourceManager.GetObject("Close", Culture); } }
        internal static Bitmap ArrowUp { get { return (Bitmap)ResourceManager.GetObject("ArrowUp", Culture); } }
        internal static Bitmap ArrowRight { get { return (Bitmap)ResourceManager.GetObject("ArrowRight", Culture); } }
        internal static Bitmap ArrowLeft { get { return (Bitmap)ResourceManager.GetObject("ArrowLeft", Culture); } }
        internal static Bitmap ArrowDown { get { return (Bitmap)ResourceManager.GetObject("ArrowDown", Culture); } }
        internal static Bitmap Warning24 { get { return (Bitmap)ResourceManager.GetObject("Warning24", Culture); } }
    }
}
