/*
 * Lets the user pick GOOSE control blocks from an imported SCL project and turns each picked block
 * into a flat list of subscriber entries. The caller sets cSCLImportClass before the form loads;
 * Load then fills the GOOSE grid and the status box from it, and ShowConfiguration builds the
 * project tree from the same imported element list. All lookups walk that list by IDParent links,
 * so the tree, the grid and the dataset view all read from one shared source. Selecting a tree
 * node filters the grid, and clicking a grid row lists that block's dataset entries. On OK every
 * selected block goes into CGlobal.cSubscriberProject and ListOfSelNodes, and its dataset is
 * expanded into START/attribute/STOP entries.
 */
using _61850ConfiguratorV3.GUI.UserInterface;
using _61850ConfiguratorV3.IEC61850.Class;
using _61850ConfiguratorV3.IEC61850.Class.Basic;
using _61850ConfiguratorV3.IEC61850.SCL;
using _61850ConfiguratorV3.IEC61850.SCL.Client;
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace _61850ConfiguratorV3.GUI
{
   /// <summary>
   /// Zeigt die Protokollierungsmeldungen nach einem SCL Import an
   /// </summary>
   public class FormGooseImport : System.Windows.Forms.Form
   {
      /// <summary>
      /// Klasse vom Importierten SCL File
      /// </summary>
      internal CsclImport cSCLImportClass { get; set; }
      /// <summary>
      /// Holds the GOOSE blocks picked when OK is pressed, in the order of the grid's SelectedRows
      /// collection; the caller can read it after the dialog returns OK. The same objects are also
      /// added to CGlobal.cSubscriberProject.
      /// </summary>
      internal readonly System.Collections.Generic.List<IBaseElement> ListOfSelNodes = new System.Collections.Generic.List<IBaseElement>();
      /// <summary>
      /// Designer container; it is released in Dispose when disposing is true.
      /// </summary>
      private System.ComponentModel.IContainer components;
      private Panel plBottom;
      private Panel plFill;
      private Label lblGooseImportHeader;
      private TreeView tvProject;
      private Button btnCancel;
      private Button btnOk;
      private Panel plBottom1;
      private Panel plLeft;
      private Label lblGooseImportTree;
      private Panel plRight;
      private DataGridView dgvGooseList;
      private TreeView tvDatasetEntries;
      private Label lblGooseImportDataSet;
      private Panel plMiddle;
      private Label lblGooseImportGCB;
      private Splitter splitterBottom;
      private Splitter splitterMiddle;
      private CheckBox chbxGooseImportShowAll;
      private Panel plPanelBottomL1;
      private uiStatusBox uiStatusBox1;
      /// <summary>
      /// Konstruktor
      /// </summary>
      public FormGooseImport()
      {
         // Controls must exist before the texts below are set; each text is looked up in the
         // language model under the control's Name, so renaming a control changes which text key
         // is used.
         InitializeComponent();

         // Uses the shared image list, so every element's ImageIndex refers to an image in
         // CGlobal.ilMainImageList.
         this.tvProject.ImageList = CGlobal.ilMainImageList;
         this.lblGooseImportHeader.Text = Engine.CLanguageModel.GetText(this.lblGooseImportHeader.Name);
         this.lblGooseImportTree.Text = Engine.CLanguageModel.GetText(this.lblGooseImportTree.Name);
         // Stays empty until a grid row is clicked; dgvGooseList_CellClick then fills it with the
         // dataset name.
         this.lblGooseImportDataSet.Text = string.Empty;
         this.lblGooseImportGCB.Text = Engine.CLanguageModel.GetText(this.lblGooseImportGCB.Name);
         this.chbxGooseImportShowAll.Text = Engine.CLanguageModel.GetText(this.chbxGooseImportShowAll.Name);
         this.btnOk.Text = Engine.CLanguageModel.GetText("sMsg_Ok");
         this.btnCancel.Text = Engine.CLanguageModel.GetText("sMsg_Cancel");

         this.Text = Engine.CLanguageModel.GetText(this.Name);
         // The header label is hidden, so its localized text is set but not shown.
         this.lblGooseImportHeader.Visible = false;
      }

      /// <summary>
      /// Load Funktion
      /// </summary>
      private void FormImport_Load(object sender, EventArgs e)
      {
         // Needs cSCLImportClass set before Load; CreateDGV and the message loop both dereference
         // it. CreateDGV also runs the first-row click, so the dataset view is filled before the
         // form is shown.
         this.CreateDGV();
         // Copies each import log message into the status box, passing empty strings for the last
         // two arguments.
         foreach (uiStatusBox.stcMsgListEntry STMMsgListEntree in this.cSCLImportClass.MessageList)
         {
            // The ID, type, target object and text are taken over unchanged from the import
            // message.
            this.uiStatusBox1.SetNewStatusMsg(STMMsgListEntree.ID, STMMsgListEntree.eType, STMMsgListEntree.oSelectObject, STMMsgListEntree.sMessage, "", "");
         }
      }

      /// <summary>
      /// Importierte Projektstruktur im TreeView anzeigen.
      /// </summary>
      public void ShowConfiguration(bool xImportError, string sProjectName)
      {
         // Zeichnen unterbrechen
         this.tvProject.BeginUpdate();

         // The title is only extended when a name is given; the show-all checkbox passes an empty
         // string, so the title from the first call stays in place.
         if (!string.IsNullOrEmpty(sProjectName))
         {
            // For a project named "Plant", this gives the localized form title followed by two
            // spaces and 'Plant' in single quotes.
            this.Text = Engine.CLanguageModel.GetText(this.Name) + "  '" + sProjectName + "'";
         }

         var vForAdding = new TreeNode(); 
         this.tvProject.Nodes.Add(vForAdding);
         // Clear removes the tree from any earlier call, which matters because toggling the
         // show-all checkbox rebuilds the tree through this method.
         this.tvProject.Nodes.Clear();

         // Alle Server-Knoten im Projektbaum suchen
         System.Collections.Generic.List<IBaseElement> ltmpNodes = this.cSCLImportClass.ImportedProject.FindAll(x => x.IDParent == System.Guid.Empty);
         // Only root elements (IDParent empty) are considered, and of those only CServer objects
         // of the Default server type become top-level tree nodes.
         foreach (IBaseElement iTmpElem in ltmpNodes)
         {
            // Normaler Server und nicht der DatenTemplate
            if (iTmpElem.GetType() == typeof(CServer) && ((CServer)iTmpElem).ServerType == IEC61850.SCL.ENUM_SERVER_TYPE.Default)
            {
               TreeNode treeNode;
               // Treebaum erweitern
               treeNode = this.tvProject.Nodes.Add(iTmpElem.Text);
               // The element is kept in Tag so tvProject_AfterSelect can read its ID and type.
               treeNode.Tag = iTmpElem;
               treeNode.ImageIndex = iTmpElem.ImageIndex;
               // The same image index is used for the selected state, so the icon does not change
               // when the node is selected.
               treeNode.SelectedImageIndex = iTmpElem.ImageIndex;

               // ReferenceNode setzen
               iTmpElem.ReferenceNode = treeNode;

               // Baumstruktur im ReferenceTree erzeugen
               SetTreeNode(cSCLImport: this.cSCLImportClass, tnParent: treeNode, guidParent: iTmpElem.ID);
            }
         }

         // A failed import leaves OK disabled, so nothing can be handed to the subscriber project
         // from an erroneous import.
         this.btnOk.Enabled = !xImportError;
         this.Cursor = System.Windows.Forms.Cursors.Default;

         // Zeichnen erlauben
         this.tvProject.EndUpdate();
      }

      /// <summary>
      /// Private Class Mitglieder einfügen
      /// </summary>
      private void SetTreeNode(CsclImport cSCLImport, TreeNode tnParent, System.Guid guidParent)
      {
         // Adds the children of guidParent under tnParent and recurses depth-first, keeping the
         // children in the order they appear in ImportedProject.
         TreeNode treeNode;
         // Each call scans the whole imported list for children of guidParent, so building the
         // tree costs one full scan per added node.
         System.Collections.Generic.List<IBaseElement> colNodes = cSCLImport.ImportedProject.Where(x => x.IDParent == guidParent).ToList();
         foreach (IBaseElement iTmpNode in colNodes)
         {
            // Unless show-all is checked, only the listed types pass; the comparison is on the
            // exact runtime type, so subclasses are not matched. A rejected node is not added and
            // its children are never visited, so data objects and attributes stay hidden along
            // with everything below them. CFolderReport is listed but CReport is not, so report
            // folders appear without their reports.
            if (this.chbxGooseImportShowAll.Checked ||
                !this.chbxGooseImportShowAll.Checked &&
                  (iTmpNode.GetType() == typeof(CServer) ||
                  iTmpNode.GetType() == typeof(CLogicalDevice) ||
                  iTmpNode.GetType() == typeof(CGoose) ||
                  iTmpNode.GetType() == typeof(CDataSet) ||
                  iTmpNode.GetType() == typeof(CDataSetEntry) ||
                  iTmpNode.GetType() == typeof(CFolderDataSet) ||
                  iTmpNode.GetType() == typeof(CFolderGoose) ||
                  iTmpNode.GetType() == typeof(CFolderReport) ||
                  iTmpNode.GetType() == typeof(CLogicalNode))
               )
            {
               // Treebaum erweitern
               treeNode = new TreeNode();
               treeNode.Text = iTmpNode.Text;
               treeNode.Tag = iTmpNode;
               // The tree view takes its images from CGlobal.ilMainImageList, as set in the
               // constructor.
               treeNode.ImageIndex = iTmpNode.ImageIndex;
               treeNode.SelectedImageIndex = iTmpNode.ImageIndex;

               // ReferenceNode setzen
               iTmpNode.ReferenceNode = treeNode;

               // The node is attached to its parent before the recursion, so children are added to
               // a node that is already in the tree.
               tnParent.Nodes.Add(treeNode);

               // Recursion stops at elements that have no children in ImportedProject.
               SetTreeNode(cSCLImport: cSCLImport, tnParent: treeNode, guidParent: iTmpNode.ID);
            }
         }
      }

      /// <summary>
      /// Erzeugt ToolTipText für jede Knoten
      /// </summary>
      private void SetToolTipText(TreeNode tnNode)
      {
         if (tnNode.Tag != null)
         {
            if (tnNode.Tag.GetType() == typeof(CServer))
            {
               tnNode.ToolTipText = Engine.CLanguageModel.GetText("sMsg_Name") + ": " + ((CServer)tnNode.Tag).Name +
                                    "\n" + Engine.CLanguageModel.GetText("sMsg_Description") + ": " + ((CServer)tnNode.Tag).Description +
                                    "\nAccessPoint: " + ((CServer)tnNode.Tag).AccessPointName;
            }
            else if (tnNode.Tag.GetType() == typeof(CLogicalDevice))
            {
               tnNode.ToolTipText = Engine.CLanguageModel.GetText("sMsg_Name") + ": " + ((CLogicalDevice)tnNode.Tag).Name +
                                    "\n" + Engine.CLanguageModel.GetText("sMsg_Description") + ": " + ((CLogicalDevice)tnNode.Tag).Description;
            }
            else if (tnNode.Tag.GetType() == typeof(CLogicalNode))
            {
               CLogicalNode cTmpClass = (CLogicalNode)tnNode.Tag;
               tnNode.ToolTipText = Engine.CLanguageModel.GetText("sMsg_Name") + ": " + cTmpClass.Name +
                                    "\n" + Engine.CLanguageModel.GetText("sMsg_Description") + ": " + cTmpClass.Description +
                                    "\nClass: " + cTmpClass.Class;
            }
            else if (tnNode.Tag.GetType() == typeof(CDataObject))
            {
               CDataObject cTmpClass = (CDataObject)tnNode.Tag;
               tnNode.ToolTipText = Engine.CLanguageModel.GetText("sMsg_Name") + ": " + cTmpClass.Name +
                                    "\n" + Engine.CLanguageModel.GetText("sMsg_Description") + ": " + cTmpClass.Description +
                                    "\nCDC: " + cTmpClass.CDC;
            }
            else if (tnNode.Tag.GetType() == typeof(CDataAttribute))
            {
               CDataAttribute cTmpClass = (CDataAttribute)tnNode.Tag;
               tnNode.ToolTipText = Engine.CLanguageModel.GetText("sMsg_Name") + ": " + cTmpClass.Name +
                                    "\n" + Engine.CLanguageModel.GetText("sMsg_Description") + ": " + cTmpClass.Description +
                                    "\nFC: " + cTmpClass.FC +
                                    "\nType: " + cTmpClass.BasicType +
                                    "\nTrigger Option: " + (cTmpClass.TriggerOption.Dchg ? "Dchg" : "") +
                                    (cTmpClass.TriggerOption.Dupd ? "Dupd" : "") +
                                    (cTmpClass.TriggerOption.Qchg ? "Qchg" : "");
               if (!string.IsNullOrEmpty(cTmpClass.StructType))
               {
                  tnNode.ToolTipText += "\nStruct Type: " + cTmpClass.StructType;
               }
            }
            else if (tnNode.Tag.GetType() == typeof(CDataSet))
            {
               CDataSet cTmpClass = (CDataSet)tnNode.Tag;
               tnNode.ToolTipText = Engine.CLanguageModel.GetText("sMsg_Name") + ": " + cTmpClass.Name +
                                    "\n" + Engine.CLanguageModel.GetText("sMsg_Description") + ": " + cTmpClass.Description +
                                    "\n" + Engine.CLanguageModel.GetText("sMsg_Entries") + ":\n";
            }
            else if (tnNode.Tag.GetType() == typeof(CReport))
            {
               CReport cTmpClass = (CReport)tnNode.Tag;
               tnNode.ToolTipText = Engine.CLanguageModel.GetText("sMsg_Name") + ": " + cTmpClass.Name +
                                    "\n" + Engine.CLanguageModel.GetText("sMsg_Description") + ": " + cTmpClass.Description +
                                    "\nRptID: " + cTmpClass.ReportID +
                                    "\nDataSet: " + cTmpClass.DataSet +
                                    "\n" + Engine.CLanguageModel.GetText("sMsg_Buffered") + ": " + (cTmpClass.Buffered ? Engine.CLanguageModel.GetText("sMsg_No") : Engine.CLanguageModel.GetText("sMsg_Yes"));
            }
            else if (tnNode.Tag.GetType() == typeof(CGoose))
            {
               CGoose cTmpClass = (CGoose)tnNode.Tag;
               tnNode.ToolTipText = Engine.CLanguageModel.GetText("sMsg_Name") + ": " + cTmpClass.Name +
                                    "\n" + Engine.CLanguageModel.GetText("sMsg_Description") + ": " + cTmpClass.Description +
                                    "\nDataSet: " + cTmpClass.DataSet +
                                    "\nAppID: " + cTmpClass.AppID;
            }
         }

         foreach (TreeNode tnNext in tnNode.Nodes)
         {
            this.SetToolTipText(tnNext);
         }
      }

      /// <summary>
      /// Click Eventhandler
      /// </summary>
      private void Button_Click(object sender, System.EventArgs e)
      {
         // One handler serves both buttons; the sender decides which path runs.
         if (sender == this.btnCancel)
         {
            // Cancel leaves cSubscriberProject and ListOfSelNodes untouched.
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Close();
         }
         else if (sender == this.btnOk)
         {
            // Mauszeiger verändern
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            if (dgvGooseList.SelectedCells != null)
            {
               // Full-row selection is set in the designer, so each selected row stands for one
               // GOOSE block.
               foreach (DataGridViewRow _gooseRow in dgvGooseList.SelectedRows)
               {
                  // Rows filled by UpdateDGV carry their CGoose in Tag; rows without a Tag are
                  // skipped.
                  if (_gooseRow.Tag != null)
                  {
                     // The block is added to the subscriber project before CreateSubscriberList
                     // runs, so it is already there when its entries are added under its ID.
                     CGlobal.cSubscriberProject.Add((IBaseElement)_gooseRow.Tag);
                     this.ListOfSelNodes.Add((IBaseElement)_gooseRow.Tag);

                     // The Tag is cast to CGoose here, which holds for every row UpdateDGV
                     // creates.
                     this.CreateSubscriberList((CGoose)_gooseRow.Tag);
                  }
               }
            }

            // OK is returned even when no row is selected; ListOfSelNodes is then empty.
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
         }
      }

      /// <summary>
      /// Erzeugt einen Liste der zu subscribenden Punkte des selektierten DataSets
      /// </summary>
      private void CreateSubscriberList(CGoose cGoose)
      {
         // LogicalNode mit dem Parent des GooseBlocks
         IBaseElement iLoi = this.cSCLImportClass.ImportedProject.GetParentByType(cGoose.ID, typeof(CLogicalNode)) as IBaseElement;
         // The dataset is found in three steps: the block's logical node ancestor, the first
         // CFolderDataSet child of that node, and the child of the folder whose Name equals the
         // block's DataSet. If any step finds nothing, no entries are added, but the block's
         // IDParent is still set to Guid.Empty at the end.
         if (iLoi != null)
         {
            // Dataset-Folder im Logical-Node
            IBaseElement iDSFolder = this.cSCLImportClass.ImportedProject.Find(x => x.IDParent == iLoi.ID && x.GetType() == typeof(CFolderDataSet));
            if (iDSFolder != null)
            {
               // Dataset, auf den das Goose verweisst
               IBaseElement iReferencedDS = this.cSCLImportClass.ImportedProject.Find(x => x.IDParent == iDSFolder.ID && x.Name == cGoose.DataSet);
               // Names are compared with ==, so the match is ordinal and case-sensitive.
               if (iReferencedDS != null)
               {
                  // Alle Datenpunkte holen
                  System.Collections.Generic.List<IBaseElement> ltmpNodes = this.cSCLImportClass.ImportedProject.FindAll(x => x.IDParent == iReferencedDS.ID);
                  // Every child of the dataset is cast to CDataSetEntry by the foreach; a child of
                  // any other type throws InvalidCastException.
                  foreach (CDataSetEntry cTmpClas in ltmpNodes)
                  {
                     // Positions restart at 0 for each dataset entry and are then counted up
                     // across that entry's whole subtree by GetMember.
                     int iPos = 0;
                     IBaseElement iServer = this.cSCLImportClass.ImportedProject.GetParentByType(cTmpClas.ReferenceElement.ID, typeof(CServer));
                     IBaseElement iLDevice = this.cSCLImportClass.ImportedProject.GetParentByType(cTmpClas.ReferenceElement.ID, typeof(CLogicalDevice));
                     // Both ancestors of the referenced element are needed to build the reference
                     // path; if either is missing, the entry is skipped without a message.
                     if (iServer != null && iLDevice != null)
                     {
                        // The reference path is the server name and logical device name joined
                        // with no separator, then "/", then what GetPath returns for the element
                        // with "." and CLogicalDevice as arguments. With server "IED1" and device
                        // "LD0" the path starts with "IED1LD0/".
                        GetMember(cGoose.ID, ref iPos, cTmpClas.ReferenceElement, cTmpClas, iServer.Name + iLDevice.Name + "/" + this.cSCLImportClass.ImportedProject.GetPath(cTmpClas.ReferenceElement.ID, ".", false, typeof(CLogicalDevice)), (CServer)iServer);
                     }
                  }
               }
            }
         }

         // Mit dem letzten Aufruf das Goose löschen
         cGoose.IDParent = System.Guid.Empty;
      }

      /// <summary>
      /// Liest rekursive die Datenpunkte des angegebenen Datesets aus
      /// </summary>
      private void GetMember(System.Guid guidParent, ref int iPos, IBaseElement iElem, CDataSetEntry cDSEntry, string sPath, CServer cServer)
      {
         // Each call scans the whole imported list for direct children of iElem; an element with
         // none is treated as a leaf.
         System.Collections.Generic.List<IBaseElement> ltmpNodes = this.cSCLImportClass.ImportedProject.FindAll(x => x.IDParent == iElem.ID);
         // Blatt gefunden, Punkt eintragen.
         if (ltmpNodes.Count == 0)
         {
            // The leaf's path from GetPath with "." and CDataObject as arguments becomes the DA
            // name of the entry.
            string sForceRefSAV = this.cSCLImportClass.ImportedProject.GetPath(iElem.ID, ".", false, typeof(CDataObject));
            // A leaf is cast to CDataAttribute, so every element without children under a dataset
            // entry must be a CDataAttribute or this throws. Its basic type gives both the data
            // type and, through GetMMSType, the MMS type, and its StructType is passed as the enum
            // type. The position is used and then incremented.
            CGlobal.cSubscriberProject.AddElement(guidParent, new CSubscriberEntry(iPos++, sStructType: "e61850C_DATAPOINT_ATTRIBUTE", sDataTypeMMS: CGlobal.GetMMSType(((CDataAttribute)iElem).BasicType),
                                                                                    sDataType: ((CDataAttribute)iElem).BasicType, sReferenceName: sPath,
                                                         sName: iElem.Name, cDSEntry: cDSEntry, sIEDName: cServer.Name, sDAName: sForceRefSAV, sEnumType: ((CDataAttribute)iElem).StructType));
         }
         else
         {
            // Struktur
            CGlobal.cSubscriberProject.AddElement(guidParent, new CSubscriberEntry(iPos++, sStructType: "e61850C_DATAPOINT_STRUCT_START", sDataTypeMMS: "IEC61850C_MMS_TYPE_STRUCTURE",
                                                                                  sDataType: string.Empty, sReferenceName: sPath,
                                                         sName: iElem.Name, cDSEntry: cDSEntry, sIEDName: cServer.Name, sDAName: string.Empty, sEnumType: string.Empty));

            foreach (IBaseElement iTmpElem in ltmpNodes)
            {
               // Child paths get a dot only when the parent path is not empty. Each name is passed
               // through CheckELREVIAKeyWords first.
               this.GetMember(guidParent, ref iPos, iTmpElem, cDSEntry, sPath + (string.IsNullOrEmpty(sPath) ? "" : ".") + CGlobal.CheckELREVIAKeyWords(iTmpElem.Name), cServer);
            }
            // The STOP entry reuses the structure's path and name, so it can be paired with its
            // START entry. For a data object "Pos" with leaves stVal and q, the positions are 0
            // START Pos, 1 stVal, 2 q, 3 STOP Pos.
            CGlobal.cSubscriberProject.AddElement(guidParent, new CSubscriberEntry(iPos++, sStructType: "e61850C_DATAPOINT_STRUCT_STOP", sDataTypeMMS: "IEC61850C_MMS_TYPE_STRUCTURE",
                                                                                    sDataType: string.Empty, sReferenceName: sPath,
                                                                        sName: iElem.Name, cDSEntry: cDSEntry, sIEDName: cServer.Name, sDAName: string.Empty, sEnumType: string.Empty));
         }
      }

      /// <summary>
      /// Erstellt die Gooselisten
      /// </summary>
      private void CreateDGV()
      {
         // Creates seven text columns; UpdateDGV fills cells 0 to 6 in this order, so both lists
         // must change together.
         CGlobal.CreateTextColumn(this.dgvGooseList, "Column1", Engine.CLanguageModel.GetText("FormGooseImportDGV_Column1"), true, 30,
                                             typeof(int), null);
         CGlobal.CreateTextColumn(this.dgvGooseList, "Column2", Engine.CLanguageModel.GetText("FormGooseImportDGV_Column2"), true, 150,
                                             typeof(string), null);
         CGlobal.CreateTextColumn(this.dgvGooseList, "Column3", Engine.CLanguageModel.GetText("FormGooseImportDGV_Column3"), true, 100,
                                             typeof(string), null);
         CGlobal.CreateTextColumn(this.dgvGooseList, "Column4", Engine.CLanguageModel.GetText("FormGooseImportDGV_Column4"), true, 200,
                                             typeof(string), null);
         CGlobal.CreateTextColumn(this.dgvGooseList, "Column5", Engine.CLanguageModel.GetText("FormGooseImportDGV_Column5"), true, 100,
                                             typeof(string), null);
         CGlobal.CreateTextColumn(this.dgvGooseList, "Column6", Engine.CLanguageModel.GetText("FormGooseImportDGV_Column6"), true, 50,
                                             typeof(string), null);
         CGlobal.CreateTextColumn(this.dgvGooseList, "Column7", Engine.CLanguageModel.GetText("FormGooseImportDGV_Column7"), true, 150,
                                             typeof(string), null);

         // Index 6 is the seventh column, which fills the remaining grid width.
         this.dgvGooseList.Columns[6].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;

         // Initially every CGoose in the imported project is listed, whatever its server or
         // device.
         System.Collections.Generic.List<IBaseElement> ListOfGooseBlocks = this.cSCLImportClass.ImportedProject.GetElementsByType(typeof(CGoose));
         this.UpdateDGV(ListOfGooseBlocks);

         // Simulates a click on cell (0,0) so the dataset view shows the first block's entries.
         // The handler's guard covers an empty grid.
         this.dgvGooseList_CellClick(this.dgvGooseList, new System.Windows.Forms.DataGridViewCellEventArgs(0, 0));
      }

      /// <summary>
      /// Aktualisieren des Control's
      /// </summary>
      private void UpdateDGV(System.Collections.Generic.List<IBaseElement> ListOfGooseBlocks)
      {
         // Each call replaces the grid content with exactly the blocks passed in.
         this.dgvGooseList.Rows.Clear();

         // Numbering restarts at 1 on every call, so the numbers follow the filtered list and not
         // the whole project.
         int iRow = 1;
         // The foreach casts each element to CGoose; any other element type in the list throws
         // InvalidCastException.
         foreach (CGoose cTmpClas in ListOfGooseBlocks)
         {
            // APPID und MAC-Adresse suchen
            CPType cAppIDPType = cTmpClas.ComParameter.AddressList.Find(x => x.Type == Enum_PType.APPID);
            CPType cMacPType = cTmpClas.ComParameter.AddressList.Find(x => x.Type == Enum_PType.MAC_Address);

            // Wert ermitteln
            string sAppID = cAppIDPType == null ? string.Empty : cAppIDPType.Value.ToString();
            string sMac = cMacPType == null ? string.Empty : cMacPType.Value.ToString();

            // in DGV schreiben...
            int iNewRow = this.dgvGooseList.Rows.Add(new DataGridViewRow());
            System.Collections.Generic.List<DataGridViewCell> listOfCells = new System.Collections.Generic.List<DataGridViewCell>();
            listOfCells.Add(CGlobal.NewTextBoxCell(System.Drawing.Color.White, cTmpClas, iRow++.ToString()));
            listOfCells.Add(CGlobal.NewTextBoxCell(System.Drawing.Color.White, cTmpClas, cTmpClas.Name));
            listOfCells.Add(CGlobal.NewTextBoxCell(System.Drawing.Color.White, cTmpClas, cTmpClas.Description));
            listOfCells.Add(CGlobal.NewTextBoxCell(System.Drawing.Color.White, cTmpClas, cTmpClas.DataSet));
            // Column 5 shows the block's own AppID property, while column 6 shows the APPID from
            // its address list.
            listOfCells.Add(CGlobal.NewTextBoxCell(System.Drawing.Color.White, cTmpClas, cTmpClas.AppID));
            listOfCells.Add(CGlobal.NewTextBoxCell(System.Drawing.Color.White, cTmpClas, sAppID));
            listOfCells.Add(CGlobal.NewTextBoxCell(System.Drawing.Color.White, cTmpClas, sMac));

            int iColIndex = 0;
            foreach (DataGridViewCell i in listOfCells)
            {
               this.dgvGooseList.Rows[iNewRow].Cells[iColIndex] = i;
               // The row Tag is the CGoose that Button_Click reads back when OK is pressed.
               this.dgvGooseList.Rows[iNewRow].Tag = cTmpClas;
               iColIndex++;
            }
         }
      }

      /// <summary>
      /// ProjectTree Knoten selektiert
      /// </summary>
      private void tvProject_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
      {
         // Filters the full set of GOOSE blocks down to those under the same server or logical
         // device as the selected node.
         System.Collections.Generic.List<IBaseElement> ListOfGooseBlocks = this.cSCLImportClass.ImportedProject.GetElementsByType(typeof(CGoose));
         System.Collections.Generic.List<IBaseElement> ListOfSelGooseBlocks = new System.Collections.Generic.List<IBaseElement>();

         if (e.Node.Tag != null)
         {
            // A server node filters by server, and any other node filters by logical device.
            // Selecting a logical node under device LD0 lists every block whose logical device
            // ancestor is that same LD0 object.
            System.Type cSelNodeType = e.Node.Tag.GetType() == typeof(CServer) ? typeof(CServer) : typeof(CLogicalDevice);
            IBaseElement iSelParent = this.cSCLImportClass.ImportedProject.GetParentByType(((IBaseElement)e.Node.Tag).ID, cSelNodeType);

            foreach (IBaseElement iElem in ListOfGooseBlocks)
            {
               // The ancestors are compared by reference, so blocks match only when the lookup
               // returns the same object.
               if (this.cSCLImportClass.ImportedProject.GetParentByType(iElem.ID, cSelNodeType) == iSelParent)
               {
                  ListOfSelGooseBlocks.Add(iElem);
               }
            }

            // Nodes without a Tag leave the grid unchanged.
            this.UpdateDGV(ListOfSelGooseBlocks);
         }
      }

      /// <summary>
      /// Goose list Node selektiert
      /// </summary>
      private void dgvGooseList_CellClick(object sender, DataGridViewCellEventArgs e)
      {
         // Guards against an empty grid, header clicks (index -1) and cells without a Tag, which
         // also covers the simulated click from CreateDGV.
         if (this.dgvGooseList.Rows.Count > 0 && e.ColumnIndex >= 0 && e.RowIndex >= 0 && this.dgvGooseList[e.ColumnIndex, e.RowIndex].Tag != null)
         {
            // The dataset view is cleared before the lookup, so it stays empty if the dataset is
            // not found.
            this.tvDatasetEntries.Nodes.Clear();

            CGoose cGoose = this.dgvGooseList[e.ColumnIndex, e.RowIndex].Tag as CGoose;

            // Logical Node des Goose suchen
            IBaseElement iLoi = this.cSCLImportClass.ImportedProject.GetParentByType(cGoose.ID, typeof(CLogicalNode)) as IBaseElement;
            if (iLoi != null)
            {
               // Dataset-Folder im Logical-Node
               IBaseElement iDSFolder = this.cSCLImportClass.ImportedProject.Find(x => x.IDParent == iLoi.ID && x.GetType() == typeof(CFolderDataSet));

               if (iDSFolder != null)
               {
                  // The "###1" placeholder in the localized label text is replaced by the dataset
                  // name; the label is only updated when the folder is found.
                  this.lblGooseImportDataSet.Text = Engine.CLanguageModel.GetText(this.lblGooseImportDataSet.Name).Replace("###1", cGoose.DataSet);
                  // Dataset, auf den das Goose verweisst
                  IBaseElement iReferencedDS = this.cSCLImportClass.ImportedProject.Find(x => x.IDParent == iDSFolder.ID && x.Name == cGoose.DataSet);
                  if (iReferencedDS != null)
                  {
                     // Alle Datenpunkte holen
                     System.Collections.Generic.List<IBaseElement> ltmpNodes = this.cSCLImportClass.ImportedProject.FindAll(x => x.IDParent == iReferencedDS.ID);
                     foreach (IBaseElement iTmpElem in ltmpNodes)
                     {
                        // Only the names of the direct dataset children are listed, as a flat list
                        // without subnodes.
                        this.tvDatasetEntries.Nodes.Add(iTmpElem.Name);
                     }
                  }
               }
            }
         }
      }

      /// <summary>
      /// Alle Knoten anzeigen wurde geändert
      /// </summary>
      private void chbxGooseImportShowAll_CheckedChanged(object sender, System.EventArgs e)
      {
         // Rebuilds the whole tree with the new filter; the wait cursor covers the rebuild because
         // ShowConfiguration itself resets the cursor to Default at its end.
         this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
         this.ShowConfiguration(false, string.Empty);
         this.Cursor = System.Windows.Forms.Cursors.Default;
      }

      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
         // Components are only released on an explicit dispose, not from the finalizer path.
         if (disposing && (this.components != null))
         {
            this.components.Dispose();
         }
         base.Dispose(disposing);
      }

      /// <summary>
      /// Builds the layout and wires the events: Load, grid CellClick, tree AfterSelect, checkbox
      /// CheckedChanged, and Click on both buttons to Button_Click.
      /// </summary>
      void InitializeComponent()
      {
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormGooseImport));
         this.plBottom = new System.Windows.Forms.Panel();
         this.dgvGooseList = new System.Windows.Forms.DataGridView();
         this.lblGooseImportGCB = new System.Windows.Forms.Label();
         this.plFill = new System.Windows.Forms.Panel();
         this.plMiddle = new System.Windows.Forms.Panel();
         this.plRight = new System.Windows.Forms.Panel();
         this.tvDatasetEntries = new System.Windows.Forms.TreeView();
         this.lblGooseImportDataSet = new System.Windows.Forms.Label();
         this.splitterMiddle = new System.Windows.Forms.Splitter();
         this.plLeft = new System.Windows.Forms.Panel();
         this.chbxGooseImportShowAll = new System.Windows.Forms.CheckBox();
         this.tvProject = new System.Windows.Forms.TreeView();
         this.lblGooseImportTree = new System.Windows.Forms.Label();
         this.lblGooseImportHeader = new System.Windows.Forms.Label();
         this.btnCancel = new System.Windows.Forms.Button();
         this.btnOk = new System.Windows.Forms.Button();
         this.plBottom1 = new System.Windows.Forms.Panel();
         this.uiStatusBox1 = new _61850ConfiguratorV3.GUI.UserInterface.uiStatusBox();
         this.plPanelBottomL1 = new System.Windows.Forms.Panel();
         this.splitterBottom = new System.Windows.Forms.Splitter();
         this.plBottom.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.dgvGooseList)).BeginInit();
         this.plFill.SuspendLayout();
         this.plMiddle.SuspendLayout();
         this.plRight.SuspendLayout();
         this.plLeft.SuspendLayout();
         this.plBottom1.SuspendLayout();
         this.plPanelBottomL1.SuspendLayout();
         this.SuspendLayout();
         // 
         // plBottom
         // 
         this.plBottom.Controls.Add(this.dgvGooseList);
         this.plBottom.Controls.Add(this.lblGooseImportGCB);
         this.plBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
         this.plBottom.Location = new System.Drawing.Point(0, 343);
         this.plBottom.Name = "plBottom";
         this.plBottom.Size = new System.Drawing.Size(770, 144);
         this.plBottom.TabIndex = 0;
         // 
         // dgvGooseList
         // 
         this.dgvGooseList.AllowUserToAddRows = false;
         this.dgvGooseList.AllowUserToDeleteRows = false;
         this.dgvGooseList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
         this.dgvGooseList.Dock = System.Windows.Forms.DockStyle.Fill;
         this.dgvGooseList.Location = new System.Drawing.Point(0, 18);
         this.dgvGooseList.Name = "dgvGooseList";
         this.dgvGooseList.ReadOnly = true;
         this.dgvGooseList.RowHeadersVisible = false;
         this.dgvGooseList.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
         this.dgvGooseList.Size = new System.Drawing.Size(770, 126);
         this.dgvGooseList.TabIndex = 0;
         this.dgvGooseList.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvGooseList_CellClick);
         // 
         // lblGooseImportGCB
         // 
         this.lblGooseImportGCB.BackColor = System.Drawing.Color.Silver;
         this.lblGooseImportGCB.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
         this.lblGooseImportGCB.Dock = System.Windows.Forms.DockStyle.Top;
         this.lblGooseImportGCB.Location = new System.Drawing.Point(0, 0);
         this.lblGooseImportGCB.Name = "lblGooseImportGCB";
         this.lblGooseImportGCB.Size = new System.Drawing.Size(770, 18);
         this.lblGooseImportGCB.TabIndex = 2;
         this.lblGooseImportGCB.Text = "#Projekt";
         this.lblGooseImportGCB.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
         // 
         // plFill
         // 
         this.plFill.Controls.Add(this.plMiddle);
         this.plFill.Controls.Add(this.lblGooseImportHeader);
         this.plFill.Dock = System.Windows.Forms.DockStyle.Fill;
         this.plFill.Location = new System.Drawing.Point(0, 0);
         this.plFill.Name = "plFill";
         this.plFill.Size = new System.Drawing.Size(770, 333);
         this.plFill.TabIndex = 1;
         // 
         // plMiddle
         // 
         this.plMiddle.Controls.Add(this.plRight);
         this.plMiddle.Controls.Add(this.splitterMiddle);
         this.plMiddle.Controls.Add(this.plLeft);
         this.plMiddle.Dock = System.Windows.Forms.DockStyle.Fill;
         this.plMiddle.Location = new System.Drawing.Point(0, 17);
         this.plMiddle.Name = "plMiddle";
         this.plMiddle.Size = new System.Drawing.Size(770, 316);
         this.plMiddle.TabIndex = 5;
         // 
         // plRight
         // 
         this.plRight.Controls.Add(this.tvDatasetEntries);
         this.plRight.Controls.Add(this.lblGooseImportDataSet);
         this.plRight.Dock = System.Windows.Forms.DockStyle.Fill;
         this.plRight.Location = new System.Drawing.Point(430, 0);
         this.plRight.Name = "plRight";
         this.plRight.Size = new System.Drawing.Size(340, 316);
         this.plRight.TabIndex = 2;
         // 
         // tvDatasetEntries
         // 
         this.tvDatasetEntries.Dock = System.Windows.Forms.DockStyle.Fill;
         this.tvDatasetEntries.Location = new System.Drawing.Point(0, 18);
         this.tvDatasetEntries.Name = "tvDatasetEntries";
         this.tvDatasetEntries.ShowNodeToolTips = true;
         this.tvDatasetEntries.Size = new System.Drawing.Size(340, 298);
         this.tvDatasetEntries.TabIndex = 3;
         // 
         // lblGooseImportDataSet
         // 
         this.lblGooseImportDataSet.BackColor = System.Drawing.Color.Silver;
         this.lblGooseImportDataSet.Dock = System.Windows.Forms.DockStyle.Top;
         this.lblGooseImportDataSet.Location = new System.Drawing.Point(0, 0);
         this.lblGooseImportDataSet.Name = "lblGooseImportDataSet";
         this.lblGooseImportDataSet.Size = new System.Drawing.Size(340, 18);
         this.lblGooseImportDataSet.TabIndex = 2;
         this.lblGooseImportDataSet.Text = "#Einträge des selektierten Dataset";
         this.lblGooseImportDataSet.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
         // 
         // splitterMiddle
         // 
         this.splitterMiddle.BackColor = System.Drawing.Color.Silver;
         this.splitterMiddle.Location = new System.Drawing.Point(420, 0);
         this.splitterMiddle.MinExtra = 200;
         this.splitterMiddle.MinSize = 200;
         this.splitterMiddle.Name = "splitterMiddle";
         this.splitterMiddle.Size = new System.Drawing.Size(10, 316);
         this.splitterMiddle.TabIndex = 5;
         this.splitterMiddle.TabStop = false;
         // 
         // plLeft
         // 
         this.plLeft.Controls.Add(this.chbxGooseImportShowAll);
         this.plLeft.Controls.Add(this.tvProject);
         this.plLeft.Controls.Add(this.lblGooseImportTree);
         this.plLeft.Dock = System.Windows.Forms.DockStyle.Left;
         this.plLeft.Location = new System.Drawing.Point(0, 0);
         this.plLeft.Name = "plLeft";
         this.plLeft.Size = new System.Drawing.Size(420, 316);
         this.plLeft.TabIndex = 3;
         // 
         // chbxGooseImportShowAll
         // 
         this.chbxGooseImportShowAll.AutoSize = true;
         this.chbxGooseImportShowAll.BackColor = System.Drawing.Color.Silver;
         this.chbxGooseImportShowAll.Location = new System.Drawing.Point(7, 1);
         this.chbxGooseImportShowAll.Name = "chbxGooseImportShowAll";
         this.chbxGooseImportShowAll.Size = new System.Drawing.Size(134, 17);
         this.chbxGooseImportShowAll.TabIndex = 2;
         this.chbxGooseImportShowAll.Text = "#Alle Knoten anzeigen";
         this.chbxGooseImportShowAll.UseVisualStyleBackColor = false;
         this.chbxGooseImportShowAll.CheckedChanged += new System.EventHandler(this.chbxGooseImportShowAll_CheckedChanged);
         // 
         // tvProject
         // 
         this.tvProject.Dock = System.Windows.Forms.DockStyle.Fill;
         this.tvProject.Location = new System.Drawing.Point(0, 18);
         this.tvProject.Name = "tvProject";
         this.tvProject.ShowNodeToolTips = true;
         this.tvProject.Size = new System.Drawing.Size(420, 298);
         this.tvProject.TabIndex = 0;
         this.tvProject.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvProject_AfterSelect);
         // 
         // lblGooseImportTree
         // 
         this.lblGooseImportTree.BackColor = System.Drawing.Color.Silver;
         this.lblGooseImportTree.Dock = System.Windows.Forms.DockStyle.Top;
         this.lblGooseImportTree.Location = new System.Drawing.Point(0, 0);
         this.lblGooseImportTree.Name = "lblGooseImportTree";
         this.lblGooseImportTree.Size = new System.Drawing.Size(420, 18);
         this.lblGooseImportTree.TabIndex = 1;
         this.lblGooseImportTree.Text = "#Projekt";
         this.lblGooseImportTree.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
         // 
         // lblGooseImportHeader
         // 
         this.lblGooseImportHeader.Dock = System.Windows.Forms.DockStyle.Top;
         this.lblGooseImportHeader.Location = new System.Drawing.Point(0, 0);
         this.lblGooseImportHeader.Name = "lblGooseImportHeader";
         this.lblGooseImportHeader.Size = new System.Drawing.Size(770, 17);
         this.lblGooseImportHeader.TabIndex = 1;
         this.lblGooseImportHeader.Text = "#Bitte wählen Sie einen GOOSE Control Block zum Importieren";
         this.lblGooseImportHeader.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
         // 
         // btnCancel
         // 
         this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
         this.btnCancel.Location = new System.Drawing.Point(692, 7);
         this.btnCancel.Name = "btnCancel";
         this.btnCancel.Size = new System.Drawing.Size(75, 23);
         this.btnCancel.TabIndex = 1;
         this.btnCancel.Text = "Abbrechen";
         this.btnCancel.UseVisualStyleBackColor = true;
         this.btnCancel.Click += new System.EventHandler(this.Button_Click);
         // 
         // btnOk
         // 
         this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
         this.btnOk.Location = new System.Drawing.Point(611, 7);
         this.btnOk.Name = "btnOk";
         this.btnOk.Size = new System.Drawing.Size(75, 23);
         this.btnOk.TabIndex = 2;
         this.btnOk.Text = "Ok";
         this.btnOk.UseVisualStyleBackColor = true;
         this.btnOk.Click += new System.EventHandler(this.Button_Click);
         // 
         // plBottom1
         // 
         this.plBottom1.Controls.Add(this.uiStatusBox1);
         this.plBottom1.Controls.Add(this.plPanelBottomL1);
         this.plBottom1.Dock = System.Windows.Forms.DockStyle.Bottom;
         this.plBottom1.Location = new System.Drawing.Point(0, 487);
         this.plBottom1.Name = "plBottom1";
         this.plBottom1.Size = new System.Drawing.Size(770, 185);
         this.plBottom1.TabIndex = 3;
         // 
         // uiStatusBox1
         // 
         this.uiStatusBox1.Dock = System.Windows.Forms.DockStyle.Fill;
         this.uiStatusBox1.Location = new System.Drawing.Point(0, 0);
         this.uiStatusBox1.Name = "uiStatusBox1";
         this.uiStatusBox1.Size = new System.Drawing.Size(770, 148);
         this.uiStatusBox1.TabIndex = 4;
         // 
         // plPanelBottomL1
         // 
         this.plPanelBottomL1.Controls.Add(this.btnCancel);
         this.plPanelBottomL1.Controls.Add(this.btnOk);
         this.plPanelBottomL1.Dock = System.Windows.Forms.DockStyle.Bottom;
         this.plPanelBottomL1.Location = new System.Drawing.Point(0, 148);
         this.plPanelBottomL1.Name = "plPanelBottomL1";
         this.plPanelBottomL1.Size = new System.Drawing.Size(770, 37);
         this.plPanelBottomL1.TabIndex = 3;
         // 
         // splitterBottom
         // 
         this.splitterBottom.BackColor = System.Drawing.Color.Silver;
         this.splitterBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
         this.splitterBottom.Location = new System.Drawing.Point(0, 333);
         this.splitterBottom.MinExtra = 100;
         this.splitterBottom.MinSize = 100;
         this.splitterBottom.Name = "splitterBottom";
         this.splitterBottom.Size = new System.Drawing.Size(770, 10);
         this.splitterBottom.TabIndex = 4;
         this.splitterBottom.TabStop = false;
         // 
         // FormGooseImport
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.ClientSize = new System.Drawing.Size(770, 672);
         this.Controls.Add(this.plFill);
         this.Controls.Add(this.splitterBottom);
         this.Controls.Add(this.plBottom);
         this.Controls.Add(this.plBottom1);
         this.Font = new System.Drawing.Font("Tahoma", 8.25F);
         this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
         this.MaximizeBox = false;
         this.MinimizeBox = false;
         this.MinimumSize = new System.Drawing.Size(786, 711);
         this.Name = "FormGooseImport";
         this.ShowInTaskbar = false;
         this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
         this.Text = "#SCL Import";
         this.Load += new System.EventHandler(this.FormImport_Load);
         this.plBottom.ResumeLayout(false);
         ((System.ComponentModel.ISupportInitialize)(this.dgvGooseList)).EndInit();
         this.plFill.ResumeLayout(false);
         this.plMiddle.ResumeLayout(false);
         this.plRight.ResumeLayout(false);
         this.plLeft.ResumeLayout(false);
         this.plLeft.PerformLayout();
         this.plBottom1.ResumeLayout(false);
         this.plPanelBottomL1.ResumeLayout(false);
         this.ResumeLayout(false);

      }
   }
}
