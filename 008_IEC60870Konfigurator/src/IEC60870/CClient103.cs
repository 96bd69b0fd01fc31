/*
 * Writes the PLC source of one program for a serial 103 link to the given writer. GenerateCode
 * emits, in order, the constant and input declarations, the local variables, the cyclic body and
 * an InitAction. Each child connection contributes its own declarations and body code through
 * GenerateCode_Declaration and GenerateCode_PrgCode, numbered from 1 in tree order, so that number
 * also serves as its aFUS index. As a side effect the generated program name is kept in
 * _sElreViaName.
 */
using System;
using System.Windows.Forms;
using System.IO;


namespace IEC60870_Konfigurator.IEC60870
{
    #region CClient103


    /// <summary>
    /// Class for the 103 client Tree-Element.
    /// It holds all client connections of one serial 103 link.
    /// 
    /// It's a specialization of CTreeBase. all nessessary methods will see 
    /// in the CTreeBase Description, they are not self-explaining 
    /// </summary>
    internal class CClient103 : CTreeBase
    {

        #region constants

        private const string C_TAB = "\t";
        private const string C_CR = "\r\n";

        #endregion // constants


        #region member

        #endregion // member


        #region construction

        /// <summary>
        /// Constructor - inits the node Items of TreeView
        /// </summary>
        public CClient103() : base()
        {
        }


        /// <summary>
        /// Constructor - inits the node Items of TreeView
        /// </summary>
        public CClient103(string sName) : base()
        {
            // Properties are looked up in the shared property model by this class name and the
            // node name, so they must exist before any GetPropertyValueByName call.
            Properties = CGlobal.cPropertyModel.GetMyProperties(this.GetType().Name, sName);

            Text = sName;

            sNodeName = sName;
            ImageIndex = 1;
        }

        #endregion // construction


        public string _sElreViaName = "";

        #region methods

