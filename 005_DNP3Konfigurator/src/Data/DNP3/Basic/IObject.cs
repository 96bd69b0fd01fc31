using System;
using System.Xml;
using System.Windows.Forms;

namespace DNP3Konfigurator.Data.DNP3.Basic {
    internal interface IObject {

        /// <summary>
        /// Position of the object in the sorted list; UpdateIndex can lower it to close gaps.
        /// </summary>
        int Index {get;}
        string DevDescGrp { get; }

        /// <summary>
        /// Writes the object point description as a child of the given XML node; DevDescGrp names
        /// the group it belongs to.
        /// </summary>
        void DevDesc_SaveNode(System.Xml.XmlDocument docXmlDocument, XmlNode tnTargetNode);


        /// <summary>
        /// Lese Beschreibung des object point aus einem Beschreibungsfile (XML ASDU)
        /// </summary>
        void DevDesc_ReadNode(XmlNode tnDataPoint);
        
        

        /// <summary>
        /// Zieht den aktuellen Index runter -> verhindert Indizierungslücken
        /// Verhindert auch das Speichern von Objecten, deren Variable von einem Object referenziert wird.
        /// </summary>
        /// <param name="iIndex">aktueller sortierter Index</param>
        void UpdateIndex(int iIndex);

    }
}
