/*
 * Builds a flat list of code-generation objects from the server project tree, starting at the
 * children of a given element, and then answers lookups over that list. GetMember walks the
 * project depth-first and appends objects in visiting order, recording the hierarchy only through
 * each object's Parent reference. GetDSAttribute does the same for the contents of data set
 * entries. Structures are framed by start and stop markers, and their members are then re-parented
 * onto the stop marker. The helper methods rebuild subsets, descendant lists and paths from those
 * Parent links, so they depend on the order and parenting set up during construction.
 */
namespace _61850ConfiguratorV3.Engine.CodeGenerator.Server
{
    using System.Collections.Generic;
    using System.Linq;
    using _61850ConfiguratorV3.IEC61850.Class;
    using _61850ConfiguratorV3.IEC61850.Class.Basic;

    /// <summary>
    /// Server list class. 
    /// </summary>
    internal class CObjectList : List<IServerObject>
    {
        #region Constructor

        /// <summary>
        /// Fills the list from every child of iParent, then copies timestamp names onto data set
        /// attributes; the copy must come last because the source objects only exist once the whole
        /// walk is done.
        /// </summary>
        public CObjectList(IBaseElement iParent)
        {
            // One nesting counter is shared by reference through the whole recursion, so struct
            // markers carry their depth; a top-level struct gets start 0, members 1, stop 0.
            int iStructLevel = 0;

            // Children are visited with a null parent, so top-level objects have no Parent object
            // in the list.
            foreach (IBaseElement iEle in CGlobal.cServerProject.GetChildNodes(iParent.ID))
            {
                this.GetMember(iEle, null, ref iStructLevel);
            }

            #region restore timestamps

            // Only data set attributes that wrap a CDataAttribute can have a matching CObjectDA to
            // copy from.
            List<CObjectDSEntry_DA> cDSElementList = FindAll(x => (x is CObjectDSEntry_DA) && ((x.Element as CDataAttribute) != null)).Cast<CObjectDSEntry_DA>().ToList();

            foreach (CObjectDSEntry_DA cDA in cDSElementList)
            {
                // The match is by reference on the shared project element, so it pairs the data
                // set copy with the attribute built from the same model node.
                List<CObjectDA> cDaList = FindAll(x => ((object)x.Element == (object)cDA.Element) && (x is CObjectDA)).Cast<CObjectDA>().ToList();

                foreach (CObjectDA cDA_ in cDaList)
                {
                    // When several objects match, the last one in list order sets the final value.
                    cDA.DataPointNameTimeStamp = cDA_.DataPointNameTimeStamp;
                }
            }

            #endregion
        }
        #endregion Constructor

        #region private Members

