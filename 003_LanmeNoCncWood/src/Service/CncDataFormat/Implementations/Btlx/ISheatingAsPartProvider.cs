/*
 * Builds BTLx PartType entries for sheathing, either from provider arguments or as a nailing
 * outline part for one layer of a host.
 */
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;

namespace LanmeNo.CncWood.Service.CncDataFormat.Implementations.Btlx;

public interface ISheatingAsPartProvider
{
	BTLxXml.PartType Provide(SheatingAsPartProviderArgs args);
	BTLxXml.PartType CreateSheathingNailingOutlinePart(IParsedHost parsedHost, IParsedLayer layer);
}
