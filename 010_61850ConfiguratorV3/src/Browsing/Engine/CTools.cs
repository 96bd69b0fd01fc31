/*
 * Decodes received byte data with big-endian integer readers, hex and bit helpers, and a
 * list-of-variable parser built on CASN1. The List<byte> readers that take a length remove that
 * many bytes from the front, so successive calls walk a buffer field by field, while the overloads
 * that take an index only peek. ListOfVariable passes one tag case to GetObjectName, reports every
 * other case to the status box, and returns an empty CMMS_ObjectName for those cases.
 */
using System;
using System.Collections.Generic;
using _61850ConfiguratorV3.Browsing.Engine;

namespace _61850ConfiguratorV3.Browsing.Engine
{
    class CTools
    {
        /// <summary>
        /// Holds the two strings that GetObjectName fills; both stay null when no name was decoded.
        /// </summary>
        public class CMMS_ObjectName
        {
            public string Domain { get; set; }
            public string Item { get; set; }

            public CMMS_ObjectName()
            {
            }
        }

        /// <summary>
        /// Reads two bytes at iIndex as big-endian without removing them; on a little-endian host
        /// {0x12, 0x34} gives 0x1234 (4660). Returns 0 instead of throwing when iIndex+1 lies past
        /// the end.
        /// </summary>
        public static UInt16 ToUInt16(System.Collections.Generic.List<byte> aData, int iIndex)
        {
            if ((iIndex + 1) < aData.Count)
            {
                byte[] aTemp = new byte[] {aData[iIndex + 1], aData[iIndex]};
                return BitConverter.ToUInt16(aTemp, 0);
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Array twin of the list overload above, with the same byte order and the same 0 result
        /// when out of range.
        /// </summary>
        public static UInt16 ToUInt16(byte[] aData, int iIndex)
        {
            if ((iIndex + 1) < aData.Length)
            {
                byte[] aTemp = new byte[] { aData[iIndex + 1], aData[iIndex] };
                return BitConverter.ToUInt16(aTemp, 0);
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Formats one byte as two uppercase hex digits, padding a single digit, so 0x0A gives
        /// "0A".
        /// </summary>
        public static string GetHexString(byte[] aData, int iIx)
        {
            string sMessage = aData[iIx].ToString("X");
            if (sMessage.Length == 1)
            {
                sMessage = "0" + sMessage;
            }
            return sMessage;
        }

        /// <summary>
        /// Reads a 1- or 2-byte big-endian value and then removes uiLen bytes. With length 1 the
        /// byte becomes the low byte, so {0x7F} gives 127. Any other length returns 0 but still
        /// removes uiLen bytes.
        /// </summary>
        public static UInt16 ToUInt16(System.Collections.Generic.List<byte> aData, UInt32 uiLen)
        {
            byte[] aTemp = new byte[2] { 0x00, 0x00 };
            if (uiLen == 2)
            {
                aTemp = new byte[] { aData[1], aData[0] };
            }
            else if (uiLen == 1)
            {
                aTemp = new byte[2] { aData[0], 0x00 };
            }
            UInt16 value = BitConverter.ToUInt16(aTemp, 0);
            aData.RemoveRange(0, (int)uiLen);

            return value;
        }
        /// <summary>
        /// Bytes are reversed into the low end of a zeroed buffer, so length 3 with {0x01, 0x02,
        /// 0x03} gives 0x010203 (66051). A length of 0 or above 4 returns 0 while RemoveRange still
        /// takes uiLen bytes.
        /// </summary>
        public static UInt32 ToUInt32(System.Collections.Generic.List<byte> aData, UInt32 uiLen)
        {
            byte[] aTemp = new byte[4] { 0x00, 0x00, 0x00, 0x00 };
            if (uiLen == 4)
            {
                aTemp = new byte[] { aData[3], aData[2], aData[1], aData[0] };
            }
            else if (uiLen == 3)
            {
                aTemp = new byte[] { aData[2], aData[1], aData[0], 0x00 };
            }
            else if (uiLen == 2)
            {
                aTemp = new byte[] { aData[1], aData[0], 0x00, 0x00 };
            }
            else if (uiLen == 1)
            {
                aTemp = new byte[] { aData[0], 0x00, 0x00, 0x00 };
            }
            UInt32 value = BitConverter.ToUInt32(aTemp, 0);
            aData.RemoveRange(0, (int)uiLen);

            return value;
        }
        /// <summary>
        /// With length 4 the first byte lands in the sign position, so {0xFF, 0xFF, 0xFF, 0xFE}
        /// gives -2.
        /// </summary>
        public static Int32 ToInt32(System.Collections.Generic.List<byte> aData, UInt32 uiLen)
        {
            byte[] aTemp = new byte[4] { 0x00, 0x00, 0x00, 0x00 };
            if (uiLen == 4)
            {
                aTemp = new byte[] { aData[3], aData[2], aData[1], aData[0] };
            }
            else if (uiLen == 3)
            {
                aTemp = new byte[] { aData[2], aData[1], aData[0], 0x00 };
            }
            else if (uiLen == 2)
            {
                aTemp = new byte[] { aData[1], aData[0] , 0x00, 0x00};
            }
            else if (uiLen == 1)
            {
                aTemp = new byte[] { aData[0], 0x00, 0x00, 0x00 };
            }
            Int32 value = BitConverter.ToInt32(aTemp, 0);
            aData.RemoveRange(0, (int)uiLen);

            return value;
        }
        /// <summary>
        /// Returns and removes the first byte; the list indexer throws on an empty list.
        /// </summary>
        public static byte ToByte(System.Collections.Generic.List<byte> aData)
        {
            byte value = aData[0];
            aData.RemoveRange(0, 1);

            return value;
        }
        /// <summary>
        /// Tests bit nBit, where 0 is the least significant bit; GetBit(5, 2) masks with 4 and
        /// returns true.
        /// </summary>
        public static bool GetBit(int nField, int nBit)
        {
            int nMaske = 1;
            nMaske = nMaske << nBit;
            return Convert.ToBoolean(nField & nMaske);
        }

        /// <summary>
        /// Repeats cChar iCount times; a count of zero or less gives "".
        /// </summary>
        public static string GetString(char cChar, int iCount)
        {
            string sValue = "";
            for (int ix = 0; ix < iCount; ix++)
            {
                sValue += cChar;
            }
            return sValue;
        }
        /// <summary>
        /// uiDecodedLen is the Length of the first CASN1 decode, set before the content is checked.
        /// Only a Struct element whose inner tag is 0 yields a name. Tags 1–4 and other values are
        /// each reported with the tag's name, and a non-Struct element is reported as 0x30; in all
        /// these error cases the returned object keeps null fields.
        /// </summary>
        public static CMMS_ObjectName ListOfVariable(System.Collections.Generic.List<byte> lData, out UInt32 uiDecodedLen, _61850ConfiguratorV3.GUI.UserInterface.uiStatusBox uiStatusBox)
        {
            CMMS_ObjectName aObjectName = new CMMS_ObjectName();
            uiDecodedLen = 0;
            CASN1.CASN1Data aData = CASN1.Decode(lData);
            uiDecodedLen = aData.Length;
            if (aData.Struct)
            {
                UInt16 uiTag = CASN1.GetTag(lData);
                UInt32 uiLen = CASN1.GetLen(lData);

                if (uiTag == 0x00)
                {
                    aObjectName = GetObjectName(lData, uiStatusBox);
                }
                else if (uiTag == 0x01)
                {
                    uiStatusBox.SetNewStatusMsg(Guid.Empty, GUI.UserInterface.uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, _61850ConfiguratorV3.Engine.CLanguageModel.GetText("sBrowse_ListOfVarTAGError"), "0x01 'address'", "", "");
                }
                else if (uiTag == 0x02)
                {
                    uiStatusBox.SetNewStatusMsg(Guid.Empty, GUI.UserInterface.uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, _61850ConfiguratorV3.Engine.CLanguageModel.GetText("sBrowse_ListOfVarTAGError"), "0x02 'variableDescription'", "", "");
                }
                else if (uiTag == 0x03)
                {
                    uiStatusBox.SetNewStatusMsg(Guid.Empty, GUI.UserInterface.uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, _61850ConfiguratorV3.Engine.CLanguageModel.GetText("sBrowse_ListOfVarTAGError"), "0x03 'scatteredAccessDescription'", "", "");
                }
                else if (uiTag == 0x04)
                {
                    uiStatusBox.SetNewStatusMsg(Guid.Empty, GUI.UserInterface.uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, _61850ConfiguratorV3.Engine.CLanguageModel.GetText("sBrowse_ListOfVarTAGError"), "0x04 'invalidated'", "", "");
                }
                else
                {
                    uiStatusBox.SetNewStatusMsg(Guid.Empty, GUI.UserInterface.uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, _61850ConfiguratorV3.Engine.CLanguageModel.GetText("sBrowse_ListOfVarTAGError"), "0x00 - 0x04", "", "");
                }
            }
            else
            {
                uiStatusBox.SetNewStatusMsg(Guid.Empty, GUI.UserInterface.uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, _61850ConfiguratorV3.Engine.CLanguageModel.GetText("sBrowse_ListOfVarTAGError"), "0x30", "", "");
            }
            return aObjectName;
        }
        /// <summary>
        /// After reading the name's tag and length, tag 1 decodes two elements in order: the first
        /// becomes Domain and the second Item. Tags 0 and 2 return the empty object without a
        /// message, and any other tag is reported as an error.
        /// </summary>
        private static CMMS_ObjectName GetObjectName(System.Collections.Generic.List<byte> lData, _61850ConfiguratorV3.GUI.UserInterface.uiStatusBox uiStatusBox)
        {
            CMMS_ObjectName aObjectName = new CMMS_ObjectName();
            UInt16 uiTag = CASN1.GetTag(lData);
            UInt32 uiLen = CASN1.GetLen(lData);
            if (uiTag == 0x00)
            {
            }
            else if (uiTag == 0x01)
            {
                CASN1.CASN1Data aDomain = CASN1.Decode(lData);
                CASN1.CASN1Data aVariable = CASN1.Decode(lData);
                aObjectName.Domain = aDomain.Value;
                aObjectName.Item = aVariable.Value;
            }
            else if (uiTag == 0x02)
            {
            }
            else
            {
                uiStatusBox.SetNewStatusMsg(Guid.Empty, GUI.UserInterface.uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, _61850ConfiguratorV3.Engine.CLanguageModel.GetText("sBrowse_ListOfVarTAGError"), "0x04 'invalidated'", "", "");
            }
            return aObjectName;
        }
    }
}
