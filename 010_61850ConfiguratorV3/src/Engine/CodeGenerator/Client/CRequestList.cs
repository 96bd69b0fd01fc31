/*
 * Builds the client polling requests for one server from the checked elements of the shared
 * CGlobal.cClientProject, leaving out reports and GOOSE. Each request gets a flat member list.
 * GetMember walks an element's subtree depth-first, writing a struct start and stop marker around
 * each node's children and an attribute entry for each leaf. For datasets, GetDSObject and
 * GetDSElement resolve each dataset entry to the data object or attribute it names. That
 * referenced element is expanded after a marker member whose DSEntries holds how many members
 * followed it. MaxReqListMember adds up the member counts of all requests.
 */
using System;
using System.Collections.Generic;
using _61850ConfiguratorV3.IEC61850;
using _61850ConfiguratorV3.IEC61850.Class;
using _61850ConfiguratorV3.IEC61850.Class.Basic;


namespace _61850ConfiguratorV3.Engine.CodeGenerator.Client
{
    /// <summary>
    /// The list fills itself in the constructor, so a new instance already holds every request for
    /// the server passed in.
    /// </summary>
    class CRequestList : List<CRequest>
    {
        /// <summary>
        /// Sum of RequestList.Count over all requests; for example, requests with 3 and 5 members
        /// give 8.
        /// </summary>
        public int MaxReqListMember { get; set; }

        public CRequestList(IBaseElement iServer)
        {
            // get all checked request and filter them
            // filter all report and goose elements
            List<IBaseElement> ListOfCheckedRequest = CGlobal.cClientProject.FindAll(x => x.Checked == true && x.GetType() != typeof(CReport) && x.GetType() != typeof(CGoose));
            foreach (var iElem in ListOfCheckedRequest)
            {
                // Interfaces cannot overload ==, so this compares references: only elements whose
                // CServer ancestor is this exact server object are taken. Elements without a
                // CLogicalDevice ancestor are skipped by the next check.
                if (CGlobal.cClientProject.GetParentByType(iElem.ID, typeof(CServer)) == iServer)
                {
                    CLogicalDevice cDevice = CGlobal.cClientProject.GetParentByType(iElem.ID, typeof(CLogicalDevice)) as CLogicalDevice;
                    if (cDevice == null)
                        continue;

                    // create request object which will be used to create the c-code for the request
                    CRequest cNewRequest = new CRequest();
                    // The request is added before it is filled, so it stays in the list even if no
                    // members are produced for it.
                    Add(cNewRequest);

                    cNewRequest.Element = iElem;
                    // Names are joined without a separator; server "S1" and device "LD0" give
                    // "S1LD0".
                    cNewRequest.Device = iServer.Name + cDevice.Name;
                    // check if useds specified a different polling time
                    cNewRequest.PollingTime = iElem.GetPropertyValueByName("PollingTime");

                    // Path uses "$$" as its separator, while FunctionBlock uses "_".
                    cNewRequest.Path = CGlobal.cClientProject.GetPath(iElem.ID, "$$", false, typeof(CLogicalDevice), false);
                    cNewRequest.FunctionBlock = CGlobal.cClientProject.GetPath(iElem.ID, "_", true, typeof(CServer));

                    // An ArrayIx of -1 means the attribute is not an array element.
                    if (iElem.GetType() == typeof(CDataAttribute) && ((CDataAttribute)iElem).ArrayIx != -1)
                    {
                        cNewRequest.IsArray = true;
                        cNewRequest.ArrayIx = Convert.ToInt32(((CDataAttribute)iElem).ArrayIx);
                        
                        // ArrayStructEntry is set only for array attributes with an empty FC;
                        // otherwise it stays null.
                        if (string.IsNullOrEmpty(((CDataAttribute)iElem).FC))
                            cNewRequest.ArrayStructEntry = ((CDataAttribute)iElem).Name;
                    }

                    if (iElem.GetType() == typeof(CDataSet) || iElem.GetType() == typeof(CDynDataSet))
                    {
                        cNewRequest.IsDataset = true;
                        
                        // A non-persistent dynamic dataset is flagged as IsDatasetNonPersistent
                        // instead of IsDataset, but its entries are still expanded below.
                        if (iElem.GetType() == typeof(CDynDataSet) && ((CDynDataSet)iElem).NonPersistent == true)
                        {
                            cNewRequest.IsDataset = false;
                            cNewRequest.IsDatasetNonPersistent = true;
                        }

                        // Prefix for every dataset entry's member path, joined with "." to the
                        // referenced element's own path.
                        string sServer = CGlobal.cClientProject.GetPath(iElem.ID, "_", true, typeof(CServer));

                        // check all datasetentries
                        List<IBaseElement> ListOfChildren = CGlobal.cClientProject.FindAll(x => x.IDParent == iElem.ID);
                        // get the reference element for every dataset entry
                        foreach (CDataSetEntry cElem in ListOfChildren)
                        {
                            // Sets ReferenceElement only when the whole lookup succeeds. If it
                            // fails, ReferenceElement keeps its previous value, and the entry is
                            // skipped when that value is null.
                            GetDSObject(cElem);

                            if (cElem.ReferenceElement != null)
                            {
                                CRequestMember cMemberDS = new CRequestMember(string.Empty, string.Empty, cElem.Text, cElem);
                                cMemberDS.IsDSEntry = true;
                                cNewRequest.RequestList.Add(cMemberDS);

                                // Members added from here on belong to this entry. For a data
                                // object with two leaf attributes, GetMember adds a start marker,
                                // 2 leaves and a stop marker, so DSEntries becomes 4.
                                int iIndex = cNewRequest.RequestList.Count;
                                GetMember(cElem.ReferenceElement, cNewRequest.RequestList, sServer + "." + CGlobal.cClientProject.GetPath(cElem.ReferenceElement.ID, "_", false, typeof(CServer)));
                                cMemberDS.DSEntries = cNewRequest.RequestList.Count - iIndex;
                            }
                        }
                    }
                    else if (iElem.GetType() != typeof(CReport) && iElem.GetType() != typeof(CGoose))
                        GetMember(iElem, cNewRequest.RequestList, CGlobal.cClientProject.GetPath(iElem.ID, "_", true, typeof(CServer)));

                    // Counts every member, including struct markers and dataset entry markers.
                    MaxReqListMember += cNewRequest.RequestList.Count;
                }
            }
        }

