/*
 * A named sheathing split configuration: how the sheathing layers of a frame are laid out in sheets. It is kept as one XML file in the repository's folder; Persist writes it there
 * under its name. In the modify window, Visibility is built from the layer being modified, and
 * HideUnusedTabs tells the window to show only the tabs that layer uses.
 */
using System.IO;
using LanmeNo.Repository.Configuration;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.CncNailing;
using LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;
using LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.SheetingDimensions;
using LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.PartConfiguration;
using LanmeNo.Utilities.AppDomainUtils;
using LanmeNo.Wpf.Extensions.Base;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM
{
    public partial class SheathingConfigurationVM : BindableBase, IXmlConfiguration, IXmlConfigurationWithPersistance<SheathingConfigurationVM>
    {
        private string _configurationName;
        private bool _hideUnusedTabs;

        public string ConfigurationName
        {
            get => _configurationName;
            set => SetProperty(ref _configurationName, value);
        }

        public string GUID { get; set; }

        public bool IsPedefinedConfig { get; set; }

        public bool HideUnusedTabs
        {
            get => _hideUnusedTabs;
            set => SetProperty(ref _hideUnusedTabs, value);
        }

        /// <summary>How the sheets of each layer on each side of the wall are laid out.</summary>
        public SheathingSidesSettings<SheathingLayout> SheatingLayoutSettings { get; set; } = new SheathingSidesSettings<SheathingLayout>();

        /// <summary>How the sheets of each layer on each side are split around windows, doors and other openings.</summary>
        public SheathingAdditionalOpeningOffset AdditionalOpeningOffsets { get; set; } = new SheathingAdditionalOpeningOffset();

        public SheathingDimensions SheetingDimensions { get; set; } = new SheathingDimensions();

        public SheathingSplitSettings SplitSettings { get; set; } = new SheathingSplitSettings();
        /// <summary>What the sheathing does at L, V, T and free wall ends.</summary>
        public SheathingCornerConnectionSettings LConnectionSettings { get; set; } = new SheathingCornerConnectionSettings();

        public SheathingCornerConnectionSettings VConnectionSettings { get; set; } = new SheathingCornerConnectionSettings();

        public SheathingTConnectionSettings TConnectionSettings { get; set; } = new SheathingTConnectionSettings();

        public SheathingFreeEndConnectionSettings FreeEndConnectionSettings { get; set; } = new SheathingFreeEndConnectionSettings();

        public SheathingMarkSettings SheatingMarkSettings { get; set; } = new SheathingMarkSettings();

        public CncNailingConfiguration CncNailingSettings { get; set; } = CncNailingConfiguration.InitNew();

        public bool Persist(string name = "")
        {
            if (!string.IsNullOrWhiteSpace(name))
            {
                ConfigurationName = name;
            }

            try
            {
                var repository = PartOrSheathingConfigurationVmRepository<SheathingConfigurationVM>.GetRepository();
                ApplicationData.SerializeXmlWithPath(this, Path.Combine(repository.GetPath(), ConfigurationName + ".xml"));
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
