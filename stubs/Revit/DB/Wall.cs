// Stands in for Revit's Autodesk.Revit.DB.Wall: a wall along its location curve, of a WallType.
// Orientation (the exterior side) is taken as Z x the direction from the curve's start to its end, reversed when flipped.
using System.Collections.Generic;
using Autodesk.Revit.DB.Structure;

namespace Autodesk.Revit.DB
{
    public class Wall : HostObject
    {
        public WallType WallType
        {
            get => Document?.GetElement(GetTypeId()) as WallType;
            set => ChangeTypeId(value?.Id);
        }

        public double Width => WallType?.Width ?? 0.0;

        public bool Flipped { get; private set; }

        public XYZ Orientation
        {
            get
            {
                if (!(Location is LocationCurve lc) || lc.Curve == null) return null;
                XYZ direction = (lc.Curve.GetEndPoint(1) - lc.Curve.GetEndPoint(0)).Normalize();
                XYZ orientation = XYZ.BasisZ.CrossProduct(direction);
                return Flipped ? orientation.Negate() : orientation;
            }
        }

        public StructuralWallUsage StructuralUsage { get; set; } = StructuralWallUsage.NonBearing;

        /// <summary>Stand-in only: the curtain grid of a curtain wall, when one was set.</summary>
        public CurtainGrid CurtainGrid { get; set; }

        public void Flip() => Flipped = !Flipped;

        public static Wall Create(Document document, Curve curve, ElementId levelId, bool structural) =>
            Add(document, curve, ElementId.InvalidElementId, levelId, structural);

        public static Wall Create(Document document, Curve curve, ElementId wallTypeId, ElementId levelId, double height, double offset, bool flip, bool structural)
        {
            Wall wall = Add(document, curve, wallTypeId, levelId, structural);
            wall.AddParameter(new Parameter(new InternalDefinition("Unconnected Height", null, BuiltInParameter.WALL_USER_HEIGHT_PARAM), StorageType.Double)).Set(height);
            wall.AddParameter(new Parameter(new InternalDefinition("Base Offset", null, BuiltInParameter.WALL_BASE_OFFSET), StorageType.Double)).Set(offset);
            if (flip) wall.Flip();
            return wall;
        }

        /// <summary>A profile wall: the stand-in places it along the profile's first curve.</summary>
        public static Wall Create(Document document, IList<Curve> profile, ElementId wallTypeId, ElementId levelId, bool structural, XYZ normal) =>
            Add(document, profile[0], wallTypeId, levelId, structural);

        private static Wall Add(Document document, Curve curve, ElementId wallTypeId, ElementId levelId, bool structural)
        {
            Wall wall = new Wall
            {
                Location = new LocationCurve(curve),
                LevelId = levelId,
                Category = Category.GetCategory(document, BuiltInCategory.OST_Walls),
                StructuralUsage = structural ? StructuralWallUsage.Bearing : StructuralWallUsage.NonBearing,
            };
            wall.ChangeTypeId(wallTypeId);
            return document.AddElement(wall);
        }

        /// <summary>Stand-in only: whether the wall may join at its start and end (WallUtils).</summary>
        internal bool[] JoinAllowedAtEnd { get; } = { true, true };
    }
}
