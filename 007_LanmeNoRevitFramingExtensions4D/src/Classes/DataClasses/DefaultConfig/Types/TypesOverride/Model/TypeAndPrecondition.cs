/*
 * One type override: the member type to use, and the range of levels (preconditions) of the
 * hosts it applies to.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride.Model
{
    public class TypeAndPrecondition<T>
    {
        public SerializedTypeByDepth Type { get; set; } = new SerializedTypeByDepth();

        public RangeItem<T> Preconditions { get; set; } = new RangeItem<T>();
    }
}
