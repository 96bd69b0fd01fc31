/*
 * Reads and writes BER tag-length-value elements for MMS browsing. Encoding_Specific,
 * Encoding_Struct and Encoding_Size emit bytes back to front, with content first and tag last, so
 * they read as tag, length, content once the whole buffer is reversed. Decoding works
 * destructively on a List<byte>: GetTag and GetLen strip the header from the front, and each
 * Decode variant turns one element into a CASN1Data node while removing what it consumes, so
 * repeated calls walk a stream. The variants differ in how far they descend into structures and
 * context-specific content. Unsupported MMS tags are reported through uiStatusBox.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using _61850ConfiguratorV3.GUI.UserInterface;
using _61850ConfiguratorV3.Engine;

namespace _61850ConfiguratorV3.Browsing.Engine
{
    /// <summary>
    /// All members are static; the only stored state is uiStatusBox, and the decoders share nothing
    /// between calls beyond the list they are handed.
    /// </summary>
    static class CASN1
    {
        /// <summary>
        /// Values are the two top bits of an identifier byte shifted down by six; GetClass maps
        /// 0x00, 0x40, 0x80 and 0xC0 onto them.
        /// </summary>
        public enum ENUM_CLASS
        {
            UNIVERSAL = 0,
            APPLICATION = 1,
            CONTEXT_SPEC = 2,
            PRIVATE = 3
        }

        /// <summary>
        /// Decoders cast context-specific tag numbers to this enum and pick the value conversion
        /// from it, e.g. identifier 0x87 (context class, primitive, number 7) becomes FLOAT. NONE
        /// (0) is also what CASN1Data.MMS_TAG keeps for nodes of any other class.
        /// </summary>
        public enum ENUM_MMS_TAG
        {
            NONE=0,
            ARRAY=1,
            STRUCTURE=2,    
            BOOLEAN=3,
            BITSTRING=4,
            INT=5,
            UINT=6,
            FLOAT=7,
            RESERVED=8,
            OCTSTRING=9,
            VISSTRING=10,
            GENTIME=11,
            TOD=12,
            BCD=13,
            BOOLARRAY=14,
            OBJECT=15,
            MMSSTRING=16,
            UTCTIME=17
        };

        /// <summary>
        /// Universal tag numbers the decoders cast to; only BOOL, INT, OBJECT_ID and VISIBLE_STRING
        /// get their content converted, and any other universal tag leaves its content bytes in the
        /// list. A node of another class keeps the default EOC (0), not NONE.
        /// </summary>
        public enum ENUM_UNIVERSAL_TAG
        {   NONE = -1,
            EOC = 0x00,
            BOOL = 0x01,
            INT = 0x02,
            BIT_STRING = 0x03,
            OCTED_STRING = 0x04,
            OBJECT_ID = 0x06,
            SEQUENCE = 0x10,
            SET = 0x11,
            NUMERIC_STRING = 0x12,
            PRINTABLE_STRING = 0x13,
            TELETEXT_STRING = 0x14,
            VIDEOTEXT_STRING = 0x15,
            IA5_STRING = 0x15,
            UTCTime =  0x16,
            GENERALIZED_TIME = 0x18,
            GRAPHIC_STRING = 0x19,
            VISIBLE_STRING = 0x1a,
            GENERAL_STRINGg = 0x1b,
            UNIVERSAL_STRING = 0x1c,
            CHARACTER_STRING = 0x1d,
            BMPString = 0x1e,
            CONTINUE_TYPE=0x1f

        }

        /// <summary>
        /// Tag numbers of the MMS PDU choice (ISO 9506-2).
        /// </summary>
        public enum ENUM_MMS_PDU
        {
            confirmedRequestPDU = 0, confirmedResponsePDU = 1, confirmedErrorPDU = 2, unconfirmedPDU = 3, rejectPDU = 4,
            cancelRequestPDU = 5, cancelResponsePDU = 6, cancelErrorPDU = 7, initiateRequestPDU = 8, initiateResponsePDU = 9,
            initiateErrorPDU = 10, concludeRequestPDU = 11, concludeResponsePDU = 12, concludeErrorPDU = 13
        }

        /// <summary>
        /// Tag numbers of the ConfirmedServiceResponse choice that the browser handles.
        /// </summary>
        public enum ENUM_MMS_PDU_ConfirmedServiceResponse
        {
            getNameList = 1, read = 4, getVariableAccessAttributes = 6, getNamedVariableListAttributes = 12
        }

        /// <summary>
        /// serviceError of the confirmedErrorPDU and the tags of its errorClass choice.
        /// </summary>
        public enum ENUM_MMS_PDU_ConfirmedError
        {
            /// <summary>
            /// serviceError is the tag inside the confirmedErrorPDU while the members from 0 onward
            /// are errorClass tags, so serviceError and serviceError_definition_Present share the
            /// value 2 and cannot both be cases of one switch.
            /// </summary>
            serviceError = 2,
            serviceError_vmd_state_Present = 0, serviceError_application_reference_Present = 1, serviceError_definition_Present = 2,
            serviceError_resource_Present = 3, serviceError_service_Present = 4, serviceError_service_preempt_Present = 5,
            serviceError_time_resolution_Present = 6, serviceError_access_Present = 7, serviceError_initiate_Present = 8,
            serviceError_conclude_Present = 9, serviceError_cancel_Present = 10, serviceError_file_Present = 11
        }

        /// <summary>
        /// Static, so one status box serves every caller; the error branches of Decode, DecodeData
        /// and DecodeDataOnly call uiStatusBox.SetNewStatusMsg with
        /// CLanguageModel.GetText("sBrowse_MMSTAGError") and the tag name.
        /// </summary>
        public static uiStatusBox uiStatusBox { get; set; }

        #region Encoding
        /// <summary>
        /// Builds one primitive element in reverse byte order: content reversed, then the length
        /// from Encoding_Size, then the tag byte last. For example byte[] {0x01, 0x02} with tag
        /// 0x89 gives 02 01 02 89, which reads 89 02 01 02 once reversed. The type test is an exact
        /// GetType match, so any other type (Int32, sbyte and so on) adds no content and a length
        /// of 0.
        /// </summary>
        public static byte[] Encoding_Specific(object oObject, byte byTag)
        {
            List<byte> aList = new List<byte>();
            int iLength = 0;

            if (oObject.GetType() == typeof(byte[]))
            {
                // Enumerable.Reverse yields a reversed sequence and leaves the caller's array as
                // it was.
                aList.AddRange(((byte[])oObject).Reverse());
                iLength = ((byte[])oObject).Length;
            }
            else if (oObject.GetType() == typeof(byte))
            {
                aList.Add((byte)oObject);
                iLength = 1;
            }
            else if (oObject.GetType() == typeof(UInt16))
            {
                // BitConverter.GetBytes yields host byte order; on a little-endian host the least
                // significant byte comes first, so 0x1234 is added as 34 12 and reads big-endian
                // after the final reversal.
                aList.AddRange(BitConverter.GetBytes((UInt16)oObject));
                iLength = 2;
            }
            else if (oObject.GetType() == typeof(UInt32))
            {
                aList.AddRange(BitConverter.GetBytes((UInt32)oObject));
                iLength = 4;
            }
            else if (oObject.GetType() == typeof(string))
            {
                string s = (string)oObject;
                // Reversed like byte[] so the text reads forward once the buffer is turned around.
                aList.AddRange( Encoding.Default.GetBytes(s).Reverse());
                iLength = s.Length;
            }

            // Length sits after the content and before the tag because the element is being built
            // backwards.
            aList.AddRange( Encoding_Size(iLength));   //in BER is only one byte to define Tag
            aList.Add(byTag);

            return aList.ToArray();
        }

       
        /// <summary>
        /// Emits only the header of a constructed element, reversed as length then tag; in the
        /// backward buffer the iSize content bytes must already precede it. E.g. tag 0xA2 with size
        /// 6 gives 06 A2.
        /// </summary>
        public static byte[] Encoding_Struct(byte byTag, Int32 iSize)
        {
            List<byte> aList = new List<byte>();

            aList.AddRange(Encoding_Size(iSize));   //in BER is only one byte to define Tag
            aList.Add( byTag);

            return aList.ToArray();
        }
        /// <summary>
        /// Returns a BER length in reversed order: short form for 0 to 127, long form with one byte
        /// for 128 to 255 and two bytes for 256 to 65535, the form byte 0x81 or 0x82 added last.
        /// E.g. 200 gives C8 81, and on a little-endian host 300 gives 2C 01 82; reversed they read
        /// 81 C8 and 82 01 2C.
        /// </summary>
        public static byte[] Encoding_Size(Int32 iSize)
        {
            List<byte> data = new List<byte>();

            if (iSize > 0xff)
            {
                // Convert.ToUInt16 throws OverflowException for sizes above 65535.
                data.AddRange(BitConverter.GetBytes(Convert.ToUInt16(iSize)));
                data.Add( 0x80 | 0x02);
            }
            else if (iSize > 0x7f)
            {
                data.Add(Convert.ToByte(iSize));
                data.Add(0x80 | 0x01);
            }
            else
            {
                // A negative size reaches this branch and Convert.ToByte throws OverflowException.
                data.Add(Convert.ToByte(iSize));
            }

            return data.ToArray();
        }

       
        /// <summary>
        /// Holder for a header read by GetLenAndTag, which fills Tag and Length; Index is not set
        /// there.
        /// </summary>
        public class TagAndLen
        {
            public UInt16 Tag { get; set; }
            public UInt32 Length { get; set; }
            public UInt32 Index { get; set; }
        }
        #endregion Encoding

        #region Decoding

        /// <summary>
        /// Order matters: GetTag must run first because it removes the identifier bytes, leaving
        /// the length at the front for GetLen. Both calls shorten aData.
        /// </summary>
        public static TagAndLen GetLenAndTag(List<byte> aData)
        {
            TagAndLen myTagAndLen = new TagAndLen();

            myTagAndLen.Tag = CASN1.GetTag(aData);
            myTagAndLen.Length = CASN1.GetLen(aData);

            return myTagAndLen;
        }

        /// <summary>
        /// Reads a BER length from the front of aData and removes its bytes. Short form (bit 7
        /// clear) is the byte itself, e.g. 05 gives 5 and removes one byte; in long form the low
        /// seven bits count the length bytes that follow, e.g. 81 C8 gives 200 and removes two.
        /// Counts of 2 to 4 are read through CTools; any other count yields 0, and 0x80 removes
        /// only its own byte. An empty list throws ArgumentOutOfRangeException.
        /// </summary>
        public static UInt32 GetLen(List<byte> aData)
        {
            UInt32 length = 0;
            bool longform;
            
            longform = CTools.GetBit(aData[0], 7);
            if (!longform)
            {
                length = aData[0];
                aData.RemoveRange(0, 1);
            }
            else
            {
                byte FirstLenByte = (byte)(aData[0] & 0x7f);
                aData.RemoveRange(0, 1);
                if (FirstLenByte == 1)  //Only 256 Bytes
                    length = aData[0];
                else if (FirstLenByte == 2) //Until 65536 Byte
                    length = CTools.ToUInt16(aData, 0);
                else if (FirstLenByte == 3 || FirstLenByte==4)
                    length = CTools.ToUInt32(aData, FirstLenByte);
                else
                    length = 0;
                // Skips the counted length bytes so the list starts at the content.
                aData.RemoveRange(0, FirstLenByte);   
            }

            return length;
        }
       
        /// <summary>
        /// Reads a count byte (1 to 4) followed by that many big-endian bytes, copies them reversed
        /// into aBytes for BitConverter, and removes count + 1 bytes. E.g. 02 01 2C gives 300 on a
        /// little-endian host and removes three bytes. Any other count leaves aBytes at zero, so
        /// the result is 0 while count + 1 bytes are still removed.
        /// </summary>
        public static UInt32 ToUInt32(List<byte> aData)
        {
            UInt32 UInt32 = 0;
            byte []aBytes = new byte[4];


            if (aData[0] == 1)      //Lenght == 1
            {
                aBytes[0]= aData[1];
            }
            else if (aData[0] == 2)
            {
                aBytes[0]= aData[2];
                aBytes[1]= aData[1];
            }

            else if (aData[0] == 3)
            {
                aBytes[0] = aData[3];
                aBytes[1] = aData[2];
                aBytes[2] = aData[1];
            }
            else if (aData[0] == 4)
            {
                aBytes[0] = aData[4];
                aBytes[1] = aData[3];
                aBytes[2] = aData[2];
                aBytes[3] = aData[1];
            }

            UInt32 = BitConverter.ToUInt32(aBytes, 0);
            // aData[0] is evaluated before RemoveRange shifts the list, so the count byte and its
            // payload go together.
            aData.RemoveRange(0, aData[0] + 1);
            
            return UInt32;

        }
        /// <summary>
        /// Same scheme as ToUInt32 for counts 1 and 2: 01 7F gives 127 and 02 01 2C gives 300 on a
        /// little-endian host, widened to UInt32 on return. Other counts give 0 and still remove
        /// count + 1 bytes.
        /// </summary>
        public static UInt32 ToUInt16(List<byte> aData)
        {
            UInt16 UInt16 = 0;
            byte[] aBytes = new byte[2];


            if (aData[0] == 1)      //Lenght == 1
            {
                aBytes[0] = aData[1];
            }
            else if (aData[0] == 2)
            {
                aBytes[1] = aData[1];
                aBytes[0] = aData[2];
            }

            UInt16 = BitConverter.ToUInt16(aBytes, 0);
            aData.RemoveRange(0, aData[0] + 1);

            return UInt16;

        }
        /// <summary>
        /// Returns the tag number of the identifier at the front of aData and removes its bytes;
        /// class and constructed bits are dropped, so callers save the first byte beforehand for
        /// GetClass and the constructed flag. A1 gives 1 after removing one byte; BF 24 uses the
        /// high-tag form and gives 0x24 (36) after removing two. When the second byte has bit 7
        /// set, the tag is that byte times 256 plus the third, e.g. 9F 81 05 gives 0x8105.
        /// </summary>
        public static UInt16 GetTag(List<byte> aData)
        {
            UInt16 Tag = Convert.ToUInt16(aData[0] & 0x1f);

            if (Tag == 0x1f)
            {
                Tag = aData[1];
                if (CTools.GetBit(aData[1], 7))        //Tag > 128
                    Tag = Convert.ToUInt16(Tag * 256 + Convert.ToUInt16(aData[2]));

                // Together with the removal below this takes two bytes for a one-byte high tag and
                // three for a two-byte one; aData[1] is tested before anything shifts.
                aData.RemoveRange(0, CTools.GetBit(aData[1], 7) ? 2 : 1);    //Remove TagByte(s)
            }
            // For a low tag number this is the only byte removed.
            aData.RemoveRange(0, 1);  //Remove Header

            return Tag;
        }
        /// <summary>
        /// Looks only at the top two bits of the identifier byte; all four combinations are
        /// covered, so the APPLICATION start value is always overwritten. E.g. 0xA2 &amp; 0xC0 =
        /// 0x80 gives CONTEXT_SPEC.
        /// </summary>
        public static ENUM_CLASS GetClass(byte byFirstByte)
        {
            ENUM_CLASS eClass = ENUM_CLASS.APPLICATION;	

            switch (byFirstByte & 0xc0)
            {
                    case 0x00:eClass=ENUM_CLASS.UNIVERSAL;break;
					case 0x40:eClass=ENUM_CLASS.APPLICATION;break;
					case 0x80:eClass=ENUM_CLASS.CONTEXT_SPEC;break;
					case 0xc0:eClass=ENUM_CLASS.PRIVATE;break;
            }

            return eClass;
        }

        /// <summary>
        /// Object identifier contents as a dotted string. The first number holds the first two arcs
        /// (40 * X + Y, X at most 2); each number is base 128 with the high bit set on all but its
        /// last byte. For example 28 CA 22 02 01 gives "1.0.9506.2.1".
        /// </summary>
        private static string GetObjectId(List<byte> aData, UInt32 uiLength)
        {
            string sValue = "";
            UInt32 uiArc = 0;
            // Reads the first uiLength bytes by index and removes nothing; callers drop the
            // content afterwards. uiLength 0 gives an empty string.
            for (int i = 0; i < uiLength; i++)
            {
                uiArc = (uiArc << 7) | (UInt32)(aData[i] & 0x7f);
                // Bit 7 set means more bytes of the same number follow, so the loop keeps
                // accumulating; a number still open when the content ends is not appended.
                if (CTools.GetBit(aData[i], 7))
                    continue;
                // Math.Min caps the first arc at 2, so a first number of 80 or more puts the
                // excess in the second arc: 88 gives "2.8" and 127 gives "2.47".
                if (sValue.Length == 0)
                    sValue = Math.Min(uiArc / 40, 2) + "." + (uiArc - 40 * Math.Min(uiArc / 40, 2));
                else
                    sValue = sValue + "." + uiArc;
                uiArc = 0;
            }
            return sValue;
        }

        /// <summary>
        /// Node of one decoded element. Struct is bit 5 (constructed) of the identifier byte, Tag
        /// the number from GetTag and Length the content length from GetLen; Value holds the
        /// converted content as text and stays null where the content is not converted.
        /// </summary>
        public class CASN1Data
        {
            public CASN1Data()
            {
                ListOfData = new List<CASN1Data>();
            }
            public bool Struct { get; set; }
            public ENUM_CLASS Class { get; set; }
            /// <summary>
            /// Set only for CONTEXT_SPEC nodes; otherwise it stays at NONE (0).
            /// </summary>
            public ENUM_MMS_TAG MMS_TAG { get; set; }
            /// <summary>
            /// Set only for UNIVERSAL nodes; otherwise it stays at EOC (0), not NONE.
            /// </summary>
            public ENUM_UNIVERSAL_TAG UNIVERSAL_TAG { get; set; }
            public UInt32 Length { get; set; }
            /// <summary>
            /// Number of identifier plus length bytes, filled only by DecodeData and
            /// DecodeDataOnly; e.g. A2 06 gives 2 and BF 24 81 C8 gives 4.
            /// </summary>
            public UInt32 HeaderLenght { get; set; }
            public string Value { get; set; }
            public UInt16 Tag { get; set; }
            /// <summary>
            /// Filled only by the STRUCTURE branches of Decode and DecodeData.
            /// </summary>
            public List<CASN1Data> ListOfData { get; set; }
        }
       
        /// <summary>
        /// Decodes the element at the front of aData into a node and removes what it consumed;
        /// returns null on an empty list. Context-specific content is converted only when the
        /// element is primitive and non-empty, so for a constructed element or a zero length only
        /// the header is removed and the next call starts at the first member.
        /// </summary>
        public static CASN1Data Decode(List<byte> aData)
        {
            if (aData.Count <= 0)
                return null;


            CASN1Data myCASN1Data = new CASN1Data();
            myCASN1Data.ListOfData = new List<CASN1Data>();
            // Struct and GetClass both need the identifier byte, which is read here because GetTag
            // removes it.
            myCASN1Data.Struct = CTools.GetBit(aData[0], 5);
            byte byFirst = aData[0];
            UInt32 iIndex = 0;
            UInt32 iInternIndex = 0;

            // GetTag and then GetLen remove the header, leaving the content at index 0 for the
            // switch below.
            myCASN1Data.Tag = CASN1.GetTag(aData);
            myCASN1Data.Class = GetClass(byFirst);
            myCASN1Data.Length = GetLen(aData);
            iInternIndex = 0;

            switch (myCASN1Data.Class)
            {
                // A SEQUENCE or other unconverted universal element keeps its content in the list,
                // so its members are what the next call reads.
                case ENUM_CLASS.UNIVERSAL:
                    myCASN1Data.UNIVERSAL_TAG = (ENUM_UNIVERSAL_TAG)myCASN1Data.Tag;
                    switch (myCASN1Data.UNIVERSAL_TAG)
                    {
                        case ENUM_UNIVERSAL_TAG.BOOL:
                            // Any nonzero first content byte gives "True"; all Length bytes are
                            // then skipped.
                            myCASN1Data.Value = Convert.ToBoolean(aData[0]).ToString();
                            aData.RemoveRange(0, (int)myCASN1Data.Length);
                            break;
                        case ENUM_UNIVERSAL_TAG.INT:
                            // No RemoveRange follows, so where the list stands afterwards depends
                            // on CTools.ToInt32 with the given length.
                            myCASN1Data.Value = CTools.ToInt32(aData, myCASN1Data.Length).ToString();
                            break;
                        case ENUM_UNIVERSAL_TAG.OBJECT_ID:
                            myCASN1Data.Value = GetObjectId(aData, myCASN1Data.Length);
                            aData.RemoveRange(0, (int)myCASN1Data.Length);
                            break;
                        case ENUM_UNIVERSAL_TAG.VISIBLE_STRING:
                            myCASN1Data.Value = Encoding.Default.GetString(aData.ToArray(),0, (int)myCASN1Data.Length);
                            aData.RemoveRange(0, (int)myCASN1Data.Length);
                            break;
                    }
                    break;
               case ENUM_CLASS.CONTEXT_SPEC:
                    // Tag numbers above 17 cast to unnamed values and reach the default branch.
                    myCASN1Data.MMS_TAG = (ENUM_MMS_TAG)myCASN1Data.Tag;
                    if (myCASN1Data.Struct == false && myCASN1Data.Length> 0)
                    {
                        switch (myCASN1Data.MMS_TAG)
                        {
                            case ENUM_MMS_TAG.NONE:
                                myCASN1Data.Value = CTools.ToInt32(aData, myCASN1Data.Length).ToString();
                                break;
                            case ENUM_MMS_TAG.ARRAY:
                                aData.RemoveRange(0, (int)myCASN1Data.Length);
                                // Arrays are not converted here: the content is skipped and the
                                // tag name is reported as an error.
                                uiStatusBox.SetNewStatusMsg( Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_MMSTAGError"), myCASN1Data.MMS_TAG.ToString(), "","");
                                break;
                            case ENUM_MMS_TAG.STRUCTURE:
                                // Loops until the children have used Length bytes or the list runs
                                // out; each child's size is the drop in aData.Count across the
                                // recursive call. E.g. Length 6 holding 83 01 01 and 85 01 05 adds
                                // 3, then 3, and stops at 6.
                                while (iIndex < myCASN1Data.Length && aData.Count > 0) 
                                {
                                    iInternIndex = (UInt32)aData.Count;
                                    myCASN1Data.ListOfData.Add(Decode(aData));
                                    iIndex = iIndex + iInternIndex - (UInt32)aData.Count;
                                }
                                break;
                            case ENUM_MMS_TAG.BOOLEAN:
                                myCASN1Data.Value = Convert.ToBoolean(aData[0]).ToString();
                                aData.RemoveRange(0, (int)myCASN1Data.Length);
                                break;
                            case ENUM_MMS_TAG.BITSTRING:
                                // The first content byte is the count of unused bits in the last
                                // byte. Each following byte is written most significant bit first
                                // as 0/1 characters, bytes joined by '_', then that many trailing
                                // characters are replaced by CTools.GetString('x', byFillbit).
                                // E.g. content 06 80 gives "10000000", cut to "10", then the fill
                                // text.
                                byte byFillbit = aData[0];
                                aData.RemoveRange(0, 1);
                                for (int i=0;i<(myCASN1Data.Length - 1); i++)
                                {
                                    for(int ibit=7; ibit > -1;ibit--)
                                    {
                                        myCASN1Data.Value = myCASN1Data.Value + Convert.ToByte(CTools.GetBit(aData[i], ibit)).ToString();
                                    }
                                    if (i+1 < (myCASN1Data.Length - 1))
                                        myCASN1Data.Value = myCASN1Data.Value + "_";
                                }
                                myCASN1Data.Value = myCASN1Data.Value.Remove(myCASN1Data.Value.Length - byFillbit, byFillbit);
                                myCASN1Data.Value = myCASN1Data.Value + CTools.GetString('x', byFillbit);
                                // The fill byte was removed above, so only Length - 1 bytes remain
                                // to skip.
                                aData.RemoveRange(0, (int)myCASN1Data.Length- 1);
                                break;
                            case ENUM_MMS_TAG.INT:
                                myCASN1Data.Value = CTools.ToInt32(aData, myCASN1Data.Length).ToString();
                                break;
                            case ENUM_MMS_TAG.UINT:
                                myCASN1Data.Value = CTools.ToUInt32(aData, myCASN1Data.Length).ToString();
                                break;
                            case ENUM_MMS_TAG.FLOAT:
                                // The first content byte is not used for the value; bytes 1 to 4
                                // are a big-endian IEEE single, reversed for BitConverter on a
                                // little-endian host. E.g. 08 3F 80 00 00 gives 1. All Length
                                // bytes are then skipped.
                                byte[] aBytes = new byte[4];
                                aBytes[0] = aData[4];
                                aBytes[1] = aData[3];
                                aBytes[2] = aData[2];
                                aBytes[3] = aData[1];
                                myCASN1Data.Value = BitConverter.ToSingle(aBytes, 0).ToString();
                                aData.RemoveRange(0, (int)myCASN1Data.Length);
                                break;
                            case ENUM_MMS_TAG.RESERVED:
                                aData.RemoveRange(0, (int)myCASN1Data.Length);
                                break;
                           case ENUM_MMS_TAG.OCTSTRING:
                                // BitConverter.ToString gives hex pairs joined by hyphens, e.g. 01
                                // AB becomes "01-AB".
                                myCASN1Data.Value = BitConverter.ToString(aData.ToArray(), 0, (int)myCASN1Data.Length);
                                aData.RemoveRange(0, (int)myCASN1Data.Length);
                                break;
                             case ENUM_MMS_TAG.VISSTRING:
                                // Encoding.Default decides how bytes above 127 turn into
                                // characters, so the text can differ between platforms.
                                myCASN1Data.Value = Encoding.Default.GetString(aData.ToArray(),0,(int)myCASN1Data.Length);
                                aData.RemoveRange(0, (int)myCASN1Data.Length);
                                break;
                            case ENUM_MMS_TAG.GENTIME:
                                aData.RemoveRange(0, (int)myCASN1Data.Length);
                                uiStatusBox.SetNewStatusMsg( Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_MMSTAGError"), myCASN1Data.MMS_TAG.ToString(), "","");
                                break;
                             case ENUM_MMS_TAG.TOD:
                                // Milliseconds from the first four bytes are added to the Unix
                                // epoch, and the next two bytes, read as a day count, are appended
                                // as text after a dot; no RemoveRange follows, so consumption is
                                // left to CTools.ToUInt32.
                                UInt32 ms = CTools.ToUInt32(aData, 4);
                                DateTime myDate = new DateTime(1970, 1, 1);
                                myDate = myDate.AddMilliseconds(ms);
                                UInt32 days = CTools.ToUInt32(aData, 2);
                                myCASN1Data.Value = myDate.ToString() + "." + days.ToString();
                               break;
                            case ENUM_MMS_TAG.BCD:
                                aData.RemoveRange(0, (int)myCASN1Data.Length);
                                uiStatusBox.SetNewStatusMsg( Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_MMSTAGError"), myCASN1Data.MMS_TAG.ToString(), "","");
                                break;
                            case ENUM_MMS_TAG.BOOLARRAY:
                                aData.RemoveRange(0, (int)myCASN1Data.Length);
                                uiStatusBox.SetNewStatusMsg( Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_MMSTAGError"), myCASN1Data.MMS_TAG.ToString(), "","");
                                break;
                            case ENUM_MMS_TAG.OBJECT:
                                aData.RemoveRange(0, (int)myCASN1Data.Length);
                                uiStatusBox.SetNewStatusMsg( Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_MMSTAGError"), myCASN1Data.MMS_TAG.ToString(), "","");
                                break;
                            case ENUM_MMS_TAG.MMSSTRING:
                                aData.RemoveRange(0, (int)myCASN1Data.Length);
                                uiStatusBox.SetNewStatusMsg( Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_MMSTAGError"), myCASN1Data.MMS_TAG.ToString(), "","");
                                break;
                             case ENUM_MMS_TAG.UTCTIME:
                                // Two four-byte reads: the first is seconds added to the Unix
                                // epoch, the second is appended after a dot. E.g. a first value of
                                // 86400 lands one day after the epoch, formatted by
                                // DateTime.ToString in the current culture.
                                UInt32 sec = CTools.ToUInt32(aData, 4);
                                DateTime myDate1 = new DateTime(1970, 1, 1);
                                myDate1 = myDate1.AddSeconds(sec);
                                UInt32 usec = CTools.ToUInt32(aData, 4);
                                myCASN1Data.Value = myDate1.ToString() + "." + usec.ToString();
                                break;
                            default:
                                // Unknown tags are skipped by their length and reported as an
                                // error.
                                aData.RemoveRange(0, (int)myCASN1Data.Length);
                                uiStatusBox.SetNewStatusMsg( Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_MMSTAGError"), myCASN1Data.MMS_TAG.ToString(), "","");

                                break;
                        }
                    }
                    break;
                // Private and application elements only lose their header; their content stays in
                // aData.
                case ENUM_CLASS.PRIVATE:break;
                case ENUM_CLASS.APPLICATION:break;
                default:break;
            }

            return myCASN1Data;
        }
        /// <summary>
        /// Same conversions as Decode, except that context-specific content is converted without
        /// checking the constructed bit or the length, HeaderLenght is recorded, and a STRUCTURE is
        /// decoded recursively into ListOfData; time of day also uses a different base. Returns
        /// null on an empty list.
        /// </summary>
        public static CASN1Data DecodeData(List<byte> aData)
        {
            if (aData.Count <= 0)
                return null;

            CASN1Data myCASN1Data = new CASN1Data();
            myCASN1Data.ListOfData = new List<CASN1Data>();
            myCASN1Data.Struct = CTools.GetBit(aData[0], 5);
            byte byFirst = aData[0];
            UInt32 iIndex = 0;

            // Starts as the list size and becomes the number of bytes GetTag and GetLen removed;
            // e.g. A2 06 gives 2.
            myCASN1Data.HeaderLenght = (UInt32)aData.Count;
            myCASN1Data.Tag = CASN1.GetTag(aData);
            myCASN1Data.Class = GetClass(byFirst);
            myCASN1Data.Length = GetLen(aData);
            myCASN1Data.HeaderLenght = myCASN1Data.HeaderLenght - (UInt32)aData.Count;


            switch (myCASN1Data.Class)
            {
                case ENUM_CLASS.UNIVERSAL:
                    myCASN1Data.UNIVERSAL_TAG = (ENUM_UNIVERSAL_TAG)myCASN1Data.Tag;
                    switch (myCASN1Data.UNIVERSAL_TAG)
                    {
                        case ENUM_UNIVERSAL_TAG.BOOL:
                            myCASN1Data.Value = Convert.ToBoolean(aData[0]).ToString();
                            aData.RemoveRange(0, (int)myCASN1Data.Length);
                            break;
                        case ENUM_UNIVERSAL_TAG.INT:
                            myCASN1Data.Value = CTools.ToInt32(aData, myCASN1Data.Length).ToString();
                            break;
                        case ENUM_UNIVERSAL_TAG.OBJECT_ID:
                            myCASN1Data.Value = GetObjectId(aData, myCASN1Data.Length);
                            aData.RemoveRange(0, (int)myCASN1Data.Length);
                            break;
                        case ENUM_UNIVERSAL_TAG.VISIBLE_STRING:
                            myCASN1Data.Value = Encoding.Default.GetString(aData.ToArray(), 0, (int)myCASN1Data.Length);
                            aData.RemoveRange(0, (int)myCASN1Data.Length);
                            break;
                    }
                    break;
                case ENUM_CLASS.CONTEXT_SPEC:
                    myCASN1Data.MMS_TAG = (ENUM_MMS_TAG)myCASN1Data.Tag;
                    // With no Struct or Length check, a constructed A2 reaches the STRUCTURE
                    // branch.
                    switch (myCASN1Data.MMS_TAG)
                    {
                        case ENUM_MMS_TAG.NONE:
                            myCASN1Data.Value = CTools.ToInt32(aData, myCASN1Data.Length).ToString();
                            break;
                        case ENUM_MMS_TAG.ARRAY:
                            aData.RemoveRange(0, (int)myCASN1Data.Length);
                            uiStatusBox.SetNewStatusMsg( Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_MMSTAGError"), myCASN1Data.MMS_TAG.ToString(), "","");

                            break;
                        case ENUM_MMS_TAG.STRUCTURE:
                            // Children are counted by their declared HeaderLenght + Length, not by
                            // how far the list moved. E.g. A2 06 83 01 01 85 01 05: the first
                            // child adds 2 + 1 = 3 with Value "True", the second adds 3 more, and
                            // the loop stops at 6.
                            while (iIndex < myCASN1Data.Length && aData.Count > 0)
                            {
                                // Each recursive call removes that member's bytes, so when the
                                // declared sizes hold the list ends up just past the structure.
                                CASN1Data SubElement = DecodeData(aData);
                                myCASN1Data.ListOfData.Add(SubElement);
                                iIndex = iIndex + SubElement.HeaderLenght + SubElement.Length;
                            }
                            break;
                        case ENUM_MMS_TAG.BOOLEAN:
                            myCASN1Data.Value = Convert.ToBoolean(aData[0]).ToString();
                            aData.RemoveRange(0, (int)myCASN1Data.Length);
                            break;
                        case ENUM_MMS_TAG.BITSTRING:
                            byte byFillbit = aData[0];
                            aData.RemoveRange(0, 1);
                            for (int i = 0; i < (myCASN1Data.Length - 1); i++)
                            {
                                for (int ibit = 7; ibit > -1; ibit--)
                                {
                                    myCASN1Data.Value = myCASN1Data.Value + Convert.ToByte(CTools.GetBit(aData[i], ibit)).ToString();
                                }
                                if (i + 1 < (myCASN1Data.Length - 1))
                                    myCASN1Data.Value = myCASN1Data.Value + "_";
                            }
                            myCASN1Data.Value = myCASN1Data.Value.Remove(myCASN1Data.Value.Length - byFillbit, byFillbit);
                            myCASN1Data.Value = myCASN1Data.Value + CTools.GetString('x', byFillbit);
                            aData.RemoveRange(0, (int)myCASN1Data.Length - 1);
                            break;
                        case ENUM_MMS_TAG.INT:
                            myCASN1Data.Value = CTools.ToInt32(aData, myCASN1Data.Length).ToString();
                            break;
                        case ENUM_MMS_TAG.UINT:
                            myCASN1Data.Value = CTools.ToUInt32(aData, myCASN1Data.Length).ToString();
                            break;
                        case ENUM_MMS_TAG.FLOAT:
                            byte[] aBytes = new byte[4];
                            aBytes[0] = aData[4];
                            aBytes[1] = aData[3];
                            aBytes[2] = aData[2];
                            aBytes[3] = aData[1];
                            myCASN1Data.Value = BitConverter.ToSingle(aBytes, 0).ToString();
                            aData.RemoveRange(0, (int)myCASN1Data.Length);
                            break;
                        case ENUM_MMS_TAG.RESERVED:
                            aData.RemoveRange(0, (int)myCASN1Data.Length);
                            break;
                        case ENUM_MMS_TAG.OCTSTRING:
                            myCASN1Data.Value = BitConverter.ToString(aData.ToArray(), 0, (int)myCASN1Data.Length);
                            aData.RemoveRange(0, (int)myCASN1Data.Length);
                            break;
                        case ENUM_MMS_TAG.VISSTRING:
                            myCASN1Data.Value = Encoding.Default.GetString(aData.ToArray(), 0, (int)myCASN1Data.Length);
                            aData.RemoveRange(0, (int)myCASN1Data.Length);
                            break;
                        case ENUM_MMS_TAG.GENTIME:
                            aData.RemoveRange(0, (int)myCASN1Data.Length);
                            uiStatusBox.SetNewStatusMsg( Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_MMSTAGError"), myCASN1Data.MMS_TAG.ToString(), "","");
                            break;
                        case ENUM_MMS_TAG.TOD:
                            UInt32 ms = CTools.ToUInt32(aData, 4);
                            // Both the millisecond count and the day count are added to the base
                            // date built here, so ms 3600000 and days 1 give one day and one hour
                            // past it, formatted by DateTime.ToString in the current culture.
                            DateTime myDate = new DateTime(1984, 1, 1);
                            myDate = myDate.AddMilliseconds(ms);
                            UInt32 days = CTools.ToUInt32(aData, 2);
                            myDate = myDate.AddDays(days);
                            myCASN1Data.Value = myDate.ToString();
                            break;
                        case ENUM_MMS_TAG.BCD:
                            aData.RemoveRange(0, (int)myCASN1Data.Length);
                            uiStatusBox.SetNewStatusMsg( Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_MMSTAGError"), myCASN1Data.MMS_TAG.ToString(), "","");
                            break;
                        case ENUM_MMS_TAG.BOOLARRAY:
                            aData.RemoveRange(0, (int)myCASN1Data.Length);
                            uiStatusBox.SetNewStatusMsg( Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_MMSTAGError"), myCASN1Data.MMS_TAG.ToString(), "","");
                            break;
                        case ENUM_MMS_TAG.OBJECT:
                            aData.RemoveRange(0, (int)myCASN1Data.Length);
                            uiStatusBox.SetNewStatusMsg( Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_MMSTAGError"), myCASN1Data.MMS_TAG.ToString(), "","");
                            break;
                        case ENUM_MMS_TAG.MMSSTRING:
                            aData.RemoveRange(0, (int)myCASN1Data.Length);
                            uiStatusBox.SetNewStatusMsg( Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_MMSTAGError"), myCASN1Data.MMS_TAG.ToString(), "","");
                            break;
                        case ENUM_MMS_TAG.UTCTIME:
                            UInt32 iSec = CTools.ToUInt32(aData, 4);
                            DateTime myDate1 = new DateTime(1970, 1, 1);
                            myDate1 = myDate1.AddSeconds(iSec);
                            UInt32 iUSec= CTools.ToUInt32(aData, 4);
                            myCASN1Data.Value = myDate1.ToString() + "." + iUSec.ToString();
                            break;
                        default:
                            aData.RemoveRange(0, (int)myCASN1Data.Length);
                            uiStatusBox.SetNewStatusMsg( Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_MMSTAGError"), myCASN1Data.MMS_TAG.ToString(), "","");
                            break;
                    }
                    break;
                case ENUM_CLASS.PRIVATE: break;
                case ENUM_CLASS.APPLICATION: break;
                default: break;
            }

            return myCASN1Data;
        }
        /// <summary>
        /// Like DecodeData but never descends: for a STRUCTURE only the header is removed and
        /// recorded, leaving the members at the front of aData for following calls. Returns null on
        /// an empty list.
        /// </summary>
        public static CASN1Data DecodeDataOnly(List<byte> aData)
        {
            if (aData.Count <= 0)
                return null;

            CASN1Data myCASN1Data = new CASN1Data();
            myCASN1Data.ListOfData = new List<CASN1Data>();
            myCASN1Data.Struct = CTools.GetBit(aData[0], 5);
            byte byFirst = aData[0];

            myCASN1Data.HeaderLenght = (UInt32)aData.Count;
            myCASN1Data.Tag = CASN1.GetTag(aData);
            myCASN1Data.Class = GetClass(byFirst);
            myCASN1Data.Length = GetLen(aData);
            myCASN1Data.HeaderLenght = myCASN1Data.HeaderLenght - (UInt32)aData.Count;


            switch (myCASN1Data.Class)
            {
                case ENUM_CLASS.UNIVERSAL:
                    myCASN1Data.UNIVERSAL_TAG = (ENUM_UNIVERSAL_TAG)myCASN1Data.Tag;
                    switch (myCASN1Data.UNIVERSAL_TAG)
                    {
                        case ENUM_UNIVERSAL_TAG.BOOL:
                            myCASN1Data.Value = Convert.ToBoolean(aData[0]).ToString();
                            aData.RemoveRange(0, (int)myCASN1Data.Length);
                            break;
                        case ENUM_UNIVERSAL_TAG.INT:
                            myCASN1Data.Value = CTools.ToInt32(aData, myCASN1Data.Length).ToString();
                            break;
                        case ENUM_UNIVERSAL_TAG.OBJECT_ID:
                            myCASN1Data.Value = GetObjectId(aData, myCASN1Data.Length);
                            aData.RemoveRange(0, (int)myCASN1Data.Length);
                            break;
                        case ENUM_UNIVERSAL_TAG.VISIBLE_STRING:
                            myCASN1Data.Value = Encoding.Default.GetString(aData.ToArray(), 0, (int)myCASN1Data.Length);
                            aData.RemoveRange(0, (int)myCASN1Data.Length);
                            break;
                    }
                    break;
                case ENUM_CLASS.CONTEXT_SPEC:
                    myCASN1Data.MMS_TAG = (ENUM_MMS_TAG)myCASN1Data.Tag;
                    switch (myCASN1Data.MMS_TAG)
                    {
                        case ENUM_MMS_TAG.NONE:
                            myCASN1Data.Value = CTools.ToInt32(aData, myCASN1Data.Length).ToString();
                            break;
                        case ENUM_MMS_TAG.ARRAY:
                            aData.RemoveRange(0, (int)myCASN1Data.Length);
                            uiStatusBox.SetNewStatusMsg( Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_MMSTAGError"), myCASN1Data.MMS_TAG.ToString(), "","");
                            break;
                        case ENUM_MMS_TAG.STRUCTURE:
                            // Nothing past the header is consumed, so the next call returns the
                            // first member.
                            break;
                        case ENUM_MMS_TAG.BOOLEAN:
                            myCASN1Data.Value = Convert.ToBoolean(aData[0]).ToString();
                            aData.RemoveRange(0, (int)myCASN1Data.Length);
                            break;
                        case ENUM_MMS_TAG.BITSTRING:
                            byte byFillbit = aData[0];
                            aData.RemoveRange(0, 1);
                            for (int i = 0; i < (myCASN1Data.Length - 1); i++)
                            {
                                for (int ibit = 7; ibit > -1; ibit--)
                                {
                                    myCASN1Data.Value = myCASN1Data.Value + Convert.ToByte(CTools.GetBit(aData[i], ibit)).ToString();
                                }
                                if (i + 1 < (myCASN1Data.Length - 1))
                                    myCASN1Data.Value = myCASN1Data.Value + "_";
                            }
                            myCASN1Data.Value = myCASN1Data.Value.Remove(myCASN1Data.Value.Length - byFillbit, byFillbit);
                            myCASN1Data.Value = myCASN1Data.Value + CTools.GetString('x', byFillbit);
                            aData.RemoveRange(0, (int)myCASN1Data.Length -1 );   //Last Fill bit = bitstring
                            break;
                        case ENUM_MMS_TAG.INT:
                            myCASN1Data.Value = CTools.ToInt32(aData, myCASN1Data.Length).ToString();
                            break;
                        case ENUM_MMS_TAG.UINT:
                            myCASN1Data.Value = CTools.ToUInt32(aData, myCASN1Data.Length).ToString();
                            break;
                        case ENUM_MMS_TAG.FLOAT:
                            byte[] aBytes = new byte[4];
                            aBytes[0] = aData[4];
                            aBytes[1] = aData[3];
                            aBytes[2] = aData[2];
                            aBytes[3] = aData[1];
                            myCASN1Data.Value = BitConverter.ToSingle(aBytes, 0).ToString();
                            aData.RemoveRange(0, (int)myCASN1Data.Length);
                            break;
                        case ENUM_MMS_TAG.RESERVED:
                            // No RemoveRange here, so the content bytes of a tag-8 element stay at
                            // the front of aData after the error is reported.
                            uiStatusBox.SetNewStatusMsg( Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_MMSTAGError"), myCASN1Data.MMS_TAG.ToString(), "","");
                            break;
                        case ENUM_MMS_TAG.OCTSTRING:
                            myCASN1Data.Value = BitConverter.ToString(aData.ToArray(), 0, (int)myCASN1Data.Length);
                            aData.RemoveRange(0, (int)myCASN1Data.Length);
                            break;
                        case ENUM_MMS_TAG.VISSTRING:
                            myCASN1Data.Value = Encoding.Default.GetString(aData.ToArray(), 0, (int)myCASN1Data.Length);
                            aData.RemoveRange(0, (int)myCASN1Data.Length);
                            break;
                        case ENUM_MMS_TAG.GENTIME:
                            aData.RemoveRange(0, (int)myCASN1Data.Length);
                            uiStatusBox.SetNewStatusMsg( Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_MMSTAGError"), myCASN1Data.MMS_TAG.ToString(), "","");
                            break;
                        // Same base date and day addition as in DecodeData.
                        case ENUM_MMS_TAG.TOD:
                            UInt32 ms = CTools.ToUInt32(aData, 4);
                            DateTime myDate = new DateTime(1984, 1, 1);
                            myDate = myDate.AddMilliseconds(ms);
                            UInt32 days = CTools.ToUInt32(aData, 2);
                            myDate = myDate.AddDays(days);
                            myCASN1Data.Value = myDate.ToString();
                            break;
                        case ENUM_MMS_TAG.BCD:
                            aData.RemoveRange(0, (int)myCASN1Data.Length);
                            uiStatusBox.SetNewStatusMsg( Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_MMSTAGError"), myCASN1Data.MMS_TAG.ToString(), "","");
                            break;
                        case ENUM_MMS_TAG.BOOLARRAY:
                            aData.RemoveRange(0, (int)myCASN1Data.Length);
                            uiStatusBox.SetNewStatusMsg( Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_MMSTAGError"), myCASN1Data.MMS_TAG.ToString(), "","");
                            break;
                        case ENUM_MMS_TAG.OBJECT:
                            aData.RemoveRange(0, (int)myCASN1Data.Length);
                            uiStatusBox.SetNewStatusMsg( Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_MMSTAGError"), myCASN1Data.MMS_TAG.ToString(), "","");
                            break;
                        case ENUM_MMS_TAG.MMSSTRING:
                            aData.RemoveRange(0, (int)myCASN1Data.Length);
                            uiStatusBox.SetNewStatusMsg( Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_MMSTAGError"), myCASN1Data.MMS_TAG.ToString(), "","");
                            break;
                        case ENUM_MMS_TAG.UTCTIME:
                            UInt32 sec = CTools.ToUInt32(aData, 4);
                            DateTime myDate1 = new DateTime(1970, 1, 1);
                            myDate1 = myDate1.AddSeconds(sec);
                            UInt32 usec = CTools.ToUInt32(aData, 4);
                            myCASN1Data.Value = myDate1.ToString() + "." + usec.ToString();
                            break;
                        default:
                            aData.RemoveRange(0, (int)myCASN1Data.Length);
                            uiStatusBox.SetNewStatusMsg( Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_MMSTAGError"), myCASN1Data.MMS_TAG.ToString(), "","");
                            break;
                    }
                    break;
                case ENUM_CLASS.PRIVATE: break;
                case ENUM_CLASS.APPLICATION: break;
                default: break;
            }
            return myCASN1Data;
        }
        /// <summary>
        /// Header decoding plus the universal conversions only: a context-specific element gets
        /// MMS_TAG from its tag and nothing past its header is removed, so its content, primitive
        /// or constructed, is left for the caller. HeaderLenght is not filled. Returns null on an
        /// empty list.
        /// </summary>
        public static CASN1Data DecodeISO(List<byte> aData)
        {
            if (aData.Count <= 0)
                return null;

            CASN1Data myCASN1Data = new CASN1Data();
            myCASN1Data.ListOfData = new List<CASN1Data>();
            myCASN1Data.Struct = CTools.GetBit(aData[0], 5);
            byte byFirst = aData[0];

            myCASN1Data.Tag = CASN1.GetTag(aData);
            myCASN1Data.Class = GetClass(byFirst);
            myCASN1Data.Length = GetLen(aData);


            switch (myCASN1Data.Class)
            {
                case ENUM_CLASS.UNIVERSAL:
                    myCASN1Data.UNIVERSAL_TAG = (ENUM_UNIVERSAL_TAG)myCASN1Data.Tag;
                    switch (myCASN1Data.UNIVERSAL_TAG)
                    {
                        case ENUM_UNIVERSAL_TAG.BOOL:
                            myCASN1Data.Value = Convert.ToBoolean(aData[0]).ToString();
                            aData.RemoveRange(0, (int)myCASN1Data.Length);
                            break;
                        case ENUM_UNIVERSAL_TAG.INT:
                            myCASN1Data.Value = CTools.ToInt32(aData, myCASN1Data.Length).ToString();
                            break;
                        case ENUM_UNIVERSAL_TAG.OBJECT_ID:
                            myCASN1Data.Value = GetObjectId(aData, myCASN1Data.Length);
                            aData.RemoveRange(0, (int)myCASN1Data.Length);
                            break;
                        case ENUM_UNIVERSAL_TAG.VISIBLE_STRING:
                            myCASN1Data.Value = Encoding.Default.GetString(aData.ToArray(), 0, (int)myCASN1Data.Length);
                            aData.RemoveRange(0, (int)myCASN1Data.Length);
                            break;
                    }
                    break;
                case ENUM_CLASS.CONTEXT_SPEC:
                    // Only the tag mapping happens; Value stays null and ListOfData empty.
                    myCASN1Data.MMS_TAG = (ENUM_MMS_TAG)myCASN1Data.Tag;
                    break;
                case ENUM_CLASS.PRIVATE: break;
                case ENUM_CLASS.APPLICATION: break;
                default: break;
            }

            return myCASN1Data;
        }
       #endregion Decoding
    }
}
