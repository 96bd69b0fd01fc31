/*
 * Represents a dynamic dataset node in the project tree. Its four public properties carry the Save
 * attribute and are written as PropertyInternal elements with Name and Val attributes.
 * ReadMyProperties reads them back, one node per call, through reflection. The constructor sets
 * the tree icon, subscribes the property change handler and defaults VariableAD to true.
 * CRequestList reads NonPersistent to decide how a request for this dataset is flagged.
 */
using System;
using System.Linq;
using System.Xml;
using System.Reflection;
using System.Windows.Forms;
using _61850ConfiguratorV3.IEC61850.Class.Basic;

namespace _61850ConfiguratorV3.IEC61850.Class
{
    class CDynDataSet : CBaseClass, ICloneable
    {
        [CGlobal.Save()]
        public bool NonPersistent { get; set; }
        [CGlobal.Save()]
        public int Behavior { get; set; }
        [CGlobal.Save()]
        public string Variable { get; set; }
        [CGlobal.Save()]
        public bool VariableAD { get; set; }

        public CDynDataSet()
        {
            // set the image list index, needed for the treeview
            ImageIndex = CGlobal.ilMainImageList.Images.IndexOfKey("Section_DynDS.gif");
            PropertyChangedEvent += new SenderHandler(Event_PropertyChanged);

            // Default used until a saved value is read back.
            VariableAD = true;
        }

        public override void ReadMyProperties(XmlNode tnNode, CGlobal.ENUM_61850_TARGET eTarget)
        {
            string sName = "";
            string sValue = null;

            foreach (XmlAttribute xAttribute in tnNode.Attributes)
            {
                if (xAttribute.Name == "Name")
                    sName = xAttribute.InnerText;
                else if (xAttribute.Name == "Val")
                    sValue = xAttribute.InnerText;
            }

            // An unknown or missing Name finds no property and is ignored. ChangeType turns "True"
            // into true and "5" into 5. A missing Val leaves sValue null, which throws
            // InvalidCastException for the bool and int properties.
            PropertyInfo pInfo = this.GetType().GetProperty(sName);
            if (pInfo != null)
                pInfo.SetValue(this, Convert.ChangeType(sValue, pInfo.PropertyType), null);
        }

        public override void SaveMyProperties(XmlWriter xmlWriter)
        {
            // DeclaredOnly restricts this loop to properties declared in this class. Null values,
            // which only the string Variable can have, are skipped. Values are written with
            // ToString, so bools become "True" or "False", which ReadMyProperties converts back.
            foreach (PropertyInfo pInfo in GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
            {
                if (pInfo.GetValue(this, null) == null)
                    continue;

                // save element just if we got attribute for it
                if (pInfo.GetCustomAttributes(typeof(CGlobal.SaveAttribute), true).Count() == 0)
                    continue;

                xmlWriter.WriteStartElement("PropertyInternal");
                xmlWriter.WriteAttributeString("Name", pInfo.Name);
                xmlWriter.WriteAttributeString("Val", pInfo.GetValue(this, null).ToString());
                xmlWriter.WriteEndElement();
            }
        }

        private void Event_PropertyChanged(object sender, EventArgs e, CProperty cRaiseProperty)
        {
        }

        // interface to allow cloning
        public object Clone()
        {
            CDataSet myClone = new CDataSet();
            // copy base class information
            Clone(myClone);

            return myClone;
        }
    }
}
