/*
 * Rebuilds a Revit schedule's fields, filters and sorting from a template schedule, or from the
 * schedule itself when no template is given. It also adds an equality filter on the "Framing
 * Layer" field for the schedule's layer type. When a template exists, it then copies the
 * template's totals, itemizing, linked-file setting, view template and text types. Failures in the
 * optional steps are swallowed, so the main field, filter and sort setup still runs.
 */
using LanmeNo.ElementUtils;
using LanmeNo.Revit.Extentions.Migrate2013.Schedules;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.Schedule
{
    public class DefaultScheduleTemplateSetter : IScheduleTemplateSetter
    {
        private Autodesk.Revit.DB.Document doc;
        /// <summary>
        /// Passed unchanged to AddFieldsSmartWalls for every Apply call.
        /// </summary>
        private bool countFromAllInstances;

        public DefaultScheduleTemplateSetter(Autodesk.Revit.DB.Document doc, bool countFromAllInstances = false)
        {
            this.doc = doc;
            this.countFromAllInstances = countFromAllInstances;
        }

        public void Apply(ViewSchedule? template, ViewSchedule schedule)
        {
            try
            {
                var fields = ScheduleUtils.GetExistingScheduleFields(template);
                var filters = ScheduleUtils.GetScheduleFiltersExtended(template);

                // Correctly handle case when template doesn't exist
                if (template == null)
                {
                    // With no template, the schedule's own fields and filters become the source,
                    // so its current setup is fed back into itself.
                    fields = ScheduleUtils.GetExistingScheduleFields(schedule);
                    filters = ScheduleUtils.GetScheduleFiltersExtended(schedule);
                }

                List<ScheduleSortGroupFieldExtended>? sortG;

                // Add Framing Layer filter if available
                try
                {
                    // The match is exact on heading text, so a renamed or translated column adds
                    // no layer filter.
                    var framingLayerField = fields.FirstOrDefault(x => x.ColumnHeading == "Framing Layer");
                    if (framingLayerField != null)
                    {
                        var layerType = AssemblyViewConfigItem.GetLayerType(schedule);
                        // An Unknown layer type adds no filter; otherwise the filter value is the
                        // enum description string, not the enum name.
                        if (layerType != Frame.Layers.FrameLayerType.Unknown)
                        {
                            filters.Add(new ScheduleFieldExtended(
                                new ScheduleFilter(framingLayerField.FieldId, ScheduleFilterType.Equal, EnumHellper.GetDescription(layerType)),
                                framingLayerField
                            ));
                        }
                    }
                }
                catch { }

                // Get sorting settings
                sortG = ScheduleUtils.GetScheduleSortFiledsExtended(template);

                ScheduleManager scheduleManager = new ScheduleManager();

                // Clear existing settings if template exists
                if (template != null)
                {
                    // The definition is cleared only when a template exists; without one, the
                    // existing definition stays and its own fields are passed back in, flagged by
                    // template == null.
                    schedule.Definition.ClearFields();
                    schedule.Definition.ClearFilters();
                    schedule.Definition.ClearSortGroupFields();
                }

                // Apply settings
                scheduleManager.AddFieldsSmartWalls(schedule, doc, fields, countFromAllInstances, template == null);
                scheduleManager.SetFilters(schedule, filters);
                scheduleManager.SetSort(schedule, sortG);

                if (template != null)
                {
                    // Definition properties and text types sit in separate try blocks, so a
                    // failure in one still lets the view template be assigned.
                    try
                    {
                        schedule.Definition.IsItemized = template.Definition.IsItemized;
                        schedule.Definition.ShowGrandTotal = template.Definition.ShowGrandTotal;
                        schedule.Definition.ShowGrandTotalCount = template.Definition.ShowGrandTotalCount;
                        schedule.Definition.ShowGrandTotalTitle = template.Definition.ShowGrandTotalTitle;
                        schedule.Definition.IncludeLinkedFiles = template.Definition.IncludeLinkedFiles;
                    }
                    catch { }

                    if (schedule.ViewTemplateId != template.ViewTemplateId)
                        schedule.ViewTemplateId = template.ViewTemplateId;

                    try
                    {
                        schedule.BodyTextTypeId = template.BodyTextTypeId;
                        schedule.HeaderTextTypeId = template.HeaderTextTypeId;
                        schedule.TitleTextTypeId = template.TitleTextTypeId;
                    }
                    catch { }
                }
            }
            catch { throw; }
        }
    }
}
