/*
 * The ridge settings of a frame configuration: the blocks of members set at the ridges of its
 * profile (simple, stepped and cripple ridges of the top and of the bottom plates, and the middle
 * stud ridge) and the options all of them share. The older ridge settings (InsertRidgeStudsSettings,
 * counts of ridge studs) are kept in RidgeSettings and read into blocks of the stud type: the
 * simple ridges take the simple counts, the stepped ones the corner counts, the cripple ones the
 * cripple counts.
 */
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges.MiddleStudRidge;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges
{
    public class FrameRidgeSettings
    {
        public RidgeBlock SimpleTopPlateRidge { get; set; }

        public RidgeBlock SteppedTopPlateRidge { get; set; }

        public RidgeBlock CrippleTopPlateRidge { get; set; }

        public RidgeBlock SimpleBottomPlateRidge { get; set; }

        public RidgeBlock SteppedBottomPlateRidge { get; set; }

        public RidgeBlock CrippledBottomPlateRidge { get; set; }

        public MiddleStudBlock MiddleStudRidge { get; set; }

        public OtherRidgeStudsSettings OtherSettings { get; set; } = new OtherRidgeStudsSettings();

        /// <summary>The older ridge settings the blocks were read from.</summary>
        public InsertRidgeStudsSettings RidgeSettings { get; set; }

        private IEnumerable<RidgeBlock> GetRidges() => new[]
        {
            SimpleTopPlateRidge, SteppedTopPlateRidge, CrippleTopPlateRidge, SimpleBottomPlateRidge, SteppedBottomPlateRidge, CrippledBottomPlateRidge
        };

        /// <summary>The blocks of all ridges (the middle stud ridge's too).</summary>
        public List<CustomConnectionBase> GetAllRidgeBlocks()
        {
            var blocks = GetRidges().Where(x => x?.Block != null).Select(x => x.Block).ToList();
            if (MiddleStudRidge?.Block != null)
                blocks.Add(MiddleStudRidge.Block);
            return blocks;
        }

        /// <summary>The block set at a ridge of the type: a stepped ridge takes the stepped block of its side, another
        /// ridge the simple block of its side (the top one where the side isn't known).</summary>
        public CustomConnectionBase Pick(RidgeType? ridgeType)
        {
            switch (ridgeType)
            {
                case RidgeType.SteepedTopRidge: return SteppedTopPlateRidge?.Block;
                case RidgeType.SteepedBottomRidge: return SteppedBottomPlateRidge?.Block;
                case RidgeType.NonSteepedBottom: return SimpleBottomPlateRidge?.Block;
                default: return SimpleTopPlateRidge?.Block;
            }
        }

        /// <summary>Whether any ridge has members.</summary>
        public bool IsAnyRidges() => GetRidges().Any(x => x.HasRidges()) || MiddleStudRidge?.Block?.HasDefinedBeams() == true;

        /// <summary>Whether the steps (corners) of the top profile get ridge members.</summary>
        public bool IsTopCornerRidges() => SteppedTopPlateRidge.HasRidges();

        /// <summary>Whether the steps (corners) of the bottom profile get ridge members.</summary>
        public bool IsBottomCornerRidges() => SteppedBottomPlateRidge.HasRidges();

        /// <summary>Whether older ridge settings are there that the simple or cripple ridges were not read from yet.</summary>
        public bool IsUnMigratedSettingsPresent() =>
            RidgeSettings != null && (SimpleTopPlateRidge == null || SimpleBottomPlateRidge == null || CrippleTopPlateRidge == null || CrippledBottomPlateRidge == null);

        /// <summary>The ridge settings read from the older ones, with blocks of the studs' type.</summary>
        public static FrameRidgeSettings MigrateFromOldSettings(InsertRidgeStudsSettings oldSettings, VerticalStudsFrameInfo studsInfo)
        {
            oldSettings ??= new InsertRidgeStudsSettings();
            var studType = studsInfo != null ? new SerializedTypeByDepth(studsInfo) : new SerializedTypeByDepth();
            var settings = new FrameRidgeSettings
            {
                RidgeSettings = oldSettings,
                OtherSettings = new OtherRidgeStudsSettings { TopPlatesConnected = oldSettings.TopPlatesConnected },
                SteppedTopPlateRidge = CreateRidge(studType, oldSettings.TopCornerRidgeCount, oldSettings.Rotate180),
                SteppedBottomPlateRidge = CreateRidge(studType, oldSettings.BottomCornerRidgeCount, oldSettings.Rotate180Second)
            };
            MigrateSimpleAndCrippleRidges(settings, oldSettings, studType);
            return settings;
        }

        /// <summary>Reads the simple and cripple ridges the settings lack from the older settings, as blocks of the type.</summary>
        public static void MigrateSimpleAndCrippleRidges(FrameRidgeSettings settings, InsertRidgeStudsSettings oldSettings, SerializedTypeByDepth studType)
        {
            if (settings == null)
                return;
            oldSettings ??= new InsertRidgeStudsSettings();
            studType ??= new SerializedTypeByDepth();
            settings.SimpleTopPlateRidge ??= CreateRidge(studType, oldSettings.TopRidgeCount, oldSettings.Rotate180);
            settings.CrippleTopPlateRidge ??= CreateRidge(studType, oldSettings.TopCrippleRidgeCount, oldSettings.Rotate180);
            settings.SimpleBottomPlateRidge ??= CreateRidge(studType, oldSettings.BottomRidgeCount, oldSettings.Rotate180Second);
            settings.CrippledBottomPlateRidge ??= CreateRidge(studType, oldSettings.BottomCrippleRidgeCount, oldSettings.Rotate180Second);
        }

        /// <summary>A ridge of count members of the type (one member of that count, centred), turned by 180 degrees when asked.</summary>
        private static RidgeBlock CreateRidge(SerializedTypeByDepth studType, int count, bool rotate180)
        {
            var item = new CustomJoinItemWithType();
            item.JoinItemDefinition.Position = JoinItemPossition.Center;
            item.JoinItemDefinition.Count = count;
            item.JoinItemDefinition.Rotate180 = rotate180;
            item.TypeDefinition = new SerializedTypeByDepth(studType);
            var block = new CustomConnectionBase();
            block.Definition.Items.Add(item);
            return new RidgeBlock { Block = block };
        }
    }
}
