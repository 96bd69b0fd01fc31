/*
 * Builds a read request for one element of the project model and writes the values in the reply
 * back into the project's data attributes. Request forms the element's '$'-joined path and encodes
 * it with the device name and invoke ID into nested tagged blocks. It then adds presentation,
 * session and transport headers and reverses the byte list so the last-added header leads.
 * Response walks the reply's top-level items and passes data items to Decode_Data. Decode_Data
 * recurses through structures, pairing nested items with the element's children in project order,
 * and stores leaf values only when the tag fits the basic type.
 */
using _61850ConfiguratorV3.Browsing.Engine.OSI;
using _61850ConfiguratorV3.Engine;
using _61850ConfiguratorV3.GUI.UserInterface;
using _61850ConfiguratorV3.IEC61850;
using _61850ConfiguratorV3.IEC61850.Class;
using _61850ConfiguratorV3.IEC61850.Class.Basic;
using System;
using System.Collections.Generic;
using System.Linq;

namespace _61850ConfiguratorV3.Browsing.Engine.Service
{
    /// <summary>
    /// Project, ItemToGet, DeviceName and uiStatusBox must be set before Request or Response, which
    /// use them without null checks. EventReceived is raised once at the end of each Response.
    /// </summary>
    class CRead : CServiceBase, IService
    {
        public string DeviceName { get; set; }
        public IBaseElement ItemToGet { get; set; }
        public C61850Project Project { get; set; }
        public uiStatusBox uiStatusBox { get; set; }
        public List<CDataEntry> ListOfData { get; set; }
        /// <summary>
        /// Handlers receive this CRead, so they can read ItemToGet and Status after a reply.
        /// </summary>
        public delegate void ReceivedEventHandler(CRead Class);
        public event ReceivedEventHandler EventReceived;

        /// <summary>
        /// FuncGetInvokeID is called once, and its bytes become the invoke ID. Each block is
        /// appended after its content, using the running byte count as its length, so each wrapper
        /// covers everything added before it. The final reversal puts the list into wire order.
        /// </summary>
        public byte[] Request(Func<byte[]> FuncGetInvokeID)
        {
            List<byte> lReturnMsg = new List<byte>();
            List<string> lPath = Project.GetFullPath(ItemToGet.ID, typeof(CLogicalDevice));
            lPath.Reverse();
            // Aggregate throws InvalidOperationException on an empty list, so GetFullPath must
            // return at least one name; e.g. ["A", "B", "C"] becomes "A$B$C".
            string sPath = lPath.Aggregate((string i, string j) => i + "$" + j);

            lReturnMsg.AddRange(CASN1.Encoding_Specific(sPath, 26));
            // DeviceName is appended after the path, so after the final reversal it comes before
            // it.
            lReturnMsg.AddRange(CASN1.Encoding_Specific(DeviceName, 26));
            // Each wrapper length is the total appended so far, so this 0xa1 wraps both names and
            // every later wrapper wraps all earlier blocks.
            lReturnMsg.AddRange(CASN1.Encoding_Struct(0xa1, lReturnMsg.Count));
            lReturnMsg.AddRange(CASN1.Encoding_Struct(0xa0, lReturnMsg.Count));
            lReturnMsg.AddRange(CASN1.Encoding_Struct(0x30, lReturnMsg.Count));
            lReturnMsg.AddRange(CASN1.Encoding_Struct(0xa0, lReturnMsg.Count));
            lReturnMsg.AddRange(CASN1.Encoding_Struct(0xa1, lReturnMsg.Count));
            lReturnMsg.AddRange(CASN1.Encoding_Struct(0xa4, lReturnMsg.Count));
            // The invoke ID is appended after the 0xa4 block, so once reversed it precedes it, and
            // the 0xa0 added next encloses both.
            lReturnMsg.AddRange(CASN1.Encoding_Specific(FuncGetInvokeID(), 0x02));
            lReturnMsg.AddRange(CASN1.Encoding_Struct(0xa0, lReturnMsg.Count));
            // Lower-layer headers come last: presentation user data, then session data and
            // give-tokens, then the transport header. The transport header therefore becomes the
            // first bytes sent.
            lReturnMsg.AddRange(CISO8823.GetMsg_UserData(lReturnMsg.Count));
            lReturnMsg.AddRange(CISO8327.GetMsg_DT(lReturnMsg.Count));
            lReturnMsg.AddRange(CISO8327.GetMsg_GivesToken(lReturnMsg.Count));
            lReturnMsg.AddRange(CISO8073.GetMsg_DT(lReturnMsg.Count));

            // LINQ reverses a copy, so lReturnMsg itself keeps its back-to-front order.
            return lReturnMsg.ToArray().Reverse<byte>().ToArray();
        }

