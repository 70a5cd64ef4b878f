/*
 * Base of the pages of the configuration tree (a group of rows that configures one kind of frame
 * element): its tag, group and caption, whether it is shown, the stud type it configures, and the
 * test that tells whether an element of the frame belongs to what the page configures (held
 * weakly; none when the page configures no frame of its own).
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Wpf.Extensions.EventsHandlers.WeakAction;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings
{
    public class RuleParameterProviderBase : IRuleParameterExtendedProvider
    {
        private string _tag;
        private string _groupName;
        private string _displayName;
        private bool _isVisible = true;
        private StudType _studsType = StudType.INVALID;

        public RuleParameterProviderBase(WeakFunc<string, bool> elementBelongsPredicate)
        {
            ElementBelongsPredicate = elementBelongsPredicate;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [XmlIgnore]
        public string TAG { get => _tag; set => SetProperty(ref _tag, value); }

        [XmlIgnore]
        public string GroupName { get => _groupName; set => SetProperty(ref _groupName, value); }

        [XmlIgnore]
        public virtual string DisplayName { get => _displayName; set => SetProperty(ref _displayName, value); }

        [XmlIgnore]
        public bool IsVisible { get => _isVisible; set => SetProperty(ref _isVisible, value); }

        [XmlIgnore]
        public StudType StudsType { get => _studsType; set => SetProperty(ref _studsType, value); }

        /// <summary>Whether the element of that unique id belongs to what the page configures.</summary>
        [XmlIgnore]
        public WeakFunc<string, bool> ElementBelongsPredicate { get; private set; }

        public void SetElementBelongsPredicate(WeakFunc<string, bool> elementBelongsPredicate)
        {
            ElementBelongsPredicate = elementBelongsPredicate;
        }

        /// <summary>Whether the element of that unique id belongs to what the page configures (false without a predicate).</summary>
        public virtual bool ElementBelongs(string elementGuid) => ElementBelongsPredicate?.Execute(elementGuid) ?? false;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null) =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        private void SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (Equals(field, value))
                return;
            field = value;
            OnPropertyChanged(propertyName);
        }
    }
}
