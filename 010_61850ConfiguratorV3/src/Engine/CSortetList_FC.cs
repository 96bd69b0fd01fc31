/*
 * Groups CSortedList_DA entries under one function constraint; both constructors start with an
 * empty list, and FC stays null unless the second constructor is used.
 */
using _61850ConfiguratorV3.IEC61850.Class;
using _61850ConfiguratorV3.IEC61850.Class.Basic;

using System.Collections.Generic;

namespace _61850ConfiguratorV3.Engine
{
    class CSortetList_FC
    {
        public CFunctionConstraint FC { get; set; }
        public List<CSortedList_DA> ListOfObjects { get; set; }

        public CSortetList_FC()
        {
            ListOfObjects = new List<CSortedList_DA>();
        }


        public CSortetList_FC(CFunctionConstraint FC)
        {
            this.FC = FC;
            this.ListOfObjects = new List<CSortedList_DA>();
        }

    }
}
