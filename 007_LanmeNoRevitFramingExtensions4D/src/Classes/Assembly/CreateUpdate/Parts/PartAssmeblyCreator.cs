/*
 * Creates new assemblies for framed parts and decides which parts from other layers join each one.
 * CreatePartAssembly takes the selected framed parts or prompts for them, sorts them by level and
 * id, clears the selection, and runs the base CreateAssembly on a fresh instance. The overrides
 * shape that base flow by adding the part itself as a member, skipping part creation and tagging
 * the stored info as FramedPart. The static GetPartAssemblyPartsFromPartHost builds an inflated
 * solid around the host part's profile and keeps parts from splittable layers that overlap it by
 * at least the global percentage; PartAssemblyUpdater uses it as well when it resyncs members.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using LanmeNo.Revit.FramingDimensioning.DataAccess.Repositories;
using LanmeNo.ProgressBar;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Persistance;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.ExtendedData;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.Managers;
using Tallenex.Revit.Extensions.Forms.GravityPointErrorReport;
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.Analyzers;
using LanmeNo.Revit.Extentions;
using LanmeNo.Revit.Extentions.GravityPoint;
using LanmeNo.Revit.MenuBuilder;
using LanmeNo.Utilities;
using LanmeNo.ElementUtils;
using Ac.Mui;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.Parts
{
    public class PartAssmeblyCreator : FrameAssemblyCreator
    {
        #region Fields

        private readonly UIApplication _uiApp;
        private FrameAssemblyConfigurationSystem _assemblyConfigurationSystem;

        private ISmartTags _taggingManager;
        #endregion

        /// <summary>
        /// Null-conditionals let a missing application or active document reach the provider
        /// factory as a null document instead of throwing here.
        /// </summary>
        public PartAssmeblyCreator(UIApplication uiApp, ISmartTags taggingManager = null) : this(uiApp, SmartDimensionsAvailableParametersProvider.Create(uiApp?.ActiveUIDocument?.Document), taggingManager)
        {
            messageWallMark = Localization.GetString("globalMessagePartMark");
        }

        private readonly ISmartDimensionsAvailableParameterFilters _documentParametersProvider;
        private PartAssmeblyCreator(UIApplication uiApp, ISmartDimensionsAvailableParameterFilters documentParametersProvider, ISmartTags staggingManager = null) : base(uiApp, documentParametersProvider, staggingManager)
        {
            _documentParametersProvider = documentParametersProvider;
            _taggingManager = staggingManager;
            _uiApp = uiApp;
            messageWallMark = Localization.GetString("globalMessagePartMark");
        }

        /// <summary>
        /// Returns Cancelled when Revit's OperationCanceledException escapes and Failed for any
        /// other exception. The finally block hides the progress bar, shows the error report and
        /// then re-initialises the logger for the next run.
        /// </summary>
        public Result CreatePartAssembly()
        {
            var status = Result.Succeeded;
            try
            {
                var frameHosts = FramedHostObjectSelectionManager.GetSelectedOrPromptForFamedParts(_uiApp.ActiveUIDocument, FramingLocalizationUtils.GetString("messageSelectPartFrameForAssembly"));
                frameHosts = SortUtilities.SortByLevelAndId(frameHosts);
                SelectionUtils.ClearSelection(_uiApp.ActiveUIDocument);

                // The new instance reuses this one's parameter provider and tagging manager.
                status = new PartAssmeblyCreator(_uiApp, _documentParametersProvider, _taggingManager)
                   .CreateAssembly(frameHosts);
            }
            catch (Exception e)
            {
                status = e is Autodesk.Revit.Exceptions.OperationCanceledException ? Result.Cancelled : Result.Failed;
            }
            finally
            {
                if (Progress.IsShown)
                {
                    Progress.Hide(true);
                }

                AssemblyErrorLoger.ShowReportIfHasAnyItems();
                AssemblyErrorLoger.Init();
            }

            return status;

        }

        /// <summary>
        /// Views are created only when the host has at least one frame.
        /// </summary>
        protected override bool CreateViewsOnlyIfLayerFramesExists(WallAndFrames frameHost)
        {
            return frameHost.Frames.Count > 0;
        }

        /// <summary>
        /// The part host itself joins the members returned by the base class.
        /// </summary>
        protected override List<Element> GetMembersForCreateAssembly(WallAndFrames frameHost)
        {
            var members = base.GetMembersForCreateAssembly(frameHost);
            members.Add(frameHost.FrameHost.DirectFrameHost);
            return members;
        }

        #region DoJob override
        /// <summary>
        /// Any non-null host qualifies for creation.
        /// </summary>
        protected override bool IsValidForAssemblyCreation(WallAndFrames frameHost)
        {
            return frameHost != null;
        }

        /// <summary>
        /// Left empty so no parts are added after the assembly is created.
        /// </summary>
        protected override void PostAssemblyCreationCreateAddParts(WallAndFrames frameHost, AssemblyInstance assembly, AssemblyViewConfig assemblyConfig)
        {
        }

        protected override void CreateAddParts(WallAndFrames layerFrames, List<Element> subComponents)
        {
        }

        /// <summary>
        /// The extra members are the overlapping split parts from other layers.
        /// </summary>
        protected override List<Element> GetAdditionalElementsForAssembly(FramingHost frameHost)
        {
            return GetPartAssemblyPartsFromPartHost(frameHost);
        }

        protected override void SetAssemblyExtendedData(AssemblyInstance instance, DefaultWorkShopmanager conf)
        {
            new FrameAssemblyInfo(conf.GetConfigurationData()) { FrameAssemblyType = FrameAssemblyType.FramedPart }.Perist(instance);
            AssemblyInfo.SetSharedParameterValues(new List<Element>() { instance }, conf, DateTime.Now);
        }

        #endregion

        /// <summary>
        /// Mass and gravity point are always calculated when identical assemblies are disallowed;
        /// otherwise the base rule decides.
        /// </summary>
        protected override bool IsCalculateAssemblyMassAndGravityPointRequired()
        {
            if (IsGravityPointRequiredToSeparateEqualAssemblies())
            {
                return true;
            }

            return base.IsCalculateAssemblyMassAndGravityPointRequired();
        }

        protected override bool IsInsertGravityPointRequired(DefaultWorkShopmanager conf)
        {
            if (IsGravityPointRequiredToSeparateEqualAssemblies())
            {
                return true;
            }

            return base.IsInsertGravityPointRequired(conf);
        }

        protected override void SetMarkParametersForGravityPoint(AssemblyInstance assembly)
        {
            var gravityPoint = GravityPointManager.FindGravityPoints(assembly.GetMembers()).FirstOrDefault();
            if (gravityPoint != null)
            {
                FrameMarker.SetFmHostSortMarkIfCreateSameAssemblies(gravityPoint, Guid.NewGuid().ToString());
            }
        }

        private static bool IsGravityPointRequiredToSeparateEqualAssemblies()
        {
            return !GLOBAL_SETTINGS.CREATE_SAME_ASSEMBLIES;
        }

        /// <summary>
        /// A null list yields an empty result; per-host results are concatenated without removing
        /// duplicates.
        /// </summary>
        public static List<Element> GetPartAssemblyPartsFromPartHost(List<FramingHost> frameHosts)
        {
            var list = new List<Element>();
            if (frameHosts != null)
            {
                foreach (var framingHost in frameHosts)
                {
                    list.AddRange(GetPartAssemblyPartsFromPartHost(framingHost));
                }
            }

            return list;
        }

        public static List<Element> GetPartAssemblyPartsFromPartHost(FramingHost frameHost)
        {
            var list = new List<Element>();
            // Keeps only groups whose layer allows splitting and which do not contain the host
            // part itself, then flattens them into one sequence of parts.
            var parts = AssemblyPartsByConfigUtilities.GetAllPartsWithLinkInfo(frameHost).Where(x => x.LayerWithLinkInfo.LayerWithLinkInfo.AllowToSplitParts.Value && x.Parts.All(part => part.Id != frameHost.DirectFrameHost.Id)).ToList().SelectMany(x => x.Parts);


            if (parts.Any())
            {
                // The host is treated as a Part, and its profile is taken in the plane given by
                // Fv.
                var profile = PartAnalyzer.GetPartProfile(frameHost.DirectFrameHost as Part, frameHost.Fv);

                // Inflates the profile by 10 on both sides along the host's normal to form the
                // search volume.
                var currentPartSolid = profile.GetInflatedSolidBothSidesOfExtrusionDir(frameHost.Fv.Normal, 10d);
                try
                {
                    // For a sloped, non-vertical host, the vertically inflated solid is unioned in
                    // so the search also reaches straight up and down; if the union fails, the
                    // original solid stays.
                    if (frameHost.Fv.Normal.IsSlopedButNotVertical())
                    {
                        var verticalInflatedSolid = profile.GetInflatedSolidBothSidesOfExtrusionDir(XYZ.BasisZ, 10d);
                        var intersectionSolid = BooleanOperationsUtils.ExecuteBooleanOperation(currentPartSolid, verticalInflatedSolid, BooleanOperationsType.Union);
                        if (intersectionSolid != null)
                        {
                            currentPartSolid = intersectionSolid;
                        }
                    }
                }
                catch
                {
                    // ignored
                }


                foreach (var part in parts)
                {
                    // Only each part's first solid is tested.
                    var otherPartSolid = part.GetSolids(false).FirstOrDefault();
                    try
                    {
                        var intersectionSolid = BooleanOperationsUtils.ExecuteBooleanOperation(currentPartSolid, otherPartSolid, BooleanOperationsType.Intersect);
                        // A part qualifies when the overlap lies between its volume times the
                        // global percentage and its full volume; with volume 2.0 and a percentage
                        // of 0.5, overlaps from about 1.0 up to 2.0 pass. Build-in-place parts are
                        // left out, and a failed boolean operation skips that part.
                        if (intersectionSolid != null && intersectionSolid.Volume.IsBetween(
                            otherPartSolid.Volume * GLOBAL_SETTINGS.PartAssemblyIncludePartFromOtherLayerIfOverlapByPercentage, otherPartSolid.Volume))
                        {
                            if (!part.IsBuildInPlace())
                            {
                                list.Add(part);
                            }
                        }
                    }
                    catch
                    {

                    }
                }

            }


            return list;
        }
    }
}
