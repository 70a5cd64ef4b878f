/*
 * Collects the faces of a Revit element's solids and caches them with their transforms, stable
 * reference strings, source solids and, optionally, lines. It works in one of two modes: every
 * positive-volume solid, including solids inside geometry instances' symbol geometry, or only the
 * single largest-volume solid. The constructor runs the collection once. The Faces and
 * FacesAndTransforms getters then call Refresh, which regenerates the document. If the first
 * cached face can no longer be read, Refresh re-reads the geometry with the same options and mode
 * and swaps in faces whose stable reference string matches a cached one. The static lookup methods
 * build those key/face pairs the same way as the collectors, so the keys line up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Geometry;
using LanmeNo.Geometry.SolidUtils;
using Autodesk.Revit.DB;

namespace LanmeNo.ElementUtils.GeometryUtils
{
    /// <summary>
    /// This class allows for copied geometry that is compatible with all Autodesk Revit document editing tasks such of solid subtractions, unions, intersections, and
    /// face projections.
    /// </summary>
    public class CopiedGeometryHelper : IDisposable
    {
        /// <summary>
        /// Holds each accepted face with the transform that places it in model space,
        /// index-parallel to _Faces; both lists are filled in the same loop iteration.
        /// </summary>
        private List<FaceAndTransfom> _FacesAndTransforms;
        /// <summary>
        /// Backing list for Faces; the getter refreshes it, but direct reads of this field do not.
        /// </summary>
        public List<Face> _Faces;
        /// <summary>
        /// In max-solid mode this is the largest solid's transform. In all-solids mode it is the
        /// transform of the last geometry instance that contributed a face. It is null when nothing
        /// qualified.
        /// </summary>
        public Transform T;
        /// <summary>
        /// Supplies either its detail level or itself to every Options object built here, so it
        /// must not be null.
        /// </summary>
        public View V;
        /// <summary>
        /// Element geometry read by the last GetFacesAllSolids run, kept after the method returns.
        /// </summary>
        public GeometryElement oGeometry;
        /// <summary>
        /// Symbol geometry of the most recently visited geometry instance; each instance overwrites
        /// it.
        /// </summary>
        public GeometryElement oGeometryElement;
        public Element oElement;
        /// <summary>
        /// FALSE default, uses document detail level for geometry options.  TRUE
        /// chooses the active view detail level in geometry options.
        /// </summary>
        public static bool SM_USE_VIEW_Geometry;
        /// <summary>
        /// Chooses both the collector GetFacesAll runs and the lookup RefreshByReferences uses, so
        /// changing it after construction makes the two disagree until GetFacesAll is called again.
        /// </summary>
        public bool USE_SINGLE_SOLID_WITH_MAX_VOLUME;
        /// <summary>
        /// Set only by the constructor; when false, Lines stays empty.
        /// </summary>
        private bool _getLines;

        /// <summary>
        /// Retrieves a valid list of faces.  This property refreshes the faces before 
        /// returning them.
        /// </summary>
        public List<Face> Faces
        {
            // Refresh runs on every read, so each access can regenerate the document.
            get
            {
                Refresh();
                return _Faces;
            }
            // Assigning bypasses Refresh and replaces the list the refresh writes into by index.
            set => _Faces = value;
        }

        /// <summary>
        /// Getter refreshes faces and transforms before returning anything.
        /// </summary>
        public List<FaceAndTransfom> FacesAndTransforms
        {
            get
            {
                Refresh();
                return _FacesAndTransforms;
            }
            set => _FacesAndTransforms = value;
        }
        /// <summary>
        /// Stable reference strings of accepted faces that had a Reference; faces without one add
        /// nothing here.
        /// </summary>
        public List<string> References { get; set; }

        /// <summary>
        /// Revit FaceArray copy of the accepted faces, in the same order as _Faces.
        /// </summary>
        public FaceArray aFaces = new();

        /// <summary>
        /// A list of solids associated with the faces.
        /// </summary>
        public List<Solid> aSolids = new();

        /// <summary>
        /// Collected solids; only written in this class.
        /// </summary>
        private List<GeometryObject> gObjects = new();

        /// <summary>
        /// A list of lines, in case the GetLines flag is set to TRUE. Not populated otherwise. 
        /// </summary>
        public List<Line> Lines = new();

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="oElement"></param>
        /// <param name="v"></param>
        /// <param name="getLines"></param>
        /// <param name="useSingleSolid"></param>
        public CopiedGeometryHelper(Element oElement, View v, bool getLines = false, bool useSingleSolid = false)
        {
            USE_SINGLE_SOLID_WITH_MAX_VOLUME = useSingleSolid;
            V = v;
            _getLines = getLines;
            this.oElement = oElement;
            // Collection runs immediately, so the element's document and the view must be usable
            // at construction time.
            GetFacesAll();
        }

        public void GetFacesAll()
        {
            // Clearing these first keeps a repeated call from appending to the previous run's
            // results; _Faces, _FacesAndTransforms and References are reset inside the chosen
            // collector.
            aFaces = new();
            aSolids = new();
            gObjects = new();
            Lines = new();
            if (!USE_SINGLE_SOLID_WITH_MAX_VOLUME)
                GetFacesAllSolids();
            else
                GetMaxSolid();
        }
        /// <summary>
        /// Keeps only the faces of the largest solid, each paired with that solid's transform.
        /// </summary>
        public void GetMaxSolid()
        {
            _Faces = new List<Face>();
            _FacesAndTransforms = new List<FaceAndTransfom>();
            References = new List<string>();
            T = null;
            // Options mirror the other collectors and lookups, which keeps their reference strings
            // comparable.
            var opt = oElement.Document.Application.Create.NewGeometryOptions();
            opt.ComputeReferences = true;
            // When false, only the view's detail level is used; when true, the view itself drives
            // visibility and detail.
            if (!SM_USE_VIEW_Geometry)
            {
                opt.DetailLevel = V.DetailLevel;
            }
            else
            {
                opt.View = V;
            }
            List<SolidAndTransform> solids = new List<SolidAndTransform>();
            SolidExtensionUtils.GetSolidsAndTransforms(this.oElement, ref solids, true, opt);
            // Picks the largest volume. OrderByDescending is stable, so with volumes 5, 9 and 9
            // the first 9 in list order wins. An empty list gives null and leaves everything
            // empty.
            var sAndt = solids.OrderByDescending(x => x.Solid.Volume).FirstOrDefault();
            if (sAndt != null)
            {
                T = sAndt.T;
                if (sAndt.Solid.Faces != null)
                {
                    gObjects.Add(sAndt.Solid);
                    aSolids.Add(sAndt.Solid);
                    FaceArrayIterator iterFaces = sAndt.Solid.Faces.ForwardIterator();
                    while (iterFaces.MoveNext())
                    {
                        // HermiteFace entries are excluded here, but the refresh lookups do not
                        // exclude them.
                        if (AllowFace(iterFaces))
                        {
                            Face oFace = (Face)iterFaces.Current;
                            _Faces.Add(oFace);
                            // Every face of this solid shares the one transform sAndt.T.
                            _FacesAndTransforms.Add(new FaceAndTransfom(oFace, sAndt.T));
                            aFaces.Append(oFace);
                            if (oFace.Reference != null)
                            {
                                References.Add(oFace.Reference.ConvertToStableRepresentation(oElement.Document));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// True only when the current item is a Face that is not a HermiteFace.
        /// </summary>
        private static bool AllowFace(FaceArrayIterator iterFaces)
        {
            return iterFaces.Current is Face && !(iterFaces.Current is HermiteFace);
        }

        /// <summary>
        /// Walks top-level geometry and one level of geometry-instance symbol geometry; nested
        /// instances deeper than that are not visited.
        /// </summary>
        public void GetFacesAllSolids()
        {
            _Faces = new List<Face>();
            _FacesAndTransforms = new List<FaceAndTransfom>();
            References = new List<string>();
            T = null;
            var opt = oElement.Document.Application.Create.NewGeometryOptions();
            opt.ComputeReferences = true;
            if (!SM_USE_VIEW_Geometry)
            {
                opt.DetailLevel = V.DetailLevel;
            }
            else
            {
                opt.View = V;
            }

            // Read with ComputeReferences on, so faces carry references that can be turned into
            // stable strings.
            oGeometry = oElement.get_Geometry(opt);

            if (oGeometry != null)
            {
                // Removes oGeometry from the finalization queue, so its finalizer does not run
                // when it is collected.
                GC.SuppressFinalize(oGeometry);
                foreach (GeometryObject oObject in oGeometry)
                {
                    if (oObject is Solid)
                    {
                        Solid oSolid = (Solid)oObject;
                        // Solids whose Volume is zero or negative are skipped, so they contribute
                        // no faces.
                        if ((oSolid.Faces != null) && (oSolid.Volume > 0))
                        {
                            gObjects.Add(oSolid);
                            aSolids.Add(oSolid);
                            FaceArrayIterator iterFaces = oSolid.Faces.ForwardIterator();
                            while (iterFaces.MoveNext())
                            {
                                if (AllowFace(iterFaces))
                                {
                                    Face oFace = (Face)iterFaces.Current;
                                    _Faces.Add(oFace);
                                    // Top-level solids are already in model coordinates, so they
                                    // get the identity transform.
                                    _FacesAndTransforms.Add(new FaceAndTransfom(oFace, Transform.Identity));
                                    aFaces.Append(oFace);
                                    if (oFace.Reference != null)
                                    {
                                        References.Add(oFace.Reference.ConvertToStableRepresentation(oElement.Document));
                                    }
                                }
                            }
                        }

                    }
                    if (oObject is Line && _getLines)
                    {
                        {
                            Lines.Add(oObject as Line);
                        }
                    }

                    //get instance geometry


                    if (oObject is GeometryInstance)
                    {
                        GeometryInstance gInst = (GeometryInstance)oObject;

                        // Symbol geometry is in the symbol's own coordinates; gInst.Transform,
                        // stored with each face, maps it into the model.
                        oGeometryElement = gInst.GetSymbolGeometry();

                        if (oGeometryElement != null)
                        {
                            foreach (GeometryObject oSubGeometryObject in oGeometryElement)
                            {
                                if (oSubGeometryObject is Solid)
                                {
                                    Solid oSolid = (Solid)oSubGeometryObject;
                                    if ((oSolid.Faces != null) & (oSolid.Volume > 0))
                                    {
                                        gObjects.Add(oSolid);
                                        aSolids.Add(oSolid);
                                        FaceArrayIterator iterFaces = oSolid.Faces.ForwardIterator();
                                        while (iterFaces.MoveNext())
                                        {
                                            if (AllowFace(iterFaces))
                                            {
                                                Face oFace = (Face)iterFaces.Current;
                                                _Faces.Add(oFace);
                                                _FacesAndTransforms.Add(new FaceAndTransfom(oFace, gInst.Transform));
                                                aFaces.Append(oFace);
                                                if (oFace.Reference != null)
                                                {
                                                    References.Add(oFace.Reference.ConvertToStableRepresentation(oElement.Document));
                                                }
                                                // Reassigned for every accepted face, so with
                                                // several instances T ends as the last one's
                                                // transform.
                                                T = gInst.Transform;
                                            }
                                        }
                                    }
                                }
                                if (oSubGeometryObject is Line && _getLines)
                                {
                                    {
                                        Lines.Add(oSubGeometryObject as Line);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Nothing is released; calling Dispose leaves every cached list intact.
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// Keeps the cached faces usable after model changes. Any exception is swallowed and the
        /// lists are returned as they stand.
        /// </summary>
        public void Refresh()
        {
            try
            {
                //just in case something is out of date!
                DocumentRefreshUtils.RegenerateDocument(oElement.Document);

                // Refresh by reference runs only when the first face's read fails or no faces are
                // cached.
                if (IsRefreshNeeded())
                    RefreshByReferences();
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Swaps stale faces for fresh ones with an equal stable reference string, leaving
        /// unmatched entries as they were.
        /// </summary>
        private void RefreshByReferences()
        {
            try
            {
                var dicReferenceKeyFace = new List<Tuple<string, FaceAndTransfom>>();

                // Uses the lookup matching the mode that filled the cache, so keys are compared
                // like for like.
                if (!USE_SINGLE_SOLID_WITH_MAX_VOLUME)
                    dicReferenceKeyFace = GetFacesReferenceAllFaces(oElement, V);
                else
                    dicReferenceKeyFace = GetFacesReferenceMaxSolid(oElement, V);

                //now refresh:
                for (int i = 0; i < References.Count; i++)
                {
                    // The index i pairs References[i] with _Faces[i] and _FacesAndTransforms[i].
                    // That pairing holds when every accepted face produced a reference.
                    string r = References[i];
                    try
                    {
                        // Linear search taking the first match. With References ["a","b"] and
                        // fresh keys only "b", just index 1 is replaced.
                        var get = dicReferenceKeyFace.Find(x => x.Item1 == r);
                        if (get != null)
                        {
                            _Faces[i] = get.Item2.Face;
                            try
                            {
                                _FacesAndTransforms[i] = get.Item2;
                            }
                            catch
                            {
                                //ignore
                            }
                        }
                    }
                    catch
                    {
                        // ignored
                    }
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Reading EdgeLoops on a face that regeneration has invalidated throws, which counts as
        /// needing a refresh.
        /// </summary>
        private bool IsRefreshNeeded()
        {
            //test whether the first cached face is still usable. 
            try
            {
                // An empty list also falls through to true, so every access then re-reads
                // geometry, though with no references nothing is replaced.
                if (_Faces.Count > 0)
                {
                    double dtest = _Faces[0].EdgeLoops.Size;
                    return false;
                }
            }
            catch
            {
                //ignore
            }
            return true;
        }

        /// <summary>
        /// Returns a list of face and its unique reference key for the element, regardless of validity.  
        /// </summary>
        /// <param name="oElement"></param>
        /// <returns></returns>
        public static List<Tuple<string, FaceAndTransfom>> GetFacesReferenceAllFaces(Element oElement, View V)
        {
            // Unlike GetFacesAllSolids, this keeps zero-volume solids and HermiteFaces and
            // collects no lines. Faces without a Reference are keyed by an empty string so they
            // are still returned.
            var returnFaces = new List<Tuple<string, FaceAndTransfom>>();
            var opt = oElement.Document.Application.Create.NewGeometryOptions();
            opt.ComputeReferences = true;
            if (!SM_USE_VIEW_Geometry)
            {
                opt.DetailLevel = V.DetailLevel;
            }
            else
            {
                opt.View = V;
            }
            GeometryElement oGeometry = oElement.get_Geometry(opt);

            if (oGeometry != null)
            {
                foreach (GeometryObject oObject in oGeometry)
                {
                    if (oObject is Solid)
                    {
                        Solid oSolid = (Solid)oObject;
                        if ((oSolid.Faces != null))
                        {
                            FaceArrayIterator iterFaces = oSolid.Faces.ForwardIterator();
                            while (iterFaces.MoveNext())
                            {
                                if (iterFaces.Current is Face)
                                {
                                    Face oFace = (Face)iterFaces.Current;
                                    if (oFace.Reference != null)
                                    {
                                        // Top-level solid faces use the identity transform,
                                        // matching how GetFacesAllSolids stored them.
                                        returnFaces.Add(new Tuple<string, FaceAndTransfom>(oFace.Reference.ConvertToStableRepresentation(oElement.Document), new FaceAndTransfom(oFace, Transform.Identity)));
                                    }
                                    else
                                    {
                                        returnFaces.Add(new Tuple<string, FaceAndTransfom>("", new FaceAndTransfom(oFace, Transform.Identity)));
                                    }
                                }
                            }
                        }
                    }

                    //get instance geometry


                    if (oObject is GeometryInstance)
                    {
                        GeometryInstance gInst = (GeometryInstance)oObject;

                        GeometryElement oGeometryElement = gInst.GetSymbolGeometry();

                        if (oGeometryElement != null)
                        {
                            foreach (GeometryObject oSubGeometryObject in oGeometryElement)
                            {
                                if (oSubGeometryObject is Solid)
                                {
                                    Solid oSolid = (Solid)oSubGeometryObject;
                                    if ((oSolid.Faces != null))
                                    {
                                        FaceArrayIterator iterFaces = oSolid.Faces.ForwardIterator();
                                        while (iterFaces.MoveNext())
                                        {
                                            if (iterFaces.Current is Face)
                                            {
                                                Face oFace = (Face)iterFaces.Current;
                                                if (oFace.Reference != null)
                                                {
                                                    // Instance faces carry the instance transform,
                                                    // matching the cached pairs for the same face.
                                                    returnFaces.Add(new Tuple<string, FaceAndTransfom>(oFace.Reference.ConvertToStableRepresentation(oElement.Document), new FaceAndTransfom(oFace, gInst.Transform)));
                                                }
                                                else
                                                {
                                                    returnFaces.Add(new Tuple<string, FaceAndTransfom>("", new FaceAndTransfom(oFace, gInst.Transform)));
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return returnFaces;
        }
        /// <summary>
        /// Returns a list of face and its unique reference key for the element, regardless of validity.  
        /// </summary>
        /// <param name="oElement"></param>
        /// <returns></returns>
        public static List<Tuple<string, FaceAndTransfom>> GetFacesReferenceMaxSolid(Element oElement, View V)
        {
            // Re-runs the largest-volume selection, so after an edit a different solid may win and
            // fewer keys may match the cache.
            var returnFaces = new List<Tuple<string, FaceAndTransfom>>();
            var opt = oElement.Document.Application.Create.NewGeometryOptions();
            opt.ComputeReferences = true;
            if (!SM_USE_VIEW_Geometry)
            {
                opt.DetailLevel = V.DetailLevel;
            }
            else
            {
                opt.View = V;
            }
            List<SolidAndTransform> solids = new List<SolidAndTransform>();
            SolidExtensionUtils.GetSolidsAndTransforms(oElement, ref solids, true, opt);
            var sAndt = solids.OrderByDescending(x => x.Solid.Volume).FirstOrDefault();
            // Guards the null solid that GetMaxSolid does not check before reading Faces.
            if (sAndt != null && sAndt.Solid != null && sAndt.Solid.Faces != null)
            {
                FaceArrayIterator iterFaces = sAndt.Solid.Faces.ForwardIterator();
                while (iterFaces.MoveNext())
                {
                    if (iterFaces.Current is Face)
                    {
                        Face oFace = (Face)iterFaces.Current;
                        if (oFace.Reference != null)
                        {
                            returnFaces.Add(new Tuple<string, FaceAndTransfom>(oFace.Reference.ConvertToStableRepresentation(oElement.Document), new FaceAndTransfom(oFace, sAndt.T)));
                        }
                        else
                        {
                            returnFaces.Add(new Tuple<string, FaceAndTransfom>("", new FaceAndTransfom(oFace, sAndt.T)));
                        }
                    }
                }
            }
            return returnFaces;
        }
    }
}
