/*
 * Types match on programmatic name plus file path; the hash uses the name alone, with null as 0,
 * which stays consistent with that equality.
 */
using Galtarel.Gui.ResourceData;
using System.Collections.Generic;

namespace Galtarel.Gui
{
    class NvtComparer : IEqualityComparer<NetworkVariableType>
    {
        public bool Equals(NetworkVariableType x, NetworkVariableType y)
        {
            return x.ProgrammaticName == y.ProgrammaticName && x.File.Path == y.File.Path;
        }

        public int GetHashCode(NetworkVariableType obj)
        {
            return obj.ProgrammaticName == null ? 0 : obj.ProgrammaticName.GetHashCode();
        }
    }
}
