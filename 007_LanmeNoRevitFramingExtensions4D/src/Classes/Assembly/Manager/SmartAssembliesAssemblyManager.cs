/*
 * Brings every copy of a main assembly type back in line with the main assembly after the main has
 * been edited, inside one Revit transaction that is either supplied or opened here. First, each
 * copy is tested for members that a fresh create/update would add. For each such copy the user
 * chooses (per copy, or once for all) between splitting it off through MakeNewAssemblyCallback and
 * dropping those extra members. Each remaining copy then goes through
 * SmartAssembliesAssemblyReplacer, which either changes its type or rebuilds it from the main
 * assembly. Afterwards marks, the main-assembly flag, free detail views and the assembly name are
 * written back. The shared Progress window is checked between steps so that a user cancel stops
 * the run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ac.Mui;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.ProgressBar;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.MainAssembly;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Manager.TypeChange;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Utils.SmartAssemblySpecific;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update;
using LanmeNo.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.ExtendedData;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.Managers;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement.IncludeInAssembly;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartAssemblies;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartAssemblies.MessageBoxWpfTemplates;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;
using LanmeNo.CommonControls.UI.MessageBoxEx;
using LanmeNo.Utilities.AppDomainUtils;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using static LanmeNo.Revit.Extentions.Utilities.FailureHandlingUtilities;
using static LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Utils.SmartAssemblySpecific.SmartAssemblyUtils;
using static LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.FrameAssemblyUpdater;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Manager
{
    public class SmartAssembliesAssemblyManager : MainAssemblyManagerBase
    {
        /// <summary>
        /// Static hook shared by all instances and assigned from outside; MakeNew calls it with the
        /// copy and the active transaction and treats a true result as a new type having been made.
        /// </summary>
        public static Func<AssemblyInstance, Transaction, bool> MakeNewAssemblyCallback;
        public static Func<AssemblyInstance, Transaction, bool> RecalculateAssemblyCallback;
        public static Action<UIApplication> SetUiAplication;
        /// <summary>
        /// Transaction that every step commits and restarts; when it is null at
        /// MainAssemblyChanged, InitIfEmptyTransaction creates one and sets
        /// _transactionWasEmptyAndWasInitalizedHere, so only a transaction started here is
        /// committed or rolled back by this class.
        /// </summary>
        private Transaction _tr;
        private bool _transactionWasEmptyAndWasInitalizedHere;

        /// <summary>
        /// Called in UpdateFreeDetailViewsForSecondaryAssemblies with the dimensioning
        /// configurations, the transaction and the document to build the dimension-creating action
        /// that is handed to the free-detail-view manager.
        /// </summary>
        public static Func<List<SmartAssembliesSettingsVM>, Transaction, Document, Action<DefaultWorkShopmanager,
            List<Element>, Element, List<View>, AssemblyInstance, bool, bool>>
            GenerateCreateDimensionsCallBack;

        /// <summary>
        /// Set to true as soon as any copy is found that would gain members, whatever the user then
        /// chooses for it.
        /// </summary>
        public bool HadConflictsAndWasResolved;
        /// <summary>
        /// Static flag that WouldAssemblyChangeInThisUpdate passes into the new-member search, so
        /// it applies to every check made in the process.
        /// </summary>
        public static bool CurrentConfigIsT4R;
        private bool _checkForChangedCopiesAfteMmainAssemblyUpdate;

        /// <summary>
        /// When the flag is false, the copies are checked right away in the constructor, before any
        /// transaction could be created here; when it is true, the check is deferred to
        /// MainAssemblyChanged, after InitIfEmptyTransaction.
        /// </summary>
        public SmartAssembliesAssemblyManager(MainAssemblyAndCopies main, Transaction tr,
            bool checkForChangedCopiesAfterMainAssemblyUpdate = false) : base(main)
        {
            _checkForChangedCopiesAfteMmainAssemblyUpdate = checkForChangedCopiesAfterMainAssemblyUpdate;
            _tr = tr;
            if (!_checkForChangedCopiesAfteMmainAssemblyUpdate)
            {
                CheckForChangedCopies();
            }
        }


        /// <summary>
        ///     This method will check for assemblies that have changed the main and the look the same maybe because a extra
        ///     member was added.
        ///     In this case it will ask the user if he wants to make a new AssemblyTypeAlone or delete and regenerate this
        ///     Assembly instance so it will look like main.
        /// </summary>
        private void CheckForChangedCopies()
        {
            try
            {
                var doForAll = false;
                var control = false;

                // Walks the list backwards so that RemoveAt(i) below only shifts entries that have
                // already been visited.
                for (int i = _mainAssemblyAndCopies.AllAssembliesOfMainType.Count - 1; i >= 0; i--)
                {
                    var assembly = _mainAssemblyAndCopies.AllAssembliesOfMainType[i];
                    if (assembly.Id != _mainAssemblyAndCopies.MainAssemblie.Id)
                    {
                        var wouldAssemblyChangeInThisUpdate =
                            WouldAssemblyChangeInThisUpdate(assembly, out var newMembers);
                        if (wouldAssemblyChangeInThisUpdate)
                        {
                            HadConflictsAndWasResolved = true;
                            bool doMakeNew = false;
                            // Once the user has ticked the option to reuse the answer, control
                            // holds that answer and later conflicting copies receive it without a
                            // prompt.
                            if (!doForAll)
                            {
                                doMakeNew = PromtUserToMakeNewOrEqualizeToMain(assembly, out doForAll);
                                if (doForAll)
                                {
                                    control = doMakeNew;
                                }
                            }
                            else
                            {
                                doMakeNew = control;
                            }

                            if (doMakeNew)
                            {
                                // The copy is dropped from the list before MakeNew runs, so it is
                                // not switched to the main type later even if MakeNew fails.
                                _mainAssemblyAndCopies.AllAssembliesOfMainType.RemoveAt(i);
                                if (!MakeNew(assembly))
                                {
                                    continue;
                                }

                                // After one copy has been split off successfully, the remaining
                                // copies are not checked in this call.
                                return;
                            }

                            // Declining a new type keeps the copy on the main type, and the
                            // members it would have gained are handed to
                            // DocumentUtils.DeleteElements.
                            DocumentUtils.DeleteElements(newMembers, assembly.Document);
                        }

                        if (Progress.IsShown && Progress.WasTerminatedByUser)
                        {
                            return;
                        }
                    }
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns true only when the callback exists and reports success; with no callback, a
        /// false result or an exception it returns false. On a false callback result, the copy's
        /// name and assembly info are rewritten from its own main element.
        /// </summary>
        private bool MakeNew(AssemblyInstance ass)
        {
            bool ret = false;
            try
            {
                if (MakeNewAssemblyCallback != null)
                {
                    ret = MakeNewAssemblyCallback(ass, _tr);
                    if (!ret)
                    {
                        UpdateAssemblyName(ass, ass.GetMainElementOfAssembly(), true);
                        SmartAssembliesChangeTypeUtils.SetAssemblyInfo(AssemblyInfo.Get(ass), ass);
                    }
                }
            }
            catch
            {
            }

            return ret;
        }

        /// <summary>
        /// Order matters here: the main assembly is re-resolved first, the transaction is ensured
        /// before any check that edits the document, and copies are checked before the type change
        /// so that declined members are already handled.
        /// </summary>
        public override void MainAssemblyChanged()
        {
            try
            {
                CheckAndFixSituationWhenMainAssemblieJumpedToOtherAssembly();
                // Nothing happens when no main assembly remains or the list of same-type
                // assemblies is empty.
                if (_mainAssemblyAndCopies.MainAssemblie != null &&
                    _mainAssemblyAndCopies.AllAssembliesOfMainType.Any())
                {
                    InitIfEmptyTransaction(_mainAssemblyAndCopies);
                    if (_checkForChangedCopiesAfteMmainAssemblyUpdate)
                    {
                        CheckForChangedCopies();
                        if (Progress.IsShown && Progress.WasTerminatedByUser)
                        {
                            return;
                        }
                    }

                    // Checked again because CheckForChangedCopies can remove entries from the
                    // list.
                    if (_mainAssemblyAndCopies.AllAssembliesOfMainType.Any())
                    {
                        try
                        {
                            // Opens its own progress window only when none is showing, so a window
                            // a caller already opened is reused.
                            if (!Progress.IsShown)
                            {
                                Progress.Show(Localization.GetString("messageManagingAssemblieCopies"), true, false);
                                Progress.SetStatus(string.Format(Localization.GetString("messageUpdatingMainAssembly"),
                                    _mainAssemblyTypeName));
                                Progress.ShowCancelButton();
                            }

                            // Calling PreChangeType on the main assembly before any copy changes
                            // also records the main's location state inside the replacer when the
                            // main has host objects or parts.
                            var typeChanger =
                                new SmartAssembliesAssemblyReplacer(_mainAssemblyAndCopies.MainAssemblie, _tr);
                            var replacer = typeChanger;
                            replacer.PreChangeType(_mainAssemblyAndCopies.MainAssemblie);
                            var afterState =
                                new AssemblyInstanceLocationState(_mainAssemblyAndCopies.MainAssemblie);
                            var delta =
                                _mainAssemblieLocationStateBefore.GetDelata(afterState);

                            delta = new XYZ();
                            typeChanger.SetMainAssemblyDelta(delta);

                            // Read once before the loop; every copy is switched to this type id.
                            var mainAssemblieTypeId = _mainAssemblyAndCopies.MainAssemblie.GetTypeId();

                            int count = 0;
                            for (int i = 0; i < _mainAssemblyAndCopies.AllAssembliesOfMainType.Count; i++)
                            {
                                var mainAssemblie = _mainAssemblyAndCopies.AllAssembliesOfMainType[i];
                                // count runs from 1 to N over all entries, the main one included;
                                // for example, the second of three entries reads "Managing 2 of 3
                                // assemblies".
                                Progress.SetStatus(string.Format("Managing {0} of {1} assemblies of type: {2}",
                                    ++count, _mainAssemblyAndCopies.AllAssembliesOfMainType.Count,
                                    _mainAssemblyTypeName));
                                if (mainAssemblie.Id != _mainAssemblyAndCopies.MainAssemblie.Id)
                                {
                                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                                    {
                                        return;
                                    }

                                    replacer.PreChangeType(mainAssemblie);
                                    replacer.PreChangeGetFreeViews(mainAssemblie);
                                    // The mark of the copy's main element is read before
                                    // ChangeType and written back afterwards, because the returned
                                    // instance may be a fresh copy of the main assembly.
                                    string mark =
                                        mainAssemblie.GetMainElementOfAssembly().GetMark();
                                    mainAssemblie =
                                        replacer.ChangeType(mainAssemblie, mainAssemblieTypeId);
                                    // The list keeps the returned instance so that later steps
                                    // (detail views, PostChangeType) work on live elements rather
                                    // than on a deleted one.
                                    _mainAssemblyAndCopies.AllAssembliesOfMainType[i] = mainAssemblie;
                                    // Each copy's change is committed and the transaction reopened
                                    // before that copy's free views are reassigned.
                                    _tr.CommitAndStartAgain();
                                    replacer.PostChangeSetFreeViews(mainAssemblie);

                                    // Copies are flagged as not being the main assembly; an
                                    // instance copied from the main would otherwise carry the
                                    // main's value.
                                    mainAssemblie.SetParameterValue(
                                        GLOBAL_PARAMETERS.IS_ASSEMBLY_INSTANCE_MAIN_ASSEMBLY, false);
                                    mainAssemblie.GetMainElementOfAssembly().SetMark(mark);
                                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                                    {
                                        return;
                                    }
                                }
                            }

                            // Runs after all copies are processed so that the secondary-only view
                            // update sees the final instances.
                            UpdateFreeDetailViewsForSecondaryAssemblies();
                            _tr.CommitAndStartAgain();
                            UpdateAssemblyName(_mainAssemblyAndCopies.MainAssemblie,
                                _mainAssemblyAndCopies.MainAssemblie.GetMainElementOfAssembly(), true);
                            // Receives the whole list, main included; the replacer itself filters
                            // out the delete-and-replace assemblies.
                            typeChanger.PostChangeType(_mainAssemblyAndCopies.AllAssembliesOfMainType);
                        }
                        finally
                        {
                            // The transaction created here is committed only when the user did not
                            // cancel through a shown progress window.
                            if (!Progress.IsShown || !Progress.WasTerminatedByUser)
                            {
                                if (_transactionWasEmptyAndWasInitalizedHere)
                                {
                                    TransactionUtilities.Commit(_tr);
                                }
                            }

                            if (Progress.IsShown)
                            {
                                Progress.Hide(true);
                            }
                        }
                    }
                }
            }
            finally
            {
                // Runs on every exit, including early returns and exceptions, and only touches a
                // transaction that this manager started.
                if (_transactionWasEmptyAndWasInitalizedHere) TransactionUtilities.RollBack(_tr);
            }
        }

        /// <summary>
        /// Takes the dimensioning configurations from the main assembly's instance configuration
        /// when it is marked as one, otherwise all configurations in the document; the workshop
        /// configuration comes from the instance configuration whenever one exists. Nothing is
        /// built when CreateDetailViewsLaterWithOtherCommand is set, and any exception is swallowed
        /// so that view problems do not stop the update.
        /// </summary>
        private void UpdateFreeDetailViewsForSecondaryAssemblies()
        {
            try
            {
                var instanceConfiguration = _mainAssemblyAndCopies.MainAssemblie.GetInstanceConfiguration();
                var allDimConfigs = instanceConfiguration != null && instanceConfiguration.IsInstanceConfiguration
                    ? instanceConfiguration.DimensionConfigurations
                    : _mainAssemblyAndCopies.MainAssemblie.Document.GetAllDimensioningConfigsFull();


                DefaultWorkShopmanager config;
                if (instanceConfiguration != null)
                {
                    config = instanceConfiguration.Configuration;
                }
                else
                {
                    config = _mainAssemblyAndCopies.MainAssemblie.GetAssemblyConfiguration();
                }

                if (config != null && !config.AssemblyViewsConfig.CreateDetailViewsLaterWithOtherCommand)
                {
                    SmartAssembliesMultiAssemblyPlusFreeDetailViewsManager manager =
                        new SmartAssembliesMultiAssemblyPlusFreeDetailViewsManager(
                            new UIDocument(_mainAssemblyAndCopies.MainAssemblie.Document),
                            _mainAssemblyAndCopies.MainAssemblie, config,
                            GenerateCreateDimensionsCallBack(allDimConfigs, _tr,
                                _mainAssemblyAndCopies.MainAssemblie.Document));
                    // Only the copies are passed; the main assembly's views are left as they are.
                    manager.UpdateSecondaryOnly(_mainAssemblyAndCopies.AllAssembliesOfMainType
                        .Where(x => x.Id != _mainAssemblyAndCopies.MainAssemblie.Id).ToList());
                }
            }
            catch
            {
            }
        }


        /// <summary>
        /// If the recorded main assembly owns no assembly views, the main role is taken to have
        /// moved, so the main-and-copies set is rebuilt with GetMainAssemblieByOwningViews as the
        /// selector and the cached type name is refreshed; errors are ignored.
        /// </summary>
        private void CheckAndFixSituationWhenMainAssemblieJumpedToOtherAssembly()
        {
            try
            {
                if (_mainAssemblyAndCopies.MainAssemblie.GetAllAssemblyViews().Count == 0)
                {
                    _mainAssemblyAndCopies = new MainAssemblyAndCopies(_mainAssemblyAndCopies.MainAssemblie,
                        FramingAssemblyManagerUtils.GetMainAssemblieByOwningViews);
                    _mainAssemblyTypeName = _mainAssemblyAndCopies.MainAssemblie.AssemblyTypeName;
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Shows a Yes/No/Cancel dialog for a copy that gained members and returns true only for
        /// Yes, which the caller treats as making a new type; the state of the option box comes
        /// back through useAnswerForNextConflicts.
        /// </summary>
        public static bool PromtUserToMakeNewOrEqualizeToMain(AssemblyInstance ass, out bool useAnswerForNextConflicts)
        {
            var mainElement = ass.GetMainElementOfAssembly();
            var mark = mainElement.GetMark();
            var caption = string.Format(Localization.GetString("globalMessageSecondaryAssemblyChangedBase"),
                new object[]
                {
                    ass.AssemblyTypeName, mainElement.Category.Name,
                    mainElement.GetFamilyAndTypeName(false), mark
                }) +
                          "\n\n" + string.Format(
                              Localization.GetString("globalMessageSecondaryAssemblyChangedDetail"), mark);

            // The numbered fields feed the dialog template with the same values as the caption,
            // and AssemblyNameCanBeSetToDesired tells it whether the mark is still free as an
            // assembly type name.
            var data = new SmartAssembliesMessageData
            {
                Zero = ass.AssemblyTypeName,
                One = mainElement.Category.Name,
                Two = mainElement.GetFamilyAndTypeName(false),
                Three = mark,
                Four = "has new members.",
                Five = mark,
                AssemblyNameCanBeSetToDesired = ass.Document.IsAssemblyTypeNameUnocuppied(mark)
            };

            useAnswerForNextConflicts = false;
            bool progressWasShown = false;
            // The progress window is hidden while the modal dialog is up and shown again
            // afterwards.
            if (Progress.IsShown)
            {
                progressWasShown = true;
                Progress.Hide(false);
            }

            var messJsonExInfo = new Brite.Controls.MessageBoxExInfo
            {
                Text = caption,
                Title = ConfigAppDomain.GetComponentDisplayName(),
                Icon = Brite.Controls.MessageBoxExIcons.Question,
                Buttons = new List<Brite.Controls.MessageBoxExButton>
                {
                    new Brite.Controls.MessageBoxExButton("Yes", "_" + Localization.GetString("globalCaptionYes")),
                    new Brite.Controls.MessageBoxExButton("No", "_" + Localization.GetString("globalCaptionNo")),
                    new Brite.Controls.MessageBoxExButton("Cancel", "_" + Localization.GetString("buttonCancel"))
                },
                UseOptionCheck = true,
                OptionCheckValue = false,
                OptionCheckText = Localization.GetString("globalCaptionUseForNextConflict"),
            };


            var answer = MessageBoxExWPF.Show(
                messJsonExInfo,
                data);
            useAnswerForNextConflicts = messJsonExInfo.OptionCheckValue.Value;
            // A blank answer, such as from a closed dialog, counts as Cancel and always marks the
            // run as terminated; an explicit Cancel does so only when a progress window had been
            // showing.
            if (string.IsNullOrWhiteSpace(answer))
            {
                answer = "Cancel";
                Progress.WasTerminatedByUser = true;
            }

            if (progressWasShown)
            {
                Progress.Show(false, false);
                if (answer == "Cancel")
                {
                    Progress.WasTerminatedByUser = true;
                }
            }

            return answer == "Yes";
        }


        public override AssemblyInstance GetMainAssemblie()
        {
            return FramingAssemblyManagerUtils.GetMainAssemblieByOwningViews(_mainAssemblyAndCopies
                .AllAssembliesOfMainType);
        }

        /// <summary>
        /// A copy would change when the member search for a create/update finds elements not
        /// already in it; the search uses the copy's own configuration for openings and for the
        /// include mode.
        /// </summary>
        public static bool WouldAssemblyChangeInThisUpdate(AssemblyInstance assembly, out List<Element> newMembers)
        {
            bool includeOpeningsInAssembly = GetIncludeOpeningsToAssembly(assembly,
                out IncludeInAssemblyType includeInAssembly);

            newMembers = GetSmartAssembliesNewMembers(assembly, CurrentConfigIsT4R, includeOpeningsInAssembly,
                includeInAssembly, out List<Element> mainMembers);


            return newMembers.Count > 0;
        }

        /// <summary>
        /// Starts from NestedAndHostedFamilies and no openings; a configuration, when found,
        /// overrides both, and DontIncludeOpeningsToAssembly can force openings off for the chosen
        /// include mode. With a null assembly, no configuration or an exception, the values reached
        /// so far are returned.
        /// </summary>
        public static bool GetIncludeOpeningsToAssembly(AssemblyInstance assembly,
            out IncludeInAssemblyType includeIntoAssembly)
        {
            bool includeOpeningsToAssembly = false;
            DefaultWorkShopmanager config = null;
            includeIntoAssembly = IncludeInAssemblyType.NestedAndHostedFamilies;
            try
            {
                if (assembly != null)
                {
                    config = assembly.GetAssemblyConfiguration();
                    if (config != null)
                    {
                        includeIntoAssembly = config.AssemblyViewsConfig.IncludeInAssembly;
                        includeOpeningsToAssembly = config.AssemblyViewsConfig.IncludeOpeningsToAssembly;
                        if (config.AssemblyViewsConfig.DontIncludeOpeningsToAssembly(includeIntoAssembly))
                        {
                            includeOpeningsToAssembly = false;
                        }
                    }
                }
            }
            catch
            {
            }

            return includeOpeningsToAssembly;
        }

        /// <summary>
        /// Collects the assembly's main elements and current members, asks
        /// GetAssemblyElementsForCreateUpdateAssembly what an update would contain, and keeps only
        /// elements whose id is not among the current members; for example, members {A, B} and a
        /// result of {A, B, C} give [C].
        /// </summary>
        public static List<Element> GetSmartAssembliesNewMembers(AssemblyInstance assembly, bool currentConfigIsT4R,
            bool includeOpeningsToAssembly, IncludeInAssemblyType includeInAssembly, out List<Element> mainElements)
        {
            mainElements = null;
            List<Element> newMembers = new List<Element>();
            try
            {
                mainElements =
                    assembly.GetMainElementsOfAssembly(out var assemblyMembers, true,
                        x => x.GetHostElement());
                newMembers = GetAssemblyElementsForCreateUpdateAssembly(mainElements, currentConfigIsT4R,
                        includeOpeningsToAssembly,
                        includeInAssembly, assembly.Id, true)
                    .FindAll(x => assemblyMembers.All(y => y.Id != x.Id)).ToList();
            }
            catch
            {
                throw;
            }

            return newMembers;
        }

        /// <summary>
        /// Acts only when no transaction was supplied. The new transaction gets an
        /// AssemblyFailuresPreprocessor, is started, then committed and reopened at once. The flag
        /// is set only after all of this succeeds, so after an exception the flag stays false and
        /// the finally blocks in MainAssemblyChanged leave the transaction alone.
        /// </summary>
        private void InitIfEmptyTransaction(MainAssemblyAndCopies main)
        {
            if (_tr == null)
            {
                try
                {
                    _tr = new Transaction(main.MainAssemblie.Document, "Smart Assemblies");
                    IFailuresPreprocessor failuresPreprocessor = new AssemblyFailuresPreprocessor();

                    SetFailureHandling(ref _tr, failuresPreprocessor);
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
