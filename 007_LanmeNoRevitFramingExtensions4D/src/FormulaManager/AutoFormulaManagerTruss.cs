/*
 * Formula manager for truss members: as the steel one, but truss chords and webs are never split, so no split gap.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.FormulaManager
{
    public class AutoFormulaManagerTruss : AutoFormulaManager
    {
        protected override double ReadSplitGap(Element beam, string name) => 0;
    }
}
