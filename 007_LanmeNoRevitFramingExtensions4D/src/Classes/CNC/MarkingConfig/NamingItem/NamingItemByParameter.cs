/*
 * A naming part that reads its value from one parameter of the element, by the parameter's name;
 * the naming items of the CNC marking rules (part name, part number, module mark) are of this kind.
 * Its GUID is the parameter's name, so that a part is found again after the rule is read back.
 */
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.Wpf.Extensions.Base;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingItem
{
    public abstract class NamingItemByParameter : BindableBase, INamingItem
    {
        private string _prefix = "";
        private string _suffix = "";
        private string _displayName;
        private bool _isSelected;
        private bool _isSelectedSelected;

        protected NamingItemByParameter(string parameterName)
        {
            GUID = parameterName;
            _displayName = parameterName;
        }

        public string GUID { get; set; }

        public string Prefix
        {
            get => _prefix;
            set { if (SetProperty(ref _prefix, value)) OnPropertyChanged(nameof(ActualDisplayName)); }
        }

        public string Suffix
        {
            get => _suffix;
            set { if (SetProperty(ref _suffix, value)) OnPropertyChanged(nameof(ActualDisplayName)); }
        }

        public string DisplayName
        {
            get => _displayName;
            set { if (SetProperty(ref _displayName, value)) OnPropertyChanged(nameof(ActualDisplayName)); }
        }

        /// <summary>The part as it shows in a rule: its prefix, its name and its suffix.</summary>
        public string ActualDisplayName => Prefix + DisplayName + Suffix;

        public bool IsSelected
        {
            get => _isSelected;
            set => SetProperty(ref _isSelected, value);
        }

        public bool IsSelectedSelected
        {
            get => _isSelectedSelected;
            set => SetProperty(ref _isSelectedSelected, value);
        }

        public string GetValue(Element element) => ParameterUtilsAc.GetParameterValueString(element, GUID) ?? "";

        public bool IsValueEmpty(Element element) => string.IsNullOrWhiteSpace(GetValue(element));
    }
}
