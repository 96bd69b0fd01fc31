/*
 * Builds an MMS GetVariableAccessAttributes request for one named item of a logical device, and
 * turns the type description in the reply into elements of the project tree. Request resets the
 * list of decoded elements and returns the framed request bytes. Response walks the reply and
 * passes the type description to Decode_TypeDescription, which recurses through Decode_TypeStruct
 * and Decode_Components for structures and expands arrays through AddArray and ArrayElemClone.
 * Every decoded element is recorded in _ListOfSortedAttr, which SortList then uses to re-insert
 * siblings before Status becomes RECEIVED and EventReceived fires. DeviceName, ItemToGet, Project
 * and uiStatusBox must be set before either call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _61850ConfiguratorV3.GUI.UserInterface;
using _61850ConfiguratorV3.Browsing.Engine.OSI;
using _61850ConfiguratorV3.Engine;
using _61850ConfiguratorV3.IEC61850;
using _61850ConfiguratorV3.IEC61850.Class;
using _61850ConfiguratorV3.IEC61850.Class.Basic;
using System.Text;

namespace _61850ConfiguratorV3.Browsing.Engine.Service
{
    class CGetVariableAccessAttributes : CServiceBase, IService
    {
        /// <summary>
        /// Raised once at the very end of Response, after sorting and the status message, with this
        /// instance as argument.
        /// </summary>
        public delegate void ReceivedEventHandler(CGetVariableAccessAttributes Class);
        public event ReceivedEventHandler EventReceived;
        /// <summary>
        /// Record of one decoded element together with its parent, kept only so SortList can group
        /// siblings after decoding.
        /// </summary>
        private class CSortObject
        {
            public string Path { get; set; }
            public Guid ParentID { get; set; }
            public IBaseElement Parent { get; set; }
            public IBaseElement Element { get; set; }
            public CSortObject(string sPath, Guid gGUID, IBaseElement iElement, IBaseElement iParent)
            {
                this.Path = sPath;
                this.ParentID = gGUID;
                this.Element = iElement;
                this.Parent = iParent;
            }
        }

        /// <summary>
        /// Filled in decoding order while Response runs, reset by each Request, and pruned by
        /// AddArray when array children are replaced.
        /// </summary>
        private List<CSortObject> _ListOfSortedAttr = new List<CSortObject>();

        public CGetVariableAccessAttributes()
            : base()
        {
        }

        /// <summary>
        /// DeviceName and ItemToGet.Name are encoded into the request and also joined with the
        /// server name to form the '$' path used to look up elements in Project.
        /// </summary>
        public string DeviceName { get; set; }
        public IBaseElement ItemToGet { get; set; }
        public C61850Project Project { get; set; }
        public uiStatusBox uiStatusBox { get; set; }

        /// <summary>
        /// // GetVariableAccessAttributes.request (
        ///         Name deviceName = "LLNO",
        ///         objectName.vmdSpecific = "NamPlt"
        ///
        /// NamPlt         [0] IMPLICIT Identifier,
        /// LLN0           [0] IMPLICIT Identifier,
        /// invokeID1      [2] IMPLICIT Unsigned32 OPTIONAL,
        /// objectName     [0] IMPLICIT ObjectName
        /// </summary>
        public byte[] Request(Func<byte[]> FuncGetInvokeID)
        {
            // Starts a fresh record for this exchange so that sorting only covers elements from
            // the coming response.
            _ListOfSortedAttr = new List<CSortObject>();

            List<byte> lRet = new List<byte>();

            // The list is built back to front: content goes in first, and each header is appended
            // afterwards with its length taken from lRet.Count, which is all the bytes it
            // encloses.
            lRet.AddRange(CASN1.Encoding_Specific(this.ItemToGet.Name, 26));
            lRet.AddRange(CASN1.Encoding_Specific(this.DeviceName, 26));

            // Wraps the two identifiers in the object name structure, then in the outer context
            // tag.
            lRet.AddRange(CASN1.Encoding_Struct(161, lRet.Count));
            lRet.AddRange(CASN1.Encoding_Struct(160, lRet.Count));

            // 166 is 0xA6, the context tag for the getVariableAccessAttributes service, covering
            // everything appended so far.
            lRet.AddRange(CASN1.Encoding_Struct(166, lRet.Count));

            // invokeID1
            lRet.AddRange(CASN1.Encoding_Specific(FuncGetInvokeID.Invoke(), 2));

            // Outer confirmed-request wrapper, covering the service and the invoke ID.
            lRet.AddRange(CASN1.Encoding_Struct(160, lRet.Count));

            // Presentation, session (data transfer plus give-tokens) and transport headers are
            // added last, so after the reversal they come first.
            lRet.AddRange(CISO8823.GetMsg_UserData(lRet.Count));
            lRet.AddRange(CISO8327.GetMsg_DT(lRet.Count));
            lRet.AddRange(CISO8327.GetMsg_GivesToken(lRet.Count));
            lRet.AddRange(CISO8073.GetMsg_DT(lRet.Count));

            // Reversing the whole list puts the last appended header at the front and the item
            // name last.
            return lRet.ToArray().Reverse().ToArray();
        }

        /// <summary>
        /// Consumes lData tag by tag; only tag 2, the type description, is decoded, and the other
        /// handled tags are skipped by their length.
        /// </summary>
        public void Response(List<byte> lData)
        {
            while (lData.Count > 0)
            {
                ushort u16Tag = CASN1.GetTag(lData);
                uint u32Len = CASN1.GetLen(lData);

                switch (u16Tag)
                {
                    // The boolean read here is discarded; the content is only skipped.
                    case 0:
                        Convert.ToBoolean(lData[0]);
                        lData.RemoveRange(0, (int)u32Len);
                        break;
                    case 1:
                        lData.RemoveRange(0, (int)u32Len);
                        break;
                    case 2:
                        // The decode starts from the path server$device$item, for example
                        // "SRV$LD0$LLN0" when ItemToGet is LLN0.
                        IBaseElement iTemp = Project.GetServer();
                        // WAIT is set before decoding and again before sorting, so RECEIVED is
                        // only visible once the tree is complete.
                        Status = ENUM_STATUS.WAIT;
                        Decode_TypeDescription(lData, (iTemp.Name + "$" + DeviceName + "$" + ItemToGet.Name));
                        break;
                    case 4:
                        lData.RemoveRange(0, (int)u32Len);
                        break;
                }
            }

            Status = ENUM_STATUS.WAIT;
            // Sorting has to run after the loop, because AddArray may still remove entries from
            // _ListOfSortedAttr during decoding.
            SortList();
            Status = ENUM_STATUS.RECEIVED;

            uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_INFO, CLanguageModel.GetText("sBrowse_GetVariableAccessAttributesJobDone"), ItemToGet.Name, "", "");


            // The event is raised only when at least one handler is attached.
            if (null != EventReceived)
                EventReceived(this);
        }

        /// <summary>
        /// Decodes one TypeDescription for sPath and consumes its bytes from lData. It returns true
        /// when the type is rejected, and it also sets BasicType, ArrayCount or AttributeType on
        /// the matching attribute.
        /// </summary>
        private bool Decode_TypeDescription(List<byte> lData, string sPath)
        {
            IBaseElement iElement = Project.GetElementByPath(sPath, '$');
            CDataAttribute cAttr = null;
            bool xError = false;
            // Reads the tag and length of this description. Its content then starts at lData[0],
            // and Index counts how many content bytes have been consumed so far.
            CASN1.TagAndLen cTLElem = CASN1.GetLenAndTag(lData);
            string sData = string.Empty;
            CDataAttribute cTemp;

            // Array entries are not in the project yet, so when the full path is unknown the
            // parent path is tried, e.g. "...$arr$3" falls back to "...$arr".
            if (null == iElement)
            {
                iElement = Project.GetElementByPath(sPath.Remove(sPath.LastIndexOf("$")), '$');

                if ((null != iElement) &&
                    (iElement.GetType() == typeof(CDataAttribute)))
                {
                    // A new ArrayIx attribute named after the last path segment is created only
                    // when that parent is an array or array index.
                    if (((CDataAttribute)iElement).AttributeType == CGlobal.ENUM_ATTRIBUTE_TYPE.Array ||
                        ((CDataAttribute)iElement).AttributeType == CGlobal.ENUM_ATTRIBUTE_TYPE.ArrayIx)
                    {
                        cTemp = new CDataAttribute();
                        cTemp.Name = sPath.Remove(0, 1 + sPath.LastIndexOf("$"));
                        cTemp.Text = cTemp.Name;
                        cTemp.AttributeType = CGlobal.ENUM_ATTRIBUTE_TYPE.ArrayIx;

                        Project.AddElement(iElement, cTemp);
                        iElement = cTemp;
                    }
                }

            }

            // Unknown path: clearing lData drops the rest of the reply, so the loop in Response
            // stops once control returns.
            if (null == iElement)
            {

                uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_GetVariableAccessAttributesAttrError"), sPath, "", "");
                lData.Clear();
                return true;
            }

            if (iElement.GetType() == typeof(CDataAttribute))
            {
                cAttr = (iElement as CDataAttribute);

                // Tags 3 and above are basic types whose content is a single size value. Only 1-
                // or 2-byte values are read; any other length leaves sData empty.
                if (cTLElem.Tag >= 3)
                {
                    if (cTLElem.Length == 1)
                    {
                        // One byte is read as signed, so 0xE0 gives "-32", the value the
                        // visible-string branch matches.
                        sData = ((sbyte)lData[0]).ToString();
                    }
                    else if (cTLElem.Length == 2)
                    {
                        // The bytes are swapped before BitConverter so that the first byte is the
                        // high byte on a little-endian machine, e.g. 0x00 0x80 gives "128".
                        sData = BitConverter.ToInt16(new byte[] { lData[1], lData[0] }, 0).ToString();
                    }
                }

                // temporary objekte anlegen für soriteren...
                _ListOfSortedAttr.Add(new CSortObject(sPath, iElement.IDParent, iElement, iElement.Parent));
            }
            else
            {
                // Elements other than data attributes may only carry a structure; an array or
                // basic type for them is reported as an error and ends decoding.
                _ListOfSortedAttr.Add(new CSortObject(sPath, iElement.IDParent, iElement, iElement.Parent));

                // an array, like a basic type, needs a data attribute
                if (cTLElem.Tag >= 3 || cTLElem.Tag == 1)
                {
                    uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_GetVariableAccessAttributesAttrError"), sPath, "", "");
                    lData.Clear();
                    return true;
                }
            }

            int u16Loop;

            // Each branch except structure removes the content bytes itself, because
            // Decode_TypeStruct consumes them while descending.
            switch (cTLElem.Tag)
            {
                case 1: // array
                    u16Loop = 0;
                    // cAttr is non-null here, because the non-attribute branch above returned for
                    // tag 1.
                    cAttr.AttributeType = CGlobal.ENUM_ATTRIBUTE_TYPE.Array;

                    // Loops until the bytes consumed from lData add up to the array's content
                    // length.
                    while (cTLElem.Length > cTLElem.Index)
                    {
                        u16Loop = lData.Count;

                        CASN1.TagAndLen iLTTemp = CASN1.GetLenAndTag(lData);

                        switch (iLTTemp.Tag)
                        {
                            case 0: // packed
                                Convert.ToBoolean(lData[0]);
                                lData.RemoveRange(0, (int)iLTTemp.Length);
                                break;
                            case 1: // numberOfElements
                                // numberOfElements sets how many index entries AddArray creates
                                // later.
                                cAttr.ArrayCount = CTools.ToInt32(lData, iLTTemp.Length);
                                break;
                            case 2: // elementType
                                // The element type is decoded under the array's own path, so its
                                // components land as children of the array attribute, which
                                // AddArray then copies per index.
                                Decode_TypeDescription(lData, sPath);
                                AddArray(cAttr);
                                break;
                        }

                        // Consumed bytes are measured as the drop in lData.Count across the inner
                        // element, including that element's own tag and length.
                        cTLElem.Index += Convert.ToUInt32(u16Loop - lData.Count);
                    }
                    break;
                case 2: // structure
                    Decode_TypeStruct(lData, sPath, xError);
                    break;
                case 3: // boolean
                    cAttr.BasicType = "BOOLEAN";
                    lData.RemoveRange(0, (int)cTLElem.Length);
                    break;
                case 4: // bit-string
                    // The size in bits selects the IEC 61850 type, e.g. 13 gives QUALITY, 6 gives
                    // TRGOPS and 10 gives OPTFLDS.
                    if (sData == "-13" || sData == "13")
                    {
                        cAttr.BasicType = "QUALITY";
                    }
                    else if (sData == "-2")
                    {
                        cAttr.BasicType = "CHECK";
                    }
                    else if (sData == "2")
                    {
                        cAttr.BasicType = "DBPOS";
                    }
                    else if (sData == "2")
                    {
                        cAttr.BasicType = "SPTACS";
                    }
                    else if (sData == "2")
                    {
                        cAttr.BasicType = "CHRPERRS";
                    }
                    else if (sData == "2")
                    {
                        cAttr.BasicType = "PERRS";
                    }
                    else if (sData == "-10" || sData == "10")
                    {
                        cAttr.BasicType = "OPTFLDS";
                    }
                    else if (sData == "-6" || sData == "6")
                    {
                        cAttr.BasicType = "TRGOPS";
                    }
                    else
                    {
                        xError = true;
                        uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_TypeNotValid"), "BIT-STRING " + sData, sPath, "");
                    }

                    lData.RemoveRange(0, (int)cTLElem.Length);
                    break;
                case 5: // integer
                    // The bit width in sData picks the signed type, e.g. "32" gives INT32.
                    if (sData == "8")
                    {
                        cAttr.BasicType = "INT8";
                    }
                    else if (sData == "16")
                    {
                        cAttr.BasicType = "INT16";
                    }
                    else if (sData == "24")
                    {
                        cAttr.BasicType = "INT24";
                    }
                    else if (sData == "32")
                    {
                        cAttr.BasicType = "INT32";
                    }
                    else if (sData == "64")
                    {
                        cAttr.BasicType = "INT64";
                    }
                    else if (sData == "128")
                    {
                        cAttr.BasicType = "INT128";
                    }
                    else
                    {
                        xError = true;
                        uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_TypeNotValid"), "INT" + sData, sPath, "");
                    }

                    lData.RemoveRange(0, (int)cTLElem.Length);
                    break;
                case 6: // unsigned
                    // The unsigned widths 8 to 32 map to INT8U through INT32U.
                    if (sData == "8")
                    {
                        cAttr.BasicType = "INT8U";
                    }
                    else if (sData == "16")
                    {
                        cAttr.BasicType = "INT16U";
                    }
                    else if (sData == "24")
                    {
                        cAttr.BasicType = "INT24U";
                    }
                    else if (sData == "32")
                    {
                        cAttr.BasicType = "INT32U";
                    }
                    else
                    {
                        xError = true;
                        uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_TypeNotValid"), "UINT" + sData, sPath, "");
                    }

                    lData.RemoveRange(0, (int)cTLElem.Length);
                    break;
                case 7: // floating-point
                    cAttr.BasicType = "FLOAT32";
                    lData.RemoveRange(0, (int)cTLElem.Length);
                    break;
                case 8:
                    xError = true;
                    lData.RemoveRange(0, (int)cTLElem.Length);
                    break;
                case 9: // octet-string
                    // Octet strings are matched with either sign of the size.
                    if (sData == "8" || sData == "-8")
                    {
                        cAttr.BasicType = "OCTET8";
                    }
                    else if (sData == "-6" || sData == "6")
                    {
                        cAttr.BasicType = "OCTET6";
                    }
                    else if (sData == "64" || sData == "-64")
                    {
                        cAttr.BasicType = "OCTET64";
                    }
                    else if (sData == "65" || sData == "-65")
                    {
                        cAttr.BasicType = "OCTET65";
                    }
                    else
                    {
                        xError = true;
                        uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_TypeNotValid"), "OCTET-STRING" + sData, sPath, "");
                    }

                    lData.RemoveRange(0, (int)cTLElem.Length);
                    break;
                case 10: // visible-string
                    // Visible strings are matched only on the negative size, e.g. "-255" gives
                    // VISSTRING255.
                    if (sData == "-32")
                    {
                        cAttr.BasicType = "VISSTRING32";
                    }
                    else if (sData == "-64")
                    {
                        cAttr.BasicType = "VISSTRING64";
                    }
                    else if (sData == "-65")
                    {
                        cAttr.BasicType = "VISSTRING65";
                    }
                    else if (sData == "-255")
                    {
                        cAttr.BasicType = "VISSTRING255";
                    }
                    else if (sData == "-129")
                    {
                        cAttr.BasicType = "VISSTRING129";
                    }
                    else
                    {
                        xError = true;
                        uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_TypeNotValid"), "INT" + sData, sPath, "");
                    }

                    lData.RemoveRange(0, (int)cTLElem.Length);
                    break;
                case 11: // generalized-time
                    uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_TypeNotValid"), "GENERALIZED-TIME" + sData, sPath, "");
                    lData.RemoveRange(0, (int)cTLElem.Length);
                    break;
                case 12: // binary-time
                    cAttr.BasicType = "ENTRYTIME";
                    lData.RemoveRange(0, (int)cTLElem.Length);
                    break;
                case 13: // bcd
                    uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_TypeNotValid"), "BCD" + sData, sPath, "");
                    lData.RemoveRange(0, (int)cTLElem.Length);
                    break;
                case 15: // objId
                    uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_TypeNotValid"), "objId" + sData, sPath, "");
                    lData.RemoveRange(0, (int)cTLElem.Length);
                    break;
                case 16: // mMSString
                    // Only size -255 is mapped; other sizes are reported without setting xError.
                    if (sData == "-255")
                    {
                        cAttr.BasicType = "UNICODE255";
                    }
                    else
                    {
                        uiStatusBox.SetNewStatusMsg(Guid.Empty, uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR, CLanguageModel.GetText("sBrowse_TypeNotValid"), "mMSString" + sData, sPath, "");
                    }

                    lData.RemoveRange(0, (int)cTLElem.Length);
                    break;
                case 17: // utc-time
                    cAttr.BasicType = "TIMESTAMP";
                    lData.RemoveRange(0, (int)cTLElem.Length);
                    break;
            }

            // The attribute text is refreshed once its type is known; cAttr stays null for
            // elements that are not data attributes.
            if (null != cAttr)
            {
                cAttr.SetText_Server(Project);
            }

            return xError;
        }

        /// <summary>
        /// Decodes a structure description. An optional packed flag is skipped, then the components
        /// list is walked by calling Decode_Components until its length is consumed.
        /// </summary>
        private bool Decode_TypeStruct(List<byte> lData, string sPath, bool xError)
        {
            int u16Loop = 0;
            CASN1.TagAndLen cTLElem = CASN1.GetLenAndTag(lData);

            while (cTLElem.Length > cTLElem.Index)
            {
                u16Loop = lData.Count;
                switch (cTLElem.Tag)
                {
                    case 0: // packed
                        Convert.ToBoolean(lData[0]);
                        // After packed is skipped, the components header is read and u16Loop is
                        // reset, so Index from now on counts within the components content.
                        lData.RemoveRange(0, (int)cTLElem.Length);
                        // the components follow packed
                        cTLElem = CASN1.GetLenAndTag(lData);
                        u16Loop = lData.Count;
                        break;
                    case 1: // components
                        // Each call consumes one component sequence, so this loop repeats until
                        // the components length is used up.
                        Decode_Components(lData, sPath, xError);
                        break;
                }

                cTLElem.Index += Convert.ToUInt32(u16Loop - lData.Count);
            }

            return xError;
        }

        /// <summary>
        /// Decodes one component sequence (tag 16): it reads the componentName, then decodes the
        /// componentType under sPath$name.
        /// </summary>
        private bool Decode_Components(List<byte> lData, string sPath, bool xError)
        {
            int u16Loop = 0;
            CASN1.TagAndLen cTLElem = CASN1.GetLenAndTag(lData);
            CASN1.TagAndLen cTempElem = null;
            string sNewPath = string.Empty;


            if (cTLElem.Tag == 16)
            {
                while (cTLElem.Length > cTLElem.Index)
                {
                    u16Loop = lData.Count;
                    cTempElem = CASN1.GetLenAndTag(lData);

                    switch (cTempElem.Tag)
                    {
                        case 0: // componentName
                            // Encoding.Default decodes the name. The removed count is the string
                            // length, which matches the byte count only for single-byte
                            // characters.
                            sNewPath = Encoding.Default.GetString(lData.ToArray(), 0, (int)cTempElem.Length);
                            lData.RemoveRange(0, sNewPath.Length);

                            break;
                        case 1: // componentType
                            // The name from the preceding componentName is appended, e.g. "…$Oper"
                            // plus "ctlVal" gives "…$Oper$ctlVal".
                            sNewPath = sPath + "$" + sNewPath;
                            xError |= Decode_TypeDescription(lData, sNewPath);
                            break;
                    }

                    // Bytes consumed for each child are added until the sequence's length is
                    // reached.
                    cTLElem.Index += Convert.ToUInt32(u16Loop - lData.Count);
                }
            }

            return xError;
        }

        /// <summary>
        /// Replaces the decoded element-type children of an array attribute with one ArrayIx entry
        /// per index. Each entry holds a copy of those children, e.g. ArrayCount 3 with children a
        /// and b gives entries 0 to 2, each holding a and b.
        /// </summary>
        private void AddArray(CDataAttribute cParent)
        {
            // Cast throws if any child is not a CDataAttribute. The list is taken before removal
            // so it can serve as the template.
            List<CDataAttribute> l = Project.GetChildNodes(cParent.ID).Cast<CDataAttribute>().ToList();
            Project.RemoveAll(x => x.IDParent == cParent.ID);
            // Their sort records are dropped too, so that SortList does not re-add the removed
            // templates.
            _ListOfSortedAttr.RemoveAll(x => x.Element.IDParent == cParent.ID);

            // With ArrayCount 0 the children are removed and nothing is added.
            for (int i = 0; i < cParent.ArrayCount; i++)
            {
                CDataAttribute cNew = cParent.Clone() as CDataAttribute;
                cNew.FC = cParent.FC;
                cNew.BasicType = "Struct";
                cNew.ArrayIx = i;
                cNew.AttributeType = CGlobal.ENUM_ATTRIBUTE_TYPE.ArrayIx;
                cNew.SetText_Server(Project);

                Project.AddElement(cParent, cNew);
                ArrayElemClone(cNew, cParent, i, l);
            }
        }

        /// <summary>
        /// Copies each template attribute under cElem with the given array index, then recurses
        /// into the template's own children so that the whole subtree is copied.
        /// </summary>
        private void ArrayElemClone(CDataAttribute cElem, IBaseElement iParent, int nArrayIx, List<CDataAttribute> ListOfArrayElements)
        {
            List<CDataAttribute> lSubElem;
            CDataAttribute cNewSubElem;
            foreach (CDataAttribute cAttr in ListOfArrayElements)
            {
                // The template's children are read from the project before cloning; the clone then
                // gets them copied beneath it by the recursive call.
                lSubElem = Project.GetChildNodes(cAttr.ID).Cast<CDataAttribute>().ToList();

                cNewSubElem = cAttr.Clone() as CDataAttribute;
                // The copy takes the functional constraint of its new parent instead of keeping
                // the template's.
                cNewSubElem.FC = cElem.FC;
                cNewSubElem.ArrayIx = nArrayIx;
                cNewSubElem.AttributeType = CGlobal.ENUM_ATTRIBUTE_TYPE.Standard;
                // A copied attribute that has children is marked as a structure.
                if (lSubElem.Count != 0)
                {
                    cNewSubElem.BasicType = "Struct";
                }
                cNewSubElem.SetText_Server(Project);

                Project.AddElement(cElem, cNewSubElem);
                ArrayElemClone(cNewSubElem, cElem, nArrayIx, lSubElem);
            }
        }

        /// <summary>
        /// Visits each parent ID once and removes then re-adds all elements sharing that parent, in
        /// the order they were recorded while decoding.
        /// </summary>
        private void SortList()
        {
            List<Guid> lGUIDs = new List<Guid>();
            List<CSortObject> lFound;

            foreach (CSortObject cObj in _ListOfSortedAttr)
            {
                // lGUIDs makes sure each parent group is processed only once.
                if (!lGUIDs.Exists(x => x == cObj.ParentID))
                {
                    lGUIDs.Add(cObj.ParentID);

                    // Grouping matches on the Parent reference, while the check above uses
                    // ParentID.
                    lFound = _ListOfSortedAttr.FindAll(x => x.Parent == cObj.Parent);

                    foreach (CSortObject cTemp in lFound)
                    {
                        Project.Remove(cTemp.Element);
                        Project.Add(cTemp.Element);
                    }
                }
            }
        }
    }
}
