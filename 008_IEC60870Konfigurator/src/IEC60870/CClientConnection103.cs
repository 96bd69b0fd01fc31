using System;
using System.Windows.Forms;
using System.IO;

namespace IEC60870_Konfigurator.IEC60870
{
    #region CClientConnection103

    /// <summary>
    /// Class for the client connection.
    /// To each field unit we have a ClientConnection in the IEC60870 device.
    /// this class presents it the Master part for each client set are used.
    /// 
    /// It's a specialization of CTreeBase. all nessessary methods will see 
    /// in the CTreeBase Description, they are not self-explaining 
    /// </summary>
    internal class CClientConnection103 : CTreeBase
    {

        #region constants

        private const string C_TAB = "\t";

        #endregion // constants


        #region member

        private ITreeNode _iOwner;

        #endregion // member


        #region construction

        /// <summary>
        /// Constructor - inits the node Items of TreeView - you  has no data
        /// </summary>
        public CClientConnection103() : base()
        {
            Text = "ClientConnection103";
            sNodeName = "ClientConnection103";
        }

        /// <summary>
        /// Constructor - inits the node Items of TreeView 
        /// - sName = the connectionname for this connection
        /// </summary>
        public CClientConnection103(string sName, object oOwner) : base()
        {
            Properties = CGlobal.cPropertyModel.GetMyProperties(this.GetType().Name, sName);

            // The owner is cast without a type check; a non-ITreeNode owner throws here.
            _iOwner = (ITreeNode)oOwner;

            SetNameWithLink();

            sNodeName = sName;
            ImageIndex = 1;

            // The choice properties switch their timeout fields visible or hidden, and are checked
            // once now so the start state matches the stored value.
            CProperty cChioce = Properties.Find(x => x.gtyXMLSave.sName == "tC_IC_Chioce");
            if (cChioce != null)
            {
                cChioce.PropertyChangedEvent += new CProperty.SenderHandler(this.Event_PropertyChanged);
                CheckPropertyForInvisible(cChioce);
            }

            cChioce = Properties.Find(x => x.gtyXMLSave.sName == "tC_CS_Chioce");
            if (cChioce != null)
            {
                cChioce.PropertyChangedEvent += new CProperty.SenderHandler(this.Event_PropertyChanged);
                CheckPropertyForInvisible(cChioce);
            }

            // register me for evens for new link
            if (oOwner != null)
            {
                ITreeNode cMyOwner = (ITreeNode)oOwner;

                CProperty cPropertyLink = Properties.Find(x => x.gtyXMLSave.sName == "LinkAdr");
                if (cPropertyLink != null)
                {
                    cPropertyLink.PropertyChangedEvent += new CProperty.SenderHandler(this.Event_Link_Changed);
                }

                cPropertyLink = Properties.Find(x => x.gtyXMLSave.sName == "ASDUAdr");
                if (cPropertyLink != null)
                {
                    cPropertyLink.PropertyChangedEvent += new CProperty.SenderHandler(this.Event_Link_Changed);
                }
            }
        }


        /// <summary>
        /// method for recognizing that the connection link was changed
        /// </summary>
        /// <param name="sender">the sender</param>
        /// <param name="e">data</param>
        /// <param name="cRaiseProperty">the rase property</param>
        private void Event_Link_Changed(Object sender, EventArgs e, CProperty cRaiseProperty)
        {
            SetNameWithLink();
        }


        /// <summary>
        /// write the Client Name with Link and ASDU Address
        /// </summary>
        private void SetNameWithLink()
        {
            // set the new Text - with new Link
            CProperty cPropertyLink = Properties.Find(x => x.gtyXMLSave.sName == "LinkAdr");
            if (cPropertyLink != null)
            {
                // The node text shows both addresses as decimal padded to three digits, e.g.
                // LinkAdr "16#0A" gives "ClientConnection103 L(010)".
                Text = "ClientConnection103 L(" + GetNumString(CheckHexValue(cPropertyLink.gtyValue.sValue)) + ")";
            }

            CProperty cPropertyLink2 = Properties.Find(x => x.gtyXMLSave.sName == "ASDUAdr");
            if (cPropertyLink2 != null)
            {
                Text = Text + " A(" + GetNumString(CheckHexValue(cPropertyLink2.gtyValue.sValue)) + ")";
            }
        }


