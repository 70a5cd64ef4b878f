/*
 * Collects framed hosts from the user's selection, adds hosts that the profile finder reports as
 * identical to them, and passes the combined list to an assembly-creation callback. A companion
 * method does the reverse and disassembles assemblies across identical hosts. The UIApplication
 * overload builds a FrameAssemblyCreator and passes its CreateAssemblyMock method as the callback,
 * so callers of the UIDocument overload can supply their own creation step. Results start as
 * Failed, and exceptions are caught inside each method, which then returns whatever result was
 * last set.
 */
using Ac.Mui;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingDimensioning.DataAccess.Repositories;
using LanmeNo.Revit.FramingExtensions4D.Classes.Analysis.Frame.IdenticalHosts;
using LanmeNo.Revit.FramingExtensions4D.Classes.Analysis.Frame.ProfileComparison;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Analysis.Frame
{
    public class AssemblyCreatorForSimmilar
    {
        public static Result PromptToCreateAssemblyForSimilar(UIApplication uiApp)
        {
            // The parameter provider comes from the active document and goes to the creator, whose
            // third argument is null here.
            var dimensionsAvailableParametersProvider = SmartDimensionsAvailableParametersProvider.Create(uiApp.ActiveUIDocument.Document);
            FrameAssemblyCreator frameAssemblyCreator = new FrameAssemblyCreator(uiApp, dimensionsAvailableParametersProvider, null);

            // The creator's method group becomes the callback, so the shared flow below decides
            // when assembly creation runs.
            return PromptToCreateAssemblyForSimilar(uiApp.ActiveUIDocument, frameAssemblyCreator.CreateAssemblyMock);
        }

        /// <summary>
        /// Entry point for Identical frames creation
        /// </summary>
        public static Result PromptToCreateAssemblyForSimilar(UIDocument uiDoc, Func<List<WallAndFrames>, Result> createAssemblyCallback)
        {
            Result result = Result.Failed;

            try
            {
              
                List<StudInfo> studs = new List<StudInfo>();
                // Resolves the selected stud or host into hosts with their frames; studs receives
                // the stud information through the out parameter.
                var frameHosts = FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost(uiDoc.Document, uiDoc,out studs,"", true, true, false, false, false, null);

                result = CreateAssemblyForSimilar(uiDoc, frameHosts, createAssemblyCallback);
            }
            catch (Exception e)
            {

            }

            return result;
        }



        public static Result CreateAssemblyForSimilar(UIDocument uiDoc, List<WallAndFrames> frameHosts, Func<List<WallAndFrames>, Result> createAssemblyCallback)
        {
            Result result = Result.Failed;
            try
            {
                // An empty selection never reaches the callback, so the method returns Failed.
                if (frameHosts.Any())
                {
                    // Two lists are built on purpose: hosts stays fixed as the loop source, while
                    // existingHosts grows so later searches skip hosts already gathered.
                    var hosts = frameHosts.Select(x => x.FrameHost).ToList();
                    var existingHosts = frameHosts.Select(x => x.FrameHost).ToList();


                    List<Element> newAddedFramingHosts = new List<Element>();
                    foreach (var host in hosts)
                    {
                        if (!UniqueFrameFilter.IsUniqueFrame(host))
                        {
                            // Matches whose id equals a ParentHost id already in existingHosts are
                            // dropped. For example, if A and B are selected and both match C, A
                            // adds C, and B's match on C is then filtered out.
                            var simmilarOtherHosts = FrameHostSameProfileFinder.GetSimmilarHosts(uiDoc, host, FrameHostComaringOptions.GetFindIdenticalOptions()).Where(x => existingHosts.All(y => y.ParentHost.Id != x.Id))
                                .Cast<HostObject>().Select(x => new FramingHost(x)).ToList();
                            existingHosts.AddRange(simmilarOtherHosts);
                            // Only the newly found hosts are kept here; they are turned into
                            // WallAndFrames in the next loop.
                            newAddedFramingHosts.AddRange(simmilarOtherHosts.Select(x=>x.DirectFrameHost));
                        }
                    }

                    foreach (var frameHost in newAddedFramingHosts)
                    {
                        WallAndFrames wallAndFrames = WallAndFrames.Get((HostObject)frameHost);
                        // Hosts found this way that have no frames are left out of the list passed
                        // to the callback.
                        if (wallAndFrames.Frames.Any())
                        {
                            frameHosts.Add(wallAndFrames);
                        }
                    }

                    // Sorting by level and id gives the callback the same order on every run.
                    frameHosts = SortUtilities.SortByLevelAndId(frameHosts);

                    try
                    {
                        result = createAssemblyCallback.Invoke(frameHosts);
                    }
                    finally
                    {
                        // The progress bar is hidden in finally, so it closes whether the callback
                        // returns or throws.
                        if (LanmeNo.ProgressBar.Progress.IsShown)
                        {
                            LanmeNo.ProgressBar.Progress.Hide(true);
                        }
                    }

                }
            }
            catch (Exception e)
            {

            }

            return result;
        }

        public static Result PromptToDisassembleAssemblyForSimilar(UIDocument uiDoc)
        {
            Result result = Result.Failed;

            try
            {
                ISelectionFilter selectionFilter = new LanmeNo.ElementUtils.SelectionFilter.ElementCategoryFilter(new BuiltInCategory[] { BuiltInCategory.OST_Assemblies });
                Element res = SelectionUtils.GetElementFromSelectionOrPrompt(uiDoc.Document, selectionFilter, Localization.GetString("globalMessageSelectAssembliesToDissaemble"));

                var assemblyInstance = res as AssemblyInstance;
                if (assemblyInstance != null)
                {
                    // Reads the frame hosts held by the picked assembly, treated as a Frame
                    // assembly.
                    var hosts = Selection.ExtractFrameRelatedDataFromElement.GetFrameHostFromAssemblie(assemblyInstance, Assembly.FrameAssemblyType.Frame);

                    foreach (var host in hosts)
                    {
                        if (host != null)
                        {
                            // For a non-unique host, each identical host's assembly is found from
                            // its frames and disassembled. Failures are caught per host, so one
                            // bad host does not stop the rest.
                            if (!UniqueFrameFilter.IsUniqueFrame(host))
                            {
                                var simmilarHosts = FrameHostSameProfileFinder.GetSimmilarHosts(uiDoc, host, FrameHostComaringOptions.GetFindIdenticalOptions());

                                foreach (var item in simmilarHosts)
                                {
                                    try
                                    {
                                        AssemblyInstance assemblieInstance = FrameAssemblyUtils.GetAssemblyInstanceFromFrame(Selection.WallAndFrames.Get(item as HostObject).Frames, uiDoc.Document);
                                        if (assemblieInstance != null)
                                        {
                                            assemblieInstance.Disassemble();
                                        }
                                    }
                                    catch (Exception e)
                                    {

                                    }
                                }
                            }
                            else
                            {
                                // A unique host has no identical counterparts, so only the picked
                                // assembly is disassembled.
                                assemblyInstance.Disassemble();
                            }

                            // Success is set once any non-null host is processed, even if no
                            // assembly was found on its identical hosts.
                            result = Result.Succeeded;
                        }

                    }
                }


            }
            catch (Exception e)
            {

            }




            return result;
        }

    }
}
