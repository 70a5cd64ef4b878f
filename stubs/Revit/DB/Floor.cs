// Stands in for Revit's Autodesk.Revit.DB.Floor.
using System.Collections.Generic;
namespace Autodesk.Revit.DB
{
    public class Floor : CeilingAndFloor
    {
        public FloorType FloorType
        {
            get => Document?.GetElement(GetTypeId()) as FloorType;
            set => ChangeTypeId(value?.Id);
        }

        public double SpanDirectionAngle { get; set; }

        /// <summary>Stand-in only: the floor's slab shape editor (made on first use).</summary>
        private SlabShapeEditor _slabShapeEditor;

        public SlabShapeEditor GetSlabShapeEditor() => _slabShapeEditor ??= new SlabShapeEditor();

        /// <summary>Stand-in only: the elevation of the floor's top face (the stand-in's floors are flat).</summary>
        public double TopElevation { get; set; }

        /// <summary>The point on the (flat) top or bottom face straight above or below the given one.</summary>
        public XYZ GetVerticalProjectionPoint(XYZ point, FloorFace floorFace) =>
            new XYZ(point.X, point.Y, floorFace == FloorFace.Top ? TopElevation : TopElevation - (FloorType?.GetCompoundStructure()?.GetWidth() ?? 0.0));

        /// <summary>The normal of the (flat) face: up for the top face, down for the bottom one.</summary>
        public XYZ GetNormalAtVerticalProjectionPoint(XYZ point, FloorFace floorFace) => floorFace == FloorFace.Top ? XYZ.BasisZ : XYZ.BasisZ.Negate();

        /// <summary>Stand-in only: the span direction symbols returned by GetSpanDirectionSymbolIds.</summary>
        public IList<ElementId> SpanDirectionSymbolIds { get; set; } = new List<ElementId>();

        public IList<ElementId> GetSpanDirectionSymbolIds() => new List<ElementId>(SpanDirectionSymbolIds);

        /// <summary>A flat floor of the type on the level; its location is left unset (the stand-in keeps no sketch).</summary>
        public static Floor Create(Document document, IList<CurveLoop> profile, ElementId floorTypeId, ElementId levelId)
        {
            Floor floor = new Floor { LevelId = levelId, Category = Category.GetCategory(document, BuiltInCategory.OST_Floors) };
            floor.ChangeTypeId(floorTypeId);
            return document.AddElement(floor);
        }

        public static Floor Create(Document document, IList<CurveLoop> profile, ElementId floorTypeId, ElementId levelId, bool isStructural, Line slopeArrow, double slope) =>
            Create(document, profile, floorTypeId, levelId);

    }
}
