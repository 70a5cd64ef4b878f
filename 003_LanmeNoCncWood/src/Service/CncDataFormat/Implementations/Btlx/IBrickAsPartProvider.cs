/*
 * Builds the BTLx part of an analysed brick of a layer.
 */
namespace LanmeNo.CncWood.Service.CncDataFormat.Implementations.Btlx;

public interface IBrickAsPartProvider
{
	BTLxXml.PartType Provide(BrickAsPartProviderArgs item);
}
