/*
 * Builds a lightweight, line-based profile of a header frame for stud calculations and offers
 * small geometry queries over it and over profile models. Each profile line carries the UID of the
 * segment it came from, the beam placed for it if there is one, and a stud type. This lets callers
 * tell which segment a stud meets.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Header;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Comparers;
using LanmeNo.Geometry.DataClasses;
using Autodesk.Revit.DB;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.HeaderFrame
{
  public static class HeaderFrameProfileUtils
  {
    /// <summary>
    /// Top is a single line: the first header beam's location line when that beam exists, otherwise
    /// the header top segment's curve, which is null when that curve is not a Line. Bottom has one
    /// line per bottom segment of the given header frame, taken from the segment's first beam or,
    /// when it has none, from the segment curve. Left and Right are empty. If anything throws, the
    /// profile is returned as far as it was filled; it stays empty when the opening has no profile.
    /// </summary>
    public static MakeshiftHeaderFrameProfile FormMakeshiftHeaderFrameProfile(FrameOpening fOpening, Document doc, OpeningHeaderFrame fOpeningHeaderFrame)
    {
      MakeshiftHeaderFrameProfile profile = new MakeshiftHeaderFrameProfile();
      try
      {
        if (fOpening != null && fOpening.OpeningInfo != null && fOpening.OpeningInfo.ProfileOfOpening != null)
        {
          var headerBeam = fOpening.OpeningHeader.GetFirstHeaderBeam(doc);
          if (headerBeam == null)
          {
            profile.Top = new System.Collections.Generic.List<LineBeamAndSegmentUID> { new LineBeamAndSegmentUID(fOpening.OpeningHeader.TopSegment.ProfileCurve.GetCurve() as Line, fOpening.OpeningHeader.TopSegment.UID, fOpening.OpeningHeader.GetFirstHeaderBeam(doc), StudType.HeaderStud) };
          }
          else
          {
            profile.Top = new System.Collections.Generic.List<LineBeamAndSegmentUID> { new LineBeamAndSegmentUID(headerBeam.GetLocationCurveLineAsCopy(), fOpening.OpeningHeader.TopSegment.UID, fOpening.OpeningHeader.GetFirstHeaderBeam(doc), StudType.HeaderStud) };
          }


          profile.Bottom = new System.Collections.Generic.List<LineBeamAndSegmentUID>();
          foreach (BottomProfileSegment segment in fOpeningHeaderFrame.Segments.Segments)
          {
            FamilyInstance instance = segment.GetAllBeams(doc).FirstOrDefault();
            if (instance != null)
            {
              profile.Bottom.Add(new LineBeamAndSegmentUID(instance.GetLocationCurveLineAsCopy(), segment.UID, instance, StudType.HeaderFrameBottom));
            }
            else
            {
              profile.Bottom.Add(new LineBeamAndSegmentUID(segment.ProfileCurve.GetLine(), segment.UID, null, StudType.HeaderFrameBottom));
            }
          }

          profile.Left = new  LineBeamAndSegmentUID();
          profile.Right = new  LineBeamAndSegmentUID();
        }
      }
      catch
      {
      }

      return profile;
    }

    /// <summary>
    /// Finds the extreme points of the top lines and of the bottom lines, then keeps whichever lies
    /// farther out on each side. For left that means farther along leftVector, and for right
    /// farther against it. Both outputs stay null when the profile is null.
    /// </summary>
    public static void GetLeftRightPointsOfFrameProfile(MakeshiftHeaderFrameProfile profile, XYZ leftVector, out XYZ left, out XYZ right)
    {
      left = null;
      right = null;
      if (profile != null)
      {
        CurveUtils.GetMostDistantPointsOfCurves(profile.Top.Select(x => x.SegmentLine), leftVector, out XYZ l1, out XYZ r1);
        CurveUtils.GetMostDistantPointsOfCurves(profile.Bottom.Select(x => x.SegmentLine), leftVector, out XYZ l2, out XYZ r2);
        left = l1;
        right = r1;
        XYZ_ByDirectionComparer leftComparer = new XYZ_ByDirectionComparer(leftVector);
        if (leftComparer.IsGreater(l2, l1))
        {
          left = l2;
        }
        XYZ_ByDirectionComparer rightComparer = new XYZ_ByDirectionComparer(leftVector.Negate());
        if (rightComparer.IsGreater(r2, r1))
        {
          right = r2;
        }
      }
    }

    /// <summary>
    /// Returns the first point, in list order, where a profile line meets intersectLine, together
    /// with that line's entry; both are null when no line meets it.
    /// </summary>
    public static XYZ GetIntersectionPoint(System.Collections.Generic.List<LineBeamAndSegmentUID> segments, Line intersectLine, out LineBeamAndSegmentUID intersectingSegment)
    {
      intersectingSegment = null;
      foreach (LineBeamAndSegmentUID segment in segments)
      {
        var p = IntersectionUtils.GetCurvesIntersectionPoint(segment.SegmentLine, intersectLine);
        if (p != null)
        {
          intersectingSegment = segment;
          return p;
        }
      }
      return null;
    }

    /// <summary>
    /// Returns true when at least one top curve is not parallel to horizontalVector in either
    /// direction, such as a sloped or vertical edge. Returns false when the list is missing or
    /// empty, or when the check throws.
    /// </summary>
    public static bool IsTopProfileComplex(ProfileCurveModel profile, XYZ horizontalVector)
    {
      try
      {
        if (profile != null && profile.TopCurves != null && profile.TopCurves.Count > 0)
        {
          return profile.TopCurves.Any(topProfileCurve => VectorUtils.GetVectorOfCurve(topProfileCurve).IsVectorsEqualAnySide(horizontalVector) == false);
        }
      }
      catch
      {
      }

      return false;
    }

    /// <summary>
    /// Applies the same test to the bottom curves.
    /// </summary>
    public static bool IsBottomProfileComplex(ProfileCurveModel profile, XYZ horizontalVector)
    {
      try
      {
        if (profile != null && profile.BottomCurves != null && profile.BottomCurves.Count > 0)
        {
          return profile.BottomCurves.Any(curve => VectorUtils.GetVectorOfCurve(curve).IsVectorsEqualAnySide(horizontalVector) == false);
        }
      }
      catch
      {
      }

      return false;
    }
  }
}
