using LanmeNo.ElementUtils.WallUtils;
using LanmeNo.Utilities.SerializationUtils;

namespace LanmeNo.Revit.Extentions.BID.WallSplits
{
	/// <summary>
	/// What WallSplitPersistance keeps on a wall in its extensible-storage entity: the schema
	/// version and, per wall end, the split made there (stored as XML text).
	/// </summary>
	public class WallSplitPersitInformation
	{
		public double SchemaVersion = 1;

		public SerializableDictionary<WallEndType, WallSplitPersitInfo> WallEndsSplits = new SerializableDictionary<WallEndType, WallSplitPersitInfo>();
	}
}
