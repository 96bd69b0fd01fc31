using System.Collections.Generic;
using System.Linq;

namespace Galtarel.Gui
{
    /// <summary>
    /// Program id matching by resource scope. A program id "FM:MM:MM:CC:CC:UU:TT:NN" holds format,
    /// manufacturer, device class, usage, channel type and model; scope 0 (standard) matches every id,
    /// 1 compares the device class, 2 class and usage, 3 the manufacturer, 4 manufacturer and class,
    /// 5 manufacturer, class and usage, 6 all of these and the model.
    /// </summary>
    public static class Range
    {
        public static bool Matches(string templateProgId, string progId, int scope)
        {
            string template = (templateProgId ?? string.Empty).Replace(":", string.Empty).ToUpperInvariant();
            string id = (progId ?? string.Empty).Replace(":", string.Empty).ToUpperInvariant();
            if (scope <= 0)
            {
                return true;
            }
            if (template.Length != 16 || id.Length != 16)
            {
                return false;
            }
            var digits = new List<int>();
            if (scope >= 3) digits.AddRange(Enumerable.Range(1, 5));
            if (scope != 3) digits.AddRange(Enumerable.Range(6, 4));
            if (scope == 2 || scope >= 5) digits.AddRange(Enumerable.Range(10, 2));
            if (scope >= 6) digits.AddRange(Enumerable.Range(14, 2));
            return digits.All(i => template[i] == id[i]);
        }
    }
}
