/*
 * Builds a DovetailTenon from a "dovetail tenon" detail family instance, and offers static helpers
 * to recognise and collect such details. Calculate maps a Left cut to SecondSide orientation and
 * any other position to FirstSide. It then hands off to CreateDovtailTenonFromElement. That method
 * picks the beam side plane closest to the detail length direction and locates the tenon where the
 * detail axis meets that plane. It measures angle and bevel against the beam's left and right
 * planes and copies the CNC parameters across. Every public method catches all exceptions and
 * falls back to an empty list, null or false.
 */
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.Geometry;
using LanmeNo.Utilities;
using LanmeNo.CollectionExtensions;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.DovtailCuts
{
    /// <summary>
    /// Parses "dovetail tenon" details into at most one DovetailTenon per cut.
    /// </summary>
    public class DovtailTenonByDovtailDetailCutParser : ICutParser
    {
        /// <summary>
        /// The result holds one tenon or nothing. A null cut throws on the first property access
        /// and ends in the catch with an empty list.
        /// </summary>
        public List<ICut> Calculate(IParsedElement beam, CutInfo cut)
        {
            try
            {
                List<ICut> results = new List<ICut>();
                if (cut.CuttingElement is not null)
                {
                    if (cut.CuttingElement is FamilyInstance fI && IsDovtailTenonsElement(fI))
                    {
                        // The orientation tells the factory which beam side normal to use as the
                        // reference when choosing the working plane.
                        DovetailTenon dovtail = CreateDovtailTenonFromElement(beam, fI, cut.Position == Enums.CutPosition.Left ? VectorDirection.SecondSide : VectorDirection.FirstSide);
                        if (dovtail is not null)
                            results.Add(dovtail);
                    }
                }
                return results;
            }
            catch (Exception ex)
            {
            }
            return new List<ICut>();
        }
        /// <summary>
        /// Returns null on every failed guard and on any exception, so callers must null-check the
        /// result.
        /// </summary>
        public static DovetailTenon CreateDovtailTenonFromElement(IParsedElement beamM, FamilyInstance tenon, VectorDirection orientation)
        {
            try
            {
                if (beamM is not null && tenon is not null)
                {
                    XYZ locationPoint = CutsByDetailsHelperUtils.GetLocationPointByConnector(tenon);
                    double length = tenon.GetParameter_InstanceOrType("CNC Length").GetParameterValueAsDoubleNotNullable();
                    // A connector location and a nonzero CNC Length are both required. With a
                    // length of 0 the tenon has no extent to place.
                    if (locationPoint is not null && !DoubleUtilities.IsDoublesEqual(0, length))
                    {
                        XYZ longDir = CutsByDetailsHelperUtils.GetDetailLengthDirection(tenon);
                        XYZ crossDir = CutsByDetailsHelperUtils.GetDetailWidthDirection(tenon);


                        // The insertion point is half the length ahead of the connector location
                        // along the detail. A length of 100 puts it 50 ahead.
                        XYZ pointOfIntersection = locationPoint + longDir * (length / 2);

                        /////////////////////////////////
                        //plane for cutting is the side plane with smallest angle to the detail length direction

                        Plane sPlane = beamM.BP.FindSidePlaneBySmallestAngleToDir(longDir, orientation == VectorDirection.SecondSide ? beamM.BP.Left.Normal : beamM.BP.Right.Normal);
                        // The reference normal for the plane search is the Left normal for
                        // SecondSide and the Right normal otherwise. If no plane is found, the
                        // result is null.
                        if (sPlane is not null)
                        {
                            Enums.CutPosition cutPosition = beamM.BP.FindPositionByNormal(sPlane.Normal);
                            // A working plane that maps to no beam position is rejected.
                            if (cutPosition != Enums.CutPosition.None)
                            {
                                Plane rPlane = null;
                                Plane lPlane = null;

                                beamM.BP.FindLeftRightSidePlanesForCutPossition(sPlane, out rPlane, out lPlane);
                                if (rPlane is not null && lPlane is not null)
                                {
                                    // This plane stands at 90° to the working face, relative to
                                    // the right plane. The bevel is measured against its normal.
                                    Plane NormalAngleToRightSidePlane = beamM.BP.FindPlaneWith90DegAngleToPlaneInRegardsOfRightPlane(sPlane);

                                    DovetailTenon dovetailTenon = new DovetailTenon() { Orientation = orientation };

                                    dovetailTenon.InsertionPoint = pointOfIntersection;
                                    XYZ opositeLocationPoint = OpositeSideLocationPoint(tenon);
                                    // PointOposite can be null when the detail has zero depth or
                                    // no connector.
                                    dovetailTenon.PointOposite = opositeLocationPoint;

                                    dovetailTenon.Length = length;

                                    ///////////////////////////////
                                    //Line
                                    Line lineWithDir = LineUtils.NewLineBound(locationPoint, pointOfIntersection);
                                    // The bounded segment from the connector to the insertion
                                    // point may not reach the plane.
                                    XYZ crossPointWithSelectedRFace = lineWithDir.CurvePlaneIntersection(sPlane);
                                    // If the segment gives no point, the infinite detail axis is
                                    // intersected instead. This only happens when the axis is not
                                    // parallel to the plane, meaning the dot product with the
                                    // plane normal is nonzero.
                                    if (crossPointWithSelectedRFace is null && !DoubleUtilities.IsDoublesEqual(0, sPlane.Normal.DotProduct(longDir)))
                                        crossPointWithSelectedRFace = IntersectionUtils.LinePlaneIntersection(sPlane.Normal, sPlane.Origin, locationPoint, locationPoint + longDir);

                                    // Offset is how far the insertion point lies from where the
                                    // detail axis meets the working face.
                                    dovetailTenon.Offset = pointOfIntersection.DistanceTo(crossPointWithSelectedRFace);

                                    // The start distance is measured at the face crossing, not at
                                    // the insertion point.
                                    dovetailTenon.DistanceFromStart1 = crossPointWithSelectedRFace.DistanceFromStart(beamM.BP.StartPlaneForDistance);

                                    dovetailTenon.Angle = Math.PI / 2;


                                    // Each orientation measures its angles with mirrored vectors,
                                    // so both sides share the same sign convention.
                                    if (orientation == VectorDirection.SecondSide)
                                    {
                                        dovetailTenon.Angle = longDir.Negate().GetAngleOnPlane(beamM.BP.Right.Normal, lPlane.Normal);
                                        dovetailTenon.Bevel = NormalAngleToRightSidePlane.Normal.GetAngleOnPlane(crossDir, longDir);
                                    }
                                    else
                                    {
                                        dovetailTenon.Angle = beamM.BP.Left.Normal.Negate().GetAngleOnPlane(longDir, lPlane.Normal);
                                        dovetailTenon.Bevel = crossDir.GetAngleOnPlane(NormalAngleToRightSidePlane.Normal.Negate(), longDir);
                                    }

                                    // Bevels above π/2 are wrapped into the negative range. For
                                    // example, 3π/2 becomes −π/2.
                                    if (dovetailTenon.Bevel > Math.PI / 2)
                                        dovetailTenon.Bevel -= 2 * Math.PI;

                                    dovetailTenon.Position = cutPosition;

                                    // Rotation, width, cone, depth and center run are copied
                                    // unchanged from the CNC parameters. No unit conversion
                                    // happens here.
                                    dovetailTenon.Rotation = tenon.GetParameter_InstanceOrType("CNC Rotation").GetParameterValueAsDoubleNotNullable();


                                    dovetailTenon.Width = tenon.GetParameter_InstanceOrType("CNC Width").GetParameterValueAsDoubleNotNullable();
                                    dovetailTenon.Cone = tenon.GetParameter_InstanceOrType("CNC Cone").GetParameterValueAsDoubleNotNullable();
                                    dovetailTenon.Depth = tenon.GetParameter_InstanceOrType("CNC Depth").GetParameterValueAsDoubleNotNullable();

                                    // CrossMeas is the distance from the connector location to the
                                    // left side plane. It is found by projecting the point onto
                                    // that plane.
                                    dovetailTenon.CrossMeas = locationPoint.DistanceTo(ProjectionUtils.PointProjectionOnPlane(lPlane, locationPoint));
                                    dovetailTenon.MiddlePlane = tenon.GetParameter_InstanceOrType("CNC Center run").GetParameterValueAsDoubleNotNullable();

                                    return dovetailTenon;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
            return null;

        }
        /// <summary>
        /// Requires both a recognised detail instance and a cut whose declared type is
        /// DovetailTenon.
        /// </summary>
        public static bool IsPossibleDovtailTenonCuts(IParsedElement beam, CutInfo cut)
        {
            try
            {
                return cut is not null && cut.CuttingElement is not null && cut.CuttingElement is FamilyInstance fI && IsDovtailTenonsElement(fI) && cut.Type == Enums.CutType.DovetailTenon;
            }
            catch (Exception ex)
            {
            }

            return false;
        }
        /// <summary>
        /// Collects dovetail tenon instances, keeping one per location. When several share a
        /// location point, the first one in the input order is kept.
        /// </summary>
        public static List<FamilyInstance> FindDovtailTenons(List<Element> elements)
        {
            List<FamilyInstance> results = new List<FamilyInstance>();

            if (!CollectionUtils.IsNullOrEmptyIList(elements))
            {
                foreach (var elem in elements)
                {
                    // Elements that are not FamilyInstances become null. The name check rejects
                    // them before any location is compared.
                    if (IsDovtailTenonsElement(elem as FamilyInstance) && !results.Any(c => PointUtils.IsTwoPointsEqualByDoubleComparison(c.GetLocationPointPoint(), elem.GetLocationPointPoint())))
                        results.Add(elem as FamilyInstance);
                }
            }

            return results;
        }
        /// <summary>
        /// Matches the detail command name case-insensitively against "dovetail tenon". A null
        /// instance or a failing name lookup gives false.
        /// </summary>
        public static bool IsDovtailTenonsElement(FamilyInstance e)
        {
            try
            {
                if (e is not null)
                {
                    List<string> fiNames = new List<string>() { "dovetail tenon" };

                    return fiNames.Any(c => c == e.GetDetailCommandName().ToLower());
                }
            }
            catch (Exception ex)
            {
            }
            return false;
        }
        /// <summary>
        /// Returns the point that lies the full CNC Depth away from the connector location. The
        /// direction is the normalised cross product of the width and length directions.
        /// </summary>
        public static XYZ OpositeSideLocationPoint(FamilyInstance element)
        {
            try
            {
                XYZ insP = CutsByDetailsHelperUtils.GetLocationPointByConnector(element);
                if (insP is not null)
                {
                    double depth = element.GetParameter_InstanceOrType("CNC Depth").GetParameterValueAsDoubleNotNullable();
                    // A zero depth returns null, since the opposite point would coincide with the
                    // insertion point.
                    if (!DoubleUtilities.IsDoublesEqual(depth, 0))
                    {

                        XYZ longDir = CutsByDetailsHelperUtils.GetDetailLengthDirection(element);
                        XYZ crossDir = CutsByDetailsHelperUtils.GetDetailWidthDirection(element);
                        XYZ normalDir = VectorUtils.GetCrossProduct(crossDir, longDir)?.Normalize();
                        if (normalDir is not null)
                        {
                            return insP + normalDir * (depth);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
            return null;
        }
    }
}
