/*
 * Wraps a Revit Category for WPF binding, exposing its name and built-in category, a selection
 * flag and a collection of FamilyVM children; the settable properties go through SetProperty from
 * ViewModelBase.
 */
using Autodesk.Revit.DB;
using System.Collections.ObjectModel;
using LanmeNo.Wpf.Extensions.Base;

namespace LanmeNo.Revit.Extentions.Forms.Moddles.ViewModels
{
    public class CategoryVM : ViewModelBase
    {
        private Category _category;
        private string _categoryName;
        private ObservableCollection<FamilyVM> _families = new ObservableCollection<FamilyVM>();
        private bool _isSelected;

        public CategoryVM(Category cat)
        {
            _category = cat;
        }

        public string CategoryName
        {
            // Falls back to the wrapped Category's Name until a name is set, and setting null
            // restores that fallback.
            get { return _categoryName ?? _category.Name; }
            set { SetProperty(ref _categoryName, value); }
        }

        public BuiltInCategory BuiltInCategory => _category.BuiltInCategory;
        public ObservableCollection<FamilyVM> Families
        {
            get => _families;
            set => SetProperty(ref _families, value);
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set { SetProperty(ref _isSelected, value); }
        }
    }
}
