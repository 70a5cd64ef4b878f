using System;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.SmartViews;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop
{
    /// <summary>
    /// The view template (for schedules: the template schedule) a workshop view is set up from,
    /// named in the configuration and looked up by that name in the project.
    /// </summary>
    [Serializable]
    public class AssemblyViewTemplate
    {
        public string ViewTemplateID { get; set; } = "";

        public ScheduleCountType CountType { get; set; } = ScheduleCountType.ByType;

        public View GetViewTemplate(Document doc, View view = null, IViewConfigItem itemConfig = null)
        {
            if (doc == null || string.IsNullOrWhiteSpace(ViewTemplateID))
                return null;
            return new FilteredElementCollector(doc).OfClass(typeof(View)).Cast<View>()
                .FirstOrDefault(x => x.Name == ViewTemplateID && (view == null || x.Id != view.Id) &&
                                     (x.IsTemplate || (x is ViewSchedule schedule && schedule.AssociatedAssemblyInstanceId == ElementId.InvalidElementId)));
        }
    }
}
