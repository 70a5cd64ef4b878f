/*
 * Implements the opening-curve validator by accepting every curve unconditionally.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update
{
    public class EmptyValidator : IOpeningCurveValidator
    {
        public bool IsCurveValidForFrame(Curve c)
        {
            // The curve is never inspected, so even null passes.
            return true;
        }
    }
}
