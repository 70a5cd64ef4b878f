/*
 * Finds damper family types among the duct accessory types, groups them by connector profile, and
 * walks outward from a placed element to the duct curves attached to it. GetDamperElementTypes
 * produces the list that GroupDampersByShape sorts into buckets. The one-argument
 * GetStartAndEndMepCurvesForElementWith2Connectors collects the connected elements and passes them
 * to the two-argument overload, which takes curves directly and looks one step past any
 * two-connector family instance. GetMepCurveAndIntermediateFittingForConnector does a similar
 * one-step walk from a single connector. Every method catches all exceptions and returns what it
 * has collected so far, and none of them returns null.
 */
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.ElementUtils;
using LanmeNo.Utilities;
using System.Collections.Generic;

namespace LanmeNo.MepUtils
{
  public class DamperUtils
  {
    /// <summary>
    /// Collects the element types in the duct accessory category and keeps only the family symbols
    /// whose family reports the Damper part type. Types that are not FamilySymbol are dropped. The
    /// result is an empty list when nothing matches or when the collector throws.
    /// </summary>
    public static List<Autodesk.Revit.DB.Element> GetDamperElementTypes(Autodesk.Revit.DB.Document doc)
    {
      List<Autodesk.Revit.DB.Element> returnList = new List<Autodesk.Revit.DB.Element>();
      try
      {
        // The category list holds only the duct accessory category, so this Or filter limits
        // collection to that one category.
        Autodesk.Revit.DB.ElementFilter filterdamper = new Autodesk.Revit.DB.LogicalOrFilter(ElementFilterUtils.GetCategoryFilter(new List<long>() { (long)Autodesk.Revit.DB.BuiltInCategory.OST_DuctAccessory }));
        List<Autodesk.Revit.DB.Element> ductterminalTypes = CollectorUtils.GetElementTypes(doc, filterdamper);
        if (ductterminalTypes != null && ductterminalTypes.Count > 0)
        {
          foreach (Autodesk.Revit.DB.Element t in ductterminalTypes)
          {
            if (t is Autodesk.Revit.DB.FamilySymbol)
            {
              Autodesk.Revit.DB.FamilySymbol item = t as Autodesk.Revit.DB.FamilySymbol;
              // The part type is read from the Family rather than from the symbol, so every type
              // of a damper family qualifies.
              if (item != null && item.Family != null && PartTypeUtils.GetPartType(item.Family) == Autodesk.Revit.DB.PartType.Damper)
              {
                returnList.Add(t);
              }
            }
          }
        }
        filterdamper.Dispose();
      }
      catch
      {
      }
      return returnList;
    }
    /// <summary>
    /// Sorts family symbols into buckets keyed by the profile that ConnectorUtils.GetShape reports,
    /// and keeps input order within each bucket. For example, the input [rect A, round B, rect C]
    /// gives {Rectangular: [A, C], Round: [B]}. Null entries and non-symbols are skipped, and null
    /// or empty input gives an empty dictionary.
    /// </summary>
    public static Dictionary<Autodesk.Revit.DB.ConnectorProfileType, List<Autodesk.Revit.DB.Element>> GroupDampersByShape(List<Autodesk.Revit.DB.Element> damperTypes)
    {
      Dictionary<Autodesk.Revit.DB.ConnectorProfileType, List<Autodesk.Revit.DB.Element>> returnValue = new Dictionary<Autodesk.Revit.DB.ConnectorProfileType, List<Autodesk.Revit.DB.Element>>();
      try
      {
        if (!CollectionUtils.IsNullOrEmptyIList(damperTypes))
        {
          foreach (Autodesk.Revit.DB.Element tmpD in damperTypes)
          {
            if (tmpD != null && tmpD is Autodesk.Revit.DB.FamilySymbol)
            {
              Autodesk.Revit.DB.ConnectorProfileType profileType = ConnectorUtils.GetShape(tmpD as Autodesk.Revit.DB.FamilySymbol);
              // The list is created the first time a profile is seen, so the Add below can always
              // index the key.
              if (!returnValue.ContainsKey(profileType))
              {
                returnValue.Add(profileType, new List<Autodesk.Revit.DB.Element>());
              }
              returnValue[profileType].Add(tmpD);
            }
          }
        }
      }
      catch
      {
      }
      return returnValue;
    }
    /// <summary>
    /// Looks up the elements connected to element and delegates to the overload below. It returns
    /// an empty list when element is null, has an invalid id, or has nothing connected.
    /// </summary>
    public static List<Autodesk.Revit.DB.MEPCurve> GetStartAndEndMepCurvesForElementWith2Connectors(Autodesk.Revit.DB.Element element)
    {
      List<Autodesk.Revit.DB.MEPCurve> startend = new List<Autodesk.Revit.DB.MEPCurve>();
      try
      {
        if (element != null && element.Id != Autodesk.Revit.DB.ElementId.InvalidElementId)
        {
          List<Autodesk.Revit.DB.Element> conenctedElems = ConnectorUtils.GetConnectedElements(element);
          if (!CollectionUtils.IsNullOrEmptyIList(conenctedElems))
          {
            return GetStartAndEndMepCurvesForElementWith2Connectors(element, conenctedElems);
          }
        }
      }
      catch
      {
      }
      return startend;
    }
    /// <summary>
    /// A connected MEPCurve is taken as it is. A connected family instance with exactly two
    /// connectors, such as an inline fitting, is looked through to the first curve among its own
    /// neighbours. Each connected element adds at most one curve, and the result follows the order
    /// of connectedElements.
    /// </summary>
    public static List<Autodesk.Revit.DB.MEPCurve> GetStartAndEndMepCurvesForElementWith2Connectors(Autodesk.Revit.DB.Element element, List<Autodesk.Revit.DB.Element> connectedElements)
    {
      List<Autodesk.Revit.DB.MEPCurve> startend = new List<Autodesk.Revit.DB.MEPCurve>();
      try
      {
        // element ist die Damper als FamilyInstance
        if (element != null && element.Id != Autodesk.Revit.DB.ElementId.InvalidElementId && !CollectionUtils.IsNullOrEmptyIList(connectedElements))
        {
          foreach (Autodesk.Revit.DB.Element elem in connectedElements)
          {
            if (elem is Autodesk.Revit.DB.MEPCurve)
            {
              startend.Add(elem as Autodesk.Revit.DB.MEPCurve);
            }
            else if (elem is Autodesk.Revit.DB.FamilyInstance)
            {
              List<Autodesk.Revit.DB.Connector> connectors = ConnectorUtils.GetConnectors(elem);
              if (connectors != null && connectors.Count == 2)
              {
                List<Autodesk.Revit.DB.Element> childs = ConnectorUtils.GetConnectedElements(elem);
                if (!CollectionUtils.IsNullOrEmptyIList(childs))
                {

                  // Only the first curve found is used. Elements of other kinds among the
                  // fitting's neighbours fail the type test and are passed over.
                  Autodesk.Revit.DB.Element node = childs.Find(x => x != null && x is Autodesk.Revit.DB.MEPCurve);
                  if (node != null && node is Autodesk.Revit.DB.MEPCurve)
                  {
                    startend.Add(node as Autodesk.Revit.DB.MEPCurve);
                  }
                }
              }
            }
          }
        }
      }
      catch
      {
      }
      return startend;
    }
    /// <summary>
    /// Returns the single element attached to connector other than the connector's owner, which is
    /// excluded by UniqueId. When that element is a two-connector family instance, the element on
    /// its far side is added if it is an MEPCurve. The possible results are therefore [curve],
    /// [fitting, curve], [fitting] or empty.
    /// </summary>
    public static List<Autodesk.Revit.DB.Element> GetMepCurveAndIntermediateFittingForConnector(Autodesk.Revit.DB.Connector connector)
    {
      List<Autodesk.Revit.DB.Element> mepcurves = new List<Autodesk.Revit.DB.Element>();
      try
      {
        List<Autodesk.Revit.DB.Element> conenctedElems = ConnectorUtils.GetConnectedElements(connector, new HashSet<string>() { connector.Owner.UniqueId });
        // A connector with no attached element, or with more than one, gives an empty result.
        if (!CollectionUtils.IsNullOrEmptyIList(conenctedElems) && conenctedElems.Count == 1)
        {
          mepcurves.Add(conenctedElems[0]);
          if (conenctedElems[0] is Autodesk.Revit.DB.FamilyInstance)
          {
            List<Autodesk.Revit.DB.Connector> connectors = ConnectorUtils.GetConnectors(conenctedElems[0]);
            if (connectors != null && connectors.Count == 2)
            {
              List<Autodesk.Revit.DB.Element> childs = ConnectorUtils.GetElementsByPointConnectorElement(conenctedElems[0]);
              if (!CollectionUtils.IsNullOrEmptyIList(childs))
              {
                // child != back => Trunk
                Autodesk.Revit.DB.Element node = childs.Find(x => x != null && x.UniqueId != connector.Owner.UniqueId);
                // Only the first child that is not the starting owner is checked, so nothing is
                // added if that child is not a curve, even when a later child is.
                if (node != null && node is Autodesk.Revit.DB.MEPCurve)
                {
                  mepcurves.Add(node);
                }
              }
            }
          }
        }
      }
      catch
      {
      }
      return mepcurves;
    }
  }
}
