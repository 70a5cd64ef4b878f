/*
 * The gypsum board frame members a vertical segment holds. They are worked out again on every
 * stud update, so they are not stored with the frame.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;

public partial class VerticalFrameSegment
{
    [XmlIgnore]
    public List<GypsumBoardFrameMember> GypsumBoardFrameMembers { get; set; } = new List<GypsumBoardFrameMember>();
}
