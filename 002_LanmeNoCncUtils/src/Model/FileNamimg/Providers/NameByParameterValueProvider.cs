/*
 * A file-name part read from a parameter: a display name, an identifier and the reader of the
 * parameter's value. Provide gives the value the reader finds on the element as text, empty when
 * there is none; a provider whose parameter sits on another element (ProjectNumberProvider reads
 * the project information) overrides it.
 */
using Autodesk.Revit.DB;
using LanmeNo.Common.ValueProviders.Interfaces;

namespace LanmeNo.CncUtils.Model.FileNamimg.Providers
{
    public abstract class NameByParameterValueProvider : INameProvider<Element>
    {
        public string Name { get; set; }

        public string Guid { get; set; }

        public IValueProvider<Element, object> ValueProvider { get; set; }

        public virtual string Provide(Element item)
        {
            return ValueProvider?.Provide(item)?.ToString() ?? "";
        }
    }
}
