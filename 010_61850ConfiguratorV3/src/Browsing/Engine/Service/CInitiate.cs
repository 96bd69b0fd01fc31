/*
 * Builds the byte message that proposes an association and parses the peer's reply into properties
 * and flag objects. The constructor stores the caller's proposals in private fields and creates
 * empty flag holders. Request encodes those proposals back to front with CASN1, then adds the
 * CISO* layer headers, and reverses the list once at the end. Response consumes a received byte
 * list element by element, fills the public properties, ParameterCC and MMSService, raises
 * EventReceived, and sets Status to RECEIVED. Proposed values and returned values live in separate
 * members, so parsing a reply never changes what Request would send.
 */
using System;
using System.Collections.Generic;
using _61850ConfiguratorV3.Browsing.Engine;
using System.Linq;
using System.Linq.Expressions;
using _61850ConfiguratorV3.Browsing.Engine.OSI;
    
namespace _61850ConfiguratorV3.Browsing.Engine.Service
{
    /// <summary>
    /// Status, which Response assigns, is not declared in this class, so it comes from
    /// CServiceBase.
    /// </summary>
    class CInitiate:CServiceBase,IService
    {

        /// <summary>
        /// Handlers receive the instance itself and read the parsed results from its properties.
        /// </summary>
        public delegate void ReceivedEventHandler(CInitiate Class);
        public event ReceivedEventHandler EventReceived;
        /// <summary>
        /// Set only by the constructor and read only by Request, so these proposals stay as given
        /// even after a response fills the public properties.
        /// </summary>
        private UInt32 RequestlocalDetailCalling;
        private Byte RequestProposedMaxSerOutstandingCalling;
        private Byte RequestProposedMaxSerOutstandingCalled;
        private Byte RequestProposedDataStructureNestingLevel;

        /// <summary>
        /// Filled by Response from outer tags 0 to 3. The two MaxSerOutstanding values are parsed
        /// as Int32 although they are proposed as Byte.
        /// </summary>
        public UInt32 LocalDetailCalled { get; set; }
        public Int32 MaxSerOutstandingCalling { get; set; }
        public Int32 MaxSerOutstandingCalled { get; set; }
        public Byte DataStructureNestingLevel { get; set; }      
        /// <summary>
        /// Set from tag 0 inside the nested set that Response handles under outer tag 4.
        /// </summary>
        public Int32 VersionNumber { get; set; }

        /// <summary>
        /// Flags filled from the bit string under nested tag 1. Every flag stays false until a
        /// response containing that element has been parsed.
        /// </summary>
        public class CParaCC
        {
            public bool cei{get;set;}
            public bool real{get;set;}
            public bool str1{get;set;}
            public bool str2{get;set;}
            public bool vnam{get;set;}
            public bool valt{get;set;}
            public bool vadr{get;set;}
            public bool vsca{get;set;}
            public bool tpy{get;set;}
            public bool vlis{get;set;}
        }
        public CParaCC ParameterCC { get; set; }


