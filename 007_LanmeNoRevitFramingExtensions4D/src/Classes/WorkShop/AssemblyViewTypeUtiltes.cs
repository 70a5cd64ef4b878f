/*
 * Extension predicates that sort RevitAssemblyViewType values into families by plain equality:
 * pairs of opposite-direction views, schedules, section views, and the top-, left- and front-based
 * groups with their one-sided subsets. The group tests call the pair tests, so widening
 * IsDetailSectionA or IsPlanDetail also widens IsSectionView, IsTopBasedView and IsLeftBasedView.
 * Invalid, TreeDOrtho and Sheet match none of the tests.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop
{
    /// <summary>
    /// Groups the assembly view types by the side of the frame host they look from:
    /// front/back views look through the layers, top/bottom and plan views look down on them,
    /// left/right views and the A sections look along them.
    /// </summary>
    public static class AssemblyViewTypeUtiltes
    {
        /// <summary>
        /// IsLeftBasedView takes both A sections through this test, while IsLeftBasedViewFromLeft
        /// takes only DetailSectionA.
        /// </summary>
        public static bool IsDetailSectionA(this RevitAssemblyViewType viewType)
        {
            return viewType == RevitAssemblyViewType.DetailSectionA || viewType == RevitAssemblyViewType.DetailSectionABack;
        }

        /// <summary>
        /// The front/back tests below split this pair: DetailSectionB goes with ElevationFront,
        /// DetailSectionBRight with ElevationBack.
        /// </summary>
        public static bool IsDetailSectionB(this RevitAssemblyViewType viewType)
        {
            return viewType == RevitAssemblyViewType.DetailSectionB || viewType == RevitAssemblyViewType.DetailSectionBRight;
        }

        public static bool IsPlanDetail(this RevitAssemblyViewType viewType)
        {
            return viewType == RevitAssemblyViewType.PlanDetail || viewType == RevitAssemblyViewType.PlanDetailUp;
        }

        /// <summary>
        /// Schedules are no section views, so IsSectionView is false for all three.
        /// </summary>
        public static bool IsSchedule(this RevitAssemblyViewType viewType)
        {
            return viewType == RevitAssemblyViewType.SchedulePartList ||
                   viewType == RevitAssemblyViewType.ScheduleMaterialakeoff ||
                   viewType == RevitAssemblyViewType.SingleCategorySchedule;
        }

        /// <summary>The elevations, detail sections and plan details: the views made as view sections.</summary>
        public static bool IsSectionView(this RevitAssemblyViewType viewType)
        {
            // For example, TreeDOrtho, any schedule or Sheet gives false.
            return IsElevation(viewType) || IsDetailSectionA(viewType) || IsDetailSectionB(viewType) || IsPlanDetail(viewType);
        }

        private static bool IsElevation(RevitAssemblyViewType viewType)
        {
            return viewType == RevitAssemblyViewType.ElevationFront || viewType == RevitAssemblyViewType.ElevationBack ||
                   viewType == RevitAssemblyViewType.ElevationLeft || viewType == RevitAssemblyViewType.ElevationRight ||
                   viewType == RevitAssemblyViewType.ElevationTop || viewType == RevitAssemblyViewType.ElevationBottom;
        }

        /// <summary>
        /// For example, ElevationTop and PlanDetailUp both give true, while ElevationFront gives
        /// false.
        /// </summary>
        public static bool IsTopBasedView(this RevitAssemblyViewType viewType)
        {
            return viewType == RevitAssemblyViewType.ElevationTop || viewType == RevitAssemblyViewType.ElevationBottom ||
                   IsPlanDetail(viewType);
        }

        public static bool IsTopBasedViewByFrameHost(this RevitAssemblyViewType viewType)
        {
            // Gives the same answer as IsTopBasedView for every value.
            return IsTopBasedView(viewType);
        }

        public static bool IsTopBasedViewFromTopByFrameHost(this RevitAssemblyViewType viewType)
        {
            // The from-top half of the top-based set: ElevationBottom and PlanDetailUp give false
            // here.
            return viewType == RevitAssemblyViewType.ElevationTop || viewType == RevitAssemblyViewType.PlanDetail;
        }

        public static bool IsLeftBasedView(this RevitAssemblyViewType viewType)
        {
            return viewType == RevitAssemblyViewType.ElevationLeft || viewType == RevitAssemblyViewType.ElevationRight ||
                   IsDetailSectionA(viewType);
        }

        public static bool IsLeftBasedViewFromLeft(this RevitAssemblyViewType viewType)
        {
            // The from-left half of the left-based set: ElevationRight and DetailSectionABack give
            // false.
            return viewType == RevitAssemblyViewType.ElevationLeft || viewType == RevitAssemblyViewType.DetailSectionA;
        }

        public static bool IsFrontBasedViewFromFrontByFrameHost(this RevitAssemblyViewType viewType)
        {
            return viewType == RevitAssemblyViewType.ElevationFront || viewType == RevitAssemblyViewType.DetailSectionB;
        }

        public static bool IsFrontBasedViewFromBackByFrameHost(this RevitAssemblyViewType viewType)
        {
            return viewType == RevitAssemblyViewType.ElevationBack || viewType == RevitAssemblyViewType.DetailSectionBRight;
        }
    }
}
