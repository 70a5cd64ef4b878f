/*
 * Places a family instance for one room, either beside a wall or on a ceiling, each time inside
 * its own sub-transaction. The line overloads project given points onto a boundary line and shift
 * them off the wall by the offset along the wall's orientation. They keep whichever side's test
 * point falls in the given room, then create a line-based instance at the requested elevation. The
 * ceiling overloads search upward from a point for ceilings, settle on one and host the new
 * instance on it. CheckIfInBoundery ends every overload except the point-only ceiling one: it
 * keeps the instance only if its bounding-box corners pass a bound check against the line,
 * otherwise it rolls back and hands back null.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using LanmeNo.Geometry;
using LanmeNo.ElementUtils;
using LanmeNo.Utilities.Extensions;
using System.Collections.Generic;
using System.Linq;
using CreateElementUtils = LanmeNo.ElementUtils.CreateElementUtils;

namespace LanmeNo.Revit.Extentions.VB;

public partial class ElementInserRules : LanmeNo.Revit.Extentions.InsertElements.InsertElements.ElementInserRules
{
    /// <summary>
    /// Draws a line-based instance along the wall-offset copy of the span from startPoint to
    /// endPoint. oFamilyInstance comes back committed, or null after a rollback. It is left as
    /// passed when a projection fails, neither side lies in room, or the sub-transaction does not
    /// start.
    /// </summary>
    private void InsetElementLine(
        UIApplication uiApp,
        FamilySymbol oFamilySymbol,
        XYZ startPoint,
        XYZ endPoint,
        FamilyInstance relatedFamilyInstance,
        Wall wall,
        SpatialElement room,
        Line line,
        double offset,
        double elevation,
        ref FamilyInstance oFamilyInstance)
    {
        // Both ends are projected onto line. The non-short-circuit & tests both results, and a
        // null from either stops the method.
        XYZ p1 = ProjectionUtils.GetPointProjected(line, startPoint);
        XYZ p2 = ProjectionUtils.GetPointProjected(line, endPoint);
        if (p1 != null & p2 != null)
        {
            SpatialElement relatedSpatialElement = null;
            // The wall's orientation gives the side tried first. For example, orientation (0,1,0),
            // offset 0.5 and p1 (10,0,0) test (10,0.5,0); if that point is not in room, the
            // opposite side (10,-0.5,0) is tried.
            XYZ v = wall.Orientation.Normalize();
            XYZ centrePointOnOffsetsLine = p1 + v * offset;
            XYZ pA1 = p2 + v * offset;
            Phase phase = PhaseUtils.GetPhase(relatedFamilyInstance);
            // Only the start-side point is tested; the end point is not checked. Rooms are
            // compared by UniqueId, so a different room, or no room at the point, counts as a
            // miss.
            var space = SpatialElementUtils.GetSpatialElementAtPoint(uiApp.ActiveUIDocument.Document, phase, centrePointOnOffsetsLine, false);
            if (space != null && space.UniqueId == room.UniqueId)
                relatedSpatialElement = space;
            else
            {
                // Second try on the opposite side; if it also misses, relatedSpatialElement stays
                // null and nothing is created.
                v = wall.Orientation.Normalize() * -1d;
                centrePointOnOffsetsLine = p1 + v * offset;
                pA1 = p2 + v * offset;
                space = SpatialElementUtils.GetSpatialElementAtPoint(uiApp.ActiveUIDocument.Document, phase, centrePointOnOffsetsLine, false);
                if (space != null && space.UniqueId == room.UniqueId)
                    relatedSpatialElement = space;
            }
            if (relatedSpatialElement != null)
            {
                // The sub-transaction is opened before creation so that CheckIfInBoundery can undo
                // the instance; it is ended there by commit or rollback.
                SubTransaction subTransaction = new(uiApp.ActiveUIDocument.Document);
                if (subTransaction.Start() == TransactionStatus.Started)
                {
                    Line newLine = LineUtils.NewLineBound(centrePointOnOffsetsLine, pA1);
                    // The level is taken from the room found, not from the wall or the related
                    // instance.
                    oFamilyInstance = CreateElementUtils.CreateFamilyInstanceUtils.NewFamilyInstance(uiApp.ActiveUIDocument.Document, newLine, oFamilySymbol, relatedSpatialElement.Level, StructuralType.NonStructural);
                    try
                    {
                        // Regeneration failures are swallowed so the elevation can still be set.
                        // The regeneration after setting it lets the bounding box reflect the new
                        // elevation before the bound check.
                        uiApp.ActiveUIDocument.Document.Regenerate();
                    }
                    catch
                    {
                    }

                    ParameterUtilsAc.SetParameterValue(oFamilyInstance, BuiltInParameter.INSTANCE_ELEVATION_PARAM, elevation);
                    try
                    {
                        uiApp.ActiveUIDocument.Document.Regenerate();
                    }
                    catch
                    {
                    }

                    CheckIfInBoundery(uiApp, ref subTransaction, ref oFamilyInstance, line);
                }
            }
        }
    }

    /// <summary>
    /// Works like the span overload, except that the room test uses the projection of
    /// insertionPoint, while the created line runs between the projections of startPoint and
    /// endPoint. The level here comes from LevelUtils.Level of the room, and all three projections
    /// must be non-null.
    /// </summary>
    private void InsetElementLine(
        UIApplication uiApp,
        FamilySymbol oFamilySymbol,
        XYZ insertionPoint,
        XYZ startPoint,
        XYZ endPoint,
        FamilyInstance relatedFamilyInstance,
        Wall wall,
        SpatialElement room,
        Line lineBoundery,
        double offset,
        double elevation,
        ref FamilyInstance oFamilyInstance)
    {
        XYZ pointOnLine = ProjectionUtils.GetPointProjected(lineBoundery, insertionPoint);
        XYZ p1 = ProjectionUtils.GetPointProjected(lineBoundery, startPoint);
        XYZ p2 = ProjectionUtils.GetPointProjected(lineBoundery, endPoint);
        if (pointOnLine != null && p1 != null && p2 != null)
        {
            SpatialElement relatedSpatialElement = null;
            XYZ v = wall.Orientation.Normalize();
            XYZ centrePointOnOffsetsLine = pointOnLine + v * offset;
            XYZ pA1 = p1 + v * offset;
            XYZ pA2 = p2 + v * offset;
            Phase phase = PhaseUtils.GetPhase(relatedFamilyInstance);
            // The room lookup here uses room.Document, while the instance is created in the active
            // document.
            var space = SpatialElementUtils.GetSpatialElementAtPoint(room.Document, phase, centrePointOnOffsetsLine, false);
            if (space != null && space.UniqueId == room.UniqueId)
                relatedSpatialElement = space;
            else
            {
                v = wall.Orientation.Normalize() * -1d;
                centrePointOnOffsetsLine = pointOnLine + v * offset;
                pA1 = p1 + v * offset;
                pA2 = p2 + v * offset;
                space = SpatialElementUtils.GetSpatialElementAtPoint(room.Document, phase, centrePointOnOffsetsLine, false);
                if (space != null && space.UniqueId == room.UniqueId)
                    relatedSpatialElement = space;
            }
            if (relatedSpatialElement != null)
            {
                // The line is built before the sub-transaction starts. Creation, elevation and the
                // bound check against lineBoundery then follow the same order as in the other
                // overload.
                Line newLine = LineUtils.NewLineBound(pA1, pA2);
                SubTransaction subTransaction = new(uiApp.ActiveUIDocument.Document);
                if (subTransaction.Start() == TransactionStatus.Started)
                {
                    oFamilyInstance = CreateElementUtils.CreateFamilyInstanceUtils.NewFamilyInstance(uiApp.ActiveUIDocument.Document, newLine, oFamilySymbol, LevelUtils.Level(relatedSpatialElement), StructuralType.NonStructural);
                    try
                    {
                        uiApp.ActiveUIDocument.Document.Regenerate();
                    }
                    catch
                    {
                    }

                    ParameterUtilsAc.SetParameterValue(oFamilyInstance, BuiltInParameter.INSTANCE_ELEVATION_PARAM, elevation);
                    try
                    {
                        uiApp.ActiveUIDocument.Document.Regenerate();
                    }
                    catch
                    {
                    }

                    CheckIfInBoundery(uiApp, ref subTransaction, ref oFamilyInstance, lineBoundery);
                }
            }
        }
    }



    /// <summary>
    /// Hosts an instance on a single ceiling above a point beside the wall, inside room. The side
    /// is chosen as in the line overloads, and the ceiling is then found by a vertical bounding-box
    /// search from that point.
    /// </summary>
    private void InsetElementCeiling(
        UIApplication uiApp,
        FamilySymbol oFamilySymbol,
        XYZ insertionPoint,
        FamilyInstance relatedFamilyInstance,
        Wall wall,
        SpatialElement room,
        Line line,
        double offset,
        double elevation,
        ref FamilyInstance oFamilyInstance)
    {
        XYZ pointOnLine = ProjectionUtils.GetPointProjected(line, insertionPoint);
        if (pointOnLine != null)
        {
            SpatialElement relatedSpatialElement = null;
            XYZ v = wall.Orientation.Normalize();
            XYZ centrePointOnOffsetsLine = pointOnLine + v * offset;
            Phase phase = PhaseUtils.GetPhase(relatedFamilyInstance);
            var space = SpatialElementUtils.GetSpatialElementAtPoint(uiApp.ActiveUIDocument.Document, phase, centrePointOnOffsetsLine, false);
            if (space != null && space.UniqueId == room.UniqueId)
                relatedSpatialElement = space;
            else
            {
                v = wall.Orientation.Normalize() * -1d;
                centrePointOnOffsetsLine = pointOnLine + v * offset;
                space = SpatialElementUtils.GetSpatialElementAtPoint(uiApp.ActiveUIDocument.Document, phase, centrePointOnOffsetsLine, false);
                if (space != null && space.UniqueId == room.UniqueId)
                    relatedSpatialElement = space;
            }
            if (relatedSpatialElement != null)
            {
                // The room's location point must exist; it is later passed to the face search as
                // the reference point.
                XYZ pointOnCeilingLevel = LocationUtils.GetLocationPointPoint(relatedSpatialElement);
                if (pointOnCeilingLevel != null)
                {
                    XYZ p1 = new(
                        centrePointOnOffsetsLine.X,
                        centrePointOnOffsetsLine.Y,
                        centrePointOnOffsetsLine.Z);
                    // The search box is a vertical segment from the offset point up to the room's
                    // unbounded height plus 2 feet. A point at z 0 with an unbounded height of 9
                    // gives a box up to z 11, so ceilings slightly above the room height still
                    // qualify.
                    double unBoundedHeight = SpatialElementUtils.GetUnboundedHeight(relatedSpatialElement);
                    XYZ p2 = new(
                        centrePointOnOffsetsLine.X,
                        centrePointOnOffsetsLine.Y,
                        centrePointOnOffsetsLine.Z + unBoundedHeight + 2d);
                    var outlineSelected = new Outline(p1, p2);
                    var filter = new BoundingBoxIntersectsFilter(outlineSelected);
                    // Collects every element whose bounding box meets that box and keeps only
                    // ceilings (CeilingAndFloor in the Ceilings category). An exception on any
                    // element ends the scan, keeping the ceilings found before it.
                    var collectedElements = new FilteredElementCollector(room.Document).WherePasses(filter).ToElements();
                    List<CeilingAndFloor> allCollidingCeilings = new();
                    try
                    {
                        foreach (Element item in collectedElements)
                        {
                            if (item is CeilingAndFloor && item.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_Ceilings)
                                allCollidingCeilings.Add((CeilingAndFloor)item);
                        }
                    }
                    catch
                    {
                    }

                    // A single hit is taken as is. For zero or several hits, a ceiling is chosen
                    // only if exactly one candidate has at least one OperatingAbove relationship;
                    // otherwise nearestCeiling stays null and nothing is placed.
                    CeilingAndFloor nearestCeiling = null;
                    if (allCollidingCeilings.Count == 1)
                        nearestCeiling = allCollidingCeilings[0];
                    else
                    {
                        try
                        {
                            Line newLine = LineUtils.NewLineBound(p1, p2);
                            var listCutCeilingsWithIntersections = allCollidingCeilings.Select(c => new { item = c, cutCeilings = c.GetRelationships<CeilingAndFloor>(RelationshipTypes.OperatingAbove) }).Where(c => c.cutCeilings.Count > 0).Select(c => new { item = c.item, cutCeilings = c.cutCeilings });
                            if (listCutCeilingsWithIntersections.Count() == 1)
                                nearestCeiling = listCutCeilingsWithIntersections.FirstOrDefault().item;
                        }
                        catch
                        {
                        }
                    }
                    if (nearestCeiling != null)
                    {
                        // Moves the insertion point, by ref, onto the ceiling face nearest the
                        // room's location point, looking along +Z, so the instance lands on the
                        // ceiling rather than at the offset point's height.
                        FaceUtils.GetFaceNearest2Point(nearestCeiling, ref centrePointOnOffsetsLine, pointOnCeilingLevel, new XYZ(0, 0, 1));
                        SubTransaction subTransaction = new(uiApp.ActiveUIDocument.Document);
                        if (subTransaction.Start() == TransactionStatus.Started)
                        {
                            // Created hosted on the ceiling at the ceiling's level. The elevation
                            // is then set and the result is bound-checked against line, as in the
                            // wall overloads.
                            oFamilyInstance = CreateElementUtils.CreateFamilyInstanceUtils.NewFamilyInstance(
                    uiApp.ActiveUIDocument.Document,
                    centrePointOnOffsetsLine,
                    oFamilySymbol,
                    nearestCeiling,
                    LevelUtils.Level(nearestCeiling),
                    StructuralType.NonStructural);
                            try
                            {
                                uiApp.ActiveUIDocument.Document.Regenerate();
                            }
                            catch
                            {
                            }

                            ParameterUtilsAc.SetParameterValue(oFamilyInstance, BuiltInParameter.INSTANCE_ELEVATION_PARAM, elevation);
                            try
                            {
                                uiApp.ActiveUIDocument.Document.Regenerate();
                            }
                            catch
                            {
                            }

                            CheckIfInBoundery(uiApp, ref subTransaction, ref oFamilyInstance, line);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Places an instance on the ceiling over a given point, with no wall or offset step. The room
    /// is looked up directly at the point, and the instance goes where a vertical line from that
    /// point meets a horizontal face of the ceiling.
    /// </summary>
    private void InsetElementCeiling(
        UIApplication uiApp,
        FamilySymbol oFamilySymbol,
        XYZ pointOnLine,
        ref FamilyInstance oFamilyInstance)
    {
        SpatialElement relatedSpatialElement = null;
        XYZ centrePointOnOffsetsLine = pointOnLine;
        // The room is found from the point alone, with a final argument of 2, unlike the
        // phase-based lookups in the other overloads.
        relatedSpatialElement = SpatialElementUtils.GetSpatialElementAtPoint(uiApp.ActiveUIDocument.Document, centrePointOnOffsetsLine, false, 2d);
        // A room with a location point is required; otherwise nothing is created.
        if (relatedSpatialElement != null && LocationUtils.GetLocationPointPoint(relatedSpatialElement) != null)
        {
            XYZ p1 = new(
                centrePointOnOffsetsLine.X,
                centrePointOnOffsetsLine.Y,
                centrePointOnOffsetsLine.Z);
            double unBoundedHeight = SpatialElementUtils.GetUnboundedHeight(relatedSpatialElement);
            XYZ p2 = new(
                centrePointOnOffsetsLine.X,
                centrePointOnOffsetsLine.Y,
                centrePointOnOffsetsLine.Z + unBoundedHeight + 2d);
            var outlineSelected = new Outline(p1, p2);
            var filter = new BoundingBoxIntersectsFilter(outlineSelected);
            var collectedElements = new FilteredElementCollector(relatedSpatialElement.Document).WherePasses(filter).ToElements();
            List<CeilingAndFloor> allCollidingCeilings = new();
            try
            {
                foreach (Element item in collectedElements)
                {
                    if (item is CeilingAndFloor && item.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_Ceilings)
                        allCollidingCeilings.Add((CeilingAndFloor)item);
                }
            }
            catch
            {
            }

            // Ceiling selection follows the same rule as the overload above: a single hit, or the
            // only candidate with an OperatingAbove relationship.
            CeilingAndFloor nearestCeiling = null;
            if (allCollidingCeilings.Count == 1)
                nearestCeiling = allCollidingCeilings[0];
            else
            {
                try
                {
                    Line newLine = LineUtils.NewLineBound(p1, p2);
                    var listCutCeilingsWithIntersections = allCollidingCeilings.Select(c => new { item = c, cutCeilings = c.GetRelationships<CeilingAndFloor>(RelationshipTypes.OperatingAbove) }).Where(c => c.cutCeilings.Count > 0).Select(c => new { item = c.item, cutCeilings = c.cutCeilings });
                    if (listCutCeilingsWithIntersections.Count() == 1)
                        nearestCeiling = listCutCeilingsWithIntersections.FirstOrDefault().item;
                }
                catch
                {
                }
            }
            if (nearestCeiling != null)
            {
                SubTransaction subTransaction = new(uiApp.ActiveUIDocument.Document);
                try
                {
                    if (subTransaction.Start() == TransactionStatus.Started)
                    {
                        // The vertical line from the point up past the room height is intersected
                        // with the ceiling's geometry; GetSelectedFaceData then keeps a horizontal
                        // face and its intersection point.
                        Line lineIntersectCeiling = LineUtils.NewLineBound(p1, p2);
                        List<Face> faces = null;
                        List<XYZ> faceLocations = null;
                        Transform transform = null;
                        var intersections = lineIntersectCeiling.FindIntersectionsMethodEPP(nearestCeiling, out faces, out transform, null);
                        Face selectedFace = null;
                        XYZ selectedIntersectionXyz = null;
                        GetSelectedFaceData(
                            elementIntersections: intersections,
                            isLinear: false,
                            faceGeometrySearchType: ElementGeometryType.Horizontal,
                            faces: out faces,
                            faceLocations: out faceLocations,
                            selectedFace: out selectedFace,
                            selectedIntersection: out selectedIntersectionXyz);
                        // With no horizontal face hit there is nowhere to place the element, so
                        // the sub-transaction is rolled back and oFamilyInstance keeps its
                        // incoming value.
                        if (selectedFace == null || selectedIntersectionXyz == null)
                        {
                            subTransaction.RollBack();
                            return;
                        }
                        // Face-hosted families go through InsetElementFace with the face and
                        // intersection point. Other families are created hosted on the ceiling, at
                        // the intersection point and at the ceiling's level.
                        if (HostUtils.GetFamilyHostingBehavior(oFamilySymbol) == FamilyHostingBehavior.Face)
                        {
                            XYZ insertPoint = new(0, 0, 0);
                            oFamilyInstance = InsetElementFace(uiApp, selectedIntersectionXyz, insertPoint, selectedFace, oFamilySymbol);
                        }
                        else
                        {
                            oFamilyInstance = CreateElementUtils.CreateFamilyInstanceUtils.NewFamilyInstance(
                     uiApp.ActiveUIDocument.Document,
                     selectedIntersectionXyz,
                     oFamilySymbol,
                     nearestCeiling,
                     LevelUtils.Level(nearestCeiling),
                     StructuralType.NonStructural);
                        }

                        try
                        {
                            uiApp.ActiveUIDocument.Document.Regenerate();
                        }
                        catch
                        {
                        }

                        try
                        {
                            uiApp.ActiveUIDocument.Document.Regenerate();
                        }
                        catch
                        {
                        }
                    }

                    // Unlike the other overloads, this one commits directly, with no
                    // CheckIfInBoundery check and no elevation set. Any exception in the block
                    // rolls the sub-transaction back.
                    subTransaction.Commit();
                }
                catch
                {
                    subTransaction.RollBack();
                }
            }
        }
    }

    /// <summary>
    /// Keeps or undoes a just-created instance. A null transaction does nothing, and a null
    /// instance is rolled back. An instance with no bounding box, or whose minimum or maximum
    /// corner fails PointUtils.IsPointInBoundLimits against line, is rolled back and
    /// oFamilyInstance set to null, so callers see no element. Otherwise the transaction is
    /// committed and the document regenerated.
    /// </summary>
    private void CheckIfInBoundery(UIApplication uiApp, ref SubTransaction transaction, ref FamilyInstance oFamilyInstance, Line line)
    {
        if (transaction != null)
        {
            if (oFamilyInstance == null)
                transaction.RollBack();
            else
            {
                // Passing null asks for the model bounding box rather than a view's, so the check
                // covers the instance's 3D extent.
                var boundingBox = oFamilyInstance.get_BoundingBox(null);
                if (boundingBox == null)
                {
                    transaction.RollBack();
                    oFamilyInstance = null;
                }
                else if (!PointUtils.IsPointInBoundLimits(boundingBox.Min, line) | !PointUtils.IsPointInBoundLimits(boundingBox.Max, line))
                {
                    transaction.RollBack();
                    oFamilyInstance = null;
                }
                else
                {
                    // Committing makes the instance part of the enclosing transaction; errors from
                    // the regeneration afterwards are ignored.
                    transaction.Commit();
                    try
                    {
                        uiApp.ActiveUIDocument.Document.Regenerate();
                    }
                    catch
                    {
                    }
                }
            }
        }
    }
}
