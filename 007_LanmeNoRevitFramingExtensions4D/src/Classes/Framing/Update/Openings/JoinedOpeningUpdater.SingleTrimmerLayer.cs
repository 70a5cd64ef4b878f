/*
 * Creates or updates the trimmer on one side of a joined opening, and defines a data holder for
 * top cripple creation plus extension checks on the update mode. UpdateSingleTrimmerLayer builds a
 * fresh TrimmerUpdater from the partial class's shared fields on each call. It gives that updater
 * the slope data from the opening's header and sill, then creates or updates the trimmer on one
 * side only, chosen by the caller. The mode extensions turn an OpeningUpdateMode into two yes/no
 * answers, one for horizontal elements and one for vertical elements.
 */
using LanmeNo.CollectionExtensions;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils.StorageClasses;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.JoinedOpening;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Trimmer;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Trimmer;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using System.Collections.Generic;
using System.Windows.Controls;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.Revit.FramingExtensions4D;

// ReSharper disable once CheckNamespace
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings
{
	public partial class JoinedOpeningUpdater : InBetweenBase
	{
        /// <summary>
        /// Holds no updater between calls, so each call starts from the current state of
        /// _wallFramingManager, _frameHost, Frame, _frameHostLevel and _intersectManager. Every
        /// call passes a new, default OpeningOffsets instead of offsets from the opening.
        /// </summary>
        public void UpdateSingleTrimmerLayer(VerticalFrameSegment segment,
			SingleTrimmerStudManager trimmerLayerManager,
			SharedSegmentAndHeader openingHeader, SharedSegmentAndSill openingSill,
			XYZ pushVector, string openingUid, double offset = 0, bool rotate90 = false, bool isMainRight = false)
		{
			var trimmerUpdater = new TrimmerUpdater(_wallFramingManager, _frameHost, Frame, _frameHostLevel, _intersectManager);

			// Computed from this opening's header and sill together with the host's Fv, and handed
			// to the updater before the create call so the slope data is already in place when
			// that call runs.
			var slopedHeaderSillData = SlopedHeaderSillData.GetSlopedData(openingHeader, openingSill, _frameHost.Fv);
			trimmerUpdater.SetSlopedData(slopedHeaderSillData);

			// Only the custom type differs between the two branches: CustomTypeRight when
			// isMainRight is true, CustomTypeLeft otherwise. Segment, header, sill, push vector,
			// offset and uid are passed the same way in both.
			if (isMainRight)
			{
				trimmerUpdater.CreateUpdateTrimmerBySide(trimmerLayerManager.CustomTrimmerType.CustomTypeRight,
					trimmerLayerManager, segment, openingHeader, openingSill, pushVector, offset, openingUid, new OpeningOffsets());
			}
			else
			{
				trimmerUpdater.CreateUpdateTrimmerBySide(trimmerLayerManager.CustomTrimmerType.CustomTypeLeft,
					trimmerLayerManager, segment, openingHeader, openingSill, pushVector, offset, openingUid, new OpeningOffsets());
			}
		}

		/// <summary>
		/// Public and static, so one value is shared by every instance and any code can change it;
		/// it starts as true.
		/// </summary>
		public static bool DoNotPlaceShorterBottomTrimmersInTwoSegmentJoin = true;

		/// <summary>
		/// Private static flag shared by all instances of this partial class; it starts as true.
		/// </summary>
		private static bool _takeHeaderAndOtherElementConfigurationsEachTime = true;
	}

	/// <summary>
	/// Plain property bag with no logic of its own. It groups one header, its top trimmer managers,
	/// the shared segment, the left and right side trimmer/king data, a final line, cripple
	/// settings, the biggest opening in the join and the uids of the headers it contains. Every
	/// property is settable and none has a default, so unset lists and references stay null.
	/// </summary>
	public class TopCripleCreationData
	{
		public SharedSegmentAndHeader Header { get; set; }

		public List<TopTrimmerStudManagerWithCustomBlock> TopTrimmerManagers { get; set; }

		public SharedOpeningSegmentWithInBetweens SharedSegment { get; set; }

		public OpeningInJoinSideTrimmersKings LeftSide { get; set; }

		public OpeningInJoinSideTrimmersKings RightSide { get; set; }

		public Line FinalLine { get; set; }

		public JoinedCrippleSettings CrippleSettings { get; set; }
		public FrameOpening BiggestOpeningInThisVirtualJoin { get; set; }
		public List<string> ContainedHeaderUids { get; set; }
	}
	/// <summary>
	/// Total allows both kinds of update; each Only… value allows just its own kind; any other enum
	/// value allows neither. Example: OnlyVerticalElements gives false from
	/// IsHorizontalUpdateAllowed and true from IsVerticalUpdateAllowed.
	/// </summary>
	public static class OpeningUpdateModeExtensions
	{
		public static bool IsHorizontalUpdateAllowed(this OpeningUpdateMode openingUpdateMode)
		{
			return openingUpdateMode == OpeningUpdateMode.Total || openingUpdateMode == OpeningUpdateMode.OnlyHorizontalElements;
		}

		public static bool IsVerticalUpdateAllowed(this OpeningUpdateMode openingUpdateMode)
		{
			return openingUpdateMode == OpeningUpdateMode.Total || openingUpdateMode == OpeningUpdateMode.OnlyVerticalElements;
		}
	}
}