        /// <summary>
        /// Each block between the separator lines maps to one byte of the services bit string read
        /// in Response. The first block covers bytes 0 and 1, and the last block has only five
        /// flags, taken from bits 3 to 7 of byte 10.
        /// </summary>
        public class CMMSServices
        {
            public bool DefineNamedVariable {get;set;}
            public bool GetVariableNamedVariable {get;set;}
            public bool Write {get;set;}
            public bool Read {get;set;}
            public bool Rename {get;set;}
            public bool Identify {get;set;}
            public bool GetNameList {get;set;}
            public bool Status {get;set;}
            public bool GetNamedTypeAttributes {get;set;}
            public bool DefineNamedType {get;set;}
            public bool DeleteNamedVariableList {get;set;}
            public bool GetNamedVariableListAttributes {get;set;}
            public bool DefineNamedVariableList {get;set;}
            public bool DeleteVariableAccess {get;set;}
            public bool GetScatteredAccessAttributes {get;set;}
            public bool DefineScatteredAccess {get;set;}
            ////////
            public bool reportSemaphoreStatus {get;set;}
            public bool deleteSemaphore {get;set;}
            public bool defineSemaphore {get;set;}
            public bool relinquishControl {get;set;}
            public bool takeControl {get;set;}
            public bool output {get;set;}
            public bool input {get;set;}
            public bool deleteNamedType {get;set;}
            ////////
            public bool terminateUploadSequence {get;set;}
            public bool uploadSegment {get;set;}
            public bool initiateUploadSequence {get;set;}
            public bool terminateDownloadSequence {get;set;}
            public bool downloadSegment {get;set;}
            public bool initiateDownloadSequence {get;set;}
            public bool reportSemaphoreEntryStatus {get;set;}
            public bool reportPoolSemaphoreStatus {get;set;}
            ////////
            public bool deleteProgramInvocation {get;set;}
            public bool createProgramInvocation {get;set;}
            public bool getDomainAttributes {get;set;}
            public bool deleteDomain {get;set;}
            public bool storeDomainContent {get;set;}
            public bool loadDomainContent {get;set;}
            public bool DomainUpload {get;set;}
            public bool DomainDownload {get;set;}
            ////////
            public bool defineEventCondition {get;set;}
            public bool obtainFile {get;set;}
            public bool getProgramInvocationAttributes {get;set;}
            public bool kill {get;set;}
            public bool reset {get;set;}
            public bool resume {get;set;}
            public bool stop {get;set;}
            public bool start {get;set;}
            ////////
            public bool getEventActionAttributes {get;set;}
            public bool deleteEventAction {get;set;}
            public bool defineEventAction {get;set;}
            public bool triggerEvent {get;set;}
            public bool alterEventConditionMonitoring {get;set;}
            public bool reportEventConditionStatus {get;set;}
            public bool getEventConditionAttributes {get;set;}
            public bool deleteEventCondition {get;set;}
            ////////
            public bool getAlarmSummary {get;set;}
            public bool acknowledgeEventNotification {get;set;}
            public bool getEventEnrollmentAttributes {get;set;}
            public bool reportEventEnrollmentStatus {get;set;}
            public bool alterEventEnrollment {get;set;}
            public bool deleteEventEnrollment {get;set;}
            public bool defineEventEnrollment {get;set;}
            public bool reportEventActionStatus {get;set;}
            ////////
            public bool getCapabilityList {get;set;}
            public bool deleteJournal {get;set;}
            public bool createJournal {get;set;}
            public bool reportJournalStatus {get;set;}
            public bool initializeJournal {get;set;}
            public bool writeJournal {get;set;}
            public bool readJournal {get;set;}
            public bool getAlarmEnrollmentSummary {get;set;}
            ////////
            public bool informationReport {get;set;}
            public bool unsolicitedStatus {get;set;}
            public bool FileDirectory {get;set;}
            public bool FileDelete {get;set;}
            public bool FileRename {get;set;}
            public bool FileClose {get;set;}
            public bool FileRead {get;set;}
            public bool FileOpen {get;set;}
            ////////
            public bool Cancel {get;set;}
            public bool Conclude {get;set;}
            public bool AttatchToSemaphore {get;set;}
            public bool AttatchToEventCondition {get;set;}
            public bool EventNotification {get;set;}
        }
        public CMMSServices MMSService { get; set; }

        /// <summary>
        /// Passed to CISO8650.GetMsg_ARRQ when Request adds that layer's header.
        /// </summary>
        public string Authentication { get; set; }


        /// <summary>
        /// Both flag objects are created here so that Response can assign their properties without
        /// a null check.
        /// </summary>
        public CInitiate(string sAuthentication, UInt32 ilocalDetailCalling, Byte byProposedMaxSerOutstandingCalling, Byte byProposedMaxSerOutstandingCalled, Byte byProposedDataStructureNestingLevel)
        {
            this.Authentication = sAuthentication;
            this.RequestlocalDetailCalling = ilocalDetailCalling;
            this.RequestProposedMaxSerOutstandingCalling = byProposedMaxSerOutstandingCalling;
            this.RequestProposedMaxSerOutstandingCalled = byProposedMaxSerOutstandingCalled;
            this.RequestProposedDataStructureNestingLevel = byProposedDataStructureNestingLevel;
            this.ParameterCC = new CParaCC();
            this.MMSService = new CMMSServices();
        }



