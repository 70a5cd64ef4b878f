// Stands in for Revit's Autodesk.Revit.DB.CurveElementFilter: passes curve elements of the kind.
namespace Autodesk.Revit.DB
{
    public class CurveElementFilter : ElementQuickFilter
    {
        private readonly CurveElementType _type;

        public CurveElementFilter(CurveElementType curveElementType) : this(curveElementType, false) { }

        public CurveElementFilter(CurveElementType curveElementType, bool inverted) : base(inverted) { _type = curveElementType; }

        /// <summary>
        /// Types other than ModelCurve let any CurveElement pass here, whereas Revit matches the
        /// given type.
        /// </summary>
        protected override bool Passes(Element element) =>
            element is CurveElement && (_type != CurveElementType.ModelCurve || element is ModelCurve);
    }
}
