using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Shapes
{
    /// <summary>
    /// A flat outline given by its corner points and edges that can hide what lies behind it.
    /// </summary>
    public interface IShape : IEnumerable<XYZ>
    {
        bool IsHiding(IShape shape);

        bool IsHiding(Line line);

        bool IsHiding(XYZ point);

        IEnumerable<Line> GetEdges();
    }
}