        /// <summary>
        /// Parses in place and shrinks the caller's list with RemoveRange, so the caller must not
        /// reuse lData afterwards. The list must start at the first element inside the reply body,
        /// because no outer wrapper is stripped here. Parsing ends only after the nested services
        /// element is read, and the event and status update follow.
        /// </summary>
        public void Response(List<byte> lData)
        {
            Byte pTag;
            Byte pLength;
            bool bRepeat = true;
            while (bRepeat)
            {
                // Only the low four bits of the first byte select the case. For example, 0x80
                // gives tag 0, 0x83 gives tag 3, and the constructed header 0xA4 gives tag 4.
                pTag = Convert.ToByte(lData[0] & 0x0f);//128+0+0+lTag
                // The length is the single byte after the tag. Removing both header bytes leaves
                // lData pointing at the value.
                pLength = (Byte)(lData[1]); lData.RemoveRange(0, 2);
                switch (pTag)
                {
                    case 0:
                        // Nothing in this method advances past the value bytes, so the loop
                        // depends on each CTools reader taking them out of lData before the next
                        // header is read.
                        this.LocalDetailCalled = CTools.ToUInt32(lData, pLength);
                        break;
                    case 1:
                        MaxSerOutstandingCalling = CTools.ToInt32(lData, pLength);
                        break;
                    case 2:
                        MaxSerOutstandingCalled = CTools.ToInt32(lData, pLength);
                        break;
                    case 3:
                        // No length is passed here, so this element is read as one value byte.
                        DataStructureNestingLevel = CTools.ToByte(lData);
                        break;
                    // Tag 4 is a set whose header has already been removed. Its inner elements are
                    // then parsed in place, using the same tag and length scheme as the outer
                    // loop.
                    case 4:
                        while (bRepeat)
                        {
                            pTag = Convert.ToByte(lData[0] & 0x0f);//128+0+0+lTag
                            pLength = (Byte)(lData[1]); lData.RemoveRange(0, 2);
                            switch (pTag)
                            {
                                case 0://<integer>   0       0    Version number
                                    VersionNumber = CTools.ToInt32(lData, pLength);
                                    break;
                                case 1://<bit-string>1       1    Parameter CBB
                                    // The first content byte of a bit string is skipped before the
                                    // flag bytes are read; under BER it holds the count of unused
                                    // trailing bits.
                                    lData.RemoveRange(0, 1);
                                    // cei and real come from the second flag byte, and the other
                                    // eight flags come from the first.
                                    ParameterCC.cei = CTools.GetBit(lData[1], 5);
                                    ParameterCC.real = CTools.GetBit(lData[1], 7);
                                    ParameterCC.str1 = CTools.GetBit(lData[0], 7);
                                    ParameterCC.str2 = CTools.GetBit(lData[0], 6);
                                    ParameterCC.vnam = CTools.GetBit(lData[0], 5);
                                    ParameterCC.valt = CTools.GetBit(lData[0], 4);
                                    ParameterCC.vadr = CTools.GetBit(lData[0], 3);
                                    ParameterCC.vsca = CTools.GetBit(lData[0], 2);
                                    ParameterCC.tpy = CTools.GetBit(lData[0], 1);
                                    ParameterCC.vlis = CTools.GetBit(lData[0], 0);
                                    // Drops the two flag bytes just read, so the next header
                                    // starts at index 0. The length therefore has to be 3: one
                                    // skipped byte plus two flag bytes.
                                    lData.RemoveRange(0, 2);
                                    break;
                                case 2://<bit-string>2       2    Services supported calling
                                    // The unused-bits byte is skipped here too, so index i
                                    // addresses flag byte i. pLength still counts that skipped
                                    // byte.
                                    lData.RemoveRange(0, 1);
                                    // With pLength 12, indices 0 to 10 are decoded into
                                    // MMSService. At i == 11 the list drops pLength - 1 = 11
                                    // bytes, which are exactly the flag bytes just read.
                                    for (int i = 0; i < pLength; i++)
                                    {
                                        if (i == 0)
                                        {
                                            MMSService.DefineNamedVariable = CTools.GetBit(lData[i], 0);
                                            MMSService.GetVariableNamedVariable = CTools.GetBit(lData[i], 1);
                                            MMSService.Write = CTools.GetBit(lData[i], 2);
                                            MMSService.Read = CTools.GetBit(lData[i], 3);
                                            MMSService.Rename = CTools.GetBit(lData[i], 4);
                                            MMSService.Identify = CTools.GetBit(lData[i], 5);
                                            MMSService.GetNameList = CTools.GetBit(lData[i], 6);
                                            MMSService.Status = CTools.GetBit(lData[i], 7);
                                        }
                                        else if (i == 1)
                                        {
                                            MMSService.GetNamedTypeAttributes = CTools.GetBit(lData[i], 0);
                                            MMSService.DefineNamedType = CTools.GetBit(lData[i], 1);
                                            MMSService.DeleteNamedVariableList = CTools.GetBit(lData[i], 2);
                                            MMSService.GetNamedVariableListAttributes = CTools.GetBit(lData[i], 3);
                                            MMSService.DefineNamedVariableList = CTools.GetBit(lData[i], 4);
                                            MMSService.DeleteVariableAccess = CTools.GetBit(lData[i], 5);
                                            MMSService.GetScatteredAccessAttributes = CTools.GetBit(lData[i], 6);
                                            MMSService.DefineScatteredAccess = CTools.GetBit(lData[i], 7);
                                        }
                                        else if (i == 2)
                                        {
                                            MMSService.reportSemaphoreStatus = CTools.GetBit(lData[i], 0);
                                            MMSService.deleteSemaphore = CTools.GetBit(lData[i], 1);
                                            MMSService.defineSemaphore = CTools.GetBit(lData[i], 2);
                                            MMSService.relinquishControl = CTools.GetBit(lData[i], 3);
                                            MMSService.takeControl = CTools.GetBit(lData[i], 4);
                                            MMSService.output = CTools.GetBit(lData[i], 5);
                                            MMSService.input = CTools.GetBit(lData[i], 6);
                                            MMSService.deleteNamedType = CTools.GetBit(lData[i], 7);
                                        }
                                        else if (i == 3)
                                        {
                                            MMSService.terminateUploadSequence = CTools.GetBit(lData[i], 0);
                                            MMSService.uploadSegment = CTools.GetBit(lData[i], 1);
                                            MMSService.initiateUploadSequence = CTools.GetBit(lData[i], 2);
                                            MMSService.terminateDownloadSequence = CTools.GetBit(lData[i], 3);
                                            MMSService.downloadSegment = CTools.GetBit(lData[i], 4);
                                            MMSService.initiateDownloadSequence = CTools.GetBit(lData[i], 5);
                                            MMSService.reportSemaphoreEntryStatus = CTools.GetBit(lData[i], 6);
                                            MMSService.reportPoolSemaphoreStatus = CTools.GetBit(lData[i], 7);
                                        }
                                        else if (i == 4)
                                        {
                                            MMSService.deleteProgramInvocation = CTools.GetBit(lData[i], 0);
                                            MMSService.createProgramInvocation = CTools.GetBit(lData[i], 1);
                                            MMSService.getDomainAttributes = CTools.GetBit(lData[i], 2);
                                            MMSService.deleteDomain = CTools.GetBit(lData[i], 3);
                                            MMSService.storeDomainContent = CTools.GetBit(lData[i], 4);
                                            MMSService.loadDomainContent = CTools.GetBit(lData[i], 5);
                                            MMSService.DomainUpload = CTools.GetBit(lData[i], 6);
                                            MMSService.DomainDownload = CTools.GetBit(lData[i], 7);
                                        }
                                        else if (i == 5)
                                        {
                                            MMSService.defineEventCondition = CTools.GetBit(lData[i], 0);
                                            MMSService.obtainFile = CTools.GetBit(lData[i], 1);
                                            MMSService.getProgramInvocationAttributes = CTools.GetBit(lData[i], 2);
                                            MMSService.kill = CTools.GetBit(lData[i], 3);
                                            MMSService.reset = CTools.GetBit(lData[i], 4);
                                            MMSService.resume = CTools.GetBit(lData[i], 5);
                                            MMSService.stop = CTools.GetBit(lData[i], 6);
                                            MMSService.start = CTools.GetBit(lData[i], 7);
                                        }
                                        else if (i == 6)
                                        {
                                            MMSService.getEventActionAttributes = CTools.GetBit(lData[i], 0);
                                            MMSService.deleteEventAction = CTools.GetBit(lData[i], 1);
                                            MMSService.defineEventAction = CTools.GetBit(lData[i], 2);
                                            MMSService.triggerEvent = CTools.GetBit(lData[i], 3);
                                            MMSService.alterEventConditionMonitoring = CTools.GetBit(lData[i], 4);
                                            MMSService.reportEventConditionStatus = CTools.GetBit(lData[i], 5);
                                            MMSService.getEventConditionAttributes = CTools.GetBit(lData[i], 6);
                                            MMSService.deleteEventCondition = CTools.GetBit(lData[i], 7);
                                        }
                                        else if (i == 7)
                                        {
                                            MMSService.getAlarmSummary = CTools.GetBit(lData[i], 0);
                                            MMSService.acknowledgeEventNotification = CTools.GetBit(lData[i], 1);
                                            MMSService.getEventEnrollmentAttributes = CTools.GetBit(lData[i], 2);
                                            MMSService.reportEventEnrollmentStatus = CTools.GetBit(lData[i], 3);
                                            MMSService.alterEventEnrollment = CTools.GetBit(lData[i], 4);
                                            MMSService.deleteEventEnrollment = CTools.GetBit(lData[i], 5);
                                            MMSService.defineEventEnrollment = CTools.GetBit(lData[i], 6);
                                            MMSService.reportEventActionStatus = CTools.GetBit(lData[i], 7);
                                        }
                                        else if (i == 8)
                                        {
                                            MMSService.getCapabilityList = CTools.GetBit(lData[i], 0);
                                            MMSService.deleteJournal = CTools.GetBit(lData[i], 1);
                                            MMSService.createJournal = CTools.GetBit(lData[i], 2);
                                            MMSService.reportJournalStatus = CTools.GetBit(lData[i], 3);
                                            MMSService.initializeJournal = CTools.GetBit(lData[i], 4);
                                            MMSService.writeJournal = CTools.GetBit(lData[i], 5);
                                            MMSService.readJournal = CTools.GetBit(lData[i], 6);
                                            MMSService.getAlarmEnrollmentSummary = CTools.GetBit(lData[i], 7);
                                        }
                                        else if (i == 9)
                                        {
                                            MMSService.informationReport = CTools.GetBit(lData[i], 0);
                                            MMSService.unsolicitedStatus = CTools.GetBit(lData[i], 1);
                                            MMSService.FileDirectory = CTools.GetBit(lData[i], 2);
                                            MMSService.FileDelete = CTools.GetBit(lData[i], 3);
                                            MMSService.FileRename = CTools.GetBit(lData[i], 4);
                                            MMSService.FileClose = CTools.GetBit(lData[i], 5);
                                            MMSService.FileRead = CTools.GetBit(lData[i], 6);
                                            MMSService.FileOpen = CTools.GetBit(lData[i], 7);
                                        }
                                        else if (i == 10)
                                        {
                                            // Bits 0 to 2 of byte 10 are not mapped to any flag.
                                            MMSService.Cancel = CTools.GetBit(lData[i], 3);
                                            MMSService.Conclude = CTools.GetBit(lData[i], 4);
                                            MMSService.AttatchToSemaphore = CTools.GetBit(lData[i], 5);
                                            MMSService.AttatchToEventCondition = CTools.GetBit(lData[i], 6);
                                            MMSService.EventNotification = CTools.GetBit(lData[i], 7);
                                        }
                                        else if (i == 11)
                                        {
                                            // This is the only step in the loop that removes the
                                            // flag bytes. It is reached only when pLength is at
                                            // least 12.
                                            lData.RemoveRange(0, pLength - 1);
                                        }
                                    }
                                    // Clearing bRepeat ends the inner loop and the outer loop
                                    // together, so this element has to come last in the reply.
                                    bRepeat = false;
                                    break;
                            }
                        }
                        break;
                }
            }
         
            // Handlers run before Status is set to RECEIVED, so a handler that reads Status sees
            // the value it had before this call.
            if (EventReceived != null)
                EventReceived(this);

            Status = CServiceBase.ENUM_STATUS.RECEIVED;
        }

