/*
 * Answers yes/no questions about a CncType, one per extension method, by checking whether the
 * value is in a fixed list of enum members. Each method is a single side-effect-free expression
 * with no shared state, so callers may evaluate them in any order and as often as they like. A
 * value that is not in a method's list returns false, and that includes any CncType member that no
 * method names. Several methods return identical sets but are written separately, so adding a type
 * to one leaves its twin unchanged.
 */
using LanmeNo.ElementExtentions.StorageClasses.CNC.DataClasses;

using static LanmeNo.ElementExtentions.StorageClasses.CNC.DataClasses.CncType;
namespace LanmeNo.CncWood.Utils
{
	public static class CncTypeExtensions
	{
		/// <summary>
		/// Same four types as InteriorSheatingNailingTreeNodeAvailable and
		/// PerformNailingForSheathingsByConfiguration; every operand is a plain equality test, so
		/// the order of the chain never changes the result.
		/// </summary>
		public static bool AdvancedConfigurationAvailable(this CncType cnc)
		{
			return cnc == CncType.CncMilwaukee ||
			cnc == CncType.CncBullsEye ||
			cnc == CncType.CncThermwood ||
			cnc == CncType.CncEws;
		}

		/// <summary>
		/// Equals AdvancedConfigurationAvailable without CncBullsEye, so CncBullsEye returns true
		/// there but false here.
		/// </summary>
		public static bool GenerateNailingLinesAvailable(this CncType cnc)
		{
			return cnc == CncType.CncMilwaukee ||
			cnc == CncType.CncThermwood ||
			cnc == CncType.CncEws;
		}

		/// <summary>
		/// Nine types, the same set as ExportRoofsAvailable; ExportWallsAvailable and
		/// ExportFloorsAvailable add CncBullsEye and FlomenSolidAdapter to it.
		/// </summary>
		public static bool ExportOneBeamAvailable(this CncType cnc)
		{
			return cnc == CncType.WowMillPl ||
			cnc == CncType.WowMill ||
			cnc == CncType.CncEws ||
			cnc == CncType.CncThermwood ||
			cnc == CncType.WoodPecker ||
			cnc == CncType.CncMilwaukee ||
			cnc == CncType.CustomFraming ||
			cnc == CncType.BudynekAdapter ||
			cnc == CncType.WyposazenieAdapter;
		}

		/// <summary>
		/// Same three types as ExportExportSchedulePanelsAvailable; of these, only WowMill also
		/// passes the beam, wall, floor and roof export checks.
		/// </summary>
		public static bool ExportClPanelsAvailible(this CncType cnc)
		{
			return cnc == CncType.HafflerLf ||
			cnc == CncType.Cad ||
			cnc == CncType.WowMill;
		}

		/// <summary>
		/// A strict subset of ExportClPanelsAvailible: HafflerLf passes that check but fails this
		/// one.
		/// </summary>
		public static bool ExportHostSheathingsAndPanels(this CncType cnc)
		{
			return cnc == CncType.Cad || cnc == CncType.WowMill;
		}

		/// <summary>
		/// Eleven types, the widest list in the class and identical to ExportFloorsAvailable.
		/// </summary>
		public static bool ExportWallsAvailable(this CncType cnc)
		{
			return cnc == CncType.WowMillPl ||
			cnc == CncType.WowMill ||
			cnc == CncType.CncMilwaukee ||
			cnc == CncType.CncThermwood ||
			cnc == CncType.WoodPecker ||
			cnc == CncType.CncEws ||
			cnc == CncType.CncBullsEye ||
			cnc == CncType.CustomFraming ||
			cnc == CncType.BudynekAdapter ||
			cnc == CncType.FlomenSolidAdapter ||
			cnc == CncType.WyposazenieAdapter;
		}

		public static bool ExportFloorsAvailable(this CncType cnc)
		{
			return cnc == CncType.WowMillPl ||
			cnc == CncType.WowMill ||
			cnc == CncType.CncThermwood ||
			cnc == CncType.WoodPecker ||
			cnc == CncType.CncEws ||
			cnc == CncType.CncMilwaukee ||
			cnc == CncType.CncBullsEye ||
			cnc == CncType.CustomFraming ||
			cnc == CncType.BudynekAdapter ||
			cnc == CncType.FlomenSolidAdapter ||
			cnc == CncType.WyposazenieAdapter;
		}

