/*
 * Measures the face of a solid that points along a frame's normal. PartUtilities.GetPartFrontFace
 * picks that face from all the solid's faces, and its points are reduced to the extreme points
 * along the frame's left-to-right and bottom-to-top axes. The spans between those extremes give
 * the length and width.
 */
using LanmeNo.ElementUtils.GeometryUtils;
using LanmeNo.ElementUtils.PartUtilities;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.Dimensions;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parameters;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Utils
{
  public class SolidAreaUtils
  {
    /// <summary>
    /// A solid with no faces yields zero length and width; isFrontFaceNegate picks the face that
    /// looks along the reversed normal instead.
    /// </summary>
    public static void GetSolidLengthAndWidth(Solid solid, FrameVectors frameVectors, out double length, out double width, bool isFrontFaceNegate = false)
    {
      width = 0;
      length = 0;

      if (solid.Faces.Size == 0)
      {
        return;
      }
      PlanarFace frontFace = GetSolidFrontFace(solid, frameVectors, isFrontFaceNegate);

      MostDistantPointsInView points = ElementGeometryBoundaryUtils.GetMostDistantPoints(ElementGeometryBoundaryUtils.GetAllPointsInGeometry(frontFace), frameVectors.LeftToRight, frameVectors.BottomToTop);

      // Width is the distance between the bottom and top extremes taken along BottomToTop, and
      // length is the distance between the left and right extremes taken along LeftToRight.
      width = points.Bottom.GetDistance(points.Top, frameVectors.BottomToTop);
      length = points.Left.GetDistance(points.Right, frameVectors.LeftToRight);
    }

    /// <summary>
    /// Performs the same measurement as GetSolidLengthAndWidth but also returns the chosen face,
    /// which stays null when the solid has no faces.
    /// </summary>
    public static void GetSolidFrontFaceAndLengthAndWidth(Solid solid, FrameVectors frameVectors, out PlanarFace frontFace, out double length, out double width, bool isFrontFaceNegate = false)
    {
      width = 0;
      length = 0;
      frontFace = null;

      if (solid.Faces.Size == 0)
      {
        return;
      }
      frontFace = GetSolidFrontFace(solid, frameVectors, isFrontFaceNegate);

      MostDistantPointsInView points = ElementGeometryBoundaryUtils.GetMostDistantPoints(ElementGeometryBoundaryUtils.GetAllPointsInGeometry(frontFace), frameVectors.LeftToRight, frameVectors.BottomToTop);

      width = points.Bottom.GetDistance(points.Top, frameVectors.BottomToTop);
      length = points.Left.GetDistance(points.Right, frameVectors.LeftToRight);
    }

    public static PlanarFace GetSolidFrontFace(Solid solid, FrameVectors frameVectors, bool isFrontFaceNegate = false)
    {
      List<Face> faces = new List<Face>();
      faces.AddRange(solid.Faces.Cast<Face>());

      if (!isFrontFaceNegate)
        return PartUtilities.GetPartFrontFace(faces, frameVectors.Normal);
      else
        return PartUtilities.GetPartFrontFace(faces, frameVectors.Normal.Negate());
    }
  }
}
