/*
 * Models a report control block in the configuration tree, together with the trigger-option and
 * optional-field flag sets it carries. Property-change events keep the block's name and selected
 * data set in step with the property grid, while the InstanceCount setter rebuilds the instance
 * choice list. Persistence goes through reflection: SaveMyProperties writes one PropertyInternal
 * element per declared public property, packing TriggerOption and OptFields into pipe-separated
 * True/False strings. ReadMyProperties splits those strings back in the same order. Several
 * methods look up the parent CServer and use its flags to fill the data set choice and to lock
 * properties.
 */
using System;
using System.Collections;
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
	internal class CReport : CBaseClass, ICloneable
	{
		#region Objekt publics

		#region Properties


		private int _InstanceCount;
		public string ReportID { set; get; }
		public string IntegrityPeriod { set; get; }
		public string DataSet { set; get; }
		public string ConfigRevision { set; get; }
		public bool Buffered { set; get; }
		public string BufferTime { set; get; }
		public CTriggerOption TriggerOption { set; get; }
		public COptionFields OptFields { set; get; }
		public bool InstancesAlways { set; get; }
		/// <summary>
		/// Every assignment rebuilds the ReportInstance choice list from the current
		/// InstancesAlways and Name values. This includes assignments made by Clone and by
		/// ReadMyProperties through reflection. Later changes to InstancesAlways or Name do not
		/// rebuild the list on their own.
		/// </summary>
		public int InstanceCount
		{
			set
			{
				{
					_InstanceCount = value;
					SetInstanceCount();
				}
			}
			get
			{
				{
					return _InstanceCount;
				}
			}
		}
		#endregion


		#region Constructors

        /// <summary>
        /// Integrity period and buffer time start as the string "0". The option objects are created
        /// here, so the save, read and clone code can dereference them directly.
        /// </summary>
        public CReport()
		{
            IntegrityPeriod = "0";
            BufferTime = "0";
            TriggerOption = new CTriggerOption();
            OptFields = new COptionFields();
            ImageIndex = CGlobal.ilMainImageList.Images.IndexOfKey("Section_RCB.gif");
            PropertyChangedEvent += new SenderHandler(Event_PropertyChanged);
		}
		#endregion
        #region Events
        /// <summary>
        /// Reacts to grid edits. A ReportName change renames the block and its tree node, and a
        /// ReportClientDataSet change copies the chosen enum item's description into DataSet. Both
        /// are ignored while ReferenceNode is null.
        /// </summary>
        private void Event_PropertyChanged(object sender, System.EventArgs e, CProperty cRaiseProperty)
        {
            if (cRaiseProperty.Name == "ReportName" && ReferenceNode != null)
            {
                this.Name = GetPropertyValueByName("ReportName");
                this.Text = this.Name;
                ReferenceNode.Text = this.Name;
            }
            else if (cRaiseProperty.Name == "ReportClientDataSet" && ReferenceNode != null && cRaiseProperty.Value.ReferencedEnum != null)
            {
                // The property value holds the selected item's ID as a string; if no item has that
                // ID, DataSet is left unchanged.
                CPropertyModel.CEnumItem cItem = cRaiseProperty.Value.ReferencedEnum.Entries.Find(delegate(CPropertyModel.CEnumItem x) { return x.ID.ToString() == cRaiseProperty.Value.Value; });
                if (cItem != null)
                    DataSet = cItem.Description;
            }
        }
        #endregion
        #region Methods
        /// <summary>
        /// Links this report's properties to the parent server's client-connection count property.
        /// Every property whose disable condition names that server property is added to its
        /// invisible list, after which the server re-evaluates visibility. Entries are appended
        /// without a duplicate check, so each call adds them again. Nothing happens without a
        /// parent server or that property.
        /// </summary>
        public void SetClientConnection(C61850Project cProject)
        {
            IBaseElement iParent = cProject.GetParentByType(ID, typeof(CServer));
            if (iParent != null)
            {
                CProperty cPropClientCon = iParent.GetPropertyByName("ServerClientConnCount");
                if (cPropClientCon != null)
                {
                    List<CProperty> listOfProperties = Properties.FindAll(delegate(CProperty x)
                    {
                        return (x.DisableCondition.Find(delegate(CProperty.CPropDisable y)
                        {
                            return y.DisableObjectName == cPropClientCon.Name;
                        }) != null);
                    });
                    foreach (CProperty cProp in listOfProperties)
                        cPropClientCon.RefInvisibleProperties.Add(cProp);
                    ((CServer)iParent).CheckPropertyForInvisible(cPropClientCon);
                }
            }
        }
        /// <summary>
        /// Reads one PropertyInternal node: the Name attribute selects a public property by
        /// reflection and Val holds its text. Unknown names are ignored. Properties other than the
        /// two option sets are converted with Convert.ChangeType, e.g. "3" to int, and assigning
        /// InstanceCount this way runs its setter.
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
            PropertyInfo pi = this.GetType().GetProperty(sName);
            if (pi != null)
            {
                if (pi.PropertyType == typeof(CTriggerOption))
                {
                    string[] sTrgOpts = sValue.Split('|');
                    // At least four fields are required, read as Dchg|Dupd|IntPeriod|Qchg, the
                    // order SaveMyProperties writes. A fifth field sets GI, so a four-field value
                    // leaves GI as it was. Each flag is true only for the exact text "True", as
                    // produced by bool.ToString.
                    if (sTrgOpts.Length >= 4)
                    {
                        TriggerOption.Dchg = sTrgOpts[0] == "True" ? true : false;
                        TriggerOption.Dupd = sTrgOpts[1] == "True" ? true : false;
                        TriggerOption.IntPeriod = sTrgOpts[2] == "True" ? true : false;
                        TriggerOption.Qchg = sTrgOpts[3] == "True" ? true : false;
                        if (sTrgOpts.Length >= 5)
                            TriggerOption.GI = sTrgOpts[4] == "True" ? true : false;
                    }
                }
                else if (pi.PropertyType == typeof(COptionFields))
                {
                    string[] sOptFields = sValue.Split('|');
                    // All nine fields must be present, in the order
                    // SeqNum|TimeStamp|DataSet|ReasonCode|DataRef|BufOvfl|EntryID|ConfigRef|Segmentation.
                    // A shorter value leaves every flag unchanged.
                    if (sOptFields.Length >= 9)
                    {
                        OptFields.SeqNum = sOptFields[0] == "True" ? true : false;
                        OptFields.TimeStamp = sOptFields[1] == "True" ? true : false;
                        OptFields.DataSet = sOptFields[2] == "True" ? true : false;
                        OptFields.ReasonCode = sOptFields[3] == "True" ? true : false;
                        OptFields.DataRef = sOptFields[4] == "True" ? true : false;
                        OptFields.BufOvfl = sOptFields[5] == "True" ? true : false;
                        OptFields.EntryID = sOptFields[6] == "True" ? true : false;
                        OptFields.ConfigRef = sOptFields[7] == "True" ? true : false;
                        OptFields.Segmentation = sOptFields[8] == "True" ? true : false;
                    }
                }
                else
                    pi.SetValue(this, Convert.ChangeType(sValue, pi.PropertyType), null);
            }
        }
        /// <summary>
        /// Writes only properties declared on the runtime type itself, so inherited base properties
        /// are not written here. Any property whose value is null, such as an unset string, is
        /// skipped.
        /// </summary>
        public override void SaveMyProperties(XmlWriter xmlWriter)
        {
            PropertyInfo[] pi = this.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            foreach (PropertyInfo p in pi)
            {
                if (p.GetValue(this, null) != null)
                {
                    xmlWriter.WriteStartElement("PropertyInternal");
                    xmlWriter.WriteAttributeString("Name", p.Name);
                    if (p.PropertyType == typeof(CTriggerOption))
                    {
                        // With Dchg and Qchg set this gives True|False|False|True|False, since
                        // Qchg is written fourth.
                        xmlWriter.WriteAttributeString("Val", TriggerOption.Dchg.ToString() + "|" +
                            TriggerOption.Dupd.ToString() + "|" +
                            TriggerOption.IntPeriod.ToString() + "|" +
                            TriggerOption.Qchg.ToString() + "|" +
                            TriggerOption.GI.ToString());
                    }
                    else if (p.PropertyType == typeof(COptionFields))
                    {
                        // Nine flags in the order ReadMyProperties expects; reordering them here
                        // would load existing files into the wrong flags.
                        xmlWriter.WriteAttributeString("Val", OptFields.SeqNum.ToString() + "|" +
                            OptFields.TimeStamp.ToString() + "|" +
                            OptFields.DataSet.ToString() + "|" +
                            OptFields.ReasonCode.ToString() + "|" +
                            OptFields.DataRef.ToString() + "|" +
                            OptFields.BufOvfl.ToString() + "|" +
                            OptFields.EntryID.ToString() + "|" +
                            OptFields.ConfigRef.ToString() + "|" +
                            OptFields.Segmentation.ToString());
                    }
                    else
                        xmlWriter.WriteAttributeString("Val", p.GetValue(this, null).ToString());
                    xmlWriter.WriteEndElement();
                }
            }
        }
        /// <summary>
        /// The option objects are cloned rather than shared, so editing the copy's flags leaves
        /// this block untouched. InstanceCount is assigned last, so its setter rebuilds the clone's
        /// instance list after the other fields are in place.
        /// </summary>
        public object Clone()
        {
            CReport cClone = new CReport();
            Clone(cClone);
            cClone.ReportID = ReportID;
            cClone.IntegrityPeriod = IntegrityPeriod;
            cClone.DataSet = DataSet;
            cClone.ConfigRevision = ConfigRevision;
            cClone.Buffered = Buffered;
            cClone.BufferTime = BufferTime;
            cClone.TriggerOption = TriggerOption.Clone() as CTriggerOption;
            cClone.OptFields = OptFields.Clone() as COptionFields;
            cClone.InstanceCount = InstanceCount;
            return cClone;
        }
        /// <summary>
        /// Replaces the ReportInstance property's choice list. With InstancesAlways, or with more
        /// than one instance, entry 0 is the automatic-instance text, followed by entries
        /// 1..InstanceCount named Name plus a two-digit number. For example, Name "urcb" and count
        /// 3 give urcb01, urcb02 and urcb03. Without InstancesAlways, a count of 0 or 1 gives a
        /// single entry 1 carrying the plain Name. With InstancesAlways and a count of 0, only the
        /// automatic entry remains.
        /// </summary>
        public void SetInstanceCount()
        {
            CProperty pr = GetPropertyByName("ReportInstance");
            if (pr != null)
            {
                pr.Value.ReferencedEnum = new CPropertyModel.CEnum();
                if (InstancesAlways)
                {
                        pr.Value.ReferencedEnum.Entries.Add(new CPropertyModel.CEnumItem(0, CLanguageModel.GetText("sMsg_RptAutoInstance")));
                        for (int i = 1; i <= InstanceCount; i++)
                            pr.Value.ReferencedEnum.Entries.Add(new CPropertyModel.CEnumItem(i, (string.IsNullOrEmpty(Name) ? string.Empty : Name) + i.ToString("D2")));
                }
                else
                {
                    if (InstanceCount <= 1)
                        pr.Value.ReferencedEnum.Entries.Add(new CPropertyModel.CEnumItem(1, (string.IsNullOrEmpty(Name) ? string.Empty : Name)));
                    else
                    {
                        pr.Value.ReferencedEnum.Entries.Add(new CPropertyModel.CEnumItem(0, CLanguageModel.GetText("sMsg_RptAutoInstance")));
                        for (int i = 1; i <= InstanceCount; i++)
                            pr.Value.ReferencedEnum.Entries.Add(new CPropertyModel.CEnumItem(i, (string.IsNullOrEmpty(Name) ? string.Empty : Name) + i.ToString("D2")));
                    }
                }
            }
        }
        /// <summary>
        /// Rebuilds the ReportClientDataSet choice list from the dynamic data sets under this
        /// report's logical node, but only when both the property and a parent server exist.
        /// </summary>
        public void UpdateDataSetChoice(C61850Project cProject)
        {
            CProperty pr = GetPropertyByName("ReportClientDataSet");
            CServer cServer = (CServer)cProject.GetParentByType(ID, typeof(CServer));
            List<CDynDataSet> listOfDataSets = cProject.GetElementsByTypeT<CDynDataSet>(typeof(CDynDataSet), cProject.GetParentByType(ID, typeof(CLogicalNode)));
            if (pr != null && cServer != null)
            {
                // When the server allows dynamic data sets the list is rebuilt; otherwise the
                // property becomes a read-only text box with its disable conditions removed.
                if (cServer.ReportSettingDataSetDyn == true)
                {
                    if (pr != null)
                    {
                        pr.Value.ReferencedEnum = new CPropertyModel.CEnum();
                        // A current data set that is empty or found under the logical node gives a
                        // full list with a blank entry 0. The current selection is kept, or set to
                        // "0" when empty.
                        if (listOfDataSets.Exists(delegate(CDynDataSet x) { return x.Name == DataSet; }) || string.IsNullOrEmpty(DataSet))
                        {
                            pr.Value.ReferencedEnum.Entries.Add(new CPropertyModel.CEnumItem(0, string.Empty));
                            pr.Value.Value = string.IsNullOrEmpty(pr.Value.Value) ? "0" : pr.Value.Value;
                            foreach (CDynDataSet cDS in listOfDataSets)
                            {
                                // IDs come from the list's current size, so they run 1, 2, and so
                                // on in order. A name already listed is skipped: data sets DS1,
                                // DS2, DS1 become 1 DS1 and 2 DS2, and an empty name matches the
                                // blank entry 0.
                                if (!pr.Value.ReferencedEnum.Entries.Exists(delegate(CEnumItem x) { return x.Description == cDS.Name; }))
                                    pr.Value.ReferencedEnum.Entries.Add(new CPropertyModel.CEnumItem(pr.Value.ReferencedEnum.Entries.Count, cDS.Name));
                            }
                        }
                        else
                        {
                            // A DataSet name not found under the logical node becomes the only
                            // choice, with ID 0 selected, so the stored name survives the rebuild.
                            pr.Value.ReferencedEnum.Entries.Add(new CPropertyModel.CEnumItem(0, (string.IsNullOrEmpty(DataSet) ? string.Empty : DataSet)));
                            pr.Value.Value = "0";
                        }
                    }
                }
                else
                {
                    pr.ComponentType = typeof(System.Windows.Forms.TextBox);
                    pr.DisableCondition.Clear();
                    pr.Readonly = true;
                }
            }
        }
        /// <summary>
        /// For each server flag that is false, locks the related report properties: buffer time,
        /// integrity period, report ID, the optional-field properties and the trigger-option
        /// properties. True flags leave properties as they are, so this method only ever adds
        /// read-only state.
        /// </summary>
        public void CheckReportPropertiesForDisable(C61850Project cProject)
        {
            CServer cServer = (CServer)cProject.GetParentByType(ID, typeof(CServer));
            if (cServer.ReportSettingBufTimeDyn == false)
                PropSetReadonly("ReportClientBufferTime");

            if (cServer.ReportSettingIntgPdDyn == false)
                PropSetReadonly("ReportClientIntegrityPeriod");

            if (cServer.ReportSettingRptIDDyn == false)
                PropSetReadonly("ReportClientID");

            if (cServer.ReportSettingOptFieldsDyn == false)
            {
                PropSetReadonly("ReportClientSendOptions_ConfigRev");
                PropSetReadonly("ReportClientSendOptions_DataReference");
                PropSetReadonly("ReportClientSendOptions_DataSetName");
                PropSetReadonly("ReportClientSendOptions_ReasonForIncl");
                PropSetReadonly("ReportClientSendOptions_SeqNum");
                PropSetReadonly("ReportClientSendOptions_TimeStamp");
                PropSetReadonly("ReportClientSendOptions_EntryID");
                PropSetReadonly("ReportClientSendOptions_BufOvfl");
            }

            if (cServer.ReportSettingTrgOpsDyn == false)
            {
                PropSetReadonly("ReportClientTrgOptions_Dchg");
                PropSetReadonly("ReportClientTrgOptions_Qchg");
                PropSetReadonly("ReportClientTrgOptions_Dupd");
                PropSetReadonly("ReportClientTrgOptions_IntPrd");
                PropSetReadonly("ReportClientTrgOptions_GI");
            }
        }
        /// <summary>
        /// Clears the named property's disable conditions and sets it read-only; a name with no
        /// matching property is ignored.
        /// </summary>
        private void PropSetReadonly(string sPropName)
        {
            CProperty pr = GetPropertyByName(sPropName);
            if (pr != null)
            {
                pr.DisableCondition.Clear();
                pr.Readonly = true;
            }
        }

        #endregion
    }
    #endregion

    #region Objekt privates


    #endregion
    #region Options
    public class CTriggerOption
    {
        public bool Dchg { set; get; }
        public bool Qchg { set; get; }
        public bool Dupd { set; get; }
        public bool IntPeriod { set; get; }
        public bool GI { set; get; }

        public object Clone()
        {
            return new CTriggerOption()
            {
                Dchg = this.Dchg,
                Qchg = this.Qchg,
                Dupd = this.Dupd,
                IntPeriod = this.IntPeriod,
                GI = this.GI
            };
        }
        /// <summary>
        /// Packs the four change flags into one byte, where BitArray index n becomes bit n (value
        /// 2^n). Dchg is 0x02, Qchg 0x04, Dupd 0x08 and IntPeriod 0x10; bit 0 stays clear and GI is
        /// not included. Dchg with Qchg gives "06".
        /// </summary>
        public string GetHexValue()
        {
            byte[] buffer = new byte[1];
            BitArray bArr = new BitArray(8);
            bArr.Set(1, Dchg);
            bArr.Set(2, Qchg);
            bArr.Set(3, Dupd);
            bArr.Set(4, IntPeriod);
            bArr.CopyTo(buffer, 0);
            // BitConverter writes each byte as two upper-case hex digits joined by dashes, which
            // Replace removes.
            return BitConverter.ToString(buffer).Replace("-", "");
        }

    }
    public class COptionFields
    {
        public bool SeqNum { set; get; }
        public bool TimeStamp { set; get; }
        public bool ReasonCode { set; get; }
        public bool DataSet { set; get; }
        public bool DataRef { set; get; }
        public bool BufOvfl { set; get; }
        public bool EntryID { set; get; }
        public bool ConfigRef { set; get; }
        public bool Segmentation { set; get; }

        public object Clone()
        {
            return new COptionFields()
            {
                SeqNum = this.SeqNum,
                TimeStamp = this.TimeStamp,
                DataSet = this.DataSet,
                ReasonCode = this.ReasonCode,
                DataRef = this.DataRef,
                BufOvfl = this.BufOvfl,
                EntryID = this.EntryID,
                ConfigRef = this.ConfigRef,
                Segmentation = this.Segmentation
            };
        }

        /// <summary>
        /// Returns the Hex value for iec61850 report control block
        /// </summary>
        public string GetHexValue()
        {
            // Produces two bytes, printed in buffer order. buffer[1] takes SeqNum 0x02, TimeStamp
            // 0x04, ReasonCode 0x08, DataSet 0x10, DataRef 0x20, BufOvfl 0x40 and EntryID 0x80.
            // buffer[0] takes ConfigRef 0x01 plus a bit always set at 0x02. SeqNum and DataSet
            // without ConfigRef give "0212"; Segmentation is not encoded.
            byte[] buffer = new byte[2];
            BitArray bArr = new BitArray(8);
            bArr.Set(1, SeqNum);
            bArr.Set(2, TimeStamp);
            bArr.Set(3, ReasonCode);
            bArr.Set(4, DataSet);
            bArr.Set(5, DataRef);
            bArr.Set(6, BufOvfl);
            bArr.Set(7, EntryID);
            bArr.CopyTo(buffer, 1);
            // A fresh BitArray is needed here because the first one still holds the first byte's
            // bits.
            bArr = new BitArray(8);
            bArr.Set(0, ConfigRef);
            bArr.Set(1, true);
            bArr.CopyTo(buffer, 0);
            return BitConverter.ToString(buffer).Replace("-", "");
        }
    }
    #endregion
}
