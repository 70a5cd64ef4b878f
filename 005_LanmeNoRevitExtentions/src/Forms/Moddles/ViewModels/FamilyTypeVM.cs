/*
 * Wraps one FamilySymbol for binding, with its name and id read live from the symbol and a
 * selection flag the tree can set.
 */
using Autodesk.Revit.DB;
using LanmeNo.Wpf.Extensions.Base;

namespace LanmeNo.Revit.Extentions.Forms.Moddles.ViewModels
{
    /// <summary>
    /// One family type under its family in the category browser tree.
    /// </summary>
    public class FamilyTypeVM : ViewModelBase
    {
        /// <summary>
        /// The symbol is not null-checked, so a null fs makes both getters throw.
        /// </summary>
        private FamilySymbol _familySymbol;
        private bool _isSelected;

        public FamilyTypeVM(FamilySymbol fs)
        {
            _familySymbol = fs;
        }

        public string FamilyTypeName => _familySymbol.Name;
        public ElementId FSymbolId => _familySymbol.Id;

        public bool IsSelected
        {
            get { return _isSelected; }
            set { SetProperty(ref _isSelected, value); }
        }
    }
}
