/*
 * Provides Revit floor helpers for thickness, face choice, origin, normal and span direction,
 * rotation transforms, floor type listing, floor creation, resolving picked floors across host and
 * linked documents, and cantilever offsets on boundary lines. Geometry queries chain together:
 * GetFloorNormal and GetFloorSpanDirection both rely on GetFloorOrigin, which picks the top or
 * bottom face through GetFloorFace and IsFloorSlabShapeEdited. Three public static flags change
 * how GetFloorSpanDirection shapes its result, and they are process-wide mutable state read on
 * every call. Many methods swallow exceptions and return an empty, zero, identity or null fallback
 * instead of throwing.
 */
using LanmeNo.ElementUtils.StorageClasses;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Comparers;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System;
using System.Collections.Generic;
using System.Linq;
using static LanmeNo.ElementUtils.GeometryUtils.ElementGeometryBoundaryUtils;
using static LanmeNo.Utilities.Extensions.ElementIdExtensions;

namespace LanmeNo.ElementUtils
{
    public static class FloorUtils
    {
        /// <summary>
        /// When set, GetFloorSpanDirection replaces the angle-based direction with the location
        /// curve direction of the first hosted family instance whose family is named "Roof Span
        /// Direction".
        /// </summary>
        public static bool SearchForHostedLineBasedSpanDirectionElement = false;
        /// <summary>
        /// When set, GetFloorSpanDirection turns its result a quarter turn clockwise (−π/2) about
        /// the floor normal.
        /// </summary>
        public static bool RotateRoofSpanDirection90DegreeClockwise = false;
        /// <summary>
        /// When set, GetFloorSpanDirection passes its direction through GetPositiveVectorByXY
        /// before any rotation is applied.
        /// </summary>
        public static bool SpanDirectionGoesYThenX = false;

        /// <summary>
        /// Reads the thickness from the floor's type; the floor itself must not be null, since only
        /// a null type is tolerated by the overload.
        /// </summary>
        public static double GetFloorThickness(this Floor floor)
        {
            return GetFloorThickness(floor.FloorType);
        }

