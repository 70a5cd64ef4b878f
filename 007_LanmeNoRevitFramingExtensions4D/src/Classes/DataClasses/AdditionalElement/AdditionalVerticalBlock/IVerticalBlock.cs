/*
 * Returns the line of a vertical block's start segment within a given frame.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock
{
    public interface IVerticalBlock
    {
        Line GetStartSegmentLine(Document doc, TotalFrame frame);
    }
}
