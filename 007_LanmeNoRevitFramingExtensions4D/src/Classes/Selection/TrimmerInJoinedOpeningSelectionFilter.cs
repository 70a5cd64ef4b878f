using System.Collections.Generic;
using System.Linq;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Selection;

/// <summary>
///     Lets through the trimmer studs of joined openings. The frames of each host are read once and kept,
///     so that the joined opening and frame of the picked trimmer are given back without reading them again.
/// </summary>
public class TrimmerInJoinedOpeningSelectionFilter : ISelectionFilter
{
    private readonly ISelectionFilter _studFilter = new StudSelectionFilter();
    private readonly Dictionary<string, WallAndFrames> _framesByHost = new Dictionary<string, WallAndFrames>();

    public bool AllowElement(Element elem)
    {
        try
        {
            return _studFilter.AllowElement(elem) && GetFromCache(elem, out var joinedOpening) != null && joinedOpening != null;
        }
        catch
        {
        }

        return false;
    }

    public bool AllowReference(Reference reference, XYZ position)
    {
        return false;
    }

    /// <summary>The frames of the trimmer's host, and the joined opening whose trimmer it is (null when none).</summary>
    public WallAndFrames GetFromCache(Element trimmer, out FrameOpening joinedOpening)
    {
        joinedOpening = null;
        var host = ExtractFrameRelatedDataFromElement.GetFramedHostObjectFromStud(trimmer);
        if (host == null)
        {
            return null;
        }

        if (!_framesByHost.TryGetValue(host.UniqueId, out var frames))
        {
            frames = WallAndFrames.Get(host);
            _framesByHost[host.UniqueId] = frames;
        }

        joinedOpening = frames?.Frames?
            .Where(x => x?.FrameOpenings != null)
            .SelectMany(x => x.FrameOpenings)
            .FirstOrDefault(x => x.IsJoinedOpening() && IsTrimmerOf(x, trimmer));
        return frames;
    }

    private static bool IsTrimmerOf(FrameOpening joinedOpening, Element trimmer)
    {
        return new[] { joinedOpening }.Concat(joinedOpening.GetSingleFrameOpenings(false))
            .Any(x => x?.TrimmerStudsManager?.SearchStudManagerByBeamUid(trimmer.UniqueId) != null);
    }
}
