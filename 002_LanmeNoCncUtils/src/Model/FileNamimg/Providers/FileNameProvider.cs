/*
 * A file name made by a FileNamingConfiguration: the values of the chosen name prefixes, in the
 * configured order, then the element's own name, joined by the configured separator; a prefix
 * giving no value is left out. Prefixes are found by Guid among the ones this part knows
 * (the project number).
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace LanmeNo.CncUtils.Model.FileNamimg.Providers
{
    public class FileNameProvider : INameProvider<Element>
    {
        private readonly FileNamingConfiguration _config;

        public string Name { get; set; } = "File Name";

        public string Guid { get; set; } = "";

        public FileNameProvider(FileNamingConfiguration config)
        {
            _config = config ?? new FileNamingConfiguration();
        }

        public string Provide(Element source)
        {
            var known = new List<INameProvider<Element>> { new ProjectNumberProvider() };
            var parts = _config.NamePrefixGuids
                .Select(guid => known.FirstOrDefault(p => p.Guid == guid)?.Provide(source))
                .ToList();
            parts.Add(source?.Name);
            return string.Join(_config.Separator ?? "", parts.Where(p => !string.IsNullOrWhiteSpace(p)));
        }
    }
}
