/*
 * Runs an MMS client session over TCP: callers queue IService jobs in JobList, Connect opens the
 * socket and starts a polling thread, and that thread sends each job's request in turn and waits
 * for its answer. Incoming bytes arrive through the TCP client's ReceiveNewData event. They are
 * joined with any leftover partial message, unwrapped by CISOManager and then classified by MMS
 * PDU tag, and matching responses go to the head job's Response. Only JobList[0] is ever active,
 * so jobs run one at a time in list order. Timeouts, aborts and server errors are reported through
 * StatusChanged, and unexpected PDUs are also written to uiStatusBox, which Decode uses directly
 * and so should be set before data arrives.
 */
using _61850ConfiguratorV3.Browsing.Engine.OSI;
using _61850ConfiguratorV3.Browsing.Engine.Service;
using _61850ConfiguratorV3.Engine;
using _61850ConfiguratorV3.GUI.UserInterface;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace _61850ConfiguratorV3.Browsing.Engine
{
    internal class CMMS
    {
        /// <summary>
        /// Raised with each raw chunk from the TCP client before reassembly or decoding, so
        /// listeners see exactly what arrived, including fragments and bytes that are later
        /// dropped.
        /// </summary>
        public delegate void ReceiveNewDataEventHandler(byte[] aData);
        public event ReceiveNewDataEventHandler ReceiveNewData;

        /// <summary>
        /// Raised from ThreadBrowse for timeouts and aborts and from Decode_ConfirmedError for
        /// server errors; handlers run on whichever thread raises it.
        /// </summary>
        public delegate void StatusChangedEventHandler(ENUM_Status Status);
        public event StatusChangedEventHandler StatusChanged;

        /// <summary>
        /// Timeout_Connect covers both never getting a connection and an empty job list for
        /// C_CONNECT_TIMEOUT seconds; Timeout_Job means no bytes arrived for a sent request in that
        /// time.
        /// </summary>
        public enum ENUM_Status
        {
            Timeout_Connect,
            Timeout_Job,
            Error,
            Abort
        };

        /// <summary>
        /// Seconds; the same value is the connect wait, the idle wait with an empty JobList and the
        /// silence limit for a sent request.
        /// </summary>
        private const int C_CONNECT_TIMEOUT = 10;
        private const int C_PORT = 102;

        #region Variables

        public bool Connected { get; set; }
        /// <summary>
        /// Queue of pending jobs; only index 0 is sent, and the browse thread removes it once its
        /// status is RECEIVED. Both ThreadBrowse and the receive handler read and change this list.
        /// </summary>
        public List<IService> JobList { get; set; }
        public uiStatusBox uiStatusBox { get; set; }

        private CtcpipClient _cTcpIpClient = new CtcpipClient();

        private CISOManager _cISOManager = new CISOManager();

        /// <summary>
        /// Ticks of the last send or the last received chunk; ThreadBrowse measures the SENT
        /// timeout from here, so a response that keeps trickling in never times out.
        /// </summary>
        private long _tTimeNowReq;

        /// <summary>
        /// Next MMS invoke ID; starts at 1 and GetInvokeID wraps it from UInt32.MaxValue back to 1,
        /// so 0 is never issued.
        /// </summary>
        private uint _uiInvokeID = 1;

        private Thread _trdTreadBrowse;

        /// <summary>
        /// Tail of a message whose length exceeded the bytes received so far; it is put in front of
        /// the next chunk and then cleared.
        /// </summary>
        private byte[] _aRemainData;

        #endregion

        #region  Konstruktor

        /// <summary>
        /// Hooks the TCP client events once per instance; nothing in this class unsubscribes them.
        /// </summary>
        public CMMS()
        {
            JobList = new List<IService>();
            _cTcpIpClient.ClientConnected += _cTcpIpClient_ClientConnected;
            _cTcpIpClient.ReceiveNewData += _cTcpIpClient_ReceiveNewData;
        }
        #endregion

        /// <summary>
        /// Starts the TCP connection to sIP on port 102, then a new browse thread. Jobs may be
        /// queued before or after this, because the thread waits up to C_CONNECT_TIMEOUT seconds
        /// for both a connection and a non-empty JobList. A second call starts another thread and
        /// replaces the reference that ThreadAbort uses.
        /// </summary>
        public void Connect(string sIP)
        {
            _cTcpIpClient.Connect(sIP, C_PORT);

            _trdTreadBrowse = new Thread(ThreadBrowse);
            _trdTreadBrowse.Name = "BrowseThread";
            _trdTreadBrowse.Start();
        }

        /// <summary>
        /// Polling loop, one pass every 20 ms, that drives the head job through IDLE, SENT and
        /// RECEIVED or ABORT. tTimeNow is refreshed only on passes where jobs exist and the socket
        /// is connected, so it marks the last moment work could proceed. Ten seconds past it with
        /// either no connection or no jobs ends the session with Timeout_Connect. Example: the last
        /// job is removed at t=3 s and nothing new is queued, so at about t=13 s the connection is
        /// closed and the thread exits.
        /// </summary>
        private void ThreadBrowse()
        {
            var tTimeNow = System.DateTime.Now.Ticks;
            bool bLoop = true;

            while (bLoop)
            {
                if (JobList.Count > 0)
                {
                    if (_cTcpIpClient.ClientIsConnected)
                    {
                        tTimeNow = System.DateTime.Now.Ticks;

                        switch (JobList[0].Status)
                        {
                            // Builds the request with a fresh invoke ID and marks it SENT before
                            // sending, so the receive handler already accepts a reply that comes
                            // back at once; then the response timer starts.
                            case CServiceBase.ENUM_STATUS.IDLE:
                                byte[] aRequest = JobList[0].Request(GetInvokeID);

                                JobList[0].Status = CServiceBase.ENUM_STATUS.SENT;
                                _tTimeNowReq = System.DateTime.Now.Ticks;
                                _cTcpIpClient.SendData(aRequest);
                                break;
                            case CServiceBase.ENUM_STATUS.SENT:
                                // _tTimeNowReq is also reset by every received chunk, so this
                                // fires only after 10 s with no bytes at all, not 10 s in total.
                                if ((new System.TimeSpan(System.DateTime.Now.Ticks - _tTimeNowReq).TotalSeconds) >= C_CONNECT_TIMEOUT)
                                {
                                    _cTcpIpClient.CloseConnection(false);
                                    JobList.Clear();

                                    if (StatusChanged != null)
                                        StatusChanged(ENUM_Status.Timeout_Job);

                                    bLoop = false;
                                }

                                break;
                            // The head job was answered; dropping it makes the next job the head,
                            // and that job is sent on the following pass.
                            case CServiceBase.ENUM_STATUS.RECEIVED:
                                JobList.RemoveAt(0);
                                break;
                            case CServiceBase.ENUM_STATUS.ABORT:
                                _cTcpIpClient.CloseConnection(false);
                                JobList.Clear();

                                if (StatusChanged != null)
                                    StatusChanged(ENUM_Status.Abort);

                                bLoop = false;
                                break;
                        }

                    }
                    else
                    {
                        // Jobs are waiting but the socket is not connected; give up 10 s after the
                        // last connected pass or after the thread started.
                        if ((new System.TimeSpan(System.DateTime.Now.Ticks - tTimeNow).TotalSeconds) >= C_CONNECT_TIMEOUT)
                        {
                            _cTcpIpClient.CloseConnection(false);
                            JobList.Clear();

                            if (StatusChanged != null)
                                StatusChanged(ENUM_Status.Timeout_Connect);

                            bLoop = false;
                            return;
                        }
                    }
                }
                else
                {
                    // With no jobs the session is closed after 10 s of an empty list, and this is
                    // also reported as Timeout_Connect.
                    if ((new System.TimeSpan(System.DateTime.Now.Ticks - tTimeNow).TotalSeconds) >= C_CONNECT_TIMEOUT)
                    {
                        _cTcpIpClient.CloseConnection(false);
                        JobList.Clear();

                        if (StatusChanged != null)
                            StatusChanged(ENUM_Status.Timeout_Connect);

                        bLoop = false;
                        return;
                    }
                }

                // Poll interval; it also bounds how long a RECEIVED job stays in the list before
                // removal, which AllJobsDone allows for.
                Thread.Sleep(20);
            }
        }
        /// <summary>
        /// Stops the browse thread with Thread.Abort, empties the queue and closes the socket.
        /// Decode also calls it on the receive path for unexpected PDUs and after a conclude
        /// response; because it clears JobList, the decode loop in the receive handler ends on its
        /// next check.
        /// </summary>
        public void ThreadAbort()
        {
            if (_trdTreadBrowse != null)
                _trdTreadBrowse.Abort();
            JobList.Clear();
            _cTcpIpClient.CloseConnection(false);
        }



        #region Events


        private void _cTcpIpClient_ClientConnected(System.Net.Sockets.TcpClient Client)
        {

        }

        /// <summary>
        /// Reassembles and dispatches incoming bytes. The timer is reset first so that any traffic,
        /// even a fragment, keeps the head request alive. Bytes are decoded only while the head job
        /// is SENT; otherwise the chunk is discarded after the raw event, together with any saved
        /// remainder already merged into it.
        /// </summary>
        private void _cTcpIpClient_ReceiveNewData(byte[] aData)
        {
            _tTimeNowReq = System.DateTime.Now.Ticks;

            if (ReceiveNewData != null)
                ReceiveNewData(aData);

            var lData = new List<Byte>(aData);

            // The saved partial message goes in front so that CISOManager sees the message from
            // its start.
            if (_aRemainData != null)
            {
                lData.InsertRange(0, _aRemainData);
                _aRemainData = null;
            }

            if (JobList.Count > 0 && JobList[0].Status == CServiceBase.ENUM_STATUS.SENT)
            {
                // One chunk may carry several messages; decoding goes on while bytes and jobs
                // remain.
                while (lData.Count > 0 && JobList.Count > 0)
                {
                    CISOManager.ENUM_STATE eState = _cISOManager.Decode(lData, JobList[0]);

                    // A complete MMS PDU is in lData; Decode classifies it and hands it to the
                    // head job.
                    if (eState == CISOManager.ENUM_STATE.Received)
                    {
                        Decode(lData);
                        _aRemainData = null;
                    }
                    else if (eState != CISOManager.ENUM_STATE.MoreFollows)
                    {
                        // The message is longer than what has arrived: keep the rest and wait for
                        // the next chunk. MoreFollows skips this branch and simply continues the
                        // loop without saving anything.
                        if (eState == CISOManager.ENUM_STATE.MsgLenNotComlete)
                        {
                            _aRemainData = new byte[lData.Count];
                            Array.Copy(lData.ToArray(), 0, _aRemainData, 0, _aRemainData.Length);
                            return;
                        }
                        else if (eState == CISOManager.ENUM_STATE.Abort)
                        {
                            // Marks the head job so that the browse thread closes the connection
                            // and raises StatusChanged(Abort).
                            JobList[0].Status = CServiceBase.ENUM_STATUS.ABORT;
                        }
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Encodes the current invoke ID big-endian, given a little-endian BitConverter, and then
        /// increments it. Values up to 65535 give two bytes, up to 16777215 three, and larger
        /// values four. Examples: 5 gives {0x00,0x05}, 300 gives {0x01,0x2C}, and 70000 (0x011170)
        /// gives {0x01,0x11,0x70}. It is passed as a delegate to each job's Request, so every call
        /// uses up one ID.
        /// </summary>
        public byte[] GetInvokeID()
        {
            byte[] aInvokeIDBytesRev;

            //Convert InvokeID
            if (_uiInvokeID <= 255)
                aInvokeIDBytesRev = BitConverter.GetBytes((Int16)Convert.ToByte(_uiInvokeID));
            else if (_uiInvokeID <= 65535)
                aInvokeIDBytesRev = BitConverter.GetBytes(Convert.ToUInt16(_uiInvokeID));
            else if (_uiInvokeID <= 16777215)
            {
                // Takes the low three bytes of the little-endian UInt32; the reverse below turns
                // them into the three big-endian bytes.
                byte[] aInvokeIDBytes = BitConverter.GetBytes(Convert.ToUInt32(_uiInvokeID));
                aInvokeIDBytesRev = new byte[3];
                aInvokeIDBytesRev[0] = aInvokeIDBytes[0];
                aInvokeIDBytesRev[1] = aInvokeIDBytes[1];
                aInvokeIDBytesRev[2] = aInvokeIDBytes[2];
            }
            else
                aInvokeIDBytesRev = BitConverter.GetBytes(Convert.ToUInt32(_uiInvokeID));

            if (_uiInvokeID == UInt32.MaxValue)
                _uiInvokeID = 1;
            else
                _uiInvokeID += 1;

            return aInvokeIDBytesRev.Reverse().ToArray();
        }

        /// <summary>
        /// True when nothing is queued, or when only one job is left and it is already RECEIVED but
        /// not yet removed by the 20 ms browse pass. A single job in any other state, or two or
        /// more jobs, counts as pending.
        /// </summary>
        public bool AllJobsDone()
        {
            if (JobList.Count == 0)
                return true;
            if (JobList.Count == 1 && JobList[0].Status == CServiceBase.ENUM_STATUS.RECEIVED)
                return true;
            return false;
        }

        #region Decode

        /// <summary>
        /// Reads the outer MMS PDU tag with CASN1.Decode and routes by it. Confirmed responses and
        /// errors go to their own decoders. Initiate and conclude responses go straight to the head
        /// job, and a conclude response then ends the session through ThreadAbort. Every other
        /// listed PDU type writes an error line to uiStatusBox and tears the session down. An
        /// unlisted tag is ignored, so the head job stays SENT until the silence timeout.
        /// </summary>
        private void Decode(List<byte> lData)
        {
            CASN1.CASN1Data Data = CASN1.Decode(lData);

            switch (Data.Tag)
            {
                case (ushort)CASN1.ENUM_MMS_PDU.confirmedRequestPDU:
                    uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_MMSServiceError"), "Confirmed Request", "", "");
                    ThreadAbort();
                    break;
                case (ushort)CASN1.ENUM_MMS_PDU.confirmedResponsePDU:
                    Decode_ConfirmedResponse(lData);
                    break;
                case (ushort)CASN1.ENUM_MMS_PDU.confirmedErrorPDU:
                    Decode_ConfirmedError(lData);
                    break;
                case (ushort)CASN1.ENUM_MMS_PDU.unconfirmedPDU:
                    uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_MMSServiceError"), "Unconfirmed PDU", "", "");
                    ThreadAbort();
                    break;
                case (ushort)CASN1.ENUM_MMS_PDU.rejectPDU:
                    uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_MMSServiceReject"), "", "", "");
                    ThreadAbort();
                    break;
                case (ushort)CASN1.ENUM_MMS_PDU.cancelRequestPDU:
                    uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_MMSServiceError"), "Cancel Request", "", "");
                    ThreadAbort();
                    break;
                case (ushort)CASN1.ENUM_MMS_PDU.cancelResponsePDU:
                    uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_MMSServiceError"), "Cancel Response", "", "");
                    ThreadAbort();
                    break;
                case (ushort)CASN1.ENUM_MMS_PDU.cancelErrorPDU:
                    uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_MMSServiceError"), "Cancel Error", "", "");
                    ThreadAbort();
                    break;
                case (ushort)CASN1.ENUM_MMS_PDU.initiateRequestPDU:
                    uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_MMSServiceError"), "Initiate Request", "", "");
                    ThreadAbort();
                    break;
                case (ushort)CASN1.ENUM_MMS_PDU.initiateResponsePDU:
                    if (JobList.Count > 0)
                        JobList[0].Response(lData);
                    break;
                case (ushort)CASN1.ENUM_MMS_PDU.initiateErrorPDU:
                    uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_MMSServiceError"), "Initiate Errort", "", "");
                    ThreadAbort();
                    break;
                case (ushort)CASN1.ENUM_MMS_PDU.concludeRequestPDU:
                    uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_MMSServiceError"), "'Conclude Requestt", "", "");
                    ThreadAbort();
                    break;
                case (ushort)CASN1.ENUM_MMS_PDU.concludeResponsePDU:
                    if (JobList.Count > 0)
                        JobList[0].Response(lData);
                    ThreadAbort();
                    break;
                case (ushort)CASN1.ENUM_MMS_PDU.concludeErrorPDU:
                    uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_MMSServiceError"), "Conclude Error", "", "");
                    ThreadAbort();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Calls CASN1.Decode twice and switches on the second tag, which selects the confirmed
        /// service. The four browsing services are passed to the head job's Response; any other tag
        /// is only reported by name, and the job stays SENT.
        /// </summary>
        private void Decode_ConfirmedResponse(List<byte> lData)
        {
            CASN1.CASN1Data Data = CASN1.Decode(lData);
            Data = CASN1.Decode(lData);

            switch (Data.Tag)
            {
                case (ushort)CASN1.ENUM_MMS_PDU_ConfirmedServiceResponse.getNameList:
                    JobList[0].Response(lData);
                    break;
                case (ushort)CASN1.ENUM_MMS_PDU_ConfirmedServiceResponse.read:
                    JobList[0].Response(lData);
                    break;
                case (ushort)CASN1.ENUM_MMS_PDU_ConfirmedServiceResponse.getVariableAccessAttributes:
                    JobList[0].Response(lData);
                    break;
                case (ushort)CASN1.ENUM_MMS_PDU_ConfirmedServiceResponse.getNamedVariableListAttributes:
                    JobList[0].Response(lData);
                    break;
                default:
                    // Names are indexed by service tag number, so position n holds the entry
                    // labelled (n); GetPDUName turns tag 5 into "write (5)".
                    string[] sPDU = new[] {"status (0)", "getNameList (1)", "identify (2)", "rename (3)", "read (4)", "write (5)",
                                        "getVariableAccessAttributes (6)", "defineNamedVariable (7)", "defineScatteredAccess (8)", 
                                        "getScatteredAccessAttributes (9)", "deleteVariableAccess (10)", "defineNamedVariableList (11)",
                                        "getNamedVariableListAttributes (12)", "deleteNamedVariableList (13)", "defineNamedType (14)", 
                                        "getNamedTypeAttributes (15)", "deleteNamedType (16)", "input (17)", "output (18)",
                                        "takeControl (19)", "relinquishControl (20)", "defineSemaphore (21)", "deleteSemaphore (22)", 
                                        "reportSemaphoreStatus (23)", "reportPoolSemaphoreStatus (24)", "reportSemaphoreEntryStatus (25)",
                                        "initiateDownloadSequence (26)", "downloadSegment (27)", "terminateDownloadSequence (28)", 
                                        "initiateUploadSequence (29)", "uploadSegment (30)", "terminateUploadSequence (31)",
                                        "requestDomainDownload (32)", "requestDomainUpload (33)", "loadDomainContent (34)", 
                                        "storeDomainContent (35)",  "deleteDomain (36)", "getDomainAttributes (37)", 
                                        "createProgramInvocation (38)",  "deleteProgramInvocation (39)", "start (40)", "stop (41)",
                                        "resume (42)", "reset (43)", "kill (44)", "getProgramInvocationAttributes (45)", 
                                        "obtainFile (46)", "defineEventCondition (47)", "deleteEventCondition (48)", 
                                        "getEventConditionAttributes (49)", "reportEventConditionStatus (50)", 
                                        "alterEventConditionMonitoring (51)", "triggerEvent (52)", "defineEventAction (53)", 
                                        "deleteEventAction (54)", "getEventActionAttributes (55)", "reportEventActionStatus (56)", 
                                        "defineEventEnrollment (57)", "deleteEventEnrollment (58)", "alterEventEnrollment (59)", 
                                        "reportEventEnrollmentStatus (60)", "getEventEnrollmentAttributes (61)", 
                                        "acknowledgeEventNotification (62)", "getAlarmSummary (63)", "getAlarmEnrollmentSummary (64)", 
                                        "readJournal (65)",  "writeJournal (66)", "initializeJournal (67)", "reportJournalStatus (68)", 
                                        "createJournal (69)", "deleteJournal (70)", "getCapabilityList (71)", "fileOpen (72)",
                                        "fileRead (73)", "fileClose (74)", "fileRename (75)", "fileDelete (76)", "fileDirectory (77)",
                                        "unsolicitedStatus (78)", "informationReport (79)", "eventNotification (80)",
                                        "attachToEventCondition (81)", "attachToSemaphore (82)", "conclude (83)", "cancel (84)", 
                                        "getDataExchangeAttributes (85)", "exchangeData (86)", "defineAccessControlList (87)", 
                                        "getAccessControlListAttributes (88)", "reportAccessControlledObjects (89)", 
                                        "deleteAccessControlList (90)", "alterAccessControl (91)",  "reconfigureProgramInvocation (92)"
                    };

                    uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_MMSServiceError"), GetPDUName(sPDU, Data.Tag), "", "");

                    break;
            }
        }

        /// <summary>
        /// Walks the confirmed-error PDU with successive CASN1 reads: one Decode, then GetLenAndTag
        /// to check for serviceError. For a serviceError, two more reads reach the error class tag,
        /// and in each case one more read gives the error code, whose tag indexes that class's name
        /// table. A class tag that matches no case writes nothing. StatusChanged(Error) is raised
        /// on every path, but the head job's status is left unchanged.
        /// </summary>
        private void Decode_ConfirmedError(List<byte> lData)
        {
            string[] sPDU = null;

            ushort iPDUTagTmp = CASN1.Decode(lData).Tag;
            CASN1.TagAndLen Data = CASN1.GetLenAndTag(lData);

            if (Data.Tag == (ushort)CASN1.ENUM_MMS_PDU_ConfirmedError.serviceError)
            {
                CASN1.TagAndLen Data2 = CASN1.GetLenAndTag(lData);
                Data2 = CASN1.GetLenAndTag(lData);

                switch (Data2.Tag)
                {
                    // Each case follows the same pattern; a code tag beyond its table, for example
                    // 9 in the five-entry vmd-state table, is shown as the bare number.
                    case (ushort)CASN1.ENUM_MMS_PDU_ConfirmedError.serviceError_vmd_state_Present:
                        Data2 = CASN1.GetLenAndTag(lData);
                        sPDU = new[] { "other (0)", "vmd-state-conflict (1)", "vmd-operational-problem (2)", "domain-transfer-problem (3)", "state-machine-id-invalid (4)" };
                        uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_MMSServiceErrorDesc"), "vmd-state [0]", GetPDUName(sPDU, Data2.Tag), "");
                        break;
                    case (ushort)CASN1.ENUM_MMS_PDU_ConfirmedError.serviceError_application_reference_Present:
                        Data2 = CASN1.GetLenAndTag(lData);
                        sPDU = new[] { "other (0)", "application-unreachable (1)", "connection-lost (2)", "application-reference-invalid (3)", "context-unsupported (4)" };
                        uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_MMSServiceErrorDesc"), "application-reference [1]", GetPDUName(sPDU, Data2.Tag), "");
                        break;
                    case (ushort)CASN1.ENUM_MMS_PDU_ConfirmedError.serviceError_definition_Present:
                        Data2 = CASN1.GetLenAndTag(lData);
                        sPDU = new[] { "other (0)", "object-undefined (1)", "invalid-address (2)", "type-unsupported (3)", "type-inconsistent (4)", "object-exists (5)", "object-attribute-inconsistent (6)" };
                        uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_MMSServiceErrorDesc"), "definition [2]", GetPDUName(sPDU, Data2.Tag), "");
                        break;
                    case (ushort)CASN1.ENUM_MMS_PDU_ConfirmedError.serviceError_resource_Present:
                        Data2 = CASN1.GetLenAndTag(lData);
                        sPDU = new[] { "other (0)", "memory-unavailable (1)", "processor-resource-unavailable (2)", "mass-storage-unavailable (3)", "capability-unavailable (4)", "capability-unknown (5)" };
                        uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_MMSServiceErrorDesc"), "resource [3]", GetPDUName(sPDU, Data2.Tag), "");
                        break;
                    case (ushort)CASN1.ENUM_MMS_PDU_ConfirmedError.serviceError_service_Present:
                        Data2 = CASN1.GetLenAndTag(lData);
                        sPDU = new[] { "other (0)", "primitives-out-of-sequence (1)", "object-state-conflict (2)", "reserved (3)", "continuation-invalid (4)", "object-constraint-conflict (5)" };
                        uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_MMSServiceErrorDesc"), "service [4]", GetPDUName(sPDU, Data2.Tag), "");
                        break;
                    case (ushort)CASN1.ENUM_MMS_PDU_ConfirmedError.serviceError_service_preempt_Present:
                        Data2 = CASN1.GetLenAndTag(lData);
                        sPDU = new[] { "other (0)", "timeout (1)", "deadlock (2)", "cancel (3)" };
                        uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_MMSServiceErrorDesc"), "service-preempt [5]", GetPDUName(sPDU, Data2.Tag), "");
                        break;
                    case (ushort)CASN1.ENUM_MMS_PDU_ConfirmedError.serviceError_time_resolution_Present:
                        Data2 = CASN1.GetLenAndTag(lData);
                        sPDU = new[] { "other (0)", "unsupportable-time-resolution (1)" };
                        uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_MMSServiceErrorDesc"), "time-resolution [6]", GetPDUName(sPDU, Data2.Tag), "");
                        break;
                    case (ushort)CASN1.ENUM_MMS_PDU_ConfirmedError.serviceError_access_Present:
                        Data2 = CASN1.GetLenAndTag(lData);
                        sPDU = new[] { "other (0)", "object-access-unsupported (1)", "object-non-existent (2)", "object-access-denied (3)", "object-invalidated (4)" };
                        uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_MMSServiceErrorDesc"), "access [7]", GetPDUName(sPDU, Data2.Tag), "");
                        break;
                    case (ushort)CASN1.ENUM_MMS_PDU_ConfirmedError.serviceError_initiate_Present:
                        Data2 = CASN1.GetLenAndTag(lData);
                        sPDU = new[] { "other (0)", "reserved (1)", "reserved (2)", "max-services-outstanding-calling-insufficient (3)", "max-services-outstanding-called-insufficient (4)", "service-CBB-insufficient (5)", "parameter-CBB-insufficient (6)", "nesting-level-insufficient (7)" };
                        uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_MMSServiceErrorDesc"), "initiate [8]", GetPDUName(sPDU, Data2.Tag), "");
                        break;
                    case (ushort)CASN1.ENUM_MMS_PDU_ConfirmedError.serviceError_conclude_Present:
                        Data2 = CASN1.GetLenAndTag(lData);
                        sPDU = new[] { "other (0)", "further-communication-required (1)" };
                        uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_MMSServiceErrorDesc"), "conclude [9] ", GetPDUName(sPDU, Data2.Tag), "");
                        break;
                    case (ushort)CASN1.ENUM_MMS_PDU_ConfirmedError.serviceError_cancel_Present:
                        Data2 = CASN1.GetLenAndTag(lData);
                        sPDU = new[] { "other (0)", "invoke-id-unknown (1)", "cancel-not-possible (2)" };
                        uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_MMSServiceErrorDesc"), "cancel [10]", GetPDUName(sPDU, Data2.Tag), "");
                        break;
                    case (ushort)CASN1.ENUM_MMS_PDU_ConfirmedError.serviceError_file_Present:
                        Data2 = CASN1.GetLenAndTag(lData);
                        sPDU = new[] { "other (0)", "filename-ambiguous (1)", "file-busy (2)", "filename-syntax-error (3)", "content-type-invalid (4)", "position-invalid (5)", "file-access-denied (6)", "file-non-existent (7)", "duplicate-filename (8)", "insufficient-space-in-filestore (9)" };
                        uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_MMSServiceErrorDesc"), "file [10]", GetPDUName(sPDU, Data2.Tag), "");
                        break;
                }
            }
            else
                uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_MMSServiceError"), "modifierPosition", "", "");

            if (StatusChanged != null)
                StatusChanged(ENUM_Status.Error);
        }

        /// <summary>
        /// Bounds-checked lookup: a tag inside the array returns the stored label, and anything
        /// else, negatives included, returns the number as text, so 200 gives "200".
        /// </summary>
        private static string GetPDUName(string[] sPDU, int iTag)
        {
            if (iTag >= 0 && iTag < sPDU.Length)
                return sPDU[iTag];
            return iTag.ToString();
        }
        #endregion
    }
}
