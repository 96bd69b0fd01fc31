/*
 * Parses incoming transport frames and builds outgoing transport headers for the browsing traffic.
 * Decode checks the 4-byte header and its length, then uses the high nibble of byte 5 to pick one
 * of three paths: connect-confirm parsing, data reassembly, or an error report in the status box.
 * Data frames collect in a shared static buffer until one marks the last unit. The joined payload
 * then goes to CISO8327.Decode and is written back into the caller's list. GetMsg_DT emits its
 * header bytes back to front, so the caller must reverse the finished message, as CRead.Request
 * does. All state is static, so only one stream can be reassembled at a time.
 */
using System;
using System.Collections.Generic;

using _61850ConfiguratorV3.Browsing.Engine.Service;
using _61850ConfiguratorV3.GUI.UserInterface;
using _61850ConfiguratorV3.Engine;

namespace _61850ConfiguratorV3.Browsing.Engine.OSI
{
    public static class CISO8073
    {
        /// <summary>
        /// Payload bytes of the data frames received so far for the current message. It is cleared
        /// after a final unit is decoded and replaced when a connect confirm arrives.
        /// </summary>
        static private List<byte> _lListOfData = new();
        /// <summary>
        /// Counts data frames that announced more to follow and is set back to 0 when the final
        /// unit arrives.
        /// </summary>
        static private int _iMsgCounter = 0;
        /// <summary>
        /// Receives every error report in this class and must be assigned before Decode runs,
        /// because each error branch calls it without a null check.
        /// </summary>
        static public uiStatusBox uiStatusBox { get; set; } = null;

        /// <summary>
        /// Returns one of four things: null after an error or an unhandled frame type;
        /// MsgLenNotComlete when fewer bytes than the header's length have arrived; a CCOPT for a
        /// connect confirm; or the result of Decode_RxDT. aData must start at the header.
        /// </summary>
        public static object Decode(List<byte> aData)
        {
            object objReturn = null;

            if (aData.Count >= 4)
            {
                byte byVersion = aData[0];
                byte byMsgType = aData[1];
                // This is the whole frame length, header included: Decode_RxDT takes 7 off it for
                // the header, and GetMsg_CR writes 22 for its 22 bytes.
                UInt16 uiMsgLen = CTools.ToUInt16(aData, 2);

                // A length under 6 cannot contain byte 5, which the dispatch below reads.
                if (uiMsgLen < 6)
                {
                    uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_ISO8073InvalidLen"), "", "", "");
                }
                else if (aData.Count >= uiMsgLen)
                {
                    // Only the high nibble selects the frame type; the low nibble is ignored.
                    switch (aData[5] & 0xf0)
                    {
                        case (int)CISOManager.ENUM_ISO8073.CC_CONNECT_CONFIRMATION:
                            {
                                // Decode_RxCC reads fixed fields up to offset 10, so 11 bytes is
                                // the minimum.
                                if (uiMsgLen >= 11)
                                {
                                    objReturn = Decode_RxCC(aData);
                                }
                                else
                                {
                                    uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_ISO8073InvalidLen"), "", "", "");
                                }

                                // Any partly reassembled data is dropped when a connect confirm
                                // arrives.
                                _lListOfData = new List<byte>();
                                break;
                            }
                        case (int)CISOManager.ENUM_ISO8073.DR_DISCONNECT_REQUEST:
                            {
                                // This and the following frame types are only reported, so Decode
                                // returns null for them.
                                uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_ISO8073Error"), "DISCONNECT REQUEST (DR)", "", "");
                                break;
                            }
                        case (int)CISOManager.ENUM_ISO8073.DT_DATA_TRANSMISSION:
                            {
                                objReturn = Decode_RxDT(aData);
                                break;
                            }
                        case (int)CISOManager.ENUM_ISO8073.AK_DATA_ACK:
                            {
                                uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_ISO8073Error"), "DATA ACK (AK) ", "", "");
                                break;
                            }
                        case (int)CISOManager.ENUM_ISO8073.ED_EXPEDITED_DATA:
                            {
                                uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_ISO8073Error"), "EXPEDITED DATA (ED)", "", "");
                                break;
                            }
                        case (int)CISOManager.ENUM_ISO8073.EA_EXPEDITED_DATA_ACK:
                            {
                                uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_ISO8073Error"), "EXPEDITED DATA ACK (EA)", "", "");
                                break;
                            }
                        case (int)CISOManager.ENUM_ISO8073.RJ_REJECT:
                            {
                                uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_ISO8073Error"), "REJECT (RJ)", "", "");
                                break;
                            }
                        case (int)CISOManager.ENUM_ISO8073.ER_TPDU_ERROR:
                            {
                                uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_ISO8073Error"), "TPDU ERROR (ER)", "", "");
                                break;
                            }
                        default:
                            {
                                // An unknown type is shown as byte 5 in two-digit hex, e.g. 0x7A
                                // as "7A".
                                uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_ISO8073Error"), aData[5].ToString("X2"), "", "");
                                break;
                            }
                    }
                }
                else
                {
                    // This returns early, bypassing objReturn, so the caller can tell an
                    // incomplete frame from an error and retry with more bytes.
                    return CISOManager.ENUM_STATE.MsgLenNotComlete;
                }
            }
            else
            {
                uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_ISO8073InvalidLen"), "", "", "");
            }

