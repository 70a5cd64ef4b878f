/*
 * Turns selected host objects into Revit assemblies, one per host. The parameterless
 * CreateFrameHostAssemblies gets the selection, and CreateAssemblies builds each assembly from the
 * host, its layer parts, its hosted elements and its openings, committing after each host.
 * FixNames then groups the new assemblies by type name and makes the first of each group the main
 * one. It renames that assembly to the host's mark, creates its views and records group info. The
 * other overload skips creation and hands each host, wrapped with a single frame, to a
 * caller-supplied function. _createdAssemblies links the two steps, so FixNames must run after
 * CreateAssemblies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.ProgressBar;
using LanmeNo.Revit.Extentions.InsertElements;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.Parts;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Manager.TypeChange;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Utils;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.Managers;
using LanmeNo.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Element = Autodesk.Revit.DB.Element;
using AssemblyInstance = Autodesk.Revit.DB.AssemblyInstance;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.FrameHost
{
    public class FrameHostAssemblyCreator
    {
        private readonly UIDocument _uiDoc;

        /// <summary>
        /// Filled by CreateAssemblies and read by FixNames; entries accumulate for the lifetime of
        /// this instance.
        /// </summary>
        private readonly List<FrameHostAssemblie> _createdAssemblies = new List<FrameHostAssemblie>();

        public FrameHostAssemblyCreator(UIDocument uiDoc)
        {
            _uiDoc = uiDoc;
        }

        public Result CreateFrameHostAssemblies()
        {
            List<Element> selected = GetSelected();

            if (selected.Any())
            {
                // A true result means the user cancelled from the progress window; FixNames is
                // skipped, but assemblies committed before the cancel remain.
                if (CreateAssemblies(selected))
                {
                    return Result.Cancelled;
                }

                GlobalTransaction.CommitTransactionWallPlus();
                FixNames();

                return Result.Succeeded;
            }

            return Result.Cancelled;
        }

        public Result CreateFrameHostAssemblies(Func<List<WallAndFrames>, Result> createAssembliesFunc)
        {
            List<Element> selected = GetSelected();

            if (selected.Any())
            {
                List<WallAndFrames> walls = selected.Select(x => new WallAndFrames(x as HostObject)).ToList();
                walls.ForEach(x =>
                {
                    // Each host gets exactly one TotalFrame, whose shared info carries the host's
                    // UniqueId and frame vectors computed from that host.
                    TotalFrame totalFrame = new TotalFrame
                    {
                        CommonWallFrameInfo = new CommonFrameInfo
                        {
                            WallUID = x.FrameHost.UniqueId,
                            FrameV = new FrameVectors(x.FrameHost)
                        }
                    };

                    x.AddFrame(totalFrame);
                });

                return createAssembliesFunc(walls);
            }

            return Result.Cancelled;
        }

        private void FixNames()
        {
            if (_createdAssemblies.Any())
            {
                // Five assemblies whose type names are "A", "A", "B", "A", "B" form two groups;
                // the first "A" and the first "B" become main, and the other three are flagged
                // false.
                var grouped = _createdAssemblies.GroupBy(x => x.Assembly.AssemblyTypeName);
                var asmCfngD = AssemblyViewConfigRepository.GetDefaultConfig(_uiDoc.Document) as DefaultWorkShopmanager;
                var asmCfng = asmCfngD.AssemblyViewsConfig;
                foreach (IGrouping<string, FrameHostAssemblie> g in grouped)
                {
                    var mainAsm = GetMainAssemblie(g);
                    if (mainAsm != null)
                    {
                        mainAsm.Assembly.SetParameterValue(GLOBAL_PARAMETERS.IS_ASSEMBLY_INSTANCE_MAIN_ASSEMBLY, true);
                        foreach (FrameHostAssemblie assemblie in g)
                        {
                            if (assemblie.Assembly.Id != mainAsm.Assembly.Id)
                            {
                                assemblie.Assembly.SetParameterValue(GLOBAL_PARAMETERS.IS_ASSEMBLY_INSTANCE_MAIN_ASSEMBLY, false);
                            }
                        }

                        // The mark comes from the main assembly's host; a blank mark leaves the
                        // type name unchanged, and a rejected name is swallowed so the remaining
                        // groups are still processed.
                        string mark = mainAsm.FrameHost.DirectFrameHost.GetMark();

                        if (!string.IsNullOrWhiteSpace(mark))
                        {
                            try
                            {
                                mainAsm.Assembly.AssemblyTypeName = mark;
                            }
                            catch
                            {
                            }
                        }

                        // Views are created only for each group's main assembly, using the view
                        // config of the default workshop manager.
                        FrameAssemblyUtilities.CreateAllAssemblyViewsGetDetailSectionA(_uiDoc.Document,
                            new List<ElementId> { mainAsm.Assembly.Id }, asmCfng);

                        // The list passed here is the whole group, including the main assembly
                        // itself.
                        FrameAssemblyRelacer.SetAsseblyInfo(mainAsm.Assembly, g.Select(x => x.Assembly).ToList());
                    }
                }
            }
        }

        /// <summary>
        /// GroupBy keeps source order, so this is the earliest created assembly of the group, which
        /// follows the level-and-id sort in CreateAssemblies.
        /// </summary>
        private FrameHostAssemblie GetMainAssemblie(IGrouping<string, FrameHostAssemblie> g)
        {
            return g.FirstOrDefault();
        }

        private bool CreateAssemblies(List<Element> selected)
        {
            bool isTerminated = false;

            try
            {
                // Elements already in an assembly are dropped first, so the counter counts only
                // the rest: with four selected and one already assembled, the status reads 1 of 3
                // up to 3 of 3.
                selected.RemoveAll(x => x.AssemblyInstanceId != ElementId.InvalidElementId);

                Progress.Show(Ac.Mui.Localization.GetString("messageCreatingAssembly"),
                    true, false);
                Progress.ShowCancelButton();

                int temp = 0;

                // This order fixes which assembly becomes main in each FixNames group.
                selected = selected.SortByLevelAndId();

                foreach (Element element in selected)
                {
                    HostObject hst = (HostObject)element;
                    FramingHost fHost = new FramingHost(hst);
                    Progress.SetStatus(string.Format(
                        Ac.Mui.Localization.GetString("messageCreatingMultipleAssembly"),
                        ++temp, selected.Count));

                    var layers = FrameAssemblyUtilities.GetLayersToAddToAssembly(fHost);

                    var assembliableParts =
                        AssemblyPartsByConfigUtilities.GetCreatePartsAndTheirHostedElementsBelongingToLayers(fHost,
                            layers, fHost.Fv.BottomToTop);

                    // Members are the host, then the parts on the configured layers, then elements
                    // hosted by the host, then the openings kept below.
                    List<ElementId> assemblyMembersIds = new List<ElementId> { fHost.DirectFrameHost.Id };
                    assemblyMembersIds.AddRange(assembliableParts.Select(x => x.Id));
                    assemblyMembersIds.AddRange(fHost.DirectFrameHost.GetHostedElements(e => e.GetHostElement(), false)
                        .Select(x => x.Id));

                    var openings = fHost.GetFrameHostOpenings(false);

                    // Elements of type Autodesk.Revit.DB.Opening are removed; only the other
                    // opening elements are added as members.
                    openings.RemoveAll(x => x is Autodesk.Revit.DB.Opening);

                    assemblyMembersIds.AddRange(openings.Select(x => x.Id));

                    // Checked before creation, so a cancel stops before another assembly is made;
                    // hosts processed earlier are already committed.
                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                    {
                        return true;
                    }

                    AssemblyInstance asm = AssemblyInstance.Create(_uiDoc.Document, assemblyMembersIds,
                        fHost.DirectFrameHost.Category.Id);

                    if (asm != null)
                    {
                        _createdAssemblies.Add(new FrameHostAssemblie
                        {
                            FrameHost = fHost,
                            Assembly = asm
                        });
                    }

                    // Regenerates before UpdateTransform so the new assembly is current in the
                    // document.
                    DocumentRefreshUtils.RegenerateDocument(_uiDoc.Document);
                    FrameAssemblyUpdater.UpdateTransform(asm, fHost, fHost.Fv.Normal, fHost.Fv.BottomToTop, false);
                    // Committing per host keeps each finished assembly even if a later host is
                    // cancelled or fails.
                    GlobalTransaction.CommitTransactionWallPlus();

                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                    {
                        return true;
                    }
                }
            }
            finally
            {
                // Runs on normal completion, on a cancel return and on an exception, so the
                // progress window never stays open.
                if (Progress.IsShown)
                {
                    Progress.Hide(true);
                }
            }

            return isTerminated;
        }

        private List<Element> GetSelected()
        {
            HostObjectSelectionFilter selFilter = new HostObjectSelectionFilter();
            // Candidates pass through HostObjectSelectionFilter, and the prompt uses a localized
            // text.
            return _uiDoc.GetSelectedElementsOrPrompt(selFilter,
                FramingLocalizationUtils.GetString("messageSelectFrameHost", ""));
        }
    }
}
