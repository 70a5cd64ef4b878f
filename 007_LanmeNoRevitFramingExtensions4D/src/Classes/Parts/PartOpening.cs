/*
 * An opening in a part's outline: the curves, gathered one by one, that bound it.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts
{
    public class PartOpening
    {
        public List<Curve> Curves { get; set; } = new List<Curve>();

        public void AddCurve(Curve curve)
        {
            Curves.Add(curve);
        }
    }
}
