/*
 * Shows queued program messages in a three-column grid under a localized header, and lets a
 * double-click jump to the tree node a message belongs to. The first Load builds the columns and
 * the context menu and starts a 100 ms timer. Each tick drains CGlobal.qlMessageList and inserts
 * every entry as a new top row holding a running number, a type icon and the text. Each row's hash
 * code is stored with the entry's tree node in a CTreeNodeRef, and the double-click handler finds
 * that pair again to select the node in tnTreeviewRef. Clearing resets the numbering, the pairs
 * and the rows together so the three stay in step.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace IEC60870_Konfigurator
{
  public partial class uiStatusLine : UserControl
  {   
    /// <summary>
    /// Set by the first Load so Init runs only once; a second run would attach another Tick handler
    /// and add another Delete menu item.
    /// </summary>
    bool              _xInitDone = false;  
    /// <summary>
    /// Number shown in the first column of the next message; starts at 1 and goes back to 1
    /// whenever the table is cleared.
    /// </summary>
    int                    _nDataGridIx = 1;
    Timer                  _TGUIUpdate = new Timer();
    ContextMenuStrip       _cmsContextMenu = new ContextMenuStrip();
    ToolStripMenuItem      _tsmiDelete = new ToolStripMenuItem();
    Font                   ftCellFont = new Font("Arial", 8, FontStyle.Regular);
    /// <summary>
    /// One entry per grid row, added in the same step as the row, so its Count matches the row
    /// count until both are cleared together.
    /// </summary>
    List<CTreeNodeRef>     _tnNodeList = new List<CTreeNodeRef>();
    /*---------------------------------------------------------------------------------*/
    public TreeView        tnTreeviewRef = new TreeView();
    /*---------------------------------------------------------------------------------*/
    public uiStatusLine()
    {
      InitializeComponent();
    }
    /*---------------------------------------------------------------------------------*/
    /* EVENT-Handler */
    /*---------------------------------------------------------------------------------*/
    private void uiStatusLine_Load(object sender, EventArgs e)
    {
      if (!_xInitDone)
      {
        _xInitDone = true;
        Init();
      }
    }
    /*---------------------------------------------------------------------------------*/
    void Init()
    {
      // The columns must exist before the timer starts, because the tick only inserts rows once
      // the grid has columns.
      CreateDataGridView();

      tsLabel_Meldungen.Text = CGlobal.cLanguageModel.GetElementText("tsLabel_Meldungen");
     
      // This is the Windows Forms timer, so ticks run on the UI thread and may change dgvStatus
      // directly.
      _TGUIUpdate.Enabled = true;
      _TGUIUpdate.Interval = 100;
      _TGUIUpdate.Tick += _TGUIUpdate_Tick;
      _TGUIUpdate.Start();

      _tsmiDelete.Name  = "DeleteToolStripMenuItem";
      _tsmiDelete.Size  = new System.Drawing.Size(152, 22);
      _tsmiDelete.Text  = CGlobal.cLanguageModel.GetElementText("sMsg_Delete");
      _tsmiDelete.Click += DeleteToolStripMenuItem_Click;
      _cmsContextMenu.Items.Add(_tsmiDelete); 
      dgvStatus.ContextMenuStrip = _cmsContextMenu; 
    }
    /*---------------------------------------------------------------------------------*/
    /* 100 ms-Update for the DataGridview  */
    /*---------------------------------------------------------------------------------*/
    void _TGUIUpdate_Tick(Object sender, EventArgs e)
    {
      // Prevents inserting three-value rows into a grid that has no columns yet.
      if (dgvStatus.Columns.Count != 0)
        UpdateDataGridview();
    }
    /*---------------------------------------------------------------------------------*/
    void DeleteToolStripMenuItem_Click(Object sender, EventArgs e)
    {
      // Same reset as ClearTable: numbering restarts at 1 and the row-to-node pairs are dropped
      // along with the rows.
      _nDataGridIx = 1;
      _tnNodeList.Clear();
      dgvStatus.Rows.Clear();
    }
    /*---------------------------------------------------------------------------------*/
    void UpdateDataGridview()
    {
      ComponentResourceManager resourc = new ComponentResourceManager(typeof(uiStatusLine));
      List<object[]>   cMsgList = new List<object[]>();

      // Empties the whole shared queue on each tick, so messages queued between two ticks appear
      // together.
      while (CGlobal.qlMessageList.Count != 0)
      {
        CGlobal.stcMsgListEntry stcMsgEntry = CGlobal.qlMessageList.Dequeue();

        // Row values in column order: running number, icon, message text. The icon stays null for
        // a type other than info, warning or error.
        object[] cMsgItem = new Object[3] { _nDataGridIx, null, null };
        if (stcMsgEntry.eType == CGlobal.ENUM_MSG_TYPE.ENUM_MSG_INFO)
          cMsgItem[1] = (Image)resourc.GetObject("icon_info");
        else if (stcMsgEntry.eType == CGlobal.ENUM_MSG_TYPE.ENUM_MSG_WARNING)
          cMsgItem[1] = (Image)resourc.GetObject("warning");
        else if (stcMsgEntry.eType == CGlobal.ENUM_MSG_TYPE.ENUM_MSG_ERROR)
          cMsgItem[1] = (Image)resourc.GetObject("icon-error");

        cMsgItem[2] = stcMsgEntry.sMessage;     
        cMsgList.Add(cMsgItem);
 
        _nDataGridIx++;
       
        // Inserting at index 0 puts the newest message on top, so after three messages the first
        // column reads 3, 2, 1 from the top down. Because every insert shifts the row indexes,
        // each row is remembered by its hash code rather than by its position.
        dgvStatus.Rows.Insert(0, cMsgItem);
        // Row 0 is the row just inserted; its hash code is what the double-click handler later
        // searches for.
        _tnNodeList.Add(new CTreeNodeRef(dgvStatus.Rows[0].GetHashCode(), stcMsgEntry.tnNode));
      }
    }
    /*----------------------------------------------------------------------------------*/
    private void CreateDataGridView()
    {
      dgvStatus.Rows.Clear();
      dgvStatus.Columns.Clear();
      //Spalte 1
      CreateTextColumn("Column1", "", true, 40, typeof(int));
      //Spalte 2
      CreateIconColumn("Column2", "", null, 30);
      //Spalte 3
      CreateTextColumn("Column3", CGlobal.cLanguageModel.GetElementText("sMsg_Description"), true, 500, typeof(string));
      // Index 2 is the description column just added; Fill lets it take the width left over after
      // the 40 and 30 pixel columns.
      dgvStatus.Columns[2].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
    }
    /*---------------------------------------------------------------------------------*/
    private void CreateButtonColumn(string sColumnName, string sColumnText, int Width)
    {
      DataGridViewButtonColumn cButtonColumn = new DataGridViewButtonColumn();
      cButtonColumn.DataPropertyName = sColumnName;
      cButtonColumn.HeaderText = sColumnText;
      cButtonColumn.UseColumnTextForButtonValue = false;
      cButtonColumn.ValueType = typeof(string);
      cButtonColumn.Name = sColumnName;
      cButtonColumn.DefaultCellStyle.Font = ftCellFont;
      cButtonColumn.SortMode = DataGridViewColumnSortMode.Automatic;
      cButtonColumn.Width = Width;
      dgvStatus.Columns.Add(cButtonColumn);
    }
    /*---------------------------------------------------------------------------------*/
    private void CreateTextColumn(string sColumnName, string sColumnText, bool xReadonly, int Width, Type ColumnType)
    {
      DataGridViewTextBoxColumn cTextColumn = new DataGridViewTextBoxColumn();
      cTextColumn.HeaderText = sColumnText;
      cTextColumn.HeaderCell.Style.Font = ftCellFont;
      cTextColumn.DataPropertyName = sColumnName;
      cTextColumn.DefaultCellStyle.Font = ftCellFont;
      cTextColumn.DefaultCellStyle.Padding = new Padding(6, 4, 6, 4);
      cTextColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
      cTextColumn.Width = Width;
      cTextColumn.ValueType = ColumnType;
      // The read-only flag is kept only in Tag; the grid as a whole is read-only through its
      // designer setting.
      cTextColumn.Tag = xReadonly;
      dgvStatus.Columns.Add(cTextColumn);
    }
    /*---------------------------------------------------------------------------------*/
    private void CreateCheckboxColumn(string sColumnName, string sColumnText, int Width)
    {
      DataGridViewCheckBoxColumn cCheckboxColumn = new DataGridViewCheckBoxColumn();
      cCheckboxColumn.DataPropertyName = sColumnName;
      cCheckboxColumn.HeaderText = sColumnText;
      cCheckboxColumn.ValueType = typeof(string);
      cCheckboxColumn.Name = sColumnName;
      cCheckboxColumn.DefaultCellStyle.Font = ftCellFont;
      cCheckboxColumn.SortMode = DataGridViewColumnSortMode.Automatic;
      cCheckboxColumn.Width = Width;
      dgvStatus.Columns.Add(cCheckboxColumn);
    }
    /*---------------------------------------------------------------------------------*/
    private void CreateComboboxColumn(string sColumnName, string sColumnText, int Width)
    {
      DataGridViewComboBoxColumn cComboboxColumn = new DataGridViewComboBoxColumn();
      cComboboxColumn.DataPropertyName = sColumnName;
      cComboboxColumn.HeaderText = sColumnText; 
      cComboboxColumn.ValueType = typeof(string);
      cComboboxColumn.Name = sColumnName;
      cComboboxColumn.DefaultCellStyle.Font = ftCellFont;
      cComboboxColumn.SortMode = DataGridViewColumnSortMode.Automatic;
      cComboboxColumn.DisplayStyle = DataGridViewComboBoxDisplayStyle.ComboBox;
      cComboboxColumn.Width = Width;
      dgvStatus.Columns.Add(cComboboxColumn);
    }
    /*---------------------------------------------------------------------------------*/
    private void CreateIconColumn(string sColumnName, string sColumnText, Icon icIcon, int Width)
    {
      DataGridViewImageColumn    cIconColumn = new DataGridViewImageColumn();
      // The cells of this column get their images per row in UpdateDataGridview.
      cIconColumn.Name           = sColumnName;
      cIconColumn.HeaderText     = sColumnText;
      cIconColumn.DefaultCellStyle.Font = ftCellFont;
      cIconColumn.SortMode       = DataGridViewColumnSortMode.Automatic;
      cIconColumn.Width = Width;
      dgvStatus.Columns.Add(cIconColumn);
    }   
    /*---------------------------------------------------------------------------------*/
    public void ClearTable()
    {
      // Public counterpart of the context menu Delete; it resets numbering, pairs and rows
      // together.
      _nDataGridIx = 1;
      _tnNodeList.Clear();
      dgvStatus.Rows.Clear();
    }
    /*---------------------------------------------------------------------------------*/
    private void dgvStatus_DoubleClick(object sender, EventArgs e)
    {
      // Checking RowIndex against the pair count keeps to rows that have a pair, since each
      // inserted row adds exactly one.
      if ((dgvStatus.CurrentCell != null) && (dgvStatus.CurrentCell.RowIndex != -1) &&
           dgvStatus.CurrentCell.RowIndex < _tnNodeList.Count)
      {
        // Looks the row up by the hash code stored when it was inserted; if no pair matches, the
        // tree selection is left unchanged.
        int nHash = dgvStatus.Rows[dgvStatus.CurrentCell.RowIndex].GetHashCode();
        CTreeNodeRef cListItem = _tnNodeList.Find(x => x.HashCode == nHash);
        if (cListItem != null)
        {
          // tnTreeviewRef starts as a new TreeView that is not placed on any form, so this
          // selection shows in the visible tree only after a caller assigns that tree to the
          // field.
          tnTreeviewRef.SelectedNode = cListItem.TreeNodeRef;
        }
      }
    }
    /*---------------------------------------------------------------------------------*/
    private class CTreeNodeRef
    {
      /// <summary>
      /// Hash code of the grid row at the moment it was inserted, used as its key.
      /// </summary>
      public int HashCode { get; set; }
      public TreeNode TreeNodeRef { get; set; }
      public CTreeNodeRef(int nHash, TreeNode tnNodeRef)
      { 
        HashCode = nHash;
        TreeNodeRef = tnNodeRef;
      }
    }

  }
}
