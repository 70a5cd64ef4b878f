/*
 * Override scope: none (0), global (1), or by member type (2).
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride.Model
{
    public enum OverrideType
    {
        None = 0,
        Global = 1,
        ByMemberType = 2,
    }
}
