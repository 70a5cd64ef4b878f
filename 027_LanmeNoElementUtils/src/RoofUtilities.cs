/*
 * Picks Revit roofs from the current selection or from a picked face, including roofs inside
 * linked models, and derives their faces, normal, origin and span directions. Picked references
 * become a roof, an optional link transform and a matching planar face of the requested layer.
 * GetBottomToTopVector starts from a slope arrow found by FindSlopeArrowCurveV2, falls back to the
 * biggest top face's YVector, and is then adjusted by the two static settings and a boolean
 * parameter. When IsRoofSlabShapeEdited is true, normal and origin calculations switch to the
 * bottom faces. Most methods catch every exception and return null, an empty collection or the
 * identity transform.
 */
using Autodesk.Revit.UI;
using LanmeNo.ElementUtils.StorageClasses;
using LanmeNo.Geometry;
using LanmeNo.Utilities;
using Ac.Mui;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.UI.Selection;
using System;
using System.Collections;
using System.Collections.Generic;
using LanmeNo.Utilities.Extensions;
using System.Linq;


namespace LanmeNo.ElementUtils
{
    public static class RoofUtilities
    {
        #region Settings
        /// <summary>
        /// Shared static setting: when true, GetBottomToTopVector replaces its direction with the
        /// location-curve direction of a hosted family instance whose family name is "Roof Span
        /// Direction".
        /// </summary>
        public static bool SearchForHostedLineBasedSpanDirectionElement = false;
        /// <summary>
        /// Shared static setting: when true, GetBottomToTopVector turns its result by -90 degrees
        /// about the roof normal, and this applies to every caller in the process.
        /// </summary>
        public static bool RotateRoofSpanDirection90DegreeClockwise = false;
        #endregion

        /// <summary>
        /// Resolves a picked reference to a roof and returns the planar face of the requested layer
        /// that was hit. If the directly referenced element is not a roof and the reference has a
        /// linked element id, the element is treated as the link instance and the linked roof is
        /// looked up across allDocs. For a linked roof, t receives the link transform; for a host
        /// roof, t stays null. Returns null when no matching face is found or anything throws,
        /// though roof may already be set.
        /// </summary>
        public static PlanarFace GetFaceAndRoofByReference(List<Document> allDocs, Reference r, LayerType layerType, out HostObject roof, out Transform t, Func<Document, string, LayerType, LayerType> extractPersistedLayerType = null)
        {
            PlanarFace rFace = null;
            roof = null;
            t = null;
            try
            {
                bool isRevitLinkedSurface = false;
                RevitLinkInstance objectFromLink = null;
                Element obj = CollectorUtils.GetElement(allDocs, r);
                if(obj == null || obj.Category == null || obj.Category.Id.IntOrLong() != (int)BuiltInCategory.OST_Roofs)
                {
                    if (r.LinkedElementId != ElementId.InvalidElementId)
                    {
                        objectFromLink = obj as RevitLinkInstance;
                        obj = CollectorUtils.GetElement(allDocs, r.LinkedElementId);
                        if (obj != null)
                            isRevitLinkedSurface = true;
                    }
                }
                
                if (obj != null && obj.Category != null && obj.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_Roofs)
                {
                    roof = obj as RoofBase;
                    if (objectFromLink != null)
                        t = objectFromLink.GetTransform();

                    // The optional callback gets the last document in allDocs and the roof's
                    // UniqueId, and may override the layer; returning Undifiend leaves the face
                    // null while roof is still assigned.
                    LayerType roofLayerTypeExtractedFromPersistedData = layerType;
                    if (extractPersistedLayerType != null)
                        roofLayerTypeExtractedFromPersistedData = extractPersistedLayerType(allDocs.Last(), roof.UniqueId, layerType);

                    if (roofLayerTypeExtractedFromPersistedData != LayerType.Undifiend)
                    {
                        if (isRevitLinkedSurface)
                        {
                            try
                            {
                                // GlobalPoint is in host coordinates, so it is mapped back through
                                // the inverse link transform into the linked model's space, where
                                // the face geometry lives, before testing which face contains it
                                // within 0.0001 model units.
                                XYZ inverse = t.Inverse.OfPoint(r.GlobalPoint);
                                var faces = HostObjectUtilities.GetPlanarFaces(obj as HostObject, roofLayerTypeExtractedFromPersistedData);
                                if (!CollectionUtils.IsNullOrEmptyIList(faces))
                                    rFace = faces.Find(x => PointUtils.IsPointOnFace(x, inverse, 0.0001));
                            }
                            catch
                            {
                            }
                        }
                        else
                        {
                            var faces = HostObjectUtilities.GetPlanarFaces(obj as HostObject, roofLayerTypeExtractedFromPersistedData);
                            // For a host roof, the face taken from the reference must also be one
                            // of the requested layer's planar faces, so picking a side face or a
                            // face on the other layer yields null.
                            GeometryObject selectedGeometry = obj.GetGeometryObjectFromReference(r);
                            if (selectedGeometry != null && selectedGeometry is PlanarFace
                                && faces.Any(tf => FaceUtils.IsFacesEqual(tf, selectedGeometry as PlanarFace)))
                                rFace = (PlanarFace)selectedGeometry;
                        }
                    }
                }
            }
            catch
            {
            }

            return rFace;
        }

