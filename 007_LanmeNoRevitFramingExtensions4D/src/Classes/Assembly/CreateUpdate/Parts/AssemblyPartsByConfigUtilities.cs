/*
 * Finds the Revit parts cut from a framing host's compound-structure layers and adds them, plus
 * elements hosted on them, to an assembly instance. CreateParts makes sure the host has been
 * divided into parts, and GetAllParts keeps only the parts that were not divided further.
 * BindLayersWithParts then pairs each layer with its parts along the frame's bottom-to-top vector,
 * and GetLayerParts or AssignPartsToLayersWithConfig keep only the requested or configured layers.
 * CreateAddParts wraps the membership change in its own transaction and rethrows on failure; most
 * other methods swallow exceptions and return whatever they collected, often an empty list.
 */
using Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes;
using LanmeNo.CompoundStructureExtensions.Classes;
using LanmeNo.CompoundStructureExtensions.Utilities;
using LanmeNo.ElementExtentions;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Utils;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement.VisibilityByLayer;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.PartUtilities;
using Autodesk.Revit.DB;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.Parts
{
    public static class AssemblyPartsByConfigUtilities
    {

        /// <summary>
        /// Adds to the assembly the parts of the given sheeting layers, and the elements hosted on
        /// them, that are not yet members; it only adds members and never removes any.
        /// </summary>
        public static void UpdateParts(FramingHost frameHost, AssemblyInstance assembly, List<Element> assemblyMembers,
                             List<CompoundStructureLayerInfo> sheetingLayers, XYZ frameBottomToTop)
        {
            // Any exception ends the update silently, so callers cannot tell whether members were
            // added.
            try
            {
                //delete removed parts from the assembly membership
                PartMaker partMaker = PartUtils.GetAssociatedPartMaker(assembly.Document, frameHost.ParentHost.Id);

                // A null part maker means the host was never divided into parts, so there is
                // nothing to bind and the method does nothing.
                if (partMaker != null)
                {
                    // Both flags set to true ask for every descendant part, including parts that
                    // were themselves divided again.
                    ICollection<ElementId> parts = PartUtils.GetAssociatedParts(assembly.Document, frameHost.ParentHost.Id, true, true);
                    List<Part> partsFromParts = new List<Part>();
                    foreach (ElementId id in parts)
                    {
                        Part el = assembly.Document.GetElement(id) as Part;
                        if (el != null)
                        {
                            partsFromParts.Add(el);
                        }
                    }

                    try
                    {
                        // Drops parts that have their own part maker, i.e. parts that were divided
                        // again, so only leaf parts remain. For example, with P1, P2, P2a and P2b
                        // (P2 divided), the list becomes P1, P2a, P2b.
                        partsFromParts.RemoveAll(part => PartUtils.GetAssociatedPartMaker(frameHost.Document, part.Id) != null);
                    }
                    catch { }

                    List<Part> associatedSheetingParts = new List<Part>();

                    //BIND SHEATHING LAYERS WITH EXISTING PARTS:
                    List<Tuple<CompoundStructureLayerInfo, List<Part>>> layersWAndPartsBinding = HostObjectProfileUtilities.
                        BindLayersWithParts(HostObjectProfileUtilities.GetAllLayers(frameHost.ParentHost), partsFromParts, frameBottomToTop);

                    //WHILE EXISTING PARTS AND SHEETING LAYERS ARE BOUND TOGETHER, CORRECT PARTS BELONGING TO SHEETING LAYERS ARE NOT SURE
                    //THAT THEY SATISFY SHEETING SETTINGS, THE BELONGING OF PARTS TO A SHEETING LAYER ALONE DOESN'T MEAN
                    //THEY SATISY THE SHEETING OR NONSHEETING CONFIG:
                    foreach (var sheetingLayer in sheetingLayers)
                    {
                        try
                        {
                            // Takes the first binding whose layer matches; a sheeting layer with
                            // no binding adds nothing.
                            Tuple<CompoundStructureLayerInfo, List<Part>> foundLayerWithParts = layersWAndPartsBinding.Find(x => x.Item1.EqualsTo(sheetingLayer));
                            if (foundLayerWithParts != null)
                            {
                                associatedSheetingParts.AddRange(foundLayerWithParts.Item2);
                            }
                        }
                        catch { }
                    }

                    // An empty list skips the assembly call entirely, so no change is made when no
                    // sheeting parts were found.
                    if (associatedSheetingParts.Count > 0)
                    {
                        // The parts pass through the assembly filter before their ids and hosted
                        // elements are gathered, so both use the same filtered set.
                        associatedSheetingParts = FrameAssemblyUtilities.FilterOutElementsFromAssembly(associatedSheetingParts);

                        List<ElementId> sheetingPartIds = new List<ElementId>();
                        associatedSheetingParts.ForEach(x => sheetingPartIds.Add(x.Id));

                        List<Element> hostedByParts = new List<Element>();
                        // Hosted elements are gathered per part and can repeat if an element is
                        // found from more than one part.
                        associatedSheetingParts.ForEach(part => hostedByParts.AddRange(HostUtils.GetHostedElements(part, ElementInfoCS.GetHostElement, false)));

                        //because hosted elements may be wrongly connected to parts that are not from this framing host:
                        hostedByParts = FrameAssemblyUtilities.FilterOutElementsFromAssembly(hostedByParts);

                        List<ElementId> filteredIds = new List<ElementId>();
                        // Only ids absent from assemblyMembers are kept. With members {A, B} and
                        // sheeting parts {A, C}, only C is added.
                        filteredIds.AddRange(sheetingPartIds.FindAll(x => assemblyMembers.All(y => y.Id != x)).ToList());
                        // Hosted elements are checked against the same member list, so elements
                        // that are already members are not added again.
                        filteredIds.AddRange(hostedByParts.FindAll(x => assemblyMembers.All(y => y.Id != x.Id)).ToList().Select(id => id.Id).ToList());

                        AssemblyUtils.AddMembers(ref assembly, filteredIds);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Creates parts if needed, collects the parts and hosted elements of the chosen layers,
        /// and adds the new ones to the assembly inside a "CreateParts" transaction. It then
        /// updates the assembly views, rethrowing if adding or committing fails.
        /// </summary>
        public static void CreateAddParts(FramingHost frameHost, AssemblyInstance assembly, List<CompoundStructureLayerInfo> layersToAddToAssembly,
                                          AssemblyViewConfig assemblyConfig, WallAndFrames layerFrames)
        {

            // A null or empty layer list makes the whole method a no-op.
            if (layersToAddToAssembly != null && layersToAddToAssembly.Count > 0)
            {
                // Frames must hold at least one frame, since First() throws on an empty sequence;
                // that frame's bottom-to-top vector orders the layer binding.
                List<Element> allLayersParts = GetCreatePartsAndTheirHostedElementsBelongingToLayers(frameHost,
                                               layersToAddToAssembly, layerFrames.Frames.First().CommonWallFrameInfo.FrameV.BottomToTop);

                if (allLayersParts.Any())
                {
                    List<Element> assemblyMembers = AssemblyUtils.GetMembers(assembly);
                    // Elements already in the assembly are removed by id, so only new members are
                    // passed on. The transaction still runs if this leaves the list empty.
                    allLayersParts.RemoveAll(x => assemblyMembers.Any(y => y.Id == x.Id));

                    Transaction transaction = new Transaction(frameHost.Document, "CreateParts");
                    // The framing failures preprocessor is attached before Start so that it
                    // handles failures raised when this transaction commits.
                    FailureHandlingUtilities.SetFailureHandling(ref transaction, new FramingFailuresPreprocessor());

                    transaction.Start();

                    try
                    {
                        // If adding members fails, the transaction is rolled back and disposed and
                        // the original exception propagates, so the view update is skipped.
                        AssemblyUtils.AddMembers(ref assembly, allLayersParts);
                    }
                    catch
                    {
                        transaction.RollBack();
                        transaction.Dispose();
                        throw;
                    }

                    try
                    {
                        // The view update runs inside the same transaction; the finally block
                        // still tries to commit if it throws.
                        CreateAddPartsSubTask(assembly, assemblyConfig);
                    }
                    finally
                    {
                        try
                        {
                            // A commit that returns anything other than Committed counts as a
                            // failure. It is turned into an exception so that the catch below
                            // rolls back and rethrows.
                            if (transaction.Commit() != TransactionStatus.Committed)
                            {
                                throw new InvalidOperationException("Adding parts to the assembly was not committed.");
                            }
                        }
                        catch
                        {
                            TransactionUtilities.RollBack(transaction);
                            throw;
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Returns the non-excluded parts of the given layers, optionally the elements hosted on
        /// them, and the linked parts of the host. Any failure while collecting leaves whatever was
        /// gathered so far.
        /// </summary>
        public static List<Element> GetCreatePartsAndTheirHostedElementsBelongingToLayers(FramingHost frameHost, List<CompoundStructureLayerInfo> layersToAddToAssembly, XYZ frameBottomToTop)
        {
            List<Element> layerParts = new List<Element>();
            if (layersToAddToAssembly != null && layersToAddToAssembly.Count > 0)
            {
                try
                {
                    // CreateParts commits its own transaction when one can be started, so the
                    // parts already exist when they are bound to layers below.
                    List<Part> createdParts = CreateParts(frameHost);
                    List<Part> correctSheetingParts = GetLayerParts(frameHost, layersToAddToAssembly, createdParts, frameBottomToTop);

                    if (correctSheetingParts.Count > 0)
                    {
                        // Only sheeting parts that survive the assembly filter are returned and
                        // used to find hosted elements.
                        correctSheetingParts = FrameAssemblyUtilities.FilterOutElementsFromAssembly(correctSheetingParts);
                        layerParts.AddRange(correctSheetingParts);

                        // Hosted elements are collected only when this global setting is enabled.
                        if (GLOBAL_SETTINGS.ADD_PART_HOSTED_ELEMENTS_TO_ASSEMBLY)
                        {
                            // The hosted-element search is given the elements found in the parts'
                            // bounding box as candidates, rather than the whole document.
                            List<Element> hostedByCorrectSheetingParts = HostUtils.GetHostedElements(correctSheetingParts, ElementInfoCS.GetHostElement, false,
                                                                                                     true, FrameAssemblyUtilities.GetElementsInBoundingBoxForHostedElementDetection(correctSheetingParts,
                                                                                                                                                                                    frameHost.Document));
                            // Build-in-place elements are filtered out of the hosted list by
                            // reference before it is merged.
                            FrameAssemblyUtilities.FiterOutBuildInPlaceElements(ref hostedByCorrectSheetingParts);
                            layerParts.AddRange(hostedByCorrectSheetingParts);
                        }
                    }

                    try
                    {
                        // Linked parts are added even when no sheeting parts matched, and a
                        // failure here does not discard the parts already collected.
                        layerParts.AddRange(FrameAssemblyUtilities.GetLinkedParts(frameHost.ParentHost, createdParts));
                    }
                    catch { }

                }
                catch { }
            }

            // Removes parts whose Excluded parameter is true, whichever source they came from;
            // non-part hosted elements are kept.
            layerParts.RemoveAll(x => x is Part && x.GetParameterValueAsBooleanNotNullable(BuiltInParameter.DPART_EXCLUDED));

            return layerParts;
        }

        /// <summary>
        /// Makes sure the host is divided into parts and returns its leaf parts. It returns an
        /// empty list if anything fails before the parts are read.
        /// </summary>
        public static List<Part> CreateParts(FramingHost frameHost)
        {
            List<Part> createdParts = new List<Part>();

            try
            {
                Transaction transaction = new Transaction(frameHost.Document, "CreateParts");
                FailureHandlingUtilities.SetFailureHandling(ref transaction, new FramingFailuresPreprocessor());
                // Start fails when the transaction cannot be opened, for example when another
                // transaction is already active. The method then works in the caller's open
                // transaction instead of its own.
                bool isTransactionStarted = false;

                try
                {
                    transaction.Start();
                    isTransactionStarted = true;
                }
                catch { }

                try
                {
                    // Parts are only created when the host has no part maker yet, so an existing
                    // division and its sub-divisions are left as they are.
                    if (PartUtils.GetAssociatedPartMaker(frameHost.Document, frameHost.ParentHost.Id) == null)
                    {
                        PartUtils.CreateParts(frameHost.Document, new List<ElementId>() { frameHost.ParentHost.Id });

                        if (isTransactionStarted)
                        {
                            // Committing right after creation makes the new parts available. The
                            // failure handling is applied again and a fresh transaction is started
                            // for the rest of the work.
                            transaction.Commit();
                            FailureHandlingUtilities.SetFailureHandling(ref transaction, new FramingFailuresPreprocessor());
                            transaction.Start();
                        }
                        else
                        {
                            // Without its own transaction the method cannot commit, so it
                            // regenerates the document to make the new parts readable.
                            DocumentRefreshUtils.RegenerateDocument(frameHost.Document);
                        }
                    }

                    // Reads the leaf parts whether they were just created or existed before.
                    createdParts = GetAllParts(frameHost.ParentHost);
                }
                catch (System.Exception ex)
                {
                }
                finally
                {
                    // The final commit is attempted only for a transaction this method started,
                    // and commit errors are swallowed.
                    if (isTransactionStarted)
                    {
                        try
                        {
                            transaction.Commit();
                        }
                        catch { }
                    }
                }
            }
            catch { }

            return createdParts;
        }

        /// <summary>
        /// Binds all host layers to the given parts, then keeps only the parts of the requested
        /// layers in request order. A layer listed twice contributes its parts twice.
        /// </summary>
        public static List<Part> GetLayerParts(FramingHost frameHost, List<CompoundStructureLayerInfo> layers, List<Part> parts, XYZ bottomToTop)
        {
            List<Part> correctSheetingParts = new List<Part>();

            //BIND SHEATHING LAYERS WITH PARTS:
            List<Tuple<CompoundStructureLayerInfo, List<Part>>> layersWAndPartsBinding = HostObjectProfileUtilities.
                BindLayersWithParts(HostObjectProfileUtilities.GetAllLayers(frameHost.ParentHost), parts, bottomToTop);

            //WHILE PARTS AND LAYERS ARE BOUND TOGETHER, CORRECT PARTS BELONGING TO SHEETING LAYERS ARE NOT SURE THAT THEY SATISFY SHEETING SETTINGS,
            //THE BELONGING OF PARTS TO A SHEETING LAYER ALONE DOESN'T MEAN THEY SATISY THE SHEETING OR NONSHEETING CONFIG:

            foreach (var layer in layers)
            {
                try
                {
                    Tuple<CompoundStructureLayerInfo, List<Part>> foundLayerWithParts = layersWAndPartsBinding.Find(x => x.Item1.EqualsTo(layer));
                    // Layers with a missing or empty part list are skipped.
                    if (foundLayerWithParts != null && foundLayerWithParts.Item2 != null && foundLayerWithParts.Item2.Count > 0)
                    {
                        correctSheetingParts.AddRange(foundLayerWithParts.Item2);
                    }
                }
                catch { }
            }

            return correctSheetingParts;
        }

        /// <summary>
        /// Returns the leaf parts of a host: all descendant parts minus those that were divided
        /// again. A host with no parts yields an empty list.
        /// </summary>
        public static List<Part> GetAllParts(HostObject frameHost)
        {
            ICollection<ElementId> parts = PartUtils.GetAssociatedParts(frameHost.Document, frameHost.Id, true, true);
            List<Part> partsFromParts = new List<Part>();
            foreach (ElementId id in parts)
            {
                Part el = frameHost.Document.GetElement(id) as Part;
                if (el != null)
                {
                    partsFromParts.Add(el);
                }
            }

            try
            {
                partsFromParts.RemoveAll(part => PartUtils.GetAssociatedPartMaker(frameHost.Document, part.Id) != null);
            }
            catch { }

            return partsFromParts;
        }

        /// <summary>
        /// Regenerates so that the new membership is reflected before visibility is applied across
        /// every view of the assembly; errors are ignored.
        /// </summary>
        private static void CreateAddPartsSubTask(AssemblyInstance assembly, AssemblyViewConfig assemblyConfig)
        {
            try
            {
                assembly.Document.Regenerate();
                ViewSectionHidingUtils.HideViewsInAllAssemblyViews(assemblyConfig, assembly.Document,
                                                                  CollectorUtils.GetAllAssemblyViews(assembly), null);
            }
            catch { }
        }

        /// <summary>
        /// Pairs sheathing layers and their link info with the parts bound to them. When
        /// checkIfPartsAreSplitted is set, it keeps only layers where at least one part's topmost
        /// parent part is split.
        /// </summary>
        public static List<LayerWithLayerLinkInfoAndParts> GetSheathingPartsWithLinkInfo(FramingHost frameHost, bool takeNonSheathingLayersIfHasSheathingConfig = false, bool checkIfPartsAreSplitted = false)
        {
            List<LayerWithLayerLinkInfoAndParts> layersWithParts = new List<LayerWithLayerLinkInfoAndParts>();
            try
            {

                // The flag decides whether non-sheathing layers are also returned when the host
                // has a sheathing configuration.
                List<LayerAndLayersLinkInfo> sheathingLayers = FrameAssemblyUtilities.GetSheetingLayersTogetherWithLinkInfo(frameHost, null, takeNonSheathingLayersIfHasSheathingConfig);
                List<Tuple<CompoundStructureLayerInfo, List<Part>>> layersAndParts = GetLayersWithPartsBinding(frameHost);
                layersWithParts = AssignPartsToLayersWithConfig(sheathingLayers, layersAndParts);
                if (checkIfPartsAreSplitted)
                    layersWithParts.RemoveAll(x => !x.Parts.Any(p => p.GetPartsMostParentPart().IsPartSplit()));
            }
            catch { }

            return layersWithParts;

        }

        /// <summary>
        /// Same pairing as above but over every layer of the host; layers without parts are left
        /// out.
        /// </summary>
        public static List<LayerWithLayerLinkInfoAndParts> GetAllPartsWithLinkInfo(FramingHost frameHost)
        {
            List<LayerWithLayerLinkInfoAndParts> layersWithParts = new List<LayerWithLayerLinkInfoAndParts>();
            try
            {

                List<LayerAndLayersLinkInfo> sheathingLayers = FrameAssemblyUtilities.GetAllLayersTogetherWithLinkInfo(frameHost);
                List<Tuple<CompoundStructureLayerInfo, List<Part>>> layersAndParts = GetLayersWithPartsBinding(frameHost);
                layersWithParts = AssignPartsToLayersWithConfig(sheathingLayers, layersAndParts);

            }
            catch { }

            return layersWithParts;

        }

        /// <summary>
        /// Pairs the layers from the host type's layer configuration with their bound parts,
        /// returning an empty list on any failure.
        /// </summary>
        public static List<LayerWithLayerLinkInfoAndParts> GetLayersWithLayerConfigAndParts(FramingHost frameHost,
        bool takeNonSheathtinglayersIfHasSheathingConfig = false)
        {
            try
            {
                List<Tuple<CompoundStructureLayerInfo, List<Part>>> layersAndParts = GetLayersWithPartsBinding(frameHost);
                List<LayerAndLayersLinkInfo> layersWithConfig = SheatingLayersWithLinkInfo(frameHost);
                return AssignPartsToLayersWithConfig(layersWithConfig, layersAndParts);
            }
            catch { }
            return new List<LayerWithLayerLinkInfoAndParts>();
        }

        /// <summary>
        /// Builds one result per configured layer that has at least one bound part, keeping the
        /// order of layersWithLayerConfig. Layers without parts are omitted.
        /// </summary>
        private static List<LayerWithLayerLinkInfoAndParts> AssignPartsToLayersWithConfig(List<LayerAndLayersLinkInfo> layersWithLayerConfig,
                                                            List<Tuple<CompoundStructureLayerInfo, List<Part>>> layerAndPartsBinding)
        {
            List<LayerWithLayerLinkInfoAndParts> layersWithParts = new List<LayerWithLayerLinkInfoAndParts>();
            foreach (var sheathingLayer in layersWithLayerConfig)
            {
                try
                {
                    Tuple<CompoundStructureLayerInfo, List<Part>> foundLayerWithParts = layerAndPartsBinding.Find(x => x.Item1.EqualsTo(sheathingLayer.Layer));
                    if (foundLayerWithParts?.Item2 != null && foundLayerWithParts.Item2.Count > 0)
                    {
                        // ToList gives each result its own copy of the part list, separate from
                        // the binding tuple's list.
                        LayerWithLayerLinkInfoAndParts layerAndParts = new LayerWithLayerLinkInfoAndParts()
                        {
                            LayerWithLinkInfo = sheathingLayer,
                            Parts = foundLayerWithParts.Item2.ToList()
                        };

                        layersWithParts.Add(layerAndParts);
                    }
                }
                catch { }
            }
            return layersWithParts;
        }

        /// <summary>
        /// Uses the element library's GetAllParts and the host's own frame bottom-to-top vector,
        /// unlike CreateAddParts, which takes the vector from the first frame.
        /// </summary>
        public static List<Tuple<CompoundStructureLayerInfo, List<Part>>> GetLayersWithPartsBinding(FramingHost frameHost)
        {
            List<Part> parts = LanmeNo.ElementUtils.PartUtilities.PartUtilities.GetAllParts(frameHost.ParentHost);
            return HostObjectProfileUtilities.BindLayersWithParts(HostObjectProfileUtilities.GetAllLayers(frameHost.ParentHost), parts, frameHost.Fv.BottomToTop);
        }

        /// <summary>
        /// Reads the layer configuration from the host's type and pairs each configured entry with
        /// the matching layer found in that type.
        /// </summary>
        private static List<LayerAndLayersLinkInfo> SheatingLayersWithLinkInfo(FramingHost frameHost)
        {
            HostObjAttributes ho = frameHost.ParentHost.GetHostObjectType();
            HostObjectAttrbutesAndLayerInfo framingHostInfo = HostObjectAttrbutesAndLayerInfo.
                                                              GetHostObjectLinkInfoUpdatedLightweightVersion(ho);

            List<LayerAndLayersLinkInfo> sheathingPartsWLayerLinkInfo = new List<LayerAndLayersLinkInfo>();
            foreach (HostObjectLayerConfigVM layerConfigVM in framingHostInfo.LayerInfo)
            {
                CompoundStructureLayerInfo layerToSearchParts = layerConfigVM.FindInType(ho);
                sheathingPartsWLayerLinkInfo.Add(new LayerAndLayersLinkInfo(layerToSearchParts, layerConfigVM));
            }
            return sheathingPartsWLayerLinkInfo;
        }

        /// <summary>
        /// Returns the assembly's main part: the first part member carrying frame info, otherwise
        /// the first part member, and null if there is no assembly or no part member.
        /// </summary>
        public static Part GetMainPartFromAssemblie(AssemblyInstance assemblie)
        {
            if (assemblie != null)
            {
                //find assemblie main part - the part hosted to main building element
                List<Element> assemblieMembers = AssemblyUtils.GetMembers(assemblie).Where(x => x.IsElementOfCategory(BuiltInCategory.OST_Parts)).ToList();
                Element foundMainPart = assemblieMembers.FirstOrDefault(LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.TotalFrameUtils.HasFrameInfo);
                if (foundMainPart != null)
                {
                    return foundMainPart as Part;
                }
                return assemblieMembers.FirstOrDefault() as Part;
            }

            return null;
        }
    }
}
