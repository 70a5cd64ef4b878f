/*
 * A range between two items (two levels, most often): from and to.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride.Model
{
    public class RangeItem<T>
    {
        public T From { get; set; }

        public T To { get; set; }
    }
}
