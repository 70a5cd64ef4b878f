/*
 * Gives the elements a schedule view lists: the model elements visible in the schedule, each
 * wrapped as a host-document element. Returns null when no schedule is given.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.BimCore.Models.BimElement;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.ElementExtentions;

namespace LanmeNo.BimCore.Services.ElementProviders
{
    public class ScheduleElementsProvider : IValueProvider<ViewSchedule, IEnumerable<IBimElement>>
    {
        private readonly DocumentContainer _docH;

        public ScheduleElementsProvider(DocumentContainer docH)
        {
            _docH = docH;
        }

        public IEnumerable<IBimElement> Provide(ViewSchedule schedule)
        {
            if (schedule == null)
            {
                return null;
            }

            return new FilteredElementCollector(_docH.Doc, schedule.Id)
                .WhereElementIsNotElementType()
                .ToElements()
                .Select(e => ElementAndDocInstance.Create(e, null))
                .ToList();
        }
    }
}
