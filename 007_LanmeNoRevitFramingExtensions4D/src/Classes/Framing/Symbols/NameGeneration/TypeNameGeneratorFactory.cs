/*
 * Chooses which ITypeNameGenerator builds type names from global tool and display-unit state, read
 * anew on each call.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Symbols.NameGeneration
{
    public static class TypeNameGeneratorFactory
    {
        public static ITypeNameGenerator Create()
        {
            // Only a non-wood tool with metric display units gets the metric generator; every
            // other combination gets the imperial one.
            if (GLOBAL_STATE.IsWoodTool() is false && GLOBAL_PARAMETERS.DUT is Autodesk.Revit.DB.DisplayUnit.METRIC)
            {
                return new MetalMetricTypeNameGenerator();
            }
            else
            {
                return new MetalImperialTypeNameGenerator();
            }
        }
    }
}
