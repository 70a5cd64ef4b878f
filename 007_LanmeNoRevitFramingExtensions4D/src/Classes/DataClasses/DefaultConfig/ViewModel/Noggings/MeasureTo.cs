/*
 * Point a measurement is taken to: centre (0), bottom (1) or top (2).
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    public enum MeasureTo
    {
        Center,
        Bottom,
        Top
    }
}
