/*
 * Keeps the vertical frame segment where the frame's middle stud goes.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges.MiddleStudRidge;

public partial class MiddleStudBlockManager {
	public		VerticalFrameSegment	Segment		{ get; set; }
}