        /// <summary>
        /// Recursive depth-first flattening. A leaf becomes one attribute member carrying sPath. An
        /// inner node becomes a start marker, then its children in order, then a stop marker, so
        /// every start is matched by a stop.
        /// </summary>
        private void GetMember(IBaseElement iElem, List<CRequestMember> ListOfRequestMember, string sPath)
        {
            // get all children of element
            List<IBaseElement> ListOfChildren = CGlobal.cClientProject.FindAll(x => x.IDParent == iElem.ID);
            // if no more child found, add this element to the requestlist
            if (ListOfChildren.Count == 0)
            {
                // A childless element must be a CDataAttribute, or the cast throws. Its MMS type
                // is derived from BasicType.
                ListOfRequestMember.Add(new CRequestMember(sPath, "e61850C_DATAPOINT_ATTRIBUTE", CGlobal.GetMMSType(((CDataAttribute)iElem).BasicType), iElem.Name, iElem));
                return;
            }

            // The four-argument constructor leaves Varname null for struct markers.
            ListOfRequestMember.Add(new CRequestMember("e61850C_DATAPOINT_STRUCT_START", "IEC61850C_MMS_TYPE_STRUCTURE", iElem.Name, iElem));
            // check all children
            foreach (IBaseElement iChild in ListOfChildren)
            {
                string sTemp = string.Empty;

                // get the arrayix, if element got one
                // for every array element one structure will be created
                if (iChild.GetType() == typeof(CDataAttribute) && ((CDataAttribute)iChild).AttributeType == CGlobal.ENUM_ATTRIBUTE_TYPE.ArrayIx)
                {
                    // An index of 3 gives "[3]", which is appended to the path instead of a dotted
                    // child name.
                    sTemp = "[" + ((CDataAttribute)iChild).ArrayIx + "]";
                }

                // if no array ix was set, add the path of elements
                if (string.IsNullOrEmpty(sTemp))
                    GetMember(iChild, ListOfRequestMember, sPath + (string.IsNullOrEmpty(sPath) ? "" : ".") + CGlobal.CheckELREVIAKeyWords(iChild.Name));
                else
                {
                    // Under a checked parent, the index is appended to a name. A leaf array
                    // element uses the parent's name, so parent "Arr" with index 2 gives
                    // "...Arr[2]". Under an unchecked parent, only the index is appended to the
                    // current path.
                    if(iElem.Checked)
                    {
                        string sChildName = CGlobal.CheckELREVIAKeyWords(iChild.Name);
                        if(!CGlobal.cClientProject.HaveSubElements(iChild.ID) && (((CDataAttribute)iChild).AttributeType == CGlobal.ENUM_ATTRIBUTE_TYPE.ArrayIx))
                            sChildName = iElem.Name;

                        GetMember(iChild, ListOfRequestMember, sPath + (string.IsNullOrEmpty(sPath) ? "" : ".") + sChildName + sTemp);
                    }
                    else
                        GetMember(iChild, ListOfRequestMember, sPath + sTemp); 
                        
                }
                
            }
            ListOfRequestMember.Add(new CRequestMember("e61850C_DATAPOINT_STRUCT_STOP", "IEC61850C_MMS_TYPE_STRUCTURE", iElem.Name, iElem));
        }

