/*
 * Builds the BTLx raw part of a raw sheathing board, with the sheathing parts nested on it.
 */
namespace LanmeNo.CncWood.Service.CncDataFormat.Implementations.Btlx;

public interface ISheathingRawpartProvider
{
	BTLxXml.RawPartType Provide(SheathingRawpartProviderArgs args);
}
