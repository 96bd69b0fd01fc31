/*
 * Decodes and builds the session (ISO 8327), association control (ISO 8650) and presentation (ISO
 * 8823) layers of an OSI stack for the browsing engine. CISOManager is the entry point: it hands
 * received bytes to CISO8073 and either returns a state or copies received CCOPT fields into the
 * current service. Decoding works in place on one shared List<byte>. Each layer strips its own
 * headers from the front and passes the rest inward, from session to CISO8823.Decode to
 * CISO8650.Decode, so the list is not intact afterwards. Faults found by the shown checks are
 * reported through each class's static uiStatusBox with localized texts, and most loops stop on
 * such a report or when the list runs out. The CN, association-request, CP-type and user-data
 * builders append fixed fields reversed and in reverse order, with length wrappers that count a
 * payload of iDataSize bytes supplied separately, so each returned array holds its message last
 * byte first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using _61850ConfiguratorV3.Browsing.Engine.Service;
using _61850ConfiguratorV3.Engine;
using _61850ConfiguratorV3.GUI.UserInterface;

namespace _61850ConfiguratorV3
{
    namespace Browsing
    {
        namespace Engine
        {
            namespace OSI
            {
                #region ISO 8327 - Session

                /// <summary>
                /// Session-layer SPDU handling: Decode dispatches on the leading SPDU code and
                /// strips session parameters before passing user data to CISO8823, and the GetMsg_
                /// methods build outgoing session headers.
                /// </summary>
                internal static class CISO8327
                {
                    /// <summary>
                    /// One session parameter header as read by GetIsoHeader: a code byte and a
                    /// length that is one byte, or a two-byte value when the length byte is 0xff.
                    /// </summary>
                    private struct stcISOHeader
                    {
                        public UInt16 uiLen;
                        public byte byCode;
                    }

                    /// <summary>
                    /// Target of error reports from this class; CISO8650 and CISO8823 each hold
                    /// their own separate static reference, so each one is assigned on its own.
                    /// </summary>
                    public static uiStatusBox uiStatusBox { set; get; }

                    #region Decode

                    /// <summary>
                    /// Handles a session SPDU at the front of aData. aData must hold at least one
                    /// byte, since aData[0] is read unconditionally and an empty list throws
                    /// ArgumentOutOfRangeException. The list is consumed in place and passed on to
                    /// the presentation decoder, so after the call it holds only what the inner
                    /// layers left. The return is null in every case except abort, where it is
                    /// CISOManager.ENUM_STATE.Abort boxed as object.
                    /// </summary>
                    public static object Decode(List<byte> aData)
                    {
                        object oState = null;
                        byte byCode = aData[0];
                        switch (byCode)
                        {
                            case 0x0D: //CN
                                // CN, AC and AB strip their code byte here before their decoders
                                // run; DT keeps it, and Decode_RxDT consumes it through its first
                                // GetIsoHeader call.
                                aData.RemoveRange(0, 1);
                                Decode_RxCN(aData);
                                break;
                            case 0x0E: //AC 
                                aData.RemoveRange(0, 1);
                                Decode_RxAC(aData);
                                break;
                            case 0x01:
                                Decode_RxDT(aData);
                                break;
                            case 0x19://AB 
                                aData.RemoveRange(0, 1);
                                Decode_AB(aData);
                                // Only this branch sets a state; abort parameters and any user
                                // data inside them have already been parsed by the time the caller
                                // sees Abort.
                                oState = CISOManager.ENUM_STATE.Abort;
                                break;
                            default:
                                // An unknown code is reported with its value as two hex digits and
                                // nothing is removed, so the whole SPDU stays in aData.
                                uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_ISO8327InvalidService"), aData[0].ToString("X2"), "", "");
                                break;
                        }

                        return oState;
                    }

                    // Connection response--CN
                    private static void Decode_RxCN(List<byte> aData)
                    {
                        // stcData.uiLen is the total parameter length that the loop below walks
                        // down; the header's code is not checked.
                        stcISOHeader stcData = GetIsoHeader(aData, 1);
                        stcISOHeader stcParam;
                        stcParam.byCode = 0x00;
                        stcParam.uiLen = 0;
                        // Each pass consumes one parameter header and subtracts its length plus 2
                        // for the code and length bytes, ending only when the remainder is exactly
                        // zero. Example: total 10 with two parameters of length 3 gives 10-5=5,
                        // then 5-5=0 and the loop ends. With lengths 3 and 5 it goes 10-5=5, then
                        // 5-7 is negative and Convert.ToUInt16 throws OverflowException. Only the
                        // headers are removed here, not the parameter values.
                        while (stcData.uiLen > 0)
                        {
                            stcParam = GetIsoHeader(aData, 1);
                            stcData.uiLen = Convert.ToUInt16(stcData.uiLen - stcParam.uiLen - 2);
                        }
                    }

                    // accepted

                    private static void Decode_RxAC(List<byte> aData)
                    {
                        byte byTag = CTools.ToByte(aData);
                        bool bRefuse = true;
                        // Walks the accept parameters as a code byte followed by a one-byte
                        // length, skipping each value with RemoveLeading, until the 0xc1 user-data
                        // parameter hands what follows to CISO8823.Decode. The loop also stops
                        // when fewer than two bytes remain, so an accept without user data ends
                        // without reaching the presentation layer.
                        while (bRefuse && aData.Count >= 2)
                        {
                            byte byTransport = CTools.ToByte(aData);
                            byTag = CTools.ToByte(aData);
                            // Codes 0x01, 0x05, 0x14 and 0x3c are handled the same way as unknown
                            // codes: their length byte says how many bytes to drop, clamped to
                            // what is left.
                            switch (byTransport)
                            {
                                case 0x01:
                                    RemoveLeading(aData, byTag);
                                    break;
                                case 0x05:
                                    RemoveLeading(aData, byTag);
                                    break;
                                case 0x14:
                                    RemoveLeading(aData, byTag);
                                    break;
                                case 0x3c:
                                    RemoveLeading(aData, byTag);
                                    break;
                                // User data is treated as the last parameter: the rest of aData
                                // goes to the presentation layer and clearing bRefuse ends the
                                // loop, so nothing after it is read as a session parameter.
                                case 0xc1:
                                    CISO8823.Decode(aData);
                                    bRefuse = false;
                                    break;
                                default:
                                    RemoveLeading(aData, byTag);
                                    break;
                            }
                        }
                    }

                    // Data transfer--DT

                    private static void Decode_RxDT(List<byte> aData)
                    {
                        // Two headers are read back to back, and the first call also drops the
                        // 0x01 code byte that Decode left in place. Each call consumes two bytes,
                        // or three when the length byte is 0xff, and the remainder goes unchanged
                        // to CISO8823.Decode.
                        stcISOHeader stcData = GetIsoHeader(aData, 1);
                        stcData = GetIsoHeader(aData, 1);
                        CISO8823.Decode(aData);
                    }

                    // Abort--AB

                    private static void Decode_AB(List<byte> aData)
                    {
                        byte byTag = CTools.ToByte(aData);
                        bool bRefuse = true;
                        // Same walk as Decode_RxAC but over the abort parameter codes 0x11, 0x19
                        // and 0x31, which are skipped just like unknown codes; 0xc1 passes the
                        // remainder to the presentation layer and ends the loop.
                        while (bRefuse && aData.Count >= 2)
                        {
                            byte byTransport = CTools.ToByte(aData);
                            byTag = CTools.ToByte(aData);
                            switch (byTransport)
                            {
                                case 0x11:
                                    RemoveLeading(aData, byTag);
                                    break;
                                case 0x19:
                                    RemoveLeading(aData, byTag);
                                    break;
                                case 0x31:
                                    RemoveLeading(aData, byTag);
                                    break;
                                case 0xc1:
                                    CISO8823.Decode(aData);
                                    bRefuse = false;
                                    break;
                                default:
                                    RemoveLeading(aData, byTag);
                                    break;
                            }
                        }
                    }

                    /// <summary>
                    /// Reads one code/length header and consumes it from the front of aData. The
                    /// code comes from position iIndex; the first byte is then removed, so the
                    /// length comes from the new position iIndex, which was iIndex + 1 before the
                    /// removal. Example with iIndex 1 and aData [A, B, C, D]: code is B, A is
                    /// removed, length is C, and one more byte is removed, leaving [C, D]. A length
                    /// byte of 0xff switches to the value read by CTools.ToUInt16 and removes two
                    /// bytes instead of one. Input that is too short throws
                    /// ArgumentOutOfRangeException from the indexer.
                    /// </summary>
                    private static stcISOHeader GetIsoHeader(List<byte> aData, int iIndex)
                    {
                        stcISOHeader stcHeader;
                        stcHeader.byCode = aData[iIndex];
                        aData.RemoveRange(0, 1);
                        stcHeader.uiLen = aData[iIndex];
                        if (stcHeader.uiLen == 0xff)
                        {
                            stcHeader.uiLen = CTools.ToUInt16(aData, iIndex);
                            aData.RemoveRange(0, 2);
                        }
                        else
                        {
                            aData.RemoveRange(0, 1);
                        }
                        return stcHeader;
                    }

                    /// <summary>
                    /// Drops lCount bytes from the front, clamped to 0..aData.Count so a negative
                    /// or oversize length never throws: lCount 10 on 4 bytes removes 4, and lCount
                    /// -1 removes none. CISO8650 and CISO8823 carry identical copies.
                    /// </summary>
                    private static void RemoveLeading(List<byte> aData, long lCount)
                    {
                        aData.RemoveRange(0, (int)Math.Min(Math.Max(lCount, 0), aData.Count));
                    }

                    #endregion Decode

                    #region Encode

                    // Connection request--CN

                    public static byte[] GetMsg_CN(int iDataSize)
                    {
                        // The message is assembled last byte first. Reversing the result gives
                        // 0x0D, the length byte, the parameters in the order CimOptions, Version,
                        // TransportClass2, Lastmms, then 0xc1 and the user-data length.
                        List<byte> lMsg = new List<byte>();
                        byte[] Lastmms = { 0x34, 0x02, 0x00, 0x01 };
                        byte[] TransportClass2 = { 0x33, 0x02, 0x00, 0x01 };
                        byte[] Version = { 0x14, 0x02, 0x00, 0x02 };
                        byte[] CimOptions = { 0x05, 0x06, 0x13, 0x01, 0x00, 0x16, 0x01, 0x02 };
                        // iDataSize becomes the one-byte length of the 0xc1 user-data parameter;
                        // Convert.ToByte throws OverflowException above 255.
                        lMsg.Add(Convert.ToByte(iDataSize));
                        lMsg.Add(0xc1);
                        lMsg.AddRange(Lastmms.Reverse());
                        lMsg.AddRange(TransportClass2.Reverse());
                        lMsg.AddRange(Version.Reverse());
                        lMsg.AddRange(CimOptions.Reverse());
                        // The SPDU length covers the 22 bytes appended so far plus the user data:
                        // for iDataSize 100 it is 122, and any iDataSize above 233 overflows the
                        // byte and throws.
                        lMsg.Add(Convert.ToByte(lMsg.Count + iDataSize));
                        lMsg.Add(0x0D);
                        return lMsg.ToArray();
                    }

                    // Data transfer--DT

                    public static byte[] GetMsg_DT(int iDataSize)
                    {
                        // Returns the same two bytes for any iDataSize; GetMsg_GivesToken returns
                        // an identical pair.
                        List<byte> lMsg = new List<byte>() { 0x00, 0x01 };

                        return lMsg.ToArray();
                    }

                    // Accept token--GT

                    public static byte[] GetMsg_GivesToken(int iDataSize)
                    {
                        List<byte> lMsg = new List<byte>() { 0x00, 0x01 };

                        return lMsg.ToArray();
                    }

                    #endregion Encode
                }

                #endregion ISO 8327 - Session

                #region ISO 8650

                /// <summary>
                /// Association control handling: Decode accepts only the association response and
                /// abort APDUs, skipping their fields and reporting a rejected result or an abort
                /// reason, and GetMsg_ARRQ builds the association request.
                /// </summary>
                internal static class CISO8650
                {
                    public static uiStatusBox uiStatusBox { set; get; }

                    /// <summary>
                    /// Reads the outer tag with CASN1.Decode and dispatches on its application tag
                    /// number. Request and release APDUs (tags 0, 2, 3) are reported as unsupported
                    /// by name, other tags by their hex number, and a non-APPLICATION class by its
                    /// numeric class value.
                    /// </summary>
                    public static void Decode(List<byte> aData)
                    {
                        CASN1.CASN1Data typeAsn = CASN1.Decode(aData);
                        if (typeAsn.Class == CASN1.ENUM_CLASS.APPLICATION)
                        {
                            switch (typeAsn.Tag)
                            {
                                case 0:
                                    uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_ISO8650InvalidService"), "AARQ", "", "");
                                    break;       // The user takes the initiative to connect to the server
                                case 1:
                                    Decode_AARE(aData);
                                    break;       // Server reply
                                case 2:
                                    uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_ISO8650InvalidService"), "RLRQ", "", "");
                                    break;       // The user takes the initiative to disconnect
                                case 3:
                                    uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_ISO8650InvalidService"), "RLRE", "", "");
                                    break;       // Server reply
                                case 4:
                                    Decode_ABRT(aData);
                                    break;     // Abort connection
                                default:
                                    uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_ISO8650InvalidService"), typeAsn.Tag.ToString("X2"), "", "");
                                    break;
                            }
                        }
                        else
                            uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_ISO8650InvalidService"), ((int)typeAsn.Class).ToString("X2"), "", "");
                    }

                    /// <summary>
                    /// Walks the response fields one element at a time until nexit is cleared or
                    /// aData runs out. For the listed tags the field is handled by one more
                    /// CASN1.Decode call and not otherwise examined. The result field is the only
                    /// one whose value is inspected. The user-information case always ends the
                    /// walk.
                    /// </summary>
                    private static void Decode_AARE(List<byte> aData)
                    {
                        //[0] APPLICATION 1 SEQUENCE 
                        //{
                        //  application-context-name [2] 
                        //  result [3] 
                        //  result-source-diagnostic [4]
                        //  responding-AP-title [5]
                        //  responding-AE-qualifier [6]
                        //  user-infomation [30]
                        bool nexit = true;
                        do
                        {
                            CASN1.CASN1Data objTagData;
                            objTagData = CASN1.Decode(aData);

                            switch (objTagData.Tag)
                            {
                                case 1: //Protocol Version
                                    CASN1.Decode(aData);
                                    break;
                                case 2: //APP content 
                                    CASN1.Decode(aData);
                                    break;
                                // The result field is read as two elements. The second one's
                                // Value, compared as a string, must be "0"; any other value is
                                // reported as an authentication failure with that value as the
                                // message argument, and decoding stops.
                                case 3: //RESULT
                                    CASN1.Decode(aData);  //Server accepted
                                    CASN1.CASN1Data objResult = CASN1.Decode(aData);  //Result
                                    if (objResult.Value != "0")
                                    {
                                        uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_ISO8650_AuthFailed"), objResult.Value, "", "");
                                        nexit = false;
                                    }
                                    break;
                                case 4:
                                    CASN1.Decode(aData);
                                    break;
                                case 5:
                                    CASN1.Decode(aData);
                                    break;
                                case 6:
                                    CASN1.Decode(aData);
                                    break;
                                case 7:
                                    CASN1.Decode(aData);
                                    break;
                                case 8:
                                    CASN1.Decode(aData);
                                    break;
                                case 9:
                                    CASN1.Decode(aData);
                                    break;
                                case 10:
                                    CASN1.Decode(aData);
                                    break;
                                case 11:
                                    CASN1.Decode(aData);
                                    break;
                                case 29:
                                    CASN1.Decode(aData);
                                    break;
                                // Skips the inner elements of the user-information field until one
                                // with tag 0 is met. stcTag.Index grows only by the content bytes
                                // RemoveLeading drops, measured as the change in aData.Count after
                                // the inner header was read, so header bytes are not added.
                                // Example: outer length 8 and inner elements of length 3 raise
                                // Index from its start value by 3 per pass until it reaches 8.
                                case 30: //Single ASN.1 type
                                    CASN1.TagAndLen stcTag = CASN1.GetLenAndTag(aData);
                                    int nLen = 0;
                                    // The loop also stops if aData empties before Index reaches
                                    // the outer length.
                                    while (stcTag.Length > stcTag.Index && aData.Count > 0)
                                    {
                                        CASN1.TagAndLen stcTag2 = CASN1.GetLenAndTag(aData);
                                        nLen = aData.Count;
                                        // A tag-0 inner element ends the skip with its content
                                        // still in aData.
                                        if (stcTag2.Tag == 0) //ACSE
                                            break;
                                        RemoveLeading(aData, stcTag2.Length);
                                        stcTag.Index += Convert.ToUInt32(nLen - aData.Count);
                                    }
                                    nexit = false;
                                    break;
                                // A zero tag is passed over and the loop reads the next element.
                                case 0x00:
                                    break;
                                // Any other tag is reported as an invalid encoding and stops the
                                // walk.
                                default:
                                    uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_ISO8650InvalidEnco"), "", "", ""); nexit = false; nexit = false;
                                    break;
                            }
                        } while (nexit && aData.Count > 0);
                    }

                    /// <summary>
                    /// Walks abort fields until aData is empty, reading each header with
                    /// CASN1.DecodeISO. Source is skipped, reason is reported, user information is
                    /// skipped, and an unknown tag clears aData, which is what ends the loop in
                    /// that case.
                    /// </summary>
                    private static void Decode_ABRT(List<byte> aData)
                    {
                        while (aData.Count > 0)
                        {
                            CASN1.CASN1Data objTagData;
                            // Reason texts are indexed by the reason byte's value, so entries 0 to
                            // 6 must stay in numeric order.
                            string[] Reasons = { "0 None", "1 no-reason-given", "2 protocol-error", "3 authentication-mechanism-name-not-recognized", "4 authentication-mechanism-name-required",
                                "5 authentication-failure", "6 authentication-required" };
                            objTagData = CASN1.DecodeISO(aData);
                            switch (objTagData.Tag)
                            {
                                case 0: //Abort Source 
                                    RemoveLeading(aData, objTagData.Length);
                                    break;
                                case 1: //Abort Reason
                                    if (aData.Count > 0)
                                    {
                                        // The first content byte selects the text: byte 5 reports
                                        // "5 authentication-failure", and 7 or more falls outside
                                        // the table and is reported as invalid encoding. The field
                                        // is then dropped by its length whether or not a text was
                                        // found.
                                        if (aData[0] < Reasons.Length)
                                            uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_ISO8650_AuthFailed"), Reasons[aData[0]], "", "");
                                        else
                                            uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_ISO8650InvalidEnco"), "", "", "");
                                    }
                                    else
                                        uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_ISO8650InvalidEnco"), "", "", "");
                                    RemoveLeading(aData, objTagData.Length);
                                    break;
                                // Same user-information skip as in Decode_AARE, but the outer loop
                                // keeps running, so any bytes left after a tag-0 element are read
                                // as further abort fields.
                                case 0x1e:
                                    CASN1.TagAndLen stcTag = CASN1.GetLenAndTag(aData);
                                    int nLen = 0;
                                    while (stcTag.Length > stcTag.Index && aData.Count > 0)
                                    {
                                        CASN1.TagAndLen stcTag2 = CASN1.GetLenAndTag(aData);
                                        nLen = aData.Count;
                                        if (stcTag2.Tag == 0) //ACSE
                                            break;
                                        RemoveLeading(aData, stcTag2.Length);
                                        stcTag.Index += Convert.ToUInt32(nLen - aData.Count);
                                    }
                                    break;
                                default:
                                    uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_ISO8650InvalidEnco"), "", "", "");
                                    // Clearing the list is the only way this loop stops on an
                                    // unknown tag, because it runs while aData has bytes.
                                    aData.Clear();
                                    break;
                            }
                        }
                    }

                    private static void RemoveLeading(List<byte> aData, long lCount)
                    {
                        aData.RemoveRange(0, (int)Math.Min(Math.Max(lCount, 0), aData.Count));
                    }

                    #region Encode

                    /// <summary>
                    /// Builds the association request last byte first, as in CISO8327.GetMsg_CN,
                    /// counting a payload of iDataSize bytes that is not part of the returned
                    /// array. Each CASN1.Encoding_Struct call wraps everything added so far plus
                    /// iDataSize, so the wrappers nest with 0x28 innermost, then 0xbe, then 0x60
                    /// around the whole request. A non-empty sAuthentication adds fields that sit
                    /// inside 0x60 but outside 0xbe and 0x28.
                    /// </summary>
                    public static byte[] GetMsg_ARRQ(int iDataSize, string sAuthentication)
                    {
                        //[0] APPLICATION 0 SEQUENCE 
                        //{
                        //  protocol-version[0]
                        //  application-context-name [1] 
                        //  sender-acse-requirements[2]
                        //  calling-AP-title [6] 
                        //  calling-AE-qualifier [7]
                        //  authentication-mechanism-name[10]
                        //  calling-authentication-value [12]
                        //  user-information [29]
                        List<byte> lData = new List<byte>();
                        byte[] apTitle = { 0xa1, 0x07, 0x06, 0x05, 0x28, 0xca, 0x22, 0x02, 0x03 };
                        byte[] apQualifier = { 0xa2, 0x07, 0x06, 0x05, 0x29, 0x01, 0x87, 0x67, 0x01 };
                        byte[] apInvocationId = { 0xa3, 0x03, 0x02, 0x01, 0x0c };
                        byte[] aeTitle = { 0xa6, 0x06, 0x06, 0x04, 0x29, 0x01, 0x87, 0x67 };
                        byte[] aeInvocationId = { 0xa7, 0x03, 0x02, 0x01, 0x0c };
                        byte[] acn = { 0x06, 0x02, 0x51, 0x01 };
                        byte[] pv = { 0x02, 0x01, 0x03 }; //app-protocol-version [0]IMPLICIT 0
                        byte[] aur = { 0x8a, 0x02, 0x07, 0x80 };//8a 02 07 80 [10] Authentication functional unit
                        byte[] ameAnl = { 0x8b, 0x03, 0x52, 0x03, 0x01 };

                        lData.AddRange(pv.Reverse());
                        lData.AddRange(acn.Reverse());
                        // 0x28 wraps pv, acn and the payload; 0xbe then wraps that wrapper too,
                        // since lData.Count by then includes the 0x28 header bytes.
                        lData.AddRange(CASN1.Encoding_Struct(0x28, lData.Count + iDataSize));
                        lData.AddRange(CASN1.Encoding_Struct(0xbe, lData.Count + iDataSize));

                        // Authentication is added only when a value is given. In the reversed list
                        // the order is aur, then ameAnl, then the 0xAC value.
                        if (!string.IsNullOrEmpty(sAuthentication))
                        {
                            List<byte> aut = new List<byte>();
                            aut.Add(0xAC);
                            // Both length bytes are taken from sAuthentication.Length, the char
                            // count, not from the encoded byte count. For a 6-character value the
                            // field starts AC 08 80 06, and Convert.ToByte throws
                            // OverflowException beyond 253 characters.
                            aut.Add(Convert.ToByte(2 + sAuthentication.Length));
                            aut.Add(0x80);
                            aut.Add(Convert.ToByte(sAuthentication.Length));
                            // Encoding.Default is the runtime's default encoding, so the bytes
                            // produced for non-ASCII characters depend on the platform.
                            aut.AddRange(Encoding.Default.GetBytes(sAuthentication));
                            lData.AddRange(aut.ToArray().Reverse());
                            lData.AddRange(ameAnl.Reverse());
                            lData.AddRange(aur.Reverse());
                        }
                        // These fixed fields are always included. apTitle is appended last before
                        // the 0x60 wrapper, so when the list is read back to front it comes right
                        // after that wrapper's bytes.
                        lData.AddRange(aeInvocationId.Reverse());
                        lData.AddRange(aeTitle.Reverse());
                        lData.AddRange(apInvocationId.Reverse());
                        lData.AddRange(apQualifier.Reverse());
                        lData.AddRange(apTitle.Reverse());
                        // Outermost wrapper: its length counts every byte above plus iDataSize, so
                        // it must be added last.
                        lData.AddRange(CASN1.Encoding_Struct(0x60, lData.Count + iDataSize));

                        return lData.ToArray();
                    }

                    #endregion Encode
                }

                #endregion ISO 8650

                #region CI-SO - ISO 8823

                /// <summary>
                /// Presentation-layer handling: Decode picks the connect-accept, abort or data path
                /// by the class of the first element and locates the presentation context
                /// identifier. It hands identifier 1 on to CISO8650. The GetMsg_ methods build the
                /// connect and user-data presentation headers.
                /// </summary>
                internal static class CISO8823
                {
                    public static uiStatusBox uiStatusBox { set; get; }

                    /// <summary>
                    /// A UNIVERSAL SET goes to the accept decoder, while a UNIVERSAL tag other than
                    /// SET is neither decoded nor reported. APPLICATION goes to Decode_Data and
                    /// CONTEXT_SPEC to Decode_ARU_PPDU. Anything else is reported.
                    /// </summary>
                    public static void Decode(List<byte> aData)
                    {
                        CASN1.CASN1Data typeAsn = CASN1.Decode(aData);
                        if (typeAsn.Class == CASN1.ENUM_CLASS.UNIVERSAL)
                        {
                            if (typeAsn.UNIVERSAL_TAG == CASN1.ENUM_UNIVERSAL_TAG.SET)
                                Decode_CPA_PPDU(aData);
                        }
                        else if (typeAsn.Class == CASN1.ENUM_CLASS.APPLICATION)
                            Decode_Data(aData);
                        else if (typeAsn.Class == CASN1.ENUM_CLASS.CONTEXT_SPEC)
                            Decode_ARU_PPDU(aData);
                        else
                            uiStatusBox.SetNewStatusMsg( Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_ISO8823UniTAG"),"","","");
                    }

                    private static void Decode_CPA_PPDU(List<byte> aData)
                    {
                        //CP-type ::=
                        //  [UNIVERSAL 17] IMPLICIT SEQUENCE
                        //{
                        //  mode-selector[0] IMPLICIT SEQUENCE
                        //    {mode-value[0] INTEGER {normal-mode (1)}},
                        //  normal-mode-parameters[2] IMPLICIT SEQUENCE
                        //   {protocol-version[0] IMPLICIT BIT STRING {version-1 (0)} DEFAULT {version-1},
                        //      calling-presentation-selector[1] IMPLICIT Presentation-selector{@default.presSelF},
                        //      called-presentation-selector[2] IMPLICIT Presentation-selector OPTIONAL,
                        //      presentation-context-definition-list[4] IMPLICIT PresentationContextsDefinitionList OPTIONAL,
                        //      --User Data
                        //      user-data[30] CHOICE
                        //      {
                        //          fully-encoded-data APDU
                        //      }
                        //   }
                        //}
                        //CPA-PPDU ::=
                        //[UNIVERSAL 18] SEQUENCE {
                        //        mode-selector[0] SEQUENCE {mode-value[0] INTEGER{normal-mode(1)}},
                        //        normal-mode-parameters[2] SEQUENCE
                        //        {protocol-version[0]BIT STRING{version-1(0)} DEFAULT{version-1},
                        //        responding-presentation-selector[3]PresentationSelectorPresSelF,
                        //        presentation-context-definition-result-list[5] IMPLICIT SEQUENCE OF SEQUENCE {result[0] INTEGER {acceptance(0), user-rejection(1), provider-rejection(2)}},
                        //        user-data[30]}
                        bool nexit = true;
                        // Walks the accept fields until the normal-mode parameters are handled, an
                        // unknown tag is met, or aData is empty.
                        do
                        {
                            CASN1.CASN1Data objTagData;
                            objTagData = CASN1.Decode(aData);
                            switch (objTagData.Tag)
                            {
                                case 0x00:  //mode-selector
                                    CASN1.Decode(aData);
                                    break;
                                case 0x01:  //mode-selector
                                    CASN1.Decode(aData);
                                    break;
                                // Inner walk over normal-mode parameters; it runs until an
                                // APPLICATION-class element is met or aData is empty, and then the
                                // outer walk stops as well.
                                case 0x02:  //normal-mode-parameters
                                    CASN1.CASN1Data objTagData2;
                                    do
                                    {
                                        objTagData2 = CASN1.Decode(aData);
                                        // For the listed context-specific tags nothing beyond
                                        // CASN1.Decode's own read is removed, so the next pass
                                        // reads what follows. Only 0x05 has its content skipped by
                                        // length, and other tags are reported while the walk goes
                                        // on.
                                        if (objTagData2.Class == CASN1.ENUM_CLASS.CONTEXT_SPEC) //Class 2 means CONTEXT-SPECIFIC tag
                                        {
                                            switch (objTagData2.Tag)
                                            {
                                                case 0x00: //IMPLICIT BIT STRING{version-1 (0)} DEFAULT {version-1}
                                                case 0x03: //responding-presentation-selector
                                                case 0x08: //Result List
                                                case 0x09: //Result List
                                                case 0x0b: //User data
                                                case 0x0d: //User data
                                                    break;
                                                case 0x05: //presentation-context-definition-result-list
                                                    RemoveLeading(aData, objTagData2.Length);
                                                    break;
                                                default:
                                                    uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_ISO8823UniTAG"), "", "", "");
                                                    break;
                                            }
                                        }
                                        else if (objTagData2.Class == CASN1.ENUM_CLASS.APPLICATION)  //Class 1 means APPLICATION tag
                                        {
                                            // A nonzero APPLICATION tag carries a PDV: one element
                                            // is passed over, then the context identifier and the
                                            // encoding choice are read. With the single-ASN.1
                                            // choice (tag 0), identifier "1" sends the rest to
                                            // CISO8650.Decode, "3" is accepted without further
                                            // decoding so its bytes stay in aData, and other
                                            // identifiers are reported. The octet-aligned and
                                            // arbitrary choices are reported as unsupported.
                                            if (objTagData2.Tag != 0) // 0 is with no data
                                            {
                                                CASN1.Decode(aData);
                                                CASN1.CASN1Data objTemp, objTemp2;
                                                objTemp = CASN1.Decode(aData);
                                                objTemp2 = CASN1.Decode(aData);  // fully-encoded-data
                                                if (objTemp2.Tag == 0x00) //Single ASN.1 type
                                                    if (objTemp.Value == "1")
                                                        CISO8650.Decode(aData);
                                                    else if (objTemp.Value == "3")
                                                        objTemp.Value = "3";
                                                    else
                                                        uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_ISO8823InvalidEnco"), "Present Context Identifier", "", "");
                                                else if (objTemp2.Tag == 0x01)
                                                    uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_ISO8823InvalidEnco"), "octet-aligned", "", "");
                                                else if (objTemp2.Tag == 0x02)
                                                    uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_ISO8823InvalidEnco"), "arbitrary", "", "");
                                                else
                                                    uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_ISO8823InvalidEnco"), objTemp2.Tag.ToString("X2"), "", "");
                                            }
                                            // This break leaves the inner do-while as soon as an
                                            // APPLICATION element has been handled.
                                            nexit = false;
                                            break;
                                        }
                                    } while (nexit && aData.Count > 0);

                                    // The outer walk always ends after the normal-mode parameters,
                                    // whether or not a PDV was found.
                                    nexit = false;
                                    break;
                                // Any other top-level tag is reported and ends the walk.
                                default:
                                    uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_ISO8823InvalidCPATAG"), "", "", ""); nexit = false;
                                    break;
                            }
                        } while (nexit && aData.Count > 0);
                    }

                    /// <summary>
                    /// Walks the fields of a context-specific PPDU. Tag 0 is skipped by its length.
                    /// Tag 1 holds a PDV decoded as in Decode_CPA_PPDU and ends the walk. Any other
                    /// tag is reported and ends it.
                    /// </summary>
                    private static void Decode_ARU_PPDU(List<byte> aData)
                    {
                        bool nexit = true;
                        do
                        {
                            CASN1.CASN1Data objTagData;
                            objTagData = CASN1.Decode(aData);
                            switch (objTagData.Tag)
                            {
                                case 0x00:
                                    RemoveLeading(aData, objTagData.Length);
                                    break;
                                case 0x01: //SEQUENCE
                                    CASN1.CASN1Data objTemp, objTemp2;
                                    CASN1.Decode(aData);
                                    objTemp = CASN1.Decode(aData);  //Result
                                    objTemp2 = CASN1.Decode(aData); 
                                    if (objTemp2.Tag == 0x00)  //Single ASN.1 type
                                        if (objTemp.Value == "1")
                                            CISO8650.Decode(aData);
                                        else if (objTemp.Value == "3")
                                            objTemp.Value = "3";
                                        else
                                            uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_ISO8823InvalidEnco"), "Present Context Identifier", "", "");
                                    else if (objTemp2.Tag == 0x01)
                                        uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_ISO8823InvalidEnco"), "octet-aligned", "", "");
                                    else if (objTemp2.Tag == 0x02)
                                        uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_ISO8823InvalidEnco"), "arbitrary", "", "");
                                    else
                                        uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_ISO8823InvalidEnco"), objTemp2.Tag.ToString("X2"), "", "");

                                    nexit = false;
                                    break;
                                default:
                                    uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_ISO8823InvalidCPATAG"), "", "", ""); nexit = false;
                                    break;
                            }
                        } while (nexit && aData.Count > 0);
                    }

                    /// <summary>
                    /// Same clamped skip as CISO8327.RemoveLeading.
                    /// </summary>
                    private static void RemoveLeading(List<byte> aData, long lCount)
                    {
                        aData.RemoveRange(0, (int)Math.Min(Math.Max(lCount, 0), aData.Count));
                    }

                    /// <summary>
                    /// Handles a data PPDU by reading header elements in a fixed sequence: the
                    /// outer tag and length, the identifier's tag and length, the identifier itself
                    /// as uiLen bytes, then the tag and length of the encoding choice. The
                    /// identifier is turned into a string so the same "1"/"3" comparison as the
                    /// other PDV paths applies.
                    /// </summary>
                    private static void Decode_Data(List<byte> aData)
                    {
                        //a PPDU shall always carry an application-defined Presentation Data Value or PDV list and the 
                        //presentation-protocol-machine shall not operate on the structure
                        CASN1.GetTag(aData);
                        CASN1.GetLen(aData);
                        CASN1.GetTag(aData);
                        uint uiLen = CASN1.GetLen(aData);
                        string sTemp = CTools.ToUInt32(aData, uiLen).ToString();
                        ushort uiTag = CASN1.GetTag(aData);
                        CASN1.GetLen(aData);
                        switch (uiTag)
                        {
                            // Identifier 1 continues into the association layer; identifier 3 is
                            // accepted with its data left in aData. Other identifiers and
                            // encodings are reported.
                            case 0x00: //Single-ASN1-type
                                if (sTemp == "1")
                                    CISO8650.Decode(aData);
                                else if (sTemp == "3")
                                    sTemp = "3";
                                else
                                    uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_ISO8823InvalidEnco"), "Present Context Identifier", "", "");
                                break;
                            case 0x01:
                                uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_ISO8823InvalidEnco"), "octet-aligned", "", "");
                                break;
                            case 0x02:
                                uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_ISO8823InvalidEnco"), "arbitrary", "", "");
                                break;
                            default:
                                uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_ISO8823InvalidEnco"), uiTag.ToString("X2"), "", "");
                                break;
                        }
                    }

                    #region Encode
                    // This tag gets sent in the connection request SENDER
                    public static byte[] GetMsg_CP_Type(int iDataSize)
                    {
                        //Mode Selector
                        //Normal Mode          - Normal Mode
                        //Normal-protocol-type - This is the protocol-ID, given as object identifier

                        //[UNIVERSAL 17]- CP_type IMPLICIT SEQUENCE{
                        //mode-selector[0]       SEQUENCE{mode-value[0] INTEGER {normal-mode(1)}},                                             30 03 02 01 01
                        //normal-mode-parameters[2] SEQUENCE {protocol-version[0] BIT STRING {version-1(0)} DEFAULT {version-1},               
                        //                calling-presentation-selector[1] IMPLICIT Presentation-selector{@default.presSelF},                 30 0f 02 01 01 06 04 52 01 00 01 30 04 06 02 51 01 
                        //                presentation-context-definition-list[4] IMPLICIT PresentationContexstDefintionList              31 10 02 01 03 06 05 28 CA 22 02 01 30 04 06 02 51 01 
                        //                user-data[30] .............
                        //                
                        //                }                                                                                                 //30 08 30 06 02 01 03 06 01 01
                        byte[] field0 = new byte[] { 0x02, 0x01, 0x01 };
                        // field1 is 17 bytes and field2 is 18. Their sum of 35 is the length given
                        // to the 0xa4 wrapper below, taken through .Length so it follows any
                        // change to either array.
                        byte[] field1 = new byte[] { 0x30, 0x0f, 0x02, 0x01, 0x01, 0x06, 0x04, 0x52, 0x01, 0x00, 0x01, 0x30, 0x04, 0x06, 0x02, 0x51, 0x01 };
                        byte[] field2 = new byte[] { 0x30, 0x10, 0x02, 0x01, 0x03, 0x06, 0x05, 0x28, 0xCA, 0x22, 0x02, 0x01, 0x30, 0x04, 0x06, 0x02, 0x51, 0x01 };
                        byte[] field3 = new byte[] { 0x82, 0x04, 0x00, 0x00, 0x00, 0x01 };
                        byte[] field4 = new byte[] { 0x81, 0x04, 0x00, 0x00, 0x00, 0x01 };
                        byte[] field5 = new byte[] { 0xa0, 0x03, 0x80, 0x01, 0x01 };
                        List<byte> message = new List<byte>();

                        // Built last byte first like the other GetMsg_ methods. The first wrapper
                        // covers only the payload because message is still empty, so iDataSize 50
                        // passes 50 as the 0xa0 length. Each following 0x30, 0x61, 0xa2 and 0x31
                        // wrapper covers message.Count plus iDataSize and so encloses everything
                        // added before it.
                        message.AddRange(CASN1.Encoding_Struct(0xa0, message.Count + iDataSize));
                        message.AddRange(field0.Reverse());
                        message.AddRange(CASN1.Encoding_Struct(0x30, message.Count + iDataSize));
                        message.AddRange(CASN1.Encoding_Struct(0x61, message.Count + iDataSize));
                        message.AddRange(field2.Reverse());
                        message.AddRange(field1.Reverse());
                        // Unlike the others, the 0xa4 wrapper counts only field1 and field2 and
                        // not iDataSize, so it does not enclose the payload.
                        message.AddRange(CASN1.Encoding_Struct(0xa4, field1.Length + field2.Length));
                        message.AddRange(field3.Reverse());
                        message.AddRange(field4.Reverse());
                        // 0xa2 encloses the payload wrappers, field1, field2, the 0xa4 header,
                        // field3 and field4; field5 stays outside it but inside the outermost
                        // 0x31.
                        message.AddRange(CASN1.Encoding_Struct(0xa2, message.Count + iDataSize));
                        message.AddRange(field5.Reverse());
                        message.AddRange(CASN1.Encoding_Struct(0x31, message.Count + iDataSize));
                        return message.ToArray();
                    }

                    /// <summary>
                    /// Builds the presentation wrapper for ordinary data with the same 0xa0,
                    /// field0, 0x30 and 0x61 steps that begin GetMsg_CP_Type, here with a different
                    /// field0 and no connect fields around it, returned last byte first.
                    /// </summary>
                    public static byte[] GetMsg_UserData(int iDataSize)
                    {
                        List<byte> message = new List<byte>();
                        byte[] field0 = new byte[] { 0x02, 0x01, 0x03 };
                        message.AddRange(CASN1.Encoding_Struct(0xa0, message.Count + iDataSize));
                        message.AddRange(field0.Reverse());
                        message.AddRange(CASN1.Encoding_Struct(0x30, message.Count + iDataSize));
                        message.AddRange(CASN1.Encoding_Struct(0x61, message.Count + iDataSize));
                        return message.ToArray();
                    }
                    #endregion       Encode
                }

                #endregion ISO 8823 - CI-SO

                /// <summary>
                /// Used with the current service: hands received bytes to CISO8073.Decode and turns
                /// what it returns into an ENUM_STATE or a CCOPT update.
                /// </summary>
                internal class CISOManager
                {
                    /// <summary>
                    /// TPDU codes of ISO 8073 (upper nibble of the code byte).
                    /// </summary>
                    public enum ENUM_ISO8073
                    {
                        ED_EXPEDITED_DATA = 0x10, EA_EXPEDITED_DATA_ACK = 0x20, RJ_REJECT = 0x50, AK_DATA_ACK = 0x60,
                        ER_TPDU_ERROR = 0x70, DR_DISCONNECT_REQUEST = 0x80,
                        CC_CONNECT_CONFIRMATION = 0xd0, DT_DATA_TRANSMISSION = 0xf0
                    }

                    /// <summary>
                    /// Decode results for the caller; in this file only Abort is produced, by
                    /// CISO8327.Decode, and None is the default when no state comes back.
                    /// </summary>
                    public enum ENUM_STATE
                    {
                        None,
                        Received, MoreFollows, MsgLenNotComlete, Abort,
                    }

                    public ENUM_STATE Decode(List<byte> lData, IService iCurrentService)
                    {
                        ENUM_STATE objState = ENUM_STATE.None;
                        // A null return leaves the state at None.
                        object oState = CISO8073.Decode(lData);
                        if (oState != null)
                        {
                            // Exact type checks are used, so an object whose runtime type is
                            // neither ENUM_STATE nor exactly CCOPT falls through to None.
                            if (oState.GetType() == typeof(ENUM_STATE))
                                objState = (ENUM_STATE)oState;
                            else if (oState.GetType() == typeof(CCOPT))
                            {
                                // When a CCOPT comes back, iCurrentService must be a CCOPT: the as
                                // cast yields null otherwise, and the first assignment throws
                                // NullReferenceException.
                                CCOPT objReceivedCCOPT = oState as CCOPT;
                                CCOPT objCurrentCCOPT = iCurrentService as CCOPT;
                                // Fields are copied one by one into the caller's existing service
                                // object rather than replacing it, so any reference held to
                                // iCurrentService sees the received values before Response runs.
                                objCurrentCCOPT.byClass = objReceivedCCOPT.byClass;
                                objCurrentCCOPT.uiAddOption = objReceivedCCOPT.uiAddOption;
                                objCurrentCCOPT.uiCheck = objReceivedCCOPT.uiCheck;
                                objCurrentCCOPT.uiDestReference = objReceivedCCOPT.uiDestReference;
                                objCurrentCCOPT.uiDestTSAP = objReceivedCCOPT.uiDestTSAP;
                                objCurrentCCOPT.uiSec = objReceivedCCOPT.uiSec;
                                objCurrentCCOPT.uiSrcReference = objReceivedCCOPT.uiSrcReference;
                                objCurrentCCOPT.uiSrcTSAP = objReceivedCCOPT.uiSrcTSAP;
                                objCurrentCCOPT.uiTPDUSize = objReceivedCCOPT.uiTPDUSize;
                                objCurrentCCOPT.uiVersion = objReceivedCCOPT.uiVersion;
                                // Response gets the same lData list, in whatever state
                                // CISO8073.Decode left it.
                                iCurrentService.Response(lData);
                            }
                        }

                        return objState;
                    }
                }

            }
        }
    }
}
