/*
 * Bundles one part and its host element, position vectors, datum plane and option flags into a
 * single object that is handed to part parsers and profile providers. P, PV, DatumPlane and
 * TrimPanelContour are fixed at construction, while the other members can be reassigned later.
 */
using LanmeNo.GeometryAnalyzer.ValueObjects;
using Autodesk.Revit.DB;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.PartParsers
{
    public class PartParserArgs
    {
        public Part P { get; private set; }
        public Element PartHost { get; set; }
        public PositionVectors PV { get; private set; }
        public Plane DatumPlane { get; private set; }
        public bool TrimPanelContour { get; private set; }
        public bool AnalyzePanelContourForCuts { get; set; }
        /// <summary>
        /// The constructor never sets BP, so it stays null until a caller assigns it.
        /// </summary>
        public BoundingPlanes BP { get; set; }
        public bool FrameVectorsFliped { get; set; }
        public bool ParseAperturesAsPockets { get; set; }

        public PartParserArgs(Part part,
            Element partHost,
            PositionVectors pv,
            Plane datumPlane,
            bool trimPanelContour,
            bool analyzePanelContourForCuts,
            bool frameVectorsFliped,
            bool parseAperturesAsPockets)
        {
            P = part;
            PartHost = partHost;
            PV = pv;
            DatumPlane = datumPlane;
            TrimPanelContour = trimPanelContour;
            AnalyzePanelContourForCuts = analyzePanelContourForCuts;
            FrameVectorsFliped = frameVectorsFliped;
            ParseAperturesAsPockets = parseAperturesAsPockets;
        }
    }
}
