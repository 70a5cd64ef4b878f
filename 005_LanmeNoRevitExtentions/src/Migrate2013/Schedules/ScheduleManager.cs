using LanmeNo.ElementUtils;
using System.Linq;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.Extentions.Migrate2013.Schedules
{
    public class ScheduleManager
    {
        /// <summary>
        /// The fields a schedule of the category offers (InvalidElementId: a multi-category
        /// schedule). A schedule is created to ask, inside a sub-transaction of the running
        /// transaction or else a transaction of its own, and is thrown away again.
        /// </summary>
        public static IList<SchedulableField> GetCategorySchedulableFields(Document document, ElementId categoryId)
        {
            Transaction transaction = null;
            SubTransaction subTransaction = null;
            if (document.IsModifiable)
            {
                subTransaction = new SubTransaction(document);
                subTransaction.Start();
            }
            else
            {
                transaction = new Transaction(document, "Schedulable fields");
                transaction.Start();
            }
            try
            {
                ViewSchedule schedule = ViewSchedule.CreateSchedule(document, categoryId);
                IList<SchedulableField> fields = schedule.Definition.GetSchedulableFields();
                document.Delete(schedule.Id);
                return fields;
            }
            finally
            {
                subTransaction?.RollBack();
                transaction?.RollBack();
            }
        }

        /// <summary>
        /// Gives the schedule the fields (taking over their settings) and sets whether totals are made by
        /// assembly type. Fields the schedule can't show are left out; with fieldsAreSchedulesOwn the
        /// fields are already the schedule's and only their totals are set.
        /// </summary>
        public void AddFieldsSmartWalls(ViewSchedule schedule, Document doc, List<ScheduleField> fields, bool totalByAssemblyType, bool fieldsAreSchedulesOwn)
        {
            if (schedule == null || fields == null)
                return;
            IList<SchedulableField> schedulableFields = schedule.Definition.GetSchedulableFields();
            foreach (ScheduleField neededField in fields.Where(x => x != null))
            {
                SchedulableField source = neededField.GetSchedulableField();
                ScheduleField field = ScheduleUtils.GetExistingScheduleField(schedule, source);
                if (field == null && !fieldsAreSchedulesOwn)
                {
                    SchedulableField schedulable = schedulableFields.FirstOrDefault(x => x == source);
                    if (schedulable == null)
                        continue;
                    field = schedule.Definition.AddField(schedulable);
                    ScheduleUtils.CopyScheduleFieldInfo(ref field, neededField);
                }

                if (field != null)
                    field.TotalByAssemblyType = totalByAssemblyType;
            }
        }

        /// <summary>Adds each filter on the schedule's own field for it (fields the schedule lacks are skipped).</summary>
        public void SetFilters(ViewSchedule schedule, List<ScheduleFieldExtended> filters)
        {
            if (schedule == null || filters == null)
                return;
            foreach (ScheduleFieldExtended filter in filters.Where(x => x?.Filter != null && x.Field != null))
            {
                ScheduleField field = ScheduleUtils.GetExistingScheduleField(schedule, filter.Field.GetSchedulableField());
                if (field != null)
                    schedule.Definition.AddFilter(new ScheduleFilter(field.FieldId, filter.Filter.FilterType, filter.Filter.GetStringValue()));
            }
        }

        /// <summary>Adds each sorting/grouping on the schedule's own field for it (fields the schedule lacks are skipped).</summary>
        public void SetSort(ViewSchedule schedule, List<ScheduleSortGroupFieldExtended> sortFields)
        {
            if (schedule == null || sortFields == null)
                return;
            foreach (ScheduleSortGroupFieldExtended sort in sortFields.Where(x => x?.SortField != null && x.Field != null))
            {
                ScheduleField field = ScheduleUtils.GetExistingScheduleField(schedule, sort.Field.GetSchedulableField());
                if (field != null)
                {
                    schedule.Definition.AddSortGroupField(new ScheduleSortGroupField(field.FieldId, sort.SortField.SortOrder)
                    {
                        ShowHeader = sort.SortField.ShowHeader,
                        ShowFooter = sort.SortField.ShowFooter,
                        ShowBlankLine = sort.SortField.ShowBlankLine
                    });
                }
            }
        }
    }
}
