// Stands in for Revit's Autodesk.Revit.DB.FabricationConfiguration: the fabrication configuration of a
// document and the services loaded from it. A document here has no fabrication configuration file,
// so no service is loaded.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Autodesk.Revit.DB
{
    public class FabricationConfiguration
    {
        private static readonly ConditionalWeakTable<Document, FabricationConfiguration> Configurations = new ConditionalWeakTable<Document, FabricationConfiguration>();

        private readonly List<FabricationService> _loadedServices = new List<FabricationService>();

        public static FabricationConfiguration GetFabricationConfiguration(Document document) =>
            Configurations.GetValue(document, d => new FabricationConfiguration());

        public IList<FabricationService> GetAllLoadedServices() => _loadedServices.ToArray();
    }
}
