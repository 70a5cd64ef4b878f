/*
 * Builds the bottom trimmer updater for one opening as an IUpdater. The result is always a
 * BottomTrimmerUpdaterCustom made from the framing manager, the opening and the intersection
 * provider.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Intersect;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Trimmer
{
	public class BottomTrimmerUpdaterFactory
	{
		public static IUpdater Create(WallFramingManager frameManager, FramingHost frameHost, Document doc, TotalFrame totalWallFrame,
				   FrameOpening fOpening, Level l, IProfileIntersectionProvider intersectManager)
		{
			return new BottomTrimmerUpdaterCustom(frameManager, fOpening, intersectManager);
		}
	}
}
