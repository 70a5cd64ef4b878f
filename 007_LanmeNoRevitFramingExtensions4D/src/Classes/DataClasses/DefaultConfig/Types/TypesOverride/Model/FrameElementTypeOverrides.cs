/*
 * The type overrides of one kind of frame member (StudType): each a type with the range of levels
 * it applies to. Applied only while Active.
 */
using System.Collections.ObjectModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride.Model
{
    public class FrameElementTypeOverrides<T>
    {
        public bool Active { get; set; } = true;

        public StudType FrameElementType { get; set; }

        public ObservableCollection<TypeAndPrecondition<T>> Overrides { get; set; } = new ObservableCollection<TypeAndPrecondition<T>>();
    }
}
