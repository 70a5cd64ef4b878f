/*
 * Parses a housing cut for BTL output by one of three routes. If a cutting element and an end-slot
 * parser are both present and the detail normal matches the beam's Right plane in either
 * direction, the cut is retyped EndSlotCutout and delegated. Otherwise an injected detail parser
 * is used and its HousingCut results are re-anchored. Without one, the cut is rebuilt from
 * geometry: a side chosen by a priority rule, depth from all cut faces, and a rectangle on the
 * side plane taken from that side's face. Exceptions yield an empty list.
 */
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Common;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.HousingCuts;

public class HousingCutParserBTL : ICutParser
{
    private ICutParser _byDetailCutParser;
    private ICutParser _byDetailAsSlotOnEndParser;
    /// <summary>
    /// Picks one side from those the cut touches; defaults to DefineHousingCutPosition, and
    /// DefineHousingCutPositionWup can be passed in instead.
    /// </summary>
    private Func<List<CutPosition>, CutPosition> _defineCutPositionByPriority;

    /// <summary>
    /// All arguments are optional; with no detail parser every call takes the geometry route.
    /// </summary>
    public HousingCutParserBTL(
        ICutParser byDetailCutParser = null,
        ICutParser byDetailAsSlotOnEndParser = null,
        Func<List<CutPosition>, CutPosition> defineSide = null)
    {
        _byDetailCutParser = byDetailCutParser;
        _byDetailAsSlotOnEndParser = byDetailAsSlotOnEndParser;
        _defineCutPositionByPriority = defineSide ?? DefineHousingCutPosition;
    }


    public List<ICut> Calculate(IParsedElement beamM, CutInfo cut)
    {
        try
        {
            if(cut.CuttingElement != null && _byDetailAsSlotOnEndParser != null)
            {
                var detailNormal = CutsByDetailsHelperUtils.GetDetailNormalByPriority(cut.CuttingElement as FamilyInstance);
                if (detailNormal != null && VectorExtentions.AreEqualInAnyDirection(detailNormal, beamM.BP.Right))
                {
                    // The caller's CutInfo is changed in place before it is passed on, so the new
                    // type stays on it.
                    cut.Type = CutType.EndSlotCutout;
                    return _byDetailAsSlotOnEndParser.Calculate(beamM, cut);
                }
            }

            if (_byDetailCutParser != null)
                return CalculateByDetail(beamM, cut);
            else
                return CalculateByGeometry(beamM, cut);
        }
        catch
        {
        }

        // Reached only when an exception was swallowed.
        return CutTypes.EmptyCut.EmptyList();
    }

