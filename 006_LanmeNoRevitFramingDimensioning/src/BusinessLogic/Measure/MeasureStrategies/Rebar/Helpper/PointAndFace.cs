using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies.Rebar.Helpper
{
    /// <summary>
    /// A point where a curve meets a face, with that face.
    /// </summary>
    public class PointAndFace
    {
        public PointAndFace(XYZ point, Face face)
        {
            Point = point;
            Face = face;
        }

        public XYZ Point { get; }

        public Face Face { get; }
    }
}
