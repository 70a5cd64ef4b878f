/*
 * Holds, in settable properties only and with no behavior, an optional connection line, a
 * non-nullable MainFI face info, optional FL and FR face infos, four optional vectors, VForBevel,
 * optional angle and position planes, and a bevel angle.
 */
using LanmeNo.GeometryAnalyzer.Models;
using Autodesk.Revit.DB;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.BirdMouths.HipValleyBirdMouth
{
    public class OneSidedBirdInitialInfo
    {
        public Line? ConnectionLine { get; set; }
        public FaceInfo MainFI { get; set; }
        public FaceInfo? FL { get; set; }
        public FaceInfo? FR { get; set; }
        public XYZ? VonFL { get; set; }
        public XYZ? VonFR { get; set; }
        public XYZ? VonFLP { get; set; }
        public XYZ? VonFRP { get; set; }
        public XYZ VForBevel { get; set; }
        public Plane? AnglePlane { get; set; }
        public Plane? PositionPlane { get; set; }
        public double BevelAngle { get; set; }
    }
}
