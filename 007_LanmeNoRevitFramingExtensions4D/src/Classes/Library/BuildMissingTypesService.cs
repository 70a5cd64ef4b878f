/*
 * Builds the types of a missing-types report in the project: for each missing type whose family is
 * loaded, a type of that family is duplicated under the missing type's name and given its width
 * and depth, and the configuration's type is pointed at the new one.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using LanmeNo.Revit.FramingExtensions4D.Forms.FramingMissingTypes;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Library
{
    public class BuildMissingTypesService
    {
        private readonly Document _doc;

        public BuildMissingTypesService(Document doc)
        {
            _doc = doc;
        }

        /// <summary>Builds the missing types of the log items; returns how many were built.</summary>
        public int Build(List<AssemblyErrorLogItemFraming> logItems)
        {
            var types = logItems.Where(x => x != null)
                .SelectMany(x => new[] { x.TypeInfo, x.TypeInfo2, x.TypeInfo3 })
                .Where(x => x != null && !string.IsNullOrWhiteSpace(x.TypeFamilyName) && !string.IsNullOrWhiteSpace(x.TypeName))
                .ToList();
            if (types.Count == 0)
                return 0;

            var families = new FilteredElementCollector(_doc).OfClass(typeof(Family)).Cast<Family>().ToList();
            Transaction transaction = null;
            if (!_doc.IsModifiable)
            {
                transaction = new Transaction(_doc, "Build missing types");
                transaction.Start();
            }

            int built = 0;
            foreach (SerializedType type in types)
            {
                var family = families.FirstOrDefault(x => x.Name == type.TypeFamilyName);
                var symbols = family?.GetFamilySymbolIds().Select(id => _doc.GetElement(id) as FamilySymbol).Where(x => x != null).ToList();
                if (symbols == null || symbols.Count == 0)
                    continue;

                // a type of that name may stand already (built for an earlier item)
                var symbol = symbols.FirstOrDefault(x => x.Name == type.TypeName)
                             ?? symbols[0].Duplicate(type.TypeName) as FamilySymbol;
                if (symbol == null)
                    continue;

                Parameter b = BeamUtils.GetBParameter(symbol);
                Parameter h = BeamUtils.GetHParameter(symbol);
                if (type.Width > 0 && b != null && !b.IsReadOnly)
                    b.Set(type.Width);
                if (type.Depth > 0 && h != null && !h.IsReadOnly)
                    h.Set(type.Depth);

                type.TypeUID = symbol.UniqueId;
                built++;
            }

            transaction?.Commit();
            return built;
        }
    }
}
