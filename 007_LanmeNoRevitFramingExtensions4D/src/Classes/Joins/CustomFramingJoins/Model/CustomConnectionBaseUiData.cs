/*
 * What the settings screen of a custom join shows beside its definition: the identity it is
 * filed under, the configurations of the join database filed under it (read on first use), the
 * member types to choose from and the items drawn in the preview.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using LanmeNo.ElementExtentions.StorageClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Controlers;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model.Database;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model
{
    public class CustomConnectionBaseUiData : INotifyPropertyChanged
    {
        private ObservableCollection<CustomConnectionBaseBase> _allAvailableConfigurations;
        private List<KeyValue> _allAvailableTypes;
        private CustomJoinVm _previewData;

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string propertyName)
        {
            if (propertyName == nameof(AllAvailableConfigurations))
            {
                _allAvailableConfigurations = null;
            }
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public CustomJoinTypeIdentity Identity { get; set; } = new CustomJoinTypeIdentity();

        /// <summary>
        /// The configurations of the join database filed under Identity, read when first asked for
        /// and again after OnPropertyChanged names this list.
        /// </summary>
        public ObservableCollection<CustomConnectionBaseBase> AllAvailableConfigurations
        {
            get
            {
                if (_allAvailableConfigurations == null)
                {
                    _allAvailableConfigurations = new ObservableCollection<CustomConnectionBaseBase>(
                        CachedCustomJoinVmRepository.GetCachedRepository(CustomJoinVmRepository.GetConfigurationFolderName(Identity))
                            .Configurations.Select(x => x.Item)
                            .Select(x => CustomConnectionToConnectionWithTypesConverter.ConvertToWithTypes(x, null)));
                }
                return _allAvailableConfigurations;
            }
        }

        /// <summary>
        /// The member types to choose from, as the type lists of the rule parameters hold them.
        /// </summary>
        public List<KeyValue> AllAvailableTypes
        {
            get { return _allAvailableTypes; }
            set
            {
                _allAvailableTypes = value;
                OnPropertyChanged(nameof(AllAvailableTypes));
            }
        }

        public CustomJoinVm PreviewData
        {
            get { return _previewData; }
            set
            {
                _previewData = value;
                OnPropertyChanged(nameof(PreviewData));
            }
        }
    }
}
