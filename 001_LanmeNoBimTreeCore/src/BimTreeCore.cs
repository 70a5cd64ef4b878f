/*
 * Defines the string identifiers of the tree and grid context-menu commands and puts them together
 * into ordered menu lists, where each "toolStripSeparator" entry marks a break between command
 * groups. GetMainElementCommandsOrder gives the full tree menu. GetElementViewControlCommands
 * gives a separator followed by four view-control commands, and the other two builders append that
 * block to either the full tree menu or the ten-entry grid menu. Every builder creates a new list
 * on each call and reads the static fields at that moment, so callers may change the result
 * freely, and a reassigned field shows up in every list built afterwards.
 */
namespace LanmeNo.BimTreeCore
{
	/// <summary>
	/// Holds no state and its constructor does nothing, so creating an instance has no effect.
	/// </summary>
	public class BimTreeCoreHack
	{
		public BimTreeCoreHack()
		{
		}
	}

	public class GlobalConstants
	{
		/// <summary>
		/// Builds the tree context menu in display order: command groups split by
		/// menuItem_Separator, with no separator at the start or end and never two in a row. The
		/// last three groups (column selection, filtering and sorting; clipboard copy; copy and
		/// paste) repeat the first ten entries of GetMainElementContextMenuCommandsOrder in the
		/// same order.
		/// </summary>
		public static System.Collections.Generic.List<string> GetMainElementCommandsOrder()
		{
			return new System.Collections.Generic.List<string>
			{
				menuItemCunecoObjects,
				menuItem_Separator,
				menuItemCreateSchedule, menuItemInsertElements,
				menuItem_Separator,
				menuItemShowRoomData,
				menuItem_Separator,
				menuItemFilterSelectedElemnts,
				menuItem_Separator,
				menuItemChangeValue, menuItemDeleteRows,
				menuItem_Separator,
				menuItemRenameTypeNameByConfiguration,
				menuItem_Separator,
				menuItemChangeType, menuItemReplaceType, menuItemReplaceElementWithMapping, menuItemReplaceNestedType, menuItemReplaceWindow, menuItemReplaceDoor, menuItemReplaceCurtainWallWithWindow, 
				menuItem_Separator,
				menuItemWriteHandFlipOrientation, menuItemCalculateOrientation, menuItemCalculateOrientationConf, menuItemCalculateElevations, menuItemCalculateCoordinates, menuItemSetFramingLocationMark, menuItemSetSwingDirection, menuItemCopyHostElementMark, 
				menuItem_Separator,
				menuItemCalculateAreas, menuItemSetZone,
				menuItem_Separator,
				menuItemSortMark, 
				menuItem_Separator,
				menuItemCopyValue, 
				menuItem_Separator,
				menuItemCopyValueFromHost, menuItemCopyValueFromRoom, menuItemCopyValueFromSpace,
				menuItem_Separator,
				menuItemCalculateValue,
				menuItem_Separator,
				menuItemWriteCurrentDate,
                menuItem_Separator,
                menuItemCreateSharedParameters, 

				menuItem_Separator,
				menuItemSelectColumn, menuItemFilterBySelectedData, menuItemDistinctValues, menuItemRemoveFilter, menuItemSort,
				menuItem_Separator,
				menuItemCopyToClipboard,
				menuItem_Separator,
				menuItemCopy, menuItemPaste
			};
		}

		/// <summary>
		/// polje sa contextnog menija stabla koje se mogu koristiti kao contextni meni polje tabele bez obzira da li je entitet unutar tabele ili ne
		/// </summary>
		public static System.Collections.Generic.List<string> GetMainElementCommandsOrderWithElementViewControl()
		{
			// Starts from a freshly built tree menu, so appending here never alters a list another
			// caller holds; the result ends with menuItemPaste followed by the separator and the
			// four view-control commands.
			var combinedList = GetMainElementCommandsOrder();
			if (combinedList != null)
				combinedList.AddRange(GetElementViewControlCommands());

			return combinedList;
		}

		/// <summary>
		/// Begins with a separator so the block can be appended directly after another menu and
		/// still be set apart from it; the list has five entries.
		/// </summary>
		public static System.Collections.Generic.List<string> GetElementViewControlCommands()
		{
			return new System.Collections.Generic.List<string>
			{
				menuItem_Separator,
				menuItemRefreshView,
				menuItemShowElementById,
				menuItemIsolateSelectedElementsInActiveView,
				menuItemUnhideHiddenElements
			};
		}

