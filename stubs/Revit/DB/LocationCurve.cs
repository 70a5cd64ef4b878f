// Stands in for Revit's Autodesk.Revit.DB.LocationCurve: an element's location line.
namespace Autodesk.Revit.DB
{
    public class LocationCurve : Location
    {
        public LocationCurve(Curve curve) { Curve = curve; }

        public Curve Curve { get; set; }

        internal override Location Moved(XYZ translation) => new LocationCurve(Curve.CreateTransformed(Transform.CreateTranslation(translation)));

        private readonly ElementArray[] _elementsAtJoin = { new ElementArray(), new ElementArray() };

        /// <summary>The elements joined at the end (0 start, 1 end), as added to it: the stand-in joins nothing itself.</summary>
        public ElementArray get_ElementsAtJoin(int end) => _elementsAtJoin[end];

        private readonly JoinType[] _joinTypes = { JoinType.Abut, JoinType.Abut };

        /// <summary>How the joined walls meet at the end, as set; Revit's default is abutting.</summary>
        public JoinType get_JoinType(int end) => _joinTypes[end];

        public void set_JoinType(int end, JoinType joinType) => _joinTypes[end] = joinType;
    }
}
