/*
 * Wraps a Revit element, or an element reached through a linked model, as a host object with a
 * box-like frame of length, width and height lines, and answers geometric queries in that frame.
 * Construct stores the element, reads the facing orientation, builds the three dimension lines
 * from the tessellated edges of the element's faces, orients them by the location and facing
 * directions, and then records cut capability and the real length line. Later queries for faces,
 * bounding planes, reference directions and side lookup all read those lines. GetObjectHost picks
 * the concrete subclass from the element's category and class. Neighbour searches are cached per
 * instance and category, and gravity-point failures are published through a static shared error
 * manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.CollectionExtensions;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.Utilities.Extensions;
using ElementHostStorage = LanmeNo.ElementExtentions.StorageClasses.ElementOrLinkedElement;
using LanmeNo.WorkshopDrawings.Model;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.View.SmartDetailsErrorLogItem;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.View.SmartDetailsErrorLigItem;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using LanmeNo.Revit.Extentions.GravityPoint;
using LanmeNo.Common.Infrastructure.Common;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using LanmeNo.Revit.Extentions.GravityPoint.Rebar;
using LanmeNo.Revit.InsertExtensions.Insertion.Validators;
using LanmeNo.ElementUtils.PartUtilities;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Utils.SmartAssemblySpecific;
using LanmeNo.Revit.InsertExtensions.Common.ExtensionMethods;
using LocationHost = LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.Location;
using LanmeNo.Revit.InsertExtensions.Model.Hosts;
using LanmeNo.Revit.InsertExtensions.Intersections.Validators;

namespace LanmeNo.Revit.InsertExtensions.Model.Base
{
    public abstract class ElementHost : ElementHostBase
    {
        protected ElementHostStorage _element;
        protected Line _realLengthLocationLine;
        /// <summary>
        /// Facing orientation taken from GetFacingOrientation during Construct; it orients the
        /// width line and feeds the reference-direction and dimension-plane math.
        /// </summary>
        protected XYZ gd;
        /// <summary>
        /// Filled lazily by OriginalLocationLine on first read and kept for the life of the object.
        /// </summary>
        protected Line _originalLocationLine;

        /// <summary>
        /// Read once in Construct; later changes to the element are not reflected by CanBeCut.
        /// </summary>
        bool _canBeCut;
        protected bool TopByProject;

        /// <summary>
        /// Per-category caches of neighbour ids keyed by the category value as long; both
        /// dictionaries are created in Construct, so a subclass using the empty constructor must
        /// call Construct before any neighbour search.
        /// </summary>
        Dictionary<long, List<ElementId>> _aroundCurveElements;
        Dictionary<long, List<ElementId>> _aroundElements;
        /// <summary>
        /// Search distance used for each entry of _aroundElements, so a cached list is reused only
        /// for the same distance.
        /// </summary>
        Dictionary<long, double> _aroundElementsDistances = new Dictionary<long, double>();

        private Document _currentProjectDocument;

        public abstract XYZ GetFacingOrientation();
        public abstract Line GetLocationLine();
        /// <summary>
        /// Faces whose edge points define the dimension lines; subclasses may narrow this to a
        /// subset of the element's faces.
        /// </summary>
        protected virtual List<Face> DimensionFaces => FaceUtils.GetFacesAll(_element.Instance);
        /// <summary>
        /// Local frame of the element; GetReferenceDirection applies its inverse before working,
        /// and the default identity leaves vectors unchanged.
        /// </summary>
        protected virtual Transform _transform => Transform.Identity;

        /// <summary>
        /// Does no setup at all: the element is not stored and no lines or caches exist until the
        /// subclass calls Construct itself.
        /// </summary>
        public ElementHost(Element element, Document currentProjectDocument, bool conctructorWithNoConstructCalled)
        {

        }

        /// <summary>
        /// CurrentProjectDocument and TopByProject are set before Construct so that overridden
        /// Initialize or SetDimensionLines can already read them.
        /// </summary>
        public ElementHost(Element element, Document currentProjectDocument, bool topByProject = false, bool constructorOverloadFix = false, bool calcByLocationLine = false)
        {
            CurrentProjectDocument = currentProjectDocument;
            TopByProject = topByProject;
            Construct(element, currentProjectDocument, calcByLocationLine);
        }

        /// <summary>
        /// Order matters: the element must be stored before the facing is read, the facing must
        /// exist before the dimension planes are built, and the real length line needs the finished
        /// length and height lines.
        /// </summary>
        protected void Construct(Element element, Document currentProjectDocument, bool calcByLocLine = false)
        {
            if (element == null) throw new Exception("Host element cannot be null.");

            Initialize(element, currentProjectDocument);

            gd = GetFacingOrientation();

            SetDimensionLines(calcByLocLine);

            _aroundCurveElements = new Dictionary<long, List<ElementId>>();
            _aroundElements = new Dictionary<long, List<ElementId>>();

            _canBeCut = InstanceVoidCutUtils.CanBeCutWithVoid(_element.Instance);


            // HasMeasures comes from the base class; when it is false RealLengthLocationLine stays
            // null.
            if (HasMeasures) _realLengthLocationLine = GetRealLengthLocationLine();
        }

        public ElementHostStorage Element { get => _element; protected set => _element = value; }

        public Line RealLengthLocationLine => _realLengthLocationLine;
        public Line OriginalLocationLine
        {
            get
            {
                if (_originalLocationLine == null)
                    _originalLocationLine = GetOriginalLocationLine();
                return _originalLocationLine;
            }
        }
        /// <summary>
        /// Sizes are the lengths of the dimension lines, so they reflect the element's tessellated
        /// geometry and not its parameters.
        /// </summary>
        public double Height => _heightCurve.ApproximateLength;
        public double Width => _widthCurve.ApproximateLength;
        public double Length => _lengthCurve.ApproximateLength;

        public XYZ FacingDirection { get => gd; private set => gd = value; }
        /// <summary>
        /// Used to orient the height line; subclasses can return a different side vector, and by
        /// default it equals the facing direction.
        /// </summary>
        public virtual XYZ FacingToLeft => gd;
        public virtual bool IsFacesInsideHost => false;
        public virtual bool IsFacingFlipped() => false;
        public virtual bool IsHandFlipped() => false;

        public virtual bool CanBeCut => _canBeCut;

        /// <summary>
        /// Rebuilt from the element's geometry on each read, so repeated access returns a new list
        /// each time.
        /// </summary>
        public override List<FaceAndTransfom> AllFaces => FaceUtils.GetFacesAndTransformAll(_element.Instance).ToList();

        /// <summary>
        /// Throws if the element has no category.
        /// </summary>
        public override BuiltInCategory Category => (BuiltInCategory)Element.Instance.Category.Id.IntOrLong();
        public Document CurrentProjectDocument { get => _currentProjectDocument; set => _currentProjectDocument = value; }

        /// <summary>
        /// Takes the faces on which the line lies and prefers one whose normal is parallel to the
        /// given direction; if none matches it falls back to the first such face, and returns null
        /// only when no face qualifies.
        /// </summary>
        public FaceAndTransfom GetFaceOnLine(Line line, XYZ faceSearchingDirection)
        {
            var faces = GetFacesOnLine(line);
            var result = faces.FirstOrDefault(f => f.GetNormal().AreParallel(faceSearchingDirection));
            if (result == null)
            {
                if (faces.Count > 0) return faces.First();
                return null;
            }
            return result;
        }

        public void Regenerate()
        {
            Element.CurrentProjectDocument.Regenerate();
        }

        /// <summary>
        /// Assumes a straight location curve; subclasses without one override this, because
        /// Construct uses it to build the length plane.
        /// </summary>
        public virtual XYZ GetLocationLineDirection()
        {
            return ((_element.Instance.Location as LocationCurve).Curve as Line).Direction;
        }

        /// <summary>
        /// Finds other instances of the same category whose geometry touches this element's model
        /// bounding box; the element itself and type elements are excluded, and no margin is added
        /// to the box.
        /// </summary>
        public override List<Element> GetElementsInBoundingBox()
        {
            var bb = _element.Instance.get_BoundingBox(null);
            var filter = new BoundingBoxIntersectsFilter(bb.Min.GetOutline(bb.Max));
            var collector = new FilteredElementCollector(_element.Instance.Document);
            return collector.WherePasses(filter)
                            .Excluding(new List<ElementId> { _element.Instance.Id })
                            .OfCategory((BuiltInCategory)_element.Instance.Category.Id.IntOrLong())
                            .WhereElementIsNotElementType()
                            .ToList();
        }

        /// <summary>
        /// Result is cached per category with no distance key, so every later call for that
        /// category returns the first list even if the model changed.
        /// </summary>
        public IEnumerable<ElementId> GetAroundCurveElements(BuiltInCategory category)
        {
            if (_aroundCurveElements.ContainsKey((long)category)) return _aroundCurveElements[(long)category];

            var instance = Element.Instance;
            _ = LengthCurve;

            var outline = instance.get_BoundingBox(null).GetOutline();

            // The box is enlarged to 1.5 times its size so curve-driven neighbours just outside
            // the element are still found.
            outline.Scale(1.5);
            var doc = instance.Document;
            var excludedIDs = new List<ElementId> { instance.Id };
            var collector = new FilteredElementCollector(doc);
            ElementId ci = ElementIdWrapper.Create((long)category);

            var res = collector
                .WherePasses(new BoundingBoxIntersectsFilter(outline))
                .WhereElementIsNotElementType()
                .OfCategoryId(ci)
                .Excluding(excludedIDs)
                .WhereElementIsCurveDriven()
                .Where(e => e.IsValidObject)
                .Select(e => e.Id)
                .ToList();

            _aroundCurveElements.Add((long)category, res);

            return res;
        }

        /// <summary>
        /// A cached list is reused only when the category and distance both match; for example
        /// calls with 2.0, then 3.0, then 2.0 each query again, because each call overwrites the
        /// single entry for that category.
        /// </summary>
        public IEnumerable<ElementId> GetAroundElements(BuiltInCategory category, double maxSearchDistance)
        {
            if (_aroundElements.ContainsKey((long)category) && _aroundElementsDistances.TryGetValue((long)category, out var cachedDistance) && cachedDistance == maxSearchDistance) return _aroundElements[(long)category];

            var instance = Element.Instance;
            _ = LengthCurve;

            var outline = instance.get_BoundingBox(null).GetOutline();

            var doc = instance.Document;
            var excludedIDs = new List<ElementId> { instance.Id };
            var collector = new FilteredElementCollector(doc);
            ElementId ci = ElementIdWrapper.Create((long)category);

            // The distance is passed as the filter tolerance, which widens the outline by that
            // amount when positive.
            var res = collector
                .WherePasses(new BoundingBoxIntersectsFilter(outline, maxSearchDistance))
                .WhereElementIsNotElementType()
                .OfCategoryId(ci)
                .Excluding(excludedIDs)
                .Where(e => e.IsValidObject)
                .Where(e => !IsPartAndIsSplit(e))
                .Select(e => e.Id)
                .ToList();

            _aroundElements[(long)category] = res;
            _aroundElementsDistances[(long)category] = maxSearchDistance;

            return res;
        }

        public static bool IsPartAndIsSplit(Element e)
        {
            if (!(e is Part)) return false;

            return (e as Part).IsPartSplit();
        }


        /// <summary>
        /// Maps a direction to the side of the host it points to: along the width line is Back,
        /// against it Front, along the length line Right, against it Left, along the height line
        /// Top, against it Bottom; any other direction gives null. The tests compare whole vectors,
        /// so the direction must be unit length to match.
        /// </summary>
        public LocationHost? GetLocationSearch(XYZ direction, Line lengthCurve = null, Line heightCurve = null)
        {
            if (lengthCurve == null) lengthCurve = LengthCurve;
            if (heightCurve == null) heightCurve = HeightCurve;

            // The width check always uses the host's own WidthCurve, while length and height can
            // be replaced by the caller's lines.
            if (direction.IsAlmostEqualTo(WidthCurve.Direction)) return LocationHost.Back;
            if (direction.IsAlmostEqualTo(-WidthCurve.Direction)) return LocationHost.Front;
            if (direction.IsAlmostEqualTo(lengthCurve.Direction)) return LocationHost.Right;
            if (direction.IsAlmostEqualTo(-lengthCurve.Direction)) return LocationHost.Left;
            if (direction.IsAlmostEqualTo(heightCurve.Direction)) return LocationHost.Top;
            if (direction.IsAlmostEqualTo(-heightCurve.Direction)) return LocationHost.Bottom;
            return null;
        }

        /// <summary>
        /// Regenerates the document, prepares rebar solids for the elements hosted by this one,
        /// then computes the centre of gravity; the rebar preparation is undone in the finally
        /// block even if the calculation throws.
        /// </summary>
        public override XYZ GetGravityPoint()
        {
            try
            {
                _element.Instance.Document.RegenerateDocument();
                var gravityManager = new GravityPointManager();


                var test = new NoSolidRebarMassFreeView(_element.Instance.Document);
                test.PreGravityMassCalculation(_element.Instance.FindElementsHostetByElement(_element.Instance.Document));
                gravityManager.SetRebarSolidProvider(test.GetRebarSolidFunc());

                var errors = new List<Tuple<ElementId, Element, GravityPointManager.GravityPointMissinCommponent, GravityPointManager.GravityPointErroLogItemTextData>>();

                XYZ point;
                try
                {
                    // Only elements accepted by the smart-assembly filter take part; a null result
                    // from the manager leaves point null.
                    point = gravityManager.CalculateGravityPoint(_element.Instance.Document, SmartConnectionsGlobalTransaction.Transaction, true, _element.Instance, ref errors, e => SmartAssemblyUtils.IsElementAllowedForGravityPointCalculation(e))?.Point;
                }
                finally
                {
                    test.PostGravityMassCalculation();
                }

                // Errors are published to the shared static list only on failure with reported
                // components; any other outcome clears that list, so it always describes the most
                // recent call.
                if (point == null && errors.Count > 0)
                {
                    SmartDetailsErrorManager.LastGravityPointErrors = errors;
                    try
                    {
                        // A failure to write the log entry is swallowed so it cannot hide the null
                        // result.
                        SmartDetailsErrorLoger.LogItems.Add(new SmartDetailsErrorLogItem(_element.Instance, "Gravity Point Caculation Failed", SDReportItemType.Error, "xxx", null));
                    }
                    catch (Exception)
                    {

                    }
                }
                else
                {
                    SmartDetailsErrorManager.LastGravityPointErrors = new List<Tuple<ElementId, Element, GravityPointManager.GravityPointMissinCommponent, GravityPointManager.GravityPointErroLogItemTextData>>();
                }
                return point;
            }
            catch (Exception ex)
            {
                try
                {
                    SmartDetailsErrorLoger.LogItems.Add(new SmartDetailsErrorLogItem(_element.Instance, "Gravity Point Caculation Failed", SDReportItemType.Error, ex.Message, null));
                }
                catch (Exception)
                {

                }
            }
            return null;
        }

        /// <summary>
        /// Casts the searching line through the element's faces and returns the face hit farthest
        /// from the line's start point, with that point as the out value; null when nothing is hit.
        /// </summary>
        public override FaceAndTransfom GetFarestFace(Line searchingLine, out XYZ intersectionPoint)
        {
            var option = new Options();
            option.ComputeReferences = true;
            var intersectionResult = searchingLine.FindIntersectionsWithFaces(_element.Instance, option);
            var farestPoint = GetFarestPoint(searchingLine.GetEndPoint(0), intersectionResult.Select(x => x.Point));
            intersectionPoint = farestPoint;
            //handling edge artefacts

            if (intersectionPoint != null)
            {
                // When several hits share the farthest point, the line passes through an edge or
                // corner; the face whose normal is parallel to the line, in either sense, is
                // preferred over the adjacent faces.
                if (intersectionResult.Count > 1 && intersectionResult.FindAll(x => x.Point.IsTwoPointsEqual(farestPoint)).Count > 1)
                {
                    for (int i = 0; i < intersectionResult.Count; i++)
                    {
                        if (intersectionResult[i].Point.IsTwoPointsEqual(farestPoint) && intersectionResult[i].Face.GetNormal().IsVectorsEqualAnySide(searchingLine.Direction))
                        {
                            return intersectionResult[i].Face;
                        }
                    }
                }
            }

            // Otherwise, or when no face faces the line, the first hit at the farthest point is
            // returned.
            var index = intersectionResult.FindIndex(x => x.Point.IsTwoPointsEqual(farestPoint));
            if (index >= 0) return intersectionResult.ElementAt(index).Face;
            return null;
        }

        /// <summary>
        /// Default host accepts every insertion; subclasses return validators specific to their
        /// element type.
        /// </summary>
        public virtual IInsertionValidator GetInsertionValidator(SDRule rule)
        {
            return new EmptyValidator();
        }




        public static ElementHost GetObjectHost(ElementHostStorage element, bool topByProject = false, bool calcByLocationLine = false)
        {
            return GetObjectHost(element.Instance, element.CurrentProjectDocument, topByProject, calcByLocationLine);
        }
        public static ElementHost GetObjectHost(Element element, bool topByProject = false, bool calcByLocationLine = false)
        {
            return GetObjectHost(element, element?.Document, topByProject, calcByLocationLine);
        }
        /// <summary>
        /// Chooses the host class by testing category and class in a fixed order, so earlier tests
        /// win: windows before parts and panels, structural foundations with a point location
        /// before columns, and any remaining family instance last. Only walls, structural framing
        /// and generic models use calcByLocationLine, and only curve-based framing uses
        /// topByProject. A null element or any constructor exception yields null, as does an
        /// element that matches no test.
        /// </summary>
        public static ElementHost GetObjectHost(Element element, Document currentProjectDocument, bool topByProject = false, bool calcByLocationLine = false)
        {
            try
            {
                var ec = element.Category?.Id.IntOrLong();
                if (ec == (long)BuiltInCategory.OST_Windows) return new WindowHost(element as FamilyInstance, currentProjectDocument);
                if (element is Part) return new PartHost(element as Part, currentProjectDocument);
                if (element is Panel) return new CurtainPanelHost(element as Panel, currentProjectDocument);
                if (element is MEPCurve) return new MepHost(element as MEPCurve, currentProjectDocument);
                if (element.GetBuiltinCategoryOfElement().IfFabricationParts()) return new FabricationMepHost(element as FabricationPart, currentProjectDocument);
                if (element is Wall) return new WallHost(element as Wall, currentProjectDocument, calcByLocationLine);
                if (element is Floor) return new FloorHost(element as Floor, currentProjectDocument);
                if (element is RoofBase) return new RoofHost(element as RoofBase, currentProjectDocument);
                if (element is WallFoundation) return new WallFoundationHost(element as WallFoundation, currentProjectDocument);
                if (ec == (long)BuiltInCategory.OST_StructuralFoundation && element.Location is LocationPoint && element is FamilyInstance) return new PointBasedFamilyInstanceHeightBasisZ(element as FamilyInstance, currentProjectDocument);
                if (IsStrColumnHostSmartDetails(element)) return new StrColumnHost(element as FamilyInstance, currentProjectDocument);
                if (ec == (long)BuiltInCategory.OST_StructuralFraming && element.Location is LocationCurve) return new StructuralFramingHost(element as FamilyInstance, currentProjectDocument, topByProject, calcByLocationLine);
                // Point-based framing always gets topByProject false, whatever the caller passed.
                if (ec == (long)BuiltInCategory.OST_StructuralFraming && element.Location is LocationPoint) return new FamilyInstanceHost(element as FamilyInstance, currentProjectDocument, false, calcByLocationLine);
                if (ec == (long)BuiltInCategory.OST_GenericModel && element is FamilyInstance) return new GenericModelHost(element as FamilyInstance, currentProjectDocument, calcByLocationLine);
                if (element.Location is LocationPoint && element is FamilyInstance) return new PointBasedHost(element as FamilyInstance, currentProjectDocument);
                if (element is FamilyInstance) return new FamilyInstanceHost(element as FamilyInstance, currentProjectDocument);
            }
            catch
            {

            }
            return null;
        }

        /// <summary>
        /// True for a family instance in the structural column category with a point location; any
        /// exception, such as from a null element, gives false.
        /// </summary>
        public static bool IsStrColumnHostSmartDetails(Element element)
        {
            try
            {
                var ec = element.Category?.Id.IntOrLong();
                return ec == (long)BuiltInCategory.OST_StructuralColumns && element.Location is LocationPoint && element is FamilyInstance;
            }
            catch
            {

            }
            return false;
        }



        /// <summary>
        /// Overridable so subclasses can store a different element or document; Construct calls it
        /// before anything reads _element.
        /// </summary>
        protected virtual void Initialize(Element element, Document currentProjectDocument)
        {
            _element = new ElementHostStorage(element, currentProjectDocument);
        }

        /// <summary>
        /// With topByProject, the result is built from project-level searching directions: for side
        /// locations, minus the cross product of the project top direction and the face direction;
        /// for top and bottom, the cross product of the project back direction and the face
        /// direction. If that project direction is zero, or the location is not in either group,
        /// the zero vector is returned.
        /// </summary>
        public XYZ GetReferenceDirection(XYZ faceSearchingDirection, LocationHost location, IPlaceOnHostSideValidator placeOnHostSideValidator, bool topByProject)
        {
            if (topByProject)
            {
                var tc = XYZ.Zero;
                switch (location)
                {
                    case LocationHost.Back:
                    case LocationHost.Front:
                    case LocationHost.Left:
                    case LocationHost.Right:
                    case LocationHost.LeftUp:
                    case LocationHost.RightUp:
                        var ds = GetSearchingDirectionsByProject(LocationHost.Top).FirstOrDefault();
                        if (!ds.IsVectorsEqual(XYZ.Zero)) tc = ds.CrossProduct(faceSearchingDirection).Negate().Normalize();
                        break;
                    case LocationHost.Top:
                    case LocationHost.Bottom:
                    case LocationHost.TopLeft:
                        var ds2 = GetSearchingDirectionsByProject(LocationHost.Back).FirstOrDefault();
                        if (!ds2.IsVectorsEqual(XYZ.Zero)) tc = ds2.CrossProduct(faceSearchingDirection).Normalize();
                        break;
                }

                return tc;
            }
            else
            {
                // Otherwise the face direction and the length and height lines are moved into the
                // element's local frame before the host-level calculation.
                var inverseTransform = _transform.Inverse;
                var xIn = inverseTransform.OfVector(faceSearchingDirection);
                var xLengthCurve = inverseTransform.OfLine(_lengthCurve);
                var xWidthCurve = inverseTransform.OfLine(_heightCurve);
                return GetReferenceDirection(xIn, xLengthCurve, xWidthCurve, location, placeOnHostSideValidator, topByProject);
            }
        }

        protected virtual XYZ GetReferenceDirection(XYZ faceSearchingDirection, Line lengthCurve, Line heightCurve, LocationHost location, IPlaceOnHostSideValidator placeOnHostSideValidator, bool topByProject)
        {
            return GetReferenceDirectionElementHostLevel(faceSearchingDirection, lengthCurve, heightCurve, location, placeOnHostSideValidator, topByProject);
        }

        /// <summary>
        /// Reference direction in the face plane. The side is taken from the face direction itself
        /// when it matches an axis, else from the given location. For sides it is the height
        /// direction crossed with the face direction; with height Z and face direction Y that gives
        /// -X. For top and bottom it is the normal of the length-height plane crossed with the face
        /// direction; with length X, height Z and face Z the normal is -Y and the result is -X.
        /// </summary>
        protected XYZ GetReferenceDirectionElementHostLevel(XYZ faceSearchingDirection, Line lengthCurve, Line heightCurve, LocationHost location, IPlaceOnHostSideValidator placeOnHostSideValidator, bool topByProject)
        {
            var tc = new XYZ();

            var retVal = GetLocationSearch(faceSearchingDirection, lengthCurve, heightCurve) ?? location;

            switch (retVal)
            {
                case LocationHost.Back:
                case LocationHost.Front:
                case LocationHost.Left:
                case LocationHost.Right:
                case LocationHost.LeftUp:
                case LocationHost.RightUp:
                    tc = heightCurve.Direction.CrossProduct(faceSearchingDirection).Normalize();
                    break;
                case LocationHost.Top:
                case LocationHost.Bottom:
                case LocationHost.TopLeft:
                    tc = lengthCurve.Direction.CrossProduct(heightCurve.Direction).Normalize().CrossProduct(faceSearchingDirection).Normalize();
                    // When the face direction is parallel to that normal the cross product is
                    // zero, so the height and then the length direction are tried, each negated.
                    if (tc.IsVectorsEqual(XYZ.Zero))
                    {
                        tc = heightCurve.Direction.CrossProduct(faceSearchingDirection).Negate().Normalize();
                        if (tc.IsVectorsEqual(XYZ.Zero))
                        {
                            tc = lengthCurve.Direction.CrossProduct(faceSearchingDirection).Negate().Normalize();
                        }
                    }
                    break;
            }
            // Locations in neither group return the zero vector.
            return tc;
        }




        protected virtual void SetDimensionLines(bool calcByLocLine)
        {
            SetDimensionLinesElementHostLevel(calcByLocLine);
        }
        /// <summary>
        /// Builds three planes through the origin: normal to the facing, to the location direction,
        /// and to their cross product. When the facing is perpendicular to the location direction,
        /// each pair meets along one axis: face and width planes along the location direction,
        /// length and face planes along direction×facing, width and length planes along the facing.
        /// </summary>
        protected void SetDimensionLinesElementHostLevel(bool calcByLocLine)
        {
            var direction = GetLocationLineDirection();
            var origin = new XYZ();
            var facePlane = PlaneUtils.NewPlane(gd, origin);
            var lengthPlane = PlaneUtils.NewPlane(direction, origin);
            var widthPlane = PlaneUtils.NewPlane(direction.CrossProduct(gd), origin);
            var points = GetAllPointsInGeometry();

            _lengthCurve = GetDimensionLine(facePlane, widthPlane, points);

            if (calcByLocLine)
            {
                // With calcByLocLine the length line is recomputed from the location line instead
                // of from the geometry points.
                _lengthCurve = GetDimensionLineOnCenter(facePlane, widthPlane, GetLocationLine());
            }

            _heightCurve = GetDimensionLine(lengthPlane, facePlane, points);
            _widthCurve = GetDimensionLine(widthPlane, lengthPlane, points);


            // Without measures Center is not set and the lines are neither moved nor reoriented.
            if (!HasMeasures) return;
            Center = GetCenterPoint(_lengthCurve, _widthCurve, _heightCurve, origin);
            MoveDimensionLinesToPoint(Center);
            ReverseDimensionLinesIfNeeded(direction);
        }
        /// <summary>
        /// Collects edge tessellation points of the dimension faces; the comparer merges vertices
        /// shared by neighbouring faces so each position appears once.
        /// </summary>
        protected virtual HashSet<XYZ> GetAllPointsInGeometry()
        {
            var points = new HashSet<XYZ>(_pointEqualityComparer);
            var faces = DimensionFaces;
            foreach (var face in faces)
            {
                foreach (EdgeArray edgeArray in face.EdgeLoops)
                {
                    foreach (Edge edge in edgeArray)
                    {
                        edge.Tessellate().ForEachExt(p => points.Add(p));
                    }
                }
            }

            return points;
        }

        /// <summary>
        /// Uses the height value from GetH and falls back to a "Thickness" instance or type
        /// parameter when that value is zero.
        /// </summary>
        protected double GetHeightParameterValue()
        {
            var h = _element.Instance.GetH();
            if (h == 0) h = ParameterUtilsAc.GetParameterValueInstaceOrTypeDoubleNotNulable(_element.Instance, "Thickness");
            return h;
        }

        protected double GetWidthParameterValue()
        {
            return _element.Instance.GetB();
        }

        /// <summary>
        /// Flips lines so length runs along the location direction, width along the facing and
        /// height along the location direction crossed with FacingToLeft; with location X and
        /// FacingToLeft Y the height line is made to point along Z.
        /// </summary>
        void ReverseDimensionLinesIfNeeded(XYZ locationLineDirection)
        {
            XYZ creaateNormalVector = locationLineDirection.CrossProduct(FacingToLeft);

            if (!locationLineDirection.IsAlmostEqualTo(_lengthCurve.Direction))
                _lengthCurve = _lengthCurve.ReverseLine();

            if (!gd.IsAlmostEqualTo(_widthCurve.Direction))
                _widthCurve = _widthCurve.ReverseLine();

            if (!creaateNormalVector.IsAlmostEqualTo(_heightCurve.Direction))
                _heightCurve = _heightCurve.ReverseLine();
        }

        /// <summary>
        /// Projects the length line onto a plane through the location line's midpoint normal to the
        /// height direction, then onto one normal to the facing, so it keeps the geometric extent
        /// but lies on the location line's height and facing offset.
        /// </summary>
        Line GetRealLengthLocationLine()
        {
            var emStart = GetLocationLine().GetCenter();
            var emHeightPlaneTemp = PlaneUtils.NewPlane(_heightCurve.Direction, emStart);
            var emWidthPlaneTemp = PlaneUtils.NewPlane(GetFacingOrientation(), emStart);
            var newLocationLineTemp = ProjectionUtils.LineProjectationOnPlane(emHeightPlaneTemp, _lengthCurve);
            newLocationLineTemp = ProjectionUtils.LineProjectationOnPlane(emWidthPlaneTemp, newLocationLineTemp);
            return newLocationLineTemp;
        }

        /// <summary>
        /// Falls back to the length line for elements without a location curve.
        /// </summary>
        Line GetOriginalLocationLine()
        {
            var locCrv = _element.Instance.Location as LocationCurve;
            if (locCrv == null) return LengthCurve;
            return (Line)locCrv.Curve;
        }

        /// <summary>
        /// Keeps only faces whose Intersect result with the line is Subset or Superset; faces with
        /// other results are dropped.
        /// </summary>
        List<FaceAndTransfom> GetFacesOnLine(Line line)
        {
            var faces = FaceUtils.GetFacesAndTransformAll(_element.Instance).ToList();

            var result = new List<FaceAndTransfom>();

            foreach (var face in faces)
            {
                var res = face.Intersect(line);

                if (res == SetComparisonResult.Subset || res == SetComparisonResult.Superset)
                    result.Add(face);
            }

            return result;
        }


        /// <summary>
        /// Builds the six side planes, each through an end of the matching dimension line. Each
        /// pair of opposite planes trades ends when the connection-logic direction (top, left, or
        /// left×top) disagrees with that line's direction, so the sides follow the connection logic
        /// and not the raw line ends.
        /// </summary>
        public SixBoundingPlanes GetBoundingPlanes()
        {
            var topDirection = GetTopLeftDirectionConnectionLogic(out var leftDirection);

            // Each of these directions yields exactly one plane, so First cannot fail here.
            Plane bottom = GetElementPlane(ConnectionDirection.Bottom, CurveUtils.GetEndPoint(HeightCurve, 1)).First();
            Plane top = GetElementPlane(ConnectionDirection.Top, CurveUtils.GetEndPoint(HeightCurve, 0)).First();
            Plane back = GetElementPlane(ConnectionDirection.Back, CurveUtils.GetEndPoint(WidthCurve, 0)).First();
            Plane front = GetElementPlane(ConnectionDirection.Front, CurveUtils.GetEndPoint(WidthCurve, 1)).First();
            Plane left = GetElementPlane(ConnectionDirection.Left, CurveUtils.GetEndPoint(LengthCurve, 0)).First();
            Plane right = GetElementPlane(ConnectionDirection.Right, CurveUtils.GetEndPoint(LengthCurve, 1)).First();
            if (!VectorUtils.IsVectorPointingToSide(topDirection, HeightCurve.Direction))
            {
                bottom = GetElementPlane(ConnectionDirection.Bottom, CurveUtils.GetEndPoint(HeightCurve, 0)).First();
                top = GetElementPlane(ConnectionDirection.Top, CurveUtils.GetEndPoint(HeightCurve, 1)).First();
            }
            if (VectorUtils.IsVectorPointingToSide(leftDirection, WidthCurve.Direction))
            {
                back = GetElementPlane(ConnectionDirection.Back, CurveUtils.GetEndPoint(WidthCurve, 1)).First();
                front = GetElementPlane(ConnectionDirection.Front, CurveUtils.GetEndPoint(WidthCurve, 0)).First();
            }
            if (!VectorUtils.IsVectorPointingToSide(leftDirection.CrossProduct(topDirection), LengthCurve.Direction))
            {
                left = GetElementPlane(ConnectionDirection.Left, CurveUtils.GetEndPoint(LengthCurve, 1)).First();
                right = GetElementPlane(ConnectionDirection.Right, CurveUtils.GetEndPoint(LengthCurve, 0)).First();
            }

            return new SixBoundingPlanes(bottom, top, back, front, left, right);
        }

        /// <summary>
        /// Planes through Center, which is only set when the host has measures.
        /// </summary>
        public virtual List<Plane> GetElementPlane(ConnectionDirection connectionDirection)
        {
            var origin = Center;
            return GetElementPlane(connectionDirection, origin);
        }
        /// <summary>
        /// Back and front use the connection-logic left direction, bottom and top the top
        /// direction, left and right the length line; combined values return both opposite planes,
        /// and the remaining listed values return an empty list.
        /// </summary>
        protected List<Plane> GetElementPlane(ConnectionDirection connectionDirection, XYZ origin)
        {
            var topLeftDir = GetTopLeftDirectionConnectionLogic(out var leftDirection);
            var result = new List<Plane>();

            switch (connectionDirection)
            {
                case ConnectionDirection.Back:
                case ConnectionDirection.BackWithOffset:
                    result.Add(PlaneUtils.NewPlane(leftDirection, origin));
                    break;
                case ConnectionDirection.Front:
                case ConnectionDirection.FrontWithOffset:
                    result.Add(PlaneUtils.NewPlane(-leftDirection, origin));

                    break;
                case ConnectionDirection.Bottom:
                    result.Add(PlaneUtils.NewPlane(topLeftDir, origin));
                    break;
                case ConnectionDirection.Top:
                    result.Add(PlaneUtils.NewPlane(-topLeftDir, origin));
                    break;
                case ConnectionDirection.BottomTop:
                    result.Add(PlaneUtils.NewPlane(topLeftDir, origin));
                    result.Add(PlaneUtils.NewPlane(-topLeftDir, origin));
                    break;
                case ConnectionDirection.BackFront:
                    result.Add(PlaneUtils.NewPlane(leftDirection, origin));
                    result.Add(PlaneUtils.NewPlane(-leftDirection, origin));
                    break;
                case ConnectionDirection.Left:
                    result.Add(PlaneUtils.NewPlane(-LengthCurve.Direction, origin));
                    break;
                case ConnectionDirection.Right:
                    result.Add(PlaneUtils.NewPlane(LengthCurve.Direction, origin));
                    break;
                case ConnectionDirection.SegmentPlane:
                    result.Add(PlaneUtils.NewPlane(LengthCurve.Direction, origin));
                    result.Add(PlaneUtils.NewPlane(-LengthCurve.Direction, origin));
                    break;

                case ConnectionDirection.Center:
                case ConnectionDirection.Center2D:
                case ConnectionDirection.LeftUp:
                case ConnectionDirection.LeftDown:
                case ConnectionDirection.RightDown:
                case ConnectionDirection.RightUp:
                case ConnectionDirection.TopLeft:
                    break;
            }

            return result;

        }

        public virtual Outline GetOutline()
        {
            return Element.Instance.GetOutline();
        }

        public virtual List<ElementId> GetHostId()
        {
            return new List<ElementId> { Element.Instance.Id };
        }


        /// <summary>
        /// For an element in a linked model, converts geometry from the link to the current
        /// project; for a local element the input object itself is returned.
        /// </summary>
        public Curve ToModelCoordinates(Curve curve)
        {
            if (Element.LinkedInstance != null) return Element.LinkedInstance.TransformCurveToModel(curve);
            else return curve;
        }

        public Line ToModelCoordinates(Line line)
        {
            if (Element.LinkedInstance != null) return Element.LinkedInstance.TransformCurveToModel(line) as Line;
            else return line;
        }

        public XYZ ToModelCoordinates(XYZ p)
        {
            if (Element.LinkedInstance != null) return Element.LinkedInstance.TransformPointToCurrentModel(p);
            else return p;
        }
        public List<XYZ> ToModelCoordinates(List<XYZ> points)
        {
            // The list overload returns a new list for linked elements but the same list
            // otherwise, so callers should not rely on getting a copy.
            if (Element.LinkedInstance != null) return points.Select(p => Element.LinkedInstance.TransformPointToCurrentModel(p))
                    .ToList();
            else return points;
        }
        /// <summary>
        /// Directions go through a separate vector transform rather than the point one.
        /// </summary>
        public XYZ ToModelCoordinatesVector(XYZ vec)
        {
            if (Element.LinkedInstance != null) return Element.LinkedInstance.TransformVecToCurrentModel(vec);
            else return vec;
        }





    }
}
