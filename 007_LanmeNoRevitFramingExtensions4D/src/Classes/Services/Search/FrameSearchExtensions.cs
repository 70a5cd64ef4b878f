using System.Collections.Generic;
using System.Linq;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Header;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Services.Search;

public static class FrameSearchExtensions
{
    /// <summary>
    /// Searches for a bottom cripple stud wiht the specified unique ID (UID) within the given frame.
    /// </summary>
    /// <param name="frame">The total frame to search within.</param>
    /// <param name="studUid">The unique ID of the stud to find.</param>
    /// <returns>The vertical frame segment representing the found cripple stud, or null if not found.</returns>
    public static VerticalFrameSegment? SearchBottomCrippleStuds(
        this TotalFrame frame,
        string studUid)
    {
        var foundCripple = SearchCrippleManagerStuds(frame.GetAllBottomCrippleManagers(), studUid);

        // here we can search for bottom cripple studs in the rigde case
        foundCripple ??= SearchCrippleRidgeManagerStuds(frame.GetAllBottomCrippleRidgeManagers(), studUid);
        return foundCripple;
    }

    /// <summary>
    /// Searches for a top cripple stud with the specified unique ID (UID) within the given frame.
    /// </summary>
    /// <param name="frame">The total frame to search within.</param>
    /// <param name="studUid">The unique ID of the stud to find.</param>
    /// <returns>The vertical frame segment representing the found cripple stud, or null if not found.</returns>
    public static VerticalFrameSegment? SearchTopCrippleStuds(
        this TotalFrame frame,
        string studUid)
    {
        var foundCripple = SearchCrippleManagerStuds(frame.GetAllTopCrippleManagers(), studUid);

        // here we can search for top cripple studs in the rigde case
        foundCripple ??= SearchCrippleRidgeManagerStuds(frame.GetAllTopCrippleRidgeManagers(), studUid);
        return foundCripple;
    }

    /// <summary>
    /// Helps to search in <see cref="IEnumerable{T}"/> of <see cref="CrippleStudManager"/> for the cripple stud with the specified unique ID (UID).
    /// </summary>
    /// <param name="crippleManagers">The stud managers to search within.</param>
    /// <param name="studUid">The unique ID of the stud to find.</param>
    /// <returns>The vertical frame segment representing the found cripple stud, or null if not found. </returns>
    private static VerticalFrameSegment? SearchCrippleManagerStuds(IEnumerable<CrippleStudManager> crippleManagers, string studUid)
    {
        foreach (CrippleStudManager crippleMng in crippleManagers)
        {
            var foundItem = crippleMng.SearchStudManagerByBeamUid(studUid);
            if (foundItem != null)
            {
                return foundItem;
            }
        }

        return null;
    }

    /// <summary>
    /// Helps to search in <see cref="IEnumerable{T}"/> of <see cref="TopRidgeCrippleManager"/> for the cripple stud with the specified unique ID (UID).
    /// </summary>
    /// <param name="crippleRidgeManagers">The stud managers to search within.</param>
    /// <param name="studUid">The unique ID of the stud to find.</param>
    /// <returns>The vertical frame segment representing the found cripple stud, or null if not found. </returns>
    private static VerticalFrameSegment? SearchCrippleRidgeManagerStuds(
        IEnumerable<TopRidgeCrippleManager> crippleRidgeManagers,
        string studUid)
    {
        foreach (var crippleRidgeMng in crippleRidgeManagers)
        {
            var foudCripple = crippleRidgeMng.CrippleRidges.Find(x => x.ProfileCurve.FramingBeamsMngr.IsBeamPresent(studUid));

            if (foudCripple != null)
            {
                return foudCripple;
            }
        }

        return null;
    }

