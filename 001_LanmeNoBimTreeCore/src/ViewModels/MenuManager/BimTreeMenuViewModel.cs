/*
 * Builds the WPF controls for the Bim Tree's side menu and data-grid context menu, and keeps the
 * side menu's enabled and visible state in step with the user's selection. The constructor stores
 * its dependencies and subscribes DataGridSelectionChanged to a Prism event. It then builds the
 * side list and then the context list, and every MenuItem comes from CreateMenuItem, whose Name is
 * a lookup key and whose header is localized text. Top-level named side items are stored in
 * _menuItems, the shared registry that EnableCommand and SetVisibleCommand look up by name.
 * Selection events switch items on or off, and ManageMenuItemsVisibilityByCategories, called from
 * outside, hides category-specific items and then collapses redundant separators.
 */
using System;
using Autodesk.Revit.DB;
using Prism.Events;
using System.Collections.Generic;
using System.Windows.Controls;
using LanmeNo.Common.Excecutors.Interfaces;
using LanmeNo.ElementExtentions;
using LanmeNo.Utilities;
using LanmeNo.BimTreeCore.UI.Model;
using LanmeNo.Wpf.Extensions.Base;
using LanmeNo.BimTreeCore.UI.Events;

namespace LanmeNo.BimTreeCore.ViewModels.MenuManager
{
    /// <summary>
    /// Main viewModel for initializing menu commands and their behaviors for the Bim Tree
    /// </summary>
    public class BimTreeMenuViewModel : ViewModelBaseWithUIValidation
    {
        #region Private fields
        /// <Summary>
        /// Document container
        /// </Summary>
        DocumentContainer _docH;

        /// <Summary>
        /// Task excuter, for executing the revit action correctly
        /// </Summary>
        private IExecutor<Action> _taskExecutor;

        /// <Summary>
        /// Event aggregator for handling inner events
        /// </Summary>
        private IEventAggregator _eventAggregator;
        #endregion

        #region Public properties
        /// <summary>
        /// List of menu items
        /// </summary>
        public List<Control> SideMenuItems
        {
            // Returns the same list that InitMenuItems fills in place with Add; the view model
            // never assigns a new list itself.
            get => _sideMenuItems;
            // _menuItems is filled only in the constructor, from the controls in this list at that
            // time, and is not rebuilt when this setter runs.
            set => SetProperty(ref _sideMenuItems, value);
        }

        /// <summary>
        /// List of menu items
        /// </summary>
        public List<Control> ContextMenuItems
        {
            // Context items are separate MenuItem instances from the side menu ones, even where
            // the names match. None of them are registered in _menuItems, so selection and
            // category changes leave them untouched.
            get => _contextMenuItems;
            set => SetProperty(ref _contextMenuItems, value);
        }
        #endregion

        #region Private fileds
        /// <summary>
        /// List of menu items
        /// </summary>
        private Dictionary<string, Control> _menuItems = new Dictionary<string, Control>();

        /// <summary>
        /// List of menu items
        /// </summary>
        private List<Control> _sideMenuItems = new List<Control>();
        
        /// <summary>
        /// List of context menu items
        /// </summary>
        private List<Control> _contextMenuItems = new List<Control>();

        #endregion

        #region Constructor

