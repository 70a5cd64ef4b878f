/*
 * Works out which CNC export configuration each frame host gets. Select checks the hosts for a
 * configuration parameter, and optionally their assembly parts too. It shows a selection dialog
 * built from these findings and returns the user's choice as a ViewModelResult.
 * CollectConfigsForFrames turns that choice into host/configuration pairs: it reads each host's
 * parameter and asks the user to map hosts that lack one, or it gives every frame a single default
 * configuration. CollectConfigsForParts later fills per-part configurations on CNC frames that
 * have already been built.
 */
using LanmeNo.CncWood.ExporterConfiguration;
using LanmeNo.CncWood.ExporterConfiguration.ConfigSelection.View;
using LanmeNo.CncWood.ExporterConfiguration.ConfigSelection.ViewModel;
using LanmeNo.CncWood.ExporterConfiguration.ExportConfigMapping;
using LanmeNo.CncWood.Service.Frame;
using LanmeNo.CncWood.Service.Frame.CncFrameCreator;
using LanmeNo.CncWood.Service.Frame.LayeredFrame;
using LanmeNo.CommonControls.UI.RepositoriesUI;
using LanmeNo.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.Repository;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.Parts;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Utilities;
using LanmeNo.Wpf.Extensions.Base;
using LanmeNo.CollectionExtensions;

using Autodesk.Revit.DB;