        /// <summary>
        /// Appends the objects for one project element and, for container types, recurses into its
        /// children with the new object as parent. cObject is the parent handed to that recursion.
        /// </summary>
        private void GetMember(IBaseElement iEle, IServerObject iParent, ref int iStructLevel)
        {
            IServerObject cObject = null;

            if (iEle is CDataSet)
            {
                cObject = this.AddElement(new CObjectDS(iEle, iParent));
            }
            else if (iEle is CDataSetEntry)
            {
                // The index is the number of data set attributes already built plus one; if
                // earlier entries produced 4 such objects, this entry gets 5. It is computed
                // before this entry's own attributes are added.
                IServerObject cEntry = this.AddElement(new CObjectDSEntry(iEle, iParent, (this.GetAllDataAttributes_DS().Count + 1)));

                CDataSetEntry entry = (iEle as CDataSetEntry);
                CModelSort sort = new CModelSort();

                // A structured entry is framed by start and stop markers, and its members come
                // from the sorted child list.
                if (sort.HaveSubElements(CGlobal.cServerProject, entry))
                {
                    // Post-increment: the start marker keeps the current level and the members get
                    // one deeper.
                    cObject = this.AddElement(new CObjectDSEntry_DA(iEle, cEntry, iStructLevel++, CObjectDA.ENUM_Type.Struct_Start));
                    foreach (IBaseElement sub in sort.GetChildNodes(CGlobal.cServerProject, entry))
                    {
                        if (cObject != null)
                        {
                            this.GetDSAttribute(sub, cObject, ref iStructLevel, (CDataSetEntry)iEle);
                        }
                    }

                    // Pre-decrement restores the level, so the stop marker matches its start
                    // marker.
                    IServerObject cDAStop = this.AddElement(new CObjectDSEntry_DA(iEle, cEntry, --iStructLevel, CObjectDA.ENUM_Type.Struct_Stop));
                    // The members are moved from the start marker to the stop marker. Path lookups
                    // such as GetDataAttribute_DS descend from the node they find with the
                    // struct-stop or attribute type, so the members are reached from the stop
                    // marker.
                    foreach (CObjectDSEntry_DA cDaNode in this.GetDataAttributes_DS(cObject))
                    {
                        cDaNode.Parent = cDAStop;
                    }

                    (cEntry as CObjectDSEntry).AttributeCount = this.GetAllDataAttributes_DS(cEntry).Count;
                }
                else
                {
                    // An entry without sub elements maps to a single attribute. Its AttributeCount
                    // then becomes 1, because the recursive count sees only that attribute.
                    IBaseElement iDA = sort.GetElement(CGlobal.cServerProject, entry);
                    if (iDA != null && iDA is CDataAttribute)
                    {
                        cObject = this.AddElement(new CObjectDSEntry_DA(iDA, cEntry, iStructLevel, (iEle as CDataSetEntry)));
                        (cEntry as CObjectDSEntry).AttributeCount = GetAllDataAttributes_DS(cEntry).Count;
                    }
                    else
                    {
                        // If the entry does not resolve to a data attribute, the entry object
                        // already appended is taken out again, and cObject stays null.
                        this.Remove(cEntry);
                    }
                }
            }
            else if (iEle is CLogicalNode)
            {
                cObject = this.AddElement(new CObjectLN(iEle, iParent));
            }
            else if (iEle is CDataObject)
            {
                cObject = this.AddElement(new CObjectDO(iEle, iParent));
            }
            else if (iEle is CFolderGoose)
            {
                // Folders add no object of their own. Passing iParent on lets their children
                // attach to the enclosing object instead.
                cObject = iParent;
            }
            else if (iEle is CFolderReport)
            {
                cObject = iParent;
            }
            else if (iEle is CFolderDataSet)
            {
                cObject = iParent;
            }
            else if (iEle is CReport)
            {
                // The client connection count is read from the first element whose exact type is
                // CServer.
                IBaseElement iServer = CGlobal.cServerProject.Find(x => x.GetType() == typeof(CServer));
                int ReportClients = System.Convert.ToInt32(iServer.GetPropertyValueByName("ServerClientConnCount"));

                string sReportCnt="";
                // The bound is inclusive, so the loop runs count+1 times. With a count of 2 it
                // yields suffixes "01", "02" and "03"; with 0 it makes one block with no suffix.
                for (int ReportIndex = 0; ReportIndex <= ReportClients; ReportIndex++)
                {
                    if (ReportClients != 0)
                    {
                        sReportCnt = (ReportIndex + 1).ToString("D2");
                    }

                    // Yields iParent only if that object is in this list; otherwise it is null, as
                    // for a top-level call.
                    IServerObject cObjectParent =  this.Find(x => x == iParent);
                    CObjectReport cReport = (CObjectReport)this.AddElement(new CObjectReport(iEle, iParent, sReportCnt, (ReportIndex+1).ToString()));
                    int ReportIDIndex = 0;
                    // Counted after the report is added, so the index is 1-based within its kind;
                    // a third unbuffered report gets 3.
                    if (cReport.Buffered)
                    {
                        ReportIDIndex = this.GetAllReports().Count(x => x.Buffered == true);
                    }
                    else
                    {
                        ReportIDIndex = this.GetAllReports().Count(x => x.Buffered == false);

                    }

                    // The control block's attributes hang under this DO, named after the report
                    // plus the instance suffix.
                    cObject = this.AddElement(new CObjectDO(iEle, cObjectParent));
                    cObject.Name = cObject.Name + sReportCnt;

                    // Edition 2 gives RptID a wider string type and SqNum a narrower integer than
                    // the other edition does.
                    if (CGlobal.eServerEdition == CGlobal.ENUM_61850_STANDARD.E2)
                    {
                        this.AddElement(new CObjectDA(iEle, cObject, "RptID", "VISSTRING129", "IEC61850_TRGOPT_NONE", ReportIDIndex, cReport.Buffered));
                    }
                    else
                    {
                        this.AddElement(new CObjectDA(iEle, cObject, "RptID", "VISSTRING64", "IEC61850_TRGOPT_NONE", ReportIDIndex, cReport.Buffered));
                    }

                    this.AddElement(new CObjectDA(iEle, cObject, "RptEna", "BOOLEAN", "IEC61850_TRGOPT_DCHG", ReportIDIndex, cReport.Buffered));

                    // Resv is added only for unbuffered blocks. PurgeBuf, EntryID and TimeofEntry
                    // below are added only for buffered ones.
                    if (!cReport.Buffered)
                    {
                        this.AddElement(new CObjectDA(iEle, cObject, "Resv", "BOOLEAN", "IEC61850_TRGOPT_NONE", ReportIDIndex, cReport.Buffered));
                    }

                    this.AddElement(new CObjectDA(iEle, cObject, "DatSet", "VISSTRING255", "IEC61850_TRGOPT_NONE", ReportIDIndex, cReport.Buffered));
                    this.AddElement(new CObjectDA(iEle, cObject, "ConfRev", "INT32U", "IEC61850_TRGOPT_DCHG", ReportIDIndex, cReport.Buffered));
                    this.AddElement(new CObjectDA(iEle, cObject, "OptFlds", "OPTFLDS", "IEC61850_TRGOPT_DCHG", ReportIDIndex, cReport.Buffered));
                    this.AddElement(new CObjectDA(iEle, cObject, "BufTm", "INT32U", "IEC61850_TRGOPT_DCHG", ReportIDIndex, cReport.Buffered));

                    if (CGlobal.eServerEdition == CGlobal.ENUM_61850_STANDARD.E2)
                    {
                        this.AddElement(new CObjectDA(iEle, cObject, "SqNum", "INT8U", "IEC61850_TRGOPT_NONE", ReportIDIndex, cReport.Buffered));
                    }
                    else
                    {
                        this.AddElement(new CObjectDA(iEle, cObject, "SqNum", "INT16U", "IEC61850_TRGOPT_NONE", ReportIDIndex, cReport.Buffered));
                    }

                    this.AddElement(new CObjectDA(iEle, cObject, "TrgOps", "TRGOPS", "IEC61850_TRGOPT_DCHG", ReportIDIndex, cReport.Buffered));
                    this.AddElement(new CObjectDA(iEle, cObject, "IntgPd", "INT32U", "IEC61850_TRGOPT_DCHG", ReportIDIndex, cReport.Buffered));
                    this.AddElement(new CObjectDA(iEle, cObject, "GI", "BOOLEAN", "IEC61850_TRGOPT_NONE", ReportIDIndex, cReport.Buffered));

                    // Buffered-only attributes are kept ahead of the edition 2 additions. Because
                    // the list order is the output order, this placement fixes where they appear.
                    if (cReport.Buffered)
                    {
                        this.AddElement(new CObjectDA(iEle, cObject, "PurgeBuf", "BOOLEAN", "IEC61850_TRGOPT_NONE", ReportIDIndex, cReport.Buffered));
                        this.AddElement(new CObjectDA(iEle, cObject, "EntryID", "OCTET255", "IEC61850_TRGOPT_NONE", ReportIDIndex, cReport.Buffered));
                        this.AddElement(new CObjectDA(iEle, cObject, "TimeofEntry", "TOD", "IEC61850_TRGOPT_NONE", ReportIDIndex, cReport.Buffered));
                    }
                    // ResvTms is added only for buffered blocks, but Owner is added to every
                    // report block under edition 2.
                    if (CGlobal.eServerEdition == CGlobal.ENUM_61850_STANDARD.E2)
                    {
                        if (cReport.Buffered)
                        {
                            this.AddElement(new CObjectDA(iEle, cObject, "ResvTms", "INT16", "IEC61850_TRGOPT_NONE", ReportIDIndex, cReport.Buffered));
                        }
                        this.AddElement(new CObjectDA(iEle, cObject, "Owner", "OCTET64", "IEC61850_TRGOPT_NONE", ReportIDIndex, cReport.Buffered));
                    }
                }

            }
            else if (iEle is CGoose)
            {
                IServerObject iFolderLNGOOSE = null;
                IServerObject cObjectParent = this.Find(x => x == iParent);
                // The goose index passed to each attribute below is the count of goose blocks
                // including this one, so it is 1-based.
                CObjectGoose cGoose = (CObjectGoose)this.AddElement(new CObjectGoose(iEle, iParent));
                cObject = this.AddElement(new CObjectDO(iEle, cObjectParent));

                this.AddElement(new CObjectDA(iEle, cObject, "GoEna", 0, "BOOLEAN", "IEC61850_TRGOPT_DCHG", this.GetAllGooseBlocks().Count));
                this.AddElement(new CObjectDA(iEle, cObject, "GoID", 0, "VISSTRING65", "IEC61850_TRGOPT_NONE", this.GetAllGooseBlocks().Count));
                this.AddElement(new CObjectDA(iEle, cObject, "DatSet", 0, "VISSTRING64", "IEC61850_TRGOPT_DCHG", this.GetAllGooseBlocks().Count));
                this.AddElement(new CObjectDA(iEle, cObject, "ConfRev", 0, "INT32U", "IEC61850_TRGOPT_DCHG", this.GetAllGooseBlocks().Count));
                this.AddElement(new CObjectDA(iEle, cObject, "NdsCom", 0, "BOOLEAN", "IEC61850_TRGOPT_DCHG", this.GetAllGooseBlocks().Count));
                // DstAddress is a struct framed by level-0 start and stop markers, with its
                // members at level 1.
                this.AddElement(new CObjectDA(iEle, cObject, "DstAddress", 0, CObjectDA.ENUM_Type.Struct_Start, this.GetAllGooseBlocks().Count));

                // The constructor receives the dotted path, but Name is then cut to the member
                // name. Name-based lookups such as GetObjectByPath therefore match the short name.
                iFolderLNGOOSE = this.AddElement(new CObjectDA(iEle, cObject, "DstAddress.Addr", 1, "OCTET255", "IEC61850_TRGOPT_NONE", this.GetAllGooseBlocks().Count));
                iFolderLNGOOSE.Name = "Addr";
                iFolderLNGOOSE = this.AddElement(new CObjectDA(iEle, cObject, "DstAddress.PRIORITY", 1, "INT8U", "IEC61850_TRGOPT_NONE", this.GetAllGooseBlocks().Count));
                iFolderLNGOOSE.Name = "PRIORITY";
                iFolderLNGOOSE = this.AddElement(new CObjectDA(iEle, cObject, "DstAddress.VID", 1, "INT16U", "IEC61850_TRGOPT_NONE", this.GetAllGooseBlocks().Count));
                iFolderLNGOOSE.Name = "VID";
                iFolderLNGOOSE = this.AddElement(new CObjectDA(iEle, cObject, "DstAddress.APPID", 1, "INT16U", "IEC61850_TRGOPT_NONE", this.GetAllGooseBlocks().Count));
                iFolderLNGOOSE.Name = "APPID";

                this.AddElement(new CObjectDA(iEle, cObject, "DstAddress", 0, CObjectDA.ENUM_Type.Struct_Stop, this.GetAllGooseBlocks().Count));

                // Edition 2 adds MinTime and MaxTime after the address struct.
                if (CGlobal.eServerEdition == CGlobal.ENUM_61850_STANDARD.E2)
                {
                    this.AddElement(new CObjectDA(iEle, cObject, "MinTime", 0, "UINT32", "IEC61850_TRGOPT_NONE", this.GetAllGooseBlocks().Count));
                    this.AddElement(new CObjectDA(iEle, cObject, "MaxTime", 0, "UINT32", "IEC61850_TRGOPT_NONE", this.GetAllGooseBlocks().Count));
                }

            }
            else if (iEle is CDataAttribute)
            {
                // Leaf attributes become a single object at the current level; attributes with
                // children become a struct handled in the else branch.
                if (!CGlobal.cServerProject.HaveSubElements(iEle.ID))
                {
                    cObject = this.AddElement(new CObjectDA(iEle, iParent, iStructLevel));
                    // A "t" attribute supplies the timestamp name for the attributes that sit
                    // beside it under the same parent.
                    if (cObject.Name == "t")
                    {
                        // Collects every descendant of the parent that is already in the list.
                        // Attributes visited after "t" are not in the list yet and do not receive
                        // the name.
                        List<CObjectDA> cList = this.GetAllChildNodes(iParent);

                        // remove all attributes without the attribute property fc = ST and MX
                        cList.RemoveAll(x => ((x.FC != "IEC61850_MMS_FC_ST") && (x.FC != "IEC61850_MMS_FC_MX")));

                        // remove all attributes without the attribute property trgOpt = dchG and dupd (data change and data update)
                        cList.RemoveAll(x => ((x.TrgOpt != "IEC61850_TRGOPT_DCHG") && (x.TrgOpt != "IEC61850_TRGOPT_DUPD")));

                        // Each remaining status or measured value with a change or update trigger
                        // gets the DataPointName of this "t" as its timestamp name.
                        foreach (CObjectDA le in cList)
                        {
                            le.DataPointNameTimeStamp = ((CObjectDA)cObject).DataPointName;
                        }
                    }
                    else if (cObject.Name == "db" || cObject.Name == "dbAng")
                    {
                        // A deadband attribute also produces a measure object beside it, which
                        // keeps a reference to the attribute object.
                        this.AddElement(new CObjectMeasure(iEle, iParent, cObject));
                    }
                }
                else
                {
                    // Same start/recurse/stop pattern as data set entries, but children are taken
                    // straight from the project, unsorted.
                    cObject = this.AddElement(new CObjectDA(iEle, iParent, iStructLevel++, CObjectDA.ENUM_Type.Struct_Start));
                    foreach (IBaseElement iEle_ in CGlobal.cServerProject.GetChildNodes(iEle.ID))
                    {
                        if (cObject != null)
                        {
                            this.GetMember(iEle_, cObject, ref iStructLevel);
                        }
                    }

                    IServerObject cDAStop = this.AddElement(new CObjectDA(iEle, iParent, --iStructLevel, CObjectDA.ENUM_Type.Struct_Stop));
                    // As with data set structs, the members are moved under the stop marker.
                    foreach (CObjectDA cDaNode in GetDataAttributes(cObject))
                    {
                        cDaNode.Parent = cDAStop;
                    }

                    // An Oper struct produces a control object under its stop marker. It is given
                    // the number of nodes beneath the stop marker and this list.
                    if (cObject.Name == "Oper")
                    {
                        this.AddElement(new CObjectCtl(iEle, cDAStop, GetAllChildNodes(cDAStop).Count, this));
                    }
                }
            }

            // Only these container types recurse here. Data set entries, reports and gooses build
            // their own children, and data attributes recurse in their own branch.
            if (iEle is CLogicalNode || iEle is CDataObject || iEle is CFolderGoose || iEle is CFolderReport || iEle is CFolderDataSet || iEle is CDataSet)
            {
                foreach (IBaseElement iEle_ in CGlobal.cServerProject.GetChildNodes(iEle.ID))
                {
                    this.GetMember(iEle_, cObject, ref iStructLevel);
                }
            }
        }

