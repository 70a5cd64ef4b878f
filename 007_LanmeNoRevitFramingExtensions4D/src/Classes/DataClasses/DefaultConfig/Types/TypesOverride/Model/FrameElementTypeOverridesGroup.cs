/*
 * The type overrides of a group of frame members (the horizontal or the vertical ones), one entry
 * for each kind of member. Applied only while Active.
 */
using System.Collections.ObjectModel;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride.Model
{
    public class FrameElementTypeOverridesGroup<T>
    {
        public bool Active { get; set; } = true;

        public ObservableCollection<FrameElementTypeOverrides<T>> Overrides { get; set; } = new ObservableCollection<FrameElementTypeOverrides<T>>();
    }
}
