/*
 * Cuts and uncuts Revit framing and generic-model instances against the elements found around
 * them, and runs the interactive commands that do this in rounds. Each command loop takes beams
 * from GetBeams and shows a cancellable progress bar. For every beam it builds a neighbour list
 * with GetBeamsInBBox or GetBemsIntersectingEnds, removes old cuts with Uncut and applies new ones
 * with Cut. It then refreshes and asks for beams again until the pick comes back empty. The
 * neighbour searches share one category filter, which adds walls and parts only when
 * GLOBAL_STATE.IsWall() is true. Most methods swallow exceptions, so callers see failure only as a
 * false return or as Result.Cancelled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ac.Mui;
using LanmeNo.CollectionExtensions;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.ProgressBar;
using LanmeNo.Revit.Extentions.InsertElements;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Cut;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using CutUtils = LanmeNo.ElementUtils.CutUtils;
using CategorySelectionFilter = LanmeNo.ElementUtils.SelectionFilter.ElementCategoryFilter;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices
{
    /// <summary>
    /// Stateless; every member works through the documents reached from the elements or UIDocument
    /// it is given, plus the shared Progress bar and GLOBAL_STATE.
    /// </summary>
    public static class MultiHostCutBeamsService
    {
        /// <summary>
        /// Removes cuts between beam and everything in its box, then lets beam cut the elements
        /// GetBeamsInBBox returns. Any exception ends the work silently and leaves in place the
        /// cuts already made.
        /// </summary>
        public static void CutBeamWithAroundBeams(Element beam)
        {
            try
            {
                // The uncut step uses the wider parameterless filter, while the cut step keeps
                // only intersecting elements, so box elements that do not meet the beam end up
                // uncut.
                UncutBeams(new List<Element>() { beam });
                var beamsInBBox = GetBeamsInBBox(beam);
                Cut(beam, beamsInBBox);
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Overload with no callbacks and no predicates, so every element in beamsInBBox is offered
        /// to the cutting calls.
        /// </summary>
        public static bool Cut<T>(Element beam, IEnumerable<T> beamsInBBox) where T : Element
        {
            return Cut(beam, beamsInBBox, null, null, null);
        }

        /// <summary>
        /// beam is the cutter and each element of beamsInBBox is the one cut. Returns true when at
        /// least one solid or void cut succeeded. allowBeamToCut can veto the whole call,
        /// allowBeamInBoxToCut is passed on to CutUtils, and onBeamInBBoxCut runs for each element
        /// that received any cut.
        /// </summary>
        public static bool Cut<T>(Element beam, IEnumerable<T> beamsInBBox, Action<Element> onBeamInBBoxCut, Predicate<Element> allowBeamInBoxToCut, Predicate<Element> allowBeamToCut) where T : Element
        {
            var atLeastOneCutted = false;
            try
            {
                // A null predicate lets the beam through.
                if (allowBeamToCut != null && !allowBeamToCut(beam))
                {
                    return false;
                }

                beamsInBBox.ForEachExt((elementToCut) =>
                {
                    //wall cutter
                    var solidCut = CutUtils.CutUtils.CutWithSolid(elementToCut, beam, allowBeamInBoxToCut);
                    // After a successful solid cut the document is regenerated before the void
                    // attempt, so the next call works on updated geometry.
                    if (solidCut)
                    {
                        DocumentRefreshUtils.RegenerateDocument(elementToCut.Document);
                        atLeastOneCutted = true;
                    }

                    // The void attempt runs even after a solid cut succeeded. cut is true when
                    // either kind worked: solid true with void false still gives true and fires
                    // the callback.
                    var cut = CutUtils.CutUtils.CutWithVoid(elementToCut, beam, allowBeamInBoxToCut) | solidCut;

                    atLeastOneCutted |= cut;

                    if (cut)
                    {
                        onBeamInBBoxCut?.Invoke(elementToCut);
                    }
                });
            }
            catch
            {
                // ignored
            }

            // An exception in the loop skips the remaining elements, but the flag keeps the cuts
            // already made, so a partial run can still return true.
            return atLeastOneCutted;
        }

        /// <summary>
        /// Same direction as Cut (beam cuts each element), but only void cuts are tried and the
        /// document is never regenerated.
        /// </summary>
        public static bool CutOnlyWithVoid<T>(Element beam, IEnumerable<T> beamsInBBox) where T : Element
        {
            var atLeastOneCutted = false;
            try
            {
                beamsInBBox.ForEachExt((elementToCut) =>
                {
                    atLeastOneCutted |= CutUtils.CutUtils.CutWithVoid(elementToCut, beam);
                });
            }
            catch
            {
                // ignored
            }

            return atLeastOneCutted;
        }


        /// <summary>
        /// Opposite direction to Cut: elementToCut is cut once by each element of beamsInBBox in
        /// turn. Each pass tries solid then void and regenerates after a successful solid cut.
        /// </summary>
        public static bool CutBeam<T>(Element elementToCut, IEnumerable<T> beamsInBBox) where T : Element
        {
            var atLeastOneCutted = false;

            try
            {
                beamsInBBox.ForEachExt(beam =>
                {
                    //wall cutter
                    if (CutUtils.CutUtils.CutWithSolid(elementToCut, beam))
                    {
                        DocumentRefreshUtils.RegenerateDocument(elementToCut.Document);
                        atLeastOneCutted = true;
                    }

                    //void cutter
                    var cut = CutUtils.CutUtils.CutWithVoid(elementToCut, beam);

                    // No callback or predicate is involved here; the void result is merged into
                    // the flag.
                    atLeastOneCutted |= cut;
                });
            }
            catch
            {
                // ignored
            }

            return atLeastOneCutted;
        }

        /// <summary>
        /// Void-only form of CutBeam: elementToCut is cut by each element of beamsInBBox, with no
        /// regeneration between calls.
        /// </summary>
        public static bool CutBeamOnlyWithVoid<T>(Element elementToCut, IEnumerable<T> beamsInBBox) where T : Element
        {
            var atLeastOneCutted = false;
            try
            {
                beamsInBBox.ForEachExt(beam =>
                {
                    atLeastOneCutted |= CutUtils.CutUtils.CutWithVoid(elementToCut, beam);
                });
            }
            catch
            {
                // ignored
            }

            return atLeastOneCutted;
        }










        /// <summary>
        /// Interactive cut command. Each round picks beams, uncuts everything in their boxes,
        /// collects intersecting neighbours, lets each beam cut them, refreshes the view and picks
        /// again; an empty pick ends the loop. Returns Cancelled as soon as the user stops the
        /// progress bar. Otherwise it returns the last result, which stays at its prior value if an
        /// exception is swallowed.
        /// </summary>
        public static Result CutBeams(UIDocument uiDoc, bool withVoidOnly = false)
        {
            var result = Result.Succeeded;

            try
            {
                //select beams
                var beams = GetBeams(uiDoc, Localization.GetString("messageSelectBeamToCutWith"));

                while (beams.Count > 0)
                {
                    Progress.Show(Localization.GetString("messageCuttingFrame"), true);
                    Progress.ShowCancelButton();
                    Progress.SetStatus(Localization.GetString("messageCollectingData"));

                    var beamAndBeamsInBbox = new List<Tuple<FamilyInstance, List<Element>>>();

                    //uncut 
                    if (beams.Any())
                    {
                        // Inside the loop beams has at least one item, so the Any check always
                        // passes and old cuts are removed before new ones are collected.
                        result = UncutBeams(beams);
                        if (result == Result.Cancelled)
                        {
                            return result;
                        }

                        // Regenerates so that the intersection filter in GetBeamsInBBox tests
                        // against the uncut geometry.
                        DocumentRefreshUtils.RegenerateDocument(uiDoc.Document);
                    }

                    foreach (var beam in beams)
                    {
                        var beamsInBBox = GetBeamsInBBox(beam);
                        // Neighbours are copied into a new List<Element>. A beam with no
                        // intersecting neighbour is left out of the batch.
                        var expectedWallsAndBeams = new List<Element>();
                        if (!beamsInBBox.IsNullOrEmptyIList())
                        {
                            beamsInBBox.ForEach(x => expectedWallsAndBeams.Add(x));
                        }

                        if (!expectedWallsAndBeams.IsNullOrEmptyIList())
                        {
                            beamAndBeamsInBbox.Add(new Tuple<FamilyInstance, List<Element>>(beam, expectedWallsAndBeams));
                        }

                        // Cancel is checked once per beam during collection; returning here keeps
                        // the uncut already done.
                        if (Progress.IsShown && Progress.WasTerminatedByUser)
                        {
                            return Result.Cancelled;
                        }
                    }

                    // withVoidOnly chooses void-only cutting; inverse stays false, so each
                    // selected beam cuts its neighbours.
                    result = Cut(beamAndBeamsInBbox, withVoidOnly);
                    if (result == Result.Cancelled)
                    {
                        return result;
                    }

                    if (result != Result.Cancelled)
                    {
                        if (Progress.IsShown)
                        {
                            Progress.Hide();
                        }

                        DocumentRefreshUtils.RefreshActiveView(uiDoc);


                        // Asks again; the while loop ends when this returns an empty list.
                        beams = GetBeams(uiDoc, Localization.GetString("messageSelectBeamToCutWith"));
                    }
                }
            }
            catch (Exception e)
            {
                // ignored
            }
            finally
            {
                // Hides the bar on every exit path, including the early Cancelled returns.
                if (Progress.IsShown)
                {
                    Progress.Hide();
                }
            }

            return result;
        }

        /// <summary>
        /// Applies cuts for a batch of (beam, elements) pairs. With inverse false, the beam cuts
        /// each of its elements; with inverse true, each element cuts the beam. Returns Cancelled
        /// when the user stops the progress bar, otherwise Succeeded, also for an empty list.
        /// Exceptions are not caught here, but the inner cutting calls catch their own.
        /// </summary>
        public static Result Cut<T>(List<Tuple<FamilyInstance, List<T>>> beamAndBeamsToCut, bool withVoidOnly, bool inverse = false) where T : Element
        {
            //cut
            if (beamAndBeamsToCut.Count > 0)
            {
                var progressInt = 0;
                for (var index = 0; index < beamAndBeamsToCut.Count; index++)
                {
                    // Status arguments are a 1-based counter, the batch size, and the id and mark
                    // of the beam at this index, e.g. 2 and 5 on the second pass of five pairs.
                    Progress.SetStatus(
                        string.Format(Localization.GetString("messagCuttingMultipleElements"), ++progressInt,
                            beamAndBeamsToCut.Count, beamAndBeamsToCut[index].Item1.Id.IntOrLong(),
                            beamAndBeamsToCut[index].Item1.GetMark()));

                    foreach (var singleBeamAndElementsInItsBbox in beamAndBeamsToCut)
                    {
                        if (!inverse)
                        {
                            // CutBeamsWithEachOther cuts each element with the beam. It skips host
                            // objects unless wall mode is on.
                            CutBeamsWithEachOther(
                                singleBeamAndElementsInItsBbox.Item1,
                                singleBeamAndElementsInItsBbox.Item2,
                                withVoidOnly);
                        }
                        else
                        {
                            // Inverse mode: each element is passed as the cutter of a one-item
                            // list holding the beam, so the beam is the element being cut.
                            singleBeamAndElementsInItsBbox.Item2.ForEach(x =>
                                CutBeamsWithEachOther(
                                    x,
                                    new List<Element>() { singleBeamAndElementsInItsBbox.Item1 },
                                    withVoidOnly));
                        }

                        // Cancel is checked after each pair, so a stop takes effect mid-batch.
                        if (Progress.IsShown && Progress.WasTerminatedByUser)
                        {
                            return Result.Cancelled;
                        }
                    }
                }
            }

            //return result
            return Result.Succeeded;
        }

        /// <summary>
        /// First looks for elements of the searched categories that intersect the beam's geometry.
        /// If none are found, it falls back to elements in the box whose location curve meets the
        /// beam's location curve. Precast concrete structural connections also pass the filter.
        /// Returns an empty list when both searches find nothing or the beam has no location curve.
        /// </summary>
        public static List<Element> GetBeamsInBBox<T>(T selectedBeam) where T : Element
        {
            var outline =
                selectedBeam.GetByBoundingBoxXYZ(true, GetElementsAroundFilter(selectedBeam), false);
            if (!outline.Any())
            {
                var selectedBeamLc = selectedBeam.GetLocationCurveCurve();
                if (selectedBeamLc != null)
                {
                    outline = selectedBeam.GetByBoundingBoxXYZ(true, GetElementsAroundFilter(), false);
                    // Keeps only candidates whose location curve has an intersection point with
                    // the beam's curve. A member ending on the beam line stays; one merely lying
                    // beside it inside the box is removed.
                    outline.RemoveAll(x =>
                        x.GetLocationCurveCurve()
                            .GetCurvesIntersectionPoint(selectedBeamLc) == null);
                }
            }

            return outline;
        }

        /// <summary>
        /// Framing and generic models are always searched; walls and parts are added only when
        /// GLOBAL_STATE.IsWall() is true.
        /// </summary>
        private static ElementMulticategoryFilter GetMulticategoryFilter()
        {
            var cats = new List<BuiltInCategory>()
            {
                BuiltInCategory.OST_StructuralFraming,
                BuiltInCategory.OST_GenericModel
            };

            if (GLOBAL_STATE.IsWall())
            {
                cats.Add(BuiltInCategory.OST_Parts);
                cats.Add(BuiltInCategory.OST_Walls);
            }

            return new ElementMulticategoryFilter(cats);
        }

        /// <summary>
        /// Matches (searched category AND intersecting selectedBeam) OR (structural connection AND
        /// precast concrete material); the connection branch has no intersection test of its own.
        /// </summary>
        private static ElementFilter GetElementsAroundFilter(Element selectedBeam)
        {
            ElementFilter intersectsFilter = new ElementIntersectsElementFilter(selectedBeam);
            var multicategoryFilter = GetMulticategoryFilter();
            var andFilter =
                new LogicalAndFilter(multicategoryFilter, intersectsFilter);
            var andFilter1 = new LogicalAndFilter(new ElementCategoryFilter(BuiltInCategory.OST_StructConnections),
                new StructuralMaterialTypeFilter(StructuralMaterialType.PrecastConcrete));
            return new LogicalOrFilter(andFilter, andFilter1);
        }

        /// <summary>
        /// Same categories without any intersection test, so the box search returns everything of
        /// those categories plus precast connections.
        /// </summary>
        private static ElementFilter GetElementsAroundFilter()
        {
            var andFilter = new LogicalAndFilter(new ElementCategoryFilter(BuiltInCategory.OST_StructConnections),
                new StructuralMaterialTypeFilter(StructuralMaterialType.PrecastConcrete));
            return new LogicalOrFilter(GetMulticategoryFilter(), andFilter);
        }

        /// <summary>
        /// Gets framing or generic-model family instances through SelectionUtils with the given
        /// message, then clears the selection. The command loops repeat until this returns an empty
        /// list.
        /// </summary>
        public static List<FamilyInstance> GetBeams(UIDocument uiDoc, string selectionMessage)
        {
            var filter = new CategorySelectionFilter(new[]
            {
                BuiltInCategory.OST_StructuralFraming,
                BuiltInCategory.OST_GenericModel
            }, true);
            var res = SelectionUtils.GetSelectedFamilyInstancesOrPrompt(uiDoc, filter, selectionMessage);
            SelectionUtils.ClearSelection(uiDoc);
            return res;
        }

        /// <summary>
        /// Interactive uncut command. A given selectedBeams list is used for the first round only;
        /// later rounds always ask again. Each round removes cuts between the beams and all
        /// elements in their boxes, commits through GlobalTransaction and refreshes the view.
        /// </summary>
        public static Result UnCutBeams(UIDocument uiDoc, List<FamilyInstance> selectedBeams = null)
        {
            var result = Result.Succeeded;

            try
            {
                // Only null leads to a pick; an empty list skips the loop and returns Succeeded.
                selectedBeams = selectedBeams ?? GetBeams(uiDoc, Localization.GetString("messageSelectBeamToUnCutWith"));

                while (selectedBeams.Count > 0)
                {
                    Progress.Show(Localization.GetString("messageUnCuttingFrame"), true);
                    Progress.ShowCancelButton();

                    Progress.SetStatus(Localization.GetString("messageCollectingData"));
                    result = UncutBeams(selectedBeams);
                    if (result == Result.Cancelled)
                    {
                        return result;
                    }

                    if (result != Result.Cancelled)
                    {
                        // Commits through GlobalTransaction, then regenerates and refreshes before
                        // the next pick.
                        GlobalTransaction.CommitTransactionWallPlus();
                        DocumentRefreshUtils.RegenerateWithRefreshActiveView(uiDoc);

                        if (Progress.IsShown)
                        {
                            Progress.Hide();
                        }

                        //select beams
                        selectedBeams = GetBeams(uiDoc, Localization.GetString("messageSelectBeamToUnCutWith"));
                    }
                }
            }
            catch (Exception e)
            {
                // ignored
            }
            finally
            {
                if (Progress.IsShown)
                {
                    Progress.Hide();
                }
            }

            return result;
        }

        /// <summary>
        /// Interactive command in which each selected beam is cut by the elements at its ends. Per
        /// round it collects end neighbours, uncuts those pairs and regenerates. It then calls Cut
        /// with inverse true, so the selected beam is the one cut, with solid first and void as
        /// fallback. Finally it commits, refreshes and picks again.
        /// </summary>
        public static Result CutBeamEnds(UIDocument uiDoc)
        {
            var result = Result.Succeeded;

            try
            {
                //select beams
                var beams = GetBeams(uiDoc, Localization.GetString("messageSelectBeamToCutWith"));

                while (beams.Count > 0)
                {
                    Progress.Show(Localization.GetString("messageUnCuttingFrame"), true);
                    Progress.ShowCancelButton();

                    Progress.SetStatus(Localization.GetString("messageCollectingData"));

                    var beamAndBeamsInBbox = new List<Tuple<FamilyInstance, List<Element>>>();

                    foreach (var beam in beams)
                    {
                        var beamsInBBox = GetBeamsInBBox(beam);
                        var beamsIntersectingEnds = GetBemsIntersectingEnds(uiDoc, beam, beamsInBBox);
                        // Pairs are added even when the neighbour list is empty; Uncut and Cut
                        // then do nothing for that beam.
                        beamAndBeamsInBbox.Add(new Tuple<FamilyInstance, List<Element>>(beam, beamsIntersectingEnds));
                    }

                    //uncut 
                    if (beamAndBeamsInBbox.Any())
                    {
                        result = Uncut(beamAndBeamsInBbox);
                        if (result == Result.Cancelled)
                        {
                            return result;
                        }

                        DocumentRefreshUtils.RegenerateDocument(uiDoc.Document);
                    }

                    // Arguments are withVoidOnly false and inverse true: each end element cuts the
                    // selected beam.
                    result = Cut(beamAndBeamsInBbox, false, true);
                    if (result == Result.Cancelled)
                    {
                        return result;
                    }

                    if (Progress.IsShown)
                    {
                        Progress.Hide();
                    }

                    if (result != Result.Cancelled)
                    {
                        GlobalTransaction.CommitTransactionWallPlus();
                        DocumentRefreshUtils.RegenerateWithRefreshActiveView(uiDoc);


                        beams = GetBeams(uiDoc, Localization.GetString("messageSelectBeamToCutWith"));
                    }
                }
            }
            catch
            {
                // ignored
            }
            finally
            {
                if (Progress.IsShown)
                {
                    Progress.Hide();
                }
            }

            return result;
        }

        /// <summary>
        /// Returns elements at selectedBeam's ends. These are box candidates (found with no
        /// intersection test) whose location curve contains the start or end point, plus the
        /// elements returned by CustomConnectionCutWithEndsCutter, without duplicate ids. The
        /// helper receives the full candidate list, because beams is narrowed only afterwards.
        /// </summary>
        public static List<Element> GetBemsIntersectingEnds<T>(UIDocument uiDoc, Element selectedBeam, List<T> beamsInBBox) where T : Element
        {
            var beams =
                selectedBeam.GetByBoundingBoxXYZ(true, GetElementsAroundFilter(), false);

            // selectedBeam must have a location curve here; endpoints 0 and 1 are its start and
            // end.
            var curve = selectedBeam.GetLocationCurveCurve();
            var start = curve.GetEndPoint(0);
            var end = curve.GetEndPoint(1);

            var beamsIntersectingBeamsEnds = CustomConnectionCutWithEndsCutter.GetBeamsIntersectingBeamsEnds(uiDoc.Document, selectedBeam, beams,
                selectedBeam.GetB(), selectedBeam.GetH());

            // For a beam from (0,0,0) to (10,0,0), a member whose curve passes through (10,0,0) is
            // kept. One crossing at (5,0,0) is dropped unless the helper also returned it.
            beams = beams
                .Where(x => x.GetLocationCurveCurve().IsPointOnCurve(start) ||
                            x.GetLocationCurveCurve().IsPointOnCurve(end))
                .ToList();
            beams.AddRange(beamsIntersectingBeamsEnds);
            // Removes duplicates by Id, because an element can sit on an endpoint and also appear
            // in the helper's list.
            beams = beams.DistinctByExt(x => x.Id).ToList();

            return beams;
        }

        /// <summary>
        /// Uncut-only counterpart of CutBeamEnds: removes cuts between each beam and its end
        /// elements, then commits, refreshes and picks again. selectedBeams behaves as in
        /// UnCutBeams.
        /// </summary>
        public static Result UnCutBeamEnds(UIDocument uiDoc, List<FamilyInstance> selectedBeams = null)
        {
            var result = Result.Succeeded;

            try
            {
                selectedBeams = selectedBeams ?? GetBeams(uiDoc, Localization.GetString("messageSelectBeamToUnCutWith"));

                while (selectedBeams.Count > 0)
                {
                    Progress.Show(Localization.GetString("messageUnCuttingFrame"), true);
                    Progress.ShowCancelButton();
                    Progress.SetStatus(Localization.GetString("messageCollectingData"));


                    var beamAndBeamsInBbox = new List<Tuple<FamilyInstance, List<Element>>>();

                    foreach (var beam in selectedBeams)
                    {
                        var beamsInBBox = GetBeamsInBBox(beam);
                        var beamsIntersectingEnds = GetBemsIntersectingEnds(uiDoc, beam, beamsInBBox);
                        beamAndBeamsInBbox.Add(new Tuple<FamilyInstance, List<Element>>(beam, beamsIntersectingEnds));
                    }

                    result = Uncut(beamAndBeamsInBbox);
                    if (result == Result.Cancelled)
                    {
                        return result;
                    }

                    if (result != Result.Cancelled)
                    {
                        if (Progress.IsShown)
                        {
                            Progress.Hide();
                        }

                        GlobalTransaction.CommitTransactionWallPlus();
                        DocumentRefreshUtils.RegenerateWithRefreshActiveView(uiDoc);

                        //select beams
                        selectedBeams = GetBeams(uiDoc, Localization.GetString("messageSelectBeamToCutWith"));
                    }
                }
            }
            catch (Exception e)
            {
                // ignored
            }
            finally
            {
                if (Progress.IsShown)
                {
                    Progress.Hide();
                }
            }

            return result;
        }

        /// <summary>
        /// Runs both uncut commands from one initial pick. UnCutBeamEnds receives the same list
        /// object as UnCutBeams' first round, because reassigning the parameter there does not
        /// change beams here. It runs only when the first command returns Succeeded.
        /// </summary>
        public static Result UnCutBeamsAndBeamEnds(UIDocument uiDoc)
        {
            var beams = GetBeams(uiDoc, Localization.GetString("messageSelectBeamToUnCutWith"));
            var result = UnCutBeams(uiDoc, beams);
            if (result == Result.Succeeded)
            {
                result = UnCutBeamEnds(uiDoc, beams);
            }

            return result;
        }

        /// <summary>
        /// For each beam, collects every element in its box with the parameterless filter, so
        /// elements that do not touch the beam are included, and passes the non-empty pairs to
        /// Uncut. A caught exception yields Succeeded.
        /// </summary>
        private static Result UncutBeams<T>(List<T> selectedBeams) where T : Element
        {
            try
            {
                //collect beams
                var beamAndAllElementsInItsBbox = new List<Tuple<Element, List<Element>>>();
                var t = GetElementsAroundFilter();
                foreach (var beam in selectedBeams)
                {
                    var expectedWallsAndBeams = new List<Element>();
                    var outline =
                        beam.GetByBoundingBoxXYZ(true, t, false);
                    if (!outline.IsNullOrEmptyIList())
                    {
                        outline.ForEach(x => expectedWallsAndBeams.Add(x));
                    }

                    if (!expectedWallsAndBeams.IsNullOrEmptyIList())
                    {
                        beamAndAllElementsInItsBbox.Add(
                            new Tuple<Element, List<Element>>(beam, expectedWallsAndBeams));
                    }

                    // Cancel is checked once per beam while collecting, before any uncut is made.
                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                    {
                        return Result.Cancelled;
                    }
                }

                //uncut
                return Uncut(beamAndAllElementsInItsBbox);
            }
            catch
            {
                // ignored
            }

            return Result.Succeeded;
        }

        /// <summary>
        /// Removes cuts for a batch of (beam, elements) pairs through
        /// CutUtils.UnCutBeamsWithEachOther, with the same status text and cancel check as Cut.
        /// Empty input returns Succeeded.
        /// </summary>
        public static Result Uncut<T, Y>(List<Tuple<Y, List<T>>> beamAndElementsInItsBbox)
            where T : Element
            where Y : Element
        {
            if (beamAndElementsInItsBbox.Count > 0)
            {
                var progressInt = 0;
                for (var index = 0; index < beamAndElementsInItsBbox.Count; index++)
                {
                    Progress.SetStatus(
                        string.Format(Localization.GetString("messagUncuttingMultipleElements"), ++progressInt,
                            beamAndElementsInItsBbox.Count, beamAndElementsInItsBbox[index].Item1.Id.IntOrLong(),
                            beamAndElementsInItsBbox[index].Item1.GetMark()));

                    foreach (var ctx in beamAndElementsInItsBbox)
                    {
                        //uncut 
                        CutUtils.CutUtils.UnCutBeamsWithEachOther(ctx.Item1, ctx.Item2);
                        if (Progress.IsShown && Progress.WasTerminatedByUser)
                        {
                            return Result.Cancelled;
                        }
                    }
                }
            }

            return Result.Succeeded;
        }

        /// <summary>
        /// Cuts both ways for each pair: the beam is cut by the intersecting beam, then the
        /// intersecting beam is cut by the beam.
        /// </summary>
        public static void CutBeamsWithEachOtherLog(FamilyInstance beam, List<FamilyInstance> intersectingBeams)
        {
            try
            {
                foreach (var intersectingBeam in intersectingBeams)
                {
                    CutElementWithElement(beam, intersectingBeam);
                    CutElementWithElement(intersectingBeam, beam);
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// The beam cuts each element of intersectingElements. HostObject elements such as walls
        /// and floors are cut only in wall mode and only when doNotAllowHosts is false; every other
        /// element is always offered.
        /// </summary>
        public static void CutBeamsWithEachOther<T>(Element beam, List<T> intersectingElements,
            bool withVoidOnly = false, bool doNotAllowHosts = false) where T : Element
        {
            try
            {
                foreach (var intersectingElement in intersectingElements)
                {
                    var isElementAHost = intersectingElement is HostObject;
                    // Reads as: not a host, or a host with wall mode on and hosts allowed.
                    if (!isElementAHost || isElementAHost && GLOBAL_STATE.IsWall() && !doNotAllowHosts)
                    {
                        CutElementWithElement(intersectingElement, beam, withVoidOnly);
                    }
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Cuts elementToCut with elementToCutWith. In void-only mode only a void cut is tried.
        /// Otherwise the void is tried only when the solid cut returns false, whereas Cut with
        /// predicates tries both.
        /// </summary>
        public static void CutElementWithElement(Element elementToCut, Element elementToCutWith,
            bool withVoidOnly = false)
        {
            try
            {
                if (withVoidOnly)
                {
                    CutUtils.CutUtils.CutWithVoid(elementToCut, elementToCutWith);
                }
                else if (!CutUtils.CutUtils.CutWithSolid(elementToCut, elementToCutWith))
                {
                    CutUtils.CutUtils.CutWithVoid(elementToCut, elementToCutWith);
                }

                // Regenerates even when nothing was cut, so callers looping over elements always
                // get refreshed geometry.
                DocumentRefreshUtils.RegenerateDocument(elementToCut.Document);
            }
            catch
            {
                // ignored
            }
        }
    }
}
