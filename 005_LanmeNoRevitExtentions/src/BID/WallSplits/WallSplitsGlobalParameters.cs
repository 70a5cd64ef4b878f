using System.ComponentModel.DataAnnotations;

namespace LanmeNo.Revit.Extentions.BID.WallSplits
{
	/// <summary>
	/// clase donde se guardan los valores de schema
	/// </summary>
	public static class WallSplitsGlobalParameters
	{
		public const string SchemaField = "WallSplitsInformation";
		public const string SchemaName = "tools4Revit_WallSplitsSchema";

		public static string SchemaGuid = "50FD6FBB-B490-4D92-A9FA-AEA91372C018";

	}
}