        /// <summary>
        /// Resolves the top or bottom face references to geometry and keeps only faces with
        /// positive area, sorted largest first. For example, areas 5, 20 and 0 give [20, 5], so
        /// index 0 is always the biggest. Any exception returns whatever was appended so far,
        /// usually an empty array.
        /// </summary>
        public static FaceArray GetTopOrBottomFaces(this HostObject objRoof, bool top)
        {
            FaceArray resultFaces = new FaceArray();
            try
            {
                IList<Reference> faces = null;
                if (!top)
                {
                    faces = HostObjectUtils.GetBottomFaces(objRoof);
                }
                else
                {
                    faces = HostObjectUtils.GetTopFaces(objRoof);
                }

                List<Face> geoFaces = new List<Face>();

                foreach (Reference r in faces)
                {
                    var languageExtension = objRoof.GetGeometryObjectFromReference(r);
                    if (languageExtension is Face)
                    {
                        Face f = (Face)languageExtension;
                        if (f != null && f.Area > 0)
                            geoFaces.Add(f);
                    }
                }

                foreach (var v in geoFaces.OrderByDescending(x => x.Area))
                {
                    resultFaces.Append(v);
                }
            }
            catch
            {
            }

            return resultFaces;
        }

        /// <summary>
        /// Copies GetTopOrBottomFaces into a List, keeping its largest-first order.
        /// </summary>
        public static List<Face> GetTopOrBottomFacesList(HostObject objRoof, bool top)
        {
            List<Face> resultFaces = new List<Face>();
            foreach (Face f in GetTopOrBottomFaces(objRoof, top))
            {
                resultFaces.Add(f);
            }

            return resultFaces;
        }

        /// <summary>
        /// Uses the current selection filtered to the roof category, and prompts for a single roof
        /// element only when that selection is empty. Returns null, not an empty list, when nothing
        /// is found.
        /// </summary>
        public static List<RoofBase> GetSelectedOrPrompt(UIDocument uiDoc)
        {
            List<Element> elems = SelectionUtils.GetElementsFromSelection(uiDoc, new List<long>() { (int)BuiltInCategory.OST_Roofs }, null);
            if (elems.Count == 0)
            {
                var del = SelectionUtils.PromptUserToSelectInModel(uiDoc, ObjectType.Element, new SelectionFilter.ElementCategoryFilter(new BuiltInCategory[] { BuiltInCategory.OST_Roofs }, false, null), Localization.GetString("messageSelectRoof", "Please select roof."), true);
                if (del != null && del is RoofBase)
                {
                    elems.Add(del);
                }
            }
            if (!CollectionUtils.IsNullOrEmptyIList(elems))
                return elems.Select(x => x as RoofBase).ToList();
            return null;
        }