    private List<ICut> CalculateByGeometry(IParsedElement beamM, CutInfo cut)
    {
        // Sides come from the host solid's bounding data for the cut faces; an empty list leads to
        // None and an empty result.
        var availableSides = cut.HostSolidData.BF.FindCutPositions(cut.CutFaces);
        var position = _defineCutPositionByPriority.Invoke(availableSides);
        if (position == CutPosition.None)
            return CutTypes.EmptyCut.EmptyList();
        var cutPositionPlane = beamM.BP.GetBoundingPlaneByPosition(position);
        // The face must have the same normal as the chosen bounding plane in the same direction; a
        // face facing the other way is not matched.
        var cutPositionFace = cut.CutFaces.Find(x => x.N.IsAlmostEqualTo(cutPositionPlane.Normal));

        if (cutPositionFace == null)
            return CutTypes.EmptyCut.EmptyList();

        var cutF = new HousingCut(cut);
        cutF.Position = position;
        cutF.Type = CutType.Housing;

        Plane? leftSidePlane;
        Plane? rightSidePlane;
        beamM.BP.FindLeftRightSidePlanesForCutPossition(position, out leftSidePlane, out rightSidePlane);

        if (leftSidePlane == null || rightSidePlane == null)
            return CutTypes.EmptyCut.EmptyList();

        cutF.Angle = 0;
        cutF.Bevel = 0;

        XYZ cutPointForDepth = null;
        // Depth comes from all cut faces measured against the side plane; the helper may also
        // return a point through the ref argument.
        cutF.CutDepth = CutParsingHelperUtils.CalculateDepth(
            cut.CutFaces,
            cutPositionPlane,
            ref cutPointForDepth);

        // The side face's dimensions are swapped if needed so that length is the larger value.
        var dim = FaceAnalyzerForDimensions.Create(cutPositionFace.F).Analyze().SwapForBiggerLength();

        cutF.CutLenght = dim.GetLength();
        cutF.CutWidth = dim.GetWidth();

        var lengthLine = dim.GetLengthLine();
        // The length line is turned so it starts at the end nearer the Left plane; end distances
        // of 0.8 and 0.2 reverse it so it starts at the 0.2 end.
        if (lengthLine.DistanceTo(0, beamM.BP.Left) > lengthLine.DistanceTo(1, beamM.BP.Left))
            lengthLine = lengthLine.CreateReversed();

        var lengthDir = lengthLine.Direction();
        // Rotating the length direction 90 degrees about the plane normal gives an in-plane width
        // direction at right angles to it.
        var widthDir = Transform.CreateRotation(cutPositionPlane.Normal, ConstUtils.PI_DIV_2).OfVector(lengthDir);

        var linePoint1 = cutPositionPlane.Project(lengthLine).GetEndPoint(0);
        var linePoint2 = cutPositionPlane.Project(lengthLine).GetEndPoint(1);

        // Corners lie half a width on each side of the projected length line; with width 0.4 each
        // side is offset 0.2, and p1→p2→p3→p4→p1 closes the rectangle.
        var p1 = linePoint1 + widthDir.Negate() * cutF.CutWidth / 2;
        var p2 = linePoint2 + widthDir.Negate() * cutF.CutWidth / 2;
        var p3 = linePoint2 + widthDir * cutF.CutWidth / 2;
        var p4 = linePoint1 + widthDir * cutF.CutWidth / 2;

        var housingContour = new List<Curve>()
        {
            PointExtensions.NewLine(p1,p2),
            PointExtensions.NewLine(p2,p3),
            PointExtensions.NewLine(p3,p4),
            PointExtensions.NewLine(p4,p1)
        };

        cutF.SetHousingContourOnCutPositionPlane(housingContour);

        // The insertion point is the start of the unprojected length line, that is, the end nearer
        // the Left plane.
        cutF.InsertionPoint = lengthLine.EndPoint(0);
        cutF.DistanceFromStart1 = CutParsingHelperUtils.DistanceFromStart(cutF.InsertionPoint, beamM.BP.StartPlaneForDistance);
        cutF.DistanceFromReferenceSide = rightSidePlane.DistanceTo(cutF.InsertionPoint);

        // This overwrites the earlier zero with the length line's angle to the Right normal in the
        // side plane.
        cutF.Angle = beamM.BP.Right.Normal.GetAngleOnPlane(lengthLine.Direction(), cutPositionPlane.Normal);


        return new List<ICut> { cutF };
    }

    /// <summary>
    /// Only HousingCut results are kept; any other cut type from the detail parser is dropped.
    /// </summary>
    private List<ICut> CalculateByDetail(IParsedElement beamM, CutInfo cut)
    {
        var cutFs = _byDetailCutParser.Calculate(beamM, cut);
        if (!CollectionUtils.IsNullOrEmptyIList(cutFs))
        {
            var result = new List<ICut>();

            foreach (var cutF in cutFs)
            {
                if (cutF is HousingCut h)
                {
                    var lineDir = CutsByDetailsHelperUtils.GetDetailLengthDirection(cut.CuttingElement as FamilyInstance);
                    var normal = CutsByDetailsHelperUtils.GetDetailNormalByPriority(cut.CuttingElement as FamilyInstance);

                    // Moves the insertion point back half a length against the detail's length
                    // direction; a length of 2 moves it 1 unit.
                    h.InsertionPoint = h.InsertionPoint + lineDir.Negate() * (h.CutLenght / 2);

                    h.DistanceFromStart1 = h.InsertionPoint.DistanceTo(beamM.BP.StartPlaneForDistance);
                    h.DistanceFromReferenceSide = h.InsertionPoint.DistanceTo(h.RightSidePlane);
                    // Measures the detail length direction against the Right normal about the
                    // detail normal, with the three flags off.
                    h.Angle = beamM.BP.Right.Normal.GetAngleOnPlane(lineDir, normal, false, false, false);

                    // Folds angles above π back by π, so 3π/2 becomes π/2.
                    if (h.Angle > ConstUtils.PI)
                        h.Angle = h.Angle - ConstUtils.PI;

                    result.Add(h);
                }
            }

            return result;
        }

        return new List<ICut>();
    }

