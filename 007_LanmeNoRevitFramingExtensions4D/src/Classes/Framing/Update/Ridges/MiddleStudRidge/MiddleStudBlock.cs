/*
 * Holds the join definition for a middle stud together with its settings object, which has no
 * options yet.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges.MiddleStudRidge;

public class MiddleStudBlock {
	public		MiddleStudBlockSettings	BlockSettings	{ get; set; } = new MiddleStudBlockSettings();
	
	public		CustomConnectionBase	Block			{ get; set; }
}

public class MiddleStudBlockSettings {
}
