/*
 * Records one deleted vertical opening element: its element UID, stud type, the side of the
 * opening it stood on and the owning opening's UID; the manager groups these records by side to
 * reconnect headers and sills.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Frame;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters.PostUpdate;

public class DeletedVerticalOpeningElementInfo
{
    public string ElementUid { get; set; }
    public StudType FrameElementType { get; set; }
    public FrameSide FrameSide { get; set; }
    public string OpeningUid { get; set; }
    
    public DeletedVerticalOpeningElementInfo(string elementUid, StudType frameElementType, FrameSide frameSide, string openingUid)
    {
        ElementUid = elementUid;
        FrameElementType = frameElementType;
        FrameSide = frameSide;
        OpeningUid = openingUid;
    }
}
