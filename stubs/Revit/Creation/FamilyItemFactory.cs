// Stands in for Revit's Autodesk.Revit.Creation.FamilyItemFactory (Document.FamilyCreate): makes new elements in a family document.
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace Autodesk.Revit.Creation
{
    public class FamilyItemFactory
    {
        private readonly Autodesk.Revit.DB.Document _document;

        internal FamilyItemFactory(Autodesk.Revit.DB.Document document) { _document = document; }

        public ICollection<ElementId> NewFamilyInstances2(List<FamilyInstanceCreationData> dataList) =>
            dataList.Select(data =>
            {
                FamilyInstance instance = new FamilyInstance { Location = data.Curve != null ? new LocationCurve(data.Curve) : new LocationPoint(data.Location), StructuralType = data.StructuralType, Category = data.Symbol?.Category };
                if (data.Level != null) instance.LevelId = data.Level.Id;
                instance.ChangeTypeId(data.Symbol?.Id);
                return _document.AddElement(instance).Id;
            }).ToList();

        /// <summary>A line-based instance on the line, hosted by the referenced element (a reference plane).</summary>
        public FamilyInstance NewFamilyInstance(Reference reference, Line line, FamilySymbol symbol)
        {
            FamilyInstance instance = new Document(_document).NewFamilyInstance(line, symbol, null, StructuralType.NonStructural);
            instance.HostFace = reference;
            instance.Host = _document.GetElement(reference.ElementId);
            return instance;
        }

        /// <summary>A model curve (a ModelLine for a line) drawn on the sketch plane of the family, as Document.Create makes it.</summary>
        public ModelCurve NewModelCurve(Curve geometryCurve, SketchPlane sketchPlane) => new Document(_document).NewModelCurve(geometryCurve, sketchPlane);

        /// <summary>A reference plane, as Document.Create makes it.</summary>
        public ReferencePlane NewReferencePlane(XYZ bubbleEnd, XYZ freeEnd, XYZ cutVec, View pView) => new Document(_document).NewReferencePlane(bubbleEnd, freeEnd, cutVec, pView);
    }
}
