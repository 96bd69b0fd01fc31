namespace IEC60870_Konfigurator
{
    partial class FormMultiObject
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMultiObject));
            this.lblFormMultiObject_StartAdr = new System.Windows.Forms.Label();
            this.lblFormMultiObject_Type = new System.Windows.Forms.Label();
            this.lblFormMultiObject_Count = new System.Windows.Forms.Label();
            this.btnMain_Ok = new System.Windows.Forms.Button();
            this.lblObjectName = new System.Windows.Forms.Label();
            this.btnMain_Cancel = new System.Windows.Forms.Button();
            this.ttTooltip = new System.Windows.Forms.ToolTip(this.components);
            this.tbxAdr3 = new System.Windows.Forms.NumericUpDown();
            this.tbxAdr1 = new System.Windows.Forms.NumericUpDown();
            this.tbxAdr2 = new System.Windows.Forms.NumericUpDown();
            this.tbxCount = new System.Windows.Forms.NumericUpDown();
            this.tbxTotal = new System.Windows.Forms.NumericUpDown();
            this.lblFormMultiObject_StartAdrTotal = new System.Windows.Forms.Label();
            this.chbxFormMultiObject_CopyProperties = new System.Windows.Forms.CheckBox();
            this.chbxFormMultiObject_CopyVar = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.tbxAdr3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbxAdr1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbxAdr2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbxCount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbxTotal)).BeginInit();
            this.SuspendLayout();
            // 
            // lblFormMultiObject_StartAdr
            // 
            this.lblFormMultiObject_StartAdr.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFormMultiObject_StartAdr.Location = new System.Drawing.Point(14, 66);
            this.lblFormMultiObject_StartAdr.Name = "lblFormMultiObject_StartAdr";
            this.lblFormMultiObject_StartAdr.Size = new System.Drawing.Size(98, 26);
            this.lblFormMultiObject_StartAdr.TabIndex = 53;
            this.lblFormMultiObject_StartAdr.Text = "Start Adresse:";
            this.lblFormMultiObject_StartAdr.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblFormMultiObject_Type
            // 
            this.lblFormMultiObject_Type.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFormMultiObject_Type.Location = new System.Drawing.Point(14, 10);
            this.lblFormMultiObject_Type.Name = "lblFormMultiObject_Type";
            this.lblFormMultiObject_Type.Size = new System.Drawing.Size(98, 26);
            this.lblFormMultiObject_Type.TabIndex = 57;
            this.lblFormMultiObject_Type.Text = "Typ:";
            this.lblFormMultiObject_Type.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblFormMultiObject_Count
            // 
            this.lblFormMultiObject_Count.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFormMultiObject_Count.Location = new System.Drawing.Point(14, 38);
            this.lblFormMultiObject_Count.Name = "lblFormMultiObject_Count";
            this.lblFormMultiObject_Count.Size = new System.Drawing.Size(98, 26);
            this.lblFormMultiObject_Count.TabIndex = 58;
            this.lblFormMultiObject_Count.Text = "Anzahl:";
            this.lblFormMultiObject_Count.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnMain_Ok
            // 
            this.btnMain_Ok.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnMain_Ok.Location = new System.Drawing.Point(216, 194);
            this.btnMain_Ok.Name = "btnMain_Ok";
            this.btnMain_Ok.Size = new System.Drawing.Size(79, 26);
            this.btnMain_Ok.TabIndex = 60;
            this.btnMain_Ok.Text = "Ok";
            this.btnMain_Ok.UseVisualStyleBackColor = true;
            this.btnMain_Ok.Click += new System.EventHandler(this.Button_Click);
            // 
            // lblObjectName
            // 
            this.lblObjectName.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblObjectName.Location = new System.Drawing.Point(134, 11);
            this.lblObjectName.Name = "lblObjectName";
            this.lblObjectName.Size = new System.Drawing.Size(161, 26);
            this.lblObjectName.TabIndex = 61;
            this.lblObjectName.Text = "'IObj01M_SP_NA'";
            this.lblObjectName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnMain_Cancel
            // 
            this.btnMain_Cancel.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnMain_Cancel.Location = new System.Drawing.Point(131, 194);
            this.btnMain_Cancel.Name = "btnMain_Cancel";
            this.btnMain_Cancel.Size = new System.Drawing.Size(79, 26);
            this.btnMain_Cancel.TabIndex = 62;
            this.btnMain_Cancel.Text = "Abbrechen";
            this.btnMain_Cancel.UseVisualStyleBackColor = true;
            this.btnMain_Cancel.Click += new System.EventHandler(this.Button_Click);
            // 
            // tbxAdr3
            // 
            this.tbxAdr3.Location = new System.Drawing.Point(131, 70);
            this.tbxAdr3.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.tbxAdr3.Name = "tbxAdr3";
            this.tbxAdr3.Size = new System.Drawing.Size(50, 22);
            this.tbxAdr3.TabIndex = 63;
            this.tbxAdr3.Value = new decimal(new int[] { 255, 0, 0, 0 });
            this.tbxAdr3.ValueChanged += new System.EventHandler(this.AddressBox_ValueChanged);
            // 
            // tbxAdr1
            // 
            this.tbxAdr1.Location = new System.Drawing.Point(245, 70);
            this.tbxAdr1.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.tbxAdr1.Name = "tbxAdr1";
            this.tbxAdr1.Size = new System.Drawing.Size(50, 22);
            this.tbxAdr1.TabIndex = 64;
            this.tbxAdr1.Value = new decimal(new int[] { 255, 0, 0, 0 });
            this.tbxAdr1.ValueChanged += new System.EventHandler(this.AddressBox_ValueChanged);
            // 
            // tbxAdr2
            // 
            this.tbxAdr2.Location = new System.Drawing.Point(186, 70);
            this.tbxAdr2.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.tbxAdr2.Name = "tbxAdr2";
            this.tbxAdr2.Size = new System.Drawing.Size(50, 22);
            this.tbxAdr2.TabIndex = 65;
            this.tbxAdr2.Value = new decimal(new int[] { 255, 0, 0, 0 });
            this.tbxAdr2.ValueChanged += new System.EventHandler(this.AddressBox_ValueChanged);
            // 
            // tbxCount
            // 
            this.tbxCount.Location = new System.Drawing.Point(131, 41);
            this.tbxCount.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.tbxCount.Name = "tbxCount";
            this.tbxCount.Size = new System.Drawing.Size(164, 22);
            this.tbxCount.TabIndex = 66;
            this.tbxCount.Value = new decimal(new int[] { 10, 0, 0, 0 });
            // 
            // tbxTotal
            // 
            this.tbxTotal.Location = new System.Drawing.Point(131, 100);
            this.tbxTotal.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.tbxTotal.Name = "tbxTotal";
            this.tbxTotal.Size = new System.Drawing.Size(164, 22);
            this.tbxTotal.TabIndex = 68;
            this.tbxTotal.Value = new decimal(new int[] { 255, 0, 0, 0 });
            this.tbxTotal.ValueChanged += new System.EventHandler(this.AddressBox_ValueChanged);
            // 
            // lblFormMultiObject_StartAdrTotal
            // 
            this.lblFormMultiObject_StartAdrTotal.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFormMultiObject_StartAdrTotal.Location = new System.Drawing.Point(14, 96);
            this.lblFormMultiObject_StartAdrTotal.Name = "lblFormMultiObject_StartAdrTotal";
            this.lblFormMultiObject_StartAdrTotal.Size = new System.Drawing.Size(98, 26);
            this.lblFormMultiObject_StartAdrTotal.TabIndex = 67;
            this.lblFormMultiObject_StartAdrTotal.Text = "Start Adresse:";
            this.lblFormMultiObject_StartAdrTotal.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // chbxFormMultiObject_CopyProperties
            // 
            this.chbxFormMultiObject_CopyProperties.Checked = true;
            this.chbxFormMultiObject_CopyProperties.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbxFormMultiObject_CopyProperties.Location = new System.Drawing.Point(14, 128);
            this.chbxFormMultiObject_CopyProperties.Name = "chbxFormMultiObject_CopyProperties";
            this.chbxFormMultiObject_CopyProperties.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chbxFormMultiObject_CopyProperties.Size = new System.Drawing.Size(127, 25);
            this.chbxFormMultiObject_CopyProperties.TabIndex = 69;
            this.chbxFormMultiObject_CopyProperties.Text = ":Eigenschaften";
            this.chbxFormMultiObject_CopyProperties.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chbxFormMultiObject_CopyProperties.UseVisualStyleBackColor = true;
            // 
            // chbxFormMultiObject_CopyVar
            // 
            this.chbxFormMultiObject_CopyVar.Checked = true;
            this.chbxFormMultiObject_CopyVar.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbxFormMultiObject_CopyVar.Location = new System.Drawing.Point(14, 159);
            this.chbxFormMultiObject_CopyVar.Name = "chbxFormMultiObject_CopyVar";
            this.chbxFormMultiObject_CopyVar.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chbxFormMultiObject_CopyVar.Size = new System.Drawing.Size(127, 25);
            this.chbxFormMultiObject_CopyVar.TabIndex = 70;
            this.chbxFormMultiObject_CopyVar.Text = ":Variablen";
            this.chbxFormMultiObject_CopyVar.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chbxFormMultiObject_CopyVar.UseVisualStyleBackColor = true;
            // 
            // FormMultiObject
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.AliceBlue;
            this.ClientSize = new System.Drawing.Size(301, 230);
            this.Controls.Add(this.chbxFormMultiObject_CopyVar);
            this.Controls.Add(this.chbxFormMultiObject_CopyProperties);
            this.Controls.Add(this.tbxTotal);
            this.Controls.Add(this.lblFormMultiObject_StartAdrTotal);
            this.Controls.Add(this.tbxCount);
            this.Controls.Add(this.tbxAdr2);
            this.Controls.Add(this.tbxAdr1);
            this.Controls.Add(this.tbxAdr3);
            this.Controls.Add(this.btnMain_Cancel);
            this.Controls.Add(this.lblObjectName);
            this.Controls.Add(this.btnMain_Ok);
            this.Controls.Add(this.lblFormMultiObject_Count);
            this.Controls.Add(this.lblFormMultiObject_Type);
            this.Controls.Add(this.lblFormMultiObject_StartAdr);
            this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormMultiObject";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Einfügen mehrer Objekte gleichen Typs";
            ((System.ComponentModel.ISupportInitialize)(this.tbxAdr3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbxAdr1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbxAdr2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbxCount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbxTotal)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label lblFormMultiObject_StartAdr;
        private System.Windows.Forms.Label lblFormMultiObject_Type;
        private System.Windows.Forms.Label lblFormMultiObject_Count;
        private System.Windows.Forms.Button btnMain_Ok;
        private System.Windows.Forms.Label lblObjectName;
        private System.Windows.Forms.Button btnMain_Cancel;
        private System.Windows.Forms.ToolTip ttTooltip;
        private System.Windows.Forms.NumericUpDown tbxAdr3;
        private System.Windows.Forms.NumericUpDown tbxAdr1;
        private System.Windows.Forms.NumericUpDown tbxAdr2;
        private System.Windows.Forms.NumericUpDown tbxCount;
        private System.Windows.Forms.NumericUpDown tbxTotal;
        private System.Windows.Forms.Label lblFormMultiObject_StartAdrTotal;
        private System.Windows.Forms.CheckBox chbxFormMultiObject_CopyProperties;
        private System.Windows.Forms.CheckBox chbxFormMultiObject_CopyVar;
    }
}
