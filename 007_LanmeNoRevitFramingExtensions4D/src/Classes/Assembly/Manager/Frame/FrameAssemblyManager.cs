/*
 * Propagates a main frame assembly's type to the other assembly instances of that type, one copy
 * at a time, inside a Revit transaction that is committed and restarted along the way.
 * MainAssemblyChanged first re-resolves the main instance if it has lost its assembly views. It
 * then drives a FrameAssemblyRelacer through PreChangeType, ChangeType and PostChangeType while a
 * progress window reports each step and lets the user cancel. The transaction is either the one
 * passed in or one the manager opens itself, and the manager commits or rolls it back only in the
 * latter case. AttachFrameToAssembly is the interactive entry point: it adds a selected frame to a
 * main assembly and then runs the same propagation.
 */
using Mui = Ac.Mui;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.ProgressBar;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.MultiHostAssembly.Persistance;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.MainAssembly;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Persistance;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Utils;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using System.Windows.Forms;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Manager.Frame
{
    public class FrameAssemblyManager : MainAssemblyManagerBase
    {
        public static Func<MultiHostAssemblyInstanceInfo, Autodesk.Revit.UI.UIApplication, Autodesk.Revit.UI.Result> MakeNewAssemblyCallback;
        /// <summary>
        /// Shared by every step of MainAssemblyChanged. It may be null at construction, in which
        /// case InitIfEmptyTransaction replaces it with a transaction this manager owns.
        /// </summary>
        private Transaction _tr;

        /// <summary>
        /// True only when this manager opened the transaction itself; the finally block uses it to
        /// decide whether to commit or roll back.
        /// </summary>
        private bool _transactionWasEmptyAndWasInitalizedHere;

        /// <summary>
        /// When tr comes from the caller, the caller remains responsible for finishing it.
        /// </summary>
        public FrameAssemblyManager(MainAssemblyAndCopies main, Transaction tr) : base(main)
        {
            _tr = tr;
        }


        /// <summary>
        /// Any exception is shown in a message box instead of being rethrown, so callers cannot
        /// detect a failure through exceptions.
        /// </summary>
        public override void MainAssemblyChanged()
        {
            try
            {
                // Runs before the null and empty checks so that those checks see the re-resolved
                // group.
                CheckAndFixSituationWhenMainAssemblieJumpedToOtherAssembly();

                // Nothing happens without a main instance and at least one member; after Clear the
                // main instance is null, so this guard ends the call.
                if (_mainAssemblyAndCopies.MainAssemblie != null && _mainAssemblyAndCopies.AllAssembliesOfMainType != null && _mainAssemblyAndCopies.AllAssembliesOfMainType.Any())
                {
                    try
                    {
                        InitIfEmptyTransaction(_mainAssemblyAndCopies);

                        // A progress window already opened by a caller is reused rather than
                        // reopened.
                        if (!Progress.IsShown)
                        {
                            Progress.Show(Mui.Localization.GetString("messageManagingAssemblieCopies"), true, false);
                            Progress.SetStatus(string.
                                Format(Mui.Localization.GetString("messageUpdatingMainAssembly"), _mainAssemblyTypeName));
                            Progress.ShowCancelButton();
                        }

                        var newAssemblyReplacer = new TypeChange.FrameAssemblyRelacer(_mainAssemblyAndCopies.MainAssemblie, _tr);
                        var replacer = newAssemblyReplacer as IAssemlyChangeType;
                        // The main instance also gets PreChangeType, although its type is never
                        // changed below.
                        replacer.PreChangeType(_mainAssemblyAndCopies.MainAssemblie);

                        var mainAssembyLocationState = new AssemblyInstanceLocationState(_mainAssemblyAndCopies.MainAssemblie);

                        var deltaMainAssemblieLocation = _mainAssemblieLocationStateBefore.GetDelata(mainAssembyLocationState);
                        deltaMainAssemblieLocation = XYZ.Zero;
                        newAssemblyReplacer.SetMainAssemblyDelta(deltaMainAssemblieLocation);

                        // Read once before the loop, so every copy receives the main instance's
                        // type as it stood at the start.
                        ElementId mainAssemblieType = _mainAssemblyAndCopies.MainAssemblie.GetTypeId();
                        int i = 0;
                        // Indexing by j instead of using foreach lets the instance returned by
                        // ChangeType be written back at the same position. The counter i always
                        // equals j + 1, so the third entry shows "Managing 3 of N".
                        for (int j = 0; j < _mainAssemblyAndCopies.AllAssembliesOfMainType.Count; j++)
                        {
                            var ass = _mainAssemblyAndCopies.AllAssembliesOfMainType[j];
                            Progress.SetStatus(string.Format("Managing {0} of {1} assemblies of type: {2}", ++i,
                                _mainAssemblyAndCopies.AllAssembliesOfMainType.Count, _mainAssemblyTypeName));
                            // The main instance skips the type change but still triggers the view
                            // refresh below.
                            if (ass.Id != _mainAssemblyAndCopies.MainAssemblie.Id)
                            {
                                // Returning here still runs the finally block, which hides the
                                // progress window and, because the user cancelled, rolls back the
                                // transaction only if this manager opened it.
                                if (Progress.IsShown && Progress.WasTerminatedByUser) return;

                                replacer.PreChangeType(ass);
                                // Captured before ChangeType and written back after the commit, so
                                // the copy's main element keeps its own mark whatever the type
                                // change does to it.
                                var mark = AssemblyUtils.GetMainElementOfAssembly(ass).GetMark();
                                ass = replacer.ChangeType(ass, mainAssemblieType);
                                // ChangeType may return a different instance, and the later steps,
                                // including PostChangeType, must work on that one.
                                _mainAssemblyAndCopies.AllAssembliesOfMainType[j] = ass;
                                // Moving 0.01 (in Revit's internal length units) along the local Y
                                // axis and straight back leaves the net position unchanged.
                                ass.MoveElement(ass.GetTransform().BasisY * 0.01, false);
                                ass.MoveElement(ass.GetTransform().BasisY.Negate() * 0.01, false);
                                _tr.CommitAndStartAgain();

                                // The copy is not the main instance, so its main-assembly flag is
                                // set to false after the type change.
                                ass.SetParameterValue(GLOBAL_PARAMETERS.IS_ASSEMBLY_INSTANCE_MAIN_ASSEMBLY, false);
                                AssemblyUtils.GetMainElementOfAssembly(ass).SetMark(mark);

                                if (Progress.IsShown && Progress.WasTerminatedByUser) return;
                            }

                            _mainAssemblyAndCopies.MainAssemblie.Document.RefreshActiveView();
                        }

                        // Commits before the name update and PostChangeType, which then work on
                        // the replaced instances now in AllAssembliesOfMainType.
                        _tr.CommitAndStartAgain();
                        FrameAssemblyUpdater.UpdateAssemblyNameFramingTools(
                            MultiHostAssemblyInstanceInfo.GetFromAssembly(_mainAssemblyAndCopies.MainAssemblie, FrameAssemblyType.Frame), _mainAssemblyAndCopies.MainAssemblie.GetMainElementOfAssembly(), true, FrameAssemblyType.Frame);
                        // Receives the whole list, main instance included; for
                        // FrameAssemblyRelacer this copies the main instance's frame configuration
                        // onto every entry.
                        replacer.PostChangeType(_mainAssemblyAndCopies.AllAssembliesOfMainType);
                    }
                    finally
                    {
                        // A caller's transaction is never finished here. An owned one is committed
                        // unless the user cancelled, in which case it is rolled back.
                        if (!Progress.IsShown || !Progress.WasTerminatedByUser)
                        {
                            if (_transactionWasEmptyAndWasInitalizedHere)
                            {
                                TransactionUtilities.Commit(_tr);
                            }
                        }
                        else if (_transactionWasEmptyAndWasInitalizedHere)
                        {
                            TransactionUtilities.RollBack(_tr);
                        }

                        // Hides the progress window whenever it is shown, including one that a
                        // caller opened.
                        if (Progress.IsShown)
                        {
                            Progress.Hide(true);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBoxUtilities.ShowMessage1(ex.Message, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// When the current main instance owns no assembly views, the group is rebuilt from it with
        /// GetMainAssemblieByOwningViews, which may pick a different main, and the type name is
        /// refreshed to match. Any error, such as a null main after Clear, is swallowed and leaves
        /// the group unchanged.
        /// </summary>
        private void CheckAndFixSituationWhenMainAssemblieJumpedToOtherAssembly()
        {
            try
            {
                var assemblyViews = _mainAssemblyAndCopies.MainAssemblie.GetAllAssemblyViews();
                if (assemblyViews.Count == 0)
                {
                    _mainAssemblyAndCopies = new MainAssemblyAndCopies(_mainAssemblyAndCopies.MainAssemblie,
                        FramingAssemblyManagerUtils.GetMainAssemblieByOwningViews);
                    _mainAssemblyTypeName = _mainAssemblyAndCopies.MainAssemblie.AssemblyTypeName;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Updates only the main instance; copies change only when MainAssemblyChanged runs.
        /// </summary>
        public void UpdateMainAssembly()
        {
            FrameAssemblyUpdater.UpdateFrameAssembly(_mainAssemblyAndCopies.MainAssemblie);
        }


        /// <summary>
        /// After this, MainAssemblyChanged does nothing, because its guard requires a main
        /// instance.
        /// </summary>
        public void Clear()
        {
            _mainAssemblyAndCopies.MainAssemblie = null;
            _mainAssemblyAndCopies.AllAssembliesOfMainType = new List<AssemblyInstance>();
        }

        /// <summary>
        /// The user picks a stud's frame, then an assembly. The assembly must be the main instance
        /// of its type, and its single frame host must be the frame's parent host; otherwise
        /// nothing is attached. Only a non-main assembly produces a warning, the other mismatches
        /// end silently, and cancelling either selection ends the command quietly.
        /// </summary>
        public static void AttachFrameToAssembly(Autodesk.Revit.UI.UIDocument uiDoc)
        {
            try
            {
                var selection = WallStudSelectionManager.GetSingleFrameFromStud(uiDoc, false);
                if (selection != null && selection.Frames.Any())
                {
                    var assembly = uiDoc.PromptUserToSelectInModel(Autodesk.Revit.UI.Selection.ObjectType.Element, new LanmeNo.ElementUtils.SelectionFilter.ElementCategoryFilter(BuiltInCategory.OST_Assemblies), FramingLocalizationUtils.GetString("messageSelectAssembly")) as AssemblyInstance;
                    if (assembly != null)
                    {
                        var mainAssembly = new MainAssemblyAndCopies(assembly, GLOBAL_SETTINGS.FramingMainAssemblyCallback);
                        // The id comparison rejects a copy even when the group itself is valid.
                        if (mainAssembly.IsValid() && mainAssembly.MainAssemblie.Id == assembly.Id)
                        {
                            var hostElement = GLOBAL_STATE.GetSingleFrameHostFromElements(assembly.GetMembers());
                            if (hostElement != null)
                            {
                                var frameReference = selection.Frames[0].CommonWallFrameInfo.GetFrameHost(uiDoc.Document);

                                if (frameReference != null && frameReference.ParentHost.Id == hostElement.Id)
                                {
                                    var manager = new FrameAssemblyManager(mainAssembly, Extentions.InsertElements.GlobalTransaction.Transaction);
                                    var framingElements = FrameAssemblyUtilities.GetAllFrameElementsAsInFramingAssembly(selection.FrameHost, true);
                                    // Adding members, persisting the configuration and committing
                                    // all happen before MainAssemblyChanged, so the propagation
                                    // starts from the updated main assembly.
                                    AssemblyUtils.AddMembers(ref assembly, framingElements);
                                    FrameAssemblyInfo.PeristStatic(assembly, assembly.Get().AssemblyConfiguration);
                                    Extentions.InsertElements.GlobalTransaction.CommitTransactionWallPlus();

                                    manager.MainAssemblyChanged();

                                }
                            }
                        }
                        else
                        {
                            MessageBoxUtilities.ShowMessage1("Selected Assembly is not Main Assembly", MessageBoxIcon.Warning);
                        }

                    }
                }
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                MessageBoxUtilities.ShowMessage1(ex.Message, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Does nothing when a transaction was supplied. Otherwise it opens one on the main
        /// instance's document with a failures preprocessor attached, starts it and marks it as
        /// owned. If any step throws, the flag stays false, so MainAssemblyChanged will neither
        /// commit nor roll it back.
        /// </summary>
        private void InitIfEmptyTransaction(MainAssemblyAndCopies main)
        {
            if (_tr == null)
            {
                try
                {
                    _tr = new Autodesk.Revit.DB.Transaction(main.MainAssemblie.Document, "Assembly - " + LanmeNo.Utilities.AppDomainUtils.ConfigAppDomain.GetComponentDisplayName());
                    var fail = new FramingFailuresPreprocessor();
                    FailureHandlingUtilities.SetFailureHandling(ref _tr, fail);
                    _tr.Start();
                    _tr.CommitAndStartAgain();

                    _transactionWasEmptyAndWasInitalizedHere = true;
                }
                catch
                {
                }
            }
        }
    }
}
