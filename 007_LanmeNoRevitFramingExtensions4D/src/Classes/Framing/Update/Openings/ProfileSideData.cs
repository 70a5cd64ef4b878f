/*
 * Carries side data for a profile: an offset, a slope-rotation flag that starts true, a host type
 * and a host slope. SideWidth and GetTotalHeight always return zero.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings
{
	public class ProfileSideData
	{
		public double Offset { get; set; }

		public bool RotateBySlope { get; set; }= true;

		public FrameHostType FrameHostType { get; set; }

		public double FrameHostSlope { get; set; }

		public double SideWidth
		{
			get { return 0; }
		}

		internal double GetTotalHeight()
		{
			return 0;
		}
	}
}