        /// <summary>
        /// Recursive builder for the contents of a data set entry. It uses CModelSort filtered by
        /// the entry's functional constraint, so only children under that constraint are included
        /// and they come in sorted order.
        /// </summary>
        private void GetDSAttribute(IBaseElement iEle, IServerObject iParent, ref int iStructLevel, CDataSetEntry cDSEntry)
        {
            IServerObject cObject = null;
            CModelSort cSort = new CModelSort();

            // A leaf carries a reference to the owning entry; only structs are framed by markers.
            if (!cSort.HaveSubElements(CGlobal.cServerProject, iEle, cDSEntry.FC))
            {
                cObject = this.AddElement(new CObjectDSEntry_DA(iEle, iParent, iStructLevel, cDSEntry));
            }
            else
            {
                cObject = this.AddElement(new CObjectDSEntry_DA(iEle, iParent, iStructLevel++, CObjectDA.ENUM_Type.Struct_Start));

                foreach (IBaseElement iEle_ in cSort.GetChildNodes(CGlobal.cServerProject, iEle, cDSEntry.FC))
                {
                    if (cObject != null)
                    {
                        this.GetDSAttribute(iEle_, cObject, ref iStructLevel, cDSEntry);
                    }
                }

                IServerObject cDAStop = this.AddElement(new CObjectDSEntry_DA(iEle, iParent, --iStructLevel, CObjectDA.ENUM_Type.Struct_Stop));
                foreach (CObjectDSEntry_DA cDaNode in GetDataAttributes_DS(cObject))
                {
                    cDaNode.Parent = cDAStop;
                }
            }
        }

