namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Service.Interfaces
{
    /// <summary>
    /// Gives the elements the user has selected or picks them (see ElementPicker); nothing calls
    /// it through this interface yet.
    /// </summary>
    public interface IElementPicker
    {
    }
}
