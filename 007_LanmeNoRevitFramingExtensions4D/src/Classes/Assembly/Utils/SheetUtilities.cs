/*
 * Sheet helpers that list the views and schedule instances placed on a sheet, find the viewport
 * showing a given view, and read a sheet's title block. They also move a placed element so that
 * its bounding box center lands on a target point. Position correction works in the sheet's
 * coordinates: the view overload resolves its viewport with GetViewport and hands it to the
 * element overload. Lookups that hit an exception return null or an empty list instead of
 * throwing.
 */
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Utils;

public static class SheetUtilities
{
    public static List<View> GetViewsOnSheet(ViewSheet sheet)
    {
        var viewType = ViewType.Undefined;
        var viewTypesToSkip = new List<ViewType>();
        var viewsOnSheet = sheet.GetViewsOnSheet(viewType, viewTypesToSkip);
        return viewsOnSheet;
    }
    /// <summary>
    /// Matches a viewport by comparing the view's sheet-name parameter with the viewport's, and the
    /// viewport's view-name parameter with the view's name. Returns null when either argument is
    /// null or when nothing matches.
    /// </summary>
    public static Viewport GetViewport(this View view, ViewSheet sheet)
    {
        if (view != null && sheet != null)
        {
            var sName = view.GetParameter(BuiltInParameter.VIEWPORT_SHEET_NAME)?.AsString();
            foreach (var viewportId in sheet.GetAllViewports())
            {
                var viewport = sheet.Document.GetElement(viewportId) as Viewport;
                var pVvName = viewport.GetParameter(BuiltInParameter.VIEW_NAME);
                var pSN = viewport.GetParameter(BuiltInParameter.VIEWPORT_SHEET_NAME);
                if (sName == pSN.AsString() && pVvName.AsString() == view.Name)
                {
                    return viewport;
                }
            }
        }

        return null;
    }

    public static void CorrectPosition(UV desiredLocation, View placedView, ViewSheet sheet)
    {
        var placedElement = GetViewport(placedView, sheet);
        CorrectPosition(desiredLocation, placedElement, sheet);
    }

    /// <summary>
    /// Moves only in the sheet plane: the offset is the target minus the current box center, with
    /// zero Z. For a box from (2,4) to (10,8) the center is (6,6), so a target of (10,10) moves the
    /// element by (4,4,0).
    /// </summary>
    public static void CorrectPosition(UV desiredLocation, Element placedElement, View view)
    {
        var placedBoxCenter = GetCenterPoint(placedElement.get_BoundingBox(view));
        placedElement.Location.Move(
            new XYZ(desiredLocation.U - placedBoxCenter.U, desiredLocation.V - placedBoxCenter.V, 0));
    }


    /// <summary>
    /// Midpoint of the box in X and Y; Z is ignored.
    /// </summary>
    public static UV GetCenterPoint(BoundingBoxXYZ box)
    {
        return new((box.Max.X - box.Min.X) / 2 + box.Min.X,
            (box.Max.Y - box.Min.Y) / 2 + box.Min.Y);
    }

    /// <summary>
    /// Scans every ScheduleSheetInstance in the document and keeps those whose owner view is this
    /// sheet. A null sheet gives an empty list, and an exception returns whatever was gathered up
    /// to that point.
    /// </summary>
    public static List<ScheduleSheetInstance> GetScheduleViewsOnSheet(this ViewSheet viewSheet)
    {
        var scheduleSheetInstancesList = new List<ScheduleSheetInstance>();
        try
        {
            if (viewSheet != null)
            {
                var instanceList =
                    viewSheet.Document.GetElementsOfClass(typeof(ScheduleSheetInstance));
                if (instanceList is { Count: > 0 })
                {
                    var scheduleList = instanceList.Cast<ScheduleSheetInstance>().ToList();
                    if (scheduleList is { Count: > 0 })
                        foreach (var scheduleInstance in scheduleList)
                            if (scheduleInstance != null && scheduleInstance.OwnerViewId != null &&
                                scheduleInstance.OwnerViewId != ElementId.InvalidElementId &&
                                scheduleInstance.OwnerViewId == viewSheet.Id)
                                scheduleSheetInstancesList.Add(scheduleInstance);
                }
            }
        }
        catch
        {
        }

        return scheduleSheetInstancesList;
    }

    /// <summary>
    /// Builds the box from the viewport's box outline. When the element is not a Viewport, the cast
    /// yields null and the call throws, so the catch falls back to the element's bounding box in
    /// the given view.
    /// </summary>
    internal static BoundingBoxXYZ GetBoundingBoxWithoutLabel(Element viewPort, View? view = null)
    {
        try
        {
            if (viewPort != null)
            {
                var viewportInstance = viewPort as Viewport;
                var bbO = viewportInstance.GetBoxOutline();
                var bb = new BoundingBoxXYZ()
                {
                    Min = bbO.MinimumPoint,
                    Max = bbO.MaximumPoint
                };
                return bb;

            }
        }
        catch
        {
           
        }
        return viewPort.get_BoundingBox(view);
    }
    
    public static FamilySymbol GetTitleBlockSymbol(ViewSheet sheet)
    {
        return GetTitleBlockInstance(sheet)?.Symbol;
    }

    /// <summary>
    /// Takes the first title block that depends on the sheet, so only one is returned when a sheet
    /// holds several. Returns null when there is none or on an exception.
    /// </summary>
    public static FamilyInstance GetTitleBlockInstance(this ViewSheet sheet)
    {
        try
        {
            var id = sheet.GetDependentElements(new ElementCategoryFilter(BuiltInCategory.OST_TitleBlocks))
                .FirstOrDefault();
            if (id != null) return sheet.Document.GetElement(id) as FamilyInstance;
        }
        catch
        {
        }

        return null;
    }
}
