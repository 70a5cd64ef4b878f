namespace LanmeNo.Revit.FramingExtensions4D.FramingJoins.Configuration
{
    /// <summary>
    /// One entry of a join's configuration string: along which axis, placed how, and whether one element or a
    /// mirrored pair (Count 2) is made.
    /// </summary>
    public class JoinConfigurationSubItems
    {
        public AxisType Axis { get; set; }

        public ConfigType ConfigurationType { get; set; }

        public int Count { get; set; }
    }
}
