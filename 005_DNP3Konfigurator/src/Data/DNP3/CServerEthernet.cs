/*
 * Models one DNP3 outstation Ethernet node in the configuration tree and turns its settings into
 * generated controller code for up to four client connections. The constructor loads the node's
 * property set, wires change events, and ties every AutoDeclare-flagged property to the root
 * element's AutoDeclareAll setting. Generate_Declaration writes one link instance per client
 * through Generate_EthLink, and Generate_ProgrammCode writes the matching calls. Both number
 * instances upward from Index, so Index must be set before either runs, and both read the same
 * ClientConnections value to decide how many clients there are.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DNP3Konfigurator.Data.DNP3.Basic;
using DNP3Konfigurator.GUI;
using DNP3Konfigurator.GUI.Help;

namespace DNP3Konfigurator.Data.DNP3
{
    internal class CServerEthernet : CTreeBase, ICodeInterface
        {
        /// <summary>
        /// Instance number of the first client. Client n uses Index + n - 1 for both
        /// fbDNP3_sEthLink_ and gafbDNP3_AppLink, so Index 5 with four clients gives 5, 6, 7 and 8.
        /// </summary>
        public int Index { get; set; }

        public CServerEthernet()
            {
            //select properties
            CpropertyModel.CobjectDescription cObjectDescription = CpropertyModel.GetMyProperties(GetType());
            Properties = cObjectDescription.Properties;

            

            //define the node properties
            NodeName = cObjectDescription.Description;
            NodeDescription = cObjectDescription.Description;
            ImageIndex = (int)eImageIndex.ServerEthernet;

            

            Cglobal.RegisterEvents(Properties, this);

            //register property change event
            PropertyChangedEvent += Event_PropertyChangedEvent;

            //register DNP_autodeclareAll event
            IBaseConfElement CMaster = Cglobal.DNP3Project.Where(x => x.IDParent == Guid.Empty).FirstOrDefault();
            // The root is the project element whose IDParent is Guid.Empty; if there is none, no
            // AutoDeclareAll link is made and the flagged properties keep their own values.
            if (CMaster != null)
                {
                CProperty cPropertyDNP_AutoDeclare = CMaster.GetPropertyByName("AutoDeclareAll");
                if (cPropertyDNP_AutoDeclare != null)
                    cPropertyDNP_AutoDeclare.PropertyChangedEvent += Event_AutoDeclareChanged;
                // Runs the handler once right away so the flagged properties take the root's
                // current value at construction, not only after its next change.
                Event_AutoDeclareChanged(null, null, cPropertyDNP_AutoDeclare);
                }
            }


        /// <summary>
        /// Dialogs open only when the change has a sender; a call with a null sender opens nothing.
        /// </summary>
        private void Event_PropertyChangedEvent(object sender, EventArgs e, CProperty cRaiseProperty)
            {
            if ((cRaiseProperty.Name == "Unsolicited_Help") && (sender != null))
                {
                FormHelp_Unsolicited fhFormHelpUnsolicited = new FormHelp_Unsolicited();
                fhFormHelpUnsolicited.ShowDialog();
                }
            else
                if ((cRaiseProperty.ComponentType == typeof (Button)) && (sender != null))
                    {
                    // The four TLS buttons share one dialog, which lists only the properties whose
                    // Position.Frame names the pressed button and uses the button's description as
                    // its title.
                    if ((cRaiseProperty.Name == "Client1_TLS_Dlg") || (cRaiseProperty.Name == "Client2_TLS_Dlg")
                        || (cRaiseProperty.Name == "Client3_TLS_Dlg") || (cRaiseProperty.Name == "Client4_TLS_Dlg"))
                        {
                        FormAdditionalParameter fExportParaSelect = new FormAdditionalParameter();
                        fExportParaSelect.SetSize(new Size(fExportParaSelect.ClientSize.Width, 400));

                        fExportParaSelect.ShowDialog (Properties.FindAll(x => x.Position.Frame == cRaiseProperty.Name), cRaiseProperty.Description.Text);
                        }
                    }
            }



        /// <summary>
        /// Copies the raised property's value, here the root's AutoDeclareAll, into every property
        /// of this node whose Value.AutoDeclare flag is set; unflagged properties are left
        /// unchanged.
        /// </summary>
        private void Event_AutoDeclareChanged(object sender, EventArgs e, CProperty cRaiseProperty)
            {
            var myList = Properties.FindAll(x => x.Value.AutoDeclare);
            foreach (var item in myList)
                {
                item.Value.Value = cRaiseProperty.Value.Value;
                }
            }

        public void Generate_Declaration(StreamWriter swCodeWriter)
            {
            Cglobal.GetHexString(GetPropertyValueByName("SourceAdr"));
            var sNumOfConnections = GetPropertyValueByName("ClientConnections");

            // ClientConnections counts clients beyond the first: "0" writes one link and "3"
            // writes four, and any other string writes nothing. With Index 5 and "2", the three
            // lines declare fbDNP3_sEthLink_5, _6 and _7 for clients 1 to 3.
            if (sNumOfConnections == "0")
                {
                swCodeWriter.WriteLine(Generate_EthLink(1, Index));
                }

            if (sNumOfConnections == "1")
                {
                swCodeWriter.WriteLine(Generate_EthLink(1, Index));
                swCodeWriter.WriteLine(Generate_EthLink(2, 1 + Index));
                }

            if (sNumOfConnections == "2")
                {
                swCodeWriter.WriteLine(Generate_EthLink(1, Index));
                swCodeWriter.WriteLine(Generate_EthLink(2, 1 + Index));
                swCodeWriter.WriteLine(Generate_EthLink(3, 2 + Index));
                }

            if (sNumOfConnections == "3")
                {
                swCodeWriter.WriteLine(Generate_EthLink(1, Index));
                swCodeWriter.WriteLine(Generate_EthLink(2, 1 + Index));
                swCodeWriter.WriteLine(Generate_EthLink(3, 2 + Index));
                swCodeWriter.WriteLine(Generate_EthLink(4, 3 + Index));
                }
            }

        public void Generate_ProgrammCode(StreamWriter swCodeWriter)
            {
            
            // Loops ClientConnections + 1 times to match the instances declared in
            // Generate_Declaration. Convert.ToInt32 throws FormatException on a non-numeric value.
            int iNumConnections = Convert.ToInt32(GetPropertyValueByName("ClientConnections"));
            for (int i = 0; i < iNumConnections + 1; i++)
                {
                swCodeWriter.WriteLine("gafbDNP3_AppLink[" + (i + Index) + "]();");
                // The call is written even when Client<n>_EtherLinkOk is empty; only the xLinkOk
                // binding is left blank.
                if (GetPropertyValueByName("Client" + (i + 1) + "_EtherLinkOk") != "") // declared bool set variable
                    swCodeWriter.WriteLine("fbDNP3_sEthLink_" + (i + Index) + "(fbAppLink := gafbDNP3_AppLink[" + (i + Index) + "], xLinkOk => " +
                                           GetPropertyValueByName("Client" + (i + 1) + "_EtherLinkOk") +
                                           ");");
                else // non declared or no value set
                    swCodeWriter.WriteLine("fbDNP3_sEthLink_" + (i + Index) + "(fbAppLink := gafbDNP3_AppLink[" + (i + Index) + "], xLinkOk =>  );");
                // A blank line separates each client's pair of calls.
                swCodeWriter.WriteLine("");
                }
            }

        /// <summary>
        /// Builds the declaration text of one link instance for client iClientIx (1 to 4) under
        /// instance number iIndex. The text spans three lines joined with \r\n, and the caller's
        /// WriteLine ends the last one.
        /// </summary>
        private string Generate_EthLink(int iClientIx, int iIndex)
            {
            string sTmpOutput;

            // The slave link address comes from SourceAdr and is the same for every client of this
            // server.
            string sSourceAdr = Cglobal.GetHexString(GetPropertyValueByName("SourceAdr"));
            sTmpOutput = "";
            string sKeepAliveLinkTest=string.Empty;  
            // Protocol "1" takes the link timer from Client<n>_UDPLinkTest, and any other protocol
            // takes it from Client<n>_KeepAlive; the chosen value is written as wLinkTimer.
            if(GetPropertyValueByName("Client"+iClientIx+"_NetworkProtocol") == "1") //UDP Link
                {
                sKeepAliveLinkTest = GetPropertyValueByName("Client" + iClientIx + "_UDPLinkTest");
                }
                else
                    {
                    sKeepAliveLinkTest = GetPropertyValueByName("Client" + iClientIx + "_KeepAlive");
                    }

            sTmpOutput += "\tfbDNP3_sEthLink_" + iIndex + "                : fbDNP3_OutSt_EtherLink :=(tyLinkPara := (wMaLinkAdr := 16#" +
                          Cglobal.GetHexString(GetPropertyValueByName("Client" + iClientIx + "_MasterAdr")) + ", wSlLinkAdr := 16#" +
                          sSourceAdr + "),\r\n";
            sTmpOutput += "\t\t\t\t\t\t\t\t\t\ttyConnector := (bySockTyp := " +
                          GetPropertyValueByName("Client" + iClientIx + "_NetworkProtocol") + ", byBindAt := " +
                          GetPropertyValueByName("Client" + iClientIx + "_NetworkPortBinding");

            //no tls method if network protocol is not tls
            if (GetPropertyValueByName("Client" + iClientIx + "_NetworkProtocol") == "3" && this.Properties.Exists(x => x.Name == "TLSVersion" && x.Position.Frame=="Client"+iClientIx+"_TLS_Dlg"))
                {
                // eSslTlsMethod is added only when a TLSVersion property exists in this client's
                // TLS dialog frame, and that property's raw value is written.
                sTmpOutput += ", eSslTlsMethod := " + this.Properties.Find(x => x.Name == "TLSVersion" && x.Position.Frame == "Client" + iClientIx + "_TLS_Dlg").Value.Value;
                }

            // Each check flag becomes TRUE only when its value is "1" and FALSE otherwise, because
            // bool.ToString() gives True or False and ToUpper capitalises it.
            sTmpOutput += ", wPort := " + GetPropertyValueByName("Client" + iClientIx + "_NetworkPort") + ", wLinkTimer := " + sKeepAliveLinkTest + ", xMasterAdrCheck := " + (GetPropertyValueByName("Client" + iClientIx + "_MasterAdr_Validate").ToLower() == "1").ToString().ToUpper() + ", xIpAdrCheck := " + (GetPropertyValueByName("Client" + iClientIx + "IP_Validate").ToLower() == "1").ToString().ToUpper() + ",\r\n";
            // Exactly three quoted IP strings are written, even when some are empty. The two
            // closing brackets end tyConnector and the instance initialiser.
            sTmpOutput += "\t\t\t\t\t\t\t\t\t\tasIpAdr := '" + GetPropertyValueByName("Client" + iClientIx + "_1_IP") + "', '" + GetPropertyValueByName("Client" + iClientIx + "_2_IP") + "', '" + GetPropertyValueByName("Client" + iClientIx + "_3_IP") + "'));";
            return sTmpOutput;
            }
        }
}
