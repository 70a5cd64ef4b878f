/*
 * Stateful controller used by the copy routine. BeforeCopyOperation must run before copying and
 * AfterCopyOperation after it, because the second method reads the source, destinations and
 * main-assembly host id stored by the first. Before copying, it gathers the assemblies on the
 * source and destination hosts, records which host carries the main assembly (judged by owning
 * views) and disassembles the others. After copying, if a main host was recorded, it rebuilds
 * WallAndFrames for every host, puts the main host first and passes the list to the global
 * assembly callback. AfterCopy is a per-frame hook that only returns Succeeded.
 */
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.Analysis.Frame.IdenticalHosts;
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Revit.FramingExtensions4D;
using LanmeNo.Revit.FramingExtensions4D.Classes.Analysis.Frame.ProfileComparison;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Manager;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Analysis.Frame
{
    public class CopyFrameController
    {
        private UIDocument _uiDoc;
        private List<ProfileComparerData> _destinations;
        private ProfileComparerData _source;

        /// <summary>
        /// The field initializer reads the global callback when the controller is constructed, so
        /// an existing instance keeps that callback.
        /// </summary>
        private Func<List<WallAndFrames>, Result> _createAssemblyCallback = GLOBAL_STATE.CreateAssemblyCalback;
        /// <summary>
        /// InvalidElementId means no main assembly was found, and AfterCopyOperation then skips
        /// reassembly entirely.
        /// </summary>
        private ElementId _hostIdOfMainAssemblie = ElementId.InvalidElementId;

        public CopyFrameController(UIDocument uiDoc)
        {
            _uiDoc = uiDoc;
        }

        public Result BeforeCopyOperation(ProfileComparerData source, List<ProfileComparerData> destinations)
        {
            _source = source;
            _destinations = destinations;

            try
            {
                List<AssemblyInstance> sourceHosts = GetAssembliesFromIdenticalHosts(destinations);
                // The source list has one item, so sourceAssembly holds at most one assembly.
                List<AssemblyInstance> sourceAssembly = GetAssembliesFromIdenticalHosts(new List<ProfileComparerData>() { source });

                sourceHosts.AddRange(sourceAssembly);

                // When the source assembly is the main one, its host id is recorded, it is removed
                // from the disassembly list and it is updated in place rather than rebuilt.
                if (sourceAssembly.Any() && FramingAssemblyManagerUtils.IsMainAssemblieByOwningViews(sourceAssembly.FirstOrDefault()))
                {
                    _hostIdOfMainAssemblie = sourceAssembly.FirstOrDefault().GetMainElementOfAssembly().Id;
                    sourceHosts.RemoveAll(x => x.Id == sourceAssembly.FirstOrDefault().Id);
                    FrameAssemblyUpdater.UpdateFrameAssembly(sourceAssembly.FirstOrDefault());
                }
                else if (sourceHosts.Any())
                {
                    // Otherwise the main assembly is chosen from all gathered assemblies; its host
                    // id is recorded, but it is still disassembled with the rest below.
                    var mainAssemblie = FramingAssemblyManagerUtils.GetMainAssemblieByOwningViews(sourceHosts);
                    if (mainAssemblie != null)
                    {
                        _hostIdOfMainAssemblie = mainAssemblie.GetMainElementOfAssembly().Id;
                    }
                }

                // Every assembly still in the list is disassembled; only a main source assembly
                // survives this step.
                sourceHosts.ForEach(x => { x.Disassemble(); });
            }
            catch (Exception e)
            {
                // Any failure here makes the copy routine abort before a single frame is copied.
                return Result.Failed;
            }

            return Result.Succeeded;
        }

        public Result AfterCopy(ProfileComparerData destination, TotalFrame frame) // after every instance of metal frame is copied
        {
            return Result.Succeeded;
        }

        public Result AfterCopyOperation()
        {
            try
            {
                if (_hostIdOfMainAssemblie != ElementId.InvalidElementId)
                {
                    var frameHosts = new List<WallAndFrames>();
                    foreach (var item in _destinations)
                    {
                        // WallAndFrames is rebuilt after copying, so the callback sees the frames
                        // as they now exist on each host.
                        var wallAndFrames = WallAndFrames.Get(item.Host);
                        if (wallAndFrames != null)
                        {
                            frameHosts.Add(wallAndFrames);
                        }
                    }

                    var source = WallAndFrames.Get(_source.Host);
                    if (source != null)
                    {
                        frameHosts.Add(source);
                    }

                    if (frameHosts.Any())
                    {
                        if (LanmeNo.ProgressBar.Progress.IsShown)
                        {
                            LanmeNo.ProgressBar.Progress.Hide(true);
                        }

                        // The main host is moved to the front. For example, destinations D1 and D2
                        // plus a main source S give [D1, D2, S], which becomes [S, D1, D2].
                        var mainAssemblieHost = frameHosts.Find(x => x.FrameHost.ParentHost.Id == _hostIdOfMainAssemblie);
                        frameHosts.RemoveAll(x => x.FrameHost.ParentHost.Id == _hostIdOfMainAssemblie);

                        if (mainAssemblieHost != null)
                        {
                            frameHosts.Insert(0, mainAssemblieHost);
                        }

                        _createAssemblyCallback.Invoke(frameHosts);
                    }
                }
            }
            catch (Exception e)
            {
                return Result.Failed;
            }
           

            return Result.Succeeded;
        }

        /// <summary>
        /// An assembly id stored on the direct frame host is used when present; otherwise the
        /// assembly is looked up from the host's frames. Exceptions are rethrown, so
        /// BeforeCopyOperation catches them and returns Failed.
        /// </summary>
        private List<AssemblyInstance> GetAssembliesFromIdenticalHosts(List<ProfileComparerData> destinations)
        {
            List<AssemblyInstance> result = new List<AssemblyInstance>();

            try
            {
                foreach (var item in destinations)
                {
                    FramingHost host = item.Host;
                    if (host.DirectFrameHost.AssemblyInstanceId != ElementId.InvalidElementId)
                    {
                        result.Add(CollectorUtils.GetElement(_uiDoc.Document, host.DirectFrameHost.AssemblyInstanceId) as AssemblyInstance);
                    }
                    else
                    {
                        AssemblyInstance assemblieInstance = FrameAssemblyUtils.GetAssemblyInstanceFromFrame(WallAndFrames.Get(host).Frames, _uiDoc.Document);
                        if (assemblieInstance != null)
                        {
                            result.Add(assemblieInstance);
                        }
                    }
                }
            }

            catch (Exception e)
            {
                throw;
            }

            return result;
        }
    }
}
