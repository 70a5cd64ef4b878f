/*
 * Finds, for a point and a direction, the line of the closest vertical framing member lying
 * strictly ahead of the point along that direction. The factory returns a king-stud finder for the
 * OnNearestKing split type and a general vertical-element finder for every other value. Each
 * finder gathers its candidate segments from the frame once, in its constructor. Each FindNearest
 * call then measures a signed distance to every candidate, drops those at or behind the point, and
 * returns the smallest. Any exception along the way makes the call return null.
 */
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.Utilities;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Extend;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.GetFrameElement.FetchSettings;
using LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.OtherElements;
public class SplitPartsNearestStudByOpeningFactory
{
    public static INearestStudFinder Create(TotalFrame frame, Document doc, SplitVerticalyNearOpeningType splitType)
    {
        if (splitType == SplitVerticalyNearOpeningType.OnNearestKing)
        {
            return new NearestKingFinder(frame, doc);
        }
        return new NearestVerticalElementFinder(frame, doc);
    }
}

public class NearestStudFinder : INearestStudFinder
{
    private readonly Document _doc;
    private readonly List<Tuple<VerticalFrameSegment, double>> _studSegments;

    public NearestStudFinder(TotalFrame frame, Document doc)
    {
        _doc = doc;
        // Candidates are read once here, so later changes to the frame are not seen by this
        // instance.
        _studSegments = frame.GetStudAndAdditionalStudSegmentsSortedFromStart(_doc, null);
    }

    public Line FindNearest(XYZ point, XYZ side)
    {
        Line ret = null;
        try
        {
            // Distance is measured to the start point of each profile curve, signed along the side
            // vector, so members on the opposite side come out negative.
            var distancesAndSegment = _studSegments.Select(x => new
            {
                Segment = x,
                x.Item2,
                Distance = point.GetDistanceInVerctorWithSign(x.Item1.ProfileCurve.GetStartPoint(), side)
            }).ToList();
            // Dropping negative and near-zero distances means a member at the point itself or
            // behind it is never chosen; for distances -2, 0, 1.5 and 3 only 1.5 and 3 remain, and
            // 1.5 wins.
            distancesAndSegment.RemoveAll(x => x.Distance < 0 || x.Distance.IsDoublesEqual(0));
            // Only segments whose profile curve has beams in the document stay candidates.
            distancesAndSegment.RemoveAll(x => !x.Segment.Item1.ProfileCurve.HasBeams(_doc));
            var distance = distancesAndSegment.OrderBy(x => x.Distance).ToList().FirstOrDefault()?.Segment;
            if (distance != null)
            {
                ret = distance.Item1.ProfileCurve.GetLine();
            }
        }
        catch
        {

        }
        // Null when no candidate survives the filters or when any step throws.
        return ret;
    }
}

public class NearestVerticalElementFinder(TotalFrame frame, Document doc) : INearestStudFinder
{
    private readonly Document _doc = doc;
    /// <summary>
    /// Candidates are fetched once at construction, just like the king finder's list.
    /// </summary>
    private readonly List<LineBeamAndSegmentUID> _studSegments = frame.GetVerticalSegmentToExtendOpeningsTo(doc, false);

    public Line FindNearest(XYZ point, XYZ side)
    {
        Line ret = null;
        try
        {
            var distancesAndSegment = _studSegments.Select(x => new
            {
                Line = x.SegmentLine,
                Distance = point.GetDistanceInVerctorWithSign(x.SegmentLine.GetEndPoint(0), side)
            }).ToList();
            // Same filter as the other finders: only members strictly ahead along the side vector
            // count.
            distancesAndSegment.RemoveAll(x => x.Distance < 0 || x.Distance.IsDoublesEqual(0));
            var distance = distancesAndSegment.OrderBy(x => x.Distance).ToList().FirstOrDefault()?.Line;
            if (distance is not null)
            {
                ret = distance;
            }
        }
        catch
        {

        }
        return ret;
    }
}

public class NearestKingFinder : INearestStudFinder
{
    private readonly Document _doc;
    private readonly List<LineBeamAndSegmentUID> _studSegments;

    public NearestKingFinder(TotalFrame frame, Document doc)
    {
        _doc = doc;
        _studSegments = GetKings(frame, doc);
    }

    public Line FindNearest(XYZ point, XYZ side)
    {
        Line ret = null;
        try
        {
            var distancesAndSegment = _studSegments.Select(x => new
            {
                Line = x.SegmentLine,
                Distance = point.GetDistanceInVerctorWithSign(x.SegmentLine.GetEndPoint(0), side)
            }).ToList();
            distancesAndSegment.RemoveAll(x => x.Distance < 0 || x.Distance.IsDoublesEqual(0));
            var distance = distancesAndSegment.OrderBy(x => x.Distance).ToList().FirstOrDefault()?.Line;
            if ((distance is not null))
            {
                ret = distance;
            }
        }
        catch
        {

        }
        return ret;
    }

    /// <summary>
    /// Starts from a settings object with nothing selected, turns on king openings and clears the
    /// None flag, so the fetch is limited to king segments.
    /// </summary>
    public static List<LineBeamAndSegmentUID> GetKings(TotalFrame frame, Document doc)
    {
        var settings = FetchVerticalLinesAndBeamsSettings.GetNoneSettings();
        settings.OpeningSettings.King = true;
        settings.OpeningSettings.None = false;
        return frame.GetVerticalLinesAndBeams(doc, null, settings).ToList();
    }
}
