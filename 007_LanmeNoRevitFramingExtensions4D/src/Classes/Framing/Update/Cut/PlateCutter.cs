/*
 * Trims a frame's top and bottom plates against its vertical members. Cut fetches every vertical
 * beam once and uses that one list for both plate passes, top plates first and then bottom plates.
 * In each pass every plate segment is handled the same way. Its beams first have their old cuts
 * removed, and when separate end cuts are allowed their CNC inverse flags are reset on both ends.
 * Then the beams are cut by whatever cutter the segment's cut type yields. A separate entry point
 * cuts bottom plates with the opening elements that also cut noggings and returns the plates it
 * touched.
 */
using System.Collections.Generic;
using System.Linq;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.ElementUtils.CutUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Cut.Cutters;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Cut.FrameCutters;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.GetFrameElement.FetchSettings;
using Autodesk.Revit.DB;
using FramingCutsCncInverseCommands = LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Cut.FramingCutsCncInverseCommands;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Cut
{
	public class PlateCutter
	{
		private readonly TotalFrame _frame;
		private readonly Document _doc;
		/// <summary>
		/// Shared remover of earlier cuts, used for sills and headers; plate segments build their
		/// own CNC-aware remover per segment.
		/// </summary>
		private readonly ICutBeamsWithBeamEndCutter _unCutter = new BeamsUnCuter();

		public PlateCutter(TotalFrame frame, Document doc)
		{
			_frame = frame;
			_doc = doc;
		}

		public void Cut()
		{
			try
			{
				// An exception while fetching the settings or the verticals ends the call with no
				// plates cut.
				var settings = GetFetchSettings();
				// The verticals are reduced to their segment beams, and this one list is the
				// cutting set for both the top and the bottom plate passes.
				var vertical = _frame.GetVerticalLinesAndBeams(_doc, null, settings).Select(x=>x.SegmentBeam).ToList();
				CutTopPlates(vertical);
				CutBottomPlates(vertical);
			}
			catch {  }
		}

		private static FetchVerticalLinesAndBeamsSettings GetFetchSettings()
		{
			return FetchVerticalLinesAndBeamsSettings.GetAllVerticalSettings();
		}

		private void CutTopPlates(IEnumerable<FamilyInstance> vertical)
		{
			// With no frame the null-conditional call passes a null list, and the foreach in
			// CutPlateBeams then throws into its catch, so no plates are cut.
			CutPlateBeams(_frame?.GetTopPlateSegments(), vertical, StudType.TopStud);
		}

		private void CutBottomPlates(IEnumerable<FamilyInstance> vertical)
		{
			CutPlateBeams(_frame?.GetBottomPlateSegments(true), vertical, StudType.BottomStud);
		}
		private void CutPlateBeams(
			List<ProfileSegment> segments,
			IEnumerable<FamilyInstance> vertical,
			StudType plateType)
		{
			// Each segment has its own try, so an exception in one segment does not stop the
			// segments after it.
			try
			{
				foreach (var segment in segments)
				{
					try
					{
						var beams = segment.GetAllBeams(_doc);
						// The plate setting is resolved per segment, so segments of one frame can use
						// different cut types.
						var plateSetting = PlateSegmentSeparateBlock.GetSegmentPlateSetting(segment, _frame, plateType);

						// Built fresh for each segment and acting on both beam ends.
						var unCutter = new BeamsUnCuterWithCNCInverse(plateType, _frame, EndPointType.Both);
						// Old cuts are removed only if new cuts follow or separate end cuts are on;
						// with cut type None and separate end cuts off, existing cuts stay as they
						// are.
						if (plateSetting.Settings.CutType !=  BridgingCutType.None 
						    || GLOBAL_SETTINGS.AllowSeparateCutsOnEnd)
						{
							if (GLOBAL_SETTINGS.AllowSeparateCutsOnEnd)
								beams.ForEach(plate =>
								{
									// The inverse parameters are set to false on both ends before
									// uncutting, so the cutter below starts from uninverted ends.
									FramingCutsCncInverseCommands.SetInversedParameters(
										plate, EndPointType.Both, false);
								});

							beams.ForEach(plate =>
							{
								unCutter.Cut( plate, vertical );
							});
						}
						// Outside the steel separate-end-cut case the factory returns null for None,
						// and the segment then ends after uncutting with no new cuts.
						var cutter = PlateCutterFactory.Create(plateSetting.Settings.CutType, plateType, _frame);
						if (cutter != null)
						{
							beams.ForEach(topPlate =>
							{
								cutter.Cut(topPlate, vertical);
							});
						}
					}
					catch {  }
				}
			}
			catch {  }
		}

		/// <summary>
		/// Gathers the sill beams and then the header beams of every opening and cuts each group
		/// against the verticals; both groups take their cut type from the frame's default bottom
		/// plate settings.
		/// </summary>
		private void CutOpeningSillsHeaders(IEnumerable<FamilyInstance> vertical)
		{
			var sillBeams = _frame.FrameOpenings.SelectMany(x => x.GetSillBeams(_doc, true)).ToList();
			var cutType = _frame.DefaultFrameInfo.BottomPlateSettings.Settings.CutType;
			CutSillOrHeader(vertical, cutType, sillBeams);
			var headerBeams = _frame.FrameOpenings.SelectMany(x=>x.GetHeaderBeams(_doc, true)).ToList();
			cutType = _frame.DefaultFrameInfo.BottomPlateSettings.Settings.CutType;
			CutSillOrHeader(vertical, cutType, headerBeams);
		}

		private void CutSillOrHeader(
			IEnumerable<FamilyInstance> vertical,
			BridgingCutType cutType,
			List<FamilyInstance> sillsOrHeaders)
		{
			// The shared uncutter removes old cuts only when a new cut type applies.
			if (cutType != BridgingCutType.None)
			{
				sillsOrHeaders.ForEach(plate =>
				{
					_unCutter.Cut(plate, vertical);
				});
			}
			// Sills and headers are both cut as the sill stud type, whichever group is passed.
			var cutter = PlateCutterFactory.Create(cutType, StudType.SillStud, _frame);

			if (cutter != null)
			{
				sillsOrHeaders.ForEach(topPlate =>
				{
					cutter.Cut(topPlate, vertical);
				});
			}
		}

		public List<FamilyInstance> CutBottomPlatesWithOpeningAdditonalVoids()
		{
			// Returns null rather than an empty list when cutting noggings with openings is off,
			// so callers must tell that apart from a run that cut no plates.
			if (!_frame.CommonWallFrameInfo.ToolsSettings.CutNoggingsWithOpenings)
			{
				return null;
			}
			var cuttedBeams = new List<FamilyInstance>();
			// The opening elements come from the nogging cutter's lookup, so the bottom plates are
			// cut by the same voids as the noggings.
			var openingElementsToCut = NoggingCutter.GetOpeningElementsToCutWithVoid(_frame, _doc);
			if (openingElementsToCut != null)
			{
				foreach (var plate in _frame.GetAllBottomPlateBeams(_doc, true))
				{
					foreach (var elToCut in openingElementsToCut)
					{
						CutUtils.CutWithVoid(plate, elToCut);
						// A plate is added once for each opening element it is cut with, so the
						// list can repeat plates; for example, three bottom plates and two opening
						// elements give six entries.
						cuttedBeams.Add(plate);
					}
				}
			}
			return cuttedBeams;
		}
	}
}
