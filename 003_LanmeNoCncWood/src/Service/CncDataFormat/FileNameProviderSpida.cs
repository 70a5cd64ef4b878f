/*
 * Wraps the optional element name provider in a FileNameProviderByNameProvider that is given the
 * ".ssf" string.
 */
using LanmeNo.CncUtils.Model.FileNamimg.Providers;
using Autodesk.Revit.DB;

namespace LanmeNo.CncWood.Service.CncDataFormat
{
    public class FileNameProviderSpida
    {

        public static IFileNameProvider Create(INameProvider<Element>? nameProvider)
        {
            return new FileNameProviderByNameProvider(".ssf", nameProvider);
        }

    }
}
