/*
 * Updates existing assemblies of framed parts. A static entry point takes the assemblies from its
 * argument or from the current selection, sorts them by level and id, and runs one
 * PartAssemblyUpdater per assembly under a cancellable progress bar. The instance overrides plug
 * into the FrameAssemblyUpdater base flow: they store the assembly info tagged as FramedPart,
 * rename from the main framing host, skip part creation, and resync membership with the frame
 * beams, their sub-components and the overlapping split parts found by PartAssmeblyCreator.
 * Gravity points are forced whenever the global setting disallows identical assemblies, and the
 * first one found gets a fresh GUID string as its sort mark.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.Revit.FramingDimensioning.DataAccess.Repositories;
using LanmeNo.ProgressBar;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.MultiHostAssembly.Persistance;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Persistance;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.ExtendedData;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.Managers;
using Tallenex.Revit.Extensions.Forms.GravityPointErrorReport;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark;
using LanmeNo.Revit.Extentions.GravityPoint;
using LanmeNo.CollectionExtensions;
using LanmeNo.Revit.Extentions;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.Members;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Utils;
using LanmeNo.ElementUtils;
using Ac.Mui;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.Parts
{
    public class PartAssemblyUpdater : FrameAssemblyUpdater
    {
        /// <summary>
        /// Stores the optional tagging manager in the base-class field; every other argument goes
        /// straight to the base constructor.
        /// </summary>
        public PartAssemblyUpdater(MultiHostAssemblyInstanceInfo assemblyWithFrames, UIApplication uiApp, IWorkShopmanager assemblyConfiguration, ISmartDimensionsAvailableParameterFilters documentParametersProvider,
            ISmartTags taggingManager = null) : base(assemblyWithFrames, uiApp, assemblyConfiguration, documentParametersProvider)
        {
            _taggingManager = taggingManager;
        }


        /// <summary>
        /// Uses the passed list when it is non-null, otherwise reads framed-part assemblies from
        /// the selection; any exception while selecting, sorting or clearing the selection returns
        /// Failed before the progress bar opens.
        /// </summary>
        public static Result UpdateAssembly(UIApplication uiApp, ISmartTags taggingManager = null, List<MultiHostAssemblyInstanceInfo> assemblies = null)
        {
            try
            {
                assemblies = assemblies ?? FramedHostObjectSelectionManager.GetAssembliesFromHostsFramedPart(uiApp.ActiveUIDocument);
                assemblies = SortUtilities.SortByLevelAndId(assemblies);
                SelectionUtils.ClearSelection(uiApp.ActiveUIDocument);
            }
            catch
            {
                return Result.Failed;
            }

            return UpdateAssembly(assemblies, uiApp, taggingManager);
        }

        /// <summary>
        /// Returns Succeeded for a null or empty list without showing progress. Each assembly is
        /// updated on its own: a Failed result or exception on one sets the overall result to
        /// Failed but lets the loop continue, while a user cancel returns Cancelled at once. The
        /// finally block hides the progress bar and shows the error report on every exit path.
        /// </summary>
        private static Result UpdateAssembly(List<MultiHostAssemblyInstanceInfo> assemblies, UIApplication uiApp, ISmartTags taggingManager = null)
        {
            var result = Result.Succeeded;
            try
            {
                if (assemblies != null && assemblies.Count > 0)
                {
                    Progress.Show(FramingLocalizationUtils.GetString("messageUpdatingAssemblySheet"), true);
                    Progress.ShowCancelButton();
                    int iter = 0;
                    // Initialises the error logger before any assembly is processed, so the report
                    // shown in finally starts from this run.
                    AssemblyErrorLoger.Init();
                    // Built once and shared by every updater in the loop instead of being
                    // recreated per assembly.
                    var assemblyConfigurationSystem = new FrameAssemblyConfigurationSystem(uiApp.ActiveUIDocument.Document);
                    var documentParametersProvider = SmartDimensionsAvailableParametersProvider.Create(uiApp.ActiveUIDocument.Document);
                    foreach (var item in assemblies)
                    {
                        if (item.Assembly != null)
                        {
                            // iter counts only items with a non-null Assembly; with three items
                            // where the second is null, the status reads 1 of 3 and then 2 of 3.
                            Progress.SetStatus(string.Format(FramingLocalizationUtils.GetString("messageUpdatingMultipleAssemblySheet"), ++iter, assemblies.Count));
                            Progress.SetTitle(string.Format(FramingLocalizationUtils.GetString("messageUpdatingMultipleAssemblySheet"), iter, assemblies.Count)
                                + ". " + string.Format(FramingLocalizationUtils.GetString("globalMessageWallMark"), item.Assembly.Name));
                            try
                            {
                                var conf = assemblyConfigurationSystem.GetAssemblyConfigFramingTools(item.Assembly);
                                var assemblyUpdater = new PartAssemblyUpdater(item, uiApp, conf, documentParametersProvider,taggingManager);
                                if (assemblyUpdater.Update() == Result.Failed)
                                {
                                    result = Result.Failed;
                                }
                            }
                            catch
                            {
                                result = Result.Failed;
                            }
                        }

                        // Checked after every item, skipped ones included, so a cancel takes
                        // effect between assemblies and never interrupts one in progress.
                        if (Progress.IsShown && Progress.WasTerminatedByUser)
                        {
                            return Result.Cancelled;
                        }
                    }
                }

            }
            catch
            {
                return Result.Failed;
            }
            finally
            {
                if (Progress.IsShown)
                {
                    Progress.Hide(true);
                }

                AssemblyErrorLoger.ShowReportIfHasAnyItems();
            }

            return result;
        }

        protected override void SetAssemblyExtendedData(DefaultWorkShopmanager conf)
        {
            // Persists the configuration data tagged as FramedPart on the assembly, then writes
            // its shared parameter values stamped with the current time.
            new FrameAssemblyInfo(conf.GetConfigurationData()) { FrameAssemblyType = FrameAssemblyType.FramedPart }.Perist(AssemblyInstance);
            AssemblyInfo.SetSharedParameterValues(new List<Element>() { AssemblyInstance }, conf, DateTime.Now);
        }

        protected override void UpdateAssemblyName()
        {
            FrameAssemblyUpdater.UpdateAssemblyNameFramingTools(AssemblyWithFrames, AssemblyWithFrames.GetMainFramingHost().DirectFrameHost, false, FrameAssemblyType.FramedPart);
        }

        /// <summary>
        /// Left empty so the base update flow creates no parts for this assembly type.
        /// </summary>
        protected override void UpdateParts()
        {
        }

        /// <summary>
        /// Forces a gravity point whenever identical assemblies are disallowed, without consulting
        /// the configuration; otherwise the base rule decides.
        /// </summary>
        protected override bool IsInsertGravityPointRequired(DefaultWorkShopmanager conf)
        {
            if (IsGravityPointRequiredToSeparateEqualAssemblies())
            {
                return true;
            }

            return base.IsInsertGravityPointRequired(conf);
        }

        /// <summary>
        /// Only the first gravity point among the members is marked, and it receives a new GUID
        /// string on each call.
        /// </summary>
        protected override void SetMarkParametersForGravityPoint(AssemblyInstance assembly)
        {
            var gravityPoint = GravityPointManager.FindGravityPoints(assembly.GetMembers()).FirstOrDefault();
            if (gravityPoint != null)
            {
                FrameMarker.SetFmHostSortMarkIfCreateSameAssemblies(gravityPoint, Guid.NewGuid().ToString());
            }
        }

        private static bool IsGravityPointRequiredToSeparateEqualAssemblies()
        {
            // True exactly when GLOBAL_SETTINGS.CREATE_SAME_ASSEMBLIES is false.
            return !GLOBAL_SETTINGS.CREATE_SAME_ASSEMBLIES;
        }

        /// <summary>
        /// Builds the desired member set, diffs it against the current members, applies the
        /// additions and removals, then regenerates. Returns the desired set (beams, sub-components
        /// and split parts), while the out parameter keeps the members read before the change.
        /// </summary>
        protected override List<Element> UpdateMembers(out List<Element> assemblyMembers)
        {
            var framingHosts = AssemblyWithFrames.GetFrameHosts();
            var superComponents = SubComponentsUtils.GetSuperComponents<FamilyInstance>(AllFrameBeams);
            var subComponents = AssemblyMembersManager.GetSubComponents<FamilyInstance>(AllFrameBeams, framingHosts, superComponents, true, true);
            subComponents.AddRange(AllFrameBeams);
            // Deduplicates by Id after appending the beams, since a beam can also appear among the
            // sub-components; the split parts added next are not part of this deduplication.
            subComponents = subComponents.DistinctByExt(x => x.Id).ToList();
            subComponents.AddRange(PartAssmeblyCreator.GetPartAssemblyPartsFromPartHost(framingHosts));
            assemblyMembers = LanmeNo.ElementUtils.AssemblyUtils.GetMembers(AssemblyInstance);
            GetChanges(subComponents, assemblyMembers, out var toRemove, out var toAdd);
            // The filter applies only to additions; removals are taken as computed.
            toAdd = FrameAssemblyUtilities.FilterOutElementsFromAssembly(toAdd);

            // Current members flagged for exclusion are removed even when they belong to the
            // desired set.
            toRemove.AddRange(assemblyMembers.FindAll(element => element.GetParameterValueAsBooleanNotNullableInstanceOrType(GLOBAL_PARAMETERS.EXCLUDE_FROM_ASSEMBLY_IF_PARAMETER_TRUE)));

            // add hosted by frame elements not child of the frame assembly
            var additionalElements = new List<Element>();
            additionalElements = AssemblyMembersManager.GetAdditonalElementsForFrameAssembly(framingHosts, additionalElements, subComponents, false);
            // C# forbids using an out parameter inside a lambda, so the filter below works on this
            // local copy.
            var assemblyMembersOutParameterInLambdaHack = assemblyMembers;
            // remove frame additional element already added as childeren            
            toAdd.AddRange(additionalElements.FindAll(hostedByFrameH => assemblyMembersOutParameterInLambdaHack.All(assMember => assMember.Id != hostedByFrameH.Id)));

            // Additions go first, then removals; both take the field by reference so the helpers
            // can replace the AssemblyInstance.
            AssemblyUtils.AddMembers(ref AssemblyInstance, toAdd);
            AssemblyUtils.RemoveMembers(ref AssemblyInstance, toRemove);
            // Regenerates so that code after this update works against the document with the new
            // membership applied.
            DocumentRefreshUtils.RegenerateDocument(AssemblyInstance.Document);
            return subComponents;
        }
    }
}
