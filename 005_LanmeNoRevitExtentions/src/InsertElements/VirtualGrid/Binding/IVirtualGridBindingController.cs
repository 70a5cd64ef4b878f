using System.Collections.Generic;

namespace LanmeNo.Revit.Extentions.InsertElements.VirtualGrid.Binding
{
    /// <summary>
    /// Brings the members of a grid in line with the group it is bound to; VirtualGridManager
    /// hands itself over on every CheckBinding.
    /// </summary>
    public interface IVirtualGridBindingController
    {
        List<InsertedElement> CheckBinding(IVirtualGridManager vgManger);
    }
}
