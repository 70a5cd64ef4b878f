/*
 * Holds two lists of element UniqueIds, selected and arrayed, fills them from Revit elements, and
 * turns them back into elements or a UI selection. The lists must exist before any Add method is
 * called, which only the init constructor ensures.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;

using LanmeNo;

namespace LanmeNo.Revit.Extentions.VB.PelreLiaSerialization
{
  public class zaltezaBidLegendSubBlock
  {
    public List<euid> Selected;
    public List<euid> Arrayed;
    /// <summary>
    /// Leaves both lists null; the Add, Select and GetElementSet methods then fail until lists are
    /// assigned.
    /// </summary>
    public zaltezaBidLegendSubBlock()
    {
    }
    public zaltezaBidLegendSubBlock(bool init)
    {
      if ((init))
      {
        Selected = new List<euid>();
        Arrayed = new List<euid>();
      }
    }
    /// <summary>
    /// Appends in input order with no duplicate check, so adding the same element twice stores its
    /// id twice.
    /// </summary>
    public void AddSelected(List<Element> oElementSet)
    {
      int i;
      for (i = 0; i < oElementSet.Count; i++)
      {
        Selected.Add(new euid(oElementSet[i].UniqueId));
      }
    }
    /// <summary>
    /// Walks the Revit ElementSet with its enumerator, casting each item to Element, and appends
    /// its UniqueId.
    /// </summary>
    public void AddArrayed(ElementSet oElementSet)
    {
      var iterator = oElementSet.GetEnumerator();
      while (iterator.MoveNext())
      {
        Element oEl = (Element)(iterator.Current);
        Arrayed.Add(new euid(oEl.UniqueId));
      }
    }
    public void AddArrayed(List<Element> oElementSet)
    {
      int i;
      for (i = 0; i < oElementSet.Count; i++)
      {
        Arrayed.Add(new euid(oElementSet[i].UniqueId));
      }
    }
    public void SelectSelected(UIDocument oDocument)
    {
      SelectionUtils.SelectElements(oDocument, Selected.Select(x => x.UID).ToList(), true);
    }
    /// <summary>
    /// With selected true it resolves the Selected ids, otherwise the Arrayed ids. Each id is
    /// looked up in the document and the result is inserted into a new ElementSet.
    /// </summary>
    public ElementSet GetElementSet(Document oDocument, bool selected)
    {
      var ret = new ElementSet();
      if (selected)
      {
        foreach (euid slct in Selected)
        {
          ret.Insert(CollectorUtils.GetElement(oDocument, slct.UID));
        }
      }
      else
      {
        foreach (euid arr in Arrayed)
        {
          ret.Insert(CollectorUtils.GetElement(oDocument, arr.UID));
        }
      }
      return ret;
    }
  }
}
