/*
 * Moves opening sills saved under an old enumerated sill type onto custom joins, for every opening
 * of a frame (joined ones with their single openings and shared sills) or for one opening
 * configuration. The conversion itself is MigrateSillToCustom's; sills already custom are left as
 * they are, so a repeated run changes nothing.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins.Migrate.Opening
{
    using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
    using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
    using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;

    public static class MigrateOldOpeningHeadersSillsToCustomJoins
    {
        public static void Migrate(TotalFrame frame)
        {
            try
            {
                foreach (var frameOpening in frame.FrameOpenings)
                {
                    new MigrateSillToCustom().Migrate(frameOpening);
                }
            }
            catch
            {
            }
        }

        public static void Migrate(FrameInfoOpeningConfig openingConfig)
        {
            try
            {
                if (!openingConfig.SillType.IsCustomSill())
                {
                    MigrateSillToCustom.MigrateFrameOpeningSillFromObsoleteManualToCustomJoins(openingConfig);
                }
            }
            catch
            {
            }
        }
    }
}
