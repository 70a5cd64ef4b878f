/*
 * Choices for handling a detail insertion, from inserting outright to prompting the user.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Controllers
{
    public enum InsertAction
    {
        Insert,
        Skip,
        Update,
        DeleteAndReinsert,
        PromtToSelectActionDoNotAutoResolve
    }
}
