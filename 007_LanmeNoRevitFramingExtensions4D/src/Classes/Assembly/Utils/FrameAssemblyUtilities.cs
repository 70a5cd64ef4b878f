/*
 * Gathers the Revit elements that make up a framing assembly for a framed host, and creates the
 * assembly's views, schedules and sheets from a view configuration. Gathering starts from the
 * beams of every frame and widens them to their lowest sub-components, hosted items and rebar. It
 * then adds layer parts, nearby hosted elements, framing linked at the wall ends, the host itself
 * and inserts, with global settings and exclusion parameters deciding what stays. Layer queries
 * read the host type's layer configuration and map each entry to its layer in the type. Most steps
 * swallow exceptions and return what they had gathered so far.
 */
using Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes;
using LanmeNo.CompoundStructureExtensions.Classes;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.PartUtilities;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.Parts;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Settings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.CustomViews;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.SmartViews;
using LanmeNo.Revit.FramingExtensions4D.Forms;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
using LanmeNo.Revit.FramingExtensions4D.Resources.ML;
using LanmeNo.Revit.SortAndCope.Utilities;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using Tallenex.Revit.Extensions.Forms.GravityPointErrorReport;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Utils
{
    public static class FrameAssemblyUtilities
    {
        /// <summary>
        /// To get all of the frame elements, together with the plates and bracing as in the frame assembly.
        /// </summary>
        /// <param name="frameHost">Frame host.</param>
        /// <param name="removeElementsAlreadyInAssembly">Remove elements already in assembly if set to <c>true</c>.</param>
        public static List<Element> GetAllFrameElementsAsInFramingAssembly(FramingHost frameHost, bool removeElementsAlreadyInAssembly = true, bool filterOutBuildInPlaceAndLinkToConnected = true)
        {
            // Resolves the host into its frames and delegates, so both overloads produce the same
            // element set for the same host.
            WallAndFrames selection = WallAndFrames.Get(frameHost);
            return GetAllFrameElementsAsInFramingAssembly(selection, removeElementsAlreadyInAssembly, filterOutBuildInPlaceAndLinkToConnected);
        }

        public static List<Element> GetAllFrameElementsAsInFramingAssembly(this WallAndFrames hostAndFrames, bool removeElementsAlreadyInAssembly = true, bool filterOutBuildInPlaceAndLinkToConnected = true)
        {
            List<Element> totalframeElements = new List<Element>();
            try
            {
                // A host with no frames returns an empty list. Any exception in the frame part
                // also ends with the list as it was at that moment.
                if (hostAndFrames.Frames.Count > 0)
                {
                    List<FamilyInstance> allFrameBeams = new List<FamilyInstance>();
                    // Beams are collected from every frame, not only the first, before the
                    // assembly is widened, so sub-components of all frames share one pass.
                    hostAndFrames.Frames.ForEach(totalWallFrame =>
                    {
                        allFrameBeams.AddRange(totalWallFrame.GetAllFrameBeams(hostAndFrames.FrameHost.Document, true, false));
                    });
                    // The super components of the beams are the starting point for the
                    // sub-component walk, so nested families are reached from their top-level
                    // parent.
                    List<Element> superComponents = allFrameBeams.Cast<Element>().ToList().GetSuperComponents();
                    totalframeElements = GetSubComponents(allFrameBeams, hostAndFrames.FrameHost, superComponents, removeElementsAlreadyInAssembly, filterOutBuildInPlaceAndLinkToConnected);
                    //Getting the panelling and stuff
                    try
                    {
                        List<CompoundStructureLayerInfo> layersToAddToAssembly = GetLayersToAddToAssembly(hostAndFrames.FrameHost);
                        // The bottom-to-top flag is read from the first frame only; all frames are
                        // assumed to share the common frame info for this direction.
                        List<Element> panelingSheathingAndTheirHostedItems = AssemblyPartsByConfigUtilities.GetCreatePartsAndTheirHostedElementsBelongingToLayers(hostAndFrames.FrameHost, layersToAddToAssembly, hostAndFrames.Frames[0].CommonWallFrameInfo.FrameV.BottomToTop);
                        totalframeElements.AddRange(panelingSheathingAndTheirHostedItems);
                    }
                    catch
                    {
                    }
                    // Distinct removes elements reached both as frame members and as layer-hosted
                    // items.
                    totalframeElements = totalframeElements.Distinct().ToList();
                }
            }
            catch
            {
            }
            return totalframeElements;
        }

        /// <summary>
        /// Gets the layers to add to an assembly by sheathing layer settings.
        /// </summary>
        /// <returns>The layers to add to assembly.</returns>
        /// <param name="frameHost">Frame host.</param>
        public static List<CompoundStructureLayerInfo> GetLayersToAddToAssembly(FramingHost frameHost)
        {
            // Loads the lightweight layer configuration of the host's type and delegates; the
            // sheathing list produced as an out value is not used by this overload.
            HostObjAttributes host = LanmeNo.ElementUtils.HostObjectUtilities.GetHostObjectType(frameHost.ParentHost);
            HostObjectAttrbutesAndLayerInfo config = HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(host);

            List<HostObjectLayerConfigVM> sheetingLayers = new List<HostObjectLayerConfigVM>();

            return GetLayersToAddToAssembly(config, host, out sheetingLayers);
        }

        /// <summary>
        /// Gets the layers to add to an assembly by sheathing layer settings.
        /// </summary>
        /// <returns>The layers to add to assembly.</returns>
        /// <param name="selectedWallConfig">Layer configuration of the host type.</param>
        public static List<CompoundStructureLayerInfo> GetLayersToAddToAssembly(HostObjectAttrbutesAndLayerInfo selectedWallConfig, HostObjAttributes frameHostType, out List<HostObjectLayerConfigVM> sheetingLayers)
        {
            // The two lists are built in the same order (sheathing, then paneling, then custom
            // layers), so index i of the returned list is the type layer of index i in
            // sheetingLayers. If a step throws, both keep only what was added before it.
            List<CompoundStructureLayerInfo> layersToAddToAssembly = new List<CompoundStructureLayerInfo>();
            sheetingLayers = new List<HostObjectLayerConfigVM>();
            try
            {
                sheetingLayers = selectedWallConfig.LayerInfo.FindAll(x => x.FramingLayerType.IsSheathing());
                List<HostObjectLayerConfigVM> paneling = selectedWallConfig.LayerInfo.FindAll(x => x.FramingLayerType.IsPaneling());
                //Layers that are neither sheathing nor paneling but have a sheathing config assigned
                List<HostObjectLayerConfigVM> customLayers = selectedWallConfig.LayerInfo.FindAll(x => x.HasSheathingConfigAssigned() && !x.FramingLayerType.IsSheathing() && !x.FramingLayerType.IsPaneling() && !x.HidePartsOfThisLayer.Value);
                // FindInType maps each configured layer to the matching layer in the given host
                // type.
                sheetingLayers.ForEach(x => { layersToAddToAssembly.Add(x.FindInType(frameHostType)); });
                paneling.ForEach(x => { layersToAddToAssembly.Add(x.FindInType(frameHostType)); });
                customLayers.ForEach(x => { layersToAddToAssembly.Add(x.FindInType(frameHostType)); });
                // After these two calls the out list holds every layer that was added to the
                // assembly, in its config form, and is no longer sheathing-only.
                sheetingLayers.AddRange(paneling);
                sheetingLayers.AddRange(customLayers);
            }
            catch
            {
            }
            return layersToAddToAssembly;
        }
        /// <summary>
        /// Gets the sheating or paneling layers.
        /// </summary>
        /// <returns>The sheating layers.</returns>
        /// <param name="frameHost">Frame host.</param>
        /// <param name="checkIfIsSheathing">Selects the layer types to include; if <c>null</c> only sheathing layers are included.</param>
        public static List<CompoundStructureLayerInfo> GetSheetingLayers(FramingHost frameHost, Predicate<FrameLayerType> checkIfIsSheathing = null)
        {
            List<CompoundStructureLayerInfo> sheetingLayers = new List<CompoundStructureLayerInfo>();
            HostObjAttributes hostObjAttributes = LanmeNo.ElementUtils.HostObjectUtilities.GetHostObjectType(frameHost.ParentHost);
            // Each configured layer chosen by the predicate is turned into the corresponding layer
            // of the host's own type, keeping the configuration order.
            GetSheetingLayersWithLinkInfo(frameHost, checkIfIsSheathing).ForEach(x => { sheetingLayers.Add(x.FindInType(hostObjAttributes)); });
            return sheetingLayers;
        }
        /// <summary>
        /// Gets the sheating or paneling layers as elements with info linking them to element types.
        /// </summary>
        /// <returns>The sheating layers.</returns>
        /// <param name="frameHost">Frame host.</param>
        /// <param name="checkIfIsSheathing">Selects the layer types to include; if <c>null</c> only sheathing layers are included.</param>
        public static List<HostObjectLayerConfigVM> GetSheetingLayersWithLinkInfo(FramingHost frameHost, Predicate<FrameLayerType> checkIfIsSheathing = null)
        {
            List<HostObjectLayerConfigVM> sheetingLayers = new List<HostObjectLayerConfigVM>();
            // With no predicate, only layers whose framing layer type counts as sheathing are
            // returned; pass a different predicate to select paneling or other types.
            if (checkIfIsSheathing == null)
            {
                checkIfIsSheathing = FrameLayerTypeUtils.IsSheathing;
            }
            HostObjAttributes host = ElementUtils.HostObjectUtilities.GetHostObjectType(frameHost.ParentHost);
            HostObjectAttrbutesAndLayerInfo config = HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(host);
            return config.LayerInfo.FindAll(x => checkIfIsSheathing(x.FramingLayerType));
        }
        /// <summary>
        /// Gets the sheating or paneling layers as elements with info linking them to element types.
        /// </summary>
        /// <returns>The sheating layers.</returns>
        /// <param name="frameHost">Frame host.</param>
        /// <param name="checkIfIsSheathing">Selects the layer types to include; layers with a sheathing config assigned are included as well.</param>
        public static List<HostObjectLayerConfigVM> GetSheetingLayersOriginalOrVirtualWithLinkInfo(FramingHost frameHost, Predicate<FrameLayerType> checkIfIsSheathing = null)
        {
            List<HostObjectLayerConfigVM> sheetingLayers = new List<HostObjectLayerConfigVM>();
            if (checkIfIsSheathing == null)
            {
                checkIfIsSheathing = FrameLayerTypeUtils.IsSheathing;
            }
            HostObjAttributes host = ElementUtils.HostObjectUtilities.GetHostObjectType(frameHost.ParentHost);
            HostObjectAttrbutesAndLayerInfo config = HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(host);
            // Equivalent to keeping layers that match the predicate plus any other layer that has
            // a sheathing config assigned, so virtual sheathing layers come along with the real
            // ones.
            return config.LayerInfo.FindAll(x => checkIfIsSheathing(x.FramingLayerType) || (!checkIfIsSheathing(x.FramingLayerType) && x.HasSheathingConfigAssigned()));
        }
        /// <summary>
        /// Gets the sheating or paneling layers as elements with info linking them to element types.
        /// </summary>
        /// <returns>The sheating layers.</returns>
        /// <param name="frameHost">Wall or Frame host.</param>
        /// <param name="checkIfIsSheathing">Selects the layer types to include; if <c>null</c> only sheathing layers are included.</param>
        public static List<LayerAndLayersLinkInfo> GetSheetingLayersTogetherWithLinkInfo(FramingHost frameHost, Predicate<FrameLayerType> checkIfIsSheathing = null, bool takeNonSheathtinglayersIfHasSheathingConfig = false)
        {
            List<LayerAndLayersLinkInfo> sheetingLayers = new List<LayerAndLayersLinkInfo>();
            HostObjAttributes host = LanmeNo.ElementUtils.HostObjectUtilities.GetHostObjectType(frameHost.ParentHost);
            List<HostObjectLayerConfigVM> linkInfoList;
            // The flag picks between the strict predicate filter and the filter that also accepts
            // layers with a sheathing config assigned.
            if (takeNonSheathtinglayersIfHasSheathingConfig == false)
            {
                linkInfoList = GetSheetingLayersWithLinkInfo(frameHost, checkIfIsSheathing);
            }
            else
            {
                linkInfoList = GetSheetingLayersOriginalOrVirtualWithLinkInfo(frameHost, checkIfIsSheathing);
            }
            // Each result pairs the host type's layer with its configuration entry, so callers get
            // both the geometry-side layer and its settings in one object.
            foreach (HostObjectLayerConfigVM linkInfo in linkInfoList)
            {
                CompoundStructureLayerInfo layerInfo = linkInfo.FindInType(host);
                sheetingLayers.Add(new LayerAndLayersLinkInfo(layerInfo, linkInfo));
            }
            return sheetingLayers;
        }
        /// <summary>
        /// Gets all layers as elements with info linking them to element types.
        /// </summary>
        /// <returns>The layers.</returns>
        /// <param name="frameHost">Wall or Frame host.</param>
        public static List<LayerAndLayersLinkInfo> GetAllLayersTogetherWithLinkInfo(FramingHost frameHost)
        {
            List<LayerAndLayersLinkInfo> sheetingLayers = new List<LayerAndLayersLinkInfo>();

            HostObjAttributes host = LanmeNo.ElementUtils.HostObjectUtilities.GetHostObjectType(frameHost.ParentHost);

            HostObjectAttrbutesAndLayerInfo infoFrameHostType = HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(host);

            List<HostObjectLayerConfigVM> linkInfoList = infoFrameHostType.LayerInfo;

            // Unlike the sheathing variants, no filter is applied: every configured layer of the
            // host type is paired with its type layer.
            foreach (HostObjectLayerConfigVM linkInfo in linkInfoList)
            {
                CompoundStructureLayerInfo layerInfo = linkInfo.FindInType(host);
                sheetingLayers.Add(new LayerAndLayersLinkInfo(layerInfo, linkInfo));
            }
            return sheetingLayers;
        }

        public static List<HostObjectLayerConfigVM> GetSheathingLayers(FramingHost frameHost)
        {
            HostObjAttributes host = LanmeNo.ElementUtils.HostObjectUtilities.GetHostObjectType(frameHost.ParentHost);
            HostObjectAttrbutesAndLayerInfo config = HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(host);
            // Same result as GetSheetingLayersWithLinkInfo with no predicate: configuration
            // entries whose layer type is sheathing.
            return config.LayerInfo.FindAll(x => x.FramingLayerType.IsSheathing());
        }

        /// <summary>
        /// To get a list of frame elements added to this frame host.
        /// </summary>
        /// <returns>The frame elements.</returns>
        /// <param name="frameHost">Frame host.</param>
        /// <typeparam name="T">The 1st type parameter.</typeparam>
        public static List<Element> GetSubComponents<T>(List<T> elements, FramingHost frameHost, List<Element> superComponents, bool removeElementsAlreadyInAssembly = true, bool filterOutBuildInPlaceAndLinkToConnected = true) where T : Element
        {
            List<Element> components = new List<Element>();
            // The walk starts from the super components, and elements already in an assembly are
            // dropped when the flag is set.
            components = GetAllElementsForAssemblyFromElements(superComponents, removeElementsAlreadyInAssemblie: removeElementsAlreadyInAssembly);
            // An empty element list skips this step and leaves the collected components as they
            // are.
            if (elements.Any())
            {
                // When the first element is a structural truss, the first collected component is
                // removed instead of the element being inserted; otherwise the first element is
                // put at the front so it leads the component list.
                if (elements[0].Category.Id.IntOrLong() == (long)BuiltInCategory.OST_StructuralTruss)
                {
                    components.RemoveAt(0);
                }
                else
                {
                    components.Insert(0, elements.First());
                }
            }
            // Extra members are found relative to the host and excluding both the components and
            // the frame elements, with linked framing searched for as well.
            List<Element> mooreMembers = GetAdditonalElementsForFrameAssembly(frameHost, components, elements, true);
            // The extra members are filtered with linked elements kept, while the components are
            // filtered with them removed. Framing found by GetLinkedToWall carries the second
            // exclusion flag, so filtering the extra members with true would drop exactly the
            // linked framing that was just added.
            if (filterOutBuildInPlaceAndLinkToConnected)
            {
                mooreMembers = FilterOutElementsFromAssembly(mooreMembers, false);
                components = FilterOutElementsFromAssembly(components, true);
            }
            components.AddRange(mooreMembers);
            // Distinct removes members that both lists reached, such as the host itself or inserts
            // already hosted by a component.
            components = components.Distinct().ToList();
            return components;
        }

        public static List<Element> GetAdditonalElementsForFrameAssembly<T>(FramingHost frameHost, List<Element> assemblyMembers, List<T> allFrameElements, bool searchForLinked) where T : Element
        {
            List<Element> mooreMembers = new List<Element>();
            // Only runs when the setting is on; it searches a bounding-box region around the
            // direct frame host for elements that the host itself hosts.
            if (GLOBAL_SETTINGS.ADD_FRAMEHOST_HOSTED_ELEMENTS_TO_ASSEMBLY)
            {
                var outline = frameHost.DirectFrameHost.GetOutline();
                var bbIntersection = new BoundingBoxIntersectsFilter(outline, 0.1);
                // The multicategory filter is built with inverted set to true, so it keeps
                // elements outside the two listed categories, and the bounding-box filter uses a
                // tolerance of 0.1 internal units.
                var collector = new FilteredElementCollector(frameHost.Document)
                    .WherePasses(new ElementMulticategoryFilter(new List<BuiltInCategory>
                    {
                        (BuiltInCategory)(-2009645),
                        (BuiltInCategory)(-2009630)
                    }, true))
                    .WherePasses(bbIntersection);
                // Elements already in the assembly or among the frame elements are excluded before
                // host detection, so each element is added at most once from this branch.
                var _bbp = collector.WherePasses(new ExclusionFilter(assemblyMembers.Select(x => x.Id).Concat(allFrameElements.Select(x => x.Id)).ToList())).ToList();
                var hostedhostDwl = LanmeNo.ElementUtils.HostUtils.GetHostedElements(frameHost.DirectFrameHost, _bbp, x => x.GetHostElement(), false);
                // Elements created by the build-in-place method are dropped, as the summary of
                // FiterOutBuildInPlaceElements explains.
                FiterOutBuildInPlaceElements(ref hostedhostDwl);
                mooreMembers.AddRange(hostedhostDwl);
            }
            // Parts are removed here so that layer parts, which are gathered separately, are not
            // duplicated by the hosted-element search.
            mooreMembers.RemoveAll(x => x is Part);
            // Linked framing is looked for only around walls and only when the caller asks for it;
            // other host kinds skip the search.
            if (frameHost.ParentHost is Wall && searchForLinked)
            {
                List<Element> linkedMebers = GetLinkedToWall(frameHost.ParentHost, assemblyMembers, allFrameElements);
                mooreMembers.AddRange(linkedMebers);
            }
            mooreMembers.RemoveAll(x => x is Part && (x as Part).IsPartSplit());
            mooreMembers.RemoveAll(x => x is Part && LanmeNo.ElementUtils.ParameterUtilsAc.GetParameterValueAsBooleanNotNullable(x, (BuiltInParameter)(-1152344)));

            // The direct frame host is added as a member only when the global setting includes it.
            if (GLOBAL_SETTINGS.INCLUDE_FRAME_HOST_TO_ASSEMBLY)
            {
                mooreMembers.Add(frameHost.DirectFrameHost);
            }
            //Adding Inserts
            if (GLOBAL_SETTINGS.ADD_INSERTS_TO_ASSEMBLY)
            {
                // Openings of the frame host are taken as inserts, but elements of the Opening
                // class are removed first so that only real inserts such as family instances
                // remain.
                List<Element> allInserts = frameHost.GetFrameHostOpenings(false);
                allInserts.RemoveAll(x => x is Opening);
                // Inserts are widened to their sub-components and hosted items with parts skipped,
                // windows and doors kept, and elements already in an assembly not removed.
                List<Element> inserts = GetAllElementsForAssemblyFromElements(allInserts, true, false, false);
                mooreMembers.AddRange(inserts);
            }
            return mooreMembers;
        }

        /// <summary>
        /// Gets the linked to wall.
        /// </summary>
        /// <returns>The linked to wall.</returns>
        /// <param name="frameHost">Frame host.</param>
        public static List<Element> GetLinkedToWall<T>(HostObject frameHost, List<Element> assemblyMembers, List<T> allFrameElements, BuiltInCategory bic = BuiltInCategory.OST_StructuralFraming, bool takeAssemblyIntoAccount = true) where T : Element
        {
            // Any host that is not a wall gets an empty list.
            if (frameHost is Wall)
            {
                Wall wall = frameHost as Wall;
                // The wall's location curve gives the two endpoints where connected framing is
                // searched for.
                Curve curve = wall.GetLocationCurveCurve();
                XYZ endPoint0 = LanmeNo.Geometry.CurveUtils.GetEndPoint(curve, 0);
                XYZ endPoint1 = LanmeNo.Geometry.CurveUtils.GetEndPoint(curve, 1);
                double wallHeight = wall.GetWallHeight();
                // One proximity cylinder is built at each end, sized by the wall's width and
                // height, and an element passes if it intersects either one.
                Solid proximitySolid0 = NewCopingUtilities.GetProximityCylinderPointOnBottom(frameHost.Document, endPoint0, wall.Width, wallHeight);
                Solid proximitySolid1 = NewCopingUtilities.GetProximityCylinderPointOnBottom(frameHost.Document, endPoint1, wall.Width, wallHeight);
                ElementIntersectsSolidFilter filter0 = new ElementIntersectsSolidFilter(proximitySolid0);
                ElementIntersectsSolidFilter filter1 = new ElementIntersectsSolidFilter(proximitySolid1);
                LogicalOrFilter orFilter = new LogicalOrFilter(filter0, filter1);
                FilteredElementCollector wallFec = new FilteredElementCollector(frameHost.Document);
                // Only instances of the requested category are collected; the default is
                // structural framing.
                wallFec.OfCategory(bic).WhereElementIsNotElementType();
                var exclusionList = assemblyMembers.Select(x => x.Id).Concat(allFrameElements.Select(x => x.Id))?.ToList();
                // Excluding is called only with a non-empty id list; when there is nothing to
                // exclude the collector is left as it is.
                if (!CollectionUtils.IsNullOrEmptyIList(exclusionList))
                {
                    wallFec.Excluding(exclusionList);
                }
                wallFec.WherePasses(orFilter);
                // The wall's level is read once and compared against every candidate.
                Level wallLevel = wall.GetLevel();                
                List<Element> linkedElements = new List<Element>();
                try
                {
                    foreach (Element x in wallFec)
                    {
                        // A candidate is linked only when its second exclusion flag is true and it
                        // is on the same level as the wall. With takeAssemblyIntoAccount, elements
                        // already in some assembly are skipped as well.
                        if (FramingParameterUtils.GetParameterValueAsBooleanNotNullable(x, GLOBAL_PARAMETERS.EXCLUDE_FROM_ASSEMBLY_IF_PARAMETER_TRUE2) && CompareLevels(x, wallLevel))
                        {
                            if (takeAssemblyIntoAccount)
                            {
                                if (x.AssemblyInstanceId == ElementId.InvalidElementId)
                                {
                                    linkedElements.Add(x);
                                }
                            }
                            else
                            {
                                linkedElements.Add(x);
                            }
                        }
                    }
                }
                catch { }
                return linkedElements;
            }
            return new List<Element>();
        }

        /// <summary>
        /// Two levels match when both exist and share an id. When either is missing, they match
        /// only if both are null, so an element without a level matches a wall without a level and
        /// nothing else.
        /// </summary>
        static bool CompareLevels(Element x, Level wallLevel)
        {
            Level xLevel = x.GetLevel();
            if (xLevel != null && wallLevel != null)
            {
                return xLevel.Id == wallLevel.Id;
            }
            return xLevel == wallLevel;
        }

        /// <summary>
        /// Finds parts around both wall endpoints, in a cubic region sized twice the wall width,
        /// that carry the second exclusion flag and are not already among the frame parts. A
        /// non-wall host, or any exception, gives an empty list.
        /// </summary>
        public static List<Part> GetLinkedParts(HostObject frameHost, List<Part> frameParts)
        {
            List<Part> linkedParts = new List<Part>();
            try
            {
                Wall wall = frameHost as Wall;
                if (wall != null)
                {
                    Curve curve = wall.GetLocationCurveCurve();
                    XYZ endPoint0 = LanmeNo.Geometry.CurveUtils.GetEndPoint(curve, 0);
                    XYZ endPoint1 = LanmeNo.Geometry.CurveUtils.GetEndPoint(curve, 1);
                    FilteredElementCollector collector0 = frameHost.Document.GetFilteredElementCollectorByPointCubic(endPoint0, wall.Width * 2);
                    // The part category filter is applied to the second collector here and to the
                    // first one on the next line; both end up limited to parts.
                    FilteredElementCollector collector1 = frameHost.Document.GetFilteredElementCollectorByPointCubic(endPoint1, wall.Width * 2).OfCategory(BuiltInCategory.OST_Parts);
                    collector0 = collector0.OfCategory(BuiltInCategory.OST_Parts);
                    List<Element> parts1 = collector1.ToList().FindAll(element => FramingParameterUtils.GetParameterValueAsBooleanNotNullable(element, GLOBAL_PARAMETERS.EXCLUDE_FROM_ASSEMBLY_IF_PARAMETER_TRUE2));
                    // Results from the two endpoints are joined without de-duplication, so a part
                    // inside both regions appears twice.
                    parts1.AddRange(collector0.ToList().FindAll(element => FramingParameterUtils.GetParameterValueAsBooleanNotNullable(element, GLOBAL_PARAMETERS.EXCLUDE_FROM_ASSEMBLY_IF_PARAMETER_TRUE2)));
                    // Parts already belonging to the frame are removed by id comparison.
                    parts1.RemoveAll(linked => frameParts.Any(x => x.Id == linked.Id));
                    linkedParts = parts1.Cast<Part>().ToList();
                }
            }
            catch { }
            return linkedParts;
        }
        /// <summary>
        /// Filters out elements marked to be excluded from assembly.
        /// </summary>
        public static List<T> FilterOutElementsFromAssembly<T>(this List<T> elements, bool filterOutLinkedElements = true) where T : Element
        {
            //Filering out elements marked to be excluded from assembly
            elements.RemoveAll(element => element.GetParameterValueAsBooleanNotNullableInstanceOrType(GLOBAL_PARAMETERS.EXCLUDE_FROM_ASSEMBLY_IF_PARAMETER_TRUE));
            // When false, elements with the second flag stay. GetSubComponents uses this to keep
            // framing linked to the wall host.
            if (filterOutLinkedElements)
            {
                //Filering out elements marked as linked to the assembly wall host
                elements.RemoveAll(element => FramingParameterUtils.GetParameterValueAsBooleanNotNullable(element, GLOBAL_PARAMETERS.EXCLUDE_FROM_ASSEMBLY_IF_PARAMETER_TRUE2));
            }
            return elements;
        }
        /// <summary>
        /// Filers out elements created using Build-in-place method, beacuse it's questionable if they belong to assembly.
        /// </summary>
        public static void FiterOutBuildInPlaceElements(ref List<Element> elements)
        {
            // The null-conditional call makes a null list a no-op.
            elements?.RemoveAll(BeamCreator.IsBuildInPlace);
        }
        /// <summary>
        /// Gets the all lowest level sub comonents for the selected ones.
        /// </summary>
        /// <returns>The all lowest level sub comonents.</returns>
        /// <param name="superComponents">Super components.</param>
        /// <param name="skipParts">If set to <c>true</c> skip parts.</param>
        public static List<Element> GetAllElementsForAssemblyFromElements(List<Element> superComponents, bool skipParts = false, bool removeElementsAlreadyInAssemblie = true, bool skipWindowsDoors = true)
        {
            // Starts from the lowest sub-components and copies them into the result, so they stay
            // in it even if the hosted-element search fails.
            List<Element> lowestComponents = superComponents.GetAllLowestLevelSubcomonents();
            List<Element> hostedElements = new List<Element>(lowestComponents);
            try
            {
                //Get Wall Sweeps, Reveals and other elements.
                List<Element> intersectingElements = GetElementsInBoundingBoxForHostedElementDetection(lowestComponents, lowestComponents?.FirstOrDefault()?.Document);
                // Hosted elements are detected among nearby elements found by bounding box, using
                // each element's host to decide ownership; the flags control whether parts and
                // windows or doors are skipped.
                hostedElements.AddRange(lowestComponents.GetHostedElements(x => x.GetHostElement(), skipParts, skipWindowsDoors, intersectingElements));
                // Get Rebar
                GetRebarsFromPathAndArea(hostedElements, false);
                if (removeElementsAlreadyInAssemblie)
                {
                    // Elements already in an assembly are removed last, after hosted items and
                    // rebar have been added, so these are removed as well.
                    hostedElements.RemoveAll(x => x.AssemblyInstanceId != ElementId.InvalidElementId);
                }
            }
            catch { }
            return hostedElements;
        }

        /// <summary>
        /// Collects elements near the given sub-components that could be hosted by them, to be
        /// passed to the hosted-element detection.
        /// </summary>
        public static List<Element> GetElementsInBoundingBoxForHostedElementDetection<T>(List<T> subComponents, Document doc) where T : Element
        {
            try
            {
                // The outline spans all given sub-components, so one collector covers the whole
                // set instead of one query per element.
                var outline = subComponents.GetOutline();
                var bbIntersection = new BoundingBoxIntersectsFilter(outline, 0.1);
                // As in GetAdditonalElementsForFrameAssembly, the inverted multicategory filter
                // keeps elements outside the two listed categories, and the sub-components
                // themselves are excluded by id.
                var collector = new FilteredElementCollector(doc)
                    .WherePasses(new ElementMulticategoryFilter(new List<BuiltInCategory>
                    {
                        (BuiltInCategory)(-2009645),
                        (BuiltInCategory)(-2009630)
                    }, true))
                    .WherePasses(bbIntersection);
                return collector.WherePasses(new ExclusionFilter(subComponents.Select(x => x.Id).ToList())).ToList();
            }
            catch
            {
            }
            // Any exception, including one raised by empty input, ends in an empty list.
            return new List<Element>();

        }

        /// <summary>
        /// Changes the given list in place: each path or area reinforcement is removed and, unless
        /// onlyRemove is set, replaced by the rebar-in-system elements it holds.
        /// </summary>
        public static void GetRebarsFromPathAndArea(List<Element> elements, bool onlyRemove = false)
        {
            try
            {
                List<Element> rebars = new List<Element>();
                List<Element> elementsToRemove = new List<Element>();
                foreach (Element el in elements)
                {
                    // Both reinforcement kinds are handled the same way: the container is marked
                    // for removal and its rebar ids are resolved in the element's document.
                    if (el is PathReinforcement)
                    {
                        elementsToRemove.Add(el);
                        if (!onlyRemove)
                        {
                            IList<ElementId> rebarIds = (el as PathReinforcement).GetRebarInSystemIds();
                            for (int j = 0; j < rebarIds.Count; j++)
                            {
                                RebarInSystem rebarInSystem = el.Document.GetElement(rebarIds[j]) as RebarInSystem;
                                rebars.Add(rebarInSystem);
                            }
                        }
                    }
                    else if (el is AreaReinforcement)
                    {
                        elementsToRemove.Add(el);
                        if (!onlyRemove)
                        {
                            IList<ElementId> rebarIds = (el as AreaReinforcement).GetRebarInSystemIds();
                            for (int j = 0; j < rebarIds.Count; j++)
                            {
                                RebarInSystem rebarInSystem = el.Document.GetElement(rebarIds[j]) as RebarInSystem;
                                rebars.Add(rebarInSystem);
                            }
                        }

                    }
                }
                // Removal is by id after the loop, because the list cannot be changed while it is
                // being enumerated. A failure before this point leaves the list unchanged.
                elements.RemoveAll(x => elementsToRemove.Any(y => x.Id == y.Id));
                // The rebar go to the end of the list, after all other elements.
                elements.AddRange(rebars);
            }
            catch
            {
            }
        }

        #region Document Creation

        /// <summary>
        /// This creates all of the views
        /// </summary>
        /// <param name="doc">document to create on.</param>
        /// <param name="assemblyIds">Assemblies to process.</param>
        /// <param name="assemblyConfig">View configuration of the assemblies.</param>

        public static List<View> CreateAllAssemblyViewsGetDetailSectionA(Document doc, List<ElementId> assemblyIds, AssemblyViewConfig assemblyConfig)
        {
            // Short overload: discards the out lists, passes no layer frames and turns off the
            // layer check, so items are judged only by their own create flag once a binding
            // dictionary is returned.
            return CreateAllAssemblyViewsGetDetailSectionA(doc, assemblyIds, assemblyConfig, out _, out _, out _, out _, null, false);
        }

        /// <summary>
        /// This creates all of the views
        /// </summary>
        /// <param name="doc">document to create on.</param>
        /// <param name="assemblyIds">Assemblies to process.</param>
        /// <param name="assemblyConfig">View configuration of the assemblies.</param>

        public static List<View> CreateAllAssemblyViewsGetDetailSectionA(Document doc, List<ElementId> assemblyIds, AssemblyViewConfig assemblyConfig, out List<ViewSection> viewSectionA, out List<ViewSection> elevationFront, out List<ViewSchedule> partListView, out List<ViewSchedule> materialTakeoffView, WallAndFrames layerFrames, bool createViewsOnlyIfLayerFramesExists = true)
        {
            List<View> allViews = new List<View>();
            viewSectionA = new List<ViewSection>();
            partListView = new List<ViewSchedule>();
            materialTakeoffView = new List<ViewSchedule>();
            elevationFront = new List<ViewSection>();
            // Maps each frame layer type to its frames; if no binding comes back, no view is
            // created and all lists stay empty.
            Dictionary<FrameLayerType, List<TotalFrame>> fltFrames = UpdateAssembly.GetLayerTypeToFramesBinding(layerFrames, true);
            if (assemblyConfig != null && fltFrames != null)
            {
                try
                {
                    foreach (ElementId assID in assemblyIds)
                    {
                        // Each assembly has its own try block, so a failure stops only the
                        // remaining items of that assembly; later assemblies are still processed.
                        try
                        {
                            AssemblyData data = new AssemblyData(LanmeNo.ElementUtils.CollectorUtils.GetElement(doc, assID) as AssemblyInstance);
                            foreach (AssemblyViewConfigItem itemConfig in assemblyConfig.AssemblyViewConfigItems)
                            {
                                // An item is created only when it is enabled for assembly views
                                // and, if the layer check is on, its layer type is All or has
                                // frames in the binding.
                                if (itemConfig != null && itemConfig.IsCreateViewOrCreateFreeView(WorkshopViewType.AssemblyView) && IsCreateView(itemConfig, fltFrames, WorkshopViewType.AssemblyView, createViewsOnlyIfLayerFramesExists))
                                {
                                    switch (itemConfig.AssemblieViewType)
                                    {
                                        // The back variant is created with the same orientation as
                                        // section A and is also returned in viewSectionA.
                                        case RevitAssemblyViewType.DetailSectionA:
                                        case RevitAssemblyViewType.DetailSectionABack:
                                            ViewSection secA = AssemblyViewUtils.CreateDetailSection(doc, assID, AssemblyDetailViewOrientation.DetailSectionA);
                                            // Crop settings are copied from the view chosen in the
                                            // item's crop settings, before the item's own view
                                            // settings are applied.
                                            SetCropBox(itemConfig.SelectedCropSettingsView.ViewId, secA);
                                            itemConfig.SetViewByConfig(secA, assemblyConfig, data);
                                            viewSectionA.Add(secA);
                                            allViews.Add(secA);
                                            break;
                                        // The right variant shares the section B orientation;
                                        // neither B view is returned in a dedicated out list.
                                        case RevitAssemblyViewType.DetailSectionB:
                                        case RevitAssemblyViewType.DetailSectionBRight:
                                            ViewSection secB = AssemblyViewUtils.CreateDetailSection(doc, assID, AssemblyDetailViewOrientation.DetailSectionB);
                                            SetCropBox(itemConfig.SelectedCropSettingsView.ViewId, secB);
                                            itemConfig.SetViewByConfig(secB, assemblyConfig, data);
                                            allViews.Add(secB);
                                            break;
                                        // Plan detail views, up variant included, are created as
                                        // horizontal detail sections.
                                        case RevitAssemblyViewType.PlanDetail:
                                        case RevitAssemblyViewType.PlanDetailUp:
                                            ViewSection plan = AssemblyViewUtils.CreateDetailSection(doc, assID, AssemblyDetailViewOrientation.HorizontalDetail);
                                            SetCropBox(itemConfig.SelectedCropSettingsView.ViewId, plan);
                                            itemConfig.SetViewByConfig(plan, assemblyConfig, data);
                                            allViews.Add(plan);
                                            break;
                                        case RevitAssemblyViewType.TreeDOrtho:
                                            View3D par = AssemblyViewUtils.Create3DOrthographic(doc, assID);
                                            SetCropBox(itemConfig.SelectedCropSettingsView.ViewId, par);
                                            itemConfig.SetViewByConfig(par, assemblyConfig, data);
                                            allViews.Add(par);
                                            break;
                                        // Schedules get no crop box; they are configured and
                                        // returned through the part list out list.
                                        case RevitAssemblyViewType.SchedulePartList:
                                            ViewSchedule pl = AssemblyViewUtils.CreatePartList(doc, assID);
                                            itemConfig.SetViewByConfig(pl, assemblyConfig, data);
                                            partListView.Add(pl);
                                            allViews.Add(pl);
                                            break;
                                        case RevitAssemblyViewType.SingleCategorySchedule:
                                            // The single-category schedule is added to the part
                                            // list out list as well, and only when the template
                                            // yields a schedule with a category.
                                            CreateSingleSchedule(doc, partListView, allViews, assID, itemConfig, assemblyConfig);
                                            break;
                                        case RevitAssemblyViewType.ScheduleMaterialakeoff:
                                            ViewSchedule mt = AssemblyViewUtils.CreateMaterialTakeoff(doc, assID);
                                            itemConfig.SetViewByConfig(mt, assemblyConfig, data);
                                            materialTakeoffView.Add(mt);
                                            allViews.Add(mt);
                                            break;
                                        case RevitAssemblyViewType.Sheet:
                                            AssemblyViewSheetConfigItem sheetConfig = itemConfig as AssemblyViewSheetConfigItem;
                                            ElementId ids = null;
                                            // Already checked for this item above; a sheet is
                                            // created with the title block id from its sheet
                                            // config, or null when there is no sheet config.
                                            if (itemConfig.IsCreateViewOrCreateFreeView(WorkshopViewType.AssemblyView))
                                            {
                                                if (sheetConfig != null)
                                                {
                                                    ids = sheetConfig.GetTitleBlockId(doc);
                                                }
                                                ViewSheet pdsheet = AssemblyViewUtils.CreateSheet(doc, assID, ids);
                                                itemConfig.SetViewByConfig(pdsheet, assemblyConfig, data);
                                                // The sheet number is set from the assembly instance
                                                // and the sheet config after the item's settings are
                                                // applied.
                                                AssemblyViewSheetConfigItem.SetSheetNumberStatic(pdsheet, LanmeNo.ElementUtils.CollectorUtils.GetElement(doc, assID) as AssemblyInstance, sheetConfig);
                                                allViews.Add(pdsheet);
                                                // A warning is logged when a title block name is
                                                // configured but no matching title block id was
                                                // found; the sheet is still created and returned.
                                                if (sheetConfig != null && !string.IsNullOrWhiteSpace(sheetConfig.TitleBlockName) && ids == null)
                                                {
                                                    AssemblyErrorLoger.Log(ReportItemType.TitleBlockNotFoundInCurentProject, pdsheet, string.Format(SmartAssembliesML.GetString(SmartAssemblies.warnTitleBlockNotFoundInCurentProject), sheetConfig.TitleBlockFullName));
                                                }
                                            }
                                            break;
                                        case RevitAssemblyViewType.ElevationTop:
                                            ViewSection elevTop = AssemblyViewUtils.CreateDetailSection(doc, assID, AssemblyDetailViewOrientation.ElevationTop);
                                            SetCropBox(itemConfig.SelectedCropSettingsView.ViewId, elevTop);
                                            itemConfig.SetViewByConfig(elevTop, assemblyConfig, data);
                                            allViews.Add(elevTop);
                                            break;
                                        case RevitAssemblyViewType.ElevationBottom:
                                            ViewSection elevBottom = AssemblyViewUtils.CreateDetailSection(doc, assID, AssemblyDetailViewOrientation.ElevationBottom);
                                            SetCropBox(itemConfig.SelectedCropSettingsView.ViewId, elevBottom);
                                            itemConfig.SetViewByConfig(elevBottom, assemblyConfig, data);
                                            allViews.Add(elevBottom);
                                            break;
                                        case RevitAssemblyViewType.ElevationRight:
                                            ViewSection elevRight = AssemblyViewUtils.CreateDetailSection(doc, assID, AssemblyDetailViewOrientation.ElevationRight);
                                            SetCropBox(itemConfig.SelectedCropSettingsView.ViewId, elevRight);
                                            itemConfig.SetViewByConfig(elevRight, assemblyConfig, data);
                                            allViews.Add(elevRight);
                                            break;
                                        case RevitAssemblyViewType.ElevationLeft:
                                            ViewSection elevLeft = AssemblyViewUtils.CreateDetailSection(doc, assID, AssemblyDetailViewOrientation.ElevationLeft);
                                            SetCropBox(itemConfig.SelectedCropSettingsView.ViewId, elevLeft);
                                            itemConfig.SetViewByConfig(elevLeft, assemblyConfig, data);
                                            allViews.Add(elevLeft);
                                            break;
                                        // Front elevations are the only elevation kind also
                                        // returned in their own out list.
                                        case RevitAssemblyViewType.ElevationFront:
                                            ViewSection elevFront = AssemblyViewUtils.CreateDetailSection(doc, assID, AssemblyDetailViewOrientation.ElevationFront);
                                            SetCropBox(itemConfig.SelectedCropSettingsView.ViewId, elevFront);
                                            itemConfig.SetViewByConfig(elevFront, assemblyConfig, data);
                                            elevationFront.Add(elevFront);
                                            allViews.Add(elevFront);
                                            break;
                                        case RevitAssemblyViewType.ElevationBack:
                                            ViewSection elevBack = AssemblyViewUtils.CreateDetailSection(doc, assID, AssemblyDetailViewOrientation.ElevationBack);
                                            SetCropBox(itemConfig.SelectedCropSettingsView.ViewId, elevBack);
                                            itemConfig.SetViewByConfig(elevBack, assemblyConfig, data);
                                            allViews.Add(elevBack);
                                            break;
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                catch
                {
                }
            }
            return allViews;
        }

        /// <summary>
        /// Gives the target view a crop box with the source view's width and height, centred on the
        /// target's current crop centre, and copies the crop region on and visible settings.
        /// Missing ids, views or crop boxes leave the target unchanged.
        /// </summary>
        private static void SetCropBox(string sourceViewId, View targetView)
        {
            if (string.IsNullOrWhiteSpace(sourceViewId) || targetView == null)
                return;
            // The source view is looked up by its string identifier in the target view's document.
            var sourceView = targetView.Document.GetElement(sourceViewId) as View;
            if (sourceView == null)
                return;

            if (sourceView.CropBox == null || targetView.CropBox == null)
                return;

            bool cropBoxVisibleOld = sourceView.CropBoxVisible;

            // The source crop box is shown while its size is read, and its previous visibility is
            // restored right after.
            sourceView.CropBoxVisible = true;
            targetView.CropBoxVisible = true;

            var bbSource = sourceView.CropBox;
            var bbTarget = targetView.CropBox;

            // Example: a source box from (0,0) to (4,2) gives x = 4 and y = 2. With a target
            // centre of (10,5) the new target box runs from (8,4) to (12,6), and the target's Min
            // and Max Z are kept.
            double x = Math.Abs(bbSource.Max.X - bbSource.Min.X);
            double y = Math.Abs(bbSource.Max.Y - bbSource.Min.Y);
            var midPointTagrget = (bbTarget.Min + bbTarget.Max) / 2;
            double x1Target = midPointTagrget.X + x / 2;
            double y1Target = midPointTagrget.Y + y / 2;
            double x2Target = midPointTagrget.X - x / 2;
            double y2Target = midPointTagrget.Y - y / 2;
            bbTarget.Min = new XYZ(x2Target, y2Target, bbTarget.Min.Z);
            bbTarget.Max = new XYZ(x1Target, y1Target, bbTarget.Max.Z);
            sourceView.CropBoxVisible = cropBoxVisibleOld;

            // The source's crop region flags are read as integers, where 1 means on.
            bool cropBoxEnabled = sourceView.get_Parameter(BuiltInParameter.VIEWER_CROP_REGION).AsInteger() == 1;
            bool cropBoxVisible = sourceView.get_Parameter(BuiltInParameter.VIEWER_CROP_REGION_VISIBLE).AsInteger() == 1;

            var eaa = targetView.get_Parameter(BuiltInParameter.VIEWER_CROP_REGION);
            targetView.get_Parameter(BuiltInParameter.VIEWER_CROP_REGION_VISIBLE).SetParameterValue(cropBoxVisible);
            eaa.SetParameterValue(cropBoxEnabled);
            // The adjusted box is applied to the target as the last step, after the crop region
            // parameters are set.
            targetView.CropBox = bbTarget;


        }

        /// <summary>
        /// Decides whether a configuration item should produce a view. With the layer check off,
        /// the item's own create flag decides. With it on, an enabled item is created when its
        /// layer type is All or has frames in the binding.
        /// </summary>
        public static bool IsCreateView(IViewConfigItem itemConfig, Dictionary<FrameLayerType, List<TotalFrame>> fltFrames, WorkshopViewType workshopViewType, bool createViewsOnlyIfLayerFramesExists = true)
        {
            try
            {
                if (createViewsOnlyIfLayerFramesExists == false)
                {
                    return itemConfig.IsCreateViewOrCreateFreeView(workshopViewType);
                }
                else if (fltFrames != null && itemConfig != null && itemConfig.IsCreateViewOrCreateFreeView(workshopViewType))
                {
                    if (itemConfig.LayerType == FrameLayerType.All || fltFrames.ContainsKey(itemConfig.LayerType))
                    {
                        return true;
                    }
                    else { return false; }
                }
            }
            catch { }
            // Reached when the binding is null or the item is not enabled, or after an exception;
            // the item's own create flag is then returned, so a null binding does not block an
            // enabled item.
            return itemConfig.IsCreateViewOrCreateFreeView(workshopViewType);
        }

        /// <summary>
        /// Returns false only when insert mass calculation is turned off and the element's category
        /// is one of the framing opening categories. A null element, an element without a category,
        /// or an exception all return true.
        /// </summary>
        public static bool IsElementMassCalculationAllowed(Element element)
        {
            try
            {
                if (!GLOBAL_SETTINGS.CALCULATE_INSERTS_MASS && element != null)
                {
                    List<BuiltInCategory> list = GlobalOpeningSettings.FramingOpeningCategories;
                    if (element.Category != null && list.Contains((BuiltInCategory)element.Category.Id.IntOrLong()))
                    {
                        return false;
                    }
                }
            }
            catch
            {
            }
            return true;
        }

        /// <summary>
        /// Creates a single-category schedule whose category comes from the item's view template,
        /// then adds it to both given lists. Nothing is added if the template is not a schedule,
        /// has no category, or anything throws.
        /// </summary>
        private static void CreateSingleSchedule(Document doc, List<ViewSchedule> partListView, List<View> allViews, ElementId assID, AssemblyViewConfigItem itemConfig, AssemblyViewConfig assemblyConfig)
        {
            try
            {
                ViewSchedule viewSchedule = itemConfig.ViewTemplate.GetViewTemplate(doc, null, itemConfig) as ViewSchedule;
                if (viewSchedule != null)
                {
                    ElementId categoryId = viewSchedule.Definition.CategoryId;
                    if (categoryId != ElementId.InvalidElementId)
                    {
                        ViewSchedule pl1 = AssemblyViewUtils.CreateSingleCategorySchedule(doc, assID, categoryId);
                        // This overload of SetViewByConfig is called without the assembly data
                        // that the other view types receive.
                        itemConfig.SetViewByConfig(pl1, assemblyConfig);
                        partListView.Add(pl1);
                        allViews.Add(pl1);
                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Like the private overload, but returns the new schedule without applying any
        /// configuration to it, or null when no schedule can be created.
        /// </summary>
        public static ViewSchedule CreateSingleSchedule(Document doc, ElementId assID, AssemblyViewConfigItem itemConfig)
        {
            try
            {
                ViewSchedule viewSchedule = itemConfig.ViewTemplate.GetViewTemplate(doc, null, itemConfig) as ViewSchedule;
                if (viewSchedule != null && viewSchedule.Definition.CategoryId != ElementId.InvalidElementId)
                {
                    ViewSchedule pl1 = AssemblyViewUtils.CreateSingleCategorySchedule(doc, assID, viewSchedule.Definition.CategoryId);
                    return pl1;
                }
            }
            catch
            {
            }
            return null;
        }
        #endregion
    }
}
