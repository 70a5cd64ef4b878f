/*
 * Extension methods that gather the vertical segments of a TotalFrame and the Revit beam instances
 * built from them. GetStudSegments is the shared traversal over the vertical segment groups and,
 * optionally, the middle stud, and the two tuple-returning methods build on it by pairing each
 * segment with a double. Every method except GetStudSegments swallows exceptions and returns what
 * it had collected so far, so a failure yields a partial or empty list rather than an error.
 */
using System;
using System.Collections.Generic;
using LanmeNo.CollectionExtensions;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Horizontal;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using LanmeNo.Revit.FramingExtensions4D.Frame;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses
{
    public static class TotalFrameGetElementsExtensions
    {
        /// <summary>
        /// Lazy iterator: nothing runs until the result is enumerated. A null frame or null group
        /// collection yields no group segments, and null groups and null segments are skipped. The
        /// middle stud segment comes last, and only when it is requested and present.
        /// </summary>
        public static IEnumerable<VerticalFrameSegment> GetStudSegments(this TotalFrame frame, bool includeMiddleStuds = false)
        {

            if (frame?.VerticalSegmentGroups != null)
            {
                foreach (var segmentGroup in frame?.VerticalSegmentGroups)
                {
                    if (segmentGroup?.Segments != null)
                    {
                        foreach (var segment in segmentGroup.Segments)
                        {
                            if (segment != null)
                            {
                                yield return segment;
                            }
                        }
                    }
                }
            }

            if (includeMiddleStuds)
            {
                if (frame?.MiddleStudManager?.Segment != null)
                {
                    yield return frame.MiddleStudManager.Segment;
                }
            }
        }

        /// <returns>
        /// Value of tuple is a spacing between studs
        /// </returns>
        public static List<Tuple<VerticalFrameSegment, double>> GetStudSegmentsWithSpacing(this TotalFrame frame, bool includeMiddleStuds = false)
        {
            var verticalSegments = new List<Tuple<VerticalFrameSegment, double>>();

            try
            {
                // Because GetStudSegments is lazy, an exception during enumeration (for example a
                // null CommonWallFrameInfo) stops the loop, and the catch keeps only the tuples
                // added before it.
                frame?.GetStudSegments(includeMiddleStuds).ForEachExt(x =>
                {
                    // Every stud is paired with the same frame-wide spacing value, which is read
                    // again for each element.
                    verticalSegments.Add(new Tuple<VerticalFrameSegment, double>(x, frame.CommonWallFrameInfo.SPLM));
                });
            }
            catch
            {
                // ignored
            }

            return verticalSegments;
        }

        public static List<Tuple<VerticalFrameSegment, double>> GetStudAndAdditionalStudSegmentsSortedFromStart(this TotalFrame frame, Document doc, FamilySymbol framingSymbol, bool addTJoins = true, bool addOpeningStuds = false, bool includeMiddleStuds = false)
        {
            var verticalSegments = new List<Tuple<VerticalFrameSegment, double>>();

            try
            {
                if (frame != null)
                {
                    // Regular studs, plus the middle stud if requested, come first with the frame
                    // spacing. Additional vertical elements are then appended after them in
                    // manager order.
                    verticalSegments.AddRange(frame.GetStudSegmentsWithSpacing(includeMiddleStuds));

                    if (frame.AdditionalElementsManager?.Vertical != null)
                    {

                        foreach (var data in frame.AdditionalElementsManager.Vertical)
                        {
                            if (data?.CreatedSegment != null)
                            {
                                // A new segment is built from the created segment's curve with the
                                // fixed arguments 1 and FrameSide.Left, and is then given the
                                // source's own ProfileCurve object, so the two segments share it.
                                var student = new VerticalFrameSegment(data.CreatedSegment.ProfileCurve.GetCurve(), 1, FrameSide.Left);

                                student.ProfileCurve = data.CreatedSegment.ProfileCurve;

                                // For additional studs the double is the lock-to-element offset,
                                // not the frame spacing. A null in the Settings chain throws,
                                // which ends collection with what was gathered so far.
                                verticalSegments.Add(new Tuple<VerticalFrameSegment, double>(student, data.Settings.LockToElementSettings.Offset));
                            }
                        }
                    }
                }
            }
            catch
            {
                // ignored
            }

            return verticalSegments;
        }

        /// <summary>
        /// Collects beams only from the segments in the vertical groups; the middle stud's beams
        /// come from GetMiddleStudBeams.
        /// </summary>
        public static List<FamilyInstance> GetStudBeams(this TotalFrame frame, Document doc)
        {
            var allBeams = new List<FamilyInstance>();

            try
            {
                if (frame?.VerticalSegmentGroups != null)
                {
                    foreach (var group in frame.VerticalSegmentGroups)
                    {
                        group?.Segments?.ForEach(x =>
                        {
                            if (x != null)
                            {
                                // Beams are appended segment by segment in group order, and
                                // nothing is deduplicated.
                                allBeams.AddRange(x.GetAllBeams(doc));
                            }
                        });
                    }
                }
            }
            catch
            {
                // ignored
            }

            return allBeams;
        }

        public static List<FamilyInstance> GetMiddleStudBeams(this TotalFrame frame, Document doc)
        {
            try
            {
                if (frame?.MiddleStudManager?.Segment != null)
                {
                    // Returns the segment's list as it is. A null frame, manager or segment, or a
                    // failing lookup, gives a new empty list instead.
                    return frame.MiddleStudManager.Segment.GetAllBeams(doc);
                }
            }
            catch
            {
                // ignored
            }

            return new List<FamilyInstance>();
        }

    }
}
