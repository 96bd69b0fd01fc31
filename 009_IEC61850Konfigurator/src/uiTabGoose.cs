/*
 * A WinForms user control for editing the GOOSE blocks held in CGlobal.glGooseBlock, whose names
 * lbxGoose_List mirrors index for index. Selecting an entry first writes the form fields back into
 * the block shown before, tracked by _iLastGooseListIx, and then loads the new block into the
 * fields. Each block's subscriber entries are rebuilt from the data set it names, keeping variable
 * names already entered. Public Update methods let callers push data set renames and changes into
 * the blocks. Most field handlers validate on Leave or Enter and set CGlobal.ProjectChanged.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using IEC61850Konfigurator;

namespace IEC61850Konfigurator
{
	namespace Forms
	{
		public class uiTabGoose : UserControl
		{
			/// <summary>
			/// InitializeComponent creates every control field, so it must run before any other
			/// member touches them.
			/// </summary>
			public uiTabGoose()
			{

				//This call is required by the designer.
				InitializeComponent();

			}

			//UserControl overrides dispose to clean up the component list.
			protected override void Dispose(bool disposing)
			{
				// components is only created inside InitializeComponent and owns the tooltip,
				// hence the null check before disposing it.
				if (disposing && components is object)
				{
					components.Dispose();
				}
				base.Dispose(disposing);
			}

			//Required by the Windows Form Designer

			private System.ComponentModel.IContainer components;
			//NOTE: The following procedure is required by the Windows Form Designer
			//It can be modified using the Windows Form Designer.  
			//Do not modify it using the code editor.
			private GroupBox gpGoose_General;

			private CheckBox chbxGoose_Subscriber;
			private Label lblGoose_PubSubs;
			private CheckBox chbxGoose_Publisher;
			private Label lblGoose_Name;

			private Label lblGoose_DataSet;
			/// <summary>
			/// Holds the APPID, which tbxGoose_ApplID_Leave range-checks to 0..0x3FFF.
			/// </summary>
			private TextBox tbxGoose_ApplID;
			private TextBox tbxGoose_Description;
			private ComboBox cbxGoose_DataSet;

			private Label lblGoose_Description;
			private Label lblGoose_AppID;
			private TextBox tbxGoose_Name;
			private Label lblGoose_ApplicationID;

			/// <summary>
			/// Holds the text labelled "Goose ID:", checked as a string with limit 65 on Leave.
			/// </summary>
			private TextBox tbxGoose_ApplicationID;
			private TextBox tbxGoose_MAC;
			private Label lblGoose_MAC;
			private GroupBox gpGooseSubscriber;
			private Label lblGoose_VarName;

			private CheckBox chbxGoose_VarAutoCreate;
			private TextBox tbxGoose_VarName;
			private ListBox lbxGoose_DataSetEntries;
			private GroupBox gpGoose_Publisher;

			private Label lblGoose_VLANActive;
			private CheckBox chbxGoose_VLANActive;
			private TextBox tbxGoose_VLAN_Prio;
			private Label lblGoose_VLAN_Prio;

			private TextBox tbxGoose_VLAN_ID;
			private Label lblGoose_VLANID;
			private TextBox tbxGoose_ConfigRev;
			private Label lblGoose_ConfigRev;

			private Label lblGoose_NdsCom;
			private CheckBox chbxGoose_NdsCom;
			private Button btnGoose_Loeschen;
			private Button btnGoose_Neu;
			private ListBox lbxGoose_List;
			private ToolTip ttTooltip;
			/// <summary>
			/// The X8/X9 pair sit in the same group box, so checking one unchecks the other;
			/// InitGooseTab relabels X8 and hides X9 for some targets.
			/// </summary>
			public RadioButton rbtnGoose_IPCPortX8;
			public RadioButton rbtnGoose_IPCPortX9;
			public Label lblGoose_OBLERIOEthernetPort;
			private TextBox tbxGoose_MinTime;
			private Label lblGoose_MinTime;
			private Label lblGoose_MaxTime;
			private TextBox tbxGoose_MaxTime;
			/// <summary>
			/// Designer layout and event wiring; X8 starts checked, and the data set combo is
			/// DropDownList, so users can only pick names that SetDataSetRefBox has loaded.
			/// </summary>
			[System.Diagnostics.DebuggerStepThrough()]
			private void InitializeComponent()
			{
				this.components = new System.ComponentModel.Container();
				this.gpGoose_General = new System.Windows.Forms.GroupBox();
				this.chbxGoose_Subscriber = new System.Windows.Forms.CheckBox();
				this.lblGoose_PubSubs = new System.Windows.Forms.Label();
				this.chbxGoose_Publisher = new System.Windows.Forms.CheckBox();
				this.rbtnGoose_IPCPortX8 = new System.Windows.Forms.RadioButton();
				this.lblGoose_Name = new System.Windows.Forms.Label();
				this.rbtnGoose_IPCPortX9 = new System.Windows.Forms.RadioButton();
				this.lblGoose_DataSet = new System.Windows.Forms.Label();
				this.lblGoose_OBLERIOEthernetPort = new System.Windows.Forms.Label();
				this.tbxGoose_ApplID = new System.Windows.Forms.TextBox();
				this.tbxGoose_Description = new System.Windows.Forms.TextBox();
				this.cbxGoose_DataSet = new System.Windows.Forms.ComboBox();
				this.lblGoose_Description = new System.Windows.Forms.Label();
				this.lblGoose_AppID = new System.Windows.Forms.Label();
				this.tbxGoose_Name = new System.Windows.Forms.TextBox();
				this.lblGoose_ApplicationID = new System.Windows.Forms.Label();
				this.tbxGoose_ApplicationID = new System.Windows.Forms.TextBox();
				this.tbxGoose_MAC = new System.Windows.Forms.TextBox();
				this.lblGoose_MAC = new System.Windows.Forms.Label();
				this.gpGooseSubscriber = new System.Windows.Forms.GroupBox();
				this.lblGoose_VarName = new System.Windows.Forms.Label();
				this.chbxGoose_VarAutoCreate = new System.Windows.Forms.CheckBox();
				this.tbxGoose_VarName = new System.Windows.Forms.TextBox();
				this.lbxGoose_DataSetEntries = new System.Windows.Forms.ListBox();
				this.gpGoose_Publisher = new System.Windows.Forms.GroupBox();
				this.lblGoose_MaxTime = new System.Windows.Forms.Label();
				this.tbxGoose_MaxTime = new System.Windows.Forms.TextBox();
				this.lblGoose_VLANActive = new System.Windows.Forms.Label();
				this.lblGoose_MinTime = new System.Windows.Forms.Label();
				this.tbxGoose_MinTime = new System.Windows.Forms.TextBox();
				this.chbxGoose_VLANActive = new System.Windows.Forms.CheckBox();
				this.tbxGoose_VLAN_Prio = new System.Windows.Forms.TextBox();
				this.lblGoose_VLAN_Prio = new System.Windows.Forms.Label();
				this.tbxGoose_VLAN_ID = new System.Windows.Forms.TextBox();
				this.lblGoose_VLANID = new System.Windows.Forms.Label();
				this.tbxGoose_ConfigRev = new System.Windows.Forms.TextBox();
				this.lblGoose_ConfigRev = new System.Windows.Forms.Label();
				this.lblGoose_NdsCom = new System.Windows.Forms.Label();
				this.chbxGoose_NdsCom = new System.Windows.Forms.CheckBox();
				this.btnGoose_Loeschen = new System.Windows.Forms.Button();
				this.btnGoose_Neu = new System.Windows.Forms.Button();
				this.lbxGoose_List = new System.Windows.Forms.ListBox();
				this.ttTooltip = new System.Windows.Forms.ToolTip(this.components);
				this.gpGoose_General.SuspendLayout();
				this.gpGooseSubscriber.SuspendLayout();
				this.gpGoose_Publisher.SuspendLayout();
				this.SuspendLayout();
				// 
				// gpGoose_General
				// 
				this.gpGoose_General.Controls.Add(this.chbxGoose_Subscriber);
				this.gpGoose_General.Controls.Add(this.lblGoose_PubSubs);
				this.gpGoose_General.Controls.Add(this.chbxGoose_Publisher);
				this.gpGoose_General.Controls.Add(this.rbtnGoose_IPCPortX8);
				this.gpGoose_General.Controls.Add(this.lblGoose_Name);
				this.gpGoose_General.Controls.Add(this.rbtnGoose_IPCPortX9);
				this.gpGoose_General.Controls.Add(this.lblGoose_DataSet);
				this.gpGoose_General.Controls.Add(this.lblGoose_OBLERIOEthernetPort);
				this.gpGoose_General.Controls.Add(this.tbxGoose_ApplID);
				this.gpGoose_General.Controls.Add(this.tbxGoose_Description);
				this.gpGoose_General.Controls.Add(this.cbxGoose_DataSet);
				this.gpGoose_General.Controls.Add(this.lblGoose_Description);
				this.gpGoose_General.Controls.Add(this.lblGoose_AppID);
				this.gpGoose_General.Controls.Add(this.tbxGoose_Name);
				this.gpGoose_General.Controls.Add(this.lblGoose_ApplicationID);
				this.gpGoose_General.Controls.Add(this.tbxGoose_ApplicationID);
				this.gpGoose_General.Controls.Add(this.tbxGoose_MAC);
				this.gpGoose_General.Controls.Add(this.lblGoose_MAC);
				this.gpGoose_General.Location = new System.Drawing.Point(299, 1);
				this.gpGoose_General.Name = "gpGoose_General";
				this.gpGoose_General.Size = new System.Drawing.Size(681, 164);
				this.gpGoose_General.TabIndex = 341;
				this.gpGoose_General.TabStop = false;
				this.gpGoose_General.Text = "Allgemein";
				// 
				// chbxGoose_Subscriber
				// 
				this.chbxGoose_Subscriber.Font = new System.Drawing.Font("Arial", 9.75f);
				this.chbxGoose_Subscriber.Location = new System.Drawing.Point(585, 133);
				this.chbxGoose_Subscriber.Name = "chbxGoose_Subscriber";
				this.chbxGoose_Subscriber.RightToLeft = System.Windows.Forms.RightToLeft.No;
				this.chbxGoose_Subscriber.Size = new System.Drawing.Size(90, 20);
				this.chbxGoose_Subscriber.TabIndex = 333;
				this.chbxGoose_Subscriber.Text = "Subscriber";
				this.chbxGoose_Subscriber.UseVisualStyleBackColor = true;
				this.chbxGoose_Subscriber.CheckedChanged += new System.EventHandler(this.chbxGoose_Subscriber_CheckedChanged);
				// 
				// lblGoose_PubSubs
				// 
				this.lblGoose_PubSubs.AutoSize = true;
				this.lblGoose_PubSubs.Font = new System.Drawing.Font("Arial", 9.75f);
				this.lblGoose_PubSubs.Location = new System.Drawing.Point(377, 132);
				this.lblGoose_PubSubs.Name = "lblGoose_PubSubs";
				this.lblGoose_PubSubs.Size = new System.Drawing.Size(50, 16);
				this.lblGoose_PubSubs.TabIndex = 332;
				this.lblGoose_PubSubs.Text = "Goose:";
				// 
				// chbxGoose_Publisher
				// 
				this.chbxGoose_Publisher.Font = new System.Drawing.Font("Arial", 9.75f);
				this.chbxGoose_Publisher.Location = new System.Drawing.Point(490, 132);
				this.chbxGoose_Publisher.Name = "chbxGoose_Publisher";
				this.chbxGoose_Publisher.RightToLeft = System.Windows.Forms.RightToLeft.No;
				this.chbxGoose_Publisher.Size = new System.Drawing.Size(89, 20);
				this.chbxGoose_Publisher.TabIndex = 331;
				this.chbxGoose_Publisher.Text = "Publisher";
				this.chbxGoose_Publisher.UseVisualStyleBackColor = true;
				this.chbxGoose_Publisher.CheckedChanged += new System.EventHandler(this.chbxGoose_Publisher_CheckedChanged);
				// 
				// rbtnGoose_IPCPortX8
				// 
				this.rbtnGoose_IPCPortX8.AutoSize = true;
				this.rbtnGoose_IPCPortX8.Checked = true;
				this.rbtnGoose_IPCPortX8.Location = new System.Drawing.Point(490, 97);
				this.rbtnGoose_IPCPortX8.Name = "rbtnGoose_IPCPortX8";
				this.rbtnGoose_IPCPortX8.Size = new System.Drawing.Size(39, 19);
				this.rbtnGoose_IPCPortX8.TabIndex = 59;
				this.rbtnGoose_IPCPortX8.TabStop = true;
				this.rbtnGoose_IPCPortX8.Text = "X8";
				this.rbtnGoose_IPCPortX8.UseVisualStyleBackColor = true;
				// 
				// lblGoose_Name
				// 
				this.lblGoose_Name.AutoSize = true;
				this.lblGoose_Name.Font = new System.Drawing.Font("Arial", 9.75f);
				this.lblGoose_Name.Location = new System.Drawing.Point(18, 27);
				this.lblGoose_Name.Name = "lblGoose_Name";
				this.lblGoose_Name.Size = new System.Drawing.Size(50, 16);
				this.lblGoose_Name.TabIndex = 319;
				this.lblGoose_Name.Text = "Name: ";
				// 
				// rbtnGoose_IPCPortX9
				// 
				this.rbtnGoose_IPCPortX9.AutoSize = true;
				this.rbtnGoose_IPCPortX9.Location = new System.Drawing.Point(584, 97);
				this.rbtnGoose_IPCPortX9.Name = "rbtnGoose_IPCPortX9";
				this.rbtnGoose_IPCPortX9.Size = new System.Drawing.Size(39, 19);
				this.rbtnGoose_IPCPortX9.TabIndex = 58;
				this.rbtnGoose_IPCPortX9.Text = "X9";
				this.rbtnGoose_IPCPortX9.UseVisualStyleBackColor = true;
				// 
				// lblGoose_DataSet
				// 
				this.lblGoose_DataSet.AutoSize = true;
				this.lblGoose_DataSet.Font = new System.Drawing.Font("Arial", 9.75f);
				this.lblGoose_DataSet.Location = new System.Drawing.Point(18, 132);
				this.lblGoose_DataSet.Name = "lblGoose_DataSet";
				this.lblGoose_DataSet.Size = new System.Drawing.Size(63, 16);
				this.lblGoose_DataSet.TabIndex = 321;
				this.lblGoose_DataSet.Text = "Data Set:";
				// 
				// lblGoose_OBLERIOEthernetPort
				// 
				this.lblGoose_OBLERIOEthernetPort.AutoSize = true;
				this.lblGoose_OBLERIOEthernetPort.Font = new System.Drawing.Font("Arial", 9.75f);
				this.lblGoose_OBLERIOEthernetPort.Location = new System.Drawing.Point(377, 100);
				this.lblGoose_OBLERIOEthernetPort.Name = "lblGoose_OBLERIOEthernetPort";
				this.lblGoose_OBLERIOEthernetPort.Size = new System.Drawing.Size(87, 16);
				this.lblGoose_OBLERIOEthernetPort.TabIndex = 57;
				this.lblGoose_OBLERIOEthernetPort.Text = "Ethernet port:";
				// 
				// tbxGoose_ApplID
				// 
				this.tbxGoose_ApplID.Font = new System.Drawing.Font("Arial", 9.75f);
				this.tbxGoose_ApplID.Location = new System.Drawing.Point(492, 59);
				this.tbxGoose_ApplID.Name = "tbxGoose_ApplID";
				this.tbxGoose_ApplID.Size = new System.Drawing.Size(183, 22);
				this.tbxGoose_ApplID.TabIndex = 312;
				this.tbxGoose_ApplID.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbxGoose_ApplID_KeyPress);
				this.tbxGoose_ApplID.Leave += new System.EventHandler(this.tbxGoose_ApplID_Leave);
				// 
				// tbxGoose_Description
				// 
				this.tbxGoose_Description.Font = new System.Drawing.Font("Arial", 9.75f);
				this.tbxGoose_Description.Location = new System.Drawing.Point(171, 59);
				this.tbxGoose_Description.Name = "tbxGoose_Description";
				this.tbxGoose_Description.Size = new System.Drawing.Size(138, 22);
				this.tbxGoose_Description.TabIndex = 325;
				// 
				// cbxGoose_DataSet
				// 
				this.cbxGoose_DataSet.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
				this.cbxGoose_DataSet.Font = new System.Drawing.Font("Arial", 9.75f);
				this.cbxGoose_DataSet.FormattingEnabled = true;
				this.cbxGoose_DataSet.Location = new System.Drawing.Point(171, 129);
				this.cbxGoose_DataSet.Name = "cbxGoose_DataSet";
				this.cbxGoose_DataSet.Size = new System.Drawing.Size(138, 24);
				this.cbxGoose_DataSet.TabIndex = 327;
				this.cbxGoose_DataSet.SelectionChangeCommitted += new System.EventHandler(this.cbxGoose_DataSet_SelectionChangeCommitted);
				// 
				// lblGoose_Description
				// 
				this.lblGoose_Description.AutoSize = true;
				this.lblGoose_Description.Font = new System.Drawing.Font("Arial", 9.75f);
				this.lblGoose_Description.Location = new System.Drawing.Point(18, 62);
				this.lblGoose_Description.Name = "lblGoose_Description";
				this.lblGoose_Description.Size = new System.Drawing.Size(81, 16);
				this.lblGoose_Description.TabIndex = 320;
				this.lblGoose_Description.Text = "Description: ";
				// 
				// lblGoose_AppID
				// 
				this.lblGoose_AppID.AutoSize = true;
				this.lblGoose_AppID.Font = new System.Drawing.Font("Arial", 9.75f);
				this.lblGoose_AppID.Location = new System.Drawing.Point(379, 62);
				this.lblGoose_AppID.Name = "lblGoose_AppID";
				this.lblGoose_AppID.Size = new System.Drawing.Size(51, 16);
				this.lblGoose_AppID.TabIndex = 64;
				this.lblGoose_AppID.Text = "APPID:";
				// 
				// tbxGoose_Name
				// 
				this.tbxGoose_Name.Font = new System.Drawing.Font("Arial", 9.75f);
				this.tbxGoose_Name.Location = new System.Drawing.Point(171, 24);
				this.tbxGoose_Name.Name = "tbxGoose_Name";
				this.tbxGoose_Name.Size = new System.Drawing.Size(138, 22);
				this.tbxGoose_Name.TabIndex = 324;
				this.tbxGoose_Name.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbxGoose_Name_KeyPress);
				this.tbxGoose_Name.Leave += new System.EventHandler(this.tbxGoose_Name_Leave_1);
				// 
				// lblGoose_ApplicationID
				// 
				this.lblGoose_ApplicationID.AutoSize = true;
				this.lblGoose_ApplicationID.Font = new System.Drawing.Font("Arial", 9.75f);
				this.lblGoose_ApplicationID.Location = new System.Drawing.Point(18, 97);
				this.lblGoose_ApplicationID.Name = "lblGoose_ApplicationID";
				this.lblGoose_ApplicationID.Size = new System.Drawing.Size(66, 16);
				this.lblGoose_ApplicationID.TabIndex = 329;
				this.lblGoose_ApplicationID.Text = "Goose ID:";
				// 
				// tbxGoose_ApplicationID
				// 
				this.tbxGoose_ApplicationID.Font = new System.Drawing.Font("Arial", 9.75f);
				this.tbxGoose_ApplicationID.Location = new System.Drawing.Point(171, 94);
				this.tbxGoose_ApplicationID.Name = "tbxGoose_ApplicationID";
				this.tbxGoose_ApplicationID.Size = new System.Drawing.Size(138, 22);
				this.tbxGoose_ApplicationID.TabIndex = 330;
				this.tbxGoose_ApplicationID.Leave += new System.EventHandler(this.tbxGoose_ApplicationID_Leave);
				// 
				// tbxGoose_MAC
				// 
				this.tbxGoose_MAC.Font = new System.Drawing.Font("Arial", 9.75f);
				this.tbxGoose_MAC.Location = new System.Drawing.Point(492, 24);
				this.tbxGoose_MAC.Name = "tbxGoose_MAC";
				this.tbxGoose_MAC.Size = new System.Drawing.Size(183, 22);
				this.tbxGoose_MAC.TabIndex = 309;
				this.tbxGoose_MAC.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbxGoose_MAC_KeyDown);
				this.tbxGoose_MAC.Leave += new System.EventHandler(this.tbxGoose_MAC_Leave);
				// 
				// lblGoose_MAC
				// 
				this.lblGoose_MAC.AutoSize = true;
				this.lblGoose_MAC.Font = new System.Drawing.Font("Arial", 9.75f);
				this.lblGoose_MAC.Location = new System.Drawing.Point(379, 27);
				this.lblGoose_MAC.Name = "lblGoose_MAC";
				this.lblGoose_MAC.Size = new System.Drawing.Size(41, 16);
				this.lblGoose_MAC.TabIndex = 58;
				this.lblGoose_MAC.Text = "MAC:";
				// 
				// gpGooseSubscriber
				// 
				this.gpGooseSubscriber.Controls.Add(this.lblGoose_VarName);
				this.gpGooseSubscriber.Controls.Add(this.chbxGoose_VarAutoCreate);
				this.gpGooseSubscriber.Controls.Add(this.tbxGoose_VarName);
				this.gpGooseSubscriber.Controls.Add(this.lbxGoose_DataSetEntries);
				this.gpGooseSubscriber.Location = new System.Drawing.Point(299, 382);
				this.gpGooseSubscriber.Name = "gpGooseSubscriber";
				this.gpGooseSubscriber.Size = new System.Drawing.Size(681, 163);
				this.gpGooseSubscriber.TabIndex = 340;
				this.gpGooseSubscriber.TabStop = false;
				this.gpGooseSubscriber.Text = "Subscriber";
				// 
				// lblGoose_VarName
				// 
				this.lblGoose_VarName.Font = new System.Drawing.Font("Arial", 9.75f);
				this.lblGoose_VarName.Location = new System.Drawing.Point(370, 33);
				this.lblGoose_VarName.Name = "lblGoose_VarName";
				this.lblGoose_VarName.Size = new System.Drawing.Size(89, 19);
				this.lblGoose_VarName.TabIndex = 306;
				this.lblGoose_VarName.Text = "Variable:";
				// 
				// chbxGoose_VarAutoCreate
				// 
				this.chbxGoose_VarAutoCreate.Font = new System.Drawing.Font("Arial", 9.75f);
				this.chbxGoose_VarAutoCreate.Location = new System.Drawing.Point(370, 61);
				this.chbxGoose_VarAutoCreate.Name = "chbxGoose_VarAutoCreate";
				this.chbxGoose_VarAutoCreate.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
				this.chbxGoose_VarAutoCreate.Size = new System.Drawing.Size(137, 20);
				this.chbxGoose_VarAutoCreate.TabIndex = 318;
				this.chbxGoose_VarAutoCreate.Text = "Auto. erzeugen";
				this.chbxGoose_VarAutoCreate.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
				this.chbxGoose_VarAutoCreate.UseVisualStyleBackColor = true;
				this.chbxGoose_VarAutoCreate.CheckedChanged += new System.EventHandler(this.chbxGoose_VarAutoCreate_CheckedChanged);
				// 
				// tbxGoose_VarName
				// 
				this.tbxGoose_VarName.Font = new System.Drawing.Font("Arial", 9.75f);
				this.tbxGoose_VarName.Location = new System.Drawing.Point(492, 27);
				this.tbxGoose_VarName.Name = "tbxGoose_VarName";
				this.tbxGoose_VarName.Size = new System.Drawing.Size(138, 22);
				this.tbxGoose_VarName.TabIndex = 317;
				this.tbxGoose_VarName.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbxGoose_VarName_KeyPress);
				this.tbxGoose_VarName.Leave += new System.EventHandler(this.tbxGoose_VarName_Leave);
				// 
				// lbxGoose_DataSetEntries
				// 
				this.lbxGoose_DataSetEntries.FormattingEnabled = true;
				this.lbxGoose_DataSetEntries.ItemHeight = 15;
				this.lbxGoose_DataSetEntries.Location = new System.Drawing.Point(16, 27);
				this.lbxGoose_DataSetEntries.Name = "lbxGoose_DataSetEntries";
				this.lbxGoose_DataSetEntries.Size = new System.Drawing.Size(319, 124);
				this.lbxGoose_DataSetEntries.TabIndex = 301;
				this.lbxGoose_DataSetEntries.SelectedIndexChanged += new System.EventHandler(this.lbxGoose_DataSetEntries_SelectedIndexChanged);
				// 
				// gpGoose_Publisher
				// 
				this.gpGoose_Publisher.Controls.Add(this.lblGoose_MaxTime);
				this.gpGoose_Publisher.Controls.Add(this.tbxGoose_MaxTime);
				this.gpGoose_Publisher.Controls.Add(this.lblGoose_VLANActive);
				this.gpGoose_Publisher.Controls.Add(this.lblGoose_MinTime);
				this.gpGoose_Publisher.Controls.Add(this.tbxGoose_MinTime);
				this.gpGoose_Publisher.Controls.Add(this.chbxGoose_VLANActive);
				this.gpGoose_Publisher.Controls.Add(this.tbxGoose_VLAN_Prio);
				this.gpGoose_Publisher.Controls.Add(this.lblGoose_VLAN_Prio);
				this.gpGoose_Publisher.Controls.Add(this.tbxGoose_VLAN_ID);
				this.gpGoose_Publisher.Controls.Add(this.lblGoose_VLANID);
				this.gpGoose_Publisher.Controls.Add(this.tbxGoose_ConfigRev);
				this.gpGoose_Publisher.Controls.Add(this.lblGoose_ConfigRev);
				this.gpGoose_Publisher.Controls.Add(this.lblGoose_NdsCom);
				this.gpGoose_Publisher.Controls.Add(this.chbxGoose_NdsCom);
				this.gpGoose_Publisher.Location = new System.Drawing.Point(299, 197);
				this.gpGoose_Publisher.Name = "gpGoose_Publisher";
				this.gpGoose_Publisher.Size = new System.Drawing.Size(681, 167);
				this.gpGoose_Publisher.TabIndex = 336;
				this.gpGoose_Publisher.TabStop = false;
				this.gpGoose_Publisher.Text = "Publisher";
				// 
				// lblGoose_MaxTime
				// 
				this.lblGoose_MaxTime.AutoSize = true;
				this.lblGoose_MaxTime.Font = new System.Drawing.Font("Arial", 9.75f);
				this.lblGoose_MaxTime.Location = new System.Drawing.Point(18, 134);
				this.lblGoose_MaxTime.Name = "lblGoose_MaxTime";
				this.lblGoose_MaxTime.Size = new System.Drawing.Size(99, 16);
				this.lblGoose_MaxTime.TabIndex = 344;
				this.lblGoose_MaxTime.Text = "Max. Time[ms]:";
				// 
				// tbxGoose_MaxTime
				// 
				this.tbxGoose_MaxTime.Font = new System.Drawing.Font("Arial", 9.75f);
				this.tbxGoose_MaxTime.Location = new System.Drawing.Point(171, 133);
				this.tbxGoose_MaxTime.Name = "tbxGoose_MaxTime";
				this.tbxGoose_MaxTime.Size = new System.Drawing.Size(138, 22);
				this.tbxGoose_MaxTime.TabIndex = 345;
				this.tbxGoose_MaxTime.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbxGoose_MinMaxTime_KeyPress);
				this.tbxGoose_MaxTime.Leave += new System.EventHandler(this.tbxGoose_MinMaxTime_Leave);
				// 
				// lblGoose_VLANActive
				// 
				this.lblGoose_VLANActive.AutoSize = true;
				this.lblGoose_VLANActive.Font = new System.Drawing.Font("Arial", 9.75f);
				this.lblGoose_VLANActive.Location = new System.Drawing.Point(370, 30);
				this.lblGoose_VLANActive.Name = "lblGoose_VLANActive";
				this.lblGoose_VLANActive.Size = new System.Drawing.Size(42, 16);
				this.lblGoose_VLANActive.TabIndex = 313;
				this.lblGoose_VLANActive.Text = "VLAN";
				// 
				// lblGoose_MinTime
				// 
				this.lblGoose_MinTime.AutoSize = true;
				this.lblGoose_MinTime.Font = new System.Drawing.Font("Arial", 9.75f);
				this.lblGoose_MinTime.Location = new System.Drawing.Point(18, 101);
				this.lblGoose_MinTime.Name = "lblGoose_MinTime";
				this.lblGoose_MinTime.Size = new System.Drawing.Size(95, 16);
				this.lblGoose_MinTime.TabIndex = 342;
				this.lblGoose_MinTime.Text = "Min. Time[ms]:";
				// 
				// tbxGoose_MinTime
				// 
				this.tbxGoose_MinTime.Font = new System.Drawing.Font("Arial", 9.75f);
				this.tbxGoose_MinTime.Location = new System.Drawing.Point(171, 98);
				this.tbxGoose_MinTime.Name = "tbxGoose_MinTime";
				this.tbxGoose_MinTime.Size = new System.Drawing.Size(138, 22);
				this.tbxGoose_MinTime.TabIndex = 343;
				this.tbxGoose_MinTime.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbxGoose_MinMaxTime_KeyPress);
				this.tbxGoose_MinTime.Leave += new System.EventHandler(this.tbxGoose_MinMaxTime_Leave);
				// 
				// chbxGoose_VLANActive
				// 
				this.chbxGoose_VLANActive.Font = new System.Drawing.Font("Arial", 9.75f);
				this.chbxGoose_VLANActive.Location = new System.Drawing.Point(492, 28);
				this.chbxGoose_VLANActive.Name = "chbxGoose_VLANActive";
				this.chbxGoose_VLANActive.RightToLeft = System.Windows.Forms.RightToLeft.No;
				this.chbxGoose_VLANActive.Size = new System.Drawing.Size(32, 22);
				this.chbxGoose_VLANActive.TabIndex = 314;
				this.chbxGoose_VLANActive.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
				this.chbxGoose_VLANActive.UseVisualStyleBackColor = true;
				this.chbxGoose_VLANActive.CheckedChanged += new System.EventHandler(this.chbxGoose_VLANActive_CheckedChanged);
				// 
				// tbxGoose_VLAN_Prio
				// 
				this.tbxGoose_VLAN_Prio.Font = new System.Drawing.Font("Arial", 9.75f);
				this.tbxGoose_VLAN_Prio.Location = new System.Drawing.Point(492, 100);
				this.tbxGoose_VLAN_Prio.Name = "tbxGoose_VLAN_Prio";
				this.tbxGoose_VLAN_Prio.Size = new System.Drawing.Size(138, 22);
				this.tbxGoose_VLAN_Prio.TabIndex = 311;
				this.tbxGoose_VLAN_Prio.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbxGoose_VLAN_Prio_KeyPress);
				this.tbxGoose_VLAN_Prio.Leave += new System.EventHandler(this.tbxGoose_VLAN_Prio_Leave);
				// 
				// lblGoose_VLAN_Prio
				// 
				this.lblGoose_VLAN_Prio.AutoSize = true;
				this.lblGoose_VLAN_Prio.Font = new System.Drawing.Font("Arial", 9.75f);
				this.lblGoose_VLAN_Prio.Location = new System.Drawing.Point(370, 103);
				this.lblGoose_VLAN_Prio.Name = "lblGoose_VLAN_Prio";
				this.lblGoose_VLAN_Prio.Size = new System.Drawing.Size(91, 16);
				this.lblGoose_VLAN_Prio.TabIndex = 62;
				this.lblGoose_VLAN_Prio.Text = "VLAN-Priority:";
				// 
				// tbxGoose_VLAN_ID
				// 
				this.tbxGoose_VLAN_ID.Font = new System.Drawing.Font("Arial", 9.75f);
				this.tbxGoose_VLAN_ID.Location = new System.Drawing.Point(492, 65);
				this.tbxGoose_VLAN_ID.Name = "tbxGoose_VLAN_ID";
				this.tbxGoose_VLAN_ID.Size = new System.Drawing.Size(138, 22);
				this.tbxGoose_VLAN_ID.TabIndex = 310;
				this.tbxGoose_VLAN_ID.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbxGoose_VLAN_ID_KeyPress);
				this.tbxGoose_VLAN_ID.Leave += new System.EventHandler(this.tbxGoose_VLAN_ID_Leave);
				// 
				// lblGoose_VLANID
				// 
				this.lblGoose_VLANID.AutoSize = true;
				this.lblGoose_VLANID.Font = new System.Drawing.Font("Arial", 9.75f);
				this.lblGoose_VLANID.Location = new System.Drawing.Point(370, 68);
				this.lblGoose_VLANID.Name = "lblGoose_VLANID";
				this.lblGoose_VLANID.Size = new System.Drawing.Size(62, 16);
				this.lblGoose_VLANID.TabIndex = 60;
				this.lblGoose_VLANID.Text = "VLAN-ID:";
				// 
				// tbxGoose_ConfigRev
				// 
				this.tbxGoose_ConfigRev.Font = new System.Drawing.Font("Arial", 9.75f);
				this.tbxGoose_ConfigRev.Location = new System.Drawing.Point(171, 62);
				this.tbxGoose_ConfigRev.Name = "tbxGoose_ConfigRev";
				this.tbxGoose_ConfigRev.Size = new System.Drawing.Size(138, 22);
				this.tbxGoose_ConfigRev.TabIndex = 326;
				this.tbxGoose_ConfigRev.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbxGoose_ConfigRev_KeyPress);
				this.tbxGoose_ConfigRev.Leave += new System.EventHandler(this.tbxGoose_ConfigRev_Leave);
				// 
				// lblGoose_ConfigRev
				// 
				this.lblGoose_ConfigRev.AutoSize = true;
				this.lblGoose_ConfigRev.Font = new System.Drawing.Font("Arial", 9.75f);
				this.lblGoose_ConfigRev.Location = new System.Drawing.Point(18, 65);
				this.lblGoose_ConfigRev.Name = "lblGoose_ConfigRev";
				this.lblGoose_ConfigRev.Size = new System.Drawing.Size(100, 16);
				this.lblGoose_ConfigRev.TabIndex = 322;
				this.lblGoose_ConfigRev.Text = "Config Revision:";
				// 
				// lblGoose_NdsCom
				// 
				this.lblGoose_NdsCom.AutoSize = true;
				this.lblGoose_NdsCom.Font = new System.Drawing.Font("Arial", 9.75f);
				this.lblGoose_NdsCom.Location = new System.Drawing.Point(18, 30);
				this.lblGoose_NdsCom.Name = "lblGoose_NdsCom";
				this.lblGoose_NdsCom.Size = new System.Drawing.Size(146, 16);
				this.lblGoose_NdsCom.TabIndex = 323;
				this.lblGoose_NdsCom.Text = "Needs Commissioning: ";
				// 
				// chbxGoose_NdsCom
				// 
				this.chbxGoose_NdsCom.Font = new System.Drawing.Font("Arial", 9.75f);
				this.chbxGoose_NdsCom.Location = new System.Drawing.Point(171, 29);
				this.chbxGoose_NdsCom.Name = "chbxGoose_NdsCom";
				this.chbxGoose_NdsCom.RightToLeft = System.Windows.Forms.RightToLeft.No;
				this.chbxGoose_NdsCom.Size = new System.Drawing.Size(32, 22);
				this.chbxGoose_NdsCom.TabIndex = 328;
				this.chbxGoose_NdsCom.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
				this.chbxGoose_NdsCom.UseVisualStyleBackColor = true;
				// 
				// btnGoose_Loeschen
				// 
				this.btnGoose_Loeschen.Location = new System.Drawing.Point(76, 224);
				this.btnGoose_Loeschen.Name = "btnGoose_Loeschen";
				this.btnGoose_Loeschen.Size = new System.Drawing.Size(67, 25);
				this.btnGoose_Loeschen.TabIndex = 339;
				this.btnGoose_Loeschen.Text = "Löschen";
				this.btnGoose_Loeschen.UseVisualStyleBackColor = true;
				this.btnGoose_Loeschen.Click += new System.EventHandler(this.btnGoose_Loeschen_Click);
				// 
				// btnGoose_Neu
				// 
				this.btnGoose_Neu.Location = new System.Drawing.Point(3, 224);
				this.btnGoose_Neu.Name = "btnGoose_Neu";
				this.btnGoose_Neu.Size = new System.Drawing.Size(67, 25);
				this.btnGoose_Neu.TabIndex = 338;
				this.btnGoose_Neu.Text = "Neu";
				this.btnGoose_Neu.UseVisualStyleBackColor = true;
				this.btnGoose_Neu.Click += new System.EventHandler(this.btnGoose_Neu_Click);
				// 
				// lbxGoose_List
				// 
				this.lbxGoose_List.FormattingEnabled = true;
				this.lbxGoose_List.ItemHeight = 15;
				this.lbxGoose_List.Location = new System.Drawing.Point(3, 3);
				this.lbxGoose_List.Name = "lbxGoose_List";
				this.lbxGoose_List.Size = new System.Drawing.Size(269, 214);
				this.lbxGoose_List.TabIndex = 337;
				this.lbxGoose_List.SelectedIndexChanged += new System.EventHandler(this.lbxGoose_List_SelectedIndexChanged);
				this.lbxGoose_List.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lbxGoose_List_KeyDown);
				// 
				// ttTooltip
				// 
				this.ttTooltip.AutoPopDelay = 5000;
				this.ttTooltip.InitialDelay = 5;
				this.ttTooltip.ReshowDelay = 10;
				// 
				// uiTabGoose
				// 
				this.AutoScaleDimensions = new System.Drawing.SizeF(7f, 15f);
				this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
				this.Controls.Add(this.gpGoose_General);
				this.Controls.Add(this.gpGooseSubscriber);
				this.Controls.Add(this.gpGoose_Publisher);
				this.Controls.Add(this.btnGoose_Loeschen);
				this.Controls.Add(this.btnGoose_Neu);
				this.Controls.Add(this.lbxGoose_List);
				this.Font = new System.Drawing.Font("Arial", 9F);
				this.Name = "uiTabGoose";
				this.Size = new System.Drawing.Size(984, 550);
				this.gpGoose_General.ResumeLayout(false);
				this.gpGoose_General.PerformLayout();
				this.gpGooseSubscriber.ResumeLayout(false);
				this.gpGooseSubscriber.PerformLayout();
				this.gpGoose_Publisher.ResumeLayout(false);
				this.gpGoose_Publisher.PerformLayout();
				this.ResumeLayout(false);

			}

			/// <summary>
			/// Index into glGooseBlock of the block whose values are currently in the fields; -1
			/// means no block is loaded, so the next selection change writes nothing back. Example:
			/// block 0 is shown and the user picks 2, so the fields are saved to block 0 and this
			/// becomes 2.
			/// </summary>
			private int _iLastGooseListIx = -1;

			/// <summary>
			/// Rebuilds the combo items from the sFullName of each data set, in list order;
			/// cbxGoose_DataSet_SelectionChangeCommitted copies the chosen item into the block.
			/// </summary>
			public void SetDataSetRefBox()
			{
				cbxGoose_DataSet.Items.Clear();
				foreach (CdataSet clsDataSet in CGlobal.glDataSet)
					cbxGoose_DataSet.Items.Add(clsDataSet.sFullName);
			}

			//Alle Werte des aktuell markierten Datensätze abspeichern , neuen Datensatz laden

			public void ChangeGOOSEParameters()
			{
				//Wenn bereits eine Variablenzeichnung eingetragen ist und der Datensatz gewechselt wird, weg damit
				tbxGoose_VarName.Text = "";
				// The non-short-circuit & evaluates both sides; work is done only when an entry is
				// selected and blocks exist.
				if (!(lbxGoose_List.SelectedIndex == -1) & CGlobal.glGooseBlock.Count > 0)
				{
					// The save must use the old index before it is overwritten below, or the edits
					// would land in the newly selected block.
					CgooseBlock clsGooseBlock;
					// Daten des letzten Datensatzes speichern
					if (_iLastGooseListIx != -1)
					{
						// Alte Parameter speichern
						clsGooseBlock = CGlobal.glGooseBlock[_iLastGooseListIx];
						SetGooseParameters(clsGooseBlock);
					}

					// Letzen Datensatz merken
					_iLastGooseListIx = lbxGoose_List.SelectedIndex;

					// Neuen Datensatz anzeigen
					clsGooseBlock = CGlobal.glGooseBlock[lbxGoose_List.SelectedIndex];
					// Also refreshes the subscriber entry list of the newly shown block.
					GetGooseParameter(clsGooseBlock);
				}
			}

			/// <summary>
			/// Initialisiert das Gooseformular
			/// </summary><remarks></remarks>
			public void InitGooseTab()
			{
				// Clearing first means no values from the previous project stay in the fields when
				// the list is empty.
				ClearGooseBoxes();
				lbxGoose_List.Items.Clear();
				// Reset before selecting index 0 below, because that selection runs
				// ChangeGOOSEParameters; a stale index would write the cleared fields into a
				// block.
				_iLastGooseListIx = -1;

				lbxGoose_List.Items.Clear();
				foreach (var clsGooseBlock in CGlobal.glGooseBlock)
					lbxGoose_List.Items.Add(clsGooseBlock.sName);

				// Setting SelectedIndex fires SelectedIndexChanged, which loads block 0 through
				// ChangeGOOSEParameters.
				if (CGlobal.glGooseBlock.Count > 0)
					lbxGoose_List.SelectedIndex = 0;

				// X9 is hidden for PFC200 and 880 targets; GetGooseParameter also forces xPortX9
				// to false for them.
				rbtnGoose_IPCPortX9.Visible = CGlobal.geCurrentTarget != CGlobal.ENUM_TARGET_SYSTEM.ENUM_TARGET_PFC200 & CGlobal.geCurrentTarget != CGlobal.ENUM_TARGET_SYSTEM.ENUM_TARGET_880;

				// On those two targets the single remaining port button reads "X1/X2" instead of
				// "X8".
				rbtnGoose_IPCPortX8.Text = CGlobal.geCurrentTarget == CGlobal.ENUM_TARGET_SYSTEM.ENUM_TARGET_PFC200 | CGlobal.geCurrentTarget == CGlobal.ENUM_TARGET_SYSTEM.ENUM_TARGET_880 ? "X1/X2" : "X8";
			}

			/// <summary>
			/// DataSetBlöcke-Namen aus der DatenSetListe aktuallisieren
			/// </summary>
			/// <param name="sOldDSName"></param>
			/// <param name="sNewName"></param>
			public void UpdateDataSetNamesInGB(string sOldDSName, string sNewName)
			{
				// alle Gooseblöcke durchsuchen für den veränderten Datensatznamen
				foreach (var clsGooseBlock in CGlobal.glGooseBlock)
				{
					// Matches blocks by exact data set name; several blocks may share one data
					// set, and each is updated.
					if (clsGooseBlock.sDataSet == sOldDSName)
					{
						clsGooseBlock.sDataSet = sNewName;
						// Rebuilds the subscriber entries against the renamed data set while
						// keeping variable names already assigned.
						CreateSubscriberNameList(clsGooseBlock);

						// Only the block whose name equals the selected list text is redisplayed.
						if (lbxGoose_List.SelectedIndex != -1 && lbxGoose_List.SelectedItem.ToString() == clsGooseBlock.sName)
						{
							Goose_ShowSubscriberNameList(clsGooseBlock);
							// Reloads every field from the block, so values in the form not yet
							// written back by ChangeGOOSEParameters are replaced by the stored
							// ones.
							GetGooseParameter(clsGooseBlock);
						}
						
					}
				}
			}


			/// <summary>
			/// Abfragegruppe aktualisieren
			/// </summary>
			/// <param name="sNewName"></param>
			public void UpdateGooseBlock(string sNewName)
			{
				// alle Gooseblöcke durchsuchen für den veränderten Datensatznamen
				foreach (var clsGooseBlock in CGlobal.glGooseBlock)
				{
					// Here the data set keeps its name but its contents changed, so only the
					// subscriber entries are rebuilt.
					if (clsGooseBlock.sDataSet == sNewName)
					{
						CreateSubscriberNameList(clsGooseBlock);

						// Abfragesatznamen auffrischen
						if (lbxGoose_List.SelectedIndex != -1 && lbxGoose_List.SelectedItem.ToString() == clsGooseBlock.sName)
						{
							// Only the entry list is refreshed; the other fields are left as the
							// user has them.
							Goose_ShowSubscriberNameList(clsGooseBlock);
						}
					}
				}
			}


			/// <summary>
			/// We now only update the subscriber goose references list.
			/// </summary>
			/// <param name="sOldName"></param>
			/// <param name="sNewName"></param>
			public void UpdateGooseSubsciberListRefNames(string sOldName, string sNewName)
			{
				// Plain substring replacement in every reference name, for blocks whose data set
				// still exists. Example: old "LD1", new "LD2" turns "LD1/GGIO1.Ind1" into
				// "LD2/GGIO1.Ind1", and any other occurrence of "LD1" in the name is replaced as
				// well.
				foreach (var clsGooseBlock in CGlobal.glGooseBlock)
				{
					var arr = CGlobal.glDataSet.Find(C => C.sFullName == clsGooseBlock.sDataSet);
					if (arr is object)
					{
						foreach (var item in clsGooseBlock.glSubsNameList)
							item.sReferenceName = item.sReferenceName.Replace(sOldName, sNewName);
					}

				}

				// Update listbox
				if (!(lbxGoose_List.SelectedIndex == -1) & CGlobal.glGooseBlock.Count > 0)
				{
					// Redisplays the selected block's entries by SelectedIndex, not by
					// _iLastGooseListIx.
					Goose_ShowSubscriberNameList(CGlobal.glGooseBlock[lbxGoose_List.SelectedIndex]);
					// Re-syncs the shown-block index with the selection after the refresh.
					_iLastGooseListIx = lbxGoose_List.SelectedIndex;
				}
			}

			/// <summary>
			/// Clears all GOOSE related textboxes.
			/// </summary>
			/// <remarks></remarks>
			private void ClearGooseBoxes()
			{
				// Empties text, data set and role fields; the VLAN checkbox, port buttons and
				// subscriber variable name keep their current state.
				tbxGoose_Name.Text = "";
				tbxGoose_Description.Text = "";
				tbxGoose_ConfigRev.Text = "";
				cbxGoose_DataSet.Text = "";
				tbxGoose_ApplicationID.Text = "";
				tbxGoose_MinTime.Text = "";
				tbxGoose_MaxTime.Text = "";
				chbxGoose_Subscriber.Checked = false;
				chbxGoose_Publisher.Checked = false;
				chbxGoose_NdsCom.Checked = false;
				tbxGoose_MAC.Text = "";
				tbxGoose_VLAN_ID.Text = "";
				tbxGoose_VLAN_Prio.Text = "";
				tbxGoose_ApplID.Text = "";
			}


			/// <summary>
			/// Sets all GOOSE elements in the gooseBlock
			/// </summary>
			/// <param name="clsGooseBlock"></param>
			/// <remarks></remarks>
			private void SetGooseParameters(CgooseBlock clsGooseBlock)
			{
				//Einstellungen sichern
				clsGooseBlock.sName = tbxGoose_Name.Text;
				// Copies every field into the block, including the name, so the block name follows
				// the textbox even if the name check in tbxGoose_Name_Leave_1 did not run.
				clsGooseBlock.sDescription = tbxGoose_Description.Text;
				clsGooseBlock.sConfigRev = tbxGoose_ConfigRev.Text;
				// The data set is taken from the combo's displayed text.
				clsGooseBlock.sDataSet = cbxGoose_DataSet.Text;
				clsGooseBlock.xSubscriber = chbxGoose_Subscriber.Checked;
				// The Publisher checkbox is stored in xEnabled.
				clsGooseBlock.xEnabled = chbxGoose_Publisher.Checked;
				clsGooseBlock.sApplicationID = tbxGoose_ApplicationID.Text;
				clsGooseBlock.sMaxTime = tbxGoose_MaxTime.Text;
				clsGooseBlock.sMinTime = tbxGoose_MinTime.Text;
				clsGooseBlock.xNdsCom = chbxGoose_NdsCom.Checked;
				clsGooseBlock.sMAC = tbxGoose_MAC.Text;
				clsGooseBlock.sVLAN_ID = tbxGoose_VLAN_ID.Text;
				clsGooseBlock.sVLAN_Prio = tbxGoose_VLAN_Prio.Text;
				clsGooseBlock.sAppl_ID = tbxGoose_ApplID.Text;
				clsGooseBlock.xVLANActive = chbxGoose_VLANActive.Checked;
				// Only X9 is stored; X8 is implied by xPortX9 being false.
				clsGooseBlock.xPortX9 = rbtnGoose_IPCPortX9.Checked;
			}

			/// <summary>
			/// Get all GOOSE elements from the gooseBlock
			/// </summary>
			/// <param name="clsGooseBlock"></param>
			/// <remarks></remarks>
			private void GetGooseParameter(CgooseBlock clsGooseBlock)
			{
				// Mirror of SetGooseParameters; setting the checkboxes here fires their
				// CheckedChanged handlers, which enable or disable the groups and set
				// ProjectChanged.
				tbxGoose_Name.Text = clsGooseBlock.sName;
				tbxGoose_Description.Text = clsGooseBlock.sDescription;
				tbxGoose_ConfigRev.Text = clsGooseBlock.sConfigRev;
				cbxGoose_DataSet.Text = clsGooseBlock.sDataSet;
				chbxGoose_Subscriber.Checked = clsGooseBlock.xSubscriber;
				chbxGoose_Publisher.Checked = clsGooseBlock.xEnabled;
				tbxGoose_ApplicationID.Text = clsGooseBlock.sApplicationID;
				tbxGoose_MaxTime.Text = clsGooseBlock.sMaxTime;
				tbxGoose_MinTime.Text = clsGooseBlock.sMinTime;
				chbxGoose_NdsCom.Checked = clsGooseBlock.xNdsCom;
				tbxGoose_MAC.Text = clsGooseBlock.sMAC;
				tbxGoose_VLAN_ID.Text = clsGooseBlock.sVLAN_ID;
				tbxGoose_VLAN_Prio.Text = clsGooseBlock.sVLAN_Prio;
				tbxGoose_ApplID.Text = clsGooseBlock.sAppl_ID;
				chbxGoose_VLANActive.Checked = clsGooseBlock.xVLANActive;
				// The VLAN ID and priority boxes are enabled only when VLAN is active for this
				// block.
				tbxGoose_VLAN_ID.Enabled = clsGooseBlock.xVLANActive;
				tbxGoose_VLAN_Prio.Enabled = clsGooseBlock.xVLANActive;

				// This changes the stored block, not just the display, for PFC200 and 880 targets.
				if (CGlobal.geCurrentTarget == CGlobal.ENUM_TARGET_SYSTEM.ENUM_TARGET_PFC200 || CGlobal.geCurrentTarget == CGlobal.ENUM_TARGET_SYSTEM.ENUM_TARGET_880)
					clsGooseBlock.xPortX9 = false;

				// Both buttons are set explicitly so the pair always shows exactly one choice.
				rbtnGoose_IPCPortX9.Checked = clsGooseBlock.xPortX9;
				rbtnGoose_IPCPortX8.Checked = !clsGooseBlock.xPortX9;

				// Refreshes the subscriber entries last, after all other fields are loaded.
				Goose_ShowSubscriberNameList(clsGooseBlock);
			}

			/// <summary>
			/// Handles the Click event of the btnGoose_Neu control.
			/// </summary>
			/// <param name="sender">The source of the event.</param>
			/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
			/// <remarks></remarks>
			private void btnGoose_Neu_Click(object sender, EventArgs e)
			{
				// New blocks are refused once the count reaches C_MAX_GOOSE.
				if (CGlobal.glGooseBlock.Count < CGlobal.C_MAX_GOOSE)
				{
					// Saves the fields of the block currently shown before the new one is added.
					ChangeGOOSEParameters();
					string sName = "";
					int x = 0;
					bool xTesting = true;
					// Finds the smallest unused name "GCB_n". Example: with GCB_0 and GCB_1
					// present, x=0 and x=1 collide and the loop ends with GCB_2.
					while (xTesting)
					{
						sName = "GCB_" + x;
						xTesting = false;
						foreach (var clsExistingName in CGlobal.glGooseBlock)
						{
							if (sName == clsExistingName.sName)
							{
								xTesting = true;
								break;
							}
						}
						x++;
					}

					{
						var clsNewGooseBlock = new CgooseBlock();
						clsNewGooseBlock.sName = sName;
						CGlobal.glGooseBlock.Add(clsNewGooseBlock);
						lbxGoose_List.Items.Add(clsNewGooseBlock.sName);
						// Selecting the new item fires SelectedIndexChanged, which writes the
						// fields into the previously shown block again and then loads the new one.
						lbxGoose_List.SelectedIndex = lbxGoose_List.Items.Count - 1;
						GetGooseParameter(clsNewGooseBlock);
						// Redundant with ChangeGOOSEParameters, but keeps the index correct for
						// the new block.
						_iLastGooseListIx = lbxGoose_List.SelectedIndex;
						// A new block has no data set, so its entry list is empty.
						lbxGoose_DataSetEntries.Items.Clear();
						CGlobal.ProjectChanged = true;
						// Zuweisung des Blockes an ein GOOSE eingangsobjekt erfolgt bei der Regenerierung
					}
				}
				else
				{
					// The "###1" placeholder in the message text is replaced by the block limit.
					MessageBox.Show(CXMLPrgDescription.GetElementText("sMsg_MaxGoose").Replace("###1", CGlobal.C_MAX_GOOSE.ToString()), CXMLPrgDescription.GetElementText("sMsg_Caution"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}

			/// <summary>
			/// Also called from lbxGoose_List_KeyDown with null arguments, which this handler does
			/// not use.
			/// </summary>
			private void btnGoose_Loeschen_Click(object sender, EventArgs e)
			{
				if (!(lbxGoose_List.SelectedIndex == -1) & CGlobal.glGooseBlock.Count > 0)
				{
					// Removes the block at the selected index; glGooseBlock and the list box must
					// stay aligned for this to delete the right block.
					CGlobal.glGooseBlock.RemoveAt(lbxGoose_List.SelectedIndex);
					lbxGoose_List.Items.Clear();
					foreach (var clsGooseBlock in CGlobal.glGooseBlock)
						lbxGoose_List.Items.Add(clsGooseBlock.sName);
					// Set before selecting below, so the selection change does not write the form
					// fields into whatever block now occupies the shifted index.
					_iLastGooseListIx = -1;
					// Selection moves to the last block, not to a neighbour. Example: deleting B
					// from A, B, C leaves A, C with C selected; when no blocks remain this is -1.
					lbxGoose_List.SelectedIndex = lbxGoose_List.Items.Count - 1;

					// Clears the fields even though a block was just loaded by the selection
					// change; the block is loaded again below when any remain.
					ClearGooseBoxes();
					lbxGoose_DataSetEntries.Items.Clear();
					if (CGlobal.glGooseBlock.Count > 0)
						GetGooseParameter(CGlobal.glGooseBlock[lbxGoose_List.SelectedIndex]);
				}

				// Set even when nothing was deleted.
				CGlobal.ProjectChanged = true;
			}

			private void lbxGoose_List_SelectedIndexChanged(object sender, EventArgs e)
			{
				ChangeGOOSEParameters();
			}

			private void lbxGoose_List_KeyDown(object sender, KeyEventArgs e)
			{
				int keyCode = (int)e.KeyCode;
				// Key codes 8 and 46 are Backspace and Delete, so both delete the selected block.
				if (keyCode == 8 | keyCode == 46)
					btnGoose_Loeschen_Click(null, null);
			}

			/// <summary>
			/// Gets and checks the MAC-Adress on leave
			/// </summary>
			/// <param name="sender"></param>
			/// <param name="e"></param>
			/// <remarks></remarks>
			private void tbxGoose_MAC_Leave(object sender, EventArgs e)
			{
				// MAC validation only runs while blocks exist.
				if (CGlobal.glGooseBlock.Count > 0)
				{
					bool xwert;

					// MAC prüfen xsnnn nnnnnn tvvv nnnn
					string Stringwert = ((TextBox)sender).Text;
					TextBox tbxCtrl = (TextBox)sender;
					// Accepts only 01-0C-CD-01-00-xx or 01-0C-CD-01-01-xx with a hex final byte;
					// the fixed parts are case-sensitive, so "01-0c-cd-01-00-1A" is rejected,
					// while "01-0C-CD-01-00-1a" passes.
					string pattern = "^[0][1]-[0][C]-[C][D]-[0][1]-[0][0-1]-[0-9a-fA-F][0-9a-fA-F]$";
					xwert = Regex.IsMatch(Stringwert, pattern);
					// Wenn Exit dann zurück zum Textfeld
					if (!xwert)
					{
						MessageBox.Show(CXMLPrgDescription.GetElementText("sMsg_MACStringError"), CXMLPrgDescription.GetElementText("sMsg_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
						// Focus goes back to the box, but the rejected text is left in place.
						tbxCtrl.Select();
					}
				}

				CGlobal.ProjectChanged = true;
			}

			private void tbxGoose_MAC_KeyDown(object sender, KeyEventArgs e)
			{
				// KeyValue 13 is Enter, which runs the same check as leaving the box.
				if (e.KeyValue == 13)
				{
					tbxGoose_MAC_Leave(sender, e);
				}
				CGlobal.ProjectChanged = true;
			}


			private void tbxGoose_ApplicationID_Leave(object sender, EventArgs e)
			{
				if (CGlobal.glGooseBlock.Count > 0)
				{
					// Validation is delegated to CGlobal.CheckNewTextboxValue in string mode with
					// 65 as the limit.
					CGlobal.CheckNewTextboxValue((TextBox)sender, CGlobal.ENUM_VALUE_CHECK.ENUM_VC_STRING, 65);
				}
				CGlobal.ProjectChanged = true;
			}

			private void tbxGoose_ApplicationID_KeyDown(object sender, KeyEventArgs e)
			{
				if (e.KeyValue == 13)
				{
					tbxGoose_ApplicationID_Leave(sender, e);
				}
				CGlobal.ProjectChanged = true;
			}

			private void chbxGoose_VLANActive_CheckedChanged(object sender, EventArgs e)
			{
				// The VLAN ID and priority boxes can be edited only while VLAN is checked.
				tbxGoose_VLAN_ID.Enabled = chbxGoose_VLANActive.Checked;
				tbxGoose_VLAN_Prio.Enabled = chbxGoose_VLANActive.Checked;
				CGlobal.ProjectChanged = true;
			}

			private void chbxGoose_Publisher_CheckedChanged(object sender, EventArgs e)
			{
				// Both checkbox handlers set both groups from both checkboxes, so either change
				// keeps the two groups in sync.
				gpGoose_Publisher.Enabled = chbxGoose_Publisher.Checked;
				gpGooseSubscriber.Enabled = chbxGoose_Subscriber.Checked;
				CGlobal.ProjectChanged = true;
			}

			private void chbxGoose_Subscriber_CheckedChanged(object sender, EventArgs e)
			{
				gpGoose_Publisher.Enabled = chbxGoose_Publisher.Checked;
				gpGooseSubscriber.Enabled = chbxGoose_Subscriber.Checked;
				CGlobal.ProjectChanged = true;
			}

			private void Goose_ShowSubscriberNameList(CgooseBlock clsGooseBlock)
			{
				// Entries are shown by reference name in list order; lookups elsewhere match on
				// this displayed text.
				lbxGoose_DataSetEntries.Items.Clear();
				foreach (var clsGooseSubscriber in clsGooseBlock.glSubsNameList)
					lbxGoose_DataSetEntries.Items.Add(clsGooseSubscriber.sReferenceName);
			}

			private void lbxGoose_DataSetEntries_SelectedIndexChanged(object sender, EventArgs e)
			{
				// Werte aus dem Datensatzblock raussuchen und die Felder aktuallisieren
				CgooseBlock clsGooseBlock = GetCurrentGooseBlock();
				if (clsGooseBlock is object)
				{
					// Finds the first entry whose reference name equals the selected text; with
					// duplicate names only the first is reached.
					var clsGooseRef = clsGooseBlock.glSubsNameList.Find(C => C.sReferenceName == lbxGoose_DataSetEntries.Text);
					if (clsGooseRef is object)
					{
						// The name is set before the checkbox because changing the checkbox runs
						// tbxGoose_VarName_Leave, which writes both values back; this order makes
						// it store the loaded name, not the previous one.
						tbxGoose_VarName.Text = clsGooseRef.sVarName;
						chbxGoose_VarAutoCreate.Checked = clsGooseRef.xAutoDeclare;
					}
					else
					{
						tbxGoose_VarName.Text = "";
						chbxGoose_VarAutoCreate.Checked = false;
					}
				}
				else
				{
					tbxGoose_VarName.Text = "";
					chbxGoose_VarAutoCreate.Checked = false;
				}

				// Set even though merely selecting an entry changes nothing.
				CGlobal.ProjectChanged = true;
			}

			private void tbxGoose_VarName_Leave(object sender, EventArgs e)
			{
				CgooseBlock clsGooseBlock = GetCurrentGooseBlock();
				if (clsGooseBlock is object)
				{
					// Writes into the entry matching the selected list text; with nothing selected
					// the text is empty and usually matches no entry.
					var clsGooseRef = clsGooseBlock.glSubsNameList.Find(C => C.sReferenceName == lbxGoose_DataSetEntries.Text);
					if (clsGooseRef is object)
					{
						clsGooseRef.sVarName = tbxGoose_VarName.Text;
						clsGooseRef.xAutoDeclare = chbxGoose_VarAutoCreate.Checked;
					}
				}

				CGlobal.ProjectChanged = true;
			}

			private void tbxGoose_VarName_KeyPress(object sender, KeyPressEventArgs e)
			{
				// Enter commits the variable name at once instead of waiting for Leave.
				if (e.KeyChar == (char)13)
				{
					tbxGoose_VarName_Leave(sender, e);
				}

				CGlobal.ProjectChanged = true;
			}

			private void chbxGoose_VarAutoCreate_CheckedChanged(object sender, EventArgs e)
			{
				// Writes the new auto-create state and the current variable name into the selected
				// entry; the arguments are not used.
				tbxGoose_VarName_Leave(null, null);
				CGlobal.ProjectChanged = true;
			}



			/// <summary>
			/// Returns the block whose values are in the fields, located by _iLastGooseListIx
			/// rather than SelectedIndex; null when nothing is selected or no block has been loaded
			/// yet.
			/// </summary>
			public CgooseBlock GetCurrentGooseBlock()
			{
				CgooseBlock clsGooseBlock = null;
				if (!(lbxGoose_List.SelectedIndex == -1) & CGlobal.glGooseBlock.Count > 0)
				{
					if (_iLastGooseListIx != -1)
					{
						clsGooseBlock = CGlobal.glGooseBlock[_iLastGooseListIx];
					}
				}

				return clsGooseBlock;
			}

			/// <summary>
			/// Generates a new subscriber-name-list from current Goose-Block dataset.
			/// </summary>
			/// <param name="clsGooseBlock"></param>
			/// <remarks></remarks>
			private void CreateSubscriberNameList(CgooseBlock clsGooseBlock)
			{
				// Datensatz aus der DatenSatz-Liste holen
				if (clsGooseBlock is object)
				{
					// First, buffer existing signal entries
					var existSignals = new List<Tuple<string, string, bool>>();
					// Only entries with a variable name are buffered, so entries without one fall
					// back to auto-declare true.
					foreach (var nameInfo in clsGooseBlock.glSubsNameList)
					{
						if (nameInfo.sVarName is object)
							existSignals.Add(new Tuple<string, string, bool>(nameInfo.sReferenceName, nameInfo.sVarName, nameInfo.xAutoDeclare));
					}

					// Secondly, recreate name list entries from dataset.
					// Since we maintain also variable names, recreation is needed in order to deal added
					// and in dataset removed signals correctly.
					var clsDataSet = CGlobal.glDataSet.Find(C => C.sFullName == clsGooseBlock.sDataSet);
					if (clsDataSet is object & clsGooseBlock is object)
					{
						// Cleared only after the data set is found, so a missing data set never
						// empties the list.
						clsGooseBlock.glSubsNameList.Clear();
						foreach (var clsGooseDataSet in clsDataSet.glGooseRxNameList)
						{
							var clsGooseSubs = new CgooseBlock.CGooseSubscriberNameList();

							clsGooseSubs.sName = clsGooseDataSet.sName;
							clsGooseSubs.sReferenceName = clsGooseDataSet.sReferenceName;
							clsGooseSubs.sVarType = clsGooseDataSet.sVarType;
							clsGooseSubs.xAutoDeclare = true;

							// Look whether variable name is buffered.
							var existInfo = existSignals.Where(x => x.Item1.Equals(clsGooseDataSet.sReferenceName)).FirstOrDefault();
							if (existInfo is object)
							{
								clsGooseSubs.sVarName = existInfo.Item2;
								clsGooseSubs.xAutoDeclare = existInfo.Item3;
							}
							clsGooseBlock.glSubsNameList.Add(clsGooseSubs);
						}
					}
				}
			}


			private void tbxGoose_Name_KeyPress(object sender, KeyPressEventArgs e)
			{
				// Enter runs the same name check as leaving the box.
				if (e.KeyChar == (char)13)
				{
					tbxGoose_Name_Leave_1(sender, e);
				}
				CGlobal.ProjectChanged = true;
			}

			/// <summary>
			/// A name already used by any block, including the selected block's own unchanged name,
			/// restores the selected block's name and returns early without setting ProjectChanged.
			/// </summary>
			private void tbxGoose_Name_Leave_1(object sender, EventArgs e)
			{
				// Gültig?

				if (CGlobal.glGooseBlock.Count > 0 && CGlobal.CheckNewTextboxValue(tbxGoose_Name, CGlobal.ENUM_VALUE_CHECK.ENUM_VC_STRING, 32))
				{
					// ist der Datensatzname schon vergeben?
					foreach (var clsGooseBlock in CGlobal.glGooseBlock)
					{
						if (clsGooseBlock.sName == tbxGoose_Name.Text)
						{
							if (!(lbxGoose_List.SelectedIndex == -1) & CGlobal.glGooseBlock.Count > 0)
							{
								// Reverts the textbox to the stored name of the selected block.
								tbxGoose_Name.Text = CGlobal.glGooseBlock[lbxGoose_List.SelectedIndex].sName;
							}
							return;
						}
					}

					if (!(lbxGoose_List.SelectedIndex == -1) & CGlobal.glGooseBlock.Count > 0)
					{
						// Uses SelectedIndex here, so the block and list item at the selection
						// receive the new name.
						var clsSelectedGooseBlock = CGlobal.glGooseBlock[lbxGoose_List.SelectedIndex];
						// in Block eintragen
						clsSelectedGooseBlock.sName = tbxGoose_Name.Text;
						// in ListBox eintragen
						lbxGoose_List.Items[lbxGoose_List.SelectedIndex] = clsSelectedGooseBlock.sName;
					}
				}

				CGlobal.ProjectChanged = true;
			}

			private void tbxGoose_MinMaxTime_KeyPress(object sender, KeyPressEventArgs e)
			{
				if (e.KeyChar == (char)13)
				{
					tbxGoose_MinMaxTime_Leave(sender, e);
				}
				CGlobal.ProjectChanged = true;
			}

			/// <summary>
			/// Shared by the Min and Max Time boxes; both take 0 up to uint.MaxValue.
			/// </summary>
			private void tbxGoose_MinMaxTime_Leave(object sender, EventArgs e)
			{
				// Gültig?
				if (CGlobal.glGooseBlock.Count > 0)
					CGlobal.CheckNewTextboxValue((TextBox)sender, 0, uint.MaxValue);
				CGlobal.ProjectChanged = true;
			}

			/// <summary>
			/// The config revision takes the same 0 to uint.MaxValue range.
			/// </summary>
			private void tbxGoose_ConfigRev_Leave(object sender, EventArgs e)
			{
				// Gültig?
				if (CGlobal.glGooseBlock.Count > 0)
					CGlobal.CheckNewTextboxValue((TextBox)sender, 0, uint.MaxValue);
				CGlobal.ProjectChanged = true;
			}

			private void tbxGoose_ConfigRev_KeyPress(object sender, KeyPressEventArgs e)
			{
				if (e.KeyChar == (char)13)
				{
					tbxGoose_ConfigRev_Leave(sender, e);
				}
				CGlobal.ProjectChanged = true;
			}

			private void tbxGoose_ApplID_KeyPress(object sender, KeyPressEventArgs e)
			{
				if (e.KeyChar == (char)13)
				{
					tbxGoose_ApplID_Leave(sender, e);
				}
				CGlobal.ProjectChanged = true;
			}

			/// <summary>
			/// The APPID accepts 0 up to 0x3FFF, that is 16383.
			/// </summary>
			private void tbxGoose_ApplID_Leave(object sender, EventArgs e)
			{
				// Gültig?
				if (CGlobal.glGooseBlock.Count > 0)
					CGlobal.CheckNewTextboxValue((TextBox)sender, 0, 0x3FFFu);
				CGlobal.ProjectChanged = true;
			}

			/// <summary>
			/// The VLAN ID accepts 0 up to 0xFFF, that is 4095.
			/// </summary>
			private void tbxGoose_VLAN_ID_Leave(object sender, EventArgs e)
			{
				// Gültig?
				if (CGlobal.glGooseBlock.Count > 0)
					CGlobal.CheckNewTextboxValue((TextBox)sender, 0, 0xFFFu);
				CGlobal.ProjectChanged = true;
			}

			private void tbxGoose_VLAN_ID_KeyPress(object sender, KeyPressEventArgs e)
			{
				if (e.KeyChar == (char)13)
				{
					tbxGoose_VLAN_ID_Leave(sender, e);
				}
				CGlobal.ProjectChanged = true;
			}

			/// <summary>
			/// The VLAN priority accepts 0 to 7.
			/// </summary>
			private void tbxGoose_VLAN_Prio_Leave(object sender, EventArgs e)
			{
				// Gültig?
				if (CGlobal.glGooseBlock.Count > 0)
					CGlobal.CheckNewTextboxValue((TextBox)sender, 0, 7u);
				CGlobal.ProjectChanged = true;
			}

			private void tbxGoose_VLAN_Prio_KeyPress(object sender, KeyPressEventArgs e)
			{
				if (e.KeyChar == (char)13)
				{
					tbxGoose_VLAN_Prio_Leave(sender, e);
				}
				CGlobal.ProjectChanged = true;
			}

			/// <summary>
			/// Sets control texts and tooltips from CXMLPrgDescription, keyed by control name; the
			/// MAC, VLAN ID, VLAN priority and APPID boxes reuse their label's tooltip key.
			/// </summary>
			public void SetLanguage()
			{
				//gpGooses
				btnGoose_Neu.Text = CXMLPrgDescription.GetElementText("btnGoose_Neu");
				ttTooltip.SetToolTip(btnGoose_Neu, CXMLPrgDescription.GetElementToolTip("btnGoose_Neu"));
				btnGoose_Loeschen.Text = CXMLPrgDescription.GetElementText("btnGoose_Loeschen");
				ttTooltip.SetToolTip(btnGoose_Loeschen, CXMLPrgDescription.GetElementToolTip("btnGoose_Loeschen"));
				lblGoose_Name.Text = CXMLPrgDescription.GetElementText("lblGoose_Name");
				ttTooltip.SetToolTip(lblGoose_Name, CXMLPrgDescription.GetElementToolTip("lblGoose_Name"));
				lblGoose_Description.Text = CXMLPrgDescription.GetElementText("lblGoose_Description");
				ttTooltip.SetToolTip(lblGoose_Description, CXMLPrgDescription.GetElementToolTip("lblGoose_Description"));
				lblGoose_ConfigRev.Text = CXMLPrgDescription.GetElementText("lblGoose_ConfigRev");
				ttTooltip.SetToolTip(lblGoose_ConfigRev, CXMLPrgDescription.GetElementToolTip("lblGoose_ConfigRev"));
				lblGoose_DataSet.Text = CXMLPrgDescription.GetElementText("lblGoose_DataSet");
				ttTooltip.SetToolTip(lblGoose_DataSet, CXMLPrgDescription.GetElementToolTip("lblGoose_DataSet"));
				lblGoose_ApplicationID.Text = CXMLPrgDescription.GetElementText("lblGoose_ApplicationID");
				ttTooltip.SetToolTip(lblGoose_ApplicationID, CXMLPrgDescription.GetElementToolTip("lblGoose_ApplicationID"));
				lblGoose_MinTime.Text = CXMLPrgDescription.GetElementText("lblGoose_MinTime");
				ttTooltip.SetToolTip(lblGoose_MinTime, CXMLPrgDescription.GetElementToolTip("lblGoose_MinTime"));
				lblGoose_MaxTime.Text = CXMLPrgDescription.GetElementText("lblGoose_MaxTime");
				ttTooltip.SetToolTip(lblGoose_MaxTime, CXMLPrgDescription.GetElementToolTip("lblGoose_MaxTime"));
				lblGoose_NdsCom.Text = CXMLPrgDescription.GetElementText("lblGoose_NdsCom");
				ttTooltip.SetToolTip(lblGoose_NdsCom, CXMLPrgDescription.GetElementToolTip("lblGoose_NdsCom"));
				lblGoose_MAC.Text = CXMLPrgDescription.GetElementText("lblGoose_MAC");
				ttTooltip.SetToolTip(lblGoose_MAC, CXMLPrgDescription.GetElementToolTip("lblGoose_MAC"));
				ttTooltip.SetToolTip(tbxGoose_MAC, CXMLPrgDescription.GetElementToolTip("lblGoose_MAC"));
				lblGoose_VLANID.Text = CXMLPrgDescription.GetElementText("lblGoose_VLANID");
				ttTooltip.SetToolTip(lblGoose_VLANID, CXMLPrgDescription.GetElementToolTip("lblGoose_VLANID"));
				ttTooltip.SetToolTip(tbxGoose_VLAN_ID, CXMLPrgDescription.GetElementToolTip("lblGoose_VLANID"));
				lblGoose_VLAN_Prio.Text = CXMLPrgDescription.GetElementText("lblGoose_VLAN_Prio");
				ttTooltip.SetToolTip(lblGoose_VLAN_Prio, CXMLPrgDescription.GetElementToolTip("lblGoose_VLAN_Prio"));
				ttTooltip.SetToolTip(tbxGoose_VLAN_Prio, CXMLPrgDescription.GetElementToolTip("lblGoose_VLAN_Prio"));
				lblGoose_AppID.Text = CXMLPrgDescription.GetElementText("lblGoose_AppID");
				ttTooltip.SetToolTip(lblGoose_AppID, CXMLPrgDescription.GetElementToolTip("lblGoose_AppID"));
				ttTooltip.SetToolTip(tbxGoose_ApplID, CXMLPrgDescription.GetElementToolTip("lblGoose_AppID"));
				lblGoose_VLANActive.Text = CXMLPrgDescription.GetElementText("lblGoose_VLANActive");
				ttTooltip.SetToolTip(lblGoose_VLANActive, CXMLPrgDescription.GetElementToolTip("lblGoose_VLANActive"));
				lblGoose_OBLERIOEthernetPort.Text = CXMLPrgDescription.GetElementText("lblGoose_OBLERIOEthernetPort");
				ttTooltip.SetToolTip(lblGoose_OBLERIOEthernetPort, CXMLPrgDescription.GetElementToolTip("lblGoose_OBLERIOEthernetPort"));
				gpGoose_Publisher.Text = CXMLPrgDescription.GetElementText("gpGoose_Publisher");
				gpGoose_General.Text = CXMLPrgDescription.GetElementText("gpGoose_General");

				// gpGooseSubscriber
				gpGooseSubscriber.Text = CXMLPrgDescription.GetElementText("gpGooseSubscriber");
				lblGoose_VarName.Text = CXMLPrgDescription.GetElementText("lblGoose_VarName");
				ttTooltip.SetToolTip(lblGoose_VarName, CXMLPrgDescription.GetElementToolTip("lblGoose_VarName"));
				chbxGoose_VarAutoCreate.Text = CXMLPrgDescription.GetElementText("chbxGoose_VarAutoCreate");
				ttTooltip.SetToolTip(chbxGoose_VarAutoCreate, CXMLPrgDescription.GetElementToolTip("chbxGoose_VarAutoCreate"));
				lblGoose_PubSubs.Text = CXMLPrgDescription.GetElementText("lblGoose_PubSubs");
				ttTooltip.SetToolTip(lblGoose_PubSubs, CXMLPrgDescription.GetElementToolTip("lblGoose_PubSubs"));
				chbxGoose_Subscriber.Text = CXMLPrgDescription.GetElementText("chbxGoose_Subscriber");
				ttTooltip.SetToolTip(chbxGoose_Subscriber, CXMLPrgDescription.GetElementToolTip("chbxGoose_Subscriber"));
				chbxGoose_Publisher.Text = CXMLPrgDescription.GetElementText("chbxGoose_Publisher");
				ttTooltip.SetToolTip(chbxGoose_Publisher, CXMLPrgDescription.GetElementToolTip("chbxGoose_Publisher"));
			}

			/// <summary>
			/// Fires only when the user picks an item, not when GetGooseParameter sets the combo
			/// text.
			/// </summary>
			private void cbxGoose_DataSet_SelectionChangeCommitted(object sender, EventArgs e)
			{
				if (CGlobal.glGooseBlock.Count > 0)
				{
					CgooseBlock clsGooseBlock = null;
					// The variable box is emptied because the entry it belonged to is replaced by
					// the rebuild below.
					tbxGoose_VarName.Text = "";
					if (!(lbxGoose_List.SelectedIndex == -1) & CGlobal.glGooseBlock.Count > 0)
					{
						if (_iLastGooseListIx != -1)
						{
							// The target is the block shown in the fields, found through
							// _iLastGooseListIx.
							clsGooseBlock = CGlobal.glGooseBlock[_iLastGooseListIx];
						}
					}

					if (cbxGoose_DataSet.SelectedItem is object)
					{
						// Assigns the picked data set, then rebuilds and redisplays the entries,
						// keeping variable names whose reference names still exist.
						clsGooseBlock.sDataSet = cbxGoose_DataSet.SelectedItem.ToString();
						CreateSubscriberNameList(clsGooseBlock);
						Goose_ShowSubscriberNameList(clsGooseBlock);
					}
				}

				CGlobal.ProjectChanged = true;
			}
		}
	}
}
