/*
 * Converts sill settings stored as an old enumerated sill type into a custom connection
 * definition, then marks the sill and its settings as custom. Migrate converts the opening's own
 * sill through MigrateHeader. For a joined opening it then repeats on each single opening and
 * converts each shared segment sill. Every entry point first loads the layered sill types into
 * _sillLayeredTypes via Init, and GetCustomFromObsoleteManual and GetSillRotate180ForMigration
 * read that state, so Init must run before conversion. A conversion first stacks non-rotated items
 * in Y from up to three layers, then lays rotated items in X according to the frame side. Every
 * exception is swallowed, leaving the object unchanged or with a partly filled definition.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins.Migrate.Opening
{
    using System.Collections.Generic;
    using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
    using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
    using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
    using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
    using LanmeNo.Revit.FramingExtensions4D.Frame;
    using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.BimCore.Enums;

    /// <summary>
    /// Миграция старых створок на стандартные Creator Joins
    /// </summary>
    public class MigrateSillToCustom
    {
        /// <summary>
        /// Layers 1-3 sit at Types[0..2]; null until Init runs, in which case rotation reads as
        /// false and GetCustomFromObsoleteManual fails at Types[0], returning a definition holding
        /// only its name.
        /// </summary>
        private SillLayeredTypes<SerializedTypeByDepth> _sillLayeredTypes;

        /// <summary>
        /// Initializes a new instance of the <see cref="MigrateSillToCustom"/> class.
        /// </summary>
        public MigrateSillToCustom()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MigrateSillToCustom"/> class.
        /// </summary>
        /// <param name="sillLayeredTypes">Типы створок</param>
        public MigrateSillToCustom(SillLayeredTypes<SerializedTypeByDepth> sillLayeredTypes)
        {
            this.Init(sillLayeredTypes);
        }

        /// <summary>
        /// Replaces the layered types on every call, so each conversion uses the types of the
        /// settings being migrated, not ones left over from an earlier call on the same instance.
        /// </summary>
        private void Init(SillLayeredTypes<SerializedTypeByDepth> sillLayeredTypes)
        {
            this._sillLayeredTypes = sillLayeredTypes;
        }

        /// <summary>
        /// Мигрировать проем
        /// </summary>
        /// <param name="fOpening">Проем</param>
        public void Migrate(FrameOpening fOpening)
        {
            // MigrateHeader calls Init itself, so a parameterless instance is enough here; its own
            // try keeps a failure from skipping the joined-opening step below.
            try
            {
                new MigrateSillToCustom().MigrateHeader(fOpening.OpeningSill, fOpening);
            }
            catch
            {
            }

            try
            {
                if (fOpening.IsJoinedOpening())
                {
                    // Each single opening is migrated recursively, which converts its sill and, if
                    // it is itself joined, its own parts too.
                    foreach (var frameOpening in fOpening.GetSingleFrameOpenings(false))
                    {
                        this.Migrate(frameOpening);
                    }

                    try
                    {
                        // Shared segment sills are converted after the single openings; a failure
                        // ends the remaining segments silently.
                        foreach (var sharedSegmentItem in fOpening.JoinedOpening.SillPool.SharedSegments)
                        {
                            this.MigrateJoined(sharedSegmentItem);
                        }
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }
        }

        private void MigrateJoined(SharedSegmentAndSill joinedSill)
        {
            try
            {
                // Already custom sills are skipped, so a second run does not overwrite a custom
                // connection.
                if (!joinedSill.IsCustom())
                {
                    this.Init(joinedSill.SillSettings.SillLayeredTypes);
                    // The connection must be built before the type is overwritten below, because
                    // it is derived from the obsolete type still stored on the sill.
                    joinedSill.SillSettings.CustomConnection =
                        this.GetCustomFromObsoleteManual(joinedSill.Sill.SillType);
                    joinedSill.Sill.SillType = OpeningSillType.CustomSillType;
                    // Sill and settings both get the custom type so the two stay in agreement.
                    joinedSill.SillSettings.SillType = OpeningSillType.CustomSillType;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Мигрировать перемычку
        /// </summary>
        /// <param name="sill">Створка</param>
        /// <param name="fOpening">Проем</param>
        public void MigrateHeader(OpeningSill sill, FrameOpening fOpening)
        {
            try
            {
                // Skip custom sills; as in MigrateJoined, build the connection from the old type
                // before replacing it.
                if (!sill.SillType.IsCustomSill())
                {
                    this.Init(fOpening.OpeningSettings.SillLayeredTypes);
                    fOpening.OpeningSettings.CustomSillType = this.GetCustomFromObsoleteManual(sill.SillType);
                    sill.SillType = OpeningSillType.CustomSillType;
                    fOpening.OpeningSettings.SillType = OpeningSillType.CustomSillType;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Получить конфиг из ручного сохранения
        /// </summary>
        /// <param name="obsoleteSillType">Тип створки ручной сериализации</param>
        /// <returns>Кастомный джоин для створки</returns>
        public CustomConnectionBase GetCustomFromObsoleteManual(OpeningSillType obsoleteSillType)
        {
            // The name is set outside the try, so even a failed conversion returns a named
            // definition, possibly with no items.
            var custom = new CustomConnectionBase();
            custom.Definition.ConfigurationName = obsoleteSillType.GetDescription();
            try
            {
                // Needs at least three layered types; with fewer, the exception is caught before
                // any item is added.
                var s1 = this._sillLayeredTypes.Types[0];
                var s2 = this._sillLayeredTypes.Types[1];
                var s3 = this._sillLayeredTypes.Types[2];
                // S0Y0X is the only type that passes isEmpty as true, which appends a zero-count
                // placeholder item.
                var nonRotated = ConvertNonRotated(obsoleteSillType.GetCountInYDirectionFirst(),
                    new SerializedTypeAndRotate(s1, this.GetSillRotate180ForMigration(1)),
                    new SerializedTypeAndRotate(s2, this.GetSillRotate180ForMigration(2)),
                    new SerializedTypeAndRotate(s3, this.GetSillRotate180ForMigration(3)),
                    obsoleteSillType == OpeningSillType.S0Y0X);
                custom.Definition.Items.AddRange(nonRotated);

                // Returns the X-direction count and reports through frameSide which placement
                // ConvertRotated uses.
                var count = obsoleteSillType.GetCountAndSindeInXDirectionFirst(out var frameSide);

                // Rotated items take their type from the second layer, with the second layer's
                // rotation.
                var rotated = ConvertRotated(
                    count,
                    frameSide,
                    new SerializedTypeAndRotate(s2, this.GetSillRotate180ForMigration(2)),
                    new SerializedTypeAndRotate(s1, this.GetSillRotate180ForMigration(2)));
                custom.Definition.Items.AddRange(rotated);
            }
            catch
            {
            }

            return custom;
        }

        /// <summary>
        /// Получить Rotate180 слоя створки для миграции
        /// </summary>
        /// <param name="index">Индекс параметра 1-3</param>
        /// <returns>Повернуть ли на 180 град</returns>
        public bool GetSillRotate180ForMigration(int index)
        {
            // Missing layered types give false; the steel-tool state inverts the result, e.g. a
            // stored true becomes false there.
            var layer = this._sillLayeredTypes?.GetRotate(index) ?? false;

            if (GLOBAL_STATE.IsSteelTool())
            {
                layer = !layer;
            }

            return layer;
        }

        /// <summary>
        /// A count of zero or less gives an empty list, as does any side not handled below. Left
        /// and Right produce one item carrying the whole count; Center and Sided produce one item
        /// per unit.
        /// </summary>
        private static List<CustomJoinItemWithType> ConvertRotated(int countInXDirectionFirst, FrameSide side,
            SerializedTypeAndRotate type,
            SerializedTypeAndRotate specialType)
        {
            var items = new List<CustomJoinItemWithType>();

            if (countInXDirectionFirst <= 0)
            {
                return items;
            }

            switch (side)
            {
                case FrameSide.Left:
                    var left = CreateRotated(type);
                    left.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.Internal;
                    left.JoinItemDefinition.Count = countInXDirectionFirst;
                    items.Add(left);
                    break;

                case FrameSide.Right:
                    var right = CreateRotated(type);
                    right.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.External;
                    // Overrides the layer rotation set by CreateRotated with the steel-tool flag.
                    right.JoinItemDefinition.Rotate180 = GLOBAL_STATE.IsSteelTool();
                    right.JoinItemDefinition.Count = countInXDirectionFirst;
                    items.Add(right);
                    break;

                // Count 3 gives CenterInternal, CenterExternal, CenterExternal, each of count 1,
                // the later ones joined to the previous item.
                case FrameSide.Center:

                    for (var i = 0; i < countInXDirectionFirst; i++)
                    {
                        if (i == 0)
                        {
                            var first = CreateRotated(type);
                            first.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.CenterInternal;
                            first.JoinItemDefinition.Count = 1;

                            // The first center item is flipped only when more items follow; a
                            // single item keeps the layer rotation.
                            if (countInXDirectionFirst > 1)
                            {
                                first.JoinItemDefinition.Rotate180 = GLOBAL_STATE.IsSteelTool();
                            }

                            items.Add(first);
                        }
                        else
                        {
                            var first = CreateRotated(type);
                            first.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.CenterExternal;
                            first.JoinItemDefinition.AllignType = JoinItemAllignType.JoinWithPrevious;
                            first.JoinItemDefinition.Count = 1;
                            items.Add(first);
                        }
                    }

                    break;

                // Count 4 gives Internal, External, Center, Center; every item after the first is
                // joined to the previous one.
                case FrameSide.Sided:
                    for (var i = 0; i < countInXDirectionFirst; i++)
                    {
                        if (i == 0)
                        {
                            var s1 = CreateRotated(type);
                            s1.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.Internal;
                            s1.JoinItemDefinition.Count = 1;
                            items.Add(s1);
                        }
                        else if (i == 1)
                        {
                            var s2 = CreateRotated(type);
                            s2.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.External;
                            s2.JoinItemDefinition.Rotate180 = GLOBAL_STATE.IsSteelTool();
                            s2.JoinItemDefinition.Count = 1;
                            s2.JoinItemDefinition.AllignType = JoinItemAllignType.JoinWithPrevious;
                            items.Add(s2);
                        }
                        else
                        {
                            var first = CreateRotated(type);
                            first.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.Center;
                            first.JoinItemDefinition.AllignType = JoinItemAllignType.JoinWithPrevious;
                            first.JoinItemDefinition.Count = 1;
                            items.Add(first);
                        }
                    }

                    break;
            }

            return items;
        }

        /// <summary>
        /// One item per Y unit: layer 1, then layer 2, then layer 3 for the third and every later
        /// unit, e.g. count 4 gives fs1, fs2, fs3, fs3. A count of zero or less adds nothing from
        /// the loop.
        /// </summary>
        private static List<CustomJoinItemWithType> ConvertNonRotated(int countInYDirection,
            SerializedTypeAndRotate fs1,
            SerializedTypeAndRotate fs2,
            SerializedTypeAndRotate fs3,
            bool isEmpty)
        {
            var items = new List<CustomJoinItemWithType>();

            if (countInYDirection > 0)
            {
                for (var i = 0; i < countInYDirection; i++)
                {
                    var first = CreateStandart();
                    first.JoinItemDefinition.Count = 1;

                    if (i == 0)
                    {
                        first.TypeDefinition = fs1.Type;
                        first.JoinItemDefinition.Rotate180 = fs1.Rotate180;
                    }
                    else if (i == 1)
                    {
                        first.TypeDefinition = fs2.Type;
                        first.JoinItemDefinition.Rotate180 = fs2.Rotate180;
                    }
                    else
                    {
                        first.TypeDefinition = fs3.Type;
                        first.JoinItemDefinition.Rotate180 = fs3.Rotate180;
                    }

                    items.Add(first);
                }
            }

            // The placeholder has count 0 and layer 1's type and rotation, and follows any items
            // from the loop.
            if (isEmpty)
            {
                var first = CreateStandart();
                first.JoinItemDefinition.Count = 0;
                first.TypeDefinition = fs1.Type;
                first.JoinItemDefinition.Rotate180 = fs1.Rotate180;
                items.Add(first);
            }

            return items;
        }

        /// <summary>
        /// Rotate90 marks the item as rotated; callers set RotatedPosition, Count and alignment
        /// afterwards.
        /// </summary>
        private static CustomJoinItemWithType CreateRotated(SerializedTypeAndRotate type)
        {
            return new CustomJoinItemWithType
            {
                JoinItemDefinition =
                {
                    Position = JoinItemPossition.Standart,
                    Rotate90 = true,
                    Rotate180 = type.Rotate180,
                },
                TypeDefinition = type.Type
            };
        }

        /// <summary>
        /// Carries no type or rotation, so callers must set TypeDefinition and Rotate180
        /// themselves.
        /// </summary>
        private static CustomJoinItemWithType CreateStandart()
        {
            return new CustomJoinItemWithType
            {
                JoinItemDefinition =
                {
                    Position = JoinItemPossition.Standart,
                    Rotate90 = false,
                    RotatedPosition = JoinItemRotatedPositionType.Center,
                }
            };
        }

        /// <summary>
        /// Мигрировать створку конфига проема из ручного сохранения на кастомные джоины
        /// </summary>
        /// <param name="openingConfig">Конфиг проема</param>
        public static void MigrateFrameOpeningSillFromObsoleteManualToCustomJoins(FrameInfoOpeningConfig openingConfig)
        {
            try
            {
                // Only the Definition is copied into the existing CustomSillType, so that object
                // must already exist; if it does not, the exception is caught and SillType keeps
                // its old value.
                var migrator = new MigrateSillToCustom(openingConfig.SillLayeredTypes);
                openingConfig.CustomSillType.Definition =
                    migrator.GetCustomFromObsoleteManual(openingConfig.SillType).Definition;
                openingConfig.SillType = OpeningSillType.CustomSillType;
            }
            catch
            {
            }
        }
    }
}
