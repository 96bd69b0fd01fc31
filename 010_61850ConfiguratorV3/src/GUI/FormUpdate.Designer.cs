namespace _61850ConfiguratorV3.GUI
{
  partial class FormUpdate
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

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormUpdate));
      this.plTop = new System.Windows.Forms.Panel();
      this.lblUpdate_CompareProject = new System.Windows.Forms.Label();
      this.btnUpdate_SCLImport = new System.Windows.Forms.Button();
      this.btnUpdate_Browse = new System.Windows.Forms.Button();
      this.plBottom = new System.Windows.Forms.Panel();
      this.btnOk = new System.Windows.Forms.Button();
      this.btnCancel = new System.Windows.Forms.Button();
      this.pfFill = new System.Windows.Forms.Panel();
      this.plFill = new System.Windows.Forms.Panel();
      this.tvProject = new System.Windows.Forms.TreeView();
      this.lblUpdate_Projekt = new System.Windows.Forms.Label();
      this.panelRight = new System.Windows.Forms.Panel();
      this.plTop1 = new System.Windows.Forms.Panel();
      this.btnUpdate_ShowRemoved = new System.Windows.Forms.Button();
      this.btnUpdate_ShowAdded = new System.Windows.Forms.Button();
      this.lblUpdate_ObjectRemove = new System.Windows.Forms.Label();
      this.lblUpdate_ObjectAdd = new System.Windows.Forms.Label();
      this.lblUpdate_ObjectChanged = new System.Windows.Forms.Label();
      this.lblUpdate_Red = new System.Windows.Forms.Label();
      this.lblUpdate_Green = new System.Windows.Forms.Label();
      this.lblUpdate_Black = new System.Windows.Forms.Label();
      this.splitterBottom = new System.Windows.Forms.Splitter();
      this.uiStatusBox = new _61850ConfiguratorV3.GUI.UserInterface.uiStatusBox();
      this.btnUpdate_ShowChanged = new System.Windows.Forms.Button();
      this.lblUpdate_ObjectChange = new System.Windows.Forms.Label();
      this.lblUpdate_Blue = new System.Windows.Forms.Label();
      this.plTop.SuspendLayout();
      this.plBottom.SuspendLayout();
      this.pfFill.SuspendLayout();
      this.plFill.SuspendLayout();
      this.panelRight.SuspendLayout();
      this.SuspendLayout();
      // 
      // plTop
      // 
      this.plTop.Controls.Add(this.lblUpdate_CompareProject);
      this.plTop.Controls.Add(this.btnUpdate_SCLImport);
      this.plTop.Controls.Add(this.btnUpdate_Browse);
      this.plTop.Dock = System.Windows.Forms.DockStyle.Top;
      this.plTop.Location = new System.Drawing.Point(0, 0);
      this.plTop.Name = "plTop";
      this.plTop.Size = new System.Drawing.Size(522, 36);
      this.plTop.TabIndex = 7;
      // 
      // lblUpdate_CompareProject
      // 
      this.lblUpdate_CompareProject.Location = new System.Drawing.Point(12, 7);
      this.lblUpdate_CompareProject.Name = "lblUpdate_CompareProject";
      this.lblUpdate_CompareProject.Size = new System.Drawing.Size(116, 23);
      this.lblUpdate_CompareProject.TabIndex = 10;
      this.lblUpdate_CompareProject.Text = "#Vergleichsprojekt:";
      this.lblUpdate_CompareProject.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // btnUpdate_SCLImport
      // 
      this.btnUpdate_SCLImport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.btnUpdate_SCLImport.Location = new System.Drawing.Point(430, 7);
      this.btnUpdate_SCLImport.Name = "btnUpdate_SCLImport";
      this.btnUpdate_SCLImport.Size = new System.Drawing.Size(89, 23);
      this.btnUpdate_SCLImport.TabIndex = 8;
      this.btnUpdate_SCLImport.Text = "#SCL Import";
      this.btnUpdate_SCLImport.UseVisualStyleBackColor = true;
      this.btnUpdate_SCLImport.Click += new System.EventHandler(this.Button_Click);
      // 
      // btnUpdate_Browse
      // 
      this.btnUpdate_Browse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.btnUpdate_Browse.Location = new System.Drawing.Point(335, 7);
      this.btnUpdate_Browse.Name = "btnUpdate_Browse";
      this.btnUpdate_Browse.Size = new System.Drawing.Size(89, 23);
      this.btnUpdate_Browse.TabIndex = 9;
      this.btnUpdate_Browse.Text = "#Browsen";
      this.btnUpdate_Browse.UseVisualStyleBackColor = true;
      this.btnUpdate_Browse.Click += new System.EventHandler(this.Button_Click);
      // 
      // plBottom
      // 
      this.plBottom.Controls.Add(this.btnOk);
      this.plBottom.Controls.Add(this.btnCancel);
      this.plBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.plBottom.Location = new System.Drawing.Point(0, 600);
      this.plBottom.Name = "plBottom";
      this.plBottom.Size = new System.Drawing.Size(522, 37);
      this.plBottom.TabIndex = 8;
      // 
      // btnOk
      // 
      this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnOk.Location = new System.Drawing.Point(363, 6);
      this.btnOk.Name = "btnOk";
      this.btnOk.Size = new System.Drawing.Size(75, 23);
      this.btnOk.TabIndex = 2;
      this.btnOk.Text = "#Ok";
      this.btnOk.UseVisualStyleBackColor = true;
      this.btnOk.Click += new System.EventHandler(this.Button_Click);
      // 
      // btnCancel
      // 
      this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnCancel.Location = new System.Drawing.Point(444, 6);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new System.Drawing.Size(75, 23);
      this.btnCancel.TabIndex = 1;
      this.btnCancel.Text = "#Abbrechen";
      this.btnCancel.UseVisualStyleBackColor = true;
      this.btnCancel.Click += new System.EventHandler(this.Button_Click);
      // 
      // pfFill
      // 
      this.pfFill.Controls.Add(this.plFill);
      this.pfFill.Controls.Add(this.panelRight);
      this.pfFill.Dock = System.Windows.Forms.DockStyle.Fill;
      this.pfFill.Location = new System.Drawing.Point(0, 36);
      this.pfFill.Name = "pfFill";
      this.pfFill.Size = new System.Drawing.Size(522, 414);
      this.pfFill.TabIndex = 10;
      // 
      // plFill
      // 
      this.plFill.Controls.Add(this.tvProject);
      this.plFill.Controls.Add(this.lblUpdate_Projekt);
      this.plFill.Dock = System.Windows.Forms.DockStyle.Fill;
      this.plFill.Location = new System.Drawing.Point(0, 0);
      this.plFill.Name = "plFill";
      this.plFill.Size = new System.Drawing.Size(522, 313);
      this.plFill.TabIndex = 4;
      // 
      // tvProject
      // 
      this.tvProject.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tvProject.Location = new System.Drawing.Point(0, 18);
      this.tvProject.Name = "tvProject";
      this.tvProject.Size = new System.Drawing.Size(522, 295);
      this.tvProject.TabIndex = 1;
      // 
      // lblUpdate_Projekt
      // 
      this.lblUpdate_Projekt.BackColor = System.Drawing.Color.Silver;
      this.lblUpdate_Projekt.Dock = System.Windows.Forms.DockStyle.Top;
      this.lblUpdate_Projekt.Location = new System.Drawing.Point(0, 0);
      this.lblUpdate_Projekt.Name = "lblUpdate_Projekt";
      this.lblUpdate_Projekt.Size = new System.Drawing.Size(522, 18);
      this.lblUpdate_Projekt.TabIndex = 3;
      this.lblUpdate_Projekt.Text = "#Aktuelles Projekt";
      this.lblUpdate_Projekt.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // panelRight
      // 
      this.panelRight.Controls.Add(this.btnUpdate_ShowChanged);
      this.panelRight.Controls.Add(this.lblUpdate_ObjectChange);
      this.panelRight.Controls.Add(this.lblUpdate_Blue);
      this.panelRight.Controls.Add(this.plTop1);
      this.panelRight.Controls.Add(this.btnUpdate_ShowRemoved);
      this.panelRight.Controls.Add(this.btnUpdate_ShowAdded);
      this.panelRight.Controls.Add(this.lblUpdate_ObjectRemove);
      this.panelRight.Controls.Add(this.lblUpdate_ObjectAdd);
      this.panelRight.Controls.Add(this.lblUpdate_ObjectChanged);
      this.panelRight.Controls.Add(this.lblUpdate_Red);
      this.panelRight.Controls.Add(this.lblUpdate_Green);
      this.panelRight.Controls.Add(this.lblUpdate_Black);
      this.panelRight.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.panelRight.Location = new System.Drawing.Point(0, 313);
      this.panelRight.Name = "panelRight";
      this.panelRight.Size = new System.Drawing.Size(522, 101);
      this.panelRight.TabIndex = 6;
      // 
      // plTop1
      // 
      this.plTop1.BackColor = System.Drawing.Color.Silver;
      this.plTop1.Dock = System.Windows.Forms.DockStyle.Top;
      this.plTop1.Location = new System.Drawing.Point(0, 0);
      this.plTop1.Name = "plTop1";
      this.plTop1.Size = new System.Drawing.Size(522, 3);
      this.plTop1.TabIndex = 13;
      // 
      // btnUpdate_ShowRemoved
      // 
      this.btnUpdate_ShowRemoved.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.btnUpdate_ShowRemoved.Location = new System.Drawing.Point(421, 47);
      this.btnUpdate_ShowRemoved.Name = "btnUpdate_ShowRemoved";
      this.btnUpdate_ShowRemoved.Size = new System.Drawing.Size(89, 23);
      this.btnUpdate_ShowRemoved.TabIndex = 12;
      this.btnUpdate_ShowRemoved.Text = "#Anzeigen";
      this.btnUpdate_ShowRemoved.UseVisualStyleBackColor = true;
      this.btnUpdate_ShowRemoved.Click += new System.EventHandler(this.Button_Click);
      // 
      // btnUpdate_ShowAdded
      // 
      this.btnUpdate_ShowAdded.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.btnUpdate_ShowAdded.Location = new System.Drawing.Point(421, 24);
      this.btnUpdate_ShowAdded.Name = "btnUpdate_ShowAdded";
      this.btnUpdate_ShowAdded.Size = new System.Drawing.Size(89, 23);
      this.btnUpdate_ShowAdded.TabIndex = 11;
      this.btnUpdate_ShowAdded.Text = "#Anzeigen";
      this.btnUpdate_ShowAdded.UseVisualStyleBackColor = true;
      this.btnUpdate_ShowAdded.Click += new System.EventHandler(this.Button_Click);
      // 
      // lblUpdate_ObjectRemove
      // 
      this.lblUpdate_ObjectRemove.Location = new System.Drawing.Point(83, 50);
      this.lblUpdate_ObjectRemove.Name = "lblUpdate_ObjectRemove";
      this.lblUpdate_ObjectRemove.Size = new System.Drawing.Size(301, 17);
      this.lblUpdate_ObjectRemove.TabIndex = 10;
      this.lblUpdate_ObjectRemove.Text = "#Objekt wurde gelöscht";
      this.lblUpdate_ObjectRemove.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // lblUpdate_ObjectAdd
      // 
      this.lblUpdate_ObjectAdd.Location = new System.Drawing.Point(83, 28);
      this.lblUpdate_ObjectAdd.Name = "lblUpdate_ObjectAdd";
      this.lblUpdate_ObjectAdd.Size = new System.Drawing.Size(301, 17);
      this.lblUpdate_ObjectAdd.TabIndex = 9;
      this.lblUpdate_ObjectAdd.Text = "#Objekt wurde hinzugefügt";
      this.lblUpdate_ObjectAdd.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // lblUpdate_ObjectChanged
      // 
      this.lblUpdate_ObjectChanged.Location = new System.Drawing.Point(83, 7);
      this.lblUpdate_ObjectChanged.Name = "lblUpdate_ObjectChanged";
      this.lblUpdate_ObjectChanged.Size = new System.Drawing.Size(301, 17);
      this.lblUpdate_ObjectChanged.TabIndex = 8;
      this.lblUpdate_ObjectChanged.Text = "#Objekt hat sich nicht geändert";
      this.lblUpdate_ObjectChanged.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // lblUpdate_Red
      // 
      this.lblUpdate_Red.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblUpdate_Red.ForeColor = System.Drawing.Color.Red;
      this.lblUpdate_Red.Location = new System.Drawing.Point(6, 50);
      this.lblUpdate_Red.Name = "lblUpdate_Red";
      this.lblUpdate_Red.Size = new System.Drawing.Size(81, 17);
      this.lblUpdate_Red.TabIndex = 7;
      this.lblUpdate_Red.Text = "#Rot";
      this.lblUpdate_Red.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // lblUpdate_Green
      // 
      this.lblUpdate_Green.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblUpdate_Green.ForeColor = System.Drawing.Color.ForestGreen;
      this.lblUpdate_Green.Location = new System.Drawing.Point(6, 28);
      this.lblUpdate_Green.Name = "lblUpdate_Green";
      this.lblUpdate_Green.Size = new System.Drawing.Size(81, 17);
      this.lblUpdate_Green.TabIndex = 6;
      this.lblUpdate_Green.Text = "#Grün";
      this.lblUpdate_Green.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // lblUpdate_Black
      // 
      this.lblUpdate_Black.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblUpdate_Black.Location = new System.Drawing.Point(6, 7);
      this.lblUpdate_Black.Name = "lblUpdate_Black";
      this.lblUpdate_Black.Size = new System.Drawing.Size(81, 17);
      this.lblUpdate_Black.TabIndex = 5;
      this.lblUpdate_Black.Text = "#Schwarz";
      this.lblUpdate_Black.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // splitterBottom
      // 
      this.splitterBottom.BackColor = System.Drawing.Color.Silver;
      this.splitterBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.splitterBottom.Location = new System.Drawing.Point(0, 450);
      this.splitterBottom.MinExtra = 200;
      this.splitterBottom.MinSize = 100;
      this.splitterBottom.Name = "splitterBottom";
      this.splitterBottom.Size = new System.Drawing.Size(522, 10);
      this.splitterBottom.TabIndex = 11;
      this.splitterBottom.TabStop = false;
      // 
      // uiStatusBox
      // 
      this.uiStatusBox.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.uiStatusBox.Location = new System.Drawing.Point(0, 460);
      this.uiStatusBox.Name = "uiStatusBox";
      this.uiStatusBox.Size = new System.Drawing.Size(522, 140);
      this.uiStatusBox.TabIndex = 9;
      // 
      // btnUpdate_ShowChanged
      // 
      this.btnUpdate_ShowChanged.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.btnUpdate_ShowChanged.Location = new System.Drawing.Point(421, 70);
      this.btnUpdate_ShowChanged.Name = "btnUpdate_ShowChanged";
      this.btnUpdate_ShowChanged.Size = new System.Drawing.Size(89, 23);
      this.btnUpdate_ShowChanged.TabIndex = 16;
      this.btnUpdate_ShowChanged.Text = "#Anzeigen";
      this.btnUpdate_ShowChanged.UseVisualStyleBackColor = true;
      this.btnUpdate_ShowChanged.Click += new System.EventHandler(this.Button_Click);
      // 
      // lblUpdate_ObjectChange
      // 
      this.lblUpdate_ObjectChange.Location = new System.Drawing.Point(83, 73);
      this.lblUpdate_ObjectChange.Name = "lblUpdate_ObjectChange";
      this.lblUpdate_ObjectChange.Size = new System.Drawing.Size(301, 17);
      this.lblUpdate_ObjectChange.TabIndex = 15;
      this.lblUpdate_ObjectChange.Text = "#Objekt wurde gelöscht";
      this.lblUpdate_ObjectChange.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // lblUpdate_Blue
      // 
      this.lblUpdate_Blue.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblUpdate_Blue.ForeColor = System.Drawing.Color.DodgerBlue;
      this.lblUpdate_Blue.Location = new System.Drawing.Point(6, 73);
      this.lblUpdate_Blue.Name = "lblUpdate_Blue";
      this.lblUpdate_Blue.Size = new System.Drawing.Size(81, 17);
      this.lblUpdate_Blue.TabIndex = 14;
      this.lblUpdate_Blue.Text = "#Blau";
      this.lblUpdate_Blue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // FormUpdate
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(522, 637);
      this.Controls.Add(this.pfFill);
      this.Controls.Add(this.splitterBottom);
      this.Controls.Add(this.uiStatusBox);
      this.Controls.Add(this.plBottom);
      this.Controls.Add(this.plTop);
      this.Font = new System.Drawing.Font("Tahoma", 8.25F);
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.MinimumSize = new System.Drawing.Size(458, 625);
      this.Name = "FormUpdate";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "#Update";
      this.Load += new System.EventHandler(this.FormUpdate_Load);
      this.plTop.ResumeLayout(false);
      this.plBottom.ResumeLayout(false);
      this.pfFill.ResumeLayout(false);
      this.plFill.ResumeLayout(false);
      this.panelRight.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    private System.Windows.Forms.Panel plTop;
    private System.Windows.Forms.Button btnUpdate_Browse;
    private System.Windows.Forms.Panel plBottom;
    private System.Windows.Forms.Button btnOk;
    private System.Windows.Forms.Button btnCancel;
    internal _61850ConfiguratorV3.GUI.UserInterface.uiStatusBox uiStatusBox;
    private System.Windows.Forms.Panel pfFill;
    private System.Windows.Forms.Button btnUpdate_SCLImport;
    private System.Windows.Forms.Splitter splitterBottom;
    private System.Windows.Forms.Panel panelRight;
    private System.Windows.Forms.Panel plFill;
    private System.Windows.Forms.TreeView tvProject;
    private System.Windows.Forms.Label lblUpdate_Projekt;
    private System.Windows.Forms.Label lblUpdate_CompareProject;
    private System.Windows.Forms.Label lblUpdate_ObjectRemove;
    private System.Windows.Forms.Label lblUpdate_ObjectAdd;
    private System.Windows.Forms.Label lblUpdate_ObjectChanged;
    private System.Windows.Forms.Label lblUpdate_Red;
    private System.Windows.Forms.Label lblUpdate_Green;
    private System.Windows.Forms.Label lblUpdate_Black;
    private System.Windows.Forms.Button btnUpdate_ShowRemoved;
    private System.Windows.Forms.Button btnUpdate_ShowAdded;
    private System.Windows.Forms.Panel plTop1;
    private System.Windows.Forms.Button btnUpdate_ShowChanged;
    private System.Windows.Forms.Label lblUpdate_ObjectChange;
    private System.Windows.Forms.Label lblUpdate_Blue;
  }
}
