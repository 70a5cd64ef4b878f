/*
 * Edits one opening at a time. ChangeOpeningToDefault resets a picked opening to default settings.
 * PromptToChangeOpeningParameters picks one opening and its frame, checks the main layer and any
 * pending frame update, then shows the settings dialog, whose callback rebuilds the opening.
 * UpdateSingleOpening, also called in a loop by MultipleOpeningModifier, prepares the trimmer
 * analyzers, persists the frame, runs a short single-opening update, falls back to a full frame
 * update when needed, and persists again. GLOBAL_SETTINGS.GlobalBeamsCache is refreshed from the
 * document before each prompt.
 */
using LanmeNo.ElementUtils;
using LanmeNo.Revit.Extentions.InsertElements;
using LanmeNo.Revit.FramingExtensions4D.Classes.Actions;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Modify;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Trimmer;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Nogging;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Parameters;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.Search;
using LanmeNo.Revit.FramingExtensions4D.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using static LanmeNo.ProgressBar.Progress;
using static Ac.Mui.Localization;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.AdditionalOpeningUpdaters
{
    /// <summary>
    /// Used for changing openings without frame update
    /// </summary>
    public class OpeningModifyer
    {
        private UIDocument _uiDoc;
        private Document _doc;

        /// <summary>
        /// Constructor for change default opening settings
        /// </summary>
        /// <param name="uiDoc"></param>
        public OpeningModifyer(UIDocument uiDoc)
        {
            _uiDoc = uiDoc;
            _doc = uiDoc.Document;
        }

        public Result ChangeOpeningToDefault()
        {
            // Returns Cancelled when no frame comes back from the pick.
            FramedHostObjectSelectionManager.GetSingleOpeningAndFrame(_uiDoc, out var openingId, out var frame);

            if (frame != null)
            {
                // Both global caches are filled from the document, the second with the false flag,
                // before the reset runs.
                GLOBAL_SETTINGS.GlobalBeamsCache = DefaultSettingsUtilities.InitMaterialClassTypes(_doc);
                GLOBAL_SETTINGS.GlobalDetailsStatic = DefaultSettingsUtilities.InitMaterialClassTypes(_doc, false);
                return FrameDefaultUtilities.ChangeOpeningToDefault(frame, openingId, _uiDoc, FrameActionUtils.FrameHostStructureChanged);
            }

            return Result.Cancelled;
        }

        /// <summary>
        /// Showing modify opening form for change opening params
        /// </summary>
        /// <returns></returns>
        public Result PromptToChangeOpeningParameters()
        {
            Result exeResult = Result.Succeeded;
            try
            {
                GLOBAL_SETTINGS.GlobalBeamsCache = DefaultSettingsUtilities.InitMaterialClassTypes(_doc);
                FramedHostObjectSelectionManager.GetSingleOpeningAndFrame(_uiDoc, out var openingUid, out var selectedFrame, out var selectedElement);
                SelectionUtils.ClearSelection(_uiDoc);
                // Nothing is shown unless an opening id, a frame and its host were all found.
                if (!string.IsNullOrWhiteSpace(openingUid) && selectedFrame != null && selectedFrame.FrameHost != null)
                {
                    // A frame without a main layer reports the host as structurally changed and
                    // ends without a dialog.
                    if(selectedFrame.Frames[0].LayerInfo.MainLayer == null)
                    {
                        FrameActionUtils.FrameHostStructureChanged(selectedFrame.FrameHost);
                        return Result.Cancelled;

                    }

                    return PromptToChangeOpeningParameters(selectedFrame, openingUid, GLOBAL_SETTINGS.GlobalBeamsCache,selectedElement);
                }
                // Succeeded is also returned when nothing valid was picked.
                return exeResult;
            }
            catch
            {
                exeResult = Result.Failed;
            }
            return exeResult;
        }


        public Result PromptToChangeOpeningParameters(WallAndFrames selectedFrame, string openingUid, BeamTypesCahce beamCache, Element selectedElement)
        {
            try
            {
                // The first frame must carry CommonWallFrameInfo, because UpdateSingleOpening
                // later reads FrameV from it.
                if (selectedFrame?.Frames != null && selectedFrame.Frames.Count > 0 && selectedFrame.Frames[0].CommonWallFrameInfo != null)
                {
                    var frame = selectedFrame.Frames[0];
                    var frameHost = selectedFrame.FrameHost;
                    var fOpening = frame.SearchOpening(openingUid, frameHost);
                    if (fOpening != null)
                    {
                        var framingUpdater = new FramingUpdater(frameHost, frame);

                        // A true result means the dialog is not shown and Cancelled is returned.
                        if(framingUpdater.UpdateBeforeModify())
                        {
                            return Result.Cancelled;
                        }


                        ShowModifyOpeningForm(fOpening, frame, _doc, beamCache, selectedElement, () =>
                        {
                            try
                            {
                                // The update result is discarded here, and the default
                                // startProgress of true starts progress for this single opening.
                                UpdateSingleOpening(fOpening, frame, frameHost, framingUpdater);
                            }
                            finally
                            {
                                if (IsShown)
                                {
                                    Hide(true);
                                }
                            }

                            return;
                        });
                        // Succeeded is returned once the dialog has been shown, whatever its
                        // callback later does.
                        return Result.Succeeded;
                    }
                }
            }
            catch
            {
                return Result.Failed;
            }
            finally
            {
                if (IsShown)
                {
                    Hide(true);
                }
            }

            // Also returned when the opening is not found.
            return Result.Succeeded;
        }

        public static MainWindow ShowModifyOpeningForm(FrameOpening fOpening, TotalFrame frame, Document doc, BeamTypesCahce beamCache, Element selectedElement, Action onOkAction)
        {
            ModifyOpeningChooseConfigurationController mController = new ModifyOpeningChooseConfigurationController(fOpening, frame, doc, beamCache);
            // The controller owns the dialog and hands it the OK callback; the window it returns
            // is passed back to the caller.
            return mController.ShowModifyOpeningForm(selectedElement, onOkAction);
        }

        public static Result UpdateSingleOpening(FrameOpening fOpening, TotalFrame frame, FramingHost frameHost, FramingUpdater framingUpdater, bool startProgress = true)
        {
            try
            {
                // Trimmer analyzers are set up for this one opening, using the current layer width
                // and FrameV.
                CustomTypeLeftRightSideAnalyzer.InitTrimmersCustomAnalyzers(new List<FrameOpening>() { fOpening }, frameHost.Document, frame.GetCurrentLayerWidth(), frame.CommonWallFrameInfo.FrameV);

                // The frame is persisted and the updater initialized with it before any update
                // step runs.
                frame.PersistOn(frameHost, framingUpdater.MainLayer);
                framingUpdater.Init(frame);

                // Batch callers that already run their own progress pass false here.
                if (startProgress)
                {
                    FramingUpdater.StartProgress();
                }

                SetComment(GetString("messageUpdatingFrameOpenings"));
                var shortUpdate = new SingleOpeningShortUpdater(framingUpdater);

                // Build-in-place parameters are set to false before the short update.
                NulifyBuildInPlaceParameters nulifyBuildInPlaceParameters = new NulifyBuildInPlaceParameters(frame, frameHost.Document);
                nulifyBuildInPlaceParameters.SetBuildInPlaceToFalse();


                var result = shortUpdate.UpdateSingleOpening(fOpening);

                if (result != Result.Cancelled)
                {
                    // A full frame update is run when there are splitting horizontals or short
                    // updates are turned off, with the parameter persistor reset first.
                    if (VerticalFreeNoggingsFromHorSplitter.HasSplitingHorizontals(frame) || !GLOBAL_SETTINGS.UseShortUpdateWerePossible)
                    {
                        GLOBAL_STATE.ResetParameterPersistor();
                        framingUpdater.UpdateFrame(frame);
                    }

                    // Persisted again only when the update was not cancelled.
                    frame.PersistOn(frameHost, framingUpdater.MainLayer);
                }

                return result;
            }
            catch { }

            // A swallowed exception yields Succeeded, so a caller's batch loop goes on to the next
            // opening.
            return Result.Succeeded;
        }
    }
}
