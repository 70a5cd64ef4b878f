/*
 * Derives geometry of a Revit ceiling: the normal and origin of its largest planar top face, a
 * span direction, an in-plane perpendicular, and a thickness from its type's layers. GetNormal and
 * GetOrigin read the face chosen by GetTopFace, and GetStartToEndDirection combines
 * GetSpanDirection with GetNormal. The geometry methods swallow exceptions and return null or
 * XYZ.Zero instead of throwing.
 */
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

    /// <summary>
    /// Keeps the top face with the largest area and skips faces that are not planar. It returns
    /// null when there is no such face or when any call throws.
    /// </summary>
    private static PlanarFace GetTopFace(Ceiling ceiling)
    {
      try
      {
        IList<Reference> topFaces = HostObjectUtils.GetTopFaces(ceiling);
        if (topFaces != null && topFaces.Count > 0)
        {
          PlanarFace largestFace = null;
          double largestArea = double.MinValue;
          foreach (Reference reference in topFaces)
          {
            GeometryObject geometryObject = ceiling.GetGeometryObjectFromReference(reference);
            if (geometryObject is PlanarFace && (geometryObject as PlanarFace).Area > largestArea)
            {
              largestFace = geometryObject as PlanarFace;
              largestArea = largestFace.Area;
            }
          }
          if (largestFace != null)
            return largestFace;
        }
      }
      catch
      {
      }
      return null;
    }


    public static XYZ GetNormal(Ceiling ceiling)
    {
      try
      {
        PlanarFace topFace = CeilingUtils.GetTopFace(ceiling);
        if (topFace != null)
          return FaceUtils.GetNormal(topFace);
      }
      catch
      {
      }
      return null;
    }

    public static XYZ GetOrigin(Ceiling ceiling)
    {
      try
      {
        PlanarFace topFace = CeilingUtils.GetTopFace(ceiling);
        if (topFace != null)
          return topFace.Origin;
      }
      catch
      {
      }
      return null;
    }

    public static XYZ GetSpanDirection(Ceiling ceiling)
    {
      try
      {
        ModelLine modelLine = null;
        List<ElementId> elementIdList = new List<ElementId>();
        bool startedTransaction = false;
        try
        {
          SubTransaction subTransaction = new SubTransaction(ceiling.Document);
          Transaction transaction = new Transaction(ceiling.Document, "Ceiling");
          // Starting a sub-transaction throws when no transaction is open. In that case an outer
          // transaction is started first and flagged, so it is rolled back as well.
          try
          {
            subTransaction.Start();
          }
          catch
          {
            startedTransaction = true;
            transaction.Start();
            subTransaction.Start();
          }
          try
          {
            // The returned ids include the elements that would be removed along with the ceiling.
            // The rollback below undoes the deletion, so the document ends unchanged.
            elementIdList = DocumentUtils.DeleteElement(ceiling.Document, ceiling.Id).ToList<ElementId>();
          }
          catch
          {
          }
          finally
          {
            subTransaction.RollBack();
            if (startedTransaction)
              transaction.RollBack();
          }
          List<Element> ceilingElements = new List<Element>();
          elementIdList.ForEach(x => ceilingElements.Add(CollectorUtils.GetElement(ceiling.Document, x)));
          // The span direction comes from the first model line whose HostParameter lookup returns
          // null. If its curve is not a Line, the cast gives null and the exception falls through
          // to the default below.
          Element hostElement = ceilingElements.Where<Element>(x => x is ModelLine).Where<Element>(x => (object) ParameterUtilsAc.GetParameter(x, HostParameter) == null).FirstOrDefault<Element>();
          modelLine = hostElement as ModelLine;
          if (modelLine != null)
            return (modelLine.GeometryCurve as Line).Direction;
        }
        catch (Exception ex)
        {
        }
        // A rotation by 0 about Z leaves BasisX as it is, so the default is (1, 0, 0).
        return Transform.CreateRotationAtPoint(XYZ.BasisZ, 0.0, XYZ.Zero).OfVector(XYZ.BasisX).Normalize();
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
        // With span (1,0,0) and normal (0,0,1), the cross product gives (0,-1,0). A null normal
        // makes the call throw, which yields XYZ.Zero.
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
      // The result stays 0 unless the element has this category id and its type has a compound
      // structure. Otherwise the widths of the non-null layers are summed, so layers of 0.05 and
      // 0.1 give 0.15.
      if (element != null && element.Category != null && element.Category.Id.IntOrLong() == -2000038L)
      {
        ElementId typeId = element.GetTypeId();
        if (typeId != null)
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
