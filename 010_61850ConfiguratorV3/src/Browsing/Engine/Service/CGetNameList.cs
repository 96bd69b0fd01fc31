/*
 * Requests a list of names from the peer and turns the replies into NameList entries and project
 * tree nodes. In DOMAIN mode it lists domain names; in the other modes it lists the variable or
 * variable-list names of DeviceName. Request encodes the body innermost first, wraps it in
 * presentation, session and transport headers, and reverses the bytes. Response parses the names
 * and the more-follows flag and sets Status. While more names remain, Status goes to IDLE and
 * _sContinueAfter holds the last name, so the next Request resumes after it while NameList keeps
 * growing. A final variable reply runs GetNameList_CreateModel over all collected names before
 * EventReceived fires.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _61850ConfiguratorV3.IEC61850;
using _61850ConfiguratorV3.Engine;
using _61850ConfiguratorV3.IEC61850.Class;
using _61850ConfiguratorV3.IEC61850.Class.Basic;
using _61850ConfiguratorV3.GUI.UserInterface;
using _61850ConfiguratorV3.Browsing.Engine.OSI;
using System.Windows.Forms;

namespace _61850ConfiguratorV3.Browsing.Engine.Service
{
    internal class CGetNameList : CServiceBase, IService
    {
        public delegate void ReceivedEventHandler(CGetNameList Class);
        public event ReceivedEventHandler EventReceived;

        /// <summary>
        /// Only added to (or reordered) here and never cleared, so names from every continuation
        /// round accumulate until the model is built.
        /// </summary>
        public List<string> NameList { get; set; }
        public uiStatusBox uiStatusBox { get; set; }
        public ENUM_ExtendetObjectClass ObjectClass { get; set; }

        public C61850Project Project { get; set; }
        /// <summary>
        /// For variable requests it is encoded as the domain to list. A DOMAIN reply overwrites it
        /// with the first returned name.
        /// </summary>
        public string DeviceName { get; set; }

        public enum ENUM_ExtendetObjectClass { NONE, DOMAIN, NAMED_VARIABLE, NAMED_VARIABLE_LIST }

        /// <summary>
        /// Holds the more-follows flag of the last reply. It keeps its previous value when a reply
        /// carries another tag in its place.
        /// </summary>
        private bool _xMoreFollows;
        /// <summary>
        /// Name after which the next variable request resumes. It starts empty, which sends no
        /// continue-after element, and becomes the last collected name whenever a reply leaves more
        /// to fetch.
        /// </summary>
        private string _sContinueAfter = "";

        public CGetNameList()
        {
            NameList = new List<string>();

            ObjectClass = ENUM_ExtendetObjectClass.DOMAIN;
        }

        public byte[] Request(Func<byte[]> FuncGetInvokeID)
        {
            // Bytes are appended innermost first. Each wrapper takes the byte count collected so
            // far as its length, and the list is reversed at the end, so the last appended header
            // leads the message.
            List<byte> lData = new List<byte>();

            #region Generate object class
            if (ObjectClass == ENUM_ExtendetObjectClass.NONE)
            {
                Status = ENUM_STATUS.ERROR;
                return null;
            }
            else if (ObjectClass == ENUM_ExtendetObjectClass.DOMAIN)
            {
                byte[] bObject = new byte[] { 0x80, 0x00 };
                byte[] bObjectScope = new byte[] { 0x80, 0x01, 0x09 }; //[0] IMPLICIT CHOICE: vmd-specific

                //Sequence of Services / [0] object scope
                lData.AddRange(CASN1.Encoding_Specific(bObject, 0xA1));
                lData.AddRange(CASN1.Encoding_Specific(bObjectScope, 0xA0));
                lData.AddRange(CASN1.Encoding_Struct(0xA1, lData.Count));
            }
            else if (ObjectClass == ENUM_ExtendetObjectClass.NAMED_VARIABLE ||
                ObjectClass == ENUM_ExtendetObjectClass.NAMED_VARIABLE_LIST) //Get name list/Get Named Variable List Attributes
            {
                byte[] bObject = null;
                // Byte count taken by the continue-after element. The first wrapper below leaves
                // these bytes out of its length.
                int iContinueAfterOffset = 0;

                if (ObjectClass == ENUM_ExtendetObjectClass.NAMED_VARIABLE)
                    bObject = new byte[] { 0x80, 0x01, 0x00 };
                else
                    bObject = new byte[] { 0x80, 0x01, 0x02 };

                // Continue-after is sent for named variables and variable lists alike, so a
                // follow-up request resumes behind the last name received.
                if (_sContinueAfter != null)
                {
                    // An empty _sContinueAfter adds nothing and leaves the offset at zero. A
                    // non-empty one is encoded first, and the offset then records its size.
                    if (_sContinueAfter.Length > 0)
                        lData.AddRange(CASN1.Encoding_Specific(_sContinueAfter, 0x82));

                    //Sizeoffset
                    iContinueAfterOffset = lData.Count;
                }

                if (!string.IsNullOrEmpty(DeviceName))
                    lData.AddRange(CASN1.Encoding_Specific(DeviceName, 0x81));

                // Only the bytes after the offset are measured. With a 12-byte continue-after
                // element and a 9-byte device name, lData.Count is 21 and the length passed is 9.
                lData.AddRange(CASN1.Encoding_Struct(0xA1, lData.Count - iContinueAfterOffset));
                //Sequence of Services / [0] object scope
                lData.AddRange(CASN1.Encoding_Specific(bObject, 0xA0));
                lData.AddRange(CASN1.Encoding_Struct(0xA1, lData.Count));
            }
            #endregion

            // The invoke ID is appended after the service body, so reversal places it ahead of the
            // body. The tag-160 wrapper, presentation user data, and the session and transport
            // headers then each take the running total as their length.
            lData.AddRange(CASN1.Encoding_Specific(FuncGetInvokeID(), 2));
            lData.AddRange(CASN1.Encoding_Struct(160, lData.Count));
            lData.AddRange(CISO8823.GetMsg_UserData(lData.Count));
            lData.AddRange(CISO8327.GetMsg_DT(lData.Count));
            lData.AddRange(CISO8327.GetMsg_GivesToken(lData.Count));
            lData.AddRange(CISO8073.GetMsg_DT(lData.Count));

            // Reversing restores wire order; the transport header, appended last, ends up first.
            return lData.ToArray().Reverse().ToArray();
        }

        /// <summary>
        /// Reads from the front of lData, and each read advances past what it consumed. Decoded
        /// names are removed, so the list shrinks as parsing proceeds.
        /// </summary>
        public void Response(List<byte> lData)
        {
            //response: list off device names
            ushort sTag = CASN1.GetTag(lData);
            uint uiLen = CASN1.GetLen(lData);

            // Any other tag only posts an error message. Status is left unchanged and parsing
            // continues on the same bytes.
            if (sTag == 0x00) //Result
            {
                if (uiLen != 0)
                {
                    int iLen = 0;

                    // Each element counts as 2 header bytes plus its content. Names of 3 and 5
                    // bytes give 5 and then 12, and the loop stops once the total reaches uiLen.
                    while (iLen < uiLen)
                    {
                        sTag = CASN1.GetTag(lData);
                        uint uiL = CASN1.GetLen(lData);

                        // A length larger than the bytes left marks a truncated reply, and the
                        // service fails.
                        if (uiL > lData.Count)
                        {
                            Status = ENUM_STATUS.ERROR;
                            return;
                        }

                        NameList.Add(System.Text.Encoding.Default.GetString(lData.ToArray(), 0, (int)uiL));
                        lData.RemoveRange(0, (int)uiL);

                        iLen += 2 + (int)uiL;
                    }
                }
            }
            else uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR,
                CLanguageModel.GetText("sBrowse_GetNameListTAGExpect"),
                "0xA0", sTag.ToString("X2"));

            #region Data left
            // A reply that ends right after the names is treated as having more to fetch: the last
            // name becomes the resume point and Status goes to IDLE. An empty NameList at this
            // point is an error.
            if (lData.Count == 0)
            {
                if (NameList.Count == 0)
                {
                    Status = ENUM_STATUS.ERROR;
                    return;
                }

                _sContinueAfter = NameList[NameList.Count - 1];
                Status = ENUM_STATUS.IDLE;
                uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_INFO,
                    CLanguageModel.GetText("sBrowse_GetNameListContinueAfter"), _sContinueAfter);
                return;
            }

            //Response: MoreFollows [1] IMPLICIT BOOLEAN OPTIONAL
            sTag = CASN1.GetTag(lData);
            uiLen = CASN1.GetLen(lData);

            // Any nonzero first byte makes _xMoreFollows true, and all uiLen bytes of the element
            // are then dropped.
            if (sTag == 0x01) //Result
            {
                if (uiLen == 0 || uiLen > lData.Count)
                {
                    Status = ENUM_STATUS.ERROR;
                    return;
                }

                _xMoreFollows = Convert.ToBoolean(lData[0]);
                lData.RemoveRange(0, (int)uiLen);
            }
            else uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR,
                CLanguageModel.GetText("sBrowse_GetNameListTAGExpect"),
                "0x81", sTag.ToString("X2"));
            #endregion

            // Results are skipped whenever Status is ERROR here, including an ERROR left over from
            // before this call.
            if (Status != ENUM_STATUS.ERROR) //don't go further if an error occurs.
            {
                // Only the first name is kept, whatever the flag says. EventReceived fires after
                // Status is already RECEIVED.
                if (ObjectClass == ENUM_ExtendetObjectClass.DOMAIN)
                {
                    if (NameList.Count == 0)
                    {
                        Status = ENUM_STATUS.ERROR;
                        return;
                    }

                    Status = ENUM_STATUS.RECEIVED;
                    DeviceName = NameList[0];

                    if (EventReceived != null) EventReceived(this);

                    uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_INFO,
                        CLanguageModel.GetText("sBrowse_GetNameListJobDone"), ObjectClass.ToString());
                }
                else if (ObjectClass == ENUM_ExtendetObjectClass.NAMED_VARIABLE ||
                    ObjectClass == ENUM_ExtendetObjectClass.NAMED_VARIABLE_LIST) //Create data module
                {
                    // While more names follow, the model is not built yet; it is built once, from
                    // the final reply, over every collected name.
                    if (_xMoreFollows)
                    {
                        if (NameList.Count > 0)
                        {
                            _sContinueAfter = NameList[NameList.Count - 1];
                            uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_INFO,
                                CLanguageModel.GetText("sBrowse_GetNameListContinueAfter"), _sContinueAfter);
                            Status = ENUM_STATUS.IDLE;
                        }
                        else Status = ENUM_STATUS.ERROR;
                    }
                    else
                    {
                        uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_INFO,
                            CLanguageModel.GetText("sBrowse_GetNameListCreateDataModel"));
                        // Handlers of EventReceived still see WAIT, because RECEIVED is set only
                        // after the event.
                        Status = ENUM_STATUS.WAIT;

                        GetNameList_CreateModel();

                        if (EventReceived != null) EventReceived(this);
                        Status = ENUM_STATUS.RECEIVED;

                        uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_INFO,
                            CLanguageModel.GetText("sBrowse_GetNameListJobDone"), ObjectClass.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Finds DeviceName under the server root and adds one node per collected name. The node
        /// kind depends on how many '$'-separated parts the name has. Parents are found by path, so
        /// a parent must already exist when its child is reached.
        /// </summary>
        private void GetNameList_CreateModel()
        {
            IBaseElement Root = Project.GetServer();
            IBaseElement FC, LN0 = null;
            IBaseElement Device = Root.Subnodes.Find(x => x.Name == DeviceName);
            // An unknown device only posts an error message. No nodes are added, yet Response
            // still goes on to RECEIVED.
            if (Device != null)
            {
                //Change order
                List<string> Additional = NameList.FindAll(x => !x.Contains("$")); //Additional
                Additional.Reverse();
                NameList.RemoveAll(x => !x.Contains("$"));
                foreach (var item in Additional)
                    NameList.Insert(0, item);

                foreach (var Entry in NameList)
                {
                    // GetEntry returns the name alone in a list, so the inner loop runs once per
                    // name.
                    List<string> lContent = GetEntry(Entry);

                    foreach (var Item in lContent)
                    {
                        string[] Sub = Item.Split('$');

                        // LN0 is the element at the name minus its last part; for example,
                        // XCBR1$ST$Pos resolves Root.Name$DeviceName$XCBR1$ST. A name whose parent
                        // is missing is skipped.
                        if (Sub.Length > 1)
                        {
                            LN0 = Project.GetElementByPath_New(Root.Name + "$" + DeviceName + "$" + Item.Remove(Item.LastIndexOf("$")), '$');
                            if (LN0 == null) continue;
                        }

                        switch (Sub.Length)
                        {
                            // One part means a logical node. LLN0 is inserted right after the
                            // device and gets DataSets, Reports and GOOSE folders; any other node
                            // is appended to the device.
                            case 1: //LD0/LLN0
                                CLogicalNode iLNode = new CLogicalNode();
                                iLNode.Name = Sub[0];
                                iLNode.Text = Sub[0];
                                iLNode.IsLLN0 = iLNode.Name == "LLN0";
                                iLNode.IDParent = Device.ID;

                                if (iLNode.IsLLN0)
                                {
                                    //Insert "LLN0" at first
                                    int iIndex = Project.IndexOf(Device) + 1;
                                    Project.InsertElement(Device.ID, iLNode, iIndex);

                                    //Add folders
                                    CFolderDataSet DataSetFolder = new CFolderDataSet();
                                    DataSetFolder.GetMyProperties(CGlobal.ENUM_61850_TARGET.Client);
                                    DataSetFolder.Name = "DataSets";
                                    DataSetFolder.Text = DataSetFolder.Name;
                                    Project.AddElement(iLNode, DataSetFolder);

                                    CFolderReport ReportFolder = new CFolderReport();
                                    ReportFolder.GetMyProperties(CGlobal.ENUM_61850_TARGET.Client);
                                    ReportFolder.Name = "Reports";
                                    ReportFolder.Text = ReportFolder.Name;
                                    Project.AddElement(iLNode, ReportFolder);

                                    CFolderGoose GooseFolder = new CFolderGoose();
                                    GooseFolder.GetMyProperties(CGlobal.ENUM_61850_TARGET.Client);
                                    GooseFolder.Name = "GOOSE";
                                    GooseFolder.Text = GooseFolder.Name;
                                    Project.AddElement(iLNode, GooseFolder);
                                }
                                else
                                    Project.AddElement(Device, iLNode);

                                break;
                            // Here LN0 is the logical node named by Sub[0]. For variables, the
                            // second part becomes a functional-constraint node; for variable
                            // lists, it becomes a data set placed in that node's DataSets folder.
                            case 2: //FC
                                if (ObjectClass == ENUM_ExtendetObjectClass.NAMED_VARIABLE)
                                {
                                    CFunctionConstraint CO = new CFunctionConstraint();
                                    CO.Name = Sub[1];
                                    CO.Text = Sub[1];
                                    Project.AddElement(LN0, CO);
                                }
                                else if (ObjectClass == ENUM_ExtendetObjectClass.NAMED_VARIABLE_LIST)
                                {
                                    FC = Project.GetElementByPath_New(Root.Name + "$" + DeviceName + "$" + Item.Remove(Item.LastIndexOf("$")) + "$DataSets", '$');
                                    if (FC != null) //Exist DataSets-Folder under LD0/LLN0
                                    {
                                        CDataSet NewDataSet = new CDataSet();
                                        NewDataSet.Name = Sub[1];
                                        NewDataSet.Text = Sub[1];
                                        Project.AddElement(FC, NewDataSet);
                                    }
                                    else
                                    {
                                        //LD0: DataSets under LD0 node direktly -> DSName = LD0$DataSetName
                                        FC = Project.GetElementByPath_New(Root.Name + "$" + DeviceName + "$" + Sub[0], '$');
                                        // The lookup above uses the same path string as the LN0
                                        // lookup. When no DataSets folder exists yet, one is
                                        // created there with Server-target properties, unlike the
                                        // Client-target folders made for LLN0, and later data sets
                                        // find it through the first lookup.
                                        if (FC != null)
                                        {
                                            CFolderDataSet CFD = new CFolderDataSet();
                                            CFD.GetMyProperties(CGlobal.ENUM_61850_TARGET.Server);
                                            CFD.Name = "DataSets";
                                            CFD.Text = CFD.Name;
                                            Project.AddElement(FC, CFD);

                                            CDataSet NewDataSet = new CDataSet();
                                            NewDataSet.Name = Sub[1];
                                            NewDataSet.Text = Sub[1];
                                            Project.AddElement(CFD, NewDataSet);
                                        }
                                        else uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR,
                                            CLanguageModel.GetText("sBrowse_GetNameListDeviceError"), Item);
                                    }
                                }
                                break;
                            // A BR or RP middle part gives a report, buffered for BR; GO gives a
                            // GOOSE block; anything else gives a data object. Each is added under
                            // the element at the first two parts.
                            case 3: //DO Ctrl/Vst/Mx
                                if (Sub[1] == "BR" || Sub[1] == "RP") //Report
                                {
                                    CReport NewReport = new CReport();
                                    NewReport.Name = Sub[2];
                                    NewReport.Text = Sub[2];
                                    NewReport.Buffered = Sub[1] == "BR";
                                    NewReport.GetMyProperties(CGlobal.ENUM_61850_TARGET.Client);
                                    Project.AddElement(LN0, NewReport);
                                }
                                else if (Sub[1] == "GO") //Goose
                                {
                                    CGoose iGoose = new CGoose();
                                    iGoose.Name = Sub[2];
                                    iGoose.Text = Sub[2];
                                    iGoose.GetMyProperties(CGlobal.ENUM_61850_TARGET.Client);
                                    Project.AddElement(LN0, iGoose);
                                }
                                else
                                {
                                    CDataObject DO = new CDataObject();
                                    DO.Name = Sub[2];
                                    DO.Text = Sub[2];
                                    Project.AddElement(LN0, DO);
                                }
                                break;
                            // Four or more parts make a data attribute from the last part under
                            // the rest; for example, XCBR1$ST$Pos$stVal adds stVal under
                            // XCBR1$ST$Pos.
                            default:
                                CDataAttribute DA = new CDataAttribute();
                                DA.Name = Sub[Sub.Length - 1];
                                DA.Text = Sub[Sub.Length - 1];
                                Project.AddElement(LN0, DA);

                                //Get parent (FC)
                                IBaseElement P1 = Project.GetParentByType(DA, typeof(CFunctionConstraint));
                                if (P1 != null)
                                    DA.FC = P1.Name;
                                break;
                        }
                    }
                }
            }
            else uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR,
                CLanguageModel.GetText("sBrowse_GetNameListDeviceError"), DeviceName);
        }

        private List<string> GetEntry(string sItem)
        {
            return new List<string>(new string[] { sItem });
        }

    }
}
