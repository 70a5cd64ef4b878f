/*
 * Builds a file-name provider for Revit elements by handing the ".btl" extension and the given
 * name provider to FileNameProviderByNameProvider.
 */
using LanmeNo.CncUtils.Model.FileNamimg;

namespace LanmeNo.CncWood.Service.CncDataFormat
{
    public class FileNameProviderBtl
    {
        public static IFileNameProvider Create(
            LanmeNo.CncUtils.Model.FileNamimg.Providers.INameProvider<Autodesk.Revit.DB.Element> nameProvider)
            => new FileNameProviderByNameProvider(".btl", nameProvider);
    }
}
