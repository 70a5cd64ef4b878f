/*
 * Brings a list of current end frame segments to the length and content of a needed list, in
 * place, building each replacement with CloneWithUID from the needed segment and the current one.
 * Equal counts replace every item. A longer needed list first appends the missing segments, then
 * replaces all. A shorter one replaces the shared prefix, removes the surplus segments' framing
 * beams from the document and drops those segments. Every path swallows exceptions.
 */
using System.Collections.Generic;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.Update;

/// <summary>
/// Обновление второстепенных торцевых вертикальных грузовых секций на основе первостепенных.
/// </summary>
public static class EndSegmentUpdaterUtils
{
    /// <summary>
    /// Обновление второстепенных торцевых секций профилей на основе первостепенных.
    /// </summary>
    public static void UpdateCurrentFromNeeded(
        List<EndFrameSegment> neededSideSegments,
        List<EndFrameSegment> currentSideSegments,
        Document doc)
    {
        try
        {
            if (neededSideSegments.Count == currentSideSegments.Count)
            {
                UpdateEqualCountVerticalSideSegmentGroup(currentSideSegments, neededSideSegments);
            }
            else if (neededSideSegments.Count > currentSideSegments.Count)
            {
                UpdateUnEqualCountAddVerticalSideSegmentGroup(currentSideSegments, neededSideSegments);
            }
            else if (neededSideSegments.Count < currentSideSegments.Count)
            {
                UpdateUnEqualCountDeleteVerticalSideSegmentGroup(currentSideSegments, neededSideSegments, doc);
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Обновление не равного количества вертикальных второстепенных секций в меньшую сторону.
    /// </summary>
    private static void UpdateUnEqualCountDeleteVerticalSideSegmentGroup(
        List<EndFrameSegment> toUpdateSegmentGroup,
        List<EndFrameSegment> updateFromSegmentGroup, Document doc)
    {
        try
        {
            // Replacement covers only the needed count, which here is smaller than the current
            // count.
            UpdateEqualCountOrMoreVerticalSideSegmentGroup(toUpdateSegmentGroup, updateFromSegmentGroup);
            if (toUpdateSegmentGroup != null && updateFromSegmentGroup != null)
            {
                if (toUpdateSegmentGroup.Count > 0)
                {
                    // Example: 2 needed and 4 current replace indexes 0 and 1, remove the beams at
                    // 2 and 3, then RemoveRange(2, 2) leaves two segments.
                    for (int i = updateFromSegmentGroup.Count; i < toUpdateSegmentGroup.Count; i++)
                    {
                        // Only FramingBeams[0] of a surplus segment is removed with RemoveAll
                        // before the segment leaves the list.
                        if (toUpdateSegmentGroup[i].ProfileCurve.HasFramingBeams())
                        {
                            try
                            {
                                toUpdateSegmentGroup[i].ProfileCurve.FramingBeamsMngr.FramingBeams[0].RemoveAll(doc);
                            }
                            catch
                            {
                            }
                        }
                    }

                    toUpdateSegmentGroup.RemoveRange(
                        updateFromSegmentGroup.Count,
                        toUpdateSegmentGroup.Count - updateFromSegmentGroup.Count);
                }
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Обновление вертикальных второстепенных секций, когда количество секций равно или больше необходимого.
    /// </summary>
    private static void UpdateEqualCountOrMoreVerticalSideSegmentGroup(
        List<EndFrameSegment> toUpdateSegmentGroup,
        List<EndFrameSegment> updateFromSegmentGroup)
    {
        for (int i = 0; i < updateFromSegmentGroup.Count; i++)
        {
            // CloneWithUID is called on the needed segment with the current one, so the
            // replacement combines the needed data with the segment it replaces.
            toUpdateSegmentGroup[i] = updateFromSegmentGroup[i].CloneWithUID(toUpdateSegmentGroup[i]);
        }
    }

    /// <summary>
    /// Обновление не равного количества вертикальных второстепенных секций в большую сторону.
    /// </summary>
    private static void UpdateUnEqualCountAddVerticalSideSegmentGroup(
        List<EndFrameSegment> toUpdateSegmentGroup,
        List<EndFrameSegment> updateFromSegmentGroup)
    {
        try
        {
            if (toUpdateSegmentGroup != null && updateFromSegmentGroup != null)
            {
                // Missing segments are appended as the needed instances themselves; the pass below
                // then calls CloneWithUID on each with itself.
                for (int i = toUpdateSegmentGroup.Count; i < updateFromSegmentGroup.Count; i++)
                {
                    toUpdateSegmentGroup.Add(updateFromSegmentGroup[i]);
                }
            }

            UpdateEqualCountOrLessVerticalSideSegmentGroup(toUpdateSegmentGroup, updateFromSegmentGroup);
        }
        catch
        {
        }
    }

    /// <summary>
    /// Обновление вертикальных второстепенных секций, когда количество секций одинаковое.
    /// </summary>
    private static void UpdateEqualCountVerticalSideSegmentGroup(
       List<EndFrameSegment> toUpdateSegmentGroup,
       List<EndFrameSegment> updateFromSegmentGroup)
    {
        try
        {
            if (toUpdateSegmentGroup != null && updateFromSegmentGroup != null)
            {
                // The count check is repeated, so a direct call with unequal lists changes
                // nothing.
                if (toUpdateSegmentGroup.Count == updateFromSegmentGroup.Count)
                {
                    UpdateEqualCountOrLessVerticalSideSegmentGroup(toUpdateSegmentGroup, updateFromSegmentGroup);
                }
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Обновление вертикальных второстепенных секций, когда количество секций равно или меньше необходимого.
    /// </summary>
    private static void UpdateEqualCountOrLessVerticalSideSegmentGroup(
       List<EndFrameSegment> toUpdateSegmentGroup,
       List<EndFrameSegment> updateFromSegmentGroup)
    {
        // Indexes the needed list by the current count, so the needed list must be at least as
        // long.
        for (int i = 0; i < toUpdateSegmentGroup.Count; i++)
        {
            toUpdateSegmentGroup[i] = updateFromSegmentGroup[i].CloneWithUID(toUpdateSegmentGroup[i]);
        }
    }
}
