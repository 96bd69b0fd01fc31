/*
 * Writes the IEC 61131-3 style program text for a GOOSE subscriber into a StreamWriter, using the
 * CGoose and CSubscriberEntry elements held in CGlobal.cSubscriberProject. Generate_SubscriberCode
 * writes the PROGRAM declaration, then the body with its Post action, then the Init action. Each
 * pass reads the GOOSE list in the same order, so the nth GOOSE is afbSubscriber[n] everywhere: in
 * the declaration initialiser, in the TAL flag assignments, in Init and in its visualisation. Data
 * points are packed into aDataPoints in that same GOOSE order. CheckPropForGenVar and
 * Generate_Visu are separate entry points: the first sorts entries into variable lists and the
 * second writes visualisations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _61850ConfiguratorV3.IEC61850.Class;
using _61850ConfiguratorV3.IEC61850.Class.Basic;
using _61850ConfiguratorV3.IEC61850.SCL;

namespace _61850ConfiguratorV3.Engine.CodeGenerator
{
    class CCodeGeneratorSubs
    {
        /// <summary>
        /// Used to line up the columns of the generated declarations.
        /// </summary>
        private const string C_TAB = "\t";

        /// <summary>
        /// The order of these calls matters. Generate_Code ends with END_PROGRAM followed by the
        /// Post action, so the Init action can only follow it. prgIEC61850C_RCBReceived is written
        /// only when cClientProject is empty.
        /// </summary>
        public void Generate_SubscriberCode(System.IO.StreamWriter swCodeWriter)
        {
            Generate_Declaration(swCodeWriter);
            Generate_Code(swCodeWriter);
            Generate_InitAction(swCodeWriter);
            if (CGlobal.cClientProject.Count == 0)
                Generate_Program_ReportReceived(swCodeWriter);
        }

        /// <summary>
        /// Sorts entries that have a Varname into two lists; entries without one are skipped. A
        /// non-auto-declared BOOLEAN goes to ListOfIOProcessVars. So does any name containing %IX,
        /// %MX or %QX, whatever its case. Otherwise, an auto-declared entry goes to ListOfProperty.
        /// A non-auto, non-BOOLEAN entry without such an address goes to neither list. For example,
        /// Varname "%ix1.0" with DataType INT and AutoDeclare true lands in the IO list, because
        /// the address test comes before the AutoDeclare test.
        /// </summary>
        public void CheckPropForGenVar(List<CProperty> ListOfProperty, List<CProperty> ListOfIOProcessVars)
        {
            List<IBaseElement> list = CGlobal.cSubscriberProject.GetElementsByType(typeof(CSubscriberEntry));
            CProperty prop;
            foreach (CSubscriberEntry cur in list)
            {
                if ((string.IsNullOrEmpty(cur.Varname) == false) && (cur.AutoDeclare == false) && (cur.DataType.ToUpper() == "BOOLEAN"))
                {
                    prop = new CProperty();
                    prop.Value.Value = cur.Varname; prop.Value.AutoDeclare = cur.AutoDeclare; prop.Value.Type = CGlobal.Get61850Type(cur.DataType);
                    ListOfIOProcessVars.Add(prop);
                }
                else if (string.IsNullOrEmpty(cur.Varname) == false)
                {
                    // ToUpper makes the address test case-insensitive.
                    if (cur.Varname.ToUpper().Contains("%IX") || cur.Varname.ToUpper().Contains("%MX") || cur.Varname.ToUpper().Contains("%QX"))
                    {
                        prop = new CProperty();
                        prop.Value.Value = cur.Varname; prop.Value.AutoDeclare = cur.AutoDeclare; prop.Value.Type = CGlobal.Get61850Type(cur.DataType);
                        ListOfIOProcessVars.Add(prop);
                    }
                    else if (cur.AutoDeclare == true)
                    {
                        prop = new CProperty();
                        prop.Value.Value = cur.Varname; prop.Value.AutoDeclare = cur.AutoDeclare; prop.Value.Type = CGlobal.Get61850Type(cur.DataType);
                        ListOfProperty.Add(prop);
                    };
                }
            }

            // Adds each GOOSE's time-allowed-to-live flag as a BOOLEAN property, but only when it
            // is named and marked for auto-declaration.
            List<IBaseElement> listGooses = CGlobal.cSubscriberProject.GetElementsByType(typeof(CGoose));
            foreach (CGoose curS in listGooses)
            {
                if ((!string.IsNullOrEmpty(curS.TATLFlag)) && (curS.TATLFlagAutoDecl == true))
                {
                    prop = new CProperty();
                    prop.Value.Value = curS.TATLFlag; prop.Value.AutoDeclare = curS.TATLFlagAutoDecl; prop.Value.Type = CGlobal.Get61850Type("BOOLEAN");
                    ListOfProperty.Add(prop);
                }
            }

        }

        /// <summary>
        /// Writes one visualisation per GOOSE. The index starts at 1, so it matches the GOOSE's
        /// afbSubscriber slot.
        /// </summary>
        public void Generate_Visu(System.IO.StreamWriter swCodeWriter)
        {
            List<IBaseElement> list = CGlobal.cSubscriberProject.GetElementsByType(typeof(CGoose));
            int iIx = 1;
            foreach (IBaseElement cur in list)
            {
                Generate_Visu(swCodeWriter, cur, iIx++);
            }
        }

        /// <summary>
        /// Records the visualisation name in the global generated-object list, then writes a fixed
        /// block that references VTMP_SUBSCRIBER. The first string list holds the name Ix and the
        /// second holds this GOOSE's index.
        /// </summary>
        private void Generate_Visu(System.IO.StreamWriter swCodeWriter, IBaseElement iSubscriber, int iIx)
        {
            CGlobal.ElreviaGeneratedObject.ListOfVISUs.Add("VISU_SUBSCRIBER_" + iSubscriber.Name);
            swCodeWriter.WriteLine("(* @PATH := '\\/Generated VISU' *)");
            swCodeWriter.WriteLine("");
            swCodeWriter.WriteLine("VISUALISATION VISU_SUBSCRIBER_" + iSubscriber.Name + " _VISU_TYPES : 1,1");
            swCodeWriter.WriteLine("_BG_BMP : ''");
            swCodeWriter.WriteLine("_TEXT : 2");
            swCodeWriter.WriteLine("_PAINTZOOM : 100");
            swCodeWriter.WriteLine("_REF : 'VTMP_SUBSCRIBER'");
            swCodeWriter.WriteLine("NUM_STRINGS_IN_LIST: 1");
            swCodeWriter.WriteLine("Ix");
            swCodeWriter.WriteLine("NUM_STRINGS_IN_LIST: 1");
            swCodeWriter.WriteLine(iIx.ToString());
            swCodeWriter.WriteLine("_LINEWIDTH : 0");
            swCodeWriter.WriteLine("_NOCOLORS : 0,1");
            swCodeWriter.WriteLine("_POS : 10,10,641,516,325,263");
            swCodeWriter.WriteLine("_COLORS : 0,16777215,0");
            swCodeWriter.WriteLine("_VARIABLES : '','','','','','','',''");
            swCodeWriter.WriteLine("_FRAME : 0,0,2");
            swCodeWriter.WriteLine("_THRESH : '','','',''");
            swCodeWriter.WriteLine("_DSP : '','',''");
            swCodeWriter.WriteLine("_ZOOM : ''");
            swCodeWriter.WriteLine("_INPUT : 0");
            swCodeWriter.WriteLine("_TEXT : 5,4294967284,400,0,0,0,0,0");
            swCodeWriter.WriteLine("_FONT : ''");
            swCodeWriter.WriteLine("_EXEC : ''");
            swCodeWriter.WriteLine("_TEXTVARIABLES : '','','','',''");
            swCodeWriter.WriteLine("_COLORVARIABLES : '','','','','',''");
            swCodeWriter.WriteLine("_ACCESSLEVELS : 2,2,2,2,2,2,2,2");
            swCodeWriter.WriteLine("_OBJECT : 0,0");
            swCodeWriter.WriteLine("_THRESH2 : '','','',''");
            swCodeWriter.WriteLine("_INPUTTYPE : '','',''");
            swCodeWriter.WriteLine("_HIDDENINPUT : 0");
            swCodeWriter.WriteLine("_END_ELEM");
            swCodeWriter.WriteLine("(* @TEXTSCALINGVARS := '_TEXTSCALINGVARS: $'$',$'$'' *)");
            swCodeWriter.WriteLine("(* @INPUTTAPFALSE := '_INPUTTAPFALSE: 0' *)");
            swCodeWriter.WriteLine("_KEYINFOLIST : 0");
            swCodeWriter.WriteLine("END_VISUALISATION");
        }

        /// <summary>
        /// Writes the PROGRAM header and its variables. It also builds the afbSubscriber
        /// initialiser, one entry per GOOSE, each pairing the APPID address value with the GOOSE's
        /// AppID as sGoID.
        /// </summary>
        private void Generate_Declaration(System.IO.StreamWriter swCodeWriter)
        {
            CGlobal.ElreviaGeneratedObject.ListOfPOUs.Add("prgIEC61850Subscriber");

            string curString = string.Empty;

            List<IBaseElement> ListOfGooses = CGlobal.cSubscriberProject.GetElementsByType(typeof(CGoose));
            List<IBaseElement> ListOfDataPoints = CGlobal.cSubscriberProject.GetElementsByType(typeof(CSubscriberEntry));
            foreach (CGoose cur in ListOfGooses)
            {
                // Find returns null when the GOOSE has no APPID address, and that case writes
                // wAPPID := 0.
                CPType baseGoose = cur.ComParameter.AddressList.Find(x => x.Type == Enum_PType.APPID);
                if (baseGoose != null)
                    curString += (string.IsNullOrEmpty(curString) ? "" : ",") + "(wAPPID := " + baseGoose.Value + ", sGoID := '" + cur.AppID + "')";
                else
                    curString += (string.IsNullOrEmpty(curString) ? "" : ",") + "(wAPPID := 0, sGoID := '" + cur.AppID + "')";
            }

            swCodeWriter.WriteLine("");
            swCodeWriter.WriteLine("(* @NESTEDCOMMENTS := 'Yes' *)");
            swCodeWriter.WriteLine("(* @PATH := '\\/Generated POUs\\/' *)");
            swCodeWriter.WriteLine("(* @OBJECTFLAGS := '0, 8' *)");
            swCodeWriter.WriteLine("(* @SYMFILEFLAGS := '2048' *)");
            swCodeWriter.WriteLine("PROGRAM prgIEC61850Subscriber");
            swCodeWriter.WriteLine("VAR CONSTANT");
            // C_MAX_DATAPOINTS is the count of every CSubscriberEntry in the project, not a count
            // per GOOSE.
            swCodeWriter.WriteLine(C_TAB + "C_MAX_DATAPOINTS                   : DWORD := " + ListOfDataPoints.Count.ToString() + ";");
            swCodeWriter.WriteLine("END_VAR");
            swCodeWriter.WriteLine("VAR");
            swCodeWriter.WriteLine(C_TAB + "xInit" + C_TAB + C_TAB + C_TAB + C_TAB + C_TAB + C_TAB + C_TAB + C_TAB + C_TAB + C_TAB + ": BOOL := TRUE;");
            swCodeWriter.WriteLine(C_TAB + "wIx" + C_TAB + C_TAB + C_TAB + C_TAB + C_TAB + C_TAB + C_TAB + C_TAB + C_TAB + C_TAB + C_TAB + ": WORD;");
            // One initialiser is written per GOOSE, in list order; with two GOOSEs the text reads
            // "(wAPPID := x, sGoID := 'a'),(wAPPID := y, sGoID := 'b')". With no GOOSEs no
            // initialiser is written.
            swCodeWriter.WriteLine(C_TAB + "afbSubscriber" + C_TAB + C_TAB + C_TAB + C_TAB + C_TAB + C_TAB + C_TAB + C_TAB + ": ARRAY [1..C_IEC61850C_MAX_SUBSCRIBER] OF fbIEC61850C_Subscriber" + (string.IsNullOrEmpty(curString) ? "" : " := " + curString) + ";");
            swCodeWriter.WriteLine(C_TAB + "aDataPoints" + C_TAB + C_TAB + C_TAB + C_TAB + C_TAB + C_TAB + C_TAB + "  " + C_TAB + C_TAB + ": ARRAY [1..C_MAX_DATAPOINTS] OF tyIEC61850C_DataPoint;" + C_TAB + C_TAB + C_TAB + C_TAB + "(* Datapoint Array *)");

            swCodeWriter.WriteLine("END_VAR");
        }

        /// <summary>
        /// The generated body runs Init once: xInit starts TRUE and is cleared before the call.
        /// After that it reads MACs, runs the socket programs, calls every subscriber and then
        /// Post. Next come the TAL flag assignments and END_PROGRAM, followed by the Post action.
        /// </summary>
        private void Generate_Code(System.IO.StreamWriter swCodeWriter)
        {
            List<IBaseElement> ListOfAppIds = CGlobal.cSubscriberProject.GetElementsByType(typeof(CGoose));

            swCodeWriter.WriteLine("(* ####################### Initialize ####################### *)");
            swCodeWriter.WriteLine("IF (xInit) THEN");
            swCodeWriter.WriteLine(C_TAB + "xInit := FALSE;");
            swCodeWriter.WriteLine(C_TAB + "Init();");
            swCodeWriter.WriteLine("END_IF");
            swCodeWriter.WriteLine(string.Empty);

            swCodeWriter.WriteLine("geIEC61850C_Subs_Sim_Mode;   (* Mode for the GOOSE Subscriber: Normal or Simulation *)");
            swCodeWriter.WriteLine("(* Socket handling *)");
            swCodeWriter.WriteLine("prgIEC61850C_MACReader();");

            int iIx = 1;

            // These four lines are written once per GOOSE; nothing is written when there are no
            // GOOSEs.
            foreach (IBaseElement cur in ListOfAppIds)
            {
                swCodeWriter.WriteLine("prgIEC61850C_RawSocketPortX8(pafbSubscriber := ADR(afbSubscriber));");
                swCodeWriter.WriteLine("prgIEC61850C_RawSocketPortX8.xOpen;");
                swCodeWriter.WriteLine("prgIEC61850C_RawSocketPortX9(pafbSubscriber := ADR(afbSubscriber));");
                swCodeWriter.WriteLine("prgIEC61850C_RawSocketPortX9.xOpen;");
            };
            swCodeWriter.WriteLine(string.Empty);



            swCodeWriter.WriteLine("(* Call all Subscriber *)");
            swCodeWriter.WriteLine("FOR wIx := 1 TO C_IEC61850C_MAX_SUBSCRIBER DO");
            swCodeWriter.WriteLine(C_TAB + "afbSubscriber[wIx]();");
            swCodeWriter.WriteLine("END_FOR");
            swCodeWriter.WriteLine(string.Empty);
            swCodeWriter.WriteLine("Post();");
            swCodeWriter.WriteLine(string.Empty);


            // iIx goes up for every GOOSE, even one without a flag, so afbSubscriber[iIx] stays
            // aligned with GOOSE order.
            foreach (CGoose cur in ListOfAppIds)
            {
                if (!string.IsNullOrEmpty(cur.TATLFlag))
                {
                    swCodeWriter.WriteLine(cur.TATLFlag + " := afbSubscriber[" + iIx.ToString() + "].xErrorTimeAllowedToLive;");
                };
                iIx++;
            };

            // Collects the entries that have a Varname and either contain a %IX, %MX or %QX
            // address or are non-auto-declared BOOLEANs. This is the same set CheckPropForGenVar
            // puts in ListOfIOProcessVars.
            List<CSubscriberEntry> ListBooleanOrReal = new List<CSubscriberEntry>();
            //Post

            List<IBaseElement> cOption = CGlobal.cSubscriberProject.GetElementsByType(typeof(CSubscriberEntry));
            foreach (CSubscriberEntry cur in cOption)
            {
                if (string.IsNullOrEmpty(cur.Varname) == false)
                {
                    if ((cur.Varname.ToUpper().Contains("%IX") || (true == cur.Varname.ToUpper().Contains("%MX")) || (true == cur.Varname.ToUpper().Contains("%QX"))))
                    {
                        ListBooleanOrReal.Add(cur);
                    }
                    else if (false == cur.AutoDeclare)
                    {
                        if (cur.DataType.ToUpper() == "BOOLEAN")
                            ListBooleanOrReal.Add(cur);
                    }
                }
            }


            swCodeWriter.WriteLine("END_PROGRAM");
            swCodeWriter.WriteLine(string.Empty);

            // From here iIx counts how many assignments were written into Post.
            iIx = 0;

            string curString = string.Empty;
            swCodeWriter.WriteLine("ACTION" + C_TAB + "Post:");

            foreach (CSubscriberEntry cur in ListBooleanOrReal)
            {
                // An assignment is written only when the process binary IO lookup succeeds and
                // returns the mapped variable text; otherwise the entry is left out.
                if (CGlobal.GetVariableString_ProcessBinIO(CGlobal.ENUM_BINARY_IO.Post, out curString, cur.Varname) == true)
                {
                    swCodeWriter.WriteLine(cur.Varname + " := " + curString + ";");
                    iIx++;
                }
            }

            // When no assignment was written, a lone ";" gives the action an empty statement as
            // its body.
            if (iIx == 0) swCodeWriter.WriteLine(";");

            swCodeWriter.WriteLine("END_ACTION");
            swCodeWriter.WriteLine(string.Empty);
        }

        /// <summary>
        /// Writes the Init action. For each GOOSE it points paObjList at the first aDataPoints slot
        /// of that GOOSE, sets wObjNums, and fills one slot per child entry. iIxDP keeps counting
        /// across GOOSEs, so the blocks are contiguous. For example, GOOSEs with 3 and 2 points
        /// give ADR(aDataPoints[1]) with wObjNums 3, then ADR(aDataPoints[4]) with wObjNums 2,
        /// filling slots 1 to 5.
        /// </summary>
        private void Generate_InitAction(System.IO.StreamWriter swCodeWriter)
        {
            List<IBaseElement> ListOfAppIds = CGlobal.cSubscriberProject.GetElementsByType(typeof(CGoose));
            string curString = string.Empty;



            int iIx = 1;
            int iIxDP = 1;

            swCodeWriter.WriteLine("ACTION" + C_TAB + "Init:");
            swCodeWriter.WriteLine("(* Initialize of all datapoints *)");

            foreach (CGoose cur in ListOfAppIds)
            {
                List<IBaseElement> Points = CGlobal.cSubscriberProject.GetAllChildNodes(cur.ID);
                swCodeWriter.WriteLine("afbSubscriber[" + iIx.ToString() + "].paObjList := ADR(aDataPoints[" + iIxDP.ToString() + "]);");
                // wObjNums counts every child node; a point whose process-variable lookup
                // fails is given a slot with null address and size 0.
                swCodeWriter.WriteLine("afbSubscriber[" + iIx++.ToString() + "].wObjNums := " + Points.Count.ToString() + ";");

                foreach (CSubscriberEntry Pnt in Points)
                {
                    // A point with no variable gets address 0 and size 0, but it still takes up a
                    // slot.
                    if (string.IsNullOrEmpty(Pnt.Varname))
                    {
                        swCodeWriter.WriteLine("aDataPoints[" + iIxDP++.ToString() + "] := funIEC61850C_InitDatapoint(" + Pnt.StructType + ", 0, 0, " + Pnt.DataTypeMMS + ");    (* " + Pnt.ReferenceName + " *)");
                    }
                    else if ((false == string.IsNullOrEmpty(Pnt.Varname)) && (false == Pnt.AutoDeclare) && (Pnt.DataType.ToUpper() == "BOOLEAN") || (Pnt.Varname.ToUpper().Contains("%IX") || Pnt.Varname.ToUpper().Contains("%MX") || Pnt.Varname.ToUpper().Contains("%QX")))
                    {
                        // && binds tighter than ||, so a %IX, %MX or %QX name always takes this
                        // branch, whatever AutoDeclare or the type is. The point is bound to the
                        // text that the process binary IO lookup returns, or to 0, 0 when the
                        // lookup fails.
                        curString = string.Empty;
                        if (CGlobal.GetVariableString_ProcessBinIO(CGlobal.ENUM_BINARY_IO.Post, out curString, Pnt.Varname) == true)
                            swCodeWriter.WriteLine("aDataPoints[" + iIxDP++.ToString() + "] := funIEC61850C_InitDatapoint(" + Pnt.StructType + ", ADR(" + curString + "), SIZEOF(" + curString + "), " + Pnt.DataTypeMMS + ");    (* " + Pnt.ReferenceName + " *)");
                        else
                            swCodeWriter.WriteLine("aDataPoints[" + iIxDP++.ToString() + "] := funIEC61850C_InitDatapoint(" + Pnt.StructType + ", 0, 0, " + Pnt.DataTypeMMS + ");    (* " + Pnt.ReferenceName + " *)");
                    }
                    else
                    {
                        // Any other named point, such as an auto-declared or non-BOOLEAN variable,
                        // is bound directly through ADR and SIZEOF of its Varname.
                        swCodeWriter.WriteLine("aDataPoints[" + iIxDP++.ToString() + "] := funIEC61850C_InitDatapoint(" + Pnt.StructType + ", ADR(" + Pnt.Varname + "), SIZEOF(" + Pnt.Varname + "), " + Pnt.DataTypeMMS + ");    (* " + Pnt.ReferenceName + " *)");
                    };
                }

                swCodeWriter.WriteLine(string.Empty);
            }
            swCodeWriter.WriteLine("END_ACTION");
            swCodeWriter.WriteLine(string.Empty);
        }

        /// <summary>
        /// Writes the prgIEC61850C_RCBReceived program with a single fbReport input and an empty
        /// body.
        /// </summary>
        private void Generate_Program_ReportReceived(System.IO.StreamWriter swCodeWriter)
        {
            swCodeWriter.WriteLine("(* @NESTEDCOMMENTS := 'Yes' *)");
            swCodeWriter.WriteLine("(* @PATH := '\\/Generated POUs\\/' *)");
            swCodeWriter.WriteLine("(* @OBJECTFLAGS := '0, 8' *)");
            swCodeWriter.WriteLine("(* @SYMFILEFLAGS := '2048' *)");
            swCodeWriter.WriteLine("PROGRAM prgIEC61850C_RCBReceived");
            swCodeWriter.WriteLine("VAR_INPUT");
            swCodeWriter.WriteLine("    fbReport: fbIEC61850C_Report;");
            swCodeWriter.WriteLine("END_VAR");
            swCodeWriter.WriteLine(";");
            swCodeWriter.WriteLine("END_PROGRAM");
            swCodeWriter.WriteLine("");
        }
    }
}
