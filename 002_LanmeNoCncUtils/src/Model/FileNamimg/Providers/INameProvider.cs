/*
 * A named strategy with a Guid that produces a string from a T.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.CncUtils.Model.FileNamimg.Providers
{
    public interface INameProvider<T>
    {
        string Name { get; set; }
        string Guid { get; set; }

        string Provide(T source);
    }
}
