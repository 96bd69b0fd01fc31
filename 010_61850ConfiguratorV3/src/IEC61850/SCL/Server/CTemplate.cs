/*
 * Plain data holders that each bundle a name or access-point name with an index, a parent element,
 * an enum, a report reference or a logical node with a count. Constructors only copy their
 * arguments into settable properties, with no validation or behaviour.
 */
using _61850ConfiguratorV3.IEC61850.Class;
using _61850ConfiguratorV3.IEC61850.Class.Basic;
using static _61850ConfiguratorV3.Engine.CPropertyModel;

namespace _61850ConfiguratorV3.IEC61850.SCL.Server
{
    internal class CCDCTemplate
    {
        public string Name { get; set; }
        public int Index { get; set; }

        /// <summary>
        /// Typed as any IBaseElement, whereas CBDATemplate narrows its parent to CDataAttribute.
        /// </summary>
        public IBaseElement Parent { get; set; }

        /// <summary>
        /// Arguments are stored as given; null names, null parents and duplicate indexes are not
        /// rejected.
        /// </summary>
        public CCDCTemplate(string sName, int nIndex, IBaseElement cParent)
        {
            Name = sName;
            Parent = cParent;
            Index = nIndex;
        }
    }

    internal class CBDATemplate
    {
        public string Name { get; set; }
        public int Index { get; set; }

        public CDataAttribute Parent { get; set; }

        public CBDATemplate(string sName, int nIndex, CDataAttribute cParent)
        {
            Name = sName;
            Parent = cParent;
            Index = nIndex;
        }
    }

    internal class CEnumTemplate
    {
        public string Name { get; set; }
        public CEnum Enum { get; set; }

        public CEnumTemplate(string sName, CEnum cEnum)
        {
            Name = sName;
            Enum = cEnum;
        }
    }

    internal class CClientLNExport
    {
        public string APName { get; set; }
        public CReport ReportRef { get; set; }
        public int Index { get; set; }

        /// <summary>
        /// The report is held by reference, so later changes to that CReport are visible through
        /// ReportRef.
        /// </summary>
        public CClientLNExport(string sAPName, CReport cReportRef, int iIndex)
        {
            APName = sAPName;
            ReportRef = cReportRef;
            Index = iIndex;
        }
    }

    internal class CLNodeType
    {
        public CLogicalNode LogicalNode { get; set; }
        public int SubNodeCnt { get; set; }

        /// <summary>
        /// Leaves LogicalNode null and SubNodeCnt zero until the properties are assigned.
        /// </summary>
        public CLNodeType()
        { }

        public CLNodeType(CLogicalNode cLogicalNode, int iSubNodeCnt)
        {
            LogicalNode = cLogicalNode;
            SubNodeCnt = iSubNodeCnt;
        }
    }
}
