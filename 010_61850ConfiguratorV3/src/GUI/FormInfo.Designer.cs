namespace _61850ConfiguratorV3.GUI
{
    partial class FormInfo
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormInfo));
            this.lblFormInfo_Target_Val = new System.Windows.Forms.Label();
            this.lblFormInfo_Target = new System.Windows.Forms.Label();
            this.dgvVersion = new System.Windows.Forms.DataGridView();
            this.lblFormInfo_XMLVersion_Val = new System.Windows.Forms.Label();
            this.lblFormInfo_XMLVersion = new System.Windows.Forms.Label();
            this.lblFormInfo_PRGDatum_Val = new System.Windows.Forms.Label();
            this.lblFormInfo_PRGVersion_Val = new System.Windows.Forms.Label();
            this.lblFormInfo_PRGName = new System.Windows.Forms.Label();
            this.lblFormInfo_PRGDatum = new System.Windows.Forms.Label();
            this.lblFormInfo_PRGVersion = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pbVendor = new System.Windows.Forms.PictureBox();
            this.lblFormInfo_ClientNodeCnt_Val = new System.Windows.Forms.Label();
            this.lblFormInfo_ClientNodeCnt = new System.Windows.Forms.Label();
            this.lblFormInfo_ServerNodeCnt_Val = new System.Windows.Forms.Label();
            this.lblFormInfo_ServerNodeCnt = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.dgvVersion)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbVendor)).BeginInit();
            this.SuspendLayout();
            // 
            // lblFormInfo_Target_Val
            // 
            this.lblFormInfo_Target_Val.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFormInfo_Target_Val.Location = new System.Drawing.Point(563, 123);
            this.lblFormInfo_Target_Val.Name = "lblFormInfo_Target_Val";
            this.lblFormInfo_Target_Val.Size = new System.Drawing.Size(138, 21);
            this.lblFormInfo_Target_Val.TabIndex = 39;
            this.lblFormInfo_Target_Val.Text = "###";
            this.lblFormInfo_Target_Val.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblFormInfo_Target_Val.Visible = false;
            // 
            // lblFormInfo_Target
            // 
            this.lblFormInfo_Target.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFormInfo_Target.Location = new System.Drawing.Point(416, 123);
            this.lblFormInfo_Target.Name = "lblFormInfo_Target";
            this.lblFormInfo_Target.Size = new System.Drawing.Size(141, 21);
            this.lblFormInfo_Target.TabIndex = 38;
            this.lblFormInfo_Target.Text = "Target:";
            this.lblFormInfo_Target.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblFormInfo_Target.Visible = false;
            // 
            // dgvVersion
            // 
            this.dgvVersion.AllowUserToAddRows = false;
            this.dgvVersion.AllowUserToDeleteRows = false;
            this.dgvVersion.AllowUserToOrderColumns = true;
            this.dgvVersion.AllowUserToResizeColumns = false;
            this.dgvVersion.AllowUserToResizeRows = false;
            this.dgvVersion.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvVersion.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.dgvVersion.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvVersion.DefaultCellStyle = dataGridViewCellStyle1;
            this.dgvVersion.Location = new System.Drawing.Point(0, 218);
            this.dgvVersion.MultiSelect = false;
            this.dgvVersion.Name = "dgvVersion";
            this.dgvVersion.ReadOnly = true;
            this.dgvVersion.RowHeadersVisible = false;
            this.dgvVersion.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvVersion.Size = new System.Drawing.Size(723, 404);
            this.dgvVersion.TabIndex = 37;
            // 
            // lblFormInfo_XMLVersion_Val
            // 
            this.lblFormInfo_XMLVersion_Val.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFormInfo_XMLVersion_Val.Location = new System.Drawing.Point(206, 169);
            this.lblFormInfo_XMLVersion_Val.Name = "lblFormInfo_XMLVersion_Val";
            this.lblFormInfo_XMLVersion_Val.Size = new System.Drawing.Size(146, 21);
            this.lblFormInfo_XMLVersion_Val.TabIndex = 36;
            this.lblFormInfo_XMLVersion_Val.Text = "###";
            this.lblFormInfo_XMLVersion_Val.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblFormInfo_XMLVersion
            // 
            this.lblFormInfo_XMLVersion.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFormInfo_XMLVersion.Location = new System.Drawing.Point(11, 169);
            this.lblFormInfo_XMLVersion.Name = "lblFormInfo_XMLVersion";
            this.lblFormInfo_XMLVersion.Size = new System.Drawing.Size(189, 21);
            this.lblFormInfo_XMLVersion.TabIndex = 35;
            this.lblFormInfo_XMLVersion.Text = "IEC61850ConfiguratorV3.xml:";
            this.lblFormInfo_XMLVersion.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblFormInfo_PRGDatum_Val
            // 
            this.lblFormInfo_PRGDatum_Val.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFormInfo_PRGDatum_Val.Location = new System.Drawing.Point(206, 146);
            this.lblFormInfo_PRGDatum_Val.Name = "lblFormInfo_PRGDatum_Val";
            this.lblFormInfo_PRGDatum_Val.Size = new System.Drawing.Size(146, 21);
            this.lblFormInfo_PRGDatum_Val.TabIndex = 34;
            this.lblFormInfo_PRGDatum_Val.Text = "###";
            this.lblFormInfo_PRGDatum_Val.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblFormInfo_PRGVersion_Val
            // 
            this.lblFormInfo_PRGVersion_Val.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFormInfo_PRGVersion_Val.Location = new System.Drawing.Point(206, 123);
            this.lblFormInfo_PRGVersion_Val.Name = "lblFormInfo_PRGVersion_Val";
            this.lblFormInfo_PRGVersion_Val.Size = new System.Drawing.Size(146, 21);
            this.lblFormInfo_PRGVersion_Val.TabIndex = 33;
            this.lblFormInfo_PRGVersion_Val.Text = "###";
            this.lblFormInfo_PRGVersion_Val.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblFormInfo_PRGName
            // 
            this.lblFormInfo_PRGName.Font = new System.Drawing.Font("Calibri", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFormInfo_PRGName.Location = new System.Drawing.Point(225, 27);
            this.lblFormInfo_PRGName.Name = "lblFormInfo_PRGName";
            this.lblFormInfo_PRGName.Size = new System.Drawing.Size(480, 39);
            this.lblFormInfo_PRGName.TabIndex = 2;
            this.lblFormInfo_PRGName.Text = "Me";
            this.lblFormInfo_PRGName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblFormInfo_PRGDatum
            // 
            this.lblFormInfo_PRGDatum.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFormInfo_PRGDatum.Location = new System.Drawing.Point(11, 146);
            this.lblFormInfo_PRGDatum.Name = "lblFormInfo_PRGDatum";
            this.lblFormInfo_PRGDatum.Size = new System.Drawing.Size(170, 21);
            this.lblFormInfo_PRGDatum.TabIndex = 32;
            this.lblFormInfo_PRGDatum.Text = "Datum:";
            this.lblFormInfo_PRGDatum.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblFormInfo_PRGVersion
            // 
            this.lblFormInfo_PRGVersion.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFormInfo_PRGVersion.Location = new System.Drawing.Point(11, 123);
            this.lblFormInfo_PRGVersion.Name = "lblFormInfo_PRGVersion";
            this.lblFormInfo_PRGVersion.Size = new System.Drawing.Size(170, 21);
            this.lblFormInfo_PRGVersion.TabIndex = 31;
            this.lblFormInfo_PRGVersion.Text = "Version:";
            this.lblFormInfo_PRGVersion.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.lblFormInfo_PRGName);
            this.panel1.Controls.Add(this.pbVendor);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(723, 89);
            this.panel1.TabIndex = 30;
            // 
            // pbVendor
            // 
            this.pbVendor.BackgroundImage = global::_61850ConfiguratorV3.Properties.Resources.oblerio_logo;
            this.pbVendor.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.pbVendor.Location = new System.Drawing.Point(14, 8);
            this.pbVendor.Name = "pbVendor";
            this.pbVendor.Size = new System.Drawing.Size(139, 78);
            this.pbVendor.TabIndex = 0;
            this.pbVendor.TabStop = false;
            // 
            // lblFormInfo_ClientNodeCnt_Val
            // 
            this.lblFormInfo_ClientNodeCnt_Val.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFormInfo_ClientNodeCnt_Val.Location = new System.Drawing.Point(563, 146);
            this.lblFormInfo_ClientNodeCnt_Val.Name = "lblFormInfo_ClientNodeCnt_Val";
            this.lblFormInfo_ClientNodeCnt_Val.Size = new System.Drawing.Size(138, 21);
            this.lblFormInfo_ClientNodeCnt_Val.TabIndex = 41;
            this.lblFormInfo_ClientNodeCnt_Val.Text = "###";
            this.lblFormInfo_ClientNodeCnt_Val.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblFormInfo_ClientNodeCnt
            // 
            this.lblFormInfo_ClientNodeCnt.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFormInfo_ClientNodeCnt.Location = new System.Drawing.Point(416, 146);
            this.lblFormInfo_ClientNodeCnt.Name = "lblFormInfo_ClientNodeCnt";
            this.lblFormInfo_ClientNodeCnt.Size = new System.Drawing.Size(141, 21);
            this.lblFormInfo_ClientNodeCnt.TabIndex = 40;
            this.lblFormInfo_ClientNodeCnt.Text = "Anzahl Client Objekte:";
            this.lblFormInfo_ClientNodeCnt.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblFormInfo_ServerNodeCnt_Val
            // 
            this.lblFormInfo_ServerNodeCnt_Val.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFormInfo_ServerNodeCnt_Val.Location = new System.Drawing.Point(563, 169);
            this.lblFormInfo_ServerNodeCnt_Val.Name = "lblFormInfo_ServerNodeCnt_Val";
            this.lblFormInfo_ServerNodeCnt_Val.Size = new System.Drawing.Size(138, 21);
            this.lblFormInfo_ServerNodeCnt_Val.TabIndex = 43;
            this.lblFormInfo_ServerNodeCnt_Val.Text = "###";
            this.lblFormInfo_ServerNodeCnt_Val.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblFormInfo_ServerNodeCnt
            // 
            this.lblFormInfo_ServerNodeCnt.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFormInfo_ServerNodeCnt.Location = new System.Drawing.Point(416, 169);
            this.lblFormInfo_ServerNodeCnt.Name = "lblFormInfo_ServerNodeCnt";
            this.lblFormInfo_ServerNodeCnt.Size = new System.Drawing.Size(141, 21);
            this.lblFormInfo_ServerNodeCnt.TabIndex = 42;
            this.lblFormInfo_ServerNodeCnt.Text = "Anzahl Server Objekte:";
            this.lblFormInfo_ServerNodeCnt.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // FormInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(723, 622);
            this.Controls.Add(this.lblFormInfo_ServerNodeCnt_Val);
            this.Controls.Add(this.lblFormInfo_ServerNodeCnt);
            this.Controls.Add(this.lblFormInfo_ClientNodeCnt_Val);
            this.Controls.Add(this.lblFormInfo_ClientNodeCnt);
            this.Controls.Add(this.lblFormInfo_Target_Val);
            this.Controls.Add(this.lblFormInfo_Target);
            this.Controls.Add(this.dgvVersion);
            this.Controls.Add(this.lblFormInfo_XMLVersion_Val);
            this.Controls.Add(this.lblFormInfo_XMLVersion);
            this.Controls.Add(this.lblFormInfo_PRGDatum_Val);
            this.Controls.Add(this.lblFormInfo_PRGVersion_Val);
            this.Controls.Add(this.lblFormInfo_PRGDatum);
            this.Controls.Add(this.lblFormInfo_PRGVersion);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormInfo";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Info";
            this.Load += new System.EventHandler(this.FormInfo_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgvVersion)).EndInit();
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbVendor)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label lblFormInfo_Target_Val;
        private System.Windows.Forms.Label lblFormInfo_Target;
        private System.Windows.Forms.PictureBox pbVendor;
        private System.Windows.Forms.DataGridView dgvVersion;
        private System.Windows.Forms.Label lblFormInfo_XMLVersion_Val;
        private System.Windows.Forms.Label lblFormInfo_XMLVersion;
        private System.Windows.Forms.Label lblFormInfo_PRGDatum_Val;
        private System.Windows.Forms.Label lblFormInfo_PRGVersion_Val;
        private System.Windows.Forms.Label lblFormInfo_PRGName;
        private System.Windows.Forms.Label lblFormInfo_PRGDatum;
        private System.Windows.Forms.Label lblFormInfo_PRGVersion;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label lblFormInfo_ClientNodeCnt_Val;
        private System.Windows.Forms.Label lblFormInfo_ClientNodeCnt;
        private System.Windows.Forms.Label lblFormInfo_ServerNodeCnt_Val;
        private System.Windows.Forms.Label lblFormInfo_ServerNodeCnt;
    }
}
