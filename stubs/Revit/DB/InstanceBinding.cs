// Stands in for Revit's Autodesk.Revit.DB.InstanceBinding.
namespace Autodesk.Revit.DB
{
    public class InstanceBinding : ElementBinding
    {
        public InstanceBinding() { }

        public InstanceBinding(CategorySet categories) : base(categories) { }
    }
}
