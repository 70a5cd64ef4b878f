/*
 * A direction together with the point it starts from.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.InsertExtensions.Common.Models
{
    public class VectorWithStart
    {
        public VectorWithStart(XYZ start, XYZ direction)
        {
            Start = start;
            Direction = direction;
        }

        public XYZ Start { get; }

        public XYZ Direction { get; }
    }
}
