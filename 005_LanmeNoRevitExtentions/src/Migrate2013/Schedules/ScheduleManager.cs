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
    }
}
