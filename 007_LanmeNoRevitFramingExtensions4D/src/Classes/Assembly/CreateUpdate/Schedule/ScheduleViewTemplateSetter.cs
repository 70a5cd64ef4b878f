using LanmeNo.ElementUtils;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.Schedule{public class ScheduleViewTemplateSetter:IScheduleTemplateSetter{public void Apply(ViewSchedule? template,ViewSchedule schedule){try{if(schedule!=null&&template?.IsTemplate==true){schedule.ViewTemplateId=template.Id;}}catch{}}}}
