// Stands in for Revit's Autodesk.Revit.DB.Frame: an origin and three axes.
namespace Autodesk.Revit.DB
{
    public class Frame
    {
        public Frame(XYZ origin, XYZ basisX, XYZ basisY, XYZ basisZ)
        {
            Origin = origin;
            BasisX = basisX;
            BasisY = basisY;
            BasisZ = basisZ;
        }

        public XYZ Origin { get; }

        public XYZ BasisX { get; }

        public XYZ BasisY { get; }

        public XYZ BasisZ { get; }
    }
}
