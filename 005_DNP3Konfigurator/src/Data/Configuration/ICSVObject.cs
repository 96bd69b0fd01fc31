using System.Windows.Forms;

namespace DNP3Konfigurator.Data.Configuration {
    /// <summary>
    /// Interface für die CSV Export/Import Funktion.
    /// </summary>
    internal interface ICSVObject {

        /// <summary>
        /// Daten eines Knotens und alle Unterknoten werden an einen Pfad exportiert. Ist der Zielpfad nicht vorhanden, wird dieser erstellt.
        /// </summary>
        /// <param name="tnSelNode">Knoten, von dem die Daten exportiert werden sollen.</param>
        /// <param name="sPath">Pfad für die csv Dateien (Create-Path).</param>
        /// <returns>Export hat funktioniert.</returns>
        bool Export(TreeNode tnSelNode, string sPath);

        /// <summary>
        /// Daten eines Knotens und alle Unterknoten werden von einem Pfad importiert.
        /// </summary>
        /// <param name="sPath">Pfad für den Import.</param>
        /// <param name="xOverwrite">Überschreibe die XML Definition unterhalb des aktuellen Knotens?</param>
        /// <returns>Import hat funktioniert.</returns>
        bool Import(string sPath, bool xOverwrite);
    }
}