		public static bool ExportRoofsAvailable(this CncType cnc)
		{
			return cnc == CncType.WowMillPl ||
			cnc == CncType.WowMill ||
			cnc == CncType.CncMilwaukee ||
			cnc == CncType.CncThermwood ||
			cnc == CncType.CncEws ||
			cnc == CncType.WoodPecker ||
			cnc == CncType.CustomFraming ||
			cnc == CncType.BudynekAdapter ||
			cnc == CncType.WyposazenieAdapter;
		}

		/// <summary>
		/// Only three types; WowMill is left out even though it passes the wall, floor and roof
		/// checks, while WowMillPl is included.
		/// </summary>
		public static bool ExportTrussesAvailable(this CncType cnc)
		{
			return cnc == CncType.WowMillPl ||
			cnc == CncType.CncEws ||
			cnc == CncType.CncThermwood;
		}

		/// <summary>
		/// Seven types: ExportOneBeamAvailable without CustomFraming and BudynekAdapter, and those
		/// two are exactly the set that ExportScheduleFramesAvailable accepts.
		/// </summary>
		public static bool ExportExportScheduleBeamsAvailable(this CncType cnc)
		{
			return cnc == CncType.WowMillPl ||
			cnc == CncType.WowMill ||
			cnc == CncType.WoodPecker ||
			cnc == CncType.CncThermwood ||
			cnc == CncType.CncMilwaukee ||
			cnc == CncType.CncEws ||
			cnc == CncType.WyposazenieAdapter;
		}

		public static bool ExportExportSchedulePanelsAvailable(this CncType cnc)
		{
			return cnc == CncType.HafflerLf ||
			cnc == CncType.Cad ||
			cnc == CncType.WowMill;
		}

		public static bool ExportScheduleFramesAvailable(this CncType cnc)
		{
			return cnc == CncType.CustomFraming ||
			cnc == CncType.BudynekAdapter;
		}

		/// <summary>
		/// From here on, each check accepts one of CncMilwaukee, CncEws, CncBullsEye or
		/// CncThermwood, or a small combination of these four.
		/// </summary>
		public static bool OriginByElementsBottomPointsAvailable(this CncType cnc)
		{
			return cnc == CncType.CncMilwaukee;
		}

		public static bool ElementIdentificationTreeNodeVisibleAvailable(this CncType cnc)
		{
			return cnc == CncType.CncMilwaukee ||
			cnc == CncType.CncEws;
		}

		public static bool ElementIdNameConfigTabVisibleWupAvailable(this CncType cnc)
		{
			return cnc == CncType.CncMilwaukee;
		}

		/// <summary>
		/// The three user-attribute tab checks that follow accept CncEws alone.
		/// </summary>
		public static bool PanelsUserAttributesTabVisibleAvailable(this CncType cnc)
		{
			return cnc == CncType.CncEws;
		}
		public static bool ElementsUserAttributesTabVisibleAvailable(this CncType cnc)
		{
			return cnc == CncType.CncEws;
		}
		public static bool SheathingUserAttributesTabVisibleAvailable(this CncType cnc)
		{
			return cnc == CncType.CncEws;
		}

		/// <summary>
		/// Pairs with AdditionalFramesTreeNodeVisibleAvailable: CncBullsEye passes this check but
		/// not that one.
		/// </summary>
		public static bool MainFrameTreeNodeVisibleAvailable(this CncType cnc)
		{
			return cnc == CncType.CncMilwaukee || cnc == CncType.CncBullsEye;
		}
		public static bool AdditionalFramesTreeNodeVisibleAvailable(this CncType cnc)
		{
			return cnc == CncType.CncMilwaukee;
		}

		public static bool AddRotatedPlatesNailingTabAvailable(this CncType cnc)
		{
			return cnc == CncType.CncMilwaukee;
		}
		public static bool AddPadsNailingTabAvailable(this CncType cnc)
		{
			return cnc == CncType.CncMilwaukee;
		}
		public static bool AddPlatesElementTypeSelectionTabAvailable(this CncType cnc)
		{
			return cnc == CncType.CncMilwaukee;
		}

