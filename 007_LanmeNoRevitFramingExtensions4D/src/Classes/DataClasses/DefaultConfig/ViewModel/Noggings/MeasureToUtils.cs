/*
 * Gives the localized caption for a MeasureTo point. When the stud type is a single vertical
 * nogging, Bottom and Top read as Start and End; for other stud types they read as Bottom and Top.
 * Center has the same caption for all stud types, and any other value gets a fixed untranslated
 * text.
 */
using System.Text;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using Ac.Mui;
using LanmeNo.Revit.FramingExtensions4D.Forms.MarkupExtensions;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
	/// <summary>
	/// Куда измерять отступ
	/// </summary>	
	public static class MeasureToUtils {
		#region Methods
		/// <summary>
		/// метод для ними для связки Caption
		/// </summary>
		/// <param name="enu"></param>
		/// <param name="studType"></param>
		/// <returns></returns>
		public static string GetCaption (MeasureTo enu, StudType studType) {
			switch ( enu ) {
				case MeasureTo.Center:
					return Localization.GetString ("globalCaptionCenter");
				case MeasureTo.Bottom:
					// The stud type affects only the Bottom and Top captions.
					if ( studType.IsVerticalNoggingSingle () ) {
						return Localization.GetString ("globalCaptionStart");
					}
					else {
						return Localization.GetString ("globalCaptionBottom");
					}
				case MeasureTo.Top:
					if ( studType.IsVerticalNoggingSingle () ) {
						return Localization.GetString ("globalCaptionEnd");
					}
					else {
						return Localization.GetString ("globalCaptionTop");
					}
				default:
					return "No transaltion";
			}
		}
		#endregion

	}



}
