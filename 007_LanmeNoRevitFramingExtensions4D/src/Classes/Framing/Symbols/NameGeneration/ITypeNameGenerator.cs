/*
 * Names a framing member type after its section: width by depth (both in feet, Revit's internal
 * length unit). Written from TypeNameGeneratorFactory, which picks the metric or the imperial one.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Symbols.NameGeneration
{
    public interface ITypeNameGenerator
    {
        string GetTypeName(double width, double depth);
    }
}
