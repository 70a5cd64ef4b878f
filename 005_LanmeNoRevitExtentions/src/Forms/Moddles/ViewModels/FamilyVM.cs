/*
 * Wraps a Revit Family for WPF binding, reading its name and placement type straight from the
 * Family and holding a selection flag and a collection of FamilyTypeVM children.
 */
using System.Collections.ObjectModel;
using Autodesk.Revit.DB;
using LanmeNo.Wpf.Extensions.Base;

namespace LanmeNo.Revit.Extentions.Forms.Moddles.ViewModels
{
    public class FamilyVM : ViewModelBase
    {
        private Family _family;
        private string _familyName;
        private ObservableCollection<FamilyTypeVM> _familyTypes = new ObservableCollection<FamilyTypeVM>();
        private bool _isSelected;


        public FamilyVM(Family fam)
        {
            _family = fam;
        }

        /// <summary>
        /// Read live from the Family on each get, so no change notification is raised for it.
        /// </summary>
        public string FamilyName => _family.Name;
        public FamilyPlacementType FamilyPlacementType => _family.FamilyPlacementType;

        public ObservableCollection<FamilyTypeVM> FamilyTypes
        {
            get => _familyTypes;
            set => SetProperty(ref _familyTypes, value);
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set { SetProperty(ref _isSelected, value); }
        }
    }
}
