// Stands in for Revit's Autodesk.Revit.DB.Units: a document's format options for each spec (none set: a default one).
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class Units
    {
        private readonly Dictionary<ForgeTypeId, FormatOptions> _options = new Dictionary<ForgeTypeId, FormatOptions>();

        public FormatOptions GetFormatOptions(ForgeTypeId specTypeId) =>
            _options.TryGetValue(specTypeId, out FormatOptions options) ? new FormatOptions(options) : new FormatOptions();

        public void SetFormatOptions(ForgeTypeId specTypeId, FormatOptions options) => _options[specTypeId] = new FormatOptions(options);
    }
}
