/*
 * Holds two FaceInfo values, two XYZ values and a double named as their angle, with no logic.
 */
using LanmeNo.GeometryAnalyzer.Models;
using Autodesk.Revit.DB;

namespace LanmeNo.GeometryAnalyzer.Models
{
    public class ConnectedFaces
    {
        public FaceInfo FI1 { get; set; }

        public FaceInfo FI2 { get; set; }

        public XYZ V1 { get; set; }

        public XYZ V2 { get; set; }

        public double V1ToV2Angle { get; set; }
    }
}
