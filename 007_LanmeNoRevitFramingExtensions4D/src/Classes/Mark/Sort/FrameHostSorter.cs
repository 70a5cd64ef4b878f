/*
 * Sorts the marks of frame hosts across the project with the sort-mark configurations named in the
 * document's default numbering setup. Proccess opens a progress window if none is shown, collects
 * every frame host for the tool's category and passes them to ApplySortMarkConfigurations. That
 * method looks up each selected configuration in a repository, by GUID first and then by name, and
 * runs it through SortMark. When no configuration is selected, a library XML file chosen by host
 * kind is used instead. The numbering itself is done by SMNumbering.SortMarkElements.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Utilities;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.ProgressBar;
using LanmeNo.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
using LanmeNo.Revit.Extentions.Common.Controls.SortMarkClasses.Controllers;
using LanmeNo.Revit.Extentions.Common.Controls.SortMarkClasses.MultiConfig;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark.Numbering;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;
using IOPath = System.IO.Path;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Mark.Sort
{
    public class FrameHostSorter
    {
        private readonly Document _doc;
        private readonly NumberingSetupConfiguration _numberingSetupConfiguration;
        /// <summary>
        /// Localized caption, also used as the prefix of every status line set in SortMark.
        /// </summary>
        private readonly string _progressCaption;

        /// <summary>
        /// Loads the default numbering setup stored for this document and uses it for the whole
        /// run.
        /// </summary>
        public FrameHostSorter(Document doc)
        : this(doc, NumberingSetupRepository.GetRepository(doc).GetDefaultConfiggg())
        {
        }

        private FrameHostSorter(Document doc, NumberingSetupConfiguration numberingSetupConfiguration)
        {
            _doc = doc;
            _numberingSetupConfiguration = numberingSetupConfiguration;
            _progressCaption = FramingLocalizationUtils.GetString("globalCaptionFrameHostSortMark");
        }

        public Autodesk.Revit.UI.Result Proccess()
        {
            // With no numbering setup the method does no work and still reports Succeeded.
            if (!this._numberingSetupConfiguration.IsNull())
            {
                // A progress window opened by a caller is reused, but the finally block hides
                // whatever window is shown at exit, including that one.
                if (!Progress.IsShown)
                {
                    Progress.Show(this._progressCaption);
                    Progress.ShowCancelButton();
                }

                try
                {
                    if (ApplySortMarkConfigurations(_numberingSetupConfiguration.SortFrameHosts,
                            GLOBAL_STATE.GetBuiltinCategoryOfTool(),
                            AllProjectFrames.GetAllProjectFrameHostEvenNotFramedSingularCategory(_doc).ToList())
                        == Autodesk.Revit.UI.Result.Cancelled)
                    {
                        return Autodesk.Revit.UI.Result.Cancelled;
                    }
                }
                catch
                {
                    // Any exception while collecting hosts or sorting becomes Failed, and the
                    // finally block still runs.
                    return Autodesk.Revit.UI.Result.Failed;
                }
                finally
                {
                    if (Progress.IsShown)
                    {
                        Progress.Hide(true);
                    }
                }
            }

            return Autodesk.Revit.UI.Result.Succeeded;
        }

        private Autodesk.Revit.UI.Result ApplySortMarkConfigurations(
            SortElementsBySortMarkConfiguration groupOfSortMarkConfigurations,
            BuiltInCategory bic,
            List<Element> hosts)
        {
            // The repository is only read when at least one configuration is selected and there is
            // at least one host to sort.
            if (groupOfSortMarkConfigurations.Items.Any(x => x.IsSelected) && hosts.Any())
            {
                // The repository is built from the linked sort-mark path and the category of the
                // active tool, with the remaining arguments passed as null and false.
                var repo = new SMConfigRepository(
                    this._numberingSetupConfiguration.LinkToSortMark.GetPath(),
                    Category.GetCategory(this._doc, bic),
                    null, false);
                foreach (var activeConfiguration in groupOfSortMarkConfigurations.Items.Where(
                             x => x.IsSelected))
                {
                    // The GUID match is tried first and the name match is only a fallback; if
                    // neither matches, null reaches SortMark, which then skips this entry.
                    var sMconfig = repo.Configurations.FirstOrDefault(x =>
                        x.Item.GUID == activeConfiguration.Item.Id);
                    if (sMconfig == null)
                    {
                        sMconfig = repo.Configurations.FirstOrDefault(x =>
                            x.Item.ConfigurationName == activeConfiguration.Item.Name);
                    }

                    // Every selected configuration is applied to the same host list, one after
                    // another, in the order of Items.
                    this.SortMark(hosts, sMconfig?.Item);
                }
            }

            if (hosts.Any())
            {
                // The library fallback runs only when nothing is selected; if configurations are
                // selected but none is found in the repository, nothing is sorted.
                if (!groupOfSortMarkConfigurations.Items.Any(x => x.IsSelected))
                {
                    SortByConfigurationInLibrary(hosts);
                }
            }

            return Autodesk.Revit.UI.Result.Succeeded;
        }

        private void SortMark(List<Element> hosts, SMConfig smConfig)
        {
            if (!smConfig.IsNull())
            {
                // The status reads as the caption followed by the configuration name in double
                // quotes.
                ProgressUtilities.SetStatus(
                    $"{this._progressCaption}. " + string.Format("\"{0}\"", smConfig.ConfigurationName));
                var result = new List<Element>();
                // ToList hands the numbering a new list, so the caller's host list is not
                // reordered by it.
                SMNumbering.SortMarkElements(
                    new DocumentContainer(new Autodesk.Revit.UI.UIApplication(this._doc.Application), false),
                    hosts.ToList(), smConfig, out result);
            }
        }

        private void SortByConfigurationInLibrary(List<Element> hosts)
        {
            var defaultConfig = GetDefaultConfigFromLibrary();
            if (defaultConfig.IsNotNull())
            {
                this.SortMark(hosts, defaultConfig);
            }
        }

        /// <summary>
        /// Reads a single configuration from the metric or imperial component library; any
        /// exception, such as a missing or unreadable file, yields null, and no fallback sort
        /// happens.
        /// </summary>
        private static SMConfig GetDefaultConfigFromLibrary()
        {
            SMConfig result = null;
            try
            {
                result = new SMConfigRepository().DeserializeSingleSmConfigurationFromPath(
                    IOPath.Combine(LanmeNo.Utilities.AppDomainUtils.ConfigAppDomain.GetComponentLibaryPathToMetricOrImperial(), GetSortMarkFileName()));
            }
            catch
            {
            }

            return result;
        }

        /// <summary>
        /// Floor is checked before roof, and any other host kind uses the walls file.
        /// </summary>
        private static string GetSortMarkFileName()
        {
            if (GLOBAL_STATE.IsFloor())
            {
                return string.Empty + "PelreLia.Revit.BID.SortMark.Config.SMConfig-Floors-FM SortMark.xml";
            }

            if (GLOBAL_STATE.IsRoof())
            {
                return string.Empty + "PelreLia.Revit.BID.SortMark.Config.SMConfig-Roofs-FM SortMark.xml";
            }

            return string.Empty + "PelreLia.Revit.BID.SortMark.Config.SMConfig-Walls-FM SortMark.xml";
        }
    }
}
