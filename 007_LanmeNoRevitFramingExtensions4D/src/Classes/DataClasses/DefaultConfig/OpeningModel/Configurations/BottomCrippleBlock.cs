/*
 * The cripples under an opening as a configuration holds them: the custom join they are placed by
 * and their settings (spacing, rotation, alignment with the top cripples).
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations
{
    public class BottomCrippleBlock
    {
        public CustomConnectionBase CustomConnection { get; set; }

        public BottomCrippleSettings Settings { get; set; } = new BottomCrippleSettings();
    }
}
