/*
 * Repackages a transform's X, Y and Z basis vectors as a frame's left-to-right, bottom-to-top and
 * normal directions.
 */
using LanmeNo.GeometryAnalyzer.ValueObjects;
using Autodesk.Revit.DB;

namespace LanmeNo.GeometryAnalyzer.ExtensionMethods;

public static class TransformExtensions
{
  public static FrameVectorBase GetFrameVectorsBase(this Transform tr)
  {
    return new FrameVectorBase
    {
      LeftToRight = tr.BasisX,
      BottomToTop = tr.BasisY,
      Normal = tr.BasisZ
    };
  }
}
