/*
 * Resolves framing data from selected Revit elements. A stud yields its StudInfo, and from that
 * the code finds the frame host, the frame that holds the stud, or a framed opening. Assemblies
 * yield their frame hosts. Results for one frame or for all frames of a host are packed into
 * WallAndFrames objects. Most methods wrap their work in an empty catch, so a failed lookup comes
 * back as null or as an empty or partial list. TakeAllFramesPartWorkaround widens WallAndFrames so
 * that each host wall also carries the frames of its parts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.CollectionExtensions;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.PartUtilities;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.Parts;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.Search;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Selection;

public static class ExtractFrameRelatedDataFromElement
{
    /// <summary>
    /// Collects hosts from every assembly and keeps only the first host seen for each
    /// DirectFrameHost id, so two assemblies over one wall give one entry. A null or empty list
    /// gives an empty result. An exception stops the loop and returns what was gathered so far.
    /// </summary>
    public static List<FramingHost> GetFrameHostsFromAssemblies(List<AssemblyInstance> assemblies, Document doc,
        FrameAssemblyType frameAssemblyType)
    {
        var frameHosts = new List<FramingHost>();
        try
        {
            if (assemblies != null && assemblies.Count > 0)
            {
                foreach (var ass in assemblies)
                    foreach (var frameHost in GetFrameHostFromAssemblie(ass, frameAssemblyType))
                        if (frameHost != null)
                            if (!frameHosts.Any(x => x != null && x.DirectFrameHost.Id == frameHost.DirectFrameHost.Id))
                                frameHosts.Add(frameHost);
            }
        }
        catch
        {
        }

        return frameHosts;
    }

    /// <summary>
    /// For the old assembly type, members are read through their stud info and reduced to one host
    /// per FrameUID. For any other type, the assembly's main part is the single host. Null input, a
    /// missing main part or any exception yields an empty list, not null.
    /// </summary>
    public static List<FramingHost> GetFrameHostFromAssemblie(AssemblyInstance ass, FrameAssemblyType frameAssemblyType)
    {
        try
        {
            if (ass != null)
            {
                // Members that link to a connected wall are skipped before stud info is read, and
                // hosts without frame info are dropped last. This branch returns its list even
                // when it is empty, so the main-part path is not tried.
                if (frameAssemblyType == FrameAssemblyType.Old)
                    return ass.GetMembers()
                        .Where(x => !BeamCreator.IsLinkToConnectedWall(x))
                        .Select(StudInfo.GetStudInfoFromElement)
                        .Where(x => x != null)
                        .DistinctByExt(x => x.FrameUID)
                        .Select(x => x.GetFrameHost(ass.Document))
                        .Where(x => x != null)
                        .Where(TotalFrameUtils.HasFrameInfo)
                        .ToList();
                if (AssemblyPartsByConfigUtilities.GetMainPartFromAssemblie(ass) is { } part)
                    return new List<FramingHost> { new(part) };
            }
        }
        catch
        {
        }

        return new List<FramingHost>();
    }

    /// <summary>
    /// Returns null when the stud is null, has no stud info or no host, or when any step throws.
    /// </summary>
    public static FramingHost GetFramedHostObjectFromStud(this Element stud)
    {
        FramingHost host = null;
        try
        {
            if (stud != null)
            {
                var studInfo = StudInfo.GetStudInfoFromElement(stud);
                if (studInfo?.GetFrameHost(stud.Document) is { } frameHost) host = frameHost;
            }
        }
        catch
        {
        }

        return host;
    }

    /// <summary>
    /// Finds the stud's host, loads all of that host's frames and picks the one that holds the
    /// stud. Returns null on a null stud, missing info or host, a null frame list, no match, or an
    /// exception.
    /// </summary>
    public static TotalFrame GetFrameFromStud(Element stud,
        Func<TotalFrame, Element, bool> belongsToFramePredicate = null)
    {
        try
        {
            if (stud != null)
            {
                var studInfo = StudInfo.GetStudInfoFromElement(stud);
                if (studInfo != null)
                {
                    var frameHost = studInfo.GetFrameHost(stud.Document);
                    if (frameHost != null)
                    {
                        var totalFrames = frameHost.GetTotalFramesFromElement();
                        if (totalFrames != null)
                        {
                            // A host with exactly one frame returns it without running the
                            // predicate.
                            if (totalFrames.Count == 1) return totalFrames[0];

                            // The default predicate matches a frame when one of its segments has
                            // the stud's UniqueId as its beam uid. For example, with three frames
                            // where only the second lists that id, the second is returned.
                            belongsToFramePredicate ??= (frame, element) =>
                                frame.FindAnySegmentByBeamUid(element.UniqueId, out _) != null;

                            return totalFrames.FirstOrDefault(x => belongsToFramePredicate.Invoke(x, stud));
                        }
                    }
                }
            }
        }
        catch
        {
        }

        return null;
    }


    public static WallAndFrames GetFrameAndHostFromStud(Element stud,
        Func<TotalFrame, Element, bool> belongsToFramePredicate = null, bool getAllFramesOfStudHost = false)
    {
        WallAndFrames wallAndFrames = null;
        try
        {
            var frameHost = GetFramedHostObjectFromStud(stud);
            var frame = GetFrameFromStud(stud, belongsToFramePredicate);
            if (frameHost != null && frame != null)
            {
                wallAndFrames = new WallAndFrames(frameHost);
                wallAndFrames.AddFrame(frame);
            }

            // When getAllFramesOfStudHost is set, the single-frame object built above is replaced
            // by the host's full set of frames, which may be null.
            if (getAllFramesOfStudHost) return GetAllFramesAndHostFromStud(stud, belongsToFramePredicate);
        }
        catch
        {
        }

        return wallAndFrames;
    }

    /// <summary>
    /// WallAndFrames.Get builds the full frame set for the stud's host. Returns null when no host
    /// is found or a call throws.
    /// </summary>
    public static WallAndFrames GetAllFramesAndHostFromStud(Element stud,
        Func<TotalFrame, Element, bool> belongsToFramePredicate = null)
    {
        try
        {
            var frameHost = GetFramedHostObjectFromStud(stud);
            if (frameHost != null) return WallAndFrames.Get(frameHost);
        }
        catch
        {
        }

        return null;
    }


    /// <summary>
    /// Returns null when either argument is null, the stud has no info, or the lookup throws.
    /// </summary>
    public static Element GetFramedOpeningFromStud(Document doc, Element stud)
    {
        Element opening = null;
        try
        {
            if (stud != null && doc != null)
            {
                var studInfo = StudInfo.GetStudInfoFromElement(stud);
                if (studInfo != null) opening = studInfo.GetOpening(doc);
            }
        }
        catch
        {
        }

        return opening;
    }


    /// <summary>
    ///     Обходит ошибку получения парт общей стены с любого экземпляра
    /// </summary>
    /// <param name="frameHosts"></param>
    /// <returns></returns>
    public static List<WallAndFrames> TakeAllFramesPartWorkaround(List<WallAndFrames> frameHosts)
    {
        // Frame assignments are deferred to the commits that run after both loops. An exception in
        // either loop therefore returns frameHosts as passed in, with no entry's Frames changed.
        try
        {
            var total = new List<WallAndFrames>();
            var commits = new List<Action>();
            foreach (var wallAndFrame in frameHosts)
                if (wallAndFrame.FrameHost.DirectFrameHost is HostObject)
                {
                    // ToList copies the existing frames, so the additions below leave the entry's
                    // current list alone. An entry with no frames starts from a fresh lookup on
                    // its host.
                    var frames = wallAndFrame.Frames.Any()
                        ? wallAndFrame.Frames.ToList()
                        : new FramingHost(wallAndFrame.FrameHost.DirectFrameHost).GetTotalFramesFromElement();
                    // Appends the frames of every part cut from the wall.
                    foreach (var part in wallAndFrame.FrameHost.DirectFrameHost.GetAllParts())
                        frames.AddRange(new FramingHost(part).GetTotalFramesFromElement());
                    commits.Add(() => wallAndFrame.Frames = frames);
                    total.Add(wallAndFrame);
                }

            // An entry whose direct host is a Part is replaced by an entry for its parent wall.
            // Entries that are neither HostObject nor Part are left out of the result.
            foreach (var wallAndFrame in frameHosts)
                if (wallAndFrame.FrameHost.DirectFrameHost is Part)
                {
                    var partParent = (wallAndFrame.FrameHost.DirectFrameHost as Part).GetPartParent();
                    // Each new parent entry is added to total, so a second part of the same wall
                    // finds it here. For example, parts P1 and P2 of an unselected wall W give one
                    // entry for W.
                    if (total.Find(x => x.FrameHost.DirectFrameHost.Id == partParent.Id) == null)
                    {
                        var tTotalFrames = new FramingHost(partParent).GetTotalFramesFromElement();

                        // Part frames come from ParentHost's parts, while the wall's own frames
                        // above come from partParent.
                        foreach (var part in wallAndFrame.FrameHost.ParentHost.GetAllParts())
                            tTotalFrames.AddRange(new FramingHost(part).GetTotalFramesFromElement());

                        var newTotalWallAndFrame = new WallAndFrames(new FramingHost(partParent))
                            { Frames = tTotalFrames };
                        total.Add(newTotalWallAndFrame);
                    }
                }

            commits.ForEach(commit => commit());
            frameHosts = total;
        }
        catch
        {
        }

        return frameHosts;
    }

    /// <summary>
    /// Gives the same result as GetFrameAndHostFromStud with the default predicate. It has no catch
    /// of its own, but both lookups it calls return null on error.
    /// </summary>
    public static WallAndFrames GetSingleWallAndFrameFromStud(FamilyInstance selectedStud)
    {
        WallAndFrames wallAndFrames = null;
        var frameHost = GetFramedHostObjectFromStud(selectedStud);
        var frame = GetFrameFromStud(selectedStud);

        if (frameHost != null && frame != null)
        {
            wallAndFrames = new WallAndFrames(frameHost);
            wallAndFrames.AddFrame(frame);
        }

        return wallAndFrames;
    }
}
