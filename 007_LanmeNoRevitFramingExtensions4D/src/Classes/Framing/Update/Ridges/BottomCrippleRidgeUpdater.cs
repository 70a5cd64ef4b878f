/*
 * Forwards a ridge to the vertical update of a custom updater built once per instance. The
 * constructor wires a stud updater for the ridge block's Block together with the frame manager,
 * the bottom intersection data and the ridge block, and CreateUpdate only triggers UpdateVertical.
 */
using LanmeNo.ElementUtils.StorageClasses;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;


namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges
{
    public class BottomCrippleRidgeUpdater
    {
        private readonly BottomCrippleRidgeUpdaterCustom _ridgeUpdater;
        private WallFramingManager _frameManager;        

        public BottomCrippleRidgeUpdater(WallFramingManager frameManager, FrameBoxes frameBoxes, PointAndElement bottomIntersectCustom, 
            RidgeBlock ridgeBlock)
        {            
            _ridgeUpdater = new BottomCrippleRidgeUpdaterCustom(
                    new StudsUpdaterCustom(frameManager, frameBoxes, ridgeBlock.Block), frameManager, 
                    bottomIntersectCustom, ridgeBlock);
        }

        public void CreateUpdate(Classes.DataClasses.Ridge ridge, ProfileNode profileNode)
        {
            try
            {
                // Any exception from UpdateVertical is caught here, so one failing ridge does not
                // stop the caller's loop over ridges.
                _ridgeUpdater.UpdateVertical(ridge);
            }
            catch
            {
            }
        }
    }
}
