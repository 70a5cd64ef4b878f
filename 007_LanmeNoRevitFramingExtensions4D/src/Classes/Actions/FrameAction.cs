/*
 * Outcomes a framing pass can pick for a host; PromtToSelectAction marks that no blanket choice
 * exists yet.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Actions
{
    public enum FrameAction
    {
        Frame = 0,
        Skip = 1,
        Delete = 2,
        Update = 3,
        ClearAndReFrame = 4,
        DeleteAndReframe = 5,
        UpdateAndReframe = 6,
        SkipAll = 7,
        PromtToSelectAction = 8
    }
}
