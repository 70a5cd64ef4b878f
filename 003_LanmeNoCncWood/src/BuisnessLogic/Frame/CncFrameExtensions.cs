/*
 * Narrows a frame's layers to an export scope or a minimum thickness, then prepares the remaining
 * list around its core, the first main layer that has main elements. Layers before the core run
 * outward toward index 0, and layers after it run outward toward the end. Linking, numbering and
 * plane setup each locate the core the same way, so they agree on the split. The nail-to search
 * follows the inner links, so linking must run first.
 */
using LanmeNo.CncWood.Service.Frame.LayeredFrame;
using System.Collections.Generic;
using LanmeNo.CollectionExtensions;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using Autodesk.Revit.DB;
using ConfigurationType = LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config.ConfigurationType;

namespace LanmeNo.CncWood.BuisnessLogic.Frame
{

    internal static class CncFrameExtensions
    {
        /// <summary>
        /// AllLayers returns the frame untouched. Any other scope takes the layer list, removes
        /// what falls outside the scope and writes the result back through SetLayers. Scope values
        /// without a case below are written back unfiltered.
        /// </summary>
        public static ICncFrame FilterOutLayers(this ICncFrame frame, ExporteLayersType layerTypes)
        {
            if (layerTypes != ExporteLayersType.All)
            {
                var layers = frame.GetLayers();

                switch (layerTypes)
                {
                    case ExporteLayersType.MainFrame:
                        // Keeps main-frame layers plus any layer whose configuration is an
                        // external layer, whichever side of the core it lies on.
                        layers.RemoveAll(x => x.LayerDesignation != LayerDesignationType.MainFrame && x.FramesConfigType != ConfigurationType.Freestanding);
                        break;
                    case ExporteLayersType.CLTPanel:
                        layers.RemoveAll(x => x.LayerDesignation != LayerDesignationType.MainFrame);
                        break;
                    case ExporteLayersType.MainFrameAndExternalLayers:
                        layers.RemoveAll(x => x.LayerDesignation != LayerDesignationType.MainFrame && !x.IsExteriorFromCore);
                        break;
                    case ExporteLayersType.MainFrameAndExternalLayersWithoutSiding:
                        // Siding is removed even when it lies outside the core, because the clause
                        // after the OR overrides the exterior test.
                        layers.RemoveAll(x => (x.LayerDesignation != LayerDesignationType.MainFrame && !x.IsExteriorFromCore) || x.LayerDesignation == LayerDesignationType.HorizontalSiding || x.LayerDesignation == LayerDesignationType.VerticalSiding);
                        break;
                    case ExporteLayersType.MainFrameAndInternalLayers:
                        layers.RemoveAll(x => x.LayerDesignation != LayerDesignationType.MainFrame && x.IsExteriorFromCore);
                        break;
                    case ExporteLayersType.MainFrameAndInternalLayersWithoutSiding:
                        layers.RemoveAll(x => (x.LayerDesignation != LayerDesignationType.MainFrame && x.IsExteriorFromCore) || x.LayerDesignation == LayerDesignationType.HorizontalSiding || x.LayerDesignation == LayerDesignationType.VerticalSiding);
                        break;
                    case ExporteLayersType.MainFrameAndExternalAndInternalLayersWithoutSiding:
                        layers.RemoveAll(x => x.LayerDesignation == LayerDesignationType.HorizontalSiding || x.LayerDesignation == LayerDesignationType.VerticalSiding);
                        break;
                    case ExporteLayersType.SheetingPanels:
                        layers.RemoveAll(x => x.LayerDesignation != LayerDesignationType.Sheathing);
                        break;
                    case ExporteLayersType.PanelingPanels:
                        layers.RemoveAll(x => x.LayerDesignation != LayerDesignationType.Panel);
                        break;
                    case ExporteLayersType.MainFrameAndSheathing:
                    case ExporteLayersType.SheathingWithCuts:
                        // Both scopes keep the same set: main frame, sheathing and panel layers.
                        layers.RemoveAll(x => x.LayerDesignation != LayerDesignationType.MainFrame && x.LayerDesignation != LayerDesignationType.Sheathing && x.LayerDesignation != LayerDesignationType.Panel);
                        break;
                }
                frame.SetLayers(layers);
            }

            return frame;
        }

        /// <summary>
        /// Only strictly thinner layers are removed. A thickness of 12 against a minimum of 12
        /// stays, and 11.9 goes.
        /// </summary>
        public static ICncFrame FilterOutLayers(this ICncFrame frame, double minimalLayerThickness)
        {
            var layers = frame.GetLayers();

            layers.RemoveAll(x => x.Thickness < minimalLayerThickness);

            frame.SetLayers(layers);

            return frame;
        }

        /// <summary>
        /// Links each layer to its neighbours toward and away from the core. Before the core, inner
        /// means the next higher index; after it, the next lower one. With five layers and the core
        /// at 2, layer 1 links inner 2 and outer 0, layer 0 gets no outer link, and layer 3 links
        /// inner 2 and outer 4. The core gets no links. When no core is found, FindIndex gives -1,
        /// so the whole list is linked as one side starting at index 0.
        /// </summary>
        public static void AssignInnerOuterLayer(this List<FrameLayerM> layers)
        {
            var mainLayerIndex = layers.FindIndex(x => x.IsMain && x.LayerMainElements.IsNotEmpty());
            if (mainLayerIndex > 0)
            {
                for (int i = mainLayerIndex - 1; i >= 0; i--)
                {
                    if (i + 1 < layers.Count)
                    {
                        layers[i].NextInnerLayer = layers[i + 1];
                    }
                    if (i - 1 >= 0)
                    {
                        layers[i].NextOuterLayer = layers[i - 1];
                    }
                }
            }

            if (mainLayerIndex + 1 <= layers.Count)
            {
                for (int i = mainLayerIndex + 1; i < layers.Count; i++)
                {
                    if (i + 1 < layers.Count)
                    {
                        layers[i].NextOuterLayer = layers[i + 1];
                    }
                    if (i - 1 >= 0)
                    {
                        layers[i].NextInnerLayer = layers[i - 1];
                    }
                }
            }
        }

