/*
 * Main window of an IEC 61850 configurator with three tabs (server, client, subscriber), whose
 * project lists live in CGlobal and are shown by the uiServer, uiClient and uiSubscriber controls.
 * Init sets up global state, reads the models and sets the language texts. MenuItem_Click is the
 * one dispatcher for menu items, toolbar buttons and combo selections, and it routes each action
 * by sender and by the selected tab. CDataExchange raises NewState for a pipe link. The handler
 * waits until the window is shown, marshals to the UI thread and, on READ_FILE, loads a project
 * from a temp .exp file on a worker thread while a modal load dialog is open. OK exports that file
 * back and signals the pipe, while Cancel and closing check the change flags first.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Diagnostics;
using System.Windows.Forms;
using System.Threading;
using System.IO;
using System.Xml;

using _61850ConfiguratorV3.Engine;
using _61850ConfiguratorV3.GUI;
using _61850ConfiguratorV3.GUI.UserInterface;
using _61850ConfiguratorV3.IEC61850.Class;
using _61850ConfiguratorV3.IEC61850.SCL.Client;

namespace _61850ConfiguratorV3
{
	public partial class MainForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Set only in MainForm_Shown. It is volatile because CDataExchange_NewState polls it
		/// before calling Invoke, and Invoke needs the window handle to exist.
		/// </summary>
		private volatile bool _xWindowHandleCreated = false;

		/// <summary>
		/// These debug-menu entries are created only in InitDebug. Until then they are null, so the
		/// reference comparisons against them in MenuItem_Click never match.
		/// </summary>
		private ToolStripMenuItem miMenuItem4_CreateCode;
		private ToolStripComboBox miMenuItem4_Target;
		private ToolStripComboBox miMenuItem4_Language;
		private ToolStripMenuItem miMenuItem4_AutoTest_Client;
		private ToolStripMenuItem miMenuItem4_AutoTest_Server;
		private ToolStripMenuItem miMenuItem4_ServerAddAll;
		
		/// <summary>
		/// Holds the trimmed project XML text last read by ProjectLoad. Button_Click compares it
		/// with the freshly exported text to choose between ABORT and CODE_DA.
		/// </summary>
		private string _ElreviaXmlFile;

		/// <summary>
		/// Modal progress dialog opened by FrameLoad and closed by the success or error callback of
		/// ProjectLoadThread.
		/// </summary>
		private FormLoad    _frmLoad;
		/// <summary>
		/// Non-null only while the matching test dialog is open. During that time WndProc forwards
		/// this window's messages to it.
		/// </summary>
		private Test.Client.FormTest    _frmAutoTest_Client;
		private Test.Server.FormTest    _frmAutoTest_Server;
		
		/// <summary>
		/// Init must follow InitializeComponent because it reads and disposes designer-created
		/// controls.
		/// </summary>
		public MainForm()
		{
			InitializeComponent();
			Init();
		}
		
		#region Init
 		private void Init()
		{
			// Switches the UI thread to German culture, so number and date formatting on this
			// thread follows de-DE from here on.
			System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.CreateSpecificCulture("de-DE");

			// The pipe link is initialised and subscribed before the window exists, so a state can
			// arrive early. This is why the handler waits on _xWindowHandleCreated.
			CDataExchange.Init();
			CDataExchange.NewState += CDataExchange_NewState;
			
			// The ini file is read before the target and the task priorities are taken from the
			// global settings.
			CIniFile.Read();
			
			//
			// Init Global values
			//
			CGlobal.ilMainImageList = this.ilTreeNode;
			CGlobal.ReadTarget();

			// Overwrites the priority of the tasks named Client, Server and Subscriber in the
			// global task list with each one's default priority.
			CGlobal.ListOfTasks.Find( x => x.Name == "Client").Priority     = CGlobal.GetDefaultTaskPrio("Client").Priority;
			CGlobal.ListOfTasks.Find( x => x.Name == "Server").Priority     = CGlobal.GetDefaultTaskPrio("Server").Priority;
			CGlobal.ListOfTasks.Find( x => x.Name == "Subscriber").Priority = CGlobal.GetDefaultTaskPrio("Subscriber").Priority;
			
			// Gives the language model the main status box so it has a place to report messages.
			CLanguageModel.uiStatusBoxMain = uiStatusBoxMain;

			// Disposing the two separators removes them from the toolbar at run time, so the
			// edition combo sits directly between its neighbouring buttons.
			toolStripSeparator6.Dispose();
			toolStripSeparator8.Dispose();

			// Both models are loaded before the user controls are initialised. MainForm_Load later
			// copies C61850Model.MessageList into the status box.
			CPropertyModel.ReadPropertyModel();
			
			C61850Model.Read61850Model();

			// Setting SelectedIndex raises SelectedIndexChanged, which is wired to MenuItem_Click.
			// Through the edition branch there, index 0 sets sServerEdition to "E1" unless a
			// server project with more than one entry and a different edition triggers the change
			// prompt.
			if ( tsCobxServerStandard.ComboBox != null )
			{
				tsCobxServerStandard.SelectedIndex = 0;
			}

			//
			// Init User Control
			//
			uiClient    .Init( uiStatusBoxMain );
			// Client and subscriber views get the status box for their messages, while
			// uiServer.Init takes none.
			uiSubscriber.Init( uiStatusBoxMain ) ;
			uiServer    .Init();

			//
			// Set Language
			//
			SetLanguage();
			
			// Sizing follows the primary screen width. Above 1024 the width becomes 1140 and the
			// height is kept, so a 1920-wide screen gives 1140. Below 1024 the window takes the
			// full screen size. At exactly 1024 the designer size stays.
			int iWidth, iHeight;
			Rectangle resolution = Screen.PrimaryScreen.Bounds;
			iWidth  = resolution.Width;
			iHeight = Screen.PrimaryScreen.Bounds.Height;

			if ( iWidth > 1024 )
			{
				this.Size = new Size( 1140, this.Size.Height );
			}
			else if (iWidth < 1024) 
			{
				this.Width  = iWidth;
				this.Height = iHeight;
			}
			// The help entry and its separator are removed when the help PDF for the current
			// language is missing from the current directory. The help branch of MenuItem_Click
			// can then no longer be reached.
			if ( !File.Exists( CGlobal.sCurrentDirectory + @"\OBLERIO61850Help_" + CGlobal.sCurrentLanguage + ".pdf" ) )
			{
				miMenuItem3_HelpEntry.Dispose();
				tssHelp.Dispose();
			}

			// Clicking a message in the status box that refers to a node brings up that node
			// through Event_StatusBoxMain_ShowNode.
			uiStatusBoxMain.ShowNode += new uiStatusBox.ShowNodeEventHandler(Event_StatusBoxMain_ShowNode);

			// Called once by hand because SelectedIndexChanged does not fire for the initial tab.
			// This makes the button enable states match the server tab at startup.
			tcTabControl_SelectedIndexChanged( null, null );
		}
		
		/// <summary>
		/// Looks the ID up in the server, client and subscriber lists in that order and switches to
		/// the first tab that holds it. Only the server and subscriber views also bring the node
		/// up; for the client the tab change is all that happens.
		/// </summary>
		private void Event_StatusBoxMain_ShowNode(Guid ID)
		{
			if ( CGlobal.cServerProject.Exists( x => x.ID == ID ) ) 
			{
				tcTabControl.SelectedTab = tpServer;
				uiServer.ExpandNode( ID );
			}
			else if ( CGlobal.cClientProject.Exists( x => x.ID == ID ) ) 
			{
				tcTabControl.SelectedTab = tpClient;
			}
			else if ( CGlobal.cSubscriberProject.Exists( x => x.ID == ID ) ) 
			{
				tcTabControl.SelectedTab = tpSubscriber;
				uiSubscriber.SelectSubscriber( ID );
			}
		}
		
		/// <summary>
		/// Builds a DEBUG menu whose code generation, language, target, auto test and add-all
		/// entries all feed MenuItem_Click. It also sets CGlobal.xLicensed, which MainForm_Load
		/// checks.
		/// </summary>
		private void InitDebug()
		{
			ToolStripMenuItem miItem = new ToolStripMenuItem("DEBUG");
			miItem.BackColor = Color.LightGreen;

			miMenuItem4_CreateCode = new ToolStripMenuItem("Code Generieren", Properties.Resources.Toolbar_CodeGen, MenuItem_Click);
			miMenuItem4_CreateCode.ImageTransparentColor = Color.White;
			miItem.DropDownItems.Add(miMenuItem4_CreateCode);
			msMainMenu   .Items  .Add(miItem);
			
			miMenuItem4_Language = new ToolStripComboBox("Sprache");
			miMenuItem4_Language.DropDownStyle = ComboBoxStyle.DropDownList;
			miMenuItem4_Language.SelectedIndexChanged += MenuItem_Click;
			// Languages are added without a selection, so the language branch runs only when one
			// is picked.
			foreach ( string sLang in (Engine.CPropertyModel._lSupportedLanguages) )
			{
				miMenuItem4_Language.Items.Add( sLang );
			}
			miItem.DropDownItems.Add(miMenuItem4_Language);

			miMenuItem4_Target = new ToolStripComboBox("Target");
			miMenuItem4_Target.DropDownStyle = ComboBoxStyle.DropDownList;
			miMenuItem4_Target.SelectedIndexChanged += MenuItem_Click;
			miMenuItem4_Target.Text = CGlobal.eCurrentTarget.ToString();
			foreach ( string sTarget in (Enum.GetNames(typeof(CGlobal.ENUM_TARGET_SYSTEM) )) )
			{
				miMenuItem4_Target.Items.Add( sTarget );
			}
			miItem.DropDownItems.Add(miMenuItem4_Target);
			// Selecting index 0 raises SelectedIndexChanged, and the target branch of
			// MenuItem_Click then sets eCurrentTarget to the first name of ENUM_TARGET_SYSTEM.
			miMenuItem4_Target.SelectedIndex = 0;

			miMenuItem4_AutoTest_Client = new ToolStripMenuItem("Automatischer Test Client");
			miMenuItem4_AutoTest_Client.Click += MenuItem_Click;
			miItem.DropDownItems.Add(miMenuItem4_AutoTest_Client);

			miMenuItem4_AutoTest_Server = new ToolStripMenuItem("Automatischer Test Server");
			miMenuItem4_AutoTest_Server.Click += MenuItem_Click;
			miItem.DropDownItems.Add(miMenuItem4_AutoTest_Server);

			miMenuItem4_ServerAddAll = new ToolStripMenuItem("Server Alle Objekte hinzufügen");
			miMenuItem4_ServerAddAll.Click += MenuItem_Click;
			miMenuItem4_ServerAddAll.CheckOnClick = true;
			miItem.DropDownItems.Add(miMenuItem4_ServerAddAll);
			CGlobal.xLicensed = true;
		}
		
		#region Language
		/// <summary>
		/// The title is the localized form name plus " 3.2.9", plus " - " and the project name when
		/// one is set; for a project "Plant" it ends in " 3.2.9 - Plant". Toolbar buttons reuse the
		/// text keys of the matching menu items, so both show the same words.
		/// </summary>
		private void SetLanguage()
		{
			this.Text                   = CLanguageModel.GetText( Name )                 + " 3.2.9" + ( string.IsNullOrEmpty( CGlobal.sCurrentProjectName ) ? string.Empty : " - " + CGlobal.sCurrentProjectName );

			tsNew                     .Text = CLanguageModel.GetText( miMenuItem1_New.Name ) ;
			tsOpen                    .Text = CLanguageModel.GetText( miMenuItem1_Open.Name ) ;
			tsSave                    .Text = CLanguageModel.GetText( miMenuItem1_SaveAs.Name ) ;
			tsInfo                    .Text = CLanguageModel.GetText( miMenuItem3_Info.Name ) ;
			tsServerUpdate            .Text = CLanguageModel.GetText( tsServerUpdate.Name ) ;
			// Tree buttons use fixed message keys. tcTabControl_SelectedIndexChanged overwrites
			// tsTreeExpandChecked's text again for each tab.
			tsTreeExpand              .Text = CLanguageModel.GetText( "sMsg_ToolBar_TreeExpand" ) ;
			tsTreeCollapse            .Text = CLanguageModel.GetText( "sMsg_ToolBar_TreeCollapse" ) ;
			tsTreeExpandChecked       .Text = CLanguageModel.GetText( "sMsg_ToolBar_TreeExpandVar" ) ;
			tsTreeVarAutoGen          .Text = CLanguageModel.GetText( "sMsg_ToolBar_TreeGenerateAutoVar" ) ;

			tpClient                  .Text = CLanguageModel.GetText( tpClient    .Name );
			tpServer                  .Text = CLanguageModel.GetText( tpServer    .Name );
			tpSubscriber              .Text = CLanguageModel.GetText( tpSubscriber.Name );

			miMenuItem1_Close         .Text = CLanguageModel.GetText( miMenuItem1_Close         .Name );

			miMenuItem1_File          .Text = CLanguageModel.GetText( miMenuItem1_File          .Name );
			miMenuItem1_New           .Text = CLanguageModel.GetText( miMenuItem1_New           .Name );
			miMenuItem1_Open          .Text = CLanguageModel.GetText( miMenuItem1_Open          .Name );
			miMenuItem1_SaveAs        .Text = CLanguageModel.GetText( miMenuItem1_SaveAs        .Name );

			miMenuItem2_Project       .Text = CLanguageModel.GetText( miMenuItem2_Project       .Name );
			miMenuItem2_Options       .Text = CLanguageModel.GetText( miMenuItem2_Options       .Name );
			miMenuItem2_CleanUp       .Text = CLanguageModel.GetText( miMenuItem2_CleanUp       .Name );
			miMenuItem2_HTMLReport    .Text = CLanguageModel.GetText( miMenuItem2_HTMLReport    .Name );

			// Only CleanUp gets a localized tooltip.
			miMenuItem2_CleanUp       .ToolTipText = CLanguageModel.GetToolTip( miMenuItem2_CleanUp     .Name );
			
			miMenuItem3_Help          .Text = CLanguageModel.GetText( miMenuItem3_Help          .Name );
			miMenuItem3_HelpEntry     .Text = CLanguageModel.GetText( miMenuItem3_HelpEntry     .Name );
			miMenuItem3_Info          .Text = CLanguageModel.GetText( miMenuItem3_Info          .Name );

			tsServerBrowse            .Text = CLanguageModel.GetText( tsServerBrowse.Name );
			
			btnMain_Cancel            .Text = CLanguageModel.GetText( "sMsg_Cancel" );
			btnMain_Ok                .Text = CLanguageModel.GetText( "sMsg_Ok" );
		}
		#endregion
		#endregion

		/// <summary>
		/// One handler for every menu item, toolbar button and combo selection change, chosen by
		/// reference comparison with sender. Moving focus to the toolbar happens before any branch
		/// runs.
		/// </summary>
		private void MenuItem_Click(object sender, EventArgs e)
		{
			tsIconMainMenu.Focus();

			if      ( sender == miMenuItem1_Close )
			{
				Close();
			}
			
			#region New
			else if ( sender == miMenuItem1_New ||
			          sender == tsNew           )
			{
				// New clears only the project of the visible tab, and only after the user answers
				// Yes. The other two projects stay untouched.
				if ( tcTabControl.SelectedTab == tpClient )
				{
					if ( MessageBox.Show(CLanguageModel.GetText("sMsg_XML_ProjectNewClient"),
					                     CLanguageModel.GetText("sMsg_Info"),
					                     MessageBoxButtons.YesNo,
					                     MessageBoxIcon.Information) == DialogResult.Yes )
					{
						CGlobal.cClientProject.Clear();
						uiClient.Clear();
						uiStatusBoxMain.SetNewStatusMsg( Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_INFO, CLanguageModel.GetText("sMsg_ProjectNew_Client"), "", "", "" );
						uiStatusBoxMain.ClearTable();
						
						// After a new client project the default polling time goes back to "T#5s".
						CGlobal.sClientDefaultPollingTime = "T#5s";
					}
				}
				else if ( tcTabControl.SelectedTab == tpServer )
				{
					if ( MessageBox.Show( CLanguageModel.GetText("sMsg_XML_ProjectNewServer"),
					                     CLanguageModel.GetText("sMsg_Info"),
					                     MessageBoxButtons.YesNo,
					                     MessageBoxIcon.Information) == DialogResult.Yes )
					{
						// The server view's ExtRef nodes are cleared first, then the global server
						// list, then the view itself.
						uiServer.ClearExtRefNodes();
						CGlobal.cServerProject.Clear();
						uiServer.Clear();
						uiStatusBoxMain.SetNewStatusMsg( Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_INFO, CLanguageModel.GetText("sMsg_ProjectNew_Server"), "", "", "" );
						uiStatusBoxMain.ClearTable();	
					}
				}
				else if ( tcTabControl.SelectedTab == tpSubscriber )
				{
					if ( MessageBox.Show( CLanguageModel.GetText("sMsg_XML_ProjectNewSubscriber"),
					                     CLanguageModel.GetText("sMsg_Info"),
					                     MessageBoxButtons.YesNo,
					                     MessageBoxIcon.Information) == DialogResult.Yes )
					{
						// For the subscriber only the view's Clear is called. No CGlobal list is
						// emptied directly here.
						uiSubscriber.Clear();
						uiStatusBoxMain.SetNewStatusMsg( Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_INFO, CLanguageModel.GetText("sMsg_ProjectNew_Subscriber"), "", "", "" );
						uiStatusBoxMain.ClearTable();	
					}
				}
			}
			#endregion
			#region Open
			else if ( sender == miMenuItem1_Open ||
			          sender == tsOpen           )
			{
				OpenFileDialog cOpen_File;
				cOpen_File = new OpenFileDialog();
				// The dialog offers the SCL extensions (icd, scd, ssd, cid) and XML.
				cOpen_File.Filter = cOpen_File.Filter + CLanguageModel.GetText("sMsg_FilterSCL") + " (*.icd,*.scd,*.ssd,*.cid)|*.icd;*.scd;*.ssd;*.cid" +
													  "|"+CLanguageModel.GetText("sMsg_FilterXML")+" (*.xml)|*.xml";
				if(cOpen_File.ShowDialog() == DialogResult.OK)
				{
					FileInfo oFile = new FileInfo( cOpen_File.FileName );
					// The extension is compared in upper case, so ".Xml" also counts. An XML file
					// loads the whole project into all three views whatever tab is open, while SCL
					// files import into the current tab only.
					if ( oFile.Extension.ToUpper() == ".XML" )
					{
						uiSubscriber.Clear();
						
						FileInfo oInFile = new FileInfo( cOpen_File.FileName );
						
						CAsyncLoadSave cLoad = new CAsyncLoadSave();
						
						cLoad.LoadXML(uiStatusBoxMain, cOpen_File.FileName, this);

						// On success all three views are rebuilt and the edition combo is synced.
						// If that changes the selected index, the edition branch of this handler
						// runs again.
						if ( cLoad.LoadValid )
						{
							uiServer    .ShowConfiguration();
							uiClient    .ShowConfiguration();
							uiSubscriber.ShowConfiguration();
							uiStatusBoxMain.SetNewStatusMsg( Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_INFO, CLanguageModel.GetText("sMsg_XML_ImportOk"), oInFile.Name, "", "" );
							tsCobxServerStandard.SelectedItem = CGlobal.GetEditionText();
						}
						else
						{
							uiStatusBoxMain.SetNewStatusMsg( Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sMsg_XML_ImportNotOkFormat"), "", "", "" );
						}
					}
					else
					{
						// The wait cursor covers the SCL import for whichever tab is open and is
						// reset after the tab branches.
						this.Cursor = Cursors.WaitCursor;
						
						if ( tcTabControl.SelectedTab == tpClient )
						{
							FileInfo oInFile = new FileInfo( cOpen_File.FileName );
						
							CAsyncLoadSave cLoad = new CAsyncLoadSave();
							cLoad.LoadSCL_ClientOverview( uiStatusBoxMain,  cOpen_File.FileName, this  );
							FormImport formImport = new FormImport( CGlobal.ENUM_61850_TARGET.Client, cLoad.SCLImportClient, cOpen_File.FileName );
							// The overview is loaded first. Its failure is passed on as a flag so
							// the import dialog can show the configuration accordingly.
							formImport.ShowConfiguration( !cLoad.LoadValid );
							if ( formImport.ShowDialog() == DialogResult.OK )
							{
								// Messages gathered by the import dialog reach the main status box
								// only when the dialog ends with OK.
								foreach ( uiStatusBox.stcMsgListEntry msgEntry in formImport.MessageList )
								{
									uiStatusBoxMain.SetNewStatusMsg( msgEntry.ID, msgEntry.eType, msgEntry.oSelectObject, msgEntry.sMessage, "", "" );
								}
								uiStatusBoxMain.SetNewStatusMsg( Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_INFO, CLanguageModel.GetText("sMsg_XML_ImportOk"), oInFile.Name, "", "" );
								
								uiClient.ShowConfiguration();
							}
							
							// More than 15000 client entries triggers an info message, whether or
							// not the import was confirmed.
							if ( CGlobal.cClientProject.Count > 15000 )
							{
								MessageBox.Show( CLanguageModel.GetText("sMsg_ProjectOverloadInfo"), 
								                 CLanguageModel.GetText("sMsg_Info"), 
								                 MessageBoxButtons.OK, 
								                 MessageBoxIcon.Information );
							}
						}
						else if ( tcTabControl.SelectedTab == tpSubscriber )
						{
							FormGooseImport formImport = new FormGooseImport();
							
							CsclImport Import = new CsclImport();
							// The subscriber import runs at once through CsclImport, and its
							// result is passed to the dialog as bNoOverview.
							bool bNoOverview  = Import.Import( cOpen_File.FileName, CGlobal.ENUM_61850_TARGET.Subscriber, null );

							FileInfo oInFile = new FileInfo( cOpen_File.FileName );
							
							formImport.cSCLImportClass = Import;
							formImport.ShowConfiguration( bNoOverview, oInFile.Name );
							if ( formImport.ShowDialog() == DialogResult.OK )
							{
								uiStatusBoxMain.SetNewStatusMsg( Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_INFO, CLanguageModel.GetText("sMsg_XML_ImportOk"), oInFile.Name, "", "" );
								
								// Names of the selected nodes are checked before the subscriber
								// view is rebuilt.
								uiSubscriber.CheckName( formImport.ListOfSelNodes );
								uiSubscriber.ShowConfiguration();
							}
						}
						else if ( tcTabControl.SelectedTab == tpServer )
						{
							FileInfo oInFile = new FileInfo( cOpen_File.FileName );

							CAsyncLoadSave cLoad = new CAsyncLoadSave();
							cLoad.LoadSCL_ServerOverview( uiStatusBoxMain, cOpen_File.FileName, this );
							FormImport formImport = new FormImport( CGlobal.ENUM_61850_TARGET.Server, cLoad.SCLImportServer, cOpen_File.FileName );
							formImport.ShowConfiguration( !cLoad.LoadValid );
							if ( formImport.ShowDialog() == DialogResult.OK )
							{
								foreach ( uiStatusBox.stcMsgListEntry msgEntry in formImport.MessageList )
								{
									uiStatusBoxMain.SetNewStatusMsg( msgEntry.ID, msgEntry.eType, msgEntry.oSelectObject, msgEntry.sMessage, "", "" );
								}
								uiStatusBoxMain.SetNewStatusMsg( Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_INFO, CLanguageModel.GetText("sMsg_XML_ImportOk"), oInFile.Name, "", "" );

								// The edition found in the imported file becomes the server
								// edition, and the combo follows it before the view is rebuilt.
								CGlobal.sServerEdition = formImport.ImportedEdition;
								tsCobxServerStandard.SelectedItem = CGlobal.GetEditionText();
								uiServer.ShowConfiguration();
							}
						}
						this.Cursor = Cursors.Default;
					}
				}
			}
			#endregion
			#region SaveAs
			else if ( sender == miMenuItem1_SaveAs ||
			          sender == tsSave             )
			{
				SaveFileDialog cSave_File  = new SaveFileDialog();

				// More than one server entry offers ICD and CID as well as XML. With a single
				// entry, such as the lone CServer left by an edition change, only XML is offered.
				if ( CGlobal.cServerProject.Count > 1 )
				{
					cSave_File.Filter = cSave_File.Filter + CLanguageModel.GetText("sMsg_FilterICD") + " (*.icd)|*.icd" +
					                                        "|"  + CLanguageModel.GetText("sMsg_FilterCID") + " (*.cid)|*.cid" +
					                                        "|"  + CLanguageModel.GetText("sMsg_FilterXML") + " (*.xml)|*.xml";
				}
				else
				{
					cSave_File.Filter = cSave_File.Filter + CLanguageModel.GetText("sMsg_FilterXML") + " (*.xml)|*.xml";
				}

				// Saving needs some content and a passed plausibility check before the dialog even
				// opens. With no content nothing happens and no message is shown.
				if (    CGlobal.cClientProject   .Count > 0
				     || CGlobal.cSubscriberProject.Count > 0
				     || CGlobal.cServerProject    .Count > 1 )
				{
					CPlausibilityCheck cPlausibilityCheck = new CPlausibilityCheck();

					if ( cPlausibilityCheck.Check( uiStatusBoxMain ) )
					{
						if ( cSave_File.ShowDialog() == DialogResult.OK )
						{
							FileInfo oFile = new FileInfo( cSave_File.FileName );
							if ( oFile.Extension.ToUpper() == ".XML" )
							{
								CAsyncLoadSave cSave = new CAsyncLoadSave();
								cSave.SaveXML( uiStatusBoxMain, this );
								// The XML document is written only when SaveXML produced one.
								if ( cSave.SaveXMLFile != null )
								{
									cSave.SaveXMLFile.Save( cSave_File.FileName );
									uiStatusBoxMain.SetNewStatusMsg( Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_INFO, CLanguageModel.GetText("sMsg_XML_ExportOk"), oFile.Name, "", "" );
								}
							}
							else if ( oFile.Extension.ToUpper() == ".CID" ||
							          oFile.Extension.ToUpper() == ".ICD" )
							{
								// ICD and CID are written through SaveSCL_Client after the status
								// table is cleared. The success message is shown only when the
								// server tab is open.
								uiStatusBoxMain.ClearTable();	
								
								CAsyncLoadSave cSave = new CAsyncLoadSave();
								cSave.SaveSCL_Client( uiStatusBoxMain, cSave_File.FileName, this );

								if ( tcTabControl.SelectedTab == tpServer )
								{
									uiStatusBoxMain.SetNewStatusMsg( Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_INFO, CLanguageModel.GetText("sMsg_SCL_ExportOk"), oFile.Name, "", "" );
								}
							}
						}
					}
				}
			}
			#endregion
			#region Update
			else if ( sender == tsServerUpdate )
			{
				// Update and Browse act only on the client tab. On other tabs
				// tcTabControl_SelectedIndexChanged has already disabled these buttons.
				if ( tcTabControl.SelectedTab == tpClient )
				{
					uiClient.MenuItem_Click( sender, e, uiClient.ENUM_MENU_COMMAND.Update );
				}
            }
			else if ( sender == tsServerBrowse )
			{
				if ( tcTabControl.SelectedTab == tpClient )
				{
					uiClient.MenuItem_Click( sender, e, uiClient.ENUM_MENU_COMMAND.Browsing );
				}
			}
            else if ( sender == tsTreeExpand )
            {
            	if ( tcTabControl.SelectedTab == tpClient )
            	{
            		uiClient.MenuItem_Click( sender, e, uiClient.ENUM_MENU_COMMAND.Node_Expand );
            	}
            	else if ( tcTabControl.SelectedTab == tpServer )
            	{
            		// The server view takes its commands from the same uiClient.ENUM_MENU_COMMAND
            		// enum as the client view.
            		uiServer.MenuItem_Click( sender, e, uiClient.ENUM_MENU_COMMAND.Node_Expand );
            	}
            }
			else if ( sender == tsTreeExpandChecked )
            {
            	if ( tcTabControl.SelectedTab == tpClient )
            	{
            		uiClient.MenuItem_Click( sender, e, uiClient.ENUM_MENU_COMMAND.NodeSel_Expand );
            	}
            	else if ( tcTabControl.SelectedTab == tpServer )
            	{
            		uiServer.MenuItem_Click( sender, e, uiClient.ENUM_MENU_COMMAND.NodeSel_Expand );
            	}
            }
            else if ( sender == tsTreeCollapse )
            {
            	if ( tcTabControl.SelectedTab == tpClient )
            	{
            		uiClient.MenuItem_Click( sender, e, uiClient.ENUM_MENU_COMMAND.Node_Collapse );
            	}
            	else if ( tcTabControl.SelectedTab == tpServer )
            	{
            		uiServer.MenuItem_Click( sender, e, uiClient.ENUM_MENU_COMMAND.Node_Collapse );
            	}
            }
            else if ( sender == tsTreeVarAutoGen )
            {
            	// Variable-name generation works on all three tabs. The subscriber uses its own
            	// Generate_DefaultNames instead of a menu command.
            	this.Cursor = Cursors.WaitCursor;
            	
            	if ( tcTabControl.SelectedTab == tpClient )
            	{
            		uiClient.MenuItem_Click( sender, e, uiClient.ENUM_MENU_COMMAND.GenerateVarNames );
            	}
            	else if ( tcTabControl.SelectedTab == tpServer )
            	{
            		uiServer.MenuItem_Click( sender, e, uiClient.ENUM_MENU_COMMAND.GenerateVarNames );
            	}
            	else if ( tcTabControl.SelectedTab == tpSubscriber )
            	{
            		uiSubscriber.Generate_DefaultNames();
            	}
            	
            	this.Cursor = Cursors.Default;
            }
			#endregion
			else if ( sender == miMenuItem2_Options )
			{
				FormOptions dlgOptions = new FormOptions();
				dlgOptions.ShowDialog( this );
			}
			#region Server Edition Change
			else if ( sender == tsCobxServerStandard )
			{
				// A prompt appears only when the chosen text differs from the current edition and
				// the server project has more than one entry. Yes sets the edition (index 0 gives
				// "E1", any other "E2") and replaces the project with one fresh CServer. No sets
				// the combo back, which raises this event again; the texts then match, so the else
				// branch sets the same edition once more.
				if ( tsCobxServerStandard.SelectedItem.ToString() != CGlobal.GetEditionText() && CGlobal.cServerProject.Count > 1 )
				{
					if ( MessageBox.Show( CLanguageModel.GetText("sMsg_EditionChange"), 
					                     CLanguageModel.GetText("sMsg_Info"), 
					                     MessageBoxButtons.YesNo,
					                     MessageBoxIcon.Question) == DialogResult.Yes )
					{
						if ( tsCobxServerStandard.SelectedIndex == 0 )
						{
							CGlobal.sServerEdition = "E1";
						}
						else
						{
							CGlobal.sServerEdition = "E2";
						}
						uiServer.ClearExtRefNodes();
						CGlobal.cServerProject.Clear();
						CServer cNewServer = new CServer();
						cNewServer.GetMyProperties( CGlobal.ENUM_61850_TARGET.Server );
						CGlobal.cServerProject.Add( cNewServer );
						
						uiServer.ShowConfiguration();
					}
					else
					{
						tsCobxServerStandard.SelectedItem = CGlobal.GetEditionText();
					}
				}
				else
				{
					// Without a prompt, the edition is taken from the index alone.
					if ( tsCobxServerStandard.SelectedIndex == 0 )
					{
						CGlobal.sServerEdition = "E1";
					}
					else
					{
						CGlobal.sServerEdition = "E2";
					}
				}
			}
			#endregion
			else if ( sender == miMenuItem3_Info ||
			          sender == tsInfo       )
			{
				FormInfo dlgInfo = new FormInfo();
				dlgInfo.ShowDialog();
			}
			else if ( sender == miMenuItem3_HelpEntry )
			{
				// The help PDF is opened with the "Open" verb. Any exception from starting it is
				// caught and ignored, so the user sees no message.
				try
            	{
            		ProcessStartInfo sInfo = new ProcessStartInfo( CGlobal.sCurrentDirectory + @"\OBLERIO61850Help_" + CGlobal.sCurrentLanguage + ".pdf" );
					sInfo.Verb = "Open";
					Process.Start( sInfo );
				}
				catch (Exception)
				{
				}
			}
			#region Debug
			else if ( sender == miMenuItem4_CreateCode )
			{
				// Unlike Save, code generation accepts a server project with just one entry.
				if ( CGlobal.cClientProject.Count > 0 || CGlobal.cSubscriberProject.Count > 0 || CGlobal.cServerProject.Count > 0 )
				{
					CPlausibilityCheck cPlausibilityCheck = new CPlausibilityCheck();
					if ( cPlausibilityCheck.Check( uiStatusBoxMain ) )
					{
						SaveFileDialog cSave_File  = new SaveFileDialog();
						cSave_File.Filter = "EXP Files (*.exp)|*.exp|Alle Dateien (*.*)|*.*";
					
						if ( cSave_File.ShowDialog() == DialogResult.OK )
						{
							uiStatusBoxMain.ClearTable();	
	
							CAsyncLoadSave cSave = new CAsyncLoadSave();
							cSave.SaveEXP(uiStatusBoxMain, cSave_File.FileName, this);
							// For SaveEXP, LoadValid serves as the success flag.
							if ( cSave.LoadValid )
							{
								uiStatusBoxMain.SetNewStatusMsg( Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_INFO, "Exportfile wurde erstellt", "", "", "" );
							}
						}
					}
				}
			}
			else if ( sender == miMenuItem4_Language )
			{
				// The language name is lowercased. Then the texts and the property model are
				// reloaded, both tree views are told about the change, and the client and
				// subscriber views are initialised again.
				CGlobal.sCurrentLanguage = miMenuItem4_Language.SelectedItem.ToString().ToLower();
				SetLanguage();
				CPropertyModel.ReadPropertyModel();
				uiClient.MenuItem_Click( sender, e, uiClient.ENUM_MENU_COMMAND.Change_Language );
				uiServer.MenuItem_Click( sender, e, uiClient.ENUM_MENU_COMMAND.Change_Language );
				
				uiClient    .Init( uiStatusBoxMain );
				uiSubscriber.Init( uiStatusBoxMain );
			}
			else if ( sender == miMenuItem4_Target )
			{
				// The selected name is parsed back into ENUM_TARGET_SYSTEM, so the combo items
				// must be exactly the enum names added in InitDebug.
				CGlobal.eCurrentTarget = (CGlobal.ENUM_TARGET_SYSTEM) Enum.Parse(typeof(CGlobal.ENUM_TARGET_SYSTEM), miMenuItem4_Target.SelectedItem.ToString());
				SetLanguage();
				uiClient.MenuItem_Click( sender, e, uiClient.ENUM_MENU_COMMAND.Change_Target );
				uiServer.MenuItem_Click( sender, e, uiClient.ENUM_MENU_COMMAND.Change_Target );
				
				uiClient    .Init( uiStatusBoxMain );
				uiSubscriber.Init( uiStatusBoxMain );

			}
			else if ( sender == miMenuItem2_CleanUp )
			{
				uiClient.MenuItem_Click( sender, e, uiClient.ENUM_MENU_COMMAND.CleanUp );
			}
			else if ( sender == miMenuItem2_HTMLReport )
			{
				// The report covers only the server project and is written to the temp folder as
				// IEC61850Report.html. It is not opened here.
				CHTMLGenerator cHTML = new CHTMLGenerator();
				this.Cursor = Cursors.WaitCursor;
				cHTML.Generate( CGlobal.cServerProject, Path.GetTempPath() + @"IEC61850Report.html" );
				this.Cursor = Cursors.Default;
			}
			else if ( sender == miMenuItem4_AutoTest_Client )
			{
				// The field holds the dialog while it is modal so WndProc can forward messages to
				// it, and it is cleared once the dialog returns.
				_frmAutoTest_Client = new Test.Client.FormTest();
				_frmAutoTest_Client.ShowDialog();
				_frmAutoTest_Client = null;
			}
			else if ( sender == miMenuItem4_AutoTest_Server )
			{
				_frmAutoTest_Server = new Test.Server.FormTest();
				_frmAutoTest_Server.ShowDialog();
				_frmAutoTest_Server.Dispose();
				_frmAutoTest_Server = null;
			}
			else if ( sender == miMenuItem4_ServerAddAll )
			{
				// CheckOnClick has already toggled the state when Click fires, so the flag follows
				// the new check state.
				CGlobal.xServerAddAllObjects = miMenuItem4_ServerAddAll.CheckState == CheckState.Checked;
			}
			#endregion
		}

		private void MainForm_Shown(object sender, EventArgs e)
		{
			// Releases the wait loop in CDataExchange_NewState.
			_xWindowHandleCreated = true;
		}
		
		/// <summary>
		/// The form sees keys first because KeyPreview is set in the designer. F11 reruns the
		/// plausibility check into a cleared status table. Ctrl plus numpad divide is tested before
		/// plain divide; otherwise the plain branch would catch it. The divide and multiply keys
		/// always act on the client view, whatever tab is open.
		/// </summary>
		private void MainForm_KeyDown(object sender, KeyEventArgs e)
		{
			if      ( e.KeyCode == Keys.F11 )
			{
				uiStatusBoxMain.ClearTable();	

				CPlausibilityCheck cPlausibilityCheck = new CPlausibilityCheck();
				cPlausibilityCheck.Check( uiStatusBoxMain );
			}
			else if ( e.KeyCode == Keys.Divide &&
			          e.Modifiers == Keys.Control )
			{
				uiClient.MenuItem_Click( sender, e, uiClient.ENUM_MENU_COMMAND.Node_Collapse_All );
			}
			else if ( e.KeyCode == Keys.Divide )
			{
				uiClient.MenuItem_Click( sender, e, uiClient.ENUM_MENU_COMMAND.Node_Collapse );
			}
			else if ( e.KeyCode == Keys.Multiply )
			{
				uiClient.MenuItem_Click( sender, e, uiClient.ENUM_MENU_COMMAND.Node_Expand );
			}
		}

		/// <summary>
		/// The HTML report and the edition combo are enabled only on the server tab. The tree
		/// buttons are enabled on the client and server tabs, and Browse, Update and CleanUp on the
		/// client tab only. Expand-checked gets a tab-specific text, and entering the subscriber
		/// tab asks that view to check for updates.
		/// </summary>
		private void tcTabControl_SelectedIndexChanged(object sender, EventArgs e)
		{
			miMenuItem2_HTMLReport   .Enabled = tcTabControl.SelectedTab == tpServer;
			
			tsTreeCollapse           .Enabled = 
			tsTreeExpand             .Enabled =
			tsTreeExpandChecked      .Enabled = tcTabControl.SelectedTab == tpClient || tcTabControl.SelectedTab == tpServer;
			tsServerBrowse           .Enabled =
			tsServerUpdate           .Enabled = 
			miMenuItem2_CleanUp      .Enabled = tcTabControl.SelectedTab == tpClient;
			if ( tsCobxServerStandard != null )
			{
				tsCobxServerStandard .Enabled = tcTabControl.SelectedTab == tpServer;
			}

			if      ( tcTabControl.SelectedTab == tpClient )
			{
				tsTreeExpandChecked      .Text = CLanguageModel.GetText( "sMsg_ToolBar_TreeExpandChecked" );
			}
			else if ( tcTabControl.SelectedTab == tpServer )
			{
				tsTreeExpandChecked      .Text = CLanguageModel.GetText( "sMsg_ToolBar_TreeExpandVar" );
			}
			else if ( tcTabControl.SelectedTab == tpSubscriber )
			{
				uiSubscriber.CheckForUpdate();
			}
		}
		
		private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Only server and client changes are tracked here. Answering No cancels closing.
			// Otherwise the pipe thread is stopped and the ini file saved.
			if ( uiServer.ProjectChanged || uiClient.ProjectChanged )
			{
				if ( MessageBox.Show( CLanguageModel.GetText("sMsg_ProjectClose"), 
				                     CLanguageModel.GetText("sMsg_Warning"), 
				                     MessageBoxButtons.YesNo,
				                     MessageBoxIcon.Warning) == DialogResult.No )
				{
					e.Cancel = true;
					return;
				}
			}
			CDataExchange.ThreadAbort();
			CIniFile.Save();
		}
		
		#region Main OK / Cancel
		/// <summary>
		/// OK requires both views to report CanClose. A nearly empty project (no client or
		/// subscriber entries and fewer than 10 server entries) only brings an info message and
		/// then goes on. After a passed check the project is exported to the temp .exp file, and on
		/// success the pipe gets a state and the change flags are reset.
		/// </summary>
		private void Button_Click(object sender, EventArgs e)
		{
			#region Ok
			if ( sender == btnMain_Ok )
			{
				this.Cursor = Cursors.WaitCursor;
				if ( uiClient.CanClose && uiServer.CanClose )
				{
					if ( CGlobal.cClientProject.Count == 0      &&
					     CGlobal.cServerProject.Count < 10      &&
					     CGlobal.cSubscriberProject.Count == 0  )
					{
						MessageBox.Show( CLanguageModel.GetText("sMsgTaskRemove"), 
						                 CLanguageModel.GetText("sMsg_Info"), 
						                 MessageBoxButtons.OK, 
						                 MessageBoxIcon.Information );

					}
					
					uiStatusBoxMain.ClearTable();
					
					CPlausibilityCheck cPlausibilityCheck = new CPlausibilityCheck();

					if ( cPlausibilityCheck.Check( uiStatusBoxMain ) )
					{
						if ( CXmlManager.xObsoleteProjectLoad )
						{
							MessageBox.Show( CLanguageModel.GetText("sMsgTaskRemoveObsolete"), 
							                 CLanguageModel.GetText("sMsg_Info"), 
							                 MessageBoxButtons.OK, 
							                 MessageBoxIcon.Information );
						}
						
						CAsyncLoadSave cSave = new CAsyncLoadSave();
						cSave.SaveEXP( uiStatusBoxMain, CGlobal.sTempDirectory + @"\IEC61850C.exp", this );
						if ( cSave.LoadValid )
						{
							if ( !String.IsNullOrEmpty( _ElreviaXmlFile ) && !String.IsNullOrEmpty( cSave.ProjectXML ) )
							{
								// Both texts are compared with the 30 characters from index 130
								// removed, so exports that differ only at positions 130 to 159
								// count as unchanged and send ABORT; any other difference sends
								// CODE_DA.
								if ( _ElreviaXmlFile.Remove(130,30) == cSave.ProjectXML.Remove(130,30) )
									CDataExchange.SetState( CDataExchange.ENUM_PIPE_TX_STATE.ABORT );
								else
									CDataExchange.SetState( CDataExchange.ENUM_PIPE_TX_STATE.CODE_DA );
							}
							else
								CDataExchange.SetState( CDataExchange.ENUM_PIPE_TX_STATE.CODE_DA );
							// The change flags are reset only after a successful export.
							uiServer.ProjectChanged = false;
							uiClient.ProjectChanged = false;
						}
					}
				}
				this.Cursor = Cursors.Default;
			}
			#endregion
			#region Cancel
			else if ( sender == btnMain_Cancel )
			{
				// Answering Yes clears the change flags so FormClosing will not ask a second time.
				// While the pipe is connected, only ABORT is sent and the window stays open;
				// PipeHandling closes it once a CLOSE state arrives.
				if ( uiServer.ProjectChanged || uiClient.ProjectChanged )
				{
					if ( MessageBox.Show( CLanguageModel.GetText("sMsg_ProjectClose"), 
					                     CLanguageModel.GetText("sMsg_Warning"), 
					                     MessageBoxButtons.YesNo,
					                     MessageBoxIcon.Warning) == DialogResult.Yes )
					{
						uiServer.ProjectChanged = false;
						uiClient.ProjectChanged = false;
						if ( CDataExchange.Connected )
						{
							CDataExchange.SetState( CDataExchange.ENUM_PIPE_TX_STATE.ABORT );
						}
						else
						{
							this.Close();
						}
					}
				}
				else
				{
					if ( CDataExchange.Connected )
					{
						CDataExchange.SetState( CDataExchange.ENUM_PIPE_TX_STATE.ABORT );
					}
					else
					{
						this.Close();
					}
				}
			}
			#endregion
		}
		#endregion
		#region Remote PLC access
		/// <summary>
		/// May be raised off the UI thread. It sleeps in 10 ms steps until Shown has set the flag,
		/// then Invoke runs PipeHandling on the UI thread and waits for it.
		/// </summary>
		private void CDataExchange_NewState(CDataExchange.ENUM_PIPE_RX_STATE RxPipeState)
		{
			// wait for window creation complete
			while( !_xWindowHandleCreated ){ Thread.Sleep( 10 ); };

			CDataExchange.NewStateEventHandler NewStateEventHandler = new CDataExchange.NewStateEventHandler(PipeHandling);
			this.Invoke( NewStateEventHandler, new object[] { RxPipeState } );
		}
		
		private void PipeHandling(CDataExchange.ENUM_PIPE_RX_STATE RxPipeState)
		{
			// OK is usable only while the pipe is connected, and this is re-evaluated on every
			// received state.
			btnMain_Ok.Enabled = CDataExchange.Connected;
			if      ( RxPipeState == CDataExchange.ENUM_PIPE_RX_STATE.CLOSE )
			{
				Close();
			}
			else if ( RxPipeState == CDataExchange.ENUM_PIPE_RX_STATE.READ_FILE )
			{
				// BeginInvoke queues FrameLoad, so the modal load dialog opens after this handler
				// returns, while the worker thread reads the project in parallel.
				StartFormEventHandler FormLoad = new StartFormEventHandler( this.FrameLoad );
				BeginInvoke( FormLoad );
				Thread thr_ProjectLoad = new Thread(new ParameterizedThreadStart(this.ProjectLoadThread) );
				thr_ProjectLoad.Name = "XML Project Load";
				thr_ProjectLoad.Start();
			}
			else if ( RxPipeState == CDataExchange.ENUM_PIPE_RX_STATE.REMOTE_OK )
			{
				// A remote OK runs the same path as pressing the OK button.
				Button_Click( btnMain_Ok, null );
			}
			
		}

		/// <summary>
		/// Runs on the worker thread. Client and subscriber lists are always emptied; server lists
		/// only when the obsolete file is read. If the XML declaration is absent (IndexOf gives -1)
		/// or starts at index 50 or earlier, nothing is parsed and the result is still true.
		/// </summary>
		private bool ProjectLoad()
		{
			// alle Arrays löschen, damit es bei Änderung und neuem Laden keine Dopplungen gibt
			CGlobal.cSubscriberProject.Clear();
			CGlobal.cClientProject.Clear();
			
			bool xLoad = false;
			
			if ( File.Exists( CGlobal.sTempDirectory + @"\IEC61850C.exp") )
			{
				StreamReader sFile = new StreamReader(CGlobal.sTempDirectory + @"\IEC61850C.exp");
				string sNormalXML = sFile.ReadToEnd();
				sFile.Close();
				
				int iPos = sNormalXML.IndexOf( @"<?xml version=""1.0"" encoding=""utf-16""?>" );
				if ( iPos > 50 )
				{
					try
					{
						sNormalXML = sNormalXML.Remove( 0, iPos );
						// Keeps text up to the closing root tag that is followed by "*)". Adding
						// only the tag's length drops the "*)". Any exception in cutting, parsing
						// or reading gives false.
						sNormalXML = sNormalXML.Remove( sNormalXML.IndexOf( @"</IEC61850CProjectDescription>*)" ) + @"</IEC61850CProjectDescription>".Length );

						XmlDocument oDocument = new XmlDocument();
						// With no resolver set, external references in the XML are not fetched
						// while parsing.
						oDocument.XmlResolver = null;
						oDocument.LoadXml(sNormalXML);

						CXmlManager cReadWriteProject = new CXmlManager();
						cReadWriteProject.uiStatusBoxMain = uiStatusBoxMain;
						xLoad = cReadWriteProject.ReadProject( oDocument, null );
						_ElreviaXmlFile = sNormalXML;
					}
					catch (Exception)
					{
						xLoad = false;
					}
				}
				else
				{
					xLoad = true;
				}
			}
			#region Import obsolétes IEC61850ProjectDescription
			// An older project file with a utf-8 declaration and a different root element is read
			// after the first one. When it is present, its result replaces xLoad and its text
			// replaces the stored project text.
			if ( File.Exists( CGlobal.sTempDirectory + @"\IEC61850Obsolate.exp") )
			{
				StreamReader sFile = new StreamReader(CGlobal.sTempDirectory + @"\IEC61850Obsolate.exp");
				string sNormalXML = sFile.ReadToEnd();
				sFile.Close();
				
				int iPos = sNormalXML.IndexOf( @"<?xml version=""1.0"" encoding=""utf-8""?>" );
				if ( iPos > 50 )
				{
					try
					{
						sNormalXML = sNormalXML.Remove( 0, iPos );
						sNormalXML = sNormalXML.Remove( sNormalXML.IndexOf( @"</IEC61850ProjectDescription>*)" ) + @"</IEC61850ProjectDescription>".Length );

						XmlDocument oDocument = new XmlDocument();
						oDocument.XmlResolver = null;
						oDocument.LoadXml(sNormalXML);

						CXmlManager cReadWriteProject = new CXmlManager();
						cReadWriteProject.uiStatusBoxMain = uiStatusBoxMain;
						CGlobal.cServerProjectFCSort.Clear();
						CGlobal.cServerProject      .Clear();
						xLoad = cReadWriteProject.ReadProject( oDocument, null );
						_ElreviaXmlFile = sNormalXML;
					}
					catch (Exception)
					{
						xLoad = false;
					}
				}
				else
				{
					xLoad = true;
				}
			}
			#endregion
			
			// For target 872 the client and subscriber tab pages are disposed on the UI thread,
			// with exceptions ignored, and their lists emptied.
			if ( CGlobal.eCurrentTarget == CGlobal.ENUM_TARGET_SYSTEM.ENUM_TARGET_872 )
			{
				try
				{
					Invoke( (MethodInvoker) delegate
					{
						tpClient    .Dispose();
						tpSubscriber.Dispose();
					} );
				}
				catch (Exception)
				{}
				CGlobal.cClientProject.Clear();
				CGlobal.cSubscriberProject.Clear();
			}
			
			return xLoad;
		}

		/// <summary>
		/// On success the tab is chosen: server for more than 10 server entries, otherwise client
		/// or subscriber if that list has entries and the target is not 872; else it stays
		/// unchanged. Views are rebuilt and the edition is synced on the UI thread, and in both
		/// outcomes the load dialog is closed if it exists.
		/// </summary>
		private void ProjectLoadThread(object obj)
		{
			if ( ProjectLoad() )
			{
				EventHandler Action_Success = delegate 
				{
					if      ( CGlobal.cServerProject.Count > 10 )
					{
						tcTabControl.SelectedTab = tpServer;
					}
					else if( CGlobal.cClientProject.Count != 0 && CGlobal.eCurrentTarget != CGlobal.ENUM_TARGET_SYSTEM.ENUM_TARGET_872 ) 
					{
						tcTabControl.SelectedTab = tpClient;
					}
					else if( CGlobal.cSubscriberProject.Count != 0 && CGlobal.eCurrentTarget != CGlobal.ENUM_TARGET_SYSTEM.ENUM_TARGET_872 ) 
					{
						tcTabControl.SelectedTab = tpSubscriber;
					}
					
					uiServer    .ShowConfiguration();
					
					if ( CGlobal.eCurrentTarget != CGlobal.ENUM_TARGET_SYSTEM.ENUM_TARGET_872 )
					{
						uiClient    .ShowConfiguration();
						uiSubscriber.ShowConfiguration();
					}
					
					tsCobxServerStandard.SelectedItem = CGlobal.GetEditionText();
					
					if ( _frmLoad != null )
					{
						_frmLoad.Close();
					}
				};
				Invoke( Action_Success );
			}
			else
			{
				EventHandler Action_Error = delegate 
				{
					uiStatusBoxMain.SetNewStatusMsg( Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sMsg_XML_ImportNotOkFormat"), "", "", "" );
					if ( _frmLoad != null )
					{
						_frmLoad.Close();
					}
				};
				Invoke( Action_Error );
			}
		}
		
		/// <summary>
		/// Signature used to queue FrameLoad through BeginInvoke.
		/// </summary>
		private delegate void StartFormEventHandler();
		private void FrameLoad()
		{
			_frmLoad = new FormLoad();
			_frmLoad.TextLoad = true;
			// Blocks inside this UI message until one of the ProjectLoadThread callbacks closes
			// the dialog.
			_frmLoad.ShowDialog( this );
		}
		#endregion
		
		#region Override
		private void MainForm_Load(object sender, EventArgs e)
		{
			// Without the license flag an error is shown and the form is disposed. The messages
			// collected while reading the 61850 model then go into the status box.
			if( !CGlobal.xLicensed )
			{
				MessageBox.Show( "You do not have a valid license! The Configurator will be closed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error );
				Dispose();
			}
			foreach ( uiStatusBox.stcMsgListEntry msgEntry in C61850Model.MessageList )
			{
				uiStatusBoxMain.SetNewStatusMsg( msgEntry.ID, msgEntry.eType, msgEntry.oSelectObject, msgEntry.sMessage, "", "" );
			}
		}

		/// <summary>
		/// The base class handles each message first. Messages addressed to this window are then
		/// passed to whichever test dialog is open, with the client one checked first.
		/// </summary>
		protected override void WndProc(ref System.Windows.Forms.Message msg)
		{
			base.WndProc(ref msg);
			
			if ( _frmAutoTest_Client != null && this.Handle == msg.HWnd )
			{
				_frmAutoTest_Client.ParentWndProc( ref msg );
			}
			else if ( _frmAutoTest_Server != null && this.Handle == msg.HWnd )
			{
				_frmAutoTest_Server.ParentWndProc( ref msg );
			}
		}
		#endregion
	}
}