        #endregion private Members

        #region public Members

        /// <summary>
        /// Appends and returns the same object, so callers can add an object and keep it as a
        /// parent in one step.
        /// </summary>
        private IServerObject AddElement(IServerObject iObject)
        {
            this.Add(iObject);
            return iObject;
        }

        #endregion public Members

        #region public Members (Helpers)

        /// <summary>
        /// These "GetAll" filters use exact type equality, so instances of derived types are
        /// excluded, unlike an "is" test.
        /// </summary>
        public List<CObjectLN> GetAllLogicalNodes()
        {
            return this.FindAll(x => x.GetType() == typeof(CObjectLN)).Cast<CObjectLN>().ToList();
        }

        public List<CObjectDO> GetDataObjects(IServerObject iParent)
        {
            return this.FindAll(x => (x.Parent == iParent) && (x.GetType() == typeof(CObjectDO))).Cast<CObjectDO>().ToList();
        }

        /// <summary>
        /// Direct DO children in reverse list order, which is the reverse of the order in which
        /// they were built.
        /// </summary>
        public List<CObjectDO> GetDataObjectsReverse(IServerObject iParent)
        {
            List<CObjectDO> cList = this.FindAll(x => (x.Parent == iParent) && (x.GetType() == typeof(CObjectDO))).Cast<CObjectDO>().ToList();
            cList.Reverse();
            return cList;
        }

