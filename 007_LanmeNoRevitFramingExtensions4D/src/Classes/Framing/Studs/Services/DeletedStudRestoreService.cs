/*
 * Restores framing members marked as deleted in the frames of walls chosen through the selection
 * manager. For each frame, the code removes the "DeleteThisElement" setting from one set of
 * framing beams and then has that frame's updater regenerate it. The three public commands share
 * the same loop and differ only in which beam groups they clear. If any update returns true, the
 * whole run stops and returns Cancelled; otherwise it returns Succeeded.
 */
using LanmeNo.CollectionExtensions;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.Search;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs.Services
{
    public class DeletedStudRestoreService
    {
        #region Public Methods
        /// <summary>
        /// Clears the deletion mark on studs, cripples, top and bottom ridges, and plates. Side
        /// members and noggings keep their mark.
        /// </summary>
        public static Result PromtToRestoreDeletedStuds(UIDocument uiDoc)
        {
            # region Walls

            // The same argument set is used by all three commands, so they all act on the same
            // walls and frames.
            foreach (WallAndFrames wallAndFrames in FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost(uiDoc.Document, uiDoc, "", false, false, false, false, false, true))
            {
                foreach (TotalFrame totalFrame in wallAndFrames.Frames)
                {
                    // The mark is removed before UpdateFrame runs, so the regeneration sees these
                    // beams as no longer deleted. If the two steps were swapped, the beams would
                    // stay deleted until the next update.
                    ClearDeletedSetting(totalFrame);

                    var closeBracket = FramingUpdater.GetUpdaterForFrame(wallAndFrames.FrameHost, totalFrame).UpdateFrame(totalFrame, true);
                    // A true result returns immediately, so the frames and walls after it are
                    // neither cleared nor updated. Frames already handled in this run have already
                    // been updated.
                    if(closeBracket == true)
                        return Result.Cancelled;
                }
            }
            return Result.Succeeded;
            #endregion
        }

        /// <summary>
        /// Works like the stud command but also clears side segments and all nogging managers. This
        /// makes it the broadest of the three.
        /// </summary>
        public static Result PromtToRestoreDeletedFrameElements(UIDocument uiDoc)
        {
            # region Walls

            foreach (WallAndFrames wallAndFrames in FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost(uiDoc.Document, uiDoc, "", false, false, false, false, false, true))
            {
                foreach (TotalFrame totalFrame in wallAndFrames.Frames)
                {
                    ClearDeletedSettingElements(totalFrame);

                    var closeBracket = FramingUpdater.GetUpdaterForFrame(wallAndFrames.FrameHost, totalFrame).UpdateFrame(totalFrame, true);
                    if(closeBracket == true)
                        return Result.Cancelled;
                }
            }
                return Result.Succeeded;
            #endregion
        }

        /// <summary>
        /// Clears only noggings and plates; studs, cripples, ridges and side members keep their
        /// mark.
        /// </summary>
        public static Result PromtToRestoreDeletedPlatesAndNogging(UIDocument uiDoc)
        {
            # region Walls

            foreach (WallAndFrames wallAndFrames in FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost(uiDoc.Document, uiDoc, "", false, false, false, false, false, true))
            {              
                foreach (TotalFrame totalFrame in wallAndFrames.Frames)
                {
                    ClearDeletedSettingPlates(totalFrame);

                    var closeBracket = FramingUpdater.GetUpdaterForFrame(wallAndFrames.FrameHost, totalFrame).UpdateFrame(totalFrame, true);
                    if(closeBracket == true)
                        return Result.Cancelled;
                }
            }
            return Result.Succeeded;
            #endregion
        }
        #endregion

        #region Utilities
        /// <summary>
        /// The vertical and cripple groups are not wrapped in try, so an exception there leaves
        /// this method and the command. The ridge and plate groups each have their own try, so a
        /// failure in one does not stop the groups after it.
        /// </summary>
        private static void ClearDeletedSetting(TotalFrame frame)
        {
            frame.VerticalSegmentGroups.SelectMany(x => x.Segments.SelectMany(y => y.ProfileCurve.GetAllFramingBeams()))
                .ForEachExt(x => x.RemoveSetting("DeleteThisElement"));

            frame.GetAllCrippleManagers().SelectMany(x => x.GetAllSegments().SelectMany(y => y.ProfileCurve.GetAllFramingBeams()))
                .ForEachExt(x => x.RemoveSetting("DeleteThisElement"));

            try
            {
                // Nodes without a ridge are filtered out before their ProfileCurve is read. A node
                // whose Ridge is null therefore adds no beams.
                frame.TopProfileNodes.Select(x => x.Ridge).Where(x => x != null)
                    .SelectMany(x => x.ProfileCurve.GetAllFramingBeams())
                    .ForEachExt(x => x.RemoveSetting("DeleteThisElement"));
            }
            catch { }

            try
            {
                frame.BottomProfileNodes.Select(x => x.Ridge).Where(x => x != null)
                    .SelectMany(x => x.ProfileCurve.GetAllFramingBeams())
                    .ForEachExt(x => x.RemoveSetting("DeleteThisElement"));
            }
            catch { }

            try
            {
                // Null plate segments are skipped in the same way before their beams are
                // collected.
                frame.GetAllPlateSegments().Where(x => x != null)
                    .SelectMany(x => x.ProfileCurve.GetAllFramingBeams())
                    .ForEachExt(x => x.RemoveSetting("DeleteThisElement"));
            }
            catch { }
        }

        private static void ClearDeletedSettingPlates(TotalFrame frame)
        {
            try
            {
                // This argument set differs from the (true, true, true) used by
                // ClearDeletedSettingElements, so the two methods can clear different nogging
                // sets.
                frame.GetNoggingManagers(true, true, false)
                     .SelectMany(x => x.GetAllSegments().SelectMany(y => y.ProfileCurve.GetAllFramingBeams()))
                     .ForEachExt(x => x.RemoveSetting("DeleteThisElement"));
            }
            catch { }
   
            try
            {
                // Plates are cleared in their own try, so they are still restored if the nogging
                // query throws.
                frame.GetAllPlateSegments().Where(x => x != null)
                    .SelectMany(x => x.ProfileCurve.GetAllFramingBeams())
                    .ForEachExt(x => x.RemoveSetting("DeleteThisElement"));
            }
            catch { }
        }

        private static void ClearDeletedSettingElements(TotalFrame frame)
        {
            frame.VerticalSegmentGroups.SelectMany(x => x.Segments.SelectMany(y => y.ProfileCurve.GetAllFramingBeams()))
                .ForEachExt(x => x.RemoveSetting("DeleteThisElement"));

            // Side segments are cleared only here. The stud command leaves them marked.
            frame.SideSegments.SelectMany(x => x.ProfileCurve.GetAllFramingBeams())
                .ForEachExt(x => x.RemoveSetting("DeleteThisElement"));

            frame.GetAllCrippleManagers().SelectMany(x => x.GetAllSegments().SelectMany(y => y.ProfileCurve.GetAllFramingBeams()))
                .ForEachExt(x => x.RemoveSetting("DeleteThisElement"));

            try
            {
                frame.TopProfileNodes.Select(x => x.Ridge).Where(x => x != null)
                    .SelectMany(x => x.ProfileCurve.GetAllFramingBeams())
                    .ForEachExt(x => x.RemoveSetting("DeleteThisElement"));
            }
            catch { }
            try
            {
                frame.BottomProfileNodes.Select(x => x.Ridge).Where(x => x != null)
                    .SelectMany(x => x.ProfileCurve.GetAllFramingBeams())
                    .ForEachExt(x => x.RemoveSetting("DeleteThisElement"));
            }
            catch { }

            try
            {
                // Each group sits in its own try, so a failing nogging query does not stop the
                // plate clearing after it.
                frame.GetNoggingManagers(true, true, true)
                   .SelectMany(x => x.GetAllSegments().SelectMany(y => y.ProfileCurve.GetAllFramingBeams()))
                   .ForEachExt(x => x.RemoveSetting("DeleteThisElement"));
            }
            catch { }

            try
            {
                frame.GetAllPlateSegments().Where(x => x != null)
                    .SelectMany(x => x.ProfileCurve.GetAllFramingBeams())
                    .ForEachExt(x => x.RemoveSetting("DeleteThisElement"));
            }
            catch { }
        }
        #endregion
    }
}
