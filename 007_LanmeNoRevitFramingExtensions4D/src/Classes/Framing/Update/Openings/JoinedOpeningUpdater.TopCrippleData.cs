/*
 * Builds the data for placing top cripples over the headers of a joined opening and turns it into
 * placement data for one header. GetTopCrippleCreationData walks the header pool: headers whose
 * cripple settings ask for virtual-header placement are set aside, merged into neighbour groups by
 * _calculationModel, and given one entry per group. Every other header gets an entry of its own.
 * The PickCrippleSettings overloads choose settings from in-between configs. GetTopCrippleData
 * rebuilds every entry, initialises the managers and returns the entry for one header uid, all
 * through the shared _frameVectors, _jOpening, _doc and _frame fields.
 */
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.JoinedOpening;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Cripple;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Header;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.JoinedOpening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using LanmeNo.Revit.MenuBuilder;
using System;
using System.Collections.Generic;
using System.Linq;
using Dimensioner = LanmeNo.Revit.FramingDimensioning.BusinessLogic.Dimensioning.Dimensioner;
using LineUtils = LanmeNo.Geometry.LineUtils;
using CurveUtils = LanmeNo.Geometry.CurveUtils;
using VerticalFrameSegment = LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.VerticalFrameSegment;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings;
public partial class JoinedOpeningUpdater : InBetweenBase
{
	/// <summary>
	/// v.0.2.3 - get algorithm data to create top cripple manager for single header on myltiple opennings
	/// </summary>
	public List<TopCripleCreationData> GetTopCrippleCreationData(JoinedFrameOpening jOpening)
	{
		List<TopCripleCreationData> creationDatas = [];
		// Headers set aside for the virtual-join pass further down; the other headers are finished
		// inside this loop.
		List<SharedSegmentAndHeader> unprocessed = [];
		foreach (SharedSegmentAndHeader sharedHeaderSegment in jOpening.HeaderPool.SharedSegments)
		{
			var isCombinedByVirtualHeader = false;
			// Null settings leave isCombinedByVirtualHeader false, so such a header takes the
			// one-entry-per-header path.
			var crippleSettings = PickCrippleSettings(sharedHeaderSegment);
			if (crippleSettings != null)
				isCombinedByVirtualHeader = crippleSettings.TopCripplesPlacingByVirtualHeader;
			if (isCombinedByVirtualHeader) //если нужно соединение по виртуальному прямоугольнику
			{
				unprocessed.Add(sharedHeaderSegment);
			}
			else
			{
				// Any exception while building this header's entry drops only that header; the
				// loop goes on with the next one.
				try
				{

					var creationData = new TopCripleCreationData()
					{
						Header = sharedHeaderSegment,
						SharedSegment = sharedHeaderSegment.SharedSegment,
						BiggestOpeningInThisVirtualJoin = jOpening.FindBiggestOpening(sharedHeaderSegment.SharedSegment.SharedSegment.SharedBetween),
						TopTrimmerManagers = jOpening.TopTrimmerManagers?.FindAll(x => x.AttachedToUid == sharedHeaderSegment.Uid),
						FinalLine = sharedHeaderSegment.SharedSegment.GetOriginalLine(_frameVectors, _jOpening),
                        ContainedHeaderUids = [sharedHeaderSegment.Uid]
                    };
					// The left opening is the one whose UID comes first in SharedBetween, and the
					// right opening is the one whose UID comes last.
					var leftOpeningIdx = jOpening.OpeningsInJoin.FindIndex(x => x.OpeningInfo.OpeningUID == sharedHeaderSegment.SharedSegment.SharedSegment.SharedBetween.First());
					var rightOpeningIdx = jOpening.OpeningsInJoin.FindIndex(x => x.OpeningInfo.OpeningUID == sharedHeaderSegment.SharedSegment.SharedSegment.SharedBetween.Last());
					creationData.LeftSide = jOpening.GetLeftRightTrimmersOrKingsOfSingleOpening(leftOpeningIdx, null, _doc, _frame);
					creationData.RightSide = jOpening.GetLeftRightTrimmersOrKingsOfSingleOpening(rightOpeningIdx, null, _doc, _frame);
					var biggestOpening = jOpening.FindBiggestOpening(sharedHeaderSegment.SharedSegment.SharedSegment.SharedBetween);
					// Settings come from the biggest spanned opening's top cripple manager. The
					// flag is then forced to false, so the entry is marked as not virtually
					// joined.
					creationData.CrippleSettings = FrameOpening.GetCrippleData(biggestOpening.TopCrippleStudsManager);
					creationData.CrippleSettings.TopCripplesPlacingByVirtualHeader = false;
					creationDatas.Add(creationData);
				}
				catch
				{
					continue;
				}
			}
		}
		if (unprocessed.Any())
		{

			List<SharedBetweenOpenings<Line>> virtualJoins = [];
			foreach (SharedSegmentAndHeader unprocess in unprocessed)
			{
				// Each set-aside header becomes a line from its segment's profile curve, paired
				// with the opening uids it lies between.
				virtualJoins.Add(new SharedBetweenOpenings<Line>(unprocess.SharedSegment.SharedSegment.Segment.ProfileCurve.GetLine(), unprocess.SharedSegment.SharedSegment.SharedBetween));
			}

			double lenTol = 0;
			// With a length tolerance of 0, the loop below treats each entry of virtualJoins after
			// this call as one merged group.
			_calculationModel.JoinNeigboursWithTolerance(virtualJoins, lenTol, _frameVectors.BottomToTop, true, GLOBAL_SETTINGS.StandartHeaderStudType, true, true);

			foreach (var virtualJoined in virtualJoins)
			{
				List<SharedSegmentAndHeader> joined = [];
				foreach (var unprocess in unprocessed)
				{
					// A header belongs to a group when every opening uid it spans is in the
					// group's SharedBetween. Example: a header between A and B joins a group
					// spanning A, B and C.
					if (unprocess.SharedSegment.SharedSegment.SharedBetween.All(x => virtualJoined.SharedBetween.Contains(x)))
					{
						joined.Add(unprocess);
					}
				}

				var creationData = new TopCripleCreationData()
				{
					Header = joined[0],
					SharedSegment = joined[0].SharedSegment,
					BiggestOpeningInThisVirtualJoin = jOpening.FindBiggestOpening(virtualJoined.SharedBetween),
                    ContainedHeaderUids = [.. joined.Select(x => x.Uid)],
                };
				// A single-header group is built the same way as a header without virtual
				// placement, but it keeps the picked settings and does not reset their flag.
				if (joined.Count == 1)
				{
					creationData.TopTrimmerManagers = jOpening.TopTrimmerManagers.FindAll(x => x.AttachedToUid == joined[0].Uid);
					creationData.FinalLine = joined[0].SharedSegment.GetOriginalLine(_frameVectors, _jOpening);
					var leftOpeningIdx = jOpening.OpeningsInJoin.FindIndex(x => x.OpeningInfo.OpeningUID == joined[0].SharedSegment.SharedSegment.SharedBetween.First());
					var rightOpeningIdx = jOpening.OpeningsInJoin.FindIndex(x => x.OpeningInfo.OpeningUID == joined[0].SharedSegment.SharedSegment.SharedBetween.Last());
					creationData.LeftSide = jOpening.GetLeftRightTrimmersOrKingsOfSingleOpening(leftOpeningIdx, null, _doc, _frame);
					creationData.RightSide = jOpening.GetLeftRightTrimmersOrKingsOfSingleOpening(rightOpeningIdx, null, _doc, _frame);
				}
				else
				{
					// For several headers, the group takes the first top trimmer manager of the
					// first header and the last one of the last header. Its line joins the first
					// and last header lines along Normal, and its sides come from the outermost
					// openings.
					creationData.TopTrimmerManagers = [jOpening.TopTrimmerManagers.First(x => x.AttachedToUid == joined[0].Uid)];
					creationData.TopTrimmerManagers.Add(jOpening.TopTrimmerManagers.Last(x => x.AttachedToUid == joined.Last().Uid));
					creationData.FinalLine = LineUtils.JoinLines(joined.First().SharedSegment.GetOriginalLine(_frameVectors, _jOpening), joined.Last().SharedSegment.GetOriginalLine(_frameVectors, _jOpening), _frameVectors.Normal);
					var leftOpeningIdx = jOpening.OpeningsInJoin.FindIndex(x => x.OpeningInfo.OpeningUID == joined.First().SharedSegment.SharedSegment.SharedBetween.First());
					var rightOpeningIdx = jOpening.OpeningsInJoin.FindIndex(x => x.OpeningInfo.OpeningUID == joined.Last().SharedSegment.SharedSegment.SharedBetween.Last());
					creationData.LeftSide = jOpening.GetLeftRightTrimmersOrKingsOfSingleOpening(leftOpeningIdx, null, _doc, _frame);
					creationData.RightSide = jOpening.GetLeftRightTrimmersOrKingsOfSingleOpening(rightOpeningIdx, null, _doc, _frame);
				}

				// Settings are picked from the in-between configs of all headers in the group
				// together.
				creationData.CrippleSettings = PickCrippleSettings(joined);
				creationDatas.Add(creationData);
			}


		}
		return creationDatas;
	}

