/*
 * Main window of the configurator: it ties the configuration, data set, reporting and GOOSE tabs
 * to shared state in CGlobal, opens and saves project files, and talks to another process through
 * a pipe. Init creates the global managers, reads the description files, starts a 100 ms timer and
 * subscribes to the tab events, so the tab controls never call each other and this form forwards
 * changes such as device or data set renames between them. The timer polls
 * CGlobal.tyPipeDataExchange.eRxPipeState for incoming requests, and outgoing requests are
 * signalled by setting eTxPipeState. Whether Cancel and closing warn about lost changes depends on
 * CGlobal.gxProjectWasChanged together with _gxCodeWasGenerated.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;
using IEC61850Konfigurator.Forms;
using System.IO;
using System.Drawing;

namespace IEC61850Konfigurator
{
   public partial class frmMain : Form
   {
      private const string C_VENDOR = "OBLERIO";
      /// <summary>
      /// A Windows Forms timer raises Tick on the UI thread, so tPipeTimer_Tick can touch controls
      /// and close the form directly.
      /// </summary>
      private System.Windows.Forms.Timer _tPipeTimer = new System.Windows.Forms.Timer();
      /// <summary>
      /// Rebuilt only in the READ_FILE branch of tPipeTimer_Tick and handed to
      /// CcodeGenerator.GenerateCode on every generation path.
      /// </summary>
      private List<string> _glLNLoadFromElreVia = new List<string>(); // List that contains LN names from ElreVia LN Extender Library
      /// <summary>
      /// Set to true when code generation passes the plausibility check, or when the user confirms
      /// closing; nothing in this class sets it back to false, so once set, Cancel and FormClosing
      /// stop asking about unsaved changes.
      /// </summary>
      private bool _gxCodeWasGenerated;
      /// <summary>
      /// Assigned only in InitDebug; Init adds its debug menu only while this is still null.
      /// </summary>
      private ToolStripMenuItem miMenuItem4_CreateCode;
      private ToolStripMenuItem miMenuItem4_GenTestCode;
      /// <summary>
      /// Constructor
      /// </summary>
      public frmMain()
      {
         // InitializeComponent must run first, because Init reads and changes the designer-created
         // controls.
         InitializeComponent();
         Init();
      }
   
      /// <summary>
      /// Initialize
      /// </summary>
      private void Init()
      {
         // Set Edition to E1 default
         CGlobal.gsCurrentEdition = "E1";

         // Set Norm to default
         CGlobal.gsCurrentNorm = "IEC61850-7-4";

         // The user can't change the norm combo while it is disabled, but Init and the loaders
         // still set SelectedIndex to CGlobal.gnCurrentNormEdition; that raises
         // tsbProject_Norm_SelectedIndexChanged, which does nothing because the index already
         // matches.
         tsbProject_Norm.Enabled = false;
         tsbProject_Norm.BackColor = Color.White;

         // Add debug menu
         if (File.Exists(Thread.GetDomain().BaseDirectory + "\\Debug.txt") && miMenuItem4_CreateCode == null)
         {
            // The debug menu appears only when Debug.txt lies in the application base directory,
            // and on this path it holds just the test-code entry.
            ToolStripMenuItem miMenuItem4 = new ToolStripMenuItem("DEBUG");
            miMenuItem4.BackColor = Color.LightGreen;
            miMenuItem4_GenTestCode = new ToolStripMenuItem("Test Code erzeugen", null, new EventHandler(miMenuItem4_CreateTestCode_Click));
            miMenuItem4_GenTestCode.ImageTransparentColor = Color.White;
            miMenuItem4.DropDownItems.Add(miMenuItem4_GenTestCode);
            MainMenu.Items.Add(miMenuItem4);
         }

         // Add Norm Editions
         tsbProject_Norm.Items.Add("IEC61850-7-4 E1");
         // Item order defines the meaning of CGlobal.gnCurrentNormEdition: index 0 is
         // "IEC61850-7-4 E1", 1 is "IEC61850-7-4 E2", 2 is "IEC61850-7-420 E2".
         tsbProject_Norm.Items.Add("IEC61850-7-4 E2");
         tsbProject_Norm.Items.Add("IEC61850-7-420 E2");

         // get filename where the informations to the pipe connection are stored
         CGlobal.tyPipeDataExchange.sReadFilePath = System.IO.Path.GetTempPath();

         CGlobal.gsCurrentDirectory = Thread.GetDomain().BaseDirectory;
         // create options window
         CGlobal.gframeOptions = new frmOptions();
         // The plausibility checker keeps a reference to the configuration tree view, which
         // CheckProject validates before any code generation.
         CGlobal.gclsPlausibiltyCheck = new CplausibilityCheck(uiMainKonfiguration.tvAuswahlTreeView);
         // Both the XML and the SCL manager are constructed with the same Guid constant.
         CGlobal.gclsXMLManager = new CXMLManager(new Guid("0265784D-55EC-4942-B257-4C42D74CA701"));
         CGlobal.gclsSCLManager = new CsclManager(new Guid("0265784D-55EC-4942-B257-4C42D74CA701"));

         CGlobal.ReadTarget();

         // The description files must be read before the LogicalNodeList check below and before
         // SetLanguage, which takes every text from CXMLPrgDescription.GetElementText.
         CXMLPrgDescription.ReadXMLFile();
         CXML61850Description.ReadXMLFile();
         CGlobal.gclsXMLManager.ReadIniFile();

         // The outgoing pipe state starts as BUSY before the timer and the pipe are started.
         CGlobal.tyPipeDataExchange.eTxPipeState = CGlobal.ENUM_PIPE_TX_STATE.BUSY;
         // Starting the timer before Tick is subscribed does no harm: Tick is delivered through
         // the message loop, which runs only after the constructor has returned.
         _tPipeTimer.Interval = 100;
         _tPipeTimer.Start();
         _tPipeTimer.Tick += new EventHandler(tPipeTimer_Tick);

         // Exit program if no LN is available
         if (CXML61850Description.LogicalNodeList.Count == 0)
         {
            // Without any logical node in the description the form closes and the rest of the
            // setup is skipped.
            Close();
            return;
         }

         if (CGlobal.gxSupportGOOSE == false)
         {
            // Disposing the page takes it out of tcTabControl; since GOOSE is the last page,
            // indices 0 to 2 stay the same and case 3 in tcTabControl_SelectedIndexChanged can no
            // longer be reached.
            tpGoose.Dispose();
         }

         // Predefined Norm combobox 
         tsbProject_Norm.SelectedIndex = CGlobal.gnCurrentNormEdition;

         // Each tab control translates its own texts; this call covers only the form's buttons,
         // tab headers, menu entries and toolbar buttons.
         SetLanguage();
         uiGoose.SetLanguage();
         uiReport.SetLanguage();
         uiDataSet.SetLanguage();

         this.Text = "OBLERIO-IEC-61850-Server 2.0.33 - " + CGlobal.gsProjectName;

         // The pipe is set up after the timer is running, so every state it reports through
         // tyPipeDataExchange is picked up by tPipeTimer_Tick.
         CGlobal.gclsPipe.MainPipe();

         // The report and GOOSE tabs are initialized before the main tab, and the status panel
         // receives the configuration tree as its reference.
         uiReport.InitReportTab();
         uiGoose.InitGooseTab();
         uiMainKonfiguration.InitMainTab();

         uiStatusPanel1.Init();
         uiStatusPanel1.tnTreeviewRef = uiMainKonfiguration.tvAuswahlTreeView;

         // From here on the tab controls communicate only through these handlers, for example a
         // data set rename on the data set tab reaches the report and GOOSE tabs via
         // uiDataSet_DataSetNameChanged.
         uiDataSet.TreeNodeSelected += new uiTabDataSet.TreeNodeSelectedEventHandler(uiDataSet_TreeNodeSelected);
         uiDataSet.DataSetChanged += new uiTabDataSet.DataSetChangedEventHandler(uiDataSet_DataSetChanged);
         uiDataSet.DataSetNameChanged += new uiTabDataSet.DataSetNameChangedEventHandler(uiDataSet_DataSetNameChanged);
         uiMainKonfiguration.TreeNodeSelected += new uiTabMain.TreeNodeSelectedEventHandler(uiMainKonfiguration_TreeNodeSelected);
         uiMainKonfiguration.DeviceNameChanged += new uiTabMain.DeviceNameChangedEventHandler(uiMainKonfiguration_DeviceNameChanged);
         CGlobal.gclsXMLManager.DSTreeViewUpdate += new CXMLManager.DSTreeViewUpdateEventHandler(gclsXMLManager_DSTreeViewUpdate);
         CGlobal.gframeOptions.TreeViewAddText += new frmOptions.TreeViewAddTextEventHandler(gframeOptions_TreeViewAddText);

         // Set the screen size to the same size as the window
         int singleBoundWidth = Screen.PrimaryScreen.Bounds.Width;
         int singleBoundHeight = Screen.PrimaryScreen.Bounds.Height;

         // Screens at least 1024 pixels wide keep the designer size; narrower screens switch the
         // form to a 7-point Arial font and size it to the whole primary screen.
         if (singleBoundWidth >= 1024)
         {
            this.Size = new Size(this.Size.Width, this.Size.Height);
         }
         else if (singleBoundWidth < 1024)
         {
            this.Font = new Font("Arial", 7, FontStyle.Regular);
            this.Width = singleBoundWidth;
            this.Height = singleBoundHeight;
         }
      }
      /// <summary>
      /// Add debug menu with code generation entries
      /// </summary>
      private void InitDebug()
      {
         // Builds a debug menu with two entries: code generation into a user-chosen .exp file, and
         // test-code generation.
         ToolStripMenuItem miMenuItem4 = new ToolStripMenuItem("DEBUG");
         miMenuItem4.BackColor = Color.LightGreen;
         miMenuItem4_CreateCode = new ToolStripMenuItem("Code Generieren", null, new EventHandler(miMenuItem4_CreateCode_Click));
         miMenuItem4_CreateCode.ImageTransparentColor = Color.White;
         miMenuItem4.DropDownItems.Add(miMenuItem4_CreateCode);
         miMenuItem4_GenTestCode = new ToolStripMenuItem("Test Code erzeugen", null, new EventHandler(miMenuItem4_CreateTestCode_Click));
         miMenuItem4_GenTestCode.ImageTransparentColor = Color.White;
         miMenuItem4.DropDownItems.Add(miMenuItem4_GenTestCode);
         MainMenu.Items.Add(miMenuItem4);
      }

      /// <summary>
      /// Raised by the XML manager; the data set tree is sorted again with the configuration tree
      /// as its reference.
      /// </summary>
      private void gclsXMLManager_DSTreeViewUpdate()
      {
         uiDataSet.TreeViewSort(true, uiMainKonfiguration.tvAuswahlTreeView);
      }

      private void gframeOptions_TreeViewAddText()
      {
         // Raised by the options window so the configuration tree can refresh the extra text shown
         // on its nodes.
         uiMainKonfiguration.TreeViewZusatztext();
      }

      private void uiMainKonfiguration_DeviceNameChanged(string sOldName, string sNewName)
      {
         // After a device rename the data set tab shows its selection again, and GOOSE subscriber
         // references that use the old name are switched to the new one.
         uiDataSet.ShowSelectedNode();
         // update the host name in the goose config
         uiGoose.UpdateGooseSubsciberListRefNames(sOldName, sNewName);
      }

      private void uiMainKonfiguration_TreeNodeSelected(TreeNode tnSelectedNode)
      {
         // The status line receives the runtime type name as its node type. Sort is enabled only
         // for a node with children whose exact type is ClogicalNode or ClogicalDevice; since
         // GetType is compared, derived types do not count.
         uiStatus.ShowInfosFromNode(tnSelectedNode.GetType().Name, tnSelectedNode);
         //ToolStrip Tree sort button only enabled, if apropriate nodes were found
         if ((tnSelectedNode.Nodes.Count != 0) && (tnSelectedNode.GetType() == typeof(ClogicalNode) || tnSelectedNode.GetType() == typeof(ClogicalDevice)))
            tsbProject_Sort.Enabled = true;
         else
            tsbProject_Sort.Enabled = false;
      }

      private void uiDataSet_DataSetNameChanged(string sOldName, string sNewName)
      {
         // Report control blocks and GOOSE blocks refer to data sets by name, so both get the old
         // and the new name.
         uiReport.UpdateDataSetNamesInRCB(sOldName, sNewName);
         uiGoose.UpdateDataSetNamesInGB(sOldName, sNewName);
      }

      /// <summary>
      /// Only the GOOSE tab reacts to a change in a data set's content.
      /// </summary>
      private void uiDataSet_DataSetChanged(string sDataSetName)
      {
         // update fcda in gooseblock
         uiGoose.UpdateGooseBlock(sDataSetName);
      }

      private void uiDataSet_TreeNodeSelected(string sNodeType, TreeNode tnSelectedNode)
      {
         uiStatus.ShowInfosFromNode(sNodeType, tnSelectedNode);
      }

      /// <summary>
      /// Show Info Window
      /// </summary>
      private void MenuItem3_Info_Click(object sender, EventArgs e)
      {
         FormInfo frmInfo = new FormInfo();
         frmInfo.ShowDialog();
      }

      /// <summary>
      /// Generate info to ElreVia
      /// </summary>
      private void MenuItem1_GenerateCode_Click(object sender, EventArgs e)
      {
         // Unsaved edits on the report and GOOSE tabs are written back first so CheckProject sees
         // them. Only when the check passes is the flag set, code generated with an empty file
         // name, and CODE signalled over the pipe; the OK button and the REMOTE_OK pipe request
         // both run this method.
         uiReport.ChangeReportParameters();
         uiGoose.ChangeGOOSEParameters();
         // Check the konfiguration
         if (CGlobal.gclsPlausibiltyCheck.CheckProject())
         {
            _gxCodeWasGenerated = true;
            CcodeGenerator.GenerateCode(uiMainKonfiguration.tvAuswahlTreeView, _glLNLoadFromElreVia, "");
            CGlobal.tyPipeDataExchange.eTxPipeState = CGlobal.ENUM_PIPE_TX_STATE.CODE;
         }
      }

      /// <summary>
      /// Exit programm
      /// </summary>
      private void MenuItem1_Beenden_Click(object sender, EventArgs e)
      {
         // Close Button geklickt
         btnKonfigurationCancel_Click(sender, e);
      }

      /// <summary>
      /// Open a XML file
      /// </summary>
      private void MenuItem1_Öffnen_Click(object sender, EventArgs e)
      {
         Directory.GetCurrentDirectory();
         // SCL files come first in the filter; the actual loading happens in
         // OpenProjectDialog_FileOk once the user confirms a file.
         OpenProjectDialog.Filter = "SCL Files (*.icd,*.scd,*.cid)|*.icd;*.scd;*.cid|XML Files (*.xml)|*.xml|Alle Dateien (*.*)|*.*";
         OpenProjectDialog.ShowDialog();
      }

      /// <summary>
      /// Open the projectfile
      /// </summary>
      private void OpenProjectDialog_FileOk(object sender, CancelEventArgs e)
      {
         // The dynamic data set size goes back to its default before loading, so the previous
         // project's value does not stay in place.
         CGlobal.gsDynamicDSSize = CGlobal.gsDynamicDSSizeDefault;

         // The format depends on the last three characters, ignoring case: "Plant.XML" gives "xml"
         // and goes to the XML manager, which fills both trees; "Plant.icd" gives "icd" and takes
         // the SCL path.
         if (OpenProjectDialog.FileName.Substring(OpenProjectDialog.FileName.Length - 3, 3).ToLower() == "xml")
            CGlobal.gclsXMLManager.LoadProjectFile(OpenProjectDialog.FileName, ref uiMainKonfiguration.tvAuswahlTreeView, uiDataSet.tvDSKonigTreeView);
         else
         {
            // ReadSCLFile writes into the tree assigned here, so ProjectTree must be set first.
            CGlobal.gclsSCLManager.ProjectTree = uiMainKonfiguration.tvAuswahlTreeView;
            CGlobal.gclsSCLManager.ReadSCLFile(OpenProjectDialog.FileName);

            // save datasets and controlblocks in global classlist
            if ((uiMainKonfiguration.tvAuswahlTreeView.Nodes.Count != 0) && (uiMainKonfiguration.tvAuswahlTreeView.Nodes[0].Nodes.Count != 0))
            {
               // The global lists become the lists of the first logical device under the first
               // server; if the tree has no such device, they keep what they held before.
               CGlobal.glDataSet = ((ClogicalDevice)uiMainKonfiguration.tvAuswahlTreeView.Nodes[0].Nodes[0]).ListDataSet;
               CGlobal.glGooseBlock = ((ClogicalDevice)uiMainKonfiguration.tvAuswahlTreeView.Nodes[0].Nodes[0]).ListGooseBlock;
               CGlobal.glReportBlock = ((ClogicalDevice)uiMainKonfiguration.tvAuswahlTreeView.Nodes[0].Nodes[0]).ListReportBlock;
            }
            uiDataSet.TreeViewSort(true, uiMainKonfiguration.tvAuswahlTreeView);

            // Check if the entries in the datasets are valid
            foreach (CdataSet ds in CGlobal.glDataSet)
               ds.CheckDataSetEntriesForRefNodes(uiDataSet.tvDSKonigTreeView, null);
         }

         // Predefined Norm combobox 
         tsbProject_Norm.SelectedIndex = CGlobal.gnCurrentNormEdition;

         // The tabs are refreshed in order: data set tab, sort, extra node text, then the data set
         // reference boxes before the report and GOOSE tabs are re-initialized, since those tabs
         // rely on the boxes.
         uiDataSet.InitDataSetTab();
         uiDataSet.TreeViewSort(true, uiMainKonfiguration.tvAuswahlTreeView);

         uiMainKonfiguration.TreeViewZusatztext();

         uiGoose.SetDataSetRefBox();
         uiReport.SetDataSetRefBox();
         uiReport.InitReportTab();
         uiGoose.InitGooseTab();

         // Name im Projektnamen und TreeView anzeigen
         if (tcTabControl.SelectedIndex != 1)
         {
            // Unless the data set tab is showing, the root node is selected and renamed to the
            // value of its sServerName property; the cast requires the root node to be a CServer.
            uiMainKonfiguration.tvAuswahlTreeView.SelectedNode = uiMainKonfiguration.tvAuswahlTreeView.Nodes[0];
            CServer srv = (CServer)uiMainKonfiguration.tvAuswahlTreeView.Nodes[0];
            CiecClassProperty clsProp =  srv.lProperties.Find(x => x.gtyXMLSave.sName == "sServerName");

            if (clsProp != null)
               uiMainKonfiguration.tvAuswahlTreeView.SelectedNode.Text = clsProp.gtyValue.sValue;
         }
         uiDataSet.TreeViewSort(true, uiMainKonfiguration.tvAuswahlTreeView);
         // SafeFileName is the chosen name without its directory.
         CGlobal.gsProjectName = OpenProjectDialog.SafeFileName;
         this.Text = "OBLERIO-IEC-61850-Server 2.0.33 - " + CGlobal.gsProjectName;
      }
      /// <summary>
      /// Save as a XML file
      /// </summary>
      private void MenuItem1_SpeichernUnter_Click(object sender, EventArgs e)
      {
         // Pending report and GOOSE edits are written back before the dialog opens, and again in
         // SaveProjectDialog_FileOk right before saving.
         uiReport.ChangeReportParameters();
         uiGoose.ChangeGOOSEParameters();
         Directory.GetCurrentDirectory();
         SaveProjectDialog.Filter = "icd File (*.icd*)|*.icd|cid File (*.cid*)|*.cid|scd File (*.scd*)|*.scd|XML Files (*.xml)|*.xml|Alle Dateien (*.*)|*.*";
         SaveProjectDialog.ShowDialog();
      }
      /// <summary>
      /// Save the projectfile
      /// </summary>
      private void SaveProjectDialog_FileOk(object sender, CancelEventArgs e)
      {
         uiReport.ChangeReportParameters();
         uiGoose.ChangeGOOSEParameters();
         uiDataSet.TreeViewSort(true, uiMainKonfiguration.tvAuswahlTreeView);
         // Dateinamen werden aus Projektnamen generiert, wenn nur als gespeichert wird!!
         string sFilename;

         // An empty dialog file name falls back to the project name.
         if (SaveProjectDialog.FileName.Length == 0)
            sFilename = CGlobal.gsProjectName;
         else
            sFilename = SaveProjectDialog.FileName;

         // Same three-character test as for loading: "Plant.xml" is saved as an XML project, while
         // ".icd", ".cid", ".scd" or anything else goes to the SCL manager.
         if (sFilename.Substring(sFilename.Length - 3, 3).ToLower() == "xml")
            CGlobal.gclsXMLManager.SaveProjectFile(sFilename, uiMainKonfiguration.tvAuswahlTreeView);
         else
            CGlobal.gclsSCLManager.SaveSCLFile(sFilename, uiMainKonfiguration.tvAuswahlTreeView);

         if (SaveProjectDialog.FileName.IndexOf('\\') != -1)
         {
            // The project name is the text after the last backslash: for "C:\Proj\Plant.icd"
            // (length 17) LastIndexOf gives 7, so Substring(8, 17 - 7 - 1 = 9) yields "Plant.icd".
            // Without a backslash, the name and the title stay unchanged.
            CGlobal.gsProjectName = SaveProjectDialog.FileName.Substring(SaveProjectDialog.FileName.LastIndexOf('\\') + 1, 
                                                                         SaveProjectDialog.FileName.Length - SaveProjectDialog.FileName.LastIndexOf('\\') - 1);
            this.Text = "OBLERIO-IEC-61850-Server 2.0.33 - " + CGlobal.gsProjectName;
         }
      }

      /// <summary>
      /// Create a new XML file
      /// </summary>
      private void MenuItem1_Neu_Click(object sender, EventArgs e)
      {
         CGlobal.gsProjectName = "";
         this.Text = "OBLERIO-IEC-61850-Server 2.0.33 - " + CGlobal.gsProjectName;
         CGlobal.gsDynamicDSSize = CGlobal.gsDynamicDSSizeDefault;

         // The new root server's label comes from the default of its sServerName property, or from
         // "Server" if that property is absent.
         CServer ser = new CServer();
         CiecClassProperty clsProp = ser.lProperties.Find(x => x.gtyXMLSave.sName == "sServerName");

         if (clsProp != null)
         {
            ser.Text = clsProp.gtyValue.sDefault;
            ser.sName = clsProp.gtyValue.sDefault;
         }
         else
         {
            ser.Text = "Server";
            ser.sName = "Server";
         }

         // TreeView leeren!!
         uiMainKonfiguration.tvAuswahlTreeView.Nodes.Clear();
         uiMainKonfiguration.tvAuswahlTreeView.Nodes.Add(ser);

         uiDataSet.tvDSKonigTreeView.Nodes.Clear();
         // The data set tree gets a clone of the server rather than the same node, because one
         // TreeNode can belong to only one TreeView.
         uiDataSet.tvDSKonigTreeView.Nodes.Add((CServer)ser.Clone());
         // Each global list is cleared before the tab built from it is re-initialized.
         CGlobal.glDataSet.Clear();
         uiDataSet.InitDataSetTab();

         CGlobal.glReportBlock.Clear();
         uiReport.InitReportTab();

         CGlobal.glGooseBlock.Clear();
         uiGoose.InitGooseTab();
      }

      /// <summary>
      /// Show server options window
      /// </summary>
      private void MenuItem2_Optionen_Click(object sender, EventArgs e)
      {
         CGlobal.gframeOptions.ShowDialog();
      }

      /// <summary>
      /// Generate the code when the OK button is pressed
      /// </summary>
      private void btnKonfigurationOk_Click(object sender, EventArgs e)
      {
         // This button is enabled only while the pipe is connected, as set on every timer tick.
         MenuItem1_GenerateCode_Click(null, null);
      }

      /// <summary>
      /// Close window without changes
      /// </summary>
      private void btnKonfigurationCancel_Click(object sender, EventArgs e)
      {
         // The user is asked only when the project changed and no code was generated; answering No
         // does nothing. Otherwise, with the pipe connected, ABORT is signalled instead of closing
         // the form.
         if (CGlobal.gxProjectWasChanged & !_gxCodeWasGenerated)
         {
            if (System.Windows.Forms.MessageBox.Show(CXMLPrgDescription.GetElementText("sMsg_ProjectClose"), CXMLPrgDescription.GetElementText("sMsg_Caution"), 
                MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
            {
               CGlobal.gxProjectWasChanged = false;
               // Setting both flags makes the check in MainForm_FormClosing false, so Close does
               // not ask a second time.
               _gxCodeWasGenerated = true;

               if (CGlobal.tyPipeDataExchange.xConnected)
                  CGlobal.tyPipeDataExchange.eTxPipeState = CGlobal.ENUM_PIPE_TX_STATE.ABORT;
               else
                  Close();
            }
         }
         else
         {
            if (CGlobal.tyPipeDataExchange.xConnected)
               CGlobal.tyPipeDataExchange.eTxPipeState = CGlobal.ENUM_PIPE_TX_STATE.ABORT;
            else
               Close();
         }
      }

      /// <summary>
      /// Generate info to ElreVia
      /// </summary>
      private void miMenuItem4_CreateCode_Click(object sender, EventArgs e)
      {
         // The debug variant writes code into a chosen .exp file and does not change the outgoing
         // pipe state.
         uiReport.ChangeReportParameters();
         uiGoose.ChangeGOOSEParameters();
         // Check the konfiguration
         if (CGlobal.gclsPlausibiltyCheck.CheckProject())
         {
            SaveFileDialog savedlg = new SaveFileDialog();
            savedlg.Filter = "EXP Files (*.exp)|*.exp|Alle Dateien (*.*)|*.*";

            if (savedlg.ShowDialog() == DialogResult.OK)
            {
               _gxCodeWasGenerated = true;
               CcodeGenerator.GenerateCode(uiMainKonfiguration.tvAuswahlTreeView, _glLNLoadFromElreVia, savedlg.FileName);
            }
         }
      }

      /// <summary>
      /// Generate info to ElreVia
      /// </summary>
      private void miMenuItem4_CreateTestCode_Click(object sender, EventArgs e)
      {
         // This static flag is turned on only for this run and turned off again afterwards,
         // including when the plausibility check fails.
         CTestCodeGen.xAddTestCode = true;
         uiReport.ChangeReportParameters();
         uiGoose.ChangeGOOSEParameters();
         // Check the konfiguration
         if (CGlobal.gclsPlausibiltyCheck.CheckProject())
         {
            _gxCodeWasGenerated = true;
            CcodeGenerator.GenerateCode(uiMainKonfiguration.tvAuswahlTreeView, _glLNLoadFromElreVia, "");
            CGlobal.tyPipeDataExchange.eTxPipeState = CGlobal.ENUM_PIPE_TX_STATE.CODE;
         }
         CTestCodeGen.xAddTestCode = false;
      }
      /// <summary>
      /// Set controls languages
      /// </summary>
      private void SetLanguage()
      {
         // translate buttons
         btnKonfigurationOk.Text = CXMLPrgDescription.GetElementText("btnKonfigurationOk");
         btnKonfigurationCancel.Text = CXMLPrgDescription.GetElementText("btnKonfigurationCancel");

         // translate TabPages
         tpPageKonfigTree.Text = CXMLPrgDescription.GetElementText("tpPageKonfigTree");
         tpDataSet.Text = CXMLPrgDescription.GetElementText("tpDataSet");
         tpReporting.Text = CXMLPrgDescription.GetElementText("tpReporting");
         tpGoose.Text = CXMLPrgDescription.GetElementText("tpGoose");

         // translate Main Menu
         MenuItem1_Datei.Text = CXMLPrgDescription.GetElementText("MenuItem1_Datei");
         MenuItem1_Neu.Text = CXMLPrgDescription.GetElementText("MenuItem1_Neu");
         MenuItem1_Oeffnen.Text = CXMLPrgDescription.GetElementText("MenuItem1_Oeffnen");
         MenuItem1_SpeichernUnter.Text = CXMLPrgDescription.GetElementText("MenuItem1_SpeichernUnter");
         MenuItem1_Beenden.Text = CXMLPrgDescription.GetElementText("MenuItem1_Beenden");
         MenuItem2_Optionen.Text = CXMLPrgDescription.GetElementText("MenuItem2_Optionen");
         MenuItem3_Hilfe.Text = CXMLPrgDescription.GetElementText("MenuItem3_Hilfe");
         MenuItem3_Info.Text = CXMLPrgDescription.GetElementText("MenuItem3_Info");
         // The toolbar buttons reuse the menu keys, so their texts match the matching menu
         // entries.
         tsbProject_Info.Text = CXMLPrgDescription.GetElementText("MenuItem3_Info");
         tsbProject_New.Text = CXMLPrgDescription.GetElementText("MenuItem1_Neu");
         tsbProject_Open.Text = CXMLPrgDescription.GetElementText("MenuItem1_Oeffnen");
         tsbProject_Options.Text = CXMLPrgDescription.GetElementText("MenuItem2_Optionen");
         tsbProject_Save.Text = CXMLPrgDescription.GetElementText("MenuItem1_SpeichernUnter");
         tsbProject_Sort.Text = CXMLPrgDescription.GetElementText("tsbProject_Sort");
      }

      private void tPipeTimer_Tick(object sender, EventArgs e)
      {
         // Re-evaluated on every tick, so the OK button follows the pipe connection within about
         // 100 ms.
         btnKonfigurationOk.Enabled = CGlobal.tyPipeDataExchange.xConnected;

         // Each request is reset to IDLE before it is handled, so it runs only once even if the
         // handler takes longer than a tick; Close here triggers MainForm_FormClosing.
         if (CGlobal.tyPipeDataExchange.eRxPipeState == CGlobal.ENUM_PIPE_RX_STATE.CLOSE)
         {
            CGlobal.tyPipeDataExchange.eRxPipeState = CGlobal.ENUM_PIPE_RX_STATE.IDLE;
            Close();
         }
         else if (CGlobal.tyPipeDataExchange.eRxPipeState == CGlobal.ENUM_PIPE_RX_STATE.REMOTE_OK)
         {
            CGlobal.tyPipeDataExchange.eRxPipeState = CGlobal.ENUM_PIPE_RX_STATE.IDLE;
            // Simulate a mouseclick on "Code generate"
            MenuItem1_GenerateCode_Click(null, null);
         }
         else if (CGlobal.tyPipeDataExchange.eRxPipeState == CGlobal.ENUM_PIPE_RX_STATE.READ_FILE)
         {
            CGlobal.tyPipeDataExchange.eRxPipeState = CGlobal.ENUM_PIPE_RX_STATE.IDLE;
            // The file is expected under sReadFilePath, which Init set to the system temp path.
            if (File.Exists(CGlobal.tyPipeDataExchange.sReadFilePath + "\\IEC61850.exp"))
            {
               CGlobal.gclsXMLManager.LoadProjectFile(CGlobal.tyPipeDataExchange.sReadFilePath + "\\IEC61850.exp", ref uiMainKonfiguration.tvAuswahlTreeView, uiDataSet.tvDSKonigTreeView);
               // Predefined Norm combobox 
               tsbProject_Norm.SelectedIndex = CGlobal.gnCurrentNormEdition;

               // Rebuilt from scratch: one device holding LNs "LLN0" and "GGIO1" plus a data set
               // "DS1" yields ["LLN0", "GGIO1", "DS1"]. The foreach casts require the tree levels
               // to be CServer, ClogicalDevice and ClogicalNode.
               _glLNLoadFromElreVia.Clear();
               foreach (CServer server in uiMainKonfiguration.tvAuswahlTreeView.Nodes)
                  foreach (ClogicalDevice device in server.Nodes)
                     foreach (ClogicalNode ln in device.Nodes)
                        _glLNLoadFromElreVia.Add(ln.Text);
               
               foreach (CdataSet ds in CGlobal.glDataSet)
                  _glLNLoadFromElreVia.Add(ds.sName);
               // The tabs are refreshed in the same order as after opening a file, with reference
               // boxes before tab initialization.
               uiDataSet.InitDataSetTab();
               uiReport.SetDataSetRefBox();
               uiGoose.SetDataSetRefBox();
               uiReport.InitReportTab();
               uiGoose.InitGooseTab();

               uiMainKonfiguration.TreeViewZusatztext();
               uiDataSet.TreeViewSort(true, uiMainKonfiguration.tvAuswahlTreeView);
               uiMainKonfiguration.SelectConfigNode();
            }
         }
      }

      private void tcTabControl_SelectedIndexChanged(object sender, EventArgs e)
      {
         // On every tab change the status line is cleared and report and GOOSE edits are written
         // back before the new page is prepared; index 0 needs no further work.
         uiStatus.ResetLine();
         
         uiReport.ChangeReportParameters();
         uiGoose.ChangeGOOSEParameters();
         switch (tcTabControl.SelectedIndex)
         {
            case 1:
               // Data set tab: sort, then let the dependent controls show the currently selected
               // data set reference.
               uiDataSet.TreeViewSort(true, uiMainKonfiguration.tvAuswahlTreeView);
               // inform other controls that the the currently selected datasetref is now selected.
               // for the data controls that will be shown
               uiDataSet.ShowSelectedNode();
               break;
            case 2:
                  // is there any existing entry? that may be updated?
               uiReport.SetDataSetRefBox();
               uiDataSet.ShowSelectedNode();
               uiReport.InitReportTab();
               break;
            case 3:
               // is there any existing entry? that may be updated?
               uiGoose.SetDataSetRefBox();
               uiDataSet.ShowSelectedNode();
               uiGoose.InitGooseTab();
               break;
         }
      }


      private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
      {
         // `&` evaluates both flags, and `&&` then shows the message box only for a changed
         // project without generated code; No cancels closing. Otherwise CLOSE is signalled, the
         // pipe is stopped through ThreadAbort and the ini file is saved.
         if (CGlobal.gxProjectWasChanged & !_gxCodeWasGenerated &&
             System.Windows.Forms.MessageBox.Show(CXMLPrgDescription.GetElementText("sMsg_ProjectClose"), 
                 CXMLPrgDescription.GetElementText("sMsg_Caution"), MessageBoxButtons.YesNo, 
                 MessageBoxIcon.Warning) == DialogResult.No)
            e.Cancel = true;
         else
         {
            CGlobal.tyPipeDataExchange.eTxPipeState = CGlobal.ENUM_PIPE_TX_STATE.CLOSE;
            CGlobal.gclsPipe.ThreadAbort();
            CGlobal.gclsXMLManager.SaveIniFile();
         }
      }

      private void tsbProject_Norm_SelectedIndexChanged(object sender, EventArgs e)
      {
         // user wants to switch to other edition or norm
         if (CGlobal.gnCurrentNormEdition != tsbProject_Norm.SelectedIndex)
         {
            // Yes stores the new index, applies it with SetNormEdition and re-initializes all four
            // tabs, the main tab first. No or Cancel puts the old index back, which re-enters this
            // handler with equal indices and so asks nothing.
            if (System.Windows.Forms.MessageBox.Show(CXMLPrgDescription.GetElementText("sMsg_AskNewEdition"), CXMLPrgDescription.GetElementText("sMsg_Info"),
               MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question) == DialogResult.Yes)
            {
               // set norm and edition filter
               CGlobal.gnCurrentNormEdition = tsbProject_Norm.SelectedIndex;
               CGlobal.SetNormEdition();
               // reinit gui
               uiMainKonfiguration.InitMainTab();
               uiDataSet.InitDataSetTab();
               uiGoose.InitGooseTab();
               uiReport.InitReportTab();
            }
            else
            {
               tsbProject_Norm.SelectedIndex = CGlobal.gnCurrentNormEdition;
            }
         }
      }

      private void ToolStripIcon_Click(object sender, EventArgs e)
      {
         // All toolbar buttons share this handler, which dispatches on the sender reference to the
         // matching menu handler; Sort calls TreeView_SortLN on the configuration tab directly.
         if (sender == tsbProject_New)
            MenuItem1_Neu_Click(sender, e);
         else if (sender == tsbProject_Open)
            MenuItem1_Öffnen_Click(sender, e);
         else if (sender == tsbProject_Save)
            MenuItem1_SpeichernUnter_Click(sender, e);
         else if (sender == tsbProject_Options)
            MenuItem2_Optionen_Click(sender, e);
         else if (sender == tsbProject_Info)
            MenuItem3_Info_Click(sender, e);
         else if (sender == tsbProject_Sort)
            uiMainKonfiguration.TreeView_SortLN();
      }
   }
}
