/*
 * The block and lock settings of an additional vertical element, made from its older fields when
 * the frame kept none (AdditionalVerticalBlockSettingsUtils.Migrate).
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical
{
    public partial class AdditionalVerticalInfo
    {
        private AdditionalVerticalBlockSettings _settings;

        /// <summary>
        ///     The element's block and lock settings; settings saved before blocks are made from the fields above.
        /// </summary>
        public AdditionalVerticalBlockSettings Settings
        {
            get => _settings ??= AdditionalVerticalBlockSettingsUtils.Migrate(this);
            set => _settings = value;
        }
    }
}
