/*
 * Resolves clashes between a stud's insertion line and a list of oriented boxes built from
 * elements, either by reporting the clash or by moving the stud line or a T connection out of the
 * way. The stud's family symbol supplies a face-side offset and a cut-side offset. For each box,
 * the centre line and two copies shifted by these offsets along the box's facing direction are
 * tested, so the stud's whole thickness is checked. The list-level resolver handles the first box
 * hit and dispatches on that box's resolve type: T boxes go to TMover, which moves the T segment
 * and its box, or to FullyIntersectedStudWithTMover, which moves the stud. Other boxes go to the
 * single-box resolver, which snaps the line against a side of the box. Both movers keep the
 * shorter of the two side moves that clears every other box, using IsIntersecting as the test.
 */
using LanmeNo.Geometry;
using LanmeNo.Revit.Extentions.Calculate.Intersections;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Collections.Generic;
using System.Linq;
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Bounding;

public class ElementsIntersectsResolver
{
    /// <summary>
    /// Goes through all <paramref name="openingBoxesFromElements"/> and tries to move around the given <paramref name="insertCurve"/>'s offseted lines if they are intersection any of the given <paramref name="openingBoxesFromElements"/>, removing what was intersected.
    /// </summary>
    /// <param name="rotate180FacingLeftToRight"> <c> NOTE: </c> If this is used for insertion when rotating, this needs to be calculated. Like used to be <c> BoundingResolver.CreateStudFromPointsAndExtrem </c> </param>
    /// <returns> True if not able to be fixed </returns>
    public static bool IsIntersectingAndCantFix(bool rotate180FacingLeftToRight, ref Line insertCurve, List<OrientedBoundingBoxFromElements> openingBoxesFromElements, FamilySymbol fs, out Transform moveTransform, bool includeIntersectionsOnEdge = false, bool addZ = true, bool ifMoveMakeSureMovedLineStaysInFrame = false)
    {
        // moveTransform stays null on every path that does not translate the stud line itself,
        // including the MoveConnection path, where the T segment is moved instead.
        moveTransform = null;
        try
        {
            // The face offset is applied along the facing direction and the cut offset against it,
            // so the three tested lines stand for the stud's centre and its two sides.
            BeamOpenClosedFaceUtils.GetFaseSideOffset(fs, out double faceOffset, out double cutOffset);

            // Every branch inside the clash test returns, so only the first box hit is handled and
            // later boxes are not checked. A caller that needs every clash resolved must call
            // again with the updated line.
            foreach (var box in openingBoxesFromElements)
            {
                // The facing direction is computed per box because each box carries its own width
                // direction.
                var facingDirection = GetFacingDirection(box, rotate180FacingLeftToRight);

                var boxFaceOffsetCurve = insertCurve.MoveLine(facingDirection * faceOffset);
                var boxCutOffsetCurve = insertCurve.MoveLine(facingDirection.Negate() * cutOffset);

                // A clash on any of the three lines counts. includeIntersectionsOnEdge decides
                // here whether touching a box edge is a clash.
                if (box.IsIntersecting(insertCurve, addZ, includeIntersectionsOnEdge) ||
                    box.IsIntersecting(boxFaceOffsetCurve, addZ, includeIntersectionsOnEdge) ||
                    (box.IsIntersecting(boxCutOffsetCurve, addZ, includeIntersectionsOnEdge)))
                {
                    // SPECIAL CASE
                    if (box.IsT())
                    {
                        // The stud stays where it is and the T connection is moved. The result is
                        // false even when TMover finds no free position, because Move reports
                        // nothing back.
                        if (box.IntersectionResolveType == ElementIntersectsBoundingBoxResolveType.MoveConnection)
                        {
                            var mover = new TMover();
                            mover.Move(box, openingBoxesFromElements, facingDirection, insertCurve, boxFaceOffsetCurve, boxCutOffsetCurve, rotate180FacingLeftToRight, fs, addZ, includeIntersectionsOnEdge);
                            return false;
                        }

                        if (box.IntersectionResolveType == ElementIntersectsBoundingBoxResolveType.Move)
                        {
                            var mover = new FullyIntersectedStudWithTMover();
                            // insertCurve is shifted through ref when a side is free. A null
                            // transform means neither side cleared the other boxes, which is
                            // reported as not fixable.
                            moveTransform = mover.Move(box, openingBoxesFromElements, facingDirection, ref insertCurve, faceOffset, cutOffset, rotate180FacingLeftToRight, fs, addZ, includeIntersectionsOnEdge);
                            return moveTransform is null;
                        }
                        else return IsIntersectingAndCantFix(box, ref insertCurve, faceOffset, cutOffset, rotate180FacingLeftToRight, out moveTransform, includeIntersectionsOnEdge, addZ, ifMoveMakeSureMovedLineStaysInFrame);
                    }
                    else return IsIntersectingAndCantFix(box, ref insertCurve, faceOffset, cutOffset, rotate180FacingLeftToRight, out moveTransform, includeIntersectionsOnEdge, addZ, ifMoveMakeSureMovedLineStaysInFrame);
                }
            }
        }
        catch
        {
            // Any exception, from the offset lookup or from the geometry calls, is treated as a
            // clash that cannot be fixed.
            return true;
        }

        // With an empty list, or with no box hit, the line is left untouched and no fix is needed.
        return false;
    }

