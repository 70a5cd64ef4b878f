/*
 * Describes an opening in a host as an outline box, an orientation vector, optional profile curves
 * and a category. It can be built from a Revit Opening, a family instance or raw curves.
 * CreateOpening picks the constructor by element type and keeps the result only when its outline
 * diagonal exceeds the application's short-curve tolerance; only then does it set the category
 * from the element's built-in category. ApplyTransform moves the outline, orientation and profile
 * into host coordinates and keeps the transform for later point and profile queries. The width
 * methods measure the opening along a location line.
 */
#region

using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Comparers;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;

#endregion

namespace LanmeNo.GeometryAnalyzer.DataClasses;

public class HostOpening
{
  private Element _opening;
  private Outline _openingOutline;
  private XYZ _orientation;
  private List<Curve> _profileCurves;

  public Element Opening
  {
    get => _opening;
    set => _opening = value;
  }

  public InsertCategory Category
  {
    get => _category;
    set => _category = value;
  }

  public Transform AppliedTransform { get; set; }

  public Outline OpeningOutline
  {
    get => _openingOutline;
    set => _openingOutline = value;
  }

  public XYZ Orientation
  {
    get => _orientation;
    set => _orientation = value;
  }

  public List<Curve> ProfileCurves
  {
    get => _profileCurves;
    set => _profileCurves = value;
  }


  /// <summary>
  /// Returns null when the element has no point location; otherwise returns the point mapped
  /// through the stored transform, if one is set.
  /// </summary>
  public XYZ LocationPointTransformed
  {
    get
    {
      if (Opening != null && Opening.Location is LocationPoint)
      {
        var pt = Opening.GetLocationPointPoint();
        if (AppliedTransform != null)
        {
          pt = AppliedTransform.OfPoint(pt);
        }

        return pt;
      }

      return null;
    }
  }

  /// <summary>
  /// Stays Undifiend unless a constructor or DefineCategory sets it; the curve constructor defaults
  /// it to System.
  /// </summary>
  private InsertCategory _category = InsertCategory.Undifiend;

  public HostOpening(Element opening)
  {
    _opening = opening;
  }

  /// <summary>
  /// The outline is derived from the curves at once, while the orientation is taken as given.
  /// </summary>
  public HostOpening(XYZ orientation, List<Curve> curves, InsertCategory category = InsertCategory.System)
  {
    _category = category;
    _orientation = orientation;
    _profileCurves = curves;
    _openingOutline = curves.GetOutline();
  }

  /// <summary>
  /// Copies every value except the profile curves, which stay null in the copy.
  /// </summary>
  public HostOpening(HostOpening ho)
  {
    Category = ho.Category;
    AppliedTransform = ho.AppliedTransform;
    Opening = ho.Opening;
    OpeningOutline = ho.OpeningOutline;
    Orientation = ho.Orientation;
  }

  public HostOpening(Opening opening) : this(opening as Element)
  {
    // For a rectangular boundary the two BoundaryRect corners become the outline directly;
    // otherwise the outline is computed from the boundary curves.
    if (opening.IsRectBoundary)
    {
      XYZ[] boundaryRect = opening.BoundaryRect.ToArray();
      var minimumPoint = opening.BoundaryRect[0];
      var maximumPoint = opening.BoundaryRect[1];
      _openingOutline = new Outline(minimumPoint, maximumPoint);
    }
    else
    {
      _openingOutline = opening.BoundaryCurves.GeOutline();
    }

    if (_openingOutline != null)
    {
      var curveList = opening.BoundaryCurves.ToList();
      Curve boundaryCurvesContainer = null;
      Curve crossingCurvesContainer = null;
      // Looks for two boundary curves sharing a point. The cross product of their directions away
      // from that point is the opening normal; curves leaving along +X and +Z give -Y.
      curveList.FindConnectedCurves(curveList, ref boundaryCurvesContainer, ref crossingCurvesContainer);
      if (boundaryCurvesContainer != null && crossingCurvesContainer != null)
      {
        var connectionPoint = boundaryCurvesContainer.GetConnectionPoint(crossingCurvesContainer, 0.0001);
        var vectorFromPoint = boundaryCurvesContainer.GetVectorFromPoint(connectionPoint);
        var vectorFromPoint2 = crossingCurvesContainer.GetVectorFromPoint(connectionPoint);
        _orientation = vectorFromPoint.GetCrossProduct(vectorFromPoint2).Normalize();
      }
      else
      {
        // Without such a pair there is no orientation, so the outline is cleared and CreateOpening
        // rejects the opening.
        _openingOutline = null;
      }
    }
  }

  public HostOpening(FamilyInstance fi) : this(fi as Element)
  {
    // The model bounding box is aligned to model axes, not the instance's own axes; the
    // orientation comes from the instance transform's Z axis.
    var boundingBoxXYZ = fi.get_BoundingBox(null);
    if (boundingBoxXYZ != null)
    {
      _openingOutline = new Outline(boundingBoxXYZ.Min, boundingBoxXYZ.Max);
      Orientation = fi.GetTransform().BasisZ;
    }
  }

  public XYZ GetMiddlePointOfOutline()
  {
    if (OpeningOutline != null)
    {
      return (OpeningOutline.MinimumPoint + OpeningOutline.MaximumPoint) / 2.0;
    }

    return null;
  }

