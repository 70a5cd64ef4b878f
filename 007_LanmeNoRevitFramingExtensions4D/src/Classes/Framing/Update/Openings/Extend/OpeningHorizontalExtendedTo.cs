/*
 * Groups an opening, new start and end points and a beam-and-segment element into one object; the
 * parameterless constructor leaves all four properties null until they are set.
 */
using LanmeNo.ElementUtils.StorageClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Extend;

public class OpeningHorizontalExtendedTo
{
    public OpeningHorizontalExtendedTo()
    {
            
    }
    public OpeningHorizontalExtendedTo(FrameOpening fOpening, PointAndElement newStart, PointAndElement newEnd, LineBeamAndSegmentUID element)
    {
        this.FOpening = fOpening;
        this.NewEnd = newEnd;
        this.NewStart = newStart;
        this.Element = element;
    }
    public FrameOpening FOpening { get; set; }
    public PointAndElement NewStart { get; set; }
    public PointAndElement NewEnd { get; set; }
    public LineBeamAndSegmentUID Element { get; set; }
}