        public List<CObjectDO> GetAllDataObjects()
        {
            return this.FindAll(x => (x.GetType() == typeof(CObjectDO))).Cast<CObjectDO>().ToList();
        }

        public List<CObjectDS> GetAllDataSets()
        {
            return this.FindAll(x => (x.GetType() == typeof(CObjectDS))).Cast<CObjectDS>().ToList();
        }

        public List<CObjectReport> GetAllReports()
        {
            return this.FindAll(x => (x.GetType() == typeof(CObjectReport))).Cast<CObjectReport>().ToList();
        }

        public List<CObjectGoose> GetAllGooseBlocks()
        {
            return this.FindAll(x => (x.GetType() == typeof(CObjectGoose))).Cast<CObjectGoose>().ToList();
        }

        public List<CObjectDSEntry> GetAllDataSetEntries()
        {
            return this.FindAll(x => (x.GetType() == typeof(CObjectDSEntry))).Cast<CObjectDSEntry>().ToList();
        }

        /// <summary>
        /// Returns the direct children cast to CObjectDSEntry; nothing is added from the empty
        /// second list.
        /// </summary>
        public List<CObjectDSEntry> GetAllDataSetEntries(IServerObject iParent)
        {
            List<CObjectDSEntry> cList = this.FindAll(x => (x.Parent == iParent)).Cast<CObjectDSEntry>().ToList();
            List<CObjectDSEntry> cDaListSub = new List<CObjectDSEntry>();
            cList.AddRange(cDaListSub);
            return cList;
        }

