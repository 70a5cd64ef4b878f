/*
 * Creates one Revit assembly per selected framed host and then builds its views, parts,
 * parameters, annotations, mass data, dimensions, detail views and sheet template. The
 * parameterless CreateAssembly gets the hosts from the user's selection and hands them to the list
 * overload. For each host, the list overload picks a configuration, validates the name and calls
 * CreateFrameAssembly. That method wraps the assembly and its views in transaction groups. Later
 * steps share one transaction, which is published through GlobalTransaction so CreateAssemblyMock
 * can commit it. The static CreatePartsOptimization flag and the protected virtual hooks let
 * subclasses or callers change when parts are made and which members are used.
 */
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Collections.Generic;
using System.Linq;
using Tallenex.Revit.Extensions.Forms.GravityPointErrorReport;
using Brite.Controls;

using LanmeNo.CollectionExtensions;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.StorageClasses;
using LanmeNo.ProgressBar;
using static LanmeNo.Revit.Extentions.GravityPoint.GravityPointManager;
using LanmeNo.Revit.Extentions.InsertElements;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.FramingDimensioning.DataAccess.Repositories;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.Parts;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Persistance;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Services;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Utils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Validation;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Views.Annotations;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Views.Dimensions;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.StartUp;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.ExtendedData;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.Managers;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement.VisibilityByLayer;
using LanmeNo.Utilities.Extensions;
using LanmeNo.Utilities.AppDomainUtils;
using LanmeNo.CommonControls.UI.MessageBoxEx;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly
{
    /// <summary>
    /// Register for assembly creation
    /// </summary>
    public class FrameAssemblyCreator
    {
        #region Properties

        /// <summary>
        /// Static, so it applies to every creator in the process. When true, parts are made inside
        /// CreateFrameAssembly through CreateAddParts and join the members before
        /// AssemblyInstance.Create. When false, they are added to the finished assembly through
        /// PostAssemblyCreationCreateAddParts.
        /// </summary>
        public static bool CreatePartsOptimization;

        /// <summary>
        /// The document is taken from the active UI document when the object is built, so an
        /// instance stays bound to that document even if the user switches documents later.
        /// </summary>
        readonly Document _doc;
        private readonly UIApplication _uiApp;
        /// <summary>
        /// Assigned only at the start of each CreateAssembly(List) run that has at least one host,
        /// and read during that run.
        /// </summary>
        FrameAssemblyConfigurationSystem _assemblyConfigurationSystem;

        readonly ISmartTags _taggingManager;

        readonly ISmartDimensionsAvailableParameterFilters _documentParameterProvider;
        /// <summary>
        /// Format string that takes the assembly name and is appended to the progress title for
        /// each host.
        /// </summary>
        public string messageWallMark = FramingLocalizationUtils.GetString("globalMessageWallMark", "");

        #endregion

        #region Constructors

        /// <summary>
        /// The tagging manager may be null. It is passed unchanged to the dimension and detail-view
        /// steps.
        /// </summary>
        public FrameAssemblyCreator(UIApplication uiApp, ISmartDimensionsAvailableParameterFilters documentParametersProvider,ISmartTags staggingManager = null)
        {
            _taggingManager = staggingManager;
            _uiApp = uiApp;
            _doc = uiApp.ActiveUIDocument.Document;
            this._documentParameterProvider = documentParametersProvider;
        }

        /// <summary>
        /// Builds the parameter filter provider from the active document, so callers only need the
        /// UI application.
        /// </summary>
        public static FrameAssemblyCreator Create(UIApplication uiApp, ISmartTags staggingManager = null)
        {
            SmartDimensionsAvailableParametersProvider parameterProvider = SmartDimensionsAvailableParametersProvider.Create(uiApp.ActiveUIDocument.Document);
            return new FrameAssemblyCreator(uiApp, parameterProvider,staggingManager);
        }

        #endregion

        /// <summary>
        /// Interactive entry point. It returns the result of the list overload directly. retVal is
        /// used only when an exception is caught, and the finally block still hides the progress
        /// window and shows the error report in every case.
        /// </summary>
        public Result CreateAssembly()
        {
            Result retVal = Result.Succeeded;
            try
            {
                // Lets the user pick studs or hosts and resolves them to hosts with their frames.
                // Cancelling the pick raises OperationCanceledException, which maps to
                // Result.Cancelled.
                List<WallAndFrames> frameHosts =
                FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost(
                _doc, _uiApp.ActiveUIDocument, FramingLocalizationUtils.GetString("messageSelectWallFrameForAssembly", ""));
                // Sorting by level and then id keeps the processing order, and so the "n of total"
                // progress numbering, stable for the same selection.
                frameHosts = frameHosts.SortByLevelAndId();
                // The selection is cleared before any changes start, so the created elements are
                // not left tied to the picked ones in the UI.
                SelectionUtils.ClearSelection(_uiApp.ActiveUIDocument);
                // A fresh creator with the same dependencies does the work, so the per-run
                // configuration field is never shared with this instance. Any exception it throws,
                // such as a rethrow after a rollback, becomes Result.Failed here.
                return new FrameAssemblyCreator(_uiApp, _documentParameterProvider,_taggingManager).CreateAssembly(frameHosts);
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException) { retVal = Result.Cancelled; }
            catch { retVal = Result.Failed; }
            finally
            {
                // The list overload can return early with the progress window still open, so it is
                // closed here. The true argument is passed through as the call requires.
                if (Progress.IsShown)
                {
                    Progress.Hide(true);
                }
                AssemblyErrorLoger.ShowReportIfHasAnyItems();
            }
            return retVal;
        }

        /// <summary>
        /// Batch worker. An empty list returns Succeeded with no progress window. It returns
        /// Cancelled when the name validator, the name-exists prompt or the progress cancel button
        /// stops the run. Hosts that are invalid or skipped are passed over without a message here.
        /// </summary>
        public Result CreateAssembly(List<WallAndFrames> frameHosts)
        {
            // Declared once for the whole run and passed by ref to the mass calculation. Its
            // second item holds the per-element gravity point problems that get logged.
            Tuple<AssemblyInstance, List<Tuple<ElementId, Element, GravityPointMissinCommponent, GravityPointErroLogItemTextData>>> result = default;
            if (frameHosts.Count > 0)
            {
                //collect data
                Progress.Show(FramingLocalizationUtils.GetString("messageCreatingAssembly", ""),true,false);
                Progress.ShowCancelButton();
                _assemblyConfigurationSystem =
                new FrameAssemblyConfigurationSystem(_doc);

                // The cast yields null when the configuration is not a DefaultWorkShopmanager. In
                // that case no host is processed and the method still reports Succeeded.
                DefaultWorkShopmanager defaultConfig = _assemblyConfigurationSystem.GetAssemblyConfigFramingTools(frameHosts) as DefaultWorkShopmanager;
                // Keeps the run-wide configuration so each host can start from it again.
                DefaultWorkShopmanager baseConfig = defaultConfig;
                if(defaultConfig!=null)
                {
                // create
                {
                    // The error log is prepared once before the loop, so a single report covers
                    // all hosts.
                    AssemblyErrorLoger.Init();
                    int wallMarkCount = 0;
                    foreach (WallAndFrames assemblyoHost in frameHosts)
                    {
                        // The counter is pre-incremented, so with three hosts the status reads 1,
                        // 2, 3 of 3.
                        Progress.SetStatus(string.Format(FramingLocalizationUtils.GetString("messageCreatingMultipleAssembly", ""), ++wallMarkCount, frameHosts.Count));
                        if (IsValidForAssemblyCreation(assemblyoHost))
                        {
                            DefaultWorkShopmanager paramValueConfig = _assemblyConfigurationSystem.GetPredefinedAssemblyConfigurationFromTypeParameter(assemblyoHost.FrameHost.DirectFrameHost);
                            // Resetting to the base configuration here stops an override read from
                            // one host's type parameter from carrying over to the next host.
                            defaultConfig = baseConfig;
                            if (paramValueConfig != null)
                            {
                                defaultConfig = paramValueConfig;
                            }
                            AssemblyViewConfig assemblyViewConfig = defaultConfig.AssemblyViewsConfig;
                            List<Element> membersForCreateAssembly = GetMembersForCreateAssembly(assemblyoHost);
                            string assemblyName = assemblyoHost.FrameHost.DirectFrameHost.GetMark();
                            Progress.SetTitle(
                                FramingLocalizationUtils.GetString("messageCreatingAssembly", "")+ ". "+string.Format(messageWallMark, assemblyName));
                            // The second argument tells the validator whether several hosts are
                            // being processed, which changes how an invalid name is handled.
                            FrameAssemblyNameValidator assemblyNameValidator = new FrameAssemblyNameValidator(assemblyoHost.FrameHost, frameHosts.Count>1);
                            ValidationResult res = assemblyNameValidator.Validate(assemblyName);
                            switch (res)
                            {
                                case ValidationResult.InvalidSkipAndContinueOperation:
                                    {
                                        // Skips this host only. The loop moves on to the next host
                                        // without creating anything.
                                        continue;
                                    }
                                case ValidationResult.InvalidAndCancelOperation:
                                    {
                                        return Result.Cancelled;
                                    }
                            }

                            {
                                AssemblyInstance instance;
                                List<View> allViews = new List<View>();
                                // CreateFrameAssembly returns true only when the user cancelled in
                                // the name-exists prompt. Its transaction group is then rolled
                                // back and the whole batch stops.
                                if (CreateFrameAssembly(membersForCreateAssembly, assemblyName, assemblyoHost, assemblyViewConfig,out instance,
                                    ref allViews, defaultConfig))
                                {
                                    return Result.Cancelled;
                                }

                                // A null instance means no assembly was made, for example because
                                // no valid naming category was found or the name conflict was
                                // skipped. All later steps for this host are then skipped.
                                if (instance != null)
                                {
                                    Progress.SetComment("");
                                    if (!CreatePartsOptimization)
                                    {
                                       PostAssemblyCreationCreateAddParts(assemblyoHost, instance, assemblyViewConfig);
                                    }
                                    // One transaction object serves every later phase. Each phase
                                    // starts it again and commits it in its own finally, so a
                                    // failure in one phase keeps the changes of earlier phases.
                                    Transaction t = new Transaction(assemblyoHost.FrameHost.Document,"CreateParts");
                                    t.Start();
                                    // Published globally together with its failure options so
                                    // CreateAssemblyMock can commit it from outside.
                                    GlobalTransaction.Transaction = t;
                                    GlobalTransaction.FailOpt = FramingStartupUtils.GetFailureHandlingOptions(t);
                                    FramingStartupUtils.SetFailureHandlingOptions(t, GlobalTransaction.FailOpt);
                                    try
                                    {
                                        // Stores the configuration name on the instance. A failure
                                        // here rolls back the first phase and rethrows, ending the
                                        // batch as Failed in the parameterless overload.
                                        instance.SetParameterValue(GLOBAL_SETTINGS.SDC,defaultConfig.ConfigurationName);
                                    }
                                    catch
                                    {
                                        t.RollBack();
                                        throw;
                                    }
                                    AssemblyAndFramesInAssembly assemblyAndFramesInAssembly = new AssemblyAndFramesInAssembly(instance, assemblyoHost);
                                    try
                                    {
                                        Progress.SetComment(Localization.GetString("messageHidingElementsInAssemblyViews"));
                                        // Hides layer elements in every view of the new assembly.
                                        // A failure is swallowed so the remaining phases still
                                        // run.
                                        ViewSectionHidingUtils.HideViewsInAllAssemblyViews(_doc, new List<ElementId>() { instance.Id }, assemblyViewConfig,AssemblyViewLayerElementVisibilityFactory.Create(assemblyAndFramesInAssembly));
                                    }
                                    catch { }
                                    try
                                    {
                                        Progress.SetComment(FramingLocalizationUtils.GetString("messageSettingAssemblyParameters", ""));
                                        UpdateAssembly.SetAssemblyMarkParameters(instance, assemblyoHost.FrameHost);
                                    }
                                    catch { }
                                    try
                                    {
                                        // Unlike the hiding and mark steps, a failure in grid
                                        // annotation or view alignment rolls back this phase and
                                        // rethrows, aborting the batch.
                                        GridAnnotationPlacer gridAnnotationPlacer = new GridAnnotationPlacer();
                                        gridAnnotationPlacer.PlaceGridAnnotations(assemblyoHost.FrameHost, allViews,assemblyViewConfig);
                                        AlignViewsByTemplateAssembly alignViewsByTemplateAssembly = new AlignViewsByTemplateAssembly();
                                        alignViewsByTemplateAssembly.Align(allViews, defaultConfig, instance);
                                    }
                                    catch
                                    {
                                        t.RollBack();
                                        throw;
                                    }
                                    // Points the error log at the new instance before the mass
                                    // step logs to it.
                                    AssemblyErrorLoger.InitCurrent(instance);
                                    try
                                    {
                                      if(IsCalculateAssemblyMassAndGravityPointRequired())
                                      {
                                           Progress.SetComment(Localization.GetString("messageCalculatingMass"));
                                           Element assemblyMassTag = null;
                                           List<Element> createdInstancesOfMassSymbolInAssembly = new List<Element>();
                                           List<View> gravityPointViews = new List<View>();
                                           // The two Framing Member Mass strings are passed as the
                                           // element names the calculation uses. The elements it
                                           // creates and its errors come back through the ref
                                           // arguments.
                                           CalculateAssemblyMass(instance, assemblyMassTag,
                                               ref createdInstancesOfMassSymbolInAssembly, _uiApp, ref result,
                                               gravityPointViews, IsInsertGravityPointRequired(defaultConfig), 
                                               FramingStartupUtils.GetWorkshopGridAndGravityPointMainLibraryFilesLocation(), "Framing Member Mass",
                                               "Framing Member Mass", true, true, false, null, 
                                               FrameAssemblyUtilities.IsElementMassCalculationAllowed, null);
                                           // The null-conditional makes a null result count as
                                           // nothing to log.
                                           if (result?.Item2.Count > 0)
                                           {
                                               AssemblyErrorLoger.Log(ReportItemType.CalculateAssemblyWeightFailed, result);
                                           }
                                           FramingAssemblyUtils.SetGravityPointVisibility(instance,
                                               defaultConfig.AssemblyViewsConfig, allViews);
                                           SetMarkParametersForGravityPoint(instance);
                                        }
                                    }
                                    catch { }
                                    finally
                                    {
                                        // The commit sits in its own try, so a commit failure is
                                        // ignored and the later phases still run.
                                        try
                                        {
                                            t.Commit();
                                        }
                                        catch { }
                                    }
                                    try
                                    {
                                        // Restarts the same transaction for dimensions and tags.
                                        // Exceptions are swallowed and the partial changes are
                                        // still committed by the finally.
                                        t.Start();
                                        List<Element> assemblyElements = instance.GetAllAssemblyElements().ToList();
                                        ViewDimensionsUpdater.CreateViewDimensionsAndTagging(membersForCreateAssembly, assemblyElements, instance, defaultConfig, _documentParameterProvider,
                                            allViews, assemblyoHost.FrameHost.Document, assemblyAndFramesInAssembly.FrameHostAndFrames, _uiApp, _taggingManager, t);
                                    }
                                    catch { }
                                    finally
                                    {
                                        t.Commit();
                                    }

                                    try
                                    {
                                        Progress.SetComment(Localization.GetString("messageCreatingAssemblyDetailViews"));
                                        t.Start();
                                        // The detail views manager receives the running
                                        // transaction and is given only the current host.
                                        MultiAssemblyPlusFreeDetailViewsManager detailViewsCreator =
                                        new MultiAssemblyPlusFreeDetailViewsManager(_uiApp, instance,
                                        defaultConfig, _documentParameterProvider, _taggingManager,t);
                                       detailViewsCreator.Create(new List<WallAndFrames>() { assemblyoHost });
                                    }
                                    catch { }
                                    finally
                                    {
                                        t.Commit();
                                    }
                                    try
                                    {
                                        t.Start();
                                        // The sheet template step runs last, after all views and
                                        // annotations exist. The false argument is passed as the
                                        // call requires.
                                        UpdateAssembly.ApplySheetTemplate(instance, allViews, defaultConfig, false);
                                    }
                                    catch { }
                                    finally
                                    {
                                        t.Commit();
                                    }

                                }

                            }
                            // Checked after each host, so a cancel click takes effect between
                            // hosts and not in the middle of one.
                            if (Progress.IsShown && Progress.WasTerminatedByUser)
                            {
                                return Result.Cancelled;
                            }

                        }

                    }
                }
                }
            }
            return Result.Succeeded;
        }

        /// <summary>
        /// Empty hook that a subclass can override to set mark values on gravity point elements
        /// after the mass step.
        /// </summary>
        protected virtual void SetMarkParametersForGravityPoint(AssemblyInstance assembly){}

        /// <summary>
        /// The mass calculation uses this to decide whether a gravity point is inserted, based on
        /// the chosen configuration's view settings.
        /// </summary>
        protected virtual bool IsInsertGravityPointRequired(DefaultWorkShopmanager conf)
        {
            return conf.AssemblyViewsConfig.InsertGravityPoint;
        }

        /// <summary>
        /// Reads a global setting, so the mass step is on or off for the whole run unless a
        /// subclass overrides it.
        /// </summary>
        protected virtual bool IsCalculateAssemblyMassAndGravityPointRequired()
        {
            return GLOBAL_SETTINGS.CALCULATE_ASSEMBLY_MASS;
        }

        /// <summary>
        /// By default the assembly members are the host's frame beams, cast to Element so they can
        /// be mixed with parts later.
        /// </summary>
        protected virtual List<Element> GetMembersForCreateAssembly(WallAndFrames frameHost)
        {
            return frameHost.GetAllFrameBeams(_doc).Cast<Element>().ToList();
        }

        /// <summary>
        /// A null host, or one with a null or empty frame list, is skipped.
        /// </summary>
        protected virtual bool IsValidForAssemblyCreation(WallAndFrames frameHost)
        {
            return frameHost?.Frames != null && frameHost.Frames.Count > 0;
        }
        /// <summary>
        /// Returns true only when the user cancelled at the name-exists prompt, and everything this
        /// call did is then rolled back. In every other case it returns false, with instance set to
        /// the created assembly or null. allViews is replaced with the views created for it.
        /// </summary>
        public bool CreateFrameAssembly<T>(List<T> elements, string assemblyName, WallAndFrames layerFrames,
            AssemblyViewConfig assemblyConfig, out AssemblyInstance instance,
            ref List<View> allViews, DefaultWorkShopmanager conf) where T : Element
        {
            instance = null;
            bool error = false;

            // With a null document or element list, nothing is done and the method returns false
            // with a null instance.
            if (_doc != null && elements != null)
            {

                Func<FramingHost, List<Element>> getAdditionalElementsForAssembly = GetAdditionalElementsForAssembly;
                FramingHost frameHostToAssemblyCreation = layerFrames.FrameHost;
                Func<bool> promptToUserToSelectActionWhenSkipIsDisabled = PromptToSelectAnswerToContinueCreateAssemblyNameAlreadyExists;
                // Structural Framing is tried first as the naming category and is replaced only
                // when Revit rejects it for these members.
                ElementId catId = ElementIdWrapper.Create((long)BuiltInCategory.OST_StructuralFraming);
                string transName = Ac.Mui.Localization.GetString("cCreateAssembly");
                // tg is the outer group that becomes one undo step, or is rolled back on cancel.
                // tg2 is used twice inside it: once for creating and naming, once for the views.
                TransactionGroup tg = new TransactionGroup(_doc,transName);
                TransactionGroup tg2 = new TransactionGroup(_doc, transName);
                Transaction tr = new Transaction(_doc,transName);
                IFailuresPreprocessor failuresPreprocessor = new AssemblyFailuresPreprocessor();
                FailureHandlingUtilities.SetFailureHandling(ref tr, failuresPreprocessor);

                List<ElementId> assemblyInstanceIds = new List<ElementId>();
                List<AssemblyInstance> assemblyInstances = new List<AssemblyInstance>();
                tg.Start();
                bool userCancel = false;
                try
                {
                    #region create assembly

                    // Without super components, no assembly is made. The view block in the finally
                    // still runs, with no instances.
                    List<Element> superComponents = elements.GetSuperComponents();
                    if (superComponents.Count > 0)
                    {
                        if (Progress.IsShown)
                            Progress.SetComment(Localization.GetString("messageCollectingAssemblyMembers"));
                        List<Element> subComponents = FrameAssemblyUtilities.GetSubComponents(elements, frameHostToAssemblyCreation, superComponents, true);
                            CreateAddParts(layerFrames, subComponents);
                            // Extra elements from the hook are appended only if their id is not
                            // already in the list.
                            getAdditionalElementsForAssembly(frameHostToAssemblyCreation).Where(x => subComponents.All(e => e.Id != x.Id)).ForEachExt(z=>
                            {
                                subComponents.Add(z);
                            });
                            // An element can belong to only one Revit assembly. Members already in
                            // another assembly are dropped here, including parts added above.
                            subComponents.RemoveAll(x => x.AssemblyInstanceId != ElementId.InvalidElementId);

                        List<NameElementList> namesAndElementsAssemblies =
                            new List<NameElementList>();
                        // Only one name and element list is built, so the loop below runs once.
                        namesAndElementsAssemblies.Add(new NameElementList(assemblyName,subComponents));

                        foreach (NameElementList item in namesAndElementsAssemblies)
                        {
                            List<ElementId> idsSubSuperCompenents = new List<ElementId>();
                            foreach (Element element in item.Elements)
                            {
                                idsSubSuperCompenents.Add(element.Id);
                            }
                            if (!AssemblyInstance.IsValidNamingCategory(_doc, catId, idsSubSuperCompenents))
                            {
                                try
                                {
                                    // Falls back to the first member's category. If the list is
                                    // empty or the category is null, the exception is swallowed
                                    // and catId stays unchanged, so the check below fails and no
                                    // assembly is made.
                                    catId = item.Elements[0].Category.Id;
                                }
                                catch
                                {
                                }
                            }
                            if (Progress.IsShown)
                                Progress.SetComment(Localization.GetString("messageCreatingAssemblyInstance"));

                            if (AssemblyInstance.IsValidNamingCategory(_doc, catId, idsSubSuperCompenents))
                            {
                                try
                                {
                                        bool exceptionOcurred = false;
                                        tg2.Start();
                                        try
                                        {
                                            FailureHandlingUtilities.SetFailureHandling(ref tr, failuresPreprocessor);
                                            tr.Start();
                                            try
                                            {
                                                // Duplicate ids are removed before creation, since
                                                // the same element may have come in as a
                                                // sub-component and as an extra element.
                                                idsSubSuperCompenents = idsSubSuperCompenents.Distinct().ToList();
                                                instance = AssemblyInstance.Create(_doc, idsSubSuperCompenents, catId);
                                                // Orients the assembly transform by the host's
                                                // normal and bottom-to-top direction, with front and
                                                // back reversed when the view configuration asks for
                                                // it for this host.
                                                FrameAssemblyUpdater.UpdateTransform(instance, frameHostToAssemblyCreation,
                                                  frameHostToAssemblyCreation.Fv.Normal, frameHostToAssemblyCreation.Fv.BottomToTop,
                                                  assemblyConfig.GetReverseFrontBackViews(frameHostToAssemblyCreation));
                                                if (instance != null)
                                                {
                                                    // The volume is computed from the elements passed
                                                    // in, not from the collected sub-components and
                                                    // parts.
                                                    double assemblyVolume =
                                                        VolumeUtils.CalculateElementsVolume(elements);
                                                    FramingParameterUtils.SetParameterValue(instance, "Framing Member Volume",
                                                        assemblyVolume);
                                                }
                                            }
                                            finally
                                            {
                                                tr.Commit();
                                            }
                                            if (instance != null)
                                            {
                                                assemblyInstanceIds.Add(instance.Id);
                                                assemblyInstances.Add(instance);
                                                // Naming runs in a second transaction, so the
                                                // assembly already exists when the type name is
                                                // assigned.
                                                FailureHandlingUtilities.SetFailureHandling(ref tr, failuresPreprocessor);
                                                tr.Start();
                                                try
                                                {
                                                    try
                                                    {
                                                        // The type name is set only when a name is given and
                                                        // the instance's check for more than one assembly
                                                        // instance returns false.
                                                        if (!string.IsNullOrWhiteSpace(item.Name) && !instance.HasMoreThanOneAssemblyInstance())
                                                        {
                                                        instance.AssemblyTypeName = item.Name;
                                                        }
                                                    }
                                                    catch (Exception)
                                                    {
                                                        try
                                                        {
                                                            // Reading Category checks whether the instance can
                                                            // still be used. If that throws, the break leaves
                                                            // the loop, and the finally blocks still commit and
                                                            // keep the group.
                                                            var tempvar = instance.Category;
                                                        }
                                                        catch
                                                        {
                                                            break;
                                                        }
                                                        // The prompt returns false for Cancel. That marks a
                                                        // user cancel, so the outer group is rolled back
                                                        // below.
                                                        if (promptToUserToSelectActionWhenSkipIsDisabled != null && !promptToUserToSelectActionWhenSkipIsDisabled())
                                                        {
                                                            userCancel = true;
                                                            break;
                                                        }
                                                        // Marks the conflict as skip-and-continue. The
                                                        // finally below then rolls back tg2 and undoes the
                                                        // assembly created in this pass.
                                                        exceptionOcurred = true;
                                                    }
                                                    {
                                                        // Runs after a successful naming and also after a
                                                        // skipped conflict. In the skip case, its work is
                                                        // undone when tg2 is rolled back.
                                                        SetAssemblyExtendedData(instance, conf);
                                                    }
                                                }
                                                finally
                                                {
                                                    tr.Commit();
                                                }
                                            }
                                        }
                                        finally
                                        {
                                            if (!exceptionOcurred)
                                            {
                                                tg2.Assimilate();
                                            }
                                            else
                                            {
                                                tg2.RollBack();
                                                // The last entries are removed because the instance
                                                // just added no longer exists after the rollback.
                                                assemblyInstanceIds.RemoveAt(assemblyInstanceIds.Count - 1);
                                                assemblyInstances.RemoveAt(assemblyInstances.Count - 1);
                                                instance = null;
                                            }
                                        }

                                }
                                catch(Exception) { }

                            }
                        }
                    }

                    #endregion
                }
                catch{}
                finally
                {
                    // Views are created whenever the user did not cancel, even if no assembly was
                    // made. Any exception in this block is swallowed, and tg2 is still
                    // assimilated.
                    if (!userCancel)
                    {
                        tg2.Start();
                        try
                        {
                            FailureHandlingUtilities.SetFailureHandling(ref tr, failuresPreprocessor);
                            tr.Start();
                            try
                            {
                                // Regenerating first lets the view creation see the new assembly's
                                // geometry and transform.
                                _doc.Regenerate();
                                assemblyInstanceIds = AssemblyUtils.GetUniqeAssemblies(_doc, assemblyInstanceIds);

                                #region specialView handling
                                List<ViewSection> detailSections = null;
                                // The ids for view creation are taken from the collected
                                // instances.
                                assemblyInstanceIds=AssemblyUtils.GetCreatedAssembliesForViews(assemblyInstances);
                                List<ViewSchedule> schedules = new List<ViewSchedule>();
                                List<ViewSchedule> tos;
                                List<ViewSection> imageSections = null;
                                if (Progress.IsShown)
                                    Progress.SetComment(Localization.GetString("messageCreatingAssemblyViews"));
                                allViews = FrameAssemblyUtilities.CreateAllAssemblyViewsGetDetailSectionA(_doc,
                                    assemblyInstanceIds, assemblyConfig, out detailSections, out imageSections, out schedules,out tos,
                                    layerFrames,CreateViewsOnlyIfLayerFramesExists(layerFrames));
                                // Take-off views are merged into the schedule list for the hiding
                                // step. They also get their own template below.
                                schedules.AddRange(tos);
                                if (Progress.IsShown)
                                    Progress.SetComment(Localization.GetString("messageHidingAssemblyViews"));
                                ViewSectionHidingUtils.HideViewsInViews(allViews, assemblyConfig);
                                if (schedules != null)
                                    UpdateAssembly.ApplyScheduleTemplate(instance, schedules.Cast<View>().ToList(),assemblyConfig);
                                if (tos != null)
                                    UpdateAssembly.ApplyTakeOffTemplate(instance, tos.Cast<View>().ToList(), assemblyConfig);

                                #endregion
                            }
                            finally
                            {
                                tr.Commit();
                            }
                        }
                        catch { }
                        finally
                        {
                            tg2.Assimilate();
                        }
                    }
                   
                }
                // Rolling back tg undoes the assembly, its naming and its views in one step.
                // Otherwise the whole call is merged into a single undo entry named after the
                // create-assembly command.
                if (userCancel)
                {
                    tg.RollBack();
                    error = true;
                }
                else
                {
                    tg.Assimilate();
                }
            }
            return error;
        }

        /// <summary>
        /// Runs before the assembly exists and only when CreatePartsOptimization is set. Parts for
        /// the host's configured layers are appended to the member list, in bottom-to-top order for
        /// the host.
        /// </summary>
        protected virtual void CreateAddParts(WallAndFrames layerFrames, List<Element> subComponents)
        {
            if (CreatePartsOptimization)
            {
                Progress.SetComment(Localization.GetString("messageCreatingPartsAssembly"));
                List<Element> parts = AssemblyPartsByConfigUtilities.GetCreatePartsAndTheirHostedElementsBelongingToLayers(layerFrames.FrameHost, FrameAssemblyUtilities.GetLayersToAddToAssembly(layerFrames.FrameHost), layerFrames.FrameHost.Fv.BottomToTop);
                subComponents.AddRange(parts);
            }
        }

        /// <summary>
        /// Passed to view creation. By default, views are created only when layer frames exist for
        /// the host.
        /// </summary>
        protected virtual bool CreateViewsOnlyIfLayerFramesExists(WallAndFrames frameHost)
        {
            return true;
        }
        /// <summary>
        /// Saves the configuration data on the instance and writes its shared parameter values,
        /// using the local current time as the timestamp.
        /// </summary>
        protected virtual void SetAssemblyExtendedData(AssemblyInstance instance, DefaultWorkShopmanager conf)
        {
            new FrameAssemblyInfo(conf.GetConfigurationData()).Perist(instance);
            AssemblyInfo.SetSharedParameterValues(new List<Element>() { instance }, conf, DateTime.Now);
        }

        /// <summary>
        /// Hook for members beyond the frame beams. The default adds nothing.
        /// </summary>
        protected virtual List<Element> GetAdditionalElementsForAssembly(FramingHost frameHost)
        {
            return new List<Element>();
        }

        /// <summary>
        /// Used when CreatePartsOptimization is off. Parts for the configured layers are created
        /// and added to the already created assembly.
        /// </summary>
        protected virtual void PostAssemblyCreationCreateAddParts(WallAndFrames frameHost,AssemblyInstance assembly, AssemblyViewConfig assemblyConfig)
        {
            Progress.SetComment(Localization.GetString("messageCreatingPartsAssembly"));
            AssemblyPartsByConfigUtilities.CreateAddParts(frameHost.FrameHost, assembly,
                FrameAssemblyUtilities.GetLayersToAddToAssembly(frameHost.FrameHost), assemblyConfig,frameHost);
        }

        /// <summary>
        /// Returns true to skip this host and false to cancel the whole batch. The progress window
        /// is hidden so the dialog is not covered, then shown again.
        /// </summary>
        public static bool PromptToSelectAnswerToContinueCreateAssemblyNameAlreadyExists()
        {
            List<MessageBoxExButton> buttons = new List<MessageBoxExButton>()
            {
                new MessageBoxExButton("SkipAndContinue", FramingLocalizationUtils.GetString("globalMessageSkipThisHostAndContinue", "")),
                new MessageBoxExButton("Cancel", Localization.GetString("buttonCancel"))
            };
            Progress.Hide(false);
            string dialogRes = MessageBoxExWPF.Show(FramingLocalizationUtils.GetString("globalMessageAssemblyNameAlreadyExists", ""), ConfigAppDomain.GetComponentDisplayName(), buttons,MessageBoxExIcons.Question);
            // A closed dialog returns an empty answer. It is mapped to "Skip", which falls into
            // the default case, so closing the dialog counts as skip and continue.
            if (string.IsNullOrWhiteSpace(dialogRes))
            {
                dialogRes = "Skip";
            }
            Progress.Show(false,false);
            switch (dialogRes)
            {
                case "SkipAndContinue":
                    {
                        return true;
                    }
                case "Cancel":
                    {
                        return false;
                    }
                default:
                    return true;
            }
        }

        /// <summary>
        /// Commits the shared transaction left open by an earlier run and restores its failure
        /// options. Exceptions are ignored, including when the transaction was never set or is not
        /// open. It then runs the list overload on a fresh creator that has no tagging manager.
        /// </summary>
        public Result CreateAssemblyMock(List<WallAndFrames> frameHosts)
        {
            try
            {
                GlobalTransaction.Transaction.Commit();
                GlobalTransaction.Transaction.SetFailureHandlingOptions(GlobalTransaction.FailOpt);
            }
            catch { }
            return new FrameAssemblyCreator(_uiApp,_documentParameterProvider).CreateAssembly(frameHosts);
        }


    }
}
