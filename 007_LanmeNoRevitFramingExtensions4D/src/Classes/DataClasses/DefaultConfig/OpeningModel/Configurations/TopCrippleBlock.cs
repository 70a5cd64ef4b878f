/*
 * The cripples above an opening as a configuration holds them: the custom join they are placed
 * by and their settings (spacing, panel type, diagonal placing, rotation).
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations
{
    public class TopCrippleBlock
    {
        public CustomConnectionBase CustomConnection { get; set; }

        public TopCrippleSettings Settings { get; set; } = new TopCrippleSettings();
    }
}
