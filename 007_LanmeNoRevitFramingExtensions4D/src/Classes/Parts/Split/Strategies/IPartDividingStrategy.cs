/*
 * A way of working out the curves a part is divided along.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies
{
    public interface IPartDividingStrategy
    {
        List<SplittingCurve> GenerateDivisionCurves(Part part);
    }
}
