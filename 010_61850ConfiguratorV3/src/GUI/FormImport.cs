/*
 * Shows the servers found by an SCL import as a checkable tree and, on Ok, loads the chosen
 * servers again and hands the result to the caller or the global project lists. The constructor
 * stores the target and the preview import, and ShowConfiguration must then fill the tree before
 * anything can be picked. AfterCheck keeps the Ok button in step with the checked root nodes.
 * Button_Click reloads through CAsyncLoadSave, replaces _iServerImport with the new import, and
 * CopyNode copies each descendant depth-first into CGlobal.cServerProject or
 * CGlobal.cClientProject.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

using _61850ConfiguratorV3.Engine;
using _61850ConfiguratorV3.GUI.UserInterface;
using _61850ConfiguratorV3.IEC61850;
using _61850ConfiguratorV3.IEC61850.Class;
using _61850ConfiguratorV3.IEC61850.Class.Basic;
using _61850ConfiguratorV3.IEC61850.SCL;
using System.Linq;


namespace _61850ConfiguratorV3.GUI
{
	public partial class FormImport : Form
	{
		/// <summary>
		/// Set by ShowConfiguration and read by AfterCheck, so an import error keeps Ok disabled
		/// whatever the user checks.
		/// </summary>
		private bool _xImportError;
		/// <summary>
		/// Starts as the preview import and is replaced by the reload in Button_Click, so
		/// MessageList and ImportedEdition report the new import after Ok.
		/// </summary>
		private ISCLImport _iServerImport;

		/// <summary>
		/// Server allows exactly one checked server and Client allows several. Any other value
		/// takes the third branch of Button_Click and AfterCheck.
		/// </summary>
		private CGlobal.ENUM_61850_TARGET _eTarget { get; set; }
		public List<uiStatusBox.stcMsgListEntry> MessageList { get { return _iServerImport.MessageList; } }
		/// <summary>
		/// Assigned only on the Ok paths of Button_Click and stays null after Cancel.
		/// </summary>
		internal C61850Project ImportedProject { get; set; }
		public string ImportedEdition { get { return _iServerImport.Edition; } }
		string _sPath = string.Empty;
		internal FormImport(CGlobal.ENUM_61850_TARGET eTarget, ISCLImport iServerImport, string sPath)
		{
			_iServerImport = iServerImport;
			_eTarget = eTarget;
			_sPath = sPath;

			InitializeComponent();

			tvProject.ImageList = CGlobal.ilMainImageList;

			if (eTarget == CGlobal.ENUM_61850_TARGET.Server)
			{
				lblSCLImportHeader.Text = CLanguageModel.GetText("lblSCLImportHeaderServer");
			}
			else
			{
				// For non-server targets the label's own Name is used as the text key.
				lblSCLImportHeader.Text = CLanguageModel.GetText(lblSCLImportHeader.Name);
			}

			btnOk.Text = CLanguageModel.GetText("sMsg_Ok");
			btnCancel.Text = CLanguageModel.GetText("sMsg_Cancel");
			this.Text = CLanguageModel.GetText(this.Name);
		}

		public void ShowConfiguration(bool xImportError)
		{
			// create dummy node!!!!
			TreeNode tnNodeX = new TreeNode();
			tvProject.Nodes.Add(tnNodeX);
			CGlobal.HideCheckBox(tnNodeX);

			tvProject.Nodes.Clear();

			// Top-level elements are those whose parent ID is Guid.Empty.
			List<IBaseElement> cServer =  _iServerImport.ImportedProject .FindAll(x => x.IDParent == Guid.Empty);

			// Mehrere Server einfügen!!!
			int iCountServer = 0;
			foreach (IBaseElement oServer in cServer)
			{
				// Only exact CServer instances of ServerType Default become root nodes, and every
				// other top-level element is left out of the tree.
				if (oServer.GetType() == typeof(CServer) && ((CServer)oServer).ServerType == IEC61850.SCL.ENUM_SERVER_TYPE.Default)
				{
					TreeNode tnServer = tvProject.Nodes.Add(oServer.Text);
					tnServer.Tag = oServer;
					tnServer.ImageIndex = oServer.ImageIndex;
					tnServer.SelectedImageIndex = oServer.ImageIndex;
					// The && short-circuits, so the counter only advances for the Server target.
					// There the first listed server is checked: with three servers the counter
					// reads 0, 1, 2, so only the first passes. For other targets nothing starts
					// checked.
					tnServer.Checked = ((_eTarget == CGlobal.ENUM_61850_TARGET.Server) && (iCountServer++ == 0)); // ersten Server  
					oServer.ReferenceNode = tnServer;

					// Builds the hierarchy below this server from the same flat element list.
					SetTreeNode(_iServerImport.ImportedProject, tnServer, oServer.ID);
				}
			}


			lblEdition.Text = "IEC61850-7-4 " + _iServerImport.Edition;

			_xImportError = xImportError;
			// Checking nodes above raises AfterCheck while _xImportError still holds its earlier
			// value, so this line sets the final state. Only the Server target starts enabled,
			// because one server is already checked.
			btnOk.Enabled = !xImportError && (_eTarget == CGlobal.ENUM_61850_TARGET.Server);

			// Sonst zeigt die Ok Schaltfläche den Fokus
			btnOk.Select();

			Cursor = Cursors.Default;
		}

		/// <summary>
		/// Recursive search of the flat list by parent ID, scanning the whole list once per added
		/// node. Only exact CServer, CLogicalDevice and CLogicalNode types are added, and anything
		/// under a skipped element is never reached. Child checkboxes are hidden, so only root
		/// servers can be checked.
		/// </summary>
		private void SetTreeNode(C61850Project cSCLImportedProject, TreeNode tnParent, Guid guidParent)
		{
			List<IBaseElement> cChildNodes = (from x in cSCLImportedProject where x.IDParent == guidParent select x).ToList();

			foreach (IBaseElement oNode in cChildNodes)
			{
				if ((oNode.GetType() == typeof(CServer)) || (oNode.GetType() == typeof(CLogicalDevice)) || (oNode.GetType() == typeof(CLogicalNode)))
				{
					TreeNode tnNode = new TreeNode();
					tnNode.Text = oNode.Text;
					tnNode.Tag = oNode;
					tnNode.ImageIndex = oNode.ImageIndex;
					tnNode.SelectedImageIndex = oNode.ImageIndex;
					oNode.ReferenceNode = tnNode;
					tnParent.Nodes.Add(tnNode);
					CGlobal.HideCheckBox(tnNode);

					SetTreeNode(cSCLImportedProject, tnNode, oNode.ID);
				}
			}
		}

		/// <summary>
		/// Builds a tooltip from the exact runtime type of the Tag, then recurses into every child,
		/// including children of nodes with no Tag.
		/// </summary>
		private void SetToolTipText(TreeNode tnNode)
		{
			if (tnNode.Tag != null)
			{
				if (tnNode.Tag.GetType() == typeof(CServer))
				{
					tnNode.ToolTipText = CLanguageModel.GetText("sMsg_Name") + ": " + ((CServer)tnNode.Tag).Name + "\n" +
						CLanguageModel.GetText("sMsg_Description") + ": " + ((CServer)tnNode.Tag).Description + "\n" +
						"AccessPoint: " + ((CServer)tnNode.Tag).AccessPointName;
				}
				else if (tnNode.Tag.GetType() == typeof(CLogicalDevice))
				{
					tnNode.ToolTipText = CLanguageModel.GetText("sMsg_Name") + ": " + ((CLogicalDevice)tnNode.Tag).Name + "\n" +
						CLanguageModel.GetText("sMsg_Description") + ": " + ((CLogicalDevice)tnNode.Tag).Description;
				}
				else if (tnNode.Tag.GetType() == typeof(CLogicalNode))
				{
					CLogicalNode cLn = (CLogicalNode)tnNode.Tag;
					tnNode.ToolTipText = CLanguageModel.GetText("sMsg_Name") + ": " + cLn.Name + "\n" +
						CLanguageModel.GetText("sMsg_Description") + ": " + cLn.Description + "\n" +
						"Class: " + cLn.Class;
				}
				else if (tnNode.Tag.GetType() == typeof(CDataObject))
				{
					CDataObject cDo = (CDataObject)tnNode.Tag;
					tnNode.ToolTipText = CLanguageModel.GetText("sMsg_Name") + ": " + cDo.Name + "\n" +
						CLanguageModel.GetText("sMsg_Description") + ": " + cDo.Description + "\n" +
						"CDC: " + cDo.CDC;
				}
				else if (tnNode.Tag.GetType() == typeof(CDataAttribute))
				{
					CDataAttribute cDa = (CDataAttribute)tnNode.Tag;
					tnNode.ToolTipText = CLanguageModel.GetText("sMsg_Name") + ": " + cDa.Name + "\n" +
						CLanguageModel.GetText("sMsg_Description") + ": " + cDa.Description + "\n" +
						"FC: " + cDa.FC;
					// Trigger options are joined with no separator, so Dchg together with Qchg
					// shows as "DchgQchg".
					tnNode.ToolTipText += "\n" + "Type: " + cDa.BasicType + "\n" +
						"Trigger Option: " + (cDa.TriggerOption.Dchg ? "Dchg" : "") + (cDa.TriggerOption.Dupd ? "Dupd" : "") + (cDa.TriggerOption.Qchg ? "Qchg" : "");
					if (!string.IsNullOrEmpty(cDa.StructType))
					{
						tnNode.ToolTipText += "\n" + "Struct Type: " + cDa.StructType;
					}
				}
				else if (tnNode.Tag.GetType() == typeof(CDataSet))
				{
					CDataSet cDS = (CDataSet)tnNode.Tag;
					tnNode.ToolTipText = CLanguageModel.GetText("sMsg_Name") + ": " + cDS.Name + "\n" +
						CLanguageModel.GetText("sMsg_Description") + ": " + cDS.Description + "\n" +
						CLanguageModel.GetText("sMsg_Entries") + ":" + "\n";
				}
				else if (tnNode.Tag.GetType() == typeof(CReport))
				{
					CReport cRp = (CReport)tnNode.Tag;
					tnNode.ToolTipText = CLanguageModel.GetText("sMsg_Name") + ": " + cRp.Name + "\n" + CLanguageModel.GetText("sMsg_Description") + ": " + cRp.Description;
					tnNode.ToolTipText += "\n" + "RptID: " + cRp.ReportID + "\n" +
						"DataSet: " + cRp.DataSet + "\n" +
						CLanguageModel.GetText("sMsg_Buffered") + ": " + (cRp.Buffered ? CLanguageModel.GetText("sMsg_Yes") : CLanguageModel.GetText("sMsg_No"));
				}
				else if (tnNode.Tag.GetType() == typeof(CGoose))
				{
					CGoose cGs = (CGoose)tnNode.Tag;
					tnNode.ToolTipText = CLanguageModel.GetText("sMsg_Name") + ": " + cGs.Name + "\n" +
						CLanguageModel.GetText("sMsg_Description") + ": " + cGs.Description + "\n" +
						"DataSet: " + cGs.DataSet + "\n" +
						"AppID: " + cGs.AppID;
				}
			}

			foreach (TreeNode oChildNode in tnNode.Nodes)
			{
				SetToolTipText(oChildNode);
			}
		}



		/// <summary>
		/// Shared Click handler for both buttons, told apart by sender.
		/// </summary>
		private void Button_Click(object sender, EventArgs e)
		{
			if (sender == btnCancel)
			{
				DialogResult = DialogResult.Cancel;
				this.Close();
			}
			else if (sender == btnOk)
			{
				if (_eTarget == CGlobal.ENUM_61850_TARGET.Server)
				{
					// Only root nodes are checked. The first checked server is reloaded, and the
					// break ends the loop after it.
					foreach (TreeNode tnNode in tvProject.Nodes)
					{
						if (tnNode.Checked && tnNode.Tag.GetType() == typeof(CServer))
						{
							CAsyncLoadSave cLoadSave = new CAsyncLoadSave();
							cLoadSave.LoadSCL_Server(uiStatusBox1, _sPath, this, (CServer)tnNode.Tag);

							_iServerImport = cLoadSave.SCLImportServer;

							Cursor = Cursors.WaitCursor;

							// The server project is replaced outright: the new server first, then
							// all its descendants through CopyNode.
							CGlobal.cServerProject.Clear();

							CGlobal.cServerProject.Add(_iServerImport.ImportedProject.GetServer());
							CopyNode(_iServerImport.ImportedProject.GetServer().ID);

							ImportedProject = _iServerImport.ImportedProject;

							break;
						}
					}
				}
				else if (_eTarget == CGlobal.ENUM_61850_TARGET.Client)
				{
					// Ein Client kann nur max 20 Server verarbeitet!!!
					List<CServer> cServers = new List<CServer>();
					foreach (TreeNode tnNode in tvProject.Nodes)
					{
						if (tnNode.Checked && tnNode.Tag.GetType() == typeof(CServer))
						{
							cServers.Add((CServer)tnNode.Tag);
						}
					}

					// The comparison is strict, so selecting exactly C_MAX_SERVER_CNT servers
					// already shows the error.
					if (cServers.Count < CGlobal.C_MAX_SERVER_CNT)
					{

						CAsyncLoadSave cLoadSave = new CAsyncLoadSave();
						cLoadSave.LoadSCL_Client(uiStatusBox1, _sPath, this, cServers);

						_iServerImport = cLoadSave.SCLImportClient;

						Cursor = Cursors.WaitCursor;

						// Weitere Serverdatensätze anfügen!!!
						CGlobal.cClientProject.AddRange(_iServerImport.ImportedProject.FindAll(x => x is CServer));

						foreach (CServer cServer in _iServerImport.ImportedProject.FindAll(x => x is CServer))
						{
							CopyNode(cServer.ID);
						}

						ImportedProject = _iServerImport.ImportedProject;
					}
					else
					{
						// The return skips setting DialogResult, so the dialog stays open for a
						// new selection.
						MessageBox.Show(CLanguageModel.GetText("sMsg_Check_MaxConnection").Replace("###1", CGlobal.C_MAX_SERVER_CNT.ToString()), CLanguageModel.GetText("sMsg_Error"),
								MessageBoxButtons.OK, MessageBoxIcon.Error);
						return;
					}
				}
				else
				{
					// FormSend!!!
					List<CServer> cServers = new List<CServer>();
					foreach (TreeNode tnNode in tvProject.Nodes)
					{
						if (tnNode.Checked && tnNode.Tag.GetType() == typeof(CServer))
						{
							cServers.Add((CServer)tnNode.Tag);
						}
					}

					CAsyncLoadSave cLoadSave = new CAsyncLoadSave();
					cLoadSave.LoadSCL_Client(uiStatusBox1, _sPath, this, cServers);

					_iServerImport = cLoadSave.SCLImportClient;

					ImportedProject = _iServerImport.ImportedProject;
				}

				// Reached by all three branches unless the client limit returned early.
				DialogResult = DialogResult.OK;
				this.Close();
			}
		}

		/// <summary>
		/// Depth-first preorder copy, so each element is added before its own children. It finds
		/// children by matching IDParent against the given ID.
		/// </summary>
		private void CopyNode(Guid ID)
		{
			List<IBaseElement> cData = _iServerImport.ImportedProject.FindAll(x => x.IDParent == ID);

			foreach (IBaseElement cNode in cData)
			{
				if (_eTarget == CGlobal.ENUM_61850_TARGET.Server)
				{
					CGlobal.cServerProject.Add(cNode);
				}
				else
				{
					// bereits beim Check überprüft !!!!!!! Client erhält LN, LD und die relevanten Properties!!!
					if (cNode.GetType() == typeof(CDataAttribute) ||
						(cNode.GetType() == typeof(CDataObject)) ||
						(cNode.GetType() == typeof(CFunctionConstraint)))
					{
						// ohne Eigenschaft!!!
						cNode.Properties.Clear();
					}

					CGlobal.cClientProject.Add(cNode);
				}

				CopyNode(cNode.ID);
			}
		}

		/// <summary>
		/// Runs before any Ok, so it replays the messages of the preview import into the status
		/// box.
		/// </summary>
		private void FormImport_Load(object sender, EventArgs e)
		{

			foreach (uiStatusBox.stcMsgListEntry oEntry in _iServerImport.MessageList)
			{
				uiStatusBox1.SetNewStatusMsg(oEntry.ID, oEntry.eType, oEntry.oSelectObject, oEntry.sMessage, "", "");
			}
		}

		private void tvProject_AfterCheck(object sender, TreeViewEventArgs e)
		{

			// bei Server immer max. ein Node checked
			if (_eTarget == CGlobal.ENUM_61850_TARGET.Server)
			{
				if (e.Node.Checked)
				{
					foreach (TreeNode tnNode in tvProject.Nodes)
					{
						// Unchecking another node raises AfterCheck again for it, but that nested
						// call changes nothing because its node is unchecked.
						if ((tnNode != e.Node) && (tnNode.Checked))
						{
							tnNode.Checked = false;
						}
					}
				}
			}

			// Erst den OK-Ok-Button freigeben, wenn irgendein Node selektiert ist.
			int iCountChecked = 0;
			// Counts only root nodes, which are the only ones with visible checkboxes.
			foreach (TreeNode tnNode in tvProject.Nodes)
			{
				if (tnNode.Checked)
				{
					iCountChecked++;
				}
			}

			if (_eTarget == CGlobal.ENUM_61850_TARGET.Server)
			{
				// The Server target needs exactly one checked root. Client and the other target
				// need at least one, and none of the three allow Ok after an import error.
				btnOk.Enabled = (iCountChecked == 1) && (!_xImportError);
			}
			else if (_eTarget == CGlobal.ENUM_61850_TARGET.Client)
			{
				btnOk.Enabled = (iCountChecked >= 1) && (!_xImportError);
			}
			else
			{
				btnOk.Enabled = (iCountChecked >= 1) && (!_xImportError);
			}
		}
	}
}
