/*
 * Keeps the vertical opening elements (kings, trimmers) deleted while an opening is updated and,
 * afterwards, reconnects the headers and sills that stood on them.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters.PostUpdate;

public interface IDeletedVerticalOpeningElementsManager
{
    bool FixHorizontalElements();
}