		/// <summary>
		/// Builds the grid-cell menu: five column and filter commands, a separator, clipboard copy,
		/// a separator, then copy and paste. Example: with the default true the list has 10 + 5 =
		/// 15 entries ending in menuItemUnhideHiddenElements; with false it has 10 entries ending
		/// in menuItemPaste.
		/// </summary>
		public static System.Collections.Generic.List<string> GetMainElementContextMenuCommandsOrder(bool includeViewerCommandsOrder = true)
		{
			var retList = new System.Collections.Generic.List<string>();
			retList.Add(menuItemSelectColumn);
			retList.Add(menuItemFilterBySelectedData);
			retList.Add(menuItemDistinctValues);
			retList.Add(menuItemRemoveFilter);
			retList.Add(menuItemSort);
			retList.Add(menuItem_Separator);
			retList.Add(menuItemCopyToClipboard);
			retList.Add(menuItem_Separator);
			retList.Add(menuItemCopy);
			retList.Add(menuItemPaste);

			if (includeViewerCommandsOrder)
				retList.AddRange(GetElementViewControlCommands());

			return retList;
		}

		#region Tree

        /// <summary>
        /// The only constant whose value differs from its field name, so an entry equal to it in
        /// the order lists can be told apart from a command. Like every field in this class it is
        /// public, static and not readonly, so assigning it changes what later builder calls
        /// return.
        /// </summary>
        public static string menuItem_Separator = "toolStripSeparator";

        public static string menuItemChangeValue = "menuItemChangeValue";
		/// <summary>
		/// Differs from menuItemChangeValue only by the trailing s, so the two must not be swapped
		/// wherever commands are matched by their string.
		/// </summary>
		public static string menuItemChangeValues = "menuItemChangeValues";
        public static string menuItemDeleteRows = "menuItemDeleteRows";

		public static string menuItemSelectColumn = "menuItemSelectColumn";
		public static string menuItemFilterBySelectedData = "menuItemFilterBySelectedData";
		public static string menuItemDistinctValues = "menuItemDistinctValues";
		public static string menuItemRemoveFilter = "menuItemRemoveFilter";
		public static string menuItemSort = "menuItemSort";
        public static string menuItemCopyToClipboard = "menuItemCopyToClipboard";
		
		public static string menuItemAgreeWithChanges4TreeView = "menuItemAgreeWithChanges4TreeView";
		public static string menuItemUndoChanges4TreeView = "menuItemUndoChanges4TreeView";

        public static string menuItemCopy = "menuItemCopy";
        public static string menuItemPaste = "menuItemPaste";
        public static string menuItemCopyValue = "menuItemCopyValue";
        
		#region NsRevitCore

		public static string menuItemInsertElements = "menuItemInsertElements";
		public static string menuItemCalculateValue = "menuItemCalculateValue";
		#endregion NsRevitCore

		#region InfiniBIMCreateParameters

		#region NsRevitCore

		public static string menuItemCreateSharedParameters = "menuItemCreateSharedParameters";
		public static string menuItemCreateCustomParameters = "menuItemCreateCustomParameters";
		#endregion NsRevitCore
		public static string menuItemChangeInfiniBIMParameterValue = "menuItemChangeInfiniBIMParameterValue";
		public static string menuItemConvertInfiniBIMParameterToShared = "menuItemConvertInfiniBIMParameterToShared";

		public static string menuItemShowGeneralParameterCreationForm = "menuItemShowGeneralParameterCreationForm";
		#endregion InfiniBIMCreateParameters

		public static string menuItemCreateSchedule = "menuItemCreateSchedule";

		public static string menuItemDrawAreaBoundaries = "menuItemDrawAreaBoundaries";

		#region Spaces

		#region Room Param Written to Space

		public static string menuItemCalculateOrientationConf = "menuItemCalculateOrientationConf";

		#region showRoomData
        public static string menuItemReplaceNestedType = "menuItemReplaceNestedType";

		public static string menuItemFilterSelectedElemnts = "menuItemFilterSelectedElemnts";

		#endregion showRoomData
        #region ElementReplacing
        
        public static string menuItemRenameTypeNameByConfiguration = "menuItemRenameTypeNameByConfiguration";

		public static string menuItemChangeType = "menuItemChangeType";
		public static string menuItemReplaceType = "menuItemReplaceType";
        public static string menuItemReplaceElementWithMapping = "menuItemReplaceElementWithMapping";
        public static string menuItemReplaceWindow = "menuItemReplaceWindow";
        public static string menuItemReplaceDoor = "menuItemReplaceDoor";




		#endregion ElementReplacing

		#region Openings

		public static string menuItemWriteHandFlipOrientation = "menuItemWriteHandFlipOrientation";
		public static string menuItemCalculateOrientation = "menuItemCalculateOrientation";

		public static string menuItemSetSwingDirection = "menuItemSetSwingDirection";

		public static string menuItemCopyHostElementMark = "menuItemCopyHostElementMark";

		#endregion Openings

		public static string menuItemCalculateAreas = "menuItemCalculateAreas";
		public static string menuItemShowRoomDataLessWall = "menuItemShowRoomDataLessWall";
		public static string menuItemShowRoomsDataByCeilingHeight = "menuItemShowRoomsDataByCeilingHeight";
		public static string menuItemShowRoomData = "menuItemShowRoomData";
		public static string menuItemSetZone = "menuItemSetZone";

		#endregion Spaces
		#region Grid

		#region Framings

