/*
 * Models a logical device as a tree node with a name, a type and a property list fetched from
 * CGlobal by the runtime class name. SaveDataToXML writes a LogicalDevice element and then hands
 * each child node to its own save method, so the tree's nesting becomes the XML's nesting.
 * LoadDataFromXML reads back only the device's name, text and property values. It relies on
 * lProperties being filled first, which both constructors do.
 */
namespace IEC61850Konfigurator
{
    using System.Collections.Generic;
    using System.Windows.Forms;
    using System.Xml;

    public class ClogicalDevice : TreeNode
    {
        public string sName;
        public string sType = "";
        public List<CdataSet> ListDataSet { get; set; }
        public List<CgooseBlock> ListGooseBlock { get; set; }
        public List<CreportBlock> ListReportBlock { get; set; }
        public List<CiecClassProperty> lProperties = new List<CiecClassProperty>();

        public ClogicalDevice()
        {
            this.ImageIndex = 1;
            this.SelectedImageIndex = 1;
            ListDataSet = new List<CdataSet>();
            ListGooseBlock = new List<CgooseBlock>();
            ListReportBlock = new List<CreportBlock>();
            // The lookup uses GetType().Name, so a derived class gets the property set registered
            // under its own class name.
            lProperties = CGlobal.GetMyProperties(this.GetType().Name);
        }

        /// <summary>
        /// Only sName and sType are copied. The lists start empty and the properties are fetched
        /// afresh, so Original's property values and child nodes are not carried over.
        /// </summary>
        public ClogicalDevice(ClogicalDevice Original)
        {
            ListDataSet = new List<CdataSet>();
            ListGooseBlock = new List<CgooseBlock>();
            ListReportBlock = new List<CreportBlock>();
            lProperties = CGlobal.GetMyProperties(this.GetType().Name);
            this.sName = Original.sName;
            this.sType = Original.sType;
        }

        public void SaveDataToXML(XmlWriter DeviceDataWriter)
        {
            DeviceDataWriter.WriteStartElement("LogicalDevice");
            DeviceDataWriter.WriteElementString("DeviceName", this.sName);
            DeviceDataWriter.WriteElementString("DeviceText", this.Text);
            foreach (CiecClassProperty item in lProperties)
            {
                // Properties with no XML save name are skipped, so they are never written.
                if ((item.gtyXMLSave.sName != null) && (item.gtyXMLSave.sName != ""))
                {
                    DeviceDataWriter.WriteElementString(item.gtyXMLSave.sName, item.gtyValue.sValue);
                }
            }

            // Every child node must be a ClogicalNode, because the foreach cast throws
            // InvalidCastException for any other node type.
            foreach (ClogicalNode LN in this.Nodes)
            {
                LN.SaveDataToXML(DeviceDataWriter);
            }
            DeviceDataWriter.WriteEndElement();
        }

        public void LoadDataFromXML(XmlNode MainNode)
        {
            foreach (XmlNode LDVar in MainNode.ChildNodes)
            {
                switch (LDVar.Name)
                {
                    case "DeviceName":
                        this.sName = LDVar.InnerText;
                        break;

                    case "DeviceText":
                        Text = LDVar.InnerText;
                        break;

                    default:
                        foreach (CiecClassProperty P in lProperties)
                        {
                            // The first property whose save name matches gets the text. Elements
                            // that match no property are ignored.
                            if(LDVar.Name == P.gtyXMLSave.sName)
                            {
                                P.gtyValue.sValue = LDVar.InnerText;
                                break;
                            }
                        }
                        break;
                }
            }
        }
    }
}