  public static HostOpening CreateOpening(Element opening)
  {
    try
    {
      HostOpening hostOpening = null;
      switch (opening)
      {
        case Autodesk.Revit.DB.Opening:
          hostOpening = new HostOpening(opening as Opening);
          break;
        case FamilyInstance:
          hostOpening = new HostOpening(opening as FamilyInstance);
          break;
      }

      // An outline whose diagonal is not above the application's short-curve tolerance is treated
      // as degenerate, and null is returned.
      if (hostOpening.OpeningOutline != null && hostOpening.OpeningOutline.GetDiagonalLength() >
          opening.Document.Application.ShortCurveTolerance)
      {
        hostOpening.DefineCategory();
        return hostOpening;
      }
    }
    catch (Exception ex)
    {
    }

    return null;
  }

  private void DefineCategory()
  {
    try
    {
      if (_opening == null || _opening.Category == null)
      {
        return;
      }

      // The category id is cast to BuiltInCategory; a category not listed here leaves the current
      // value unchanged.
      switch ((BuiltInCategory)_opening.Category.Id.IntOrLong())
      {
        case BuiltInCategory.OST_GenericModel:
          _category = InsertCategory.Generic;
          break;
        case BuiltInCategory.OST_Doors:
          _category = InsertCategory.Door;
          break;
        case BuiltInCategory.OST_Windows:
          _category = InsertCategory.Window;
          break;
        case BuiltInCategory.OST_SWallRectOpening:
        case BuiltInCategory.OST_ArcWallRectOpening:
        case BuiltInCategory.OST_ShaftOpening:
        case BuiltInCategory.OST_CeilingOpening:
        case BuiltInCategory.OST_FloorOpening:
        case BuiltInCategory.OST_RoofOpening:
          _category = InsertCategory.Opening;
          break;
      }
    }
    catch
    {
    }
  }

  //linkedTransfrom: to transfrom from linked document to host document coordinates
  //transform for outline , point , orientation.
  public void ApplyTransform(Transform linkedTransfom)
  {
    // The transform is stored first so that LocationPointTransformed and ApplyTransformForProfile
    // use it. A second call transforms the outline again but keeps only the latest transform.
    AppliedTransform = linkedTransfom;
    if (_openingOutline != null)
    {
      // Only the two corners are mapped, so under a rotation the outline is the box spanned by the
      // moved corners.
      _openingOutline = new Outline(linkedTransfom.OfPoint(_openingOutline.MinimumPoint),
        linkedTransfom.OfPoint(_openingOutline.MaximumPoint));
    }

    if (_orientation != null)
    {
      _orientation = linkedTransfom.OfVector(_orientation);
    }

    if (!CollectionUtils.IsNullOrEmptyIList(_profileCurves))
    {
      _profileCurves = _profileCurves?.GetCurvesTransformed(linkedTransfom);
    }
  }

  /// <summary>
  /// Curves already moved by ApplyTransform are moved again here, so call this only for profiles
  /// assigned after the transform.
  /// </summary>
  public void ApplyTransformForProfile()
  {
    if (AppliedTransform != null)
    {
      if (!CollectionUtils.IsNullOrEmptyIList(_profileCurves))
      {
        _profileCurves = _profileCurves?.GetCurvesTransformed(AppliedTransform);
      }
    }
  }

  public double GetWidthByProfileInRegardToLine(Line locationLine)
  {
    try
    {
      // Projects every profile-curve point onto the unbounded line, drops null and duplicate
      // projections, sorts them along the line direction and measures between the extremes.
      // Projections at 1, 3 and 4 along the line give 3. An exception or an empty point set
      // returns 0.
      var xyz_By = new XYZ_ByDirectionComparer(locationLine.Direction);
      var points = _profileCurves.GetPointsOfCurves(true, false, true, false);
      if (!CollectionUtils.IsNullOrEmptyIList(points))
      {
        var projectionPointList = locationLine.MakeLineUnbound().GetPointsProjectedPerpendicular(points);
        if (!CollectionUtils.IsNullOrEmptyIList(projectionPointList))
        {
          projectionPointList.RemoveAll(p => p == null);
          if (!CollectionUtils.IsNullOrEmptyIList(projectionPointList))
          {
            projectionPointList = projectionPointList.GetDistinctPoints();
            if (!CollectionUtils.IsNullOrEmptyIList(projectionPointList))
            {
              projectionPointList.Sort(xyz_By);
              var first = projectionPointList.FirstOrDefault();
              var last = projectionPointList.LastOrDefault();
              return LineUtils.NewLineBound(first, last).Length;
            }
          }
        }
      }
    }
    catch
    {
    }

    return 0.0;
  }

  public double GetWidthByOutlineInRegardToLine(Line locationLine)
  {
    try
    {
      var line = locationLine.MakeLineUnbound();
      // Only the outline's min and max corners are projected; corners projecting to 2 and 7 along
      // the line give a width of 5.
      var start = line.GetPointProjectedPerpendicular(_openingOutline.MinimumPoint);
      var end = line.GetPointProjectedPerpendicular(_openingOutline.MaximumPoint);
      return LineUtils.NewLineBound(start, end).Length;
    }
    catch
    {
    }

    return 0.0;
  }
}
