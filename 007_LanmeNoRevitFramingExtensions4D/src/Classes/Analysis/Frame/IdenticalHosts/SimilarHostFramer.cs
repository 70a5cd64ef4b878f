/*
 * Frames a single selected host and then copies the new framing onto hosts with a similar profile.
 * PromptToFrameIdentical gathers host objects, narrows a multi-host selection to one through a
 * second prompt, and passes it to Frame. Frame first rejects secondary-assembly situations. It
 * then frames either every layer from FrameLayerTypeUtils or only the Frame layer through the
 * two-layer service. When that succeeds and the host is not a unique frame, it hands the result to
 * CopyFramesToSimilar with options that carry the same all-layers flag.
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
using LanmeNo.ElementUtils;
using LanmeNo.ProgressBar;
using static LanmeNo.ElementUtils.SelectionUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Analysis.Frame.ProfileComparison;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Analysis.Frame.IdenticalHosts
{
    public class SimilarHostFramer
    {
        /// <summary>
        /// Call FrameHostObjectsTwoLayers from control
        /// </summary>
        private readonly Func<List<FramingHost>, FrameLayerType, FrameLayerType, Result> _frameHostObjectsTwoLayers;
        private readonly UIDocument _uiDoc;
        /// <summary>
        /// Chooses between framing all layers and only the Frame layer. It is also passed to the
        /// copy options, so similar hosts receive the same set.
        /// </summary>
        private readonly bool _frameAllLayers;

        public SimilarHostFramer(UIDocument uiDoc, bool frameAllLayers)
        {
            _uiDoc = uiDoc;
            // Bound once to a new MultiHostFramingService. The all-layers path in Frame instead
            // creates its own service on each call.
            _frameHostObjectsTwoLayers = new MultiHostFramingService(uiDoc).FrameHostObjectsTwoLayers;
            _frameAllLayers = frameAllLayers;
        }

        public static Result PromptToFrameIdentical(UIDocument uiDoc, string progressCaption, bool frameAllLayers = false)
        {
            var resultValue = Result.Failed;
            try
            {
                var selectedHosts = FramedHostObjectSelectionManager.PromptToSelectHostObjects(uiDoc);
                
                // The selection is cleared right after the prompt, so later prompts start from an
                // empty selection.
                SelectionUtils.ClearSelection(uiDoc);

                if (selectedHosts.Any())
                {
                    if (selectedHosts.Count > 1)
                    {
                        // With several hosts selected, the user is asked for one. If that prompt
                        // returns null, the list keeps all hosts, and the count check below fails
                        // the command.
                        var selectedHost = FramedHostObjectSelectionManager.PrompToSelectHostObject(uiDoc);
                        if(selectedHost != null)
                        {
                            selectedHosts.Clear();
                            selectedHosts.Add(selectedHost);
                        }
                    }

                    if (selectedHosts.Count == 1)
                    {
                        SimilarHostFramer callback = new SimilarHostFramer(uiDoc, frameAllLayers);
                        resultValue = callback.Frame(new FramingHost(selectedHosts.FirstOrDefault()), progressCaption);
                    }
                    else
                    {
                        resultValue = Result.Failed;
                    }
                }
                else
                {
                    resultValue = Result.Failed;
                }
            }
            catch
            {

            }

            // The bare catch swallows every exception, so a cancelled prompt or an error surfaces
            // here only as Failed, with no message.
            return resultValue;
        }

        private Result Frame(FramingHost selectedHost, string copyToSimilarProgressCaption)
        {
            var returnValue = Result.Failed;
            try
            {
                // A host in a non-main assembly gets a warning, and the result stays Failed before
                // anything is framed.
                if (UniqueFrameFilter.IsCommandAllowedToProceedMainSecondaryAssemblySituation(selectedHost))
                {
                    if (_frameAllLayers)
                    {
                        returnValue = new MultiHostFramingService(_uiDoc).FrameHostObjects(new List<FramingHost> { selectedHost }, FrameLayerTypeUtils.GetAllLayersToFrame());
                    }
                    else
                    {
                        // Only the Frame layer is named here; the second layer slot is filled with
                        // FrameLayerType.INVALID.
                        returnValue = _frameHostObjectsTwoLayers(new List<FramingHost> { selectedHost }, FrameLayerType.Frame, FrameLayerType.INVALID);
                    }

                    if (returnValue == Result.Succeeded)
                    {
                        // A unique-frame host keeps its new framing but is not copied, and the
                        // Succeeded result from the framing step is returned.
                        if (UniqueFrameFilter.IsCommandAllowedToProceed(selectedHost))
                        {
                            WallAndFrames singleWAF = null;

                            if (_frameAllLayers)
                            {
                                singleWAF = WallAndFrames.Get(selectedHost);
                            }
                            else
                            {
                                // In single-layer mode only the host's main frame is copied. If
                                // none is found, singleWAF stays null and is still passed to
                                // CopyToSimilar.
                                var totalFrame = TotalFrameUtils.GetMainFrame(selectedHost);
                                if (totalFrame != null)
                                {
                                    singleWAF = new WallAndFrames(selectedHost);
                                    singleWAF.AddFrame(totalFrame);
                                }
                            }

                            // The copy result becomes the command result, replacing the framing
                            // result.
                            return CopyFramesToSimilar.CopyToSimilar(singleWAF, _uiDoc, copyToSimilarProgressCaption, CopyFrameOptions.GetDefaultOptions(_uiDoc, _frameAllLayers));

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                TaskDialog.Show("Error", ex.Message);
            }

            return returnValue;
        }
    }
}
