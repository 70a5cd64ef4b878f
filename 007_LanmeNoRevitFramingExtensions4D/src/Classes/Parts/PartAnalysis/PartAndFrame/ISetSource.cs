/*
 * Step of a staged builder that takes what the built objects come from.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.PartAndFrame
{
    public interface ISetSource<in TSource, out TNext>
    {
        TNext SetSource(TSource source);
    }
}
