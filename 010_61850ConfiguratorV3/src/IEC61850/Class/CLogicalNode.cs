/*
 * Represents a logical node in the server tree and keeps its prefix and instance number consistent
 * with its siblings and with data sets that reference it. When the prefix or instance property
 * changes, the handler first collects the data set entries under the parent logical device that
 * match the node's old class, prefix and instance, then applies the change, searching for a free
 * instance number if needed, recalculates the length limits of both fields, and finally pushes the
 * new prefix and instance to those entries and refreshes tree text and FB names. Only properties
 * marked with SaveAttribute are persisted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;


using System.Windows.Forms;
using System.Xml.XPath;
using _61850ConfiguratorV3.Engine;
using _61850ConfiguratorV3.IEC61850.Class.Basic;

namespace _61850ConfiguratorV3.IEC61850.Class
{
    class CLogicalNode : Basic.CBaseClass, ICloneable
    {
        public string LNType { get; set; }
        public string Class { get; set; }
        public string Instance { get; set; }
        public string Prefix { get; set; }
        public string Group { get; set; }

        /// <summary>
        /// The only property in this class marked for saving, so it is the only one
        /// SaveMyProperties writes.
        /// </summary>
        [CGlobal.SaveAttribute()]
        public string Option { get; set; }
        public string Edition { get; set; }
        public string Standard { get; set; }
        public bool IsLLN0 { get; set; }

        public List<CDataObject> DataObjects { get; set; }

        public CLogicalNode()
        {
            ImageIndex = CGlobal.ilMainImageList.Images.IndexOfKey("Section_LN.gif");
            DataObjects = new List<CDataObject>();
            PropertyChangedEvent += new SenderHandler(Event_PropertyChanged);
        }

        public override void SaveMyProperties(XmlWriter xmlWriter)
        {
            foreach (System.Reflection.PropertyInfo propMember in this.GetType().GetProperties(System.Reflection.BindingFlags.DeclaredOnly | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public))
            {
                // A property is written only if it holds a value and carries the SaveAttribute
                // marker.
                if (propMember.GetValue(this, null) != null && propMember.GetCustomAttributes(typeof(CGlobal.SaveAttribute), true).Count() != 0)
                {
                    xmlWriter.WriteStartElement("PropertyInternal");
                    xmlWriter.WriteAttributeString("Name", propMember.Name);

                    xmlWriter.WriteAttributeString("Val", propMember.GetValue(this, null).ToString());

                    xmlWriter.WriteEndElement();
                }
            }
        }
        public override void ReadMyProperties(XmlNode tnNode, CGlobal.ENUM_61850_TARGET eTarget)
        {
            string sName = "";
            string sValue = null;
            System.Reflection.PropertyInfo cPropInfo;
            CLogicalNode cLN;

            foreach (XmlAttribute nAttribute in tnNode.Attributes)
            {
                if (nAttribute.Name == "Name")
                    sName = nAttribute.InnerText;
                else if (nAttribute.Name == "Val")
                    sValue = nAttribute.InnerText;
            }

            cPropInfo = GetType().GetProperty(sName);

            if (cPropInfo != null)
            {
                // Enum types are parsed by member name first, since ChangeType cannot turn a
                // string into an enum.
                if (typeof(System.Enum).IsAssignableFrom(cPropInfo.PropertyType))
                {
                    cPropInfo.SetValue(this, Convert.ChangeType(Enum.Parse(cPropInfo.PropertyType, sValue), cPropInfo.PropertyType), null);
                }
                else
                {
                    cPropInfo.SetValue(this, Convert.ChangeType(sValue, cPropInfo.PropertyType), null);
                }
            }

            // Runs after every attribute read: a missing Standard is taken from the library node
            // with the same Name, and stays empty if the library has none.
            if (string.IsNullOrEmpty(Standard))
            {
                cLN = C61850Model.GetLogicalNode(Name);
                if (cLN != null)
                    Standard = cLN.Standard;
            }

        }
        private void Event_PropertyChanged(object sender, EventArgs e, Basic.CProperty cRaiseProperty)
        {
            IBaseElement cLogicalDevice;
            List<CDataSetEntry> cDataSetEntries;

            // Entries are gathered before any field changes, so they match the node's old prefix
            // and instance; null and empty count as equal.
            cLogicalDevice = CGlobal.cServerProject.GetParentByType(ID, typeof(CLogicalDevice));

            cDataSetEntries = CGlobal.cServerProject.GetElementsByTypeT<CDataSetEntry>(typeof(CDataSetEntry), cLogicalDevice);
            cDataSetEntries.RemoveAll(x => x.LogicalNodeClass != Name || ((x.LogicalNodePrefix ?? "") != (this.Prefix ?? "")) || ((x.LogicalNodeInstance ?? "") != (this.Instance ?? "")));

            if (cRaiseProperty.Name == "LogicalNodePrefix")
            {
                Text = GetPropertyValueByName("LogicalNodePrefix") + Name + GetPropertyValueByName("LogicalNodeInstance");
                Prefix = GetPropertyValueByName("LogicalNodePrefix");
            }
            else if (cRaiseProperty.Name == "LogicalNodeInstance")
            {
                List<CLogicalNode> lLogicalNodes = CGlobal.cServerProject.GetElementsByType(typeof(CLogicalNode)).Cast<CLogicalNode>().ToList();

                // Keeps only other nodes of the same class under the same parent, the ones whose
                // instance numbers can clash.
                lLogicalNodes.RemoveAll(x => x.Name != this.Name || x == this || x.IDParent != this.IDParent);

                int iId;
                int iMax;
                bool bAdd;
                bool bFound = false;

                iMax = Convert.ToInt32(GetPropertyByName("LogicalNodeInstance").Value.Max);
                Instance = string.IsNullOrEmpty(Instance) ? "0" : Instance;
                iId = Convert.ToInt32(cRaiseProperty.Value.Value);
                // Direction follows the user's step: a value above the old instance searches
                // upward, otherwise downward. Example: old 1, new 2, siblings with the same prefix
                // using 2 and 3, so the search lands on 4.
                bAdd = Convert.ToInt32(GetPropertyValueByName("LogicalNodeInstance")) > Convert.ToInt32(Instance);

                do
                {
                    if (!lLogicalNodes.Exists(x => x.Name == this.Name && x.GetPropertyValueByName("LogicalNodePrefix") == this.GetPropertyValueByName("LogicalNodePrefix") && x.GetPropertyValueByName("LogicalNodeInstance") == iId.ToString()))
                    {
                        SetProperty("LogicalNodeInstance", iId.ToString());
                        bFound = true;
                        break;
                    }
                    iId += bAdd ? 1 : -1;
                } while (iId >= 1 && iId <= iMax);

                if (!bFound)
                    SetProperty("LogicalNodeInstance", Instance);

                Text = GetPropertyValueByName("LogicalNodePrefix") + Name + GetPropertyValueByName("LogicalNodeInstance");
                Instance = GetPropertyValueByName("LogicalNodeInstance");

                // Writes the chosen instance back to the spin control, since it may differ from
                // the value entered.
                if (cRaiseProperty.Control is NumericUpDown)
                    ((NumericUpDown)cRaiseProperty.Control).Value = Convert.ToInt32(Instance);
            }

            if (cRaiseProperty.Name == "LogicalNodeInstance" || cRaiseProperty.Name == "LogicalNodePrefix")
            {
                Class.Basic.CProperty cPrefix;
                Class.Basic.CProperty cInstance;
                cPrefix = GetPropertyByName("LogicalNodePrefix");
                cInstance = GetPropertyByName("LogicalNodeInstance");

                // Prefix and instance share the total length from Get_LNNaming: if the prefix
                // leaves one character the instance max is 9, two gives 99, anything else 999.
                if (C61850EditionCheck.Get_LNNaming() - GetPropertyValueByName("LogicalNodePrefix").Length == 1)
                {
                    cInstance.Value.Max = "9";
                }
                else if (C61850EditionCheck.Get_LNNaming() - GetPropertyValueByName("LogicalNodePrefix").Length == 2)
                {
                    cInstance.Value.Max = "99";
                }
                else
                {
                    cInstance.Value.Max = "999";
                }
                if (cInstance.Control is NumericUpDown)
                    ((NumericUpDown)cInstance.Control).Maximum = Convert.ToInt32(cInstance.Value.Max);

                // The prefix limit is the same total minus the instance's digit count, e.g. a
                // total of 7 with instance "12" allows 5.
                cPrefix.Value.Max = (C61850EditionCheck.Get_LNNaming() - GetPropertyValueByName("LogicalNodeInstance").Length).ToString();
            }

            // Pushes the current prefix and instance to the entries found earlier, so they keep
            // pointing at this node.
            foreach (CDataSetEntry cLN in cDataSetEntries)
            {
                cLN.LogicalNodeInstance = this.Instance;
                cLN.LogicalNodePrefix = this.Prefix;
                cLN.SetName();
                if (cLN.ReferenceNode != null)
                    cLN.ReferenceNode.Text = cLN.Text;
            }

            if (ReferenceNode != null)
            {
                ReferenceNode.Text = Text;
                CGlobal.SetToolTipText_Server(ReferenceNode);
            }
            
            {
                // FB names of attributes below this node are recomputed after every property
                // change, whichever property it was.
                List<CDataAttribute> cDAs = CGlobal.cServerProject.GetElementsByTypeT<CDataAttribute>(typeof(CDataAttribute), this);
                foreach (CDataAttribute cDA in cDAs)
                    cDA.SetFBName(CGlobal.cServerProject, CGlobal.ENUM_61850_TARGET.Server);
            }
        }
        public object Clone()
        {
            CLogicalNode cClone = new CLogicalNode();
            Clone(cClone);

            cClone.LNType = this.LNType;

            cClone.LNType = this.LNType;
            cClone.Class = this.Class;
            cClone.Group = this.Group;
            cClone.Option = this.Option;
            cClone.Edition = this.Edition;
            cClone.Standard = this.Standard;
            // DataObjects is assigned by reference, so clone and original share one list.
            cClone.DataObjects = this.DataObjects;
            cClone.IsLLN0 = this.IsLLN0;
            cClone.Prefix = this.Prefix;
            cClone.Instance = this.Instance;

            return cClone;
        }
    }
}
