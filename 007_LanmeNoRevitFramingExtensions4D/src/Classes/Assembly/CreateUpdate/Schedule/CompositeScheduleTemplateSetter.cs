/*
 * Runs a fixed sequence of schedule template setters on one schedule, copying settings from a
 * template schedule in the order the setters were passed.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.Schedule
{
    public class CompositeScheduleTemplateSetter : IScheduleTemplateSetter
    {
        private readonly IEnumerable<IScheduleTemplateSetter> _templateSetters;

        public CompositeScheduleTemplateSetter(params IScheduleTemplateSetter[] templateSetters)
        {
            _templateSetters = templateSetters;
        }

        public void Apply(ViewSchedule template, ViewSchedule schedule)
        {
            // An exception from any setter is swallowed and stops the remaining setters for that
            // call.
            try
            {
                foreach (var setter in _templateSetters)
                {
                    setter.Apply(template, schedule);
                }
            }
            catch
            {
            }
        }
    }
}