        /// <summary>
        /// Returns the direct children first, then the descendants of each child in turn. For P
        /// with children A (holding a1) and B, the result is [A, B, a1].
        /// </summary>
        public List<CObjectDA> GetAllChildNodes(IServerObject iParent)
        {
            List<CObjectDA> cList = this.FindAll(x => (x.Parent == iParent)).Cast<CObjectDA>().ToList();
            List<CObjectDA> cDaListSub = new List<CObjectDA>();
            foreach (CObjectDA iNode in cList)
            {
                if (this.HaveSubElements(iNode))
                {
                    cDaListSub.AddRange(this.GetAllChildNodes(iNode));
                }
            }

            cList.AddRange(cDaListSub);
            return cList;
        }

        public List<CObjectDA> GetChildNodes(IServerObject iParent)
        {
            return this.FindAll(x => x.Parent == iParent).Cast<CObjectDA>().ToList();
        }

        /// <summary>
        /// Tries each path in turn and returns the node of the first one that resolves fully, or
        /// null if none does or the list is empty.
        /// </summary>
        public IServerObject GetObjectByPath(IServerObject iParent, List<string> ListOfEntry)
        {
            IServerObject iElement = null;
            foreach (string sPathElement in ListOfEntry)
            {
                // Every path starts again from iParent; a dot-separated path such as "a.b" is
                // walked one segment at a time.
                iElement = iParent;

                string[] PathElement = sPathElement.Split('.');
                foreach (string sItem in PathElement)
                {
                    // Candidates are CObjectDA children of the current node with the segment's
                    // name.
                    List<CObjectDA> cElementList = this.FindAll(x => (x.Name == sItem) && (x.Parent == iElement) && (x is CObjectDA)).Cast<CObjectDA>().ToList();
                    // Only struct-stop or attribute nodes qualify, so a struct segment lands on
                    // its stop marker, which holds the members.
                    iElement = cElementList.Find(x => (x.DataPointType == "e61850_DATAPOINT_STRUCT_STOP") || (x.DataPointType == "e61850_DATAPOINT_ATTRIBUTE"));
                    if (iElement == null)
                    {
                        break;
                    }
                }

                // A non-null result means every segment matched, so later paths are not tried.
                if (iElement != null)
                {
                    break;
                }
            }
            return iElement;
        }

