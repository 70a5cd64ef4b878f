/*
 * Creates one Revit assembly view for an assembly according to a view configuration item, then
 * applies that item's settings to the new view through SetViewByConfig. Detail sections A and B
 * and the plan detail are matched first through type tests and built as detail sections with the
 * matching orientation. Every other view type is handled by a switch covering schedules, a sheet,
 * a 3D orthographic view, six elevations and a single-category schedule. Types matched by neither
 * step produce no view. Any exception is written to the trace, and the method returns whatever
 * view had been assigned by then, which may be null.
 */
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Utils;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop;
using Tallenex.Revit.Extensions.Forms.GravityPointErrorReport;
using LanmeNo.Revit.FramingExtensions4D.Forms;
using LanmeNo.Revit.FramingExtensions4D.Resources.ML;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Views
{
    public static class AssemblyViewCreator
    {

        public static Autodesk.Revit.DB.View CreateAssemblyView(Document doc, ElementId assId, AssemblyViewConfigItem config,
            AssemblyViewConfig assemblyConfig, AssemblyData assemblyData)
        {
            Autodesk.Revit.DB.View createdWiew = null;
            try
            {
                // Set when one of the three detail-section branches has already created the view,
                // so the switch below is skipped.
                bool needToExportView = false;

                // These checks go through helper tests rather than the switch. For example, a
                // DetailSectionA type yields a detail section oriented as DetailSectionA.
                if (AssemblyViewTypeUtiltes.IsDetailSectionA(config.AssemblieViewType))
                {
                    needToExportView = true;
                    createdWiew = AssemblyViewUtils.CreateDetailSection(doc, assId,
                        AssemblyDetailViewOrientation.DetailSectionA);

                    config.SetViewByConfig(createdWiew, assemblyConfig, assemblyData);
                }
                else if (AssemblyViewTypeUtiltes.IsDetailSectionB(config.AssemblieViewType))
                {
                    needToExportView = true;
                    createdWiew = AssemblyViewUtils.CreateDetailSection(doc, assId,
                        AssemblyDetailViewOrientation.DetailSectionB);
                    config.SetViewByConfig(createdWiew, assemblyConfig, assemblyData);
                }
                else if (AssemblyViewTypeUtiltes.IsPlanDetail(config.AssemblieViewType))
                {
                    needToExportView = true;
                    createdWiew = AssemblyViewUtils.CreateDetailSection(doc, assId,
                        AssemblyDetailViewOrientation.HorizontalDetail);
                    config.SetViewByConfig(createdWiew, assemblyConfig, assemblyData);

                }
                if (!needToExportView)
                {
                    switch (config.AssemblieViewType)
                    {
                        case RevitAssemblyViewType.ScheduleMaterialakeoff:
                            createdWiew = AssemblyViewUtils.CreateMaterialTakeoff(doc, assId);
                            config.SetViewByConfig(createdWiew, assemblyConfig, assemblyData);
                            break;
                        case RevitAssemblyViewType.SchedulePartList:
                            createdWiew = AssemblyViewUtils.CreatePartList(doc, assId);
                            config.SetViewByConfig(createdWiew, assemblyConfig, assemblyData);
                            break;
                        case RevitAssemblyViewType.Sheet:
                            // Null when the item is a plain view config rather than a sheet
                            // config; the sheet is then created with a null title block id.
                            AssemblyViewSheetConfigItem sheetConfigItem = config as AssemblyViewSheetConfigItem;
                            ElementId titleBlockId = null;
                            // A sheet is created only when the item asks for an assembly view.
                            // Otherwise the Sheet case leaves createdWiew null and returns without
                            // a view.
                            if (config.IsCreateViewOrCreateFreeView(WorkshopViewType.AssemblyView))
                            {
                                if (sheetConfigItem != null)
                                {
                                    titleBlockId = sheetConfigItem.GetTitleBlockId(doc);
                                }

                                // Numbering runs after SetViewByConfig and receives the assembly
                                // element looked up by id along with the sheet config item, which
                                // may be null.
                                ViewSheet viewSheet = AssemblyViewUtils.CreateSheet(doc, assId,
                                    titleBlockId);
                                config.SetViewByConfig(viewSheet, assemblyConfig, assemblyData);
                                AssemblyViewSheetConfigItem.SetSheetNumberStatic(viewSheet,
                                    CollectorUtils.GetElement(doc, assId) as AssemblyInstance, sheetConfigItem);
                                createdWiew = viewSheet;
                                // A title block name was configured but its id could not be found,
                                // so the sheet exists without it and a warning naming the full
                                // title block is logged against the sheet.
                                if (sheetConfigItem != null && !string.IsNullOrWhiteSpace(sheetConfigItem.TitleBlockName) && titleBlockId == null)
                                {
                                    AssemblyErrorLoger.Log(ReportItemType.TitleBlockNotFoundInCurentProject, createdWiew,
                                        string.Format(
                                            SmartAssembliesML.GetString(SmartAssemblies.warnTitleBlockNotFoundInCurentProject),
                                            sheetConfigItem.TitleBlockFullName));
                                }
                            }

                            break;
                        case RevitAssemblyViewType.TreeDOrtho:
                            // Elevations, schedules and the 3D view each call a dedicated creation
                            // helper and then apply the same SetViewByConfig step as the detail
                            // sections.
                            createdWiew = AssemblyViewUtils.Create3DOrthographic(doc, assId);
                            config.SetViewByConfig(createdWiew, assemblyConfig, assemblyData);
                            break;
                        case RevitAssemblyViewType.ElevationBack:
                            createdWiew = AssemblyViewUtils.CreateDetailSection(doc,
                                assId,
                                AssemblyDetailViewOrientation.ElevationBack);
                            config.SetViewByConfig(createdWiew, assemblyConfig, assemblyData);

                            break;
                        case RevitAssemblyViewType.ElevationBottom:
                            createdWiew = AssemblyViewUtils.CreateDetailSection(doc,
                                assId,
                                AssemblyDetailViewOrientation.ElevationBottom);
                            config.SetViewByConfig(createdWiew, assemblyConfig, assemblyData);
                            break;
                        case RevitAssemblyViewType.ElevationFront:
                            createdWiew = AssemblyViewUtils.CreateDetailSection(doc,
                                assId,
                                AssemblyDetailViewOrientation.ElevationFront);
                            config.SetViewByConfig(createdWiew, assemblyConfig, assemblyData);
                            break;
                        case RevitAssemblyViewType.ElevationLeft:
                            createdWiew = AssemblyViewUtils.CreateDetailSection(doc,
                                assId,
                                AssemblyDetailViewOrientation.ElevationLeft);
                            config.SetViewByConfig(createdWiew, assemblyConfig, assemblyData);
                            break;
                        case RevitAssemblyViewType.ElevationRight:
                            createdWiew = AssemblyViewUtils.CreateDetailSection(doc,
                                assId,
                                AssemblyDetailViewOrientation.ElevationRight);
                            config.SetViewByConfig(createdWiew, assemblyConfig, assemblyData);
                            break;
                        case RevitAssemblyViewType.ElevationTop:
                            createdWiew = AssemblyViewUtils.CreateDetailSection(doc,
                                assId,
                                AssemblyDetailViewOrientation.ElevationTop);
                            config.SetViewByConfig(createdWiew, assemblyConfig, assemblyData);
                            break;
                        // This case is built from the config item itself, which is passed in to
                        // define the schedule, rather than from the assembly id alone.
                        case RevitAssemblyViewType.SingleCategorySchedule:
                            createdWiew =
                                FrameAssemblyUtilities.CreateSingleSchedule(doc, assId, config);
                            config.SetViewByConfig(createdWiew, assemblyConfig, assemblyData);
                            break;

                    }
                }

            }
            catch (System.Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex);
            }

            return createdWiew;
        }
    }
}