            return objReturn;
        }

        /// <summary>
        /// Handles one data frame. Byte 4 must be 2 and the length at least 7. The 7-byte header is
        /// stripped, the payload is appended to _lListOfData and then removed from aData. Example:
        /// length 107 gives a 100-byte payload.
        /// </summary>
        private static object Decode_RxDT(List<byte> aData)
        {
            object oReturn = null;

            if (aData[4] == 0x02 && CTools.ToUInt16(aData, 2) >= 7)
            {
                UInt16 uiMsgLen = CTools.ToUInt16(aData, 2);
                // This cannot go negative because of the >= 7 check above.
                UInt16 uiPayloadLen = Convert.ToUInt16(uiMsgLen - 7);
                byte byLastDataUnit = aData[6];

                // After this removal the payload starts at index 0 of aData.
                aData.RemoveRange(0, 7);

                byte[] aPayload = new byte[uiPayloadLen];
                // Exactly uiPayloadLen bytes are copied; Decode has already checked that aData
                // holds the whole frame.
                Array.Copy(aData.ToArray(), 0, aPayload, 0, aPayload.Length);

                _lListOfData.AddRange(aPayload);
                aData.RemoveRange(0, uiPayloadLen);

                // Bit 7 of byte 6 marks the last unit of a message; GetMsg_DT sets it with 0x80.
                if (CTools.GetBit(byLastDataUnit, 7))
                {
                    _iMsgCounter = 0;
                    // Decodes the combined payload of every frame since the last final unit.
                    oReturn = CISO8327.Decode(_lListOfData);                    
                    aData.Clear();
                    // The caller's list is replaced by the contents of _lListOfData as they stand
                    // after CISO8327.Decode. Upper layers therefore continue on the joined payload
                    // rather than on this single frame.
                    aData.AddRange(_lListOfData);
                    _lListOfData.Clear();

                    // A null result from the session layer still means a full message arrived, so
                    // Received is returned instead of null.
                    if (oReturn == null)
                    {
                        oReturn = CISOManager.ENUM_STATE.Received;
                    }
                }
                else
                {                    
                    _iMsgCounter++;
                    // Tells the caller the message is incomplete; the payload stays in
                    // _lListOfData.
                    oReturn = CISOManager.ENUM_STATE.MoreFollows;
                }
            }
            else
            {
                // This is reported as a length error even when it is byte 4 that did not match.
                uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_ISO8073InvalidLen"), "", "", "");
            }

            return oReturn;
        }

        /// <summary>
        /// Reads the fixed fields of a connect confirm: two 16-bit references at offsets 6 and 8,
        /// and the class from the high nibble of byte 10. It then walks the variable part as
        /// code/length/value parameters and fills the matching CCOPT fields. Fields without a
        /// parameter keep their defaults.
        /// </summary>
        private static CCOPT Decode_RxCC(List<byte> aData)
        {
            CCOPT post = new();

            // Byte 4 counts the bytes after itself; offsets 5 to 10 are the 6-byte fixed part,
            // which is why iPos below starts at 6.
            int iVarPartLen = aData[4];
            post.uiDestReference = CTools.ToUInt16(aData, 6);
            post.uiSrcReference = CTools.ToUInt16(aData, 8);
            post.byClass = Convert.ToByte(aData[10] & 0xf0);

            // Drops the 11 fixed bytes so each parameter is read from the front of aData.
            aData.RemoveRange(0, 11);

            int iPos = 6;
            byte byPara = 0;
            byte byLen = 0;

            // iPos counts consumed bytes of the variable part, advancing by the 2-byte code/length
            // pair plus the value. Example: length byte 17 with parameters c0 (1 byte), c2 (2) and
            // c1 (2) steps 6 → 9 → 13 → 17 and stops.
            for (; iPos < iVarPartLen; iPos += (2 + byLen))
            {
                // Stops with an error when fewer bytes remain than the next parameter claims.
                // Math.Max makes even a zero-length parameter need one value byte, which keeps
                // aData[0] readable in the 0xc0 branch.
                if (aData.Count < 2 || aData.Count < 2 + Math.Max((int)aData[1], 1))
                {
                    uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_ISO8073InvalidLen"), "", "", "");
                    break;
                }

                byLen = aData[1];
                byPara = aData[0];
                aData.RemoveRange(0, 2);

                switch (byPara)
                {
                    case 0xc0:
                        {
                            // 128 stays in place when the size code is not in the table below.
                            post.uiTPDUSize = 128;

                            // The code is a power-of-two exponent from 7 → 128 up to 13 → 8192;
                            // e.g. 10, which GetMsg_CR requests, gives 1024.
                            switch (aData[0])
                            {
                                case 13:
                                    post.uiTPDUSize = 8192;
                                    break;
                                case 12:
                                    post.uiTPDUSize = 4096;
                                    break;
                                case 11:
                                    post.uiTPDUSize = 2048;
                                    break;
                                case 10:
                                    post.uiTPDUSize = 1024;
                                    break;
                                case 9:
                                    post.uiTPDUSize = 512;
                                    break;
                                case 8:
                                    post.uiTPDUSize = 256;
                                    break;
                                case 7:
                                    post.uiTPDUSize = 128;
                                    break;
                                default:
                                    {
                                        uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_ISO8073InvalidTPDUSize"), "", "", "");
                                        break;
                                    }
                            }
                            // Removes the value so the next parameter code is at the front.
                            aData.RemoveRange(0, byLen);
                            break;
                        }
                    case 0xc1:
                        {
                            // These branches pass the length to CTools.ToUInt32 but remove no
                            // value bytes here. The next iteration reads its code from aData's
                            // front, so it depends on how CTools.ToUInt32 treats the list.
                            post.uiSrcTSAP = CTools.ToUInt32(aData, Convert.ToUInt32(byLen));
                            break;
                        }
                    case 0xc2:
                        {
                            post.uiDestTSAP = CTools.ToUInt32(aData, Convert.ToUInt32(byLen));
                            break;
                        }
                    case 0xc3:
                        {
                            post.uiCheck = CTools.ToUInt32(aData, Convert.ToUInt32(byLen));
                            break;
                        }
                    case 0xc4:
                        {
                            post.uiVersion = CTools.ToUInt32(aData, Convert.ToUInt32(byLen));
                            break;
                        }
                    case 0xc5:
                        {
                            post.uiSec = CTools.ToUInt32(aData, Convert.ToUInt32(byLen));
                            break;
                        }
                    case 0xc6:
                        {
                            post.uiAddOption = CTools.ToUInt32(aData, Convert.ToUInt32(byLen));
                            break;
                        }
                    default:
                        {
                            // Nothing is removed for an unknown code, and aData[0] is the first
                            // value byte because the code and length are already gone.
                            uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_ISO8073InvalidPara"), aData[0].ToString("X2"), "", "");
                            break;
                        }
                }
            }

            return post;
        }

