/*
 * Converts the old vertical-stud settings into a custom connection holding one standard join item,
 * named with the localized stud caption. The item is centred with a count of one and keeps the old
 * rotation and core-depth choice. Its member type is built by depth from the same old settings.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using DefaultConfig = LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;

using DefLayeredTypes = LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs.Block;

public static class FormOldSettingsMigrator
{
    public static CustomConnectionBase Migrate(VerticalStudsFrameInfo oldSettings)
    {
        var settings = new CustomConnectionBase
        {
            Definition =
                {
                    ConfigurationName = FramingLocalizationUtils.GetString("globalCaptionStud")
                }
        };

        var joinItem = MigrateTJoinsToCustom.CreateStandard();

        joinItem.JoinItemDefinition.Position = JoinItemPossition.Center;
        joinItem.JoinItemDefinition.Count = 1;
        joinItem.JoinItemDefinition.Rotate180 = oldSettings.Rotate180;

        joinItem.JoinItemDefinition.DepthByLayer = oldSettings.UseCoreData;
        joinItem.TypeDefinition =
            new DefLayeredTypes.SerializedTypeByDepth(oldSettings);

        settings.Definition.Items.Add(joinItem);

        return settings;
    }
}
