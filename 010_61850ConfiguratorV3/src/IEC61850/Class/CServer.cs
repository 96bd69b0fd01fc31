/*
 * Models the server node that holds data set limits, report setting flags and other server-wide
 * options. Report blocks consult these flags when deciding what to lock or offer. Only properties
 * marked with the save attribute are written, each as a PropertyInternal element, while
 * ReadMyProperties restores any public property by name through reflection. A property-change
 * handler keeps the tree node's text in step with the name properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Reflection;
using _61850ConfiguratorV3.Engine;
using static _61850ConfiguratorV3.Engine.CPropertyModel;
using _61850ConfiguratorV3.IEC61850.Class.Basic;
using _61850ConfiguratorV3.IEC61850.SCL;

namespace _61850ConfiguratorV3.IEC61850.Class
{
	internal class CServer : CBaseClass, ICloneable 
	{
		#region Objekt publics

		#region Properties

		[CGlobal.SaveAttribute]
		public bool DynDSSupport { set; get; }
		[CGlobal.SaveAttribute]
		public int DynDSMaxDS { set; get; }
		[CGlobal.SaveAttribute]
		public int DynDSMaxDSEntry { set; get; }
		[CGlobal.SaveAttribute]
		public bool Tissue686 { set; get; }
		[CGlobal.SaveAttribute]
		public bool SCLPrivateTagEnable { set; get; }
		[CGlobal.SaveAttribute]
		public bool ReportSettingDataSetDyn { set; get; }
		[CGlobal.SaveAttribute]
		public bool ReportSettingRptIDDyn { set; get; }
		[CGlobal.SaveAttribute]
		public bool ReportSettingOptFieldsDyn { set; get; }
		[CGlobal.SaveAttribute]
		public bool ReportSettingBufTimeDyn { set; get; }
		[CGlobal.SaveAttribute]
		public bool ReportSettingTrgOpsDyn { set; get; }
		[CGlobal.SaveAttribute]
		public bool ReportSettingIntgPdDyn { set; get; }
		[CGlobal.SaveAttribute]
		public bool ReportInstancesAlways { set; get; }
		public List<CService> SupportedServices { set; get; }
		public CConnectedAP AccessPoint { set; get; }
		public string AccessPointName { get; set; }
		public ENUM_SERVER_TYPE ServerType { get; set; }

		#endregion


		#region Constructors

        /// <summary>
        /// Tissue686 defaults to true; all other flags start false and the limits start at zero
        /// until loaded or edited.
        /// </summary>
        public CServer()
		{
            SupportedServices = new List<CService>();
            ImageIndex = CGlobal.ilMainImageList.Images.IndexOfKey("Section_Server.bmp");
			this.Text = "OBLERIO61850Server";
			this.Name = "OBLERIO61850Server";
            Tissue686 = true;
            PropertyChangedEvent += new SenderHandler(Event_PropertyChanged);
		}
		#endregion


		#region Methoden

		/// <summary>
		/// Reading is not limited to saved properties: any public property named in the node is
		/// converted from text with Convert.ChangeType, e.g. "True" to bool or "8" to int. An
		/// unknown name is ignored.
		/// </summary>
		public override void ReadMyProperties(XmlNode tnNode, CGlobal.ENUM_61850_TARGET eTarget)
		{
			string sName = "";
			string sValue = null;
			foreach (XmlAttribute xmlAttrib in tnNode.Attributes)
			{
				if (xmlAttrib.Name == "Name")
					sName = xmlAttrib.InnerText;
				else if (xmlAttrib.Name == "Val")
					sValue = xmlAttrib.InnerText;
			}
			if (this.GetType().GetProperty(sName) != null)
				this.GetType().GetProperty(sName).SetValue(this, Convert.ChangeType(sValue, this.GetType().GetProperty(sName).PropertyType), null);
		}
		/// <summary>
		/// Only properties declared on this class that are non-null and carry the save attribute
		/// are written. SupportedServices, AccessPoint, AccessPointName and ServerType are
		/// therefore not persisted here.
		/// </summary>
		public override void SaveMyProperties(XmlWriter xmlWriter)
		{
			PropertyInfo[] pi = this.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
			foreach(PropertyInfo p in pi)
			{
                if (p.GetValue(this, null) != null && p.GetCustomAttributes(typeof(CGlobal.SaveAttribute), true).Count() != 0)
                {
                    xmlWriter.WriteStartElement("PropertyInternal");
                    xmlWriter.WriteAttributeString("Name", p.Name);
                    xmlWriter.WriteAttributeString("Val", p.GetValue(this, null).ToString());
                    xmlWriter.WriteEndElement();
                }
			}
		}

        /// <summary>
        /// For the first name property, the value is appended in brackets after Text: Text "Srv"
        /// and value "A1" give "Srv   [A1]". A ServerName change renames the server and its tree
        /// node. Nothing happens while ReferenceNode is null.
        /// </summary>
        private void Event_PropertyChanged(object sender, System.EventArgs e, CProperty cRaiseProperty)
        {
            if (cRaiseProperty.Name == "ServerELREVIAName" && ReferenceNode != null)
            {
                ReferenceNode.Text = Text + "   [" + cRaiseProperty.Value.Value + "]";
            }
            else if (cRaiseProperty.Name == "ServerName" && ReferenceNode != null)
            {
                Text = cRaiseProperty.Value.Value;
                Name = cRaiseProperty.Value.Value;
                ReferenceNode.Text = Text;
            }
        }
		public object Clone()
		{
			CServer cClone = new CServer();
			Clone(cClone);
			return cClone;
		}
        #endregion
	}
	#endregion
}