	/// <summary>
	/// Builds a new manager whose left stud segment runs from 2 units below the header line's
	/// start, against BottomToTop, up to that start. If an existing manager is passed, it gets the
	/// same defaults and left curve, but the new manager is the one returned.
	/// </summary>
	private CrippleStudManager CreateTopCrippleManager(Line originalHeaderLine, JoinedCrippleSettings crippleSettings, CrippleStudManager? existing = null)
	{
		var startPoint1 = CurveUtils.GetEndPoint(originalHeaderLine, 0);
		var line1 = LineUtils.NewLineBound(startPoint1 + _frameVectors.BottomToTop.Negate() * 2, startPoint1);
		var leftSegment1 = new VerticalFrameSegment(line1, 0, FrameSide.Left);
		var topManager = new CrippleStudManager(0)
		{
			OpeningLeftSideCurve = new ProfileCurve(line1),
			LeftStuds =
			{
				Segments = { leftSegment1 }
			}
		};
		FrameOpeningSettingsApplier.ApplyDefaultToTopCrippleManager(topManager, crippleSettings);
		if(existing != null)
		{
            FrameOpeningSettingsApplier.ApplyDefaultToTopCrippleManager(existing, crippleSettings);
            existing.OpeningLeftSideCurve = new ProfileCurve(line1);
        }
		
		return topManager;
	}



