/*
 * Cuts the custom connections of every opening in a wall frame: king studs, trimmers, headers, top
 * supports and sills. Cut regenerates the document once, gathers the frame's beams and the beams
 * of non-joined openings, clears cuts among all opening beams, then walks the openings. Non-joined
 * openings are cut inline, while joined ones go to CutJoined. CutJoined works through the joined
 * opening's trimmer and king managers and its shared header, top support and sill pools, sending
 * each in-between trimmer through CutInBetweenTrimmer.
 */
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.CutUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Trimmer;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Cut
{
    public class CustomJoinOpeningHorizontalCutter
    {
        private readonly TotalFrame _frame;
        private readonly Document _doc;

        public CustomJoinOpeningHorizontalCutter(TotalFrame frame, Document doc)
        {
            _frame = frame;
            _doc = doc;
        }

        /// <summary>
        /// Each opening is cut in its own try block whose exceptions are swallowed, so an error on
        /// one opening does not stop the later openings. A frame without openings does nothing.
        /// </summary>
        public void Cut()
        {
            try
            {
                if (_frame.FrameOpenings.Any())
                {
                    DocumentRefreshUtils.RegenerateDocument(_doc);
                    List<FamilyInstance> frameBeams = _frame.GetAllFrameBeams(_doc, true, false);
                    // Joined openings are left out here; their beams are handled inside CutJoined.
                    List<FamilyInstance> allOpeningBeams = _frame.FrameOpenings.Where(x => !x.IsJoinedOpening()).SelectMany(op => op.GetAllBeams(_doc, false)).ToList();

                    var allFrameBeamsExceptOpeningForTrimmers = frameBeams.ToList();
                    // Frame beams are matched by UniqueId, so a frame beam is dropped when any
                    // non-joined opening beam has the same id; each frame beam is checked against
                    // the whole opening list.
                    allFrameBeamsExceptOpeningForTrimmers = allFrameBeamsExceptOpeningForTrimmers.Where(b => allOpeningBeams.All(opB => opB.UniqueId != b.UniqueId)).ToList();

                    
                    // Unlike the list above, this one includes joined openings, so cuts among all
                    // opening beams are removed before any opening is cut again.
                    var allOpeningBeamsIncludingHeaders = _frame.FrameOpenings.SelectMany(op => op.GetAllBeams(_doc, false)).ToList();
                    allOpeningBeamsIncludingHeaders.UnCutBeamsWithEachOtherList(allOpeningBeamsIncludingHeaders);


                    foreach (FrameOpening fOpening in _frame.FrameOpenings)
                    {
                        try
                        {
                            if (fOpening.IsJoinedOpening())
                            {
                                CutJoined(fOpening, allFrameBeamsExceptOpeningForTrimmers);
                            }
                            else
                            {
                                // The same list of every non-joined opening's beams serves as the cut
                                // targets for each opening's header, top support and sill.
                                List<FamilyInstance> allOpeningBeamsExceptOwnOpeningAndHeadersBeams = allOpeningBeams;
                                // King studs cut only the frame beams outside the non-joined openings,
                                // while the trimmers below cut the full frame beam list.
                                new CustomConnectionCutWithEndsCutter(fOpening.OpeningSettings.CustomKingType.CustomKingTypeLeft, fOpening.KingStudsManager.GetLeftSegment().GetAllBeams(_doc), allFrameBeamsExceptOpeningForTrimmers, false).Cut();
                                new CustomConnectionCutWithEndsCutter(fOpening.OpeningSettings.CustomKingType.CustomKingTypeRight, fOpening.KingStudsManager.GetRightSegment().GetAllBeams(_doc), allFrameBeamsExceptOpeningForTrimmers, false).Cut();

                                new CustomConnectionCutWithEndsCutter(fOpening.OpeningSettings.CustomTrimmerType.CustomTypeLeft, fOpening.TrimmerStudsManager.GetLeftSegment().GetAllBeams(_doc), frameBeams, false).Cut();
                                new CustomConnectionCutWithEndsCutter(fOpening.OpeningSettings.CustomTrimmerType.CustomTypeRight, fOpening.TrimmerStudsManager.GetRightSegment().GetAllBeams(_doc), frameBeams, false).Cut();

                                // Headers, top supports and sills use CustomConnectionCutter rather
                                // than the end-cutting variant used for the studs.
                                new CustomConnectionCutter(fOpening.OpeningSettings.CustommHeaderType, fOpening.GetHeaderBeams(_doc, true), allOpeningBeamsExceptOwnOpeningAndHeadersBeams, false).Cut();
                                new CustomConnectionCutter(fOpening.OpeningSettings.CustommTopSupportHeaderType, fOpening.GetTopSupportHeaderBeams(_doc, true), allOpeningBeamsExceptOwnOpeningAndHeadersBeams, false).Cut();
                                new CustomConnectionCutter(fOpening.OpeningSettings.CustomSillType, fOpening.GetSillBeams(_doc, true), allOpeningBeamsExceptOwnOpeningAndHeadersBeams, false).Cut();
                                new CustomConnectionCutter(fOpening.OpeningSettings.CustommTopSupportHeaderType, fOpening.GetTopSupportHeaderBeams(_doc, true), allOpeningBeamsExceptOwnOpeningAndHeadersBeams, false).Cut();
                            }
                        }
                        catch { }
                    }
                }
            }
            catch
            {
            }

        }


        /// <summary>
        /// Reads the beams and does nothing more when the opening is not joined. Each cut has its
        /// own try block, so one failing trimmer, king or pool segment does not stop the others.
        /// The pooled headers, top supports and sills cut only this opening's own beams, while
        /// trimmers and kings cut the given frame beams.
        /// </summary>
        public void CutJoined(FrameOpening fOpening, List<FamilyInstance> allFrameBeamsExceptOpening)
        {
            try
            {
                List<FamilyInstance> ownBeams = fOpening.GetAllBeams(_doc, false, false);
                if (fOpening.IsJoinedOpening())
                {
                    // Cuts among this opening's own beams are cleared before they are cut again.
                    ownBeams.UnCutBeamsWithEachOtherList(ownBeams);

                    try
                    {
                        new CustomConnectionCutWithEndsCutter(fOpening.JoinedOpening.LeftTrimmerManager.CustomTrimmerType.CustomTypeLeft, fOpening.JoinedOpening.LeftTrimmerManager.GetAllBeams(_doc), allFrameBeamsExceptOpening, false).Cut();
                    }
                    catch { }

                    try
                    {
                        new CustomConnectionCutWithEndsCutter(fOpening.JoinedOpening.RightTrimmerManager.CustomTrimmerType.CustomTypeRight, fOpening.JoinedOpening.RightTrimmerManager.GetAllBeams(_doc), allFrameBeamsExceptOpening, false).Cut();
                    }
                    catch { }

                    try
                    {
                        // Each in-between manager supplies four trimmers, left, middle, right and
                        // rotated centre, and each is cut on its own.
                        foreach (InBetweenTrimmers t in fOpening.JoinedOpening.OtherTrimmerManagers)
                        {
                            CutInBetweenTrimmer(t.Left, allFrameBeamsExceptOpening);
                            CutInBetweenTrimmer(t.Middle, allFrameBeamsExceptOpening);
                            CutInBetweenTrimmer(t.Right, allFrameBeamsExceptOpening);
                            CutInBetweenTrimmer(t.RotatedCenter, allFrameBeamsExceptOpening);
                        }
                    }
                    catch { }

                    try
                    {

                        new CustomConnectionCutWithEndsCutter(fOpening.JoinedOpening.LeftKingManager.CustomKingType.CustomKingTypeLeft, fOpening.JoinedOpening.LeftKingManager.GetAllBeams(_doc), allFrameBeamsExceptOpening, false).Cut();
                    }
                    catch { }

                    try
                    {

                        new CustomConnectionCutWithEndsCutter(fOpening.JoinedOpening.RightKingManager.CustomKingType.CustomKingTypeRight, fOpening.JoinedOpening.RightKingManager.GetAllBeams(_doc), allFrameBeamsExceptOpening, false).Cut();
                    }
                    catch { }

                    foreach (SharedSegmentAndHeader h in fOpening.JoinedOpening.HeaderPool.SharedSegments)
                    {
                        try
                        {
                            new CustomConnectionCutter(h.HeaderSettings.CustomConnection, h.Header.GetAllBeams(_doc, true), ownBeams, false).Cut();

                        }
                        catch { }
                    }

                    foreach (SharedSegmentAndHeaderSimple h in fOpening.JoinedOpening.TopSupportPool.SharedSegments)
                    {
                        try
                        {
                            new CustomConnectionCutter(h.HeaderSettings.CustomConnection, h.Header.GetAllBeams(_doc, true), ownBeams, false).Cut();
                        }
                        catch { }
                    }

                    foreach (SharedSegmentAndSill si in fOpening.JoinedOpening.SillPool.SharedSegments)
                    {
                        try
                        {
                            new CustomConnectionCutter(si.SillSettings.CustomConnection, si.Sill.GetAllBeams(_doc, true), ownBeams, false).Cut();
                        }
                        catch { }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Always applies the manager's left custom trimmer type, whatever position the trimmer
        /// has. A failure is swallowed, so the caller's loop carries on.
        /// </summary>
        private void CutInBetweenTrimmer(SingleTrimmerStudManager trimmerStudsManager, IEnumerable<FamilyInstance> openingBeams)
        {
            try
            {
                new CustomConnectionCutWithEndsCutter(trimmerStudsManager.CustomTrimmerType.CustomTypeLeft, trimmerStudsManager.GetAllBeams(_doc), openingBeams, false).Cut();
            }
            catch { }
        }
    }
}
