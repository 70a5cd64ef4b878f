/*
 * Minimal contract for anything that yields one computed double value.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Analysis.Area
{
    public interface ICalculator
    {
        double Calculate();
    }
}
