/*
 * A polygon-clipping point in integer coordinates.
 */
namespace LanmeNo.GeometryAnalyzer.ClipperLib;

public struct IntPoint
{
  public long X;
  public long Y;

  public IntPoint(long x, long y)
  {
    X = x;
    Y = y;
  }
}
