/*
 * Lets the user check parameter groups and then choose and order parameters from the groups that
 * are checked. ViewLoaded builds the groups from the initial arguments and checks the requested
 * ones, or the first group if none ends up checked. It then collects every parameter with the ids
 * of the groups it belongs to and hands the parameters of the checked groups to a
 * SelectItemWithOrderingViewModel, with the given grouping parameters moved to the front. When
 * moveSelectedToTop is true, any change to a group item rebuilds that parameter list and keeps
 * parameters the user already selected. ViewLoaded must run before group changes are handled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using LanmeNo.BimCore.Models.Parameters;
using LanmeNo.BimTreeCore.Services.ParameterInfoGrouping;
using LanmeNo.Common.Model;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Comparers;
using LanmeNo.Wpf.Extensions.Base;
using LanmeNo.Wpf.Extensions.ObservableCollections;
// ReSharper disable UnusedMember.Global

namespace LanmeNo.BimTreeCore.ViewModels.Tree
{
    /// <summary>
    /// Class <see cref="TreeOrganizerWithGroupingViewModel"/>
    /// Allows to select from the list of <see cref="IParamInfo"/> with grouping ability to group and select <see cref="IParamInfo"/>
    /// Allows to reorder <see cref="IParamInfo"/> by grouping and alphabet.
    /// </summary>
    public class TreeOrganizerWithGroupingViewModel : ViewModelBase
    { 
        #region [  FIELDS  ]
        /// <summary>
        /// Holds the parameters, common parameters, selected groups, selected parameters and
        /// grouping parameters, and is read only in ViewLoaded.
        /// </summary>
        private TreeOrganizerWithGroupingViewModelArgs _initialArgs;
        /// <summary>  
        /// Field backing property <see cref="SelectItemWithOrderingVm"/>.
        /// </summary>  
        private SelectItemWithOrderingViewModel<IParamInfo> _selectItemWithOrderingVm;
        /// <summary>  
        /// Field backing property <see cref="AvailableItems"/>.
        /// </summary>  
        private ObservableCollectionWithItemChangeEvent<DisplayModel> _availableItems;
        /// <summary>
        /// When true, the AvailableItems setter subscribes to item changes so that toggling a group
        /// rebuilds the parameter list. When false, group changes made after loading leave that
        /// list unchanged.
        /// </summary>
        public bool _moveSelectedToTop;
        public Func<List<DisplayModel<IParamInfo>>, List<DisplayModel<IParamInfo>>> _orderUncheckedItemsFunc;
        /// <summary>
        /// Here all groups including Source
        /// </summary>
        private List<DisplayModel> _paramGroups;
        /// <summary>
        /// Here all groups without Source but with ungroup models
        /// </summary>
        private List<DisplayModel<IParamInfo>> _availableParametersWithGroups;

        private ParameterInfoGrouper _parameterInfoGrouper { get; set; } = new ParameterInfoGrouper();
        #endregion

        #region [  PROPERTIES  ]
        public SelectItemWithOrderingViewModel<IParamInfo> SelectItemWithOrderingVm
        {
            get { return _selectItemWithOrderingVm; }
            set { SetProperty(ref _selectItemWithOrderingVm, value); }
        }
        /// <summary>
        /// Gets the ok command.
        /// </summary>
        public ICommand OkCommand { get; private set; }
        public ObservableCollectionWithItemChangeEvent<DisplayModel> AvailableItems
        {
            get { return _availableItems; }
            set
            {
                SetProperty(ref _availableItems, value);
                // Each assignment subscribes to the newly assigned collection, so the handler runs
                // for groups in whichever collection is current.
                if (_moveSelectedToTop && _availableItems != null)
                {
                    _availableItems.ItemPropertyChanged += AvailableItemsOnItemPropertyChanged;
                }
            }
        }
        #endregion

        #region [  CONSTRUCTOR  ]
        public TreeOrganizerWithGroupingViewModel(TreeOrganizerWithGroupingViewModelArgs initialArgs, 
                                                  bool moveSelectedToTop = true, 
                                                  Func<List<DisplayModel<IParamInfo>>, List<DisplayModel<IParamInfo>>> orderUncheckedItemsFunc = null)
        {
            InitializeCommands();

            _initialArgs = initialArgs;
            _moveSelectedToTop = moveSelectedToTop;
            _orderUncheckedItemsFunc = orderUncheckedItemsFunc;
        }
        #endregion

        private void InitializeCommands()
        {
            OkCommand = new RelayCommand(ExecuteOkCommand);
        }
        public override void ViewLoaded()
        {
            // Groups come from the full parameter list and include the Source group.
            _paramGroups = _parameterInfoGrouper.CollectParameterGroupsVms(_initialArgs.Parameters);
            if (_initialArgs.SelectedGroups.IsNullOrEmptyIList() == false)
            {
                foreach (var group in _paramGroups)
                {
                    // A group is checked when its Id appears in SelectedGroups; groups not listed
                    // keep the selection state the grouper gave them.
                    var shouldBeChecked = _initialArgs.SelectedGroups.Any(id => id == group.Id);
                    if (shouldBeChecked)
                    {
                        group.IsSelected = true;
                    }
                }
            }

            //Minimum check first source group.
            if (_paramGroups.Any(group => group.IsSelected) == false)
            {
                // Makes sure at least one group is checked, the first in grouper order, so that
                // some group contributes parameters.
                _paramGroups.FirstOrDefault().IsSelected = true;
            }

            AvailableItems = new ObservableCollectionWithItemChangeEvent<DisplayModel>(_paramGroups);

            _availableParametersWithGroups = _parameterInfoGrouper.CollectParamInfoWithGroupingViewModels(_initialArgs.Parameters,
                                                                                                          _initialArgs.CommonParameters,
                                                                                                          _initialArgs.SelectedParameters);
            // A parameter is kept when any of its IncludedInGroupIds matches the Id of a checked
            // group. For example, a parameter in groups {A, B} is kept when only B is checked.
            var selectedParameters = _availableParametersWithGroups.FindAll(p => AvailableItems.ToList()
                                                                                               .FindAll(g => g.IsSelected == true)
                                                                                               .Any(g => p.IncludedInGroupIds.Any(pg => g.Id == pg)));

            // Moves each grouping parameter to the front in the given order and marks it selected.
            // One outside the checked groups is pulled in from all parameters, and one not found
            // at all is skipped without advancing insertIndex. For example, [P2, P1] applied to
            // [P1, P3, P2] gives [P2, P1, P3].
            if (_initialArgs.SelectedGroupingParameters.IsNullOrEmptyIList() == false)
            {
                var insertIndex = 0;
                for (var indx = 0; indx < _initialArgs.SelectedGroupingParameters.Count; indx++)
                {
                    var gp = _initialArgs.SelectedGroupingParameters[indx];
                    if (selectedParameters.Any(x => x.Value.Equals(gp)) == false)
                    {
                        var f = _availableParametersWithGroups.Find(x => x.Value.Equals(gp));
                        if (f != null)
                        {
                            selectedParameters.Add(f);
                        }
                    }
                    var s = selectedParameters.Find(x => x.Value.Equals(gp));
                    if (s == null)
                    {
                        continue;
                    }
                    s.IsSelected = true;
                    selectedParameters.Remove(s);
                    selectedParameters.Insert(insertIndex++, s);
                }
            }

            // OrderParameters is passed in as the ordering that the selection view model applies
            // to the parameters.
            SelectItemWithOrderingVm = new SelectItemWithOrderingViewModel<IParamInfo>(selectedParameters, true, OrderParameters);
        }

        #region [  COMMAND IMPLEMENTATION  ]
        private void ExecuteOkCommand(object obj)
        {
            CloseView(true);
        }
        private void ExecuteCancelCommand(object obj)
        {
            CloseView(false);
        }
        /// <summary>
        /// Runs on any property change of a group item, not only on a change of its selection. It
        /// rebuilds the parameter list from scratch out of the currently checked groups.
        /// </summary>
        private void AvailableItemsOnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Get selected parameters
            var selectedGroups = _selectItemWithOrderingVm.AvailableItems.ToList().FindAll(x => x.IsSelected == true);

            // Get parameters belonging to the selected groups
            var newParameters = _availableParametersWithGroups.FindAll(p => AvailableItems.ToList()
                                                                                           .FindAll(g => g.IsSelected == true)
                                                                                           .Any(g => p.IncludedInGroupIds.Any(pg => g.Id == pg)));

            // Keep previously selected parameters and mark them selected
            if (!selectedGroups.IsNullOrEmptyIList())
            {
                // A parameter the user already selected is added back from the full list even when
                // none of its groups is still checked, and it stays marked selected.
                foreach (var gp in selectedGroups)
                {
                    if (newParameters.Any(x => x.Value.Equals(gp.Value)) == false)
                    {
                        var f = _availableParametersWithGroups.Find(x => x.Value.Equals(gp.Value));
                        if (f != null)
                        {
                            newParameters.Add(f);
                        }
                    }
                    var s = newParameters.Find(x => x.Value.Equals(gp.Value));
                    if (s != null)
                    {
                        s.IsSelected = true;
                    }
                }
            }


            SelectItemWithOrderingVm.AvailableItems = null;
            SelectItemWithOrderingVm.AvailableItems = new ObservableCollectionWithItemChangeEvent<DisplayModel<IParamInfo>>(newParameters);
            // newParameters keeps the parameters of checked groups first and appends carried-over
            // ones at the end, so the list is reordered after it is assigned.
            SelectItemWithOrderingVm.OrderTreeBySelected();
        }
        #endregion

        /// <summary>
        /// Sorts by the numeric value of Source, then by Name with the
        /// AlphanumComparatorIvariantCultureInfo comparer. Null or empty input, and any exception
        /// thrown while sorting, give a new empty list instead of the input.
        /// </summary>
        private List<DisplayModel<IParamInfo>> OrderParameters(List<DisplayModel<IParamInfo>> parameters)
        {
            try
            {
                if (parameters.IsNullOrEmptyIList() == false)
                {
                    return parameters.OrderBy(x => (int)x.Value.Source)
                                     .ThenBy(x => x.Value.Name, new AlphanumComparatorIvariantCultureInfo<string>())
                                     .ToList();
                }
            }
            catch
            {

            }
            return new List<DisplayModel<IParamInfo>>();
        }
    }
}
