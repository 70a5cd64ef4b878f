/*
 * Holds the bearing-wall and non-bearing-wall configuration ranges as two bindable properties.
 * Each starts as its own instance, and both are replaced only through SetProperty.
 */
using LanmeNo.Wpf.Extensions.Base;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    public class OpeningConfigurationRanges : BindableBase
    {
        private ConfigurationRanges bearingWalls = new ConfigurationRanges(true); 
        private ConfigurationRanges nonBearingWalls = new ConfigurationRanges(true);

        public OpeningConfigurationRanges()
        {
        }

        /// <summary>
        /// The setter uses the base SetProperty instead of plain assignment, so replacing the range
        /// object goes through the class's binding notification.
        /// </summary>
        public ConfigurationRanges BearingWalls
        {
            get => bearingWalls;
            set => SetProperty(ref bearingWalls, value);
        }
        public ConfigurationRanges NonBearingWalls
        {
            get => nonBearingWalls;
            set => SetProperty(ref nonBearingWalls, value);
        }
    }
}
