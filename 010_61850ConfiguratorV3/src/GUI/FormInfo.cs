/*
 * Fills an info dialog when the form loads. Translated captions come from CLanguageModel, and
 * program, file and project values come from static state. Below them is a version-history grid
 * built from a fixed list of releases. SetVersionInfo resets the shared counter in the nested
 * CVersionInfo class and rebuilds the grid columns. It then creates the entries in chronological
 * order, and each constructor numbers its entry from that counter. UpdateDataGridView then adds
 * each entry as one row, filling the description cell in German or English depending on
 * CGlobal.sCurrentLanguage. After every row it re-sorts by that number in descending order, so the
 * newest release ends up at the top.
 */
using System;
using System.Collections.Generic;
using _61850ConfiguratorV3.Engine;
using System.ComponentModel;
using System.Windows.Forms;

namespace _61850ConfiguratorV3.GUI
{
    public partial class FormInfo : Form
    {
        /// <summary>
        /// Program version shown in the value label next to the version caption; it equals the
        /// version text of the last history entry without its leading "V", and the two are not
        /// linked by code, so both must be changed together.
        /// </summary>
        public const string C_PRG_VERSION = "3.2.9";
        /// <summary>
        /// Release date text copied verbatim into the date value label; it is a plain string, so no
        /// culture formatting is applied to it, unlike the dates in the history grid.
        /// </summary>
        public const string C_PRG_DATE = "2017-11-02";

        #region Public Methods (1) 
        /// <summary>
        /// Only builds the controls; all visible values are filled later in FormInfo_Load, so a
        /// FormInfo that is never shown keeps the designer placeholder texts.
        /// </summary>
        public FormInfo()
        {
            // Creates every control and subscribes FormInfo_Load to the Load event; no control may
            // be touched before this call, since the fields are still null until then.
            InitializeComponent();
        }
        #endregion Public Methods

        #region Private Methods (3) 
        /// <summary>
        /// FormINfo laden
        /// </summary>
        private void FormInfo_Load(object sender, EventArgs e)
        {
            // The large title uses the language key "MainForm" rather than the label's own name,
            // so it shows whatever text the language model holds for that key.
            this.lblFormInfo_PRGName.Text = CLanguageModel.GetText("MainForm");
            // Caption labels are looked up by their control Name, so renaming a label in the
            // designer changes the key passed to CLanguageModel.GetText and needs a matching
            // language entry.
            this.lblFormInfo_PRGVersion.Text = CLanguageModel.GetText(this.lblFormInfo_PRGVersion.Name);
            this.lblFormInfo_PRGDatum.Text = CLanguageModel.GetText(this.lblFormInfo_PRGDatum.Name);
            // The target caption and value are hidden by the designer, yet both are still filled
            // here, so making them visible needs no further code.
            this.lblFormInfo_Target.Text = CLanguageModel.GetText(this.lblFormInfo_Target.Name);
            // The XML version caption is not among the translated labels and keeps its designer
            // text in every language.
            lblFormInfo_ClientNodeCnt.Text = CLanguageModel.GetText(this.lblFormInfo_ClientNodeCnt.Name);
            lblFormInfo_ServerNodeCnt.Text = CLanguageModel.GetText(this.lblFormInfo_ServerNodeCnt.Name);

            // Value labels are written once during Load; later changes to the constants, globals
            // or projects are not reflected while the dialog stays open.
            this.lblFormInfo_PRGVersion_Val.Text = C_PRG_VERSION;
            this.lblFormInfo_PRGDatum_Val.Text = C_PRG_DATE;
            // Reads the static file version held by CPropertyModel at the moment the dialog loads.
            this.lblFormInfo_XMLVersion_Val.Text = CPropertyModel._sPropertyFileVersion;
            this.lblFormInfo_Target_Val.Text = CGlobal.sTargetName;
            // The server count goes to the server value label and the client count to the client
            // value label; the designer places these on separate rows, so the pairing must match
            // the captions above.
            lblFormInfo_ServerNodeCnt_Val.Text = CGlobal.cServerProject.Count.ToString();
            lblFormInfo_ClientNodeCnt_Val.Text = CGlobal.cClientProject.Count.ToString();
            // Rebuilds columns and rows from scratch on every load, so reopening the dialog does
            // not duplicate history rows.
            SetVersionInfo();

            // Removes the highlight that the grid gives its first row when it is filled, so the
            // dialog opens with no release selected.
            this.dgvVersion.ClearSelection();
        }

