/*
 * Defines polygon-clipping value types: a double-precision point that can be built from an integer
 * point, and a tree root that keeps a flat list of every polygon node alongside its direct
 * children. Clear empties both lists, and GetFirst returns the first top-level child or null.
 */
#region

using System.Collections.Generic;

#endregion

namespace LanmeNo.GeometryAnalyzer.ClipperLib;

public struct DoublePoint
{
  public double X;
  public double Y;

  public DoublePoint(double x = 0, double y = 0)
  {
    X = x;
    Y = y;
  }

  public DoublePoint(DoublePoint dp)
  {
    X = dp.X;
    Y = dp.Y;
  }

  public DoublePoint(IntPoint ip)
  {
    X = ip.X;
    Y = ip.Y;
  }
}

//------------------------------------------------------------------------------
// PolyTree & PolyNode classes
//------------------------------------------------------------------------------

public class PolyTree : PolyNode
{
  internal List<PolyNode> m_AllPolys = new();

  public void Clear()
  {
    for (var i = 0; i < m_AllPolys.Count; i++)
    {
      m_AllPolys[i] = null;
    }

    m_AllPolys.Clear();
    m_Childs.Clear();
  }

  public PolyNode GetFirst()
  {
    if (m_Childs.Count > 0)
    {
      return m_Childs[0];
    }

    return null;
  }

  public int Total
  {
    get
    {
      // When the first child differs from the first stored polygon, that stored polygon is the
      // hidden outer one and is not counted; four stored polygons then give 3.
      var result = m_AllPolys.Count;
      //with negative offsets, ignore the hidden outer polygon ...
      if (result > 0 && m_Childs[0] != m_AllPolys[0])
      {
        result--;
      }

      return result;
    }
  }
}
