/*
 * Holds the placement type for diagonal noggings. It also provides an extension that tells which
 * placement values may be offered in the user interface.
 */
using Autodesk.Revit;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Forms.MarkupExtensions;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using Ac.Mui;
using LanmeNo.Wpf.Extensions.Enums;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
	/// <summary>
	/// DiagonalNoggingPlacementType Utilities
	/// </summary>
	public static class DiagonalNoggingPlacementTypeUtils {
		/// <summary>
		/// Returns true only for None, OnlySloped and OnlyHorizontal. Every other
		/// DiagonalNoggingPlacementType value returns false, so a list built with this filter
		/// leaves those values out.
		/// </summary>
		public static bool IsValidEnumValueForUI (this DiagonalNoggingPlacementType enu) {
			switch (enu) {
				case DiagonalNoggingPlacementType.None:
				case DiagonalNoggingPlacementType.OnlySloped:
				case DiagonalNoggingPlacementType.OnlyHorizontal:
					return true;
				default:
					return false;
			}
		}
	}

	/// <summary>
	/// Diagonal Nogging Settings
	/// </summary>
	public class DiagonalNoggingSettings {
		#region Fields
		/// <summary>
		/// Not set anywhere in this class, so a new instance starts with the enum's default value
		/// until PlacementType is assigned.
		/// </summary>
		DiagonalNoggingPlacementType _placementType;
		#endregion

		#region Properties
		public DiagonalNoggingPlacementType PlacementType {
			get => _placementType;
	        set => _placementType = value;
        }
		#endregion
	}
	
}