        /// <summary>
        /// Runs in a fixed order. First it resets the static counter so numbering restarts at 1.
        /// Next it creates the columns, which must exist before Rows.Add can succeed. Then it
        /// builds the entries oldest first, and only after that writes them to the grid. With the
        /// 25 entries below, numbers run from 1 to 25 on every open.
        /// </summary>
        private void SetVersionInfo()
        {
            // Without this reset the counter keeps its value across dialog openings, because it is
            // static; a second open would then number the same releases 26 to 50.
            CVersionInfo._AllNums = 0;
            // Entries are numbered in the order they are created, not by version or date, so a new
            // release must be appended after the last Add to get the highest number and appear at
            // the top.
            List<CVersionInfo> lstRevisionInfo = new List<CVersionInfo>();
            // Clears any existing rows and columns and defines the five columns that
            // UpdateDataGridView fills by position.
            CreateDataGridView();

            // Each entry takes the German description, the English description, the author text,
            // the version text and the date, in that order. Dates are written as day.month.year
            // and parsed with the German culture. This makes parsing independent of the culture
            // the program runs under.
            lstRevisionInfo.Add(new CVersionInfo("- Release",
                                                 "Release",
                                                 "AB",
                                                 "V1.0.0",
                                                 DateTime.Parse("21.10.2015", new System.Globalization.CultureInfo("de-De"))));

            lstRevisionInfo.Add(new CVersionInfo("- WAT16813 Abhängigkeit der Einstellung Task-Prio",
                                                 "WAT16813 Depending of task priority setting",
                                                 "AB",
                                                 "V1.0.1",
                                                 DateTime.Parse("12.11.2015", new System.Globalization.CultureInfo("de-De"))));
            
            // The jump in version text here has no effect on the grid, because ordering depends
            // only on the creation order of the entries.
            lstRevisionInfo.Add(new CVersionInfo("- Integration von Server und Subscriber",
                                                 "Integration of Server and Subscriber",
                                                 "AB",
                                                 "V3.0.0",
                                                 DateTime.Parse("19.04.2016", new System.Globalization.CultureInfo("de-De"))));
            
            lstRevisionInfo.Add(new CVersionInfo("- Änderung Code Erzeugung für Ed.2",
                                                 "Change of code creation Ed.2",
                                                 "AB",
                                                 "V3.0.1",
                                                 DateTime.Parse("11.05.2016", new System.Globalization.CultureInfo("de-De"))));
            
            // A release with several items joins them with "\n" into one string; the grid wraps
            // text and sizes rows to their content, so each item shows as its own line in a taller
            // row.
            lstRevisionInfo.Add(new CVersionInfo("- WAT20014 Einhaltung der MaxTime im Publisher\n" +
                                            "- WAT19906 Variableneingabe als Struktur zulassen\n" +
                                            "- WAT19409 Öffnen alter Projekte",
                                            "- WAT20014 Compliance of the MaxTime in the Publisher\n" +
                                            "- WAT19906 Allow variable input as structure\n" +
                                            "- WAT19409 Opening of old projects",
                                                "AB",
                                                "V3.0.2",
                                                DateTime.Parse("21.06.2016", new System.Globalization.CultureInfo("de-De"))));
            
            // The German and English strings are separate arguments of equal item count; keeping
            // their lines in the same order lets both languages list the same items.
            lstRevisionInfo.Add(new CVersionInfo("- WAT20170 Client Variablen im Konfigurationsbaum anzeigen\n" +
                                            "- WAT20009 Unterstüzung von Binären IOs\n" +
                                            "- WAT19831 Unterstüzung von 5 Client Verbindungen beim Server\n" +
                                            "- WAT19563 #Tissue 686: Bei allen Enums das Wort \"Kind\" hinzufügen\n" +
                                            "- WAT19501 Speichern von größerer SCL Projektdatei\n" +
                                            "- WAT19407 Optionen bei Zielsystem 872\n" +
                                            "- WAT19399 Fehlermeldung beim Browsing mit Authentifizierung\n" +
                                            "- WAT19394 Optionsmenü bei Meldung öffnen\n" +
                                            "- WAT19369 Tooltips für Schaltflächen zum Verschieben der DataSet-Einträge\n" +
                                            "- WAT19359 Variablennamen für DataSet Einträgen beim Client\n" +
                                            "- WAT18500 Automatische Vergabe von Variablennamen\n" +
                                            "- WAT16919 HTML Inbetriebname Dokumentation\n" +
                                            "- WAT21117 Erweiterung GOOSE AppID um Typ 1A\n" +
                                            "- WAT21119 Variablennamen im Private SCL Bereich\n" +
                                            "- WAT21097 Beschreibung der Objekte in der SCL Datei\n" +
                                            "- WAT21079 Instanziierung der lnTypes in der SCL Datei\n" +
                                            "- WAT18589 Anzeige der ELREVIA-Variablentypen\n" +
                                            "- WAT16502 Signalvorverarbeitung\n" +
                                            "- WAT21285 Hinzufügen von LN DOPA\n" +
                                            "- WAT21284 Hinzufügen von LN QVVR\n" +
                                            "- WAT21283 Unterstützung von DOes\n" +
                                            "- WAT21068 ExtRef Implementierung \n" +
                                            "- WAT19205 Sortierung der Logical Nodes", 
                                            "- WAT20170 Show Client Variables in the configuration tree\n" +
                                            "- WAT20009 Support of binary IOs\n" +
                                            "- WAT19831 Support of 5 client connections at the server\n" +
                                            "- WAT19563 #Tissue 686: Append to all enum ID the word \"Kind\"\n" +
                                            "- WAT19501 Save of big SCL file\n" +
                                            "- WAT19407 Options at 872 target\n" +
                                            "- WAT19399 Error message when browse with authentication\n" +
                                            "- WAT19394 Open options menu at message\n" +
                                            "- WAT19369 Tooltips for the buttons to move the DataSet entries\n" +
                                            "- WAT19359 Variable names for DataSet entries at the client\n" +
                                            "- WAT18500 Automatic assignment of variable names\n" +
                                            "- WAT16919 HTML commissioning documentation\n" +
                                            "- WAT21117 Extension GOOSE AppID at Type 1A\n" +
                                            "- WAT21119 Variablenames in the Private SCL area\n" +
                                            "- WAT21097 Description of the objects in the SCL file\n" +
                                            "- WAT21079 Instantiation of lnTypes in the SCL file\n" +
                                            "- WAT18589 Displaying ELREVIA Variable Types\n" +
                                            "- WAT16502 Signal pre processing\n" +
                                            "- WAT21285 Support of LN DOPA\n" +
                                            "- WAT21284 Support of LN QVVR\n" +
                                            "- WAT21283 Support of DOes\n" +
                                            "- WAT21068 ExtRef Implementation \n" +
                                            "- WAT19205 Gradation of the Logical Nodes",
                                                "AB",
                                                "V3.1.0",
                                                DateTime.Parse("10.10.2016", new System.Globalization.CultureInfo("de-De"))));
            // German and English descriptions may be the same string; the language choice then
            // makes no visible difference for this row.
            lstRevisionInfo.Add(new CVersionInfo("- System Test 1",
                                                "- System Test 1",
                                                "AB",
                                                "V3.1.1",
                                                DateTime.Parse("08.11.2016", new System.Globalization.CultureInfo("de-De"))));
            lstRevisionInfo.Add(new CVersionInfo("- System Test 2",
                                                "- System Test 2",
                                                "AB",
                                                "V3.1.2",
                                                DateTime.Parse("10.11.2016", new System.Globalization.CultureInfo("de-De"))));
            lstRevisionInfo.Add(new CVersionInfo("- System Test 3",
                                                "- System Test 3",
                                                "AB",
                                                "V3.1.3",
                                                DateTime.Parse("11.11.2016", new System.Globalization.CultureInfo("de-De"))));
            lstRevisionInfo.Add(new CVersionInfo("- WAT21909 Draft Logical-Nodes entfernt",
                                                "- WAT21909 remove draft logical nodes",
                                                "AB",
                                                "V3.1.4",
                                                DateTime.Parse("14.11.2016", new System.Globalization.CultureInfo("de-De"))));
            // The trailing entries of a long description carry no "\n", so the last line ends the
            // cell without an empty extra line.
            lstRevisionInfo.Add(new CVersionInfo("- WAT22402 Variable für den Verbindungsstatus\n" +
                                            "- WAT22111 Client: SCL Import IP Adresse\n" +
                                            "- WAT21903 HTML Report\n" +
                                            "- WAT21853 Customer ENUMS in IEC61850CustomDeviceDesc.xml\n" +
                                            "- WAT21817 ELREVIA-Variablentypen anzeigen\n" +
                                            "- WAT22062 Custom Enumerationen\n" +
                                            "- WAT21681 Verhalten bei Hysterese Eingabe\n" +
                                            "- WAT22377 Update-Funktion für SCL-Dateien importiert NTP-Server\n" +
                                            "- WAT22044 Ausnahmefehler bei automatischer Vergabe von Variablennamen\n" +
                                            "- WAT22042 Fehler beim Laden eines alten Server Projektes\n" +
                                            "- WAT21969 Report-Instanz beim Browsen\n" +
                                            "- WAT22554 Report-Initialisierung\n" +
                                            "- WAT22548 Report-Puffergröße\n" +
                                            "- WAT22349 SCL Import Error bei englischsprachigem Betriebssystem\n" +
                                            "- WAT21962 Länge des DataSet Namens",
                                            "- WAT22402 variable for the connection status\n" +
                                            "- WAT22111 Client: SCL Import IP Adresse\n" +
                                            "- WAT21903 HTML Report\n" +
                                            "- WAT21853 Customer ENUMS in IEC61850CustomDeviceDesc.xml\n" +
                                            "- WAT21817 Show ELREVIA-Variabletypes\n" +
                                            "- WAT22062 Custom enumerations\n" +
                                            "- WAT21681 Behavior with hysteresis input\n" +
                                            "- WAT22377 Update function for SCL files imported NTP server\n" +
                                            "- WAT22044 Exception while automatic assignment of variable names\n" +
                                            "- WAT22042 Error loading an old server project\n" +
                                            "- WAT21969 Report-Instances at Browsing\n" +
                                            "- WAT22554 Report-Initialisierung\n" +
                                            "- WAT22548 Report-Buffersize\n" +
                                            "- WAT22349 SCL Import error at english operating system\n" +
                                            "- WAT21962 Length of the DataSet name",
                                                "AB",
                                                "V3.1.5",
                                                DateTime.Parse("09.02.2017", new System.Globalization.CultureInfo("de-De"))));

            lstRevisionInfo.Add(new CVersionInfo("- WAT22302 Reporting für dynamische DataSets\n" +
                                            "- WAT21643 SCL Private Bereich\n" +
                                            "- WAT21544 SCL Import Ladenzeit Optimierung",
                                            "- WAT22302 Reporting for dynamic DataSets\n" +
                                            "- WAT21643 SCL Private area\n" +
                                            "- WAT21544 SCL Import loading time optimization",
                                                "AB",
                                                "V3.1.6",
                                                DateTime.Parse("23.02.2017", new System.Globalization.CultureInfo("de-De"))));

            lstRevisionInfo.Add(new CVersionInfo("- WAT21854 Browsing Optimierung\n" +
                                            "- WAT22301 DataSet mit Einträgen aus unterschiedlichen LD (Server)\n" +
                                            "- WAT22762 Konfigurator-Abstürze bei Code-Generierung",
                                            "- WAT21854 Browsing optimization\n" +
                                            "- WAT22301 DataSet with entries from different LDs (Server)\n" +
                                            "- WAT22762 Configurator crashes while code generation",
                                                "AB",
                                                "V3.1.7",
                                                DateTime.Parse("10.03.2017", new System.Globalization.CultureInfo("de-De"))));

            lstRevisionInfo.Add(new CVersionInfo("- WAT22936 Bugfix Client Datenmodell Anzeige\n" +
                                            "- WAT22301 DataSet mit Einträgen aus unterschiedlichen LD (Client)\n" +
                                            "- WAT22882 Eingabe der Variable zur Server-Aktivierung fehlerhaft",
                                            "- WAT22936 Bugfix client datamodel display\n" +
                                            "- WAT22301 DataSet with entries from different LDs (Client)\n" +
                                            "- WAT22882 Input of the Server-Activation variable",
                                                "AB",
                                                "V3.1.8",
                                                DateTime.Parse("23.03.2017", new System.Globalization.CultureInfo("de-De"))));

            lstRevisionInfo.Add(new CVersionInfo("- WAT22301 DataSet mit Einträgen aus unterschiedlichen LD (Client)\n" +
                                            "- WAT23014 Trigger Option\n" +
                                            "- WAT22982 Bugfix Client: dynamisches DataSet\n" +
                                            "- WAT22822 Bugfix Client: Report\n" +
                                            "- WAT22781 Konfiguratortexte",
                                            "- WAT22301 DataSet with entries from different LDs (Client)\n" +
                                            "- WAT23014 Trigger Option\n" +
                                            "- WAT22982 Bugfix Client: dynamic DataSet\n" +
                                            "- WAT22822 Bugfix Client: Report\n" +
                                            "- WAT22781 Configurator text",
                                                "AB",
                                                "V3.1.9",
                                                DateTime.Parse("05.04.2017", new System.Globalization.CultureInfo("de-De"))));

            lstRevisionInfo.Add(new CVersionInfo("- WAT23191 Update-Funktion bei dynamischen DataSets\n" +
                                            "- WAT23266 Server: Report ID automatisch inkrementieren\n" +
                                            "- WAT23297 Fehler beim Hinzufügen einer ExtRef\n" +
                                            "- WAT23296 ExtRef Mehrfachauswahl\n" +
                                            "- WAT23287 Sonderzeichen",
                                            "- WAT23191 Update-Function at dynamic DataSets\n" +
                                            "- WAT23266 Server: Increment Report ID automatically\n" +
                                            "- WAT23297 Error while adding an ExtRef\n" +
                                            "- WAT23296 ExtRef Multiselect\n" +
                                            "- WAT23287 Additional character",
                                                "AB",
                                                "V3.2.0",
                                                DateTime.Parse("19.05.2017", new System.Globalization.CultureInfo("de-De"))));

            lstRevisionInfo.Add(new CVersionInfo("- WAT23433 Client: Auswerten aller empfangenen Reports",
                                            "- WAT23433 Client: Evaluate all received reports",
                                                "AB",
                                                "V3.2.1",
                                                DateTime.Parse("24.05.2017", new System.Globalization.CultureInfo("de-De"))));

            lstRevisionInfo.Add(new CVersionInfo("- WAT23049 Server: Unterstützung von SBO\n" +
                                            "- WAT23369 Server: Bugfix Server IPs\n" +
                                            "- WAT23256 Client: Unterstützung von 70 dyn. DataSet Einträgen\n" +
                                            "- WAT23298 Server: ExtRef Bindung",
                                            "- WAT23049 Server: Support of SBO\n" +
                                            "- WAT23369 Server: Bugfix Server IPs\n" +
                                            "- WAT23256 Client: Support of 70 dyn. DataSet entries\n" +
                                            "- WAT23298 Server: ExtRef Binding",
                                                "AB",
                                                "V3.2.2",
                                                DateTime.Parse("06.06.2017", new System.Globalization.CultureInfo("de-De"))));

            lstRevisionInfo.Add(new CVersionInfo("- WAT18467 Server: Unterstützung von dyn. DataSets\n" +
                                            "- WAT23516 Neue Target IDs\n" +
                                            "- WAT23571 Bugfix SCL Import DataSets\n" +
                                            "- WAT23370 Bugfix HTML Export",
                                            "- WAT18467 Server: Support of dyn. DataSets\n" +
                                            "- WAT23516 New Target IDs\n" +
                                            "- WAT23571 Bugfix SCL Import DataSets\n" +
                                            "- WAT23370 Bugfix HTML Export",
                                                "AB",
                                                "V3.2.3",
                                                DateTime.Parse("23.06.2017", new System.Globalization.CultureInfo("de-De"))));

            lstRevisionInfo.Add(new CVersionInfo("- WAT23214 Bugfix Subscriber\n" +
                                            "- WAT23370 Bugfix Subscriber Import\n" +
                                            "- WAT21689 Real Eingabe\n" +
                                            "- WAT23827 SPC Optionen\n" +
                                            "- WAT23819 Quickinfo Report\n" +
                                            "- WAT23793 Bugfix Browsing\n" +
                                            "- WAT23771 Bugfix Client Clear/Update\n" +
                                            "- WAT23960 Bugfix Subscriber Code Generierung\n" +
                                            "- WAT23191 Bugfix DynDS Update",
                                            "- WAT23214 Bugfix Subscriber\n" +
                                            "- WAT23633 Bugfix Subscriber Import\n" +
                                            "- WAT21689 Real Input\n" +
                                            "- WAT23827 SPC Options\n" +
                                            "- WAT23819 Quickinfo Report\n" +
                                            "- WAT23793 Bugfix Browsing\n" +
                                            "- WAT23771 Bugfix Client Clear/Update\n" +
                                            "- WAT23960 Bugfix Subscriber Code generation\n" +
                                            "- WAT23191 Bugfix DynDS Update",
                                                "AB",
                                                "V3.2.4",
                                                DateTime.Parse("04.08.2017", new System.Globalization.CultureInfo("de-De"))));

            lstRevisionInfo.Add(new CVersionInfo("- WAT23985 Bugfix ExtRef Export\n" +
                                            "- WAT22945 Client: Editierbare RCB Optionen\n" +
                                            "- WAT22829 IEC61850CustomDeviceDesc.xml\n" +
                                            "- WAT23448 SCL Import\n" +
                                            "- WAT23801 TATL Flag autom. Dekl.\n" +
                                            "- WAT24060 Server: SCL DataSet DO",
                                            "- WAT23985 Bugfix ExtRef Export\n" +
                                            "- WAT22945 Client: Editable RCB options\n" +
                                            "- WAT22829 IEC61850CustomDeviceDesc.xml\n" +
                                            "- WAT23448 SCL Import\n" +
                                            "- WAT23801 TATL Flag autom. Decl.\n" +
                                            "- WAT24060 Server: SCL DataSet DO",
                                                "AB",
                                                "V3.2.5",
                                                DateTime.Parse("23.08.2017", new System.Globalization.CultureInfo("de-De"))));

            lstRevisionInfo.Add(new CVersionInfo("- WAT23448 SCL Import\n" +
                                            "- WAT24034 Server: Services in SCL Datei\n" +
                                            "- WAT24184 Bugfix Server DataSet Code\n" +
                                            "- WAT24183 Bugfix Client Update\n" +
                                            "- WAT24064 Deadband Unterstützung\n" +
                                            "- WAT24147 SCL Import Vorauswahl",
                                            "- WAT23448 SCL Import\n" +
                                            "- WAT24034 Server: Services in SCL File\n" +
                                            "- WAT24184 Bugfix Server DataSet Code\n" +
                                            "- WAT24183 Bugfix Client Update\n" +
                                            "- WAT24064 Deadband Support\n" +
                                            "- WAT24147 SCL Import Preselect",
                                                "AB",
                                                "V3.2.6",
                                                DateTime.Parse("13.09.2017", new System.Globalization.CultureInfo("de-De"))));

            // Single-item entries pass the same one-line text in both language slots.
            lstRevisionInfo.Add(new CVersionInfo("- WAT24274 Tissue 853 SBO and ProtNs",
                                                 "- WAT24274 Tissue 853 SBO and ProtNs",
                                                 "AB",
                                                 "V3.2.7",
                                                 DateTime.Parse("05.10.2017", new System.Globalization.CultureInfo("de-De"))));

            lstRevisionInfo.Add(new CVersionInfo("- WAT24148 Client Update\n" +
                                            "- WAT24605 Client. Ausnahmefehler nach Löschen einer Variable",
                                            "- WAT24148 Client Update\n" +
                                            "- WAT24605 Client. Exception after deleting a variable",
                                                "AB",
                                                "V3.2.8",
                                                DateTime.Parse("26.10.2017", new System.Globalization.CultureInfo("de-De"))));

            // Last entry, so it gets the highest number and, after sorting, the top row; its
            // version text matches C_PRG_VERSION with a leading "V".
            lstRevisionInfo.Add(new CVersionInfo("- WAT24322 Zertifizierung 1. Vortest",
                                            "- WAT24322 Certification 1st Pretest",
                                                "AB",
                                                "V3.2.9",
                                                DateTime.Parse("02.11.2017", new System.Globalization.CultureInfo("de-De"))));

            //// ...................................................................
            ////  Ausgabe 
            //// ...................................................................
            foreach (CVersionInfo infoVersion in lstRevisionInfo)
            {
                // Each call adds one row and re-sorts the whole grid, so the final order is newest
                // first once the loop ends.
                UpdateDataGridView(infoVersion);
            }


        }
        /// <param name="cVersionInfo"></param>
        private void UpdateDataGridView(CVersionInfo cVersionInfo)
        {
            // The list only ever holds the single row built for this entry; the loop below then
            // adds that one row.
            List<object[]> rows = new List<object[]>();

            // The first four cells follow the column order created in CreateDataGridView: number,
            // version, date, author. The date is rendered with ToShortDateString in the current
            // thread culture, so its text format depends on the machine, even though parsing was
            // fixed to German.
            object[] rowData = new object[] { cVersionInfo.Num,
                                         cVersionInfo.Version,
                                         cVersionInfo.Date.ToShortDateString(),
                                         cVersionInfo.Autor,
                                         };
            // Only the exact string "de" selects German; any other value, including null or a
            // different casing, falls through to the English text.
            if (CGlobal.sCurrentLanguage ==  "de")
            {
                // Grows the row array from four to five elements so the description lands in the
                // fifth column; Array.Resize copies the four existing values into the new array
                // and updates the reference.
                Array.Resize(ref rowData, rowData.Length + 1);
                rowData[rowData.Length - 1] = cVersionInfo.DescriptionDE;
            }
            else
            {
                Array.Resize(ref rowData, rowData.Length + 1);
                rowData[rowData.Length - 1] = cVersionInfo.DescriptionEN;
            }
           
            rows.Add(rowData);


            foreach (object[] rowData1 in rows)
            {
                // Rows.Add takes the object array as the cell values in column order; a row with
                // more values than there are columns would fail, so the five values must match the
                // five columns.
                this.dgvVersion.Rows.Add(rowData1);
            }
            // Sorts on the number column in descending order. For example, after entries 1 and 2
            // are added, row 2 is moved above row 1. Because this runs after every add, each new
            // row is placed before the older ones already in the grid.
            this.dgvVersion.Sort(this.dgvVersion.Columns[0], ListSortDirection.Descending);
        }


