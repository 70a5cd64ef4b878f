/*
 * Removes details that were inserted onto Revit host elements, together with the records,
 * parameters and related elements that tie them to their hosts. Whole-host deletion goes from the
 * entry points DeleteSmartDetails, DeleteInstances and DeleteAllHostedDetails through
 * SuccessDeleteEntityFromElement to DeleteHostedDetails. DeleteHostedDetails resets mass and DC
 * parameters, deletes the inserted elements through IHInfo and then removes or empties the host's
 * stored info. Per-rule deletion goes from DeleteSelectedDetailsRuleElements through
 * IsSmartDetailElement and DeleteElementRuleElements to DeleteSingleRuleElements, which trims one
 * rule from a configuration and persists the host record again. The only state shared between
 * methods is the static Progress window, which the loops show before they start and hide on every
 * exit path.
 */
using System.Collections.Generic;
using System.Linq;
using LanmeNo.CollectionExtensions;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Utils;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
using LanmeNo.Revit.UnitUtilities;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using System;
using System.Linq;
using System.Windows.Forms;
using Ac.Mui;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using LanmeNo.ElementUtils;
using LanmeNo.ProgressBar;
using LanmeNo.Revit.UnitUtilities;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Utils
{
    /// <summary>
    /// Stateless helpers; every method works only on the hosts, elements and document passed in,
    /// plus the global tool type that picks the localized texts.
    /// </summary>
    public static class DeleteHelperClass
    {
        /// <summary>
        /// Returns true as soon as any selected item's own detail UniqueId appears in the GUID list
        /// of one of the inserted rules in that item's insertion group. Null items, and items with
        /// no group or rule list, are skipped. An empty selection gives false.
        /// </summary>
        public static bool IsSmartDetailElement(List<InsertedDetailAndHost> selectedElements)
        {
            foreach (InsertedDetailAndHost element in selectedElements)
            {
                List<InsertedRulesList> insertedElementsToHost = element?.DetailsInsertionGroupInHost
                    ?.InsertedElementsToHost;
                if (insertedElementsToHost == null) continue;
                foreach (var rList in insertedElementsToHost)
                {
                    foreach (string guid in rList.InsertedElementGUIDS)
                    {
                        if (guid == element.Detail.UniqueId) return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Turns any exception from DeleteSingleRuleElements into false. That method finishes every
        /// item before it rethrows, so false means at least one item failed while the others may
        /// already be deleted.
        /// </summary>
        public static bool DeleteElementRuleElements(Document doc, List<InsertedDetailAndHost> selectedElements, bool showProgress = false)
        {
            try
            {
                DeleteSingleRuleElements(doc, selectedElements, showProgress);
            }
            catch
            {
                return false;
            }

            return true;
        }
        /// <summary>
        /// Runs the full host deletion for each host whose instance is still valid. Hosts with
        /// split rules are handled last. Any exception stops the loop and returns false, and hosts
        /// handled before it stay deleted. The progress window is hidden on both the success path
        /// and the failure path.
        /// </summary>
        public static bool SuccessDeleteEntityFromElement(List<SmartDetailHost> selectedElements, bool deleteGravityPoint = false,
            bool showProgress = false)
        {
            try
            {
                int index = 0;
                if (showProgress)
                {
                    Progress.Show(true, false);
                    // The MEP hanger tool gets its own progress title; every other tool type
                    // shares the generic one.
                    if (SmartDetailsGlobalSettings.SmartDetailsToolType.IsMepHanges())
                    {
                        Progress.SetTitle(Localization.GetString("titleDeletingSmartDetailsMep"));
                    }
                    else
                    {
                        Progress.SetTitle(Localization.GetString("titleDeletingSmartDetails"));
                    }
                }
                // Hosts whose instance is no longer valid are dropped before ordering, because
                // DeleteHostedDetails reads that instance straight away.
                foreach (var sdHost in OrderDeletableHostToHaveSplitedRulesAsLast(selectedElements
                             .Where(el => el.Host.Instance.IsValidObject).ToList()))
                {
                    if (showProgress)
                    {
                        index++;
                        Progress.SetStatus(string.Format(Localization.GetString("titleDeleting") +
                                                                 " {0} of {1} " + Localization.GetString("titleElements") +
                                                                 ".",
                            index.ToString(), selectedElements.Count.ToString()));
                    }

                    DeleteHostedDetails(sdHost, deleteGravityPoint);
                }

                if (showProgress)
                {
                    if (Progress.IsShown)
                        Progress.Hide(true);
                }
            }
            catch
            {
                if (showProgress && Progress.IsShown)
                    Progress.Hide(true);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Always resets the mass parameters first and the DC parameters last. Inserted elements
        /// and host info are touched only when the stored host info names this instance's UniqueId.
        /// A host whose record points at another UniqueId keeps its details and record, and only
        /// its parameters are reset.
        /// </summary>
        public static void DeleteHostedDetails(SmartDetailHost host, bool deleteGravityPoint)
        {
            DeleteMassParameters(host.Host.Instance);
            var hostInfo = host.HostInfo;
            if (hostInfo?.HostInfo != null && host.Host.Instance.UniqueId == hostInfo.HostInfo.UId)
            {
                // Callback handed to IHInfo.DeleteInsertedElementsFromHost. Any host it is called
                // with goes through the whole deletion path again, always with gravity point
                // removal and without progress, so the outer progress window is not shown or
                // hidden a second time.
                var deleteDetailAction = new Action<SmartDetailHost>(x =>
                {
                    SuccessDeleteEntityFromElement(new List<SmartDetailHost>() { x }, deleteGravityPoint: true,
                        showProgress: false);
                });
                
                
                IHInfo.DeleteInsertedElementsFromHost(host, deleteDetailAction);
                // With deleteGravityPoint the gravity point element and the whole entity are
                // removed. Without it, the inserted elements and configurations are cleared and
                // the now empty info is written back to the host.
                if (deleteGravityPoint)
                {
                    if (hostInfo.ElementGravityPoint != null)
                    {
                        var element = CollectorUtils.GetElement(host.CurrentProjectDocument,
                            hostInfo.ElementGravityPoint.InsertedGravityPointGuid);
                        // The stored gravity point GUID may no longer resolve to an element, so
                        // deletion happens only when one is found; the entity is removed either
                        // way.
                        if (element != null)
                        {
                            DocumentUtils.DeleteElement(element);
                        }
                    }

                    IHInfo.DeleteEntity(host);
                }
                else
                {
                    hostInfo.ClearInsertedElements();
                    hostInfo.ClearSmartDetailsConfigutations();
                    hostInfo.PersistOn(host.Host);
                }
            }

            DeleteDCParameters(host.Host.Instance);
        }

        /// <summary>
        /// Sorts by a boolean key, which puts hosts with no split rule (false) before hosts with
        /// one (true). For example, hosts A(split), B, C come out as B, C, A, because OrderBy is
        /// stable. Lists of zero or one host are returned unchanged. If reading any host's
        /// configurations throws, for example when HostInfo is null, the original order is kept.
        /// </summary>
        private static List<SmartDetailHost> OrderDeletableHostToHaveSplitedRulesAsLast(
            List<SmartDetailHost> smartDetailHosts)
        {
            if (smartDetailHosts.Count > 1)
            {
                try
                {
                    return smartDetailHosts
                        .OrderBy(x => x.HostInfo.GetAllInsertedConfigurations()
                            .Any(y => y.InsertedElementsToHost.Any(z => z.Rule.IsSplitRule))).ToList();
                }
                catch
                {
                }
            }

            return smartDetailHosts;
        }

        /// <summary>
        /// Deletes one inserted rule per selected item. An item is skipped when it has no host info
        /// or no matching rule. A failing item does not stop the loop: only the first exception is
        /// kept and rethrown after the progress window is hidden. With three items where the second
        /// throws, items one and three are still deleted and the second one's exception reaches the
        /// caller.
        /// </summary>
        public static void DeleteSingleRuleElements(Document doc, List<InsertedDetailAndHost> elements,
            bool showProgress = false)
        {
            int index = 0;
            Exception error = null;
            if (showProgress)
            {
                Progress.Show(true, false);
                Progress.SetTitle(Localization.GetString("titleDeletingDetails"));
            }
            for (int i = 0; i < elements.Count; i++)
            {
                if (showProgress)
                {
                    index++;
                    Progress.SetStatus(string.Format(Localization.GetString("titleDeleting") +
                                                             " {0} of {1} " + Localization.GetString("titleElements") +
                                                             ".",
                        index.ToString(), elements.Count.ToString()));
                }

                try
                {
                    var rule = elements[i];
                    var hostInfo = rule.DetailHostInfo.HostInfo;
                    if (hostInfo == null) continue;
                    var detailsInsertionGroupInHost = rule.DetailsInsertionGroupInHost;
                    var ruleToDelete = rule.GetDetailRuleInHost();
                    if (ruleToDelete == null) continue;
                    // The configuration is rebuilt without the deleted rule before anything is
                    // removed from the model, so the stored configuration and the remaining
                    // inserted rules stay in step.
                    detailsInsertionGroupInHost.SmartDetailsConfiguration = SmartDetailsConfiguration.MergeConfigurationsAfterDeleteBySelected(ruleToDelete.Rule,
                        detailsInsertionGroupInHost.SmartDetailsConfiguration);
                    
                    
                    var sdRules = detailsInsertionGroupInHost.SmartDetailsConfiguration.GetAllConfigRules();
                    // Rules left in the merged configuration whose detail settings lack full
                    // family symbol info get their symbol refreshed here.
                    sdRules.FindAll(x=>x.DetailSettings.HasNonFullDetailSymbolInfo()).ForEachExt(r =>
                    {
                        r.RefreshDetailFamilySymbol();
                    });
                    
                    try
                    {
                        // Assembly members that belong to each inserted detail are removed while
                        // the detail still exists. After the next step the details would be
                        // invalid, and DeleteElementsFromParent skips invalid elements. Failures
                        // here are ignored so that the details themselves still get deleted.
                        ruleToDelete.GetInsertedDetails(doc).ForEach(DeleteElementsFromParent);
                    }
                    catch
                    {
                    }

                    DocumentUtils.DeleteElements(doc, ruleToDelete.InsertedElementGUIDS);
                    // The rule record is taken out of the group and then persisted on the host, so
                    // that the stored data no longer lists GUIDs that were just deleted.
                    detailsInsertionGroupInHost.InsertedElementsToHost.Remove(ruleToDelete);
                    hostInfo.PersistOn(rule.DetailHostInfo.Host);
                }
                catch (Exception ex)
                {
                    if (error == null) error = ex;
                }
            }

            if (showProgress)
            {
                if (Progress.IsShown)
                    Progress.Hide(true);
            }

            if (error != null) throw error;
        }

        /// <summary>
        /// Removes every detail from each valid selected host, with progress on by default. A host
        /// whose "Assembly Name" parameter has a value is skipped and turns on a single information
        /// message shown after the loop. Exceptions for one host are ignored, and the loop goes on
        /// with the next host.
        /// </summary>
        public static void DeleteAllHostedDetails(UIApplication uiApp, bool deleteSchema,List<SmartDetailHost> selectedElements,
            bool showProgress = true)
        {

            bool showMessageAssembly = false;
            int index = 0;
            if (showProgress)
            {
                Progress.Show(true, false);
                Progress.SetTitle(Localization.GetString("titleDeletingDetails"));
            }
            foreach (var sdHost in selectedElements
                         .Where(el => el.Host.Instance.IsValidObject))
            {
                try
                {
                    // The assembly check and the gravity point removal apply only to hosts that
                    // have stored info; hosts without it still get their related elements and
                    // parameters cleared below.
                    if (sdHost.HostInfo != null && (sdHost.Host?.Instance?.IsValidObject ?? false))
                    {
                        if (showProgress)
                        {
                            index++;
                            Progress.SetStatus(string.Format(Localization.GetString("titleDeleting") +
                                                                     " {0} of {1} " + Localization.GetString("titleElements") + " " +
                                                                     Localization.GetString("titleDetails") + ".",
                                index.ToString(), selectedElements.Count.ToString()));
                        }

                        var mass = ParameterUtilsAc.GetParameter(sdHost.Host.Instance, "Assembly Name");
                        if (mass != null && mass.HasValue)
                        {
                            showMessageAssembly = true;
                            continue;
                        }

                        // DeleteGravityPoint also clears the stored gravity point reference, so
                        // the gravity point step in DeleteHostedDetails finds null and removes
                        // only the entity.
                        DeleteGravityPoint(sdHost, uiApp.ActiveUIDocument.Document);
                    }

                    DeleteElementsFromParent(sdHost.Host.Instance);
                    DeleteMassParameters(sdHost.Host.Instance);
                    DeleteHostedDetails(sdHost, true);
                    // When the caller asks for it, the stored entity itself is also removed from
                    // the host.
                    if (deleteSchema)
                    {
                        DetailsSelectionUtils.RemoveIHInfoEntity(sdHost);
                    }
                }
                catch
                {
                }
            }

            if (showProgress)
            {
                if (Progress.IsShown)
                    Progress.Hide(true);
            }

            if (showMessageAssembly)
                MessageBox.Show(Localization.GetString("messageDetailsCannotBeDeletedFromAssembly"),
                    Localization.GetString("tDeleteAllElements"), MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Returns true only when the stored gravity point element was found and deleted. The
        /// reference is cleared whenever the host info id matches the host element, even if the
        /// element is missing. The cleared value is not persisted here; that is left to later code
        /// that writes or deletes the host info.
        /// </summary>
        public static bool  DeleteGravityPoint(SmartDetailHost host, Document doc)
        {
            if (host?.HostInfo != null && doc != null)
            {
                if (host.HostInfo?.ElementGravityPoint != null)
                {
                    if (host.IsHostInfoIdEqualToHostElementId())
                    {
                        var element = CollectorUtils.GetElement(doc, host.HostInfo.ElementGravityPoint.InsertedGravityPointGuid);
                        host.HostInfo.ElementGravityPoint = null;
                        if (element != null)
                        {
                            DocumentUtils.DeleteElement(element);
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Blanks the "DC" and "Details Created-Updated" text parameters. Either one is skipped
        /// when the element does not have it.
        /// </summary>
        public static void DeleteDCParameters(Element e)
        {
            var dc = ParameterUtilsAc.GetParameter(e, "DC");
            if (dc != null)
            {
                ParameterUtilsAc.SetParameterValue(dc, "");
            }

            var d = ParameterUtilsAc.GetParameter(e, "Details Created-Updated");
            if (d != null)
            {
                ParameterUtilsAc.SetParameterValue(d, "");
            }
        }

        /// <summary>
        /// Sets "Element Mass" and "Assembly Mass" to zero kilograms, converted to Revit internal
        /// units. A parameter the element lacks is skipped.
        /// </summary>
        public static void DeleteMassParameters(Element e)
        {
            var mass = ParameterUtilsAc.GetParameter(e, "Element Mass");
            if (mass != null)
            {
                ParameterUtilsAc.SetParameterValue(mass, UnitsToApiConversionExtensionMethods.DUT_KILOGRAMS_MASS_ToApi(0d));
            }

            var assemblyM = ParameterUtilsAc.GetParameter(e, "Assembly Mass");
            if (assemblyM != null)
            {
                ParameterUtilsAc.SetParameterValue(assemblyM, UnitsToApiConversionExtensionMethods.DUT_KILOGRAMS_MASS_ToApi(0d));
            }
        }

        /// <summary>
        /// Collects the assembly elements related to e, then drops e itself and any duct or pipe
        /// insulation from that list. The rest are deleted one at a time. Null or invalid elements
        /// are ignored entirely.
        /// </summary>
        public static void DeleteElementsFromParent(Element e)
        {
            if (e != null && e.IsValidObject)
            {
                DeleteDCParameters(e);
                var elementsForRule = FrameAssemblyUtilities
                    .GetAllElementsForAssemblyFromElements(new List<Element>() { e },
                        false, true, true);
                var item = elementsForRule.Find(x => x.Id == e.Id);
                if (item != null)
                {
                    elementsForRule.Remove(item);
                }

                elementsForRule.RemoveAll(x => x is DuctInsulation || x is PipeInsulation);
                if (elementsForRule.Count > 0)
                    DocumentUtils.DeleteElementsOneByOne(elementsForRule, e.Document);
            }
        }

        /// <summary>
        /// With no list given, the hosts come from the active selection. An empty list, a failed
        /// deletion or any exception gives Failed. After a successful deletion, the entity is
        /// removed from each host that is still valid.
        /// </summary>
        public static Result DeleteSmartDetails(UIApplication uiApp, List<SmartDetailHost> selectedElements = null,bool deleteSchema = true)
        {
            try
            {
                if (selectedElements == null)
                {
                    selectedElements = DetailsSelectionUtils.GetSelectedHostElementsHavingSmartDetails(uiApp.ActiveUIDocument);
                }
                if (selectedElements.Count > 0)
                {
                    if (!SuccessDeleteEntityFromElement(selectedElements, deleteGravityPoint: true, showProgress: true))
                        return Result.Failed;
                    
                    foreach (var sdHost in selectedElements.Where(el => el.Host.Instance.IsValidObject))
                    {
                        DetailsSelectionUtils.RemoveIHInfoEntity(sdHost);
                    }

                    return Result.Succeeded;
                }
            }
            catch
            {
            }

            return Result.Failed;
        }
        /// <summary>
        /// With deleteAll, elements come from the grid element, else the current selection, else a
        /// prompt. If any of them is a host with stored info, those hosts are filtered and deleted.
        /// Otherwise the first element is read as an inserted detail and its host is found through
        /// the stored GUID. Without deleteAll, only the details picked by the user are removed,
        /// rule by rule.
        /// </summary>
        public static Result DeleteInstances(UIApplication uiApp, Element datagridElement, bool deleteAll = true, bool deleteGravityPoint = false, bool showProgress = false)
        {
            UIDocument dc = uiApp.ActiveUIDocument;
            
            if (deleteAll)
            {
                List<Element> selectedElements = new List<Element>();
                if (datagridElement == null)
                {
                    selectedElements = SelectionUtils.GetSelectionElements(dc);
                }
                else
                {
                    selectedElements.Add(datagridElement);
                }

                if (selectedElements.Count == 0)
                {
                    selectedElements = DetailsSelectionUtils.GetSelectedHostElementsOrPrompt(dc, true, null, SmartDetailsConfigurationType.Details);
                }

                List<SmartDetailHost> selectedElemsHost = DetailsSelectionUtils.GetInsertedSmartDetailHostsFromElements(selectedElements);
                if (selectedElemsHost.Any(x => x.HostInfo != null))
                {
                    selectedElemsHost = DetailsSelectionUtils.FilterOutCopiedElementsAndRemoveInsertedEntity(selectedElemsHost);
                    if (SuccessDeleteEntityFromElement(selectedElemsHost, deleteGravityPoint: deleteGravityPoint, showProgress: false))
                    {
                        // Regeneration makes the model reflect the deletions before Succeeded is
                        // returned.
                        dc.Document.Regenerate();
                        return Result.Succeeded;
                    }
                }
                else
                {
                    IEInfo detail = IEInfo.GetPersisted(selectedElements[0]);
                    if (detail != null)
                    {
                        Element dHost = CollectorUtils.GetElement(dc.Document,detail.HostInfo.Guid);
                        selectedElemsHost.Clear();
                        selectedElemsHost.Add(IHInfo.GetPersisteDetailHost(dHost));
                        selectedElemsHost = DetailsSelectionUtils.FilterOutCopiedElementsAndRemoveInsertedEntity(selectedElemsHost);
                        if (SuccessDeleteEntityFromElement(selectedElemsHost,deleteGravityPoint: deleteGravityPoint, showProgress: false))
                        {
                            dc.Document.Regenerate();
                            return Result.Succeeded;
                        }
                    }
                    else
                    {
                        string message;

                        if (SmartDetailsGlobalSettings.SmartDetailsToolType.IsMepHanges())
                        {
                            message = Localization.GetString("messageSelectedDontBelongsToSDMep");
                        }
                        else
                        {
                            message = Localization.GetString("messageSelectedDontBelongsToSD");
                        }

                        // Neither a host nor an inserted detail was found, so the user is told
                        // that the selection is not part of the details tool.
                        MessageBox.Show(message, Localization.GetString("cDeleteAllInserted"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }

                return Result.Failed;
            }
            
                
            else return DeleteSelectedDetailsRuleElements(showProgress, dc);
        }

        /// <summary>
        /// Deletes the elements of one configuration on a host. The mass and DC parameters are
        /// reset even when the host has nothing inserted for that configuration. When the host is
        /// non-null the result is always Succeeded, whether or not anything was found.
        /// </summary>
        public static Result DeleteSingleConfigurationDetails(UIApplication uiApp,SmartDetailHost detailsHost,
            SmartDetailsConfiguration configuration, bool clearRecordDoNotDeleteToRetainInsertOrder = false)
        {
            UIDocument uiDoc = uiApp.ActiveUIDocument;
            if (detailsHost != null)
            {
                DeleteMassParameters(detailsHost.Host.Instance);
                DeleteDCParameters(detailsHost.Host.Instance);
                var deleteDetailAction = new Action<SmartDetailHost>(x =>
                {
                    SuccessDeleteEntityFromElement(new List<SmartDetailHost>() { x }, deleteGravityPoint: true,
                        showProgress: false);
                });
                var inserConfig = detailsHost.HostInfo.GetInsertedSmartDetailsByConfig(configuration);
                if (inserConfig != null)
                {
                    IHInfo.DeleteElementOfInsertedConfiguration(inserConfig, uiApp.ActiveUIDocument.Document,
                        deleteDetailAction);
                    // Clearing keeps an emptied record in place so that the insertion order
                    // survives. Removing drops the record altogether.
                    if (clearRecordDoNotDeleteToRetainInsertOrder)
                    {
                        detailsHost.HostInfo.ClearInsertedSmartDetailsRecord(inserConfig, configuration);
                    }
                    else
                    {
                        detailsHost.HostInfo.RemoveInsertedSmartDetailsRecord(inserConfig);
                    }

                    uiDoc.Document.Regenerate();
                }

                return Result.Succeeded;
            }

            return Result.Failed;
        }

        /// <summary>
        /// Lets the user pick inserted details, then deletes their rules only if at least one pick
        /// matches its own rule's GUID list. Otherwise a hint is shown. An empty pick returns
        /// Failed without a message.
        /// </summary>
        public static Result DeleteSelectedDetailsRuleElements(bool showProgress, UIDocument uiDoc)
        {
            var selectedInsertedDetails =
                DetailsSelectionUtils.GetSelectedInsertedDetails(new DocumentContainer(uiDoc.Application, false, true), GetDeleteSelectedDetailsSelectionMessage());
            if (selectedInsertedDetails.Count > 0)
            {
                if (IsSmartDetailElement(selectedInsertedDetails))
                {
                    if (DeleteElementRuleElements(uiDoc.Document, selectedInsertedDetails, showProgress))
                    {
                        uiDoc.Document.Regenerate();
                        return Result.Succeeded;
                    }
                }
                else
                {
                    MessageBox.Show(Localization.GetString("labelSelectSmartDetailtoDelete"),
                        Localization.GetString("cDeleteBySelected"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }

            return Result.Failed;
        }

        /// <summary>
        /// The prompt text depends on whether the MEP hanger tool is active.
        /// </summary>
        private static string GetDeleteSelectedDetailsSelectionMessage()
        {
            if (SmartDetailsGlobalSettings.SmartDetailsToolType.IsMepHanges())
            {
                return Localization.GetString("globalMessageDeleteSelectedDetailsMep");
            }
            return Localization.GetString("globalMessageDeleteSelectedDetails");
        }
    }
}
