/*
 * Runs the cut and coping passes over one wall frame in the Revit document. FrameCutter holds the
 * frame, its host and the host's document. CutFrame does the first full pass and UpdateCoping
 * redoes it on an existing frame; both choose between beam coping and custom-end, T-join and
 * nogging cutting from the frame's tool settings. Both then share CutOtherElements, which cuts
 * external additional elements, ridges and plates. When the new steel cutting system is on,
 * opening coping runs at the very end of either pass instead of before the other cuts.
 */
using LanmeNo.CollectionExtensions;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.CutUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Horizontal.AddExternalAsAdditonal;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Trimmer;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Cut.Cutters;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.Search;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Cut
{
    public class FrameCutter
    {
        private readonly TotalFrame _frame;
        private readonly FramingHost _frameHost;
        /// <summary>
        /// Taken from the host in the constructor, so it is the same document as
        /// _frameHost.Document used elsewhere in the class.
        /// </summary>
        private readonly Document _doc;

        public FrameCutter(TotalFrame frame, FramingHost frameHost)
        {
            _frame = frame;
            _frameHost = frameHost;
            _doc = frameHost.Document;
        }

        /// <summary>
        /// Returns true only when the user stopped the progress bar during the coping branch, and
        /// false after a completed pass; the cutting branch makes no cancel check. The document is
        /// regenerated first so the cutters read current geometry.
        /// </summary>
        public bool CutFrame()
        {
            DocumentRefreshUtils.RegenerateDocument(_frameHost.Document);
            if (_frame.CommonWallFrameInfo.ToolsSettings.UseCopingOrCutting)
            {
                if (ProgressBar.Progress.IsShown && ProgressBar.Progress.WasTerminatedByUser)
                {
                    return true;
                }
                _frame.CopeBeamsBetweenTopAndBottom(_frameHost.Document);
                if (ProgressBar.Progress.IsShown && ProgressBar.Progress.WasTerminatedByUser)
                {
                    return true;
                }
                // Under the old cutting system opening coping runs here, before the plate cuts;
                // under the new one it is deferred to the end of the method.
                if (!OpeningCutter.NewCuttingSystemForSteel)
                {
                    OpeningCutter.UpdateOpeningCoping(_frame, _frameHost.Document);
                }
            }
            else
            {
                if (!OpeningCutter.NewCuttingSystemForSteel)
                {
                    OpeningCutter.UpdateOpeningCoping(_frame, _frameHost.Document);
                }

                // Custom end and T-join cuts run before nogging coping, which then cuts against
                // the beams the frame lists for nogging cuts.
                CutCustomEnds(_frame, _doc);
                _frame.CopeBridgingAndNogging(_frameHost.Document, _frame.GetAllFrameBeamsParticipatingInNoggingsCut(_frameHost.Document));
            }

            // Bottom plates are always cut with the openings' extra voids, whichever branch ran.
            new PlateCutter(_frame, _doc).CutBottomPlatesWithOpeningAdditonalVoids();

            CutOtherElements();
            if (OpeningCutter.NewCuttingSystemForSteel)
            {
                OpeningCutter.UpdateOpeningCoping(_frame, _frameHost.Document);
            }

            return false;
        }

        /// <summary>
        /// The order is external additional elements, then ridges, then plates. The formula-driven
        /// PlateCutter pass runs only when wood formulas or separate end cuts are enabled, while
        /// PlatePlateCutter always runs.
        /// </summary>
        private void CutOtherElements()
        {
            ExternalAdditionalElementsCutManager horizontalAdditionalElementsCutManager = new ExternalAdditionalElementsCutManager(_frame, _frameHost.Document);
            horizontalAdditionalElementsCutManager.Cut();
            CutRidges();

            if (_frame.CommonWallFrameInfo.ToolsSettings.EnableFormulasForWoodElements || GLOBAL_SETTINGS.AllowSeparateCutsOnEnd)
            {
                new PlateCutter(_frame, _doc).Cut();
            }
            new PlatePlateCutter(_frame, _doc).Cut();
        }

        /// <summary>
        /// Reapplies all cuts to an already framed wall. Each try block swallows its own
        /// exceptions, so a failure in beam coping still lets opening coping and the later cuts
        /// run, and nothing is reported to the caller.
        /// </summary>
        public void UpdateCoping()
        {
            DocumentRefreshUtils.RegenerateDocument(_doc);
            ProgressBar.Progress.SetComment(Ac.Mui.Localization.GetString("messageUpdatingCutting"));

            try
            {
                if (_frame.CommonWallFrameInfo.ToolsSettings.UseCopingOrCutting)
                {
                    _frame.CopeBeamsBetweenTopAndBottom(_doc);
                }
                else
                {
                    // In cutting mode the existing copes are removed first, so the custom end and
                    // nogging cuts that follow replace them.
                    _frame.UnCopeBeams(_doc);
                    CutCustomEnds(_frame, _doc);
                    _frame.CopeBridgingAndNogging(_doc, _frame.GetAllFrameBeamsParticipatingInNoggingsCut(_doc));
                }
            }
            catch
            {
            }

            try
            {
                if (!OpeningCutter.NewCuttingSystemForSteel)
                {
                    OpeningCutter.UpdateOpeningCoping(_frame, _doc);
                }

                // In cutting mode nogging coping runs a second time here, after opening coping,
                // inside its own try block.
                if (!_frame.CommonWallFrameInfo.ToolsSettings.UseCopingOrCutting)
                {
                    _frame.CopeBridgingAndNogging(_doc, _frame.GetAllFrameBeamsParticipatingInNoggingsCut(_doc));
                }
            }
            catch
            {
            }

            CutOtherElements();

            if (OpeningCutter.NewCuttingSystemForSteel)
            {
                OpeningCutter.UpdateOpeningCoping(_frame, _doc);
            }
        }

        /// <summary>
        /// Acts only when wood formulas are enabled. The left and right end segments and every
        /// T-join centre segment are cut with their own custom connection against all frame beams.
        /// Each end cut and each T-join cut has its own try block, so one failure does not stop
        /// the others.
        /// </summary>
        private void CutCustomEnds(TotalFrame frame, Document doc)
        {
            List<FamilyInstance> allStudsIncludingOpening = frame.GetAllFrameBeams(doc, true, false);
            try
            {
                if (frame.CommonWallFrameInfo.ToolsSettings.EnableFormulasForWoodElements)
                {
                    CustomConnectionCutWithEndsCutter cutterLeft = new CustomConnectionCutWithEndsCutter(frame.GetLeftEndFrameSegment().ConnectionConfig.CustomConnection, frame.GetLeftEndFrameSegment().GetAllBeams(doc), allStudsIncludingOpening, true);
                    CustomConnectionCutWithEndsCutter cutterRight = new CustomConnectionCutWithEndsCutter(frame.GetRightEndFrameSegment().ConnectionConfig.CustomConnection, frame.GetRightEndFrameSegment().GetAllBeams(doc), allStudsIncludingOpening, true);

                    try { cutterLeft.Cut(); } catch { }
                    cutterRight.Cut();
                }

            }
            catch
            {
            }

            try
            {
                if (frame.CommonWallFrameInfo.ToolsSettings.EnableFormulasForWoodElements)
                {
                    foreach (TJoinInfo tJoin in frame.TJoinsManger.TJoins)
                    {
                        try
                        {
                            new CustomConnectionCutWithEndsCutter(tJoin.ConnectionConfig.CustomConnection, tJoin.CenterSegment.GetAllBeams(doc), allStudsIncludingOpening, true).Cut();
                        }
                        catch
                        {
                        }
                    }
                }

            }
            catch
            {
            }
        }

        /// <summary>
        /// Runs only for the wood tool with non-stepped ridge cutting on. A single cutter instance
        /// cuts each non-stepped ridge beam against every frame beam, and nothing happens when
        /// there are no such ridges.
        /// </summary>
        private void CutRidges()
        {
            if (_frame.CommonWallFrameInfo.ToolsSettings.CutNonSteepedRidges && GLOBAL_STATE.IsWoodTool())
            {
                List<FamilyInstance> ridgeBeams = _frame.GetAllRidgeBeams(_frameHost.Document, _frame, RidgeType.NonSteeped);
                if (ridgeBeams.Any())
                {
                    List<FamilyInstance> frameBeams = _frame.GetAllFrameBeams(_frameHost.Document, true);
                    CutBeamsWithBeamEndsCutter cutter = new CutBeamsWithBeamEndsCutter();

                    foreach (FamilyInstance ridgeBeam in ridgeBeams)
                    {
                        cutter.Cut(ridgeBeam, frameBeams);
                    }
                }
            }
        }
    }
}