        /// <summary>
        /// lData must start at the reply's outer tag. Items tagged 0 are skipped by removing
        /// Part.Length bytes, and items tagged 1 are decoded into ItemToGet. Part.Index grows by
        /// the bytes each step removed, and the loop ends once it reaches Part.Length.
        /// </summary>
        public void Response(List<byte> lData)
        {
            int iLen = 0;

            CASN1.TagAndLen Part;

            Part = CASN1.GetLenAndTag(lData);
            while (Part.Length > Part.Index)
            {
                iLen = lData.Count;
                if (Part.Tag == 0)
                {
                    lData.RemoveRange(0, Convert.ToInt32(Part.Length));
                }
                else if (Part.Tag == 1)
                {
                    Decode_Data(lData, ItemToGet);
                }
                // Progress is measured by how much lData shrank, so each decode step has to
                // consume the bytes it reads.
                Part.Index += Convert.ToUInt32(iLen - lData.Count);
            }
            // Status is set before the event is raised, so handlers already see RECEIVED.
            Status = ENUM_STATUS.RECEIVED;

            uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_INFO, CLanguageModel.GetText("sBrowse_ReadJobDone"), ItemToGet.Name, "", "");
            EventReceived?.Invoke(this);
        }

        /// <summary>
        /// Decodes one item from the front of lData into iElement, and returns false on every path.
        /// Children of iElement, found by IDParent, are queued in FindAll order. A structure item
        /// recurses once per nested item, taking the next child from the queue, so the reply's item
        /// order must match the project's child order.
        /// </summary>
        private bool Decode_Data(List<byte> lData, IBaseElement iElement)
        {
            var RealWorldDataAttribute = default(CDataAttribute);
            var q = from a in Project.FindAll(x => x.IDParent == iElement.ID) select a;
            var Queue = new Queue<IBaseElement>();
            int iLen = 0;

            foreach (var Item in q)
            {
                Queue.Enqueue(Item);
            }

            // This is an exact type check, so a subclass of CDataAttribute is not treated as an
            // attribute and gets no value.
            if (iElement.GetType() == typeof(CDataAttribute))
            {
                RealWorldDataAttribute = iElement as CDataAttribute;
                // Cleared first, so an attribute whose reply has a wrong or unsupported tag ends
                // with an empty value rather than a stale one.
                RealWorldDataAttribute.InitValue = string.Empty;
            }

            uint uiListLen = 0;
            var Part = CASN1.DecodeDataOnly(lData);
            // A length of 0 skips all handling below, leaving a data attribute with the empty
            // value set above.
            if (Part.Length > 0)
            {
                if (Part.Tag == 2)
                {
                    // uiListLen sums the bytes each nested call removed and stops at the
                    // structure's length. Queue.Dequeue throws InvalidOperationException if the
                    // reply holds more items than iElement has children.
                    while (Part.Length > uiListLen)
                    {
                        iLen = lData.Count;
                        Decode_Data(lData, Queue.Dequeue());
                        uiListLen += Convert.ToUInt32(iLen - lData.Count);
                    }
                }
                else if (RealWorldDataAttribute is not null)
                {
                    // Each BasicType check uses ToUpper, so case does not matter; e.g. "Int32"
                    // matches INT32 under tag 5.
                    switch (Part.Tag)
                    {
                        // Tags 0 and 1, and any tag without a case, leave InitValue empty without
                        // a message.
                        case 0:
                            break;
                        case 1:
                            break;

                        case 3: //Boolean
                            if (RealWorldDataAttribute.BasicType.ToUpper() == "BOOLEAN")
                            {
                                RealWorldDataAttribute.InitValue = Part.Value;
                            }
                            else
                            {
                                uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_INFO, CLanguageModel.GetText("sBrowse_ReadTypeError"), RealWorldDataAttribute.Name, RealWorldDataAttribute.BasicType.ToUpper(), "");
                            }
                            break;

                        case 4: //Bit-String
                            // Bit strings are stored only for the named types listed here.
                            if (RealWorldDataAttribute.BasicType.ToUpper() == "CHECK" ||
                                RealWorldDataAttribute.BasicType.ToUpper() == "DBPOS" ||
                                RealWorldDataAttribute.BasicType.ToUpper() == "QUALITY" ||
                                RealWorldDataAttribute.BasicType.ToUpper() == "OPTFLDS" ||
                                RealWorldDataAttribute.BasicType.ToUpper() == "TRGOPS" ||
                                RealWorldDataAttribute.BasicType.ToUpper() == "SPTACS" ||
                                RealWorldDataAttribute.BasicType.ToUpper() == "CHRPERRS" ||
                                RealWorldDataAttribute.BasicType.ToUpper() == "PERRS")
                            {
                                RealWorldDataAttribute.InitValue = Part.Value;
                            }
                            else
                            {
                                uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_INFO, CLanguageModel.GetText("sBrowse_ReadTypeError"), RealWorldDataAttribute.Name, RealWorldDataAttribute.BasicType.ToUpper(), "");
                            }
                            break;

                        case 5: //Integer
                            // This is the signed group; unsigned types such as INT32U need tag 6.
                            if (RealWorldDataAttribute.BasicType.ToUpper() == "INT8" ||
                                RealWorldDataAttribute.BasicType.ToUpper() == "INT16" ||
                                RealWorldDataAttribute.BasicType.ToUpper() == "INT24" ||
                                RealWorldDataAttribute.BasicType.ToUpper() == "INT32" ||
                                RealWorldDataAttribute.BasicType.ToUpper() == "INT64" ||
                                RealWorldDataAttribute.BasicType.ToUpper() == "INT128")
                            {
                                RealWorldDataAttribute.InitValue = Part.Value;
                            }
                            else
                            {
                                uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_INFO, CLanguageModel.GetText("sBrowse_ReadTypeError"), RealWorldDataAttribute.Name, RealWorldDataAttribute.BasicType.ToUpper(), "");
                            }
                            break;

                        case 6: //Unsigned
                            if (RealWorldDataAttribute.BasicType.ToUpper() == "INT8U" ||
                                RealWorldDataAttribute.BasicType.ToUpper() == "INT16U" ||
                                RealWorldDataAttribute.BasicType.ToUpper() == "INT24U" ||
                                RealWorldDataAttribute.BasicType.ToUpper() == "INT32U")
                            {
                                RealWorldDataAttribute.InitValue = Part.Value;
                            }
                            else
                            {
                                uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_INFO, CLanguageModel.GetText("sBrowse_ReadTypeError"), RealWorldDataAttribute.Name, RealWorldDataAttribute.BasicType.ToUpper(), "");
                            }
                            break;
                        case 7: //Float
                            // Tag 7 covers both float widths.
                            if (RealWorldDataAttribute.BasicType.ToUpper() == "FLOAT32" ||
                                RealWorldDataAttribute.BasicType.ToUpper() == "FLOAT64")
                            {
                                RealWorldDataAttribute.InitValue = Part.Value;
                            }
                            else
                            {
                                uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_INFO, CLanguageModel.GetText("sBrowse_ReadTypeError"), RealWorldDataAttribute.Name, RealWorldDataAttribute.BasicType.ToUpper(), "");
                            }
                            break;
                        case 8: //Real
                            // Tags 8, 11, 13, 15 and 16 are reported as type errors for every
                            // basic type, leaving InitValue empty.
                            uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_INFO, CLanguageModel.GetText("sBrowse_ReadTypeError"), RealWorldDataAttribute.Name, RealWorldDataAttribute.BasicType.ToUpper(), "");
                            break;
                        case 9: //Octet-String
                            // Contains is used rather than equality, so any basic type with OCTET
                            // in its name matches, e.g. OCTET64.
                            if (RealWorldDataAttribute.BasicType.ToUpper().Contains("OCTET"))
                            {
                                RealWorldDataAttribute.InitValue = Part.Value;
                            }
                            else
                            {
                                uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_INFO, CLanguageModel.GetText("sBrowse_ReadTypeError"), RealWorldDataAttribute.Name, RealWorldDataAttribute.BasicType.ToUpper(), "");
                            }
                            break;
                        case 10: //Visable-String
                            // Likewise any type containing VISSTRING matches, e.g. VISSTRING255.
                            if (RealWorldDataAttribute.BasicType.ToUpper().Contains("VISSTRING"))
                            {
                                RealWorldDataAttribute.InitValue = Part.Value;
                            }
                            else
                            {
                                uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_INFO, CLanguageModel.GetText("sBrowse_ReadTypeError"), RealWorldDataAttribute.Name, RealWorldDataAttribute.BasicType.ToUpper(), "");
                            }
                            break;
                        case 11: //mMs-String
                            uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_INFO, CLanguageModel.GetText("sBrowse_ReadTypeError"), RealWorldDataAttribute.Name, RealWorldDataAttribute.BasicType.ToUpper(), "");
                            break;
                        case 12: //UTC-Time
                            // Tag 12 is stored only for ENTRYTIME, and tag 17 only for TIMESTAMP.
                            if (RealWorldDataAttribute.BasicType.ToUpper() == "ENTRYTIME")
                            {
                                RealWorldDataAttribute.InitValue = Part.Value;
                            }
                            else
                            {
                                uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_INFO, CLanguageModel.GetText("sBrowse_ReadTypeError"), RealWorldDataAttribute.Name, RealWorldDataAttribute.BasicType.ToUpper(), "");
                            }
                            break;
                        case 13: //Binary-Time
                            uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_INFO, CLanguageModel.GetText("sBrowse_ReadTypeError"), RealWorldDataAttribute.Name, RealWorldDataAttribute.BasicType.ToUpper(), "");
                            break;
                        case 15:
                            uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_INFO, CLanguageModel.GetText("sBrowse_ReadTypeError"), RealWorldDataAttribute.Name, RealWorldDataAttribute.BasicType.ToUpper(), "");
                            break;
                        case 16:
                            uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_INFO, CLanguageModel.GetText("sBrowse_ReadTypeError"), RealWorldDataAttribute.Name, RealWorldDataAttribute.BasicType.ToUpper(), "");
                            break;
                        case 17: //Universal-Time
                            if (RealWorldDataAttribute.BasicType.ToUpper() == "TIMESTAMP")
                            {
                                RealWorldDataAttribute.InitValue = Part.Value;
                            }
                            else
                            {
                                uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_INFO, CLanguageModel.GetText("sBrowse_ReadTypeError"), RealWorldDataAttribute.Name, RealWorldDataAttribute.BasicType.ToUpper(), "");
                            }
                            break;
                        default:
                            break;
                    }
                }
            }

            // Response ignores this result.
            return false;
        }

        /// <summary>
        /// Marks a CDataEntry as a single attribute or as the start or end of a structure; NONE is
        /// the default.
        /// </summary>
        public enum ENUM_STRUCT_TYPE
        {
            NONE,
            ATTRIBUTE,
            STRUCT_START,
            STRUCT_STOP
        };

        /// <summary>
        /// One flattened row of read data: reference name, value, type and structure marker. The
        /// two-argument constructor leaves RefName and Value null, which suits rows that carry only
        /// a type and a marker.
        /// </summary>
        public class CDataEntry
        {
            public string RefName { get; set; }
            public string Value { get; set; }
            public string Type { get; set; }
            public ENUM_STRUCT_TYPE StructType { get; set; } = CRead.ENUM_STRUCT_TYPE.NONE;

            public CDataEntry()
            {
            }
            public CDataEntry(string sType, ENUM_STRUCT_TYPE eStructType)
            {
                StructType = eStructType;
                Type = sType;
            }
            public CDataEntry(string sRefName, string sValue, string sType, ENUM_STRUCT_TYPE eStructType)
            {
                RefName = sRefName;
                Value = sValue;
                StructType = eStructType;
                Type = sType;
            }
        }
    }
}
