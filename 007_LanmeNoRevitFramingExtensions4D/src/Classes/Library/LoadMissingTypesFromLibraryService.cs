/*
 * Loads the types of a missing-types report from the component library: for each missing type,
 * the family file named after its family (searched in the library folder of the unit system in
 * use) is loaded with that type, and the configuration's type is pointed at the loaded one.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.ElementExtentions;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using LanmeNo.Revit.FramingExtensions4D.Forms.FramingMissingTypes;
using LanmeNo.Utilities.AppDomainUtils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Library
{
    public class LoadMissingTypesFromLibraryService
    {
        private readonly Document _doc;
        private readonly Transaction _transaction;

        /// <param name="transaction">The command's shared transaction (may be null); loading runs in it, started and committed here when it is not running.</param>
        public LoadMissingTypesFromLibraryService(Document doc, Transaction transaction)
        {
            _doc = doc;
            _transaction = transaction;
        }

        /// <summary>The library folder of the unit system in use.</summary>
        public static string GetLibraryFolder() =>
            Path.Combine(ConfigAppDomain.GetComponentLibaryPath(), ConfigAppDomain.GetComponentLibraryUnitType());

        /// <summary>Loads the missing types of the log items; returns how many were loaded.</summary>
        public int Load(List<AssemblyErrorLogItemFraming> logItems)
        {
            var types = logItems.Where(x => x != null)
                .SelectMany(x => new[] { x.TypeInfo, x.TypeInfo2, x.TypeInfo3 })
                .Where(x => x != null && !string.IsNullOrWhiteSpace(x.TypeFamilyName))
                .ToList();
            if (types.Count == 0)
                return 0;

            var folder = GetLibraryFolder();
            if (!Directory.Exists(folder))
                return 0;

            var transaction = _transaction ?? new Transaction(_doc, "Load missing types");
            var startedHere = !transaction.HasStarted();
            if (startedHere)
                transaction.Start();

            int loaded = 0;
            foreach (SerializedType type in types)
            {
                var file = Directory.GetFiles(folder, type.TypeFamilyName + ".rfa", SearchOption.AllDirectories).FirstOrDefault();
                if (file == null)
                    continue;
                var result = LoadFamilyResult.Unknown;
                var symbol = FamilyLoaderUtilities.LoadFamilySymbol(_doc, file, type.TypeName, false, ref result,
                    ConfigAppDomain.GetComponentDisplayName());
                if (symbol == null)
                    continue;
                type.TypeUID = symbol.UniqueId;
                loaded++;
            }

            if (startedHere)
                transaction.Commit();
            return loaded;
        }
    }
}