        /// <summary>
        /// True if any object in the list names iParent as its Parent.
        /// </summary>
        public bool HaveSubElements(IServerObject iParent)
        {
            return this.Exists(x => x.Parent == iParent);
        }

        public List<CObjectDA> GetDataAttributes(IServerObject iParent)
        {
            return this.FindAll(x => (x.Parent == iParent)).Cast<CObjectDA>().ToList();
        }

        public List<CObjectDA> GetDataAttributesReverse(IServerObject iParent)
        {
            List<CObjectDA> cList = this.FindAll(x => (x.Parent == iParent)).Cast<CObjectDA>().ToList();
            cList.Reverse();
            return cList;
        }

        /// <summary>
        /// Recursive like GetAllChildNodes, with the same ordering, but it recurses into every
        /// child without first testing for children.
        /// </summary>
        public List<CObjectDA> GetAllDataAttributes(IServerObject iParent)
        {
            List<CObjectDA> cList = this.FindAll(x => (x.Parent == iParent)).Cast<CObjectDA>().ToList();
            List<CObjectDA> cDaListSub = new List<CObjectDA>();
            foreach (CObjectDA iNode in cList)
            {
                cDaListSub.AddRange(this.GetAllDataAttributes(iNode));
            }

            cList.AddRange(cDaListSub);
            return cList;
        }

        /// <summary>
        /// Only objects of exactly type CObjectDA; data set attributes and other derived objects
        /// are left out.
        /// </summary>
        public List<CObjectDA> GetAllDataAttributes()
        {
            return this.FindAll(x => (x.GetType() == typeof(CObjectDA))).Cast<CObjectDA>().ToList();
        }

        public List<CObjectDSEntry_DA> GetDataAttributes_DS(IServerObject iParent)
        {
            return this.FindAll(x => (x.Parent == iParent)).Cast<CObjectDSEntry_DA>().ToList();
        }

        public List<CObjectDSEntry_DA> GetAllDataAttributes_DS()
        {
            return this.FindAll(x => (x.GetType() == typeof(CObjectDSEntry_DA))).Cast<CObjectDSEntry_DA>().ToList();
        }

        /// <summary>
        /// All data set descendants of iParent, direct children first, then each child's subtree.
        /// </summary>
        public List<CObjectDSEntry_DA> GetAllDataAttributes_DS(IServerObject iParent)
        {
            List<CObjectDSEntry_DA> cList = this.FindAll(x => (x.Parent == iParent)).Cast<CObjectDSEntry_DA>().ToList();
            List<CObjectDSEntry_DA> cDaListSub = new List<CObjectDSEntry_DA>();
            foreach (CObjectDSEntry_DA iNode in cList)
            {
                cDaListSub.AddRange(this.GetAllDataAttributes_DS(iNode));
            }

            cList.AddRange(cDaListSub);
            return cList;
        }

