/*
 * Runs the stud-split commands for Revit framing: splitting the studs of one frame through a
 * settings dialog, removing splits from picked split studs, and auto-splitting one frame or every
 * frame in the project. For a manual split, PromptToSplitStud takes studs and their frame from
 * SetSelectedStudsByFrame or from a model prompt. It opens MainWindow through
 * LetUserModifySplitSettings, registers each stud with StudSplitter, then asks FramingUpdater to
 * rebuild the frame. _frame, _selectedStud and _splitSettings are shared by the dialog, the
 * pick-element command and the offset recalculation, so PromptToSplitStud sets them before the
 * dialog opens. Arc frame hosts are not split.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ac.Mui;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.ProgressBar;
using LanmeNo.Revit.Extentions.InsertElements;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Nogging;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.Search;
using LanmeNo.Revit.FramingExtensions4D.Classes.Split.PlateSplit;
using LanmeNo.Revit.FramingExtensions4D.Classes.Split.StudSplit.ViewModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Forms;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using LanmeNo.Wpf.Extensions.Base;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Line = Autodesk.Revit.DB.Line;
using Result = Autodesk.Revit.UI.Result;
using MessageBoxIcon = System.Windows.Forms.MessageBoxIcon;
using Visibility = System.Windows.Visibility;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Split.StudSplit;

/// <summary>
///     Helper class that calls a window for Stud Split. Simple disconnect for Stud Split
///     functionality, because this functionality is called from multiple functions.
/// </summary>
public class StudSplitUiService
{
    private readonly UIDocument _uiDoc;

    /// <summary>
    ///     Caption of form.
    /// </summary>
    private readonly string _formCaption;


    /// <summary>
    ///     Actual window for Stud Split.
    /// </summary>
    private MainWindow _form;

    /// <summary>
    ///     Wrapper for the settings for splitting studs.
    /// </summary>
    private SplitStudSettingsVm _splitStudSettingsVm;

    /// <summary>
    ///     Actual frame for which the studs are split.
    /// </summary>
    private TotalFrame _frame;

    /// <summary>
    ///     Actual selected stud in the model.
    /// </summary>
    private FamilyInstance _selectedStud;

    /// <summary>
    ///     Studs with their frames given in advance instead of prompting the user to select them.
    /// </summary>
    private List<WallStudSelectionManager.FrameHostAndStudsWithFrame> _selectedStudsByFrame;


    /// <summary>
    /// Fluent setter that supplies studs in advance; passing null leaves the field as it was, and
    /// every element must be a FrameHostAndStudsWithFrame or the cast throws.
    /// </summary>
    public StudSplitUiService SetSelectedStudsByFrame(object[] selectedStudsByFrame)
    {
        if (selectedStudsByFrame != null)
            _selectedStudsByFrame =
                selectedStudsByFrame.Cast<WallStudSelectionManager.FrameHostAndStudsWithFrame>().ToList();

        return this;
    }

    /// <summary>
    /// PromptToSplitStud replaces this with the frame's DefaultSplitSettings; the dialog and
    /// RecalculateOffset then read and write the object held here.
    /// </summary>
    private StudSplitSettings _splitSettings = new();

    /// <summary>
    ///     Actual constructor, which inits the class and set up initial values.
    /// </summary>
    /// <param name="uiDoc"></param>
    /// <param name="formCaption"></param>
    public StudSplitUiService(UIDocument uiDoc, string formCaption)
    {
        _uiDoc = uiDoc;
        _formCaption = formCaption;
    }

    /// <summary>
    ///     This method prompts user to select the stud to split it and lets him split this stud.
    /// </summary>
    /// <returns></returns>
    public Result PromptToSplitStud()
    {
        // A preset list takes priority over prompting; the prompt is told not to throw when the
        // user selects nothing.
        var allSelectedStudsWithFramePairs = this._selectedStudsByFrame ?? WallStudSelectionManager.GetSelectedStudsWithFramePairs(_uiDoc, new StudSelectionFilter(),
            FramingLocalizationUtils.GetString("messageSelectStud"), throwExceptionIfNothingSelected: false);


        // Exactly one frame host holding exactly one frame may be selected; more of either is
        // rejected, while an empty list passes and ends below with a null frame.
        if (allSelectedStudsWithFramePairs.Count > 1 || allSelectedStudsWithFramePairs.Any(x => x.StudsInFrames.Count > 1))
        {
            MessageBoxUtilities.ShowMessage1(
                Localization.GetString("globalMessageElementsFromDifferentFramesSelected"), icon: MessageBoxIcon.Warning);
            return Result.Cancelled;
        }

        // Item2 of each pair is the frame and Item1 is its list of selected studs.
        _frame = allSelectedStudsWithFramePairs?.FirstOrDefault()?.StudsInFrames?.FirstOrDefault()?.Item2;

        if (_frame != null &&
            !allSelectedStudsWithFramePairs.FirstOrDefault().FrameHost.IsArc())
        {
            var studs = allSelectedStudsWithFramePairs.FirstOrDefault()?.StudsInFrames.FirstOrDefault()?.Item1;
            // The first stud becomes _selectedStud while the dialog is open, so an offset picked
            // from the dialog is measured from this stud.
            _selectedStud = studs.FirstOrDefault();
            _splitSettings = _frame.SplitsOfFrame.StudSplits.DefaultSplitSettings;

            // Splits are registered only when the user confirms the dialog with OK.
            if (LetUserModifySplitSettings(_splitSettings))
            {
                foreach (var stud1 in studs)
                {
                    _selectedStud = stud1;
                    // A stud with no matching vertical segment in the frame is skipped without a
                    // message.
                    var verticalStud = _frame?.FindVerticalSegmentByBeamUid(_selectedStud.UniqueId);

                    if (verticalStud != null)
                    {
                        // Stores the stud's number within its segment on the segment's TMP_TAG2
                        // before the split is registered for it.
                        verticalStud.TMP_TAG2 = _frame.GetBeamNumberInSegment(_selectedStud.UniqueId, _uiDoc.Document);
                        new StudSplitter(_frame, _uiDoc.Document).AddStudToSplitStuds(verticalStud
                            , _splitSettings,
                            _selectedStud);
                    }
                }

                // A true result from UpdateFrame is treated as a cancellation, so the command
                // reports Cancelled even though the splits were already added.
                if (FramingUpdater.GetUpdaterForFrame(allSelectedStudsWithFramePairs.FirstOrDefault().FrameHost, _frame)
                    .UpdateFrame(_frame, true)) return Result.Cancelled;

                return Result.Succeeded;
            }
        }


        return Result.Cancelled;
    }


    /// <summary>
    ///     This method prompts user to select splitted stud to delete splits on that specific stud.
    /// </summary>
    /// <returns></returns>
    public Result PromptToDeleteStudSplit()
    {
        // Wrapping the stud filter in SplitedStudSelectionFilter limits the pick to studs that
        // have already been split.
        var alSelectedSplittedStudInUi =
            WallStudSelectionManager.GetSelectedStudsWithFramePairs(_uiDoc,
                studFilter:
                new SplitedStudSelectionFilter(new StudSelectionFilter()),
                FramingLocalizationUtils.GetString("messageSelectStud"), throwExceptionIfNothingSelected: false);

        // Unlike splitting, this accepts studs from several frames and handles each frame host
        // pair in turn, overwriting _frame each time.
        foreach (var selectedSplitedStudWithFramePair in alSelectedSplittedStudInUi)
        {
            _frame = selectedSplitedStudWithFramePair.StudsInFrames?.FirstOrDefault()?.Item2;

            if (_frame != null)
            {
                var selectedSplittedStudsInModel =
                    selectedSplitedStudWithFramePair.StudsInFrames.FirstOrDefault().Item1;
                var actuallyModifyingSplits = false;

                foreach (var selectedSplittedStudInModel in selectedSplittedStudsInModel)
                {
                    // Maps a split piece back to its original vertical segment and returns
                    // studSerNum, which names the stud within that segment whose splits are
                    // removed.
                    var verticalOriginalSegment =
                        VerticalFreeNoggingsFromHorSplitter.GetVerticalOriginalSegmentFromSplitedStudInstaceUid(_frame,
                            _uiDoc.Document, selectedSplittedStudInModel.UniqueId, out var studSerNum);
                    if (verticalOriginalSegment != null)
                    {
                        actuallyModifyingSplits = true;
                        _frame.SplitsOfFrame.StudSplits.RemoveAllSplitsForOriginalStud(
                            StudSplitter.GetStudSegmentUid(verticalOriginalSegment), studSerNum);
                    }
                }

                // The frame is rebuilt only if at least one split was removed; a true result from
                // UpdateFrame stops the remaining pairs and returns Cancelled.
                if (actuallyModifyingSplits)
                    if (FramingUpdater.GetUpdaterForFrame(selectedSplitedStudWithFramePair.FrameHost, _frame)
                        .UpdateFrame(_frame, true))
                        return Result.Cancelled;
            }
        }

        // Also returns Succeeded when nothing was selected or no splits were found.
        return Result.Succeeded;
    }

    /// <summary>
    ///     This method automatically splits the studs of the frame of the selected stud.
    /// </summary>
    /// <returns></returns>
    public Result AutoSplitStudsOfFrame()
    {
        try
        {
            var fasm = WallStudSelectionManager.GetSingleFrameFromStud(_uiDoc);

            // Arc hosts and a missing frame fall through to Cancelled, as does any exception
            // caught below.
            if (fasm != null && !fasm.IsArc(false))
            {
                // Only the first frame of the host is split.
                new AllFrameStudSplitter(fasm.Frames.First(),
                        fasm.FrameHost,
                        true)
                    .Split();
                return Result.Succeeded;
            }
        }
        catch
        {
            // ignored
        }

        return Result.Cancelled;
    }

    /// <summary>
    /// Static command that auto-splits every non-arc frame in the document, committing after each
    /// frame so finished frames are kept if a later one cancels.
    /// </summary>
    public static Result AutoSplitAllFramesStuds(UIDocument uiDoc)
    {
        try
        {
            #region //____ PROGRESS BAR

            var caption = FramingLocalizationUtils.GetString("globalCaptionAutoSplittingFrames");

            // The progress window is shown with a cancel button before frames are collected.
            Progress.Show(caption, true);
            ProgressUtilities.SetStatus(FramingLocalizationUtils.GetString("globalCaptionCollectingFrames"));
            Progress.ShowCancelButton();

            #endregion

            var arrOfWallsWithFrames = AllProjectFrames.GetAllProjectFramesGroupedByHost(uiDoc.Document);

            // Total frame count across all hosts, used both for the confirmation prompt and for
            // the "n of total" title.
            var totalFramesNumber = arrOfWallsWithFrames.Sum(x => x.Frames.Count);
            var actualFrameNumber = 1;

            // If the user declines, nothing is split and the method still returns Succeeded.
            var wantsToContinue =
                AutoPlateSplitter.UserAllowsToContinue(totalFramesNumber);
            var anyArcAlreadyFound = false;

            if (wantsToContinue)
            {
                ProgressUtilities.SetStatus(caption);
                foreach (var allFrameInWallAndFrame in arrOfWallsWithFrames)
                {
                    // The flag tells IsArc whether an arc host was already met earlier in this
                    // run.
                    if (!allFrameInWallAndFrame.IsArc(anyArcAlreadyFound))
                    {
                        foreach (var frame in allFrameInWallAndFrame.Frames)
                        {
                            Progress.SetTitle($"{caption}. {actualFrameNumber++} of {totalFramesNumber}");

                            // A true result from Split ends the whole run with Cancelled; frames
                            // committed before it stay committed.
                            if (new AllFrameStudSplitter(frame,
                                        allFrameInWallAndFrame.FrameHost, true)
                                    .Split())
                            {
                                return Result.Cancelled;
                            }

                            GlobalTransaction.CommitTransactionWallPlus();
                        }
                    }
                    else
                    {
                        anyArcAlreadyFound = true;
                        continue;
                    }
                }
            }
        }
        catch
        {
            // Any exception ends the run with Failed, and the finally block still hides the
            // progress window.
            return Result.Failed;
        }
        finally
        {
            // Runs on every exit path, including the early return when a split is cancelled.
            if (Progress.IsShown) Progress.Hide();
        }

        return Result.Succeeded;
    }

    /// <summary>
    ///     Modify splitting settings from user.
    /// </summary>
    /// <returns></returns>
    private bool LetUserModifySplitSettings(StudSplitSettings splitSettings)
    {
        try
        {
            // A new window is built on each call, so settings shown always come from the
            // splitSettings passed in.
            _form = new MainWindow(GLOBAL_STATE.FRAME_HOST_TYPE);
            InitForm(splitSettings);
            _form.buttonCancel.Content = Localization.GetString("globalCaptionClose");
            _form.SetTitle(_formCaption);
            // Config controls are hidden and the size fixed because only the split settings are
            // edited here.
            _form.configGrid.Visibility = Visibility.Collapsed;
            _form.configBorder.Visibility = Visibility.Collapsed;
            _form.Width = 770;
            _form.Height = 370;

            try
            {
                // If the settings contain the pick-element parameter with a command slot, its
                // button is wired to picking a line element; any failure is ignored so the dialog
                // still opens.
                if (_splitStudSettingsVm.RuleParameters.FindParameter("pickElementToOffsetFrom") is
                    RuleParameterExtendedWithCommand r15)
                    r15.Command = new RelayCommandWithRS(param => { CommandClickedPickElementAdditionalHorizontal(); },
                        param => true);
            }
            catch (Exception e)
            {
                // ignored
            }


            _form.ShowDialog();
            // A closed window or Cancel gives null or false, and the method returns false.
            if (_form.DialogResult != null)
                if (_form.DialogResult.Value)
                {
                    // Writes the edited rule parameters back into the settings before reporting
                    // OK.
                    _splitStudSettingsVm.UpdateFromRuleParameters(_uiDoc.Document);


                    return _form.DialogResult.Value;
                }
        }
        catch (Exception ex)
        {
            // Errors are shown to the user and treated as a cancelled dialog.
            MessageBoxUtilities.ShowMessage1(ex.Message, icon: MessageBoxIcon.Error);
        }

        return false;
    }

    /// <summary>
    ///     Init form for split studs.
    /// </summary>
    private void InitForm(StudSplitSettings splitSettings)
    {
        // InitForm replaces _splitStudSettingsVm with a new view model each time it runs.
        _form.Init(splitSettings, _frame, _uiDoc.Document,
            99,
            FormShowReason.ModifyTypeBeforePlacingInstanceConfiguration, _formCaption,
            out _splitStudSettingsVm);
    }

    /// <summary>
    /// Hides the dialog, saves the current edits into the settings so re-initialising does not lose
    /// them, lets the user pick an element, rebuilds the dialog from the recalculated settings and
    /// shows it again; errors are swallowed.
    /// </summary>
    private void CommandClickedPickElementAdditionalHorizontal()
    {
        try
        {
            _form.Visibility = Visibility.Hidden;
            _splitStudSettingsVm.UpdateFromRuleParameters(_uiDoc.Document);

            SelectElementRecalculateOffset();
            InitForm(_splitSettings);
            _form.ShowDialog();
        }
        catch
        {
            // ignored
        }
    }

    #region //____ RECALCULATE OFFSET

    public void SelectElementRecalculateOffset()
    {
        try
        {
            // The filter limits the pick to elements whose location line fits the frame's
            // left-to-right direction; the pick may return null.
            var pickedElementToOffsetCenterLineWall =
                SelectionUtils.PromptUserToSelectInModel(_uiDoc,
                    ObjectType.Element,
                    new LocationLineByVectorSelectionFilter(_frame.CommonWallFrameInfo.FrameV.LeftToRight),
                    FramingLocalizationUtils.GetString("globalCaptionSelectLineBasedElement"), true
                );

            if (pickedElementToOffsetCenterLineWall != null)
                RecalculateOffset(pickedElementToOffsetCenterLineWall.GetLocationCurveLineAsCopy());
        }
        catch
        {
        }
    }


    private void RecalculateOffset(Line selectedLineToRecalculateFrom)
    {
        try
        {
            // Base point is taken from _selectedStud and the array direction of the current
            // settings; with no base point the offset is left unchanged.
            var measureBasePoint = StudSplitter.GetMeasureBasePoint(_selectedStud, _frame, out _,
                _splitSettings.ArrayDirection);

            if (measureBasePoint != null)
            {
                // Projecting onto the unbounded line gives the foot point even when the element's
                // line does not reach the stud.
                var bottomSplitPointOnCenterLine =
                    ProjectionUtils.GetPointProjected(selectedLineToRecalculateFrom.MakeLineUnbound(), measureBasePoint);

                var actualOffset =
                    measureBasePoint.GetDistanceInVerctorWithSign(bottomSplitPointOnCenterLine,
                        _frame.CommonWallFrameInfo.FrameV.BottomToTop);


                // For arrays measured from the top the vector is reversed, so the same line gives
                // -1200.
                if (ArrayFromTopBottomUtils.IsFromTop(_splitSettings.ArrayDirection))
                    actualOffset =
                        measureBasePoint.GetDistanceInVerctorWithSign(bottomSplitPointOnCenterLine,
                            _frame.CommonWallFrameInfo.FrameV.BottomToTop.Negate());

                // The user's extra offset is added; with 1200 and OffsetFromSelectedElement of 50
                // the stored Offset becomes 1250.
                _splitSettings.Offset = actualOffset + _splitSettings.OffsetFromSelectedElement;
            }
        }
        catch
        {
        }
    }

    #endregion
}
