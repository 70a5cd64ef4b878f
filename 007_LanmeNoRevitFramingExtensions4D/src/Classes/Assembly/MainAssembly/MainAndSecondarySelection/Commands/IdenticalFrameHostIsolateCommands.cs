/*
 * Isolates framed host objects and the beams of their main frames in the view through an
 * ElementViewControl, and unhides them again. Isolate sets the shared GLOBAL_STATE.FRAME_HOST_TYPE
 * to this instance's host type while the user selects hosts and the elements are gathered, then
 * resets it to WallFrame. Unhide calls both unhide variants of the controller, and
 * UnhideWithoutTask calls only one of them.
 */
using Autodesk.Revit.UI;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.Extentions.BIDGUI.ElementViewController;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Utilities;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.MainAssembly.MainAndSecondarySelection.Commands
{
    public class IdenticalFrameHostIsolateCommands
    {
        private readonly ElementViewControl _isolateController;
        private readonly FrameHostType _frameHostType;

        public IdenticalFrameHostIsolateCommands(ElementViewControl isolateController, FrameHostType frameHostType)
        {
            _isolateController = isolateController;
            _frameHostType = frameHostType;
        }

        /// <summary>
        /// The uiDoc argument is not used, and any exception is ignored, so the command ends
        /// without a message.
        /// </summary>
        public void Unhide(UIDocument uiDoc)
        {
            try
            {
                _isolateController.UnhideHiddenElementsWithoutTask();
                _isolateController.UnhideHiddenElementsWithTask();
            }
            catch
            {
            }
        }

        public void UnhideWithoutTask()
        {
            try
            {
                _isolateController.UnhideHiddenElementsWithoutTask();
            }
            catch
            {
            }
        }

        public void Isolate(UIDocument uiDoc)
        {
            try
            {
                GLOBAL_STATE.FRAME_HOST_TYPE = _frameHostType;

                // A null or empty selection isolates nothing; a prompt that raises
                // OperationCanceledException ends through the catch below without a message.
                var hostObjects = FramedHostObjectSelectionManager.PromptToSelectHostObjects(uiDoc, null, null);
                if (CollectionUtils.IsNullOrEmptyIList(hostObjects) == false)
                {
                    SelectionUtils.ClearSelection(uiDoc);
                    var elementsToIsolate = new List<Element>();
                    foreach (var hostObject in hostObjects)
                    {
                        elementsToIsolate.Add(hostObject);
                        // Each host is isolated together with the beams of its main frame, when it
                        // has one.
                        var returnFrame = TotalFrameUtils.GetMainFrame(new FramingHost(hostObject));
                        if (returnFrame != null)
                        {
                            elementsToIsolate.AddRange(returnFrame.GetAllFrameBeams(uiDoc.Document, true, false));
                        }
                    }

                    // All hosts and beams are handed to the controller in one call.
                    _isolateController.InitIsolateElements(elementsToIsolate);
                }
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
            }
            catch (System.Exception ex)
            {
                // Any other error is shown to the user in a dialog titled Isolate.
                TaskDialog.Show("Isolate", ex.Message);
            }

            // Runs after success and after both caught error cases, restoring the default host
            // type for other code that reads the global.
            GLOBAL_STATE.FRAME_HOST_TYPE = FrameHostType.WallFrame;
        }
    }
}
