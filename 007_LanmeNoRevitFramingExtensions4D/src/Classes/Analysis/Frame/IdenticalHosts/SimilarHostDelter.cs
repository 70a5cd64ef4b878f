/*
 * Deletes framing from a chosen host and then repeats the deletion on hosts with a similar
 * profile. The static entry point resolves one WallAndFrames from the host selection or from a
 * stud, wraps the caller-supplied delete delegate in an instance and calls Delete. Delete runs the
 * delegate once on the source. Only if that succeeds and the source is not a unique frame does it
 * gather similar hosts, build a WallAndFrames for each and run the delegate again on the whole
 * batch. The delegate does the actual deletion; this class only decides which hosts and frames it
 * receives.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.ProgressBar;
using static LanmeNo.ElementUtils.SelectionUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Analysis.Frame.ProfileComparison;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Analysis.Frame.IdenticalHosts
{
    public class SimilarHostDelter
    {
        /// <summary>
        /// Caller-supplied deletion. It is invoked once for the source and at most once more with
        /// all similar hosts, and its Result decides whether the propagation step runs.
        /// </summary>
        private Func<List<WallAndFrames>, List<StudInfo>, Result> _delete;
        UIDocument _uiDoc;

        public SimilarHostDelter(UIDocument uidoc, Func<List<WallAndFrames>, List<StudInfo>, Result> delete)
        {
            _uiDoc = uidoc;
            _delete = delete;
        }

        public static Result PromptToDeleteIdenticalFrames(UIDocument uiDoc, Func<List<WallAndFrames>, List<StudInfo>, Result> deleteCallback, string progressCaption)
        {
            var returnValue = Result.Failed;
            
            try
            {
                // Takes the current selection filtered to framed hosts. When that does not yield
                // exactly one host, the code falls back to GetSingleFrameFromStud to obtain the
                // host from a stud instead.
                var selectedHost = FramedHostObjectSelectionManager.GetHostObjectsFromSelection(uiDoc, new FramedHostObjectSelectionFilter(false, null, false, null));
                WallAndFrames singleWAF;
                if (selectedHost.Count == 1)
                {
                    singleWAF = WallAndFrames.Get(selectedHost.First());
                }
                else
                {
                    singleWAF = WallStudSelectionManager.GetSingleFrameFromStud(uiDoc);
                }
                // A null result, as when no host can be resolved, leaves the return value as
                // Failed.
                if (singleWAF != null)
                {
                    SimilarHostDelter callback = new SimilarHostDelter(uiDoc, deleteCallback);
                    
                    returnValue = callback.Delete(singleWAF, new List<StudInfo>(), progressCaption);
                }
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {

            }
            catch (Exception ex)
            {
                // Any other exception is shown to the user. A cancelled pick is swallowed
                // silently, and both cases return Failed unless Delete had already set a value.
                TaskDialog.Show("Error", ex.Message);
            }
            
            return returnValue;
        }


        public Result Delete(WallAndFrames selectedHost, List<StudInfo> invalidStuds, string progressCaption)
        {
            var resultValue = Result.Failed;
            try
            {
                // True only when every frame on the source has the Wood configuration. For a host
                // with no frames, All is vacuously true, but the Any check below then stops the
                // command anyway.
                bool isIdenticalAssemblyMainItem =
                    selectedHost.Frames.All(x => x.GetConfigurationType() ==
                                                 DataClasses.DefaultConfig.Config.ConfigurationType.Wood);

                if (selectedHost.Frames.Any())
                {
                    if (isIdenticalAssemblyMainItem)
                    {
                        // For all-wood sources the frame list is rebuilt from the host through
                        // WallAndFrames.Get, so the deletion works on what Get returns for the
                        // whole host rather than on the frames passed in.
                        selectedHost = WallAndFrames.Get(selectedHost.FrameHost);
                    }
                    resultValue = _delete(new List<WallAndFrames> { selectedHost }, invalidStuds);

                    if (resultValue == Result.Succeeded)
                    {
                        // Propagation stops here when the source is flagged as a unique frame. The
                        // source deletion has already happened, and Succeeded is still returned.
                        if (UniqueFrameFilter.IsCommandAllowedToProceed(selectedHost))
                        {
                            var identacalHosts = FrameHostSameProfileFinder.GetSimmilarHosts(_uiDoc, selectedHost.FrameHost, FrameHostComaringOptions.GetFindIdenticalOptions());
                            // Removes the source's own parent host from the similar list, so the
                            // delegate does not process it a second time.
                            identacalHosts.RemoveAll(x => x.Id == selectedHost.FrameHost.ParentHost.Id);

                            if (identacalHosts.Any())
                            {
                                var wafList = new List<WallAndFrames>();

                                foreach (var item in identacalHosts)
                                {
                                    // Each similar host starts with an empty frame list. Which
                                    // frames are added depends on whether the source was all wood.
                                    WallAndFrames singleWAF = new WallAndFrames((HostObject)item);
                                    if (isIdenticalAssemblyMainItem)
                                    {
                                        singleWAF = WallAndFrames.Get((HostObject)item);
                                    }
                                    else
                                    {
                                        // Example: if the source holds one non-wood frame on layer
                                        // A, a similar host's frames are kept only when they match
                                        // both that configuration type and LayerComparer's
                                        // equality for layer A. Frames of other types or layers
                                        // are left out.
                                        var totalFrames = TotalFrameUtils.GetTotalFramesFromElement(((HostObject)item));
                                        // from each wall we need only frames, which are similar to selected and don't need wood
                                        singleWAF.Frames.AddRange(totalFrames.FindAll(x => selectedHost.Frames.Any(y => x.GetConfigurationType() == y.GetConfigurationType() && LayerComparer.IsEqual(x.LayerInfo, y.LayerInfo))));
                                    }


                                    // Hosts that end up with no matching frames are skipped, so
                                    // each host handed to the delegate has frames. The null check
                                    // guards the WallAndFrames.Get branch.
                                    if ((singleWAF != null) && singleWAF.Frames.Any())
                                        wafList.Add(singleWAF);
                                }


                                // The second result replaces the first. If every similar host was
                                // filtered out, the delegate is still called, with an empty list.
                                resultValue = _delete(wafList, new List<StudInfo>());
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception during propagation turns the whole result into Failed, even if the
                // source deletion had already succeeded.
                resultValue = Result.Failed;
                TaskDialog.Show("Error", ex.Message);
            }

            return resultValue;
        }
    }
}