        /// <summary>
        /// Main cunstructor for the menu view model
        /// </summary>
        public BimTreeMenuViewModel(DocumentContainer docH, IExecutor<Action> taskExecutor,
            IEventAggregator eventAggregator)
        {
            _docH = docH;
            _taskExecutor = taskExecutor;
            _eventAggregator = eventAggregator;

            // SubscribeEvents needs _eventAggregator, so it must follow that assignment. The
            // handler it registers reads _menuItems, which stays empty until InitMenuItems below
            // has run.
            SubscribeEvents();
            // InitMenuItems builds SideMenuItems, registers its named items in _menuItems and
            // disables every registered item, so the side menu starts inert until a non-empty
            // selection arrives.
            InitMenuItems();
            // Context items are built last and keep their default enabled and visible state;
            // nothing in this class changes them afterwards.
            InitContextMenuItems();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Subscribe to various events
        /// </summary>
        private void SubscribeEvents()
        {
            // Each published DataGridSelectionChangedArgs is routed to DataGridSelectionChanged,
            // which recomputes the enabled state of the registered side items from scratch.
            _eventAggregator.GetEvent<DataGridSelectionChangedEvent<DataGridSelectionChangedArgs>>()
                .Subscribe(DataGridSelectionChanged);
        }

        /// <summary>
        /// Initialize commands
        /// </summary>
        private void InitMenuItems()
        {
            // The Name here is a literal rather than a GlobalConstants value, so EnableCommand or
            // SetVisibleCommand reach this item only if some constant holds this exact text. Names
            // are registry keys and must be unique across top-level side items.
            var menuItemCreateUpdateSchedule = CreateMenuItem("menuItemCreateUpdateSchedule",
                "menuItemCreateUpdateSchedule");
            SideMenuItems.Add(menuItemCreateUpdateSchedule);

            // Name and localization code may differ. The first argument is the key used by the
            // enable and visibility logic; the second only chooses the header text.
            var menuItemInsertElements = CreateMenuItem(GlobalConstants.menuItemInsertElements, "CommandInsertElements");
            SideMenuItems.Add(menuItemInsertElements);

            // Separators carry no name and are skipped when the registry is built; their
            // visibility is handled by ManageSeparatorsVisibility.
            SideMenuItems.Add(new Separator());

            // Only the returned parent goes into SideMenuItems, so only the parent is registered.
            // Its two children are never looked up by name and can be reached only by opening the
            // parent.
            SideMenuItems.Add(CreateShowRoomDataMenuItems());

            SideMenuItems.Add(new Separator());

            var menuItemShowSelectedElements = CreateMenuItem(GlobalConstants.menuItemFilterSelectedElemnts,
                "menuItemShowSelectedElements");
            SideMenuItems.Add(menuItemShowSelectedElements);

            SideMenuItems.Add(new Separator());

            var menuItemChangeValue = CreateMenuItem(GlobalConstants.menuItemChangeValue,
                GlobalConstants.menuItemChangeValue);
            SideMenuItems.Add(menuItemChangeValue);

            var menuItemRemoveRows = CreateMenuItem(GlobalConstants.menuItemDeleteRows,
                GlobalConstants.menuItemDeleteRows);
            SideMenuItems.Add(menuItemRemoveRows);

            SideMenuItems.Add(new Separator());

            var menuItemRenameTypeNameByConfiguration = CreateMenuItem(GlobalConstants.menuItemRenameTypeNameByConfiguration,
                GlobalConstants.menuItemRenameTypeNameByConfiguration);
            SideMenuItems.Add(menuItemRenameTypeNameByConfiguration);

            SideMenuItems.Add(new Separator());

            var menuItemChangeType = CreateMenuItem(GlobalConstants.menuItemChangeType,
                GlobalConstants.menuItemChangeType);
            SideMenuItems.Add(menuItemChangeType);

            // Registered under menuItemReplaceType but labelled from the menuItemReplaceElement
            // code. No category rule looks this name up, so it stays visible whenever categories
            // are applied.
            var menuItemReplaceType = CreateMenuItem(GlobalConstants.menuItemReplaceType,
                "menuItemReplaceElement");
            SideMenuItems.Add(menuItemReplaceType);

            var menuItemReplaceTypeWithMapping = CreateMenuItem(GlobalConstants.menuItemReplaceElementWithMapping,
                GlobalConstants.menuItemReplaceElementWithMapping);
            SideMenuItems.Add(menuItemReplaceTypeWithMapping);

            var menuItemReplaceNestedType = CreateMenuItem(GlobalConstants.menuItemReplaceNestedType,
                GlobalConstants.menuItemReplaceNestedType);
            SideMenuItems.Add(menuItemReplaceNestedType);

            // menuItemReplaceWindow, menuItemReplaceDoor and menuItemReplaceCurtainWallWithWindow
            // stay visible only when the applied categories include windows, doors or walls
            // respectively.
            var menuItemReplaceWindow = CreateMenuItem(GlobalConstants.menuItemReplaceWindow,
                GlobalConstants.menuItemReplaceWindow);
            SideMenuItems.Add(menuItemReplaceWindow);

            var menuItemReplaceDoor = CreateMenuItem(GlobalConstants.menuItemReplaceDoor,
                GlobalConstants.menuItemReplaceDoor);
            SideMenuItems.Add(menuItemReplaceDoor);

            var menuItemReplaceCurtainWallWithWindow =
                CreateMenuItem(GlobalConstants.menuItemReplaceCurtainWallWithWindow,
                    GlobalConstants.menuItemReplaceCurtainWallWithWindow);
            SideMenuItems.Add(menuItemReplaceCurtainWallWithWindow);

            SideMenuItems.Add(new Separator());

            // This item has no category rule. The two orientation items after it are shown only
            // for door, generic model or window categories.
            var menuItemWriteHandFlipOrientation = CreateMenuItem(GlobalConstants.menuItemWriteHandFlipOrientation,
                GlobalConstants.menuItemWriteHandFlipOrientation);
            SideMenuItems.Add(menuItemWriteHandFlipOrientation);

            var menuItemCalculateOrientation = CreateMenuItem(GlobalConstants.menuItemCalculateOrientation,
                GlobalConstants.menuItemCalculateOrientation);
            SideMenuItems.Add(menuItemCalculateOrientation);

            var menuItemCalculateOrientationBasedOnHostElement =
                CreateMenuItem(GlobalConstants.menuItemCalculateOrientationConf,
                    GlobalConstants.menuItemCalculateOrientationConf);
            SideMenuItems.Add(menuItemCalculateOrientationBasedOnHostElement);

            // CreateCalculateElevations, CreateCalculateCoordinatesMenuItems and
            // CreateSetFramingLocationMartMenuItems each return one parent holding children, and
            // only those parents enter the side list.
            SideMenuItems.Add(CreateCalculateElevations());

            SideMenuItems.Add(CreateCalculateCoordinatesMenuItems());

            SideMenuItems.Add(CreateSetFramingLocationMartMenuItems());

            var menuItemSetSwingDirection = CreateMenuItem(GlobalConstants.menuItemSetSwingDirection,
                GlobalConstants.menuItemSetSwingDirection);
            SideMenuItems.Add(menuItemSetSwingDirection);

            var menuItemCopyHostElementMark = CreateMenuItem(GlobalConstants.menuItemCopyHostElementMark,
                GlobalConstants.menuItemCopyHostElementMark);
            SideMenuItems.Add(menuItemCopyHostElementMark);

            SideMenuItems.Add(new Separator());

            // menuItemCalculateAreas stays visible only for door, generic model or window
            // categories, and menuItemSetZone below only for MEP spaces.
            var menuItemCalculateAreas = CreateMenuItem(GlobalConstants.menuItemCalculateAreas,
                GlobalConstants.menuItemCalculateAreas);
            SideMenuItems.Add(menuItemCalculateAreas);

            var menuItemSetZone = CreateMenuItem(GlobalConstants.menuItemSetZone,
                GlobalConstants.menuItemSetZone);
            SideMenuItems.Add(menuItemSetZone);


            SideMenuItems.Add(new Separator());

            // The header reuses the FormSortMark_TabPageSortMark localization code while the key
            // stays menuItemSortMark.
            var menuItemSortMark = CreateMenuItem(GlobalConstants.menuItemSortMark,
                "FormSortMark_TabPageSortMark");
            SideMenuItems.Add(menuItemSortMark);

            SideMenuItems.Add(new Separator());

            var menuItemCopyValue = CreateMenuItem(GlobalConstants.menuItemCopyValue,
                GlobalConstants.menuItemCopyValue);
            SideMenuItems.Add(menuItemCopyValue);

            SideMenuItems.Add(new Separator());

            var menuItemCopyValueFromHost = CreateMenuItem(GlobalConstants.menuItemCopyValueFromHost,
                GlobalConstants.menuItemCopyValueFromHost);
            SideMenuItems.Add(menuItemCopyValueFromHost);

            var menuItemCopyValueFromRoom = CreateMenuItem(GlobalConstants.menuItemCopyValueFromRoom,
                GlobalConstants.menuItemCopyValueFromRoom);
            SideMenuItems.Add(menuItemCopyValueFromRoom);

            var menuItemCopyValueFromSpace = CreateMenuItem(GlobalConstants.menuItemCopyValueFromSpace,
                GlobalConstants.menuItemCopyValueFromSpace);
            SideMenuItems.Add(menuItemCopyValueFromSpace);

            SideMenuItems.Add(new Separator());

            var menuItemCalculateValue = CreateMenuItem(GlobalConstants.menuItemCalculateValue,
                GlobalConstants.menuItemCalculateValue);
            SideMenuItems.Add(menuItemCalculateValue);

            SideMenuItems.Add(new Separator());

            var menuItemWriteCurrentDate = CreateMenuItem(GlobalConstants.menuItemWriteCurrentDate,
                GlobalConstants.menuItemWriteCurrentDate);
            SideMenuItems.Add(menuItemWriteCurrentDate);

            SideMenuItems.Add(new Separator());

            var menuItemCreateSharedParameters = CreateMenuItem(GlobalConstants.menuItemCreateSharedParameters,
                "globalCaptionCreateNewSharedParameter");
            SideMenuItems.Add(menuItemCreateSharedParameters);

            SideMenuItems.Add(new Separator());

            // These filter, sort, clipboard, copy/paste and view items are created again as new
            // instances in InitContextMenuItems, since one WPF control can have only one parent
            // menu.
            var menuItemSelectColumn = CreateMenuItem(GlobalConstants.menuItemSelectColumn,
                GlobalConstants.menuItemSelectColumn);
            SideMenuItems.Add(menuItemSelectColumn);

            var menuItemFilter = CreateMenuItem(GlobalConstants.menuItemFilterBySelectedData,
                GlobalConstants.menuItemFilterBySelectedData);
            SideMenuItems.Add(menuItemFilter);

            var menuItemDistinct = CreateMenuItem(GlobalConstants.menuItemDistinctValues,
                GlobalConstants.menuItemDistinctValues);
            SideMenuItems.Add(menuItemDistinct);

            var menuItemRemoveFilter = CreateMenuItem(GlobalConstants.menuItemRemoveFilter,
                GlobalConstants.menuItemRemoveFilter);
            SideMenuItems.Add(menuItemRemoveFilter);

            var menuItemSort = CreateMenuItem(GlobalConstants.menuItemSort,
                GlobalConstants.menuItemSort);
            SideMenuItems.Add(menuItemSort);

            SideMenuItems.Add(new Separator());

            var menuItemCopyToClipboard = CreateMenuItem(GlobalConstants.menuItemCopyToClipboard,
                GlobalConstants.menuItemCopyToClipboard);
            SideMenuItems.Add(menuItemCopyToClipboard);

            SideMenuItems.Add(new Separator());

            // Paste, by contrast with Copy, is enabled only when exactly one selected element is
            // reported; see DataGridSelectionChanged.
            var menuItemCopy = CreateMenuItem(GlobalConstants.menuItemCopy,
                GlobalConstants.menuItemCopy);
            SideMenuItems.Add(menuItemCopy);

            var menuItemPaste = CreateMenuItem(GlobalConstants.menuItemPaste,
                GlobalConstants.menuItemPaste);
            SideMenuItems.Add(menuItemPaste);

            SideMenuItems.Add(new Separator());

            var menuItemRefreshView = CreateMenuItem(GlobalConstants.menuItemRefreshView,
                GlobalConstants.menuItemRefreshView);
            SideMenuItems.Add(menuItemRefreshView);

            var menuItemShowElementById = CreateMenuItem(GlobalConstants.menuItemShowElementById,
                GlobalConstants.menuItemShowElementById);
            SideMenuItems.Add(menuItemShowElementById);

            var menuItemIsolateSelectedElementsInActiveView = CreateMenuItem(GlobalConstants.menuItemIsolateSelectedElementsInActiveView,
                GlobalConstants.menuItemIsolateSelectedElementsInActiveView);
            SideMenuItems.Add(menuItemIsolateSelectedElementsInActiveView);

            var menuItemUnhideHiddenElements = CreateMenuItem(GlobalConstants.menuItemUnhideHiddenElements,
                GlobalConstants.menuItemUnhideHiddenElements);
            SideMenuItems.Add(menuItemUnhideHiddenElements);

            //Initialize menu items and disable them before scheeule selection and data grids selection
            foreach (var item in SideMenuItems)
            {
                // Separators are excluded because they have no name to key on and are never
                // enabled or disabled by name.
                if (item is Separator)
                    continue;

                // Dictionary.Add throws ArgumentException on a repeated name, which would abort
                // the constructor. Children of submenu parents sit in the parent's Items rather
                // than in this list, so they are not registered.
                _menuItems.Add(item.Name, item);
            }

            // Every registered item starts disabled. Within this class only the names passed to
            // EnableCommand in DataGridSelectionChanged can turn one back on.
            foreach (var menuItem in _menuItems)
            {
                menuItem.Value.IsEnabled = false;
            }
        }

        /// <summary>
        /// Create different calculate coordinates menu items
        /// </summary>
        /// <returns></returns>
        private Control CreateCalculateCoordinatesMenuItems()
        {
            // Six children are created here. Their names mark start, middle and end points, three
            // for shared and three for project coordinates.
            var shareByStartPoint = CreateMenuItem(GlobalConstants.menuItemCalculateCoordinatesSharedByStartPoint,
                "menuItemSharedByStartPoint");
            var shareByMiddlePoint = CreateMenuItem(GlobalConstants.menuItemCalculateCoordinatesSharedByMiddlePoint,
                "menuItemSharedByMiddlePoint");
            var shareByEndPoint = CreateMenuItem(GlobalConstants.menuItemCalculateCoordinatesSharedByEndPoint,
                "menuItemSharedByEndPoint");

            var byProjectStartPoint = CreateMenuItem(GlobalConstants.menuItemCalculateCoordinatesProjectByStartPoint,
                "menuItemProjectByStartPoint");
            var byProjectMiddlePoint = CreateMenuItem(GlobalConstants.menuItemCalculateCoordinatesProjectByMiddlePoint,
                "menuItemProjectByMiddlePoint");
            var byProjectEndPoint = CreateMenuItem(GlobalConstants.menuItemCalculateCoordinatesProjectByEndPoint,
                "menuItemProjectByEndPoint");

            // The parent is the only item returned, so its Name is the one registered in
            // _menuItems; the children's names are never looked up.
            var menuItem = CreateMenuItem(GlobalConstants.menuItemCalculateCoordinates,
                GlobalConstants.menuItemCalculateCoordinates);

            // The order of these Add calls sets the submenu order: shared start, middle and end
            // first, then the project ones.
            menuItem.Items.Add(shareByStartPoint);
            menuItem.Items.Add(shareByMiddlePoint);
            menuItem.Items.Add(shareByEndPoint);

            menuItem.Items.Add(byProjectStartPoint);
            menuItem.Items.Add(byProjectMiddlePoint);
            menuItem.Items.Add(byProjectEndPoint);


            // Returned as Control so it can go straight into SideMenuItems; the object is still a
            // MenuItem.
            return menuItem;
        }

        /// <summary>
        /// Creates setFramingLocation mark sub elements command
        /// </summary>
        /// <returns></returns>
        private Control CreateSetFramingLocationMartMenuItems()
        {
            // Child names equal their localization codes. None of the three is registered, so
            // enabling or hiding goes through the parent.
            var startPoint = CreateMenuItem(GlobalConstants.menuItemSetFramingLocationMarkStart,
                GlobalConstants.menuItemSetFramingLocationMarkStart);
            var locationPoint = CreateMenuItem(GlobalConstants.menuItemSetFramingLocationMarkLocation,
                GlobalConstants.menuItemSetFramingLocationMarkLocation);
            var endPoint = CreateMenuItem(GlobalConstants.menuItemSetFramingLocationMarkEnd,
                GlobalConstants.menuItemSetFramingLocationMarkEnd);

            // menuItemSetFramingLocationMark is the key that ManageMenuItemsVisibilityByCategories
            // uses to show the whole submenu for structural framing or walls.
            var menuItem = CreateMenuItem(GlobalConstants.menuItemSetFramingLocationMark,
                GlobalConstants.menuItemSetFramingLocationMark);

            menuItem.Items.Add(startPoint);
            menuItem.Items.Add(locationPoint);
            menuItem.Items.Add(endPoint);

            return menuItem;
        }

        /// <summary>
        /// Creates show room data commands
        /// </summary>
        /// <returns></returns>
        private Control CreateShowRoomDataMenuItems()
        {
            // Two children. The parent below is registered as menuItemShowRoomData and is shown
            // only when rooms are among the categories.
            var showRoomDataLessWall = CreateMenuItem(GlobalConstants.menuItemShowRoomDataLessWall,
                GlobalConstants.menuItemShowRoomDataLessWall);
            var showRoomDataByCeilingHeight = CreateMenuItem(GlobalConstants.menuItemShowRoomsDataByCeilingHeight,
                GlobalConstants.menuItemShowRoomsDataByCeilingHeight);

            // The header comes from the menuItemShowRoomsData code, which differs from the
            // constant used as the name.
            var menuItem = CreateMenuItem(GlobalConstants.menuItemShowRoomData,
                "menuItemShowRoomsData");

            menuItem.Items.Add(showRoomDataLessWall);
            menuItem.Items.Add(showRoomDataByCeilingHeight);

            return menuItem;
        }

        /// <summary>
        /// Creates calculate elevations commands
        /// </summary>
        /// <returns></returns>
        private Control CreateCalculateElevations()
        {
            // Children are created in project, shared, level order, but the Add calls below place
            // them shared, project, level. Creation order has no effect on the menu.
            var projecteTopElevation = CreateMenuItem(GlobalConstants.menuItemCalculateElevationsProjectTop,
                GlobalConstants.menuItemCalculateElevationsProjectTop);
            var projecteBottomElevation = CreateMenuItem(GlobalConstants.menuItemCalculateElevationsProjectBottom,
                GlobalConstants.menuItemCalculateElevationsProjectBottom);
            var sharedTopElevation = CreateMenuItem(GlobalConstants.menuItemCalculateElevationsSharedTop,
                GlobalConstants.menuItemCalculateElevationsSharedTop);
            var sharedBottomElevation = CreateMenuItem(GlobalConstants.menuItemCalculateElevationsSharedBottom,
                GlobalConstants.menuItemCalculateElevationsSharedBottom);
            var levelTopElevation = CreateMenuItem(GlobalConstants.menuItemCalculateElevationsLevelTop,
                GlobalConstants.menuItemCalculateElevationsLevelTop);
            var levelBottomElevation = CreateMenuItem(GlobalConstants.menuItemCalculateElevationsLevelBottom,
                GlobalConstants.menuItemCalculateElevationsLevelBottom);

            var menuItem = CreateMenuItem(GlobalConstants.menuItemCalculateElevations,
                GlobalConstants.menuItemCalculateElevations);

            menuItem.Items.Add(sharedTopElevation);
            menuItem.Items.Add(sharedBottomElevation);
            menuItem.Items.Add(projecteTopElevation);
            menuItem.Items.Add(projecteBottomElevation);
            menuItem.Items.Add(levelTopElevation);
            menuItem.Items.Add(levelBottomElevation);

            return menuItem;
        }

        /// <summary>
        /// Initialize context menu commands
        /// </summary>
        private void InitContextMenuItems()
        {
            // Each call creates a fresh MenuItem even though the names repeat those of the side
            // menu. These are not added to _menuItems, so their IsEnabled and Visibility stay at
            // the WPF defaults.
            var menuItemSelectColumn = CreateMenuItem(GlobalConstants.menuItemSelectColumn,
                GlobalConstants.menuItemSelectColumn);
            ContextMenuItems.Add(menuItemSelectColumn);

            var menuItemFilter = CreateMenuItem(GlobalConstants.menuItemFilterBySelectedData,
                GlobalConstants.menuItemFilterBySelectedData);
            ContextMenuItems.Add(menuItemFilter);

            var menuItemDistinct = CreateMenuItem(GlobalConstants.menuItemDistinctValues,
                GlobalConstants.menuItemDistinctValues);
            ContextMenuItems.Add(menuItemDistinct);

            var menuItemRemoveFilter = CreateMenuItem(GlobalConstants.menuItemRemoveFilter,
                GlobalConstants.menuItemRemoveFilter);
            ContextMenuItems.Add(menuItemRemoveFilter);

            var menuItemSort = CreateMenuItem(GlobalConstants.menuItemSort,
                GlobalConstants.menuItemSort);
            ContextMenuItems.Add(menuItemSort);

            // The context menu has no category-driven items. ManageSeparatorsVisibility walks only
            // _sideMenuItems, so these separators are never collapsed.
            ContextMenuItems.Add(new Separator());

            var menuItemCopyToClipboard = CreateMenuItem(GlobalConstants.menuItemCopyToClipboard,
                GlobalConstants.menuItemCopyToClipboard);
            ContextMenuItems.Add(menuItemCopyToClipboard);

            ContextMenuItems.Add(new Separator());

            var menuItemCopy = CreateMenuItem(GlobalConstants.menuItemCopy,
                GlobalConstants.menuItemCopy);
            ContextMenuItems.Add(menuItemCopy);

            var menuItemPaste = CreateMenuItem(GlobalConstants.menuItemPaste,
                GlobalConstants.menuItemPaste);
            ContextMenuItems.Add(menuItemPaste);

            ContextMenuItems.Add(new Separator());

            var menuItemRefreshView = CreateMenuItem(GlobalConstants.menuItemRefreshView,
                GlobalConstants.menuItemRefreshView);
            ContextMenuItems.Add(menuItemRefreshView);

            var menuItemShowElementById = CreateMenuItem(GlobalConstants.menuItemShowElementById,
                GlobalConstants.menuItemShowElementById);
            ContextMenuItems.Add(menuItemShowElementById);

            var menuItemIsolateSelectedElementsInActiveView = CreateMenuItem(GlobalConstants.menuItemIsolateSelectedElementsInActiveView,
                GlobalConstants.menuItemIsolateSelectedElementsInActiveView);
            ContextMenuItems.Add(menuItemIsolateSelectedElementsInActiveView);

            var menuItemUnhideHiddenElements = CreateMenuItem(GlobalConstants.menuItemUnhideHiddenElements,
                GlobalConstants.menuItemUnhideHiddenElements);
            ContextMenuItems.Add(menuItemUnhideHiddenElements);
        }

        /// <summary>
        /// Creates new menu item
        /// </summary>
        /// <param name="name"></param>
        /// <param name="mlCode"></param>
        /// <returns></returns>
        private MenuItem CreateMenuItem(string name, string mlCode)
        {
            // Name becomes the registry key for top-level side items. Header is what
            // Ac.Mui.Localization.GetString returns for mlCode, so key and label are chosen
            // independently.
            var menuItem = new MenuItem
            {
                Name = name,
                Header = Ac.Mui.Localization
                    .GetString(mlCode)
            };

            return menuItem;
        }

        /// <summary>
        /// Data grid selected cells changes
        /// handle the events and deside which commands can be enables or disables
        /// </summary>
        /// <param name="selectedCellsArgs"></param>
        private void DataGridSelectionChanged(DataGridSelectionChangedArgs selectedCellsArgs)
        {
            // Any exception is swallowed. A null argument, for instance, throws on reading
            // Elements after the disabling loop has run, so the menu ends with every registered
            // item disabled.
            try
            {
                //Set all commands disable
                foreach (var menuItem in _menuItems)
                {
                    menuItem.Value.IsEnabled = false;
                }

                //Check if selected elements NOT null or empty
                if (!CollectionUtils.IsNullOrEmptyIList(selectedCellsArgs.Elements))
                {
                    // With a non-empty selection these seven names are enabled. EnableCommand
                    // skips any name not registered, so a name matching no top-level side item has
                    // no effect. Example: two selected elements enable the seven while paste stays
                    // off.
                    EnableCommand(GlobalConstants.menuItemRemoveFilter, true);
                    EnableCommand(GlobalConstants.menuItemCreateSchedule, true);
                    EnableCommand(GlobalConstants.menuItemShowGeneralParameterCreationForm, true);
                    EnableCommand(GlobalConstants.menuItemSort, true);
                    EnableCommand(GlobalConstants.menuItemDistinctValues, true);
                    EnableCommand(GlobalConstants.menuItemCopyToClipboard, true);
                    EnableCommand(GlobalConstants.menuItemFilterBySelectedData, true);

                    //If only one row is selected, then allow paste commands
                    if (selectedCellsArgs.Elements.Count == 1)
                    {
                        // Count is checked on the same list. A one-element selection passes eight
                        // names to EnableCommand in total, and any larger selection leaves paste
                        // disabled.
                        EnableCommand(GlobalConstants.menuItemPaste, true);
                    }

                }

            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Set menu commands visible by categories of the tree
        /// </summary>
        /// <param name="cats"></param>
        public void ManageMenuItemsVisibilityByCategories(List<BuiltInCategory> cats)
        {
            // A null or empty category list leaves all visibility as it was, including items and
            // separators hidden by a previous call; exceptions are swallowed.
            try
            {
                //Check if categories NOT null or empty
                if (!CollectionUtils.IsNullOrEmptyIList(cats))
                {
                    //Clear all selections
                    foreach (var menuItem in _sideMenuItems)
                    {
                        // Every control in the side list, separators included, is reset to Visible
                        // so each call starts clean. ManageSeparatorsVisibility only collapses and
                        // relies on this reset to bring separators back.
                        menuItem.Visibility = System.Windows.Visibility.Visible;
                    }

                    // Example with cats = [OST_Doors]: ReplaceDoor, CalculateAreas,
                    // SetSwingDirection, CalculateOrientation and CalculateOrientationConf stay
                    // visible. SetZone, ShowRoomData, ReplaceCurtainWallWithWindow, ReplaceWindow
                    // and SetFramingLocationMark are collapsed, and items with no rule here stay
                    // visible for any category list.
                    SetVisibleCommand(GlobalConstants.menuItemSetZone,
                        cats.Contains(BuiltInCategory.OST_MEPSpaces));
                    SetVisibleCommand(GlobalConstants.menuItemShowRoomData,
                        cats.Contains(BuiltInCategory.OST_Rooms));
                    SetVisibleCommand(GlobalConstants.menuItemReplaceCurtainWallWithWindow,
                        cats.Contains(BuiltInCategory.OST_Walls));
                    SetVisibleCommand(GlobalConstants.menuItemReplaceDoor,
                        cats.Contains(BuiltInCategory.OST_Doors));
                    SetVisibleCommand(GlobalConstants.menuItemReplaceWindow,
                        cats.Contains(BuiltInCategory.OST_Windows));
                    // Walls satisfy two rules, keeping both this framing submenu and
                    // ReplaceCurtainWallWithWindow visible.
                    SetVisibleCommand(GlobalConstants.menuItemSetFramingLocationMark,
                        cats.Contains(BuiltInCategory.OST_StructuralFraming) || cats.Contains(BuiltInCategory.OST_Walls));
                    SetVisibleCommand(GlobalConstants.menuItemCalculateAreas,
                        cats.Contains(BuiltInCategory.OST_Doors) || cats.Contains(BuiltInCategory.OST_GenericModel) ||
                        cats.Contains(BuiltInCategory.OST_Windows));
                    SetVisibleCommand(GlobalConstants.menuItemSetSwingDirection,
                        cats.Contains(BuiltInCategory.OST_Windows) || cats.Contains(BuiltInCategory.OST_Doors));
                    SetVisibleCommand(GlobalConstants.menuItemCalculateOrientation,
                        cats.Contains(BuiltInCategory.OST_Doors) || cats.Contains(BuiltInCategory.OST_GenericModel) ||
                        cats.Contains(BuiltInCategory.OST_Windows));
                    SetVisibleCommand(GlobalConstants.menuItemCalculateOrientationConf,
                        cats.Contains(BuiltInCategory.OST_Doors) || cats.Contains(BuiltInCategory.OST_GenericModel) ||
                        cats.Contains(BuiltInCategory.OST_Windows));

                    // Runs after all item rules because separator decisions depend on which items
                    // ended up collapsed.
                    ManageSeparatorsVisibility();

                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Dedicate separators visibility, based on other menu items
        /// for example: if exist ONLY one separator when close him and if exists more than one, open them
        /// </summary>
        private void ManageSeparatorsVisibility()
        {
            try
            {
                // Walks forward by index. The list is never resized here; only Visibility values
                // change.
                for (int i = 0; i < _sideMenuItems.Count; i++)
                {
                    // Only separators that are still visible are examined; collapsed separators
                    // and ordinary items are passed over.
                    if (_sideMenuItems[i] is Separator && _sideMenuItems[i].Visibility == System.Windows.Visibility.Visible)
                    {
                        //If this is the last separator then check the last menu item, if it is separator set Visibility = false
                        if (i == _sideMenuItems.Count - 1)
                        {
                            // A separator at the very end of the list has nothing after it to
                            // divide, so it is collapsed.
                            _sideMenuItems[i].Visibility = System.Windows.Visibility.Collapsed;
                        }
                        else if(GetNextVisibleItem(i + 1) is Separator)
                        {
                            // When the next visible item is another separator, the earlier one is
                            // collapsed and only the later one of the pair stays. Example: [A,
                            // Sep1, B collapsed, Sep2, C] collapses Sep1 and shows A, Sep2, C. If
                            // all following items are collapsed, GetNextVisibleItem returns null,
                            // which is not a Separator, so this branch does not fire.
                            _sideMenuItems[i].Visibility = System.Windows.Visibility.Collapsed;
                            // Stepping back makes the next iteration revisit index i. That
                            // separator is now collapsed, so the check passes over it and the scan
                            // continues at i + 1.
                            i--;
                        }
                    }
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Gets next visible menu item
        /// </summary>
        /// <param name="startIndex"></param>
        /// <returns></returns>
        private Control GetNextVisibleItem(int startIndex)
        {
            try
            {
                // Scans from startIndex to the end and returns the first control whose Visibility
                // is Visible, separators included. Hidden and Collapsed both count as not visible.
                for (int i = startIndex; i < _sideMenuItems.Count; i++)
                {
                    if (_sideMenuItems[i].Visibility == System.Windows.Visibility.Visible)
                        return _sideMenuItems[i];
                }

            }
            catch
            {
                // ignored
            }

            // Null means no visible item follows startIndex, or startIndex is at or past the end.
            return null;
        }

        /// <summary>
        /// Set Menu item visibility
        /// </summary>
        /// <param name="menuItemName"></param>
        /// <param name="visible"></param>
        private void SetVisibleCommand(string menuItemName, bool visible)
        {
            try
            {
                // Names not in the registry, such as submenu child names, are silently ignored.
                // The flag maps to Visible or Collapsed, so a hidden item takes no layout space.
                if (_menuItems.ContainsKey(menuItemName))
                    _menuItems[menuItemName].Visibility = visible ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Set Menu item enable/disable
        /// </summary>
        /// <param name="menuItemName"></param>
        /// <param name="enable"></param>
        private void EnableCommand(string menuItemName, bool enable)
        {
            try
            {
                // Only IsEnabled changes; a disabled item can still be visible, since visibility
                // is set separately through SetVisibleCommand.
                if (_menuItems.ContainsKey(menuItemName))
                    _menuItems[menuItemName].IsEnabled = enable;
            }
            catch
            {
                // ignored
            }
        }
        #endregion
    }
}
