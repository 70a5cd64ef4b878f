/*
 * Backs the category picker: lists the given categories (or those of the provider), checks the ones
 * whose id was passed in, and gives back the checked ones as built-in categories. OK closes the view
 * with true, Cancel with false.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using Autodesk.Revit.DB;
using LanmeNo.Common.ExtensionMethods;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.ElementExtentions;
using LanmeNo.Wpf.Extensions.Base;
using LanmeNo.Wpf.Extensions.ObservableCollections;

namespace LanmeNo.BimTreeCore.Models.Categories
{
    public class CategoriesSelectionWithGroupingViewModel : ViewModelBaseWithUIValidation
    {
        private DocumentContainer _docH;
        private IProvider<IEnumerable<CategoryVM>> _categoriesProvider;
        private List<long> _selectedCategoriesIds;
        private List<CategoryVM> _availableCategories;
        private ObservableCollectionWithItemChangeEvent<CategoryVM> _categories;

        public ICommand OkCommand { get; }
        public ICommand CancelCommand { get; }

        /// <summary>Null until ViewLoaded fills it.</summary>
        public ObservableCollectionWithItemChangeEvent<CategoryVM> Categories
        {
            get => _categories;
            set => SetProperty(ref _categories, value);
        }

        public List<Category> AllCategories => Categories?.Select(x => x.Cat).ToList() ?? new List<Category>();

        public List<BuiltInCategory> SelectedBuiltInCategories =>
            Categories?.Where(x => x.IsSelected).Select(x => (BuiltInCategory)x.Cat.Id.Value).ToList() ?? new List<BuiltInCategory>();

        public List<Category> SelectedCategories => Categories?.Where(x => x.IsSelected).Select(x => x.Cat).ToList() ?? new List<Category>();

        /// <summary>When set, checking a category unchecks the others.</summary>
        public bool OnlyOneCategory { get; set; }

        /// <summary>Whether the view shows how many elements each category has.</summary>
        public bool ShowElementsCountVisible { get; set; } = true;

        private CategoriesSelectionWithGroupingViewModel()
        {
            OkCommand = new RelayCommand(_ => CloseView(true));
            CancelCommand = new RelayCommand(_ => CloseView(false));
        }

        /// <summary>
        /// availableCategories, when given, are listed instead of the provider's categories.
        /// </summary>
        public static CategoriesSelectionWithGroupingViewModel InitFull(DocumentContainer docH,
            IProvider<IEnumerable<CategoryVM>> categoriesProvider,
            List<long> selectedCategoriesIds = null,
            List<CategoryVM> availableCategories = null)
        {
            return new CategoriesSelectionWithGroupingViewModel
            {
                _docH = docH,
                _categoriesProvider = categoriesProvider,
                _selectedCategoriesIds = selectedCategoriesIds,
                _availableCategories = availableCategories
            };
        }

        /// <summary>Lists exactly the given categories, checking those whose id is given.</summary>
        public static CategoriesSelectionWithGroupingViewModel InitByExisting(DocumentContainer docH, List<long> selectedCategoriesIds, List<CategoryVM> availableCategories) =>
            InitFull(docH, null, selectedCategoriesIds, availableCategories);

        public override void ViewLoaded()
        {
            var categories = _availableCategories ?? _categoriesProvider?.Provide()?.ToList() ?? new List<CategoryVM>();
            foreach (var category in categories)
            {
                category.IsSelected = _selectedCategoriesIds?.Contains(category.Cat.Id.Value) == true;
            }

            Categories = new ObservableCollectionWithItemChangeEvent<CategoryVM>(categories);
            Categories.ItemPropertyChanged += (sender, e) =>
            {
                if (OnlyOneCategory && e.PropertyName == nameof(CategoryVM.IsSelected) && sender is CategoryVM checkedCategory && checkedCategory.IsSelected)
                {
                    foreach (var other in Categories.Where(x => x != checkedCategory && x.IsSelected))
                        other.IsSelected = false;
                }
            };
        }

        public void CategoriesListDataGrid_OnKeyDown(object sender, KeyEventArgs e)
        {
            (sender as DataGrid)?.SelectRowByKeyPress(e.Key);
        }
    }
}
