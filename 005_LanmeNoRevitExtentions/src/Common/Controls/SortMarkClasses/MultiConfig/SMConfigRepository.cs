using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Repository.Common;
using LanmeNo.Repository.Repositories.Implementations;
using LanmeNo.Revit.Extentions.Common.Controls.SortMarkClasses.Config;

namespace LanmeNo.Revit.Extentions.Common.Controls.SortMarkClasses.MultiConfig
{
    /// <summary>
    /// The sort-mark configurations kept in a folder that apply to a category: those that mark the
    /// given parameter or, when the parameter comes from the configuration, all of them.
    /// </summary>
    public class SMConfigRepository : GenericRepository<SMConfig>
    {
        private readonly string _directory;
        private readonly long _categoryId;
        private readonly string _parameterName;
        private readonly bool _fromConfigParam;

        /// <summary>A repository over no folder, for reading single configuration files.</summary>
        public SMConfigRepository() : base(false)
        {
        }

        public SMConfigRepository(string directory, Category category, string parameterName = null, bool fromConfigParam = false) : base(false)
        {
            _directory = directory;
            _categoryId = category.Id.Value;
            _parameterName = parameterName;
            _fromConfigParam = fromConfigParam;
            Init();
        }

        public override string GetPath() => _directory;

        /// <summary>The configuration stored in the file; null when the file can't be read as one.</summary>
        public SMConfig DeserializeSingleSmConfigurationFromPath(string fullPath)
        {
            return SerializedTypeProvider.GetObjectAndFileInfoFromFullPath<SMConfig>(fullPath)?.Item;
        }

        protected override IEnumerable<DeserializedObjectFromFile<SMConfig>> OnAllConfigurationsWasReadFromRepository(IEnumerable<DeserializedObjectFromFile<SMConfig>> configs)
        {
            List<DeserializedObjectFromFile<SMConfig>> own = configs.Where(x => x.Item.CategoryId == _categoryId &&
                (_fromConfigParam || string.IsNullOrEmpty(_parameterName) || x.Item.ConfigurationParameter.InternalName == _parameterName)).ToList();
            own.ForEach(x => x.Item.ConfigurationsDirectory = _directory);
            return own;
        }
    }
}
