/*
 * Shows a FileNamingConfiguration for editing: the name prefixes offered (from the prefixes
 * provider), the ones chosen, kept in the configuration by Guid in their order, and the
 * separator. Visible tells whether the machine exported for names its files this way.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.CncUtils.Model.FileNamimg;
using LanmeNo.CncUtils.Model.FileNamimg.Providers;
using LanmeNo.Wpf.Extensions.Base;

namespace LanmeNo.CncUtils.BuisnessLogic.Wpf.FileNaming
{
    public class FileNamingViewModel : BindableBase
    {
        private readonly FileNamingConfiguration _config;

        public FileNamingViewModel(FileNamingConfiguration config, INamePrefixesProvider prefixesProvider, bool visible)
        {
            _config = config ?? new FileNamingConfiguration();
            AvailablePrefixes = prefixesProvider?.Provide() ?? new List<INameProvider<Element>>();
            Visible = visible;
        }

        public bool Visible { get; }

        public List<INameProvider<Element>> AvailablePrefixes { get; }

        /// <summary>The prefixes the configuration holds, in its order; Guids no offered prefix has are left out.</summary>
        public List<INameProvider<Element>> ChosenPrefixes =>
            _config.NamePrefixGuids.Select(guid => AvailablePrefixes.FirstOrDefault(p => p.Guid == guid)).Where(p => p != null).ToList();

        public string Separator
        {
            get => _config.Separator;
            set
            {
                _config.Separator = value;
                OnPropertyChanged();
            }
        }
    }
}
