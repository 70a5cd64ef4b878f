/*
 * FormatDataForPersistance receives every parsed host. PersistData takes no input, so it can only
 * write state the implementation already holds. Both methods return success as a bool.
 */
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;

namespace LanmeNo.CncWood.Service.CncDataFormat;

public interface ICncFormat
{
	bool FormatDataForPersistance(List<IParsedHost> parsedFrames);
	bool PersistData();
}
