/*
 * Computes one area value for an assembly and decides which elements count toward it.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Analysis.Area
{
    public interface IAssemblyAreaCalculator
    {
        double Calculate(AssemblyInstance assembly);
        bool IsValidElementForCalculation(Element element);
    }
}
