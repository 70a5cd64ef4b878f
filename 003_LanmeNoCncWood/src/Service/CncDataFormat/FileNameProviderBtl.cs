using LanmeNo.CncUtils.Model.FileNamimg;
using LanmeNo.CncWood.Model;

namespace LanmeNo.CncWood.Service.CncDataFormat
{
    public class FileNameProviderBtl
    {
        public static IFileNameProvider Create(
            LanmeNo.CncUtils.Model.FileNamimg.Providers.INameProvider<Autodesk.Revit.DB.Element> nameProvider)
            => new FileNameProviderByNameProvider(".btl", nameProvider);
    }
}
