/*
 * Validation outcomes; two invalid variants also tell callers to cancel or skip.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Validation
{
    public enum ValidationResult
    {
        Valid,
        Invalid,
        InvalidAndCancelOperation,
        InvalidSkipAndContinueOperation
    }
}
