/*
 * Treats two network variable types as equal when their enumerations share a Tag, and hashes that
 * Tag, so distinct types over one enumeration count as one.
 */
using Galtarel.Gui.ResourceData;
using System.Collections.Generic;

namespace Galtarel.Gui
{
    class EnumerationComparer : IEqualityComparer<NetworkVariableType>
    {
        public bool Equals(NetworkVariableType x, NetworkVariableType y)
        {
            return x.Enumeration.Tag == y.Enumeration.Tag;
        }

        public int GetHashCode(NetworkVariableType obj)
        {
            return obj.Enumeration.Tag.GetHashCode();
        }
    }
}
