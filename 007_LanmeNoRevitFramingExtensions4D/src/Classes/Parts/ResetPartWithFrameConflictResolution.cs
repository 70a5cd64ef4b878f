/*
 * What the user chose to do when a part to be reset carries a frame: nothing chosen yet, skip the
 * part, cancel the reset, or delete the frame and go on.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts
{
    public enum ResetPartWithFrameConflictResolution
    {
        NotSet,
        Skip,
        Cancel,
        DeleteFrameAndContinue
    }
}
