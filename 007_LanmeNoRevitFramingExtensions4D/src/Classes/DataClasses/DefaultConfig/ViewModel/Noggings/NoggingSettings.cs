/*
 * Pairs a nogging's legacy settings with its new-format block and prepares a copy of the settings.
 * One constructor migrates the settings into the block before copying them, and another takes an
 * existing block. InitSettings copies the settings and keeps the vertical-free subtype. Outside
 * wall mode it then derives offset measurement levels and forces the vertical or horizontal offset
 * modes.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace;
using System.Xml.Serialization;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    public class NoggingSettings
    {
        public NoggingBlock Block { get; set; }
        public  NoggingInfo Settings { get; set; }

        /// <summary>
        /// This field is not serialized. The order lives in memory for drag-and-drop sorting and is
        /// persisted only through list position.
        /// </summary>
        [XmlIgnore]
        public int OrderNumber;

        public NoggingSettings()
        {
        }

        public NoggingSettings(NoggingInfo settings, NoggingBlock block)
        {
            InitSettings(settings);
            Block = block;
        }

        /// <summary>
        /// Migrate runs before InitSettings and can set settings.Array1.Number to 1, so the copy
        /// taken afterwards sees the changed number.
        /// </summary>
        public NoggingSettings(NoggingInfo settings, TotalFrame frame = null)
        {
            Block = new NoggingBlock
            {
                Block = ObsoleteNoggingSettingsMigrator.Migrate(settings),
            };

            InitSettings(settings, frame);
        }

        private void InitSettings(NoggingInfo settings, TotalFrame frame = null)
        {
            // When the source is a VerticalFreeNogingInfo, the base copy is replaced by a copy of
            // that subtype, so the subtype survives.
            Settings = new NoggingInfo(settings);
            if (settings is VerticalFreeNogingInfo)
            {
                Settings = new VerticalFreeNogingInfo(settings as VerticalFreeNogingInfo, true);
            }

            // Applies only outside wall mode. Each present array gets a measurement level from its
            // AddToSide and may switch to vertical external/internal handling for a frame. It is
            // forced horizontal when the source is not rotated by slope.
            if (!GLOBAL_STATE.IsWall())
            {
                if (Settings?.Array1 != null)
                {
                    Settings.Array1.OffsetMeasurementLevel = GetOffsetType(Settings.Array1.AddToSide);
                    if (frame != null)
                    {
                        if (Settings.Array1.IsOffsetTypeRecalculationNeeded(frame, frame.GetCurrentLayerWidth()))
                        {
                            Settings.ExternalInternalType = ExternalInternalType.Vertically;
                        }
                    }

                    if (!settings.RotateBySlope)
                    {
                        Settings.Array1.OffsetCalculationType = OffsetType.Horizontally;
                    }
                }

                if (Settings?.Array2 != null)
                {
                    Settings.Array2.OffsetMeasurementLevel = GetOffsetType(Settings.Array2.AddToSide);
                    if (frame != null)
                    {
                        if (Settings.Array2.IsOffsetTypeRecalculationNeeded(frame, frame.GetCurrentLayerWidth()))
                        {
                            Settings.ExternalInternalType = ExternalInternalType.Vertically;
                        }
                    }

                    if (!settings.RotateBySlope)
                    {
                        Settings.Array2.OffsetCalculationType = OffsetType.Horizontally;
                    }
                }

                // Checked on the copy, so any nogging not rotated by slope ends up Vertically even
                // when no array is present.
                if (!Settings.RotateBySlope)
                {
                    Settings.ExternalInternalType = ExternalInternalType.Vertically;
                }
            }
        }
        /// <summary>
        /// ToExternalSide maps to OnLayerTop and ToInternalSide to OnLayerBottom. The centre
        /// and any other value map to OnLayerCenter.
        /// </summary>
        private static ArrayNoggingOffsetType GetOffsetType(BraceAddPossiton addToSide)
        {
            switch (addToSide)
            {
                case BraceAddPossiton.ToExternalSide:
                    return ArrayNoggingOffsetType.OnLayerTop;
                case BraceAddPossiton.ToInternalSide:
                    return ArrayNoggingOffsetType.OnLayerBottom;
                case BraceAddPossiton.ToCenter:
                default:
                    return ArrayNoggingOffsetType.OnLayerCenter;
            }
        }
    }
}
