/*
 * Checks a proposed assembly name and reports one ValidationResult outcome.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Validation
{
    public interface IAssemblyNameValidator
    {
        ValidationResult Validate(string name);
    }
}
