/*
 * Finds the line along which one support stud runs between its start (lower) and end (upper) beam.
 * GetVerticalSupportStudInsertLine has two modes. In one it clips the stud's existing curve to the
 * two beams. In the other it builds the line from origin points found by
 * GetLongerCurveAndOriginPoints and shifted sideways by the lock distance. Either way the result
 * is placed on the manager's datum plane and made to run bottom to top, and any failure yields
 * null.
 */
using System.Linq;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Revit.Extentions.Calculate.Intersections;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Common;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.VerticalSupport;

public class VerticalSupportUtility
{
    private readonly AdditionalVerticalAdditionalStudCreateData _createData;
    private readonly WallFramingManager _frameManager;

    public VerticalSupportUtility(AdditionalVerticalAdditionalStudCreateData createData, WallFramingManager frameManager)
    {
        _createData = createData;
        _frameManager = frameManager;
    }

    ///     <summary>
    ///     Returns line starting with origin point and ending in end point,
    ///     that is calculated from startSegment to endSegment (startSegmentBeam to endSegmentBeam, with clipping included)
    ///     used to determine the support studs specific LINE, that goes up and down
    ///     line will have specific length since it contains the origin point and end point is the result of cast onto
    ///     the start and end segments
    ///     </summary>
    public Line? GetVerticalSupportStudInsertLine()
    {
        Line? result = null;
        try
        {
            //get end point from line inserted into segment,that has to be on the same plane as the segment so it is clipped
            if (_createData.Settings.LockToElementSettings.LockDirectionForm == MeasureDirection.FromInsertedPoint)
            {
                var segment = _createData.CreatedSegment.ProfileCurve.GetCurve();
                var startBeam = _createData.StartSegment.SegmentBeam.GetLocationCurveCurve();
                var endBeam = _createData.EndSegment.SegmentBeam.GetLocationCurveCurve();
                segment = _frameManager.DatumPlane.ClipCurveToCurveIntersections(
                    segment,
                    startBeam,
                    endBeam);

                // Flattening onto the datum plane and setting the direction make the line run
                // upward whichever way it was drawn; the cast gives null if the result is not a
                // Line.
                return _frameManager.DatumPlane.PushCurveOnPlane(segment, false)
                    .MakeCurveGoDirection(_frameManager.DatumPlane.BottomToTop) as Line;
            }

            // Otherwise both ends start at the points where one sideways plane cuts the two beam
            // lines.
            GetLongerCurveAndOriginPoints(out var trueEndPoint, out var trueOriginPoint);
            // Both points move along LeftToRight by DistanceFromLock.
            trueOriginPoint = _frameManager.DatumPlane.OffsetPointOnLayerSurface(trueOriginPoint,
                _frameManager.DatumPlane.LeftToRight, _createData.Settings.LockToElementSettings.DistanceFromLock,
                false, true);
            trueEndPoint = _frameManager.DatumPlane.OffsetPointOnLayerSurface(trueEndPoint,
                _frameManager.DatumPlane.LeftToRight, _createData.Settings.LockToElementSettings.DistanceFromLock,
                false, true);
            // After the shift a point may no longer lie on a sloped beam. A vertical line through
            // each point is cut with its beam line to put the stud's ends back on the beams.
            // Example: on a beam that rises 1 unit for every 4 sideways, a shift of 4 moves that
            // end up by 1.
            var truOriginLine = LineUtils.NewLineUnbound(trueOriginPoint, _frameManager.Frame.CommonWallFrameInfo.FrameV.BottomToTop);
            var truEndLine = LineUtils.NewLineUnbound(trueEndPoint, _frameManager.Frame.CommonWallFrameInfo.FrameV.BottomToTop);
            trueOriginPoint = IntersectionUtils.GetCurvesIntersectionPoint(_createData.StartSegment.SegmentLine, truOriginLine, null);
            trueEndPoint = IntersectionUtils.GetCurvesIntersectionPoint(_createData.EndSegment.SegmentLine, truEndLine, null);

            var supportStudLineUnbounded = LineUtils.NewLineBound(trueOriginPoint, trueEndPoint);
            result = _frameManager.DatumPlane.PushCurveOnPlane(supportStudLineUnbounded, false)
                .MakeCurveGoDirection(_frameManager.DatumPlane.BottomToTop) as Line;
        }
        catch
        {
            // ignored
        }

        return result;
    }

    ///     <summary>
    ///     Refreshes the start and end segment info and returns the points where a plane through the common line's
    ///     side point cuts the end segment line (endPoint) and the start segment line (startPoint)
    ///     These points are used as the starting points for the vertical support stud
    /// </summary>
    private Curve? GetLongerCurveAndOriginPoints(out XYZ endPoint, out XYZ startPoint)
    {
        // The out values start as null so they are set even when an error is thrown; callers then
        // get null points.
        startPoint = null!;
        endPoint = null!;
        try
        {
            // Beams and lines are reloaded from the document first, so the segment lines read
            // below match the current model.
            _createData.StartSegment.GetSegmentBeamAndRefreshInfo(_frameManager.FrameHost.Document, _frameManager); //to get shortcuts too
            _createData.EndSegment.GetSegmentBeamAndRefreshInfo(_frameManager.FrameHost.Document, _frameManager);
            var originLine = _createData.StartSegment.SegmentLine;
            var endLine = _createData.EndSegment.SegmentLine;

            // The common line is taken from both beam lines using the frame's axes, and one of its
            // ends sets the stud's sideways position.
            var commonLine = originLine.GetCommonLine2(
                endLine,
                _frameManager.Frame.CommonWallFrameInfo.FrameV.Normal,
                _frameManager.Frame.CommonWallFrameInfo.FrameV.BottomToTop,
                _frameManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight,
                true);

            // Chooses one end by how the vector between the two ends points relative to
            // LeftToRight, so the same physical end is picked whichever way the common line runs.
            var commonPointOther = VectorUtils.IsVectorPointingToSide(
                VectorUtils.GetVector(commonLine.GetEndPoint(1), commonLine.GetEndPoint(0)),
                _frameManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight, 0) ? commonLine.GetEndPoint(1) : commonLine.GetEndPoint(0);

            // A plane with LeftToRight as its normal passes through that end. Cutting it with each
            // beam line gives two points at the same sideways position, one on each beam.
            startPoint = IntersectionUtils.LinePlaneIntersection(PlaneUtils.NewPlane(_frameManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight, commonPointOther), originLine);
            endPoint = IntersectionUtils.LinePlaneIntersection(PlaneUtils.NewPlane(_frameManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight, commonPointOther), endLine);
        }
        catch
        {
            // ignored
        }

        return null;
    }

    ///     <summary>
    ///     Same as other function but returns start point instead of longer curve
    /// </summary>
    public XYZ? GetOriginPoint()
    {
        // Returns null when the origin point could not be found.
        GetLongerCurveAndOriginPoints(out _, out var output);
        return output;
    }
}
