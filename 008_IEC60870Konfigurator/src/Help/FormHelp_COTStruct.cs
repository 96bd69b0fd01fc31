/*
 * Shows a fixed-size help dialog with a cause-of-transmission picture, a description line above it
 * and two captions below it. The picture is chosen by the current language, and all texts come
 * from the language model, keyed by control name or message key.
 */
using IEC60870_Konfigurator.Properties;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace IEC60870_Konfigurator.Help
{
    public class FormHelp_COTStruct : Form
    {
        private IContainer components;

        private Label lblDescription;
        private Panel panel1;
        private PictureBox pbHelp;
        private Label lblFormHelp_COTStruct_UnStruct;
        private Label lblFormHelp_COTStruct_Struct;

        public FormHelp_COTStruct()
        {
            InitializeComponent();

            // ToLower makes "EN" and "en" both pick the English image; every other language code,
            // including an unknown one, falls back to the German image.
            if (CGlobal.sCurrentLanguage.ToLower() == "en")
            {
                pbHelp.BackgroundImage = Resources.COTStructEN;
            }
            else
            {
                pbHelp.BackgroundImage = Resources.COTStructDE;
            }

            // The lookup key is the Name set in InitializeComponent, so that call must run first;
            // otherwise the title lookup would use an empty name.
            this.Text = CGlobal.cLanguageModel.GetElementText(this.Name);
            lblDescription.Text = CGlobal.cLanguageModel.GetElementText("sMsg_Help_COTStruct");

            // Replaces the designer placeholder "label1" in both bottom-panel captions.
            lblFormHelp_COTStruct_Struct.Text = CGlobal.cLanguageModel.GetElementText(lblFormHelp_COTStruct_Struct.Name);
            lblFormHelp_COTStruct_UnStruct.Text = CGlobal.cLanguageModel.GetElementText(lblFormHelp_COTStruct_UnStruct.Name);

        }

        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never creates components, so this null check stops Dispose from
            // throwing.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormHelp_COTStruct));
            this.lblDescription = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pbHelp = new System.Windows.Forms.PictureBox();
            this.lblFormHelp_COTStruct_Struct = new System.Windows.Forms.Label();
            this.lblFormHelp_COTStruct_UnStruct = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbHelp)).BeginInit();
            this.SuspendLayout();
            // 
            // lblDescription
            // 
            this.lblDescription.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblDescription.Font = new System.Drawing.Font("Calibri", 12F);
            this.lblDescription.Location = new System.Drawing.Point(0, 0);
            this.lblDescription.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(656, 42);
            this.lblDescription.TabIndex = 9;
            this.lblDescription.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.lblFormHelp_COTStruct_UnStruct);
            this.panel1.Controls.Add(this.lblFormHelp_COTStruct_Struct);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 545);
            this.panel1.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(656, 50);
            this.panel1.TabIndex = 11;
            // 
            // pbHelp
            // 
            this.pbHelp.BackColor = System.Drawing.Color.White;
            this.pbHelp.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.pbHelp.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pbHelp.InitialImage = null;
            this.pbHelp.Location = new System.Drawing.Point(0, 42);
            this.pbHelp.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.pbHelp.Name = "pbHelp";
            this.pbHelp.Size = new System.Drawing.Size(656, 503);
            this.pbHelp.TabIndex = 10;
            this.pbHelp.TabStop = false;
            // 
            // lblFormHelp_COTStruct_Struct
            // 
            this.lblFormHelp_COTStruct_Struct.Location = new System.Drawing.Point(77, 4);
            this.lblFormHelp_COTStruct_Struct.Name = "lblFormHelp_COTStruct_Struct";
            this.lblFormHelp_COTStruct_Struct.Size = new System.Drawing.Size(163, 29);
            this.lblFormHelp_COTStruct_Struct.TabIndex = 0;
            this.lblFormHelp_COTStruct_Struct.Text = "label1";
            this.lblFormHelp_COTStruct_Struct.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblFormHelp_COTStruct_UnStruct
            // 
            this.lblFormHelp_COTStruct_UnStruct.Location = new System.Drawing.Point(413, 4);
            this.lblFormHelp_COTStruct_UnStruct.Name = "lblFormHelp_COTStruct_UnStruct";
            this.lblFormHelp_COTStruct_UnStruct.Size = new System.Drawing.Size(168, 29);
            this.lblFormHelp_COTStruct_UnStruct.TabIndex = 1;
            this.lblFormHelp_COTStruct_UnStruct.Text = "label1";
            this.lblFormHelp_COTStruct_UnStruct.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // FormHelp_COTStruct
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 19F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(656, 595);
            this.Controls.Add(this.pbHelp);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.lblDescription);
            this.Font = new System.Drawing.Font("Calibri", 12F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormHelp_COTStruct";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "FormHelp_COTStruct";
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbHelp)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
