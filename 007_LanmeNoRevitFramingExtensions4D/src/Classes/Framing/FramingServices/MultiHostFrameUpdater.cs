/*
 * Updates the framing of several framed walls in turn. The parameterless entry point collects the
 * selected walls with their frames, sorts them by level and id, clears the selection and passes
 * them to the list overload. That overload runs each frame with a main layer through its own
 * transaction group under a progress bar. It reverts the current frame's group and stops when the
 * user cancels, and it reports frames without a main layer as a structure change. Both entry
 * points hide the progress bar in their finally blocks.
 */
using System.Collections.Generic;

using Ac.Mui;

using LanmeNo.ElementUtils;
using LanmeNo.ProgressBar;
using LanmeNo.Revit.Extentions.InsertElements;
using LanmeNo.Revit.FramingExtensions4D.Classes.Actions;
using LanmeNo.Revit.FramingExtensions4D.Classes.Cache;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;

using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

/// <summary>
/// Collects framing infos from each selected framed host and updates the framing. 
/// </summary>
public class MultiHostFrameUpdater
{
    private readonly Document _doc;
    private readonly global::Autodesk.Revit.UI.UIDocument _uiDoc;

    public MultiHostFrameUpdater (global::Autodesk.Revit.UI.UIDocument uiDoc)
    {
        this._doc = uiDoc.Document;
        this._uiDoc = uiDoc;
    }

    /// <summary>
    /// Any exception from selection, sorting or updating is caught here, and the default result is
    /// returned.
    /// </summary>
    public global::Autodesk.Revit.UI.Result UpdateFrame()
    {
        global::Autodesk.Revit.UI.Result result = default;
        try
        {
            var walls = FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost(_doc, _uiDoc, "", false, false, false, false, false, true, null);
            // Sorting here sets the processing order and the running count in the status text: by
            // level first, then by id.
            walls = SortUtilities.SortByLevelAndId(walls);

            SelectionUtils.ClearSelection(_uiDoc);
            result = this.UpdateFrame(walls);
        }
        catch
        {
        }
        finally
        {
            if (Progress.IsShown)
            {
                Progress.Hide(true);
            }
        }

        return result;
    }

    public global::Autodesk.Revit.UI.Result UpdateFrame(List<WallAndFrames> selectedWalls)
    {
        global::Autodesk.Revit.UI.Result result = default;
        try
        {
            // An empty list returns the default result without showing the progress bar.
            if (selectedWalls.Count > 0)
            {
                Progress.Show(Localization.GetString("messageUpdatingFrame"), true, false);
                Progress.ShowCancelButton();
                int count = 0;
                foreach (var many in selectedWalls)
                {
                    // The format arguments are the 1-based position, the total, the host id and
                    // the mark; for example, the third of five walls passes 3 and 5.
                    Progress.SetStatus(string.Format(FramingLocalizationUtils.GetString("messageUpdatingMultipleFrames", ""),
                        ++count, selectedWalls.Count, many.FrameHost.DirectFrameHost.Id.IntOrLong(), many.FrameHost.DirectFrameHost.GetMark()));

                    // When this per-host cache flag is set, the frames are collected again from
                    // the host instead of being taken from the list.
                    if (GlobalCache.CacheManager.IsSet("HostFramesModifiedRefreshIfCollectedFrameInfoPrior-" + many.FrameHost.DirectFrameHost.UniqueId))
                        many.Frames = TotalFrameUtils.GetTotalFramesFromElement(many.FrameHost);

                    // The action is fixed to Update, so the update branch below always runs for
                    // frames that reach it.
                    var action = FrameAction.Update;
                    many.SortFrames();
                    foreach (var fr in many.Frames)
                    {
                        // Only frames with layer info and a main layer are updated; all others go
                        // to the structure-changed branch.
                        if (fr.LayerInfo != null && fr.LayerInfo.MainLayer != null)
                        {
                            // Pending global work is committed before the group opens, so that
                            // work is not part of this frame's group.
                            GlobalTransaction.CommitOnlyTransaction();

                            using var transactionGroup = new TransactionGroup(_doc);
                            bool updateFailed = false;
                            try
                            {
                                // The group name is the component display name plus "Inner"; a
                                // failure to start is ignored.
                                transactionGroup.Start(global::LanmeNo.Utilities.AppDomainUtils.ConfigAppDomain.GetComponentDisplayName() + "Inner");
                            }
                            catch
                            {
                            }
                            // The wall transaction is committed on both sides of the update, so
                            // the update's changes are committed inside the group.
                            GlobalTransaction.CommitTransactionWallPlus();
                            try
                            {
                                if (action == FrameAction.Update)
                                {
                                    FramingUpdater framingUpdater = new FramingUpdater(many.FrameHost, fr);
                                    framingUpdater.UpdateFrame(fr, false, null, false, null, false);
                                }
                            }
                            catch
                            {
                                updateFailed = true;
                                result = global::Autodesk.Revit.UI.Result.Failed;
                            }

                            GlobalTransaction.CommitTransactionWallPlus();

                            try
                            {
                                // Cancel is checked after each frame: only this frame's group is
                                // rolled back, and groups assimilated for earlier frames stay in
                                // the model.
                                if (updateFailed || (Progress.IsShown && Progress.WasTerminatedByUser))
                                {
                                    transactionGroup.RollBack();
                                }
                                else
                                {
                                    transactionGroup.Assimilate();
                                }
                            }
                            catch
                            {
                            }
                            if (Progress.IsShown && Progress.WasTerminatedByUser)
                            {
                                // Returning here still runs the finally block, which hides the
                                // progress bar.
                                return global::Autodesk.Revit.UI.Result.Cancelled;
                            }
                            else
                            {
                                // The view is refreshed after each frame only when more than one
                                // wall is processed.
                                if (selectedWalls.Count > 1)
                                {
                                    DocumentRefreshUtils.RefreshActiveView(_uiDoc);
                                }
                            }
                        }
                        else
                        {
                            // The progress bar is hidden while the structure change is reported
                            // and shown again afterwards.
                            Progress.Hide(false);
                            FrameActionUtils.FrameHostStructureChanged(many.FrameHost);
                            Progress.Show(false, false);
                        }

                    }
                }
            }
        }
        catch
        {
            result = global::Autodesk.Revit.UI.Result.Failed;
        }
        finally
        {
            if (Progress.IsShown)
            {
                Progress.Hide(true);
            }
        }

        // Apart from the early return on cancel, this is the default result unless a failure occurred.
        return result;
    }
}
