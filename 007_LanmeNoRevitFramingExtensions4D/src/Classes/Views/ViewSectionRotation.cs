namespace LanmeNo.Revit.FramingExtensions4D.Classes.Views
{
    /// <summary>How a smart detail view's section is turned in its sheet.</summary>
    public enum ViewSectionRotation
    {
        DoNotRotate,
        Rotate90,
        Rotate90CounterClockwise,
        Rotate180
    }
}
