/*
 * Contract for an element in a tree of configuration items. Each element links a parent and
 * subnodes, holds a list of named properties and is tied to a WinForms TreeNode for display.
 * Implementations write themselves to XML and read themselves back, with optional recursion on
 * save and a status callback for progress text.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;

namespace _61850ConfiguratorV3.IEC61850.Class.Basic
{
    interface IBaseElement
    {
        List<IBaseElement> Subnodes { get; set; }
        IBaseElement Parent { get; set; }
        int ImageIndex { get; set; }
        int PropType { get; set; }

        Guid ID { get; }
        /// <summary>
        /// IDParent keeps the parent as a Guid beside the Parent reference, and ReadMeFromXml
        /// receives that Guid as guidParent.
        /// </summary>
        Guid IDParent { get; set; }
        string Name { get; set; }
        string Description { get; set; }
        bool Checked { get; set; }

        List<CProperty> Properties { get; set; }
        TreeNode ReferenceNode { get; set; }
        string Text { get; set; }

        void SetProperty(string sName, string sValue);
        string GetPropertyValueByName(string sName);
        string GetPropertyText(string sName);
        CProperty GetPropertyByName(string sName);

        void SaveMeToXml(C61850Project cProject, XmlWriter xmlWriter, bool xRekursiv, Action<string> SetStatus);
        void ReadMeFromXml(C61850Project cProject, XmlNode tnMainNode, Guid guidParent, CGlobal.ENUM_61850_TARGET eTarget, Action<string> SetStatus);

        void Event_NodeChecked(bool xChecked, bool xParentChecked);
        void GetMyProperties(CGlobal.ENUM_61850_TARGET eTarget);
        void RegisterPropertyEvents();
    }
}
