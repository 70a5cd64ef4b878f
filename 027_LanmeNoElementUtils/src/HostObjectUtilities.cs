/*
 * Static helpers that answer geometric and classification questions about Revit host elements
 * (walls, floors, ceilings, roofs), mostly by testing the element's runtime type and handing it to
 * a kind-specific helper such as FloorUtils, RoofUtilities or CeilingUtils. Most methods wrap
 * their work in a try/catch and return null, false or 0 when the element is of an unhandled kind
 * or a call throws, so callers must check results rather than expect exceptions. Face queries run
 * in layers: GetFaceReferences turns a LayerType into references, GetFaces resolves them to planar
 * faces, and GetPlanarFaces and AllTopFacesArePlanarWithSameNormal build on that. The static
 * UseInnerFaceForOpeningAnalysis flag changes which face GetFaceForOpeningAnalysis picks for every
 * caller in the process.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.CollectionExtensions;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using LanmeNo.ElementUtils.PartUtilities;
using LanmeNo.ElementUtils.SystemOpeningUtils;
using BuiltInParameter = Autodesk.Revit.DB.BuiltInParameter;

namespace LanmeNo.ElementUtils
{
    /// <summary>
    /// Stateless apart from the two static flags below, so each method can be called in any order;
    /// several call one another, for example GetHostObjectPlane uses GetHostObjectNormal and
    /// GetHostObjectOrigin.
    /// </summary>
    public static class HostObjectUtilities
    {
        /// <summary>
        /// Static, so one setting is shared by every caller in the process.
        /// </summary>
        public static bool Is_BottomFaceAllowedInVectorCalculations;

        // If true, Top face is used for Slab Shape Edited Floor preserving its shape not planar and top face is used for Roof not snaping to bottom
        // there will be a warning on the place opening command
        public static bool UseInnerFaceForOpeningAnalysis;

        #region Get Cylindrical Face On Location Line

        /// <summary>
        /// From the host(wall or floor) Location line this method Get Cylindrical Face On it
        /// </summary>
        /// <param name="hostObject"></param>
        /// <returns>if Succeed, the Cylindrical Face. Otherwise, will return null.</returns>
        public static CylindricalFace GetCylindricalFaceOnLocationLine(HostObject hostObject)
        {
            // Stays null when the location curve is not an arc or any step throws, since the catch
            // below swallows the error.
            CylindricalFace result = null;
            // param checks
            try
            {
                // A straight wall has a Line location curve, so the as-cast gives null and
                // GetCylindricalFaceOnArc returns null for it.
                var locationArc = LocationUtils.GetLocationCurveCurve(hostObject) as Arc;

                result = GetCylindricalFaceOnArc(locationArc);
            }
            catch { }

            return result;
        }


        /// <summary>
        /// Get Cylindrical Face by single Arc
        /// </summary>
        /// <param name="arc"></param>
        /// <returns></returns>
        public static CylindricalFace GetCylindricalFaceOnArc(this Arc arc)
        {
            CylindricalFace result = null;
            // param checks
            try
            {
                // any Arc is a curve, but not every Arc is a wall
                if (arc != null)
                {
                    // width of the ray we shoot towards the wall, it can be anything small.
                    var rayThikness = 0.03;
                    // Z axis direction vector.
                    var rayDirection = XYZ.BasisZ;
                    // move the location curve up so that it cross the horizontal line.
                    var clonedLocationArc = arc.Clone() as Arc;
                    // The copy is moved 100 internal units along negative Z; the extrusion below
                    // then rises 200 from there, so the solid spans 100 below to 100 above the
                    // arc's original height.
                    clonedLocationArc = clonedLocationArc.CreateTransformed(Transform.CreateTranslation(rayDirection.Negate() * 100)) as Arc;
                    // Offsetting by half the band width first means the band built next, 0.03 wide
                    // and centred on the offset curve, has one long edge lying exactly on the
                    // lowered arc and the other 0.03 away from it.
                    var clonedLocationArcThicken = clonedLocationArc.CreateOffset(rayThikness / 2, rayDirection);
                    // The loop is a thin closed ring-segment outline, which gives the extrusion a
                    // curved face at the arc's own radius.
                    var outerBoundaryCurveLoop = CurveLoop.CreateViaThicken(clonedLocationArcThicken, rayThikness, rayDirection);

                    // Try create CylindricalFace
                    var solid = GeometryCreationUtilities.CreateExtrusionGeometry(new List<CurveLoop>() { outerBoundaryCurveLoop }, XYZ.BasisZ, 200);
                    // The thin solid has two cylindrical faces, one on each side of the band; only
                    // the one whose arc edge coincides with the lowered arc is wanted.
                    var solidFaces = SolidUtilities.GetSolidFaces(solid);
                    foreach (var solidFace in solidFaces.Where(x => x is CylindricalFace))
                    {
                        // Only arc edges can coincide with the location arc; the straight edges of
                        // the face are skipped.
                        var edgeCurves = FaceUtils.GetEdgesAsCurves(solidFace).Where(edgeCurve => edgeCurve is Arc);
                        foreach (var edgeCurve in edgeCurves)
                        {
                            // Equal means the edge and the lowered arc overlap as the same curve,
                            // which marks the face at the location radius rather than the one 0.03
                            // away.
                            if (clonedLocationArc.Intersect(edgeCurve) == SetComparisonResult.Equal)
                            {
                                result = solidFace as CylindricalFace;
                                // The break leaves only the edge loop; the outer loop keeps
                                // scanning faces, so if more than one face matched, the last match
                                // would be kept.
                                break;
                            }
                        }
                    }
                }
            }
            catch { }

            return result;
        }
        #endregion

        /// <summary>
        /// Returns the normal vector of the hosting object
        /// </summary>
        /// <param name="hostObject"></param>
        /// <returns></returns>
        public static XYZ GetHostObjectNormal(this Element hostObject)
        {
            // param checks
            try
            {
                // Null input and any kind other than the four handled below fall through to the
                // null result.
                if (hostObject != null)
                {
                    // Walls
                    if (hostObject is Wall)
                    {
                        // Each branch hands the element to its kind's own normal helper; the test
                        // order matters only where types overlap, and these four do not.
                        return VectorUtils.GetWallNormal(hostObject as Wall);
                    }
                    // Floors
                    else if (hostObject is Floor)
                    {
                        return FloorUtils.GetFloorNormal(hostObject as Floor);
                    }
                    // Roofs
                    else if (hostObject is RoofBase)
                    {
                        return RoofUtilities.GetRoofNormal(hostObject as RoofBase);
                    }
                    // Ceilings
                    else if (hostObject is Ceiling)
                    {
                        return CeilingUtils.GetNormal(hostObject as Ceiling);
                    }
                }
            }
            catch { }

            // Reached for null input, unhandled element kinds and any exception raised by a
            // helper.
            return null;
        }


        /// <summary>
        /// Returns true if all top faces are planar and have the same normal, otherwise - false
        /// </summary>
        public static bool AllTopFacesArePlanarWithSameNormal(this HostObject hostObject)
        {
            // Walls are checked on their interior side faces because they are vertical; other
            // hosts use their top faces.
            var layerType = hostObject is Wall ? LayerType.Interior : LayerType.Top;
            var faces = GetFaces(hostObject, layerType);
            // GetFaces keeps only planar faces, so a count smaller than the references means at
            // least one top face was curved or could not be resolved. Example: two top references,
            // one of them cylindrical, give one face and two references, and the method returns
            // false.
            var faceReferences = GetFaceReferences(hostObject, layerType);
            if (faces.IsEmpty() || faces.Count != faceReferences.Count)
            {
                return false;
            }

            // The first face's normal is the reference every face must match, compared with the
            // tolerance built into AreEqual.
            var normal = faces[0].GetNormal();
            return faces.All(f => f is PlanarFace && f.GetNormal().AreEqual(normal));
        }


        #region Host Object Bottom To Top Vector

        /// <summary>
        /// Returns unit vector which directs from hosting object's bottom to top
        /// </summary>
        /// <param name="hostObject"></param>
        /// <returns></returns>
        public static XYZ GetHostObjectBottomToTopVector(this HostObject hostObject)
        {
            // param checks
            try
            {
                // Walls are vertical, so their bottom-to-top direction is world Z regardless of
                // the wall's orientation.
                if (hostObject != null)
                {
                    // Walls
                    if (hostObject is Wall)
                    {
                        return XYZ.BasisZ;
                    }
                    // Floors
                    else if (hostObject is Floor)
                    {
                        // Projecting the floor's span direction onto the plane perpendicular to
                        // the floor normal removes any component along the normal, leaving a
                        // direction that lies in the floor's own plane.
                        return (FloorUtils.GetFloorSpanDirection(hostObject as Floor)).VectorProjectionOnPlane(GetHostObjectNormal(hostObject));
                    }
                    // Ceilings
                    else if (hostObject is Ceiling)
                    {
                        // Negating start-to-end × normal equals normal × start-to-end, a direction
                        // in the ceiling plane perpendicular to its start-to-end line; a null from
                        // either helper makes the call throw, which the catch turns into null.
                        return GetHostObjectStartToEndDirection(hostObject).CrossProduct(GetHostObjectNormal(hostObject)).Negate();
                    }
                    // Roofs
                    else if (hostObject is RoofBase)
                    {
                        return RoofUtilities.GetBottomToTopVector(hostObject as RoofBase);
                    }
                }
            }
            catch { }

            // Null input, unhandled kinds and exceptions all end here.
            return null;
        }
        #endregion


        #region Host Object Type
        /// <summary>
        /// Returns the type element of the host; ceilings have no typed property used here, so
        /// their type is looked up through CollectorUtils and cast to CeilingType, which gives null
        /// if the lookup returns another kind.
        /// </summary>
        public static HostObjAttributes GetHostObjectType(this HostObject hostObject)
        {
            try
            {
                // Walls
                if (hostObject is Wall)
                {
                    return (hostObject as Wall).WallType;
                }
                // Floors
                else if (hostObject is Floor)
                {
                    return (hostObject as Floor).FloorType;
                }
                // Ceilings
                else if (hostObject is Ceiling)
                {
                    return CollectorUtils.GetObjectType(hostObject) as CeilingType;
                }
                // Roofs
                else if (hostObject is RoofBase)
                {
                    return (hostObject as RoofBase).RoofType;
                }
                else if (hostObject is FootPrintRoof)
                {
                    return (hostObject as FootPrintRoof).RoofType;
                }
            }
            catch { }

            return null;
        }
        #endregion


        #region Host Object Plane
        /// <summary>
        /// Returns a Plane along the larger planar face of hosting object for a frame weld member.
        /// </summary>
        /// <param name="frameHost"></param>
        /// <returns></returns>
        public static Plane GetHostObjectPlane(HostObject frameHost)
        {
            // Only ever returned as null; a successful path returns directly from inside the try.
            Plane result = null;

            // A null normal or origin, or a failure in PlaneUtils.NewPlane, ends in the catch and
            // yields null.
            try
            {
                var normal = GetHostObjectNormal(frameHost);
                var origin = GetHostObjectOrigin(frameHost);
                return PlaneUtils.NewPlane(normal, origin);
            }
            catch
            {
            }

            return result;
        }
        #endregion


        #region Host Object Origin
        /// <summary>
        /// Gives a reference point for the host: for walls the start (index 0) of the location
        /// curve, for floors and ceilings their helpers' origins, for roofs the result of
        /// GetHostObjectOriginIncludingCeiling.
        /// </summary>
        public static XYZ GetHostObjectOrigin(this HostObject frameHost)
        {
            try
            {
                // Walls
                if (frameHost is Wall)
                {
                    // Index 0 selects the start end of the wall's location curve.
                    return CurveUtils.GetEndPoint((frameHost as Wall).GetLocationCurveCurve(), 0);
                }
                // Floors
                else if (frameHost is Floor)
                {
                    return FloorUtils.GetFloorOrigin(frameHost as Floor);
                }
                // Ceilings
                else if (frameHost is Ceiling)
                {
                    return CeilingUtils.GetOrigin(frameHost as Ceiling);
                }
                // Roofs
                else if (frameHost is RoofBase)
                {
                    return GetHostObjectOriginIncludingCeiling(frameHost);
                }
            }
            catch { }

            return null;
        }


        /// <summary>
        /// Considering possible invisible ceiling on the roof host, will return its center.
        /// Otherwise, will return the roof's top face origin
        /// </summary>
        /// <param name="hostObject"></param>
        /// <returns></returns>
        public static XYZ GetHostObjectOriginIncludingCeiling(HostObject hostObject)
        {
            // The wall, floor and roof branches repeat GetHostObjectOrigin's choices; only the
            // ceiling branch differs, reading a point from the ceiling's own faces.
            try
            {
                // Walls
                if (hostObject is Wall)
                {
                    return CurveUtils.GetEndPoint((hostObject as Wall).GetLocationCurveCurve(), 0);
                }
                // Floors
                else if (hostObject is Floor)
                {
                    return FloorUtils.GetFloorOrigin(hostObject as Floor);
                }
                // Roofs
                else if (hostObject is RoofBase)
                {
                    return RoofUtilities.GetRoofOrigin(hostObject as RoofBase);
                }
                // Ceilings
                else if (hostObject is Ceiling)
                {
                    // Ceiling origin is taken from geometry: top planar faces first, bottom planar
                    // faces when no top face is found.
                    var planarFaces = GetPlanarFaces(hostObject, LayerType.Top);
                    if (planarFaces == null || planarFaces.Count == 0)
                    {
                        planarFaces = GetPlanarFaces(hostObject, LayerType.Bottom);
                    }

                    if (planarFaces != null && planarFaces.Count > 0)
                    {
                        // Only the first planar face's Origin is used, a point on that face's
                        // plane; which face comes first depends on the order HostObjectUtils
                        // returns references.
                        return planarFaces[0].Origin;
                    }
                }

            }
            catch
            {
            }

            // Reached for unhandled kinds, ceilings with no planar top or bottom face, and
            // exceptions.
            return null;
        }


        /// <summary>
        /// Walls use the direction of their location line, ceilings their helper, and roofs the
        /// framing variant below.
        /// </summary>
        public static XYZ GetHostObjectStartToEndDirection(this HostObject frameHost)
        {
            try
            {
                // Walls
                if (frameHost is Wall)
                {
                    return LocationUtils.GetVectorOfElementLocationLine(frameHost as Wall);
                }
                // Ceilings
                else if (frameHost is Ceiling)
                {
                    return CeilingUtils.GetStartToEndDirection(frameHost as Ceiling);
                }
                // Roofs
                else if (frameHost is RoofBase)
                {
                    return GetHostObjectStartToEndDirectionFraming(frameHost);
                }

                // Every kind not handled above, floors included, reaches the floor helper; for a
                // host that is not a Floor the as-cast passes null to it.
                return FloorUtils.GetFloorStartToEndDirection(frameHost as Floor);
            }
            catch { }

            return null;
        }

        /// <summary>
        /// Like GetHostObjectStartToEndDirection, except that walls get a direction derived from
        /// their normal rather than their location line.
        /// </summary>
        public static XYZ GetHostObjectStartToEndDirectionFraming(this HostObject frameHost)
        {
            try
            {
                // Walls
                if (frameHost is Wall)
                {
                    // Negating normal × Z gives Z × normal, a horizontal direction along the wall
                    // face. Example: normal (1,0,0) gives normal × Z = (0,-1,0), negated to
                    // (0,1,0).
                    return VectorUtils.GetWallNormal(frameHost as Wall).CrossProduct(XYZ.BasisZ).Negate();
                }
                // Roofs
                else if (frameHost is RoofBase)
                {
                    return RoofUtilities.GetStartToEndDirection(frameHost as RoofBase);
                }
                // Floors
                else if (frameHost is Floor)
                {
                    return FloorUtils.GetFloorStartToEndDirection(frameHost as Floor);
                }
                // Ceilings
                else if (frameHost is Ceiling)
                {
                    return CeilingUtils.GetStartToEndDirection(frameHost as Ceiling);
                }
            }
            catch { }

            // Reached for unhandled kinds and when a helper throws, for example on a null wall
            // normal.
            return null;
        }
        #endregion

        #region IsBearing
        /// <summary>
        /// Returns a value indicating whether this analytical model member is a bearing member
        /// </summary>
        /// <param name="frameHost"></param>
        /// <returns></returns>        
        public static bool IsBearing(HostObject frameHost)
        {
            // Bearing is treated as the same thing as structural, so this gives exactly
            // IsStructural's answer, false for null input included.
            return IsStructural(frameHost);
        }
        #endregion


        #region Get Thickness
        /// <summary>
        /// Returns the thickness of the host object.
        /// </summary>
        /// <param name="frameHost">HostObject</param>
        /// <returns>Double: the thickness of the HostObject</returns>
        public static double GetThickness(HostObject frameHost)
        {
            // Stays 0 for ceilings, other unhandled kinds and when reading a value throws.
            var result = 0d;
            try
            {
                // Walls
                if (frameHost is Wall)
                {
                    // Wall thickness comes from the wall's Width rather than a parameter.
                    result = (frameHost as Wall).Width;
                }
                // Floors
                else if (frameHost is Floor)
                {
                    // The NotNullable reader is used so a missing value yields a number rather
                    // than null.
                    result = (frameHost as Floor).GetParameterValueAsDoubleNotNullable(BuiltInParameter.FLOOR_ATTR_THICKNESS_PARAM);
                }
                // Roofs
                else if (frameHost is RoofBase)
                {
                    // The instance thickness parameter is read first; a value equal to 0 within
                    // IsDoublesEqual's tolerance triggers the type's default thickness below.
                    result = (frameHost as RoofBase).GetParameterValueAsDoubleNotNullable(BuiltInParameter.ROOF_ATTR_THICKNESS_PARAM);
                    // the exact thickness of the roof can be defined by its type
                    if (result.IsDoublesEqual(0))
                    {
                        result = (frameHost as RoofBase).RoofType.GetParameterValueAsDoubleNotNullable(BuiltInParameter.ROOF_ATTR_DEFAULT_THICKNESS_PARAM);
                    }
                }
            }
            catch { }

            return result;
        }
        #endregion

        #region Get Host Thichness
        /// <summary>
        /// Unlike GetThickness, walls and ceilings are measured by summing their type's
        /// compound-structure layer widths, and there is no outer try/catch.
        /// </summary>
        public static double GetHostThickness(Element host)
        {
            var result = 0d;

            // Null input returns 0 before Category is read.
            if (host == null)
            {
                return 0;
            }

            if (host is Wall)
            {
                // A wall type without a compound structure yields the empty fallback list, so the
                // sum stays 0.
                foreach (var layer in (host as Wall).WallType.GetCompoundStructure()?.GetLayers() ?? new List<CompoundStructureLayer>())
                {
                    if (layer != null)
                    {
                        result += layer.Width;
                    }
                }
            }
            //if is ceiling
            else if (host.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_Ceilings)
            {
                var typeId = host.GetTypeId();
                if (typeId != null)
                {
                    // The ceiling's type is fetched by id and used only if it is a
                    // HostObjAttributes that has a compound structure with layers.
                    var hostObjAttributes = (ElementType)CollectorUtils.GetElement(host.Document, typeId) as HostObjAttributes;
                    if (hostObjAttributes?.GetCompoundStructure() != null && hostObjAttributes.GetCompoundStructure().GetLayers() != null)
                    {
                        foreach (var layer in hostObjAttributes.GetCompoundStructure().GetLayers())
                        {
                            if (layer != null)
                            {
                                result += layer.Width;
                            }
                        }
                    }
                }
            }
            // the below condition is just for the weld configuration for contractor, ignores if the floor contains holes
            if (host.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_Floors)
            {
                // Each step of the floor → type → structure → layers chain is checked for null
                // before the layer widths are summed.
                if (host as Floor != null && (host as Floor).FloorType != null && (host as Floor).FloorType.GetCompoundStructure() != null && (host as Floor).FloorType.GetCompoundStructure().GetLayers() != null)
                {
                    foreach (var layer in (host as Floor).FloorType.GetCompoundStructure().GetLayers())
                    {
                        result += layer.Width;
                    }
                }
            }
            else if (host.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_StructuralFoundation)
            {
                try
                {
                    result = (host as Floor).GetFloorThickness();
                }
                catch { }
            }
            else if (host is RoofBase)
            {
                // Roofs read only the instance thickness parameter here, with no fallback to the
                // type default.
                result = (host as RoofBase).GetParameterValueAsDoubleNotNullable(BuiltInParameter.ROOF_ATTR_THICKNESS_PARAM);
            }

            // A wall, ceiling or floor with no usable layers, and any other unmatched kind, gives
            // 0.
            return result;
        }
        #endregion


        #region Get Face For Opening Analysis


        /// <summary>
        /// Returns the biggest face of the element used for opening analysis
        /// </summary>
        /// <param name="hostObject"></param>
        /// <returns>Face</returns>
        public static GeometryObject GetFaceForOpeningAnalysis(Element hostObject, XYZ fallbackNormal = null)
        {
            // if floor with botom face preserved get reverse normal to get interior face
            if (((hostObject is Floor) && ((hostObject as Floor).GetFloorFace(false) == FloorFace.Bottom)) || (hostObject is RoofBase && RoofUtilities.IsRoofSlabShapeEdited(hostObject as RoofBase) || UseInnerFaceForOpeningAnalysis))
            {
                // The negated normal selects the face looking the opposite way from the host
                // normal; fallbackNormal stands in when the host normal is null, and if both are
                // null a null direction is passed on.
                return FaceUtils.GetBiggestFaceByDirection(hostObject, (GetHostObjectNormal(hostObject) ?? fallbackNormal)?.Negate(), true);
            }
            else
            {
                // Normal path: the largest face looking along the host normal, using
                // fallbackNormal when GetHostObjectNormal returns null for an unhandled kind or a
                // failure.
                var direction = GetHostObjectNormal(hostObject);
                if (direction == null)
                {
                    direction = fallbackNormal;
                }

                return FaceUtils.GetBiggestFaceByDirection(hostObject, direction, true);
            }
        }


        /// <summary>
        /// Resolves the references for one layer type to geometry and keeps only PlanarFace
        /// objects, so curved faces never appear in the list.
        /// </summary>
        public static List<Face> GetFaces(HostObject ho, LayerType layerType)
        {
            // Null means no references were found or resolving them threw; an empty list means
            // references existed but none was planar.
            List<Face> result = null;

            try
            {
                IList<Reference> faceReferences = GetFaceReferences(ho, layerType);

                if (faceReferences != null)
                {
                    result = new List<Face>();
                    foreach (Reference faceReference in faceReferences)
                    {
                        // References are resolved against the host element itself, which gives the
                        // actual face geometry.
                        GeometryObject geomObj = ho.GetGeometryObjectFromReference(faceReference);
                        if (geomObj is PlanarFace)
                        {
                            result.Add(geomObj as Face);
                        }
                    }
                }
            }
            catch
            {
                result = null;
            }

            return result;
        }

        /// <summary>
        /// Concatenates the planar faces of each requested layer type in argument order; a layer
        /// type that yields null or nothing is skipped, and the result is never null.
        /// </summary>
        public static List<Face> GetFaces(HostObject ho, params LayerType[] layerTypes)
        {
            var result = new List<Face>();
            try
            {
                foreach (var layerType in layerTypes)
                {
                    var facesForNextLayerType = GetFaces(ho, layerType);
                    if (facesForNextLayerType.IsNotEmpty())
                    {
                        // No duplicate check is made, so repeating a layer type or asking for
                        // overlapping ones can list the same face twice.
                        result.AddRange(facesForNextLayerType);
                    }
                }
            }
            catch { }

            return result;
        }



        /// <summary>
        /// Narrows GetFaces' result to the PlanarFace type; returns null, not an empty list, when
        /// GetFaces gives null or nothing or when anything throws.
        /// </summary>
        public static List<PlanarFace> GetPlanarFaces(this HostObject ho, LayerType layerType)
        {
            List<PlanarFace> planarFaces = null;
            try
            {
                List<Face> faces = GetFaces(ho, layerType);
                if (!faces.IsNullOrEmptyIList())
                    planarFaces = faces.Where(f => f != null && f is PlanarFace).Select(f => f as PlanarFace).ToList();
            }
            catch
            {
                planarFaces = null;
            }

            return planarFaces;
        }

        /// <summary>
        /// Maps a LayerType to the matching HostObjectUtils query; Side is built here as every face
        /// of the host that is neither a top nor a bottom face.
        /// </summary>
        public static IList<Reference> GetFaceReferences(HostObject ho, LayerType layerType)
        {
            // Stays null for an unmatched layer type, for a Side query that leaves no faces, and
            // when a call throws.
            IList<Reference> result = null;

            try
            {
                switch (layerType)
                {
                    case LayerType.Top:
                        result = HostObjectUtils.GetTopFaces(ho);
                        break;
                    case LayerType.Bottom:
                        result = HostObjectUtils.GetBottomFaces(ho);
                        break;
                    case LayerType.Interior:
                        result = HostObjectUtils.GetSideFaces(ho, ShellLayerType.Interior);
                        break;
                    case LayerType.Exterior:
                        result = HostObjectUtils.GetSideFaces(ho, ShellLayerType.Exterior);
                        break;
                    case LayerType.Side:
                        // Side starts from all faces of the host, and top and bottom faces are
                        // then removed from this list.
                        var faces = ho.GetFacesAll();
                        if (!faces.IsNullOrEmptyIList())
                        {
                            var faceReferencesTop = HostObjectUtils.GetTopFaces(ho);
                            if (!faceReferencesTop.IsEmptyIList())
                            {
                                // Different Reference objects can denote the same face, so faces
                                // are matched by their stable representation strings in the host's
                                // document; faces with no Reference are kept here and dropped when
                                // the result is built.
                                faces.RemoveAll(x => x.Reference != null && faceReferencesTop.Any(fRT => fRT.ConvertToStableRepresentation(ho.Document) == x.Reference.ConvertToStableRepresentation(ho.Document)));
                            }
                            var faceReferencesBottom = HostObjectUtils.GetBottomFaces(ho);
                            if (!faceReferencesBottom.IsEmptyIList())
                            {
                                faces.RemoveAll(x => x.Reference != null && faceReferencesBottom.Any(fRT => fRT.ConvertToStableRepresentation(ho.Document) == x.Reference.ConvertToStableRepresentation(ho.Document)));
                            }

                            if (!faces.IsNullOrEmptyIList())
                            {
                                // Only faces that carry a Reference can be returned, because the
                                // result is a list of references.
                                result = faces.Where(x => x.Reference != null).Select(x => x.Reference).ToList();
                            }
                        }
                        break;

                }
            }
            catch { }

            return result;
        }
        #endregion


        #region Get Host Object Normal At Point
        /// <summary>
        /// Curved hosts get a normal specific to the given point; hosts with a non-arc location
        /// curve, and failures, fall back to the element's single normal.
        /// </summary>
        public static XYZ GetHostObjectNormalAtPoint(HostObject hostObject, XYZ pointOnLocationCurve)
        {
            try
            {
                var arc = LocationUtils.GetLocationCurveCurve(hostObject) as Arc;
                if (arc != null)
                {
                    // Compute intersection point
                    var arcPoint = arc.GetPointProjected(pointOnLocationCurve);
                    // The point is first projected onto the arc so that the normal is taken at a
                    // point lying on the curve.
                    var normal = arc.GetArcNormalAtPoint(arcPoint);

                    // Check if the normal points outside of the arc (case of inclined walls)
                    var hostNormal = GetHostObjectNormal(hostObject);
                    if (!normal.IsVectorPointingToSide(hostNormal))
                    {
                        // Negating keeps the point normal on the same side as the host's overall
                        // normal, as judged by IsVectorPointingToSide, so curved and straight
                        // hosts report comparable directions.
                        normal = normal.Negate();
                    }

                    return normal;
                }
            }
            catch { }

            // Straight walls, floors, roofs and ceilings reach here and get the element-wide
            // normal, which may be null.
            return GetHostObjectNormal(hostObject);
        }
        #endregion


        #region Is Curtain Wall
        /// <summary>
        /// Only a Wall whose type kind is Curtain counts; null input, other hosts and a null
        /// WallType all give false.
        /// </summary>
        public static bool IsCurtainWall(HostObject hostObject)
        {
            try
            {
                if (hostObject != null)
                {
                    var wall = hostObject as Wall;
                    return wall != null && wall.WallType != null && wall.WallType.Kind == WallKind.Curtain;
                }
            }
            catch { }

            return false;
        }

        /// <summary>
        /// Type-level counterpart of the check above; a non-wall type, or null, gives false.
        /// </summary>
        public static bool IsCurtainWall(this HostObjAttributes hostObjectType)
        {
            if (hostObjectType is WallType && (hostObjectType as WallType).Kind == WallKind.Curtain)
            {
                return true;
            }
            return false;
        }
        #endregion

        #region Is Exterior Wall Type
        /// <summary>
        /// Tests the wall type's Function; any non-wall type, or null, gives false.
        /// </summary>
        public static bool IsExteriorWallType(this HostObjAttributes hostObjectType)
        {
            if (hostObjectType is WallType && (hostObjectType as WallType).Function == WallFunction.Exterior)
            {
                return true;
            }
            return false;
        }
        #endregion

        #region Is Interior Wall Type
        /// <summary>
        /// Same test as IsExteriorWallType with the Interior function.
        /// </summary>
        public static bool IsInteriorWallType(this HostObjAttributes hostObjectType)
        {
            if (hostObjectType is WallType && (hostObjectType as WallType).Function == WallFunction.Interior)
            {
                return true;
            }
            return false;
        }
        #endregion

        #region Get BuiltIn Category From Host Object Type
        /// <summary>
        /// Maps element classes to built-in categories by exact type equality, so a derived class
        /// such as a specific roof class maps to nothing; duplicates are not added. Example: [Wall,
        /// Floor, Wall] gives [OST_CurtainWallPanels, OST_Walls, OST_Floors].
        /// </summary>
        public static ICollection<BuiltInCategory> GetBuiltInCategoriesFromHostObjectType(this List<Type> frameHostTypes)
        {
            var result = new List<BuiltInCategory>();

            try
            {
                foreach (var frameHostType in frameHostTypes)
                {
                    var categoryEnum = BuiltInCategory.INVALID;

                    if (frameHostType == typeof(Wall))
                    {
                        categoryEnum = BuiltInCategory.OST_Walls;

                        // Walls also bring in curtain wall panels, added before OST_Walls itself.
                        if (!result.Contains(BuiltInCategory.OST_CurtainWallPanels))
                        {
                            result.Add(BuiltInCategory.OST_CurtainWallPanels);
                        }
                    }
                    else if (frameHostType == typeof(Floor))
                    {
                        categoryEnum = BuiltInCategory.OST_Floors;
                    }
                    else if (frameHostType == typeof(Ceiling))
                    {
                        categoryEnum = BuiltInCategory.OST_Ceilings;
                    }
                    else if (frameHostType == typeof(RoofBase))
                    {
                        categoryEnum = BuiltInCategory.OST_Roofs;
                    }

                    // INVALID marks an unmapped type, which adds nothing.
                    if (categoryEnum != BuiltInCategory.INVALID && !result.Contains(categoryEnum))
                    {
                        result.Add(categoryEnum);
                    }
                }
            }
            catch { }

            // A null list throws inside the try and gives an empty collection.
            return result;
        }
        #endregion


        #region Is Structural
        /// <summary>
        /// Floors and ceilings deriving from CeilingAndFloor read the floor structural flag; every
        /// other host reads the wall structural-significance parameter.
        /// </summary>
        public static bool IsStructural(HostObject frameHost)
        {
            try
            {
                if (frameHost != null)
                {
                    if (frameHost is CeilingAndFloor)
                    {
                        return frameHost.GetParameterValueAsBooleanNotNullable(BuiltInParameter.FLOOR_PARAM_IS_STRUCTURAL);
                    }

                    // Any host that is not a CeilingAndFloor, roofs included, is tested with this
                    // wall parameter; a missing value is read as false by the NotNullable reader.
                    return frameHost.GetParameterValueAsBooleanNotNullable(BuiltInParameter.WALL_STRUCTURAL_SIGNIFICANT);
                }
            }
            catch { }

            return false;
        }
        #endregion


        /// <summary>
        /// Every element that depends on the host (its sketch, openings, sweeps and the like), the host itself left out.
        /// </summary>
        public static List<Element> GetAllDependantElements(this HostObject host)
        {
            // Null input gives an empty list rather than null.
            if (host == null)
                return new List<Element>();

            // A null filter asks for every dependent id; ids that do not resolve to an element in
            // the host's document are dropped.
            return host.GetDependentElements(null)
                .Where(id => id != host.Id)
                .Select(id => host.Document.GetElement(id))
                .Where(e => e != null)
                .ToList();
        }

        #region Get Host Openings
        /// <summary>
        /// Collects the host's inserts and other elements hosted on it, removes duplicates, then
        /// keeps only opening-like categories, dropping generic models that have no size.
        /// </summary>
        public static List<Element> GetHostOpenings(this HostObject host)
        {
            var resultList = new List<Element>();

            if (host != null)
            {
                // Null from the inserts query is replaced by an empty list so the later merge can
                // add to it.
                var hostOpenigns = HostUtils.GetInserts(host, false);// dors and windows are found
                if (hostOpenigns == null)
                {
                    hostOpenigns = new List<Element>();
                }

                // here we're trying to find dumb openings which are not generic model but indpendent category. might be factory custom
                var dumbOpeningsCandidates = HostUtils.FindElementsHostetByElement(host, host.Document);

                if (!dumbOpeningsCandidates.IsNullOrEmptyIList())
                {
                    // Elements with no category cannot be classified by the filter below, so they
                    // are removed before merging.
                    dumbOpeningsCandidates.RemoveAll(x => x?.Category == null);
                    hostOpenigns.AddRange(dumbOpeningsCandidates);
                    // An element found by both queries appears twice; grouping by UniqueId keeps
                    // the first copy. This runs only when the second query found something.
                    hostOpenigns = hostOpenigns.GroupBy(x => x.UniqueId).Select(g => g.FirstOrDefault()).ToList();
                }

                if (hostOpenigns != null && hostOpenigns.Count > 0)
                {
                    foreach (var opening in hostOpenigns)
                    {
                        if (opening != null && opening.Category != null)
                        {
                            // The category id is cast to BuiltInCategory; a category that is not
                            // built-in matches nothing in the list below and is skipped.
                            var openingCatBuiltInType = (BuiltInCategory)opening.Category.Id.IntOrLong();

                            // Generic models without width or height are not openings, so we eliminate them
                            if (openingCatBuiltInType == BuiltInCategory.OST_GenericModel)
                            {
                                var width = 0D;
                                var height = 0D;
                                // Width and height start at 0 and stay there if the helper cannot
                                // read them, which makes the generic model count as sizeless.
                                SystemOpeningUtilities.GetWidthAndHeight(opening as FamilyInstance, ref width, ref height);

                                // A generic model is dropped when either dimension is 0 within
                                // IsDoublesEqual's tolerance.
                                if (width.IsDoublesEqual(0) || height.IsDoublesEqual(0))
                                {
                                    continue;
                                }
                            }

                            // Only elements in these door, window, opening and generic model
                            // categories are returned; other hosted elements are ignored.
                            if ((openingCatBuiltInType == BuiltInCategory.OST_GenericModel)
                                || (openingCatBuiltInType == BuiltInCategory.OST_Doors)
                                || (openingCatBuiltInType == BuiltInCategory.OST_Windows)
                                || (openingCatBuiltInType == BuiltInCategory.OST_SWallRectOpening)
                                || (openingCatBuiltInType == BuiltInCategory.OST_ArcWallRectOpening)
                                || (openingCatBuiltInType == BuiltInCategory.OST_ShaftOpening)
                                || (openingCatBuiltInType == BuiltInCategory.OST_RoofOpening)
                                || (openingCatBuiltInType == BuiltInCategory.OST_FloorOpening)
                                || (openingCatBuiltInType == BuiltInCategory.OST_CeilingOpening)
                                )
                            {
                                resultList.Add(opening);
                            }
                        }
                    }
                }
            }

            return resultList;
        }
        #endregion

        /// <summary>
        /// A Part is replaced by its parent element, giving null if that parent is not a
        /// HostObject; any other element is simply cast, so non-host elements also give null.
        /// </summary>
        public static HostObject GetParentHostObject(this Element frameHost)
        {
            if (frameHost is Part)
            {
                return (frameHost as Part).GetPartParent() as HostObject;
            }
            return frameHost as HostObject;
        }

        /// <summary>
        /// Only floors and roofs are checked for slab shape edits; any other host, or null, gives
        /// false.
        /// </summary>
        public static bool IsSlabShapeEditedAndFrameHorizontally(HostObject host)
        {
            if (host is Floor)
            {
                return (host as Floor).IsFloorSlabShapeEdited();
            }
            return (host is RoofBase && (host as RoofBase).IsRoofSlabShapeEdited());
        }

    }
}
