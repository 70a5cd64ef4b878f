/*
 * What the stud line work (StudLineModifier) reads of the frame host's shape: whether the host is a
 * curved wall and the directions of its top at the left and right ends. Set by the framing run that
 * knows the host; not stored with the frame.
 */
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;

public partial class CommonFrameInfo
{
    [XmlIgnore]
    public bool IsCurvedWall { get; set; }

    [XmlIgnore]
    public FrameHostTopProfile FrameHostProfile { get; set; } = new FrameHostTopProfile();

    [XmlIgnore]
    public XYZ LeftTopVector => FrameHostProfile?.LeftTopVector;

    [XmlIgnore]
    public XYZ RightTopVector => FrameHostProfile?.RightTopVector;
}
