/*
 * Shows a read-only summary of a selected tree node in seven columns, each a label at y 0 above a
 * text box at y 21; column N starts at x = 2 + 126·(N−1), so column 7 starts at 758.
 * ShowInfosFromNode first blanks every column. It then uses the node type string to cast the node
 * to its class, set labels and tooltips from CXMLPrgDescription keys, and write the node's values
 * into the boxes. For a ClogicalNode it also looks up the name in CXML61850Description and writes
 * the found values back onto the node. ResetLine blanks all columns without showing anything.
 */
using System;
using System.Windows.Forms;

namespace IEC61850Konfigurator.Forms
{
    public partial class uiStatusLine : UserControl
    {
        /// <summary>
        /// Creates the fourteen designer controls and the tooltip, which must exist before
        /// ShowInfosFromNode or ResetLine touches them.
        /// </summary>
        public uiStatusLine()
        {
            InitializeComponent();
        }

        /// <summary>
        /// sNodeType must match the runtime class of tnSelectedNode, because each case casts to
        /// that class and a mismatch throws InvalidCastException. Type strings are compared
        /// exactly, so any other value, null included, falls to default and leaves the line blank.
        /// </summary>
        public void ShowInfosFromNode(String sNodeType, TreeNode tnSelectedNode)
        {


            // Leeren aller Textboxen
            tbxBottomBox1.Text = "";
            tbxBottomBox2.Text = "";
            tbxBottomBox3.Text = "";
            tbxBottomBox4.Text = "";
            tbxBottomBox5.Text = "";
            tbxBottomBox6.Text = "";
            tbxBottomBox7.Text = "";

            // Leeren der Bezeichnungslabels
            lblBottomLablel1.Text = "";
            lblBottomLablel2.Text = "";
            lblBottomLablel3.Text = "";
            lblBottomLablel4.Text = "";
            lblBottomLablel5.Text = "";
            lblBottomLablel6.Text = "";
            lblBottomLablel7.Text = "";

            // The clearing above matters because each case fills only its own columns. Without it,
            // selecting a CServer after a CdataAttribute would keep columns 2 to 7 from the
            // earlier node. Only texts are cleared; tooltips keep what the last SetToolTip call
            // gave them.
            switch (sNodeType)
            {

                // Bei Klick auf CServer-Node
                case "CServer":
                    // Each label takes its text and its tooltip from the same key, so a column's
                    // caption and hint stay paired.
                    lblBottomLablel1.Text = CXMLPrgDescription.GetElementText("AddInfo_Name");
                    ttTooltip.SetToolTip(this.lblBottomLablel1, CXMLPrgDescription.GetElementToolTip("AddInfo_Name"));

                    // CServer-Object aus angeklicktem Node generieren
                    CServer serSelectedNode = (CServer)tnSelectedNode;

                    // Namen schreiben
                    tbxBottomBox1.Text = serSelectedNode.sName;

                    break;

                // Bei Klick auf ClogicalDevice-Node
                case "ClogicalDevice":
                    lblBottomLablel1.Text = CXMLPrgDescription.GetElementText("AddInfo_Name");
                    ttTooltip.SetToolTip(this.lblBottomLablel1, CXMLPrgDescription.GetElementToolTip("AddInfo_Name"));

                    // CLogicalDevice-Object aus angeklicktem Node generieren
                    ClogicalDevice ldSelectedNode = (ClogicalDevice)tnSelectedNode;

                    // Namen schreiben
                    foreach (CiecClassProperty pProp in ldSelectedNode.lProperties)
                    {
                        // The device name is read from the property list. The first property whose
                        // save name is sDeviceName is used, and if none matches, box 1 stays
                        // empty.
                        if (pProp.gtyXMLSave.sName == "sDeviceName")
                        {
                            tbxBottomBox1.Text = pProp.gtyValue.sValue;
                            break;
                        }
                    }

                    break;

                // Bei Klick auf ClogicalNode-Node
                case "ClogicalNode":

                    // Columns 1 to 4 show name, description, group and prefix; columns 5 to 7 stay
                    // blank for logical nodes.
                    lblBottomLablel1.Text = CXMLPrgDescription.GetElementText("AddInfo_Name");
                    ttTooltip.SetToolTip(this.lblBottomLablel1, CXMLPrgDescription.GetElementToolTip("AddInfo_Name"));
                    lblBottomLablel2.Text = CXMLPrgDescription.GetElementText("AddInfo_Description");
                    ttTooltip.SetToolTip(this.lblBottomLablel2, CXMLPrgDescription.GetElementToolTip("AddInfo_Description"));
                    lblBottomLablel3.Text = CXMLPrgDescription.GetElementText("AddInfo_Group");
                    ttTooltip.SetToolTip(this.lblBottomLablel3, CXMLPrgDescription.GetElementToolTip("AddInfo_Group"));
                    lblBottomLablel4.Text = CXMLPrgDescription.GetElementText("AddInfo_Prefix");
                    ttTooltip.SetToolTip(this.lblBottomLablel4, CXMLPrgDescription.GetElementToolTip("AddInfo_Prefix"));


                    // CLogicalNode-Object aus angeklicktem Node generieren
                    ClogicalNode lnSelectedNode = (ClogicalNode)tnSelectedNode;

                    
                  
                    // Without a name nothing can be looked up, so boxes 1 to 3 stay empty; the
                    // prefix below is still shown.
                    if (lnSelectedNode.sName != null)
                    {
                        // Aus XML-Datei das LN herauslesen
                        CXML61850Description.CdesLogicalNode Datei = CXML61850Description.GetLogicalNode(lnSelectedNode.sName);

                        // A found entry overwrites the node's description, group, edition and
                        // norm, so selecting the node also changes the tree node's data. If the
                        // lookup returns null, the node keeps its earlier values and those are
                        // shown.
                        if (Datei != null)
                        {
                            // Langbezeichung zusammenbauen
                            lnSelectedNode.sDescription = Datei.FullName;
                            // Group auslesen
                            lnSelectedNode.sGroup = Datei.Group;
                            // Edition auslesen
                            lnSelectedNode.sEdition = Datei.Edition;
                            // Norm auslesen
                            lnSelectedNode.sNorm = Datei.Norm;
                        }
                        
                        // Namen schreiben
                        tbxBottomBox1.Text = lnSelectedNode.sName;
                        // Sonstige Werte schreiben
                        tbxBottomBox2.Text = lnSelectedNode.sDescription;
                        // Edition and norm are stored on the node above but not displayed in any
                        // column.
                        tbxBottomBox3.Text = lnSelectedNode.sGroup;
                    }
                 
                 
                   // Prefix schreiben
                   if (lnSelectedNode.lProperties != null)
                   {
                       
                        foreach (var proProperty in lnSelectedNode.lProperties)
                        {
                            // The prefix comes from the first property saved as sLNPraefix.
                            // Without a property list or a match, box 4 stays empty.
                            if (proProperty.gtyXMLSave.sName == "sLNPraefix")
                            {
                                tbxBottomBox4.Text = proProperty.gtyValue.sValue;
                                break;
                            }
                        }
                    }

                    break;

                // Bei Klick auf CdataObject-Node
                case "CdataObject":
                    // Data objects use five columns: name, description, option, CDC and instance
                    // number.
                    lblBottomLablel1.Text = CXMLPrgDescription.GetElementText("AddInfo_Name");
                    ttTooltip.SetToolTip(this.lblBottomLablel1, CXMLPrgDescription.GetElementToolTip("AddInfo_Name"));
                    lblBottomLablel2.Text = CXMLPrgDescription.GetElementText("AddInfo_Description");
                    ttTooltip.SetToolTip(this.lblBottomLablel2, CXMLPrgDescription.GetElementToolTip("AddInfo_Description"));
                    lblBottomLablel3.Text = CXMLPrgDescription.GetElementText("AddInfo_Option");
                    ttTooltip.SetToolTip(this.lblBottomLablel3, CXMLPrgDescription.GetElementToolTip("AddInfo_Option"));
                    lblBottomLablel4.Text = CXMLPrgDescription.GetElementText("AddInfo_CDC");
                    ttTooltip.SetToolTip(this.lblBottomLablel4, CXMLPrgDescription.GetElementToolTip("AddInfo_CDC"));
                    lblBottomLablel5.Text = CXMLPrgDescription.GetElementText("AddInfo_InstNr");
                    ttTooltip.SetToolTip(this.lblBottomLablel5, CXMLPrgDescription.GetElementToolTip("AddInfo_InstNr"));

                    // CdataObject-Object aus angeklicktem Node generieren
                    CdataObject doSelectedNode = (CdataObject)tnSelectedNode;

                    // Namen schreiben
                    tbxBottomBox1.Text = doSelectedNode.sName;
                    tbxBottomBox2.Text = doSelectedNode.sDescription;
                    tbxBottomBox3.Text = doSelectedNode.sOption;
                    tbxBottomBox4.Text = doSelectedNode.sCDC;
                    
                    // The instance number is turned into text for the box, so a value of 2 shows
                    // as "2".
                    tbxBottomBox5.Text = Convert.ToString(doSelectedNode.nInstanz);

                    break;

                // Bei Klick auf CdataAttribute-Node
                case "CdataAttribute":
                    // Data attributes fill all seven columns: name, FC, option, type, TrgOpt,
                    // value and writeable.
                    lblBottomLablel1.Text = CXMLPrgDescription.GetElementText("AddInfo_Name");
                    ttTooltip.SetToolTip(this.lblBottomLablel1, CXMLPrgDescription.GetElementToolTip("AddInfo_Name"));
                    lblBottomLablel2.Text = CXMLPrgDescription.GetElementText("AddInfo_FC");
                    ttTooltip.SetToolTip(this.lblBottomLablel2, CXMLPrgDescription.GetElementToolTip("AddInfo_FC"));
                    lblBottomLablel3.Text = CXMLPrgDescription.GetElementText("AddInfo_Option");
                    ttTooltip.SetToolTip(this.lblBottomLablel3, CXMLPrgDescription.GetElementToolTip("AddInfo_Option"));
                    lblBottomLablel4.Text = CXMLPrgDescription.GetElementText("AddInfo_Type");
                    ttTooltip.SetToolTip(this.lblBottomLablel4, CXMLPrgDescription.GetElementToolTip("AddInfo_Type"));
                    lblBottomLablel5.Text = CXMLPrgDescription.GetElementText("AddInfo_TrgOpt");
                    ttTooltip.SetToolTip(this.lblBottomLablel5, CXMLPrgDescription.GetElementToolTip("AddInfo_TrgOpt"));
                    lblBottomLablel6.Text = CXMLPrgDescription.GetElementText("AddInfo_Value");
                    ttTooltip.SetToolTip(this.lblBottomLablel6, CXMLPrgDescription.GetElementToolTip("AddInfo_Value"));
                    lblBottomLablel7.Text = CXMLPrgDescription.GetElementText("AddInfo_Writeable");
                    ttTooltip.SetToolTip(this.lblBottomLablel7, CXMLPrgDescription.GetElementToolTip("AddInfo_Writeable"));

                    // CdataAttribute-Object aus angeklicktem Node generieren
                    CdataAttribute daSelectedNode = (CdataAttribute)tnSelectedNode;

                    // Namen schreiben
                    tbxBottomBox1.Text = daSelectedNode.sName;
                    tbxBottomBox2.Text = daSelectedNode.sFC;
                    tbxBottomBox3.Text = daSelectedNode.sOption;
                    tbxBottomBox4.Text = daSelectedNode.sType;
                    tbxBottomBox5.Text = daSelectedNode.sTrgOpt;
                    tbxBottomBox5.Text = daSelectedNode.sTrgOpt;
                    // Column 7, captioned Writeable, shows sAccess. Column 6 is filled below from
                    // the property list.
                    tbxBottomBox7.Text = daSelectedNode.sAccess;

                    if (daSelectedNode.lProperties != null)
                    {


                        foreach (CiecClassProperty proProperty in daSelectedNode.lProperties)
                        {
                            // The value comes from the first sMonitoringVar property. If the list
                            // is null or has no such entry, column 6 stays empty.
                            if (proProperty.gtyXMLSave.sName == "sMonitoringVar")
                            {
                                tbxBottomBox6.Text = proProperty.gtyValue.sValue;
                                break;
                            }
                        }

                    }


                    break;

                // Any other node type leaves the line as cleared at the start.
                default:
                    
                    break;


            }
        }




        /// <summary>
        /// Loescht alle Felder in der Statuszeile, die als Monitoringbeispiel dient
        /// </summary>
        public void ResetLine()
        {
            // Does the same blanking as the start of ShowInfosFromNode, so the line looks as it
            // does for an unknown node type; tooltips are left unchanged.
            tbxBottomBox1.Text = "";
            tbxBottomBox2.Text = "";
            tbxBottomBox3.Text = "";
            tbxBottomBox4.Text = "";
            tbxBottomBox5.Text = "";
            tbxBottomBox6.Text = "";
            tbxBottomBox7.Text = "";
            lblBottomLablel1.Text = "";
            lblBottomLablel2.Text = "";
            lblBottomLablel3.Text = "";
            lblBottomLablel4.Text = "";
            lblBottomLablel5.Text = "";
            lblBottomLablel6.Text = "";
            lblBottomLablel7.Text = "";
        }


    }
}
