/*
 * Holds the shared state that cripple updaters for an opening work from, and decides how many
 * cripple framing beams a segment should carry. The constructor only stores its arguments and
 * takes the document from the framing host. The static helpers work without an instance.
 */
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Intersect;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using System.Collections.Generic;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings;

public class CrippleUpdaterBase
{
    protected readonly List<VerticalFrameSegment> TopCripplesFroBottomCrippleAlign;
    protected readonly List<VerticalFrameSegment> _verticalSegmenstForCripples;
    protected readonly FramingHost _frameHost;
    protected readonly TotalFrame _frame;
    protected readonly Document _doc;
    protected readonly FrameOpening _fOpening;
    protected readonly IProfileIntersectionProvider _intersectManager;
    protected readonly Level _frameHostLevel;

    public CrippleUpdaterBase(List<VerticalFrameSegment> topCripplesFroBottomCrippleAlign,
        List<VerticalFrameSegment> verticalSegmenstForCripples, FramingHost frameHost, TotalFrame frame,
        FrameOpening fOpening, IProfileIntersectionProvider intersectManager, Level frameHostLevel)
    {
        TopCripplesFroBottomCrippleAlign = topCripplesFroBottomCrippleAlign;
        _verticalSegmenstForCripples = verticalSegmenstForCripples;
        _frameHost = frameHost;
        _frame = frame;
        _doc = frameHost.Document;
        _fOpening = fOpening;
        _intersectManager = intersectManager;
        _frameHostLevel = frameHostLevel;
    }

    /// <summary>
    /// Example: with neededCount 3, a side-cut profile opening whose side cripple goes with the
    /// main cripples asks RemoveAddSegmentFramingBeams for 4 beams. Any other opening asks for 3.
    /// </summary>
    public static void AddRemoveCrippleFramingBeams(int neededCount, FrameOpening fOpening, VerticalFrameSegment segment,
        Document doc)
    {
        if (IsSideProfileOpeningSideCrippleTogetherWithMainCripples(fOpening))
        {
            UtilsWallPlus.RemoveAddSegmentFramingBeams(segment, neededCount + 1, doc);
            return;
        }

        UtilsWallPlus.RemoveAddSegmentFramingBeams(segment, neededCount, doc);
    }

    public static bool IsSideProfileOpeningSideCrippleTogetherWithMainCripples(FrameOpening fOpening)
    {
        if (fOpening == null)
        {
            return false;
        }

        // A null opening or a missing OpeningInfo gives false, so such openings get the plain
        // count.
        return fOpening.OpeningInfo?.HasProfileAndIsSideCutOutOpening(true) ?? false;
    }
}
