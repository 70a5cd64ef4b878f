/*
 * Captures a Revit level together with its elevation and name, read once when the object is built.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Profile.CurtainWallModel.Classes
{
    public class LevelsObject
    {
        public Level level { get; set; }
        public double LevelElevation { get; set; }
        public string LevelName { get; set; }

        public LevelsObject()
        {

        }

        public LevelsObject(Level level)
        {
            this.level = level;

            // With a null level, LevelElevation stays 0 and LevelName stays null.
            if (level != null)
            {
                LevelElevation = level.Elevation;
                LevelName = level.Name;
            }
        }
    }
}