    /// <summary>
    /// Runs the same three-line test as the resolver but never moves anything. It returns true on
    /// the first box hit, and also when anything throws, so a failure counts as a clash; both
    /// movers rely on this to reject candidate positions.
    /// </summary>
    public static bool IsIntersecting(Line insertCurve, List<OrientedBoundingBoxFromElements> openingBoxesFromElements, bool rotate180FacingLeftToRight, FamilySymbol fs, bool addZ, bool includeIntersectionsOnEdge)
    {
        try
        {
            BeamOpenClosedFaceUtils.GetFaseSideOffset(fs, out double faceOffset, out double cutOffset);

            foreach (var box in openingBoxesFromElements)
            {
                var facingDirection = GetFacingDirection(box, rotate180FacingLeftToRight);

                var boxFaceOffsetCurve = insertCurve.MoveLine(facingDirection * faceOffset);
                var boxCutOffsetCurve = insertCurve.MoveLine(facingDirection.Negate() * cutOffset);

                if (box.IsIntersecting(insertCurve, addZ, includeIntersectionsOnEdge) ||
                    box.IsIntersecting(boxFaceOffsetCurve, addZ, includeIntersectionsOnEdge) ||
                    box.IsIntersecting(boxCutOffsetCurve, addZ, includeIntersectionsOnEdge))
                {
                    return true;
                }
            }
        }
        catch
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Determine if a single <paramref name="insertCurve"/> is intersection a given <paramref name="intersectedBox"/> and moves the line around to remove the intersection completely.
    /// </summary>
    /// <param name="insertCurve">
    /// The <see cref="Line"/> to check for intersections.
    /// </param>
    /// <param name="rotate180FacingLeftToRight">
    /// <c> NOTE: </c> If this is used for insertion when rotating, this needs to be calculated. Like used to be <c> BoundingResolver.CreateStudFromPointsAndExtrem </c>
    /// </param>
    /// <returns>
    /// True if the line couldn't be fixed
    /// </returns>
    public static bool IsIntersectingAndCantFix(OrientedBoundingBoxFromElements intersectedBox, ref Line insertCurve, double faceOffset, double cutOffset, bool rotate180FacingLeftToRight, out Transform moveTransform, bool includeIntersectionsOnEdge = false, bool addZ = true, bool ifMoveMakeSureMovedLineStaysInFrame = false)
    {
        // Only the Move type tries a fix. Any resolve type not handled below falls through to the
        // final return true.
        moveTransform = null;

        // resolve type won't be relevent
        if (intersectedBox.IntersectionResolveType == ElementIntersectsBoundingBoxResolveType.ErrorMoveThis)
        {
            // ErrorMoveThis is always reported as not fixable, whatever the geometry.
            return true;
        }
        else if (intersectedBox.IntersectionResolveType == ElementIntersectsBoundingBoxResolveType.NoneForReal)
        {
            // NoneForReal accepts the clash as it is, without moving the line.
            return false;
        }
        else if (intersectedBox.IntersectionResolveType == ElementIntersectsBoundingBoxResolveType.Move)
        {
            // The offset lines are rebuilt here because this overload can also be called directly,
            // with the offsets passed in by the caller.
            var facingDirection = GetFacingDirection(intersectedBox, rotate180FacingLeftToRight);
            var faceOffsetCurve = insertCurve.MoveLine(facingDirection * faceOffset);
            var cutOffsetCurve = insertCurve.MoveLine(facingDirection.Negate() * cutOffset);

            // Without a PushDir, the face side is tried first and the cut side second. A side
            // qualifies only if its offset line does not touch the box, and these two checks
            // always count edges as touching, regardless of includeIntersectionsOnEdge.
            if (intersectedBox.PushDir is null)
            {
                if (!intersectedBox.IsIntersecting(faceOffsetCurve, addZ, true))
                {
                    // offset intersects, but faceOffset doesn't
                    var moveToLine = ProjectionUtils.LineProjectationOnPlane(PlaneUtils.NewPlane(facingDirection, OrientedBoundingBoxFromElements.PickPoint(intersectedBox.mergedBox.P1, intersectedBox.mergedBox.P2, facingDirection)), faceOffsetCurve);

                    // Worked example: facingDirection (1,0,0), faceOffset 0.1 and insertCurve
                    // starting at (4.8,0,0) give a face line starting at (4.9,0,0). If the
                    // projection puts that start at (5,0,0), the new centre starts at (5.1,0,0)
                    // and the translation is (0.3,0,0).
                    moveTransform = Transform.CreateTranslation(moveToLine.GetEndPoint(0) + (facingDirection * faceOffset) - insertCurve.GetEndPoint(0));
                    // When the flag is set and an overlay manager exists, the move is rejected if
                    // the projected side line lies inside the frame but the shifted centre line
                    // would not. moveTransform has already been set at that point, while
                    // insertCurve keeps its old value.
                    if (ifMoveMakeSureMovedLineStaysInFrame && OpeningUpdater.OverlayManagerSingelton is not null && (OpeningUpdater.OverlayManagerSingelton.IsInsideFrame(moveToLine) && !OpeningUpdater.OverlayManagerSingelton.IsInsideFrame(moveToLine.MoveLine(facingDirection * faceOffset))))
                    {
                        return true;
                    }

                    insertCurve = moveToLine.MoveLine(facingDirection * faceOffset); // move line in the direction of the faceOffset to snap to the edge of the box NICE
                    return false;
                }
                else if (!intersectedBox.IsIntersecting(cutOffsetCurve, addZ, true))
                {
                    // offset intersects, but cutOffset doesn't
                    var moveToLine = ProjectionUtils.LineProjectationOnPlane(PlaneUtils.NewPlane(facingDirection, OrientedBoundingBoxFromElements.PickPoint(intersectedBox.mergedBox.P1, intersectedBox.mergedBox.P2, facingDirection.Negate())), cutOffsetCurve);
                    
                    // Mirror of the face-side case, using the negated direction and the cut
                    // offset, so the cut-side line ends up on the opposite side of the box.
                    moveTransform = Transform.CreateTranslation(moveToLine.GetEndPoint(0) + (facingDirection.Negate() * cutOffset) - insertCurve.GetEndPoint(0));
                    if (ifMoveMakeSureMovedLineStaysInFrame && OpeningUpdater.OverlayManagerSingelton is not null && (OpeningUpdater.OverlayManagerSingelton.IsInsideFrame(moveToLine) && !OpeningUpdater.OverlayManagerSingelton.IsInsideFrame(moveToLine.MoveLine(facingDirection.Negate() * cutOffset))))
                    {
                        return true;
                    }

                    insertCurve = moveToLine.MoveLine(facingDirection.Negate() * cutOffset); // move line in the direction of the cutOffset to snap to the edge of the box NICE
                    return false;
                }
            }
            else
            {
                // The plane passes through the box corner that PickPoint chooses for PushDir, so
                // the stud can only be moved toward the side that PushDir names.
                Plane moveToPlane = PlaneUtils.NewPlane(facingDirection, OrientedBoundingBoxFromElements.PickPoint(intersectedBox.mergedBox.P1, intersectedBox.mergedBox.P2, intersectedBox.PushDir));

                // Makes sure we only move the stud if the face wasn't intersected
                bool mustPush = intersectedBox.Tag is not null && intersectedBox.Tag == "STUD_MUST_BE_PUSHED_OUT_OF_THIS_BOX";

                // The face side is used only when PushDir equals the facing direction. The tag
                // forces the move even when the face line still touches the box.
                if (VectorUtils.IsVectorsEqual(intersectedBox.PushDir, facingDirection))
                {
                    if (!intersectedBox.IsIntersecting(faceOffsetCurve, addZ, true) || mustPush)
                    {
                        var moveToLine = ProjectionUtils.LineProjectationOnPlane(moveToPlane, faceOffsetCurve);

                        moveTransform = Transform.CreateTranslation(moveToLine.GetEndPoint(0) + (facingDirection * faceOffset) - insertCurve.GetEndPoint(0));
                        if (ifMoveMakeSureMovedLineStaysInFrame && OpeningUpdater.OverlayManagerSingelton is not null && (OpeningUpdater.OverlayManagerSingelton.IsInsideFrame(moveToLine) && !OpeningUpdater.OverlayManagerSingelton.IsInsideFrame(moveToLine.MoveLine(facingDirection * faceOffset))))
                        {
                            return true;
                        }

                        insertCurve = moveToLine.MoveLine(facingDirection * faceOffset); // move line in the direction of the faceOffset to snap to the edge of the box NICE
                        return false;
                    }
                }
                else if (VectorUtils.IsVectorsEqual(intersectedBox.PushDir, facingDirection.Negate()) && (!intersectedBox.IsIntersecting(cutOffsetCurve, addZ, true) || mustPush))
                {
                    // The cut-side branch runs only when PushDir is the reverse of the facing
                    // direction and the cut line is clear of the box or the tag forces the push.
                    var moveToLine = ProjectionUtils.LineProjectationOnPlane(moveToPlane, cutOffsetCurve);

                    moveTransform = Transform.CreateTranslation(moveToLine.GetEndPoint(0) + (facingDirection.Negate() * cutOffset) - insertCurve.GetEndPoint(0));
                    if (ifMoveMakeSureMovedLineStaysInFrame && OpeningUpdater.OverlayManagerSingelton is not null && (OpeningUpdater.OverlayManagerSingelton.IsInsideFrame(moveToLine) && !OpeningUpdater.OverlayManagerSingelton.IsInsideFrame(moveToLine.MoveLine(facingDirection.Negate() * cutOffset))))
                    {
                        return true;
                    }

                    insertCurve = moveToLine.MoveLine(facingDirection.Negate() * cutOffset); // move line in the direction of the cutOffset to snap to the edge of the box NICE
                    return false;
                }
            }
        }

        // Reached when Move found no usable side, when PushDir matches neither direction, or for
        // any other resolve type, such as MoveConnection on a box that is not a T.
        return true;
    }

    /// <summary>
    /// Returns the box's width direction, reversed when rotate180FacingLeftToRight is true. Every
    /// offset line and plane in this file takes its orientation from this value.
    /// </summary>
    private static XYZ GetFacingDirection(OrientedBoundingBoxFromElements box, bool rotate180FacingLeftToRight)
    {
        // Snapper is top or side
        var facingDirection = box.boxWidthDirection.Negate();
        if (!rotate180FacingLeftToRight)
        {
            facingDirection = box.boxWidthDirection;
        }

        return facingDirection;
    }
}

/// <summary>
/// Moves a T connection's segment and its box clear of the stud, leaving the stud line where it is.
/// </summary>
public class TMover
{
    public void Move(OrientedBoundingBoxFromElements intersectedBox, List<OrientedBoundingBoxFromElements> openingBoxesFromElements, XYZ facingDirection, Line studCenter, Line studFaceLine, Line studCutOffsetLine, bool rotate180FacingLeftToRight, FamilySymbol fs, bool addZ, bool includeIntersectionsOnEdge)
    {
        // When the box has no T segment, nothing is moved.
        var tSegment = intersectedBox.GetTSegment();
        if (tSegment is not null)
        {
            var transform = CalculateDelta(intersectedBox, openingBoxesFromElements, facingDirection, studCenter, studFaceLine, studCutOffsetLine, rotate180FacingLeftToRight, fs, addZ, includeIntersectionsOnEdge);

            if (transform is not null)
            {
                // The same transform is applied to the profile curve and to the box, so later
                // checks against this list see the T at its new place. The segment is tagged so
                // that it can be processed again.
                tSegment.ProfileCurve.ApplyTransform(transform);
                tSegment.TMP_TAG = "ReUpdate";
                intersectedBox.ApplyTransform(transform);
            }
        }
    }

