/*
 * Provides localized captions and grouping tests for NoggingPlacementLimits, along with the
 * NoggingLimits settings. Those settings hold the chosen limit, an allowed opening-width range and
 * a distance for joining nearby openings. AllowLength applies the width range only for the
 * opening-only limits. IsJoinOpeningsEnabled requires SkipOpenings or OnlyOpenings and a positive
 * distance.
 */
using System.Text;
using LanmeNo.Utilities;
using Ac.Mui;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Forms.MarkupExtensions;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
	/// <summary>
	/// Границы для рассмотрения проемов
	/// </summary>						
	public static class NoggingPlacementLimitsUtils {
		/// <summary>
		/// A value without a case gets a fixed untranslated marker instead of a localized string.
		/// </summary>
		public static string GetCaption (NoggingPlacementLimits enu) {
			switch (enu) {
				case NoggingPlacementLimits.All:
					return Localization.GetString ("globalCaptionPlaceAll");
				case NoggingPlacementLimits.SkipOpenings:
					return Localization.GetString ("globalCaptionSkipOpenings");
				case NoggingPlacementLimits.OnlyOpenings:
					return Localization.GetString ("globalCaptionOnlyOpenings");
				case NoggingPlacementLimits.OnlyWindowsCat:
					return Localization.GetString ("globalCaptionOnlyWindowsCat");
				case NoggingPlacementLimits.OnlyDoorsCat:
					return Localization.GetString ("globalCaptionOnlyDoorsCat");
				case NoggingPlacementLimits.OnlyOpeningsCat:
					return Localization.GetString ("globalCaptionOnlyOpeningsCat");
				default:
					return "-NO TRANSLATION-";
					
			}
		}

		/// <summary>
		/// True for the four opening-only values. UseFromToLimits below tests the same set, but as
		/// a plain static method rather than an extension.
		/// </summary>
		public static bool AllowsOnlyOnSomeKindOfOpening(this NoggingPlacementLimits enu) {
			return enu== NoggingPlacementLimits.OnlyOpenings ||
				enu== NoggingPlacementLimits.OnlyWindowsCat ||
				enu== NoggingPlacementLimits.OnlyDoorsCat ||
				enu== NoggingPlacementLimits.OnlyOpeningsCat;
		}
		public static bool UseFromToLimits(this NoggingPlacementLimits enu) {
			return enu== NoggingPlacementLimits.OnlyDoorsCat ||
				enu== NoggingPlacementLimits.OnlyWindowsCat ||
				enu== NoggingPlacementLimits.OnlyOpeningsCat ||
				enu== NoggingPlacementLimits.OnlyOpenings;
		}
		/// <summary>
		/// The same two values that IsJoinOpeningsEnabled checks before it looks at the distance.
		/// </summary>
		public static bool AllowsOpeningJoining(this NoggingPlacementLimits enu) {
			return enu == NoggingPlacementLimits.OnlyOpenings ||
				enu == NoggingPlacementLimits.SkipOpenings;
		}
	}
	
	
	public class NoggingLimits {

		#region Поля
		#region NoggingLimits
		private NoggingPlacementLimits _placementLimits;
		#region AllowedLengthFrom - AllowedLengthFrom
		private double _allowedLengthFrom;
		#region AllowedLengthTo - AllowedLengthTo
		/// <summary>
		/// By default the allowed width range runs from 0 to 10.
		/// </summary>
		private double _allowedLengthTo = 10;
		#region JoinOpeningsIfDistanceLessThan - JoinOpeningsIfDistanceLessThan
		/// <summary>
		/// Starts at 0, so opening joining is off until a positive distance is set.
		/// </summary>
		private double _joinOpeningsIfDistanceLessThan;
		#endregion
		#endregion
		#endregion
		#endregion
		#endregion

		#region Свойства
		/// <summary>
		/// NoggingLimits
		/// </summary>
		public NoggingPlacementLimits PlacementLimits {
			get => _placementLimits;
	        set => _placementLimits = value;
        }
		/// <summary>
		///AllowedLengthFrom
		/// </summary>
		public double AllowedLengthFrom {
			get => _allowedLengthFrom;
	        set => _allowedLengthFrom = value;
        }
		/// <summary>
		///AllowedLengthTo
		/// </summary>
		public double AllowedLengthTo {
			get => _allowedLengthTo;
	        set => _allowedLengthTo = value;
        }
	    /// <summary>
		///JoinOpeningsIfDistanceLessThan
		/// </summary>
		public double JoinOpeningsIfDistanceLessThan {
			get => _joinOpeningsIfDistanceLessThan;
	        set => _joinOpeningsIfDistanceLessThan = value;
        }
		#endregion

		#region Конструкторы
		public NoggingLimits () {

		}
		#endregion


		#region Методы
		/// <summary>
		/// Width limits apply only to the opening-only values. With OnlyDoorsCat and the default
		/// range of 0 to 10, a width of 12 fails and a width of 10 passes. With All or
		/// SkipOpenings, any width passes.
		/// </summary>
		internal bool AllowLength(double openingWidth) {
			return !NoggingPlacementLimitsUtils.UseFromToLimits(PlacementLimits) || (openingWidth.IsMoreOrEqual(AllowedLengthFrom) && openingWidth.IsLessOrEqual( AllowedLengthTo));
		}

		/// <summary>
		/// Check if function is enabled
		/// </summary>
		/// <returns></returns>
		public bool IsJoinOpeningsEnabled() {
			// For example, SkipOpenings with a distance of 0 returns false, and OnlyOpenings with
			// a positive distance returns true.
			return (PlacementLimits == NoggingPlacementLimits.SkipOpenings || PlacementLimits == NoggingPlacementLimits.OnlyOpenings) &&
				_joinOpeningsIfDistanceLessThan.IsMoreThenZero();
		}

		#endregion
	}



}