        /// <summary>
        /// Builds the message back to front. Each appended chunk must already be in reverse byte
        /// order, and each enclosing header is appended after its content, taking lResult.Count as
        /// the length it wraps. The single Reverse at the end then puts the outermost header first.
        /// </summary>
        public byte[] Request(Func<byte[]> FuncGetInvokeID)
        {
            List<Byte> lResult = new List<Byte>();
            // Both byte tables are sent as given, as the content of context tags 2 and 1 inside
            // the 0xA4 set.
            byte[] pProposedVersionNumber_IA5_TAG_2 = { 0x03, 0xee, 0x1c, 0x00, 0x00, 0x04, 0x08, 00, 00, 0x79, 0xef, 0x18 };
            byte[] pProposedParameterCBB_IA5_TAG_2 = { 0x05, 0xf1, 0x00 };
            Byte pStaringPDUType_INT_TAG_0 = 1;

            // The tag numbers follow 128 + n for a context-specific primitive tag n (130 is tag
            // 2). Tags are appended in descending order, so after the final Reverse they read 0,
            // 1, 2.
            lResult.AddRange(CASN1.Encoding_Specific(pProposedVersionNumber_IA5_TAG_2, 130));//OCTET_TAG
            lResult.AddRange(CASN1.Encoding_Specific(pProposedParameterCBB_IA5_TAG_2, 129));//OCTET_TAG
            lResult.AddRange(CASN1.Encoding_Specific(pStaringPDUType_INT_TAG_0, 128));//INT_TAG
            // 164 (0xA4) wraps every byte appended so far, and the reply parser in Response reads
            // this value as tag 4. It must be appended before the tag 3 to 0 items, so that after
            // reversal the set follows them.
            lResult.AddRange(CASN1.Encoding_Struct(164, lResult.Count));//SET_TAG
            // Appended from tag 3 down to tag 0, so the reversed message lists local detail first,
            // matching the tag order that Response handles.
            lResult.AddRange(CASN1.Encoding_Specific(RequestProposedDataStructureNestingLevel, 131));//INT_TAG
            lResult.AddRange(CASN1.Encoding_Specific(RequestProposedMaxSerOutstandingCalled, 130));//INT_TAG
            lResult.AddRange(CASN1.Encoding_Specific(RequestProposedMaxSerOutstandingCalling, 129));//INT_TAG
            lResult.AddRange(CASN1.Encoding_Specific(RequestlocalDetailCalling, 128));//INT_TAG
            // 168 (0xA8) wraps all the content appended so far, including the 0xA4 set.
            lResult.AddRange(CASN1.Encoding_Struct(168, lResult.Count));//SET_TAG
            // 160 (0xA0) in turn wraps the 0xA8 structure. Its length includes the 0xA8 header
            // just added.
            lResult.AddRange(CASN1.Encoding_Struct(160, lResult.Count));//SET_TAG

            // Each layer helper is given the current total length and appends its own header. The
            // call order runs from innermost to outermost, so the CISO8073 header is appended
            // last.
            lResult.AddRange(CISO8650.GetMsg_ARRQ(lResult.Count, Authentication));
            lResult.AddRange(CISO8823.GetMsg_CP_Type(lResult.Count));
            lResult.AddRange(CISO8327.GetMsg_CN(lResult.Count));
            lResult.AddRange(CISO8073.GetMsg_DT(lResult.Count));

            // Reversing turns the back-to-front list into send order: layer headers first, then
            // the 0xA0 wrapper, the tag 0 to 3 values and the 0xA4 set.
            return lResult.ToArray().Reverse().ToArray();
        }
    }
}
