/*
 * Builds the top trimmer updater for one opening as an IUpdater. The result is always a
 * TopTrimmerUpdaterCustom made from the framing manager, the opening and the intersection
 * provider, in the same way as the bottom trimmer factory.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Intersect;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Trimmer
{
	
	public class TopTrimmerUpdaterFactory
	{
		public static IUpdater Create(
			WallFramingManager frameManager, FramingHost frameHost, Document doc, TotalFrame frame,
			FrameOpening fOpening, Level l, IProfileIntersectionProvider intersectManager)
		{
			return new TopTrimmerUpdaterCustom(frameManager, fOpening, intersectManager);
		}
	}
}
