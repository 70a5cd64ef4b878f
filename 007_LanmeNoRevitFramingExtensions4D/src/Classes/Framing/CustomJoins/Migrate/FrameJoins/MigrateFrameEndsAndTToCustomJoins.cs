/*
 * Moves frame ends and T joins saved with an old fixed end layout onto custom joins: each
 * connection config of the configuration's frame-end joins, the frame's two end segments and its
 * T joins gets its custom connection (built from the connection's own type when none is stored
 * yet) and the custom join as its layout. Unchosen layouts (the configuration's default applies)
 * and framing around a split host's previous end are left as they are, and so are ends already
 * custom, so a repeated run changes nothing. The static EnableMigrate switch stops the migration;
 * while it is on, the views hide the old layout choices.
 */
using LanmeNo.CollectionExtensions;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.FramingJoins;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins.Migrate.FrameJoins
{
    public class MigrateFrameEndsAndTToCustomJoins
    {
        /// <summary>Switches the migration on or off.</summary>
        public static bool EnableMigrate = true;

        public void Migrate(TotalFrame frame)
        {
            if (!EnableMigrate || frame == null)
            {
                return;
            }

            Migrate(frame.DefaultFrameInfo);

            try
            {
                Migrate(frame.GetLeftEndFrameSegment());
                Migrate(frame.GetRightEndFrameSegment());
                frame.TJoinsManger?.TJoins?.ForEachExt(t => Migrate(t.ConnectionConfig));
            }
            catch
            {
            }
        }

        public void Migrate(DefaultFrameInfo frameConfiguration)
        {
            if (!EnableMigrate || frameConfiguration == null)
            {
                return;
            }

            try
            {
                frameConfiguration.DefaultWallFrame.GetAllFrameEndJoinsConnectionConfigs().ForEachExt(c => Migrate(c));
            }
            catch
            {
            }
        }

        private void Migrate(EndFrameSegment segment)
        {
            if (segment == null || !IsOldLayout(segment.EndType))
            {
                return;
            }

            Migrate(segment.ConnectionConfig);
            segment.EndType = FrameEndType._CustomJoin;
        }

        private void Migrate(RotatableConnectionBase connection)
        {
            if (connection == null || !IsOldLayout(connection.ConnectionJoinType))
            {
                return;
            }

            // Reading the custom connection builds it from the connection's type when missing.
            _ = connection.CustomConnection;
            connection.ConnectionJoinType = FrameEndType._CustomJoin;
        }

        private static bool IsOldLayout(FrameEndType endType)
        {
            return endType != FrameEndType._CustomJoin && endType != FrameEndType._0Y0X0Z && endType != FrameEndType.splitAroundPrevious;
        }
    }
}
