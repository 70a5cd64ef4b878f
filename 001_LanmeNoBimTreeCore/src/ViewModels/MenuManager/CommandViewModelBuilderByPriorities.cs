/*
 * Builds the menu view model from a set of UI commands, ordered by priority. Calls must run in
 * this order: Create, then Set with a commands provider, then optionally SetMessageService, then
 * Build. Build reads the provider once and gives every command the message service. Commands whose
 * placeholder is TopMenu go into a dictionary keyed by id. All other commands are grouped by
 * placeholder and then by group, sorted by priority, with Separator objects placed between groups.
 * The builder passes its aggregator, document container and executor on to the view model it
 * creates.
 */
#region Header

using LanmeNo.CommonControls.UI.DialogService;
using LanmeNo.Common.Excecutors.Interfaces;
using LanmeNo.CommonControls.UI.Commands;
using LanmeNo.ElementExtentions;
using LanmeNo.CollectionExtensions;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using LanmeNo.Common.Infrastructure;


#endregion

namespace LanmeNo.BimTreeCore.ViewModels.MenuManager
{
    public class CommandViewModelBuilderByPriorities : IBuilder<CommandsViewModel>,
            IRequiredFieldSetter<IUiCommandsProvider, CommandViewModelBuilderByPriorities>
    {
        #region Private Fields

        private IEventAggregator _eventAggregator;

        private readonly DocumentContainer _docH;
        private IExecutor<Action> _taskExecutor;
        private IMessageDialogService _messageDialogService;
        private IUiCommandsProvider _commandsProvider;


        /// <summary>
        /// The constructor is private, so instances come only from Create, which hands back the
        /// setter interface first.
        /// </summary>
        private CommandViewModelBuilderByPriorities(IEventAggregator eventAggregator, DocumentContainer docH, IExecutor<Action> taskExecutor)
        {
            _eventAggregator = eventAggregator;
            _docH = docH;
            _taskExecutor = taskExecutor;
        }

        #endregion

        #region Methods

        /// <summary>
        /// The return type exposes only Set, so a caller cannot reach Build until a commands
        /// provider is supplied.
        /// </summary>
        public static IRequiredFieldSetter<IUiCommandsProvider, CommandViewModelBuilderByPriorities> Create(IEventAggregator eventAggregator, DocumentContainer docH, IExecutor<Action> taskExecutor)
        {
            return new CommandViewModelBuilderByPriorities(eventAggregator, docH, taskExecutor);
        }

        public CommandViewModelBuilderByPriorities Set(IUiCommandsProvider commandsProvider)
        {
            _commandsProvider = commandsProvider;
            return this;
        }

        #endregion

        #region Build

        /// <summary>
        /// This must run before Build to take effect, because Build copies the current value into
        /// each command.
        /// </summary>
        public CommandViewModelBuilderByPriorities SetMessageService(IMessageDialogService messageDialogService)
        {
            _messageDialogService = messageDialogService;
            return this;
        }

        public CommandsViewModel Build()
        {
            // ToList runs the provider's sequence once, so the same command instances are
            // configured here and then split into the two menus.
            var commands = _commandsProvider.Provide().ToList();

            // If there are no commands, Build returns null rather than an empty view model, so
            // callers must check for null.
            if (commands.IsEmpty())
                return null;

            commands.ForEachExt(command =>
            {
                command.SetMessageService(_messageDialogService);
            });

            var vm = CommandsViewModel.Create(_eventAggregator, _docH, _taskExecutor);
            vm.AllCommands = commands;
            vm.TopMostCommands = GenerateTopMostMenuItems(commands.FindAll(c => c.PlaceHolder == MenuPlaceHolder.TopMenu));
            vm.MenuItems = GenerateMenuItems(commands.FindAll(c => c.PlaceHolder != MenuPlaceHolder.TopMenu));

            return vm;
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// If two commands share an Id.Uid, the later one overwrites the earlier in the dictionary.
        /// An empty input gives an empty dictionary, never null.
        /// </summary>
        private Dictionary<string, IUiMenuItem> GenerateTopMostMenuItems(List<IUiCommand> commands)
        {
            var topMostMenuItems = new Dictionary<string, IUiMenuItem>();

            if (commands.IsEmpty())
                return topMostMenuItems;

            foreach (var command in commands)
                topMostMenuItems[command.Id.Uid] = command;

            return topMostMenuItems;
        }

        /// <summary>
        /// Example: in one placeholder, group B has priority 0 and holds command x; group A has
        /// priority 1 and holds commands with priorities 2 and 1. The resulting list is x,
        /// Separator, A's priority-1 command, A's priority-2 command.
        /// </summary>
        private Dictionary<string, List<object>> GenerateMenuItems(List<IUiCommand> commands)
        {
            var menuItemsGroupByPlaceHolder = new Dictionary<string, List<object>>();
            var commandsGroupedByPlaceHolder = commands.GroupBy(c => c.PlaceHolder);
            foreach (var gh in commandsGroupedByPlaceHolder)
            {
                // The dictionary key is the placeholder's ToString text, so the view must look
                // items up by that same string.
                var placeHolderName = gh.Key.ToString();
                menuItemsGroupByPlaceHolder[placeHolderName] = new List<object>();

                var iterationOrder = 0;
                var groupedByIdentifiersWithInThePlaceHolder = gh.GroupBy(c => c.Group)
                                                                .OrderBy(g => g.Key.Priority)
                                                                .ToList();

                foreach (var content in groupedByIdentifiersWithInThePlaceHolder)
                {
                    // OrderBy is stable, so commands with equal Id.Priority keep the order in
                    // which the provider yielded them.
                    var command = content.OrderBy(x => x.Id.Priority);
                    menuItemsGroupByPlaceHolder[placeHolderName].AddRange(command);
                    // A separator is added only between groups, never after the last group in a
                    // placeholder.
                    if (iterationOrder + 1 < groupedByIdentifiersWithInThePlaceHolder.Count)
                    {
                        var separator = new Separator();
                        menuItemsGroupByPlaceHolder[placeHolderName].Add(separator);
                    }
                    iterationOrder++;
                }
            }

            return menuItemsGroupByPlaceHolder;
        }

        #endregion
    }
}
