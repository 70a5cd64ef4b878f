/*
 * Coping of frame members met by a brace or a beam: the proximity solids around a member's end
 * (or standing on a point), the members meeting a member's ends, and the coping of a member against
 * the members crossing it (at its ends, with its end extended to the member it meets, or along it).
 * Steel members and useCut make a solid cut instead of a cope. The changes need an open transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;

namespace LanmeNo.Revit.SortAndCope.Utilities
{
    public static class NewCopingUtilities
    {
        private const BuiltInParameter CopingDistanceParameter = (BuiltInParameter)(-1001559L);

        /// <summary>A vertical cylinder of the given radius and height, centred on the point.</summary>
        public static Solid GetProximityCylinder(Document doc, XYZ point, double height, double radius)
        {
            return point.GetProximityCylinder(radius, height);
        }

        /// <summary>A vertical cylinder of the given radius and height standing on the point.</summary>
        public static Solid GetProximityCylinderPointOnBottom(Document doc, XYZ point, double radius, double height)
        {
            var loop = new CurveLoop();
            loop.Append(CurveUtils.NewArc(point, radius, 0, Math.PI, XYZ.BasisX, XYZ.BasisY));
            loop.Append(CurveUtils.NewArc(point, radius, Math.PI, 2 * Math.PI, XYZ.BasisX, XYZ.BasisY));
            return GeometryCreationUtilities.CreateExtrusionGeometry(new List<CurveLoop> { loop }, XYZ.BasisZ, height);
        }

        /// <summary>The structural framing members of the document met by the beam at one of its ends, within the distance.</summary>
        public static List<FamilyInstance> GetBeamsIntersectingBemsEnds(Document doc, FamilyInstance beam, double distance)
        {
            return GetBeamsIntersectingBemsEnds(doc, beam, GetStructuralFraming(doc), distance, beam.GetH());
        }

        /// <summary>
        /// The given members met by the beam at one of its ends: those meeting a cylinder of radius twice b and
        /// height half of h (at least 0.05) around either end of its location curve.
        /// </summary>
        public static List<FamilyInstance> GetBeamsIntersectingBemsEnds(Document doc, FamilyInstance beam, List<FamilyInstance> allBeams, double b, double h)
        {
            if (beam == null || allBeams == null || !(beam.Location is LocationCurve { Curve: Curve curve }))
            {
                return new List<FamilyInstance>();
            }

            var height = Math.Max(h, 0.1) / 2;
            var atStart = new ElementIntersectsSolidFilter(GetProximityCylinder(doc, curve.GetEndPoint(0), height, b * 2));
            var atEnd = new ElementIntersectsSolidFilter(GetProximityCylinder(doc, curve.GetEndPoint(1), height, b * 2));
            return allBeams.Where(x => x != null && x.Id != beam.Id && (atStart.PassesFilter(x) || atEnd.PassesFilter(x))).ToList();
        }

        /// <summary>The structural framing members of the member's document met at the point (within the member's width).</summary>
        public static List<FamilyInstance> GetBeamsIntersectingBemsEnd(Element member, XYZ point)
        {
            if (member == null || point == null)
            {
                return new List<FamilyInstance>();
            }

            var cylinder = GetProximityCylinder(member.Document, point, Math.Max(member.GetH(), 0.1), Math.Max(member.GetB(), 0.01));
            var filter = new ElementIntersectsSolidFilter(cylinder);
            return GetStructuralFraming(member.Document).Where(x => x.Id != member.Id && filter.PassesFilter(x)).ToList();
        }

        /// <summary>
        /// Copes the beam against the members crossing its line. Along the beam (copeAlongBeam) every crossing
        /// member is taken; otherwise only a member met at one of the beam's ends, and that end is extended into
        /// it: half its width (its full width with useBAlways) over the sine of the angle between them, plus half
        /// the beam's width over the tangent. With inverse the members are the ones cut.
        /// </summary>
        public static void MakeCoping4SelectedAutomatic(Document doc, FamilyInstance beam, bool isSteel, double copingDistance,
            ref List<FamilyInstance> beams, bool useCut, bool copeAlongBeam, bool useBAlways, bool inverse = false)
        {
            if (doc == null || beam == null || beams == null || !(beam.Location is LocationCurve { Curve: Line line }))
            {
                return;
            }

            foreach (var other in beams)
            {
                try
                {
                    if (other == null || other.Id == beam.Id || !(other.Location is LocationCurve { Curve: Line otherLine }))
                    {
                        continue;
                    }

                    if (otherLine.Intersect(line) != SetComparisonResult.Overlap)
                    {
                        continue;
                    }

                    if (!copeAlongBeam)
                    {
                        var atStart = Math.Abs(otherLine.Project(line.GetEndPoint(0)).Distance) < 0.001;
                        var atEnd = !atStart && Math.Abs(otherLine.Project(line.GetEndPoint(1)).Distance) < 0.001;
                        if (!atStart && !atEnd)
                        {
                            continue;
                        }

                        if (!(isSteel || useCut))
                        {
                            var extension = GetEndExtension(beam, other, useBAlways);
                            beam.GetParameter(atStart ? BuiltInParameter.START_EXTENSION : BuiltInParameter.END_EXTENSION)?.Set(extension);
                        }
                    }

                    var cutting = inverse ? beam : other;
                    var cut = inverse ? other : beam;
                    if (isSteel || useCut)
                    {
                        if (SolidSolidCutUtils.CanElementCutElement(cutting, cut, out CutFailureReason _))
                        {
                            SolidSolidCutUtils.AddCutBetweenSolids(doc, cut, cutting);
                        }
                    }
                    else if (cut.AddCoping(cutting))
                    {
                        cut.GetParameter(CopingDistanceParameter)?.Set(copingDistance);
                    }
                }
                catch
                {
                }
            }
        }

        private static double GetEndExtension(FamilyInstance beam, FamilyInstance other, bool useBAlways)
        {
            var otherHalf = useBAlways ? other.GetBeamB() : other.GetBeamBTransformed() / 2;
            var angle = beam.Angle(other);
            if (Math.Abs(angle - Math.PI / 2) <= 0.001)
            {
                return otherHalf;
            }

            if (angle > Math.PI / 2)
            {
                angle = Math.PI - angle;
            }

            var beamWidth = useBAlways ? beam.GetBeamB() : beam.GetBeamBTransformed();
            return otherHalf / Math.Sin(angle) + beamWidth / 2 / Math.Tan(angle);
        }

        private static List<FamilyInstance> GetStructuralFraming(Document doc)
        {
            return new FilteredElementCollector(doc).OfClass(typeof(FamilyInstance))
                .OfCategory(BuiltInCategory.OST_StructuralFraming).Cast<FamilyInstance>().ToList();
        }
    }
}
