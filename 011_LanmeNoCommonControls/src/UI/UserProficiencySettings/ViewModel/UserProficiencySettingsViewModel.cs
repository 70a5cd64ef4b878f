using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using LanmeNo.CommonControls.UI.UserProficiencySettings.Model;

namespace LanmeNo.CommonControls.UI.UserProficiencySettings.ViewModel
{
    /// <summary>
    /// The levels to choose from, the saved one selected at first.
    /// </summary>
    public class UserProficiencySettingsViewModel : INotifyPropertyChanged
    {
        private UserProficiencyLevelItem _selectedItem;

        public UserProficiencySettingsViewModel(UserProficiencySettingsModel settings)
        {
            Items = Enum.GetValues(typeof(UserProficiencyLevel)).Cast<UserProficiencyLevel>()
                .Select(x => new UserProficiencyLevelItem(x)).ToList();
            _selectedItem = Items.FirstOrDefault(x => x.ProficiencyLevel == settings?.SelectedLevel) ?? Items.FirstOrDefault();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public List<UserProficiencyLevelItem> Items { get; }

        public UserProficiencyLevelItem SelectedItem
        {
            get => _selectedItem;
            set
            {
                _selectedItem = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(SelectedItem)));
            }
        }
    }
}
