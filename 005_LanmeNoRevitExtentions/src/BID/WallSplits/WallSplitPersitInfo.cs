namespace LanmeNo.Revit.Extentions.BID.WallSplits
{
	/// <summary>
	/// The split kept for one wall end in WallSplitPersitInformation.WallEndsSplits. No caller
	/// reads or writes a member of it yet, so it carries none.
	/// </summary>
	public class WallSplitPersitInfo
	{
	}
}
