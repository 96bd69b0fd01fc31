/*
 * Shows the GOOSE blocks of the subscriber project in a tree and fills a property panel and a grid
 * with the selected block's data and its subscriber entries. Init must run once after
 * construction: it builds the grid columns, attaches the shared image list, stores the status box
 * and loads all localized texts. Importing reads an SCL file through CsclImport and lets the user
 * pick blocks in FormGooseImport. It then makes clashing block names unique with CheckName and
 * rebuilds the tree with ShowConfiguration, which selects a node and runs tvSubscriber_AfterSelect
 * to refill the panel and grid. Grid rows and cells, the name box and the TATL controls hold the
 * CGoose or CSubscriberEntry they show in their Tag, and every edit writes straight into that
 * object, the one CGlobal.cSubscriberProject returned.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using _61850ConfiguratorV3.Engine;
using _61850ConfiguratorV3.GUI.UserInterface;
using _61850ConfiguratorV3.IEC61850.Class;
using _61850ConfiguratorV3.IEC61850.Class.Basic;
using _61850ConfiguratorV3.IEC61850.SCL;
using _61850ConfiguratorV3.IEC61850.SCL.Client;
using _61850ConfiguratorV3.Properties;

namespace _61850ConfiguratorV3.GUI
{
    public partial class uiSubscriber : UserControl
    {
        //Zeilenhöhe in der Tabelle
        private const int C_ROW_HEIGHT = 25;
        //Referenz auf die Statusbox 
        private uiStatusBox _uiStatusBox;

        /// <summary>
        /// Only the designer controls exist after this. The grid has no columns and _uiStatusBox
        /// stays null until Init runs, so the grid and the import and delete paths need Init first.
        /// </summary>
        public uiSubscriber()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Call this once before use: UpdateDGV writes cells 0 to 5, which CreateDGV creates here,
        /// and import and delete write to the status box stored here.
        /// </summary>
        public void Init(uiStatusBox uiStatusBox)
        {
            //DataGridView initialisieren
            CreateDGV();
            // Tree nodes take their ImageIndex from each element's ImageIndex, so that index must
            // be valid in this shared list.
            tvSubscriber.ImageList = CGlobal.ilMainImageList;

            //Referenz auf die Statusbox
            _uiStatusBox = uiStatusBox;

            // Texts come from the language model by key. Many labels use their own control Name as
            // the key, so renaming a control in the designer also changes which text it gets.
            btnSubscriberDelete.Text = CLanguageModel.GetText("sMsg_Delete");
            btnSubscriberImport.Text = CLanguageModel.GetText("sMsg_Import");

            lblSubscriber_Name.Text = CLanguageModel.GetText("sMsg_Name");
            lblSubscriber_Description.Text = CLanguageModel.GetText("sMsg_Description");
            lblSubscriber_GooseID.Text = CLanguageModel.GetText(lblSubscriber_GooseID.Name);//GOOSE ID
            lblSubscriber_Dataset.Text = CLanguageModel.GetText(lblSubscriber_Dataset.Name);//DataSet
            lblSubscriber_ConfigRev.Text = CLanguageModel.GetText(lblSubscriber_ConfigRev.Name);//ConfigRevision
            lblSubscriber_DestMAC.Text = CLanguageModel.GetText(lblSubscriber_DestMAC.Name);//Ziel MAC Adresse
            lblSubscriber_AppID.Text = CLanguageModel.GetText(lblSubscriber_AppID.Name);//APP ID
            lblSubscriber_WorkDescLabel.Text = CLanguageModel.GetText(lblSubscriber_WorkDescLabel.Name);//Arbeitsweise
            lblSubscriber_WorkDesc.Text = CLanguageModel.GetText(lblSubscriber_WorkDesc.Name);
            lblHeader_Configuration.Text = CLanguageModel.GetText(lblHeader_Configuration.Name);
            lblHeader_Properties.Text = CLanguageModel.GetText(lblHeader_Properties.Name);

            lblHeader_Properties.Text = CLanguageModel.GetText(lblHeader_Properties.Name);
            lblSubscriber_TATLFlag.Text = CLanguageModel.GetText(lblSubscriber_TATLFlag.Name);
            btnSubscriber_CreateDefaultName.Text = CLanguageModel.GetText(btnSubscriber_CreateDefaultName.Name);
            miContextMenuItem_Delete.Text = CLanguageModel.GetText("sMsg_Delete");
            // The text box is given the label's tooltip key, so both show the same hint.
            ttTooltip.SetToolTip(lblSubscriber_TATLFlag, CLanguageModel.GetToolTip(lblSubscriber_TATLFlag.Name));
            ttTooltip.SetToolTip(tbxSubscriber_TATLFlag, CLanguageModel.GetToolTip(lblSubscriber_TATLFlag.Name));
            chbxSubscriber_TATLFlag.Text = CLanguageModel.GetText(chbxSubscriber_TATLFlag.Name);
            // The check and uncheck buttons show only an icon, so the tooltip is their only text.
            ttTooltip.SetToolTip(btnSubscriber_UnCheck, CLanguageModel.GetToolTip(btnSubscriber_UnCheck.Name));
            ttTooltip.SetToolTip(btnSubscriber_Check, CLanguageModel.GetToolTip(btnSubscriber_Check.Name));

        }

        #region Subscriber
        #region Events

        //Button im Control Subscriber Button_Click
        private void Button_Click(object sender, EventArgs e)
        {
            //import goose
            if (sender == btnSubscriberImport)
            {
                //Dateiname einlesen
                OpenFileDialog XMLDialog = new OpenFileDialog();
                // The part before the pipe is the localized display text and the part after it is
                // the real pattern, so the dialog lists only .icd, .scd, .ssd and .cid files.
                XMLDialog.Filter = CLanguageModel.GetText("sMsg_FilterSCL") + " (*.icd,*.scd,*.ssd,*.cid)|*.icd;*.scd;*.ssd;*.cid";
                // If the file dialog is cancelled, nothing is imported and the cursor is never
                // changed.
                if (XMLDialog.ShowDialog() == DialogResult.OK)
                {
                    // The import dialog is created before parsing so the parser can be handed to
                    // it afterwards.
                    FormGooseImport fDialog = new FormGooseImport();
                    var cSCLImport = new CsclImport();
                    // The wait cursor covers parsing and the selection dialog and is reset only
                    // after both have closed.
                    Cursor = Cursors.WaitCursor;
                    
                    // The import result is only a flag. The selection dialog opens whether it is
                    // true or false, and ShowConfiguration receives the flag to present the
                    // outcome.
                    bool bOK = cSCLImport.Import(XMLDialog.FileName, CGlobal.ENUM_61850_TARGET.Subscriber, null);
                    // FileInfo is used only for the short file name shown in the dialog and in the
                    // status message.
                    var file = new System.IO.FileInfo(XMLDialog.FileName);

                    // The dialog reads the parsed data from this importer object.
                    fDialog.cSCLImportClass = cSCLImport;
                    fDialog.ShowConfiguration(bOK, file.Name);

                    // Only an OK from the dialog logs success, renames clashing blocks and
                    // rebuilds the tree. On cancel the tree is left as it was.
                    if (fDialog.ShowDialog() == DialogResult.OK)
                    {
                        // Guid.Empty is passed as the element ID, so the message is tied to no
                        // element.
                        _uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_INFO, CLanguageModel.GetText("sMsg_XML_ImportOk"), file.Name, "", "");
                        //Wenn es schon einen vorhandenen Goose im Namen gibt muss dieser umbenannt werden.
                        CheckName(fDialog.ListOfSelNodes);
                        //Import-Configuration anzeigen 
                        ShowConfiguration();
                    }
                    // Reached on both dialog results, so the cursor is reset once the selection
                    // dialog has closed.
                    Cursor = Cursors.Default;
                }
            }

            //löschen des ausgewählten Elements
            if (sender == btnSubscriberDelete)
            {
                //ObjektMenüitem simulieren
                miContextMenuItem_Delete_Click(sender, e);
            }

            //generate Default names
            if (sender == btnSubscriber_CreateDefaultName)
            {
                //Grid leer
                if (dgvSubscriberDataList.Rows != null)
                {
                    //Alle zeilen im Grid werden durchgelaufen; Default-Variablenname wird erzeugt
                    foreach (DataGridViewRow oRow in dgvSubscriberDataList.Rows)
                    {
                        //Nur wenn es keinen Variablennamen gibt wird ein Default-Variablenname gesetzt
                        if (string.IsNullOrEmpty((string)oRow.Cells[3].Value) && !string.IsNullOrEmpty((string)oRow.Cells[1].Value))
                        {
                            // Builds the name from the reference in column 1. Dots and slashes
                            // become underscores before CheckVarName filters it, so
                            // "LD0/GGIO1.Ind1" turns into "LD0_GGIO1_Ind1". Rows are handled only
                            // when column 3 (the variable name) is empty and the reference is not.
                            string sVarName = CheckVarName(oRow.Cells[1].Value.ToString().Replace(".", "_").Replace("/", "_"));
                            //Name muss im Projekt eindeutig sein
                            List<CSubscriberEntry> lstEntries = CGlobal.cSubscriberProject.GetElementsByTypeT<CSubscriberEntry>(typeof(CSubscriberEntry));
                            // Makes the name unique against every subscriber entry in the project
                            // by adding a two-digit hex counter. If "A_B" is taken it tries
                            // "A_B01", and after "A_B09" comes "A_B0A".
                            string sName = sVarName;
                            int iIx = 0;
                            while (lstEntries.Exists(x => x.Varname == sName))
                            {
                                iIx++;
                                sName = sVarName + iIx.ToString("X2");
                            }
                            // Writes both the grid cell and the entry in the cell's Tag, so grid
                            // and model show the same name without waiting for CellEndEdit.
                            oRow.Cells[3].Value = sName;
                            ((CSubscriberEntry)oRow.Cells[3].Tag).Varname = (string)oRow.Cells[3].Value; //Wert auch direkt für den Dataentry übernehmen
                        }
                    }
                }
            }

            //Auto Variable deklaration aktivieren
            if (sender == btnSubscriber_Check)
            {
                //Grid leer
                if (dgvSubscriberDataList.Rows != null)
                {
                    //Alle zeilen im Grid werden durchgelaufen; Auto-Deklaration wird gesetzt
                    foreach (DataGridViewRow oRow in dgvSubscriberDataList.Rows)
                    {
                        // Sets the check box cell and the entry's AutoDeclare together, because
                        // setting Value in code raises no CellContentClick to copy it.
                        oRow.Cells[5].Value = true;
                        ((CSubscriberEntry)oRow.Cells[5].Tag).AutoDeclare = true;
                    }
                }
            }

            //Auto Variable deklaration deaktivieren
            if (sender == btnSubscriber_UnCheck)
            {
                //Grid leer
                if (dgvSubscriberDataList.Rows != null)
                {
                    //Alle zeilen im Grid werden durchgelaufen; Auto-Deklaration wird zurückgesetzt
                    foreach (DataGridViewRow oRow in dgvSubscriberDataList.Rows)
                    {
                        // Clears the cell and the entry flag together, mirroring the check button.
                        oRow.Cells[5].Value = false;
                        ((CSubscriberEntry)oRow.Cells[5].Tag).AutoDeclare = false;
                    }
                }
            }
        }

        #endregion Events

        //--------------------------------------------------------------------------------------------------

        //Generiert Default Variablenname für alle ID im Projekt die keinen Variablenna,en haben
        public void Generate_DefaultNames()
        {
            // Runs the default-name branch, which walks the rows of the grid, i.e. the entries of
            // the block now selected. Passing null EventArgs is fine because that branch never
            // reads them.
            Button_Click(btnSubscriber_CreateDefaultName, null);
        }

        //--------------------------------------------------------------------------------------------------

        //Goose ID im Baum selektieren
        public void SelectSubscriber(Guid ID)
        {
            // ID is looked up as a child, and GetParent gives the block whose root node is wanted.
            // With an empty tree, or no node tagged with that exact object, the selection stays
            // unchanged.
            if (tvSubscriber.Nodes.Count > 0)
            {
                //Goose holen
                IBaseElement iBaseNode = CGlobal.cSubscriberProject.GetParent(ID);

                foreach (TreeNode treeNode in tvSubscriber.Nodes)
                {
                    // The Tag is compared by reference, so it must be the same object the project
                    // returns, not an equal copy.
                    if (treeNode.Tag is IBaseElement && treeNode.Tag == iBaseNode)
                    {
                        // Setting SelectedNode raises AfterSelect, which refills the panel and the
                        // grid for the block.
                        tvSubscriber.SelectedNode = treeNode;
                        break;
                    }
                }
            }
        }

        //--------------------------------------------------------------------------------------------------

        #region Naviagtion

        //select goose
        private void tvSubscriber_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // The context-menu delete item is shown only while a tree node is selected.
            miContextMenuItem_Delete.Visible = tvSubscriber.SelectedNode != null;

            if (tvSubscriber.SelectedNode != null)
            {
                //Get goose block
                IBaseElement iBaseNode = CGlobal.cSubscriberProject.GetElementById(((IBaseElement)tvSubscriber.SelectedNode.Tag).ID);

                // The element is fetched again by the ID in the node's Tag. If it is no longer in
                // the project, the grid and panel keep their old content.
                if (iBaseNode != null)
                {
                    //Get child nodes
                    List<IBaseElement> lstChildEntries = CGlobal.cSubscriberProject.GetChildNodes(iBaseNode.ID);
                    //Update dgv
                    UpdateDGV(lstChildEntries);

                    //Wenn es ein Goose ist werden die Daten im Panel angezeigt
                    if (iBaseNode.GetType() == typeof(CGoose))
                    {
                        // Only an element whose exact type is CGoose fills the panel. Its child
                        // entries go to the grid whatever its type.
                        CGoose cGoose = (CGoose)iBaseNode;
                        // APPID and MAC address are searched in the communication address list. A
                        // missing entry is shown as an empty string instead of throwing.
                        CPType ptypeAppID = cGoose.ComParameter.AddressList.Find(x => x.Type == Enum_PType.APPID);
                        CPType ptypeMAC_Address = cGoose.ComParameter.AddressList.Find(x => x.Type == Enum_PType.MAC_Address);

                        string sAppID = ptypeAppID == null ? string.Empty : ptypeAppID.Value.ToString();
                        string sMAC_Address = ptypeMAC_Address == null ? string.Empty : ptypeMAC_Address.Value.ToString();

                        // The Tag keeps the goose so the name Leave and TATL Leave handlers know
                        // which object to update.
                        tbxSubscriber_Name.Text = cGoose.Name;
                        tbxSubscriber_Name.Tag = cGoose;
                        tbxSubscriber_Description.Text = cGoose.Description;
                        tbxSubscriber_GooseID.Text = cGoose.AppID;
                        tbxSubscriber_Dataset.Text = cGoose.DataSet;
                        tbxSubscriber_ConfigRev.Text = cGoose.ConfigRevision;
                        tbxSubscriber_DestMAC.Text = sMAC_Address;
                        tbxSubscriber_AppID.Text = sAppID;
                        // The TATL text box and check box also keep the goose in their Tags.
                        tbxSubscriber_TATLFlag.Tag = cGoose;
                        tbxSubscriber_TATLFlag.Text = cGoose.TATLFlag;
                        // The Tag is set before Checked, so a CheckedChanged raised by this
                        // assignment writes this goose's own value back to it and not into the
                        // previously shown block.
                        chbxSubscriber_TATLFlag.Tag = cGoose;
                        chbxSubscriber_TATLFlag.Checked = cGoose.TATLFlagAutoDecl;
                    }
                }
            }

            //keine Goose-Items im Panel werden im Panel auch nichts angezeigt
            else
            {
                // With no selection, the grid and all property fields are emptied, and the name
                // box Tag is cleared so a later Leave writes nothing.
                dgvSubscriberDataList.Rows.Clear();
                tbxSubscriber_Name.Text = string.Empty;
                tbxSubscriber_Name.Tag = null;
                tbxSubscriber_Description.Text = string.Empty;
                tbxSubscriber_GooseID.Text = string.Empty;
                tbxSubscriber_Dataset.Text = string.Empty;
                tbxSubscriber_ConfigRev.Text = string.Empty;
                tbxSubscriber_DestMAC.Text = string.Empty;
                tbxSubscriber_AppID.Text = string.Empty;
            }
        }
        #endregion Navigation

        //--------------------------------------------------------------------------------------------------

        #region Out-town functions

        internal void CheckName(List<IBaseElement> ListOfNodes)
        {
            // Block names are compared only among top-level elements, the ones with an empty
            // IDParent.
            var ListOfGooseBlocks = CGlobal.cSubscriberProject.FindAll(x => x.IDParent == Guid.Empty);

            // Each element passed in is checked against all top-level blocks. Only a name that is
            // already used by a different block is changed.
            foreach (IBaseElement iNewEle in ListOfNodes)
            {
                // The ID test keeps a block from clashing with itself, so re-confirming an
                // unchanged name leaves it as it is.
                if (ListOfGooseBlocks.Exists(x => x.Name == iNewEle.Name && x.ID != iNewEle.ID))
                {
                    // The suffix counter starts at zero and is written in decimal with two digits.
                    int iIx = 0;
                    while (true)
                    {
                        // Example: "GoCB" clashing with another block becomes "GoCB00", or
                        // "GoCB01" if "GoCB00" is also taken. This is decimal, unlike the hex
                        // suffix used for variable names.
                        if (!ListOfGooseBlocks.Exists(x => x.Name == iNewEle.Name + iIx.ToString("D2") && x.ID != iNewEle.ID))
                        {
                            // The element itself is renamed, so the caller sees the new name on
                            // the same object.
                            iNewEle.Name = iNewEle.Name + iIx.ToString("D2");
                            break;
                        }
                        iIx++;
                    }
                }
            }
        }
        #endregion Out-town functions

        //--------------------------------------------------------------------------------------------------

        #region Verwaltung Einzeltabelle
        //Löschen des Objektentries
        public void Clear()
        {
            //Clean
            CGlobal.cSubscriberProject.Clear();
            // The project data is cleared first. Then the tree, the grid and the property fields
            // are emptied so nothing still points at removed elements.
            tvSubscriber.Nodes.Clear();
            dgvSubscriberDataList.Rows.Clear();
            //sub.
            tbxSubscriber_Name.Text = string.Empty;
            tbxSubscriber_Name.Tag = null;
            tbxSubscriber_Description.Text = string.Empty;
            tbxSubscriber_GooseID.Text = string.Empty;
            tbxSubscriber_Dataset.Text = string.Empty;
            tbxSubscriber_ConfigRev.Text = string.Empty;
            tbxSubscriber_DestMAC.Text = string.Empty;
            tbxSubscriber_AppID.Text = string.Empty;
        }

        //Importierte Daten anzeigen-
        public void  ShowConfiguration()
        {
            //Treeview leeren
            tvSubscriber.Nodes.Clear();
            //Alle Server-Elemente holen
            var lstChild = CGlobal.cSubscriberProject.FindAll(x => x.IDParent == Guid.Empty);

            //Für jedes Serverelemente ein einen Treenode hinzufügen
            foreach (IBaseElement iBaseNode in lstChild)
            {
                // One root node is made for each top-level element. No child nodes are added,
                // because a block's entries are shown in the grid.
                var tNode = new TreeNode(iBaseNode.Name);
                tNode.Tag = iBaseNode;
                // Both image indexes are set so the icon stays the same when the node is selected.
                tNode.ImageIndex = iBaseNode.ImageIndex;
                tNode.SelectedImageIndex = iBaseNode.ImageIndex;

                //Server Node zum Treeview hinzufügen
                tvSubscriber.Nodes.Add(tNode);
            }
            // After a rebuild the last node is selected and the selection handler is run directly,
            // so the panel and grid show that block right away.
            if (tvSubscriber.Nodes.Count > 0)
            {
                tvSubscriber.SelectedNode = tvSubscriber.Nodes[tvSubscriber.Nodes.Count - 1];
                tvSubscriber_AfterSelect(tvSubscriber, new TreeViewEventArgs(tvSubscriber.SelectedNode));
            }
        }

        /// <summary>
        /// Copies the bound reference (column 4) and the variable name (column 3) from each row's
        /// entry into the grid, so changes made to the entries elsewhere become visible.
        /// </summary>
        public void CheckForUpdate()
        {
            //Grid leer
            if (dgvSubscriberDataList.Rows != null)
            {
                //Alle zeilen im Grid werden durchgelaufen; Werte werden aus dem Entry aktualisiert
                foreach (DataGridViewRow oRow in dgvSubscriberDataList.Rows)
                {
                    // object.Equals also copes with null on either side. A cell is written only
                    // when its value differs, which leaves unchanged cells alone.
                    if (!Equals(oRow.Cells[4].Value, ((CSubscriberEntry)oRow.Tag).BoundReferenceName))
                    {
                        oRow.Cells[4].Value = ((CSubscriberEntry)oRow.Tag).BoundReferenceName;
                    }

                    if (!Equals(oRow.Cells[3].Value, ((CSubscriberEntry)oRow.Tag).Varname))
                    {
                        oRow.Cells[3].Value = ((CSubscriberEntry)oRow.Tag).Varname;
                    }
                }
            }
        }



        #endregion Verwaltung Einzeltabelle

        //--------------------------------------------------------------------------------------------------

        #region DGV

        //Erzeugt die Spaltendefinition des dgv
        private void CreateDGV()
        {
            // Rebuilds all six columns. Other code relies on their order: 1 is the reference, 3
            // the variable name, 4 the bound reference and 5 the auto-declare check box.
            dgvSubscriberDataList.Columns.Clear();
            CGlobal.CreateTextColumn(dgvSubscriberDataList, "Column1", CLanguageModel.GetText("dgvSubscriberDataList_Column1"), true, 50, typeof(int), null);
            CGlobal.CreateTextColumn(dgvSubscriberDataList, "Column2", CLanguageModel.GetText("dgvSubscriberDataList_Column2"), true, 300, typeof(string), null);
            CGlobal.CreateTextColumn(dgvSubscriberDataList, "Column3", CLanguageModel.GetText("dgvSubscriberDataList_Column3"), true, 100, typeof(string), null);
            // Column 3 and the check box column 5 are the two created with false. They are also
            // the only columns handled by the edit and click events.
            CGlobal.CreateTextColumn(dgvSubscriberDataList, "Column4", CLanguageModel.GetText("dgvSubscriberDataList_Column4"), false, 300, typeof(string), null);
            CGlobal.CreateTextColumn(dgvSubscriberDataList, "Column5", CLanguageModel.GetText("dgvSubscriberDataList_Column5"), true, 100, typeof(string), null);
            CGlobal.CreateCheckboxColumn(dgvSubscriberDataList, "Column6", CLanguageModel.GetText("dgvSubscriberDataList_Column6"), false, 200, null);

            //Autosize oder nicht?
            dgvSubscriberDataList.Columns[4].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        }

        //Fügt ausgewählte Daten ins Grid ein
        private void UpdateDGV(List<IBaseElement> ListOfSubEntries)
        {
            //Datagrid leeren
            dgvSubscriberDataList.Rows.Clear();

            //Index im DataGridView
            int cnt = 1;
            //Alle Datensätze durchlaufen
            foreach (CSubscriberEntry item in ListOfSubEntries)
            {
                // Datentype leer ist, dann wird der Entry ignoriert, da er auf einem ungültigen leafnode ist
                if (!string.IsNullOrEmpty(item.DataType))
                {
                    //neuen Datensatz im Grid anhängen
                    int iRow = dgvSubscriberDataList.Rows.Add(new DataGridViewRow());

                    // Every item in the list must be a CSubscriberEntry, since the foreach casts
                    // each one. Entries with an empty DataType get no row and do not advance cnt,
                    // so row numbers have no gaps.
                    var lstCells = new List<DataGridViewCell>
                    {
                        CGlobal.NewTextBoxCell(Color.White, item, (cnt++).ToString(), ""),
                        CGlobal.NewTextBoxCell(Color.White, item, item.ReferenceName, ""),
                        CGlobal.NewTextBoxCell(Color.White, item, item.DataType, CLanguageModel.GetText("sMsg_ElreviaType") + ": " + CGlobal.GetELREVIAType(item.DataType, string.Empty, true)),
                        CGlobal.NewTextBoxCell(Color.White, item, item.Varname, ""),
                        CGlobal.NewTextBoxCell(Color.White, item, item.BoundReferenceName, ""),
                        CGlobal.NewCheckboxCell(Color.White, item, item.AutoDeclare)
                    };

                    //Alles DGV Zellen des Datensatzes einfügen
                    int iColIx = 0;
                    // Cells are assigned by position, so this list must follow the column order
                    // made in CreateDGV. The row Tag keeps the entry for CheckForUpdate.
                    foreach (DataGridViewCell dataGridViewCell in lstCells)
                    {
                        dgvSubscriberDataList.Rows[iRow].Cells[iColIx] = dataGridViewCell;
                        dgvSubscriberDataList.Rows[iRow].Tag = item;
                        dgvSubscriberDataList.Rows[iRow].Height = C_ROW_HEIGHT;
                        iColIx++;
                    }
                }
            }
        }
        #endregion DGV

        //--------------------------------------------------------------------------------------------------

        #region DGV Events

        //Checkbox hanlder
        private void dgvSubscriberDataList_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // In column 5 and not the header
            //Check for Boolenan Value an put Value in Tag
            if (e.ColumnIndex == 5 && e.RowIndex != -1 &&
                dgvSubscriberDataList[e.ColumnIndex, e.RowIndex].Tag != null && 
                dgvSubscriberDataList[e.ColumnIndex, e.RowIndex].Value != null &&
                dgvSubscriberDataList[e.ColumnIndex, e.RowIndex].Value.GetType() == typeof (bool)
            )
            {
                ((CSubscriberEntry) dgvSubscriberDataList[e.ColumnIndex, e.RowIndex].Tag).AutoDeclare =
                    (bool) dgvSubscriberDataList[e.ColumnIndex, e.RowIndex].EditedFormattedValue;
            }

        }
               //Haltet den Wert aller geänderten Zellen
        private void dgvSubscriberDataList_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            //Spalte 3 bearbeitet -> Variable wird in das Configpartner-Tag geschrieben
            if (e.ColumnIndex == 3 && e.RowIndex != -1)
            {
                //Zelle vorhanden mit Wert
                if (dgvSubscriberDataList[e.ColumnIndex, e.RowIndex].Tag != null && dgvSubscriberDataList[e.ColumnIndex, e.RowIndex].Value != null)
                {
                    //String -> kein Input einzeln -> lokal
                    if (dgvSubscriberDataList[e.ColumnIndex, e.RowIndex].Value.GetType() == typeof(string))
                    {
                        //Variablenname wird überprüft
                        dgvSubscriberDataList[e.ColumnIndex, e.RowIndex].Value = CheckVarName((string)dgvSubscriberDataList[e.ColumnIndex, e.RowIndex].Value);
                        //Wert in Item schreiben
                        ((CSubscriberEntry)dgvSubscriberDataList[e.ColumnIndex, e.RowIndex].Tag).Varname = (string)dgvSubscriberDataList[e.ColumnIndex, e.RowIndex].Value; //Wert in Tag schreiben
                    }
                }
                //Zelle vorhanden leer
                else if (dgvSubscriberDataList[e.ColumnIndex, e.RowIndex].Tag != null && dgvSubscriberDataList[e.ColumnIndex, e.RowIndex].Value == null)
                {
                    //Variablenname wird geleert
                    dgvSubscriberDataList[e.ColumnIndex, e.RowIndex].Value = null;
                    ((CSubscriberEntry)dgvSubscriberDataList[e.ColumnIndex, e.RowIndex].Tag).Varname = string.Empty; //Wert in Tag schreiben
                }
            }
        }

        #endregion DGV Events

        //--------------------------------------------------------------------------------------------------

        #region Goose-data Events

        //Neuer Gooseblock-Name (falls geändert) wird angenommen
        private void tbxSubscriber_Name_KeyUp(object sender, KeyEventArgs e)
        {
            // Pressing Enter commits the name the same way as leaving the box does.
            if (e.KeyCode == Keys.Return)
            {
                // Passing null EventArgs works because the Leave handler never reads them.
                tbxSubscriber_Name_Leave(sender, null);
            }
        }

        //TextBox verliert Focus und Goose-Block-Name  (falls geändert) wird angenommen
        private void tbxSubscriber_Name_Leave(object sender, EventArgs e)
        {
            // A null Tag means no goose is shown, so there is nothing to rename.
            if (tbxSubscriber_Name.Tag != null)
            {
                // The name is filtered to allowed characters first, so "Block 1" becomes "Block1".
                tbxSubscriber_Name.Text = CheckVarName(tbxSubscriber_Name.Text); //Name wird syntaktisch überprüft
                ((CGoose)tbxSubscriber_Name.Tag).Name = tbxSubscriber_Name.Text;
                var eleList = new List<IBaseElement>();
                eleList.Add((IBaseElement)tbxSubscriber_Name.Tag);
                // If another block already uses the name, it gets a numeric suffix: "Block1"
                // becomes "Block100".
                CheckName(eleList);
                // The box is filled again from the goose so it shows any suffix CheckName added.
                tbxSubscriber_Name.Text = ((CGoose)tbxSubscriber_Name.Tag).Name;
                // The tree text changes only if the selected node still holds this same goose.
                if (tvSubscriber.SelectedNode != null && tvSubscriber.SelectedNode.Tag == tbxSubscriber_Name.Tag)
                {
                    tvSubscriber.SelectedNode.Text = tbxSubscriber_Name.Text;
                }
            }
        }

        // sting auf gütlige zeichen prüfen
        private string CheckVarName(string sInput)
        {
            // Keep only characters allowed in a ELREVIA variable name and drop the rest; the input
            // is never rejected. Ix counts accepted characters, so "first position" means the
            // first kept one. For example "1%x.2" keeps "%x.2", because the rejected '1' does not
            // advance Ix.
            string sTemp = string.Empty;

            // The keyword check runs first, and the character filter then works on its result.
            sInput = CGlobal.CheckELREVIAKeyWords(sInput);

            //Variable Prüfung
            int Ix = 0;
            bool bCorrect = false;
            // '%' is kept only as the first kept character, so "a%b" gives "ab". Letters and '_'
            // are allowed anywhere. Digits, '.' and brackets need at least one kept character
            // before them.
            foreach (var myChar in sInput)
            {
                bCorrect = false;
                // There are alpha characters like M
                if (myChar >= 'A' && myChar <= 'Z' || myChar >= 'a' && myChar <= 'z')
                {
                    bCorrect = true;
                }
                else if (Ix != 0 && myChar >= '0' && myChar <= '9')
                {
                    bCorrect = true;
                }
                else if (myChar == '_')
                {
                    bCorrect = true;
                }
                else if (Ix != 0 && myChar == '.')
                {
                    bCorrect = true;
                }
                else if (Ix == 0 && myChar == '%')
                {
                    bCorrect = true;
                }
                    //für Elrevia arrays
                else if (Ix != 0 && (myChar == '[' || myChar == ']'))
                {
                    bCorrect = true;
                }
                if (bCorrect)
                {
                    Ix++;
                    sTemp += myChar;
                }

            }

            //wenn [ geöffnet dann muss ] auch vorhanden sein und umgekehrt
            if ((sTemp.IndexOf("[") != -1 && sTemp.IndexOf("]") == -1) || (sTemp.IndexOf("[") == -1 && sTemp.IndexOf("]") != -1))
            {
                // Brackets stay only when at least one of each is present, so "a[1" becomes "a1"
                // while "a[1]" stays. Their count and order are not checked.
                sTemp = sTemp.Replace("[", string.Empty);
                sTemp = sTemp.Replace("]", string.Empty);
            }
            return sTemp;
        }

        #endregion Goose-Block Events

        //--------------------------------------------------------------------------------------------------

        //Delete-Taste löscht Item
        private void tvSubscriber_KeyUp(object sender, KeyEventArgs e)
        {
            // Delete on the tree goes through the delete button branch, so it also asks for
            // confirmation first.
            if (e.KeyValue == 46 || e.KeyCode == Keys.Delete)
            {
                Button_Click(btnSubscriberDelete, null);
            }
        }

        #region CONTEXT-MENÜ
        //Kontextmenü wird aufgebaut
        private void cmsContextMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = dgvSubscriberDataList.SelectedCells.Count == 0;
            if (dgvSubscriberDataList.SelectedCells.Count > 0)
            {
                e.Cancel = dgvSubscriberDataList.SelectedCells[0].ColumnIndex != 4;
            }
        }

        #endregion CONTEXT-MENÜ

        #region TATL event 

        //TATL-Flag an die Datenstruktur übergeben
        private void tbxSubscriber_TATLFlag_Leave(object sender, EventArgs e)
        {
            //Überprüfen des Strings --> Variable name verfügbar?
            int Ix = 0;
            // Unlike CheckVarName, this only checks the text: it stops at the first character that
            // breaks the rules and keeps the text as typed. An empty text passes.
            bool bCorrect = true;

            // The keyword check may rewrite the text, and the box shows the rewritten value.
            tbxSubscriber_TATLFlag.Text = CGlobal.CheckELREVIAKeyWords(tbxSubscriber_TATLFlag.Text);

            // Ix counts accepted characters. It is what allows digits, '.' and brackets after the
            // first position and '%' only at the start.
            foreach (var myChar in tbxSubscriber_TATLFlag.Text)
            {
                // There are alpha characters like M
                if (myChar >= 'A' && myChar <= 'Z' || myChar >= 'a' && myChar <= 'z')
                {
                    Ix++;
                }
                else if (Ix != 0 && myChar >= '0' && myChar <= '9')
                {
                    Ix++;
                }
                else if (myChar == '_')
                {
                    Ix++;
                }
                else if (Ix != 0 && myChar == '.')
                {
                    Ix++;
                }
                else if (Ix == 0 && myChar == '%')
                {
                    Ix++;
                }
                    //für Elrevia arrays
                else if (Ix != 0 && (myChar == '[' || myChar == ']'))
                {
                    Ix++;
                }
                else
                {
                    bCorrect = false;
                    break;
                }
                
            }

            //wenn [ geöffnet dann muss ] auch vorhanden sein und umgekehrt
            if ((tbxSubscriber_TATLFlag.Text.IndexOf("[") != -1 && tbxSubscriber_TATLFlag.Text.IndexOf("]") == -1) || (tbxSubscriber_TATLFlag.Text.IndexOf("[") == -1 && tbxSubscriber_TATLFlag.Text.IndexOf("]") != -1))
            {
                // Brackets must come in a pair: having only "[" or only "]" marks the text as
                // invalid.
                bCorrect = false;
            }

            if (!bCorrect)
            {
                // The error is only reported. The text is still stored below.
                MessageBox.Show(CLanguageModel.GetText("sMsg_VariableNameError"), CLanguageModel.GetText("sMsg_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // The flag is written to the goose in the name box Tag. AfterSelect sets that box and
            // the TATL box to the same goose.
            if (tbxSubscriber_Name.Tag != null)
            {
                ((CGoose)tbxSubscriber_Name.Tag).TATLFlag = tbxSubscriber_TATLFlag.Text;
            }
        }

        private void tbxSubscriber_TATLFlag_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Character 13 is Enter, so pressing Enter commits the flag text.
            if (e.KeyChar == (char)13)
            {
                tbxSubscriber_TATLFlag_Leave(sender, null);
            }
        }

        private void chbxSubscriber_TATLFlag_CheckedChanged(object sender, EventArgs e)
        {
            // The Tag stays null until a goose has been shown, so changes made before that are not
            // stored.
            if (chbxSubscriber_TATLFlag.Tag != null)
            {
                ((CGoose)chbxSubscriber_TATLFlag.Tag).TATLFlagAutoDecl = chbxSubscriber_TATLFlag.Checked;
            }
        }

        #endregion TATL event

        //Goose löschen
        private void miContextMenuItem_Delete_Click(object sender, EventArgs e)
        {
            // Nothing happens without a selected node. The menu item and the delete button both
            // come here.
            if (tvSubscriber.SelectedNode != null)
            {
                //Goose holen
                IBaseElement iBaseNode = CGlobal.cSubscriberProject.GetElementById(((IBaseElement)tvSubscriber.SelectedNode.Tag).ID);

                // The confirmation text puts the block name in place of "###1".
                if (iBaseNode != null)
                {
                    //Frage nach dem löschen
                    if (MessageBox.Show(CLanguageModel.GetText("sMsg_DeleteObject").Replace("###1", iBaseNode.Name), CLanguageModel.GetText("sMsg_Info"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        //Alle AdressEntry löschen
                        CGlobal.cSubscriberProject.DeleteConfElement(iBaseNode.ID, true);

                        //Goose aus dem TreeView löschen
                        tvSubscriber.Nodes.Remove(tvSubscriber.SelectedNode);

                        //Falls noch Gooses oben;
                        if (tvSubscriber.Nodes.Count > 0)
                        {
                            // After a delete, the last remaining block is selected and the handler
                            // is run so its data replaces the removed block's data.
                            tvSubscriber.SelectedNode = tvSubscriber.Nodes[tvSubscriber.Nodes.Count - 1];
                            tvSubscriber_AfterSelect(tvSubscriber, new TreeViewEventArgs(tvSubscriber.SelectedNode));
                        }
                        else
                        {
                            // The handler reads SelectedNode, which is null once the last node is
                            // gone, so it clears the grid and the fields.
                            tvSubscriber_AfterSelect(tvSubscriber, new TreeViewEventArgs(null));
                        }

                        //Log log Eintrag
                        _uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_INFO, CLanguageModel.GetText("sMsg_GooseBlockDelete"), iBaseNode.Name, "", "");
                        
                    }
                }
            }
        }
        #endregion Subscriber

   }
}
