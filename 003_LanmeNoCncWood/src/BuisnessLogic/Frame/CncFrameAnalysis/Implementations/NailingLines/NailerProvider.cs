/*
 * Chooses the nailing-line generator for one sheathing layer from its configuration. It returns an
 * empty provider whenever no rule applies or an exception occurs.
 */
using LanmeNo.ElementExtentions;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.CncNailing;
using LanmeNo.Utilities;

namespace LanmeNo.CncWood.BuisnessLogic.Frame.CncFrameAnalysis.Implementations.NailingLines
{
    public class NailerProvider : INailerProvider
    {
        private readonly DocumentContainer _docH;

        public NailerProvider(DocumentContainer docH)
        {
            _docH = docH;
        }

        public INailingLinesProvider Provide(NailerProviderArgs item)
        {
            try
            {
                // A family source takes priority over every other setting.
                if (item.Config.Source == NailingLinesSource.Family)
                {
                    return new NailingByNailLinesFamily(_docH);
                }

                if (item.Config.SheatNailing != SheatNailingType.None)
                {
                    var layerIndex = item.LayerIndex;
                    // Per-layer values are read only for layers 1 to 3, so the index is clamped: 0
                    // reads layer 1 and 5 reads layer 3.
                    if (layerIndex < 1)
                    {
                        layerIndex = 1;
                    }
                    else if (layerIndex > 3)
                    {
                        layerIndex = 3;
                    }

                    //IsContour
                    if (!item.Config.GetLayerValue(NailingLineOffsetType.IsContour, layerIndex).IsDoublesEqual(1.0))
                    {
                        switch (item.Config.SheatNailing)
                        {
                            case SheatNailingType.To4LayersBeams:
                            case SheatNailingType.To5LayersBeams:
                                return new NailingToBeamsProvider(_docH, item.Config.SheatNailing);

                            case SheatNailingType.None:
                            default:
                                break;
                        }
                    }
                    else
                    {
                        return new NailingBySheatsContourProvider(_docH);
                    }
                }
            }
            catch
            {
            }

            // Reached for SheatNailing None, an unmatched nailing type or an exception.
            return new NailingProviderEmpty();
        }
    }
}
