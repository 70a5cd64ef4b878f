/*
 * Resolves which workshop configuration to use when assemblies are created from framed hosts or
 * when an existing assembly instance is updated. Both public entry points fall back to the
 * repository default and open a modal picker only when the repository holds more than one
 * configuration. The creation path skips the picker when every host names a configuration in its
 * "Smart Assembly Configuration" parameter. The update path first checks a per-instance cache
 * keyed by assembly type name, then the configuration stored on the assembly. Every path reads
 * configurations through the lazily loaded repository.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ac.Mui;
using LanmeNo.Common.UI;
using LanmeNo.CompoundStructureExtensions.Classes;
using LanmeNo.ElementUtils;
using LanmeNo.ProgressBar;
using LanmeNo.Repository;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Persistance;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.InserdDetailsDialog;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.Managers;
using LanmeNo.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using LanmeNo.Revit.FramingExtensions4D.Forms;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartAssemblies;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly
{
    public class FrameAssemblyConfigurationSystem
    {
        /// <summary>
        /// Loaded on first use by the ConfigurationsRepository property and kept for the lifetime
        /// of this instance.
        /// </summary>
        private AssemblyViewConfigRepository _configurationsRepository;
        private readonly Document _doc;

        /// <summary>
        /// Maps an assembly type name to a configuration name, so assemblies of the same type are
        /// resolved once and the picker is not shown again for them.
        /// </summary>
        private readonly Dictionary<string, string> _assemblyTypeNameToConfigurationAlreadyResolved;
        public FrameAssemblyConfigurationSystem(Document doc)
        {
            _doc = doc;
            _assemblyTypeNameToConfigurationAlreadyResolved=new Dictionary<string, string>();
        }

        /// <summary>
        /// Fetches the repository for the document the first time it is read and returns the same
        /// object afterwards.
        /// </summary>
        AssemblyViewConfigRepository ConfigurationsRepository
        {
            get
            {
                if (_configurationsRepository == null)
                {
                    _configurationsRepository = AssemblyViewConfigRepository.GetRepository(_doc);
                }

                return _configurationsRepository;
            }
        }

        /// <summary>
        /// When every host has a predefined configuration, the picker is skipped and the repository
        /// default is returned. With one configuration or fewer, the default is likewise returned
        /// without asking.
        /// </summary>
        public IWorkShopmanager GetAssemblyConfigFramingTools(List<WallAndFrames> frameHosts)
        {
            bool askForPickConfiguration = AskForToPickConfiguration();
            if (askForPickConfiguration)
            {
                // Stops at the first host whose parameter yields no configuration, for example an
                // empty parameter, because one such host is enough to require the picker.
                bool allPredefined=true;
                foreach (var frameHost in frameHosts)
                {
                    allPredefined = allPredefined && GetPredefinedAssemblyConfigurationFromTypeParameter(frameHost.FrameHost.DirectFrameHost)!=null;

                    if (!allPredefined)
                    {
                        break;
                    }

                }
                if (allPredefined)
                {
                    askForPickConfiguration = false;
                }
            }
            // Null when the repository has no default; it is still passed to the picker as the
            // preselected entry.
            IWorkShopmanager configManager = ConfigurationsRepository.GetDefaultConfig()?.Item;

            if (askForPickConfiguration)
            {
                configManager = this.PickConfiguration(configManager, false);
            }

            return configManager;
        }
        /// <summary>
        /// Opens the create/update dialog preselected with conf's name. OK returns the chosen
        /// configuration and persists its name as the new default. Cancel or closing returns null.
        /// </summary>
        private IWorkShopmanager PickConfiguration(IWorkShopmanager conf,bool isUpdate)
        {
            // The progress window is hidden so it does not sit over the modal dialog, and is shown
            // again afterwards only if it was visible before.
            var isShown = Progress.IsShown;
            if (isShown)
            {
                Progress.Hide();
            }
            StartDimensioningVM vm = new StartDimensioningVM(true, this._doc, this.ConfigurationsRepository);
            vm.SelectedInfo.ShowSelectedCounts = false;
            vm.SelectedConfigurationName = conf?.ConfigurationName;
            // Lets the dialog open the workshop configuration editor; the returned name is used to
            // refresh its selection.
            vm.ShowConfigs = (x, y) =>
            {
                return ShowShopDrawingsForm(this._doc, x, y);
            };
            StartCreateWindow window = new StartCreateWindow(vm);
            window.MinWidth = 400;
            window.groupBoxMark.Visibility = System.Windows.Visibility.Collapsed;
            window.DataContext = vm;
            if (isUpdate)
            {
                window.Title = FramingLocalizationUtils.GetString("cUpdateAssemblies");
                window.buttonCreate.Content = Localization.GetString("buttonOK");
            }
            else
            {
                window.Title = Localization.GetString("cCreateAssembly", "Create Assembly");
            }

            RevitOwnerWindowHandler.SetOwner(window);
            window.ShowDialog();
            // A null DialogResult means the window closed without a choice, which is treated the
            // same as cancel.
            if (window.DialogResult != null)
            {
                if (window.DialogResult.Value)
                {
                    // The configuration is read by the name chosen in the dialog and that name is
                    // stored as the default, so the next default lookup returns it.
                    conf = this.ConfigurationsRepository.GetConfiguration(vm.SelectedConfigurationName);
                    this.ConfigurationsRepository.DefaultConfigInfo.ConfigurationName = vm.SelectedConfigurationName;
                    this.ConfigurationsRepository.DefaultConfigInfo.Persist();
                }
                else
                {
                    conf = null;
                }
            }
            else
            {
                conf = null;
            }

            if (isShown)
            {
                Progress.Show();
            }

            return conf;
        }


        /// <summary>
        /// True only with two or more configurations; with one there is nothing to choose.
        /// </summary>
        private bool AskForToPickConfiguration()
        {
            return this.ConfigurationsRepository.Configurations.Count() > 1;
        }

        /// <summary>
        /// Resolution order is: the cache for this assembly type, then the configuration named on
        /// the assembly, then the document default, then the picker if several exist. Only a
        /// non-null result is cached.
        /// </summary>
        public IWorkShopmanager GetAssemblyConfigFramingTools(AssemblyInstance assemblie)
        {
            IWorkShopmanager conf= GetAlreadyResolvedIfPossible(assemblie);
            if (conf != null)
            {
                return conf;
            }

            FrameAssemblyInfo asmInfo= assemblie.Get();
            if (asmInfo.AssemblyConfiguration != null)
            {
                conf = this.ConfigurationsRepository.Configurations.Select(x => x.Item)
                    .FirstOrDefault(x => x.ConfigurationName == asmInfo.AssemblyConfiguration.Name);
                if (conf != null)
                {
                    OnResolved(assemblie, conf);
                    return conf;
                }
            }

            // Reads the default for the assembly's own document through the static accessor
            // instead of the cached repository.
            conf = AssemblyViewConfigRepository.GetDefaultConfig(assemblie.Document);

            bool askAssemblieConfig = this.AskForToPickConfiguration();
            if (askAssemblieConfig)
            {
                conf = this.PickConfiguration(conf, true);
            }
            // When the picker was cancelled, conf is null and nothing is cached, so the next
            // assembly of this type asks again.
            OnResolved(assemblie, conf);
            return conf;
        }

        /// <summary>
        /// The cache holds names only, so each hit looks the configuration up again in the
        /// repository.
        /// </summary>
        private DefaultWorkShopmanager GetAlreadyResolvedIfPossible(AssemblyInstance assemblie)
        {
            if (_assemblyTypeNameToConfigurationAlreadyResolved.ContainsKey(assemblie.AssemblyTypeName))
            {
                return ConfigurationsRepository.GetConfiguration(_assemblyTypeNameToConfigurationAlreadyResolved[assemblie.AssemblyTypeName]);
            }

            return null;
        }

        private void OnResolved(AssemblyInstance assemblie, IWorkShopmanager configuration)
        {
            // The first resolved configuration for a type name wins; later results for the same
            // name are not stored.
            if (configuration != null && !_assemblyTypeNameToConfigurationAlreadyResolved.ContainsKey(assemblie.AssemblyTypeName))
            {
                _assemblyTypeNameToConfigurationAlreadyResolved.Add(assemblie.AssemblyTypeName,configuration.ConfigurationName);
            }
        }


        /// <summary>
        /// The parameter is read from the instance or its type; an empty or whitespace value means
        /// no predefined configuration and gives null.
        /// </summary>
        public DefaultWorkShopmanager GetPredefinedAssemblyConfigurationFromTypeParameter(Element host)
        {
            string conf = host.GetParameterValueInstaceOrTypeAsStringNotNullable("Smart Assembly Configuration");
            if (!string.IsNullOrWhiteSpace(conf))
            {
                return ConfigurationsRepository.GetConfiguration(conf);
            }

            return null;
        }

        /// <summary>
        /// Shows the workshop configuration window modally and reports the dialog result plus the
        /// name of its current configuration. Any exception leaves the matching SMResult field at
        /// its default.
        /// </summary>
        private static SMResult ShowShopDrawingsForm(Document doc, string activeConfigurationName, bool isEditWorkshopConfiguration)
        {
            SMResult result = new SMResult();
            try
            {
                MainWindow window = new FramingWorkshopConfigShower(doc).InitWorkshopDrawingForm(activeConfigurationName, isEditWorkshopConfiguration);
                bool? nullable = window.ShowDialog();
                // Reading the current configuration may fail independently; the dialog result is
                // still reported in that case.
                try
                {
                    result.Last = window.ConfigManager.GetCurentConfig().ConfigurationName;
                }
                catch
                {
                }
                result.ShowResult = nullable;
            }
            catch
            {
            }
            return result;
        }
    }

    

}
