/*
 * Registers a Revit dynamic updater on the Assemblies category and reacts when a tracked parameter
 * change leaves an assembly instance's type name different from the frame assembly name stored on
 * it. Execute picks out those instances, finds the main instance among all instances of the stored
 * name, and asks the user whether to accept the change. Accepting rebuilds the assembly from its
 * hosts. When the changed instance is the main one, it also queues propagation to the copies on
 * the idle manager. Refusing posts a failure. A static flag, shared with the idle manager through
 * delegates, switches the updater off while its own edits run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.RevitUiUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.MainAssembly;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.MultiHostAssembly.Persistance;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Manager;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Manager.Frame;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Manager.TypeChange;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Persistance;
using LanmeNo.ProgressBar;
using Ac.Mui;
using LanmeNo.Utilities.Extensions;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.DynamicUpdate
{
    /// <summary>
    /// The constructor is private, so every caller reaches the single instance through
    /// GetOrCreateUpdater.
    /// </summary>
    public class FrameAssemblyModifiedTrigger : IUpdater
    {
        /// <summary>
        /// Set on the first GetOrCreateUpdater call and never cleared, so unregistering and
        /// registering again reuse this same object.
        /// </summary>
        private static FrameAssemblyModifiedTrigger _updaterSingeleton;
        /// <summary>
        /// Cached id: after the first CreateUpdaterId call, any AddInId passed later is ignored.
        /// </summary>
        private static UpdaterId _updaterIdSingeleton = null;
        /// <summary>
        /// Static, so the gate applies across the whole process; Execute does nothing while it is
        /// false.
        /// </summary>
        private static bool _allowToExecute = true;

        private readonly UpdaterId _updaterId;
        /// <summary>
        /// Supplies the Idling handler and the task queue used after a change is accepted; it stays
        /// null between construction in RegisterUpdater and the SetIdleManager call that follows.
        /// </summary>
        private AssemblyModifiedIddling _iddleManager;

        private FrameAssemblyModifiedTrigger(AddInId addinId, AssemblyModifiedIddling iddleManager)
        {
            _updaterId = CreateUpdaterId(addinId);
            SetIdleManager(iddleManager);
        }

        /// <summary>
        /// Only the first call's arguments take effect; later calls return the existing instance
        /// unchanged, even when given a different idle manager.
        /// </summary>
        public static FrameAssemblyModifiedTrigger GetOrCreateUpdater(AddInId addinId, AssemblyModifiedIddling iddleManager)
        {

            if (_updaterSingeleton == null)
            {
                _updaterSingeleton = new FrameAssemblyModifiedTrigger(addinId, iddleManager);
            }

            return _updaterSingeleton;
        }

        public static FrameAssemblyModifiedTrigger GetUpdater()
        {
            return _updaterSingeleton;
        }

        // Setter for the idle manager
        private void SetIdleManager(AssemblyModifiedIddling iddleManager)
        {
            _iddleManager = iddleManager;
        }

        /// <summary>
        /// Every call returns the same id with a fixed GUID, which is what lets the registry
        /// lookups in the register and unregister methods find this updater.
        /// </summary>
        public static UpdaterId CreateUpdaterId(AddInId addinId)
        {
            if(_updaterIdSingeleton is null)
            {
                _updaterIdSingeleton = new UpdaterId(addinId, new System.Guid("09DFB7BA-224B-46A6-94AC-4A7AD818D008"));
            }
            
            return  _updaterIdSingeleton;
        }

        public string GetAdditionalInformation()
        {
            return "Northwind Framing Assembly Updater. Monitors Assembly Instance changes.";
        }

        public ChangePriority GetChangePriority()
        {
            return ChangePriority.Annotations; // after the geometry updated
        }

        public UpdaterId GetUpdaterId()
        {
            return _updaterId;
        }

        public string GetUpdaterName()
        {
            return "Northwind Framing Assembly Updater";
        }

        /// <summary>
        /// The idle manager is added to Idling only when this call did the registration, so
        /// repeated calls do not add the handler twice; exceptions are swallowed.
        /// </summary>
        public static void RegisterUpdater(AddInId addInId, UIControlledApplication uiApp)
        {
            try
            {
                if (RegisterUpdater(addInId, out var idleManager))
                {
                    if (idleManager != null)
                        uiApp.Idling += idleManager.IdleUpdate;
                }
            }
            catch { }
        }

        public static void RegisterUpdater(AddInId addInId, UIApplication uiApp)
        {
            try
            {
                if (RegisterUpdater(addInId, out var idleManager))
                {
                    if (idleManager != null)
                        uiApp.Idling += idleManager.IdleUpdate;
                }
            }
            catch { }
        }

        /// <summary>
        /// Removes the Idling handler before unregistering; the singleton itself stays alive, ready
        /// for a later registration.
        /// </summary>
        public static void UnregisterUpdater(AddInId addInId, UIControlledApplication uiApp)
        {
            try
            {
                var id = CreateUpdaterId(addInId);
                if (UpdaterRegistry.IsUpdaterRegistered(id))
                {
                    if (_updaterSingeleton != null)
                    {
                        uiApp.Idling -= _updaterSingeleton._iddleManager.IdleUpdate;
                    }
                    UpdaterRegistry.UnregisterUpdater(id);
                }
            }
            catch { }
        }

        public static void UnregisterUpdater(AddInId addInId, UIApplication uiApp)
        {
            try
            {
                var id = CreateUpdaterId(addInId);
                if (UpdaterRegistry.IsUpdaterRegistered(id))
                {
                    if (_updaterSingeleton != null)
                    {
                        uiApp.Idling -= _updaterSingeleton._iddleManager.IdleUpdate;
                    }
                    UpdaterRegistry.UnregisterUpdater(id);
                }
            }
            catch { }
        }

        /// <summary>
        /// Returns true only when the updater was not yet registered and every step succeeded. An
        /// exception after the idle manager is built still returns false, so the wrapping overloads
        /// do not hook that manager to Idling.
        /// </summary>
        public static bool RegisterUpdater(AddInId addInId, out AssemblyModifiedIddling idleManager)
        {
            idleManager = null;
            try
            {
                if (!UpdaterRegistry.IsUpdaterRegistered(CreateUpdaterId(addInId)))
                {
                    // The null idle manager is replaced by SetIdleManager two lines below.
                    var updater = GetOrCreateUpdater(addInId, null);

                    // The idle manager receives this updater's own gate methods, so queued tasks
                    // can switch execution off and read the flag.
                    idleManager = new AssemblyModifiedIddling(updater.EnableExecution, updater.IsExecutionAllowed);
                    updater.SetIdleManager(idleManager);

                    // The second argument registers the updater as optional.
                    UpdaterRegistry.RegisterUpdater(updater, true);

                    ElementFilter filter = new ElementMulticategoryFilter(new List<BuiltInCategory>() 
                    { 
                        BuiltInCategory.OST_Assemblies 
                    });
                    
                    // Execute fires only for a change of the parameter with this built-in id on an
                    // element passing the Assemblies filter.
                    UpdaterRegistry.AddTrigger(updater.GetUpdaterId(), filter, Element.GetChangeTypeParameter(ElementIdWrapper.Create(-1002000)));
                    return true;
                }
            }
            catch { }
            return false;
        }

        // Update Main Assembly when change is detected.
        public void Execute(UpdaterData data)
        {
            // The flag is false while this updater applies its own rebuild or a queued task runs,
            // so updater calls caused by that work return here at once.
            if (IsExecutionAllowed())
                try
                {
                    Document doc = data.GetDocument();

                    List<Tuple<AssemblyInstance, FrameAssemblyInfo>> dataIds = GetAssembliesThatAssembliesTypeWasChanged(data, doc);

                    if (dataIds.Any())
                    {
                        try
                        {
                            foreach (var ass in dataIds)
                            {
                                // Candidates for the main assembly: every instance still typed
                                // with the stored name, plus the changed instance, whose type no
                                // longer carries that name.
                                var otherOfType = FramingAssemblyManagerUtils.GetAllAssemblyInstancesOfType(doc, ass.Item2.AssemblyName);
                                otherOfType.Add(ass.Item1);

                                // The callback may return null, in which case the else branch
                                // prompts with the plain answer dialog.
                                var main = GLOBAL_SETTINGS.FramingMainAssemblyCallback(otherOfType);
                                string answer = "";

                                FrameAssemblyManager manager = null;
                                // A manager exists only when the changed instance is itself the
                                // main one, so changes to a copy never queue propagation.
                                if (main != null && main.Id == ass.Item1.Id)
                                {
                                    var assembliesData = new MainAssemblyAndCopies(main, otherOfType);
                                    manager = new FrameAssemblyManager(assembliesData, null);

                                    // "Yes" stays "Yes", and "No" becomes "Recalculate"; anything
                                    // else leaves the answer empty. For example, choosing No on
                                    // the main gives "Recalculate", which is not "No", so only a
                                    // failure is posted and no show is queued.
                                    var str = AssemblyModifiedTriggerBase.PromptToSelectUpdateOrRecaluclateMain(ass.Item1);
                                    if (str == "Yes")
                                        answer = "Yes";
                                    else if (str == "No")
                                        answer = "Recalculate";

                                }
                                else
                                    answer = AssemblyModifiedTriggerBase.PromptToSelectAnswer(ass.Item1);

                                if (answer == "Yes")
                                {
                                    // Turns the updater off so the document changes made by the
                                    // rebuild do not re-enter Execute.
                                    EnableExecution(false);
                                    try
                                    {

                                        // Regenerating before and after gives the rebuild, and
                                        // then the info write, current geometry and parameters.
                                        DocumentRefreshUtils.RegenerateDocument(doc);

                                        var hostsOfAssembly = MultiHostAssemblyInstanceInfo.GetFromMembers(ass.Item1);
                                        // Builds a new assembly from the hosts recorded on the
                                        // changed instance's members; only a Cancelled result
                                        // counts as an error.
                                        var result = FrameAssemblyManager.MakeNewAssemblyCallback(hostsOfAssembly, new UIApplication(doc.Application));

                                        DocumentRefreshUtils.RegenerateDocument(doc);

                                        var isError = result == Result.Cancelled;

                                        // The stored frame info is written back onto the instance
                                        // only when the rebuild was not cancelled.
                                        if (!isError)
                                            FrameAssemblyChangeTypeUtils.SetAssemblyInfo(ass.Item1.Get(), ass.Item1);

                                        if (isError)
                                        {
                                            // Execution is re-enabled before posting the failure;
                                            // the finally sets it again regardless.
                                            EnableExecution(true);
                                            PostFailure(ass, doc);
                                        }
                                    }
                                    finally
                                    {
                                        EnableExecution(true);
                                    }

                                    if (manager != null)
                                    {
                                        // Deferred to the idle manager, so propagation to the
                                        // copies runs outside this updater call and after it
                                        // returns.
                                        _iddleManager.EnqueueTask(() =>
                                        {
                                            // The same gate as for the rebuild: edits made to the
                                            // copies must not re-trigger Execute.
                                            EnableExecution(false);

                                            // If a progress bar is already open, the task reuses
                                            // it and leaves it open; otherwise it opens one and
                                            // hides it afterwards.
                                            var wasProgressShown = ProgressBar.Progress.IsShown;
                                            try
                                            {
                                            
                                                if (!wasProgressShown)
                                                {
                                                    Progress.Show(Localization.GetString("buttonUpdate"), true, false);
                                                    ProgressBar.Progress.ShowCancelButton();
                                                }
                                                manager.MainAssemblyChanged();
                                            }
                                            finally
                                            {
                                                EnableExecution(true);

                                                if (!wasProgressShown)
                                                {
                                                    Progress.Hide(true);
                                                }
                                            }
                                            return;
                                        });
                                    }

                                    // Two Escape presses are sent to Revit after every accepted
                                    // instance, whether or not a task was queued.
                                    RevitSendKeys.PressEscape();
                                    RevitSendKeys.PressEscape();
                                }
                                else
                                {
                                    if (answer == "No")
                                    {
                                        // The main can be null here when the callback found none.
                                        _iddleManager.EnqueShowAssembly(main);
                                    }
                                    
                                    // Reached for "No", "Recalculate" and any other answer; the
                                    // changed instance is marked as the failing element.
                                    PostFailure(ass, doc);

                                }



                            }
                        }
                        catch { }
                    }
                }
                catch { }
        }

        private bool IsExecutionAllowed()
        {
            return _allowToExecute;
        }

        /// <summary>
        /// Public so the idle manager can call it through its delegate; it writes the static flag,
        /// so it affects the process-wide gate.
        /// </summary>
        public void EnableExecution(bool enable)
        {
            _allowToExecute = enable;
        }

        private static void PostFailure(Tuple<AssemblyInstance, FrameAssemblyInfo> ass, Document doc)
        {
            // Uses the failure id defined on SmartAssembliesResolveCantChangeAssemblyFailure.
            FailureMessage failure = new FailureMessage(SmartAssembliesResolveCantChangeAssemblyFailure.UpdaterCancelFailureId);
            failure.SetFailingElement(ass.Item1.Id);
            doc.PostFailure(failure);
        }

        /// <summary>
        /// Keeps modified assembly instances that carry frame info. It then drops those whose
        /// current type name still equals the stored name, and those whose stored name is "-".
        /// Example: stored "A" with the type renamed to "B" is kept; stored "A" with type "A" is
        /// dropped.
        /// </summary>
        private static List<Tuple<AssemblyInstance, FrameAssemblyInfo>> GetAssembliesThatAssembliesTypeWasChanged(UpdaterData data, Document doc)
        {
            var dataIds = new List<Tuple<AssemblyInstance, FrameAssemblyInfo>>();

            IEnumerable<AssemblyInstance> assems = AssemblyModifiedTriggerBase.GetModifiedElements(data, doc)
                .FindAll(x => x is AssemblyInstance).Cast<AssemblyInstance>();

            if (assems.Any())
            {
                // Get() is called once per instance through the anonymous type, and instances
                // without frame info are left out.
                dataIds.AddRange(assems
                    .Select(assemblie => new { assemblie, info = assemblie.Get() })
                    .Where(a => a.info != null)
                    .Select(a => new Tuple<AssemblyInstance, FrameAssemblyInfo>(a.assemblie, a.info))
                    .ToList()
                );

                dataIds.RemoveAll(x => x.Item1.AssemblyTypeName == x.Item2.AssemblyName);
                dataIds.RemoveAll(x => x.Item2.AssemblyName == "-");
            }

            return dataIds;
        }
    }


}
