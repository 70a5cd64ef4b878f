// Stands in for Revit's Autodesk.Revit.DB.LabelUtils. The stand-in has no label table: a category's label is its name, a parameter's the enum name.
namespace Autodesk.Revit.DB
{
    public static class LabelUtils
    {
        public static string GetLabelFor(BuiltInCategory category) =>
            System.Text.RegularExpressions.Regex.Replace(category.ToString().Replace("OST_", string.Empty), "(?<=[a-z])(?=[A-Z])", " ");

        public static string GetLabelFor(BuiltInParameter parameter) => parameter.ToString();

        /// <summary>The group's name, from its id (the stand-in has no label table).</summary>
        public static string GetLabelForGroup(ForgeTypeId groupTypeId)
        {
            string id = groupTypeId?.TypeId ?? string.Empty;
            int colon = id.LastIndexOf(':');
            int dash = id.LastIndexOf('-');
            return colon >= 0 && dash > colon ? id.Substring(colon + 1, dash - colon - 1) : id;
        }

        /// <summary>The spec's name, from its id (the stand-in has no label table).</summary>
        public static string GetLabelForSpec(ForgeTypeId specTypeId) => GetLabelForGroup(specTypeId);

        /// <summary>The unit's name, from its id (the stand-in has no label table).</summary>
        public static string GetLabelForUnit(ForgeTypeId unitTypeId) => GetLabelForGroup(unitTypeId);
    }
}
