using System.IO;
using System.Windows.Forms;

namespace DNP3Konfigurator.Data.DNP3.Basic {
    /// <summary>
    /// Writes PLC code in two parts into the same writer; declarations are generated separately
    /// from the program part so both can be placed in their own sections.
    /// </summary>
    internal interface ICodeInterface {

        /// <summary>
        /// Declaration Part des Codes erzeugen
        /// </summary>
        void Generate_Declaration(StreamWriter swCodeWriter);

        /// <summary>
        /// Programm Part des Codes erzeugen
        /// </summary>
        void Generate_ProgrammCode(StreamWriter swCodeWriter);
    }
        
}
