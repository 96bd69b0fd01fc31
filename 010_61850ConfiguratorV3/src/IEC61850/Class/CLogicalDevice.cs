/*
 * Represents a logical device in the server tree. Beyond cloning, its behaviour is reacting to a
 * change of the LogicalDeviceName property: it renames itself and its tree node, refreshes the FB
 * names of data attributes below it, and rewrites data set entries anywhere in the server project
 * that referenced the old name. Nothing class-specific is saved to or read from XML.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using _61850ConfiguratorV3.IEC61850.Class.Basic;

namespace _61850ConfiguratorV3.IEC61850.Class
{
    class CLogicalDevice : Basic.CBaseClass, ICloneable
    {
        public string InstanceName { get; set; }

        public CLogicalDevice()
        {
            ImageIndex = CGlobal.ilMainImageList.Images.IndexOfKey("Section_LD.gif");
            Text = "Device";
            Name = "Device";
            PropertyChangedEvent += new SenderHandler(Event_PropertyChanged);
        }       
        public override void SaveMyProperties(XmlWriter xmlWriter)
        {
        }
        public override void ReadMyProperties(XmlNode tnNode, CGlobal.ENUM_61850_TARGET eTarget)
        {
        }
        private void Event_PropertyChanged(object sender, EventArgs e, Basic.CProperty cRaiseProperty)
        {
            string sPreviousName;
            // Captured before the rename, because data set entries are matched against the old
            // name.
            sPreviousName = Name;
            if (cRaiseProperty.Name == "LogicalDeviceName")
            {
                if (ReferenceNode != null)
                {                    
                    Name = cRaiseProperty.Value.Value;
                    Text = Name;
                    ReferenceNode.Text = cRaiseProperty.Value.Value;

                    List<CDataAttribute> cDAs = CGlobal.cServerProject.GetElementsByTypeT<CDataAttribute>(typeof(CDataAttribute), this);
                    foreach (CDataAttribute cDA in cDAs)
                        cDA.SetFBName(CGlobal.cServerProject, CGlobal.ENUM_61850_TARGET.Server);

                    // Searched across the whole server project, not only below this device.
                    // Example: renaming "LD1" to "LD2" moves every entry whose instance is "LD1"
                    // to "LD2" and rebuilds its text with SetName.
                    List<CDataSetEntry> cDSentries = CGlobal.cServerProject.GetElementsByTypeT<CDataSetEntry>(typeof(CDataSetEntry));

                    foreach (CDataSetEntry cDSEntry in cDSentries)
                    {
                        if (sPreviousName == cDSEntry.LogicalDeviceInstance)
                        {
                            cDSEntry.LogicalDeviceInstance = cRaiseProperty.Value.Value;
                            cDSEntry.SetName();
                            if (cDSEntry.ReferenceNode != null)
                                cDSEntry.ReferenceNode.Text = cDSEntry.Text;
                        }
                    }                    
                }
            }
        }
        public object Clone()
        {
            CLogicalDevice cClone;
            cClone = new CLogicalDevice();
            Clone(cClone);
            return cClone;
        }
    }
}
