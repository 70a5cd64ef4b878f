/*
 * Holds how two split hosts meet: the shared connection curve, each host's split model and
 * connecting face, and the kind of curve connection, which starts as Colinear.
 */
using Autodesk.Revit.DB;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.GeometryAnalyzer.HostModel;
using LanmeNo.SplitExtentions.Models;

namespace LanmeNo.SplitExtentions.Selection.RoofsProviders
{
    public class ConnectedHostSplitModels
    {
        public Curve ConnectionCurve { get; set; }

        public HostSplitM HostSplitM1 { get; set; }

        public HostSplitM HostSplitM2 { get; set; }

        public HostFaceM ConnectionFace1 { get; set; }

        public HostFaceM ConnectionFace2 { get; set; }

        public CurvesConnectionType ConnectionType { get; set; } = CurvesConnectionType.Colinear;

    }
}
