/*
 * The layer of the connecting wall that a wall's layer meets at a join: its centre curve and width,
 * where a curve meets its plane and how a point projects onto it, and the layer itself.
 */
using LanmeNo.CompoundStructureExtensions.Classes;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Utils.WallJoinAnalysis
{
    public interface IConnectingLayerInfo
    {
        Curve LayerCurve { get; }

        double Width { get; }

        XYZ GetIntersection(Curve curve);

        XYZ Project(XYZ point);

        CompoundStructureLayerInfo GetLayer();
    }
}
