/*
 * Links a parsed beam with a CutPosition and an optional center curve. The constructors chain,
 * each adding one value to what the one before sets.
 */
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using Autodesk.Revit.DB;
using Ag = LanmeNo.Geometry.Extensions;

namespace LanmeNo.GeometryAnalyzer.Models
{
    public class ConnectedParsedBeamInfo
    {
        public IParsedBeam Beam { get; set; }

        public Curve CenterCurve { get; set; }

        /// <summary>
        /// This is a public field, not a property; when no position is given it keeps the enum's
        /// default value.
        /// </summary>
        public CutPosition Position;

        public ConnectedParsedBeamInfo(IParsedBeam beam)
        {
            Beam = beam;
        }

        public ConnectedParsedBeamInfo(IParsedBeam beam, CutPosition possition)
            : this(beam)
        {
            this.Position = possition;
        }

        public ConnectedParsedBeamInfo(IParsedBeam beam, CutPosition possition, Curve centerCurve)
            : this(beam, possition)
        {
            this.CenterCurve = centerCurve;
        }
    }
}
