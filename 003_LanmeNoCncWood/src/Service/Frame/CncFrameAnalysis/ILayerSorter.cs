/*
 * Returns the layers as an ordered list of FrameLayerM; the document container comes in through
 * the settable DocH.
 */
using LanmeNo.CncWood.Service.Frame.LayeredFrame;
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.ElementExtentions;

namespace LanmeNo.CncWood.Service.Frame.CncFrameAnalysis;

public interface ILayerSorter
{
	DocumentContainer DocH { get; set; }

	List<FrameLayerM> SortLayers(List<FrameLayerM> layers);
}
