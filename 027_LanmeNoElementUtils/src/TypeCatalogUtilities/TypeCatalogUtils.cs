/*
 * The type and units parts of a type catalog column header ("Width##LENGTH##MILLIMETERS"): a length,
 * area, volume or angle parameter is named by its kind, any other by OTHER; the units are the name
 * of the parameter's display unit in capitals, words joined by underscores (squareMeters is
 * SQUARE_METERS).
 */
using System.Text.RegularExpressions;
using Autodesk.Revit.DB;

namespace LanmeNo.ElementUtils.TypeCatalogUtilities
{
    public static class TypeCatalogUtils
    {
        private static readonly string[] MeasuredKinds = { "LENGTH", "AREA", "VOLUME", "ANGLE" };

        public static string ParameterTypeDescription(Definition definition)
        {
            string kind = CatalogName(definition?.GetDataType());
            return MeasuredKinds.Contains(kind) ? kind : "OTHER";
        }

        public static string ParameterUnitsDescription(FamilyParameter familyParameter) => CatalogName(familyParameter?.GetUnitTypeId());

        // "autodesk.unit.unit:squareMeters-1.0.1" gives SQUARE_METERS.
        private static string CatalogName(ForgeTypeId typeId)
        {
            string id = typeId?.TypeId ?? string.Empty;
            string name = id.Substring(id.IndexOf(':') + 1);
            int dash = name.IndexOf('-');
            if (dash >= 0)
                name = name.Substring(0, dash);
            return Regex.Replace(name, "(?<=[a-z0-9])(?=[A-Z])", "_").ToUpperInvariant();
        }
    }
}
