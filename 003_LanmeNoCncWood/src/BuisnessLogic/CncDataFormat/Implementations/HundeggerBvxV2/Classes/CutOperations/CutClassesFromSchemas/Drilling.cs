/*
 * Builds one drilling record of the exchange format from a parsed DrillCut and holds it for XML
 * serialization, where every public property not marked XmlIgnore becomes an attribute.
 * CreateOperation copies the cut's start distance, cross measure, diameter, countersink sizes and
 * depth as rounded millimetres, and its angle and bevel as degrees. It picks the reference face
 * through OperationsBvx.GetRederenceSide. The member's bounding planes give the thickness behind
 * the drilled face, and that thickness decides whether the hole is written as through or as a
 * fixed depth.
 */
namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas
{
    using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
    using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
    using LanmeNo.Revit.UnitUtilities;
    using LanmeNo.Utilities;
    using Autodesk.Revit.DB;
    using System;
    using System.Xml.Serialization;
    using LanmeNo.Geometry.Extensions;
    using LanmeNo.GeometryAnalyzer.Enums;
    using LanmeNo.GeometryAnalyzer.ValueObjects;

    [Serializable]
    [XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class Drilling : OperationBaseBvx
    {
        [XmlAttribute]
        public double X { get; set; }

        [XmlAttribute]
        public double Y { get; set; }

        [XmlAttribute]
        public double Z { get; set; }

        [XmlAttribute]
        public double RotationX { get; set; }

        [XmlAttribute]
        public double RotationY { get; set; }

        [XmlAttribute]
        public double RotationZ { get; set; }

        [XmlAttribute]
        public double DrillDiam { get; set; }

        [XmlAttribute]
        public double HoleDepth { get; set; }

        [XmlAttribute]
        public double CountersinkDiam { get; set; }

        [XmlAttribute]
        public double CountersinkDepth { get; set; }

        [XmlAttribute]
        public DrillingPilotHoleCreation PilotHoleCreation { get; set; }

        /// <summary>
        /// Follows the XmlSerializer Specified convention: while this is false, PilotHoleCreation
        /// is left out of the output. Nothing here sets it, so it stays false unless a caller does.
        /// </summary>
        [XmlIgnore]
        public bool PilotHoleCreationSpecified { get; set; }

        /// <summary>
        /// Defaults to Infinite, so a Drilling built without CreateOperation is written as a
        /// through hole.
        /// </summary>
        [XmlAttribute]
        public DrillingDepthUsing DepthUsing { get; set; }= LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas.DrillingDepthUsing.Infinite;

        [XmlAttribute]
        public string DoNotSubtractFromPart { get; set; }

        [XmlAttribute]
        public string AutomaticOffcut { get; set; }

        /// <summary>
        /// Returns null when cI is null, or when any step throws. Z and
        /// RotationZ are never assigned and stay 0. cI.Angle goes to RotationX and cI.Bevel goes to
        /// RotationY.
        /// </summary>
        public static Drilling CreateOperation(Document doc, IParsedElement parsedElement, DrillCut cI, bool makeInfinite)
        {
            Drilling drill = null;
            try
            {
                if (cI != null)
                {
                    drill = new Drilling();
                    drill.CreatedFromCut = cI;
                    drill.FrameId = OperationsBvx.GetRederenceSide(cI.Position);
                    drill.X = MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(cI.DistanceFromStart1, doc);
                    drill.Y = MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(cI.CrossMeas1, doc);
                    drill.DrillDiam = MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(cI.Diameter, doc);
                    drill.CountersinkDepth = MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(cI.CountersinkDepth, doc);
                    drill.CountersinkDiam = MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(cI.CountersinkDiam, doc);
                    drill.HoleDepth = MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(cI.Depth, doc);
                    // Thickness of the member at the drilled face: the distance from the face
                    // chosen by cI.Position to the plane with the exactly opposite normal. It is
                    // compared with cI.Depth before either value is converted.
                    var boundPlane = parsedElement.BP.GetBoundingPlaneByPosition(cI.Position);
                    var oppositeBoundPlane = parsedElement.BP.FindPlaneByNormal(boundPlane.Normal.Negate());
                    var distance = boundPlane.DistanceTo(oppositeBoundPlane);
                    // && binds tighter than ||. The hole is Infinite when makeInfinite is set and
                    // the depth reaches the thickness, or whenever the depth is zero. Example:
                    // with a thickness of 0.5, depth 0.5 gives Infinite only with makeInfinite,
                    // depth 0 always gives Infinite, and depth 0.3 always gives DrillingDepth.
                    drill.DepthUsing = makeInfinite && DoubleUtilities.IsMoreOrEqual(cI.Depth, distance) || DoubleUtilities.IsDoublesEqual(cI.Depth, 0) ? DrillingDepthUsing.Infinite : DrillingDepthUsing.Value;
                    drill.RotationX = MyUnit.ConvertToDecimalDegreesFromApiWithRoundingSpecified(cI.Angle, doc);
                    drill.RotationY = MyUnit.ConvertToDecimalDegreesFromApiWithRoundingSpecified(cI.Bevel, doc);
                    // sfNone for null, blank text or "no" in any casing (such as "No"). sfToolPath for every
                    // other text, such as "yes".
                    drill.SplinterFree = string.IsNullOrWhiteSpace(cI.SplinterFree) || cI.SplinterFree.ToLower() == "no"
                                     ? SplinterFreeEnum.sfNone
                                     : SplinterFreeEnum.sfToolPath;
                }
            }
            catch (Exception)
            {
                drill = null;
            }
            return drill;
        }
    }
}
