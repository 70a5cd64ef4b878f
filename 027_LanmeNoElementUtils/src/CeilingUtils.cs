using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.Utilities.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;



namespace LanmeNo.ElementUtils
{
  public static class CeilingUtils
  {
    private const BuiltInParameter HostParameter = (BuiltInParameter) (-1006007);

    private static PlanarFace GetTopFace(Ceiling ceiling)
    {
      try
      {
        IList<Reference> topFaces = HostObjectUtils.GetTopFaces((HostObject) ceiling);
        if (topFaces != null && topFaces.Count > 0)
        {
          PlanarFace planarFace1 = (PlanarFace) null;
          double num = double.MinValue;
          foreach (Reference reference in (IEnumerable<Reference>) topFaces)
          {
            GeometryObject geometryObject = ((Element) ceiling).GetGeometryObjectFromReference(reference);
            if (geometryObject is PlanarFace && (geometryObject as PlanarFace).Area > num)
            {
              PlanarFace planarFace2;
              planarFace1 = planarFace2 = geometryObject as PlanarFace;
              num = ((Face) planarFace2).Area;
            }
          }
          if (planarFace1 != (GeometryObject) null)
            return planarFace1;
        }
      }
      catch
      {
      }
      return (PlanarFace) null;
    }


    public static XYZ GetNormal(Ceiling ceiling)
    {
      try
      {
        PlanarFace topFace = CeilingUtils.GetTopFace(ceiling);
        if (topFace != (GeometryObject) null)
          return FaceUtils.GetNormal((Face) topFace);
      }
      catch
      {
      }
      return (XYZ) null;
    }

    public static XYZ GetOrigin(Ceiling ceiling)
    {
      try
      {
        PlanarFace topFace = CeilingUtils.GetTopFace(ceiling);
        if (topFace != (GeometryObject) null)
          return topFace.Origin;
      }
      catch
      {
      }
      return (XYZ) null;
    }

    public static XYZ GetSpanDirection(Ceiling ceiling)
    {
      try
      {
        ModelLine modelLine = (ModelLine) null;
        List<ElementId> elementIdList = new List<ElementId>();
        bool flag = false;
        try
        {
          SubTransaction subTransaction = new SubTransaction(((Element) ceiling).Document);
          Transaction transaction = new Transaction(((Element) ceiling).Document, "Ceiling");
          try
          {
            subTransaction.Start();
          }
          catch
          {
            flag = true;
            ((Transaction) transaction).Start();
            subTransaction.Start();
          }
          try
          {
            elementIdList = ((IEnumerable<ElementId>) DocumentUtils.DeleteElement(((Element) ceiling).Document, ((Element) ceiling).Id)).ToList<ElementId>();
          }
          catch
          {
          }
          finally
          {
            subTransaction.RollBack();
            if (flag)
              ((Transaction) transaction).RollBack();
          }
          List<Element> ceilingElements = new List<Element>();
          elementIdList.ForEach((Action<ElementId>) (x => ceilingElements.Add(CollectorUtils.GetElement(((Element) ceiling).Document, x))));
          Element hostElement = ceilingElements.Where<Element>((Func<Element, bool>) (x => x is ModelLine)).Where<Element>((Func<Element, bool>) (x => (object) ParameterUtilsAc.GetParameter(x, HostParameter) == null)).FirstOrDefault<Element>();
          modelLine = hostElement as ModelLine;
          if (modelLine != null)
            return (modelLine.GeometryCurve as Line).Direction;
        }
        catch (Exception ex)
        {
        }
        double d = 0.0;
        return Transform.CreateRotationAtPoint(XYZ.BasisZ, d, XYZ.Zero).OfVector(XYZ.BasisX).Normalize();
      }
      catch
      {
      }
      return XYZ.Zero;
    }

    public static XYZ GetStartToEndDirection(Ceiling ceiling)
    {
      try
      {
        return CeilingUtils.GetSpanDirection(ceiling).CrossProduct(CeilingUtils.GetNormal(ceiling)).Normalize();
      }
      catch
      {
      }
      return XYZ.Zero;
    }

    public static double GetCeilingThickness(Element element)
    {
      double ceilingThickness = 0.0;
      if (element != null && element.Category != null && element.Category.Id.IntOrLong() == -2000038L)
      {
        ElementId typeId = element.GetTypeId();
        if (typeId != (ElementId) null)
        {
          ElementType elementType = CollectorUtils.GetElement(element.Document, typeId) as ElementType;
          if (elementType != null)
          {
            if (elementType is HostObjAttributes hostObjAttributes && hostObjAttributes.GetCompoundStructure() != null && hostObjAttributes.GetCompoundStructure().GetLayers() != null)
            {
              foreach (CompoundStructureLayer layer in hostObjAttributes.GetCompoundStructure().GetLayers())
              {
                if (layer != null)
                  ceilingThickness += layer.Width;
              }
            }
          }
        }
      }
      return ceilingThickness;
    }
  }
}
