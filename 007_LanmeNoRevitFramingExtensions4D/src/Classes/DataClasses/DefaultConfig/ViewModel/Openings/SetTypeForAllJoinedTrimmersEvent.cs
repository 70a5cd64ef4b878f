/*
 * Prism event that carries one serialized depth-based type to each subscribed joined-trimmer
 * manager.
 */
using Prism.Events;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations
    .LayeredTypes;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings
{
    public class SetTypeForAllJoinedTrimmersEvent : PubSubEvent<SerializedTypeByDepth>
    {
    }
}
