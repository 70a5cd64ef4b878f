using Prism.Events;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Events;

/// <summary>
/// Published when the tree of rules was built again.
/// </summary>
public class TreeNodesChangeEvent : PubSubEvent
{
}
