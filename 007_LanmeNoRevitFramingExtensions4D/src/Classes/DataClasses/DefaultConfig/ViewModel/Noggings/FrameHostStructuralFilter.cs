/*
 * Which hosts to frame: always, only structural, or only non-structural.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    public enum FrameHostStructuralFilter
    {
        Always = 0,
        Structural=1,
        NonStructutral=2,
    }
}
