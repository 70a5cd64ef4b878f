/*
 * Turns BridgingCutType values into captions that depend on the sub-type of the element involved.
 * It also supplies a WPF multi-value converter that rewrites the descriptions in an enumeration
 * list with those captions. FlipCutType swaps the two cut directions. GetCutTypeCaption chooses a
 * localization key from the sub-type and cut type, and any case it does not match, or that throws,
 * falls back to the enum's description.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using System.Windows.Data;
using System.Windows.Markup;
using LanmeNo.CommonControls.Filtering.Implementations.Persistance;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Wpf.Extensions.Enums;
using LanmeNo.Revit.FramingExtensions4D.Forms.MarkupExtensions;
using Ac.Mui;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
	public static class BridgingCutTypeUtils {

        /// <summary>
        /// Swaps the two cut directions. None and any other value map to None.
        /// </summary>
        public static BridgingCutType FlipCutType(this BridgingCutType cutType) {
            switch (cutType) {
                case BridgingCutType.BridgingElementCutsOtherElements:
					return BridgingCutType.OtherElementsCutsBridgingElement;
				case BridgingCutType.OtherElementsCutsBridgingElement:
                    return BridgingCutType.BridgingElementCutsOtherElements;
                default:
                    return BridgingCutType.None;
                    
            }
        }

			
		/// <summary>
		/// получить текст для списка чего режет чем в зависимости от element type
		/// </summary>
		/// <param name="cutType"></param>
		/// <param name="type"></param>
		/// <returns></returns>
		public static string GetCutTypeCaption (BridgingCutType cutType, BridgingCutTypeSubTypes type) {
            try
            {
                // For vertical free noggings and vertical support studs, only
                // OtherElementsCutsBridgingElement is handled here, with a plain "Cut" caption.
                // Their other cut types fall through to the default branch of the switch.
                if (type == BridgingCutTypeSubTypes.VerticalFreeNogging || type == BridgingCutTypeSubTypes.VerticalSupportStud) {
                    if (cutType == BridgingCutType.OtherElementsCutsBridgingElement) {
                        return Localization.GetString("globalCaptionCut");
                    }
                }

                // Each inner case either returns a caption or breaks out to the description
                // fallback at the end.
                switch (type) {
                    case BridgingCutTypeSubTypes.OpeningElements:
                        switch (cutType) {
                            case BridgingCutType.None:
                                return FramingLocalizationUtils.GetString("globalCaptionDontCut", "Don't Cut");
                            case BridgingCutType.BridgingElementCutsOtherElements:
                                return FramingLocalizationUtils.GetString("globalCaptionCutOtherElements", "");
                            case BridgingCutType.OtherElementsCutsBridgingElement:
                                return FramingLocalizationUtils.GetString("globalCaptionCut", "");
                            default:
                                break;
                        }
                        break;
                    case BridgingCutTypeSubTypes.PlateWithStuds:
                        switch (cutType) {
                            case BridgingCutType.None:
                                return FramingLocalizationUtils.GetString("globalCaptionDontCut", "Don't Cut");
                            case BridgingCutType.BridgingElementCutsOtherElements:
                                return FramingLocalizationUtils.GetString("globalCaptionPlateCutsStud", "");
                            case BridgingCutType.OtherElementsCutsBridgingElement:
                                return FramingLocalizationUtils.GetString("globalCaptionStudCutsPlate", "");
                            default:
                                break;
                        }
                        break;
                    case BridgingCutTypeSubTypes.BracingVertical:

                        switch (cutType) {
                            case BridgingCutType.None:
                                return FramingLocalizationUtils.GetString("globalCaptionDontCut", "");
                            case BridgingCutType.BridgingElementCutsOtherElements:
                                return FramingLocalizationUtils.GetString("globalCaptionCutStuds", "");
                            case BridgingCutType.OtherElementsCutsBridgingElement:
                                return FramingLocalizationUtils.GetString("globalCaptionCutBracing", "");
                            default:
                                break;
                        }
                        break;
                    case BridgingCutTypeSubTypes.BracingNogging: {
							switch ( cutType ) {
								case BridgingCutType.None:
									return FramingLocalizationUtils.GetString ("globalCaptionDontCut", "");
								case BridgingCutType.BridgingElementCutsOtherElements:
									// The blocking wording is used whenever the frame host type is
									// not the enum's default value.
									if ( GLOBAL_STATE.FRAME_HOST_TYPE != default(FramingExtensions4D.Classes.DataClasses.FrameHostType) ) {
										return FramingLocalizationUtils.GetString ("globalCaptionBracingCutBridgingNoggingBlocking",
												"");
									}
									else {
										return FramingLocalizationUtils.GetString ("globalCaptionBracingCutBridgingNogging",
												"");
									}
								case BridgingCutType.OtherElementsCutsBridgingElement:
									return FramingLocalizationUtils.GetString ("globalCaptionCutBracing", "");
								default:
									break;
							}
							break;
						}
                    // Handles every sub-type not listed above, including VerticalNogging and the
                    // vertical free and support cases that were not handled earlier.
                    default: {
							// For VerticalNogging, BridgingElementCutsOtherElements is remapped to
							// the other direction. Instead of the cut-studs caption, it then gets
							// the nogging-cut caption (or the blocking caption) from the switch
							// below.
							if ( type == BridgingCutTypeSubTypes.VerticalNogging ) {
								if ( cutType == BridgingCutType.OtherElementsCutsBridgingElement ) {
									return FramingLocalizationUtils.GetString ("globalCaptionCut", "");
								}
								else {
									if ( cutType == BridgingCutType.BridgingElementCutsOtherElements ) {
										cutType = BridgingCutType.OtherElementsCutsBridgingElement;
									}
								}
							}
							switch ( cutType ) {
								case BridgingCutType.None:
									return FramingLocalizationUtils.GetString ("globalCaptionDontCut", "");
								case BridgingCutType.BridgingElementCutsOtherElements:
									return FramingLocalizationUtils.GetString ("globalCaptionCutStuds", "");
								case BridgingCutType.OtherElementsCutsBridgingElement:
									if ( GLOBAL_STATE.FRAME_HOST_TYPE != default(FramingExtensions4D.Classes.DataClasses.FrameHostType) ) {
										return FramingLocalizationUtils.GetString ("globalCaptionBracingCutBridgingNoggingBlocking",
												"");
									}
									else {
										return FramingLocalizationUtils.GetString ("globalCaptionCutNogging", "");
									}
								default:
									break;
							}
							break;
						}
                }
            }
            catch
            {
            }

			// Reached after any break or swallowed exception. It uses cutType as it stands after
			// the remap above.
			return EnumHellper.GetDescription (cutType);
		}

		
	}




	/// <summary>
	/// Конвертация BridgingCutType с учетом подтипов
	/// </summary>
	public class BridgingCutTypeLocalizedEnum : MarkupExtension, IMultiValueConverter {

		#region Methods
		/// <summary>
		/// Expects values[0] to be an EnumerationMember array and values[1] a
		/// CustomJoinTypeIdentity. The descriptions are overwritten in place and the same array is
		/// returned. If values[1] is not an identity, nothing changes. A short array or a missing
		/// list throws inside the try, and the input is returned as it was.
		/// </summary>
		public object Convert (object[] values, Type targetType, object parameter, CultureInfo culture) {
			try {
			    if(values[1] is CustomJoinTypeIdentity identity) {
			        BridgingCutTypeSubTypes type = identity.GetCutSubType();
                    foreach (EnumerationMember item in values[0] as EnumerationMember[]) {
			            item.Description = BridgingCutTypeUtils.GetCutTypeCaption((BridgingCutType) item.Value, type);
			        }
			    }
			}
			catch {
			}
			return values[0];
		}





		/// <summary>
		/// One-way only; converting back always throws.
		/// </summary>
		public object[] ConvertBack (object value, Type[] targetTypes, object parameter, CultureInfo culture) {
			throw new NotSupportedException ();
		}


		/// <summary>
		/// Returns itself, so the converter can be written directly as a markup extension in XAML.
		/// </summary>
		public override object ProvideValue (IServiceProvider serviceProvider) {
			return this;
		}
		#endregion
	}
}
