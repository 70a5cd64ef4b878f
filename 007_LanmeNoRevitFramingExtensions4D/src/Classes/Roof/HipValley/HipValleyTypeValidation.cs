/*
 * Matches a serialized type description against a list of Revit family symbols, first by family
 * and type name, then by family name alone. It writes the matched symbol's UniqueId into the
 * description and records whether the exact type was found, and returns the symbol or null.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Roof.HipValley {
    using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
    using Autodesk.Revit.DB;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Family symbol validation
    /// </summary>
    public static class HipValleyTypeValidation {
        /// <summary>
        /// A null symbol leaves commonTypeInfo untouched, so values stored earlier remain.
        /// </summary>
        private static void SetType(SerializedType commonTypeInfo, FamilySymbol foundFs, bool foundInCurrentProject = true) {
            if (foundFs != null) {
                commonTypeInfo.TypeUID = foundFs.UniqueId;
                commonTypeInfo.FoundInCurrentProject = foundInCurrentProject;
            }
        }

        private static FamilySymbol FindAndSetTypee(SerializedType commonTypeInfo, List<FamilySymbol> types) {
            FamilySymbol foundFs = null;
            try {
                if (types != null && types.Any()) {
                    // The exact match needs both family name and type name to be equal; a hit is
                    // recorded with FoundInCurrentProject true.
                    foundFs = types.FirstOrDefault(x => x.Family.Name == commonTypeInfo.TypeFamilyName && x.Name == commonTypeInfo.TypeName);
                    SetType(commonTypeInfo, foundFs);
                }
            } catch { }

            return foundFs;
        }

        /// <summary>
        /// Find and set type
        /// </summary>
        public static FamilySymbol FindAndSetType(SerializedType commonTypeInfo, List<FamilySymbol> types) {
            FamilySymbol foundFs = null;
            try {
                // A null or empty list returns null and changes nothing.
                if (types != null) {
                    foundFs = FindAndSetTypee(commonTypeInfo, types);
                    if (foundFs == null) {
                        // The fallback takes the first symbol of the same family whatever its type
                        // name, and records FoundInCurrentProject as false.
                        foundFs = types.FirstOrDefault(x => x.Family.Name == commonTypeInfo.TypeFamilyName);
                        SetType(commonTypeInfo, foundFs, false);
                    }
                }
            } catch { }

            return foundFs;
        }
    }
}
