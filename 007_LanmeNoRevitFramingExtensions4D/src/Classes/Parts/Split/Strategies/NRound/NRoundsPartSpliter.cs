/*
 * Runs one or two division rounds over a sheathing part and then its pieces, using the frame host,
 * connection settings, join info, start-to-end direction and layout given once to the constructor.
 * SplitNRounds sorts the curves by direction and calls SplitRound for each round. SplitRound cuts
 * the curves to each piece with GetCurvesInsidePart where asked and divides through Divide. It
 * then sets build-in-place and the gap and profile on each new maker, and commits once per round.
 * The second round finds its pieces only after the first round's commit.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.PartUtilities;
using LanmeNo.Geometry;
using LanmeNo.Revit.Extentions;
using LanmeNo.Revit.Extentions.InsertElements;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Sheathing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.PartIntersections;
using LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;
using LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;
using static LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Split.PartSplitter;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.NRound
{
    /// <summary>
    ///     Divides a sheathing part by its division curves in rounds by the split priority: first the vertical curves
    ///     (parallel to the frame's bottom-to-top) or the horizontal ones, then each part the first round gave by the
    ///     other curves, cut to that part's profile. Each division takes the layout's gap and division profile of its
    ///     direction and the parts their build-in-place setting. Together, all curves divide the part at once.
    /// </summary>
    public class NRoundsPartSpliter
    {
        /// <summary>
        /// The frame vectors (bottom-to-top, normal) and the parent host sort the curves, find the
        /// second-round pieces and place the sketch plane.
        /// </summary>
        private readonly FramingHost _frameHost;
        /// <summary>
        /// The connection settings, join info and start-to-end direction are passed unchanged to
        /// SetBuildInPlaceForSplitterPart for every divided part.
        /// </summary>
        private readonly PartConnectionSettings _startConnectionSettings;
        private readonly PartConnectionSettings _endConnectionSettings;
        private readonly PartJoinInfo _partJoinInfo;
        private readonly XYZ _starToEndDirection;
        /// <summary>
        /// Source of the vertical and horizontal gaps and division profiles set on each part maker.
        /// </summary>
        private readonly SheathingLayout _sheathingLayout;

        public NRoundsPartSpliter(FramingHost frameHost, PartConnectionSettings startConnectionSettings,
            PartConnectionSettings endConnectionSettings, PartJoinInfo partJoinInfo, XYZ starToEndDirection,
            SheathingLayout sheathingLayout)
        {
            _frameHost = frameHost;
            _startConnectionSettings = startConnectionSettings;
            _endConnectionSettings = endConnectionSettings;
            _partJoinInfo = partJoinInfo;
            _starToEndDirection = starToEndDirection;
            _sheathingLayout = sheathingLayout;
        }

        public void SplitNRounds(Part part, List<SplittingCurve> divisionCurves, SplitPriorityMode splitMode)
        {
            // A null part, null curves or an empty list returns without touching the document.
            if (part == null || divisionCurves == null || divisionCurves.Count == 0)
            {
                return;
            }

            var bottomToTop = _frameHost.Fv.BottomToTop;
            // A curve counts as vertical only when parallel to bottom-to-top; every other
            // direction, sloped ones included, falls into otherCurves.
            var verticalCurves = divisionCurves.Where(x => x.SplitCurve.AreParallel(bottomToTop)).ToList();
            var otherCurves = divisionCurves.Except(verticalCurves).ToList();

            // Together mode divides once with all curves and passes isVertical true, so the whole
            // division takes the vertical gap and profile, and no second round runs.
            if (splitMode == SplitPriorityMode.HorizontalAndVerticalTogether)
            {
                SplitRound(new List<Part> { part }, divisionCurves, true, false);
                return;
            }

            bool horizontalFirst = splitMode == SplitPriorityMode.HorizontalFirst;
            // The first round works on the whole part with uncut curves: HorizontalFirst gives
            // otherCurves with horizontal settings, and every other mode gives verticalCurves with
            // vertical settings.
            SplitRound(new List<Part> { part }, horizontalFirst ? otherCurves : verticalCurves, !horizontalFirst, false);

            // The second-round pieces are all parts of the parent host that name the original part
            // as their source host element, read after the first round has committed.
            var partsOfSecondRound = _frameHost.ParentHost.GetAllParts()
                .Where(x => x.GetSourceElementIds().Any(source => source.HostElementId == part.Id))
                .ToList();
            // When the first round made no pieces (no curves, or a failed division), the second
            // round works on the original part itself.
            if (partsOfSecondRound.Count == 0)
            {
                partsOfSecondRound.Add(part);
            }

            // The second round takes the remaining curves with the opposite settings, each cut to
            // the piece it falls in, since a curve laid over the whole part may miss or overshoot
            // a piece.
            SplitRound(partsOfSecondRound, horizontalFirst ? verticalCurves : otherCurves, horizontalFirst, true);
        }

        private void SplitRound(List<Part> parts, List<SplittingCurve> curves, bool isVertical, bool cutToPartProfile)
        {
            // An empty curve list skips the round, including its commit.
            if (curves.Count == 0)
            {
                return;
            }

            foreach (var part in parts)
            {
                // A piece that no curve crosses is left whole.
                var partCurves = cutToPartProfile ? GetCurvesInsidePart(part, curves) : curves;
                if (partCurves.Count == 0)
                {
                    continue;
                }

                var partMaker = Divide(part, partCurves);
                // A failed division leaves the piece as it is, with no build-in-place, gap or
                // profile set.
                if (partMaker == null)
                {
                    continue;
                }

                SetBuildInPlaceForSplitterPart(part, _starToEndDirection, _startConnectionSettings, _endConnectionSettings, _partJoinInfo);

                if (isVertical)
                {
                    PartSplittingUtils.SetVerticalGapAndDivisionProfile(partMaker, _sheathingLayout);
                }
                else
                {
                    PartSplittingUtils.SetHorizontalGapAndDivisionProfile(partMaker, _sheathingLayout);
                }
            }

            // One commit per round, after all pieces, before SplitNRounds looks up the new parts.
            GlobalTransaction.CommitTransactionWallPlus();
        }

        private List<SplittingCurve> GetCurvesInsidePart(Part part, List<SplittingCurve> curves)
        {
            // Each kept curve is a clone whose ends are moved to this piece's outline. Curves not
            // crossing the outline on both sides of their middle are dropped. Example: a curve 10
            // long with crossings at -2 and 12 along it gives lengthen 2 and 2, so the cut is 14
            // long.
            var result = new List<SplittingCurve>();
            try
            {
                var intersector = new PartPofileIntersector(part, _frameHost.Fv);
                foreach (var splitCurve in curves)
                {
                    if (intersector.IsCurveInsideProfile(splitCurve.SplitCurve, out var start, out var end))
                    {
                        var cut = splitCurve.CloneSplittingCurve();
                        cut.SplitCurve = CurveUtils.LenthenCurve(splitCurve.SplitCurve, start, end);
                        result.Add(cut);
                    }
                }
            }
            catch
            {
                // If the piece's profile cannot be worked through, the piece gets all curves
                // unchanged rather than none.
                return curves;
            }

            return result;
        }

        private PartMaker Divide(Part part, List<SplittingCurve> curves)
        {
            try
            {
                var doc = part.Document;
                // The sketch plane is normal to the frame's normal and passes through the host
                // object's origin.
                var sketchPlane = PartUtilities.GetPartDivisionSketchPlane(doc,
                    PlaneUtils.NewPlane(_frameHost.Fv.Normal, _frameHost.ParentHost.GetHostObjectOrigin()));
                // Divides only this part, with no intersecting elements, just the given curves.
                var partMaker = PartUtils.DivideParts(doc, new List<ElementId> { part.Id }, new List<ElementId>(),
                    GetDivisionCurves(curves), sketchPlane.Id);
                DocumentRefreshUtils.RegenerateDocument(doc);
                return partMaker;
            }
            catch
            {
                // Any failure in the division returns null, which SplitRound treats as leaving the
                // part undivided.
                return null;
            }
        }
    }
}
