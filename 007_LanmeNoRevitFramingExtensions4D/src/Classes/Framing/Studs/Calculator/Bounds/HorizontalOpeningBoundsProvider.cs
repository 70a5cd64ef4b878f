/*
 * The planes, across the frame's left-to-right direction, that bound each opening's framing on
 * its left and right: where studs between openings stop. Which face counts follows the alignment
 * of studs between openings: the outer faces of the kings, their axes, or the outer faces of the
 * trimmers (jack studs); without kings or trimmers, the opening's side with its offset.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator.BetweenOpenings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using LanmeNo.WorkshopDrawings.Model;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator.Bounds;

/// <summary>
/// Turns each frame opening into two planes normal to the frame's left-to-right direction, one per
/// side, tagged with the kind of member that fixed them. GetSideBound does the work for both public
/// methods. It chooses the trimmers, the kings or the opening's offset edge according to the
/// alignment option and to which members exist. OuterFace then picks the farthest-out position
/// among those beams. Only a point's left-to-right position matters, because each plane is built
/// with that direction as its normal.
/// </summary>
public class HorizontalOpeningBoundsProvider
{
    private readonly TotalFrame _frame;
    private readonly Document _doc;
    private readonly StudsBetweenOpeningOptions _options;

    public HorizontalOpeningBoundsProvider(TotalFrame frame, Document doc, StudsBetweenOpeningOptions options)
    {
        _frame = frame;
        _doc = doc;
        // A null options object falls back to the default options, so later reads of AlignmentType
        // need no null check.
        _options = options ?? new StudsBetweenOpeningOptions();
    }

    /// <summary>The left and right bounds of every opening of the frame.</summary>
    public List<StudBound> GetOpeningPlanes()
    {
        List<StudBound> result = new List<StudBound>();
        if (_frame?.FrameOpenings == null)
        {
            return result;
        }

        foreach (FrameOpening opening in _frame.FrameOpenings)
        {
            result.Add(GetSideBound(opening, FrameSide.Left));
            result.Add(GetSideBound(opening, FrameSide.Right));
        }

        // A side that yields no bound is dropped, so the list can hold an odd count and no longer
        // pairs openings two by two.
        result.RemoveAll(x => x == null);
        return result;
    }

    /// <summary>The planes bounding the opening's framing, left then right.</summary>
    public TwoBoundingPlanes GetOpeningBound(FrameOpening opening)
    {
        StudBound left = GetSideBound(opening, FrameSide.Left);
        StudBound right = GetSideBound(opening, FrameSide.Right);
        // Both sides are needed to make a pair of planes, so one missing side means the opening
        // has no bound at all.
        if (left == null || right == null)
        {
            return null;
        }

        return new TwoBoundingPlanes(left.Plane, right.Plane);
    }

    private StudBound GetSideBound(FrameOpening opening, FrameSide side)
    {
        XYZ leftToRight = _frame.CommonWallFrameInfo.FrameV.LeftToRight;
        // Outwards points away from the opening: against left-to-right on the left side, along it
        // on the right.
        XYZ outwards = side == FrameSide.Left ? leftToRight.Negate() : leftToRight;

        List<FamilyInstance> kings = GetKings(opening, side);
        // The called method returns king beams as well as trimmers, so kings are removed by Id to
        // leave the trimmers alone.
        List<FamilyInstance> trimmers = opening.GetTrimmerAndKingBeamsFromInsideOfOpeningToOutside(_doc, side)
            .Where(x => kings.All(k => k.Id != x.Id)).ToList();

        XYZ point;
        StudType studType;
        // Trimmers are chosen first only when studs align with jack studs. Otherwise kings come
        // first and trimmers are the fallback.
        if (_options.AlignmentType == BetweenOpeningsStudAlignmentType.AlignWithJackStuds && trimmers.Count > 0)
        {
            point = OuterFace(trimmers, outwards, false);
            studType = StudType.TrimmerStud;
        }
        else if (kings.Count > 0)
        {
            bool axis = _options.AlignmentType == BetweenOpeningsStudAlignmentType.AlignWithOpeningKinAxis
                        || _options.AlignmentType == BetweenOpeningsStudAlignmentType.AlignWithOpeningKinAxisKeepFirstLast;
            point = OuterFace(kings, outwards, axis);
            studType = StudType.KingStud;
        }
        else if (trimmers.Count > 0)
        {
            point = OuterFace(trimmers, outwards, false);
            studType = StudType.TrimmerStud;
        }
        else
        {
            // For a joined opening, the outermost member opening on that side supplies the edge.
            FrameOpening single = side == FrameSide.Left
                ? opening.IsJoinedOpening() ? opening.JoinedOpening.GetMostLeftOpening() : opening
                : opening.IsJoinedOpening() ? opening.JoinedOpening.GetMostRightOpening() : opening;
            Line line = side == FrameSide.Left
                ? single?.OpeningInfo?.GetLeftCurveWithOpeningOffset(_frame.CommonWallFrameInfo.FrameV, single)
                : single?.OpeningInfo?.GetRightCurveWithOpeningOffset(_frame.CommonWallFrameInfo.FrameV, single);
            if (line == null)
            {
                return null;
            }

            point = line.GetEndPoint(0);
            // INVALID marks a bound that comes from the opening's edge rather than from a member.
            studType = StudType.INVALID;
        }

        return new StudBound(Plane.CreateByNormalAndOrigin(leftToRight, point), studType, side);
    }

    private List<FamilyInstance> GetKings(FrameOpening opening, FrameSide side)
    {
        // A joined opening keeps its kings on the joined group's left and right managers, while a
        // single opening keeps them on its own manager.
        KingStudManager kings = opening.IsJoinedOpening()
            ? side == FrameSide.Left ? opening.JoinedOpening.LeftKingManager : opening.JoinedOpening.RightKingManager
            : opening.KingStudsManager;
        if (kings == null)
        {
            return new List<FamilyInstance>();
        }

        return side == FrameSide.Left ? kings.GetLeftBeams(_doc) : kings.GetRightBeams(_doc);
    }

    /// <summary>The point of the beams farthest out: on their outer face, or on the outermost one's axis.</summary>
    private static XYZ OuterFace(List<FamilyInstance> beams, XYZ outwards, bool axis)
    {
        XYZ best = null;
        double bestDistance = double.MinValue;
        foreach (FamilyInstance beam in beams)
        {
            if (!(beam.Location is LocationCurve location))
            {
                continue;
            }

            // Each beam is placed by the midpoint of its location curve. In axis mode the midpoint
            // is used as is; otherwise it is shifted outwards by half the beam's width.
            XYZ middle = (location.Curve.GetEndPoint(0) + location.Curve.GetEndPoint(1)) / 2;
            XYZ face = axis ? middle : middle + outwards * (beam.GetB() / 2);
            // The largest projection on outwards wins. For example, on the left with kings centred
            // at 10 and 11 along left-to-right and width 0.5, the faces lie at 9.75 and 10.75.
            // Their projections are -9.75 and -10.75, so 9.75 is chosen.
            double distance = face.DotProduct(outwards);
            if (distance > bestDistance)
            {
                bestDistance = distance;
                best = face;
            }
        }

        return best;
    }
}
