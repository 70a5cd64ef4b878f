/*
 * Finds the non-part element that split parts come from, and works out roof directions from roof
 * geometry. GetPartsHost first climbs through part sources to the earliest part, then
 * GetPartParent follows that part's sources down to a non-part element. GetRoofStartToEndDirection
 * crosses the bottom-to-top vector with GetRoofNormal. That vector comes from a footprint roof's
 * slope arrow or, failing that, from the largest top face. Every method catches all exceptions and
 * returns null instead.
 */
using Autodesk.Revit.DB;
using LanmeNo.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Geometry
{
    /// <summary>
    /// https://thebuildingcoder.typepad.com/blog/2016/04/collocate-a-family-element-with-a-floor-roof-or-ceiling-element.html
    /// </summary>
    public static class PartUtilsHelperInGeometry
    {
        /// <summary>
        /// Returns the non-part element the part was ultimately divided from, or null when the
        /// chain cannot be resolved or a helper throws.
        /// </summary>
        public static Element GetPartsHost(Part part)
        {
            Element hostElement = null;
            try
            {
                var parentPart = GetPartsMostParentPart(part);
                if (parentPart != null)
                {
                    hostElement = GetPartParent(parentPart);
                }
            }
            catch
            {
            }

            return hostElement;
        }

        /// <summary>
        /// Follows source ids recursively while they resolve to parts and returns the last part
        /// reached. The input part comes back when none of its sources is a part or when an
        /// exception stops the walk. With several part sources each one overwrites the result, so
        /// the chain of the last part source wins.
        /// </summary>
        private static Part GetPartsMostParentPart(Part part)
        {
            Part worstPart = part;
            try
            {
                var partSource = part.GetSourceElementIds();
                foreach (LinkElementId linkElementId in partSource)
                {
                    // Only HostElementId is looked up, and only in the part's own document; an id
                    // that does not resolve there gives null and fails the is-Part test.
                    Element source = part.Document.GetElement(linkElementId.HostElementId);
                    if (source is Part)
                    {
                        worstPart = GetPartsMostParentPart(source as Part);
                    }
                }
            }
            catch
            {
            }

            return worstPart;
        }

        /// <summary>
        /// Collects every source, replaces each part source with its own resolved parent through
        /// recursion, and returns the first collected element. For example, a part made from a part
        /// that was made from a wall returns the wall.
        /// </summary>
        private static Element GetPartParent(Part part)
        {
            Element hostElement = null;
            try
            {
                List<Element> hosts = new List<Element>();
                foreach (LinkElementId linkElementId in part.GetSourceElementIds())
                {
                    Element source = part.Document.GetElement(linkElementId.HostElementId);
                    if (source != null)
                    {
                        if (source is Part)
                        {
                            hosts.Add(GetPartParent(source as Part));
                        }
                        else
                        {
                            hosts.Add(source);
                        }
                    }
                }

                if (!hosts.IsNullOrEmptyIList())
                {
                    hostElement = hosts.FirstOrDefault();
                }
            }
            catch
            {
            }

            return hostElement;
        }

        /// <summary>
        /// The cross product is perpendicular to both the slope and the normal, so it runs across
        /// the roof. For example, bottom-to-top (0,1,0) and normal (0,0,1) give (1,0,0). A null
        /// bottom-to-top vector makes the call throw, and the catch returns null.
        /// </summary>
        public static XYZ GetRoofStartToEndDirection(RoofBase roof)
        {
            try
            {
                return GetRoofBottomToTopVector(roof).CrossProduct(GetRoofNormal(roof));
            }
            catch
            {
            }

            return null;
        }

        public static XYZ GetRoofBottomToTopVector(RoofBase roof)
        {
            // The slope arrow is tried first. The largest top face's YVector is used only when no
            // arrow direction is found, which covers every roof that is not a FootPrintRoof.
            XYZ direction = GetRoofSlopeArrowDirection(roof);
            if (direction == null)
            {
                var face = GetRoofBiggestFace(roof);
                if (face != null)
                {
                    direction = face.YVector;
                }
            }

            return direction;
        }

        /// <summary>
        /// Returns the planar top face with the greatest area and ignores non-planar faces. It
        /// returns null when there are no top faces, none is planar, or a call throws. Starting at
        /// Double.MinValue lets the first planar face win the first comparison.
        /// </summary>
        public static PlanarFace GetRoofBiggestFace(HostObject roof)
        {
            try
            {
                var faces = HostObjectUtils.GetTopFaces(roof);
                if (faces != null && faces.Count > 0)
                {
                    PlanarFace maxFace = null;
                    double maxArea = Double.MinValue;
                    foreach (Reference face in faces)
                    {
                        GeometryObject geo = roof.GetGeometryObjectFromReference(face);
                        if (geo != null && geo is PlanarFace && (geo as PlanarFace).Area > maxArea)
                        {
                            maxFace = geo as PlanarFace;
                            maxArea = maxFace.Area;
                        }
                    }

                    return maxFace;
                }
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// direction of the vector is down
        /// </summary>
        public static XYZ GetRoofSlopeArrowDirection(RoofBase roof)
        {
            try
            {
                if (roof is FootPrintRoof)
                {
                    var slopeArrow = FindRoofSlopeArrowCurveV2(roof as FootPrintRoof);
                    if (slopeArrow != null)
                    {
                        // The arrow is projected onto a plane through the origin perpendicular to
                        // the roof normal, so the vector follows the roof plane's orientation. The
                        // raw arrow curve is the fallback when the projection gives null.
                        Curve projectionCurve = ProjectionUtils.CurveProjectionOnPlane(slopeArrow.GeometryCurve, PlaneUtils.NewPlane(GetRoofNormal(roof), XYZ.Zero));
                        if (projectionCurve != null)
                        {
                            return VectorUtils.GetVectorOfCurve(projectionCurve);
                        }
                        else
                        {
                            return VectorUtils.GetVectorOfCurve(slopeArrow.GeometryCurve);
                        }
                    }
                }
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Searh for ModelCurves with slopeArrow asociation. <br></br>
        /// If many slopeArrows found with the same direction take the first.<br></br>
        /// If many slopeArrows found with different directions - return null.
        /// </summary>
        /// <returns>found ModelCurve or null</returns>
        public static ModelCurve FindRoofSlopeArrowCurveV2(FootPrintRoof host, bool takeSlopeArrowCurveIfManySameDirectionCurvesAreFound = true)
        {
            try
            {
                // Every ModelLine that depends on the roof and has no "defines slope" parameter (so is not
                // a boundary line) counts as a slope arrow candidate.
                var slopeArrows = host.GetDependentElements(new ElementClassFilter(typeof(ModelLine))).Select(id => host.Document.GetElement(id) as ModelCurve).Where(curve => curve != null && curve.get_Parameter(BuiltInParameter.ROOF_CURVE_IS_SLOPE_DEFINING) == null).ToList();
                if (slopeArrows.Count == 1)
                {
                    return slopeArrows[0];
                }
                else if (slopeArrows.Count > 1)
                {
                    // With several candidates, the first is returned only when the flag is set and
                    // every other candidate has the same direction as the first. No candidates, a
                    // false flag or any differing direction gives null.
                    if (takeSlopeArrowCurveIfManySameDirectionCurvesAreFound && slopeArrows.Count > 1)
                    {
                        var direction = VectorUtils.GetVectorOfCurve(slopeArrows.First().GeometryCurve);
                        if (slopeArrows.Skip(1).All(slopeArrow => VectorUtils.IsVectorsEqual(direction, VectorUtils.GetVectorOfCurve(slopeArrow.GeometryCurve))))
                        {
                            return slopeArrows.First();
                        }
                    }
                }
            }
            catch
            {
            }

            return null;
        }

        public static XYZ GetRoofNormal(RoofBase roof)
        {
            try
            {
                // The normal comes from the largest planar face, chosen the same way as in
                // GetRoofBiggestFace.
                IList<Reference> faces = HostObjectUtils.GetTopFaces(roof);
                if (IsRoofSlabShapeEdited(roof))
                {
                    faces = HostObjectUtils.GetBottomFaces(roof);
                }

                PlanarFace maxFace = null;
                if (faces != null && faces.Count > 0)
                {
                    double maxArea = Double.MinValue;
                    foreach (Reference face in faces)
                    {
                        GeometryObject geo = roof.GetGeometryObjectFromReference(face);
                        if (geo != null && geo is PlanarFace && (geo as PlanarFace).Area > maxArea)
                        {
                            maxFace = geo as PlanarFace;
                            maxArea = maxFace.Area;
                        }
                    }
                }

                if (maxFace != null)
                {
                    if (IsRoofSlabShapeEdited(roof))
                    {
                        return maxFace.FaceNormal.Negate();
                    }
                    else
                    {
                        return maxFace.FaceNormal;
                    }
                }
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// this function not completely works properly
        /// https://forums.autodesk.com/t5/revit-api-forum/check-if-roof-is-edited/td-p/9293018
        /// </summary>
        public static bool IsRoofSlabShapeEdited(RoofBase roof)
        {
            return false;
        }
    }
}
