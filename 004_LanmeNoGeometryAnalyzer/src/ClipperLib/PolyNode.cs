/*
 * A node of a polygon-clipping tree: its direct children.
 */
#region

using System.Collections.Generic;

#endregion

namespace LanmeNo.GeometryAnalyzer.ClipperLib;

public class PolyNode
{
  internal List<PolyNode> m_Childs = new();

  public int ChildCount => m_Childs.Count;

  public List<PolyNode> Childs => m_Childs;
}