		/// <summary>
		/// The bottom and top plate checks accept only CncBullsEye, while the rotated plates, pads
		/// and plates selection checks above accept only CncMilwaukee, so no type passes both
		/// groups.
		/// </summary>
		public static bool AddBottomPlatesNailingTabAvailable(this CncType cnc)
		{
			return cnc == CncType.CncBullsEye;
		}
		public static bool AddTopPlatesNailingTabAvailable(this CncType cnc)
		{
			return cnc == CncType.CncBullsEye;
		}

		public static bool MembraneNailingConfigTreeNodeAvailable(this CncType cnc)
		{
			return cnc == CncType.CncMilwaukee;
		}
		/// <summary>
		/// The interior and exterior sheathing nailing checks return the same four-type set.
		/// </summary>
		public static bool InteriorSheatingNailingTreeNodeAvailable(this CncType cnc)
		{
			return cnc == CncType.CncMilwaukee || cnc == CncType.CncBullsEye
			|| cnc == CncType.CncEws || cnc == CncType.CncThermwood;
		}
		public static bool ExteriorSheatingNailingTreeNodeAvailable(this CncType cnc)
		{
			return cnc == CncType.CncMilwaukee || cnc == CncType.CncBullsEye
			|| cnc == CncType.CncEws || cnc == CncType.CncThermwood;
		}
		/// <summary>
		/// Same single type as SheathingNestingByStockAvailable at the end of the class.
		/// </summary>
		public static bool SheathingNestingTreeNodeAvailable(this CncType cnc)
		{
			return cnc == CncType.CncThermwood;
		}

		/// <summary>
		/// Two types pass this tree-node check, but the trimming tab and option checks that follow
		/// accept only CncMilwaukee, so CncBullsEye returns true here and false there.
		/// </summary>
		public static bool SheetingTrimmingConfigTreeNodeAvailable(this CncType cnc)
		{
			return cnc == CncType.CncMilwaukee || cnc == CncType.CncBullsEye;
		}
		public static bool SheetingTrimmingConfigTabControlCodeAvailable(this CncType cnc)
		{
			return cnc == CncType.CncMilwaukee;
		}
		public static bool SheetingTrimmingConfigTabCommandCodeAvailable(this CncType cnc)
		{
			return cnc == CncType.CncMilwaukee;
		}

		public static bool SheetingTrimmingCombineLayersAvailable(this CncType cnc)
		{
			return cnc == CncType.CncMilwaukee;
		}

		public static bool SheetingTrimmingConfigTabOverlapingRoundHolesCommandCodeAvailable(this CncType cnc)
		{
			return cnc == CncType.CncMilwaukee;
		}
		public static bool NailersMarkingConfigTabProviderAvailable(this CncType cnc)
		{
			return cnc == CncType.CncMilwaukee;
		}
		public static bool SidingTrimmingConfigTreeNodeAvailable(this CncType cnc)
		{
			return cnc == CncType.CncMilwaukee || cnc == CncType.CncBullsEye || cnc == CncType.CncEws ||
			cnc == CncType.CncThermwood;
		}
		public static bool SidingTrimmingConfigTabControlCodeAvailable(this CncType cnc)
		{
			return cnc == CncType.CncMilwaukee;
		}
		public static bool SidingTrimmingConfigTabCommandCodeAvailable(this CncType cnc)
		{
			return cnc == CncType.CncMilwaukee;
		}
		/// <summary>
		/// Accepts CncThermwood and CncEws, neither of which passes the siding control-code or
		/// command-code checks above.
		/// </summary>
		public static bool SidingTrimmingConfigTabSawPositionAvailable(this CncType cnc)
		{
			return cnc == CncType.CncThermwood || cnc == CncType.CncEws;
		}
		public static bool SidingNailingConfigTreeNodeAvailable(this CncType cnc)
		{
			return cnc == CncType.CncMilwaukee
				|| cnc == CncType.CncBullsEye
				|| cnc == CncType.CncEws || cnc == CncType.CncThermwood;
		}
		public static bool SheetingTrimmingConfigTabBlockedAreaAvailable(this CncType cnc)
		{
			return cnc == CncType.CncMilwaukee;
		}
		public static bool SheetingTrimmingTreatRoundEdgeHolesAsInnerVisibleAvailable(this CncType cnc)
		{
			return cnc == CncType.CncMilwaukee;
		}
		public static bool SheetingTrimmingTreatOverlapingRoundHolesAsInnerVisibleAvailable(this CncType cnc)
		{
			return cnc == CncType.CncMilwaukee;
		}
		public static bool SheetingTrimmingOverlapingRoundHolesCommandTypeVisibleAvailable(this CncType cnc)
		{
			return cnc == CncType.CncMilwaukee;
		}

