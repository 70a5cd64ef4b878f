/*
 * Decides which side is cut where bridging or nogging meets other members: neither, the studs, or
 * the bridging itself.
 */
using System.ComponentModel;
using LanmeNo.Wpf.Extensions.Attributes;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    public enum BridgingCutType
    {
        /// <summary>
        /// Each member has both a Description and a LocalizationKey caption; for None they differ,
        /// Don't Cut versus None.
        /// </summary>
        [Description("Don't Cut")]
        [LocalizationKey("globalCaptionNone", "None")]
        None = 0,
        [Description("Cut Studs")]
        [LocalizationKey("globalCaptionCutStuds", "Cut Studs")]
        BridgingElementCutsOtherElements = 1,
        [Description("Cut Bridging/Nogging")]
        [LocalizationKey("globalCaptionCutNogging", "Cut Bridging/Nogging")]
        OtherElementsCutsBridgingElement = 2,
    }
}
