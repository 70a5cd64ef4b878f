/*
 * Builds a part of format type T either from beam provider arguments or, as a siding trimming
 * outline part, from a host and one of its siding layers.
 */
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;

namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Interfaces;

public interface IBeamAsPartProvider<T>
{
	T Provide(BeamAsPartProviderArgs args);
	T CreateSidingTrimmingOutlinePart(IParsedHost frame, IParsedSidingLayer sidingLayer);
}
