/*
 * Builds one CompoundStructureLayerInfo per compound-structure layer of a wall, floor or ceiling,
 * roof or bare host type, giving each a center curve offset from the host's location curve or
 * origin so the layer bands lie side by side across the host's thickness. The HostObject and
 * Element entry points dispatch on the runtime type to the specific overloads, and the core-layer
 * queries filter that list by IsInCoreBoundary and then by the Structure function. Three static
 * flags are process-wide state: IsFramingTool makes AddAdditionalLayer wrap wall layer lists with
 * two virtual Finish2 layers, and the other two drive the IsAdditionalVirtual…Needed predicates.
 * BindLayersWithParts matches Revit Parts to those layers by geometry. Most methods catch every
 * exception and return an empty list, null or false.
 */
using Autodesk.Revit.DB;
using LanmeNo.CompoundStructureExtensions.Classes;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.GeometryUtils;
using LanmeNo.Geometry;
using LanmeNo.Utilities.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.CompoundStructureExtensions.Utilities {
    public static class HostObjectProfileUtilities {
        /// <summary>
        /// Shared static switch, read only by IsAdditionalVirtualExternalLayerNeeded, which it
        /// makes true for exterior wall types.
        /// </summary>
        public static bool AddVirtualExternalLayerToExternalWalls;
        /// <summary>
        /// Shared static switch that, for interior wall types, makes both the external and internal
        /// virtual-layer predicates true.
        /// </summary>
        public static bool AddBothVirtualLayersForInternalWalls;

        /// <summary>
        /// When true, AddAdditionalLayer adds the two virtual layers to lists built by
        /// GetAllLayers(Wall) and GetAllLayers(HostObjAttributes) for wall types; it does not
        /// consult the two flags above.
        /// </summary>
        public static bool IsFramingTool;

        //***************************- CORE LAYER -********************************

        public static CompoundStructureLayerInfo GetCoreLayer(this HostObject host, bool takeFirstIfMany = false, bool takeAnyIfNoneFound = false) {
            // Picks one core layer in this order: the only Structure layer in the core; else the
            // first Structure layer flagged IsStructuralMaterialIndexInCoreBoundary; else the
            // first Structure layer if takeFirstIfMany; else the first core layer of any function
            // if takeAnyIfNoneFound; else null. Example: two Structure core layers, neither
            // flagged, takeFirstIfMany false and takeAnyIfNoneFound true, returns the first core
            // layer, whatever its function.
            try {
                List<CompoundStructureLayerInfo> coreLayers = GetCoreLayers(host);
                if (coreLayers != null && coreLayers.Count > 0) {
                    // Layers whose function is not Structure, such as finish or substrate layers
                    // inside the core boundary, are ignored by the first three choices.
                    List<CompoundStructureLayerInfo> listOfFunctionStructureTypes = coreLayers.FindAll(x => x.Layer.Function == MaterialFunctionAssignment.Structure);
                    if (listOfFunctionStructureTypes.Count == 1) {
                        return listOfFunctionStructureTypes[0];
                    } else if (listOfFunctionStructureTypes.Any(l => l.IsStructuralMaterialIndexInCoreBoundary)) {
                        // Several Structure layers can exist here; the flag breaks the tie, taking
                        // the first flagged one.
                        return listOfFunctionStructureTypes.FirstOrDefault(l => l.IsStructuralMaterialIndexInCoreBoundary);
                    } else if (takeFirstIfMany && listOfFunctionStructureTypes.Count > 0) {
                        return listOfFunctionStructureTypes[0];
                    } else if (takeAnyIfNoneFound)
                        return coreLayers.FirstOrDefault();
                }
            } catch { }
            // Reached when the host has no core layers, no choice matched, or an exception was
            // swallowed.
            return null;
        }

        /// <summary>
        /// Only walls and CeilingAndFloor hosts are dispatched; roofs and other hosts get an empty
        /// list rather than null.
        /// </summary>
        public static List<CompoundStructureLayerInfo> GetCoreLayers(HostObject host) {
            List<CompoundStructureLayerInfo> layerInfos = new List<CompoundStructureLayerInfo>();
            try {
                // The cast gives the argument a static type of Wall, so overload resolution picks
                // the Wall overload instead of recursing into this one.
                if (host is Wall) return GetCoreLayers(host as Wall);
                else if (host is CeilingAndFloor) return GetCoreLayers(host as CeilingAndFloor);
            } catch { }
            return layerInfos;
        }

        /// <summary>
        /// Keeps the order of GetAllLayers(Wall) and returns only the entries whose
        /// IsInCoreBoundary is true; an empty list means no layers or a swallowed exception.
        /// </summary>
        public static List<CompoundStructureLayerInfo> GetCoreLayers(Wall wall) {
            List<CompoundStructureLayerInfo> layerInfos = new List<CompoundStructureLayerInfo>();
            try {
                List<CompoundStructureLayerInfo> allLayers = GetAllLayers(wall);

                if (allLayers != null && allLayers.Count > 0) {
                    foreach (CompoundStructureLayerInfo l in allLayers)
                        if (l.IsInCoreBoundary)
                            layerInfos.Add(l);
                }

            } catch { }

            return layerInfos;
        }

        /// <summary>
        /// Same filtering as the Wall overload, over the layers built by
        /// GetAllLayers(CeilingAndFloor).
        /// </summary>
        public static List<CompoundStructureLayerInfo> GetCoreLayers(CeilingAndFloor floor) {
            List<CompoundStructureLayerInfo> layerInfos = new List<CompoundStructureLayerInfo>();
            try {
                List<CompoundStructureLayerInfo> allLayers = GetAllLayers(floor);
                if (allLayers != null && allLayers.Count > 0) {
                    foreach (CompoundStructureLayerInfo l in allLayers)
                        if (l.IsInCoreBoundary)
                            layerInfos.Add(l);
                }
            } catch { }
            return layerInfos;
        }

        /// <summary>
        /// Accepts any Element; anything that is not a HostObject yields an empty list.
        /// </summary>
        public static List<CompoundStructureLayerInfo> GetAllLayersOfElement(Element host) {
            List<CompoundStructureLayerInfo> layerInfos = new List<CompoundStructureLayerInfo>();
            try {
                if (host is HostObject)
                    return GetAllLayers(host as HostObject);
            } catch { }

            return layerInfos;
        }

        /// <summary>
        /// Dispatcher for walls, floors/ceilings and roofs; the casts select the typed overloads at
        /// compile time, and any other host type returns the empty list.
        /// </summary>
        public static List<CompoundStructureLayerInfo> GetAllLayers(this HostObject host) {
            List<CompoundStructureLayerInfo> ret = new List<CompoundStructureLayerInfo>();

            try {
                if (host is Wall)
                    return GetAllLayers(host as Wall);
                else if (host is CeilingAndFloor)
                    return GetAllLayers(host as CeilingAndFloor);
                else if (host is RoofBase)
                    return GetAllLayers(host as RoofBase);
            } catch { }

            return ret;
        }

        /// <summary>
        /// Walks the layers in the order GetLayers returns them, which Revit gives from the
        /// exterior face inward, and tracks in width how far the current layer starts from that
        /// face. Curtain walls bypass this and return the dummy layer set instead.
        /// </summary>
        public static List<CompoundStructureLayerInfo> GetAllLayers(this Wall wall) {
            List<CompoundStructureLayerInfo> ret = new List<CompoundStructureLayerInfo>();

            try {

                if (HostObjectUtilities.IsCurtainWall(wall))
                    return CompoundStructureLayerInfo.GetDummyCurtainWallCompoundStructureLayerInfo(wall.WallType, wall);

                CompoundStructure cs = wall.WallType.GetCompoundStructure();

                if (cs != null) {
                    // isVerticallyCompound stays true for layers before the first core layer,
                    // keeps its previous value on core layers, and becomes false for every
                    // non-core layer after the core, since skipping never resets.
                    bool skipping = false,
                    isVerticallyCompound = true;

                    IList<CompoundStructureLayer> csLayers = cs.GetLayers();
                    double width = 0;

                    if (csLayers != null) {
                        // Compared with each layer's LayerId when building the info, so the final
                        // constructor flag is true only for the layer whose id equals this value.
                        int structuralMaterialLayerIndex = cs.StructuralMaterialIndex;

                        int layerIndex = 0;

                        XYZ bottomToTopVector = wall.GetHostObjectBottomToTopVector();
                        Curve cuFc = wall.GetLocationCurveCurve();
                        // Holds true only for layers that share vertical regions with the layer
                        // before them; other layers have no entry.
                        Dictionary<int, bool> layerIdIsVerticalyCompoundToPrevious = LayerIdIsVerticalyCompoundToPrevious(cs, csLayers);
                        foreach (CompoundStructureLayer l in csLayers) {
                            bool isCoreLayer = false;

                            if (cs.IsCoreLayer(l.LayerId)) {
                                isCoreLayer = true;
                                skipping = true;
                            } else if (skipping) {
                                isVerticallyCompound = false;
                            } else {
                                isVerticallyCompound = true;
                            }

                            List<int> vl = cs.GetRegionsAssociatedToLayer(l.LayerId).ToList();

                            // A missing key counts as false, because the dictionary only ever
                            // stores true.
                            bool isVerticallyCompoundToPreviousLayer = layerIdIsVerticalyCompoundToPrevious.ContainsKey(l.LayerId) && layerIdIsVerticalyCompoundToPrevious[l.LayerId];

                            double layerWidth = l.Width;
                            // Signed distance from the location line to the layer's center along
                            // Orientation, measured from the exterior face at +Width/2. Example:
                            // wall 0.8 with layers 0.1, 0.5, 0.2 gives centers at 0.35, 0.05 and
                            // -0.3, i.e. bands 0.4..0.3, 0.3..-0.2, -0.2..-0.4.
                            double offSetBase = -0.5 * layerWidth - width + wall.Width / 2;

                            // For a layer stacked vertically on the previous one, width already
                            // includes the previous band and is not advanced for this one, so the
                            // center is pulled back by one layer width. With two 0.1 layers both
                            // centers land on 0.35.
                            if (isVerticallyCompoundToPreviousLayer)
                                offSetBase = -0.5 * layerWidth - (width - layerWidth) + wall.Width / 2;

                            // wall.Orientation points to the wall's exterior side, so positive
                            // offsets move toward the exterior face.
                            XYZ OrientationWithOffSetBase = wall.Orientation * (offSetBase);
                            Curve curve;
                            if (cuFc is Line) {
                                // A straight location curve is shifted by translating both
                                // endpoints, keeping the same length.
                                curve = LineUtils.NewLineBound(CurveUtils.GetEndPoint(cuFc, 0) + OrientationWithOffSetBase,
                                        CurveUtils.GetEndPoint(cuFc, 1) + OrientationWithOffSetBase);

                            } else {
                                // For arcs, CreateOffset's side depends on the arc's direction, so
                                // when the midpoint tangent crossed with bottomToTopVector does
                                // not point to the host-normal side, the sign is flipped to place
                                // the band on the same side as in the straight case.
                                if (!CurveUtils.GetArcTangetVectorAtPoint(cuFc as Arc, CurveUtils.GetMiddlePointOfCurve(cuFc)).CrossProduct(bottomToTopVector)
                                    .IsVectorPointingToSide(wall.GetHostObjectNormal(), 0))
                                    offSetBase = -offSetBase;

                                curve = cuFc.CreateOffset(offSetBase, bottomToTopVector);
                            }

                            // Passes the full wall width and the accumulated start distance of
                            // this layer; the last argument marks the layer matching
                            // StructuralMaterialIndex.
                            ret.Add(new CompoundStructureLayerInfo(l, curve, wall.Width, width, isCoreLayer, isVerticallyCompound, (structuralMaterialLayerIndex == l.LayerId)));

                            // LayerIndex counts from 0 in list order; AddAdditionalLayer may shift
                            // these later.
                            ret.Last().LayerIndex = layerIndex++;

                            // Vertically compound layers share the previous band, so they do not
                            // advance the accumulated width.
                            if (!isVerticallyCompoundToPreviousLayer)
                                width += layerWidth;
                        }

                        // Runs after all real layers exist because it renumbers their LayerIndex;
                        // it does nothing unless IsFramingTool is set.
                        AddAdditionalLayer(ref ret, wall.WallType, wall, cuFc, bottomToTopVector);
                    }
                }
            } catch { }

            return ret;
        }

        /// <summary>
        /// Virtually added more layers (external and internal) to wall in case of framing wall.
        /// Added in new Index 0 of the Wall Layers List and last index + 1 in allLayers.
        /// </summary>
        /// <param name="allLayers"></param>
        /// <param name="hostType"></param>
        /// <param name="wall"></param>
        /// <param name="wallLc"></param>
        /// <param name="bottomToTop"></param>
        private static void AddAdditionalLayer(ref List<CompoundStructureLayerInfo> allLayers, HostObjAttributes hostType, Wall wall, Curve wallLc, XYZ bottomToTop) {
            // Both callers pass a WallType for walls, so in practice this depends on IsFramingTool
            // and on the host being a wall type.
            if (IsFramingTool && hostType is WallType) {
                double width = (hostType as WallType).Width;
                double width2 = width;
                // Placeholder layers sized to the full type width; they are rebuilt below when a
                // wall instance supplies a width.
                CompoundStructureLayer newCsLayer = new CompoundStructureLayer(width, MaterialFunctionAssignment.Finish2, CompoundStructureLayerInfo.DummyExternalLayersMaterialIds[0].Create());
                CompoundStructureLayer newCsLayer2 = new CompoundStructureLayer(width, MaterialFunctionAssignment.Finish2, CompoundStructureLayerInfo.DummyExternalLayersMaterialIds[1].Create());
                Curve line = null;
                Curve line2 = null;

                // wall is null when called from the type-only overload, so the virtual layers keep
                // the type width and null curves.
                if (wall != null) {
                    width = wall.Width;
                    width2 = wall.Width;
                    // The optional callback can replace each virtual layer's width; without it
                    // both use the wall's width.
                    if (CompoundStructureLayerInfo.GetLayerWidthForCurtainWallCallback != null) {
                        width = CompoundStructureLayerInfo.GetLayerWidthForCurtainWallCallback(wall, new CompoundStructureLayerInfo(newCsLayer, null, width, 0, false, true, false));
                        width2 = CompoundStructureLayerInfo.GetLayerWidthForCurtainWallCallback(wall, new CompoundStructureLayerInfo(newCsLayer2, null, width2, 0, false, false, false));
                    }

                    // Rebuilt because the layer width is given only to the constructor here, so
                    // the final widths are applied by creating new layers.
                    newCsLayer = new CompoundStructureLayer(width, MaterialFunctionAssignment.Finish2, CompoundStructureLayerInfo.DummyExternalLayersMaterialIds[0].Create());
                    newCsLayer2 = new CompoundStructureLayer(width2, MaterialFunctionAssignment.Finish2, CompoundStructureLayerInfo.DummyExternalLayersMaterialIds[1].Create());

                    if (wallLc is Line) {
                        // The first virtual layer sits just outside the exterior face and the
                        // second just outside the interior face. Example: wall width 0.8 and
                        // virtual width 0.2 put centers at +0.5 and -0.5, spanning 0.4..0.6 and
                        // -0.4..-0.6.
                        XYZ orientation = wall.Orientation * (wall.Width / 2 + width / 2);
                        XYZ orient = wall.Orientation.Negate() * (wall.Width / 2 + width2 / 2);

                        line = LineUtils.NewLineBound(CurveUtils.GetEndPoint(wallLc, 0) + orientation, CurveUtils.GetEndPoint(wallLc, 1) + orientation);
                        line2 = LineUtils.NewLineBound(CurveUtils.GetEndPoint(wallLc, 0) + orient, CurveUtils.GetEndPoint(wallLc, 1) + orient);
                    } else {
                        double offSetBase = wall.Width / 2 + width / 2;
                        double offSetBase2 = wall.Width / 2 + width2 / 2;

                        // Exactly one of the two offsets is negated, so the two arc bands always
                        // end up on opposite sides of the wall.
                        if (!CurveUtils.GetArcTangetVectorAtPoint(wallLc as Arc, CurveUtils.GetMiddlePointOfCurve(wallLc)).CrossProduct(bottomToTop)
                            .IsVectorPointingToSide(wall.GetHostObjectNormal(), 0))
                            offSetBase = -offSetBase;
                        else
                            offSetBase2 = -offSetBase2;

                        line = wallLc.CreateOffset(offSetBase, bottomToTop);
                        line2 = wallLc.CreateOffset(offSetBase2, bottomToTop);
                    }
                }

                // The exterior virtual layer is marked vertically compound and the interior one is
                // not, matching the flag used for real layers before and after the core.
                CompoundStructureLayerInfo newLayer = new CompoundStructureLayerInfo(newCsLayer, line, width, 0, false, true, false);
                newLayer.LayerIndex = 0;
                CompoundStructureLayerInfo newLayer2 = new CompoundStructureLayerInfo(newCsLayer2, line2, width2, 0, false, false, false);
                // Renumbering order matters: with 3 real layers indexed 0..2, newLayer2 gets 3,
                // the loop shifts everything to 1..4, and inserting newLayer afterwards at 0 gives
                // contiguous indexes 0..4 that match list positions.
                newLayer2.LayerIndex = allLayers.Count;
                allLayers.Add(newLayer2);
                allLayers.ForEach(x => { x.LayerIndex = x.LayerIndex + 1; });

                allLayers.Insert(0, newLayer);

            }
        }

        /// <summary>
        /// True when either the external or the internal virtual layer would be wanted for this
        /// type.
        /// </summary>
        public static bool IsAdditionalVirtualLayersNeeded(this HostObjAttributes hostType) {
            return IsAdditionalVirtualExternalLayerNeeded(hostType) || IsAdditionalVirtualInternalLayerNeeded(hostType);
        }

        /// <summary>
        /// Exterior wall types need it only with AddVirtualExternalLayerToExternalWalls; interior
        /// wall types need it only with AddBothVirtualLayersForInternalWalls.
        /// </summary>
        public static bool IsAdditionalVirtualExternalLayerNeeded(this HostObjAttributes hostType) {
            return (hostType.IsExteriorWallType() && AddVirtualExternalLayerToExternalWalls) ||
                (hostType.IsInteriorWallType() && AddBothVirtualLayersForInternalWalls);
        }

        /// <summary>
        /// Only interior wall types with AddBothVirtualLayersForInternalWalls qualify; exterior
        /// types never need the internal layer.
        /// </summary>
        public static bool IsAdditionalVirtualInternalLayerNeeded(this HostObjAttributes hostType) {
            return (hostType.IsInteriorWallType() && AddBothVirtualLayersForInternalWalls);
        }

        /// <summary>
        /// Checks a layer in a CompundStructure is vertically compounded to its previous layer
        /// </summary>
        /// <param name="cs">CompoundStructure</param>
        /// <param name="csLayers">List of Compound Structure Layer</param>
        /// <returns>Dictionary(LayerId, IsVerticallyCompoundToPrevious)</returns>
        private static Dictionary<int, bool> LayerIdIsVerticalyCompoundToPrevious(CompoundStructure cs, IList<CompoundStructureLayer> csLayers) {
            // Groups regions that sit on either side of a vertical segment, marks each layer that
            // owns a region in any group, and records a layer as true only if the layer before it
            // is also marked. Example: layers A, B, C where A and B own such regions and C does
            // not gives {B: true}; A has no previous layer.
            Dictionary<int, bool> retVal = new Dictionary<int, bool>();

            try {
                List<List<int>> vrgroups = new List<List<int>>();

                List<int> vSegs = cs.GetSegmentIds().ToList();
                // Only vertical grid segments split a layer into side-by-side regions, so
                // horizontal ones are removed.
                vSegs.RemoveAll(x => cs.GetSegmentOrientation(x) != RectangularGridSegmentOrientation.Vertical);

                foreach (var vSeg in vSegs) {
                    List<int> vr = cs.GetAdjacentRegions(vSeg).ToList();
                    // A segment touching a single region separates nothing and is not grouped.
                    if (vr.Count > 1)
                        vrgroups.Add(vr);
                }

                vrgroups = vrgroups.Distinct().ToList();

                Dictionary<int, bool> check = new Dictionary<int, bool>();

                CompoundStructureLayer prevCsl = null;

                foreach (CompoundStructureLayer csl in csLayers) {
                    foreach (var verticalRegionId in cs.GetRegionsAssociatedToLayer(csl.LayerId).ToList()) {
                        if (vrgroups.Any(x => x.Contains(verticalRegionId))) {
                            // At most one Add per layer, because the loop breaks after the first
                            // matching region.
                            check.Add(csl.LayerId, true);
                            if (prevCsl == null || !check[prevCsl.LayerId])
                                break;

                            retVal.Add(csl.LayerId, true);
                            break;
                        }
                    }
                    // Every layer gets a check entry, so the lookup of the previous layer above
                    // always finds a key.
                    if (!check.ContainsKey(csl.LayerId))
                        check.Add(csl.LayerId, false);

                    prevCsl = csl;
                }



            } catch { }

            return retVal;
        }

        /// <summary>
        /// Validates if Element contains one Core-structure layer and the layer material is structural etc.
        /// </summary>
        /// <param name="wall"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        public static bool ValidateCoreLayers(Wall wall, out string message) {
            // Returns true only when the wall has exactly one Structure layer inside its core
            // boundary; otherwise message says why. An exception returns false with an empty
            // message.
            message = "";
            try {
                List<CompoundStructureLayerInfo> coreLayerInfos = GetCoreLayers(wall);
                if (coreLayerInfos != null && coreLayerInfos.Count > 0) {
                    List<CompoundStructureLayerInfo> csLayer = coreLayerInfos.FindAll(x => x.Layer.Function == MaterialFunctionAssignment.Structure);
                    if (csLayer != null && csLayer.Count > 0) {
                        if (csLayer.Count == 1)
                            return true;
                        else
                            message = "Found more than 1  structure layer in core boundary of wall.";
                    } else {

                        message = "No structure layer found in core boundary of wall.";
                    }
                } else {
                    message = "Wall has no core layers.";
                }
            } catch { }
            return false;
        }


        /// <summary>
        /// Returns one tuple per layer, in layer order, with the parts judged to lie in that layer;
        /// a part can appear under several layers or under none. If any layer has an arc center
        /// curve, every layer uses the cylindrical-face test; otherwise a centroid-distance test is
        /// used, with an edge-plane fallback.
        /// </summary>
        public static List<Tuple<CompoundStructureLayerInfo, List<Part>>> BindLayersWithParts(
            List<CompoundStructureLayerInfo> allLayers, List<Part> parts, XYZ frameHostBottomToTopDirection) {

            List<Tuple<CompoundStructureLayerInfo, List<Part>>> layerPartBind = new List<Tuple<CompoundStructureLayerInfo, List<Part>>>();

            try {

                if (allLayers != null && allLayers.Any(x => x?.CenterCurve is Arc) == true) {
                    foreach (var layer in allLayers) {
                        Tuple<CompoundStructureLayerInfo, List<Part>> lpBind = new Tuple<CompoundStructureLayerInfo, List<Part>>(layer, new List<Part>());
                        // A part is bound when any of its edges intersects the layer's cylindrical
                        // face; the inner break stops at the first such edge.
                        CylindricalFace cFace = HostObjectUtilities.GetCylindricalFaceOnArc(layer.CenterCurve as Arc);
                        if (cFace != null) {
                            foreach (Part part in parts) {
                                foreach (var edge in part.GetEdgesAsCurves()) {
                                    var points = IntersectionUtils.GetIntersections(edge, cFace);
                                    if (points != null && points.Any()) {
                                        lpBind.Item2.Add(part);
                                        break;
                                    }
                                }
                            }
                        }
                        layerPartBind.Add(lpBind);
                    }
                } else {
                    List<Part> nonTransformableParts = new List<Part>();
                    List<Tuple<Part, XYZ>> transformableParts = new List<Tuple<Part, XYZ>>();
                    foreach (var part in parts) {
                        // Parts with no solid of positive volume end up in neither list, so only
                        // the fallback below can bind them.
                        List<Solid> solids = part.GetSolids(true).Where(x => x.Volume > 0).ToList();
                        if (solids.Count > 0) {
                            try {
                                // Centroid computation can throw for some solids; those parts go
                                // to the fallback list instead of aborting the loop.
                                transformableParts.Add(new Tuple<Part, XYZ>(part, solids[0].ComputeCentroid()));
                            } catch {
                                nonTransformableParts.Add(part);
                            }
                        }
                    }

                    foreach (var layer in allLayers) {
                        // Centroids are projected onto a plane built from the bottom-to-top
                        // direction and the layer's start point, so their height along the host
                        // does not affect the distance test.
                        Plane plane = PlaneUtils.NewPlane(frameHostBottomToTopDirection, CurveUtils.GetEndPoint(layer.CenterCurve, 0));
                        Tuple<CompoundStructureLayerInfo, List<Part>> lpBind = new Tuple<CompoundStructureLayerInfo, List<Part>>(layer, new List<Part>());
                        foreach (Tuple<Part, XYZ> ppBind in transformableParts) {
                            XYZ projPoint = ProjectionUtils.PointProjectionOnPlane(plane, ppBind.Item2);
                            // Bound when the projected centroid lies within half the layer width
                            // of the unbounded center line. Example: for a 0.2 layer a centroid
                            // 0.08 away is bound and one 0.12 away is not.
                            if (projPoint != null && ProjectionUtils.GetPointProjected(LineUtils.MakeLineUnbound(layer.CenterCurve as Line), projPoint).DistanceTo(projPoint) < (layer.Layer.Width / 2)) {
                                lpBind.Item2.Add(ppBind.Item1);
                            }
                        }

                        // The fallback runs only when some centroid failed and this layer found
                        // nothing. It then tests every part, not just the failed ones, against a
                        // plane through the center curve.
                        if (nonTransformableParts.Any() && !lpBind.Item2.Any()) {
                            XYZ direction = layer.CenterCurve.GetVectorOfCurve().CrossProduct(frameHostBottomToTopDirection);

                            Plane planeCurve = PlaneUtils.GetCurvePlane(layer.CenterCurve, direction);

                            if (planeCurve != null) {
                                foreach (Part part in parts) {
                                    foreach (var edge in part.GetEdgesAsCurves()) {
                                        var xyz = IntersectionUtils.CurvePlaneIntersection(edge, planeCurve);
                                        if (xyz != null) {
                                            lpBind.Item2.Add(part);
                                            break;
                                        }
                                    }

                                }
                            }
                        }
                        layerPartBind.Add(lpBind);
                    }



                }
            } catch { }
            return layerPartBind;
        }

        /// <summary>
        /// Builds a 20-unit reference line through the floor origin along the framing direction,
        /// then offsets one copy per layer along the normal. Unlike walls, there is no
        /// vertical-compound correction and no virtual layers, and width always advances.
        /// </summary>
        public static List<CompoundStructureLayerInfo> GetAllLayers(this CeilingAndFloor floor) {
            List<CompoundStructureLayerInfo> ret = new List<CompoundStructureLayerInfo>();
            try {
                HostObjAttributes floorType = floor.GetHostObjectType();
                CompoundStructure cs = floorType.GetCompoundStructure();
                if (cs != null) {
                    bool skipping = false;
                    bool isVerticallyCompound = true;
                    // Reset at the start of each layer so only core layers are flagged.
                    bool isCoreLayer = false;
                    IList<CompoundStructureLayer> csLayers = cs.GetLayers();
                    double width = 0;
                    if (csLayers != null) {
                        int structuralMaterialLayerIndex = cs.StructuralMaterialIndex;

                        XYZ origin = floor.GetHostObjectOrigin();
                        XYZ normal = floor.GetHostObjectNormal();
                        double thickness = floorType.GetThicknessFromLayers();
                        XYZ direction = floor.GetHostObjectStartToEndDirectionFraming();

                        // Moves the base point half a thickness against the normal, so layer 0
                        // starts at the origin and later layers stack against the normal. Example:
                        // thickness 0.3 with layers 0.1 and 0.2 gives bands 0..-0.1 and -0.1..-0.3
                        // from the origin.
                        origin = origin + (normal.Negate() * (thickness / 2));

                        Curve line = LineUtils.NewLineBound(origin + (direction * -10), origin + (direction * 10));
                        int layerIndex = 0;

                        foreach (CompoundStructureLayer l in csLayers) {
                            isCoreLayer = false;
                            if (cs.IsCoreLayer(l.LayerId)) {
                                isCoreLayer = true;
                                skipping = true;
                            } else if (skipping) {
                                isVerticallyCompound = false;
                            } else {
                                isVerticallyCompound = true;
                            }
                            double layerWidth = l.Width;
                            // Same start-distance formula as for walls, using the type's thickness
                            // in place of the wall width.
                            double offSetBase = -0.5 * layerWidth - width + thickness / 2;
                            XYZ normalWithOffSetBase = normal * (offSetBase);
                            Curve curve = LineUtils.NewLineBound(CurveUtils.GetEndPoint(line, 0) + normalWithOffSetBase,
                            CurveUtils.GetEndPoint(line, 1) + normalWithOffSetBase);
                            ret.Add(new CompoundStructureLayerInfo(l, curve, thickness, width, isCoreLayer, isVerticallyCompound, (structuralMaterialLayerIndex == l.LayerId)));
                            ret.Last().LayerIndex = layerIndex++;
                            width += layerWidth;
                        }
                    }
                }
            } catch { }
            return ret;
        }
        /// <summary>
        /// Identical to the CeilingAndFloor overload, applied to the roof's type, origin, normal
        /// and framing direction.
        /// </summary>
        public static List<CompoundStructureLayerInfo> GetAllLayers(this RoofBase roofBase) {
            List<CompoundStructureLayerInfo> ret = new List<CompoundStructureLayerInfo>();
            try {
                HostObjAttributes floorType = roofBase.GetHostObjectType();
                CompoundStructure cs = floorType.GetCompoundStructure();
                if (cs != null) {
                    bool skipping = false;
                    bool isVerticallyCompound = true;
                    bool isCoreLayer = false;
                    IList<CompoundStructureLayer> csLayers = cs.GetLayers();
                    double width = 0;
                    if (csLayers != null) {
                        int structuralMaterialLayerIndex = cs.StructuralMaterialIndex;

                        XYZ origin = roofBase.GetHostObjectOrigin();
                        XYZ normal = roofBase.GetHostObjectNormal();
                        double thickness = floorType.GetThicknessFromLayers();
                        XYZ direction = roofBase.GetHostObjectStartToEndDirectionFraming();

                        origin = origin + (normal.Negate() * (thickness / 2));

                        Curve line = LineUtils.NewLineBound(origin + (direction * -10), origin + (direction * 10));
                        int layerIndex = 0;

                        foreach (CompoundStructureLayer l in csLayers) {
                            isCoreLayer = false;
                            if (cs.IsCoreLayer(l.LayerId)) {
                                isCoreLayer = true;
                                skipping = true;
                            } else if (skipping) {
                                isVerticallyCompound = false;
                            } else {
                                isVerticallyCompound = true;
                            }
                            double layerWidth = l.Width;
                            double offSetBase = -0.5 * layerWidth - width + thickness / 2;
                            XYZ normalWithOffSetBase = normal * (offSetBase);
                            Curve curve = LineUtils.NewLineBound(CurveUtils.GetEndPoint(line, 0) + normalWithOffSetBase,
                            CurveUtils.GetEndPoint(line, 1) + normalWithOffSetBase);
                            ret.Add(new CompoundStructureLayerInfo(l, curve, thickness, width, isCoreLayer, isVerticallyCompound, (structuralMaterialLayerIndex == l.LayerId)));
                            ret.Last().LayerIndex = layerIndex++;
                            width += layerWidth;
                        }
                    }
                }
            } catch { }
            return ret;
        }
        /// <summary>
        /// Type-only variant with no instance geometry: every center curve is null and the host
        /// width passed is 0, while the accumulated width is still tracked. Virtual framing layers,
        /// if enabled, get the full type width and null curves.
        /// </summary>
        public static List<CompoundStructureLayerInfo> GetAllLayers(this HostObjAttributes hostType) {
            List<CompoundStructureLayerInfo> ret = new List<CompoundStructureLayerInfo>();
            try {
                if (HostObjectUtilities.IsCurtainWall(hostType))
                    return CompoundStructureLayerInfo.GetDummyCurtainWallCompoundStructureLayerInfo(hostType as WallType, null);

                CompoundStructure cs = hostType.GetCompoundStructure();
                if (cs != null) {
                    bool skipping = false;
                    bool isVerticallyCompound = true;
                    bool isCoreLayer = false;
                    IList<CompoundStructureLayer> csLayers = cs.GetLayers();
                    if (csLayers != null) {
                        int structuralMaterialLayerIndex = cs.StructuralMaterialIndex;
                        int layerIndex = 0;
                        double width = 0;
                        foreach (CompoundStructureLayer l in csLayers) {
                            isCoreLayer = false;
                            if (cs.IsCoreLayer(l.LayerId)) {
                                isCoreLayer = true;
                                skipping = true;
                            } else if (skipping) {
                                isVerticallyCompound = false;
                            } else {
                                isVerticallyCompound = true;
                            }
                            ret.Add(new CompoundStructureLayerInfo(l, null, 0, width, isCoreLayer, isVerticallyCompound, (structuralMaterialLayerIndex == l.LayerId)));
                            ret.Last().LayerIndex = layerIndex++;
                            width += l.Width;
                        }
                        // Called with a null wall, so the virtual layers keep the type's width and
                        // no curve.
                        AddAdditionalLayer(ref ret, hostType, null, null, null);
                    }
                }
            } catch { }
            return ret;
        }

        public static Curve GetCoreLayerCurve(this HostObject host) {
            // Uses the full overload with takeAnyIfNoneFound true and discards the width.
            return GetCoreLayerCurve(host, out _);
        }
        public static Curve GetCoreLayerCurve(this HostObject host, out double width) {
            width = 0.0;
            // Forwards with takeAnyIfNoneFound true, so any core layer can be returned when no
            // Structure layer decides.
            return GetCoreLayerCurve(host, out width, out bool _, true);
        }
        public static Curve GetCoreLayerCurve(this HostObject host, out double width, out bool isCoreStructure, bool takeAnyIfNoneFound = true) {
            isCoreStructure = false;
            width = 0.0;

            try {
                // takeFirstIfMany is fixed to false, so several unflagged Structure layers fall
                // through to the takeAnyIfNoneFound choice.
                CompoundStructureLayerInfo coreLayer = GetCoreLayer(host, false, takeAnyIfNoneFound);

                if (coreLayer != null) {
                    width = coreLayer.Layer.Width;
                    // Set whenever a layer was found, even if it was picked by the any-core-layer
                    // fallback rather than as a Structure layer.
                    isCoreStructure = true;
                    return coreLayer.CenterCurve;
                }
            } catch { }
            // With no layer or an exception, the result is null, width 0 and isCoreStructure
            // false.
            return null;
        }
    }
}
