using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.Extentions.Migrate2013.Schedules
{
    /// <summary>
    /// Marks the grid columns that a schedule of the shown categories could not hold: it finds the
    /// categories' schedulable fields (their elements' instance parameters and their types'
    /// parameters) and tells its owner, through the callback, when the marking is switched.
    /// </summary>
    public class SchedulableFieldColorController
    {
        private readonly Action<bool> _onCheckedChanged;

        public IList<SchedulableField> SchedulableFields = new List<SchedulableField>();

        public SchedulableFieldColorController(Action<bool> onCheckedChanged)
        {
            _onCheckedChanged = onCheckedChanged;
        }

        public void ExtractSchedulableFields(Document doc, List<Category> categories)
        {
            Dictionary<(ScheduleFieldType, long), SchedulableField> fields = new Dictionary<(ScheduleFieldType, long), SchedulableField>();
            foreach (Category category in categories)
            {
                foreach (Element element in new FilteredElementCollector(doc).OfCategoryId(category.Id).WhereElementIsNotElementType().ToElements())
                {
                    Add(fields, ScheduleFieldType.Instance, element);
                    Add(fields, ScheduleFieldType.ElementType, doc.GetElement(element.GetTypeId()));
                }
            }
            SchedulableFields = fields.Values.ToList();
        }

        private static void Add(Dictionary<(ScheduleFieldType, long), SchedulableField> fields, ScheduleFieldType fieldType, Element owner)
        {
            foreach (Parameter parameter in owner?.GetOrderedParameters() ?? new List<Parameter>())
            {
                if (!fields.ContainsKey((fieldType, parameter.Id.Value)))
                {
                    fields[(fieldType, parameter.Id.Value)] = new SchedulableField(fieldType, parameter.Id) { Name = parameter.Definition?.Name };
                }
            }
        }
    }
}