        /// <summary>
        /// Clearing rows before columns empties the grid completely, so calling this again starts
        /// from a grid with no columns. That keeps repeated loads from stacking duplicate columns.
        /// </summary>
        private void CreateDataGridView()
        {
            this.dgvVersion.Rows.Clear();
            this.dgvVersion.Columns.Clear();

            // Column names are fixed, and the header texts are passed in English here rather than
            // taken from the language model, so headers are the same in every language.
            CGlobal.CreateTextColumn(this.dgvVersion, "Column1", "No", true, 30, typeof(string), null);
            CGlobal.CreateTextColumn(this.dgvVersion, "Column2", "Version", true, 70, typeof(string), null);
            CGlobal.CreateTextColumn(this.dgvVersion, "Column3", "Date", true, 100, typeof(string), null);
            CGlobal.CreateTextColumn(this.dgvVersion, "Column4", "Autor", true, 40, typeof(string), null);
            CGlobal.CreateTextColumn(this.dgvVersion, "Column5", "Description", true, 120, typeof(string), null);
            // The description column takes the remaining grid width, while the other columns keep
            // the widths passed above, so long descriptions wrap inside the widest column.
            this.dgvVersion.Columns[4].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        }
        #endregion Private Methods

        #region Private classes (1)
        /// <summary>
        /// Holds one release entry for the history grid. It is private to the form and used only by
        /// SetVersionInfo and UpdateDataGridView.
        /// </summary>
        private class CVersionInfo
        {
            /// <summary>
            /// Counter shared by all instances; it holds the number given to the most recently
            /// created entry and must be reset to 0 before a new list is built.
            /// </summary>
            public static int _AllNums;

