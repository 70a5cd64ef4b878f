/*
 * Places studs at a fixed spacing inside each gap between frame ends and openings.
 * StudBoundsInFrameCalculator returns the bound pairs for the gaps. For each pair, GetStudPoints
 * steps from one bound toward the other, starting at a first offset and then at the stud spacing.
 * Each position is clipped against the host profile. With End spacing the stepping runs right to
 * left from the second bound, otherwise left to right from the first. All columns go to the left
 * group; the right group stays empty.
 */
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Comparers;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator.Bounds;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.Intersect;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator.BetweenOpenings;

public class BetweenOpeningsStudsCalculator : BySpacingStudCalculator, IStudsCalculator
{
    private readonly WallFramingManager _frameManager;

    private readonly double _spacing;

    private readonly StudsBetweenOpeningOptions _options;

    public BetweenOpeningsStudsCalculator(WallFramingManager frameManager)
        : base(frameManager)
    {
        _frameManager = frameManager;
        // Stud spacing between studs, measured along the wall; a separate first/last offset comes
        // from Spacing.
        _spacing = _frameManager.Frame.CommonWallFrameInfo.SPLM;
        _options = _frameManager.Frame.CommonWallFrameInfo.ToolsSettings
            .StudsBetweenOpeningOptions;
    }


    public void GetLeftRightStudGroups(
        out VerticalFrameSegmentGroup leftVerticalSegmentGroup,
        out VerticalFrameSegmentGroup rightVerticalSegmentGroup)
    {
        leftVerticalSegmentGroup = new VerticalFrameSegmentGroup(FrameSide.Left);
        rightVerticalSegmentGroup = new VerticalFrameSegmentGroup(FrameSide.Right);

        // When vertical studs are turned off, both groups are returned empty.
        if (!_frameManager.Frame.DefaultFrameInfo.DefaultVerticalStudsInfo.AddStuds)
        {
            return;
        }

        var calculator = new StudBoundsInFrameCalculator(_frameManager, _options,
            _frameManager.Frame.CommonWallFrameInfo.StudSpacingType);

        var studBounds = calculator.CalculateBounds();

        //Linear distance
        var minDist = _spacing;

        if (_frameManager.DatumPlane.CurrentArc != null)
        {
            minDist = _frameManager.DatumPlane.CurrentArc.GetLinearDistanceFromArDistance(_spacing);
        }

        var lenDist = 1;

        var studPoints = new List<List<XYZ>>();

        foreach (var bounds in studBounds)
        {
            List<List<XYZ>> points;

            // With End spacing the count starts from the right bound so the even spacing ends at
            // the frame end, and any remainder falls at the left bound.
            if (_frameManager.Frame.CommonWallFrameInfo.StudSpacingType ==
                Config.SpacingType.End)
            {
                points = GetStudPoints(lenDist,
                    _frameManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight.Negate(), minDist,
                    bounds.Bound2.Plane.Origin, bounds,
                    GetFirstLastSpacing(bounds.Bound2, minDist));
            }
            else
            {
                points = GetStudPoints(lenDist,
                    _frameManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight, minDist,
                    bounds.Bound1.Plane.Origin, bounds,
                    GetFirstLastSpacing(bounds.Bound1, minDist));
            }

            studPoints.AddRange(points);
        }

        AddSegments(leftVerticalSegmentGroup, studPoints,
            new XYZ_ByDirectionComparer(_frameManager.Frame.CommonWallFrameInfo.FrameV
                .BottomToTop), lenDist, FrameSide.Left);
    }

    /// <summary>
    /// Picks the distance from the starting bound to the first stud in a gap.
    /// </summary>
    private double
        GetFirstLastSpacing(StudBound bound,
            double
                linearDistanceBetween) //returns first/last offset depending on stud bound location
    {
        var firstLastOffset = _frameManager.Frame.CommonWallFrameInfo.Spacing;
        // For example, with Spacing 0.3 and a stud distance of 0.6, a gap starting at an opening
        // gets its first stud 0.6 from it when the option is off; a frame end always gets 0.3.
        if (!_options.UseFirstLastOffsetForOpenings && bound.BoundIsOpening())
        {
            return linearDistanceBetween;
        }

        return firstLastOffset;
    }

    public List<List<XYZ>>
        GetStudPoints(double lengthenDist, XYZ pushDir, double
            spacing, XYZ startPoint,
            StudBounds bounds,
            double firstSpacing)
    {
        var result = new List<List<XYZ>>();
        try
        {
            var plane = _frameManager.FrameHostProfile.ProfilePlane;

            var curveDir = _frameManager.Frame.CommonWallFrameInfo.FrameV.BottomToTop;
            var manager = new IntersectManager(_frameManager.FrameHostProfile.Profile,
                _frameManager.DatumPlane);

            // The stud positions are firstSpacing + i·spacing, for example 0.3, 0.9, 1.5 for 0.3
            // and 0.6. At most 500 studs are placed per gap.
            for (var i = 0; i < 500; i++)
            {
                var point =
                    plane.OffsetPointOnLayerSurface(startPoint, pushDir, i * spacing + firstSpacing,
                        false);
                // The first position outside the pair ends the gap; a point on either bound plane
                // counts as inside.
                if (!bounds.IsPointBetweenBounds(point))
                {
                    break;
                }

                var line = LineUtils.NewLineUnbound(point, curveDir);
                var intersection = manager.Intersect(line);

                if (intersection != null && intersection.Count > 0)
                {
                    intersection = plane.PushPointsOnPlane(intersection);

                    result.Add(intersection);
                }
                else
                {
                    // Retries with the line lengthened when the position misses the profile; a
                    // position that still misses is skipped, but later positions are still tried.
                    intersection = manager.Intersect(line, lengthenDist);
                    if (intersection != null && intersection.Count > 0)
                    {
                        intersection = plane.PushPointsOnPlane(intersection);

                        result.Add(intersection);
                    }
                }
            }
        }
        catch
        {
            throw;
        }

        return result;
    }
}
