// Stands in for Revit's Autodesk.Revit.DB.HermiteFace: a free-form face. The stand-in makes none; callers only test for it.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public abstract class HermiteFace : Face
    {
        protected HermiteFace(IEnumerable<IEnumerable<Edge>> loops) : base(loops) { }
    }
}
