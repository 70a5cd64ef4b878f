/*
 * For a wall modelled in several touching walls: the main (wood) frame standing on one of the walls it touches.
 * Written from TotalFrameUtils' call.
 */
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Utils.TouchingWalls
{
    public class TouchingWallsMainFrameDetector
    {
        public TotalFrame GetMainFrameFromTouchingWalls(Wall wall)
        {
            if (wall == null) return null;
            var detector = new TouchingWallsDetectorCollinear();
            var touching = detector.GetTouchingWalls(wall, wall.Orientation).Concat(detector.GetTouchingWalls(wall, wall.Orientation.Negate()));
            foreach (var other in touching)
            {
                var frame = TotalFrameUtils.GetTotalFramesFromElement(new FramingHost(other))
                    .Find(x => x.GetConfigurationType() == ConfigurationType.Wood);
                if (frame != null) return frame;
            }
            return null;
        }
    }
}