    /// <summary>
    /// Gets all top cripple stud managers from the specified total frame.
    /// </summary>
    /// <param name="frame">The total frame to get the cripple stud managers from.</param>
    /// <returns>An IEnumerable containing all top cripple stud managers.</returns>
    private static IEnumerable<CrippleStudManager> GetAllTopCrippleManagers(this TotalFrame frame)
    {
        if (frame != null && frame.HasFrameOpenings())
        {
            foreach (var fOpening in frame.FrameOpenings)
            {
                if (fOpening != null)
                {
                    if (fOpening.TopCrippleStudsManager != null)
                    {
                        yield return fOpening.TopCrippleStudsManager;
                    }

                    if (fOpening.IsJoinedOpening() && fOpening.JoinedOpening.TopCrippleManagers != null)
                    {
                        foreach (var crippletMngr in fOpening.JoinedOpening.TopCrippleManagers)
                        {
                            yield return crippletMngr;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Gets all top cripple header stud managers from the specified total frame.
    /// </summary>
    /// <param name="frame">The total frame to get the cripple stud managers from.</param>
    /// <returns>An IEnumerable containing all top cripple stud managers.</returns>
    private static IEnumerable<TopRidgeCrippleManager> GetAllTopCrippleRidgeManagers(this TotalFrame frame)
    {
        if (frame != null && frame.HasFrameOpenings())
        {
            foreach (var fOpening in frame.FrameOpenings)
            {
                if (fOpening?.HeaderFrame is { TopCripleRidges: not null })
                {
                    yield return fOpening.HeaderFrame.TopCripleRidges;
                }
            }
        }
    }

    /// <summary>
    /// Gets all bottom cripple header stud managers from the specified total frame.
    /// </summary>
    /// <param name="frame">The total frame to get the cripple stud managers from.</param>
    /// <returns>An IEnumerable containing all top cripple stud managers.</returns>
    private static IEnumerable<TopRidgeCrippleManager> GetAllBottomCrippleRidgeManagers(this TotalFrame frame)
    {
        if (frame != null && frame.HasFrameOpenings())
        {
            foreach (var fOpening in frame.FrameOpenings)
            {
                if (fOpening?.SillFrame is { TopCripleRidges: not null })
                {
                    yield return fOpening.SillFrame.TopCripleRidges;
                }
            }
        }
    }

    /// <summary>
    /// Gets all bottom cripple stud managers from the specified total frame.
    /// </summary>
    /// <param name="frame">The total frame to get the cripple stud managers from.</param>
    /// <returns>An IEnumerable containing all bottom cripple stud managers.</returns>
    private static IEnumerable<CrippleStudManager> GetAllBottomCrippleManagers(this TotalFrame frame)
    {
        if (frame != null && frame.HasFrameOpenings())
        {
            foreach (var fOpening in frame.FrameOpenings)
            {
                if (fOpening != null)
                {
                    if (fOpening.BottomCrippleStudsManager != null)
                    {
                        yield return fOpening.BottomCrippleStudsManager;
                    }

                    if (fOpening.IsJoinedOpening() && fOpening.JoinedOpening.BottomCrippleManagers != null)
                    {
                        foreach (var crippletMngr in fOpening.JoinedOpening.BottomCrippleManagers)
                        {
                            yield return crippletMngr;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Gets all cripple stud managers from the specified total frame.
    /// </summary>
    /// <param name="frame">The total frame to get the cripple stud managers from.</param>
    /// <returns>An IEnumerable containing all cripple stud managers.</returns>
    public static IEnumerable<CrippleStudManager> GetAllCrippleManagers(this TotalFrame frame)
    {
        // so we need to iterate through all openings in the frame and get the cripple stud managers
        return frame.GetAllTopCrippleManagers().Concat(frame.GetAllBottomCrippleManagers());
    }

    /// <summary>
    /// Search the sill pad or top cover plate by <paramref name="segmentUid"/>,
    /// when they are from a plate, not a beam and cannot be found by <see cref="ProfileCurveExtensions.FramingBeamsMngr"/>.
    /// </summary>
    /// <param name="frame">The frame whre we search in</param>
    /// <param name="segmentUid">Revit element UID of the segment.</param>
    /// <returns><see cref="ProfileSegment"/> that has the Bottom Pad or Top Cover Plate with provided UID.</returns>
    public static ProfileSegment? SearchTopBottomSegment(this TotalFrame frame, string segmentUid)
    {
        ProfileSegment? segment = null;
        // first search in the bottom pads
        segment = frame != null ? SegmentsInFameExtensions.FindBottomProfileSegment(frame, segmentUid) : null;

        segment ??= frame?.GetBottomPadSegments()?.Find(seg => seg.UID == segmentUid);

        // only when we didn't find in the bottom, search in the top
        segment ??= frame != null ? SegmentsInFameExtensions.FindTopProfileSegment(frame, segmentUid) : null;

        segment ??= frame?.GetTopCoverPlateSegments()?.Find(seg => seg.UID == segmentUid);
        return segment;
    }
}
