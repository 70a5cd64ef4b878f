/*
 * Combines several element measures into one composite measure so that a group can be dimensioned
 * as a whole. Construction needs at least one child; the children go into a private list that is
 * exposed as a read-only wrapper, and then the base Initialize runs. Vertex, reference and curve
 * queries walk the children in order and merge what each one returns. The farthest-point and
 * farthest-side queries compare the children's extreme points along a direction.
 * FilterOutElementsWithExcludeFromTotals drops flagged children and reruns the base set-up.
 */
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Comparers.Compasrison;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Base;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.ModelInterfaces;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Measurement = LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.Measurement;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Measure
{
    public class ElementsSystemMeasure : ElementMeasureBase
    {
	    /// <summary>
	    /// Mutable backing store; MeasureElements wraps it and is rebuilt whenever the list
	    /// changes.
	    /// </summary>
	    List<ElementMeasureBase> _measureElements;

	    /// <summary>
	    /// Maps each Revit element to a face measure through measureProvider and hands the results
	    /// to the main constructor.
	    /// </summary>
	    public ElementsSystemMeasure(
		    IEnumerable<Element> elements, Func<Element, ElementWithFaceMeasure> measureProvider, XYZ viewX, XYZ viewY) :
		    this(elements.Select(e => measureProvider(e)), viewX, viewY)
	    {
	    }

	    public ElementsSystemMeasure(
		    IEnumerable<ElementMeasureBase> measureElements, XYZ viewX, XYZ viewY) : base(viewX, viewY)
	    {
		    // Null or empty input throws before any state is set up.
		    if (measureElements == null || !measureElements.Any())
		    {
			    throw new ArgumentException("Count of elements must be greater than 0");
		    }

		    // The list must exist before Add, and Initialize is called only after Add has filled
		    // MeasureElements.
		    _measureElements = new List<ElementMeasureBase>();
		    Add(measureElements);
		    Initialize();
	    }
	    
	    public ReadOnlyCollection<ElementMeasureBase> MeasureElements { get; private set; }

	    /// <summary>
	    /// Flattens the children, so nested systems yield their own leaf measures and the result
	    /// holds only ElementMeasure items.
	    /// </summary>
	    public override IEnumerable<ElementMeasure > GetInnerMeasurables()
	    {
		    foreach (var element in MeasureElements)
		    {
			    foreach (var message in element.GetInnerMeasurables())
			    {
				    yield return message;
			    }
		    }
	    }

	    /// <summary>
	    /// Appends without removing duplicates, then refreshes the wrapper; Initialize is not rerun
	    /// here.
	    /// </summary>
	    public void Add(IEnumerable<ElementMeasureBase> measurables)
	    {
		    _measureElements.AddRange(measurables);
		    MeasureElements = _measureElements.AsReadOnly();
	    }

	    public void Add(ElementMeasureBase measurable)
	    {
		    Add(new[] { measurable });
	    }

	    /// <summary>
	    /// Removes face-measure children whose element, or its super component, has the boolean
	    /// parameter "Exclude from Total Measure" set to true. Any exception inside is swallowed,
	    /// so the caller gets no signal that it failed.
	    /// </summary>
	    public void FilterOutElementsWithExcludeFromTotals()
	    {
		    try
		    {
			    var old = _measureElements.Count;
			    var cnt = _measureElements.RemoveAll(x => x is ElementWithFaceMeasure &&
				                       (((x as ElementWithFaceMeasure).Element.Instance).GetParameterValueAsBooleanNotNullableInstanceOrType("Exclude from Total Measure") ||
                                       ((x as ElementWithFaceMeasure).Element.Instance as FamilyInstance).GetSuperComponentFromElement().GetParameterValueAsBooleanNotNullableInstanceOrType("Exclude from Total Measure")));
			    // Set-up is redone only when something was removed. If every child was removed
			    // (for example 3 of 3, so cnt equals old), the center captured beforehand is
			    // restored.
			    if (cnt > 0)
			    {
				    var oldc = Center;
                    MeasureElements = _measureElements.AsReadOnly();
				    ConstructorInit();
				    Initialize();
				    if (cnt == old)
				    {
					    SetCenter(oldc);
				    }
			    }
		    }
		    catch
		    {
		    }
	    }

	    /// <summary>
	    /// The composite's location is its LengthCurve.
	    /// </summary>
	    public override Curve GetLocationCurve()
	    {
		    return LengthCurve;
	    }

	    /// <summary>
	    /// Starts from Left and projects each side element's farthest point onto an unbound line
	    /// through the origin along direction; PointOrderComparer orders the projections. Only a
	    /// strictly greater projection replaces the current pick, so on a tie the earlier side is
	    /// kept.
	    /// </summary>
	    public override ElementWithFaceMeasure GetFarestSide(XYZ direction)
	    {
		    IComparer<XYZ> comparer = new PointOrderComparer(direction);
		    Line ray = Line.CreateUnbound(XYZ.Zero,direction);
		    
		    ElementWithFaceMeasure farest = Left;
		    XYZ farPointToDirect = farest.GetFarestPoint(direction);
		    XYZ projectedPoint = ProjectionUtils.GetPointProjected(ray, farPointToDirect);
		    foreach (var side in GetSideElements())
		    {
			    XYZ p = side.GetFarestPoint(direction);
			    XYZ projectedP = ProjectionUtils.GetPointProjected(ray, p);
			    if (comparer.Compare(projectedP, projectedPoint) > 0)
			    {
				    farPointToDirect = p;
				    projectedPoint = projectedP;
				    farest = side;
			    }
		    }
		    
		    return farest;
	    }

	    /// <summary>
	    /// Same scan as GetFarestSide, but returns the winning point instead of the side.
	    /// </summary>
	    public override XYZ GetFarestPoint(XYZ direction)
	    {
		    IComparer<XYZ> comparer = new PointOrderComparer(direction);
		    Line ray = Line.CreateUnbound(XYZ.Zero,direction);
		    
		    XYZ farPointToDirect = Left.GetFarestPoint(direction);
		    XYZ projectedPoint = ProjectionUtils.GetPointProjected(ray, farPointToDirect);
		    foreach (var side in GetSideElements())
		    {
			    XYZ p = side.GetFarestPoint(direction);
			    XYZ projectedP = ProjectionUtils.GetPointProjected(ray, p);
			    if (comparer.Compare(projectedP, projectedPoint) > 0)
			    {
				    farPointToDirect = p;
				    projectedPoint = projectedP;
			    }
		    }
		    
		    return farPointToDirect;
	    }

	    public override IEnumerable<XYZ> GetAllVertexes()
	    {
		    // The capacity is only a sizing hint; every child's vertexes are concatenated and
		    // duplicates are kept.
		    List<XYZ> vertexes = new List<XYZ>(MeasureElements.Count * 8);
		    foreach (var measureElement in MeasureElements)
		    {
			    vertexes.AddRange(measureElement.GetAllVertexes());
		    }

		    return vertexes;
	    }

	    /// <summary>
	    /// When two children give the same key (by the dictionary's default equality for XYZ), the
	    /// first child's reference is kept and later ones are ignored.
	    /// </summary>
	    public override IReadOnlyDictionary<XYZ, Reference> GetAllReferences()
	    {
		    Dictionary<XYZ, Reference> references = new Dictionary<XYZ, Reference>();
		    foreach (var measureElement in MeasureElements)
		    {
			    foreach (KeyValuePair<XYZ, Reference> pair in measureElement.GetAllReferences())
			    {
				    if (!references.ContainsKey(pair.Key))
				    {
					    references.Add(pair.Key, pair.Value);
				    }
			    }
		    }

		    return references;
	    }
	    
	    /// <summary>
	    /// A composite has no opening measurement of its own, so this returns null.
	    /// </summary>
	    public override Measurement GetOpeningMeasurements()
	    {
		    return null;
	    }

	    /// <summary>
	    /// Yields the two end points of each child's HeightCurve; the length and width versions
	    /// below do the same with their own curves.
	    /// </summary>
	    protected override IEnumerable<XYZ> GetHeightVertexes()
		    {
			    foreach (IMeasurable element in MeasureElements)
			    {
				    foreach (var vertex in element.HeightCurve.GetEnds())
				    {
					    yield return vertex;
				    }
			    }
		    }

		    protected override IEnumerable<XYZ> GetLengthVertexes()
		    {
			    foreach (IMeasurable element in MeasureElements)
			    {
				    foreach (var vertex in element.LengthCurve.GetEnds())
				    {
					    yield return vertex;
				    }
			    }
		    }
		
		    protected override IEnumerable<XYZ> GetWidthVertexes()
		    {
			    foreach (IMeasurable element in MeasureElements)
                {
				    foreach (var vertex in element.WidthCurve.GetEnds())
				    {
					    yield return vertex;
				    }
			    }
		    }
    }
}
