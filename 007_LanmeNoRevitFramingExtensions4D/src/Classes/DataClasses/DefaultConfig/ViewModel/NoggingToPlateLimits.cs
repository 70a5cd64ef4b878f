/*
 * How near a nogging may come to a plate: the smallest distance, measured between their axes or
 * between their faces (ToolSettings.NoggingToPlateLimits).
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    public class NoggingToPlateLimits
    {
        public bool MeasureDistanceBetweenAxis { get; set; }

        public double MinimalDistance { get; set; }
    }
}
