/*
 * Adds one additional element from a line with start and end segments.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.BeamsFromModelLines
{
    public interface IAddAdditionalElementFromLine
    {
        void Add(StartEndSegmentAndLine line);
    }
}
