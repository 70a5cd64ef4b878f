/*
 * Invalid is the first member and the default of AssemblyViewInfo.ViewType; UniqueComparer treats
 * Invalid as no view type at all.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop
{
    // the views, schedules and sheet of an assembly's workshop drawing.
    public enum RevitAssemblyViewType
    {
        Invalid,
        ElevationFront,
        ElevationBack,
        ElevationLeft,
        ElevationRight,
        ElevationTop,
        ElevationBottom,
        DetailSectionA,
        DetailSectionABack,
        DetailSectionB,
        DetailSectionBRight,
        PlanDetail,
        PlanDetailUp,
        TreeDOrtho,
        SchedulePartList,
        ScheduleMaterialakeoff,
        SingleCategorySchedule,
        Sheet
    }
}