    /// <summary>
    /// Tries both sides of the stud and keeps only candidates whose moved centre line clears every
    /// other box. If only one side works it is returned; if neither works the result is null.
    /// </summary>
    private Transform? CalculateDelta(OrientedBoundingBoxFromElements intersectedBox, List<OrientedBoundingBoxFromElements> openingBoxesFromElements, XYZ facingDirection, Line studCenter, Line studFaceLine, Line studCutOffsetLine, bool rotate180FacingLeftToRight, FamilySymbol fs, bool addZ, bool includeIntersectionsOnEdge)
    {
        Transform facingMoveTransform = CanMoveToSide(intersectedBox, studFaceLine, studCutOffsetLine, facingDirection, openingBoxesFromElements, rotate180FacingLeftToRight, fs, addZ, includeIntersectionsOnEdge);
        Transform cutOffsetMoveTransform = CanMoveToSide(intersectedBox, studFaceLine, studCutOffsetLine, facingDirection.Negate(), openingBoxesFromElements, rotate180FacingLeftToRight, fs, addZ, includeIntersectionsOnEdge);

        if (facingMoveTransform is not null && cutOffsetMoveTransform is not null)
        {
            // For a translation, Origin is the move vector itself, so the shorter move wins. For
            // example, lengths 0.2 on the cut side and 0.5 on the face side pick the cut side. On
            // a tie the facing side is kept.
            if (cutOffsetMoveTransform.Origin.GetLength() < facingMoveTransform.Origin.GetLength())
            {
                return cutOffsetMoveTransform;
            }
            else return facingMoveTransform;
        }
        else return facingMoveTransform ?? cutOffsetMoveTransform;
    }

