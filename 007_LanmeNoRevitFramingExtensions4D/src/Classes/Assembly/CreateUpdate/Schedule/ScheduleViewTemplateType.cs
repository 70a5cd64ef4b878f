/*
 * Chooses whether schedule settings come from an existing schedule instance or from a schedule
 * view template; captions are localized by key.
 */
using LanmeNo.Wpf.Extensions.Attributes;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.Schedule
{
    public enum ScheduleViewTemplateType
    {
        [LocalizationKey("globalCaptionScheduleInstanceViewTemplateType", "Schedule Instance")]
        ScheduleInstance,
        [LocalizationKey("globalCaptionScheduleViewTemplateType", "Schedule View Template")]
        ScheduleViewTemplate
    }
}
