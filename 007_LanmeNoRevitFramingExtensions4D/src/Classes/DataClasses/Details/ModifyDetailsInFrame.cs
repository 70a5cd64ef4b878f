/*
 * Re-applies frame-detail configurations to walls that are already framed. PromptToModifyDetails
 * takes one frame picked through a stud. Modify builds that frame's current configuration,
 * validates its types and puts it into a single-instance repository. It then shows the
 * configuration window and hands an accepted, valid result to AddDetailsInFrame.
 * UpdateDetailsInFrame instead regenerates details for many frames from their own settings,
 * showing progress and persisting each frame's changes as it goes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.ProgressBar;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Ac.Mui;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Details
{
    public class ModifyDetailsInFrame
    {
        private readonly Document _doc;
        private readonly WallAndFrames _hostAndFrames;
        private readonly TotalFrame _frame;

        private ModifyDetailsInFrame(Document doc, WallAndFrames hostAndFrames)
        {
            _doc = doc;
            _hostAndFrames = hostAndFrames;
            // Only the first frame of the selection is edited, so Frames must hold at least one
            // entry.
            _frame = hostAndFrames.Frames[0];
        }

        private Result Modify()
        {

            try
            {
                var configuration = FrameDetailsConfigurationUtils.GetDetailsConfigurationFromFrameConfiguration(_frame);

                if (configuration != null)
                {
                    configuration.IsModifyInstanceConfiguration = true;
                    configuration.IsValid =  FrameDetailsConfigurationUtils.IsAllTypesValid(configuration, DefaultSettingsUtilities.InitMaterialClassTypes(_doc, false));

                    var repo = FrameDetailsConfigurationRepositoryModifyInstance.GetRepository(configuration);
                    // The last-used name delegate returns this frame's configuration name, so the
                    // window's last-used lookup yields the instance configuration that the
                    // repository added.
                    var showed = FrameDetailsShowConfiguration.ShowConfigurationWindow(_doc, "",  out var currentlySelectedConfiguration, repo, delegate { return
                            configuration.ConfigurationName; });

                    if (showed != Result.Cancelled)
                    {
                        // A cancelled dialog leaves the selection null, and an invalid
                        // configuration is not applied; both cases fall through to Cancelled.
                        if (currentlySelectedConfiguration != null && currentlySelectedConfiguration.IsValid)
                        {
                            return new AddDetailsInFrame(_doc, new List<WallAndFrames>() { _hostAndFrames }, currentlySelectedConfiguration).AddUpdateDetails(true);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                TaskDialog.Show("Error", ex.Message);
            }
            finally
            {
                // The progress display is hidden on every exit path, including after
                // AddUpdateDetails returns.
                if (Progress.IsShown)
                {
                    Progress.Hide();
                }
            }
             return Result.Cancelled;
        }

        public static Result PromptToModifyDetails(Document doc)
        {
            var selectedFramesAndHost = WallStudSelectionManager.GetSingleFrameFromStud(new UIDocument(doc), false, false);

            if (selectedFramesAndHost != null)
            {
                return new ModifyDetailsInFrame(doc, selectedFramesAndHost).Modify();
            }

            return Result.Cancelled;
        }
    }

    public class UpdateDetailsInFrame
    {
        Document _doc;
        readonly List<WallAndFrames> _frames;

        public UpdateDetailsInFrame(Document doc, List<WallAndFrames> frames)
        {
            _doc = doc;
            _frames = frames;
        }

        public Result UpdateDetails()
        {
            try
            {
                FramingUpdater.StartProgress(true, Localization.GetString("globalMessageUpdatingDetails"), true);

                // Example: two walls with three and two frames give a count of 5, and the
                // pre-increment makes the status run from 1 of 5 to 5 of 5.
                int count = _frames.Where(x => x.Frames != null).Sum(x => x.Frames.Count);

                int done = 0;
                foreach (WallAndFrames frames in _frames)
                {
                    if (frames.Frames == null)
                        continue;
                    foreach (TotalFrame frame in frames.Frames)
                    {
                        Progress.SetStatus(string.Format(Localization.GetString("globalMessageUpdatingDetailsMulti"), ++done, count));
                        FramingUpdater updater = FramingUpdater.GetUpdaterForFrame(frames.FrameHost, frame);

                        // Existing details are deleted before the updater regenerates them.
                        FramingUpdater.DeleteAllDetails(frame, _doc);
                        // A true result stops the whole run with Cancelled; frames processed
                        // before it keep their persisted changes.
                        if (updater.UpdateDetails(false))
                        {
                            return Result.Cancelled;
                        }

                        // The details mark is written on the managed frame before PersistChanges
                        // is called for it.
                        updater.GetFrameMarker().WriteFramingMarkForDetails(updater._frameManager.Frame);

                        updater.PersistChanges();
                    }
                }

                return Result.Succeeded;
            }
            catch (Exception ex)
            {
                TaskDialog.Show("Error", ex.Message);
            }

            finally
            {
                if (Progress.IsShown)
                {
                    Progress.Hide();
                }
            }

            return Result.Cancelled;
        }
    }
}
