/*
 * Wraps one layer of a connecting wall together with a datum plane. Join code can then read the
 * layer's centre curve and width, and intersect curves with or project points onto that plane,
 * through IConnectingLayerInfo.
 */
using LanmeNo.CompoundStructureExtensions.Classes;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using Autodesk.Revit.DB;
using static LanmeNo.Revit.FramingExtensions4D.Classes.Profile.HostObjectProfileInLayerUtils;
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Utils.WallJoinAnalysis
{
    public class ConnectingLayerInfo : IConnectingLayerInfo
    {
        private readonly CompoundStructureLayerInfo _layer;
        private readonly FrameDatumPlane _datumPlane;

        public Curve LayerCurve { get; }

        public double Width { get; }

        /// <summary>
        /// Width and the curve reference are read from the layer once here and stored. Later
        /// queries do not read the layer again.
        /// </summary>
        public ConnectingLayerInfo(CompoundStructureLayerInfo layer, FrameDatumPlane datumPlane)
        {
            _layer = layer;
            _datumPlane = datumPlane;
            Width = layer.Layer.Width;
            LayerCurve = layer.CenterCurve;

        }

        public XYZ GetIntersection(Curve curve)
        {
            return _datumPlane.CurvePlaneIntersection(curve, true);
        }

        public XYZ Project(XYZ point)
        {
            return _datumPlane.PointProjectionOnPlane(point);
        }

        public CompoundStructureLayerInfo GetLayer()
        {
            return _layer;
        }
    }
}
