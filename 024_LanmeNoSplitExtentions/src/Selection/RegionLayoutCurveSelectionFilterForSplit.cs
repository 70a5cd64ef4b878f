/*
 * Accepts for splitting only layout curves whose stored record has the Region curve type; neither
 * the side nor the linked guids are checked. The element must be a model curve or family instance
 * with host info in the schema before its record is read.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using LanmeNo.SplitExtentions.Enums;
using LanmeNo.SplitExtentions.Models;
using LanmeNo.SplitExtentions.Persistance.Schemas;
using LanmeNo.Utilities;

namespace LanmeNo.SplitExtentions.Selection
{
    public class RegionLayoutCurveSelectionFilterForSplit : ISelectionFilter
    {
        public LayoutCurvePersistanceSchema DataSchema { get; set; }

        public RegionLayoutCurveSelectionFilterForSplit(LayoutCurvePersistanceSchema dataSchema)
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
                            // Panel curves and every other curve type fail here.
                            if (layoutCurveInfo.CurveType == LayoutCurveType.Region)
                            {
                                return true;
                            }
                        }
                    }
                }
                catch { }
            }

            return false;
        }

        /// <summary>
        /// References are refused, so face or edge picks never pass.
        /// </summary>
        public bool AllowReference(Reference refer, XYZ point)
        {
            return false;
        }
    }
}
