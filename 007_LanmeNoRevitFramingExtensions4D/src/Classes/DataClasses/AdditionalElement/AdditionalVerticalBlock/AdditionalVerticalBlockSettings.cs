/*
 * Holds the settings of an additional vertical block: the custom connection that describes its
 * items, and the lock settings that say where it is placed from. It also converts the older
 * AdditionalVerticalInfo format into this form. Migrate builds a one-item connection from the old
 * values and copies the lock fields across into a new LockToVerticalElementSettings.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Common;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock
{
    public class AdditionalVerticalBlockSettings
    {
        public CustomConnectionBase Block { get; set; }
        public LockToVerticalElementSettings LockToElementSettings { get; set; } = new LockToVerticalElementSettings();

        public AdditionalVerticalBlockSettings()
        {
        }

        /// <summary>
        /// The lock settings are copied into a new object through their copy constructor, while
        /// Block is assigned directly rather than copied.
        /// </summary>
        public AdditionalVerticalBlockSettings(AdditionalVerticalBlockSettings other)
        {
            LockToElementSettings = new LockToVerticalElementSettings(other.LockToElementSettings);
            Block = other.Block;
        }
    }

    public static class AdditionalVerticalBlockSettingsUtils
    {
        public static AdditionalVerticalBlockSettings Migrate(AdditionalVerticalInfo oldSettings)
        {
            return new AdditionalVerticalBlockSettings()
            {
                Block = MigrateBlock(oldSettings),
                LockToElementSettings = MigrateLockSettings(oldSettings)
            };
        }

        /// <summary>
        /// Tag is not carried over and keeps its empty default.
        /// </summary>
        private static LockToVerticalElementSettings MigrateLockSettings(AdditionalVerticalInfo oldSettings)
        {
            return new LockToVerticalElementSettings() {
                DirectionFromSelected = oldSettings.DirectionFromSelected,
                DistanceFromLock = oldSettings.DistanceFromLock,
                LockDirectionForm = oldSettings.LockDirectionForm,
                Offset = oldSettings.Offset,
                Spacing = oldSettings.Spacing
            };
        }

        /// <summary>
        /// Builds a connection named with the localized stud caption that holds exactly one
        /// standard item, centered, with count 1. Rotation, core-layer depth, build-in-place and
        /// side come from the old settings. The old CutType is passed as both arguments of the cut
        /// settings.
        /// </summary>
        private static CustomConnectionBase MigrateBlock(AdditionalVerticalInfo oldSettings)
        {
            CustomConnectionBase partToAdd = new CustomConnectionBase()
            {
                Definition = { ConfigurationName = FramingLocalizationUtils.GetString("globalCaptionStud") }
            };

            var singleItem = MigrateTJoinsToCustom.CreateStandard();
            singleItem.JoinItemDefinition.Position = JoinItemPossition.Center;
            singleItem.JoinItemDefinition.Count = 1;
            singleItem.JoinItemDefinition.Rotate180 = oldSettings.Rotate180;
            singleItem.JoinItemDefinition.Rotate90 = oldSettings.Rotate90;
            singleItem.JoinItemDefinition.DepthByLayer = oldSettings.UseCoreData;
            singleItem.TypeDefinition = new SerializedTypeByDepth(oldSettings);
            singleItem.JoinItemDefinition.BuildInPlaceSettings.BuildInPlace = oldSettings.BuildInPlace;
            singleItem.JoinItemDefinition.CutSettings = new JoinItemCutSettings(oldSettings.CutType, oldSettings.CutType);
            singleItem.JoinItemDefinition.RotatedPosition = ObsoleteNoggingSettingsMigrator.GetRotatedPosition(oldSettings.AddToSide);
            partToAdd.Definition.Items.Add(singleItem);
            return partToAdd;
        }
    }
}
