/*
 * Whether the frame's host wall is of the X type that has nothing framed at its T-join gaps: then a
 * stud standing in such a gap is left whole by the stud line work (StudLineModifier). Set by the
 * framing run that knows the wall; false until set, and not stored with the frame.
 */
using System.Xml.Serialization;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;

public partial class TotalFrame
{
    [XmlIgnore]
    public bool IsNothingWallXType { get; set; }
}
