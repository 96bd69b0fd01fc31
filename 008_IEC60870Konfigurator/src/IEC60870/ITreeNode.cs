/*
 * Declares what each configuration tree item provides: a settable name and a read-only list of
 * CProperty objects. It also writes itself to an XmlWriter, reads back from an XmlNode, and looks
 * up a property or its value by name, including separate automatic-creation and CSV forms of the
 * value.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;

namespace IEC60870_Konfigurator.IEC60870
{
    interface ITreeNode
    {
        string sNodeName
        {
            get;
            set;
        }

        List<CProperty> Properties
        {
            get;
        }

        void SaveMeToXml( XmlWriter xmlWriter );
        void ReadMeFromXml( XmlNode tnMainNode );

        void CheckPropertyForInvisible( CProperty cRaiseProperty );

        string GetPropertyValueByName( string sName );

        CProperty GetPropertyByName( string sName );

        string GetAutoCreatePropertyValue( string sName );

        string GetCSVPropertyValueByName( string sName );
    }
}
