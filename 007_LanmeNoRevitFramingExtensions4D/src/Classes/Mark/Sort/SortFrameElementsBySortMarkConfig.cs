/*
 * Runs the frame-level numbering steps selected in a numbering setup, then the user's sort-mark
 * configurations for structural framing and structural connections. The constructor first makes
 * sure framing and connections each have at least one step selected. ProccessAllFrames then walks
 * the selected SortAndNumbering items in list order and sends each one to its marker or manager,
 * using element sets from the shared frames cache. The active view is refreshed after every step.
 * A step that returns Failed stops the run, and the progress bar is hidden on every exit.
 */
using System;
using System.Linq;
using LanmeNo.CollectionExtensions;
using LanmeNo.ElementUtils;
using LanmeNo.Repository.Common;
using LanmeNo.Revit.Extentions.Common.Controls.SortMarkClasses;
using LanmeNo.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
using LanmeNo.Revit.Extentions.Common.Controls.SortMarkClasses.MultiConfig;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark.Numbering;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark.Sort.Number;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Ac.Mui;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Mark.Sort
{
    public class SortFrameElementsBySortMarkConfig
    {
        private readonly Document _doc;
        private readonly string _libraryPath;

        /// <summary>
        /// Source of the selected steps and configuration groups; the constructor may change its
        /// selections.
        /// </summary>
        private readonly NumberingSetupConfiguration _numberingSetupConfiguration;

        /// <summary>
        /// Frames, frame elements, parts and details collected before the run and shared by every
        /// step, so all steps work on the same element sets.
        /// </summary>
        private readonly NumberingSetupFramesCache _framesCahce;
        private readonly string _progressCaption;



        public SortFrameElementsBySortMarkConfig(
            NumberingSetupConfiguration config,
            Document doc,
            string libraryPath, string progressCaption,
            NumberingSetupFramesCache framesCahce)
        {
            _progressCaption = progressCaption;
            _doc = doc;
            _libraryPath = libraryPath;
            _numberingSetupConfiguration = config;
            _framesCahce = framesCahce;
            
            // Must run before ProccessAllFrames so the steps it selects are included; it changes
            // the caller's setup object in place.
            IfConfigEmptyNumberByDefault(_numberingSetupConfiguration);
        }

        public Result ProccessAllFrames()
        {
            // Opens the bar only when it is not already shown, so an operation that is already
            // running keeps its caption.
            if (!ProgressBar.Progress.IsShown)
            {
                ProgressBar.Progress.Show(_progressCaption, true);
                ProgressBar.Progress.ShowCancelButton();
            }

            try
            {
                // Steps run in the order the items appear in the list; the lazy query is evaluated
                // once by the loop below.
                var sortAndNumber = _numberingSetupConfiguration.SortAndNumbering.Items.Where(x => x.IsSelected);

                foreach (var selItem in sortAndNumber)
                {
                    switch (selItem.Item)
                    {
                        // Writes CNC marking positions for all frames, grouped by host; a Failed
                        // result ends the whole run.
                        case SortAndNumberingType.WritePossitionForCncMark:
                        {
                            if (FramingCncMarking
                                .GetCncMarker(new UIDocument(_doc))
                                .WriteCncPositionsForMarking(_framesCahce.AllFramesByHost, false) == Result.Failed)
                            {
                                return Result.Failed;
                            }

                            break;
                        }

                        // Marks the cached project details, passing the library path and a
                        // localized status caption.
                        case SortAndNumberingType.SortStrConnectionsByMark:
                        {
                            if (FrameDetailsSortMarker.
                                GetFrameDetailsSortMarker(_doc, _framesCahce.AllProjectDetails, _libraryPath,
                                    FramingLocalizationUtils.GetString("cSortAssemblyStrConnectionsByMark")).
                                SortMark() == Result.Failed)
                            {
                                return Result.Failed;
                            }

                            break;
                        }

                        // The three framing sort steps pass the same arguments (parts by host,
                        // elements by host and all frame elements) and differ only in the marker
                        // they build: by id, by wall mark or by assembly name.
                        case SortAndNumberingType.SortStrFramingById:
                        {
                            //All elements
                            if (
                                FrameElementsSortMarker.
                                    GetStrFamingByIdSortMarker(_doc, _libraryPath,
                                        FramingLocalizationUtils.GetString("labelSortStrFramingById")).
                                    SortMark(_framesCahce.AllFramesPartsByHost,
                                        _framesCahce.AllFramesElementsByHost,
                                        _framesCahce.AllFrameElementsInProject) == Result.Failed)
                            {
                                return Result.Failed;
                            }

                            break;
                        }

                        case SortAndNumberingType.SortStrFramingByWallMark:
                        {
                            //All elements
                            if (
                                FrameElementsSortMarker.
                                    GetStrFamingByMarkSortMarker(_doc, _libraryPath,
                                        FramingLocalizationUtils.GetString("cSortAssemblyElementsByMark")).
                                    SortMark(_framesCahce.AllFramesPartsByHost,
                                        _framesCahce.AllFramesElementsByHost,
                                        _framesCahce.AllFrameElementsInProject) == Result.Failed)
                            {
                                return Result.Failed;
                            }

                            break;
                        }

                        case SortAndNumberingType.SortStrFramingByAssemblyName:
                        {
                            //All elements
                            if (
                                FrameElementsSortMarker.GetStrFamingByAssemblyNameSortMarker(_doc, _libraryPath,
                                        FramingLocalizationUtils.GetString("cSortStructuralFramingByAssemblyName")).
                                    SortMark(_framesCahce.AllFramesPartsByHost,
                                        _framesCahce.AllFramesElementsByHost,
                                        _framesCahce.AllFrameElementsInProject) == Result.Failed)
                            {
                                return Result.Failed;
                            }

                            break;
                        }


                        // A new manager is created for this step and numbers the elements of every
                        // frame in the project from start to end.
                        case SortAndNumberingType.SortStructuralFramingFromStartToEnd:
                        {
                            var m = new SortNumberElementsInFrameManager(_doc,
                                FramingLocalizationUtils.GetString("cNumberFrameElements"));
                            if (m.SortNumberElementsFromStartToEnd(_framesCahce.AllFramesInProject) == Result.Failed)
                            {
                                return Result.Failed;
                            }

                            break;
                        }
                    }

                    // The view shows the marks written by this step before the next step starts.
                    Refresh();
                }

                // Framing configurations run before connection configurations, and both run only
                // after all selected numbering steps; a Failed result from either stops the run.
                if (ApplySortMarkConfigurations(_numberingSetupConfiguration.SortStrFamings,
                    BuiltInCategory.OST_StructuralFraming,
                    Localization.GetString("labelSortMarkStructuralFramingsOptions")) == Result.Failed)
                    return Result.Failed;

                if (ApplySortMarkConfigurations(_numberingSetupConfiguration.SortStrConnections,
                    BuiltInCategory.OST_StructConnections,
                    Localization.GetString("labelSortMarkStructuralConnectionsOptions")) == Result.Failed)
                    return Result.Failed;
            }
            catch
            {
                return Result.Failed;
            }
            finally
            {
                // Runs on every exit path, including each early Failed return.
                if (ProgressBar.Progress.IsShown)
                    ProgressBar.Progress.Hide();
            }

            return Result.Succeeded;
        }

        /// <summary>
        /// Uses the same GUID-then-name lookup as the parts sorter, but selections that do not
        /// resolve are simply skipped, and nothing runs when the group has no selection.
        /// </summary>
        private Result ApplySortMarkConfigurations(SortElementsBySortMarkConfiguration groupOfSortMarkConfigurations,
            BuiltInCategory bic, string statusPreffix)
        {
            if (groupOfSortMarkConfigurations.Items.Any(x => x.IsSelected))
            {
                var repository = new SMConfigRepository(
                    _numberingSetupConfiguration.LinkToSortMark.GetPath(), Category.GetCategory(_doc, bic));

                foreach (var activeConfiguration in groupOfSortMarkConfigurations.Items.Where(x => x.IsSelected))
                {
                    var configDef =
                        repository.Configurations.FirstOrDefault(x =>
                            x.Item.GUID == activeConfiguration.Item.Id) ??
                        repository.Configurations.FirstOrDefault(x =>
                            x.Item.ConfigurationName == activeConfiguration.Item.Name);


                    if (configDef != null)
                    {
                        // The marker gets the status text built from the prefix and the quoted
                        // configuration name, for example prefix. "Config A".
                        FrameElementsSortMarkerBySmConfig fSortMarker =
                            new FrameElementsSortMarkerBySmConfig(configDef.Item, bic, _doc,
                                statusPreffix + ". " + string.Format("\"{0}\"", configDef.Item.ConfigurationName));

                        // Connections are marked over the cached project details, and cancellation
                        // is checked afterwards: if the user pressed cancel while the bar is
                        // shown, the method returns Failed and the run stops.
                        if (bic == BuiltInCategory.OST_StructConnections)
                        {
                            ProgressBar.Progress.SetStatus(statusPreffix + ". " +
                                                                 string.Format("\"{0}\"", configDef.Item.ConfigurationName));

                            fSortMarker.SortMark(_framesCahce.AllProjectDetails.ToList());

                            if (ProgressBar.Progress.IsShown)
                                if (ProgressBar.Progress.WasTerminatedByUser)
                                    return Result.Failed;
                        }
                        else
                        {
                            // Framing is marked over all frame elements and the elements grouped
                            // by host, and this marker reports Failed itself.
                            if (fSortMarker.SortMarkFramingElements(_framesCahce.AllFrameElementsInProject,
                                _framesCahce.AllFramesElementsByHost) == Result.Failed)
                                return Result.Failed;
                        }

                        Refresh();
                    }
                }
            }

            return Result.Succeeded;
        }

        /// <summary>
        /// Redraws the active view of the document.
        /// </summary>
        private void Refresh()
        {
            DocumentRefreshUtils.RefreshActiveView(_doc);
        }

        /// <summary>
        /// Example: if no selected step is framing related and no framing configuration is
        /// selected, SortStrFramingById is selected. Separately, if nothing connection related is
        /// selected, SortStrConnectionsByMark is selected, so a setup with only a framing
        /// configuration still gains the connections step. A null setup is left unchanged.
        /// </summary>
        private void IfConfigEmptyNumberByDefault(NumberingSetupConfiguration config)
        {
            if (config != null)
            {
                var selectedSortNumber =
                    config.SortAndNumbering.Items.Where(x => x.IsSelected).ToList();

                // Framing counts as already chosen when a selected step is framing related or any
                // framing configuration is selected; connections are checked the same way below.
                bool framingConfigPreselected =
                    selectedSortNumber.Any(x => x.Item.IsStrFramingRelated()) ||
                    config.SortStrFamings.Items.Any(x => x.IsSelected);

                bool connectionConfigPresslcted =
                    selectedSortNumber.Any(x => x.Item.IsStrConnectionsRelated()) ||
                    config.SortStrConnections.Items.Any(x => x.IsSelected);

                if (!framingConfigPreselected)
                {
                    config.SortAndNumbering.Items
                        .Where(x => x.Item == SortAndNumberingType.SortStrFramingById)
                        .ForEachExt(x => { x.IsSelected = true; });
                }

                if (!connectionConfigPresslcted)
                {
                    config.SortAndNumbering.Items
                        .Where(x => x.Item == SortAndNumberingType.SortStrConnectionsByMark)
                        .ForEachExt(x => { x.IsSelected = true; });
                }
            }
        }
    }
}
