namespace IEC60870_Konfigurator.CSV
{
    class CcsvParserV2 : ICSVObject
    {
        public void SaveProject(string sPath, System.Windows.Forms.TreeNode tnSelectedNode) { }
        public void LoadProject(string sPath, System.Windows.Forms.TreeNode tnMainNode, IEC60870.CConfiguration cConfiguration) { }
    }
}
