/*
 * View model of the dialog that picks the assembly (shop drawing) configuration before assemblies
 * are created or updated: the names of the configurations in the repository, the one selected, and
 * an edit command that opens the configurations (ShowConfigs) and lists them again afterwards,
 * keeping the one the editor was left on.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.InserdDetailsDialog;
using LanmeNo.Wpf.Extensions.Base;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig
{
    public class StartDimensioningVM : INotifyPropertyChanged
    {
        private readonly AssemblyViewConfigRepository _repository;
        private string _selectedConfigurationName;
        private ICommand _editType;

        /// <summary>Opens the configurations with the selected name; true: to edit them.</summary>
        public Func<string, bool, SMResult> ShowConfigs;

        public StartDimensioningVM(bool canEditConfigurations, Document doc, AssemblyViewConfigRepository repository)
        {
            CanEditConfigurations = canEditConfigurations;
            Document = doc;
            _repository = repository;
            _selectedConfigurationName = repository?.DefaultConfigInfo?.ConfigurationName;
        }

        public bool CanEditConfigurations { get; }

        public Document Document { get; }

        public SelectedElementsForInserting SelectedInfo { get; set; } = new SelectedElementsForInserting();

        public List<string> ConfigurationNames =>
            _repository?.Configurations.Select(x => x.Item.ConfigurationName).ToList() ?? new List<string>();

        public string SelectedConfigurationName
        {
            get => _selectedConfigurationName;
            set
            {
                _selectedConfigurationName = value;
                OnPropertyChanged(nameof(SelectedConfigurationName));
            }
        }

        public ICommand EditType => _editType ??= new RelayCommandWithRS(param => EditTypes(), param => CanEditConfigurations);

        public event PropertyChangedEventHandler PropertyChanged;

        public void EditTypes()
        {
            if (ShowConfigs == null)
            {
                return;
            }

            var result = ShowConfigs(SelectedConfigurationName, true);
            _repository?.ReLoad();
            OnPropertyChanged(nameof(ConfigurationNames));
            if (!string.IsNullOrEmpty(result?.Last) && ConfigurationNames.Contains(result.Last))
            {
                SelectedConfigurationName = result.Last;
            }
        }

        private void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
