/*
 * Numbers one opening's members as one run, for OrcaFrameAssemblySequenceNumbering: the kings and
 * trimmers left of the opening's middle from left to right, then the members inside it (sills,
 * cripples, headers) from bottom to top and left to right, then the trimmers and kings right of the
 * middle from left to right. Afterwards it holds the horizontals outside the opening that join its
 * rightmost vertical, for the frame's walk to number next. Members without volume get no number.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Mark.Sort.Number;

public class OrcaFrameOpeningSequenceNumbering
{
    private readonly FrameOpening _opening;
    private readonly Document _doc;
    private readonly FrameVectors _frameV;
    private readonly OrcaFrameAssemblySequenceNumbering _frameNumbering;

    public OrcaFrameOpeningSequenceNumbering(FrameOpening opening, Document doc, FrameVectors frameV,
        OrcaFrameAssemblySequenceNumbering frameNumbering)
    {
        _opening = opening;
        _doc = doc;
        _frameV = frameV;
        _frameNumbering = frameNumbering;
    }

    /// <summary>The horizontals outside the opening joining its rightmost vertical; set by NumberOpening.</summary>
    public List<LineBeamAndSegmentUID> JoinedHorizontalsToOpeningRight { get; private set; } = new List<LineBeamAndSegmentUID>();

    /// <summary>The opening's members, read once: the frame's walk asks for each of its verticals.</summary>
    private HashSet<ElementId> _beamIds;

    public bool IsOpeningElement(Element element)
    {
        return element != null && (_beamIds ??= new HashSet<ElementId>(_opening.GetAllBeams(_doc).Select(x => x.Id))).Contains(element.Id);
    }

    public List<ElementAndNumber> NumberOpening(ref int currentNumber)
    {
        var all = _opening.GetAllBeams(_doc).Where(x => x.Location is LocationCurve && VolumeUtils.IsNonZeroVolume(x)).ToList();
        var verticalIds = _opening.GetKingBeams(_doc).Concat(_opening.GetTrimerBeams(_doc)).Select(x => x.Id).ToList();
        var verticals = all.Where(x => verticalIds.Contains(x.Id)).ToList();
        double Along(Element e, XYZ direction) => ((LocationCurve)e.Location).Curve.GetMiddlePointOfCurve().DotProduct(direction);
        double middle = verticals.Count == 0 ? 0 : (verticals.Min(x => Along(x, _frameV.LeftToRight)) + verticals.Max(x => Along(x, _frameV.LeftToRight))) / 2;

        var left = verticals.Where(x => Along(x, _frameV.LeftToRight) < middle).OrderBy(x => Along(x, _frameV.LeftToRight));
        var right = verticals.Where(x => Along(x, _frameV.LeftToRight) >= middle).OrderBy(x => Along(x, _frameV.LeftToRight)).ToList();
        var inside = all.Where(x => !verticalIds.Contains(x.Id))
            .OrderBy(x => Along(x, _frameV.BottomToTop)).ThenBy(x => Along(x, _frameV.LeftToRight));

        var numbered = new List<ElementAndNumber>();
        foreach (var beam in left.Concat(inside).Concat(right))
        {
            numbered.Add(new ElementAndNumber(beam, currentNumber++));
        }

        JoinedHorizontalsToOpeningRight = new List<LineBeamAndSegmentUID>();
        var rightmost = right.LastOrDefault();
        if (rightmost != null)
        {
            var rightLine = new LineBeamAndSegmentUID(LocationUtils.GetLocationCurveLine(rightmost), string.Empty, rightmost, StudType.INVALID);
            JoinedHorizontalsToOpeningRight = _frameNumbering.GetJoiningHorizontalsWithStart(rightLine)
                .Where(x => x.SegmentBeam != null && all.All(a => a.Id != x.SegmentBeam.Id)).ToList();
        }
        return numbered;
    }
}
