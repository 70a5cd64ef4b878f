/*
 * Wraps a Revit element name provider into a file name provider with the fixed ".CDT" suffix.
 */
using LanmeNo.CncUtils.Model.FileNamimg.Providers;
using Autodesk.Revit.DB;

namespace LanmeNo.CncWood.Service.CncDataFormat;

public class FileNameProviderCdt4
{
    /// <summary>
    /// Each call returns a new instance.
    /// </summary>
    public static IFileNameProvider Create(INameProvider<Element> nameProvider) =>
        new FileNameProviderByNameProvider(".CDT", nameProvider);
}
