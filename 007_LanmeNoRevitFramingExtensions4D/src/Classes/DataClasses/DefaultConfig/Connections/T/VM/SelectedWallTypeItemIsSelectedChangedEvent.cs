/*
 * Published when a wall type is selected or deselected in one connection tab, so that the other
 * tabs block or free the same type; the payload is the wall type's row.
 */
using Prism.Events;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.T.VM
{
    public class SelectedWallTypeItemIsSelectedChangedEvent : PubSubEvent<SelectedWallTypeItemVm>
    {
    }
}
