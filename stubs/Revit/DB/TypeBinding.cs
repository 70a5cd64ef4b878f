// Stands in for Revit's Autodesk.Revit.DB.TypeBinding.
namespace Autodesk.Revit.DB
{
    public class TypeBinding : ElementBinding
    {
        public TypeBinding() { }

        public TypeBinding(CategorySet categories) : base(categories) { }
    }
}
