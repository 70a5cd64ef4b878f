/*
 * Contract of a formula manager that works out a beam's formula parameters (its end lengthenings) and writes them.
 */
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing;

namespace LanmeNo.Revit.FramingExtensions4D.FormulaManager
{
    public interface IBeamFormulaCalculator
    {
        /// <summary>Works out the beam's formula values and sets them on the ends asked for.</summary>
        void Calculate(Element beam, CalculateFormulasForEnds calculateEnds);
    }
}