    private Transform? CanMoveToSide(OrientedBoundingBoxFromElements tBox, Line studFaceLine, Line studCutOffsetLine, XYZ testDir, List<OrientedBoundingBoxFromElements> openingBoxesFromElements, bool rotate180FacingLeftToRight, FamilySymbol fs, bool addZ, bool includeIntersectionsOnEdge)
    {
        // width is half the box's extent along testDir, so the T's centre can be placed half its
        // width beyond the stud's side line.
        var tCenterLine = tBox.TSegment!.ProfileCurve.GetLine();
        var width = tBox.GetWidth(testDir) / 2d;
        Transform preMoveTransform = GetMoveTransfrom(studFaceLine, studCutOffsetLine, tCenterLine, testDir, width);

        var movedLine = tCenterLine.CreateTransformed(preMoveTransform) as Line;
        // The moved T centre line is tested with the stud family's offsets against every box
        // except tBox itself, because tBox moves together with the segment.
        bool isIntersecting = ElementsIntersectsResolver.IsIntersecting(movedLine, openingBoxesFromElements.Where(x => x != tBox).ToList(), rotate180FacingLeftToRight, fs, addZ, includeIntersectionsOnEdge);

        if (!isIntersecting)
        {
            return preMoveTransform;
        }

        return null;
    }

