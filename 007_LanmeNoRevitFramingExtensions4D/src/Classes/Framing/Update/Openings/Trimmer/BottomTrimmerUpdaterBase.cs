/*
 * Base for bottom trimmer updaters. The constructor takes host, frame, level and document from the
 * WallFramingManager and stores the opening uid and the sill. CreateUpdate decides the fate of one
 * beam slot: delete it when too short, leave it when locked, or, if the overlay manager allows it,
 * move the existing beam or create a new one. It then calls UpdateParameters and registers the
 * beam with the overlay. UpdateParameters writes the common parameters, rotation, row, 180-degree
 * case, roof slope, sill slope and flange, and optionally the side.
 */
using LanmeNo.BimCore;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.StorageClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Trimmer;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters;
using LanmeNo.Revit.FramingExtensions4D.Classes.Intersect;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;


namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Trimmer
{
	public partial class BottomTrimmerUpdaterBase
	{
		protected readonly WallFramingManager _frameManager;
		protected readonly FramingHost _frameHost;
		protected readonly TotalFrame _frame;
		protected readonly Level _level;
		protected readonly Document _doc;
		protected readonly IProfileIntersectionProvider _intersectManager;
		protected readonly string _openingUid;
		protected readonly SharedSegmentAndSill _sill;
		/// <summary>
		/// Everything except the uid, the sill and the intersection provider is read from
		/// frameManager and its FrameHost, so a null manager or host throws here.
		/// </summary>
		public BottomTrimmerUpdaterBase(WallFramingManager frameManager, IProfileIntersectionProvider intersectManager, string openingUid,
			SharedSegmentAndSill sill)
		{
			_frameManager = frameManager;
			_frameHost = frameManager.FrameHost;
			_frame = frameManager.Frame;
			_level = frameManager.FrameHostLevel;
			_doc = frameManager.FrameHost.Document;
			_intersectManager = intersectManager;
			_openingUid = openingUid;
			_sill = sill;
		}

		#region
		/// <summary>
		/// Exceptions are caught and dropped, so a failing slot leaves its beam in whatever state
		/// it reached and lets the caller go on to the next item.
		/// </summary>
		protected void CreateUpdate(VerticalFrameSegment segment, int totalCounter, Curve insertCurve, CustomJoinItemAnalyzed item, double elementCutLength)
		{
			try
			{
				var beam = segment.ProfileCurve.FramingBeamsMngr.FramingBeams[totalCounter].GetBeam(_doc);
				// Threshold comes from the tool settings for BottomTrimmerStud. Example: threshold
				// 0.2 and cut length 0.15 mark the slot for deletion.
				var deleteCriple = elementCutLength <
									 _frame.CommonWallFrameInfo.ToolsSettings.GetMinimalDistanceWithDeleteSetting(StudType.BottomTrimmerStud);

				// A locked beam that is long enough is left completely alone: it is neither moved
				// nor re-registered with the overlay. A locked beam that is too short still falls
				// to the else-if below and is deleted.
				if (!BeamCreator.IsBeamLocked(beam) && !deleteCriple)
				{
					// When the overlay manager refuses the curve, the existing beam for this slot
					// is deleted rather than moved.
					if (OpeningUpdater.OverlayManagerSingelton.CanAddElement(insertCurve, item.Symbol.Symbol, null, StudType.BottomTrimmerStud,
							_openingUid, _frame.Get180()))
					{
						var dissalowJoins = _frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.Value;
						if (beam != null)
						{
							UtilsWallPlus.AssignLocationCurve(beam, insertCurve, item.Symbol.Symbol, segment.ProfileCurve.FramingBeamsMngr, dissalowJoins);
						}
						else
						{
							// The new beam replaces the slot entry with a FramingBeam built from
							// the old entry. That entry is what UpdateParameters and later updates
							// read.
							beam = BeamCreator.CreateBeam(_frame.GetCreateBeamData(), _frameHost.UniqueId, _doc, item.Symbol.Symbol, _level, insertCurve, dissalowJoins, false, _openingUid, false);

							segment.ProfileCurve.FramingBeamsMngr.FramingBeams[totalCounter] =
								new FramingBeam(beam, segment.ProfileCurve.FramingBeamsMngr.FramingBeams[totalCounter], "");
						}

						// Runs for both moved and newly created beams, always after the slot entry
						// has been replaced.
						UpdateParameters(segment, beam, totalCounter, item, segment.ProfileCurve.FramingBeamsMngr.FramingBeams[totalCounter]);
					}
					else
					{
						DocumentUtils.DeleteElement(beam);
						beam = null;
					}
					// Registering under this opening uid lets later CanAddElement checks see this
					// beam.
					if (beam != null)
					{
						OpeningUpdater.OverlayManagerSingelton.Add(beam, StudType.BottomTrimmerStud, _openingUid, segment.TMP_TAG);
						// A second, separate threshold keeps the beam but marks it out. Example:
						// delete threshold 0.1, mark-out threshold 0.3 and cut length 0.2 give a
						// kept, marked beam.
						if (elementCutLength < _frame.CommonWallFrameInfo.ToolsSettings.MinimalBottomTrimmerCutLength)
						{
							OpeningUpdater.OverlayManagerSingelton.AddElementToMarkOut(beam);
						}
					}

				}
				else if (deleteCriple)
				{
					DocumentUtils.DeleteElement(beam);
					beam = null;
				}

			}
			catch
			{
			}
		}

		/// <summary>
		/// Does nothing for a null beam, and exceptions are caught and dropped.
		/// </summary>
		protected void UpdateParameters(VerticalFrameSegment segment,
					Element beam,
					int totalCounter,
					CustomJoinItemAnalyzed item,
					FramingBeam fb)
		{

			try
			{
				if (beam != null)
				{
					BeamCreator.SetCenterAndOtherCommonParameters(beam, _frame.GetCreateBeamData(), false);
					// isFlipped from the rotation feeds both SetRoofSlope and the
					// "setTopBottomSlopeWithMinusSign" setting, so the rotation has to run before
					// either of them.
					var isFlipped = BeamRotator.RotateOpeningVertical(_frameManager, beam as FamilyInstance, fb, item?.Item?.JoinItemDefinition, segment.Side);
					CustomJoinUpdaterUtils.SetRowParameter(beam, item);
					BeamCreator.SetRotatedParametersSpecialCase180(beam, item);
					BeamCreator.SetRoofSlope(beam, segment, _frame, ExtendEndsData.GetDefault(), true, true, null, null, isFlipped, false, true);

					OpeningUpdater.SetTopSlopeAndFlangeForBottomOpening(_sill, beam, segment.ProfileCurve.FramingBeamsMngr.FramingBeams[totalCounter], _frame);

					segment.ProfileCurve.FramingBeamsMngr.FramingBeams[totalCounter].SetSetting("setTopBottomSlopeWithMinusSign",
						isFlipped);
					// The side parameter is written only when the
					// WriteLeftRightToRightSideRotateType setting is on.
					if (_frame.CommonWallFrameInfo.ToolsSettings.WriteLeftRightToRightSideRotateType)
					{
						VerticalFrameSegment.SetSideParameterToBeam(beam, segment.Side);
					}
				}
			}
			catch
			{
			}
		}
		#endregion
	}
}
