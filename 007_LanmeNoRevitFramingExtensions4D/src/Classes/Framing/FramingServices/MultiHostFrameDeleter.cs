/*
 * Removes generated framing from the selected hosts, with progress and cancel. The parameterless
 * entry point collects hosts and frames from the selection, sorts them by level and id, and passes
 * them on together with any invalid studs it found. For each host, its framing assembly is first
 * taken apart; then its frames are deleted between the group deleter's BeforeUpdate and
 * AfterUpdate. The invalid studs are deleted last, unless the user cancels first.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Collections.Generic;
using LanmeNo.Revit.FramingExtensions4D.Classes.Actions;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Analysis.Frame.Groups.GroupUpdater;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.ElementUtils;
using LanmeNo.ProgressBar;
using LanmeNo.Utilities.Extensions;
using Ac.Mui;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices
{
    public class MultiHostFrameDeleter
    {
        /// <summary>
        /// The document every deletion acts on. The parameterless overload also builds a UIDocument
        /// from it for selection.
        /// </summary>
        private readonly Document _doc;

        public MultiHostFrameDeleter(Document doc)
        {
            _doc = doc;
        }

        public Result DeleteFrame(List<WallAndFrames> selectedWalls, List<StudInfo> invalidStuds)
        {
            // This overload always shows the progress dialog.
            return DeleteFrame(selectedWalls, invalidStuds, true);
        }

        public Result DeleteFrame()
        {
            Result result = Result.Succeeded;

            try
            {
                UIDocument uiDoc = new UIDocument(_doc);

                List<StudInfo> invalidStuds;
                List<WallAndFrames> selectedWalls = FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost(_doc, uiDoc, out invalidStuds);

                // Sorting fixes the processing and progress order to level first, then id.
                selectedWalls = SortUtilities.SortByLevelAndId(selectedWalls);

                SelectionUtils.ClearSelection(uiDoc);

                result = DeleteFrame(selectedWalls, invalidStuds);
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                result = Result.Cancelled;
            }
            catch
            {
                result = Result.Failed;
            }

            return result;
        }

        public Result DeleteFrame(List<WallAndFrames> selectedWalls, List<StudInfo> invalidStuds, bool showProgress)
        {
            Result result = Result.Succeeded;

            try
            {
                // An empty list skips progress, but the invalid studs are still deleted below.
                if (selectedWalls.Count > 0)
                {
                    if (showProgress)
                    {
                        Progress.Show(Localization.GetString("messageDeletingFrame"));
                        Progress.ShowCancelButton();
                    }

                    int i = 0;
                    foreach (var wall in selectedWalls)
                    {
                        if (Progress.IsShown && Progress.WasTerminatedByUser)
                            break;

                        if (wall != null)
                        {
                            // The status shows a one-based counter of the total, plus the host's
                            // id and mark.
                            if (showProgress)
                                Progress.SetStatus(string.Format(FramingLocalizationUtils.GetString("messageDeletingMultipleFrames"),
                                    ++i, selectedWalls.Count, wall.FrameHost.DirectFrameHost.Id.IntOrLong(),
                                    ParameterUtilsAc.GetMark(wall.FrameHost.DirectFrameHost)));
                            DeleteFrames(wall, _doc);
                        }

                    }

                    // Cancellation is checked before each host and again here; when
                    // cancelled, the invalid studs are not deleted.
                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                    {
                        return Result.Cancelled;
                    }
                }

                DeleteInvalidFrame.DeleteInvalidFrameStuds(_doc, invalidStuds);
            }
            catch
            {
                result = Result.Failed;
            }
            finally
            {
                // Only a call that asked for progress hides the window, so a caller's own progress
                // dialog stays open.
                if (showProgress)
                    if (Progress.IsShown)
                        Progress.Hide(true);
            }

            return result;
        }

        public static void DeleteFrames(WallAndFrames selectedWall, Document doc)
        {
            // The frames' assembly is taken apart first. If that fails, the error is ignored and
            // the frames are still deleted.
            AssemblyInstance assemblyInstance = FrameAssemblyUtils.GetAssemblyInstanceFromFrame(selectedWall.Frames, doc);

            if (assemblyInstance != null)
            {
                try
                {
                    assemblyInstance.Disassemble();
                }
                catch { }
            }

            FrameInGroupDeleter updater = new FrameInGroupDeleter(selectedWall.FrameHost, Localization.GetString("messageUpdatingFrame"));

            // Frames are deleted only when BeforeUpdate returns false; AfterUpdate runs in both
            // cases.
            if (!updater.BeforeUpdate())
            {
                foreach (TotalFrame frame in selectedWall.Frames)
                {
                    frame.DeleteFrameFrom(selectedWall.FrameHost);
                }
            }

            updater.AfterUpdate();
        }
    }
}
