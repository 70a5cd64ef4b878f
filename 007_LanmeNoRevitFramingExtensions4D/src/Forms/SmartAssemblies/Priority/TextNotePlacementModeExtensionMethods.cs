/*
 * Returns true for the two DefaultSmartAssemblies placement modes, with or without short
 * dimensions, and false for every other TextNotePlacementMode value.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartAssemblies.Priority
{
    public static class TextNotePlacementModeExtensionMethods
    {
        public static bool IsDefaultSmartAssemblies(this TextNotePlacementMode enu)
        {
            return enu switch
            {
                TextNotePlacementMode.DefaultSmartAssemblies => true,
                TextNotePlacementMode.DefaultSmartAssembliesWithShortDimensions => true,
                _ => false,
            };
        }
    }
}
