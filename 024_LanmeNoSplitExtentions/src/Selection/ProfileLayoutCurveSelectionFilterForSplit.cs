/*
 * Accepts for splitting any layout curve whose stored record places it on one of the four frame
 * sides: bottom, top, left or right. Host info is checked and the record read through LayoutCurve.
 * Only its Side is inspected; curve type and guid lists play no part.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using LanmeNo.SplitExtentions.Enums;
using LanmeNo.SplitExtentions.Models;
using LanmeNo.SplitExtentions.Persistance.Schemas;
using LanmeNo.Utilities;

namespace LanmeNo.SplitExtentions.Selection
{
    public class ProfileLayoutCurveSelectionFilterForSplit : ISelectionFilter
    {
        public LayoutCurvePersistanceSchema DataSchema { get; set; }

        public ProfileLayoutCurveSelectionFilterForSplit(LayoutCurvePersistanceSchema dataSchema)
        {
            DataSchema = dataSchema;
        }

        public bool AllowElement(Element element)
        {
            if (element is ModelCurve || element is FamilyInstance)
            {
                try
                {
                    // A null schema or a failed read throws, and the catch below rejects the
                    // element.
                    if (DataSchema.HasHostInfo(element))
                    {
                        LayoutCurve layoutCurveInfo = LayoutCurve.GetLayoutCurveInfoFromElement(element, DataSchema);

                        if (layoutCurveInfo != null)
                        {
                            // Any other FrameSide value fails here.
                            if (layoutCurveInfo.Side == FrameSide.Bottom || layoutCurveInfo.Side == FrameSide.Top || layoutCurveInfo.Side == FrameSide.Left || layoutCurveInfo.Side == FrameSide.Right)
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
        /// References are never accepted, so only whole elements can be picked.
        /// </summary>
        public bool AllowReference(Reference refer, XYZ point)
        {
            return false;
        }
    }
}
