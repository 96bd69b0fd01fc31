/*
 * Holds a tree of data attributes: each node wraps one element and a list of child nodes that
 * depend on it.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace _61850ConfiguratorV3.Engine
{
    internal class CSortedList_DA {
        /// <summary>
        /// Stays null when the parameterless constructor is used.
        /// </summary>
        public IEC61850.Class.Basic.IBaseElement DataAttribute { get; set; }
        /// <summary>
        /// Lista de atributos dependientes del Atttibuto DataAttribute
        /// </summary>
        public List<CSortedList_DA> ListOfAttributes { get; set; }
        /// <summary>
        /// Both constructors create an empty child list, so callers can add children without a null
        /// check.
        /// </summary>
        public CSortedList_DA() {
            ListOfAttributes = new List<CSortedList_DA>();
        }
        public CSortedList_DA(IEC61850.Class.Basic.IBaseElement DA) {
            DataAttribute = DA;
            ListOfAttributes = new List<CSortedList_DA>();
        }
    }
}
