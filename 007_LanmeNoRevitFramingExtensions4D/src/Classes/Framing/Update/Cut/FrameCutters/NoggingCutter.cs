/*
 * Cuts every nogging of a wall frame against the other frame members and returns the nogging beams
 * it handled. Cut walks the frame's nogging managers in turn. Before each one it rebuilds the
 * working list of cutter beams, and CutNoggingBeams then removes the manager's own beams from that
 * list. It also zeroes the nogging extensions when the steel tool is active and fetches the frame
 * openings to subtract. It then runs one split-beam double-cut cutter per nogging segment. The two
 * static helpers are public and can be used by other cutters.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Cut.FrameCutters
{
    public class NoggingCutter
    {
        private readonly TotalFrame _frame;
        private readonly Document _doc;
        private readonly List<FamilyInstance> _allFrameBeamsToCutAgainstNoggings;
        /// <summary>
        /// Working cutter list, replaced for each manager in Cut and read by CutNoggingBeams; until
        /// the first replacement it is the same list instance as the full list.
        /// </summary>
        private List<FamilyInstance> _allFrameBeamsToCutAgainstNoggingsCurrent;

        public NoggingCutter(TotalFrame frame, Document doc, List<FamilyInstance> allFrameBeamsToCutAgainstNoggings)
        {
            _frame = frame;
            _doc = doc;
            _allFrameBeamsToCutAgainstNoggings = allFrameBeamsToCutAgainstNoggings;
            _allFrameBeamsToCutAgainstNoggingsCurrent = allFrameBeamsToCutAgainstNoggings;
        }

        public List<FamilyInstance> Cut()
        {
            var allOpenings = new List<FamilyInstance>();
            var noggingManagers = _frame.GetNoggingManagers(true, true, false, false);
            foreach (var noggingMngr in noggingManagers)
            {
                // For horizontal noggings the frame's horizontal nogging beams are removed from
                // the cutters, so those beams are never used to cut this manager's noggings; other
                // managers use the full list.
                if (noggingMngr.Settings.Settings.StudsType.IsHorizontalNogging())
                {
                    _allFrameBeamsToCutAgainstNoggingsCurrent = _allFrameBeamsToCutAgainstNoggings.Except(_frame.GetHorizontalNoggingBeams(_doc), new ElementComparer<FamilyInstance>()).ToList();
                }
                else
                {
                    _allFrameBeamsToCutAgainstNoggingsCurrent = _allFrameBeamsToCutAgainstNoggings;
                }
                
                // Despite the variable name, this collects the nogging beams returned for each
                // manager, so the result is the nogging beams of all managers.
                allOpenings.AddRange(CutNoggingBeams(noggingMngr));
            }

            return allOpenings;
        }

        /// <summary>
        /// Returns the manager's beams, or an empty list when the manager is null or has no beams;
        /// cutting only happens in the latter case when beams exist.
        /// </summary>
        private List<FamilyInstance> CutNoggingBeams(NoggingsManager nm)
        {
            var nogs = new List<FamilyInstance>();
            if (nm != null)
            {
                nogs = nm.GetAllBeams(_doc);
                if (nogs.Any())
                {
                    // A manager's own noggings are taken out of the cutter list so a nogging never
                    // cuts itself or its siblings.
                    var doNotCutWithFrameBeams = _allFrameBeamsToCutAgainstNoggingsCurrent.Except(nogs, new ElementComparer<FamilyInstance>()).ToList();

                    // If either array is attached to the top or bottom plate side, horizontal
                    // nogging beams are also excluded as cutters for this manager.
                    if (nm.Settings.Settings.Array1.AttachToTopBottomPlateSide || nm.Settings.Settings.Array2.AttachToTopBottomPlateSide)
                    {
                        doNotCutWithFrameBeams = doNotCutWithFrameBeams.Except(_frame.GetHorizontalNoggingBeams(_doc), new ElementComparer<FamilyInstance>()).ToList();
                    }

                    // Extensions are zeroed before any geometry is cut, so the cuts are made
                    // against the shortened beams.
                    NullifyExtensionsIfSteelTool(nogs);
                    // This stays null unless the frame asks for noggings to be cut with openings,
                    // and the null is passed on to every segment cutter.
                    var frameOpeningInnerVoids = GetOpeningElementsToCutWithVoid(_frame, _doc);

                    // The same global flag is passed for both ends, so separate end cuts are
                    // allowed on both ends or on neither.
                    var allowSeparateCutsOnEnds = GLOBAL_SETTINGS.AllowSeparateCutsOnEnd;
                    foreach (var profileCurve in nm.GetAllSegments())
                    {
                        var beams = profileCurve.GetAllBeams(_doc);

                        // One cutter per segment, using that segment's framing beams and its own
                        // nogging beams, the shared cutter list and the opening voids.
                        var noggingCutter = new CustomConnectionDoubleCutSettingsCutterWithSplitBeams(_frame, _doc, nm.Settings.Block.Block, profileCurve.ProfileCurve.FramingBeamsMngr.FramingBeams,
                                                                        beams, doNotCutWithFrameBeams, frameOpeningInnerVoids, allowSeparateCutsOnEnds,
                                                                        allowSeparateCutsOnEnds);

                        noggingCutter.Cut();
                    }
                }
            }
            
            return nogs;
        }

        /// <summary>
        /// Returns null when the frame is null or when CutNoggingsWithOpenings is not exactly true;
        /// a null anywhere in the settings chain counts as false.
        /// </summary>
        public static List<FamilyInstance> GetOpeningElementsToCutWithVoid(TotalFrame frame, Document doc)
        {
            List<FamilyInstance> frameOpeningElements = null;
            if (frame != null)
            {
                var cutWithOpenings = frame.CommonWallFrameInfo?.ToolsSettings?.CutNoggingsWithOpenings;
                if (cutWithOpenings == true)
                {
                    frameOpeningElements = frame.GetFrameOpeningElements(doc);
                }
            }

            return frameOpeningElements;
        }

        /// <summary>
        /// Only under the steel tool are both end extensions set to zero, followed by a single
        /// regeneration of the first beam's document; any exception is swallowed, so the beams may
        /// be left partly reset.
        /// </summary>
        public static void NullifyExtensionsIfSteelTool(List<FamilyInstance> beams)
        {
            try
            {
                if (GLOBAL_STATE.IsSteelTool())
                {
                    beams.ForEach(x => x.SetStartExtension(0.0));
                    beams.ForEach(x => x.SetEndExtension(0.0));
                    DocumentRefreshUtils.RegenerateDocument(beams?.FirstOrDefault()?.Document);
                }
            }
            catch { }
        }
    }
}
