/*
 * Holds a wall core curve, its width and wall info, and decides whether two such members meet at a
 * T-join. IsIntersecting tests each member's nearer endpoint against a vertical plane built along
 * the other member's curve.
 */
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.Dimensions;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Utils
{
  public class TJoinCrossMember
  {
    WallAndInteger _info;
    double _coreWidth;
    Curve _coreCurve;
    public double CoreWidth
    {
      get
      {
        return _coreWidth;
      }
      set
      {
        _coreWidth = value;
      }
    }
    public Curve CoreCurve
    {
      get
      {
        return _coreCurve;
      }
      set
      {
        _coreCurve = value;
      }
    }
    public WallAndInteger Info
    {
      get
      {
        return _info;
      }
      set
      {
        _info = value;
      }
    }
    public TJoinCrossMember(double coreWidth, Curve coreCurve, WallAndInteger info)
    {
      _coreWidth = coreWidth;
      _coreCurve = coreCurve;
      _info = info;
    }
    /// <summary>
    /// Each plane passes through a curve's start point with its normal equal to the curve direction
    /// crossed with Z, so the plane contains that direction and the vertical. The result is true
    /// when this curve's nearer endpoint lies within half this member's width of the other plane,
    /// or when the other curve's nearer endpoint, plus half this width, lies within half the
    /// other's width of this plane; a null member or any exception gives false.
    /// </summary>
    public bool IsIntersecting(TJoinCrossMember otherMember)
    {
      try
      {
        if (otherMember != null)
        {
          Plane planeOther = PlaneUtils.NewPlane(VectorUtils.GetVectorOfCurve(otherMember.CoreCurve).CrossProduct(XYZ.BasisZ), CurveUtils.GetEndPoint(otherMember.CoreCurve, 0));
          Plane planeThis = PlaneUtils.NewPlane(VectorUtils.GetVectorOfCurve(CoreCurve).CrossProduct(XYZ.BasisZ), CurveUtils.GetEndPoint(CoreCurve, 0));

          XYZ thisCenterProject = planeOther.PointProjectionOnPlane(CurveUtils.GetEndPoint(CoreCurve, 0));
          XYZ thisCenterProject2 = planeOther.PointProjectionOnPlane(CurveUtils.GetEndPoint(CoreCurve, 1));
          var distaneceToThis = thisCenterProject.DistanceTo(CurveUtils.GetEndPoint(CoreCurve, 0));
          if (thisCenterProject2.DistanceTo(CurveUtils.GetEndPoint(CoreCurve, 1)) < distaneceToThis)
            distaneceToThis = thisCenterProject2.DistanceTo(CurveUtils.GetEndPoint(CoreCurve, 1));

          // A distance equal to half the width within tolerance still counts as touching.
          if (distaneceToThis < CoreWidth / 2 || distaneceToThis.IsDoublesEqual(CoreWidth / 2))
            return true;


          thisCenterProject = planeThis.PointProjectionOnPlane(CurveUtils.GetEndPoint(otherMember.CoreCurve, 0));
          thisCenterProject2 = planeThis.PointProjectionOnPlane(CurveUtils.GetEndPoint(otherMember.CoreCurve, 1));
          var distaneceToOther = thisCenterProject.DistanceTo(CurveUtils.GetEndPoint(otherMember.CoreCurve, 0));
          if (thisCenterProject2.DistanceTo(CurveUtils.GetEndPoint(otherMember.CoreCurve, 1)) < distaneceToOther)
            distaneceToOther = thisCenterProject2.DistanceTo(CurveUtils.GetEndPoint(otherMember.CoreCurve, 1));
          // Example: with this width 0.5 and an other endpoint 0.1 from this plane, the sum is 0.1
          // + 0.25 = 0.35. That is below 0.4, half of an other width of 0.8, so the members
          // intersect.
          distaneceToOther += CoreWidth / 2;
          if (distaneceToOther < otherMember.CoreWidth / 2 || distaneceToOther.IsDoublesEqual(otherMember.CoreWidth / 2))
            return true;
        }
      }
      catch { }

      return false;
    }
  }
}
