/*
 * Additional offsets of sheathing around openings, for the outer and the inner sheathing, and which
 * kind of opening settings an opening of a Revit category is given.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.Model
{
    public class SheathingAdditionalOpeningOffset
    {
        public SheathingLayerOpeningOffsets OuterSheathing { get; set; } = new SheathingLayerOpeningOffsets();

        public SheathingLayerOpeningOffsets InnerSheathing { get; set; } = new SheathingLayerOpeningOffsets();

        /// <summary>Windows and doors have their own settings; every other opening takes the general opening's.</summary>
        public static SheathingOpeningType MapCategoryToSheathingOpeningType(BuiltInCategory categoryOfOpening)
        {
            switch (categoryOfOpening)
            {
                case BuiltInCategory.OST_Windows:
                    return SheathingOpeningType.Window;
                case BuiltInCategory.OST_Doors:
                    return SheathingOpeningType.Door;
                default:
                    return SheathingOpeningType.Opening;
            }
        }
    }
}
