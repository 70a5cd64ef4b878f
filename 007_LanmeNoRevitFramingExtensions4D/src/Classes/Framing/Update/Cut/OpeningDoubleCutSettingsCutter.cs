/*
 * Re-applies the configured custom connection cuts to the studs, headers and sills around every
 * opening of a frame. Cut regenerates the document and gathers the beams of all non-joined
 * openings into one list. It then runs an un-cut over every opening beam and visits each opening.
 * Non-joined openings get one factory-built cutter per member group, each cut against that shared
 * list. Joined openings go to CutJoined, which uses the same list for trimmers and kings but the
 * opening's own beams for shared header, top support and sill segments. Exceptions are caught at
 * cutter, opening and method level and discarded, so a failing cut never stops the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Wpf.Extensions;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.CutUtils;
using LanmeNo.Revit.Extentions;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Cut;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Cut
{
    /// <summary>
    /// Holds only the frame and document and does nothing until Cut is called, so one instance can
    /// be reused to re-run the cuts.
    /// </summary>
    public class OpeningDoubleCutSettingsCutter
    {
        /// <summary>
        /// The frame whose FrameOpenings drive every cut; it is read fresh on each Cut call.
        /// </summary>
        private readonly TotalFrame _frame;
        private readonly Document _doc;


        public OpeningDoubleCutSettingsCutter(TotalFrame frame, Document doc)
        {
            _frame = frame;
            _doc = doc;
        }

        public void Cut()
        {
            try

            {
                // A frame with no openings returns at once, without regenerating the document.
                if (_frame.FrameOpenings.Any())
                {
                    DocumentRefreshUtils.RegenerateDocument(_doc);
                    var allFrameBeams = _frame
                        .GetAllFrameBeams(_doc);

                    // Only non-joined openings feed this list, but it becomes the counterpart list
                    // for every cutter below, including the ones in CutJoined for joined openings.
                    var allOpeningBeams = _frame.FrameOpenings.Where(x=>x.IsJoinedOpening()==false).SelectMany(op => op.GetAllBeams(_doc, false, false))
                        .ToList();

                    var sjl = _frame.FrameOpenings.Where(x => x.IsJoinedOpening() == false).SelectMany(op => op.GetTopSupportHeaderBeams(_doc)).ToList();
                    var nonOpeningBeams = allFrameBeams.ToList();
                    var notOpeningNotSJHeaders = nonOpeningBeams.Where(b =>
                        allOpeningBeams.All(opB => opB.UniqueId != b.UniqueId)).ToList();
                    // Unlike allOpeningBeams, this includes joined openings. The same list is
                    // passed as both arguments, so the un-cut runs between opening beams
                    // themselves before any new cut is made.
                    var allBeamsOfOpenings = _frame.FrameOpenings.SelectMany(op => op.GetAllBeams(_doc, false, false))
                        .ToList();
                    CutUtils.UnCutBeamsWithEachOtherList(allBeamsOfOpenings, allBeamsOfOpenings);

                    foreach (var fOpening in _frame.FrameOpenings)
                    {
                        try
                        {
                            // This is the same list instance for every opening, not a copy, so
                            // each cutter sees the full set of non-joined opening beams.
                            var openingBeams = allOpeningBeams;
                            // Joined openings take the CutJoined path and skip every
                            // single-opening cutter below.
                            if (fOpening.IsJoinedOpening())
                            {
                                CutJoined(fOpening, openingBeams);
                                continue;
                            }

                            // Each call pairs one connection setting with one member group's beams
                            // and the shared list: left king, then right king, then the two
                            // trimmers.
                            CustomConnectionCutterDoubleCutSettingsFactory.Create(
                                fOpening.OpeningSettings.CustomKingType.CustomKingTypeLeft,
                                fOpening.KingStudsManager.GetLeftSegment().GetAllBeams(_doc),
                                openingBeams).Cut();

                            CustomConnectionCutterDoubleCutSettingsFactory.Create(
                                fOpening.OpeningSettings.CustomKingType.CustomKingTypeRight,
                                fOpening.KingStudsManager.GetRightSegment().GetAllBeams(_doc),
                                openingBeams).Cut();
                            CustomConnectionCutterDoubleCutSettingsFactory.Create(
                                  fOpening.OpeningSettings.CustomTrimmerType.CustomTypeLeft,
                                fOpening.TrimmerStudsManager.GetLeftSegment().GetAllBeams(_doc),
                                openingBeams).Cut();
                            CustomConnectionCutterDoubleCutSettingsFactory.Create(
                                  fOpening.OpeningSettings.CustomTrimmerType.CustomTypeRight,
                                fOpening.TrimmerStudsManager.GetRightSegment().GetAllBeams(_doc),
                                openingBeams).Cut();
                            // Header, top support header and sill cuts follow the studs, so they
                            // run after the stud cuts of the same opening.
                            CustomConnectionCutterDoubleCutSettingsFactory.Create(
                                  fOpening.OpeningSettings.CustommHeaderType,
                                  fOpening.GetHeaderBeams(_doc),
                                  openingBeams).Cut();

                            CustomConnectionCutterDoubleCutSettingsFactory.Create(
                                  fOpening.OpeningSettings.CustommTopSupportHeaderType,
                                  fOpening.GetTopSupportHeaderBeams(_doc),
                                  openingBeams).Cut();

                            CustomConnectionCutterDoubleCutSettingsFactory.Create(
                                  fOpening.OpeningSettings.CustomSillType,
                                  fOpening.GetSillBeams(_doc),
                                  openingBeams).Cut();
                            CustomConnectionCutterDoubleCutSettingsFactory.Create(
                                  fOpening.OpeningSettings.CustommTopSupportHeaderType,
                                  fOpening.GetTopSupportHeaderBeams(_doc),
                                  openingBeams).Cut();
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
        /// Does nothing beyond reading the beams unless the opening is joined. Trimmer and king
        /// cuts use the list passed in, while shared header, top support and sill segments are cut
        /// against the opening's own beams.
        /// </summary>
        public void CutJoined(FrameOpening fOpening, List<FamilyInstance> allFrameBeamsExceptOpening)
        {
            try
            {

                // This overload of GetAllBeams is called without the two false flags used in Cut.
                // The result feeds both the un-cut and the shared-segment cuts.
                var openingBeams = fOpening.GetAllBeams(_doc)
                    .ToList();
                if (fOpening.IsJoinedOpening())
                {

                    CutUtils.UnCutBeamsWithEachOtherList(openingBeams, openingBeams);

                    // Each member group has its own try, so a failure on the left trimmer still
                    // lets the right trimmer, kings and shared segments be cut.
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
                        // A single try wraps the whole loop, so one failing manager skips every
                        // remaining in-between trimmer in this opening. Each entry has four
                        // managers, and all four go through CutInBetweenTrimmer.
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

                    // Each shared header segment uses its own HeaderSettings connection and has
                    // its own try, so one bad segment does not stop the rest.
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
                    // Top support segments are read through the same HeaderSettings and Header
                    // members as the header pool.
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
        /// Uses the CustomTypeLeft setting for every manager passed in, whatever its position, and
        /// discards any exception from the factory or the cut.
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
