// Stands in for Revit's Autodesk.Revit.DB.ScheduleDefinition: the fields, sorting and filters of a schedule.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class ScheduleDefinition
    {
        private readonly List<ScheduleField> _fields = new List<ScheduleField>();
        private readonly List<ScheduleSortGroupField> _sortGroupFields = new List<ScheduleSortGroupField>();
        private readonly List<ScheduleFilter> _filters = new List<ScheduleFilter>();
        private int _nextFieldId;

        private readonly ViewSchedule _schedule;

        public ScheduleDefinition() { }

        internal ScheduleDefinition(ViewSchedule schedule) { _schedule = schedule; }

        public ElementId CategoryId { get; set; } = ElementId.InvalidElementId;

        /// <summary>
        /// The parameters the schedule's elements carry (all elements when it has no category): an
        /// Instance field for each instance parameter, an ElementType field for each type parameter.
        /// </summary>
        public IList<SchedulableField> GetSchedulableFields()
        {
            var fields = new List<SchedulableField>();
            Document document = _schedule?.Document;
            if (document == null) return fields;
            foreach (Element element in document.Elements.Where(e => !(e is ElementType) && e.Category != null
                && (CategoryId == ElementId.InvalidElementId || e.Category.Id == CategoryId)))
            {
                Add(fields, element, ScheduleFieldType.Instance);
                Add(fields, document.GetElement(element.GetTypeId()), ScheduleFieldType.ElementType);
            }
            return fields;
        }

        private static void Add(List<SchedulableField> fields, Element element, ScheduleFieldType fieldType)
        {
            if (element == null) return;
            foreach (Parameter parameter in element.GetOrderedParameters())
            {
                var field = new SchedulableField(fieldType, parameter.Id) { Name = parameter.Definition?.Name ?? string.Empty };
                if (!fields.Contains(field)) fields.Add(field);
            }
        }

        public int GetFieldCount() => _fields.Count;

        public IList<ScheduleFieldId> GetFieldOrder() => _fields.Select(f => f.FieldId).ToList();

        public ScheduleField GetField(int index) => _fields[index];

        public ScheduleField GetField(ScheduleFieldId fieldId) => _fields.FirstOrDefault(f => f.FieldId == fieldId);

        public ScheduleField AddField(SchedulableField schedulableField)
        {
            ScheduleField field = new ScheduleField(new ScheduleFieldId(_nextFieldId++), schedulableField);
            _fields.Add(field);
            return field;
        }

        public void RemoveField(ScheduleFieldId fieldId) => _fields.RemoveAll(f => f.FieldId == fieldId);

        public IList<ScheduleSortGroupField> GetSortGroupFields() => _sortGroupFields.ToList();

        public void AddSortGroupField(ScheduleSortGroupField field) => _sortGroupFields.Add(field);

        public void ClearSortGroupFields() => _sortGroupFields.Clear();

        public IList<ScheduleFilter> GetFilters() => _filters.ToList();

        public void AddFilter(ScheduleFilter filter) => _filters.Add(filter);

        public void ClearFilters() => _filters.Clear();

        public void SetFilters(IList<ScheduleFilter> filters)
        {
            _filters.Clear();
            _filters.AddRange(filters);
        }

        public bool IsItemized { get; set; } = true;

        public bool ShowGrandTotal { get; set; }

        public bool ShowGrandTotalCount { get; set; }

        public bool ShowGrandTotalTitle { get; set; }

        public bool IncludeLinkedFiles { get; set; }

        public void ClearFields() => _fields.Clear();
    }
}
