/*
 * A vector together with the point it starts from.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.InsertExtensions.Common.Models
{
    public class VectorWithStart
    {
        public VectorWithStart(XYZ start, XYZ vector)
        {
            Start = start;
            Vector = vector;
        }

        public XYZ Start { get; }

        public XYZ Vector { get; }
    }
}
