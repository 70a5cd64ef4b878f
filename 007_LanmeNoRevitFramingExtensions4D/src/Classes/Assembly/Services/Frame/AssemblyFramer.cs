/*
 * Frames the assemblies the user has selected, or picks when prompted, and adds the new frame
 * elements to each main assembly. The chosen instances are grouped into main assemblies with their
 * copies, and only the members of each main assembly are scanned for hosts to frame. After each
 * group is framed, its frame elements are added to the main assembly and its configuration is
 * stored again. The shared transaction is then committed and restarted, the view is refreshed and
 * the group's FrameAssemblyManager is told the main assembly changed. A user cancel gives
 * Cancelled, and any other exception gives Failed without a message.
 */
#region usings

using LanmeNo.ElementUtils;
using LanmeNo.ProgressBar;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Manager.Frame;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Utils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Persistance;
using System.Resources;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.MainAssembly;

#endregion

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Services.Frame
{
    public class AssemblyFramer
    {
        private readonly UIDocument _uiDoc;
        /// <summary>
        /// Bound to the two-layer method of MultiHostFramingService; it takes the hosts, then the
        /// first and second layer types.
        /// </summary>
        private readonly Func<List<FramingHost>, FrameLayerType, FrameLayerType, Result> _frameHostObject;
        /// <summary>
        /// This transaction is supplied by the caller and is committed and restarted once per
        /// group, so each finished group is saved before the next starts.
        /// </summary>
        private readonly Transaction _tr;

        public AssemblyFramer(UIDocument uiDoc, Transaction tr)
        {
            _uiDoc = uiDoc;
            _frameHostObject = new MultiHostFramingService(uiDoc).FrameHostObjectsTwoLayers;
            _tr = tr;
        }

        /// <summary>
        /// Returns Succeeded when nothing is selected, because an empty list skips the loop.
        /// </summary>
        public Result FrameAssemlies()
        {
            try
            {
                List<Autodesk.Revit.DB.AssemblyInstance> assemblies = GetSelected();
                
                if (assemblies.Any())
                {
                    List<MainAssemblyAndCopies> assemblieGroups = MainAssemblyAndCopiesUtils.GroupAssemblyInstancesFraming(assemblies);

                    foreach (MainAssemblyAndCopies assemblieGroup in assemblieGroups)
                    {


                        // Hosts come from the main assembly's members only; copies in the group
                        // are not scanned here.
                        List<FramingHost> framingHosts = FrameAssemblyUtils.GetFrameHostFromAssemblyMembers(assemblieGroup.MainAssemblie).Select(x=> new FramingHost(x)).ToList();

                        // Built before framing starts and notified only after the commit, so it
                        // sees the group both before and after the main assembly changes.
                        FrameAssemblyManager FrameAssemblyManager = new FrameAssemblyManager(assemblieGroup, _tr);

                        // Frame is passed as the first layer and INVALID as the second. On
                        // Cancelled it returns at once: earlier groups stay committed and this
                        // group's work is left in the open transaction.
                        Result result = _frameHostObject.Invoke(framingHosts, FrameLayerType.Frame, FrameLayerType.INVALID);

                        if (result == Result.Cancelled)
                        {
                            return result;
                        }
                        // Gathers the frame elements of each host, with both flags true, so they
                        // can become members of the assembly.
                        List<Element> framingObjects = framingHosts.SelectMany(fh => FrameAssemblyUtilities.GetAllFrameElementsAsInFramingAssembly(fh, true, true)).ToList();


                        Autodesk.Revit.DB.AssemblyInstance assemblyInstance = assemblieGroup.MainAssemblie;
                        // Passed by ref because AddMembers may replace the instance, and the
                        // persist call below must use whatever instance comes back.
                        AssemblyUtils.AddMembers(ref assemblyInstance, framingObjects);

                        // Reads the instance's current AssemblyConfiguration and writes it back,
                        // so the stored data matches the instance after its members changed.
                        FrameAssemblyInfo.PeristStatic(assemblyInstance, FrameAssemblyInfoExtensions.Get(assemblyInstance).AssemblyConfiguration);

                        TransactionUtilities.CommitAndStartAgain(_tr);
                        DocumentRefreshUtils.RefreshActiveView(_uiDoc);

                        FrameAssemblyManager.MainAssemblyChanged();

                        // Termination is checked only while a progress window is shown; otherwise
                        // the loop runs through every group.
                        if (Progress.IsShown && Progress.WasTerminatedByUser)
                        {
                            return Result.Cancelled;
                        }
                        DocumentRefreshUtils.RefreshActiveView(_uiDoc);
                    }
                }
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                return Result.Cancelled;
            }
            catch
            {
                return Result.Failed;
            }

            return Result.Succeeded;
        }
        private List<Autodesk.Revit.DB.AssemblyInstance> GetSelected()
        {
            ISelectionFilter assemblyFilter = new FrameHostAssemblySelectionFilter();
            // The Cast assumes the filter lets only AssemblyInstance elements through; any other
            // element would throw here and end in Failed.
            return _uiDoc.GetSelectedElementsOrPrompt(assemblyFilter, Ac.Mui.Localization.GetString("messageSelectFrameAssembly")).Cast<Autodesk.Revit.DB.AssemblyInstance>().ToList();
        }
    }
}
