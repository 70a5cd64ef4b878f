/*
 * A custom join configuration as the join database stores it, one XML file each under the folder
 * of its identity: its name and id, its items and the identity it is filed under.
 */
using System;
using System.IO;
using LanmeNo.Repository.Configuration;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model.Database;
using LanmeNo.Utilities.AppDomainUtils;
using LanmeNo.Wpf.Extensions.Base;
using LanmeNo.Wpf.Extensions.ObservableCollections;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel
{
    public class CustomJoinVm : BindableBase, IXmlConfiguration, IXmlConfigurationWithPersistance<CustomJoinVm>
    {
        private string _configurationName = CustomConnectionBase.EmptyConfigurationName;
        private string _guid = Guid.NewGuid().ToString();
        private ObservableCollectionEx<ItemInJoinVm> _items = new ObservableCollectionEx<ItemInJoinVm>();

        public string ConfigurationName
        {
            get { return _configurationName; }
            set { SetProperty(ref _configurationName, value); }
        }

        public string GUID
        {
            get { return _guid; }
            set { SetProperty(ref _guid, value); }
        }

        public bool IsPedefinedConfig { get; set; }

        public CustomJoinTypeIdentity Identity { get; set; } = new CustomJoinTypeIdentity();

        public ObservableCollectionEx<ItemInJoinVm> Items
        {
            get { return _items; }
            set { SetProperty(ref _items, value); }
        }

        /// <summary>
        /// Writes the configuration, under the given name if one is given, into the folder of its
        /// identity.
        /// </summary>
        public bool Persist(string name = "")
        {
            if (!string.IsNullOrWhiteSpace(name))
            {
                ConfigurationName = name;
            }
            try
            {
                var repository = CachedCustomJoinVmRepository.GetCachedRepository(CustomJoinVmRepository.GetConfigurationFolderName(Identity));
                ApplicationData.SerializeXmlWithPath(this, Path.Combine(repository.GetPath(), ConfigurationName + ".xml"));
                repository.ReLoad();
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
