/*
 * Single-method test reporting whether an element of type T passes.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride.Model
{
    public interface IPredicate<T>
    {
        bool Passes(T element);
    }
}
