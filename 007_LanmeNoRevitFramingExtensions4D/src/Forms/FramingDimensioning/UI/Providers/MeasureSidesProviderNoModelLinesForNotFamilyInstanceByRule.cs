/*
 * Narrows the sides the base provider offers for a measure rule. Walls get a fixed list that
 * depends on view and measurement type and never reach the base provider. For other items, three
 * filters run in order on the base result: the location line is removed, Reference_Planes is
 * removed unless the item qualifies, and reference-plane sides are removed for items that are not
 * family-instance based.
 */
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Providers
{
    public class MeasureSidesProviderNoModelLinesForNotFamilyInstanceByRule : MeasureSidesProviderByRule
    {
        /// <summary>
        /// Category ids compared with item.Category; an item in one of these categories cannot keep
        /// Reference_Planes through the point-based rule.
        /// </summary>
        public static List<long> _disabledCategories = new List<long> { -2001300, -2000269 };

        public MeasureSidesProviderNoModelLinesForNotFamilyInstanceByRule
            (IDictionary<long,MeasureSide[]> sidesPerCategory, params MeasureSide[] defaultSides)
            : base(sidesPerCategory, defaultSides)
        { }

        public override MeasureSide[] Provide(MeasureRule item, ElementViewType viewType, MeasurementType measurementType)
        {
            if (item.Category.IsCategoryOneOf(Autodesk.Revit.DB.BuiltInCategory.OST_Walls))
            {
                // Every wall gets Left, Right and Closest. The four listed view and measurement
                // pairs add six more, so a wall in a framing plan measured by Face gets nine
                // sides, while a wall in a Section measured by Face gets only three.
                var fixedList = new List<MeasureSide>() { MeasureSide.Left, MeasureSide.Right, MeasureSide.Closest };
                if ((viewType == ElementViewType.FramingPlan && measurementType == MeasurementType.Face)
                        || (viewType == ElementViewType.StructuralPlan && measurementType == MeasurementType.Face)
                        || (viewType == ElementViewType.TopFace_FoundationPlan && measurementType == MeasurementType.Face)
                        || (viewType == ElementViewType.Section && measurementType == MeasurementType.CoverOfSection))
                {
                    fixedList.Add(MeasureSide.Top);
                    fixedList.Add(MeasureSide.Desired_Preview);
                    fixedList.Add(MeasureSide.Desired_Full);
                    fixedList.Add(MeasureSide.Top_Preview);
                    fixedList.Add(MeasureSide.Bottom_Preview);
                    fixedList.Add(MeasureSide.Top_Full);
                }
                return fixedList.ToArray();
            }

            var defaultItems = base.Provide(item, viewType, measurementType);

            // Location_LineOfElement is kept only for RebarMeasureRule items.
            if (defaultItems.Any(x => x == MeasureSide.Location_LineOfElement) && item is not RebarMeasureRule)
            {
                defaultItems = defaultItems.Where(x => x != MeasureSide.Location_LineOfElement).ToArray();
            }

            if (defaultItems.Any(x => x == MeasureSide.Reference_Planes))
            {
                // Reference_Planes stays if the item is point based or face or host-point based
                // details and its category is not disabled, or if the item is structural framing.
                // A structural framing item keeps it here whatever its other flags are.
                if (!(((item.IsPointBased || item.IsFaceOrHostPointBasedDetails()) && !_disabledCategories.Contains(item.Category)) || item.Category == (long)Autodesk.Revit.DB.BuiltInCategory.OST_StructuralFraming))
                {
                    defaultItems = defaultItems.Where(x => x != MeasureSide.Reference_Planes).ToArray();
                }                        
            }
            
            // This runs after the step above, so a side kept there is still removed here when
            // IsReferencePlanes is true for it and the item is not family-instance based.
            if (defaultItems.Any(x => x.IsReferencePlanes()))
            {
                if (!item.IsFamilyInstaceBasedCategory())
                {
                    defaultItems = defaultItems.Where(x => !x.IsReferencePlanes()).ToArray();
                }
            }

            return defaultItems;
        }
    }
}
