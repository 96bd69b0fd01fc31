namespace IEC60870_Konfigurator
{
    using System;
	using System.Collections.Generic;
	using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class FormInfo : Form
    {
		#region - class CVersionInfo -
		/// <summary>
		/// One entry of the version list shown in the grid. Num is not passed in; it comes from a
		/// counter shared by all instances.
		/// </summary>
		private class CVersionInfo
		{
			/// <summary>
			/// The counter is static, so it counts across instances. SetVersionInfo resets it
			/// before building the list; otherwise reopening the form would continue numbering
			/// where the last list ended.
			/// </summary>
			public static int _AllNums = 0;

			public int Num { get; set; }

			public DateTime Date { get; set; }

			public string Autor { get; set; }

			public string Version { get; set; }

			public string DescriptionDE { get; set; }

			public string DescriptionEN { get; set; }

			/// <summary>
			/// The argument order differs from the property order: descriptions first, then author,
			/// version and time. The first four parameters are all strings, so swapped arguments
			/// still compile.
			/// </summary>
			public CVersionInfo(
				string sDescriptionDE, 
				string sDescriptionEN,
				string sAutor,
				string sVersion,
				DateTime dtTime)
			{
				this.DescriptionDE = sDescriptionDE;
				this.DescriptionEN = sDescriptionEN;
				this.Autor = sAutor;
				this.Date = dtTime;
				this.Version = sVersion;
				// Numbering follows construction order, so the first entry built after a reset
				// gets 1.
				_AllNums++;
				Num = _AllNums;
			}
		}
		#endregion

        private IContainer components = null;
        private PictureBox pbVendor;
        private Panel panel1;
        private Label lblFormInfo_PRGName;
        private Label lblFormInfo_PRGVersion;
        private Label lblFormInfo_PRGDatum;
        private Label lblFormInfo_PRGDatum_Val;	
        private Label lblFormInfo_PRGVersion_Val;
        private Label lblFormInfo_XMLVersion_Val;
        private Label lblFormInfo_XMLVersion;

        /// <summary>
        /// Shown unchanged in the version label. The grid entries carry their own version strings
        /// with a leading "V".
        /// </summary>
        public const string C_PRG_VERSION = "2.5.6";
        /// <summary>
        /// Shown as the raw string in the date label, whereas grid dates use the current culture's
        /// short date format.
        /// </summary>
        public const string C_PRG_DATE = "2017-10-05";
        public const string C_PRG_GUID = "BCAB5D0D-5CE5-406E-8736-146506C81871";

        public FormInfo()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Standard dispose pattern: components is disposed only on an explicit dispose, not from a
        /// finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }	
 		private DataGridView dgvVersion;
		/// <summary>
		/// One font instance is shared by the header and the cells of every column created below.
		/// </summary>
		private Font ftCellFont = new Font("Arial", 8, FontStyle.Regular );

        /// <summary>
        /// Form layout. The grid is read-only, selects single full rows and allows no adding or
        /// deleting of rows. Rows size to all cells and text wraps, so descriptions containing "\n"
        /// show in full. The form has a fixed border and no maximize or minimize box.
        /// </summary>
        private void InitializeComponent()
        {
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormInfo));
			this.panel1 = new System.Windows.Forms.Panel();
			this.lblFormInfo_PRGName = new System.Windows.Forms.Label();
			this.pbVendor = new System.Windows.Forms.PictureBox();
			this.lblFormInfo_PRGVersion = new System.Windows.Forms.Label();
			this.lblFormInfo_PRGDatum = new System.Windows.Forms.Label();
			this.lblFormInfo_PRGDatum_Val = new System.Windows.Forms.Label();
			this.lblFormInfo_PRGVersion_Val = new System.Windows.Forms.Label();
			this.lblFormInfo_XMLVersion_Val = new System.Windows.Forms.Label();
			this.lblFormInfo_XMLVersion = new System.Windows.Forms.Label();
			this.dgvVersion = new System.Windows.Forms.DataGridView();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pbVendor)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dgvVersion)).BeginInit();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.White;
			this.panel1.Controls.Add(this.lblFormInfo_PRGName);
			this.panel1.Controls.Add(this.pbVendor);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(706, 89);
			this.panel1.TabIndex = 1;
			// 
			// lblFormInfo_PRGName
			// 
			this.lblFormInfo_PRGName.Font = new System.Drawing.Font("Calibri", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblFormInfo_PRGName.Location = new System.Drawing.Point(148, 27);
			this.lblFormInfo_PRGName.Name = "lblFormInfo_PRGName";
			this.lblFormInfo_PRGName.Size = new System.Drawing.Size(265, 39);
			this.lblFormInfo_PRGName.TabIndex = 2;
			this.lblFormInfo_PRGName.Text = "Me";
			this.lblFormInfo_PRGName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// pbVendor
			// 
			this.pbVendor.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
			this.pbVendor.Location = new System.Drawing.Point(3, 5);
			this.pbVendor.Name = "pbVendor";
			this.pbVendor.Size = new System.Drawing.Size(139, 78);
			this.pbVendor.TabIndex = 0;
			this.pbVendor.TabStop = false;
			// 
			// lblFormInfo_PRGVersion
			// 
			this.lblFormInfo_PRGVersion.Font = new System.Drawing.Font("Calibri", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblFormInfo_PRGVersion.Location = new System.Drawing.Point(-1, 102);
			this.lblFormInfo_PRGVersion.Name = "lblFormInfo_PRGVersion";
			this.lblFormInfo_PRGVersion.Size = new System.Drawing.Size(170, 21);
			this.lblFormInfo_PRGVersion.TabIndex = 3;
			this.lblFormInfo_PRGVersion.Text = "#Version";
			this.lblFormInfo_PRGVersion.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblFormInfo_PRGDatum
			// 
			this.lblFormInfo_PRGDatum.Font = new System.Drawing.Font("Calibri", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblFormInfo_PRGDatum.Location = new System.Drawing.Point(-1, 125);
			this.lblFormInfo_PRGDatum.Name = "lblFormInfo_PRGDatum";
			this.lblFormInfo_PRGDatum.Size = new System.Drawing.Size(170, 21);
			this.lblFormInfo_PRGDatum.TabIndex = 4;
			this.lblFormInfo_PRGDatum.Text = "Datum";
			this.lblFormInfo_PRGDatum.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblFormInfo_PRGDatum_Val
			// 
			this.lblFormInfo_PRGDatum_Val.Font = new System.Drawing.Font("Calibri", 11.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblFormInfo_PRGDatum_Val.Location = new System.Drawing.Point(175, 125);
			this.lblFormInfo_PRGDatum_Val.Name = "lblFormInfo_PRGDatum_Val";
			this.lblFormInfo_PRGDatum_Val.Size = new System.Drawing.Size(146, 21);
			this.lblFormInfo_PRGDatum_Val.TabIndex = 6;
			this.lblFormInfo_PRGDatum_Val.Text = "###";
			this.lblFormInfo_PRGDatum_Val.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblFormInfo_PRGVersion_Val
			// 
			this.lblFormInfo_PRGVersion_Val.Font = new System.Drawing.Font("Calibri", 11.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblFormInfo_PRGVersion_Val.Location = new System.Drawing.Point(175, 102);
			this.lblFormInfo_PRGVersion_Val.Name = "lblFormInfo_PRGVersion_Val";
			this.lblFormInfo_PRGVersion_Val.Size = new System.Drawing.Size(146, 21);
			this.lblFormInfo_PRGVersion_Val.TabIndex = 5;
			this.lblFormInfo_PRGVersion_Val.Text = "###";
			this.lblFormInfo_PRGVersion_Val.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblFormInfo_XMLVersion_Val
			// 
			this.lblFormInfo_XMLVersion_Val.Font = new System.Drawing.Font("Calibri", 11.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblFormInfo_XMLVersion_Val.Location = new System.Drawing.Point(175, 148);
			this.lblFormInfo_XMLVersion_Val.Name = "lblFormInfo_XMLVersion_Val";
			this.lblFormInfo_XMLVersion_Val.Size = new System.Drawing.Size(146, 21);
			this.lblFormInfo_XMLVersion_Val.TabIndex = 8;
			this.lblFormInfo_XMLVersion_Val.Text = "###";
			this.lblFormInfo_XMLVersion_Val.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblFormInfo_XMLVersion
			// 
			this.lblFormInfo_XMLVersion.Font = new System.Drawing.Font("Calibri", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblFormInfo_XMLVersion.Location = new System.Drawing.Point(-1, 148);
			this.lblFormInfo_XMLVersion.Name = "lblFormInfo_XMLVersion";
			this.lblFormInfo_XMLVersion.Size = new System.Drawing.Size(170, 21);
			this.lblFormInfo_XMLVersion.TabIndex = 7;
			this.lblFormInfo_XMLVersion.Text = "IEC60870Properties.xml:";
			this.lblFormInfo_XMLVersion.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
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
			dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.dgvVersion.DefaultCellStyle = dataGridViewCellStyle3;
			this.dgvVersion.Location = new System.Drawing.Point(3, 184);
			this.dgvVersion.MultiSelect = false;
			this.dgvVersion.Name = "dgvVersion";
			this.dgvVersion.ReadOnly = true;
			this.dgvVersion.RowHeadersVisible = false;
			this.dgvVersion.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dgvVersion.Size = new System.Drawing.Size(703, 328);
			this.dgvVersion.TabIndex = 27;
			// 
			// FormInfo
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(706, 513);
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
			this.panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pbVendor)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dgvVersion)).EndInit();
			this.ResumeLayout(false);

        }

		#region - DataGridView -
		/// <summary>
		/// DataPropertyName only matters for a bound grid; rows here are added directly. With
		/// UseColumnTextForButtonValue false, each button shows its cell value rather than the
		/// column's Text.
		/// </summary>
		private void CreateButtonColumn(string sColumnName, string sColumnText, int Width)
		{
			// initialize the button column
			DataGridViewButtonColumn buttonColumn = new DataGridViewButtonColumn();
			buttonColumn.DataPropertyName = sColumnName;
			buttonColumn.HeaderText = sColumnText;
			buttonColumn.UseColumnTextForButtonValue = false;
			buttonColumn.ValueType = typeof(string);
			buttonColumn.Name = sColumnName;
			// Set default cell style values.
			buttonColumn.DefaultCellStyle.Font = ftCellFont;
			buttonColumn.SortMode = DataGridViewColumnSortMode.Automatic;
			buttonColumn.Width = Width;

			dgvVersion.Columns.Add(buttonColumn);
		}

		/// <summary>
		/// Unlike the other helpers, this sets no Name, so columns created here can only be
		/// addressed by index, as CreateDataGridView and UpdateDataGridView do. The read-only flag
		/// is only stored in Tag; the grid is read-only as a whole.
		/// </summary>
		private void CreateTextColumn(string sColumnName, string sColumnText, bool xReadonly, int Width, Type ColumnType )
		{
			// initialize the text  column
			DataGridViewTextBoxColumn  textColumn = new DataGridViewTextBoxColumn();
			textColumn.HeaderText = sColumnText;
			textColumn.HeaderCell.Style.Font = ftCellFont ;
			textColumn.DataPropertyName = sColumnName;
			// Set default cell style values.
			textColumn.DefaultCellStyle.Font = ftCellFont;
			textColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
			textColumn.Width = Width;
			textColumn.ValueType = ColumnType  ;
			textColumn.Tag = xReadonly;

			dgvVersion.Columns.Add(textColumn );
		}

		/// <summary>
		/// The value type is declared as string, not bool.
		/// </summary>
		private void CreateCheckboxColumn(string sColumnName, string sColumnText, int Width)
		{
			// initialize the checkbox column
			DataGridViewCheckBoxColumn checkboxColumn = new DataGridViewCheckBoxColumn();
			checkboxColumn.DataPropertyName = sColumnName;
			checkboxColumn.HeaderText = sColumnText;
			checkboxColumn.ValueType = typeof(string);
			checkboxColumn.Name = sColumnName;
			// Set default cell style values.
			checkboxColumn.DefaultCellStyle.Font = ftCellFont;
			checkboxColumn.SortMode = DataGridViewColumnSortMode.Automatic;
			checkboxColumn.Width = Width;

			dgvVersion.Columns.Add(checkboxColumn);
		}

		/// <summary>
		/// The ComboBox display style shows the drop-down button in every cell, not only while
		/// editing.
		/// </summary>
		private void CreateComboboxColumn(string sColumnName, string sColumnText, int Width)
		{
			DataGridViewComboBoxColumn comboboxColumn = new DataGridViewComboBoxColumn();
			comboboxColumn.DataPropertyName = sColumnName;
			comboboxColumn.HeaderText = sColumnText;
			comboboxColumn.ValueType = typeof(string);
			comboboxColumn.Name = sColumnName;
			// Set default cell style values.
			comboboxColumn.DefaultCellStyle.Font = ftCellFont;
			comboboxColumn.SortMode = DataGridViewColumnSortMode.Automatic;
			comboboxColumn.DisplayStyle = DataGridViewComboBoxDisplayStyle.ComboBox;
			comboboxColumn.Width = Width;
			dgvVersion.Columns.Add(comboboxColumn);
		}
		#endregion

		#region eigene Funktionen
		/// <summary>
		/// Columns and rows are rebuilt from scratch on every call, so loading the form again does
		/// not duplicate entries.
		/// </summary>
		private void SetVersionInfo()
		{
			// Reset first so that numbering starts at 1 each time the form loads.
			FormInfo.CVersionInfo._AllNums = 0;
			List<CVersionInfo> lVersionInfo = new List<CVersionInfo>();
			CreateDataGridView();
			#region - PreRelease 2.0.0
			// Entries must be added oldest first: Num follows insertion order, and the grid puts
			// the highest number on top. Dates are parsed with German culture, day before month,
			// regardless of the user's settings.
			lVersionInfo.Add(new CVersionInfo(
				"PreRelease V2.0.0",
				"PreRelease V2.0.0",
				"AK",
				"V2.0.0",
				DateTime.Parse("18.06.2012", new System.Globalization.CultureInfo("de-De"))));
			lVersionInfo.Add(new CVersionInfo(
				"- Low und high Limit für den Alarm Aufruf hinzugefügt.\n- Versionsinfo erweitert.",
				"- Add alarm call limt low and high.\nVersion info added.",
				"AK",
				"V2.0.0",
				DateTime.Parse("08.08.2012", new System.Globalization.CultureInfo("de-De"))));
			lVersionInfo.Add(new CVersionInfo(
				"- Anpassung Master Code Generator",
				"Adaption master code generator",
				"AK",
				"V2.0.0",
				DateTime.Parse("27.08.2012", new System.Globalization.CultureInfo("de-De"))));
			lVersionInfo.Add(new CVersionInfo(
				"- Parameter zum Test der Linkschicht hinzugefügt (101 Server).\n- Parameter Initialisierungsende (Obj.70) hinzugefügt.",
				"- Add parameter to test the link layer (101 Server).\nAdd parameter initialisation end (Obj.70).",
				"AK",
				"V2.0.0",
				DateTime.Parse("04.09.2012", new System.Globalization.CultureInfo("de-De"))));
			lVersionInfo.Add(new CVersionInfo(
				"- Release nach Systemtest",
				"Release after systemtest",
				"AK",
				"V2.0.0",
				DateTime.Parse("16.11.2012", new System.Globalization.CultureInfo("de-De"))));
			lVersionInfo.Add(new CVersionInfo(
				"- Objekt 105 existiert jetzt nicht mehr. Es wird eine globale Variable im ElreVia erzeugt.",
				"Object 105 does not exist anymore. It creates a global variable in ElreVia.",
				"AK",
				"V2.0.1",
				DateTime.Parse("17.01.2013", new System.Globalization.CultureInfo("de-De"))));
			lVersionInfo.Add(new CVersionInfo(
				"- Prerelease Version.",
				"Prerelease Verion",
				"AK",
				"V2.0.2",
				DateTime.Parse("15.04.2013", new System.Globalization.CultureInfo("de-De"))));
			lVersionInfo.Add(new CVersionInfo(
				"Neue Feartures:\n" +
					" 1.\tNTP Updatezeit jetzt 30s\n" +
					" 2.\tImport von '0' IPs aus alten Projekten werden konvertiert in 0.0.0.0\n" +
					" 3.\tGröße des Konfigurators nach Bildschirmauflösung\n" +
					" 4.\tParameter T0..T4, k, w, MaxMsgLen auf Server Ebene\n" +
					" 5.\tAdressen der InfoObjekte, ASDU und Link nun als komplette Eingabe möglich mit Hash.\n" +
					"     Beispiel: #256 = 000.001.000\n" +
					" 6.\tErzeugung von mehreren Objekten gleichen Typs\n" +
					" 7.\tMaximale Anzahl von Objekten ist nun flexibel (vorher maximal 512 Objekte)\n" +
					" 8.\tCSV Import: Abfrage Ersetzen oder Anhängen\n" +
					" 9.\tModaler Dialog in Elrevia, damit der Konfigurators minimiert werden kann.\n" +
					" 10.\tEingabe der InfoObj-Adressen im CSV auch als komplette Adr. mit Hash. Bsp.:#1000\n" +
					" 11.\tCSV Export Trennzeichen Nachkomma wird immer nach Ländersettings gespeichert.\n" +
					"     Beim Laden wird der Punkt als Trenneichen verwendet (Elrevia Standard für Real).",
				"New Feartures:\n" +
					" 1.\tNTP Updatetime now 30s\n" +
					" 2.\tImport of '0' IPs from old projects are converted to 0.0.0.0\n" +
					" 3.\tSize of the configurator on the screen resolution\n" +
					" 4.\tParameter T0..T4, k, w, MaxMsgLen at server level\n" +
					" 5.\tAddresses of the info objects, ASDU and link now possible as a complete entry with hash.\n" +
					"     Example: #256 = 000.001.000\n" +
					" 6.\tCreation of multiple objects of the same type\n" +
					" 7.\tMaximum number of objects is now flexible (prev. a maximum of 512 items)\n" +
					" 8.\tCSV Import: Replace or append query.\n" +
					" 9.\tModal dialog in Elrevia to the configurator can be minimized.\n" +
					" 10.\tEntering the info objects addresses in CSV as complete addr. with hash. Ex.:#1000\n" +
					" 11.\tCSV Export decimal separator is always stored by Country Settings.\n" +
					"     When loading the point is used as separator (ElreVia standard for real).",
				"AK",
				"V2.0.3",
				DateTime.Parse("03.06.2013", new System.Globalization.CultureInfo("de-De"))));
			lVersionInfo.Add(new CVersionInfo(
				"- Code Genrator 103 Client hinzugefügt.\n- Erzwingen von Elrevia 'Download all' nach Schließen des Konfigurators (OK).\n- Multi-Link für 104 Server hinzugefügt",
				"- Add 103 client code generator.\n- Forcing Elrevia 'download all' after close the Configurator (OK)\n- Add multi-link for 104 server",
				"AK",
				"V2.0.4",
				DateTime.Parse("04.07.2013", new System.Globalization.CultureInfo("de-De"))));
			lVersionInfo.Add(new CVersionInfo(
				"- Konfiguration des Einzelzeichens E5 (60870-5-101) hinzugefügt",
				"- Add configuration of E5 (60870-5-101)",
				"AK",
				"V2.0.5",
				DateTime.Parse("19.07.2013", new System.Globalization.CultureInfo("de-De"))));
			lVersionInfo.Add(new CVersionInfo(
				"- Bugfix nach Systemstest 1\n" +
				"- Erweiterung zur Unterstützung der Vor- und Nachlaufzeit für 750-652 auf Kontrollern",
				"- Bugfix after system test 1\n" +
				"- Add pree- and post-Time support for controller with 750-652",
				"AK/BT",
				"V2.0.6",
				DateTime.Parse("10.08.2013", new System.Globalization.CultureInfo("de-De"))));
			lVersionInfo.Add(new CVersionInfo(
				"- Bugfix 101 Client. Flow Control\n" +
				"- 104 Option: gepackte Telegramme",
				"- Bugfix 101 Client. Flow Control\n" +
				" - 104 option: packed frames",
				"AK",
				"V2.0.7",
				DateTime.Parse("04.09.2013", new System.Globalization.CultureInfo("de-De"))));
			lVersionInfo.Add(new CVersionInfo(
				"- Limitierung der Objekte\n" +
				"- Bugfix CSV Export",
				"Object limiting\n" +
				"- Bugfix CSV export",
				"AK",
				"V2.0.8",
				DateTime.Parse("19.09.2013", new System.Globalization.CultureInfo("de-De"))));
			lVersionInfo.Add(new CVersionInfo(
				"- Bugfix nach Systemstest 2",
				"- Bugfix after system test 2",
				"AK",
				"V2.0.9",
				DateTime.Parse("15.10.2013", new System.Globalization.CultureInfo("de-De"))));
			lVersionInfo.Add(new CVersionInfo(
				"- Allgemeine Bugfixes",
				"- General bugfix",
				"AK",
				"V2.0.10",
				DateTime.Parse("30.10.2013", new System.Globalization.CultureInfo("de-De"))));
			lVersionInfo.Add(new CVersionInfo(
				"- ServerVisu für 101",
				"- ServerVisu for 101",
				"AK",
				"V2.0.11",
				DateTime.Parse("07.11.2013", new System.Globalization.CultureInfo("de-De"))));
			lVersionInfo.Add(new CVersionInfo(
				"- Target Separation. Erzeugung einer neuen globalen Variable",
				"- Target separation. Create new global variable",
				"AK",
				"V2.0.12",
				DateTime.Parse("12.11.2013", new System.Globalization.CultureInfo("de-De"))));
			lVersionInfo.Add(new CVersionInfo(
				"- Bugfix Systemtest",
				"- Bugfix systemtest",
				"AK",
				"V2.0.13",
				DateTime.Parse("09.12.2013", new System.Globalization.CultureInfo("de-De"))));
			lVersionInfo.Add(new CVersionInfo(
				"- Unterstützung mehrdimensionaler Arrays als Variablen",
				"- Support multidimensional arrays as variables",
				"AK",
				"V2.0.14",
				DateTime.Parse("14.01.2014", new System.Globalization.CultureInfo("de-De"))));
			lVersionInfo.Add(new CVersionInfo(
				"- Usability Improvements beim Kopieren von Objekten.\n" +
				"- Unterstützung neuer PFC200 Targets",
				"- Usability improvements to copy of objects.\n" +
				"- Support of new PFC200 targets",
				"AK",
				"V2.0.15",
				DateTime.Parse("10.02.2014", new System.Globalization.CultureInfo("de-De"))));
			lVersionInfo.Add(new CVersionInfo(
				"- Assembly Version hinzugefügt\n" +
				"- Externer Zeitstempel für CSV Export hinzugefügt",
				"- Add assembly version\n" +
				"- Add extern timestamp to CSV export",
				"AK",
				"V2.0.16",
				DateTime.Parse("26.03.2014", new System.Globalization.CultureInfo("de-De"))));
			lVersionInfo.Add(new CVersionInfo(
				"- Bugfix Temp Pfad",
				"- Bugfix temp path",
				"AK",
				"V2.0.17",
				DateTime.Parse("27.03.2014", new System.Globalization.CultureInfo("de-De"))));
			lVersionInfo.Add(new CVersionInfo(
				"- Externer Zeitstempel für CSV Export Client hinzugefügt",
				"- Add extern timestamp to client CSV export",
				"AK",
				"V2.0.18",
				DateTime.Parse("29.04.2014", new System.Globalization.CultureInfo("de-De"))));
			lVersionInfo.Add(new CVersionInfo(
				"- Neue TargetIDs für den PFC200",
				"- New TargetIDs for PFC200",
				"AK",
				"V2.0.19",
				DateTime.Parse("04.08.2014", new System.Globalization.CultureInfo("de-De"))));
			lVersionInfo.Add(new CVersionInfo(
				"- Neue TargetIDs für den PFC200",
				"- New TargetIDs for PFC200",
				"AK",
				"V2.0.20",
				DateTime.Parse("03.09.2014", new System.Globalization.CultureInfo("de-De"))));
			lVersionInfo.Add(new CVersionInfo(
				"- Neuer Parameter Sendeverzögerungszeit für 104 und 101 Server\n" +
				"- Neuer Parameter Klasse 1 Daten für 101 Server\n" +
				"- Neuer Parameter bei 101 Wählmodem. Anwahl nach Kapazität des hist. Puffers\n" +
				"- Erweiterung der Server Objekte 46 und 59 mit Rückmeldung\n" +
				"- Neuer Parameter 1 von N\n" +
				"- Gruppenabfrage und Ausschließen von Objekten aus der Generalabfrage\n" +
				"- Bugfix für das Target 750-8206/025-00x wurde falscher Code erzeugt\n" +
				"- Erweiterung 103 Client, Objekt 20 Funktionstyp", 
				"- New parameter send delay time of 104 and 101 server\n" +
				"- New parameter class 1 data of 101 server\n" +
				"- New paramter at 101 modem. Calling at capacity of the hyst. buffer\n" +
				"- New parameter 1 of N\n" +
				"- Group query and exclude objects from the general interrogation\n" +
				"- Extension of the server objects 46 and 59 with feedbackn- Bugfix for the 750-8206 Target / 025-00x was generated incorrect code\n" +
				"- Extension 103 Client, Object 20 functionstype", 
				"AK",
				"V2.1.0",
				DateTime.Parse("24.10.2014", new System.Globalization.CultureInfo("de-De"))));
			lVersionInfo.Add(new CVersionInfo(
				"- Neue Option zum manuellen Start der Fernwirk-Applikation (Ebene Konfiguration)\n" +
				"- Server: Auswahl der Übertragungsursache (COT) bei Messwerten (Ebene Konfiguration)\n" +
				"- Server: Neuer Parameter der Gültigkeitsdauer bei Befehlstelegrammen (Ebene Konfiguration)\n" +
				"- Server 101: Antwortverzögerungszeit\n" +
				"- Master 101 Unsymetrisch: Neuer Timeout Parameter\n" +
				"- Server 104: Test Frames Senden default Ein\n" +
				"- Server 104: Neue Option bei Verbindungsaufbau durch Unterstation wer StartDT sendet\n" +
				"- Client: Setzten eines Qualitätsbits der Infoobjekte wenn keine Verbindung zum Server\n" +
				"- Client 103: Änderung der Verwendung des Einzelzeichens E5. Nun auf Connection Ebene\n" +
				"- Server Objekte 1,2,3,4,30,31: Signalvorverarbeitung (Flatterunterdrückung usw.)\n" +
				"- Server Objekte 9,10,11,12,13,14,34,35,36: Auswahl der Hysterese Intergral oder Absolut\n" +
				"- Server Objekte 45,46,58,59 neue Option der Rückmeldung\n" +
				"- Variableneingaben für IEC60870-Client (WAT 13713)\n" +
				"- Variableneingaben für IEC60870-Server (WAT 13714)",
				"- New parameter of validity in command telegrams (level configuration)\n" +
				"- New option to start the telecontrol application manually (level configuration)\n" +
				"- Server: Selecting the cause of transmission (COT) for measured values (level configuration)\n" +
				"- Server 101: Response delay time\n" +
				"- New timeout parameter for 101 master unsymetric\n" +
				"- Server 104: Send test frames default On\n" +
				"- Server 104: New option when connecting through substation who sends STARTDT\n" +
				"- Client: set quality bits of objects if not connected to the server" +
				"- Client 103: Change of E5 use. Using at Connection level\n" +
				"- Server Objects 1,2,3,4,30,31 Signal preprocess\n" +
				"- Server Objects 9,10,11,12,13,14,34,35,36: Choose of hysteresis intergral or absolute\n" +
				"- Feedback Objects 45,46,58,59: new option with feedback\n" +
				"- Enter variables for IEC60870-Client (WAT 13713)\n" +
				"- Enter variables for IEC60870-Server (WAT 13714)",
				"AK",
				"V2.1.1",
				DateTime.Parse("06.03.2014", new System.Globalization.CultureInfo("de-De"))));
			lVersionInfo.Add(new CVersionInfo(
				"- Client: Bugfix englischer Text Qualitätsbit",
				"- Client: Bugfix english text quality bit",
				"AK",
				"V2.1.2",
				DateTime.Parse("23.03.2015", new System.Globalization.CultureInfo("de-De"))));
			lVersionInfo.Add(new CVersionInfo(
				"- WAT14682 Fehlermeldung bei Server101 und 31er-Objekt\n" +
				"- WAT14674 Hysterese Wert\n" +
				"- WAT13813 Text IV/NT Bit\n" +
				"- WAT14392 Einzelzeichen E5 Text",
				"- WAT14682 error message at Server101 and object 31.\n" +
				"- WAT14674 hysteresys\n" +
				"- WAT13813 text IV/NT bit\n" +
				"- WAT14392 Character E5 text",
				"AK",
				"V2.1.3",
				DateTime.Parse("25.03.2015", new System.Globalization.CultureInfo("de-De"))));
			lVersionInfo.Add(new CVersionInfo(
				"- Client 103: Neue generische Objekte\n" +
				"- Client 103: Limitierung auf 16 erhöht\n" +
				"- Default Ausführungszeit t#0s für Dauerbefehl konfigurierbar",
				"- Client 103: new generic objects\n" +
				"- Client 103: Limitation raised to 16\n" +
				"- Default execution time t#0s for continuous command configurable",
				"AK",
				"V2.2.0",
				DateTime.Parse("09.04.2015", new System.Globalization.CultureInfo("de-De"))));
			lVersionInfo.Add(new CVersionInfo(
				"- WAT14787 Fehler / Anpassungen Beschreibungstexte\n" +
				"- WAT14802 Repeat Time Beschreibung",
				"- WAT14787 Error / Changes descriptive texts\n" +
				"- WAT14802 Repeat Time Description",
				"AK",
				"V2.2.1",
				DateTime.Parse("24.04.2015", new System.Globalization.CultureInfo("de-De"))));
			lVersionInfo.Add(new CVersionInfo(
				"- WAT15043/15045/15046 Archivwert-Verarbeitung\n" +
				"- WAT15055 Fehlermeldung bei Server101 und 4er-Objekt\n" +
				"- WAT14796 Umgruppierung der Befehlseigenschaften\n" +
				"- WAT14485 Kopierfunktion bei Rückmeldungen",
				"- WAT15043/15045/15046 Archive value processing\n" +
				"- WAT15055 Error message when Server101 and 4 object\n" +
				"- WAT14796 Regrouping of command properties\n" +
				"- WAT14485 Copy function for feedback",
				"AK",
				"V2.2.2",
				DateTime.Parse("18.06.2015", new System.Globalization.CultureInfo("de-De"))));
			lVersionInfo.Add(new CVersionInfo(
				"- WAT15586 Einlesen von Doppelbefehlen Typ 46/59\n" +
				"- WAT14818 Dokumentation der Unterstation als HTML Datei\n" +
				"- WAT15030 Aktivierung der PFC200 RS485 Schnittstelle\n" +
				"- WAT14485 Kopierfunktion bei Rückmeldungen\n" +
				"- WAT14795 Befehlsrückmeldungen im Konfigurationsbaum anzeigen\n" +
				"- WAT13860 Neuer FlowControl NCS\n" +
                "- WAT15683 Gruppierung von Server Objekten",
				"- WAT15586 Read in of double commands Type 46/59\n" +
				"- WAT14818 Dokumentation der Unterstation als HTML Datei\n" +
				"- WAT15030 Activation of the PFC200 RS485 interface\n" +
				"- WAT14795 Show feedback of the objects in tree\n" +
				"- WAT14485 Copy function for feedback\n" +
				"- WAT13860 New FlowControl NCS\n" +
				"- WAT15683 Grouping of server objects",
				"AK",
				"V2.2.3",
				DateTime.Parse("07.07.2015", new System.Globalization.CultureInfo("de-De"))));
			lVersionInfo.Add(new CVersionInfo(
				"- WAT15743 Strukturkennung (SQ) auswählbar\n" +
				"- WAT16285 Fehler Initialisierung xSendTestframeAct\n" +
				"- WAT16026 Bugfix Eingabe einer Hex-ASDU\n" +
				"- WAT15493 Kommunikation mit der DLL\n" +
				"- WAT15026 Erweiterung von IObj09M_MEII_NA_3  mit Q-Bits (OV,ER) und optionaler Skalierung\n" +
				"- WAT14631 Bindung der Serves an IP Adresse\n" +
				"- WAT15112 Erweiterung Client 103, Info-Objekt 20 mit optionaler Rückmeldung",
				"- WAT15743 Structure recognition selectable\n" +
				"- WAT16285 Error init xSendTestframeAct\n" +
				"- WAT16026 Bugfix input as Hex-ASDU\n" +
				"- WAT15493 Communication with the DLL\n" +
				"- WAT15026 Expansion of IObj09M_MEII_NA_3 with Q-bits (OV,ER) and optional scaling\n" +
				"- WAT14631 Binding of an IP address Serves\n" +
				"- WAT15112 Expansion Client 103, Info-Object 20 with optional feedback",
				"AK",
				"V2.2.4",
				DateTime.Parse("22.09.2015", new System.Globalization.CultureInfo("de-De"))));
			lVersionInfo.Add(new CVersionInfo(
				"- WAT14818 Korrektur Doku Unterstation als HTML Datei\n" +
				"- WAT14947 Anpassung der IEC60870 Konfiguratortexte\n" +
				"- WAT16781 Symmetr. Verbind. Default Antwortzeit auf 1s\n" +
				"- WAT16795 Anpassung der Taskprioritäten beim PFC 200\n" +
				"- Nachtest WAT14818, WAT15026",
				"- WAT14818 Docu-error Substation as HTML file fixed\n" +
				"- WAT14947 Adapting texts of IEC60870 Configurator\n" +
				"- WAT16781 Symmetr. Connect. default respnse time 1s\n" +
				"- WAT16795 Change default Taskprio PFC 200\n" +
				"- Posttest WAT14818, WAT15026",
				"AK",
				"V2.2.5",
				DateTime.Parse("26.10.2015", new System.Globalization.CultureInfo("de-De"))));
			lVersionInfo.Add(new CVersionInfo(
				"- WAT14947 Anpassung der IEC60870 Konfiguratortexte",
				"- WAT14947 Adapting texts of IEC60870 Configurator",
				"AK",
				"V2.2.6",
				DateTime.Parse("28.10.2015", new System.Globalization.CultureInfo("de-De"))));
			lVersionInfo.Add(new CVersionInfo(
				"- WAT17729 Unterstützung Typkennungen 17, 18, 19, 38, 39, 40 im Client 101/104\n" +
				"- WAT18264 Task Prioritäten\n" +
				"- WAT18055 Hilfefenster Doppelmeldungen korrigiert\n" +
				"- WAT18569 Doppelte Variablen-Deklaration\n" +
                "- WAT17729 Bugfix generierte Variablen für Zeitstempel\n" +
                "- WAT19221 Bugfix Anzeige des Menüs Alarmierung Modem",
				"- WAT17729 Support Objecttyp 17, 18, 19, 38, 39, 40 by Client 101/104\n" +
				"- WAT18264 Task Priorities\n" +
				"- WAT18055 Error Helpbutton doublepoint report fixed\n" +
				"- WAT18569 Duplicate variable declaration\n" +
                "- WAT17729 Bugfix generated variables for timestamp\n" +
                "- WAT19221 Bugfix The menu is displayed alerting Modem",
				"AK/RW",
				"V2.3.0",
				DateTime.Parse("06.04.2016", new System.Globalization.CultureInfo("de-De"))));
			lVersionInfo.Add(new CVersionInfo(
				"- WAT20548 Optionaler Kommentar für alle Daten-Objekte\n" +
				"- WAT20702 Zeitsynchronisations Intervall über Obj 103\n" +
 				"- WAT19467 Auswahl für Modus 'Direct Execute' oder 'Select befor Execute'\n" +
				"- WAT19474 Auswahl für Zählwertabfrage Modus A,B,C,D",
				"- WAT20548 Optional comment for all data objects\n" +
				"- WAT20702 Time synchronisation intervall by Obj 103\n" +
				"- WAT19467 Selection for Commands 'Direct Execute' or 'Select befor Execute'\n" +
				"- WAT19474 Selection for counter interrogation Mode A,B,C,D",
				"AK/RW",
				"V2.3.1",
				DateTime.Parse("30.05.2016", new System.Globalization.CultureInfo("de-De"))));
			lVersionInfo.Add(new CVersionInfo(
				"- WAT20834 Bugfix Objektkommentare\n" +
				"- WAT19474 Bugfix Zählwert Modus B\n" +
 				"- WAT20790 Bugfix HTML-Export",
				"- WAT20834 Bugfix Object comment\n" +
				"- WAT19474 Bugfix Counter Mode B\n" +
				"- WAT20790 Bugfix HTML-Export",
				"AK/RW",
				"V2.3.2",
				DateTime.Parse("28.07.2016", new System.Globalization.CultureInfo("de-De"))));
            lVersionInfo.Add(new CVersionInfo(
                 "- WAT18579 WAT21172 Verriegelung und Local für Obj. 45..64\n" +
                 "- WAT21170 Bugfix VAR_GLOBAL_CONSTANT IEC870_MAX_CLIENTS\n" +
                 "- WAT20708 Senden meherer Befehlsobjekte gleichzeitig\n" +
                 "- WAT19532 Umlaute bei Objektkommentaren\n" +
                 "- WAT20019 Label Übertragungsintervall Zählwerte\n" +
                 "- WAT18739 Sicherheitsabfrage beim Löschen eines Objekts\n" +
                 "- WAT19584 Einstellmöglichkeit des Ports beim Client 104\n" +
                 "- WAT21383 Plausibility check 104 Client",
				 "- WAT18579 WAT21172 Lock and local for Obj. 45..64\n" +
                "- WAT21170 Bugfix VAR_GLOBAL_CONSTANT IEC870_MAX_CLIENTS\n" +
                "- WAT20708 Send more commands objects concurrently\n" +
                "- WAT19532 Umlauts in object comments\n" +
                "- WAT20019 Label transmission interval counters\n" +
                "- WAT18739 Security check when deleting an object\n" +
                "- WAT19584 Adjustment of the ports on the client 104\n" +
                "- WAT21383 Plausibilitätsprüfung 104 Client",
                "AK/RW",
                "V2.4.0",
                DateTime.Parse("27.09.2016", new System.Globalization.CultureInfo("de-De"))));
            lVersionInfo.Add(new CVersionInfo(
                "- WAT19820 Zählwerte In- und Dekrementieren oder durch externe Variable setzen",
                "- WAT19820 Counters in- and decrement or set by external variable",
                "AK/RW",
                "V2.4.1",
                DateTime.Parse("05.10.2016", new System.Globalization.CultureInfo("de-De"))));
            lVersionInfo.Add(new CVersionInfo(
                "- WAT20723 Variable die den Eingang von neuen Werten beim Client anzeigt",
                "-WAT20723 Variable which indicates the receipt of new values at the client",
                "AK/RW",
                "V2.4.2",
                DateTime.Parse("01.11.2016", new System.Globalization.CultureInfo("de-De"))));
            lVersionInfo.Add(new CVersionInfo(
                "- WAT21952, WAT21953, WAT21954 Anpassung Zählwertmodi Client 101/104\n" +
                "- Systemtest 1 WAT21839, WAT21841, WAT21845, WAT21910, WAT21912, WAT21913\n" +
                "- WAT17452 Anpassung Fenstername Konfigurator",
                "- WAT21952, WAT21953, WAT21954 Adaptation counter modes Client 101/104\n" +
                "- Systemtest 1 WAT21839, WAT21841, WAT21845, WAT21910, WAT21912, WAT21913\n" +
                "- WAT17452 Adjustment the window name of the configurator",
                "AK/RW",
                "V2.4.3",
                DateTime.Parse("15.11.2016", new System.Globalization.CultureInfo("de-De"))));
            lVersionInfo.Add(new CVersionInfo(
                "- WAT17452 Bugfix Fenstername Konfigurator",
                "- WAT17452 Bugfix the window name of the configurator",
                "AK/RW",
                "V2.4.4",
                DateTime.Parse("05.12.2016", new System.Globalization.CultureInfo("de-De"))));
            lVersionInfo.Add(new CVersionInfo(
                "- WAT22372 Verwendung der OblerioConfigToolLib.lib für Target 750-8208/025-001 \n- WAT22503 Erzeugen der Semaphore für Target 750-8208/025-001",
                "- WAT22372 Use OblerioConfigToolLib.lib for Target 750-8208/025-001 \n- WAT22503 Create Semaphore for Target 750-8208/025-001",
                "AK/RW",
                "V2.4.5",
                DateTime.Parse("09.02.2017", new System.Globalization.CultureInfo("de-De"))));
            lVersionInfo.Add(new CVersionInfo(
                "- WAT22580 Client 101/104: Überabeitung aller Objekte in Kontollrichtung \n- WAT22582 Client 101/104 Zählwertabfrage Modus C  \n- WAT21409 Client 103: Erweiterung vom Befehl mit RM (Typ 20)  \n- WAT22565 Bugfix Anlegen von Zählwertvariablen behoben \n- WAT22364 Bugfix Label WBM für NTP \n- WAT22199 Bugfix Dynamische Wertzuweisung für IEC870_MAX_INFOBJ ",
                "- WAT22580 Client 101/104: Processing all objects in control direction \n- WAT22582 Client 101/104 Counter interrogation mode C  \n- WAT21409 Client 103: Extension of command with RM (type 20) \n- WAT22565 Bugfix create counter variables \n- WAT22364 Bugfix Label WBM für NTP \n- WAT22199 Bugfix dynamic value assignment for IEC870_MAX_INFOBJ",
                "AK/RW",
                "V2.4.6",
                DateTime.Parse("23.02.2017", new System.Globalization.CultureInfo("de-De"))));
            lVersionInfo.Add(new CVersionInfo(
                "- WAT22401 Server 104, Bool-Variable für den Abbau der TCP-Verbindung \n- WAT21312 Änderung Codegenerierung für Prozess Rücksetzbefehl gbyIEC870_ValueQRP \n- WAT22771 Bugfix Anzeige Zählwertabfrage und Uhrzeitsynchronisation Client-Connection\n- WAT21292 CSV Datei Erweiterung um die Checkboxen für autom. Anlegen von Variablen",
                "- WAT22401 Server 104, Bool variable for close TCP connecton \n- WAT21312 Change code generation for process reset command gbyIEC870_ValueQRP \n- WAT22771 Bugfix display of counter interrogation and time synchronization client-connection\n- WAT21292 CSV file extension to the checkboxes for autom. creating variables",
                "AK/RW",
                "V2.4.7",
                DateTime.Parse("09.03.2017", new System.Globalization.CultureInfo("de-De"))));
            lVersionInfo.Add(new CVersionInfo(
                "- WAT22840 Client 104, Bool-Variable für den Abbau der IEC-104 Verbindung \n- WAT22589 Russische Übersetzung des Konfigurators",
                "- WAT22840 Client 104, Bool-Variable to stop the IEC-104 connection \n- WAT22589 Russian translation of the Configurator",
                "AK/RW",
                "V2.4.8",
                DateTime.Parse("23.03.2017", new System.Globalization.CultureInfo("de-De"))));
            lVersionInfo.Add(new CVersionInfo(
                "- WAT22401 Aktiver Abbau der seriellen Verbindung zum Client\n- WAT22781 Konfiguratortexte",
                "- WAT22401 Active close of the serial connection to the client\n- WAT22781 Configurator text",
                "AK/RW",
                "V2.4.9",
                DateTime.Parse("04.04.2017", new System.Globalization.CultureInfo("de-De"))));
            lVersionInfo.Add(new CVersionInfo(
                "- WAT23432 Neuer CSV Export",
                "- WAT23432 New CSV export",
                "AK",
                "V2.5.0",
                DateTime.Parse("25.05.2017", new System.Globalization.CultureInfo("de-De"))));
            lVersionInfo.Add(new CVersionInfo(
                "- WAT22818 File Tranfer",
                "- WAT22818 File Tranfer",
                "AK",
                "V2.5.1",
                DateTime.Parse("02.06.2017", new System.Globalization.CultureInfo("de-De"))));
            lVersionInfo.Add(new CVersionInfo(
                "- WAT23515 Neue Target IDs\n- WAT22544 Diagnose der Rohdaten",
                "- WAT23515 New Target IDs\n- WAT22544 Diagnostics of raw data",
                "AK",
                "V2.5.2",
                DateTime.Parse("28.06.2017", new System.Globalization.CultureInfo("de-De"))));
            lVersionInfo.Add(new CVersionInfo(
                "- WAT23125 IEC60870-5-101-Server: Default-Parameter\n- WAT23252 IEC60870-5-101-Server: Default-Parameter\n- WAT23504 Client: Einstellbare Telegrammlänge\n- WAT22019 Bugfix Real Eingabe",
                "- WAT23125 IEC60870-5-101-Server: Default-Parameter\n- WAT23252 IEC60870-5-101-Server: Default-Parameter\n- WAT23504 Client: Adjustable telegram length\n- WAT22019 Bugfix Real Input",
                "AK",
                "V2.5.3",
                DateTime.Parse("03.08.2017", new System.Globalization.CultureInfo("de-De"))));
            lVersionInfo.Add(new CVersionInfo(
                "- WAT23826 Code Generierung\n- WAT22019 Bugfix Real Eingabe\n- WAT22844 Client: Optimierungen Zählwertabfrage",
                "- WAT23826 Code Generierung\n- WAT22019 Bugfix Real Input\n- WAT22844 Client: Optimization of counter reading",
                "AK",
                "V2.5.4",
                DateTime.Parse("25.08.2017", new System.Globalization.CultureInfo("de-De"))));
            lVersionInfo.Add(new CVersionInfo(
                "- WAT23022 QRP\n- WAT22765 Watchdog NTP 880/872\n- WAT22752 Befehle remanent\n- WAT22777 Anwahl + Abbrechen",
                "- WAT23022 QRP\n- WAT22765 Watchdog NTP 880/872\n- WAT22752 Commands retentive\n- WAT22777 Select + Cancel",
                "AK",
                "V2.5.5",
                DateTime.Parse("14.09.2017", new System.Globalization.CultureInfo("de-De"))));
            lVersionInfo.Add(new CVersionInfo(
                "- WAT23275 Konfiguratortexte",
                "- WAT23275 Configurator texts",
                "AK",
                "V2.5.6",
                DateTime.Parse("05.10.2017", new System.Globalization.CultureInfo("de-De"))));
			#endregion

			// Fülle die Versionliste
			foreach (CVersionInfo lInfo in lVersionInfo)
			{
				// One row is added per entry, and the grid is re-sorted each time.
				UpdateDataGridView(lInfo);
			}
		}

		private void UpdateDataGridView(CVersionInfo cVersionInfo)
		{
			List<object[]> lData = new List<object[]>();
			// The cell order must match the columns from CreateDataGridView: No, Version, Date,
			// Autor, Description. The date is formatted with the current culture's short date
			// pattern. Only language "de" shows the German text; every other language falls back
			// to English.
			lData.Add(new object[] { 
				cVersionInfo.Num,
				cVersionInfo.Version,
				cVersionInfo.Date.ToShortDateString(),
				cVersionInfo.Autor,
				(CGlobal.sCurrentLanguage == "de" ? cVersionInfo.DescriptionDE : cVersionInfo.DescriptionEN )
			});

			foreach (object[] s in lData)
			{
				dgvVersion.Rows.Add(s);
			}
			// Sorted descending on the number column after every row, so the most recently added
			// entry is meant to stay on top.
			dgvVersion.Sort(dgvVersion.Columns[0], ListSortDirection.Descending); ;
		}


		private void CreateDataGridView()
		{
			dgvVersion.Rows.Clear();
			dgvVersion.Columns.Clear();

			CreateTextColumn("Column1", "No", true, 30, typeof(string));
			CreateTextColumn("Column2", "Version", true, 70, typeof(string));
			CreateTextColumn("Column3", "Date", true, 70, typeof(string));
			CreateTextColumn("Column4", "Autor", true, 40, typeof(string));
			CreateTextColumn("Column5", "Description", true, 120, typeof(string));
			// Index 4 is the Description column. It takes the width left over by the fixed-width
			// columns.
			dgvVersion.Columns[4].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
		}
		#endregion

		#region - Events etc. -
		/// <summary>
		/// Runs each time the form is shown: logo, texts and constants first, then the version
		/// list.
		/// </summary>
		private void FormInfo_Load(object sender, EventArgs e)
        {
			ComponentResourceManager resources = new ComponentResourceManager(typeof(FormInfo));
			// Vendors without a case here get no logo, and the first two cases share one image.
			switch(CGlobal.GetVendor())
			{
				case CGlobal.ENUM_VENDOR._TALBEDEX:
					pbVendor.BackgroundImage = IEC60870_Konfigurator.Misc.GlobalRecources._valteVia;
					break;
				case CGlobal.ENUM_VENDOR.STW_EVDEVEX:
					pbVendor.BackgroundImage = IEC60870_Konfigurator.Misc.GlobalRecources._valteVia;
					break;
				case CGlobal.ENUM_VENDOR.OBLERIO:
					pbVendor.BackgroundImage = IEC60870_Konfigurator.Misc.GlobalRecources.oblerio_logo;
					break;
				default:
					pbVendor.BackgroundImage = null;
					break;
			}
			lblFormInfo_PRGName.Text = CGlobal.cLanguageModel.GetElementText("lblMain_Head");
			lblFormInfo_PRGVersion.Text = CGlobal.cLanguageModel.GetElementText("lblFormInfo_PRGVersion");
			lblFormInfo_PRGDatum.Text = CGlobal.cLanguageModel.GetElementText("lblFormInfo_PRGDatum");
			lblFormInfo_PRGVersion_Val.Text = C_PRG_VERSION;
			lblFormInfo_PRGDatum_Val.Text = C_PRG_DATE;
			// The property file version comes from the loaded property model, not from a constant.
			lblFormInfo_XMLVersion_Val.Text = CGlobal.cPropertyModel._sPropertyFileVersion;
			SetVersionInfo();
			// Clears the selection the grid applies after filling, so no row starts highlighted.
			dgvVersion.ClearSelection();
        }
		#endregion
    }
}
