/*
 * Applies settings from a template schedule view onto a target schedule view.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.Schedule
{
    public interface IScheduleTemplateSetter
    {
        void Apply(ViewSchedule template, ViewSchedule schedule);
    }
}
