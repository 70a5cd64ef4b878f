/*
 * Holds the menu state that the priority builder fills in: top-menu commands keyed by id, other
 * menu items per placeholder, and the full command list. Construction through Create subscribes it
 * to the tree-selection and data-grid-selection events on the event aggregator. The two menu
 * dictionaries are replaced through SetProperty when the builder assigns them. Changes made to
 * their contents in place do not pass through SetProperty.
 */
#region Header

using LanmeNo.Wpf.Extensions.Base;
using LanmeNo.ElementExtentions;
using Prism.Events;
using System;
using System.Collections.Generic;
using LanmeNo.BimCore.Models.BimElement;
using LanmeNo.Common.Excecutors.Interfaces;
using LanmeNo.CommonControls.UI.Commands;
using LanmeNo.BimTreeCore.UI.Events;

#endregion

namespace LanmeNo.BimTreeCore.ViewModels.MenuManager
{
    public class CommandsViewModel : ViewModelBaseWithUIValidation
    {
        #region Constructors

        private IEventAggregator _eventAggregator;

        private readonly DocumentContainer _docH;
        private IExecutor<Action> _taskExecutor;

        /// <summary>
        /// This parameterless constructor does not subscribe to any events and leaves all fields
        /// unset.
        /// </summary>
        private CommandsViewModel()
        {
        }

        private CommandsViewModel(IEventAggregator eventAggregator, DocumentContainer docH, IExecutor<Action> taskExecutor)
        {
            _eventAggregator = eventAggregator;
            _docH = docH;
            _taskExecutor = taskExecutor;
            SubscribeEvents();
        }

        private void SubscribeEvents()
        {
            // The first subscription dereferences the aggregator directly, so creating this object
            // with a null aggregator throws here.
            _eventAggregator.GetEvent<TreeNodeSelectedElementsChangedEvent<List<IBimElement>>>().Subscribe(TreeNodeChanged);
            _eventAggregator?.GetEvent<DataGridSelectionChangedEvent<UI.Model.DataGridSelectionChangedArgs>>().Subscribe(DataGridSelectionChanged);
        }

        #endregion

        #region Methods

        public static CommandsViewModel Create(IEventAggregator eventAggregator, DocumentContainer docH, IExecutor<Action> taskExecutor)
        {
            return new CommandsViewModel(eventAggregator, docH, taskExecutor);
        }

        #endregion

        #region Event Handlers

        private void TreeNodeChanged(List<IBimElement> availableElements)
        {
        }

        private void DataGridSelectionChanged(UI.Model.DataGridSelectionChangedArgs selectedCellsArgs)
        {
        }

        #endregion

        #region Properties Region

        #region Top Menu Items

        /// <summary>
        /// Starting with an empty dictionary means bindings see no items, rather than null, before
        /// the builder assigns a value.
        /// </summary>
        private Dictionary<string, IUiMenuItem> _topMostCommands = new Dictionary<string, IUiMenuItem>();




        public Dictionary<string, IUiMenuItem> TopMostCommands
        {
            get => _topMostCommands;
            set => SetProperty(ref _topMostCommands, value);
        }

        #endregion


        #region Menu Items

        private Dictionary<string, List<object>> _menuItems = new Dictionary<string, List<object>>();

        /// <summary>
        /// Keys are placeholder names. Each list mixes IUiCommand items with Separator objects, in
        /// the order the builder produced.
        /// </summary>
        public Dictionary<string, List<object>> MenuItems
        {
            get => _menuItems;
            set => SetProperty(ref _menuItems, value);
        }

        #endregion

        /// <summary>
        /// This is a plain auto-property with no SetProperty call. The builder stores every command
        /// here, including the top-menu ones.
        /// </summary>
        public List<IUiCommand> AllCommands { get; set; }

        #endregion
    }
}
