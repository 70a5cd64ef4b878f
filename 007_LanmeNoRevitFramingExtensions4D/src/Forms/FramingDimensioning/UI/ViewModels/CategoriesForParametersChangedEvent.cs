/*
 * Parameterless Prism event that is published when a rule's filter parameter category changes.
 */
using Prism.Events;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels;

public class CategoriesForParametersChangedEvent : PubSubEvent
{
}
