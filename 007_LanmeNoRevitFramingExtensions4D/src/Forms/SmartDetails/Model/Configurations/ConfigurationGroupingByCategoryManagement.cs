/*
 * Stores and supplies the named configuration groups that Smart Details configurations can belong
 * to. ConfigurationsGroupRepository keeps them in an XML file under the configuration folder, and
 * its subclass puts a not-assigned entry first. DummyConfigurationsGroupRepository builds the same
 * kind of list in memory from a configuration read off an element.
 * SmartDetailsConfigurationGroupingByCategoryManager gives a UI container a
 * ConfigurationsGroupingByCategory view model, which maps category groups to sorted category
 * display names, and sets the configuration combo box selection. SelectCategoryExtensions converts
 * between SelectCategory values and Revit BuiltInCategory values through
 * SmartDetailSupportedCategories.DetailCategoryToNameMap.
 */
using AppDomainUtils = LanmeNo.Utilities.AppDomainUtils;
using Ac.Mui;
using LanmeNo.CollectionExtensions;
using LanmeNo.Repository.Repositories.Interfaces;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Controllers;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
using LanmeNo.Utilities;
using LanmeNo.Wpf.Extensions.Base;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations
{
    /// <summary>
    /// File-backed group repository whose full list starts with the item from
    /// ConfigurationGroupItem.GetNotAssignedItem().
    /// </summary>
    public class ConfigurationsGroupRepositoryWithNoneAndNotAssigned : ConfigurationsGroupRepository
    {
        private ConfigurationsGroupRepositoryWithNoneAndNotAssigned(SmartDetailsConfigurationType configType)
            : base(configType)
        {
        }

        /// <summary>
        /// The new modifier hides the base factory, so calling GetRepository on this type returns
        /// this subclass instead of a plain ConfigurationsGroupRepository.
        /// </summary>
        public static new ConfigurationsGroupRepositoryWithNoneAndNotAssigned GetRepository(SmartDetailsConfigurationType configType)
        {
            return new ConfigurationsGroupRepositoryWithNoneAndNotAssigned(configType);
        }

        public override List<ConfigurationGroupItem> Get()
        {
            // ToList copies the stored list, so the insert below never reaches the persisted
            // groups or the XML file.
            var availableGroups = base.Get().ToList();
            // Each call builds a fresh list with the not-assigned item at index 0. Get(string) is
            // inherited and searches only the stored groups, so it never returns this item.
            availableGroups.Insert(0, ConfigurationGroupItem.GetNotAssignedItem());
            return availableGroups;
        }
    }

    /// <summary>
    /// In-memory repository over the groups carried by a configuration taken from an element.
    /// Delete and Save have empty bodies, so the list keeps the contents set in the constructor.
    /// </summary>
    public class DummyConfigurationsGroupRepository : IRepositoryWithMaybe<ConfigurationGroupItem>
    {
        private readonly List<ConfigurationGroupItem> _availableGroups;

        public DummyConfigurationsGroupRepository(SmartDetailsConfiguration externalConfigFromElement)
        {
            _availableGroups = new List<ConfigurationGroupItem>();

            // If the configuration, its ConfigurationGroup or its Groups is null or empty, the
            // list ends up holding only the not-assigned item.
            if (externalConfigFromElement?.ConfigurationGroup?.Groups?.Any() == true)
                _availableGroups.AddRange(externalConfigFromElement.ConfigurationGroup.Groups);

            // Inserted after the copy so that it is always at index 0, ahead of the element's
            // groups.
            _availableGroups.Insert(0, ConfigurationGroupItem.GetNotAssignedItem());
        }

        public Maybe<ConfigurationGroupItem> Get(string id)
        {
            // Matches on Name, not on the id stored in the item. List.Find returns the first
            // match, so with two groups named "Walls" only the earlier one can be found.
            var data = _availableGroups.Find(x => x.Name == id);
            return data == null ? Maybe<ConfigurationGroupItem>.None() : Maybe<ConfigurationGroupItem>.Some(data);
        }

        public List<ConfigurationGroupItem> Get()
        {
            // Returns the internal list itself, so a caller that changes it changes this
            // repository's contents.
            return _availableGroups;
        }

        public void Delete(ConfigurationGroupItem item)
        {
        }

        public void Save(ConfigurationGroupItem item)
        {
        }
    }

    /// <summary>
    /// Repository for the groups stored in "Configuration Groups/AvailableGroups.xml" under the
    /// configuration path for the given type. Each change rewrites the whole file.
    /// </summary>
    public class ConfigurationsGroupRepository : IRepositoryWithMaybe<ConfigurationGroupItem>
    {
        private readonly string _fullPath;
        private readonly ConfigurationGroup _availableGroups;

        /// <summary>
        /// Protected, so instances come from GetRepository or a subclass. Every construction reads
        /// the file again.
        /// </summary>
        protected ConfigurationsGroupRepository(SmartDetailsConfigurationType configType)
        {
            var availableGropusFolderPath = Path.Combine(
                DetailsConfigurationManagerBase.GetConfigurationPath(configType),
                "Configuration Groups");

            // The folder must exist before the defaults are written to AvailableGroups.xml below.
            if (!Directory.Exists(availableGropusFolderPath))
                Directory.CreateDirectory(availableGropusFolderPath);

            _fullPath = Path.Combine(availableGropusFolderPath, "AvailableGroups.xml");

            // The as cast turns anything that is not a ConfigurationGroup into null, which sends
            // control into the default-seeding branch.
            _availableGroups = AppDomainUtils.ApplicationData.DeserializeXmlFromPath(typeof(ConfigurationGroup), _fullPath, false) as ConfigurationGroup;

            if (_availableGroups == null)
            {
                // The tool type chooses the seed set: seven fixed English names for the MEP tool,
                // or six localized captions otherwise. Each seed gets a new random Guid as its id.
                if (SmartDetailsGlobalSettings.SmartDetailsToolType.IsMepHanges())
                {
                    _availableGroups = new ConfigurationGroup
                    {
                        Groups = new List<ConfigurationGroupItem>
                        {
                            new ConfigurationGroupItem(Guid.NewGuid().ToString(), "Ducts"),
                            new ConfigurationGroupItem(Guid.NewGuid().ToString(), "Pipes"),
                            new ConfigurationGroupItem(Guid.NewGuid().ToString(), "Cable Trays"),
                            new ConfigurationGroupItem(Guid.NewGuid().ToString(), "Conduits"),
                            new ConfigurationGroupItem(Guid.NewGuid().ToString(), "MEP Fabrication Ductwork"),
                            new ConfigurationGroupItem(Guid.NewGuid().ToString(), "MEP Fabrication Containment"),
                            new ConfigurationGroupItem(Guid.NewGuid().ToString(), "MEP Fabrication Pipework"),
                        }
                    };
                }
                else
                {
                    _availableGroups = new ConfigurationGroup
                    {
                        Groups = new List<ConfigurationGroupItem>
                        {
                            new ConfigurationGroupItem(Guid.NewGuid().ToString(), Localization.GetString("globalCaptionStructuralColumns")),
                            new ConfigurationGroupItem(Guid.NewGuid().ToString(), Localization.GetString("globalCaptionWalls")),
                            new ConfigurationGroupItem(Guid.NewGuid().ToString(), Localization.GetString("globalCaptionFloors")),
                            new ConfigurationGroupItem(Guid.NewGuid().ToString(), Localization.GetString("globalCaptionRoofs")),
                            new ConfigurationGroupItem(Guid.NewGuid().ToString(), Localization.GetString("globalCaptionStructuralFoundations")),
                            new ConfigurationGroupItem(Guid.NewGuid().ToString(), Localization.GetString("globalCaptionStructuralFraming")),
                        }
                    };
                }

                // order groups by name
                _availableGroups.Groups = _availableGroups.Groups.OrderBy(x => x.Name).ToList();
                // Writing the seeds right away means the next construction loads them from disk.
                // Without this write, every construction would create new Guids for the same
                // names.
                Persit();
            }
        }

        /// <summary>
        /// Serializes the whole ConfigurationGroup to _fullPath and replaces whatever the file
        /// held.
        /// </summary>
        private void Persit()
        {
            AppDomainUtils.ApplicationData.SerializeXmlWithPath(_availableGroups, _fullPath);
        }

        /// <summary>
        /// Returns a new instance each time, so each call reloads the file and separate instances
        /// do not share in-memory changes.
        /// </summary>
        public static ConfigurationsGroupRepository GetRepository(SmartDetailsConfigurationType configType)
        {
            return new ConfigurationsGroupRepository(configType);
        }

        public virtual List<ConfigurationGroupItem> Get()
        {
            // Returns the live stored list, not a copy. The subclass copies it before changing it.
            return _availableGroups.Groups;
        }

        public Maybe<ConfigurationGroupItem> Get(string id)
        {
            // Searches by Name like the dummy repository, so a group's Guid cannot be used as the
            // key here.
            var data = _availableGroups.Groups.Find(x => x.Name == id);
            return data == null ? Maybe<ConfigurationGroupItem>.None() : Maybe<ConfigurationGroupItem>.Some(data);
        }

        public void Delete(ConfigurationGroupItem item)
        {
            // A null item returns early without touching the file.
            if (item == null)
                return;

            // Removes every group for which IsEqualTo is true, then rewrites the file even when
            // nothing matched.
            _availableGroups.Groups.RemoveAll(x => x.IsEqualTo(item));
            Persit();
        }

        public void Save(ConfigurationGroupItem item)
        {
            // Appends without checking for duplicates or re-sorting, so saving an item twice
            // stores it twice. A null item skips the add but still rewrites the file.
            if (item != null)
                _availableGroups.Groups.Add(item);

            Persit();
        }
    }

    /// <summary>
    /// Sets up the grouping view model and the configuration combo box for a UI container, using
    /// the update flag given at construction.
    /// </summary>
    public class SmartDetailsConfigurationGroupingByCategoryManager
    {
        private readonly ComboBox _cbConfigs;
        private readonly bool _isUpdate;
        private readonly FrameworkElement _uiContainer;
        private readonly IEventAggregator _eventAggregator;

        public SmartDetailsConfigurationGroupingByCategoryManager(FrameworkElement uiContainer, ComboBox cbConfigs, bool isUpdate, IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;

            _uiContainer = uiContainer;
            _cbConfigs = cbConfigs;
            _isUpdate = isUpdate;
            // Unsubscribing first keeps this instance's handler from being registered twice with
            // the aggregator.
            _eventAggregator.GetEvent<SmartDetailsConfgurationViewCurrentCategoryChangedEvent>().Unsubscribe(CurrentCategoryChanged);
            _eventAggregator.GetEvent<SmartDetailsConfgurationViewCurrentCategoryChangedEvent>().Subscribe(CurrentCategoryChanged);
        }

        private void CurrentCategoryChanged()
        {
        }

        /// <summary>
        /// Sets the DataContext before any combo box change, so the view model is in place even
        /// when the single-item shortcut below returns early.
        /// </summary>
        public void Init(string defaultCurrent, SmartDetailsConfiguration externalConfigFromElement = null)
        {
            var categoryToModify = GetCategoryToModify(defaultCurrent, externalConfigFromElement);

            _uiContainer.DataContext = new ConfigurationsGroupingByCategory(categoryToModify);

            // When the combo box holds exactly one item, that item is selected and the external
            // configuration and defaultCurrent are ignored.
            if (_cbConfigs.Items.Count == 1)
            {
                _cbConfigs.SelectedIndex = 0;
                return;
            }

            // When not in update mode, the configuration read from the element replaces the combo
            // box items with a one-element list, which is then selected.
            if (externalConfigFromElement != null && !_isUpdate)
            {
                var externalFromStorage = new List<SmartDetailsConfiguration> { externalConfigFromElement };
                _cbConfigs.ItemsSource = externalFromStorage;
                _cbConfigs.SelectedIndex = 0;
            }
            else
            {
                // Assigning SelectedItem only selects something when defaultCurrent equals one of
                // the combo box items. Otherwise WPF leaves the selection unchanged.
                if (defaultCurrent != null)
                    _cbConfigs.SelectedItem = defaultCurrent;
            }
        }

        /// <summary>
        /// Works out the category display name that the view model starts with. In update mode, the
        /// element's own category takes priority over defaultCurrent.
        /// </summary>
        private string GetCategoryToModify(string defaultCurrent, SmartDetailsConfiguration externalConfigFromElement)
        {
            var categoryToModify = defaultCurrent.ConvertFromRepositoryFolderNameToCategoryDisplayName();

            if (_isUpdate && externalConfigFromElement?.ElementCategory != null)
            {
                categoryToModify =
                    externalConfigFromElement.ElementCategory.ConvertFromRepositoryFolderNameToCategoryDisplayName();
            }

            return categoryToModify;
        }
    }

    /// <summary>
    /// View model that holds the current category group, the categories it contains and the
    /// selected category, and raises change notifications for binding.
    /// </summary>
    public class ConfigurationsGroupingByCategory : BindableBase
    {
        public string CurrentCategoryGroup
        {
            get => _currentCategoryGroup;
            set
            {
                // The categories come from the dictionary, so the value must be a key added in the
                // constructor. Dependent properties are refreshed after it is stored.
                SetProperty(ref _currentCategoryGroup, value);
                // CurrentCategoriesInGroup is computed, not stored, so it raises no notification
                // of its own. It is raised by name here so bindings read the new list.
                OnPropertyChanged("CurrentCategoriesInGroup");
                // Changing the group resets the selection to the first category of that group, or
                // null if the group is empty.
                CurrentCategory = CurrentCategoriesInGroup.FirstOrDefault();
            }
        }

        public List<string> CurrentCategoriesInGroup => _categoryGroupToCategories[CurrentCategoryGroup];

        public List<string> CategoryGroups
        {
            // Always returns both group names, whatever entries the dictionary holds.
            get => GetAvailableCategoryGroups();
        }

        public string CurrentCategory
        {
            get => _currentCategory;
            set
            {
                SetProperty(ref _currentCategory, value);
            }
        }

        public string CurrentConfiguration { get; set; }

        /// <summary>
        /// Maps each group name to its category display names. It is filled only in the
        /// constructor.
        /// </summary>
        private readonly Dictionary<string, List<string>> _categoryGroupToCategories = new();
        private string _currentCategoryGroup;
        private string _currentCategory;

        /// <summary>
        /// Adds one group for each tool-type check that passes and makes it current. If both checks
        /// pass, Structural is set last and stays current.
        /// </summary>
        public ConfigurationsGroupingByCategory(string currentCategory)
        {
            if (SmartDetailsGlobalSettings.SmartDetailsToolType.IsMepHanges())
            {
                _categoryGroupToCategories.Add("Systems", GetMepSystemsCategories());
                CurrentCategoryGroup = "Systems";
            }

            if (SmartDetailsGlobalSettings.SmartDetailsToolType.IsSmartDetails())
            {
                _categoryGroupToCategories.Add("Structural", GetStructuralCategories());
                CurrentCategoryGroup = "Structural";
            }

            // Keeps the requested category only if the current group contains it. Otherwise the
            // first category is used, so "Roofs" asked for under the Systems group falls back to
            // the first MEP name.
            if (currentCategory != null
                && CurrentCategoriesInGroup.Contains(currentCategory))
            {
                CurrentCategory = currentCategory;
            }
            else
            {
                CurrentCategory = CurrentCategoriesInGroup.FirstOrDefault();
            }
        }

        static List<string> GetAvailableCategoryGroups()
        {
            return new List<string>
            {
             "Structural",
             "Systems",
            };
        }
        /// <summary>
        /// Looks up display names for nine host categories in HostCategoryToNameMapFull and returns
        /// them sorted alphabetically.
        /// </summary>
        public static List<string> GetStructuralCategories()
        {
            var categoryTranslateMap = SmartDetailSupportedCategories.HostCategoryToNameMapFull;

            return
                new List<string>
                {
                    categoryTranslateMap[Autodesk.Revit.DB.BuiltInCategory.OST_Walls],
                    categoryTranslateMap[Autodesk.Revit.DB.BuiltInCategory.OST_Parts],
                    categoryTranslateMap[Autodesk.Revit.DB.BuiltInCategory.OST_StructuralFraming],
                    categoryTranslateMap[Autodesk.Revit.DB.BuiltInCategory.OST_GenericModel],
                    categoryTranslateMap[Autodesk.Revit.DB.BuiltInCategory.OST_CurtainWallPanels],
                    categoryTranslateMap[Autodesk.Revit.DB.BuiltInCategory.OST_StructuralColumns],
                    categoryTranslateMap[Autodesk.Revit.DB.BuiltInCategory.OST_StructuralFoundation],
                    categoryTranslateMap[Autodesk.Revit.DB.BuiltInCategory.OST_Floors],
                    categoryTranslateMap[Autodesk.Revit.DB.BuiltInCategory.OST_Roofs],
                }
                    .OrderBy(s => s).ToList();
        }

        /// <summary>
        /// Seven MEP run categories plus any fitting categories, sorted as one list, so fittings
        /// sit among the runs instead of after them.
        /// </summary>
        public static List<string> GetMepSystemsCategories()
        {
            var categoryTranslateMap = SmartDetailSupportedCategories.HostCategoryToNameMapFull;

            var result = new List<string>
            {
                categoryTranslateMap[Autodesk.Revit.DB.BuiltInCategory.OST_DuctCurves],
                categoryTranslateMap[Autodesk.Revit.DB.BuiltInCategory.OST_PipeCurves],
                categoryTranslateMap[Autodesk.Revit.DB.BuiltInCategory.OST_CableTray],
                categoryTranslateMap[Autodesk.Revit.DB.BuiltInCategory.OST_Conduit],
                categoryTranslateMap[Autodesk.Revit.DB.BuiltInCategory.OST_FabricationDuctwork],
                categoryTranslateMap[Autodesk.Revit.DB.BuiltInCategory.OST_FabricationPipework],
                categoryTranslateMap[Autodesk.Revit.DB.BuiltInCategory.OST_FabricationContainment],
            };

            result.AddRange(GetMepSystemsFittingsCategories());

            return result.OrderBy(s => s).ToList();
        }

        /// <summary>
        /// Maps categories to display names when translate is true, or to default folder names
        /// otherwise. Categories missing from the chosen map are skipped, and a null list gives an
        /// empty result. For example, [OST_Walls, INVALID] gives one name when INVALID is not in
        /// the map.
        /// </summary>
        public static List<string> GetCategoriesFolderNames(List<Autodesk.Revit.DB.BuiltInCategory> bics, bool translate = false)
        {
            List<string> folderNames = new List<string>();

            if (bics != null)
            {
                var supported = translate
                    ? SmartDetailSupportedCategories.HostCategoryToNameMapFull
                    : SmartDetailSupportedCategories.HostCategoryToDefaultPathFolderNameMapFull;

                foreach (Autodesk.Revit.DB.BuiltInCategory bic in bics)
                {
                    if (supported.TryGetValue(bic, out string folder))
                        folderNames.Add(folder);
                }
            }

            return folderNames;
        }

        /// <summary>
        /// Uses the global EnableMepFittings switch to decide whether fitting categories are
        /// included.
        /// </summary>
        public static List<string> GetMepSystemsFittingsCategories()
        {
            return
                GetMepSystemsFittingsCategories(SmartDetailSupportedCategories.EnableMepFittings);
        }

        /// <summary>
        /// Gives the display names of four fitting categories when enabled, and a new empty list
        /// otherwise.
        /// </summary>
        public static List<string> GetMepSystemsFittingsCategories(bool enableMepFittings)
        {
            if (enableMepFittings)
            {
                var categoryTranslateMap = SmartDetailSupportedCategories.HostCategoryToNameMapFull;

                return new List<string>
                {
                    categoryTranslateMap[Autodesk.Revit.DB.BuiltInCategory.OST_CableTrayFitting],
                    categoryTranslateMap[Autodesk.Revit.DB.BuiltInCategory.OST_ConduitFitting],
                    categoryTranslateMap[Autodesk.Revit.DB.BuiltInCategory.OST_DuctFitting],
                    categoryTranslateMap[Autodesk.Revit.DB.BuiltInCategory.OST_PipeFitting]
                };
            }

            return new List<string>();
        }
    }

    /// <summary>
    /// Converts between SelectCategory values and Revit BuiltInCategory values using
    /// DetailCategoryToNameMap.
    /// </summary>
    public static class SelectCategoryExtensions
    {
        /// <summary>
        /// Scans the map in order and returns only the first key whose value equals enu. If none
        /// matches, allcategories gives every key in the map and any other value gives a single
        /// INVALID.
        /// </summary>
        public static List<Autodesk.Revit.DB.BuiltInCategory> ToBuiltinCategories(this SelectCategory enu)
        {
            foreach (var map in SmartDetailSupportedCategories.DetailCategoryToNameMap)
            {
                if (map.Value == enu)
                    return new List<Autodesk.Revit.DB.BuiltInCategory> { map.Key };
            }

            // Fallback 
            if (enu == SelectCategory.allcategories)
                return SmartDetailSupportedCategories.DetailCategoryToNameMap.Keys.ToList();

            else
                return new List<Autodesk.Revit.DB.BuiltInCategory> { Autodesk.Revit.DB.BuiltInCategory.INVALID };
        }

        /// <summary>
        /// True for the four fitting values: cable tray, duct, pipe and conduit.
        /// </summary>
        public static bool IsFitting(this SelectCategory enu)
        {
            return enu == SelectCategory.CableTrayFitting
                || enu == SelectCategory.DuctFitting
                || enu == SelectCategory.PipeFitting
                || enu == SelectCategory.ConduitFitting;
        }

        public static bool IsMechanicalEquipment(this SelectCategory enu)
        {
            return enu == SelectCategory.MechanicalEquipment;
        }

        /// <summary>
        /// Reverse lookup through DetailCategoryToNameMap. An unmapped category gives
        /// allcategories, so passing the result through ToBuiltinCategories gives every mapped key,
        /// not the original category.
        /// </summary>
        public static SelectCategory ToSelectCategory(this Autodesk.Revit.DB.BuiltInCategory bic)
        {
            if (SmartDetailSupportedCategories.DetailCategoryToNameMap.ContainsKey(bic))
                return SmartDetailSupportedCategories.DetailCategoryToNameMap[bic];
            else
                return SelectCategory.allcategories;
        }
    }
}