            #region Public Constructors (1) 
            /// <param name="sDescriptionDE"></param>
            /// <param name="sDescriptionEN"></param>
            /// <param name="sAutor"></param>
            /// <param name="sVersion"></param>
            /// <param name="dtTime"></param>
            public CVersionInfo(string sDescriptionDE, string sDescriptionEN, string sAutor, string sVersion, DateTime dtTime)
            {
                this.DescriptionDE = sDescriptionDE;
                this.DescriptionEN = sDescriptionEN;
                this.Autor = sAutor;
                this.Date = dtTime;
                this.Version = sVersion;
                // Increments before assigning, so the first entry after a reset gets 1 and each
                // later one gets the next integer.
                CVersionInfo._AllNums++;
                this.Num = _AllNums;
            }
            #endregion Public Constructors

            #region Public Properties (6) 
            /// <summary>
            /// Sequence number from the shared counter; it is the only value the grid sorts by.
            /// </summary>
            public int Num
            {
                get;
                set;
            }

            /// <summary>
            /// Parsed date of the release; shown as short date text in the grid's third column.
            /// </summary>
            public DateTime Date
            {
                get;
                set;
            }

            /// <summary>
            /// Author text shown as given in the fourth column; nothing checks or translates it.
            /// </summary>
            public string Autor
            {
                get;
                set;
            }

            /// <summary>
            /// Free version text shown in the second column; it plays no part in ordering.
            /// </summary>
            public string Version
            {
                get;
                set;
            }

            /// <summary>
            /// German description, used only when the current language is exactly "de"; items are
            /// separated by "\n".
            /// </summary>
            public string DescriptionDE
            {
                get;
                set;
            }

            /// <summary>
            /// English description, used for every language other than "de"; its items should line
            /// up with the German ones.
            /// </summary>
            public string DescriptionEN
            {
                get;
                set;
            }
            #endregion Public Properties
        }
        #endregion Private classes
    }
}
