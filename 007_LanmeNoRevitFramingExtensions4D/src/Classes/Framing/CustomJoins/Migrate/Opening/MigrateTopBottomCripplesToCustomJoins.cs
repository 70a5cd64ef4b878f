/*
 * Creates the top and bottom cripple blocks of opening configurations from their older flat
 * settings when the blocks are missing. Control passes from a whole frame to each opening, then to
 * its settings and, for a joined opening, to each opening in the join. The frame's stud block
 * serves as the connection template and is cloned for each block. Only null blocks are created, so
 * a repeated run leaves existing blocks as they are. The static EnableMigrate switch stops all
 * three Migrate overloads; MigrateNoFrame instead resets both blocks to empty defaults.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins.Migrate.Opening
{
    using System.Linq;
    using LanmeNo.CollectionExtensions;
    using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
    using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
    using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
    using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
    using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride;
    using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
    using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
    using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;

    /// <summary>
    /// Мигрировать джоины на новый подход.
    /// </summary>
    public class MigrateTopBottomCripplesToCustomJoins
    {
        /// <summary>
        /// Безопасно включить/выключить миграцию
        /// </summary>
        public static bool EnableMigrate = true;

        /// <summary>
        /// Мигрировать фрейм
        /// </summary>
        /// <param name="frame">Фрейм</param>
        public static void Migrate(TotalFrame frame)
        {
            if (!EnableMigrate)
            {
                return;
            }

            try
            {
                foreach (var frameOpening in frame.FrameOpenings)
                {
                    // The stud block is fetched again for each opening; since the try wraps the
                    // loop, one failure stops the remaining openings.
                    Migrate(frameOpening, ElementBlockUtils.GetStudBlock(frame));
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Мигрировать проем
        /// </summary>
        /// <param name="fOpening">Проем</param>
        /// <param name="studBlock">Блок типа внутренней арки</param>
        public static void Migrate(FrameOpening fOpening, CustomConnectionBase studBlock)
        {
            if (!EnableMigrate)
            {
                return;
            }

            try
            {
                Migrate(fOpening.OpeningSettings, studBlock);

                if (fOpening.IsJoinedOpening())
                {
                    // Each opening in the join is migrated with the same stud block and is checked
                    // again for its own join.
                    foreach (var frameOpening in fOpening.JoinedOpening.OpeningsInJoin)
                    {
                        Migrate(frameOpening, studBlock);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Мигрировать конфиг
        /// </summary>
        /// <param name="openingConfig">Конфиг</param>
        /// <param name="studBlock">Блок стойки</param>
        public static void Migrate(DefaultOpeningFrameInfoBase openingConfig, CustomConnectionBase studBlock)
        {
            if (!EnableMigrate)
            {
                return;
            }

            try
            {
                // top
                if (openingConfig.TopCrippleBlock == null)
                {
                    // Each setting copies one legacy property; spacing type comes from the shared
                    // cripple spacing type.
                    openingConfig.TopCrippleBlock = new TopCrippleBlock
                    {
                        Settings = new TopCrippleSettings
                        {
                            DiagonalOffset = openingConfig.TopCrippleDiagonalOffset,
                            PanelType = openingConfig.TopCriplePanelType,
                            DiagonalPlacing = openingConfig.DiagonalPlacingTopCripple,
                            DistributeBySpacing = openingConfig.TopCrippleDistributeBySpacing,
                            Rotate180 = openingConfig.Rotate180TopCripple,
                            SpacingType = openingConfig.CripleSpacingType,
                            StudCount = openingConfig.TopCrippleStudCount,
                            Spacing = openingConfig.TopCrippleStudSpacing,
                            UseTrimmerFamilyForTopCripples = openingConfig.UseTrimmerFamilyForTopCripples,
                        },
                    };

                    // Cloning gives each block its own connection; without a stud block the left
                    // custom king type is cloned instead.
                    if (studBlock != null)
                    {
                        openingConfig.TopCrippleBlock.CustomConnection = studBlock.CloneXML();
                    }
                    else
                    {
                        openingConfig.TopCrippleBlock.CustomConnection =
                            openingConfig.CustomKingType.CustomKingTypeLeft.CloneXML();
                    }

                    if (openingConfig.TopCrippleBlock.Settings.UseTrimmerFamilyForTopCripples)
                    {
                        var custom = openingConfig.TopCrippleBlock.CustomConnection;
                        // Any null along the chain passes null as the trimmer type; the first item
                        // of the left top trimmer definition supplies it.
                        SetTrimmerTypesForStudBlock(custom, openingConfig?.CustomTopTrimmerType?.Left?.Definition?.Items
                            ?.FirstOrDefault()?.TypeDefinition);
                    }
                }

                if (openingConfig.BottomCrippleBlock == null)
                {
                    openingConfig.BottomCrippleBlock = new BottomCrippleBlock
                    {
                        CustomConnection = studBlock?.CloneXML(),
                        Settings = new BottomCrippleSettings
                        {
                            DistributeBySpacing = openingConfig.BottomCrippleDistributeBySpacing,
                            Rotate180First = openingConfig.Rotate180BottomCripple,
                            StudCount = openingConfig.BottomCrippleStudCount,
                            Spacing = openingConfig.BottomCrippleStudSpacing,
                            SpacingType = openingConfig.CripleSpacingType,
                            UseTrimmerFamilyForTopCripples = openingConfig.UseTrimmerFamilyForBottomCripples,
                        },
                    };

                    // Same choice of template as the top block, cloned separately so top and
                    // bottom do not share one connection.
                    if (studBlock != null)
                    {
                        openingConfig.BottomCrippleBlock.CustomConnection = studBlock.CloneXML();
                    }
                    else
                    {
                        openingConfig.BottomCrippleBlock.CustomConnection =
                            openingConfig.CustomKingType.CustomKingTypeLeft.CloneXML();
                    }

                    // The flag here was copied from the bottom-cripple trimmer setting, yet the
                    // type applied is the same top trimmer type as the top block.
                    if (openingConfig.BottomCrippleBlock.Settings.UseTrimmerFamilyForTopCripples)
                    {
                        var custom = openingConfig.BottomCrippleBlock.CustomConnection;
                        SetTrimmerTypesForStudBlock(custom, openingConfig?.CustomTopTrimmerType?.Left?.Definition?.Items
                            ?.FirstOrDefault()?.TypeDefinition);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Every item gets its own new SerializedTypeByDepth built from the trimmer type; if one
        /// item throws, the rest keep their old types and earlier ones keep the new.
        /// </summary>
        private static void SetTrimmerTypesForStudBlock(CustomConnectionBase block, SerializedTypeByDepth topBottomTrimmerType)
        {
            // важно! нужно чтобы всегда Id были разные. 
            try
            {
                block.Definition.Items.ForEachExt(x =>
                {
                    x.TypeDefinition = new SerializedTypeByDepth(topBottomTrimmerType);
                });
            }
            catch
            {
            }
        }

        /// <summary>
        /// Мигрировать проем
        /// </summary>
        /// <param name="openingConfig">Проем</param>
        public static void MigrateNoFrame(DefaultOpeningFrameInfo openingConfig)
        {
            // Unlike Migrate, this replaces both blocks unconditionally, discarding any existing
            // ones, with default settings and an empty connection.
            try
            {
                // top
                openingConfig.TopCrippleBlock = new TopCrippleBlock
                {
                    Settings = new TopCrippleSettings(),
                    CustomConnection = new CustomConnectionBase()
                };

                // bottom
                openingConfig.BottomCrippleBlock = new BottomCrippleBlock
                {
                    Settings = new BottomCrippleSettings(),
                    CustomConnection = new CustomConnectionBase()
                };
            }
            catch
            {
            }
        }
    }

    /// <summary>
    /// Набор типой тип + поворот на 180 градусов
    /// </summary>
    public class SerializedTypeAndRotate
    {
        /// <summary>
        /// Тип
        /// </summary>
        public SerializedTypeByDepth Type;

        /// <summary>
        /// Повернуть на 180
        /// </summary>
        public bool Rotate180;

        /// <summary>
        /// Initializes a new instance of the <see cref="SerializedTypeAndRotate"/> class.
        /// </summary>
        /// <param name="type">Тип</param>
        /// <param name="rotate180">Повернуть на 180</param>
        public SerializedTypeAndRotate(SerializedTypeByDepth type, bool rotate180)
        {
            // Pairs a layer type with its rotation flag so the sill conversion can pass both as
            // one argument.
            this.Type = type;
            this.Rotate180 = rotate180;
        }
    }
}