		/// <summary>
		/// The Start, Location and End variants sit beside the combined
		/// menuItemSetFramingLocationMark, which is the one placed in GetMainElementCommandsOrder.
		/// </summary>
		public static string menuItemSetFramingLocationMarkStart = "menuItemSetFramingLocationMarkStart";
		public static string menuItemSetFramingLocationMarkLocation = "menuItemSetFramingLocationMarkLocation";
		public static string menuItemSetFramingLocationMarkEnd = "menuItemSetFramingLocationMarkEnd";
		public static string menuItemSetFramingLocationMark = "menuItemSetFramingLocationMark";
		#endregion Framings
		public static string menuItemInsertGravityPoints = "menuItemInsertGravityPoints";
		public static string menuItemInsertOneGravityPoint = "menuItemInsertOneGravityPoint";

        #region Curtain Walls
        public static string menuItemReplaceCurtainWallWithWindow = "menuItemReplaceCurtainWallWithWindow";

        #endregion Curtain Walls
        public static string menuItemSortMark = "menuItemSortMark";
		#endregion Grid
		
        public static string menuItemWriteCurrentDate = "menuItemWriteCurrentDate";

		
		#region Elevation
		/// <summary>
		/// Six variants pair a project, shared or level reference with top or bottom; of this group
		/// only menuItemCalculateElevations is placed in GetMainElementCommandsOrder.
		/// </summary>
		public static string menuItemCalculateElevationsProjectTop = "menuItemCalculateElevationsProjectTop";
		public static string menuItemCalculateElevationsProjectBottom = "menuItemCalculateElevationsProjectBottom";
		public static string menuItemCalculateElevationsSharedTop = "menuItemCalculateElevationsSharedTop";
		public static string menuItemCalculateElevationsSharedBottom = "menuItemCalculateElevationsSharedBottom";
		public static string menuItemCalculateElevationsLevelTop = "menuItemCalculateElevationsLevelTop";
		public static string menuItemCalculateElevationsLevelBottom = "menuItemCalculateElevationsLevelBottom";
		public static string menuItemCalculateElevations = "menuItemCalculateElevations";
		#endregion Elevation

		#region Coordinates
		/// <summary>
		/// Six variants pair shared or project coordinates with the start, middle or end point; of
		/// this group only menuItemCalculateCoordinates is placed in GetMainElementCommandsOrder.
		/// </summary>
		public static string menuItemCalculateCoordinatesSharedByStartPoint = "menuItemCalculateCoordinatesSharedByStartPoint";
		public static string menuItemCalculateCoordinatesSharedByMiddlePoint = "menuItemCalculateCoordinatesSharedByMiddlePoint";
		public static string menuItemCalculateCoordinatesSharedByEndPoint = "menuItemCalculateCoordinatesSharedByEndPoint";

		public static string menuItemCalculateCoordinatesProjectByStartPoint = "menuItemCalculateCoordinatesProjectByStartPoint";
		public static string menuItemCalculateCoordinatesProjectByMiddlePoint = "menuItemCalculateCoordinatesProjectByMiddlePoint";
		public static string menuItemCalculateCoordinatesProjectByEndPoint = "menuItemCalculateCoordinatesProjectByEndPoint";
		public static string menuItemCalculateCoordinates = "menuItemCalculateCoordinates";
		#endregion Coordinates
		
		public static string menuItemUniformatClassificationFlat = "menuItemUniformatClassificationFlat";
		public static string menuItemUniformatClassification = "menuItemUniformatClassification";
		public static string menuItemOmniClassClassificationFlat = "menuItemOmniClassClassificationFlat";
		public static string menuItemOmniClassClassification = "menuItemOmniClassClassification";
		public static string menuItemCCSSpaceFunctionClassification = "menuItemCCSSpaceFunctionClassification";
		public static string menuItemCunecoCCSSpaceFunctionClassification = "menuItemCunecoCCSSpaceFunctionClassification";
		public static string menuItemCunecoUpdateCCSClassifications = "menuItemCunecoUpdateCCSClassifications";

		public static string menuItemCunecoObjects = "menuItemCunecoObjects";

		/// <summary>
		/// These three form one group in the tree order, listed host, room, space.
		/// </summary>
		public static string menuItemCopyValueFromHost = "menuItemCopyValueFromHost";
		public static string menuItemCopyValueFromRoom = "menuItemCopyValueFromRoom";
		public static string menuItemCopyValueFromSpace = "menuItemCopyValueFromSpace";
		
		#endregion Room Param Written to Space
		#endregion Tree
        #region RevitViewControl
        /// <summary>
        /// These four make up the block returned by GetElementViewControlCommands, in the order
        /// declared here.
        /// </summary>
        public static string menuItemRefreshView = "menuItemRefreshView";
        public static string menuItemShowElementById = "menuItemShowElementById";
        public static string menuItemIsolateSelectedElementsInActiveView = "menuItemIsolateSelectedElementsInActiveView";
        public static string menuItemUnhideHiddenElements = "menuItemUnhideHiddenElements";

        #endregion RevitViewControl
    }
}
