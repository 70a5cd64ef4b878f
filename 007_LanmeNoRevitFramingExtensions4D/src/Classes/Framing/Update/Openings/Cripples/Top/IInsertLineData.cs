/*
 * The line a vertical element is placed along, and whether the element may be moved when it hits
 * another element. Transform gives a moved copy.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top
{
    public interface IInsertLineData
    {
        Line InsertLine { get; set; }

        bool ElementIsMovedWhenIntersectsWithOtherElement { get; set; }

        IInsertLineData Transform(Transform t);
    }
}
