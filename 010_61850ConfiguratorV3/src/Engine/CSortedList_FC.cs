using _61850ConfiguratorV3.IEC61850.Class;
using _61850ConfiguratorV3.IEC61850.Class.Basic;
using System.Collections.Generic;

namespace _61850ConfiguratorV3.Engine
{
    /// <summary>
    /// One constraint group: the FC element plus the data objects holding attributes of that
    /// constraint.
    /// </summary>
    class CSortedList_FC
    {
        //in diesem Objekt trage ich alle beteiligten FC-Data_Objects ein
        public CFunctionConstraint FC { get; set; }
        //hier speichere ich alle DataObjects dazu
        public List<CSortedList_DA> ListOfObjects { get; set; }

        public CSortedList_FC()
        {
            // FC stays null here; the predicates that read FC.Name would throw on a group built
            // this way.
            this.ListOfObjects = new List<CSortedList_DA>();
        }

        public CSortedList_FC(CFunctionConstraint FC)
        {
            this.FC = FC;
            this.ListOfObjects = new List<CSortedList_DA>();
        }
    }
}
