/*
 * The members set at a ridge of a frame's profile: the block (custom connection) that defines them
 * and the settings of how they stand (RidgeBlockSettings).
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges
{
    public class RidgeBlock
    {
        public CustomConnectionBase Block { get; set; }

        public RidgeBlockSettings BlockSettings { get; set; } = new RidgeBlockSettings();
    }
}
