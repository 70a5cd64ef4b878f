// Stands in for Revit's Autodesk.Revit.DB.WallType: its width is the sum of its layers, or the width set when it has none.
namespace Autodesk.Revit.DB
{
    public class WallType : HostObjAttributes
    {
        private double _width;

        public WallKind Kind { get; set; } = WallKind.Basic;

        public WallFunction Function { get; set; } = WallFunction.Exterior;

        public double Width
        {
            get => GetCompoundStructure()?.GetWidth() ?? _width;
            set => _width = value;
        }

        protected override ElementType MemberwiseCopy()
        {
            WallType copy = (WallType)base.MemberwiseCopy();
            copy.Kind = Kind;
            copy.Function = Function;
            copy._width = _width;
            return copy;
        }
    }
}
