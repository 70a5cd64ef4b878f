/*
 * Implements a Revit dynamic updater that reacts to changes of an assembly instance's type
 * parameter. It finds assemblies whose stored AssemblyInfo name no longer matches their current
 * type name, then asks the user how to handle each one. Depending on the answer it builds a new
 * assembly, recalculates the main assembly, or posts a warning failure that the failure handlers
 * in this folder either roll back or delete. Work that must wait is queued on Tasks, and
 * IdleUpdate runs it one item per Idling event; IdleUpdate also selects the element left in
 * ShowMainAssembly. The static ALLOW_TO_EXECUTE flag is shared by both paths and is cleared while
 * the add-in makes its own edits, so Execute ignores them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;

using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.RevitUiUtils;
using LanmeNo.Geometry;
using LanmeNo.ProgressBar;
using LanmeNo.Revit.Extentions;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Manager;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Manager.TypeChange;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.ExtendedData;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.Statistic;
using LanmeNo.Utilities;
using LanmeNo.Utilities.AppDomainUtils;
using LanmeNo.Utilities.Extensions;
using LanmeNo.Wpf.Extensions;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.DynamicUpdate;

[UtilityPointInfo(149, "06.07.2021 14:35", "45A9553D-5FED-4646-A800-5AFF0C4B7400")]
public class SmartAssembliesModifiedUpdater : IUpdater
{
    /// <summary>
    /// The id combines the add-in id with a fixed GUID, so every instance made for the same add-in
    /// has an equal UpdaterId. RegisterUpdater and UnregisterUpdater rely on this when they check
    /// registration using a new instance.
    /// </summary>
    public SmartAssembliesModifiedUpdater(AddInId addinId)
    {
        _updaterId = new UpdaterId(addinId, new Guid("A52FEEEC-96D6-48FD-BC9D-BDD72849A158"));
    }

    /// <summary>
    /// While false, Execute returns at once; IdleUpdate also clears it around queued tasks.
    /// </summary>
    public static bool ALLOW_TO_EXECUTE = true;
    /// <summary>
    /// Set when the user answers "No", then consumed and reset to null by the next IdleUpdate.
    /// </summary>
    public static Element ShowMainAssembly;

    public string GetAdditionalInformation()
    {
        return "Example CAD Assembly Updater. Monitors Assembly Instance changes.";
    }

    public ChangePriority GetChangePriority()
    {
        return ChangePriority.GridsLevelsReferencePlanes;
    }

    public UpdaterId GetUpdaterId()
    {
        return _updaterId;
    }


    public string GetUpdaterName()
    {
        return "Example CAD Assembly Updater";
    }

    /// <summary>
    /// Registers the updater as optional only if it is not registered yet. Its trigger fires only
    /// for elements in the assemblies category and only when the parameter built from -1002000L
    /// changes. Any exception is swallowed.
    /// </summary>
    public static void RegisterUpdater(AddInId addInId)
    {
        try
        {
            IUpdater updater = new SmartAssembliesModifiedUpdater(addInId);

            if (!UpdaterRegistry.IsUpdaterRegistered(updater.GetUpdaterId()))
            {
                UpdaterRegistry.RegisterUpdater(updater, true);

                var filter = new ElementMulticategoryFilter(new List<BuiltInCategory> { BuiltInCategory.OST_Assemblies });
                ElementId typeParameterId = ElementIdWrapper.Create(-1002000L);
                UpdaterRegistry.AddTrigger(updater.GetUpdaterId(), filter, Element.GetChangeTypeParameter(typeParameterId));
            }
        }
        catch
        {
            // ignored
        }
    }

    /// <summary>
    /// Builds a fresh instance only to obtain the shared UpdaterId. Exceptions are swallowed, as in
    /// registration.
    /// </summary>
    public static void UnregisterUpdater(AddInId addInId)
    {
        try
        {
            IUpdater updater = new SmartAssembliesModifiedUpdater(addInId);

            if (UpdaterRegistry.IsUpdaterRegistered(updater.GetUpdaterId())) UpdaterRegistry.UnregisterUpdater(updater.GetUpdaterId());
        }
        catch
        {
            // ignored
        }
    }

    public void Execute(UpdaterData data)
    {
        // Suppresses reentry while the add-in's own callbacks are modifying assemblies.
        if (!ALLOW_TO_EXECUTE) return;
            try
            {
                var doc = data.GetDocument();
                // The component library location is resolved from the document's display unit
                // system on every run and stored in the app-domain configuration before any
                // assembly work.
                string path = LibraryUtilities.GetLibraryLocation(doc.DisplayUnitSystem, ConfigAppDomain.GetComponentLibaryPath(), true);
                ConfigAppDomain.SetValue("PelreLiaRevitBidExtentionsG15.LibraryPathFull", path);
                List<Tuple<AssemblyInstance, AssemblyInfo>> smartAssemblies = GetSmartAssembliesThatAssembliesTypeWasChanged(data, doc);

                if (!smartAssemblies.IsNullOrEmpty())
                {
                    // The manager needs a UIApplication built from this document's application
                    // before either callback runs.
                    SmartAssembliesAssemblyManager.SetUiAplication(new UIApplication(doc.Application));
                    try
                    {
                        foreach (Tuple<AssemblyInstance, AssemblyInfo> ass in smartAssemblies)
                        {
                            // This gathers every instance under the stored assembly name. The
                            // changed instance is added explicitly, so the group includes it even
                            // though its type name now differs.
                            var assembliesOfType =
                                FramingAssemblyManagerUtils.GetAllAssemblyInstancesOfType(doc, ass.Item2.AssemblyName);
                            assembliesOfType.Add(ass.Item1);

                            // This may be null; the result decides below whether the changed
                            // instance is treated as the main assembly.
                            var allCopies = FramingAssemblyManagerUtils.GetMainAssemblieByOwningViews(assembliesOfType);

                            string dialogResult = "";

                            SmartAssembliesAssemblyManager smartAssembliesAssemblyManager = null;

                            // The main/copies prompt appears only when the changed instance is
                            // itself the main one. There, "Yes" stays "Yes" and "No" maps to
                            // "Recalculate". Any other answer leaves dialogResult empty, which
                            // falls through to posting the failure.
                            if (allCopies != null && allCopies.Id == ass.Item1.Id)
                            {
                                var main = new MainAssembly.MainAssemblyAndCopies(allCopies, assembliesOfType);
                                smartAssembliesAssemblyManager = new SmartAssembliesAssemblyManager(main, null, true);
                                string result = AssemblyModifiedTriggerBase.PromptToSelectUpdateOrRecaluclateMain(ass.Item1);
                                if (result == "Yes") dialogResult = "Yes";
                                else if (result == "No") dialogResult = "Recalculate";
                            }
                            else
                            {
                                dialogResult = AssemblyModifiedTriggerBase.PromptToSelectAnswer(ass.Item1);
                            }

                            if (dialogResult == "Yes" || dialogResult == "Recalculate")
                            {
                                // Cleared so the edits made by the callbacks do not retrigger
                                // Execute.
                                ALLOW_TO_EXECUTE = false;
                                var result = false;
                                if (dialogResult == "Recalculate")
                                {
                                    DocumentRefreshUtils.RegenerateDocument(doc);

                                    result = SmartAssembliesAssemblyManager.RecalculateAssemblyCallback(ass.Item1, null);
                                    DocumentRefreshUtils.RegenerateDocument(doc);
                                    // A failed recalculation still refreshes the assembly name
                                    // from its main element and writes the AssemblyInfo back onto
                                    // the instance.
                                    if (!result)
                                    {
                                        FrameAssemblyUpdater.UpdateAssemblyName(ass.Item1, ass.Item1.GetMainElementOfAssembly(), true);
                                        SmartAssembliesChangeTypeUtils.SetAssemblyInfo(AssemblyInfo.Get(ass.Item1), ass.Item1);
                                    }
                                }
                                else
                                {
                                    result = SmartAssembliesAssemblyManager.MakeNewAssemblyCallback(ass.Item1, null);
                                }

                                // A true result re-enables the updater, posts the warning and
                                // returns, so any remaining entries in smartAssemblies are not
                                // handled in this call.
                                if (result)
                                {
                                    ALLOW_TO_EXECUTE = true;
                                    PostFailure(ass, doc);
                                    return;
                                }

                                ALLOW_TO_EXECUTE = true;

                                // The manager exists only on the main-assembly path.
                                // MainAssemblyChanged is deferred to IdleUpdate through the queue
                                // rather than run inside the updater.
                                if (smartAssembliesAssemblyManager != null)
                                {
                                    EnqueueTask(() =>
                                    {
                                        ALLOW_TO_EXECUTE = false;
                                        // A progress window is opened only if none is showing, and
                                        // only a window opened here is hidden afterwards.
                                        var pIsShown = ProgressBar.Progress.IsShown;
                                        if (!pIsShown)
                                        {
                                            Progress.Show(Ac.Mui.Localization.GetString("buttonUpdate"), true, false);
                                            Progress.ShowCancelButton();
                                        }

                                        try
                                        {
                                            smartAssembliesAssemblyManager.MainAssemblyChanged();
                                            ALLOW_TO_EXECUTE = true;
                                        }
                                        finally
                                        {
                                            if (!pIsShown)
                                            {
                                                Progress.Hide(true);
                                            }
                                        }
                                    });
                                }

                                // Two Escape key presses are sent to Revit after a Yes or
                                // Recalculate answer.
                                RevitSendKeys.PressEscape();
                                RevitSendKeys.PressEscape();
                            }
                            else
                            {
                                if (dialogResult == "No")
                                {
                                    ShowMainAssembly = allCopies;
                                }

                                // On a "No" answer, or on an empty answer from the main prompt,
                                // the change is reported as a warning against the instance.
                                PostFailure(ass, doc);
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // Any exception restores the flag, so a failure in one run cannot leave
                        // the updater disabled.
                        ALLOW_TO_EXECUTE = true;
                        //ignore
                    }
                }
            }
            catch
            {
                // ignored
            }
    }

    /// <summary>
    /// The warning names the changed instance as the failing element. Its id must already be
    /// defined through SmartAssembliesResolveCantChangeAssemblyFailure.CreateFailureDefinition.
    /// </summary>
    [HandleProcessCorruptedStateExceptions]
    private static void PostFailure(Tuple<AssemblyInstance, AssemblyInfo> ass, Document doc)
    {
        var failure = new FailureMessage(SmartAssembliesResolveCantChangeAssemblyFailure.UpdaterCancelFailureId);
        failure.SetFailingElement(ass.Item1.Id);
        doc.PostFailure(failure);
    }

    /// <summary>
    /// Keeps only modified AssemblyInstances that carry AssemblyInfo and whose type really changed.
    /// For example, stored name "A" with current type "B" is kept, while current type "A" is
    /// dropped.
    /// </summary>
    [HandleProcessCorruptedStateExceptions]
    private static List<Tuple<AssemblyInstance, AssemblyInfo>> GetSmartAssembliesThatAssembliesTypeWasChanged(
        UpdaterData data, Document doc)
    {
        var result = new List<Tuple<AssemblyInstance, AssemblyInfo>>();

        List<Element> added = AssemblyModifiedTriggerBase.GetAddedElements(data, doc);
        List<Element> modified = AssemblyModifiedTriggerBase.GetModifiedElements(data, doc);
        List<Element> deleted = AssemblyModifiedTriggerBase.GetDeletedElements(data, doc);
        IEnumerable<AssemblyInstance> modifiedAssemblies = modified.FindAll(x => x is AssemblyInstance).Cast<AssemblyInstance>();

        if (modifiedAssemblies.Any())
        {
            foreach (AssemblyInstance item in modifiedAssemblies)
            {
                var smartData = AssemblyInfo.Get(item);
                if (smartData != null)
                {
                    result.Add(new Tuple<AssemblyInstance, AssemblyInfo>(item, smartData));
                }
            }

            result.RemoveAll(x => x.Item1.AssemblyTypeName == x.Item2.AssemblyName);
            // Entries whose stored name is "-" are excluded as well.
            result.RemoveAll(x => x.Item2.AssemblyName == "-");
        }

        return result;
    }

    /// <summary>
    /// Execute fills this queue and IdleUpdate empties it; both sides lock on the queue object.
    /// </summary>
    private static Queue<Action> _tasks = new();

    public static Queue<Action> Tasks
    {
        get { return _tasks; }
        set => _tasks = value;
    }

    public static void EnqueueTask(Action task)
    {
        lock (_tasks)
        {
            _tasks.Enqueue(task);
        }
    }

    /// <summary>
    /// Handles the Idling event, where sender is expected to be a UIApplication. It first selects
    /// and shows any pending ShowMainAssembly, then runs at most one queued task per call while
    /// holding the lock. The finally block turns the flag back on only if it was on before, so a
    /// flag that was already off stays off. All exceptions are swallowed.
    /// </summary>
    public static void IdleUpdate(object sender, IdlingEventArgs e)
    {
        try
        {
            if (ShowMainAssembly != null)
            {
                var uidoc = sender as UIApplication;
                uidoc.ActiveUIDocument.SelectElement(ShowMainAssembly, true);
                uidoc.ActiveUIDocument.ShowElements(ShowMainAssembly);
                ShowMainAssembly = null;
            }

            var oldAllow = ALLOW_TO_EXECUTE;
            try
            {
                ALLOW_TO_EXECUTE = false;
                lock (_tasks)
                {
                    if (_tasks.Count > 0)
                    {
                        var action = _tasks.Dequeue();
                        action();
                    }
                }
            }
            catch
            {
                // ignored
            }
            finally
            {
                if (oldAllow) ALLOW_TO_EXECUTE = true;
            }
        }
        catch
        {
            // ignored
        }
    }

    private readonly UpdaterId _updaterId;
}
