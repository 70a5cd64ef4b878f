/*
 * Extension tests that sort ArrayFromTopBottom values into from-top and from-bottom groups, each
 * pairing a plain value with its FromHigherElementInPair variant. FromMiddle counts only in
 * IsFromBottomWithCenter, so IsFromTop and IsFromBottom both return false for it.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Forms.MarkupExtensions;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
	/// <summary>
	/// Options for whether studs are measured from the bottom or top of the wall.
	/// </summary>							
	public static class ArrayFromTopBottomUtils {
		public static bool IsFromTop(this ArrayFromTopBottom enu) {
			return enu== ArrayFromTopBottom.FromHigherElementInPairFromTop || enu== ArrayFromTopBottom.FromTop;
		}
		public static bool IsFromBottom(this ArrayFromTopBottom enu) {
			return enu== ArrayFromTopBottom.FromHigherElementInPairFromBottom || enu== ArrayFromTopBottom.FromBottom;
		}
		/// <summary>
		/// Same as IsFromBottom, plus FromMiddle.
		/// </summary>
		public static bool IsFromBottomWithCenter(this ArrayFromTopBottom enu) {
			return enu.IsFromBottom() || enu == ArrayFromTopBottom.FromMiddle;
		}
	}
	
}
