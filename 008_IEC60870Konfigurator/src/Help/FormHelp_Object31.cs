/*
 * Shows a help picture centred in the dialog, with labels to its left and top that annotate an
 * upper half and a lower half of the diagram. The constructor builds the controls, then sets the
 * title and ten annotation labels one by one from the language model, keyed by each control's
 * Name.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace IEC60870_Konfigurator.Help
{
    public class FormHelp_Object31 : Form
    {
        private IContainer components;
        private Label lblDNP3Value;
        private Label lblDescription;
        /// <summary>
        /// Fixed size and position, not docked. The annotation labels' coordinates assume this
        /// placement, so moving the picture means moving them as well.
        /// </summary>
        private PictureBox pbFrame;
        private Label lblFormHelp_Obj31_InputON;
        private Label lblFormHelp_Obj31_InputOFF;
        private Label lblFormHelp_Obj31_TelecontrolSignal;
        /// <summary>
        /// Fields ending in _2 are the lower-half copies of the upper labels. Each has its own Name
        /// and so its own language key.
        /// </summary>
        private Label lblFormHelp_Obj31_TelecontrolSignal_2;
        private Label lblFormHelp_Obj31_InputOFF_2;
        private Label lblFormHelp_Obj31_InputON_2;
        private Label lblFormHelp_Obj31_Behaviour1;
        private Label lblFormHelp_Obj31_Behaviour2;
        private Label lblFormHelp_Obj31_UnitTime;
        private Label lblFormHelp_Obj31_UnitTime_2;

        public FormHelp_Object31()
        {
            InitializeComponent();

            this.Text = CGlobal.cLanguageModel.GetElementText(this.Name);

            // Each label is assigned explicitly, so a new label needs its own line here.
            // lblDNP3Value and lblDescription are not looked up and keep their designer settings.
            lblFormHelp_Obj31_Behaviour1.Text = CGlobal.cLanguageModel.GetElementText(lblFormHelp_Obj31_Behaviour1.Name);
            lblFormHelp_Obj31_Behaviour2.Text = CGlobal.cLanguageModel.GetElementText(lblFormHelp_Obj31_Behaviour2.Name);
            lblFormHelp_Obj31_InputON.Text = CGlobal.cLanguageModel.GetElementText(lblFormHelp_Obj31_InputON.Name);
            lblFormHelp_Obj31_InputOFF.Text = CGlobal.cLanguageModel.GetElementText(lblFormHelp_Obj31_InputOFF.Name);
            lblFormHelp_Obj31_InputON_2.Text = CGlobal.cLanguageModel.GetElementText(lblFormHelp_Obj31_InputON_2.Name);
            lblFormHelp_Obj31_InputOFF_2.Text = CGlobal.cLanguageModel.GetElementText(lblFormHelp_Obj31_InputOFF_2.Name);
            lblFormHelp_Obj31_TelecontrolSignal.Text = CGlobal.cLanguageModel.GetElementText(lblFormHelp_Obj31_TelecontrolSignal.Name);
            lblFormHelp_Obj31_TelecontrolSignal_2.Text = CGlobal.cLanguageModel.GetElementText(lblFormHelp_Obj31_TelecontrolSignal_2.Name);
            lblFormHelp_Obj31_UnitTime.Text = CGlobal.cLanguageModel.GetElementText(lblFormHelp_Obj31_UnitTime.Name);
            lblFormHelp_Obj31_UnitTime_2.Text = CGlobal.cLanguageModel.GetElementText(lblFormHelp_Obj31_UnitTime_2.Name);
        }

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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormHelp_Object31));
            this.lblDNP3Value = new Label();
            this.lblDescription = new Label();
            this.pbFrame = new PictureBox();
            this.lblFormHelp_Obj31_InputON = new Label();
            this.lblFormHelp_Obj31_InputOFF = new Label();
            this.lblFormHelp_Obj31_TelecontrolSignal = new Label();
            this.lblFormHelp_Obj31_TelecontrolSignal_2 = new Label();
            this.lblFormHelp_Obj31_InputOFF_2 = new Label();
            this.lblFormHelp_Obj31_InputON_2 = new Label();
            this.lblFormHelp_Obj31_Behaviour1 = new Label();
            this.lblFormHelp_Obj31_Behaviour2 = new Label();
            this.lblFormHelp_Obj31_UnitTime = new Label();
            this.lblFormHelp_Obj31_UnitTime_2 = new Label();
            ((ISupportInitialize)(this.pbFrame)).BeginInit();
            this.SuspendLayout();
            // 
            // lblDNP3Value
            // 
            this.lblDNP3Value.AutoSize = true;
            this.lblDNP3Value.BackColor = Color.White;
            this.lblDNP3Value.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblDNP3Value.Location = new Point(150, 3);
            this.lblDNP3Value.Name = "lblDNP3Value";
            this.lblDNP3Value.Size = new Size(93, 13);
            this.lblDNP3Value.TabIndex = 6;
            this.lblDNP3Value.Text = "Nachsteuerzeit 2s";
            // 
            // lblDescription
            // 
            this.lblDescription.Dock = DockStyle.Top;
            this.lblDescription.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblDescription.Location = new Point(0, 0);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new Size(834, 29);
            this.lblDescription.TabIndex = 8;
            this.lblDescription.TextAlign = ContentAlignment.TopCenter;
            // 
            // pbFrame
            // 
            this.pbFrame.BackgroundImage = IEC60870_Konfigurator.Properties.Resources.Hilfe_Stoerstellung_Obj31;
            this.pbFrame.BackgroundImageLayout = ImageLayout.Zoom;
            this.pbFrame.Location = new Point(164, 35);
            this.pbFrame.Name = "pbFrame";
            this.pbFrame.Size = new Size(574, 516);
            this.pbFrame.TabIndex = 11;
            this.pbFrame.TabStop = false;
            // 
            // lblFormHelp_Obj31_InputON
            // 
            this.lblFormHelp_Obj31_InputON.Font = new Font("Calibri", 12F);
            this.lblFormHelp_Obj31_InputON.Location = new Point(74, 51);
            this.lblFormHelp_Obj31_InputON.Name = "lblFormHelp_Obj31_InputON";
            this.lblFormHelp_Obj31_InputON.Size = new Size(90, 23);
            this.lblFormHelp_Obj31_InputON.TabIndex = 12;
            this.lblFormHelp_Obj31_InputON.Text = "#Eingang Ein";
            this.lblFormHelp_Obj31_InputON.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblFormHelp_Obj31_InputOFF
            // 
            this.lblFormHelp_Obj31_InputOFF.Font = new Font("Calibri", 12F);
            this.lblFormHelp_Obj31_InputOFF.Location = new Point(74, 106);
            this.lblFormHelp_Obj31_InputOFF.Name = "lblFormHelp_Obj31_InputOFF";
            this.lblFormHelp_Obj31_InputOFF.Size = new Size(90, 23);
            this.lblFormHelp_Obj31_InputOFF.TabIndex = 13;
            this.lblFormHelp_Obj31_InputOFF.Text = "#Eingang Aus";
            this.lblFormHelp_Obj31_InputOFF.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblFormHelp_Obj31_TelecontrolSignal
            // 
            this.lblFormHelp_Obj31_TelecontrolSignal.Font = new Font("Calibri", 12F);
            this.lblFormHelp_Obj31_TelecontrolSignal.Location = new Point(59, 173);
            this.lblFormHelp_Obj31_TelecontrolSignal.Name = "lblFormHelp_Obj31_TelecontrolSignal";
            this.lblFormHelp_Obj31_TelecontrolSignal.Size = new Size(105, 23);
            this.lblFormHelp_Obj31_TelecontrolSignal.TabIndex = 14;
            this.lblFormHelp_Obj31_TelecontrolSignal.Text = "#Fernwirksignal";
            this.lblFormHelp_Obj31_TelecontrolSignal.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblFormHelp_Obj31_TelecontrolSignal_2
            // 
            this.lblFormHelp_Obj31_TelecontrolSignal_2.Font = new Font("Calibri", 12F);
            this.lblFormHelp_Obj31_TelecontrolSignal_2.Location = new Point(59, 466);
            this.lblFormHelp_Obj31_TelecontrolSignal_2.Name = "lblFormHelp_Obj31_TelecontrolSignal_2";
            this.lblFormHelp_Obj31_TelecontrolSignal_2.Size = new Size(105, 23);
            this.lblFormHelp_Obj31_TelecontrolSignal_2.TabIndex = 17;
            this.lblFormHelp_Obj31_TelecontrolSignal_2.Text = "#Fernwirksignal";
            this.lblFormHelp_Obj31_TelecontrolSignal_2.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblFormHelp_Obj31_InputOFF_2
            // 
            this.lblFormHelp_Obj31_InputOFF_2.Font = new Font("Calibri", 12F);
            this.lblFormHelp_Obj31_InputOFF_2.Location = new Point(74, 400);
            this.lblFormHelp_Obj31_InputOFF_2.Name = "lblFormHelp_Obj31_InputOFF_2";
            this.lblFormHelp_Obj31_InputOFF_2.Size = new Size(90, 23);
            this.lblFormHelp_Obj31_InputOFF_2.TabIndex = 16;
            this.lblFormHelp_Obj31_InputOFF_2.Text = "#Eingang Aus";
            this.lblFormHelp_Obj31_InputOFF_2.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblFormHelp_Obj31_InputON_2
            // 
            this.lblFormHelp_Obj31_InputON_2.Font = new Font("Calibri", 12F);
            this.lblFormHelp_Obj31_InputON_2.Location = new Point(74, 347);
            this.lblFormHelp_Obj31_InputON_2.Name = "lblFormHelp_Obj31_InputON_2";
            this.lblFormHelp_Obj31_InputON_2.Size = new Size(90, 23);
            this.lblFormHelp_Obj31_InputON_2.TabIndex = 15;
            this.lblFormHelp_Obj31_InputON_2.Text = "#Eingang Ein";
            this.lblFormHelp_Obj31_InputON_2.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblFormHelp_Obj31_Behaviour1
            // 
            this.lblFormHelp_Obj31_Behaviour1.Font = new Font("Calibri", 12F);
            this.lblFormHelp_Obj31_Behaviour1.Location = new Point(319, 12);
            this.lblFormHelp_Obj31_Behaviour1.Name = "lblFormHelp_Obj31_Behaviour1";
            this.lblFormHelp_Obj31_Behaviour1.Size = new Size(297, 23);
            this.lblFormHelp_Obj31_Behaviour1.TabIndex = 18;
            this.lblFormHelp_Obj31_Behaviour1.Text = "#Verhalten ohne Störstellungsunterdrückung";
            this.lblFormHelp_Obj31_Behaviour1.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblFormHelp_Obj31_Behaviour2
            // 
            this.lblFormHelp_Obj31_Behaviour2.BackColor = SystemColors.ControlLightLight;
            this.lblFormHelp_Obj31_Behaviour2.Font = new Font("Calibri", 12F);
            this.lblFormHelp_Obj31_Behaviour2.Location = new Point(319, 309);
            this.lblFormHelp_Obj31_Behaviour2.Name = "lblFormHelp_Obj31_Behaviour2";
            this.lblFormHelp_Obj31_Behaviour2.Size = new Size(297, 23);
            this.lblFormHelp_Obj31_Behaviour2.TabIndex = 19;
            this.lblFormHelp_Obj31_Behaviour2.Text = "#Verhalten mit Störstellungsunterdrückung";
            this.lblFormHelp_Obj31_Behaviour2.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblFormHelp_Obj31_UnitTime
            // 
            this.lblFormHelp_Obj31_UnitTime.BackColor = SystemColors.ControlLightLight;
            this.lblFormHelp_Obj31_UnitTime.Font = new Font("Calibri", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblFormHelp_Obj31_UnitTime.Location = new Point(670, 251);
            this.lblFormHelp_Obj31_UnitTime.Name = "lblFormHelp_Obj31_UnitTime";
            this.lblFormHelp_Obj31_UnitTime.Size = new Size(64, 19);
            this.lblFormHelp_Obj31_UnitTime.TabIndex = 20;
            this.lblFormHelp_Obj31_UnitTime.Text = "#Zeit [sek]";
            this.lblFormHelp_Obj31_UnitTime.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblFormHelp_Obj31_UnitTime_2
            // 
            this.lblFormHelp_Obj31_UnitTime_2.BackColor = SystemColors.Control;
            this.lblFormHelp_Obj31_UnitTime_2.Font = new Font("Calibri", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblFormHelp_Obj31_UnitTime_2.Location = new Point(670, 551);
            this.lblFormHelp_Obj31_UnitTime_2.Name = "lblFormHelp_Obj31_UnitTime_2";
            this.lblFormHelp_Obj31_UnitTime_2.Size = new Size(66, 19);
            this.lblFormHelp_Obj31_UnitTime_2.TabIndex = 21;
            this.lblFormHelp_Obj31_UnitTime_2.Text = "#Zeit [sek]";
            this.lblFormHelp_Obj31_UnitTime_2.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // FormHelp_Object31
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(834, 586);
            this.Controls.Add(this.lblFormHelp_Obj31_UnitTime_2);
            this.Controls.Add(this.lblFormHelp_Obj31_UnitTime);
            this.Controls.Add(this.lblFormHelp_Obj31_Behaviour2);
            this.Controls.Add(this.lblFormHelp_Obj31_Behaviour1);
            this.Controls.Add(this.lblFormHelp_Obj31_TelecontrolSignal_2);
            this.Controls.Add(this.lblFormHelp_Obj31_InputOFF_2);
            this.Controls.Add(this.lblFormHelp_Obj31_InputON_2);
            this.Controls.Add(this.lblFormHelp_Obj31_TelecontrolSignal);
            this.Controls.Add(this.lblFormHelp_Obj31_InputOFF);
            this.Controls.Add(this.lblFormHelp_Obj31_InputON);
            this.Controls.Add(this.pbFrame);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.lblDNP3Value);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormHelp_Object31";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "FormHelp_Scaling";
            ((ISupportInitialize)(this.pbFrame)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