    private Transform GetMoveTransfrom(Line studFaceLine, Line studCutOffsetLine, Line tCenterLine, XYZ testDir, double offsetOppositeOfTestDir)
    {
        // Worked example: testDir (0,1,0), face-line start at y 2, cut-line start at y 1.8, T
        // centre at y 1.9 and half width 0.2. If PickPoint picks the y 2 point, the projected
        // start is at y 2, the target is y 2.2 and the translation is (0,0.3,0).
        XYZ point = OrientedBoundingBoxFromElements.PickPoint(studFaceLine.GetEndPoint(0), studCutOffsetLine.GetEndPoint(0), testDir);
        var testDirPlane = PlaneUtils.NewPlane(testDir, point);
        var testDirLine = ProjectionUtils.LineProjectationOnPlane(testDirPlane, tCenterLine);

        var preMoveTransform = Transform.CreateTranslation((testDirLine.GetEndPoint(0) + (testDir * offsetOppositeOfTestDir) - tCenterLine.GetEndPoint(0)));

        return preMoveTransform;
    }
}

/// <summary>
/// Moves the stud line itself to one side of a T box, so that its face or cut line meets that box's
/// side.
/// </summary>
public class FullyIntersectedStudWithTMover
{
    public Transform Move(OrientedBoundingBoxFromElements intersectedBox, List<OrientedBoundingBoxFromElements> openingBoxesFromElements, XYZ facingDirection, ref Line studCenter, double studFacingOffset, double studCutOffset, bool rotate180FacingLeftToRight, FamilySymbol fs, bool addZ, bool includeIntersectionsOnEdge)
    {
        Transform? transform = CalculateDelta(intersectedBox, openingBoxesFromElements, facingDirection, studCenter, studFacingOffset, studCutOffset, rotate180FacingLeftToRight, fs, addZ, includeIntersectionsOnEdge);

        if (transform is not null)
        {
            // The caller's line is replaced only when a free side was found. A null return tells
            // the caller that the stud could not be fixed.
            studCenter = studCenter.CreateTransformed(transform) as Line;
        }

        return transform;
    }