        /// <summary>
        /// Resolves a dataset entry by walking down from its server. It looks for the logical
        /// device named LogicalDeviceInstance, then the logical node, then the FC child, then
        /// DOName, then DAName when one is given. If any step is not found, the method returns
        /// without changing ReferenceElement.
        /// </summary>
        private void GetDSObject(CDataSetEntry cDSEntry)
        {
            // get server, to get all logical devices
            IBaseElement iServer = CGlobal.cClientProject.GetParentByType(cDSEntry.ID, typeof(CServer));

            IBaseElement iDevice = CGlobal.cClientProject.Find(x => x.IDParent == iServer.ID && x.Name == cDSEntry.LogicalDeviceInstance);
            if (iDevice != null)
            {
                // Prefix "", class "XCBR" and instance "1" give "XCBR1"; for class "LLN0" the
                // instance is left out, giving "LLN0".
                string sNodeName = cDSEntry.LogicalNodePrefix + cDSEntry.LogicalNodeClass + (cDSEntry.LogicalNodeClass == "LLN0" ? string.Empty : cDSEntry.LogicalNodeInstance);
                IBaseElement iLogicalNode = CGlobal.cClientProject.Find(x => x.IDParent == iDevice.ID && x.Name == sNodeName);
                if (iLogicalNode != null)
                {
                    IBaseElement iFC = CGlobal.cClientProject.Find(x => x.IDParent == iLogicalNode.ID && x.Name == cDSEntry.FC);
                    if (iFC != null)
                    {
                        IBaseElement iDObject = GetDSElement(iFC.ID, cDSEntry.DOName);
                        if (iDObject != null)
                        {
                            // With no attribute name, the entry refers to the whole data object.
                            if (string.IsNullOrEmpty(cDSEntry.DAName))
                            {
                                cDSEntry.ReferenceElement = iDObject;
                                return;
                            }

                            IBaseElement iDAtribute = GetDSElement(iDObject.ID, cDSEntry.DAName);
                            if (iDAtribute != null)
                                cDSEntry.ReferenceElement = iDAtribute;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Splits sPath on '.' and finds each segment under the previous one. For "Pos.stVal", it
        /// finds "Pos" under guidParent, then "stVal" under "Pos". A missing segment returns null;
        /// a single segment is looked up directly. guidParent is a local copy, so the caller's
        /// value is not changed.
        /// </summary>
        private IBaseElement GetDSElement(Guid guidParent, string sPath)
        {
            IBaseElement iElem = null;

            string[] sItems = sPath.Split(new char[] { '.' });
            if (sItems.Length == 1)
                iElem = CGlobal.cClientProject.Find(x => x.IDParent == guidParent && x.Name == sPath);
            else
            {
                foreach (var sItem in sItems)
                {
                    iElem = CGlobal.cClientProject.Find(x => x.IDParent == guidParent && x.Name == sItem);
                    if (iElem != null)
                        guidParent = iElem.ID;
                    else
                        return null;
                }
            }

            return iElem;
        }
    }

    /// <summary>
    /// One generated request. RequestList is the flat marker and attribute sequence built by
    /// CRequestList; ReqIx is not set there.
    /// </summary>
    class CRequest
    {
        // project path to request element
        public string Path { get; set; }
        public string Device { get; set; }
        public string PollingTime { get; set; }
        public bool IsArray { get; set; }
        public bool IsDataset { get; set; }
        public bool IsDatasetNonPersistent { get; set; }
        public int ArrayIx { get; set; }
        public string ArrayStructEntry { get; set; }
        // the selected element
        public IBaseElement Element { get; set; }
        // if selected element has childs (structure)
        public List<CRequestMember> RequestList { get; set; }

        public string FunctionBlock { get; set; }
        public int ReqIx { get; set; }

        public CRequest()
        {
            RequestList = new List<CRequestMember>();
        }
    }

    /// <summary>
    /// One entry of a request's flat list. The four-argument constructor leaves Varname null and is
    /// used for struct markers and dataset entry markers. DSEntries is set only on dataset entry
    /// markers.
    /// </summary>
    class CRequestMember
    {
        public string Varname { get; set; }
        public string StructType { get; set; }
        public string DataType { get; set; }
        public string Description { get; set; }
        public int DSEntries { get; set; }
        public bool IsDSEntry { get; set; }
        public IBaseElement iElement { get; set; }

        public CRequestMember(string sVarname, string sStructType, string sDataType, string sDescription, IBaseElement iEle)
        {
            Varname = sVarname;
            StructType = sStructType;
            DataType = sDataType;
            Description = sDescription;
            iElement = iEle;
        }

        public CRequestMember(string sStructType, string sDataType, string sDescription, IBaseElement iEle)
        {
            StructType = sStructType;
            DataType = sDataType;
            Description = sDescription;
            iElement = iEle;
        }
    }
}
