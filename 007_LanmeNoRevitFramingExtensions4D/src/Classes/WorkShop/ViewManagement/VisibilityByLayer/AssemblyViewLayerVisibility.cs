/*
 * Works out which frame beams and sheathing parts to hide in an assembly view of a framed wall
 * host, given a selected layer type and the view direction. GetElementsToHide sends sheathing
 * layer types to GetElementsToHideForSheathingLayers and all others to
 * GetElementsToHideOlderVersion. Both read the host type's layer list, pair sheathing layers with
 * their parts, and choose the set of layers that stay visible. Top and left views build a
 * per-layer-type map through GetElementsToHidee and GetNeededLayers, walking the list in stored or
 * reversed order; front and back views walk outward from the selected layer. Everything on a layer
 * outside the visible set is returned for hiding, and exceptions are swallowed, so callers get an
 * empty or partial list instead.
 */
using LanmeNo.CompoundStructureExtensions.Classes;
using LanmeNo.CompoundStructureExtensions.Utilities;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Utils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.Parts;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;

using Autodesk.Revit.DB;

using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement;
using Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement.VisibilityByLayer
{
    public class AssemblyViewLayerVisibility: IAssemblyViewLayerElementVisibility
    {
        /// <summary>
        /// May be null; it is read only in the sheathing path, where null skips adding the
        /// assembly's own elements to the result.
        /// </summary>
        private readonly AssemblyInstance _assembly;
        /// <summary>
        /// Supplies the parent host, the document, the frame list and the BottomToTop flag that
        /// every method reads.
        /// </summary>
        private WallAndFrames MainFrame { get; set; }
        /// <summary>
        /// Map from layer type to the elements to hide, filled by the last top-view or
        /// left-from-left request; each request replaces it whole and never merges into it.
        /// </summary>
        private Dictionary<FrameLayerType, List<Element>> ElementsToHide { get; set; } = new Dictionary<FrameLayerType, List<Element>>();
        /// <summary>
        /// The same kind of map built on the reversed layer list for the opposite view direction;
        /// it is also replaced on every request.
        /// </summary>
        private Dictionary<FrameLayerType, List<Element>> ElementsToHideInversed { get; set; } = new Dictionary<FrameLayerType, List<Element>>();

 

        public AssemblyViewLayerVisibility(WallAndFrames mainFrame, AssemblyInstance assembly)
        {
            _assembly = assembly;
            MainFrame = mainFrame;
        }

        /// <summary>
        /// Builds one hide list per layer type found in the host type. With inversed set, the layer
        /// list is reversed first, so each list is computed as if walking from the other face. Any
        /// exception leaves the dictionary as far as it was built, possibly empty, but never null.
        /// </summary>
        private Dictionary<FrameLayerType, List<Element>> GetElementsToHidee(AssemblyViewConfigItem config, bool inversed = false) 
        {
            var result = new Dictionary<FrameLayerType, List<Element>>();
            try
            {
                var existningType = HostObjectUtilities.GetHostObjectType(MainFrame.FrameHost.ParentHost);
                // Layer information linked to the host type; when none exists, the method returns
                // an empty map.
                var existingInfo = HostObjectAttrbutesAndLayerInfo.GetLinkInfo(existningType);
                

                if (existingInfo != null)
                {

                    // Refreshes the linked info against the current host type before its LayerInfo
                    // list is read and walked.
                    existingInfo.Update(existningType, null, null, null, null);

                    var sheetingLayers = new List<HostObjectLayerConfigVM>();
                    var allSheetingParts = new List<Part>();
                    // Pairs each sheathing layer that belongs in the assembly with its parts;
                    // GetNeededLayers looks up these pairs to find the parts on layers that are
                    // not kept.
                    var sheetingParts = GetLayersInAssemblyAndTheirParts(existingInfo, 
                        out sheetingLayers, out allSheetingParts);

                    if (inversed)
                    {
                        // Reverses the LayerInfo list of existingInfo in place, so the walk in
                        // GetNeededLayers meets the layers, and the core, from the other side.
                        existingInfo.LayerInfo.Reverse();
                    }

                    // The walk order here does not matter for the entries, because every entry is
                    // computed from the whole list.
                    for (int i = 0; i < existingInfo.LayerInfo.Count; i++)
                    {
                        var layer = existingInfo.LayerInfo[i];

                        var layerFound = layer.FindInType(existningType);
                        // Only the first found layer of each type gets an entry; GetNeededLayers
                        // depends only on the type and the whole list, so a repeat would give the
                        // same list, and the ContainsKey check keeps Add from throwing on it.
                        // Types not found in the host type get no entry.
                        if (layerFound != null && !result.ContainsKey(layer.FramingLayerType))
                        {
                            result.Add(layer.FramingLayerType, 
                                GetNeededLayers(layer.FramingLayerType, 
                            existingInfo.LayerInfo,
                               existningType,
                               sheetingParts,
                                allSheetingParts,config));
                        }
                    }
                }
            }
            catch
            {
                
            }

            // A caller that indexes a type with no entry gets a KeyNotFoundException instead of an
            // empty list.
            return result;
        }

        /// <summary>
        /// Walks the ordered layer list once to choose the layers that stay visible for one layer
        /// type, then returns the beams and sheathing parts of every other layer. Example, with
        /// hasToAddExternal staying false: for [A Sheeting exterior, B exterior, C core, D
        /// interior] and type Sheeting, A is kept and arms the internal flag, B is kept by that
        /// flag, C is the core and ends the walk because the only Sheeting layer was seen, and D's
        /// elements are returned for hiding.
        /// </summary>
        private List<Element> GetNeededLayers(FrameLayerType frameLayerType, 
            List<HostObjectLayerConfigVM> list, 
            HostObjAttributes hostType,
        List<Tuple<CompoundStructureLayerInfo, List<Part>>> sheetingParts,
            List<Part> allParts,
            AssemblyViewConfigItem config)
        {
            var resultElements = new List<Element>();

            try
            {
                var resultLayers = new List<CompoundStructureLayerInfo>();

                // hasExternal is true when some layer of this type has IsExteriorFromCore false,
                // and hasInternal when some has it true; a type on both sides of the core sets
                // both.
                var hasExternal = list.Any(x => x.FramingLayerType == frameLayerType && x.IsExteriorFromCore == false);
                var hasInternal = list.Any(x => x.FramingLayerType == frameLayerType && x.IsExteriorFromCore == true);

                var hasToAddExternal = false;
                var hasToAddInternal = false;

                var countToAdd = 0;
                if (hasExternal)
                    countToAdd += 1;
                if (hasInternal)
                    countToAdd += 1;

                // This replaces the side count above with the number of layers of this type, so i
                // == countToAdd means the last layer of the type has just been passed.
                countToAdd = list.Count(x => x.FramingLayerType == frameLayerType);

                var i = 0;

                var coreLayers = new List<HostObjectLayerConfigVM>();
                // Set once the walk reaches a core-boundary layer of another type; the walk stops
                // only after this, so a core that lies after the selected layers is always kept.
                var isCurrentAtCoreBoundary = false;

                foreach (var layer in list)
                {
                    // May be null when the layer is not in the host type; the null is still added
                    // to resultLayers for a matching layer.
                    var csl = layer.FindInType(hostType);

                    if (layer.FramingLayerType == frameLayerType)
                    {
                        // Counts layers of the selected type seen so far, for comparison with
                        // countToAdd.
                        i += 1;

                        resultLayers.Add(csl);
                        coreLayers.Add(layer);

                        // A selected-type layer inside the core is kept but arms no flag and never
                        // ends the walk.
                        if (layer.IsInCoreBoundary)
                        {

                        }
                        else
                        {
                            // After a selected-type layer on the non-exterior side, later
                            // non-exterior layers of other types are kept.
                            if (hasExternal && layer.IsExteriorFromCore == false)
                            {
                                hasToAddExternal = true;
                            }
                            // After a selected-type layer on the exterior side, later exterior
                            // layers of other types are kept.
                            if (hasInternal && layer.IsExteriorFromCore == true)
                            {
                                hasToAddInternal = true;
                            }
                            // Stops after the last layer of this type only if the core was already
                            // reached; otherwise the walk goes on to the core.
                            if (i == countToAdd && isCurrentAtCoreBoundary)
                            {
                                break;
                            }
                        }


                    }
                    else
                    {
                        // Layers of other types are kept only while a side flag is armed or when
                        // they lie in the core; the order of these checks means an armed
                        // non-exterior layer is kept without marking the core as reached.
                        if (layer.IsExteriorFromCore == false && hasToAddExternal)
                        {
                            resultLayers.Add(csl);
                            coreLayers.Add(layer);
                        }
                        else if (layer.IsInCoreBoundary)
                        {
                            // Marks the core as reached, so the break checks in both branches may
                            // now end the walk.
                            isCurrentAtCoreBoundary = true;
                            resultLayers.Add(csl);
                            coreLayers.Add(layer);

                            // Reaching the core arms every side on which the type has layers, so
                            // layers past the core are kept until the last layer of the type is
                            // passed.
                            if (hasInternal)
                            {
                                hasToAddInternal = true;
                            }
                            if (hasExternal)
                            {
                                hasToAddExternal = true;
                            }

                            // When all layers of the type came before the core, the walk ends on
                            // this first core layer, and the rest of the core is not kept.
                            if (i == countToAdd && isCurrentAtCoreBoundary)
                            {
                                break;
                            }
                        }
                        else if (layer.IsExteriorFromCore == true && hasToAddInternal)
                        {
                            resultLayers.Add(csl);
                            coreLayers.Add(layer);
                        }
                    }

                }

                // Second pass: every layer not kept contributes the beams of the frames on it and
                // its paired sheathing parts.
                foreach (var coreLayer in list)
                {
                    // Layers are matched with LayerComparer in the frame host's document, not by
                    // reference.
                    if (!resultLayers.Any(x => LayerComparer.IsEqual(MainFrame.FrameHost.Document, coreLayer, x)))
                    {
                        var tupleLayer = coreLayer.FindInType(hostType);

                        var framingFound = MainFrame.Frames.FindAll(x=> LayerComparer.IsEqual(MainFrame.FrameHost.Document, x.LayerInfo,
                           tupleLayer));

                        if (framingFound.Any())
                        {
                            // GetAllFrameBeams is called with the same document for every frame
                            // found on the hidden layer.
                            resultElements.AddRange(framingFound.SelectMany(x=>x.GetAllFrameBeams(MainFrame.FrameHost.Document)));
                        }
                        // A failed parts lookup skips only that layer's parts; the beams already
                        // added for it stay in the result.
                        try
                        {
                            // Find returns the first pair whose layer matches, so only that pair's
                            // parts are added.
                            var sheeting = sheetingParts.Find(x => LayerComparer.IsEqual(MainFrame.FrameHost.Document, coreLayer, x.Item1));
                            if (sheeting != null && sheeting.Item2 != null && sheeting.Item2.Count > 0)
                            {
                                resultElements.AddRange(sheeting.Item2);
                            }
                        }
                        catch 
                        {
                            
                        }

                    }
                }
            }
            catch 
            {
                
            }

            // On any exception the list holds whatever was gathered before it.
            return resultElements;
        }

        /// <summary>
        /// Sheathing layer types take the path that keeps every layer between the selection and the
        /// core visible; other types keep the selected layer and one neighbour. Any exception gives
        /// an empty list.
        /// </summary>
        public List<Element> GetElementsToHide(AssemblyViewConfigItem config)
        {
            try
            {

                if (FrameLayerTypeUtils.IsSheathing(config.LayerType))
                {
                    return GetElementsToHideForSheathingLayers(config);
                }


                return GetElementsToHideOlderVersion(config);
              
                
            }
            catch 
            {
                
            }

            return new List<Element>();

        }

        /// <summary>
        /// Chooses the visible layers for a non-sheathing selection and returns the beams and
        /// sheathing parts on all other layers. Top and left views use the per-type map, and front
        /// and back views keep the selected layer plus one neighbour on the side facing the core.
        /// </summary>
        private List<Element> GetElementsToHideOlderVersion(AssemblyViewConfigItem config)
        {
            var result = new List<Element>();
            try
            {
                // The view type picks the branch below; a type that none of the checks match
                // leaves options empty, so nothing is hidden.
                var viewType = config.AssemblieViewType;

                var fromLayerType = config.LayerType;

                var hostType = HostObjectUtilities.GetHostObjectType(MainFrame.FrameHost.ParentHost);
                    

                // When this is null, Update is skipped, and the later LayerInfo reads throw, which
                // the outer catch turns into an empty list.
                var existingInfo = HostObjectAttrbutesAndLayerInfo.GetLinkInfo(hostType);


                if (existingInfo != null) 
                {
                    existingInfo.Update(hostType, null, null, null, null);
                }

                

                var sheetingLayers = new List<HostObjectLayerConfigVM>();
                var allSheetingParts = new List<Part>();
                // The sheathing layer list comes back through the out argument and is iterated at
                // the end to find parts to hide.
                var sheetingParts = GetLayersInAssemblyAndTheirParts(existingInfo,
                    out sheetingLayers, out allSheetingParts);


                // Must come before the front and back walks: they step to index i-1 or i+1, and
                // without membranes that neighbour is the next non-membrane layer.
                RemoveMembraneLayersToNotInterfareWEithVisibility(existingInfo);

                if (AssemblyViewTypeUtiltes.IsTopBasedViewByFrameHost(viewType) || 
                    AssemblyViewTypeUtiltes.IsLeftBasedView(viewType))
                {
                    // From the top or from the left, the map is built in stored layer order; the
                    // opposite direction uses the reversed list below.
                    if (AssemblyViewTypeUtiltes.IsTopBasedViewFromTopByFrameHost(viewType)|| AssemblyViewTypeUtiltes.IsLeftBasedViewFromLeft(viewType))
                    {
                        ElementsToHide = GetElementsToHidee(config);

                        if (ElementsToHide == null)
                        {
                            return result;
                        }

                        if (FrameLayerTypeUtils.IsSheathing(fromLayerType))
                        {
                            // ToList copies the stored list, so appending the Sheeting entries
                            // leaves ElementsToHide unchanged. A type with no entry makes the
                            // indexer throw, and the outer catch returns an empty list.
                            var list = ElementsToHide[fromLayerType].ToList();

                            // For Sheeting2, the elements hidden for Sheeting are added as well;
                            // elements found in both lists are not deduplicated.
                            if (fromLayerType == FrameLayerType.Sheeting2 && ElementsToHide.ContainsKey(FrameLayerType.Sheeting))
                            {
                                list.AddRange(ElementsToHide[FrameLayerType.Sheeting]);
                            }

                            return list;
                        }

                        // Returns the list stored in the map itself, not a copy.
                        return ElementsToHide[fromLayerType];
                    }


                    // Opposite direction: the map is built on the reversed layer list, and a
                    // missing entry returns an empty list instead of throwing.
                    ElementsToHideInversed = GetElementsToHidee(config, true);

                   
                    if (ElementsToHideInversed == null || !ElementsToHideInversed.ContainsKey(fromLayerType))
                    {
                        return result;
                    }

                    // Unlike the branch above, only Sheeting2 gets the extra Sheeting elements
                    // here; other sheathing types return their own list.
                    if (fromLayerType == FrameLayerType.Sheeting2)
                    {
                        var list = ElementsToHideInversed[fromLayerType].ToList();

                        if (ElementsToHideInversed.ContainsKey(FrameLayerType.Sheeting))
                        {
                            list.AddRange(ElementsToHideInversed[FrameLayerType.Sheeting]);
                        }

                        // A copy, so ElementsToHideInversed keeps its own Sheeting2 list.
                        return list;
                    }

                    return ElementsToHideInversed[fromLayerType];

                }

                // Collects the layers that stay visible; everything matching none of them is
                // hidden below.
                var options = new List<CompoundStructureLayerInfo>();
                if (AssemblyViewTypeUtiltes.IsFrontBasedViewFromFrontByFrameHost(viewType))
                {
                    // Viewed from the front, the walk runs from index 0 upward, and only the first
                    // layer of the selected type counts, because every path below ends with break.
                    for (int i = 0; i < existingInfo.LayerInfo.Count; i++)
                    {
                        var layer = existingInfo.LayerInfo[i];
                        // Only this lookup passes config.LayerNumber; the neighbour lookups below
                        // and the back-view walk call FindInType without it.
                        var getLayer = layer.FindInType(hostType, config.LayerNumber);
                        if (getLayer != null)
                        {
                            if (layer.FramingLayerType == fromLayerType)
                            {

                                options.Add(getLayer);

                                // A selected layer inside the core is kept alone, with no
                                // neighbour.
                                if (layer.IsInCoreBoundary)
                                {
                                    break;
                                }



                                // On the exterior side the kept neighbour is the next layer.
                                // Example: with [F1 exterior, S sheathing, F2 framing in core],
                                // selecting F1 keeps F1, sees that S is sheathing, scans on to F2
                                // and keeps it, so S is hidden.
                                if (layer.IsExteriorFromCore)
                                {
                                    if (i + 1 >= existingInfo.LayerInfo.Count)
                                    {
                                        break;
                                    }
                                   
                                        var nextOne = existingInfo.LayerInfo[i + 1];
                                        var nextOneCsl = nextOne.FindInType(hostType);
                                    // If the next layer is not in the host type, only the selected
                                    // layer is kept.
                                    if (nextOneCsl == null)
                                    {
                                        break;
                                    }

                                        // If the neighbour is sheathing, the scan moves on to the
                                        // first framing layer; once a core-boundary layer has been
                                        // seen, the first found non-core layer ends the scan, so
                                        // it never keeps framing beyond the core.
                                        if (FrameLayerTypeUtils.IsSheathing(nextOne.FramingLayerType))
                                    {
                                        var isInterior = false;
                                        for (var j = i + 1; j < existingInfo.LayerInfo.Count; j++)
                                        {
                                            if (existingInfo.LayerInfo[j].IsInCoreBoundary)
                                            {
                                                isInterior = true;
                                            }
                                            var csl = existingInfo.LayerInfo[j].FindInType(hostType);

                                            if (csl != null)
                                            {
                                                if (isInterior && existingInfo.LayerInfo[j].IsInCoreBoundary == false)
                                                {
                                                    break;
                                                }

                                                if (FrameLayerTypeUtils.IsFraming(existingInfo.LayerInfo[j].FramingLayerType))
                                                {
                                                    options.Add(csl);
                                                    break;
                                                }
                                            }

                                        }

                                        // Ends the outer loop whether or not a framing layer was
                                        // found, so a sheathing neighbour with no framing behind
                                        // it leaves only the selected layer.
                                        break;
                                    }
                                    else
                                    {
                                        // Any non-sheathing neighbour is kept directly, framing or
                                        // not.
                                        options.Add(nextOneCsl);
                                        break;
                                    }

                                }

                                // On the non-exterior side the kept neighbour is the previous
                                // layer; when it is missing or not in the host type, only the
                                // selected layer is kept.
                                if (i - 1 < 0)
                                {
                                    break;
                                }
                                var prevOne = existingInfo.LayerInfo[i - 1].FindInType(hostType);
                                if (prevOne == null)
                                    break;
                                options.Add(prevOne);
                                break;
                                
                            }
                        }
                    }
                }
                else if (AssemblyViewTypeUtiltes.IsFrontBasedViewFromBackByFrameHost(viewType))
                {
                    // Viewed from the back, the walk runs from the last layer down, with the sides
                    // mirrored: the non-exterior side looks at i-1 and the exterior side at i+1.
                    for (int i = existingInfo.LayerInfo.Count - 1; i >= 0; i--)
                    {
                        var layer = existingInfo.LayerInfo[i];
                        var getLayer = layer.FindInType(hostType);
                        if (getLayer != null)
                        {
                            if (layer.FramingLayerType == fromLayerType)
                            {

                                options.Add(getLayer);

                                if (layer.IsInCoreBoundary)
                                {
                                    break;
                                }

                                // Non-exterior selection: the previous layer is the neighbour
                                // facing the core when viewed from the back.
                                if (!layer.IsExteriorFromCore)
                                {
                                    if (i - 1 < 0)
                                    {
                                        break;
                                    }
                                    var isNextSheeting = FrameLayerTypeUtils.IsSheathing(existingInfo.LayerInfo[i - 1].FramingLayerType);
                                    var csl = existingInfo.LayerInfo[i - 1].FindInType(hostType);

                                    // As in the front walk, a sheathing neighbour is skipped in
                                    // favour of the first framing layer going downward, and
                                    // leaving the core ends the scan.
                                    if (isNextSheeting)
                                    {
                                        var isInterior = false;
                                        for (var j = i - 1; j >= 0; j--)
                                        {
                                            if (existingInfo.LayerInfo[j].IsInCoreBoundary)
                                            {
                                                isInterior = true;
                                            }
                                            var csll = existingInfo.LayerInfo[j].FindInType(hostType);

                                            if (csll != null)
                                            {
                                                if (isInterior && existingInfo.LayerInfo[j].IsInCoreBoundary == false)
                                                {
                                                    break;
                                                }

                                                if (FrameLayerTypeUtils.IsFraming(existingInfo.LayerInfo[j].FramingLayerType))
                                                {
                                                    options.Add(csll);
                                                    break;
                                                }
                                            }

                                        }

                                        break;
                                    }
                                    else
                                    {
                                        options.Add(csl);
                                        break;
                                    }



                                }

                                // Exterior selection viewed from the back: the next layer is kept,
                                // and if it is absent or not in the host type, only the selected
                                // layer is kept.
                                if (i + 1 >= existingInfo.LayerInfo.Count)
                                {
                                    break;
                                }
                                var nextOne = existingInfo.LayerInfo[i + 1].FindInType(hostType);
                                if (nextOne == null)
                                    break;
                                options.Add(nextOne);
                                break;
                                
                            }
                        }
                    }
                }

                // Hiding is the complement of options: the beams of every frame whose layer
                // matches none of them, then the parts of every sheathing layer matching none of
                // them.
                if (options.Count > 0)
                {
                    foreach (var option in MainFrame.Frames)
                    {
                        if (!options.Any(x => LayerComparer.IsEqual(MainFrame.FrameHost.Document, option.LayerInfo,
                               x)))
                        {
                            result.AddRange(option.GetAllFrameBeams(MainFrame.FrameHost.Document));
                        }
                    }

                    // The pairs are only a lookup table here; the loop runs over sheetingLayers,
                    // and a layer without a pair adds nothing.
                    if (sheetingParts != null && sheetingParts.Count > 0)
                    {
                        foreach (var sheeting in sheetingLayers)
                        {
                            if (!options.Any(x => LayerComparer.IsEqual(MainFrame.FrameHost.Document, sheeting,
                               x)))
                            {
                                try
                                {
                                    var founded = sheetingParts.Find(x => LayerComparer.IsEqual(MainFrame.FrameHost.Document, sheeting,
                                       x.Item1));
                                    if (founded != null && founded.Item2 != null && founded.Item2.Count > 0)
                                    {
                                        result.AddRange(founded.Item2);
                                    }
                                }
                                catch 
                                {
                                    
                                }

                            }
                        }

                    }

                }

            }
            catch 
            { 
                
            }

            return result;

        }

        /// <summary>
        /// Removes membrane layers in place from the list passed in, so the caller sees them gone
        /// for the rest of that call. Null entries and entries without TmpLayerInfo or Layer are
        /// kept, and any exception is swallowed.
        /// </summary>
        private static void RemoveMembraneLayersToNotInterfareWEithVisibility(HostObjectAttrbutesAndLayerInfo existningType)
        {
            try
            {

                existningType.LayerInfo.RemoveAll(x =>
                {
                    if (x == null)
                    {
                        return false;
                    }

                    return x.TmpLayerInfo?.Layer?.Function == MaterialFunctionAssignment.Membrane;

                });
            }
            catch
            {
            }
        }

        /// <summary>
        /// Chooses the visible layers for a sheathing selection: the selected layer plus every
        /// found layer from it up to and including the core on the side facing the core. It then
        /// returns everything else, and also the assembly elements passing
        /// BeamCreator.IsLinkToConnectedWall when only sheathing stays visible.
        /// </summary>
        private List<Element> GetElementsToHideForSheathingLayers(AssemblyViewConfigItem config)
        {
            var result = new List<Element>();
            try
            {
                var viewType = config.AssemblieViewType;

                var fromLayerType = config.LayerType;

                var hostType = HostObjectUtilities.GetHostObjectType(MainFrame.FrameHost.ParentHost);
                    

                var existingInfo = HostObjectAttrbutesAndLayerInfo.GetLinkInfo(hostType);


                if (existingInfo != null) 
                {
                    existingInfo.Update(hostType, null, null, null, null);
                }

                

                var sheetingLayers = new List<HostObjectLayerConfigVM>();
                var allSheetingParts = new List<Part>();
                var sheetingParts = GetLayersInAssemblyAndTheirParts(existingInfo,
                    out sheetingLayers, out allSheetingParts);


                // Same order as in GetElementsToHideOlderVersion: membranes are removed before the
                // index-based walks.
                RemoveMembraneLayersToNotInterfareWEithVisibility(existingInfo);

                // Top and left handling is the same as in GetElementsToHideOlderVersion, including
                // the Sheeting2 plus Sheeting merge.
                if (AssemblyViewTypeUtiltes.IsTopBasedViewByFrameHost(viewType) || 
                    AssemblyViewTypeUtiltes.IsLeftBasedView(viewType))
                {
                    if (AssemblyViewTypeUtiltes.IsTopBasedViewFromTopByFrameHost(viewType)|| AssemblyViewTypeUtiltes.IsLeftBasedViewFromLeft(viewType))
                    {
                        ElementsToHide = GetElementsToHidee(config);

                        if (ElementsToHide == null)
                        {
                            return result;
                        }

                        if (FrameLayerTypeUtils.IsSheathing(fromLayerType))
                        {
                            var list = ElementsToHide[fromLayerType].ToList();

                            if (fromLayerType == FrameLayerType.Sheeting2 && ElementsToHide.ContainsKey(FrameLayerType.Sheeting))
                            {
                                list.AddRange(ElementsToHide[FrameLayerType.Sheeting]);
                            }

                            return list;
                        }

                        return ElementsToHide[fromLayerType];
                    }


                    ElementsToHideInversed = GetElementsToHidee(config, true);

                   
                    if (ElementsToHideInversed == null || !ElementsToHideInversed.ContainsKey(fromLayerType))
                    {
                        return result;
                    }

                    if (fromLayerType == FrameLayerType.Sheeting2)
                    {
                        var list = ElementsToHideInversed[fromLayerType].ToList();

                        if (ElementsToHideInversed.ContainsKey(FrameLayerType.Sheeting))
                        {
                            list.AddRange(ElementsToHideInversed[FrameLayerType.Sheeting]);
                        }

                        return list;
                    }

                    return ElementsToHideInversed[fromLayerType];

                }



                var options = new List<CompoundStructureLayerInfo>();
                // Kept in step with options, one entry per Add, so it records the type of each
                // visible layer for the sheathing-only test at the end.
                var optionTypes = new List<FrameLayerType>();
                if (AssemblyViewTypeUtiltes.IsFrontBasedViewFromFrontByFrameHost(viewType))
                {
                    for (int i = 0; i < existingInfo.LayerInfo.Count; i++)
                    {
                        var layer = existingInfo.LayerInfo[i];
                        // As in the other method, config.LayerNumber is used only for the selected
                        // layer's lookup in the front walk.
                        var getLayer = layer.FindInType(hostType, config.LayerNumber);
                        if (getLayer != null)
                        {
                            if (layer.FramingLayerType == fromLayerType)
                            {

                                options.Add(getLayer);
                                optionTypes.Add(layer.FramingLayerType);

                                // A selected sheathing layer inside the core is kept alone, which
                                // later makes every type in optionTypes sheathing.
                                if (layer.IsInCoreBoundary)
                                {
                                    break;
                                }



                                // Exterior selection keeps every found layer after it up to and
                                // including the core. Example: with [S1 exterior, F exterior, C
                                // core, S2 interior], selecting S1 keeps F (no core yet) and C
                                // (core), and S2 stops the scan because the core was passed, so S2
                                // is hidden.
                                if (layer.IsExteriorFromCore)
                                {
                                    if (i + 1 >= existingInfo.LayerInfo.Count)
                                    {
                                        break;
                                    }

                                    var isInterior = false;
                                        for (var j = i + 1; j < existingInfo.LayerInfo.Count; j++)
                                        {
                                            if (existingInfo.LayerInfo[j].IsInCoreBoundary)
                                            {
                                                isInterior = true;
                                            }
                                            var csl = existingInfo.LayerInfo[j].FindInType(hostType);

                                            if (csl != null)
                                            {
                                                if (isInterior && existingInfo.LayerInfo[j].IsInCoreBoundary == false)
                                                {
                                                    break;
                                                }

                                              
                                                    // Unlike the older walk, every layer in between is
                                                    // kept, sheathing or framing, not just the first
                                                    // framing layer.
                                                    options.Add(csl);
                                                optionTypes.Add(existingInfo.LayerInfo[j].FramingLayerType);
                                            }

                                        }

                                        break;

                                }

                                // Non-exterior selection scans backward from i-1 with the same
                                // rule: keep every found layer until the first non-core layer
                                // after the core.
                                if (i - 1 < 0)
                                {
                                    break;
                                }
                                var isInterior2 = false;
                                for (var j = i - 1; j >= 0; j--)
                                {
                                    if (existingInfo.LayerInfo[j].IsInCoreBoundary)
                                    {
                                        isInterior2 = true;
                                    }
                                    var csl = existingInfo.LayerInfo[j].FindInType(hostType);

                                    if (csl != null)
                                    {
                                        if (isInterior2 && existingInfo.LayerInfo[j].IsInCoreBoundary == false)
                                        {
                                            break;
                                        }

                                        options.Add(csl);
                                        optionTypes.Add(existingInfo.LayerInfo[j].FramingLayerType);
                                    }

                                }

                                break;
                                
                            }
                        }
                    }
                }
                else if (AssemblyViewTypeUtiltes.IsFrontBasedViewFromBackByFrameHost(viewType))
                {
                    // Back view: mirrored walk from the end, without config.LayerNumber.
                    for (int i = existingInfo.LayerInfo.Count - 1; i >= 0; i--)
                    {
                        var layer = existingInfo.LayerInfo[i];
                        var getLayer = layer.FindInType(hostType);
                        if (getLayer != null)
                        {
                            if (layer.FramingLayerType == fromLayerType)
                            {

                                options.Add(getLayer);
                                optionTypes.Add(layer.FramingLayerType);

                                if (layer.IsInCoreBoundary)
                                {
                                    break;
                                }

                                // Non-exterior selection scans downward toward index 0; at i = 0
                                // the loop does not run and only the selected layer is kept.
                                if (!layer.IsExteriorFromCore)
                                {
                                    var isInterior = false;
                                        for (var j = i - 1; j >= 0; j--)
                                        {
                                            if (existingInfo.LayerInfo[j].IsInCoreBoundary)
                                            {
                                                isInterior = true;
                                            }
                                            var csll = existingInfo.LayerInfo[j].FindInType(hostType);

                                            if (csll != null)
                                            {
                                                if (isInterior && existingInfo.LayerInfo[j].IsInCoreBoundary == false)
                                                {
                                                    break;
                                                }

                                              
                                                    options.Add(csll);
                                                optionTypes.Add(existingInfo.LayerInfo[j].FramingLayerType);
                                            }

                                        }

                                        // Ends the outer walk, so the exterior-side scan below
                                        // runs only for exterior selections.
                                        break;



                                }

                                // Exterior selection viewed from the back scans upward from i+1
                                // until the first non-core layer after the core.
                                if (i + 1 >= existingInfo.LayerInfo.Count)
                                {
                                    break;
                                }

                                var isInterior2 = false;
                                for (var j = i + 1; j < existingInfo.LayerInfo.Count; j++)
                                {
                                    if (existingInfo.LayerInfo[j].IsInCoreBoundary)
                                    {
                                        isInterior2 = true;
                                    }
                                    var csl = existingInfo.LayerInfo[j].FindInType(hostType);

                                    if (csl != null)
                                    {
                                        if (isInterior2 && existingInfo.LayerInfo[j].IsInCoreBoundary == false)
                                        {
                                            break;
                                        }

                                        options.Add(csl);
                                        optionTypes.Add(existingInfo.LayerInfo[j].FramingLayerType);
                                    }

                                }

                                break;
                                
                            }
                        }
                    }
                }

                if (options.Count > 0)
                {
                    // options and optionTypes grow together, so All runs over a non-empty list
                    // here; it is true when no non-sheathing layer stays visible, as with a
                    // selected sheathing layer inside the core.
                    var isJustFromLayerNeeded = optionTypes.All(x => FrameLayerTypeUtils.IsSheathing(x));

                    if (isJustFromLayerNeeded && _assembly != null)
                    {
                        // These assembly elements are added for hiding on top of the beams and
                        // parts from the loops below.
                        result.AddRange(_assembly.GetAllAssemblyElements().Where(BeamCreator.IsLinkToConnectedWall));
                    }

                    // Each frame on a layer that matches none of the visible layers has all of its
                    // beams hidden.
                    foreach (var frame in MainFrame.Frames)
                    {

                        if (!options.Any(x => LayerComparer.IsEqual(MainFrame.FrameHost.Document, frame.LayerInfo,
                               x)))
                        {
                            result.AddRange(frame.GetAllFrameBeams(MainFrame.FrameHost.Document));

                        }
                    }

                    // The parts of a sheathing layer are hidden only when that layer matches no
                    // visible layer, and the pairs are used only to look them up.
                    if (sheetingParts != null && sheetingParts.Count > 0)
                    {
                        foreach (var sheeting in sheetingLayers)
                        {
                            if (!options.Any(x => LayerComparer.IsEqual(MainFrame.FrameHost.Document, sheeting,
                               x)))
                            {
                                try
                                {
                                    // Find takes the first pair whose layer matches, so only that
                                    // pair's parts are added.
                                    var founded = sheetingParts.Find(x => LayerComparer.IsEqual(MainFrame.FrameHost.Document, sheeting,
                                       x.Item1));
                                    if (founded != null && founded.Item2 != null && founded.Item2.Count > 0)
                                    {
                                        result.AddRange(founded.Item2);
                                    }
                                }
                                catch 
                                {
                                    
                                }

                            }
                        }

                    }

                }

            }
            catch 
            { 
                
            }

            return result;

        }

        /// <summary>
        /// Returns, for each layer that FrameAssemblyUtilities selects for the assembly, the pair
        /// of that layer and its parts on the parent host. The sheathing layer list comes back
        /// through the out argument, and the host's parts through allParts. Any failure returns the
        /// pairs found so far.
        /// </summary>
        private List<Tuple<CompoundStructureLayerInfo, List<Part>>> 
            GetLayersInAssemblyAndTheirParts(HostObjectAttrbutesAndLayerInfo existningType, out List<HostObjectLayerConfigVM> sheetingLayersVM, out List<Part> allParts)
        {

            // Both out values are assigned before the try, so they are set even when a later call
            // throws.
            allParts = new List<Part>();
            var result = new List<Tuple<CompoundStructureLayerInfo, List<Part>>>();
            sheetingLayersVM = new List<HostObjectLayerConfigVM>();

            try
            {


                // The out argument replaces sheetingLayersVM with the list from
                // GetLayersToAddToAssembly; the callers later iterate it to choose which parts to
                // hide.
                var options = FrameAssemblyUtilities.GetLayersToAddToAssembly(existningType, HostObjectUtilities.GetHostObjectType(MainFrame.FrameHost.ParentHost), out sheetingLayersVM);

                if (options != null && options.Count > 0)
                {

                    // All parts of the parent host; with none, the result stays empty and allParts
                    // holds whatever GetAllParts returned.
                    allParts = AssemblyPartsByConfigUtilities.GetAllParts(MainFrame.FrameHost.ParentHost);

                    if (allParts != null && allParts.Count > 0)
                    {
                        // Pairs every layer of the parent host with its parts, passing the
                        // BottomToTop flag of Fv; only pairs whose layer matches one of options
                        // are kept.
                        var partsBinded = HostObjectProfileUtilities.BindLayersWithParts(HostObjectProfileUtilities.GetAllLayers(MainFrame.FrameHost.ParentHost),
                            allParts, MainFrame.FrameHost.Fv.BottomToTop);

                        foreach (var layerToAdd in options)
                        {
                            try
                            {
                                // Find keeps the first matching pair per layer, and an exception
                                // while matching one layer skips only that layer.
                                var binded = partsBinded.Find(x => x.Item1.EqualsTo(layerToAdd));

                                if (binded != null)
                                {
                                    result.Add(binded);
                                }
                            }
                            catch 
                            {
                                
                            }

                        }
                    }
                }
            }
            catch 
            {
                
            }

            // Each tuple is the pair from partsBinded itself, and it holds the layer together with
            // the parts bound to it.
            return result;

        }



    }
}
