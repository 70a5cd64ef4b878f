// Stands in for Revit's Autodesk.Revit.Creation.Application (Application.Create): makes objects that belong to no document.
using Autodesk.Revit.DB;

namespace Autodesk.Revit.Creation
{
    public class Application
    {
        public CategorySet NewCategorySet() => new CategorySet();

        public Options NewGeometryOptions() => new Options();

    

        public CurveArray NewCurveArray() => new CurveArray();

        public InstanceBinding NewInstanceBinding(CategorySet categorySet) => new InstanceBinding(categorySet);

        public TypeBinding NewTypeBinding(CategorySet categorySet) => new TypeBinding(categorySet);
    }
}
