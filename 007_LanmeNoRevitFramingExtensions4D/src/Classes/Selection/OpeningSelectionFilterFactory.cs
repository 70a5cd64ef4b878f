/*
 * The filter that lets the user pick only openings of one kind in framed hosts: windows (the
 * Windows category), doors (the Doors category) or system openings (any other opening), the kinds
 * the opening configurations are kept for (as DefaultFrameInfo tells them apart by category).
 * Written from its caller (OpeningConfigurationApplyManager).
 */
using LanmeNo.Utilities.Extensions;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using static LanmeNo.ElementUtils.SelectionFilter;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Selection;

public static class OpeningSelectionFilterFactory
{
    public static ISelectionFilter GetSelectionFilter(WallOpeningType openingType)
    {
        var openingFilter = new OpeningSelectionFilter(true);
        return new PredicateSelectionFilter(x => openingFilter.AllowElement(x) && IsOfType(x, openingType),
            (_, _) => false);
    }

    private static bool IsOfType(Element element, WallOpeningType openingType)
    {
        long categoryId = element.Category?.Id.IntOrLong() ?? 0;
        bool isWindow = categoryId == (long)BuiltInCategory.OST_Windows;
        bool isDoor = categoryId == (long)BuiltInCategory.OST_Doors;
        return openingType switch
        {
            WallOpeningType.Window => isWindow,
            WallOpeningType.Door => isDoor,
            WallOpeningType.SystemOpening => !isWindow && !isDoor,
            _ => true
        };
    }
}
