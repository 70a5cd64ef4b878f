// Stands in for Revit's Autodesk.Revit.Creation.FamilyItemFactory (Document.FamilyCreate): makes new elements in a family document.
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.Creation
{
    public class FamilyItemFactory
    {
        private readonly Autodesk.Revit.DB.Document _document;

        internal FamilyItemFactory(Autodesk.Revit.DB.Document document) { _document = document; }

        public ICollection<ElementId> NewFamilyInstances2(List<FamilyInstanceCreationData> dataList) =>
            dataList.Select(data =>
            {
                FamilyInstance instance = new FamilyInstance { Location = new LocationPoint(data.Location), StructuralType = data.StructuralType, Category = data.Symbol?.Category };
                instance.ChangeTypeId(data.Symbol?.Id);
                return _document.AddElement(instance).Id;
            }).ToList();
    

        /// <summary>A model curve (a ModelLine for a line) drawn on the sketch plane of the family.</summary>
        public ModelCurve NewModelCurve(Curve geometryCurve, SketchPlane sketchPlane)
        {
            ModelCurve curve = geometryCurve is Line ? new ModelLine() : new ModelCurve();
            curve.GeometryCurve = geometryCurve;
            curve.SketchPlane = sketchPlane;
            curve.Location = new LocationCurve(geometryCurve);
            return _document.AddElement(curve);
        }

        /// <summary>A reference plane through the bubble and free ends, its cut vector given (the normal is their cross product).</summary>
        public ReferencePlane NewReferencePlane(XYZ bubbleEnd, XYZ freeEnd, XYZ cutVec, View pView) =>
            _document.AddElement(new ReferencePlane { BubbleEnd = bubbleEnd, FreeEnd = freeEnd, Normal = (freeEnd - bubbleEnd).CrossProduct(cutVec).Normalize(), OwnerViewId = pView?.Id ?? ElementId.InvalidElementId });
    }
}