    /// <summary>
    /// A top or table side paired with either fence side wins, top before table. If no pair
    /// matches, single sides are tried in the order top, fence, fence-opposite, table. Left and
    /// Right are never chosen, and an empty list gives None.
    /// </summary>
    private CutPosition DefineHousingCutPosition(List<CutPosition> cutSides)
    {
        if (cutSides.Contains(CutPosition.TopSide) && cutSides.Contains(CutPosition.FenceOpSide))
            return CutPosition.TopSide;
        if (cutSides.Contains(CutPosition.TopSide) && cutSides.Contains(CutPosition.FenceSide))
            return CutPosition.TopSide;
        if (cutSides.Contains(CutPosition.TableSide) && cutSides.Contains(CutPosition.FenceOpSide))
            return CutPosition.TableSide;
        if (cutSides.Contains(CutPosition.TableSide) && cutSides.Contains(CutPosition.FenceSide))
            return CutPosition.TableSide;
        if (cutSides.Contains(CutPosition.TopSide))
            return CutPosition.TopSide;
        if (cutSides.Contains(CutPosition.FenceSide))
            return CutPosition.FenceSide;
        if (cutSides.Contains(CutPosition.FenceOpSide))
            return CutPosition.FenceOpSide;
        if (cutSides.Contains(CutPosition.TableSide))
            return CutPosition.TableSide;
        return CutPosition.None;
    }

    /// <summary>
    /// A side face paired with top or table wins over them: Top with FenceOpSide gives FenceOpSide,
    /// TopSide with Left gives Left. The single-side fallback matches DefineHousingCutPosition, so
    /// Left or Right alone gives None.
    /// </summary>
    public static CutPosition DefineHousingCutPositionWup(List<CutPosition> cutSides)
    {
        if (cutSides.Contains(CutPosition.TopSide) && cutSides.Contains(CutPosition.FenceOpSide))
            return CutPosition.FenceOpSide;
        if (cutSides.Contains(CutPosition.TopSide) && cutSides.Contains(CutPosition.FenceSide))
            return CutPosition.FenceSide;
        if (cutSides.Contains(CutPosition.TopSide) && cutSides.Contains(CutPosition.Left))
            return CutPosition.Left;
        if (cutSides.Contains(CutPosition.TableSide) && cutSides.Contains(CutPosition.Left))
            return CutPosition.Left;
        if (cutSides.Contains(CutPosition.TopSide) && cutSides.Contains(CutPosition.Right))
            return CutPosition.Right;
        if (cutSides.Contains(CutPosition.TableSide) && cutSides.Contains(CutPosition.Right))
            return CutPosition.Right;
        if (cutSides.Contains(CutPosition.TableSide) && cutSides.Contains(CutPosition.FenceOpSide))
            return CutPosition.FenceOpSide;
        if (cutSides.Contains(CutPosition.TableSide) && cutSides.Contains(CutPosition.FenceSide))
            return CutPosition.FenceSide;
        if (cutSides.Contains(CutPosition.TopSide))
            return CutPosition.TopSide;
        if (cutSides.Contains(CutPosition.FenceSide))
            return CutPosition.FenceSide;
        if (cutSides.Contains(CutPosition.FenceOpSide))
            return CutPosition.FenceOpSide;
        if (cutSides.Contains(CutPosition.TableSide))
            return CutPosition.TableSide;
        return CutPosition.None;
    }
}