        /// <summary>
        /// Walks inward through NextInnerLayer and returns the first layer that has elements and is
        /// either main or nailable by designation. The core check tests LayerElements, not the
        /// LayerMainElements used to locate the core. Because linking leaves the core without an
        /// inner link, the walk stops there. It returns null when the chain runs out or any step
        /// throws.
        /// </summary>
        public static FrameLayerM FindInnerFramedNailToLayer(this FrameLayerM layer)
        {
            try
            {
                if (layer.IsMain && layer.LayerElements.IsNotEmpty()) 
                    return layer;

                if (layer.ValidForNailingByDesignation() && layer.LayerElements.IsNotEmpty())
                    return layer;
                else if (layer.NextInnerLayer != null)
                    return layer.NextInnerLayer.FindInnerFramedNailToLayer();
            }
            catch (System.Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Layers with no designation, insulation, membranes, nailer markings, sheathing, panels
        /// and siding are not nail targets, so the search passes through them toward the core.
        /// </summary>
        private static bool ValidForNailingByDesignation(this FrameLayerM layer)
        {
            return layer.LayerDesignation != LayerDesignationType.Invalid
                && layer.LayerDesignation != LayerDesignationType.Insulation
                && layer.LayerDesignation != LayerDesignationType.Membrane
                && layer.LayerDesignation != LayerDesignationType.NailersMarking
                && layer.LayerDesignation != LayerDesignationType.Sheathing
                && layer.LayerDesignation != LayerDesignationType.Panel
                && layer.LayerDesignation != LayerDesignationType.HorizontalSiding
                && layer.LayerDesignation != LayerDesignationType.VerticalSiding;
        }

        /// <summary>
        /// Numbers layers from 1 outward on each side of the core, restarting for the second side,
        /// and gives sheathing its own count. With the core at 3 and layers 2, 1, 0 being
        /// sheathing, insulation and sheathing, IndexFromCore becomes 1, 2, 3.
        /// SheathinIndexFromCore becomes 1 for layer 2 and 2 for layer 0. The core stays
        /// unnumbered.
        /// </summary>
        public static void AssignLayerIndexFromCore(this List<FrameLayerM> layers)
        {
            var mainLayerIndex = layers.FindIndex(x => x.IsMain && x.LayerMainElements.IsNotEmpty());
            var indexCounter = 1;
            var secondIndexCounter = 1;
            if (mainLayerIndex > 0)
            {
                for (int i = mainLayerIndex - 1; i >= 0; i--)
                {
                    if (layers[i].IsSheating())
                    {
                        layers[i].SheathinIndexFromCore = secondIndexCounter;
                        secondIndexCounter++;
                    }
                    
                    layers[i].IndexFromCore = indexCounter;
                    indexCounter++;                   
                    
                }
            }

            indexCounter = 1;
            secondIndexCounter = 1;
            if (mainLayerIndex + 1 <= layers.Count)
            {
                for (int i = mainLayerIndex + 1; i < layers.Count; i++)
                {
                    if (layers[i].IsSheating())
                    {
                        layers[i].SheathinIndexFromCore = secondIndexCounter;
                        secondIndexCounter++;
                    }
                    layers[i].IndexFromCore = indexCounter;
                    indexCounter++;
                }
            }
        }

        public static void DefineInnerOuterPlanes(this List<FrameLayerM> layers, ICncFrame frame)
        {
            var mainLayerIndex = layers.FindIndex(x => x.IsMain && x.LayerMainElements.IsNotEmpty());
            for (int i = 0; i < layers.Count; i++)
            {
                // The direction points away from the core: the frame normal for exterior layers
                // and its reverse for interior ones.
                var normalDirectionVector = layers[i].IsExteriorFromCore ?
                    frame.GetFrameVectors().Normal : frame.GetFrameVectors().Normal.Negate();

                // A flipped export reverses the direction for the core layer only.
                if (i == mainLayerIndex && frame.ExportFlipped)
                {
                    normalDirectionVector = normalDirectionVector.Negate();
                }

                // After ordering along the direction, the first plane becomes the core-side plane
                // facing back toward the core, and the second becomes the far-side plane facing
                // outward.
                var orderedPlanes = new List<Plane>() { layers[i].PI, layers[i].PE }.OrderPlanes(normalDirectionVector);
                layers[i].InternalFromCoreP = orderedPlanes[0].Origin.NewPlane(normalDirectionVector.Negate());
                layers[i].ExternalFromCoreP = orderedPlanes[1].Origin.NewPlane(normalDirectionVector);

                // Every layer shares one curve orientation: the frame normal, reversed for flipped
                // exports. It sits on the ExternalFromCoreP origin for exterior layers and on the
                // InternalFromCoreP origin otherwise.
                var vectorDirectionNormal = frame.ExportFlipped ? frame.GetFrameVectors().Normal.Negate() : frame.GetFrameVectors().Normal;
                layers[i].CurvesParsingPlane = layers[i].IsExteriorFromCore ?
                    layers[i].ExternalFromCoreP.Origin.NewPlane(vectorDirectionNormal) :
                      layers[i].InternalFromCoreP.Origin.NewPlane(vectorDirectionNormal);
            }
        }      
    }
}
