/*
 * Reads Revit geometry from elements. GetDefaultOptions builds the geometry Options, and
 * GetGeometryElement fetches an element's GeometryElement with them. Other helpers unwrap a
 * GeometryInstance into its symbol or instance geometry, find the geometry object on a family
 * instance's host face, classify an element by where its solid faces lie, read its first instance
 * transform, and flatten its geometry into a list. Most fetchers catch every exception and return
 * null instead. The class keeps no state, so the methods can be called in any order.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System;
using System.Collections.Generic;

namespace LanmeNo.Geometry
{
    public enum ElementGeometryType
    {
        /// <summary>
        /// GetElementGeometryType returns this when it finds faces both in the element's own solids
        /// and inside instance geometry, or finds none at all.
        /// </summary>
        Undefined,
        /// <summary>
        /// GetElementGeometryType never returns this value, nor Solid, Both,
        /// FamilyInstanceNoTwoMasterFace or Face_CollectorFaces.
        /// </summary>
        Instance,
        Solid,
        Both,
        /// <summary>The faces stand only in the geometry of a family symbol's instance.</summary>
        GeometryInstance,
        /// <summary>The faces stand in more than one solid of the element's own geometry.</summary>
        SolidsUnion,
        FamilyInstanceNoTwoMasterFace,
        /// <summary>A face search that keeps horizontal faces only; no element is of this kind.</summary>
        Horizontal,
        Face_CollectorFaces,
        /// <summary>The faces stand in one solid of the element's own geometry.</summary>
        Face_GeoSolidFaces
    }
    /// <summary>
    /// Static helpers; several are extension methods on Element, GeometryObject, GeometryInstance
    /// or FamilyInstance.
    /// </summary>
    public static class GeometryObjectUtils
    {
        #region GetGeometryElement
        /// <summary>
        /// Default options are built only when opt is null; a caller's opt is used as given, so the
        /// flag, detail level and view arguments are then ignored. Any exception, such as a null
        /// element, yields null.
        /// </summary>
        public static GeometryElement GetGeometryElement(Element element, Autodesk.Revit.Creation.Application appCreate,
            Options opt = null, bool computeReferences = true, bool includeNotVisible = false, ViewDetailLevel viewDetailLevel = ViewDetailLevel.Fine, View view = null)
        {
            GeometryElement oGeomElem = null;
            try
            {
                if (opt is null)
                {
                    opt = GetDefaultOptions(appCreate, computeReferences, includeNotVisible, viewDetailLevel, view);
                }
                oGeomElem = element.get_Geometry(opt);

            }
            catch { oGeomElem = null; }
            return oGeomElem;
        }
        /// <summary>
        /// Reaches the creation application through the document, so callers holding only a
        /// Document get the same options.
        /// </summary>
        public static Options GetDefaultOptions(Document doc, bool computeReferences = true, bool includeNotVisible = false, ViewDetailLevel viewDetailLevel = ViewDetailLevel.Fine, View view = null)
        {
            return GetDefaultOptions(doc.Application.Create, computeReferences, includeNotVisible, viewDetailLevel, view);
        }
        /// <summary>
        /// Exactly one of DetailLevel or View is set: a view, when given, decides what geometry is
        /// extracted and viewDetailLevel is dropped.
        /// </summary>
        public static Options GetDefaultOptions(Autodesk.Revit.Creation.Application appCreate, bool computeReferences = true, bool includeNotVisible = false, ViewDetailLevel viewDetailLevel = ViewDetailLevel.Fine, View view = null)
        {
            Options oOption = appCreate.NewGeometryOptions();
            oOption.ComputeReferences = computeReferences;
            if (view is null)
            {
                oOption.DetailLevel = viewDetailLevel;
            }
            else
            {
                oOption.View = view;
            }
            oOption.IncludeNonVisibleObjects = includeNotVisible;
            return oOption;
        }
        /// <summary>
        /// Extension form that takes the creation application from the element's own document.
        /// </summary>
        public static GeometryElement GetGeometryElement(this Element element, Options opt = null, bool computeReferences = true, bool includeNotVisible = false, ViewDetailLevel viewDetailLevel = ViewDetailLevel.Fine, View view = null)
        {
            return GetGeometryElement(element, element.Document.Application.Create, opt, computeReferences, includeNotVisible, viewDetailLevel, view);
        }
        #endregion GetGeometryElement

        #region GetSymbolGeometryElementFromGeometryInstance
        /// <summary>
        /// Returns the symbol's geometry in the family's own coordinates, or null for a null
        /// instance or a failed call.
        /// </summary>
        public static GeometryElement GetSymbolGeometryElementFromGeometryInstance(GeometryInstance geometryInstance)
        {
            try
            {
                if (geometryInstance != null)
                {
                    return geometryInstance.GetSymbolGeometry();
                }
            }
            catch { }
            return null;
        }
        /// <summary>
        /// Any object that is not a GeometryInstance becomes null through the cast and so returns
        /// null.
        /// </summary>
        public static GeometryElement GetSymbolGeometryElementFromGeometryInstance(GeometryObject geometryObject)
        {
            return GetSymbolGeometryElementFromGeometryInstance(geometryObject as GeometryInstance);
        }
        /// <summary>
        /// t is assigned before GetSymbolGeometry runs, so it holds the instance transform even if
        /// that call throws. On null input t keeps the caller's value.
        /// </summary>
        public static GeometryElement GetSymbolGeometryElementFromGeometryInstance(GeometryInstance geometryInstance, ref Transform t)
        {
            try
            {
                if (geometryInstance != null)
                {
                    t = geometryInstance.Transform;
                    return geometryInstance.GetSymbolGeometry();
                }
            }
            catch { }
            return null;
        }
        /// <summary>
        /// Extension form; GetTransformFromElementGeometry calls it only for the transform it
        /// writes.
        /// </summary>
        public static GeometryElement GetSymbolGeometryElementFromGeometryInstance(this GeometryObject geometryObject, ref Transform t)
        {
            return GetSymbolGeometryElementFromGeometryInstance(geometryObject as GeometryInstance, ref t);
        }

        #endregion

        #region GetInstanceGeometryElementFromGeometryInstance
        /// <summary>
        /// Unlike the symbol variant, this returns geometry already placed in model coordinates by
        /// the instance transform.
        /// </summary>
        public static GeometryElement GetInstanceGeometryElementFromGeometryInstance(this GeometryInstance geometryInstance)
        {
            try
            {
                if (geometryInstance != null)
                {
                    return geometryInstance.GetInstanceGeometry();
                }
            }
            catch { }
            return null;
        }
        public static GeometryElement GetInstanceGeometryElementFromGeometryInstance(this GeometryObject geometryObject)
        {
            return GetInstanceGeometryElementFromGeometryInstance(geometryObject as GeometryInstance);
        }
        #endregion

        #region GetGeometryObjectFromFamilyInstanceHostByHostFace
        /// <summary>
        /// Resolves the HostFace reference on the host element. When Host is null, the host is
        /// looked up from the element id in HostFace instead. The result is null when no host is
        /// found or any step throws.
        /// </summary>
        public static GeometryObject GetGeometryObjectFromFamilyInstanceHostByHostFace(this FamilyInstance familyInstance)
        {
            try
            {
                var host = familyInstance.Host ?? GetHostFromHostFace(familyInstance);

                return host?.GetGeometryObjectFromReference(familyInstance.HostFace);
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Prefers the element named by HostFace's element id. When HostFace is null or its id is
        /// invalid, it falls back to Host.
        /// </summary>
        private static Element GetHostFromHostFace(this FamilyInstance familyInstance)
        {
            try
            {
                if (familyInstance.HostFace != null && familyInstance.HostFace.ElementId != ElementId.InvalidElementId)
                {
                    return familyInstance.Document.GetElement(familyInstance.HostFace.ElementId);
                }

                return familyInstance.Host;
            }
            catch (Exception)
            {
            }

            return null;
        }

        #endregion

        /// <summary>
        /// Scans only the top level of the element's geometry, read with fine detail and
        /// references. A Solid with at least one face sets the solid flag and adds one to the
        /// count. A GeometryInstance sets the instance flag if any solid in its instance geometry
        /// has a face; nested instances are not opened. Example: two face-bearing solids and no
        /// instances give SolidsUnion, one gives Face_GeoSolidFaces, and faces in both places give
        /// Undefined.
        /// </summary>
        public static ElementGeometryType GetElementGeometryType(Element oElement)
        {
            ElementGeometryType etGeometryType = ElementGeometryType.Undefined;
            bool bIsSolidGeometry = false;
            bool bIsInstanceGeometry = false;
            int solidsWithFaces = 0;

            GeometryElement oGeomElem = GetGeometryElement(oElement);
            if (oGeomElem != null)
            {
                foreach (GeometryObject oGeomObj in oGeomElem)
                {
                    if (oGeomObj is Solid)
                    {
                        Solid oSolid = (Solid)oGeomObj;
                        if (oSolid.Faces != null)
                        {
                            bool hasFace = false;
                            FaceArrayIterator itFace = oSolid.Faces.ForwardIterator();
                            while (itFace.MoveNext())
                            {
                                if (itFace.Current is Face)
                                {
                                    bIsSolidGeometry = true;
                                    hasFace = true;
                                }
                            }
                            // Counts solids rather than faces, so a single solid with six faces
                            // still counts as one.
                            if (hasFace)
                                solidsWithFaces++;
                        }
                    }
                    // Not an else branch, but a Solid is never also a GeometryInstance, so at most
                    // one branch runs per object.
                    if (oGeomObj is GeometryInstance)
                    {
                        GeometryElement oGeomElem2 = ((GeometryInstance)oGeomObj).GetInstanceGeometry();
                        if (oGeomElem2 != null)
                        {
                            foreach (GeometryObject oGeomObj2 in oGeomElem2)
                            {
                                if (oGeomObj2 is Solid)
                                {
                                    Solid oSolid = (Solid)oGeomObj2;
                                    if (oSolid.Faces != null)
                                    {
                                        FaceArrayIterator itFace = oSolid.Faces.ForwardIterator();
                                        while (itFace.MoveNext())
                                        {
                                            if (itFace.Current is Face)
                                            {
                                                Face oFace = (Face)itFace.Current;
                                                bIsInstanceGeometry = true;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Both flags set, or neither set, fall through and leave Undefined.
            if (bIsInstanceGeometry == true && bIsSolidGeometry == false)
                etGeometryType = ElementGeometryType.GeometryInstance;
            if (bIsInstanceGeometry == false && bIsSolidGeometry == true)
                etGeometryType = solidsWithFaces > 1 ? ElementGeometryType.SolidsUnion : ElementGeometryType.Face_GeoSolidFaces;
            return etGeometryType;
        }
        /// <summary>
        /// Returns the transform of the first top-level GeometryInstance, or null when there is
        /// none or an exception is caught.
        /// </summary>
        public static Transform GetTransformFromElementGeometry(Autodesk.Revit.ApplicationServices.Application application, Element oElement)
        {
            Transform t = null;
            try
            {
                GeometryElement oGeomElem = GetGeometryElement(oElement, application.Create);
                if (oGeomElem != null)
                {
                    foreach (GeometryObject oGeomObj in oGeomElem)
                    {
                        if (oGeomObj != null && oGeomObj is GeometryInstance)
                        {
                            // The returned geometry is thrown away; the call is made only for the
                            // transform it writes into t.
                            GetSymbolGeometryElementFromGeometryInstance(oGeomObj, ref t);
                            if (t != null)
                                break;
                        }
                    }
                }
            }
            catch { }
            return t;
        }
        /// <summary>
        /// Searches only the top level and does not enter instances; it returns the first Line
        /// whose Reference is non-null, else null. References exist only if the geometry was read
        /// with ComputeReferences.
        /// </summary>
        public static Line GetFirstLineWithreference(GeometryElement geometryObject)
        {
            Line oLineRet = null;
            foreach (GeometryObject gO in geometryObject)
            {
                if (gO is Line)
                {
                    Line gOLine = gO as Line;
                    if (gOLine.Reference != null)
                    {
                        oLineRet = gOLine;
                        break;
                    }
                }
            }
            return oLineRet;
        }
        /// <summary>
        /// Flattens geometry in order: each top-level non-instance object is added, and each
        /// GeometryInstance is replaced in place by its symbol contents. When opt is null, options
        /// are built here with references and fine detail, and without a view. No exception is
        /// caught in this method.
        /// </summary>
        public static List<GeometryObject> GetAllGeometryObjects(this Element oElement, Options opt = null)
        {
            List<GeometryObject> oRet = new List<GeometryObject>();
            if (opt is null)
            {
                opt = oElement.Document.Application.Create.NewGeometryOptions();
                opt.ComputeReferences = true;
                opt.DetailLevel = ViewDetailLevel.Fine;
            }
            GeometryElement oGeomElem = oElement.get_Geometry(opt);
            if (oGeomElem != null)
            {
                foreach (GeometryObject oGeomObj in oGeomElem)
                {
                    if (oGeomObj is GeometryInstance)
                    {
                        // Nested objects come from symbol geometry, so they stay in family
                        // coordinates and no transform is applied; the list can mix coordinate
                        // systems.
                        GetAllGeometryObjects(oRet, oGeomObj);
                    }
                    else
                    {
                        oRet.Add(oGeomObj);
                    }
                }
            }
            return oRet;
        }

        /// <summary>
        /// Recurses depth-first through instances within instances and appends their leaf objects
        /// to the shared list. An object that is not a GeometryInstance, or a null symbol geometry,
        /// adds nothing.
        /// </summary>
        private static void GetAllGeometryObjects(List<GeometryObject> objects, GeometryObject obj)
        {
            GeometryInstance oGeomInst = obj as GeometryInstance;
            if (oGeomInst != null)
            {
                GeometryElement oGeomElemTmp = oGeomInst.GetSymbolGeometry();
                if (oGeomElemTmp != null)
                {
                    foreach (GeometryObject oGeomObjTmp in oGeomElemTmp)
                    {
                        if (oGeomObjTmp is GeometryInstance)
                        {
                            GetAllGeometryObjects(objects, oGeomObjTmp);
                        }
                        else
                        {
                            objects.Add(oGeomObjTmp);
                        }
                    }
                }
            }
        }
    }
}
