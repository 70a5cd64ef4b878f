/*
 * Which ends formulas are computed for: both (0), start (1) or end (2).
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing
{
    public enum CalculateFormulasForEnds
    {
        Both = 0,
        Start =1,
        End = 2
    }
}
