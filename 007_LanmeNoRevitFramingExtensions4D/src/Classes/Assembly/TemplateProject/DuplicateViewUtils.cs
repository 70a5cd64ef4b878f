using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.TemplateProject
{
    /// <summary>Finds the views a transfer of standards copies.</summary>
    public static class DuplicateViewUtils
    {
        /// <summary>The document's schedules (no schedule templates, no title block revision schedules).</summary>
        public static List<ViewSchedule> GetSchedules(Document doc)
        {
            if (doc == null)
                return new List<ViewSchedule>();
            return new FilteredElementCollector(doc).OfClass(typeof(ViewSchedule)).Cast<ViewSchedule>()
                .Where(x => !x.IsTemplate && !x.IsTitleblockRevisionSchedule).ToList();
        }
    }
}
