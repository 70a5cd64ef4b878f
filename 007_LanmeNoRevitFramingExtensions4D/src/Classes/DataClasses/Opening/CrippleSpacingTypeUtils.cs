/*
 * The captions of the ways cripples are spaced (CrippleSpacingType), by their resource keys
 * ("globalCaptionCrippleSpacing" and the member's name).
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    public static class CrippleSpacingTypeUtils
    {
        public static string GetCaption(CrippleSpacingType spacingType) =>
            Ac.Mui.Localization.GetString("globalCaptionCrippleSpacing" + spacingType, spacingType.ToString());
    }
}
