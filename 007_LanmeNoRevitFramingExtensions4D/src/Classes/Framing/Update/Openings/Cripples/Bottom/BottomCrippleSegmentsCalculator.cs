/*
 * Computes the positions of an opening's bottom cripples and returns one vertical segment for each
 * accepted position, without changing the model. A position is stepped from the zone start by the
 * start offset and spacing. When stud alignment is on, it is instead the point where a stud
 * crosses the zone line or the projected sill. The insert line provider turns each position into a
 * line with top and bottom ids.
 */
using System.Collections.Generic;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Cripple;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Bottom;

public class BottomCrippleSegmentsCalculator
    : ICrippleSegmentsCalculator
{
    private readonly IBottomCrippleInsertLineProvider _bottomCrippleLineProvider;
    private readonly TotalFrame _frame;
    private readonly bool _useStudSegments;
    /// <summary>
    /// Calculate removes the entries that fail its filter from this list, so the caller's list
    /// changes too. The list is read only when _useStudSegments is set.
    /// </summary>
    private readonly List<VerticalFrameSegment> _studSegments;
    /// <summary>
    /// May be null. When set, it replaces the zone line for stud alignment and bounds every insert
    /// point.
    /// </summary>
    public readonly Line _sillLine;

    public
        BottomCrippleSegmentsCalculator(
            TotalFrame frame,
            IBottomCrippleInsertLineProvider bottomCrippleLineProvider,
            Line sillLine,
            bool useStudSegments = false,
            List<VerticalFrameSegment> studSegments = null)
    {
        _frame = frame;
        _sillLine = sillLine;
        _studSegments = studSegments;
        _useStudSegments = useStudSegments;
        _bottomCrippleLineProvider = bottomCrippleLineProvider;
    }

    public List<VerticalFrameSegment> Calculate(CripplePlacementData placementData)
    {
        var segments = new List<VerticalFrameSegment> ();
        var pointProjectionsOnBlockingFrameLine = new List<XYZ>();
        var direction = _frame.CommonWallFrameInfo.FrameV.LeftToRight;
        
        
        // Here the studs decide the layout: the start offset is zeroed, and NeededCount becomes
        // the number of crossings found.
        if(_useStudSegments && !placementData.IsUseFixedNumberAndZero())
        {
            placementData.StartOffset = 0;
            
            var startPointOnBoud = placementData.GeomericInfo.CrippleZoneStartPoint;
            var lineByCrippleZone = LineUtils.NewLineBound(startPointOnBoud, startPointOnBoud + direction * placementData.Length);
            if (_sillLine !=null)
            {
                lineByCrippleZone = ProjectionUtils.LineProjectationOnPlane(
                    Plane.CreateByNormalAndOrigin(_frame.CommonWallFrameInfo.FrameV.Normal, startPointOnBoud),
                    _sillLine);
            }
            
            // Only studs whose profile line is perpendicular to the left-to-right direction are
            // kept, so each stud crosses the zone line at most once.
            _studSegments.RemoveAll(x => !VectorUtils.IsVectorsPerpendicular(direction, VectorUtils.GetVectorOfCurve(x.ProfileCurve.GetLine())));

            foreach (var studSegment in _studSegments)
            {
                // The stud line is made unbound, so a stud that ends short of the zone still gives
                // a crossing. A null result adds no point.
                var pointProjectionsOnNotCornerStudSegment = IntersectionUtils.GetCurvesIntersectionPoint(LineUtils.MakeLineUnbound(studSegment.ProfileCurve.GetLine()), lineByCrippleZone);

                if (pointProjectionsOnNotCornerStudSegment != null)
                {
                    pointProjectionsOnBlockingFrameLine.Add(pointProjectionsOnNotCornerStudSegment);
                }
            }
            placementData.NeededCount = pointProjectionsOnBlockingFrameLine.Count;
        }
        
        // Offsets accumulate along the direction. With StartOffset 0.5 and Spacing 1.2, cripples
        // sit at 0.5, 1.7 and 2.9.
        var direct = direction * placementData.StartOffset;
        for (var i = 0; i < placementData.NeededCount; i++)
        {
            // A failure at one position drops only that cripple, and the loop goes on.
            try
            {
                if (i != 0)
                {
                    direct += direction * placementData.Spacing;
                }

                var insertPoint = placementData.GeomericInfo.CrippleZoneStartPoint.Add(direct);
                if (_useStudSegments)
                {
                    insertPoint = pointProjectionsOnBlockingFrameLine[i];
                }

                // A skipped point still uses up its index i, so segment indices can have gaps.
                if (!insertPoint.IsPointInBoundLimits(_sillLine))
                {
                    continue;
                }

                var originalPoint = insertPoint;
                // The provider may move insertPoint through the ref argument. Only its line start
                // is kept, and the end is pinned back to the unmoved point.
                CrippleInsertLineData crippleInsertLineData = _bottomCrippleLineProvider.GetBottomCrippleInsertLine(ref insertPoint);
                crippleInsertLineData.InsertLine = LineUtils.NewLineBound(crippleInsertLineData.InsertLine
                    .GetEndPoint(0), originalPoint);

                var segment = new VerticalFrameSegment(crippleInsertLineData.InsertLine, i, Frame.FrameSide.Left)
                {
                    TopUID = crippleInsertLineData.TopUID, 
                    BottomUID = crippleInsertLineData.BottomUID
                };

                if (crippleInsertLineData.DoNotDeleteElementCreatedInThisPositionByOpeningProtectionBoxes)
                {
                    segment.TMP_TAG = "DoNotDeleteElementCreatedInThisPositionByOpeningProtectionBoxes";
                }

                segments.Add(segment);
            }
            catch (System.Exception ex)
            {
                System.Diagnostics.Trace.TraceWarning($"Bottom cripple at index {i} skipped: {ex}");
            }
        }
        return segments;
    }
}
