/*
 * The workshop (shop drawing) configuration the assembly view window edits: picked by name from
 * the workshop configurations' folder (the default one, else the first, else a new "Default"), or
 * one assembly instance's own configuration. Saves the configuration to its file and records it
 * as the default. Written from MainWindow, FramingWorkshopConfigShower and
 * FrameAssemblyConfigurationSystem.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.Managers;
using LanmeNo.Revit.FramingExtensions4D.Classes.XmlConfigurations;

namespace LanmeNo.Revit.FramingExtensions4D.Forms
{
    public partial class ConfigManagerWithCommands
    {
        private readonly Document _doc;
        private readonly bool _isInstanceConfiguration;
        private AssemblyViewConfigRepository _repository;
        private DefaultWorkShopmanager _current;

        public ConfigManagerWithCommands(MainWindow window, Document doc, string currentConfigurationName)
        {
            _doc = doc;
            _repository = AssemblyViewConfigRepository.GetRepository(doc);
            _current = Pick(currentConfigurationName);
        }

        public ConfigManagerWithCommands(MainWindow window, Document doc, AssemblyViewInstanceConfig currentConfiguration)
        {
            _doc = doc;
            _isInstanceConfiguration = true;
            _current = currentConfiguration ?? new AssemblyViewInstanceConfig();
        }

        public bool ShowDimensionigWindow { get; set; }

        public bool IsSmartAssemblies { get; set; }

        /// <summary>What the window's "show tags" command runs.</summary>
        public Action ShowSTagsAction { get; private set; }

        /// <summary>The views of the configuration edited.</summary>
        public List<AssemblyViewConfigItem> ASSEMBLY_VIEWS => _current.AssemblyViewsConfig.AssemblyViewConfigItems;

        public IWorkShopmanager GetCurentConfig() => _current;

        public void SetShowSTagsAction(Action showSTagsWindow) => ShowSTagsAction = showSTagsWindow;

        /// <summary>Reads the folder again and takes up the configuration of the same name (an instance's stays).</summary>
        public DefaultWorkShopmanager RefreshAssemblyViews()
        {
            if (!_isInstanceConfiguration)
            {
                _repository.ReLoad();
                _current = Pick(_current?.ConfigurationName);
            }

            return _current;
        }

        /// <summary>Writes the configuration to its file in the workshop configurations' folder.</summary>
        public void btSave_Click(object sender, RoutedEventArgs e)
        {
            if (_isInstanceConfiguration || string.IsNullOrWhiteSpace(_current.ConfigurationName))
                return;
            string path = Path.Combine(AssemblyViewConfigRepository.GetConfigurationsPath(), _current.ConfigurationName + ".xml");
            using (var stream = File.Create(path))
                new XmlSerializer(typeof(DefaultWorkShopmanager)).Serialize(stream, _current);
        }

        /// <summary>Records the configuration as the default one of the folder.</summary>
        public void PersistDefault()
        {
            if (_isInstanceConfiguration || _repository?.DefaultConfigInfo == null)
                return;
            _repository.DefaultConfigInfo.ConfigurationName = _current.ConfigurationName;
            _repository.DefaultConfigInfo.Persist();
        }

        private DefaultWorkShopmanager Pick(string name)
        {
            return (string.IsNullOrEmpty(name) ? null : _repository.GetConfiguration(name))
                   ?? _repository.GetDefaultConfig()?.Item
                   ?? new DefaultWorkShopmanager { ConfigurationName = "Default" };
        }
    }
}