        /// <summary>
        /// Like GetSelectedOrPrompt, but the prompt picks a point on a face, so roofs inside linked
        /// models can be chosen. Roofs from the current selection are host elements and get a null
        /// transform. Returns an empty list when nothing is picked.
        /// </summary>
        public static List<HostAndTransform> GetSelectedOrPromptIncludingLinked(UIDocument uiDoc)
        {
            List<HostAndTransform> roofs = new List<HostAndTransform>();
            List<Element> elems = SelectionUtils.GetElementsFromSelection(uiDoc, new List<long>() { (int)BuiltInCategory.OST_Roofs }, null);
            if (elems.Count == 0)
            {
                List<Document> allDocs = DocumentUtils.GetAllDocuments(uiDoc.Document);
                // Undifiend is passed as the layer, so the filter decides what may be picked
                // without restricting it to one face layer.
                ISelectionFilter selection = new RoofFaceSelectionFilter(allDocs, LayerType.Undifiend);
                Reference eRef = SelectionUtils.PromptUserToSelectAndGetReference(uiDoc.Application, ObjectType.PointOnElement, selection, Localization.GetString("messageSelectRoof", "Please select roof."));
                if (eRef != null)
                {
                    Transform t = null;
                    HostObject r = null;
                    // Only the roof and transform outputs are used here; the returned face is
                    // discarded, so the Top layer only matters for the call succeeding.
                    GetFaceAndRoofByReference(allDocs, eRef, LayerType.Top, out r, out t);
                    if (r != null && r.Category != null && r.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_Roofs)
                        roofs.Add(new HostAndTransform(r, t));
                }
            }
            else
            {
                elems.ForEach(r => roofs.Add(new HostAndTransform(r as HostObject, null)));
            }
            return roofs;
        }

        /// <summary>
        /// Orders roofs by their level's elevation, then by element id as a tiebreaker. If any
        /// level lookup throws, the list is returned in its original order.
        /// </summary>
        public static List<RoofBase> SortByLevelAndId(List<RoofBase> selectedFloors)
        {
            try
            {
                selectedFloors = selectedFloors.OrderBy(x =>
                    LevelUtils.GetLevel(x).Elevation
                    ).ThenBy(y => y.Id.IntOrLong()).ToList();
            }
            catch
            {

            }
            return selectedFloors;
        }

        /// <summary>
        /// Gets transform from right directions to wall directions (assume that up direction is the basis z vector)
        /// </summary>
        public static Transform GetTransformToWallPossiton(XYZ bottomToTopDir, XYZ leftToRightDir)
        {
            // Builds the rotation in two steps. The first step turns about bottomToTopDir by the
            // angle between leftToRightDir and its horizontal projection. The second turns about
            // the flattened right direction by the angle between the up direction and Z. Each step
            // first tries the positive angle, checks the inverse result against the target within
            // 0.008, and otherwise uses the negative angle. For example, leftToRightDir (0,1,0)
            // with bottomToTopDir (0,0,1) gives two zero angles and the identity transform. The
            // identity transform is also the result on any exception.
            try
            {
                double _angleTolleranceRounding = 0.008;


                XYZ planarVec = leftToRightDir.GetXYZWithZ(0);
                double angleOffset = leftToRightDir.AngleTo(planarVec);
                var t = Transform.CreateRotationAtPoint(bottomToTopDir, angleOffset, XYZ.Zero);
                if (!t.Inverse.OfVector(leftToRightDir).Normalize().IsVectorsEqual(planarVec, _angleTolleranceRounding))
                    t = Transform.CreateRotationAtPoint(bottomToTopDir, -angleOffset, XYZ.Zero);


                var temporaryUpDir = t.Inverse.OfVector(bottomToTopDir).Normalize();
                var angleZOffset = bottomToTopDir.AngleTo(XYZ.BasisZ);
                var t2 = Transform.CreateRotationAtPoint(t.Inverse.OfVector(leftToRightDir).Normalize(), angleZOffset, XYZ.Zero);
                if (!t2.Inverse.OfVector(temporaryUpDir).Normalize().IsVectorsEqual(XYZ.BasisZ, _angleTolleranceRounding))//Using check by vector rotated to transform inverse
                    t2 = Transform.CreateRotationAtPoint(leftToRightDir, -angleZOffset, XYZ.Zero);// Using rotation to right direction vector


                // The combined transform applies t2 first and then t, matching the order in which
                // the two corrections were found.
                t2 = t * t2;
                return t2;
            }
            catch
            {

            }
            return Transform.Identity;
        }

