/*
 * Brings an existing Revit frame assembly back in line with the framing of its hosts. It updates
 * members, parts, volume, orientation, mass and gravity point, views, dimensions and tags,
 * templates, type name and stored configuration data. The static UpdateFrameAssembly builds the
 * configuration and parameter provider from the assembly's own document and then calls Update,
 * which runs every step in a fixed order against the shared AssemblyInstance field. Most steps
 * catch and drop their own exceptions. Update reports Failed only for exceptions that escape, and
 * Cancelled when the configuration has the wrong type or the user stops the progress bar.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.CollectionExtensions;
using LanmeNo.CompoundStructureExtensions.Classes;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.ProgressBar;
using LanmeNo.Revit.Extentions.GravityPoint;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.FramingDimensioning.DataAccess.Repositories;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.Members;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.MultiHostAssembly.Persistance;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.Parts;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Manager;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Persistance;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Services;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Utils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Views.Annotations;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Views.Dimensions;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.StartUp;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.AssemblyPartialUpdate;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.CustomViews;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.ExtendedData;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.Managers;
using Tallenex.Revit.Extensions.Forms.GravityPointErrorReport;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI;
using Ac.Mui;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update
{
    
/// <summary>
/// Holds one assembly and its frame hosts for a single update pass; the protected virtual steps let
/// derived classes change how members, parts, names, gravity point marks and stored data are
/// handled.
/// </summary>
public class FrameAssemblyUpdater
{
        
/// <summary>
/// Not readonly because UpdateMembers passes it by ref to AssemblyUtils.AddMembers and
/// RemoveMembers, and every later step reads whatever instance the field holds after that call.
/// </summary>
protected AssemblyInstance AssemblyInstance;
        
protected MultiHostAssemblyInstanceInfo AssemblyWithFrames;
        
private readonly UIApplication _uiApp;
        
/// <summary>
/// Snapshot of the frame beams, read once in the constructor; UpdateMembers builds its beam list
/// from this snapshot rather than querying again.
/// </summary>
protected readonly List<FamilyInstance> AllFrameBeams;
        
private readonly IWorkShopmanager _assemblyConfiguration;
        
/// <summary>
/// Null when the four-argument constructor is used, and passed on as null to the view and dimension
/// managers.
/// </summary>
protected ISmartTags _taggingManager;
        
protected readonly ISmartDimensionsAvailableParameterFilters _documentParameterProvider;
        
/// <summary>
/// Also null with the four-argument constructor; it is forwarded unchanged to the free-view
/// manager, the dimensioning updater and the sheet template step.
/// </summary>
private readonly AssemblyPartialUpdateSettings _frameAssemblyUpdateSettings;

        /// <summary>
        /// Constructor used by UpdateFrameAssembly; it sets no tagging manager and no
        /// partial-update settings.
        /// </summary>
        public FrameAssemblyUpdater(
            MultiHostAssemblyInstanceInfo assemblyWithFrames,
            UIApplication uiApp,
            IWorkShopmanager assemblyConfiguration,
            ISmartDimensionsAvailableParameterFilters documentParameterProvider)
        {
            AssemblyWithFrames = assemblyWithFrames;
            AssemblyInstance = assemblyWithFrames.Assembly;
            _uiApp = uiApp;
            // The beams are read from the application's active UI document, not from the
            // assembly's own Document, so a UI document must be active when this constructor runs.
            AllFrameBeams = assemblyWithFrames.GetAllFrameBeams(uiApp.ActiveUIDocument.Document);
            _assemblyConfiguration = assemblyConfiguration;
            _documentParameterProvider = documentParameterProvider;
        }
        
/// <summary>
/// Full constructor for callers that supply their own tagging manager and partial-update settings;
/// the state it sets otherwise matches the shorter constructor.
/// </summary>
public FrameAssemblyUpdater(
            MultiHostAssemblyInstanceInfo assemblyWithFrames,
            UIApplication uiApp,
            IWorkShopmanager assemblyConfiguration,
            ISmartDimensionsAvailableParameterFilters documentParameterProvider,
            ISmartTags taggingManager,
            AssemblyPartialUpdateSettings frameAssemblyUpdateSettings)
        {
            _taggingManager = taggingManager;
            AssemblyWithFrames = assemblyWithFrames;
            AssemblyInstance = assemblyWithFrames.Assembly;
            _uiApp = uiApp;
            AllFrameBeams = assemblyWithFrames.GetAllFrameBeams(uiApp.ActiveUIDocument.Document);
            _assemblyConfiguration = assemblyConfiguration;
            _documentParameterProvider = documentParameterProvider;
            _frameAssemblyUpdateSettings = frameAssemblyUpdateSettings;
        }

        /// <summary>
        /// Returns Succeeded without changing anything when the assembly is null or is not
        /// recognised as a Frame assembly. Returns Failed if building the provider or configuration
        /// throws. Otherwise it returns whatever Update reports.
        /// </summary>
        public static Result UpdateFrameAssembly(AssemblyInstance assemblyInstance)
        {
            try
            {
                if (assemblyInstance != null)
                {
                    var assemblyWithFrames = MultiHostAssemblyInstanceInfo.GetFromAssembly(assemblyInstance,FrameAssemblyType.Frame);
                    if (assemblyWithFrames != null)
                    {
                        var parametersProvider = SmartDimensionsAvailableParametersProvider.Create(assemblyInstance.Document);
                        var frameAssemblyConfigurationSystem = new FrameAssemblyConfigurationSystem(assemblyInstance.Document);
                        // The configuration comes from the assembly itself; Update later accepts
                        // it only if it is a DefaultWorkShopmanager.
                        var conf = frameAssemblyConfigurationSystem.GetAssemblyConfigFramingTools(assemblyInstance);
                        return new FrameAssemblyUpdater(assemblyWithFrames, new UIApplication(assemblyInstance.Document.Application), conf,parametersProvider).Update();
                    }
                }
            }
            catch
            {
                return Result.Failed;
            }
            return Result.Succeeded;
        }

        /// <summary>
        /// Step order matters. Members are updated first because parts, volume and mass all work
        /// from the new membership. The transform is set before any view work because a changed
        /// transform deletes every assembly view, and the two view steps after it then rebuild
        /// them. The user can only cancel at the two progress checks.
        /// </summary>
        public Result Update()
        {
            try
            {
                if (AllFrameBeams != null && AssemblyInstance != null)
                {
                    var conf = _assemblyConfiguration as DefaultWorkShopmanager;
                    // Any other IWorkShopmanager implementation ends the update here, before
                    // anything in the model is changed.
                    if (conf == null) return Result.Cancelled;
                    AssemblyInstance.SetParameterValue(GLOBAL_SETTINGS.SDC, conf.ConfigurationName);
                    var views = conf.AssemblyViewsConfig;
                    List<Element> assemblyMembers;
                    // beams is the distinct set of frame beams plus their subcomponents;
                    // assemblyMembers is the member list read before members were added or
                    // removed.
                    var beams = UpdateMembers(out assemblyMembers);
                    UpdateParts();
                    // Volume is taken from the beam list only, so hosted extras that UpdateMembers
                    // adds are not part of this sum.
                    SetVolume(beams);
                    UpdateAssemblyTransform(views);
                    // The mass calculation can replace the member list through its ref argument,
                    // and the replaced list is what the view steps below receive.
                    assemblyMembers = UpdateMassAndGravityPoint(assemblyMembers, conf);
                    if (Progress.IsShown && Progress.WasTerminatedByUser) return Result.Cancelled;
                    UpdateFreeViews(conf);
                    if (Progress.IsShown && Progress.WasTerminatedByUser) return Result.Cancelled;
                    UpdateAssemblie(beams, assemblyMembers, conf);
                    UpdateAssemblyName();
                    // Runs after the views have been recreated, so the gravity point visibility
                    // reaches the final set of assembly views.
                    FramingAssemblyUtils.SetGravityPointVisibility(AssemblyInstance, conf.AssemblyViewsConfig, AssemblyInstance.GetAllAssemblyViews());

                    // Last step, so the stored configuration data and its timestamp are written
                    // only when everything before it ran without an exception escaping.
                    SetAssemblyExtendedData(conf);
                }
            }
            catch
            {
                return Result.Failed;
            }
            return Result.Succeeded;
        }

        private void UpdateFreeViews(DefaultWorkShopmanager conf)
        {
            // Free detail views are rebuilt from all frame hosts with the same configuration,
            // parameter provider, tagging manager and settings as the assembly views, and any of
            // these may be null.
            var editor = new MultiAssemblyPlusFreeDetailViewsManager(_uiApp, AssemblyInstance, conf, _documentParameterProvider,_taggingManager,null,_frameAssemblyUpdateSettings);
            editor.Update(AssemblyWithFrames.FrameHostAndFrames,true);
        }

        /// <summary>
        /// Returns the member list as modified by the mass calculation. If anything throws, the
        /// exception is dropped and the list is returned as it stood at that moment, so the caller
        /// always gets a list back.
        /// </summary>
        private List<Element> UpdateMassAndGravityPoint(List<Element> assemblyMembers, DefaultWorkShopmanager conf)
        {
            try
            {
                if (Progress.IsShown)
                {
                    Progress.SetComment(Localization.GetString("messageCalculatingMass"));
                }
                // This local uiApp is a null Element passed as the second argument; the _uiApp
                // field is passed separately as the fourth argument.
                Element uiApp = null;
                Tuple<AssemblyInstance, List<Tuple<ElementId, Element, GravityPointManager.GravityPointMissinCommponent, GravityPointManager.GravityPointErroLogItemTextData>>> valid = null;
                var ignoreViews = new List<View>();
                // Whether a gravity point is inserted is decided by a virtual hook, so derived
                // classes can override the configuration flag.
                var isInsertGravityPointRequired = IsInsertGravityPointRequired(conf);
                GravityPointManager.CalculateAssemblyMass(AssemblyInstance, uiApp, ref assemblyMembers, _uiApp, ref valid, ignoreViews, isInsertGravityPointRequired, FramingStartupUtils.GetWorkshopGridAndGravityPointMainLibraryFilesLocation(), "Framing Member Mass", "Framing Member Mass", true, true, false,  null, FrameAssemblyUtilities.IsElementMassCalculationAllowed, null);
                // Errors are logged only when the calculation filled the result tuple with at
                // least one per-element error item.
                if (valid != null && valid.Item2.Count > 0)
                {
                    AssemblyErrorLoger.Log(ReportItemType.CalculateAssemblyWeightFailed, valid);
                }
                // The mark hook runs only when the mass calculation did not throw.
                SetMarkParametersForGravityPoint(AssemblyInstance);
            }
            catch
            {
                //ignore
            }

            return assemblyMembers;
        }

        /// <summary>
        /// By default this just follows the InsertGravityPoint flag from the assembly views
        /// configuration.
        /// </summary>
        protected virtual bool IsInsertGravityPointRequired(DefaultWorkShopmanager conf)
        {
            return conf.AssemblyViewsConfig.InsertGravityPoint;
        }

        /// <summary>
        /// Empty here; derived classes can use it to set mark parameters on the gravity point after
        /// the mass is calculated.
        /// </summary>
        protected virtual void SetMarkParametersForGravityPoint(AssemblyInstance assembly)
        {

        }

        /// <summary>
        /// The summed volume is written to the "Framing Member Volume" parameter of the assembly
        /// instance.
        /// </summary>
        private void SetVolume(List<Element> allElementsInAssembly)
        {
            var volume = VolumeUtils.CalculateElementsVolume(allElementsInAssembly);
            FramingParameterUtils.SetParameterValue(AssemblyInstance, "Framing Member Volume", volume);
        }

        /// <summary>
        /// Only assemblies with a single frame host are reoriented; with no host found, nothing
        /// happens. When UpdateTransform reports a change, every existing assembly view is deleted,
        /// and the later view steps create them again in the new orientation.
        /// </summary>
        private void UpdateAssemblyTransform(AssemblyViewConfig assemblyViewConfig)
        {
            var mainHost = AssemblyWithFrames.GetSingleFrameHost();
            if (mainHost != null)
            {
                var frameNormal = mainHost.Fv.Normal;
                var frameBottomToTop = mainHost.Fv.BottomToTop;
                if (UpdateTransform(AssemblyInstance, mainHost, frameNormal, frameBottomToTop,
                    assemblyViewConfig.GetReverseFrontBackViews(mainHost)))
                {
                    try
                    {
                        // A failure while deleting views stops the remaining deletions and is
                        // ignored, so some old views may survive into the later steps.
                        AssemblyInstance.GetAllAssemblyViews().ForEach(x => x.DeleteElement());
                    }
                    catch
                    {
                        // ignored
                    }
                }
            }
        }

        /// <summary>
        /// Runs the assembly view pipeline in order: clear annotations, prune views, create missing
        /// views, set visibility, then dimensions and tags, grid annotations, alignment, hiding,
        /// and sheet, schedule and take-off templates. Finally it sets marks. An exception at any
        /// step silently skips all steps after it.
        /// </summary>
        public void UpdateAssemblie(List<Element> allBeams, List<Element> assemblyMembers, DefaultWorkShopmanager conf)
        {
            try
            {
                if (AssemblyInstance != null)
                {
                    var viewsConfig = conf.AssemblyViewsConfig;
                    // Maps layer types to the frames that exist for them; the view deletion and
                    // creation calls below decide from this map which views are needed.
                    var layerTypeToFrames = UpdateAssembly.GetLayerTypeToFramesBinding(AssemblyWithFrames.FrameHostAndFrames,
                                                                                            true);
                    var allViews = AssemblyInstance.GetAllAssemblyViews();
                    var document = AssemblyInstance.Document;

                    // Existing dimensions and tags in the assembly views are cleared here, so the
                    // dimensioning step further down regenerates them rather than adding to them.
                    UpdateAssembly.DeleteDimensionsAndTags(allViews, document, null, null);
                    // allViews is passed by ref, so afterwards it no longer holds the views this
                    // call deleted.
                    UpdateAssembly.DeleteNotNeededViewsUpdateExistingByConfig(ref allViews, viewsConfig, layerTypeToFrames, document,
                                                                              WorkshopViewType.AssemblyView,
                                                                              AssemblyInstance, "", null);
                    // When no frame host has any frames, the last argument is false.
                    UpdateAssembly.CreateMissingViews(AssemblyInstance, assemblyMembers, viewsConfig, layerTypeToFrames, allViews, document, CreateViewsOnlyIfLayerFramesExists());

                    // Read again so that views created in the previous call also get visibility,
                    // annotations and templates.
                    allViews = AssemblyInstance.GetAllAssemblyViews();
                    UpdateAssembly.ApplyVisibilityForViews(AssemblyWithFrames, viewsConfig, document, allViews);
                    // DIMENSIONING + TAGGING
                    ViewDimensionsUpdater.CreateViewDimensionsAndTagging(allBeams, assemblyMembers, AssemblyInstance,
                                                                            conf, _documentParameterProvider, allViews,
                                                                            AssemblyInstance.Document, AssemblyWithFrames.FrameHostAndFrames, _uiApp, _taggingManager,
                                                                            null, true, _frameAssemblyUpdateSettings);
                    // Grid annotations are placed on every frame host, not only the main one.
                    new GridAnnotationPlacer().PlaceGridAnnotations(AssemblyWithFrames.GetFrameHosts(), allViews, viewsConfig);
                    new AlignViewsByTemplateAssembly().Align(allViews, conf, AssemblyInstance);
                    ViewSectionHidingUtils.HideViewsInViews(allViews, viewsConfig, null);
                    UpdateAssembly.ApplySheetTemplate(AssemblyInstance, allViews, conf, true, false, _frameAssemblyUpdateSettings);
                    UpdateAssembly.ApplyScheduleTemplate(AssemblyInstance, allViews, viewsConfig);
                    UpdateAssembly.ApplyTakeOffTemplate(AssemblyInstance, allViews, viewsConfig);
                    // Marks come from the main framing host, so in a multi-host assembly they
                    // follow that host alone.
                    UpdateAssembly.SetAssemblyMarkParameters(AssemblyInstance, AssemblyWithFrames.GetMainFramingHost());
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// True when at least one frame host has at least one frame; false when there are no hosts
        /// or all hosts are empty.
        /// </summary>
        protected bool CreateViewsOnlyIfLayerFramesExists()
        {
            return AssemblyWithFrames.FrameHostAndFrames.Any(frameHost => frameHost.Frames.Count > 0);
        }

        /// <summary>
        /// Each host is handled in turn, and the member list is read fresh for every host, so parts
        /// added for one host are already members when the next host is processed.
        /// </summary>
        protected virtual void UpdateParts()
        {
            foreach (var mainH in AssemblyWithFrames.FrameHostAndFrames)
            {
                var layersToAddToAssembly = FrameAssemblyUtilities.GetLayersToAddToAssembly(mainH.FrameHost);
                // Which layers become parts is decided per host, and the host's bottom-to-top
                // vector is passed along for orientation.
                AssemblyPartsByConfigUtilities.UpdateParts(mainH.FrameHost, AssemblyInstance, AssemblyInstance.GetMembers(), layersToAddToAssembly, mainH.FrameHost.Fv.BottomToTop);
            }
        }

        protected virtual void SetAssemblyExtendedData(DefaultWorkShopmanager conf)
        {
            // Persists the configuration data on the assembly and tags it as a Frame assembly.
            new FrameAssemblyInfo(conf.GetConfigurationData()){FrameAssemblyType  = FrameAssemblyType.Frame}.Perist(AssemblyInstance);
            // The timestamp is the local time when this runs.
            AssemblyInfo.SetSharedParameterValues(new List<Element> { AssemblyInstance },conf, System.DateTime.Now);

        }

        protected virtual void UpdateAssemblyName()
        {
            // Always takes the non-main branch, so the name comes from the main assembly of the
            // same type when one can be found.
            UpdateAssemblyNameFramingTools(AssemblyWithFrames, AssemblyWithFrames.GetMainFramingHost().DirectFrameHost, false,FrameAssemblyType.Frame);
        }

        
/// <summary>
/// Works out the membership. Example: beams {A, B} and members {B, C, W}, where C carries stud info
/// and W does not. A is added and C removed, while W stays unless its exclusion parameter is true.
/// Hosted extras that are not yet members are added as well. Additions run before removals, and the
/// document is regenerated at the end.
/// </summary>
protected virtual List<Element> UpdateMembers(out List<Element> assemblyMembers)
        {
            var frameHosts = AssemblyWithFrames.GetFrameHosts();
            var allBeamsSuperComponents = AllFrameBeams.GetSuperComponents();
            var beams = AssemblyMembersManager.GetSubComponents(AllFrameBeams,frameHosts,allBeamsSuperComponents);
            beams.AddRange(AllFrameBeams);
            // Subcomponents and beams may overlap; duplicates are collapsed by element id.
            beams = beams.DistinctByExt(x => x.Id).ToList();

            assemblyMembers = AssemblyInstance.GetMembers();
            List<Element> membersToDelete, membersToAdd;
            GetChanges(beams, assemblyMembers, out membersToDelete, out membersToAdd);

            membersToAdd = membersToAdd.FilterOutElementsFromAssembly(false);


            
// Members whose exclusion parameter is true on the instance or its type are removed even when they
// are still frame beams.
membersToDelete.AddRange(assemblyMembers.FindAll(element => element.GetParameterValueAsBooleanNotNullableInstanceOrType(GLOBAL_PARAMETERS.EXCLUDE_FROM_ASSEMBLY_IF_PARAMETER_TRUE)));

            var hostedByFramingElements = new List<Element>();
             // The list passed in is empty, so the result consists only of what the manager
             // collects for the hosts and beams.
             hostedByFramingElements = AssemblyMembersManager.GetAdditonalElementsForFrameAssembly(frameHosts, hostedByFramingElements, beams,false);

            // C# does not allow an out parameter to be captured in a lambda, so the list is copied
            // to a local first.
            var assemblyMembersOutParameterInLambdaHack = assemblyMembers;
            // Only hosted elements whose id is not already in the member list read before the
            // changes are added.
            membersToAdd.AddRange(hostedByFramingElements.FindAll(hostedByFrameH => assemblyMembersOutParameterInLambdaHack.All(assMember => assMember.Id != hostedByFrameH.Id)));

            AssemblyUtils.AddMembers(ref AssemblyInstance, membersToAdd);
            AssemblyUtils.RemoveMembers(ref AssemblyInstance, membersToDelete);

            // Regenerating makes the new membership visible to the geometry, parts and mass steps
            // that follow.
            AssemblyInstance.Document.RegenerateDocument();
            return beams;
        }

        

        /// <summary>
        /// Renames to the host's Mark only when the Mark is not blank and differs from the current
        /// name. A non-main assembly is renamed only when its type does not have more than one
        /// instance. Any exception is ignored.
        /// </summary>
        public static void UpdateAssemblyName(AssemblyInstance assemblyInstance,Element frameHost, bool isMainAssembly)
        {
            try
            {
                var name = frameHost.GetParameterValueString(BuiltInParameter.ALL_MODEL_MARK);
                if (!string.IsNullOrWhiteSpace(name) && assemblyInstance.AssemblyTypeName != name)
                {
                    if (isMainAssembly)
                        assemblyInstance.AssemblyTypeName = name;
                    else if (assemblyInstance.HasMoreThanOneAssemblyInstance() == false)
                        assemblyInstance.AssemblyTypeName = name;

                }
            }
            catch 
            {
                //ignore
            }
        }

        /// <summary>
        /// A main assembly takes its own host's Mark. Any other assembly looks up the instances of
        /// its type, picks the main one by owning views and takes the Mark of that instance's main
        /// frame host. If another assembly type already uses that name, a warning is shown and the
        /// name stays as it is.
        /// </summary>
        public static void UpdateAssemblyNameFramingTools(MultiHostAssemblyInstanceInfo assemblyWithFrame, Element frameHost, bool isMainAssembly, FrameAssemblyType frameAssemblyType)
        {
            try
            {
                var assemblyInstance = assemblyWithFrame.Assembly;
                var name = frameHost.GetMark();
                if (isMainAssembly)
                {

                    if (!string.IsNullOrWhiteSpace(name) && assemblyInstance.AssemblyTypeName != name)
                    {
                        assemblyInstance.AssemblyTypeName = name;
                    }

                }
                else
                {
                    var allFrameAssembliesOfSameType = FramingAssemblyManagerUtils.GetAllAssemblyInstancesOfSameType(assemblyInstance);
                    if (allFrameAssembliesOfSameType.Any())
                    {
                        var possibleMainAssemblyInstance = FramingAssemblyManagerUtils.GetMainAssemblieByOwningViews(allFrameAssembliesOfSameType);
                        if (possibleMainAssemblyInstance != null)
                        {
                            var theMainFrame = MultiHostAssemblyInstanceInfo.GetFromAssembly(possibleMainAssemblyInstance, frameAssemblyType)?.GetMainFramingHost();
                            if (theMainFrame != null)
                            {
                                var mainFrameAssemblyName = theMainFrame.DirectFrameHost.GetMark();
                                if (!string.IsNullOrWhiteSpace(mainFrameAssemblyName) && assemblyInstance.AssemblyTypeName != mainFrameAssemblyName)
                                {
                                    // Renaming to a name that is already taken is avoided by this
                                    // check, which falls through to the warning.
                                    if (assemblyInstance.Document.IsAssemblyTypeNameUnocuppied(mainFrameAssemblyName))
                                    {
                                        name = mainFrameAssemblyName;
                                        if (!string.IsNullOrWhiteSpace(name) && assemblyInstance.AssemblyTypeName != name)
                                        {
                                            assemblyInstance.AssemblyTypeName = name;
                                        }
                                    }
                                    else
                                        MessageBoxUtilities.ShowMessage1(string.Format(Localization.GetString("globalMessageFramingAssemblyNameIsOccupied"), mainFrameAssemblyName), System.Windows.Forms.MessageBoxIcon.Warning, true, false);
                                }
                            }
                        }

                    }
                }
            }
            catch 
            {
                //ignore
            }
            ;
        }


        /// <summary>
        /// membersToAdd gets the beams that are not members yet. membersToDelete gets the members
        /// that are not beams, but only those carrying stud info, so other members are never
        /// removed here. Both lookups compare element ids with linear scans. If an exception
        /// occurs, the lists hold whatever was collected up to that point.
        /// </summary>
        protected static void GetChanges<T>(List<T> allFrameBeams, List<Element> assemblyMembers,
                                            out List<Element> membersToDelete, out List<Element> membersToAdd)
            where T : Element
        {
            membersToDelete = new List<Element>();
            membersToAdd = new List<Element>();
            try
            {
                membersToAdd.AddRange(allFrameBeams.FindAll(x => assemblyMembers.Any(y => y.Id == x.Id) == false).ToList());

                membersToDelete.AddRange(assemblyMembers.FindAll(x => allFrameBeams.Any(y => y.Id == x.Id) == false)
                                             .ToList());

                // The loop runs backwards so RemoveAt does not shift the entries that have not
                // been checked yet.
                for (var i = membersToDelete.Count - 1;
                     i >= 0;
                     i--)
                {
                    if (!StudInfo.HasStudInfo(membersToDelete[i])) membersToDelete.RemoveAt(i);
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Returns true only when the assembly transform was actually changed; on an exception it
        /// returns false. The target normal is -Y, or +Y when front and back are flipped. For a
        /// wall, the rotation is about Z. Example: with target -Y and frame normal +X,
        /// AngleOnPlaneTo gives 90°, and rotating -Y by 90° about Z yields +X.
        /// </summary>
        public static bool UpdateTransform(AssemblyInstance instance, FramingHost frameHost, XYZ frameNormal,
                                           XYZ frameBottomToTop, bool flipFrontBack)
        {
            try
            {
                var targetNormal = XYZ.BasisY.Negate();
                if (flipFrontBack) targetNormal = targetNormal.Negate();

                double angle;
                var existingTransform = Transform.Identity;
                Transform t;

                if (frameHost.ParentHost is Wall)
                {
                    // Walls are only rotated in plan; the bottom-to-top vector is not used in this
                    // branch.
                    angle = targetNormal.AngleOnPlaneTo(frameNormal, XYZ.BasisZ);
                    t = Transform.CreateRotationAtPoint(XYZ.BasisZ, angle, instance.GetLocationPointPoint());
                }
                else
                {
                    angle = targetNormal.Negate().AngleOnPlaneTo(frameBottomToTop, XYZ.BasisZ);
                    existingTransform = Transform.CreateRotationAtPoint(frameNormal, angle, instance.GetLocationPointPoint());

                    t = Transform.CreateRotationAtPoint(XYZ.BasisZ, angle, instance.GetLocationPointPoint());
                    t.Origin = instance.GetLocationPointPoint();
                    t.OfVector(frameNormal);

                    // Angle from Z to the frame normal, measured about the bottom-to-top axis.
                    // When it is zero, the rotation is taken about the left-to-right axis instead.
                    double angle2 = XYZ.BasisZ.AngleOnPlaneTo(frameNormal, frameBottomToTop);
                    Transform transformFromBottomToTop;
                    if (DoubleUtilities.IsDoublesEqual(angle2, 0))
                    {
                        angle2 = XYZ.BasisZ.AngleOnPlaneTo(frameNormal, frameHost.Fv.LeftToRight);
                        transformFromBottomToTop = Transform.CreateRotationAtPoint(frameHost.Fv.LeftToRight, angle2, instance.GetLocationPointPoint());
                    }
                    else
                    {
                         transformFromBottomToTop = Transform.CreateRotationAtPoint(frameBottomToTop, angle2, instance.GetLocationPointPoint());
                    }
                    // Multiply applies the right operand first, so the Z rotation is applied
                    // before the bottom-to-top rotation.
                    t = transformFromBottomToTop.Multiply(t);
                    if (GLOBAL_STATE.IsFloorRoof() || frameHost?.IsFloorRoof() == true)
                    {
                        if (!DoubleUtilities.IsDoublesEqual(frameHost.Fv.BottomToTop.GetXYZWithZ(0).GetRealAngle(frameHost.Fv.BottomToTop), 0))
                        {
                            t = TransformUtils.GetTransformToXYZPlane(XYZ.BasisX, targetNormal, XYZ.BasisZ, frameHost.Fv.LeftToRight.Negate(), frameHost.Fv.BottomToTop.Negate(), frameHost.Fv.Normal, instance.GetLocationPointPoint());
                            t = TransformUtils.GetTransformToXYZPlane(XYZ.BasisX, targetNormal, XYZ.BasisZ, frameHost.Fv.BottomToTop.Negate(), frameHost.Fv.LeftToRight, frameHost.Fv.Normal, instance.GetLocationPointPoint());
                            // For a floor or roof whose bottom-to-top vector is not horizontal,
                            // the composed rotation is replaced by a transform built directly from
                            // the frame vectors.
                            t = GetFloorRoofTransform(frameHost.Fv, instance);

                        }
                    }
                }
                // The origin is always reset to the assembly's location point, so the comparison
                // below only sees differences in orientation.
                t.Origin = instance.GetLocationPointPoint();

                // SetTransform is called only when the transforms differ, and the returned flag
                // tells the caller whether the views must be deleted.
                var needToUpdateTransform = !TransformUtils.IsTwoTransformsEqual(instance.GetTransform(), t, false);
                if (needToUpdateTransform)
                    instance.SetTransform(t);
                return needToUpdateTransform;
            }
            catch
            {
            }

            return false;
        }


        

        /// <summary>
        /// Starts from an identity transform (rotation by zero) and overwrites its basis. X is the
        /// reversed bottom-to-top vector, Y is left-to-right, Z is the normal, and the origin is
        /// the assembly's location point. The vectors are used as given, without normalising.
        /// </summary>
        public static Transform GetFloorRoofTransform(FrameVectorBase fv, AssemblyInstance instance)
        {
            var t = Transform.CreateRotationAtPoint(XYZ.BasisZ, 0, XYZ.Zero);
            t.Origin = instance.GetLocationPointPoint();
            t.BasisX = fv.BottomToTop.Negate();
            t.BasisY = fv.LeftToRight;
            t.BasisZ = fv.Normal;
            return t;
        }
    }
}
