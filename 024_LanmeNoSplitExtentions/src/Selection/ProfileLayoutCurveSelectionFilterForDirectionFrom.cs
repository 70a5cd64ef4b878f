/*
 * Accepts layout curves on the pair of frame sides that matches the split direction given at
 * construction. The element must be a model curve or family instance with host info in the schema.
 * Its record is read through LayoutCurve, and only the record's Side decides. Any exception ends
 * in rejection.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using LanmeNo.SplitExtentions.Enums;
using LanmeNo.SplitExtentions.Models;
using LanmeNo.SplitExtentions.Persistance.Schemas;

namespace LanmeNo.SplitExtentions.Selection
{
    public class ProfileLayoutCurveSelectionFilterForDirectionFrom : ISelectionFilter
    {
        public LayoutCurvePersistanceSchema DataSchema { get; set; }
        /// <summary>
        /// Set only in the constructor, where it defaults to Vertical, so it stays fixed for the
        /// life of the filter.
        /// </summary>
        private SplitDirection _splitDirection;

        public ProfileLayoutCurveSelectionFilterForDirectionFrom(LayoutCurvePersistanceSchema dataSchema, SplitDirection splitDirection = SplitDirection.Vertical)
        {
            DataSchema = dataSchema;
            _splitDirection = splitDirection;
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
                            // Vertical admits Bottom and Top, and any other direction admits Left
                            // and Right. A curve on Left therefore passes only when the direction
                            // is not Vertical.
                            if (
                                layoutCurveInfo.Side == (_splitDirection == SplitDirection.Vertical ? FrameSide.Bottom : FrameSide.Left) ||
                                layoutCurveInfo.Side == (_splitDirection == SplitDirection.Vertical ? FrameSide.Top : FrameSide.Right)
                                )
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
        /// Only whole elements can be picked; references always fail.
        /// </summary>
        public bool AllowReference(Reference refer, XYZ point)
        {
            return false;
        }
    }
}