		public static bool SheetingTrimmingRoundHolesCommandTypeVisibleAvailable(this CncType cnc)
		{
			return cnc == CncType.CncMilwaukee;
		}

		public static bool SheetingNominalSheathingWidthVisibleAvailable(this CncType cnc)
		{
			return cnc == CncType.CncMilwaukee;
		}

		/// <summary>
		/// The siding nailing tree-node set without CncBullsEye; CncBullsEye is the only type
		/// SidingNailingCommandTypeVisibleAvailable accepts, so each of those four types passes
		/// exactly one of the two checks.
		/// </summary>
		public static bool SidingNailingDeviceIndexVisibleAvailable(this CncType cnc)
		{
			return cnc == CncType.CncMilwaukee
			|| cnc == CncType.CncThermwood
			|| cnc == CncType.CncEws
				 ;
		}
		public static bool SidingNailingNailsInBlockedAreaVisibleAvailable(this CncType cnc)
		{
			return cnc == CncType.CncMilwaukee;
		}
		public static bool SidingNailingCommandTypeVisibleAvailable(this CncType cnc)
		{
			return cnc == CncType.CncBullsEye;
		}
		public static bool SheetingTrimmingRectangularHoleTrimOverrideSizeVisibleAvailable(this CncType cnc)
		{
			return cnc == CncType.CncMilwaukee;
		}
		/// <summary>
		/// All three blocked-area checks accept only CncMilwaukee, the same as
		/// SheetingTrimmingConfigTabBlockedAreaAvailable.
		/// </summary>
		public static bool BlockedAreaTreeNodeVisible(this CncType cnc)
		{
			return cnc == CncType.CncMilwaukee;
		}
		public static bool BlockedAreaSheathingTabVisible(this CncType cnc)
		{
			return cnc == CncType.CncMilwaukee;
		}
		public static bool BlockedAreaSidingTabVisible(this CncType cnc)
		{
			return cnc == CncType.CncMilwaukee;
		}

		/// <summary>
		/// Subset of SidingNailingConfigTreeNodeAvailable: CncMilwaukee and CncBullsEye pass that
		/// check but return false here.
		/// </summary>
		public static bool PerformNailingForSidingsByConfiguration(this CncType cnc)
		{
			return cnc == CncType.CncThermwood
			|| cnc == CncType.CncEws
				 ;
		}
		/// <summary>
		/// Same four types as SidingTrimmingConfigTreeNodeAvailable and
		/// PerformSidingTrimmingByConfiguration.
		/// </summary>
		public static bool PerformNailingForSheathingsByConfiguration(this CncType cnc)
		{
			return cnc == CncType.CncThermwood
			|| cnc == CncType.CncEws
			|| cnc == CncType.CncMilwaukee
			|| cnc == CncType.CncBullsEye;
		}
		/// <summary>
		/// CncEws is the only type for which both sheathing nailing and gluing return true.
		/// </summary>
		public static bool PerformGluingForSheathingsByConfiguration(this CncType cnc)
		{
			return cnc == CncType.CncEws;
		}
		public static bool PerformSidingTrimmingByConfiguration(this CncType cnc)
		{
			return cnc == CncType.CncThermwood
			|| cnc == CncType.CncEws
			|| cnc == CncType.CncMilwaukee
			|| cnc == CncType.CncBullsEye;
		}

		/// <summary>
		/// Accepts only CncMilwaukee, the one type for which both the main and the additional frame
		/// checks return true.
		/// </summary>
		public static bool AnalyzePartsInMainFrame(this CncType cnc)
		{
			return cnc == CncType.CncMilwaukee;
		}

		public static bool SheathingNestingByStockAvailable(this CncType cnc)
		{
			return cnc == CncType.CncThermwood;
		}
	}
}
