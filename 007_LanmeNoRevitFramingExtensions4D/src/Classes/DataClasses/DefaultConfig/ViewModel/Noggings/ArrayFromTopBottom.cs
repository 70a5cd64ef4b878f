/*
 * Start point for arraying noggings vertically: none, from the bottom, from the top, from the
 * centre of the frame, or from the higher element of a pair.
 */
using LanmeNo.Wpf.Extensions.Attributes;
using System;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    public enum ArrayFromTopBottom
    {
        [LocalizationKey("globalCaptionNone", "None")]
        None =0,
        [LocalizationKey("globalCaptioArrayFromBottom", "Array from Bottom")]
        FromBottom=1,
        [LocalizationKey("globalCaptionArrayFromTop", "Array from Top")]
        FromTop=2,
        /// <summary>
        /// The captions shown for this member and the next, From Base Start and From End End, do
        /// not repeat the member names.
        /// </summary>
        [LocalizationKey("globalCaptionFromBaseStart", "From Base Start")]
        FromHigherElementInPairFromBottom = 3,
        [LocalizationKey("globalCaptionFromEnd", "From End End")]
        FromHigherElementInPairFromTop = 4,
        [LocalizationKey("globalCaptionArrayFromCenterOfFrame", "Array from Center of Frame")]
        FromMiddle = 5,
    }
}
