// Stands in for Revit's Autodesk.Revit.DB.AssemblyViewUtils: adds the views and sheets of an assembly to the document (nothing is drawn in them).
namespace Autodesk.Revit.DB
{
    public static class AssemblyViewUtils
    {
        public static View3D Create3DOrthographic(Document document, ElementId assemblyInstanceId) => Add(document, new View3D(), assemblyInstanceId);

        public static ViewSection CreateDetailSection(Document document, ElementId assemblyInstanceId, AssemblyDetailViewOrientation direction) =>
            Add(document, new ViewSection { Name = direction.ToString() }, assemblyInstanceId);

        public static ViewSchedule CreateMaterialTakeoff(Document document, ElementId assemblyInstanceId) => Add(document, new ViewSchedule(), assemblyInstanceId);

        public static ViewSchedule CreatePartList(Document document, ElementId assemblyInstanceId) => Add(document, new ViewSchedule(), assemblyInstanceId);

        /// <summary>A schedule of the assembly's members of the category.</summary>
        public static ViewSchedule CreateSingleCategorySchedule(Document document, ElementId assemblyInstanceId, ElementId scheduleCategoryId)
        {
            ViewSchedule schedule = Add(document, new ViewSchedule(), assemblyInstanceId);
            schedule.Definition.CategoryId = scheduleCategoryId ?? ElementId.InvalidElementId;
            return schedule;
        }

        /// <summary>
        /// This stub ignores the title block id, so the sheet gets no title block. Revit places
        /// that title block on the new sheet.
        /// </summary>
        public static ViewSheet CreateSheet(Document document, ElementId assemblyInstanceId, ElementId titleBlockId) => Add(document, new ViewSheet(), assemblyInstanceId);

        private static T Add<T>(Document document, T view, ElementId assemblyInstanceId) where T : View
        {
            if (!(document.GetElement(assemblyInstanceId) is AssemblyInstance))
                throw new Autodesk.Revit.Exceptions.ArgumentException("The id is not an assembly instance.");
            view.AssociatedAssemblyInstanceId = assemblyInstanceId;
            return document.AddElement(view);
        }
    }
}
