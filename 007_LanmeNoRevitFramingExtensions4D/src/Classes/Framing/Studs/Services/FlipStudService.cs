/*
 * Flips selected studs and records each flip on the frame data, so rebuilt framing keeps the
 * orientation. PromtToFlipStuds groups the selection by host and frame and calls FlipStud for each
 * stud, then either regenerates the frame or refreshes only the stud's steel rotation, and
 * persists each frame once. FlipStud sets the flag on the stud's framing beam and rotates the
 * instance at once. CalculateFlipIfHasSettings lets beam creation code invert its rotate-180
 * choice for flagged beams, and UnflipStudIfFlipped clears the flag and rotates the stud back.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection.Filters;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs.Services;

public class FlipStudService
{
    /// <summary>
    /// Private key, so the flip flag is read and written only through this class.
    /// </summary>
    private const string FlipStudSettingKey = "FlipThisElement";

    public static Result PromtToFlipStuds(UIDocument uiDoc)
    {
        var framedHosts = WallStudSelectionManager.GetSelectedStudsWithFramePairs(uiDoc, new VerticalJoistOrStudLineSelectionFilter(uiDoc.Document), FramingLocalizationUtils.GetString("messageSelectStud", ""));

        foreach (var framedHost in framedHosts)
        {
            foreach ((var studs, TotalFrame frame) in framedHost.StudsInFrames)
            {
                if (frame != null)
                {
                    foreach (FamilyInstance selectedStud in studs)
                    {
                        // persistFrame is false because the frame is persisted once, after all its
                        // studs are processed.
                        FlipStud(frame, selectedStud, framedHost.FrameHost, false);
                        if (!GLOBAL_SETTINGS.UseShortUpdateWerePossible)
                        {
                            // A true return from UpdateFrame ends the command with Failed, leaving
                            // the remaining studs and the persist undone.
                            if (FramingUpdater.GetUpdaterForFrame(framedHost.FrameHost, frame).UpdateFrame(frame, true))
                            {
                                return Result.Failed;
                            }
                        }
                        else
                        {
                            // Short-update path: the frame is not regenerated, and only this
                            // stud's steel rotation is refreshed.
                            LanmeNo.Revit.FramingExtensions4D.Classes.Utils.UtilsWallPlus.RefreshSteelElementRotate(selectedStud);
                        }
                    }
                    frame.PersistOn(framedHost.FrameHost, frame.LayerInfo.MainLayer);
                }
            }
        }
        return framedHosts.Any() ? Result.Succeeded : Result.Failed;
    }

    /// <summary>
    /// Returns false when the frame is null or the stud is not found as a vertical, cripple or
    /// split stud. Otherwise it flags the stud, rotates it, optionally persists the frame, and
    /// returns true.
    /// </summary>
    public static bool FlipStud(TotalFrame frame, FamilyInstance selectedStud, FramingHost frameHost, bool persistFrame = true)
    {
        if (frame != null)
        {
            var seg = DeleteStudService.GetVerticalFrameSegment(frame, selectedStud, out bool isSimpleMoveAndPin, acceptSplitedStuds: true);
            if (seg is not null)
            {
                // When no beam matches the stud's unique id, every beam of the segment is flagged.
                var fb = seg.ProfileCurve.FramingBeamsMngr.Find(selectedStud.UniqueId);
                if (fb != null)
                {
                    fb.SetSetting(FlipStudSettingKey, true);
                }
                else
                {
                    seg.ProfileCurve.FramingBeamsMngr.FramingBeams.ForEach(x => x.SetSetting(FlipStudSettingKey, true));
                }
                FlipRotate(frame.GetCreateBeamData(), selectedStud);
                if (persistFrame)
                {
                    frame.PersistOn(frameHost, frame.LayerInfo.MainLayer);
                }

                // Studs resolved from split beams are pinned after the flip.
                if (isSimpleMoveAndPin)
                {
                    selectedStud.Pinned = true;
                }

                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Picks the direction passed to RotateBeam. A flip uses the negated facing when
    /// RotateFacingLeftToRight is set and the plain facing otherwise; an unflip uses the opposite
    /// choice in each case.
    /// </summary>
    private static void FlipRotate(TotalFrame.CreateBeamSettings settings, FamilyInstance selectedStud, bool unFlip = false)
    {
        if (unFlip is false)
        {
            if(settings.RotateFacingLeftToRight)
            {
                CommonTypeInfoBase.RotateBeam(selectedStud, selectedStud.FacingOrientation.Negate(), settings);
            }
            else
            {
                CommonTypeInfoBase.RotateBeam(selectedStud, selectedStud.FacingOrientation, settings);
            }
        }
        else
        {
            if (settings.RotateFacingLeftToRight)
            {
                CommonTypeInfoBase.RotateBeam(selectedStud, selectedStud.FacingOrientation, settings);
            }
            else
            {
                CommonTypeInfoBase.RotateBeam(selectedStud, selectedStud.FacingOrientation.Negate(), settings);
            }
        }
    }

    /// <summary>
    /// Example: a beam flagged true with originalRotate180 false yields true. A null beam or a
    /// missing or false flag returns originalRotate180 unchanged.
    /// </summary>
    public static bool CalculateFlipIfHasSettings(FramingBeam? fb, bool originalRotate180)
    {
        if (fb != null && fb.GetBoolSetting(FlipStudSettingKey))
        {
           return !originalRotate180;
        }

        return originalRotate180;
    }

    /// <summary>
    /// Acts only when some beam of the segment has the flip key, checked by presence rather than
    /// value. It removes the key from every beam, rotates the stud back, and returns true;
    /// otherwise it returns false.
    /// </summary>
    public static bool UnflipStudIfFlipped(FamilyInstance stud, TotalFrame frame)
    {
        var seg = DeleteStudService.GetVerticalFrameSegment(frame, stud, acceptSplitedStuds: true);

        if(seg != null)
        {
            if(seg.ProfileCurve.FramingBeamsMngr.FramingBeams.Any(x => x.HasSetting(FlipStudSettingKey)))
            {
                seg.ProfileCurve.FramingBeamsMngr.FramingBeams.ForEach(x => x.RemoveSetting(FlipStudSettingKey));
                FlipRotate(frame.GetCreateBeamData(), stud, true);
                return true;
            }                                
        }
        return false;
    }
}
