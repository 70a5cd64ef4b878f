/*
 * Links the custom joins of a configuration read from its file with the join database: a join
 * that follows a database configuration (LinkWithConfiguration) takes over that configuration as
 * the database holds it now (CustomConnectionBase.UpdateFromDatabase), so a configuration changed
 * in the database is used by every frame, opening and joined-opening configuration that links to
 * it. Joins that do not link, or whose configuration is not in the database, stay as they were.
 */
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model.Database;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Controlers
{
    public static class CustomConnectionLinkToConfiguration
    {
        public static void OnFrameConfigurationDeserialized(FrameConfigurationInfo configuration) =>
            Link(configuration?.GetAllBlocks());

        public static void OnOpeningConfigurationDeserialized(FrameInfoOpeningConfig configuration) =>
            Link(configuration?.GetAllBlocks());

        public static void OnJoinedOpeningConfigurationDeserialized(JoinedOpeningConfig configuration)
        {
            if (configuration == null)
                return;
            var blocks = new List<CustomConnectionBase> { configuration.BottomTrimmer?.DoublePositionJoin?.Block };
            var trimmer = configuration.Trimmer;
            foreach (var custom in new[] { trimmer?.LeftCustom, trimmer?.CenterCustom, trimmer?.RightCustom, trimmer?.CenterCustomRotated })
            {
                blocks.Add(custom?.CustomTypeLeft);
                blocks.Add(custom?.CustomTypeRight);
            }
            Link(blocks);
        }

        /// <summary>The custom joins of the frame's own configuration.</summary>
        public static void OnFrameDeserialized(TotalFrame frame) =>
            Link(frame?.GetDefaultFrameInfo()?.GetAllBlocks());

        private static void Link(IEnumerable<CustomConnectionBase> blocks)
        {
            if (blocks == null)
                return;
            foreach (var block in blocks.Where(x => x?.Definition != null && x.Definition.LinkWithConfiguration))
            {
                try
                {
                    var repository = CachedCustomJoinVmRepository.GetCachedRepository(CustomJoinVmRepository.GetConfigurationFolderName(block.Definition.Identity));
                    var inDatabase = repository?.Configurations?
                        .FirstOrDefault(x => x?.Item != null && x.Item.ConfigurationName == block.Definition.ConfigurationName)?.Item;
                    if (inDatabase != null)
                        block.UpdateFromDatabase(CustomConnectionToConnectionWithTypesConverter.ConvertToWithTypes(inDatabase, block.Definition));
                }
                catch
                {
                }
            }
        }
    }
}
