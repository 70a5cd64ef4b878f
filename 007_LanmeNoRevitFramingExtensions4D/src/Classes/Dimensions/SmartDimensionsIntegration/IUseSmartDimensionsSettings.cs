/*
 * Settings holder naming a smart-dimensions configuration by name and Guid, and whether to use it.
 */
using LanmeNo.Repository.Configuration;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Dimensions.SmartDimensionsIntegration
{
    public interface IUseSmartDimensionsSettings
    {
        ConfigurationNameAndGuid SmartDimensionsConfiguration { get; set; }
        bool UseSmartDimensionCofiguration { get; set; }
    }
}
