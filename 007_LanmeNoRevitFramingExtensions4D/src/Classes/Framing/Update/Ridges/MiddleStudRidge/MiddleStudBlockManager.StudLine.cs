/*
 * The spacer of the middle stud block: what gives the stud line work (StudLineModifier) the block
 * item of the middle stud. Not stored with the frame.
 */
using System.Xml.Serialization;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges.MiddleStudRidge;

public partial class MiddleStudBlockManager {
	[XmlIgnore]
	public MiddleStudSpacer Spacer { get; set; } = new MiddleStudSpacer();
}
