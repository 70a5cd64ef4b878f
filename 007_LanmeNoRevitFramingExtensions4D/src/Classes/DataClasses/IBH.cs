/*
 * Exposes a settable pair of double values, B and H.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses
{
    public interface IBH
    {
        double B { get; set; }
        double H { get; set; }
    }
}
