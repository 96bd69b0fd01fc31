/*
 * Declares how a project is saved to a path starting from a selected tree node, and loaded from a
 * path under a main node.
 */
using System.Windows.Forms;
using IEC60870_Konfigurator.IEC60870;

namespace IEC60870_Konfigurator.CSV
{
    interface ICSVObject
    {
        void SaveProject( string sPath, TreeNode tnSelectedNode );
        void LoadProject( string sPath, TreeNode tnMainNode, CConfiguration cConfiguration );
    }
}
