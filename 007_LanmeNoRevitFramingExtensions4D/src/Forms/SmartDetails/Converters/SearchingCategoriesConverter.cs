/*
 * The categories a rule can attach its details to (the near elements it searches): for an L/T
 * join the category joined, otherwise the host categories of the tool together with the fixture,
 * conduit fitting and structural connection categories that can be searched.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Converters
{
    public static class SearchingCategoriesConverter
    {
        private static readonly BuiltInCategory[] SearchingCategories =
        {
            BuiltInCategory.OST_ElectricalFixtures,
            BuiltInCategory.OST_LightingFixtures,
            BuiltInCategory.OST_PlumbingFixtures,
            BuiltInCategory.OST_ConduitFitting,
            BuiltInCategory.OST_StructuralConnections
        };

        public static List<BuiltInCategory> HackRefactor(ConnectionType connectionType, ConnectionDirection connectionDirection, BuiltInCategory bicOfConfiguration)
        {
            switch (connectionType)
            {
                case ConnectionType.WallJoins:
                    return new List<BuiltInCategory> { BuiltInCategory.OST_Walls };
                case ConnectionType.PartJoins:
                    return new List<BuiltInCategory> { BuiltInCategory.OST_Parts };
                case ConnectionType.StrFramingJoins:
                case ConnectionType.StrColumnToStrFramingJoins:
                    return new List<BuiltInCategory> { BuiltInCategory.OST_StructuralFraming };
            }

            return SmartDetailSupportedCategories.GetSmartDetailBasedToolSupportedHostCategories()
                .Concat(SearchingCategories.Where(SmartDetailSupportedCategories.IsAvailableSearchingCategory))
                .Distinct()
                .ToList();
        }
    }
}
