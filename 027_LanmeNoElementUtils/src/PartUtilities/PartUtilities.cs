/*
 * Queries and edits Revit parts: it finds an element's parts, walks from a part up through parent
 * parts to its host, undoes divisions, creates parts and reads their computed sizes, material and
 * front face. A part that has its own PartMaker is treated as split, and the listing methods use
 * that test to separate leaf parts from divided ones. Most methods swallow API exceptions and fall
 * back to null, false or an empty list, so callers must check results rather than catch. Methods
 * that create or delete elements regenerate the document before later queries, and they need an
 * open transaction from the caller.
 */
using Autodesk.Revit.DB;

using LanmeNo.Geometry;
using LanmeNo.Geometry.Comparers;

using LanmeNo.Utilities;

namespace LanmeNo.ElementUtils.PartUtilities
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public static class PartUtilities
    {
        /// <summary>
        /// Returns the leaf parts of frameHost. Both flags of GetAssociatedParts ask for parts made
        /// from parts and for all descendants, so the raw list can hold intermediate parts that
        /// were divided later. Ids that do not resolve to a Part are skipped.
        /// </summary>
        public static List<Part> GetAllParts(this Element frameHost)
        {
            var doc = frameHost.Document;

            /// A part item can have PARENTS!!!

            /// Get first parts
            var associatedParts = PartUtils.GetAssociatedParts(doc, frameHost.Id, true, true);

            List<Part> rootParts = new List<Part>();
            foreach (var id in associatedParts)
            {
                var rootPart = CollectorUtils.GetElement(doc, id) as Part;
                if (rootPart != null)
                {
                    rootParts.Add(rootPart);
                }
            }

            try
            {
                // A part with its own PartMaker has been divided into children, so removing those
                // leaves only the final pieces of the part tree.
                rootParts.RemoveAll(IsPartSplit);
            }
            catch { }
            return rootParts;
        }

        /// <summary>
        /// Inverse of GetAllParts: from the same full part tree it keeps only the parts that have a
        /// PartMaker, which are the ones that were divided further.
        /// </summary>
        public static List<Part> GetAllPartsHavingSplits(Element frameHost)
        {
            var doc = frameHost.Document;

            /// Get first parts
            var associatedParts = PartUtils.GetAssociatedParts(doc, frameHost.Id, true, true);

            List<Part> rootParts = new List<Part>();
            foreach (var id in associatedParts)
            {
                var rootPart = CollectorUtils.GetElement(doc, id) as Part;
                if (rootPart != null)
                {
                    rootParts.Add(rootPart);
                }
            }

            try
            {
                rootParts.RemoveAll(part => !IsPartSplit(part));
            }
            catch { }
            return rootParts;
        }

        /// <summary>
        /// False for a null element and when the API call throws, so an invalid element reads as
        /// having no parts.
        /// </summary>
        public static bool HasParts(Element element)
        {
            bool has = false;
            try
            {
                if (element != null)
                {
                    has = PartUtils.HasAssociatedParts(element.Document, element.Id);
                }
            }
            catch
            {
            }

            return has;
        }

        public static bool HasPartsAndPartsAreValidForMassCalculation(Element element)
        {
            return HasParts(element) && AllowToCreateParts(element);
        }

        public static bool IsElementValidForPartCreationAndPartsAreValidForMassCalculation(Element element)
        {
            return IsElementValidForPartCreation(element) && AllowToCreateParts(element);
        }

        /// <summary>
        /// Category gate: walls, floors, ceilings and roofs pass. A structural foundation passes
        /// only when it is a Floor instance, so slab foundations qualify and other foundation
        /// elements do not.
        /// </summary>
        public static bool AllowToCreateParts(Element mainElement)
        {
            return
                CategoryUtils.IsElementOfCategory(mainElement, BuiltInCategory.OST_Walls) ||
                CategoryUtils.IsElementOfCategory(mainElement, BuiltInCategory.OST_Floors) ||
                CategoryUtils.IsElementOfCategory(mainElement, BuiltInCategory.OST_Ceilings) ||
                CategoryUtils.IsElementOfCategory(mainElement, BuiltInCategory.OST_Roofs) ||
                (CategoryUtils.IsElementOfCategory(mainElement, BuiltInCategory.OST_StructuralFoundation) && mainElement is Floor);
        }

        /// <summary>
        /// Deleting the element's PartMaker removes the divisions it made, and the regeneration
        /// lets later part queries see the restored state. Does nothing when there is no PartMaker,
        /// and throws when the deletion reports failure.
        /// </summary>
        public static void ResetPartsToOriginal(Element element)
        {
            var partMaker = PartUtils.GetAssociatedPartMaker(element.Document, element.Id);
            if (partMaker != null)
            {
                if (DocumentUtils.DeleteElement(partMaker) == null)
                    throw new InvalidOperationException("The part maker could not be deleted.");
                DocumentRefreshUtils.RegenerateDocument(element.Document);
            }
        }

        /// <summary>
        /// Follows source ids to a non-part element. When a source is itself a part, the search
        /// recurses into it. The first entry in source order is returned, and that entry is null
        /// when its recursive lookup found nothing. Any exception yields null.
        /// </summary>
        public static Element GetPartParent(this Part part)
        {
            Element parent = null;
            try
            {
                List<Element> list = new List<Element>();
                foreach (LinkElementId id in part.GetSourceElementIds())
                {
                    Element elem = CollectorUtils.GetElement(part.Document, id.HostElementId);
                    if (elem != null)
                    {
                        if (elem is Part)
                        {
                            list.Add(GetPartParent(elem as Part));
                        }
                        else
                        {
                            list.Add(elem);
                        }
                    }
                }
                if (Utilities.CollectionUtils.IsNullOrEmptyIList(list) == false)
                {
                    parent = list.FirstOrDefault();
                }
            }
            catch
            {
            }

            return parent;
        }

        /// <summary>
        /// Climbs through source elements that are parts until none is found, and returns the part
        /// itself when no source is a part. With several part sources each overwrites the result,
        /// so the chain of the last one wins. An exception returns what was found up to that point.
        /// </summary>
        public static Part GetPartsMostParentPart(this Part part)
        {
            Part mostParentPart = part;
            try
            {
                if (part != null)
                {
                    foreach (LinkElementId id in part.GetSourceElementIds())
                    {
                        Element elem = CollectorUtils.GetElement(part.Document, id.HostElementId);
                        if (elem is Part)
                        {
                            mostParentPart = GetPartsMostParentPart(elem as Part);
                        }
                    }
                }
            }
            catch
            {
            }

            return mostParentPart;
        }

        #region new part

        /// <summary>
        /// Undoes the divisions above a part. It finds the topmost part, runs the callback on it
        /// before any change, deletes that part's PartMaker, resets its shape and regenerates.
        /// Returns the topmost part, or null when the deletion reports failure or any step throws.
        /// </summary>
        public static Part ResetSinglePart(Part part, Action<Element> actionOnMostTopPart)
        {
            ///Get the most parent part
            try
            {
                var mostParentPart = GetPartsMostParentPart(part);
                actionOnMostTopPart?.Invoke(mostParentPart);

                var partMaker = PartUtils.GetAssociatedPartMaker(mostParentPart.Document, mostParentPart.Id);
                if (partMaker != null)
                {
                    if (DocumentUtils.DeleteElement(partMaker) == null)
                        return null;
                    // Regenerates before the shape reset so the document already reflects the
                    // deleted divisions.
                    DocumentRefreshUtils.RegenerateDocument(mostParentPart.Document);
                }

                mostParentPart.ResetPartShape();

                DocumentRefreshUtils.RegenerateDocument(mostParentPart.Document);


                return mostParentPart;
            }
            catch
            {
                return null;
            }
        }

        #endregion new part

        /// <summary>
        /// Works in two steps: climb to the topmost part, then take its first non-part source
        /// element. Null when either step finds nothing or throws.
        /// </summary>
        public static Element GetPartsHost(this Part part)
        {
            Element host = null;
            try
            {
                /// Get the most parts part
                var rootPart = GetPartsMostParentPart(part);
                if (rootPart != null)
                {
                    host = GetPartParent(rootPart);
                }
            }
            catch
            {
            }
            return host;
        }

        /// <summary>
        /// A part counts as split when a PartMaker is associated with it; errors read as not split.
        /// </summary>
        public static bool IsPartSplit(this Part part)
        {
            try
            {
                PartMaker partMaker = PartUtils.GetAssociatedPartMaker(part.Document, part.Id);
                return partMaker != null;
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Same test as IsPartSplit but accepts any element; non-part elements and errors return
        /// false.
        /// </summary>
        public static bool IsElementPartAndIsPartSplitted(this Element element)
        {
            try
            {
                var part = element as Part;
                if (part != null)
                {
                    PartMaker partMaker = PartUtils.GetAssociatedPartMaker(part.Document, part.Id);
                    return partMaker != null;
                }
            }
            catch
            {
            }

            return false;
        }

        public static double GetPartHeight(Part part)
        {
            return part.GetParameterValueAsDoubleNotNullable(BuiltInParameter.DPART_HEIGHT_COMPUTED);
        }

        public static double GetPartLength(Part part)
        {
            return part.GetParameterValueAsDoubleNotNullable(BuiltInParameter.DPART_LENGTH_COMPUTED);
        }

        /// <summary>
        /// Thickness is read from the part's layer width parameter rather than a computed
        /// dimension.
        /// </summary>
        public static double GetPartThickness(Part part)
        {
            return part.GetParameterValueAsDoubleNotNullable(BuiltInParameter.DPART_LAYER_WIDTH);
        }

        public static double GetPartArea(Part part)
        {
            return part.GetParameterValueAsDoubleNotNullable(BuiltInParameter.DPART_AREA_COMPUTED);
        }

        /// <summary>
        /// Wraps the single id in a one-item list for the batch validity check; a null element is
        /// never valid.
        /// </summary>
        public static bool IsElementValidForPartCreation(Element element)
        {
            if (element != null)
            {
                return PartUtils.AreElementsValidForCreateParts(element.Document, new List<ElementId>() { element.Id });
            }

            return false;
        }

        /// <summary>
        /// Creates parts for one valid element and regenerates so the new parts can be queried,
        /// then returns its leaf parts through GetAllParts. Invalid elements and any failure give
        /// an empty list.
        /// </summary>
        public static List<Part> CreateParts(Element element)
        {
            List<Part> parts = new List<Part>();
            try
            {
                if (IsElementValidForPartCreation(element))
                {
                    PartUtils.CreateParts(element.Document, new List<ElementId>() { element.Id });
                    DocumentRefreshUtils.RegenerateDocument(element.Document);
                    parts = GetAllParts(element);
                }
            }
            catch { }

            return parts;
        }

        /// <summary>
        /// Writes hide to the part's excluded parameter and returns the setter's result.
        /// </summary>
        public static bool HidePart(this Part x, bool hide)
        {
            return x.SetParameterValue(BuiltInParameter.DPART_EXCLUDED, hide);
        }

        public static bool IsPartExcluded(Part part)
        {
            return part.GetParameterValueAsBooleanNotNullable(BuiltInParameter.DPART_EXCLUDED);
        }

        /// <summary>
        /// Normal should be XYZ.BasisY for walls
        /// </summary>
        /// <param name="normal"></param>
        /// <param name="layerPart"></param>
        public static PlanarFace GetPartFrontFace(XYZ normal, Part layerPart)
        {
            // Collects every face of the part together with the transform the helper reports for
            // them, then picks the front face from that set.
            var faces = FaceUtils.GetFacesAll(layerPart, out Transform identityTransform, true, false);
            return GetPartFrontFace(faces, identityTransform, normal);
        }

        /// <summary>
        /// Normal should be XYZ.BasisY for walls
        /// </summary>
        public static PlanarFace GetPartFrontFace(List<Face> partFaces, Transform partFacesTransform, XYZ frontVector)
        {
            // Candidates are the planar faces the helper matches to frontVector; this first area
            // order is superseded by the final sort below.
            List<PlanarFace> frontFaces =
                FaceUtils.FindPlannarFacesByDirection(frontVector, partFacesTransform, partFaces)
                .OrderBy(x => x.Area)
                .ToList();

            /// we have an special case here.
            if (partFacesTransform == null)
            {
                // Only the comparer vector uses this identity fallback; the face filter above
                // already received the transform as passed, possibly null.
                partFacesTransform = Transform.Identity;
            }

            // The inverse transform maps the front vector into the same coordinates as the face
            // origins. The faces are then ordered by origin with a comparer built on this vector,
            // ties are broken by area, and the last face is returned, or null when no face
            // matched.
            var FreestNormal = partFacesTransform.Inverse.OfVector(frontVector);

            /// we have to get the most front face (those big and still exterior
            /// (see wall 2052599 which is sloped and comes after the cut all
            /// its exterior faces when comforming front (0, 1) will be (0, 0.985, -0.174), (0, 0.94, -0.342)  
            /// by sorting the list and picking the last it i guessnt do the trick
            return frontFaces
                .OrderBy(x => x.Origin, new XYZ_ByDirectionComparer(FreestNormal))
                .ThenBy(x => x.Area)
                .ToList()
                .LastOrDefault();
        }

        /// <summary>
        /// Normal should be XYZ.BasisY for walls
        /// </summary>
        public static PlanarFace GetPartFrontFace(List<Face> partFaces, XYZ frontVector)
        {
            // A null transform makes the main overload use the identity.
            return GetPartFrontFace(partFaces, null, frontVector);
        }

        public static ElementId GetPartMaterialId(Part part)
        {
            return part.GetParameterValueAsElementId(BuiltInParameter.STRUCTURAL_MATERIAL_PARAM);
        }

        public static Material GetPartMaterial(Part part)
        {
            Material material = null;
            ElementId id = GetPartMaterialId(part);
            // An invalid id means no material is assigned and the result stays null; an id that
            // resolves to something other than a Material also gives null.
            if (id != ElementId.InvalidElementId)
            {
                material = part?.Document.GetElement(id) as Material;
            }
            return material;
        }

        /// <summary>
        /// Maps the PartMaker's source ids to elements and keeps only those that are Parts. A maker
        /// without a document, or any failure, yields an empty list.
        /// </summary>
        public static List<Part> GetParts(this PartMaker partMaker)
        {
            var list = new List<Part>();
            try
            {
                if (partMaker?.Document != null)
                {
                    var sourceIds = partMaker.GetSourceElementIds()?.Select(x => x.HostElementId).ToList();
                    list = sourceIds.Select(id => partMaker.Document.GetElement(id) as Part).Where(p => p != null).ToList();
                }
            }
            catch { }
            return list;
        }

        /// The whole idea here is to create sketchPlane on the most horizontal plane.
        /// for instance the following fails(not least robust) but it was the only answer i got from autodesk
        /// <param name="doc">Document.</param>
        /// <param name="plane">Plane.</param>
        public static SketchPlane GetPartDivisionSketchPlane(Document doc, Plane plane)
        {
            var angle = AngleUtils.GetSmallestAngle(XYZ.BasisZ, plane.Normal);
            // Snaps nearly horizontal planes to exactly horizontal. An angle under 1.3 degrees
            // (about 0.0227 rad) to BasisZ is replaced by a plane with normal BasisZ through the
            // same origin. For example, a normal tilted 1 degree (0.0175 rad) is snapped, while
            // one tilted 2 degrees (0.0349 rad) is kept.
            if (angle < Math.PI * 1.3 / 180)
            {
                plane = Plane.CreateByNormalAndOrigin(XYZ.BasisZ, plane.Origin);
            }

            return SketchPlane.Create(doc, plane);
        }
    }
}