        public List<CObjectDSEntry_DA> GetDataAttributes_DS_Reverse(IServerObject iParent)
        {
            List<CObjectDSEntry_DA> cList = this.FindAll(x => (x.Parent == iParent)).Cast<CObjectDSEntry_DA>().ToList();
            cList.Reverse();
            return cList;
        }

        /// <summary>
        /// Resolves a member path inside one data set entry. It returns null if the entry has no
        /// data set attribute children.
        /// </summary>
        public CObjectDSEntry_DA GetDataAttribute_DS(CObjectDSEntry cDSEntry, List<string> PathNameList)
        {
            IServerObject cDAReturn = null;
            List<CObjectDSEntry_DA> cDaList = this.FindAll(x => (x.Parent == cDSEntry) && (x is CObjectDSEntry_DA)).Cast<CObjectDSEntry_DA>().ToList();

            if (cDaList.Count > 0)
            {
                // The starting point is the entry's stop marker for a struct, or its single
                // attribute for a plain entry.
                cDAReturn = cDaList.Find(x => (x.DataPointType == "e61850_DATAPOINT_STRUCT_STOP") || (x.DataPointType == "e61850_DATAPOINT_ATTRIBUTE"));
                foreach (string sItem in PathNameList)
                {
                    // Empty names are skipped, so a path of "" then "q" looks up only "q".
                    if (!string.IsNullOrEmpty(sItem))
                    {
                        // A name that matches no child leaves the current node unchanged, so that
                        // segment is passed over silently.
                        cDaList = this.FindAll(x => (x.Name == sItem) && (x.Parent == cDAReturn) && (x is CObjectDSEntry_DA)).Cast<CObjectDSEntry_DA>().ToList();
                        if (cDaList.Count > 0)
                        {
                            // If the name matches only nodes of other types, the result becomes
                            // null and later segments search under a null parent.
                            cDAReturn = cDaList.Find(x => (x.DataPointType == "e61850_DATAPOINT_STRUCT_STOP") || (x.DataPointType == "e61850_DATAPOINT_ATTRIBUTE"));
                        }
                    }
                }
            }

            return (CObjectDSEntry_DA)cDAReturn;
        }

        /// <summary>
        /// Searches for a data set attribute named sAttributeName, first among the children of
        /// iObject's parent. It climbs one ancestor per call.
        /// </summary>
        public CObjectDSEntry_DA GetDataAttribute_BlubberUp(IServerObject iObject, string sAttributeName)
        {
            // Null when iObject has no parent or the parent is not in this list, which ends the
            // climb.
            IServerObject iParent = this.Find(x => x == iObject.Parent);
            if (iParent != null)
            {
                List<CObjectDSEntry_DA> cList = this.FindAll(x => (x.Parent == iParent) && (x is CObjectDSEntry_DA)).Cast<CObjectDSEntry_DA>().ToList();
                if (cList.Exists(x => x.Name == sAttributeName))
                {
                    return cList.Find(x => x.Name == sAttributeName);
                }
                else if (cList.Count > 0)
                {
                    // Nothing by that name at this level, so the search retries one level up; a
                    // level with no data set attributes stops it with null.
                    return this.GetDataAttribute_BlubberUp(iParent, sAttributeName);
                }
                else
                {
                    return null;
                }
            }
            return null;
        }

        /// <summary>
        /// Exact-type filters over control objects from Oper structs and measure objects from
        /// db/dbAng attributes.
        /// </summary>
        public List<CObjectCtl> GetAllControlObjects()
        {
            return this.FindAll(x => (x.GetType() == typeof(CObjectCtl))).Cast<CObjectCtl>().ToList();
        }

        public List<CObjectMeasure> GetAllMeasureObjects()
        {
            return this.FindAll(x => (x.GetType() == typeof(CObjectMeasure))).Cast<CObjectMeasure>().ToList();
        }
        #endregion public Members (Helpers)
    }
}