    private Transform? CalculateDelta(OrientedBoundingBoxFromElements intersectedBox, List<OrientedBoundingBoxFromElements> openingBoxesFromElements, XYZ facingDirection, Line studCenter, double studFacingOffset, double studCutOffset, bool rotate180FacingLeftToRight, FamilySymbol fs, bool addZ, bool includeIntersectionsOnEdge)
    {
        // Each side is paired with its own offset: the face offset along the facing direction and
        // the cut offset against it. The shorter free move wins, and a tie keeps the facing side.
        Transform facingMoveTransform = CanMoveToSide(intersectedBox, studCenter, facingDirection, studFacingOffset, openingBoxesFromElements, rotate180FacingLeftToRight, fs, addZ, includeIntersectionsOnEdge);
        Transform cutOffsetMoveTransform = CanMoveToSide(intersectedBox, studCenter, facingDirection.Negate(), studCutOffset, openingBoxesFromElements, rotate180FacingLeftToRight, fs, addZ, includeIntersectionsOnEdge);

        if (facingMoveTransform is not null && cutOffsetMoveTransform is not null)
        {
            if (cutOffsetMoveTransform.Origin.GetLength() < facingMoveTransform.Origin.GetLength())
            {
                return cutOffsetMoveTransform;
            }
            else return facingMoveTransform;
        }
        else return facingMoveTransform ?? cutOffsetMoveTransform;
    }

    private Transform? CanMoveToSide(OrientedBoundingBoxFromElements tBox, Line studCenterLine, XYZ testDir, double offsetOppositeOfTestDir, List<OrientedBoundingBoxFromElements> openingBoxesFromElements, bool rotate180FacingLeftToRight, FamilySymbol fs, bool addZ, bool includeIntersectionsOnEdge)
    {
        Transform preMoveTransform = GetMoveTransform(tBox, studCenterLine, testDir, offsetOppositeOfTestDir);

        var movedLine = studCenterLine.CreateTransformed(preMoveTransform) as Line;
        // Only the moved centre line is passed in, but IsIntersecting rebuilds both offset lines
        // for each box, so the whole stud width is checked against every box except tBox.
        bool isIntersecting = ElementsIntersectsResolver.IsIntersecting(movedLine, openingBoxesFromElements.Where(x => x != tBox).ToList(), rotate180FacingLeftToRight, fs, addZ, includeIntersectionsOnEdge);

        if (!isIntersecting)
        {
            return preMoveTransform;
        }

        return null;
    }

    private Transform GetMoveTransform(OrientedBoundingBoxFromElements tBox, Line studCenterLine, XYZ testDir, double offsetOppositeOfTestDir)
    {
        // Worked example: testDir (1,0,0), a box corner picked at x 5, offset 0.1 and a stud
        // centre starting at x 4.6. The projected start lies at x 5 and the target at x 5.1,
        // giving a translation of (0.5,0,0).
        XYZ point = OrientedBoundingBoxFromElements.PickPoint(tBox.mergedBox.P1, tBox.mergedBox.P2, testDir);
        var testDirPlane = PlaneUtils.NewPlane(testDir, point);
        var testDirLine = ProjectionUtils.LineProjectationOnPlane(testDirPlane, studCenterLine);

        var preMoveTransform = Transform.CreateTranslation((testDirLine.GetEndPoint(0) + (testDir * offsetOppositeOfTestDir) - studCenterLine.GetEndPoint(0)));

        return preMoveTransform;
    }
}