	private JoinedCrippleSettings PickCrippleSettings(List<SharedSegmentAndHeader> joined)
	{
		try
		{
			// OrderBy on a bool puts false first and keeps the original order among equals. Inner
			// in-betweens therefore come before the most-left and most-right ones.
			return PickCrippleSettings(joined.SelectMany(x => x.SharedSegment.InBetweens
				.OrderBy(y=>y.IsMostLeftInBetweenInJoinedOpening || y.IsMostRightInBetweenInJoinedOpening).Select(y => y.Config)));
		}
		catch
		{
		}
		return null;
	}

	private JoinedCrippleSettings PickCrippleSettings(SharedSegmentAndHeader sharedHeader)
	{
		try
		{
			return PickCrippleSettings(sharedHeader.SharedSegment.InBetweens
				.OrderBy(y => y.IsMostLeftInBetweenInJoinedOpening || y.IsMostRightInBetweenInJoinedOpening).Select(y => y.Config));
		}
		catch
		{
		}
		return null;
	}

	/// <summary>
	/// A DoorToWindow config anywhere in the sequence wins. Otherwise the first config of any other
	/// type is used, and null comes back when the sequence is empty or throws.
	/// </summary>
	private static JoinedCrippleSettings PickCrippleSettings(IEnumerable<JoinedOpeningConfig> allConfigsInJoin)
	{
		try
		{
			var doorToWindowConfig = allConfigsInJoin.FirstOrDefault(x => x.JoinType == OpeningOpeningJoinType.DoorToWindow);
			if (doorToWindowConfig is not null)
				return doorToWindowConfig.CrippleSettings;
			var settings = allConfigsInJoin
				.FirstOrDefault(x => x.JoinType != OpeningOpeningJoinType.DoorToWindow);
			if (settings is not null)
				return settings.CrippleSettings;
		}
		catch
		{
		}
		return null;
	}

	/// <summary>
	/// Only configs with a non-blank ConfigurationName are considered here, and WindowToWindow is
	/// preferred over the other types.
	/// </summary>
	private static JoinedCrippleSettings PickCrippleSettingsForSillIfToPlaceTrimmers(IEnumerable<JoinedOpeningConfig> allConfigsInJoin)
	{
		try
		{
			var configWihtName = allConfigsInJoin.Where(x => !string.IsNullOrWhiteSpace(x.ConfigurationName));
			var windowToWindowConfig = configWihtName
				.FirstOrDefault(x => x.JoinType == OpeningOpeningJoinType.WindowToWindow);
			if (windowToWindowConfig is not null)
				return windowToWindowConfig.CrippleSettings;
			var otherConfig = configWihtName
				.FirstOrDefault(x => x.JoinType != OpeningOpeningJoinType.WindowToWindow);
			if (otherConfig is not null)
				return otherConfig.CrippleSettings;
		}
		catch
		{
		}
		return null;
	}


	/// <summary>
	/// Создать данные для создания нужно объекта
	/// </summary>

	private Tuple<CripplePlacementData, Line> GetTopCrippleData(JoinedFrameOpening jOpening, SharedSegmentAndHeaderSimple customHeader)
	{
		try
		{
			CripplePlacementData finalData = null;

			// Every call rebuilds the entries for the whole joined opening and initialises the
			// managers from them before the lookup.
			var data = GetTopCrippleCreationData(jOpening);
			InitTopCrippleManagers(jOpening, data);
			var cripleIdx = 0;

			// A merged group lists the uids of all its headers, so the group's entry is found
			// whichever member header is passed in.
			var cripleData = data.Find(cropData =>
			{
				var list = cropData.ContainedHeaderUids;
				if (list is null) return false;
				return list.Any(h => h == customHeader.Uid);
			});
			if (cripleData != null)
			{
				// cripleIdx is always 0 at this call.
				PrepareForTopCripleCreation(jOpening, cripleData, cripleIdx, out double wid, out FamilySymbol typeToU,
					out CrippleStudManager? mng, out finalData);
				cripleIdx++;
				var leftSeg = mng.GetLeftSegment();
				// The line starts at the left segment's start point and runs wid along
				// LeftToRight. Example: a wid of 3 gives a line ending 3 units to the right.
				var line = LineUtils.NewLineBound(leftSeg.ProfileCurve.GetStartPoint(), leftSeg.ProfileCurve.GetStartPoint() + _frameVectors.LeftToRight * wid);
				return new Tuple<CripplePlacementData, Line>(finalData, line);
			}



		}
		catch
		{
		}
		// Null is returned when no entry holds the header uid, or when any step above throws.
		return null;
	}
}
