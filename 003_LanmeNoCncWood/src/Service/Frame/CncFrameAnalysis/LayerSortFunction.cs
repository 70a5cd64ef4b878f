/*
 * Assigns each frame layer's LayerIndex in place and returns the same list. The main layer is the
 * first one marked main that has main elements, and it is numbered 0. The other layers are
 * numbered outward from it in counting schemes that differ by sorter. Three of the sorters show a
 * warning when the main layer's position or the exterior counter exceeds 10. The void sorter
 * leaves the indices as they are.
 */
using System.Collections.Generic;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.FramingExtensions4D.Classes;
using LanmeNo.CollectionExtensions;
using Ac.Mui;
using LanmeNo.Utilities;

namespace LanmeNo.CncWood.Service.Frame.CncFrameAnalysis
{
    using System;
    using System.Linq;
    using System.Windows.Forms;

    using LanmeNo.CncWood.BuisnessLogic.Frame;
    using LanmeNo.CncWood.Service.Frame.CncFrameAnalysis.Interfaces;
    using LanmeNo.CncWood.Service.Frame.LayeredFrame;
    using LanmeNo.ElementExtentions;

    /// <summary>
    /// Exterior layers count up from 1 and interior layers count down from the main layer's
    /// position. For example, [interior A, interior B, main C, exterior D, exterior E] gives A=2,
    /// B=1, C=0, D=1, E=2.
    /// </summary>
    public class LayerSorterPliPla : ILayerSorter
    {
        public DocumentContainer DocH { get; set; }

        public bool NumberByHost { get; set; } = true;

        public List<FrameLayerM> SortLayers(List<FrameLayerM> layers)
        {
            // If no layer qualifies, the value is -1, and interior numbering then starts at -1.
            int indexMainLayer = layers.FindIndex(x => x.IsMain && x.LayerMainElements.IsNotEmpty());

            int nrExterior = 1;
            int nrInterior = indexMainLayer;

            for (int i = 0; i < layers.Count; i++)
            {
                if (layers[i].IsMain && i == indexMainLayer && layers[i].LayerMainElements.IsNotEmpty())
                {
                    layers[i].LayerIndex = 0;
                    continue;
                }

                layers[i].LayerIndex = layers[i].IsExteriorFromCore ?
                    nrExterior :
                    nrInterior;

                if (layers[i].IsExteriorFromCore)
                {
                    nrExterior++;
                }
                else
                {
                    nrInterior--;
                }
            }

            // When not numbering by host, layers after the main one are renumbered 1, 2, … going
            // outward, and so are layers before it, going toward index 0. Layers without main
            // elements are skipped and keep their first-pass index.
            if (!this.NumberByHost)
            {
                if (indexMainLayer + 1 < layers.Count)
                {
                    nrExterior = 1;
                    for (int i = indexMainLayer + 1; i < layers.Count; i++)
                    {
                        if (layers[i].LayerMainElements.IsNullOrEmptyIList())
                        {
                            continue;
                        }

                        layers[i].LayerIndex = nrExterior;

                        nrExterior++;
                    }
                }

                if (indexMainLayer - 1 >= 0)
                {
                    nrInterior = 1;

                    for (int i = indexMainLayer - 1; i >= 0; i--)
                    {
                        if (layers[i].LayerMainElements.IsNullOrEmptyIList())
                        {
                            continue;
                        }

                        layers[i].LayerIndex = nrInterior;

                        nrInterior++;
                    }
                }
            }

            // After the loops nrExterior is one past the last number given, so ten exterior layers
            // already raise the warning.
            if (indexMainLayer > 10 || nrExterior > 10)
            {
                MessageBoxUtilities.ShowMessage1(Localization.GetString("messageLayersCountExitsBounds"), MessageBoxIcon.Warning, true, false);
            }

            return layers;
        }
    }

    public class LayerSorterPliPlaWithStartingNumber : ILayerSorter
    {
        public DocumentContainer DocH { get; set; }

        public int StartingNrInterior { get; set; } = 1;

        public int StartingNrExterior { get; set; } = 1;

