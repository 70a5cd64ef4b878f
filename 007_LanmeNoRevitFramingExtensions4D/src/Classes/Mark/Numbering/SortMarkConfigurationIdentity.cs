/*
 * A sort mark configuration a numbering setup refers to: its id (GUID) and its name.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Mark.Numbering
{
    public class SortMarkConfigurationIdentity
    {
        public string Id { get; set; }

        public string Name { get; set; }
    }
}
