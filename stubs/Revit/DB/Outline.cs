// Stands in for Revit's Autodesk.Revit.DB.Outline.
namespace Autodesk.Revit.DB
{
    public class Outline
    {

        public Outline(XYZ minimumPoint, XYZ maximumPoint)
        {
            MinimumPoint = minimumPoint;
            MaximumPoint = maximumPoint;
        }

        public XYZ MinimumPoint { get; set; }

        public XYZ MaximumPoint { get; set; }

    }
}
