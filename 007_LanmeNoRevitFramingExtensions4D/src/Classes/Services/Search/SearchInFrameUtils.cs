using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Services.Search;

public static class SearchInFrameUtils
{
    /// <summary>
    /// Searches for a vertical segment in a total frame based on the specified segment UID - <paramref name="segmentUid"/>.
    /// </summary>
    /// <param name="frame">The total frame to search within.</param>
    /// <param name="doc"> The revit document - <see cref="Document"/>.</param>
    /// <param name="segmentUid">The unique ID of the segment to find.</param>
    /// <param name="includeSegmentsWithNoBeams">Flag indicating whether to include segments with no beams.</param>
    /// <param name="includeKings">Flag indicating whether to include king segments.</param>
    /// <param name="beamNumberInSegment">The beam number within the segment ( because we ahve a join of many face profiles, we need that ).</param>
    /// <param name="allVerticalRealBeamLines">List of all vertical segments that are from a real beam, because, as an example, bottom ja cripple studs aren't from a beam and these aren't important when we look for beams</param>
    /// <returns>The vertical frame segment found based the provided segment beam UID.</returns>
    public static VerticalFrameSegment? FindVerticalSegmentBySegmentUid(
        this TotalFrame frame,
        Document doc,
        string segmentUid,
        bool includeSegmentsWithNoBeams = true,
        bool includeKings = true,
        string beamNumberInSegment = "0",
        List<VerticalFrameSegment>? allVerticalRealBeamLines = null)
    {
        try
        {
            allVerticalRealBeamLines ??= GetSegments(frame, doc, includeSegmentsWithNoBeams, includeKings);

            // find the straight segment first
            var straightSegment = allVerticalRealBeamLines.FirstOrDefault(x => x.UID == segmentUid);

            if (straightSegment != null)
            {
                // then try to find the face segment if exist based on the straigh segment
                var segmentFound = allVerticalRealBeamLines.FindAll(x => x.TMP_TAG3 == segmentUid);
                if (segmentFound.Any())
                {
                    var face = segmentFound.Find(x => x.TMP_TAG2 == beamNumberInSegment);

                    if (face != null)
                    {
                        straightSegment = face;
                    }
                }
            }

            return straightSegment;
        }
        catch
        {
            // ignored
        }

        return null;
    }

    /// <summary>
    /// Gets all vertical segments of a total frame sorted from the start direction - <see cref="TotalFrame.CommonWallFrameInfo.FrameV.StartOfWall"/>.
    /// </summary>
    /// <param name="frame"> Total frame where we search in. </param>
    /// <param name="doc"> The revit document - <see cref="Document"/>.</param>
    /// <param name="includeSegmentsWithNoBeams">Flag indicating whether to include segments with no beams.</param>
    /// <param name="includeKings">Flag indicating whether to include king segments.</param>
    /// <param name="includeAdditionalStuds">Flag indicating whether to include all additional studs that probably are present in frame.</param>
    /// <returns>List of <see cref="VerticalFrameSegment"/> of a total frame sorted from the start direction.</returns>
    public static List<VerticalFrameSegment> GetSegments(
        TotalFrame frame,
        Document doc,
        bool includeSegmentsWithNoBeams = true,
        bool includeKings = true,
        bool includeAdditionalStuds = true)
    {
        return frame.GetVerticalSegmentsSortedFromStart(doc, true, true, includeSegmentsWithNoBeams, includeKings, true, includeAdditionalStuds);
    }

    /// <summary>
    /// Returns a beam number in the profile segment, by the <paramref name="segmentBeamUid"/> provided.
    /// </summary>
    /// <param name="frame"> The <see cref="TotalFrame"/> where we search in. </param>
    /// <param name="segmentBeamUid">The beam Uid that lays in the <see cref="ProfileSegment.TMP_TAG3"/>.</param>
    /// <param name="doc"> The revit document - <see cref="Document"/>.</param>
    /// <returns>A beam number in the segment, when exists, and actually is calculated, otherwise "0".</returns>
    public static string GetBeamNumberInSegment(
        this TotalFrame frame,
        string segmentBeamUid,
        Document doc)
    {
        try
        {
            var segmentInFrame = frame.FindVerticalSegmentByBeamUid(segmentBeamUid);
            if (segmentInFrame != null)
            {
                int beamCounter = 0;
                foreach (var beam in segmentInFrame.GetAllBeams(doc))
                {
                    // check if beam has the same beam vector
                    if (beam.FacingOrientation.IsVectorsEqualAnySide(frame.CommonWallFrameInfo.FrameV.LeftToRight))
                    {
                        if (beam.UniqueId == segmentBeamUid)
                        {
                            return beamCounter.ToString();
                        }

                        beamCounter++;
                    }
                }
            }
        }
        catch
        {
            // ignored
        }

        return "0";
    }

    public static bool IsFrameContainingElement(this TotalFrame frame, Element element)
    {
        try
        {
            if (frame != null && element != null)
            {
                StudType studType;
                return frame.FindAnySegmentByBeamUid(element.UniqueId, out studType) != null;
            }
        }
        catch
        {
            // ignored
        }

        return false;
    }

    public static StudType GetStudTypeOfElement(this TotalFrame frame, Element element)
    {
        StudType studType = StudType.INVALID;
        try
        {
            if (frame != null && element != null)
            {
                frame.FindAnySegmentByBeamUid(element.UniqueId, out studType);
            }
        }
        catch
        {
            // ignored
        }

        return studType;
    }

    /// <summary>
    /// Searches various collections within the given <paramref name="frame"/> to find the vertical segment based on the horizontal <paramref name="segmentUid"/>.
    /// It checks for bottom pads, top cover plates, horizontal nogging segments, and additional horizontal segments.
    /// </summary>
    /// <param name="frame">The total frame to search within.</param>
    /// <param name="doc">The revit document - <see cref="Document"/>.</param>
    /// <param name="segmentUid">The unique identifier of the segment to search for.</param>
    /// <returns>
    /// The newly created <see cref="VerticalFrameSegment"/> based on the found segment type, or `null` if not found.
    /// </returns>
    public static VerticalFrameSegment? FindHorizontalSegmentBySegmentUid(
        this TotalFrame frame,
        Document doc,
        string segmentUid)
    {
        var topBottomSegment = frame.SearchTopBottomSegment(segmentUid);
        if (topBottomSegment != null)
        {
            return new VerticalFrameSegment(topBottomSegment, topBottomSegment.UID);
        }

        var noggingHorSegment = frame.FindHorizontalNoggingSegment(segmentUid);
        if (noggingHorSegment != null)
        {
            return new VerticalFrameSegment(noggingHorSegment, noggingHorSegment.UID);
        }

        var addHorSegment = frame.FindAdditionalHorizontalBySegmentUid(segmentUid)?.CreatedSegment;
        if (addHorSegment != null)
        {
            return new VerticalFrameSegment(addHorSegment, addHorSegment.UID);
        }

        return null;
    }
}
