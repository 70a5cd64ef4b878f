using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.Schedule{public class FramingLayerFilterSetter:IScheduleTemplateSetter{public void Apply(ViewSchedule? template,ViewSchedule schedule){try{List<ScheduleFilter>additionalFilters=new List<ScheduleFilter>();try{ScheduleField framingLayerField=ScheduleUtils.GetExistingScheduleFields(template).FirstOrDefault(x=>x.ColumnHeading=="Framing Layer");if(framingLayerField!=null){Frame.Layers.FrameLayerType layerType=AssemblyViewConfigItem.GetLayerType(schedule);if(layerType!=Frame.Layers.FrameLayerType.Unknown){additionalFilters.Add(new ScheduleFilter(framingLayerField.FieldId,ScheduleFilterType.Equal,EnumHellper.GetDescription(layerType)));}}}catch{}SetFilters(schedule,additionalFilters);}catch{}}private void SetFilters(ViewSchedule? schedule,List<ScheduleFilter>? additionalFilters){try{if(schedule!=null&&additionalFilters!=null&&additionalFilters.Any()){DocumentRefreshUtils.RegenerateDocument(schedule.Document);List<ScheduleFilter>existingFilters=schedule.Definition.GetFilters().ToList();foreach(ScheduleFilter additionalFilter in additionalFilters){existingFilters.RemoveAll(existing=>existing.FieldId==additionalFilter.FieldId);existingFilters.Add(additionalFilter);}schedule.Definition.SetFilters(existingFilters);}}catch{}}}}
