/*
 * Supplies the data grid's context-menu commands. Provide lazily yields six commands in a fixed
 * order, all created with the same ModifyGroup. No command is built until the sequence is
 * enumerated, and each enumeration creates fresh instances. The priority builder calls ToList
 * once, so one set is used. Provide is virtual and both constructors are protected, so a derived
 * provider can replace or extend the list.
 */
using LanmeNo.BimTreeCore.ViewModels.MenuManager.DataGridCommands;
using LanmeNo.CommonControls.UI.Commands;
using LanmeNo.Common.Excecutors.Interfaces;
using LanmeNo.ElementExtentions;
using Prism.Events;
using System;
using System.Collections.Generic;

namespace LanmeNo.BimTreeCore.ViewModels.MenuManager
{
    public class GeneralUiCommandsProvider : IUiCommandsProvider
    {
        #region Private Fields

        private IEventAggregator _eventAggregator;
        private readonly DocumentContainer _docH;
        private IExecutor<Action> _taskExecutor;

        #endregion

        #region Constructor

        /// <summary>
        /// This constructor leaves the aggregator, document container and executor null for every
        /// command created through it.
        /// </summary>
        protected GeneralUiCommandsProvider() { }

        protected GeneralUiCommandsProvider(IEventAggregator eventAggregator, DocumentContainer docH, IExecutor<Action> taskExecutor)
        {
            _eventAggregator = eventAggregator;
            _docH = docH;
            _taskExecutor = taskExecutor;
        }

        #endregion

        public static GeneralUiCommandsProvider Create(IEventAggregator eventAggregator, DocumentContainer docH, IExecutor<Action> taskExecutor)
        {
            return new GeneralUiCommandsProvider(eventAggregator, docH, taskExecutor);
        }

        #region Methods

        /// <summary>
        /// Provide the collection of data grid commands
        /// </summary>
        /// <returns></returns>
        public virtual IEnumerable<IUiCommand> Provide()
        {
            // Every command shares this group, so the builder places them next to each other,
            // sorted by Id.Priority, with no separators between them when they share a
            // placeholder.
            var modifyGroup = MenuItemIdentification.ModifyGroup;

            // The column-selection and sorting commands receive only the aggregator. The rest also
            // receive the document container and the executor.
            yield return SelectColumnCommand.Create(modifyGroup, _eventAggregator);
            yield return SortDataGridCommand.Create(modifyGroup,  _eventAggregator);
            yield return ChangeValueCommand.Create(modifyGroup, _docH, _taskExecutor, _eventAggregator);
            yield return ShowElementByIdCommand.Create(modifyGroup, _docH, _taskExecutor, _eventAggregator);
            yield return IsolateElementsCommand.Create(modifyGroup,_docH, _taskExecutor, _eventAggregator);
            yield return RevealHiddenElementsCommand.Create(modifyGroup, _docH, _taskExecutor, _eventAggregator);
        }

        #endregion
    }
}
