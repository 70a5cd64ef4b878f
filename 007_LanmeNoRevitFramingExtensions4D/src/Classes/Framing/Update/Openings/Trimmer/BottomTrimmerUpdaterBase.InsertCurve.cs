/*
 * The insert curve of a bottom trimmer, written from its callers (BottomTrimmerJoinedOpeningUpdaterCustom
 * and BottomTrimmerUpdaterCustom) and from the bottom cripple's line provider beside it: a bottom
 * trimmer stands under the sill at the side of the opening, on the element, opening edge or bottom
 * plate below, as a bottom cripple does.
 */
using LanmeNo.ElementUtils.StorageClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Bottom;
using Autodesk.Revit.DB;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Trimmer
{
	public partial class BottomTrimmerUpdaterBase
	{
		/// <summary>
		/// From the support below up to under the sill at startPoint (the segment's point on the
		/// opening's bottom, where the segment starts). The slot's beam, when the segment has one,
		/// keeps the joins met at both ends; widthFromSill takes the flange met below and
		/// pointAndElement the element the trimmer stands on.
		/// </summary>
		protected Curve GetBottomTrimmerInsertCurve(VerticalFrameSegment segment, SharedSegmentAndSill openingSill, string openingUid,
			XYZ endPoint, XYZ frameBottomToTopVector, int totalCounter, XYZ startPoint,
			out PointAndElement pointAndElement, ref double widthFromSill)
		{
			var point = startPoint;
			var data = new BottomCrippleInsertLineProvider(_frame, _doc, openingSill, OpeningUpdater.OverlayManagerSingelton,
				_intersectManager, openingUid, null, 0).GetBottomCrippleInsertLine(ref point);

			segment.TopUID = openingSill.Sill.BottomSegment.UID;
			segment.BottomUID = data.BottomUID ?? "";
			var framingBeam = segment.ProfileCurve?.FramingBeamsMngr?.FramingBeams?.ElementAtOrDefault(totalCounter);
			if (framingBeam != null)
			{
				framingBeam.JoinstoOnStart = data.JoinsOnStart;
				framingBeam.JoinstoOnEnd = data.JoinsOnEnd;
			}

			pointAndElement = data.BottomIntersectCustom;
			widthFromSill = data.BottomFlange;
			return data.InsertLine;
		}
	}
}
