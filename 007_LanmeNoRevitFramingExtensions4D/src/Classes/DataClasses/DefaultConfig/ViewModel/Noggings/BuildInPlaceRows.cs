/*
 * Holds the row counts for built-in-place rows, counted from the bottom and from the top, plus a
 * last-row flag. The counts start at 0. The copy constructor fills a new instance from an existing
 * one through ReflectionUtils.CloneObject instead of copying each field by hand.
 */
using LanmeNo.Utilities;
using LanmeNo.Revit.FramingExtensions4D.Forms.MarkupExtensions;


namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
	/// <summary>
	/// Правила для Встроеннных на месте Рядов
	/// </summary>
	public class BuildInPlaceRows
	{
		#region Поля
		#region NumberOfRowsFromBottom - NumberOfRowsFromBottom
		int _numberOfRowsFromBottom;
		#region NumberOfRowsFromTop - NumberOfRowsFromTop
		int _numberOfRowsFromTop;
		#region AddLastRow - AddLastRow
		/// <summary>
		/// Starts true, unlike the two counts, which start at 0.
		/// </summary>
		bool _addLastRow = true;
		#endregion
		#endregion
		#endregion
		#endregion

		#region Конструкторы
		/// <summary>
		/// Конструктор
		/// </summary>
		public BuildInPlaceRows () {

		}
		#region public BuildInPlaceRows (BuildInPlaceRows fromObject)
		/// <summary>
		/// Конструктор
		/// </summary>
		public BuildInPlaceRows ( BuildInPlaceRows fromObject ) {
			// Fills this instance from fromObject, so a field added later to the class needs no
			// extra code in this constructor.
			ReflectionUtils.CloneObject<BuildInPlaceRows> (this, fromObject);
		}
		#endregion
		#endregion

		#region Свойства
		/// <summary>
		/// NumberOfRowsFromBottom - NumberOfRowsFromBottom
		/// </summary>
		public int NumberOfRowsFromBottom {
			get => _numberOfRowsFromBottom;
	        set => _numberOfRowsFromBottom = value;
        }
		/// <summary>
		/// NumberOfRowsFromTop - NumberOfRowsFromTop
		/// </summary>
		public int NumberOfRowsFromTop {
			get => _numberOfRowsFromTop;
	        set => _numberOfRowsFromTop = value;
        }
		#endregion
		
	}
}
