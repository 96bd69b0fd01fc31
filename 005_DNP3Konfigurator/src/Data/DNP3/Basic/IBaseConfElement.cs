using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;

namespace DNP3Konfigurator.Data.DNP3.Basic {
    /// <summary>
    /// Interface for base configuration element (channel, outstation).
    /// </summary>
    internal interface IBaseConfElement {

        /// <summary>
        /// Holds the reference to the tree node
        /// </summary>
        System.Windows.Forms.TreeNode ReferenceNode { get; set; }

        /// <summary>
        /// Gets/Sets the imageindex of the node.
        /// </summary>
        int ImageIndex { get; set; }

        /// <summary>
        /// return the ID of the configuration element.
        /// </summary>
        System.Guid ID { get; }

        /// <summary>
        /// get/set the ID of the parent node.
        /// </summary>
        System.Guid IDParent { get; set; }

        /// <summary>
        /// get/set the name of the node.
        /// </summary>
        string NodeName { get; set; }

        /// <summary>
        /// Gets/Sets the description of the element.
        /// </summary>
        string NodeDescription { get; set; }

        /// <summary>
        /// Serialize the element and its properties to xml nodes.
        /// </summary>
        /// <param name="xmlWriter">Parent XmlNode</param>
        void SaveMeToXml(System.Xml.XmlWriter xmlWriter);

        /// <summary>
        /// Read xml node 
        /// </summary>
        /// <param name="tnMainNode">The current xml node with the data to be read.</param>
        void ReadMeFromXml(XmlNode tnMainNode, Guid guidParent, int iVersion);

        /// <summary>
        /// Check Property if it is an additional protocol object and make it invisible.
        /// </summary>
        /// <param name="cRaiseProperty">Property to check.</param>
        void CheckPropertyForInvisible(CProperty cRaiseProperty);

        /// <summary>
        /// Returns the value of a property.
        /// </summary>
        /// <param name="sName">name of the property.</param>
        /// <returns>return value.</returns>
        string GetPropertyValueByName(string sName);

        /// <summary>
        /// Sets the value of a property.
        /// </summary>
        /// <param name="sName">name of the property to set.</param>
        /// <param name="sValue">new value.</param>
        void SetPropertyValueByName(string sName, string sValue);

        /// <summary>
        /// Returns the specified property.
        /// </summary>
        /// <param name="sName">name of the property.</param>
        /// <returns>searched property</returns>
        CProperty GetPropertyByName(string sName);

        /// <summary>
        /// Updates the Text of the tree node.
        /// </summary>
        void SetText();

        /// <summary>
        /// List of all properties.
        /// </summary>
        List<CProperty> Properties { get; set; }
    }
}
