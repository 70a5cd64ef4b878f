/*
 * Lets the user pick panel layout curves: model curves or family instances with host info in the
 * schema, whose record has the Panel curve type and at least one non-empty link list among host
 * sides, main panels and side panels. The host side guids need not agree or even exist.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using LanmeNo.SplitExtentions.Enums;
using LanmeNo.SplitExtentions.Persistance.Schemas;
using LanmeNo.Utilities;
using LanmeNo.ElementUtils;
using LanmeNo.SplitExtentions.Models;

namespace LanmeNo.SplitExtentions.Selection
{
    public class RegionLayoutCurveSelectionFilterForPanel : ISelectionFilter
    {
        public LayoutCurvePersistanceSchema DataSchema { get; set; }

        public RegionLayoutCurveSelectionFilterForPanel(LayoutCurvePersistanceSchema dataSchema)
        {
            DataSchema = dataSchema;
        }

        public bool AllowElement(Element element)
        {
            if (element is ModelCurve || element is FamilyInstance)
            {
                try
                {
                    if (DataSchema.HasHostInfo(element))
                    {
                        LayoutCurve layoutCurveInfo = LayoutCurve.GetLayoutCurveInfoFromElement(element, DataSchema);

                        if (layoutCurveInfo != null)
                        {
                            // A panel curve with all three lists null or empty is rejected. One
                            // non-empty list, such as two side panel guids with no host sides, is
                            // enough.
                            if (
                                !CollectionUtils.IsNullOrEmptyIList(layoutCurveInfo.HostSideGuids) ||
                                !CollectionUtils.IsNullOrEmptyIList(layoutCurveInfo.MainPanelGuids) ||
                                !CollectionUtils.IsNullOrEmptyIList(layoutCurveInfo.SidePanelGuids)
                                )
                            {
                                // Both conditions must hold, so checking the type second does not
                                // change the result.
                                if (layoutCurveInfo.CurveType == LayoutCurveType.Panel)
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
                catch { }
            }

            return false;
        }

        /// <summary>
        /// References always fail, so element picks alone are governed by this filter.
        /// </summary>
        public bool AllowReference(Reference refer, XYZ point)
        {
            return false;
        }
    }
}
