/*
 * One node of the tree configuration window's list: its caption and image, the tabs shown when it
 * is selected, the Data its tabs' templates bind to and the visibility settings the window hands on
 * to them. A node is visible until it is hidden.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using LanmeNo.CommonControls.UI.TreeConfiguration.Classes.Interfaces;
using LanmeNo.Wpf.Extensions.ObservableCollections;

namespace LanmeNo.CommonControls.UI.TreeConfiguration.Classes
{
    public class TreeViewNodeProvider : INotifyPropertyChanged
    {
        private string _displayName;
        private string _imageResourceName;
        private double _textBlockWidth = double.NaN;
        private bool _isVisible = true;
        private object _data;
        private object _visibilitySettings;
        private ObservableCollectionEx<ITreeViewTabProvider> _tabsProvider;

        public event PropertyChangedEventHandler PropertyChanged;

        public TreeViewNodeProvider(string displayName, ObservableCollectionEx<ITreeViewTabProvider> tabsProvider, string tag = null)
        {
            _displayName = displayName;
            _tabsProvider = tabsProvider ?? new ObservableCollectionEx<ITreeViewTabProvider>();
            TAG = tag;
        }

        public string DisplayName { get => _displayName; set => SetProperty(ref _displayName, value); }

        public string TAG { get; set; }

        public string ImageResourceName { get => _imageResourceName; set => SetProperty(ref _imageResourceName, value); }

        /// <summary>The width of the caption beside the image; NaN sizes it to its text.</summary>
        public double TextBlockWidth { get => _textBlockWidth; set => SetProperty(ref _textBlockWidth, value); }

        public bool IsVisible { get => _isVisible; set => SetProperty(ref _isVisible, value); }

        public object Data { get => _data; set => SetProperty(ref _data, value); }

        public object VisibilitySettings { get => _visibilitySettings; set => SetProperty(ref _visibilitySettings, value); }

        public ObservableCollectionEx<ITreeViewTabProvider> TabsProvider { get => _tabsProvider; set => SetProperty(ref _tabsProvider, value); }

        private void SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
