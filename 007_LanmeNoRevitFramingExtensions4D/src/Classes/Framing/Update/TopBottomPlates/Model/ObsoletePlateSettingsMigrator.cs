/*
 * Reads the plate settings of the older configurations (one plate type with a count of plates)
 * into the plate settings of now: a block of that many plates of the type, and the plate options
 * (slope, cut type, plates uncut through openings) taken over as they were.
 */
using System.Linq;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Model
{
    public static class ObsoletePlateSettingsMigrator
    {
        public static BottomPlateSettings Migrate(BottomPlateFrameInfoSingle obsolete)
        {
            var settings = new BottomPlateSettings();
            if (obsolete == null)
                return settings;
            settings.Block = CreateBlock(obsolete, obsolete.Bottom_Plate_N);
            settings.Settings.DoNotRotateBySlope = obsolete.DoNotRotateBySlope;
            settings.Settings.CutType = obsolete.CutType;
            settings.Settings.CountOfUncutPlatesThroughOpening = obsolete.CountOfUncutPlatesThroughOpening;
            return settings;
        }

        public static TopPlateSettings Migrate(TopPlateFrameInfoSingle obsolete)
        {
            var settings = new TopPlateSettings();
            if (obsolete == null)
                return settings;
            settings.Block = CreateBlock(obsolete, obsolete.Top_Plate_N);
            settings.Settings.DoNotRotateBySlope = obsolete.DoNotRotateBySlope;
            settings.Settings.CutType = obsolete.CutType;
            settings.Settings.CountOfUncutPlatesThroughOpening = obsolete.CountOfUncutPlatesThroughOpening;
            return settings;
        }

        /// <summary>A block of count plates of the group's type (one member of that count, centred).</summary>
        private static CustomConnectionBase CreateBlock(CommonTypeInfoBase typeInfo, int count)
        {
            var block = CustomConnectionBase.CreateSingleItemCustomConnection(typeInfo);
            var item = block.Definition.Items.FirstOrDefault();
            if (item != null)
                item.JoinItemDefinition.Count = count;
            return block;
        }
    }
}