        /// <summary>
        /// Sums the widths of the type's compound structure layers, so layers of 0.1 and 0.25 give
        /// 0.35; a null type gives 0.
        /// </summary>
        public static double GetFloorThickness(FloorType floor)
        {
            var result = 0.0;
            if (floor != null)
            {
                foreach (var compoundStructureLayer in CompoundStructureLayerUtils.GetCompoundStructureLayers(floor))
                {
                    result += compoundStructureLayer.Width;
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the unit normal of the face that GetFloorOrigin chose, evaluated at that origin.
        /// For the bottom face the normal is negated, tiny components are then zeroed and the
        /// vector renormalized. Any exception, including one caused by a null origin, yields
        /// XYZ.Zero.
        /// </summary>
        public static XYZ GetFloorNormal(Floor floor)
        {
            try
            {
                var origin = GetFloorOrigin(floor, out var floorFace);
                var result = floor.GetNormalAtVerticalProjectionPoint(origin, floorFace);

                if (floorFace == FloorFace.Bottom)
                {
                    result = result.Negate();
                }

                return RoundOffMicroValues(result);
            }
            catch { }
            return XYZ.Zero;
        }

        /// <summary>
        /// Bottom is chosen when the caller asks for it or when IsFloorSlabShapeEdited is true; Top
        /// otherwise.
        /// </summary>
        public static FloorFace GetFloorFace(this Floor floor, bool useBottomFace = false)
        {
            if (IsFloorSlabShapeEdited(floor) || useBottomFace)
            {
                return FloorFace.Bottom;
            }
            return FloorFace.Top;
        }

        /// <summary>
        /// True only when a slab shape editor exists, is enabled, and
        /// HostObjectUtilities.Is_BottomFaceAllowedInVectorCalculations is set; an exception from
        /// the editor query counts as false. The editor is fetched twice, once for the null test
        /// and once for IsEnabled.
        /// </summary>
        public static bool IsFloorSlabShapeEdited(this Floor floor)
        {
            try
            {
                if (GetSlabShapeEditorExtension(floor) != null && GetSlabShapeEditorExtension(floor).IsEnabled && HostObjectUtilities.Is_BottomFaceAllowedInVectorCalculations)
                {
                    return true;
                }
            }
            catch { }

            return false;
        }
        public static SlabShapeEditor GetSlabShapeEditorExtension(this Floor floor)
        {
            return floor.GetSlabShapeEditor();
        }
        /// <summary>
        /// Overload that discards which face was chosen.
        /// </summary>
        public static XYZ GetFloorOrigin(Floor floor)
        {
            return GetFloorOrigin(floor, out _);
        }
        /// <summary>
        /// Finds a reference point on the floor by vertically projecting seed points onto the
        /// chosen face, trying more specific seeds in turn: the world origin, then the bounding box
        /// centre, then any point on the largest face of that side. If the last projection still
        /// fails on the top face, the whole search restarts on the bottom face; on the bottom face
        /// it ends with null. A bottom-face result is finally shifted through the slab thickness.
        /// </summary>
        public static XYZ GetFloorOrigin(Floor floor, out FloorFace floorFace, bool useBottomFace = false)
        {
            floorFace = GetFloorFace(floor, useBottomFace);

            var pointOfFloorWithZ0 = XYZ.Zero;
            // A zero-length projection is treated the same as no hit and moves on to the next
            // seed.
            var projectionPoint = floor.GetVerticalProjectionPoint(pointOfFloorWithZ0, floorFace);
            if (projectionPoint == null || projectionPoint.IsZeroLength())
            {
                var boundingBox = floor.get_BoundingBox(null); //Dont use doc active view because it can sometimes take a view from the linked model.
                // The box centre lies within the floor's extents, whereas the world origin may be
                // nowhere above the slab.
                pointOfFloorWithZ0 = (boundingBox.Min + boundingBox.Max) / 2;
                projectionPoint = floor.GetVerticalProjectionPoint(pointOfFloorWithZ0, floorFace);
                if (projectionPoint == null)
                {
                    pointOfFloorWithZ0 = GetAnyPointOnFloorFace(floor, floorFace);
                    if (pointOfFloorWithZ0 != null)
                    {
                        projectionPoint = floor.GetVerticalProjectionPoint(pointOfFloorWithZ0, floorFace);

                        if (projectionPoint == null)
                        {
                            // The recursive call forces the bottom face and also overwrites
                            // floorFace, so the caller sees Bottom; a bottom-face failure returns
                            // null instead of recursing again.
                            return floorFace == FloorFace.Bottom ? null : GetFloorOrigin(floor, out floorFace, true);
                        }
                    }
                }
            }

            // For the bottom face the point moves along the reversed bottom normal by the summed
            // layer widths, e.g. 0.3 units for a 0.3-thick type, so points found from either face
            // are offset consistently.
            if (floorFace == FloorFace.Bottom)
            {
                projectionPoint += floor.GetNormalAtVerticalProjectionPoint(projectionPoint, floorFace).Negate() * GetFloorThickness(floor);
            }

            return projectionPoint;
        }

        /// <summary>
        /// Returns some point on the largest-area face among the floor's top or bottom face
        /// references, or null when no faces are returned or anything throws.
        /// </summary>
        private static XYZ GetAnyPointOnFloorFace(Floor floor, FloorFace floorFace)
        {
            try
            {
                IList<Reference> topFaces = null;
                if (floorFace == FloorFace.Top)
                {
                    topFaces = HostObjectUtils.GetTopFaces(floor);
                }
                else
                {
                    topFaces = HostObjectUtils.GetBottomFaces(floor);
                }

                if (topFaces != null)
                {
                    // References that do not resolve to a Face become null entries here; reading
                    // Area on one throws and the catch turns that into a null result.
                    var faces = topFaces.Select(r => floor.GetGeometryObjectFromReference(r) as Face).ToList();

                    if (faces != null)
                    {
                        var faceToUse = faces.OrderByDescending(f => f.Area).FirstOrDefault();

                        if (faceToUse != null)
                        {
                            return faceToUse.GetAnyPointOnFace();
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
        /// Zeroes every component whose magnitude is below 1e-6, then renormalizes; e.g. (1e-9, 0,
        /// 2) becomes (0, 0, 2) and then (0, 0, 1).
        /// </summary>
        public static XYZ RoundOffMicroValues(XYZ p)
        {
            return new XYZ(RoundOffMicroDouble(p.X), RoundOffMicroDouble(p.Y), RoundOffMicroDouble(p.Z)).Normalize();
        }

        /// <summary>
        /// The 1e-6 threshold is absolute, not relative to the vector's length.
        /// </summary>
        private static double RoundOffMicroDouble(double x)
        {
            var result = x;

            if (Math.Abs(x) < 0.000001)
            {
                result = 0;
            }
            else
            {
                result = x;
            }

            return result;
        }

        /// <summary>
        /// Walks the floor's span direction symbol ids and fetches each element through
        /// CollectorUtils; nothing is returned and any exception is swallowed.
        /// </summary>
        public static void GetSpanSymbols(Floor floor)
        {
            try
            {
                if (floor != null)
                {
                    var symbollist = floor.GetSpanDirectionSymbolIds() as List<ElementId>;
                    foreach (var item in symbollist)
                    {
                        CollectorUtils.GetElement(floor.Document, item);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Starts from world X rotated about world Z by SpanDirectionAngle, so an angle of π/2
        /// gives (0, 1, 0). The adjustments then run in a fixed order: hosted element override,
        /// Y-then-X step, clockwise flag, "Inverse Frame Direction" parameter. A failure inside the
        /// adjustments keeps the direction reached so far; only a failure computing the base
        /// direction returns XYZ.Zero.
        /// </summary>
        public static XYZ GetFloorSpanDirection(Floor floor)
        {
            try
            {
                XYZ dir = Transform.CreateRotationAtPoint(XYZ.BasisZ, floor.SpanDirectionAngle, XYZ.Zero).OfVector(XYZ.BasisX).Normalize();

                try
                {
                    if (SearchForHostedLineBasedSpanDirectionElement)
                    {
                        var hostedRailing = HostUtils.GetHostedFamilyInstanceElementsSimple(floor).FirstOrDefault(x => x.Symbol.FamilyName == "Roof Span Direction");
                        var dirToUse = LocationUtils.GetVectorOfElementLocationCurve(hostedRailing);

                        if (dirToUse != null)
                        {
                            // Projection removes any component along the floor normal, so on a
                            // sloped slab the direction lies in the slab's surface.
                            dirToUse = ProjectionUtils.VectorProjectionOnPlane(dirToUse, GetFloorNormal(floor)); //nodig om ervoor te zorgen dat de richting klopt op het vlak

                            if (dirToUse != null)
                            {
                                // The hosted line's orientation is arbitrary, so it is flipped
                                // when IsVectorPointingToSide, with tolerance 0, says it does not
                                // point to the same side as the angle-based direction.
                                if (dirToUse.IsVectorPointingToSide(dir, 0) == false)
                                {
                                    dirToUse = dirToUse.Negate();
                                }
                                dir = dirToUse;
                            }
                        }
                    }

                    if (SpanDirectionGoesYThenX)
                    {
                        dir = dir.GetPositiveVectorByXY();
                    }

                    if (RotateRoofSpanDirection90DegreeClockwise)
                    {
                        // A negative quarter turn about the normal; with a normal of +Z, X becomes
                        // −Y.
                        dir = Transform.CreateRotation(GetFloorNormal(floor), -Math.PI / 2).OfVector(dir);
                    }
                    
                    // The parameter applies the same quarter turn again, so with both the flag and
                    // the parameter set the direction ends up turned a half turn.
                    if (floor.GetParameterValueAsBooleanNotNullable("Inverse Frame Direction"))
                    {
                        dir = Transform.CreateRotation(GetFloorNormal(floor), -Math.PI / 2).OfVector(dir);
                    }
                }
                catch { }

                return dir;
            }
            catch { }
            return XYZ.Zero;
        }

        /// <summary>
        /// Gives the in-plane direction across the span: the span direction is projected onto the
        /// floor plane and crossed with the normal. For a flat floor with normal +Z and span +X, X
        /// × Z = (0, −1, 0).
        /// </summary>
        public static XYZ GetFloorStartToEndDirection(Floor floor)
        {
            try
            {
                var floorNormal = GetFloorNormal(floor);
                return ProjectionUtils.VectorProjectionOnPlane(GetFloorSpanDirection(floor), floorNormal).CrossProduct(floorNormal).Normalize();
            }
            catch { }

            return XYZ.Zero;
        }

        /// <summary>
        /// Builds a rotation about the origin whose inverse brings leftToRight level and
        /// bottomToTop onto world Z. The first rotation turns about bottomToTop by the angle
        /// between leftToRight and its horizontal projection; the second turns about the levelled
        /// leftToRight by the angle between bottomToTop and world Z. Any exception gives Identity.
        /// </summary>
        public static Transform GetFloorTransformToWallPossiton(XYZ bottomToTop, XYZ leftToRight)
        {
            try
            {
                // Shared tolerance for IsVectorsEqual in both sign checks below.
                double tolerance = 0.008;
                var vectorWithZ0 = leftToRight.GetXYZWithZ(0);
                var temporarilyAngle = leftToRight.AngleTo(vectorWithZ0);
                Transform temporarilyTransform = Transform.CreateRotationAtPoint(bottomToTop, temporarilyAngle, XYZ.Zero);

                // AngleTo is unsigned, so the sign is unknown; when the positive rotation's
                // inverse does not level leftToRight, the negative one is used.
                if (temporarilyTransform.Inverse.OfVector(leftToRight).Normalize().IsVectorsEqual(vectorWithZ0, tolerance) == false)
                {
                    temporarilyTransform = Transform.CreateRotationAtPoint(bottomToTop, -temporarilyAngle, XYZ.Zero);
                }

                var newVectorBottomToTopRotatedToTravel = temporarilyTransform.Inverse.OfVector(bottomToTop).Normalize();
                // If bottomToTop is 30° off vertical this angle is π/6; its sign is settled by the
                // check below in the same way.
                var angleBottomToTopToWorldZ = bottomToTop.AngleTo(XYZ.BasisZ);

                Transform secondTransformForVerticalAllignment = Transform.CreateRotationAtPoint(temporarilyTransform.Inverse.OfVector(leftToRight).Normalize(), angleBottomToTopToWorldZ, XYZ.Zero);
                if (secondTransformForVerticalAllignment.Inverse.OfVector(newVectorBottomToTopRotatedToTravel).Normalize().IsVectorsEqual(XYZ.BasisZ, tolerance) == false)
                {
                    secondTransformForVerticalAllignment = Transform.CreateRotationAtPoint(temporarilyTransform.Inverse.OfVector(leftToRight).Normalize(), -angleBottomToTopToWorldZ, XYZ.Zero);
                }

                // The product applies the second rotation first, so its inverse undoes the first
                // rotation before the second, matching the order in which the checks above were
                // made.
                secondTransformForVerticalAllignment = temporarilyTransform * secondTransformForVerticalAllignment;
                return secondTransformForVerticalAllignment;
            }
            catch { }
            return Transform.Identity;
        }

        /// <summary>
        /// Maps each non-foundation floor type name to its type, keeping the first type seen for a
        /// duplicated name, then re-sorts keys with AlphanumComparatorIvariantCultureInfo. Returns
        /// null when the document has no floor types or on failure; when all types are foundation
        /// slabs an empty dictionary is returned.
        /// </summary>
        public static Dictionary<string, FloorType> GetFloorTypesDictionary(Document doc)
        {
            Dictionary<string, FloorType> result = null;

            try
            {
                var elements = FloorTypes(doc);
                if (elements != null && elements.Count > 0)
                {
                    result = new Dictionary<string, FloorType>();
                    foreach (FloorType item in elements)
                    {
                        if (item.IsFoundationSlab == false)
                        {
                            if (!result.ContainsKey(item.Name))
                            {
                                result.Add(item.Name, item);
                            }
                        }
                    }

                    if (result != null && result.Count > 0)
                    {
                        try
                        {
                            IComparer<string> comparer = new AlphanumComparatorIvariantCultureInfo<string>();
                            // ToDictionary rebuilds the dictionary in sorted key order;
                            // CreateDummyFloor takes the first entry of this result.
                            result = result.OrderBy(x => x.Key, comparer).ToDictionary(x => x.Key, y => y.Value);
                        }
                        catch { result = GetFloorTypesDictionary(doc); }

                    }
                }
            }
            catch { }

            return result;
        }

        /// <summary>
        /// Returns every floor type element in the document, or an empty list if collection throws,
        /// so callers never receive null.
        /// </summary>
        public static List<Element> FloorTypes(Document doc)
        {
            List<Element> result = null;
            try
            {
                result = new FilteredElementCollector(doc)
                          .WhereElementIsElementType()
                          .OfClass(typeof(FloorType))
                          .ToElements()
                          .ToList();
            }
            catch { }

            if (result == null)
            {
                result = new List<Element>();
            }

            return result;
        }
        /// <summary>
        /// Creates a 0.1 by 0.1 square floor with one corner at the world origin, using the first
        /// floor type from GetFloorTypesDictionary and the first document level. Returns null when
        /// creation fails, e.g. when no floor type is available; Floor.Create needs an open
        /// transaction.
        /// </summary>
        public static Floor CreateDummyFloor(Document doc)
        {
            try
            {
                CurveArray curveArr = new CurveArray();
                Line line1 = LineUtils.NewLineBound(new XYZ(0, 0, 0), new XYZ(0, 0.1, 0));
                Line line2 = LineUtils.NewLineBound(new XYZ(0, 0.1, 0), new XYZ(0.1, 0.1, 0));
                Line line3 = LineUtils.NewLineBound(new XYZ(0.1, 0.1, 0), new XYZ(0.1, 0, 0));
                Line line4 = LineUtils.NewLineBound(new XYZ(0.1, 0, 0), new XYZ(0, 0, 0));
                curveArr.Append(line1);
                curveArr.Append(line2);
                curveArr.Append(line3);
                curveArr.Append(line4);
                if (curveArr.Size == 4)
                {
                    var result = Floor.Create(doc, curveArr.ToCurveLoopList(), GetFloorTypesDictionary(doc).FirstOrDefault().Value?.Id, LevelUtils.GetDocumentLevels(doc)?.FirstOrDefault()?.Id); return result;
                }
            }
            catch { }
            return null;
        }
        /// <summary>
        /// Gets the boundary curves through GetBoundaryCurvesByDeletingElement and orders them into
        /// continuous chains with GetContinuosLinesFromCurveList. res starts empty, so the returned
        /// list is whatever the chain step produces; an exception before that leaves the empty
        /// list.
        /// </summary>
        public static List<Curve> GetFloorBoundaryCurves(Floor floor)
        {
            List<Curve> res = new List<Curve>();
            try
            {
                floor.Document.Application.Create.NewGeometryOptions().DetailLevel = ViewDetailLevel.Fine;
                var res2 = GetBoundaryCurvesByDeletingElement(floor);
                if (!CollectionUtils.IsNullOrEmptyIList(res2))
                {
                    res2 = CurveArrayUtils.GetContinuosLinesFromCurveList(res2);
                }
                if (CollectionUtils.IsNullOrEmptyIList(res) || (!CollectionUtils.IsNullOrEmptyIList(res) && res.Count == res2.Count))
                {
                    res = res2;
                }
            }
            catch { }
            return res;
        }

        /// <summary>
        /// Resolves a picked reference, possibly into a linked model, to the floor it hits and,
        /// when a layer type is given, to the matching planar face. t is the link instance
        /// transform, or null for a host floor; floor is set whenever the element is a floor, even
        /// if no face matches.
        /// </summary>
        public static PlanarFace GetFaceAndFloorByReference(List<Document> allDocs, Reference r, LayerType layerType, out HostObject floor, out Transform t)
        {
            PlanarFace face = null;
            floor = null;
            t = null;
            try
            {
                bool isParsed = false;
                RevitLinkInstance linkInstance = null;
                var element = CollectorUtils.GetElement(allDocs, r);
                // A reference into a link first resolves to the RevitLinkInstance, whose category
                // is not floors, so the linked element id is looked up across all documents
                // instead.
                if (element == null || element.Category == null || element.Category.Id.IntOrLong() != (int)BuiltInCategory.OST_Floors)
                {
                    if (r.LinkedElementId != ElementId.InvalidElementId)
                    {
                        linkInstance = element as RevitLinkInstance;
                        element = CollectorUtils.GetElement(allDocs, r.LinkedElementId);
                        if (element != null)
                        {
                            isParsed = true;
                        }
                    }
                }

                if (element != null && element.Category != null && element.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_Floors)
                {
                    floor = element as Floor;
                    if (linkInstance != null)
                    {
                        t = linkInstance.GetTransform();
                    }

                    // With LayerType.Undifiend only floor and t are filled and the returned face
                    // stays null.
                    if (layerType != LayerType.Undifiend)
                    {
                        if (isParsed)
                        {
                            try
                            {
                                // GlobalPoint is in host coordinates; the inverse link transform
                                // brings it into the linked floor's coordinates, and the first
                                // face containing it within 0.0001 is taken.
                                var pt = t.Inverse.OfPoint(r.GlobalPoint);
                                var allfaces = (element as HostObject).GetPlanarFaces(layerType);
                                if (!CollectionUtils.IsNullOrEmptyIList(allfaces))
                                {
                                    face = allfaces.Find(x => x.IsPointOnFace(pt, 0.0001));
                                }
                            }
                            catch { }
                        }
                        else
                        {
                            var allfaces = (element as HostObject).GetPlanarFaces(layerType);
                            var selectedGeometry = element.GetGeometryObjectFromReference(r);
                            if (selectedGeometry != null && selectedGeometry is PlanarFace)
                            {
                                // The picked face is returned only if it is one of the floor's
                                // faces of the requested layer type, so a pick on any other face
                                // yields null.
                                if (allfaces.Any(tf => tf.IsFacesEqual(selectedGeometry as PlanarFace)))
                                {
                                    face = selectedGeometry as PlanarFace;
                                }
                            }
                        }
                    }
                }
            }
            catch { }
            return face;
        }

        /// <summary>
        /// Collects the faces with positive area behind the floor's bottom or top face references;
        /// geometry that is not a Face is skipped, and a failure returns the faces gathered so far.
        /// </summary>
        public static FaceArray GetTopOrBottomFaces(HostObject objfloor, bool top)
        {
            FaceArray res = new FaceArray();
            try
            {
                IList<Reference> refs = null;
                if (!top)
                {
                    refs = HostObjectUtils.GetBottomFaces(objfloor);
                }
                else
                {
                    refs = HostObjectUtils.GetTopFaces(objfloor);
                }
                foreach (Reference r in refs)
                {
                    GeometryObject obj = objfloor.GetGeometryObjectFromReference(r);
                    if (obj is Face)
                    {
                        Face f = obj as Face;
                        if (f != null && f.Area > 0)
                        {
                            res.Append(f);
                        }
                    }
                }
            }
            catch { }
            return res;
        }

        /// <summary>
        /// Searches the floor's inserts for an instance of holeSymbol located at holePoint whose
        /// length parameter equals length, returning the first match or null. bottomToTop and
        /// leftToRight are only checked for null.
        /// </summary>
        public static FamilyInstance GetNearestFamilyInstance(Floor floor, FamilySymbol holeSymbol, XYZ holePoint, XYZ bottomToTop, XYZ leftToRight, double length)
        {
            if (floor == null || holeSymbol == null || holePoint == null || bottomToTop == null || leftToRight == null)
            {
                return null;
            }

            foreach (var item in HostUtils.GetInserts(floor))
            {
                var inst = item as FamilyInstance;
                if (inst != null)
                {
                    if (holeSymbol.Id == inst.Symbol.Id)
                    {
                        // Instances of this symbol are expected to have a point location;
                        // IsAlmostEqualTo compares with Revit's default tolerance.
                        if (!(inst.Location as LocationPoint).Point.IsAlmostEqualTo(holePoint))
                            continue;

                        // The length is read from "Lenght", then "Length", then "lengte", using
                        // the first that exists; instances with none of them never match.
                        var length_param = inst.GetParameter("Lenght");
                        if (length_param == null)
                        {
                            length_param = inst.GetParameter("Length");
                        }
                        if (length_param == null)
                        {
                            length_param = inst.GetParameter("lengte");
                        }

                        if (length_param != null && DoubleUtilities.IsDoublesEqual(length_param.AsDouble(), length))
                            return inst;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Returns floors from the current selection with a null transform, or, when nothing
        /// suitable is selected, prompts for a point on a floor in the host or a linked document. A
        /// null pick or a non-floor result leaves the list empty.
        /// </summary>
        public static List<HostAndTransform> GetSelectedOrPromptIncludingLinked(UIDocument uiDoc)
        {
            List<HostAndTransform> Floors = new List<HostAndTransform>();

            var pickedObjects = SelectionUtils.GetElementsFromSelection(uiDoc, new List<long>() { (int)BuiltInCategory.OST_Floors }, null);

            if (pickedObjects.Count == 0)
            {
                var hostCurrentDocuments = DocumentUtils.GetAllDocuments(uiDoc.Document);

                ISelectionFilter selFilter = new FloorFaceSelectionFilter(hostCurrentDocuments, LayerType.Undifiend);

                var pickedObject = SelectionUtils.PromptUserToSelectAndGetReference(uiDoc.Application, ObjectType.PointOnElement,
                                                                    selFilter, Ac.Mui.Localization.GetString("messageSelectFloor", "Please select floor"));
                if (pickedObject != null)
                {
                    Transform t = null;
                    HostObject floor = null;

                    // LayerType.Top is passed only to get the floor and its link transform; the
                    // returned face is discarded.
                    GetFaceAndFloorByReference(hostCurrentDocuments, pickedObject, LayerType.Top, out floor, out t);

                    if (floor != null && floor.Category != null && floor.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_Floors)
                    {
                        Floors.Add(new HostAndTransform(floor, t));
                    }
                }
            }
            else
            {
                // Selected elements belong to the host document, so no link transform applies.
                pickedObjects.ForEach(r => Floors.Add(new HostAndTransform(r as Floor, null)));
            }

            return Floors;
        }

        /// <summary>
        /// Orders by the elevation of each floor's level, then by id within a level; if the sort
        /// throws, e.g. for a floor without a level, the input order is returned unchanged.
        /// </summary>
        public static List<Floor> SortByLevelAndId(List<Floor> selectedFloors)
        {
            try
            {
                selectedFloors = selectedFloors.OrderBy(x => x.GetLevel().Elevation).ThenBy(y => y.Id.IntOrLong()).ToList();
            }
            catch { }

            return selectedFloors;
        }

        /// <summary>
        /// Performs the same steps as GetFloorTransformToWallPossiton, with the same 0.008
        /// tolerance and Identity fallback.
        /// </summary>
        public static Transform GetTransformToWallPossiton(XYZ bottomToTopDir, XYZ leftToRightDir)
        {
            try
            {
                double tolerance = 0.008;

                var vectorWithZ0 = leftToRightDir.GetXYZWithZ(0);
                var temporarilyAngle = leftToRightDir.AngleTo(vectorWithZ0);
                Transform temporarilyTransform = Transform.CreateRotationAtPoint(bottomToTopDir, temporarilyAngle, XYZ.Zero);

                if (temporarilyTransform.Inverse.OfVector(leftToRightDir).Normalize().IsVectorsEqual(vectorWithZ0, tolerance) == false)
                {
                    temporarilyTransform = Transform.CreateRotationAtPoint(bottomToTopDir, -temporarilyAngle, XYZ.Zero);
                }

                var newVectorBottomToTopRotatedToTravel = temporarilyTransform.Inverse.OfVector(bottomToTopDir).Normalize();
                var angleBottomToTopToWorldZ = bottomToTopDir.AngleTo(XYZ.BasisZ);

                Transform secondTransformForVerticalAllignment = Transform.CreateRotationAtPoint(temporarilyTransform.Inverse.OfVector(leftToRightDir).Normalize(), angleBottomToTopToWorldZ, XYZ.Zero);
                if (secondTransformForVerticalAllignment.Inverse.OfVector(newVectorBottomToTopRotatedToTravel).Normalize().IsVectorsEqual(XYZ.BasisZ, tolerance) == false)
                {
                    secondTransformForVerticalAllignment = Transform.CreateRotationAtPoint(temporarilyTransform.Inverse.OfVector(leftToRightDir).Normalize(), -angleBottomToTopToWorldZ, XYZ.Zero);
                }

                secondTransformForVerticalAllignment = temporarilyTransform * secondTransformForVerticalAllignment;
                return secondTransformForVerticalAllignment;
            }
            catch { }
            return Transform.Identity;
        }

        /// <summary>
        /// Creates a floor from the footprint converted to curve loops; returns null on any
        /// failure, including a null type or level.
        /// </summary>
        public static Floor NewFloor(Document doc,
                                   CurveArray footPrint,
                                   Level level,
                                   FloorType floorType,
                                   bool structural)
        {
            try
            {
                return Floor.Create(doc, footPrint.ToCurveLoopList(), floorType.Id, level.Id);
            }
            catch (Exception)
            {
            }
            return null;
        }
        /// <summary>
        /// Creates a sloped floor, passing slopeArrow, slope and the structural flag to
        /// Floor.Create; returns null on failure.
        /// </summary>
        public static Floor NewSlab(Document doc,
                                    FloorType floorType,
                                    CurveArray profile,
                                    Level level,
                                    Line slopeArrow,
                                    double slope,
                                    bool isStructural)
        {
            try
            {
                return Floor.Create(doc, profile.ToCurveLoopList(), floorType.Id, level.Id, isStructural, slopeArrow, slope);
            }
            catch (Exception)
            {
            }
            return null;
        }
        /// <summary>
        /// Applies cantilever offsets to the floor's boundary lines: each straight boundary line is
        /// flattened to Z = 0 and matched in either direction, within 0.0001, against the
        /// cantilever lines, and the first match's Offset is written to the line's offset
        /// parameter. Unmatched lines are left as they are. Needs an open transaction, both for the
        /// parameter writes and for the sub-transaction in GetRelatedElementIds.
        /// </summary>
        public static void SetConcreteCantilever(Document doc, Floor floor, List<ConcreteCantilever> cantilevers)
        {
            var infoBoundaryLines = GetBoundaryModelLines(doc, floor);
            foreach (var infoBoundaryLine in infoBoundaryLines)
            {
                var lm = (infoBoundaryLine.GeometryCurve as Line);
                if (lm != null)
                {
                    // Matching happens on the Z = 0 plane, so cantilever lines must be given
                    // horizontal at Z = 0 to match.
                    var projectedLine = lm.GetHorizontalLineZ0();

                    var pp = cantilevers.Find(c => c.Line.AreEqualInAnyDirection(projectedLine, 0.0001));
                    if (pp != null)
                    {
                        infoBoundaryLine.SetParameterValue(BuiltInParameter.CURVE_ELEM_OFFSET_PARAM, pp.Offset);
                    }
                }
            }
        }

        /// <summary>
        /// Works out a panel's four cantilever values from its neighbours. Top and bottom always
        /// keep their defaults, and when spacing equals panelWidth the sides keep theirs as well.
        /// Otherwise a side with a neighbour takes the negated opposite default when that is
        /// positive, else its own default, and a side without a neighbour gets 0. Example: spacing
        /// differs, left neighbour present, right absent, left default 0.05, right default 0.1:
        /// left becomes −0.1 and right 0.
        /// </summary>
        public static void GetConcreteCantileversByAdjacentPanels(bool leftAdjacentPanelExists,
                                                                  bool rightAdjacentPanelExists,
                                                                  double defaultConcreteCantileverTop,
                                                                  double defaultConcreteCantileverBottom,
                                                                  double defaultConcreteCantileverLeft,
                                                                  double defaultConcreteCantileverRight,
                                                                  double panelWidth,
                                                                  double spacing,
                                                                  out double recalculatedConcreteCantileverTop,
                                                                  out double recalculatedConcreteCantileverBottom,
                                                                  out double recalculatedConcreteCantileverLeft,
                                                                  out double recalculatedConcreteCantileverRight)
        {
            recalculatedConcreteCantileverTop = defaultConcreteCantileverTop;
            recalculatedConcreteCantileverBottom = defaultConcreteCantileverBottom;

            if (DoubleUtilities.IsDoublesEqual(spacing, panelWidth))
            {
                recalculatedConcreteCantileverLeft = defaultConcreteCantileverLeft;
                recalculatedConcreteCantileverRight = defaultConcreteCantileverRight;
            }
            else
            {
                if (leftAdjacentPanelExists)
                {
                    if (defaultConcreteCantileverRight > 0)
                    {
                        recalculatedConcreteCantileverLeft = defaultConcreteCantileverRight * -1;
                    }
                    else
                    {
                        recalculatedConcreteCantileverLeft = defaultConcreteCantileverLeft;
                    }
                }
                else
                {
                    recalculatedConcreteCantileverLeft = 0;
                }

                if (rightAdjacentPanelExists)
                {
                    if (defaultConcreteCantileverLeft > 0)
                    {
                        recalculatedConcreteCantileverRight = defaultConcreteCantileverLeft * -1;
                    }
                    else
                    {
                        recalculatedConcreteCantileverRight = defaultConcreteCantileverRight;
                    }
                }
                else
                {
                    recalculatedConcreteCantileverRight = 0;

                }
            }
        }

        /// <summary>
        /// Gets the model lines that make the boundary of the floor element.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="floor"></param>
        private static List<ModelLine> GetBoundaryModelLines(Document doc, Floor floor)
        {
            List<ModelLine> mlines = new List<ModelLine>();
            var modelLines = GetModelLines(doc, floor);

            return modelLines.Where(ml => ml.HasParameter(BuiltInParameter.CURVE_ELEM_OFFSET_PARAM)).ToList();
        }
        /// <summary>
        /// Keeps only ModelLine elements among the ids deleted together with the floor.
        /// </summary>
        private static List<ModelLine> GetModelLines(Document doc, Floor floor)
        {
            List<ModelLine> modelLines = new List<ModelLine>();

            var relatedElementIds = GetRelatedElementIds(doc, floor);
            if (!CollectionUtils.IsNullOrEmpty(relatedElementIds))
            {
                foreach (var id in relatedElementIds)
                {
                    var element = doc.GetElement(id);
                    if (element is ModelLine ml)
                        modelLines.Add(ml);
                }
            }

            return modelLines;
        }

        /// <summary>
        /// Uses deletion as a query: inside a sub-transaction the floor is deleted, which returns
        /// its id and the ids of every element removed with it, and the rollback restores the
        /// model. Requires an enclosing open transaction; the returned ids refer to elements that
        /// exist again after the rollback.
        /// </summary>
        private static ICollection<ElementId> GetRelatedElementIds(Document doc, Floor floor)
        {
            ICollection<ElementId> relatedElementIds = null;
            using (SubTransaction transaction = new SubTransaction(doc))
            {
                transaction.Start();
                relatedElementIds = doc.Delete(floor.Id);
                transaction.RollBack();
            }

            return relatedElementIds;
        }

        /// <summary>
        /// Writes each named value only when the floor has the parameter and it is shared, not
        /// read-only and user-modifiable; other names are skipped silently. The value is always set
        /// as a double through SetParameterValue.
        /// </summary>
        public static void SetSharedParameters(Floor createdFloor, List<Tuple<string, double>> parameterinfos)
        {
            foreach (var parameterinfo in parameterinfos)
            {
                if (createdFloor.HasParameter(parameterinfo.Item1) == true)
                {
                    var parameter = createdFloor.GetParameter(parameterinfo.Item1);
                    if (parameter.IsShared)
                    {
                        if (parameter.IsReadOnly == false)
                        {
                            if (parameter.UserModifiable == true)
                            {
                                parameter.SetParameterValue(parameterinfo.Item2);
                            }
                        }
                    }
                }
            }
        }
    }
}
