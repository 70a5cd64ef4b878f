// Stands in for Revit's Autodesk.Revit.Creation.Document (Document.Create): makes new elements in a document.
using Autodesk.Revit.DB.Structure;
using System.Collections.Generic;
// A new fitting is a family instance without a symbol whose connectors sit where the given ones are,
// facing them, and are linked to them; the stand-in trims no pipe.
using System.Linq;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.Creation
{
    public class Document
    {
        private readonly Autodesk.Revit.DB.Document _document;

        internal Document(Autodesk.Revit.DB.Document document) { _document = document; }

        public FamilyInstance NewElbowFitting(Connector connector1, Connector connector2) =>
            NewFitting(PartType.Elbow, connector1, connector2);

        public FamilyInstance NewTeeFitting(Connector connector1, Connector connector2, Connector connector3) =>
            NewFitting(PartType.Tee, connector1, connector2, connector3);

        public FamilyInstance NewCrossFitting(Connector connector1, Connector connector2, Connector connector3, Connector connector4) =>
            NewFitting(PartType.Cross, connector1, connector2, connector3, connector4);

        public FamilyInstance NewTransitionFitting(Connector connector1, Connector connector2) =>
            NewFitting(PartType.Transition, connector1, connector2);

        public FamilyInstance NewUnionFitting(Connector connector1, Connector connector2) =>
            NewFitting(PartType.Union, connector1, connector2);

        /// <summary>The branch connector is linked to a new curve connector of the run at the branch's origin.</summary>
        public FamilyInstance NewTakeoffFitting(Connector connector, MEPCurve curve)
        {
            if (curve == null) throw new Autodesk.Revit.Exceptions.ArgumentNullException(nameof(curve));
            XYZ origin = connector.Origin;
            Connector onCurve = curve.ConnectorManager.AddConnector(ConnectorType.Curve, origin, connector.CoordinateSystem.BasisZ);
            return NewFitting(PartType.Tee, connector, onCurve);
        }

        private FamilyInstance NewFitting(PartType partType, params Connector[] connectors)
        {
            if (connectors.Any(c => c == null)) throw new Autodesk.Revit.Exceptions.ArgumentNullException("connector");
            FamilyInstance fitting = _document.AddElement(new FamilyInstance());
            fitting.MEPModel = new MechanicalFitting(fitting, partType);
            XYZ sum = connectors.Aggregate(XYZ.Zero, (s, c) => s + c.Origin);
            fitting.Location = new LocationPoint(sum / connectors.Length);
            foreach (Connector connector in connectors)
            {
                Connector own = fitting.MEPModel.ConnectorManager.AddConnector(ConnectorType.End, connector.Origin, connector.CoordinateSystem.BasisZ.Negate());
                own.Shape = connector.Shape;
                own.Radius = connector.Radius;
                own.Width = connector.Width;
                own.Height = connector.Height;
                own.ConnectTo(connector);
            }
            return fitting;
        }

        public Dimension NewDimension(View view, Line line, ReferenceArray references) => NewDimension(view, line, references, null);

        public Dimension NewDimension(View view, Line line, ReferenceArray references, DimensionType dimensionType)
        {
            Dimension dimension = new Dimension { View = view, Curve = line, References = references, OwnerViewId = view?.Id ?? ElementId.InvalidElementId, Category = Category.GetCategory(_document, BuiltInCategory.OST_Dimensions) };
            if (dimensionType != null) dimension.ChangeTypeId(dimensionType.Id);
            return _document.AddElement(dimension);
        }

        /// <summary>A spot elevation at the point of the reference, placed in the view; the stand-in measures nothing.</summary>
        public SpotDimension NewSpotElevation(View view, Reference reference, XYZ origin, XYZ bend, XYZ end, XYZ refPt, bool hasLeader)
        {
            SpotDimension spot = new SpotDimension { View = view, Origin = origin, OwnerViewId = view?.Id ?? ElementId.InvalidElementId };
            if (reference != null) spot.References.Append(reference);
            return _document.AddElement(spot);
        }

        public Autodesk.Revit.DB.Mechanical.Space NewSpace(Level level, UV point) => NewSpace(level, null, point);

        public Autodesk.Revit.DB.Mechanical.Space NewSpace(Level level, Phase phase, UV point) =>
            _document.AddElement(new Autodesk.Revit.DB.Mechanical.Space { LevelId = level?.Id ?? ElementId.InvalidElementId, CreatedPhaseId = phase?.Id ?? ElementId.InvalidElementId, Category = Category.GetCategory(_document, BuiltInCategory.OST_MEPSpaces) });

        public Autodesk.Revit.DB.Mechanical.Zone NewZone(Level level, Phase phase) =>
            _document.AddElement(new Autodesk.Revit.DB.Mechanical.Zone { LevelId = level?.Id ?? ElementId.InvalidElementId, Phase = phase, Category = Category.GetCategory(_document, BuiltInCategory.OST_HVAC_Zones) });

        /// <summary>A roof on the footprint; the stand-in makes no model curves, so the mapping stays empty.</summary>
        public FootPrintRoof NewFootPrintRoof(CurveArray footPrint, Level level, RoofType roofType, out ModelCurveArray footPrintToModelCurvesMapping)
        {
            footPrintToModelCurvesMapping = new ModelCurveArray();
            FootPrintRoof roof = new FootPrintRoof { LevelId = level?.Id ?? ElementId.InvalidElementId, Category = Category.GetCategory(_document, BuiltInCategory.OST_Roofs) };
            roof.ChangeTypeId(roofType?.Id);
            return _document.AddElement(roof);
        }

        public Group NewGroup(ICollection<ElementId> elementIds)
        {
            Group group = _document.AddElement(new Group { Category = Category.GetCategory(_document, BuiltInCategory.OST_IOSModelGroups) });
            // As in Revit, each new group gets a type of its own, named "Group N".
            group.GroupType = _document.AddElement(new GroupType { Name = "Group " + (System.Linq.Enumerable.Count(System.Linq.Enumerable.OfType<GroupType>(_document.Elements)) + 1) });
            foreach (ElementId id in elementIds) group.AddMember(_document.GetElement(id));
            // A group of elements drawn in one view is a detail group, owned by that view.
            List<ElementId> owners = elementIds.Select(id => _document.GetElement(id)?.OwnerViewId).Distinct().ToList();
            if (owners.Count == 1 && owners[0] != null) group.OwnerViewId = owners[0];
            return group;
        }

        /// <summary>A new instance of the group type at the point; its members are not copied (no element is).</summary>
        public Group PlaceGroup(XYZ location, GroupType groupType)
        {
            Group group = _document.AddElement(new Group { Category = Category.GetCategory(_document, BuiltInCategory.OST_IOSModelGroups), Location = new LocationPoint(location) });
            group.GroupType = groupType;
            return group;
        }

        public FamilyInstance NewFamilyInstance(XYZ location, FamilySymbol symbol, Level level, StructuralType structuralType) =>
            NewInstance(symbol, new LocationPoint(location), level, structuralType, null);

        /// <summary>An instance at the point, hosted by the element, on the level.</summary>
        public FamilyInstance NewFamilyInstance(XYZ location, FamilySymbol symbol, Element host, Level level, StructuralType structuralType)
        {
            FamilyInstance instance = NewInstance(symbol, new LocationPoint(location), level, structuralType, null);
            instance.Host = host;
            return instance;
        }

        /// <summary>An instance at the point, hosted by the element.</summary>
        public FamilyInstance NewFamilyInstance(XYZ location, FamilySymbol symbol, Element host, StructuralType structuralType)
        {
            FamilyInstance instance = NewInstance(symbol, new LocationPoint(location), null, structuralType, null);
            instance.Host = host;
            return instance;
        }

        /// <summary>A face-based instance at the point on the referenced face (the direction is not kept: no orientation is worked out).</summary>
        public FamilyInstance NewFamilyInstance(Reference reference, XYZ location, XYZ referenceDirection, FamilySymbol symbol)
        {
            FamilyInstance instance = NewInstance(symbol, new LocationPoint(location), null, StructuralType.NonStructural, null);
            instance.HostFace = reference;
            instance.Host = _document.GetElement(reference.ElementId);
            return instance;
        }

        /// <summary>A face-based instance at the point on the face (the direction is not kept: no orientation is worked out).</summary>
        public FamilyInstance NewFamilyInstance(Face face, XYZ location, XYZ referenceDirection, FamilySymbol symbol)
        {
            FamilyInstance instance = NewInstance(symbol, new LocationPoint(location), null, StructuralType.NonStructural, null);
            instance.HostFace = face.Reference;
            if (face.Reference != null) instance.Host = _document.GetElement(face.Reference.ElementId);
            return instance;
        }

        /// <summary>A level-less instance at the point.</summary>
        public FamilyInstance NewFamilyInstance(XYZ location, FamilySymbol symbol, StructuralType structuralType) =>
            NewInstance(symbol, new LocationPoint(location), null, structuralType, null);

        public FamilyInstance NewFamilyInstance(Curve curve, FamilySymbol symbol, Level level, StructuralType structuralType) =>
            NewInstance(symbol, new LocationCurve(curve), level, structuralType, null);

        /// <summary>A line-based instance along the line on the referenced face, hosted by its element.</summary>
        public FamilyInstance NewFamilyInstance(Reference reference, Line position, FamilySymbol symbol)
        {
            FamilyInstance instance = NewInstance(symbol, new LocationCurve(position), null, StructuralType.NonStructural, null);
            instance.HostFace = reference;
            instance.Host = _document.GetElement(reference.ElementId);
            return instance;
        }

        /// <summary>A view-based instance (an annotation symbol of an annotation symbol type) owned by the view.</summary>
        public FamilyInstance NewFamilyInstance(XYZ origin, FamilySymbol symbol, View specView) =>
            NewInstance(symbol, new LocationPoint(origin), null, StructuralType.NonStructural, specView);

        /// <summary>A line-based detail instance along the line, owned by the view.</summary>
        public FamilyInstance NewFamilyInstance(Line line, FamilySymbol symbol, View specView) =>
            NewInstance(symbol, new LocationCurve(line), null, StructuralType.NonStructural, specView);

        private FamilyInstance NewInstance(FamilySymbol symbol, Location location, Level level, StructuralType structuralType, View view)
        {
            if (symbol == null) throw new Autodesk.Revit.Exceptions.ArgumentNullException(nameof(symbol));
            if (!symbol.IsActive) throw new Autodesk.Revit.Exceptions.InvalidOperationException("The symbol is not active.");
            FamilyInstance instance = symbol is AnnotationSymbolType ? new AnnotationSymbol() : new FamilyInstance();
            instance.Location = location;
            instance.LevelId = level?.Id ?? ElementId.InvalidElementId;
            instance.OwnerViewId = view?.Id ?? ElementId.InvalidElementId;
            instance.StructuralType = structuralType;
            instance.Category = symbol.Category ?? symbol.Family?.FamilyCategory;
            instance.ChangeTypeId(symbol.Id);
            foreach (Parameter parameter in symbol.Family?.InstanceParameters ?? new List<Parameter>()) instance.AddParameter(parameter.Copy());
            return _document.AddElement(instance);
        }

    

        /// <summary>A model curve (a ModelLine for a line) drawn on the sketch plane.</summary>
        public ModelCurve NewModelCurve(Curve geometryCurve, SketchPlane sketchPlane)
        {
            ModelCurve curve = geometryCurve is Line ? new ModelLine() : new ModelCurve();
            curve.GeometryCurve = geometryCurve;
            curve.SketchPlane = sketchPlane;
            curve.Location = new LocationCurve(geometryCurve);
            return _document.AddElement(curve);
        }

        /// <summary>Detail curves drawn in the view, one for each curve.</summary>
        public DetailCurveArray NewDetailCurveArray(View view, CurveArray geometryCurveArray)
        {
            DetailCurveArray result = new DetailCurveArray();
            foreach (Curve c in geometryCurveArray)
                result.Append(_document.AddElement(new DetailCurve { GeometryCurve = c, Location = new LocationCurve(c), OwnerViewId = view.Id }));
            return result;
        }

        /// <summary>A reference plane through the bubble and free ends, its cut vector given (the normal is their cross product).</summary>
        public ReferencePlane NewReferencePlane(XYZ bubbleEnd, XYZ freeEnd, XYZ cutVec, View pView) =>
            _document.AddElement(new ReferencePlane { BubbleEnd = bubbleEnd, FreeEnd = freeEnd, Normal = (freeEnd - bubbleEnd).CrossProduct(cutVec).Normalize(), OwnerViewId = pView?.Id ?? ElementId.InvalidElementId });

        /// <summary>An area boundary line in the area plan (a model curve of the stand-in).</summary>
        public ModelCurve NewAreaBoundaryLine(SketchPlane sketchPlane, Curve geometryCurve, ViewPlan areaView)
        {
            ModelCurve curve = NewModelCurve(geometryCurve, sketchPlane);
            curve.OwnerViewId = areaView.Id;
            return curve;
        }
    }
}
