/*
 * The plain tab of the tree configuration window (see ITreeViewTabProvider). Every property raises
 * PropertyChanged, so a tab that swaps its images while the mouse moves over its settings is
 * redrawn. A tab is visible until it is hidden.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using LanmeNo.CommonControls.UI.TreeConfiguration.Classes.Interfaces;

namespace LanmeNo.CommonControls.UI.TreeConfiguration.Classes
{
    public class TreeViewTabProviderBase : ITreeViewTabProvider, INotifyPropertyChanged
    {
        private object _data;
        private string _displayName;
        private bool _isVisible = true;
        private string _tabInnerImage;
        private string _tabOutterImage;
        private bool _tabOutterImageVisible = true;
        private string _tag;
        private string _groupBoxDisplayName;
        private bool _showNotificationCircle;

        public event PropertyChangedEventHandler PropertyChanged;

        [XmlIgnore]
        public object Data { get => _data; set => SetProperty(ref _data, value); }

        public string DisplayName { get => _displayName; set => SetProperty(ref _displayName, value); }

        public bool IsVisible { get => _isVisible; set => SetProperty(ref _isVisible, value); }

        public string TabInnerImage { get => _tabInnerImage; set => SetProperty(ref _tabInnerImage, value); }

        public string TabOutterImage { get => _tabOutterImage; set => SetProperty(ref _tabOutterImage, value); }

        public bool TabOutterImageVisible { get => _tabOutterImageVisible; set => SetProperty(ref _tabOutterImageVisible, value); }

        public string TAG { get => _tag; set => SetProperty(ref _tag, value); }

        /// <summary>The caption of the group box around the tab's settings.</summary>
        public string GroupBoxDisplayName { get => _groupBoxDisplayName; set => SetProperty(ref _groupBoxDisplayName, value); }

        public bool ShowNotificationCircle { get => _showNotificationCircle; set => SetProperty(ref _showNotificationCircle, value); }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            field = value;
            OnPropertyChanged(propertyName);
        }
    }
}
