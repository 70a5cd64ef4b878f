/*
 * Builds the header-frame studs that line up with the opening's vertical members. It reads the
 * opening's trimmer beams once and turns each into an oriented bounding box that studs must avoid.
 * It then reads the top cripple and top trimmer lines, extends each without bounds, and cuts it
 * between the profile's bottom and top lines. Each cut that meets both lines and misses every box
 * becomes a bottom-to-top VerticalFrameSegment on the datum plane, tagged with the UIDs of the top
 * and bottom profile lines it meets. The returned group is the input that
 * HeaderFrameStudUpdater.Update takes.
 */
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.HeaderFrame
{
    public class HeaderFrameStudsCalculatorAllignWithOpeningVerticals : HeaderFrameStudsCalculatorBase
    {
        public HeaderFrameStudsCalculatorAllignWithOpeningVerticals(WallFramingManager framingManager, FamilySymbol verticalSymbol, MakeshiftHeaderFrameProfile profile) : base(framingManager, verticalSymbol, profile)
        {
        }

        public VerticalFrameSegmentGroup GetNeededVerticalGroup(Frame.FrameSide frameSide, DataClasses.Opening.FrameOpening fOpening)
        {
            var group = new VerticalFrameSegmentGroup(frameSide, 0);
            // One box is made per trimmer entry that has a beam; entries whose SegmentBeam is
            // null add no box, so they never block a stud.
            var boundingBoxes = new List<Bounding.OrientedBoundingBoxFromElements>();
            var settings = Services.GetFrameElement.FetchOpeningVerticalLinesAndBeamsSettings.GetNoneSettings();
            settings.Trimmer = true;
            var protectionBeams = DataClasses.TotalFrameUtils.GetOpeningBeamsVerticalLinesAndBeams(_doc, fOpening, settings, null, _framingManager.Frame);
            foreach (var item in protectionBeams)
            {
                if (item.SegmentBeam != null)
                {
                    var bb = new Bounding.OrientedBoundingBoxFromElements(_framingManager.DatumPlane.Normal, _framingManager.DatumPlane.LeftToRight, _framingManager.DatumPlane.BottomToTop);
                    bb.Add(new List<FamilyInstance>() { item.SegmentBeam });
                    boundingBoxes.Add(bb);
                }
            }
            // A second, separate settings object asks only for top cripples and top trimmers,
            // and these lines are the stud positions to copy.
            var s2 = Services.GetFrameElement.FetchOpeningVerticalLinesAndBeamsSettings.GetNoneSettings();
            s2.TopCripple = true;
            s2.TopTrimmer = true;
            var es = DataClasses.TotalFrameUtils.GetOpeningBeamsVerticalLinesAndBeams(_doc, fOpening, s2, null, _framingManager.Frame);
            int i = 0;
            foreach (var item in es)
            {
                // The member line is made unbound so it still reaches the sloped top and
                // bottom profile lines where the member itself is shorter.
                var ll = LineUtils.MakeLineUnbound(item.SegmentLine);
                var t = HeaderFrameProfileUtils.GetIntersectionPoint(_profile.Top, ll, out var topLine);
                var b = HeaderFrameProfileUtils.GetIntersectionPoint(_profile.Bottom, ll, out var bottomLine);
                // Either intersection may be null when the line passes beside the profile, and
                // such positions are dropped.
                if (b != null && t != null)
                {
                    var insertLine = LineUtils.NewLineBound(b, t);
                    if (insertLine != null)
                    {
                        // A stud that would cross a trimmer beam's box is dropped, so a
                        // position a trimmer already fills is not doubled.
                        if (!boundingBoxes.Any(x => x.IsIntersecting(insertLine)))
                        {
                            // The index i grows only for kept segments, so the indexes stay
                            // consecutive with no gaps even when positions are dropped.
                            var studSegment = new DataClasses.VerticalFrameSegment(CurveUtils.MakeCurveGoDirection(_framingManager.DatumPlane.PushCurveOnPlane(insertLine, false), _framingManager.DatumPlane.BottomToTop) as Line, i++, frameSide);
                            studSegment.TopUID = topLine.SegmentUID;
                            studSegment.BottomUID = bottomLine.SegmentUID;
                            group.Segments.Add(studSegment);
                        }
                    }
                }
            }
            return group;
        }
    }
}
