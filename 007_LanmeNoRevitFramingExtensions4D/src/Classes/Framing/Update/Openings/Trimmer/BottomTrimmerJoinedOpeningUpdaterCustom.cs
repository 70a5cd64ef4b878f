/*
 * Creates or updates the bottom trimmer studs under a sill for a segment of a joined opening.
 * First the segment's beam list is resized to the custom type's total beam count. Next the join
 * analyzer yields one item per beam, and each item shifts the segment ends along X.
 * GetBottomTrimmerInsertCurve then turns the shifted segment into an insert curve, which is moved
 * by the item's X-to-Y translation. A cut length is derived for each curve, and the base
 * CreateUpdate places the beam in the slot given by a running counter.
 */
using LanmeNo.ElementUtils.StorageClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Trimmer;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters;
using LanmeNo.Revit.FramingExtensions4D.Classes.Intersect;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using System.Windows;
using LanmeNo.Wpf.Extensions;
using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI;
using LanmeNo.CollectionExtensions;
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Repository;
using Line = Autodesk.Revit.DB.Line;
using Plane = Autodesk.Revit.DB.Plane;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Trimmer
{
	public partial class BottomTrimmerJoinedOpeningUpdaterCustom : BottomTrimmerUpdaterBase
	{
		public BottomTrimmerJoinedOpeningUpdaterCustom(WallFramingManager frameManager, IProfileIntersectionProvider intersectManager, string openingUid, SharedSegmentAndSill sill) 
			: base(frameManager, intersectManager, openingUid, sill)
		{
		}

		/// <summary>
		/// Any exception inside is caught and traced, so a failure partway leaves the beams
		/// already handled for this segment in place and the rest untouched.
		/// </summary>
		public void CreateUpdateBottomTrimmerBySide(BottomTrimmerStudManagerWithCustomBlock bottomTrimmerManager, VerticalFrameSegment segment, XYZ pushVector)
		{
			try
			{
				// With no profile curve the method returns before the beam list is touched, so
				// existing beams of the segment stay as they were.
				if (segment?.ProfileCurve == null)
				{
					return;
				}

				var c = bottomTrimmerManager.CustomTrimmerType;

				// Runs once before the loop with the definition's total beam count. CreateUpdate
				// indexes FramingBeams by totalCounter, so the list needs a slot for each item the
				// analyzer yields.
				UtilsWallPlus.RemoveAddSegmentFramingBeams(segment, c.Definition.GetTotalBeamCount(), _doc);
				var start = segment.ProfileCurve.GetStartPoint();
				var end = segment.ProfileCurve.GetEndPoint();

				var boundaryReferencePoint = start;
				if (boundaryReferencePoint == null)
				{
					return;
				}

				var totalCounter = 0;
				var analyzer = new LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins.CustomJoinAnalyzer(c, _frameManager);

				// The frame normal is passed for both direction arguments. Each analyzed item
				// produces exactly one beam and uses one counter slot.
				foreach (var item in analyzer.AnalyzeT(boundaryReferencePoint, pushVector, _frame.CommonWallFrameInfo.FrameV.Normal,
					         _frame.CommonWallFrameInfo.FrameV.Normal))
				{
					var startPoint = start.Add(item.TranslationFromZeroXAxis);
					var endPoint = end.Add(item.TranslationFromZeroXAxis);
                

					// Ties the segment's top to the sill's bottom segment; this is set again on
					// every iteration, with the same value each time.
					segment.TopUID = _sill.Sill.BottomSegment.UID;
					var widthFromSill = 0.0;
					var bottomTrimmerOffsetHelferFromSill3 = 0.0;
					// The sill-derived offset is only read when the sill actually has beams;
					// otherwise it stays 0 and does not shorten the cut length.
					if (_sill.Sill.HasSillBeams(_doc))
					{
						_sill.GetTopOffsetForBottomTrimmer(0, out bottomTrimmerOffsetHelferFromSill3);
					}

					var insertCurve = GetBottomTrimmerInsertCurve(segment,
						_sill,
						_openingUid, endPoint, _frame.CommonWallFrameInfo.FrameV.BottomToTop,
						totalCounter, startPoint
						, out var pointsAndElement
						, ref widthFromSill);

					insertCurve = insertCurve.CreateTransformed(Transform.CreateTranslation(item.TranslationFromXAxisToYAxis));

					// Half of each sill-derived amount is taken off the curve length. Example:
					// length 1.0, sill offset 0.1 and width 0.05 give 1.0 − 0.05 − 0.025 = 0.925,
					// which CreateUpdate compares against the delete and mark-out thresholds.
					var elementCutLength = insertCurve.GetLength() - bottomTrimmerOffsetHelferFromSill3 / 2 - widthFromSill / 2;
					CreateUpdate(segment, totalCounter, insertCurve, item, elementCutLength);
					// Advances to the next FramingBeams slot, so item n always maps to beam index
					// n.
					totalCounter++;
				}
			}
			catch (System.Exception ex)
			{
				System.Diagnostics.Trace.TraceError("Bottom trimmer update failed for segment " + segment?.UID + ": " + ex);
			}
		}

		/// <summary>
		/// Computes only the insert curve for a bare curve. It wraps the curve in a temporary
		/// left-side VerticalFrameSegment, with counter 0, the curve's end 1 as the end point and
		/// end 0 as the start point. The collected points and the sill width are thrown away, and
		/// no beam is created or changed.
		/// </summary>
		public Curve GetBottomTrimmerInsertCurveBase(Curve curve,
			SharedSegmentAndSill openingSill,
			string openingUid)
		{
			var segment = new VerticalFrameSegment(curve, 0, FrameSide.Left);
			var totalCounter = 0;
			var widthFromSill = 0.0;
			var curve1 = GetBottomTrimmerInsertCurve(segment,
																  openingSill,
																  openingUid,
																  curve.GetEndPoint(1), _frame.CommonWallFrameInfo.FrameV.BottomToTop,
																  totalCounter, curve.GetEndPoint(0)
																  , out var _
																  , ref widthFromSill);
			return
				curve1;
		}
	}
}
