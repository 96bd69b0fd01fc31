using System.Collections.Generic;

namespace Galtarel.Gui.Validation
{
    /// <summary>
    /// An interface object that checks its own rules; the warnings timer collects them.
    /// </summary>
    public interface IValidatable
    {
        IEnumerable<Warning> Validate();
    }
}
