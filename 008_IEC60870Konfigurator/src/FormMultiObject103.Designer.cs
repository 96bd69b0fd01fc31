namespace IEC60870_Konfigurator
{
    partial class FormMultiObject103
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMultiObject103));
            this.lblFormMultiObject_Type = new System.Windows.Forms.Label();
            this.lblFormMultiObject_Count = new System.Windows.Forms.Label();
            this.btnMain_Ok = new System.Windows.Forms.Button();
            this.lblObjectName = new System.Windows.Forms.Label();
            this.btnMain_Cancel = new System.Windows.Forms.Button();
            this.ttTooltip = new System.Windows.Forms.ToolTip(this.components);
            this.tbxCount = new System.Windows.Forms.NumericUpDown();
            this.tbxTotal = new System.Windows.Forms.NumericUpDown();
            this.lblFormMultiObject103_StartInfoNr = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.tbxCount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbxTotal)).BeginInit();
            this.SuspendLayout();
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
            this.btnMain_Ok.Location = new System.Drawing.Point(216, 97);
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
            this.btnMain_Cancel.Location = new System.Drawing.Point(131, 97);
            this.btnMain_Cancel.Name = "btnMain_Cancel";
            this.btnMain_Cancel.Size = new System.Drawing.Size(79, 26);
            this.btnMain_Cancel.TabIndex = 62;
            this.btnMain_Cancel.Text = "Abbrechen";
            this.btnMain_Cancel.UseVisualStyleBackColor = true;
            this.btnMain_Cancel.Click += new System.EventHandler(this.Button_Click);
            // 
            // tbxCount
            // 
            this.tbxCount.Location = new System.Drawing.Point(131, 41);
            this.tbxCount.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.tbxCount.Name = "tbxCount";
            this.tbxCount.Size = new System.Drawing.Size(164, 22);
            this.tbxCount.TabIndex = 66;
            this.tbxCount.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            // 
            // tbxTotal
            // 
            this.tbxTotal.Location = new System.Drawing.Point(131, 69);
            this.tbxTotal.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.tbxTotal.Name = "tbxTotal";
            this.tbxTotal.Size = new System.Drawing.Size(164, 22);
            this.tbxTotal.TabIndex = 68;
            this.tbxTotal.Value = new decimal(new int[] {
            255,
            0,
            0,
            0});
            // 
            // lblFormMultiObject103_StartInfoNr
            // 
            this.lblFormMultiObject103_StartInfoNr.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFormMultiObject103_StartInfoNr.Location = new System.Drawing.Point(14, 65);
            this.lblFormMultiObject103_StartInfoNr.Name = "lblFormMultiObject103_StartInfoNr";
            this.lblFormMultiObject103_StartInfoNr.Size = new System.Drawing.Size(98, 26);
            this.lblFormMultiObject103_StartInfoNr.TabIndex = 67;
            this.lblFormMultiObject103_StartInfoNr.Text = "Start Infono:";
            this.lblFormMultiObject103_StartInfoNr.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // FormMultiObject103
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.AliceBlue;
            this.ClientSize = new System.Drawing.Size(301, 129);
            this.Controls.Add(this.tbxTotal);
            this.Controls.Add(this.lblFormMultiObject103_StartInfoNr);
            this.Controls.Add(this.tbxCount);
            this.Controls.Add(this.btnMain_Cancel);
            this.Controls.Add(this.lblObjectName);
            this.Controls.Add(this.btnMain_Ok);
            this.Controls.Add(this.lblFormMultiObject_Count);
            this.Controls.Add(this.lblFormMultiObject_Type);
            this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormMultiObject103";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Einfügen mehrer Objekte gleichen Typs";
            ((System.ComponentModel.ISupportInitialize)(this.tbxCount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbxTotal)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Label lblFormMultiObject_Type;
        private System.Windows.Forms.Label lblFormMultiObject_Count;
        private System.Windows.Forms.Button btnMain_Ok;
        private System.Windows.Forms.Label lblObjectName;
        private System.Windows.Forms.Button btnMain_Cancel;
        private System.Windows.Forms.ToolTip ttTooltip;
        private System.Windows.Forms.NumericUpDown tbxCount;
        private System.Windows.Forms.NumericUpDown tbxTotal;
        private System.Windows.Forms.Label lblFormMultiObject103_StartInfoNr;
    }
}
