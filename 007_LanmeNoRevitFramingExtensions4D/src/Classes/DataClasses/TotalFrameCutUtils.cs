/*
 * Manages coping cuts between a framing member, usually a bracing, and the beams around it in a
 * Revit document. Neighbours come from the member's bounding box and from beams touching its ends.
 * Filters narrow them by frame membership, exclusion lists and collinearity. Beams at the ends are
 * coped through NewCopingUtilities.MakeCoping4SelectedAutomatic, and the rest along the length
 * through ExternalCommandCopingAlong2.MakeCoping2EPP3. Helpers strip existing solid-solid and void
 * cuts. Most steps swallow exceptions, so most filters return their input unchanged on failure and
 * a failing cut is skipped without notice.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Bracing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Cut.FrameCutters;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.Search;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.SortAndCope.ExternalCommands;
using LanmeNo.Revit.SortAndCope.Utilities;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses
{
    public static class TotalFrameCutUtils
    {
        public static void RemoveCuttings(List<FamilyInstance> beams)
        {
            foreach (var b in beams)
                RemoveCuts(b);
        }

        /// <summary>
        /// Only removes cuts where this element is the one being cut. If GetCuttingSolids returns a
        /// collection that is not a List&lt;ElementId&gt;, the as-cast gives null and nothing is
        /// removed. Each removal has its own try, so one failure does not stop the others.
        /// </summary>
        public static void RemoveCuts(this Element beam)
        {
            try
            {
                var cuts = SolidSolidCutUtils.GetCuttingSolids(beam) as List<ElementId>;

                if (cuts != null)
                    foreach (var cutId in cuts)
                        try
                        {
                            SolidSolidCutUtils.RemoveCutBetweenSolids(beam.Document, beam,
                                CollectorUtils.GetElement(beam.Document, cutId));
                        }
                        catch
                        {
                        }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Two modes are chosen by onlyBeamsInBBox. In bounding-box mode, opening elements,
        /// optional end beams and the remaining box beams are coped separately. Otherwise end beams
        /// are coped first and, unless onlyEnds is set, the remaining box beams are coped along the
        /// length. Any exception abandons the whole operation silently.
        /// </summary>
        public static void CopeNew(TotalFrame frame, bool cutOnlyWithSameFrameBeams, Document doc, FamilyInstance bracing,
            double copingDistance, double topPlateB, bool useCut, List<FamilyInstance> allFrameBeams,
            bool onlyEnds = false, bool onlyBeamsInBBox = false, List<FamilyInstance> openingElements = null,
            List<FamilyInstance> beamsToExclude = null, bool filterOutColinear = true,
            bool cutPassedElementWithBbox = false, List<FamilyInstance> beamsToExcludeTotaly = null,
            bool boundingBoxOnlyFromPassedAllBeams = false, bool inverseEndCutting = false, bool isSteel = false, bool removeFromBoundingBoxBeamsIntersectingAtEnds = false)
        {
            try
            {
                // End beams are taken from allFrameBeams using topPlateB and the bracing's height,
                // while box beams come from the bracing's bounding box.
                var bemsIntersectingEnds =
                    NewCopingUtilities.GetBeamsIntersectingBemsEnds(doc, bracing, allFrameBeams,
                        topPlateB, bracing.GetH());
                var beams = bracing.GetFamilyInstancesByBoundingBoxXYZ();
                var beams2 = new List<FamilyInstance>();
                if (cutOnlyWithSameFrameBeams)
                {
                    beams = FilterOutNotSameFrameBeams(beams, frame);
                    bemsIntersectingEnds = FilterOutNotSameFrameBeams(bemsIntersectingEnds, frame);
                }

                // beams2 keeps the box beams after the same-frame filter but before the exclusion
                // and collinearity filters. It is used only to find which opening elements
                // actually lie in the box.
                beams2.AddRange(beams);

                if (boundingBoxOnlyFromPassedAllBeams)
                    beams = FilterOutBeamsNotPresentInList(beams, allFrameBeams);

                // Keeps box beams whose StudInfo FrameUID equals the bracing's. If the bracing has
                // no StudInfo, the list passes through unchanged.
                beams = FilterOutNotSameFrameHostBeams(beams, StudInfo.GetStudInfoFromElement(bracing));
                beams = FilterOutBeamsToExclude(beams, beamsToExclude);
                beams = FilterOutBeamsToExclude(beams, beamsToExcludeTotaly);
                beams = FilterOutBeamsToExclude(beams, openingElements);

                if (filterOutColinear)
                    beams = FilterOutColinearBeams(beams, bracing).ToList();

                if (onlyBeamsInBBox)
                {
                    if (!cutPassedElementWithBbox)
                    {
                        // Opening elements that also lie in the box are coped with the flag set to
                        // true, the opposite of the later along-length calls.
                        if (openingElements != null)
                            ExternalCommandCopingAlong2.MakeCoping2EPP3(doc,
                                bracing, FindCommonBetweenList(openingElements, beams2), isSteel,
                                copingDistance, true, useCut);


                        if (removeFromBoundingBoxBeamsIntersectingAtEnds)
                        {
                            // Removing end beams from the box list first means each end beam
                            // reaches only the end-coping call, which passes false where the box
                            // call passes true.
                            beams.RemoveAll(x => bemsIntersectingEnds.Any(y => y.Id == x.Id));

                            NewCopingUtilities.MakeCoping4SelectedAutomatic(doc, bracing,
                                isSteel, copingDistance, ref bemsIntersectingEnds, useCut, false, false, false);
                        }


                        NewCopingUtilities.MakeCoping4SelectedAutomatic(doc, bracing,
                            isSteel, copingDistance, ref beams, useCut, true, false, inverseEndCutting);
                    }

                    else
                        ExternalCommandCopingAlong2.MakeCoping2EPP3(doc,
                            bracing, beams, isSteel, copingDistance, false, useCut);
                }
                else
                {
                    // In this mode only beamsToExcludeTotaly is applied to the end beams.
                    // beamsToExclude and openingElements filter only the box list, so such a beam
                    // touching an end is still coped there.
                    bemsIntersectingEnds = FilterOutBeamsToExclude(bemsIntersectingEnds, beamsToExcludeTotaly);
                    if (bemsIntersectingEnds.Count > 0)
                        try
                        {
                            beams.RemoveAll(x => { return bemsIntersectingEnds.Any(y => y.Id == x.Id); });
                            // The bracing itself can appear among its own end beams, so it is
                            // dropped before coping.
                            bemsIntersectingEnds.RemoveAll(x => x.Id == bracing.Id);
                            NewCopingUtilities.MakeCoping4SelectedAutomatic(doc, bracing, isSteel,
                                copingDistance, ref bemsIntersectingEnds, useCut, false, false, inverseEndCutting);
                            // Point-placed instances are dropped after end coping, so only
                            // curve-located box beams reach MakeCoping2EPP3.
                            beams.RemoveAll(x => x.Location is LocationPoint);
                        }
                        catch
                        {
                        }

                    // onlyEnds stops after end coping and skips the along-length pass.
                    if (!onlyEnds)
                        try
                        {
                            ExternalCommandCopingAlong2.MakeCoping2EPP3(doc,
                                bracing, beams, isSteel, copingDistance, false, useCut, true);
                        }
                        catch
                        {
                        }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Compares each beam's location curve with the main beam's curve. On any exception the
        /// whole input is returned rather than a partial result.
        /// </summary>
        public static IEnumerable<FamilyInstance> FilterOutColinearBeams(IEnumerable<FamilyInstance> beams,
            FamilyInstance mainBeam)
        {
            try
            {
                var beams2 = new List<FamilyInstance>();

                var mainCurve = mainBeam.GetLocationCurveCurve();
                foreach (var beam in beams)
                {
                    var curve = beam.GetLocationCurveCurve();
                    if (!curve.IsCollinearCurves(mainCurve)) beams2.Add(beam);
                }

                return beams2;
            }
            catch
            {
            }

            return beams;
        }

        private static List<FamilyInstance> FilterOutNotSameFrameHostBeams(List<FamilyInstance> beams,
            StudInfo studInfo)
        {
            try
            {
                var beams2 = new List<FamilyInstance>();
                if (studInfo != null)
                {
                    foreach (var beam in beams)
                    {
                        var studInfo2 = StudInfo.GetStudInfoFromElement(beam);
                        if (studInfo2 != null)
                            if (studInfo2.FrameUID == studInfo.FrameUID)
                                beams2.Add(beam);
                    }

                    return beams2;
                }
            }
            catch
            {
            }

            return beams;
        }

        /// <summary>
        /// A beam belongs to the frame if any of the frame's segments references its UniqueId; the
        /// StudType found is ignored. A null frame leaves the list unchanged.
        /// </summary>
        private static List<FamilyInstance> FilterOutNotSameFrameBeams(List<FamilyInstance> beams, TotalFrame frame)
        {
            try
            {
                var beams2 = new List<FamilyInstance>();
                if (frame != null)
                {
                    StudType t;
                    foreach (var beam in beams)
                        if (SegmentsInFameExtensions.FindAnySegmentByBeamUid(frame, beam.UniqueId, out t) != null)
                            beams2.Add(beam);

                    return beams2;
                }
            }
            catch
            {
            }

            return beams;
        }

        /// <summary>
        /// Matches by ElementId. A null or empty exclusion list returns the same list instance,
        /// while any real exclusion builds a new list, so later RemoveAll calls may alter the
        /// caller's list.
        /// </summary>
        public static List<FamilyInstance> FilterOutBeamsToExclude(List<FamilyInstance> beams,
            List<FamilyInstance> beamsToExclude)
        {
            try
            {
                var beams2 = new List<FamilyInstance>();

                if (beamsToExclude != null && beamsToExclude.Count > 0)
                {
                    foreach (var beam in beams)
                        if (!beamsToExclude.Any(x => x.Id == beam.Id))
                            beams2.Add(beam);

                    return beams2;
                }
            }
            catch
            {
            }

            return beams;
        }

        /// <summary>
        /// Returns the items of beams2 whose Id also appears in beams, in beams2's order. For
        /// example, beams {A, C} and beams2 {C, B, A} give {C, A}. An exception, such as from a
        /// null list, yields an empty list.
        /// </summary>
        private static List<FamilyInstance> FindCommonBetweenList(List<FamilyInstance> beams,
            List<FamilyInstance> beams2)
        {
            try
            {
                var commonElements = beams2.FindAll(x => beams.Any(y => y.Id == x.Id));

                return commonElements;
            }
            catch
            {
            }

            return new List<FamilyInstance>();
        }


        /// <summary>
        /// Unlike FilterOutBeamsToExclude, an empty validBeams removes every beam, and only a null
        /// one keeps them all.
        /// </summary>
        public static List<FamilyInstance> FilterOutBeamsNotPresentInList(List<FamilyInstance> beams,
            List<FamilyInstance> validBeams)
        {
            try
            {
                var beams2 = new List<FamilyInstance>();

                if (validBeams != null)
                {
                    foreach (var beam in beams)
                        if (validBeams.Any(x => x.Id == beam.Id))
                            beams2.Add(beam);

                    return beams2;
                }
            }
            catch
            {
            }

            return beams;
        }

        /// <summary>
        /// There is no exception guard here, unlike CopeNew. cutElementsAtEnds switches the end
        /// beams from end coping to the same along-length coping used for the other box beams.
        /// </summary>
        public static void CopeBracing(Document doc, FamilyInstance bracing, double copingDistance, double topPlateB,
            bool useCut, bool cutElementsAtEnds, bool isSteel)
        {
            var bemsIntersectingEnds =
                NewCopingUtilities.GetBeamsIntersectingBemsEnds(doc, bracing, topPlateB);
            var beams = bracing.GetFamilyInstancesByBoundingBoxXYZ();

            if (bemsIntersectingEnds.Count > 0)
            {
                beams.RemoveAll(x => bemsIntersectingEnds.Any(y => y.Id == x.Id));

                if (!cutElementsAtEnds)
                    NewCopingUtilities.MakeCoping4SelectedAutomatic(doc, bracing,
                        isSteel, copingDistance, ref bemsIntersectingEnds, useCut, false, false, false);
                else
                    ExternalCommandCopingAlong2.MakeCoping2EPP3(doc, bracing, bemsIntersectingEnds, isSteel,
                        copingDistance, false, useCut, true);
            }

            // Box beams not touching an end are always coped along the length, even when no end
            // beams were found.
            ExternalCommandCopingAlong2.MakeCoping2EPP3(doc, bracing, beams, isSteel, copingDistance,
                false, useCut, true);
        }

        /// <summary>
        /// Re-copes a bracing from a clean state by first removing all its cut relationships. It
        /// then splits its neighbours into vertical members and nogging, and cuts each group in the
        /// direction set by its own BridgingCutType. Finally it runs the opening nogging cutter on
        /// the bracing alone.
        /// </summary>
        public static void CopeBracingWithSearch(Document doc, FamilyInstance bracing, double copingDistance, double topPlateB,
            BracingInfo bracingSettings, TotalFrame frame, List<FamilyInstance> beamsToExclude, List<FamilyInstance> beamsToExclude2)
        {
            var cutBeams = true;
            var isSteel = GLOBAL_STATE.IsSteelTool();

            UnCutBrace(bracing);

            var bemsIntersectingEnds = NewCopingUtilities.GetBeamsIntersectingBemsEnds(doc, bracing, topPlateB);
            var beams = bracing.GetFamilyInstancesByBoundingBoxXYZ();
            beams = FilterOutBeamsToExclude(beams, beamsToExclude);

            // The second exclusion list is narrowed to beams that also touch the bracing's ends. A
            // member of beamsToExclude2 that only lies in the bounding box is therefore still
            // coped.
            beamsToExclude2 = bemsIntersectingEnds.FindAll(x => beamsToExclude2.Any(y => y.Id == x.Id));

            beams = FilterOutBeamsToExclude(beams, beamsToExclude2);

            // A beam counts as vertical when the frame has a vertical segment with its UniqueId;
            // every other box beam is treated as nogging.
            var vertical = beams.FindAll(x => frame.FindVerticalSegmentByBeamUid(x.UniqueId) != null);
            var nogging = beams.FindAll(x => vertical.All(y => y.UniqueId != x.UniqueId));

            // BridgingCutType.None empties a group, so none of the coping branches below applies
            // to it.
            if (bracingSettings.CutType == BridgingCutType.None) vertical.Clear();

            if (bracingSettings.CutTypeNogging == BridgingCutType.None) nogging.Clear();

            // The flag after copingDistance is false when the bracing cuts the other elements and
            // true when they cut the bracing. The same mapping is used for the nogging group
            // below.
            if (bracingSettings.CutType == BridgingCutType.BridgingElementCutsOtherElements)
                ExternalCommandCopingAlong2.MakeCoping2EPP3(doc, bracing, vertical, isSteel, copingDistance,
                    false, cutBeams);
            else if (bracingSettings.CutType == BridgingCutType.OtherElementsCutsBridgingElement)
                ExternalCommandCopingAlong2.MakeCoping2EPP3(doc, bracing, vertical, isSteel, copingDistance,
                    true, cutBeams);

            if (bracingSettings.CutTypeNogging == BridgingCutType.BridgingElementCutsOtherElements)
                ExternalCommandCopingAlong2.MakeCoping2EPP3(doc, bracing, nogging, isSteel, copingDistance,
                    false, cutBeams);
            else if (bracingSettings.CutTypeNogging == BridgingCutType.OtherElementsCutsBridgingElement)
                ExternalCommandCopingAlong2.MakeCoping2EPP3(doc, bracing, nogging, isSteel, copingDistance,
                    true, cutBeams);

            new CutOpeningNoggingCutter(frame, doc, new List<FamilyInstance> { bracing }).Cut();
        }

        /// <summary>
        /// Removes four kinds of link: solids cutting the bracing, void instances cutting it,
        /// solids it cuts and elements its voids cut. The last two calls swap argument order
        /// because there the bracing is the cutter. A null bracing does nothing.
        /// </summary>
        public static void UnCutBrace(FamilyInstance bracing)
        {
            try
            {
                if (bracing != null)
                {
                    foreach (var cutId in SolidSolidCutUtils.GetCuttingSolids(bracing))
                        try
                        {
                            SolidSolidCutUtils.RemoveCutBetweenSolids(bracing.Document, bracing,
                                CollectorUtils.GetElement(bracing.Document, cutId));
                        }
                        catch
                        {
                        }

                    foreach (var cutId in InstanceVoidCutUtils.GetCuttingVoidInstances(bracing))
                        try
                        {
                            InstanceVoidCutUtils.RemoveInstanceVoidCut(bracing.Document, bracing,
                                CollectorUtils.GetElement(bracing.Document, cutId));
                        }
                        catch
                        {
                        }

                    foreach (var cutId in SolidSolidCutUtils.GetSolidsBeingCut(bracing))
                        try
                        {
                            SolidSolidCutUtils.RemoveCutBetweenSolids(bracing.Document,
                                CollectorUtils.GetElement(bracing.Document, cutId), bracing);
                        }
                        catch
                        {
                        }

                    foreach (var cutId in InstanceVoidCutUtils.GetElementsBeingCut(bracing))
                        try
                        {
                            InstanceVoidCutUtils.RemoveInstanceVoidCut(bracing.Document,
                                CollectorUtils.GetElement(bracing.Document, cutId), bracing);
                        }
                        catch
                        {
                        }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Every beam is coped against the same intersectingBeams variable, passed by ref. If
        /// MakeCoping4SelectedAutomatic replaces the list, later iterations use the replacement.
        /// </summary>
        public static void CopeIntersectingBeams_OnlySpecifiedIntersecting(Document doc,
            List<FamilyInstance> beamsForCope,
            List<FamilyInstance> intersectingBeams, double copingDistance, bool cutBeams, bool isSteel)
        {
            foreach (var bem in beamsForCope)
                NewCopingUtilities.MakeCoping4SelectedAutomatic(doc, bem,
                    isSteel, copingDistance, ref intersectingBeams, cutBeams, true, false, false);
        }
    }
}
