/*
 * Moves family instances onto the cells of a 2D grid of points, groups instance locations into
 * lines along a given direction, lets the user pick an allowed generic model type from a browser
 * dialog, and counts filled grid cells. MoveXYElementsToPoints and GetValidCoordinatesCount both
 * treat a null cell as a hole in the grid. GroupByCoords reads points through
 * GetLocationPointsFromSubcomponents and removes them with RemoveFromList until none are left.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Geometry;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.Revit.Extentions.Forms;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.Extentions.InsertElements.Sprinklers;

namespace LanmeNo.Revit.Extentions.InsertElements.VirtualGrid;

public static class PlacementGridUtilities
{
    /// <summary>
    /// Items carry 1-based XIndex and YIndex, so item (2,3) on a 2x3 grid goes to coords[1,2].
    /// Items whose index lies beyond the grid, or whose cell is null, are collected and placed in a
    /// second pass on the unused cells. Any leftover item with no free cell keeps its current
    /// location.
    /// </summary>
    public static void MoveXYElementsToPoints(this List<InsertedElement> groupElements, XYZ[,] coords)
    {
        List<InsertedElement> groupElementsOutOfIndex = new();
        // This is a working copy of the grid. Each cell is nulled when it is taken, so the second
        // pass only hands out points that were not already assigned by index.
        XYZ[,] testXyzArray = coords.Clone() as XYZ[,];
        try
        {
            int xIndexLength = coords.GetLength(0);
            int yIndexLength = coords.GetLength(1);

            foreach (InsertedElement item in groupElements)
            {
                if (item.XIndex <= xIndexLength && item.YIndex <= yIndexLength)
                {
                    if (coords[(item.XIndex) - 1, (item.YIndex) - 1] != null)
                    {
                        (((Element)item.Fi).Location as LocationPoint).Point = coords[(item.XIndex) - 1, (item.YIndex) - 1];
                        testXyzArray[(item.XIndex) - 1, (item.YIndex) - 1] = null;
                    }
                    else
                    {
                        groupElementsOutOfIndex.Add(item);
                    }
                }
                else
                {
                    groupElementsOutOfIndex.Add(item);
                }
            }

            if (groupElementsOutOfIndex.Count > 0)
            {
                foreach (InsertedElement item in groupElementsOutOfIndex)
                {
                    XYZ itemPoint = null;
                    bool pointFound = false;

                    // Scans x then y, takes the first free cell and breaks out of both loops. For
                    // example, on a 2x2 grid with [0,0] and [0,1] taken, the next leftover item
                    // gets [1,0].
                    for (int x = 0; x < testXyzArray.GetLength(0); x++)
                    {
                        for (int y = 0; y < testXyzArray.GetLength(1); y++)
                        {
                            if (testXyzArray[x, y] != null)
                            {
                                itemPoint = testXyzArray[x, y];
                                testXyzArray[x, y] = null;
                                pointFound = true;
                                break;
                            }
                        }

                        if (pointFound)
                        {
                            break;
                        }
                    }
                    if (itemPoint != null)
                    {
                        (((Element)item.Fi).Location as LocationPoint).Point = itemPoint;
                    }
                }
            }
        }
        catch { }
    }

    /// <summary>
    /// Returns one list per line of points, and each list is sorted by distance from origin.
    /// Starting from the point nearest origin, it gathers the points whose vector to that seed
    /// matches orientation or its reverse. It adds the seed, removes them all from the pool, then
    /// reseeds with the nearest remaining point. Empty input gives an empty result.
    /// </summary>
    public static List<List<XYZ>> GroupByCoords(this List<FamilyInstance> subComponents, XYZ origin, XYZ orientation)
    {
        List<List<XYZ>> pseudoLines = new List<List<XYZ>>();
        List<XYZ> points = GetLocationPointsFromSubcomponents(subComponents);
        XYZ testPoint = null;
        IEnumerable<XYZ> firstSorted = points.Select(point => new { point, distance = origin.DistanceTo(point) })
                                            .OrderBy(a => a.distance)
                                            .Select(a => a.point);
        if (firstSorted.Count() > 0)
            testPoint = firstSorted.First();

        while (points.Count > 0)
        {
            if (testPoint != null)
            {
                var filtered = points.Select(point => new { point, vector = VectorUtils.GetVector(point, testPoint) })
                                .Where(a => a.vector.IsAlmostEqualTo(orientation) || a.vector.IsAlmostEqualTo(orientation.Negate()))
                                .Select(a => a.point)
                                .ToList();

                // The seed is added here so every line contains it, whether or not the filter
                // above picked it up.
                filtered.Add(testPoint);

                filtered = filtered.Select(point => new { point, distance = origin.DistanceTo(point) })
                                .OrderBy(a => a.distance)
                                .Select(a => a.point)
                                .ToList();
                // Removal uses tolerance equality, so near-duplicate points go out with the line.
                // The seed always matches itself, so the pool shrinks on every pass and the loop
                // ends.
                RemoveFromList(ref points, filtered);

                pseudoLines.Add(filtered);
            }

            if (points.Count > 0)
            {
                firstSorted = points.Select(point => new { point, distance = origin.DistanceTo(point) })
                                                .OrderBy(a => a.distance)
                                                .Select(a => a.point);
                if (firstSorted.Count() > 0)
                    testPoint = firstSorted.First();
            }
        }
        return pseudoLines;
    }
    /// <summary>
    /// Null instances, and any whose location lookup throws, are skipped, so the result can be
    /// shorter than the input.
    /// </summary>
    private static List<XYZ> GetLocationPointsFromSubcomponents(List<FamilyInstance> subComponents)
    {
        List<XYZ> points = new List<XYZ>();

        foreach (var sprinklerFi in subComponents)
        {
            if (sprinklerFi != null)
            {
                try
                {
                    points.Add(LocationUtils.GetLocationPointPoint(sprinklerFi));
                }
                catch { }
            }
        }
        return points;
    }
    /// <summary>
    /// Removes every point within tolerance of any point in pointsToRemove, not just exact matches.
    /// </summary>
    public static void RemoveFromList(ref List<XYZ> points, List<XYZ> pointsToRemove)
    {
        foreach (var pToRemove in pointsToRemove)
        {
            points.RemoveAll(x => x.IsAlmostEqualTo(pToRemove));
        }
    }

    /// <summary>
    /// Offers only family types in the Generic Models category that pass
    /// SprinklerVirtualGridElementSelectionFilter. Returns the chosen type, or null when the dialog
    /// is cancelled, nothing is selected, or the selected element is not a FamilySymbol.
    /// </summary>
    public static FamilySymbol PromptToSelectThrowSymbol(UIApplication uiApp, string formCaption)
    {
        Document doc = uiApp.ActiveUIDocument.Document;
        HashSet<ElementId> allowedIds = new HashSet<ElementId>();
        IList<Element> elements = new FilteredElementCollector(doc)
                                    .OfCategory(BuiltInCategory.OST_GenericModel)
                                    .WhereElementIsElementType()
                                    .ToElements();
        SprinklerVirtualGridElementSelectionFilter filter = new SprinklerVirtualGridElementSelectionFilter();
        foreach (Element item in elements)
        {
            if (item is FamilySymbol)
            {
                FamilySymbol fs = (FamilySymbol)item;
                if (fs != null)
                {
                    if (filter.AllowElement(fs))
                    {
                        allowedIds.Add(fs.Id);
                    }
                }
            }
        }

        FamilySymbol ret = null;
        using CategoryBrowserForm cbForm = new CategoryBrowserForm(null);
        cbForm.ShowKeepOldDimensionsCheckBox(false);
        cbForm.buttonEditFamilySetVisible(false);
        cbForm.buttonCloseVisible(true);
        cbForm.buttonOkVisible(true);
        cbForm.InitializeForSpecifiedFamilies(uiApp, allowedIds, null);
        cbForm.Text = formCaption;
        if (cbForm.ShowDialog() == global::System.Windows.Forms.DialogResult.OK)
        {
            if (cbForm.SelectedElementId != null)
            {
                return CollectorUtils.GetElement(uiApp.ActiveUIDocument.Document, cbForm.SelectedElementId) as FamilySymbol;
            }
        }
        return ret;
    }

    /// <summary>
    /// Counts the non-null cells, so a 3x4 grid with two null cells gives 10.
    /// </summary>
    public static int GetValidCoordinatesCount(XYZ[,] coords)
    {
        int count = 0;
        for (int x = 0; x < coords.GetLength(0); x++)
        {
            for (int y = 0; y < coords.GetLength(1); y++)
            {
                if (coords[x, y] != null)
                {
                    count += 1;
                }
            }
        }
        return count;
    }
}
