/*
 * Builds the T-shaped wall joins for a frame whose parent host is a wall, then collects the boxes
 * those joins occupy and returns them through tJoinBoxes. For other hosts nothing is done, false
 * is returned and tJoinBoxes stays as passed in.
 */
using System.Collections.Generic;
using LanmeNo.ProgressBar;
using LanmeNo.Revit.Extentions.Calculate.Intersections;
using LanmeNo.Revit.FramingExtensions4D.Classes.Bounding;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T;

public class TJoinCreator {
    private readonly WallFramingManager _frameManager;

    public TJoinCreator(WallFramingManager frameManager) {
        _frameManager = frameManager;
    }
    internal bool CreateTJoins(List<OrientedXYZBox> openingBoxes,
        FramingUpdater reUpdater,
        ref List<OrientedXYZBox> tJoinBoxes) {

        
        if (_frameManager.FrameHost.ParentHost is Wall)
        {
            TJoinManager.FrameTTypeJoins(
                _frameManager.FrameHost.Document,
                _frameManager.Frame,
                _frameManager.FrameHost,
                openingBoxes,
                _frameManager.FrameHostProfile,
                reUpdater._neededTJoinSplits,
                _frameManager);

            // A true result tells the caller that the user cancelled the progress dialog during
            // join creation; tJoinBoxes is not recomputed in that case.
            if (Progress.IsShown && Progress.WasTerminatedByUser) {
                return true;
            }

            // If collecting the boxes fails, tJoinBoxes keeps the caller's list and false is still
            // returned.
            try
            {
                tJoinBoxes = OrientedXyzBoxUtils
                    .GetTJoinBoxes(_frameManager.FrameHost.Document, _frameManager.FrameHost.DirectFrameHost as Wall,
                        _frameManager.Frame.TJoinsManger, _frameManager.Frame, _frameManager.CurrentLayerWidth);
            }
            catch {
            }
        }

        return false;
    }
}