using Ac.Mui;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace LanmeNo.CncWood.BuisnessLogic.Export
{
    class ExportConfigurationSelector
    {
        /// <summary>
        /// Candidate parameter names, looked up at instance or type level. The provider is built
        /// from this list, so replacing the list must also rebuild the provider, as
        /// SetConfigParameterNames does.
        /// </summary>
        List<string> _configurarionParameterNames = new List<string>() { 
            "CNC Export Configuration",
            "CNC Export Configuration Name"
        };

        private ExportConfigurationSelector() { }
        private readonly DocumentContainer _docH;
        private bool _checkForConfigInParts;
        /// <summary>
        /// Resolves a configuration from an element's parameter or from a configuration value. It
        /// is built from _docH and the parameter names current at construction.
        /// </summary>
        private FrameAnalyzerConfigProviderByElement _frameAnalyzerConfigProviderByElement;

        private ExportConfigurationSelector(DocumentContainer docH)
        {
            this._docH = docH;
            _frameAnalyzerConfigProviderByElement = new FrameAnalyzerConfigProviderByElement(
                _docH,
                _configurarionParameterNames);
        }
        /// <summary>
        /// The provider starts with the two default parameter names. Chain the Set methods after
        /// this call to change the behaviour.
        /// </summary>
        public static ExportConfigurationSelector Create(DocumentContainer docH)
        {
            return new ExportConfigurationSelector(docH);
        }
        /// <summary>
        /// When true, Select also searches the assembly parts of the hosts, but only if the hosts
        /// alone do not yield a non-blank configuration value. Returns this for chaining.
        /// </summary>
        public ExportConfigurationSelector SetCheckForConfigInParts(bool checkForConfigInParts)
        {
            this._checkForConfigInParts = checkForConfigInParts;
            return this;
        }
        /// <summary>
        /// Rebuilds the provider so that later Provide calls read the new names rather than the old
        /// ones. Returns this for chaining.
        /// </summary>
        public ExportConfigurationSelector SetConfigParameterNames(List<string> configurarionParameterNames)
        {
            this._configurarionParameterNames = configurarionParameterNames;
            _frameAnalyzerConfigProviderByElement = new FrameAnalyzerConfigProviderByElement(
                _docH,
                _configurarionParameterNames);
            return this;
        }

        public ViewModelResult Select(List<WallAndFrames> frames)
        {
            // True if at least one host carries any of the named parameters; the next line is true
            // if at least one host has a non-blank value for one.
            var hasConfigForHosts = frames.Any(he => he.FrameHost.ParentHost.GetParameter_InstanceOrType(_configurarionParameterNames) != null);
            var hasConfigValueForAtleastOneHost = frames.Any(he => !string.IsNullOrWhiteSpace(he.FrameHost.ParentHost.GetParameter_InstanceOrType(_configurarionParameterNames).GetParameterValueAsStringNotNullable("")));

            if (_checkForConfigInParts)
            {
                //cucek i części - jeżeli nie ma na samym host
                if (!hasConfigValueForAtleastOneHost || !hasConfigForHosts)
                {
                    // Both flags only move from false to true here, through the |= operator. The
                    // loop stops at the first frame after which some host or part has given a
                    // non-blank value, so any later frames are not searched.
                    foreach (var frame in frames)
                    {
                        var partsOfHost = AssemblyPartsByConfigUtilities.GetAllParts(frame.FrameHost.ParentHost);
                        hasConfigForHosts |= partsOfHost.Any(part => part.GetParameter_InstanceOrType(_configurarionParameterNames) != null);
                        hasConfigValueForAtleastOneHost |= partsOfHost.Any(part => !string.IsNullOrWhiteSpace(part
                                .GetParameter_InstanceOrType(_configurarionParameterNames)
                                .GetParameterValueAsStringNotNullable(""))
                            );
                        if (hasConfigValueForAtleastOneHost)
                            break;
                    }
                }
            }

            // Both flags go to the view model. The dialog title is localized, with an English
            // fallback.
            var configSelectionViewModel = new ExportConfigSelectionViewModel(_docH, hasConfigForHosts, hasConfigValueForAtleastOneHost);
            var configSelectionView = new ConfigSelectionViewShower<ExportConfiguration>();

            return configSelectionView.ShowConfigSelection(
                configSelectionViewModel,
                Ac.Mui.Localization.GetString("labelSelectCNCExportConfiguration", "Select CNC Export Configuration"));
        }

        /// <summary>
        /// ByConfigParameter pairs each frame with the configuration read from its host. Any other
        /// result pairs every frame with one default configuration.
        /// </summary>
        public List<WallAndFramesWithConfig> CollectConfigsForFrames(
            ViewModelResult configSelectionResult,
            List<WallAndFrames> frames)
        {
            List<WallAndFramesWithConfig> framesWithConfigs = new List<WallAndFramesWithConfig>();
            try
            {
                if (configSelectionResult == ViewModelResult.ByConfigParameter)
                {
                    var elementsWithoutConfig = new List<WallAndFrames>();
                    foreach (var item in frames)
                    {
                        var config = _frameAnalyzerConfigProviderByElement.Provide(item.FrameHost.ParentHost);
                        if (config != null)
                        {
                            framesWithConfigs.Add(new WallAndFramesWithConfig(item, config));
                        }
                        else
                        {
                            elementsWithoutConfig.Add(item);
                        }
                    }//foreach item

                    // Hosts with no configuration are sent to the mapping dialog. If that dialog
                    // yields no pairs, the whole method returns null instead of a partial list.
                    // For example, with three hosts of which one is unmapped and the dialog
                    // cancelled, the caller gets null, not two pairs.
                    if (!CollectionUtils.IsNullOrEmptyIList(elementsWithoutConfig))
                    {
                        var tempConfigs = MapConfigsForElements(elementsWithoutConfig);
                        if (!CollectionUtils.IsNullOrEmptyIList(tempConfigs))
                        {
                            framesWithConfigs.AddRange(tempConfigs);
                        }
                        else
                        {
                            return null;
                        }
                    }

                }
                else
                {
                    // A single configuration instance is shared by every frame, so a change made
                    // through one frame affects them all.
                    var config = new FrameAnalyzerConfiguration(_docH, true);
                    foreach (var item in frames)
                    {
                        framesWithConfigs.Add(new WallAndFramesWithConfig(item, config));
                    }
                }
            }
            catch { }
            // Any exception is swallowed, and the pairs gathered up to that point are returned.
            // The result can therefore cover only some of the frames.
            return framesWithConfigs;
        }

        /// <summary>
        /// Shows a modal dialog that lists the hosts whose configuration was not found. It returns
        /// pairs only for rows the user confirmed.
        /// </summary>
        private List<WallAndFramesWithConfig> MapConfigsForElements(List<WallAndFrames> configNotFoundItems)
        {
            List<WallAndFramesWithConfig> framesWithConfigs = new List<WallAndFramesWithConfig>();
            try
            {
                var configMappingView = new ExportConfigMappingView(
                    new ExportConfigMappingViewModel(
                        _docH,
                        configNotFoundItems.Select(x => x.FrameHost.ParentHost).Cast<Element>().ToList(),
                        "CNC Export Configuration"));
                // ShowDialog returns a nullable bool, and only an explicit true continues. False
                // or null leaves the list empty, which makes CollectConfigsForFrames return null.
                var result = configMappingView.ShowDialog();

                if (result == true)
                {
                    foreach (var item in (configMappingView.DataContext as ExportConfigMappingViewModel).Items.ToList())
                    {
                        // Dialog rows are matched back to frames by the host's UniqueId. A row
                        // with no match, or whose configuration the provider cannot resolve, is
                        // dropped.
                        var wallAndFrame = configNotFoundItems.Find(x => x.FrameHost.ParentHost.UniqueId == item.E.UniqueId);
                        if (wallAndFrame != null)
                        {
                            // The chosen configuration passes through ManageConfigBySaw and is
                            // written back into the row before the provider resolves it.
                            item.CurrentConfig = ExportConfiguration.ManageConfigBySaw(item.CurrentConfig);
                            var config = _frameAnalyzerConfigProviderByElement.Provide(item.CurrentConfig);
                            if (config != null)
                            {
                                framesWithConfigs.Add(new WallAndFramesWithConfig(wallAndFrame, config));
                            }
                        }
                    }//foreach item
                }
            }
            catch (Exception)
            {
            }
            return framesWithConfigs;
        }

        /// <summary>
        /// For each part, adds a configuration keyed by the part's UniqueId, but only when no entry
        /// exists yet. Existing entries are kept and repeated calls add no duplicate keys. Parts
        /// with no resolvable configuration are left out. An exception silently ends the pass, and
        /// entries added before it remain.
        /// </summary>
        public void CollectConfigsForParts(List<ICncFrame> framesForExport)
        {
            try
            {
                foreach (var item in framesForExport)
                {
                    if (item.FrameAllParts.IsNotEmpty())
                    {
                        // The foreach casts each item to Part, so a non-Part element throws
                        // InvalidCastException, which the outer catch absorbs.
                        foreach (Part part in item.FrameAllParts)
                        {
                            if (!item.FrameAnalyzerConfig.SeparatePartsConfig.ContainsKey(part.UniqueId))
                            {
                                var config = _frameAnalyzerConfigProviderByElement.Provide(part);
                                if (config != null)
                                {
                                    item.FrameAnalyzerConfig.SeparatePartsConfig.Add(part.UniqueId, config);
                                }
                            }
                        }
                    }
                }// foreach item
            }
            catch { }
        }
    }
}
