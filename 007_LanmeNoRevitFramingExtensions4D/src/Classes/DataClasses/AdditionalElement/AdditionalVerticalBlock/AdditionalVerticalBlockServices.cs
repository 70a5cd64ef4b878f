/*
 * Adds, edits and deletes an additional vertical block on a framed Revit host. ProptToAdd starts
 * from a stud the user picks. It builds a block from the last-used settings and shows the settings
 * dialog. It then works out the block's start segment from the chosen lock mode, which may mean
 * picking another stud, registers the block with the frame's vertical-block manager, and rebuilds
 * the frame. Modify runs the same dialog and update for an existing block, and Delete removes its
 * beams and drops it from the frame. The instance fields carry the frame, host and documents
 * chosen in ProptToAdd so the picking helper can reuse them within the same call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ac.Mui;
using LanmeNo.Repository.Repositories.Interfaces;
using LanmeNo.Common.UI;
using LanmeNo.ElementUtils;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Revit.Extentions;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Common;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.Search;
using LanmeNo.Revit.FramingExtensions4D.Classes.Settings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Forms;

using LanmeNo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Bounding;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel;
using FrameOpeningType = LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model.FrameOpeningType;

using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.CollectionExtensions;
using LanmeNo.ProgressBar;

using static LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util.DefaultSettingsUtilities;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock
{
    public class AdditionalVerticalBlockServices
    {
        #region Properties
        /// <summary>
        /// Frame and host found from the first stud pick in ProptToAdd; PickStudFromCurrentFrame
        /// fills them from its own pick only when either is still null.
        /// </summary>
        private TotalFrame _currentFrame;
        private FramingHost _currentHostObject;
        private Document _doc;
        private UIDocument _uiDoc;
        private readonly string _formCaption;
        /// <summary>
        /// Store for the last-used block: ProptToAdd saves to it after the add flow, and
        /// GetDefaultSettings reads through a separate instance of the same provider type.
        /// </summary>
        private ISingularRepositoryWithMaybe<AdditionalVerticalBlock> _defaultSettingsProvider;
        #endregion


        public AdditionalVerticalBlockServices(string formCaption)
        {
            _formCaption = formCaption;
            _defaultSettingsProvider = new GlobalLastUsedVerticalBlockSettingsProvider();
        }


        /// <summary>
        /// Returns Succeeded when the selection yields no frame as well as after a normal add. It
        /// returns Cancelled when a required second stud pick gives nothing, and Failed when any
        /// exception escapes the dialog, picking or update.
        /// </summary>
        public Result ProptToAdd(UIDocument uiDoc, string caption)
        {
            _doc = uiDoc.Document;
            _uiDoc = uiDoc;
            FamilyInstance currentStud = null;
            XYZ pickedPoint;
            // The stud used to find the frame is also kept as a candidate lock reference, together
            // with the point where it was picked.
            var getFrameResult = WallStudSelectionManager.GetSingleFrameFromStud(uiDoc, out currentStud, out pickedPoint, false, FramingLocalizationUtils.GetString("globalMessageSelectFrameToAddAdditionalStudTo"));
            if (getFrameResult != null && getFrameResult.Frames != null && getFrameResult.Frames.Count > 0)
            {
                XYZ studLocationPoint = null;
                FamilyInstance pickedStud = null;
                _currentHostObject = getFrameResult.FrameHost;
                _currentFrame = getFrameResult.Frames[0];
                // Only a stud that is a vertical segment of the found frame can become the lock
                // reference; otherwise pickedStud stays null and the lock mode decides whether to
                // ask for another pick.
                var findVerticalSegmentByBeamUid = _currentFrame.FindVerticalSegmentByBeamUid(currentStud.UniqueId);
                if (findVerticalSegmentByBeamUid != null)
                {
                    pickedStud = currentStud;
                    studLocationPoint = pickedPoint;
                }

                // Runs before the block is registered with AdditionalElementsManager further down,
                // which this method accesses without a null check.
                _currentFrame.InitAdditionalManagerIfEmpty();
                AdditionalVerticalBlock block = GetDefaultSettings(_currentFrame);
                try
                {
                    // The dialog edits block.Settings in place, and only a confirmed dialog leads
                    // on to placement and update.
                    if (LetUserModifyCreateData(block.Settings))
                    {
                        try
                        {
                            FramingUpdater.StartProgress();
                            Progress.SetComment(Ac.Mui.Localization.GetString("messageUpdatingAdditionalElements"));

                            // Chooses the lock reference. For example, lock mode
                            // FromSelectedFromThisFrame with a valid first stud skips this branch
                            // and reuses that stud without a new prompt. FromSelectedExternal
                            // always prompts again, even when a valid stud was already picked.
                            if (pickedStud == null || block.Settings.LockToElementSettings.LockDirectionForm == MeasureDirection.FromSelectedExternal)
                            {

                                if (block.Settings.LockToElementSettings.LockDirectionForm == MeasureDirection.FromSelectedFromThisFrame)
                                {
                                    PickStudFromCurrentFrame(out studLocationPoint, out pickedStud, AdditionalElementType.Vertical);
                                    if (pickedStud != null)
                                    {
                                        // The new start segment gets the placeholder UID "-1-" and
                                        // StudType.INVALID; its SegmentUID is filled in below only
                                        // if the stud is a vertical segment of the current frame.
                                        block.StartSegment = new LineBeamAndSegmentUID(pickedStud.GetLocationCurveLineAsCopy(), "-1-", pickedStud, StudType.INVALID);
                                    }
                                    else
                                    {
                                        // Returning here still runs the finally below, so the
                                        // progress bar is hidden.
                                        return Result.Cancelled;
                                    }
                                }
                                else if (block.Settings.LockToElementSettings.LockDirectionForm == MeasureDirection.FromSelectedExternal)
                                {
                                    // Any frame's stud is allowed here; the filter is built from
                                    // the current frame's vectors.
                                    PickStudFromAnyFrame(out studLocationPoint, out pickedStud, _doc, _currentFrame.CommonWallFrameInfo.FrameV);
                                    if (pickedStud != null)
                                    {
                                        block.StartSegment = new LineBeamAndSegmentUID(pickedStud.GetLocationCurveLineAsCopy(), "-1-", pickedStud, StudType.INVALID);
                                    }
                                    else
                                    {
                                        return Result.Cancelled;
                                    }
                                }
                                else
                                {
                                    // Other lock modes measure from the frame ends, so only the
                                    // marker UID is set on the StartSegment the default block
                                    // already carries.
                                    block.StartSegment.SegmentBeamUID = "FromStartEndOfFrame";
                                }
                            }
                            else
                            {
                                block.StartSegment = new LineBeamAndSegmentUID(pickedStud.GetLocationCurveLineAsCopy(), "-1-", pickedStud, StudType.INVALID);
                            }

                            // When no vertical segment of this frame has that beam UID, as can
                            // happen for a stud from another frame, SegmentUID keeps its earlier
                            // value.
                            var startStud = _currentFrame.FindVerticalSegmentByBeamUid(block.StartSegment.SegmentBeamUID);
                            if (startStud != null)
                            {
                                block.StartSegment.SegmentUID = startStud.UID;
                            }

                            // The block is added to the frame before Update so that the rebuild
                            // works with the frame's current list of blocks.
                            _currentFrame.AdditionalElementsManager.AdditionalVerticalBlocksManager.Add(block);
                            FramingUpdater.GetUpdaterForFrame(_currentHostObject, _currentFrame);
                            if (Update(block, getFrameResult))
                            {
                                return Result.Cancelled;
                            }
                        }
                        finally
                        {
                            // Hides the progress bar on every exit from the inner block, including
                            // the early Cancelled returns and exceptions.
                            if (Progress.IsShown)
                            {
                                Progress.Hide(true);
                            }
                        }
                    }
                }
                catch
                {
                    // Any exception from the dialog, picking or update ends the call as Failed and
                    // skips saving the settings below.
                    return Result.Failed;
                }
                // Reached after a normal update and also when the dialog was closed without
                // confirming, so the block's settings are stored in both cases.
                _defaultSettingsProvider?.Save(block);
            }

            return Result.Succeeded;
        }

        /// <summary>
        /// Starts from the globally stored last-used block when useGlobalSettings is set and a
        /// value exists. Otherwise it starts from a single-item connection built from the frame's
        /// default vertical stud info. In both cases the join identity is reset to a T join for the
        /// current tool and the frame's configuration type. CreatedSegment is replaced by an empty
        /// segment with an empty beam list, so a reused block does not carry the beams of an
        /// earlier placement.
        /// </summary>
        public static AdditionalVerticalBlock GetDefaultSettings(TotalFrame frame, bool useGlobalSettings = true)
        {
            AdditionalVerticalBlock settings = null;
            if (useGlobalSettings)
            {
                var settingsProvider = new GlobalLastUsedVerticalBlockSettingsProvider();
                var maybeSettings = settingsProvider.Get();
                // Comparing with true treats a null result the same as an empty one.
                if (maybeSettings?.HasValue == true)
                {
                    settings = maybeSettings.Value;
                }
            }

            settings = settings ?? new AdditionalVerticalBlock()
            {
                Settings =
                {
                    Block = CustomConnectionBase.CreateSingleItemCustomConnection(frame.DefaultFrameInfo.DefaultVerticalStudsInfo)
                }
            };
            settings.Settings.Block.Definition.Identity = new CustomJoinTypeIdentity(WallJoinType.T, GLOBAL_STATE.IsWoodTool(),
                frame.GetConfigurationType());

            settings.CreatedSegment = new FrameSegment(null);
            settings.CreatedSegment.ProfileCurve.FramingBeamsMngr.FramingBeams = new List<FramingBeam>();
            return settings;
        }

        /// <summary>
        /// Instance form of the dialog call, supplying the frame and document cached by ProptToAdd,
        /// a freshly built beam-type cache and the caption given to the constructor.
        /// </summary>
        private bool LetUserModifyCreateData(AdditionalVerticalBlockSettings settings)
        {

            return LetUserModifyCreateData(settings, _currentFrame, _doc,
                InitMaterialClassTypes(_doc), _formCaption);
        }

        /// <summary>
        /// Shows the modal block dialog and returns true only when it was confirmed. Cancel,
        /// closing the window and any exception all return false. GLOBAL_SETTINGS.GlobalBeamsCache
        /// is overwritten with a cache built from doc, while the beamsCache argument is only passed
        /// to the window.
        /// </summary>
        private static bool LetUserModifyCreateData(AdditionalVerticalBlockSettings settings, TotalFrame frame, Document doc, BeamTypesCahce beamsCache, string caption)
        {
            try
            {

                GLOBAL_SETTINGS.GlobalBeamsCache = InitMaterialClassTypes(doc);
                AdditionalVerticalBlockVm vm;


                MainWindow mainWindow = new MainWindow(GLOBAL_STATE.FRAME_HOST_TYPE);
                mainWindow.Init(settings, frame, doc, 999, beamsCache, GLOBAL_STATE.GetCurrentStructuralMaterialType(), caption, out vm);
                mainWindow.buttonCancel.Content = Localization.GetString("globalCaptionClose");
                mainWindow.SetTitle(caption);
                // Hides the configuration panes so the window shows only the block settings; the
                // size is set before the window is bound to its settings file.
                mainWindow.configGrid.Visibility = System.Windows.Visibility.Collapsed;
                mainWindow.configBorder.Visibility = System.Windows.Visibility.Collapsed;
                mainWindow.Width = 900;
                mainWindow.Height = 650;
                ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(mainWindow, "VerticalBlockWindowSettings.xml");
                mainWindow.ShowDialog();
                if (mainWindow.DialogResult != null)
                {
                    if (mainWindow.DialogResult.Value)
                    {
                        // Runs only on confirmation, so parameter edits in a dialog that was
                        // closed without confirming are not written back through this call.
                        vm.UpdateCustomJoinParameters();
                        return mainWindow.DialogResult.Value;
                    }
                }
            }
            catch
            {
                // ignored
            }

            return false;
        }

        /// <summary>
        /// Edits an existing block against the first frame of selectedFrame. Update runs only after
        /// a confirmed dialog, and its flag is returned; a cancelled dialog or any exception gives
        /// false.
        /// </summary>
        public static bool Modify(AdditionalVerticalBlock block, WallAndFrames selectedFrame, BeamTypesCahce beamCache, Document doc, string caption)
        {
            bool bSuccess = false;
            try
            {
                var frame = selectedFrame.Frames.FirstOrDefault();
                if (LetUserModifyCreateData(block.Settings, frame, doc, beamCache, caption))
                {
                    bSuccess = Update(block, selectedFrame);
                }
            }
            catch
            {
                // ignored
            }

            return bSuccess;
        }
        /// <summary>
        /// Rebuilds the frame after a block change. With UseShortUpdateWerePossible set, only this
        /// block is regenerated against the frame polygon and the frame is persisted on its main
        /// layer. Otherwise the full updater rebuilds the whole frame. The returned flag is set
        /// only on the full-update path, and exceptions are swallowed so the method returns false.
        /// </summary>
        private static bool Update(AdditionalVerticalBlock block, WallAndFrames selectedFrame)
        {
            bool bSuccess = false;
            try
            {
                var frame = selectedFrame.Frames.FirstOrDefault();
                FramingUpdater updater = FramingUpdater.GetUpdaterForFrame(selectedFrame.FrameHost, frame);

                if (GLOBAL_SETTINGS.UseShortUpdateWerePossible)
                {
                    var framePolygon = FramePolygon.GetFramePolygon(updater);
                    var updaterAdditionalBlock = new AdditionalBlockUpdater(updater._frameManager, framePolygon);
                    updaterAdditionalBlock.Update(block, false);
                    // The short path writes the frame back to its host here, because it does not
                    // go through updater.Update.
                    frame.PersistOn(selectedFrame.FrameHost, frame.LayerInfo.MainLayer);

                }
                else
                {
                    bSuccess = updater.Update(frame);
                }
            }
            catch
            {
                // ignored
            }

            return bSuccess;
        }

        /// <summary>
        /// Prompts for a stud anywhere in the model, filtered by the given frame's bottom-to-top
        /// and normal vectors. The progress bar is hidden during the pick and shown again only if
        /// it was visible before. There is no catch, so a failing prompt reaches ProptToAdd's
        /// handler and ends as Failed. pickedStud is null when the picked element is not a
        /// FamilyInstance.
        /// </summary>
        private static void PickStudFromAnyFrame(out XYZ pickedPoint, out FamilyInstance pickedStud,
            Document doc, FrameVectorBase fv)
        {
            bool progressbarVisibility = Progress.IsShown;
            if (progressbarVisibility)
            {
                Progress.Hide();
            }

            // A new UIDocument is built from doc because this static method has no access to the
            // cached _uiDoc.
            UIDocument uiDoc = new UIDocument(doc);

            try
            {
                ISelectionFilter externalFilter = ExternalElementSelectionFilter.GetFilter(fv.BottomToTop, fv.Normal);
                pickedStud = SelectionUtils.PromptUserToSelectInModel(
                uiDoc, ObjectType.Element, externalFilter, FramingLocalizationUtils.GetString("messageSelectVerticalStud"), out pickedPoint, true) as FamilyInstance;
                SelectionUtils.ClearSelection(uiDoc);
            }
            finally
            {
                if (progressbarVisibility)
                {
                    Progress.Show(false, false);
                }
            }
        }

        /// <summary>
        /// With no current frame or host, the user may pick any vertical stud (or, outside wall
        /// frames, a vertical joist or stud line), and that stud's frame and host become current.
        /// With a current frame, the pick is limited to that frame's vertical studs, or to its
        /// horizontal elements for SupportStudVertical. Both outputs start as null and exceptions
        /// are swallowed, so a failure before the pick reports no stud.
        /// </summary>
        private void PickStudFromCurrentFrame(out XYZ pickedPoint, out FamilyInstance pickedStud, AdditionalElementType pickOnlyOfType)
        {
            bool progressbarVisibility = Progress.IsShown;
            if (progressbarVisibility)
            {
                Progress.Hide(false);
            }

            pickedStud = null;
            pickedPoint = null;
            try
            {
                if (_currentHostObject == null || _currentFrame == null)
                {

                    ISelectionFilter studSelectionFilter = new VerticalLocationLineSelectionFilter();
                    string htmlString = FramingLocalizationUtils.GetString("messageSelectVerticalStud");
                    if (GLOBAL_STATE.FRAME_HOST_TYPE != FrameHostType.WallFrame)
                    {
                        studSelectionFilter = new VerticalJoistOrStudLineSelectionFilter(_doc);
                    }
                    pickedStud = WallStudSelectionManager.GetSingleStud(_uiDoc, out pickedPoint, htmlString, studSelectionFilter, true);
                    SelectionUtils.ClearSelection(_uiDoc);
                    if (pickedStud != null)
                    {
                        TotalFrame foundFrame = ExtractFrameRelatedDataFromElement.GetFrameFromStud(pickedStud);
                        FramingHost hostObject = ExtractFrameRelatedDataFromElement.GetFramedHostObjectFromStud(pickedStud);
                        if (hostObject != null && foundFrame != null)
                        {
                            _currentHostObject = hostObject;
                            _currentFrame = foundFrame;
                        }
                        else
                        {
                            // A stud whose frame or host cannot be found is dropped, and the
                            // current frame and host stay unset.
                            pickedStud = null;
                        }
                        // hostObject is non-null here, because pickedStud was cleared above
                        // otherwise. On an arc host, only V_Straight requests keep the pick.
                        if (pickedStud != null && pickOnlyOfType != AdditionalElementType.V_Straight && hostObject.IsArc())
                        {
                            pickedStud = null;
                        }
                    }
                }
                else
                {
                    ISelectionFilter studSelectionFilter = new OnlyVerticalStudSelectionFilter(_doc, _currentFrame);
                    string htmlString = FramingLocalizationUtils.GetString("messageSelectVerticalStud");
                    if (pickOnlyOfType == AdditionalElementType.SupportStudVertical)
                    {
                        studSelectionFilter = new OnlyHorizontalStudSelectionFilter(_currentFrame);
                        htmlString = Localization.GetString("messageSelectHorizontalElement");
                    }

                    pickedStud = StudSelectionManager.GetSingleStud(_uiDoc, _currentFrame, out pickedPoint, htmlString,
                        studSelectionFilter);
                }
            }
            catch
            {
                // ignored
            }
            finally
            {
                if (progressbarVisibility)
                {
                    Progress.Show(false, false);
                }
            }
        }
      
        /// <summary>
        /// Removes the block's created beams from the host document and drops the block from the
        /// frame's vertical-block manager. The frame is then either rebuilt by the updater
        /// (updateFrame set and no short update) or only persisted on its main layer. The returned
        /// flag comes from that rebuild, and the other paths and exceptions give false.
        /// </summary>
        public static bool Delete(AdditionalVerticalBlock block, TotalFrame frame, FramingHost frameHost, bool updateFrame)
        {
            bool bSuccess = false;
            try
            {
                if (updateFrame)
                {
                    // The null-conditional chain skips beam removal for a block without a created
                    // segment or profile curve; the block is still removed from the manager.
                    block?.CreatedSegment?.ProfileCurve?.RemoveAllBeams(frameHost.Document);
                    frame.AdditionalElementsManager.AdditionalVerticalBlocksManager.Remove(block);
                    if (GLOBAL_SETTINGS.UseShortUpdateWerePossible)
                    {

                        frame.PersistOn(frameHost, frame.LayerInfo.MainLayer);
                    }
                    else
                    {
                        bSuccess = FramingUpdater.GetUpdaterForFrame(frameHost, frame).UpdateFrame(frame);
                    }

                }
                else
                {
                    block?.CreatedSegment?.ProfileCurve?.RemoveAllBeams(frameHost.Document);
                    frame.AdditionalElementsManager.AdditionalVerticalBlocksManager.Remove(block);
                    frame.PersistOn(frameHost, frame.LayerInfo.MainLayer);
                }
            }
            catch
            {
                // ignored
            }
            return bSuccess;
        }

    }
}
