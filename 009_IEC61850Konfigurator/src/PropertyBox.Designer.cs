namespace IEC61850Konfigurator
{
    partial class PropertyBox
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Visszailleszti a PropertyBox objektum designer által szerkeszthetõ részét.
        /// </summary>        
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tbxPB_Property_H1_V4 = new System.Windows.Forms.TextBox();
            this.tbxPB_Property_H1_V3 = new System.Windows.Forms.TextBox();
            this.tbxPB_Property_H1_V2 = new System.Windows.Forms.TextBox();
            this.lblPB_Properties = new System.Windows.Forms.Label();
            this.lblPB_Property_H1_V1 = new System.Windows.Forms.Label();
            this.lblPB_Property_H1_V2 = new System.Windows.Forms.Label();
            this.lblPB_Property_H1_V3 = new System.Windows.Forms.Label();
            this.lblPB_Property_H1_V4 = new System.Windows.Forms.Label();
            this.lblPB_Property_H2_V4 = new System.Windows.Forms.Label();
            this.lblPB_Property_H2_V3 = new System.Windows.Forms.Label();
            this.lblPB_Property_H2_V2 = new System.Windows.Forms.Label();
            this.lblPB_Property_H2_V1 = new System.Windows.Forms.Label();
            this.plTop = new System.Windows.Forms.Panel();
            this.lblPB_Property_H10_V1 = new System.Windows.Forms.Label();
            this.rbtnDupd = new System.Windows.Forms.RadioButton();
            this.rbtnQchg = new System.Windows.Forms.RadioButton();
            this.rbtnDchg = new System.Windows.Forms.RadioButton();
            this.rbtnNone = new System.Windows.Forms.RadioButton();
            this.lblPB_Property_H9_V1 = new System.Windows.Forms.Label();
            this.lblPB_Property_H8_V1 = new System.Windows.Forms.Label();
            this.lblPB_Property_H7_V1 = new System.Windows.Forms.Label();
            this.lblPB_Property_H6_V1 = new System.Windows.Forms.Label();
            this.lblPB_Property_H5_V1 = new System.Windows.Forms.Label();
            this.lblPB_Property_H4_V1 = new System.Windows.Forms.Label();
            this.lblPB_Property_H3_V1 = new System.Windows.Forms.Label();
            this.lblPB_Property_H9_V3 = new System.Windows.Forms.Label();
            this.lblPB_Property_H9_V4 = new System.Windows.Forms.Label();
            this.lblPB_Property_H8_V2 = new System.Windows.Forms.Label();
            this.lblPB_Property_H8_V3 = new System.Windows.Forms.Label();
            this.lblPB_Property_H8_V4 = new System.Windows.Forms.Label();
            this.lblPB_Property_H7_V2 = new System.Windows.Forms.Label();
            this.lblPB_Property_H7_V3 = new System.Windows.Forms.Label();
            this.lblPB_Property_H7_V4 = new System.Windows.Forms.Label();
            this.lblPB_Property_H6_V2 = new System.Windows.Forms.Label();
            this.lblPB_Property_H6_V3 = new System.Windows.Forms.Label();
            this.lblPB_Property_H6_V4 = new System.Windows.Forms.Label();
            this.lblPB_Property_H5_V2 = new System.Windows.Forms.Label();
            this.lblPB_Property_H5_V3 = new System.Windows.Forms.Label();
            this.lblPB_Property_H5_V4 = new System.Windows.Forms.Label();
            this.lblPB_Property_H4_V2 = new System.Windows.Forms.Label();
            this.lblPB_Property_H4_V3 = new System.Windows.Forms.Label();
            this.lblPB_Property_H4_V4 = new System.Windows.Forms.Label();
            this.lblPB_Property_H3_V2 = new System.Windows.Forms.Label();
            this.lblPB_Property_H3_V3 = new System.Windows.Forms.Label();
            this.lblPB_Property_H3_V4 = new System.Windows.Forms.Label();
            this.chbxPB_Property_H9_V4 = new System.Windows.Forms.CheckBox();
            this.chbxPB_Property_H9_V3 = new System.Windows.Forms.CheckBox();
            this.chbxPB_Property_H8_V4 = new System.Windows.Forms.CheckBox();
            this.chbxPB_Property_H8_V3 = new System.Windows.Forms.CheckBox();
            this.chbxPB_Property_H8_V2 = new System.Windows.Forms.CheckBox();
            this.chbxPB_Property_H7_V3 = new System.Windows.Forms.CheckBox();
            this.chbxPB_Property_H7_V2 = new System.Windows.Forms.CheckBox();
            this.chbxPB_Property_H6_V4 = new System.Windows.Forms.CheckBox();
            this.chbxPB_Property_H6_V3 = new System.Windows.Forms.CheckBox();
            this.chbxPB_Property_H6_V2 = new System.Windows.Forms.CheckBox();
            this.chbxPB_Property_H5_V4 = new System.Windows.Forms.CheckBox();
            this.chbxPB_Property_H5_V3 = new System.Windows.Forms.CheckBox();
            this.chbxPB_Property_H5_V2 = new System.Windows.Forms.CheckBox();
            this.chbxPB_Property_H4_V4 = new System.Windows.Forms.CheckBox();
            this.chbxPB_Property_H4_V3 = new System.Windows.Forms.CheckBox();
            this.chbxPB_Property_H4_V2 = new System.Windows.Forms.CheckBox();
            this.chbxPB_Property_H3_V4 = new System.Windows.Forms.CheckBox();
            this.chbxPB_Property_H3_V3 = new System.Windows.Forms.CheckBox();
            this.chbxPB_Property_H3_V2 = new System.Windows.Forms.CheckBox();
            this.chbxPB_Property_H2_V4 = new System.Windows.Forms.CheckBox();
            this.chbxPB_Property_H2_V3 = new System.Windows.Forms.CheckBox();
            this.chbxPB_Property_H2_V2 = new System.Windows.Forms.CheckBox();
            this.chbxPB_Property_H1_V4 = new System.Windows.Forms.CheckBox();
            this.chbxPB_Property_H1_V3 = new System.Windows.Forms.CheckBox();
            this.chbxPB_Property_H1_V2 = new System.Windows.Forms.CheckBox();
            this.cobxPB_Property_H7_V4 = new System.Windows.Forms.ComboBox();
            this.chbxPB_Property_H7_V4 = new System.Windows.Forms.CheckBox();
            this.cobxPB_Property_H9_V4 = new System.Windows.Forms.ComboBox();
            this.cobxPB_Property_H9_V3 = new System.Windows.Forms.ComboBox();
            this.cobxPB_Property_H8_V4 = new System.Windows.Forms.ComboBox();
            this.cobxPB_Property_H8_V3 = new System.Windows.Forms.ComboBox();
            this.cobxPB_Property_H8_V2 = new System.Windows.Forms.ComboBox();
            this.cobxPB_Property_H7_V3 = new System.Windows.Forms.ComboBox();
            this.cobxPB_Property_H7_V2 = new System.Windows.Forms.ComboBox();
            this.cobxPB_Property_H6_V4 = new System.Windows.Forms.ComboBox();
            this.cobxPB_Property_H6_V3 = new System.Windows.Forms.ComboBox();
            this.cobxPB_Property_H6_V2 = new System.Windows.Forms.ComboBox();
            this.cobxPB_Property_H5_V4 = new System.Windows.Forms.ComboBox();
            this.cobxPB_Property_H5_V3 = new System.Windows.Forms.ComboBox();
            this.cobxPB_Property_H5_V2 = new System.Windows.Forms.ComboBox();
            this.cobxPB_Property_H4_V4 = new System.Windows.Forms.ComboBox();
            this.cobxPB_Property_H4_V3 = new System.Windows.Forms.ComboBox();
            this.cobxPB_Property_H4_V2 = new System.Windows.Forms.ComboBox();
            this.cobxPB_Property_H3_V4 = new System.Windows.Forms.ComboBox();
            this.cobxPB_Property_H3_V3 = new System.Windows.Forms.ComboBox();
            this.cobxPB_Property_H3_V2 = new System.Windows.Forms.ComboBox();
            this.cobxPB_Property_H2_V4 = new System.Windows.Forms.ComboBox();
            this.cobxPB_Property_H2_V3 = new System.Windows.Forms.ComboBox();
            this.cobxPB_Property_H2_V2 = new System.Windows.Forms.ComboBox();
            this.cobxPB_Property_H1_V4 = new System.Windows.Forms.ComboBox();
            this.cobxPB_Property_H1_V3 = new System.Windows.Forms.ComboBox();
            this.cobxPB_Property_H1_V2 = new System.Windows.Forms.ComboBox();
            this.tbxPB_Property_H9_V3 = new System.Windows.Forms.TextBox();
            this.tbxPB_Property_H9_V4 = new System.Windows.Forms.TextBox();
            this.tbxPB_Property_H8_V2 = new System.Windows.Forms.TextBox();
            this.tbxPB_Property_H8_V3 = new System.Windows.Forms.TextBox();
            this.tbxPB_Property_H8_V4 = new System.Windows.Forms.TextBox();
            this.tbxPB_Property_H7_V2 = new System.Windows.Forms.TextBox();
            this.tbxPB_Property_H7_V3 = new System.Windows.Forms.TextBox();
            this.tbxPB_Property_H7_V4 = new System.Windows.Forms.TextBox();
            this.tbxPB_Property_H6_V2 = new System.Windows.Forms.TextBox();
            this.tbxPB_Property_H6_V3 = new System.Windows.Forms.TextBox();
            this.tbxPB_Property_H6_V4 = new System.Windows.Forms.TextBox();
            this.tbxPB_Property_H5_V2 = new System.Windows.Forms.TextBox();
            this.tbxPB_Property_H5_V3 = new System.Windows.Forms.TextBox();
            this.tbxPB_Property_H5_V4 = new System.Windows.Forms.TextBox();
            this.tbxPB_Property_H4_V2 = new System.Windows.Forms.TextBox();
            this.tbxPB_Property_H4_V3 = new System.Windows.Forms.TextBox();
            this.tbxPB_Property_H4_V4 = new System.Windows.Forms.TextBox();
            this.tbxPB_Property_H3_V2 = new System.Windows.Forms.TextBox();
            this.tbxPB_Property_H3_V3 = new System.Windows.Forms.TextBox();
            this.tbxPB_Property_H3_V4 = new System.Windows.Forms.TextBox();
            this.tbxPB_Property_H2_V2 = new System.Windows.Forms.TextBox();
            this.tbxPB_Property_H2_V3 = new System.Windows.Forms.TextBox();
            this.tbxPB_Property_H2_V4 = new System.Windows.Forms.TextBox();
            this.lblPB_Property_H9_V2 = new System.Windows.Forms.Label();
            this.chbxPB_Property_H9_V2 = new System.Windows.Forms.CheckBox();
            this.cobxPB_Property_H9_V2 = new System.Windows.Forms.ComboBox();
            this.tbxPB_Property_H9_V2 = new System.Windows.Forms.TextBox();
            this.lblPB_Property_H10_V2 = new System.Windows.Forms.Label();
            this.lblPB_Property_H10_V3 = new System.Windows.Forms.Label();
            this.lblPB_Property_H10_V4 = new System.Windows.Forms.Label();
            this.chbxPB_Property_H10_V4 = new System.Windows.Forms.CheckBox();
            this.chbxPB_Property_H10_V3 = new System.Windows.Forms.CheckBox();
            this.chbxPB_Property_H10_V2 = new System.Windows.Forms.CheckBox();
            this.cobxPB_Property_H10_V4 = new System.Windows.Forms.ComboBox();
            this.cobxPB_Property_H10_V3 = new System.Windows.Forms.ComboBox();
            this.cobxPB_Property_H10_V2 = new System.Windows.Forms.ComboBox();
            this.tbxPB_Property_H10_V2 = new System.Windows.Forms.TextBox();
            this.tbxPB_Property_H10_V3 = new System.Windows.Forms.TextBox();
            this.tbxPB_Property_H10_V4 = new System.Windows.Forms.TextBox();
            this.spDown = new System.Windows.Forms.Splitter();
            this.plBottom = new System.Windows.Forms.Panel();
            this.lblDescriptionHeader = new System.Windows.Forms.Label();
            this.lblDescription = new System.Windows.Forms.Label();
            this.ttTooltip = new System.Windows.Forms.ToolTip(this.components);
            this.epErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.plTop.SuspendLayout();
            this.plBottom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.epErrorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // tbxPB_Property_H1_V4
            // 
            this.tbxPB_Property_H1_V4.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbxPB_Property_H1_V4.Location = new System.Drawing.Point(385, 26);
            this.tbxPB_Property_H1_V4.Name = "tbxPB_Property_H1_V4";
            this.tbxPB_Property_H1_V4.Size = new System.Drawing.Size(113, 20);
            this.tbxPB_Property_H1_V4.TabIndex = 9;
            this.tbxPB_Property_H1_V4.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Event_TextboxKeyPress);
            this.tbxPB_Property_H1_V4.Leave += new System.EventHandler(this.Event_TextboxLeave);
            this.tbxPB_Property_H1_V4.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // tbxPB_Property_H1_V3
            // 
            this.tbxPB_Property_H1_V3.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbxPB_Property_H1_V3.Location = new System.Drawing.Point(266, 26);
            this.tbxPB_Property_H1_V3.Name = "tbxPB_Property_H1_V3";
            this.tbxPB_Property_H1_V3.Size = new System.Drawing.Size(113, 20);
            this.tbxPB_Property_H1_V3.TabIndex = 8;
            this.tbxPB_Property_H1_V3.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Event_TextboxKeyPress);
            this.tbxPB_Property_H1_V3.Leave += new System.EventHandler(this.Event_TextboxLeave);
            this.tbxPB_Property_H1_V3.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // tbxPB_Property_H1_V2
            // 
            this.tbxPB_Property_H1_V2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbxPB_Property_H1_V2.Location = new System.Drawing.Point(147, 26);
            this.tbxPB_Property_H1_V2.Name = "tbxPB_Property_H1_V2";
            this.tbxPB_Property_H1_V2.Size = new System.Drawing.Size(113, 20);
            this.tbxPB_Property_H1_V2.TabIndex = 7;
            this.tbxPB_Property_H1_V2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Event_TextboxKeyPress);
            this.tbxPB_Property_H1_V2.Leave += new System.EventHandler(this.Event_TextboxLeave);
            this.tbxPB_Property_H1_V2.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // lblPB_Properties
            // 
            this.lblPB_Properties.Location = new System.Drawing.Point(5, 1);
            this.lblPB_Properties.Name = "lblPB_Properties";
            this.lblPB_Properties.Size = new System.Drawing.Size(141, 19);
            this.lblPB_Properties.TabIndex = 6;
            this.lblPB_Properties.Text = "Properties:";
            this.lblPB_Properties.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblPB_Property_H1_V1
            // 
            this.lblPB_Property_H1_V1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPB_Property_H1_V1.Location = new System.Drawing.Point(8, 28);
            this.lblPB_Property_H1_V1.Name = "lblPB_Property_H1_V1";
            this.lblPB_Property_H1_V1.Size = new System.Drawing.Size(133, 16);
            this.lblPB_Property_H1_V1.TabIndex = 5;
            this.lblPB_Property_H1_V1.Text = "---------------------------";
            this.lblPB_Property_H1_V1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblPB_Property_H1_V1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // lblPB_Property_H1_V2
            // 
            this.lblPB_Property_H1_V2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPB_Property_H1_V2.Location = new System.Drawing.Point(144, 28);
            this.lblPB_Property_H1_V2.Name = "lblPB_Property_H1_V2";
            this.lblPB_Property_H1_V2.Size = new System.Drawing.Size(116, 16);
            this.lblPB_Property_H1_V2.TabIndex = 10;
            this.lblPB_Property_H1_V2.Text = "---------------------------";
            this.lblPB_Property_H1_V2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblPB_Property_H1_V2.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // lblPB_Property_H1_V3
            // 
            this.lblPB_Property_H1_V3.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPB_Property_H1_V3.Location = new System.Drawing.Point(263, 28);
            this.lblPB_Property_H1_V3.Name = "lblPB_Property_H1_V3";
            this.lblPB_Property_H1_V3.Size = new System.Drawing.Size(116, 16);
            this.lblPB_Property_H1_V3.TabIndex = 11;
            this.lblPB_Property_H1_V3.Text = "---------------------------";
            this.lblPB_Property_H1_V3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblPB_Property_H1_V3.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // lblPB_Property_H1_V4
            // 
            this.lblPB_Property_H1_V4.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPB_Property_H1_V4.Location = new System.Drawing.Point(382, 28);
            this.lblPB_Property_H1_V4.Name = "lblPB_Property_H1_V4";
            this.lblPB_Property_H1_V4.Size = new System.Drawing.Size(116, 16);
            this.lblPB_Property_H1_V4.TabIndex = 12;
            this.lblPB_Property_H1_V4.Text = "---------------------------";
            this.lblPB_Property_H1_V4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblPB_Property_H1_V4.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // lblPB_Property_H2_V4
            // 
            this.lblPB_Property_H2_V4.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPB_Property_H2_V4.Location = new System.Drawing.Point(382, 48);
            this.lblPB_Property_H2_V4.Name = "lblPB_Property_H2_V4";
            this.lblPB_Property_H2_V4.Size = new System.Drawing.Size(116, 16);
            this.lblPB_Property_H2_V4.TabIndex = 16;
            this.lblPB_Property_H2_V4.Text = "---------------------------";
            this.lblPB_Property_H2_V4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblPB_Property_H2_V4.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // lblPB_Property_H2_V3
            // 
            this.lblPB_Property_H2_V3.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPB_Property_H2_V3.Location = new System.Drawing.Point(263, 48);
            this.lblPB_Property_H2_V3.Name = "lblPB_Property_H2_V3";
            this.lblPB_Property_H2_V3.Size = new System.Drawing.Size(116, 16);
            this.lblPB_Property_H2_V3.TabIndex = 15;
            this.lblPB_Property_H2_V3.Text = "---------------------------";
            this.lblPB_Property_H2_V3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblPB_Property_H2_V3.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // lblPB_Property_H2_V2
            // 
            this.lblPB_Property_H2_V2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPB_Property_H2_V2.Location = new System.Drawing.Point(144, 48);
            this.lblPB_Property_H2_V2.Name = "lblPB_Property_H2_V2";
            this.lblPB_Property_H2_V2.Size = new System.Drawing.Size(116, 16);
            this.lblPB_Property_H2_V2.TabIndex = 14;
            this.lblPB_Property_H2_V2.Text = "---------------------------";
            this.lblPB_Property_H2_V2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblPB_Property_H2_V2.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // lblPB_Property_H2_V1
            // 
            this.lblPB_Property_H2_V1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPB_Property_H2_V1.Location = new System.Drawing.Point(8, 47);
            this.lblPB_Property_H2_V1.Name = "lblPB_Property_H2_V1";
            this.lblPB_Property_H2_V1.Size = new System.Drawing.Size(133, 16);
            this.lblPB_Property_H2_V1.TabIndex = 13;
            this.lblPB_Property_H2_V1.Text = "---------------------------";
            this.lblPB_Property_H2_V1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblPB_Property_H2_V1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // plTop
            // 
            this.plTop.AutoScroll = true;
            this.plTop.Controls.Add(this.lblPB_Property_H10_V1);
            this.plTop.Controls.Add(this.rbtnDupd);
            this.plTop.Controls.Add(this.rbtnQchg);
            this.plTop.Controls.Add(this.rbtnDchg);
            this.plTop.Controls.Add(this.rbtnNone);
            this.plTop.Controls.Add(this.lblPB_Properties);
            this.plTop.Controls.Add(this.lblPB_Property_H9_V1);
            this.plTop.Controls.Add(this.lblPB_Property_H8_V1);
            this.plTop.Controls.Add(this.lblPB_Property_H7_V1);
            this.plTop.Controls.Add(this.lblPB_Property_H6_V1);
            this.plTop.Controls.Add(this.lblPB_Property_H5_V1);
            this.plTop.Controls.Add(this.lblPB_Property_H4_V1);
            this.plTop.Controls.Add(this.lblPB_Property_H3_V1);
            this.plTop.Controls.Add(this.lblPB_Property_H1_V1);
            this.plTop.Controls.Add(this.lblPB_Property_H2_V1);
            this.plTop.Controls.Add(this.lblPB_Property_H9_V3);
            this.plTop.Controls.Add(this.lblPB_Property_H9_V4);
            this.plTop.Controls.Add(this.lblPB_Property_H8_V2);
            this.plTop.Controls.Add(this.lblPB_Property_H8_V3);
            this.plTop.Controls.Add(this.lblPB_Property_H8_V4);
            this.plTop.Controls.Add(this.lblPB_Property_H7_V2);
            this.plTop.Controls.Add(this.lblPB_Property_H7_V3);
            this.plTop.Controls.Add(this.lblPB_Property_H7_V4);
            this.plTop.Controls.Add(this.lblPB_Property_H6_V2);
            this.plTop.Controls.Add(this.lblPB_Property_H6_V3);
            this.plTop.Controls.Add(this.lblPB_Property_H6_V4);
            this.plTop.Controls.Add(this.lblPB_Property_H5_V2);
            this.plTop.Controls.Add(this.lblPB_Property_H5_V3);
            this.plTop.Controls.Add(this.lblPB_Property_H5_V4);
            this.plTop.Controls.Add(this.lblPB_Property_H4_V2);
            this.plTop.Controls.Add(this.lblPB_Property_H4_V3);
            this.plTop.Controls.Add(this.lblPB_Property_H4_V4);
            this.plTop.Controls.Add(this.lblPB_Property_H3_V2);
            this.plTop.Controls.Add(this.lblPB_Property_H3_V3);
            this.plTop.Controls.Add(this.lblPB_Property_H3_V4);
            this.plTop.Controls.Add(this.lblPB_Property_H1_V2);
            this.plTop.Controls.Add(this.lblPB_Property_H1_V3);
            this.plTop.Controls.Add(this.lblPB_Property_H1_V4);
            this.plTop.Controls.Add(this.lblPB_Property_H2_V2);
            this.plTop.Controls.Add(this.lblPB_Property_H2_V3);
            this.plTop.Controls.Add(this.lblPB_Property_H2_V4);
            this.plTop.Controls.Add(this.chbxPB_Property_H9_V4);
            this.plTop.Controls.Add(this.chbxPB_Property_H9_V3);
            this.plTop.Controls.Add(this.chbxPB_Property_H8_V4);
            this.plTop.Controls.Add(this.chbxPB_Property_H8_V3);
            this.plTop.Controls.Add(this.chbxPB_Property_H8_V2);
            this.plTop.Controls.Add(this.chbxPB_Property_H7_V3);
            this.plTop.Controls.Add(this.chbxPB_Property_H7_V2);
            this.plTop.Controls.Add(this.chbxPB_Property_H6_V4);
            this.plTop.Controls.Add(this.chbxPB_Property_H6_V3);
            this.plTop.Controls.Add(this.chbxPB_Property_H6_V2);
            this.plTop.Controls.Add(this.chbxPB_Property_H5_V4);
            this.plTop.Controls.Add(this.chbxPB_Property_H5_V3);
            this.plTop.Controls.Add(this.chbxPB_Property_H5_V2);
            this.plTop.Controls.Add(this.chbxPB_Property_H4_V4);
            this.plTop.Controls.Add(this.chbxPB_Property_H4_V3);
            this.plTop.Controls.Add(this.chbxPB_Property_H4_V2);
            this.plTop.Controls.Add(this.chbxPB_Property_H3_V4);
            this.plTop.Controls.Add(this.chbxPB_Property_H3_V3);
            this.plTop.Controls.Add(this.chbxPB_Property_H3_V2);
            this.plTop.Controls.Add(this.chbxPB_Property_H2_V4);
            this.plTop.Controls.Add(this.chbxPB_Property_H2_V3);
            this.plTop.Controls.Add(this.chbxPB_Property_H2_V2);
            this.plTop.Controls.Add(this.chbxPB_Property_H1_V4);
            this.plTop.Controls.Add(this.chbxPB_Property_H1_V3);
            this.plTop.Controls.Add(this.chbxPB_Property_H1_V2);
            this.plTop.Controls.Add(this.cobxPB_Property_H7_V4);
            this.plTop.Controls.Add(this.chbxPB_Property_H7_V4);
            this.plTop.Controls.Add(this.cobxPB_Property_H9_V4);
            this.plTop.Controls.Add(this.cobxPB_Property_H9_V3);
            this.plTop.Controls.Add(this.cobxPB_Property_H8_V4);
            this.plTop.Controls.Add(this.cobxPB_Property_H8_V3);
            this.plTop.Controls.Add(this.cobxPB_Property_H8_V2);
            this.plTop.Controls.Add(this.cobxPB_Property_H7_V3);
            this.plTop.Controls.Add(this.cobxPB_Property_H7_V2);
            this.plTop.Controls.Add(this.cobxPB_Property_H6_V4);
            this.plTop.Controls.Add(this.cobxPB_Property_H6_V3);
            this.plTop.Controls.Add(this.cobxPB_Property_H6_V2);
            this.plTop.Controls.Add(this.cobxPB_Property_H5_V4);
            this.plTop.Controls.Add(this.cobxPB_Property_H5_V3);
            this.plTop.Controls.Add(this.cobxPB_Property_H5_V2);
            this.plTop.Controls.Add(this.cobxPB_Property_H4_V4);
            this.plTop.Controls.Add(this.cobxPB_Property_H4_V3);
            this.plTop.Controls.Add(this.cobxPB_Property_H4_V2);
            this.plTop.Controls.Add(this.cobxPB_Property_H3_V4);
            this.plTop.Controls.Add(this.cobxPB_Property_H3_V3);
            this.plTop.Controls.Add(this.cobxPB_Property_H3_V2);
            this.plTop.Controls.Add(this.cobxPB_Property_H2_V4);
            this.plTop.Controls.Add(this.cobxPB_Property_H2_V3);
            this.plTop.Controls.Add(this.cobxPB_Property_H2_V2);
            this.plTop.Controls.Add(this.cobxPB_Property_H1_V4);
            this.plTop.Controls.Add(this.cobxPB_Property_H1_V3);
            this.plTop.Controls.Add(this.cobxPB_Property_H1_V2);
            this.plTop.Controls.Add(this.tbxPB_Property_H9_V3);
            this.plTop.Controls.Add(this.tbxPB_Property_H9_V4);
            this.plTop.Controls.Add(this.tbxPB_Property_H8_V2);
            this.plTop.Controls.Add(this.tbxPB_Property_H8_V3);
            this.plTop.Controls.Add(this.tbxPB_Property_H8_V4);
            this.plTop.Controls.Add(this.tbxPB_Property_H7_V2);
            this.plTop.Controls.Add(this.tbxPB_Property_H7_V3);
            this.plTop.Controls.Add(this.tbxPB_Property_H7_V4);
            this.plTop.Controls.Add(this.tbxPB_Property_H6_V2);
            this.plTop.Controls.Add(this.tbxPB_Property_H6_V3);
            this.plTop.Controls.Add(this.tbxPB_Property_H6_V4);
            this.plTop.Controls.Add(this.tbxPB_Property_H5_V2);
            this.plTop.Controls.Add(this.tbxPB_Property_H5_V3);
            this.plTop.Controls.Add(this.tbxPB_Property_H5_V4);
            this.plTop.Controls.Add(this.tbxPB_Property_H4_V2);
            this.plTop.Controls.Add(this.tbxPB_Property_H4_V3);
            this.plTop.Controls.Add(this.tbxPB_Property_H4_V4);
            this.plTop.Controls.Add(this.tbxPB_Property_H3_V2);
            this.plTop.Controls.Add(this.tbxPB_Property_H3_V3);
            this.plTop.Controls.Add(this.tbxPB_Property_H3_V4);
            this.plTop.Controls.Add(this.tbxPB_Property_H2_V2);
            this.plTop.Controls.Add(this.tbxPB_Property_H2_V3);
            this.plTop.Controls.Add(this.tbxPB_Property_H2_V4);
            this.plTop.Controls.Add(this.tbxPB_Property_H1_V2);
            this.plTop.Controls.Add(this.tbxPB_Property_H1_V3);
            this.plTop.Controls.Add(this.tbxPB_Property_H1_V4);
            this.plTop.Controls.Add(this.lblPB_Property_H9_V2);
            this.plTop.Controls.Add(this.chbxPB_Property_H9_V2);
            this.plTop.Controls.Add(this.cobxPB_Property_H9_V2);
            this.plTop.Controls.Add(this.tbxPB_Property_H9_V2);
            this.plTop.Controls.Add(this.lblPB_Property_H10_V2);
            this.plTop.Controls.Add(this.lblPB_Property_H10_V3);
            this.plTop.Controls.Add(this.lblPB_Property_H10_V4);
            this.plTop.Controls.Add(this.chbxPB_Property_H10_V4);
            this.plTop.Controls.Add(this.chbxPB_Property_H10_V3);
            this.plTop.Controls.Add(this.chbxPB_Property_H10_V2);
            this.plTop.Controls.Add(this.cobxPB_Property_H10_V4);
            this.plTop.Controls.Add(this.cobxPB_Property_H10_V3);
            this.plTop.Controls.Add(this.cobxPB_Property_H10_V2);
            this.plTop.Controls.Add(this.tbxPB_Property_H10_V2);
            this.plTop.Controls.Add(this.tbxPB_Property_H10_V3);
            this.plTop.Controls.Add(this.tbxPB_Property_H10_V4);
            this.plTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.plTop.Location = new System.Drawing.Point(0, 0);
            this.plTop.Name = "plTop";
            this.plTop.Size = new System.Drawing.Size(504, 231);
            this.plTop.TabIndex = 77;
            // 
            // lblPB_Property_H10_V1
            // 
            this.lblPB_Property_H10_V1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPB_Property_H10_V1.Location = new System.Drawing.Point(8, 206);
            this.lblPB_Property_H10_V1.Name = "lblPB_Property_H10_V1";
            this.lblPB_Property_H10_V1.Size = new System.Drawing.Size(133, 16);
            this.lblPB_Property_H10_V1.TabIndex = 193;
            this.lblPB_Property_H10_V1.Text = "---------------------------";
            this.lblPB_Property_H10_V1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblPB_Property_H10_V1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // rbtnDupd
            // 
            this.rbtnDupd.Location = new System.Drawing.Point(321, 105);
            this.rbtnDupd.Name = "rbtnDupd";
            this.rbtnDupd.Size = new System.Drawing.Size(54, 18);
            this.rbtnDupd.TabIndex = 192;
            this.rbtnDupd.Text = "dupd";
            this.rbtnDupd.UseVisualStyleBackColor = true;
            this.rbtnDupd.Click += new System.EventHandler(this.rbtn_Click);
            this.rbtnDupd.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // rbtnQchg
            // 
            this.rbtnQchg.Location = new System.Drawing.Point(261, 105);
            this.rbtnQchg.Name = "rbtnQchg";
            this.rbtnQchg.Size = new System.Drawing.Size(54, 18);
            this.rbtnQchg.TabIndex = 191;
            this.rbtnQchg.Text = "qchg";
            this.rbtnQchg.UseVisualStyleBackColor = true;
            this.rbtnQchg.Click += new System.EventHandler(this.rbtn_Click);
            this.rbtnQchg.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // rbtnDchg
            // 
            this.rbtnDchg.Location = new System.Drawing.Point(204, 106);
            this.rbtnDchg.Name = "rbtnDchg";
            this.rbtnDchg.Size = new System.Drawing.Size(50, 18);
            this.rbtnDchg.TabIndex = 190;
            this.rbtnDchg.Text = "dchg";
            this.rbtnDchg.UseVisualStyleBackColor = true;
            this.rbtnDchg.Click += new System.EventHandler(this.rbtn_Click);
            this.rbtnDchg.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // rbtnNone
            // 
            this.rbtnNone.Checked = true;
            this.rbtnNone.Location = new System.Drawing.Point(146, 106);
            this.rbtnNone.Name = "rbtnNone";
            this.rbtnNone.Size = new System.Drawing.Size(52, 18);
            this.rbtnNone.TabIndex = 189;
            this.rbtnNone.TabStop = true;
            this.rbtnNone.Text = "None";
            this.rbtnNone.UseVisualStyleBackColor = true;
            this.rbtnNone.Click += new System.EventHandler(this.rbtn_Click);
            this.rbtnNone.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // lblPB_Property_H9_V1
            // 
            this.lblPB_Property_H9_V1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPB_Property_H9_V1.Location = new System.Drawing.Point(8, 186);
            this.lblPB_Property_H9_V1.Name = "lblPB_Property_H9_V1";
            this.lblPB_Property_H9_V1.Size = new System.Drawing.Size(133, 16);
            this.lblPB_Property_H9_V1.TabIndex = 57;
            this.lblPB_Property_H9_V1.Text = "---------------------------";
            this.lblPB_Property_H9_V1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblPB_Property_H9_V1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // lblPB_Property_H8_V1
            // 
            this.lblPB_Property_H8_V1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPB_Property_H8_V1.Location = new System.Drawing.Point(8, 166);
            this.lblPB_Property_H8_V1.Name = "lblPB_Property_H8_V1";
            this.lblPB_Property_H8_V1.Size = new System.Drawing.Size(133, 16);
            this.lblPB_Property_H8_V1.TabIndex = 53;
            this.lblPB_Property_H8_V1.Text = "---------------------------";
            this.lblPB_Property_H8_V1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblPB_Property_H8_V1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // lblPB_Property_H7_V1
            // 
            this.lblPB_Property_H7_V1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPB_Property_H7_V1.Location = new System.Drawing.Point(8, 146);
            this.lblPB_Property_H7_V1.Name = "lblPB_Property_H7_V1";
            this.lblPB_Property_H7_V1.Size = new System.Drawing.Size(133, 16);
            this.lblPB_Property_H7_V1.TabIndex = 49;
            this.lblPB_Property_H7_V1.Text = "---------------------------";
            this.lblPB_Property_H7_V1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblPB_Property_H7_V1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // lblPB_Property_H6_V1
            // 
            this.lblPB_Property_H6_V1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPB_Property_H6_V1.Location = new System.Drawing.Point(8, 126);
            this.lblPB_Property_H6_V1.Name = "lblPB_Property_H6_V1";
            this.lblPB_Property_H6_V1.Size = new System.Drawing.Size(133, 16);
            this.lblPB_Property_H6_V1.TabIndex = 45;
            this.lblPB_Property_H6_V1.Text = "---------------------------";
            this.lblPB_Property_H6_V1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblPB_Property_H6_V1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // lblPB_Property_H5_V1
            // 
            this.lblPB_Property_H5_V1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPB_Property_H5_V1.Location = new System.Drawing.Point(8, 106);
            this.lblPB_Property_H5_V1.Name = "lblPB_Property_H5_V1";
            this.lblPB_Property_H5_V1.Size = new System.Drawing.Size(133, 16);
            this.lblPB_Property_H5_V1.TabIndex = 41;
            this.lblPB_Property_H5_V1.Text = "---------------------------";
            this.lblPB_Property_H5_V1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblPB_Property_H5_V1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // lblPB_Property_H4_V1
            // 
            this.lblPB_Property_H4_V1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPB_Property_H4_V1.Location = new System.Drawing.Point(8, 86);
            this.lblPB_Property_H4_V1.Name = "lblPB_Property_H4_V1";
            this.lblPB_Property_H4_V1.Size = new System.Drawing.Size(133, 16);
            this.lblPB_Property_H4_V1.TabIndex = 37;
            this.lblPB_Property_H4_V1.Text = "---------------------------";
            this.lblPB_Property_H4_V1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblPB_Property_H4_V1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // lblPB_Property_H3_V1
            // 
            this.lblPB_Property_H3_V1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPB_Property_H3_V1.Location = new System.Drawing.Point(8, 66);
            this.lblPB_Property_H3_V1.Name = "lblPB_Property_H3_V1";
            this.lblPB_Property_H3_V1.Size = new System.Drawing.Size(133, 16);
            this.lblPB_Property_H3_V1.TabIndex = 33;
            this.lblPB_Property_H3_V1.Text = "---------------------------";
            this.lblPB_Property_H3_V1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblPB_Property_H3_V1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // lblPB_Property_H9_V3
            // 
            this.lblPB_Property_H9_V3.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPB_Property_H9_V3.Location = new System.Drawing.Point(263, 186);
            this.lblPB_Property_H9_V3.Name = "lblPB_Property_H9_V3";
            this.lblPB_Property_H9_V3.Size = new System.Drawing.Size(116, 16);
            this.lblPB_Property_H9_V3.TabIndex = 59;
            this.lblPB_Property_H9_V3.Text = "---------------------------";
            this.lblPB_Property_H9_V3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblPB_Property_H9_V3.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // lblPB_Property_H9_V4
            // 
            this.lblPB_Property_H9_V4.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPB_Property_H9_V4.Location = new System.Drawing.Point(382, 186);
            this.lblPB_Property_H9_V4.Name = "lblPB_Property_H9_V4";
            this.lblPB_Property_H9_V4.Size = new System.Drawing.Size(116, 16);
            this.lblPB_Property_H9_V4.TabIndex = 60;
            this.lblPB_Property_H9_V4.Text = "---------------------------";
            this.lblPB_Property_H9_V4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblPB_Property_H9_V4.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // lblPB_Property_H8_V2
            // 
            this.lblPB_Property_H8_V2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPB_Property_H8_V2.Location = new System.Drawing.Point(144, 166);
            this.lblPB_Property_H8_V2.Name = "lblPB_Property_H8_V2";
            this.lblPB_Property_H8_V2.Size = new System.Drawing.Size(116, 16);
            this.lblPB_Property_H8_V2.TabIndex = 54;
            this.lblPB_Property_H8_V2.Text = "---------------------------";
            this.lblPB_Property_H8_V2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblPB_Property_H8_V2.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // lblPB_Property_H8_V3
            // 
            this.lblPB_Property_H8_V3.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPB_Property_H8_V3.Location = new System.Drawing.Point(263, 166);
            this.lblPB_Property_H8_V3.Name = "lblPB_Property_H8_V3";
            this.lblPB_Property_H8_V3.Size = new System.Drawing.Size(116, 16);
            this.lblPB_Property_H8_V3.TabIndex = 55;
            this.lblPB_Property_H8_V3.Text = "---------------------------";
            this.lblPB_Property_H8_V3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblPB_Property_H8_V3.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // lblPB_Property_H8_V4
            // 
            this.lblPB_Property_H8_V4.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPB_Property_H8_V4.Location = new System.Drawing.Point(382, 166);
            this.lblPB_Property_H8_V4.Name = "lblPB_Property_H8_V4";
            this.lblPB_Property_H8_V4.Size = new System.Drawing.Size(116, 16);
            this.lblPB_Property_H8_V4.TabIndex = 56;
            this.lblPB_Property_H8_V4.Text = "---------------------------";
            this.lblPB_Property_H8_V4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblPB_Property_H8_V4.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // lblPB_Property_H7_V2
            // 
            this.lblPB_Property_H7_V2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPB_Property_H7_V2.Location = new System.Drawing.Point(144, 146);
            this.lblPB_Property_H7_V2.Name = "lblPB_Property_H7_V2";
            this.lblPB_Property_H7_V2.Size = new System.Drawing.Size(116, 16);
            this.lblPB_Property_H7_V2.TabIndex = 50;
            this.lblPB_Property_H7_V2.Text = "---------------------------";
            this.lblPB_Property_H7_V2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblPB_Property_H7_V2.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // lblPB_Property_H7_V3
            // 
            this.lblPB_Property_H7_V3.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPB_Property_H7_V3.Location = new System.Drawing.Point(263, 146);
            this.lblPB_Property_H7_V3.Name = "lblPB_Property_H7_V3";
            this.lblPB_Property_H7_V3.Size = new System.Drawing.Size(116, 16);
            this.lblPB_Property_H7_V3.TabIndex = 51;
            this.lblPB_Property_H7_V3.Text = "---------------------------";
            this.lblPB_Property_H7_V3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblPB_Property_H7_V3.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // lblPB_Property_H7_V4
            // 
            this.lblPB_Property_H7_V4.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPB_Property_H7_V4.Location = new System.Drawing.Point(382, 146);
            this.lblPB_Property_H7_V4.Name = "lblPB_Property_H7_V4";
            this.lblPB_Property_H7_V4.Size = new System.Drawing.Size(116, 16);
            this.lblPB_Property_H7_V4.TabIndex = 52;
            this.lblPB_Property_H7_V4.Text = "---------------------------";
            this.lblPB_Property_H7_V4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblPB_Property_H7_V4.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // lblPB_Property_H6_V2
            // 
            this.lblPB_Property_H6_V2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPB_Property_H6_V2.Location = new System.Drawing.Point(144, 126);
            this.lblPB_Property_H6_V2.Name = "lblPB_Property_H6_V2";
            this.lblPB_Property_H6_V2.Size = new System.Drawing.Size(116, 16);
            this.lblPB_Property_H6_V2.TabIndex = 46;
            this.lblPB_Property_H6_V2.Text = "---------------------------";
            this.lblPB_Property_H6_V2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblPB_Property_H6_V2.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // lblPB_Property_H6_V3
            // 
            this.lblPB_Property_H6_V3.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPB_Property_H6_V3.Location = new System.Drawing.Point(263, 126);
            this.lblPB_Property_H6_V3.Name = "lblPB_Property_H6_V3";
            this.lblPB_Property_H6_V3.Size = new System.Drawing.Size(116, 16);
            this.lblPB_Property_H6_V3.TabIndex = 47;
            this.lblPB_Property_H6_V3.Text = "---------------------------";
            this.lblPB_Property_H6_V3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblPB_Property_H6_V3.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // lblPB_Property_H6_V4
            // 
            this.lblPB_Property_H6_V4.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPB_Property_H6_V4.Location = new System.Drawing.Point(382, 126);
            this.lblPB_Property_H6_V4.Name = "lblPB_Property_H6_V4";
            this.lblPB_Property_H6_V4.Size = new System.Drawing.Size(116, 16);
            this.lblPB_Property_H6_V4.TabIndex = 48;
            this.lblPB_Property_H6_V4.Text = "---------------------------";
            this.lblPB_Property_H6_V4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblPB_Property_H6_V4.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // lblPB_Property_H5_V2
            // 
            this.lblPB_Property_H5_V2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPB_Property_H5_V2.Location = new System.Drawing.Point(144, 106);
            this.lblPB_Property_H5_V2.Name = "lblPB_Property_H5_V2";
            this.lblPB_Property_H5_V2.Size = new System.Drawing.Size(116, 16);
            this.lblPB_Property_H5_V2.TabIndex = 42;
            this.lblPB_Property_H5_V2.Text = "---------------------------";
            this.lblPB_Property_H5_V2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblPB_Property_H5_V2.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // lblPB_Property_H5_V3
            // 
            this.lblPB_Property_H5_V3.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPB_Property_H5_V3.Location = new System.Drawing.Point(263, 106);
            this.lblPB_Property_H5_V3.Name = "lblPB_Property_H5_V3";
            this.lblPB_Property_H5_V3.Size = new System.Drawing.Size(116, 16);
            this.lblPB_Property_H5_V3.TabIndex = 43;
            this.lblPB_Property_H5_V3.Text = "---------------------------";
            this.lblPB_Property_H5_V3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblPB_Property_H5_V3.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // lblPB_Property_H5_V4
            // 
            this.lblPB_Property_H5_V4.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPB_Property_H5_V4.Location = new System.Drawing.Point(382, 106);
            this.lblPB_Property_H5_V4.Name = "lblPB_Property_H5_V4";
            this.lblPB_Property_H5_V4.Size = new System.Drawing.Size(116, 16);
            this.lblPB_Property_H5_V4.TabIndex = 44;
            this.lblPB_Property_H5_V4.Text = "---------------------------";
            this.lblPB_Property_H5_V4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblPB_Property_H5_V4.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // lblPB_Property_H4_V2
            // 
            this.lblPB_Property_H4_V2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPB_Property_H4_V2.Location = new System.Drawing.Point(144, 86);
            this.lblPB_Property_H4_V2.Name = "lblPB_Property_H4_V2";
            this.lblPB_Property_H4_V2.Size = new System.Drawing.Size(116, 16);
            this.lblPB_Property_H4_V2.TabIndex = 38;
            this.lblPB_Property_H4_V2.Text = "---------------------------";
            this.lblPB_Property_H4_V2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblPB_Property_H4_V2.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // lblPB_Property_H4_V3
            // 
            this.lblPB_Property_H4_V3.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPB_Property_H4_V3.Location = new System.Drawing.Point(263, 86);
            this.lblPB_Property_H4_V3.Name = "lblPB_Property_H4_V3";
            this.lblPB_Property_H4_V3.Size = new System.Drawing.Size(116, 16);
            this.lblPB_Property_H4_V3.TabIndex = 39;
            this.lblPB_Property_H4_V3.Text = "---------------------------";
            this.lblPB_Property_H4_V3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblPB_Property_H4_V3.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // lblPB_Property_H4_V4
            // 
            this.lblPB_Property_H4_V4.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPB_Property_H4_V4.Location = new System.Drawing.Point(382, 86);
            this.lblPB_Property_H4_V4.Name = "lblPB_Property_H4_V4";
            this.lblPB_Property_H4_V4.Size = new System.Drawing.Size(116, 16);
            this.lblPB_Property_H4_V4.TabIndex = 40;
            this.lblPB_Property_H4_V4.Text = "---------------------------";
            this.lblPB_Property_H4_V4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblPB_Property_H4_V4.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // lblPB_Property_H3_V2
            // 
            this.lblPB_Property_H3_V2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPB_Property_H3_V2.Location = new System.Drawing.Point(144, 66);
            this.lblPB_Property_H3_V2.Name = "lblPB_Property_H3_V2";
            this.lblPB_Property_H3_V2.Size = new System.Drawing.Size(116, 16);
            this.lblPB_Property_H3_V2.TabIndex = 34;
            this.lblPB_Property_H3_V2.Text = "---------------------------";
            this.lblPB_Property_H3_V2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblPB_Property_H3_V2.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // lblPB_Property_H3_V3
            // 
            this.lblPB_Property_H3_V3.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPB_Property_H3_V3.Location = new System.Drawing.Point(263, 66);
            this.lblPB_Property_H3_V3.Name = "lblPB_Property_H3_V3";
            this.lblPB_Property_H3_V3.Size = new System.Drawing.Size(116, 16);
            this.lblPB_Property_H3_V3.TabIndex = 35;
            this.lblPB_Property_H3_V3.Text = "---------------------------";
            this.lblPB_Property_H3_V3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblPB_Property_H3_V3.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // lblPB_Property_H3_V4
            // 
            this.lblPB_Property_H3_V4.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPB_Property_H3_V4.Location = new System.Drawing.Point(382, 66);
            this.lblPB_Property_H3_V4.Name = "lblPB_Property_H3_V4";
            this.lblPB_Property_H3_V4.Size = new System.Drawing.Size(116, 16);
            this.lblPB_Property_H3_V4.TabIndex = 36;
            this.lblPB_Property_H3_V4.Text = "---------------------------";
            this.lblPB_Property_H3_V4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblPB_Property_H3_V4.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // chbxPB_Property_H9_V4
            // 
            this.chbxPB_Property_H9_V4.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chbxPB_Property_H9_V4.Location = new System.Drawing.Point(385, 188);
            this.chbxPB_Property_H9_V4.Name = "chbxPB_Property_H9_V4";
            this.chbxPB_Property_H9_V4.Size = new System.Drawing.Size(113, 14);
            this.chbxPB_Property_H9_V4.TabIndex = 188;
            this.chbxPB_Property_H9_V4.UseVisualStyleBackColor = true;
            this.chbxPB_Property_H9_V4.CheckedChanged += new System.EventHandler(this.Event_CheckboxChecked);
            this.chbxPB_Property_H9_V4.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // chbxPB_Property_H9_V3
            // 
            this.chbxPB_Property_H9_V3.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chbxPB_Property_H9_V3.Location = new System.Drawing.Point(266, 188);
            this.chbxPB_Property_H9_V3.Name = "chbxPB_Property_H9_V3";
            this.chbxPB_Property_H9_V3.Size = new System.Drawing.Size(113, 14);
            this.chbxPB_Property_H9_V3.TabIndex = 187;
            this.chbxPB_Property_H9_V3.UseVisualStyleBackColor = true;
            this.chbxPB_Property_H9_V3.CheckedChanged += new System.EventHandler(this.Event_CheckboxChecked);
            this.chbxPB_Property_H9_V3.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // chbxPB_Property_H8_V4
            // 
            this.chbxPB_Property_H8_V4.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chbxPB_Property_H8_V4.Location = new System.Drawing.Point(385, 168);
            this.chbxPB_Property_H8_V4.Name = "chbxPB_Property_H8_V4";
            this.chbxPB_Property_H8_V4.Size = new System.Drawing.Size(113, 14);
            this.chbxPB_Property_H8_V4.TabIndex = 185;
            this.chbxPB_Property_H8_V4.UseVisualStyleBackColor = true;
            this.chbxPB_Property_H8_V4.CheckedChanged += new System.EventHandler(this.Event_CheckboxChecked);
            this.chbxPB_Property_H8_V4.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // chbxPB_Property_H8_V3
            // 
            this.chbxPB_Property_H8_V3.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chbxPB_Property_H8_V3.Location = new System.Drawing.Point(266, 168);
            this.chbxPB_Property_H8_V3.Name = "chbxPB_Property_H8_V3";
            this.chbxPB_Property_H8_V3.Size = new System.Drawing.Size(113, 14);
            this.chbxPB_Property_H8_V3.TabIndex = 184;
            this.chbxPB_Property_H8_V3.UseVisualStyleBackColor = true;
            this.chbxPB_Property_H8_V3.CheckedChanged += new System.EventHandler(this.Event_CheckboxChecked);
            this.chbxPB_Property_H8_V3.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // chbxPB_Property_H8_V2
            // 
            this.chbxPB_Property_H8_V2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chbxPB_Property_H8_V2.Location = new System.Drawing.Point(147, 168);
            this.chbxPB_Property_H8_V2.Name = "chbxPB_Property_H8_V2";
            this.chbxPB_Property_H8_V2.Size = new System.Drawing.Size(113, 14);
            this.chbxPB_Property_H8_V2.TabIndex = 183;
            this.chbxPB_Property_H8_V2.UseVisualStyleBackColor = true;
            this.chbxPB_Property_H8_V2.CheckedChanged += new System.EventHandler(this.Event_CheckboxChecked);
            this.chbxPB_Property_H8_V2.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // chbxPB_Property_H7_V3
            // 
            this.chbxPB_Property_H7_V3.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chbxPB_Property_H7_V3.Location = new System.Drawing.Point(266, 148);
            this.chbxPB_Property_H7_V3.Name = "chbxPB_Property_H7_V3";
            this.chbxPB_Property_H7_V3.Size = new System.Drawing.Size(113, 14);
            this.chbxPB_Property_H7_V3.TabIndex = 181;
            this.chbxPB_Property_H7_V3.UseVisualStyleBackColor = true;
            this.chbxPB_Property_H7_V3.CheckedChanged += new System.EventHandler(this.Event_CheckboxChecked);
            this.chbxPB_Property_H7_V3.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // chbxPB_Property_H7_V2
            // 
            this.chbxPB_Property_H7_V2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chbxPB_Property_H7_V2.Location = new System.Drawing.Point(147, 148);
            this.chbxPB_Property_H7_V2.Name = "chbxPB_Property_H7_V2";
            this.chbxPB_Property_H7_V2.Size = new System.Drawing.Size(113, 14);
            this.chbxPB_Property_H7_V2.TabIndex = 180;
            this.chbxPB_Property_H7_V2.UseVisualStyleBackColor = true;
            this.chbxPB_Property_H7_V2.CheckedChanged += new System.EventHandler(this.Event_CheckboxChecked);
            this.chbxPB_Property_H7_V2.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // chbxPB_Property_H6_V4
            // 
            this.chbxPB_Property_H6_V4.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chbxPB_Property_H6_V4.Location = new System.Drawing.Point(385, 128);
            this.chbxPB_Property_H6_V4.Name = "chbxPB_Property_H6_V4";
            this.chbxPB_Property_H6_V4.Size = new System.Drawing.Size(113, 14);
            this.chbxPB_Property_H6_V4.TabIndex = 179;
            this.chbxPB_Property_H6_V4.UseVisualStyleBackColor = true;
            this.chbxPB_Property_H6_V4.CheckedChanged += new System.EventHandler(this.Event_CheckboxChecked);
            this.chbxPB_Property_H6_V4.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // chbxPB_Property_H6_V3
            // 
            this.chbxPB_Property_H6_V3.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chbxPB_Property_H6_V3.Location = new System.Drawing.Point(266, 128);
            this.chbxPB_Property_H6_V3.Name = "chbxPB_Property_H6_V3";
            this.chbxPB_Property_H6_V3.Size = new System.Drawing.Size(113, 14);
            this.chbxPB_Property_H6_V3.TabIndex = 178;
            this.chbxPB_Property_H6_V3.UseVisualStyleBackColor = true;
            this.chbxPB_Property_H6_V3.CheckedChanged += new System.EventHandler(this.Event_CheckboxChecked);
            this.chbxPB_Property_H6_V3.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // chbxPB_Property_H6_V2
            // 
            this.chbxPB_Property_H6_V2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chbxPB_Property_H6_V2.Location = new System.Drawing.Point(147, 128);
            this.chbxPB_Property_H6_V2.Name = "chbxPB_Property_H6_V2";
            this.chbxPB_Property_H6_V2.Size = new System.Drawing.Size(113, 14);
            this.chbxPB_Property_H6_V2.TabIndex = 177;
            this.chbxPB_Property_H6_V2.UseVisualStyleBackColor = true;
            this.chbxPB_Property_H6_V2.CheckedChanged += new System.EventHandler(this.Event_CheckboxChecked);
            this.chbxPB_Property_H6_V2.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // chbxPB_Property_H5_V4
            // 
            this.chbxPB_Property_H5_V4.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chbxPB_Property_H5_V4.Location = new System.Drawing.Point(385, 108);
            this.chbxPB_Property_H5_V4.Name = "chbxPB_Property_H5_V4";
            this.chbxPB_Property_H5_V4.Size = new System.Drawing.Size(113, 14);
            this.chbxPB_Property_H5_V4.TabIndex = 176;
            this.chbxPB_Property_H5_V4.UseVisualStyleBackColor = true;
            this.chbxPB_Property_H5_V4.CheckedChanged += new System.EventHandler(this.Event_CheckboxChecked);
            this.chbxPB_Property_H5_V4.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // chbxPB_Property_H5_V3
            // 
            this.chbxPB_Property_H5_V3.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chbxPB_Property_H5_V3.Location = new System.Drawing.Point(266, 108);
            this.chbxPB_Property_H5_V3.Name = "chbxPB_Property_H5_V3";
            this.chbxPB_Property_H5_V3.Size = new System.Drawing.Size(113, 14);
            this.chbxPB_Property_H5_V3.TabIndex = 175;
            this.chbxPB_Property_H5_V3.UseVisualStyleBackColor = true;
            this.chbxPB_Property_H5_V3.CheckedChanged += new System.EventHandler(this.Event_CheckboxChecked);
            this.chbxPB_Property_H5_V3.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // chbxPB_Property_H5_V2
            // 
            this.chbxPB_Property_H5_V2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chbxPB_Property_H5_V2.Location = new System.Drawing.Point(147, 108);
            this.chbxPB_Property_H5_V2.Name = "chbxPB_Property_H5_V2";
            this.chbxPB_Property_H5_V2.Size = new System.Drawing.Size(113, 14);
            this.chbxPB_Property_H5_V2.TabIndex = 174;
            this.chbxPB_Property_H5_V2.UseVisualStyleBackColor = true;
            this.chbxPB_Property_H5_V2.CheckedChanged += new System.EventHandler(this.Event_CheckboxChecked);
            this.chbxPB_Property_H5_V2.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // chbxPB_Property_H4_V4
            // 
            this.chbxPB_Property_H4_V4.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chbxPB_Property_H4_V4.Location = new System.Drawing.Point(385, 88);
            this.chbxPB_Property_H4_V4.Name = "chbxPB_Property_H4_V4";
            this.chbxPB_Property_H4_V4.Size = new System.Drawing.Size(113, 14);
            this.chbxPB_Property_H4_V4.TabIndex = 173;
            this.chbxPB_Property_H4_V4.UseVisualStyleBackColor = true;
            this.chbxPB_Property_H4_V4.CheckedChanged += new System.EventHandler(this.Event_CheckboxChecked);
            this.chbxPB_Property_H4_V4.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // chbxPB_Property_H4_V3
            // 
            this.chbxPB_Property_H4_V3.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chbxPB_Property_H4_V3.Location = new System.Drawing.Point(266, 88);
            this.chbxPB_Property_H4_V3.Name = "chbxPB_Property_H4_V3";
            this.chbxPB_Property_H4_V3.Size = new System.Drawing.Size(113, 14);
            this.chbxPB_Property_H4_V3.TabIndex = 172;
            this.chbxPB_Property_H4_V3.UseVisualStyleBackColor = true;
            this.chbxPB_Property_H4_V3.CheckedChanged += new System.EventHandler(this.Event_CheckboxChecked);
            this.chbxPB_Property_H4_V3.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // chbxPB_Property_H4_V2
            // 
            this.chbxPB_Property_H4_V2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chbxPB_Property_H4_V2.Location = new System.Drawing.Point(147, 88);
            this.chbxPB_Property_H4_V2.Name = "chbxPB_Property_H4_V2";
            this.chbxPB_Property_H4_V2.Size = new System.Drawing.Size(113, 14);
            this.chbxPB_Property_H4_V2.TabIndex = 171;
            this.chbxPB_Property_H4_V2.UseVisualStyleBackColor = true;
            this.chbxPB_Property_H4_V2.CheckedChanged += new System.EventHandler(this.Event_CheckboxChecked);
            this.chbxPB_Property_H4_V2.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // chbxPB_Property_H3_V4
            // 
            this.chbxPB_Property_H3_V4.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chbxPB_Property_H3_V4.Location = new System.Drawing.Point(385, 68);
            this.chbxPB_Property_H3_V4.Name = "chbxPB_Property_H3_V4";
            this.chbxPB_Property_H3_V4.Size = new System.Drawing.Size(113, 14);
            this.chbxPB_Property_H3_V4.TabIndex = 170;
            this.chbxPB_Property_H3_V4.UseVisualStyleBackColor = true;
            this.chbxPB_Property_H3_V4.CheckedChanged += new System.EventHandler(this.Event_CheckboxChecked);
            this.chbxPB_Property_H3_V4.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // chbxPB_Property_H3_V3
            // 
            this.chbxPB_Property_H3_V3.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chbxPB_Property_H3_V3.Location = new System.Drawing.Point(266, 68);
            this.chbxPB_Property_H3_V3.Name = "chbxPB_Property_H3_V3";
            this.chbxPB_Property_H3_V3.Size = new System.Drawing.Size(113, 14);
            this.chbxPB_Property_H3_V3.TabIndex = 169;
            this.chbxPB_Property_H3_V3.UseVisualStyleBackColor = true;
            this.chbxPB_Property_H3_V3.CheckedChanged += new System.EventHandler(this.Event_CheckboxChecked);
            this.chbxPB_Property_H3_V3.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // chbxPB_Property_H3_V2
            // 
            this.chbxPB_Property_H3_V2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chbxPB_Property_H3_V2.Location = new System.Drawing.Point(147, 68);
            this.chbxPB_Property_H3_V2.Name = "chbxPB_Property_H3_V2";
            this.chbxPB_Property_H3_V2.Size = new System.Drawing.Size(113, 14);
            this.chbxPB_Property_H3_V2.TabIndex = 168;
            this.chbxPB_Property_H3_V2.UseVisualStyleBackColor = true;
            this.chbxPB_Property_H3_V2.CheckedChanged += new System.EventHandler(this.Event_CheckboxChecked);
            this.chbxPB_Property_H3_V2.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // chbxPB_Property_H2_V4
            // 
            this.chbxPB_Property_H2_V4.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chbxPB_Property_H2_V4.Location = new System.Drawing.Point(385, 47);
            this.chbxPB_Property_H2_V4.Name = "chbxPB_Property_H2_V4";
            this.chbxPB_Property_H2_V4.Size = new System.Drawing.Size(113, 14);
            this.chbxPB_Property_H2_V4.TabIndex = 167;
            this.chbxPB_Property_H2_V4.UseVisualStyleBackColor = true;
            this.chbxPB_Property_H2_V4.CheckedChanged += new System.EventHandler(this.Event_CheckboxChecked);
            this.chbxPB_Property_H2_V4.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // chbxPB_Property_H2_V3
            // 
            this.chbxPB_Property_H2_V3.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chbxPB_Property_H2_V3.Location = new System.Drawing.Point(266, 47);
            this.chbxPB_Property_H2_V3.Name = "chbxPB_Property_H2_V3";
            this.chbxPB_Property_H2_V3.Size = new System.Drawing.Size(113, 14);
            this.chbxPB_Property_H2_V3.TabIndex = 166;
            this.chbxPB_Property_H2_V3.UseVisualStyleBackColor = true;
            this.chbxPB_Property_H2_V3.CheckedChanged += new System.EventHandler(this.Event_CheckboxChecked);
            this.chbxPB_Property_H2_V3.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // chbxPB_Property_H2_V2
            // 
            this.chbxPB_Property_H2_V2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chbxPB_Property_H2_V2.Location = new System.Drawing.Point(147, 47);
            this.chbxPB_Property_H2_V2.Name = "chbxPB_Property_H2_V2";
            this.chbxPB_Property_H2_V2.Size = new System.Drawing.Size(113, 14);
            this.chbxPB_Property_H2_V2.TabIndex = 165;
            this.chbxPB_Property_H2_V2.UseVisualStyleBackColor = true;
            this.chbxPB_Property_H2_V2.CheckedChanged += new System.EventHandler(this.Event_CheckboxChecked);
            this.chbxPB_Property_H2_V2.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // chbxPB_Property_H1_V4
            // 
            this.chbxPB_Property_H1_V4.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chbxPB_Property_H1_V4.Location = new System.Drawing.Point(385, 27);
            this.chbxPB_Property_H1_V4.Name = "chbxPB_Property_H1_V4";
            this.chbxPB_Property_H1_V4.Size = new System.Drawing.Size(113, 14);
            this.chbxPB_Property_H1_V4.TabIndex = 164;
            this.chbxPB_Property_H1_V4.UseVisualStyleBackColor = true;
            this.chbxPB_Property_H1_V4.CheckedChanged += new System.EventHandler(this.Event_CheckboxChecked);
            this.chbxPB_Property_H1_V4.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // chbxPB_Property_H1_V3
            // 
            this.chbxPB_Property_H1_V3.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chbxPB_Property_H1_V3.Location = new System.Drawing.Point(266, 27);
            this.chbxPB_Property_H1_V3.Name = "chbxPB_Property_H1_V3";
            this.chbxPB_Property_H1_V3.Size = new System.Drawing.Size(113, 14);
            this.chbxPB_Property_H1_V3.TabIndex = 163;
            this.chbxPB_Property_H1_V3.UseVisualStyleBackColor = true;
            this.chbxPB_Property_H1_V3.CheckedChanged += new System.EventHandler(this.Event_CheckboxChecked);
            this.chbxPB_Property_H1_V3.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // chbxPB_Property_H1_V2
            // 
            this.chbxPB_Property_H1_V2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chbxPB_Property_H1_V2.Location = new System.Drawing.Point(147, 27);
            this.chbxPB_Property_H1_V2.Name = "chbxPB_Property_H1_V2";
            this.chbxPB_Property_H1_V2.Size = new System.Drawing.Size(113, 14);
            this.chbxPB_Property_H1_V2.TabIndex = 162;
            this.chbxPB_Property_H1_V2.UseVisualStyleBackColor = true;
            this.chbxPB_Property_H1_V2.CheckedChanged += new System.EventHandler(this.Event_CheckboxChecked);
            this.chbxPB_Property_H1_V2.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // cobxPB_Property_H7_V4
            // 
            this.cobxPB_Property_H7_V4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cobxPB_Property_H7_V4.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cobxPB_Property_H7_V4.FormattingEnabled = true;
            this.cobxPB_Property_H7_V4.Location = new System.Drawing.Point(385, 146);
            this.cobxPB_Property_H7_V4.Name = "cobxPB_Property_H7_V4";
            this.cobxPB_Property_H7_V4.Size = new System.Drawing.Size(112, 22);
            this.cobxPB_Property_H7_V4.TabIndex = 140;
            this.cobxPB_Property_H7_V4.SelectedIndexChanged += new System.EventHandler(this.Event_ComboboxIndexChanged);
            this.cobxPB_Property_H7_V4.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // chbxPB_Property_H7_V4
            // 
            this.chbxPB_Property_H7_V4.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chbxPB_Property_H7_V4.Location = new System.Drawing.Point(385, 148);
            this.chbxPB_Property_H7_V4.Name = "chbxPB_Property_H7_V4";
            this.chbxPB_Property_H7_V4.Size = new System.Drawing.Size(113, 14);
            this.chbxPB_Property_H7_V4.TabIndex = 182;
            this.chbxPB_Property_H7_V4.UseVisualStyleBackColor = true;
            this.chbxPB_Property_H7_V4.CheckedChanged += new System.EventHandler(this.Event_CheckboxChecked);
            this.chbxPB_Property_H7_V4.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // cobxPB_Property_H9_V4
            // 
            this.cobxPB_Property_H9_V4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cobxPB_Property_H9_V4.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cobxPB_Property_H9_V4.FormattingEnabled = true;
            this.cobxPB_Property_H9_V4.Location = new System.Drawing.Point(385, 186);
            this.cobxPB_Property_H9_V4.Name = "cobxPB_Property_H9_V4";
            this.cobxPB_Property_H9_V4.Size = new System.Drawing.Size(112, 22);
            this.cobxPB_Property_H9_V4.TabIndex = 146;
            this.cobxPB_Property_H9_V4.SelectedIndexChanged += new System.EventHandler(this.Event_ComboboxIndexChanged);
            this.cobxPB_Property_H9_V4.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // cobxPB_Property_H9_V3
            // 
            this.cobxPB_Property_H9_V3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cobxPB_Property_H9_V3.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cobxPB_Property_H9_V3.FormattingEnabled = true;
            this.cobxPB_Property_H9_V3.Location = new System.Drawing.Point(266, 186);
            this.cobxPB_Property_H9_V3.Name = "cobxPB_Property_H9_V3";
            this.cobxPB_Property_H9_V3.Size = new System.Drawing.Size(112, 22);
            this.cobxPB_Property_H9_V3.TabIndex = 145;
            this.cobxPB_Property_H9_V3.SelectedIndexChanged += new System.EventHandler(this.Event_ComboboxIndexChanged);
            this.cobxPB_Property_H9_V3.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // cobxPB_Property_H8_V4
            // 
            this.cobxPB_Property_H8_V4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cobxPB_Property_H8_V4.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cobxPB_Property_H8_V4.FormattingEnabled = true;
            this.cobxPB_Property_H8_V4.Location = new System.Drawing.Point(385, 166);
            this.cobxPB_Property_H8_V4.Name = "cobxPB_Property_H8_V4";
            this.cobxPB_Property_H8_V4.Size = new System.Drawing.Size(112, 22);
            this.cobxPB_Property_H8_V4.TabIndex = 143;
            this.cobxPB_Property_H8_V4.SelectedIndexChanged += new System.EventHandler(this.Event_ComboboxIndexChanged);
            this.cobxPB_Property_H8_V4.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // cobxPB_Property_H8_V3
            // 
            this.cobxPB_Property_H8_V3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cobxPB_Property_H8_V3.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cobxPB_Property_H8_V3.FormattingEnabled = true;
            this.cobxPB_Property_H8_V3.Location = new System.Drawing.Point(266, 166);
            this.cobxPB_Property_H8_V3.Name = "cobxPB_Property_H8_V3";
            this.cobxPB_Property_H8_V3.Size = new System.Drawing.Size(112, 22);
            this.cobxPB_Property_H8_V3.TabIndex = 142;
            this.cobxPB_Property_H8_V3.SelectedIndexChanged += new System.EventHandler(this.Event_ComboboxIndexChanged);
            this.cobxPB_Property_H8_V3.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // cobxPB_Property_H8_V2
            // 
            this.cobxPB_Property_H8_V2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cobxPB_Property_H8_V2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cobxPB_Property_H8_V2.FormattingEnabled = true;
            this.cobxPB_Property_H8_V2.Location = new System.Drawing.Point(147, 166);
            this.cobxPB_Property_H8_V2.Name = "cobxPB_Property_H8_V2";
            this.cobxPB_Property_H8_V2.Size = new System.Drawing.Size(112, 22);
            this.cobxPB_Property_H8_V2.TabIndex = 141;
            this.cobxPB_Property_H8_V2.SelectedIndexChanged += new System.EventHandler(this.Event_ComboboxIndexChanged);
            this.cobxPB_Property_H8_V2.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // cobxPB_Property_H7_V3
            // 
            this.cobxPB_Property_H7_V3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cobxPB_Property_H7_V3.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cobxPB_Property_H7_V3.FormattingEnabled = true;
            this.cobxPB_Property_H7_V3.Location = new System.Drawing.Point(266, 146);
            this.cobxPB_Property_H7_V3.Name = "cobxPB_Property_H7_V3";
            this.cobxPB_Property_H7_V3.Size = new System.Drawing.Size(112, 22);
            this.cobxPB_Property_H7_V3.TabIndex = 139;
            this.cobxPB_Property_H7_V3.SelectedIndexChanged += new System.EventHandler(this.Event_ComboboxIndexChanged);
            this.cobxPB_Property_H7_V3.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // cobxPB_Property_H7_V2
            // 
            this.cobxPB_Property_H7_V2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cobxPB_Property_H7_V2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cobxPB_Property_H7_V2.FormattingEnabled = true;
            this.cobxPB_Property_H7_V2.Location = new System.Drawing.Point(147, 146);
            this.cobxPB_Property_H7_V2.Name = "cobxPB_Property_H7_V2";
            this.cobxPB_Property_H7_V2.Size = new System.Drawing.Size(112, 22);
            this.cobxPB_Property_H7_V2.TabIndex = 138;
            this.cobxPB_Property_H7_V2.SelectedIndexChanged += new System.EventHandler(this.Event_ComboboxIndexChanged);
            this.cobxPB_Property_H7_V2.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // cobxPB_Property_H6_V4
            // 
            this.cobxPB_Property_H6_V4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cobxPB_Property_H6_V4.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cobxPB_Property_H6_V4.FormattingEnabled = true;
            this.cobxPB_Property_H6_V4.Location = new System.Drawing.Point(385, 126);
            this.cobxPB_Property_H6_V4.Name = "cobxPB_Property_H6_V4";
            this.cobxPB_Property_H6_V4.Size = new System.Drawing.Size(112, 22);
            this.cobxPB_Property_H6_V4.TabIndex = 137;
            this.cobxPB_Property_H6_V4.SelectedIndexChanged += new System.EventHandler(this.Event_ComboboxIndexChanged);
            this.cobxPB_Property_H6_V4.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // cobxPB_Property_H6_V3
            // 
            this.cobxPB_Property_H6_V3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cobxPB_Property_H6_V3.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cobxPB_Property_H6_V3.FormattingEnabled = true;
            this.cobxPB_Property_H6_V3.Location = new System.Drawing.Point(266, 126);
            this.cobxPB_Property_H6_V3.Name = "cobxPB_Property_H6_V3";
            this.cobxPB_Property_H6_V3.Size = new System.Drawing.Size(112, 22);
            this.cobxPB_Property_H6_V3.TabIndex = 136;
            this.cobxPB_Property_H6_V3.SelectedIndexChanged += new System.EventHandler(this.Event_ComboboxIndexChanged);
            this.cobxPB_Property_H6_V3.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // cobxPB_Property_H6_V2
            // 
            this.cobxPB_Property_H6_V2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cobxPB_Property_H6_V2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cobxPB_Property_H6_V2.FormattingEnabled = true;
            this.cobxPB_Property_H6_V2.Location = new System.Drawing.Point(147, 126);
            this.cobxPB_Property_H6_V2.Name = "cobxPB_Property_H6_V2";
            this.cobxPB_Property_H6_V2.Size = new System.Drawing.Size(112, 22);
            this.cobxPB_Property_H6_V2.TabIndex = 135;
            this.cobxPB_Property_H6_V2.SelectedIndexChanged += new System.EventHandler(this.Event_ComboboxIndexChanged);
            this.cobxPB_Property_H6_V2.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // cobxPB_Property_H5_V4
            // 
            this.cobxPB_Property_H5_V4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cobxPB_Property_H5_V4.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cobxPB_Property_H5_V4.FormattingEnabled = true;
            this.cobxPB_Property_H5_V4.Location = new System.Drawing.Point(385, 106);
            this.cobxPB_Property_H5_V4.Name = "cobxPB_Property_H5_V4";
            this.cobxPB_Property_H5_V4.Size = new System.Drawing.Size(112, 22);
            this.cobxPB_Property_H5_V4.TabIndex = 134;
            this.cobxPB_Property_H5_V4.SelectedIndexChanged += new System.EventHandler(this.Event_ComboboxIndexChanged);
            this.cobxPB_Property_H5_V4.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // cobxPB_Property_H5_V3
            // 
            this.cobxPB_Property_H5_V3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cobxPB_Property_H5_V3.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cobxPB_Property_H5_V3.FormattingEnabled = true;
            this.cobxPB_Property_H5_V3.Location = new System.Drawing.Point(266, 106);
            this.cobxPB_Property_H5_V3.Name = "cobxPB_Property_H5_V3";
            this.cobxPB_Property_H5_V3.Size = new System.Drawing.Size(112, 22);
            this.cobxPB_Property_H5_V3.TabIndex = 133;
            this.cobxPB_Property_H5_V3.SelectedIndexChanged += new System.EventHandler(this.Event_ComboboxIndexChanged);
            this.cobxPB_Property_H5_V3.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // cobxPB_Property_H5_V2
            // 
            this.cobxPB_Property_H5_V2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cobxPB_Property_H5_V2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cobxPB_Property_H5_V2.FormattingEnabled = true;
            this.cobxPB_Property_H5_V2.Location = new System.Drawing.Point(147, 106);
            this.cobxPB_Property_H5_V2.Name = "cobxPB_Property_H5_V2";
            this.cobxPB_Property_H5_V2.Size = new System.Drawing.Size(112, 22);
            this.cobxPB_Property_H5_V2.TabIndex = 132;
            this.cobxPB_Property_H5_V2.SelectedIndexChanged += new System.EventHandler(this.Event_ComboboxIndexChanged);
            this.cobxPB_Property_H5_V2.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // cobxPB_Property_H4_V4
            // 
            this.cobxPB_Property_H4_V4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cobxPB_Property_H4_V4.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cobxPB_Property_H4_V4.FormattingEnabled = true;
            this.cobxPB_Property_H4_V4.Location = new System.Drawing.Point(385, 86);
            this.cobxPB_Property_H4_V4.Name = "cobxPB_Property_H4_V4";
            this.cobxPB_Property_H4_V4.Size = new System.Drawing.Size(112, 22);
            this.cobxPB_Property_H4_V4.TabIndex = 131;
            this.cobxPB_Property_H4_V4.SelectedIndexChanged += new System.EventHandler(this.Event_ComboboxIndexChanged);
            this.cobxPB_Property_H4_V4.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // cobxPB_Property_H4_V3
            // 
            this.cobxPB_Property_H4_V3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cobxPB_Property_H4_V3.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cobxPB_Property_H4_V3.FormattingEnabled = true;
            this.cobxPB_Property_H4_V3.Location = new System.Drawing.Point(266, 86);
            this.cobxPB_Property_H4_V3.Name = "cobxPB_Property_H4_V3";
            this.cobxPB_Property_H4_V3.Size = new System.Drawing.Size(112, 22);
            this.cobxPB_Property_H4_V3.TabIndex = 130;
            this.cobxPB_Property_H4_V3.SelectedIndexChanged += new System.EventHandler(this.Event_ComboboxIndexChanged);
            this.cobxPB_Property_H4_V3.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // cobxPB_Property_H4_V2
            // 
            this.cobxPB_Property_H4_V2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cobxPB_Property_H4_V2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cobxPB_Property_H4_V2.FormattingEnabled = true;
            this.cobxPB_Property_H4_V2.Location = new System.Drawing.Point(147, 86);
            this.cobxPB_Property_H4_V2.Name = "cobxPB_Property_H4_V2";
            this.cobxPB_Property_H4_V2.Size = new System.Drawing.Size(112, 22);
            this.cobxPB_Property_H4_V2.TabIndex = 129;
            this.cobxPB_Property_H4_V2.SelectedIndexChanged += new System.EventHandler(this.Event_ComboboxIndexChanged);
            this.cobxPB_Property_H4_V2.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // cobxPB_Property_H3_V4
            // 
            this.cobxPB_Property_H3_V4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cobxPB_Property_H3_V4.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cobxPB_Property_H3_V4.FormattingEnabled = true;
            this.cobxPB_Property_H3_V4.Location = new System.Drawing.Point(385, 66);
            this.cobxPB_Property_H3_V4.Name = "cobxPB_Property_H3_V4";
            this.cobxPB_Property_H3_V4.Size = new System.Drawing.Size(112, 22);
            this.cobxPB_Property_H3_V4.TabIndex = 128;
            this.cobxPB_Property_H3_V4.SelectedIndexChanged += new System.EventHandler(this.Event_ComboboxIndexChanged);
            this.cobxPB_Property_H3_V4.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // cobxPB_Property_H3_V3
            // 
            this.cobxPB_Property_H3_V3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cobxPB_Property_H3_V3.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cobxPB_Property_H3_V3.FormattingEnabled = true;
            this.cobxPB_Property_H3_V3.Location = new System.Drawing.Point(266, 66);
            this.cobxPB_Property_H3_V3.Name = "cobxPB_Property_H3_V3";
            this.cobxPB_Property_H3_V3.Size = new System.Drawing.Size(112, 22);
            this.cobxPB_Property_H3_V3.TabIndex = 127;
            this.cobxPB_Property_H3_V3.SelectedIndexChanged += new System.EventHandler(this.Event_ComboboxIndexChanged);
            this.cobxPB_Property_H3_V3.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // cobxPB_Property_H3_V2
            // 
            this.cobxPB_Property_H3_V2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cobxPB_Property_H3_V2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cobxPB_Property_H3_V2.FormattingEnabled = true;
            this.cobxPB_Property_H3_V2.Location = new System.Drawing.Point(147, 66);
            this.cobxPB_Property_H3_V2.Name = "cobxPB_Property_H3_V2";
            this.cobxPB_Property_H3_V2.Size = new System.Drawing.Size(112, 22);
            this.cobxPB_Property_H3_V2.TabIndex = 126;
            this.cobxPB_Property_H3_V2.SelectedIndexChanged += new System.EventHandler(this.Event_ComboboxIndexChanged);
            this.cobxPB_Property_H3_V2.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // cobxPB_Property_H2_V4
            // 
            this.cobxPB_Property_H2_V4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cobxPB_Property_H2_V4.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cobxPB_Property_H2_V4.FormattingEnabled = true;
            this.cobxPB_Property_H2_V4.Location = new System.Drawing.Point(385, 45);
            this.cobxPB_Property_H2_V4.Name = "cobxPB_Property_H2_V4";
            this.cobxPB_Property_H2_V4.Size = new System.Drawing.Size(112, 22);
            this.cobxPB_Property_H2_V4.TabIndex = 125;
            this.cobxPB_Property_H2_V4.SelectedIndexChanged += new System.EventHandler(this.Event_ComboboxIndexChanged);
            this.cobxPB_Property_H2_V4.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // cobxPB_Property_H2_V3
            // 
            this.cobxPB_Property_H2_V3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cobxPB_Property_H2_V3.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cobxPB_Property_H2_V3.FormattingEnabled = true;
            this.cobxPB_Property_H2_V3.Location = new System.Drawing.Point(266, 45);
            this.cobxPB_Property_H2_V3.Name = "cobxPB_Property_H2_V3";
            this.cobxPB_Property_H2_V3.Size = new System.Drawing.Size(112, 22);
            this.cobxPB_Property_H2_V3.TabIndex = 124;
            this.cobxPB_Property_H2_V3.SelectedIndexChanged += new System.EventHandler(this.Event_ComboboxIndexChanged);
            this.cobxPB_Property_H2_V3.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // cobxPB_Property_H2_V2
            // 
            this.cobxPB_Property_H2_V2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cobxPB_Property_H2_V2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cobxPB_Property_H2_V2.FormattingEnabled = true;
            this.cobxPB_Property_H2_V2.Location = new System.Drawing.Point(147, 45);
            this.cobxPB_Property_H2_V2.Name = "cobxPB_Property_H2_V2";
            this.cobxPB_Property_H2_V2.Size = new System.Drawing.Size(112, 22);
            this.cobxPB_Property_H2_V2.TabIndex = 123;
            this.cobxPB_Property_H2_V2.SelectedIndexChanged += new System.EventHandler(this.Event_ComboboxIndexChanged);
            this.cobxPB_Property_H2_V2.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // cobxPB_Property_H1_V4
            // 
            this.cobxPB_Property_H1_V4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cobxPB_Property_H1_V4.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cobxPB_Property_H1_V4.FormattingEnabled = true;
            this.cobxPB_Property_H1_V4.Location = new System.Drawing.Point(385, 25);
            this.cobxPB_Property_H1_V4.Name = "cobxPB_Property_H1_V4";
            this.cobxPB_Property_H1_V4.Size = new System.Drawing.Size(112, 22);
            this.cobxPB_Property_H1_V4.TabIndex = 122;
            this.cobxPB_Property_H1_V4.SelectedIndexChanged += new System.EventHandler(this.Event_ComboboxIndexChanged);
            this.cobxPB_Property_H1_V4.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // cobxPB_Property_H1_V3
            // 
            this.cobxPB_Property_H1_V3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cobxPB_Property_H1_V3.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cobxPB_Property_H1_V3.FormattingEnabled = true;
            this.cobxPB_Property_H1_V3.Location = new System.Drawing.Point(266, 25);
            this.cobxPB_Property_H1_V3.Name = "cobxPB_Property_H1_V3";
            this.cobxPB_Property_H1_V3.Size = new System.Drawing.Size(112, 22);
            this.cobxPB_Property_H1_V3.TabIndex = 121;
            this.cobxPB_Property_H1_V3.SelectedIndexChanged += new System.EventHandler(this.Event_ComboboxIndexChanged);
            this.cobxPB_Property_H1_V3.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // cobxPB_Property_H1_V2
            // 
            this.cobxPB_Property_H1_V2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cobxPB_Property_H1_V2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cobxPB_Property_H1_V2.FormattingEnabled = true;
            this.cobxPB_Property_H1_V2.Location = new System.Drawing.Point(147, 25);
            this.cobxPB_Property_H1_V2.Name = "cobxPB_Property_H1_V2";
            this.cobxPB_Property_H1_V2.Size = new System.Drawing.Size(112, 22);
            this.cobxPB_Property_H1_V2.TabIndex = 120;
            this.cobxPB_Property_H1_V2.SelectedIndexChanged += new System.EventHandler(this.Event_ComboboxIndexChanged);
            this.cobxPB_Property_H1_V2.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // tbxPB_Property_H9_V3
            // 
            this.tbxPB_Property_H9_V3.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbxPB_Property_H9_V3.Location = new System.Drawing.Point(266, 187);
            this.tbxPB_Property_H9_V3.Name = "tbxPB_Property_H9_V3";
            this.tbxPB_Property_H9_V3.Size = new System.Drawing.Size(113, 20);
            this.tbxPB_Property_H9_V3.TabIndex = 103;
            this.tbxPB_Property_H9_V3.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Event_TextboxKeyPress);
            this.tbxPB_Property_H9_V3.Leave += new System.EventHandler(this.Event_TextboxLeave);
            this.tbxPB_Property_H9_V3.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // tbxPB_Property_H9_V4
            // 
            this.tbxPB_Property_H9_V4.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbxPB_Property_H9_V4.Location = new System.Drawing.Point(385, 187);
            this.tbxPB_Property_H9_V4.Name = "tbxPB_Property_H9_V4";
            this.tbxPB_Property_H9_V4.Size = new System.Drawing.Size(113, 20);
            this.tbxPB_Property_H9_V4.TabIndex = 104;
            this.tbxPB_Property_H9_V4.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Event_TextboxKeyPress);
            this.tbxPB_Property_H9_V4.Leave += new System.EventHandler(this.Event_TextboxLeave);
            this.tbxPB_Property_H9_V4.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // tbxPB_Property_H8_V2
            // 
            this.tbxPB_Property_H8_V2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbxPB_Property_H8_V2.Location = new System.Drawing.Point(147, 167);
            this.tbxPB_Property_H8_V2.Name = "tbxPB_Property_H8_V2";
            this.tbxPB_Property_H8_V2.Size = new System.Drawing.Size(113, 20);
            this.tbxPB_Property_H8_V2.TabIndex = 99;
            this.tbxPB_Property_H8_V2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Event_TextboxKeyPress);
            this.tbxPB_Property_H8_V2.Leave += new System.EventHandler(this.Event_TextboxLeave);
            this.tbxPB_Property_H8_V2.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // tbxPB_Property_H8_V3
            // 
            this.tbxPB_Property_H8_V3.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbxPB_Property_H8_V3.Location = new System.Drawing.Point(266, 167);
            this.tbxPB_Property_H8_V3.Name = "tbxPB_Property_H8_V3";
            this.tbxPB_Property_H8_V3.Size = new System.Drawing.Size(113, 20);
            this.tbxPB_Property_H8_V3.TabIndex = 100;
            this.tbxPB_Property_H8_V3.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Event_TextboxKeyPress);
            this.tbxPB_Property_H8_V3.Leave += new System.EventHandler(this.Event_TextboxLeave);
            this.tbxPB_Property_H8_V3.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // tbxPB_Property_H8_V4
            // 
            this.tbxPB_Property_H8_V4.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbxPB_Property_H8_V4.Location = new System.Drawing.Point(385, 167);
            this.tbxPB_Property_H8_V4.Name = "tbxPB_Property_H8_V4";
            this.tbxPB_Property_H8_V4.Size = new System.Drawing.Size(113, 20);
            this.tbxPB_Property_H8_V4.TabIndex = 101;
            this.tbxPB_Property_H8_V4.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Event_TextboxKeyPress);
            this.tbxPB_Property_H8_V4.Leave += new System.EventHandler(this.Event_TextboxLeave);
            this.tbxPB_Property_H8_V4.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // tbxPB_Property_H7_V2
            // 
            this.tbxPB_Property_H7_V2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbxPB_Property_H7_V2.Location = new System.Drawing.Point(147, 147);
            this.tbxPB_Property_H7_V2.Name = "tbxPB_Property_H7_V2";
            this.tbxPB_Property_H7_V2.Size = new System.Drawing.Size(113, 20);
            this.tbxPB_Property_H7_V2.TabIndex = 96;
            this.tbxPB_Property_H7_V2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Event_TextboxKeyPress);
            this.tbxPB_Property_H7_V2.Leave += new System.EventHandler(this.Event_TextboxLeave);
            this.tbxPB_Property_H7_V2.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // tbxPB_Property_H7_V3
            // 
            this.tbxPB_Property_H7_V3.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbxPB_Property_H7_V3.Location = new System.Drawing.Point(266, 147);
            this.tbxPB_Property_H7_V3.Name = "tbxPB_Property_H7_V3";
            this.tbxPB_Property_H7_V3.Size = new System.Drawing.Size(113, 20);
            this.tbxPB_Property_H7_V3.TabIndex = 97;
            this.tbxPB_Property_H7_V3.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Event_TextboxKeyPress);
            this.tbxPB_Property_H7_V3.Leave += new System.EventHandler(this.Event_TextboxLeave);
            this.tbxPB_Property_H7_V3.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // tbxPB_Property_H7_V4
            // 
            this.tbxPB_Property_H7_V4.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbxPB_Property_H7_V4.Location = new System.Drawing.Point(385, 147);
            this.tbxPB_Property_H7_V4.Name = "tbxPB_Property_H7_V4";
            this.tbxPB_Property_H7_V4.Size = new System.Drawing.Size(113, 20);
            this.tbxPB_Property_H7_V4.TabIndex = 98;
            this.tbxPB_Property_H7_V4.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Event_TextboxKeyPress);
            this.tbxPB_Property_H7_V4.Leave += new System.EventHandler(this.Event_TextboxLeave);
            this.tbxPB_Property_H7_V4.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // tbxPB_Property_H6_V2
            // 
            this.tbxPB_Property_H6_V2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbxPB_Property_H6_V2.Location = new System.Drawing.Point(147, 127);
            this.tbxPB_Property_H6_V2.Name = "tbxPB_Property_H6_V2";
            this.tbxPB_Property_H6_V2.Size = new System.Drawing.Size(113, 20);
            this.tbxPB_Property_H6_V2.TabIndex = 93;
            this.tbxPB_Property_H6_V2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Event_TextboxKeyPress);
            this.tbxPB_Property_H6_V2.Leave += new System.EventHandler(this.Event_TextboxLeave);
            this.tbxPB_Property_H6_V2.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // tbxPB_Property_H6_V3
            // 
            this.tbxPB_Property_H6_V3.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbxPB_Property_H6_V3.Location = new System.Drawing.Point(266, 127);
            this.tbxPB_Property_H6_V3.Name = "tbxPB_Property_H6_V3";
            this.tbxPB_Property_H6_V3.Size = new System.Drawing.Size(113, 20);
            this.tbxPB_Property_H6_V3.TabIndex = 94;
            this.tbxPB_Property_H6_V3.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Event_TextboxKeyPress);
            this.tbxPB_Property_H6_V3.Leave += new System.EventHandler(this.Event_TextboxLeave);
            this.tbxPB_Property_H6_V3.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // tbxPB_Property_H6_V4
            // 
            this.tbxPB_Property_H6_V4.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbxPB_Property_H6_V4.Location = new System.Drawing.Point(385, 127);
            this.tbxPB_Property_H6_V4.Name = "tbxPB_Property_H6_V4";
            this.tbxPB_Property_H6_V4.Size = new System.Drawing.Size(113, 20);
            this.tbxPB_Property_H6_V4.TabIndex = 95;
            this.tbxPB_Property_H6_V4.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Event_TextboxKeyPress);
            this.tbxPB_Property_H6_V4.Leave += new System.EventHandler(this.Event_TextboxLeave);
            this.tbxPB_Property_H6_V4.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // tbxPB_Property_H5_V2
            // 
            this.tbxPB_Property_H5_V2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbxPB_Property_H5_V2.Location = new System.Drawing.Point(147, 107);
            this.tbxPB_Property_H5_V2.Name = "tbxPB_Property_H5_V2";
            this.tbxPB_Property_H5_V2.Size = new System.Drawing.Size(113, 20);
            this.tbxPB_Property_H5_V2.TabIndex = 90;
            this.tbxPB_Property_H5_V2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Event_TextboxKeyPress);
            this.tbxPB_Property_H5_V2.Leave += new System.EventHandler(this.Event_TextboxLeave);
            this.tbxPB_Property_H5_V2.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // tbxPB_Property_H5_V3
            // 
            this.tbxPB_Property_H5_V3.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbxPB_Property_H5_V3.Location = new System.Drawing.Point(266, 107);
            this.tbxPB_Property_H5_V3.Name = "tbxPB_Property_H5_V3";
            this.tbxPB_Property_H5_V3.Size = new System.Drawing.Size(113, 20);
            this.tbxPB_Property_H5_V3.TabIndex = 91;
            this.tbxPB_Property_H5_V3.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Event_TextboxKeyPress);
            this.tbxPB_Property_H5_V3.Leave += new System.EventHandler(this.Event_TextboxLeave);
            this.tbxPB_Property_H5_V3.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // tbxPB_Property_H5_V4
            // 
            this.tbxPB_Property_H5_V4.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbxPB_Property_H5_V4.Location = new System.Drawing.Point(385, 107);
            this.tbxPB_Property_H5_V4.Name = "tbxPB_Property_H5_V4";
            this.tbxPB_Property_H5_V4.Size = new System.Drawing.Size(113, 20);
            this.tbxPB_Property_H5_V4.TabIndex = 92;
            this.tbxPB_Property_H5_V4.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Event_TextboxKeyPress);
            this.tbxPB_Property_H5_V4.Leave += new System.EventHandler(this.Event_TextboxLeave);
            this.tbxPB_Property_H5_V4.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // tbxPB_Property_H4_V2
            // 
            this.tbxPB_Property_H4_V2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbxPB_Property_H4_V2.Location = new System.Drawing.Point(147, 87);
            this.tbxPB_Property_H4_V2.Name = "tbxPB_Property_H4_V2";
            this.tbxPB_Property_H4_V2.Size = new System.Drawing.Size(113, 20);
            this.tbxPB_Property_H4_V2.TabIndex = 87;
            this.tbxPB_Property_H4_V2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Event_TextboxKeyPress);
            this.tbxPB_Property_H4_V2.Leave += new System.EventHandler(this.Event_TextboxLeave);
            this.tbxPB_Property_H4_V2.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // tbxPB_Property_H4_V3
            // 
            this.tbxPB_Property_H4_V3.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbxPB_Property_H4_V3.Location = new System.Drawing.Point(266, 87);
            this.tbxPB_Property_H4_V3.Name = "tbxPB_Property_H4_V3";
            this.tbxPB_Property_H4_V3.Size = new System.Drawing.Size(113, 20);
            this.tbxPB_Property_H4_V3.TabIndex = 88;
            this.tbxPB_Property_H4_V3.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Event_TextboxKeyPress);
            this.tbxPB_Property_H4_V3.Leave += new System.EventHandler(this.Event_TextboxLeave);
            this.tbxPB_Property_H4_V3.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // tbxPB_Property_H4_V4
            // 
            this.tbxPB_Property_H4_V4.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbxPB_Property_H4_V4.Location = new System.Drawing.Point(385, 87);
            this.tbxPB_Property_H4_V4.Name = "tbxPB_Property_H4_V4";
            this.tbxPB_Property_H4_V4.Size = new System.Drawing.Size(113, 20);
            this.tbxPB_Property_H4_V4.TabIndex = 89;
            this.tbxPB_Property_H4_V4.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Event_TextboxKeyPress);
            this.tbxPB_Property_H4_V4.Leave += new System.EventHandler(this.Event_TextboxLeave);
            this.tbxPB_Property_H4_V4.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // tbxPB_Property_H3_V2
            // 
            this.tbxPB_Property_H3_V2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbxPB_Property_H3_V2.Location = new System.Drawing.Point(147, 67);
            this.tbxPB_Property_H3_V2.Name = "tbxPB_Property_H3_V2";
            this.tbxPB_Property_H3_V2.Size = new System.Drawing.Size(113, 20);
            this.tbxPB_Property_H3_V2.TabIndex = 84;
            this.tbxPB_Property_H3_V2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Event_TextboxKeyPress);
            this.tbxPB_Property_H3_V2.Leave += new System.EventHandler(this.Event_TextboxLeave);
            this.tbxPB_Property_H3_V2.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // tbxPB_Property_H3_V3
            // 
            this.tbxPB_Property_H3_V3.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbxPB_Property_H3_V3.Location = new System.Drawing.Point(266, 67);
            this.tbxPB_Property_H3_V3.Name = "tbxPB_Property_H3_V3";
            this.tbxPB_Property_H3_V3.Size = new System.Drawing.Size(113, 20);
            this.tbxPB_Property_H3_V3.TabIndex = 85;
            this.tbxPB_Property_H3_V3.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Event_TextboxKeyPress);
            this.tbxPB_Property_H3_V3.Leave += new System.EventHandler(this.Event_TextboxLeave);
            this.tbxPB_Property_H3_V3.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // tbxPB_Property_H3_V4
            // 
            this.tbxPB_Property_H3_V4.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbxPB_Property_H3_V4.Location = new System.Drawing.Point(385, 67);
            this.tbxPB_Property_H3_V4.Name = "tbxPB_Property_H3_V4";
            this.tbxPB_Property_H3_V4.Size = new System.Drawing.Size(113, 20);
            this.tbxPB_Property_H3_V4.TabIndex = 86;
            this.tbxPB_Property_H3_V4.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Event_TextboxKeyPress);
            this.tbxPB_Property_H3_V4.Leave += new System.EventHandler(this.Event_TextboxLeave);
            this.tbxPB_Property_H3_V4.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // tbxPB_Property_H2_V2
            // 
            this.tbxPB_Property_H2_V2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbxPB_Property_H2_V2.Location = new System.Drawing.Point(147, 47);
            this.tbxPB_Property_H2_V2.Name = "tbxPB_Property_H2_V2";
            this.tbxPB_Property_H2_V2.Size = new System.Drawing.Size(113, 20);
            this.tbxPB_Property_H2_V2.TabIndex = 81;
            this.tbxPB_Property_H2_V2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Event_TextboxKeyPress);
            this.tbxPB_Property_H2_V2.Leave += new System.EventHandler(this.Event_TextboxLeave);
            this.tbxPB_Property_H2_V2.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // tbxPB_Property_H2_V3
            // 
            this.tbxPB_Property_H2_V3.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbxPB_Property_H2_V3.Location = new System.Drawing.Point(266, 47);
            this.tbxPB_Property_H2_V3.Name = "tbxPB_Property_H2_V3";
            this.tbxPB_Property_H2_V3.Size = new System.Drawing.Size(113, 20);
            this.tbxPB_Property_H2_V3.TabIndex = 82;
            this.tbxPB_Property_H2_V3.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Event_TextboxKeyPress);
            this.tbxPB_Property_H2_V3.Leave += new System.EventHandler(this.Event_TextboxLeave);
            this.tbxPB_Property_H2_V3.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // tbxPB_Property_H2_V4
            // 
            this.tbxPB_Property_H2_V4.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbxPB_Property_H2_V4.Location = new System.Drawing.Point(385, 47);
            this.tbxPB_Property_H2_V4.Name = "tbxPB_Property_H2_V4";
            this.tbxPB_Property_H2_V4.Size = new System.Drawing.Size(113, 20);
            this.tbxPB_Property_H2_V4.TabIndex = 83;
            this.tbxPB_Property_H2_V4.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Event_TextboxKeyPress);
            this.tbxPB_Property_H2_V4.Leave += new System.EventHandler(this.Event_TextboxLeave);
            this.tbxPB_Property_H2_V4.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // lblPB_Property_H9_V2
            // 
            this.lblPB_Property_H9_V2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPB_Property_H9_V2.Location = new System.Drawing.Point(144, 186);
            this.lblPB_Property_H9_V2.Name = "lblPB_Property_H9_V2";
            this.lblPB_Property_H9_V2.Size = new System.Drawing.Size(116, 16);
            this.lblPB_Property_H9_V2.TabIndex = 58;
            this.lblPB_Property_H9_V2.Text = "---------------------------";
            this.lblPB_Property_H9_V2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblPB_Property_H9_V2.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // chbxPB_Property_H9_V2
            // 
            this.chbxPB_Property_H9_V2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chbxPB_Property_H9_V2.Location = new System.Drawing.Point(147, 188);
            this.chbxPB_Property_H9_V2.Name = "chbxPB_Property_H9_V2";
            this.chbxPB_Property_H9_V2.Size = new System.Drawing.Size(113, 14);
            this.chbxPB_Property_H9_V2.TabIndex = 186;
            this.chbxPB_Property_H9_V2.UseVisualStyleBackColor = true;
            this.chbxPB_Property_H9_V2.CheckedChanged += new System.EventHandler(this.Event_CheckboxChecked);
            this.chbxPB_Property_H9_V2.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // cobxPB_Property_H9_V2
            // 
            this.cobxPB_Property_H9_V2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cobxPB_Property_H9_V2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cobxPB_Property_H9_V2.FormattingEnabled = true;
            this.cobxPB_Property_H9_V2.Location = new System.Drawing.Point(147, 186);
            this.cobxPB_Property_H9_V2.Name = "cobxPB_Property_H9_V2";
            this.cobxPB_Property_H9_V2.Size = new System.Drawing.Size(112, 22);
            this.cobxPB_Property_H9_V2.TabIndex = 144;
            this.cobxPB_Property_H9_V2.SelectedIndexChanged += new System.EventHandler(this.Event_ComboboxIndexChanged);
            this.cobxPB_Property_H9_V2.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // tbxPB_Property_H9_V2
            // 
            this.tbxPB_Property_H9_V2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbxPB_Property_H9_V2.Location = new System.Drawing.Point(147, 187);
            this.tbxPB_Property_H9_V2.Name = "tbxPB_Property_H9_V2";
            this.tbxPB_Property_H9_V2.Size = new System.Drawing.Size(113, 20);
            this.tbxPB_Property_H9_V2.TabIndex = 102;
            this.tbxPB_Property_H9_V2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Event_TextboxKeyPress);
            this.tbxPB_Property_H9_V2.Leave += new System.EventHandler(this.Event_TextboxLeave);
            this.tbxPB_Property_H9_V2.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // lblPB_Property_H10_V2
            // 
            this.lblPB_Property_H10_V2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPB_Property_H10_V2.Location = new System.Drawing.Point(144, 206);
            this.lblPB_Property_H10_V2.Name = "lblPB_Property_H10_V2";
            this.lblPB_Property_H10_V2.Size = new System.Drawing.Size(116, 16);
            this.lblPB_Property_H10_V2.TabIndex = 194;
            this.lblPB_Property_H10_V2.Text = "---------------------------";
            this.lblPB_Property_H10_V2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblPB_Property_H10_V2.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // lblPB_Property_H10_V3
            // 
            this.lblPB_Property_H10_V3.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPB_Property_H10_V3.Location = new System.Drawing.Point(263, 206);
            this.lblPB_Property_H10_V3.Name = "lblPB_Property_H10_V3";
            this.lblPB_Property_H10_V3.Size = new System.Drawing.Size(116, 16);
            this.lblPB_Property_H10_V3.TabIndex = 195;
            this.lblPB_Property_H10_V3.Text = "---------------------------";
            this.lblPB_Property_H10_V3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblPB_Property_H10_V4
            // 
            this.lblPB_Property_H10_V4.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPB_Property_H10_V4.Location = new System.Drawing.Point(382, 206);
            this.lblPB_Property_H10_V4.Name = "lblPB_Property_H10_V4";
            this.lblPB_Property_H10_V4.Size = new System.Drawing.Size(116, 16);
            this.lblPB_Property_H10_V4.TabIndex = 196;
            this.lblPB_Property_H10_V4.Text = "---------------------------";
            this.lblPB_Property_H10_V4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // chbxPB_Property_H10_V4
            // 
            this.chbxPB_Property_H10_V4.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chbxPB_Property_H10_V4.Location = new System.Drawing.Point(385, 208);
            this.chbxPB_Property_H10_V4.Name = "chbxPB_Property_H10_V4";
            this.chbxPB_Property_H10_V4.Size = new System.Drawing.Size(113, 14);
            this.chbxPB_Property_H10_V4.TabIndex = 205;
            this.chbxPB_Property_H10_V4.UseVisualStyleBackColor = true;
            this.chbxPB_Property_H10_V4.CheckedChanged += new System.EventHandler(this.Event_CheckboxChecked);
            this.chbxPB_Property_H10_V4.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // chbxPB_Property_H10_V3
            // 
            this.chbxPB_Property_H10_V3.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chbxPB_Property_H10_V3.Location = new System.Drawing.Point(266, 208);
            this.chbxPB_Property_H10_V3.Name = "chbxPB_Property_H10_V3";
            this.chbxPB_Property_H10_V3.Size = new System.Drawing.Size(113, 14);
            this.chbxPB_Property_H10_V3.TabIndex = 204;
            this.chbxPB_Property_H10_V3.UseVisualStyleBackColor = true;
            this.chbxPB_Property_H10_V3.CheckedChanged += new System.EventHandler(this.Event_CheckboxChecked);
            this.chbxPB_Property_H10_V3.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // chbxPB_Property_H10_V2
            // 
            this.chbxPB_Property_H10_V2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chbxPB_Property_H10_V2.Location = new System.Drawing.Point(147, 208);
            this.chbxPB_Property_H10_V2.Name = "chbxPB_Property_H10_V2";
            this.chbxPB_Property_H10_V2.Size = new System.Drawing.Size(113, 14);
            this.chbxPB_Property_H10_V2.TabIndex = 203;
            this.chbxPB_Property_H10_V2.UseVisualStyleBackColor = true;
            this.chbxPB_Property_H10_V2.CheckedChanged += new System.EventHandler(this.Event_CheckboxChecked);
            this.chbxPB_Property_H10_V2.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // cobxPB_Property_H10_V4
            // 
            this.cobxPB_Property_H10_V4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cobxPB_Property_H10_V4.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cobxPB_Property_H10_V4.FormattingEnabled = true;
            this.cobxPB_Property_H10_V4.Location = new System.Drawing.Point(385, 206);
            this.cobxPB_Property_H10_V4.Name = "cobxPB_Property_H10_V4";
            this.cobxPB_Property_H10_V4.Size = new System.Drawing.Size(112, 22);
            this.cobxPB_Property_H10_V4.TabIndex = 202;
            this.cobxPB_Property_H10_V4.SelectedIndexChanged += new System.EventHandler(this.Event_ComboboxIndexChanged);
            this.cobxPB_Property_H10_V4.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // cobxPB_Property_H10_V3
            // 
            this.cobxPB_Property_H10_V3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cobxPB_Property_H10_V3.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cobxPB_Property_H10_V3.FormattingEnabled = true;
            this.cobxPB_Property_H10_V3.Location = new System.Drawing.Point(266, 206);
            this.cobxPB_Property_H10_V3.Name = "cobxPB_Property_H10_V3";
            this.cobxPB_Property_H10_V3.Size = new System.Drawing.Size(112, 22);
            this.cobxPB_Property_H10_V3.TabIndex = 201;
            this.cobxPB_Property_H10_V3.SelectedIndexChanged += new System.EventHandler(this.Event_ComboboxIndexChanged);
            this.cobxPB_Property_H10_V3.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // cobxPB_Property_H10_V2
            // 
            this.cobxPB_Property_H10_V2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cobxPB_Property_H10_V2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cobxPB_Property_H10_V2.FormattingEnabled = true;
            this.cobxPB_Property_H10_V2.Location = new System.Drawing.Point(147, 206);
            this.cobxPB_Property_H10_V2.Name = "cobxPB_Property_H10_V2";
            this.cobxPB_Property_H10_V2.Size = new System.Drawing.Size(112, 22);
            this.cobxPB_Property_H10_V2.TabIndex = 200;
            this.cobxPB_Property_H10_V2.SelectedIndexChanged += new System.EventHandler(this.Event_ComboboxIndexChanged);
            this.cobxPB_Property_H10_V2.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // tbxPB_Property_H10_V2
            // 
            this.tbxPB_Property_H10_V2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbxPB_Property_H10_V2.Location = new System.Drawing.Point(147, 207);
            this.tbxPB_Property_H10_V2.Name = "tbxPB_Property_H10_V2";
            this.tbxPB_Property_H10_V2.Size = new System.Drawing.Size(113, 20);
            this.tbxPB_Property_H10_V2.TabIndex = 197;
            this.tbxPB_Property_H10_V2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Event_TextboxKeyPress);
            this.tbxPB_Property_H10_V2.Leave += new System.EventHandler(this.Event_TextboxLeave);
            this.tbxPB_Property_H10_V2.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // tbxPB_Property_H10_V3
            // 
            this.tbxPB_Property_H10_V3.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbxPB_Property_H10_V3.Location = new System.Drawing.Point(266, 207);
            this.tbxPB_Property_H10_V3.Name = "tbxPB_Property_H10_V3";
            this.tbxPB_Property_H10_V3.Size = new System.Drawing.Size(113, 20);
            this.tbxPB_Property_H10_V3.TabIndex = 198;
            this.tbxPB_Property_H10_V3.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Event_TextboxKeyPress);
            this.tbxPB_Property_H10_V3.Leave += new System.EventHandler(this.Event_TextboxLeave);
            this.tbxPB_Property_H10_V3.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // tbxPB_Property_H10_V4
            // 
            this.tbxPB_Property_H10_V4.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbxPB_Property_H10_V4.Location = new System.Drawing.Point(385, 207);
            this.tbxPB_Property_H10_V4.Name = "tbxPB_Property_H10_V4";
            this.tbxPB_Property_H10_V4.Size = new System.Drawing.Size(113, 20);
            this.tbxPB_Property_H10_V4.TabIndex = 199;
            this.tbxPB_Property_H10_V4.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Event_TextboxKeyPress);
            this.tbxPB_Property_H10_V4.Leave += new System.EventHandler(this.Event_TextboxLeave);
            this.tbxPB_Property_H10_V4.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Event_WFormMouseMove);
            // 
            // spDown
            // 
            this.spDown.BackColor = System.Drawing.Color.DarkGray;
            this.spDown.Dock = System.Windows.Forms.DockStyle.Top;
            this.spDown.Location = new System.Drawing.Point(0, 231);
            this.spDown.Name = "spDown";
            this.spDown.Size = new System.Drawing.Size(504, 10);
            this.spDown.TabIndex = 78;
            this.spDown.TabStop = false;
            // 
            // plBottom
            // 
            this.plBottom.Controls.Add(this.lblDescriptionHeader);
            this.plBottom.Controls.Add(this.lblDescription);
            this.plBottom.Dock = System.Windows.Forms.DockStyle.Fill;
            this.plBottom.Location = new System.Drawing.Point(0, 241);
            this.plBottom.Name = "plBottom";
            this.plBottom.Size = new System.Drawing.Size(504, 60);
            this.plBottom.TabIndex = 79;
            // 
            // lblDescriptionHeader
            // 
            this.lblDescriptionHeader.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDescriptionHeader.Location = new System.Drawing.Point(0, 3);
            this.lblDescriptionHeader.Name = "lblDescriptionHeader";
            this.lblDescriptionHeader.Size = new System.Drawing.Size(483, 21);
            this.lblDescriptionHeader.TabIndex = 74;
            this.lblDescriptionHeader.Text = "Header";
            this.lblDescriptionHeader.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblDescription
            // 
            this.lblDescription.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblDescription.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDescription.Location = new System.Drawing.Point(0, 24);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(501, 36);
            this.lblDescription.TabIndex = 54;
            this.lblDescription.Text = "Description";
            // 
            // epErrorProvider
            // 
            this.epErrorProvider.ContainerControl = this;
            // 
            // PropertyBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this.plBottom);
            this.Controls.Add(this.spDown);
            this.Controls.Add(this.plTop);
            this.Name = "PropertyBox";
            this.Size = new System.Drawing.Size(504, 301);
            this.Leave += new System.EventHandler(this.PropertyBox_Leave);
            this.plTop.ResumeLayout(false);
            this.plTop.PerformLayout();
            this.plBottom.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.epErrorProvider)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
