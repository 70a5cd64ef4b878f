/*
 * Converts a legacy nogging settings object into a custom connection holding one centred join
 * item. Rotation, depth, end extension, cut and type data are read from the old settings. For
 * additional elements, the row count moves from Array1 into the join count. The rotation helpers
 * convert between the old and new Rotate90 meanings, which are inverted in wall mode except for
 * vertical noggings.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Global;


namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    public static class ObsoleteNoggingSettingsMigrator
    {
        public static CustomConnectionBase Migrate(NoggingInfo oldSettings)
        {
            CustomConnectionBase connection = new CustomConnectionBase();
            // The configuration name is fixed to "Nogging" for every migrated settings object.
            connection.Definition.ConfigurationName = "Nogging";
            CustomJoinItemWithType join = new CustomJoinItemWithType
            {
                JoinItemDefinition =
                {
                    Count = 1,
                    Position = JoinItemPossition.Center,
                    Rotate90 = GetRotate90(oldSettings),
                    Rotate180 = oldSettings.Rotate180,
                    DepthByLayer = oldSettings.UseCoreData,
                    ExtendEnds = GetExtendEnds(oldSettings),
                    RotatedPosition = GetRotatedPosition(oldSettings),
                    CutSettings = new JoinItemCutSettings(oldSettings.CutType, oldSettings.CutEndsType)
                },
                TypeDefinition = new SerializedTypeByDepth((CommonTypeInfoBase)oldSettings)
            };
            // This branch changes the input object. With ArrayInRows and Number 4, the join gets
            // Count 4 and Array1.Number becomes 1, so migrating the same object again yields Count
            // 1. AddToSide then overrides the array-based rotated position.
            if (oldSettings is AdditionalElementCreateData)
            {

                if (oldSettings.Array1.ArrayInRows)
                {
                    join.JoinItemDefinition.Count = oldSettings.Array1.Number;
                    oldSettings.Array1.Number = 1;
                }

                join.JoinItemDefinition.RotatedPosition = GetRotatedPosition(oldSettings.AddToSide);

            }
            connection.Definition.Items.Add(join);

            return connection;

        }
        private static bool GetRotate90(NoggingInfo oldSettings)
        {
            // Vertical noggings keep their flag. Other noggings have it inverted in wall mode, so
            // Rotate90 false becomes true.
            if (StudTypeUtilities.IsVerticalNogging(oldSettings.StudsType))
            {
                return oldSettings.Rotate90;
            }

            if (GLOBAL_STATE.IsWall())
            {
                return !oldSettings.Rotate90;
            }

            return oldSettings.Rotate90;
        }

        /// <summary>
        /// Maps a new-system value back by inversion in wall mode. Outside wall mode the value
        /// passes through unchanged.
        /// </summary>
        public static bool GetRotate90InObsoleteSystem(bool rotate90InNewSystem)
        {
            if (GLOBAL_STATE.IsWall())
            {
                return !rotate90InNewSystem;
            }

            return rotate90InNewSystem;
        }
        /// <summary>
        /// Array1 wins when it has a direction. If Array1 is None and Array2 has a direction with
        /// ToInternalSide, the result is Internal. With no directed array the result is Center.
        /// </summary>
        private static JoinItemRotatedPositionType GetRotatedPosition(NoggingInfo oldSettings)
        {
            if (oldSettings.Array1.ArrayDirection != ArrayFromTopBottom.None)
            {
                return GetRotatedPosition(oldSettings.Array1.AddToSide);
            }
            if (oldSettings.Array2.ArrayDirection != ArrayFromTopBottom.None)
            {
                return GetRotatedPosition(oldSettings.Array2.AddToSide);
            }
            return JoinItemRotatedPositionType.Center;
        }

        public static JoinItemRotatedPositionType GetRotatedPosition(BraceAddPossiton addToSide)
        {
            switch (addToSide)
            {
                case BraceAddPossiton.ToExternalSide:
                    return JoinItemRotatedPositionType.External;
                case BraceAddPossiton.ToInternalSide:
                    return JoinItemRotatedPositionType.Internal;
                case BraceAddPossiton.ToCenter:
                default:
                    return JoinItemRotatedPositionType.Center;
            }
        }

        /// <summary>
        /// True gives both ends ExtendWhenAnyConnection. A false or null flag, or null settings,
        /// give ExtendEndsData.GetDefault().
        /// </summary>
        private static ExtendEndsData GetExtendEnds(NoggingInfo oldSettings)
        {
            if (oldSettings?.ExtendEnds == true)
            {
                return new ExtendEndsData()
                {
                    ExtendStart = ExtendEndType.ExtendWhenAnyConnection,
                    ExtendEnd = ExtendEndType.ExtendWhenAnyConnection
                };
            }

            return ExtendEndsData.GetDefault();
        }

    }
}
