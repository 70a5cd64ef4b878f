/*
 * Handles sorting and cell selection for the data grid of element parameter values. A
 * column-header click reorders whole groups of elements, keeps each group's OrderIndex order, and
 * toggles a per-column direction. A cell selection publishes the distinct elements and parameters
 * under the cells through the event aggregator and selects the matching host-model elements in the
 * Revit UI document.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.ComponentModel;
using LanmeNo.BimTreeCore.ViewModels.ModelPropertiesViewModels;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils.ExtensionMethods;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Comparers;
using LanmeNo.Wpf.Extensions.ObservableCollections;
using Autodesk.Revit.DB;
using Prism.Events;
using DataGrid = System.Windows.Controls.DataGrid;

namespace LanmeNo.BimTreeCore.UI.Model
{
    public partial class ModelPropertiesView : UserControl
    {
        /// <summary>
        /// Maps a parameter Uid to the direction last applied to that column; the next click on
        /// that column applies the opposite one.
        /// </summary>
        public Dictionary<string, ListSortDirection> SortDirectionCache { get; set; } = new Dictionary<string, ListSortDirection>();
        /// <summary>
        /// Taken, together with _eventAggregator, from the grid's view model on the first selection
        /// change and reused afterwards.
        /// </summary>
        private DocumentContainer _docH;
        private IEventAggregator _eventAggregator;

        public ModelPropertiesView()
        {
            InitializeComponent();
        }

        private void PropertiesDataGrid_OnSorting(object sender, DataGridSortingEventArgs e)
        {
            // Marking the event handled stops the grid's built-in sort, so the order comes only
            // from the new Elements collection built below.
            e.Handled = true;
            try
            {
                if (sender is DataGrid dataGrid)
                {
                    if (dataGrid.DataContext is ModelPropertiesViewModel vmModel)
                    {
                        if (vmModel.Elements != null)
                        {
                            if (e.Column.Header is ParamInfoViewModel columnParam)
                            {
                                // Groups follow the order in which their GroupId first appears,
                                // and each group is ordered by OrderIndex, so a group's first item
                                // has its lowest OrderIndex.
                                var orderedGroups = vmModel.Elements.ToList().GroupBy(x => x.GroupId).Select(group => group.OrderBy(x => x.OrderIndex));

                                //If column not exist in dictionary put inside with default sorting descending
                                if (!SortDirectionCache.ContainsKey(columnParam.Pi.Uid))
                                {
                                    // Seeding Descending makes the first click sort ascending:
                                    // that click reads Descending, sorts ascending and stores
                                    // Ascending, and the second click then sorts descending.
                                    SortDirectionCache.Add(columnParam.Pi.Uid, ListSortDirection.Descending);
                                }

                                var colSortDir = SortDirectionCache[columnParam.Pi.Uid];

                                IEnumerable<IOrderedEnumerable<BimElementDisplayModel>> sortedGroups = null;

                                if (colSortDir == ListSortDirection.Descending)
                                {
                                    // Each group is keyed only by the value of its first element,
                                    // so groups move as blocks and their members are never
                                    // separated.
                                    sortedGroups = orderedGroups.OrderBy(x => GetSortValue(x.FirstOrDefault(), columnParam.Pi), new AlphanumComparatorIvariantCultureInfo<string>());
                                    SortDirectionCache[columnParam.Pi.Uid] = ListSortDirection.Ascending;
                                    e.Column.SortDirection = ListSortDirection.Ascending;
                                }
                                else
                                {
                                    sortedGroups = orderedGroups.OrderByDescending(x => GetSortValue(x.FirstOrDefault(), columnParam.Pi), new AlphanumComparatorIvariantCultureInfo<string>());
                                    SortDirectionCache[columnParam.Pi.Uid] = ListSortDirection.Descending;
                                    e.Column.SortDirection = ListSortDirection.Descending;
                                }

                                // The flattened groups become a new Elements collection, which is
                                // what the grid's ItemsSource is bound to.
                                vmModel.Elements = new ObservableCollectionWithItemChangeEvent<BimElementDisplayModel>(sortedGroups.SelectMany(x => x.ToList()).ToList());

                                //remove sort direction from other columns
                                foreach (var column in dataGrid.Columns)
                                {
                                    // Columns whose header is not a ParamInfoViewModel give a null
                                    // Uid here, so they also lose their sort arrow.
                                    if ((column.Header as ParamInfoViewModel)?.Pi?.Uid != columnParam.Pi.Uid)
                                    {
                                        column.SortDirection = null;
                                    }
                                }
                            }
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
        /// Returns the value as display text through the parameter's API value converter. It
        /// returns an empty string when an input is null, the parameter does not apply, the value
        /// is null, there is no converter or conversion throws, so all such elements sort together.
        /// </summary>
        private string GetSortValue(BimElementDisplayModel element, LanmeNo.BimCore.Models.Parameters.IParamInfo columnParam)
        {
            string sortValue = "";
            try
            {
                if (element != null && columnParam != null)
                {
                    if (columnParam.IsValidForElement(element.Value))
                    {
                        var val = element.Value[columnParam];
                        if (val != null)
                        {
                            sortValue = columnParam.ValueConverterFromApi?.Convert(val, true).ToString() ?? "";
                        }
                    }
                }
            }
            catch
            {
                // ignored
            }
            return sortValue;
        }

        private void PropertiesDataGrid_OnSelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            try
            {
                if (sender is DataGrid dataGrid)
                {
                    if (_docH == null)
                    {
                        var propertyViewModel = dataGrid.DataContext as ModelPropertiesViewModel;
                        _docH = propertyViewModel.DocH;
                        _eventAggregator = propertyViewModel.EventAggregator;
                    }

                    // Cells are grouped by element Id, so an element with several selected cells
                    // appears once, in the order its first cell is met.
                    var selectedElements = (from cell in dataGrid.SelectedCells
                        group cell by (cell.Item as BimElementDisplayModel)!.Id)
                        .Select(grp => (grp.First().Item as BimElementDisplayModel)).ToList();

                    if (!selectedElements.IsNullOrEmptyIList())
                    {
                        var selectedParameters = (from cell in dataGrid.SelectedCells
                            group cell by (cell.Column.Header as ParamInfoViewModel)!.Pi.Uid)
                            .Select(grp => (grp.First().Column.Header as ParamInfoViewModel)!.Pi).ToList();

                        _eventAggregator.GetEvent<Events.DataGridSelectionChangedEvent<DataGridSelectionChangedArgs>>()
                            .Publish(new DataGridSelectionChangedArgs
                            {
                                Elements = selectedElements,
                                Parameters = selectedParameters,
                            });

                        // Only elements that have a model element E and are not from a linked
                        // model go to the Revit selection; linked ones are still included in the
                        // published event.
                        _docH.UiDoc.SetSelection(selectedElements.FindAll(x=>x.Value.E!=null  && !x.Value.IsLinkedElement).Select(x=>x.Value.E.Id).ToList(), true);
                    }
                    else
                    {
                        // With no selected cells, subscribers receive args whose Elements and
                        // Parameters are empty lists.
                        _eventAggregator.GetEvent<Events.DataGridSelectionChangedEvent<DataGridSelectionChangedArgs>>()
                            .Publish(new DataGridSelectionChangedArgs());
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
