/*
 * Tests element records against filter records, builds filters from element values, merges filter
 * sets, and groups elements into a WinForms tree. FormFilterList turns an ordered list of field
 * names into a chain of GroupingNodeInfo levels. FormFilterTree walks each element down that
 * chain, creating or reusing one child TreeNode per distinct value. Each node's Tag holds the
 * filter built up from its ancestors, optionally merged with base filters through ExtendFilters.
 * All members share one convention: a null or empty filter field means no condition,
 * emptyDataString stands for a missing value, and int fields use int.MinValue as unset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.VisualBasic.CompilerServices;
using System.Reflection;
using System.Windows.Forms;
using LanmeNo.Revit.Extentions;
using LanmeNo.ElementExtentions;
using LanmeNo.Revit.Extentions.VB;


namespace LanmeNo.Revit.Extentions.ElementsFilter
{
  internal class ElementFilter
  {
    /// <summary>
    /// Marker for a null or empty element value. A filter field holding it matches only elements
    /// whose field is null or empty, while a null or empty filter field matches everything. A real
    /// value that is literally this text cannot be told apart from a missing one.
    /// </summary>
    public const string emptyDataString = "<Empty>";

    /// <summary>
    /// Проверяет элемент на соответствие условию фильтра (за исключением id). В случае совпдаения возвращает "ИСТИНА"
    /// В случае, если условие фильтра = <Empty>, проверка проходит с пустым значением.
    /// </summary>
    /// <param name="value">элемент</param>
    /// <param name="filter">условие фильтра</param>
    /// <returns></returns>
    private static bool CompareValueWithFilter(string value, string filter)
    {
      // An unset filter field imposes no condition. Otherwise both sides are normalised, so a
      // filter of "<Empty>" equals a null or "" element value. The comparison is ordinal and
      // case-sensitive, so "Doors" does not match "doors".
      if (!String.IsNullOrEmpty(filter))
        if (NullToEmptyDataString(value) != NullToEmptyDataString(filter))
          return false;
      // Reached when the filter is blank or the normalised values are equal.
      return true;
    }

    /// <summary>
    /// Проверяет элемент на соответствие условию фильтра. В случае совпдаения возвращает "ИСТИНА"
    /// </summary>
    /// <param name="elementInfo">элемент</param>
    /// <param name="filter">условия фильтра</param>
    /// <returns></returns>
    public static bool MatchElement(ElementInfo elementInfo, ElementFilterInfo filter)
    {
      // res is never changed, so the method returns true exactly when no check below rejects the
      // element.
      bool res = true;
      // Any exception, such as a null filter or a null elementInfo, turns into false through the
      // catch instead of propagating.
      try
      {
        // A filter with an Id is decided by the Id alone and every other field is ignored. For
        // example, Id "123" matches an element whose Id prints as "123", whatever its category or
        // level.
        if (!String.IsNullOrEmpty(filter.Id))
        {
          
            if (elementInfo.Id.ToString() != filter.Id)
            {
              return false;
            }
            return true;          
        }

        // int.MinValue is the "unset" marker for both category ids. Any other value must match
        // exactly.
        if (filter.CategoryId != int.MinValue && elementInfo.CategoryID != filter.CategoryId)
          return false;

        if (filter.HostCategoryId != int.MinValue && elementInfo.HostCategoryId != filter.HostCategoryId)
          return false;

        // Every remaining string field is an AND condition, and the first mismatch ends the check.
        // LevelSection is tested here but not in the ElementInfoCS overload, which tests
        // BID_Keynote and BID_Phase instead.
        if (!CompareValueWithFilter(elementInfo.Document, filter.Document))
          return false;

        if (!CompareValueWithFilter(elementInfo.Category, filter.Category))
          return false;

        if (!CompareValueWithFilter(elementInfo.Department, filter.Department))
          return false;

        if (!CompareValueWithFilter(elementInfo.Family, filter.Family))
          return false;

        if (!CompareValueWithFilter(elementInfo.SpaceName, filter.SpaceName))
          return false;

        if (!CompareValueWithFilter(elementInfo.SpaceNumber, filter.SpaceNumber))
          return false;

        if (!CompareValueWithFilter(elementInfo.Type, filter.Type))
          return false;

        if (!CompareValueWithFilter(elementInfo.Level, filter.Level))
          return false;

        if (!CompareValueWithFilter(elementInfo.Phase, filter.Phase))
          return false;

        if (!CompareValueWithFilter(elementInfo.RoomName, filter.RoomName))
          return false;

        if (!CompareValueWithFilter(elementInfo.RoomNumber, filter.RoomNumber))
          return false;

        if (!CompareValueWithFilter(elementInfo.ZoneName, filter.ZoneName))
          return false;

        if (!CompareValueWithFilter(elementInfo.Functionality, filter.Functionality))
          return false;

        if (!CompareValueWithFilter(elementInfo.HostFamily, filter.HostFamily))
          return false;

        if (!CompareValueWithFilter(elementInfo.HostType, filter.HostType))
          return false;

        if (!CompareValueWithFilter(elementInfo.Mark, filter.Mark))
          return false;

        if (!CompareValueWithFilter(elementInfo.SystemType, filter.SystemType))
          return false;

        if (!CompareValueWithFilter(elementInfo.SystemName, filter.SystemName))
          return false;

        if (!CompareValueWithFilter(elementInfo.LevelSection, filter.LevelSection))
          return false;

        if (!CompareValueWithFilter(elementInfo.HostID, filter.HostID))
          return false;

        if (!CompareValueWithFilter(elementInfo.HostMark, filter.HostMark))
          return false;

        
      }
      catch { return false; };
      return res;
    }

    /// <summary>
    /// Проверяет элемент на любое совпадение с компоновкой фильтров. В случае совпадения.
    /// </summary>
    /// <param name="elementInfo">элемент</param>
    /// <param name="filters">фильтры</param>
    /// <returns></returns>
    public static bool MatchElement(ElementInfo elementInfo, IEnumerable<ElementFilterInfo> filters)
    {
      //Ecли фильтров нет, объект всегда попадает в условие (Не было фильтра)
      if (filters != null)
      {
        //Для каждого фильтра
        foreach (ElementFilterInfo f in filters)
        {
          //Если любое условия фильтра выполняется, то делаем элемент видимым
          if (MatchElement(elementInfo, f))
          {
            // Filters are combined with OR: the first filter that matches is enough, and later
            // filters are not evaluated.
            return true;
          }
        }
      }
      else
      {
        // A null collection means no filtering at all. An empty but non-null collection instead
        // falls through to false.
        return true;
      }
      //Если не было выполнено ни одного из условий, возвращаем ЛОЖЬ
      return false;
    }

    /// <summary>
    /// Copies only the named fields from the element into a new filter. A missing value becomes
    /// "&lt;Empty&gt;", so the filter still requires emptiness instead of becoming "no condition".
    /// Names not listed in the switch are ignored, and a repeated name just writes the same value
    /// again. CategoryId and HostCategoryId are never set here.
    /// </summary>
    public static ElementFilterInfo GetElementFilterFromElementInfo(ElementInfo element, IEnumerable<string> filterFields)
    {
      ElementFilterInfo res = new ElementFilterInfo();
      foreach (var field in filterFields)
      {
        switch (field)
        {
          case "Document": { res.Document = String.IsNullOrEmpty(element.Document) ? emptyDataString : element.Document; break; }
          case "Phase": { res.Phase = String.IsNullOrEmpty(element.Phase) ? emptyDataString : element.Phase; break; }
          case "Level": { res.Level = String.IsNullOrEmpty(element.Level) ? emptyDataString : element.Level; break; }
          case "Department": { res.Department = String.IsNullOrEmpty(element.Department) ? emptyDataString : element.Department; break; }
          case "RoomName": { res.RoomName = String.IsNullOrEmpty(element.RoomName) ? emptyDataString : element.RoomName; break; }
          case "Category": { res.Category = String.IsNullOrEmpty(element.Category) ? emptyDataString : element.Category; break; }
          case "Family": { res.Family = String.IsNullOrEmpty(element.Family) ? emptyDataString : element.Family; break; }
          case "Type": { res.Type = String.IsNullOrEmpty(element.Type) ? emptyDataString : element.Type; break; }
          case "SpaceName": { res.SpaceName = String.IsNullOrEmpty(element.SpaceName) ? emptyDataString : element.SpaceName; break; }
          case "SpaceNumber": { res.SpaceNumber = String.IsNullOrEmpty(element.SpaceNumber) ? emptyDataString : element.SpaceNumber; break; }
          case "RoomNumber": { res.RoomNumber = String.IsNullOrEmpty(element.RoomNumber) ? emptyDataString : element.RoomNumber; break; }
          case "ZoneName": { res.ZoneName = String.IsNullOrEmpty(element.ZoneName) ? emptyDataString : element.ZoneName; break; }
          case "Functionality": { res.Functionality = String.IsNullOrEmpty(element.Functionality) ? emptyDataString : element.Functionality; break; }
          case "HostType": { res.HostType = String.IsNullOrEmpty(element.HostType) ? emptyDataString : element.HostType; break; }
          case "HostFamily": { res.HostFamily = String.IsNullOrEmpty(element.HostFamily) ? emptyDataString : element.HostFamily; break; }
          case "Mark": { res.Mark = String.IsNullOrEmpty(element.Mark) ? emptyDataString : element.Mark; break; }
          case "SystemType": { res.SystemType = String.IsNullOrEmpty(element.SystemType) ? emptyDataString : element.SystemType; break; }
          case "SystemName": { res.SystemName = String.IsNullOrEmpty(element.SystemName) ? emptyDataString : element.SystemName; break; }
          case "LevelSection": { res.LevelSection = String.IsNullOrEmpty(element.LevelSection) ? emptyDataString : element.LevelSection; break; }
          case "HostID": { res.HostID = String.IsNullOrEmpty(element.HostID) ? emptyDataString : element.HostID; break; }
          case "HostMark": { res.HostMark = String.IsNullOrEmpty(element.HostMark) ? emptyDataString : element.HostMark; break; }
          // Id is copied even when it converts to an empty string, with no "<Empty>" substitution.
          // MatchElement then treats an empty Id as absent.
          case "Id": { res.Id = Conversions.ToString(element.Id); break; }
          default: { break; }
        }
      }
      return res;
    }
    /// <summary>
    /// Shared normaliser used by CompareValueWithFilter so that null and "" on either side compare
    /// as "&lt;Empty&gt;".
    /// </summary>
    private static string NullToEmptyDataString(string input)
    {
      return String.IsNullOrEmpty(input) ? emptyDataString : input;
    }

    public static IEnumerable<ElementFilterInfo> ExtendFilters(IEnumerable<ElementFilterInfo> newFilters, IEnumerable<ElementFilterInfo> currentFilters)
    {
      bool fillMissingValuesFromCurrent = false;
      // Defaults to strict merging, where a conflicting pair of filters is dropped instead of
      // resolved.
      return ExtendFilters(newFilters, currentFilters, fillMissingValuesFromCurrent);
    }

    /// <summary>
    /// Returns the cross product of newFilters and currentFilters, merging each pair into one
    /// filter. Example: new {Level=L1} with current [{Category=Doors, Level=L1}, {Category=Walls,
    /// Level=L2}] gives only {Level=L1, Category=Doors], because the L2/L1 pair conflicts. With
    /// fillMissingValuesFromCurrent true, the second pair is kept as {Level=L2, Category=Walls}, so
    /// the current value wins.
    /// </summary>
    public static IEnumerable<ElementFilterInfo> ExtendFilters(IEnumerable<ElementFilterInfo> newFilters, IEnumerable<ElementFilterInfo> currentFilters, bool fillMissingValuesFromCurrent)
    {
      List<ElementFilterInfo> filterList = new List<ElementFilterInfo>();
      // With nothing to merge against, the new filters are copied through unchanged.
      if (currentFilters == null || currentFilters.Count() == 0)
      {
        filterList = new List<ElementFilterInfo>(newFilters);
      }
      else
      {
        // Reflection over ElementFilterInfo's public properties drives the merge, so any property
        // added to that class takes part automatically.
        PropertyInfo[] properties = typeof(ElementFilterInfo).GetProperties();

        // Names of every property set in at least one current filter. The query is deferred, so
        // each later Contains or Union enumeration re-reads the current filters through
        // reflection.
        var allPropertiesExistInCurrent = currentFilters.Select(f =>
        {
          IEnumerable<PropertyInfo> temp = properties;
          var result = GetFilterLevels(f, ref temp);
          properties = (PropertyInfo[])temp;
          return result;
        }).SelectMany(e => e).Distinct();

        foreach (var newFilter in newFilters)
        {
          IEnumerable<PropertyInfo> temp = properties;
          var allPropsInNewFilter = GetFilterLevels(newFilter, ref temp);
          properties = (PropertyInfo[])temp;
          // The merged filter covers every property set in the new filter or in any current
          // filter.
          var allProps = allPropsInNewFilter.Union(allPropertiesExistInCurrent);

          // Each new/current pair yields at most one merged filter, so the result holds at most
          // newCount × currentCount entries before Distinct.
          foreach (var curFilter in currentFilters)
          {
            ElementFilterInfo resFilter = new ElementFilterInfo();
            bool isValid = true;
            foreach (var props in allProps)
            {
              // Maps the property name back to its PropertyInfo. Single requires exactly one
              // public property with that name.
              var prop = properties.Single(p => p.Name == props);
              object valueInCurrent;

              // For a property that any current filter sets, the value comes from this particular
              // curFilter, which may be null if only another current filter sets it.
              if (allPropertiesExistInCurrent.Contains(props))
              {
                valueInCurrent = prop.GetValue(curFilter, null);
                // VB object comparison with binary (case-sensitive) text compare. When both sides
                // define the property and differ, the pair is rejected unless
                // fillMissingValuesFromCurrent makes the current value win.
                if (allPropsInNewFilter.Contains(props) && Operators.ConditionalCompareObjectNotEqual(valueInCurrent, prop.GetValue(newFilter, null), false) && !fillMissingValuesFromCurrent)
                {
                  isValid = false;
                  break;
                }
              }
              else
              {
                // Properties that only the new filter sets are copied from it.
                valueInCurrent = prop.GetValue(newFilter, null);
              }
              prop.SetValue(resFilter, valueInCurrent, null);
            }
            if (isValid){ filterList.Add(resFilter);}
          }
        }
      }
      // Duplicates are removed using ElementFilterInfo's own equality.
      return filterList.Distinct();
    }

    /// <summary>
    /// Lists the names of properties that count as set: non-null, and for ints, greater than
    /// int.MinValue. The ref parameter lets the caller reuse one PropertyInfo set; it is filled
    /// from f's runtime type only when null. The returned sequence is deferred, so values are read
    /// when it is enumerated.
    /// </summary>
    private static IEnumerable<string> GetFilterLevels(ElementFilterInfo f, ref IEnumerable<PropertyInfo> properties)
    {
      if (properties == null)
      {
        properties = f.GetType().GetProperties();
      }
      var result = properties.Where(p => p.GetValue(f, null) != null && (!(p.GetValue(f, null) is int) || Conversions.ToInteger(p.GetValue(f, null)) > int.MinValue)).Select(p => p.Name);
      return result;
    }

    /// <summary>
    /// Same rules as the ElementInfo overload, including the Id short-circuit and
    /// exception-to-false. It has no category-id or LevelSection checks, but does check BID_Keynote
    /// and BID_Phase.
    /// </summary>
    public static bool MatchElement(LanmeNo.ElementExtentions.ElementInfoCS elementInfo, ElementFilterInfo filter)
    {
      var res = true;
      try
      {
        if (!String.IsNullOrEmpty(filter.Id))
        {
            if (elementInfo.Id.ToString() != filter.Id)
            {
              return false;
            }
            return true;       
        }

        if (!CompareValueWithFilter(elementInfo.Document, filter.Document))
          return false;

        if (!CompareValueWithFilter(elementInfo.Category, filter.Category))
          return false;

        if (!CompareValueWithFilter(elementInfo.Department, filter.Department))
          return false;

        if (!CompareValueWithFilter(elementInfo.Family, filter.Family))
          return false;

        if (!CompareValueWithFilter(elementInfo.SpaceName, filter.SpaceName))
          return false;

        if (!CompareValueWithFilter(elementInfo.SpaceNumber, filter.SpaceNumber))
          return false;

        if (!CompareValueWithFilter(elementInfo.Type, filter.Type))
          return false;

        if (!CompareValueWithFilter(elementInfo.Level, filter.Level))
          return false;

        if (!CompareValueWithFilter(elementInfo.Phase, filter.Phase))
          return false;

        if (!CompareValueWithFilter(elementInfo.RoomName, filter.RoomName))
          return false;

        if (!CompareValueWithFilter(elementInfo.RoomNumber, filter.RoomNumber))
          return false;

        if (!CompareValueWithFilter(elementInfo.ZoneName, filter.ZoneName))
          return false;

        if (!CompareValueWithFilter(elementInfo.Functionality, filter.Functionality))
          return false;

        if (!CompareValueWithFilter(elementInfo.HostFamily, filter.HostFamily))
          return false;

        if (!CompareValueWithFilter(elementInfo.HostType, filter.HostType))
          return false;

        if (!CompareValueWithFilter(elementInfo.Mark, filter.Mark))
          return false;

        if (!CompareValueWithFilter(elementInfo.SystemType, filter.SystemType))
          return false;

        if (!CompareValueWithFilter(elementInfo.SystemName, filter.SystemName))
          return false;

        if (!CompareValueWithFilter(elementInfo.HostID, filter.HostID))
          return false;

        if (!CompareValueWithFilter(elementInfo.HostMark, filter.HostMark))
          return false;

        // These two fields are compared only for ElementInfoCS. The ElementInfo overload does not
        // check them.
        if (!CompareValueWithFilter(elementInfo.BID_Keynote, filter.BID_Keynote))
          return false;

        if (!CompareValueWithFilter(elementInfo.BID_Phase , filter.BID_Phase))
          return false;
      }
      catch
      {
        return false;
      }
      ;
      return res;
    }

    /// <summary>
    /// Rebuilds the children of rootNode from scratch, placing each catalog element under the
    /// grouping levels in filterNode. rootNode's Tag, if set, is the starting filter that every
    /// node beneath it inherits.
    /// </summary>
    public static void FormFilterTree(TreeNode rootNode, LanmeNo.Revit.Extentions.ElementsFilter.GroupingNodeInfo filterNode, IEnumerable<ElementInfoCS> catalog, HashSet<ElementFilterInfo> baseFilters = null)
    {
        // Clearing first keeps repeated calls from stacking duplicate branches.
        rootNode.Nodes.Clear();

        // A null grouping chain leaves the tree empty, and in that case catalog is never
        // enumerated.
        if (filterNode is not null)
        {
            foreach (var element in catalog)
            {
                FormFilterTree(element, filterNode, ref rootNode, baseFilters);
            }
        }
    }

    /// <summary>
    /// Форматирует последовательность в список, где каждый следующий элемент является свойством NextLevelInfo предыдущего
    /// </summary>
    /// <param name="filterStrings"></param>
    /// <returns></returns>
    public static ElementsFilter.GroupingNodeInfo FormFilterList(IEnumerable<string> filterStrings)
    {
        // An empty filterStrings sequence returns null, which FormFilterTree treats as "no
        // grouping".
        ElementsFilter.GroupingNodeInfo result = null;
        ElementsFilter.GroupingNodeInfo curNode = null;
        // Order is preserved. For example, ["Level", "Category"] gives a Level node whose
        // NextLevelInfo is a Category node with no next level.
        foreach (var str in filterStrings)
        {
            if (result is null)
            {
                result = new ElementsFilter.GroupingNodeInfo { filterTypeString = str };
                curNode = result;
            }
            else
            {
                curNode.NextLevelInfo = new ElementsFilter.GroupingNodeInfo { filterTypeString = str };
                curNode = curNode.NextLevelInfo;
            }
        }
        return result;
    }

    /// <summary>
    /// Places one element at one grouping level under treeNode, then recurses to the next level.
    /// The node's filter is the parent's Tag filter plus this level's field. Example with levels
    /// Level then Category and an element on L1 in Doors: root → "L1" tagged {Level=L1} → "Doors"
    /// tagged {Level=L1, Category=Doors}.
    /// </summary>
    public static void FormFilterTree(ElementInfoCS elementInfo, LanmeNo.Revit.Extentions.ElementsFilter.GroupingNodeInfo nodeInfo, ref TreeNode treeNode, IEnumerable<ElementFilterInfo> baseFilters)
    {
      ElementFilterInfo ef;
      // Top-level calls start from the root's Tag, or from an empty filter when the root has none.
      // Deeper calls start from the child created one level up.
      if (treeNode.Tag == null)
        ef = new ElementFilterInfo();
      else ef = (ElementFilterInfo)treeNode.Tag;

      // This dictionary only ever holds this element's single value, so the loop below runs
      // exactly once.
      Dictionary<string, ElementFilterInfo> nextLevelNodes = new Dictionary<string, ElementFilterInfo>();
      string name = null;
      //Map the value of the corresponding filter
      var folderFilter = ef.Clone();
      // The label and the filter field use the same "<Empty>" substitution as
      // GetElementFilterFromElementInfo. This keeps the node filter matching elements that have no
      // value for the field.
      switch (nodeInfo.filterTypeString)
      {
        case "Document": { name = String.IsNullOrEmpty(elementInfo.Document) ? emptyDataString : elementInfo.Document; folderFilter.Document = name; break; }
        case "Phase": { name = String.IsNullOrEmpty(elementInfo.Phase) ? emptyDataString : elementInfo.Phase; folderFilter.Phase = name; break; }
        case "Level": { name = String.IsNullOrEmpty(elementInfo.Level) ? emptyDataString : elementInfo.Level; folderFilter.Level = name; break; }
        case "Department": { name = String.IsNullOrEmpty(elementInfo.Department) ? emptyDataString : elementInfo.Department; folderFilter.Department = name; break; }
        case "RoomName": { name = String.IsNullOrEmpty(elementInfo.RoomName) ? emptyDataString : elementInfo.RoomName; folderFilter.RoomName = name; break; }
        case "Category": { name = String.IsNullOrEmpty(elementInfo.Category) ? emptyDataString : elementInfo.Category; folderFilter.Category = name; break; }
        case "Family": { name = String.IsNullOrEmpty(elementInfo.Family) ? emptyDataString : elementInfo.Family; folderFilter.Family = name; break; }
        case "Type": { name = String.IsNullOrEmpty(elementInfo.Type) ? emptyDataString : elementInfo.Type; folderFilter.Type = name; break; }
        case "SpaceName": { name = String.IsNullOrEmpty(elementInfo.SpaceName) ? emptyDataString : elementInfo.SpaceName; folderFilter.SpaceName = name; break; }
        case "SpaceNumber": { name = String.IsNullOrEmpty(elementInfo.SpaceNumber) ? emptyDataString : elementInfo.SpaceNumber; folderFilter.SpaceNumber = name; break; }
        case "RoomNumber": { name = String.IsNullOrEmpty(elementInfo.RoomNumber) ? emptyDataString : elementInfo.RoomNumber; folderFilter.RoomNumber = name; break; }
        case "ZoneName": { name = String.IsNullOrEmpty(elementInfo.ZoneName) ? emptyDataString : elementInfo.ZoneName; folderFilter.ZoneName = name; break; }
        case "Functionality": { name = String.IsNullOrEmpty(elementInfo.Functionality) ? emptyDataString : elementInfo.Functionality; folderFilter.Functionality = name; break; }
        case "HostType": { name = String.IsNullOrEmpty(elementInfo.HostType) ? emptyDataString : elementInfo.HostType; folderFilter.HostType = name; break; }
        case "HostFamily": { name = String.IsNullOrEmpty(elementInfo.HostFamily) ? emptyDataString : elementInfo.HostFamily; folderFilter.HostFamily = name; break; }
        case "Mark": { name = String.IsNullOrEmpty(elementInfo.Mark) ? emptyDataString : elementInfo.Mark; folderFilter.Mark = name; break; }
        case "SystemType": { name = String.IsNullOrEmpty(elementInfo.SystemType) ? emptyDataString : elementInfo.SystemType; folderFilter.SystemType = name; break; }
        case "SystemName": { name = String.IsNullOrEmpty(elementInfo.SystemName) ? emptyDataString : elementInfo.SystemName; folderFilter.SystemName = name; break; }
        case "HostID": { name = String.IsNullOrEmpty(elementInfo.HostID) ? emptyDataString : elementInfo.HostID; folderFilter.HostID = name; break; }
        case "HostMark": { name = String.IsNullOrEmpty(elementInfo.HostMark) ? emptyDataString : elementInfo.HostMark; folderFilter.HostMark = name; break; }
        case "BID_Keynote": { name = String.IsNullOrEmpty(elementInfo.BID_Keynote) ? emptyDataString : elementInfo.BID_Keynote; folderFilter.BID_Keynote = name; break; }
        case "BID_Phase": { name = String.IsNullOrEmpty(elementInfo.BID_Phase) ? emptyDataString : elementInfo.BID_Phase; folderFilter.BID_Phase = name; break; }
        case "Id": { name = Conversions.ToString(elementInfo.Id); folderFilter.Id = name; break; }
        // filterTypeString must be one of the cases above. Otherwise name stays null and
        // ContainsKey throws ArgumentNullException.
        default: { break; }
      }

      if (!nextLevelNodes.ContainsKey(name))
        nextLevelNodes.Add(name, folderFilter);
      foreach (var n in nextLevelNodes.Keys)
      {
        TreeNode treeNodeAA;
        // Elements with the same value share one child, found by name. A reused child keeps the
        // Tag it was given when first created.
        if (!TreeNodeExtensions.ContainsChild(ref treeNode, n))
        {
          treeNodeAA = new TreeNode(n);
          treeNodeAA.Name = n;
          // With base filters, the node filter is merged with them. Single throws unless the merge
          // yields exactly one filter, for example when there is a single non-conflicting base
          // filter.
          if (baseFilters != null && baseFilters.Count() > 0)
          {
            treeNodeAA.Tag = ElementFilter.ExtendFilters(new ElementFilterInfo[] { nextLevelNodes[n] }, baseFilters).Single();
          }
          else
          {
            treeNodeAA.Tag = nextLevelNodes[n];
          }
          treeNode.Nodes.Add(treeNodeAA);

        }
        else treeNodeAA = TreeNodeExtensions.GetChildren(ref treeNode, n).First();
        // The recursion passes the child as the new parent, so its Tag carries the accumulated
        // filter down. The chain ends when NextLevelInfo is null.
        if (nodeInfo.NextLevelInfo is not null)
        {
          ElementFilter.FormFilterTree(elementInfo, nodeInfo.NextLevelInfo, ref treeNodeAA, baseFilters);
        }
      }
    }
  }
}
