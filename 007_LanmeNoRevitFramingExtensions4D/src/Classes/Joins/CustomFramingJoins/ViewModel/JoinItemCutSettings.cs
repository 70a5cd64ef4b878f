/*
 * How the members of a join item cut the members they meet, along their length, at their ends, and
 * at their start and end apart.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel
{
    public class JoinItemCutSettings
    {
        public JoinItemCutSettings()
        {
        }

        /// <summary>Cuts along the length by cutType, at both ends (start and end) by cutEndsType.</summary>
        public JoinItemCutSettings(BridgingCutType cutType, BridgingCutType cutEndsType)
        {
            CutType = cutType;
            CutEndsType = cutEndsType;
            CutStartType = cutEndsType;
            CutEndType = cutEndsType;
        }

        public BridgingCutType CutType { get; set; }

        public BridgingCutType CutEndsType { get; set; }

        public BridgingCutType CutStartType { get; set; }

        public BridgingCutType CutEndType { get; set; }

        public void SetForAll(BridgingCutType cutType)
        {
            CutType = cutType;
            CutEndsType = cutType;
            CutStartType = cutType;
            CutEndType = cutType;
        }
    }
}
