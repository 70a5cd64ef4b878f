/*
 * Applies custom connections that cut only the ends of opening members for each opening in a
 * frame. Cut regenerates the document and fills the _allOpeningBeams field with the beams of
 * non-joined openings plus the frame's top and bottom plates. GetCutter reads that field, so it
 * depends on Cut having run first. Non-joined openings get a
 * CustomConnectionOnlySeparateEndsCutter per segment, flagged vertical for studs and cripples and
 * horizontal for header, top support and sill. Joined openings go to CutJoined, which uses factory
 * double-cut cutters. Cut has no per-opening try, so one exception ends the work for every
 * remaining opening.
 */
using System;
using System.Linq;
using System.Transactions;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.Extentions;
using LanmeNo.Wpf.Extensions;
using LanmeNo.WorkshopDrawings;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Trimmer;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.CutUtils;
using LanmeNo.CollectionExtensions;
using System.Collections.Generic;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Cut;
using System.Runtime.CompilerServices;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Cut
{
    public class OpeningOnlyEndsCutter
    {
        private readonly TotalFrame _frame;
        private readonly Document _doc;
        /// <summary>
        /// Stays null until Cut assigns it. A GetCutter call made before that passes null as the
        /// counterpart list.
        /// </summary>
        List<FamilyInstance> _allOpeningBeams = null;
        public OpeningOnlyEndsCutter(TotalFrame frame, Document doc)
        {
            _frame = frame;
            _doc = doc;
        }

        public void Cut()
        {
            try

            {
                // With no openings, nothing runs and _allOpeningBeams keeps its previous value.
                if (_frame.FrameOpenings.Any())
                {
                    DocumentRefreshUtils.RegenerateDocument(_doc);

                    // Each call to Cut rebuilds this field from scratch, so plates and opening
                    // beams from an earlier run are not carried over.
                    _allOpeningBeams = _frame.FrameOpenings.Where(x => x.IsJoinedOpening() == false).SelectMany(op => op.GetAllBeams(_doc, false, false))
                        .ToList();
                    // The top and bottom plates are added so end cuts can also meet the plates,
                    // not just other opening members.
                    _allOpeningBeams.AddRange(_frame.GetAllTopBottomPlateBeams(_doc));



                    foreach (var fOpening in _frame.FrameOpenings)
                    {
                        // The same list instance that GetCutter uses, so joined and non-joined
                        // openings are cut against one identical set.
                        var openingBeams = _allOpeningBeams;
                        if (fOpening.IsJoinedOpening())
                        {
                            CutJoined(fOpening, openingBeams);
                            continue;
                        }


                        // King and trimmer segments are called without null-conditionals. If a
                        // segment is null, GetCutter returns null and .Cut() throws, which the
                        // outer catch swallows for all remaining openings.
                        GetCutter(fOpening.OpeningSettings.CustomKingType.CustomKingTypeLeft, fOpening.KingStudsManager.GetLeftSegment(), true).Cut();

                        GetCutter(fOpening.OpeningSettings.CustomKingType.CustomKingTypeRight,
                            fOpening.KingStudsManager.GetRightSegment(), true).Cut();



                        GetCutter(
                              fOpening.OpeningSettings.CustomTrimmerType.CustomTypeLeft,
                            fOpening.TrimmerStudsManager.GetLeftSegment(), true).Cut();


                        GetCutter(
                              fOpening.OpeningSettings.CustomTrimmerType.CustomTypeRight,
                            fOpening.TrimmerStudsManager.GetRightSegment(), true).Cut();


                        // Header, top support and sill may be missing. A null segment makes
                        // GetCutter return null and ?.Cut() skips it; false marks these as
                        // horizontal.
                        GetCutter(
                              fOpening.OpeningSettings.CustommHeaderType,
                              fOpening.OpeningHeader?.TopSegment, false)?.Cut();



                        GetCutter(
                              fOpening.OpeningSettings.CustommTopSupportHeaderType,
                              fOpening.TopSupportHeader?.TopSegment, false)?.Cut();

                        GetCutter(
                              fOpening.OpeningSettings.CustomSillType,
                              fOpening.OpeningSill?.BottomSegment, false)?.Cut();



                        GetCutter(
                              fOpening.OpeningSettings.CustommTopSupportHeaderType,
                              fOpening.TopSupportHeader?.TopSegment, false)?.Cut();

                        var ridges = _frame.GetAllRidgeBeams(_doc, _frame, RidgeType.Any);

                        // Top and bottom trimmer managers are optional, so ?. on the manager feeds
                        // a null segment into GetCutter and the cut is skipped.
                        GetCutter(
                              fOpening.OpeningSettings.CustomTopTrimmerType.Left,
                              fOpening.TopTrimmerStudsManager?.GetLeftSegment(), true)?.Cut();
                        GetCutter(
                              fOpening.OpeningSettings.CustomTopTrimmerType.Right,
                              fOpening.TopTrimmerStudsManager?.GetRightSegment(), true)?.Cut();
                        GetCutter(
                              fOpening.OpeningSettings.CustomBottomTrimmerType.Left,
                              fOpening.BottomTrimmerStudsManager?.GetLeftSegment(), true)?.Cut();
                        GetCutter(
                              fOpening.OpeningSettings.CustomBottomTrimmerType.Right,
                              fOpening.BottomTrimmerStudsManager?.GetRightSegment(), true)?.Cut();


                        // Bottom cripples always use the segment path. The manager itself is not
                        // null-checked.
                        fOpening.BottomCrippleStudsManager.GetAllSegments().ForEach(seg =>
                        {
                            GetCutter(fOpening.OpeningSettings.BottomCrippleBlock.CustomConnection, seg, true).Cut();
                        });

                        // Non-diagonal top cripples are cut one segment at a time through
                        // GetCutter.
                        if (!fOpening.TopCrippleStudsManager.DiagonalPlacingCripple)
                            fOpening.TopCrippleStudsManager.GetAllSegments().ForEach(seg =>
                            {
                                GetCutter(fOpening.OpeningSettings.TopCrippleBlock.CustomConnection, seg, true).Cut();
                            });
                        else
                        {

                            // Diagonal top cripples are cut one framing beam at a time: each
                            // cutter gets a one-element list and that beam's own elements. For
                            // example, a segment with three diagonal beams creates three separate
                            // cutters, all against the shared list.
                            var allTotalBeamsExceptOpening = _allOpeningBeams;
                            foreach (var tSeg in fOpening.TopCrippleStudsManager.GetAllSegments())
                            {
                                foreach (var beam in tSeg.ProfileCurve.FramingBeamsMngr.FramingBeams)
                                {


                                    var list = new List<FramingBeam>() { beam };

                                    var bl = beam.GetAllBeams(_doc);
                                    new CustomConnectionOnlySeparateEndsCutter(
                                        true,
                                        _frame,
                                        _doc, fOpening.OpeningSettings.TopCrippleBlock.CustomConnection,
                                        list, bl, allTotalBeamsExceptOpening).Cut();
                                }
                            }
                        }


                    }

                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Builds an ends-only cutter from a segment's profile curve. The cutter gets that curve's
        /// framing beams and its elements from GetAllBeams(_doc, true), with the shared
        /// _allOpeningBeams as the counterpart. Returns null only for a null segment, and callers
        /// then rely on ?. to skip the cut.
        /// </summary>
        ICustomConnectionCutter GetCutter(CustomConnectionBase block, IProfileCurve segment, bool isVertical)
        {
            if (segment == null)
                return null;
            var framingBeams = segment.ProfileCurve.FramingBeamsMngr.FramingBeams;
            var bl1 = segment.ProfileCurve.GetAllBeams(_doc, true);
            var bl2 = _allOpeningBeams;
            return new CustomConnectionOnlySeparateEndsCutter(isVertical, _frame, _doc, block, framingBeams, bl1, bl2);
        }

        /// <summary>
        /// Same sequence as the double-cut version: un-cut the opening's own beams, then cut
        /// trimmers and kings against the passed list and shared segments against the opening's own
        /// beams. It uses factory double-cut cutters, not the ends-only cutter, so joined openings
        /// get double cuts here.
        /// </summary>
        public void CutJoined(FrameOpening fOpening, List<FamilyInstance> allFrameBeamsExceptOpening)
        {
            try
            {

                var openingBeams = fOpening.GetAllBeams(_doc)
                    .ToList();
                if (fOpening.IsJoinedOpening())
                {

                    // The opening's beam list is passed as both arguments, so existing cuts
                    // between its own members are handled before any new ones.
                    CutUtils.UnCutBeamsWithEachOtherList(openingBeams, openingBeams);

                    try
                    {
                        CustomConnectionCutterDoubleCutSettingsFactory.Create(
                            fOpening.JoinedOpening.LeftTrimmerManager.CustomTrimmerType.CustomTypeLeft,
                            fOpening.JoinedOpening.LeftTrimmerManager.GetAllBeams(_doc),
                            allFrameBeamsExceptOpening).Cut();
                    }
                    catch { }
                    try
                    {
                        CustomConnectionCutterDoubleCutSettingsFactory.Create(
                            fOpening.JoinedOpening.RightTrimmerManager.CustomTrimmerType.CustomTypeRight,
                            fOpening.JoinedOpening.RightTrimmerManager.GetAllBeams(_doc),
                            allFrameBeamsExceptOpening).Cut();
                    }
                    catch { }
                    try
                    {
                        // One try covers the whole loop, so an exception in one manager stops the
                        // remaining in-between trimmers of this opening.
                        foreach (var oTrims in fOpening.JoinedOpening.OtherTrimmerManagers)
                        {
                            CutInBetweenTrimmer(oTrims.Left, allFrameBeamsExceptOpening);
                            CutInBetweenTrimmer(oTrims.Middle, allFrameBeamsExceptOpening);
                            CutInBetweenTrimmer(oTrims.Right, allFrameBeamsExceptOpening);
                            CutInBetweenTrimmer(oTrims.RotatedCenter, allFrameBeamsExceptOpening);
                        }
                    }
                    catch { }
                    try
                    {
                        CustomConnectionCutterDoubleCutSettingsFactory.Create(
                              fOpening.JoinedOpening.LeftKingManager.CustomKingType.CustomKingTypeLeft,
                              fOpening.JoinedOpening.LeftKingManager.GetAllBeams(_doc),
                              allFrameBeamsExceptOpening).Cut();
                    }
                    catch { }
                    try
                    {
                        CustomConnectionCutterDoubleCutSettingsFactory.Create(
                              fOpening.JoinedOpening.RightKingManager.CustomKingType.CustomKingTypeRight,
                              fOpening.JoinedOpening.RightKingManager.GetAllBeams(_doc),
                              allFrameBeamsExceptOpening).Cut();
                    }
                    catch { }

                    // Every shared segment in each pool has its own try, and the connection comes
                    // from that segment's own settings.
                    foreach (var sl in fOpening.JoinedOpening.HeaderPool.SharedSegments)
                    {
                        try
                        {
                            CustomConnectionCutterDoubleCutSettingsFactory.Create(
                                  sl.HeaderSettings.CustomConnection,
                                  sl.Header.GetAllBeams(_doc), openingBeams).Cut();
                        }
                        catch { }
                    }
                    foreach (var sl in fOpening.JoinedOpening.TopSupportPool.SharedSegments)
                    {
                        try
                        {
                            CustomConnectionCutterDoubleCutSettingsFactory.Create(
                                  sl.HeaderSettings.CustomConnection,
                                  sl.Header.GetAllBeams(_doc), openingBeams).Cut();
                        }
                        catch { }
                    }
                    foreach (var sl in fOpening.JoinedOpening.SillPool.SharedSegments)
                    {
                        try
                        {
                            CustomConnectionCutterDoubleCutSettingsFactory.Create(
                                  sl.SillSettings.CustomConnection,
                                  sl.Sill.GetAllBeams(_doc), openingBeams).Cut();
                        }
                        catch { }
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Always takes CustomTypeLeft, whether the manager passed in is Left, Middle, Right or
        /// RotatedCenter.
        /// </summary>
        private void CutInBetweenTrimmer(LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Trimmer.SingleTrimmerStudManager trimmerStudsManager, IEnumerable<FamilyInstance> openingBeams)
        {
            try
            {
                CustomConnectionCutterDoubleCutSettingsFactory.Create(
                    trimmerStudsManager.CustomTrimmerType.CustomTypeLeft,
                    trimmerStudsManager.GetAllBeams(_doc),
                    openingBeams).Cut();
            }
            catch { }
        }
    }
}
