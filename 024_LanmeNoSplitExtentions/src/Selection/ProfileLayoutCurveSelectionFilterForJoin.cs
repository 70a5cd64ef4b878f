/*
 * Lets a pick accept only layout curves, as model curves or family instances with host info in the
 * given schema, whose record links them to a single host side and to more than one main or side
 * panel. The record is read through LayoutCurve. The curve type is not checked, so any type
 * qualifies when the lists fit. Exceptions while reading end in rejection.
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
    public class ProfileLayoutCurveSelectionFilterForJoin : ISelectionFilter
    {
        public LayoutCurvePersistanceSchema DataSchema { get; set; }

        public ProfileLayoutCurveSelectionFilterForJoin(LayoutCurvePersistanceSchema dataSchema)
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
                            if (
                                !CollectionUtils.IsNullOrEmptyIList(layoutCurveInfo.HostSideGuids) ||
                                !CollectionUtils.IsNullOrEmptyIList(layoutCurveInfo.MainPanelGuids) ||
                                !CollectionUtils.IsNullOrEmptyIList(layoutCurveInfo.SidePanelGuids)
                                )
                            {
                                // Every host side guid must equal the first one, which must not be
                                // blank; for example [A, A] passes and [A, B] fails.
                                string hostSideGuid = layoutCurveInfo.HostSideGuids.FirstOrDefault();
                                if (
                                    !string.IsNullOrWhiteSpace(hostSideGuid) &&
                                    layoutCurveInfo.HostSideGuids.All(x => x == hostSideGuid)
                                    )
                                {
                                    // One side panel with one main panel is rejected, while two
                                    // main panels or two side panels are enough. A null list
                                    // reached here throws, and the catch rejects the element.
                                    if (layoutCurveInfo.SidePanelGuids.Count > 1 || layoutCurveInfo.MainPanelGuids.Count > 1)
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
        /// References are refused, so only element picks reach the rule above.
        /// </summary>
        public bool AllowReference(Reference refer, XYZ point)
        {
            return false;
        }
    }
}
