/*
 * Keeps a data grid of BIM elements and its parameter columns in step with events from the Prism
 * event aggregator. A tree selection event replaces Elements with display models wrapping each
 * element. A parameters event replaces SelectedParameters. Setting either parameter list tags its
 * entries and rebuilds every column of ParentView's grid through the column factory, with grouping
 * columns first and then selected ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using Prism.Events;
using LanmeNo.Common.Excecutors.Interfaces;
using LanmeNo.ElementExtentions;
using LanmeNo.Repository;
using LanmeNo.Wpf.Extensions.ObservableCollections;
using LanmeNo.Wpf.Extensions.Base;
using LanmeNo.BimCore.Models.BimElement;
using LanmeNo.BimCore.Models.Parameters;
using LanmeNo.BimCore.Enumerations;
using LanmeNo.BimTreeCore.Factories.ModelPropertiesColumns;
using LanmeNo.BimTreeCore.UI.Model;
using LanmeNo.BimTreeCore.UI.Events;

namespace LanmeNo.BimTreeCore.ViewModels.ModelPropertiesViewModels
{
    public class ModelPropertiesViewModel : ViewModelBase
    {
        private DocumentContainer _docH;
        private IExecutor<Action> _taskExecutor;
        private IEventAggregator _eventAggregator;
        private ColumnFactoryRulesEngine _columnFactory;

        private ObservableCollectionWithItemChangeEvent<BimElementDisplayModel> _elements;
        private List<DataGridCell> _selectedCells;

        private List<IParamInfo> _groupingParameters;
        private List<IParamInfo> _selectedParameters;

        /// <summary>
        /// When ParentView is null, column rebuilds do nothing, because every grid access goes
        /// through null-conditional operators.
        /// </summary>
        public ModelPropertiesView ParentView { get; set; }

        /// <summary>
        /// When false, the parameter setters still store and tag their lists but leave the grid's
        /// columns untouched.
        /// </summary>
        public bool ManageColumnsEnabled { get; set; } = true;


        public DocumentContainer DocH
        {
            get { return _docH; }
            set { _docH = value; }
        }

        public IEventAggregator EventAggregator
        {
            get { return _eventAggregator; }
            set { _eventAggregator = value; }
        }

        public ObservableCollectionWithItemChangeEvent<BimElementDisplayModel> Elements
        {
            get { return _elements; }
            set { SetProperty(ref _elements, value); }
        }

        public List<DataGridCell> SelectedCells
        {
            get { return _selectedCells; }
            set { SetProperty(ref _selectedCells, value); }
        }

        public List<IParamInfo> GroupingParameters
        {
            get { return _groupingParameters; }
            set
            {
                SetProperty(ref _groupingParameters, value);
                // Entries are marked as grouping parameters, and then all columns are rebuilt from
                // both lists.
                _groupingParameters?.ForEach(x => x.DisplayGroup = DisplayGroupType.Grouping);
                ManageColumns();
            }
        }

        public List<IParamInfo> SelectedParameters
        {
            get { return _selectedParameters; }
            set
            {
                SetProperty(ref _selectedParameters, value);
                _selectedParameters?.ForEach(x => x.DisplayGroup = DisplayGroupType.Column);
                ManageColumns();
            }
        }

        public ModelPropertiesViewModel(DocumentContainer docH,
                                        IExecutor<Action> taskExecutor,
                                        IEventAggregator eventAggregator,
                                        ColumnFactoryRulesEngine columnFactory)
        {
            _docH = docH;
            _taskExecutor = taskExecutor;
            _eventAggregator = eventAggregator;
            _columnFactory = columnFactory;

            SubscribeEvents();
        }

        private void SubscribeEvents()
        {
            _eventAggregator.GetEvent<TreeNodeSelectedElementsChangedEvent<IEnumerable<IBimElement>>>()
                .Subscribe(VisibleElementsChanged);

            _eventAggregator.GetEvent<SelectedParametersChanged<List<IParamInfo>>>()
                .Subscribe(GenerateColumns);
        }

        private void GenerateColumns(List<IParamInfo> parameters)
        {
            // Goes through the property setter so that the new list is tagged as columns and the
            // grid is rebuilt.
            SelectedParameters = parameters;
        }

        private void VisibleElementsChanged(IEnumerable<IBimElement> elements)
        {
            // Elements is nulled first, so if an exception follows it stays null or holds only the
            // elements added so far.
            Elements = null;
            try
            {
                Elements = new ObservableCollectionWithItemChangeEvent<BimElementDisplayModel>();
                // Lets a ValueChanged on any element re-raise a change notification for Elements.
                Elements.ItemPropertyChanged += ElementsItemPropertyChanged;
                // Null or empty input leaves an empty collection, not null.
                if (elements != null && elements.Any())
                {
                    foreach (var item in elements)
                    {
                        // Each display model carries the element's UID as a string and the Name of
                        // its E member.
                        Elements.Add(new BimElementDisplayModel(item.UID.ToString(), item.E.Name, item));
                    }
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }
        }

        private void ManageColumns()
        {
            if (ManageColumnsEnabled)
            { 
                try
                {
                    // Columns are cleared and rebuilt from scratch on each call.
                    ParentView?.PropertiesDataGrid?.Columns?.Clear();

                    // A parameter in both lists keeps only its grouping column. With grouping [A]
                    // and selected [A, B], selected becomes [B] and the grid gets A then B. Items
                    // are removed from the very list instance the setter received.
                    _selectedParameters?.RemoveAll(x => _groupingParameters?.Any(gp => gp.Equals(x)) == true);

                    _groupingParameters?.ForEach(p => AddColumn(p));
                    _selectedParameters?.ForEach(p => AddColumn(p));
                }
                catch(Exception ex)
                {

                }
            }
        }

        private void AddColumn(IParamInfo p)
        {
            // A null column adds nothing. The == false test also fails when ParentView, its grid
            // or Columns is null, since the lifted comparison then yields null.
            var column = _columnFactory.Construct(new ParamInfoViewModel(p));

            // If wasn't added already
            if (column != null &&
                ParentView?.PropertiesDataGrid?.Columns?.Any(c => c.Header == column.Header) == false)
            {
                ParentView?.PropertiesDataGrid.Columns.Add(column);
            }
        }

        private void ElementsItemPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                // Only a ValueChanged change on an element triggers the notification; other item
                // changes are ignored.
                if (sender is BimElementDisplayModel && e.PropertyName == "ValueChanged")
                {
                    OnPropertyChanged("Elements");
                }
            }
            catch { }
        }
    }
}