        /// <summary>
        /// Builds a fixed 22-byte connect request in wire order. Bytes 0 to 3 hold 3, 0 and the
        /// total length 22, high byte first; byte 4 (0x11 = 17) counts the bytes after it. Bytes 6
        /// to 9 hold the two 16-bit references and byte 10 is zero. Three parameters follow in the
        /// code/length/value form Decode_RxCC parses: 0xc0 with size code 0x0a, then 0xc2 and 0xc1
        /// with two-byte values.
        /// </summary>
        public static byte[] GetMsg_CR()
        {
            List<byte> aReturnMsg = new();

            aReturnMsg.Add(0x03);
            aReturnMsg.Add(0x00);
            aReturnMsg.AddRange(new byte[2] { 0, 22 });
            aReturnMsg.Add(0x11);
            aReturnMsg.Add(0xE0);
            aReturnMsg.AddRange(new byte[2] { 0, 0 });
            aReturnMsg.AddRange(new byte[2] { 0, 1 });
            aReturnMsg.Add(0x00);
            aReturnMsg.Add(0xc0);
            aReturnMsg.Add(0x01);
            aReturnMsg.Add(0x0a);
            aReturnMsg.Add(0xc2);
            aReturnMsg.Add(0x02);
            aReturnMsg.AddRange(new byte[2] { 0, 1 });
            aReturnMsg.Add(0xc1);
            aReturnMsg.Add(0x02);
            aReturnMsg.AddRange(new byte[2] { 0, 1 });

            return aReturnMsg.ToArray();
        }

        /// <summary>
        /// Returns the data-frame header back to front, for a caller that builds its message in
        /// reverse and flips it at the end. After reversal the header reads 3, 0, length, 2, 0xf0,
        /// 0x80. iDataSize is the payload already built; e.g. 100 gives a length of 100 + 3 + 4 =
        /// 107.
        /// </summary>
        public static byte[] GetMsg_DT(int iDataSize)
        {
            List<byte> aReturnMsg = new();

            aReturnMsg.Add(0x80);
            aReturnMsg.Add(0xf0);
            aReturnMsg.Add(0x02);
            // Passing Count adds the 3 bytes above to the length.
            aReturnMsg.AddRange(Get_TPKT(aReturnMsg.Count + iDataSize));

            return aReturnMsg.ToArray();
        }

        /// <summary>
        /// Produces the 4-byte frame header back to front: the length (iDataSize + 4) from
        /// BitConverter.GetBytes, then 0 and 3. On a little-endian host GetBytes puts the low byte
        /// first, so once reversed the header reads 3, 0, high, low. Convert.ToUInt16 throws
        /// OverflowException if the total exceeds 65535.
        /// </summary>
        private static byte[] Get_TPKT(int iDataSize)
        {
            List<byte> lReturnMsg = new();

            lReturnMsg.AddRange(BitConverter.GetBytes(Convert.ToUInt16(iDataSize + 4)));
            lReturnMsg.Add(0);
            lReturnMsg.Add(3);

            return lReturnMsg.ToArray();
        }
    }
}