        /// <summary>
        /// Function for generating the IEC60870 POU Code
        /// </summary>
        public void GenerateCode(StreamWriter swCodeWriter, int nNr)
        {
            int i = 1;
            string strInterface = "C870_COM_RS232_WIRE";

            string strXXC_IC     = "";
            string strXXC_CS     = "";

            // look if used interface is a RS232/RS485 then get the value
            if (GetPropertyValueByName("COMInterface") == "0")
            {
                strInterface = "C870_COM_RS232_WIRE";
            }
            else
            {
                // Any COMInterface value other than "0", an empty one included, selects the RS485
                // wire type.
                strInterface = "C870_COM_RS485_WIRE";
            }

            // The name depends only on nNr, e.g. nNr 2 gives "IEC60870_ClientPRG_2_103", so
            // callers need distinct numbers per link.
            _sElreViaName = "IEC60870_ClientPRG_" + nNr.ToString() + "_103";

            swCodeWriter.WriteLine("(* @NESTEDCOMMENTS := 'Yes' *)");
            swCodeWriter.WriteLine("(* @PATH := '' *)");
            swCodeWriter.WriteLine("(* @OBJECTFLAGS := '0, 8' *)");
            swCodeWriter.WriteLine("(* @SYMFILEFLAGS := '2048' *)");
            swCodeWriter.WriteLine("PROGRAM " + _sElreViaName);

            swCodeWriter.WriteLine("VAR CONSTANT");
            // The array bound follows the number of child connections; with no connections the
            // generated bound is 0 and the array keeps a single unused element.
            swCodeWriter.WriteLine("\tC_LAST_FUS_IX               : INT := " + Nodes.Count + ";");
            swCodeWriter.WriteLine("END_VAR");

            // write Input Vars for connection FUS
            swCodeWriter.WriteLine("VAR_INPUT");
            // With connections the line ends in ":=" and the loop below supplies one initializer
            // per connection; with none the declaration is closed here with ";" and the loop
            // writes nothing.
            swCodeWriter.Write("\taFUS\t\t\t\t\t\t: ARRAY[1.." + (Nodes.Count > 0 ? "C_LAST_FUS_IX" : "1") + "] OF IEC870_fbFUS103" + (Nodes.Count > 0 ? " := " : ";\r\n"));
            int ix = 0;
            foreach (CClientConnection103 cNode in Nodes)
            {
                strXXC_IC = "";
                // A choice of "0" writes the explicit tC_IC value into the initializer; any other
                // choice leaves tC_IC out, so the function block keeps its own default.
                if (cNode.GetPropertyValueByName("tC_IC_Chioce") == "0")
                {
                    strXXC_IC = strXXC_IC + ", tC_IC := " + cNode.GetPropertyValueByName("tC_IC");
                }

                strXXC_CS = "";
                if (cNode.GetPropertyValueByName("tC_CS_Chioce") == "0")
                {
                    strXXC_CS = strXXC_CS + ", tC_CS := " + cNode.GetPropertyValueByName("tC_CS");
                }

                // The first initializer follows ":=" on the same line, while later ones are
                // indented to line up under it.
                if (ix == 0)
                {
                    swCodeWriter.Write("(nE5_ACK_Mode := " + cNode.GetPropertyValueByName("CharE5") + ", byAsduAdr := " + cNode.GetPropertyValueByName("ASDUAdr") + ", byLinkAdr := " + cNode.GetPropertyValueByName("LinkAdr") + strXXC_IC + strXXC_CS + ")");
                }
                else
                {
                    swCodeWriter.Write("\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t(nE5_ACK_Mode := " + cNode.GetPropertyValueByName("CharE5") + ", byAsduAdr := " + cNode.GetPropertyValueByName("ASDUAdr") + ", byLinkAdr := " + cNode.GetPropertyValueByName("LinkAdr") + strXXC_IC + strXXC_CS + ")");
                }
                // The separator is chosen by tree position, so with three connections indices 0
                // and 1 get "," and index 2 ends the list with ";".
                if (cNode.Index != (Nodes.Count - 1))
                {
                    swCodeWriter.Write(",\r\n");
                }
                else
                {
                    swCodeWriter.Write(";\r\n");
                }
                ix++;
            }

            // InputFUS done
            foreach (CClientConnection103 cClientCon in Nodes)
            {
                cClientCon.GenerateCode_Declaration(swCodeWriter, i);
                i++;
            }
            swCodeWriter.WriteLine("END_VAR");

            // write all Vars which need
            swCodeWriter.WriteLine("VAR");
            swCodeWriter.WriteLine("\tnInitState\t\t\t\t    : INT; (* Var's to control the software initalisation after system startup *)");
            swCodeWriter.WriteLine("\tbyVisuSelectedLog           : BYTE := 0; (* Var to control the Slaveconnection selektion in Visualisation *)");
            // The baudrate constant is built from "BAUD_" plus the text CGlobal.GetBaudrateByID
            // returns for the Baudrate property; the port is copied as stored.
            swCodeWriter.WriteLine("\tfbClientLink\t\t\t    : IEC870_fbLink103 := (CommunicationFB := (tyComPara := (byModemType := " + strInterface + ", byPort := " + GetPropertyValueByName("ComPort103") + ", dwBaudrate := BAUD_" + CGlobal.GetBaudrateByID(GetPropertyValueByName("Baudrate")) + ")));");
            swCodeWriter.WriteLine("END_VAR");

            // write the PrgCode
            swCodeWriter.WriteLine("(* @END_DECLARATION := '0' *)");
            // Until nInitState reaches 100 the generated program only runs initialisation. While
            // gxIEC870_Enable is false it returns without even that.
            swCodeWriter.WriteLine("IF (nInitState < 100) THEN");
            swCodeWriter.WriteLine("\tIF NOT(gxIEC870_Enable) THEN");
            swCodeWriter.WriteLine("\t\tRETURN;");
            swCodeWriter.WriteLine("\tEND_IF");
            swCodeWriter.WriteLine("\tInitAction(); (* call the InitAction of this POU once after system startup *)");
            swCodeWriter.WriteLine("\tRETURN;");
            swCodeWriter.WriteLine("END_IF");
            swCodeWriter.WriteLine("");
            swCodeWriter.WriteLine("(* Call of the client function block *)");
            swCodeWriter.WriteLine("fbClientLink();");

            swCodeWriter.WriteLine("");

            // The counter restarts at 1 so each connection's body code uses the same index as its
            // declaration and its aFUS element.
            i = 1;
            foreach (CClientConnection103 cClientCon in Nodes)
            {
                cClientCon.GenerateCode_PrgCode(swCodeWriter, i);
                i++;
            }
            swCodeWriter.WriteLine("END_PROGRAM");

            // generate the InitAction - which init the Flags after system startup
            swCodeWriter.WriteLine("ACTION\tInitAction:");
            swCodeWriter.WriteLine("(* fist of all init the overall exchange data-struct *)");
            swCodeWriter.WriteLine("CASE (nInitState) OF");

            // clear the FUS IX part
            swCodeWriter.WriteLine("\t0:");
            // State 0 clears the pointer array and then stores the address of each aFUS element.
            // The FOR loop borrows nInitState as its counter, which is why it is set to 1
            // afterwards.
            swCodeWriter.WriteLine("\t\tSysMemSet(ADR(fbClientLink.pFUS), 0, SIZEOF(fbClientLink.pFUS));");
            swCodeWriter.WriteLine("\t\tFOR nInitState := 1 TO C_LAST_FUS_IX DO");
            swCodeWriter.WriteLine("\t\t\tfbClientLink.pFUS[nInitState] := ADR(aFUS[nInitState]);");
            swCodeWriter.WriteLine("\t\tEND_FOR");
            swCodeWriter.WriteLine("\t\tnInitState := 1;");

            swCodeWriter.WriteLine("");
            // write the finishing step
            swCodeWriter.WriteLine("\t1:");
            swCodeWriter.WriteLine("\t\tnInitState := nInitState + 1;");
            swCodeWriter.WriteLine("\tELSE");
            swCodeWriter.WriteLine("\t\tnInitState := 100;");
            swCodeWriter.WriteLine("END_CASE");
            swCodeWriter.WriteLine("END_ACTION");
            swCodeWriter.WriteLine("");
        }

        #endregion // methods

    }

    #endregion // CClient103
}
