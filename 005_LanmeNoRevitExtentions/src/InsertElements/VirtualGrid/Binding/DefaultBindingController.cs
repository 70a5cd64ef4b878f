using System.Collections.Generic;

namespace LanmeNo.Revit.Extentions.InsertElements.VirtualGrid.Binding
{
    /// <summary>
    /// The controller of a grid bound to no group (the manager's default until a binding to
    /// another group sets the inversed one): there is nothing to bring in line, so no members
    /// are updated.
    /// </summary>
    public class DefaultBindingController : IVirtualGridBindingController
    {
        public List<InsertedElement> CheckBinding(IVirtualGridManager vgManger)
        {
            return null;
        }
    }
}