        public static FootPrintRoof NewFootPrintRoof(Document doc, CurveArray footPrint, Level level, RoofType roofType, out ModelCurveArray footPrintToModelCurvesMapping)
        {
            // The mapping output is set to an empty array before the call; the method returns null
            // instead of throwing when Revit rejects the footprint, level or type.
            footPrintToModelCurvesMapping = new ModelCurveArray();
            try
            {
                return doc.Create.NewFootPrintRoof(footPrint, level, roofType, out footPrintToModelCurvesMapping);
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Finds the roof's slope arrow among its dependent curve elements named "Slope Arrow". A
        /// single match is returned. With several matches, the first is returned only when the flag
        /// is set and every other arrow's direction equals the first one's. In every other case the
        /// result is null.
        /// </summary>
        public static ModelCurve FindSlopeArrowCurveV2(FootPrintRoof host, bool takeSlopeArrowCurveIfManySameDirectionCurvesAreFound = true)
        {
            try
            {
                List<ModelCurve> slopeDefArrows = host.GetDependentElements(new ElementClassFilter(typeof(CurveElement))).Select(id => host.Document.GetElement(id) as ModelCurve).Where(mc => mc != null && mc.Name == "Slope Arrow").ToList();
                if (slopeDefArrows.Count == 1)
                    return slopeDefArrows[0];
                else if (slopeDefArrows.Count > 1)
                {
                    if (takeSlopeArrowCurveIfManySameDirectionCurvesAreFound && slopeDefArrows.Count > 1)
                    {
                        var direction = slopeDefArrows.First().GeometryCurve.GetVectorOfCurve();
                        if (slopeDefArrows.Skip(1).All(slopeArrow => direction.IsVectorsEqual(((CurveElement)slopeArrow).GeometryCurve.GetVectorOfCurve())))
                            return slopeDefArrows.First();
                    }
                }
            }
            catch
            {
            }
            return null;
        }
        /// <summary>
        /// Scans every curve element named "Slope Arrow" in the whole document, and keeps those
        /// with an endpoint lying on one of the roof's footprint profile curves. When several are
        /// kept, they are resolved the same way as in FindSlopeArrowCurveV2.
        /// </summary>
        public static ModelCurve FindSlopeArrowCurve(FootPrintRoof host, bool takeSlopeArrowCurveIfManySameDirectionCurvesAreFound = true)
        {
            try
            {
                if (host != null)
                {
                    FilteredElementCollector collector = new FilteredElementCollector(host.Document);
                    CurveElementFilter curveElementFilter = new CurveElementFilter(CurveElementType.ModelCurve);
                    List<ModelCurve> modelCurveList = new List<ModelCurve>();
                    IEnumerable<Element> slopeArrowElements = collector.OfClass(typeof(CurveElement)).WherePasses(curveElementFilter).Where(x => x.Name == "Slope Arrow");
                    if (slopeArrowElements != null && slopeArrowElements.Count() > 0)
                    {
                        List<ModelCurve> list = CurveArrayUtils.ToList(host.GetProfiles());
                        foreach (ModelCurve modelCurve in slopeArrowElements)
                        {
                            XYZ sP = CurveUtils.GetEndPoint(modelCurve.GeometryCurve, 0);
                            XYZ eP = CurveUtils.GetEndPoint(modelCurve.GeometryCurve, 1);
                            if (list.Any(x => CurveUtils.IsPointOnCurve(x.GeometryCurve, sP) || CurveUtils.IsPointOnCurve(x.GeometryCurve, eP)))
                                modelCurveList.Add(modelCurve);
                        }
                    }

                    if (modelCurveList.Count == 1)
                        return modelCurveList[0];
                    else if (modelCurveList.Count > 1)
                    {
                        //Check if all slope arrows have the same direction
                        if (takeSlopeArrowCurveIfManySameDirectionCurvesAreFound && modelCurveList.Count > 1)
                        {
                            var direction = modelCurveList.First().GeometryCurve.GetVectorOfCurve();
                            if (modelCurveList.Skip(1).All(slopeArrow => direction.IsVectorsEqual(((CurveElement)slopeArrow).GeometryCurve.GetVectorOfCurve())))
                                return modelCurveList.First();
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
        /// Returns the normal of the largest planar top face. For a slab-shape-edited roof, the
        /// bottom faces are used instead and their normal is negated, so the result still points to
        /// the same side as a top-face normal. Returns null when no planar face is found.
        /// </summary>
        public static XYZ GetRoofNormal(RoofBase roof)
        {
            try
            {
                IList<Reference> faces = HostObjectUtils.GetTopFaces(roof);
                if (IsRoofSlabShapeEdited(roof))
                {
                    faces = HostObjectUtils.GetBottomFaces(roof);
                }

                PlanarFace pf = null;
                if (faces != null && faces.Count > 0)
                {
                    double currentArea = double.MinValue;
                    foreach (Reference r1 in faces)
                    {
                        GeometryObject obj = roof.GetGeometryObjectFromReference(r1);
                        if (obj != null && obj is PlanarFace && (obj as PlanarFace).Area > currentArea)
                        {
                            pf = (obj as PlanarFace);
                            currentArea = pf.Area;
                        }
                    }
                    if (pf != null)
                    {
                        if(IsRoofSlabShapeEdited(roof))
                            return pf.FaceNormal.Negate();
                        return pf.FaceNormal;
                    }
                }
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Gets origin of roof, not taking into account thickness or slab shape editing or anything else
        /// </summary>
        public static XYZ GetRoofOrigin(RoofBase roof)
        {
            if (IsRoofSlabShapeEdited(roof))
            {
                var faces = HostObjectUtilities.GetPlanarFaces(roof,LayerType.Bottom);
                if(faces != null && faces.Count > 0)
                    return faces[0].Origin + GetRoofNormal(roof) * HostObjectUtilities.GetThickness(roof);
            }
            else
            {
                var faces = HostObjectUtilities.GetPlanarFaces(roof, LayerType.Top);
                if (faces == null || faces.Count == 0)
                    faces = HostObjectUtilities.GetPlanarFaces(roof, LayerType.Bottom);
                if (faces != null && faces.Count > 0)
                    return faces[0].Origin;
            }
            return null;
        }
        /// <summary>
        /// Crossing the bottom-to-top vector with the normal gives the in-plane direction
        /// perpendicular to the span. For example, (0,1,0) x (0,0,1) = (1,0,0). Returns null if
        /// either input is null, because the resulting exception is caught.
        /// </summary>
        public static XYZ GetStartToEndDirection(RoofBase roof)
        {
            try
            {
                return GetBottomToTopVector(roof).CrossProduct(GetRoofNormal(roof));
            }
            catch { }
            return null;
        }
        /// <summary>
        /// Steps run in a fixed order. First the slope arrow direction, or the biggest top face's
        /// YVector when there is no arrow. Then the optional "Roof Span Direction" override. Then
        /// the setting rotation, and then the parameter rotation. Both rotations are -90 degrees,
        /// so when both apply, the result is reversed by 180 degrees.
        /// </summary>
        public static XYZ GetBottomToTopVector(RoofBase roof)
        {
            XYZ StarttoEndVec = GetSlopeArrowDirection(roof);
            if (StarttoEndVec == null)
            {
                PlanarFace pf = GetBiggestFace(roof);
                if (pf != null)
                    StarttoEndVec = pf.YVector;
            }

            if (SearchForHostedLineBasedSpanDirectionElement)
            {
                XYZ spanWay = LocationUtils.GetVectorOfElementLocationCurve(HostUtils.GetHostedFamilyInstanceElementsSimple(roof).FirstOrDefault(x=>x.Symbol.FamilyName == "Roof Span Direction"));
                if (spanWay != null)
                {
                    // The span element's direction is projected onto the roof plane, then flipped
                    // when it does not point to the same side as the current vector, so the
                    // override keeps the existing up-slope sense.
                    spanWay = ProjectionUtils.VectorProjectionOnPlane(spanWay, GetRoofNormal(roof));
                    if (spanWay != null)
                    {
                        if (!VectorUtils.IsVectorPointingToSide(spanWay, StarttoEndVec, 0))
                            spanWay = spanWay.Negate();
                        StarttoEndVec = spanWay;
                    }
                }
            }

            if (RotateRoofSpanDirection90DegreeClockwise)
                StarttoEndVec = Transform.CreateRotation(GetRoofNormal(roof), -Math.PI / 2).OfVector(StarttoEndVec);

            // The "Inverse Frame Direction" parameter on the roof applies the same quarter turn as
            // the static setting above.
            if (ParameterUtilsAc.GetParameterValueAsBooleanNotNullable(roof, "Inverse Frame Direction"))
                StarttoEndVec = Transform.CreateRotation(GetRoofNormal(roof), -Math.PI / 2).OfVector(StarttoEndVec);

            return StarttoEndVec;
        }

        /// <summary>
        /// Returns true only when the roof has an enabled slab shape editor and the global
        /// HostObjectUtilities.Is_BottomFaceAllowedInVectorCalculations flag is set. With that flag
        /// off, edited roofs are treated as unedited by GetRoofNormal and GetRoofOrigin.
        /// </summary>
        public static bool IsRoofSlabShapeEdited(this RoofBase roof)
        {
            try
            {
                if (roof.GetSlabShapeEditorExtension() != null &&
                 roof.GetSlabShapeEditorExtension().IsEnabled)
                {
                    if (HostObjectUtilities.Is_BottomFaceAllowedInVectorCalculations)
                        return true;
                }
            }
            catch
            {

            }
            return false;
        }

        public static SlabShapeEditor GetSlabShapeEditorExtension(this RoofBase roof)
        {
            return roof.GetSlabShapeEditor();
        }

        /// <summary>
        /// Returns the largest planar top face, or null when no top face is planar. Unlike
        /// GetRoofNormal, it never switches to bottom faces for slab-shape-edited roofs.
        /// </summary>
        public static PlanarFace GetBiggestFace(HostObject roof)
        {
            try
            {
                IList<Reference> faces = HostObjectUtils.GetTopFaces(roof);
                if (faces != null && faces.Count > 0)
                {
                    PlanarFace pf = null;
                    double currentArea = double.MinValue;
                    foreach (Reference r1 in faces)
                    {
                        GeometryObject obj = roof.GetGeometryObjectFromReference(r1);
                        if (obj != null && obj is PlanarFace && (obj as PlanarFace).Area > currentArea)
                        {
                            pf = (obj as PlanarFace);
                            currentArea = pf.Area;
                        }
                    }
                    return pf;
                }
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Only footprint roofs can have a slope arrow, so every other roof type returns null and
        /// GetBottomToTopVector falls back to the face YVector.
        /// </summary>
        public static XYZ GetSlopeArrowDirection(this RoofBase roof)
        {
            try
            {
                if (roof is FootPrintRoof)
                {
                    Curve line = null;
                    ModelCurve slopeArrow = FindSlopeArrowCurveV2(roof as FootPrintRoof);
                    if (slopeArrow != null)
                    {
                        // The arrow is projected onto a plane through the origin with the roof
                        // normal, so the returned direction lies in the roof's slope plane. If the
                        // projection returns null, the raw arrow direction is used instead.
                        line = ProjectionUtils.CurveProjectionOnPlane(slopeArrow.GeometryCurve, PlaneUtils.NewPlane(GetRoofNormal(roof), XYZ.Zero));
                        if (line != null)
                            return line.GetVectorOfCurve();
                        return slopeArrow.GeometryCurve.GetVectorOfCurve();
                    }
                }
            }
            catch
            {
            }

            return null;
        }
    }
}