        /// <summary>
        /// pads a number string with leading zeros to three digits
        /// </summary>
        /// <param name="sVal">the value as string</param>
        /// <returns>the number 0 0 xxx</returns>
        private string GetNumString(string sVal)
        {
            string s = "";
            // Strings of three or more characters are returned unchanged, and an empty string
            // stays empty.
            if (sVal.Length == 1)
            {
                s = "00" + sVal;
            }
            else if (sVal.Length == 2)
            {
                s = "0" + sVal;
            }
            else
            {
                s = sVal;
            }

            return s;
        }

        /// <summary>
        /// helper function to convert sValue into a int value
        /// so that we can print it as readable string
        /// </summary>
        /// <param name="sValue">the value in elrevia format</param>
        /// <returns>the value in 10 jumps to display it better</returns>
        private string CheckHexValue(string sValue)
        {
            // on error return "0"
            try
            {
                // may by there is hex inside
                if (sValue.Length > 3)
                {
                    if (sValue.Substring(0, 3) == "16#")
                    {
                        sValue = sValue.Substring(3, (sValue.Length - 3));
                        sValue = System.Convert.ToInt64(sValue, 16).ToString();
                    }
                }
            }
            catch (Exception)
            {
                // A hex part that cannot be parsed is shown as "0" instead of breaking the node
                // text.
                sValue = "0";
            }
            return sValue;
        }

        #endregion // construction


        #region methods

        /// <summary>
        /// we generate the ElreVia unit 
        /// </summary>
        /// <param name="swCodeWriter">streamwriter of the code file</param>
        /// <param name="nServerConIx">its the client connection index</param>
        public void GenerateCode_Declaration(StreamWriter swCodeWriter, int nServerConIx)
        {
            int i = 1;
            swCodeWriter.WriteLine("");
            swCodeWriter.WriteLine("\t(* Init Information-object function-block's for Client Connection: " + nServerConIx.ToString() + " *)");

            // generate data objects
            foreach (CObjectClient103 cObjectClient in Nodes)
            {
                // The object counter is passed by reference so each object continues the numbering
                // for this connection.
                cObjectClient.GenerateCode_Declaration(swCodeWriter, nServerConIx, ref i);
            }

            // This runs after the objects are written and its result is not used here.
            CheckPropertiesForGenerateVars();
        }


        /// <summary>
        /// we generate the init stuff
        /// </summary>
        /// <param name="swCodeWriter">streamwriter of the code file</param>
        /// <param name="nServerConIx">its the client connection index</param>
        public void GenerateCode_InitCode(StreamWriter swCodeWriter, int nServerConIx )
        {
        }

        /// <summary>
        /// we generate the ElreVia code for this client Connection
        /// </summary>
        /// <param name="swCodeWriter">streamwriter of the code file</param>
        /// <param name="nServerConIx">its the client connection index</param>
        public void GenerateCode_PrgCode(StreamWriter swCodeWriter, int nServerConIx)
        {

            swCodeWriter.WriteLine("(* ######################################################################################################################################## *)");
            swCodeWriter.WriteLine("(* ############################################# Call of all objects of FUS " + nServerConIx.ToString() + "############################################################# *)");
            swCodeWriter.WriteLine("(* ######################################################################################################################################## *)");

            // generate data objects FUS code
            foreach (CObjectClient103 cObjectClient in Nodes)
            {
                cObjectClient.GenerateCode_PrgCode(swCodeWriter, nServerConIx);
            }

            swCodeWriter.WriteLine("");
            // call the FUS
            swCodeWriter.WriteLine("aFUS[" + nServerConIx + "](xLinkOk => " + GetPropertyValueByName("LinkOk") + ",");
            swCodeWriter.WriteLine("\t\txC_IC_Execute := " + GetPropertyValueByName("xC_IC") + ",");
            swCodeWriter.WriteLine("\t\txC_CS_Execute := " + GetPropertyValueByName("xC_CS") + ");");
            swCodeWriter.WriteLine("");

        }


        #endregion // methods

    }
    #endregion // CClientConnection103
}