        /// <summary>
        /// Both counters start from the configured values and continue across both passes. Layers
        /// before the main one are walked toward index 0 first, then layers after it toward the
        /// end. With no main layer, the second loop starts at 0 and numbers every layer in list
        /// order.
        /// </summary>
        public List<FrameLayerM> SortLayers(List<FrameLayerM> layers)
        {
            // Any exception is swallowed and the list is returned, possibly only partly
            // renumbered.
            try
            {
                int indexMainLayer = layers.FindIndex(x => x.IsMain && x.LayerMainElements.IsNotEmpty());
                int nrExterior = this.StartingNrExterior;
                int nrInterior = this.StartingNrInterior;

                if (indexMainLayer >= 0)
                {
                    layers[indexMainLayer].LayerIndex = 0;
                }

                if (indexMainLayer > 0)
                {
                    for (int i = indexMainLayer - 1; i >= 0; i--)
                    {
                        layers[i].LayerIndex = layers[i].IsExteriorFromCore ?
                            nrExterior :
                            nrInterior;

                        if (layers[i].IsExteriorFromCore)
                        {
                            nrExterior++;
                        }
                        else
                        {
                            nrInterior++;
                        }
                    }
                }

                if (indexMainLayer + 1 <= layers.Count)
                {
                    for (int i = indexMainLayer + 1; i < layers.Count; i++)
                    {
                        layers[i].LayerIndex = layers[i].IsExteriorFromCore ?
                            nrExterior :
                            nrInterior;

                        if (layers[i].IsExteriorFromCore)
                        {
                            nrExterior++;
                        }
                        else
                        {
                            nrInterior++;
                        }
                    }
                }

                if (indexMainLayer > 10 || nrExterior > 10)
                {
                    MessageBoxUtilities.ShowMessage1(Localization.GetString("messageLayersCountExitsBounds"), MessageBoxIcon.Warning, true, false);
                }
            }
            catch (Exception)
            {
            }

            return layers;
        }
    }

    /// <summary>
    /// Exterior layers count up from 1 and interior layers count down from -1, so the sign tells
    /// the side. For example, [interior A, main B, interior C, exterior D] gives A=-1, B=0, C=-2,
    /// D=1.
    /// </summary>
    public class LayerSorterPliPlaBTL : ILayerSorter
    {
        public DocumentContainer DocH { get; set; }

        public List<FrameLayerM> SortLayers(List<FrameLayerM> layers)
        {
            int indexMainLayer = layers.FindIndex(x => x.IsMain && x.LayerMainElements.IsNotEmpty());

            int nrExterior = 1;
            int nrInterior = -1;

            if (indexMainLayer >= 0)
            {
                layers[indexMainLayer].LayerIndex = 0;
            }

            if (indexMainLayer > 0)
            {
                for (int i = indexMainLayer - 1; i >= 0; i--)
                {
                    layers[i].LayerIndex = layers[i].IsExteriorFromCore ?
                        nrExterior :
                        nrInterior;

                    if (layers[i].IsExteriorFromCore)
                    {
                        nrExterior++;
                    }
                    else
                    {
                        nrInterior--;
                    }
                }
            }

            if (indexMainLayer + 1 <= layers.Count)
            {
                for (int i = indexMainLayer + 1; i < layers.Count; i++)
                {
                    layers[i].LayerIndex = layers[i].IsExteriorFromCore ?
                        nrExterior :
                        nrInterior;

                    if (layers[i].IsExteriorFromCore)
                    {
                        nrExterior++;
                    }
                    else
                    {
                        nrInterior--;
                    }
                }
            }

            if (indexMainLayer > 10 || nrExterior > 10)
            {
                MessageBoxUtilities.ShowMessage1(Localization.GetString("messageLayersCountExitsBounds"), MessageBoxIcon.Warning, true, false);
            }

            // Runs after all indices are set, so it sees the final numbering.
            layers.AssignInnerOuterLayer();
            return layers;
        }
    }

    /// <summary>
    /// Keeps the input order and indices unchanged, for callers that need no renumbering.
    /// </summary>
    public class LayerSorterVoid : ILayerSorter
    {
        public DocumentContainer DocH { get; set; }

        public List<FrameLayerM> SortLayers(List<FrameLayerM> layers)
        {
            return layers;
        }
    }
}
