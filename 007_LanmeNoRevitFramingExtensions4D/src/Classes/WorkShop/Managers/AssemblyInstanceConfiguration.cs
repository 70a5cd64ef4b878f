using System.Collections.Generic;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.Managers
{
    /// <summary>
    /// The configuration one assembly instance is made by, with the dimensioning configurations
    /// its views are dimensioned by; an instance configuration belongs to that instance alone.
    /// </summary>
    public class AssemblyInstanceConfiguration
    {
        public AssemblyInstanceConfiguration(DefaultWorkShopmanager configuration,
            List<SmartAssembliesSettingsVM> dimensionConfigurations)
        {
            Configuration = configuration;
            DimensionConfigurations = dimensionConfigurations;
        }

        public DefaultWorkShopmanager Configuration { get; }

        public List<SmartAssembliesSettingsVM> DimensionConfigurations { get; }

        public bool IsInstanceConfiguration => Configuration is AssemblyViewInstanceConfig;
    }
}
