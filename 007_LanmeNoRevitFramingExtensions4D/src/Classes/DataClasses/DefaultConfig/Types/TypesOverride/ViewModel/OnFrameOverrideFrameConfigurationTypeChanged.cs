/*
 * Published when the configuration type of a linked framing configuration changes, so the list of
 * configurations of that type is filled again.
 */
using Prism.Events;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride.ViewModel
{
    public class OnFrameOverrideFrameConfigurationTypeChanged : PubSubEvent
    {
    }
}
