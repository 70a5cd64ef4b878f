/*
 * Restricts a Revit pick to layout curves, as model curves or family instances, whose stored
 * record marks them as panel curves tied to exactly one host side. The element must first have
 * host info in the schema. Its record is then read through LayoutCurve, and only a panel curve
 * whose host side guids are all one and the same passes. Any exception during this read ends in
 * rejection.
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
    public class ProfileLayoutCurveSelectionFilterForAllign : ISelectionFilter
    {
        /// <summary>
        /// Schema the records are read from. A null schema throws inside the try, so every element
        /// is then rejected.
        /// </summary>
        public LayoutCurvePersistanceSchema DataSchema { get; set; }

        public ProfileLayoutCurveSelectionFilterForAllign(LayoutCurvePersistanceSchema dataSchema)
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
                            if (layoutCurveInfo.CurveType == LayoutCurveType.Panel)
                            {
                                // This guard only needs one of the three lists to be non-empty. If
                                // HostSideGuids itself is null, FirstOrDefault below throws and
                                // the catch rejects the element.
                                if (
                                    !CollectionUtils.IsNullOrEmptyIList(layoutCurveInfo.HostSideGuids) ||
                                    !CollectionUtils.IsNullOrEmptyIList(layoutCurveInfo.MainPanelGuids) ||
                                    !CollectionUtils.IsNullOrEmptyIList(layoutCurveInfo.SidePanelGuids)
                                    )
                                {
                                    string hostSideGuid = layoutCurveInfo.HostSideGuids.FirstOrDefault();
                                    // A host side list of [A, A] passes and [A, B] fails, and so
                                    // does an empty or whitespace first guid.
                                    if (
                                        !string.IsNullOrWhiteSpace(hostSideGuid) &&
                                        layoutCurveInfo.HostSideGuids.All(x => x == hostSideGuid)
                                        )
                                    {
                                        return true;
                                    }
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
        /// References are never allowed, so only whole elements can be picked.
        /// </summary>
        public bool AllowReference(Reference refer, XYZ point)
        {
            return false;
        }
    }
}
