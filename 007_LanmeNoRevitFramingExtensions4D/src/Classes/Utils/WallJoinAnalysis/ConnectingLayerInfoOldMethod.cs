/*
 * Implements IConnectingLayerInfo by building a profile of the connecting wall in the layer the
 * current wall needs, then answering every query from that profile. Curve and width come from the
 * profile's current layer, and intersections and projections use its profile plane. The factory
 * returns this class when the old method is requested or when no connected layer is found.
 */
using LanmeNo.CompoundStructureExtensions.Classes;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using static LanmeNo.Revit.FramingExtensions4D.Classes.Profile.HostObjectProfileInLayerUtils;


namespace LanmeNo.Revit.FramingExtensions4D.Classes.Utils.WallJoinAnalysis
{
    public class ConnectingLayerInfoOldMethod : IConnectingLayerInfo
    {
        private readonly HostObjectProfileInLayer wall1Profile;

        public ConnectingLayerInfoOldMethod(Wall _wall1, CompoundStructureLayerInfo wall0ProfileNeededLayer)
        {
            wall1Profile = GetFrameHostsProfileInLayer(_wall1, wall0ProfileNeededLayer);
        }

        public Curve LayerCurve
        {
            get
            {
                // The second result of GetCurrentLayerCurve is discarded. Each access queries the
                // profile again rather than using a cached value.
                return wall1Profile.GetCurrentLayerCurve(out _);
            }
        }

        public double Width
        {
            get
            {
                return wall1Profile.GetCurrentLayerWidth();
            }
        }

        public XYZ GetIntersection(Curve curve)
        {
            return wall1Profile.ProfilePlane.CurvePlaneIntersection(curve, true);
        }

        public XYZ Project(XYZ point)
        {
            return wall1Profile.ProfilePlane.PointProjectionOnPlane(point);
        }

        public CompoundStructureLayerInfo GetLayer()
        {
            return wall1Profile.GetCurrentLayer();
        }

    }
}
