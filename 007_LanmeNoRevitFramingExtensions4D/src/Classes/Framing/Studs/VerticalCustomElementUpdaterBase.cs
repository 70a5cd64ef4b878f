/*
 * Places and refreshes the vertical framing members of a custom connection block along one wall
 * segment. UpdateVertical gets the analysed items from GetItemsToPlace and pairs each with the
 * segment's framing beam at the same position. It then builds that item's insert line: it starts
 * from the segment center line, shifts it by the item's X offset, applies any stud move setting,
 * resolves the line against the top and bottom segments and applies the item's Y offset. An
 * existing beam gets the new location curve, while a missing one is created. The protected virtual
 * hooks default to no-ops or null, and subclasses supply the real geometry, creation and parameter
 * logic.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs.Services;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs
{
	public class VerticalCustomElementUpdaterBase
	{
		protected readonly WallFramingManager _frameManager;
		protected readonly CustomConnectionBase _block;
		protected readonly Document _doc;
		/// <summary>
		/// Built once per updater from the same frame manager and reused for every item of every
		/// segment this instance updates.
		/// </summary>
		RotateBySlopeAndPushToSideReCalculator _topBottomRotateBySlopeCalculator;

		public VerticalCustomElementUpdaterBase(WallFramingManager frameManager, CustomConnectionBase block)
		{
			_frameManager = frameManager;
			_block = block;
			_doc = _frameManager.FrameHost.Document;
			_topBottomRotateBySlopeCalculator = new RotateBySlopeAndPushToSideReCalculator(frameManager);
		}

		public void UpdateVertical(VerticalFrameSegment segment)
		{
			try
			{
				if (segment?.ProfileCurve == null)
				{
					return;
				}
				// The loop below reads the segment's beam list by item position. That list must
				// therefore hold at least as many entries as there are analysed items, and this
				// call is given the definition's total beam count before indexing starts.
				UtilsWallPlus.RemoveAddSegmentFramingBeams(segment.ProfileCurve, _block.Definition.GetTotalBeamCount(), _doc);
				var items = GetItemsToPlace(_doc);
				if (segment.ProfileCurve.FramingBeamsMngr.FramingBeams == null)
				{
					segment.ProfileCurve.FramingBeamsMngr.FramingBeams = new List<FramingBeam>();
				}

				IInsertLineData centerLine = GetSegmentCenterLine(segment);

				var itemI = 0;
				foreach (var item in items)
				{
					var fb = segment.ProfileCurve.FramingBeamsMngr.FramingBeams[itemI];
					var element = fb.GetBeam(_doc) as FamilyInstance;
					// A beam removed by its delete setting, or a locked beam, keeps its current
					// geometry and is skipped.
					bool beamDeleted = DeleteStudService.DeleteStudIfHasDeleteSetting(fb, _doc, segment.ProfileCurve);
					if (beamDeleted || BeamCreator.IsBeamLocked(element))
					{
						itemI++;
						continue;
					}

					// Item offsets are measured from a block analysed at the origin, so
					// translating the center line by the X offset puts each member at its place
					// along the segment.
					IInsertLineData line = centerLine.Transform(Transform.CreateTranslation(item.TranslationFromZeroXAxis));
					var line1 = line.InsertLine;
					line1 = MoveStudService.MoveStudLineIfHasSettings(line1, fb, _frameManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight);
					line.InsertLine = line1;
					ProfileSegment joinsToTopSegment, joinsToBottomSegment;
					// The subclass returns the final line and reports which profile segments it
					// meets at the top and bottom, and the slope recalculation and
					// UpdateParameters both use these.
					line = GetInsertLine(segment, line, out joinsToTopSegment, out joinsToBottomSegment);

					if (line == null)
					{
						fb?.RemoveAll(_doc);
						itemI++;
						continue;
					}
					line = ReCalculateYTranslatedLine(line, item.TranslationFromXAxisToYAxis, joinsToTopSegment, joinsToBottomSegment);

					// The Y offset is applied only after the slope recalculation, because that
					// recalculation needs the untranslated line together with the offset.
					line = line.Transform(Transform.CreateTranslation(item.TranslationFromXAxisToYAxis));

					// A line that fails either check makes the existing beam for this position get
					// removed in the else branch, rather than be left at stale geometry.
					if (IsAllowedToPlace(ref line, item.Symbol.Symbol) && IsCutLengthValid(segment, line))
					{
						if (element != null)
						{
							AssignLocationCurve(element, line, segment, item);
						}
						else
						{
							element = CreateBeam(item, line);
							// A newly created element replaces the beam entry at this position, so
							// the next update finds it as an existing element and moves it instead
							// of creating it again.
							fb = new FramingBeam(element, "");
							segment.ProfileCurve.FramingBeamsMngr.FramingBeams[itemI] = fb;
						}
						// Records on the beam whether the line had to be moved because it
						// intersected another element.
						fb.SetSetting("ElementIsMovedWhenIntersectsWithOtherElement", line.ElementIsMovedWhenIntersectsWithOtherElement);
						if (element != null)
						{
							UpdateParameters(element, item, segment, joinsToTopSegment,
								joinsToBottomSegment, fb);
						}
					}
					else
					{
						fb?.RemoveAll(_doc);
					}
					itemI++;
				}

				// Runs once after all items are handled, not per beam.
				CustomJoinUpdaterUtils.SetBuildInPlaceParameter(segment, _doc, _block);
			}
			catch 
			{
			}
		}

		/// <summary>
		/// Replaces the insert line on the same object it was given and returns that object, so the
		/// caller's reference and the returned one are the same.
		/// </summary>
		protected IInsertLineData ReCalculateYTranslatedLine(IInsertLineData line, XYZ yTranslation, ProfileSegment joinsToTopSegment, ProfileSegment joinsToBottomSegment)
		{
			line.InsertLine = _topBottomRotateBySlopeCalculator.ReCalculate(line.InsertLine, yTranslation, joinsToTopSegment, joinsToBottomSegment);
			return line;
		}

		/// <summary>
		/// Analyses the block at the origin with zero slope, using the frame host's left-to-right
		/// direction and passing its normal for both normal arguments. The returned items therefore
		/// carry offsets relative to that origin.
		/// </summary>
		protected virtual List<CustomJoinItemAnalyzed> GetItemsToPlace(Document doc)
		{
			var center = XYZ.Zero;
			double slope = 0;
			var analyzer = new CustomJoinAnalyzer(_block, _frameManager.Frame.GetCurrentLayerWidth(), doc);
			return analyzer.AnalyzeT(center, _frameManager.FrameHost.Fv.LeftToRight, _frameManager.FrameHost.Fv.Normal, _frameManager.FrameHost.Fv.Normal,
				slope);
		}

		/// <summary>
		/// Takes the line by ref, so an override can adjust it as well as reject it.
		/// </summary>
		protected virtual bool IsAllowedToPlace(ref IInsertLineData insertLine, FamilySymbol fs)
		{
			return true;
		}

		protected virtual bool IsCutLengthValid(VerticalFrameSegment verticalSegment, IInsertLineData insertLine)
		{
			return true;
		}

		protected virtual IInsertLineData GetSegmentCenterLine(VerticalFrameSegment verticalSegment)
		{
			return null;
		}

		protected virtual IInsertLineData GetInsertLine(VerticalFrameSegment verticalSegment, IInsertLineData line, out ProfileSegment joinsToTopSegment, out ProfileSegment joinsToBottomSegment)
		{
			joinsToTopSegment = joinsToBottomSegment = null;
			return null;
		}

		protected virtual FamilyInstance CreateBeam(CustomJoinItemAnalyzed item, IInsertLineData insertLine)
		{
			return null;
		}

		protected virtual void UpdateParameters(FamilyInstance beam,CustomJoinItemAnalyzed item, VerticalFrameSegment segment, ProfileSegment joinsToTopSegment, ProfileSegment joinsToBottomSegment, FramingBeam fb)
		{

		}

		/// <summary>
		/// Forwards to the shared helper along with the segment's beam manager and the tool's
		/// disallow-joins setting, so moved beams follow the same join rule as new ones.
		/// </summary>
		private void AssignLocationCurve(FamilyInstance beam, IInsertLineData insertLine, VerticalFrameSegment verticalSegment, CustomJoinItemAnalyzed item)
		{
			UtilsWallPlus.AssignLocationCurve(beam, insertLine.InsertLine, item.Symbol.Symbol, verticalSegment.ProfileCurve.FramingBeamsMngr, _frameManager.Frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.Value);
		}
	}
}
