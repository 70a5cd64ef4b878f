/*
 * Assigns sort marks to the model's parts. The public constructor loads the document's default
 * numbering setup. Process collects the parts that match the tool's built-in category, copies each
 * part's host Mark onto it, and then runs every selected configuration in the setup's parts group
 * over them. When none is selected, it runs the parts configuration from the component library
 * instead. A progress bar with a cancel button surrounds the work when no bar is already open.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils.PartUtilities;
using LanmeNo.Repository.Common;
using LanmeNo.Revit.Extentions.Common.Controls.SortMarkClasses;
using LanmeNo.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
using LanmeNo.Revit.Extentions.Common.Controls.SortMarkClasses.Controllers;
using LanmeNo.Revit.Extentions.Common.Controls.SortMarkClasses.MultiConfig;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark.Numbering;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Utilities.AppDomainUtils;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Mark.Sort
{
    public class PartsSorter
    {
        private readonly Document _doc;

        /// <summary>
        /// Setup whose SortParts group chooses the configurations and whose LinkToSortMark gives
        /// the folder they are loaded from; when it is null, Process does nothing and returns
        /// Succeeded.
        /// </summary>
        private readonly NumberingSetupConfiguration _numberingSetupConfiguration;

        private readonly string _progressCaption;

        /// <summary>
        /// Delegates to the private constructor with the default setup from the document's
        /// numbering repository, so a missing default leaves this sorter with nothing to do.
        /// </summary>
        public PartsSorter(Document doc)
            :
            this(doc, NumberingSetupRepository.GetRepository(doc).GetDefaultConfiggg())
        {
        }

        private PartsSorter(Document doc, NumberingSetupConfiguration numberingSetupConfiguration)
        {
            _doc = doc;
            _numberingSetupConfiguration = numberingSetupConfiguration;
            _progressCaption = FramingLocalizationUtils.GetString("globalCaptionPartsSortMark");
        }

        public Result Process()
        {
            if (_numberingSetupConfiguration != null)
            {
                // The bar is opened only when it is not already shown, so an outer operation that
                // opened it keeps its caption.
                var progressOpenedHere = !ProgressBar.Progress.IsShown;
                if (progressOpenedHere)
                {
                    ProgressBar.Progress.Show(_progressCaption, true);
                    ProgressBar.Progress.ShowCancelButton();
                }

                try
                {
                    var parts = GetAllProjectParts(_doc);

                    if (Process(parts) == Result.Failed)
                        return Result.Failed;
                }
                catch
                {
                    return Result.Failed;
                }
                finally
                {
                    // Runs on every exit path, including the early Failed return.
                    if (progressOpenedHere && ProgressBar.Progress.IsShown)
                        ProgressBar.Progress.Hide();
                }
            }

            return Result.Succeeded;
        }

        /// <summary>
        /// Can also be called directly with a list the caller chooses; each element is cast to Part
        /// and given its host's Mark before any configuration runs, so the copied value is already
        /// on every part when sorting starts.
        /// </summary>
        public Result Process(List<Element> parts)
        {
            parts.ForEach(x =>
            {
                var part = x as Part;

                CopyHostSortMarkParameterFromHostToPart(part);
            });

            return ApplySortMarkConfigurations(_numberingSetupConfiguration.SortParts, BuiltInCategory.OST_Parts, parts);
        }

        public static void CopyHostSortMarkParameterFromHostToPart(Part p)
        {
            // Parts for which no host is returned are left unchanged.
            var part = PartUtilities.GetPartsHost(p);

            if (part != null)
            {
                FramingSortMarkUtils.SetFMHostMemberSortMark(
                    FramingParameterUtils.GetParameterValueAsString(part,
                            BuiltInParameter.ALL_MODEL_MARK), p);
            }
        }

        private List<Element> GetAllProjectParts(Document doc)
        {
            // Keeps only parts whose value for this parameter id equals the id of the tool's
            // built-in category, compared with a numeric-equality rule; element types are excluded
            // by the collector.
            var pValProvider = new ParameterValueProvider(ElementIdWrapper.Create(-1001140L));
            var pfnrEvaluator = new FilterNumericEquals();
            var pFilter = new ElementParameterFilter(
                new FilterElementIdRule(pValProvider, pfnrEvaluator,
                    ElementIdWrapper.Create((long)GLOBAL_STATE.GetBuiltinCategoryOfTool())));

            var parts =
                new FilteredElementCollector(doc).OfCategory(BuiltInCategory.OST_Parts)
                    .WhereElementIsNotElementType()
                    .WherePasses(pFilter).ToList();

            return parts;
        }

        private Result ApplySortMarkConfigurations(SortElementsBySortMarkConfiguration groupOfSortMarkConfigurations,
            BuiltInCategory bic,
            List<Element> hosts)
        {
            // Each selected configuration runs in list order over the same full list of parts.
            if (groupOfSortMarkConfigurations.Items.Any(x => x.IsSelected))
                if (hosts.Any())
                {
                    // Loads the configurations for the given category from the folder linked in
                    // the setup.
                    var repository = new SMConfigRepository(
                        _numberingSetupConfiguration.LinkToSortMark.GetPath(), Category.GetCategory(_doc, bic));

                    foreach (var activeConfiguration in groupOfSortMarkConfigurations.Items.Where(x => x.IsSelected))
                    {
                        // Looks up by configuration GUID first and falls back to the name, so an
                        // entry whose id differs but whose name matches is still used; if neither
                        // matches, SortMark gets null and that selection is skipped.
                        var configDef =
                            repository.Configurations.FirstOrDefault(x => x.Item.GUID == activeConfiguration.Item.Id) ??
                            repository.Configurations.FirstOrDefault(x => x.Item.ConfigurationName == activeConfiguration.Item.Name);

                        SortMark(hosts, configDef?.Item);
                    }
                }

            // The library default is used only when nothing in the group is selected; if
            // selections exist but none of them resolve, no sorting takes place.
            if (hosts.Any())
                if (!groupOfSortMarkConfigurations.Items.Any(x => x.IsSelected))
                    SortByConfigurationInLibrary(hosts);

            return Result.Succeeded;
        }

        private void SortMark(List<Element> hosts, SMConfig smConfig)
        {
            if (smConfig != null)
            {
                ProgressUtilities.SetStatus(_progressCaption + ". " + string.Format("\"{0}\"", smConfig.ConfigurationName));
                // A copy of the list is passed, and the out value is discarded.
                SMNumbering.SortMarkElements(new DocumentContainer(new UIApplication(_doc.Application), false, true),
                    hosts.ToList(),
                    smConfig, out _);
            }
        }

        private void SortByConfigurationInLibrary(List<Element> hosts)
        {
            SMConfig smc = GetDefaultConfigFromLibrary();

            if (smc != null)
                SortMark(hosts, smc);
        }

        /// <summary>
        /// Reads the parts configuration file from the metric or imperial component library folder;
        /// any failure to read or deserialize returns null, and the caller then skips sorting.
        /// </summary>
        private static SMConfig GetDefaultConfigFromLibrary()
        {
            SMConfig smc = null;

            try
            {
                smc =
                    new SMConfigRepository().
                        DeserializeSingleSmConfigurationFromPath(Path.Combine(ConfigAppDomain.GetComponentLibaryPathToMetricOrImperial(),
                            "PelreLia.Revit.BID.SortMark.Config.SMConfig-Parts-FM SortMark.xml"));
            }
            catch
            {
            }

            return smc;
        }
    }
}
